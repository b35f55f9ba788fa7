extern alias server;
using System.Runtime.InteropServices;
using GameAnvil.Connection;
using GameAnvil.Socket;

namespace GameAnvil.Tests;

/// <summary>
/// GameAnvil.Connector's connection agent over the real sockets against the stand-in game server, updated as a caller updates it.
/// </summary>
[Collection(nameof(SingleServer))]
public class GameServerConnectionTests : IDisposable
{
    private readonly server::Stubs.GameServer server = new() { Log = _ => { } };
    private readonly Connector connector = new Connector();
    private string result;

    public GameServerConnectionTests()
    {
        // the TLS chain check reads SSL_CERT_FILE from the native environment
        setenv("SSL_CERT_FILE", server::Stubs.GameServer.CaFile, 1);
        // The expected channel list is 1,2,north, so the server lists this added channel after the
        // two it already has.
        server.Channels.Add("north");
        server.Start(0, 0);
        connector.SetLogLevel(Internal.LogLevel.Error);
        connector.config.pingInterval = 0;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ConnectAuthenticateAndQueryChannels(bool secure)
    {
        ConnectionAgent conn = connector.GetConnectionAgent();
        ISocket socket = secure ? new TcpSecureSocket(connector) : new TcpSocket(connector);
        int port = secure ? server.SecurePort : server.Port;

        Assert.Equal("CONNECT_SUCCESS", Run(() => conn.Connect("127.0.0.1", port, socket, (a, code) => result = code.ToString())));
        Assert.Equal("AUTH_SUCCESS account a1 authenticated", Run(() => conn.Authenticate("device", "a1", "pw", (a, code, users, message, p) => result = code + " " + message)));
        Assert.Equal("CHANNEL_LIST_SUCCESS 1,2,north", Run(() => conn.GetChannelList("Game", (a, code, list) => result = code + " " + string.Join(",", list))));
        Assert.Equal("CHANNEL_COUNT_INFO_SUCCESS north 0 0", Run(() => conn.GetChannelCountInfo("Game", "north", (a, code, info) => result = code + " " + info.GetChannelId() + " " + info.GetUserCount() + " " + info.GetRoomCount())));
    }

    private string Run(Action start)
    {
        // Clearing result first keeps the previous step's answer from ending this wait. On
        // timeout, null comes back and fails the caller's Assert.Equal.
        result = null;
        start();
        DateTime end = DateTime.UtcNow.AddSeconds(5);
        while (result == null && DateTime.UtcNow < end)
        {
            connector.Update();
            Thread.Sleep(1);
        }
        return result;
    }

    public void Dispose()
    {
        connector.CloseSocket();
        server.Stop();
    }

    /// <summary>
    /// This is bound from libc, so the constructor's call writes the native process environment
    /// directly. The binding only loads where a library named libc resolves.
    /// </summary>
    [DllImport("libc")]
    private static extern int setenv(string name, string value, int overwrite);
}
