/*
 * Builds small expression trees that simulated-server handlers evaluate on demand. Constant holds
 * a fixed boxed value; MessageName and MessageParam read the protobuf message placed in the static
 * CurrMsg; Variable resolves a name in the server, state or handler store at each read; Operation
 * combines two child Values with arithmetic. The typed getters on the base class cast whatever
 * GetValue returns, and Copy turns a live value into a Constant holding its present result. Before
 * evaluation the caller must set CurrMsg for message-based values and State for state-scoped
 * variables; Operation hands State down to its two arguments.
 */
using System;

namespace GameAnvil
{
    /// <summary>
    /// Scriptable value for simulated-server logic: a constant, a field of the current message, an
    /// arithmetic operation, or a named variable. Subclasses compute GetValue lazily at each call.
    /// </summary>
    [Serializable]
    public class Value
    {
        /// <summary>
        /// Fixed value whose Type is set by the constructor overload used.
        /// </summary>
        public class Constant : Value
        {
            /// <summary>
            /// Used only by Copy, which sets Type and value itself; the public overloads each fix
            /// Type from the argument's C# type.
            /// </summary>
            private Constant() : base() { }

            /// <summary>
            /// The boxed value keeps exactly the C# type given, so only the matching typed getter
            /// can unbox it: Const(3).GetFloat() throws InvalidCastException.
            /// </summary>
            public Constant(Boolean value) : base()
            {
                Type = ValueType.Bool;
                this.value = value;
            }

            public Constant(Int32 value) : base()
            {
                Type = ValueType.Int;
                this.value = value;
            }

            public Constant(float value) : base()
            {
                Type = ValueType.Float;
                this.value = value;
            }

            public Constant(String value) : base()
            {
                // A null string is accepted and kept, giving a String Constant whose value is
                // null.
                Type = ValueType.String;
                this.value = value;
            }

            /// <summary>
            /// Uses the private constructor so the stored type and value are kept as they are,
            /// without re-inferring the type.
            /// </summary>
            override public Value Copy()
            {
                return new Constant()
                {
                    Type = this.Type,
                    value = this.value,
                };
            }
        }

        /// <summary>
        /// The Const overloads choose the Constant constructor by the argument's static type, so
        /// Const(3) is Int and Const(3f) is Float.
        /// </summary>
        public static Value.Constant Const(Boolean value)
        {
            return new Value.Constant(value);
        }

        public static Value.Constant Const(Int32 value)
        {
            return new Value.Constant(value);
        }

        public static Value.Constant Const(float value)
        {
            return new Value.Constant(value);
        }

        public static Value.Constant Const(string value)
        {
            return new Value.Constant(value);
        }

        /// <summary>
        /// Only State-scoped Variables read this; Operation overrides it to pass the state on to
        /// its arguments.
        /// </summary>
        internal virtual ServerState State { get; set; }

        /// <summary>
        /// Static state for the message being handled. Every MessageName and MessageParam reads it,
        /// so it must be set before those values are evaluated.
        /// </summary>
        internal static int CurrSeqNo { get; set; }
        /// <summary>
        /// Set by the caller before evaluation; while it is null, MessageName and MessageParam
        /// return null values and MessageParam reports the Null type.
        /// </summary>
        internal static Google.Protobuf.IMessage CurrMsg { get; set; }
        internal static Packet CurrPacket { get; set; }

        /// <summary>
        /// Type is fixed to String in the constructor, even when no message is set and GetValue
        /// returns null.
        /// </summary>
        public class MessageName : Value
        {
            public MessageName()
            {
                Type = ValueType.String;
            }

            /// <summary>
            /// Returns the protobuf full name of the current message, or null when no message is
            /// set.
            /// </summary>
            override public object GetValue()
            {
                if (null == CurrMsg)
                    return null;

                return CurrMsg.Descriptor.FullName;
            }

            /// <summary>
            /// Snapshots the name at copy time. The copy no longer follows later messages.
            /// </summary>
            override public Value Copy()
            {
                return Value.Const(this.GetString());
            }
        }

        /// <summary>
        /// Returns a live value, not a snapshot; the name is read only when GetValue runs.
        /// </summary>
        public static MessageName CurrMsgName()
        {
            return new MessageName();
        }

        /// <summary>
        /// Reads one named field of CurrMsg through protobuf reflection at each access.
        /// </summary>
        public class MessageParam : Value
        {
            public string Name;
            /// <summary>
            /// Type is taken from the current message's field descriptor. A Bytes field, like any
            /// type not listed, throws. With no message or no name, the type is Null.
            /// </summary>
            override public ValueType Type { 
                get {
                    if (null != CurrMsg && false == string.IsNullOrEmpty(Name))
                    {
                        // An unknown field name makes FindFieldByName return null, so this line
                        // throws NullReferenceException, unlike the Null type given for a missing
                        // message.
                        switch (CurrMsg.Descriptor.FindFieldByName(Name).FieldType)
                        {
                            case Google.Protobuf.Reflection.FieldType.Bool:
                                return ValueType.Bool;
                            // All four integer kinds report Int, yet GetInt narrows with
                            // Convert.ToInt32, so an Int64 field holding 3000000000 throws
                            // OverflowException there.
                            case Google.Protobuf.Reflection.FieldType.Int32:
                            case Google.Protobuf.Reflection.FieldType.Int64:
                            case Google.Protobuf.Reflection.FieldType.UInt32:
                            case Google.Protobuf.Reflection.FieldType.UInt64:
                                return ValueType.Int;
                            // Double reports Float, and GetFloat narrows it with Convert.ToSingle,
                            // dropping digits past single precision.
                            case Google.Protobuf.Reflection.FieldType.Double:
                            case Google.Protobuf.Reflection.FieldType.Float:
                                return ValueType.Float;
                            case Google.Protobuf.Reflection.FieldType.String:
                                return ValueType.String;
                            case Google.Protobuf.Reflection.FieldType.Bytes:
                            default:
                                throw new NotSupportedException();
                        }
                    }

                    return ValueType.Null;
                }
                // Empty setter: the type is derived from the message on each read, so assignments
                // are ignored.
                protected set {} 
            }

            public MessageParam(string name) : base()
            {
                this.Name = name;
            }

            override public object GetValue()
            {
                if (null == CurrMsg)
                    return null;

                if (string.IsNullOrEmpty(Name))
                    return null;

                // An unknown field name gives a null descriptor, so the next line throws.
                Google.Protobuf.Reflection.FieldDescriptor field = CurrMsg.Descriptor.FindFieldByName(Name);
                // The last read is cached in value, but every later call reads the field again.
                this.value = field.Accessor.GetValue(CurrMsg);
                return value;
            }

            /// <summary>
            /// The field's long, uint, ulong or double is converted to the Int or Float its Type
            /// reports, while GetValue keeps it as the field holds it.
            /// </summary>
            override public int GetInt()
            {
                return Convert.ToInt32(GetValue());
            }

            override public float GetFloat()
            {
                return Convert.ToSingle(GetValue());
            }
        }

        /// <summary>
        /// The name is not checked here; a wrong name only fails when the value is typed or
        /// evaluated.
        /// </summary>
        public static MessageParam MsgParam(string name)
        {
            return new MessageParam(name);
        }

        /// <summary>
        /// Binary arithmetic node; its arguments may be any Values, including other Operations, so
        /// trees can nest.
        /// </summary>
        public class Operation : Value
        {
            public OperationType OperationType;
            public Value Arg1;
            public Value Arg2;

            /// <summary>
            /// Setting State copies it into both arguments, and a nested Operation passes it
            /// further down, so a State variable deep in the tree sees the same state. Arguments
            /// assigned after State is set do not receive it.
            /// </summary>
            internal override ServerState State
            {
                get { return base.State; }
                set
                {
                    base.State = value;

                    if (Arg1 != null)
                        Arg1.State = value;
                    if (Arg2 != null)
                        Arg2.State = value;
                }
            }

            /// <summary>
            /// Int only when both arguments are Int. Any Int/Float mix is Float, and anything else
            /// is Null, which makes Copy return null and the arithmetic throw.
            /// </summary>
            override public ValueType Type
            {
                get
                {
                    // Each access re-reads the argument types, which for Variables means a fresh
                    // store lookup; a null Arg1 or Arg2 throws NullReferenceException here.
                    if (Arg1.Type == ValueType.Int && Arg2.Type == ValueType.Int)
                        return ValueType.Int;

                    if ((Arg1.Type == ValueType.Int || Arg1.Type == ValueType.Float) &&
                        (Arg2.Type == ValueType.Int || Arg2.Type == ValueType.Float))
                        return ValueType.Float;

                    return ValueType.Null;
                }
                protected set { }
            }

            /// <summary>
            /// Leaves OperationType at its default, Sum, and both arguments null; they must be
            /// assigned before Type or GetValue is used.
            /// </summary>
            public Operation(){}
            public Operation(OperationType operationType, Value arg1, Value arg2): base()
            {
                this.OperationType = operationType;
                Arg1 = arg1;
                Arg2 = arg2;
            }

            /// <summary>
            /// Evaluated fresh on every call, so the result follows changes in variables and in the
            /// current message.
            /// </summary>
            override public object GetValue()
            {
                // The result is stored in value as well as returned; each helper picks int or
                // float arithmetic from the argument types.
                switch (OperationType)
                {
                    case OperationType.Sum:
                        value = Sum();
                        break;
                    case OperationType.Sub:
                        value = Sub();
                        break;
                    case OperationType.Mul:
                        value = Mul();
                        break;
                    case OperationType.Div:
                        value = Div();
                        break;
                    case OperationType.Avg:
                        value = Avg();
                        break;
                    default:
                        throw new NotSupportedException();
                }

                return value;
            }

            /// <summary>
            /// Int with Int stays int, for example 2 + 3 = 5 boxed as Int32; any Float side
            /// promotes, so 2 + 0.5f = 2.5f boxed as float, which matches what Type reports.
            /// </summary>
            object Sum()
            {
                if (Arg1.Type == ValueType.Int)
                {
                    int val1 = Arg1.GetInt();

                    if (Arg2.Type == ValueType.Int)
                    {
                        int val2 = Arg2.GetInt();
                        return val1 + val2;
                    }
                    else if (Arg2.Type == ValueType.Float)
                    {
                        float val2 = Arg2.GetFloat();
                        return val1 + val2;
                    }
                }
                else if (Arg1.Type == ValueType.Float)
                {
                    float val1 = Arg1.GetFloat();

                    if (Arg2.Type == ValueType.Int)
                    {
                        int val2 = Arg2.GetInt();
                        return val1 + val2;
                    }
                    else if (Arg2.Type == ValueType.Float)
                    {
                        float val2 = Arg2.GetFloat();
                        return val1 + val2;
                    }
                }

                // Reached when either argument is Bool, String or Null.
                throw new NotSupportedException("Can't operate Sum with arg1(" + Arg1.Type + ") and arg2(" + Arg2.Type + ")");
            }

            /// <summary>
            /// Order matters: the result is Arg1 minus Arg2, so Sub(2, 5) gives -3.
            /// </summary>
            object Sub()
            {
                if (Arg1.Type == ValueType.Int)
                {
                    int val1 = Arg1.GetInt();

                    if (Arg2.Type == ValueType.Int)
                    {
                        int val2 = Arg2.GetInt();
                        return val1 - val2;
                    }
                    else if (Arg2.Type == ValueType.Float)
                    {
                        float val2 = Arg2.GetFloat();
                        return val1 - val2;
                    }
                }
                else if (Arg1.Type == ValueType.Float)
                {
                    float val1 = Arg1.GetFloat();

                    if (Arg2.Type == ValueType.Int)
                    {
                        int val2 = Arg2.GetInt();
                        return val1 - val2;
                    }
                    else if (Arg2.Type == ValueType.Float)
                    {
                        float val2 = Arg2.GetFloat();
                        return val1 - val2;
                    }
                }

                throw new NotSupportedException("Can't operate Sub with arg1(" + Arg1.Type + ") and arg2(" + Arg2.Type + ")");
            }

            /// <summary>
            /// Same type rules as Sum: Mul(3, 1.5f) gives 4.5f as a float.
            /// </summary>
            object Mul()
            {
                if (Arg1.Type == ValueType.Int)
                {
                    int val1 = Arg1.GetInt();

                    if (Arg2.Type == ValueType.Int)
                    {
                        int val2 = Arg2.GetInt();
                        return val1 * val2;
                    }
                    else if (Arg2.Type == ValueType.Float)
                    {
                        float val2 = Arg2.GetFloat();
                        return val1 * val2;
                    }
                }
                else if (Arg1.Type == ValueType.Float)
                {
                    float val1 = Arg1.GetFloat();

                    if (Arg2.Type == ValueType.Int)
                    {
                        int val2 = Arg2.GetInt();
                        return val1 * val2;
                    }
                    else if (Arg2.Type == ValueType.Float)
                    {
                        float val2 = Arg2.GetFloat();
                        return val1 * val2;
                    }
                }


                throw new NotSupportedException("Can't operate Mul with arg1("+Arg1.Type+") and arg2("+Arg2.Type+")");
            }

            object Div()
            {
                if (Arg1.Type == ValueType.Int)
                {
                    int val1 = Arg1.GetInt();

                    if (Arg2.Type == ValueType.Int)
                    {
                        int val2 = Arg2.GetInt();
                        // Integer division truncates toward zero, 7/2 = 3, and a zero divisor
                        // throws DivideByZeroException. Float division by zero gives infinity or
                        // NaN instead.
                        return val1 / val2;
                    }
                    else if (Arg2.Type == ValueType.Float)
                    {
                        // With a Float divisor the int is promoted, so 7 / 2f gives 3.5f rather
                        // than 3.
                        float val2 = Arg2.GetFloat();
                        return val1 / val2;
                    }
                }
                else if (Arg1.Type == ValueType.Float)
                {
                    float val1 = Arg1.GetFloat();

                    if (Arg2.Type == ValueType.Int)
                    {
                        int val2 = Arg2.GetInt();
                        return val1 / val2;
                    }
                    else if (Arg2.Type == ValueType.Float)
                    {
                        float val2 = Arg2.GetFloat();
                        return val1 / val2;
                    }
                }

                throw new NotSupportedException("Can't operate Div with arg1(" + Arg1.Type + ") and arg2(" + Arg2.Type + ")");
            }

            object Avg()
            {
                if (Arg1.Type == ValueType.Int)
                {
                    int val1 = Arg1.GetInt();

                    if (Arg2.Type == ValueType.Int)
                    {
                        int val2 = Arg2.GetInt();
                        // The integer average truncates, so (3+4)/2 = 3, and int.MaxValue + 1
                        // overflows unchecked before the halving.
                        return (val1 + val2) / 2;
                    }
                    else if (Arg2.Type == ValueType.Float)
                    {
                        float val2 = Arg2.GetFloat();
                        // Mixed and float averages halve by multiplying by 0.5f: 3 and 4.0f give
                        // 3.5f, where two ints 3 and 4 give 3.
                        return (val1 + val2) * 0.5f;
                    }
                }
                else if (Arg1.Type == ValueType.Float)
                {
                    float val1 = Arg1.GetFloat();

                    if (Arg2.Type == ValueType.Int)
                    {
                        int val2 = Arg2.GetInt();
                        return (val1 + val2) * 0.5f;
                    }
                    else if (Arg2.Type == ValueType.Float)
                    {
                        float val2 = Arg2.GetFloat();
                        return (val1 + val2) * 0.5f;
                    }
                }

                throw new NotSupportedException("Can't operate Avg with arg1(" + Arg1.Type + ") and arg2(" + Arg2.Type + ")");
            }

            /// <summary>
            /// Freezes the current result as a Constant. Bool, String and Null results return null.
            /// </summary>
            override public Value Copy()
            {
                // Type is worked out first, then GetInt or GetFloat runs the operation again, so
                // variables are looked up once for the type and once for the value; the Constant
                // holds the second result.
                switch(Type)
                {
                    case ValueType.Int:
                        return Value.Const(this.GetInt());

                    case ValueType.Float:
                        return Value.Const(this.GetFloat());
                }

                return null;
            }
        }

        /// <summary>
        /// The primitive overloads wrap each argument in a Constant, so the result type is fixed
        /// when the node is built: Sum(1, 2.5f) is Float and evaluates to 3.5f.
        /// </summary>
        public static Operation Sum(Int32 arg1, Int32 arg2)
        {
            return Sum(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Sum(float arg1, float arg2)
        {
            return Sum(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Sum(float arg1, int arg2)
        {
            return Sum(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Sum(int arg1, float arg2)
        {
            return Sum(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        /// <summary>
        /// The Value overloads keep the given argument objects themselves, so later changes to
        /// those objects show up in each evaluation.
        /// </summary>
        public static Operation Sum(Value arg1, Value arg2)
        {
            return new Operation(OperationType.Sum, arg1, arg2);
        }

        public static Operation Sub(Int32 arg1, Int32 arg2)
        {
            return Sub(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Sub(float arg1, float arg2)
        {
            return Sub(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Sub(float arg1, int arg2)
        {
            return Sub(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Sub(int arg1, float arg2)
        {
            return Sub(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Sub(Value arg1, Value arg2)
        {
            return new Operation(OperationType.Sub, arg1, arg2);
        }

        public static Operation Mul(Int32 arg1, Int32 arg2)
        {
            return Mul(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Mul(float arg1, float arg2)
        {
            return Mul(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Mul(float arg1, int arg2)
        {
            return Mul(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Mul(int arg1, float arg2)
        {
            return Mul(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Mul(Value arg1, Value arg2)
        {
            return new Operation(OperationType.Mul, arg1, arg2);
        }

        public static Operation Div(Int32 arg1, Int32 arg2)
        {
            return Div(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Div(float arg1, float arg2)
        {
            return Div(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Div(float arg1, int arg2)
        {
            return Div(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Div(int arg1, float arg2)
        {
            return Div(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Div(Value arg1, Value arg2)
        {
            return new Operation(OperationType.Div, arg1, arg2);
        }

        public static Operation Avg(Int32 arg1, Int32 arg2)
        {
            return Avg(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Avg(float arg1, float arg2)
        {
            return Avg(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Avg(float arg1, int arg2)
        {
            return Avg(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Avg(int arg1, float arg2)
        {
            return Avg(new Value.Constant(arg1), new Value.Constant(arg2));
        }

        public static Operation Avg(Value arg1, Value arg2)
        {
            return new Operation(OperationType.Avg, arg1, arg2);
        }

        /// <summary>
        /// Named reference into one of three variable stores; apart from the cache of its last read
        /// it holds no value of its own.
        /// </summary>
        [Serializable]
        public class Variable : Value
        {
            /// <summary>
            /// The value is looked up by name at every read, in the store picked by Scope. Any
            /// scope not listed falls back to the handler variables.
            /// </summary>
            public VariableScope Scope;
            public string Name;
            override public ValueType Type { 
                get {
                    Value retVal = null;
                    switch (Scope)
                    {
                        case VariableScope.Server:
                            retVal = SingleServer.GetServerVariable(Name);
                            break;
                        case VariableScope.State:
                            // State must be set before a State-scoped variable is read.
                            retVal = State.GetVariable(Name);
                            break;
                        case VariableScope.Handler:
                        default:
                            retVal = SingleServer.Instance.GetHandlerVariable(Name);
                            break;
                    }

                    // A missing variable reads as type Null here, while GetValue on a missing
                    // variable throws instead.
                    if (null != retVal)
                        return retVal.Type;

                    return ValueType.Null;
                } 
                protected set {} 
            }

            /// <summary>
            /// The name is not resolved here; a missing variable only shows up when Type or
            /// GetValue runs.
            /// </summary>
            public Variable(VariableScope scope, string name) : base()
            {
                this.Scope = scope;
                this.Name = name;
            }

            override public object GetValue()
            {
                switch (Scope)
                {
                    case VariableScope.Server:
                        // Type and GetValue each look the name up on their own, so a variable
                        // replaced between the two calls can report one type and then return a
                        // value of another.
                        value = SingleServer.GetServerVariable(Name).GetValue();
                        break;
                    case VariableScope.State:
                        value = State.GetVariable(Name).GetValue();
                        break;
                    case VariableScope.Handler:
                    default:
                        value = SingleServer.Instance.GetHandlerVariable(Name).GetValue();
                        break;
                }

                return value;
            }
        }

        /// <summary>
        /// ServerVar, StateVar and ActionVar only set the scope; ActionVar maps to the Handler
        /// scope.
        /// </summary>
        public static Variable ServerVar(string name)
        {
            return new Variable(VariableScope.Server, name);
        }

        public static Variable StateVar(string name)
        {
            return new Variable(VariableScope.State, name);
        }

        public static Variable ActionVar(string name)
        {
            return new Variable(VariableScope.Handler, name);
        }

        /// <summary>
        /// Base Type is set by subclasses. Computed subclasses override it and ignore the setter.
        /// </summary>
        public virtual ValueType Type { get; protected set; }

        /// <summary>
        /// Public field: Constants keep their only data here, and the computed kinds overwrite it
        /// with their last result.
        /// </summary>
        public object value;

        /// <summary>
        /// Constant relies on this base behaviour; the computed kinds override it.
        /// </summary>
        public virtual object GetValue() { return value; }

        /// <summary>
        /// Snapshot into a Constant of the current value. A Null type gives null.
        /// </summary>
        public virtual Value Copy()
        {
            // Variable does not override Copy, so copying one freezes its current store value into
            // a Constant of the type it reports.
            switch (Type)
            {
                case ValueType.Bool:
                    return Value.Const(this.GetBool());
                case ValueType.Int:
                    return Value.Const(this.GetInt());
                case ValueType.Float:
                    return Value.Const(this.GetFloat());
                case ValueType.String:
                    return Value.Const(this.GetString());
            }

            return null;
        }

        /// <summary>
        /// Direct unboxing casts: the boxed value must be exactly that type, or the cast throws
        /// InvalidCastException. MessageParam converts its field's value instead.
        /// </summary>
        public virtual bool GetBool()
        {
            return (bool)GetValue();
        }

        public virtual int GetInt()
        {
            // Const(2.5f).GetInt() throws here rather than truncating to 2.
            return (int)GetValue();
        }

        public virtual float GetFloat()
        {
            return (float)GetValue();
        }

        public virtual string GetString()
        {
            // A reference cast, so a null GetValue comes back as null: a MessageName copied with
            // no message set becomes a String Constant holding null.
            return (string)GetValue();
        }
    }
}
