/*
 * Wraps a GameAnvilUser so that callers see this controller, not the user, as the sender of events
 * and message callbacks. Each public event keeps a dictionary from the caller's handler to a
 * lambda that drops the user argument and passes this controller instead. Add stores the pair and
 * subscribes the lambda to the user's event; remove looks the lambda up to unsubscribe it. The
 * internal events subscribe handlers to the user directly. Login, Logout, CreateRoom, JoinRoom,
 * MatchRoom and LeaveRoom await the user call and then raise a matching internal UnityEvent; the
 * other requests and all properties just forward.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GameAnvil.Defines;
using Google.Protobuf;
using UnityEngine;
using UnityEngine.Events;

namespace GameAnvil {
    public class GameAnvilUserController {
        /// <summary>
        /// Each of these six UnityEvents is raised only by its matching request method below, after
        /// the await returns, with the result whether it succeeded or failed. If the user call
        /// throws, the event is not raised. Being internal, they can only get listeners from code
        /// in this assembly.
        /// </summary>
        internal readonly UnityEvent<ErrorResult<ResultCodeMatchRoom, MatchResult>> onMatchRoomInternal =
            new UnityEvent<ErrorResult<ResultCodeMatchRoom, MatchResult>>();
        internal readonly UnityEvent<ErrorResult<ResultCodeJoinRoom, JoinRoomResult>> onJoinRoomInternal =
            new UnityEvent<ErrorResult<ResultCodeJoinRoom, JoinRoomResult>>();
        internal readonly UnityEvent<ErrorResult<ResultCodeLeaveRoom, Payload>> onLeaveRoomInternal =
            new UnityEvent<ErrorResult<ResultCodeLeaveRoom, Payload>>();
        internal readonly UnityEvent<ErrorResult<ResultCodeCreateRoom, CreatedRoomResult>> onCreateRoomInternal =
            new UnityEvent<ErrorResult<ResultCodeCreateRoom, CreatedRoomResult>>();
        internal readonly UnityEvent<ErrorResult<ResultCodeLogin, LoginResult>>   onLoginInternal  =
            new UnityEvent<ErrorResult<ResultCodeLogin, LoginResult>>();
        internal readonly UnityEvent<ErrorResult<ResultCodeLogout, LogoutResult>> onLogoutInternal =
            new UnityEvent<ErrorResult<ResultCodeLogout, LogoutResult>>();

        /// <summary>
        /// The controller never replaces its user, so every event, property and request goes to the
        /// one passed here.
        /// </summary>
        internal GameAnvilUserController(GameAnvilUser user) {
            this.user  = user;
        }

        private readonly GameAnvilUser user;

        /// <summary>
        /// Maps each caller handler to the wrapper subscribed for it. The user's event only knows
        /// the wrapper, so remove needs this lookup to unsubscribe.
        /// </summary>
        private Dictionary<Action<GameAnvilUserController, ResultCodeMatchPartyStart, Payload>,
                Action<GameAnvilUser, ResultCodeMatchPartyStart, Payload>>
                    onMatchPartyStartCallbacks =
                        new Dictionary<Action<GameAnvilUserController, ResultCodeMatchPartyStart, Payload>,
                            Action<GameAnvilUser, ResultCodeMatchPartyStart, Payload>>();

        public event Action<GameAnvilUserController, ResultCodeMatchPartyStart, Payload> OnMatchPartyStart {
            add {
                Action<GameAnvilUser, ResultCodeMatchPartyStart, Payload> wrapper =
                    new Action<GameAnvilUser, ResultCodeMatchPartyStart, Payload>((gameAnvilUser,
                        resultCodeMatchPartyStart,
                        payload) => {
                        // The user argument is ignored, and this controller is passed in its
                        // place.
                        value.Invoke(this, resultCodeMatchPartyStart, payload);
                    });
                // Dictionary.Add throws on a duplicate key, so adding the same handler twice fails
                // here, before the second wrapper is attached to the user.
                onMatchPartyStartCallbacks.Add(value, wrapper);
                user.OnMatchPartyStart += wrapper;
            }
            remove {
                // Removing a handler that was never added does nothing. The dictionary entry goes
                // with the removal, so the same handler can be added again.
                if (onMatchPartyStartCallbacks.Remove(value,
                    out Action<GameAnvilUser, ResultCodeMatchPartyStart, Payload> wrapper)) {
                    // Unsubscribes the exact wrapper stored at add time. A newly built wrapper
                    // would not match the one on the user's event.
                    user.OnMatchPartyStart -= wrapper;
                }
            }
        }

        /// <summary>
        /// Holds the handler-to-wrapper pairs for match-party cancellation, kept the same way as
        /// for party start.
        /// </summary>
        private Dictionary<Action<GameAnvilUserController, ResultCodeMatchPartyCancel>,
                Action<GameAnvilUser, ResultCodeMatchPartyCancel>>
                    OnMatchPartyCancelWrappedCallbacks =
                        new Dictionary<Action<GameAnvilUserController, ResultCodeMatchPartyCancel>,
                            Action<GameAnvilUser, ResultCodeMatchPartyCancel>>();

        public event Action<GameAnvilUserController, ResultCodeMatchPartyCancel> OnMatchPartyCancel {
            add {
                Action<GameAnvilUser, ResultCodeMatchPartyCancel> wrapper =
                    new Action<GameAnvilUser, ResultCodeMatchPartyCancel>((gameAnvilUser, resultCodeMatchPartyCancel) => {
                        value.Invoke(this, resultCodeMatchPartyCancel);
                    });
                // Remove finds the wrapper only when given a delegate equal to the one added, such
                // as the same method group on the same object.
                OnMatchPartyCancelWrappedCallbacks.Add(value, wrapper);
                user.OnMatchPartyCancel += wrapper;
            }
            remove {
                if (OnMatchPartyCancelWrappedCallbacks.Remove(value,
                    out Action<GameAnvilUser, ResultCodeMatchPartyCancel> wrapper)) {
                    user.OnMatchPartyCancel -= wrapper;
                }
            }
        }

        /// <summary>
        /// Holds the pairs for the public OnMatchUserDone only. Handlers added through
        /// OnMatchUserDoneInternal never appear here.
        /// </summary>
        private Dictionary<Action<GameAnvilUserController, ResultCodeMatchUserDone, MatchResult>,
                Action<GameAnvilUser, ResultCodeMatchUserDone, MatchResult>>
                    OnMatchUserDoneWrappedCallbacks =
                        new Dictionary<Action<GameAnvilUserController, ResultCodeMatchUserDone, MatchResult>,
                            Action<GameAnvilUser, ResultCodeMatchUserDone, MatchResult>>();

        public event Action<GameAnvilUserController, ResultCodeMatchUserDone, MatchResult> OnMatchUserDone {
            add {
                Action<GameAnvilUser, ResultCodeMatchUserDone, MatchResult> wrapper =
                    new Action<GameAnvilUser, ResultCodeMatchUserDone, MatchResult>((gameAnvilUser,
                        resultCodeMatchUserDone,
                        matchResult) => {
                        // The match result reaches the handler unchanged. Only the sender is
                        // swapped.
                        value.Invoke(this, resultCodeMatchUserDone, matchResult);
                    });
                OnMatchUserDoneWrappedCallbacks.Add(value, wrapper);
                user.OnMatchUserDone += wrapper;
            }
            remove {
                if (OnMatchUserDoneWrappedCallbacks.Remove(value,
                    out Action<GameAnvilUser, ResultCodeMatchUserDone, MatchResult> wrapper)) {
                    user.OnMatchUserDone -= wrapper;
                }
            }
        }

        /// <summary>
        /// Passes the handler straight to the user's event. It receives the GameAnvilUser instead
        /// of the controller, no dictionary entry is made, and it fires from the same user event as
        /// the wrapped public handlers.
        /// </summary>
        internal event Action<GameAnvilUser, ResultCodeMatchUserDone, MatchResult> OnMatchUserDoneInternal {
            add => user.OnMatchUserDone += value;
            remove => user.OnMatchUserDone -= value;
        }

        private Dictionary<Action<GameAnvilUserController>, Action<GameAnvilUser>> onMatchUserTimeoutWrappedCallbacks =
            new Dictionary<Action<GameAnvilUserController>, Action<GameAnvilUser>>();

        public event Action<GameAnvilUserController> OnMatchUserTimeout {
            add {
                // A timeout carries no result, so the wrapper calls the handler with this
                // controller alone.
                Action<GameAnvilUser> wrapper = new Action<GameAnvilUser>(gameAnvilUser => { value.Invoke(this); });
                onMatchUserTimeoutWrappedCallbacks.Add(value, wrapper);
                user.OnMatchUserTimeout += wrapper;
            }
            remove {
                if (onMatchUserTimeoutWrappedCallbacks.Remove(value,
                    out Action<GameAnvilUser> wrapper)) {
                    user.OnMatchUserTimeout -= wrapper;
                }
            }
        }

        private Dictionary<Action<GameAnvilUserController, MoveChannelResult>,
                Action<GameAnvilUser, MoveChannelResult>>
                    OnMoveChannelWrappedCallbacks =
                        new Dictionary<Action<GameAnvilUserController, MoveChannelResult>,
                            Action<GameAnvilUser, MoveChannelResult>>();

        public event Action<GameAnvilUserController, MoveChannelResult> OnMoveChannel {
            add {
                Action<GameAnvilUser, MoveChannelResult> wrapper = new Action<GameAnvilUser, MoveChannelResult>(
                    (gameAnvilUser, moveChannelResult) => { value.Invoke(this, moveChannelResult); });
                OnMoveChannelWrappedCallbacks.Add(value, wrapper);
                user.OnMoveChannel += wrapper;
            }
            remove {
                if (OnMoveChannelWrappedCallbacks.Remove(value,
                    out Action<GameAnvilUser, MoveChannelResult> wrapper)) {
                    user.OnMoveChannel -= wrapper;
                }
            }
        }

        private Dictionary<Action<GameAnvilUserController, string>, Action<GameAnvilUser, string>>
            OnNoticeWrappedCallbacks = new Dictionary<Action<GameAnvilUserController, string>, Action<GameAnvilUser, string>
            >();

        public event Action<GameAnvilUserController, string> OnNotice {
            add {
                Action<GameAnvilUser, string> wrapper =
                    new Action<GameAnvilUser, string>((gameAnvilUser, message) => { value.Invoke(this, message); });
                OnNoticeWrappedCallbacks.Add(value, wrapper);
                user.OnNotice += wrapper;
            }
            remove {
                if (OnNoticeWrappedCallbacks.Remove(value, out Action<GameAnvilUser, string> wrapper)) {
                    user.OnNotice -= wrapper;
                }
            }
        }

        /// <summary>
        /// These properties read the user's current value on every access. Nothing is cached here,
        /// so the values follow whatever state the user holds.
        /// </summary>
        public string UserType => user.UserType;

        public bool IsJoinedRoom => user.IsJoinedRoom;

        public bool IsLoggedIn => user.IsLoggedIn;

        public bool IsUserMatchInProgress => user.IsUserMatchInProgress;
        
        public bool IsPartyMatchInProgress => user.IsPartyMatchInProgress;

        public int RoomId => user.RoomId;

        public string ChannelId => user.ChannelId;

        public int UserId => user.UserId;

        public int SubId => user.SubId;

        public string ServiceName => user.ServiceName;

        public int ServiceId => user.ServiceId;

        private Dictionary<Action<GameAnvilUserController, Payload>, Action<GameAnvilUser, Payload>>
            OnForceLogoutWrappedCallbacks =
                new Dictionary<Action<GameAnvilUserController, Payload>, Action<GameAnvilUser, Payload>
                >();

        public event Action<GameAnvilUserController, Payload> OnForceLogout {
            add {
                Action<GameAnvilUser, Payload> wrapper =
                    new Action<GameAnvilUser, Payload>((gameAnvilUser, payload) => { value.Invoke(this, payload); });
                OnForceLogoutWrappedCallbacks.Add(value, wrapper);
                user.OnForceLogout += wrapper;
            }
            remove {
                if (OnForceLogoutWrappedCallbacks.Remove(value, out Action<GameAnvilUser, Payload> wrapper)) {
                    user.OnForceLogout -= wrapper;
                }
            }
        }

        /// <summary>
        /// Unwrapped like OnMatchUserDoneInternal: the handler gets the GameAnvilUser, and removal
        /// works directly on the user's event.
        /// </summary>
        internal event Action<GameAnvilUser, Payload> OnForceLogoutInternal {
            add => user.OnForceLogout += value;
            remove => user.OnForceLogout -= value;
        }

        private Dictionary<Action<GameAnvilUserController, ResultCodeSessionClose, Payload>,
                Action<GameAnvilUser, ResultCodeSessionClose, Payload>>
            OnSessionCloseWrappedCallbacks =
                new Dictionary<Action<GameAnvilUserController, ResultCodeSessionClose, Payload>,
                    Action<GameAnvilUser, ResultCodeSessionClose, Payload>>();

        public event Action<GameAnvilUserController, ResultCodeSessionClose, Payload> OnSessionClose {
            add {
                Action<GameAnvilUser, ResultCodeSessionClose, Payload> wrapper =
                    new Action<GameAnvilUser, ResultCodeSessionClose, Payload>((GameAnvilUser gameAnvilUser,
                        ResultCodeSessionClose resultCodeSessionClose, Payload payload) => {
                        // Calling the delegate directly is the same as Invoke: the close code and
                        // payload pass through with this controller as sender.
                        value(this, resultCodeSessionClose, payload);
                    });
                OnSessionCloseWrappedCallbacks.Add(value, wrapper);
                user.OnSessionClose += wrapper;
            }
            remove {
                if (OnSessionCloseWrappedCallbacks.Remove(value,
                    out Action<GameAnvilUser, ResultCodeSessionClose, Payload> wrapper)) {
                    user.OnSessionClose -= wrapper;
                }
            }
        }

        /// <summary>
        /// Internal listeners here and wrapped public handlers both hang on the same user event, so
        /// both run on each session close.
        /// </summary>
        internal event Action<GameAnvilUser, ResultCodeSessionClose, Payload> OnSessionCloseInternal {
            add => user.OnSessionClose += value;
            remove => user.OnSessionClose -= value;
        }

        private Dictionary<Action<GameAnvilUserController, string>, Action<GameAnvilUser, string>>
            OnAdminKickoutWrappedCallbacks =
                new Dictionary<Action<GameAnvilUserController, string>, Action<GameAnvilUser, string>>();

        public event Action<GameAnvilUserController, string> OnAdminKickout {
            add {
                Action<GameAnvilUser, string> wrapper =
                    new Action<GameAnvilUser, string>((gameAnvilUser, message) => { value(this, message); });
                OnAdminKickoutWrappedCallbacks.Add(value, wrapper);
                user.OnAdminKickout += wrapper;
            }
            remove {
                if (OnAdminKickoutWrappedCallbacks.Remove(value, out Action<GameAnvilUser, string> wrapper)) {
                    user.OnAdminKickout -= wrapper;
                }
            }
        }

        internal event Action<GameAnvilUser, string> OnAdminKickoutInternal {
            add => user.OnAdminKickout += value;
            remove => user.OnAdminKickout -= value;
        }

        private Dictionary<Action<GameAnvilUserController, int, Payload>, Action<GameAnvilUser, int, Payload>>
            OnForceLeaveRoomWrappedCallbacks =
                new Dictionary<Action<GameAnvilUserController, int, Payload>, Action<GameAnvilUser, int, Payload>>();

        public event Action<GameAnvilUserController, int, Payload> OnForceLeaveRoom {
            add {
                Action<GameAnvilUser, int, Payload> wrapper =
                    new Action<GameAnvilUser, int, Payload>((gameAnvilUser, roomId, payload) => {
                        // The room id and payload are forwarded as the user event gives them.
                        value(this, roomId, payload);
                    });
                OnForceLeaveRoomWrappedCallbacks.Add(value, wrapper);
                user.OnForceLeaveRoom += wrapper;
            }
            remove {
                if (OnForceLeaveRoomWrappedCallbacks.Remove(value, out Action<GameAnvilUser, int, Payload> wrapper)) {
                    user.OnForceLeaveRoom -= wrapper;
                }
            }
        }

        /// <summary>
        /// Internal listeners get the raw GameAnvilUser and are not tracked in
        /// OnForceLeaveRoomWrappedCallbacks.
        /// </summary>
        internal event Action<GameAnvilUser, int, Payload> OnForceLeaveRoomInternal {
            add => user.OnForceLeaveRoom += value;
            remove => user.OnForceLeaveRoom -= value;
        }

        /// <summary>
        /// onLoginInternal runs synchronously before the method returns, so its listeners see the
        /// result before the caller's await resumes.
        /// </summary>
        public async Task<ErrorResult<ResultCodeLogin, LoginResult>> Login(string userType, string channelId,
            Payload    payload = null) {
            var result = await user.Login(userType, channelId, payload);
            onLoginInternal.Invoke(result);
            return result;
        }

        public async Task<ErrorResult<ResultCodeLogout, LogoutResult>> Logout(Payload payload = null) {
            var result = await user.Logout(payload);
            onLogoutInternal.Invoke(result);
            return result;
        }

        /// <summary>
        /// The ! on the null default only silences nullability warnings. When omitted, the payload
        /// is still null.
        /// </summary>
        public async Task<ErrorResult<ResultCodeCreateRoom, CreatedRoomResult>> CreateRoom(string roomName,
            string roomType,
            string matchingGroup, Payload payload = null!) {
            var result = await user.CreateRoom(roomName, roomType, matchingGroup, payload);
            onCreateRoomInternal.Invoke(result);
            return result;
        }

        public async Task<ErrorResult<ResultCodeJoinRoom, JoinRoomResult>> JoinRoom(string roomType, int roomId,
            string    matchingUserCategory, Payload payload = null!) {
            var result = await user.JoinRoom(roomType, roomId, matchingUserCategory, payload);
            onJoinRoomInternal.Invoke(result);
            return result;
        }

        /// <summary>
        /// No internal event is raised for named rooms; the user's result is returned as is.
        /// </summary>
        public async Task<ErrorResult<ResultCodeNamedRoom, NamedRoomResult>> NamedRoom(string roomType, string roomName,
            bool    isParty, Payload payload = null) => 
            await user.NamedRoom(roomType, roomName, isParty, payload);

        public async Task<ErrorResult<ResultCodeMatchRoom, MatchResult>> MatchRoom(bool isCreateRoomIfNotJoinRoom,
            bool    isMoveRoomIfJoinedRoom,
            string  roomType,
            string  matchingGroup,
            string  matchingUserCategory, Payload payload = null!, Payload leaveRoomPayload = null!) {
            // All seven arguments go to the user in the same order. Both payloads default to null.
            var result = await user.MatchRoom(isCreateRoomIfNotJoinRoom,
                isMoveRoomIfJoinedRoom,
                roomType, matchingGroup,
                matchingUserCategory, payload, leaveRoomPayload);
            onMatchRoomInternal.Invoke(result);
            return result;
        }

        /// <summary>
        /// Forwarded without raising any internal event.
        /// </summary>
        public async Task<ErrorResult<ResultCodeMatchUserStart, Payload>> MatchUserStart(string roomType,
            string                                                                            matchingGroup,
            Payload                                                                           payload = null) =>
            await user.MatchUserStart(roomType, matchingGroup, payload);

        public async Task<ErrorResult<ResultCodeLeaveRoom, Payload>> LeaveRoom(Payload payload = null!) {
            var result = await user.LeaveRoom(payload);
            onLeaveRoomInternal.Invoke(result);
            return result;
        }

        /// <summary>
        /// The cancel yields only a result code, with no payload.
        /// </summary>
        public async Task<ResultCodeMatchUserCancel> MatchUserCancel(string roomType) =>
            await user.MatchUserCancel(roomType);

        /// <summary>
        ///     gameAnvil 서버가 GameAnvilUser에게 보낸 명령에 대한 응답을 받습니다.
        ///     1개의 메시지당 1개의 콜백만 사용할 수 있습니다.
        ///     (SetMessageCallback<ProtoBufMessage> 가 여러번 호출되면 마지막 콜백만 실행됩니다.)
        ///     <p>
        ///     각 콜백 중 자신의 프로젝트에 맞게 구현된 콜백을 사용하면 됩니다.
        ///     사용하지 않을 콜백은 Main thread에 넣지 않으면 성능에 영향을 끼칠 수 있으니 빈 콜백을 Main thread에
        ///     넣지 않는 것을 추천합니다.
        ///     </p>
        /// </summary>
        /// <param name="callback">콜백</param>
        public void SetMessageCallback<TProtoBuffer>(
            Func<GameAnvilUserController, ResultCode, TProtoBuffer, Task>
                callback) where TProtoBuffer : class, IMessage, new() =>
            user.SetMessageCallback<TProtoBuffer>(
                (gameAnvilUser, resultCode, message) => callback.Invoke(this, resultCode, message));


        /// <summary>
        /// Takes no callback, because the type argument alone names what the user drops. The
        /// wrapper made in SetMessageCallback therefore needs no bookkeeping here.
        /// </summary>
        public void RemoveMessageCallback<TProtoBuffer>() where TProtoBuffer : class, IMessage, new() =>
            user.RemoveMessageCallback<TProtoBuffer>();

        /// <summary>
        /// Nothing is awaited or returned; the message is handed to the user as is.
        /// </summary>
        public void SendUser(IMessage message) {
            user.SendUser(message);
        }

        /// <summary>
        /// Returns the user's task without awaiting it here. No internal event is raised, and any
        /// fault surfaces where the caller awaits.
        /// </summary>
        public Task<ErrorResult<ResultCode, TProtoBuffer>> RequestUser<TProtoBuffer>(IMessage message)
            where TProtoBuffer : class, IMessage, new() => user.RequestUser<TProtoBuffer>(message);


        /// <summary>
        /// Forwards only to the user. The handler dictionaries in this controller keep their
        /// entries.
        /// </summary>
        internal void Clear() {
            user.Clear();
        }
        
        /// <summary>
        /// 서버에 모든 채널의 유저 정보를 요청한다.
        /// </summary>
        /// <param name="serviceName">서버 이름</param>
        /// <returns>각 채널의 유저수에 대한 응답</returns>
        public async Task<ErrorResult<ResultCodeAllChannelCountInfo, Dictionary<string,ChannelCountResult>?>> GetAllChannelCountInfo(string serviceName) => 
            await user.GetAllChannelCountInfo(serviceName);

        /// <summary>
        /// 서버에 모든 채널의 채널 정보를 요청한다.
        /// </summary>
        /// <param name="serviceName">서버 이름</param>
        /// <returns>각 채널의 채널 정보에 대한 응답</returns>
        public async Task<ErrorResult<ResultCodeAllChannelInfo, Dictionary<string,Payload>?>> GetAllChannelInfo(string serviceName) => 
            await user.GetAllChannelInfo(serviceName);
        
        /// <summary>
        /// 서버에 특정 채널의 유저 정보를 요청한다.
        /// </summary>
        /// <param name="serviceName">서버 이름</param>
        /// <param name="channelId">요청할 채널 아이디</param>
        /// <returns>특정 채널의 유저 정보에 대한 응답</returns>
        public async Task<ErrorResult<ResultCodeChannelCountInfo, ChannelCountResult>> GetChannelCountInfo(string serviceName, string channelId) => 
            await user.GetChannelCountInfo(serviceName, channelId);

        /// <summary>
        /// 서버에 특정 채널의 채널 정보를 요청한다.
        /// </summary>
        /// <param name="serviceName">서버 이름</param>
        /// <param name="channelId">요청할 채널 아이디</param>
        /// <returns>특정 채널의 채널 정보에 대한 응답</returns>
        public async Task<ErrorResult<ResultCodeChannelInfo, Payload>> GetChannelInfo(string serviceName, string channelId) => 
            await user.GetChannelInfo(serviceName, channelId);

        /// <summary>
        /// Like MatchUserCancel, this returns only a result code.
        /// </summary>
        public async Task<ResultCodeMatchPartyCancel> MatchPartyCancel(string roomType) => 
            await user.MatchPartyCancel(roomType);

        /// <summary>
        /// Forwarded with no internal event. The payload is null when omitted.
        /// </summary>
        public async Task<ErrorResult<ResultCodeMatchPartyStart, Payload>> MatchPartyStart(string roomType, 
            string matchingGroup, Payload payload = null!) => 
            await user.MatchPartyStart(roomType, matchingGroup, payload);

        /// <summary>
        /// 채널에 이동한다.
        /// 채널에 이동하면 기존에 있던 채널에 있는 모든 게임유저들로부터 강제퇴장됩니다.
        /// 이 동작은 채널에 서버간의 이동을 동반하므로 오래걸릴수 있습니다.
        /// </summary>
        /// <param name="channelId">이동할 채널</param>
        /// <param name="payload">유저에게 보낼 데이터</param>
        /// <returns>채널 이동 결과</returns>
        public async Task<ErrorResult<ResultCodeMoveChannel, MoveChannelResult>> MoveChannel(string channelId,
            Payload payload = null!) =>
            await user.MoveChannel(channelId, payload);

        /// <summary>
        /// 로그인 상태를 검사합니다.
        /// </summary>
        public async Task<ErrorResult<ResultCodeSnapshot, Payload>>
                SnapShot(Payload payload = null)
            => await user.SnapShot(payload);
    }
}
