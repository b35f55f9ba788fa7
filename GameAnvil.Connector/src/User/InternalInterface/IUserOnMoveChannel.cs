/*
 * Internal copy of the public IUserOnMoveChannel, with the force flag before the channel id.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnMoveChannel
    {
        void OnMoveChannel(UserAgent userAgent, ResultCodeMoveChannel result, bool force, string channelId, Payload payload);
    }
}
