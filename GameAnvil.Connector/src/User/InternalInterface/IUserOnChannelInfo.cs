/*
 * Internal handler for a single channel's info, delivered as a Payload.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnChannelInfo
    {
        void OnChannelInfo(UserAgent userAgent, ResultCodeChannelInfo result, Payload channelInfo);
    }
}
