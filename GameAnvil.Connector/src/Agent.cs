/*
 * Holds the identity of one connection session (account id, service name, sub id and user id) and
 * moves packets between callers and the network layer. Outgoing requests and sends stamp each
 * packet with the service id, looked up through the core's agent manager, and with the current sub
 * id, then pass it to the packet manager. Packet lists are sorted and merged into one packet
 * first. Incoming packets must pass a login check before reaching the packet manager, and errors
 * are routed to the command handler registered for the failing message id.
 */
namespace GameAnvil
{

    using Com.Privilix.Gameanvilcore.Protocol;
    using GameAnvil.Defines;
    using ErrorCode = GameAnvil.Defines.ErrorCode;
    using GameAnvil.Exceptions;
    using GameAnvil.Internal;
    using GameAnvil.Network;
    using System;
    using System.Collections.Generic;

    public abstract class Agent
    {
        internal readonly PacketManager packetManager;
        internal readonly PacketDispatcher packetDispatcher;
        private readonly CommandManager commandManager;

        private string accountId = string.Empty;
        private string serviceName;
        private int subId;
        private int userId;

        internal readonly Core core;

        /// <summary>
        /// Valid sub ids run from 1 to 127 inclusive, so the default of 0 is never accepted by
        /// SetSubId.
        /// </summary>
        private const int MaxSubId = 127;

        internal Agent(Core core)
        {
            this.core = core;
            this.commandManager = new CommandManager();

            // The order matters: the dispatcher needs the command manager, and the packet manager
            // needs the dispatcher.
            this.packetDispatcher = new PacketDispatcher(this.core, this.commandManager);
            this.packetManager = new PacketManager(this.core, this.packetDispatcher);
        }

        internal void SetAccountId(string accountId)
        {
            this.accountId = accountId;
        }

        internal void SetServiceName(string serviceName)
        {
            this.serviceName = serviceName;
        }

        internal void SetServiceName(int serviceId)
        {
            this.serviceName = this.core.agentManager.GetServiceName(serviceId);
        }

        public string GetServiceName()
        {
            return this.serviceName;
        }

        internal void SetSubId(int subId)
        {
            // For example, 1 and 127 are stored, while 0 and 128 throw and leave the previous
            // subId unchanged.
            if (subId <= 0 || subId > Agent.MaxSubId)
            {
                throw new InvalidSubId(string.Format("Invalid subId. subId must be greater than 0 and less than or equal to {0}.", MaxSubId));
            }

            this.subId = subId;
        }

        public string GetAccountId()
        {
            return this.accountId;
        }

        internal int GetServiceId()
        {
            // The id is resolved from the current service name on every call, so a later
            // SetServiceName affects the next packet sent.
            return this.core.agentManager.GetServiceId(GetServiceName());
        }

        public int GetSubId()
        {
            return this.subId;
        }

        public int GetUserId()
        {
            return this.userId;
        }

        internal void SetUserId(int userId)
        {
            this.userId = userId;
        }

        internal void RemoveAllMessageListeners()
        {
            this.packetDispatcher.RemoveAllListeners();
        }

        internal void RemoveAllCommandListeners()
        {
            this.commandManager.RemoveAllHandler();
        }

        /**
          * Add a CommandHandler to handle a specific command.
          *
          * @param handler CommandHandler to be registered
          */
        internal void AddCommandHandler<THandler> (THandler handler) where THandler : CommandHandler
        {
            this.commandManager.AddCommandHandler<THandler>(handler);
        }

        /**
          * Returns a registered CommandHandler of the given type.
          *
          * @return The CommandHandler instance currently registered for the type
          */
        internal THandler GetCommandHandler<THandler>() where  THandler : CommandHandler
        {
            return this.commandManager.GetCommandHandler<THandler>();
        }

        /**
          * Send a packet to the specific server and receive response.
          *
          * @param packet Packet to send
          */
        public virtual void Request(Packet packet)
        {
            // No callback is passed here.
            this.InternalRequest(packet, null);
        }

        internal void InternalRequest(Packet packet, Delegate callback)
        {
            // User traffic goes to the game user, whatever the service name.
            var targetType = TargetType.GameUser;
            this.InternalRequest(targetType, packet, callback);
        }

        internal void InternalRequest(TargetType targetType, Packet packet, Delegate callback)
        {
            // Both fields are written on every call, so a reused packet always carries the agent's
            // current service and sub id.
            packet.SetServiceId(GetServiceId());
            packet.SetSubId(this.subId);

            this.packetManager.Request(targetType, packet, callback);
        }

        /**
          * Send packets to the specific server and receive responses.
          *
          * @param packetList List of packets to send
          */
        public virtual void Request(List<Packet> packetList)
        {
            // Sort reorders the caller's list in place, using the packets' own comparison, before
            // they are merged into one packet.
            packetList.Sort();
            var packet = PacketHelper.ToPacket(packetList);

            this.InternalRequest(packet, null);
        }

        /**
          * Send a packet to the specific server.
          *
          * @param packet Packet to send
          */
        public virtual void Send(Packet packet)
        {
            var targetType = TargetType.GameUser;
            this.InternalSend(targetType, packet);
        }

        internal void InternalSend(TargetType targetType, Packet packet)
        {
            packet.SetServiceId(GetServiceId());
            packet.SetSubId(this.subId);

            // Ping packets are logged only when ping-pong logging is enabled. Every other packet
            // is logged at debug level.
            if (this.core.logger.enablePingPongLogs || !ProtocolManager.GetInstance().IsMessage(packet, Ping.Descriptor))
            {
                this.core.logger.Debug(string.Format(">> [{0}] Agent send packet to server.", ProtocolManager.GetInstance().GetMessageName(packet)));
            }

            this.packetManager.Send(targetType, packet);
        }

        /**
          * Send packets to the specific server.
          *
          * @param packetList List of packets to send
          */
        public virtual void Send(List<Packet> packetList)
        {
            packetList.Sort();
            var packet = PacketHelper.ToPacket(packetList);

            // Unlike Request(List), this goes through the virtual Send(Packet), so a subclass
            // override of Send(Packet) also handles merged lists.
            this.Send(packet);
        }

        internal void Receive(InternalPacket internalPacket)
        {
            // Only user agents are checked. Until such an agent is logged in, every packet except
            // LoginRes is dropped with a warning. Other agents always pass through.
            if (this.core.agentManager.IsUserAgent(this) &&
                !this.core.agentManager.IsLoggedIn(this) &&
                !ProtocolManager.GetInstance().IsMessage(internalPacket.getPacket(), LoginRes.Descriptor))
            {
                this.core.logger.Warn(string.Format("<< [{0}] User agent is not logged in. Received packet will be ignored.", ProtocolManager.GetInstance().GetMessageName(internalPacket.getPacket())));
                return;
            }

            this.packetManager.Receive(internalPacket);
        }

        internal void OnError(int msgId, ErrorCode errorCode, Delegate instantCallback)
        {
            // The handler is chosen by message id. If none is registered, the error is only
            // logged, and instantCallback is never invoked.
            var commandHandler = this.commandManager.GetCommandHandlerByMsgId(msgId);
            if (commandHandler != null)
            {
                commandHandler.OnError(errorCode, instantCallback);
                return;
            }

            this.core.logger.Error(string.Format("No CommandHandler for msgId {0}({1}). error is ignored.", msgId, ProtocolManager.GetInstance().GetMessageName(msgId)));
        }

        /// <summary>
        /// Each subclass decides how to report an error tied to a command name rather than a
        /// message id.
        /// </summary>
        internal abstract void OnCustomError(string command, ErrorCode errorCode);
    }
}
