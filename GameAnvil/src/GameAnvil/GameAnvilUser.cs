/*
 * Keeps the client-side state of one user, identified by service and sub id on an authenticated
 * connector: login, channel, room and matching flags. Each request runs a chain of guards
 * (connected, authenticated, logged in, not matching), builds a protobuf request, and stamps it
 * through MakeInternalPacket with this user's service id and sub id. It then awaits the
 * connector's PacketManager with the configured timeout. The header error code is cast into that
 * request's own result enum, and on success the local state is updated before the result object is
 * returned. Pushes arrive through handlers registered in the constructor, which update the same
 * state and then raise the public events. Every request but Login needs a successful login first,
 * and a running match blocks most of them until a cancel, done or timeout clears its flag.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GameAnvil.Defines;
using GameAnvil.Exceptions;
using GameAnvil.Internal;
using Google.Protobuf;
using Protocol = Com.Privilix.Gameanvil.Protocol;

namespace GameAnvil
{
    /// <summary>
    /// User of one service on an authenticated connector, identified by service name and sub id.
    /// Requests go to the game user on the server; pushes addressed to this service and sub id
    /// come back here.
    /// </summary>
    public class GameAnvilUser : InternalPacketDispatcher
    {
        /// <summary>
        /// This is the upper bound checked in the constructor; the valid range is 1 to 127, so 0
        /// and negative sub ids are refused too.
        /// </summary>
        private const int maxSubId = 127;

        /// <summary>
        /// The connector supplies the connection state, the service-id table and the PacketManager
        /// through which every send and request goes.
        /// </summary>
        private readonly GameAnvilConnector connector;

        /// <summary>
        /// Registers itself with the connector, which clears and drops its users on every
        /// authentication and disconnect, so a user is created after authenticating.
        /// </summary>
        public GameAnvilUser(GameAnvilConnector connector, string serviceName, int subId) : base(connector)
        {
            // The range is checked before the push handlers are bound or the user is registered
            // with connector.Users. For example, subId 128 throws here and never reaches
            // RegisterUserAgent.
            if (subId <= 0 || subId > maxSubId)
            {
                throw new InvalidSubId($"Invalid subId. subId must be greater than 0 and less than or equal to {maxSubId}.");
            }

            this.connector = connector;
            ServiceName = serviceName;
            SubId = subId;

            // Each push message type is bound to its handler in the base dispatcher's internal
            // callback table.
            SetInternalCallback<Protocol.MatchUserDone>(ReceiveMatchUserDone);
            SetInternalCallback<Protocol.MatchUserTimeout>(ReceiveMatchUserTimeout);
            SetInternalCallback<Protocol.MatchPartyStartResOrNoti>(ReceiveMatchPartyStart);
            SetInternalCallback<Protocol.MatchPartyCancelResOrNoti>(ReceiveMatchPartyCancel);
            SetInternalCallback<Protocol.MoveChannelNoti>(ReceiveMoveChannel);
            SetInternalCallback<Protocol.Notice>(ReceiveNotice);
            SetInternalCallback<Protocol.ForceLogoutNoti>(ReceiveForceLogout);
            SetInternalCallback<Protocol.ForceLeaveRoomNoti>(ReceiveForceLeaveRoom);
            SetInternalCallback<Protocol.AdminKickoutNoti>(ReceiveAdminKickout);
            SetInternalCallback<Protocol.ClientStateCheck>(ReceiveClientStateCheck);

            // Registration comes last, after SubId, ServiceName and the push handlers are all set.
            connector.Users.RegisterUserAgent(this);
        }

        /// <summary>
        /// Except for OnSessionClose, these events are raised by the push handlers after the local
        /// state has changed, so a listener reading IsJoinedRoom or the matching flags sees the new
        /// values.
        /// </summary>
        public event Action<GameAnvilUser, ResultCodeMatchUserDone, MatchResult> OnMatchUserDone;
        public event Action<GameAnvilUser> OnMatchUserTimeout;
        public event Action<GameAnvilUser, ResultCodeMatchPartyStart, Payload> OnMatchPartyStart;
        public event Action<GameAnvilUser, ResultCodeMatchPartyCancel> OnMatchPartyCancel;
        public event Action<GameAnvilUser, MoveChannelResult> OnMoveChannel;
        public event Action<GameAnvilUser, string> OnNotice;
        public event Action<GameAnvilUser, Payload> OnForceLogout;
        /// <summary>
        /// The int is the room id from the push, and RoomId is already 0 when this event fires.
        /// </summary>
        public event Action<GameAnvilUser, int, Payload> OnForceLeaveRoom;
        public event Action<GameAnvilUser, string> OnAdminKickout;
        public event Action<GameAnvilUser, ResultCodeSessionClose, Payload> OnSessionClose;

        public string ServiceName { get; }

        /// <summary>
        /// Looked up in the service ids of the last authentication; throws InvalidServiceId when the
        /// service is not among them.
        /// </summary>
        public int ServiceId => connector.Users.GetServiceId(ServiceName);

        public int SubId { get; }
        /// <summary>
        /// This becomes true on a successful Login and goes false again through Clear, which runs
        /// on a successful Logout, a failed Login or a ForceLogout push.
        /// </summary>
        public bool IsLoggedIn { get; internal set; }
        /// <summary>
        /// This stays empty until login, then follows successful MoveChannel responses and every
        /// MoveChannelNoti push.
        /// </summary>
        public string ChannelId { get; internal set; } = "";
        public string UserType { get; private set; } = "";
        public int UserId { get; private set; }
        public bool IsJoinedRoom { get; private set; }
        /// <summary>
        /// RoomId is 0 whenever IsJoinedRoom is false, because within this class both are written
        /// only together through SetJoinRoom.
        /// </summary>
        public int RoomId { get; private set; }
        /// <summary>
        /// This is set by a successful MatchUserStart, or by Login when the server reports a match
        /// outside a room. It is cleared by MatchUserCancel, the MatchUserDone and MatchUserTimeout
        /// pushes, and Clear.
        /// </summary>
        public bool IsUserMatchInProgress { get; private set; }
        /// <summary>
        /// This is set by a successful party start, from the response or the push, or by Login when
        /// a match runs inside a room. It is cleared by a party cancel, a failed party-start push,
        /// MatchUserDone, MatchUserTimeout and Clear.
        /// </summary>
        public bool IsPartyMatchInProgress { get; private set; }

        internal void SetJoinRoomFalse()
        {
            SetJoinRoom(false, 0);
        }

        /// <summary>
        /// This keeps IsJoinedRoom and RoomId in step, and every room change in this class goes
        /// through it.
        /// </summary>
        private void SetJoinRoom(bool isJoinedRoom, int roomId)
        {
            IsJoinedRoom = isJoinedRoom;
            RoomId = roomId;
        }

        /// <summary>
        /// Back to the logged-out state; events and message callbacks stay.
        /// </summary>
        internal void Clear()
        {
            IsLoggedIn = false;
            // Going through SetJoinRoomFalse zeroes RoomId together with IsJoinedRoom.
            SetJoinRoomFalse();
            ChannelId = "";
            UserId = 0;
            UserType = "";
            IsUserMatchInProgress = false;
            IsPartyMatchInProgress = false;
        }

        /// <summary>
        /// OnSessionClose is raised synchronously and an already completed task is returned, so
        /// callers can await this like the push handlers. No user state is changed here.
        /// </summary>
        internal Task InternalReceiveSessionClose(ResultCodeSessionClose resultCode, Payload payload)
        {
            OnSessionClose?.Invoke(this, resultCode, payload);
            return Task.CompletedTask;
        }

        /*
         * Guards, checked before anything is sent
         */

        private void CheckAuthenticated(string apiName)
        {
            // Connection is checked before authentication, so a disconnected connector reports
            // NotConnected even though it is also unauthenticated.
            if (!connector.IsConnected)
            {
                throw new NotConnected($"Connection agent not connected. Connect before calling method.(apiName={apiName})");
            }

            if (!connector.IsAuthenticated)
            {
                throw new NotAuthenticated($"Connection agent not authenticated. Authenticate before calling method.(apiName={apiName})");
            }
        }

        private void CheckLoggedIn(string apiName)
        {
            CheckAuthenticated(apiName);
            if (!IsLoggedIn)
            {
                throw new NotLoggedIn($"User agent not logged in. Login before calling api.(apiName={apiName})");
            }
        }

        /// <summary>
        /// Each guard runs the one before it, so the first failed step decides which exception is
        /// thrown. User matching is tested before party matching.
        /// </summary>
        private void CheckNotMatching(string apiName)
        {
            CheckLoggedIn(apiName);
            if (IsUserMatchInProgress)
            {
                throw new MatchUserInProgress($"User matching is in progress. Cancel match before calling api.(apiName={apiName})");
            }

            if (IsPartyMatchInProgress)
            {
                throw new MatchPartyInProgress($"Party matching is in progress. Cancel match before calling api.(apiName={apiName})");
            }
        }

        /// <summary>
        /// Only MatchUserCancel uses this guard, and it refuses the cancel unless a user match is
        /// flagged as running.
        /// </summary>
        private void CheckUserMatching(string apiName)
        {
            CheckLoggedIn(apiName);
            if (!IsUserMatchInProgress)
            {
                throw new MatchUserNotInProgress("User matching is not being performed.");
            }
        }

        /// <summary>
        /// Only MatchPartyCancel uses this guard, and it refuses the cancel unless a party match is
        /// flagged as running.
        /// </summary>
        private void CheckPartyMatching(string apiName)
        {
            CheckLoggedIn(apiName);
            if (!IsPartyMatchInProgress)
            {
                throw new MatchPartyNotInProgress("Party matching is not being performed.");
            }
        }

        /*
         * Requests
         */

        /// <summary>
        /// Login needs only authentication, so it can be sent again while logged in. A failed login
        /// clears the user. Unlike the other requests it goes to the gateway session.
        /// </summary>
        public virtual async Task<ErrorResult<ResultCodeLogin, LoginResult>> Login(string userType, string channelId,
            Payload payload = null)
        {
            // Login runs only the authentication guard, so it is also accepted while a matching
            // flag is set.
            CheckAuthenticated(nameof(Login));

            var request = new Protocol.LoginReq
            {
                SubId = SubId,
                ChannelId = channelId,
                UserType = userType
            };
            // A null payload leaves the request's payload list empty; the other requests below
            // follow the same pattern.
            if (payload != null)
            {
                request.Payload.Add(payload.ToBasePayloads());
            }

            // This goes to the gateway session rather than GameUser, but the header still carries
            // this user's service id and sub id.
            var internalPacket = await RequestInternal(request, Protocol.TargetType.GatewaySession);
            var errorCode = internalPacket.ErrorCode;
            // The body is parsed whatever the error code, so a failed login still returns a
            // LoginResult filled from whatever the response holds.
            var response = internalPacket.ToProtoBufferMessage<Protocol.LoginRes>();
            // A nonzero rejoined room id means the user is back in a room. For example, 0 gives
            // IsJoinedRoom false and RoomId 0, while 15 gives true and 15.
            var isJoinedRoom = response.RejoinedRoomId != 0;

            if (errorCode == Protocol.ErrorCode.Success)
            {
                IsLoggedIn = true;
                ChannelId = response.ChannelId;
                UserType = response.UserType;
                UserId = response.UserId;
                SetJoinRoom(isJoinedRoom, response.RejoinedRoomId);
                // A match still running at relogin is a user match outside a room and a party
                // match inside one.
                IsUserMatchInProgress = response.IsUserMatching && !isJoinedRoom;
                // For example, IsUserMatching true with RejoinedRoomId 0 sets only the user flag,
                // and with RejoinedRoomId 15 sets only the party flag. IsUserMatching false clears
                // both.
                IsPartyMatchInProgress = response.IsUserMatching && isJoinedRoom;
            }
            else
            {
                // This also wipes the state of any earlier successful login.
                Clear();
            }

            Protocol.InitSync initSync = null;
            // InitSync is unpacked only when the response carries an internal payload, through a
            // temporary Payload; otherwise it stays null.
            if (response.InternalPayload != null)
            {
                var internalPayload = new Payload();
                internalPayload.Add(response.InternalPayload);
                initSync = internalPayload.GetProtoBuffer<Protocol.InitSync>();
            }

            // The service name is looked up through connector.Users from the service id in the
            // response, not from this user's ServiceName.
            return Result.New((ResultCodeLogin) errorCode,
                new LoginResult(response.UserId, response.UserType, connector.Users.GetServiceName(response.ServiceId),
                    response.ChannelId, new Payload(response.Payload), response.IsRelogined,
                    response.RejoinedRoomId, response.RejoinedRoomName, new Payload(response.RoomRejoinPayload),
                    response.IsUserMatching, initSync));
        }

        /// <summary>
        /// Refused while a match runs; the user is cleared only when the server confirms.
        /// </summary>
        public virtual async Task<ErrorResult<ResultCodeLogout, LogoutResult>> Logout(Payload payload = null)
        {
            CheckNotMatching(nameof(Logout));

            var request = new Protocol.LogoutReq
            {
                SubId = SubId
            };
            if (payload != null)
            {
                request.Payload.Add(payload.ToBasePayloads());
            }

            var internalPacket = await RequestInternal(request);
            var errorCode = internalPacket.ErrorCode;
            var response = internalPacket.ToProtoBufferMessage<Protocol.LogoutRes>();
            // On failure the user stays logged in, with room, channel and matching state
            // unchanged.
            if (errorCode == Protocol.ErrorCode.Success)
            {
                Clear();
            }

            return Result.New((ResultCodeLogout) errorCode, new LogoutResult(new Payload(response.Payload)));
        }

        public virtual async Task<ErrorResult<ResultCodeCreateRoom, CreatedRoomResult>> CreateRoom(string roomName,
            string roomType, string matchingGroup, Payload payload = null)
        {
            CheckNotMatching(nameof(CreateRoom));

            var request = new Protocol.CreateRoomReq
            {
                RoomName = roomName,
                RoomType = roomType,
                MatchingGroup = matchingGroup
            };
            if (payload != null)
            {
                request.Payload.Add(payload.ToBasePayloads());
            }

            var internalPacket = await RequestInternal(request);
            var errorCode = internalPacket.ErrorCode;
            var response = internalPacket.ToProtoBufferMessage<Protocol.CreateRoomRes>();
            if (errorCode == Protocol.ErrorCode.Success)
            {
                // The room id comes from the response, and any room recorded before is
                // overwritten.
                SetJoinRoom(true, response.RoomId);
            }

            return Result.New((ResultCodeCreateRoom) errorCode,
                new CreatedRoomResult(response.RoomId, response.RoomName, new Payload(response.Payload)));
        }

        public virtual async Task<ErrorResult<ResultCodeJoinRoom, JoinRoomResult>> JoinRoom(string roomType, int roomId,
            string matchingUserCategory, Payload payload = null)
        {
            CheckNotMatching(nameof(JoinRoom));

            var request = new Protocol.JoinRoomReq
            {
                RoomType = roomType,
                RoomId = roomId,
                MatchingUserCategory = matchingUserCategory
            };
            if (payload != null)
            {
                request.Payload.Add(payload.ToBasePayloads());
            }

            var internalPacket = await RequestInternal(request);
            var errorCode = internalPacket.ErrorCode;
            var response = internalPacket.ToProtoBufferMessage<Protocol.JoinRoomRes>();
            if (errorCode == Protocol.ErrorCode.Success)
            {
                // This uses the response's room id, not the roomId argument.
                SetJoinRoom(true, response.RoomId);
            }

            return Result.New((ResultCodeJoinRoom) errorCode,
                new JoinRoomResult(response.RoomId, response.RoomName, new Payload(response.Payload)));
        }

        /// <summary>
        /// Joins the room of that name, creating it if it does not exist.
        /// </summary>
        public virtual async Task<ErrorResult<ResultCodeNamedRoom, NamedRoomResult>> NamedRoom(string roomType,
            string roomName, bool isParty, Payload payload = null)
        {
            CheckNotMatching(nameof(NamedRoom));

            var request = new Protocol.NamedRoomReq
            {
                Party = isParty,
                RoomType = roomType,
                RoomName = roomName
            };
            if (payload != null)
            {
                request.Payload.Add(payload.ToBasePayloads());
            }

            var internalPacket = await RequestInternal(request);
            var errorCode = internalPacket.ErrorCode;
            var response = internalPacket.ToProtoBufferMessage<Protocol.NamedRoomRes>();
            if (errorCode == Protocol.ErrorCode.Success)
            {
                // The room is set whatever the value of Created, since both a found room and a
                // newly created one leave the user joined.
                SetJoinRoom(true, response.RoomId);
            }

            return Result.New((ResultCodeNamedRoom) errorCode,
                new NamedRoomResult(response.Created, response.RoomId, response.RoomName, new Payload(response.Payload)));
        }

        public virtual async Task<ErrorResult<ResultCodeMatchRoom, MatchResult>> MatchRoom(bool isCreateRoomIfNotJoinRoom,
            bool isMoveRoomIfJoinedRoom, string roomType, string matchingGroup, string matchingUserCategory,
            Payload payload = null, Payload leaveRoomPayload = null)
        {
            CheckNotMatching(nameof(MatchRoom));

            var request = new Protocol.MatchRoomReq
            {
                Create = isCreateRoomIfNotJoinRoom,
                MoveRoom = isMoveRoomIfJoinedRoom,
                RoomType = roomType,
                MatchingGroup = matchingGroup,
                MatchingUserCategory = matchingUserCategory
            };
            if (payload != null)
            {
                request.Payload.Add(payload.ToBasePayloads());
            }

            // leaveRoomPayload goes into its own request field, kept apart from payload.
            if (leaveRoomPayload != null)
            {
                request.LeaveRoomPayload.Add(leaveRoomPayload.ToBasePayloads());
            }

            var internalPacket = await RequestInternal(request);
            var errorCode = internalPacket.ErrorCode;
            var response = internalPacket.ToProtoBufferMessage<Protocol.MatchRoomRes>();
            if (errorCode == Protocol.ErrorCode.Success)
            {
                SetJoinRoom(true, response.RoomId);
            }

            // The header code becomes the returned result code, while response.ResultCode from the
            // body goes into MatchResult.
            return Result.New((ResultCodeMatchRoom) errorCode, new MatchResult(response.ResultCode, response.Created,
                response.RoomId, response.RoomName, new Payload(response.Payload)));
        }

        public virtual async Task<ErrorResult<ResultCodeLeaveRoom, Payload>> LeaveRoom(Payload payload = null)
        {
            CheckNotMatching(nameof(LeaveRoom));

            var request = new Protocol.LeaveRoomReq();
            if (payload != null)
            {
                request.Payload.Add(payload.ToBasePayloads());
            }

            var internalPacket = await RequestInternal(request);
            var errorCode = internalPacket.ErrorCode;
            var response = internalPacket.ToProtoBufferMessage<Protocol.LeaveRoomRes>();
            if (errorCode == Protocol.ErrorCode.Success)
            {
                // Only SUCCESS resets the room; after a failure IsJoinedRoom keeps its earlier
                // value.
                SetJoinRoomFalse();
            }

            return Result.New((ResultCodeLeaveRoom) errorCode, new Payload(response.Payload));
        }

        /// <summary>
        /// On success the match runs until a MatchUserDone or MatchUserTimeout push, or a cancel.
        /// </summary>
        public virtual async Task<ErrorResult<ResultCodeMatchUserStart, Payload>> MatchUserStart(string roomType,
            string matchingGroup, Payload payload = null)
        {
            CheckNotMatching(nameof(MatchUserStart));

            var request = new Protocol.MatchUserStartReq
            {
                RoomType = roomType,
                MatchingGroup = matchingGroup
            };
            if (payload != null)
            {
                request.Payload.Add(payload.ToBasePayloads());
            }

            var internalPacket = await RequestInternal(request);
            var resultCode = (ResultCodeMatchUserStart) internalPacket.ErrorCode;
            var response = internalPacket.ToProtoBufferMessage<Protocol.MatchUserStartRes>();
            // The guard above made sure the flag was false, so in effect only a success changes
            // it.
            IsUserMatchInProgress = resultCode == ResultCodeMatchUserStart.MATCH_USER_START_SUCCESS;

            return Result.New(resultCode, new Payload(response.Payload));
        }

        /// <summary>
        /// The match counts as stopped whatever the server answers.
        /// </summary>
        public virtual async Task<ResultCodeMatchUserCancel> MatchUserCancel(string roomType)
        {
            CheckUserMatching(nameof(MatchUserCancel));

            var request = new Protocol.MatchUserCancelReq
            {
                RoomType = roomType
            };

            var internalPacket = await RequestInternal(request);
            // The flag is cleared after the response arrives, whatever its code. If the awaited
            // request throws, this line is skipped and the flag stays set.
            IsUserMatchInProgress = false;

            return (ResultCodeMatchUserCancel) internalPacket.ErrorCode;
        }

        public virtual async Task<ErrorResult<ResultCodeMatchPartyStart, Payload>> MatchPartyStart(string roomType,
            string matchingGroup, Payload payload = null)
        {
            CheckNotMatching(nameof(MatchPartyStart));

            var request = new Protocol.MatchPartyStartReq
            {
                RoomType = roomType,
                MatchingGroup = matchingGroup
            };
            if (payload != null)
            {
                request.Payload.Add(payload.ToBasePayloads());
            }

            var internalPacket = await RequestInternal(request);
            var resultCode = (ResultCodeMatchPartyStart) internalPacket.ErrorCode;
            var response = internalPacket.ToProtoBufferMessage<Protocol.MatchPartyStartResOrNoti>();
            // As with the user match, only a successful start sets the flag, and any other code
            // leaves it false.
            IsPartyMatchInProgress = resultCode == ResultCodeMatchPartyStart.MATCH_PARTY_START_SUCCESS;

            return Result.New(resultCode, new Payload(response.Payload));
        }

        public virtual async Task<ResultCodeMatchPartyCancel> MatchPartyCancel(string roomType)
        {
            CheckPartyMatching(nameof(MatchPartyCancel));

            var request = new Protocol.MatchPartyCancelReq
            {
                RoomType = roomType
            };

            var internalPacket = await RequestInternal(request);
            // The flag is cleared only once the awaited request returns; an exception from it
            // leaves the flag set.
            IsPartyMatchInProgress = false;

            return (ResultCodeMatchPartyCancel) internalPacket.ErrorCode;
        }

        public virtual async Task<ErrorResult<ResultCodeMoveChannel, MoveChannelResult>> MoveChannel(string channelId,
            Payload payload = null)
        {
            CheckNotMatching(nameof(MoveChannel));

            var request = new Protocol.MoveChannelReq
            {
                ChannelId = channelId
            };
            if (payload != null)
            {
                request.Payload.Add(payload.ToBasePayloads());
            }

            var internalPacket = await RequestInternal(request);
            var errorCode = internalPacket.ErrorCode;
            var response = internalPacket.ToProtoBufferMessage<Protocol.MoveChannelRes>();
            if (errorCode == Protocol.ErrorCode.Success)
            {
                // This uses the response's channel id rather than the argument.
                ChannelId = response.ChannelId;
            }

            return Result.New((ResultCodeMoveChannel) errorCode,
                new MoveChannelResult(response.ChannelId, new Payload(response.Payload)));
        }

        public virtual async Task<ErrorResult<ResultCodeSnapshot, Payload>> SnapShot(Payload payload = null)
        {
            CheckNotMatching(nameof(SnapShot));

            var request = new Protocol.SnapshotReq();
            if (payload != null)
            {
                request.Payload.Add(payload.ToBasePayloads());
            }

            var internalPacket = await RequestInternal(request);
            // The error code is not checked here; the payload is parsed and returned with whatever
            // code came back.
            var response = internalPacket.ToProtoBufferMessage<Protocol.SnapshotRes>();

            return Result.New((ResultCodeSnapshot) internalPacket.ErrorCode, new Payload(response.Payload));
        }

        public virtual async Task<ErrorResult<ResultCodeChannelInfo, Payload>> GetChannelInfo(string serviceName,
            string channelId)
        {
            CheckNotMatching(nameof(GetChannelInfo));

            // The id is looked up for the serviceName argument, not this user's service, so other
            // services can be queried. An unknown name throws before anything is sent.
            var request = new Protocol.GetChannelInfoReq
            {
                ServiceId = connector.Users.GetServiceId(serviceName),
                ChannelId = channelId
            };
            var internalPacket = await RequestInternal(request);
            var response = internalPacket.ToProtoBufferMessage<Protocol.GetChannelInfoRes>();

            var result = new Payload();
            // When ChannelInfo is null the Payload stays empty, so callers never receive null
            // here.
            if (response.ChannelInfo != null)
            {
                result.AddAllPayload(response.ChannelInfo.Payload);
            }

            return Result.New((ResultCodeChannelInfo) internalPacket.ErrorCode, result);
        }

        public virtual async Task<ErrorResult<ResultCodeAllChannelInfo, Dictionary<string, Payload>>> GetAllChannelInfo(
            string serviceName)
        {
            CheckNotMatching(nameof(GetAllChannelInfo));

            var request = new Protocol.GetAllChannelInfoReq
            {
                ServiceId = connector.Users.GetServiceId(serviceName)
            };
            var internalPacket = await RequestInternal(request);
            var response = internalPacket.ToProtoBufferMessage<Protocol.GetAllChannelInfoRes>();

            var dictionary = new Dictionary<string, Payload>();
            // Keys come from a protobuf map, which holds each key once, so Add cannot meet a
            // duplicate.
            foreach (var item in response.ChannelInfo)
            {
                dictionary.Add(item.Key, new Payload(item.Value.Payload));
            }

            return Result.New((ResultCodeAllChannelInfo) internalPacket.ErrorCode, dictionary);
        }

        /// <summary>
        /// The result value is null when the response carries no channel count info.
        /// </summary>
        public virtual async Task<ErrorResult<ResultCodeChannelCountInfo, ChannelCountResult>> GetChannelCountInfo(
            string serviceName, string channelId)
        {
            CheckNotMatching(nameof(GetChannelCountInfo));

            var request = new Protocol.GetChannelCountInfoReq
            {
                ServiceId = connector.Users.GetServiceId(serviceName),
                ChannelId = channelId
            };
            var internalPacket = await RequestInternal(request);
            var channelCountInfo = internalPacket.ToProtoBufferMessage<Protocol.GetChannelCountInfoRes>()
                .ChannelCountInfo;

            ChannelCountResult channelCountResult = null;
            if (channelCountInfo != null)
            {
                channelCountResult = new ChannelCountResult(channelCountInfo.ChannelId, channelCountInfo.UserCount,
                    channelCountInfo.RoomCount);
            }

            return Result.New((ResultCodeChannelCountInfo) internalPacket.ErrorCode, channelCountResult);
        }

        public virtual async Task<ErrorResult<ResultCodeAllChannelCountInfo, Dictionary<string, ChannelCountResult>>>
            GetAllChannelCountInfo(string serviceName)
        {
            CheckNotMatching(nameof(GetAllChannelCountInfo));

            var request = new Protocol.GetAllChannelCountInfoReq
            {
                ServiceId = connector.Users.GetServiceId(serviceName)
            };
            var internalPacket = await RequestInternal(request);
            var response = internalPacket.ToProtoBufferMessage<Protocol.GetAllChannelCountInfoRes>();

            var dictionary = new Dictionary<string, ChannelCountResult>();
            foreach (var item in response.ChannelCountInfo)
            {
                dictionary.Add(item.Key, new ChannelCountResult(item.Value.ChannelId, item.Value.UserCount,
                    item.Value.RoomCount));
            }

            return Result.New((ResultCodeAllChannelCountInfo) internalPacket.ErrorCode, dictionary);
        }

        /*
         * App messages
         */

        public virtual void SendUser(IMessage message)
        {
            // The message's full name goes into the guard's apiName, so the exception names the
            // message that was blocked.
            CheckNotMatching($"{nameof(SendUser)}, messageName={message.Descriptor.FullName}");
            // Nothing is awaited and no response or timeout is tracked for this send.
            SendInternal(message);
        }

        public virtual Task<ErrorResult<ResultCode, TResponse>> RequestUser<TResponse>(IMessage message)
            where TResponse : class, IMessage, new()
        {
            CheckNotMatching($"{nameof(RequestUser)}, messageName={message.Descriptor.FullName}");
            // This does not go through RequestInternal. It calls RequestForConnectorUser and
            // returns that task directly, passing default where RequestInternal passes
            // DefaultRequestTimeoutMillis.
            var internalPacket = MakeInternalPacket(Packet.MakePacket(message), Protocol.TargetType.GameUser);
            return connector.PacketManager.RequestForConnectorUser<TResponse>(internalPacket, default);
        }

        /// <summary>
        /// One callback per message type; a later one replaces the earlier. A message that fails to
        /// parse is reported to the connector and the callback gets an empty one.
        /// </summary>
        public void SetMessageCallback<TProtoBuffer>(Func<GameAnvilUser, ResultCode, TProtoBuffer, Task> callback)
            where TProtoBuffer : class, IMessage, new()
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            // The key is the descriptor of a fresh TProtoBuffer instance, which is why
            // TProtoBuffer must have the new() constraint.
            packetReceiveCallback[new TProtoBuffer().Descriptor] = internalPacket =>
            {
                TProtoBuffer message;
                try
                {
                    message = internalPacket.ToProtoBufferMessage<TProtoBuffer>();
                }
                catch (Exception exception)
                {
                    connector.ReceiveException(exception);
                    message = new TProtoBuffer();
                }

                // The header code is cast to the generic ResultCode, so server error codes reach
                // the callback as unnamed positive values.
                return callback(this, (ResultCode) internalPacket.ErrorCode, message);
            };
        }

        private void SendInternal(IMessage message)
        {
            connector.PacketManager.Send(MakeInternalPacket(Packet.MakePacket(message), Protocol.TargetType.GameUser));
        }

        private Task<InternalPacket> RequestInternal(IMessage message,
            Protocol.TargetType targetType = Protocol.TargetType.GameUser)
        {
            var internalPacket = MakeInternalPacket(Packet.MakePacket(message), targetType);
            // The timeout is read from GameAnvilConfig on each call.
            return connector.PacketManager.Request(internalPacket, GameAnvilConfig.DefaultRequestTimeoutMillis);
        }

        /// <summary>
        /// The header carries this user's service and sub id, by which the server finds the user.
        /// </summary>
        private InternalPacket MakeInternalPacket(Packet packet, Protocol.TargetType targetType)
        {
            // The service id is resolved through connector.Users for every packet, so building one
            // throws InvalidServiceId when the last authentication lacked this service.
            return new InternalPacket(new Protocol.Header
            {
                MsgId = packet.GetMsgId(),
                TargetType = targetType,
                ServiceId = ServiceId,
                SubId = SubId,
                DecompressSize = packet.GetDecompressSize()
            }, packet);
        }

        /*
         * Pushes
         */

        private Task ReceiveMatchUserDone(Protocol.ErrorCode errorCode, Protocol.MatchUserDone message)
        {
            // Both matching flags drop for every error code, and only Success moves the user into
            // the pushed room.
            IsUserMatchInProgress = false;
            IsPartyMatchInProgress = false;
            if (errorCode == Protocol.ErrorCode.Success)
            {
                SetJoinRoom(true, message.RoomId);
            }

            // The event is raised for failures as well, carrying the push's room id and Created
            // flag as parsed.
            OnMatchUserDone?.Invoke(this, (ResultCodeMatchUserDone) errorCode,
                new MatchResult(0, message.Created, message.RoomId, "", new Payload(message.Payload)));
            return Task.CompletedTask;
        }

        private Task ReceiveMatchUserTimeout(Protocol.ErrorCode errorCode, Protocol.MatchUserTimeout message)
        {
            // The party flag is cleared too, so after a timeout no match counts as running.
            IsUserMatchInProgress = false;
            IsPartyMatchInProgress = false;
            OnMatchUserTimeout?.Invoke(this);
            return Task.CompletedTask;
        }

        /// <summary>
        /// A party member's start or cancel reaches the other members as this push.
        /// </summary>
        private Task ReceiveMatchPartyStart(Protocol.ErrorCode errorCode, Protocol.MatchPartyStartResOrNoti message)
        {
            var resultCode = (ResultCodeMatchPartyStart) errorCode;
            // A failed start push sets the flag false even if a party match was running.
            IsPartyMatchInProgress = resultCode == ResultCodeMatchPartyStart.MATCH_PARTY_START_SUCCESS;
            OnMatchPartyStart?.Invoke(this, resultCode, new Payload(message.Payload));
            return Task.CompletedTask;
        }

        private Task ReceiveMatchPartyCancel(Protocol.ErrorCode errorCode, Protocol.MatchPartyCancelResOrNoti message)
        {
            // The flag is cleared whatever error code the push carries.
            IsPartyMatchInProgress = false;
            OnMatchPartyCancel?.Invoke(this, (ResultCodeMatchPartyCancel) errorCode);
            return Task.CompletedTask;
        }

        private Task ReceiveMoveChannel(Protocol.ErrorCode errorCode, Protocol.MoveChannelNoti message)
        {
            // The channel is replaced without checking the push's error code.
            ChannelId = message.ChannelId;
            OnMoveChannel?.Invoke(this, new MoveChannelResult(message.ChannelId, new Payload(message.Payload)));
            return Task.CompletedTask;
        }

        private Task ReceiveNotice(Protocol.ErrorCode errorCode, Protocol.Notice message)
        {
            OnNotice?.Invoke(this, message.Message);
            return Task.CompletedTask;
        }

        private Task ReceiveForceLogout(Protocol.ErrorCode errorCode, Protocol.ForceLogoutNoti message)
        {
            // Clear runs before the event, so listeners see IsLoggedIn false, while events and
            // message callbacks stay attached.
            Clear();
            OnForceLogout?.Invoke(this, new Payload(message.Payload));
            return Task.CompletedTask;
        }

        private Task ReceiveForceLeaveRoom(Protocol.ErrorCode errorCode, Protocol.ForceLeaveRoomNoti message)
        {
            // Only the room state is reset; login, channel and matching flags are left as they
            // were.
            SetJoinRoomFalse();
            OnForceLeaveRoom?.Invoke(this, message.RoomId, new Payload(message.Payload));
            return Task.CompletedTask;
        }

        private Task ReceiveAdminKickout(Protocol.ErrorCode errorCode, Protocol.AdminKickoutNoti message)
        {
            // This only raises the event and changes no user state.
            OnAdminKickout?.Invoke(this, message.Message);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Answered without the matching guard, so the check also passes while a match runs.
        /// </summary>
        private Task ReceiveClientStateCheck(Protocol.ErrorCode errorCode, Protocol.ClientStateCheck message)
        {
            // Going straight to SendInternal also skips the connection and login checks that
            // SendUser runs.
            SendInternal(new Protocol.ClientStateOK());
            return Task.CompletedTask;
        }
    }
}
