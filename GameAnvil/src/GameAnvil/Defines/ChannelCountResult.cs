/*
 * Read-only record of one channel's counts; only code inside the assembly can build one, and the
 * values never change afterward.
 */
namespace GameAnvil.Defines
{
    /// <summary>
    /// User and room counts of one channel.
    /// </summary>
    public sealed class ChannelCountResult
    {
        public string ChannelId { get; }
        public int UserCount { get; }
        public int RoomCount { get; }

        internal ChannelCountResult(string channelId, int userCount, int roomCount)
        {
            ChannelId = channelId;
            UserCount = userCount;
            RoomCount = roomCount;
        }

        /// <summary>
        /// Prints all three values, e.g. "ChannelId: a, UserCount: 4, RoomCount: 1".
        /// </summary>
        public override string ToString() =>
            $"{nameof(ChannelId)}: {ChannelId}, {nameof(UserCount)}: {UserCount}, {nameof(RoomCount)}: {RoomCount}";
    }
}
