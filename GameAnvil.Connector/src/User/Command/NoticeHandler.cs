/*
 * Passes the message text of a server notice first to internal notice listeners and then to
 * registered ones. It returns true only when registered listeners exist, since internal listeners
 * alone do not count as handling the notice.
 */
using Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.User.Defines;

namespace GameAnvil.User.Command
{
    internal class NoticeHandler : UserReceiveHandler<Notice>
    {
        public NoticeHandler(Core core, UserAgent userAgent) : base(core, userAgent)
        {
        }

        protected override Commands GetCommand()
        {
            return Commands.NOTICE;
        }

        public override bool OnReceive(InternalPacket internalPacket)
        {
            core.logger.Info(string.Format("<< Recieve method called."));

            // The body's Message string is passed on as it is; no header error code is read.
            Notice body = internalPacket.getPacket().GetMessage<Notice>();

            if (userAgent.onNoticeInternalListeners != null)
            {
                userAgent.onNoticeInternalListeners(userAgent, body.Message);
            }

            if (userAgent.onNoticeListeners != null)
            {
                userAgent.onNoticeListeners(userAgent, body.Message);
                return true;
            }

            return false;
        }
    }
}
