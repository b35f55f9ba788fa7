/*
 * Converts between Packet objects and protobuf payloads: outgoing packets become Payload records,
 * and a collection of them is wrapped into a single MultiMessage packet. Incoming packets are
 * parsed into typed messages through each type's static Parser property, and parse failures are
 * rethrown as ParseInvalidProtocol naming the message.
 */
namespace GameAnvil
{
    using Com.Privilix.Gameanvilcore.Protocol;
    using Google.Protobuf;
    using GameAnvil.Exceptions;
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public static class PacketHelper
    {
            internal const string ParserPropertyKey = "Parser";

        internal static global::Com.Privilix.Gameanvilcore.Protocol.Payload ToBasePayload(this Packet packet) => 
            new global::Com.Privilix.Gameanvilcore.Protocol.Payload { MsgId = packet.GetMsgId(), Data = ByteString.CopyFrom(packet.GetBytes()), Priority = packet.GetPriority() };

        internal static IEnumerable<global::Com.Privilix.Gameanvilcore.Protocol.Payload> ToBasePayloads(this ICollection<Packet> packets)
        {
            List<global::Com.Privilix.Gameanvilcore.Protocol.Payload> list = new List<global::Com.Privilix.Gameanvilcore.Protocol.Payload>();
            foreach (Packet packet in packets)
            {
                list.Add(packet.ToBasePayload());
            }
            return list;
        }

        /// <summary>
        /// Payloads keep the collection's enumeration order, and an empty collection yields a
        /// MultiMessage with no payloads.
        /// </summary>
        internal static Packet ToPacket(this ICollection<Packet> packets)
        {
            MultiMessage message = new MultiMessage();
            message.Payload.AddRange(packets.ToBasePayloads());
            return new Packet(message);
        }

        public static T GetMessage<T>(this Packet packet) where T: IMessage =>
            (T) packet.GetMessage(typeof(T));

        public static IMessage GetMessage(this Packet packet, System.Type type)
        {
            // The type must expose a public static Parser property holding a MessageParser, as
            // protobuf-generated classes do.
            MessageParser parser = (MessageParser) type.GetProperty(ParserPropertyKey).GetValue(null, null);
            try
            {
                // Compressed packets are decompressed first, so the parser always sees plain
                // message bytes.
                return parser.ParseFrom(packet.IsCompress() ? packet.Decompress().GetBytes() : packet.GetBytes());
            }
            catch (InvalidProtocolBufferException exception)
            {
                throw new ParseInvalidProtocol($"An exception occurred during protocol parsing - MsgName : {packet.GetMessageName()}, MsgId : {packet.GetMsgId()}, errorMsg : {exception.Message}", exception);
            }
        }

        public static string GetMessageName(this Packet packet) => 
            ProtocolManager.GetInstance().GetMessageName(packet);
    }
}
