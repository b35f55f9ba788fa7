/*
 * Maps protobuf message descriptors to compact integer message ids and back, so packets can name
 * their message type by number. Each protocol file gets a signed protocol id, and each message's
 * id packs that id's sign, its magnitude and the message's index in the file into one int.
 * Built-in protocols are bound to fixed negative ids when the type is initialized. User protocols
 * are first registered by file name and only get ids when SetProtocolNumber binds a number to that
 * name. All state lives in three static dictionaries shared by every method.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Com.Privilix.Gameanvil.Protocol;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using GameAnvil.Exceptions;
using GameAnvil.Internal;

namespace GameAnvil
{
    public static class GameAnvilProtocolManager
    {
         /// <summary>
         /// Reserved protocol id for messages numbered by the caller rather than by a registered
         /// file; see GetMsgIdWithCustomMsgId.
         /// </summary>
         private const int customProtocolId = -1;
         private const int baseProtocolId = -2;

         private const int synchronizeProtocolId = -7;
         private const int clientToServerProtocolId = -8;
         private const int serverToClientProtocolId = -9;

         /// <summary>
         /// Nine bits hold the protocol id magnitude and eleven bits hold the message index,
         /// matching the shifts in GetMsgId. Magnitudes up to 511 and indexes up to 2047 fit
         /// without spilling into the neighbouring field.
         /// </summary>
         private const int maskDescId = 0b111111111;
         private const int maskMsgIndex = 0b11111111111;

         /// <summary>
         /// Registered files keyed by bare file name with the directory stripped, which is the key
         /// SetProtocolNumber looks up.
         /// </summary>
         private static readonly Dictionary<string, FileDescriptor> fileNameFileDescriptorsMap;

         /// <summary>
         /// Files that have been given a protocol id; a file registered by name but not yet
         /// numbered has no entry here.
         /// </summary>
         private static readonly Dictionary<FileDescriptor, int> fileDescriptorProtocolIdMap;

         /// <summary>
         /// Reverse lookup from a packed message id to its descriptor, written alongside the
         /// previous map.
         /// </summary>
         private static readonly Dictionary<int, MessageDescriptor> idMessageDescriptorMap;

         static GameAnvilProtocolManager()
         {
             // The maps are created before the AddProtocol calls below, which write into them.
             fileNameFileDescriptorsMap = new Dictionary<string, FileDescriptor>();
             fileDescriptorProtocolIdMap = new Dictionary<FileDescriptor, int>();
             idMessageDescriptorMap = new Dictionary<int, MessageDescriptor>();

             AddProtocol(baseProtocolId, Com.Privilix.Gameanvil.Protocol.BaseReflection.Descriptor);
             AddProtocol(synchronizeProtocolId, Com.Privilix.Gameanvil.Protocol.SynchronizeReflection.Descriptor);
             AddProtocol(clientToServerProtocolId, Com.Privilix.Gameanvil.Protocol.ClientToServerReflection.Descriptor);
             AddProtocol(serverToClientProtocolId, Com.Privilix.Gameanvil.Protocol.ServerToClientReflection.Descriptor);
         }

         /// <summary>
         /// Only records the name; no message id exists until SetProtocolNumber is called with the
         /// same file name.
         /// </summary>
         public static void RegisterProtocol(FileDescriptor descriptor)
         {
             var descriptorName = Path.GetFileName(descriptor.Name);
             fileNameFileDescriptorsMap[descriptorName] = descriptor;
         }

         public static void UnRegisterProtocol(FileDescriptor descriptor)
         {
             fileNameFileDescriptorsMap.Remove(Path.GetFileName(descriptor.Name));
             // Message ids are removed only when the file had been numbered, since otherwise none
             // were added.
             if (fileDescriptorProtocolIdMap.TryGetValue(descriptor, out var protocolId))
             {
                 fileDescriptorProtocolIdMap.Remove(descriptor);
                 foreach (var messageDescriptor in descriptor.MessageTypes)
                 {
                     var msgId = GetMsgId(protocolId, messageDescriptor.Index);
                     idMessageDescriptorMap.Remove(msgId);
                 }
             }
         }

         public static bool IsRegisteredProtocol(FileDescriptor descriptor) => fileNameFileDescriptorsMap.ContainsKey(Path.GetFileName(descriptor.Name)) || fileDescriptorProtocolIdMap.ContainsKey(descriptor);

         /// <summary>
         /// Looks up the message's containing file, so every message in one file shares the same
         /// protocol id. Throws InvalidProtocol when that file has not been numbered.
         /// </summary>
         public static int GetProtocolId(MessageDescriptor descriptor)
         {
             if (!fileDescriptorProtocolIdMap.TryGetValue(descriptor.File, out var protocolId))
             {
                 throw new InvalidProtocol("Check protocol " + descriptor.Name + " is registered.");
             }

             return protocolId;
         }

         /// <summary>
         /// A descriptor that is already numbered is ignored, even if protocolId differs.
         /// Dictionary.Add throws if another file's message already holds the same packed id.
         /// </summary>
         internal static void AddProtocol(int protocolId, FileDescriptor descriptor)
         {
             if (fileDescriptorProtocolIdMap.ContainsKey(descriptor)) return;

             fileDescriptorProtocolIdMap.Add(descriptor, protocolId);

             foreach (var messageDescriptor in descriptor.MessageTypes)
             {
                 var msgId = GetMsgId(protocolId, messageDescriptor.Index);
                 idMessageDescriptorMap.Add(msgId, messageDescriptor);
             }
         }

         internal static void RemoveProtocol(int protocolId, FileDescriptor descriptor)
         {
             if (!fileDescriptorProtocolIdMap.Remove(descriptor)) return;

             foreach (var messageDescriptor in descriptor.MessageTypes)
             {
                 var msgId = GetMsgId(protocolId, messageDescriptor.Index);
                 idMessageDescriptorMap.Remove(msgId);
             }
         }

         /// <summary>
         /// Unlike AddProtocol, this overwrites existing entries, so calling it again with a new
         /// number rebinds the file and its message ids.
         /// </summary>
         internal static void SetProtocolNumber(int protocolId, string protocolName)
         {
             if (!fileNameFileDescriptorsMap.TryGetValue(protocolName, out var fileDescriptor))
             {
                 GameAnvilLogger.Warn($" protocol {protocolName} is not registered.");
                 return;
             }

             fileDescriptorProtocolIdMap[fileDescriptor] = protocolId;

             foreach (var messageDescriptor in fileDescriptor.MessageTypes)
             {
                 var msgId = GetMsgId(protocolId, messageDescriptor.Index);
                 idMessageDescriptorMap[msgId] = messageDescriptor;
             }
         }

         internal static bool TryGetMessageDescriptor(int msgId, [NotNullWhen(true)] out MessageDescriptor? messageDescriptor) => idMessageDescriptorMap.TryGetValue(msgId, out messageDescriptor);

         /// <summary>
         /// A MsgId of 0 is taken to mean the packet carries no numeric id, so the packet is
         /// matched by the message's full name instead.
         /// </summary>
         internal static bool IsMessage(InternalPacket packet, MessageDescriptor descriptor)
         {
             return packet.MsgId != default ?
                 IsMessage(packet.MsgId, descriptor) :
                 IsMessage(packet.MsgName, descriptor);
         }

         internal static bool IsMessage(int msgId, MessageDescriptor descriptor) => msgId == GetMsgId(descriptor);

         internal static bool IsMessage(string msgFullName, MessageDescriptor descriptor) => msgFullName.Equals(descriptor.FullName);

         internal static bool IsGameAnvilProtocol(int msgId)
         {
             var descId = GetDescId(msgId);

             // Ids under the base, client-to-server and server-to-client protocol ids count as
             // GameAnvil messages even if the index is unknown. Any other id counts only if it
             // maps to a known descriptor.
             if (descId == baseProtocolId || descId == clientToServerProtocolId || descId == serverToClientProtocolId) return true;

             return idMessageDescriptorMap.ContainsKey(msgId);
         }

         internal static bool IsMsgIdWithCustomMsgId(int msgId)
         {
             var descId = GetDescId(msgId);

             return descId == customProtocolId;
         }

         private static int GetDescId(MessageDescriptor descriptor)
         {
             if (TryGetDescId(descriptor, out var protocolId))
             {
                 return protocolId;
             }
             // Reached when the descriptor's file has no protocol id, whether or not it was
             // registered by name.
             throw new InvalidProtocol("Check protocol " + descriptor.FullName + " is registered.");
         }

         private static bool TryGetDescId(MessageDescriptor descriptor, out int protocolId)
         {
             if (descriptor is null)
             {
                 throw new ArgumentNullException(nameof(descriptor));
             }

             return fileDescriptorProtocolIdMap.TryGetValue(descriptor.File, out protocolId);
         }

         /// <summary>
         /// Example: protocol id -2 with index 3 gives (1 &lt;&lt; 20) + (2 &lt;&lt; 11) + 3 =
         /// 1048576 + 4096 + 3 = 1052675. The sign flag sits in bit 20, so negative ids yield
         /// positive results.
         /// </summary>
         private static int GetMsgId(int descId, int msgIndex)
         {
             var negativeFlag = descId < 0 ? 1 : 0;
             return (negativeFlag << 20) + (Math.Abs(descId) << 11) + msgIndex;
         }

         internal static int GetMsgId(MessageDescriptor descriptor)
         {
             if (descriptor is null)
             {
                 throw new ArgumentNullException(nameof(descriptor));
             }

             return GetMsgId(GetDescId(descriptor), descriptor.Index);
         }

         internal static bool TryGetMsgId(MessageDescriptor descriptor, out int msgId)
         {
             if (descriptor is null)
             {
                 throw new ArgumentNullException(nameof(descriptor));
             }

             if (!TryGetDescId(descriptor, out var descId))
             {
                 msgId = default;
                 return false;
             }

             msgId = GetMsgId(descId, descriptor.Index);
             return true;
         }

         /// <summary>
         /// Searches only files registered by name, so files bound only through AddProtocol, such
         /// as the built-in ones, are not found here. The first message with a matching name
         /// decides the result: if its file has no protocol id yet, the search stops and returns
         /// false.
         /// </summary>
         internal static bool TryGetMsgId(string msgFullName, out int msgId)
         {
             msgId = default;

             foreach (var fileDescriptor in fileNameFileDescriptorsMap.Values)
             {
                 foreach (var messageDescriptor in fileDescriptor.MessageTypes)
                 {
                     if (messageDescriptor.FullName.Equals(msgFullName))
                     {
                         if (TryGetDescId(messageDescriptor, out var descId))
                         {
                             msgId = GetMsgId(descId, messageDescriptor.Index);
                             return true;
                         }

                         return false;
                     }
                 }
             }

             return false;
         }

         internal static int GetMsgId(string msgFullName)
         {
             if (TryGetMsgId(msgFullName, out var msgId))
             {
                 return msgId;
             }
             throw new InvalidProtocol("Check protocol " + msgFullName + " is registered.");
         }

         internal static bool HasMsgId(MessageDescriptor descriptor)
         {
             return fileDescriptorProtocolIdMap.ContainsKey(descriptor.File);
         }

         /// <summary>
         /// Same search as TryGetMsgId(string): returns true only when the first matching message's
         /// file has a protocol id.
         /// </summary>
         internal static bool HasMsgId(string msgFullName)
         {
             foreach (var fileDescriptor in fileNameFileDescriptorsMap.Values)
             {
                 foreach (var messageDescriptor in fileDescriptor.MessageTypes)
                 {
                     if (messageDescriptor.FullName.Equals(msgFullName))
                     {
                         return HasMsgId(messageDescriptor);
                     }
                 }
             }

             return false;
         }

         /// <summary>
         /// Packs the caller's number as the index under protocol id -1; for example, 5 gives
         /// 1048576 + 2048 + 5 = 1050629. The number must fit in eleven bits to decode back
         /// correctly.
         /// </summary>
         internal static int GetMsgIdWithCustomMsgId(int customMsgId) => GetMsgId(customProtocolId, customMsgId);

         private static int GetType(int msgId) => msgId >> 20;

         /// <summary>
         /// Reverses GetMsgId. For 1052675, shifting right by 20 gives 1, (1052675 &gt;&gt; 11)
         /// &amp; 511 gives 2, and the set sign flag turns that into -2.
         /// </summary>
         internal static int GetDescId(int msgId)
         {
             var type = GetType(msgId);
             var descId = (msgId >> 11) & maskDescId;

             if (type > 0) descId *= -1;

             return descId;
         }

         /// <summary>
         /// Takes the low eleven bits; for 1052675 this gives 3.
         /// </summary>
         internal static int GetMsgIndex(int msgId) => msgId & maskMsgIndex;
    }
}
