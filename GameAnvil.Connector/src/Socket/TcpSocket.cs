/*
 * Plain TCP transport built on AsyncTcpSession. Each Connect creates a new session, applies the
 * no-delay setting from the config, and wires its events to the connector's Socket. Close
 * unsubscribes those handlers, closes the session, and reports the disconnect itself.
 */
using System.Net;

using SuperSocket.ClientEngine;

namespace GameAnvil.Socket
{
    public sealed class TcpSocket : ISocket
    {
        private TcpClientSession tcpSession;
        private readonly Connector connector;

        public TcpSocket(Connector connector)
        {
            this.connector = connector;
        }

        private void Init()
        {
            tcpSession = new AsyncTcpSession();
            // useSocketNoDelay is read from the config each time a session is built.
            tcpSession.NoDelay = connector.config.useSocketNoDelay;
            tcpSession.Proxy = new DirectConnector();
            tcpSession.Connected += connector.Socket.OnConnect;
            tcpSession.Closed += connector.Socket.OnDisconnect;
            tcpSession.DataReceived += connector.Socket.TcpDataReceivedEventArgs;
            tcpSession.Error += connector.Socket.OnErrors;
        }

        public void Connect(string ip, int port)
        {
            Init();
            IPAddress target = null;
            // A literal IP is used as an IPEndPoint. A host name is handed over as a DnsEndPoint
            // for the library to resolve.
            if (IPAddress.TryParse(ip, out target))
            {
                tcpSession.Connect(new IPEndPoint(target, port));
            }
            else
            {
                tcpSession.Connect(new DnsEndPoint(ip, port));
            }
        }

        public bool IsConnected()
        {
            if (tcpSession == null)
            {
                return false;
            }
            // Before the first Connect there is no session, and the result is false.
            return tcpSession.IsConnected;
        }

        public void Send(byte[] data, int offset, int length)
        {
            // Requires a prior Connect, since tcpSession is only created in Init.
            tcpSession.Send(data, offset, length);
        }

        public void Close()
        {
            // Handlers are detached first so closing the session does not call OnDisconnect. The
            // direct call below then reports it exactly once.
            tcpSession.Connected -= connector.Socket.OnConnect;
            tcpSession.Closed -= connector.Socket.OnDisconnect;
            tcpSession.DataReceived -= connector.Socket.TcpDataReceivedEventArgs;
            tcpSession.Error -= connector.Socket.OnErrors;
            tcpSession.Close();
            connector.Socket.OnDisconnect(this, null);
        }
    }

}
