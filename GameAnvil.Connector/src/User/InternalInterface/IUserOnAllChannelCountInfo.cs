/*
 * Internal handler for all-channel counts, which gets a string-keyed Dictionary of
 * ChannelCountInfo; this is why it imports System.Collections.Generic.
 */
using System.Collections.Generic;
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnAllChannelCountInfo
    {
        void OnAllChannelCountInfo(UserAgent userAgent, ResultCodeAllChannelCountInfo result, Dictionary<string, ChannelCountInfo> channelCountInfo);
    }
}
