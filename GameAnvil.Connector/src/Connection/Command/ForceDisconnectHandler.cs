/*
 * Handles the forced-close notification for a connection: the constructor registers Receive as the
 * listener for that message. Receive stops and clears the communicator, drops authentication and
 * resets every user agent. It then reports the header's error code and the message payload to the
 * agent's disconnect listeners and the instant listener.
 */
using System.Text;
using GameAnvil.Defines;
using Internal;
using Google.Protobuf;
using GameAnvil.Network;

namespace GameAnvil.Connection.Command
{
    class ForceDisconnectHandler : ConnectionCommandHandler
    {
        public ForceDisconnectHandler(GameAnvil.Internal.Core core, ConnectionAgent connectionAgent) : base(core, connectionAgent)
        {
            AgentHelper.AddListener<Com.Privilix.Gameanvilcore.Protocol.ForceCloseNoti>(connectionAgent, Receive);
            
            // Both ids come from ForceCloseNoti, so request and response share one message id.
            this.RequestMsgId = ProtocolManager.getInstance().GetMsgId(
                    Com.Privilix.Gameanvilcore.Protocol.ForceCloseNoti.Descriptor);
            this.ResponseMsgId = ProtocolManager.getInstance().GetMsgId(
                    Com.Privilix.Gameanvilcore.Protocol.ForceCloseNoti.Descriptor);
        }

        override protected Defines.Commands GetCommand()
        {
            return Defines.Commands.FORCE_DISCONNECT;
        }

        void Receive(GameAnvil.Network.InternalPacket internalPacket)
        {
            connectionAgent.LvNetLogger(GameAnvil.Defines.NetLogLevel.LV4,
                  "[ForceDisconnect][Receive] Called");

            Com.Privilix.Gameanvilcore.Protocol.Header header = internalPacket.getHeader().BaseHeader;
            Com.Privilix.Gameanvilcore.Protocol.ErrorCode errorCode = header.ErrorCode;
            var pkt = Com.Privilix.Gameanvilcore.Protocol.ForceCloseNoti.Parser.ParseFrom(internalPacket.getPacket().GetBytes());

            // The flag is set before clearing and before any listener runs, so callbacks already
            // see the forced state.
            core.communicator.SetForceDisconnect(true);
            core.communicator.Clear();

            connectionAgent.SetAuthenticated(false);

            foreach (var u in core.agentManager.GetUserAgents()) {
                u.Reset();
            }

            // The delegate is null when nothing subscribed, and invoking it then would throw.
            if (connectionAgent.onDisconnectListeners != null)
            {
                connectionAgent.onDisconnectListeners(connectionAgent, ToDefinesErrorCode<ResultCodeDisconnect>(errorCode),
                    true, PayloadHelper.ToGameAnvilPayload(pkt.Payload));
            }

            // Receives the header's sequence number along with the same code and payload.
            CallInstantListenerForConnect(header.Seq, connectionAgent, ToDefinesErrorCode<ResultCodeDisconnect>(errorCode),
                true, PayloadHelper.ToGameAnvilPayload(pkt.Payload));
        }
    }
}
