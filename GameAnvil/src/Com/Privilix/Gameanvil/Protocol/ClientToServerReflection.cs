#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Com.Privilix.Gameanvil.Protocol
{

  /// <summary>Holder for reflection information generated from client_to_server.proto</summary>
  public static class ClientToServerReflection
  {

    #region Descriptor
    /// <summary>File descriptor for client_to_server.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The getter only returns the cached field and does no work of its own. Because the class
      // declares an explicit static constructor, C# guarantees that constructor has finished
      // before this getter runs, so the value seen here is already built. If the constructor
      // threw, for example on bad Base64 or descriptor data the library rejects, every later read
      // of Descriptor throws TypeInitializationException instead of returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned exactly once, at the end of the static constructor, and never written anywhere else
    /// in this class. Reads therefore need no locking: the runtime's type-initialization lock
    /// already orders the write before any read made through Descriptor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per application domain, on the first touch of this class, under the runtime's
    /// type-initialization lock, so concurrent first readers cannot build two descriptors. Reading
    /// BaseReflection.Descriptor inside it initializes that class first, so the dependency
    /// descriptor exists before this one is built from it. The Parser members named in the type
    /// table are also read here, which starts the initialization of each of those message classes.
    /// </summary>
    static ClientToServerReflection() {
      // The Base64 text is split into many literal chunks only to keep the source lines short;
      // string.Concat rejoins them in their written order before decoding. Every chunk has to stay
      // exactly as written and in place, because one changed, dropped or reordered chunk changes
      // the decoded bytes. Convert.FromBase64String throws FormatException when the joined text is
      // not valid Base64, for example when its length is not a multiple of four. The decoded bytes
      // are the serialized descriptor that FromGeneratedCode below parses.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChZjbGllbnRfdG9fc2VydmVyLnByb3RvEhpjb20ubmhuLmdhbWVhbnZpbC5w",
            "cm90b2NvbBoKYmFzZS5wcm90byIGCgRQaW5nIg8KDUNsaWVudFN0YXRlT0si",
            "ggEKEUF1dGhlbnRpY2F0aW9uUmVxEhIKCmFjY291bnRfaWQYASABKAkSEAoI",
            "cGFzc3dvcmQYAiABKAkSEQoJZGV2aWNlX2lkGAQgASgJEjQKB3BheWxvYWQY",
            "BSADKAsyIy5jb20ubmhuLmdhbWVhbnZpbC5wcm90b2NvbC5QYXlsb2FkIrcD",
            "ChFBdXRoZW50aWNhdGlvblJlcxI0CgdwYXlsb2FkGAIgAygLMiMuY29tLm5o",
            "bi5nYW1lYW52aWwucHJvdG9jb2wuUGF5bG9hZBI+Cgl1c2VyX2xpc3QYAyAD",
            "KAsyKy5jb20ubmhuLmdhbWVhbnZpbC5wcm90b2NvbC5Mb2dpbmVkVXNlcklu",
            "Zm8SDwoHbWVzc2FnZRgEIAEoCRJSCgtzZXJ2aWNlX2lkcxgFIAMoCzI9LmNv",
            "bS5uaG4uZ2FtZWFudmlsLnByb3RvY29sLkF1dGhlbnRpY2F0aW9uUmVzLlNl",
            "cnZpY2VJZHNFbnRyeRJcChBwcm90b2J1Zl9udW1iZXJzGAYgAygLMkIuY29t",
            "Lm5obi5nYW1lYW52aWwucHJvdG9jb2wuQXV0aGVudGljYXRpb25SZXMuUHJv",
            "dG9idWZOdW1iZXJzRW50cnkaMQoPU2VydmljZUlkc0VudHJ5EgsKA2tleRgB",
            "IAEoCRINCgV2YWx1ZRgCIAEoBToCOAEaNgoUUHJvdG9idWZOdW1iZXJzRW50",
            "cnkSCwoDa2V5GAEgASgJEg0KBXZhbHVlGAIgASgFOgI4ASJ3CghMb2dpblJl",
            "cRIOCgZzdWJfaWQYASABKAUSEgoKY2hhbm5lbF9pZBgCIAEoCRI0CgdwYXls",
            "b2FkGAMgAygLMiMuY29tLm5obi5nYW1lYW52aWwucHJvdG9jb2wuUGF5bG9h",
            "ZBIRCgl1c2VyX3R5cGUYBCABKAkigwMKCExvZ2luUmVzEg8KB3VzZXJfaWQY",
            "AiABKAUSEQoJdXNlcl90eXBlGAMgASgJEhIKCmNoYW5uZWxfaWQYBCABKAkS",
            "EgoKc2VydmljZV9pZBgFIAEoBRI0CgdwYXlsb2FkGAYgAygLMiMuY29tLm5o",
            "bi5nYW1lYW52aWwucHJvdG9jb2wuUGF5bG9hZBIPCgdtZXNzYWdlGAcgASgJ",
            "EhgKEGlzX3VzZXJfbWF0Y2hpbmcYCCABKAgSFAoMaXNfcmVsb2dpbmVkGAkg",
            "ASgIEhgKEHJlam9pbmVkX3Jvb21faWQYCiABKAUSGgoScmVqb2luZWRfcm9v",
            "bV9uYW1lGAsgASgJEkAKE3Jvb21fcmVqb2luX3BheWxvYWQYDCADKAsyIy5j",
            "b20ubmhuLmdhbWVhbnZpbC5wcm90b2NvbC5QYXlsb2FkEjwKD2ludGVybmFs",
            "UGF5bG9hZBgNIAEoCzIjLmNvbS5uaG4uZ2FtZWFudmlsLnByb3RvY29sLlBh",
            "eWxvYWQiUQoJTG9nb3V0UmVxEg4KBnN1Yl9pZBgBIAEoBRI0CgdwYXlsb2Fk",
            "GAIgAygLMiMuY29tLm5obi5nYW1lYW52aWwucHJvdG9jb2wuUGF5bG9hZCJB",
            "CglMb2dvdXRSZXMSNAoHcGF5bG9hZBgCIAMoCzIjLmNvbS5uaG4uZ2FtZWFu",
            "dmlsLnByb3RvY29sLlBheWxvYWQiQwoLU25hcHNob3RSZXESNAoHcGF5bG9h",
            "ZBgBIAMoCzIjLmNvbS5uaG4uZ2FtZWFudmlsLnByb3RvY29sLlBheWxvYWQi",
            "QwoLU25hcHNob3RSZXMSNAoHcGF5bG9hZBgCIAMoCzIjLmNvbS5uaG4uZ2Ft",
            "ZWFudmlsLnByb3RvY29sLlBheWxvYWQigwEKDUNyZWF0ZVJvb21SZXESEQoJ",
            "cm9vbV90eXBlGAEgASgJEhEKCXJvb21fbmFtZRgCIAEoCRIWCg5tYXRjaGlu",
            "Z19ncm91cBgDIAEoCRI0CgdwYXlsb2FkGAQgAygLMiMuY29tLm5obi5nYW1l",
            "YW52aWwucHJvdG9jb2wuUGF5bG9hZCJpCg1DcmVhdGVSb29tUmVzEg8KB3Jv",
            "b21faWQYAiABKAUSEQoJcm9vbV9uYW1lGAMgASgJEjQKB3BheWxvYWQYBCAD",
            "KAsyIy5jb20ubmhuLmdhbWVhbnZpbC5wcm90b2NvbC5QYXlsb2FkIocBCgtK",
            "b2luUm9vbVJlcRIPCgdyb29tX2lkGAEgASgFEjQKB3BheWxvYWQYAiADKAsy",
            "Iy5jb20ubmhuLmdhbWVhbnZpbC5wcm90b2NvbC5QYXlsb2FkEhEKCXJvb21f",
            "dHlwZRgDIAEoCRIeChZtYXRjaGluZ191c2VyX2NhdGVnb3J5GAQgASgJImcK",
            "C0pvaW5Sb29tUmVzEg8KB3Jvb21faWQYAiABKAUSEQoJcm9vbV9uYW1lGAMg",
            "ASgJEjQKB3BheWxvYWQYBCADKAsyIy5jb20ubmhuLmdhbWVhbnZpbC5wcm90",
            "b2NvbC5QYXlsb2FkIkQKDExlYXZlUm9vbVJlcRI0CgdwYXlsb2FkGAEgAygL",
            "MiMuY29tLm5obi5nYW1lYW52aWwucHJvdG9jb2wuUGF5bG9hZCJVCgxMZWF2",
            "ZVJvb21SZXMSDwoHcm9vbV9pZBgCIAEoBRI0CgdwYXlsb2FkGAMgAygLMiMu",
            "Y29tLm5obi5nYW1lYW52aWwucHJvdG9jb2wuUGF5bG9hZCKEAgoMTWF0Y2hS",
            "b29tUmVxEg8KB3Jvb21faWQYASABKAUSDgoGY3JlYXRlGAIgASgIEjQKB3Bh",
            "eWxvYWQYAyADKAsyIy5jb20ubmhuLmdhbWVhbnZpbC5wcm90b2NvbC5QYXls",
            "b2FkEhEKCXJvb21fdHlwZRgEIAEoCRIRCgltb3ZlX3Jvb20YBSABKAgSPwoS",
            "bGVhdmVfcm9vbV9wYXlsb2FkGAYgAygLMiMuY29tLm5obi5nYW1lYW52aWwu",
            "cHJvdG9jb2wuUGF5bG9hZBIWCg5tYXRjaGluZ19ncm91cBgHIAEoCRIeChZt",
            "YXRjaGluZ191c2VyX2NhdGVnb3J5GAggASgJIo0BCgxNYXRjaFJvb21SZXMS",
            "EgoKcmVzdWx0Q29kZRgBIAEoBRIPCgdjcmVhdGVkGAIgASgIEg8KB3Jvb21f",
            "aWQYAyABKAUSEQoJcm9vbV9uYW1lGAQgASgJEjQKB3BheWxvYWQYBSADKAsy",
            "Iy5jb20ubmhuLmdhbWVhbnZpbC5wcm90b2NvbC5QYXlsb2FkInkKDE5hbWVk",
            "Um9vbVJlcRIRCglyb29tX25hbWUYASABKAkSNAoHcGF5bG9hZBgCIAMoCzIj",
            "LmNvbS5uaG4uZ2FtZWFudmlsLnByb3RvY29sLlBheWxvYWQSEQoJcm9vbV90",
            "eXBlGAMgASgJEg0KBXBhcnR5GAQgASgIInkKDE5hbWVkUm9vbVJlcxIPCgdj",
            "cmVhdGVkGAIgASgIEg8KB3Jvb21faWQYAyABKAUSEQoJcm9vbV9uYW1lGAQg",
            "ASgJEjQKB3BheWxvYWQYBSADKAsyIy5jb20ubmhuLmdhbWVhbnZpbC5wcm90",
            "b2NvbC5QYXlsb2FkInQKEU1hdGNoVXNlclN0YXJ0UmVxEhEKCXJvb21fdHlw",
            "ZRgBIAEoCRIWCg5tYXRjaGluZ19ncm91cBgCIAEoCRI0CgdwYXlsb2FkGAMg",
            "AygLMiMuY29tLm5obi5nYW1lYW52aWwucHJvdG9jb2wuUGF5bG9hZCJJChFN",
            "YXRjaFVzZXJTdGFydFJlcxI0CgdwYXlsb2FkGAIgAygLMiMuY29tLm5obi5n",
            "YW1lYW52aWwucHJvdG9jb2wuUGF5bG9hZCJ1ChJNYXRjaFBhcnR5U3RhcnRS",
            "ZXESEQoJcm9vbV90eXBlGAEgASgJEhYKDm1hdGNoaW5nX2dyb3VwGAIgASgJ",
            "EjQKB3BheWxvYWQYAyADKAsyIy5jb20ubmhuLmdhbWVhbnZpbC5wcm90b2Nv",
            "bC5QYXlsb2FkIlAKGE1hdGNoUGFydHlTdGFydFJlc09yTm90aRI0CgdwYXls",
            "b2FkGAIgAygLMiMuY29tLm5obi5nYW1lYW52aWwucHJvdG9jb2wuUGF5bG9h",
            "ZCIoChNNYXRjaFBhcnR5Q2FuY2VsUmVxEhEKCXJvb21fdHlwZRgBIAEoCSIb",
            "ChlNYXRjaFBhcnR5Q2FuY2VsUmVzT3JOb3RpIicKEk1hdGNoVXNlckNhbmNl",
            "bFJlcRIRCglyb29tX3R5cGUYASABKAkiFAoSTWF0Y2hVc2VyQ2FuY2VsUmVz",
            "IloKDk1vdmVDaGFubmVsUmVxEhIKCmNoYW5uZWxfaWQYASABKAkSNAoHcGF5",
            "bG9hZBgCIAMoCzIjLmNvbS5uaG4uZ2FtZWFudmlsLnByb3RvY29sLlBheWxv",
            "YWQiWgoOTW92ZUNoYW5uZWxSZXMSEgoKY2hhbm5lbF9pZBgCIAEoCRI0Cgdw",
            "YXlsb2FkGAMgAygLMiMuY29tLm5obi5nYW1lYW52aWwucHJvdG9jb2wuUGF5",
            "bG9hZCInChFHZXRDaGFubmVsTGlzdFJlcRISCgpzZXJ2aWNlX2lkGAEgASgF",
            "IikKEUdldENoYW5uZWxMaXN0UmVzEhQKDGNoYW5uZWxfbGlzdBgCIAMoCSI7",
            "ChFHZXRDaGFubmVsSW5mb1JlcRISCgpzZXJ2aWNlX2lkGAEgASgFEhIKCmNo",
            "YW5uZWxfaWQYAiABKAkiUQoRR2V0Q2hhbm5lbEluZm9SZXMSPAoLY2hhbm5l",
            "bEluZm8YASABKAsyJy5jb20ubmhuLmdhbWVhbnZpbC5wcm90b2NvbC5DaGFu",
            "bmVsSW5mbyIqChRHZXRBbGxDaGFubmVsSW5mb1JlcRISCgpzZXJ2aWNlX2lk",
            "GAEgASgFIssBChRHZXRBbGxDaGFubmVsSW5mb1JlcxJWCgtjaGFubmVsSW5m",
            "bxgBIAMoCzJBLmNvbS5uaG4uZ2FtZWFudmlsLnByb3RvY29sLkdldEFsbENo",
            "YW5uZWxJbmZvUmVzLkNoYW5uZWxJbmZvRW50cnkaWwoQQ2hhbm5lbEluZm9F",
            "bnRyeRILCgNrZXkYASABKAkSNgoFdmFsdWUYAiABKAsyJy5jb20ubmhuLmdh",
            "bWVhbnZpbC5wcm90b2NvbC5DaGFubmVsSW5mbzoCOAEiQAoWR2V0Q2hhbm5l",
            "bENvdW50SW5mb1JlcRISCgpzZXJ2aWNlX2lkGAEgASgFEhIKCmNoYW5uZWxf",
            "aWQYAiABKAkiYAoWR2V0Q2hhbm5lbENvdW50SW5mb1JlcxJGChBjaGFubmVs",
            "Q291bnRJbmZvGAEgASgLMiwuY29tLm5obi5nYW1lYW52aWwucHJvdG9jb2wu",
            "Q2hhbm5lbENvdW50SW5mbyIvChlHZXRBbGxDaGFubmVsQ291bnRJbmZvUmVx",
            "EhIKCnNlcnZpY2VfaWQYASABKAUi6QEKGUdldEFsbENoYW5uZWxDb3VudElu",
            "Zm9SZXMSZQoQY2hhbm5lbENvdW50SW5mbxgBIAMoCzJLLmNvbS5uaG4uZ2Ft",
            "ZWFudmlsLnByb3RvY29sLkdldEFsbENoYW5uZWxDb3VudEluZm9SZXMuQ2hh",
            "bm5lbENvdW50SW5mb0VudHJ5GmUKFUNoYW5uZWxDb3VudEluZm9FbnRyeRIL",
            "CgNrZXkYASABKAkSOwoFdmFsdWUYAiABKAsyLC5jb20ubmhuLmdhbWVhbnZp",
            "bC5wcm90b2NvbC5DaGFubmVsQ291bnRJbmZvOgI4ASIqChVQYXVzZUNsaWVu",
            "dFN0YXRlQ2hlY2sSEQoJcGF1c2VUaW1lGAEgASgFIhgKFlJlc3VtZUNsaWVu",
            "dFN0YXRlQ2hlY2tQAGIGcHJvdG8z"));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Com.Privilix.Gameanvil.Protocol.BaseReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.Ping), global::Com.Privilix.Gameanvil.Protocol.Ping.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.ClientStateOK), global::Com.Privilix.Gameanvil.Protocol.ClientStateOK.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.AuthenticationReq), global::Com.Privilix.Gameanvil.Protocol.AuthenticationReq.Parser, new[]{ "AccountId", "Password", "DeviceId", "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.AuthenticationRes), global::Com.Privilix.Gameanvil.Protocol.AuthenticationRes.Parser, new[]{ "Payload", "UserList", "Message", "ServiceIds", "ProtobufNumbers" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.LoginReq), global::Com.Privilix.Gameanvil.Protocol.LoginReq.Parser, new[]{ "SubId", "ChannelId", "Payload", "UserType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.LoginRes), global::Com.Privilix.Gameanvil.Protocol.LoginRes.Parser, new[]{ "UserId", "UserType", "ChannelId", "ServiceId", "Payload", "Message", "IsUserMatching", "IsRelogined", "RejoinedRoomId", "RejoinedRoomName", "RoomRejoinPayload", "InternalPayload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.LogoutReq), global::Com.Privilix.Gameanvil.Protocol.LogoutReq.Parser, new[]{ "SubId", "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.LogoutRes), global::Com.Privilix.Gameanvil.Protocol.LogoutRes.Parser, new[]{ "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.SnapshotReq), global::Com.Privilix.Gameanvil.Protocol.SnapshotReq.Parser, new[]{ "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.SnapshotRes), global::Com.Privilix.Gameanvil.Protocol.SnapshotRes.Parser, new[]{ "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.CreateRoomReq), global::Com.Privilix.Gameanvil.Protocol.CreateRoomReq.Parser, new[]{ "RoomType", "RoomName", "MatchingGroup", "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.CreateRoomRes), global::Com.Privilix.Gameanvil.Protocol.CreateRoomRes.Parser, new[]{ "RoomId", "RoomName", "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.JoinRoomReq), global::Com.Privilix.Gameanvil.Protocol.JoinRoomReq.Parser, new[]{ "RoomId", "Payload", "RoomType", "MatchingUserCategory" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.JoinRoomRes), global::Com.Privilix.Gameanvil.Protocol.JoinRoomRes.Parser, new[]{ "RoomId", "RoomName", "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.LeaveRoomReq), global::Com.Privilix.Gameanvil.Protocol.LeaveRoomReq.Parser, new[]{ "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.LeaveRoomRes), global::Com.Privilix.Gameanvil.Protocol.LeaveRoomRes.Parser, new[]{ "RoomId", "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.MatchRoomReq), global::Com.Privilix.Gameanvil.Protocol.MatchRoomReq.Parser, new[]{ "RoomId", "Create", "Payload", "RoomType", "MoveRoom", "LeaveRoomPayload", "MatchingGroup", "MatchingUserCategory" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.MatchRoomRes), global::Com.Privilix.Gameanvil.Protocol.MatchRoomRes.Parser, new[]{ "ResultCode", "Created", "RoomId", "RoomName", "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.NamedRoomReq), global::Com.Privilix.Gameanvil.Protocol.NamedRoomReq.Parser, new[]{ "RoomName", "Payload", "RoomType", "Party" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.NamedRoomRes), global::Com.Privilix.Gameanvil.Protocol.NamedRoomRes.Parser, new[]{ "Created", "RoomId", "RoomName", "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.MatchUserStartReq), global::Com.Privilix.Gameanvil.Protocol.MatchUserStartReq.Parser, new[]{ "RoomType", "MatchingGroup", "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.MatchUserStartRes), global::Com.Privilix.Gameanvil.Protocol.MatchUserStartRes.Parser, new[]{ "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.MatchPartyStartReq), global::Com.Privilix.Gameanvil.Protocol.MatchPartyStartReq.Parser, new[]{ "RoomType", "MatchingGroup", "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.MatchPartyStartResOrNoti), global::Com.Privilix.Gameanvil.Protocol.MatchPartyStartResOrNoti.Parser, new[]{ "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.MatchPartyCancelReq), global::Com.Privilix.Gameanvil.Protocol.MatchPartyCancelReq.Parser, new[]{ "RoomType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.MatchPartyCancelResOrNoti), global::Com.Privilix.Gameanvil.Protocol.MatchPartyCancelResOrNoti.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.MatchUserCancelReq), global::Com.Privilix.Gameanvil.Protocol.MatchUserCancelReq.Parser, new[]{ "RoomType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.MatchUserCancelRes), global::Com.Privilix.Gameanvil.Protocol.MatchUserCancelRes.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.MoveChannelReq), global::Com.Privilix.Gameanvil.Protocol.MoveChannelReq.Parser, new[]{ "ChannelId", "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.MoveChannelRes), global::Com.Privilix.Gameanvil.Protocol.MoveChannelRes.Parser, new[]{ "ChannelId", "Payload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.GetChannelListReq), global::Com.Privilix.Gameanvil.Protocol.GetChannelListReq.Parser, new[]{ "ServiceId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.GetChannelListRes), global::Com.Privilix.Gameanvil.Protocol.GetChannelListRes.Parser, new[]{ "ChannelList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.GetChannelInfoReq), global::Com.Privilix.Gameanvil.Protocol.GetChannelInfoReq.Parser, new[]{ "ServiceId", "ChannelId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.GetChannelInfoRes), global::Com.Privilix.Gameanvil.Protocol.GetChannelInfoRes.Parser, new[]{ "ChannelInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.GetAllChannelInfoReq), global::Com.Privilix.Gameanvil.Protocol.GetAllChannelInfoReq.Parser, new[]{ "ServiceId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.GetAllChannelInfoRes), global::Com.Privilix.Gameanvil.Protocol.GetAllChannelInfoRes.Parser, new[]{ "ChannelInfo" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.GetChannelCountInfoReq), global::Com.Privilix.Gameanvil.Protocol.GetChannelCountInfoReq.Parser, new[]{ "ServiceId", "ChannelId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.GetChannelCountInfoRes), global::Com.Privilix.Gameanvil.Protocol.GetChannelCountInfoRes.Parser, new[]{ "ChannelCountInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.GetAllChannelCountInfoReq), global::Com.Privilix.Gameanvil.Protocol.GetAllChannelCountInfoReq.Parser, new[]{ "ServiceId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.GetAllChannelCountInfoRes), global::Com.Privilix.Gameanvil.Protocol.GetAllChannelCountInfoRes.Parser, new[]{ "ChannelCountInfo" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.PauseClientStateCheck), global::Com.Privilix.Gameanvil.Protocol.PauseClientStateCheck.Parser, new[]{ "PauseTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvil.Protocol.ResumeClientStateCheck), global::Com.Privilix.Gameanvil.Protocol.ResumeClientStateCheck.Parser, null, null, null, null, null)
          }));
    }
    #endregion

  }
}
#endregion Designer generated code
