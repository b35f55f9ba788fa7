/*
 * TLS variant of the client socket. It uses an SslStreamTcpSession and, on every connect, requires
 * TLS 1.2 and rejects certificates that are untrusted or whose name does not match the host.
 */
using System.Security.Authentication;
using SuperSocket.ClientEngine;

namespace GameAnvil.Internal.Sockets
{
    public sealed class TcpSecureSocket : BaseClientSocket
    {
        public TcpSecureSocket() : base(new SslStreamTcpSession()) { }

        protected override void OnInit(TcpClientSession session)
        {
            ((SslStreamTcpSession) session).Security =
                new SecurityOption(SslProtocols.Tls12)
                {
                    AllowNameMismatchCertificate = false,
                    AllowUnstrustedCertificate = false
                };
        }
    }
}
