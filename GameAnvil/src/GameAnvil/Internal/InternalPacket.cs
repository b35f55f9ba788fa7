/*
 * Wraps a protobuf Header and a Packet body and turns them into the byte frame sent on the socket.
 * The frame has one byte of header length and two bytes of big-endian body length, followed by the
 * header bytes and then the body bytes. The single-argument constructor builds the Header from the
 * packet's message id and decompress size. Its other header fields stay at their protobuf defaults
 * until a caller sets them. The read-only properties read through to Header and Packet on each
 * access.
 */
using System;
using System.Net.Sockets;
using Com.Privilix.Gameanvil.Protocol;
using GameAnvil;
using GameAnvil.Internal.Packets;
using Google.Protobuf;

namespace GameAnvil.Internal
{
    /**
     * GameAnvil request/response message
     */
    class InternalPacket
    {
        public Header Header { get; }
        public Packet Packet { get; }

        /// <summary>
        /// These read the live Header, so a Seq written into Header later is seen here and in the
        /// serialized frame.
        /// </summary>
        public ErrorCode ErrorCode => Header.ErrorCode;
        public int MsgId => Header.MsgId;
        public string MsgName => Packet.GetMsgName();
        public int Seq => Header.Seq;
        public int ServiceId => Header.ServiceId;
        public int SubId => Header.SubId;


        /// <summary>
        /// The header length must fit in the frame's single length byte, which caps it at 255.
        /// </summary>
        internal const int MaxHeaderSize = 255;

        /// <summary>
        /// Only MsgId and DecompressSize are filled in here; Seq, ServiceId and SubId are left at
        /// protobuf defaults for the caller to set.
        /// </summary>
        public InternalPacket(Packet packet)
            : this(
                new Header
                {
                    MsgId = packet.GetMsgId(),
                    DecompressSize = packet.GetDecompressSize()
                },
                packet)
        {
        }

        public InternalPacket(Header header, Packet packet)
        {
            Header = header;
            Packet = packet;
        }

        /// <summary>
        /// ProtoBuffer Message 로 변환한다.
        /// </summary>
        public TProtoBuffer ToProtoBufferMessage<TProtoBuffer>() where TProtoBuffer : IMessage, new()
        {
            return Packet.ToProtoBufferMessage<TProtoBuffer>();
        }

        /// <summary>
        /// header와 body로 전송할 byte array를 생성한다.
        /// </summary>
        /// <returns>생성한 byte array</returns>
        public byte[] GetStreamToNIC()
        {
            //레이웃:3byte + header사이즈(1~255byte) + body사이즈(0~65000byte)
            int headerSize = Header.CalculateSize();
            // A header longer than 255 bytes could not be stored in the first frame byte, so it is
            // rejected before anything is allocated.
            if (headerSize > MaxHeaderSize) {
                throw new Exception("PacketSizeOverException");
            }
            int bodySize = Packet.GetSerializedSize();
            // Capping the whole frame at 65000 also keeps bodySize below 65536, so it always fits
            // in two bytes. For example, a 10-byte header and a 64990-byte body give 65003, which
            // throws.
            if (3 + headerSize + bodySize > 65000) {
                throw new Exception("BodySizeExceedException");
            }
            // For example, a 5-byte header and a 300-byte body give a 308-byte array: byte 0 is 5,
            // byte 1 is 1 and byte 2 is 44, because 300 = 1*256 + 44.
            byte[] streamToNIC = new byte[3 + headerSize + bodySize];

            //byte 1
            streamToNIC[0] = (byte)headerSize;

            //byte 2, 3
            streamToNIC[1] = (byte)(bodySize >> 8);
            // The high byte comes first, and the parser rebuilds the length as first*256 + second.
            streamToNIC[2] = (byte)(bodySize & 0xff);

            //write header in streamToNIC[3...3 + headerSize)
            Header.WriteTo(new Span<byte>(streamToNIC, 3, headerSize));
            //write body in streamToNIC[3 + headerSize ... 3 + headerSize + bodySize)
            Packet.WriteTo(new Span<byte>(streamToNIC, 3 + headerSize, bodySize));

            // Each span is sized to exactly its section, so header and body are written in place
            // without overlapping.
            return streamToNIC;
        }
    }
}
