namespace GameAnvil.User.InternalInterface
{
    /// <summary>
    /// Internal twin of the public notification listener.
    /// </summary>
    internal interface IUserNotificationListener : IUserOnLeaveRoom, IUserOnLogout, IUserOnMoveChannel, IUserOnMatchUserDone, IUserOnMatchUserTimeout, IUserOnNotice, IUserOnAdminKickout, IUserOnSessionClose
    {
    }
}
