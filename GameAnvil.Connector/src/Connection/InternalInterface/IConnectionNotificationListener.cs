namespace GameAnvil.Connection.InternalInterface
{
    /// <summary>
    /// Internal twin of the public notification listener.
    /// </summary>
    internal interface IConnectionNotificationListener : IConnectionOnDisconnect
    {
    }
}
