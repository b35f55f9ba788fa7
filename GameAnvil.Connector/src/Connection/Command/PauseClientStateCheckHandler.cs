/*
 * Sends a one-way message asking the server to pause its client state check for pauseTime, then
 * pauses packet timeouts on the communicator. ResumeClientStateCheckHandler undoes both steps.
 */
using GameAnvil.Connection;
using GameAnvil.Connection.Defines;
using GameAnvil.Connection.Interface;
using CoreProtocol = Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Internal;
using GameAnvil.Network;

namespace GameAnvil.Connection.Command
{
    internal class PauseClientStateCheckHandler : ConnectionSendHandler<CoreProtocol.PauseClientStateCheck>
    {
        public PauseClientStateCheckHandler(Core core, ConnectionAgent connectionAgent) : base(core, connectionAgent)
        {

        }

        protected override Commands GetCommand()
        {
            // This handler has no command to return. The inherited OnError formats GetCommand into
            // its message, so OnError here also ends in a NotSupportedException.
            throw new System.NotSupportedException();
        }

        public void PauseClientStateCheck(int pauseTime)
        {
            core.logger.Info(string.Format(">> Send method called."));
            CoreProtocol.PauseClientStateCheck request = new CoreProtocol.PauseClientStateCheck();
            request.PauseTime = pauseTime;

            connectionAgent.Send(new Packet(request));
            // Timeouts are paused only after Send returns, so the pause message is already handed
            // to the agent when local timing stops.
            core.communicator.setPacketTimeoutPaused(true);
        }
    }
}
