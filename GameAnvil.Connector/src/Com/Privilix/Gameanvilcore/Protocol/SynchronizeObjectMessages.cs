/*
 * Defines three protobuf messages for object synchronization. DestroySync carries an id and a key.
 * SyncMap carries a key plus a map from long ids to Sync entries. Sync carries a prefab name and
 * four optional nested component messages. Each class computes its byte size with CalculateSize,
 * serializes with WriteTo, and parses with MergeFrom(CodedInputStream), which dispatches on wire
 * tags. Unrecognized tags are kept in _unknownFields and written back out, so they survive a round
 * trip. Scalar fields at 0, empty strings and null nested messages are never written, so a reader
 * sees them as defaults.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
namespace Com.Privilix.Gameanvilcore.Protocol {

  #region Messages
  /// <summary>
  /// Two scalar fields. Equality, hashing, sizing, writing and merging all treat a zero value as
  /// unset.
  /// </summary>
  internal sealed class DestroySync : pb::IMessage<DestroySync> {
    /// <summary>
    /// The parser's factory gives each parse a new empty instance, and the input is then merged
    /// into it.
    /// </summary>
    private static readonly pb::MessageParser<DestroySync> _parser = new pb::MessageParser<DestroySync>(() => new DestroySync());
    /// <summary>
    /// Holds fields whose tags the parse loop does not recognize. It stays null until one is seen,
    /// which is why every use checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<DestroySync> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 is this message's position in the schema's message list. The Sync and SyncMap
      // classes use indexes 3 and 2, and each must match the order the schema declares.
      get { return global::Com.Privilix.Gameanvilcore.Protocol.SynchronizeReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public DestroySync() {
    }

    /// <summary>
    /// Scalars are copied directly, and the unknown-field set is cloned so the copy does not share
    /// it with the source.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public DestroySync(DestroySync other) : this() {
      syncId_ = other.syncId_;
      syncKey_ = other.syncKey_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public DestroySync Clone() {
      return new DestroySync(this);
    }

    /// <summary>Field number for the "syncId" field.</summary>
    public const int SyncIdFieldNumber = 1;
    /// <summary>
    /// A zero value is indistinguishable from an unset value on the wire.
    /// </summary>
    private long syncId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public long SyncId {
      get { return syncId_; }
      set {
        syncId_ = value;
      }
    }

    /// <summary>Field number for the "syncKey" field.</summary>
    public const int SyncKeyFieldNumber = 2;
    private int syncKey_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int SyncKey {
      get { return syncKey_; }
      set {
        syncKey_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      // The as-cast turns any non-DestroySync argument into null, which the typed overload reports
      // as not equal.
      return Equals(other as DestroySync);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(DestroySync other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (SyncId != other.SyncId) return false;
      if (SyncKey != other.SyncKey) return false;
      // The static object.Equals counts two null unknown-field sets as equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // The hash starts at 1, and each field is XORed in only when it is non-zero. An instance
      // with both fields 0 and no unknown fields therefore hashes to 1.
      int hash = 1;
      if (SyncId != 0L) hash ^= SyncId.GetHashCode();
      if (SyncKey != 0) hash ^= SyncKey.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      // Produces the JSON diagnostic form of the message rather than the binary encoding.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Tag 8 is field 1 shifted left three bits with wire type 0 (varint). A SyncId of 0 is
      // skipped and reads back as 0.
      if (SyncId != 0L) {
        output.WriteRawTag(8);
        output.WriteInt64(SyncId);
      }
      if (SyncKey != 0) {
        // Tag 16 is field 2 with wire type 0.
        output.WriteRawTag(16);
        output.WriteInt32(SyncKey);
      }
      if (_unknownFields != null) {
        // Unknown fields are appended after the known ones, unchanged.
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      // The total must match what WriteTo emits. Each present field costs one tag byte plus its
      // varint. For example, SyncId 300 needs 2 varint bytes, so it adds 3. A negative SyncKey is
      // sign-extended and costs 10 varint bytes plus the tag.
      int size = 0;
      if (SyncId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(SyncId);
      }
      if (SyncKey != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SyncKey);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(DestroySync other) {
      if (other == null) {
        return;
      }
      if (other.SyncId != 0L) {
        SyncId = other.SyncId;
      }
      if (other.SyncKey != 0) {
        SyncKey = other.SyncKey;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Tags other than 8 and 16 are stored rather than dropped. A repeated known tag simply
            // overwrites the earlier value.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            SyncId = input.ReadInt64();
            break;
          }
          case 16: {
            SyncKey = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// An int key plus a map of long ids to Sync values. The map is always present, possibly empty,
  /// and is never null.
  /// </summary>
  internal sealed class SyncMap : pb::IMessage<SyncMap> {
    private static readonly pb::MessageParser<SyncMap> _parser = new pb::MessageParser<SyncMap>(() => new SyncMap());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<SyncMap> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 2 in the schema's message list.
      get { return global::Com.Privilix.Gameanvilcore.Protocol.SynchronizeReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public SyncMap() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public SyncMap(SyncMap other) : this() {
      syncKey_ = other.syncKey_;
      syncs_ = other.syncs_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public SyncMap Clone() {
      return new SyncMap(this);
    }

    /// <summary>Field number for the "syncKey" field.</summary>
    public const int SyncKeyFieldNumber = 1;
    private int syncKey_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int SyncKey {
      get { return syncKey_; }
      set {
        syncKey_ = value;
      }
    }

    /// <summary>Field number for the "syncs" field.</summary>
    public const int SyncsFieldNumber = 2;
    /// <summary>
    /// Each map entry is encoded as a nested record. Its key is field 1 (tag 8, int64) and its
    /// value is field 2 (tag 18, a Sync message). The whole entry is written under tag 18, which is
    /// field 2 of SyncMap, length-delimited.
    /// </summary>
    private static readonly pbc::MapField<long, global::Com.Privilix.Gameanvilcore.Protocol.Sync>.Codec _map_syncs_codec
        = new pbc::MapField<long, global::Com.Privilix.Gameanvilcore.Protocol.Sync>.Codec(pb::FieldCodec.ForInt64(8), pb::FieldCodec.ForMessage(18, global::Com.Privilix.Gameanvilcore.Protocol.Sync.Parser), 18);
    /// <summary>
    /// The map is readonly and has no property setter, so callers change entries through Syncs
    /// instead of replacing the map.
    /// </summary>
    private readonly pbc::MapField<long, global::Com.Privilix.Gameanvilcore.Protocol.Sync> syncs_ = new pbc::MapField<long, global::Com.Privilix.Gameanvilcore.Protocol.Sync>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::MapField<long, global::Com.Privilix.Gameanvilcore.Protocol.Sync> Syncs {
      get { return syncs_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as SyncMap);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(SyncMap other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (SyncKey != other.SyncKey) return false;
      // MapField equality compares the entries, not the map references.
      if (!Syncs.Equals(other.Syncs)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (SyncKey != 0) hash ^= SyncKey.GetHashCode();
      // The map's hash is always XORed in, including when the map is empty, unlike the scalar key.
      hash ^= Syncs.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      if (SyncKey != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(SyncKey);
      }
      // Writes one tag-18 record per entry. An empty map contributes no bytes.
      syncs_.WriteTo(output, _map_syncs_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (SyncKey != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SyncKey);
      }
      // Uses the same codec as WriteTo so that the computed size matches the written bytes.
      size += syncs_.CalculateSize(_map_syncs_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(SyncMap other) {
      if (other == null) {
        return;
      }
      if (other.SyncKey != 0) {
        SyncKey = other.SyncKey;
      }
      // The key is taken from other only when non-zero, while other's map entries are added to
      // this map.
      syncs_.Add(other.syncs_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            SyncKey = input.ReadInt32();
            break;
          }
          case 18: {
            // Each tag-18 record holds a single key/value entry, so a map with n entries arrives
            // as n records handled by n passes through this case.
            syncs_.AddEntriesFrom(input, _map_syncs_codec);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// A prefab name plus four nested component messages. Each nested message counts as present when
  /// its field is non-null, regardless of its contents.
  /// </summary>
  internal sealed class Sync : pb::IMessage<Sync> {
    private static readonly pb::MessageParser<Sync> _parser = new pb::MessageParser<Sync>(() => new Sync());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<Sync> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 3 in the schema's message list.
      get { return global::Com.Privilix.Gameanvilcore.Protocol.SynchronizeReflection.Descriptor.MessageTypes[3]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public Sync() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public Sync(Sync other) : this() {
      prefabName_ = other.prefabName_;
      // Nested messages are deep-copied through their own Clone, and absent ones stay null, so
      // editing the copy leaves the source untouched.
      TransformSync = other.transformSync_ != null ? other.TransformSync.Clone() : null;
      AnimatorSync = other.animatorSync_ != null ? other.AnimatorSync.Clone() : null;
      RigidBodySync = other.rigidBodySync_ != null ? other.RigidBodySync.Clone() : null;
      RigidBody2DSync = other.rigidBody2DSync_ != null ? other.RigidBody2DSync.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public Sync Clone() {
      return new Sync(this);
    }

    /// <summary>Field number for the "prefabName" field.</summary>
    public const int PrefabNameFieldNumber = 1;
    /// <summary>
    /// Starts as an empty string rather than null. Together with the setter's null check, this lets
    /// the Length checks below run without a null test.
    /// </summary>
    private string prefabName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string PrefabName {
      get { return prefabName_; }
      set {
        // CheckNotNull throws on null, so clearing the name means assigning an empty string.
        prefabName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "transformSync" field.</summary>
    public const int TransformSyncFieldNumber = 2;
    /// <summary>
    /// Null means absent. Assigning an empty TransformSync instead makes the field present, so it
    /// is then written as a tag followed by a zero length.
    /// </summary>
    private global::Com.Privilix.Gameanvilcore.Protocol.TransformSync transformSync_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Com.Privilix.Gameanvilcore.Protocol.TransformSync TransformSync {
      get { return transformSync_; }
      set {
        transformSync_ = value;
      }
    }

    /// <summary>Field number for the "animatorSync" field.</summary>
    public const int AnimatorSyncFieldNumber = 3;
    private global::Com.Privilix.Gameanvilcore.Protocol.AnimatorSync animatorSync_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Com.Privilix.Gameanvilcore.Protocol.AnimatorSync AnimatorSync {
      get { return animatorSync_; }
      set {
        animatorSync_ = value;
      }
    }

    /// <summary>Field number for the "rigidBodySync" field.</summary>
    public const int RigidBodySyncFieldNumber = 4;
    private global::Com.Privilix.Gameanvilcore.Protocol.RigidBodySync rigidBodySync_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Com.Privilix.Gameanvilcore.Protocol.RigidBodySync RigidBodySync {
      get { return rigidBodySync_; }
      set {
        rigidBodySync_ = value;
      }
    }

    /// <summary>Field number for the "rigidBody2DSync" field.</summary>
    public const int RigidBody2DSyncFieldNumber = 5;
    private global::Com.Privilix.Gameanvilcore.Protocol.RigidBody2DSync rigidBody2DSync_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Com.Privilix.Gameanvilcore.Protocol.RigidBody2DSync RigidBody2DSync {
      get { return rigidBody2DSync_; }
      set {
        rigidBody2DSync_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as Sync);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(Sync other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (PrefabName != other.PrefabName) return false;
      // The static object.Equals treats two nulls as equal and otherwise defers to the nested
      // message's own Equals.
      if (!object.Equals(TransformSync, other.TransformSync)) return false;
      if (!object.Equals(AnimatorSync, other.AnimatorSync)) return false;
      if (!object.Equals(RigidBodySync, other.RigidBodySync)) return false;
      if (!object.Equals(RigidBody2DSync, other.RigidBody2DSync)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // An empty name adds nothing to the hash, which matches it not being written.
      if (PrefabName.Length != 0) hash ^= PrefabName.GetHashCode();
      if (transformSync_ != null) hash ^= TransformSync.GetHashCode();
      if (animatorSync_ != null) hash ^= AnimatorSync.GetHashCode();
      if (rigidBodySync_ != null) hash ^= RigidBodySync.GetHashCode();
      if (rigidBody2DSync_ != null) hash ^= RigidBody2DSync.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Tag 10 is field 1 with wire type 2 (length-delimited). Fields 2 to 5 follow as tags 18,
      // 26, 34 and 42.
      if (PrefabName.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(PrefabName);
      }
      if (transformSync_ != null) {
        output.WriteRawTag(18);
        // WriteMessage emits the nested message's length prefix before its body.
        output.WriteMessage(TransformSync);
      }
      if (animatorSync_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(AnimatorSync);
      }
      if (rigidBodySync_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(RigidBodySync);
      }
      if (rigidBody2DSync_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(RigidBody2DSync);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (PrefabName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PrefabName);
      }
      if (transformSync_ != null) {
        // ComputeMessageSize counts the length prefix as well as the body, and the leading 1
        // covers the tag byte.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TransformSync);
      }
      if (animatorSync_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AnimatorSync);
      }
      if (rigidBodySync_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RigidBodySync);
      }
      if (rigidBody2DSync_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RigidBody2DSync);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(Sync other) {
      if (other == null) {
        return;
      }
      // An empty name in other leaves this name unchanged.
      if (other.PrefabName.Length != 0) {
        PrefabName = other.PrefabName;
      }
      // When this side lacks the nested message, an empty one is created first and other's values
      // are then merged into it. Fields set here but unset in other survive, and this instance
      // never holds other's object.
      if (other.transformSync_ != null) {
        if (transformSync_ == null) {
          TransformSync = new global::Com.Privilix.Gameanvilcore.Protocol.TransformSync();
        }
        TransformSync.MergeFrom(other.TransformSync);
      }
      if (other.animatorSync_ != null) {
        if (animatorSync_ == null) {
          AnimatorSync = new global::Com.Privilix.Gameanvilcore.Protocol.AnimatorSync();
        }
        AnimatorSync.MergeFrom(other.AnimatorSync);
      }
      if (other.rigidBodySync_ != null) {
        if (rigidBodySync_ == null) {
          RigidBodySync = new global::Com.Privilix.Gameanvilcore.Protocol.RigidBodySync();
        }
        RigidBodySync.MergeFrom(other.RigidBodySync);
      }
      if (other.rigidBody2DSync_ != null) {
        if (rigidBody2DSync_ == null) {
          RigidBody2DSync = new global::Com.Privilix.Gameanvilcore.Protocol.RigidBody2DSync();
        }
        RigidBody2DSync.MergeFrom(other.RigidBody2DSync);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            // ReadString returns a non-null string, so the setter's check passes.
            PrefabName = input.ReadString();
            break;
          }
          case 18: {
            // A repeated tag-18 record merges into the existing TransformSync instead of replacing
            // it. Split occurrences therefore combine, the same way MergeFrom(Sync) does.
            if (transformSync_ == null) {
              TransformSync = new global::Com.Privilix.Gameanvilcore.Protocol.TransformSync();
            }
            // ReadMessage reads the length prefix and limits the nested parse to that many bytes,
            // then returns to this loop.
            input.ReadMessage(transformSync_);
            break;
          }
          case 26: {
            if (animatorSync_ == null) {
              AnimatorSync = new global::Com.Privilix.Gameanvilcore.Protocol.AnimatorSync();
            }
            input.ReadMessage(animatorSync_);
            break;
          }
          case 34: {
            if (rigidBodySync_ == null) {
              RigidBodySync = new global::Com.Privilix.Gameanvilcore.Protocol.RigidBodySync();
            }
            input.ReadMessage(rigidBodySync_);
            break;
          }
          case 42: {
            if (rigidBody2DSync_ == null) {
              RigidBody2DSync = new global::Com.Privilix.Gameanvilcore.Protocol.RigidBody2DSync();
            }
            // The same create-then-merge pattern as the other nested fields, applied to field 5.
            input.ReadMessage(rigidBody2DSync_);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
