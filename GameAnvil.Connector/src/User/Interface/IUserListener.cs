namespace GameAnvil.User.Interface
{
 /// <summary>
 /// Every user callback but the errors; AddUserListener casts to the two error interfaces, so a
 /// listener implements those as well.
 /// </summary>
 public interface IUserListener : IUserOnLogin, IUserOnMatchRoom, IUserOnCreateRoom, IUserOnJoinRoom, IUserOnNamedRoom, IUserOnMatchPartyStart, IUserOnMatchPartyCancel, IUserOnMatchUserStart, IUserOnMatchUserDone, IUserOnMatchUserTimeout, IUserOnMatchUserCancel, IUserOnLeaveRoom, IUserOnChannelInfo, IUserOnAllChannelInfo, IUserOnChannelCountInfo, IUserOnAllChannelCountInfo, IUserOnMoveChannel, IUserOnSnapshot, IUserOnLogout, IUserOnNotice, IUserOnAdminKickout, IUserOnSessionClose
 {
 }
}
