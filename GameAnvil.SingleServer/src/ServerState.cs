/*
 * A tree of server states: each node holds named child states, at most one active child, four
 * handler lists (start, update, message, end) and a table of named Values. Start on a root resets
 * timers and active children through the whole subtree, initializes this node's handlers, marks it
 * as SingleServer.Instance.CurrState, runs its start handlers and then starts its first registered
 * child the same way. Each tick OnUpdateInternal adds time, applies any change a child requested
 * through ChangeState, updates the active child and then runs its own update handlers. A message
 * goes to the deepest active state first and moves up to the parent only when no handler below
 * executed. The SetOn* methods wrap typed callbacks into OnMessage handlers that copy protocol
 * requests into request/response objects and copy the results back.
 */
using Com.Privilix.Gameanvilcore.Protocol;
using Google.Protobuf;
using GameAnvil.Network;
using System.Collections.Generic;

namespace GameAnvil
{
    #region State

    /// <summary>
    /// A node is attached with CreateSubState or AddSubState, which set its parent. Only the active
    /// child of each node is updated, receives messages and is ended, so at any time a single chain
    /// from the root down is live.
    /// </summary>
    [System.Serializable]
    public class ServerState
    {
        /// <summary>
        /// Used as the key in the parent's SubStateDict when the state is added. Renaming
        /// afterwards does not rekey that dictionary, so ChangeState and GetSubState keep using the
        /// old name.
        /// </summary>
        public string Name;
        /// <summary>
        /// Grows by deltaTime on every OnUpdateInternal call, paused or not, and is set back to 0
        /// by InitializeState on each Start. A child only accumulates time while it is its parent's
        /// active state.
        /// </summary>
        public float ElapsedTime { get; private set; }
        /// <summary>
        /// Grows only on paused ticks, so ElapsedTime - PausedTime is unpaused time. Example: three
        /// ticks of 0.1 with the second paused give ElapsedTime 0.3 and PausedTime 0.1.
        /// </summary>
        public float PausedTime { get; private set; }

        #region State Internal Variables

        /// <summary>
        /// Set by AddSubState through SetParent; stays null on a root, which makes ChangeState
        /// return false there.
        /// </summary>
        private ServerState ParentState; // only one
        /// <summary>
        /// The single active child; null until StartSubState picks one and cleared again by
        /// InitializeState and StopSubState.
        /// </summary>
        private ServerState CurrSubState; // only one
        /// <summary>
        /// A pending switch recorded by ChangeSubState. The swap happens only at the start of this
        /// node's next OnUpdateInternal, so a ChangeState made inside a message handler takes
        /// effect on the next tick; if several requests arrive before then, the last one wins.
        /// </summary>
        private ServerState NextSubState; // take care order with perform of change state

        /// <summary>
        /// Kept in step with SubStateList: the dictionary serves lookups by name, while the list
        /// keeps registration order, which decides the first child started and the order of
        /// recursive walks.
        /// </summary>
        private Dictionary<string, ServerState> SubStateDict = new Dictionary<string, ServerState>();
        private List<ServerState> SubStateList = new List<ServerState>();
        /// <summary>
        /// Keyed by name only; a later SetVariable with the same name replaces the Value whatever
        /// scope is passed.
        /// </summary>
        internal Dictionary<string, Value> VariablesDict = new Dictionary<string, Value>();

        /// <summary>
        /// Each list runs its handlers in the order they were added; AddHandler picks the list and
        /// binds the handler to this state.
        /// </summary>
        internal List<Handler> HandlersOnStart = new List<Handler>();
        internal List<Handler> HandlersOnUpdate = new List<Handler>();
        internal List<Handler> HandlersOnMessage = new List<Handler>();
        internal List<Handler> HandlersOnEnd = new List<Handler>();

        #endregion

        /// <summary>
        /// A new state has no parent, children, handlers or variables; it becomes part of a tree
        /// only through AddSubState.
        /// </summary>
        public ServerState(string name)
        {
            this.Name = name;
        }

        void SetParent(ServerState state)
        {
            this.ParentState = state;
        }

        /// <summary>
        /// Recurses into every registered child, active or not, so a restarted subtree has all
        /// timers at zero and no active child, and StartSubState then begins again from the first
        /// child.
        /// </summary>
        void InitializeState()
        {
            ElapsedTime = 0;
            PausedTime = 0;

            this.CurrSubState = null;

            foreach (ServerState state in SubStateList)
            {
                state.InitializeState();
            }
        }

        /// <summary>
        /// Only this state's own handlers are initialized here; a child's handlers are initialized
        /// when that child is itself started through Start.
        /// </summary>
        void InitializeHandlers()
        {
            foreach (Handler handler in this.HandlersOnStart)
                handler.Initialize();

            foreach (Handler handler in this.HandlersOnUpdate)
                handler.Initialize();

            foreach (Handler handler in this.HandlersOnMessage)
                handler.Initialize();

            foreach (Handler handler in this.HandlersOnEnd)
                handler.Initialize();
        }

        #region State Root Start, change and End

        /// <summary>
        /// The order matters: state and handlers are reset before OnStartInternal runs the start
        /// handlers, so those handlers see zeroed timers and the children are started only after
        /// the parent's start handlers.
        /// </summary>
        internal void Start()
        {
            SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]Start()");

            this.InitializeState();
            this.InitializeHandlers();

            this.OnStartInternal();
        }

        #endregion

        /// <summary>
        /// Asks the parent to switch to the sibling with this name; the switch is only recorded and
        /// happens on the parent's next update. Returns false on a root or when the parent has no
        /// child of that name.
        /// </summary>
        public bool ChangeState(string state)
        {
            if (this.ParentState == null)
                return false;

            SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]Change(" + state + ")");
            return this.ParentState.ChangeSubState(state);
        }

        /// <summary>
        /// Runs end handlers of the active descendants first, deepest first, then of this state,
        /// and clears the active-child chain.
        /// </summary>
        internal void Stop()
        {
            SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]Stop()");

            OnEndInternal();
        }

        #region State Handler

        /// <summary>
        /// SetState binds the handler to this state before it is stored. Any order other than
        /// OnStart, OnEnd and OnMessage falls into the update list, matching ClearHandlers below.
        /// </summary>
        public void AddHandler(HandlerOrder order, Handler handler)
        {
            SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]AddHandler(" + order + ", " + handler + ")");
            handler.SetState(this);

            switch (order)
            {
                case HandlerOrder.OnStart: this.HandlersOnStart.Add(handler); break;
                case HandlerOrder.OnEnd: this.HandlersOnEnd.Add(handler); break;
                case HandlerOrder.OnMessage: this.HandlersOnMessage.Add(handler); break;
                default: this.HandlersOnUpdate.Add(handler); break;
            }
        }

        /// <summary>
        /// Uses the same mapping as AddHandler, so any unlisted order clears the update list.
        /// </summary>
        public void ClearHandlers(HandlerOrder order)
        {
            SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]ClearHandler(" + order + ")");

            switch (order)
            {
                case HandlerOrder.OnStart: this.HandlersOnStart.Clear(); break;
                case HandlerOrder.OnEnd: this.HandlersOnEnd.Clear(); break;
                case HandlerOrder.OnMessage: this.HandlersOnMessage.Clear(); break;
                default: this.HandlersOnUpdate.Clear(); break;
            }
        }

        /// <summary>
        /// Empties all four handler lists; variables and child states are kept.
        /// </summary>
        public void ClearHandlers()
        {
            this.HandlersOnStart.Clear();
            this.HandlersOnEnd.Clear();
            this.HandlersOnMessage.Clear();
            this.HandlersOnUpdate.Clear();
        }

        #region Set Echo : Deprecated, Please set ResponseHandler for getting Session from client.

        /// <summary>
        /// Adds an OnMessage echo handler built by Handler.Echo for the Rcv/Snd pair; the SetEcho
        /// overloads below differ only in the delegate or custom message ids passed on.
        /// </summary>
        public void SetEcho<Rcv, Snd>() where Rcv : IMessage where Snd : IMessage, new()
        {
            this.AddHandler(HandlerOrder.OnMessage, Handler.Echo<Rcv, Snd>());
        }

        public void SetEcho<Rcv, Snd>(Handler.DelSendMessage<Rcv, Snd> del) where Rcv : IMessage where Snd : IMessage, new()
        {
            this.AddHandler(HandlerOrder.OnMessage, Handler.Echo<Rcv, Snd>(del));
        }

        public void SetEcho(int rcvCustomMsgId, int sndCustomMsgId, Handler.DelSendCustomMessage del)
        {
            this.AddHandler(HandlerOrder.OnMessage, Handler.Echo(rcvCustomMsgId, sndCustomMsgId, del));
        }

        /// <summary>
        /// Builds the same handler as SetEcho&lt;Rcv, Snd&gt;() with no delegate.
        /// </summary>
        public void SetBaseEcho<Rcv, Snd>() where Rcv : IMessage where Snd : IMessage, new()
        {
            this.AddHandler(HandlerOrder.OnMessage, Handler.Echo<Rcv, Snd>());
        }

        /// <summary>
        /// Unlike the public overloads this uses Handler.SetBaseEcho; the SetOnClientStateOk,
        /// SetOnMultiSend and pause/resume adapters below register through it with a delegate that
        /// returns a bool.
        /// </summary>
        internal void SetBaseEcho<Rcv, Snd>(Handler.DelSendMessage<Rcv, Snd> del) where Rcv : IMessage where Snd : IMessage, new()
        {
            this.AddHandler(HandlerOrder.OnMessage, Handler.SetBaseEcho<Rcv, Snd>(del));
        }

        #endregion

        #region Set Response

        /// <summary>
        /// Adds an OnMessage response handler from Handler.Response; the overloads below pass a
        /// typed delegate or a pair of custom message ids.
        /// </summary>
        public void SetResponse<Rcv, Snd>() where Rcv : IMessage where Snd : IMessage, new()
        {
            this.AddHandler(HandlerOrder.OnMessage, Handler.Response<Rcv, Snd>());
        }

        public void SetResponse<Rcv, Snd>(Handler.DelResponseMessage<Rcv, Snd> del) where Rcv : IMessage where Snd : IMessage, new()
        {
            this.AddHandler(HandlerOrder.OnMessage, Handler.Response<Rcv, Snd>(del));
        }

        public void SetResponse(int rcvCustomMsgId, int sndCustomMsgId, Handler.DelResponseCustomMessage del)
        {
            this.AddHandler(HandlerOrder.OnMessage, Handler.Response(rcvCustomMsgId, sndCustomMsgId, del));
        }

        /// <summary>
        /// The callback fills a fresh Snd and an application Payload; returning false answers with
        /// HandlerResult.ExcRespHandler and leaves the multi message unfilled. On success the payload
        /// goes into multi.Payload and the Snd is packed as the reply.
        /// </summary>
        public void SetMultiResponse<Rcv, Snd>(Handler.DelResponseMultiMessage<Rcv, Snd, Payload> del) where Rcv : IMessage where Snd : IMessage, new()
        {
            // Registers a base response whose reply type is MultiMessage, so a single reply
            // carries both the packed Snd in Reply and the application payload in Payload.
            this.AddHandler(HandlerOrder.OnMessage, Handler.BaseResponse(new Handler.DelBaseResponseMessage<Rcv, MultiMessage>((rcv, multi) =>
            {
                // A fresh Snd and Payload are created for every message, so nothing the callback
                // filled carries over between requests.
                Snd snd = new Snd();
                Payload appPayload = new Payload();

                if (del(rcv, snd, appPayload) == false)
                    return HandlerResult.ExcRespHandler;

                // GameAnvil Payload to GameAnvil BasePayload => Packet Payload
                multi.Payload.Add(appPayload.ToBasePayloads());

                // Snd IMessage to GameAnvil BasePayload
                multi.Reply = new Packet(snd).ToBasePayload();

                return ErrorCode.Success;
            })));
        }

        /// <summary>
        /// Registers Handler.BaseResponse for the Rcv/Snd pair with no callback.
        /// </summary>
        public void SetBaseResponse<Rcv, Snd, Ret>() where Rcv : IMessage where Snd : IMessage, new()
        {
            this.AddHandler(HandlerOrder.OnMessage, Handler.BaseResponse<Rcv, Snd>());
        }

        /// <summary>
        /// Used by every SetOn* adapter below; each lambda it receives returns the result code
        /// built from the callback's result, or HandlerResult.ExcRespHandler where the callback can
        /// refuse.
        /// </summary>
        internal void SetBaseResponse<Rcv, Snd>(Handler.DelBaseResponseMessage<Rcv, Snd> del) where Rcv : IMessage where Snd : IMessage, new()
        {
            this.AddHandler(HandlerOrder.OnMessage, Handler.BaseResponse<Rcv, Snd>(del));
        }


        #endregion

        #region Setting Handler List

        /// <summary>
        /// Each SetHandlerOn* method appends through AddHandler rather than replacing, so calling
        /// it twice leaves two handlers that both run; the DelCustomHandler overloads wrap the
        /// delegate with Handler.Custom first.
        /// </summary>
        public void SetHandlerOnStart(Handler handler)
        {
            this.AddHandler(HandlerOrder.OnStart, handler);
        }
        public void SetHandlerOnStart(Handler.DelCustomHandler handler)
        {
            this.SetHandlerOnStart(Handler.Custom(handler));
        }

        public void SetHandlerOnUpdate(Handler handler)
        {
            this.AddHandler(HandlerOrder.OnUpdate, handler);
        }
        public void SetHandlerOnUpdate(Handler.DelCustomHandler handler)
        {
            this.SetHandlerOnUpdate(Handler.Custom(handler));
        }

        public void SetHandlerOnEnd(Handler handler)
        {
            this.AddHandler(HandlerOrder.OnEnd, handler);
        }
        public void SetHandlerOnEnd(Handler.DelCustomHandler handler)
        {
            this.SetHandlerOnEnd(Handler.Custom(handler));
        }

        #endregion
        #endregion

        #region State Variables

        /// <summary>
        /// Binds the Value to this state through value.State, then inserts or overwrites under
        /// name. value must not be null: the trace log reads value.Type and GetValue before
        /// anything is stored.
        /// </summary>
        public void SetVariable(VariableScope scope, string name, Value value)
        {
            SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]SetVariable(" + name + ", " + value.Type + ", " + value.GetValue() + ")");
            value.State = this;
            if (this.VariablesDict.ContainsKey(name))
                this.VariablesDict[name] = value;
            else
                this.VariablesDict.Add(name, value);
        }

        /// <summary>
        /// The bool, int, float and string overloads wrap the value with Value.Const and go through
        /// the Value overload above.
        /// </summary>
        public void SetVariable(VariableScope scope, string name, bool value)
        {
            SetVariable(scope, name, Value.Const(value));
        }

        public void SetVariable(VariableScope scope, string name, int value)
        {
            SetVariable(scope, name, Value.Const(value));
        }

        public void SetVariable(VariableScope scope, string name, float value)
        {
            SetVariable(scope, name, Value.Const(value));
        }

        public void SetVariable(VariableScope scope, string name, string value)
        {
            SetVariable( scope, name, Value.Const(value));
        }

        /// <summary>
        /// Looks only in this state's own dictionary, never in the parent's or children's, and
        /// returns null when the name is absent.
        /// </summary>
        public Value GetVariable(string name)
        {
            if (this.VariablesDict.ContainsKey(name))
            {
                SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]GetVariable(" + name + ") - (" + this.VariablesDict[name].Type + ")" + this.VariablesDict[name].GetValue());
                return this.VariablesDict[name];
            }

            return null;
        }

        /// <summary>
        /// The typed getters turn a missing name into a default: false, 0, 0.0f and null; for
        /// example GetIntVariable("x") on a state without "x" returns 0, which cannot be told apart
        /// from a stored 0.
        /// </summary>
        public bool GetBoolVariable(string name)
        {
            Value val = GetVariable(name);
            return val != null && val.GetBool();
        }

        public int GetIntVariable(string name)
        {
            Value val = GetVariable(name);

            return val == null ? 0 : val.GetInt();
        }

        public float GetFloatVariable(string name)
        {
            Value val = GetVariable(name);

            return val == null ? 0.0f : val.GetFloat();
        }

        public string GetStringVariable(string name)
        {
            Value val = GetVariable(name);

            return val == null ? null : val.GetString();
        }

        /// <summary>
        /// Returns true only when the name existed and was removed, false otherwise.
        /// </summary>
        public bool RemoveVariable(string name)
        {
            SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]RemoveVariable(" + name + ")");
            if (this.VariablesDict.ContainsKey(name))
            {
                this.VariablesDict.Remove(name);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes every variable of this state only, with no trace log.
        /// </summary>
        public void ClearVariables()
        {
            this.VariablesDict.Clear();
        }

        #endregion

        #region State Event

        /// <summary>
        /// Searches every registered sub state, not just the active one, so this answers whether
        /// any state in the tree could handle the id. An OnMessage handler that is not a
        /// Handler.SendMessage names no message, so it takes every id.
        /// </summary>
        public bool HasHandlerForMessage(int msgId)
        {
            // Children are searched first and each searches its own children, so the whole
            // registered tree is covered before this state's own handlers.
            foreach (ServerState state in SubStateList)
            {
                if (state.HasHandlerForMessage(msgId))
                    return true;
            }

            foreach (Handler handler in this.HandlersOnMessage)
            {
                if (!(handler is Handler.SendMessage) || ((Handler.SendMessage)handler).IsForMessage(msgId))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// CurrState is set before the start handlers run, so they see this state as current;
        /// StartSubState then starts the first child, which sets CurrState again. Example: starting
        /// root with first child A whose first child is A1 sets CurrState to root, then A, then A1,
        /// which remains current.
        /// </summary>
        void OnStartInternal()
        {
            SingleServer.Instance.CurrState = this;
            OnStart();
            StartSubState();
        }

        /// <summary>
        /// Overriding without calling base skips the start handlers. The trace line is written only
        /// when at least one start handler exists.
        /// </summary>
        public virtual void OnStart()
        {
            if (this.HandlersOnStart.Count > 0)
            {
                foreach (Handler handler in this.HandlersOnStart)
                    handler.Execute();

                SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]OnStart() excute " + this.HandlersOnStart.Count + " handlers");
            }
        }

        /// <summary>
        /// Order within a tick: add time, apply a pending switch, update the active child, then run
        /// this state's update handlers, so on each tick children run before their parents.
        /// </summary>
        internal void OnUpdateInternal(float deltaTime, bool IsPaused)
        {
            ElapsedTime += deltaTime;
            if (IsPaused)
                PausedTime += deltaTime;

            // The current child is stopped (end handlers down its active chain) before the next
            // one is started with reset timers and initialized handlers. Changing to the state
            // that is already active therefore restarts it: ChangeState("A") while A is active
            // runs A's end handlers and then its start handlers.
            if (this.NextSubState != null)
            {
                this.CurrSubState.Stop();
                this.NextSubState.Start();
                this.CurrSubState = this.NextSubState;
                this.NextSubState = null;
            }

            // A child started by the swap above is updated in the same tick, so its first update
            // sees ElapsedTime equal to deltaTime.
            if (this.CurrSubState != null)
                this.CurrSubState.OnUpdateInternal(deltaTime, IsPaused);

            OnUpdate(IsPaused);
        }

        /// <summary>
        /// Update handlers run on paused ticks as well; IsPaused only changes PausedTime and is
        /// passed to overrides.
        /// </summary>
        public virtual void OnUpdate(bool IsPaused)
        {
            foreach (Handler handler in this.HandlersOnUpdate)
                handler.Execute();
        }

        /// <summary>
        /// Stops at the deepest level where at least one handler executed, so a parent's message
        /// handlers never run for a message its active child handled.
        /// </summary>
        internal bool OnMessageInternal(int seqNo, IMessage message)
        {
            if (this.CurrSubState != null && this.CurrSubState.OnMessageInternal(seqNo, message))
                return true;

            return OnMessage(seqNo, message);
        }

        /// <summary>
        /// Value.CurrSeqNo and Value.CurrMsg are shared context that handlers read while Execute
        /// runs; they are reset after the loop so reads outside a dispatch see null and 0. Every
        /// handler runs, not only the first match, and the message counts as handled when any of
        /// them executed.
        /// </summary>
        public virtual bool OnMessage(int seqNo, IMessage message)
        {
            Value.CurrSeqNo = seqNo;
            Value.CurrMsg = message;

            int executed = 0;
            foreach (Handler handler in this.HandlersOnMessage)
            {
                if (handler.Execute())
                    executed++;
            }

            Value.CurrMsg = null;
            Value.CurrSeqNo = 0;

            // Ping messages are left out of the trace log; all others log how many handlers
            // executed.
            if (!(message is Com.Privilix.Gameanvilcore.Protocol.Ping))
                SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]OnMessage() excute " + executed + " handlers for " + message.GetType().Name);

            return executed > 0;
        }

        /// <summary>
        /// Routes an internal packet the same way, unwrapping it with getPacket only at the level
        /// whose own handlers are tried.
        /// </summary>
        internal bool OnMessageInternal(int seqNo, InternalPacket internalPacket)
        {
            if (this.CurrSubState != null && this.CurrSubState.OnMessageInternal(seqNo, internalPacket))
                return true;

            return OnMessage(seqNo, internalPacket.getPacket());
        }

        /// <summary>
        /// GetIMessage can return null for a custom message id; handlers then see a null CurrMsg
        /// and must work from CurrPacket instead, and the log line falls back to the custom message
        /// index.
        /// </summary>
        public virtual bool OnMessage(int seqNo, Packet packet)
        {
            // CurrPacket is set alongside CurrMsg so handlers can read the raw packet, which is
            // the only source when GetIMessage yields null.
            IMessage message = SingleServer.Instance.GetIMessage(packet);
            Value.CurrSeqNo = seqNo;
            Value.CurrMsg = message;
            Value.CurrPacket = packet;

            int executed = 0;
            foreach (Handler handler in this.HandlersOnMessage)
            {
                if (handler.Execute())
                    executed++;
            }

            // All three shared values are reset after dispatch so no handler outside this call
            // sees this packet.
            Value.CurrPacket = null;
            Value.CurrMsg = null;
            Value.CurrSeqNo = 0;

            if (!(message is Com.Privilix.Gameanvilcore.Protocol.Ping))
            {
                if (message != null)
                    SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]OnMessage() excute " + executed + " handlers for " + message.GetType().Name);
                else
                    SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]OnMessage() excute " + executed + " handlers for CustomMessage " + ProtocolManager.GetInstance().GetMsgIndex(packet.GetMsgId()));
            }

            return executed > 0;
        }

        /// <summary>
        /// Ends the active chain bottom-up: for root, A and A1 active, A1's end handlers run, then
        /// A's, then root's. StopSubState afterwards only clears the active pointers along the
        /// chain.
        /// </summary>
        void OnEndInternal()
        {
            if (this.CurrSubState != null)
                this.CurrSubState.OnEndInternal();

            OnEnd();
            StopSubState();
        }

        /// <summary>
        /// Overriding without calling base skips the end handlers; the trace line is written only
        /// when end handlers exist.
        /// </summary>
        public virtual void OnEnd()
        {
            if (this.HandlersOnEnd.Count > 0)
            {
                foreach (Handler handler in this.HandlersOnEnd)
                    handler.Execute();

                SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]OnEnd() excute " + this.HandlersOnEnd.Count + " handlers");
            }
        }

        #endregion

        #region Sub State

        /// <summary>
        /// A name that is already registered returns the existing child instead of creating a new
        /// one; "Root" is rejected by AddSubState with NotSupportedException.
        /// </summary>
        public ServerState CreateSubState(string name)
        {
            if (!this.SubStateDict.ContainsKey(name))
            {
                ServerState state = new ServerState(name);
                AddSubState(state);
                return state;
            }

            SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]CreateState(" + name + ") - " + name + " is already exist.");
            return this.SubStateDict[name];
        }

        /// <summary>
        /// "Root" is reserved and throws. A duplicate name is only logged: the passed state is not
        /// attached, its parent is not set, and the child already registered under that name stays.
        /// </summary>
        public void AddSubState(ServerState state)
        {
            SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]AddSubState(" + state.Name + ")");

            if (state.Name == "Root")
                throw new System.NotSupportedException("SubState name 'Root' is not allowed.");

            if (!this.SubStateDict.ContainsKey(state.Name))
            {
                state.SetParent(this);
                this.SubStateDict.Add(state.Name, state);
                this.SubStateList.Add(state);
                return;
            }

            SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]AddSubState(" + state.Name + ") - " + state.Name + " is already exist.");
        }

        /// <summary>
        /// Looks only at direct children and returns null for an unknown name.
        /// </summary>
        public ServerState GetSubState(string name)
        {
            SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]GetSubState(" + name + ")");
            if (this.SubStateDict.ContainsKey(name))
                return this.SubStateDict[name];

            return null;
        }

        /// <summary>
        /// Only the two collections change; if the removed state is the active or pending child,
        /// CurrSubState or NextSubState still refer to it, and the removed state keeps its
        /// ParentState.
        /// </summary>
        public ServerState RemoveSubState(string name)
        {
            ServerState state = null;
            SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]GetSubState(" + name + ")");
            if (this.SubStateDict.ContainsKey(name))
            {
                state = this.SubStateDict[name];
                this.SubStateDict.Remove(name);
                this.SubStateList.Remove(state);
            }

            return state;
        }

        /// <summary>
        /// Empties both collections; CurrSubState and NextSubState are left as they are.
        /// </summary>
        public void ClearSubState()
        {
            SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]ClearSubState()");
            this.SubStateDict.Clear();
            this.SubStateList.Clear();
        }

        /// <summary>
        /// The first child in registration order becomes active and is started recursively. Because
        /// InitializeState clears CurrSubState during Start, this branch always starts the first
        /// child when called from OnStartInternal.
        /// </summary>
        void StartSubState()
        {
            if (this.SubStateList.Count > 0)
            {
                if (this.CurrSubState == null)
                {
                    SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]StartSubState() - " + this.SubStateList[0].Name);
                    this.CurrSubState = this.SubStateList[0];
                    this.CurrSubState.Start();
                    return;
                }

                SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]StartSubState() - Substate " + this.CurrSubState.Name + " is already started.");
                return;
            }

            SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]StartSubState() - No Substate to Start.");
        }

        /// <summary>
        /// Walks down the active chain clearing CurrSubState at each level without running
        /// handlers; end handlers have already run in OnEndInternal.
        /// </summary>
        void StopSubState()
        {
            if (this.CurrSubState != null)
            {
                SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]StopSubState()");
                this.CurrSubState.StopSubState();
                this.CurrSubState = null;
                return;
            }

            SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]StopSubState() - No Substate to Stop.");
        }

        /// <summary>
        /// Only records the target; OnUpdateInternal performs the stop and start. An unknown name
        /// leaves any earlier pending switch in place and returns false.
        /// </summary>
        bool ChangeSubState(string name)
        {
            if (this.SubStateDict.ContainsKey(name))
            {
                SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]ChangeSubState(" + name + ")");
                this.NextSubState = this.SubStateDict[name];
                return true;
            }

            SingleServer.onLog(Defines.LogLevel.Trace, "[State:" + this.Name + "]ChangeSubState(" + name + ") - No Substate with name : " + name);
            return false;
        }

        #endregion

        #region Set Status Event

        /// <summary>
        /// Copies the request fields into an AuthenticationReq and fills the response's ServiceIds
        /// from SingleServer.Instance.serviceIds before the callback runs. Afterwards each
        /// LoginedUserInfo the callback added is converted, with its numeric ServiceId looked up by
        /// ServiceName in the same serviceIds map.
        /// </summary>
        public void SetOnAuthenticate(DelOnAuthenticate onAuthenticate)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.AuthenticationReq, Com.Privilix.Gameanvilcore.Protocol.AuthenticationRes>((req, res) =>
            {
                AuthenticationReq gameAnvilReq = new AuthenticationReq();
                gameAnvilReq.accountId = req.AccountId;
                gameAnvilReq.password = req.Password;
                gameAnvilReq.deviceId = req.DeviceId;
                gameAnvilReq.payload = req.Payload.ToGameAnvilPayload();
                AuthenticationRes gameAnvilRes = new AuthenticationRes();
                gameAnvilRes.loginedUserInfoList = new List<Connection.ConnectionAgent.LoginedUserInfo>();
                gameAnvilRes.payload = new Payload();
                foreach (var serviceId in SingleServer.Instance.serviceIds)
                {
                    res.ServiceIds.Add(serviceId.Key, serviceId.Value);
                }
                Defines.ResultCodeAuth resultCodeAuth = onAuthenticate(gameAnvilReq, gameAnvilRes);
                foreach (var info in gameAnvilRes.loginedUserInfoList)
                {
                    Com.Privilix.Gameanvilcore.Protocol.LoginedUserInfo userInfo = new Com.Privilix.Gameanvilcore.Protocol.LoginedUserInfo();
                    userInfo.UserId = info.UserID;
                    userInfo.ServiceId = SingleServer.Instance.serviceIds[info.ServiceName];
                    userInfo.SubId = info.SubId;
                    userInfo.UserType = info.UserType;
                    userInfo.ChannelId = info.ChannelId;
                    res.UserList.Add(userInfo);
                }

                res.Message = gameAnvilRes.message;
                res.Payload.Add(gameAnvilRes.payload.ToBasePayloads());
                // The callback's enum result is cast to int and mapped by
                // SingleServer.ToBaseErrorCode; every SetOn* adapter below returns its result the
                // same way.
                return SingleServer.ToBaseErrorCode((int)resultCodeAuth);
            });
        }

        /// <summary>
        /// The callback fills channelList, which is appended to the protocol response as is.
        /// </summary>
        public void SetOnGetChannelList(DelOnGetChannelList onGetChannelList)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.GetChannelListReq, Com.Privilix.Gameanvilcore.Protocol.GetChannelListRes>((req, res) =>
            {
                GetChannelListReq gameAnvilReq = new GetChannelListReq();
                gameAnvilReq.serviceId = req.ServiceId;
                GetChannelListRes gameAnvilRes = new GetChannelListRes();
                Defines.ResultCodeChannelList resultCodeChannelList = onGetChannelList(gameAnvilReq, gameAnvilRes);
                res.ChannelList.AddRange(gameAnvilRes.channelList);
                return SingleServer.ToBaseErrorCode((int)resultCodeChannelList);
            });
        }

        /// <summary>
        /// Only the callback's channelInfo payload is carried back, wrapped in a new protocol
        /// ChannelInfo.
        /// </summary>
        public void SetOnGetChannelInfo(DelOnGetChannelInfo onGetChannelInfo)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.GetChannelInfoReq, Com.Privilix.Gameanvilcore.Protocol.GetChannelInfoRes>((req, res) =>
            {
                GetChannelInfoReq gameAnvilReq = new GetChannelInfoReq();
                gameAnvilReq.serviceId = req.ServiceId;
                gameAnvilReq.channelId = req.ChannelId;
                GetChannelInfoRes gameAnvilRes = new GetChannelInfoRes();
                Defines.ResultCodeChannelInfo resultCodeChannelInfo = onGetChannelInfo(gameAnvilReq, gameAnvilRes);

                Com.Privilix.Gameanvilcore.Protocol.ChannelInfo channelInfo = new Com.Privilix.Gameanvilcore.Protocol.ChannelInfo();
                channelInfo.Payload.Add(gameAnvilRes.channelInfo.ToBasePayloads());

                res.ChannelInfo = channelInfo;
                return SingleServer.ToBaseErrorCode((int)resultCodeChannelInfo);
            });
        }

        /// <summary>
        /// Each entry of the callback's channelInfo map becomes a protocol ChannelInfo under the
        /// same key, holding only that entry's payload.
        /// </summary>
        public void SetOnGetAllChannelInfo(DelOnGetAllChannelInfo onGetAllChannelInfo)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.GetAllChannelInfoReq, Com.Privilix.Gameanvilcore.Protocol.GetAllChannelInfoRes>((req, res) =>
            {
                GetAllChannelInfoReq gameAnvilReq = new GetAllChannelInfoReq();
                gameAnvilReq.serviceId = req.ServiceId;
                GetAllChannelInfoRes gameAnvilRes = new GetAllChannelInfoRes();
                Defines.ResultCodeAllChannelInfo resultCodeAllChannelInfo = onGetAllChannelInfo(gameAnvilReq, gameAnvilRes);
                foreach (var kvp in gameAnvilRes.channelInfo)
                {
                    Com.Privilix.Gameanvilcore.Protocol.ChannelInfo channelInfo = new Com.Privilix.Gameanvilcore.Protocol.ChannelInfo();
                    channelInfo.Payload.Add(kvp.Value.ToBasePayloads());
                    res.ChannelInfo.Add(kvp.Key, channelInfo);
                }
                return SingleServer.ToBaseErrorCode((int)resultCodeAllChannelInfo);
            });
        }

        /// <summary>
        /// Copies channel id, user count and room count from the callback's channelCountInfo
        /// through its getters.
        /// </summary>
        public void SetOnGetChannelCountInfo(DelOnGetChannelCountInfo onGetChannelCountInfo)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.GetChannelCountInfoReq, Com.Privilix.Gameanvilcore.Protocol.GetChannelCountInfoRes>((req, res) =>
            {
                GetChannelCountInfoReq gameAnvilReq = new GetChannelCountInfoReq();
                gameAnvilReq.serviceId = req.ServiceId;
                gameAnvilReq.channelId = req.ChannelId;
                GetChannelCountInfoRes gameAnvilRes = new GetChannelCountInfoRes();
                Defines.ResultCodeChannelCountInfo resultCodeChannelCountInfo = onGetChannelCountInfo(gameAnvilReq, gameAnvilRes);
                Com.Privilix.Gameanvilcore.Protocol.ChannelCountInfo channelCountInfo = new Com.Privilix.Gameanvilcore.Protocol.ChannelCountInfo();
                channelCountInfo.ChannelId = gameAnvilRes.channelCountInfo.GetChannelId();
                channelCountInfo.UserCount = gameAnvilRes.channelCountInfo.GetUserCount();
                channelCountInfo.RoomCount = gameAnvilRes.channelCountInfo.GetRoomCount();

                res.ChannelCountInfo = channelCountInfo;
                return SingleServer.ToBaseErrorCode((int)resultCodeChannelCountInfo);
            });
        }

        public void SetOnGetAllChannelCountInfo(DelOnGetAllChannelCountInfo onGetAllChannelCountInfo)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.GetAllChannelCountInfoReq, Com.Privilix.Gameanvilcore.Protocol.GetAllChannelCountInfoRes>((req, res) =>
            {
                GetAllChannelCountInfoReq gameAnvilReq = new GetAllChannelCountInfoReq();
                gameAnvilReq.serviceId = req.ServiceId;
                GetAllChannelCountInfoRes gameAnvilRes = new GetAllChannelCountInfoRes();
                Defines.ResultCodeAllChannelCountInfo resultCodeAllChannelCountInfo = onGetAllChannelCountInfo(gameAnvilReq, gameAnvilRes);
                foreach (var kvp in gameAnvilRes.channelCountInfo)
                {
                    Com.Privilix.Gameanvilcore.Protocol.ChannelCountInfo channelCountInfo = new Com.Privilix.Gameanvilcore.Protocol.ChannelCountInfo();
                    channelCountInfo.ChannelId = kvp.Value.GetChannelId();
                    channelCountInfo.UserCount = kvp.Value.GetUserCount();
                    channelCountInfo.RoomCount = kvp.Value.GetRoomCount();
                    res.ChannelCountInfo.Add(kvp.Key, channelCountInfo);
                }
                return SingleServer.ToBaseErrorCode((int)resultCodeAllChannelCountInfo);
            });
        }

        /// <summary>
        /// The response object starts with the request's channelId and userType and the server's
        /// serviceId, so a callback that changes nothing answers with those; every response field
        /// is then copied back, including the rejoin and matching data.
        /// </summary>
        public void SetOnLogin(DelOnLogin onLogin)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.LoginReq, Com.Privilix.Gameanvilcore.Protocol.LoginRes>((req, res) =>
            {
                LoginReq gameAnvilReq = new LoginReq();
                gameAnvilReq.subId = req.SubId;
                gameAnvilReq.channelId = req.ChannelId;
                gameAnvilReq.payload = req.Payload.ToGameAnvilPayload();
                gameAnvilReq.userType = req.UserType;
                LoginRes gameAnvilRes = new LoginRes();
                gameAnvilRes.channelId = gameAnvilReq.channelId;
                gameAnvilRes.serviceId = SingleServer.Instance.serviceId;
                gameAnvilRes.userType = gameAnvilReq.userType;
                Defines.ResultCodeLogin resultCodeLogin = onLogin(gameAnvilReq, gameAnvilRes);
                res.UserId = gameAnvilRes.userId;
                res.UserType = gameAnvilRes.userType;
                res.ChannelId = gameAnvilRes.channelId;
                res.ServiceId = gameAnvilRes.serviceId;
                res.Payload.Add(gameAnvilRes.payload.ToBasePayloads());
                res.IsRelogined = gameAnvilRes.isRelogined;
                res.RejoinedRoomId = gameAnvilRes.rejoinedRoomId;
                res.RejoinedRoomName = gameAnvilRes.rejoinedRoomName;
                res.RoomRejoinPayload.Add(gameAnvilRes.roomRejoinPayload.ToBasePayloads());
                res.IsUserMatching = gameAnvilRes.isMatching;
                return SingleServer.ToBaseErrorCode((int)resultCodeLogin);
            });
        }

        /// <summary>
        /// The callback's resultCode is copied into the response body, separate from the result
        /// code this lambda returns.
        /// </summary>
        public void SetOnMatchRoom(DelOnMatchRoom onMatchRoom)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.MatchRoomReq, Com.Privilix.Gameanvilcore.Protocol.MatchRoomRes>((req, res) =>
            {
                MatchRoomReq gameAnvilReq = new MatchRoomReq();
                gameAnvilReq.create = req.Create;
                gameAnvilReq.roomType = req.RoomType;
                gameAnvilReq.payload = req.Payload.ToGameAnvilPayload();
                gameAnvilReq.moveRoom = req.MoveRoom;
                gameAnvilReq.leaveRoomPayload = req.LeaveRoomPayload.ToGameAnvilPayload();
                MatchRoomRes gameAnvilRes = new MatchRoomRes();
                Defines.ResultCodeMatchRoom resultCodeMatchRoom = onMatchRoom(gameAnvilReq, gameAnvilRes);
                res.ResultCode = gameAnvilRes.resultCode;
                res.RoomId = gameAnvilRes.roomId;
                res.RoomName= gameAnvilRes.roomName;
                res.Created = gameAnvilRes.created;
                res.Payload.Add(gameAnvilRes.payload.ToBasePayloads());
                return SingleServer.ToBaseErrorCode((int)resultCodeMatchRoom);
            });
        }

        /// <summary>
        /// roomName starts as the requested name; the callback sets roomId and may change the name.
        /// </summary>
        public void SetOnCreateRoom(DelOnCreateRoom onCreateRoom)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.CreateRoomReq, Com.Privilix.Gameanvilcore.Protocol.CreateRoomRes>((req, res) =>
            {
                CreateRoomReq gameAnvilReq = new CreateRoomReq();
                gameAnvilReq.roomType = req.RoomType;
                gameAnvilReq.roomName = req.RoomName;
                gameAnvilReq.payload = req.Payload.ToGameAnvilPayload();
                CreateRoomRes gameAnvilRes = new CreateRoomRes();
                gameAnvilRes.roomName = gameAnvilReq.roomName;
                Defines.ResultCodeCreateRoom resultCodeCreateRoom = onCreateRoom(gameAnvilReq, gameAnvilRes);
                res.RoomId = gameAnvilRes.roomId;
                res.RoomName = gameAnvilRes.roomName;
                res.Payload.Add(gameAnvilRes.payload.ToBasePayloads());
                return SingleServer.ToBaseErrorCode((int)resultCodeCreateRoom);
            });
        }

        /// <summary>
        /// roomId starts as the requested id; roomName comes only from the callback.
        /// </summary>
        public void SetOnJoinRoom(DelOnJoinRoom onJoinRoom)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.JoinRoomReq, Com.Privilix.Gameanvilcore.Protocol.JoinRoomRes>((req, res) =>
            {
                JoinRoomReq gameAnvilReq = new JoinRoomReq();
                gameAnvilReq.roomType = req.RoomType;
                gameAnvilReq.roomId = req.RoomId;
                gameAnvilReq.payload = req.Payload.ToGameAnvilPayload();
                JoinRoomRes gameAnvilRes = new JoinRoomRes();
                gameAnvilRes.roomId = gameAnvilReq.roomId;
                Defines.ResultCodeJoinRoom resultCodeJoinRoom = onJoinRoom(gameAnvilReq, gameAnvilRes);
                res.RoomId = gameAnvilRes.roomId;
                res.RoomName = gameAnvilRes.roomName;
                res.Payload.Add(gameAnvilRes.payload.ToBasePayloads());
                return SingleServer.ToBaseErrorCode((int)resultCodeJoinRoom);
            });
        }

        /// <summary>
        /// roomName starts as the requested name; roomId, created and payload come from the
        /// callback.
        /// </summary>
        public void SetOnNamedRoom(DelOnNamedRoom onNamedRoom)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.NamedRoomReq, Com.Privilix.Gameanvilcore.Protocol.NamedRoomRes>((req, res) =>
            {
                NamedRoomReq gameAnvilReq = new NamedRoomReq();
                gameAnvilReq.roomName = req.RoomName;
                gameAnvilReq.roomType = req.RoomType;
                gameAnvilReq.party = req.Party;
                gameAnvilReq.payload = req.Payload.ToGameAnvilPayload();
                NamedRoomRes gameAnvilRes = new NamedRoomRes();
                gameAnvilRes.roomName = gameAnvilReq.roomName;
                Defines.ResultCodeNamedRoom resultCodeNamedRoom = onNamedRoom(gameAnvilReq, gameAnvilRes);
                res.RoomId = gameAnvilRes.roomId;
                res.RoomName = gameAnvilRes.roomName;
                res.Created = gameAnvilRes.created;
                res.Payload.Add(gameAnvilRes.payload.ToBasePayloads());
                return SingleServer.ToBaseErrorCode((int)resultCodeNamedRoom);
            });
        }

        /// <summary>
        /// Nothing from the callback's response object is copied back; only its result code reaches
        /// the client.
        /// </summary>
        public void SetOnMatchPartyCancel(DelOnMatchPartyCancel onMatchPartyCancel)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.MatchPartyCancelReq, Com.Privilix.Gameanvilcore.Protocol.MatchPartyCancelResOrNoti>((req, res) =>
            {
                MatchPartyCancelReq gameAnvilReq = new MatchPartyCancelReq();
                gameAnvilReq.roomType = req.RoomType;
                MatchPartyCancelResOrNoti gameAnvilRes = new MatchPartyCancelResOrNoti();
                Defines.ResultCodeMatchPartyCancel resultCodeMatchPartyCancel = onMatchPartyCancel(gameAnvilReq, gameAnvilRes);
                return SingleServer.ToBaseErrorCode((int)resultCodeMatchPartyCancel);
            });
        }

        /// <summary>
        /// Only the payload is copied back from the callback's response.
        /// </summary>
        public void SetOnMatchPartyStart(DelOnMatchPartyStart onMatchPartyStart)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.MatchPartyStartReq, Com.Privilix.Gameanvilcore.Protocol.MatchPartyStartResOrNoti>((req, res) =>
            {
                MatchPartyStartReq gameAnvilReq = new MatchPartyStartReq();
                gameAnvilReq.roomType = req.RoomType;
                gameAnvilReq.payload = req.Payload.ToGameAnvilPayload();
                MatchPartyStartResOrNoti gameAnvilRes = new MatchPartyStartResOrNoti();
                Defines.ResultCodeMatchPartyStart resultCodeMatchPartyStart = onMatchPartyStart(gameAnvilReq, gameAnvilRes);
                res.Payload.Add(gameAnvilRes.payload.ToBasePayloads());
                return SingleServer.ToBaseErrorCode((int)resultCodeMatchPartyStart);
            });
        }

        /// <summary>
        /// Only the payload is copied back from the callback's response.
        /// </summary>
        public void SetOnMatchUserStart(DelOnMatchUserStart onMatchUserStart)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.MatchUserStartReq, Com.Privilix.Gameanvilcore.Protocol.MatchUserStartRes>((req, res) =>
            {
                MatchUserStartReq gameAnvilReq = new MatchUserStartReq();
                gameAnvilReq.roomType = req.RoomType;
                gameAnvilReq.payload = req.Payload.ToGameAnvilPayload();
                MatchUserStartRes gameAnvilRes = new MatchUserStartRes();
                Defines.ResultCodeMatchUserStart resultCodeMatchUserStart = onMatchUserStart(gameAnvilReq, gameAnvilRes);
                res.Payload.Add(gameAnvilRes.payload.ToBasePayloads());
                return SingleServer.ToBaseErrorCode((int)resultCodeMatchUserStart);
            });
        }

        /// <summary>
        /// As with party cancel, only the result code is returned; the response object is not read.
        /// </summary>
        public void SetOnMatchCancel(DelOnMatchUserCancel onMatchUserCancel)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.MatchUserCancelReq, Com.Privilix.Gameanvilcore.Protocol.MatchUserCancelRes>((req, res) =>
            {
                MatchUserCancelReq gameAnvilReq = new MatchUserCancelReq();
                gameAnvilReq.roomType = req.RoomType;
                MatchUserCancelRes gameAnvilRes = new MatchUserCancelRes();
                Defines.ResultCodeMatchUserCancel resultCodeMatchUserCancel = onMatchUserCancel(gameAnvilReq, gameAnvilRes);
                return SingleServer.ToBaseErrorCode((int)resultCodeMatchUserCancel);
            });
        }

        /// <summary>
        /// roomId and payload are copied back from the callback's response.
        /// </summary>
        public void SetOnLeaveRoom(DelOnLeaveRoom onLeaveRoom)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.LeaveRoomReq, Com.Privilix.Gameanvilcore.Protocol.LeaveRoomRes>((req, res) =>
            {
                LeaveRoomReq gameAnvilReq = new LeaveRoomReq();
                gameAnvilReq.payload = req.Payload.ToGameAnvilPayload();
                LeaveRoomRes gameAnvilRes = new LeaveRoomRes();
                Defines.ResultCodeLeaveRoom resultCodeLeaveRoom = onLeaveRoom(gameAnvilReq, gameAnvilRes);
                res.RoomId = gameAnvilRes.roomId;
                res.Payload.Add(gameAnvilRes.payload.ToBasePayloads());
                return SingleServer.ToBaseErrorCode((int)resultCodeLeaveRoom);
            });
        }

        /// <summary>
        /// channelId starts as the requested channel; the callback may change it before it is
        /// copied back.
        /// </summary>
        public void SetOnMoveChannel(DelOnMoveChannel onMoveChannel)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.MoveChannelReq, Com.Privilix.Gameanvilcore.Protocol.MoveChannelRes>((req, res) =>
            {
                MoveChannelReq gameAnvilReq = new MoveChannelReq();
                gameAnvilReq.channelId = req.ChannelId;
                gameAnvilReq.payload = req.Payload.ToGameAnvilPayload();
                MoveChannelRes gameAnvilRes = new MoveChannelRes();
                gameAnvilRes.channelId = gameAnvilReq.channelId;
                Defines.ResultCodeMoveChannel resultCodeMoveChannel = onMoveChannel(gameAnvilReq, gameAnvilRes);
                res.ChannelId = gameAnvilRes.channelId;
                res.Payload.Add(gameAnvilRes.payload.ToBasePayloads());
                return SingleServer.ToBaseErrorCode((int)resultCodeMoveChannel);
            });
        }

        /// <summary>
        /// Only the request payload goes in and only the response payload comes back.
        /// </summary>
        public void SetOnSnapshot(DelOnSnapshot onSnapshot)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.SnapshotReq, Com.Privilix.Gameanvilcore.Protocol.SnapshotRes>((req, res) =>
            {
                SnapshotReq gameAnvilReq = new SnapshotReq();
                gameAnvilReq.payload = req.Payload.ToGameAnvilPayload();
                SnapshotRes gameAnvilRes = new SnapshotRes();
                Defines.ResultCodeSnapshot resultCodeSnapshot = onSnapshot(gameAnvilReq, gameAnvilRes);
                res.Payload.Add(gameAnvilRes.payload.ToBasePayloads());
                return SingleServer.ToBaseErrorCode((int)resultCodeSnapshot);
            });
        }

        /// <summary>
        /// Only the request payload goes in and only the response payload comes back.
        /// </summary>
        public void SetOnLogout(DelOnLogout onLogout)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.LogoutReq, Com.Privilix.Gameanvilcore.Protocol.LogoutRes>((req, res) =>
            {
                LogoutReq gameAnvilReq = new LogoutReq();
                gameAnvilReq.payload = req.Payload.ToGameAnvilPayload();
                LogoutRes gameAnvilRes = new LogoutRes();
                Defines.ResultCodeLogout resultCodeLogout = onLogout(gameAnvilReq, gameAnvilRes);
                res.Payload.Add(gameAnvilRes.payload.ToBasePayloads());
                return SingleServer.ToBaseErrorCode((int)resultCodeLogout);
            });
        }

        /// <summary>
        /// The callback receives no data; the lambda returns false after calling it, whereas
        /// SetOnMultiSend returns true after filling its reply.
        /// </summary>
        public void SetOnClientStateOk(DelOnClientStateOk onClientStateOk)
        {
            this.SetBaseEcho<Com.Privilix.Gameanvilcore.Protocol.ClientStateOK, Com.Privilix.Gameanvilcore.Protocol.ClientStateOK>((req, res) => {
                onClientStateOk();
                return false;
            });
        }

        /// <summary>
        /// The request's base payloads are turned into packets for the callback; a false return
        /// answers with HandlerResult.ExcRespHandler, otherwise the callback's payload fills the
        /// reply and Success is returned.
        /// </summary>
        public void SetOnMultiRequest(DelOnMultiRequest onMultiRequest)
        {
            this.SetBaseResponse<Com.Privilix.Gameanvilcore.Protocol.MultiMessage, Com.Privilix.Gameanvilcore.Protocol.MultiMessage>((req, res) => {
                MultiReq gameAnvilReq = new MultiReq();
                gameAnvilReq.payload.AddAll(req.Payload.ToPackets());
                MultiRes gameAnvilRes = new MultiRes();
                if (!onMultiRequest(gameAnvilReq, gameAnvilRes))
                {
                    return HandlerResult.ExcRespHandler;
                }
                res.Payload.Add(gameAnvilRes.payload.ToBasePayloads());
                return Com.Privilix.Gameanvilcore.Protocol.ErrorCode.Success;
            });
        }

        /// <summary>
        /// Registered as an echo of MultiMessage; the lambda returns false without touching res
        /// when the callback refuses, and true after copying the callback's payload into res.
        /// </summary>
        public void SetOnMultiSend(DelOnMultiSend onMultiSend)
        {
            this.SetBaseEcho<Com.Privilix.Gameanvilcore.Protocol.MultiMessage, Com.Privilix.Gameanvilcore.Protocol.MultiMessage>((req, res) =>
            {
                MultiSnd gameAnvilReq = new MultiSnd();
                gameAnvilReq.payload.AddAll(req.Payload.ToPackets());
                MultiRes gameAnvilRes = new MultiRes();
                if (!onMultiSend(gameAnvilReq, gameAnvilRes))
                {
                    return false;
                }
                res.Payload.Add(gameAnvilRes.payload.ToBasePayloads());
                return true;
            });
        }

        /// <summary>
        /// As in the other echo adapters, the lambda's first parameter holds the incoming message;
        /// only PauseTime is passed to the callback, and the lambda returns false.
        /// </summary>
        public void SetOnPauseClientStateCheck(DelOnPauseClientStateCheck onPauseClientStateCheck)
        {
            this.SetBaseEcho<Com.Privilix.Gameanvilcore.Protocol.PauseClientStateCheck, Com.Privilix.Gameanvilcore.Protocol.PauseClientStateCheck>((snd, rcv) =>
            {
                var gameAnvilSnd = new GameAnvil.PauseClientStateCheck{
                    pauseTime = snd.PauseTime
                };
                onPauseClientStateCheck(gameAnvilSnd);
                return false;
            });
        }

        /// <summary>
        /// The incoming message carries nothing the callback needs, so both parameters are ignored
        /// and false is returned.
        /// </summary>
        public void SetOnResumeClientStateCheck(DelOnResumeClientStateCheck onResumeClientStateCheck)
        {
            this.SetBaseEcho<Com.Privilix.Gameanvilcore.Protocol.ResumeClientStateCheck, Com.Privilix.Gameanvilcore.Protocol.ResumeClientStateCheck>((ignore, ignore2) =>
            {
                onResumeClientStateCheck();
                return false;
            });
        }

        #endregion
    }

    #endregion
}
