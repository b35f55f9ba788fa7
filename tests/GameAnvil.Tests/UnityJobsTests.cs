using Xunit;
using System.Reflection;
using GameAnvil.Defines;
using UnityEngine;
using Protocol = Com.Privilix.Gameanvil.Protocol;

namespace GameAnvil.Tests;

/// <summary>
/// Each job of the Unity part (GameAnvil.Unity) on the engine stand-in, as a scene runs it: the test drives the
/// frames and its scenario runs on the engine's main thread, against the stand-in game server. The
/// other room member is a plain GameAnvilUser.
/// </summary>
[Collection(nameof(ProtocolState))]
public class UnityJobsTests : GameServerSession, IDisposable
{
    /// <summary>
    /// Captured at construction so Dispose can put back the thread's own context after the engine
    /// loop has run.
    /// </summary>
    private readonly SynchronizationContext previous = SynchronizationContext.Current;
    /// <summary>
    /// Records every state the manager reports, in order, for the login sequence test.
    /// </summary>
    private readonly List<GameAnvilManager.LoginState> states = new();
    private readonly GameAnvilManager manager;
    private readonly SyncController sync;

    /// <summary>
    /// Prefabs are registered once per class. Instantiate and remote creates look them up by name.
    /// </summary>
    static UnityJobsTests()
    {
        // AnimatorSync before TransformSync: both queue data for the object in one frame.
        Resources.RegisterPrefab("Player", typeof(Sync), typeof(Animator), typeof(AnimatorSync), typeof(TransformSync))
            .GetComponent<Animator>().AddParameter("Speed", AnimatorControllerParameterType.Float);
        // Ball uses the 3D Rigidbody sync and Disc the 2D one; RigidbodySyncCarriesTheBody runs
        // the same steps on each.
        Resources.RegisterPrefab("Ball", typeof(Sync), typeof(TransformSync), typeof(RigidbodySync));
        Resources.RegisterPrefab("Disc", typeof(Sync), typeof(TransformSync), typeof(Rigidbody2DSync));
    }

    public UnityJobsTests(GameServerFixture fixture) : base(fixture)
    {
        // xUnit builds a new instance for each test, so each test gets its own manager and
        // account.
        manager = new GameObject("GameAnvilManager").AddComponent<GameAnvilManager>();
        manager.port = Server.Port;
        manager.accountId = NewAccount();
        manager.serviceName = "Game";
        manager.userType = "Player";
        manager.channelId = "1";
        // Only errors are logged, to keep test output short.
        manager.threshold = LogLevel.Error;
        manager.onStateChange.AddListener((_, state) => states.Add(state));
        sync = new GameObject("SyncController").AddComponent<SyncController>();
        sync.useSynchronizeLog = false;
    }

    /// <summary>
    /// Takes one frame before the scenario starts, then steps frames until its task completes. If
    /// the limit passes, the test fails with "scenario timed out". GetResult then rethrows on the
    /// test thread any exception the scenario raised.
    /// </summary>
    private void Play(Func<Task> scenario)
    {
        EngineLoop.Frame();
        var run = scenario();
        Assert.True(EngineLoop.RunUntil(() => run.IsCompleted, 20), "scenario timed out");
        run.GetAwaiter().GetResult();
    }

    /// <summary>
    /// Polls every 10 ms. After about 500 failed checks, roughly five seconds, it throws
    /// TimeoutException.
    /// </summary>
    private static async Task Until(Func<bool> condition)
    {
        for (var i = 0; !condition(); i++)
        {
            if (i > 500) throw new TimeoutException();
            await Task.Delay(10);
        }
    }

    private async Task Login()
    {
        // A null fail reason means the login succeeded.
        Assert.Null((await manager.Login()).loginFailReasonCode);
    }

    /// <summary>This client creates a room (sync key 1) and a plain user joins it (sync key 2).</summary>
    private async Task<GameAnvilUser> EnterWithPeer()
    {
        await Login();
        var room = await manager.UserController.CreateRoom("", "PLAY", "");
        var peer = await Login(await Connect());
        Assert.Equal(ResultCodeJoinRoom.SUCCESS, (await peer.JoinRoom("PLAY", room.Data.RoomId, "")).ErrorCode);
        // Joining finishes before the room sync key reaches SyncStorage, so the test waits for the
        // key.
        await Until(() => SyncStorage.MySyncKey == 1);
        return peer;
    }

    /// <summary>
    /// The peer's callback fills the list as messages arrive, and callers poll it with Until.
    /// </summary>
    private static List<T> Collect<T>(GameAnvilUser peer) where T : class, Google.Protobuf.IMessage<T>, new()
    {
        var received = new List<T>();
        peer.SetMessageCallback<T>((_, _, message) =>
        {
            received.Add(message);
            return Task.CompletedTask;
        });
        return received;
    }

    /// <summary>
    /// Only the position is set. W = 1 and unit scale give no rotation and normal size.
    /// </summary>
    private static Protocol.Transform At(float x, float y = 0f) =>
        new() { PositionX = x, PositionY = y, QuaternionW = 1f, ScaleX = 1f, ScaleY = 1f, ScaleZ = 1f };

    /// <summary>
    /// Built the same way as this client's first object id, (1L &lt;&lt; 32) + 1 under sync key 1,
    /// so this is the peer's first object under sync key 2.
    /// </summary>
    private const long PeerObject = (2L << 32) + 1;

    private static async Task<GameObject> PeerCreates(GameAnvilUser peer, string prefab)
    {
        // The peer creates its object at x = 5 by sending CreateSync straight to the room.
        peer.SendUser(new Protocol.CreateSync { SyncId = PeerObject, PrefabName = prefab, Transform = At(5f) });
        await Until(() => SyncStorage.getSyncGameObjectById(PeerObject) != null);
        return SyncStorage.getSyncGameObjectById(PeerObject).gameObject;
    }

    [Fact]
    public void LoginRunsThroughItsStatesAndEvents()
    {
        GameAnvilUserController created = null;
        GameAnvil.Defines.LoginResult loggedIn = null;
        manager.onUserCreatedSuccess.AddListener(controller => created = controller);
        manager.onUserLoggedInSuccess.AddListener(result => loggedIn = result);
        GameAnvilManager.LoginResult login = null, again = null;

        Play(async () =>
        {
            login = await manager.Login();
            again = await manager.Login();
        });

        Assert.Null(login.loginFailReasonCode);
        Assert.Equal(new[]
        {
            GameAnvilManager.LoginState.CONNECT_IN_PROGRESS, GameAnvilManager.LoginState.CONNECT_COMPLETE,
            GameAnvilManager.LoginState.AUTHENTICATE_IN_PROGRESS, GameAnvilManager.LoginState.AUTHENTICATE_COMPLETE,
            GameAnvilManager.LoginState.LOGIN_IN_PROGRESS, GameAnvilManager.LoginState.LOGIN_COMPLETE
        }, states);
        // The controller returned by Login, the manager's own controller, and the one given to
        // onUserCreatedSuccess are all one instance.
        Assert.Same(manager.UserController, login.UserController);
        Assert.Same(created, login.UserController);
        Assert.Equal(login.loginResult.Value.Data.UserId, loggedIn.UserId);
        // A second login while logged in gives a reason instead of repeating the states, so the
        // six recorded states are all there is.
        Assert.Equal(GameAnvilManager.LoginFailReason.START_FAIL_ALREADY_LOGGED_IN, again.loginFailReasonCode);
    }

    [Fact]
    public void FailedAuthenticationDisconnectsAndGivesTheReason()
    {
        // An empty account id makes authentication fail after the connect step.
        manager.accountId = "";
        GameAnvilManager.LoginResult login = null;

        Play(async () => login = await manager.Login());

        Assert.Equal(GameAnvilManager.LoginFailReason.AUTH_FAIL_INVALID_ACCOUNT_ID, login.loginFailReasonCode);
        // After a failed authentication the manager disconnects and drops both controllers, so a
        // retry starts from scratch.
        Assert.Equal(GameAnvilManager.LoginState.NOT_CONNECTED, manager.State);
        Assert.Null(manager.ConnectorController);
        Assert.Null(manager.UserController);
    }

    [Fact]
    public void LogoutEndsTheSessionAndClearsItsObjects()
    {
        GameObject player = null;
        GameAnvilManager.LogoutResult logout = null, again = null;

        Play(async () =>
        {
            await Login();
            await manager.UserController.CreateRoom("", "PLAY", "");
            player = sync.Instantiate("Player", Vector3.zero, Quaternion.identity);
            // The object is registered asynchronously, so the test waits until it is in storage
            // before logging out.
            await Until(() => SyncStorage.syncGOs.Count == 1);
            logout = await manager.Logout();
            again = await manager.Logout();
            // Gives the following frames time to destroy the room's objects.
            await Task.Delay(50);
        });

        Assert.Equal(ResultCodeLogout.LOGOUT_SUCCESS, logout.logoutResult.Value.ErrorCode);
        Assert.Null(logout.logoutFailReasonCode);
        Assert.Equal(GameAnvilManager.LogoutFailReason.START_FAIL_NOT_LOGGED_IN, again.logoutFailReasonCode);
        Assert.Equal(GameAnvilManager.LoginState.NOT_CONNECTED, manager.State);
        Assert.Null(manager.ConnectorController);
        // Uses == and not Assert.Null, so an object the engine has destroyed counts as null.
        Assert.True(player == null);
        Assert.Empty(SyncStorage.syncGOs);
    }

    [Fact]
    public void ALogoutThatThrowsLeavesTheSessionLoggedIn()
    {
        Play(async () =>
        {
            await Login();
            // The match key includes this account id, so no other user can match and the match
            // stays in progress.
            await manager.UserController.MatchUserStart("Battle", "alone" + manager.accountId);
            await Assert.ThrowsAsync<GameAnvil.Exceptions.MatchUserInProgress>(() => manager.Logout());
            // The failed logout leaves the state unchanged.
            Assert.Equal(GameAnvilManager.LoginState.LOGIN_COMPLETE, manager.State);

            await manager.UserController.MatchUserCancel("Battle");
            Assert.Null((await manager.Logout()).logoutFailReasonCode);
        });
    }

    [Theory]
    [InlineData("forcelogout")]
    [InlineData("closeconnection")]
    [InlineData("quit")]
    public void ALostSessionEndsTheLogin(string command)
    {
        GameObject player = null;
        // quit stops the server, so it stops one of its own
        var server = command == "quit" ? new Stubs.GameServer { Log = _ => { } } : Server;
        if (server != Server)
        {
            server.Start(0, 0);
            manager.port = server.Port;
        }

        var threads = new List<int>();
        // Records the thread of every state change, to check below that each one fired on the
        // thread driving the frames.
        manager.onStateChange.AddListener((_, _) => threads.Add(Environment.CurrentManagedThreadId));

        Play(async () =>
        {
            await Login();
            await manager.UserController.CreateRoom("", "PLAY", "");
            player = sync.Instantiate("Player", Vector3.zero, Quaternion.identity);
            await Until(() => SyncStorage.syncGOs.Count == 1);
            if (command == "quit") server.Stop(); else server.Command(command);
            // The lost session has to clear both the login state and the room's objects.
            await Until(() => manager.State == GameAnvilManager.LoginState.NOT_CONNECTED && player == null);
        });

        Assert.Empty(SyncStorage.syncGOs);
        Assert.All(threads, thread => Assert.Equal(Environment.CurrentManagedThreadId, thread));
    }

    [Fact]
    public void InstantiateOutsideARoomGivesNull()
    {
        // Both variables start non-null, so the null asserts prove Instantiate returned null and
        // not that it never ran.
        GameObject player = new GameObject("placeholder"), loggedOut = player;

        Play(async () =>
        {
            // Instantiate returns null before login, and again after login while not in a room.
            loggedOut = sync.Instantiate("Player", Vector3.zero, Quaternion.identity);
            await Login();
            player = sync.Instantiate("Player", Vector3.zero, Quaternion.identity);

            // A room object whose prefab this client lacks is skipped.
            await manager.UserController.CreateRoom("", "PLAY", "");
            var missing = new Protocol.Sync { PrefabName = "Missing", TransformSync = new() { Transform = At(0f) } };
            // Feeds the init message directly, naming an object whose prefab is not registered.
            sync.OnInitSync(new Protocol.InitSync { SyncKey = 1, SyncMap = new() { Syncs = { [PeerObject] = missing } } });
            sync.InstantiateSyncObject();
        });

        Assert.Null(loggedOut);
        Assert.Null(player);
        Assert.Null(SyncStorage.getSyncGameObjectById(PeerObject));
    }

    [Fact]
    public void InstantiateAndDestroyReachTheOtherMember()
    {
        Play(async () =>
        {
            var peer = await EnterWithPeer();
            var created = Collect<Protocol.CreateSync>(peer);
            var destroyed = Collect<Protocol.DestroySync>(peer);

            var player = sync.Instantiate("Player", new Vector3(1f, 2f, 3f), Quaternion.identity);
            await Until(() => created.Count == 1);
            var mine = player.GetComponent<Sync>();
            // Own ids put the sync key, 1, above the first 32 bits and a counter starting at 1
            // below them.
            Assert.Equal((1L << 32) + 1, mine.SyncId);
            // The peer receives the prefab name and the starting position, with y = 2 from the
            // Vector3 passed in.
            Assert.Equal(("Player", 2f), (created[0].PrefabName, created[0].Transform.PositionY));

            // Destroying an object that is not present is ignored.
            sync.OnDestroySync(new Protocol.DestroySync { SyncId = PeerObject, SyncKey = 2 }); // no object yet: ignored
            var copy = await PeerCreates(peer, "Player");
            // Objects created by another member are marked REMOTE and placed at the sent x = 5.
            Assert.Equal(CreatedOption.REMOTE, copy.GetComponent<Sync>().CreatedOption);
            Assert.Equal(5f, copy.transform.position.x);

            sync.Destroy(mine.SyncId);
            await Until(() => destroyed.Count == 1);
            // The destroy message carries the owner's sync key, 1, and the object is removed
            // locally at once.
            Assert.Equal((mine.SyncId, 1), (destroyed[0].SyncId, destroyed[0].SyncKey));
            Assert.True(player == null);

            peer.SendUser(new Protocol.DestroySync { SyncId = PeerObject, SyncKey = 2 });
            // A destroy from the peer removes the local copy.
            await Until(() => copy == null);
            Assert.Empty(SyncStorage.syncGOs);
        });
    }

    [Fact]
    public void TransformAndAnimatorSyncBothWays()
    {
        Play(async () =>
        {
            var peer = await EnterWithPeer();
            var maps = Collect<Protocol.SyncMap>(peer);
            var player = sync.Instantiate("Player", Vector3.zero, Quaternion.identity);
            await Until(() => maps.Count > 0);

            // Changed in one frame: AnimatorSync queues first, TransformSync adds to the same entry.
            player.transform.position = new Vector3(3f, 0f, 0f);
            player.GetComponent<Animator>().SetFloat("Speed", 4f);
            // The test waits for the entry with the new position, then checks that the animator
            // change travelled in that same entry.
            await Until(() => maps.Any(m => m.Syncs.Values.Any(s => s.TransformSync?.Transform.PositionX == 3f)));
            var sent = maps.SelectMany(m => m.Syncs.Values).First(s => s.TransformSync?.Transform.PositionX == 3f);
            Assert.Equal(4f, sent.AnimatorSync.AnimatorParameters["Speed"].FloatValue);

            var copy = await PeerCreates(peer, "Player");
            var update = new Protocol.Sync { TransformSync = new Protocol.TransformSync { Transform = At(7f) }, AnimatorSync = new() };
            update.AnimatorSync.AnimatorParameters.Add("Speed", new Protocol.AnimatorParameter { FloatValue = 9f });
            // Updates from the peer are keyed by the object id under the peer's sync key 2.
            peer.SendUser(new Protocol.SyncMap { SyncKey = 2, Syncs = { [PeerObject] = update } });
            await Until(() => copy.transform.position.x == 7f);
            Assert.Equal(9f, copy.GetComponent<Animator>().GetFloat("Speed"));
        });
    }

    [Fact]
    public void ACopysDataIsNotRelayedToItsOwner()
    {
        Play(async () =>
        {
            var peer = await EnterWithPeer();
            var maps = Collect<Protocol.SyncMap>(peer);
            await PeerCreates(peer, "Player");
            var mine = sync.Instantiate("Player", Vector3.zero, Quaternion.identity).GetComponent<Sync>();
            // Once data for this client's own object has arrived, the peer would also have
            // received any relayed copy data.
            await Until(() => maps.Any(m => m.Syncs.ContainsKey(mine.SyncId)));

            // Data for the peer's copy must never be sent back to the peer.
            Assert.DoesNotContain(maps, m => m.Syncs.ContainsKey(PeerObject));
        });
    }

    [Theory]
    [InlineData("Ball")]
    [InlineData("Disc")]
    public void RigidbodySyncCarriesTheBody(string prefab)
    {
        bool twoD = prefab == "Disc";
        Play(async () =>
        {
            var peer = await EnterWithPeer();
            var maps = Collect<Protocol.SyncMap>(peer);
            var body = sync.Instantiate(prefab, Vector3.zero, Quaternion.identity);
            if (twoD) body.GetComponent<Rigidbody2D>().velocity = new Vector2(1f, 0f);
            else body.GetComponent<Rigidbody>().velocity = new Vector3(1f, 0f, 0f);

            Func<Protocol.Sync, float?> velocityX = s => twoD ? s.RigidBody2DSync?.Rigidbody2D.VelocityX : s.RigidBodySync?.Rigidbody.VelocityX;
            // The test needs both the velocity and a position that has moved, so the data was
            // sampled after physics had run.
            Func<Protocol.Sync, bool> moving = s => velocityX(s) == 1f && s.TransformSync.Transform.PositionX > 0f;
            await Until(() => maps.Any(m => m.Syncs.Values.Any(moving)));
            var sent = maps.SelectMany(m => m.Syncs.Values).First(moving);
            Assert.True((twoD ? sent.RigidBody2DSync.SendSyncTime : sent.RigidBodySync.SendSyncTime) > 0);

            var copy = await PeerCreates(peer, prefab);
            var update = new Protocol.Sync { TransformSync = new Protocol.TransformSync { Transform = At(0f, 5f) } };
            // The body update is stamped with the current sync time.
            if (twoD) update.RigidBody2DSync = new() { Rigidbody2D = new() { VelocityY = 2f }, SendSyncTime = SyncTimer.getSyncTime() };
            else update.RigidBodySync = new() { Rigidbody = new() { VelocityY = 2f }, SendSyncTime = SyncTimer.getSyncTime() };
            peer.SendUser(new Protocol.SyncMap { SyncKey = 2, Syncs = { [PeerObject] = update } });
            await Until(() => copy.transform.position.y >= 5f);
            Assert.Equal(2f, twoD ? copy.GetComponent<Rigidbody2D>().velocity.y : copy.GetComponent<Rigidbody>().velocity.y);
            // The copy was created at x = 5. An x near 0 shows it took the update's whole
            // position.
            Assert.True(Mathf.Abs(copy.transform.position.x) < 0.01f);
        });
    }

    [Fact]
    public void QueuedSyncDataMergesSectionBySection()
    {
        const long id = 77;
        // Two entries for one id before sending: the first gives the prefab, the second the four
        // sync sections.
        SyncStorage.addSyncData(id, new Protocol.Sync { PrefabName = "Ball" });
        SyncStorage.addSyncData(id, new Protocol.Sync
        {
            TransformSync = new(), AnimatorSync = new(), RigidBodySync = new(), RigidBody2DSync = new()
        });

        var queued = SyncStorage.sendSyncs[id];
        // The queue is static, so the entry is removed here to keep it from being sent during a
        // later test.
        SyncStorage.sendSyncs.Remove(id);
        Assert.Equal("Ball", queued.PrefabName);
        Assert.All(new object[] { queued.TransformSync, queued.AnimatorSync, queued.RigidBodySync, queued.RigidBody2DSync }, Assert.NotNull);
    }

    [Theory]
    [InlineData(true, 10f)]
    [InlineData(false, 0f)]
    public void ACopyTeleportsOnlyPastTheThreshold(bool teleportEnabled, float expectedX)
    {
        Play(() =>
        {
            var copy = new GameObject("Ball").AddComponent<RigidbodySync>();
            copy.sync.CreatedOption = CreatedOption.REMOTE;
            // The flag is private, so it is set through reflection.
            typeof(RigidbodySync).GetField("teleportEnabled", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(copy, teleportEnabled);

            ((ISync)copy).OnSynchronize(new Protocol.Sync
            {
                TransformSync = new Protocol.TransformSync { Transform = At(10f) },
                RigidBodySync = new() { Rigidbody = new(), SendSyncTime = SyncTimer.getSyncTime() }
            });

            Assert.Equal(expectedX, copy.transform.position.x);
            return Task.CompletedTask;
        });
    }

    [Fact]
    public void AUseLocalCopyTakesTheValuesAsLocal()
    {
        Play(() =>
        {
            var parent = new GameObject("Parent");
            parent.transform.position = new Vector3(10f, 0f, 0f);
            var copy = new GameObject("Player").AddComponent<TransformSync>();
            copy.transform.SetParent(parent.transform, false);
            // The flag is private, so it is set through reflection.
            typeof(TransformSync).GetField("useLocal", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(copy, true);

            ((ISync)copy).OnSynchronize(new Protocol.Sync { TransformSync = new Protocol.TransformSync { Transform = At(1f) } });

            // The parent sits at x = 10, so 1 shows the value was applied as the local position
            // and not as world x 1, which would make local x -9.
            Assert.Equal(1f, copy.transform.localPosition.x);
            return Task.CompletedTask;
        });
    }

    [Fact]
    public void CustomPropertiesFromBeforeJoiningAndAfter()
    {
        var received = new List<(string, bool)>();
        sync.onCustomPropertyReceived.AddListener((key, changed) => received.Add((key, changed)));

        Play(async () =>
        {
            var peer = await Login(await Connect());
            var room = await peer.CreateRoom("", "PLAY", "");
            // The peer sets this property before this client is in the room.
            peer.SendUser(new Protocol.SetCustomProperty { Key = "before", CustomValue = new() { StringValue = "early" } });
            // Gives the server time to store the property before this client joins.
            await Task.Delay(100);
            await Login();
            await manager.UserController.JoinRoom("PLAY", room.Data.RoomId, "");
            // A property set before joining still arrives, and it does not raise
            // onCustomPropertyReceived, as the final list shows.
            await Until(() => sync.GetCustomProperty<string>("before") == "early");

            sync.SetCustomProperty("hp", 5);
            await Until(() => sync.GetCustomProperty<int>("hp") == 5);
            // The compare-and-set path must update the stored value as well.
            sync.SetCustomPropertyCas("hp", 6);
            await Until(() => sync.GetCustomProperty<int>("hp") == 6);
            peer.SendUser(new Protocol.SetCustomProperty { Key = "hp", CustomValue = new() { IntValue = 1 } });
            await Until(() => sync.GetCustomProperty<int>("hp") == 1);
            sync.RemoveCustomProperty("hp");
            // Four events: set, compare-and-set, peer set, remove.
            await Until(() => received.Count == 4);
        });

        Assert.Equal(new[] { ("hp", true), ("hp", true), ("hp", true), ("hp", true) }, received);
        // After removal the getter falls back to the type default, 0 for int.
        Assert.Equal(0, sync.GetCustomProperty<int>("hp"));
    }

    [Fact]
    public void ServerTimeIsResynchronizedOnResume()
    {
        Play(async () =>
        {
            var peer = await EnterWithPeer();
            // Moves the client's sync time far away so a resync is clearly visible.
            SyncTimer.initializeTimes(1e9);

            // Resuming the application starts the resync.
            EngineLoop.ApplicationPause(false);
            await Until(() => SyncTimer.getSyncTime() < 1e5);
            var server = await peer.RequestUser<Protocol.SyncTimeRes>(new Protocol.SyncTimeReq());

            // The server's value is divided by 1000 to match the client's scale, and the two must
            // then agree within half a unit.
            Assert.InRange(SyncTimer.getSyncTime() - server.Data.ServerSyncTime / 1000, -0.5, 0.5);
        });
    }

    [Theory]
    [InlineData(NetworkReachability.ReachableViaLocalAreaNetwork, NetworkReachability.NotReachable, true)]
    [InlineData(NetworkReachability.ReachableViaLocalAreaNetwork, NetworkReachability.ReachableViaCarrierDataNetwork, true)]
    [InlineData(NetworkReachability.NotReachable, NetworkReachability.ReachableViaCarrierDataNetwork, false)]
    public void NetworkCheckerLogsOutWhenTheNetworkDrops(NetworkReachability from, NetworkReachability to, bool logsOut)
    {
        Application.internetReachability = from;

        Play(async () =>
        {
            await Login();
            new GameObject("NetworkChecker").AddComponent<NetworkChecker>();
            // Lets the checker record the starting reachability before it changes.
            await Task.Delay(50);
            Application.internetReachability = to;
            if (logsOut) await Until(() => manager.State == GameAnvilManager.LoginState.NOT_CONNECTED);
            else await Task.Delay(300);
        });

        Assert.Equal(logsOut ? GameAnvilManager.LoginState.NOT_CONNECTED : GameAnvilManager.LoginState.LOGIN_COMPLETE, manager.State);
    }

    [Fact]
    public void ControllersForwardTheirCalls()
    {
        Play(async () =>
        {
            await Login();
            var channels = await manager.ConnectorController.GetChannelList("Game");
            Assert.Equal(new[] { "1", "2" }, channels.Data);
            var count = await manager.UserController.GetChannelCountInfo("Game", "1");
            Assert.Equal(ResultCodeChannelCountInfo.CHANNEL_COUNT_INFO_SUCCESS, count.ErrorCode);

            // The room name includes the account id, so this test always creates the room instead
            // of joining one.
            var named = await manager.UserController.NamedRoom("PLAY", "named" + manager.accountId, false);
            Assert.True(named.Data.Created);
            var player = sync.Instantiate("Player", Vector3.zero, Quaternion.identity);
            await Until(() => SyncStorage.syncGOs.Count == 1);

            var leave = await manager.UserController.LeaveRoom();
            // Gives the frames time to destroy the room's objects after leaving.
            await Task.Delay(50);
            Assert.Equal(ResultCodeLeaveRoom.SUCCESS, leave.ErrorCode);
            Assert.False(manager.UserController.IsJoinedRoom);
            Assert.True(player == null);
        });
    }

    [Fact]
    public void AHandlerRemovedFromTheUserControllerCanBeAddedAgain()
    {
        // No connection is made. The test only checks that removing and re-adding each handler
        // does not throw.
        var controller = new GameAnvilUserController(new GameAnvilUser(NewConnector(), "Game", 1));
        Action<GameAnvilUserController, ResultCodeMatchPartyStart, Payload> partyStart = (_, _, _) => { };
        Action<GameAnvilUserController, string> notice = (_, _) => { };
        Action<GameAnvilUserController, ResultCodeSessionClose, Payload> sessionClose = (_, _, _) => { };

        controller.OnMatchPartyStart += partyStart;
        controller.OnMatchPartyStart -= partyStart;
        controller.OnMatchPartyStart += partyStart;
        controller.OnNotice += notice;
        controller.OnNotice -= notice;
        controller.OnNotice += notice;
        controller.OnSessionClose += sessionClose;
        controller.OnSessionClose -= sessionClose;
        controller.OnSessionClose += sessionClose;
    }

    void IDisposable.Dispose()
    {
        // The logout runs through Play so it happens on the engine thread like the rest of the
        // session.
        if (manager.State == GameAnvilManager.LoginState.LOGIN_COMPLETE) Play(() => manager.Logout());
        EngineLoop.Reset();
        // Put back to the default that the NetworkChecker tests change.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        SynchronizationContext.SetSynchronizationContext(previous);
        // The explicit interface method cannot be called by name, so this call goes to the base
        // class's public Dispose, which disposes the connectors.
        Dispose();
    }
}
