/*
 * Extension methods that move between the public Payload and the protocol's Payload messages, and
 * read a typed message from a payload. Incoming protocol payloads become packets numbered by their
 * position, then are wrapped in a new Payload.
 */
using Google.Protobuf;
using System.Collections.Generic;

namespace GameAnvil
{
    public static class PayloadHelper
    {
        public static T GetMessage<T>(this Payload payload) where T : class, IMessage
        {
            Packet packet = payload.GetPacket<T>();
            // Returns null when no packet of type T is present, without trying to parse anything.
            if (packet == null) return null;

            return packet.GetMessage<T>();
        }

        internal static IEnumerable<global::Com.Privilix.Gameanvilcore.Protocol.Payload> ToBasePayloads(this Payload payload)
        {
            return payload.Values().ToBasePayloads();
        }

        internal static Packet ToPacket(this global::Com.Privilix.Gameanvilcore.Protocol.Payload payload)
        {
            // Copies the id, the data bytes and the priority. The index is left for ToPackets to
            // assign.
            return Packet.CreateWithMsg(payload.MsgId, payload.Data.ToByteArray()).SetPriority(payload.Priority);
        }

        internal static List<Packet> ToPackets(this IEnumerable<global::Com.Privilix.Gameanvilcore.Protocol.Payload> payloads)
        {
            var packets = new List<Packet>();
            // Indexes start at 0 in enumeration order. For example, three payloads that all have
            // priority 0 get indexes 0, 1 and 2, so sorting keeps their wire order.
            int index = 0;
            foreach (global::Com.Privilix.Gameanvilcore.Protocol.Payload payload in payloads)
            {
                packets.Add(payload.ToPacket().SetIndex(index++));
            }
            return packets;
        }

        internal static Payload ToGameAnvilPayload(this IEnumerable<global::Com.Privilix.Gameanvilcore.Protocol.Payload> payloads)
        {
            return new Payload().AddAll(payloads.ToPackets());
        }
    }
}
