/*
 * Both callbacks default to no-ops, so calling them before assignment does nothing.
 */
using System;

namespace GameAnvil.Network
{
    internal class EventProcedure
    {
        public Action<InternalPacket> ReceivePacket = (internalPacket) => { };
        public Action<bool> SetPacketManagerSendEnable = (b) => { };
    }
}
