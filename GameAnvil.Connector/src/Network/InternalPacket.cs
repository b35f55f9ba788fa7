using Com.Privilix.Gameanvilcore.Protocol;

namespace GameAnvil.Network
{
    /// <summary>
    /// One frame as the agents see it: the header wrapper and the packet holding the body.
    /// </summary>
    internal class InternalPacket
    {
        private readonly Header header;
        private readonly Packet packet;

        public int MsgId { get { return header.MsgId; } }
        public int ServiceId { get { return header.ServiceId; } }
        public int SubId { get { return header.SubId; } }

        /// <summary>
        /// For packets queued locally; the header carries only the packet's message id.
        /// </summary>
        public InternalPacket(Packet packet) : this(new Header(packet.GetMsgId()), packet)
        {
        }

        public InternalPacket(Header header, Packet packet)
        {
            this.header = header;
            this.packet = packet;
        }

        public Header getHeader()
        {
            return header;
        }

        public Packet getPacket()
        {
            return packet;
        }

        /// <summary>
        /// The body, decompressed first when it came compressed.
        /// </summary>
        public byte[] getBytes()
        {
            return packet.Decompress().GetBytes();
        }

        public ErrorCode GetHeaderErrorCode()
        {
            return header.BaseHeader.ErrorCode;
        }
    }
}
