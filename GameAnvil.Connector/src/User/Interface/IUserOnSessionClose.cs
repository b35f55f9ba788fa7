/*
 * Public handler for a session close result and its payload.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnSessionClose
 {
        void OnSessionClose(UserAgent userAgent, ResultCodeSessionClose result, Payload payload);
 }
}
