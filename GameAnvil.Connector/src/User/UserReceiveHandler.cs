/*
 * Base for user-agent handlers of received messages, keeping a typed UserAgent reference beside
 * the one passed to the base handler; it refuses error reporting, so OnError throws
 * NotSupportedException naming the subclass's command.
 */
using ErrorCode = GameAnvil.Defines.ErrorCode;
using Commands = GameAnvil.User.Defines.Commands;
using Google.Protobuf;

using GameAnvil.Internal;

namespace GameAnvil.User
{
    internal abstract class UserReceiveHandler<Res> : ReceiveHandler<Res>
        where Res : IMessage
    {
        internal UserAgent userAgent;

        protected UserReceiveHandler(Core core, UserAgent userAgent) : base(core, userAgent)
        {
            this.userAgent = userAgent;
        }

        public override void OnError(ErrorCode errorCode, System.Delegate instantCallback)
        {
            throw new System.NotSupportedException(string.Format("{0} is not support error listener.", GetCommand()));
        }

        protected abstract Commands GetCommand();
    }
}
