/*
 * Base for user-agent handlers of sent and received messages; it keeps a typed UserAgent reference
 * and refuses error listeners, so OnError always throws NotSupportedException naming the command
 * from GetCommand.
 */
using ErrorCode = GameAnvil.Defines.ErrorCode;
using Commands = GameAnvil.User.Defines.Commands;
using Google.Protobuf;

using GameAnvil.Internal;

namespace GameAnvil.User
{
    internal abstract class UserSendReceiveHandler<Snd, Rcv> : SendReceiveHandler<Snd, Rcv>
        where Snd : IMessage
        where Rcv : IMessage
    {
        internal UserAgent userAgent;

        protected UserSendReceiveHandler(Core core, UserAgent userAgent) : base(core, userAgent)
        {
            this.userAgent = userAgent;
        }

        public override void OnError(ErrorCode errorCode, System.Delegate instantCallback)
        {
            throw new System.NotSupportedException(string.Format("{0} is not support error listener.", GetCommand()));
        }

        /// <summary>
        /// Subclasses supply the command used in the exception text.
        /// </summary>
        protected abstract Commands GetCommand();
    }
}
