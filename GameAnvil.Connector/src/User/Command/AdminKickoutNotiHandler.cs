/*
 * Handles a server notice that an administrator kicked this user out by decoding the notice and
 * passing its message text to the user agent's kickout listeners. Internal listeners, when
 * registered, run first and do not affect the result. OnReceive returns true only when public
 * kickout listeners exist and were called.
 */
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.User.Defines;
using Com.Privilix.Gameanvilcore.Protocol;

namespace GameAnvil.User.Command
{
    class AdminKickoutNotiHandler : UserReceiveHandler<AdminKickoutNoti>
    {

        public AdminKickoutNotiHandler(Core core, UserAgent userAgent) : base(core, userAgent)
        {
        }

        protected override Commands GetCommand()
        {
            return Commands.ADMIN_KICKOUT_NOTI;
        }

        public override bool OnReceive(InternalPacket internalPacket)
        {
            core.logger.Info("<< Recieve method called..");

            var message = PacketHelper.GetMessage<AdminKickoutNoti>(internalPacket.getPacket());

            if (userAgent.onAdminKickoutInternalListeners != null)
            {
                userAgent.onAdminKickoutInternalListeners(userAgent, message.Message);
            }

            if (userAgent.onAdminKickoutListeners != null)
            {
                userAgent.onAdminKickoutListeners(userAgent, message.Message);
                return true;
            }
            return false;
        }
    }
}
