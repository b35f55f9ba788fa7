namespace GameAnvil.Defines
{
    /// <summary>
    /// Room a match put the user in, from a MatchRoom response or a MatchUserDone push. The push
    /// carries no result code or room name, so those stay 0 and "".
    /// </summary>
    public sealed class MatchResult
    {
        /// <summary>
        /// The game's own result code from the server's room logic.
        /// </summary>
        public int ResultCode { get; }
        public bool Created { get; }
        public int RoomId { get; }
        public string RoomName { get; }
        public Payload Payload { get; }

        internal MatchResult(int resultCode, bool created, int roomId, string roomName, Payload payload)
        {
            ResultCode = resultCode;
            Created = created;
            RoomId = roomId;
            RoomName = roomName;
            Payload = payload;
        }

        public override string ToString() =>
            $"{nameof(ResultCode)}: {ResultCode}, {nameof(Created)}: {Created}, {nameof(RoomId)}: {RoomId}, {nameof(RoomName)}: {RoomName}";
    }
}
