/*
 * Communicator owns the connector's socket and turns socket callbacks into queued work that is
 * handled on the thread calling Update. The callbacks onError, onConnect, onDisconnect and Receive
 * only queue exceptions or packets, or hand off a socket close. Update then runs the packet
 * managers' send step, passes queued packets through EventTrigger to an agent, logs and acts on
 * queued errors, runs packet-manager timeouts and sends pings. An idle-receive deadline closes the
 * socket when no data arrives in time; it can be paused, and the paused span is added back on
 * resume. Both Connect overloads first close the old socket with callbacks suppressed.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading;
using Com.Privilix.Gameanvilcore.Protocol;
using Google.Protobuf;
using GameAnvil.Defines;
using GameAnvil.Network;
using GameAnvil.Socket;

namespace GameAnvil.Internal
{
    internal class Communicator
    {
        private InternalPacketParser internalPacketParser = new InternalPacketParser();
        /// <summary>
        /// A thread-safe queue, so onError can add exceptions while DispatchError drains them
        /// during Update.
        /// </summary>
        private readonly ConcurrentQueue<Exception> exceptionQueue = new ConcurrentQueue<Exception>();
        internal Socket.Socket socket;
        private bool isConnecting = false;
        private bool isForceDisconnect = false;
        /// <summary>
        /// While true, the socket callbacks return early; onConnect still clears isConnecting, and
        /// Receive still refreshes the deadline.
        /// </summary>
        private bool ignoreSocketCallback = false;

        /// <summary>
        /// Unix seconds when the pause began; 0 means not paused.
        /// </summary>
        private long packetTimeoutPausedTime = 0;
        /// <summary>
        /// Deadline in Unix seconds. 0 means no deadline is armed, which is the state after Close
        /// and before the first Receive.
        /// </summary>
        private long packetTimeout = 0;

        /// <summary>
        /// if noTimeout is true, You can not use session alive, session timeout
        /// </summary>
        private bool noTimeout = false;

        /// <summary>
        /// Starts at 0, so the first Update after authentication pings at once whenever the
        /// interval is positive.
        /// </summary>
        private long PingSendTime = 0;

        private readonly Core core;

        internal readonly EventProcedure EventTrigger = new EventProcedure();

        public Communicator(Core core)
        {
            this.core = core;
            // Received packets pass through EventTrigger, where a recorder can observe them and a
            // player can inject them.
            EventTrigger.ReceivePacket += ReceivePacket;
            // Turns sending on or off for every registered packet manager.
            EventTrigger.SetPacketManagerSendEnable = (enable) => ForeachPacketManagers((packetManager) => { packetManager.SetSendEnable(enable); });
        }
        
        public void Init()
        {
            Reset();
        }

        private void Reset()
        {
            // The previous socket is replaced, not closed here; Clear calls Close before Reset.
            socket = new Socket.Socket(core.connector);

            FlushNetworkQueue();
        }

        public void Connect(int connectSeq, string ip, int port)
        {
            // Suppresses the old connection's callbacks so its teardown is not reported, then
            // marks connecting so an early disconnect becomes a failed connect.
            CloseWithoutCallback();
            SetConnecting(true);

            socket.Connect(connectSeq, ip, port, core.connector);
        }

        /// <summary>
        /// The parameter hides the field, so this.socket is the wrapper and socket is the ISocket
        /// handed to it.
        /// </summary>
        public void Connect(int connectSeq, string ip, int port, ISocket socket)
        {
            CloseWithoutCallback();
            SetConnecting(true);

            this.socket.Connect(connectSeq, ip, port, socket);
        }

        public bool IsConnected()
        {
            return socket != null && socket.IsConnected();
        }

        public void SetConnecting(bool value)
        {
            isConnecting = value;
        }

        public bool IsConnecting()
        {
            return isConnecting;
        }

        public void SetForceDisconnect(bool value)
        {
            isForceDisconnect = value;
        }

        public bool IsForceDisconnect()
        {
            return isForceDisconnect;
        }

        public void Send(byte[] buffer)
        {
            socket.Send(buffer);
        }

        public void onError(Exception e)
        {
            if (ignoreSocketCallback)
                return;

            exceptionQueue.Enqueue(e);
        }
        
        public void onConnect(int connectSeq)
        {
            // Cleared before the ignore check so a suppressed connect does not leave the flag set.
            SetConnecting(false);
            
            if (ignoreSocketCallback)
                return;

            // Builds a synthetic packet carrying the real socket state, tagged with the connection
            // service id and the connect sequence. It is queued like received data so the agent
            // handles it during Update.
            IMessage _connect_packet = new InternalConnect()
            {
                Result = core.communicator.IsConnected(),
            };
            InternalPacket _packet = new InternalPacket(new Packet(_connect_packet));
            _packet.getHeader().BaseHeader.ServiceId = Defines.CONNECTION_SERVICE_ID;
            _packet.getHeader().BaseHeader.Seq = connectSeq;
            
            core.communicator.EnqueueMessage(_packet);
        }
        
        public void onDisconnect(ResultCodeDisconnect result)
        {
            if (!ignoreSocketCallback)
            {
                // Swallows exactly one disconnect callback, then resets itself.
                if (core.communicator.IsForceDisconnect() == true)
                {
                    core.communicator.SetForceDisconnect(false);
                    return;
                }
                
                int _connect_seq = core.communicator.socket.ConnectSeq;
                
                // A disconnect before the connect finishes is reported as a failed
                // InternalConnect, not as a socket close.
                if (core.communicator.IsConnecting() == true)
                {
                    core.communicator.SetConnecting(false);

                    IMessage _connect_packet = new InternalConnect()
                    {
                        Result = false,
                    };
                    InternalPacket _packet = new InternalPacket(new Packet(_connect_packet));
                    _packet.getHeader().BaseHeader.ServiceId = Defines.CONNECTION_SERVICE_ID;
                    _packet.getHeader().BaseHeader.Seq = _connect_seq;

                    core.communicator.EnqueueMessage(_packet);
                    return;
                }

                // Any other disconnect is handed to the connection agent with its result code.
                core.agentManager.GetConnectionAgent().InternalSocketClose(_connect_seq, result);
            }
        }

        public void UpdatePacketTimeout()
        {
            // For example, now 1000 and a configured value of 30 give a deadline of 1030, and
            // isPacketTimeout turns true from 1031 on.
            packetTimeout = UnixTimeNow() + core.config.packetTimeout;
        }

        /// <summary>
        /// Returns false when the timeout is disabled, unarmed or paused, or when the deadline has
        /// not yet passed.
        /// </summary>
        private bool isPacketTimeout()
        {
            if (noTimeout == true)
            {
                return false;
            }

            if (packetTimeout == 0)
            {
                return false;
            }

            if (packetTimeoutPausedTime > 0)
            {
                return false;
            }

            long _now = UnixTimeNow();
            if (packetTimeout >= _now)
            {
                return false;
            }

            return true;
        }

        public bool isPacketTimeoutPaused()
        {
            return packetTimeoutPausedTime > 0;
        }

        /// <summary>
        /// Pausing while already paused, or resuming while not paused, does nothing.
        /// </summary>
        public void setPacketTimeoutPaused(bool paused)
        {
            if (paused)
            {
                if (packetTimeoutPausedTime > 0)
                {
                    return;
                }

                packetTimeoutPausedTime = UnixTimeNow();
            }
            else
            {
                if (packetTimeoutPausedTime == 0)
                {
                    return;
                }

                // For example, a deadline of 1030, paused at 1010 and resumed at 1025, moves to
                // 1045.
                packetTimeout += UnixTimeNow() - packetTimeoutPausedTime;
                packetTimeoutPausedTime = 0;
            }
        }

        public void Receive(byte[] data, int offset, int count)
        {
            // The deadline is refreshed even when the data is ignored.
            UpdatePacketTimeout();
            if (ignoreSocketCallback)
                return;

            internalPacketParser.Receive(data, offset, count);
        }

        /// <summary>
        /// Locally built packets share the parser's queue with parsed ones, so Receiver delivers
        /// both in queue order.
        /// </summary>
        public void EnqueueMessage(InternalPacket internalPacket)
        {
            internalPacketParser.EnqueueMessage(internalPacket);
        }

        private bool GetMessage(out InternalPacket internalPacket)
        {
            return internalPacketParser.GetMessage(out internalPacket);
        }

        private void ReceivePacket(InternalPacket internalPacket)
        {
            core.logger.Debug($"<< [{ProtocolManager.GetInstance().GetMessageName(internalPacket.MsgId)}] ReceivePacket.");
            
            Agent agent;

            // Before authentication every packet goes to the connection agent; after it, FindAgent
            // chooses by packet.
            if (!core.agentManager.IsAuthenticate())
            {
                agent = core.agentManager.GetConnectionAgent();
            }
            else
            {
                agent = core.agentManager.FindAgent(internalPacket);
            }
            
            agent.Receive(internalPacket);
        }

        private void DispatchError()
        {
            while (exceptionQueue.TryDequeue(out var e))
            {
                if (e is SocketException socketException)
                {
                    core.logger.Error($"Socket exception throwed. {socketException.Message}(socketErrorCode={socketException.ErrorCode})\n{socketException.ToString()}");
                }
                else
                {
                    core.logger.Error($"Exception Throwed. \n{e.ToString()}");
                }

                // A live connection is closed. A pending connect is failed through onDisconnect
                // with SOCKET_ERROR, which queues a failed InternalConnect.
                if (IsConnected())
                {
                    Close();
                }
                else if (IsConnecting())
                {
                    core.communicator.onDisconnect(ResultCodeDisconnect.SOCKET_ERROR);
                }
            }
        }

        /// <summary>
        /// Order per tick: outgoing sends, then received packets, errors, packet-manager timeouts
        /// and the ping.
        /// </summary>
        public void Update()
        {
            Sender();
            Receiver();
            DispatchError();
            TimeoutCheck();
            SendPing();
        }

        private void TimeoutCheck() {
            core.communicator.TimeoutAction();
        }

        private void SendPing()
        {
            if (IsConnected() && core.agentManager.IsAuthenticate())
            {
                // A ping interval of 0 turns pinging off.
                if (core.config.pingInterval == 0)
                {
                    return;
                }

                long now = core.communicator.UnixTimeNow();
                if (now - PingSendTime >= core.config.pingInterval)
                {
                    core.agentManager.GetConnectionAgent().Ping();
                    PingSendTime = now;
                }
            }
        }

        public long UnixTimeNow()
        {
            // Whole seconds since the Unix epoch, with the fraction dropped.
            return (long) (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
        }
        public void FlushNetworkQueue()
        {
            core.logger.Info("Network queue flushed.");

            FlushNetworkQAction();

            // A fresh parser drops any partially received bytes and every queued packet.
            internalPacketParser = new InternalPacketParser();
        }
        
        public void Clear()
        {
            core.logger.Info("Close socket and reset communicator.");

            Close();

            Reset();
        }

        internal void Close()
        {
            if (socket != null)
            {
                socket.Close();
            }

            // Disarms the deadline and clears any pause so the next connection starts fresh.
            packetTimeoutPausedTime = 0;
            packetTimeout = 0;
        }

        public void CloseWithoutCallback()
        {
            // Only callbacks raised while Close runs are ignored; later ones arrive after the flag
            // is cleared.
            ignoreSocketCallback = true;
            Close();
            ignoreSocketCallback = false;
        }

        public void AddPacketManager(PacketManager packetManager)
        {
            packetManagers.Add(packetManager);
        }

        private void Sender()
        {
            ForeachPacketManagers((packetManager) => { packetManager.Sender(); });
        }

        private void Receiver()
        {
            while (GetMessage(out InternalPacket _internalPacket))
            {
                core.logger.Debug($"<< [{ProtocolManager.GetInstance().GetMessageName(_internalPacket.MsgId)}] Receiver.");

                EventTrigger.ReceivePacket(_internalPacket);
            }

            // The deadline is checked only while connected, after the queue has been drained.
            if (IsConnected())
            {
                if (isPacketTimeout())
                {
                    core.logger.Warn("Packet timeout. Socket will be closed.");
                    Close();
                }
            }
        }
        
        private void FlushNetworkQAction()
        {
            ForeachPacketManagers((packetManager) => {packetManager.FlushQueue();});
        }

        public void TimeoutAction()
        {
            ForeachPacketManagers((packetManager) => {packetManager.Timeout();});
        }
        
        /// <summary>
        /// Packet managers are visited in the order they were added.
        /// </summary>
        private readonly System.Collections.Generic.List<PacketManager> packetManagers = new System.Collections.Generic.List<PacketManager>();

        private void ForeachPacketManagers(Action<PacketManager> action)
        {
            if (action == null)
            {
                return;
            }

            foreach (PacketManager packetManager in packetManagers)
            {
                action(packetManager);
            }
        }

        /// <summary>
        /// While true, isPacketTimeout always returns false, so the idle close never happens.
        /// </summary>
        public void SetNoTimeout(bool _noTimeout)
        {
            noTimeout = _noTimeout;
        }
    }
}
