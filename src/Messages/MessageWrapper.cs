/*
 * Defines the envelope sent to the profiler: a required message type and message id, plus an
 * optional log event or statistics payload. Instances are read-only. `Builder` fills a private
 * `MessageWrapper` and hands that same instance over on `BuildPartial`. Parsing creates a builder,
 * merges wire input field by field through a tag switch, and finishes with `BuildParsed`. Writing
 * and size computation skip every field whose "has" flag is false, and they append any unknown
 * fields read earlier, so those fields survive a round trip.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace HibernatingRhinos.NHibernate.Profiler.Appender.Messages {
  #region Messages



  public sealed class MessageWrapper : pb::GeneratedMessage<MessageWrapper, MessageWrapper.Builder> {
    public MessageWrapper() { }
    /// <summary>
    /// Built from an empty builder, so all "has" flags are false. `MergeFrom` compares against this
    /// reference to skip merging.
    /// </summary>
    private static readonly MessageWrapper defaultInstance = new Builder().BuildPartial();

    public static MessageWrapper DefaultInstance {
      get { return defaultInstance; }
    }

    public override MessageWrapper DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override MessageWrapper ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.HibernatingRhinosNHibernateProfilerMessages.internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_MessageWrapper__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<MessageWrapper, MessageWrapper.Builder> InternalFieldAccessors {
      get { return global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.HibernatingRhinosNHibernateProfilerMessages.internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_MessageWrapper__FieldAccessorTable; }
    }
    
    #region Nested types
    public static class Types {
      /// <summary>
      /// These numbers are the wire values. A value not listed here, including 0, is kept as an
      /// unknown field when parsed.
      /// </summary>
      public enum MessageType {
        LogEvent = 1,
        Statistics = 2,
        BringApplicationToFront = 3,
      }
      
    }
    #endregion
    
    public const int TypeFieldNumber = 1;
    private bool hasType;
    /// <summary>
    /// Reads as `LogEvent` even when the field was never set, so `HasType`, not this value, tells
    /// whether it was present.
    /// </summary>
    private global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.MessageWrapper.Types.MessageType type_ = global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.MessageWrapper.Types.MessageType.LogEvent;
    public bool HasType {
      get { return hasType; }
    }
    public global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.MessageWrapper.Types.MessageType Type {
      get { return type_; }
    }
    
    public const int MessageIdFieldNumber = 4;
    private bool hasMessageId;
    private string messageId_ = "";
    public bool HasMessageId {
      get { return hasMessageId; }
    }
    public string MessageId {
      get { return messageId_; }
    }
    
    public const int MessageFieldNumber = 2;
    private bool hasMessage;
    /// <summary>
    /// Never null: an absent message reads as the empty default instance.
    /// </summary>
    private global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage message_ = global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.DefaultInstance;
    public bool HasMessage {
      get { return hasMessage; }
    }
    public global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage Message {
      get { return message_; }
    }
    
    public const int StatsFieldNumber = 3;
    private bool hasStats;
    private global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation stats_ = global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation.DefaultInstance;
    public bool HasStats {
      get { return hasStats; }
    }
    public global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation Stats {
      get { return stats_; }
    }
    
    /// <summary>
    /// `Type` and `MessageId` are required. A nested payload is checked only when present, so an
    /// absent payload never makes the wrapper invalid.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasType) return false;
        if (!hasMessageId) return false;
        if (HasMessage) {
          if (!Message.IsInitialized) return false;
        }
        if (HasStats) {
          if (!Stats.IsInitialized) return false;
        }
        return true;
      }
    }
    
    /// <summary>
    /// Fields are written in field-number order (1, 2, 3, 4), unlike the declaration order,
    /// followed by unknown fields carried over from parsing.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasType) {
        output.WriteEnum(1, (int) Type);
      }
      if (HasMessage) {
        output.WriteMessage(2, Message);
      }
      if (HasStats) {
        output.WriteMessage(3, Stats);
      }
      if (HasMessageId) {
        output.WriteString(4, MessageId);
      }
      UnknownFields.WriteTo(output);
    }
    /// <summary>
    /// -1 means not yet computed. The first read caches the size, which relies on the message not
    /// changing afterwards.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        // Fields are added in a different order from `WriteTo`, but each term is independent, so
        // the total is the same.
        size = 0;
        if (HasType) {
          size += pb::CodedOutputStream.ComputeEnumSize(1, (int) Type);
        }
        if (HasMessageId) {
          size += pb::CodedOutputStream.ComputeStringSize(4, MessageId);
        }
        if (HasMessage) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, Message);
        }
        if (HasStats) {
          size += pb::CodedOutputStream.ComputeMessageSize(3, Stats);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// Every overload merges into a new builder and finishes with `BuildParsed`. In this library
    /// that rejects input lacking the required `Type` or `MessageId`.
    /// </summary>
    public static MessageWrapper ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static MessageWrapper ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static MessageWrapper ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static MessageWrapper ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static MessageWrapper ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static MessageWrapper ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static MessageWrapper ParseFrom(pb::CodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static MessageWrapper ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Starts a builder that already holds every field set on the prototype, including unknown
    /// fields.
    /// </summary>
    public static Builder CreateBuilder(MessageWrapper prototype) {
      return new Builder().MergeFrom(prototype);
    }
    
    public sealed class Builder : pb::GeneratedBuilder<MessageWrapper, Builder> {
      /// <summary>
      /// The message being filled. Setters write straight into its fields.
      /// </summary>
      private MessageWrapper result = new MessageWrapper();

      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {}
      protected override MessageWrapper MessageBeingBuilt {
        get { return result; }
      }
      
      /// <summary>
      /// Besides resetting the fields, this gives the builder a message again after `BuildPartial`
      /// has handed its instance out.
      /// </summary>
      public override Builder Clear() {
        result = new MessageWrapper();
        return this;
      }
      
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.MessageWrapper.Descriptor; }
      }
      
      public override MessageWrapper DefaultInstanceForType {
        get { return global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.MessageWrapper.DefaultInstance; }
      }
      
      /// <summary>
      /// Returns the instance without checking required fields and sets `result` to null. Until
      /// `Clear` is called, any getter or setter on this builder dereferences null.
      /// </summary>
      public override MessageWrapper BuildPartial() {
        MessageWrapper returnMe = result;
        result = null;
        return returnMe;
      }

      /// <summary>
      /// A `MessageWrapper` takes the field-by-field path. Any other message type is merged by the
      /// base class.
      /// </summary>
      public override Builder MergeFrom(pb::IMessage other) {
        if (other is MessageWrapper) {
          return MergeFrom((MessageWrapper) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Scalar fields from `other` overwrite this builder's values, while nested payloads are
      /// merged into existing ones. The default instance has nothing set, so it returns at once.
      /// </summary>
      public override Builder MergeFrom(MessageWrapper other) {
        if (other == global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.MessageWrapper.DefaultInstance) return this;
        if (other.HasType) {
          Type = other.Type;
        }
        if (other.HasMessageId) {
          MessageId = other.MessageId;
        }
        if (other.HasMessage) {
          MergeMessage(other.Message);
        }
        if (other.HasStats) {
          MergeStats(other.Stats);
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until 0 (end of input) or an end-group tag. The unknown-field builder is
      /// created only when first needed, seeded with the fields already held.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        pb::UnknownFieldSet.Builder unknownFields = null;
        while (true) {
          uint tag = input.ReadTag();
          // A tag is the field number shifted left by 3, combined with the wire type: Type 1
          // varint is 8, Message 2 length-delimited is 18, Stats 3 is 26 and MessageId 4 is 34.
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
            case 8: {
              int rawValue = input.ReadEnum();
              // An undefined value, for example 7, is stored as unknown varint field 1 rather than
              // dropped, so re-serializing writes it back.
              if (!global::System.Enum.IsDefined(typeof(global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.MessageWrapper.Types.MessageType), rawValue)) {
                if (unknownFields == null) {
                  unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                }
                unknownFields.MergeVarintField(1, (ulong)rawValue);
              } else {
                Type = (global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.MessageWrapper.Types.MessageType) rawValue;
              }
              break;
            }
            case 34: {
              MessageId = input.ReadString();
              break;
            }
            // When field 2 appears more than once, each occurrence is merged into the message
            // parsed so far instead of replacing it.
            case 18: {
              global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.Builder subBuilder = global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.CreateBuilder();
              if (HasMessage) {
                subBuilder.MergeFrom(Message);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Message = subBuilder.BuildPartial();
              break;
            }
            // When field 3 appears more than once, each occurrence is merged into the statistics
            // parsed so far.
            case 26: {
              global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation.Builder subBuilder = global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation.CreateBuilder();
              if (HasStats) {
                subBuilder.MergeFrom(Stats);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Stats = subBuilder.BuildPartial();
              break;
            }
          }
        }
      }
      
      
      public bool HasType {
        get { return result.HasType; }
      }
      public global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.MessageWrapper.Types.MessageType Type {
        get { return result.Type; }
        set { SetType(value); }
      }
      /// <summary>
      /// Setting the flag is what makes `WriteTo` emit the field. `ClearType` resets both the flag
      /// and the value back to the `LogEvent` default.
      /// </summary>
      public Builder SetType(global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.MessageWrapper.Types.MessageType value) {
        result.hasType = true;
        result.type_ = value;
        return this;
      }
      public Builder ClearType() {
        result.hasType = false;
        result.type_ = global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.MessageWrapper.Types.MessageType.LogEvent;
        return this;
      }
      
      public bool HasMessageId {
        get { return result.HasMessageId; }
      }
      public string MessageId {
        get { return result.MessageId; }
        set { SetMessageId(value); }
      }
      /// <summary>
      /// `ThrowIfNull` rejects null, so an absent id is expressed with `ClearMessageId`, not with
      /// null.
      /// </summary>
      public Builder SetMessageId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasMessageId = true;
        result.messageId_ = value;
        return this;
      }
      public Builder ClearMessageId() {
        result.hasMessageId = false;
        result.messageId_ = "";
        return this;
      }
      
      public bool HasMessage {
        get { return result.HasMessage; }
      }
      public global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage Message {
        get { return result.Message; }
        set { SetMessage(value); }
      }
      public Builder SetMessage(global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasMessage = true;
        result.message_ = value;
        return this;
      }
      /// <summary>
      /// Calls `Build` on the nested builder, which checks its required fields. Parsing uses
      /// `BuildPartial` instead.
      /// </summary>
      public Builder SetMessage(global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.hasMessage = true;
        result.message_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// If a non-default message is already set, a builder seeded from it merges `value`, so
      /// fields set only in the old message survive. Otherwise `value` replaces it outright.
      /// </summary>
      public Builder MergeMessage(global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        if (result.HasMessage &&
            result.message_ != global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.DefaultInstance) {
            result.message_ = global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.CreateBuilder(result.message_).MergeFrom(value).BuildPartial();
        } else {
          result.message_ = value;
        }
        result.hasMessage = true;
        return this;
      }
      public Builder ClearMessage() {
        result.hasMessage = false;
        result.message_ = global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.DefaultInstance;
        return this;
      }
      
      public bool HasStats {
        get { return result.HasStats; }
      }
      public global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation Stats {
        get { return result.Stats; }
        set { SetStats(value); }
      }
      public Builder SetStats(global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasStats = true;
        result.stats_ = value;
        return this;
      }
      public Builder SetStats(global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.hasStats = true;
        result.stats_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Same rule as `MergeMessage`: merge into an existing non-default statistics payload,
      /// otherwise replace it with `value`.
      /// </summary>
      public Builder MergeStats(global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        if (result.HasStats &&
            result.stats_ != global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation.DefaultInstance) {
            result.stats_ = global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation.CreateBuilder(result.stats_).MergeFrom(value).BuildPartial();
        } else {
          result.stats_ = value;
        }
        result.hasStats = true;
        return this;
      }
      /// <summary>
      /// Resets the payload to the shared default instance, so `Stats` stays non-null after
      /// clearing.
      /// </summary>
      public Builder ClearStats() {
        result.hasStats = false;
        result.stats_ = global::HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation.DefaultInstance;
        return this;
      }
    }
  }
  
  #endregion
  
}
