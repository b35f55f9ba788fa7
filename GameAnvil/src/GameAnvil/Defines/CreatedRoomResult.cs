/*
 * Read-only result of creating a room, built only inside the assembly; ToString shows the id and
 * name but leaves the payload out.
 */
namespace GameAnvil.Defines
{
    public sealed class CreatedRoomResult
    {
        public int RoomId { get; }
        public string RoomName { get; }
        public Payload Payload { get; }

        internal CreatedRoomResult(int roomId, string roomName, Payload payload)
        {
            RoomId = roomId;
            RoomName = roomName;
            Payload = payload;
        }

        public override string ToString() => $"{nameof(RoomId)}: {RoomId}, {nameof(RoomName)}: {RoomName}";
    }
}
