/*
 * Sits between a transport (ISocket) and the communicator. The transport's connect, disconnect,
 * error and data events are passed to the Communicator, with the current connect sequence handed
 * over on connect. Connect, Close, Send and IsConnected share one lock, so they never overlap
 * across threads. When the config asks for IPv6, the host string is resolved to an address string
 * before connecting, and any failure keeps the original string.
 */
using GameAnvil.Exceptions;
using GameAnvil.Internal;
using System.Net;
using SuperSocket.ClientEngine;
using GameAnvil.Defines;
using Google.Protobuf;

namespace GameAnvil.Socket
{
    public sealed class Socket
    {
        private ISocket socket;
        /// <summary>
        /// Both are read from the connector's core in the constructor, so core.communicator must
        /// already exist by then.
        /// </summary>
        private readonly Communicator communicator;
        private readonly Core core;

        private readonly object _lock = new object();

        /// <summary>
        /// The sequence given to the latest Connect. It is passed to communicator.onConnect when
        /// the transport reports a connection.
        /// </summary>
        private int connectSeq = 0;
        public int ConnectSeq { get { return connectSeq; } }

        public Socket(Connector connector)
        {
            this.core = connector.core;
            this.communicator = connector.core.communicator;
        }

        public void TcpDataReceivedEventArgs(object sender, DataEventArgs e)
        {
            Received(e.Data, e.Offset, e.Length);
        }

        public void Received(byte[] data, int offset, int count)
        {
            communicator.Receive(data, offset, count);
        }

        public void OnConnect(object sender, System.EventArgs e)
        {
            // Reads connectSeq when the event fires, so a later Connect call replaces the value
            // that gets reported.
            communicator.onConnect(connectSeq);
        }

        public void OnDisconnect(object sender, System.EventArgs e)
        {
            communicator.onDisconnect(ResultCodeDisconnect.SOCKET_DISCONNECT);
        }

        public void OnErrors(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
        {
            communicator.onError(e.Exception);
        }

        private void Clear()
        {
        }

        internal void Connect(string ip, int port, Connector connector)
        {
            // Keeps the current sequence and always uses a plain TcpSocket transport.
            Connect(connectSeq, ip, port, new TcpSocket(connector));
        }

        internal void Connect(int connectSeq, string ip, int port, Connector connector)
        {
            Connect(connectSeq, ip, port, new TcpSocket(connector));
        }

        internal void Connect(int connectSeq, string ip, int port, ISocket socket)
        {
            // The lock is held while socket.Connect runs, so Send, Close and IsConnected on other
            // threads wait until that call returns.
            lock (_lock)
            {
                this.connectSeq = connectSeq;
                this.socket = socket;
                
                if (core.config.useIPv6)
                {
                    // Replaces the host with the resolved address string, or leaves it as it was
                    // if resolution fails.
                    ip = CreateIPAddressStringByAddress(ip);
                    core.logger.Info($"Use IPV6 for connection.");
                }
                this.socket.Connect(ip, port);
            }
        }

        internal void Close()
        {
            lock (_lock)
            {
                // The null check makes Close before any Connect a no-op.
                if (socket != null) socket.Close();
                Clear();
            }
        }

        internal void Send(byte[] buffer)
        {
            lock (_lock)
            {
                // Requires an earlier Connect that set socket. The whole buffer is sent from
                // offset 0.
                socket.Send(buffer, 0, buffer.Length);
            }
        }

        internal bool IsConnected()
        {
            lock (_lock)
            {
                if (socket == null)
                {
                    return false;
                }
                return socket.IsConnected();
            }
        }

        /// <summary>
        /// Convert to IP address by specified address. 
        /// </summary>
        /// Called by intenral connect() method.
        /// <param name="address"> IP Address string to convert IPAddress type </param>
        /// <returns> return IP Address string if succeed - otherwise return default address string. </returns>
        private string CreateIPAddressStringByAddress(string address)
        {
            try
            {
                // Takes the first DNS result without filtering by address family, so the chosen
                // address may be IPv4 or IPv6.
                IPHostEntry hosts = Dns.GetHostEntry(address);
                if (hosts != null && hosts.AddressList != null && hosts.AddressList.Length > 0)
                {
                    address = hosts.AddressList[0].ToString();
                }
                IPAddress ipAddress = CreateIPAddressByAddress(address);
                // Runs the string through IPAddress again. If that yields null, the string is
                // returned as it is.
                return (ipAddress == null) ? address : ipAddress.ToString();
            }
            catch
            {
                return address;
            }
        }

        /// <summary>
        /// Convert to IP address by specified address. 
        /// </summary>
        /// Called by intenral connect() method.
        /// <param name="address"> Address String to convert IPAddress type </param>
        /// <returns> return IPAddress  if succeed, or null if error occurred. </returns>
        private IPAddress CreateIPAddressByAddress(string address)
        {
            IPAddress ipAddress;
            try
            {
                // A literal address is used without any DNS lookup. Only names that fail to parse
                // are resolved.
                if (!IPAddress.TryParse(address, out ipAddress))
                {
                    IPHostEntry hosts = Dns.GetHostEntry(address);
                    if (hosts.AddressList.Length > 0)
                    {
                        ipAddress = hosts.AddressList[0];
                        return ipAddress;
                    }
                    // A name that resolves to no addresses gives null, and the caller then keeps
                    // the string.
                    return null;
                }
                return ipAddress;
            }
            catch
            {
                return null;
            }
        }
    }
}
