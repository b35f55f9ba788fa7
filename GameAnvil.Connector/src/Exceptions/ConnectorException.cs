/*
 * Declares the connector's exception types, each a sealed subclass of Exception with the three
 * standard constructors forwarding to the base class. All constructors are internal, so code
 * outside this assembly can catch these types but cannot create or throw them. Each is marked
 * Serializable, and none adds fields or overrides any member, so the type itself is the only
 * information carried besides the message and inner exception.
 */
using System;

namespace GameAnvil.Exceptions
{
    /// <summary>
    /// Thrown by AgentManager.GetServiceId when the name is null or has no registered service id.
    /// </summary>
    [Serializable()]
    public sealed class InvalidServiceName : Exception
    {
        /// <summary>
        /// AgentManager uses this constructor, so Message is the default text that Exception builds
        /// from the type name.
        /// </summary>
        internal InvalidServiceName() : base() { }
        internal InvalidServiceName(string message) : base(message) { }
        /// <summary>
        /// Passes the inner exception to the base so a wrapped cause stays reachable through
        /// InnerException.
        /// </summary>
        internal InvalidServiceName(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Thrown by AgentManager.GetServiceName when no registered service name maps to the given
    /// numeric id; callers must catch it under this exact type name.
    /// </summary>
    [Serializable()]
    public sealed class InvalidServeiceId : Exception
    {
        internal InvalidServeiceId() : base() { }
        internal InvalidServeiceId(string message) : base(message) { }
        internal InvalidServeiceId(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable()]
    public sealed class InvalidSubId : Exception
    {
        internal InvalidSubId() : base() { }
        internal InvalidSubId(string message) : base(message) { }
        internal InvalidSubId(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable()]
    public sealed class InvalidProtocol : Exception
    {
        internal InvalidProtocol() : base() { }
        internal InvalidProtocol(string message) : base(message) { }
        internal InvalidProtocol(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable()]
    public sealed class ParseInvalidProtocol : Exception
    {
        internal ParseInvalidProtocol() : base() { }
        internal ParseInvalidProtocol(string message) : base(message) { }
        internal ParseInvalidProtocol(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable()]
    public sealed class InvalidProtocolId : Exception
    {
        internal InvalidProtocolId() : base() { }
        internal InvalidProtocolId(string message) : base(message) { }
        internal InvalidProtocolId(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Being sealed, these types cannot be subclassed, so a catch for one of them never also
    /// catches another type.
    /// </summary>
    [Serializable()]
    public sealed class NotConnected : Exception
    {
        internal NotConnected() : base() { }
        internal NotConnected(string message) : base(message) { }
        internal NotConnected(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable()]
    public sealed class NotAuthenticated : Exception
    {
        internal NotAuthenticated() : base() { }
        internal NotAuthenticated(string message) : base(message) { }
        internal NotAuthenticated(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable()]
    public sealed class NotLoggedIn : Exception
    {
        internal NotLoggedIn() : base() { }
        internal NotLoggedIn(string message) : base(message) { }
        internal NotLoggedIn(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The in-progress and not-in-progress types are unrelated classes deriving straight from
    /// Exception, so a catch for one never catches its counterpart.
    /// </summary>
    [Serializable()]
    public sealed class MatchUserInProgress : Exception
    {
        internal MatchUserInProgress() : base() { }
        internal MatchUserInProgress(string message) : base(message) { }
        internal MatchUserInProgress(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable()]
    public sealed class MatchPartyInProgress : Exception
    {
        internal MatchPartyInProgress() : base() { }
        internal MatchPartyInProgress(string message) : base(message) { }
        internal MatchPartyInProgress(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable()]
    public sealed class MatchUserNotInProgress : Exception
    {
        internal MatchUserNotInProgress() : base() { }
        internal MatchUserNotInProgress(string message) : base(message) { }
        internal MatchUserNotInProgress(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable()]
    public sealed class MatchPartyNotInProgress : Exception
    {
        internal MatchPartyNotInProgress() : base() { }
        internal MatchPartyNotInProgress(string message) : base(message) { }
        internal MatchPartyNotInProgress(string message, Exception innerException) : base(message, innerException) { }
    }
}
