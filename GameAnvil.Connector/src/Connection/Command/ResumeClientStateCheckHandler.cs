/*
 * Sends a one-way message telling the server to resume its client state check, then lifts the
 * packet-timeout pause that PauseClientStateCheckHandler set on the communicator.
 */
using GameAnvil.Connection;
using GameAnvil.Connection.Defines;
using GameAnvil.Connection.Interface;
using CoreProtocol = Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Internal;
using GameAnvil.Network;

namespace GameAnvil.Connection.Command
{
    internal class ResumeClientStateCheckHandler : ConnectionSendHandler<CoreProtocol.ResumeClientStateCheck>
    {
        public ResumeClientStateCheckHandler(Core core, ConnectionAgent connectionAgent) : base(core, connectionAgent)
        {

        }

        protected override Commands GetCommand()
        {
            return Commands.RESUME_CLIENT_STATE_CHECK;
        }

        public void ResumeClientStateCheck()
        {
            core.logger.Info(string.Format(">> Send method called."));
            CoreProtocol.ResumeClientStateCheck request = new CoreProtocol.ResumeClientStateCheck();

            connectionAgent.Send(new Packet(request));
            // Timeouts resume only after Send returns, mirroring the send-then-pause order in the
            // pause handler.
            core.communicator.setPacketTimeoutPaused(false);
        }
    }
}
