/*
 * Internal delegate for all-channel info, which delivers a string-keyed Dictionary of Payload
 * values.
 */
using System.Collections.Generic;
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnAllChannelInfo (UserAgent userAgent, ResultCodeAllChannelInfo result, Dictionary<string, Payload> channelInfo);
}
