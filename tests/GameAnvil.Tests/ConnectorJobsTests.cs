/*
 * Runs each job of the connector and of its users against the game server held by the shared
 * fixture, checking both the returned result codes and data and the state the objects keep
 * afterwards, such as IsConnected, IsLoggedIn, IsJoinedRoom, RoomId and the match-in-progress
 * flags. Most tests build on the base-class helpers: Connect yields a ready connector, Login or
 * LoginTwo yield logged-in users, and Wait awaits a TaskCompletionSource that an event or callback
 * fills. Server pushes are triggered with Server.Command and seen through those events. Room names
 * and match groups carry a user id, which gives each test its own group on the one server. The
 * ProtocolState collection keeps these tests from running in parallel with the other classes in
 * it.
 */
using Xunit;
using GameAnvil.Defines;
using Google.Protobuf.WellKnownTypes;
using Protocol = Com.Privilix.Gameanvil.Protocol;

namespace GameAnvil.Tests;

/// <summary>
/// Each job of GameAnvilConnector and GameAnvilUser, run against the stand-in game server.
/// </summary>
[Collection(nameof(ProtocolState))]
public class ConnectorJobsTests : GameServerSession
{
    /// <summary>
    /// The fixture goes to the base session, whose Host, Server, Fixture and helpers all the tests
    /// below read.
    /// </summary>
    public ConnectorJobsTests(GameServerFixture fixture) : base(fixture)
    {
    }

    [Fact]
    public async Task ConnectsAndAuthenticates()
    {
        // A fresh connector that is not yet connected, so the one call below has to connect and
        // authenticate together.
        var connector = NewConnector();

        // The payload sent with the authentication comes back in result.Data.Payload, as the last
        // asserts check.
        var result = await connector.ConnectAndAuthentication(Host, Server.Port, "device", "alice", "password",
            new Payload(new StringValue { Value = "hello" }));

        Assert.Equal(ResultCodeAuth.AUTH_SUCCESS, result.ErrorCode);
        Assert.True(connector.IsConnected);
        Assert.True(connector.IsAuthenticated);
        Assert.Equal("account alice authenticated", result.Data.Message);
        Assert.Equal("hello", result.Data.Payload.GetProtoBuffer<StringValue>().Value);
        // This connector logged in no user before authenticating, so the list of logged-in users
        // is empty.
        Assert.Empty(result.Data.LoginUserInfoList);
    }

    [Fact]
    public async Task ConnectsOverTls()
    {
        var connector = NewConnector();

        // The same flow on the server's separate TLS port, using a new account.
        var result = await connector.ConnectSecureAndAuthentication(Host, Server.SecurePort, "device", NewAccount(),
            "password");

        Assert.Equal(ResultCodeAuth.AUTH_SUCCESS, result.ErrorCode);
        Assert.True(connector.IsConnected);
    }

    [Fact]
    public async Task ReauthenticationListsTheLoggedInUserWhoseLoginRejoinsItsRoom()
    {
        var account = NewAccount();
        var connector = await Connect(account);
        var user = await Login(connector);
        var userId = user.UserId;
        var room = await user.CreateRoom("", "Battle", "");

        // Authenticating again on the same connector drops the earlier user object, which is why
        // user.IsLoggedIn is false below, while the server still keeps that login and lists it in
        // LoginUserInfoList.
        var auth = await connector.Authentication("device", account, "password");
        // A new user object with the same service name and sub id 1 takes over that login, so its
        // Login reports IsRelogined and restores UserId and RoomId.
        var again = new GameAnvilUser(connector, "Game", 1);
        var login = await again.Login("Player", "1");

        var info = Assert.Single(auth.Data.LoginUserInfoList);
        // The tuple compares every field at once: service, user id, sub id 1, and the user type
        // and channel that the helper's login used.
        Assert.Equal(("Game", userId, 1, "Player", "1"),
            (info.ServiceName, info.UserId, info.SubId, info.UserType, info.ChannelId));
        Assert.False(user.IsLoggedIn);
        Assert.True(login.Data.IsRelogined);
        Assert.Equal(userId, again.UserId);
        Assert.Equal(room.Data.RoomId, again.RoomId);
        Assert.True(again.IsJoinedRoom);
        // The rejoined room's InitSync comes inside the login reply, with sync key 1 as for a room
        // that was just created.
        Assert.Equal(1, login.Data.InitSync.SyncKey);
    }

    [Fact]
    public async Task ChannelQueriesCountTheUsersAndRooms()
    {
        var connector = await Connect();
        // Counts are read before this test adds its user and room, because other tests on the
        // shared server may already have users and rooms in channel 1; the asserts below check for
        // a rise of exactly one each.
        var before = (await connector.GetChannelCountInfo("Game", "1")).Data;
        var user = await Login(connector);
        await user.CreateRoom("", "Battle", "");

        // Each channel query runs once through the connector and once through the logged-in user,
        // and both paths must report the same counts.
        var list = await connector.GetChannelList("Game");
        var count = await connector.GetChannelCountInfo("Game", "1");
        var allCounts = await connector.GetAllChannelCountInfo("Game");
        var info = await connector.GetChannelInfo("Game", "1");
        var allInfo = await connector.GetAllChannelInfo("Game");
        var userCount = await user.GetChannelCountInfo("Game", "1");
        var userAllCounts = await user.GetAllChannelCountInfo("Game");
        var userInfo = await user.GetChannelInfo("Game", "2");
        var userAllInfo = await user.GetAllChannelInfo("Game");

        // Service Game has exactly channels 1 and 2 on this server.
        Assert.Equal(new[] { "1", "2" }, list.Data);
        Assert.Equal(("1", before.UserCount + 1, before.RoomCount + 1),
            (count.Data.ChannelId, count.Data.UserCount, count.Data.RoomCount));
        Assert.Equal(count.Data.UserCount, allCounts.Data["1"].UserCount);
        // GetChannelInfo returns a payload that here holds a ChannelCountInfo protobuf.
        Assert.Equal(count.Data.RoomCount, info.Data.GetProtoBuffer<Protocol.ChannelCountInfo>().RoomCount);
        // The keys are sorted first, because a dictionary gives no order.
        Assert.Equal(new[] { "1", "2" }, allInfo.Data.ChannelInfo.Keys.Order());
        Assert.Equal(count.Data.UserCount, userCount.Data.UserCount);
        Assert.Equal(count.Data.RoomCount, userAllCounts.Data["1"].RoomCount);
        Assert.Equal("2", userInfo.Data.GetProtoBuffer<Protocol.ChannelCountInfo>().ChannelId);
        Assert.Equal(ResultCodeAllChannelInfo.ALL_CHANNEL_INFO_SUCCESS, userAllInfo.ErrorCode);
        // Through the user, GetAllChannelInfo returns one entry per channel, so two here.
        Assert.Equal(2, userAllInfo.Data.Count);
    }

    [Fact]
    public async Task LogsInAndOut()
    {
        // A user for service Game with sub id 1, on a connector that is authenticated but has no
        // login yet.
        var user = new GameAnvilUser(await Connect(), "Game", 1);

        var login = await user.Login("Player", "2", new Payload(new StringValue { Value = "in" }));

        Assert.Equal(ResultCodeLogin.LOGIN_SUCCESS, login.ErrorCode);
        // IsRelogined is false, because this user had no earlier login to take over.
        Assert.Equal(("Game", "Player", "2", false), (login.Data.ServiceName, login.Data.UserType,
            login.Data.ChannelId, login.Data.IsRelogined));
        Assert.Equal("in", login.Data.Payload.GetProtoBuffer<StringValue>().Value);
        Assert.True(user.IsLoggedIn);
        // After login, the user's own properties mirror the reply: the server's user id and the
        // channel passed to Login.
        Assert.Equal((login.Data.UserId, "2", 1), (user.UserId, user.ChannelId, user.ServiceId));

        var logout = await user.Logout();

        Assert.Equal(ResultCodeLogout.SUCCESS, logout.ErrorCode);
        // Logout clears the logged-in state on the user object itself.
        Assert.False(user.IsLoggedIn);
    }

    [Fact]
    public async Task CreatesARoomGettingItsInitSyncAndLeavesIt()
    {
        var user = await Login(await Connect());
        var initSync = new TaskCompletionSource<Protocol.InitSync>();
        // The message callback made by Into completes initSync when the server pushes the room's
        // InitSync.
        user.SetMessageCallback(Into(initSync));

        // The room name carries the user id, and the reply must echo it back unchanged.
        var created = await user.CreateRoom($"arena{user.UserId}", "Battle", "");

        Assert.Equal(ResultCodeCreateRoom.SUCCESS, created.ErrorCode);
        Assert.Equal($"arena{user.UserId}", created.Data.RoomName);
        Assert.Equal((true, created.Data.RoomId), (user.IsJoinedRoom, user.RoomId));
        // A newly created room's first InitSync has sync key 1.
        Assert.Equal(1, (await Wait(initSync)).SyncKey);

        var left = await user.LeaveRoom();

        Assert.Equal(ResultCodeLeaveRoom.SUCCESS, left.ErrorCode);
        Assert.False(user.IsJoinedRoom);
    }

    [Fact]
    public async Task JoinsAnotherUsersRoom()
    {
        var (owner, guest) = await LoginTwo();
        var created = await owner.CreateRoom("", "Battle", "");

        // The guest joins by the room id taken from the owner's create reply.
        var joined = await guest.JoinRoom("Battle", created.Data.RoomId, "");

        Assert.Equal(ResultCodeJoinRoom.SUCCESS, joined.ErrorCode);
        Assert.Equal(created.Data.RoomId, guest.RoomId);
    }

    [Fact]
    public async Task NamedRoomIsCreatedOnceThenJoined()
    {
        var (first, second) = await LoginTwo();
        var name = $"lobby{first.UserId}";

        // NamedRoom creates the room when no room has that name yet and joins it otherwise;
        // Created tells which of the two happened.
        var created = await first.NamedRoom("Lobby", name, false);
        var joined = await second.NamedRoom("Lobby", name, false);

        Assert.True(created.Data.Created);
        Assert.False(joined.Data.Created);
        Assert.Equal((name, first.RoomId), (joined.Data.RoomName, second.RoomId));
    }

    [Fact]
    public async Task MatchRoomCreatesARoomThenMatchesIt()
    {
        var (first, second) = await LoginTwo();
        var group = $"group{first.UserId}";

        // The first call, with true as its first argument, ends with Created set; the second call,
        // passing false, is matched into that same room.
        var created = await first.MatchRoom(true, false, "Battle", group, "");
        var matched = await second.MatchRoom(false, false, "Battle", group, "");

        Assert.True(created.Data.Created);
        Assert.Equal(ResultCodeMatchRoom.SUCCESS, matched.ErrorCode);
        Assert.False(matched.Data.Created);
        Assert.Equal(first.RoomId, second.RoomId);
    }

    [Fact]
    public async Task UserMatchPutsTwoWaitingUsersInOneRoom()
    {
        var (first, second) = await LoginTwo();
        var done = new TaskCompletionSource<MatchResult>();
        // The second user's event is the one awaited, because its MatchUserStart completes the
        // match.
        second.OnMatchUserDone += (_, _, result) => done.TrySetResult(result);
        var group = $"match{first.UserId}";

        var started = await first.MatchUserStart("Battle", group);
        Assert.Equal(ResultCodeMatchUserStart.MATCH_USER_START_SUCCESS, started.ErrorCode);
        // A user waiting alone reports a match in progress.
        Assert.True(first.IsUserMatchInProgress);
        await second.MatchUserStart("Battle", group);
        // With two users waiting in one group, the server creates a room, puts both in it, and
        // clears both in-progress flags.
        var result = await Wait(done);

        Assert.True(result.Created);
        Assert.Equal((result.RoomId, result.RoomId), (first.RoomId, second.RoomId));
        Assert.False(first.IsUserMatchInProgress || second.IsUserMatchInProgress);
    }

    [Fact]
    public async Task UserMatchTimesOutForOneLeftWaiting()
    {
        var user = await Login(await Connect());
        var timedOut = new TaskCompletionSource<bool>();
        // The flag is read inside the handler, so the test checks that it was already cleared when
        // the timeout event fired.
        user.OnMatchUserTimeout += u => timedOut.TrySetResult(u.IsUserMatchInProgress);

        // No other user joins this group, so the match can only time out.
        await user.MatchUserStart("Battle", $"alone{user.UserId}");

        Assert.False(await Wait(timedOut));
    }

    [Fact]
    public async Task UserMatchIsCancelled()
    {
        var user = await Login(await Connect());
        await user.MatchUserStart("Battle", $"cancel{user.UserId}");

        // MatchUserCancel returns the result code itself rather than a result with data.
        Assert.Equal(ResultCodeMatchUserCancel.MATCH_USER_CANCEL_SUCCESS, await user.MatchUserCancel("Battle"));
        Assert.False(user.IsUserMatchInProgress);
    }

    [Fact]
    public async Task PartyMatchStartAndCancelReachTheOtherMember()
    {
        var (leader, member) = await LoginTwo();
        // Both users end up in the same Party room, which party matching below works from.
        await leader.NamedRoom("Party", $"party{leader.UserId}", true);
        await member.NamedRoom("Party", $"party{leader.UserId}", true);
        var started = new TaskCompletionSource<ResultCodeMatchPartyStart>();
        var cancelled = new TaskCompletionSource<ResultCodeMatchPartyCancel>();
        // The member never calls start or cancel itself, so these events show that the leader's
        // calls reach it.
        member.OnMatchPartyStart += (_, code, _) => started.TrySetResult(code);
        member.OnMatchPartyCancel += (_, code) => cancelled.TrySetResult(code);

        var start = await leader.MatchPartyStart("Battle", "");

        Assert.Equal(ResultCodeMatchPartyStart.MATCH_PARTY_START_SUCCESS, start.ErrorCode);
        Assert.Equal(ResultCodeMatchPartyStart.MATCH_PARTY_START_SUCCESS, await Wait(started));
        // While the party match runs, both members report it in progress.
        Assert.True(leader.IsPartyMatchInProgress && member.IsPartyMatchInProgress);

        Assert.Equal(ResultCodeMatchPartyCancel.MATCH_PARTY_CANCEL_SUCCESS, await leader.MatchPartyCancel("Battle"));
        Assert.Equal(ResultCodeMatchPartyCancel.MATCH_PARTY_CANCEL_SUCCESS, await Wait(cancelled));
        Assert.False(leader.IsPartyMatchInProgress || member.IsPartyMatchInProgress);
    }

    [Fact]
    public async Task PartyMatchTimesOutForOneLeftWaitingAndPutsTwoWaitingPartiesInOneRoom()
    {
        var (leader, member) = await LoginTwo();
        // A third user on its own connector, matching alone.
        var other = await Login(await Connect());
        var group = $"parties{leader.UserId}";
        await leader.NamedRoom("Party", group, true);
        await member.NamedRoom("Party", group, true);
        var timedOut = new TaskCompletionSource<bool>();
        var done = new TaskCompletionSource<MatchResult>();
        var otherDone = new TaskCompletionSource<MatchResult>();
        // The flag is read inside the handler, so it must already be cleared when the timeout
        // fires.
        other.OnMatchUserTimeout += u => timedOut.TrySetResult(u.IsPartyMatchInProgress);
        member.OnMatchUserDone += (_, _, result) => done.TrySetResult(result);
        other.OnMatchUserDone += (_, _, result) => otherDone.TrySetResult(result);

        // With nobody else waiting in the group, this first party start by other times out.
        await other.MatchPartyStart("Battle", group);
        Assert.False(await Wait(timedOut));
        await leader.MatchPartyStart("Battle", group);
        // Now the leader's party is waiting, so other's second start matches it with them into one
        // room.
        await other.MatchPartyStart("Battle", group);
        var result = await Wait(done);
        // Both done events are awaited so that every user's RoomId is set before the check.
        await Wait(otherDone);

        Assert.Equal((result.RoomId, result.RoomId, result.RoomId), (leader.RoomId, member.RoomId, other.RoomId));
        Assert.False(leader.IsPartyMatchInProgress || member.IsPartyMatchInProgress || other.IsPartyMatchInProgress);
    }

    [Fact]
    public async Task MovesChannel()
    {
        var user = await Login(await Connect());

        // The helper's login placed the user in channel 1, and moving to channel 2 updates both
        // the reply and ChannelId.
        var moved = await user.MoveChannel("2");

        Assert.Equal(ResultCodeMoveChannel.MOVE_CHANNEL_SUCCESS, moved.ErrorCode);
        Assert.Equal(("2", "2"), (moved.Data.ChannelId, user.ChannelId));
    }

    [Fact]
    public async Task SnapshotCarriesItsPayload()
    {
        var user = await Login(await Connect());

        // The payload sent with the snapshot comes back as the reply's data.
        var snapshot = await user.SnapShot(new Payload(new StringValue { Value = "state" }));

        Assert.Equal(ResultCodeSnapshot.SNAPSHOT_SUCCESS, snapshot.ErrorCode);
        Assert.Equal("state", snapshot.Data.GetProtoBuffer<StringValue>().Value);
    }

    [Fact]
    public async Task ConnectorAppMessagesReachRequestAndCallbacks()
    {
        var connector = await Connect();
        var received = new TaskCompletionSource<string>();
        var custom = new TaskCompletionSource<byte[]>();
        // A connector-level callback for StringValue messages that arrive outside a request.
        connector.SetMessageCallback<StringValue>((_, _, message) => received.TrySetResult(message.Value));
        // Custom packets reach the callback registered for their id, 7 here.
        connector.SetCustomPacketCallback(7, (_, _, packet) => custom.TrySetResult(packet.ToByteString().ToByteArray()));

        // The server answers the request with the same string.
        var reply = await connector.Request<StringValue>(new StringValue { Value = "request" });
        // Send is one-way and returns nothing, so the server's echoes are seen only through the
        // callbacks set above.
        connector.Send(new StringValue { Value = "one-way" });
        connector.Send(Packet.MakeCustomPacket(7, new byte[] { 1, 2, 3 }));

        Assert.Equal((ResultCode.SUCCESS, "request"), (reply.ErrorCode, reply.Data.Value));
        Assert.Equal("one-way", await Wait(received));
        Assert.Equal(new byte[] { 1, 2, 3 }, await Wait(custom));
    }

    [Fact]
    public async Task UserAppMessagesReachRequestAndCallback()
    {
        var user = await Login(await Connect());
        var received = new TaskCompletionSource<StringValue>();
        // A user-level message callback, separate from the connector's.
        user.SetMessageCallback(Into(received));

        var reply = await user.RequestUser<StringValue>(new StringValue { Value = "request" });
        user.SendUser(new StringValue { Value = "one-way" });

        Assert.Equal((ResultCode.SUCCESS, "request"), (reply.ErrorCode, reply.Data.Value));
        Assert.Equal("one-way", (await Wait(received)).Value);
    }

    [Fact]
    public async Task CompressedMessageCrossesBothWays()
    {
        var connector = await Connect();
        // 3000 characters sent with PacketOption.Compress; the echoed reply must decode to exactly
        // the same text.
        var text = new string('z', 3000);

        var reply = await connector.Request<StringValue>(
            Packet.MakePacket(new StringValue { Value = text }, PacketOption.Compress));

        Assert.Equal(text, reply.Data.Value);
    }

    [Theory]
    [InlineData("notice hello", "notice hello")]
    [InlineData("kickout bye", "kickout bye")]
    [InlineData("forcelogout", "forcelogout False")]
    [InlineData("forceleaveroom", "forceleaveroom False")]
    [InlineData("movechannel 2", "movechannel 2")]
    public async Task ServerPushRaisesItsEvent(string command, string expected)
    {
        var user = await Login(await Connect());
        // forceleaveroom needs a room to leave, so one is created first.
        if (command == "forceleaveroom")
        {
            await user.CreateRoom("", "Battle", "");
        }

        // All five handlers share one TaskCompletionSource and only the first event sets it, so an
        // unexpected event shows up as a wrong string.
        var raised = new TaskCompletionSource<string>();
        user.OnNotice += (_, text) => raised.TrySetResult($"notice {text}");
        user.OnAdminKickout += (_, text) => raised.TrySetResult($"kickout {text}");
        // These flags are read inside the handlers, so False shows the user's state was already
        // updated when the event fired.
        user.OnForceLogout += (u, _) => raised.TrySetResult($"forcelogout {u.IsLoggedIn}");
        user.OnForceLeaveRoom += (u, _, _) => raised.TrySetResult($"forceleaveroom {u.IsJoinedRoom}");
        user.OnMoveChannel += (u, _) => raised.TrySetResult($"movechannel {u.ChannelId}");

        // Server.Command makes the server push the named message to this user.
        Server.Command(command);

        Assert.Equal(expected, await Wait(raised));
    }

    [Fact]
    public async Task SessionCloseEndsOneUserThenTheConnection()
    {
        var connector = await Connect();
        // Two users on one connection, with sub ids 1 and 2.
        var first = await Login(connector, 1);
        await Login(connector, 2);
        var closed = new TaskCompletionSource<ResultCodeSessionClose>();
        var disconnected = new TaskCompletionSource<ResultCodeDisconnect>();
        first.OnSessionClose += (_, code, _) => closed.TrySetResult(code);
        connector.OnDisconnect += (code, _) => disconnected.TrySetResult(code);

        // closesession should raise both OnSessionClose on the first user and OnDisconnect on the
        // connector, each with its own BASE_USER code.
        Server.Command("closesession");

        Assert.Equal(ResultCodeSessionClose.SESSION_CLOSE_BASE_USER, await Wait(closed));
        Assert.Equal(ResultCodeDisconnect.FORCE_CLOSE_BASE_USER, await Wait(disconnected));
        Assert.False(connector.IsConnected);
    }

    [Fact]
    public async Task ConnectionCloseDisconnects()
    {
        var connector = await Connect();
        var disconnected = new TaskCompletionSource<ResultCodeDisconnect>();
        connector.OnDisconnect += (code, _) => disconnected.TrySetResult(code);

        // Closing the connection itself gives a different code, FORCE_CLOSE_BASE_CONNECTION.
        Server.Command("closeconnection");

        Assert.Equal(ResultCodeDisconnect.FORCE_CLOSE_BASE_CONNECTION, await Wait(disconnected));
        Assert.False(connector.IsConnected);
    }

    [Fact]
    public async Task ClientStateCheckIsAnsweredUnlessPaused()
    {
        var connector = await Connect();
        var user = await Login(connector);
        var answer = $"ClientStateOK from user {user.UserId}";

        // While paused, the connector leaves the server's client state check unanswered.
        connector.PauseClientStateCheck(60);
        // The round trips before and after the command run on the same connection, so the check
        // and any answer have passed before the log is searched.
        await connector.GetChannelList("Game");
        Server.Command("clientstatecheck");
        await connector.GetChannelList("Game");
        // Fixture.Log collects the server's log, which gets this line once an answer arrives.
        Assert.DoesNotContain(answer, Fixture.Log);

        connector.ResumeClientStateCheck();
        await connector.GetChannelList("Game");
        Server.Command("clientstatecheck");
        // The answer comes asynchronously, so the log is polled up to 100 times, 50 ms apart,
        // about 5 seconds in all.
        for (var i = 0; i < 100 && !Fixture.Log.Contains(answer); i++)
        {
            await Task.Delay(50);
        }

        Assert.Contains(answer, Fixture.Log);
    }

    [Fact]
    public async Task DisconnectDropsTheConnectionAndItsUsers()
    {
        var connector = await Connect();
        var user = await Login(connector);

        // Disconnect clears every flag, including the login of a user made on this connector.
        await connector.Disconnect();

        Assert.False(connector.IsConnected || connector.IsAuthenticated || user.IsLoggedIn);
    }
}
