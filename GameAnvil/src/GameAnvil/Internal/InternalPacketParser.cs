using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Com.Privilix.Gameanvil.Protocol;
using GameAnvil.Internal.Packets;

namespace GameAnvil.Internal
{
    /// <summary>
    /// TCP 프로토콜로 수신한 메시지를 <see cref="InternalPacket"/>로 변환하는 Parser 클래스
    /// </summary>
    internal class InternalPacketParser
    {
        public const int PacketHeaderSize = 255;

        private readonly ConcurrentQueue<InternalPacket> msgQueue = new();

        public InternalPacketParser()
        {
        }

        /// <summary>
        /// 수신한 byte array를 <see cref="InternalPacket"/>으로 변환해 msgQueue에 넣는다.
        /// 수신한 byte array가 변환할 수 있는 최소 크기(PacketFormat의 패킷크기(3))가 되지 않으면 변환하지 않는다.
        /// 변환 가능한 크기가 되면 변환할 메시지 크기를 구한다.
        /// 변환 가능한 메시지 크기보다 작으면 변환하지 않는다.
        /// 크면 메시지 변환 후 남은 크기 만큼 재귀 호출한다.
        /// </summary>
        private readonly byte[] receiveBuffer = new byte[65535 * 10]; //10 packets bufferSize

        private int writeIndex = 0;
        /// <summary>
        /// This method is not thread-safe: it mutates writeIndex and the shared buffer without
        /// locking.
        /// </summary>
        public unsafe void Receive(ArraySegment<byte> receiveBytes)
        {
            var offset = receiveBytes.Offset;
            var receiveBytesLength = receiveBytes.Count;
            while (receiveBytesLength > 0) {
                // Input larger than the free space is copied in chunks; each chunk is parsed to
                // free room before the next copy.
                int copyLength = Math.Min(receiveBytesLength, receiveBuffer.Length - writeIndex);
                fixed (byte* src = receiveBytes.Array)
                fixed (byte* dst = receiveBuffer) {
                    // If the buffer is full and ReceiveInternal cannot consume a frame, copyLength
                    // stays 0 and this loop never advances.
                    Buffer.MemoryCopy(src + offset, dst + writeIndex, receiveBuffer.Length - writeIndex, copyLength);
                }
                writeIndex += copyLength;
                offset += copyLength;
                receiveBytesLength -= copyLength;

                ReceiveInternal();
            }
        }

        private unsafe void ReceiveInternal()
        {
            //Header에 최소 크기 확인
            int receiveBytesLength = writeIndex;
            // Nothing can be parsed until the 3-byte prefix has fully arrived.
            if (3 > receiveBytesLength) {
                return;
            }

            /*
             * [PacketFormat]
             * --------------- 3 byte ---------------
             * header length - body length
             * 헤더 길이 - 바디 길이
             * --------------- -------- ---------------
             * [Header]
             * messageId - serviceType - requestKey - userAgentId
             * 메시지id - 서비스 타입 - 요청키 - AnvilId
             * --------------- -------- ---------------
             * [Body]
             * Payload
             * Payload
             * -------------- --------- ---------------
             */

            //[PacketFormat]First byte - Header length
            int index = 0;
            int headerSize = receiveBuffer[index]; //header length
            index++;

            //[PacketFormat]2, 3 bytes - Body length
            int bodySize = receiveBuffer[index] * 256; //body 길이
            index++;
            bodySize += receiveBuffer[index];
            index++;

            int packetSize = 3 + headerSize + bodySize; //[PacketFormat] Packet Size

            //Header + bodyLength 만큼의 byte가 존재하지 않으면 종료
            if (packetSize > receiveBytesLength) {
                // The frame is incomplete; its bytes stay in the buffer until more data arrives.
                return;
            }

            //[PacketFormat] 4 ~ - byte - Convert Header Size -> Header
            Header header = Header.Parser.ParseFrom(receiveBuffer, index, headerSize);
            index += headerSize;

            //[PacketFormat] (#(Header Size)+3) ~ - byte - Copy Body rawdata for making ByteArrayPacket. ByteArrayPacket isn't deserialized.
            var bodyBuffer = new byte[bodySize];
            unsafe
            {
                fixed (byte* src = receiveBuffer)
                fixed (byte* dst = bodyBuffer) {
                    // The body is copied into its own array so that compacting the buffer later
                    // cannot corrupt it.
                    Buffer.MemoryCopy(/*ptr=*/src + index, dst, bodyBuffer.Length, bodySize);
                }
            }
            var packet = new ByteArrayPacket(header.MsgId, new ArraySegment<byte>(bodyBuffer), header.DecompressSize);

            //수신한 메시지(GameAnvilMessage)를 queue에 넣는다.
            EnqueueMessage(new InternalPacket(header, packet));
            
            //남은 receiveBytesLength가 0이 아니면(데이터가 남아있으면)
            int remainByteCount = receiveBytesLength - packetSize;
            // Unconsumed bytes are moved to the start of the buffer, so a frame always begins at
            // index 0.
            writeIndex = remainByteCount;
            if (remainByteCount > 0) {
                fixed (byte* buffer = receiveBuffer) {
                    Buffer.MemoryCopy(buffer + packetSize, buffer, receiveBuffer.Length, remainByteCount);
                }

                // Calls itself again to parse the next frame; the recursion depth grows with the
                // number of complete frames in the buffer.
                ReceiveInternal();
            }
        }

        /**
         * queue 에 message 를 넣는다.
         *
         * @param internalPacket enqueue 할 {@link InternalPacket}
         */

        private void EnqueueMessage(InternalPacket internalPacket)
        {
            msgQueue.Enqueue(internalPacket);
        }

        /// <summary>
        /// Messag queue에서 <see cref="InternalPacket"/> 객체 하나를 가져온다.
        /// queue에 객체가 없으면 최대 10번, 50ms간격으로 객체 요청을 재시도한다. 이후 객체가 없으면 null을 반환
        /// </summary>
        /// <returns></returns>
        public async Task<InternalPacket> GetNextMessage()
        {
            // Waits at most about 10 × 50 ms = 500 ms before returning null.
            if (msgQueue.TryDequeue(out InternalPacket packet)) {
                return packet;
            }
            else {
                //queue에 객체가 없으면 최대 10번, 50ms간격으로 객체 요청을 재시도한다. 이후 객체가 없으면 null을 반환
                for (int i = 0; i < 10; i++) {
                    await Task.Delay(50);
                    if (msgQueue.TryDequeue(out packet)) {
                        return packet;
                    }
                }
                return null;
            }
        }
    }
}
