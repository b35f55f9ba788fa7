/*
 * Keeps two callback tables and runs the matching callback for a received InternalPacket. One
 * table is keyed by protobuf MessageDescriptor and the other by the integer message id used for
 * custom messages. SetInternalCallback wraps a typed handler so that the body is parsed into that
 * message type before the handler runs. A parse failure is reported to the connector, and the
 * handler then gets an empty message. Both DoDispatch overloads look up, await and catch callback
 * exceptions, passing them to the connector's ReceiveException; a packet with no registered
 * callback is ignored without logging.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Com.Privilix.Gameanvil.Protocol;

using static Google.Protobuf.Reflection.FieldDescriptorProto.Types;

namespace GameAnvil.Internal
{
    /// <summary>
    /// 패킷을 수신(InboundEvent - InboundPacket())하면 Callback Map을 반환하는 클래스. Parser가 사용됨.
    /// GameAnvilConnector, GameAnvilUser가 이 클래스의 상속자.
    /// </summary>
    public class InternalPacketDispatcher
    {
        /// <summary>
        /// The constructor stores whatever it is given, including null, so every use below goes
        /// through ?.
        /// </summary>
        private GameAnvilConnector connector;

        /// <summary>
        /// Holds one callback per message type; registering the same type again replaces the
        /// earlier entry.
        /// </summary>
        internal readonly Dictionary<MessageDescriptor, Func<InternalPacket, Task>> packetReceiveCallback = new();
        /// <summary>
        /// Keyed by the raw message id taken from the packet header, which is what PacketManager
        /// passes for custom message ids.
        /// </summary>
        internal readonly Dictionary<int, Func<InternalPacket, Task>> customPacketReceiveCallback = new();
        internal InternalPacketDispatcher(GameAnvilConnector connector)
        {
            this.connector = connector;
        }

        protected void SetGameAnvilConnector(GameAnvilConnector gameAnvilConnector)
        {
            // Unlike the constructor, this setter rejects null.
            connector = gameAnvilConnector ?? throw new ArgumentNullException(nameof(gameAnvilConnector));
        }

        protected void SetInternalCallback<TProtoBuffer>(Func<ErrorCode, TProtoBuffer, Task> callback)
            where TProtoBuffer : class, IMessage, new()
        {
            // An instance is created only to obtain the type's descriptor, which is the dictionary
            // key.
            var descriptor = new TProtoBuffer().Descriptor;
            // Assigning through the indexer overwrites any existing callback for this descriptor.
            packetReceiveCallback[descriptor] = internalPacket =>
            {
                TProtoBuffer message;
                try {
                    message = internalPacket.ToProtoBufferMessage<TProtoBuffer>();
                }
                catch (Exception e) {
                    connector?.ReceiveException(e);
                    // After a parse failure the handler still runs once, with a
                    // default-constructed message and the packet's error code.
                    message = new TProtoBuffer();
                }

                // Exceptions thrown by the handler propagate to DoDispatch, which catches them.
                return callback.Invoke(internalPacket.ErrorCode, message);
            };
        }

        /// <summary>
        /// 지정한 <see cref="MessageDescriptor"/>에 대한 callback을 Map에서 삭제한다.
        /// </summary>
        /// <param name="descriptor"></param>
        public void RemoveMessageCallback(MessageDescriptor descriptor)
        {
            // Removing a descriptor that was never registered does nothing.
            packetReceiveCallback.Remove(descriptor);
        }

        /// <summary>
        /// 지정한 ProtoBuffer 메시지 타입에 대한 callback을 Map에서 삭제한다.
        /// </summary>
        public void RemoveMessageCallback<TProtoBuffer>() where TProtoBuffer : class, IMessage, new()
        {
            var message = new TProtoBuffer();
            RemoveMessageCallback(message.Descriptor);
        }

        /// <summary>
        /// 지정된 MessageId에 대하여 callback을 실행한다.
        /// </summary>
        /// <param name="msgId">Message Id</param>
        /// <param name="internalPacket">수신한 packet</param>
        internal async Task DoDispatch(int msgId, InternalPacket internalPacket)
        {
            // With no entry for msgId, the method returns without running anything.
            if (customPacketReceiveCallback.TryGetValue(msgId, out var callback)) {
                try {
                    await callback(internalPacket);
                }
                catch (Exception e) {
                    // The exception is logged and handed to the connector rather than rethrown, so
                    // the caller's receive loop keeps running.
                    GameAnvilLogger.Debug($"callback Exception {e}");
                    connector?.ReceiveException(e);
                }
            }
        }

        /// <summary>
        /// 지정된 <see cref="MessageDescriptor"/>에 대하여 callback을 실행한다.
        /// </summary>
        /// <param name="messageDescriptor">메시지의 descriptor</param>
        /// <param name="internalPacket">수신한 packet</param>
        internal async Task DoDispatch(MessageDescriptor messageDescriptor, InternalPacket internalPacket)
        {
            // Same lookup-and-catch flow as the custom-id overload, but uses the descriptor table
            // filled by SetInternalCallback.
            if (packetReceiveCallback.TryGetValue(messageDescriptor, out var callback)) {
                try {
                    await callback(internalPacket);
                }
                catch (Exception e) {
                    GameAnvilLogger.Debug($"callback Exception {e}");
                    connector?.ReceiveException(e);
                }
            }
        }
        
        protected void ClearPacketReceiveCallback()
        {
            // Only the descriptor table is cleared; custom message id callbacks remain.
            packetReceiveCallback.Clear();
        }
    }
}
