#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Com.Privilix.Gameanvilcore.Protocol {

  /// <summary>Holder for reflection information generated from base.proto</summary>
  internal static class BaseReflection {
    #region Descriptor
    /// <summary>File descriptor for base.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The getter adds no work or locking of its own. Because the class has a static constructor,
      // the runtime runs that constructor to completion before this getter first executes, so
      // callers never see the field before it is set. If the constructor throws, this and every
      // later access fail with TypeInitializationException rather than returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// This is written exactly once, at the end of the static constructor, and never reassigned.
    /// Every caller therefore shares the same FileDescriptor object, and the message and field
    /// descriptors reached through it are shared as well.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this exactly once per application domain, and it is thread-safe by language
    /// rule: a second thread touching the class waits until the first has finished. The two steps
    /// must happen in this order. The byte array is decoded first, and only then is the descriptor
    /// built from it, so a failure in either step leaves the class unusable for the rest of the
    /// process.
    /// </summary>
    static BaseReflection() {
      // The pieces are joined into one Base64 string and decoded into the serialized descriptor
      // bytes. The chunking has no meaning of its own, since Concat simply restores the single
      // string. Any edit that breaks the Base64 format makes FromBase64String throw
      // FormatException. Bytes that still decode but are altered break the descriptor built below,
      // so this text should only be replaced as a whole.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgpiYXNlLnByb3RvEh5jb20ubmhuLmdhbWVhbnZpbGNvcmUucHJvdG9jb2wa",
            "C2Vycm9yLnByb3RvGhFzeW5jaHJvbml6ZS5wcm90byLiAQoGSGVhZGVyEj0K",
            "CmVycm9yX2NvZGUYASABKA4yKS5jb20ubmhuLmdhbWVhbnZpbGNvcmUucHJv",
            "dG9jb2wuRXJyb3JDb2RlEhIKCnNlcnZpY2VfaWQYAiABKAUSDgoGc3ViX2lk",
            "GAMgASgFEj8KC3RhcmdldF90eXBlGAQgASgOMiouY29tLm5obi5nYW1lYW52",
            "aWxjb3JlLnByb3RvY29sLlRhcmdldFR5cGUSDgoGbXNnX2lkGAUgASgFEgsK",
            "A3NlcRgGIAEoBRIXCg91bmNvbXByZXNzX3NpemUYByABKAUiOQoHUGF5bG9h",
            "ZBIOCgZtc2dfaWQYASABKAUSDAoEZGF0YRgCIAEoDBIQCghwcmlvcml0eRgD",
            "IAEoBSKAAQoMTXVsdGlNZXNzYWdlEjgKB3BheWxvYWQYASADKAsyJy5jb20u",
            "bmhuLmdhbWVhbnZpbGNvcmUucHJvdG9jb2wuUGF5bG9hZBI2CgVyZXBseRgC",
            "IAEoCzInLmNvbS5uaG4uZ2FtZWFudmlsY29yZS5wcm90b2NvbC5QYXlsb2Fk",
            "IgYKBFBpbmciBgoEUG9uZyISChBDbGllbnRTdGF0ZUNoZWNrIg8KDUNsaWVu",
            "dFN0YXRlT0sihgEKEUF1dGhlbnRpY2F0aW9uUmVxEhIKCmFjY291bnRfaWQY",
            "ASABKAkSEAoIcGFzc3dvcmQYAiABKAkSEQoJZGV2aWNlX2lkGAQgASgJEjgK",
            "B3BheWxvYWQYBSADKAsyJy5jb20ubmhuLmdhbWVhbnZpbGNvcmUucHJvdG9j",
            "b2wuUGF5bG9hZCKtAgoRQXV0aGVudGljYXRpb25SZXMSOAoHcGF5bG9hZBgC",
            "IAMoCzInLmNvbS5uaG4uZ2FtZWFudmlsY29yZS5wcm90b2NvbC5QYXlsb2Fk",
            "EkIKCXVzZXJfbGlzdBgDIAMoCzIvLmNvbS5uaG4uZ2FtZWFudmlsY29yZS5w",
            "cm90b2NvbC5Mb2dpbmVkVXNlckluZm8SDwoHbWVzc2FnZRgEIAEoCRJWCgtz",
            "ZXJ2aWNlX2lkcxgFIAMoCzJBLmNvbS5uaG4uZ2FtZWFudmlsY29yZS5wcm90",
            "b2NvbC5BdXRoZW50aWNhdGlvblJlcy5TZXJ2aWNlSWRzRW50cnkaMQoPU2Vy",
            "dmljZUlkc0VudHJ5EgsKA2tleRgBIAEoCRINCgV2YWx1ZRgCIAEoBToCOAEi",
            "ewoITG9naW5SZXESDgoGc3ViX2lkGAEgASgFEhIKCmNoYW5uZWxfaWQYAiAB",
            "KAkSOAoHcGF5bG9hZBgDIAMoCzInLmNvbS5uaG4uZ2FtZWFudmlsY29yZS5w",
            "cm90b2NvbC5QYXlsb2FkEhEKCXVzZXJfdHlwZRgEIAEoCSKJAwoITG9naW5S",
            "ZXMSDwoHdXNlcl9pZBgCIAEoBRIRCgl1c2VyX3R5cGUYAyABKAkSEgoKY2hh",
            "bm5lbF9pZBgEIAEoCRISCgpzZXJ2aWNlX2lkGAUgASgFEjgKB3BheWxvYWQY",
            "BiADKAsyJy5jb20ubmhuLmdhbWVhbnZpbGNvcmUucHJvdG9jb2wuUGF5bG9h",
            "ZBIPCgdtZXNzYWdlGAcgASgJEhgKEGlzX3VzZXJfbWF0Y2hpbmcYCCABKAgS",
            "FAoMaXNfcmVsb2dpbmVkGAkgASgIEhgKEHJlam9pbmVkX3Jvb21faWQYCiAB",
            "KAUSGgoScmVqb2luZWRfcm9vbV9uYW1lGAsgASgJEkQKE3Jvb21fcmVqb2lu",
            "X3BheWxvYWQYDCADKAsyJy5jb20ubmhuLmdhbWVhbnZpbGNvcmUucHJvdG9j",
            "b2wuUGF5bG9hZBI6Cghpbml0U3luYxgNIAEoCzIoLmNvbS5uaG4uZ2FtZWFu",
            "dmlsY29yZS5wcm90b2NvbC5Jbml0U3luYyKnAQoPTG9naW5lZFVzZXJJbmZv",
            "Eg4KBnN1Yl9pZBgBIAEoBRISCgpzZXJ2aWNlX2lkGAIgASgFEg8KB3VzZXJf",
            "aWQYAyABKAUSEQoJdXNlcl90eXBlGAQgASgJEhIKCmNoYW5uZWxfaWQYBSAB",
            "KAkSOAoHcGF5bG9hZBgGIAMoCzInLmNvbS5uaG4uZ2FtZWFudmlsY29yZS5w",
            "cm90b2NvbC5QYXlsb2FkIlUKCUxvZ291dFJlcRIOCgZzdWJfaWQYASABKAUS",
            "OAoHcGF5bG9hZBgCIAMoCzInLmNvbS5uaG4uZ2FtZWFudmlsY29yZS5wcm90",
            "b2NvbC5QYXlsb2FkIkUKCUxvZ291dFJlcxI4CgdwYXlsb2FkGAIgAygLMicu",
            "Y29tLm5obi5nYW1lYW52aWxjb3JlLnByb3RvY29sLlBheWxvYWQiRwoLU25h",
            "cHNob3RSZXESOAoHcGF5bG9hZBgBIAMoCzInLmNvbS5uaG4uZ2FtZWFudmls",
            "Y29yZS5wcm90b2NvbC5QYXlsb2FkIkcKC1NuYXBzaG90UmVzEjgKB3BheWxv",
            "YWQYAiADKAsyJy5jb20ubmhuLmdhbWVhbnZpbGNvcmUucHJvdG9jb2wuUGF5",
            "bG9hZCKHAQoNQ3JlYXRlUm9vbVJlcRIRCglyb29tX3R5cGUYASABKAkSEQoJ",
            "cm9vbV9uYW1lGAIgASgJEhYKDm1hdGNoaW5nX2dyb3VwGAMgASgJEjgKB3Bh",
            "eWxvYWQYBCADKAsyJy5jb20ubmhuLmdhbWVhbnZpbGNvcmUucHJvdG9jb2wu",
            "UGF5bG9hZCJtCg1DcmVhdGVSb29tUmVzEg8KB3Jvb21faWQYAiABKAUSEQoJ",
            "cm9vbV9uYW1lGAMgASgJEjgKB3BheWxvYWQYBCADKAsyJy5jb20ubmhuLmdh",
            "bWVhbnZpbGNvcmUucHJvdG9jb2wuUGF5bG9hZCKLAQoLSm9pblJvb21SZXES",
            "DwoHcm9vbV9pZBgBIAEoBRI4CgdwYXlsb2FkGAIgAygLMicuY29tLm5obi5n",
            "YW1lYW52aWxjb3JlLnByb3RvY29sLlBheWxvYWQSEQoJcm9vbV90eXBlGAMg",
            "ASgJEh4KFm1hdGNoaW5nX3VzZXJfY2F0ZWdvcnkYBCABKAkiawoLSm9pblJv",
            "b21SZXMSDwoHcm9vbV9pZBgCIAEoBRIRCglyb29tX25hbWUYAyABKAkSOAoH",
            "cGF5bG9hZBgEIAMoCzInLmNvbS5uaG4uZ2FtZWFudmlsY29yZS5wcm90b2Nv",
            "bC5QYXlsb2FkIkgKDExlYXZlUm9vbVJlcRI4CgdwYXlsb2FkGAEgAygLMicu",
            "Y29tLm5obi5nYW1lYW52aWxjb3JlLnByb3RvY29sLlBheWxvYWQiWQoMTGVh",
            "dmVSb29tUmVzEg8KB3Jvb21faWQYAiABKAUSOAoHcGF5bG9hZBgDIAMoCzIn",
            "LmNvbS5uaG4uZ2FtZWFudmlsY29yZS5wcm90b2NvbC5QYXlsb2FkIowCCgxN",
            "YXRjaFJvb21SZXESDwoHcm9vbV9pZBgBIAEoBRIOCgZjcmVhdGUYAiABKAgS",
            "OAoHcGF5bG9hZBgDIAMoCzInLmNvbS5uaG4uZ2FtZWFudmlsY29yZS5wcm90",
            "b2NvbC5QYXlsb2FkEhEKCXJvb21fdHlwZRgEIAEoCRIRCgltb3ZlX3Jvb20Y",
            "BSABKAgSQwoSbGVhdmVfcm9vbV9wYXlsb2FkGAYgAygLMicuY29tLm5obi5n",
            "YW1lYW52aWxjb3JlLnByb3RvY29sLlBheWxvYWQSFgoObWF0Y2hpbmdfZ3Jv",
            "dXAYByABKAkSHgoWbWF0Y2hpbmdfdXNlcl9jYXRlZ29yeRgIIAEoCSKRAQoM",
            "TWF0Y2hSb29tUmVzEhIKCnJlc3VsdENvZGUYASABKAUSDwoHY3JlYXRlZBgC",
            "IAEoCBIPCgdyb29tX2lkGAMgASgFEhEKCXJvb21fbmFtZRgEIAEoCRI4Cgdw",
            "YXlsb2FkGAUgAygLMicuY29tLm5obi5nYW1lYW52aWxjb3JlLnByb3RvY29s",
            "LlBheWxvYWQifQoMTmFtZWRSb29tUmVxEhEKCXJvb21fbmFtZRgBIAEoCRI4",
            "CgdwYXlsb2FkGAIgAygLMicuY29tLm5obi5nYW1lYW52aWxjb3JlLnByb3Rv",
            "Y29sLlBheWxvYWQSEQoJcm9vbV90eXBlGAMgASgJEg0KBXBhcnR5GAQgASgI",
            "In0KDE5hbWVkUm9vbVJlcxIPCgdjcmVhdGVkGAIgASgIEg8KB3Jvb21faWQY",
            "AyABKAUSEQoJcm9vbV9uYW1lGAQgASgJEjgKB3BheWxvYWQYBSADKAsyJy5j",
            "b20ubmhuLmdhbWVhbnZpbGNvcmUucHJvdG9jb2wuUGF5bG9hZCJ4ChFNYXRj",
            "aFVzZXJTdGFydFJlcRIRCglyb29tX3R5cGUYASABKAkSFgoObWF0Y2hpbmdf",
            "Z3JvdXAYAiABKAkSOAoHcGF5bG9hZBgDIAMoCzInLmNvbS5uaG4uZ2FtZWFu",
            "dmlsY29yZS5wcm90b2NvbC5QYXlsb2FkIk0KEU1hdGNoVXNlclN0YXJ0UmVz",
            "EjgKB3BheWxvYWQYAiADKAsyJy5jb20ubmhuLmdhbWVhbnZpbGNvcmUucHJv",
            "dG9jb2wuUGF5bG9hZCJ5ChJNYXRjaFBhcnR5U3RhcnRSZXESEQoJcm9vbV90",
            "eXBlGAEgASgJEhYKDm1hdGNoaW5nX2dyb3VwGAIgASgJEjgKB3BheWxvYWQY",
            "AyADKAsyJy5jb20ubmhuLmdhbWVhbnZpbGNvcmUucHJvdG9jb2wuUGF5bG9h",
            "ZCJUChhNYXRjaFBhcnR5U3RhcnRSZXNPck5vdGkSOAoHcGF5bG9hZBgCIAMo",
            "CzInLmNvbS5uaG4uZ2FtZWFudmlsY29yZS5wcm90b2NvbC5QYXlsb2FkIigK",
            "E01hdGNoUGFydHlDYW5jZWxSZXESEQoJcm9vbV90eXBlGAEgASgJIhsKGU1h",
            "dGNoUGFydHlDYW5jZWxSZXNPck5vdGkiawoNTWF0Y2hVc2VyRG9uZRIPCgdj",
            "cmVhdGVkGAIgASgIEg8KB3Jvb21faWQYAyABKAUSOAoHcGF5bG9hZBgEIAMo",
            "CzInLmNvbS5uaG4uZ2FtZWFudmlsY29yZS5wcm90b2NvbC5QYXlsb2FkIhIK",
            "EE1hdGNoVXNlclRpbWVvdXQiJwoSTWF0Y2hVc2VyQ2FuY2VsUmVxEhEKCXJv",
            "b21fdHlwZRgBIAEoCSIUChJNYXRjaFVzZXJDYW5jZWxSZXMiXgoOTW92ZUNo",
            "YW5uZWxSZXESEgoKY2hhbm5lbF9pZBgBIAEoCRI4CgdwYXlsb2FkGAIgAygL",
            "MicuY29tLm5obi5nYW1lYW52aWxjb3JlLnByb3RvY29sLlBheWxvYWQiXgoO",
            "TW92ZUNoYW5uZWxSZXMSEgoKY2hhbm5lbF9pZBgCIAEoCRI4CgdwYXlsb2Fk",
            "GAMgAygLMicuY29tLm5obi5nYW1lYW52aWxjb3JlLnByb3RvY29sLlBheWxv",
            "YWQiJwoRR2V0Q2hhbm5lbExpc3RSZXESEgoKc2VydmljZV9pZBgBIAEoBSIp",
            "ChFHZXRDaGFubmVsTGlzdFJlcxIUCgxjaGFubmVsX2xpc3QYAiADKAkiRwoL",
            "Q2hhbm5lbEluZm8SOAoHcGF5bG9hZBgBIAMoCzInLmNvbS5uaG4uZ2FtZWFu",
            "dmlsY29yZS5wcm90b2NvbC5QYXlsb2FkIjsKEUdldENoYW5uZWxJbmZvUmVx",
            "EhIKCnNlcnZpY2VfaWQYASABKAUSEgoKY2hhbm5lbF9pZBgCIAEoCSJVChFH",
            "ZXRDaGFubmVsSW5mb1JlcxJACgtjaGFubmVsSW5mbxgBIAEoCzIrLmNvbS5u",
            "aG4uZ2FtZWFudmlsY29yZS5wcm90b2NvbC5DaGFubmVsSW5mbyIqChRHZXRB",
            "bGxDaGFubmVsSW5mb1JlcRISCgpzZXJ2aWNlX2lkGAEgASgFItMBChRHZXRB",
            "bGxDaGFubmVsSW5mb1JlcxJaCgtjaGFubmVsSW5mbxgBIAMoCzJFLmNvbS5u",
            "aG4uZ2FtZWFudmlsY29yZS5wcm90b2NvbC5HZXRBbGxDaGFubmVsSW5mb1Jl",
            "cy5DaGFubmVsSW5mb0VudHJ5Gl8KEENoYW5uZWxJbmZvRW50cnkSCwoDa2V5",
            "GAEgASgJEjoKBXZhbHVlGAIgASgLMisuY29tLm5obi5nYW1lYW52aWxjb3Jl",
            "LnByb3RvY29sLkNoYW5uZWxJbmZvOgI4ASJOChBDaGFubmVsQ291bnRJbmZv",
            "EhIKCmNoYW5uZWxfaWQYASABKAkSEgoKdXNlcl9jb3VudBgCIAEoBRISCgpy",
            "b29tX2NvdW50GAMgASgFIkAKFkdldENoYW5uZWxDb3VudEluZm9SZXESEgoK",
            "c2VydmljZV9pZBgBIAEoBRISCgpjaGFubmVsX2lkGAIgASgJImQKFkdldENo",
            "YW5uZWxDb3VudEluZm9SZXMSSgoQY2hhbm5lbENvdW50SW5mbxgBIAEoCzIw",
            "LmNvbS5uaG4uZ2FtZWFudmlsY29yZS5wcm90b2NvbC5DaGFubmVsQ291bnRJ",
            "bmZvIi8KGUdldEFsbENoYW5uZWxDb3VudEluZm9SZXESEgoKc2VydmljZV9p",
            "ZBgBIAEoBSLxAQoZR2V0QWxsQ2hhbm5lbENvdW50SW5mb1JlcxJpChBjaGFu",
            "bmVsQ291bnRJbmZvGAEgAygLMk8uY29tLm5obi5nYW1lYW52aWxjb3JlLnBy",
            "b3RvY29sLkdldEFsbENoYW5uZWxDb3VudEluZm9SZXMuQ2hhbm5lbENvdW50",
            "SW5mb0VudHJ5GmkKFUNoYW5uZWxDb3VudEluZm9FbnRyeRILCgNrZXkYASAB",
            "KAkSPwoFdmFsdWUYAiABKAsyMC5jb20ubmhuLmdhbWVhbnZpbGNvcmUucHJv",
            "dG9jb2wuQ2hhbm5lbENvdW50SW5mbzoCOAEiSwoPRm9yY2VMb2dvdXROb3Rp",
            "EjgKB3BheWxvYWQYASADKAsyJy5jb20ubmhuLmdhbWVhbnZpbGNvcmUucHJv",
            "dG9jb2wuUGF5bG9hZCJUChhGb3JjZUNsb3NlQ29ubmVjdGlvbk5vdGkSOAoH",
            "cGF5bG9hZBgBIAMoCzInLmNvbS5uaG4uZ2FtZWFudmlsY29yZS5wcm90b2Nv",
            "bC5QYXlsb2FkInUKFUZvcmNlQ2xvc2VTZXNzaW9uTm90aRISCgpzZXJ2aWNl",
            "X2lkGAEgASgFEg4KBnN1Yl9pZBgCIAEoBRI4CgdwYXlsb2FkGAMgAygLMicu",
            "Y29tLm5obi5nYW1lYW52aWxjb3JlLnByb3RvY29sLlBheWxvYWQiXwoSRm9y",
            "Y2VMZWF2ZVJvb21Ob3RpEg8KB3Jvb21faWQYASABKAUSOAoHcGF5bG9hZBgC",
            "IAMoCzInLmNvbS5uaG4uZ2FtZWFudmlsY29yZS5wcm90b2NvbC5QYXlsb2Fk",
            "Il8KD01vdmVDaGFubmVsTm90aRISCgpjaGFubmVsX2lkGAEgASgJEjgKB3Bh",
            "eWxvYWQYAiADKAsyJy5jb20ubmhuLmdhbWVhbnZpbGNvcmUucHJvdG9jb2wu",
            "UGF5bG9hZCIZCgZOb3RpY2USDwoHbWVzc2FnZRgBIAEoCSIjChBBZG1pbktp",
            "Y2tvdXROb3RpEg8KB21lc3NhZ2UYASABKAkiKgoVUGF1c2VDbGllbnRTdGF0",
            "ZUNoZWNrEhEKCXBhdXNlVGltZRgBIAEoBSIYChZSZXN1bWVDbGllbnRTdGF0",
            "ZUNoZWNrKkgKClRhcmdldFR5cGUSDQoJR0FNRV9VU0VSEAASFgoSR0FURVdB",
            "WV9DT05ORUNUSU9OEAESEwoPR0FURVdBWV9TRVNTSU9OEAJQAFABYgZwcm90",
            "bzM="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Com.Privilix.Gameanvilcore.Protocol.ErrorReflection.Descriptor, global::Com.Privilix.Gameanvilcore.Protocol.SynchronizeReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Com.Privilix.Gameanvilcore.Protocol.TargetType), }, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.Header), global::Com.Privilix.Gameanvilcore.Protocol.Header.Parser, new[]{ "ErrorCode", "ServiceId", "SubId", "TargetType", "MsgId", "Seq", "UncompressSize" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.Payload), global::Com.Privilix.Gameanvilcore.Protocol.Payload.Parser, new[]{ "MsgId", "Data", "Priority" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.MultiMessage), global::Com.Privilix.Gameanvilcore.Protocol.MultiMessage.Parser, new[]{ "Payload", "Reply" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.Ping), global::Com.Privilix.Gameanvilcore.Protocol.Ping.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.Pong), global::Com.Privilix.Gameanvilcore.Protocol.Pong.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.ClientStateCheck), global::Com.Privilix.Gameanvilcore.Protocol.ClientStateCheck.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.ClientStateOK), global::Com.Privilix.Gameanvilcore.Protocol.ClientStateOK.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.AuthenticationReq), global::Com.Privilix.Gameanvilcore.Protocol.AuthenticationReq.Parser, new[]{ "AccountId", "Password", "DeviceId", "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.AuthenticationRes), global::Com.Privilix.Gameanvilcore.Protocol.AuthenticationRes.Parser, new[]{ "Payload", "UserList", "Message", "ServiceIds" }, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.LoginReq), global::Com.Privilix.Gameanvilcore.Protocol.LoginReq.Parser, new[]{ "SubId", "ChannelId", "Payload", "UserType" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.LoginRes), global::Com.Privilix.Gameanvilcore.Protocol.LoginRes.Parser, new[]{ "UserId", "UserType", "ChannelId", "ServiceId", "Payload", "Message", "IsUserMatching", "IsRelogined", "RejoinedRoomId", "RejoinedRoomName", "RoomRejoinPayload", "InitSync" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.LoginedUserInfo), global::Com.Privilix.Gameanvilcore.Protocol.LoginedUserInfo.Parser, new[]{ "SubId", "ServiceId", "UserId", "UserType", "ChannelId", "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.LogoutReq), global::Com.Privilix.Gameanvilcore.Protocol.LogoutReq.Parser, new[]{ "SubId", "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.LogoutRes), global::Com.Privilix.Gameanvilcore.Protocol.LogoutRes.Parser, new[]{ "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.SnapshotReq), global::Com.Privilix.Gameanvilcore.Protocol.SnapshotReq.Parser, new[]{ "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.SnapshotRes), global::Com.Privilix.Gameanvilcore.Protocol.SnapshotRes.Parser, new[]{ "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.CreateRoomReq), global::Com.Privilix.Gameanvilcore.Protocol.CreateRoomReq.Parser, new[]{ "RoomType", "RoomName", "MatchingGroup", "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.CreateRoomRes), global::Com.Privilix.Gameanvilcore.Protocol.CreateRoomRes.Parser, new[]{ "RoomId", "RoomName", "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.JoinRoomReq), global::Com.Privilix.Gameanvilcore.Protocol.JoinRoomReq.Parser, new[]{ "RoomId", "Payload", "RoomType", "MatchingUserCategory" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.JoinRoomRes), global::Com.Privilix.Gameanvilcore.Protocol.JoinRoomRes.Parser, new[]{ "RoomId", "RoomName", "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.LeaveRoomReq), global::Com.Privilix.Gameanvilcore.Protocol.LeaveRoomReq.Parser, new[]{ "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.LeaveRoomRes), global::Com.Privilix.Gameanvilcore.Protocol.LeaveRoomRes.Parser, new[]{ "RoomId", "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.MatchRoomReq), global::Com.Privilix.Gameanvilcore.Protocol.MatchRoomReq.Parser, new[]{ "RoomId", "Create", "Payload", "RoomType", "MoveRoom", "LeaveRoomPayload", "MatchingGroup", "MatchingUserCategory" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.MatchRoomRes), global::Com.Privilix.Gameanvilcore.Protocol.MatchRoomRes.Parser, new[]{ "ResultCode", "Created", "RoomId", "RoomName", "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.NamedRoomReq), global::Com.Privilix.Gameanvilcore.Protocol.NamedRoomReq.Parser, new[]{ "RoomName", "Payload", "RoomType", "Party" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.NamedRoomRes), global::Com.Privilix.Gameanvilcore.Protocol.NamedRoomRes.Parser, new[]{ "Created", "RoomId", "RoomName", "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.MatchUserStartReq), global::Com.Privilix.Gameanvilcore.Protocol.MatchUserStartReq.Parser, new[]{ "RoomType", "MatchingGroup", "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.MatchUserStartRes), global::Com.Privilix.Gameanvilcore.Protocol.MatchUserStartRes.Parser, new[]{ "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.MatchPartyStartReq), global::Com.Privilix.Gameanvilcore.Protocol.MatchPartyStartReq.Parser, new[]{ "RoomType", "MatchingGroup", "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.MatchPartyStartResOrNoti), global::Com.Privilix.Gameanvilcore.Protocol.MatchPartyStartResOrNoti.Parser, new[]{ "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.MatchPartyCancelReq), global::Com.Privilix.Gameanvilcore.Protocol.MatchPartyCancelReq.Parser, new[]{ "RoomType" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.MatchPartyCancelResOrNoti), global::Com.Privilix.Gameanvilcore.Protocol.MatchPartyCancelResOrNoti.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.MatchUserDone), global::Com.Privilix.Gameanvilcore.Protocol.MatchUserDone.Parser, new[]{ "Created", "RoomId", "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.MatchUserTimeout), global::Com.Privilix.Gameanvilcore.Protocol.MatchUserTimeout.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.MatchUserCancelReq), global::Com.Privilix.Gameanvilcore.Protocol.MatchUserCancelReq.Parser, new[]{ "RoomType" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.MatchUserCancelRes), global::Com.Privilix.Gameanvilcore.Protocol.MatchUserCancelRes.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.MoveChannelReq), global::Com.Privilix.Gameanvilcore.Protocol.MoveChannelReq.Parser, new[]{ "ChannelId", "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.MoveChannelRes), global::Com.Privilix.Gameanvilcore.Protocol.MoveChannelRes.Parser, new[]{ "ChannelId", "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.GetChannelListReq), global::Com.Privilix.Gameanvilcore.Protocol.GetChannelListReq.Parser, new[]{ "ServiceId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.GetChannelListRes), global::Com.Privilix.Gameanvilcore.Protocol.GetChannelListRes.Parser, new[]{ "ChannelList" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.ChannelInfo), global::Com.Privilix.Gameanvilcore.Protocol.ChannelInfo.Parser, new[]{ "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.GetChannelInfoReq), global::Com.Privilix.Gameanvilcore.Protocol.GetChannelInfoReq.Parser, new[]{ "ServiceId", "ChannelId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.GetChannelInfoRes), global::Com.Privilix.Gameanvilcore.Protocol.GetChannelInfoRes.Parser, new[]{ "ChannelInfo" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.GetAllChannelInfoReq), global::Com.Privilix.Gameanvilcore.Protocol.GetAllChannelInfoReq.Parser, new[]{ "ServiceId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.GetAllChannelInfoRes), global::Com.Privilix.Gameanvilcore.Protocol.GetAllChannelInfoRes.Parser, new[]{ "ChannelInfo" }, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.ChannelCountInfo), global::Com.Privilix.Gameanvilcore.Protocol.ChannelCountInfo.Parser, new[]{ "ChannelId", "UserCount", "RoomCount" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.GetChannelCountInfoReq), global::Com.Privilix.Gameanvilcore.Protocol.GetChannelCountInfoReq.Parser, new[]{ "ServiceId", "ChannelId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.GetChannelCountInfoRes), global::Com.Privilix.Gameanvilcore.Protocol.GetChannelCountInfoRes.Parser, new[]{ "ChannelCountInfo" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.GetAllChannelCountInfoReq), global::Com.Privilix.Gameanvilcore.Protocol.GetAllChannelCountInfoReq.Parser, new[]{ "ServiceId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.GetAllChannelCountInfoRes), global::Com.Privilix.Gameanvilcore.Protocol.GetAllChannelCountInfoRes.Parser, new[]{ "ChannelCountInfo" }, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.ForceLogoutNoti), global::Com.Privilix.Gameanvilcore.Protocol.ForceLogoutNoti.Parser, new[]{ "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.ForceCloseConnectionNoti), global::Com.Privilix.Gameanvilcore.Protocol.ForceCloseConnectionNoti.Parser, new[]{ "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.ForceCloseSessionNoti), global::Com.Privilix.Gameanvilcore.Protocol.ForceCloseSessionNoti.Parser, new[]{ "ServiceId", "SubId", "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.ForceLeaveRoomNoti), global::Com.Privilix.Gameanvilcore.Protocol.ForceLeaveRoomNoti.Parser, new[]{ "RoomId", "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.MoveChannelNoti), global::Com.Privilix.Gameanvilcore.Protocol.MoveChannelNoti.Parser, new[]{ "ChannelId", "Payload" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.Notice), global::Com.Privilix.Gameanvilcore.Protocol.Notice.Parser, new[]{ "Message" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.AdminKickoutNoti), global::Com.Privilix.Gameanvilcore.Protocol.AdminKickoutNoti.Parser, new[]{ "Message" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.PauseClientStateCheck), global::Com.Privilix.Gameanvilcore.Protocol.PauseClientStateCheck.Parser, new[]{ "PauseTime" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Privilix.Gameanvilcore.Protocol.ResumeClientStateCheck), global::Com.Privilix.Gameanvilcore.Protocol.ResumeClientStateCheck.Parser, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
