/*
 * Internal copy of the public IUserOnMatchUserTimeout, which takes only the agent.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnMatchUserTimeout
    {
        void OnMatchUserTimeout(UserAgent userAgent);
    }
}
