/*
 * Checks how a message survives packing: sent as a framed packet through InternalPacketParser, and
 * carried as a Payload entry inside a serialized LoginReq. Sizes gives each test the message
 * length, whether compression is asked for, and whether it should actually happen. Another test
 * checks the body size limit on framing.
 */
using Xunit;
using GameAnvil.Internal;
using Google.Protobuf;
using Protocol = Com.Privilix.Gameanvil.Protocol;

namespace GameAnvil.Tests;

[Collection(nameof(ProtocolState))]
public class PacketTests
{
    /// <summary>
    /// A 300-character string of one letter compresses well, so when compression happens the body
    /// comes out smaller than the message.
    /// </summary>
    public static TheoryData<int, bool, bool> Sizes => new()
    {
        { 300, true, true },
        { 300, false, false },
        // Ten bytes or less is never compressed.
        { 5, true, false },
    };

    [Theory]
    [MemberData(nameof(Sizes))]
    public async Task PacketCrossesTheWireAsSent(int length, bool useCompress, bool compressed)
    {
        var message = new Protocol.Notice { Message = new string('a', length) };
        var packet = Packet.MakePacket(message, useCompress ? PacketOption.Compress : PacketOption.Default);
        var parser = new InternalPacketParser();

        parser.Receive(new ArraySegment<byte>(new InternalPacket(packet).GetStreamToNIC()));
        var received = await parser.GetNextMessage();

        Assert.Equal(compressed, packet.IsCompress);
        // The header carries the uncompressed size only for a compressed body, and 0 otherwise.
        Assert.Equal(compressed ? message.CalculateSize() : 0, received.Header.DecompressSize);
        Assert.Equal(compressed, received.Packet.GetSerializedSize() < message.CalculateSize());
        Assert.Equal(GameAnvilProtocolManager.GetMsgId(Protocol.Notice.Descriptor), received.MsgId);
        Assert.Equal(message, received.ToProtoBufferMessage<Protocol.Notice>());
    }

    [Theory]
    [MemberData(nameof(Sizes))]
    public void PayloadCrossesTheWireInsideARequest(int length, bool useCompress, bool compressed)
    {
        var message = new Protocol.Notice { Message = new string('b', length) };
        var payload = new Payload();
        payload.Add(Packet.MakePacket(message, useCompress ? PacketOption.Compress : PacketOption.Default));
        var request = new Protocol.LoginReq();
        request.Payload.Add(payload.ToBasePayloads());

        // Payload entries survive a full serialize and parse of the request that carries them.
        var parsed = Protocol.LoginReq.Parser.ParseFrom(request.ToByteArray());
        var received = new Payload(parsed.Payload);

        Assert.Equal(compressed, received.GetPacket(Protocol.Notice.Descriptor).IsCompress);
        Assert.Equal(message, received.GetProtoBuffer<Protocol.Notice>());
        // Asking for a type that the payload does not hold returns null instead of throwing.
        Assert.Null(received.GetProtoBuffer<Protocol.AdminKickoutNoti>());
    }

    [Fact]
    public void BodyOver65000BytesIsRefused()
    {
        // A 65000-character string serializes to more than 65000 bytes once the field tag and
        // length are added, which is enough to go past the limit.
        var packet = Packet.MakePacket(new Protocol.Notice { Message = new string('c', 65000) });

        // The size is checked when the frame is built, so MakePacket itself does not throw.
        var exception = Assert.Throws<Exception>(() => new InternalPacket(packet).GetStreamToNIC());
        Assert.Equal("BodySizeExceedException", exception.Message);
    }
}
