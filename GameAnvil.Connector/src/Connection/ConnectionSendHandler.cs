/*
 * Base for one-way connection commands that send a message without a reply handler. It keeps a
 * ConnectionAgent-typed reference for subclasses, and OnError always throws.
 */
using GameAnvil.Connection;
using GameAnvil.Connection.Defines;

namespace GameAnvil.Connection
{
    internal abstract class ConnectionSendHandler<Snd> : SendHandler<Snd> where Snd : Google.Protobuf.IMessage
    {
        protected ConnectionAgent connectionAgent;

        abstract protected Commands GetCommand();

        /**
		 * Instantiates a new Connection send handle.
		 */
        protected ConnectionSendHandler(Internal.Core core, ConnectionAgent connectionAgent) : base(core, connectionAgent)
        {
            this.connectionAgent = connectionAgent;
        }

        public override void OnError(GameAnvil.Defines.ErrorCode errorCode, System.Delegate instantCallback)
        {
            // Throws with the command name. A subclass whose GetCommand throws makes this method
            // fail with that exception instead.
            throw new System.NotSupportedException(string.Format("{0} is not support error listener.", GetCommand()));
        }
    }
}
