namespace GameAnvil.Defines
{
    /// <summary>
    /// Channel the user is in after a move, from a MoveChannel response or a MoveChannelNoti push.
    /// </summary>
    public sealed class MoveChannelResult
    {
        public string ChannelId { get; }
        public Payload Payload { get; }

        internal MoveChannelResult(string channelId, Payload payload)
        {
            ChannelId = channelId;
            Payload = payload;
        }

        public override string ToString() => $"{nameof(ChannelId)}: {ChannelId}";
    }
}
