using System;
using GameAnvil.Defines;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Core = GameAnvil.Internal.Core;

namespace GameAnvil
{
    class CommandManager
    {
        private readonly System.Collections.Generic.Dictionary<Type, CommandHandler> CommandHandlerByType = new System.Collections.Generic.Dictionary<Type, CommandHandler>();
        private readonly System.Collections.Generic.Dictionary<int, CommandHandler> CommandHandlerByMsgId = new System.Collections.Generic.Dictionary<int, CommandHandler>();

        public void AddCommandHandler<THandler>(THandler handler) where THandler : CommandHandler
        {
            // Dictionary.Add throws on a duplicate key, so registering two handlers of the same
            // concrete type fails.
            CommandHandlerByType.Add(handler.GetType(), handler);
            if (handler is IRequestHandler)
            {
                // A handler that is both a request and a send handler adds two ids; if they are
                // equal, Add throws.
                CommandHandlerByMsgId.Add((handler as IRequestHandler).GetRequestMsgId(), handler);
            }
            if (handler is ISendHandler)
            {
                CommandHandlerByMsgId.Add((handler as ISendHandler).GetSendMsgId(), handler);
            }

            // Response wins over receive: a handler implementing both is registered under its
            // response id only, so its receive id does not reach it.
            if (handler is IResponseHandler)
            {
                CommandHandlerByMsgId.Add((handler as IResponseHandler).GetResponseMsgId(), handler);
            }
            else if (handler is IReceiveHandler)
            {
                CommandHandlerByMsgId.Add((handler as IReceiveHandler).GetReceiveMsgId(), handler);
            }
        }

        public THandler GetCommandHandler<THandler>() where THandler : CommandHandler
        {
            CommandHandler handler;
            // A missing type leaves handler null, and the as cast then returns null instead of
            // throwing.
            CommandHandlerByType.TryGetValue(typeof(THandler), out handler);
            return handler as THandler;
        }

        public CommandHandler GetCommandHandlerByMsgId(int msgId)
        {
            CommandHandler handler;
            // Returns null when no handler is registered for the id.
            CommandHandlerByMsgId.TryGetValue(msgId, out handler);
            return handler;
        }

        public void RemoveAllHandler()
        {
            CommandHandlerByType.Clear();
            CommandHandlerByMsgId.Clear();
        }
        
    }
    
    static class IMessageHelper
    {
        internal static String GetMsgCmd(this IMessage message)
        {
            if (message != null)
            {
                // The command name is the CLR type name, not the protobuf full name.
                return message.GetType().Name;
            }

            // A null message yields an empty string rather than an exception.
            return String.Empty;
        }
        
        internal static String GetMsgCmd<T>() where T : IMessage
        {
            return typeof(T).Name;
        }

        public static Packet ToPacket(this IMessage message)
        {
            return new Packet(message);
        }
	}
    
    /// <summary>
    /// CommandHandler.OnError()에 대해서 참조한다
    /// 
    /// CommandHandler.OnError(errorCode)
    /// 요청/응답 중 오류가 발생하면 등록된 핸들러의 메소드를 호출한다.
    /// 각 요청들의 실패에 대해서 전달되는 resultCode가 다르기 때문에, 각 요청에 대한 오류 응답은 OnError()를 오버라이드 하는 핸들러에서 처리한다.
    /// OnError()를 호출하는 에러는 다음과 같다.
    /// 
    /// 1. ErrorCode.TIMEOUT -
    /// 콜백을 등록하고 Request한 패킷에 대한 Response를 받지 못하는 상태에서
    /// 서버 설정된 타임아웃 시간 이후까지 Response를 받지 못하면 Error.TIMEOUT이 발생하여
    /// CommandHandler.OnError(Error.TIMEOUT, callback)을 호출한다.
    /// 
    /// 2. ErrorCode.SYSTEM_ERROR -
    /// 서버로부터 정상 처리 중 오류가 발생했을 때 SYSTEM_ERROR가 내려와
    /// CommandHandler.OnError(Error.SYSTEM_ERROR)을 호출한다.
    /// 
    /// 3. ErrorCode.PARSE_ERROR -
    /// 서버로부터 메시지 포맷 파싱 중 오류가 발생하면 SYSTEM_ERROR가 발생하여
    /// CommandHandler.OnError(Error.PARSE_ERROR)을 호출한다.
    /// 대부분 TaskChannel에 이벤트 핸들링 중에 오류가 발생했을 때 자동으로 SYSTEM_ERROR를 발생시켜
    /// CommandHandler.OnError(Error.PARSE_ERROR)을 호출한다.
    /// </summary>
    abstract class CommandHandler
    {
        protected Core core;
        protected readonly Agent agent;

        protected CommandHandler(Core core, Agent agent)
        {
            this.core = core;
            this.agent = agent;
        }

        /// <summary>
        /// 에러가 발생하면 해당 오류를 핸들러에쪽으로 통지한다.
        /// CommandHandler의 구체적인 구현에서 IMessage 콜백에 대한 OnError()를 오버라이드 하여 별도의 처리를 한다.
        /// </summary>
        public virtual void OnError(ErrorCode errorCode, Delegate instantCallback)
        {
        }

        public T ToDefinesErrorCode<T>(Com.Privilix.Gameanvilcore.Protocol.ErrorCode errorCode) where T : struct, IComparable
        {
            // Casts by numeric value through object; this only works when T is an enum with the
            // same underlying type, otherwise the unboxing throws.
            return (T)((object)errorCode);
        }
        
        public T ToResultCode<T>(ErrorCode errorCode) where T : struct, IComparable
        {
            // Only three error codes are mapped explicitly; any other code is cast directly to T
            // and may throw if T differs from the boxed type.
            switch (errorCode)
            {
                case ErrorCode.TIMEOUT:
                    return (T)(object)ResultCode.TIMEOUT;
                case ErrorCode.SYSTEM_ERROR:
                    return (T)(object)ResultCode.SYSTEM_ERROR;
                case ErrorCode.PARSE_ERROR:
                    return (T)(object)ResultCode.PARSE_ERROR;
                default:
                    return (T)(object)errorCode;
            }
        }
    }
}
