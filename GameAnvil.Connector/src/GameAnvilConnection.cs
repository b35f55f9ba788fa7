/*
 * Defines the public vocabulary of the connection and user agents: command enums that tag error
 * callbacks, callback delegate types with matching one-method interfaces, and a result-code enum
 * for each server operation. Connection callbacks receive the ConnectionAgent and user callbacks
 * receive the UserAgent, followed by a typed result and any returned data such as a Payload, a
 * string list or a channel map. Most per-operation result enums open with the same three negative
 * members cast from ResultCode, so -1, -2 and -3 read the same in each. The connection delegates
 * and interfaces are declared twice, publicly and in InternalInterface, with identical signatures
 * but as distinct types.
 */
namespace GameAnvil
{
    using Com.Privilix.Gameanvilcore.Protocol;
    using Google.Protobuf.Collections;
    using Internal;
    using System.Collections.Generic;

    namespace Connection
    {
        namespace Defines
        {
            /// <summary>
            /// Members are numbered implicitly, from CONNECT = 0 to FORCE_CLOSE_SESSION = 12, so
            /// CHANNEL_INFO is 3. The error callbacks below take this enum, and inserting a member
            /// renumbers every later one, which changes any value that has been stored or compared
            /// as an int.
            /// </summary>
            public enum Commands
            {
                CONNECT,
                AUTHENTICATE,
                CHANNEL_LIST,
                CHANNEL_INFO,
                ALL_CHANNEL_INFO,
                CHANNEL_COUNT_INFO,
                ALL_CHANNEL_COUNT_INFO,
                SOCKET_CLOSED,
                PING,
                PAUSE_CLIENT_STATE_CHECK,
                RESUME_CLIENT_STATE_CHECK,
                FORCE_CLOSE_CONNECTION,
                FORCE_CLOSE_SESSION,
            }
        }

        namespace Interface
        {
            /// <summary>
            /// Result of an all-channel count request: a string-keyed map with one ChannelCountInfo
            /// per entry, alongside ResultCodeAllChannelCountInfo.
            /// </summary>
            public delegate void DelConnectionOnAllChannelCountInfo(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeAllChannelCountInfo result, Dictionary<string, GameAnvil.Defines.ChannelCountInfo> channelCountInfo);
            #region Connection
            /// <summary>
            /// Same shape as the all-channel count callback, except that each map value is a
            /// Payload rather than a ChannelCountInfo.
            /// </summary>
            public delegate void DelConnectionOnAllChannelInfo(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeAllChannelInfo result, Dictionary<string, Payload> channelInfo);
            /// <summary>
            /// Besides ResultCodeAuth, the authentication callback carries a list of
            /// LoginedUserInfo entries, a message string and a Payload.
            /// </summary>
            public delegate void DelConnectionOnAuthentication(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeAuth result, List<ConnectionAgent.LoginedUserInfo> loginedUserInfoList, string message, Payload payload);
            /// <summary>
            /// Single-channel form of the count result: one ChannelCountInfo instead of a map.
            /// </summary>
            public delegate void DelConnectionOnChannelCountInfo(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeChannelCountInfo result, GameAnvil.Defines.ChannelCountInfo channelCountInfo);
            public delegate void DelConnectionOnChannelInfo(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeChannelInfo result, Payload channelInfo);
            /// <summary>
            /// The channel list arrives as plain strings together with ResultCodeChannelList, whose
            /// only failure code is 1801.
            /// </summary>
            public delegate void DelConnectionOnChannelList(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeChannelList result, List<string> channelIdList);
            /// <summary>
            /// Takes only the agent and ResultCodeConnect, whose members are numbered implicitly
            /// from CONNECT_SUCCESS = 0 and include no timeout, system or parse codes.
            /// </summary>
            public delegate void DelConnectionOnConnect(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeConnect result);
            /// <summary>
            /// The force flag and Payload distinguish this from DelOnDisconnect, which takes only
            /// the agent and the ResultCodeDisconnect value.
            /// </summary>
            public delegate void DelConnectionOnDisconnect(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeDisconnect result, bool force, Payload payload);
            /// <summary>
            /// Within this namespace, Defines.Commands resolves to
            /// GameAnvil.Connection.Defines.Commands from the enclosing namespace, not to the user
            /// command enum.
            /// </summary>
            public delegate void DelConnectionOnErrorCommand(ConnectionAgent connectionAgent, GameAnvil.Defines.ErrorCode errorCode, Defines.Commands commands);
            /// <summary>
            /// Custom-command errors name the command as a string rather than as an enum member.
            /// </summary>
            public delegate void DelConnectionOnErrorCustomCommand(ConnectionAgent connectionAgent, GameAnvil.Defines.ErrorCode errorCode, string command);

            /// <summary>
            /// Shorter disconnect form that carries no force flag and no Payload.
            /// </summary>
            public delegate void DelOnDisconnect(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeDisconnect result);

            /// <summary>
            /// Each interface below has a single method whose parameters match the delegate of the
            /// same event, so one handler method body fits either form.
            /// </summary>
            public interface IConnectionOnAllChannelCountInfo
            {
                void OnAllChannelCountInfo(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeAllChannelCountInfo result, Dictionary<string, GameAnvil.Defines.ChannelCountInfo> channelCountInfo);
            }

            public interface IConnectionOnAllChannelInfo
            {
                void OnAllChannelInfo(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeAllChannelInfo result, Dictionary<string, Payload> channelInfo);
            }

            public interface IConnectionOnAuthentication
            {
                void OnAuthentication(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeAuth result, List<ConnectionAgent.LoginedUserInfo> loginedUserInfoList, string message, Payload payload);
            }

            public interface IConnectionOnChannelCountInfo
            {
                void OnChannelCountInfo(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeChannelCountInfo result, GameAnvil.Defines.ChannelCountInfo channelCountInfo);
            }

            public interface IConnectionOnChannelInfo
            {
                void OnChannelInfo(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeChannelInfo result, Payload channelInfo);
            }

            public interface IConnectionOnChannelList
            {
                void OnChannelList(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeChannelList result, List<string> channelIdList);
            }

            public interface IConnectionOnConnect
            {
                void OnConnect(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeConnect result);
            }

            public interface IConnectionOnDisconnect
            {
                void OnDisconnect(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeDisconnect result, bool force, Payload payload);
            }

            /// <summary>
            /// This interface and IConnectionOnErrorCustomCommand both name their method OnError; a
            /// class that implements both gets two overloads that differ only in the third
            /// parameter, Commands versus string.
            /// </summary>
            public interface IConnectionOnErrorCommand
            {
                void OnError(ConnectionAgent connectionAgent, GameAnvil.Defines.ErrorCode errorCode, Defines.Commands commands);
            }

            public interface IConnectionOnErrorCustomCommand
            {
                void OnError(ConnectionAgent connectionAgent, GameAnvil.Defines.ErrorCode errorCode, string command);
            }
            #endregion
        }
        #region Delegate Types
        namespace InternalInterface
        {
            /// <summary>
            /// These delegates have the same signatures as the public ones in Interface but are
            /// separate types. A method group converts to either type, but an instance of one
            /// delegate type does not convert to the other without wrapping it.
            /// </summary>
            internal delegate void DelConnectionOnAllChannelCountInfo(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeAllChannelCountInfo result, Dictionary<string, GameAnvil.Defines.ChannelCountInfo> channelCountInfo);
            #region Connection
            internal delegate void DelConnectionOnAllChannelInfo(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeAllChannelInfo result, Dictionary<string, Payload> channelInfo);
            internal delegate void DelConnectionOnAuthentication(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeAuth result, List<ConnectionAgent.LoginedUserInfo> loginedUserInfoList, string message, Payload payload);
            internal delegate void DelConnectionOnChannelCountInfo(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeChannelCountInfo result, GameAnvil.Defines.ChannelCountInfo channelCountInfo);
            internal delegate void DelConnectionOnChannelInfo(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeChannelInfo result, Payload channelInfo);
            internal delegate void DelConnectionOnChannelList(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeChannelList result, List<string> channelIdList);
            internal delegate void DelConnectionOnConnect(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeConnect result);
            internal delegate void DelConnectionOnDisconnect(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeDisconnect result, bool force, Payload payload);
            /// <summary>
            /// Defines.Commands resolves to GameAnvil.Connection.Defines.Commands here too, because
            /// lookup walks out through GameAnvil.Connection.
            /// </summary>
            internal delegate void DelConnectionOnErrorCommand(ConnectionAgent connectionAgent, GameAnvil.Defines.ErrorCode errorCode, Defines.Commands commands);
            internal delegate void DelConnectionOnErrorCustomCommand(ConnectionAgent connectionAgent, GameAnvil.Defines.ErrorCode errorCode, string command);

            /// <summary>
            /// Internal counterpart of the public DelOnDisconnect, with the same two parameters.
            /// </summary>
            internal delegate void DelOnDisconnect(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeDisconnect result);
            #endregion
        }
        #endregion
        #region Interface Types
        namespace InternalInterface
        {
            /// <summary>
            /// These interfaces mirror the public ones member for member. A class that implements
            /// both the public and the internal interface of an event can satisfy both with one
            /// public method, because implicit implementation matches on signature.
            /// </summary>
            internal interface IConnectionOnAllChannelCountInfo
            {
                void OnAllChannelCountInfo(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeAllChannelCountInfo result, Dictionary<string, GameAnvil.Defines.ChannelCountInfo> channelCountInfo);
            }
            #region Connection
            internal interface IConnectionOnAllChannelInfo
            {
                void OnAllChannelInfo(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeAllChannelInfo result, Dictionary<string, Payload> channelInfo);
            }

            internal interface IConnectionOnAuthentication
            {
                void OnAuthentication(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeAuth result, List<ConnectionAgent.LoginedUserInfo> loginedUserInfoList, string message, Payload payload);
            }

            internal interface IConnectionOnChannelCountInfo
            {
                void OnChannelCountInfo(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeChannelCountInfo result, GameAnvil.Defines.ChannelCountInfo channelCountInfo);
            }

            internal interface IConnectionOnChannelInfo
            {
                void OnChannelInfo(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeChannelInfo result, Payload channelInfo);
            }

            internal interface IConnectionOnChannelList
            {
                void OnChannelList(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeChannelList result, List<string> channelIdList);
            }

            internal interface IConnectionOnConnect
            {
                void OnConnect(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeConnect result);
            }

            internal interface IConnectionOnDisconnect
            {
                void OnDisconnect(ConnectionAgent connectionAgent, GameAnvil.Defines.ResultCodeDisconnect result, bool force, Payload payload);
            }

            internal interface IConnectionOnErrorCommand
            {
                void OnError(ConnectionAgent connectionAgent, GameAnvil.Defines.ErrorCode errorCode, Defines.Commands commands);
            }

            internal interface IConnectionOnErrorCustomCommand
            {
                void OnError(ConnectionAgent connectionAgent, GameAnvil.Defines.ErrorCode errorCode, string command);
            }
            #endregion
        }
        #endregion
    }
    #region Shared Defines
    namespace Defines
    {
        #region ResultCode
        /// <summary>
        /// Shared base codes: negative values for timeout, system and parse failures and zero for
        /// success. The per-operation enums copy these by casting, so an int of -2 means
        /// SYSTEM_ERROR in every enum that includes it.
        /// </summary>
        public enum ResultCode
        {
            PARSE_ERROR = -3,
            SYSTEM_ERROR = -2,
            TIMEOUT = -1,

            SUCCESS = 0,
        }
        /// <summary>
        /// Each value equals the same-named FORCE_CLOSE_ member of ResultCodeDisconnect, for
        /// example 2032 for duplicate login. An int cast between the two enums therefore keeps the
        /// name for all six members.
        /// </summary>
        public enum ResultCodeSessionClose
        {
            SESSION_CLOSE_BASE_USER = 2011,
            SESSION_CLOSE_ADMIN_KICK = 2012,
            SESSION_CLOSE_DUPLICATE_LOGIN = 2032,
            SESSION_CLOSE_BY_NEW_CONNECTION = 2040,
            SESSION_CLOSE_DISCONNECT_ALARM_FROM_CLIENT = 2041,
            SESSION_CLOSE_DISCONNECT_ALARM_NOT_FIND_SESSION = 2042,
        }
        /// <summary>
        /// Zero is success; the only failure is 1801, in the 1800 block used for the channel list.
        /// </summary>
        public enum ResultCodeChannelList
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            CHANNEL_LIST_SUCCESS = 0,
            CHANNEL_LIST_FAIL_NO_CHANNEL_LIST = 1801,
        }

        /// <summary>
        /// Failures 1901 to 1904 cover missing info, an invalid service id, an invalid channel id
        /// and a channel that is not found.
        /// </summary>
        public enum ResultCodeChannelInfo
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            CHANNEL_INFO_SUCCESS = 0,
            CHANNEL_INFO_FAIL_NO_CHANNEL_INFO = 1901,
            CHANNEL_INFO_FAIL_INVALID_SERVICE_ID = 1902,
            CHANNEL_INFO_FAIL_INVALID_CHANNEL_ID = 1903,
            CHANNEL_INFO_FAIL_CHANNEL_NOT_FOUND = 1904,
        }
        /// <summary>
        /// Uses the 1910 block, 1911 to 1913; it has no invalid-channel-id code because no single
        /// channel is named.
        /// </summary>
        public enum ResultCodeAllChannelInfo
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            ALL_CHANNEL_INFO_SUCCESS = 0,
            ALL_CHANNEL_INFO_FAIL_NO_CHANNEL_INFO = 1911,
            ALL_CHANNEL_INFO_FAIL_INVALID_SERVICE_ID = 1912,
            ALL_CHANNEL_INFO_FAIL_CHANNEL_NOT_FOUND = 1913,
        }
        /// <summary>
        /// Mirrors ResultCodeChannelInfo one block higher: 1921 to 1924 match 1901 to 1904 in
        /// order.
        /// </summary>
        public enum ResultCodeChannelCountInfo
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            CHANNEL_COUNT_INFO_SUCCESS = 0,
            CHANNEL_COUNT_INFO_FAIL_NO_CHANNEL_INFO = 1921,
            CHANNEL_COUNT_INFO_FAIL_INVALID_SERVICE_ID = 1922,
            CHANNEL_COUNT_INFO_FAIL_INVALID_CHANNEL_ID = 1923,
            CHANNEL_COUNT_INFO_FAIL_CHANNEL_NOT_FOUND = 1924,
        }
        /// <summary>
        /// Mirrors ResultCodeAllChannelInfo one block higher: 1931 to 1933 match 1911 to 1913 in
        /// order.
        /// </summary>
        public enum ResultCodeAllChannelCountInfo
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            ALL_CHANNEL_COUNT_INFO_SUCCESS = 0,
            ALL_CHANNEL_COUNT_INFO_FAIL_NO_CHANNEL_INFO = 1931,
            ALL_CHANNEL_COUNT_INFO_FAIL_INVALID_SERVICE_ID = 1932,
            ALL_CHANNEL_COUNT_INFO_FAIL_CHANNEL_NOT_FOUND = 1933,
        }
        /// <summary>
        /// Has no zero or negative members. Forced closes are grouped by tens from 2000 (2010–2012,
        /// 2020–2022, 2030–2032, 2040–2044) and socket-level closes sit at 2100–2102, so a range
        /// test such as value &gt;= 2100 separates the two kinds.
        /// </summary>
        public enum ResultCodeDisconnect
        {
            FORCE_CLOSE_SYSTEM_ERROR = 2000,
            FORCE_CLOSE_BASE_CONNECTION = 2010,
            FORCE_CLOSE_BASE_USER = 2011,
            FORCE_CLOSE_ADMIN_KICK = 2012,
            FORCE_CLOSE_INVALID_NODE = 2020,
            FORCE_CLOSE_USER_TRANSFER_FAIL = 2021,
            FORCE_CLOSE_USER_TRANSFER_ERROR = 2022,
            FORCE_CLOSE_AUTHENTICATION_FAIL = 2030,
            FORCE_CLOSE_AUTHENTICATION_FAIL_EMPTY_ACCOUNT_ID = 2031,
            FORCE_CLOSE_DUPLICATE_LOGIN = 2032,
            FORCE_CLOSE_BY_NEW_CONNECTION = 2040,
            FORCE_CLOSE_DISCONNECT_ALARM_FROM_CLIENT = 2041,
            FORCE_CLOSE_DISCONNECT_ALARM_NOT_FIND_SESSION = 2042,
            FORCE_CLOSE_CHECK_CLIENT_STATE_FAIL = 2043,
            FORCE_CLOSE_GHOST_USER = 2044,
            SOCKET_DISCONNECT = 2100,
            SOCKET_TIME_OUT = 2101,
            SOCKET_ERROR = 2102,
        }
        /// <summary>
        /// Values are implicit, so CONNECT_SUCCESS is 0 and CONNECT_FAIL_INVALID_IP is 4; adding a
        /// member in the middle shifts the ones after it.
        /// </summary>
        public enum ResultCodeConnect
        {
            CONNECT_SUCCESS,
            CONNECT_FAIL,
            CONNECT_ALREADY_CONNECTED,
            CONNECT_ALREADY_REQUEST,
            CONNECT_FAIL_INVALID_IP
        }
        /// <summary>
        /// Authentication failures use the 200 block, 201 and 202, after the shared negative codes
        /// and zero for success.
        /// </summary>
        public enum ResultCodeAuth
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            AUTH_SUCCESS = 0,
            AUTH_FAIL_CONTENT = 201,
            AUTH_FAIL_INVALID_ACCOUNT_ID = 202,
        }
        #endregion
        #region ErrorCode
        /// <summary>
        /// These values differ from ResultCode: SYSTEM_ERROR is 1 here but -2 there, and
        /// PARSE_ERROR is 2 versus -3. An int cast from ResultCode.PARSE_ERROR therefore yields -3,
        /// which has no name in this enum; only TIMEOUT and SUCCESS line up.
        /// </summary>
        public enum ErrorCode
        {
            TIMEOUT = -1,
            SUCCESS = 0,
            SYSTEM_ERROR = 1,
            PARSE_ERROR = 2,
        }
        #endregion

        /// <summary>
        /// EMPTY is a const, so its value 0 is copied into every compiled caller rather than read
        /// at run time.
        /// </summary>
        public static class ID
        {
            public const int EMPTY = 0;
        }
    }
    //UserAgent
    namespace User
    {
        namespace Defines
        {
            /// <summary>
            /// Implicitly numbered from LOGIN = 0 to ALL_CHANNEL_COUNT_INFO = 26. The channel
            /// commands repeat names from the connection enum with different values, for example
            /// CHANNEL_INFO is 23 here but 3 there, so the two enums cannot be cast into each
            /// other.
            /// </summary>
            public enum Commands
            {
                LOGIN,
                CREATE_ROOM,
                JOIN_ROOM,
                MATCH_ROOM,
                NAMED_ROOM,
                MATCH_USER_START,
                MATCH_USER_DONE,
                MATCH_USER_TIMEOUT,
                MATCH_USER_CANCEL,
                MATCH_PARTY_START,
                MATCH_PARTY_CANCEL,
                LEAVE_ROOM,
                MOVE_CHANNEL,
                MOVE_SERVICE,
                SNAPSHOT,
                LOGOUT,
                FORCE_LEAVE_ROOM,
                FORCE_LOGOUT_NOTI,
                MOVE_CHANNEL_NOTI,
                MOVE_SERVICE_NOTI,
                CLIENT_STATE,
                NOTICE,
                ADMIN_KICKOUT_NOTI,
                CHANNEL_INFO,
                ALL_CHANNEL_INFO,
                CHANNEL_COUNT_INFO,
                ALL_CHANNEL_COUNT_INFO,
            }
        }
        //UserAgent Interface and Delegate
        namespace Interface
        {
            /// <summary>
            /// Admin kickout and notice carry only a message string, with no result code.
            /// </summary>
            public delegate void DelUserOnAdminKickout(UserAgent userAgent, string message);
            public delegate void DelUserOnAllChannelCountInfo(UserAgent userAgent, GameAnvil.Defines.ResultCodeAllChannelCountInfo result, Dictionary<string, GameAnvil.Defines.ChannelCountInfo> channelCountInfo);
            public delegate void DelUserOnAllChannelInfo(UserAgent userAgent, GameAnvil.Defines.ResultCodeAllChannelInfo result, Dictionary<string, Payload> channelInfo);
            public delegate void DelUserOnChannelCountInfo(UserAgent userAgent, GameAnvil.Defines.ResultCodeChannelCountInfo result, GameAnvil.Defines.ChannelCountInfo channelCountInfo);
            public delegate void DelUserOnChannelInfo(UserAgent userAgent, GameAnvil.Defines.ResultCodeChannelInfo result, Payload channelInfo);
            /// <summary>
            /// Create and join callbacks report the room id and room name with a Payload; named and
            /// match-room callbacks add a created flag.
            /// </summary>
            public delegate void DelUserOnCreateRoom(UserAgent userAgent, GameAnvil.Defines.ResultCodeCreateRoom result, int roomId, string roomName, Payload payload);
            /// <summary>
            /// Here Defines.Commands resolves to GameAnvil.User.Defines.Commands, the enclosing
            /// user enum.
            /// </summary>
            public delegate void DelUserOnErrorCommand(UserAgent userAgent, GameAnvil.Defines.ErrorCode errorCode, Defines.Commands command);
            public delegate void DelUserOnErrorCustomCommand(UserAgent userAgent, GameAnvil.Defines.ErrorCode errorCode, string command);
            public delegate void DelUserOnJoinRoom(UserAgent userAgent, GameAnvil.Defines.ResultCodeJoinRoom result, int roomId, string roomName, Payload payload);
            /// <summary>
            /// The force flag separates a leave the server imposed from one the client requested;
            /// roomId names the room that was left.
            /// </summary>
            public delegate void DelUserOnLeaveRoom(UserAgent userAgent, GameAnvil.Defines.ResultCodeLeaveRoom result, bool force, int roomId, Payload payload);
            /// <summary>
            /// Login returns its data as a UserAgent.LoginInfo value instead of separate
            /// parameters.
            /// </summary>
            public delegate void DelUserOnLogin(UserAgent userAgent, GameAnvil.Defines.ResultCodeLogin result, UserAgent.LoginInfo loginInfo);
            public delegate void DelUserOnLogout(UserAgent userAgent, GameAnvil.Defines.ResultCodeLogout result, bool force, Payload payload);
            public delegate void DelUserOnMatchPartyCancel(UserAgent userAgent, GameAnvil.Defines.ResultCodeMatchPartyCancel result);
            public delegate void DelUserOnMatchPartyStart(UserAgent userAgent, GameAnvil.Defines.ResultCodeMatchPartyStart result, Payload payload);
            /// <summary>
            /// Carries both the typed ResultCodeMatchRoom and a separate raw int resultCode, plus
            /// whether the matched room was created.
            /// </summary>
            public delegate void DelUserOnMatchRoom(UserAgent userAgent, GameAnvil.Defines.ResultCodeMatchRoom result, int resultCode, int roomId, string roomName, bool created, Payload payload);
            public delegate void DelUserOnMatchUserCancel(UserAgent userAgent, GameAnvil.Defines.ResultCodeMatchUserCancel result);
            /// <summary>
            /// Reports whether a room was created for the match and which room id the user ended up
            /// in.
            /// </summary>
            public delegate void DelUserOnMatchUserDone(UserAgent userAgent, GameAnvil.Defines.ResultCodeMatchUserDone result, bool created, int roomId, Payload payload);
            public delegate void DelUserOnMatchUserStart(UserAgent userAgent, GameAnvil.Defines.ResultCodeMatchUserStart result, Payload payload);
            /// <summary>
            /// Timeout carries only the agent: no result code or Payload.
            /// </summary>
            public delegate void DelUserOnMatchUserTimeout(UserAgent userAgent);
            /// <summary>
            /// Adds the force flag and the target channel id to the usual result and Payload.
            /// </summary>
            public delegate void DelUserOnMoveChannel(UserAgent userAgent, GameAnvil.Defines.ResultCodeMoveChannel result, bool force, string channelId, Payload payload);
            public delegate void DelUserOnNamedRoom(UserAgent userAgent, GameAnvil.Defines.ResultCodeNamedRoom result, int roomId, string roomName, bool created, Payload payload);
            public delegate void DelUserOnNotice(UserAgent userAgent, string message);
            /// <summary>
            /// Session close uses its own enum, whose six values equal the same-named disconnect
            /// codes.
            /// </summary>
            public delegate void DelUserOnSessionClose(UserAgent userAgent, GameAnvil.Defines.ResultCodeSessionClose result, Payload payload);
            public delegate void DelUserOnSnapshot(UserAgent userAgent, GameAnvil.Defines.ResultCodeSnapshot result, Payload payload);

            /// <summary>
            /// One-method interface forms of the user callbacks, each matching the parameters of
            /// the delegate with the same event name.
            /// </summary>
            public interface IUserOnAdminKickout
            {
                void OnAdminKickout(UserAgent userAgent, string message);
            }

            public interface IUserOnAllChannelCountInfo
            {
                void OnAllChannelCountInfo(UserAgent userAgent, GameAnvil.Defines.ResultCodeAllChannelCountInfo result, Dictionary<string, GameAnvil.Defines.ChannelCountInfo> channelCountInfo);
            }

            public interface IUserOnAllChannelInfo
            {
                void OnAllChannelInfo(UserAgent userAgent, GameAnvil.Defines.ResultCodeAllChannelInfo result, Dictionary<string, Payload> channelInfo);
            }

            public interface IUserOnChannelCountInfo
            {
                void OnChannelCountInfo(UserAgent userAgent, GameAnvil.Defines.ResultCodeChannelCountInfo result, GameAnvil.Defines.ChannelCountInfo channelCountInfo);
            }

            public interface IUserOnChannelInfo
            {
                void OnChannelInfo(UserAgent userAgent, GameAnvil.Defines.ResultCodeChannelInfo result, Payload channelInfo);
            }
        }
    }

    //Protocol defines
    namespace Defines
    {
        #region ResultCode
        /// <summary>
        /// Login failures use the 300 block and are grouped by tens: 301–303 for general failures,
        /// 310–313 for invalid request fields and 320–323 for a user already logged in elsewhere.
        /// Across these enums each operation owns a hundred block, from auth at 200 through move
        /// channel at 1600.
        /// </summary>
        public enum ResultCodeLogin
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            LOGIN_SUCCESS = 0,
            LOGIN_FAIL_CONTENT = 301,
            LOGIN_FAIL_NOT_EXIST_NODE = 302,
            LOGIN_FAIL_TIMEOUT_GAME_SERVER = 303,
            LOGIN_FAIL_INVALID_SERVICEID = 310,
            LOGIN_FAIL_INVALID_USERTYPE = 311,
            LOGIN_FAIL_INVALID_USERID = 312,
            LOGIN_FAIL_INVALID_SUB_ID = 313,
            LOGIN_FAIL_LOGINED_OTHER_SERVICE = 320,
            LOGIN_FAIL_LOGINED_OTHER_CHANNEL = 321,
            LOGIN_FAIL_LOGINED_OTHER_USER_TYPE = 322,
            LOGIN_FAIL_LOGINED_OTHER_DEVICE = 323,
        }
        /// <summary>
        /// Room creation failures are 601 to 604.
        /// </summary>
        public enum ResultCodeCreateRoom
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            CREATE_ROOM_SUCCESS = 0,
            CREATE_ROOM_FAIL_CONTENT = 601,
            CREATE_ROOM_FAIL_ALREADY_JOINED_ROOM = 602,
            CREATE_ROOM_FAIL_CREATE_ROOM_ID = 603,
            CREATE_ROOM_FAIL_CREATE_ROOM = 604
        }
        /// <summary>
        /// Join failures are 701 to 705, including a full room at 704.
        /// </summary>
        public enum ResultCodeJoinRoom
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            JOIN_ROOM_SUCCESS = 0,
            JOIN_ROOM_FAIL_CONTENT = 701,
            JOIN_ROOM_FAIL_ROOM_DOES_NOT_EXIST = 702,
            JOIN_ROOM_FAIL_ALREADY_JOINED_ROOM = 703,
            JOIN_ROOM_FAIL_ALREADY_FULL = 704,
            JOIN_ROOM_FAIL_ROOM_MATCH = 705,
        }

        /// <summary>
        /// The widest block, 901 to 916, spanning room, node, user and matching-category failures.
        /// </summary>
        public enum ResultCodeMatchRoom
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            MATCH_ROOM_SUCCESS = 0,
            MATCH_ROOM_FAIL_CONTENT = 901,
            MATCH_ROOM_FAIL_ROOM_DOES_NOT_EXIST = 902,
            MATCH_ROOM_FAIL_ALREADY_JOINED_ROOM = 903,
            MATCH_ROOM_FAIL_LEAVE_ROOM = 904,
            MATCH_ROOM_FAIL_IN_PROGRESS = 905,
            MATCH_ROOM_FAIL_MATCHED_ROOM_DOES_NOT_EXIST = 906,
            MATCH_ROOM_FAIL_CREATE_FAILED_ROOM_ID = 907,
            MATCH_ROOM_FAIL_CREATE_FAILED_ROOM = 908,
            MATCH_ROOM_FAIL_INVALID_ROOM_ID = 909,
            MATCH_ROOM_FAIL_INVALID_NODE_ID = 910,
            MATCH_ROOM_FAIL_INVALID_USER_ID = 911,
            MATCH_ROOM_FAIL_MATCHED_ROOM_NOT_FOUND = 912,
            MATCH_ROOM_FAIL_INVALID_MATCHING_USER_CATEGORY = 913,
            MATCH_ROOM_FAIL_MATCHING_USER_CATEGORY_EMPTY = 914,
            MATCH_ROOM_FAIL_BASE_ROOM_MATCH_FORM_NULL = 915,
            MATCH_ROOM_FAIL_BASE_ROOM_MATCH_INFO_NULL = 916,
        }

        /// <summary>
        /// Named-room failures are 1001 to 1005.
        /// </summary>
        public enum ResultCodeNamedRoom
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            NAMED_ROOM_SUCCESS = 0,
            NAMED_ROOM_FAIL_CONTENT = 1001,
            NAMED_ROOM_FAIL_ROOM_DOES_NOT_EXIST = 1002,
            NAMED_ROOM_FAIL_ALREADY_JOINED_ROOM = 1003,
            NAMED_ROOM_FAIL_INVALID_ROOM_NAME = 1004,
            NAMED_ROOM_FAIL_CREATE_ROOM = 1005,
        }
        /// <summary>
        /// User-match start failures are 1101 and 1102; the matching cancel enum continues at 1200
        /// and party matching at 1300 and 1400.
        /// </summary>
        public enum ResultCodeMatchUserStart
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            MATCH_USER_START_SUCCESS = 0,
            MATCH_USER_START_FAIL_CONTENT = 1101,
            MATCH_USER_START_FAIL_ALREADY_JOINED_ROOM = 1102,
        }

        /// <summary>
        /// User-match completion uses the 1500 block, 1501 to 1504, numbered after the party codes
        /// even though it is declared before them.
        /// </summary>
        public enum ResultCodeMatchUserDone
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            MATCH_USER_DONE_SUCCESS = 0,
            MATCH_USER_DONE_FAIL_CONTENT = 1501,
            MATCH_USER_DONE_FAIL_ROOM_DOES_NOT_EXIST = 1502,
            MATCH_USER_DONE_FAIL_TRANSFER = 1503,
            MATCH_USER_DONE_FAIL_CREATE_ROOM = 1504
        }

        /// <summary>
        /// Cancel failures are 1201 to 1203; the first is named MATCH_USER_CANCEL_FAIL rather than
        /// ending in _CONTENT.
        /// </summary>
        public enum ResultCodeMatchUserCancel
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            MATCH_USER_CANCEL_SUCCESS = 0,
            MATCH_USER_CANCEL_FAIL = 1201,
            MATCH_USER_CANCEL_FAIL_ALREADY_JOINED_ROOM = 1202,
            MATCH_USER_CANCEL_FAIL_NOT_IN_PROGRESS = 1203,
        }
        /// <summary>
        /// Party-match start failures are 1301 and 1302.
        /// </summary>
        public enum ResultCodeMatchPartyStart
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            MATCH_PARTY_START_SUCCESS = 0,
            MATCH_PARTY_START_FAIL_CONTENT = 1301,
            MATCH_PARTY_START_FAIL_PARTY_MATCH_WEIRD = 1302,
        }
        /// <summary>
        /// Party-match cancel failures are 1401 and 1402, one block above the start codes.
        /// </summary>
        public enum ResultCodeMatchPartyCancel
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            MATCH_PARTY_CANCEL_SUCCESS = 0,
            MATCH_PARTY_CANCEL_FAIL_CONTENT = 1401,
            MATCH_PARTY_CANCEL_FAIL_PARTY_MATCH_WEIRD = 1402,
        }
        /// <summary>
        /// The only leave failure is 801.
        /// </summary>
        public enum ResultCodeLeaveRoom
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            LEAVE_ROOM_SUCCESS = 0,
            LEAVE_ROOM_FAIL_CONTENT = 801,
        }
        /// <summary>
        /// Channel-move failures are 1601 to 1604.
        /// </summary>
        public enum ResultCodeMoveChannel
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            MOVE_CHANNEL_SUCCESS = 0,
            MOVE_CHANNEL_FAIL_CONTENT = 1601,
            MOVE_CHANNEL_FAIL_NODE_NOT_FOUND = 1602,
            MOVE_CHANNEL_FAIL_ALREADY_JOINED_CHANNEL = 1603,
            MOVE_CHANNEL_FAIL_ALREADY_JOINED_ROOM = 1604,
        }
        /// <summary>
        /// The only snapshot failure is 501.
        /// </summary>
        public enum ResultCodeSnapshot
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            SNAPSHOT_SUCCESS = 0,
            SNAPSHOT_FAIL_CONTENT = 501,
        }
        /// <summary>
        /// The only logout failure is 401.
        /// </summary>
        public enum ResultCodeLogout
        {
            PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
            SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
            TIMEOUT = (int)ResultCode.TIMEOUT,

            LOGOUT_SUCCESS = 0,
            LOGOUT_FAIL_CONTENT = 401
        }

        #endregion
    }
    #endregion
}
