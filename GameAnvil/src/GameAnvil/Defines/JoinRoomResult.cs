/*
 * Same shape as the created-room result, returned for a joined room; values are fixed at
 * construction and ToString omits the payload.
 */
namespace GameAnvil.Defines
{
    public sealed class JoinRoomResult
    {
        public int RoomId { get; }
        public string RoomName { get; }
        public Payload Payload { get; }

        internal JoinRoomResult(int roomId, string roomName, Payload payload)
        {
            RoomId = roomId;
            RoomName = roomName;
            Payload = payload;
        }

        public override string ToString() => $"{nameof(RoomId)}: {RoomId}, {nameof(RoomName)}: {RoomName}";
    }
}
