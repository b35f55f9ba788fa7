/*
 * Declares the SDK's typed exceptions as sealed Exception subclasses, one class per failure case,
 * each with no state beyond what Exception holds. Callers tell the cases apart only by catching
 * the specific type and reading its message. Every constructor is internal, so code outside this
 * assembly can catch these types but cannot create or throw them itself.
 */
using System;

namespace GameAnvil.Exceptions
{
    /// <summary>
    /// Holds only the message and the optional inner exception supplied by the thrower. Its three
    /// constructors follow Exception's standard set and pass their arguments straight to the base
    /// class, as in every class below.
    /// </summary>
    [Serializable]
    public sealed class InvalidServiceName : Exception
    {
        /// <summary>
        /// With no message given, Message falls back to the default text that Exception supplies.
        /// </summary>
        internal InvalidServiceName()
        {
        }

        internal InvalidServiceName(string message) : base(message)
        {
        }

        internal InvalidServiceName(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
    
    /// <summary>
    /// Thrown by UserManager.GetServiceId when the name is null or has no entry, and by
    /// GetServiceName when no entry holds the id. The message reads like "serviceName: foo" or
    /// "serviceId: 7".
    /// </summary>
    [Serializable]
    public sealed class InvalidServiceId : Exception
    {
        internal InvalidServiceId()
        {
        }

        internal InvalidServiceId(string message) : base(message)
        {
        }

        internal InvalidServiceId(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
    
    [Serializable]
    public sealed class InvalidSubId : Exception
    {
        internal InvalidSubId()
        {
        }

        internal InvalidSubId(string message) : base(message)
        {
        }

        internal InvalidSubId(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
    
    /// <summary>
    /// Thrown by the ProtoBufferPacket constructor when the message's descriptor file is not
    /// registered with GameAnvilProtocolManager. The message names that proto file so the missing
    /// registration can be found.
    /// </summary>
    [Serializable]
    public sealed class InvalidProtocol : Exception
    {
        internal InvalidProtocol()
        {
        }

        internal InvalidProtocol(string message) : base(message)
        {
        }

        internal InvalidProtocol(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    [Serializable]
    public sealed class ParseInvalidProtocol : Exception
    {
        internal ParseInvalidProtocol()
        {
        }

        internal ParseInvalidProtocol(string message) : base(message)
        {
        }

        internal ParseInvalidProtocol(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    [Serializable]
    public sealed class InvalidProtocolId : Exception
    {
        internal InvalidProtocolId()
        {
        }

        internal InvalidProtocolId(string message) : base(message)
        {
        }

        internal InvalidProtocolId(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
    
    [Serializable]
    public sealed class NotConnected : Exception
    {
        internal NotConnected()
        {
        }

        internal NotConnected(string message) : base(message)
        {
        }

        internal NotConnected(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    [Serializable]
    public sealed class NotAuthenticated : Exception
    {
        internal NotAuthenticated()
        {
        }

        internal NotAuthenticated(string message) : base(message)
        {
        }

        internal NotAuthenticated(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
    
    [Serializable]
    public sealed class NotLoggedIn : Exception
    {
        internal NotLoggedIn()
        {
        }

        internal NotLoggedIn(string message) : base(message)
        {
        }

        internal NotLoggedIn(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    [Serializable]
    public sealed class MatchUserInProgress : Exception
    {
        internal MatchUserInProgress()
        {
        }

        internal MatchUserInProgress(string message) : base(message)
        {
        }

        internal MatchUserInProgress(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    [Serializable]
    public sealed class MatchPartyInProgress : Exception
    {
        internal MatchPartyInProgress()
        {
        }

        internal MatchPartyInProgress(string message) : base(message)
        {
        }

        internal MatchPartyInProgress(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    [Serializable]
    public sealed class MatchUserNotInProgress : Exception
    {
        internal MatchUserNotInProgress()
        {
        }

        internal MatchUserNotInProgress(string message) : base(message)
        {
        }

        internal MatchUserNotInProgress(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    [Serializable]
    public sealed class MatchPartyNotInProgress : Exception
    {
        internal MatchPartyNotInProgress()
        {
        }

        internal MatchPartyNotInProgress(string message) : base(message)
        {
        }

        internal MatchPartyNotInProgress(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
