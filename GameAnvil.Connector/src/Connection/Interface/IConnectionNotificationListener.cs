namespace GameAnvil.Connection.Interface
{
    /// <summary>
    /// Only the disconnect notification.
    /// </summary>
    public interface IConnectionNotificationListener : IConnectionOnDisconnect
    {
    }
}
