/*
 * Frames outgoing packets, writes them through the core's communicator and pairs each reply with
 * the one request still awaiting an answer. A request goes out at once when nothing is pending and
 * requestDirect is set; otherwise it waits in a concurrent queue that Sender drains one entry per
 * call while the pending slot is empty. Receive empties that slot when a reply with the same
 * sequence arrives and passes the stored callback to the dispatcher, and Timeout empties it when
 * it expires and reports a TIMEOUT error. FlushQueue resets the pending slot and the queue
 * together.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using Google.Protobuf;
using GameAnvil.Defines;
using GameAnvil.Exceptions;
using GameAnvil.Internal;
using Com.Privilix.Gameanvilcore.Protocol;
using ErrorCode = GameAnvil.Defines.ErrorCode;

namespace GameAnvil.Network
{
    class PacketManager
    {
        /// <summary>
        /// The header length is stored in the single byte at offset 0, so MakeRequestObject rejects
        /// headers whose encoded length reaches this value.
        /// </summary>
        internal const int MAX_HEADER_SIZE = 256;
        /// <summary>
        /// Upper bound of issued sequence numbers; GetNextPacketSequenceID wraps back to 1 once it
        /// is passed.
        /// </summary>
        internal const int MAX_PACKET_SEQ = 0x3FFF;

        private int packet_seq;
        private RequestObject sendRequest;    // 하나의 요청이 완료되기 전에는 다른 요청을 하지 않도록 하기 위해 사용
        /// <summary>
        /// FlushQueue replaces this queue with a new instance instead of draining it.
        /// </summary>
        private ConcurrentQueue<RequestObject> requestQueue = new ConcurrentQueue<RequestObject>();
        /// <summary>
        /// When false, the private Send writes nothing and returns false; a request handled by
        /// Request or Sender in that state is then neither pending nor queued.
        /// </summary>
        private bool sendEnable = true;

        private readonly Core core;
        private readonly PacketDispatcher packetDispatcher;

        /// <summary>
        /// Pre-increments and then wraps, so with packet_seq at MAX_PACKET_SEQ the next call
        /// returns 1; 0 is never issued, which keeps it free for server pushes in Receive.
        /// </summary>
        private int GetNextPacketSequenceID()
        {
            if (++packet_seq > MAX_PACKET_SEQ)
            {
                packet_seq = 1;
            }
            return packet_seq;
        }

        /// <summary>
        /// The manager registers itself with the communicator before packetDispatcher is assigned.
        /// </summary>
        public PacketManager(Core core, PacketDispatcher packetDispatcher)
        {
            this.core = core;
            this.core.communicator.AddPacketManager(this);
            this.packetDispatcher = packetDispatcher;
        }

        /// <summary>
        /// Nothing is written here; the timestamp is set so that Timeout can expire the connect
        /// request the same way as a sent one.
        /// </summary>
        internal void SetSendRequestForConnect(int seq, Delegate callback)
        {
            // 먼저 연결을 한 후, 이 코드를 타기 때문에 이 함수 호출 전 연결 여부를 확인하지는 않음.
            sendRequest = MakeRequestObject(Packet.CreateEmpty(), TargetType.GatewayConnection, seq, core.config.defaultReqestTimeout, callback);
            sendRequest.SetSendTimestamp();
        }
        /// <summary>
        /// Validate runs first, so a rejected packet throws before a sequence number is consumed.
        /// </summary>
        internal void Request(TargetType targetType, Packet packet, Delegate callback)
        {
            Validate(packet);

            int timeout = core.config.defaultReqestTimeout;
            int seq = GetNextPacketSequenceID();

            RequestObject requestObject = MakeRequestObject(packet, targetType, seq, timeout, callback);

            // If Send fails, the request is neither recorded as pending nor queued.
            if (sendRequest == null && core.config.requestDirect)
            {
                core.logger.Debug(string.Format(">> [{0}] Requested packet.(sendTime={1}, serviceId={2}, seq={3}))", 
                    ProtocolManager.GetInstance().GetMessageName(packet),
                    requestObject.sendTime.ToLongTimeString(),
                    packet.GetServiceId(),
                    seq));

                if (Send(requestObject))
                {
                    sendRequest = requestObject;
                }
            }
            else
            {
                core.logger.Debug(string.Format(">> [{0}] Queued request packet.(sendTime={1}, serviceId={2}, seq={3}))",
                    ProtocolManager.GetInstance().GetMessageName(packet),
                    requestObject.sendTime.ToLongTimeString(),
                    packet.GetServiceId(),
                    seq));
                // Sender sends this entry later, once sendRequest is empty and the socket is
                // connected.
                AddRequestQueue(requestObject);
            }
        }
        internal void SetSendEnable(bool enable)
        {
            sendEnable = enable;
        }
        public void AddRequestQueue(RequestObject requestObject)
        {
            requestQueue.Enqueue(requestObject);
        }
        /// <summary>
        /// Fire-and-forget send: the packet is framed with seq 0, timeout 0 and no callback, and is
        /// never stored as sendRequest.
        /// </summary>
        internal bool Send(TargetType targetType, Packet packet)
        {
            Validate(packet);

            RequestObject requestObject = MakeRequestObject(packet, targetType);

            bool result = Send(requestObject);

            // Ping packets skip the debug log unless ping-pong logging is enabled; the send result
            // is the same either way.
            if (!core.logger.enablePingPongLogs && ProtocolManager.GetInstance().IsMessage(packet, Com.Privilix.Gameanvilcore.Protocol.Ping.Descriptor))
            {
                return result;
            }

            core.logger.Debug(string.Format(">> [{0}] Packet manager send packet.(sendTime={1}, serviceId={2}, seq={3})",
                ProtocolManager.GetInstance().GetMessageName(packet),
                requestObject.sendTime.ToLongTimeString(),
                packet.GetServiceId(),
                packet_seq));

            return result;
        }
        /// <summary>
        /// Only SocketException and ObjectDisposedException are caught; both trigger a SOCKET_ERROR
        /// disconnect and return false, while any other exception reaches the caller.
        /// </summary>
        private bool Send(RequestObject requestObject)
        {
            bool result = false;
            // While a replay plays, nothing goes out.
            if (!sendEnable) return result;
            try
            {
                // The timestamp is taken just before the write, so expiry is measured from the
                // actual send rather than from when the request was built or queued.
                requestObject.SetSendTimestamp();
                core.communicator.Send(requestObject.byteSend);
                result = true;
            }
            catch (SocketException e)
            {
                core.logger.Error(string.Format("Socket exception throwed.(socketErrorCode={0}, command={1})\n{2}",
                                                e.SocketErrorCode, requestObject.getCommand(), e.ToString()));
                core.communicator.onDisconnect(ResultCodeDisconnect.SOCKET_ERROR);
            }
            catch (ObjectDisposedException e)
            {
                core.logger.Error(string.Format("Object disposed exception throwed.(command={0})\n{1}",
                                                requestObject.getCommand(), e.ToString()));
                core.communicator.onDisconnect(ResultCodeDisconnect.SOCKET_ERROR);
            }

            return result;
        }
        /// <summary>
        /// Checks run in order and the first failure throws: connected; authenticated unless the
        /// packet is AuthenticationReq; logged in to the packet's service and sub ID unless it
        /// targets the connection service or is LoginReq.
        /// </summary>
        private void Validate(Packet packet)
        {
            if (!core.communicator.IsConnected())
            {
                string message = string.Format("Socket not connected.(messageName={0})", ProtocolManager.GetInstance().GetMessageName(packet));
                core.logger.Error(message);
                throw new NotConnected(message);
            }

            if (!core.agentManager.IsAuthenticate() &&
                !ProtocolManager.GetInstance().IsMessage(packet, AuthenticationReq.Descriptor))
            {
                string message = string.Format("Connection agent not authenticated.(messageName={0})", ProtocolManager.GetInstance().GetMessageName(packet));
                core.logger.Error(message);
                throw new NotAuthenticated(message);
            }

            if (packet.GetServiceId() != Internal.Defines.CONNECTION_SERVICE_ID &&
                !core.agentManager.IsLoggedIn(core.agentManager.GetServiceName(packet.GetServiceId()), packet.GetSubId()) &&
                !ProtocolManager.GetInstance().IsMessage(packet, LoginReq.Descriptor))
            {
                string message = string.Format("User agent not logged in.(messageName={0})", ProtocolManager.GetInstance().GetMessageName(packet));
                core.logger.Error(message);
                throw new NotLoggedIn(message);
            }
        }
        private RequestObject MakeRequestObject(Packet packet, TargetType targetType)
        {
            return MakeRequestObject(packet, targetType, 0, 0, null);
        }
        /// <summary>
        /// Frame layout is byte 0 header length, bytes 1 and 2 body length big-endian, then the
        /// header from FIXED_FIELD_SIZE, then the body. For a 20-byte header and a 300-byte body
        /// (0x012C), byte 0 is 20, byte 1 is 1, byte 2 is 44, and the buffer holds FIXED_FIELD_SIZE
        /// + 320 bytes.
        /// </summary>
        private RequestObject MakeRequestObject(Packet packet, TargetType targetType, int seq, int timeout, Delegate callback)
        {
            Header header = new Header()
            {
                TargetType = targetType,
                MsgId = packet.GetMsgId(),
                ServiceId = packet.GetServiceId(),
                Seq = seq,
                SubId = packet.GetSubId(),
                UncompressSize = packet.GetUnCompressSize()
            };

            byte[] headerBytes = header.ToByteArray();
            // A length of 256 or more would not fit in the one-byte length field.
            if(headerBytes.Length >= MAX_HEADER_SIZE)
            {
                throw new Exception("PacketSizeOverException");
            }

            byte[] bodyBytes = packet.GetBytes();

            // The buffer is allocated before the body-size check, so an oversized body throws only
            // after this allocation.
            byte[] sendBuffer = new byte[(int)Protocol.FIXED_FIELD_SIZE + headerBytes.Length + bodyBytes.Length];

            // 1T를 header size로 사용. header size max 255
            sendBuffer[0] = (byte)headerBytes.Length;

            // 2T ~ 3T를 body Size로 사용. 이때 big endian으로 사용. 기존 sizeof(ushort) 
            // body size max 65535
            if(bodyBytes.Length > (1 << 16) - 1) 
            {
                throw new Exception("BodySizeExceedException");
            }
            // 2T번째에 상위 1바이트
            sendBuffer[1] = (byte)(bodyBytes.Length >> 8);
            // 3T번째에  0xFF로 and하여 하위 1바이트만
            sendBuffer[2] = (byte)(bodyBytes.Length & 0x00FF);

            System.Buffer.BlockCopy(headerBytes, 0, sendBuffer, (int)Protocol.FIXED_FIELD_SIZE, headerBytes.Length);
            System.Buffer.BlockCopy(bodyBytes, 0, sendBuffer, (int)Protocol.FIXED_FIELD_SIZE + headerBytes.Length, bodyBytes.Length);

            return new RequestObject(header, sendBuffer, timeout, callback);
        }
        /// <summary>
        /// Polled externally; it acts only while a request is pending.
        /// </summary>
        public void Timeout()
        {
            if (sendRequest == null) return;

            if (core.communicator.IsConnected())
            {
                if (sendRequest.IsExpired())
                {
                    RequestObject requestObject = sendRequest;
                    // The slot is cleared before reporting, so a late reply carrying this sequence
                    // finds sendRequest empty and is ignored by Receive.
                    sendRequest = null;

                    string messageName =  ProtocolManager.GetInstance().GetMessageName(requestObject.header);
                    core.logger.Warn(string.Format("Request expired.(messageName={0}, messageId : {1})", messageName, requestObject.header.MsgId));

                    Timeout(requestObject);
                }
            }
            else
            {     
                // heartbeat는 주기적으로 발송하여 seq가 -1이므로 heartbeat는 경고하지 않는다.
                // connect 시도할 때 socket이 null이므로 timeout check를 타지 않기 때문에 seq가 0 이하이면 보내지 않는다(0은 connect, -1은 heartbeat).
                if (sendRequest.header.Seq >= 0) 
                {
                    // While disconnected the pending request is kept and never expires; only
                    // requests with a non-negative seq log this error.
                    core.logger.Error(string.Format("Socket not connected. Connect before request packet."));
                }
            }
        }
        /// <summary>
        /// Reports a timeout for the given request to the agent owning its service and sub ID, or
        /// to the connection agent when no user agent matches.
        /// </summary>
        public void Timeout(RequestObject requestObject)
        {
            Header header = requestObject.header;

            Agent agent = core.agentManager.GetUserAgent(header.ServiceId, header.SubId);
            // gateway connect는 agentManager에서 user를 검색하지 못하므로 connection에서 처리
            if (agent == null) agent = core.agentManager.GetConnectionAgent();

            // 커맨드 프로토콜은 결과를 콜백 딜리게이트로 통신하므로, 리스너에 결과 전송을 할 필요가 없다.
            if (requestObject.isCommandProtocol())
            {
                // Command-protocol requests get the error through their own callback and skip the
                // listener and custom-error paths below.
                agent.OnError(requestObject.header.MsgId , ErrorCode.TIMEOUT, requestObject.callback);
                return;
            }

            if (core.config.useArgumentDelegateOrListenersOnError)
            {
                // Dispatches with a null packet; a false return means no listener took the error,
                // which is then only logged.
                if (!packetDispatcher.DispatchToListener(ResultCode.TIMEOUT, null, requestObject.callback))
                {
                    core.logger.Error(string.Format("No error listener for msg {0}. error is ignored.",
                                                     ProtocolManager.GetInstance().GetMessageName(requestObject.header.MsgId)));
                }
            }
            else
            {
                agent.OnCustomError(requestObject.getCommand(), ErrorCode.TIMEOUT);
            }
        }

        /// <summary>
        /// Neither the pending request nor queued requests are reported as failed; their callbacks
        /// are simply dropped.
        /// </summary>
        public void FlushQueue()
        {
            sendRequest = null;
            requestQueue = new ConcurrentQueue<RequestObject>();
        }
        /// <summary>
        /// Routes by header seq: 0 is a push dispatched without a callback, a positive value must
        /// match the pending request, and a negative value consumes whatever request is pending.
        /// </summary>
        public void Receive(InternalPacket internalPacket)
        {
            Header header = internalPacket.getHeader();

            string messageName = ProtocolManager.GetInstance().GetMessageName(header);
            if (core.logger.enablePingPongLogs || !ProtocolManager.GetInstance().IsMessage(header, Com.Privilix.Gameanvilcore.Protocol.Pong.Descriptor))
            {
                core.logger.Debug(string.Format("<< [{2}] Packet manager recieved packet.(serviceId={0}, seq={1})",
                header.ServiceId, header.Seq, messageName));
            }

            // Seq가 0인 경우 서버에서 먼저 보내준 푸시이다. 응답이 없어야하는 패킷들도 같은 의미이지만 에이전트에서 무시처리를 한다.
            if (header.Seq == 0)
            {
                packetDispatcher.Dispatch(internalPacket, null);
                return;
            }

            // Seq가 부여되고 서버에서 답변이 오는 경우 seq가 맞아야 통신을 처리한다.
            if (header.Seq > 0)
            {
                if (sendRequest == null)
                {
                    // 처리 로직상 발생할 수 없는 상황
                    core.logger.Debug(string.Format("<< [{0}] There is no requested packet. Recieved packet will be ignored.", messageName));
                    return;
                }
                if (sendRequest.header.Seq != header.Seq)
                {
                    // 처리 로직상 발생할 수 없는 상황
                    core.logger.Debug(string.Format("<< [{0}] Requested packet not matching. Recieved packet will be ignored.", messageName));
                    return;
                }

                // The slot is cleared before dispatch, so a callback that issues a new Request can
                // take the direct path.
                RequestObject requestObject = sendRequest;
                sendRequest = null;
                packetDispatcher.Dispatch(internalPacket, requestObject.callback);
            }
            else
            {
                // 코드 진행상 여기에 올 경우는 없지만, 서버에서 보낸 패킷을 처리할 수 없는 경우에 이런 값이 되서 내려온다. ex. 존재하지 않는 서비스 
                RequestObject requestObject = sendRequest;
                sendRequest = null;
                // The dispatcher receives a null callback when nothing was pending.
                packetDispatcher.Dispatch(internalPacket, (requestObject != null) ? requestObject.callback : null);
            }
        }
        /// <summary>
        /// Sends at most one queued entry per call, only while no request is pending and the socket
        /// is connected.
        /// </summary>
        public void Sender()
        {
            if (sendRequest == null && core.communicator.IsConnected())
            {
                RequestObject requestObject = null;

                // 큐에 항목이 없으면 아무것도 하지 않음.
                if (!requestQueue.TryDequeue(out requestObject)) return;

                // 인증되지 않은 상태에서 인증 요청이 아닌 패킷이면 연결 오류로 처리한다.
                if (!core.agentManager.IsAuthenticate() &&
                    !ProtocolManager.GetInstance().IsMessage(requestObject.header.MsgId, AuthenticationReq.Descriptor))
                {
                    // 이미 SOCKET_ERROR가 발생한 경우에 인증을 시도할 수 없으며,
                    // 이미 SOCKET_ERROR가 발생한 이후 ConnectionAgent의 ErrorListener는 등록되어 있지 않아 이런 경우 콜백이 오지 않을 수 있다. 
                    core.communicator.onDisconnect(ResultCodeDisconnect.SOCKET_ERROR);
                    // The dequeued request is dropped rather than put back in the queue.
                    return;
                }

                if (Send(requestObject))
                {
                    // Only entries whose IsRequest is true occupy the pending slot; any other
                    // entry is sent and the next call may dequeue again straight away.
                    if(requestObject.IsRequest()){
                        sendRequest = requestObject;
                    }
                }
            }
        }
    }
}
