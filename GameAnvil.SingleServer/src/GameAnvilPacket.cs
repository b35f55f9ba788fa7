/*
 * Plain data holders that pair requests with responses for creating, joining and leaving rooms,
 * named rooms, party and user matchmaking, channel moves, snapshots, logout and multi messages.
 * None has methods, so other code fills and reads the public fields directly. Every string field
 * starts as an empty string and every Payload field as a new Payload, so a freshly built message
 * holds no null there unless a caller assigns one.
 */
using GameAnvil.Defines;

namespace GameAnvil
{
    public class CreateRoomReq
    {
        public string roomType = string.Empty;
        public string roomName = string.Empty;
        public Payload payload = new Payload();
    }

    public class CreateRoomRes
    {
        public int roomId;
        public string roomName = string.Empty;
        public Payload payload = new Payload();
    }

    public class JoinRoomReq
    {
        public int roomId;
        public string roomType = string.Empty;
        public Payload payload = new Payload();
    }

    public class JoinRoomRes
    {
        public int roomId;
        public string roomName = string.Empty;
        public Payload payload = new Payload();
    }

    public class NamedRoomReq
    {
        public bool party;
        public string roomName = string.Empty;
        public Payload payload = new Payload();
        public string roomType = string.Empty;
    }

    public class NamedRoomRes
    {
        /// <summary>
        /// Unlike JoinRoomRes, this response adds a created flag beside the room fields, and the
        /// flag stays false until something sets it.
        /// </summary>
        public bool created;
        public int roomId;
        public string roomName = string.Empty;
        public Payload payload = new Payload();
    }

    public class MatchPartyStartReq
    {
        public string roomType = string.Empty;
        public Payload payload = new Payload();
    }

    public class MatchPartyStartResOrNoti
    {
        public Payload payload = new Payload();
    }

    public class MatchPartyCancelReq
    {
        /// <summary>
        /// The cancel requests carry only a room type and no payload, unlike the matching start
        /// requests.
        /// </summary>
        public string roomType = string.Empty;
    }

    /// <summary>
    /// This class has no fields, so its type alone is the whole message, and MatchUserCancelRes
    /// below is empty in the same way.
    /// </summary>
    public class MatchPartyCancelResOrNoti
    {
    }

    public class MatchUserStartReq
    {
        public string roomType = string.Empty;
        public Payload payload = new Payload();
    }

    public class MatchUserStartRes
    {
        public Payload payload = new Payload();
    }

    public class MatchUserCancelReq
    {
        public string roomType = string.Empty;
    }

    public class MatchUserCancelRes
    {
    }

    public class LeaveRoomReq
    {
        public Payload payload = new Payload();
    }

    public class LeaveRoomRes
    {
        public int roomId;
        public Payload payload = new Payload();
    }

    public class MoveChannelReq
    {
        public string channelId = string.Empty;
        public Payload payload = new Payload();
    }

    public class MoveChannelRes
    {
        public string channelId = string.Empty;
        public Payload payload = new Payload();
    }

    public class SnapshotReq
    {
        public Payload payload = new Payload();
    }

    public class SnapshotRes
    {
        public Payload payload = new Payload();
    }

    public class LogoutReq
    {
        public string subId = string.Empty;
        public Payload payload = new Payload();
    }

    public class LogoutRes
    {
        public Payload payload = new Payload();
    }

    public class MultiReq
    {
        public Payload payload = new Payload();
    }

    public class MultiRes
    {
        public Payload payload = new Payload();
        /// <summary>
        /// MultiRes holds two separate Payload instances, payload and reply, so filling one leaves
        /// the other untouched.
        /// </summary>
        public Payload reply   = new Payload();
    }

    public class MultiSnd
    {
        public Payload payload = new Payload();
    }

    public class PauseClientStateCheck
    {
        /// <summary>
        /// This is the only message here without a Payload, and pauseTime stays 0 until assigned.
        /// </summary>
        public int pauseTime = 0;
    }
}
