/*
 * Requests that the user be moved to another channel and reports the result. MoveChannel sends the
 * channel id and payload with an optional per-call callback. OnResponse stores the new channel id
 * on success and passes the reply's channel id and payload to Dispatch. Dispatch always passes
 * false as the third argument, while the notice handler passes true for server-pushed moves, so
 * listeners shared by both paths can tell the two apart.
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
	internal class MoveChannelHandler : UserRequestResponseHandler<MoveChannelReq, MoveChannelRes>
	{
		public MoveChannelHandler(Core core, UserAgent userAgent) : base(core, userAgent)
		{
		}

		protected override Commands GetCommand()
		{
			return Commands.MOVE_CHANNEL;
		}

		public void MoveChannel(string channelId, Payload payload, DelUserOnMoveChannel instantCallback)
		{
			core.logger.Info(string.Format(
					">> Request method called.(channelId={0})", channelId));

			// A null payload becomes an empty Payload so ToBasePayloads below has an object to
			// call.
			if (payload == null)
			{
				payload = new Payload();
			}

			MoveChannelReq body = new MoveChannelReq();
			body.ChannelId = channelId;
			body.Payload.Add(payload.ToBasePayloads());

			Request(new Packet(body), instantCallback);
		}

		public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
		{
			core.logger.Info(string.Format("<< Response method called."));

			Com.Privilix.Gameanvilcore.Protocol.ErrorCode errorCode = internalPacket.GetHeaderErrorCode();
			MoveChannelRes body = internalPacket.getPacket().GetMessage<MoveChannelRes>();

			// The channel id is stored only when the move succeeded; a refused move keeps the old one.
			if (errorCode == Com.Privilix.Gameanvilcore.Protocol.ErrorCode.Success)
			{
				userAgent.SetChannelId(body.ChannelId);
			}

			ResultCodeMoveChannel resultCode = ToDefinesErrorCode<ResultCodeMoveChannel>(errorCode);
			return Dispatch(resultCode, body.ChannelId, body.Payload.ToGameAnvilPayload(), instantCallback);
		}

		/// <summary>
		/// Internal listeners run regardless and are not counted; registered listeners are skipped
		/// if useArgumentDelegateOnly is on and a callback is present; the callback runs if
		/// non-null. The return is true once a registered listener or the callback ran.
		/// </summary>
		private bool Dispatch(ResultCodeMoveChannel resultCode, string channelId, Payload payload, Delegate instantCallback)
		{
			if (userAgent.onMoveChannelInternalListeners != null)
			{
				userAgent.onMoveChannelInternalListeners(userAgent, resultCode, false, channelId, payload);
			}

			bool result = false;
			if (userAgent.onMoveChannelListeners != null)
			{
				if (!core.config.useArgumentDelegateOnly || instantCallback == null)
				{
					result = true;
					userAgent.onMoveChannelListeners(userAgent, resultCode, false, channelId, payload);
				}
			}

			if (instantCallback != null)
			{
				result = true;
				((DelUserOnMoveChannel)instantCallback)(userAgent, resultCode, false, channelId, payload);
			}

			return result;
		}

		public override void OnError(GameAnvil.Defines.ErrorCode errorCode, Delegate instantCallback)
		{
			if (core.config.useArgumentDelegateOrListenersOnError)
			{
				// On an error the channel id passed on is an empty string, and the stored channel
				// id is left untouched.
				if (Dispatch(ToResultCode<ResultCodeMoveChannel>(errorCode), "", new Payload(), instantCallback) == false)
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
