/*
 * Holds three linear and three angular velocity components as 32-bit floats in a protobuf message,
 * which can be copied, compared, hashed, sized, written and parsed. Each value equal to 0F is
 * treated as absent: it is skipped when writing, sizing, hashing and merging, so a zero field
 * costs no bytes. Stream writing and reading hand off to the buffer-based InternalWriteTo and
 * InternalMergeFrom, and CalculateSize has to count exactly the bytes InternalWriteTo emits.
 * Fields with tags this class does not recognize are kept in _unknownFields, so they survive a
 * parse-then-write round trip and also take part in equality and hashing.
 */
using pb = global::Google.Protobuf;
namespace Com.Privilix.Gameanvil.Protocol {
  /// <summary>
  /// The debugger shows the JSON diagnostic text that ToString produces.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class RigidBody : pb::IMessage<RigidBody>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The factory gives the parser a fresh, all-zero instance to fill for each parse.
    /// </summary>
    private static readonly pb::MessageParser<RigidBody> _parser = new pb::MessageParser<RigidBody>(() => new RigidBody());
    /// <summary>
    /// Stays null until an unrecognized field is parsed or merged in, which is why sizing, writing
    /// and hashing check for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<RigidBody> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::Reflection.MessageDescriptor Descriptor {
      // Index 9 must match this message's position among the message types in the
      // SynchronizeReflection descriptor. If the types there are reordered, this would point at a
      // different message.
      get { return global::Com.Privilix.Gameanvil.Protocol.SynchronizeReflection.Descriptor.MessageTypes[9]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public RigidBody() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public RigidBody(RigidBody other) : this() {
      // Floats are value types, so plain assignment copies them. Only the unknown-field set needs
      // cloning, so that it is not shared with the source.
      velocityX_ = other.velocityX_;
      velocityY_ = other.velocityY_;
      velocityZ_ = other.velocityZ_;
      angularVelocityX_ = other.angularVelocityX_;
      angularVelocityY_ = other.angularVelocityY_;
      angularVelocityZ_ = other.angularVelocityZ_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public RigidBody Clone() {
      return new RigidBody(this);
    }

    /// <summary>Field number for the "VelocityX" field.</summary>
    public const int VelocityXFieldNumber = 1;
    private float velocityX_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public float VelocityX {
      get { return velocityX_; }
      set {
        velocityX_ = value;
      }
    }

    /// <summary>Field number for the "VelocityY" field.</summary>
    public const int VelocityYFieldNumber = 2;
    private float velocityY_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public float VelocityY {
      get { return velocityY_; }
      set {
        velocityY_ = value;
      }
    }

    /// <summary>Field number for the "VelocityZ" field.</summary>
    public const int VelocityZFieldNumber = 3;
    private float velocityZ_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public float VelocityZ {
      get { return velocityZ_; }
      set {
        velocityZ_ = value;
      }
    }

    /// <summary>Field number for the "AngularVelocityX" field.</summary>
    public const int AngularVelocityXFieldNumber = 4;
    private float angularVelocityX_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public float AngularVelocityX {
      get { return angularVelocityX_; }
      set {
        angularVelocityX_ = value;
      }
    }

    /// <summary>Field number for the "AngularVelocityY" field.</summary>
    public const int AngularVelocityYFieldNumber = 5;
    private float angularVelocityY_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public float AngularVelocityY {
      get { return angularVelocityY_; }
      set {
        angularVelocityY_ = value;
      }
    }

    /// <summary>Field number for the "AngularVelocityZ" field.</summary>
    public const int AngularVelocityZFieldNumber = 6;
    private float angularVelocityZ_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public float AngularVelocityZ {
      get { return angularVelocityZ_; }
      set {
        angularVelocityZ_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      // The as cast yields null for any object that is not a RigidBody, and the typed overload
      // returns false for null.
      return Equals(other as RigidBody);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(RigidBody other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Bit patterns are compared rather than using ==. For example, two NaN values with identical
      // bits count as equal, while 0F and -0F count as different.
      if (!pb::Collections.ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(VelocityX, other.VelocityX)) return false;
      if (!pb::Collections.ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(VelocityY, other.VelocityY)) return false;
      if (!pb::Collections.ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(VelocityZ, other.VelocityZ)) return false;
      if (!pb::Collections.ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(AngularVelocityX, other.AngularVelocityX)) return false;
      if (!pb::Collections.ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(AngularVelocityY, other.AngularVelocityY)) return false;
      if (!pb::Collections.ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(AngularVelocityZ, other.AngularVelocityZ)) return false;
      // The static object.Equals returns true when both sets are null and otherwise defers to the
      // set's own equality.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Zero fields are left out of the hash, matching their absence on the wire. A -0F also tests
      // equal to 0F here and is skipped, which still keeps equal messages hashing alike.
      int hash = 1;
      if (VelocityX != 0F) hash ^= pb::Collections.ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(VelocityX);
      if (VelocityY != 0F) hash ^= pb::Collections.ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(VelocityY);
      if (VelocityZ != 0F) hash ^= pb::Collections.ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(VelocityZ);
      if (AngularVelocityX != 0F) hash ^= pb::Collections.ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(AngularVelocityX);
      if (AngularVelocityY != 0F) hash ^= pb::Collections.ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(AngularVelocityY);
      if (AngularVelocityZ != 0F) hash ^= pb::Collections.ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(AngularVelocityZ);
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      // Produces the JSON form, which is intended for logs and the debugger rather than for
      // exchange.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // The output stream calls back into InternalWriteTo below through the IBufferMessage
      // interface.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // A -0F also passes the 0F test as equal, so it is not written and parses back as the
      // default zero.
      if (VelocityX != 0F) {
        // The tag is the field number shifted left by three, ORed with wire type 5 for fixed
        // 32-bit values. Here 1 << 3 | 5 = 13, and fields 2 to 6 give 21, 29, 37, 45 and 53 in the
        // same way.
        output.WriteRawTag(13);
        output.WriteFloat(VelocityX);
      }
      if (VelocityY != 0F) {
        output.WriteRawTag(21);
        output.WriteFloat(VelocityY);
      }
      if (VelocityZ != 0F) {
        output.WriteRawTag(29);
        output.WriteFloat(VelocityZ);
      }
      if (AngularVelocityX != 0F) {
        output.WriteRawTag(37);
        output.WriteFloat(AngularVelocityX);
      }
      if (AngularVelocityY != 0F) {
        output.WriteRawTag(45);
        output.WriteFloat(AngularVelocityY);
      }
      if (AngularVelocityZ != 0F) {
        output.WriteRawTag(53);
        output.WriteFloat(AngularVelocityZ);
      }
      // Unknown fields are written after the known ones, so bytes this class could not interpret
      // are passed on unchanged.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      // The result must stay equal to what InternalWriteTo writes, because buffers sized from it
      // are filled by that method.
      int size = 0;
      if (VelocityX != 0F) {
        // One byte for the tag, since each tag value here is below 128 and fits in one varint
        // byte, plus four bytes for the float. With all six fields set, the total is 6 × 5 = 30
        // bytes before any unknown fields.
        size += 1 + 4;
      }
      if (VelocityY != 0F) {
        size += 1 + 4;
      }
      if (VelocityZ != 0F) {
        size += 1 + 4;
      }
      if (AngularVelocityX != 0F) {
        size += 1 + 4;
      }
      if (AngularVelocityY != 0F) {
        size += 1 + 4;
      }
      if (AngularVelocityZ != 0F) {
        size += 1 + 4;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(RigidBody other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // A zero in the source never overwrites a value here. A merge can therefore set fields but
      // cannot reset any of them back to zero.
      if (other.VelocityX != 0F) {
        VelocityX = other.VelocityX;
      }
      if (other.VelocityY != 0F) {
        VelocityY = other.VelocityY;
      }
      if (other.VelocityZ != 0F) {
        VelocityZ = other.VelocityZ;
      }
      if (other.AngularVelocityX != 0F) {
        AngularVelocityX = other.AngularVelocityX;
      }
      if (other.AngularVelocityY != 0F) {
        AngularVelocityY = other.AngularVelocityY;
      }
      if (other.AngularVelocityZ != 0F) {
        AngularVelocityZ = other.AngularVelocityZ;
      }
      // Unknown fields from both messages are combined instead of replaced, so neither side's
      // unrecognized data is dropped.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Parsing runs through InternalMergeFrom below and adds to this instance's current values
      // rather than starting from a cleared message.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 once the input is exhausted, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group, so control returns to the caller that is parsing the
      // enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not matched below goes here. This includes a known field number arriving
            // with another wire type; for example, field 1 sent as a varint has tag 8 and lands in
            // the unknown set.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 13: {
            // When a field repeats in the input, each read overwrites the previous value, so the
            // last one wins. An explicit 0F read here does set the field to zero.
            VelocityX = input.ReadFloat();
            break;
          }
          case 21: {
            VelocityY = input.ReadFloat();
            break;
          }
          case 29: {
            VelocityZ = input.ReadFloat();
            break;
          }
          case 37: {
            AngularVelocityX = input.ReadFloat();
            break;
          }
          case 45: {
            AngularVelocityY = input.ReadFloat();
            break;
          }
          // Field 6 is the last known field. Anything later in the stream is either another of
          // these six tags or is routed to the unknown set.
          case 53: {
            AngularVelocityZ = input.ReadFloat();
            break;
          }
        }
      }
    }

  }

}
