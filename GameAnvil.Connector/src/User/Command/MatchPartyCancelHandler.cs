/*
 * Handles MATCH_PARTY_CANCEL both as a reply to the agent's own request and as a notification that
 * arrives through OnReceive, and both paths share one Dispatch. Either way the agent's party-match
 * flag is cleared. The result code comes from the packet header alone. Notifications have no
 * caller callback, so they reach only listeners.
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
    internal class MatchPartyCancelHandler : UserRequestResponseReceiveHandler<MatchPartyCancelReq, MatchPartyCancelResOrNoti>
    {
        public MatchPartyCancelHandler(Core core, UserAgent userAgent)
            : base(core, userAgent) { }

        protected override Commands GetCommand() { return Commands.MATCH_PARTY_CANCEL; }

        public void MatchPartyCancel(string roomType, DelUserOnMatchPartyCancel instantCallback)
        {
            core.logger.Info(string.Format(">> Requset method called."));

            var message = new MatchPartyCancelReq();
            // The request carries only the room type, with no payload.
            message.RoomType = roomType;

            Request(new Packet(message), instantCallback);
        }

        public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
        {
            core.logger.Info(string.Format("<< Response method called."));

            var errorCode = internalPacket.GetHeaderErrorCode();

            // res message is empty
            PacketHelper.GetMessage<MatchPartyCancelResOrNoti>(internalPacket.getPacket());

            // The flag is cleared whatever the error code, so even a failed cancel marks party
            // matching as stopped.
            userAgent.SetPartyMatchInProgress(false);

            var resultCode = ToDefinesErrorCode<ResultCodeMatchPartyCancel>(errorCode);
            return Dispatch(resultCode, instantCallback);
        }

        public override bool OnReceive(InternalPacket internalPacket)
        {
            core.logger.Info(string.Format("<< Recieve method called."));

            var errorCode = internalPacket.GetHeaderErrorCode();

            // noti message is empty
            PacketHelper.GetMessage<MatchPartyCancelResOrNoti>(internalPacket.getPacket());

            // A notification clears the flag in the same way, with no regard to the error code.
            userAgent.SetPartyMatchInProgress(false);

            var resultCode = ToDefinesErrorCode<ResultCodeMatchPartyCancel>(errorCode);
            // With a null callback, registered public listeners always run regardless of
            // useArgumentDelegateOnly, and the result is true only if such listeners exist.
            return Dispatch(resultCode, null);
        }

        /// <summary>
        /// Internal listeners run first and do not count. Public listeners run unless
        /// useArgumentDelegateOnly is true and a callback is given, and the callback runs when
        /// present. For example, with the flag true and a callback, only the callback runs and true
        /// is returned.
        /// </summary>
        private bool Dispatch(ResultCodeMatchPartyCancel resultCode, Delegate instantCallback)
        {
            if (userAgent.onMatchPartyCancelInternalListeners != null) {
                userAgent.onMatchPartyCancelInternalListeners(userAgent, resultCode);
            }

            var isDispatched = false;
            if (userAgent.onMatchPartyCancelListeners != null) {
                if (core.config.useArgumentDelegateOnly == false || instantCallback == null) {
                    isDispatched = true;
                    userAgent.onMatchPartyCancelListeners(userAgent, resultCode);
                }
            }

            if (instantCallback != null)
            {
                isDispatched = true;
                ((DelUserOnMatchPartyCancel)instantCallback)(userAgent, resultCode);
            }

            return isDispatched;
        }

        public override void OnError(global::GameAnvil.Defines.ErrorCode errorCode, Delegate instantCallback)
        {
            if (core.config.useArgumentDelegateOrListenersOnError)
            {

                // The error path passes only a result code, because cancel events carry no other
                // data; undelivered errors are logged.
                if (!Dispatch(ToResultCode<ResultCodeMatchPartyCancel>(errorCode), instantCallback))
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
