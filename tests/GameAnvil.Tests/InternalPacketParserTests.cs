/*
 * Checks that InternalPacketParser rebuilds whole frames however the bytes arrive. Frames builds
 * two frames back to back: a login response with every header field set, and an empty-bodied pong.
 * The tests feed these bytes in chunks of different sizes, then check what GetNextMessage returns.
 */
using Xunit;
using GameAnvil.Internal;
using Protocol = Com.Privilix.Gameanvil.Protocol;

namespace GameAnvil.Tests;

[Collection(nameof(ProtocolState))]
public class InternalPacketParserTests
{
    private static byte[] Frames()
    {
        // Each header field gets a distinct value, so a field read from the wrong place fails one
        // of the asserts below.
        var login = new InternalPacket(new Protocol.Header
        {
            MsgId = GameAnvilProtocolManager.GetMsgId(Protocol.LoginRes.Descriptor),
            ErrorCode = Protocol.ErrorCode.LoginFailContent,
            ServiceId = 1,
            SubId = 2,
            Seq = 17
        }, Packet.MakePacket(new Protocol.LoginRes { UserId = 42, ChannelId = "ch1" }));
        // A pong has an empty body, so its frame is the prefix and header alone.
        var pong = new InternalPacket(Packet.MakePacket(new Protocol.Pong()));
        // Both frames go into a single buffer, so the parser has to find the boundary between them
        // by itself.
        return login.GetStreamToNIC().Concat(pong.GetStreamToNIC()).ToArray();
    }

    [Theory]
    [InlineData(1)]
    [InlineData(int.MaxValue)]
    public async Task FramesSplitAnywhereComeOutWhole(int chunkSize)
    {
        var bytes = Frames();
        var parser = new InternalPacketParser();

        // With chunkSize 1 each byte is a separate Receive. With int.MaxValue, Math.Min cuts the
        // single chunk to the bytes that are left, so everything arrives at once.
        for (var offset = 0; offset < bytes.Length; offset += chunkSize)
        {
            parser.Receive(new ArraySegment<byte>(bytes, offset, Math.Min(chunkSize, bytes.Length - offset)));
        }

        var first = await parser.GetNextMessage();
        var second = await parser.GetNextMessage();
        Assert.Equal(17, first.Seq);
        Assert.Equal(1, first.ServiceId);
        Assert.Equal(2, first.SubId);
        Assert.Equal(Protocol.ErrorCode.LoginFailContent, first.ErrorCode);
        Assert.Equal(new Protocol.LoginRes { UserId = 42, ChannelId = "ch1" },
            first.ToProtoBufferMessage<Protocol.LoginRes>());
        Assert.Equal(GameAnvilProtocolManager.GetMsgId(Protocol.Pong.Descriptor), second.MsgId);
        Assert.Equal(0, second.Packet.GetSerializedSize());
    }

    [Fact]
    public async Task IncompleteFrameWaitsForItsLastByte()
    {
        var bytes = Frames();
        var parser = new InternalPacketParser();
        // The first frame's length is the total minus the pong frame, which is rebuilt the same
        // way Frames builds it.
        var firstLength = bytes.Length - new InternalPacket(Packet.MakePacket(new Protocol.Pong())).GetStreamToNIC().Length;

        parser.Receive(new ArraySegment<byte>(bytes, 0, firstLength - 1));
        // When no frame is complete, GetNextMessage returns null instead of waiting.
        Assert.Null(await parser.GetNextMessage());

        parser.Receive(new ArraySegment<byte>(bytes, firstLength - 1, 1));
        Assert.Equal(17, (await parser.GetNextMessage()).Seq);
        // The pong's bytes were never fed, so nothing else is complete.
        Assert.Null(await parser.GetNextMessage());
    }
}
