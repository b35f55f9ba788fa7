/*
 * Asks the server to cancel the user's match search for a room type and reports the outcome.
 * MatchUserCancel sends the request with an optional per-call callback. OnResponse clears the
 * user-match flag and hands the converted result code to Dispatch, which notifies internal
 * listeners, registered listeners and the callback. OnError reuses Dispatch when configured to,
 * and otherwise defers to the base handler.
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
	internal class MatchUserCancelHandler : UserRequestResponseHandler<MatchUserCancelReq, MatchUserCancelRes>
	{
		public MatchUserCancelHandler(Core core, UserAgent userAgent) : base(core, userAgent)
		{
		}

		protected override Commands GetCommand()
		{
			return Commands.MATCH_USER_CANCEL;
		}

		public void MatchUserCancel(string roomType, DelUserOnMatchUserCancel instantCallback)
		{
			core.logger.Info(string.Format(
					">> Request method called.(serviceId={0}, userId={1}, roomType={2})",
					userAgent.GetServiceId(), userAgent.GetUserId(), roomType));

			MatchUserCancelReq body = new MatchUserCancelReq();
			body.RoomType = roomType;

			Request(new Packet(body), instantCallback);
		}

		public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
		{
			core.logger.Info("<< Response method called.");

			Com.Privilix.Gameanvilcore.Protocol.ErrorCode errorCode = internalPacket.GetHeaderErrorCode();
			MatchUserCancelRes body = internalPacket.getPacket().GetMessage<MatchUserCancelRes>();

			ResultCodeMatchUserCancel resultCode = ToDefinesErrorCode<ResultCodeMatchUserCancel>(errorCode);

			// The flag is cleared for every result code, not only success, and before any listener
			// runs; the party-match flag is not touched here.
			userAgent.SetUserMatchInProgress(false);

			return Dispatch(resultCode, instantCallback);
		}

		/// <summary>
		/// Registered listeners are skipped when useArgumentDelegateOnly is on and a callback
		/// exists. The result is true only if a registered listener or the callback ran, because
		/// internal listeners are not counted.
		/// </summary>
		private bool Dispatch(ResultCodeMatchUserCancel resultCode, Delegate instantCallback)
		{
			bool result = false;

			if (userAgent.onMatchUserCancelInternalListeners != null)
			{
				userAgent.onMatchUserCancelInternalListeners(userAgent, resultCode);
			}

			if (userAgent.onMatchUserCancelListeners != null)
			{
				if (!core.config.useArgumentDelegateOnly || instantCallback == null)
				{
					result = true;
					userAgent.onMatchUserCancelListeners(userAgent, resultCode);
				}
			}

			if (instantCallback != null)
			{
				result = true;
				((DelUserOnMatchUserCancel)instantCallback)(userAgent, resultCode);
			}

			return result;
		}

		public override void OnError(GameAnvil.Defines.ErrorCode errorCode, Delegate instantCallback)
		{
			if (core.config.useArgumentDelegateOrListenersOnError)
			{
				if (Dispatch(ToResultCode<ResultCodeMatchUserCancel>(errorCode), instantCallback) == false)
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
