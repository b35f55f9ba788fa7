/*
 * Base for the packet types. It adds a check of whether the message id is one of GameAnvil's own
 * protocols, and its private protected constructor limits subclasses to this assembly.
 */
using Google.Protobuf;

namespace GameAnvil.Internal.Packets
{
    public abstract class AbstractPacket : Packet
    {
        private protected AbstractPacket()
        {
        }

        public virtual bool IsGameAnvilProtocol()
        {
            return GameAnvilProtocolManager.IsGameAnvilProtocol(GetMsgId());
        }
    }
}
