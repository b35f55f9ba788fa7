/*
 * Public handler for a user match completion, with a created flag, the room id and a payload.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnMatchUserDone
 {
        void OnMatchUserDone(UserAgent userAgent, ResultCodeMatchUserDone result, bool created, int roomId, Payload payload);
 }
}
