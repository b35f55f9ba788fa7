/*
 * Implements ISocket so that it can work with or without a real TCP session. Send parses each
 * outgoing frame. If the in-process SingleServer handles its message id, the frame goes to that
 * server; otherwise the raw bytes go out over TCP. Receive injects bytes into the connector's
 * receive handler as if they had come from the network. An empty ip in Connect skips TCP and
 * reports a connection at once, while ForceDisconnect simulates dropped connections whose callback
 * is deferred to the next Update.
 */
using Com.Privilix.Gameanvilcore.Protocol;
using System;
using System.IO;

namespace GameAnvil
{
    public class SingleServerSocket : GameAnvil.Socket.ISocket
    {
        private SuperSocket.ClientEngine.AsyncTcpSession tcpSession;
        private bool isConnected = false;
        private int forceDisconnectCount;
        /// <summary>
        /// Size of the fixed prefix before the header: one byte for the header size plus two bytes
        /// for the body length.
        /// </summary>
        private const int fixedFieldSize = 3;
        private readonly Connector connector;
        /// <summary>
        /// Set by ForceDisconnect and Connect so that OnDisconnect is raised from Update rather
        /// than inside those calls.
        /// </summary>
        private bool needCallDisconnect;

        public SingleServerSocket(Connector connector)
        {
            this.connector = connector;
        }

        public void Close()
        {
            isConnected = false;
            if(null != tcpSession)
            {
                tcpSession.Close();

                tcpSession.Connected -= connector.Socket.OnConnect;
                tcpSession.Closed -= connector.Socket.OnDisconnect;
                tcpSession.DataReceived -= connector.Socket.TcpDataReceivedEventArgs;
                tcpSession.Error -= connector.Socket.OnErrors;

                tcpSession = null;
            }
            else
            {
                // With no session (local mode, or already closed) no Closed event can arrive, so
                // the disconnect callback is invoked directly.
                connector.Socket.OnDisconnect(this, null);
            }
        }

        public void ForceDisconnect(int count)
        {
            // Example: ForceDisconnect(3) drops the connection now and leaves 2. The next two
            // Connect calls then fail with a deferred disconnect, and the third connects normally.
            // A count of zero or less is only stored.
            forceDisconnectCount = count;
            if (forceDisconnectCount > 0)
            {
                isConnected = false;
                forceDisconnectCount--;
                needCallDisconnect = true;
            }
        }

        public void Update()
        {
            if(needCallDisconnect)
            {
                needCallDisconnect = false;
                connector.Socket.OnDisconnect(this, null);
            }
        }

        public void Connect(string ip, int port)
        {
            if (forceDisconnectCount > 0)
            {
                // Each pending forced disconnect swallows one connect attempt, and the failure is
                // reported on the next Update.
                forceDisconnectCount--;
                needCallDisconnect = true;
                return;
            }

            if (!string.IsNullOrEmpty(ip))
            {
                tcpSession = new SuperSocket.ClientEngine.AsyncTcpSession();

                tcpSession.Connected += connector.Socket.OnConnect;
                tcpSession.Closed += connector.Socket.OnDisconnect;
                tcpSession.DataReceived += connector.Socket.TcpDataReceivedEventArgs;
                tcpSession.Error += connector.Socket.OnErrors;

                System.Net.IPAddress address = null;
                // An ip that does not parse as an address is taken as a host name and resolved
                // through DnsEndPoint.
                if (true == System.Net.IPAddress.TryParse(ip, out address))
                    tcpSession.Connect(new System.Net.IPEndPoint(address, port));
                else
                    tcpSession.Connect(new System.Net.DnsEndPoint(ip, port));
            }
            else
            {
                // With no ip there is no transport: the socket counts as connected and OnConnect
                // fires synchronously.
                isConnected = true;
                connector.Socket.OnConnect(this, EventArgs.Empty);
            }
        }

        public bool IsConnected()
        {
            if (null == tcpSession)
                return isConnected;

            // Once a session exists, its own state takes precedence over the local flag.
            return tcpSession.IsConnected;
        }

        public void Send(byte[] data, int offset, int length)
        {
            try
            {
                Network.InternalPacket internalPacket = ReadInternalPacket(data, offset, length);

                // Messages with a local handler never reach the network, even when a TCP session
                // is connected. If neither path applies, the data is dropped without notice.
                if (SingleServer.HasHandlerForMessage(internalPacket.getPacket().GetMsgId()))
                    SingleServer.Instance.Receive(internalPacket);
                else
                {
                    if (null != tcpSession && tcpSession.IsConnected)
                        tcpSession.Send(data, offset, length);
                }
            }
            catch(Exception ex)
            {
                // Parse and dispatch errors are logged and not rethrown, so the caller gets no
                // failure signal.
                SingleServer.onLog(Defines.LogLevel.Error, ex.ToString());
            }
        }

        public void Receive(byte[] data, int offset, int dataLength)
        {
            SuperSocket.ClientEngine.DataEventArgs dataEventArgs = new SuperSocket.ClientEngine.DataEventArgs();
            dataEventArgs.Data = data;
            dataEventArgs.Offset = offset;
            dataEventArgs.Length = dataLength;
            connector.Socket.TcpDataReceivedEventArgs(this, dataEventArgs);
        }

        private Network.InternalPacket ReadInternalPacket(byte[] data, int offset, int dataLength)
        {
            MemoryStream memoryStream = new MemoryStream();
            memoryStream.Write(data, offset, dataLength);
            // The offset is no longer needed after this point: the parsing below reads the frame
            // starting at index 0 of this buffer.
            byte[] buffer = memoryStream.GetBuffer();

            int headerSize = ReadHeaderSize(buffer);
            Network.Header header = ReadHeader(buffer, headerSize);
            Packet packet = ReadBody(buffer, headerSize, header.BaseHeader);

            return new Network.InternalPacket(header, packet);
        }

        private int ReadHeaderSize(byte[] bytes)
        {
            // The first byte holds the header length, so it can never exceed 255.
            return bytes[0];
        }

        private Network.Header ReadHeader(byte[] bytes, int headerSize)
        {
            if (headerSize > SingleServer.MAX_HEADER_SIZE)
                throw new Exception("header_size over!!! - " + headerSize);

            if (headerSize > bytes.Length)
                throw new Exception("need more bytes - " + (headerSize - bytes.Length));

            // The header takes headerSize bytes right after the three-byte prefix and is parsed as
            // a protobuf Header message.
            Google.Protobuf.ByteString byteString = Google.Protobuf.ByteString.CopyFrom(bytes, fixedFieldSize, headerSize);

            return new Network.Header(Com.Privilix.Gameanvilcore.Protocol.Header.Parser.ParseFrom(byteString));
        }

        private Packet ReadBody(byte[] bytes, int headerSize, Com.Privilix.Gameanvilcore.Protocol.Header header)
        {
            // Bytes 1 and 2 hold the body length, high byte first. Example: a header size of 10
            // with length bytes 1 and 4 gives a 260-byte body at offset 13, so the frame needs 273
            // bytes.
            int bodyLength = (bytes[1] * 256 + bytes[2]);
            int totalPacket = fixedFieldSize + headerSize + bodyLength;
            if (totalPacket > bytes.Length)
                throw new Exception("need more bytes - " + (totalPacket - bytes.Length));

            byte[] bodyBytes = new byte[bodyLength];
            Array.Copy(bytes, fixedFieldSize + headerSize, bodyBytes, 0, bodyLength);

            // The message id and uncompressed size come from the parsed header, not from the body
            // bytes.
            Packet packet = Packet.CreateWithMsg(header.MsgId, bodyBytes);
            packet.SetUncompressSize(header.UncompressSize);
            return packet;
        }
    }
}
