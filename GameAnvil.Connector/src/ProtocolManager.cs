/*
 * Shared, lazily created registry that maps protobuf file descriptors to protocol ids and integer
 * message ids to message descriptors. The three built-in protocols are registered when it is first
 * created. A message id packs a sign flag at bit 20, the absolute protocol id starting at bit 11,
 * and the message's index in its file in the low bits. Packet, header and descriptor overloads all
 * reduce to the integer-id lookups. AddProtocol and RemoveProtocol keep both dictionaries in step.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using GameAnvil.Defines;
using GameAnvil.Exceptions;
using System;
using System.Collections.Generic;

namespace GameAnvil
{
    public sealed class ProtocolManager
    {
        /// <summary>
        /// protocols maps a file to its protocol id, and msgs maps each packed message id to its
        /// descriptor. They are filled and emptied together.
        /// </summary>
        private readonly Dictionary<FileDescriptor, int> protocols;
        private readonly Dictionary<int, MessageDescriptor> msgs;

        /// <summary>
        /// volatile together with the lock gives double-checked initialization, so every thread
        /// sees a fully built instance.
        /// </summary>
        private static volatile ProtocolManager instance;

        private static readonly object syncRoot = new object();

        private const string PropertyDescriptorKey = "Descriptor";

        private static void Init()
        {
            // Fast path: once the instance exists, no lock is taken.
            if (instance != null)
            {
                return;
            }
            lock (syncRoot)
            {
                // Checked again inside the lock, because another thread may have created the
                // instance between the first check and acquiring the lock.
                if (instance == null)
                {
                    instance = new ProtocolManager();
                }
            }
        }

        public static ProtocolManager GetInstance()
        {
            Init();
            return instance;
        }

        private ProtocolManager()
        {
            protocols = new Dictionary<FileDescriptor, int>();
            msgs = new Dictionary<int, MessageDescriptor>();

            // Registered at construction, so the base, internal and synchronize messages resolve
            // before any user registration.
            AddProtocol(Internal.Defines.BASE_PROTOCOL_ID, global::Com.Privilix.Gameanvilcore.Protocol.BaseReflection.Descriptor);
            AddProtocol(Internal.Defines.INTERNAL_PROTOCOL_ID, global::Com.Privilix.Gameanvilcore.Protocol.InternalReflection.Descriptor);
            AddProtocol(Internal.Defines.SYNCHRONIZE_PROTOCOL_ID, global::Com.Privilix.Gameanvilcore.Protocol.SynchronizeReflection.Descriptor);
        }

        public void RegisterProtocol(UInt16 protocolId, FileDescriptor descriptor)
        {
            // Keeps the shifted id below the sign bit: 510 << 11 is 1044480, which is under 1 <<
            // 20 = 1048576. UInt16 already rules out negative ids.
            if (protocolId > 510) {
                throw new InvalidProtocol("Invalid protocolId. protocolId should less or equal 510.");
            }
            AddProtocol(protocolId, descriptor);
        }

        public void UnregisterProtocol(UInt16 protocolId)
        {
            // Linear search by id. It returns right after removing, so enumeration never continues
            // over the modified dictionary. An id that is not registered does nothing.
            foreach(var item in protocols)
            {
                if (item.Value.Equals(protocolId))
                {
                    RemoveProtocol(item.Value, item.Key);
                    return;
                }
            }
        }

        public int GetProtocolId(MessageDescriptor descriptor)
        {
            if (!protocols.ContainsKey(descriptor.File))
            {
                throw new InvalidProtocol(string.Format("Check protocol {0} is registered.", descriptor.Name));
            }
            return protocols[descriptor.File];
        }

        internal void AddProtocol(int protocolId, FileDescriptor descriptor)
        {
            // A file that is already registered is ignored, even under a different id. msgs.Add
            // throws ArgumentException if a computed message id is already taken.
            if (protocols.ContainsKey(descriptor))
            {
                return;
            }
            protocols.Add(descriptor, protocolId);

            foreach (MessageDescriptor messageDescriptor in descriptor.MessageTypes)
            {
                // Example: protocol 3, message index 5 gives (3 << 11) + 5 = 6149.
                int msgId = GetMsgId(protocolId, messageDescriptor.Index);
                msgs.Add(msgId, messageDescriptor);
            }
        }

        private void RemoveProtocol(int protocolId, FileDescriptor descriptor)
        {
            if (!protocols.ContainsKey(descriptor))
            {
                return;
            }
            protocols.Remove(descriptor);

            foreach (MessageDescriptor messageDescriptor in descriptor.MessageTypes)
            {
                // Rebuilds the same ids used when the file was added, so protocolId must be the id
                // it was registered under.
                int msgId = GetMsgId(protocolId, messageDescriptor.Index);
                msgs.Remove(msgId);
            }
        }

        internal IMessage GetMessage(Packet packet)
        {
            MessageDescriptor msgDescriptor = GetInstance().GetMessageDescriptor(packet);
            if (msgDescriptor == null)
            {
                // An unknown id yields null instead of an exception, and the bytes are not parsed.
                return null;
            }
            return msgDescriptor.Parser.ParseFrom(packet.GetBytes());
        }

        internal MessageDescriptor GetMessageDescriptor(Packet packet)
        {
            return GetMessageDescriptor(packet.GetMsgId());
        }

        internal MessageDescriptor GetMessageDescriptor(int msgId)
        {
            if (!msgs.ContainsKey(msgId))
            {
                return null;
            }
            return msgs[msgId];
        }

        internal string GetMessageName(Packet packet)
        {
            return GetMessageName(packet.GetMsgId());
        }

        internal string GetMessageName(global::GameAnvil.Network.Header header)
        {
            return GetMessageName(header.MsgId);
        }

        internal string GetMessageName(global::Com.Privilix.Gameanvilcore.Protocol.Header header)
        {
            return GetMessageName(header.MsgId);
        }

        internal string GetMessageName(int msgId)
        {
            MessageDescriptor descriptor = GetMessageDescriptor(msgId);
            if (descriptor == null)
            {
                // Unknown ids produce a readable "Unknown(id)" name instead of an exception.
                return string.Format("Unknown({0})", msgId);
            }
            return descriptor.Name;
        }

        internal bool IsMessage(global::GameAnvil.Network.Header header, MessageDescriptor descriptor)
        {
            return IsMessage(header.MsgId, descriptor);
        }

        internal bool IsMessage(Packet packet, MessageDescriptor descriptor)
        {
            return IsMessage(packet.GetMsgId(), descriptor);
        }

        internal bool IsMessage(int msgId, MessageDescriptor descriptor)
        {
            // GetMsgId(descriptor) throws InvalidProtocol when the descriptor's file is
            // unregistered, so this can throw rather than return false.
            return msgId == GetMsgId(descriptor);
        }

        internal bool IsGameAnvilProtocol(int msgId)
        {
            var descId = GetDescId(msgId);
            // True only for ids under the base or internal protocol that are also registered.
            // Synchronize ids return false.
            return (descId == Internal.Defines.BASE_PROTOCOL_ID || descId == Internal.Defines.INTERNAL_PROTOCOL_ID) && msgs.ContainsKey(msgId);
        }

        private int GetDescId(MessageDescriptor descriptor)
        {
            if (descriptor == null)
            {
                throw new ArgumentNullException("descriptor is null.");
            }
            if (!protocols.ContainsKey(descriptor.File))
            {
                throw new InvalidProtocol(string.Format("Check protocol {0} is registered.", descriptor.Name));
            }
            return protocols[descriptor.File];
        }

        internal int GetMsgId<T>() where T : IMessage
        {
            // Reads the generated class's static Descriptor property through reflection.
            MessageDescriptor descriptor = (MessageDescriptor)typeof(T).GetProperty(PropertyDescriptorKey).GetValue(null, null);
            return GetMsgId(descriptor);
        }

        private int GetMsgId(int descId, int msgIndex)
        {
            const int TYPE_START = 20;
            const int DESCRIPTOR_SERVICE_START = 11;
            // Example: protocol -2 with index 7 gives (1 << 20) + (2 << 11) + 7 = 1048576 + 4096 +
            // 7 = 1052679. Indexes of 2048 or more reach into the protocol bits.
            return (((descId < 0 ? 1 : 0) << TYPE_START) + (Math.Abs(descId) << DESCRIPTOR_SERVICE_START) + msgIndex);
        }

        internal int GetMsgId(MessageDescriptor descriptor)
        {
            if (descriptor == null)
            {
                throw new ArgumentNullException("descriptor is null.");
            }
            return GetMsgId(GetDescId(descriptor), descriptor.Index);
        }

        internal int GetMsgIdWithCustomMsgId(int customMsgId)
        {
            // The custom number is used as the message index under UNDEFINED_PROTOCOL_ID,
            // following the same packing as registered messages.
            return GetMsgId(Internal.Defines.UNDEFINED_PROTOCOL_ID, customMsgId);
        }

        private int GetType(int msgId)
        {
            // For ids packed by GetMsgId(int, int) this is the sign flag, 0 or 1.
            return msgId >> 20;
        }

        internal int GetDescId(int msgId)
        {
            const int DESCRIPTOR_SERVICE_START = 11;
            int type = GetType(msgId);
            // Shifting drops the index bits, and MASK_DESC_ID keeps the protocol field. A set type
            // flag then negates it, undoing the sign encoding in GetMsgId.
            int descId = ((msgId >> DESCRIPTOR_SERVICE_START) & Internal.Defines.MASK_DESC_ID);
            if (type > 0)
            {
                descId *= -1;
            }
            return descId;
        }

        internal int GetMsgIndex(int msgId)
        {
            // MASK_MSG_INDEX keeps the low bits that hold the message's index within its file.
            return (msgId & Internal.Defines.MASK_MSG_INDEX);
        }
    }
}
