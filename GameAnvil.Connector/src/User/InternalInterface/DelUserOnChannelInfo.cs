/*
 * Internal delegate for one channel's info, with the info delivered as a Payload.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnChannelInfo (UserAgent userAgent, ResultCodeChannelInfo result, Payload channelInfo);
}
