/*
 * Public handler for a snapshot result and its payload.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnSnapshot
 {
        void OnSnapshot(UserAgent userAgent, ResultCodeSnapshot result, Payload payload);
 }
}
