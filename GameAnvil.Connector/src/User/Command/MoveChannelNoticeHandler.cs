/*
 * Handles a channel move pushed by the server. The channel id from the notice is stored
 * unconditionally, then internal and registered move-channel listeners receive a fixed success
 * code, true as the third argument, and the notice's payload. It returns true only when registered
 * listeners exist.
 */
using Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Defines;
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.User.Defines;

namespace GameAnvil.User.Command
{
	internal class MoveChannelNoticeHandler : UserReceiveHandler<MoveChannelNoti>
	{
		public MoveChannelNoticeHandler(Core core, UserAgent userAgent) : base(core, userAgent)
		{
		}

		protected override Commands GetCommand()
		{
			return Commands.MOVE_CHANNEL_NOTI;
		}

		public override bool OnReceive(InternalPacket internalPacket)
		{
			core.logger.Info(string.Format(
					"<< Recieve method called."));

			MoveChannelNoti body = internalPacket.getPacket().GetMessage<MoveChannelNoti>();

			// No header error code is checked, so the notice is always treated as a successful
			// move.
			userAgent.SetChannelId(body.ChannelId);

			if (userAgent.onMoveChannelInternalListeners != null)
			{
				userAgent.onMoveChannelInternalListeners(
					userAgent,
					ResultCodeMoveChannel.MOVE_CHANNEL_SUCCESS,
					true,
					body.ChannelId,
					body.Payload.ToGameAnvilPayload()
					);
			}

			if (userAgent.onMoveChannelListeners != null)
			{
				userAgent.onMoveChannelListeners(
					userAgent,
					ResultCodeMoveChannel.MOVE_CHANNEL_SUCCESS,
					true,
					body.ChannelId,
					body.Payload.ToGameAnvilPayload()
					);
				return true;
			}

			return false;
		}
	}
}
