using System;
using Google.Protobuf;
using GameAnvil.Internal.Packets;

namespace GameAnvil
{
    /// <summary>
    /// GameAnvil Packet.
    /// </summary>
    public abstract class Packet
    {
        /// <summary>
        /// Messages whose serialized size is at or below this many bytes are never compressed, even
        /// when the option asks for compression.
        /// </summary>
        private const int minimumCompressionSize = 10; //압축이 필요한 패킷의 최소 크기

        /// <summary>
        /// Internal constructor: only types in this assembly can derive from Packet.
        /// </summary>
        internal Packet()
        {
        }

        /// <summary>
        /// Packet에 지정된 메시지 ID를 반환한다.
        /// </summary>
        /// <returns>메시지 ID</returns>
        public abstract int GetMsgId();

        /// <summary>
        /// Packet에 지정된 메시지 ID를 얻는다.
        /// 메시지 ID가 없는 패킷이면 <c>false</c>를 반환한다.
        /// 이 경우 <see cref="GetMsgName"/>으로 메시지 이름을 얻는다.
        /// </summary>
        /// <param name="id">Packet의 메시지 ID를 반환하기 위해 사용하는 parameter</param>
        /// <returns>메시지 ID를 가지고 있으면 <c>true</c>, 없으면 <c>false</c></returns>
        public abstract bool TryGetMsgId(out int id);

        /// <summary>
        /// 메시지 이름을 반환한다.
        /// 메시지 이름은 "example.pb.Custom"과 같다.
        /// </summary>
        /// <returns>메시지 이름</returns>
        public virtual string GetMsgName()
        {
            // Any failure while resolving the name is swallowed so that logging and payload
            // building never throw from here.
            try {
                if (TryGetMsgId(out int id)
                    && GameAnvilProtocolManager.TryGetMessageDescriptor(id, out var descriptor)) {
                    return descriptor.FullName;
                }
            } catch (Exception) {
                // ignored
            }
            // Returns an empty string, not null, when the packet has no message ID or the ID has
            // no registered descriptor.
            return string.Empty;
        }

        /// <summary>
        /// 패킷의 크기를 반환한다.
        /// </summary>
        /// <returns>
        /// 패킷의 크기를 반환한다.
        /// </returns>
        public abstract int GetSerializedSize();

        /// <summary>
        /// decompress size 를 반환한다. Payload 메시지 필드 중 하나이다.
        /// </summary>
        /// <returns>
        /// decomress size 를 반환한다.
        /// </returns>
        public virtual int GetDecompressSize()
        {
            // Zero means the data is not compressed; Payload copies this value into its
            // DecompressSize field.
            return 0;
        }

        public virtual bool IsCompress
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// <see cref="Span{T}"/>로 변환한다.
        /// </summary>
        /// <param name="buf"><see cref="Span{T}"/> buffer</param>
        public abstract void WriteTo(Span<byte> buf);

        /// <summary>
        /// ProtoBuffer Message 로 변환한다.
        /// </summary>
        public abstract TProtoBuffer ToProtoBufferMessage<TProtoBuffer>() where TProtoBuffer : IMessage, new();

        public abstract ByteString ToByteString();

        public static Packet MakePacket(IMessage message)
        {
            return new ProtoBufferPacket(message);
        }

        public static Packet MakePacket<TProtoBuffer>(TProtoBuffer message) where TProtoBuffer : IMessage
        {
            return new ProtoBufferPacket(message);
        }

        public static Packet MakePacket<TProtoBuffer>(TProtoBuffer message, PacketOption option) where TProtoBuffer : IMessage
        {
            // Compression needs a non-null option with UseCompress set and a message larger than
            // minimumCompressionSize; otherwise a plain packet is built.
            if (option != null && option.UseCompress && message.CalculateSize() > minimumCompressionSize) {
                return new CompressedProtoBufferPacket(message);
            }

            return new ProtoBufferPacket(message);
        }

        /// <summary>
        /// 서버 응답으로 보낼 수 있는 custom packet을 생성한다
        /// 생성된 custom packet객체는 payload에 추가하여 사용할 수 있다.
        /// </summary>
        /// <param name="customMsgId">custom msg id number</param>
        /// <param name="data">custom msg data</param>
        /// <returns>custom packet 객체</returns>
        public static Packet MakeCustomPacket(int customMsgId, ArraySegment<byte> data)
        {
            // The custom ID is mapped into the protocol's message ID space, so the receiver must
            // look it up with the same custom ID.
            return new ByteArrayPacket(GameAnvilProtocolManager.GetMsgIdWithCustomMsgId(customMsgId), data, 0);
        }
    }
}
