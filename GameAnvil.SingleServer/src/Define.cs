/*
 * Declares the shared vocabulary of the local test server: the delegate signatures that simulated
 * request handlers implement, enums that describe values, comparisons, arithmetic, handler kinds
 * and variable scopes, and reserved result codes. Most delegates pair a protocol request with the
 * response object the handler fills, and return that request's own result-code enum. Value,
 * elsewhere in the assembly, switches on ValueType, OperationType and VariableScope to type and
 * evaluate its expressions.
 */
using System;

namespace GameAnvil
{
    /// <summary>
    /// Handler delegates for simulated requests. The handler fills res, and the return value is the
    /// result code for that request.
    /// </summary>
    public delegate bool DelOnMultiRequest(MultiReq req, MultiRes res);
    /// <summary>
    /// Same shape as DelOnMultiRequest but takes a MultiSnd; the handler still receives a MultiRes
    /// to fill and returns a bool result.
    /// </summary>
    public delegate bool DelOnMultiSend(MultiSnd snd, MultiRes res);

    /// <summary>
    /// The client-state callbacks take no response object and return nothing; only the pause
    /// variant receives its message.
    /// </summary>
    public delegate void DelOnClientStateOk();
    public delegate void DelOnPauseClientStateCheck(PauseClientStateCheck snd);
    public delegate void DelOnResumeClientStateCheck();

    /// <summary>
    /// From here each delegate returns the result-code enum for its own request instead of a bool,
    /// and pairs the request with the matching response object to fill.
    /// </summary>
    public delegate Defines.ResultCodeAuth DelOnAuthenticate(AuthenticationReq req, AuthenticationRes res);
    public delegate Defines.ResultCodeCreateRoom DelOnCreateRoom(CreateRoomReq req, CreateRoomRes res);
    public delegate Defines.ResultCodeAllChannelCountInfo DelOnGetAllChannelCountInfo(GetAllChannelCountInfoReq req, GetAllChannelCountInfoRes res);
    public delegate Defines.ResultCodeAllChannelInfo DelOnGetAllChannelInfo(GetAllChannelInfoReq req, GetAllChannelInfoRes res);
    public delegate Defines.ResultCodeChannelCountInfo DelOnGetChannelCountInfo(GetChannelCountInfoReq req, GetChannelCountInfoRes res);
    public delegate Defines.ResultCodeChannelInfo DelOnGetChannelInfo(GetChannelInfoReq req, GetChannelInfoRes res);
    public delegate Defines.ResultCodeChannelList DelOnGetChannelList(GetChannelListReq req, GetChannelListRes res);
    public delegate Defines.ResultCodeJoinRoom DelOnJoinRoom(JoinRoomReq req, JoinRoomRes res);
    public delegate Defines.ResultCodeLeaveRoom DelOnLeaveRoom(LeaveRoomReq req, LeaveRoomRes res);
    public delegate Defines.ResultCodeLogin DelOnLogin(LoginReq req, LoginRes res);
    public delegate Defines.ResultCodeLogout DelOnLogout(LogoutReq req, LogoutRes res);
    /// <summary>
    /// The two party-match delegates fill a ResOrNoti object rather than a plain Res type.
    /// </summary>
    public delegate Defines.ResultCodeMatchPartyCancel DelOnMatchPartyCancel(MatchPartyCancelReq req, MatchPartyCancelResOrNoti res);
    public delegate Defines.ResultCodeMatchPartyStart DelOnMatchPartyStart(MatchPartyStartReq req, MatchPartyStartResOrNoti res);
    public delegate Defines.ResultCodeMatchRoom DelOnMatchRoom(MatchRoomReq req, MatchRoomRes res);
    public delegate Defines.ResultCodeMatchUserCancel DelOnMatchUserCancel(MatchUserCancelReq req, MatchUserCancelRes res);
    public delegate Defines.ResultCodeMatchUserStart DelOnMatchUserStart(MatchUserStartReq req, MatchUserStartRes res);
    public delegate Defines.ResultCodeMoveChannel DelOnMoveChannel(MoveChannelReq req, MoveChannelRes res);
    public delegate Defines.ResultCodeNamedRoom DelOnNamedRoom(NamedRoomReq req, NamedRoomRes res);
    public delegate Defines.ResultCodeSnapshot DelOnSnapshot(SnapshotReq req, SnapshotRes res);


    /// <summary>
    /// Runtime type of a Value. Null marks a value that cannot be evaluated or copied, not a null
    /// reference.
    /// </summary>
    public enum ValueType
    {
        Null,           //!< Invalid
        Bool,           //!< Boolean
        /// <summary>
        /// Int values are kept boxed as Int32 and Float values as single-precision float; Value's
        /// typed getters unbox to exactly these types.
        /// </summary>
        Int,
        Float,
        String,         //!< String
    };

    public enum ConditionType
    {
        LessThen,
        LessThenOrEquals,
        Equals,
        GreaterThenOrEquals,
        GreaterThen,
        Custom
    }

    /// <summary>
    /// Value.Operation switches on this; Avg halves the sum of its two arguments, truncating when
    /// both are Int.
    /// </summary>
    public enum OperationType
    {
        Sum,
        Sub,
        Mul,
        Div,
        Avg
    };

    public enum HandlerOrder
    {
        OnStart,
        OnUpdate,
        OnMessage,
        OnEnd
    }

    public enum HandlerType
    {
        Sequence,
        Selection,
        Condition,
        SendMessage,
        ChangeState,
        SetVariable,
        AddVariable,
        RemoveVariable
    }

    /// <summary>
    /// Value.Variable picks its lookup from this: Server reads SingleServer's static server
    /// variables, State reads the ServerState assigned to the value, and Handler reads the handler
    /// variables of SingleServer.Instance.
    /// </summary>
    public enum VariableScope
    {
        /// <summary>
        /// Lookup store for Variable. Handler is also the fallback for any value not listed.
        /// </summary>
        Handler,
        State,
        Server
    }

    /// <summary>
    /// A handler's own outcomes, in no protocol: a SingleServerException with Exception answers
    /// nothing, one with Fail answers PacketRejected.
    /// </summary>
    public static class HandlerResult
    {
        /// <summary>
        /// The public codes share their numbers, -1000 and -1001, with the first two internal codes
        /// below, but they are a different enum type, so comparing across the two sets needs a
        /// cast.
        /// </summary>
        public const Defines.ErrorCode Exception = (Defines.ErrorCode)(-1000);
        public const Defines.ErrorCode Fail = (Defines.ErrorCode)(-1001);

        /// <summary>
        /// Internal codes visible only inside this assembly; ExcRespHandler at -1002 has no public
        /// counterpart.
        /// </summary>
        internal const Com.Privilix.Gameanvilcore.Protocol.ErrorCode PacketAccepted = (Com.Privilix.Gameanvilcore.Protocol.ErrorCode)(-1000);
        internal const Com.Privilix.Gameanvilcore.Protocol.ErrorCode PacketRejected = (Com.Privilix.Gameanvilcore.Protocol.ErrorCode)(-1001);
        internal const Com.Privilix.Gameanvilcore.Protocol.ErrorCode ExcRespHandler = (Com.Privilix.Gameanvilcore.Protocol.ErrorCode)(-1002);
    }
}
