/*
 * Handles the server's push that a match finished. It clears both the user and party match flags,
 * marks the room as joined when the header reports success, then hands the result, created flag,
 * room id and payload to internal and registered listeners.
 */
using Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Defines;
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.User.Defines;

namespace GameAnvil.User.Command
{
	internal class MatchUserDoneHandler : UserReceiveHandler<MatchUserDone>
	{
		public MatchUserDoneHandler(Core core, UserAgent userAgent) : base(core, userAgent)
		{
		}

		protected override Commands GetCommand()
		{
			return Commands.MATCH_USER_DONE;
		}

		public override bool OnReceive(InternalPacket internalPacket)
		{
			core.logger.Info(string.Format(
					"<< Recieve method called."));

			Com.Privilix.Gameanvilcore.Protocol.ErrorCode errorCode = internalPacket.GetHeaderErrorCode();
			MatchUserDone body = internalPacket.getPacket().GetMessage<MatchUserDone>();

			userAgent.SetUserMatchInProgress(false);
			userAgent.SetPartyMatchInProgress(false);

			// Only a Success header records the room as joined; the two flags above are cleared
			// for any outcome.
			if (errorCode == Com.Privilix.Gameanvilcore.Protocol.ErrorCode.Success)
			{
				userAgent.SetJoinRoom(true, body.RoomId);
			}

			if (userAgent.onMatchUserDoneInternalListeners != null)
			{
				userAgent.onMatchUserDoneInternalListeners(userAgent, ToDefinesErrorCode<ResultCodeMatchUserDone>(errorCode), body.Created, body.RoomId, body.Payload.ToGameAnvilPayload());
			}

			if (userAgent.onMatchUserDoneListeners != null)
			{
				userAgent.onMatchUserDoneListeners(userAgent, ToDefinesErrorCode<ResultCodeMatchUserDone>(errorCode), body.Created, body.RoomId, body.Payload.ToGameAnvilPayload());
				// True is returned only when registered listeners exist; internal listeners alone
				// leave the result false.
				return true;
			}

			return false;
		}
	}
}
