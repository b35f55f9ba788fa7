using Xunit;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using GameAnvil.Defines;
using Google.Protobuf.WellKnownTypes;
using Stubs;

namespace GameAnvil.Tests;

/// <summary>
/// The stand-in game server, started in-process on free loopback ports for one test class.
/// </summary>
public sealed class GameServerFixture : IDisposable
{
    /// <summary>
    /// Shared by every test in the class, so anything a test leaves on this server can be seen by
    /// the next test.
    /// </summary>
    public GameServer Server { get; } = new() { MatchTimeoutMillis = 500 };
    /// <summary>
    /// Server lines can arrive from server threads while a test reads them, so they go into a
    /// concurrent queue.
    /// </summary>
    public ConcurrentQueue<string> Log { get; } = new();

    public GameServerFixture()
    {
        // The TLS chain check reads SSL_CERT_FILE from the native environment, which
        // Environment.SetEnvironmentVariable does not change.
        setenv("SSL_CERT_FILE", GameServer.CaFile, 1);
        Server.ProtobufNumbers["wrappers.proto"] = 1;
        Server.Log = Log.Enqueue;
        // Port 0 lets the system pick free ports; tests read the chosen one from Server.Port.
        Server.Start(0, 0);
        GameAnvilProtocolManager.RegisterProtocol(WrappersReflection.Descriptor);
    }

    public void Dispose() => Server.Stop();

    [DllImport("libc")]
    private static extern int setenv(string name, string value, int overwrite);
}

/// <summary>
/// Connectors and users against the stand-in; each test uses its own account.
/// </summary>
public abstract class GameServerSession : IClassFixture<GameServerFixture>, IDisposable
{
    protected const string Host = "127.0.0.1";
    /// <summary>
    /// Static and incremented atomically, so accounts stay unique across every instance and every
    /// test class that runs in parallel.
    /// </summary>
    private static int accounts;
    private readonly List<GameAnvilConnector> connectors = new();

    protected GameServerSession(GameServerFixture fixture)
    {
        Fixture = fixture;
    }

    protected GameServerFixture Fixture { get; }
    protected GameServer Server => Fixture.Server;

    /// <summary>
    /// Gives "account1", then "account2", and so on; no two calls return the same name.
    /// </summary>
    protected static string NewAccount() => $"account{Interlocked.Increment(ref accounts)}";

    protected GameAnvilConnector NewConnector()
    {
        var connector = new GameAnvilConnector();
        connectors.Add(connector);
        return connector;
    }

    /// <summary>
    /// A null account means a fresh one. A connection that does not end up authenticated fails the
    /// test here, not in the caller.
    /// </summary>
    protected async Task<GameAnvilConnector> Connect(string account = null)
    {
        var connector = NewConnector();
        account ??= NewAccount();
        await connector.ConnectAndAuthentication(Host, Server.Port, "device", account, "password");

        Assert.True(connector.IsAuthenticated);
        return connector;
    }

    /// <summary>
    /// Users on one connector are told apart by subId, so a second user on the same connector needs
    /// a different subId.
    /// </summary>
    protected static async Task<GameAnvilUser> Login(GameAnvilConnector connector, int subId = 1)
    {
        var user = new GameAnvilUser(connector, "Game", subId);
        var result = await user.Login("Player", "1");
        Assert.Equal(ResultCodeLogin.LOGIN_SUCCESS, result.ErrorCode);
        return user;
    }

    /// <summary>Two logged-in users of one connection.</summary>
    protected async Task<(GameAnvilUser, GameAnvilUser)> LoginTwo()
    {
        var connector = await Connect();
        return (await Login(connector, 1), await Login(connector, 2));
    }

    /// <summary>
    /// Adapts a TaskCompletionSource to a message callback. TrySetResult keeps only the first
    /// message, and later ones are dropped without throwing.
    /// </summary>
    protected static Func<GameAnvilUser, ResultCode, T, Task> Into<T>(TaskCompletionSource<T> source) =>
        (_, _, message) =>
        {
            source.TrySetResult(message);
            return Task.CompletedTask;
        };

    /// <summary>
    /// After five seconds WaitAsync fails with TimeoutException, so a push that never arrives fails
    /// the test instead of hanging it.
    /// </summary>
    protected static Task<T> Wait<T>(TaskCompletionSource<T> source) => source.Task.WaitAsync(TimeSpan.FromSeconds(5));

    public void Dispose()
    {
        // Covers only connectors made through NewConnector or Connect. Users built on them are not
        // disposed separately.
        foreach (var connector in connectors)
        {
            connector.Dispose();
        }
    }
}
