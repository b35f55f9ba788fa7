/*
 * Answers a server client-state check by sending a ClientStateOK reply back through the user
 * agent.
 */
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.User.Defines;
using Com.Privilix.Gameanvilcore.Protocol;

namespace GameAnvil.User.Command
{
    class   ClientStateHandler : UserSendReceiveHandler<ClientStateOK, ClientStateCheck>
    {
        public ClientStateHandler(Core core, UserAgent userAgent) : base(core, userAgent)
        {
        }

        protected override Commands GetCommand()
        {
            return Commands.CLIENT_STATE;
        }

        /// <summary>
        /// The incoming check is not decoded; any CLIENT_STATE packet triggers one reply and is
        /// reported as handled.
        /// </summary>
        public override bool OnReceive(InternalPacket internalPacket)
        {
            core.logger.Info("<< Recieve method called.");

            ClientStateOK clientStateOK = new ClientStateOK();
            userAgent.Send(new Packet(clientStateOK));

            return true;
        }

    }
}
