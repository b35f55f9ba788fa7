/*
 * Handles the server's forced-close notification. It marks the communicator as force-disconnected,
 * clears it, drops authentication and resets every user agent. It then tells disconnect listeners,
 * with the force flag set to true and the notification's payload.
 */
using Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Connection.Defines;
using GameAnvil.Connection.Interface;
using GameAnvil.Defines;
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.User;

namespace GameAnvil.Connection.Command
{
    internal class ForceCloseConnectionHandler :
            ConnectionReceiveHandler<ForceCloseConnectionNoti>
    {
        public ForceCloseConnectionHandler(Core core, ConnectionAgent connectionAgent) : base(core, connectionAgent)
        {
        }

        protected override Commands GetCommand() {
            return Commands.FORCE_CLOSE_CONNECTION;
        }

        public override bool OnReceive(InternalPacket internalPacket) {
		    core.logger.Info(string.Format("<< Receive method called."));
		    // The disconnect reason comes from the packet header, not from the notification body,
		    // and is converted to ResultCodeDisconnect for both listener sets.
		    Com.Privilix.Gameanvilcore.Protocol.ErrorCode resultCode = internalPacket.getHeader().BaseHeader.ErrorCode;
		    ForceCloseConnectionNoti forceCloseConnectionNoti = ForceCloseConnectionNoti.Parser.ParseFrom(internalPacket.getPacket().GetBytes());
		    core.communicator.SetForceDisconnect(true);

		    core.communicator.Clear();
		    connectionAgent.SetAuthenticated(false);

		    foreach (UserAgent userAgent in core.agentManager.GetUserAgents()) {
			    userAgent.Reset();
		    }

		    if (connectionAgent.onDisconnectInternalListeners != null)
		    {
		        connectionAgent.onDisconnectInternalListeners(connectionAgent, ToDefinesErrorCode<ResultCodeDisconnect>(resultCode), true, PayloadHelper.ToGameAnvilPayload(forceCloseConnectionNoti.Payload));
		    }

		    // Internal listeners are notified but do not count; the method returns true only when
		    // public disconnect listeners exist.
		    if (connectionAgent.onDisconnectListeners != null)
		    {
			    connectionAgent.onDisconnectListeners(connectionAgent, ToDefinesErrorCode<ResultCodeDisconnect>(resultCode), true, PayloadHelper.ToGameAnvilPayload(forceCloseConnectionNoti.Payload));
			    return true;
		    }

		    return false;
	    }
    }
}
