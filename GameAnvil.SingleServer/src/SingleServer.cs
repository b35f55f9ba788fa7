using System;
using System.Collections.Generic;
using Com.Privilix.Gameanvilcore.Protocol;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using GameAnvil.Connection;
using GameAnvil.Defines;
using GameAnvil.Network;
using ErrorCode = Com.Privilix.Gameanvilcore.Protocol.ErrorCode;

namespace GameAnvil
{
    public class SingleServer
    {
        /// <summary>
        /// SendPacket stores the serialized header length in a single byte, so a header must be
        /// shorter than this; longer headers are dropped there.
        /// </summary>
        internal const int MAX_HEADER_SIZE = 256;

        internal const int CUSTOM_PROTOCOL_ID = -1;
        internal const int BASE_PROTOCOL_ID = -2;
        internal const int INTERNAL_PROTOCOL_ID = -3;

        /// <summary>
        /// Created on first use by the Instance getter and never replaced, so Initialize and Reset
        /// change this object rather than making a new one.
        /// </summary>
        static SingleServer instance;
        static object lockObj = new object();
        /// <summary>
        /// Fixed when the type is first used; serverTime and every due time are seconds measured
        /// from this moment.
        /// </summary>
        static readonly DateTime timeBase = DateTime.UtcNow;

        /// <summary>
        /// Set only by Initialize; Connect and Close call into it, so Initialize has to run before
        /// either of them.
        /// </summary>
        Connector connector = null;

        /// <summary>
        /// Overwritten with the ServiceId of each packet taken from the receive queue. MakePacket
        /// copies it into the header of every later reply and notice.
        /// </summary>
        public int serviceId = 0;

        /// <summary>
        /// Overwritten like serviceId on each received packet and set back to 0 by ServerStop;
        /// MakePacket stamps it on outgoing headers.
        /// </summary>
        public int subId = 0;

        /// <summary>
        /// Seconds added to serverTime to give each outgoing packet its due time. At 0 a reply made
        /// during an Update goes out in that same Update.
        /// </summary>
        public float delay = 0;

        /// <summary>
        /// Clock value in seconds since timeBase, taken at the last ServerStart or Update; Send
        /// adds delay to it and DispatchSendMessage compares due times against it.
        /// </summary>
        public float serverTime = 0;

        /// <summary>
        /// Read only in OnConnect: when true, a successful connect is followed at once by an
        /// authentication request built from the stored credential fields below.
        /// </summary>
        public bool autoAuth = false;

        public string deviceId = "";

        public string accountId = "";

        public string password = "";

        /// <summary>
        /// Extra data sent with the automatic authentication request; it is set by SetAutoAuth and
        /// cleared by Initialize.
        /// </summary>
        Payload authPayload = null;

        /// <summary>
        /// Gates Receive, Send, both dispatch methods and UpdateState, so packets offered while
        /// this is false are discarded rather than kept for later.
        /// </summary>
        public bool IsStart { get; private set; }

        /// <summary>
        /// Only packets built from a protobuf message are compressed; ResponseToClient with a ready
        /// Packet passes it through unchanged.
        /// </summary>
        public bool autoCompress = false;

        /// <summary>
        /// A new socket is made on each Connect; SendPacket writes framed outgoing bytes into it,
        /// and Update pumps it after dispatching.
        /// </summary>
        public SingleServerSocket singleServerSocket = null;

        /// <summary>
        /// Pausing stops both dispatch loops, but Receive and Send still queue packets, so they are
        /// handled after ServerResume.
        /// </summary>
        public bool IsPaused = false;

        /// <summary>
        /// Filled by Receive and emptied completely by each DispatchReceiveMessage.
        /// </summary>
        Queue<InternalPacket> receivePacket = new Queue<InternalPacket>();
        /// <summary>
        /// Staging queue that is filled only inside DispatchSendMessage with entries whose due time
        /// has passed, and emptied in the same call.
        /// </summary>
        Queue<InternalPacket> sendPacket = new Queue<InternalPacket>();

        /// <summary>
        /// Holds every outgoing packet with its due time until serverTime reaches it; entries that
        /// are not yet due go back to the end of the queue.
        /// </summary>
        Queue<DelayedGameAnvilPacketInfo> delayedSendPacket = new Queue<DelayedGameAnvilPacketInfo>();

        /// <summary>
        /// Root of the state tree. The handlers, server variables and sub-states managed by the
        /// static methods below all live here.
        /// </summary>
        ServerState RootState = new ServerState("Root");

        /// <summary>
        /// Null until Initialize, which fills it with the empty name mapped to 0.
        /// SendForceCloseSession turns service names into ids through it.
        /// </summary>
        internal Dictionary<string, int> serviceIds = null;

        /// <summary>
        /// Kept apart from the server variables in RootState; Initialize leaves these alone, and
        /// only Reset, Clear and RemoveHandlerVariable drop them.
        /// </summary>
        Dictionary<string, Value> HandlerVariables = new Dictionary<string, Value>();


        /// <summary>
        /// Starts as an empty delegate, so the log calls in this class do nothing until a handler
        /// is assigned.
        /// </summary>
        public static Action<LogLevel, string> onLog = delegate (LogLevel lb, string log){};

        public SingleServer() { }

        /// <summary>
        /// Creates the instance inside the lock on first access, so two threads touching the server
        /// first at the same time still share one object.
        /// </summary>
        internal static SingleServer Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new SingleServer();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// 싱글 서버를 초기화 한다.
        /// </summary>
        public static void Initialize(Connector connector)
        {
            // Resets the connector, the auto-auth settings, the service ids and subId. It leaves
            // delay, autoCompress, the states, handlers and variables as they were.
            Instance.connector = connector;
            Instance.autoAuth = false;
            Instance.serviceId = 0;
            Instance.deviceId = "";
            Instance.accountId = "";
            Instance.subId = 0;
            Instance.password = "";
            instance.authPayload = null;
            Instance.serviceIds = new Dictionary<string, int>();
            // Registers the empty service name as 0, so later code can look up "" and adding ""
            // again through AddServiceId throws.
            AddServiceId("", 0);
            onLog(LogLevel.Debug, "[SingleServer]Initialized.");
        }

        /// <summary>
        /// 싱글서버에서 서비스 아이디를 추가합니다.
        /// </summary>
        public static void AddServiceId(string serviceName, int serviceId)
        {
            // Dictionary.Add throws when the name is already present, and serviceIds is null
            // before Initialize, so each name can be added once, and only after Initialize.
            Instance.serviceIds.Add(serviceName, serviceId);
        }

        /// <summary>
        /// 프로토콜 파일 기술된 파일을 프로토콜 매니저에 등록합니다.
        /// </summary>
        public static void RegisterProtocol(ushort protocolId, FileDescriptor descriptor)
        {
            // The descriptors registered on the shared ProtocolManager are what GetProtocolId,
            // GetMessageName, isMessage and GetIMessage rely on to map between message ids and
            // message types.
            ProtocolManager.GetInstance().RegisterProtocol(protocolId, descriptor);
        }

        /// <summary>
        /// 프로토콜 id를 반환합니다.
        /// </summary>
        /// <returns>The protocol identifier.</returns>
        /// <param name="descriptor">Descriptor.</param>
        public static int GetProtocolId(MessageDescriptor descriptor)
        {
            return ProtocolManager.GetInstance().GetProtocolId(descriptor);
        }

        /// <summary>
        /// 패킷의 메시지 이름을 반환합니다.
        /// </summary>
        /// <returns>The message name.</returns>
        /// <param name="packet">Packet.</param>
        public static string GetMessageName(Packet packet)
        {
            return ProtocolManager.GetInstance().GetMessageName(packet);
        }

        internal bool isMessage(Packet packet, MessageDescriptor descriptor)
        {
            // Used by the dispatch loops to tell Ping and Pong apart from other messages without
            // parsing the body here.
            return ProtocolManager.GetInstance().IsMessage(packet, descriptor);
        }

        /// <summary>
        /// 싱글서버의 자동 인증 여부 설정
        /// </summary>
        public static void SetAutoAuth(bool autoAuth, string deviceId = "", string accountId = "", string password = "", Payload authPaylod = null)
        {
            // Only stores the values; they take effect on the next successful connect, in
            // OnConnect.
            Instance.autoAuth = autoAuth;
            Instance.deviceId = deviceId;
            Instance.accountId = accountId;
            Instance.password = password;
            Instance.authPayload = authPaylod;
        }

        /// <summary>
        /// 싱글 서버 onReceive시 압축된 Packet을 만드는 여부 설정
        /// </summary>
        public static void SetAutoCompress(bool autoCompress)
        {
            Instance.autoCompress = autoCompress;
        }

        /// <summary>
        /// 싱글서버 딜레이 시간을 설정합니다.
        /// </summary>
        public static void SetDelay(float delay)
        {
            Instance.delay = delay;
        }

        /// <summary>
        /// 싱글서버에 접속합니다.
        /// </summary>
        public static void Connect(string ip = "", int port = 0)
        {
            // Does nothing while already connected, so repeated calls neither replace the socket
            // nor reconnect.
            if (Instance.connector.IsConnected() == false)
            {
                ConnectionAgent conn = Instance.connector.GetConnectionAgent();
                // Removing before adding keeps each listener subscribed once, even when Connect
                // runs again after a disconnect.
                conn.onConnectListeners -= OnConnect;
                conn.onConnectListeners += OnConnect;
                conn.onAuthenticationListeners -= OnAuthentication;
                conn.onAuthenticationListeners += OnAuthentication;

                Instance.singleServerSocket = new SingleServerSocket(Instance.connector);
                conn.Connect(ip, port, Instance.singleServerSocket);
                // With no address given, the built-in handlers are installed: every authentication
                // succeeds and a Ping is answered with a Pong.
                if(string.IsNullOrEmpty(ip))
                {
                    SetDefaultServerHandler();
                }
            }
        }

        static void OnConnect(ConnectionAgent connection, ResultCodeConnect resultCode)
        {
            // Other connect results are ignored here: the server stays stopped and no
            // authentication is attempted.
            if(resultCode == ResultCodeConnect.CONNECT_SUCCESS)
            {
                // Starting here, not in Connect, means packets sent before the connect succeeds
                // are dropped by Receive and Send.
                ServerStart();
                onLog(LogLevel.Debug,"[SingleServer]Connected.");
                if (Instance.autoAuth == true)
                {
                    connection.Authenticate(Instance.deviceId, Instance.accountId, Instance.password, Instance.authPayload);
                }
            }
        }

        static void OnAuthentication(ConnectionAgent connectionAgent, ResultCodeAuth result, List<ConnectionAgent.LoginedUserInfo> loginedUserInfoList, string message, Payload payload)
        {
            // On success the account id is copied back from the connection agent, so it replaces
            // the value given to SetAutoAuth.
            if (result == ResultCodeAuth.AUTH_SUCCESS)
            {
                instance.accountId = connectionAgent.GetAccountId();
                onLog(LogLevel.Debug, "[SingleServer]Authenticated.");
            }
        }

        /// <summary>
        /// 싱글서버 작동을 멈추고, 접속을 끊는다.
        /// </summary>
        public static void Close()
        {
            // Returns when nothing was ever created, so Close before any other call does not build
            // the instance just to stop it.
            if (instance == null)
                return;            

            ServerStop();

            // The socket is closed only while connected; the server is stopped in either case.
            if (Instance.connector.IsConnected() == true)
            {
                Instance.connector.CloseSocket();
            }
        }

        /// <summary>
        /// 서버가 강제로 재접속을 시킵니다.
        /// </summary>
        public static void ForceDisconnect(int count = 1)
        {
            // Passes the count straight to the socket. Nothing happens when no Connect has made a
            // socket yet.
            if (instance.singleServerSocket != null)
            {
                instance.singleServerSocket.ForceDisconnect(count);
            }
        }

        /// <summary>
        /// 싱글 서버를 시작한다.
        /// </summary>
        public static void ServerStart()
        {
            Instance.IsStart = true;
            Instance.IsPaused = false;
            // Starts the root state before serverTime is set, so the clock that Update compares
            // against is taken after the state has started.
            Instance.RootState.Start();
            // Resetting the clock here keeps the first Update's delta to the time since this
            // start. For example, stopped at 5.0 s and started at 20.0 s, the next Update at 20.1
            // s gets 0.1, not 15.1.
            Instance.serverTime = (float)(DateTime.UtcNow - timeBase).TotalSeconds;
        }

        /// <summary>
        /// 싱글 서버의 작동을 멈춘다.
        /// 메시지 펌프, 상태 업데이트, 메시지 송수신이 중지된다.
        /// </summary>
        public static void ServerPause()
        {
            // The flag is also passed to the state tree by UpdateState, which keeps being called
            // while paused.
            Instance.IsPaused = true;
        }

        /// <summary>
        /// 일시정지된 싱글서버를 다시 작동 시킨다.
        /// </summary>
        public static void ServerResume()
        {
            Instance.IsPaused = false;
        }

        /// <summary>
        /// 싱글 서버의 작동을 멈춘다.
        /// 메시지 펌프, 상태 업데이트, 메시지 송수신이 중지된다.
        /// </summary>
        public static void ServerStop()
        {
            // The root state is stopped only if it was started, so calling this twice, or before
            // any start, does not stop it twice.
            if (Instance.IsStart == true)
            {
                Instance.RootState.Stop();
            }
            // Only subId is cleared; serviceId keeps the last received value until the next packet
            // arrives.
            Instance.subId = 0;
            Instance.IsStart = false;
            Instance.IsPaused = false;
        }

        /// <summary>
        /// 싱글 서버를 멈춘 후 재시작 한다.
        /// </summary>
        public static void ServerRestart()
        {
            // Stop then start: the root state is stopped and started again, subId goes back to 0
            // and the clock is reset to now.
            ServerStop();
            ServerStart();

        }

        /// <summary>
        /// 구동 시간을 업데이트하고 상태 정보를 갱신한다.
        /// 하나의 Thread에서 주기적으로 호출 하는 것을 권장한다.
        /// </summary>
        public static void Update()
        {
            // Time is counted in float seconds since timeBase, small enough for a float to step in
            // a few milliseconds even after days.
            float currTime     = (float)(DateTime.UtcNow - timeBase).TotalSeconds;
            // The delta is measured from the last Update or ServerStart. For example, serverTime
            // 12.00 and now 12.05 give a delta of 0.05 and make serverTime 12.05.
            float deltaTime    = currTime - Instance.serverTime;
            Instance.serverTime = currTime;

            // Time advances even when the server is stopped, so serverTime stays current;
            // UpdateState itself returns at once when not started.
            Instance.UpdateState(deltaTime);
            // Received packets run before sends, so a reply a handler queues here with zero delay
            // is due at the current serverTime and is framed by the DispatchSendMessage call right
            // after.
            Instance.DispatchReceiveMessage();
            Instance.DispatchSendMessage();

            if (Instance.singleServerSocket != null)
            {
                // The socket is pumped last, after this Update's outgoing bytes have been written
                // into it.
                Instance.singleServerSocket.Update();
            }
        }

        /// <summary>
        /// 클라이언트로부터 받은 메시지가 수신된 것처럼 처리한다.
        /// </summary>
        /// <param name="msg">수신할 메시지</param>
        /// <param name="seqNo">시퀀스 번호 없이 0을 권장</param>
        public void ReceiveFromClient(IMessage msg, int seqNo = 0)
        {
            // The packet takes the current serviceId and subId, and Receive drops it when the
            // server is not started.
            InternalPacket packet = MakePacket(msg, seqNo);
            Receive(packet);
        }

        /// <summary>
        /// 클라이언트로 보낸 메시지를 처리한다.
        /// </summary>
        /// <param name="msg">송신할 메시지</param>
        public static void SendToClient(IMessage msg)
        {
            // Always uses sequence number 0 with a success code, and is delayed by the configured
            // delay.
            InternalPacket packet = Instance.MakePacket(msg, 0);
            Instance.Send(packet, Instance.delay);
        }

        /// <summary>
        /// 클라이언트로 응답 메시지를 보내는 것처럼 처리한다.
        /// </summary>
        /// <param name="msg">The message.</param>
        /// <param name="seqNo">Sequence no.</param>
        public void ResponseToClient(IMessage msg, int seqNo)
        {
            // Carries the given sequence number in the header with a success code; compressed when
            // autoCompress is on.
            InternalPacket packet = MakePacket(msg, seqNo);
            Send(packet,delay);
        }

        public void ResponseToClient(Packet packet, int seqNo)
        {
            // The ready Packet is wrapped as it is: no compression here, whatever autoCompress
            // says.
            InternalPacket internalPacket = MakePacket(packet, seqNo);
            Send(internalPacket, delay);
        }

        internal void SendBaseToClient(IMessage msg)
        {
            // Base-protocol notices go out with sequence number 0 and, in this overload, a success
            // error code.
            SendBaseToClient(msg, ErrorCode.Success);
        }

        internal void SendBaseToClient(IMessage msg, ErrorCode errorCode)
        {
            InternalPacket packet = MakePacket(msg, 0, errorCode);
            Send(packet, delay);
        }

        internal void SendBaseToClientConnection(IMessage msg)
        {
            SendBaseToClientConnection(msg, ErrorCode.Success);
        }

        internal void SendBaseToClientConnection(IMessage msg, ErrorCode errorCode)
        {
            // Uses the connection-level header, which does not carry the current serviceId and
            // subId.
            InternalPacket packet = MakePacketToConnection(msg, 0, errorCode);
            Send(packet, delay);
        }

        internal void ResponseBaseToClient(IMessage msg, int seqNo, ErrorCode errorCode)
        {

            // Like ResponseToClient, but with a chosen error code in the header.
            InternalPacket packet = MakePacket(msg, seqNo, errorCode);
            Send(packet, delay);
        }

        internal void Receive(InternalPacket packet)
        {
            // Packets that arrive while stopped are not kept; they are lost rather than delivered
            // after ServerStart.
            if (IsStart == false )
                return;

            if (packet != null)
            {
                receivePacket.Enqueue(packet);
            }

        }

        internal void Send(InternalPacket packet, float delay)
        {
            if (IsStart == false)
                return;

            if (packet != null)
            {
                // The due time is fixed now from the clock of the last Update. For example,
                // serverTime 10.00 and delay 0.25 give 10.25, sent by the first Update whose
                // serverTime is 10.25 or more.
                DelayedGameAnvilPacketInfo info = new DelayedGameAnvilPacketInfo(packet, serverTime + delay);
                delayedSendPacket.Enqueue(info);
            }
        }

        /// <summary>
        /// Pairs an outgoing packet with the serverTime at which it becomes due.
        /// </summary>
        private struct DelayedGameAnvilPacketInfo
        {
            public float time;
            public InternalPacket internalPacket;

            public DelayedGameAnvilPacketInfo(InternalPacket internalPacket, float time)
            {
                this.time = time;
                this.internalPacket = internalPacket;
            }
        }

        private void DispatchReceiveMessage()
        {
            if (IsStart == false || IsPaused == true)
                return;

            // Count is checked on each pass, so packets that handlers queue through Receive during
            // this loop are handled in the same call.
            while(receivePacket.Count > 0)
            {
                InternalPacket packet = receivePacket.Dequeue();
                // The ids in use before this packet are kept so they can be put back if the packet
                // is a Ping.
                int lastSubId = subId;
                int lastServiceId = serviceId;

                // SubId and serviceId are taken from the latest received packet. MakePacket stamps
                // every later reply and notice with them until another packet arrives or
                // ServerStop resets subId. A Ping is connection-level: its Pong goes out with the
                // Ping's ids, and the ids from before it are put back afterwards.
                subId = packet.getHeader().BaseHeader.SubId;

                serviceId = packet.getHeader().BaseHeader.ServiceId;

                // Pings are not logged, so the keep-alive traffic stays out of the debug log.
                if (isMessage(packet.getPacket(), Com.Privilix.Gameanvilcore.Protocol.Ping.Descriptor) == false)
                {
                    onLog(LogLevel.Debug,"[SingleServer]ReceiveMessage : " + GetMessageName(packet.getPacket()) + ", seqNo : " + packet.getHeader().Seq);
                }

                // The packet's sequence number is passed along so a handler can reply with it
                // through ResponseToClient.
                RootState.OnMessageInternal(packet.getHeader().Seq, packet);

                if (isMessage(packet.getPacket(), Com.Privilix.Gameanvilcore.Protocol.Ping.Descriptor))
                {
                    subId = lastSubId;
                    serviceId = lastServiceId;
                }
            }
        }

        private void DispatchSendMessage()
        {
            if (IsStart == false || IsPaused == true)
                return;

            // Taking the count first makes each entry be looked at once per call; entries put back
            // below are not seen again until the next Update.
            int dqLen = delayedSendPacket.Count;

            for(int i=0; i<dqLen; ++i)
            {
                DelayedGameAnvilPacketInfo info = delayedSendPacket.Dequeue();
                // Entries that are due keep their order, and entries that are not yet due keep
                // their order at the back of the queue.
                if (info.time <= serverTime)
                {
                    sendPacket.Enqueue(info.internalPacket);
                }
                else
                {
                    // need to enqueue again
                    delayedSendPacket.Enqueue(info);
                }
            }
            
            while (sendPacket.Count > 0)
            {
                InternalPacket packet = sendPacket.Dequeue();

                // Pongs are not logged, the mirror of the Ping rule on receive.
                if (isMessage(packet.getPacket(), Com.Privilix.Gameanvilcore.Protocol.Pong.Descriptor) == false)
                {
                    onLog(LogLevel.Debug,"[SingleServer]SendMessage - send : " + GetMessageName(packet.getPacket()));
                }
                SendPacket(packet);
            }            
        }

        /// <summary>
        /// Frames the packet as one length byte for the header, two big-endian bytes for the body
        /// length, then the header and the body. The bytes go to the socket's Receive, so they
        /// arrive on the client side as if read from the network.
        /// </summary>
        private void SendPacket(InternalPacket internalPacket)
        {
            Packet packet = internalPacket.getPacket();
            Com.Privilix.Gameanvilcore.Protocol.Header baseHeader = internalPacket.getHeader().BaseHeader;
            
            // The buffer has the exact serialized size of the header, so its length is the value
            // written into the first byte.
            byte[] headerBuf = new byte[baseHeader.CalculateSize()];
            CodedOutputStream outputStream = new CodedOutputStream(headerBuf);
            baseHeader.WriteTo(outputStream);

            // A header of MAX_HEADER_SIZE bytes or more cannot fit its one-byte length, so the
            // packet is skipped without error or log.
            if(headerBuf.Length >= MAX_HEADER_SIZE)
            {
                return;
            }

            byte[] bodyBuf = packet.GetBytes();
            
            byte[] buf = new byte[3+headerBuf.Length + bodyBuf.Length];
            buf[0] = (byte)headerBuf.Length;
            // Two bytes hold at most 65535. The throw leaves Update, and the packets still in
            // sendPacket are sent by a later Update.
            if (bodyBuf.Length >= 65536)
            {
                throw new Exception("bodySize over Exception");
            }
            // High byte first, then low byte. For example, a 300-byte body (0x012C) gives 1 and
            // 44.
            buf[1] = (byte)(bodyBuf.Length >> 8);
            buf[2] = (byte)(bodyBuf.Length & 0x00ff);
            Buffer.BlockCopy(headerBuf, 0, buf, 3, headerBuf.Length);
            Buffer.BlockCopy(bodyBuf, 0, buf, 3 + headerBuf.Length, bodyBuf.Length);

            singleServerSocket.Receive(buf, 0, buf.Length);
        }

        private InternalPacket MakePacket(IMessage msg, int seqNo)
        {
            return MakePacket(msg, seqNo, Com.Privilix.Gameanvilcore.Protocol.ErrorCode.Success);
        }

        private InternalPacket MakePacket(Packet packet, int seqNo)
        {
            return MakePacket(packet, seqNo, Com.Privilix.Gameanvilcore.Protocol.ErrorCode.Success);
        }

        private InternalPacket MakePacket(IMessage msg, int seqNo, Com.Privilix.Gameanvilcore.Protocol.ErrorCode errorCode)
        {
            // The message is wrapped in a new Packet here, and compression is applied only on this
            // path.
            Packet customPacket = new Packet(msg);

            if(autoCompress == true)
            {
                customPacket.Compress();
            }

            return MakePacket(customPacket, seqNo, errorCode);
        }
        
        private InternalPacket MakePacket(Packet packet, int seqNo, Com.Privilix.Gameanvilcore.Protocol.ErrorCode errorCode)
        {
            // The header carries the message id, the given sequence number and error code, the
            // current serviceId and subId, and the body size before compression.
            return new InternalPacket(
                new GameAnvil.Network.Header(packet.GetMsgId())
                {
                    BaseHeader =
                    {
                        Seq = seqNo,
                        ErrorCode = errorCode,
                        ServiceId = serviceId,
                        SubId = subId,
                        UncompressSize = packet.GetUnCompressSize()
                    }
                },
                packet
            );
        }

        private InternalPacket MakePacketToConnection(IMessage msg, int seqNo)
        {
            return MakePacketToConnection(msg, seqNo, Com.Privilix.Gameanvilcore.Protocol.ErrorCode.Success);
        }

        private InternalPacket MakePacketToConnection(Packet packet, int seqNo)
        {
            return MakePacketToConnection(packet, seqNo, Com.Privilix.Gameanvilcore.Protocol.ErrorCode.Success);
        }

        private InternalPacket MakePacketToConnection(IMessage msg, int seqNo, Com.Privilix.Gameanvilcore.Protocol.ErrorCode errorCode)
        {
            Packet customPacket = new Packet(msg);

            if (autoCompress == true)
            {
                customPacket.Compress();
            }

            return MakePacketToConnection(customPacket, seqNo, errorCode);
        }

        private InternalPacket MakePacketToConnection(Packet packet, int seqNo, Com.Privilix.Gameanvilcore.Protocol.ErrorCode errorCode)
        {
            // Same as MakePacket but without ServiceId and SubId, which stay as the Header
            // constructor leaves them.
            return new InternalPacket(
                new GameAnvil.Network.Header(packet.GetMsgId())
                {
                    BaseHeader =
                    {
                        Seq = seqNo,
                        ErrorCode = errorCode,
                        UncompressSize = packet.GetUnCompressSize()
                    }
                },
                packet
            );
        }


        /// <summary>
        /// Stops, wipes the states, server variables, handler variables and all handlers, puts back
        /// the built-in auth and Ping handlers, then starts again with a fresh clock and subId 0.
        /// </summary>
        public static void Reset()
        {
            ServerStop();
            ClearState();
            ClearServerVariables();
            Instance.ClearHandlerVariables();
            ClearServerHandlers();
            SetDefaultServerHandler();            
            ServerStart();
        }

        public static void Clear()
        {
            // Wipes the same data as Reset but does not stop or restart the server and does not
            // put back the built-in handlers, so after this a Ping gets no Pong.
            ClearState();
            ClearServerVariables();
            Instance.ClearHandlerVariables();
            ClearServerHandlers();

        }

        /// <summary>
        /// 싱글서버에 상태를 생성합니다.
        /// </summary>
        public static ServerState CreateState(string name)
        {
            // New states are always children of the root state; lookups and removals below also
            // search only its direct children.
            return Instance.RootState.CreateSubState(name);
        }

        public static void AddState(ServerState state)
        {
            Instance.RootState.AddSubState(state);
        }

        /// <summary>
        /// 싱글서버에 등록된 상태중에서 입력한 이름과 일치하는 상태를 찾습니다.
        /// </summary>
        public static ServerState GetState(string name)
        {
            return Instance.RootState.GetSubState(name);
        }

        public static ServerState RemoveState(string name)
        {
            return Instance.RootState.RemoveSubState(name);
        }

        public static void ClearState()
        {
            // Clearing the current-state reference together with the sub-states keeps it from
            // pointing at a state that was removed.
            Instance.CurrState = null;
            Instance.RootState.ClearSubState();
        }

        internal ServerState CurrState;

        /// <summary>
        /// 내장된 기능을 사용할 수 있게 핸들러를 설정합니다.
        /// </summary>
        static void SetDefaultServerHandler()
        {
            // The built-in authentication handler accepts every request, whatever credentials it
            // carries.
            Instance.RootState.SetOnAuthenticate((AuthenticationReq req, AuthenticationRes res) =>
            {
                return ResultCodeAuth.AUTH_SUCCESS;
            });
            // Answers each Ping with a Pong, which keeps the connection alive when no other
            // handler is registered.
            Instance.RootState.SetBaseEcho<Com.Privilix.Gameanvilcore.Protocol.Ping, Com.Privilix.Gameanvilcore.Protocol.Pong>();
        }

        public static void AddServerHandler(HandlerOrder order, Handler handler)
        {
            Instance.RootState.AddHandler(order, handler);
        }

        public static void ClearServerHandlers(HandlerOrder order)
        {
            Instance.RootState.ClearHandlers(order);
        }

        public static void ClearServerHandlers()
        {
            Instance.RootState.ClearHandlers();
        }

        public static void SetServerVariable(string name, Value variable)
        {
            // Server variables are stored in the root state under the server scope; each typed
            // overload forwards the same way.
            Instance.RootState.SetVariable(VariableScope.Server, name, variable);
        }
        public static void SetServerVariable(string name, bool variable)
        {
            Instance.RootState.SetVariable(VariableScope.Server, name, variable);
        }

        public static void SetServerVariable(string name, int variable)
        {
            Instance.RootState.SetVariable(VariableScope.Server, name, variable);
        }

        public static void SetServerVariable(string name, float variable)
        {
            Instance.RootState.SetVariable(VariableScope.Server, name, variable);
        }

        public static void SetServerVariable(string name, string variable)
        {
            Instance.RootState.SetVariable(VariableScope.Server, name, variable);
        }

        public static Value GetServerVariable(string name)
        {
            // Lookups go to the root state by name only, without naming a scope.
            return Instance.RootState.GetVariable(name);
        }

        public static bool GetServerBoolVariable(string name)
        {
            return Instance.RootState.GetBoolVariable(name);
        }

        public static int GetServerIntVariable(string name)
        {
            return Instance.RootState.GetIntVariable(name);
        }

        public static float GetServerFloatVariable(string name)
        {
            return Instance.RootState.GetFloatVariable(name);
        }

        public static string GetServerStringVariable(string name)
        {
            return Instance.RootState.GetStringVariable(name);
        }

        public static bool RemoveServerVariable(string name)
        {
            return Instance.RootState.RemoveVariable(name);
        }

        public static void ClearServerVariables()
        {
            Instance.RootState.ClearVariables();
        }

        public static bool HasHandlerForMessage(int msgId)
        {
            return Instance.RootState.HasHandlerForMessage(msgId);
        }

        internal void SetHandlerVariable(string name, Value value)
        {
            // Inserts a new name or overwrites an existing one, so setting the same name twice
            // keeps the last value.
            if (HandlerVariables.ContainsKey(name) == true)
            {
                HandlerVariables[name] = value;
            }
            else
            {
                HandlerVariables.Add(name, value);
            }
        }

        internal void SetHandlerVariable(string name, bool value)
        {
            // The plain value is wrapped as a constant Value and stored through the Value
            // overload.
            SetHandlerVariable(name, Value.Const(value));
        }

        internal void SetHandlerVariable(string name, int value)
        {
            SetHandlerVariable(name, Value.Const(value));
        }

        internal void SetHandlerVariable(string name, float value)
        {
            SetHandlerVariable(name, Value.Const(value));
        }

        internal void SetHandlerVariable(string name, string value)
        {
            SetHandlerVariable(name, Value.Const(value));
        }

        internal Value GetHandlerVariable(string name)
        {
            // Returns null for an unknown name; the typed getters below return false, 0, 0 or null
            // for it instead of throwing.
            if (HandlerVariables.ContainsKey(name) == true)
            {
                return HandlerVariables[name];
            }

            return null;
        }

        internal bool GetHandlerBoolVariable(string name)
        {
            return HandlerVariables.ContainsKey(name) == true ? HandlerVariables[name].GetBool() : false;
        }

        internal int GetHandlerIntVariable(string name)
        {
            if (HandlerVariables.ContainsKey(name) == true)
            {
                return HandlerVariables[name].GetInt();
            }

            return 0;
        }

        internal float GetHandlerFloatVariable(string name)
        {
            if (HandlerVariables.ContainsKey(name) == true)
            {
                return HandlerVariables[name].GetFloat();
            }

            return 0;
        }

        internal string GetHandlerStringVariable(string name)
        {
            if (HandlerVariables.ContainsKey(name) == true)
            {
                return HandlerVariables[name].GetString();
            }
            return null;
        }

        internal bool RemoveHandlerVariable(string name)
        {
            // Returns false when the name was not present, so the caller can tell a removal from
            // nothing to remove.
            if (HandlerVariables.ContainsKey(name) == true)
            {
                HandlerVariables.Remove(name);
                return true;
            }

            return false;
        }

        internal void ClearHandlerVariables()
        {
            HandlerVariables.Clear();
        }

        private void UpdateState(float deltaTime)
        {
            if (IsStart == false)
                return;

            // Runs while paused too, passing the pause flag so the states can decide themselves
            // what to skip.
            RootState.OnUpdateInternal(deltaTime, IsPaused);
        }

        internal IMessage GetIMessage(InternalPacket internalPacket)
        {
            return GetIMessage(internalPacket.getPacket());
        }
        
        internal IMessage GetIMessage(Packet packet)
        {
            // The body is decompressed before parsing, so packets built with autoCompress on are
            // read the same way as plain ones.
            return ProtocolManager.GetInstance().GetMessage(packet.Decompress());
        }

        public static void SetEcho<Rcv, Snd>() where Rcv : IMessage where Snd : IMessage, new()
        {
            // The echo and response setters below all register their handlers on the root state,
            // so they apply whatever sub-state is in use.
            Instance.RootState.SetEcho<Rcv, Snd>();
        }

        public static void SetEcho<Rcv, Snd>(Handler.DelSendMessage<Rcv, Snd> del) where Rcv : IMessage where Snd : IMessage, new()
        {
            Instance.RootState.SetEcho<Rcv, Snd>(del);
        }

        public static void SetEcho(int rcvCustomMsgId, int sndCustomMsgId, Handler.DelSendCustomMessage del)
        {
            Instance.RootState.SetEcho(rcvCustomMsgId, sndCustomMsgId, del);
        }

        public static void SetResponse<Rcv, Snd>() where Rcv : IMessage where Snd : IMessage, new()
        {
            Instance.RootState.SetResponse<Rcv, Snd>();
        }

        public static void SetResponse<Rcv, Snd>(Handler.DelResponseMessage<Rcv, Snd> del) where Rcv : IMessage where Snd : IMessage, new()
        {
            Instance.RootState.SetResponse<Rcv, Snd>(del);
        }

        public static void SetResponse(int rcvCustomMsgId, int sndCustomMsgId, Handler.DelResponseCustomMessage del)
        {
            Instance.RootState.SetResponse(rcvCustomMsgId, sndCustomMsgId, del);
        }

        public static void SetMultiResponse<Rcv, Snd>(Handler.DelResponseMultiMessage<Rcv, Snd, Payload> del) where Rcv : IMessage where Snd : IMessage, new()
        {
            Instance.RootState.SetMultiResponse<Rcv, Snd>(del);
        }

        //BaseProtocol시 Callback 메서드를 재설정해준다. Base 핸들러 로직안에서 Callback 메서드를 호출한다.
        public static void SetOnAuthenticate(DelOnAuthenticate onAuthenticate)
        {
            Instance.RootState.SetOnAuthenticate(onAuthenticate);
        }
        public static void SetOnGetChannelList(DelOnGetChannelList onGetChannelList)
        {
            Instance.RootState.SetOnGetChannelList(onGetChannelList);
        }
        public static void SetOnGetChannelInfo(DelOnGetChannelInfo onGetChannelInfo)
        {
            Instance.RootState.SetOnGetChannelInfo(onGetChannelInfo);
        }
        public static void SetOnGetAllChannelInfo(DelOnGetAllChannelInfo onGetAllChannelInfo)
        {
            Instance.RootState.SetOnGetAllChannelInfo(onGetAllChannelInfo);
        }

        public static void SetOnGetChannelCountInfo(DelOnGetChannelCountInfo onGetChannelCountInfo)
        {
            Instance.RootState.SetOnGetChannelCountInfo(onGetChannelCountInfo);
        }

        public static void SetOnGetAllChannelCountInfo(DelOnGetAllChannelCountInfo onGetAllChannelCountInfo)
        {
            Instance.RootState.SetOnGetAllChannelCountInfo(onGetAllChannelCountInfo);
        }

        public static void SetOnLogin(DelOnLogin onLogin)
        {
            Instance.RootState.SetOnLogin(onLogin);
        }
        public static void SetOnMatchRoom(DelOnMatchRoom onMatchRoom)
        {
            Instance.RootState.SetOnMatchRoom(onMatchRoom);
        }
        public static void SetOnCreateRoom(DelOnCreateRoom onCreateRoom)
        {
            Instance.RootState.SetOnCreateRoom(onCreateRoom);
        }
        public static void SetOnJoinRoom(DelOnJoinRoom onJoinRoom)
        {
            Instance.RootState.SetOnJoinRoom(onJoinRoom);
        }
        public static void SetOnNamedRoom(DelOnNamedRoom onNamedRoom)
        {
            Instance.RootState.SetOnNamedRoom(onNamedRoom);
        }

        public static void SetOnMatchPartyStart(DelOnMatchPartyStart onMatchPartyStart)
        {
            Instance.RootState.SetOnMatchPartyStart(onMatchPartyStart);
        }

        public static void SetOnMatchPartyCancel(DelOnMatchPartyCancel onMatchPartyCancel)
        {
            Instance.RootState.SetOnMatchPartyCancel(onMatchPartyCancel);
        }
        public static void SetOnMatchUserStart(DelOnMatchUserStart onMatchUserStart)
        {
            Instance.RootState.SetOnMatchUserStart(onMatchUserStart);
        }
        public static void SetOnMatchUserCancel(DelOnMatchUserCancel onMatchUserCancel)
        {
            Instance.RootState.SetOnMatchCancel(onMatchUserCancel);
        }
        public static void SetOnLeaveRoom(DelOnLeaveRoom onLeaveRoom)
        {
            Instance.RootState.SetOnLeaveRoom(onLeaveRoom);
        }
        public static void SetOnMoveChannel(DelOnMoveChannel onMoveChannel)
        {
            Instance.RootState.SetOnMoveChannel(onMoveChannel);
        }
        public static void SetOnSnapshot(DelOnSnapshot onSnapshot)
        {
            Instance.RootState.SetOnSnapshot(onSnapshot);
        }
        public static void SetOnLogout(DelOnLogout onLogout)
        {
            Instance.RootState.SetOnLogout(onLogout);
        }

        public static void SetOnClientStateOk(DelOnClientStateOk onClientStateOk)
        {
            Instance.RootState.SetOnClientStateOk(onClientStateOk);
        }
        public static void SetOnMultiRequest(DelOnMultiRequest onMultiRequset)
        {
            Instance.RootState.SetOnMultiRequest(onMultiRequset);
        }
        public static void SetOnMultiSend(DelOnMultiSend onMultiSend)
        {
            Instance.RootState.SetOnMultiSend(onMultiSend);
        }        
        public static void SetOnPauseClientStateCheck(DelOnPauseClientStateCheck onClientStateCheck)
        {
            Instance.RootState.SetOnPauseClientStateCheck(onClientStateCheck);
        }

        public static void SetOnResumeClientStateCheck(DelOnResumeClientStateCheck onClientStateCheck)
        {
            Instance.RootState.SetOnResumeClientStateCheck(onClientStateCheck);
        }

        /// <summary>
        /// 클라이언트에게 운영자 킥아웃 알림 메시지를 보낸다.
        /// AdminKickoutNoti의 message를 보낸다.
        /// </summary>
        /// <param name="message">The message.</param>
        public static void SendAdminKickoutNoti(string message)
        {
            // Sent as a base notice with sequence number 0, a success code and the current session
            // ids.
            AdminKickoutNoti noti = new AdminKickoutNoti();
            noti.Message = message;

            Instance.SendBaseToClient(noti);
        }


        /// <summary>
        /// 클라이언트에게 오류 메시지 알림 메시지를 보낸다.
        /// Notice의 message를 보낸다.
        /// </summary>
        /// <param name="message">The message.</param>
        public static void SendNotice(string message)
        {
            Notice noti = new Notice();
            noti.Message = message;

            Instance.SendBaseToClient(noti);
        }

        public static void SendForceLeaveRoom(int roomId, Payload payload)
        {
            ForceLeaveRoomNoti noti = new ForceLeaveRoomNoti();
            noti.RoomId = roomId;
            // The payload is converted to the base payload list carried by the notice.
            noti.Payload.Add(PayloadHelper.ToBasePayloads(payload));

            Instance.SendBaseToClient(noti);
        }
        
        public static void SendForceLogout(Payload payload)
        {
            ForceLogoutNoti noti = new ForceLogoutNoti();
            noti.Payload.Add(PayloadHelper.ToBasePayloads(payload));

            Instance.SendBaseToClient(noti);
        }

        public static void SendMoveChannelNoti(string channelId, Payload payload)
        {
            MoveChannelNoti noti = new MoveChannelNoti();
            noti.ChannelId = channelId;
            noti.Payload.Add(PayloadHelper.ToBasePayloads(payload));

            Instance.SendBaseToClient(noti);
        }

        public static void SendClientStateCheck()
        {
            ClientStateCheck noti = new ClientStateCheck();
            Instance.SendBaseToClient(noti);
        }

        public static void SendMatchUserDone(bool success, ResultCodeMatchUserDone result, int roomId,  Payload payload)
        {
            MatchUserDone noti = new MatchUserDone();
            noti.Created = success;
            noti.RoomId = roomId;
            noti.Payload.Add(PayloadHelper.ToBasePayloads(payload));

            // The result enum is turned into a header error code through ToBaseErrorCode, while
            // success is written into the notice as its Created field.
            Instance.SendBaseToClient(noti, ToBaseErrorCode((int)result));
        }

        public static void SendMatchPartyStart(bool success, ResultCodeMatchPartyStart result, Payload payload)
        {
            Com.Privilix.Gameanvilcore.Protocol.MatchPartyStartResOrNoti noti = new Com.Privilix.Gameanvilcore.Protocol.MatchPartyStartResOrNoti();
            // A missing payload is replaced with an empty one before conversion here.
            if (payload == null)
                payload = new Payload();
            noti.Payload.Add(PayloadHelper.ToBasePayloads(payload));
            Instance.SendBaseToClient(noti, ToBaseErrorCode((int)result));
        }

        public static void SendMatchPartyCancel(bool success, ResultCodeMatchPartyCancel result)
        {
            Com.Privilix.Gameanvilcore.Protocol.MatchPartyCancelResOrNoti noti = new Com.Privilix.Gameanvilcore.Protocol.MatchPartyCancelResOrNoti();
            Instance.SendBaseToClient(noti, ToBaseErrorCode((int)result));
        }

        public static void SendMatchUserTimeout()
        {
            MatchUserTimeout noti = new MatchUserTimeout();
            Instance.SendBaseToClient(noti);
        }

        /// <summary>
        /// 강제 코넥션 종료 알림
        /// </summary>
        public static void SendForceCloseConnection(ResultCodeDisconnect result, Payload payload)
        {
            ForceCloseConnectionNoti noti = new ForceCloseConnectionNoti();
            noti.Payload.Add(PayloadHelper.ToBasePayloads(payload));
            // A connection-level notice, so its header does not carry the current serviceId and
            // subId.
            Instance.SendBaseToClientConnection(noti, ToBaseErrorCode((int)result));
        }

        public static void SendForceCloseSession(string serviceName, int subId, ResultCodeSessionClose result, Payload payload)
        {
            // The name must have been registered by Initialize (the empty name) or by
            // AddServiceId; an unknown name throws before anything is queued.
            if (Instance.serviceIds.ContainsKey(serviceName) == false)
            {
                throw new Exception("Invalid serviceName.");
            }
            ForceCloseSessionNoti noti = new ForceCloseSessionNoti();
            // The target service and sub id go in the notice body, while the header is built
            // without session ids.
            noti.ServiceId = Instance.serviceIds[serviceName];
            noti.SubId = subId;
            noti.Payload.Add(PayloadHelper.ToBasePayloads(payload));
            Instance.SendBaseToClientConnection(noti, ToBaseErrorCode((int)result));
        }

        /// <summary>
        /// The result code is reused as the base error code when the enum defines that number, and
        /// any other value becomes SystemError. For example, a result whose int has no ErrorCode
        /// member is sent as SystemError.
        /// </summary>
        internal static ErrorCode ToBaseErrorCode(int resultCode)
        {
            if (Enum.IsDefined(typeof(ErrorCode), resultCode) == true)
            {
                return (ErrorCode)resultCode;
            }
            return ErrorCode.SystemError;
        }
    }
}
