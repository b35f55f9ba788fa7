using Google.Protobuf;

using GameAnvil.Defines;
using GameAnvil.User.Defines;

namespace GameAnvil.User
{
    abstract class UserCommandHandler : CommandHandler
    {

        internal UserAgent userAgent = null;

        protected UserCommandHandler(GameAnvil.Internal.Core core, UserAgent userAgent)
            : base(core, userAgent)
        {
            this.userAgent = userAgent;
        }

        public override void OnError(ErrorCode errorCode, System.Delegate instantCallback)
        {
            // Reports the failure to the agent's internal, then public error listeners, tagged with
            // the subclass's command so listeners can tell which request failed; with no public
            // listener it is only logged.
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
