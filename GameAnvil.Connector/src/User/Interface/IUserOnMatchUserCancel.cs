/*
 * Public handler for a user match cancel, taking only the agent and the result code.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnMatchUserCancel
 {
        void OnMatchUserCancel(UserAgent userAgent, ResultCodeMatchUserCancel result);
 }
}
