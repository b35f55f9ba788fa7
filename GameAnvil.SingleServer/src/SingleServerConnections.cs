/*
 * Plain request and response classes for authentication, channel listing and info queries, login
 * and room matching. Each one is just public fields with no behaviour. Most string fields start as
 * string.Empty, and most payloads and collections start as new instances, so an unset field reads
 * as empty rather than null. The exception is loginedUserInfoList.
 */
using GameAnvil.Connection;
using GameAnvil.Defines;
using System.Collections.Generic;

namespace GameAnvil
{
    public class AuthenticationReq
    {
        public string accountId = string.Empty;
        public string password = string.Empty;
        public string deviceId = string.Empty;
        public Payload payload = new Payload();
    }

    public class AuthenticationRes
    {
        /// <summary>
        /// Has no initializer, so it stays null until assigned, unlike the other collection fields
        /// here.
        /// </summary>
        public List<ConnectionAgent.LoginedUserInfo> loginedUserInfoList;
        public string message = string.Empty;
        public Payload payload = new Payload();
    }

    public class GetChannelListReq
    {
        public int serviceId;
    }

    public class GetChannelListRes
    {
        public List<string> channelList = new List<string>();
    }

    public class GetChannelInfoReq
    {
        public int serviceId;
        public string channelId = string.Empty;
    }

    public class GetChannelInfoRes
    {
        public Payload channelInfo = new Payload();
    }

    public class GetAllChannelInfoReq
    {
        public int serviceId;
    }

    public class GetAllChannelInfoRes
    {
        /// <summary>
        /// Keyed by string; filling it is left to the code that uses this class.
        /// </summary>
        public Dictionary<string, Payload> channelInfo = new Dictionary<string, Payload>();
    }

    public class GetChannelCountInfoReq
    {
        public int serviceId;
        public string channelId = string.Empty;
    }

    public class GetChannelCountInfoRes
    {
        /// <summary>
        /// Starts as a ChannelCountInfo built from an empty string and two zeros, so it is never
        /// null.
        /// </summary>
        public ChannelCountInfo channelCountInfo = new ChannelCountInfo("", 0, 0);
    }

    public class GetAllChannelCountInfoReq
    {
        public int serviceId;
    }

    public class GetAllChannelCountInfoRes
    {
        public Dictionary<string, ChannelCountInfo> channelCountInfo = new Dictionary<string, ChannelCountInfo>();
    }

    public class LoginReq
    {
        public int subId;
        public string channelId = string.Empty;
        public Payload payload = new Payload();
        public string userType = string.Empty;
    }

    public class LoginRes
    {
        public int userId;
        public int serviceId;
        public bool isRelogined;
        public int rejoinedRoomId;
        public bool isMatching;
        public string userType = string.Empty;
        public string channelId = string.Empty;
        public Payload payload = new Payload();
        public string rejoinedRoomName = string.Empty;
        public Payload roomRejoinPayload = new Payload();
    }

    public class MatchRoomReq
    {
        public bool create;
        public bool moveRoom;
        public Payload payload = new Payload();
        public string roomType = string.Empty;
        public Payload leaveRoomPayload = new Payload();
    }

    public class MatchRoomRes
    {
        /// <summary>
        /// A plain int, unlike the Payload and string fields around it, so its default is 0.
        /// </summary>
        public int resultCode;
        public bool created;
        public int roomId;
        public string roomName = string.Empty;
        public Payload payload = new Payload();
    }
}
