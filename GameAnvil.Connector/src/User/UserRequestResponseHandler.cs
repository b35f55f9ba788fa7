/*
 * Base for user-agent request/response handlers that sends errors to the user agent's listeners,
 * labelled with the command each subclass reports through GetCommand.
 */
using ErrorCode = GameAnvil.Defines.ErrorCode;
using Commands = GameAnvil.User.Defines.Commands;
using Google.Protobuf;

using GameAnvil.Internal;

namespace GameAnvil.User
{
    internal abstract class UserRequestResponseHandler<Req, Res> : RequestResponseHandler<Req, Res>
        where Req : IMessage
        where Res : IMessage
    {
        internal UserAgent userAgent;

        protected UserRequestResponseHandler(Core core, UserAgent userAgent) : base(core, userAgent)
        {
            this.userAgent = userAgent;
        }

        public override void OnError(ErrorCode errorCode, System.Delegate instantCallback)
        {
            // Internal listeners are notified first and independently; the public listeners then
            // get the same agent, error code and command, and only when none are registered is the
            // error logged and otherwise dropped.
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
