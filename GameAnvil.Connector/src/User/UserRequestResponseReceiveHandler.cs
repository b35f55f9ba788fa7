/*
 * Base for user-agent handlers that may get either a response or an unsolicited receive of one
 * message type; errors go to the user agent's listeners tagged with the subclass's command.
 */
using ErrorCode = GameAnvil.Defines.ErrorCode;
using Commands = GameAnvil.User.Defines.Commands;
using Google.Protobuf;

using GameAnvil.Internal;

namespace GameAnvil.User
{
    internal abstract class UserRequestResponseReceiveHandler<Req, ResOrRcv> : RequestResponseReceiveHandler<Req, ResOrRcv>
        where Req : IMessage
        where ResOrRcv : IMessage
    {
        internal UserAgent userAgent;

        protected UserRequestResponseReceiveHandler(Core core, UserAgent userAgent) : base(core, userAgent)
        {
            this.userAgent = userAgent;
        }

        public override void OnError(ErrorCode errorCode, System.Delegate instantCallback)
        {
            // Same order as the request/response base: internal listeners first, then public
            // listeners, with a logged error only when no public listener exists.
            if (userAgent.onErrorCommandInternalListeners != null)
            {
                userAgent.onErrorCommandInternalListeners.Invoke(userAgent, errorCode, GetCommand());
            }

            if (userAgent.onErrorCommandListeners != null)
            {
                userAgent.onErrorCommandListeners.Invoke(userAgent, errorCode, GetCommand());
            }
            else
            {
                core.logger.Error(string.Format("No error listener for command {0}. error is ignored.", GetCommand()));
            }
        }

        protected abstract Commands GetCommand();
    }
}
