namespace GameAnvil.Defines
{
    /// <summary>
    /// Login response. A relogin can put the user back into the room it was in; RoomId is that
    /// room, and 0 means no room was rejoined.
    /// </summary>
    public sealed class LoginResult
    {
        public int UserId { get; }
        public string UserType { get; }
        public string ServiceName { get; }
        public string ChannelId { get; }
        public Payload Payload { get; }
        public bool IsRelogined { get; }
        public bool IsJoinedRoom => RoomId != 0;
        public int RoomId { get; }
        public string RoomName { get; }
        public Payload RoomPayload { get; }
        public bool IsMatching { get; }

        /// <summary>
        /// State of the rejoined room, for the sync components; null when the response carries
        /// none.
        /// </summary>
        internal Com.Privilix.Gameanvil.Protocol.InitSync InitSync { get; }

        internal LoginResult(int userId, string userType, string serviceName, string channelId, Payload payload,
            bool isRelogined, int rejoinedRoomId, string rejoinedRoomName, Payload roomPayload, bool isMatching,
            Com.Privilix.Gameanvil.Protocol.InitSync initSync)
        {
            UserId = userId;
            UserType = userType;
            ServiceName = serviceName;
            ChannelId = channelId;
            Payload = payload;
            IsRelogined = isRelogined;
            RoomId = rejoinedRoomId;
            RoomName = rejoinedRoomName;
            RoomPayload = roomPayload;
            IsMatching = isMatching;
            InitSync = initSync;
        }

        public override string ToString() =>
            $"{nameof(UserId)}: {UserId}, {nameof(UserType)}: {UserType}, {nameof(ServiceName)}: {ServiceName}, {nameof(ChannelId)}: {ChannelId}, {nameof(IsRelogined)}: {IsRelogined}, {nameof(RoomId)}: {RoomId}, {nameof(IsMatching)}: {IsMatching}";
    }
}
