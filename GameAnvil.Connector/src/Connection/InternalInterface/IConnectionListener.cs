namespace GameAnvil.Connection.InternalInterface
{
    /// <summary>
    /// Internal twin of the public connection listener.
    /// </summary>
    internal interface IConnectionListener : IConnectionOnConnect, IConnectionOnAuthentication, IConnectionOnChannelList, IConnectionOnChannelInfo, IConnectionOnAllChannelInfo, IConnectionOnChannelCountInfo, IConnectionOnAllChannelCountInfo, IConnectionOnDisconnect, IConnectionOnErrorCommand, IConnectionOnErrorCustomCommand
    {
    }
}
