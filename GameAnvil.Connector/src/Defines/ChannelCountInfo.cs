/*
 * Holds a fixed snapshot of one channel's id with its user and room counts, set once in the
 * constructor and read back through getters.
 */
namespace GameAnvil.Defines
{
    public sealed class ChannelCountInfo
    {
        /// <summary>
        /// Readonly: the constructor overwrites these defaults, and nothing changes them
        /// afterwards.
        /// </summary>
        private readonly string channelId = null;
        private readonly int userCount = 0;
        private readonly int roomCount = 0;

        public ChannelCountInfo(string channelId, int userCount, int roomCount)
        {
            this.channelId = channelId;
            this.userCount = userCount;
            this.roomCount = roomCount;
        }

        public string GetChannelId()
        {
            return this.channelId;
        }

        public int GetUserCount()
        {
            return this.userCount;
        }

        public int GetRoomCount()
        {
            return this.roomCount;
        }
    }
}
