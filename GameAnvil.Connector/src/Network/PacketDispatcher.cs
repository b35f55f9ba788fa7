using System;
using System.Collections.Generic;
using GameAnvil.Internal;
using ResultCode = GameAnvil.Defines.ResultCode;

namespace GameAnvil.Network
{
    /// <summary>
    /// Hands a received packet to the command handler of its message id, or else to the listeners
    /// registered for that id and to the request's callback.
    /// </summary>
    internal class PacketDispatcher
    {
        private readonly Core core;
        private readonly CommandManager commandManager;

        /// <summary>
        /// Each listener is kept with the delegate it was made from, so it can be found and removed
        /// by that original.
        /// </summary>
        private readonly Dictionary<int, List<KeyValuePair<object, Action<ResultCode, InternalPacket>>>> listeners = new Dictionary<int, List<KeyValuePair<object, Action<ResultCode, InternalPacket>>>>();

        public PacketDispatcher(Core core, CommandManager commandManager)
        {
            this.core = core;
            this.commandManager = commandManager;
        }

        public void Dispatch(InternalPacket internalPacket, Delegate instantCallback)
        {
            CommandHandler commandHandler = commandManager.GetCommandHandlerByMsgId(internalPacket.MsgId);
            IResponseHandler responseHandler = commandHandler as IResponseHandler;
            IReceiveHandler receiveHandler = commandHandler as IReceiveHandler;

            bool isDispatched;
            // A handler taking both gets the packet as a response only when a callback waits for it.
            if (responseHandler != null && (instantCallback != null || receiveHandler == null))
            {
                isDispatched = responseHandler.OnResponse(internalPacket, instantCallback);
            }
            else if (receiveHandler != null)
            {
                isDispatched = receiveHandler.OnReceive(internalPacket);
            }
            else
            {
                // Any error code in the header reaches the listeners as SYSTEM_ERROR.
                ResultCode resultCode = internalPacket.GetHeaderErrorCode() == Com.Privilix.Gameanvilcore.Protocol.ErrorCode.Success ? ResultCode.SUCCESS : ResultCode.SYSTEM_ERROR;
                isDispatched = DispatchToListener(resultCode, internalPacket, instantCallback);
            }

            if (!isDispatched)
            {
                core.logger.Warn(string.Format("<< [{0}] There is no listener that dispatch this packet.", ProtocolManager.GetInstance().GetMessageName(internalPacket.MsgId)));
            }
        }

        /// <summary>
        /// A null packet (a timeout) reaches only the callback. Listeners are skipped when
        /// useArgumentDelegateOnly is set and a callback exists. Returns true if anything ran.
        /// </summary>
        public bool DispatchToListener(ResultCode resultCode, InternalPacket internalPacket, Delegate callback)
        {
            bool isDispatched = false;
            List<KeyValuePair<object, Action<ResultCode, InternalPacket>>> list;
            if (internalPacket != null && listeners.TryGetValue(internalPacket.MsgId, out list))
            {
                if (!core.config.useArgumentDelegateOnly || callback == null)
                {
                    // A copy, so a listener may add or remove listeners while it runs.
                    foreach (KeyValuePair<object, Action<ResultCode, InternalPacket>> listener in list.ToArray())
                    {
                        isDispatched = true;
                        listener.Value(resultCode, internalPacket);
                    }
                }
            }

            // Only the helpers' callbacks take this form; command callbacks go to their handlers.
            Action<ResultCode, InternalPacket> action = callback as Action<ResultCode, InternalPacket>;
            if (action != null)
            {
                isDispatched = true;
                action(resultCode, internalPacket);
            }

            return isDispatched;
        }

        /// <summary>
        /// Without an original, the listener itself is the key for ContainsListener and removal.
        /// </summary>
        public void AddListener(int msgId, Action<ResultCode, InternalPacket> listener, object original)
        {
            List<KeyValuePair<object, Action<ResultCode, InternalPacket>>> list;
            if (!listeners.TryGetValue(msgId, out list))
            {
                list = new List<KeyValuePair<object, Action<ResultCode, InternalPacket>>>();
                listeners.Add(msgId, list);
            }
            list.Add(new KeyValuePair<object, Action<ResultCode, InternalPacket>>(original ?? listener, listener));
        }

        public bool ContainsListener(int msgId)
        {
            return listeners.ContainsKey(msgId);
        }

        public bool ContainsListener(object original)
        {
            foreach (List<KeyValuePair<object, Action<ResultCode, InternalPacket>>> list in listeners.Values)
            {
                if (list.Exists(x => x.Key.Equals(original)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes every registration of the original under this id; the id goes when none is left.
        /// </summary>
        public void RemoveListenerWithKey(int msgId, object original)
        {
            List<KeyValuePair<object, Action<ResultCode, InternalPacket>>> list;
            if (!listeners.TryGetValue(msgId, out list))
            {
                return;
            }

            list.RemoveAll(x => x.Key.Equals(original));
            if (list.Count == 0)
            {
                listeners.Remove(msgId);
            }
        }

        public void RemoveAllListenersForMsgId(int msgId)
        {
            listeners.Remove(msgId);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }
    }
}
