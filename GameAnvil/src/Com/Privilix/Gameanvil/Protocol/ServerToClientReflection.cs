/*
 * Builds and exposes the protobuf file descriptor for the server-to-client messages. The static
 * constructor decodes the embedded serialized descriptor. It links the descriptor to its base
 * descriptor dependency and maps each message to its C# type, parser and property names. The
 * Descriptor property returns the cached result, which the runtime fills before the first access.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Com.Privilix.Gameanvil.Protocol {

  /// <summary>Holder for reflection information generated from server_to_client.proto</summary>
  public static class ServerToClientReflection {

    #region Descriptor
    /// <summary>File descriptor for server_to_client.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Never null once read, because the static constructor must finish before any static member
      // can be used.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned once in the static constructor and only read after that, so all callers share one
    /// descriptor instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per app domain, on first use of the class, and the runtime serializes that run
    /// across threads, so no locking is needed.
    /// </summary>
    static ServerToClientReflection() {
      // The base64 text holds the serialized descriptor bytes. A malformed chunk makes
      // FromBase64String throw. Inside a static constructor that throw surfaces as
      // TypeInitializationException, and the class stays unusable from then on.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChZzZXJ2ZXJfdG9fY2xpZW50LnByb3RvEhpjb20ubmhuLmdhbWVhbnZpbC5w",
            "cm90b2NvbBoKYmFzZS5wcm90byIGCgRQb25nIhIKEENsaWVudFN0YXRlQ2hl",
            "Y2siZwoNTWF0Y2hVc2VyRG9uZRIPCgdjcmVhdGVkGAIgASgIEg8KB3Jvb21f",
            "aWQYAyABKAUSNAoHcGF5bG9hZBgEIAMoCzIjLmNvbS5uaG4uZ2FtZWFudmls",
            "LnByb3RvY29sLlBheWxvYWQiEgoQTWF0Y2hVc2VyVGltZW91dCJHCg9Gb3Jj",
            "ZUxvZ291dE5vdGkSNAoHcGF5bG9hZBgBIAMoCzIjLmNvbS5uaG4uZ2FtZWFu",
            "dmlsLnByb3RvY29sLlBheWxvYWQiUAoYRm9yY2VDbG9zZUNvbm5lY3Rpb25O",
            "b3RpEjQKB3BheWxvYWQYASADKAsyIy5jb20ubmhuLmdhbWVhbnZpbC5wcm90",
            "b2NvbC5QYXlsb2FkInEKFUZvcmNlQ2xvc2VTZXNzaW9uTm90aRISCgpzZXJ2",
            "aWNlX2lkGAEgASgFEg4KBnN1Yl9pZBgCIAEoBRI0CgdwYXlsb2FkGAMgAygL",
            "MiMuY29tLm5obi5nYW1lYW52aWwucHJvdG9jb2wuUGF5bG9hZCJbChJGb3Jj",
            "ZUxlYXZlUm9vbU5vdGkSDwoHcm9vbV9pZBgBIAEoBRI0CgdwYXlsb2FkGAIg",
            "AygLMiMuY29tLm5obi5nYW1lYW52aWwucHJvdG9jb2wuUGF5bG9hZCJbCg9N",
            "b3ZlQ2hhbm5lbE5vdGkSEgoKY2hhbm5lbF9pZBgBIAEoCRI0CgdwYXlsb2Fk",
            "GAIgAygLMiMuY29tLm5obi5nYW1lYW52aWwucHJvdG9jb2wuUGF5bG9hZCIZ",
            "CgZOb3RpY2USDwoHbWVzc2FnZRgBIAEoCSIjChBBZG1pbktpY2tvdXROb3Rp",
            "Eg8KB21lc3NhZ2UYASABKAlQAGIGcHJvdG8z"));
      // The order of the GeneratedClrTypeInfo entries must follow the order of the messages in the
      // descriptor. Each name array must follow the order of that message's fields. A mismatch
      // binds accessors to the wrong fields. Reading BaseReflection.Descriptor here initializes
      // the dependency first, which the Payload fields need. A null name array, as for Pong, means
      // the message has no fields. The null nested, oneof and enum slots mean none of those exist.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Com.Privilix.Gameanvil.Protocol.BaseReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.Pong), global::Com.Privilix.Gameanvil.Protocol.Pong.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.ClientStateCheck), global::Com.Privilix.Gameanvil.Protocol.ClientStateCheck.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.MatchUserDone), global::Com.Privilix.Gameanvil.Protocol.MatchUserDone.Parser, new[]{ "Created", "RoomId", "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.MatchUserTimeout), global::Com.Privilix.Gameanvil.Protocol.MatchUserTimeout.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.ForceLogoutNoti), global::Com.Privilix.Gameanvil.Protocol.ForceLogoutNoti.Parser, new[]{ "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.ForceCloseConnectionNoti), global::Com.Privilix.Gameanvil.Protocol.ForceCloseConnectionNoti.Parser, new[]{ "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.ForceCloseSessionNoti), global::Com.Privilix.Gameanvil.Protocol.ForceCloseSessionNoti.Parser, new[]{ "ServiceId", "SubId", "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.ForceLeaveRoomNoti), global::Com.Privilix.Gameanvil.Protocol.ForceLeaveRoomNoti.Parser, new[]{ "RoomId", "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.MoveChannelNoti), global::Com.Privilix.Gameanvil.Protocol.MoveChannelNoti.Parser, new[]{ "ChannelId", "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.Notice), global::Com.Privilix.Gameanvil.Protocol.Notice.Parser, new[]{ "Message" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.AdminKickoutNoti), global::Com.Privilix.Gameanvil.Protocol.AdminKickoutNoti.Parser, new[]{ "Message" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
