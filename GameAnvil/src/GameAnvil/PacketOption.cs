using Google.Protobuf;
using GameAnvil.Internal.Packets;

namespace GameAnvil
{
    /// <summary>
    /// Only the two shared instances exist because both constructors are private.
    /// </summary>
    public sealed class PacketOption
    {
        //기본 값
        public static readonly PacketOption Default = new(false);

        //mesage 속도 개선을 위해 publish 시 메시지를 compress하여 사용
        public static readonly PacketOption Compress = new(true);

        public bool UseCompress { get; }

        private PacketOption() { }
        private PacketOption(bool useCompress)
        {
            UseCompress = useCompress;
        }
    }
}
