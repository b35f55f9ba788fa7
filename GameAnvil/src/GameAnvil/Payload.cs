using System;
using System.Collections.Generic;
using Com.Privilix.Gameanvil.Protocol;
using GameAnvil;
using GameAnvil.Internal.Packets;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using System.Runtime.CompilerServices;

namespace GameAnvil
{
    /// <summary>
    /// Payload는  GameAnvil protocol community 서버에 전송하는 message container이다.
    /// <p/>
    /// Payload에 빈 Payload는 사용하지 않는다.
    /// 항목이 있을 경우에만 생성하고, 생성시에  GameAnvil protocol community message를 포함한 항목을 넣어줘야 함.
    /// </summary>
    public sealed class Payload
    {
        /// <summary>
        /// Entries keep their insertion order, and lookups return the first entry whose ID matches.
        /// </summary>
        readonly List<Com.Privilix.Gameanvil.Protocol.Payload> payloads = new();

        /// <summary>
        /// 기본 생성자. 사실 필수는 아니다.
        /// </summary>
        public Payload()
        {
        }

        /// <summary>
        /// Payload를 생성하고 메시지들을 payload에 추가한다.
        /// </summary>
        /// <param name="protoBuffers">protoBuffer 메시지</param>
        public Payload(params IMessage[] protoBuffers)
        {
            // A null array leaves the payload empty instead of throwing.
            if (protoBuffers == null) {
                return;
            }

            foreach (var protoBuffer in protoBuffers) {
                Add(protoBuffer);
            }
        }

        /// <summary>
        /// Payload를 생성하고 Payload 메시지들을 추가한다.
        /// </summary>
        /// <param name="basePayloads">Payload 메시지</param>
        public Payload(IEnumerable<Com.Privilix.Gameanvil.Protocol.Payload> basePayloads)
        {
            if (basePayloads == null) {
                return;
            }

            payloads.AddRange(basePayloads);
        }

        /// <summary>
        /// Payload 메시지에 메시지를 추가한다.
        /// </summary>
        /// <param name="packet">Packet 메시지</param>
        public void Add(Packet packet)
        {
            // Data and DecompressSize are copied as they are, so a compressed packet stays
            // compressed inside the payload.
            var payload = new Com.Privilix.Gameanvil.Protocol.Payload
            {
                Data = packet.ToByteString(),
                DecompressSize = packet.GetDecompressSize()
            };
            // Each entry records either the ID or the name, never both; ToBasePayloads later turns
            // a resolvable name into an ID.
            if (packet.TryGetMsgId(out int id)) {
                payload.MsgId = id;
            }
            else {
                payload.MsgName = packet.GetMsgName();
            }
            Add(payload);
        }

        /// <summary>
        /// Payload 메시지에 protobuffer 메시지를 추가한다.
        /// </summary>
        /// <param name="p">추가할 protoBuffer 메시지</param>
        public void Add<TProtoBuffer>(TProtoBuffer p) where TProtoBuffer : IMessage
        {
            Add(new ProtoBufferPacket(p));
        }

        /// <summary>
        /// Payload 메시지에 Payload 메시지를 추가한다.
        /// </summary>
        /// <param name="payload">추가할 Payload 메시지</param>
        public void Add(Com.Privilix.Gameanvil.Protocol.Payload payload)
        {
            payloads.Add(payload);
        }

        /// <summary>
        /// Payload 메시지에 Packet 메시지들을 추가한다.
        /// </summary>
        /// <param name="packets">추가할 Packet 메시지들</param>
        public void AddAllPacket(IEnumerable<Packet> packets)
        {
            if (packets == null) {
                return;
            }

            foreach (var packet in packets) {
                Add(packet);
            }
        }

        /// <summary>
        /// Payload 메시지에 Payload 메시지들을 추가한다.
        /// </summary>
        /// <param name="packets">추가할 Payload 메시지들</param>
        public void AddAllPayload(IEnumerable<Com.Privilix.Gameanvil.Protocol.Payload> packets)
        {
            if (packets == null) {
                return;
            }

            foreach (var p in packets) {
                Add(p);
            }
        }

        /// <summary>
        /// 지정한 타입의 ProtoBuffer Message를 반환한다.
        /// </summary>
        /// <returns>타입에 해당하는 ProtoBuffer Message</returns>
        public TProtoBuffer GetProtoBuffer<TProtoBuffer>() where TProtoBuffer : class, IMessage, new()
        {
            // A throwaway instance is created only to read its descriptor.
            var msg = new TProtoBuffer();
            var packet = GetPacket(msg.Descriptor);
            return packet?.ToProtoBufferMessage<TProtoBuffer>();
        }

        /// <summary>
        /// 지정한 descriptor를 가진 Packet을 반환한다.
        /// </summary>
        /// <param name="descriptor">descriptor</param>
        /// <returns>descriptor에 해당하는 Packet</returns>
        public Packet GetPacket(MessageDescriptor descriptor)
        {
            // Only MsgId is compared, so entries that carry just a MsgName are not found until
            // ToBasePayloads has run.
            int msgId = GameAnvilProtocolManager.GetMsgId(descriptor);
            foreach (var payload in payloads) {
                if (payload.MsgId == msgId) {
                    // The data is copied into a new array, so the returned packet does not share
                    // memory with the stored ByteString.
                    byte[] bytes = payload.Data.ToByteArray();
                    return new ByteArrayPacket(msgId, new ArraySegment<byte>(bytes), payload.DecompressSize);
                }
            }
            return null;
        }


        /// <summary>
        /// custom msg id를 가진 pakcet을 반환한다.
        /// 잘못된 msg id를 제공할 경우 exception
        /// </summary>
        /// <param name="customMsgId">custom msg id</param>
        /// <returns>customMsgId에 해당하는 packet</returns>
        public Packet GetPacket(int customMsgId)
        {
            int msgId = GameAnvilProtocolManager.GetMsgIdWithCustomMsgId(customMsgId);
            foreach (var payload in payloads) {
                if (payload.MsgId == msgId) {
                    byte[] bytes = payload.Data.ToByteArray();
                    return new ByteArrayPacket(msgId, new ArraySegment<byte>(bytes), payload.DecompressSize);
                }
            }
            return null;
        }

        /// <summary>
        /// This changes the stored entries in place: a known name becomes an ID and the name is
        /// cleared. An unknown name is left as it is.
        /// </summary>
        internal IEnumerable<Com.Privilix.Gameanvil.Protocol.Payload> ToBasePayloads()
        {
            foreach (var payload in payloads) {
                if (!string.IsNullOrEmpty(payload.MsgName)) {
                    if (GameAnvilProtocolManager.TryGetMsgId(payload.MsgName, out int id)) {
                        payload.MsgId = id;
                        payload.MsgName = "";
                    }
                }
            }
            return payloads;
        }

        private static Com.Privilix.Gameanvil.Protocol.Payload Convert(Packet packet)
        {
            return new Com.Privilix.Gameanvil.Protocol.Payload
            {
                MsgId = packet.GetMsgId(),
                MsgName = packet.GetMsgName(),
                Data = packet.ToByteString(),
                DecompressSize = packet.GetDecompressSize()
            };
        }
    }
}
