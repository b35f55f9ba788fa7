/*
 * Handles a server notice that closes a session and decides whether one user or the whole
 * connection goes. Every logged-in user agent whose service id and sub id match the notice is
 * logged out, taken out of its room and cleared of its channel. If another user is still logged
 * in, only the matched user's session-close listeners are told. Otherwise the communicator is put
 * into forced disconnect and cleared, the connection is marked unauthenticated and the disconnect
 * listeners are told.
 */
using GameAnvil.Defines;
using GameAnvil.User;
using GameAnvil.Connection;
using GameAnvil.Connection.Defines;
using CoreProtocol = Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Internal;
using GameAnvil.Network;

namespace GameAnvil.Connection.Command
{
    internal class ForceCloseSessionHandler : ConnectionReceiveHandler<CoreProtocol.ForceCloseSessionNoti>
    {

        public ForceCloseSessionHandler(Core core, ConnectionAgent connectionAgent) : base(core, connectionAgent)
        {

        }

        protected override Commands GetCommand()
        {
            return Commands.FORCE_CLOSE_SESSION;
        }

        public override bool OnReceive(InternalPacket internalPacket)
        {
            core.logger.Info(string.Format("<< Receive method called."));
            // The error code comes from the base header and is converted to a session-close or
            // disconnect result code, depending on the branch taken below.
            CoreProtocol.ErrorCode errorCode = internalPacket.getHeader().BaseHeader.ErrorCode;
            CoreProtocol.ForceCloseSessionNoti notification = CoreProtocol.ForceCloseSessionNoti.Parser.ParseFrom(internalPacket.getPacket().GetBytes());

            bool otherUserLoggedIn = false;
            UserAgent userAgent = null;

            // If several agents match, all of them are logged out, but only the last one is kept
            // for notification.
            foreach (UserAgent tmpUserAgent in core.agentManager.GetUserAgents())
            {
                if (tmpUserAgent.IsLoggedIn())
                {
                    if (tmpUserAgent.GetServiceId() == notification.ServiceId && tmpUserAgent.GetSubId() == notification.SubId)
                    {
                        tmpUserAgent.SetLogin(false);
                        tmpUserAgent.SetJoinRoomFalse();
                        tmpUserAgent.SetChannelId("");

                        userAgent = tmpUserAgent;

                    }
                    else
                    {
                        otherUserLoggedIn = true;
                    }
                }
            }

            // Example: two users are logged in and the notice matches one of them, so this branch
            // runs. With only one user logged in, or with no matching agent at all, the else
            // branch closes the whole connection.
            if (otherUserLoggedIn && userAgent != null)
            {
                // UserAgent onForceCloseSession listener
                if (userAgent.onSessionCloseInternalListeners != null)
                {
                    userAgent.onSessionCloseInternalListeners(userAgent, ToDefinesErrorCode<ResultCodeSessionClose>(errorCode), PayloadHelper.ToGameAnvilPayload(notification.Payload));
                }
                if (userAgent.onSessionCloseListeners != null)
                {
                    userAgent.onSessionCloseListeners(userAgent, ToDefinesErrorCode<ResultCodeSessionClose>(errorCode), PayloadHelper.ToGameAnvilPayload(notification.Payload));
                    // Returns true only when a public listener ran; internal listeners alone give
                    // false.
                    return true;
                }
            }
            else
            {
                // The forced-disconnect flag is set and the communicator cleared before any
                // listener runs, so both are already in place when the listeners are called.
                core.communicator.SetForceDisconnect(true);
                core.communicator.Clear();

                connectionAgent.SetAuthenticated(false);

                // ConnectionAgent onForceCloseSession listener
                if (connectionAgent.onDisconnectInternalListeners != null)
                {
                    connectionAgent.onDisconnectInternalListeners(connectionAgent, ToDefinesErrorCode<ResultCodeDisconnect>(errorCode), true, PayloadHelper.ToGameAnvilPayload(notification.Payload));
                }
                if (connectionAgent.onDisconnectListeners != null)
                {
                    connectionAgent.onDisconnectListeners(connectionAgent, ToDefinesErrorCode<ResultCodeDisconnect>(errorCode), true, PayloadHelper.ToGameAnvilPayload(notification.Payload));
                    return true;
                }
            }

            return false;
        }
    }
}
