/*
 * Sends a snapshot request that carries only a payload and reports the payload in the server's
 * reply. Snapshot wraps the payload, using an empty one for null, and sends it with an optional
 * per-call callback. OnResponse converts the header code and passes it with the reply payload to
 * Dispatch. Unlike the room and channel handlers, no user state changes on success. OnError
 * dispatches an empty payload or defers to the base handler, depending on configuration.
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
	internal class SnapShotHandler : UserRequestResponseHandler<SnapshotReq, SnapshotRes>
	{
		public SnapShotHandler(Core core, UserAgent userAgent) : base(core, userAgent)
		{
		}

		protected override Commands GetCommand()
		{
			return Commands.SNAPSHOT;
		}

		public void Snapshot(Payload payload, DelUserOnSnapshot instantCallback)
		{
			core.logger.Info(string.Format(
					">> Request method called."));

			if (payload == null)
			{
				payload = new Payload();
			}

			SnapshotReq body = new SnapshotReq();
			body.Payload.Add(payload.ToBasePayloads());

			Request(new Packet(body), instantCallback);
		}

		public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
		{
			core.logger.Info(string.Format("<< Recieve method called."));

			Com.Privilix.Gameanvilcore.Protocol.ErrorCode errorCode = internalPacket.GetHeaderErrorCode();
			SnapshotRes body = internalPacket.getPacket().GetMessage<SnapshotRes>();

			ResultCodeSnapshot resultCode = ToDefinesErrorCode<ResultCodeSnapshot>(errorCode);
			return Dispatch(resultCode, body.Payload.ToGameAnvilPayload(), instantCallback);
		}

		/// <summary>
		/// Internal listeners run first and are not counted; registered listeners are skipped when
		/// useArgumentDelegateOnly is set and a callback exists. True means a registered listener
		/// or the callback got the result.
		/// </summary>
		private bool Dispatch(ResultCodeSnapshot resultCode, Payload payload, Delegate instantCallback)
		{
			if (userAgent.onSnapshotInternalListeners != null)
			{
				userAgent.onSnapshotInternalListeners(userAgent, resultCode, payload);
			}

			bool result = false;
			if (userAgent.onSnapshotListeners != null)
			{
				if (!core.config.useArgumentDelegateOnly || instantCallback == null)
				{
					result = true;
					userAgent.onSnapshotListeners(userAgent, resultCode, payload);
				}
			}

			if (instantCallback != null)
			{
				result = true;
				((DelUserOnSnapshot)instantCallback)(userAgent, resultCode, payload);
			}

			return result;
		}

		public override void OnError(GameAnvil.Defines.ErrorCode errorCode, Delegate instantCallback)
		{
			if (core.config.useArgumentDelegateOrListenersOnError)
			{
				// A false result means only internal listeners, if any, heard of the error, so it
				// is logged.
				if (Dispatch(ToResultCode<ResultCodeSnapshot>(errorCode), new Payload(), instantCallback) == false)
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
