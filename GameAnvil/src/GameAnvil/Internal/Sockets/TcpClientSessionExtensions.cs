using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using SuperSocket.ClientEngine;

namespace GameAnvil.Internal.Sockets
{
    /// <summary>
    /// Task form of the session's event-based connect.
    /// </summary>
    internal static class TcpClientSessionExtensions
    {
        /// <summary>
        /// Completes on the session's Connected event, or fails with the exception of its Error
        /// event; both handlers are removed by whichever comes first.
        /// </summary>
        internal static Task ConnectAsync(this TcpClientSession session, EndPoint remoteEndPoint)
        {
            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            EventHandler onConnected = null;
            EventHandler<ErrorEventArgs> onError = null;

            void Detach()
            {
                session.Connected -= onConnected;
                session.Error -= onError;
            }

            onConnected = (sender, e) =>
            {
                Detach();
                tcs.TrySetResult(true);
            };
            onError = (sender, e) =>
            {
                Detach();
                tcs.TrySetException(e.Exception);
            };

            session.Connected += onConnected;
            session.Error += onError;
            try
            {
                session.Proxy = new DirectConnector();
                session.Connect(remoteEndPoint);
            }
            catch (Exception e)
            {
                Detach();
                tcs.TrySetException(e);
            }

            return tcs.Task;
        }

        /// <summary>
        /// The session's own connect never raises Connected when Socket.ConnectAsync completes at
        /// once (as it now and then does on loopback); a connector hands it a connected socket instead.
        /// </summary>
        private sealed class DirectConnector : IProxyConnector
        {
            public event EventHandler<ProxyEventArgs> Completed;

            public async void Connect(EndPoint remoteEndPoint)
            {
                var socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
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
}
