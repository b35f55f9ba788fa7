/*
 * Internal handler for all-channel info, which gets a string-keyed Dictionary whose values are
 * Payload objects.
 */
using System.Collections.Generic;
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnAllChannelInfo
    {
        void OnAllChannelInfo(UserAgent userAgent, ResultCodeAllChannelInfo result, Dictionary<string, Payload> channelInfo);
    }
}
