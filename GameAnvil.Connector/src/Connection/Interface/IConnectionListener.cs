namespace GameAnvil.Connection.Interface
{
    /// <summary>
    /// Every connection callback in one listener, errors in both forms included.
    /// </summary>
    public interface IConnectionListener : IConnectionOnConnect, IConnectionOnAuthentication, IConnectionOnChannelList, IConnectionOnChannelInfo, IConnectionOnAllChannelInfo, IConnectionOnChannelCountInfo, IConnectionOnAllChannelCountInfo, IConnectionOnDisconnect, IConnectionOnErrorCommand, IConnectionOnErrorCustomCommand
    {
    }
}
