/*
 * Handles the server's notice that a match search timed out. It clears both the user and party
 * match flags before telling internal and then registered listeners, and returns true only if
 * registered listeners were present.
 */
using Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.User.Defines;

namespace GameAnvil.User.Command
{
	internal class MatchUserTimeoutHandler : UserReceiveHandler<MatchUserTimeout>
	{
		public MatchUserTimeoutHandler(Core core, UserAgent userAgent) : base(core, userAgent)
		{
		}

		protected override Commands GetCommand()
		{
			return Commands.MATCH_USER_TIMEOUT;
		}

		public override bool OnReceive(InternalPacket internalPacket)
		{
			core.logger.Info(string.Format(
					"<< Recieve method called."));

			// No header or body is read here; the packet only triggers the state reset and the
			// listeners.
			userAgent.SetUserMatchInProgress(false);
			userAgent.SetPartyMatchInProgress(false);

			if (userAgent.onMatchUserTimeoutInternalListeners != null)
			{
				userAgent.onMatchUserTimeoutInternalListeners(userAgent);
			}

			if (userAgent.onMatchUserTimeoutListeners != null)
			{
				userAgent.onMatchUserTimeoutListeners(userAgent);
				return true;
			}

			return false;
		}
	}
}
