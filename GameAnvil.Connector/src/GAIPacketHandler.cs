/*
 * Declares the contracts for packet handlers: each reports the message id it handles and then
 * receives, requests, answers or sends packets. Request and Send overloads can take a TargetType,
 * and request and response calls carry an untyped callback delegate.
 */
namespace GameAnvil
{
    using Network;
    using Com.Privilix.Gameanvilcore.Protocol;

    internal interface IReceiveHandler
    {
        int GetReceiveMsgId();
        bool OnReceive(InternalPacket internalPacket);
    }

    internal interface IRequestHandler
    {
        int GetRequestMsgId();
        void Request(Packet packet, System.Delegate callback);
        void Request(TargetType targetType, Packet packet, System.Delegate callback);
    }

    internal interface IResponseHandler
    {
        int GetResponseMsgId();
        bool OnResponse(InternalPacket internalPacket, System.Delegate instantCallback);
    }

    internal interface ISendHandler
    {
        int GetSendMsgId();
        void Send(Packet packet);
        void Send(TargetType targetType, Packet packet);
    }
}
