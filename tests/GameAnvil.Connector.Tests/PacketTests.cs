/*
 * Covers Packet compression and ordering. A compressible protobuf body shrinks and is restored by
 * GetMessage, a body that would not shrink keeps its own array, and packets built from payloads
 * sort by priority.
 */
using Google.Protobuf;
using Protocol = Com.Privilix.Gameanvilcore.Protocol;

namespace GameAnvil.Tests;

public class PacketTests
{
    [Fact]
    public void CompressedNoticeComesBackWhole()
    {
        var notice = new Protocol.Notice { Message = new string('n', 400) };
        var packet = new Packet(notice).Compress();

        Assert.True(packet.IsCompress());
        Assert.Equal(notice.CalculateSize(), packet.GetUnCompressSize());
        Assert.True(packet.GetBytes().Length < notice.CalculateSize());
        Assert.Equal(notice, packet.GetMessage<Protocol.Notice>());
        // GetMessage leaves the packet decompressed, so IsCompress turns false after the read.
        Assert.False(packet.IsCompress());
    }

    [Theory]
    [InlineData(new byte[0])]
    [InlineData(new byte[] { 7, 1, 9, 4, 200, 3 })]
    public void BodyThatDoesNotShrinkStaysAsItIs(byte[] body)
    {
        var packet = Packet.CreateWithCustomMsg(1, body).Compress();

        Assert.False(packet.IsCompress());
        Assert.Equal(0, packet.GetUnCompressSize());
        // Both the empty body and the six-byte body keep the same array instance, with an
        // uncompressed size of 0.
        Assert.Same(body, packet.GetBytes());
    }

    [Fact]
    public void PayloadsSortByPriorityThenArrival()
    {
        int[] priorities = { 1, 0, 1, 0 };
        var payloads = priorities.Select((priority, i) => new Protocol.Payload
        {
            MsgId = ProtocolManager.GetInstance().GetMsgIdWithCustomMsgId(i),
            Data = ByteString.Empty,
            Priority = priority
        });

        List<Packet> packets = payloads.ToPackets();
        packets.Sort();

        // Indices 1 and 3 carry priority 0 and come first, then indices 0 and 2 with priority 1,
        // each pair in creation order. List.Sort is not stable, so the tie order must come from
        // Packet's own comparison.
        Assert.Equal(new[] { 1, 3, 0, 2 },
            packets.Select(p => ProtocolManager.GetInstance().GetMsgIndex(p.GetMsgId())));
    }
}
