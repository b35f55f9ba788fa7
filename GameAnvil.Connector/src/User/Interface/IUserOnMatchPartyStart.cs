/*
 * Public handler for a party match start result and its payload.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnMatchPartyStart
 {
        void OnMatchPartyStart(UserAgent userAgent, ResultCodeMatchPartyStart result, Payload payload);
 }
}
