/*
 * Collects a message id, payload bytes and a compression flag for a custom-message delegate to
 * fill, then builds a Packet from them.
 */
using Google.Protobuf;

namespace GameAnvil
{
    public class PacketSender
    {
        private int msgId;
        private byte[] data;
        private bool compress;

        internal PacketSender(int msgId)
        {
            this.msgId = msgId;
        }

        public void setData(byte[] data)
        {
            this.data = data;
        }

        public void setCompres(bool compress)
        {
            this.compress = compress;
        }

        internal Packet getPacket()
        {
            // Unset data becomes an empty byte array.
            Packet packet = Packet.CreateWithMsg(msgId, data != null ? data : new byte[0]);

            if (compress)
            {
                packet.Compress();
            }

            return packet;
        }
    }
}
