/*
 * Sends LOGOUT for a logged-in agent and resets the agent on a successful reply. For an agent that
 * is not logged in, it sends nothing and answers at once. Replies and errors go through Dispatch,
 * which calls internal listeners, public listeners and the callback, in that order.
 */
using System;
using Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Defines;
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.User.Defines;
using GameAnvil.User.Interface;

namespace GameAnvil.User.Command
{
    internal class LogoutHandler : UserRequestResponseHandler<LogoutReq, LogoutRes>
    {
        public LogoutHandler(Core core, UserAgent userAgent)
            : base(core, userAgent) { }

        protected override Commands GetCommand() { return Commands.LOGOUT; }

        public void Logout(DelUserOnLogout instantCallback)
        {
            core.logger.Info(string.Format(">> Requset method called."));

            // A request is sent only when the agent is logged in.
            if (userAgent.IsLoggedIn())
            {
                var message = new LogoutReq();
                message.SubId = userAgent.GetSubId();

                Request(new Packet(message), instantCallback);
            }
            else
            {
                // The local path reports LOGOUT_SUCCESS, false and an empty payload to the
                // callback only. No listener, internal or public, hears of it, and with no
                // callback the call has no visible effect.
                var payload = new Payload();
                var resultCode = ResultCodeLogout.LOGOUT_SUCCESS;
                if (instantCallback != null)
                {
                    instantCallback(userAgent, resultCode, false, payload);
                }
            }
        }

        public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
        {
            core.logger.Info(string.Format("<< Response method called."));

            var errorCode = internalPacket.GetHeaderErrorCode();
            if (errorCode == global::Com.Privilix.Gameanvilcore.Protocol.ErrorCode.Success)
            {
                // Reset happens only on Success and before listeners run; a failed logout leaves
                // agent state as it was.
                userAgent.Reset();
            }

            var message = PacketHelper.GetMessage<LogoutRes>(internalPacket.getPacket());
            var resultCode = ToDefinesErrorCode<ResultCodeLogout>(errorCode);
            
            // The payload from the response body is passed on whether or not the logout succeeded.
            Payload payload = PayloadHelper.ToGameAnvilPayload(message.Payload);
            return Dispatch(resultCode, payload, instantCallback);
        }

        /// <summary>
        /// Returns true when a public listener or the callback ran. Public listeners are skipped if
        /// useArgumentDelegateOnly is true and a callback is present; internal listeners never
        /// affect the result.
        /// </summary>
        private bool Dispatch(ResultCodeLogout resultCode, Payload payload, Delegate instantCallback)
        {
            if (userAgent.onLogoutInternalListeners != null) {
                userAgent.onLogoutInternalListeners(userAgent, resultCode, false, payload);
            }

            var isDispatched = false;
            if (userAgent.onLogoutListeners != null) {
                if (core.config.useArgumentDelegateOnly == false || instantCallback == null) {
                    isDispatched = true;
                    userAgent.onLogoutListeners(userAgent, resultCode, false, payload);
                }
            }

            if (instantCallback != null)
            {
                isDispatched = true;
                ((DelUserOnLogout)instantCallback)(userAgent, resultCode, false, payload);
            }

            return isDispatched;
        }

        public override void OnError(global::GameAnvil.Defines.ErrorCode errorCode, Delegate instantCallback)
        {
            if (core.config.useArgumentDelegateOrListenersOnError)
            {
                // Errors are reported with false and an empty payload; if nothing receives them,
                // they are only logged.
                if (!Dispatch(ToResultCode<ResultCodeLogout>(errorCode), new Payload(), instantCallback))
                {
                    core.logger.Error(string.Format("There is no listeners for command {0}. error is ignored.", GetCommand()));
                }
            }
            else
            {
                base.OnError(errorCode, instantCallback);
            }
        }
    }
}
