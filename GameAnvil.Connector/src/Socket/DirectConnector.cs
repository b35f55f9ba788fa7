using System;
using System.Net;
using System.Net.Sockets;

using SuperSocket.ClientEngine;

namespace GameAnvil.Socket
{
    /// <summary>
    /// A session's own connect never raises Connected when Socket.ConnectAsync completes at once (as
    /// it now and then does on loopback); this connector hands the session a connected socket instead.
    /// </summary>
    internal sealed class DirectConnector : IProxyConnector
    {
        public event EventHandler<ProxyEventArgs> Completed;

        public async void Connect(EndPoint remoteEndPoint)
        {
            var socket = new System.Net.Sockets.Socket(SocketType.Stream, ProtocolType.Tcp);
            try
            {
                await socket.ConnectAsync(remoteEndPoint);
                string host = remoteEndPoint is DnsEndPoint dns ? dns.Host : ((IPEndPoint)remoteEndPoint).Address.ToString();
                Completed?.Invoke(this, new ProxyEventArgs(socket, host));
            }
            catch (Exception e)
            {
                socket.Dispose();
                Completed?.Invoke(this, new ProxyEventArgs(e));
            }
        }
    }
}
