namespace GameAnvil.User.Interface
{
 /// <summary>
 /// The callbacks the server can raise without a request.
 /// </summary>
 public interface IUserNotificationListener : IUserOnLeaveRoom, IUserOnLogout, IUserOnMoveChannel, IUserOnMatchUserDone, IUserOnMatchUserTimeout, IUserOnNotice, IUserOnAdminKickout, IUserOnSessionClose
 {
 }
}
