using System;

using GameAnvil.Internal;
using GameAnvil.User;
using GameAnvil.Connection;
using GameAnvil.Socket;

namespace GameAnvil
{
    /// <summary>
    /// Single entry point that hands logging, user agents and connection state off to one Core.
    /// </summary>
    public sealed class Connector
    {
        [Serializable]
        public class Config
        {
            /// <summary>
            /// Other timeouts in Config derive from this value. packetTimeout is 2 seconds longer,
            /// so the request timeout fires before the packet timeout.
            /// </summary>
            private const int DEFAULT_TIMEOUT = 3; //3s

            /// <summary>
            /// Use IPV6
            /// </summary>
            public bool useIPv6 = false;

            /// <summary>
            /// Default timeout of request. [seconds]
            /// </summary>
            public int defaultReqestTimeout = DEFAULT_TIMEOUT;

            /// <summary>
            /// Seconds to determine who timeout response for a request packet
            /// </summary>
            public int packetTimeout = DEFAULT_TIMEOUT + 2;

            /// <summary>
            /// Seconds to send ping packet to server
            /// </summary>
            public int pingInterval = DEFAULT_TIMEOUT;

            /// <summary>
            /// Tcp socket No delay
            /// </summary>
            public bool useSocketNoDelay = true;

            /// <summary>
            /// Raise event only used categoryDelegate
            /// 
            /// GameAnvil Connector Event is access from two way.
            /// 
            /// First - Duplicated event
            /// => Access event from categoryDelegate and allEventListeners.
            /// 
            /// Second - (Default option)
            /// => Event already handled by categoryDelegate or allEventListeners.
            /// </summary>
            [Obsolete("This option is obsolete and will be deprecated soon. The value 'false' is unavailable.")]
            public bool useArgumentDelegateOnly = true;
            /// <summary>
            /// Raise event only used categoryDelegate or set onError listener.
            /// 
            /// GameAnvil Connector Event is access from two way.
            /// 
            /// First - Duplicated event
            /// => Access event from categoryDelegate and allEventListeners.
            /// 
            /// Second - (Default option)
            /// => Event already handled by categoryDelegate or allEventListeners.
            /// </summary>
            [Obsolete("This option is obsolete and will be deprecated soon. The value 'false' is unavailable.")]
            public bool useArgumentDelegateOrListenersOnError = true;
            /// <summary>
            /// Made asynchronous request with each sequence part. 
            /// 
            /// In GameAnvil all requests are managed in the queue and sent to the server. 
            /// Therefore, if an important request is delayed, an unexpected error occurs.
            /// 
            /// However, this is a very rare case, so it's okay to set the 'requestDirect' to true generally.
            /// </summary>
            [Obsolete("This option is obsolete and will be deprecated soon. The value 'false' is unavailable.")]
            public bool requestDirect = true;
        }
        internal readonly Core core;

        public Config config
        {
            get
            {
                return core.config;
            }
        }

        /// <summary>
        /// Goes through core.communicator, so it is only valid after Core has set up its
        /// communicator.
        /// </summary>
        public GameAnvil.Socket.Socket Socket
        {
            get
            {
                return core.communicator.socket;
            }
        }

        public Connector() : this(null) { }

        /// <summary>
        /// A null config is passed through to Core. Init runs after construction so Core can
        /// already reach this connector.
        /// </summary>
        public Connector(Config config)
        {
            core = new Core(this, config);
            core.Init();
        }

        public void AddLogListener(Action<string> logListener)
        {
            core.logger.AddLogListener(logListener);
        }

        public void RemoveLogListener(Action<string> logListener)
        {
            core.logger.RemoveLogListener(logListener);
        }

        public bool ContainsLogListener(Action<string> logListener)
        {
            return core.logger.ContainsLogListener(logListener);
        }

        public void EnablePingPongLogs(bool enable)
        {
            core.logger.EnablePingPongLogs(enable);
        }

        public bool GetEnablePingPongLogs()
        {
            return core.logger.GetEnablePingPongLogs();
        }

        public void SetLogLevel(LogLevel level)
        {
            core.logger.SetLevel(level);
        }

        public LogLevel GetLogLevel()
        {
            return core.logger.threshold;
        }

        public UserAgent CreateUserAgent(string serviceName, int subId)
        {
            return core.agentManager.CreateUserAgent(serviceName, subId);
        }

        internal void UpdateUserAccountID()
        {
            core.agentManager.UpdateUserAccountID();
        }

        public UserAgent GetUserAgent(string serviceName, int subId)
        {
            return core.agentManager.GetUserAgent(serviceName, subId);
        }

        public UserAgent[] GetUserAgents()
        {
            return core.agentManager.GetUserAgents();
        }

        public ConnectionAgent GetConnectionAgent()
        {
            return core.agentManager.GetConnectionAgent();
        }

        public void CloseSocket()
        {
            core.communicator.Close();
        }

        /// <summary>
        /// Needs to be called regularly by the host, such as once per frame, to drive the
        /// communicator.
        /// </summary>
        public void Update()
        {
            core.communicator.Update();
        }

        public bool IsConnected()
        {
            return core.communicator.IsConnected();
        }

        public bool IsAuthenticate()
        {
            return core.agentManager.IsAuthenticate();
        }

        public bool IsLoggedIn(string serviceName, int subId)
        {
            return core.agentManager.IsLoggedIn(serviceName, subId);
        }
    }
}
