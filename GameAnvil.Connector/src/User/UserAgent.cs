/*
 * Represents a user session on top of a connection. It checks session state before each user-level
 * request, forwards the request to a command handler object, and passes server events on to
 * registered listeners. Every group of public request overloads ends in one full overload. That
 * overload runs a guard (authenticated, logged in, not matching, or matching) and then calls the
 * handler of the matching type, which it fetches with GetCommandHandler. The handlers are created
 * in InitCommandListeners and each receives this agent. The login, room and match flags, channel
 * id and user type are shared state, written through the internal setters and cleared together by
 * Reset. Listener objects are kept in lists for Contains checks and, in parallel, spread into one
 * multicast delegate field per event, with a separate internal set beside the public one.
 */
using System;
using System.Collections.Generic;
using GameAnvil.User.Command;
using GameAnvil.Connection;
using GameAnvil.Defines;
using GameAnvil.Exceptions;
using GameAnvil.Internal;
using GameAnvil.User.Interface;
using Google.Protobuf;

namespace GameAnvil.User
{
    /// <summary>
    /// Any call made in the wrong state throws from a guard method before its command handler is
    /// reached. The nested LoginInfo class carries the read-only result of a login.
    /// </summary>
    public sealed class UserAgent : Agent
    {
        /// <summary>
        /// Session flags read by the guard methods. All start false, and Reset returns every one of
        /// them to false. Leaving a match flag set blocks nearly every request until it is cleared.
        /// </summary>
        private bool isLoggedIn = false;
        private bool isJoinedRoom = false;
        private bool isUserMatchInProgress = false;
        private bool isPartyMatchInProgress = false;
        /// <summary>
        /// Written only together with isJoinedRoom through SetJoinRoom. SetJoinRoomFalse sets it to
        /// 0, the same value LoginInfo treats as "no room".
        /// </summary>
        private int roomId;

        /// <summary>
        /// Both start as empty strings, not null. The no-argument channel info overloads send
        /// channelId as it is, so before a channel is set they query the empty channel id.
        /// </summary>
        private string channelId = "";
        private string userType = "";
        /// <summary>
        /// Internal delegate chains, one per event, filled by the Add...Internal methods. They are
        /// kept apart from the public chains, so RemoveAllUserListeners can clear user
        /// registrations without dropping these.
        /// </summary>
        internal InternalInterface.DelUserOnLogin onLoginInternalListeners;
        internal InternalInterface.DelUserOnMatchRoom onMatchRoomInternalListeners;
        internal InternalInterface.DelUserOnCreateRoom onCreateRoomInternalListeners;
        internal InternalInterface.DelUserOnJoinRoom onJoinRoomInternalListeners;
        internal InternalInterface.DelUserOnNamedRoom onNamedRoomInternalListeners;
        internal InternalInterface.DelUserOnMatchPartyStart onMatchPartyStartInternalListeners;
        internal InternalInterface.DelUserOnMatchPartyCancel onMatchPartyCancelInternalListeners;
        internal InternalInterface.DelUserOnMatchUserStart onMatchUserStartInternalListeners;
        internal InternalInterface.DelUserOnMatchUserDone onMatchUserDoneInternalListeners;
        internal InternalInterface.DelUserOnMatchUserTimeout onMatchUserTimeoutInternalListeners;
        internal InternalInterface.DelUserOnMatchUserCancel onMatchUserCancelInternalListeners;
        internal InternalInterface.DelUserOnLeaveRoom onLeaveRoomInternalListeners;
        internal InternalInterface.DelUserOnChannelInfo onChannelInfoInternalListeners;
        internal InternalInterface.DelUserOnAllChannelInfo onAllChannelInfoInternalListeners;
        internal InternalInterface.DelUserOnChannelCountInfo onChannelCountInfoInternalListeners;
        internal InternalInterface.DelUserOnAllChannelCountInfo onAllChannelCountInfoInternalListeners;
        internal InternalInterface.DelUserOnMoveChannel onMoveChannelInternalListeners;
        internal InternalInterface.DelUserOnSnapshot onSnapshotInternalListeners;
        internal InternalInterface.DelUserOnErrorCommand onErrorCommandInternalListeners;
        internal InternalInterface.DelUserOnErrorCustomCommand onErrorCustomCommandInternalListeners;
        internal InternalInterface.DelUserOnLogout onLogoutInternalListeners;
        internal InternalInterface.DelUserOnNotice onNoticeInternalListeners;
        internal InternalInterface.DelUserOnAdminKickout onAdminKickoutInternalListeners;
        internal InternalInterface.DelUserOnSessionClose onSessionCloseInternalListeners;
        /// <summary>
        /// Opaque value for the caller. The agent only stores and returns it, and Reset leaves it
        /// as it is.
        /// </summary>
        private object userData;
        /// <summary>
        /// Public delegate chains, one per event. They are public fields, so a caller may assign
        /// them directly. AddUserListener and AddUserNotificationListener append with +=, so a
        /// later assignment with = replaces everything those methods added.
        /// </summary>
        public DelUserOnLogin onLoginListeners;
        public DelUserOnMatchRoom onMatchRoomListeners;
        public DelUserOnCreateRoom onCreateRoomListeners;
        public DelUserOnJoinRoom onJoinRoomListeners;
        public DelUserOnNamedRoom onNamedRoomListeners;
        public DelUserOnMatchPartyStart onMatchPartyStartListeners;
        public DelUserOnMatchPartyCancel onMatchPartyCancelListeners;
        public DelUserOnMatchUserStart onMatchUserStartListeners;
        public DelUserOnMatchUserDone onMatchUserDoneListeners;
        public DelUserOnMatchUserTimeout onMatchUserTimeoutListeners;
        public DelUserOnMatchUserCancel onMatchUserCancelListeners;
        public DelUserOnLeaveRoom onLeaveRoomListeners;
        public DelUserOnChannelInfo onChannelInfoListeners;
        public DelUserOnAllChannelInfo onAllChannelInfoListeners;
        public DelUserOnChannelCountInfo onChannelCountInfoListeners;
        public DelUserOnAllChannelCountInfo onAllChannelCountInfoListeners;
        public DelUserOnMoveChannel onMoveChannelListeners;
        public DelUserOnSnapshot onSnapshotListeners;
        /// <summary>
        /// Both error chains carry the Obsolete attribute, but OnCustomError still invokes the
        /// custom one, and the Add/Remove error methods still maintain both.
        /// </summary>
        [Obsolete("onErrorCommandListeners is obsolete and will be deprecated soon. Use ResultCode instead.")]
        public DelUserOnErrorCommand onErrorCommandListeners;
        [Obsolete("onErrorCommandListeners is obsolete and will be deprecated soon. Use ResultCode instead.")]
        public DelUserOnErrorCustomCommand onErrorCustomCommandListeners;
        public DelUserOnLogout onLogoutListeners;
        public DelUserOnNotice onNoticeListeners;
        public DelUserOnAdminKickout onAdminKickoutListeners;
        public DelUserOnSessionClose onSessionCloseListeners;

        /// <summary>
        /// Registered listener objects, one list per kind, kept beside the delegate chains so the
        /// Contains methods can answer with List.Contains. Adding never checks for an existing
        /// entry, so the same object added twice is listed twice.
        /// </summary>
        private List<IUserListener> listeners = new List<IUserListener>();
        private List<IUserNotificationListener> notificationListeners = new List<IUserNotificationListener>();
        private List<IUserOnErrorCommand> errorCommandListeners = new List<IUserOnErrorCommand>();
        private List<IUserOnErrorCustomCommand> errorCustomCommandListeners = new List<IUserOnErrorCustomCommand>();
        /// <summary>
        /// Internal counterparts of the lists above. They are touched only by the internal Add,
        /// Remove, Contains and RemoveAllInternalUserListeners methods.
        /// </summary>
        private List<InternalInterface.IUserListener> internalListeners = new List<InternalInterface.IUserListener>();
        private List<InternalInterface.IUserNotificationListener> internalNotificationListeners = new List<InternalInterface.IUserNotificationListener>();
        private List<InternalInterface.IUserOnErrorCommand> internalErrorCommandListeners = new List<InternalInterface.IUserOnErrorCommand>();
        private List<InternalInterface.IUserOnErrorCustomCommand> internalErrorCustomCommandListeners = new List<InternalInterface.IUserOnErrorCustomCommand>();

        /// <summary>
        /// Creates the command handlers first. It then copies the account id from the connection
        /// agent found through core.agentManager, and stores the service name and sub id given by
        /// the caller.
        /// </summary>
        internal UserAgent(Internal.Core core, string serviceName, int subId) : base(core)
        {
            this.InitCommandListeners();

            this.SetAccountId(core.agentManager.GetConnectionAgent().GetAccountId());
            this.SetServiceName(serviceName);
            this.SetSubId(subId);
        }

        /// <summary>
        /// Registers one handler object per command type, each given the core and this agent. The
        /// request methods below look handlers up by type with GetCommandHandler, so every type
        /// they use needs an entry here. RemoveAllUserListeners calls this again to rebuild the
        /// set.
        /// </summary>
        private void InitCommandListeners()
        {
            this.AddCommandHandler<LoginHandler>(new LoginHandler(this.core, this));
            this.AddCommandHandler<CreateRoomHandler>(new CreateRoomHandler(this.core, this));
            this.AddCommandHandler<JoinRoomHandler>(new JoinRoomHandler(this.core, this));
            this.AddCommandHandler<MatchRoomHandler>(new MatchRoomHandler(this.core, this));
            this.AddCommandHandler<NamedRoomHandler>(new NamedRoomHandler(this.core, this));
            this.AddCommandHandler<MatchPartyStartHandler>(new MatchPartyStartHandler(this.core, this));
            this.AddCommandHandler<MatchPartyCancelHandler>(new MatchPartyCancelHandler(this.core, this));
            this.AddCommandHandler<MatchUserStartHandler>(new MatchUserStartHandler(this.core, this));
            this.AddCommandHandler<MatchUserDoneHandler>(new MatchUserDoneHandler(this.core, this));
            this.AddCommandHandler<MatchUserTimeoutHandler>(new MatchUserTimeoutHandler(this.core, this));
            this.AddCommandHandler<MatchUserCancelHandler>(new MatchUserCancelHandler(this.core, this));
            this.AddCommandHandler<LeaveRoomHandler>(new LeaveRoomHandler(this.core, this));
            this.AddCommandHandler<GetChannelInfoHandler>(new GetChannelInfoHandler(this.core, this));
            this.AddCommandHandler<GetAllChannelInfoHandler>(new GetAllChannelInfoHandler(this.core, this));
            this.AddCommandHandler<GetChannelCountInfoHandler>(new GetChannelCountInfoHandler(this.core, this));
            this.AddCommandHandler<GetAllChannelCountInfoHandler>(new GetAllChannelCountInfoHandler(this.core, this));
            this.AddCommandHandler<MoveChannelHandler>(new MoveChannelHandler(this.core, this));
            this.AddCommandHandler<SnapShotHandler>(new SnapShotHandler(this.core, this));
            this.AddCommandHandler<LogoutHandler>(new LogoutHandler(this.core, this));

            // The types registered in this second group are never fetched by any request method in
            // this class.
            this.AddCommandHandler<ForceLogoutHandler>(new ForceLogoutHandler(this.core, this));
            this.AddCommandHandler<ForceLeaveRoomHandler>(new ForceLeaveRoomHandler(this.core, this));
            this.AddCommandHandler<MoveChannelNoticeHandler>(new MoveChannelNoticeHandler(this.core, this));
            this.AddCommandHandler<ClientStateHandler>(new ClientStateHandler(this.core, this));
            this.AddCommandHandler<NoticeHandler>(new NoticeHandler(this.core, this));
            this.AddCommandHandler<AdminKickoutNotiHandler>(new AdminKickoutNotiHandler(this.core, this));

        }

        /// <summary>
        /// Returns the session to its logged-out state: not logged in, no room (room id 0), empty
        /// channel id and user type, user id 0, and neither match running. Listeners, handlers and
        /// userData are kept, so the same agent can log in again with its callbacks still attached.
        /// </summary>
        internal void Reset()
        {
            this.SetLogin(false);
            this.SetJoinRoomFalse();
            this.SetChannelId("");
            this.SetUserId(0);
            this.SetUserType("");
            this.SetUserMatchInProgress(false);
            this.SetPartyMatchInProgress(false);
        }

        internal void SetChannelId(string channelId)
        {
            this.channelId = channelId;
        }

        /// <summary>
        /// Stores any object, including null, and overwrites the previous value.
        /// </summary>
        public void SetUserData(object userData)
        {
            this.userData = userData;
        }



        internal void SetUserType(string userType)
        {
            this.userType = userType;
        }

        /// <summary>
        /// Returns the channel id last set; after Reset this is the empty string.
        /// </summary>
        public string GetChannelId()
        {
            return this.channelId;
        }

        public object GetUserData()
        {
            return this.userData;
        }

        public string GetUserType()
        {
            return this.userType;
        }


        /// <summary>
        /// Passes the check to the connection agent reached through core.connector, together with
        /// apiName. This agent keeps no authentication state of its own.
        /// </summary>
        internal void CheckAuthenticated(string apiName)
        {
            this.core.connector.GetConnectionAgent().CheckAuthenticated(apiName);
        }

        /// <summary>
        /// A layered guard. Authentication is checked first and then the login flag, so a call made
        /// before authentication fails on the first check whatever the login flag says. The
        /// NotLoggedIn message names the api that was refused.
        /// </summary>
        internal void CheckLoggedIn(string apiName)
        {
            this.CheckAuthenticated(apiName);
            if (!this.isLoggedIn)
            {
                throw new NotLoggedIn(String.Format("User agent not logged in. Login before calling api.(apiName={0})", apiName));
            }
        }

        /// <summary>
        /// The guard used by most request methods. It runs CheckLoggedIn first, then tests the user
        /// match flag before the party flag, so if both flags were set, MatchUserInProgress is the
        /// exception thrown. For example, while isUserMatchInProgress is true, CreateRoom, Logout
        /// and even Send all throw here.
        /// </summary>
        internal void CheckNotMatching(string apiName)
        {
            this.CheckLoggedIn(apiName);
            if (this.isUserMatchInProgress)
            {
                throw new MatchUserInProgress(String.Format("User matching is in progress. Cancel match before calling api.(apiName={0})", apiName));
            }
            if (this.isPartyMatchInProgress)
            {
                throw new MatchPartyInProgress(String.Format("Party matching is in progress. Cancel match before calling api.(apiName={0})", apiName));
            }
        }

        /// <summary>
        /// The reverse of CheckNotMatching, used only by MatchUserCancel: it requires login and a
        /// running user match. Unlike the other guards, its message does not include apiName.
        /// </summary>
        private void CheckUserMatching(string apiName)
        {
            this.CheckLoggedIn(apiName);
            if (!this.isUserMatchInProgress)
            {
                throw new MatchUserNotInProgress(String.Format("User matching is not being performed."));
            }
        }

        /// <summary>
        /// The party counterpart of CheckUserMatching, used only by MatchPartyCancel. A running
        /// user match does not satisfy it.
        /// </summary>
        private void CheckPartyMatching(string apiName)
        {
            this.CheckLoggedIn(apiName);
            if (!this.isPartyMatchInProgress)
            {
                throw new MatchPartyNotInProgress(String.Format("Party matching is not being performed."));
            }
        }

        /// <summary>
        /// The shorter CreateRoom overloads fill what is missing with String.Empty for room name
        /// and matching group and null for payload and callback. For example, CreateRoom("lobby")
        /// becomes CreateRoom("", "lobby", "", null, null).
        /// </summary>
        public void CreateRoom(string roomType)
        {
            this.CreateRoom(String.Empty, roomType, String.Empty, null, null);
        }

        public void CreateRoom(string roomName, string roomType)
        {
            this.CreateRoom(roomName, roomType, String.Empty, null, null);
        }

        public void CreateRoom(string roomType, Payload payload)
        {
            this.CreateRoom(String.Empty, roomType, String.Empty, payload, null);
        }

        public void CreateRoom(string roomName, string roomType, Payload payload)
        {
            this.CreateRoom(roomName, roomType, String.Empty, payload, null);
        }

        public void CreateRoom(string roomName, string roomType, string matchingGroup, Payload payload)
        {
            this.CreateRoom(roomName, roomType, matchingGroup, payload, null);
        }

        /// <summary>
        /// The callback overloads differ only in passing onCreateRoom through; the callback is a
        /// per-call delegate, separate from the onCreateRoomListeners chain.
        /// </summary>
        public void CreateRoom(string roomType, DelUserOnCreateRoom onCreateRoom)
        {
            this.CreateRoom(String.Empty, roomType, String.Empty, null, onCreateRoom);
        }

        public void CreateRoom(string roomName, string roomType, DelUserOnCreateRoom onCreateRoom)
        {
            this.CreateRoom(roomName, roomType, String.Empty, null, onCreateRoom);
        }

        public void CreateRoom(string roomType, Payload payload, DelUserOnCreateRoom onCreateRoom)
        {
            this.CreateRoom(String.Empty, roomType, String.Empty, payload, onCreateRoom);
        }

        /// <summary>
        /// Requires login and no running match. The arguments reach the handler in the same order
        /// they arrive here.
        /// </summary>
        public void CreateRoom(string roomName, string roomType, string matchingGroup, Payload payload, DelUserOnCreateRoom onCreateRoom)
        {
            this.CheckNotMatching("CreateRoom");
            GetCommandHandler<CreateRoomHandler>().CreateRoom(roomName, roomType, matchingGroup, payload, onCreateRoom);
        }

        /// <summary>
        /// The LeaveRoom overloads default the payload and callback to null.
        /// </summary>
        public void LeaveRoom()
        {
            this.LeaveRoom(null, null);
        }

        public void LeaveRoom(Payload payload)
        {
            this.LeaveRoom(payload, null);
        }

        public void LeaveRoom(DelUserOnLeaveRoom onLeaveRoom)
        {
            this.LeaveRoom(null, onLeaveRoom);
        }

        /// <summary>
        /// Blocked while either match runs. Nothing here checks isJoinedRoom, so a call with no
        /// joined room still reaches the handler.
        /// </summary>
        public void LeaveRoom(Payload payload, DelUserOnLeaveRoom onLeaveRoom)
        {
            this.CheckNotMatching("LeaveRoom");
            GetCommandHandler<LeaveRoomHandler>().LeaveRoom(payload, onLeaveRoom);
        }

        /// <summary>
        /// Every MatchRoom overload fills missing arguments the same way: matchingUserCategory "",
        /// isMoveRoomIfJoinedRoom false, and payload, leaveRoomPayload and callback null. For
        /// example, MatchRoom("battle", "g1", true) becomes MatchRoom("battle", "g1", "", true,
        /// false, null, null, null).
        /// </summary>
        public void MatchRoom(string roomType, string matchingGroup, bool isCreateRoomIfNotJoinRoom)
        {
            this.MatchRoom(roomType, matchingGroup, "", isCreateRoomIfNotJoinRoom, false, null, null, null);
        }


        public void MatchRoom(string roomType, string matchingGroup, string matchingUserCategory, bool isCreateRoomIfNotJoinRoom)
        {
            this.MatchRoom(roomType, matchingGroup, matchingUserCategory, isCreateRoomIfNotJoinRoom, false, null, null, null);
        }

        public void MatchRoom(string roomType, string matchingGroup, bool isCreateRoomIfNotJoinRoom, DelUserOnMatchRoom onMatchRoom)
        {
            this.MatchRoom(roomType, matchingGroup, "", isCreateRoomIfNotJoinRoom, false, null, null, onMatchRoom);
        }


        public void MatchRoom(string roomType, string matchingGroup, string matchingUserCategory, bool isCreateRoomIfNotJoinRoom, DelUserOnMatchRoom onMatchRoom)
        {
            this.MatchRoom(roomType, matchingGroup, matchingUserCategory, isCreateRoomIfNotJoinRoom, false, null, null, onMatchRoom);
        }



        /// <summary>
        /// The payload overloads keep isMoveRoomIfJoinedRoom false. Only the overloads that take
        /// two booleans can turn it on.
        /// </summary>
        public void MatchRoom(string roomType, string matchingGroup, bool isCreateRoomIfNotJoinRoom, Payload payload)
        {
            this.MatchRoom(roomType, matchingGroup, "", isCreateRoomIfNotJoinRoom, false, payload, null, null);
        }


        public void MatchRoom(string roomType, string matchingGroup, string matchingUserCategory, bool isCreateRoomIfNotJoinRoom, Payload payload)
        {
            this.MatchRoom(roomType, matchingGroup, matchingUserCategory, isCreateRoomIfNotJoinRoom, false, payload, null, null);
        }

        public void MatchRoom(string roomType, string matchingGroup, bool isCreateRoomIfNotJoinRoom, Payload payload, DelUserOnMatchRoom onMatchRoom)
        {
            this.MatchRoom(roomType, matchingGroup, "", isCreateRoomIfNotJoinRoom, false, payload, null, onMatchRoom);
        }

        public void MatchRoom(string roomType, string matchingGroup, string matchingUserCategory, bool isCreateRoomIfNotJoinRoom, Payload payload, DelUserOnMatchRoom onMatchRoom)
        {
            this.MatchRoom(roomType, matchingGroup, matchingUserCategory, isCreateRoomIfNotJoinRoom, false, payload, null, onMatchRoom);
        }

        /// <summary>
        /// The second boolean is isMoveRoomIfJoinedRoom. With two adjacent bool parameters, a call
        /// that swaps them still compiles and changes the behaviour requested.
        /// </summary>
        public void MatchRoom(string roomType, string matchingGroup, bool isCreateRoomIfNotJoinRoom, bool isMoveRoomIfJoinedRoom)
        {
            this.MatchRoom(roomType, matchingGroup, "", isCreateRoomIfNotJoinRoom, isMoveRoomIfJoinedRoom, null, null, null);
        }

        public void MatchRoom(string roomType, string matchingGroup, string matchingUserCategory, bool isCreateRoomIfNotJoinRoom, bool isMoveRoomIfJoinedRoom)
        {
            this.MatchRoom(roomType, matchingGroup, matchingUserCategory, isCreateRoomIfNotJoinRoom, isMoveRoomIfJoinedRoom, null, null, null);
        }

        public void MatchRoom(string roomType, string matchingGroup, bool isCreateRoomIfNotJoinRoom, bool isMoveRoomIfJoinedRoom, DelUserOnMatchRoom onMatchRoom)
        {
            this.MatchRoom(roomType, matchingGroup, "", isCreateRoomIfNotJoinRoom, isMoveRoomIfJoinedRoom, null, null, onMatchRoom);
        }

        public void MatchRoom(string roomType, string matchingGroup, string matchingUserCategory, bool isCreateRoomIfNotJoinRoom, bool isMoveRoomIfJoinedRoom, DelUserOnMatchRoom onMatchRoom)
        {
            this.MatchRoom(roomType, matchingGroup, matchingUserCategory, isCreateRoomIfNotJoinRoom, isMoveRoomIfJoinedRoom, null, null, onMatchRoom);
        }

        public void MatchRoom(string roomType, string matchingGroup, bool isCreateRoomIfNotJoinRoom, bool isMoveRoomIfJoinedRoom, Payload payload)
        {
            this.MatchRoom(roomType, matchingGroup, "", isCreateRoomIfNotJoinRoom, isMoveRoomIfJoinedRoom, payload, null, null);
        }

        public void MatchRoom(string roomType, string matchingGroup, string matchingUserCategory, bool isCreateRoomIfNotJoinRoom, bool isMoveRoomIfJoinedRoom, Payload payload)
        {
            this.MatchRoom(roomType, matchingGroup, matchingUserCategory, isCreateRoomIfNotJoinRoom, isMoveRoomIfJoinedRoom, payload, null, null);
        }

        public void MatchRoom(string roomType, string matchingGroup, bool isCreateRoomIfNotJoinRoom, bool isMoveRoomIfJoinedRoom, Payload payload, DelUserOnMatchRoom onMatchRoom)
        {
            this.MatchRoom(roomType, matchingGroup, "", isCreateRoomIfNotJoinRoom, isMoveRoomIfJoinedRoom, payload, null, onMatchRoom);
        }

        public void MatchRoom(string roomType, string matchingGroup, string matchingUserCategory, bool isCreateRoomIfNotJoinRoom, bool isMoveRoomIfJoinedRoom, Payload payload, DelUserOnMatchRoom onMatchRoom)
        {
            this.MatchRoom(roomType, matchingGroup, matchingUserCategory, isCreateRoomIfNotJoinRoom, isMoveRoomIfJoinedRoom, payload, null, onMatchRoom);
        }

        /// <summary>
        /// Only these forms and the full overload accept leaveRoomPayload, a second payload kept
        /// separate from the match payload. Every other overload sends null for it.
        /// </summary>
        public void MatchRoom(string roomType, string matchingGroup, bool isCreateRoomIfNotJoinRoom, bool isMoveRoomIfJoinedRoom, Payload payload, Payload leaveRoomPayload)
        {
            this.MatchRoom(roomType, matchingGroup, "", isCreateRoomIfNotJoinRoom, isMoveRoomIfJoinedRoom, payload, leaveRoomPayload, null);
        }

        public void MatchRoom(string roomType, string matchingGroup, string matchingUserCategory, bool isCreateRoomIfNotJoinRoom, bool isMoveRoomIfJoinedRoom, Payload payload, Payload leaveRoomPayload)
        {
            this.MatchRoom(roomType, matchingGroup, matchingUserCategory, isCreateRoomIfNotJoinRoom, isMoveRoomIfJoinedRoom, payload, leaveRoomPayload, null);
        }


        /// <summary>
        /// The handler takes the two booleans first, before room type and group, so the argument
        /// order changes at this call. Keep the positions matched when editing either signature.
        /// </summary>
        public void MatchRoom(string roomType, string matchingGroup, string matchingUserCategory, bool isCreateRoomIfNotJoinRoom, bool isMoveRoomIfJoinedRoom, Payload payload, Payload leaveRoomPayload, DelUserOnMatchRoom onMatchRoom)
        {
            this.CheckNotMatching("MatchRoom");
            GetCommandHandler<MatchRoomHandler>().MatchRoom(isCreateRoomIfNotJoinRoom, isMoveRoomIfJoinedRoom, roomType, matchingGroup, matchingUserCategory, payload, leaveRoomPayload, onMatchRoom);
        }

        /// <summary>
        /// isParty has no default and must always be given. Payload and callback default to null.
        /// </summary>
        public void NamedRoom(string roomType, string roomName, bool isParty)
        {
            this.NamedRoom(roomType, roomName, isParty, null, null);
        }

        public void NamedRoom(string roomType, string roomName, bool isParty, Payload payload)
        {
            this.NamedRoom(roomType, roomName, isParty, payload, null);
        }

        public void NamedRoom(string roomType, string roomName, bool isParty, Payload payload, DelUserOnNamedRoom onNamedRoom)
        {
            this.CheckNotMatching("NamedRoom");
            GetCommandHandler<NamedRoomHandler>().NamedRoom(roomType, roomName, isParty, payload, onNamedRoom);
        }

        /// <summary>
        /// The MatchUserStart overloads default the payload and callback to null.
        /// </summary>
        public void MatchUserStart(string roomType, string matchingGroup)
        {
            this.MatchUserStart(roomType, matchingGroup, null, null);
        }

        public void MatchUserStart(string roomType, string matchingGroup, Payload payload)
        {
            this.MatchUserStart(roomType, matchingGroup, payload, null);
        }

        public void MatchUserStart(string roomType, string matchingGroup, DelUserOnMatchUserStart onMatchUserStart)
        {
            this.MatchUserStart(roomType, matchingGroup, null, onMatchUserStart);
        }

        /// <summary>
        /// Refused while either match flag is set, so through this method a user match cannot start
        /// on top of a running user or party match.
        /// </summary>
        public void MatchUserStart(string roomType, string matchingGroup, Payload payload, DelUserOnMatchUserStart onMatchUserStart)
        {
            this.CheckNotMatching("MatchUserStart");
            GetCommandHandler<MatchUserStartHandler>().MatchUserStart(roomType, matchingGroup, payload, onMatchUserStart);
        }

        /// <summary>
        /// The shorter overload sends a null callback.
        /// </summary>
        public void MatchUserCancel(string roomType)
        {
            this.MatchUserCancel(roomType, null);
        }

        /// <summary>
        /// Unlike the other requests, this requires isUserMatchInProgress to be true. Calling it
        /// when no user match is running throws MatchUserNotInProgress, and the handler is never
        /// called.
        /// </summary>
        public void MatchUserCancel(string roomType, DelUserOnMatchUserCancel onMatchUserCancel)
        {
            this.CheckUserMatching("MatchUserCancel");
            GetCommandHandler<MatchUserCancelHandler>().MatchUserCancel(roomType, onMatchUserCancel);
        }

        /// <summary>
        /// Here the payload is a required parameter even in the shortest overload, though null can
        /// still be passed.
        /// </summary>
        public void MatchPartyStart(string roomType, string matchingGroup, Payload payload)
        {
            this.MatchPartyStart(roomType, matchingGroup, payload, null);
        }

        /// <summary>
        /// Shares the CheckNotMatching guard with MatchUserStart, so a party match is also refused
        /// while a user match runs.
        /// </summary>
        public void MatchPartyStart(string roomType, string matchingGroup, Payload payload, DelUserOnMatchPartyStart onMatchPartyStart)
        {
            this.CheckNotMatching("MatchPartyStart");
            GetCommandHandler<MatchPartyStartHandler>().MatchPartyStart(roomType, matchingGroup, payload, onMatchPartyStart);
        }

        public void MatchPartyCancel(string roomType)
        {
            this.MatchPartyCancel(roomType, null);
        }

        /// <summary>
        /// Requires a running party match. A running user match alone makes this throw
        /// MatchPartyNotInProgress.
        /// </summary>
        public void MatchPartyCancel(string roomType, DelUserOnMatchPartyCancel onMatchPartyCancel)
        {
            this.CheckPartyMatching("MatchPartyCancel");
            GetCommandHandler<MatchPartyCancelHandler>().MatchPartyCancel(roomType, onMatchPartyCancel);
        }

        /// <summary>
        /// An internal setter; in this class only Reset calls it. The value it stores decides
        /// whether CheckNotMatching or CheckUserMatching throws.
        /// </summary>
        internal void SetUserMatchInProgress(bool isUserMatchInProgress)
        {
            this.isUserMatchInProgress = isUserMatchInProgress;
        }

        public bool IsUserMatchInProgress()
        {
            return this.isUserMatchInProgress;
        }

        /// <summary>
        /// An internal setter; in this class only Reset calls it. It feeds CheckNotMatching and
        /// CheckPartyMatching.
        /// </summary>
        internal void SetPartyMatchInProgress(bool isPartyMatchInProgress)
        {
            this.isPartyMatchInProgress = isPartyMatchInProgress;
        }

        public bool IsPartyMatchInProgress()
        {
            return this.isPartyMatchInProgress;
        }

        /// <summary>
        /// True when either kind of match is running. This is the same condition that makes
        /// CheckNotMatching throw once the login checks have passed.
        /// </summary>
        public bool IsMatchInProgress()
        {
            return this.isUserMatchInProgress || this.isPartyMatchInProgress;
        }

        /// <summary>
        /// The JoinRoom overloads default matchingUserCategory to "" and the payload and callback
        /// to null.
        /// </summary>
        public void JoinRoom(string roomType, int roomId)
        {
            this.JoinRoom(roomType, roomId, "", null, null);
        }

        public void JoinRoom(string roomType, int roomId, string matchingUserCategory)
        {
            this.JoinRoom(roomType, roomId, matchingUserCategory, null, null);
        }

        public void JoinRoom(string roomType, int roomId, Payload payload)
        {
            this.JoinRoom(roomType, roomId, "", payload, null);
        }

        public void JoinRoom(string roomType, int roomId, string matchingUserCategory, Payload payload)
        {
            this.JoinRoom(roomType, roomId, matchingUserCategory, payload, null);
        }

        public void JoinRoom(string roomType, int roomId, Payload payload, DelUserOnJoinRoom onJoinRoom)
        {
            this.JoinRoom(roomType, roomId, "", payload, onJoinRoom);
        }

        /// <summary>
        /// roomId is sent as given. It is not compared with the room already joined, or with the
        /// stored roomId field.
        /// </summary>
        public void JoinRoom(string roomType, int roomId, string matchingUserCategory, Payload payload, DelUserOnJoinRoom onJoinRoom)
        {
            this.CheckNotMatching("JoinRoom");
            GetCommandHandler<JoinRoomHandler>().JoinRoom(roomType, roomId, matchingUserCategory, payload, onJoinRoom);
        }

        /// <summary>
        /// Clears the joined flag and sets the stored room id to 0, the value LoginInfo also reads
        /// as "no room".
        /// </summary>
        internal void SetJoinRoomFalse()
        {
            this.SetJoinRoom(false, 0);
        }

        /// <summary>
        /// Sets the flag and the id in one step so the two cannot disagree. Callers pass true with
        /// the joined room's id, or false with 0.
        /// </summary>
        internal void SetJoinRoom(bool isJoinRoom, int roomId)
        {
            this.isJoinedRoom = isJoinRoom;
            this.roomId = roomId;
        }

        public bool IsJoinedRoom()
        {
            return this.isJoinedRoom;
        }

        /// <summary>
        /// The Snapshot overloads default the payload and callback to null, and the request is
        /// blocked while matching.
        /// </summary>
        public void Snapshot()
        {
            this.Snapshot(null, null);
        }

        public void Snapshot(Payload payload)
        {
            this.Snapshot(payload, null);
        }

        public void Snapshot(Payload payload, DelUserOnSnapshot onSnapshot)
        {
            this.CheckNotMatching("Snapshot");
            GetCommandHandler<SnapShotHandler>().Snapshot(payload, onSnapshot);
        }

        /// <summary>
        /// Without arguments, the query targets this agent's own service name and current channel
        /// id, read at the moment of the call. After Reset the channel id is empty.
        /// </summary>
        public void GetChannelInfo()
        {
            this.GetChannelInfo(GetServiceName(), GetChannelId(), null);
        }

        public void GetChannelInfo(string serviceName, string channelId)
        {
            this.GetChannelInfo(serviceName, channelId, null);
        }

        public void GetChannelInfo(DelUserOnChannelInfo onChannelInfo)
        {
            this.GetChannelInfo(GetServiceName(), GetChannelId(), onChannelInfo);
        }

        public void GetChannelInfo(string serviceName, string channelId, DelUserOnChannelInfo onChannelInfo)
        {
            this.CheckNotMatching("GetChannelInfo");
            GetCommandHandler<GetChannelInfoHandler>().GetChannelInfo(serviceName, channelId, onChannelInfo);
        }

        /// <summary>
        /// Without a service name, GetServiceName() supplies this agent's own service.
        /// </summary>
        public void GetAllChannelInfo()
        {
            this.GetAllChannelInfo(GetServiceName(), null);
        }

        public void GetAllChannelInfo(string serviceName)
        {
            this.GetAllChannelInfo(serviceName, null);
        }

        public void GetAllChannelInfo(DelUserOnAllChannelInfo onAllChannelInfo)
        {
            this.GetAllChannelInfo(GetServiceName(), onAllChannelInfo);
        }

        public void GetAllChannelInfo(string serviceName, DelUserOnAllChannelInfo onAllChannelInfo)
        {
            this.CheckNotMatching("GetAllChannelInfo");
            GetCommandHandler<GetAllChannelInfoHandler>().GetAllChannelInfo(serviceName, onAllChannelInfo);
        }

        /// <summary>
        /// Unlike the other no-argument forms, this routes through the two-string overload, which
        /// then supplies the null callback. The result is the same as passing null directly.
        /// </summary>
        public void GetChannelCountInfo()
        {
            this.GetChannelCountInfo(GetServiceName(), GetChannelId());
        }

        public void GetChannelCountInfo(string serviceName, string channelId)
        {
            this.GetChannelCountInfo(serviceName, channelId, null);
        }

        public void GetChannelCountInfo(DelUserOnChannelCountInfo onChannelCountInfo)
        {
            this.GetChannelCountInfo(GetServiceName(), GetChannelId(), onChannelCountInfo);
        }

        public void GetChannelCountInfo(string serviceName, string channelId, DelUserOnChannelCountInfo onChannelCountInfo)
        {
            this.CheckNotMatching("GetChannelCountInfo");
            GetCommandHandler<GetChannelCountInfoHandler>().GetChannelCountInfo(serviceName, channelId, onChannelCountInfo);
        }

        /// <summary>
        /// Defaults to this agent's service and a null callback, like GetAllChannelInfo.
        /// </summary>
        public void GetAllChannelCountInfo()
        {
            this.GetAllChannelCountInfo(GetServiceName(), null);
        }

        public void GetAllChannelCountInfo(string serviceName)
        {
            this.GetAllChannelCountInfo(serviceName, null);
        }

        public void GetAllChannelCountInfo(DelUserOnAllChannelCountInfo onAllChannelCountInfo)
        {
            this.GetAllChannelCountInfo(GetServiceName(), onAllChannelCountInfo);
        }

        public void GetAllChannelCountInfo(string serviceName, DelUserOnAllChannelCountInfo onAllChannelCountInfo)
        {
            this.CheckNotMatching("GetAllChannelCountInfo");
            GetCommandHandler<GetAllChannelCountInfoHandler>().GetAllChannelCountInfo(serviceName, onAllChannelCountInfo);
        }

        /// <summary>
        /// The MoveChannel overloads default the payload and callback to null. The stored channelId
        /// is not changed here.
        /// </summary>
        public void MoveChannel(string channelId)
        {
            this.MoveChannel(channelId, null, null);
        }

        public void MoveChannel(string channelId, Payload payload)
        {
            this.MoveChannel(channelId, payload, null);
        }

        public void MoveChannel(string channelId, Payload payload, DelUserOnMoveChannel onMoveChannel)
        {
            this.CheckNotMatching("MoveChannel");
            GetCommandHandler<MoveChannelHandler>().MoveChannel(channelId, payload, onMoveChannel);
        }

        /// <summary>
        /// The Login overloads default channelId to String.Empty and the payload and callback to
        /// null.
        /// </summary>
        public void Login(string userType)
        {
            this.Login(userType, String.Empty, null, null);
        }

        public void Login(string userType, DelUserOnLogin onLogin)
        {
            this.Login(userType, String.Empty, null, onLogin);
        }

        public void Login(string userType, string channelId, Payload payload)
        {
            this.Login(userType, channelId, payload, null);
        }

        /// <summary>
        /// Only authentication is required here, not the login or match checks that guard every
        /// other request, so Login can also be called while isLoggedIn is already true. The handler
        /// takes the payload before channelId, so the order differs from this method's parameters.
        /// </summary>
        public void Login(string userType, string channelId, Payload payload, DelUserOnLogin onLogin)
        {
            this.CheckAuthenticated("Login");
            GetCommandHandler<LoginHandler>().Login(userType, payload, channelId, onLogin);
        }

        /// <summary>
        /// An internal setter; in this class only Reset calls it. CheckLoggedIn reads this flag for
        /// every guarded request.
        /// </summary>
        internal void SetLogin(bool isLogined)
        {
            this.isLoggedIn = isLogined;
        }

        public bool IsLoggedIn()
        {
            return this.isLoggedIn;
        }

        public void Logout()
        {
            this.Logout(null);
        }

        /// <summary>
        /// Logout is refused while a match runs, so the match has to end or be cancelled first.
        /// </summary>
        public void Logout(DelUserOnLogout onLogout)
        {
            this.CheckNotMatching("Logout");
            GetCommandHandler<LogoutHandler>().Logout(onLogout);
        }

        /// <summary>
        /// Raw packet requests and sends are guarded like the typed calls: login is required and no
        /// match may be running. The text passed as the api name carries the packet's message name,
        /// or the list size for batches, so the NotLoggedIn and match exceptions show what was
        /// attempted.
        /// </summary>
        public override void Request(Packet packet)
        {
            this.CheckNotMatching($"Request, packet.messageName={PacketHelper.GetMessageName(packet)}");
            base.Request(packet);
        }

        /// <summary>
        /// The list overload reads packetList.Count to build the api name before the base method is
        /// called.
        /// </summary>
        public override void Request(List<Packet> packetList)
        {
            this.CheckNotMatching($"Request, packetList.count={packetList.Count}");
            base.Request(packetList);
        }

        /// <summary>
        /// The same guard as Request; the base Send runs only when every check passes.
        /// </summary>
        public override void Send(Packet packet)
        {
            this.CheckNotMatching($"Send, packet.messageName={PacketHelper.GetMessageName(packet)}");
            base.Send(packet);
        }

        public override void Send(List<Packet> packetList)
        {
            this.CheckNotMatching($"Send, packetList.count={packetList.Count}");
            base.Send(packetList);
        }



        /// <summary>
        /// Subscribes each method of the listener to the matching public chain and records the
        /// object in listeners; null is ignored. Adding the same object twice subscribes its
        /// methods twice, so every event reaches it twice until it is removed twice. The two error
        /// handlers are taken through casts to the two error interfaces.
        /// </summary>
        public void AddUserListener(IUserListener listener)
        {
            if (listener == null)
            {
                return;
            }

            this.listeners.Add(listener);
            this.onLoginListeners += listener.OnLogin;
            this.onMatchRoomListeners += listener.OnMatchRoom;
            this.onCreateRoomListeners += listener.OnCreateRoom;
            this.onJoinRoomListeners += listener.OnJoinRoom;
            this.onNamedRoomListeners += listener.OnNamedRoom;
            this.onMatchPartyStartListeners += listener.OnMatchPartyStart;
            this.onMatchPartyCancelListeners += listener.OnMatchPartyCancel;
            this.onMatchUserStartListeners += listener.OnMatchUserStart;
            this.onMatchUserDoneListeners += listener.OnMatchUserDone;
            this.onMatchUserTimeoutListeners += listener.OnMatchUserTimeout;
            this.onMatchUserCancelListeners += listener.OnMatchUserCancel;
            this.onLeaveRoomListeners += listener.OnLeaveRoom;
            this.onChannelInfoListeners += listener.OnChannelInfo;
            this.onAllChannelInfoListeners += listener.OnAllChannelInfo;
            this.onChannelCountInfoListeners += listener.OnChannelCountInfo;
            this.onAllChannelCountInfoListeners += listener.OnAllChannelCountInfo;
            this.onMoveChannelListeners += listener.OnMoveChannel;
            this.onSnapshotListeners += listener.OnSnapshot;
            this.onErrorCommandListeners += ((IUserOnErrorCommand)listener).OnError;
            this.onErrorCustomCommandListeners += ((IUserOnErrorCustomCommand)listener).OnError;
            this.onLogoutListeners += listener.OnLogout;
            this.onNoticeListeners += listener.OnNotice;
            this.onAdminKickoutListeners += listener.OnAdminKickout;
            this.onSessionCloseListeners += listener.OnSessionClose;
            this.core.logger.Debug($"Added a user listener to user agent.");
        }

        /// <summary>
        /// The internal counterpart of AddUserListener, using the internal list and chains. It
        /// writes no debug log.
        /// </summary>
        internal void AddUserInternalListener(InternalInterface.IUserListener listener)
        {
            if (listener == null)
            {
                return;
            }

            this.internalListeners.Add(listener);
            this.onLoginInternalListeners += listener.OnLogin;
            this.onMatchRoomInternalListeners += listener.OnMatchRoom;
            this.onCreateRoomInternalListeners += listener.OnCreateRoom;
            this.onJoinRoomInternalListeners += listener.OnJoinRoom;
            this.onNamedRoomInternalListeners += listener.OnNamedRoom;
            this.onMatchPartyStartInternalListeners += listener.OnMatchPartyStart;
            this.onMatchPartyCancelInternalListeners += listener.OnMatchPartyCancel;
            this.onMatchUserStartInternalListeners += listener.OnMatchUserStart;
            this.onMatchUserDoneInternalListeners += listener.OnMatchUserDone;
            this.onMatchUserTimeoutInternalListeners += listener.OnMatchUserTimeout;
            this.onMatchUserCancelInternalListeners += listener.OnMatchUserCancel;
            this.onLeaveRoomInternalListeners += listener.OnLeaveRoom;
            this.onChannelInfoInternalListeners += listener.OnChannelInfo;
            this.onAllChannelInfoInternalListeners += listener.OnAllChannelInfo;
            this.onChannelCountInfoInternalListeners += listener.OnChannelCountInfo;
            this.onAllChannelCountInfoInternalListeners += listener.OnAllChannelCountInfo;
            this.onMoveChannelInternalListeners += listener.OnMoveChannel;
            this.onSnapshotInternalListeners += listener.OnSnapshot;
            this.onErrorCommandInternalListeners += ((InternalInterface.IUserOnErrorCommand)listener).OnError;
            this.onErrorCustomCommandInternalListeners += ((InternalInterface.IUserOnErrorCustomCommand)listener).OnError;
            this.onLogoutInternalListeners += listener.OnLogout;
            this.onNoticeInternalListeners += listener.OnNotice;
            this.onAdminKickoutInternalListeners += listener.OnAdminKickout;
            this.onSessionCloseInternalListeners += listener.OnSessionClose;
        }

        /// <summary>
        /// Subscribes only eight events: leave room, logout, move channel, match user done, match
        /// user timeout, notice, admin kickout and session close. These share the public chains
        /// with AddUserListener, so an object registered both ways receives these eight events
        /// twice.
        /// </summary>
        public void AddUserNotificationListener(IUserNotificationListener listener)
        {
            if (listener == null)
            {
                return;
            }

            this.notificationListeners.Add(listener);
            this.onLeaveRoomListeners += listener.OnLeaveRoom;
            this.onLogoutListeners += listener.OnLogout;
            this.onMoveChannelListeners += listener.OnMoveChannel;
            this.onMatchUserDoneListeners += listener.OnMatchUserDone;
            this.onMatchUserTimeoutListeners += listener.OnMatchUserTimeout;
            this.onNoticeListeners += listener.OnNotice;
            this.onAdminKickoutListeners += listener.OnAdminKickout;
            this.onSessionCloseListeners += listener.OnSessionClose;
            this.core.logger.Debug($"Added a user notification listener to user agent.");
        }

        /// <summary>
        /// The internal counterpart of AddUserNotificationListener, on the internal chains and with
        /// no logging.
        /// </summary>
        internal void AddUserInternalNotificationListener(InternalInterface.IUserNotificationListener listener)
        {
            if (listener == null)
            {
                return;
            }

            this.internalNotificationListeners.Add(listener);
            this.onLeaveRoomInternalListeners += listener.OnLeaveRoom;
            this.onLogoutInternalListeners += listener.OnLogout;
            this.onMoveChannelInternalListeners += listener.OnMoveChannel;
            this.onMatchUserDoneInternalListeners += listener.OnMatchUserDone;
            this.onMatchUserTimeoutInternalListeners += listener.OnMatchUserTimeout;
            this.onNoticeInternalListeners += listener.OnNotice;
            this.onAdminKickoutInternalListeners += listener.OnAdminKickout;
            this.onSessionCloseInternalListeners += listener.OnSessionClose;
        }

        /// <summary>
        /// Error listeners have their own list and join only the command-error chain; they receive
        /// no other event.
        /// </summary>
        public void AddUserErrorListener(IUserOnErrorCommand listener)
        {
            if (listener == null)
            {
                return;
            }

            this.errorCommandListeners.Add(listener);
            this.onErrorCommandListeners += listener.OnError;
            this.core.logger.Debug($"Added a user error listener to user agent.");
        }

        /// <summary>
        /// Internal version; it feeds the chain that OnCustomError does not use.
        /// </summary>
        internal void AddUserInternalErrorListener(InternalInterface.IUserOnErrorCommand listener)
        {
            if (listener == null)
            {
                return;
            }

            this.internalErrorCommandListeners.Add(listener);
            this.onErrorCommandInternalListeners += listener.OnError;
        }

        /// <summary>
        /// Joins the custom-command error chain that OnCustomError invokes. The list is separate
        /// from errorCommandListeners.
        /// </summary>
        public void AddUserErrorListener(IUserOnErrorCustomCommand listener)
        {
            if (listener == null)
            {
                return;
            }

            this.errorCustomCommandListeners.Add(listener);
            this.onErrorCustomCommandListeners += listener.OnError;
            this.core.logger.Debug($"Added a user error listener to user agent.");
        }

        /// <summary>
        /// Adds to the internal custom error chain, which OnCustomError calls before the public
        /// one.
        /// </summary>
        internal void AddUserInternalErrorListener(InternalInterface.IUserOnErrorCustomCommand listener)
        {
            if (listener == null)
            {
                return;
            }

            this.internalErrorCustomCommandListeners.Add(listener);
            this.onErrorCustomCommandInternalListeners += listener.OnError;
        }

        /// <summary>
        /// Answers from the listener list only, not from the delegate chains, and null gives false.
        /// A handler placed on a chain by assigning a delegate field directly is not seen here.
        /// </summary>
        public bool ContainsUserListener(IUserListener listener)
        {
            if (listener == null)
            {
                return false;
            }
            return this.listeners.Contains(listener);
        }

        /// <summary>
        /// Internal counterpart; it checks only internalListeners.
        /// </summary>
        internal bool ContainsUserInternalListener(InternalInterface.IUserListener listener)
        {
            if (listener == null)
            {
                return false;
            }
            return this.internalListeners.Contains(listener);
        }

        /// <summary>
        /// Checks only the notification list, so an object added only through AddUserListener gives
        /// false here.
        /// </summary>
        public bool ContainsUserNotificationListener(IUserNotificationListener listener)
        {
            if (listener == null)
            {
                return false;
            }
            return this.notificationListeners.Contains(listener);
        }

        internal bool ContainsUserInternalNotificationListener(InternalInterface.IUserNotificationListener listener)
        {
            if (listener == null)
            {
                return false;
            }
            return this.internalNotificationListeners.Contains(listener);
        }

        /// <summary>
        /// Checks only the error list for this interface. The custom error overload below checks
        /// its own list.
        /// </summary>
        public bool ContainsUserErrorListener(IUserOnErrorCommand listener)
        {
            if (listener == null)
            {
                return false;
            }
            return this.errorCommandListeners.Contains(listener);
        }

        internal bool ContainsUserInternalErrorListener(InternalInterface.IUserOnErrorCommand listener)
        {
            if (listener == null)
            {
                return false;
            }
            return this.internalErrorCommandListeners.Contains(listener);
        }

        public bool ContainsUserErrorListener(IUserOnErrorCustomCommand listener)
        {
            if (listener == null)
            {
                return false;
            }
            return this.errorCustomCommandListeners.Contains(listener);
        }

        internal bool ContainsUserInternalErrorListener(InternalInterface.IUserOnErrorCustomCommand listener)
        {
            if (listener == null)
            {
                return false;
            }
            return this.internalErrorCustomCommandListeners.Contains(listener);
        }

        /// <summary>
        /// Removes one list entry and one subscription per event; null is ignored. Delegate -=
        /// removes the last matching entry and leaves the chain unchanged when there is none, so a
        /// listener added twice needs two removals.
        /// </summary>
        public void RemoveUserListener(IUserListener listener)
        {
            if (listener == null)
            {
                return;
            }

            this.listeners.Remove(listener);
            this.onLoginListeners -= listener.OnLogin;
            this.onMatchRoomListeners -= listener.OnMatchRoom;
            this.onCreateRoomListeners -= listener.OnCreateRoom;
            this.onJoinRoomListeners -= listener.OnJoinRoom;
            this.onNamedRoomListeners -= listener.OnNamedRoom;
            this.onMatchPartyStartListeners -= listener.OnMatchPartyStart;
            this.onMatchPartyCancelListeners -= listener.OnMatchPartyCancel;
            this.onMatchUserStartListeners -= listener.OnMatchUserStart;
            this.onMatchUserDoneListeners -= listener.OnMatchUserDone;
            this.onMatchUserTimeoutListeners -= listener.OnMatchUserTimeout;
            this.onMatchUserCancelListeners -= listener.OnMatchUserCancel;
            this.onLeaveRoomListeners -= listener.OnLeaveRoom;
            this.onChannelInfoListeners -= listener.OnChannelInfo;
            this.onAllChannelInfoListeners -= listener.OnAllChannelInfo;
            this.onChannelCountInfoListeners -= listener.OnChannelCountInfo;
            this.onAllChannelCountInfoListeners -= listener.OnAllChannelCountInfo;
            this.onMoveChannelListeners -= listener.OnMoveChannel;
            this.onSnapshotListeners -= listener.OnSnapshot;
            this.onErrorCommandListeners -= ((IUserOnErrorCommand)listener).OnError;
            this.onErrorCustomCommandListeners -= ((IUserOnErrorCustomCommand)listener).OnError;
            this.onLogoutListeners -= listener.OnLogout;
            this.onNoticeListeners -= listener.OnNotice;
            this.onAdminKickoutListeners -= listener.OnAdminKickout;
            this.onSessionCloseListeners -= listener.OnSessionClose;
            this.core.logger.Debug($"Removed user listener from user agent.");
        }

        /// <summary>
        /// The internal counterpart of RemoveUserListener, on the internal list and chains, without
        /// logging.
        /// </summary>
        internal void RemoveUserInternalListener(InternalInterface.IUserListener listener)
        {
            if (listener == null)
            {
                return;
            }

            this.internalListeners.Remove(listener);
            this.onLoginInternalListeners -= listener.OnLogin;
            this.onMatchRoomInternalListeners -= listener.OnMatchRoom;
            this.onCreateRoomInternalListeners -= listener.OnCreateRoom;
            this.onJoinRoomInternalListeners -= listener.OnJoinRoom;
            this.onNamedRoomInternalListeners -= listener.OnNamedRoom;
            this.onMatchPartyStartInternalListeners -= listener.OnMatchPartyStart;
            this.onMatchPartyCancelInternalListeners -= listener.OnMatchPartyCancel;
            this.onMatchUserStartInternalListeners -= listener.OnMatchUserStart;
            this.onMatchUserDoneInternalListeners -= listener.OnMatchUserDone;
            this.onMatchUserTimeoutInternalListeners -= listener.OnMatchUserTimeout;
            this.onMatchUserCancelInternalListeners -= listener.OnMatchUserCancel;
            this.onLeaveRoomInternalListeners -= listener.OnLeaveRoom;
            this.onChannelInfoInternalListeners -= listener.OnChannelInfo;
            this.onAllChannelInfoInternalListeners -= listener.OnAllChannelInfo;
            this.onChannelCountInfoInternalListeners -= listener.OnChannelCountInfo;
            this.onAllChannelCountInfoInternalListeners -= listener.OnAllChannelCountInfo;
            this.onMoveChannelInternalListeners -= listener.OnMoveChannel;
            this.onSnapshotInternalListeners -= listener.OnSnapshot;
            this.onErrorCommandInternalListeners -= ((InternalInterface.IUserOnErrorCommand)listener).OnError;
            this.onErrorCustomCommandInternalListeners -= ((InternalInterface.IUserOnErrorCustomCommand)listener).OnError;
            this.onLogoutInternalListeners -= listener.OnLogout;
            this.onNoticeInternalListeners -= listener.OnNotice;
            this.onAdminKickoutInternalListeners -= listener.OnAdminKickout;
            this.onSessionCloseInternalListeners -= listener.OnSessionClose;
        }

        /// <summary>
        /// Takes off only the eight events that AddUserNotificationListener added, and one list
        /// entry.
        /// </summary>
        public void RemoveUserNotificationListener(IUserNotificationListener listener)
        {
            if (listener == null)
            {
                return;
            }

            this.notificationListeners.Remove(listener);
            this.onLeaveRoomListeners -= listener.OnLeaveRoom;
            this.onLogoutListeners -= listener.OnLogout;
            this.onMoveChannelListeners -= listener.OnMoveChannel;
            this.onMatchUserDoneListeners -= listener.OnMatchUserDone;
            this.onMatchUserTimeoutListeners -= listener.OnMatchUserTimeout;
            this.onNoticeListeners -= listener.OnNotice;
            this.onAdminKickoutListeners -= listener.OnAdminKickout;
            this.onSessionCloseListeners -= listener.OnSessionClose;
            this.core.logger.Debug($"Removed user notification listener from user agent.");
        }

        /// <summary>
        /// The internal counterpart; it takes off the same eight events from the internal chains.
        /// </summary>
        internal void RemoveUserInternalNotificationListener(InternalInterface.IUserNotificationListener listener)
        {
            if (listener == null)
            {
                return;
            }

            this.internalNotificationListeners.Remove(listener);
            this.onLeaveRoomInternalListeners -= listener.OnLeaveRoom;
            this.onLogoutInternalListeners -= listener.OnLogout;
            this.onMoveChannelInternalListeners -= listener.OnMoveChannel;
            this.onMatchUserDoneInternalListeners -= listener.OnMatchUserDone;
            this.onMatchUserTimeoutInternalListeners -= listener.OnMatchUserTimeout;
            this.onNoticeInternalListeners -= listener.OnNotice;
            this.onAdminKickoutInternalListeners -= listener.OnAdminKickout;
            this.onSessionCloseInternalListeners -= listener.OnSessionClose;
        }

        /// <summary>
        /// Removes one list entry and one subscription from the command-error chain.
        /// </summary>
        public void RemoveUserErrorListener(IUserOnErrorCommand listener)
        {
            if (listener == null)
            {
                return;
            }

            this.errorCommandListeners.Remove(listener);
            this.onErrorCommandListeners -= listener.OnError;
            this.core.logger.Debug($"Removed user error listener from user agent.");
        }

        internal void RemoveUserErrorInternalListener(InternalInterface.IUserOnErrorCommand listener)
        {
            if (listener == null)
            {
                return;
            }

            this.internalErrorCommandListeners.Remove(listener);
            this.onErrorCommandInternalListeners -= listener.OnError;
        }

        /// <summary>
        /// Removes one list entry and one subscription from the public custom-error chain.
        /// </summary>
        public void RemoveUserErrorListener(IUserOnErrorCustomCommand listener)
        {
            if (listener == null)
            {
                return;
            }

            this.errorCustomCommandListeners.Remove(listener);
            this.onErrorCustomCommandListeners -= listener.OnError;
            this.core.logger.Debug($"Removed user error custom listener from user agent.");
        }

        internal void RemoveUserErrorInternalListener(InternalInterface.IUserOnErrorCustomCommand listener)
        {
            if (listener == null)
            {
                return;
            }

            this.internalErrorCustomCommandListeners.Remove(listener);
            this.onErrorCustomCommandInternalListeners -= listener.OnError;
        }

        /// <summary>
        /// Always removes message listeners through the base method. User listeners (lists, chains
        /// and handlers) are removed only when removeUserListeners is true, which is the default.
        /// Internal listeners are never touched here.
        /// </summary>
        public void RemoveAllListeners(bool removeUserListeners = true)
        {
            this.RemoveAllMessageListeners();
            if (removeUserListeners)
            {
                this.RemoveAllUserListeners();
            }
        }

        /// <summary>
        /// Clears command listeners, the four public lists and every public chain. Internal lists
        /// and chains are left as they are, so internal subscribers keep receiving events.
        /// </summary>
        public void RemoveAllUserListeners()
        {
            this.RemoveAllCommandListeners();

            this.listeners.Clear();
            this.notificationListeners.Clear();
            this.errorCommandListeners.Clear();
            this.errorCustomCommandListeners.Clear();

            this.onLoginListeners = null;
            this.onMatchRoomListeners = null;
            this.onCreateRoomListeners = null;
            this.onJoinRoomListeners = null;
            this.onNamedRoomListeners = null;
            this.onMatchPartyStartListeners = null;
            this.onMatchPartyCancelListeners = null;
            this.onMatchUserStartListeners = null;
            this.onMatchUserDoneListeners = null;
            this.onMatchUserTimeoutListeners = null;
            this.onMatchUserCancelListeners = null;
            this.onLeaveRoomListeners = null;
            this.onChannelInfoListeners = null;
            this.onAllChannelInfoListeners = null;
            this.onChannelCountInfoListeners = null;
            this.onAllChannelCountInfoListeners = null;
            this.onMoveChannelListeners = null;
            this.onSnapshotListeners = null;
            this.onErrorCommandListeners = null;
            this.onErrorCustomCommandListeners = null;
            this.onLogoutListeners = null;
            this.onNoticeListeners = null;
            this.onAdminKickoutListeners = null;
            this.onSessionCloseListeners = null;

            // Registers fresh handler objects after RemoveAllCommandListeners, so the
            // GetCommandHandler lookups in the request methods can still find one of each type.
            this.InitCommandListeners();
        }

        /// <summary>
        /// Clears only the internal lists and chains. Unlike RemoveAllUserListeners, it does not
        /// rebuild the command handlers.
        /// </summary>
        internal void RemoveAllInternalUserListeners()
        {
            this.internalListeners.Clear();
            this.internalNotificationListeners.Clear();
            this.internalErrorCommandListeners.Clear();
            this.internalErrorCustomCommandListeners.Clear();

            this.onLoginInternalListeners = null;
            this.onMatchRoomInternalListeners = null;
            this.onCreateRoomInternalListeners = null;
            this.onJoinRoomInternalListeners = null;
            this.onNamedRoomInternalListeners = null;
            this.onMatchPartyStartInternalListeners = null;
            this.onMatchPartyCancelInternalListeners = null;
            this.onMatchUserStartInternalListeners = null;
            this.onMatchUserDoneInternalListeners = null;
            this.onMatchUserTimeoutInternalListeners = null;
            this.onMatchUserCancelInternalListeners = null;
            this.onLeaveRoomInternalListeners = null;
            this.onChannelInfoInternalListeners = null;
            this.onAllChannelInfoInternalListeners = null;
            this.onChannelCountInfoInternalListeners = null;
            this.onAllChannelCountInfoInternalListeners = null;
            this.onMoveChannelInternalListeners = null;
            this.onSnapshotInternalListeners = null;
            this.onErrorCommandInternalListeners = null;
            this.onErrorCustomCommandInternalListeners = null;
            this.onLogoutInternalListeners = null;
            this.onNoticeInternalListeners = null;
            this.onAdminKickoutInternalListeners = null;
            this.onSessionCloseInternalListeners = null;
        }


        /// <summary>
        /// Reports a custom command error, passing this agent, the error code and the message name.
        /// The internal chain runs first if set, then the public chain.
        /// </summary>
        internal override void OnCustomError(string msgName, ErrorCode errorCode)
        {
            if (this.onErrorCustomCommandInternalListeners != null)
            {
                this.onErrorCustomCommandInternalListeners(this, errorCode, msgName);
            }
            if (this.onErrorCustomCommandListeners != null)
            {
                this.onErrorCustomCommandListeners(this, errorCode, msgName);
            }
            else
            {
                // Reached whenever the public chain is null, even if internal listeners already
                // received the error.
                this.core.logger.Error($"No error listener for msg {msgName}. error is ignored.");
            }
        }

        /// <summary>
        /// An immutable login result: every setter is private and the constructor is internal, so
        /// outside code can read it but never build it.
        /// </summary>
        public sealed class LoginInfo
        {
            /// <summary>
            /// The rejoined room id and name become RoomId and RoomName. IsJoinedRoom is not
            /// assigned, because its value is computed from RoomId.
            /// </summary>
            internal LoginInfo(int userId, string userType, string serviceName, string channelId, Payload payload, bool isRelogined, int rejoinedRoomId,
                string rejoinedRoomName, Payload roomPayload, bool isMatching, Com.Privilix.Gameanvilcore.Protocol.InitSync initSync)
            {
                this.UserId = userId;
                this.UserType = userType;
                this.ServiceName = serviceName;
                this.ChannelId = channelId;
                this.Payload = payload;
                this.IsRelogined = isRelogined;
                this.RoomId = rejoinedRoomId;
                this.RoomName = rejoinedRoomName;
                this.RoomPayload = roomPayload;
                this.IsMatching = isMatching;
                this.InitSync = initSync;
            }

            public int UserId { get; private set; }
            public string UserType { get; private set; }
            public string ServiceName { get; private set; }
            public string ChannelId { get; private set; }
            public Payload Payload { get; private set; }
            public bool IsRelogined { get; private set; }
            /// <summary>
            /// Derived: true whenever RoomId is not 0. For example, RoomId 0 gives false and RoomId
            /// 42 gives true. The private setter has an empty body, so assigning to it has no
            /// effect.
            /// </summary>
            public bool IsJoinedRoom
            {
                get
                {
                    return !0.Equals(this.RoomId);
                }

                private set
                {
                }
            }
            public int RoomId { get; private set; }
            public string RoomName { get; private set; }
            public Payload RoomPayload { get; private set; }
            public bool IsMatching { get; private set; }
            /// <summary>
            /// The initial sync data from the login, visible only inside the assembly.
            /// </summary>
            internal Com.Privilix.Gameanvilcore.Protocol.InitSync InitSync { get; private set; }
        }
    }
}
