/*
 * Builds, once per process, the protocol buffer file descriptor for the profiler's message types,
 * and exposes a descriptor and a reflection-based field accessor table for each type. The static
 * constructor decodes an embedded Base64 blob into serialized descriptor bytes and builds a
 * FileDescriptor from it with no dependency files. It then walks that descriptor by index to pick
 * out three top-level message types and the types nested in them. Each type's descriptor is paired
 * with a FieldAccessorTable that binds descriptor fields to the C# properties named in a string
 * array. Any read of a static member first triggers the static constructor, so callers never see
 * these fields before they are filled.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace HibernatingRhinos.NHibernate.Profiler.Appender.Messages {
  /// <summary>
  /// Holds only static state and cannot be instantiated; every field is filled in one pass by the
  /// static constructor below.
  /// </summary>
  public static class HibernatingRhinosNHibernateProfilerMessages {
    #region Static variables
    /// <summary>
    /// Descriptor of the first top-level message (MessageTypes[0]); the frame and stack-info
    /// descriptors below are read from its NestedTypes, so it must be set before them.
    /// </summary>
    internal static readonly pbd::MessageDescriptor internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage, global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.Builder> internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage__FieldAccessorTable;
    internal static readonly pbd::MessageDescriptor internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage_StackTraceFrame__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.Types.StackTraceFrame, global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.Types.StackTraceFrame.Builder> internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage_StackTraceFrame__FieldAccessorTable;
    internal static readonly pbd::MessageDescriptor internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage_StackTraceInfo__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.Types.StackTraceInfo, global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.Types.StackTraceInfo.Builder> internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage_StackTraceInfo__FieldAccessorTable;
    /// <summary>
    /// Descriptor of the second top-level message (index 1); its KeyValue nested type is taken from
    /// this descriptor, not from the file's list.
    /// </summary>
    internal static readonly pbd::MessageDescriptor internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_StatisticsInformation__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation, global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation.Builder> internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_StatisticsInformation__FieldAccessorTable;
    internal static readonly pbd::MessageDescriptor internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_StatisticsInformation_KeyValue__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation.Types.KeyValue, global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation.Types.KeyValue.Builder> internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_StatisticsInformation_KeyValue__FieldAccessorTable;
    internal static readonly pbd::MessageDescriptor internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_MessageWrapper__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.MessageWrapper, global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.MessageWrapper.Builder> internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_MessageWrapper__FieldAccessorTable;
    #endregion
    #region Descriptor
    /// <summary>
    /// Public entry point to the whole file descriptor; reading it runs the static constructor if
    /// it has not yet run, so callers always receive the built value.
    /// </summary>
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned once in the static constructor; every per-type descriptor below is derived from it
    /// through the Descriptor property.
    /// </summary>
    private static readonly pbd::FileDescriptor descriptor;
    
    /// <summary>
    /// The order of steps matters: the file descriptor must exist before the MessageTypes lookups,
    /// and each nested descriptor is read from its parent's field, so the parent must be assigned
    /// first. If decoding or building throws, the runtime wraps it in a
    /// TypeInitializationException, and every later use of the class fails the same way for the
    /// rest of the process.
    /// </summary>
    static HibernatingRhinosNHibernateProfilerMessages() {
      // The Base64 text holds the serialized file descriptor; decoding only turns it back into
      // bytes. It must stay intact byte for byte, because any change alters or breaks the schema
      // built from it.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          "CjRIaWJlcm5hdGluZ1JoaW5vcy5OSGliZXJuYXRlLlByb2ZpbGVyLk1lc3Nh" +
          "Z2VzLnByb3RvEjdIaWJlcm5hdGluZ1JoaW5vcy5OSGliZXJuYXRlLlByb2Zp" +
          "bGVyLkFwcGVuZGVyLk1lc3NhZ2VzIrQEChNMb2dnaW5nRXZlbnRNZXNzYWdl" +
          "Eg8KB01lc3NhZ2UYASACKAkSDgoGTG9nZ2VyGAIgAigJEigKIERhdGVBc01p" +
          "bGxpc2Vjb25kc1NpbmNlVW5peEVwb2NoGAMgAigDEhEKCVNlc3Npb25JZBgE" +
          "IAIoCRILCgNVcmwYBSACKAkSDQoFTGV2ZWwYByACKAUSFQoNVGhyZWFkQ29u" +
          "dGV4dBgIIAIoCRIQCghUaHJlYWRJZBgKIAEoCRJvCgpTdGFja1RyYWNlGAYg" +
          "ASgLMlsuSGliZXJuYXRpbmdSaGlub3MuTkhpYmVybmF0ZS5Qcm9maWxlci5B" +
          "cHBlbmRlci5NZXNzYWdlcy5Mb2dnaW5nRXZlbnRNZXNzYWdlLlN0YWNrVHJh" +
          "Y2VJbmZvEhEKCUV4Y2VwdGlvbhgJIAEoCRp2Cg9TdGFja1RyYWNlRnJhbWUS" +
          "DAoEVHlwZRgBIAIoCRIMCgRMaW5lGAIgAigFEg4KBkNvbHVtbhgDIAIoBRIO" +
          "CgZNZXRob2QYBCACKAkSEQoJTmFtZXNwYWNlGAUgAigJEhQKDEZ1bGxGaWxl" +
          "bmFtZRgGIAEoCRp+Cg5TdGFja1RyYWNlSW5mbxJsCgZGcmFtZXMYASADKAsy" +
          "XC5IaWJlcm5hdGluZ1JoaW5vcy5OSGliZXJuYXRlLlByb2ZpbGVyLkFwcGVu" +
          "ZGVyLk1lc3NhZ2VzLkxvZ2dpbmdFdmVudE1lc3NhZ2UuU3RhY2tUcmFjZUZy" +
          "YW1lIrUBChVTdGF0aXN0aWNzSW5mb3JtYXRpb24SDAoETmFtZRgBIAIoCRJm" +
          "CgVJdGVtcxgCIAMoCzJXLkhpYmVybmF0aW5nUmhpbm9zLk5IaWJlcm5hdGUu" +
          "UHJvZmlsZXIuQXBwZW5kZXIuTWVzc2FnZXMuU3RhdGlzdGljc0luZm9ybWF0" +
          "aW9uLktleVZhbHVlGiYKCEtleVZhbHVlEgsKA0tleRgBIAIoCRINCgVWYWx1" +
          "ZRgCIAMoCSKOAwoOTWVzc2FnZVdyYXBwZXISYQoEVHlwZRgBIAIoDjJTLkhp" +
          "YmVybmF0aW5nUmhpbm9zLk5IaWJlcm5hdGUuUHJvZmlsZXIuQXBwZW5kZXIu" +
          "TWVzc2FnZXMuTWVzc2FnZVdyYXBwZXIuTWVzc2FnZVR5cGUSEQoJTWVzc2Fn" +
          "ZUlkGAQgAigJEl0KB01lc3NhZ2UYAiABKAsyTC5IaWJlcm5hdGluZ1JoaW5v" +
          "cy5OSGliZXJuYXRlLlByb2ZpbGVyLkFwcGVuZGVyLk1lc3NhZ2VzLkxvZ2dp" +
          "bmdFdmVudE1lc3NhZ2USXQoFU3RhdHMYAyABKAsyTi5IaWJlcm5hdGluZ1Jo" +
          "aW5vcy5OSGliZXJuYXRlLlByb2ZpbGVyLkFwcGVuZGVyLk1lc3NhZ2VzLlN0" +
          "YXRpc3RpY3NJbmZvcm1hdGlvbiJICgtNZXNzYWdlVHlwZRIMCghMb2dFdmVu" +
          "dBABEg4KClN0YXRpc3RpY3MQAhIbChdCcmluZ0FwcGxpY2F0aW9uVG9Gcm9u" +
          "dBADQkgKM2hpYmVybmF0aW5ncmhpbm9zLmhpYmVybmF0ZS5wcm9maWxlci5t" +
          "ZXNzYWdlcy5wcm90b0IPUHJvZmlsZXJNZXNzYWdlSAE=");
      // The empty array supplies no other descriptor files, so every message type the bytes refer
      // to must resolve within these same bytes.
      descriptor = pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          });
      // Top-level indexes follow the order of message declarations inside the encoded bytes, so
      // these indexes and the data must change together.
      internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage__Descriptor = Descriptor.MessageTypes[0];
      // FieldAccessorTable pairs each name in the array with the descriptor field at the same
      // position, then finds properties of that name on the message and builder types by
      // reflection. The ten names must therefore keep the descriptor's field order and match the
      // C# property names exactly.
      internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage__FieldAccessorTable =
          new pb::FieldAccess.FieldAccessorTable<global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage, global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.Builder>(internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage__Descriptor,
              new string[] { "Message", "Logger", "DateAsMillisecondsSinceUnixEpoch", "SessionId", "Url", "Level", "ThreadContext", "ThreadId", "StackTrace", "Exception", });
      // Nested indexes count within the parent only: StackTraceFrame is the first type nested in
      // the log event message and StackTraceInfo the second.
      internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage_StackTraceFrame__Descriptor = internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage__Descriptor.NestedTypes[0];
      // Six names for the frame's fields, paired by position just as for the log event table
      // above.
      internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage_StackTraceFrame__FieldAccessorTable =
          new pb::FieldAccess.FieldAccessorTable<global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.Types.StackTraceFrame, global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.Types.StackTraceFrame.Builder>(internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage_StackTraceFrame__Descriptor,
              new string[] { "Type", "Line", "Column", "Method", "Namespace", "FullFilename", });
      internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage_StackTraceInfo__Descriptor = internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage__Descriptor.NestedTypes[1];
      // The single name binds the type's first descriptor field to a property called Frames.
      internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage_StackTraceInfo__FieldAccessorTable =
          new pb::FieldAccess.FieldAccessorTable<global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.Types.StackTraceInfo, global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.Types.StackTraceInfo.Builder>(internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage_StackTraceInfo__Descriptor,
              new string[] { "Frames", });
      // StatisticsInformation is read at index 1, after the log event message at index 0.
      internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_StatisticsInformation__Descriptor = Descriptor.MessageTypes[1];
      internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_StatisticsInformation__FieldAccessorTable =
          new pb::FieldAccess.FieldAccessorTable<global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation, global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation.Builder>(internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_StatisticsInformation__Descriptor,
              new string[] { "Name", "Items", });
      // KeyValue is nested under StatisticsInformation, so it comes from that descriptor's
      // NestedTypes rather than from the file's MessageTypes.
      internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_StatisticsInformation_KeyValue__Descriptor = internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_StatisticsInformation__Descriptor.NestedTypes[0];
      internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_StatisticsInformation_KeyValue__FieldAccessorTable =
          new pb::FieldAccess.FieldAccessorTable<global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation.Types.KeyValue, global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation.Types.KeyValue.Builder>(internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_StatisticsInformation_KeyValue__Descriptor,
              new string[] { "Key", "Value", });
      // MessageWrapper is the third top-level type looked up (index 2).
      internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_MessageWrapper__Descriptor = Descriptor.MessageTypes[2];
      // This is the last assignment in the constructor, so once it runs every static field in the
      // class has been set.
      internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_MessageWrapper__FieldAccessorTable =
          new pb::FieldAccess.FieldAccessorTable<global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.MessageWrapper, global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.MessageWrapper.Builder>(internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_MessageWrapper__Descriptor,
              new string[] { "Type", "MessageId", "Message", "Stats", });
    }
    #endregion
  }
}
