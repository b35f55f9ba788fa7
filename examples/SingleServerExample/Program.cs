/*
 * Runs a sequence of callback jobs on the connector against the in-process SingleServer and prints
 * each result. SetReplies installs the server's handlers before any job is started. Each job then
 * goes through Job, which clears the shared result, starts the call and pumps both server and
 * connector until a callback or push listener writes result or five seconds pass. The server
 * handlers also keep joinedRoom, and each LeaveRoom reply reports it, so every LeaveRoom prints
 * the room stored by the room job or push just before it.
 */
using System;
using System.Text;
using System.Threading;
using GameAnvil;
using GameAnvil.Connection;
using GameAnvil.Defines;
using GameAnvil.Network;
using GameAnvil.User;

namespace SingleServerExample
{
    /// <summary>
    /// Runs each job of the callback connector against the in-process SingleServer and prints its
    /// result. One thread drives both sides.
    /// </summary>
    class Program
    {
        const string Service = "Sample";
        /// <summary>
        /// EchoReq is the custom message id the client sends, EchoRes the id the echo handler
        /// answers with, and Stats tags the snapshot payload.
        /// </summary>
        const int EchoReq = 1, EchoRes = 2, Stats = 3;

        static Connector connector;
        /// <summary>
        /// Null means the running job has not been answered; Job polls until a callback sets it.
        /// </summary>
        static string result;
        /// <summary>
        /// Last room id that a server handler or the MatchUserDone push stored; LeaveRoom answers
        /// with it and never clears it.
        /// </summary>
        static int joinedRoom;

        static void Main()
        {
            connector = new Connector();
            connector.SetLogLevel(GameAnvil.Internal.LogLevel.Warn);
            SingleServer.Initialize(connector);
            SingleServer.AddServiceId(Service, 1);
            SetReplies();

            ConnectionAgent conn = connector.GetConnectionAgent();
            // Connect takes no callback, so this listener is what sets result for the Connect job.
            conn.onConnectListeners += (agent, code) => result = code.ToString();
            Job("Connect", () => SingleServer.Connect());
            Job("Authenticate", () => conn.Authenticate("device-1", "account-1", "secret", (agent, code, users, message, payload) => result = code + " message=" + message));
            Job("ChannelList", () => conn.GetChannelList(Service, (agent, code, list) => result = code + " [" + string.Join(", ", list) + "]"));
            Job("ChannelCountInfo", () => conn.GetChannelCountInfo(Service, "ch-1", (agent, code, info) => result = code + " " + info.GetChannelId() + " users=" + info.GetUserCount() + " rooms=" + info.GetRoomCount()));

            // The Login handler answers 1000 plus the request's sub id, so with sub id 1 the Login
            // job prints userId=1001.
            UserAgent user = connector.CreateUserAgent(Service, 1);
            Job("Login", () => user.Login("Player", "ch-1", null, (agent, code, info) => result = code + " userId=" + info.UserId + " channel=" + info.ChannelId));
            // Room trace: CreateRoom stores 100, JoinRoom with 100 stores 100 and names it
            // Room100, NamedRoom stores 200, MatchRoom stores 300 named Battle-300; each following
            // LeaveRoom prints that id.
            Job("CreateRoom", () => user.CreateRoom("Lobby", "Battle", (agent, code, id, name, payload) => result = code + " id=" + id + " name=" + name));
            Job("LeaveRoom", () => user.LeaveRoom((agent, code, force, id, payload) => result = code + " id=" + id));
            Job("JoinRoom", () => user.JoinRoom("Battle", 100, null, (agent, code, id, name, payload) => result = code + " id=" + id + " name=" + name));
            Job("LeaveRoom", () => user.LeaveRoom((agent, code, force, id, payload) => result = code + " id=" + id));
            Job("NamedRoom", () => user.NamedRoom("Battle", "Arena", false, null, (agent, code, id, name, created, payload) => result = code + " id=" + id + " name=" + name + " created=" + created));
            Job("LeaveRoom", () => user.LeaveRoom((agent, code, force, id, payload) => result = code + " id=" + id));
            // The true passed here comes back as created, since the MatchRoom handler copies
            // req.create.
            Job("MatchRoom", () => user.MatchRoom("Battle", "", true, (agent, code, raw, id, name, created, payload) => result = code + " id=" + id + " name=" + name + " created=" + created));
            // The Snapshot handler returns the payload unchanged, so the Stats packet comes back
            // as "hp=100".
            Job("Snapshot", () => user.Snapshot(new Payload().Add(Text(Stats, "hp=100")), (agent, code, payload) => result = code + " payload=" + Text(payload.GetPacket(Stats))));
            Job("LeaveRoom", () => user.LeaveRoom((agent, code, force, id, payload) => result = code + " id=" + id));
            Job("MoveChannel", () => user.MoveChannel("ch-2", null, (agent, code, force, channelId, payload) => result = code + " channel=" + channelId + " stored=" + agent.GetChannelId()));

            // The push jobs below have no callback of their own; these listeners are what set
            // result for them.
            user.onMatchUserDoneListeners += (agent, code, created, id, payload) => result = code + " created=" + created + " room=" + id;
            user.onMatchUserTimeoutListeners += (agent) => result = "timed out, matching=" + agent.IsUserMatchInProgress();
            Job("MatchUserStart", () => user.MatchUserStart("Battle", "", (agent, code, payload) => result = code + " matching=" + agent.IsUserMatchInProgress()));
            // joinedRoom is set to 400 inside the job, so the following LeaveRoom prints id=400.
            Job("MatchUserDone (push)", () => SingleServer.SendMatchUserDone(true, ResultCodeMatchUserDone.MATCH_USER_DONE_SUCCESS, joinedRoom = 400, new Payload()));
            Job("LeaveRoom", () => user.LeaveRoom((agent, code, force, id, payload) => result = code + " id=" + id));
            Job("MatchUserStart", () => user.MatchUserStart("Battle", "", (agent, code, payload) => result = code + " matching=" + agent.IsUserMatchInProgress()));
            Job("MatchUserTimeout (push)", () => SingleServer.SendMatchUserTimeout());
            // Matching is started again so there is something for MatchUserCancel to cancel.
            Job("MatchUserStart", () => user.MatchUserStart("Battle", "", (agent, code, payload) => result = code + " matching=" + agent.IsUserMatchInProgress()));
            Job("MatchUserCancel", () => user.MatchUserCancel("Battle", (agent, code) => result = code + " matching=" + agent.IsUserMatchInProgress()));
            Job("MatchPartyStart", () => user.MatchPartyStart("Battle", "", null, (agent, code, payload) => result = code + " matching=" + agent.IsPartyMatchInProgress()));
            Job("MatchPartyCancel", () => user.MatchPartyCancel("Battle", (agent, code) => result = code + " matching=" + agent.IsPartyMatchInProgress()));

            // The echo handler upper-cases the text, so sending "hello" prints HELLO here.
            user.AddListener(EchoRes, (UserAgent agent, ResultCode code, Packet packet) => result = code + " " + Text(packet));
            Job("Custom message", () => user.Send(Text(EchoReq, "hello")));
            // The label shows the compressed size; the echo printed back goes through
            // Text(Packet), which shortens anything over 20 characters.
            Packet big = Text(EchoReq, new string('a', 3000)).Compress();
            Job("Compressed message (3000 bytes sent as " + big.GetBytes().Length + ")", () => user.Send(big));
            Replayer replayer = new Replayer(connector);
            // Only sends made between StartRecored and StopRecored are captured, so the recording
            // holds the "replay me" job.
            replayer.StartRecored(1, 1);
            Job("Custom message (recorded)", () => user.Send(Text(EchoReq, "replay me")));
            replayer.StopRecored();
            replayer.SetSpeed(2);
            // replayer.Update is passed as Job's extra update so playback advances in the same
            // loop that pumps server and connector.
            Job("Replay at speed 2", () => replayer.Play(), replayer.Update);

            user.onNoticeListeners += (agent, message) => result = message;
            Job("Notice (push)", () => SingleServer.SendNotice("maintenance at 12:00"));
            Job("Logout", () => user.Logout((agent, code, force, payload) => result = code + " loggedIn=" + agent.IsLoggedIn()));
            Job("Disconnect", () => conn.Disconnect((agent, code) => result = code + " connected=" + connector.IsConnected()));
            // Closed only after the last job, since every job needs SingleServer.Update to answer.
            SingleServer.Close();
        }

        /// <summary>
        /// The server's side: every reply is made from the request it answers.
        /// </summary>
        static void SetReplies()
        {
            // Each handler fills the response from the request and returns the success code the
            // client's callback receives.
            SingleServer.SetOnAuthenticate((req, res) =>
            {
                res.message = "welcome " + req.accountId;
                return ResultCodeAuth.AUTH_SUCCESS;
            });
            SingleServer.SetOnGetChannelList((req, res) =>
            {
                res.channelList.AddRange(new[] { "ch-1", "ch-2" });
                return ResultCodeChannelList.CHANNEL_LIST_SUCCESS;
            });
            SingleServer.SetOnGetChannelCountInfo((req, res) =>
            {
                res.channelCountInfo = new ChannelCountInfo(req.channelId, 3, 1);
                return ResultCodeChannelCountInfo.CHANNEL_COUNT_INFO_SUCCESS;
            });
            SingleServer.SetOnLogin((req, res) =>
            {
                res.userId = 1000 + req.subId;
                return ResultCodeLogin.LOGIN_SUCCESS;
            });
            SingleServer.SetOnCreateRoom((req, res) =>
            {
                // The chained assignment stores the same id in the reply and in joinedRoom for the
                // next LeaveRoom.
                res.roomId = joinedRoom = 100;
                return ResultCodeCreateRoom.CREATE_ROOM_SUCCESS;
            });
            SingleServer.SetOnJoinRoom((req, res) =>
            {
                joinedRoom = req.roomId;
                res.roomName = "Room" + req.roomId;
                return ResultCodeJoinRoom.JOIN_ROOM_SUCCESS;
            });
            SingleServer.SetOnLeaveRoom((req, res) =>
            {
                // Whatever the last create, join, named, match handler or MatchUserDone push
                // stored is reported here.
                res.roomId = joinedRoom;
                return ResultCodeLeaveRoom.LEAVE_ROOM_SUCCESS;
            });
            SingleServer.SetOnNamedRoom((req, res) =>
            {
                res.roomId = joinedRoom = 200;
                res.created = true;
                return ResultCodeNamedRoom.NAMED_ROOM_SUCCESS;
            });
            SingleServer.SetOnMatchRoom((req, res) =>
            {
                res.roomId = joinedRoom = 300;
                res.roomName = req.roomType + "-300";
                res.created = req.create;
                return ResultCodeMatchRoom.MATCH_ROOM_SUCCESS;
            });
            SingleServer.SetOnSnapshot((req, res) =>
            {
                res.payload = req.payload;
                return ResultCodeSnapshot.SNAPSHOT_SUCCESS;
            });
            SingleServer.SetOnMoveChannel((req, res) => ResultCodeMoveChannel.MOVE_CHANNEL_SUCCESS);
            SingleServer.SetOnMatchUserStart((req, res) => ResultCodeMatchUserStart.MATCH_USER_START_SUCCESS);
            SingleServer.SetOnMatchUserCancel((req, res) => ResultCodeMatchUserCancel.MATCH_USER_CANCEL_SUCCESS);
            SingleServer.SetOnMatchPartyStart((req, res) => ResultCodeMatchPartyStart.MATCH_PARTY_START_SUCCESS);
            SingleServer.SetOnMatchPartyCancel((req, res) => ResultCodeMatchPartyCancel.MATCH_PARTY_CANCEL_SUCCESS);
            SingleServer.SetOnLogout((req, res) => ResultCodeLogout.LOGOUT_SUCCESS);
            // Ties EchoReq to EchoRes: the handler decodes the bytes as UTF-8, upper-cases them
            // invariantly and sends them back.
            SingleServer.SetEcho(EchoReq, EchoRes, (rcv, snd) =>
            {
                snd.setData(Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(rcv.GetBytes()).ToUpperInvariant()));
                return true;
            });
        }

        /// <summary>
        /// Starts a job, then updates the server and the connector until its callback sets a
        /// result or five seconds pass.
        /// </summary>
        static void Job(string name, Action start, Action update = null)
        {
            // Cleared before start so that the previous job's result cannot end this loop at once.
            result = null;
            start();
            // The five-second limit is measured in UTC so that local clock changes cannot shorten
            // or extend it.
            DateTime end = DateTime.UtcNow.AddSeconds(5);
            while (result == null && DateTime.UtcNow < end)
            {
                // Both sides run on this thread, so nothing is answered unless they are pumped
                // here; Sleep(1) keeps the loop from spinning.
                SingleServer.Update();
                connector.Update();
                update?.Invoke();
                Thread.Sleep(1);
            }
            // A job that got no callback in time is printed as "no answer".
            Console.WriteLine(name + ": " + (result ?? "no answer"));
        }

        static Packet Text(int customMsgId, string text)
        {
            // Wraps the UTF-8 bytes of text as a packet with the given custom message id.
            return Packet.CreateWithCustomMsg(customMsgId, Encoding.UTF8.GetBytes(text));
        }

        static string Text(Packet packet)
        {
            string text = Encoding.UTF8.GetString(packet.GetBytes());
            // Text of 20 characters or fewer is printed whole; 3000 characters print as the first
            // 10 followed by "... (3000 chars)".
            return text.Length > 20 ? text.Substring(0, 10) + "... (" + text.Length + " chars)" : text;
        }
    }
}
