/*
 * Base for connection commands that both send a message and receive one. It keeps a
 * ConnectionAgent-typed reference for subclasses and, like the send-only and receive-only bases,
 * throws on any error routed to it.
 */
using GameAnvil.Connection;
using GameAnvil.Connection.Defines;

namespace GameAnvil.Connection
{
    internal abstract class ConnectionSendReceiveHandler<Snd, Rcv> : SendReceiveHandler<Snd, Rcv> where Snd : Google.Protobuf.IMessage where Rcv : Google.Protobuf.IMessage
    {
        protected ConnectionAgent connectionAgent;

        abstract protected Commands GetCommand();

        /**
		 * Instantiates a new Connection send receive handle.
		 */
        protected ConnectionSendReceiveHandler(Internal.Core core, ConnectionAgent connectionAgent) : base(core, connectionAgent)
        {
            this.connectionAgent = connectionAgent;
        }

        public override void OnError(GameAnvil.Defines.ErrorCode errorCode, System.Delegate instantCallback)
        {
            // The thrown NotSupportedException names the command returned by GetCommand.
            throw new System.NotSupportedException(string.Format("{0} is not support error listener.", GetCommand()));
        }
    }
}
