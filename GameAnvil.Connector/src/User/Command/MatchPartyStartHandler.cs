/*
 * Starts party matching for a room type and matching group with a payload, and handles the
 * matching result both as a direct reply and as a notification that arrives through OnReceive.
 * Both paths mark party matching in progress only on MATCH_PARTY_START_SUCCESS, then pass the
 * result code and the converted payload to Dispatch. Notifications carry no callback, so only
 * listeners hear them. The flag set here is the one that login and match-cancel replies also
 * write.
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
    internal class MatchPartyStartHandler : UserRequestResponseReceiveHandler<MatchPartyStartReq, MatchPartyStartResOrNoti>
    {
        public MatchPartyStartHandler(Core core, UserAgent userAgent)
            : base(core, userAgent) { }

        protected override Commands GetCommand() { return Commands.MATCH_PARTY_START; }

        public void MatchPartyStart(string roomType, string matchingGroup, Payload payload, DelUserOnMatchPartyStart instantCallback)
        {
            core.logger.Info(string.Format(">> Requset method called.(serviceId={0}, userId={1}, roomType={2}", userAgent.GetServiceId(), userAgent.GetUserId(), roomType));

            // A null payload is replaced by an empty one so the conversion below has input.
            if (payload == null) payload = new Payload();

            var message = new MatchPartyStartReq();
            message.RoomType = roomType;
            message.MatchingGroup = matchingGroup;
            message.Payload.Add(PayloadHelper.ToBasePayloads(payload));

            Request(new Packet(message), instantCallback);
        }

        public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
        {
            core.logger.Info(string.Format("<< Response method called."));

            var errorCode = internalPacket.GetHeaderErrorCode();
            // The body is parsed whatever the error code, so its payload reaches listeners even on
            // failure.
            var message = PacketHelper.GetMessage<MatchPartyStartResOrNoti>(internalPacket.getPacket());
            var resultCode = ToDefinesErrorCode<ResultCodeMatchPartyStart>(errorCode);

            // Party matching is marked in progress on MATCH_PARTY_START_SUCCESS; a refused start
            // leaves a match already running as it is.
            if (resultCode == ResultCodeMatchPartyStart.MATCH_PARTY_START_SUCCESS) userAgent.SetPartyMatchInProgress(true);

            return Dispatch(resultCode, PayloadHelper.ToGameAnvilPayload(message.Payload), instantCallback);
        }

        public override bool OnReceive(InternalPacket internalPacket)
        {
            core.logger.Info(string.Format("<< Recieve method called."));

            var errorCode = internalPacket.GetHeaderErrorCode();
            var message = PacketHelper.GetMessage<MatchPartyStartResOrNoti>(internalPacket.getPacket());
            var resultCode = ToDefinesErrorCode<ResultCodeMatchPartyStart>(errorCode);

            // Notifications follow the same rule as replies, so a successful start pushed without
            // a request also marks party matching as in progress.
            if (resultCode == ResultCodeMatchPartyStart.MATCH_PARTY_START_SUCCESS) userAgent.SetPartyMatchInProgress(true);

            // With a null callback, registered public listeners always run regardless of
            // useArgumentDelegateOnly.
            return Dispatch(resultCode, PayloadHelper.ToGameAnvilPayload(message.Payload), null);
        }

        /// <summary>
        /// Internal listeners run first and never count toward the result. Public listeners are
        /// skipped only when useArgumentDelegateOnly is true and a callback exists. For example,
        /// with the flag false and both present, both run and true is returned; with neither
        /// present, false is returned.
        /// </summary>
        private bool Dispatch(ResultCodeMatchPartyStart resultCode, Payload payload, Delegate instantCallback)
        {
            if (userAgent.onMatchPartyStartInternalListeners != null) {
                userAgent.onMatchPartyStartInternalListeners(userAgent, resultCode, payload);
            }

            var isDispatched = false;
            if (userAgent.onMatchPartyStartListeners != null) {
                if (core.config.useArgumentDelegateOnly == false || instantCallback == null) {
                    isDispatched = true;
                    userAgent.onMatchPartyStartListeners(userAgent, resultCode, payload);
                }
            }

            if (instantCallback != null)
            {
                isDispatched = true;
                ((DelUserOnMatchPartyStart)instantCallback)(userAgent, resultCode, payload);
            }

            return isDispatched;
        }

        public override void OnError(global::GameAnvil.Defines.ErrorCode errorCode, Delegate instantCallback)
        {
            if (core.config.useArgumentDelegateOrListenersOnError)
            {

                // Errors are reported with an empty payload; if no listener or callback takes
                // them, they are logged and dropped.
                if (!Dispatch(ToResultCode<ResultCodeMatchPartyStart>(errorCode), new Payload(), instantCallback))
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
