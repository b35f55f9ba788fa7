/*
 * Internal delegate for an admin kickout, with the same parameters as
 * IUserOnAdminKickout.OnAdminKickout.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnAdminKickout (UserAgent userAgent, string message);
}
