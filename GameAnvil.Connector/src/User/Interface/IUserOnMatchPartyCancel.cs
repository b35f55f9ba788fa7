/*
 * Public handler for a party match cancel, taking only the agent and the result code.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnMatchPartyCancel
 {
        void OnMatchPartyCancel(UserAgent userAgent, ResultCodeMatchPartyCancel result);
 }
}
