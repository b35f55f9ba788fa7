/*
 * Uncompressed outgoing packet around a protobuf message from a registered proto file. The id is
 * resolved lazily and cached, and the size is recomputed from the message on every call.
 * ToByteString serializes once into a cached array; after that, WriteTo copies the cached bytes
 * instead of serializing again.
 */
using System;
using GameAnvil.Exceptions;
using Google.Protobuf;

namespace GameAnvil.Internal.Packets
{
    public sealed class ProtoBufferPacket : AbstractPacket
    {
        private readonly IMessage message;
        private byte[]? serializedBuffer;
        private int msgId;

        public ProtoBufferPacket(IMessage message)
        {
            // Checked up front, so an unregistered message fails at construction with
            // InvalidProtocol.
            if (!GameAnvilProtocolManager.IsRegisteredProtocol(message.Descriptor.File))
            {
                throw new InvalidProtocol("Check protocol " + message.Descriptor.File.Name + " is registered.");
            }
            
            this.message = message;
        }

        public override int GetMsgId()
        {
            // Zero means the id is not yet resolved; TryGetMsgId is the non-throwing form.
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
                // A failed lookup leaves msgId at 0, so a later call retries.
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
        
        /// <summary>
        /// Not cached: each call runs CalculateSize over the message.
        /// </summary>
        public override int GetSerializedSize() => message.CalculateSize();

        public override T ToProtoBufferMessage<T>() => (T) message;

        public override void WriteTo(Span<byte> buf)
        {
            var serializedSize = GetSerializedSize();
            // The span must hold the whole message. For example, a 120-byte message written into a
            // 100-byte span throws here before anything is written.
            if (buf.Length < serializedSize)
            {
                throw new IndexOutOfRangeException($"buf.Length({buf.Length}) < serializedSize({serializedSize})");
            }
            
            if (serializedBuffer is null)
            {
                message.WriteTo(buf);
                return;
            }

            ((Span<byte>) serializedBuffer).CopyTo(buf);
        }

        public override ByteString ToByteString()
        {
            // Serialized at most once. The same array backs every ByteString returned and is
            // reused by WriteTo.
            serializedBuffer ??= message.ToByteArray();
            return UnsafeByteOperations.UnsafeWrap(serializedBuffer);
        }
    }
}
