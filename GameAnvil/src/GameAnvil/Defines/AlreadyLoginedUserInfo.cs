namespace GameAnvil.Defines
{
    /// <summary>
    /// A user of this account that is already logged in, as the authentication response lists it.
    /// </summary>
    public sealed class AlreadyLoginedUserInfo
    {
        public string ServiceName { get; }
        public int UserId { get; }
        public int SubId { get; }
        public string UserType { get; }
        public string ChannelId { get; }

        internal AlreadyLoginedUserInfo(string serviceName, int userId, int subId, string userType, string channelId)
        {
            ServiceName = serviceName;
            UserId = userId;
            SubId = subId;
            UserType = userType;
            ChannelId = channelId;
        }

        public override string ToString() =>
            $"{nameof(ServiceName)}: {ServiceName}, {nameof(UserId)}: {UserId}, {nameof(SubId)}: {SubId}, {nameof(UserType)}: {UserType}, {nameof(ChannelId)}: {ChannelId}";
    }
}
