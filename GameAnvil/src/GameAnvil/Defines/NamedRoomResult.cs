namespace GameAnvil.Defines
{
    public sealed class NamedRoomResult
    {
        /// <summary>
        /// True when the room did not exist and was created by this request.
        /// </summary>
        public bool Created { get; }
        public int RoomId { get; }
        public string RoomName { get; }
        public Payload Payload { get; }

        internal NamedRoomResult(bool created, int roomId, string roomName, Payload payload)
        {
            Created = created;
            RoomId = roomId;
            RoomName = roomName;
            Payload = payload;
        }

        public override string ToString() =>
            $"{nameof(Created)}: {Created}, {nameof(RoomId)}: {RoomId}, {nameof(RoomName)}: {RoomName}";
    }
}
