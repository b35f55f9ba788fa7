/*
 * Outgoing packet that holds a protobuf message and sends it LZ4-compressed, always reporting
 * IsCompress as true. The first call to GetSerializedSize, GetDecompressSize, WriteTo or
 * ToByteString goes through MustBuffer, which serializes and compresses the message once and
 * caches the result. Later changes to the message are therefore not reflected in what is sent. The
 * message id is likewise resolved once and then cached.
 */
using System;
using System.Buffers;
using Google.Protobuf;

namespace GameAnvil.Internal.Packets
{
    public sealed class CompressedProtoBufferPacket : AbstractPacket
    {
        /// <summary>
        /// Uncompressed byte length. It is valid only after MustBuffer has run, which
        /// GetDecompressSize ensures before returning it.
        /// </summary>
        private int decompressSize;
        /// <summary>
        /// 만약 이 버퍼가 null 인 상태에서 GetSerializedSize() 등이 호출되면, serializedCompressHeapBuffer 를 만든다.
        /// Size 는 압축된 사이즈이다.
        /// </summary>
        private ArraySegment<byte>? serializedCompressHeapBuffer;
        private readonly IMessage message;
        private int msgId;

        public CompressedProtoBufferPacket(IMessage message)
        {
            this.message = message;
        }

        public override int GetMsgId()
        {
            // Zero doubles as "not yet looked up", so an id that is itself 0 is looked up again on
            // every call.
            if (msgId == 0)
            {
                msgId = GameAnvilProtocolManager.GetMsgId(message.Descriptor);
            }
            return msgId;
        }

        public override bool TryGetMsgId(out int id)
        {
            if (msgId == 0)
            {
                // On a failed lookup msgId stays 0, and the next call tries again.
                if (!GameAnvilProtocolManager.TryGetMsgId(message.Descriptor, out msgId))
                {
                    id = 0;
                    return false;
                }
            }

            id = msgId;
            return true;
        }

        public override string GetMsgName()
        {
            return message.Descriptor.FullName;
        }
        
        public override bool IsCompress => true;

        public override int GetSerializedSize()
        {
            MustBuffer();
            return serializedCompressHeapBuffer!.Value.Count;
        }

        public override int GetDecompressSize()
        {
            MustBuffer();
            return decompressSize;
        }

        public override void WriteTo(Span<byte> buf)
        {
            MustBuffer();
            ((Span<byte>) serializedCompressHeapBuffer!.Value).CopyTo(buf);
        }

        /// <summary>
        /// Returns the held message without touching the compressed bytes. A T that does not match
        /// the message's type throws InvalidCastException.
        /// </summary>
        public override T ToProtoBufferMessage<T>()
        {
            return (T) message;
        }

        public override ByteString ToByteString()
        {
            MustBuffer();
            return UnsafeByteOperations.UnsafeWrap(serializedCompressHeapBuffer!.Value);
        }

        private void MustBuffer()
        {
            if (serializedCompressHeapBuffer is null)
            {
                var serializedSize = message.CalculateSize();
                // Rent may return a larger array, so the segment is cut to exactly serializedSize.
                // For example, a 300-byte message can get a 512-byte array, but only 300 bytes are
                // serialized and compressed.
                var rentedBuffer = ArrayPool<byte>.Shared.Rent(serializedSize);
                var decompressedBuffer = new ArraySegment<byte>(rentedBuffer, 0, serializedSize);
                try
                {
                    message.WriteTo((Span<byte>) decompressedBuffer);
                    // Compress copies into its own new array, which is why the rented buffer can
                    // be returned in finally without corrupting the cached result.
                    var compressedBuffer = PacketUtil.Compress(decompressedBuffer);

                    decompressSize = serializedSize;
                    serializedCompressHeapBuffer = compressedBuffer;
                }
                finally
                {
                    // The buffer is returned even when serialization or compression throws. In
                    // that case nothing is cached, and the next call retries.
                    ArrayPool<byte>.Shared.Return(rentedBuffer);
                }
            }
        }
    }
}
