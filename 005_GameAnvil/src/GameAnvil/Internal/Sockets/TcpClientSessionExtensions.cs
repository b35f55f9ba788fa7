using System;
using System.Net;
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
                session.Connect(remoteEndPoint);
            }
            catch (Exception e)
            {
                Detach();
                tcs.TrySetException(e);
            }

            return tcs.Task;
        }
    }
}
