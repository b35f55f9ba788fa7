/*
 * Handles the closing or loss of the socket connection. SocketClose registers the disconnect
 * callback under the current socket's connect sequence. It then either closes a live socket or,
 * when none is connected, builds a close packet through InternalSocketClose and enqueues it on the
 * communicator. Close packets are handled by OnResponse, which also receives a callback, and by
 * OnReceive, which does not. Both first run close(), which clears the communicator, drops
 * authentication and resets every user agent, and then notify disconnect listeners with the force
 * flag false.
 */
using Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Connection.Defines;
using GameAnvil.Connection.Interface;
using GameAnvil.Defines;
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.User;
using System;

namespace GameAnvil.Connection.Command
{
    internal class InternalSocketCloseHandler : ConnectionReceiveHandler<InternalSocketClose>, IResponseHandler
    {
        public InternalSocketCloseHandler(Core core, ConnectionAgent connectionAgent)
            : base(core, connectionAgent)
        {
        }

        protected override Commands GetCommand()
        {
            return Commands.SOCKET_CLOSED;
        }

        public int GetResponseMsgId()
        {
            return ProtocolManager.GetInstance().GetMsgId<InternalSocketClose>();
        }

        public void InternalSocketClose(int connectSeq, ResultCodeDisconnect result)
        {
            // Login, room and channel state are cleared on each user agent before the close packet
            // is queued, apart from the full Reset done later in close().
            foreach (UserAgent userAgent in core.agentManager.GetUserAgents())
            {
                userAgent.SetLogin(false);
                userAgent.SetJoinRoomFalse();
                userAgent.SetChannelId("");
            }

            InternalPacket internalPacket = new InternalPacket(new Packet(new Com.Privilix.Gameanvilcore.Protocol.InternalSocketClose
            {
                ResultCode = (int)result
            }));

            // The disconnect result is stored twice: as an int in the body and, cast to the
            // protocol ErrorCode, in the header. The header value is what OnResponse and OnReceive
            // read back. Seq carries the connect sequence, and ServiceId marks the packet as
            // belonging to the connection service.
            internalPacket.getHeader().BaseHeader.ErrorCode = (Com.Privilix.Gameanvilcore.Protocol.ErrorCode)result;
            internalPacket.getHeader().BaseHeader.ServiceId = Internal.Defines.CONNECTION_SERVICE_ID;
            internalPacket.getHeader().BaseHeader.Seq = connectSeq;

            core.communicator.EnqueueMessage(internalPacket);
        }

        public void SocketClose(DelOnDisconnect onDisconnect)
        {
            int connectSeq = core.communicator.socket.ConnectSeq;
            connectionAgent.packetManager.SetSendRequestForConnect(connectSeq, onDisconnect);

            // When not connected there is no socket to close, so a close packet with
            // SOCKET_DISCONNECT is queued directly under the same connect sequence.
            if (core.communicator.IsConnected())
            {
                core.communicator.Close();
            }
            else
            {
                InternalSocketClose(connectSeq, ResultCodeDisconnect.SOCKET_DISCONNECT);
            }
        }

        /// <summary>
        /// Public disconnect listeners are skipped when useArgumentDelegateOnly is set and a
        /// callback was given. The callback, a DelOnDisconnect, receives only the agent and the
        /// result code, without the force flag or payload.
        /// </summary>
        public bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
        {
            close();
            core.logger.Info(string.Format("<< Response method called."));
            Com.Privilix.Gameanvilcore.Protocol.ErrorCode errorCode = internalPacket.GetHeaderErrorCode();
            Com.Privilix.Gameanvilcore.Protocol.InternalSocketClose internalSocketClose = Com.Privilix.Gameanvilcore.Protocol.InternalSocketClose.Parser.ParseFrom(internalPacket.getBytes());
            ResultCodeDisconnect resultCode = ToDefinesErrorCode<ResultCodeDisconnect>(errorCode);

            if (connectionAgent.onDisconnectInternalListeners != null)
            {
                connectionAgent.onDisconnectInternalListeners(connectionAgent, resultCode, false, new Payload());
            }

            bool isInvoked = false;
            if (connectionAgent.onDisconnectListeners != null)
            {
                if (!core.config.useArgumentDelegateOnly || instantCallback == null)
                {
                    isInvoked = true;
                    connectionAgent.onDisconnectListeners(connectionAgent, resultCode, false, new Payload());
                }
	        }
	        
	        if(instantCallback != null)
            {
                isInvoked = true;
		        ((DelOnDisconnect)instantCallback)(connectionAgent, resultCode);
    	    }

	        return isInvoked;
        }

        /// <summary>
        /// Unlike OnResponse, this method always calls public disconnect listeners when they are
        /// present, because no callback is involved.
        /// </summary>
        public override bool OnReceive(InternalPacket internalPacket)
        {
            close();
            core.logger.Info(string.Format("<< Receive method called."));
            Com.Privilix.Gameanvilcore.Protocol.ErrorCode errorCode = internalPacket.GetHeaderErrorCode();
            Com.Privilix.Gameanvilcore.Protocol.InternalSocketClose internalSocketClose = Com.Privilix.Gameanvilcore.Protocol.InternalSocketClose.Parser.ParseFrom(internalPacket.getBytes());
            ResultCodeDisconnect resultCode = ToDefinesErrorCode<ResultCodeDisconnect>(errorCode);

            if (connectionAgent.onDisconnectInternalListeners != null)
            {
                connectionAgent.onDisconnectInternalListeners(connectionAgent, resultCode, false, new Payload());
            }

            bool isInvoked = false;
            if (connectionAgent.onDisconnectListeners != null)
            {
                isInvoked = true;
                connectionAgent.onDisconnectListeners(connectionAgent, resultCode, false, new Payload());
            }

            return isInvoked;
        }

        private void close()
        {
            core.communicator.Clear();
            connectionAgent.SetAuthenticated(false);

            foreach (UserAgent userAgent in core.agentManager.GetUserAgents())
            {
                userAgent.Reset();
            }
        }
    }
}
