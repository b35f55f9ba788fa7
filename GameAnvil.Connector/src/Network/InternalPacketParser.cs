/*
 * Reassembles frames from a byte stream whose chunks may split or join frames. Receive appends
 * each chunk to a reusable buffer, turns every complete frame into an InternalPacket on a
 * concurrent queue, and moves any partial tail to the front. EnqueueMessage lets locally built
 * packets share that queue, and GetMessage drains it in arrival order. Only the queue is a
 * concurrent type; the buffer and its length are plain fields.
 */
using System;
using System.Collections.Concurrent;

namespace GameAnvil.Network
{
    /// <summary>
    /// Cuts received bytes into frames of [header length:1][body length:2, big-endian][Header][body]
    /// and queues them as InternalPackets. Socket threads write, Update reads.
    /// </summary>
    internal class InternalPacketParser
    {
        private const int FIXED_FIELD_SIZE = (int)GameAnvil.Defines.Protocol.FIXED_FIELD_SIZE;

        private readonly ConcurrentQueue<InternalPacket> msgQueue = new ConcurrentQueue<InternalPacket>();

        /// <summary>
        /// Bytes of a frame not yet complete wait here, always from index 0.
        /// </summary>
        private byte[] receiveBuffer = new byte[0];
        private int receiveLength = 0;

        public void Receive(byte[] data, int offset, int count)
        {
            if (receiveLength + count > receiveBuffer.Length)
            {
                // Grows to double the capacity or to the exact need, whichever is larger: capacity
                // 10 holding 4, with 20 arriving, becomes max(20, 24) = 24.
                Array.Resize(ref receiveBuffer, Math.Max(receiveBuffer.Length * 2, receiveLength + count));
            }
            Buffer.BlockCopy(data, offset, receiveBuffer, receiveLength, count);
            receiveLength += count;

            int readIndex = 0;
            while (receiveLength - readIndex >= FIXED_FIELD_SIZE)
            {
                int headerSize = receiveBuffer[readIndex];
                // Big-endian: length bytes 0x01 and 0x2C give 256 + 44 = 300 body bytes.
                int bodySize = (receiveBuffer[readIndex + 1] << 8) + receiveBuffer[readIndex + 2];
                int packetSize = FIXED_FIELD_SIZE + headerSize + bodySize;
                if (receiveLength - readIndex < packetSize)
                {
                    // A partial frame stays in the buffer and is finished by a later Receive.
                    break;
                }

                Com.Privilix.Gameanvilcore.Protocol.Header baseHeader = Com.Privilix.Gameanvilcore.Protocol.Header.Parser.ParseFrom(receiveBuffer, readIndex + FIXED_FIELD_SIZE, headerSize);
                byte[] body = new byte[bodySize];
                Buffer.BlockCopy(receiveBuffer, readIndex + FIXED_FIELD_SIZE + headerSize, body, 0, bodySize);

                // The body stays as it came; the uncompressed size lets it be decompressed when read.
                Packet packet = Packet.CreateWithMsg(baseHeader.MsgId, body).SetUncompressSize(baseHeader.UncompressSize);
                EnqueueMessage(new InternalPacket(new Header(baseHeader), packet));

                readIndex += packetSize;
            }

            if (readIndex > 0)
            {
                // Consumed frames are dropped and the remainder moved to index 0; the capacity is
                // kept, not shrunk.
                receiveLength -= readIndex;
                Buffer.BlockCopy(receiveBuffer, readIndex, receiveBuffer, 0, receiveLength);
            }
        }

        public void EnqueueMessage(InternalPacket internalPacket)
        {
            msgQueue.Enqueue(internalPacket);
        }

        public bool GetMessage(out InternalPacket internalPacket)
        {
            // Returns false with a null packet when the queue is empty, without waiting.
            return msgQueue.TryDequeue(out internalPacket);
        }
    }
}
