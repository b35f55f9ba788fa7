/*
 * Carries one message: a message id, its payload bytes, optional LZ4 compression state, and a
 * priority and index used for ordering, plus service and sub ids. Packets are built from a
 * protobuf message or from a custom message id, both mapped to wire ids by ProtocolManager.
 * Compress and Decompress change the packet in place and return it. A nonzero unCompressSize is
 * the only marker that the bytes are compressed.
 */
using Google.Protobuf;
using K4os.Compression.LZ4;
using System;

namespace GameAnvil
{
    public sealed class Packet : IComparable<Packet>
    {
        private readonly int msgId;
        private byte[] buf;
        private int unCompressSize;
        private int priority;
        private int index;
        private int serviceId = 0;
        private int subId = 0;

        /// <summary>
        /// Sorts by ascending priority, then by index among equal priorities, so packets numbered
        /// in arrival order (as ToPackets does) keep that order.
        /// </summary>
        public int CompareTo(Packet other)
        {
            if (priority == other.GetPriority())
            {
                return index.CompareTo(other.index);
            }

            // Example: priority 1 against priority 3 returns -1, so the priority 1 packet sorts
            // first.
            return priority < other.GetPriority() ? -1 : 1;
        }

        public static Packet CreateWithCustomMsg(int customMsgId, byte[] buffer)
        {
            return new Packet(ProtocolManager.GetInstance().GetMsgIdWithCustomMsgId(customMsgId), buffer);
        }

        internal static Packet CreateWithMsg(int msgId, byte[] buffer)
        {
            return new Packet(msgId, buffer);
        }

        internal static Packet CreateEmpty()
        {
            // Message id 0 with a zero-length buffer. Compress leaves it untouched because the
            // buffer is empty.
            return new Packet(0, new byte[0]);
        }

        private Packet(int msgId, byte[] buffer)
        {
            this.msgId = msgId;
            this.buf = buffer;
        }

        public Packet(IMessage message)
        {
            this.msgId = ProtocolManager.GetInstance().GetMsgId(message.Descriptor);
            // The buffer is sized exactly to the message's encoded size, so WriteTo fills it with
            // no trailing bytes.
            this.buf = new byte[message.CalculateSize()];
            CodedOutputStream os = new CodedOutputStream(buf);
            message.WriteTo(os);
        }

        public Packet Compress()
        {
            if (buf.Length != 0)
            {
                // MaximumOutputSize is LZ4's worst-case size for this input, so Encode cannot run
                // out of room.
                byte[] outBuffer = new byte[LZ4Codec.MaximumOutputSize(buf.Length)];
                int outSize = LZ4Codec.Encode(buf, 0, buf.Length, outBuffer, 0, outBuffer.Length);
                // The compressed form is kept only if encoding succeeded and is strictly smaller.
                // For example, 100 bytes that encode to 120 stay uncompressed with unCompressSize
                // still 0.
                if (outSize > 0 && outSize < buf.Length)
                {
                    byte[] smallBuffer = new byte[outSize];
                    Array.Copy(outBuffer, smallBuffer, outSize);
                    // The original length is recorded here because Decompress needs it to size its
                    // output buffer.
                    this.unCompressSize = buf.Length;
                    this.buf = smallBuffer;
                }
            }
            return this;
        }

        public Packet Decompress()
        {
            // Runs only when flagged as compressed, so calling it on an uncompressed packet
            // changes nothing.
            if (unCompressSize > 0)
            {
                byte[] outBuffer = new byte[unCompressSize];
                LZ4Codec.Decode(buf, 0, buf.Length, outBuffer, 0, unCompressSize);
                this.buf = outBuffer;
                // Resetting to 0 stops a second Decompress from decoding the plain bytes again.
                this.unCompressSize = 0;
            }
            return this;
        }

        public bool IsCompress()
        {
            return unCompressSize > 0;
        }

        internal int GetMsgId()
        {
            return msgId;
        }

        public byte[] GetBytes()
        {
            return buf;
        }

        public int GetUnCompressSize()
        {
            return unCompressSize;
        }

        /// <summary>
        /// Lets a received packet be marked as compressed with its original length, so that
        /// Decompress can restore it.
        /// </summary>
        internal Packet SetUncompressSize(int size)
        {
            this.unCompressSize = size;
            return this;
        }

        public int GetPriority()
        {
            return priority;
        }

        public Packet SetPriority(int priority)
        {
            this.priority = priority;
            return this;
        }

        internal Packet SetIndex(int index)
        {
            this.index = index;
            return this;
        }

        internal int GetServiceId()
        {
            return serviceId;
        }

        internal Packet SetServiceId(int serviceId)
        {
            this.serviceId = serviceId;
            return this;
        }

        internal int GetSubId()
        {
            return subId;
        }

        internal Packet SetSubId(int subId)
        {
            this.subId = subId;
            return this;
        }
    }
}
