/*
 * Internal handler for a single channel's count info, which gets a result code and a
 * ChannelCountInfo.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnChannelCountInfo
    {
        void OnChannelCountInfo(UserAgent userAgent, ResultCodeChannelCountInfo result, ChannelCountInfo channelCountInfo);
    }
}
