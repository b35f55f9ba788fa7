/*
 * Exercises the connector's user-facing jobs against the in-process SingleServer. Each test sets a
 * server handler, starts a request and compares the text its callback writes to result.
 * SingleServerSession gives each test a new connector bound to the static SingleServer, and Join
 * connects, authenticates and logs in user 1 of service Sample. Because SingleServer is shared,
 * the session tests sit in one collection with parallel runs off, and Dispose restores settings a
 * test may change.
 */
using System.Text;
using GameAnvil.Connection;
using GameAnvil.Defines;
using GameAnvil.User;
using GameAnvil.User.Interface;

namespace GameAnvil.Tests;

/// <summary>
/// Every class naming this collection runs one test at a time, because they all drive one static
/// server.
/// </summary>
[CollectionDefinition(nameof(SingleServer), DisableParallelization = true)]
public class SingleServerCollection { }

/// <summary>
/// A fresh connector on SingleServer, joined as the example joins it; one thread updates both.
/// </summary>
[Collection(nameof(SingleServer))]
public abstract class SingleServerSession : IDisposable
{
    protected readonly Connector connector = new Connector();
    protected readonly ConnectionAgent conn;
    protected UserAgent user;
    protected string result;

    protected SingleServerSession()
    {
        connector.SetLogLevel(Internal.LogLevel.Error);
        connector.config.pingInterval = 0;
        conn = connector.GetConnectionAgent();
        SingleServer.Initialize(connector);
        SingleServer.Clear();
        SingleServer.AddServiceId("Sample", 1);
    }

    /// <summary>
    /// Connects, authenticates and logs in user 1 of "Sample"; returns each step's result.
    /// </summary>
    protected string[] Join()
    {
        // User ids come out as 1000 + subId, so user 1 logs in as 1001.
        SingleServer.SetOnLogin((req, res) => { res.userId = 1000 + req.subId; return ResultCodeLogin.LOGIN_SUCCESS; });
        // SingleServer.Connect takes no callback, so the connect result arrives through this
        // listener. The listener stays on conn for the rest of the test.
        conn.onConnectListeners += (agent, code) => result = code.ToString();
        string connect = Run(() => SingleServer.Connect());
        string auth = Run(() => conn.Authenticate("device", "account", "pw", (agent, code, users, message, payload) => result = code.ToString()));
        // The user agent is created only after authentication. Login's channel ch-1 becomes the
        // agent's channel, which the MoveChannel test compares against.
        user = connector.CreateUserAgent("Sample", 1);
        return new[] { connect, auth, Run(() => user.Login("Player", "ch-1", null, (agent, code, info) => result = code + " " + info.UserId + " " + info.ChannelId)) };
    }

    /// <summary>
    /// Starts a job and updates server and connector until a callback sets result or time runs out.
    /// </summary>
    protected string Run(Action start, double seconds = 2)
    {
        // Clearing result first keeps a previous step's answer from ending this wait. A callback
        // that appends with += starts from null, which concatenates as an empty string.
        result = null;
        start();
        DateTime end = DateTime.UtcNow.AddSeconds(seconds);
        while (result == null && DateTime.UtcNow < end)
        {
            // Both sides run on this one thread, so neither makes progress unless Run or another
            // loop calls its Update.
            SingleServer.Update();
            connector.Update();
            Thread.Sleep(1);
        }
        // Null means no callback set result before the deadline; the tests that expect silence
        // assert on that.
        return result;
    }

    /// <summary>
    /// Sends the text as UTF-8 bytes under a custom message id; the overload below reads such a
    /// body back.
    /// </summary>
    protected static Packet Text(int customMsgId, string text) => Packet.CreateWithCustomMsg(customMsgId, Encoding.UTF8.GetBytes(text));

    protected static string Text(Packet packet) => Encoding.UTF8.GetString(packet.GetBytes());

    public void Dispose()
    {
        // Delay and auto-auth are reset here explicitly, so the next test on the same static
        // server does not inherit them.
        SingleServer.Close();
        SingleServer.SetDelay(0);
        SingleServer.SetAutoAuth(false);
    }
}

public class SingleServerJobsTests : SingleServerSession
{
    private readonly string[] joined;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test here starts from a fresh join.
    /// </summary>
    public SingleServerJobsTests() => joined = Join();

    [Fact]
    public void ConnectAuthenticateLogin() => Assert.Equal(new[] { "CONNECT_SUCCESS", "AUTH_SUCCESS", "LOGIN_SUCCESS 1001 ch-1" }, joined);

    [Fact]
    public void ChannelQueries()
    {
        // Each handler echoes part of the request. The channel list gets ch- plus the service id
        // (1 for Sample). The count info reports 3 users and 1 room for the channel asked about.
        // The channel info carries the channel id under custom id 3.
        SingleServer.SetOnGetChannelList((req, res) => { res.channelList.Add("ch-" + req.serviceId); return ResultCodeChannelList.CHANNEL_LIST_SUCCESS; });
        SingleServer.SetOnGetChannelCountInfo((req, res) => { res.channelCountInfo = new ChannelCountInfo(req.channelId, 3, 1); return ResultCodeChannelCountInfo.CHANNEL_COUNT_INFO_SUCCESS; });
        SingleServer.SetOnGetChannelInfo((req, res) => { res.channelInfo.Add(Text(3, req.channelId)); return ResultCodeChannelInfo.CHANNEL_INFO_SUCCESS; });

        Assert.Equal("CHANNEL_LIST_SUCCESS ch-1", Run(() => conn.GetChannelList("Sample", (a, code, list) => result = code + " " + string.Join(",", list))));
        Assert.Equal("ch-2 3 1", Run(() => conn.GetChannelCountInfo("Sample", "ch-2", (a, code, info) => result = info.GetChannelId() + " " + info.GetUserCount() + " " + info.GetRoomCount())));
        Assert.Equal("ch-3", Run(() => user.GetChannelInfo("Sample", "ch-3", (a, code, info) => result = Text(info.GetPacket(3)))));
    }

    [Fact]
    public void CreateJoinLeaveRoom()
    {
        SingleServer.SetOnCreateRoom((req, res) => { res.roomId = 5; return ResultCodeCreateRoom.CREATE_ROOM_SUCCESS; });
        SingleServer.SetOnJoinRoom((req, res) => { res.roomName = "Room" + req.roomId; return ResultCodeJoinRoom.JOIN_ROOM_SUCCESS; });
        SingleServer.SetOnLeaveRoom((req, res) => { res.roomId = 8; return ResultCodeLeaveRoom.LEAVE_ROOM_SUCCESS; });

        // The server sets only roomId, yet the callback's name is Lobby, the name the client sent.
        Assert.Equal("CREATE_ROOM_SUCCESS 5 Lobby", Run(() => user.CreateRoom("Lobby", "Battle", (a, code, id, name, p) => result = code + " " + id + " " + name)));
        // The callback reports room id 8 from the leave answer, and afterwards the agent is no
        // longer in a room.
        Assert.Equal("LEAVE_ROOM_SUCCESS 8 False", Run(() => user.LeaveRoom((a, code, force, id, p) => result = code + " " + id + " " + a.IsJoinedRoom())));
        Assert.Equal("JOIN_ROOM_SUCCESS 8 Room8 True", Run(() => user.JoinRoom("Battle", 8, null, (a, code, id, name, p) => result = code + " " + id + " " + name + " " + a.IsJoinedRoom())));
    }

    [Fact]
    public void NamedAndMatchedRoom()
    {
        SingleServer.SetOnNamedRoom((req, res) => { res.roomId = 7; res.created = req.party; return ResultCodeNamedRoom.NAMED_ROOM_SUCCESS; });
        SingleServer.SetOnMatchRoom((req, res) => { res.roomId = 9; res.roomName = req.roomType; res.created = req.create; return ResultCodeMatchRoom.MATCH_ROOM_SUCCESS; });

        // The handler copies the request's party flag (true) into created, and the name Arena
        // comes back from the request, since the handler sets no name.
        Assert.Equal("NAMED_ROOM_SUCCESS 7 Arena True", Run(() => user.NamedRoom("Battle", "Arena", true, null, (a, code, id, name, created, p) => result = code + " " + id + " " + name + " " + created)));
        // The match handler copies roomType into roomName and create into created, so Battle and
        // True come back.
        Assert.Equal("MATCH_ROOM_SUCCESS 9 Battle True", Run(() => user.MatchRoom("Battle", "", true, (a, code, raw, id, name, created, p) => result = code + " " + id + " " + name + " " + created)));
    }

    [Fact]
    public void SnapshotReturnsPayload()
    {
        SingleServer.SetOnSnapshot((req, res) => { res.payload.Add(Text(3, Text(req.payload.GetPacket(3)) + "!")); return ResultCodeSnapshot.SNAPSHOT_SUCCESS; });

        // The server reads the text under custom id 3 and answers hp with hp!.
        Assert.Equal("SNAPSHOT_SUCCESS hp!", Run(() => user.Snapshot(new Payload().Add(Text(3, "hp")), (a, code, p) => result = code + " " + Text(p.GetPacket(3)))));
    }

    [Theory]
    [InlineData(ResultCodeMoveChannel.MOVE_CHANNEL_SUCCESS, "ch-2")]
    [InlineData(ResultCodeMoveChannel.MOVE_CHANNEL_FAIL_CONTENT, "ch-1")]
    public void MoveChannelStoresTheNewChannelOnlyOnSuccess(ResultCodeMoveChannel answer, string stored)
    {
        // Both cases answer with a code only. The callback's channelId is the requested ch-2
        // either way, while GetChannelId changes only on success.
        SingleServer.SetOnMoveChannel((req, res) => answer);

        Assert.Equal(answer + " ch-2 " + stored, Run(() => user.MoveChannel("ch-2", null, (a, code, force, channelId, p) => result = code + " " + channelId + " " + a.GetChannelId())));
    }

    [Fact]
    public void UserMatchingEndsByDoneTimeoutOrCancel()
    {
        SingleServer.SetOnMatchUserStart((req, res) => ResultCodeMatchUserStart.MATCH_USER_START_SUCCESS);
        SingleServer.SetOnMatchUserCancel((req, res) => ResultCodeMatchUserCancel.MATCH_USER_CANCEL_SUCCESS);
        // These listeners are added with +=, so they stay in place for all three rounds below.
        user.onMatchUserDoneListeners += (a, code, created, id, p) => result = code + " " + created + " " + id + " " + a.IsJoinedRoom();
        user.onMatchUserTimeoutListeners += a => result = "timeout " + a.IsUserMatchInProgress();
        DelUserOnMatchUserStart start = (a, code, p) => result = code + " " + a.IsUserMatchInProgress();

        Assert.Equal("MATCH_USER_START_SUCCESS True", Run(() => user.MatchUserStart("Battle", "", start)));
        // A done message with created true and room 40 also leaves the agent in a room.
        Assert.Equal("MATCH_USER_DONE_SUCCESS True 40 True", Run(() => SingleServer.SendMatchUserDone(true, ResultCodeMatchUserDone.MATCH_USER_DONE_SUCCESS, 40, new Payload())));
        // This only reopens a match for the timeout round; the start callback ends Run, and its
        // text is not checked.
        Run(() => user.MatchUserStart("Battle", "", start));
        // A timeout ends the match in progress.
        Assert.Equal("timeout False", Run(() => SingleServer.SendMatchUserTimeout()));
        // This reopens a match once more, this time to be cancelled.
        Run(() => user.MatchUserStart("Battle", "", start));
        Assert.Equal("MATCH_USER_CANCEL_SUCCESS False", Run(() => user.MatchUserCancel("Battle", (a, code) => result = code + " " + a.IsUserMatchInProgress())));
    }

    [Fact]
    public void PartyMatchingStartsAndCancels()
    {
        SingleServer.SetOnMatchPartyStart((req, res) => ResultCodeMatchPartyStart.MATCH_PARTY_START_SUCCESS);
        SingleServer.SetOnMatchPartyCancel((req, res) => ResultCodeMatchPartyCancel.MATCH_PARTY_CANCEL_SUCCESS);

        Assert.Equal("MATCH_PARTY_START_SUCCESS True", Run(() => user.MatchPartyStart("Battle", "", null, (a, code, p) => result = code + " " + a.IsPartyMatchInProgress())));
        Assert.Equal("MATCH_PARTY_CANCEL_SUCCESS False", Run(() => user.MatchPartyCancel("Battle", (a, code) => result = code + " " + a.IsPartyMatchInProgress())));
    }

    [Fact]
    public void ARefusedSecondStartLeavesTheRunningMatchInProgress()
    {
        // The counters make the first start of each kind succeed and every later one fail.
        int users = 0, parties = 0;
        SingleServer.SetOnMatchUserStart((req, res) => users++ == 0 ? ResultCodeMatchUserStart.MATCH_USER_START_SUCCESS : ResultCodeMatchUserStart.MATCH_USER_START_FAIL_CONTENT);
        SingleServer.SetOnMatchUserCancel((req, res) => ResultCodeMatchUserCancel.MATCH_USER_CANCEL_SUCCESS);
        SingleServer.SetOnMatchPartyStart((req, res) => parties++ == 0 ? ResultCodeMatchPartyStart.MATCH_PARTY_START_SUCCESS : ResultCodeMatchPartyStart.MATCH_PARTY_START_FAIL_CONTENT);

        // The first start has no callback, so Run ends on the refused second one. The match begun
        // by the first start is still reported as in progress.
        Assert.Equal("MATCH_USER_START_FAIL_CONTENT True", Run(() => { user.MatchUserStart("Battle", ""); user.MatchUserStart("Battle", "", (a, code, p) => result = code + " " + a.IsUserMatchInProgress()); }));
        // Ends the running user match before the party half; its result is not checked.
        Run(() => user.MatchUserCancel("Battle", (a, code) => result = code.ToString()));
        Assert.Equal("MATCH_PARTY_START_FAIL_CONTENT True", Run(() => { user.MatchPartyStart("Battle", "", null); user.MatchPartyStart("Battle", "", null, (a, code, p) => result = code + " " + a.IsPartyMatchInProgress()); }));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CustomMessageIsEchoed(bool compress)
    {
        // The echo answers custom id 1 on id 2 with the text upper-cased.
        SingleServer.SetEcho(1, 2, (rcv, snd) => { snd.setData(Encoding.UTF8.GetBytes(Text(rcv).ToUpperInvariant())); return true; });
        user.AddListener(2, (UserAgent a, ResultCode code, Packet p) => result = Text(p));
        Packet packet = Text(1, new string('a', 300));
        // 300 repeated letters do shrink, so in the true case the packet really goes out
        // compressed.
        Assert.Equal(compress, (compress ? packet.Compress() : packet).IsCompress());

        Assert.Equal(new string('A', 300), Run(() => user.Send(packet)));
    }

    [Fact]
    public void NoticeReachesTheUser()
    {
        user.onNoticeListeners += (a, message) => result = message;

        Assert.Equal("maintenance", Run(() => SingleServer.SendNotice("maintenance")));
    }

    [Fact]
    public void NoticeReachesTheUserAfterAPing()
    {
        user.onNoticeListeners += (a, message) => result = message;
        // Nothing sets result here, so Run just drives both sides for 0.2 s with pingInterval 1
        // before the notice is sent.
        Run(() => connector.config.pingInterval = 1, 0.2);

        Assert.Equal("maintenance", Run(() => SingleServer.SendNotice("maintenance")));
    }

    [Fact]
    public void LogoutAndDisconnect()
    {
        SingleServer.SetOnLogout((req, res) => { res.payload.Add(Text(3, "bye")); return ResultCodeLogout.LOGOUT_SUCCESS; });

        // The server's bye comes back under custom id 3, and after logout the agent reports that
        // it is not logged in.
        Assert.Equal("LOGOUT_SUCCESS bye False", Run(() => user.Logout((a, code, force, p) => result = code + " " + Text(p.GetPacket(3)) + " " + a.IsLoggedIn())));
        // By the time the disconnect callback runs, the connector no longer reports a connection.
        Assert.Equal("SOCKET_DISCONNECT False", Run(() => conn.Disconnect((a, code) => result = code + " " + connector.IsConnected())));
    }
}
