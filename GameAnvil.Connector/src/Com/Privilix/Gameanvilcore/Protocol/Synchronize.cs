/*
 * Defines the wire messages for object synchronization on top of Google.Protobuf.
 * SynchronizeReflection builds one shared file descriptor in its static constructor, and each
 * message class, such as CreateSync, reads its own descriptor from it by index. CreateSync carries
 * a long id, a nested Transform message and a prefab name string. It implements the IMessage
 * contract: WriteTo and CalculateSize for output, MergeFrom for parsing a stream or combining with
 * another instance, a deep-copying Clone, and value equality. Fields holding their proto3 default
 * (0, null or an empty string) are never written. Unrecognized tags are kept so they survive a
 * parse and rewrite.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Com.Privilix.Gameanvilcore.Protocol {

/// <summary>
/// Holds the single file-level descriptor that every message class here indexes into. The static
/// constructor finishes before the first Descriptor read, so callers of the property never see the
/// field unset.
/// </summary>
internal static class SynchronizeReflection {

  #region Descriptor
  public static pbr::FileDescriptor Descriptor {
    get { return descriptor; }
  }
  /// <summary>
  /// Assigned exactly once, by the static constructor, and read-only afterwards.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// Builds the descriptor in two steps. It decodes the embedded serialized descriptor bytes, then
  /// binds each message in them to its CLR type and parser.
  /// </summary>
  static SynchronizeReflection() {
    // The chunks are concatenated into one Base64 string before decoding. A malformed string would
    // throw FormatException here, inside the type initializer.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "ChFzeW5jaHJvbml6ZS5wcm90bxIeY29tLm5obi5nYW1lYW52aWxjb3JlLnBy",
          "b3RvY29sInAKCkNyZWF0ZVN5bmMSDwoHc3luY19pZBgBIAEoAxI8Cgl0cmFu",
          "c2Zvcm0YAiABKAsyKS5jb20ubmhuLmdhbWVhbnZpbGNvcmUucHJvdG9jb2wu",
          "VHJhbnNmb3JtEhMKC3ByZWZhYl9uYW1lGAMgASgJIjAKC0Rlc3Ryb3lTeW5j",
          "Eg8KB3N5bmNfaWQYASABKAMSEAoIc3luY19rZXkYAiABKAUisQEKB1N5bmNN",
          "YXASDwoHc3luY0tleRgBIAEoBRJBCgVzeW5jcxgCIAMoCzIyLmNvbS5uaG4u",
          "Z2FtZWFudmlsY29yZS5wcm90b2NvbC5TeW5jTWFwLlN5bmNzRW50cnkaUgoK",
          "U3luY3NFbnRyeRILCgNrZXkYASABKAMSMwoFdmFsdWUYAiABKAsyJC5jb20u",
          "bmhuLmdhbWVhbnZpbGNvcmUucHJvdG9jb2wuU3luYzoCOAEivAIKBFN5bmMS",
          "EwoLcHJlZmFiX05hbWUYASABKAkSRQoOdHJhbnNmb3JtX3N5bmMYAiABKAsy",
          "LS5jb20ubmhuLmdhbWVhbnZpbGNvcmUucHJvdG9jb2wuVHJhbnNmb3JtU3lu",
          "YxJDCg1hbmltYXRvcl9zeW5jGAMgASgLMiwuY29tLm5obi5nYW1lYW52aWxj",
          "b3JlLnByb3RvY29sLkFuaW1hdG9yU3luYxJGCg9yaWdpZF9ib2R5X3N5bmMY",
          "BCABKAsyLS5jb20ubmhuLmdhbWVhbnZpbGNvcmUucHJvdG9jb2wuUmlnaWRC",
          "b2R5U3luYxJLChJyaWdpZF9ib2R5XzJkX3N5bmMYBSABKAsyLy5jb20ubmhu",
          "LmdhbWVhbnZpbGNvcmUucHJvdG9jb2wuUmlnaWRCb2R5MkRTeW5jItIBCglU",
          "cmFuc2Zvcm0SEgoKcG9zaXRpb25feBgBIAEoAhISCgpwb3NpdGlvbl95GAIg",
          "ASgCEhIKCnBvc2l0aW9uX3oYAyABKAISFAoMcXVhdGVybmlvbl94GAQgASgC",
          "EhQKDHF1YXRlcm5pb25feRgFIAEoAhIUCgxxdWF0ZXJuaW9uX3oYBiABKAIS",
          "FAoMcXVhdGVybmlvbl93GAcgASgCEg8KB3NjYWxlX3gYCCABKAISDwoHc2Nh",
          "bGVfeRgJIAEoAhIPCgdzY2FsZV96GAogASgCIk0KDVRyYW5zZm9ybVN5bmMS",
          "PAoJdHJhbnNmb3JtGAEgASgLMikuY29tLm5obi5nYW1lYW52aWxjb3JlLnBy",
          "b3RvY29sLlRyYW5zZm9ybSKiAgoMQW5pbWF0b3JTeW5jEmEKE2FuaW1hdG9y",
          "X3BhcmFtZXRlcnMYASADKAsyRC5jb20ubmhuLmdhbWVhbnZpbGNvcmUucHJv",
          "dG9jb2wuQW5pbWF0b3JTeW5jLkFuaW1hdG9yUGFyYW1ldGVyc0VudHJ5EkEK",
          "CHRyaWdnZXJzGAIgAygLMi8uY29tLm5obi5nYW1lYW52aWxjb3JlLnByb3Rv",
          "Y29sLkFuaW1hdG9yVHJpZ2dlchpsChdBbmltYXRvclBhcmFtZXRlcnNFbnRy",
          "eRILCgNrZXkYASABKAkSQAoFdmFsdWUYAiABKAsyMS5jb20ubmhuLmdhbWVh",
          "bnZpbGNvcmUucHJvdG9jb2wuQW5pbWF0b3JQYXJhbWV0ZXI6AjgBIl0KEUFu",
          "aW1hdG9yUGFyYW1ldGVyEhMKCWludF92YWx1ZRgBIAEoBUgAEhQKCmJvb2xf",
          "dmFsdWUYAiABKAhIABIVCgtmbG9hdF92YWx1ZRgDIAEoAkgAQgYKBHR5cGUi",
          "HwoPQW5pbWF0b3JUcmlnZ2VyEgwKBG5hbWUYASABKAkimAEKCVJpZ2lkQm9k",
          "eRISCgp2ZWxvY2l0eV94GAEgASgCEhIKCnZlbG9jaXR5X3kYAiABKAISEgoK",
          "dmVsb2NpdHlfehgDIAEoAhIZChFhbmd1bGFyVmVsb2NpdHlfeBgEIAEoAhIZ",
          "ChFhbmd1bGFyVmVsb2NpdHlfeRgFIAEoAhIZChFhbmd1bGFyVmVsb2NpdHlf",
          "ehgGIAEoAiJjCg1SaWdpZEJvZHlTeW5jEjwKCXJpZ2lkYm9keRgBIAEoCzIp",
          "LmNvbS5uaG4uZ2FtZWFudmlsY29yZS5wcm90b2NvbC5SaWdpZEJvZHkSFAoM",
          "c2VuZFN5bmNUaW1lGAIgASgBIk4KC1JpZ2lkQm9keTJEEhIKCnZlbG9jaXR5",
          "X3gYASABKAISEgoKdmVsb2NpdHlfeRgCIAEoAhIXCg9hbmd1bGFyVmVsb2Np",
          "dHkYAyABKAIiaQoPUmlnaWRCb2R5MkRTeW5jEkAKC3JpZ2lkYm9keTJEGAEg",
          "ASgLMisuY29tLm5obi5nYW1lYW52aWxjb3JlLnByb3RvY29sLlJpZ2lkQm9k",
          "eTJEEhQKDHNlbmRTeW5jVGltZRgCIAEoASKtAgoISW5pdFN5bmMSEAoIc3lu",
          "Y19rZXkYASABKAUSOQoIc3luY19tYXAYAiABKAsyJy5jb20ubmhuLmdhbWVh",
          "bnZpbGNvcmUucHJvdG9jb2wuU3luY01hcBIWCg5zZXJ2ZXJTeW5jVGltZRgD",
          "IAEoARJVCg9jdXN0b21fcHJvcGVydHkYBCADKAsyPC5jb20ubmhuLmdhbWVh",
          "bnZpbGNvcmUucHJvdG9jb2wuSW5pdFN5bmMuQ3VzdG9tUHJvcGVydHlFbnRy",
          "eRplChNDdXN0b21Qcm9wZXJ0eUVudHJ5EgsKA2tleRgBIAEoCRI9CgV2YWx1",
          "ZRgCIAEoCzIuLmNvbS5uaG4uZ2FtZWFudmlsY29yZS5wcm90b2NvbC5NdWx0",
          "aVR5cGVWYWx1ZToCOAEiDQoLU3luY1RpbWVSZXEiJQoLU3luY1RpbWVSZXMS",
          "FgoOc2VydmVyU3luY1RpbWUYASABKAEiZgoRU2V0Q3VzdG9tUHJvcGVydHkS",
          "CwoDa2V5GAEgASgJEkQKDGN1c3RvbV92YWx1ZRgCIAEoCzIuLmNvbS5uaG4u",
          "Z2FtZWFudmlsY29yZS5wcm90b2NvbC5NdWx0aVR5cGVWYWx1ZSK4AQoUU2V0",
          "Q3VzdG9tUHJvcGVydHlDYXMSCwoDa2V5GAEgASgJEkQKDGN1c3RvbV92YWx1",
          "ZRgCIAEoCzIuLmNvbS5uaG4uZ2FtZWFudmlsY29yZS5wcm90b2NvbC5NdWx0",
          "aVR5cGVWYWx1ZRJNChVjdXN0b21fdmFsdWVfZXhwZWN0ZWQYAyABKAsyLi5j",
          "b20ubmhuLmdhbWVhbnZpbGNvcmUucHJvdG9jb2wuTXVsdGlUeXBlVmFsdWUi",
          "IwoUUmVtb3ZlQ3VzdG9tUHJvcGVydHkSCwoDa2V5GAEgASgJInMKDk11bHRp",
          "VHlwZVZhbHVlEhUKC2Zsb2F0X3ZhbHVlGAEgASgCSAASEwoJaW50X3ZhbHVl",
          "GAIgASgFSAASFAoKYm9vbF92YWx1ZRgDIAEoCEgAEhYKDHN0cmluZ192YWx1",
          "ZRgEIAEoCUgAQgcKBVZhbHVlYgZwcm90bzM="));
    // The empty FileDescriptor array means this descriptor depends on no other file. Each
    // GeneratedClrTypeInfo gives the CLR type, its parser, property names in field order, and
    // oneof names (only AnimatorParameter and MultiTypeValue have one). Its last argument lists
    // nested type infos; SyncMap, AnimatorSync and InitSync each list one, and it is null. The
    // list order must match the message order in the descriptor, because each class reads its
    // descriptor by position.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { },
        new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.CreateSync), global::Com.Privilix.Gameanvilcore.Protocol.CreateSync.Parser, new[]{ "SyncId", "Transform", "PrefabName" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.DestroySync), global::Com.Privilix.Gameanvilcore.Protocol.DestroySync.Parser, new[]{ "SyncId", "SyncKey" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.SyncMap), global::Com.Privilix.Gameanvilcore.Protocol.SyncMap.Parser, new[]{ "SyncKey", "Syncs" }, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.Sync), global::Com.Privilix.Gameanvilcore.Protocol.Sync.Parser, new[]{ "PrefabName", "TransformSync", "AnimatorSync", "RigidBodySync", "RigidBody2DSync" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.Transform), global::Com.Privilix.Gameanvilcore.Protocol.Transform.Parser, new[]{ "PositionX", "PositionY", "PositionZ", "QuaternionX", "QuaternionY", "QuaternionZ", "QuaternionW", "ScaleX", "ScaleY", "ScaleZ" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.TransformSync), global::Com.Privilix.Gameanvilcore.Protocol.TransformSync.Parser, new[]{ "Transform" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.AnimatorSync), global::Com.Privilix.Gameanvilcore.Protocol.AnimatorSync.Parser, new[]{ "AnimatorParameters", "Triggers" }, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.AnimatorParameter), global::Com.Privilix.Gameanvilcore.Protocol.AnimatorParameter.Parser, new[]{ "IntValue", "BoolValue", "FloatValue" }, new[]{ "Type" }, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.AnimatorTrigger), global::Com.Privilix.Gameanvilcore.Protocol.AnimatorTrigger.Parser, new[]{ "Name" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.RigidBody), global::Com.Privilix.Gameanvilcore.Protocol.RigidBody.Parser, new[]{ "VelocityX", "VelocityY", "VelocityZ", "AngularVelocityX", "AngularVelocityY", "AngularVelocityZ" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.RigidBodySync), global::Com.Privilix.Gameanvilcore.Protocol.RigidBodySync.Parser, new[]{ "Rigidbody", "SendSyncTime" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.RigidBody2D), global::Com.Privilix.Gameanvilcore.Protocol.RigidBody2D.Parser, new[]{ "VelocityX", "VelocityY", "AngularVelocity" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.RigidBody2DSync), global::Com.Privilix.Gameanvilcore.Protocol.RigidBody2DSync.Parser, new[]{ "Rigidbody2D", "SendSyncTime" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.InitSync), global::Com.Privilix.Gameanvilcore.Protocol.InitSync.Parser, new[]{ "SyncKey", "SyncMap", "ServerSyncTime", "CustomProperty" }, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.SyncTimeReq), global::Com.Privilix.Gameanvilcore.Protocol.SyncTimeReq.Parser, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.SyncTimeRes), global::Com.Privilix.Gameanvilcore.Protocol.SyncTimeRes.Parser, new[]{ "ServerSyncTime" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.SetCustomProperty), global::Com.Privilix.Gameanvilcore.Protocol.SetCustomProperty.Parser, new[]{ "Key", "CustomValue" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.SetCustomPropertyCas), global::Com.Privilix.Gameanvilcore.Protocol.SetCustomPropertyCas.Parser, new[]{ "Key", "CustomValue", "CustomValueExpected" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.RemoveCustomProperty), global::Com.Privilix.Gameanvilcore.Protocol.RemoveCustomProperty.Parser, new[]{ "Key" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.MultiTypeValue), global::Com.Privilix.Gameanvilcore.Protocol.MultiTypeValue.Parser, new[]{ "FloatValue", "IntValue", "BoolValue", "StringValue" }, new[]{ "Value" }, null, null)
        }));
  }
  #endregion

}
#region Messages
/// <summary>
/// 오브젝트 생성
/// </summary>
internal sealed class CreateSync : pb::IMessage<CreateSync> {
  /// <summary>
  /// One shared parser per type. Its factory lambda creates a fresh, empty CreateSync for every
  /// parse, so parsed instances share no state.
  /// </summary>
  private static readonly pb::MessageParser<CreateSync> _parser = new pb::MessageParser<CreateSync>(() => new CreateSync());
  /// <summary>
  /// Stays null until an unknown tag is read or merged in. Every user of it checks for null first.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<CreateSync> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Index 0 ties CreateSync to the first entry in the type list built in the static constructor;
    // reordering that list would break this lookup.
    get { return global::Com.Privilix.Gameanvilcore.Protocol.SynchronizeReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    // The interface member forwards to the static descriptor, so instance and type-level lookups
    // return the same object.
    get { return Descriptor; }
  }

  /// <summary>Field number for the "sync_id" field.</summary>
  public const int SyncIdFieldNumber = 1;
  /// <summary>
  /// Zero doubles as "not set": WriteTo, CalculateSize and MergeFrom all skip a zero id.
  /// </summary>
  private long syncId_;

  /// <summary>Field number for the "transform" field.</summary>
  public const int TransformFieldNumber = 2;
  /// <summary>
  /// Null means the field is absent. Both MergeFrom overloads create an empty Transform lazily
  /// before merging into it.
  /// </summary>
  private global::Com.Privilix.Gameanvilcore.Protocol.Transform transform_;

  /// <summary>Field number for the "prefab_name" field.</summary>
  public const int PrefabNameFieldNumber = 3;
  /// <summary>
  /// Starts as an empty string rather than null, so the Length checks below never see null. The
  /// setter keeps it that way.
  /// </summary>
  private string prefabName_ = "";

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public CreateSync() {
  }

  /// <summary>
  /// Makes a deep copy: Transform is cloned and unknown fields are cloned, while the immutable
  /// string is shared. Mutating the copy's Transform leaves the source untouched.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public CreateSync(CreateSync other) : this() {
    syncId_ = other.syncId_;
    // A null source Transform stays null rather than becoming an empty message, so the copy is
    // still "absent" for WriteTo.
    transform_ = other.transform_ != null ? other.transform_.Clone() : null;
    prefabName_ = other.prefabName_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public CreateSync Clone() {
    return new CreateSync(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public long SyncId {
    get { return syncId_; }
    set {
      syncId_ = value;
    }
  }

  /// <summary>
  /// The setter stores the given reference without copying and accepts null. A caller that keeps
  /// mutating the same Transform therefore changes this message too.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::Com.Privilix.Gameanvilcore.Protocol.Transform Transform {
    get { return transform_; }
    set {
      transform_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string PrefabName {
    get { return prefabName_; }
    set {
      // A null value throws ArgumentNullException instead of being stored. To clear the name,
      // assign an empty string.
      prefabName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    // The as cast yields null for any other type, and the typed overload returns false for null.
    return Equals(other as CreateSync);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(CreateSync other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    // Reference identity short-circuits before any field is compared.
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (SyncId != other.SyncId) return false;
    // object.Equals treats two null Transforms as equal. Otherwise it defers to Transform's own
    // field-wise Equals.
    if (!object.Equals(Transform, other.Transform)) return false;
    if (PrefabName != other.PrefabName) return false;
    // Unknown fields take part in equality. Two messages with the same known fields but different
    // unrecognized data therefore compare unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    // Only non-default fields are XORed in, so a fresh instance hashes to 1. Two instances that
    // are equal under Equals produce the same hash.
    int hash = 1;
    if (SyncId != 0L) hash ^= SyncId.GetHashCode();
    if (transform_ != null) hash ^= Transform.GetHashCode();
    if (PrefabName.Length != 0) hash ^= PrefabName.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    // Renders the message as diagnostic JSON through the library formatter.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    // Each tag is the field number shifted left three bits, ORed with the wire type. For sync_id,
    // 1<<3 | 0 (varint) = 8.
    if (SyncId != 0L) {
      output.WriteRawTag(8);
      output.WriteInt64(SyncId);
    }
    if (transform_ != null) {
      // Field 2 with wire type 2 (length-delimited) gives 2<<3 | 2 = 18. WriteMessage writes a
      // length prefix and then the nested bytes.
      output.WriteRawTag(18);
      output.WriteMessage(Transform);
    }
    if (PrefabName.Length != 0) {
      // Field 3, length-delimited: 3<<3 | 2 = 26.
      output.WriteRawTag(26);
      output.WriteString(PrefabName);
    }
    // Preserved unknown fields go out after the known ones, so re-serializing a parsed message
    // keeps data this type does not model.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    // Mirrors WriteTo field by field and must stay in step with it. Every tag here is below 128,
    // so each costs one byte, which is the 1 added per field. For example, SyncId = 300 takes a
    // 2-byte varint, giving 3 bytes.
    int size = 0;
    if (SyncId != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(SyncId);
    }
    if (transform_ != null) {
      // ComputeMessageSize already counts the nested message's length prefix as well as its body.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Transform);
    }
    if (PrefabName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(PrefabName);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(CreateSync other) {
    // Merging null is a no-op rather than an error.
    if (other == null) {
      return;
    }
    // Only non-default values overwrite, so merging can never reset SyncId to 0 or PrefabName to
    // empty.
    if (other.SyncId != 0L) {
      SyncId = other.SyncId;
    }
    // A present nested Transform is merged field by field into the existing one, after an empty
    // target is created if needed, rather than replacing it.
    if (other.transform_ != null) {
      if (transform_ == null) {
        Transform = new global::Com.Privilix.Gameanvilcore.Protocol.Transform();
      }
      Transform.MergeFrom(other.Transform);
    }
    if (other.PrefabName.Length != 0) {
      PrefabName = other.PrefabName;
    }
    // Combines both unknown-field sets. The result stays null only if both inputs were null.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at the end of input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Any unrecognized tag is stored rather than skipped, including a known field number
          // sent with an unexpected wire type.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          SyncId = input.ReadInt64();
          break;
        }
        case 18: {
          // Repeated occurrences of field 2 merge into the same Transform instead of replacing it.
          // For scalar fields, the last value read wins.
          if (transform_ == null) {
            Transform = new global::Com.Privilix.Gameanvilcore.Protocol.Transform();
          }
          input.ReadMessage(Transform);
          break;
        }
        case 26: {
          // ReadString decodes UTF-8 and never returns null, so the setter's null check cannot
          // throw here.
          PrefabName = input.ReadString();
          break;
        }
      }
    }
  }

}

#endregion

}

#endregion Designer generated code
