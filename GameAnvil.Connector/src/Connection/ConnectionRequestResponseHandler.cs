/*
 * Base for connection commands that send a request and wait for a reply. It keeps a
 * ConnectionAgent-typed reference for subclasses and provides the default error route. Subclasses
 * supply GetCommand so each error can be tagged with its command. Subclasses may override OnError
 * and call this version as a fallback.
 */
using GameAnvil.Connection;
using GameAnvil.Connection.Defines;
using GameAnvil.Connection.Interface;
using CoreProtocol = Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Internal;
using GameAnvil.Network;

namespace GameAnvil.Connection
{
    internal abstract class ConnectionRequestResponseHandler<Req, Res> : RequestResponseHandler<Req, Res> where Req : Google.Protobuf.IMessage where Res : Google.Protobuf.IMessage
    {
        protected ConnectionAgent connectionAgent;

        abstract protected Commands GetCommand();

        protected ConnectionRequestResponseHandler(Core core, ConnectionAgent connectionAgent) : base (core, connectionAgent)
        {
            this.connectionAgent = connectionAgent;
        }

        /// <summary>
        /// Internal error listeners run first when present. Then the public error listeners run, or
        /// if there are none the error is only logged, even when internal listeners already ran.
        /// </summary>
        public override void OnError(GameAnvil.Defines.ErrorCode errorCode, System.Delegate instantCallback)
        {
            // Internal error listener on error
            if (connectionAgent.onErrorCommandInternalListeners != null)
            {
                connectionAgent.onErrorCommandInternalListeners(connectionAgent, errorCode, GetCommand());
            }

            if (connectionAgent.onErrorCommandListeners != null)
            {
                connectionAgent.onErrorCommandListeners(connectionAgent, errorCode, GetCommand());
            }
            else
            {
                core.logger.Error(string.Format("No error listener for command {0}. error is ignored.", GetCommand()));
            }
        }
    }
}
