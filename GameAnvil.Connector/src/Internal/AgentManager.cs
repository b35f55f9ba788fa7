/*
 * Keeps the single ConnectionAgent and the list of UserAgents for one Core, plus a map from
 * service names to numeric service ids. Incoming packets are routed by service id and sub id: a
 * matching UserAgent is returned when one exists, and otherwise the ConnectionAgent handles the
 * packet. Login checks combine the communicator's connection state, the ConnectionAgent's
 * authentication and the per-user agent's own login state.
 */
using System.Collections.Generic;
using System.Linq;

using GameAnvil.Connection;
using GameAnvil.Exceptions;
using GameAnvil.Network;
using GameAnvil.User;

namespace GameAnvil.Internal
{
    internal class AgentManager
    {
        private readonly Core core;

        private readonly ConnectionAgent connectionAgent;

        /// <summary>
        /// Holds at most one agent per service name and sub id pair, because CreateUserAgent
        /// returns an existing match instead of adding another.
        /// </summary>
        private readonly List<UserAgent> userInstances = new List<UserAgent>();

        private readonly Dictionary<string, int> serviceIds = new Dictionary<string, int>();

        internal AgentManager(Core core)
        {
            this.core = core;
            this.connectionAgent = new ConnectionAgent(core);
            this.ClearServiceIds();
        }

        internal void ClearServiceIds()
        {
            serviceIds.Clear();
            // The empty name is re-registered after every clear, so the connection service id
            // stays resolvable by name.
            this.AddServiceId(string.Empty, Defines.CONNECTION_SERVICE_ID);
        }

        internal void AddServiceId(string key, int value)
        {
            if (!serviceIds.ContainsKey(key))
            {
                serviceIds.Add(key, value);
                return;
            }

            // Duplicates are not rejected: the last value wins and a warning is logged.
            core.logger.Warn(string.Format("Service key duplicated. The value of key is replaced with the new value.(key={0}, value={1})", key, value));
            serviceIds[key] = value;
        }

        internal int GetServiceId(string serviceName)
        {
            // The null check turns a null name into InvalidServiceName rather than the
            // ArgumentNullException the dictionary lookup would throw.
            if (serviceName != null && serviceIds.ContainsKey(serviceName))
            {
                return serviceIds[serviceName];
            }
            throw new InvalidServiceName();
        }

        internal string GetServiceName(int serviceId)
        {
            // Reverse lookup by value scans the whole map; if several names share one id,
            // FirstOrDefault returns whichever the dictionary enumerates first.
            if(serviceIds.Any(x => x.Value == serviceId))
            {
                return serviceIds.FirstOrDefault(x => x.Value == serviceId).Key;
            }
            throw new InvalidServeiceId();
        }

        internal UserAgent CreateUserAgent(string serviceName, int subId)
        {
            var agent = GetUserAgent(serviceName, subId);
            if (agent == null)
            {
                agent = new UserAgent(core, serviceName, subId);
                userInstances.Add(agent);
            }

            return agent;
        }

        public UserAgent GetUserAgent(string serviceName, int subId)
        {
            return userInstances.Find(x => x.GetServiceName() == serviceName && x.GetSubId() == subId);
        }

        internal UserAgent GetUserAgent(int serviceId, int subId)
        {
            // The connection service id never maps to a user agent, so packets for it fall through
            // to the ConnectionAgent in GetAgent and FindAgent.
            if (serviceId == Defines.CONNECTION_SERVICE_ID)
            {
                return null;
            }
            return userInstances.Find(x => x.GetServiceId() == serviceId && x.GetSubId() == subId);
        }

        internal Agent GetAgent(int serviceId, int subId)
        {
            var userAgent = GetUserAgent(serviceId, subId);
            if (userAgent != null)
            {
                return userAgent;
            }

            return GetConnectionAgent();
        }

        /// <summary>
        /// Copies the connection agent's account id into every existing user agent; agents created
        /// afterwards do not receive it from this call.
        /// </summary>
        internal void UpdateUserAccountID()
        {
            var accountId = GetConnectionAgent().GetAccountId();
            foreach (var user in userInstances)
            {
                user.SetAccountId(accountId);
            }
        }

        internal Agent FindAgent(InternalPacket internalPacket)
        {
            Agent agent = this.FindUserAgent(internalPacket);
            if (agent != null)
            {
                return agent;
            }

            return GetConnectionAgent();
        }

        internal Agent FindUserAgent(InternalPacket internalPacket)
        {
            var userAgent = core.agentManager.GetUserAgent(internalPacket.ServiceId, internalPacket.SubId);
            if (userAgent != null)
            {
                return userAgent;
            }

            return null;
        }

        public ConnectionAgent GetConnectionAgent()
        {
            return this.connectionAgent;
        }

        public UserAgent[] GetUserAgents()
        {
            return this.userInstances.ToArray();
        }

        public bool IsConnectionAgent(Agent agent)
        {
            return this.connectionAgent == agent;
        }

        public bool IsUserAgent(Agent agent)
        {
            // Any agent other than the connection agent counts as a user agent, including null or
            // an agent this manager did not create.
            return this.connectionAgent != agent;
        }

        public bool IsLoggedIn(string serviceName, int subId)
        {
            // The global checks come first, so false is returned before the per-user lookup
            // whenever the connection or the authentication is missing.
            if (!core.communicator.IsConnected())
            {
                return false;
            }

            if (!connectionAgent.IsAuthenticated())
            {
                return false;
            }

            var agent = this.GetUserAgent(serviceName, subId);
            if (agent == null)
            {
                return false;
            }

            return agent.IsLoggedIn();
        }

        public bool IsLoggedIn(Agent agent)
        {
            return this.IsLoggedIn(agent.GetServiceName(), agent.GetSubId());
        }

        public bool IsAuthenticate()
        {
            return this.connectionAgent.IsAuthenticated();
        }
    }
}
