/*
 * Starts a user match search for a room type and matching group and reports the server's answer.
 * MatchUserStart sends the request with an optional per-call callback. OnResponse converts the
 * header code, sets the match-in-progress flag on success and passes the reply payload to
 * Dispatch, which informs internal listeners, registered listeners and the callback. OnError
 * either dispatches the error with an empty payload or leaves it to the base handler.
 */
using Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Defines;
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.User.Defines;
using GameAnvil.User.Interface;
using System;

namespace GameAnvil.User.Command
{
	internal class MatchUserStartHandler : UserRequestResponseHandler<MatchUserStartReq, MatchUserStartRes>
	{
		public MatchUserStartHandler(Core core, UserAgent userAgent) : base(core, userAgent)
		{
		}

		protected override Commands GetCommand()
		{
			return Commands.MATCH_USER_START;
		}

		public void MatchUserStart(string roomType, string matchingGroup, Payload payload, DelUserOnMatchUserStart instantCallback)
		{
			core.logger.Info(string.Format(
					">> Requset method called.(serviceId={0}, userId={1}, roomType={2})",
					userAgent.GetServiceId(), userAgent.GetUserId(), roomType));

			// A null payload is swapped for an empty one so ToBasePayloads below always has an
			// object to work on.
			if (payload == null)
			{
				payload = new Payload();
			}

			MatchUserStartReq body = new MatchUserStartReq();
			body.RoomType = roomType;
			body.MatchingGroup = matchingGroup;
			body.Payload.Add(payload.ToBasePayloads());

			Request(new Packet(body), instantCallback);
		}

		public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
		{
			core.logger.Info("<< Response method called.");

			Com.Privilix.Gameanvilcore.Protocol.ErrorCode errorCode = internalPacket.GetHeaderErrorCode();

			ResultCodeMatchUserStart resultCode = ToDefinesErrorCode<ResultCodeMatchUserStart>(errorCode);
			MatchUserStartRes body = internalPacket.getPacket().GetMessage<MatchUserStartRes>();

			// Only MATCH_USER_START_SUCCESS sets the in-progress flag, before listeners run so they
			// see the new state; a refused start leaves a match already running as it is.
			if (resultCode == ResultCodeMatchUserStart.MATCH_USER_START_SUCCESS) userAgent.SetUserMatchInProgress(true);

			return Dispatch(resultCode, body.Payload.ToGameAnvilPayload(), instantCallback);
		}

		/// <summary>
		/// Internal listeners run first and never affect the result; registered listeners run
		/// unless useArgumentDelegateOnly is set and a callback was supplied. True means a
		/// registered listener or the callback received the result, and OnError logs when it is
		/// false.
		/// </summary>
		private bool Dispatch(ResultCodeMatchUserStart resultCode, Payload payload, Delegate instantCallback)
		{
			if (userAgent.onMatchUserStartInternalListeners != null)
			{
				userAgent.onMatchUserStartInternalListeners(userAgent, resultCode, payload);
			}

			bool result = false;
			if (userAgent.onMatchUserStartListeners != null)
			{
				if (!core.config.useArgumentDelegateOnly || instantCallback == null)
				{
					result = true;
					userAgent.onMatchUserStartListeners(userAgent, resultCode, payload);
				}
			}

			if (instantCallback != null)
			{
				result = true;
				((DelUserOnMatchUserStart)instantCallback)(userAgent, resultCode, payload);
			}

			return result;
		}

		public override void OnError(GameAnvil.Defines.ErrorCode errorCode, Delegate instantCallback)
		{
			if (core.config.useArgumentDelegateOrListenersOnError)
			{
				// The error path never sets the in-progress flag; only a successful response in
				// OnResponse does that.
				if (Dispatch(ToResultCode<ResultCodeMatchUserStart>(errorCode), new Payload(), instantCallback) == false)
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
