// Uses the Task-based connector against the game server (stubs/GameServer by default):
// dotnet run --project examples/ConnectorExample -- [host] [port]  (or GAMEANVIL_HOST / GAMEANVIL_PORT)
using System;
using System.Threading.Tasks;
using GameAnvil;
using Google.Protobuf.WellKnownTypes;

// Runs one client through connect and authentication, channel list, login, room creation, a
// request with a reply, a one-way send answered through a message callback, logout and disconnect,
// printing each result. Every step is awaited before the next, and login takes the first channel
// that GetChannelList returned.
var host = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAMEANVIL_HOST") ?? "127.0.0.1";
// A command-line argument wins over its environment variable, which wins over the default;
// int.Parse throws if the port text is not a number.
var port = int.Parse(args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("GAMEANVIL_PORT") ?? "18200");

// The app protocol; the server gives its number at authentication (ProtobufNumbers).
GameAnvilProtocolManager.RegisterProtocol(WrappersReflection.Descriptor);

using var connector = new GameAnvilConnector();
var auth = await connector.ConnectAndAuthentication(host, port, "example-device", "example-account", "example-password");
Console.WriteLine($"Authentication: {auth.ErrorCode}, message {auth.Data.Message}, {auth.Data.LoginUserInfoList.Count} user(s) already logged in");

var channels = await connector.GetChannelList("Game");
Console.WriteLine($"GetChannelList: {channels.ErrorCode}, channels {string.Join(", ", channels.Data)}");

var user = new GameAnvilUser(connector, "Game", 1);
// channels.Data[0] throws if the server returned no channels.
var login = await user.Login("Player", channels.Data[0]);
Console.WriteLine($"Login: {login.ErrorCode}, {login.Data}");

var room = await user.CreateRoom("example-room", "Battle", "");
Console.WriteLine($"CreateRoom: {room.ErrorCode}, {room.Data}");

var reply = await user.RequestUser<StringValue>(new StringValue { Value = "hello" });
Console.WriteLine($"RequestUser: {reply.ErrorCode}, reply {reply.Data}");

// Turns the callback into something awaitable; TrySetResult keeps a second incoming message from
// throwing.
var received = new TaskCompletionSource<string>();
user.SetMessageCallback<StringValue>((_, resultCode, message) =>
{
    received.TrySetResult($"{resultCode}, {message}");
    return Task.CompletedTask;
});
user.SendUser(new StringValue { Value = "one-way" });
// WaitAsync throws a TimeoutException if no message reaches the callback within three seconds.
Console.WriteLine($"SendUser: the server sent back {await received.Task.WaitAsync(TimeSpan.FromSeconds(3))}");

var logout = await user.Logout();
Console.WriteLine($"Logout: {logout.ErrorCode}");

await connector.Disconnect();
Console.WriteLine($"Disconnect: connected {connector.IsConnected}");
