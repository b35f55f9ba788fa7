/*
 * Packet over bytes that are already serialized and possibly LZ4-compressed. A positive
 * decompressSize marks the bytes as compressed and gives their original length. Size, WriteTo and
 * ToByteString all expose the stored bytes as they are, compressed or not, while
 * ToProtoBufferMessage is the only path that decompresses and parses them.
 */
using System;
using Google.Protobuf;

namespace GameAnvil.Internal.Packets
{
    public class ByteArrayPacket : AbstractPacket
    {
        private int msgId;
        private readonly ArraySegment<byte> buffer;
        private readonly int decompressSize;

        public ByteArrayPacket(int msgId, ArraySegment<byte> buf, int decompressSize)
        {
            this.msgId = msgId;
            this.buffer = buf;
            this.decompressSize = decompressSize;
        }

        public override int GetMsgId() => msgId;

        public override bool TryGetMsgId(out int id)
        {
            id = msgId;
            return true;
        }

        public override bool IsCompress => decompressSize > 0;

        public override int GetSerializedSize() => buffer.Count;

        public override int GetDecompressSize() => decompressSize;

        public override void WriteTo(Span<byte> buf) => ((Span<byte>) buffer).CopyTo(buf);

        /// <summary>
        /// Each call decompresses and parses the bytes again, since nothing is cached. With a
        /// decompressSize of 0, the buffer is parsed directly.
        /// </summary>
        public override T ToProtoBufferMessage<T>()
        {
            var decompressSegment = PacketUtil.Decompress(buffer, decompressSize);
            var message = new T();
            message.MergeFrom((ReadOnlySpan<byte>) decompressSegment);
            return message;
        }

        /// <summary>
        /// Wraps the buffer without copying, so the returned ByteString shares the caller's array.
        /// </summary>
        public override ByteString ToByteString() => UnsafeByteOperations.UnsafeWrap(buffer);
    }
}
