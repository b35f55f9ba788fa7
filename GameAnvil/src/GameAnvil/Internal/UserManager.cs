/*
 * Keeps the session's map from service name to service id, plus the list of registered
 * GameAnvilUser objects, each identified by its service name and sub id. Lookups by id go through
 * the name: the id is mapped back to a name by a linear scan, then the user list is scanned for a
 * matching name and sub id. The empty name is mapped to 0 both at construction and after Reset.
 * Because empty names never match a user, id 0 finds no user while it resolves to the empty name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GameAnvil.Exceptions;

namespace GameAnvil.Internal
{
    internal sealed class UserManager
    {
        private readonly List<GameAnvilUser> userInstances = new List<GameAnvilUser>();
        private readonly Dictionary<string, int> serviceIds = new Dictionary<string, int>
        {
            [string.Empty] = 0
        };
        public string AccountId { get; internal set; } = string.Empty;
        private readonly GameAnvilConnector connector;

        internal UserManager(GameAnvilConnector connector)
        {
            this.connector = connector;
        }

        internal void Reset()
        {
            // Clears the map before the users, then reseeds the empty-name entry so that lookups
            // of id 0 still resolve after a reset.
            serviceIds.Clear();
            ClearUserAgents();

            AccountId = string.Empty;
            AddServiceId(string.Empty, 0);
        }

        internal void AddServiceId(string key, int value)
        {
            // Duplicate keys are allowed: the warning is logged and the last value wins.
            if (serviceIds.ContainsKey(key))
            {
                GameAnvilLogger.Warn($"Service key duplicated. The value of key is replaced with the new value. (key={key}, value={value})");
            }  

            serviceIds[key] = value;
        }

        internal int GetServiceId(string serviceName)
        {
            // Null is checked first because Dictionary.TryGetValue throws on a null key. Null and
            // unknown names both end in InvalidServiceId.
            if (serviceName != null && serviceIds.TryGetValue(serviceName, out int serviceId))
            {
                return serviceId;
            }

            throw new InvalidServiceId($"{nameof(serviceName)}: {serviceName}");
        }
        
        internal string GetServiceName(int serviceId)
        {
            // Linear scan of the values. If two names share an id, which one comes back depends on
            // the dictionary's enumeration order.
            foreach (var serviceIdPair in serviceIds)
            {
                if (serviceIdPair.Value == serviceId)
                {
                    return serviceIdPair.Key;
                }
            }

            throw new InvalidServiceId($"{nameof(serviceId)}: {serviceId}");
        }
        
        internal bool TryGetServiceName(int serviceId, [NotNullWhen(true)] out string? serviceName)
        {
            foreach (var serviceIdPair in serviceIds)
            {
                if (serviceIdPair.Value == serviceId)
                {
                    serviceName = serviceIdPair.Key;
                    return true;
                }
            }

            serviceName = null;
            return false;
        }
        
        internal bool TryGetUserAgent(int serviceId, int subId, [NotNullWhen(true)] out GameAnvilUser? userAgent)
        {
            if (!TryGetServiceName(serviceId, out string? serviceName))
            {
                userAgent = null;
                return false;
            }
            return TryGetUserAgent(serviceName, subId, out userAgent);
        }

        internal bool TryGetUserAgent(string serviceName, int subId, [NotNullWhen(true)] out GameAnvilUser? userAgent)
        {
            if (string.IsNullOrEmpty(serviceName))
            {
                userAgent = null;
                return false;
            }

            foreach (var user in userInstances)
            {
                if (user.ServiceName == serviceName && user.SubId == subId)
                {
                    userAgent = user;
                    return true;
                }
            }

            userAgent = null;
            return false;
        }

        internal void RegisterUserAgent(GameAnvilUser gameAnvilUserAgent)
        {
            // The pair of ServiceName and SubId must be unique. Registering a second user with the
            // same pair throws ArgumentException and leaves the list unchanged.
            var isRegistered = TryGetUserAgent(gameAnvilUserAgent.ServiceName, gameAnvilUserAgent.SubId, out var userAgent);
            if (isRegistered)
            {
                throw new ArgumentException("GameAnvilUser is already registered");
            }
            
            userInstances.Add(gameAnvilUserAgent);
        }

        internal void RemoveUserAgent(GameAnvilUser gameAnvilUserAgent)
        {
            // Removing a user that is not in the list does nothing.
            userInstances.Remove(gameAnvilUserAgent);
        }

        internal GameAnvilUser[] GetUserAgents()
        {
            return userInstances.ToArray();
        }

        internal void ClearUserAgents()
        {
            // Loops over a snapshot array, so a Clear call that changes userInstances cannot break
            // the enumeration.
            foreach (var userAgent in GetUserAgents())
            {
                userAgent.Clear();
            }

            userInstances.Clear();
        }

        internal bool IsLoggedIn(int serviceId, int subId)
        {
            // Resolved before the connection checks, so an unknown id throws InvalidServiceId even
            // while disconnected.
            var serviceName = GetServiceName(serviceId);
            // Each later check returns false at the first failing condition, in this order:
            // connection, authentication, registration, then the user's own login flag.
            if (!connector.IsConnected)
            {
                return false;
            }
            
            if (!connector.IsAuthenticated)
            {
                return false;
            }

            if (!TryGetUserAgent(serviceName, subId, out GameAnvilUser? userAgent))
            {
                return false;
            }

            if (!userAgent.IsLoggedIn)
            {
                return false;
            }

            return true;
        }
    }
}
