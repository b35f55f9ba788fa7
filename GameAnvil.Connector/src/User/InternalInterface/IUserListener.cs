namespace GameAnvil.User.InternalInterface
{
    /// <summary>
    /// Internal twin of the public user listener, likewise without the error interfaces.
    /// </summary>
    internal interface IUserListener : IUserOnLogin, IUserOnMatchRoom, IUserOnCreateRoom, IUserOnJoinRoom, IUserOnNamedRoom, IUserOnMatchPartyStart, IUserOnMatchPartyCancel, IUserOnMatchUserStart, IUserOnMatchUserDone, IUserOnMatchUserTimeout, IUserOnMatchUserCancel, IUserOnLeaveRoom, IUserOnChannelInfo, IUserOnAllChannelInfo, IUserOnChannelCountInfo, IUserOnAllChannelCountInfo, IUserOnMoveChannel, IUserOnSnapshot, IUserOnLogout, IUserOnNotice, IUserOnAdminKickout, IUserOnSessionClose
    {
    }
}
