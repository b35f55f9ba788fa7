/*
 * Names the three targets a request or send can be addressed to, each mapped to its protobuf
 * original name.
 */
namespace Com.Privilix.Gameanvilcore.Protocol
{
    using Google.Protobuf.Reflection;

    internal enum TargetType
    {
        [OriginalName("GAME_USER")]
        GameUser = 0,
        [OriginalName("GATEWAY_CONNECTION")]
        GatewayConnection = 1,
        [OriginalName("GATEWAY_SESSION")]
        GatewaySession = 2,
    }
}
