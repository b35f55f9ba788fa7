/*
 * Public handler for a user match start result and its payload.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnMatchUserStart
 {
        void OnMatchUserStart(UserAgent userAgent, ResultCodeMatchUserStart result, Payload payload);
 }
}
