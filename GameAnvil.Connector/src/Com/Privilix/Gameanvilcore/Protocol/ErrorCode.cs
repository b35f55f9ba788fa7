/*
 * Numeric result codes, each tied to its protocol name through Google.Protobuf's
 * OriginalNameAttribute. Client request results use blocks of one hundred. The hundreds digit
 * picks the request and the units pick the failure reason. Every success of every request shares
 * the value 0. Forced-close reasons sit in the 2000s and socket faults in the 2100s. Node,
 * location, matching and transfer faults run from 10000 up, grouped by hundreds and then tens. The
 * zero-valued aliases carry PreferredAlias = false, so Google.Protobuf's JSON formatting still
 * writes 0 as SUCCESS whichever alias the code used.
 */
namespace Com.Privilix.Gameanvilcore.Protocol {

  /// <summary>Enum of errors.</summary>
  internal enum ErrorCode {
    /// <summary>Common request and response, system error </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("SUCCESS")] Success = 0,
    /// <summary>
    /// SystemError is 1 and is a different constant from ForceCloseSystemError at 2000, so a check
    /// against one of them never matches the other.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("SYSTEM_ERROR")] SystemError = 1,
    /// <summary>
    /// ReqTimeOut sits at 10, inside the range below 200 that has no request block of its own. The
    /// first per-request block is Auth at 200, so any declared value below 200 is one of the three
    /// common codes 0, 1 or 10.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("REQ_TIME_OUT")] ReqTimeOut = 10,
    /// <summary>Auth_Req, 200</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("AUTH_SUCCESS", PreferredAlias = false)] AuthSuccess = 0,
    /// <summary>
    /// Auth failures are 201 and 202, while Auth success is not 200 but the shared 0 just above. C#
    /// allows enum members to repeat a value. Worked example: a reply of 202 divided by 100 gives
    /// 2, the Auth block, and 202 minus 200 gives 2, the second Auth failure.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("AUTH_FAIL_CONTENT")] AuthFailContent = 201,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("AUTH_FAIL_INVALID_ACCOUNT_ID")] AuthFailInvalidAccountId = 202,
    /// <summary>Login_Req, 300</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOGIN_SUCCESS", PreferredAlias = false)] LoginSuccess = 0,
    /// <summary>
    /// LoginFailContent at 301 follows the layout used by every block from 200 to 1600: the first
    /// failure is base plus one. Each of those blocks names it FAIL_CONTENT, except MatchUserCancel
    /// at 1201. Enum.ToString on a value of 0 gives one of the twenty-one zero-valued names, and
    /// the runtime does not promise which, so text matching on that name is not stable.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOGIN_FAIL_CONTENT")] LoginFailContent = 301,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOGIN_FAIL_NOT_EXIST_NODE")] LoginFailNotExistNode = 302,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOGIN_FAIL_TIMEOUT_GAME_SERVER")] LoginFailTimeoutGameServer = 303,
    /// <summary>
    /// Login failures are grouped again by tens inside the block. The 300 group holds 301 to 303,
    /// the INVALID codes are 310 to 313, and the LOGINED_OTHER codes are 320 to 323. Worked
    /// example: 312 has tens digit 1, so it falls in the INVALID group.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOGIN_FAIL_INVALID_SERVICEID")] LoginFailInvalidServiceid = 310,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOGIN_FAIL_INVALID_USERTYPE")] LoginFailInvalidUsertype = 311,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOGIN_FAIL_INVALID_USER_ID")] LoginFailInvalidUserId = 312,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOGIN_FAIL_INVALID_SUB_ID")] LoginFailInvalidSubId = 313,
    /// <summary>
    /// The four LOGINED_OTHER codes from 320 to 323 are separate constants, so a handler that
    /// treats them alike must list all four or test the range 320 to 323.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOGIN_FAIL_LOGINED_OTHER_SERVICE")] LoginFailLoginedOtherService = 320,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOGIN_FAIL_LOGINED_OTHER_CHANNEL")] LoginFailLoginedOtherChannel = 321,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOGIN_FAIL_LOGINED_OTHER_USER_TYPE")] LoginFailLoginedOtherUserType = 322,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOGIN_FAIL_LOGINED_OTHER_DEVICE")] LoginFailLoginedOtherDevice = 323,
    /// <summary>Logout_Req, 400</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOGOUT_SUCCESS", PreferredAlias = false)] LogoutSuccess = 0,
    /// <summary>
    /// Logout has a single failure, 401. Because LogoutSuccess is 0, it compares equal to
    /// LoginSuccess, JoinRoomSuccess and Success.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOGOUT_FAIL_CONTENT")] LogoutFailContent = 401,
    /// <summary>SnapShot, 500</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("SNAPSHOT_SUCCESS", PreferredAlias = false)] SnapshotSuccess = 0,
    /// <summary>
    /// SnapshotFailContent at 501 keeps the 500 block even though this block is a snapshot and not
    /// a request.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("SNAPSHOT_FAIL_CONTENT")] SnapshotFailContent = 501,
    /// <summary>CreateRoom_Req, 600</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("CREATE_ROOM_SUCCESS", PreferredAlias = false)] CreateRoomSuccess = 0,
    /// <summary>
    /// CreateRoom failures run from 601 to 604. A switch on ErrorCode cannot list both Success and
    /// CreateRoomSuccess, because C# rejects two case labels with the same constant value. Only one
    /// zero-valued name can appear per switch.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("CREATE_ROOM_FAIL_CONTENT")] CreateRoomFailContent = 601,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("CREATE_ROOM_FAIL_ALREADY_JOINED_ROOM")] CreateRoomFailAlreadyJoinedRoom = 602,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("CREATE_ROOM_FAIL_CREATE_ROOM_ID")] CreateRoomFailCreateRoomId = 603,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("CREATE_ROOM_FAIL_CREATE_ROOM")] CreateRoomFailCreateRoom = 604,
    /// <summary>JoinRoom_Req, 700</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("JOIN_ROOM_SUCCESS", PreferredAlias = false)] JoinRoomSuccess = 0,
    /// <summary>
    /// JoinRoom failures run from 701 to 705. Worked example: 704 minus the 700 base gives 4,
    /// JoinRoomFailAlreadyFull.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("JOIN_ROOM_FAIL_CONTENT")] JoinRoomFailContent = 701,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("JOIN_ROOM_FAIL_ROOM_DOES_NOT_EXIST")] JoinRoomFailRoomDoesNotExist = 702,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("JOIN_ROOM_FAIL_ALREADY_JOINED_ROOM")] JoinRoomFailAlreadyJoinedRoom = 703,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("JOIN_ROOM_FAIL_ALREADY_FULL")] JoinRoomFailAlreadyFull = 704,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("JOIN_ROOM_FAIL_ROOM_MATCH")] JoinRoomFailRoomMatch = 705,
    /// <summary>LeaveRoom_Req, 800</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LEAVE_ROOM_SUCCESS", PreferredAlias = false)] LeaveRoomSuccess = 0,
    /// <summary>
    /// LeaveRoom has one failure, 801, and its success is again the shared 0.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LEAVE_ROOM_FAIL_CONTENT")] LeaveRoomFailContent = 801,
    /// <summary>MatchRoom_Req, 900</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_SUCCESS", PreferredAlias = false)] MatchRoomSuccess = 0,
    /// <summary>
    /// MatchRoom is the largest request block, with sixteen failures from 901 to 916, all still
    /// inside 900 to 999. These client-facing values are distinct from the MatchRoom codes from
    /// 10300 up: 903 and 10310 are different numbers.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_FAIL_CONTENT")] MatchRoomFailContent = 901,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_FAIL_ROOM_DOES_NOT_EXIST")] MatchRoomFailRoomDoesNotExist = 902,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_FAIL_ALREADY_JOINED_ROOM")] MatchRoomFailAlreadyJoinedRoom = 903,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_FAIL_LEAVE_ROOM")] MatchRoomFailLeaveRoom = 904,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_FAIL_IN_PROGRESS")] MatchRoomFailInProgress = 905,
    /// <summary>
    /// 906 and 912 both name a matched room but are separate values, so code that reacts to either
    /// must test both.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_FAIL_MATCHED_ROOM_DOES_NOT_EXIST")] MatchRoomFailMatchedRoomDoesNotExist = 906,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_FAIL_CREATE_ROOM_ID")] MatchRoomFailCreateRoomId = 907,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_FAIL_CREATE_ROOM")] MatchRoomFailCreateRoom = 908,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_FAIL_INVALID_ROOM_ID")] MatchRoomFailInvalidRoomId = 909,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_FAIL_INVALID_NODE_ID")] MatchRoomFailInvalidNodeId = 910,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_FAIL_INVALID_USER_ID")] MatchRoomFailInvalidUserId = 911,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_FAIL_MATCHED_ROOM_NOT_FOUND")] MatchRoomFailMatchedRoomNotFound = 912,
    /// <summary>
    /// 913 and 914 both name the matching user category and differ by one. 914 is
    /// MATCHING_USER_CATEGORY_EMPTY, which shares its wording with
    /// MatchRoomMatchingUserCategoryEmpty at 10320.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_FAIL_INVALID_MATCHING_USER_CATEGORY")] MatchRoomFailInvalidMatchingUserCategory = 913,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_FAIL_MATCHING_USER_CATEGORY_EMPTY")] MatchRoomFailMatchingUserCategoryEmpty = 914,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_FAIL_BASE_ROOM_MATCH_FORM_NULL")] MatchRoomFailBaseRoomMatchFormNull = 915,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_FAIL_BASE_ROOM_MATCH_INFO_NULL")] MatchRoomFailBaseRoomMatchInfoNull = 916,
    /// <summary>NamedRoom_Req, 1000</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("NAMED_ROOM_SUCCESS", PreferredAlias = false)] NamedRoomSuccess = 0,
    /// <summary>
    /// From NamedRoom on the codes have four digits, and the block number is the value divided by
    /// 100. Worked example: 1004 divided by 100 gives 10, the NamedRoom block, and 1004 minus 1000
    /// gives 4, NamedRoomFailInvalidRoomName.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("NAMED_ROOM_FAIL_CONTENT")] NamedRoomFailContent = 1001,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("NAMED_ROOM_FAIL_ROOM_DOES_NOT_EXIST")] NamedRoomFailRoomDoesNotExist = 1002,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("NAMED_ROOM_FAIL_ALREADY_JOINED_ROOM")] NamedRoomFailAlreadyJoinedRoom = 1003,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("NAMED_ROOM_FAIL_INVALID_ROOM_NAME")] NamedRoomFailInvalidRoomName = 1004,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("NAMED_ROOM_FAIL_CREATE_ROOM")] NamedRoomFailCreateRoom = 1005,
    /// <summary>MatchStart_Req, 1100</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_START_SUCCESS", PreferredAlias = false)] MatchUserStartSuccess = 0,
    /// <summary>
    /// MatchUserStart failures are 1101 and 1102. 1102 is ALREADY_JOINED_ROOM, a reason that also
    /// appears as 602, 703, 903, 1003, 1202 and 1604 in other blocks.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_START_FAIL_CONTENT")] MatchUserStartFailContent = 1101,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_START_FAIL_ALREADY_JOINED_ROOM")] MatchUserStartFailAlreadyJoinedRoom = 1102,
    /// <summary>MatchCancel_Req, 1200</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_CANCEL_SUCCESS", PreferredAlias = false)] MatchUserCancelSuccess = 0,
    /// <summary>
    /// MatchUserCancelFail at 1201 has no _CONTENT suffix, unlike the other first failures between
    /// 200 and 1600, though its number still follows base plus one.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_CANCEL_FAIL")] MatchUserCancelFail = 1201,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_CANCEL_FAIL_ALREADY_JOINED_ROOM")] MatchUserCancelFailAlreadyJoinedRoom = 1202,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_CANCEL_FAIL_NOT_IN_PROGRESS")] MatchUserCancelFailNotInProgress = 1203,
    /// <summary>MatchPartyStart_Req, 1300</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_PARTY_START_SUCCESS", PreferredAlias = false)] MatchPartyStartSuccess = 0,
    /// <summary>
    /// The party blocks mirror each other. 1301 and 1401 are the CONTENT failures, and 1302 and
    /// 1402 are PARTY_MATCH_WEIRD. Worked example: 1402 minus 1302 is 100, so the same reason sits
    /// at the same offset in both blocks.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_PARTY_START_FAIL_CONTENT")] MatchPartyStartFailContent = 1301,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_PARTY_START_FAIL_PARTY_MATCH_WEIRD")] MatchPartyStartFailPartyMatchWeird = 1302,
    /// <summary>MatchPartyCancel_Req, 1400</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_PARTY_CANCEL_SUCCESS", PreferredAlias = false)] MatchPartyCancelSuccess = 0,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_PARTY_CANCEL_FAIL_CONTENT")] MatchPartyCancelFailContent = 1401,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_PARTY_CANCEL_FAIL_PARTY_MATCH_WEIRD")] MatchPartyCancelFailPartyMatchWeird = 1402,
    /// <summary>MatchDone_Req, 1500</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_DONE_SUCCESS", PreferredAlias = false)] MatchUserDoneSuccess = 0,
    /// <summary>
    /// MatchUserDone failures run from 1501 to 1504. 1503 names TRANSFER, which is related in
    /// wording to the transfer faults from 10400 up but is a separate value.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_DONE_FAIL_CONTENT")] MatchUserDoneFailContent = 1501,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_DONE_FAIL_ROOM_DOES_NOT_EXIST")] MatchUserDoneFailRoomDoesNotExist = 1502,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_DONE_FAIL_TRANSFER")] MatchUserDoneFailTransfer = 1503,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_DONE_FAIL_CREATE_ROOM")] MatchUserDoneFailCreateRoom = 1504,
    /// <summary>MoveChannel_Req, 1600</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MOVE_CHANNEL_SUCCESS", PreferredAlias = false)] MoveChannelSuccess = 0,
    /// <summary>
    /// MoveChannel failures run from 1601 to 1604. The next declared value is 1801, so nothing lies
    /// between 1700 and 1799. A C# enum can still hold any int: a cast such as (ErrorCode)1700
    /// succeeds and Enum.IsDefined returns false for it, so switches on these codes need a default
    /// branch.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MOVE_CHANNEL_FAIL_CONTENT")] MoveChannelFailContent = 1601,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MOVE_CHANNEL_FAIL_NODE_NOT_FOUND")] MoveChannelFailNodeNotFound = 1602,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MOVE_CHANNEL_FAIL_ALREADY_JOINED_CHANNEL")] MoveChannelFailAlreadyJoinedChannel = 1603,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MOVE_CHANNEL_FAIL_ALREADY_JOINED_ROOM")] MoveChannelFailAlreadyJoinedRoom = 1604,
    /// <summary>ChannelList_Req 1800</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("CHANNEL_LIST_SUCCESS", PreferredAlias = false)] ChannelListSuccess = 0,
    /// <summary>
    /// ChannelList has only one failure, 1801, and it is named NO_CHANNEL_LIST rather than CONTENT.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("CHANNEL_LIST_FAIL_NO_CHANNEL_LIST")] ChannelListFailNoChannelList = 1801,
    /// <summary>ChannelInfo_Req 1900</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("CHANNEL_INFO_SUCCESS", PreferredAlias = false)] ChannelInfoSuccess = 0,
    /// <summary>
    /// The 1900 hundreds are split by tens into four requests: ChannelInfo at 1900, AllChannelInfo
    /// at 1910, ChannelCountInfo at 1920 and AllChannelCountInfo at 1930. Dividing by 100 alone
    /// does not identify the request here. Worked example: 1923 divided by 100 gives 19 for all
    /// four, and the tens digit 2 picks ChannelCountInfo.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("CHANNEL_INFO_FAIL_NO_CHANNEL_INFO")] ChannelInfoFailNoChannelInfo = 1901,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("CHANNEL_INFO_FAIL_INVALID_SERVICE_ID")] ChannelInfoFailInvalidServiceId = 1902,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("CHANNEL_INFO_FAIL_INVALID_CHANNEL_ID")] ChannelInfoFailInvalidChannelId = 1903,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("CHANNEL_INFO_FAIL_CHANNEL_NOT_FOUND")] ChannelInfoFailChannelNotFound = 1904,
    /// <summary>AllChannelInfo_Req 1910</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("ALL_CHANNEL_INFO_SUCCESS", PreferredAlias = false)] AllChannelInfoSuccess = 0,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("ALL_CHANNEL_INFO_FAIL_NO_CHANNEL_INFO")] AllChannelInfoFailNoChannelInfo = 1911,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("ALL_CHANNEL_INFO_FAIL_INVALID_SERVICE_ID")] AllChannelInfoFailInvalidServiceId = 1912,
    /// <summary>
    /// The All blocks have no INVALID_CHANNEL_ID code, so the same reason sits at a different
    /// offset. Worked example: CHANNEL_NOT_FOUND is 1904 minus 1900, or 4, in ChannelInfo, but 1913
    /// minus 1910, or 3, in AllChannelInfo. An offset cannot be carried from one block to the next.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("ALL_CHANNEL_INFO_FAIL_CHANNEL_NOT_FOUND")] AllChannelInfoFailChannelNotFound = 1913,
    /// <summary>ChannelCountInfo_Req 1920</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("CHANNEL_COUNT_INFO_SUCCESS", PreferredAlias = false)] ChannelCountInfoSuccess = 0,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("CHANNEL_COUNT_INFO_FAIL_NO_CHANNEL_INFO")] ChannelCountInfoFailNoChannelInfo = 1921,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("CHANNEL_COUNT_INFO_FAIL_INVALID_SERVICE_ID")] ChannelCountInfoFailInvalidServiceId = 1922,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("CHANNEL_COUNT_INFO_FAIL_INVALID_CHANNEL_ID")] ChannelCountInfoFailInvalidChannelId = 1923,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("CHANNEL_COUNT_INFO_FAIL_CHANNEL_NOT_FOUND")] ChannelCountInfoFailChannelNotFound = 1924,
    /// <summary>AllChannelCountInfo_Req 1930</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("ALL_CHANNEL_COUNT_INFO_SUCCESS", PreferredAlias = false)] AllChannelCountInfoSuccess = 0,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("ALL_CHANNEL_COUNT_INFO_FAIL_NO_CHANNEL_INFO")] AllChannelCountInfoFailNoChannelInfo = 1931,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("ALL_CHANNEL_COUNT_INFO_FAIL_INVALID_SERVICE_ID")] AllChannelCountInfoFailInvalidServiceId = 1932,
    /// <summary>
    /// AllChannelCountInfo mirrors AllChannelInfo at plus 20. Worked example: 1933 minus 20 gives
    /// 1913, both CHANNEL_NOT_FOUND.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("ALL_CHANNEL_COUNT_INFO_FAIL_CHANNEL_NOT_FOUND")] AllChannelCountInfoFailChannelNotFound = 1933,
    /// <summary>ForceClose_Noti</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("FORCE_CLOSE_SYSTEM_ERROR")] ForceCloseSystemError = 2000,
    /// <summary>
    /// Forced-close codes have no zero-valued success alias and start at 2000. They are grouped by
    /// tens: 2010 to 2012 BASE and ADMIN, 2020 to 2022 node and user transfer, 2030 to 2032
    /// authentication and duplicate login, and 2040 to 2044 connection and client state.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("FORCE_CLOSE_BASE_CONNECTION")] ForceCloseBaseConnection = 2010,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("FORCE_CLOSE_BASE_USER")] ForceCloseBaseUser = 2011,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("FORCE_CLOSE_ADMIN_KICK")] ForceCloseAdminKick = 2012,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("FORCE_CLOSE_INVALID_NODE")] ForceCloseInvalidNode = 2020,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("FORCE_CLOSE_USER_TRANSFER_FAIL")] ForceCloseUserTransferFail = 2021,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("FORCE_CLOSE_USER_TRANSFER_ERROR")] ForceCloseUserTransferError = 2022,
    /// <summary>
    /// Worked example: 2031 has tens digit 3, so it belongs to the authentication group next to
    /// 2030 and 2032.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("FORCE_CLOSE_AUTHENTICATION_FAIL")] ForceCloseAuthenticationFail = 2030,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("FORCE_CLOSE_AUTHENTICATION_FAIL_EMPTY_ACCOUNT_ID")] ForceCloseAuthenticationFailEmptyAccountId = 2031,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("FORCE_CLOSE_DUPLICATE_LOGIN")] ForceCloseDuplicateLogin = 2032,
    /// <summary>
    /// The 2040 group holds five codes, 2040 to 2044, the most of any forced-close group.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("FORCE_CLOSE_BY_NEW_CONNECTION")] ForceCloseByNewConnection = 2040,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("FORCE_CLOSE_DISCONNECT_ALARM_FROM_CLIENT")] ForceCloseDisconnectAlarmFromClient = 2041,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("FORCE_CLOSE_DISCONNECT_ALARM_NOT_FIND_SESSION")] ForceCloseDisconnectAlarmNotFindSession = 2042,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("FORCE_CLOSE_CHECK_CLIENT_STATE_FAIL")] ForceCloseCheckClientStateFail = 2043,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("FORCE_CLOSE_GHOST_USER")] ForceCloseGhostUser = 2044,
    /// <summary>SOCKET_*</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("SOCKET_DISCONNECT")] SocketDisconnect = 2100,
    /// <summary>
    /// Socket codes 2100 to 2102 follow the forced-close range. SocketTimeOut at 2101 and
    /// ReqTimeOut at 10 are two distinct time-out values, so a time-out check has to name both.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("SOCKET_TIME_OUT")] SocketTimeOut = 2101,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("SOCKET_ERROR")] SocketError = 2102,
    /// <summary>Admin - NodeInfo</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("NODE_NOT_FOUND")] NodeNotFound = 10010,
    /// <summary>
    /// From 10000 up the layout is 10000 plus 100 per group, plus 10 per subgroup, plus the reason.
    /// Worked example: 10232 is group 200 (MATCH_USER), subgroup 30 (UNREGISTER) and reason 2
    /// (INVALID_USER_ID). When sent as a protobuf enum field, the highest value here, 10544, still
    /// fits in a two-byte varint because it is below 16384.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("NODE_INFO_INVALID_ID")] NodeInfoInvalidId = 10020,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("NODE_INFO_NOT_FOUND")] NodeInfoNotFound = 10021,
    /// <summary>
    /// NodeInfo codes are 10020 to 10022 and share the 10000 group with NodeNotFound at 10010.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("NODE_INFO_INVALID_STATE")] NodeInfoInvalidState = 10022,
    /// <summary>LOCATION_CONNECTION_LOC</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOCATION_ERROR")] LocationError = 10100,
    /// <summary>
    /// Location codes have their base at 10100 with subgroups at 10110, 10120, 10130 and 10140.
    /// Each subgroup opens with an _ERROR code at its round value.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOCATION_CONNECTION_LOC_ERROR")] LocationConnectionLocError = 10110,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOCATION_CONNECTION_LOC_EMPTY_ACCOUNT_ID")] LocationConnectionLocEmptyAccountId = 10111,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOCATION_CONNECTION_LOC_NOT_EXIST")] LocationConnectionLocNotExist = 10112,
    /// <summary>LOCATION_UPDATE</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOCATION_UPDATE_CONNECTION_LOC_ERROR")] LocationUpdateConnectionLocError = 10120,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOCATION_UPDATE_CONNECTION_LOC_EMPTY_ACCOUNT_ID")] LocationUpdateConnectionLocEmptyAccountId = 10121,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOCATION_UPDATE_CONNECTION_LOC_INVALID_NODE_ID")] LocationUpdateConnectionLocInvalidNodeId = 10122,
    /// <summary>
    /// Worked example: 10123 falls in the 10120 subgroup, LOCATION_UPDATE, as its third reason.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOCATION_UPDATE_CONNECTION_LOC_INVALID_CID")] LocationUpdateConnectionLocInvalidCid = 10123,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOCATION_UPDATE_CONNECTION_LOC_INVALID_SUB_ID")] LocationUpdateConnectionLocInvalidSubId = 10124,
    /// <summary>LOCATION_ROOM_LOC</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOCATION_ROOM_LOC_ERROR")] LocationRoomLocError = 10130,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOCATION_ROOM_LOC_INVALID_ROOM_ID")] LocationRoomLocInvalidRoomId = 10131,
    /// <summary>LOCATION_INDEX</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOCATION_INDEX_ERROR")] LocationIndexError = 10140,
    /// <summary>
    /// LocationIndex reasons run from 10141 to 10144, after the 10140 subgroup code.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOCATION_INDEX_INVALID_SENDER_NODE_INFO")] LocationIndexInvalidSenderNodeInfo = 10141,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOCATION_INDEX_INVALID_CLUSTER_SIZE")] LocationIndexInvalidClusterSize = 10142,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOCATION_INDEX_INVALID_REPLICA_SIZE")] LocationIndexInvalidReplicaSize = 10143,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("LOCATION_INDEX_INVALID_SHARD_FACTOR")] LocationIndexInvalidShardFactor = 10144,
    /// <summary>MATCH_USER_REGISTER</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_ERROR")] MatchUserError = 10200,
    /// <summary>
    /// MatchUser codes have their base at 10200 with subgroups for register at 10210, refill at
    /// 10220, unregister at 10230 and made at 10240.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_REGISTER_ERROR")] MatchUserRegisterError = 10210,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_REGISTER_INFO_NULL")] MatchUserRegisterInfoNull = 10211,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_REGISTER_FAIL")] MatchUserRegisterFail = 10212,
    /// <summary>
    /// MatchUserRegisterRefillFail at 10213 and MatchUserRefillRegisterFail at 10222 have mirrored
    /// names but different values and subgroups, so one must not be used for the other.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_REGISTER_REFILL_FAIL")] MatchUserRegisterRefillFail = 10213,
    /// <summary>MATCH_USER_REFILL</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_REFILL_ERROR")] MatchUserRefillError = 10220,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_REFILL_INFO_NULL")] MatchUserRefillInfoNull = 10221,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_REFILL_REGISTER_FAIL")] MatchUserRefillRegisterFail = 10222,
    /// <summary>MATCH_USER_UNREGISTER</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_UNREGISTER_ERROR")] MatchUserUnregisterError = 10230,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_UNREGISTER_INFO_NULL")] MatchUserUnregisterInfoNull = 10231,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_UNREGISTER_INVALID_USER_ID")] MatchUserUnregisterInvalidUserId = 10232,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_UNREGISTER_FAIL")] MatchUserUnregisterFail = 10233,
    /// <summary>MATCH_USER_MADE</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_MADE")] MatchUserMade = 10240,
    /// <summary>
    /// The made subgroup opens with MatchUserMade at 10240, which has no _ERROR suffix, and adds
    /// two failures at 10241 and 10242.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_MADE_CREATE_ROOM_ID_FAIL")] MatchUserMadeCreateRoomIdFail = 10241,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_USER_MADE_FAIL_USER_TRANSFER")] MatchUserMadeFailUserTransfer = 10242,
    /// <summary>MATCH_ROOM_USER_MATCH</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_ERROR")] MatchRoomError = 10300,
    /// <summary>
    /// MatchRoom codes have their base at 10300. 10301 and 10302 sit directly under the base, with
    /// further subgroups at 10310 and 10320, and 10321 follows 10320.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_NOT_EXIST_MATCH_MANAGER")] MatchRoomNotExistMatchManager = 10301,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_NOT_EXIST_MATCH_INFO")] MatchRoomNotExistMatchInfo = 10302,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_ALREADY_REGISTER_ROOM")] MatchRoomAlreadyRegisterRoom = 10310,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_MATCHING_USER_CATEGORY_EMPTY")] MatchRoomMatchingUserCategoryEmpty = 10320,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("MATCH_ROOM_INCREASE_USER_COUNT_FAIL_FULL")] MatchRoomIncreaseUserCountFailFull = 10321,
    /// <summary>TRANSFER_USER</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_USER_ERROR")] TransferUserError = 10400,
    /// <summary>
    /// TransferUser codes at 10400 use the 10410s for the TRANSFER_OUT codes and the 10420s for the
    /// TRANSFER_IN steps. TransferUserTransferSetInfo at 10420 lies in the 10420s even though its
    /// name holds no IN.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_USER_TRANSFER_OUT")] TransferUserTransferOut = 10410,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_USER_TRANSFER_OUT_TIMER")] TransferUserTransferOutTimer = 10411,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_USER_TRANSFER_GET_INFO")] TransferUserTransferGetInfo = 10412,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_USER_TRANSFER_SET_INFO")] TransferUserTransferSetInfo = 10420,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_USER_TRANSFER_IN")] TransferUserTransferIn = 10421,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_USER_TRANSFER_IN_TIMER")] TransferUserTransferInTimer = 10422,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_USER_UPDATE_LOCATION_FAIL")] TransferUserUpdateLocationFail = 10423,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_USER_TRANSFER_END_TO_SESSION")] TransferUserTransferEndToSession = 10424,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_USER_POST_TRANSFER_IN")] TransferUserPostTransferIn = 10425,
    /// <summary>TRANSFER_ROOM</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_ERROR")] TransferRoomError = 10500,
    /// <summary> TransferOut</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_TRANSFER_OUT_DATA")] TransferRoomTransferOutData = 10510,
    /// <summary>
    /// The TransferRoom TransferOut codes run from 10510 to 10513.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_TRANSFER_OUT_DATA_USERS")] TransferRoomTransferOutDataUsers = 10511,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_TRANSFER_OUT_TIMER")] TransferRoomTransferOutTimer = 10512,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_UPDATE_LOCATION_FAIL")] TransferRoomUpdateLocationFail = 10513,
    /// <summary> TransferIn</summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_CREATE_USER_FAIL")] TransferRoomCreateUserFail = 10521,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_CREATE_ROOM_FAIL")] TransferRoomCreateRoomFail = 10522,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_TRANSFER_IN_DATA")] TransferRoomTransferInData = 10523,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_TRANSFER_IN_TIMER")] TransferRoomTransferInTimer = 10524,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_TRANSFER_CHANNEL_ROOM_INFO")] TransferRoomTransferChannelRoomInfo = 10525,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_DST_UPDATE_LOCATION_FAIL")] TransferRoomDstUpdateLocationFail = 10526,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_DST_UPDATE_ROOM_MATCH_NODE_ID_FAIL")] TransferRoomDstUpdateRoomMatchNodeIdFail = 10527,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_UPDATE_SESSION_LOGIN_LOC_FAIL")] TransferRoomUpdateSessionLoginLocFail = 10528,
    /// <summary>
    /// TransferRoomGetPackets at 10529 is in the TransferIn tens, while the GET_PACKETS failures
    /// have their own subgroup from 10540 to 10544. 10529 and 10540 are different values.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_GET_PACKETS")] TransferRoomGetPackets = 10529,
    /// <summary>
    /// The FROM_SRC codes take the 10530 subgroup, with 10530 and 10531.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_FROM_SRC_ERROR")] TransferRoomFromSrcError = 10530,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_FROM_SRC_NOT_EXIST")] TransferRoomFromSrcNotExist = 10531,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_GET_PACKETS_ERROR")] TransferRoomGetPacketsError = 10540,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_GET_PACKETS_NOT_EXIST")] TransferRoomGetPacketsNotExist = 10541,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_GET_PACKETS_NOT_EXIST_ROOM")] TransferRoomGetPacketsNotExistRoom = 10542,
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_GET_PACKETS_INVALID_STATE")] TransferRoomGetPacketsInvalidState = 10543,
    /// <summary>
    /// 10544 is the highest declared value. Any larger code read into this enum is undeclared, and
    /// Enum.IsDefined returns false for it.
    /// </summary>
    [global::Google.Protobuf.Reflection.OriginalNameAttribute("TRANSFER_ROOM_GET_PACKETS_SET_DATA_FAILED")] TransferRoomGetPacketsSetDataFailed = 10544,
  }
}
