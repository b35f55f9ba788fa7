/*
 * Public handler for a channel move result, with a force flag, the channel id string and a
 * payload.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnMoveChannel
 {
        void OnMoveChannel(UserAgent userAgent, ResultCodeMoveChannel result, bool force, string channelId, Payload payload);
 }
}
