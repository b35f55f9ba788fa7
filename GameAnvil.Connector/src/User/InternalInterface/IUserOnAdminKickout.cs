/*
 * Internal handler for an admin kickout, which gets the agent and a message string.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnAdminKickout
    {
        void OnAdminKickout(UserAgent userAgent, string message);
    }
}
