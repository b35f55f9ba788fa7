/*
 * Sends Ping messages on the connection and accepts Pong replies. Both directions log only when
 * enablePingPongLogs is on.
 */
using Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Connection.Defines;
using GameAnvil.Connection.Interface;
using GameAnvil.Internal;
using GameAnvil.Network;

namespace GameAnvil.Connection.Command
{
    internal class PingPongHandler :
        ConnectionSendReceiveHandler<Ping, Pong>
    {
        public PingPongHandler(Core core, ConnectionAgent connectionAgent) : base(core, connectionAgent)
        {
        }

        protected override Commands GetCommand() {
            return Commands.PING;
        }

        /// <summary>
        /// Sent through connectionAgent.Send with no callback, so nothing here waits for the reply.
        /// </summary>
        public void Ping()
        {
            if (core.logger.enablePingPongLogs)
            {
                core.logger.Info(string.Format(">> Request method called."));
            }

            Ping ping = new Ping();
            connectionAgent.Send(new Packet(ping));
        }

        /// <summary>
        /// A Pong carries nothing to act on; returning true reports it as handled, and no listener
        /// or callback is invoked.
        /// </summary>
        public override bool OnReceive(InternalPacket internalPacket)
        {
            if (core.logger.enablePingPongLogs)
            {
                core.logger.Info(string.Format("<< Response method called."));
            }
            return true;
        }
    }
}
