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
            // Reports the failure to the agent's error listeners, tagged with the subclass's
            // command so listeners can tell which request failed.
            userAgent.onErrorCommandListeners(userAgent, errorCode, GetCommand());
        }

        protected abstract Commands GetCommand();
    }
}
