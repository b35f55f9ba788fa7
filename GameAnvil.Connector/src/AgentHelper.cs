using System;
using System.Reflection;
using Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Network;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using ResultCode = GameAnvil.Defines.ResultCode;
using Core = GameAnvil.Internal.Core;

// ReSharper disable once CheckNamespace
namespace GameAnvil
{
    /// <summary>
    /// Protobuf Packet 객체 처리 기능 지원
    ///
    /// [GameAnvil MessageType - IMessage, bytes]
    /// Request(Agent, message, (Agent, ResultCode, message) -> { })                Request and handling a response message with a delegate
    /// Request<T>(Agent, message, (Agent, ResultCode, message) -> { })             Request and handling a response message using a generic delegate
    /// Send(Agent, message)                                                         Send message
    /// ----------------------------------------------------------------------------------------------------------------------------------------
    /// [GameAnvil MessageType - Gateway Session]
    /// SendToGatewaySession(Agent, message)                                         Send message to client gateway session
    /// RequestToGatewaySession(Agent, message)                                      Request and handling a response message to client gateway session
    /// RequestToGatewaySession(Agent, message, (Agent, ResultCode, message) -> { }) Request and handling a response message using a generic delegate to client gateway session
    /// ----------------------------------------------------------------------------------------------------------------------------------------
    /// [GameAnvil MessageType - Custom MessageType (deprecated)]
    /// AddListener(Agent, (Agent, ResultCode, message) -> { })            Register a listener for receive unknown type packets
    /// AddListener(Agent, (Agent, ResultCode, packet) -> { })             Register a listener for receive unknown type packets
    /// ContainsListener(Agent)                                            Identify a listener for receive unknown type packets
    /// ContainsListener(Agent, (Agent, ResultCode, packet) -> { })       Identify a listener for receive unknown type packets
    /// RemoveListener(Agent, delegate)                                    Remove a listener for receive unknown type packets
    /// ----------------------------------------------------------------------------------------------------------------------------------------
    /// [GameAnvil MessageType - Custom MessageType+Packet]
    /// Request(Agent, packet, (Agent, ResultCode, packet) -> { })                  Request and handling a response message with a delegate
    /// Send(Agent, packet)                                                         Send message
    /// ----------------------------------------------------------------------------------------------------------------------------------------
    /// [GameAnvil MessageType - Custom MessageType+Packet - Gateway Session]
    /// SendToGatewaySession(Agent, packet)                                         Send message to client gateway session
    /// RequestToGatewaySession(Agent, packet)                                      Request and handling a response message to client gateway session
    /// RequestToGatewaySession(Agent, packet (Agent, ResultCode, packet) -> { })   Request and handling a response message using a generic delegate to client gateway session
    /// </summary>
    public static class AgentHelper
    {
        private const String PropertyDescriptorKey = "Descriptor";
        #region [GameAnvil MessageType - IMessage, bytes]

        // Request

        /// <summary>
        /// GameAnvil MessageType을 가지는 Packet을 UserAgent에 요청
        /// </summary>
        public static void Request(this User.UserAgent agent, IMessage message)
        {
            // The user agent is checked before the packet is built; the message name is passed so
            // a failed check can report which message was refused.
            agent.CheckNotMatching("Request, messageName=" + message.Descriptor.Name);
            agent.Request(message.ToPacket());
        }

        // Send

        /// <summary>
        /// GameAnvil MessageType 가지는 Packet을 UserAgent에 전송
        /// </summary>
        public static void Send(this User.UserAgent agent, IMessage message)
        {
            agent.CheckNotMatching("Send, messageName=" + message.Descriptor.Name);
            agent.Send(message.ToPacket());
        }

        // Request

        /// <summary>
        /// GameAnvil MessageType 가지는 Packet을 ConnectionAgent에 요청
        /// </summary>
        public static void Request(this Connection.ConnectionAgent agent, IMessage message)
        {
            // Connection agent overloads check authentication instead of the user agent's check.
            agent.CheckAuthenticated("Request, messageName=" + message.Descriptor.Name);
            agent.Request(message.ToPacket());
        }

        // Send

        /// <summary>
        /// GameAnvil MessageType 가지는 Packet을 ConnectionAgent에 전송
        /// </summary>
        public static void Send(this Connection.ConnectionAgent agent, IMessage message)
        {
            agent.CheckAuthenticated("Send, messageName=" + message.Descriptor.Name);
            agent.Send(message.ToPacket());
        }

        // Request and Handling 

        /// <summary>
        /// GameAnvil MessageType 가지는 Packet을 UserAgent에 요청
        /// 요청 결과가 돌아오면 action에 설정된 이벤트 핸들러로 처리
        /// (GameAnvil MessageType을 가지는 message 포맷을 파싱 하여 event 핸들러에서 사용)
        /// </summary>
        public static void Request<T>(this User.UserAgent agent, IMessage message,
            Action<User.UserAgent, ResultCode, T> action) where T : class, IMessage
        {
            agent.CheckNotMatching("Request, messageName=" + message.Descriptor.Name);
            // The typed message is parsed only on SUCCESS; any other result code reaches the
            // action with a null message, so handlers must check resultCode before using it.
            agent.InternalRequest(message.ToPacket(), (Action<ResultCode, InternalPacket>)((ResultCode resultCode, InternalPacket internalPacket) => action(agent, resultCode, (ResultCode.SUCCESS == resultCode) ? internalPacket.getPacket().GetMessage<T>() : null)));
        }

        /// <summary>
        /// UserAgent에 packet을 요청
        /// 요청 결과가 돌아오면 action에 설정된 이벤트 핸들러로 처리
        /// (packet으로부터 GameAnvil MessageType을 가지는 message 포맷을 파싱 하여 event 핸들러에서 사용)
        /// </summary>
        public static void Request(this User.UserAgent agent, Packet packet, Action<User.UserAgent, ResultCode, Packet> action)
        {
            agent.CheckNotMatching(string.Format("Request, packet.messageName={0}", packet.GetMessageName()));
			// On a non-SUCCESS result the action receives a null packet rather than the failed
			// reply, so the result code is the only failure detail passed on.
			agent.InternalRequest(packet, (Action<ResultCode, InternalPacket>)((ResultCode resultCode, InternalPacket internalPacket) => action(agent, resultCode, (ResultCode.SUCCESS == resultCode) ? internalPacket.getPacket() : null)));
        }

        // Request and Handling

        /// <summary>
        /// GameAnvil MessageType 가지는 Packet을 ConnectionAgent에 요청
        /// 요청 결과가 돌아오면 action에 설정된 이벤트 핸들러로 처리
        /// (GameAnvil MessageType을 가지는 message 포맷을 파싱 하여 event 핸들러에서 사용)
        /// </summary>
        public static void Request<T>(this Connection.ConnectionAgent agent, IMessage message,
            Action<Connection.ConnectionAgent, ResultCode, T> action) where T : class, IMessage
        {
            agent.CheckAuthenticated("Request, messageName=" + message.Descriptor.Name);
            // Same rule as the UserAgent overload: the reply is parsed into T only on SUCCESS,
            // otherwise the action gets null.
            agent.InternalRequest(message.ToPacket(), (Action<ResultCode, InternalPacket>)((ResultCode resultCode, InternalPacket internalPacket) => action(agent, resultCode, (ResultCode.SUCCESS == resultCode) ? internalPacket.getPacket().GetMessage<T>() : null)));
        }

        /// <summary>
        /// ConnectionAgent에 packet을 요청
        /// 요청 결과가 돌아오면 action에 설정된 이벤트 핸들러로 처리
        /// (packet으로부터 GameAnvil MessageType을 가지는 message 포맷을 파싱 하여 event 핸들러에서 사용)
        /// </summary>
        public static void Request(this Connection.ConnectionAgent agent, Packet packet, Action<Connection.ConnectionAgent, ResultCode, Packet> action)
        {
            agent.CheckAuthenticated("Request, packet.messageName=" + packet.GetMessageName());
			agent.InternalRequest(packet, (Action<ResultCode, InternalPacket>)((ResultCode resultCode, InternalPacket internalPacket) => action(agent, resultCode, (ResultCode.SUCCESS == resultCode) ? internalPacket.getPacket() : null)));
        }

        #endregion

        #region [GameAnvil MessageType - IMessage, bytes - Gateway Session]

        /// <summary>
        /// Client GameAnvil MessageType를 가지는 Packet을 Gateway Session에 요청
        /// </summary>
        public static void RequestToGatewaySession(this User.UserAgent Agent, IMessage message)
        {
            // No callback is registered, so any reply from the gateway session is not routed back
            // through this helper.
            Agent.InternalRequest(TargetType.GatewaySession, message.ToPacket(), null);
        }
        
        /// <summary>
        /// Client GameAnvil MessageType을 가지는 Packet을 Gateway Session에 요청
        /// </summary>
        public static void RequestToGatewaySession(this User.UserAgent Agent, Packet packet)
        {
            Agent.InternalRequest(TargetType.GatewaySession, packet, null);
        }

        /// <summary>
        /// Client GameAnvil MessageType 가지는 Packet을 Gateway Session에 전송
        /// </summary>
        public static void SendToGatewaySession(this User.UserAgent Agent, IMessage message)
        {
            Agent.InternalSend(TargetType.GatewaySession, message.ToPacket());
        }

        /// <summary>
        /// Client GameAnvil MessageType 가지는 Packet을 Gateway Session에 전송
        /// </summary>
        public static void SendToGatewaySession(this User.UserAgent Agent, Packet packet)
        {
            Agent.InternalSend(TargetType.GatewaySession, packet);
        }

        // Request and Handling 

        /// <summary>
        /// Client GameAnvil MessageType 가지는 Packet을 Gateway Session에 요청
        /// 요청 결과가 돌아오면 action에 설정된 이벤트 핸들러로 처리
        /// (GameAnvil MessageType을 가지는 message 포맷을 파싱 하여 event 핸들러에서 사용)
        /// </summary>
        public static void RequestToGatewaySession<T>(this User.UserAgent agent, IMessage message,
            Action<User.UserAgent, ResultCode, T> action) where T : class, IMessage
        {
            // The gateway session path skips the agent state check used by the plain Request
            // overloads and goes straight to InternalRequest with an explicit target.
            agent.InternalRequest(TargetType.GatewaySession, message.ToPacket(),
                (Action<ResultCode, InternalPacket>)((ResultCode resultCode, InternalPacket internalPacket) => action(agent, resultCode, (ResultCode.SUCCESS == resultCode) ? internalPacket.getPacket().GetMessage<T>() : null)));
        }

        /// <summary>
        /// Client packet을 Gateway Session에 요청
        /// 요청 결과가 돌아오면 action에 설정된 이벤트 핸들러로 처리
        /// (packet으로부터 GameAnvil MessageType을 가지는 message 포맷을 파싱 하여 event 핸들러에서 사용)
        /// </summary>
        public static void RequestToGatewaySession(this User.UserAgent agent, Packet packet, Action<User.UserAgent, ResultCode, Packet> action)
        {
			agent.InternalRequest(TargetType.GatewaySession, packet, (Action<ResultCode, InternalPacket>)((ResultCode resultCode, InternalPacket internalPacket) => action(agent, resultCode, (ResultCode.SUCCESS == resultCode) ? internalPacket.getPacket() : null)));
        }

        #endregion

        #region [GameAnvil MessageType - IMessage, bytes - deprecated]
        
        private static MessageDescriptor GetDescriptor<T>() where T : IMessage
        {
            // Reads the static "Descriptor" property of the generated protobuf class by
            // reflection; T must be a generated message type, otherwise GetProperty returns null
            // and the call throws.
            return (MessageDescriptor)typeof(T)
                .GetProperty(PropertyDescriptorKey)
                .GetValue(null, null);
        }

        // Receive Handling

        /// <summary>
        /// GameAnvil MessageType IMessage가 정의된 unknown message 를 수신했을 때 사용하는 이벤트 핸들러 등록
        /// </summary>
        public static void AddListener<T>(this User.UserAgent agent, Action<User.UserAgent, ResultCode, T> listener) where T : class, IMessage
        {
            // A null listener is ignored, so nothing is registered and no error is raised.
            if (null == listener)
                return;

            // The user's listener is wrapped so the dispatcher can call it with the raw packet;
            // the original listener is also passed so it can later be found or removed by
            // reference.
            Action<ResultCode, InternalPacket> actionListener =
                (ResultCode resultCode, InternalPacket internalPacket) =>
                {
                    listener(agent, resultCode, (ResultCode.SUCCESS == resultCode) ? internalPacket.getPacket().GetMessage<T>() : null);
                };

            // default GameAnvil MsgType
            // Protobuf Message 특성인 static member variable 'Descriptor'을 리플랙션을 통해 참조해서 메시지 타입의 이름을 구하여, 메시지 타입-ID 매핑으로 구한 메시지 ID를 key 로 사용
            MessageDescriptor descriptor = GetDescriptor<T>();

            // The dispatcher key is the message id mapped from the descriptor, so every listener
            // for the same message type shares one key.
            agent.packetDispatcher.AddListener(ProtocolManager.GetInstance().GetMsgId(descriptor), actionListener, listener);
        }

        /// <summary>
        /// 서버로부터 custom GameAnvil MessageType을 가지는 Packet을 수신하는 경우, 등록된 listener로 패킷을 전송
        /// </summary>
        public static void AddListener(this User.UserAgent agent, int customMsgId, Action<User.UserAgent, ResultCode, Packet> listener)
        {
            if (null == listener)
                return;

            Action<ResultCode, InternalPacket> actionListener =
                (ResultCode resultCode, InternalPacket internalPacket) =>
                {
                    listener(agent, resultCode, (ResultCode.SUCCESS == resultCode) ? internalPacket.getPacket() : null);
                };

            // Custom message ids are translated through the protocol manager before use as keys,
            // so the same id must be used for add, contains and remove.
            agent.packetDispatcher.AddListener(ProtocolManager.GetInstance().GetMsgIdWithCustomMsgId(customMsgId), actionListener, listener);
        }

        /// <summary>
        /// packet listener가 존재하는지 확인
        /// </summary>
        public static bool ContainsListener<T>(this User.UserAgent agent) where T : IMessage
        {
            MessageDescriptor descriptor = GetDescriptor<T>();
            return agent.packetDispatcher.ContainsListener(ProtocolManager.GetInstance().GetMsgId(descriptor));
        }

        /// <summary>
        /// packet listener가 존재하는지 확인
        /// </summary>
        public static bool ContainsListener<T>(this User.UserAgent agent, Action<User.UserAgent, ResultCode, T> listener) where T : IMessage
        {
            // 핸들러 타입을 통해 확인
            return agent.packetDispatcher.ContainsListener((object)listener);
        }

        /// <summary>
        /// packet listener가 존재하는지 확인
        /// </summary>
        public static bool ContainsListener(this User.UserAgent agent, int customMsgId)
        {
            return agent.packetDispatcher.ContainsListener(ProtocolManager.GetInstance().GetMsgIdWithCustomMsgId(customMsgId));
        }

        /// <summary>
        /// packet listener가 존재하는지 확인
        /// </summary>
        public static bool ContainsListener(this User.UserAgent agent, Action<User.UserAgent, ResultCode, Packet> listener)
        {
            // 핸들러 타입을 통해 확인
            return agent.packetDispatcher.ContainsListener((object)listener);
        }

        /// <summary>
        /// GameAnvil MessageType IMessage가 정의된 unknown message 를 remove
        /// </summary>
        public static void RemoveListener<T>(this User.UserAgent agent, Action<User.UserAgent, ResultCode, T> listener) where T : IMessage
        {
            // default GameAnvil MsgType
            // Protobuf Message 특성인 static member variable 'Descriptor'을 리플랙션을 통해 참조해서 메시지 타입의 이름을 구하여, 메시지 타입-ID 매핑으로 구한 메시지 ID를 key 로 사용
            MessageDescriptor descriptor = GetDescriptor<T>();
            // Removal matches by the original listener, not the wrapper created in AddListener.
            agent.packetDispatcher.RemoveListenerWithKey(ProtocolManager.GetInstance().GetMsgId(descriptor), listener);
        }

        /// <summary>
        /// 서버로부터 custom GameAnvil MessageType을 가지는 Packet을 수신하는 경우, 등록된 listener를 remove
        /// </summary>
        public static void RemoveListener(this User.UserAgent agent, int customMsgId, Action<User.UserAgent, ResultCode, Packet> listener)
        {
            agent.packetDispatcher.RemoveListenerWithKey(ProtocolManager.GetInstance().GetMsgIdWithCustomMsgId(customMsgId), listener);
        }

        /// <summary>
        /// 등록된 모든 packet listener들을 제거
        /// </summary>
        public static void RemoveAllListenersForMsg<T>(this User.UserAgent agent) where T : IMessage
        {
            MessageDescriptor descriptor = GetDescriptor<T>();
            // Removes every listener under this message id, including ones added by other callers.
            agent.packetDispatcher.RemoveAllListenersForMsgId(ProtocolManager.GetInstance().GetMsgId(descriptor));
        }

        /// <summary>
        /// 등록된 모든 packet listener들을 제거
        /// </summary>
        public static void RemoveAllListenersForCustomMsg(this User.UserAgent agent, int customMsgId)
        {
            agent.packetDispatcher.RemoveAllListenersForMsgId(ProtocolManager.GetInstance().GetMsgIdWithCustomMsgId(customMsgId));
        }

        #region [ServerEntityPacket AddListener]
        
        /// <summary>
        /// GameAnvil MessageType IMessage가 정의된 unknown message 를 수신했을 때 사용하는 이벤트 핸들러 등록
        /// </summary>
        public static void AddListener<T>(this Connection.ConnectionAgent agent, Action<Connection.ConnectionAgent, ResultCode, T> listener) where T : class, IMessage
        {
            if (null == listener)
                return;

            Action<ResultCode, InternalPacket> actionListener =
                (ResultCode resultCode, InternalPacket internalPacket) =>
                {
                    listener(agent, resultCode, (ResultCode.SUCCESS == resultCode) ? internalPacket.getPacket().GetMessage<T>() : null);
                };

            // Protobuf Message 특성인 static member variable 'Descriptor'을 리플랙션을 통해 참조해서 메시지 타입의 이름을 구하여, 메시지 타입-ID 매핑으로 구한 메시지 ID를 key 로 사용
            MessageDescriptor descriptor = GetDescriptor<T>();

            agent.packetDispatcher.AddListener(ProtocolManager.GetInstance().GetMsgId(descriptor), actionListener, listener);
        }

        /// <summary>
        /// GameAnvil MessageType IMessage가 정의된 unknown message 를 수신했을 때 사용하는 이벤트 핸들러 등록
        /// </summary>
        internal static void AddListener<T>(this Connection.ConnectionAgent agent, Action<ResultCode,InternalPacket> listener) where T : IMessage
        {
            if (null == listener)
                return;

            // Protobuf Message 특성인 static member variable 'Descriptor'을 리플랙션을 통해 참조해서 메시지 타입의 이름을 구하여, 메시지 타입-ID 매핑으로 구한 메시지 ID를 key 로 사용
            MessageDescriptor descriptor = GetDescriptor<T>();

            // Internal overload: the raw packet handler is registered with no original listener,
            // so it cannot be matched by ContainsListener(object) or RemoveListenerWithKey with a
            // user delegate.
            agent.packetDispatcher.AddListener(ProtocolManager.GetInstance().GetMsgId(descriptor), listener, null);
        }
        
        /// <summary>
        /// 서버로부터 custom GameAnvil MessageType을 가지는 Packet을 수신하는 경우, 등록된 listener로 패킷을 전송
        /// </summary>
        public static void AddListener(this Connection.ConnectionAgent agent, int customMsgId, Action<Connection.ConnectionAgent, ResultCode, Packet> listener)
        {
            if (null == listener)
                return;

            Action<ResultCode, InternalPacket> actionListener =
                (ResultCode resultCode, InternalPacket p) =>
                {
					// Unlike the other listener wrappers, this one passes the packet even when the
					// result code is not SUCCESS.
					listener(agent, resultCode, p.getPacket());
                };

            agent.packetDispatcher.AddListener(ProtocolManager.GetInstance().GetMsgIdWithCustomMsgId(customMsgId), actionListener, listener);
        }

        /// <summary>
        /// packet listener가 존재하는지 확인
        /// </summary>
        public static bool ContainsListener<T>(this Connection.ConnectionAgent agent) where T : IMessage
        {
            MessageDescriptor descriptor = GetDescriptor<T>();
            return agent.packetDispatcher.ContainsListener(ProtocolManager.GetInstance().GetMsgId(descriptor));
        }

        /// <summary>
        /// packet listener가 존재하는지 확인
        /// </summary>
        public static bool ContainsListener<T>(this Connection.ConnectionAgent agent, Action<Connection.ConnectionAgent, ResultCode, T> listener) where T : IMessage
        {
            MessageDescriptor descriptor = GetDescriptor<T>();

            // 핸들러 타입을 통해 확인
            return agent.packetDispatcher.ContainsListener(ProtocolManager.GetInstance().GetMsgId(descriptor)) && agent.packetDispatcher.ContainsListener((object)listener);
        }

        /// <summary>
        /// packet listener가 존재하는지 확인
        /// </summary>
        public static bool ContainsListener(this Connection.ConnectionAgent agent, int customMsgId)
        {
            return agent.packetDispatcher.ContainsListener(ProtocolManager.GetInstance().GetMsgIdWithCustomMsgId(customMsgId));
        }

        /// <summary>
        /// packet listener가 존재하는지 확인
        /// </summary>
        public static bool ContainsListener(this Connection.ConnectionAgent agent, int customMsgId, Action<Connection.ConnectionAgent, ResultCode, Packet> listener)
        {
            // Both the custom id key and the listener must be present for this to return true.
            return agent.packetDispatcher.ContainsListener(ProtocolManager.GetInstance().GetMsgIdWithCustomMsgId(customMsgId)) && agent.packetDispatcher.ContainsListener((object)listener);
        }

        /// <summary>
        /// GameAnvil MessageType IMessage가 정의된 unknown message 를 remove
        /// </summary>
        public static void RemoveListener<T>(this Connection.ConnectionAgent agent, Action<Connection.ConnectionAgent, ResultCode, T> listener) where T : IMessage
        {
            MessageDescriptor descriptor = GetDescriptor<T>();
            agent.packetDispatcher.RemoveListenerWithKey(ProtocolManager.GetInstance().GetMsgId(descriptor), listener);
        }

        /// <summary>
        /// 서버로부터 custom GameAnvil MessageType을 가지는 Packet을 수신하는 경우, 등록된 listener를 remove
        /// </summary>
        public static void RemoveListener(this Connection.ConnectionAgent agent, int customMsgId, Action<Connection.ConnectionAgent, ResultCode, Packet> listener)
        {
            agent.packetDispatcher.RemoveListenerWithKey(ProtocolManager.GetInstance().GetMsgIdWithCustomMsgId(customMsgId), listener);
        }

        /// <summary>
        /// 등록된 모든 packet listener들을 제거
        /// </summary>
        public static void RemoveAllListenersForMsg<T>(this Connection.ConnectionAgent agent) where T : IMessage
        {
            MessageDescriptor descriptor = GetDescriptor<T>();
            agent.packetDispatcher.RemoveAllListenersForMsgId(ProtocolManager.GetInstance().GetMsgId(descriptor));
        }

        /// <summary>
        /// 등록된 모든 packet listener들을 제거
        /// </summary>
        public static void RemoveAllListenersForCustomMsg(this Connection.ConnectionAgent agent, int customMsgId)
        {
            agent.packetDispatcher.RemoveAllListenersForMsgId(ProtocolManager.GetInstance().GetMsgIdWithCustomMsgId(customMsgId));
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Request 결과로 돌아오는 메시지(resMsg)에 대한 수신 핸들러
    /// 특정 Request에 대해서 Response 메시지 타입이 여러 종류이고,
	/// 해당 Response들을 받는 Response핸들러들에서 Send 동기로 공통된 작업을 해줘야 하는 경우 이 핸들러를 상속하여 구현
    /// 
    /// IReceiveMsgProcess
    /// IReceiveMsgProcess.OnReceive()을 상속받아서 수신 패킷 처리 로직 구현
	/// 
	/// IResponseHandler
    /// IResponseHandler.OnReceive()을 상속받아서 수신 패킷 처리 로직 구현
    /// </summary>
    abstract class RequestResponseReceiveHandler<Req, ResOrRcv> : RequestResponseHandler<Req, ResOrRcv>, IReceiveHandler
        where Req : IMessage
        where ResOrRcv : IMessage
    {
        #region [IReceiveHandler]

        /// <summary>
        /// Return value of the receive handler is decided by the subclass.
        /// </summary>
        public abstract bool OnReceive(InternalPacket internalPacket);
        
        protected RequestResponseReceiveHandler(Core core, Agent agent)
            : base(core, agent)
        {
        }

        #region [IReceiveMsgIDProvider]

        /// <summary>
        /// Response Message ID 공급자 구현
        /// </summary>
        public int GetReceiveMsgId()
        {
            // The receive id comes from the response type, so this handler is looked up by the
            // reply message id.
            return ProtocolManager.GetInstance().GetMsgId<ResOrRcv>();
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// 단방향 Send 메시지에 대한 송신 핸들러
	/// 
    /// ISendMsgIDProvider
    /// ISendMsgIDProvider.GetSendMsgId() 구현해서 송신 메시지 Message ID 선언
    /// ISendMsgIDProvider.Send() 구현해서 그대로 송신
    /// </summary>
    abstract class SendHandler<Snd> : CommandHandler, ISendHandler
        where Snd : IMessage
    {
        protected SendHandler(Core core, Agent agent)
            : base(core, agent)
        {
        }

        #region [ISendMsgIDProvider]

        /// <summary>
        /// Send Message ID 공급자 구현
        /// </summary>
        public int GetSendMsgId()
        {
            // The send id is taken from the Snd type parameter, not from the packet passed to
            // Send.
            return ProtocolManager.GetInstance().GetMsgId<Snd>();
        }

        /// <summary>
        /// 메세지 전송 함수
        /// </summary>
        public void Send(Packet packet)
        {
            agent.Send(packet);
        }

        public void Send(TargetType targetType, Packet packet)
        {
            agent.InternalSend(targetType, packet);
        }

        #endregion
    }

    /// <summary>
    /// Request 메시지에 대한 송신 핸들러
	/// 
    /// IRequestHandler
    /// IRequestHandler.GetRequestMsgId() 구현해서 송신 메시지 Message ID 선언
    /// IRequestHandler.Request() 구현해서 그대로 송신 후 콜백 등록
    /// </summary>
    abstract class RequestHandler<Req> : CommandHandler, IRequestHandler
        where Req : IMessage
    {
        protected RequestHandler(Core core, Agent agent)
            : base(core, agent)
        {
        }

        #region [IRequestHandler]

        /// <summary>
        /// Request Message ID 공급자 구현
        /// </summary>
        public int GetRequestMsgId()
        {
            // The request id is taken from Req, so one handler class serves one request message
            // type.
            return ProtocolManager.GetInstance().GetMsgId<Req>();
        }

        /// <summary>
        /// 메세지 요청 함수
        /// </summary>
        public void Request(Packet packet, Delegate callback)
        {
            // The callback is handed to the agent unchanged; its delegate type is not checked
            // here.
            agent.InternalRequest(packet, callback);
        }

        public void Request(TargetType targetType, Packet packet, Delegate callback)
        {
            agent.InternalRequest(targetType, packet, callback);
        }

        #endregion
    }
    
    /// <summary>
    ///  단방향 Receive 메시지에 대한 수신 핸들러
	/// 
    /// IReceiveMsgIDProvider
    /// IReceiveMsgIDProvider.GetReceiveMsgId() 구현해서 수신 메시지 ID 선언
    /// IReceiveMsgProcess.OnReceive() 상속받아서 수신 패킷 처리 로직 구현
    /// </summary>
    abstract class ReceiveHandler<Rcv> : CommandHandler, IReceiveHandler
        where Rcv : IMessage
    {
        #region [IReceiveHandler]

        public abstract bool OnReceive(InternalPacket internalPacket);
        
        protected ReceiveHandler(Core core, Agent agent)
            : base(core, agent)
        {
        }

        #region [IReceiveMsgProcess, IReceiveMsgIDProvider]

        /// <summary>
        /// Receive Message ID 공급자 구현
        /// </summary>
        public int GetReceiveMsgId()
        {
            // Receive id comes from Rcv; it must be distinct from ids already mapped in the
            // command manager.
            return ProtocolManager.GetInstance().GetMsgId<Rcv>();
        }

        #endregion

        #endregion
    }
    
    /// <summary>
    /// 단방향 Send 메시지에 대한 송신 핸들러
    /// 서버로부터 단방향 Unknown 메시지를 수신하는 경우, 등록된 listener로 패킷을 전송
    /// 
    /// IReceiveMsgProcess, IReceiveMsgIDProvider
    /// IReceiveMsgIDProvider.GetReceiveMsgId() 구현해서 수신 메시지 ID 선언
    /// IReceiveMsgProcess.OnReceive() 상속받아서 수신 패킷 처리 로직 구현
    /// 
    /// ISendMsgIDProvider
    /// ISendMsgIDProvider.GetSendMsgId() 구현해서 송신 메시지 Message ID 선언
    /// ISendMsgIDProvider.Send() 구현해서 그대로 송신
    /// </summary>
    abstract class SendReceiveHandler<Snd, Rcv> : SendHandler<Snd>, IReceiveHandler
        where Snd : IMessage
        where Rcv : IMessage
    {
        #region [IReceiveHandler]

        public abstract bool OnReceive(InternalPacket internalPacket);
        
        protected SendReceiveHandler(Core core, Agent agent)
            : base(core, agent)
        {
        }

        #region [IReceiveMsgProcess, IReceiveMsgIDProvider]

        /// <summary>
        /// Receive Message ID 공급자 구현
        /// </summary>
        public int GetReceiveMsgId()
        {
            return ProtocolManager.GetInstance().GetMsgId<Rcv>();
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Request 메시지에 대한 송신 핸들러
    /// Request 결과로 돌아오는 메시지(resMsg)에 대한 수신 핸들러
	/// 
    /// IRequestHandler
    /// IRequestHandler.GetRequestMsgId() 구현해서 송신 메시지 Message ID 선언
    /// IRequestHandler.Request() 구현해서 그대로 송신 후 콜백 등록
    /// 
    /// IReceiveMsgProcess, IReceiveMsgIDProvider
    /// IReceiveMsgIDProvider.GetReceiveMsgId() 구현해서 수신 메시지 ID 선언
	/// 
	/// IResponseHandler
    /// IResponseHandler.OnReceive()을 상속받아서 수신 패킷 처리 로직 구현
    /// </summary>
    abstract class RequestResponseHandler<Req, Res> : RequestHandler<Req>, IResponseHandler
        where Req : IMessage
        where Res : IMessage
    {
        #region [IResponseHandler]

        public abstract bool OnResponse(InternalPacket internalPacket, Delegate instantCallback);
        
        protected RequestResponseHandler(Core core, Agent agent)
            : base(core, agent)
        {
        }

        #region [IReceiveMsgProcess, IReceiveMsgIDProvider]

        /// <summary>
        /// Response Message ID 공급자 구현
        /// </summary>
        public int GetResponseMsgId()
        {
            // The response id is mapped from Res and, in CommandManager, takes priority over the
            // receive id.
            return ProtocolManager.GetInstance().GetMsgId<Res>();
        }

        #endregion

        #endregion
    }
}
