/*
 * Immutable holder for per-channel initial data keyed by channel name; only this assembly can
 * build it, and it stores the dictionary it is given.
 */
using System.Collections.Generic;

namespace GameAnvil.Defines
{
    public sealed class ChannelInfoResult
    {
        /// <summary>
        /// 초기데이타에 상세정보. [key: 채널이름] [value: Payload]
        /// </summary>
        public Dictionary<string, Payload> ChannelInfo { get; }

        internal ChannelInfoResult(Dictionary<string, Payload> channelInfo)
        {
            ChannelInfo = channelInfo;
        }

        public override string ToString() => $"{nameof(ChannelInfo)}: {ChannelInfo}";
    }
}
