/*
 * Checks how GameAnvilProtocolManager maps message descriptors to numeric ids and back. The ids
 * come from three sources: built-in protocol messages, app protocol files that get their number
 * from the server, and custom ids. These tests change static maps, so they run in one shared
 * collection. A file's registration stays in place for tests that run later.
 */
using Xunit;
using GameAnvil.Internal;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;
using Protocol = Com.Privilix.Gameanvil.Protocol;

namespace GameAnvil.Tests;

/// <summary>
/// GameAnvilProtocolManager's maps are static and unsynchronized; tests that change them share
/// this collection with the other tests of this project's own rules.
/// </summary>
[CollectionDefinition(nameof(ProtocolState))]
public class ProtocolState
{
}

[Collection(nameof(ProtocolState))]
public class ProtocolManagerTests
{
    /// <summary>
    /// Each row gives a descriptor, its protocol id, its index, and the msgId the manager should
    /// produce. The first three values must stay consistent with one another.
    /// </summary>
    public static TheoryData<MessageDescriptor, int, int, int> BuiltInMessages => new()
    {
        { Protocol.Header.Descriptor, -2, 0, 1052672 },
        { Protocol.RigidBody.Descriptor, -7, 9, 1062921 },
        { Protocol.LoginReq.Descriptor, -8, 4, 1064964 },
        { Protocol.Notice.Descriptor, -9, 9, 1067017 },
    };

    [Theory]
    [MemberData(nameof(BuiltInMessages))]
    public void BuiltInMessageIdsCarryTheirProtocolAndIndex(MessageDescriptor descriptor, int protocolId, int index,
        int msgId)
    {
        // Checks the mapping both ways: descriptor to id, and id back to its protocol, its index
        // and the same descriptor instance.
        Assert.Equal(msgId, GameAnvilProtocolManager.GetMsgId(descriptor));
        Assert.Equal(protocolId, GameAnvilProtocolManager.GetDescId(msgId));
        Assert.Equal(index, GameAnvilProtocolManager.GetMsgIndex(msgId));
        Assert.True(GameAnvilProtocolManager.TryGetMessageDescriptor(msgId, out var found));
        Assert.Same(descriptor, found);
        Assert.True(GameAnvilProtocolManager.IsGameAnvilProtocol(msgId));
    }

    [Fact]
    public void AppProtocolGetsItsIdsFromTheServerNumber()
    {
        GameAnvilProtocolManager.RegisterProtocol(TimestampReflection.Descriptor);
        var message = new Timestamp { Seconds = 1765700000, Nanos = 5 };
        // Before the number arrives a payload can only name the message.
        var payload = new Payload(message);
        var entry = Assert.Single(payload.ToBasePayloads());
        // Without a number the entry has msgId 0 and falls back to the message's full name.
        Assert.Equal(0, entry.MsgId);
        Assert.Equal("google.protobuf.Timestamp", entry.MsgName);

        GameAnvilProtocolManager.SetProtocolNumber(3, "timestamp.proto");

        // Protocol 3 and index 0 give 3 << 11 = 6144.
        Assert.Equal((3 << 11) + 0, GameAnvilProtocolManager.GetMsgId(Timestamp.Descriptor));
        Assert.True(GameAnvilProtocolManager.TryGetMessageDescriptor(3 << 11, out var found));
        Assert.Same(Timestamp.Descriptor, found);
        // The result is not needed. Calling it again updates the earlier entry object in place,
        // which the next two asserts read.
        payload.ToBasePayloads();
        Assert.Equal(3 << 11, entry.MsgId);
        Assert.Equal("", entry.MsgName);
        Assert.Equal(message, payload.GetProtoBuffer<Timestamp>());
    }

    [Fact]
    public void NumberForAnUnregisteredFileIsIgnored()
    {
        // duration.proto was never registered, so its number has nothing to attach to.
        GameAnvilProtocolManager.SetProtocolNumber(4, "duration.proto");

        Assert.False(GameAnvilProtocolManager.TryGetMsgId(Duration.Descriptor, out _));
        Assert.False(GameAnvilProtocolManager.TryGetMessageDescriptor(4 << 11, out _));
    }

    [Fact]
    public void CustomMessageIdsLiveUnderProtocolMinusOne()
    {
        // A custom packet is found by its own id (7) in the payload, and not by a descriptor.
        var packet = Packet.MakeCustomPacket(7, new ArraySegment<byte>(new byte[] { 1, 2, 3 }));
        var payload = new Payload();
        payload.Add(packet);

        Assert.Equal(-1, GameAnvilProtocolManager.GetDescId(packet.GetMsgId()));
        Assert.True(GameAnvilProtocolManager.IsMsgIdWithCustomMsgId(packet.GetMsgId()));
        Assert.False(GameAnvilProtocolManager.IsGameAnvilProtocol(packet.GetMsgId()));
        Assert.Equal(new byte[] { 1, 2, 3 }, payload.GetPacket(7).ToByteString().ToByteArray());
        // A custom id that is not in the payload gives null.
        Assert.Null(payload.GetPacket(8));
    }
}
