/*
 * Defines the result codes of the client's requests, plus the disconnect and session-close codes.
 * Each request enum copies ResultCode's three negative client codes by cast and uses 0 for
 * success, so a client failure has the same number through whichever enum it is read. Server
 * failures of each request sit in their own numeric band, such as 201 to 202 for authentication
 * and 901 to 916 for room matching. GameAnvilUser casts the response header's error code straight
 * into these enums, so a server value with no member still comes through as a plain unnamed
 * number.
 */
namespace GameAnvil.Defines
{
    /// <summary>
    /// Result codes of the requests. Positive values are the server's error codes, cast from the
    /// response header; negative values are set by this client.
    /// </summary>
    public enum ResultCode
    {
        /// <summary>
        /// Client-side codes count down from -1, so they can never collide with 0 or with the
        /// server's positive codes.
        /// </summary>
        PARSE_ERROR = -3,
        SYSTEM_ERROR = -2,
        TIMEOUT = -1,

        /// <summary>
        /// Zero is the success value in every request enum of this file, so a test against 0 means
        /// the same whichever of them it goes through.
        /// </summary>
        SUCCESS = 0,
    }

    /// <summary>
    /// The first three members are cast from ResultCode, so changing a value there changes it here
    /// and in every other request enum that copies it.
    /// </summary>
    public enum ResultCodeAuth
    {
        /// <summary>
        /// Casting keeps these members equal to ResultCode's numbers, for example AUTH_FAIL_TIMEOUT
        /// is -1 just as ResultCode.TIMEOUT is.
        /// </summary>
        AUTH_FAIL_PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
        AUTH_FAIL_SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
        AUTH_FAIL_TIMEOUT = (int)ResultCode.TIMEOUT,

        AUTH_SUCCESS = 0,
        AUTH_FAIL_CONTENT = 201,
        AUTH_FAIL_INVALID_ACCOUNT_ID = 202,
    }

    /// <summary>
    /// LOGIN_SUCCESS and GA_SUCCESS are the same value.
    /// </summary>
    public enum ResultCodeLogin
    {
        LOGIN_FAIL_PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
        LOGIN_FAIL_SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
        LOGIN_FAIL_TIMEOUT = (int)ResultCode.TIMEOUT,

        LOGIN_SUCCESS = 0,
        /// <summary>
        /// Because two names share 0, ToString or Enum.GetName on a success value may return either
        /// name, so compare values rather than printed names.
        /// </summary>
        GA_SUCCESS = 0,
        LOGIN_FAIL_CONTENT = 301,
        LOGIN_FAIL_NOT_EXIST_NODE = 302,
        LOGIN_FAIL_TIMEOIUT_GAME_INSTANCE = 303,
        LOGIN_FAIL_INVALID_SERVICEID = 310,
        LOGIN_FAIL_INVALID_USERTYPR = 311,
        LOGIN_FAIL_INVALID_USERID = 312,
        LOGIN_FAIL_INVALID_SUBID = 313,
        LOGIN_FAIL_INVALID_CHANNELID = 314,
        LOGIN_FAIL_LOGINED_OTHER_SERVICE = 320,
        LOGIN_FAIL_LOGINED_OTHER_CHANNEL = 321,
        LOGIN_FAIL_LOGINED_OTHER_USERTYPE = 322,
        LOGIN_FAIL_LOGINED_OTHER_DEVICE = 323,
    }

    /// <summary>
    /// LOGOUT_SUCCESS and SUCCESS are the same value.
    /// </summary>
    public enum ResultCodeLogout
    {
        /// <summary>
        /// This is the only negative code beyond ResultCode's three, and casting -4 into ResultCode
        /// yields an unnamed value.
        /// </summary>
        LOGOUT_FAIL_INVALID_PROTOCOL = -4,
        LOGOUT_FAIL_PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
        LOGOUT_FAIL_SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
        LOGOUT_FAIL_TIMEOUT = (int)ResultCode.TIMEOUT,

        LOGOUT_SUCCESS = 0,
        /// <summary>
        /// Like the login enum, SUCCESS and LOGOUT_SUCCESS print ambiguously, so code that matches
        /// on names has to accept both.
        /// </summary>
        SUCCESS = 0,
        LOGOUT_FAIL_CONTENT = 401,
    }

    /// <summary>
    /// SnapShot casts the header code into this enum and returns the parsed payload with it,
    /// whether or not the code is success.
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
    /// CreateRoom marks the user joined only on SUCCESS, so any code from 601 to 604 leaves
    /// IsJoinedRoom and RoomId as they were.
    /// </summary>
    public enum ResultCodeCreateRoom
    {
        PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
        SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
        TIMEOUT = (int)ResultCode.TIMEOUT,

        SUCCESS = 0,
        CREATE_ROOM_FAIL_CONTENT = 601,
        CREATE_ROOM_FAIL_ALREADY_JOINED_ROOM = 602,
        CREATE_ROOM_FAIL_CREATE_ROOM_ID = 603,
        CREATE_ROOM_FAIL_CREATE_ROOM = 604,
    }

    /// <summary>
    /// JoinRoom updates the room state only on SUCCESS, and then it uses the room id from the
    /// response, not the argument.
    /// </summary>
    public enum ResultCodeJoinRoom
    {
        PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
        SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
        TIMEOUT = (int)ResultCode.TIMEOUT,

        SUCCESS = 0,
        JOIN_ROOM_FAIL_CONTENT = 701,
        JOIN_ROOM_FAIL_ROOM_DOES_NOT_EXIST = 702,
        JOIN_ROOM_FAIL_ALREADY_JOINED_ROOM = 703,
        JOIN_ROOM_FAIL_ALREADY_FULL = 704,
        JOIN_ROOM_FAIL_ROOM_MATCH = 705,
    }

    /// <summary>
    /// LeaveRoom resets the room state only on SUCCESS, so after an 801 the user still counts as in
    /// the same room.
    /// </summary>
    public enum ResultCodeLeaveRoom
    {
        PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
        SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
        TIMEOUT = (int)ResultCode.TIMEOUT,

        SUCCESS = 0,
        LEAVE_ROOM_FAIL_CONTENT = 801,
    }

    /// <summary>
    /// This is the header code of a MatchRoom response. It is separate from MatchResult.ResultCode,
    /// which holds the game's own code from the response body, and the two can differ.
    /// </summary>
    public enum ResultCodeMatchRoom
    {
        PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
        SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
        TIMEOUT = (int)ResultCode.TIMEOUT,

        SUCCESS = 0,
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
    /// NamedRoom sets the joined room on NAMED_ROOM_SUCCESS whether or not the room was created.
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
    /// MatchUserStart sets IsUserMatchInProgress to whether the cast value equals
    /// MATCH_USER_START_SUCCESS, so any other value, client or server, leaves the user not
    /// matching.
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
    /// MatchUserCancel returns this enum bare, with no payload, and clears the user matching flag
    /// whichever value comes back.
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
    /// This enum is used both for the MatchPartyStart response and for the push other party members
    /// receive. In both paths only MATCH_PARTY_START_SUCCESS sets IsPartyMatchInProgress and every
    /// other value clears it.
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
    /// For both the cancel response and the cancel push, any value here leaves
    /// IsPartyMatchInProgress false.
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
    /// This enum comes only with the MatchUserDone push. Both matching flags are cleared for every
    /// value, and the room is set only on SUCCESS.
    /// </summary>
    public enum ResultCodeMatchUserDone
    {
        PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
        SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
        TIMEOUT = (int)ResultCode.TIMEOUT,

        SUCCESS = 0,
        MATCH_USER_DONE_FAIL_CONTENT = 1501,
        MATCH_USER_DONE_FAIL_ROOM_DOES_NOT_EXIST = 1502,
        MATCH_USER_DONE_FAIL_TRANSFER = 1503,
        MATCH_USER_DONE_FAIL_CREATE_ROOM = 1504,
    }

    /// <summary>
    /// ChannelId is replaced from the response only on MOVE_CHANNEL_SUCCESS, and a failure keeps
    /// the current channel.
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

    public enum ResultCodeChannelList
    {
        PARSE_ERROR = (int)ResultCode.PARSE_ERROR,
        SYSTEM_ERROR = (int)ResultCode.SYSTEM_ERROR,
        TIMEOUT = (int)ResultCode.TIMEOUT,

        CHANNEL_LIST_SUCCESS = 0,
        CHANNEL_LIST_FAIL_NO_CHANNEL_LIST = 1801,
    }

    /// <summary>
    /// With any of these codes, GetChannelInfo returns an empty Payload rather than null when the
    /// response has no channel info.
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
    /// GetAllChannelInfo always returns a dictionary with these codes, and it is empty when the
    /// response lists no channels.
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
    /// Unlike the channel info request, GetChannelCountInfo pairs these codes with a null value
    /// when the response carries no count info.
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
    /// GetAllChannelCountInfo returns an empty dictionary, not null, when the response map has no
    /// entries.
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
    /// 2000 to 2044 are the server's force-close codes; 2100 and above come from the socket.
    /// </summary>
    public enum ResultCodeDisconnect
    {
        /// <summary>
        /// These are not request results and share no members with ResultCode, so none of the
        /// negative client codes appear here.
        /// </summary>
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
        /// <summary>
        /// 2100 lies above every force-close value, so the two sources never share a number.
        /// </summary>
        SOCKET_DISCONNECT = 2100,
        SOCKET_TIME_OUT = 2101,
        SOCKET_ERROR = 2102,
    }

    /// <summary>
    /// Same numbers as the matching FORCE_CLOSE codes of ResultCodeDisconnect.
    /// </summary>
    public enum ResultCodeSessionClose
    {
        /// <summary>
        /// This enum holds six of the force-close numbers. A ResultCodeDisconnect value outside
        /// them, such as 2000, has no name when cast into this enum.
        /// </summary>
        SESSION_CLOSE_BASE_USER = 2011,
        SESSION_CLOSE_ADMIN_KICK = 2012,
        SESSION_CLOSE_DUPLICATE_LOGIN = 2032,
        SESSION_CLOSE_BY_NEW_CONNECTION = 2040,
        SESSION_CLOSE_DISCONNECT_ALARM_FROM_CLIENT = 2041,
        SESSION_CLOSE_DISCONNECT_ALARM_NOT_FIND_SESSION = 2042,
    }
}
