/*
 * Base class for connection command handlers. It reports a command's errors to the connection
 * agent's error listeners, tagged with the command the subclass names. It also stores instant
 * callbacks keyed by connect sequence number, which subclasses register, check and invoke.
 */
using GameAnvil.Connection.Defines;
using System;

namespace GameAnvil.Connection
{
    abstract class ConnectionCommandHandler : CommandHandler
    {
        protected ConnectionAgent connectionAgent = null;

        /// <summary>
        /// Callbacks here are keyed by the connect sequence number passed to the three methods
        /// below.
        /// </summary>
        private readonly Network.InstantListener connectInstantListener = new Network.InstantListener();

        protected ConnectionCommandHandler(GameAnvil.Internal.Core core, ConnectionAgent connectionAgent)
            : base(core, connectionAgent)
        {
            // Kept as a ConnectionAgent so OnError can reach its connection-specific error
            // listeners.
            this.connectionAgent = connectionAgent;
        }

        public override void OnError(GameAnvil.Defines.ErrorCode errorCode, Delegate instantCallback)
        {
            // Errors go to the connection agent's listeners along with this handler's command; with
            // no listener the error is only logged.
            if (connectionAgent.onErrorCommandListeners != null)
            {
                connectionAgent.onErrorCommandListeners(connectionAgent, errorCode, GetCommand());
            }
            else
            {
                core.logger.Error(string.Format("No error listener for command {0}. error is ignored.", GetCommand()));
            }
        }

        /// <summary>
        /// Supplies the command that OnError passes to listeners and writes to the log.
        /// </summary>
        protected abstract Commands GetCommand();

        protected void AddInstantHandlerForConnect(int connectSeq, Delegate del)
        {
            // A null callback is not registered.
            if (del != null)
            {
                connectInstantListener.AddInstantHandler(connectSeq, del);
            }
        }

        protected bool HasInstantHandlerForConnect(int connectSeq)
        {
            return connectInstantListener.ContainsInstantListeners(connectSeq);
        }

        protected void CallInstantListenerForConnect(int connectSeq, params object[] args)
        {
            connectInstantListener.CallInstantListener(connectSeq, args);
        }
    }
}
