/*
 * Handles a server notice that forces the user to log out. The agent is reset before any listener
 * runs, so listeners see the post-logout state. Internal and public logout listeners then get a
 * success result flagged as forced, along with the notice's converted payload.
 */
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.User.Defines;
using Com.Privilix.Gameanvilcore.Protocol;

namespace GameAnvil.User.Command
{
    class ForceLogoutHandler : UserReceiveHandler<ForceLogoutNoti>
    {

        public ForceLogoutHandler(Core core, UserAgent userAgent) : base(core, userAgent)
        {
        }

        protected override Commands GetCommand()
        {
            return Commands.FORCE_LOGOUT_NOTI;
        }

        public override bool OnReceive(InternalPacket internalPacket)
        {
            core.logger.Info("<< Recieve method called.");

            var message = ForceLogoutNoti.Parser.ParseFrom(internalPacket.getBytes());

            userAgent.Reset();

            if (userAgent.onLogoutInternalListeners != null)
            {
                userAgent.onLogoutInternalListeners(userAgent, GameAnvil.Defines.ResultCodeLogout.LOGOUT_SUCCESS, true, PayloadHelper.ToGameAnvilPayload(message.Payload));
            }
            // Returns true only when public logout listeners were present and called.
            if (userAgent.onLogoutListeners != null)
            {
                userAgent.onLogoutListeners(userAgent, GameAnvil.Defines.ResultCodeLogout.LOGOUT_SUCCESS, true, PayloadHelper.ToGameAnvilPayload(message.Payload));
                return true;
            }

            return false;
        }

    }
}
