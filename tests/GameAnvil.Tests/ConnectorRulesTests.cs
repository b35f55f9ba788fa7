/*
 * Checks the guards of the connector and its users: which exception each call throws when the
 * setting, connection, authentication, login or match state it needs is wrong, what a failed
 * authentication or login leaves behind, and how packet and request timeouts end. Two tests lower
 * a static GameAnvilConfig timeout and restore it in finally, because that value is shared by
 * every connector in the process. The ProtocolState collection keeps these tests from running
 * alongside the others in it.
 */
using Xunit;
using GameAnvil.Defines;
using GameAnvil.Exceptions;
using Google.Protobuf.WellKnownTypes;
using Protocol = Com.Privilix.Gameanvil.Protocol;

namespace GameAnvil.Tests;

/// <summary>
/// The guards, failures and timeouts the connector's jobs rest on, against the stand-in game server.
/// </summary>
[Collection(nameof(ProtocolState))]
public class ConnectorRulesTests : GameServerSession
{
    public ConnectorRulesTests(GameServerFixture fixture) : base(fixture)
    {
    }

    [Fact]
    public async Task ConnectorRefusesMissingSettingsAndASecondConnect()
    {
        var connector = NewConnector();

        // With neither Host nor Port set, Connect throws ArgumentException, and setting Host alone
        // is still not enough.
        await Assert.ThrowsAsync<ArgumentException>(() => connector.Connect());
        connector.Host = Host;
        await Assert.ThrowsAsync<ArgumentException>(() => connector.Connect());
        connector.Port = Server.Port;
        await connector.Connect();
        // A second Connect on a connected connector throws a plain Exception, and
        // ThrowsAsync<Exception> matches only that exact type.
        var again = await Assert.ThrowsAsync<Exception>(() => connector.Connect());
        Assert.Equal("client already connecting or connected", again.Message);
        // Authentication(null) relies on the properties: ArgumentException comes before DeviceId
        // and AccountId are set, and ArgumentNullException once only Password is missing.
        await Assert.ThrowsAsync<ArgumentException>(() => connector.Authentication(null));
        connector.DeviceId = "device";
        connector.AccountId = NewAccount();
        await Assert.ThrowsAsync<ArgumentNullException>(() => connector.Authentication(null));
        // An empty password counts as set; only null was refused.
        connector.Password = "";

        Assert.Equal(ResultCodeAuth.AUTH_SUCCESS, (await connector.Authentication(null)).ErrorCode);
        // A service name the server did not list throws InvalidServiceId.
        await Assert.ThrowsAsync<InvalidServiceId>(() => connector.GetChannelList("Unknown"));
    }

    [Fact]
    public async Task DisconnectNeedsAConnection()
    {
        var connector = await Connect();
        await connector.Disconnect();

        // Disconnecting an already disconnected connector throws NotConnected.
        await Assert.ThrowsAsync<NotConnected>(() => connector.Disconnect());
    }

    [Theory]
    [InlineData(false, "password", ResultCodeAuth.AUTH_FAIL_INVALID_ACCOUNT_ID)]
    [InlineData(true, "wrong", ResultCodeAuth.AUTH_FAIL_CONTENT)]
    public async Task FailedAuthenticationLeavesTheConnectorUnauthenticated(bool knownAccount, string password,
        ResultCodeAuth expected)
    {
        var account = NewAccount();
        var connector = await Connect(account);

        // An empty account id gives AUTH_FAIL_INVALID_ACCOUNT_ID, and the known account with a
        // wrong password gives AUTH_FAIL_CONTENT.
        var result = await connector.Authentication("device", knownAccount ? account : "", password);

        Assert.Equal(expected, result.ErrorCode);
        Assert.False(connector.IsAuthenticated);
        // The failed response also wiped the service ids of the earlier authentication.
        await Assert.ThrowsAsync<InvalidServiceId>(() => connector.GetChannelList("Game"));
        // Request needs authentication, so after the failure it throws NotAuthenticated.
        await Assert.ThrowsAsync<NotAuthenticated>(() => connector.Request<StringValue>(new StringValue()));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(128)]
    public void SubIdOutside1To127IsRefused(int subId)
    {
        // Sub ids 0 and 128 lie just outside the accepted range of 1 to 127, so the constructor
        // throws.
        Assert.Throws<InvalidSubId>(() => new GameAnvilUser(NewConnector(), "Game", subId));
    }

    [Fact]
    public async Task UserCallsNeedAConnectionThenAuthenticationThenLogin()
    {
        var connector = NewConnector();
        var user = new GameAnvilUser(connector, "Game", 1);

        // Login checks the connection first and the authentication second.
        await Assert.ThrowsAsync<NotConnected>(() => user.Login("Player", "1"));
        await connector.Connect(Host, Server.Port);
        await Assert.ThrowsAsync<NotAuthenticated>(() => user.Login("Player", "1"));
        await connector.Authentication("device", NewAccount(), "password");
        // Authentication drops the users made before it.
        user = new GameAnvilUser(connector, "Game", 1);
        // Without a login, both the async CreateRoom and the synchronous SendUser throw
        // NotLoggedIn.
        await Assert.ThrowsAsync<NotLoggedIn>(() => user.CreateRoom("", "Battle", ""));
        Assert.Throws<NotLoggedIn>(() => user.SendUser(new StringValue()));
    }

    [Fact]
    public async Task FailedLoginLeavesTheUserLoggedOut()
    {
        var user = new GameAnvilUser(await Connect(), "Game", 1);

        // A channel id the server does not have fails with LOGIN_FAIL_INVALID_CHANNELID.
        var result = await user.Login("Player", "no-such-channel");

        Assert.Equal(ResultCodeLogin.LOGIN_FAIL_INVALID_CHANNELID, result.ErrorCode);
        Assert.False(user.IsLoggedIn);
    }

    [Fact]
    public async Task MatchGuardsFollowTheMatchState()
    {
        var connector = await Connect();
        // Two users on one connector, with sub ids 1 and 2, so each kind of match runs on its own
        // user.
        var user = await Login(connector, 1);
        var partyUser = await Login(connector, 2);

        // Cancelling a match that was never started throws the NotInProgress exceptions.
        await Assert.ThrowsAsync<MatchUserNotInProgress>(() => user.MatchUserCancel("Battle"));
        await Assert.ThrowsAsync<MatchPartyNotInProgress>(() => user.MatchPartyCancel("Battle"));
        await partyUser.MatchPartyStart("Battle", "");
        await user.MatchUserStart("Battle", $"guard{user.UserId}");

        // While a match runs, room calls and logout are refused with the InProgress exceptions.
        await Assert.ThrowsAsync<MatchUserInProgress>(() => user.CreateRoom("", "Battle", ""));
        await Assert.ThrowsAsync<MatchPartyInProgress>(() => partyUser.Logout());
    }

    [Fact]
    public async Task SilenceBeyondThePacketTimeoutDisconnectsAndKeepsTheListeners()
    {
        var connector = NewConnector();
        // PacketTimeoutMillis is static, so the old value is kept here and put back in finally.
        var timeout = GameAnvilConfig.PacketTimeoutMillis;
        GameAnvilConfig.PacketTimeoutMillis = 300;
        try
        {
            var disconnected = new TaskCompletionSource<ResultCodeDisconnect>();
            connector.OnDisconnect += (code, _) => disconnected.TrySetResult(code);
            // Not authenticated, so no ping goes out and the server sends nothing.
            await connector.Connect(Host, Server.Port);
            // WaitAsync caps the wait at 5 seconds in case no disconnect comes.
            Assert.Equal(ResultCodeDisconnect.SOCKET_TIME_OUT, await disconnected.Task.WaitAsync(TimeSpan.FromSeconds(5)));
            Assert.False(connector.IsConnected);

            disconnected = new TaskCompletionSource<ResultCodeDisconnect>();
            // The handler added once before still fires after a reconnect on the same connector.
            await connector.Connect(Host, Server.Port);
            Assert.Equal(ResultCodeDisconnect.SOCKET_TIME_OUT, await disconnected.Task.WaitAsync(TimeSpan.FromSeconds(5)));
        }
        finally
        {
            GameAnvilConfig.PacketTimeoutMillis = timeout;
        }
    }

    [Fact]
    public async Task RequestTheServerLeavesUnansweredTimesOut()
    {
        var connector = await Connect();
        // The static request timeout is lowered the same way and restored in finally.
        var timeout = GameAnvilConfig.DefaultRequestTimeoutMillis;
        GameAnvilConfig.DefaultRequestTimeoutMillis = 300;
        try
        {
            // The stand-in answers no connection-level ClientStateOK.
            await Assert.ThrowsAsync<TimeoutException>(() => connector.Request(new Protocol.ClientStateOK()));
        }
        finally
        {
            GameAnvilConfig.DefaultRequestTimeoutMillis = timeout;
        }
    }
}
