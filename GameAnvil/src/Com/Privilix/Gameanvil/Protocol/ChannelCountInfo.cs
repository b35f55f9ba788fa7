/*
 * Holds one channel's counts (a channel id string, a user count and a room count) as a Protocol
 * Buffers message, with equality, hashing, copying, merging and wire encoding. Writing goes
 * WriteTo → InternalWriteTo, and CalculateSize must agree with it byte for byte. Reading goes
 * Parser or MergeFrom(CodedInputStream) → InternalMergeFrom, which fills the same three backing
 * fields through the property setters. Fields still at their default (empty string or zero) are
 * left off the wire, and tags the parser does not know are kept in _unknownFields so they survive
 * a read-then-write round trip.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Com.Privilix.Gameanvil.Protocol {

  /// <summary>
  ///채널 유저 수 정보 
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class ChannelCountInfo : pb::IMessage<ChannelCountInfo>, pb::IMessage, global::System.IEquatable<ChannelCountInfo>, pb::IDeepCloneable<ChannelCountInfo>, pb::IBufferMessage {

    /// <summary>
    /// Shared parser whose factory hands each parse a fresh empty instance, so parsed messages
    /// never share state.
    /// </summary>
    private static readonly pb::MessageParser<ChannelCountInfo> _parser = new pb::MessageParser<ChannelCountInfo>(() => new ChannelCountInfo());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in; every method that touches it
    /// checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ChannelCountInfo> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by position, as the fifth message type listed in
      // BaseReflection.Descriptor.
      get { return BaseReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ChannelCountInfo() {
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ChannelCountInfo(ChannelCountInfo other) : this() {
      channelId_ = other.channelId_;
      userCount_ = other.userCount_;
      roomCount_ = other.roomCount_;
      // The three fields can be copied directly because strings are immutable and the counts are
      // values; only the unknown-field set needs its own clone.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ChannelCountInfo Clone() {
      return new ChannelCountInfo(this);
    }

    #region Fields
    /// <summary>Field number for the "channel_id" field.</summary>
    public const int ChannelIdFieldNumber = 1;
    /// <summary>
    /// Starts as the empty string, not null, so the Length checks below never meet a null.
    /// </summary>
    private string channelId_ = "";

    /// <summary>Field number for the "user_count" field.</summary>
    public const int UserCountFieldNumber = 2;
    private int userCount_;

    /// <summary>Field number for the "room_count" field.</summary>
    public const int RoomCountFieldNumber = 3;
    private int roomCount_;

    #endregion

    #region Properties

    /// <summary>
    ///서버아이디, 채널아이디 
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string ChannelId {
      get { return channelId_; }
      set {
        // A null value throws, which keeps the never-null rule for channelId_.
        channelId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int UserCount {
      get { return userCount_; }
      set {
        userCount_ = value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int RoomCount {
      get { return roomCount_; }
      set {
        roomCount_ = value;
      }
    }

    #endregion

    #region Methods

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // A non-ChannelCountInfo argument becomes null through the cast, so it compares unequal.
      return Equals(other as ChannelCountInfo);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ChannelCountInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The string comparison is ordinal and case-sensitive.
      if (ChannelId != other.ChannelId) return false;
      if (UserCount != other.UserCount) return false;
      if (RoomCount != other.RoomCount) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Only non-default fields are mixed in, so a message with every field at its default hashes
      // to 1.
      int hash = 1;
      if (ChannelId.Length != 0) hash ^= ChannelId.GetHashCode();
      if (UserCount != 0) hash ^= UserCount.GetHashCode();
      if (RoomCount != 0) hash ^= RoomCount.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // The tag byte is (field number << 3) | wire type: 10 is field 1, length-delimited; 16 and
      // 24 are fields 2 and 3 as varints.
      if (ChannelId.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(ChannelId);
      }
      if (UserCount != 0) {
        output.WriteRawTag(16);
        // A negative count is written as a ten-byte varint.
        output.WriteInt32(UserCount);
      }
      if (RoomCount != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(RoomCount);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (ChannelId.Length != 0) {
        // The 1 is the tag byte; the string size includes its length prefix, so "ab" costs 1 + 1 +
        // 2 = 4 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ChannelId);
      }
      if (UserCount != 0) {
        // UserCount 5 costs 1 + 1 = 2 bytes, while any negative value costs 1 + 10.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(UserCount);
      }
      if (RoomCount != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(RoomCount);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ChannelCountInfo other) {
      if (other == null) {
        return;
      }
      // Only non-default values overwrite, so a merge can never reset a field back to empty or
      // zero.
      if (other.ChannelId.Length != 0) {
        ChannelId = other.ChannelId;
      }
      if (other.UserCount != 0) {
        UserCount = other.UserCount;
      }
      if (other.RoomCount != 0) {
        RoomCount = other.RoomCount;
      }
      // Unknown fields from both messages are kept, not replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // A tag of 0 means the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 closes a group; returning here hands control back to whoever is reading the
      // enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Each unrecognised tag and its value are kept in _unknownFields, which is created on
            // first use, so they can be written back out later.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A repeated tag simply overwrites the value, so the last occurrence in the input
            // wins.
            ChannelId = input.ReadString();
            break;
          }
          case 16: {
            UserCount = input.ReadInt32();
            break;
          }
          case 24: {
            RoomCount = input.ReadInt32();
            break;
          }
        }
      }
    }

    #endregion

  }

}
