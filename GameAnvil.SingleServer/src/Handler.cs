/*
 * Builds trees of handler nodes that a server state runs against the message it is currently
 * processing. The static factories on Handler create the nodes: conditions, selections, sequences,
 * sends and responses, variable writes and state changes. SetState must be called on the root
 * before Execute, because ChangeState and state-scoped variable nodes use State, and composite and
 * Value-holding nodes pass the state down to their children and Values. Execute's bool drives
 * control flow: a Selection stops at the first child returning true and a Sequence stops at the
 * first returning false. Message nodes read the current message, packet and sequence number from
 * static fields on Value. Response nodes act only when that sequence number is nonzero, and echo
 * nodes only when it is zero.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using GameAnvil.Connection;
using GameAnvil.Defines;
using System;
using System.Collections.Generic;

namespace GameAnvil
{
    /// <summary>
    /// Base node of a handler tree. The base Execute throws NotImplementedException, so only
    /// subclasses can be run.
    /// </summary>
    [Serializable]
    public class Handler
    {
        /// <summary>
        /// Used as the variable name by SetVariable and RemoveVariable; no other node in this file
        /// reads it.
        /// </summary>
        public string Name;
        /// <summary>
        /// The setter is private, but nested node classes can still assign it. ChangeState, and
        /// state-scoped SetVariable and RemoveVariable, dereference it in Execute, so SetState must
        /// run first.
        /// </summary>
        internal ServerState State { get; private set; }

        /// <summary>
        /// The base version only stores the state. Selection, Sequence, Condition and SetVariable
        /// override it to also pass the state to their children or Values.
        /// </summary>
        internal virtual void SetState(ServerState state)
        {
            State = state;
        }

        /// <summary>
        /// Empty hook; nothing in this file overrides or calls it.
        /// </summary>
        internal virtual void Initialize()
        {
        }

        internal virtual bool Execute()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// For the send and response delegates, the returned bool decides only whether the filled
        /// Snd is sent; the node's Execute still returns true once its guards pass.
        /// </summary>
        public delegate bool DelMessageCondition<T>(T msg) where T : IMessage;
        public delegate bool DelSendMessage<Rcv, Snd>(Rcv rcv, Snd snd) where Rcv : IMessage where Snd : IMessage;
        public delegate bool DelResponseMessage<Rcv, Snd>(Rcv rcv, Snd snd) where Rcv : IMessage where Snd : IMessage;
        public delegate bool DelResponseMultiMessage<Rcv, Snd, Payload>(Rcv rcv, Snd snd, Payload msgs) where Rcv : IMessage;
        /// <summary>
        /// Returns an error code rather than a bool; BaseResponseMessage sends a reply only when
        /// this code differs from HandlerResult.PacketAccepted.
        /// </summary>
        internal delegate Com.Privilix.Gameanvilcore.Protocol.ErrorCode DelBaseResponseMessage<Rcv, Snd>(Rcv rcv, Snd snd) where Rcv : IMessage where Snd : IMessage;
        public delegate bool DelResponseCustomMessage(Packet rcv, PacketSender snd);
        /// <summary>
        /// Returns void, so a SendMessage&lt;Snd&gt; built from it has no way to cancel the send.
        /// </summary>
        public delegate void DelSendMessage<Snd>(Snd msg) where Snd : IMessage;
        public delegate bool DelSendCustomMessage(Packet rcv, PacketSender snd);
        public delegate void DelCustomHandler();
        public delegate void DelInitHandler(ServerState state);

        /// <summary>
        /// The resulting node runs the delegate, if there is one, and always reports success.
        /// </summary>
        public static CustomHandler Custom(DelCustomHandler handler)
        {
            return new CustomHandler(handler);
        }

        public static ChangeState StateChange(string state)
        {
            return new ChangeState(state);
        }

        /// <summary>
        /// Compares against a Bool constant, so only a Bool variable works. An Int or Float
        /// variable, a String variable, or a variable of any other type makes Execute throw
        /// NotSupportedException.
        /// </summary>
        public static Condition IsTrue(Value variable)
        {
            return new Condition(ConditionType.Equals, variable, new Value.Constant(true));
        }

        public static Condition IsFalse(Value variable)
        {
            return new Condition(ConditionType.Equals, variable, new Value.Constant(false));
        }

        public static Condition IsEquals(Value variable1, Value variable2)
        {
            return new Condition(ConditionType.Equals, variable1, variable2);
        }

        /// <summary>
        /// Arguments are compared in order, Arg1 against Arg2, so IsLessThen(a, b) is true when a
        /// &lt; b.
        /// </summary>
        public static Condition IsLessThen(Value variable1, Value variable2)
        {
            return new Condition(ConditionType.LessThen, variable1, variable2);
        }

        public static Condition IsLessThenOrEquals(Value variable1, Value variable2)
        {
            return new Condition(ConditionType.LessThenOrEquals, variable1, variable2);
        }

        public static Condition IsGreaterThen(Value variable1, Value variable2)
        {
            return new Condition(ConditionType.GreaterThen, variable1, variable2);
        }

        public static Condition IsGreaterThenOrEquals(Value variable1, Value variable2)
        {
            return new Condition(ConditionType.GreaterThenOrEquals, variable1, variable2);
        }

        public static Selection Sel()
        {
            return new Selection();
        }

        /// <summary>
        /// Type.GetType must resolve the name. If it returns null, Activator.CreateInstance throws
        /// ArgumentNullException.
        /// </summary>
        private static SendMessage SendMsg(string protocolName)
        {
            return new SendMessage().SetMessageName(protocolName);
        }

        /// <summary>
        /// Creates one Snd instance when the tree is built. That same instance is reused, and its
        /// Params reapplied, on every execution.
        /// </summary>
        public static SendMessage SendMsg<Snd>() where Snd : IMessage
        {
            Type messageType = typeof(Snd);
            return new SendMessage().SetMessageType(messageType);
        }

        /// <summary>
        /// Like SendMsg&lt;Snd&gt;(), but the node replies using the current sequence number
        /// instead of sending a plain message.
        /// </summary>
        public static ResponseMessage ResponseMsg<Snd>() where Snd : IMessage
        {
            Type messageType = typeof(Snd);
            ResponseMessage r = new ResponseMessage();
            r.SetMessageType(messageType);
            return r;
        }

        /// <summary>
        /// A fresh Snd is created on each execution, filled by the delegate and then sent.
        /// </summary>
        public static SendMessage<Snd> SendMsg<Snd>(DelSendMessage<Snd> del) where Snd : IMessage, new()
        {
            return new SendMessage<Snd>(del);
        }

        /// <summary>
        /// With no delegate, a matching Rcv message with sequence number zero is answered with a
        /// default-constructed Snd.
        /// </summary>
        public static Handler Echo<Rcv, Snd>()
            where Rcv : IMessage
            where Snd : IMessage, new()
        {
            return new SendMessage<Rcv, Snd>();
        }

        public static Handler Echo<Rcv, Snd>(DelSendMessage<Rcv, Snd> del)
            where Rcv : IMessage
            where Snd : IMessage, new()
        {
            return new SendMessage<Rcv, Snd>(del);
        }

        /// <summary>
        /// The ids are custom message ids. The node translates them to protocol message ids through
        /// ProtocolManager at construction.
        /// </summary>
        public static Handler Echo(int rcvCustomMsgId, int sndCustomMsgId, DelSendCustomMessage del)
        {
            return new SendCustomMessage(rcvCustomMsgId, sndCustomMsgId, del);
        }

        /// <summary>
        /// Same guards as Echo, but the reply goes out through SendBaseToClient.
        /// </summary>
        public static Handler SetBaseEcho<Rcv, Snd>() where Rcv : IMessage where Snd : IMessage, new()
        {
            return new SendBaseMessage<Rcv, Snd>();
        }

        public static Handler SetBaseEcho<Rcv, Snd>(DelSendMessage<Rcv, Snd> del)
            where Rcv : IMessage
            where Snd : IMessage, new()
        {
            return new SendBaseMessage<Rcv, Snd>(del);
        }

        /// <summary>
        /// Replies only while Value.CurrSeqNo is nonzero, passing that number back with the reply.
        /// </summary>
        public static Handler Response<Rcv, Snd>()
            where Rcv : IMessage
            where Snd : IMessage, new()
        {
            return new ResponseMessage<Rcv, Snd>();
        }

        public static Handler Response<Rcv, Snd>(DelResponseMessage<Rcv, Snd> del)
            where Rcv : IMessage
            where Snd : IMessage, new()
        {
            return new ResponseMessage<Rcv, Snd>(del);
        }

        public static Handler Response(int rcvCustomMsgId, int sndCustomMsgId, DelResponseCustomMessage del)
        {
            return new ResponseCustomMessage(rcvCustomMsgId, sndCustomMsgId, del);
        }


        /// <summary>
        /// No reply is sent while the delegate returns HandlerResult.PacketAccepted; without a
        /// delegate that is always the case.
        /// </summary>
        internal static Handler BaseResponse<Rcv, Snd>()
            where Rcv : IMessage
            where Snd : IMessage, new()
        {
            return new BaseResponseMessage<Rcv, Snd>();
        }

        internal static Handler BaseResponse<Rcv, Snd>(DelBaseResponseMessage<Rcv, Snd> del)
           where Rcv : IMessage
           where Snd : IMessage, new()
        {
            return new BaseResponseMessage<Rcv, Snd>(del);
        }

        public static Sequence Seq()
        {
            return new Sequence();
        }

        /// <summary>
        /// The bool, int, float and string overloads wrap the argument in Value.Const and end in
        /// the Value overload, which fixes the scope. The state and handler families follow the
        /// same pattern.
        /// </summary>
        public static SetVariable SetServerVar(string name, bool value)
        {
            return SetServerVar(name, Value.Const(value));
        }

        public static SetVariable SetServerVar(string name, int value)
        {
            return SetServerVar(name, Value.Const(value));
        }

        public static SetVariable SetServerVar(string name, float value)
        {
            return SetServerVar(name, Value.Const(value));
        }

        public static SetVariable SetServerVar(string name, string value)
        {
            return SetServerVar(name, Value.Const(value));
        }

        public static SetVariable SetServerVar(string name, Value value)
        {
            return new SetVariable(VariableScope.Server, name, value);
        }

        public static SetVariable SetStateVar(string name, bool value)
        {
            return SetStateVar(name, Value.Const(value));
        }

        public static SetVariable SetStateVar(string name, int value)
        {
            return SetStateVar(name, Value.Const(value));
        }

        public static SetVariable SetStateVar(string name, float value)
        {
            return SetStateVar(name, Value.Const(value));
        }

        public static SetVariable SetStateVar(string name, string value)
        {
            return SetStateVar(name, Value.Const(value));
        }

        public static SetVariable SetStateVar(string name, Value value)
        {
            return new SetVariable(VariableScope.State, name, value);
        }

        public static SetVariable SetHandlerVar(string name, bool value)
        {
            return SetHandlerVar(name, Value.Const(value));
        }

        public static SetVariable SetHandlerVar(string name, int value)
        {
            return SetHandlerVar(name, Value.Const(value));
        }

        public static SetVariable SetHandlerVar(string name, float value)
        {
            return SetHandlerVar(name, Value.Const(value));
        }

        public static SetVariable SetHandlerVar(string name, string value)
        {
            return SetHandlerVar(name, Value.Const(value));
        }

        public static SetVariable SetHandlerVar(string name, Value value)
        {
            return new SetVariable(VariableScope.Handler, name, value);
        }

        public static RemoveVariable RemoveServerVar(string name)
        {
            return new RemoveVariable(VariableScope.Server, name);
        }

        public static RemoveVariable RemoveStateVar(string name)
        {
            return new RemoveVariable(VariableScope.State, name);
        }

        public static RemoveVariable RemoveHandlerVar(string name)
        {
            return new RemoveVariable(VariableScope.Handler, name);
        }

        /// <summary>
        /// Builds the expression Value.Sum(ServerVar(name), value) as the new value. For example,
        /// IncreaseServerVar("hp") targets hp with hp + 1.
        /// </summary>
        public static SetVariable IncreaseServerVar(string name, int value = 1)
        {
            return IncreaseServerVar(name, Value.Const(value));
        }

        public static SetVariable IncreaseServerVar(string name, float value)
        {
            return IncreaseServerVar(name, Value.Const(value));
        }

        public static SetVariable IncreaseServerVar(string name, Value value)
        {
            return new SetVariable(VariableScope.Server, name, Value.Sum(Value.ServerVar(name), value));
        }

        /// <summary>
        /// Mirrors IncreaseServerVar, using Value.Sub. For example, DecreaseServerVar("hp", 3)
        /// targets hp with hp - 3.
        /// </summary>
        public static SetVariable DecreaseServerVar(string name, int value = 1)
        {
            return DecreaseServerVar(name, Value.Const(value));
        }

        public static SetVariable DecreaseServerVar(string name, float value)
        {
            return DecreaseServerVar(name, Value.Const(value));
        }

        public static SetVariable DecreaseServerVar(string name, Value value)
        {
            return new SetVariable(VariableScope.Server, name, Value.Sub(Value.ServerVar(name), value));
        }

        /// <summary>
        /// Always returns true, so inside a Selection it ends the search, and inside a Sequence it
        /// never stops one.
        /// </summary>
        public class CustomHandler : Handler
        {
            DelCustomHandler Handler;
            public CustomHandler(DelCustomHandler handler)
            {
                Handler = handler;
            }

            internal override bool Execute()
            {
                if (Handler != null)
                {
                    Handler();
                }

                return true;
            }
        }

        /// <summary>
        /// Execute returns whatever State.ChangeState returns for StateName. The parameterless
        /// constructor leaves StateName null.
        /// </summary>
        public class ChangeState : Handler
        {
            public string StateName;

            public ChangeState()
            {

            }

            public ChangeState(string state)
            {
                StateName = state;
            }

            internal override bool Execute()
            {
                return State.ChangeState(StateName);
            }
        }

        /// <summary>
        /// Compares two Values and maps the sign of the result onto Type. Arguments can be set
        /// through the constructor or through the chainable setters.
        /// </summary>
        public class Condition : Handler
        {
            public ConditionType Type;
            public Value Arg1;
            public Value Arg2;

            public Condition()
            {
            }

            public Condition(ConditionType type, Value variable1, Value variable2)
            {
                Type = type;
                Arg1 = variable1;
                Arg2 = variable2;
            }

            /// <summary>
            /// Unlike the base, also hands the state to each non-null argument. Without this, those
            /// Values would keep whatever State they held before.
            /// </summary>
            internal override void SetState(ServerState state)
            {
                State = state;

                if (Arg1 != null)
                    Arg1.State = state;
                if (Arg2 != null)
                    Arg2.State = state;
            }

            /// <summary>
            /// Each setter returns this so calls can be chained.
            /// </summary>
            public Condition SetType(ConditionType type)
            {
                Type = type;
                return this;
            }

            public Condition SetVariable1(Value variable)
            {
                Arg1 = variable;
                return this;
            }

            public Condition SetVariable2(Value variable)
            {
                Arg2 = variable;
                return this;
            }

            internal override bool Execute()
            {

                // Follows the CompareTo sign convention: negative when Arg1 < Arg2, zero when
                // equal, positive when greater.
                int ret = 0;

                if (Arg1 != null && Arg2 != null)
                {
                    // String.CompareTo uses culture-sensitive ordering, not ordinal ordering.
                    if (Arg1.Type == ValueType.String && Arg2.Type == ValueType.String)
                    {
                        string arg1 = Arg1.GetString();
                        string arg2 = Arg2.GetString();
                        ret = arg1.CompareTo(arg2);
                    }
                    else if (Arg1.Type == ValueType.Bool && Arg2.Type == ValueType.Bool)
                    {
                        // Bool.CompareTo orders false before true, so IsGreaterThen(true, false)
                        // is true.
                        bool arg1 = Arg1.GetBool();
                        bool arg2 = Arg2.GetBool();
                        ret = arg1.CompareTo(arg2);
                    }
                    else if (Arg1.Type == ValueType.Int || Arg1.Type == ValueType.Float)
                    {
                        // Int and Float mix freely because both sides are converted to float: Int
                        // 3 against Float 3.0 compares equal. Ints above 2^24 lose precision, so
                        // 16777217 compares equal to 16777216.
                        if (Arg2.Type == ValueType.Int || Arg2.Type == ValueType.Float)
                        {
                            float arg1 = Arg1.Type == ValueType.Int ? Arg1.GetInt() : Arg1.GetFloat();
                            float arg2 = Arg2.Type == ValueType.Int ? Arg2.GetInt() : Arg2.GetFloat();
                            ret = arg1.CompareTo(arg2);
                        }
                        else
                        {
                            // A numeric argument against a String or Bool cannot be compared.
                            throw new NotSupportedException("Can't compare variables.");
                        }
                    }
                    else
                    {
                        // Reached for a String or Bool paired with a different type, or for any
                        // other type.
                        throw new NotSupportedException("Can't compare variables.");
                    }
                }
                else if (Arg1 == Arg2)
                {
                    ret = 0;
                }
                else if (Arg1 == null)
                {
                    ret = -1;
                }
                else
                {
                    ret = 1;
                }

                switch (Type)
                {
                    case ConditionType.LessThen:
                        return ret < 0;
                    case ConditionType.LessThenOrEquals:
                        return ret <= 0;
                    case ConditionType.Equals:
                        return ret == 0;
                    case ConditionType.GreaterThenOrEquals:
                        return ret >= 0;
                    case ConditionType.GreaterThen:
                        return ret > 0;
                    default:
                        // Reached only when Type holds a value outside the five comparison kinds.
                        throw new NotSupportedException("Invalid ConditionType.");
                }
            }
        }

        /// <summary>
        /// Matches the exact runtime type of Value.CurrMsg; a subclass of T does not match. Execute
        /// ignores Type, Arg1 and Arg2. Without a delegate, any message of type T passes.
        /// </summary>
        internal class MessageCondition<T> : Condition where T : IMessage
        {
            DelMessageCondition<T> DelMessageCondition;

            public MessageCondition()
            {
                Type = ConditionType.Equals;
            }

            public MessageCondition(DelMessageCondition<T> delMessageCondition)
            {
                Type = ConditionType.Equals;
                DelMessageCondition = delMessageCondition;
            }

            internal override bool Execute()
            {
                if (Value.CurrMsg == null)
                {
                    return false;
                }

                if (typeof(T) != Value.CurrMsg.GetType())
                {
                    return false;
                }

                bool success = true;
                if (DelMessageCondition != null)
                {
                    success = DelMessageCondition((T)Value.CurrMsg);
                }

                return success;
            }
        }

        /// <summary>
        /// Tries children in order and stops at the first one returning true. An empty selection
        /// returns false.
        /// </summary>
        public class Selection : Handler
        {
            public List<Handler> Handlers = new List<Handler>();

            /// <summary>
            /// Children added after this call do not receive the state unless SetState is called
            /// again.
            /// </summary>
            internal override void SetState(ServerState state)
            {
                State = state;

                for (int i = 0; i < Handlers.Count; ++i)
                {
                    Handlers[i].SetState(State);
                }
            }

            internal override bool Execute()
            {
                for (int i = 0; i < Handlers.Count; ++i)
                {
                    if (Handlers[i].Execute())
                    {
                        return true;
                    }
                }

                return false;
            }

            public Selection Add(Handler handler)
            {
                Handlers.Add(handler);
                return this;
            }
        }

        /// <summary>
        /// Holds a single message instance, configured once by name, type or object. Params maps
        /// protobuf field names to Values that are written into that instance on each execution.
        /// </summary>
        public class SendMessage : Handler
        {
            protected IMessage Message;
            protected Dictionary<string, Value> Params = new Dictionary<string, Value>();

            public SendMessage SetMessageName(string messageName)
            {
                Type messageType = Type.GetType(messageName);
                Message = (IMessage)Activator.CreateInstance(messageType);
                return this;
            }

            public SendMessage SetMessageType(Type messageType)
            {
                Message = (IMessage)Activator.CreateInstance(messageType);
                return this;
            }

            public SendMessage SetMessage(IMessage message)
            {
                Message = message;
                return this;
            }

            public SendMessage AddParam(string name, Value param)
            {
                // Dictionary.Add throws ArgumentException if the same name is added twice.
                Params.Add(name, param);
                return this;
            }

            /// <summary>
            /// Matches msgId against the descriptor of the configured message. With no message
            /// configured, Message.Descriptor throws NullReferenceException.
            /// </summary>
            public virtual bool IsForMessage(int msgId)
            {
                return ProtocolManager.GetInstance().IsMessage(msgId, Message.Descriptor);
            }

            /// <summary>
            /// Walks the message's fields in declaration order and sets only those whose name is a
            /// key in Params. Keys that match no field are ignored. Each run calls GetValue again
            /// and writes into the same Message instance.
            /// </summary>
            protected void SetParams()
            {
                IList<FieldDescriptor> fieldDescriptors = Message.Descriptor.Fields.InDeclarationOrder();

                for (int i = 0; i < fieldDescriptors.Count; ++i)
                {
                    string key = fieldDescriptors[i].Name;
                    if (Params.ContainsKey(key))
                    {
                        fieldDescriptors[i].Accessor.SetValue(Message, Params[key].GetValue());
                    }
                }
            }

            /// <summary>
            /// Returns false when no message is configured. Otherwise it sends whatever the
            /// sequence number is.
            /// </summary>
            internal override bool Execute()
            {
                if (Message == null)
                {
                    return false;
                }

                SetParams();
                SingleServer.SendToClient(Message);

                return true;
            }
        }

        /// <summary>
        /// Reuses SendMessage's configuration, but replies through ResponseToClient with
        /// Value.CurrSeqNo. Execute does not check that number.
        /// </summary>
        public class ResponseMessage : SendMessage
        {
            public override bool IsForMessage(int msgId)
            {
                // A response answers whichever request reaches it, not messages of its own type.
                return true;
            }

            internal override bool Execute()
            {
                if (Message == null)
                {
                    return false;
                }

                SetParams();
                SingleServer.Instance.ResponseToClient(Message, Value.CurrSeqNo);

                return true;
            }
        }

        /// <summary>
        /// Builds a new Snd on every run. IsForMessage returns false, so no incoming message id
        /// matches this node.
        /// </summary>
        public class SendMessage<Snd> : SendMessage where Snd : IMessage, new()
        {
            DelSendMessage<Snd> Del;

            public SendMessage()
            {

            }

            public SendMessage(Snd message)
            {

            }


            public SendMessage(DelSendMessage<Snd> del)
            {
                Del = del;
            }

            public override bool IsForMessage(int msgId)
            {
                return false;
            }

            internal override bool Execute()
            {
                Snd snd = new Snd();
                if (Del != null)
                {
                    Del(snd);
                }

                SingleServer.SendToClient(snd);
                return true;
            }
        }

        /// <summary>
        /// Answers an incoming Rcv with a new Snd, but only for messages whose sequence number is
        /// zero. Once the guards pass it returns true even if the delegate declines, so a Selection
        /// treats the message as handled.
        /// </summary>
        public class SendMessage<Rcv, Snd> : SendMessage where Rcv : IMessage where Snd : IMessage, new()
        {
            DelSendMessage<Rcv, Snd> DelSendMessageRS;

            public SendMessage()
            {
            }

            public SendMessage(DelSendMessage<Rcv, Snd> delSendMessage)
            {
                DelSendMessageRS = delSendMessage;
            }

            public override bool IsForMessage(int msgId)
            {
                // Reads the static Descriptor property of the generated Rcv class through
                // reflection. If Rcv has no such property, GetProperty returns null and GetValue
                // throws NullReferenceException.
                MessageDescriptor rcvDescriptor = (MessageDescriptor)typeof(Rcv).GetProperty("Descriptor").GetValue(null, null);
                return ProtocolManager.GetInstance().IsMessage(msgId, rcvDescriptor);
            }

            internal override bool Execute()
            {
                // A nonzero sequence number is left to the response nodes.
                if (Value.CurrSeqNo != 0)
                {
                    return false;
                }

                if (Value.CurrMsg == null)
                {
                    return false;
                }

                // Exact type match, so a message of another type lets a Selection move on to its
                // next child.
                if (typeof(Rcv) != Value.CurrMsg.GetType())
                {
                    return false;
                }

                Snd snd = new Snd();
                if (snd == null)
                {
                    return false;
                }

                bool success = true;
                if (DelSendMessageRS != null)
                {
                    success = DelSendMessageRS((Rcv)Value.CurrMsg, snd);
                }

                if (success)
                {
                    SingleServer.SendToClient(snd);
                }

                return true;
            }
        }

        /// <summary>
        /// Works on the raw Packet rather than a protobuf message. It is matched by the protocol id
        /// translated from the custom receive id.
        /// </summary>
        public class SendCustomMessage : SendMessage
        {
            int RcvMsgId;
            int SndMsgId;
            DelSendCustomMessage Del;

            public SendCustomMessage(int rcvCustomMsgId, int sndCustomMsgId, DelSendCustomMessage del)
            {
                RcvMsgId = ProtocolManager.GetInstance().GetMsgIdWithCustomMsgId(rcvCustomMsgId);
                SndMsgId = ProtocolManager.GetInstance().GetMsgIdWithCustomMsgId(sndCustomMsgId);
                Del = del;
            }

            public override bool IsForMessage(int msgId)
            {
                return RcvMsgId == msgId;
            }

            internal override bool Execute()
            {
                if (Value.CurrSeqNo != 0)
                {
                    return false;
                }

                if (Value.CurrPacket == null)
                {
                    return false;
                }

                if (Value.CurrPacket.GetMsgId() != RcvMsgId)
                {
                    return false;
                }

                bool success = true;
                // A new PacketSender is created for each run with the translated send id. The
                // delegate may fill its data and compression flag before getPacket builds the
                // packet.
                PacketSender snd = new PacketSender(SndMsgId);
                if (Del != null)
                {
                    success = Del(Value.CurrPacket, snd);
                }

                if (success)
                {
                    SingleServer.Instance.ResponseToClient(snd.getPacket(), Value.CurrSeqNo);
                }

                return true;
            }
        }

        /// <summary>
        /// Same guards and delegate handling as SendMessage&lt;Rcv, Snd&gt;; only the final send
        /// call differs.
        /// </summary>
        public class SendBaseMessage<Rcv, Snd> : SendMessage where Rcv : IMessage where Snd : IMessage, new()
        {
            DelSendMessage<Rcv, Snd> DelSendMessageRS;

            public SendBaseMessage()
            {

            }

            public SendBaseMessage(DelSendMessage<Rcv, Snd> delSendMessage)
            {
                DelSendMessageRS = delSendMessage;
            }

            public override bool IsForMessage(int msgId)
            {
                MessageDescriptor rcvDescriptor = (MessageDescriptor)typeof(Rcv).GetProperty("Descriptor").GetValue(null, null);
                return ProtocolManager.GetInstance().IsMessage(msgId, rcvDescriptor);
            }

            internal override bool Execute()
            {
                if (Value.CurrSeqNo != 0)
                {
                    return false;
                }

                if (Value.CurrMsg == null)
                {
                    return false;
                }

                if (typeof(Rcv) != Value.CurrMsg.GetType())
                {
                    return false;
                }

                Snd snd = new Snd();

                if (snd == null)
                {
                    return false;
                }

                bool success = true;
                if (DelSendMessageRS != null)
                {
                    success = DelSendMessageRS((Rcv)Value.CurrMsg, snd);
                }

                if (success)
                {
                    SingleServer.Instance.SendBaseToClient(snd);
                }

                return true;
            }
        }

        /// <summary>
        /// Acts only when Value.CurrSeqNo is nonzero, that is, for messages the echo nodes skip.
        /// </summary>
        public class ResponseMessage<Rcv, Snd> : SendMessage where Rcv : IMessage where Snd : IMessage, new()
        {
            DelResponseMessage<Rcv, Snd> Del;

            public ResponseMessage()
            {

            }

            public ResponseMessage(DelResponseMessage<Rcv, Snd> del)
            {
                Del = del;
            }

            public override bool IsForMessage(int msgId)
            {
                MessageDescriptor rcvDescriptor = (MessageDescriptor)typeof(Rcv).GetProperty("Descriptor").GetValue(null, null);
                return ProtocolManager.GetInstance().IsMessage(msgId, rcvDescriptor);
            }

            internal override bool Execute()
            {
                if (Value.CurrSeqNo == 0)
                {
                    return false;
                }

                if (Value.CurrMsg == null)
                {
                    return false;
                }

                if (typeof(Rcv) != Value.CurrMsg.GetType())
                {
                    return false;
                }

                // The delegate fills this new instance in place, and that is the object sent back.
                Snd snd = new Snd();


                bool success = true;
                if (Del != null)
                {
                    success = Del((Rcv)Value.CurrMsg, snd);
                }

                if (success)
                {
                    SingleServer.Instance.ResponseToClient(snd, Value.CurrSeqNo);
                }

                return true;
            }
        }

        /// <summary>
        /// Raw-packet counterpart of ResponseMessage&lt;Rcv, Snd&gt;: the incoming packet is
        /// matched by translated id and the reply carries the current sequence number.
        /// </summary>
        public class ResponseCustomMessage : SendMessage
        {
            int RcvMsgId;
            int SndMsgId;

            DelResponseCustomMessage Del;

            public ResponseCustomMessage(int rcvCustomMsgId, int sndCustomMsgId, DelResponseCustomMessage del)
            {
                RcvMsgId = ProtocolManager.GetInstance().GetMsgIdWithCustomMsgId(rcvCustomMsgId);
                SndMsgId = ProtocolManager.GetInstance().GetMsgIdWithCustomMsgId(sndCustomMsgId);
                Del = del;
            }

            public override bool IsForMessage(int msgId)
            {
                return RcvMsgId == msgId;
            }

            internal override bool Execute()
            {
                if (Value.CurrSeqNo == 0)
                {
                    return false;
                }

                if (Value.CurrPacket == null)
                {
                    return false;
                }

                if (Value.CurrPacket.GetMsgId() != RcvMsgId)
                {
                    return false;
                }

                bool success = true;
                PacketSender snd = new PacketSender(SndMsgId);
                if (Del != null)
                {
                    success = Del(Value.CurrPacket, snd);
                }

                if (success)
                {
                    SingleServer.Instance.ResponseToClient(snd.getPacket(), Value.CurrSeqNo);
                }

                return true;
            }

        }

        /// <summary>
        /// Decides its reply from an error code. The delegate returns the code directly, or throws
        /// a SingleServerException whose code is translated below.
        /// </summary>
        internal class BaseResponseMessage<Rcv, Snd> : SendMessage where Rcv : IMessage where Snd : IMessage, new()
        {
            DelBaseResponseMessage<Rcv, Snd> Del;

            public BaseResponseMessage()
            {

            }

            public BaseResponseMessage(DelBaseResponseMessage<Rcv, Snd> del)
            {
                Del = del;
            }

            public override bool IsForMessage(int msgId)
            {
                MessageDescriptor rcvDescriptor = (MessageDescriptor)typeof(Rcv).GetProperty("Descriptor").GetValue(null, null);
                return ProtocolManager.GetInstance().IsMessage(msgId, rcvDescriptor);
            }

            internal override bool Execute()
            {
                if (Value.CurrSeqNo == 0)
                {
                    return false;
                }

                if (Value.CurrMsg == null)
                {
                    return false;
                }

                if (typeof(Rcv) != Value.CurrMsg.GetType())
                {
                    return false;
                }

                Snd snd = new Snd();


                // Without a delegate, the reason stays PacketAccepted, so nothing is sent.
                Com.Privilix.Gameanvilcore.Protocol.ErrorCode reason = HandlerResult.PacketAccepted;
                if (Del != null)
                {
                    try
                    {
                        reason = Del((Rcv)Value.CurrMsg, snd);
                    }
                    catch (SingleServerException ex)
                    {
                        switch (ex.errorCode)
                        {
                            case HandlerResult.Exception:
                                reason = HandlerResult.PacketAccepted;
                                break;
                            case HandlerResult.Fail:
                                reason = HandlerResult.PacketRejected;
                                break;
                            default:
                                reason = (Com.Privilix.Gameanvilcore.Protocol.ErrorCode)ex.errorCode;
                                break;
                        }
                    }
                }

                // An accepted packet gets no reply here; any other reason sends snd together with
                // the reason code.
                if (reason != HandlerResult.PacketAccepted)
                {
                    SingleServer.Instance.ResponseBaseToClient(snd, Value.CurrSeqNo, reason);
                }

                return true;
            }
        }

        /// <summary>
        /// Runs children in order and stops at the first one returning false. An empty sequence
        /// returns true. The list is private, so children can be added only through Add.
        /// </summary>
        public class Sequence : Handler
        {
            List<Handler> Handlers = new List<Handler>();

            /// <summary>
            /// Like Selection, this passes the state only to children already added.
            /// </summary>
            internal override void SetState(ServerState state)
            {
                State = state;

                for (int i = 0; i < Handlers.Count; ++i)
                {
                    Handlers[i].SetState(State);
                }
            }

            internal override bool Execute()
            {
                for (int i = 0; i < Handlers.Count; ++i)
                {
                    if (!Handlers[i].Execute())
                    {
                        return false;
                    }
                }

                return true;
            }

            public Sequence Add(Handler handler)
            {
                Handlers.Add(handler);
                return this;
            }
        }

        public class SetVariable : Handler
        {
            public VariableScope Scope;
            /// <summary>
            /// The field shares its type's name. In the constructors, Value.Const therefore still
            /// resolves to the static method on the type.
            /// </summary>
            public Value Value;

            public SetVariable()
            {

            }

            public SetVariable(VariableScope scope, string name, bool value)
            {
                Scope = scope;
                Name = name;
                Value = Value.Const(value);
            }

            public SetVariable(VariableScope scope, string name, int value)
            {
                Scope = scope;
                Name = name;
                Value = Value.Const(value);
            }

            public SetVariable(VariableScope scope, string name, float value)
            {
                Scope = scope;
                Name = name;
                Value = Value.Const(value);
            }

            public SetVariable(VariableScope scope, string name, string value)
            {
                Scope = scope;
                Name = name;
                Value = Value.Const(value);
            }

            public SetVariable(VariableScope scope, string name, Value value)
            {
                Scope = scope;
                Name = name;
                Value = value;
            }

            /// <summary>
            /// Passes the state to the stored Value, but not to any Values nested inside it, such
            /// as the operands of a Sum built by IncreaseServerVar.
            /// </summary>
            internal override void SetState(ServerState state)
            {
                State = state;

                if (Value != null)
                    Value.State = state;
            }

            /// <summary>
            /// Stores Value.Copy() rather than the node's own Value. A null Value throws
            /// NullReferenceException here. Scopes other than Server and State fall through to
            /// handler scope.
            /// </summary>
            internal override bool Execute()
            {
                switch (Scope)
                {
                    case VariableScope.Server:
                        SingleServer.SetServerVariable(Name, Value.Copy());
                        break;
                    case VariableScope.State:
                        State.SetVariable(VariableScope.State, Name, Value.Copy());
                        break;
                    case VariableScope.Handler:
                    default:
                        SingleServer.Instance.SetHandlerVariable(Name, Value.Copy());
                        break;
                }

                return true;
            }
        }

        /// <summary>
        /// Does not override SetState; the base still stores the State that the State scope case
        /// uses.
        /// </summary>
        public class RemoveVariable : Handler
        {
            public VariableScope Scope;

            public RemoveVariable()
            {

            }

            public RemoveVariable(VariableScope scope, string name)
            {
                Scope = scope;
                Name = name;
            }

            internal override bool Execute()
            {
                switch (Scope)
                {
                    case VariableScope.Server:
                        SingleServer.RemoveServerVariable(Name);
                        break;
                    case VariableScope.State:
                        State.RemoveVariable(Name);
                        break;
                    case VariableScope.Handler:
                    default:
                        SingleServer.Instance.RemoveHandlerVariable(Name);
                        break;
                }

                return true;
            }
        }
    }
}
