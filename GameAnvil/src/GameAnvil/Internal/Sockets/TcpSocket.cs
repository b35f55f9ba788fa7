/*
 * Plain, unencrypted TCP variant of the client socket, built on AsyncTcpSession and needing no
 * extra per-connect setup.
 */
using SuperSocket.ClientEngine;

namespace GameAnvil.Internal.Sockets
{
    public sealed class TcpSocket : BaseClientSocket
    {
        public TcpSocket() : base(new AsyncTcpSession()) { }

        protected override void OnInit(TcpClientSession session)
        {
            // TcpSocket의 OnInit에서 할 일이 없음.
        }
    }
}
