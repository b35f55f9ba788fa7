/*
 * Internal copy of the public IUserOnMatchUserDone, with the created flag before the room id.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnMatchUserDone
    {
        void OnMatchUserDone(UserAgent userAgent, ResultCodeMatchUserDone result, bool created, int roomId, Payload payload);
    }
}
