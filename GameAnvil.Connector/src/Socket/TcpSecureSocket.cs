/*
 * TLS-over-TCP transport. Each Connect builds a new SSL session whose certificate checks require a
 * trusted, name-matching certificate, and wires its events to the connector's Socket. Close
 * unsubscribes, closes the session, then reports the disconnect itself.
 */
using System.Net;

using SuperSocket.ClientEngine;

namespace GameAnvil.Socket
{
    public sealed class TcpSecureSocket : ISocket
    {
        private TcpClientSession tcpSession;
        private readonly Connector connector;

        public TcpSecureSocket(Connector connector)
        {
            this.connector = connector;
        }

        private void Init()
        {
            var sslSession = new SslStreamTcpSession();
            sslSession.NoDelay = connector.config.useSocketNoDelay;
            sslSession.Proxy = new DirectConnector();
            // Both flags false: the handshake rejects untrusted certificates and certificates
            // whose name does not match the host.
            sslSession.Security = new SecurityOption
            {
                AllowNameMismatchCertificate = false,
                AllowUnstrustedCertificate = false
            };
            tcpSession = sslSession;
            tcpSession.Connected += connector.Socket.OnConnect;
            tcpSession.Closed += connector.Socket.OnDisconnect;
            tcpSession.DataReceived += connector.Socket.TcpDataReceivedEventArgs;
            tcpSession.Error += connector.Socket.OnErrors;
        }

        public void Connect(string ip, int port)
        {
            // Init creates a new session on every Connect, replacing the field.
            Init();
            IPAddress target = null;
            // Literal addresses connect to an IPEndPoint directly. Anything else goes through
            // DnsEndPoint for the library to resolve.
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
            return tcpSession.IsConnected;
        }

        public void Send(byte[] data, int offset, int length)
        {
            // Requires a prior Connect, since tcpSession is only created in Init.
            tcpSession.Send(data, offset, length);
        }

        public void Close()
        {
            tcpSession.Connected -= connector.Socket.OnConnect;
            tcpSession.Closed -= connector.Socket.OnDisconnect;
            tcpSession.DataReceived -= connector.Socket.TcpDataReceivedEventArgs;
            tcpSession.Error -= connector.Socket.OnErrors;
            tcpSession.Close();
            // Passes null EventArgs, which OnDisconnect never reads.
            connector.Socket.OnDisconnect(this, null);
        }
    }
}
