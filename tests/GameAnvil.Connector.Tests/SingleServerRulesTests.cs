/*
 * Tests SingleServer's rule engine: states with start, update and end handlers, conditions and
 * value expressions over server, state, handler and message variables, and sequence and selection
 * handlers. It also covers server-side message handlers and the server's delay, auto-auth, pause
 * and stop controls. Rule tests that need no client skip Join, call ServerRestart to run start
 * handlers and call Update to advance states. The rest join first and check the client's callbacks
 * through Run.
 */
using System.Diagnostics;
using System.Text;
using GameAnvil.Defines;
using GameAnvil.User.Interface;
using Google.Protobuf;
using WellKnown = Google.Protobuf.WellKnownTypes;
using Protocol = Com.Privilix.Gameanvilcore.Protocol;

namespace GameAnvil.Tests;

public class SingleServerRulesTests : SingleServerSession
{
    /// <summary>
    /// CreateRoom called with a room type only sends an empty name, which is why
    /// CREATE_ROOM_SUCCESS results below end in a space.
    /// </summary>
    private DelUserOnCreateRoom onCreated => (a, code, id, name, p) => result = code + " " + name;

    private void AnswerCreateRoom() => SingleServer.SetOnCreateRoom((req, res) => ResultCodeCreateRoom.CREATE_ROOM_SUCCESS);

    [Fact]
    public void FirstSubStateStartsAndChangeStateSwitchesOnTheNextUpdate()
    {
        SingleServer.SetServerVariable("ends", 0);
        foreach (string name in new[] { "Lobby", "Game" })
            SingleServer.CreateState(name).SetHandlerOnStart(Handler.SetServerVar("state", name));
        SingleServer.GetState("Lobby").SetHandlerOnEnd(Handler.IncreaseServerVar("ends"));
        // ServerRestart starts the first state created, Lobby, whose start handler stores its
        // name.
        SingleServer.ServerRestart();
        Assert.Equal("Lobby", SingleServer.GetServerStringVariable("state"));

        // ChangeState accepts a known name and refuses an unknown one, but the switch waits for
        // the next Update. On that Update, Lobby's end handler runs once and Game's start handler
        // runs.
        Assert.True(SingleServer.GetState("Lobby").ChangeState("Game"));
        Assert.False(SingleServer.GetState("Lobby").ChangeState("Nowhere"));
        Assert.Equal("Lobby", SingleServer.GetServerStringVariable("state"));
        SingleServer.Update();
        Assert.Equal("Game", SingleServer.GetServerStringVariable("state"));
        Assert.Equal(1, SingleServer.GetServerIntVariable("ends"));
    }

    [Fact]
    public void ActiveSubStateAnswersBeforeTheRoot()
    {
        Join();
        SingleServer.SetEcho(1, 2, (rcv, snd) => { snd.setData(Encoding.UTF8.GetBytes("root")); return true; });
        SingleServer.CreateState("Inner").SetEcho(1, 2, (rcv, snd) => { snd.setData(Encoding.UTF8.GetBytes("inner")); return true; });
        SingleServer.ServerRestart();
        user.AddListener(2, (User.UserAgent a, ResultCode code, Packet p) => result += Text(p));

        // Both the root and the active Inner state echo id 1, and the reply that ends Run is the
        // Inner text.
        Assert.Equal("inner", Run(() => user.Send(Text(1, "hi")), 0.3));
    }

    [Theory]
    [InlineData(ConditionType.LessThen, 1, 2f, true)]
    [InlineData(ConditionType.LessThenOrEquals, 2, 2f, true)]
    [InlineData(ConditionType.Equals, 2, 3f, false)]
    [InlineData(ConditionType.GreaterThenOrEquals, 3, 2f, true)]
    [InlineData(ConditionType.GreaterThen, 2, 2f, false)]
    public void ConditionComparesNumbers(ConditionType type, int left, float right, bool expected)
    {
        // Ints and floats compare across types. 1 < 2 and 2 <= 2 hold, 2 == 3 and 2 > 2 do not,
        // and 3 >= 2 holds.
        Assert.Equal(expected, new Handler.Condition(type, Value.Const(left), Value.Const(right)).Execute());
    }

    [Fact]
    public void ConditionComparesStringsAndBoolsAndRefusesMixedTypes()
    {
        Assert.True(Handler.IsLessThen(Value.Const("a"), Value.Const("b")).Execute());
        Assert.True(Handler.IsFalse(Value.Const(false)).Execute());
        // A string compared with an int throws instead of converting.
        Assert.Throws<NotSupportedException>(() => Handler.IsEquals(Value.Const("1"), Value.Const(1)).Execute());
    }

    [Fact]
    public void SequenceStopsAtFirstFailureAndSelectionAtFirstSuccess()
    {
        // The first sequence fails at IsTrue(false) before setting first. The selection then moves
        // on, the second sequence succeeds, and the third child never runs.
        SingleServer.AddServerHandler(HandlerOrder.OnStart, Handler.Sel()
            .Add(Handler.Seq().Add(Handler.IsTrue(Value.Const(false))).Add(Handler.SetServerVar("path", "first")))
            .Add(Handler.Seq().Add(Handler.SetServerVar("path", "second")))
            .Add(Handler.SetServerVar("path", "third")));
        SingleServer.ServerRestart();

        Assert.Equal("second", SingleServer.GetServerStringVariable("path"));
    }

    [Fact]
    public void ConditionReadsTheVariablesOfItsState()
    {
        ServerState state = SingleServer.CreateState("Fight");
        state.SetVariable(VariableScope.State, "hp", 5);
        state.SetHandlerOnUpdate(Handler.Seq()
            .Add(Handler.IsLessThen(Value.StateVar("hp"), Value.Const(10)))
            .Add(Handler.SetServerVar("low", true)));
        SingleServer.ServerRestart();
        // The condition is an update handler, so one Update follows the restart. Since hp is 5,
        // below 10, low becomes true.
        SingleServer.Update();

        Assert.True(SingleServer.GetServerBoolVariable("low"));
    }

    [Fact]
    public void OperationReadsTheVariablesOfItsState()
    {
        ServerState state = SingleServer.CreateState("Round");
        state.SetVariable(VariableScope.State, "round", 1);
        // The start handler reads the state's own round, 1, and stores 1 + 1 = 2.
        state.SetHandlerOnStart(Handler.SetStateVar("round", Value.Sum(Value.StateVar("round"), Value.Const(1))));
        SingleServer.ServerRestart();

        Assert.Equal(2, state.GetIntVariable("round"));
    }

    [Fact]
    public void VariablesOfEachScopeTakeComputedValues()
    {
        ServerState state = SingleServer.CreateState("S");
        SingleServer.SetServerVariable("gone", true);
        // n is set to 7 and raised by 2 to 9. Avg(9, 2f) = 5.5. Div of two ints gives 9 / 2 = 4, a
        // whole number. gone is removed and reads back as null.
        state.SetHandlerOnStart(Handler.Seq()
            .Add(Handler.SetServerVar("n", 7))
            .Add(Handler.IncreaseServerVar("n", 2))
            .Add(Handler.SetStateVar("avg", Value.Avg(Value.ServerVar("n"), Value.Const(2f))))
            .Add(Handler.SetHandlerVar("half", Value.Div(Value.ServerVar("n"), Value.Const(2))))
            .Add(Handler.RemoveServerVar("gone")));
        SingleServer.ServerRestart();

        Assert.Equal(9, SingleServer.GetServerIntVariable("n"));
        Assert.Equal(5.5f, state.GetFloatVariable("avg"));
        Assert.Equal(4, SingleServer.Instance.GetHandlerIntVariable("half"));
        Assert.Null(SingleServer.GetServerVariable("gone"));
    }

    [Fact]
    public void MessageParamsOfWideNumberFieldsComputeAndBytesAreRefused()
    {
        try
        {
            // Each wrapper's field is named value and holds 6, covering 64-bit, unsigned and
            // double fields; 6 + 2 must come out as 8.
            foreach (IMessage msg in new IMessage[] { new WellKnown.Int64Value { Value = 6 }, new WellKnown.UInt32Value { Value = 6 }, new WellKnown.UInt64Value { Value = 6 }, new WellKnown.DoubleValue { Value = 6 } })
            {
                Value.CurrMsg = msg;
                Assert.Equal(8f, Convert.ToSingle(Value.Sum(Value.MsgParam("value"), Value.Const(2)).GetValue()));
            }
            Value.CurrMsg = new WellKnown.BytesValue { Value = ByteString.CopyFromUtf8("ab") };
            // A bytes field is refused with NotSupportedException when the value is copied.
            Assert.Throws<NotSupportedException>(() => Value.MsgParam("value").Copy());
        }
        finally { Value.CurrMsg = null; }
    }

    [Fact]
    public void ResponseMsgAnswersAnyRequestWithParamsNamedAsInTheProto()
    {
        Join();
        // Any request is answered with CreateRoomRes, with room_name copied from the request under
        // its proto field name. That is why Arena comes back.
        SingleServer.AddServerHandler(HandlerOrder.OnMessage, Handler.ResponseMsg<Protocol.CreateRoomRes>()
            .AddParam("room_name", Value.MsgParam("room_name")));

        Assert.Equal("CREATE_ROOM_SUCCESS Arena", Run(() => user.CreateRoom("Arena", "Battle", onCreated)));
    }

    [Fact]
    public void CustomHandlerOnMessageReceivesPackets()
    {
        Join();
        // The custom handler runs on any incoming message, here custom id 5, which has no echo,
        // and sends the notice.
        SingleServer.AddServerHandler(HandlerOrder.OnMessage, Handler.Custom(() => SingleServer.SendNotice("seen")));
        user.onNoticeListeners += (a, message) => result = message;

        Assert.Equal("seen", Run(() => user.Send(Text(5, "x"))));
    }

    [Theory]
    [InlineData(HandlerResult.Fail, "-1001")]
    [InlineData(HandlerResult.Exception, null)]
    [InlineData(ErrorCode.SYSTEM_ERROR, "1")]
    public void HandlerExceptionDecidesTheAnswer(ErrorCode errorCode, string expected)
    {
        Join();
        SingleServer.SetOnCreateRoom((req, res) => throw new SingleServerException(errorCode));

        // HandlerResult.Fail reaches the client as code -1001 and SYSTEM_ERROR as 1.
        // HandlerResult.Exception gives no answer within 0.3 s.
        Assert.Equal(expected, Run(() => user.CreateRoom("Battle", (a, code, id, name, p) => result = ((int)code).ToString()), 0.3));
    }

    [Fact]
    public void DelayHoldsTheAnswer()
    {
        Join();
        AnswerCreateRoom();
        // With a 0.3 s delay, the answer must take at least that long and arrive within 1.5 s.
        SingleServer.SetDelay(0.3f);
        Stopwatch watch = Stopwatch.StartNew();

        Assert.Equal("CREATE_ROOM_SUCCESS ", Run(() => user.CreateRoom("Battle", onCreated)));
        Assert.InRange(watch.Elapsed.TotalSeconds, 0.3, 1.5);
    }

    [Fact]
    public void AutoAuthAuthenticatesOnConnect()
    {
        // Auto-auth makes Connect also authenticate with these credentials. The auth listener
        // fires without an Authenticate call, and the server records account-9.
        SingleServer.SetAutoAuth(true, "device", "account-9", "pw");
        conn.onAuthenticationListeners += (a, code, users, message, p) => result = code + " " + a.GetAccountId();

        Assert.Equal("AUTH_SUCCESS account-9", Run(() => SingleServer.Connect()));
        Assert.Equal("account-9", SingleServer.Instance.accountId);
    }

    [Fact]
    public void PausedServerHoldsRequestsAndCountsPausedTime()
    {
        Join();
        ServerState state = SingleServer.CreateState("Timed");
        SingleServer.ServerRestart();
        AnswerCreateRoom();

        SingleServer.ServerPause();
        // While the server is paused, the request gets no answer within 0.3 s.
        Assert.Null(Run(() => user.CreateRoom("Battle", onCreated), 0.3));
        SingleServer.ServerResume();

        // The start action is empty: after resume, the held request is answered without a new
        // send.
        Assert.Equal("CREATE_ROOM_SUCCESS ", Run(() => { }));
        // PausedTime covers at least the 0.25 s spent paused and stays below ElapsedTime, so
        // ElapsedTime includes the paused time.
        Assert.InRange(state.PausedTime, 0.25f, state.ElapsedTime - 0.0001f);
    }

    [Fact]
    public void StoppedServerDropsPacketsAndRestartStartsAgain()
    {
        Join();
        SingleServer.SetServerVariable("starts", 0);
        SingleServer.AddServerHandler(HandlerOrder.OnStart, Handler.IncreaseServerVar("starts"));
        SingleServer.SetEcho(1, 2, (rcv, snd) => { snd.setData(rcv.GetBytes()); return true; });
        user.AddListener(2, (User.UserAgent a, ResultCode code, Packet p) => result = Text(p));

        SingleServer.ServerStop();
        Assert.Null(Run(() => user.Send(Text(1, "lost")), 0.3));
        SingleServer.ServerRestart();

        // Stopping runs no start handler and restarting runs it once, so starts is 1.
        Assert.Equal(1, SingleServer.GetServerIntVariable("starts"));
        // The echo sent while stopped was dropped, not queued: after restart, the first reply Run
        // sees is kept.
        Assert.Equal("kept", Run(() => user.Send(Text(1, "kept"))));
    }
}
