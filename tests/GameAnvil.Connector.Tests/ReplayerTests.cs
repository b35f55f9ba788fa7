/*
 * Records two echoed messages through Replayer, then replays them at triple speed while one thread
 * drives the replayer, SingleServer and the connector. The listener hears each echo twice, once
 * live and once replayed. Sending is held during playback and works again once playback ends.
 */
using GameAnvil.Defines;
using GameAnvil.Network;
using GameAnvil.User;

namespace GameAnvil.Tests;

public class ReplayerTests : SingleServerSession
{
    [Fact]
    public void RecordedEchoesReplayToTheListenerAtTheSetSpeedWithSendingHeld()
    {
        Join();
        SingleServer.SetEcho(1, 2, (rcv, snd) => { snd.setData(rcv.GetBytes()); return true; });
        List<string> heard = new();
        user.AddListener(2, (UserAgent a, ResultCode code, Packet p) => heard.Add(result = Text(p)));
        Replayer replayer = new Replayer(connector);

        replayer.StartRecored(1, 1);
        Run(() => user.Send(Text(1, "a")));
        Thread.Sleep(600);
        Run(() => user.Send(Text(1, "b")));
        replayer.StopRecored();

        replayer.SetSpeed(3);
        replayer.Play();
        // This text is missing from the expected list: a send made during playback produces no
        // echo for the listener.
        user.Send(Text(1, "dropped while replaying"));
        DateTime start = DateTime.UtcNow;
        while (heard.Count < 4 && DateTime.UtcNow < start.AddSeconds(2))
        {
            replayer.Update();
            SingleServer.Update();
            connector.Update();
            Thread.Sleep(1);
        }

        Assert.Equal(new[] { "a", "b", "a", "b" }, heard);
        // "b" came 600+ ms after recording began; at speed 3 it replays after 200+ ms.
        Assert.InRange((DateTime.UtcNow - start).TotalMilliseconds, 200, 400);
        Assert.Equal(1f, replayer.GetElapsedRate());
        Assert.Equal("c", Run(() => user.Send(Text(1, "c"))));
    }
}
