/*
 * Holds an ordered list of packets and finds one either by protobuf message type or by custom
 * message id. Both lookups scan in insertion order and return the first match, or null if none
 * matches.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using System.Collections.Generic;

namespace GameAnvil
{
    public sealed class Payload
    {
        private const string DescriptorPropertyKey = "Descriptor";

        private readonly List<Packet> payloads = new List<Packet>();

        public Payload Add(Packet packet)
        {
            payloads.Add(packet);
            return this;
        }

        public Payload AddAll(ICollection<Packet> packets)
        {
            payloads.AddRange(packets);
            return this;
        }

        public Packet GetPacket<T>() where T : IMessage
        {
            // Reads the generated message class's static Descriptor property through reflection,
            // so T must be a generated protobuf type.
            MessageDescriptor descriptor = (MessageDescriptor)typeof(T).GetProperty(DescriptorPropertyKey).GetValue(null, null);
            for (int i = 0; i < payloads.Count; i++)
            {
                // IsMessage throws InvalidProtocol if T's file is not registered with
                // ProtocolManager, rather than returning false.
                if (ProtocolManager.GetInstance().IsMessage(payloads[i], descriptor))
                {
                    return payloads[i];
                }
            }
            return null;
        }

        public Packet GetPacket(int customMsgId)
        {
            // Converts the custom id exactly as Packet.CreateWithCustomMsg does, so packets built
            // that way are found here.
            int msgId = ProtocolManager.GetInstance().GetMsgIdWithCustomMsgId(customMsgId);
            for (int i = 0; i < payloads.Count; i++)
            {
                if (payloads[i].GetMsgId() == msgId)
                {
                    return payloads[i];
                }
            }
            return null;
        }

        public ICollection<Packet> Values()
        {
            // Returns the live list rather than a copy, so changes through it change this payload.
            return payloads;
        }

        public bool Contains<T>() where T : IMessage
        {
            return GetPacket<T>() != null;
        }

        public bool Contains(int customMsgId)
        {
            return GetPacket(customMsgId) != null;
        }
    }
}
