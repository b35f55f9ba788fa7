/*
 * Requests a room by type and name, optionally as a party, and reports the result. NamedRoom sends
 * the request with an optional per-call callback. OnResponse marks the user as joined in the
 * returned room on success and passes the room id, name, created flag and payload to Dispatch,
 * which notifies internal listeners, registered listeners and the callback. OnError either
 * dispatches placeholder values or defers to the base handler.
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
	internal class NamedRoomHandler : UserRequestResponseHandler<NamedRoomReq, NamedRoomRes>
	{
		public NamedRoomHandler(Core core, UserAgent userAgent) : base(core, userAgent)
		{
		}

		protected override Commands GetCommand()
		{
			return Commands.NAMED_ROOM;
		}

		public void NamedRoom(string roomType, string roomName, bool isParty, Payload payload, DelUserOnNamedRoom instantCallback)
		{
			core.logger.Info(string.Format(
					">> Request method called.(serviceId={0}, userId={1})",
					userAgent.GetServiceId(), userAgent.GetUserId()));

			if (payload == null)
			{
				payload = new Payload();
			}

			NamedRoomReq body = new NamedRoomReq();
			body.Party = isParty;
			body.RoomType = roomType;
			body.RoomName = roomName;
			body.Payload.Add(payload.ToBasePayloads());

			Request(new Packet(body), instantCallback);
		}

		public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
		{
			core.logger.Info(string.Format("<< Response method called."));

			Com.Privilix.Gameanvilcore.Protocol.ErrorCode errorCode = internalPacket.GetHeaderErrorCode();
			NamedRoomRes body = internalPacket.getPacket().GetMessage<NamedRoomRes>();

			// Joining is recorded before Dispatch so listeners see the new room; a failure leaves
			// the joined state as it was.
			if (errorCode == Com.Privilix.Gameanvilcore.Protocol.ErrorCode.Success)
			{
				userAgent.SetJoinRoom(true, body.RoomId);
			}

			ResultCodeNamedRoom resultCode = ToDefinesErrorCode<ResultCodeNamedRoom>(errorCode);
			return Dispatch(resultCode, body.RoomId, body.RoomName, body.Created, body.Payload.ToGameAnvilPayload(), instantCallback);
		}

		/// <summary>
		/// Registered listeners run unless useArgumentDelegateOnly is true and a callback was
		/// given; internal listeners always run but are not counted. Example: with the option off
		/// and both listeners and a callback set, all three groups run and the result is true.
		/// </summary>
		private bool Dispatch(ResultCodeNamedRoom resultCode, int roomId, string roomName, bool created, Payload payload, Delegate instantCallback)
		{
			if (userAgent.onNamedRoomInternalListeners != null)
			{
				userAgent.onNamedRoomInternalListeners(userAgent, resultCode, roomId, roomName, created, payload);
			}

			bool result = false;
			if (userAgent.onNamedRoomListeners != null)
			{
				if (!core.config.useArgumentDelegateOnly || instantCallback == null)
				{
					result = true;
					userAgent.onNamedRoomListeners(userAgent, resultCode, roomId, roomName, created, payload);
				}
			}

			if (instantCallback != null)
			{
				result = true;
				((DelUserOnNamedRoom)instantCallback)(userAgent, resultCode, roomId, roomName, created, payload);
			}

			return result;
		}

		public override void OnError(GameAnvil.Defines.ErrorCode errorCode, Delegate instantCallback)
		{
			if (core.config.useArgumentDelegateOrListenersOnError)
			{
				// Placeholder values are room id 0, an empty name, created false and an empty
				// Payload; a false result is logged as an ignored error.
				if (Dispatch(ToResultCode<ResultCodeNamedRoom>(errorCode), 0, "", false, new Payload(), instantCallback) == false)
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
