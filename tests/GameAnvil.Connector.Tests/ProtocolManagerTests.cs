/*
 * Pins how ProtocolManager packs message ids and how registering a user descriptor file changes
 * which messages can become packets. Built-in files use negative protocol ids and user files
 * positive ones. Each id decodes back to its protocol id, its index, its descriptor and whether it
 * is a GameAnvil protocol. The registration test unregisters in finally because the manager is one
 * process-wide instance.
 */
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;
using GameAnvil.Exceptions;
using Protocol = Com.Privilix.Gameanvilcore.Protocol;

// ProtocolManager is one unsynchronized instance for the process; RegisterProtocol changes it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameAnvil.Tests;

public class ProtocolManagerTests
{
    private static ProtocolManager Manager => ProtocolManager.GetInstance();

    /// <summary>
    /// For built-in files these numbers fit (1 &lt;&lt; 20) + (-protocolId &lt;&lt; 11) + index.
    /// LoginReq gives 1048576 + 2 × 2048 + 9 = 1052681, and Sync gives 1048576 + 7 × 2048 + 3 =
    /// 1062915. Of the three rows, only Sync is not a GameAnvil protocol.
    /// </summary>
    public static TheoryData<MessageDescriptor, int, int, int, bool> BuiltInMessages => new()
    {
        { Protocol.LoginReq.Descriptor, -2, 9, 1052681, true },
        { Protocol.InternalSocketClose.Descriptor, -3, 1, 1054721, true },
        { Protocol.Sync.Descriptor, -7, 3, 1062915, false },
    };

    [Theory]
    [MemberData(nameof(BuiltInMessages))]
    public void BuiltInIdsPackProtocolAndIndex(MessageDescriptor descriptor, int protocolId, int index, int msgId,
        bool gameAnvilProtocol)
    {
        Assert.Equal(msgId, Manager.GetMsgId(descriptor));
        Assert.Equal(protocolId, Manager.GetDescId(msgId));
        Assert.Equal(index, Manager.GetMsgIndex(msgId));
        Assert.Same(descriptor, Manager.GetMessageDescriptor(msgId));
        Assert.Equal(gameAnvilProtocol, Manager.IsGameAnvilProtocol(msgId));
    }

    [Fact]
    public void CustomIdsLiveUnderProtocolMinusOne()
    {
        var packet = Packet.CreateWithCustomMsg(7, new byte[] { 1, 2 });

        Assert.Equal((1 << 20) + (1 << 11) + 7, packet.GetMsgId());
        Assert.Equal(-1, Manager.GetDescId(packet.GetMsgId()));
        Assert.Equal(7, Manager.GetMsgIndex(packet.GetMsgId()));
        Assert.False(Manager.IsGameAnvilProtocol(packet.GetMsgId()));
        // A custom message has no descriptor, so its name is Unknown followed by its id in
        // parentheses, and GetMessage returns null for it.
        Assert.Equal("Unknown(1050631)", packet.GetMessageName());
        Assert.Null(Manager.GetMessage(packet));
    }

    [Fact]
    public void UserFileIsUsableOnlyWhileRegistered()
    {
        var message = new Timestamp { Seconds = 1765700000, Nanos = 5 };
        Manager.RegisterProtocol(3, TimestampReflection.Descriptor);
        try
        {
            var packet = new Packet(message);
            // A registered user file sits at protocolId << 11 plus index, without the 1 << 20
            // offset of built-in files: here 3 × 2048 + 0 = 6144.
            Assert.Equal(3 << 11, packet.GetMsgId());
            Assert.Equal(message, Manager.GetMessage(packet));
        }
        finally
        {
            Manager.UnregisterProtocol(3);
        }

        Assert.Throws<InvalidProtocol>(() => new Packet(message));
        Assert.Null(Manager.GetMessageDescriptor(3 << 11));
    }

    [Fact]
    public void UnregisteredFileAndOutOfRangeIdAreRefused()
    {
        Assert.Throws<InvalidProtocol>(() => new Packet(new Duration()));
        // Protocol id 511 is refused, and the refused call leaves Duration unregistered.
        Assert.Throws<InvalidProtocol>(() => Manager.RegisterProtocol(511, DurationReflection.Descriptor));
        Assert.Throws<InvalidProtocol>(() => new Packet(new Duration()));
    }
}
