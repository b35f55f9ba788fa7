/*
 * Base for handlers of messages the server pushes on its own. It keeps a ConnectionAgent-typed
 * reference for subclasses, and any error routed to such a handler throws.
 */
using GameAnvil.Connection;
using GameAnvil.Connection.Defines;

namespace GameAnvil.Connection
{
    internal abstract class ConnectionReceiveHandler<Rcv> : ReceiveHandler<Rcv> where Rcv : Google.Protobuf.IMessage
    {
        protected ConnectionAgent connectionAgent;

        abstract protected Commands GetCommand();

        /**
		 * Instantiates a new Connection receive handle.
		 */
        protected ConnectionReceiveHandler(Internal.Core core, ConnectionAgent connectionAgent) : base(core, connectionAgent)
        {
            this.connectionAgent = connectionAgent;
        }

        public override void OnError(GameAnvil.Defines.ErrorCode errorCode, System.Delegate instantCallback)
        {
            // The thrown exception names the command that GetCommand returns.
            throw new System.NotSupportedException(string.Format("{0} is not support error listener.", GetCommand()));
        }
    }
}
