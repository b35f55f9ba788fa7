/*
 * Wraps a SuperSocket TcpClientSession and turns its Closed, DataReceived and Error events into
 * the plain OnDisconnected, OnReceived and OnErrorReceived events. Subclasses supply the concrete
 * session and any per-connect setup through OnInit. ConnectAsync wires up the handlers and
 * resolves the address each time it runs. Close unhooks the handlers, shuts the session, raises
 * OnDisconnected once itself and drops all subscribers, so callers must subscribe again before
 * reusing the object.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using SuperSocket.ClientEngine;

namespace GameAnvil.Internal.Sockets
{
    public abstract class BaseClientSocket
    {
        private readonly TcpClientSession tcpSession;
        
        public event Action? OnDisconnected;
        public event Action<ArraySegment<byte>>? OnReceived;  
        public event Action<Exception>? OnErrorReceived;  

        protected BaseClientSocket(TcpClientSession session)
        {
            this.tcpSession = session ?? throw new ArgumentNullException(nameof(session));
        }

        /// <summary>
        /// Runs on every ConnectAsync. Handlers are removed before being added, so reconnecting the
        /// same session never subscribes them twice. When called from ConnectAsync, the session
        /// argument and the tcpSession field are the same object.
        /// </summary>
        private void Init(TcpClientSession session)
        {
            session.NoDelay = GameAnvilConfig.UseSocketNoDelay;

            tcpSession.Closed -= OnClosed;
            tcpSession.DataReceived -= OnReceive;
            tcpSession.Error -= OnError;
            
            tcpSession.Closed += OnClosed;
            tcpSession.DataReceived += OnReceive;
            tcpSession.Error += OnError;
            
            OnInit(session);
        }
        
        protected abstract void OnInit(TcpClientSession session);
        
        private void OnError(object? sender, ErrorEventArgs? e)
        {
            // Error events that carry no exception are dropped rather than raised.
            var exception = e?.Exception;
            if (exception is {})
            {
                OnErrorReceived?.Invoke(exception);
            }
        }

        private void OnClosed(object? sender, EventArgs? e)
        {
            OnDisconnected?.Invoke();
        }

        public async Task ConnectAsync(string ip, int port)
        {
            if (tcpSession.IsConnected)
            {
                // Refused before Init, so the live session's handlers and NoDelay setting are not
                // touched.
                throw new Exception($"The socket is connecting, cannot connect again!");
            }
            
            Init(tcpSession);
            
            // With IPv6 on, the host is first resolved by DNS and the first returned address is
            // used; if that fails, the given string is kept.
            if (GameAnvilConfig.UseIPv6)
            {
                ip = CreateIPAddressStringByAddress(ip);
                GameAnvilLogger.Info("Use IPV6 for connection.");
            }

            EndPoint ipEndPoint;
            // A literal address connects directly; anything else goes into a DnsEndPoint so the
            // session resolves the host name.
            if (IPAddress.TryParse(ip, out IPAddress? ipAddress))
            {
                ipEndPoint = new IPEndPoint(ipAddress, port);
            }
            else
            {
                ipEndPoint = new DnsEndPoint(ip, port);
            }
            
            await tcpSession.ConnectAsync(ipEndPoint);
        }

        private void OnReceive(object? sender, DataEventArgs? dataArgs)
        {
            if (dataArgs is null)
            {
                return;
            }

            // 클라이언트가 결과를 받는 곳은 무조건 소켓 쓰레드임.
            try
            {
                
                // Handlers receive a view over the session's own array, not a copy.
                OnReceived?.Invoke(new ArraySegment<byte>(dataArgs.Data, dataArgs.Offset, dataArgs.Length));
            }
            catch (Exception exception)
            {
                // A failing handler is reported like a session error.
                OnErrorReceived?.Invoke(exception);
            }
        }

        public bool IsConnected()
        {
            return tcpSession.IsConnected;
        }

        public void Send(byte[] data, int offset, int length)
        {
            tcpSession.Send(data, offset, length);
        }

        public void Close()
        {
            // Unhooked before closing, so the session's own Closed event cannot raise
            // OnDisconnected a second time after the direct call below.
            tcpSession.Closed -= OnClosed;
            tcpSession.DataReceived -= OnReceive;
            tcpSession.Error -= OnError;
            
            try
            {
                // Failures while closing are swallowed, so OnDisconnected still fires and
                // subscribers are still cleared.
                tcpSession.Close();
            }
            catch
            {
                // Do nothing
            }

            try
            {
                OnDisconnected?.Invoke();
            }
            catch
            {
                // Do nothing
            }
            
            // Dropping subscribers means events on a later ConnectAsync reach only handlers added
            // after this Close.
            OnDisconnected = null;
            OnReceived = null;
            OnErrorReceived = null;
        }

        /// <summary>
        /// Takes whatever comes first in AddressList without filtering by address family, then
        /// normalizes it through CreateIPAddressByAddress. Any exception returns the input
        /// unchanged.
        /// </summary>
        private static string CreateIPAddressStringByAddress(string address)
        {
            try
            {
                var ipHostEntry = Dns.GetHostEntry(address);
                // IPV6가 무조건 준비되어있다는 가정하에 작성함. 이때 address가 ip 주소가 아닌 호스트일수 있으므로 주소를 AddressList에서 획득함.
                if (ipHostEntry.AddressList is not null && ipHostEntry.AddressList.Length > 0)
                {
                    address = ipHostEntry.AddressList[0].ToString();
                }

                var tryIpAddress = CreateIPAddressByAddress(address);
                return tryIpAddress is null ? address : tryIpAddress.ToString();
            }
            catch
            {
                return address;
            }
        }

        /// <summary>
        /// Tries a literal parse before DNS, and returns null when resolution fails or yields no
        /// addresses.
        /// </summary>
        private static IPAddress? CreateIPAddressByAddress(string? address)
        {
            try
            {
                if (IPAddress.TryParse(address, out IPAddress? ipAddress))
                {
                    return ipAddress;
                }
                
                var ipHostEntry = Dns.GetHostEntry(address!);
                if (ipHostEntry.AddressList.Length > 0)
                {
                    return ipHostEntry.AddressList[0];
                }
            }
            catch
            {
                // Do nothing.
            }

            return null;
        }
    }
}
