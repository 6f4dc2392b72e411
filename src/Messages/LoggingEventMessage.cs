/*
 * Defines the wire message for one logging event and its nested stack-trace types on the
 * Google.ProtocolBuffers runtime. Each message class exposes read-only values with a has-flag per
 * field, and its nested Builder writes those private fields directly, then hands the object over
 * through BuildPartial. WriteTo and SerializedSize emit only fields whose has-flag is set,
 * followed by any unknown fields kept from parsing. Parsing runs through
 * MergeFrom(CodedInputStream), which dispatches on wire tags until the input or the enclosing
 * group ends. A LoggingEventMessage can carry one StackTraceInfo, which in turn holds a list of
 * StackTraceFrame entries.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace HibernatingRhinos.NHibernate.Profiler.Appender.Messages {
  #region Messages

  /// <summary>
  /// Protocol Buffers message for one log event: the fields that the descriptor in
  /// HibernatingRhinosNHibernateProfilerMessages declares, built and read as MessageWrapper is.
  /// </summary>
  public sealed class LoggingEventMessage : pb::GeneratedMessage<LoggingEventMessage, LoggingEventMessage.Builder> {
    /// <summary>
    /// Built with no field set, so every has-flag is false and every value is its declared default;
    /// MergeFrom compares against this instance by reference to skip merging an empty message.
    /// </summary>
    private static readonly LoggingEventMessage defaultInstance = new Builder().BuildPartial();

    public static LoggingEventMessage DefaultInstance {
      get { return defaultInstance; }
    }

    public override LoggingEventMessage DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override LoggingEventMessage ThisMessage {
      get { return this; }
    }

    /// <summary>
    /// Descriptor and accessor table are read from static fields of
    /// HibernatingRhinosNHibernateProfilerMessages; the base class uses the accessor table for its
    /// descriptor-driven members, so both must describe the same fields this class writes by hand.
    /// </summary>
    public static pbd::MessageDescriptor Descriptor {
      get { return HibernatingRhinosNHibernateProfilerMessages.internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<LoggingEventMessage, LoggingEventMessage.Builder> InternalFieldAccessors {
      get { return HibernatingRhinosNHibernateProfilerMessages.internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage__FieldAccessorTable; }
    }

    #region Nested types
    public static class Types {
      /// <summary>
      /// One stack frame: five required values (Type, Line, Column, Method, Namespace) and an
      /// optional FullFilename, written as fields 1 to 6.
      /// </summary>
      public sealed class StackTraceFrame : pb::GeneratedMessage<StackTraceFrame, StackTraceFrame.Builder> {
        private static readonly StackTraceFrame defaultInstance = new Builder().BuildPartial();

        public static StackTraceFrame DefaultInstance {
          get { return defaultInstance; }
        }

        public override StackTraceFrame DefaultInstanceForType {
          get { return defaultInstance; }
        }

        protected override StackTraceFrame ThisMessage {
          get { return this; }
        }

        public static pbd::MessageDescriptor Descriptor {
          get { return HibernatingRhinosNHibernateProfilerMessages.internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage_StackTraceFrame__Descriptor; }
        }

        protected override pb::FieldAccess.FieldAccessorTable<StackTraceFrame, StackTraceFrame.Builder> InternalFieldAccessors {
          get { return HibernatingRhinosNHibernateProfilerMessages.internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage_StackTraceFrame__FieldAccessorTable; }
        }

        /// <summary>
        /// Each field is a pair of a has-flag and a value; the value keeps its default ("" or 0)
        /// until a builder setter runs, so the flag is the only way to tell an explicitly set empty
        /// string or zero from a field that was never set.
        /// </summary>
        private bool hasType;
        private string type_ = "";
        public bool HasType {
          get { return hasType; }
        }
        public string Type {
          get { return type_; }
        }

        private bool hasLine;
        private int line_ = 0;
        public bool HasLine {
          get { return hasLine; }
        }
        public int Line {
          get { return line_; }
        }

        private bool hasColumn;
        private int column_ = 0;
        public bool HasColumn {
          get { return hasColumn; }
        }
        public int Column {
          get { return column_; }
        }

        private bool hasMethod;
        private string method_ = "";
        public bool HasMethod {
          get { return hasMethod; }
        }
        public string Method {
          get { return method_; }
        }

        private bool hasNamespace;
        private string namespace_ = "";
        public bool HasNamespace {
          get { return hasNamespace; }
        }
        public string Namespace {
          get { return namespace_; }
        }

        private bool hasFullFilename;
        private string fullFilename_ = "";
        public bool HasFullFilename {
          get { return hasFullFilename; }
        }
        public string FullFilename {
          get { return fullFilename_; }
        }

        /// <summary>
        /// FullFilename is the only field not checked here, so a frame without a file name still
        /// counts as initialized while a frame missing any of the other five does not.
        /// </summary>
        public override bool IsInitialized {
          get {
            if (!hasType) return false;
            if (!hasLine) return false;
            if (!hasColumn) return false;
            if (!hasMethod) return false;
            if (!hasNamespace) return false;
            return true;
          }
        }

        /// <summary>
        /// Fields are written in field-number order and only when their flag is set; unknown fields
        /// are appended last so that data from a newer sender survives a parse and re-serialize
        /// round trip.
        /// </summary>
        public override void WriteTo(pb::CodedOutputStream output) {
          if (HasType) {
            output.WriteString(1, Type);
          }
          if (HasLine) {
            output.WriteInt32(2, Line);
          }
          if (HasColumn) {
            output.WriteInt32(3, Column);
          }
          if (HasMethod) {
            output.WriteString(4, Method);
          }
          if (HasNamespace) {
            output.WriteString(5, Namespace);
          }
          if (HasFullFilename) {
            output.WriteString(6, FullFilename);
          }
          UnknownFields.WriteTo(output);
        }

        /// <summary>
        /// -1 marks "not computed yet"; the size is computed once and then reused, which relies on
        /// the message no longer changing after its builder released it.
        /// </summary>
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;

            // Each ComputeXSize adds the tag bytes plus the encoded value; for example Line = 7
            // costs 2 bytes (one tag byte for field 2, one varint byte), while a negative Line
            // costs 11 because int32 varints are sign-extended to ten bytes.
            size = 0;
            if (HasType) {
              size += pb::CodedOutputStream.ComputeStringSize(1, Type);
            }
            if (HasLine) {
              size += pb::CodedOutputStream.ComputeInt32Size(2, Line);
            }
            if (HasColumn) {
              size += pb::CodedOutputStream.ComputeInt32Size(3, Column);
            }
            if (HasMethod) {
              size += pb::CodedOutputStream.ComputeStringSize(4, Method);
            }
            if (HasNamespace) {
              size += pb::CodedOutputStream.ComputeStringSize(5, Namespace);
            }
            if (HasFullFilename) {
              size += pb::CodedOutputStream.ComputeStringSize(6, FullFilename);
            }
            size += UnknownFields.SerializedSize;
            memoizedSerializedSize = size;
            return size;
          }
        }

        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(StackTraceFrame prototype) {
          return new Builder().MergeFrom(prototype);
        }

        /// <summary>
        /// The builder owns one mutable message in result and its setters write the message's
        /// private fields directly; no copy is made when the message is handed out.
        /// </summary>
        public sealed class Builder : pb::GeneratedBuilder<StackTraceFrame, Builder> {
          private StackTraceFrame result = new StackTraceFrame();

          protected override Builder ThisBuilder {
            get { return this; }
          }

          public Builder() {}
          protected override StackTraceFrame MessageBeingBuilt {
            get { return result; }
          }

          public override Builder Clear() {
            result = new StackTraceFrame();
            return this;
          }

          public override Builder Clone() {
            return new Builder().MergeFrom(result);
          }

          public override pbd::MessageDescriptor DescriptorForType {
            get { return StackTraceFrame.Descriptor; }
          }

          public override StackTraceFrame DefaultInstanceForType {
            get { return StackTraceFrame.DefaultInstance; }
          }

          /// <summary>
          /// Returns the message as built without checking IsInitialized, so missing required
          /// fields are not rejected here; result is set to null so this builder can no longer
          /// change the returned message, and it must be cleared before it is used again.
          /// </summary>
          public override StackTraceFrame BuildPartial() {
            StackTraceFrame returnMe = result;
            result = null;
            return returnMe;
          }

          /// <summary>
          /// Fields set in other overwrite the same fields here, fields unset in other leave
          /// existing values alone, and the default instance is skipped outright since it has
          /// nothing set.
          /// </summary>
          public override Builder MergeFrom(StackTraceFrame other) {
            if (other == StackTraceFrame.DefaultInstance) return this;
            if (other.HasType) {
              Type = other.Type;
            }
            if (other.HasLine) {
              Line = other.Line;
            }
            if (other.HasColumn) {
              Column = other.Column;
            }
            if (other.HasMethod) {
              Method = other.Method;
            }
            if (other.HasNamespace) {
              Namespace = other.Namespace;
            }
            if (other.HasFullFilename) {
              FullFilename = other.FullFilename;
            }
            this.MergeUnknownFields(other.UnknownFields);
            return this;
          }

          /// <summary>
          /// Reads tags until ReadTag yields 0 at the end of input or an end-group tag closes the
          /// enclosing group; tags the switch does not know are kept in an unknown-field set so
          /// they are written back out by WriteTo.
          /// </summary>
          public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            pb::UnknownFieldSet.Builder unknownFields = null;
            while (true) {
              uint tag = input.ReadTag();
              switch (tag) {
                case 0: {
                  if (unknownFields != null) {
                    UnknownFields = unknownFields.Build();
                  }
                  return this;
                }
                default: {
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    if (unknownFields != null) {
                      UnknownFields = unknownFields.Build();
                    }
                    return this;
                  }
                  if (unknownFields == null) {
                    // Seeded from the unknown fields already held so that parsing more input adds
                    // to them instead of discarding earlier ones.
                    unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                  }
                  ParseUnknownField(input, unknownFields, extensionRegistry, tag);
                  break;
                }
                // Each case value is a protobuf tag, field number shifted left by three plus the
                // wire type: 10 is field 1 length-delimited, 16 field 2 varint, 24 field 3 varint,
                // and 34, 42 and 50 are fields 4, 5 and 6 length-delimited. In C# the position of
                // the default label does not affect which case matches.
                case 10: {
                  Type = input.ReadString();
                  break;
                }
                case 16: {
                  Line = input.ReadInt32();
                  break;
                }
                case 24: {
                  Column = input.ReadInt32();
                  break;
                }
                case 34: {
                  Method = input.ReadString();
                  break;
                }
                case 42: {
                  Namespace = input.ReadString();
                  break;
                }
                case 50: {
                  FullFilename = input.ReadString();
                  break;
                }
              }
            }
          }

          /// <summary>
          /// String setters reject null but accept "", and any assignment, even of the default
          /// value, sets the has-flag so the field is then serialized.
          /// </summary>
          public string Type {
            get { return result.Type; }
            set {
              pb::ThrowHelper.ThrowIfNull(value, "value");
              result.hasType = true;
              result.type_ = value;
            }
          }

          /// <summary>
          /// Integer setters take any int without a range check and likewise mark the field as
          /// present.
          /// </summary>
          public int Line {
            get { return result.Line; }
            set {
              result.hasLine = true;
              result.line_ = value;
            }
          }

          public int Column {
            get { return result.Column; }
            set {
              result.hasColumn = true;
              result.column_ = value;
            }
          }

          public string Method {
            get { return result.Method; }
            set {
              pb::ThrowHelper.ThrowIfNull(value, "value");
              result.hasMethod = true;
              result.method_ = value;
            }
          }

          public string Namespace {
            get { return result.Namespace; }
            set {
              pb::ThrowHelper.ThrowIfNull(value, "value");
              result.hasNamespace = true;
              result.namespace_ = value;
            }
          }

          public string FullFilename {
            get { return result.FullFilename; }
            set {
              pb::ThrowHelper.ThrowIfNull(value, "value");
              result.hasFullFilename = true;
              result.fullFilename_ = value;
            }
          }
        }
      }

      /// <summary>
      /// A stack trace as a repeated field 1 of StackTraceFrame messages, in the order they were
      /// added.
      /// </summary>
      public sealed class StackTraceInfo : pb::GeneratedMessage<StackTraceInfo, StackTraceInfo.Builder> {
        private static readonly StackTraceInfo defaultInstance = new Builder().BuildPartial();

        public static StackTraceInfo DefaultInstance {
          get { return defaultInstance; }
        }

        public override StackTraceInfo DefaultInstanceForType {
          get { return defaultInstance; }
        }

        protected override StackTraceInfo ThisMessage {
          get { return this; }
        }

        public static pbd::MessageDescriptor Descriptor {
          get { return HibernatingRhinosNHibernateProfilerMessages.internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage_StackTraceInfo__Descriptor; }
        }

        protected override pb::FieldAccess.FieldAccessorTable<StackTraceInfo, StackTraceInfo.Builder> InternalFieldAccessors {
          get { return HibernatingRhinosNHibernateProfilerMessages.internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_LoggingEventMessage_StackTraceInfo__FieldAccessorTable; }
        }

        /// <summary>
        /// The message exposes its list only through a read-only wrapper; the builder adds to
        /// frames_ directly while it still owns the message.
        /// </summary>
        private scg::List<StackTraceFrame> frames_ = new scg::List<StackTraceFrame>();
        public scg::IList<StackTraceFrame> FramesList {
          get { return pbc::Lists.AsReadOnly(frames_); }
        }

        /// <summary>
        /// True for an empty list; otherwise false as soon as one frame lacks a required field.
        /// </summary>
        public override bool IsInitialized {
          get {
            foreach (StackTraceFrame element in FramesList) {
              if (!element.IsInitialized) return false;
            }
            return true;
          }
        }

        /// <summary>
        /// Every frame is written as its own length-delimited field 1 entry, so a reader rebuilds
        /// the list by appending one frame per entry.
        /// </summary>
        public override void WriteTo(pb::CodedOutputStream output) {
          foreach (StackTraceFrame element in FramesList) {
            output.WriteMessage(1, element);
          }
          UnknownFields.WriteTo(output);
        }

        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;

            size = 0;
            foreach (StackTraceFrame element in FramesList) {
              size += pb::CodedOutputStream.ComputeMessageSize(1, element);
            }
            size += UnknownFields.SerializedSize;
            memoizedSerializedSize = size;
            return size;
          }
        }

        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(StackTraceInfo prototype) {
          return new Builder().MergeFrom(prototype);
        }

        public sealed class Builder : pb::GeneratedBuilder<StackTraceInfo, Builder> {
          private StackTraceInfo result = new StackTraceInfo();

          protected override Builder ThisBuilder {
            get { return this; }
          }

          public Builder() {}
          protected override StackTraceInfo MessageBeingBuilt {
            get { return result; }
          }

          public override Builder Clear() {
            result = new StackTraceInfo();
            return this;
          }

          public override Builder Clone() {
            return new Builder().MergeFrom(result);
          }

          public override pbd::MessageDescriptor DescriptorForType {
            get { return StackTraceInfo.Descriptor; }
          }

          public override StackTraceInfo DefaultInstanceForType {
            get { return StackTraceInfo.DefaultInstance; }
          }

          public override StackTraceInfo BuildPartial() {
            StackTraceInfo returnMe = result;
            result = null;
            return returnMe;
          }

          /// <summary>
          /// Repeated fields concatenate rather than replace: merging a trace of 3 frames into one
          /// holding 2 leaves 5, the existing 2 first.
          /// </summary>
          public override Builder MergeFrom(StackTraceInfo other) {
            if (other == StackTraceInfo.DefaultInstance) return this;
            result.frames_.AddRange(other.frames_);
            this.MergeUnknownFields(other.UnknownFields);
            return this;
          }

          public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            pb::UnknownFieldSet.Builder unknownFields = null;
            while (true) {
              uint tag = input.ReadTag();
              switch (tag) {
                case 0: {
                  if (unknownFields != null) {
                    UnknownFields = unknownFields.Build();
                  }
                  return this;
                }
                default: {
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    if (unknownFields != null) {
                      UnknownFields = unknownFields.Build();
                    }
                    return this;
                  }
                  if (unknownFields == null) {
                    unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                  }
                  ParseUnknownField(input, unknownFields, extensionRegistry, tag);
                  break;
                }
                // Each occurrence of tag 10 parses one nested frame and appends it; BuildPartial
                // is used, so a frame missing required fields is still accepted here.
                case 10: {
                  StackTraceFrame.Builder subBuilder = StackTraceFrame.CreateBuilder();
                  input.ReadMessage(subBuilder, extensionRegistry);
                  FramesList.Add(subBuilder.BuildPartial());
                  break;
                }
              }
            }
          }

          /// <summary>
          /// The frames being built; the list is frozen into the message by BuildPartial.
          /// </summary>
          public scg::IList<StackTraceFrame> FramesList {
            get { return result.frames_; }
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// The event's own values follow the same has-flag and value pairing as the nested types, as
    /// fields 1 to 10.
    /// </summary>
    private bool hasMessage;
    private string message_ = "";
    public bool HasMessage {
      get { return hasMessage; }
    }
    public string Message {
      get { return message_; }
    }

    private bool hasLogger;
    private string logger_ = "";
    public bool HasLogger {
      get { return hasLogger; }
    }
    public string Logger {
      get { return logger_; }
    }

    private bool hasDateAsMillisecondsSinceUnixEpoch;
    private long dateAsMillisecondsSinceUnixEpoch_ = 0L;
    public bool HasDateAsMillisecondsSinceUnixEpoch {
      get { return hasDateAsMillisecondsSinceUnixEpoch; }
    }
    public long DateAsMillisecondsSinceUnixEpoch {
      get { return dateAsMillisecondsSinceUnixEpoch_; }
    }

    private bool hasSessionId;
    private string sessionId_ = "";
    public bool HasSessionId {
      get { return hasSessionId; }
    }
    public string SessionId {
      get { return sessionId_; }
    }

    private bool hasUrl;
    private string url_ = "";
    public bool HasUrl {
      get { return hasUrl; }
    }
    public string Url {
      get { return url_; }
    }

    private bool hasLevel;
    private int level_ = 0;
    public bool HasLevel {
      get { return hasLevel; }
    }
    public int Level {
      get { return level_; }
    }

    private bool hasThreadContext;
    private string threadContext_ = "";
    public bool HasThreadContext {
      get { return hasThreadContext; }
    }
    public string ThreadContext {
      get { return threadContext_; }
    }

    private bool hasThreadId;
    private string threadId_ = "";
    public bool HasThreadId {
      get { return hasThreadId; }
    }
    public string ThreadId {
      get { return threadId_; }
    }

    private bool hasStackTrace;
    /// <summary>
    /// Starts as the shared empty StackTraceInfo instead of null, so the StackTrace getter returns
    /// an object whether or not a trace was set.
    /// </summary>
    private Types.StackTraceInfo stackTrace_ = Types.StackTraceInfo.DefaultInstance;
    public bool HasStackTrace {
      get { return hasStackTrace; }
    }
    public Types.StackTraceInfo StackTrace {
      get { return stackTrace_; }
    }

    private bool hasException;
    private string exception_ = "";
    public bool HasException {
      get { return hasException; }
    }
    public string Exception {
      get { return exception_; }
    }

    /// <summary>
    /// Message, Logger, date, SessionId, Url, Level and ThreadContext are required; ThreadId,
    /// Exception and StackTrace are optional, though a stack trace that is present must itself be
    /// fully initialized.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasMessage) return false;
        if (!hasLogger) return false;
        if (!hasDateAsMillisecondsSinceUnixEpoch) return false;
        if (!hasSessionId) return false;
        if (!hasUrl) return false;
        if (!hasLevel) return false;
        if (!hasThreadContext) return false;
        if (HasStackTrace) {
          if (!StackTrace.IsInitialized) return false;
        }
        return true;
      }
    }

    /// <summary>
    /// Written in field-number order, so the stack trace (field 6) goes between Url (5) and Level
    /// (7).
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasMessage) {
        output.WriteString(1, Message);
      }
      if (HasLogger) {
        output.WriteString(2, Logger);
      }
      if (HasDateAsMillisecondsSinceUnixEpoch) {
        output.WriteInt64(3, DateAsMillisecondsSinceUnixEpoch);
      }
      if (HasSessionId) {
        output.WriteString(4, SessionId);
      }
      if (HasUrl) {
        output.WriteString(5, Url);
      }
      if (HasStackTrace) {
        output.WriteMessage(6, StackTrace);
      }
      if (HasLevel) {
        output.WriteInt32(7, Level);
      }
      if (HasThreadContext) {
        output.WriteString(8, ThreadContext);
      }
      if (HasException) {
        output.WriteString(9, Exception);
      }
      if (HasThreadId) {
        output.WriteString(10, ThreadId);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Sums the same ten fields as WriteTo, though in another order; only the total matters, so the
    /// order of additions does not change the result.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasMessage) {
          size += pb::CodedOutputStream.ComputeStringSize(1, Message);
        }
        if (HasLogger) {
          size += pb::CodedOutputStream.ComputeStringSize(2, Logger);
        }
        if (HasDateAsMillisecondsSinceUnixEpoch) {
          size += pb::CodedOutputStream.ComputeInt64Size(3, DateAsMillisecondsSinceUnixEpoch);
        }
        if (HasSessionId) {
          size += pb::CodedOutputStream.ComputeStringSize(4, SessionId);
        }
        if (HasUrl) {
          size += pb::CodedOutputStream.ComputeStringSize(5, Url);
        }
        if (HasLevel) {
          size += pb::CodedOutputStream.ComputeInt32Size(7, Level);
        }
        if (HasThreadContext) {
          size += pb::CodedOutputStream.ComputeStringSize(8, ThreadContext);
        }
        if (HasThreadId) {
          size += pb::CodedOutputStream.ComputeStringSize(10, ThreadId);
        }
        if (HasStackTrace) {
          size += pb::CodedOutputStream.ComputeMessageSize(6, StackTrace);
        }
        if (HasException) {
          size += pb::CodedOutputStream.ComputeStringSize(9, Exception);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(LoggingEventMessage prototype) {
      return new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Fills one LoggingEventMessage in place through the setters below; BuildPartial releases it
    /// and leaves this builder empty.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilder<LoggingEventMessage, Builder> {
      private LoggingEventMessage result = new LoggingEventMessage();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      public Builder() {}
      protected override LoggingEventMessage MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new LoggingEventMessage();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return LoggingEventMessage.Descriptor; }
      }

      public override LoggingEventMessage DefaultInstanceForType {
        get { return LoggingEventMessage.DefaultInstance; }
      }

      /// <summary>
      /// No required-field check happens here either; a caller who needs one must test
      /// IsInitialized on the returned message.
      /// </summary>
      public override LoggingEventMessage BuildPartial() {
        LoggingEventMessage returnMe = result;
        result = null;
        return returnMe;
      }

      /// <summary>
      /// Plain values set in other overwrite those here, while the stack trace goes through
      /// MergeStackTrace so its frames are added after any frames already present.
      /// </summary>
      public override Builder MergeFrom(LoggingEventMessage other) {
        if (other == LoggingEventMessage.DefaultInstance) return this;
        if (other.HasMessage) {
          Message = other.Message;
        }
        if (other.HasLogger) {
          Logger = other.Logger;
        }
        if (other.HasDateAsMillisecondsSinceUnixEpoch) {
          DateAsMillisecondsSinceUnixEpoch = other.DateAsMillisecondsSinceUnixEpoch;
        }
        if (other.HasSessionId) {
          SessionId = other.SessionId;
        }
        if (other.HasUrl) {
          Url = other.Url;
        }
        if (other.HasLevel) {
          Level = other.Level;
        }
        if (other.HasThreadContext) {
          ThreadContext = other.ThreadContext;
        }
        if (other.HasThreadId) {
          ThreadId = other.ThreadId;
        }
        if (other.HasStackTrace) {
          MergeStackTrace(other.StackTrace);
        }
        if (other.HasException) {
          Exception = other.Exception;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      /// <summary>
      /// Same tag loop as the nested types: it stops at the end of input or at an end-group tag and
      /// keeps unrecognized fields.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        pb::UnknownFieldSet.Builder unknownFields = null;
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              if (unknownFields != null) {
                UnknownFields = unknownFields.Build();
              }
              return this;
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag);
              break;
            }
            // Tags 10, 18, 34, 42, 66, 74 and 82 are fields 1, 2, 4, 5, 8, 9 and 10
            // length-delimited; 24 and 56 are fields 3 and 7 as varints; 50 is the embedded stack
            // trace, field 6.
            case 10: {
              Message = input.ReadString();
              break;
            }
            case 18: {
              Logger = input.ReadString();
              break;
            }
            case 24: {
              DateAsMillisecondsSinceUnixEpoch = input.ReadInt64();
              break;
            }
            case 34: {
              SessionId = input.ReadString();
              break;
            }
            case 42: {
              Url = input.ReadString();
              break;
            }
            case 56: {
              Level = input.ReadInt32();
              break;
            }
            case 66: {
              ThreadContext = input.ReadString();
              break;
            }
            case 82: {
              ThreadId = input.ReadString();
              break;
            }
            // A second occurrence of field 6 merges into the trace already read: the existing
            // frames are copied into the sub-builder first, the new ones are appended, and the
            // combined trace replaces the old one.
            case 50: {
              Types.StackTraceInfo.Builder subBuilder = Types.StackTraceInfo.CreateBuilder();
              if (result.HasStackTrace) {
                subBuilder.MergeFrom(StackTrace);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              StackTrace = subBuilder.BuildPartial();
              break;
            }
            case 74: {
              Exception = input.ReadString();
              break;
            }
          }
        }
      }

      public string Message {
        get { return result.Message; }
        set {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.hasMessage = true;
          result.message_ = value;
        }
      }

      public string Logger {
        get { return result.Logger; }
        set {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.hasLogger = true;
          result.logger_ = value;
        }
      }

      /// <summary>
      /// Stored as given with no check of sign or range; the value is written as an int64 varint,
      /// so negative values take ten bytes.
      /// </summary>
      public long DateAsMillisecondsSinceUnixEpoch {
        get { return result.DateAsMillisecondsSinceUnixEpoch; }
        set {
          result.hasDateAsMillisecondsSinceUnixEpoch = true;
          result.dateAsMillisecondsSinceUnixEpoch_ = value;
        }
      }

      public string SessionId {
        get { return result.SessionId; }
        set {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.hasSessionId = true;
          result.sessionId_ = value;
        }
      }

      public string Url {
        get { return result.Url; }
        set {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.hasUrl = true;
          result.url_ = value;
        }
      }

      public int Level {
        get { return result.Level; }
        set {
          result.hasLevel = true;
          result.level_ = value;
        }
      }

      public string ThreadContext {
        get { return result.ThreadContext; }
        set {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.hasThreadContext = true;
          result.threadContext_ = value;
        }
      }

      public string ThreadId {
        get { return result.ThreadId; }
        set {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.hasThreadId = true;
          result.threadId_ = value;
        }
      }

      /// <summary>
      /// Unlike MergeStackTrace, assignment replaces any existing trace wholesale and rejects null.
      /// </summary>
      public Types.StackTraceInfo StackTrace {
        get { return result.StackTrace; }
        set {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.hasStackTrace = true;
          result.stackTrace_ = value;
        }
      }
      /// <summary>
      /// If no trace is held, or only the shared empty instance, the given trace is stored as is;
      /// otherwise a new trace is built holding the existing frames followed by those of value, so
      /// 2 and 3 frames give 5. The has-flag is set in both cases.
      /// </summary>
      public Builder MergeStackTrace(Types.StackTraceInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        if (result.HasStackTrace &&
            result.stackTrace_ != Types.StackTraceInfo.DefaultInstance) {
            result.stackTrace_ = Types.StackTraceInfo.CreateBuilder(result.stackTrace_).MergeFrom(value).BuildPartial();
        } else {
          result.stackTrace_ = value;
        }
        result.hasStackTrace = true;
        return this;
      }

      /// <summary>
      /// Optional and not checked by IsInitialized; like every string setter, it rejects null and
      /// marks the field present even for "".
      /// </summary>
      public string Exception {
        get { return result.Exception; }
        set {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.hasException = true;
          result.exception_ = value;
        }
      }
    }
  }

  #endregion

}
