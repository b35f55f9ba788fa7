/*
 * Starts a client connection and reports its outcome. Connect(ip, port, socket, callback) stores
 * the target and calls Connect(callback). That method refuses to start while the communicator is
 * connecting or connected, registers the callback with the packet manager under a fresh connect
 * sequence, and opens the socket. The server's result later arrives in OnResponse, and failures
 * routed here reach OnError. These, like the early refusals, go through dispatchResult, which
 * feeds internal listeners, public listeners and the per-call callback.
 */
using System;
using Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Connection;
using GameAnvil.Connection.Defines;
using GameAnvil.Connection.Interface;
using GameAnvil.Defines;
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.Socket;

namespace GameAnvil.Connection.Command
{
    internal class ConnectHandler : CommandHandler, IResponseHandler
    {
        protected ConnectionAgent connectionAgent;
        public ConnectHandler(Core core, ConnectionAgent connectionAgent) : base(core, connectionAgent)
        {
            this.connectionAgent = connectionAgent;
        }

        private string ip;
        private int port;
        private ISocket iGameAnvilSocket;
        /// <summary>
        /// Only GetNextConnectSeq changes this. It pre-decrements, so the first attempt gets -2,
        /// the next -3, and each attempt gets a new negative value.
        /// </summary>
        private int connect_seq = -1;
        private int GetNextConnectSeq()
        {
            return --this.connect_seq;
        }

        public int GetResponseMsgId() {
            return ProtocolManager.GetInstance().GetMsgId<InternalConnect>();
        }

        public bool Connect(string ip, int port, ISocket iGameAnvilSocket, DelConnectionOnConnect onConnect)
        {
            // A null ip reports CONNECT_FAIL_INVALID_IP and returns false before the stored target
            // is touched, so ip, port and socket keep their previous values.
            if (null == ip)
            {
                dispatchResultWithLog(onConnect, ResultCodeConnect.CONNECT_FAIL_INVALID_IP);
                return false;
            }

            this.ip = ip;
            this.port = port;
            this.iGameAnvilSocket = iGameAnvilSocket;

            return Connect(onConnect);
        }

        /// <summary>
        /// Uses the ip, port and socket stored by the other overload, so a direct call reconnects
        /// to the last target. It returns true once the socket call has started without throwing,
        /// not when the connection is up; the final result comes through OnResponse.
        /// </summary>
        public bool Connect(DelConnectionOnConnect instantCallback)
        {
  	        core.logger.Info(string.Format(">> Requested connect.(serverIp={0}, port={1})", ip, port));

		    if (!core.communicator.IsConnecting()&& !core.communicator.IsConnected())
		    {
		        int connectSeq = GetNextConnectSeq();
			    connectionAgent.packetManager.SetSendRequestForConnect(connectSeq, instantCallback);

			    try
			    {
				    if (null == iGameAnvilSocket)
				    {
					    core.communicator.Connect(connectSeq, ip, port);
				    }
				    else
				    {
					    core.communicator.Connect(connectSeq, ip, port, iGameAnvilSocket);
				    }

				    return true;
			    }
			    catch (Exception e)
			    {
					core.logger.Info(string.Format(">>Connect fail. {0}", e.Message));
					// Clears the connecting flag and queue so a later Connect call is not rejected
					// as CONNECT_ALREADY_REQUEST.
					core.communicator.SetConnecting(false);
					connectionAgent.packetManager.FlushQueue();
					dispatchResultWithLog(instantCallback, ResultCodeConnect.CONNECT_FAIL);
					return false;
			    }
		    }
		    else
		    {
			    // Connecting is checked first, so a pending attempt reports ALREADY_REQUEST even
			    // if also connected.
			    ResultCodeConnect resultCodeConnect = core.communicator.IsConnecting() ? ResultCodeConnect.CONNECT_ALREADY_REQUEST : ResultCodeConnect.CONNECT_ALREADY_CONNECTED;
			    dispatchResultWithLog(instantCallback, resultCodeConnect);
			    return false;
		    }
	    }

        /// <summary>
        /// Internal listeners always run first and do not count toward the result. Public listeners
        /// run unless useArgumentDelegateOnly is set and a callback was given; the callback runs
        /// whenever it is non-null. Example: with useArgumentDelegateOnly true and a callback, only
        /// the internal listeners and the callback run, and true is returned. With no public
        /// listeners and no callback, false is returned.
        /// </summary>
        private bool dispatchResult(DelConnectionOnConnect instantCallback, ResultCodeConnect resultCode)
	    {
		    if (connectionAgent.onConnectInternalListeners != null)
		    {
			    connectionAgent.onConnectInternalListeners(connectionAgent, resultCode);
		    }

		    bool isInvoked = false;
		    if (connectionAgent.onConnectListeners != null)
		    {
			    if (!core.config.useArgumentDelegateOnly || instantCallback == null)
			    {
				    isInvoked = true;
				    connectionAgent.onConnectListeners(connectionAgent, resultCode);
			    }
		    }

		    if (instantCallback != null)
		    {
				isInvoked = true;
				instantCallback(connectionAgent, resultCode);
		    }

		    return isInvoked;
	    }

        private void dispatchResultWithLog(DelConnectionOnConnect instantCallback, ResultCodeConnect resultCode) {
		    if (!dispatchResult(instantCallback, resultCode))
		    {
			    core.logger.Warn(string.Format("<< [{0}] There is no listener that dispatch this Command.", Commands.CONNECT));
		    }
	    }

	    public bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
	    {
		    core.logger.Info(string.Format("<< Response connect result."));
		    InternalConnect internalConnect = InternalConnect.Parser.ParseFrom(internalPacket.getPacket().GetBytes());
		    // A refused connection clears the communicator; an accepted one refreshes the packet
		    // timeout before listeners see CONNECT_SUCCESS.
		    if (!internalConnect.Result)
		    {
			    core.communicator.Clear();
		    }
		    else
		    {
			    core.communicator.UpdatePacketTimeout();
		    }

		    return dispatchResult((DelConnectionOnConnect) instantCallback, internalConnect.Result ? ResultCodeConnect.CONNECT_SUCCESS : ResultCodeConnect.CONNECT_FAIL);
	    }

	    /// <summary>
	    /// With useArgumentDelegateOrListenersOnError set, the error becomes a connect result sent
	    /// through dispatchResult: SUCCESS maps to CONNECT_SUCCESS and any other code to
	    /// CONNECT_FAIL. Otherwise only onErrorCommandListeners hear of it, tagged with CONNECT.
	    /// </summary>
	    public override void OnError(GameAnvil.Defines.ErrorCode errorCode, Delegate instantCallback)
	    {
		    if (core.config.useArgumentDelegateOrListenersOnError)
		    {
			    if (!dispatchResult((DelConnectionOnConnect) instantCallback, errorCode == GameAnvil.Defines.ErrorCode.SUCCESS ? ResultCodeConnect.CONNECT_SUCCESS : ResultCodeConnect.CONNECT_FAIL))
			    {
				    core.logger.Error(string.Format("There is no listeners for command {0}. error is ignored.", Commands.CONNECT));
			    }
		    }
		    else
		    {
			    if (connectionAgent.onErrorCommandListeners != null)
			    {
				    connectionAgent.onErrorCommandListeners(connectionAgent, errorCode, Commands.CONNECT);
			    }
			    else
			    {
				    core.logger.Error(string.Format("No error listener for command {0}. error is ignored.", Commands.CONNECT));
			    }
		    }
	    }
    }
}
