/*
 * Checks that InternalPacketParser rebuilds frames that arrive in arbitrary pieces. Frame writes
 * the layout the parser reads: one byte of header length, two bytes of big-endian body length, the
 * serialized Header, then the body. Each test feeds pieces through Receive and expects GetMessage
 * to yield a packet only once all of its bytes are in.
 */
using Google.Protobuf;
using GameAnvil.Network;
using Protocol = Com.Privilix.Gameanvilcore.Protocol;

namespace GameAnvil.Tests;

public class InternalPacketParserTests
{
    // 303 bytes of body, so its length needs both length bytes: 01 2F.
    private static readonly Protocol.Notice LongNotice = new() { Message = new string('n', 300) };

    private static byte[] Frame(Packet packet, int seq)
    {
        var header = new Header(packet.GetMsgId()) { Seq = seq, UncompressSize = packet.GetUnCompressSize() };
        byte[] headerBytes = header.ToByteArray();
        byte[] body = packet.GetBytes();
        // The body length goes out high byte first, so 303 gives 0x01 then 0x2F. These casts limit
        // a header to 255 bytes and a body to 65535 bytes.
        return new[] { (byte)headerBytes.Length, (byte)(body.Length >> 8), (byte)(body.Length & 0xFF) }
            .Concat(headerBytes).Concat(body).ToArray();
    }

    [Fact]
    public void JoinedFramesSplitAcrossReadsComeOutInOrder()
    {
        var close = new Protocol.InternalSocketClose { ResultCode = 2100 };
        // The first frame carries a compressed body and the second a close message with sequence
        // -2. The first read below holds back the last two bytes of the second frame.
        byte[] bytes = Frame(new Packet(LongNotice).Compress(), 0).Concat(Frame(new Packet(close), -2)).ToArray();
        var parser = new InternalPacketParser();

        parser.Receive(bytes, 0, bytes.Length - 2);
        Assert.True(parser.GetMessage(out InternalPacket first));
        Assert.False(parser.GetMessage(out _));
        parser.Receive(bytes, bytes.Length - 2, 2);
        Assert.True(parser.GetMessage(out InternalPacket second));

        // The first frame went in compressed, yet its bytes parse straight back into LongNotice.
        Assert.Equal(LongNotice, Protocol.Notice.Parser.ParseFrom(first.getBytes()));
        Assert.Equal(Protocol.InternalSocketClose.Descriptor, ProtocolManager.GetInstance().GetMessageDescriptor(second.MsgId));
        Assert.Equal(-2, second.getHeader().Seq);
        Assert.Equal(close, Protocol.InternalSocketClose.Parser.ParseFrom(second.getBytes()));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(3)]
    public void FrameWaitsForItsLastByte(int firstRead)
    {
        byte[] bytes = Frame(new Packet(LongNotice), 5);
        var parser = new InternalPacketParser();

        // A firstRead of 1 delivers only the header-length byte, and a firstRead of 3 delivers
        // both length fields but no header. Neither is enough for a message.
        parser.Receive(bytes, 0, firstRead);
        Assert.False(parser.GetMessage(out _));
        parser.Receive(bytes, firstRead, bytes.Length - firstRead - 1);
        Assert.False(parser.GetMessage(out _));
        parser.Receive(bytes, bytes.Length - 1, 1);

        Assert.True(parser.GetMessage(out InternalPacket packet));
        Assert.Equal(5, packet.getHeader().Seq);
        Assert.Equal(LongNotice, packet.getPacket().GetMessage<Protocol.Notice>());
        Assert.False(parser.GetMessage(out _));
    }
}
