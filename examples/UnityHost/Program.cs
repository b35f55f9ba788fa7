// Does the engine's and a scene's part for the GameAnvil Unity components, on the engine stand-in.
// No arguments: starts the stand-in game server in-process and a second host process (user B) that
// joins the room of this one (user A). "HOST PORT": uses a running server. "--join HOST PORT ROOM": user B.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using GameAnvil;
using UnityEngine;

/// <summary>
/// Runs as user A, which logs in, creates a room, starts user B as a second process and trades sync
/// objects and custom properties with it, or as user B when started with --join.
/// </summary>
static class Program
{
    /// <summary>
    /// Prefixes every output line, so A's lines and the lines forwarded from B's process can be
    /// told apart.
    /// </summary>
    static string tag = "A";
    static GameAnvilManager manager;
    static SyncController sync;

    /// <summary>
    /// Returns 1 when the run faults or does not finish in time and 0 otherwise, so A can check B
    /// through its exit code.
    /// </summary>
    static int Main(string[] args)
    {
        bool joining = args.Length > 0 && args[0] == "--join";
        if (joining)
            tag = "B";
        Stubs.GameServer server = null;
        // With --join, args are host, port and room; with two arguments they are host and port;
        // with none, a server is started here.
        string host = joining ? args[1] : args.Length > 1 ? args[0] : "127.0.0.1";
        int port;
        if (joining || args.Length > 1)
            port = int.Parse(joining ? args[2] : args[1]);
        else
        {
            server = new Stubs.GameServer { Log = line => Console.WriteLine("[server] " + line) };
            server.Start(0, 0);
            // The port is read back from the server after Start rather than fixed in advance.
            port = server.Port;
            Say("stand-in game server on 127.0.0.1:" + port);
        }

        // The project's assets and scene: a Player prefab in Resources, and the two manager objects
        // with their inspector fields.
        var prefab = Resources.RegisterPrefab("Player", typeof(Sync), typeof(TransformSync), typeof(Animator), typeof(AnimatorSync));
        // The Speed parameter is added to the prefab so the later SetFloat and GetFloat calls on
        // it have something to set.
        prefab.GetComponent<Animator>().AddParameter("Speed", AnimatorControllerParameterType.Float);
        manager = new GameObject("GameAnvilManager").AddComponent<GameAnvilManager>();
        manager.ip = host;
        manager.port = port;
        manager.accountId = manager.deviceId = joining ? "bob" : "alice";
        manager.serviceName = "Game";
        manager.userType = "USER";
        manager.channelId = "1";
        manager.threshold = LogLevel.Warn;
        manager.onStateChange.AddListener((before, after) => Say("state " + before + " -> " + after));
        sync = new GameObject("SyncController").AddComponent<SyncController>();
        sync.useSynchronizeLog = false;
        sync.onCustomPropertyReceived.AddListener((key, changed) => Say("custom property '" + key + "' received, changed: " + changed));

        EngineLoop.Frame();
        Task run = joining ? UserB(int.Parse(args[3])) : UserA(host, port);
        // Runs engine frames until the task completes, returning false if the limit of 60 passes
        // first.
        bool finished = EngineLoop.RunUntil(() => run.IsCompleted, 60);
        EngineLoop.Reset();
        server?.Stop();
        if (!finished || run.IsFaulted)
        {
            // A fault shows the first inner exception's message; otherwise the run timed out.
            Say("FAILED: " + (run.Exception?.InnerException?.Message ?? "timed out"));
            return 1;
        }
        Say("done");
        return 0;
    }

    static async Task UserA(string host, int port)
    {
        await Login();
        var channels = await manager.ConnectorController.GetChannelList("Game");
        Say("channels (connector controller): " + channels.ErrorCode + " " + string.Join(",", channels.Data));
        var counts = await manager.UserController.GetAllChannelCountInfo("Game");
        Say("channel user counts (user controller): " + string.Join(", ", counts.Data.Select(c => c.Key + "=" + c.Value.UserCount)));
        var room = await manager.UserController.CreateRoom("demo", "PLAY", "");
        Say("create room: " + room.ErrorCode + ", room id " + room.Data.RoomId);
        // Instantiating waits until the sync key is valid.
        await Until(SyncStorage.CheckMySyncKeyValid, "InitSync");

        var mine = sync.Instantiate("Player", new Vector3(0f, 0f, 0f), Quaternion.identity);
        await Task.Delay(100);
        mine.transform.position = new Vector3(1f, 2f, 3f);
        mine.GetComponent<Animator>().SetFloat("Speed", 2.5f);
        Say("instantiated " + mine.name + " sync id " + mine.GetComponent<Sync>().SyncId + ", moved to " + mine.transform.position + ", Speed 2.5");
        sync.SetCustomProperty("greeting", "hello");
        await Until(() => sync.GetCustomProperty<string>("greeting") == "hello", "greeting");

        // User B: a second host process, as a second player's device.
        string exe = Environment.ProcessPath;
        string self = typeof(Program).Assembly.Location;
        // Under the dotnet host, ProcessPath is dotnet itself, so the assembly path goes first;
        // the arguments after it match Main's --join host port room.
        var b = Process.Start(new ProcessStartInfo(exe, (exe.EndsWith("dotnet") ? "\"" + self + "\" " : "") + "--join " + host + " " + port + " " + room.Data.RoomId)
        {
            RedirectStandardOutput = true, RedirectStandardError = true
        });
        // A null Data marks the end of the stream and is skipped.
        b.OutputDataReceived += (s, e) => { if (e.Data != null) Console.WriteLine("    [B] " + e.Data); };
        b.ErrorDataReceived += (s, e) => { if (e.Data != null) Console.WriteLine("    [B] " + e.Data); };
        b.BeginOutputReadLine();
        b.BeginErrorReadLine();

        // The only object created remotely on A's side is B's Player.
        await Until(() => SyncStorage.syncGOs.Values.Any(s => s.CreatedOption == CreatedOption.REMOTE), "B's object");
        var other = SyncStorage.syncGOs.Values.First(s => s.CreatedOption == CreatedOption.REMOTE);
        Say("B's object arrived: " + other.name + " sync id " + other.SyncId + " at " + other.transform.position);
        // B moves its object to (-2, 0, 5); 0.001 allows for float rounding.
        await Until(() => Vector3.Distance(other.transform.position, new Vector3(-2f, 0f, 5f)) < 0.001f, "B's move");
        Say("B's object moved to " + other.transform.position);

        mine.transform.position = new Vector3(4f, 5f, 6f);
        mine.GetComponent<Animator>().SetFloat("Speed", 7f);
        await Task.Delay(100);
        // B waits for round to become 2, then destroys its object, which is what the next wait
        // watches for.
        sync.SetCustomPropertyCas("round", 2);
        Say("moved mine to " + mine.transform.position + ", Speed 7, set 'round' = 2");

        // A destroyed engine object compares equal to null, which ends this wait.
        await Until(() => other == null, "B's destroy");
        Say("B's object destroyed by B");
        await Until(() => b.HasExited, "B's exit");
        // WaitForExit after HasExited also waits for the redirected output to be read to its end.
        b.WaitForExit();
        Say("B exited with " + b.ExitCode);
        var logout = await manager.Logout();
        Say("logout: " + (logout.logoutFailReasonCode?.ToString() ?? logout.logoutResult?.ErrorCode.ToString()));
        // Thrown only after logout, so A logs out even when B failed.
        if (b.ExitCode != 0)
            throw new Exception("user B failed");
    }

    static async Task UserB(int roomId)
    {
        await Login();
        var room = await manager.UserController.JoinRoom("PLAY", roomId, "");
        Say("join room " + roomId + ": " + room.ErrorCode);
        await Until(SyncStorage.CheckMySyncKeyValid, "InitSync");
        // A set greeting before B joined, so this shows the value B received on joining.
        Say("custom property set before joining: greeting = " + sync.GetCustomProperty<string>("greeting"));
        // lazyLoading is on: the room's objects are made when the game asks for them.
        sync.InstantiateSyncObject();
        // Single throws unless exactly one remote object exists, which at this point is A's
        // Player.
        var other = SyncStorage.syncGOs.Values.Single(s => s.CreatedOption == CreatedOption.REMOTE);
        Say("A's object: " + other.name + " sync id " + other.SyncId + " at " + other.transform.position + ", Speed " + other.GetComponent<Animator>().GetFloat("Speed"));

        var mine = sync.Instantiate("Player", new Vector3(-1f, 0f, 0f), Quaternion.identity);
        await Task.Delay(100);
        mine.transform.position = new Vector3(-2f, 0f, 5f);
        Say("instantiated " + mine.name + " sync id " + mine.GetComponent<Sync>().SyncId + ", moved to " + mine.transform.position);

        // Round 2 is A's signal that its last move and Speed change were sent.
        await Until(() => sync.GetCustomProperty<int>("round") == 2, "round 2");
        Say("A's object now at " + other.transform.position + ", Speed " + other.GetComponent<Animator>().GetFloat("Speed"));
        sync.Destroy(mine.GetComponent<Sync>().SyncId);
        await Task.Delay(100);
        var logout = await manager.Logout();
        Say("logout: " + (logout.logoutFailReasonCode?.ToString() ?? logout.logoutResult?.ErrorCode.ToString()));
    }

    static async Task Login()
    {
        var login = await manager.Login();
        Say("login as " + manager.accountId + ": " + (login.loginFailReasonCode?.ToString() ?? "user id " + login.loginResult?.Data.UserId));
        // The exception faults the run, so Main prints FAILED and returns 1.
        if (login.loginFailReasonCode != null)
            throw new Exception("login failed");
    }

    // Awaited on the engine's main thread: each check runs between frames.
    static async Task Until(Func<bool> condition, string what)
    {
        // Each wait has its own 20-second limit; the TimeoutException names what was awaited and
        // becomes Main's FAILED message.
        var end = DateTime.UtcNow.AddSeconds(20);
        while (!condition())
        {
            if (DateTime.UtcNow > end)
                throw new TimeoutException("waiting for " + what);
            // Awaiting returns control to the engine loop so frames keep running between checks.
            await Task.Delay(10);
        }
    }

    static void Say(string text)
    {
        Console.WriteLine(tag + ": " + text);
    }
}
