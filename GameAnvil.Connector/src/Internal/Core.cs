/*
 * Holds the shared parts of one connector instance (logger, config, communicator and agent
 * manager), each given a reference back to this Core. Init starts the communicator separately,
 * after all parts exist.
 */
using System;

namespace GameAnvil.Internal
{
    internal class Core
    {
        internal readonly Connector connector;

        internal Communicator communicator;

        internal AgentManager agentManager;

        internal Logger logger;

        public readonly Connector.Config config;

        public Core(Connector connector, Connector.Config config)
        {
            this.connector = connector;
            this.logger = new Logger(LogLevel.Debug, (log) => { Console.Write(log); });
            // A null config is replaced with defaults.
            this.config = config ?? new Connector.Config();

            this.communicator = new Communicator(this);
            this.agentManager = new AgentManager(this);
        }

        public void Init()
        {
            this.communicator.Init();
        }
    }
}
