/*
 * Defines the Protocol Buffers message for one named set of statistics: a required string name as
 * field 1 and repeated KeyValue items as field 2, each item holding a required string key as field
 * 1 and repeated string values as field 2. Each message type is filled through its nested Builder,
 * which writes straight into a private instance and gives that same instance away in BuildPartial,
 * after which the builder holds null until Clear. Parsing loops over tags, nesting a KeyValue
 * builder for each item, and keeps fields it does not know as unknown fields that WriteTo emits
 * after the known ones. SerializedSize is worked out once per instance and cached.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace HibernatingRhinos.NHibernate.Profiler.Appender.Messages {
  #region Messages

  /// <summary>
  /// Protocol Buffers message for the statistics of one session factory: its name and one
  /// KeyValue item per statistic, built and read as MessageWrapper is.
  /// </summary>
  public sealed class StatisticsInformation : pb::GeneratedMessage<StatisticsInformation, StatisticsInformation.Builder> {
    /// <summary>
    /// An empty message with no name set, so its IsInitialized is false; Builder.MergeFrom compares
    /// against this exact instance and returns at once when given it.
    /// </summary>
    private static readonly StatisticsInformation defaultInstance = new Builder().BuildPartial();

    public static StatisticsInformation DefaultInstance {
      get { return defaultInstance; }
    }

    public override StatisticsInformation DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override StatisticsInformation ThisMessage {
      get { return this; }
    }

    public static pbd::MessageDescriptor Descriptor {
      get { return HibernatingRhinosNHibernateProfilerMessages.internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_StatisticsInformation__Descriptor; }
    }

    protected override pb::FieldAccess.FieldAccessorTable<StatisticsInformation, StatisticsInformation.Builder> InternalFieldAccessors {
      get { return HibernatingRhinosNHibernateProfilerMessages.internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_StatisticsInformation__FieldAccessorTable; }
    }

    #region Nested types
    public static class Types {
      /// <summary>
      /// One statistic: its name and its value, or one value per element of a collection.
      /// </summary>
      public sealed class KeyValue : pb::GeneratedMessage<KeyValue, KeyValue.Builder> {
        /// <summary>
        /// The shared empty KeyValue: no key and no values, so it fails IsInitialized.
        /// </summary>
        private static readonly KeyValue defaultInstance = new Builder().BuildPartial();

        public static KeyValue DefaultInstance {
          get { return defaultInstance; }
        }

        public override KeyValue DefaultInstanceForType {
          get { return defaultInstance; }
        }

        protected override KeyValue ThisMessage {
          get { return this; }
        }

        public static pbd::MessageDescriptor Descriptor {
          get { return HibernatingRhinosNHibernateProfilerMessages.internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_StatisticsInformation_KeyValue__Descriptor; }
        }

        protected override pb::FieldAccess.FieldAccessorTable<KeyValue, KeyValue.Builder> InternalFieldAccessors {
          get { return HibernatingRhinosNHibernateProfilerMessages.internal__static_HibernatingRhinos_NHibernate_Profiler_Appender_Messages_StatisticsInformation_KeyValue__FieldAccessorTable; }
        }

        /// <summary>
        /// hasKey, not the content of key_, decides presence: a key set to any string, empty or
        /// not, is written by WriteTo and satisfies IsInitialized.
        /// </summary>
        private bool hasKey;
        private string key_ = "";
        public bool HasKey {
          get { return hasKey; }
        }
        public string Key {
          get { return key_; }
        }

        /// <summary>
        /// Values in arrival order; the message exposes them only through a read-only wrapper,
        /// while Builder.ValueList hands out this list itself for filling.
        /// </summary>
        private scg::List<string> value_ = new scg::List<string>();
        public scg::IList<string> ValueList {
          get { return pbc::Lists.AsReadOnly(value_); }
        }

        public override bool IsInitialized {
          get {
            // The key is required and the values may be absent, so a key with zero values is a
            // complete item.
            if (!hasKey) return false;
            return true;
          }
        }

        public override void WriteTo(pb::CodedOutputStream output) {
          if (HasKey) {
            output.WriteString(1, Key);
          }
          // Each value is written as its own field 2 record in list order, and unknown fields kept
          // from parsing always follow the known fields, whatever order the input had.
          foreach (string element in ValueList) {
            output.WriteString(2, element);
          }
          UnknownFields.WriteTo(output);
        }

        /// <summary>
        /// -1 means not yet computed; 0 cannot serve as the marker, since a message with no fields
        /// has size 0.
        /// </summary>
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;

            size = 0;
            if (HasKey) {
              // Tag byte, length prefix and UTF-8 bytes: a key "ab" takes 1 + 1 + 2 = 4 bytes.
              size += pb::CodedOutputStream.ComputeStringSize(1, Key);
            }
            foreach (string element in ValueList) {
              size += pb::CodedOutputStream.ComputeStringSize(2, element);
            }
            size += UnknownFields.SerializedSize;
            // Cached after the first call, so the figure assumes the fields no longer change; the
            // builder changes them only before BuildPartial hands the message out.
            memoizedSerializedSize = size;
            return size;
          }
        }

        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        /// <summary>
        /// Copies key, values and unknown fields of prototype into a fresh builder, leaving
        /// prototype untouched.
        /// </summary>
        public static Builder CreateBuilder(KeyValue prototype) {
          return new Builder().MergeFrom(prototype);
        }

        public sealed class Builder : pb::GeneratedBuilder<KeyValue, Builder> {
          /// <summary>
          /// The instance the setters write into directly; BuildPartial returns this same object
          /// rather than a copy.
          /// </summary>
          private KeyValue result = new KeyValue();

          protected override Builder ThisBuilder {
            get { return this; }
          }

          public Builder() {}
          protected override KeyValue MessageBeingBuilt {
            get { return result; }
          }

          public override Builder Clear() {
            // Replaces result instead of emptying it, so a message already returned by
            // BuildPartial is not altered; this is also how a builder is reused after
            // BuildPartial.
            result = new KeyValue();
            return this;
          }

          public override Builder Clone() {
            return new Builder().MergeFrom(result);
          }

          public override pbd::MessageDescriptor DescriptorForType {
            get { return KeyValue.Descriptor; }
          }

          public override KeyValue DefaultInstanceForType {
            get { return KeyValue.DefaultInstance; }
          }

          public override KeyValue BuildPartial() {
            KeyValue returnMe = result;
            // Returns without checking the required key (Build in the base class does that) and
            // drops the reference, so setters called on this builder afterwards fail with
            // NullReferenceException instead of changing the returned message.
            result = null;
            return returnMe;
          }

          public override Builder MergeFrom(KeyValue other) {
            if (other == KeyValue.DefaultInstance) return this;
            // A key set in other replaces this one, while values are appended: merging key "a"
            // with [x] into key "b" with [y] gives key "a" and [y, x].
            if (other.HasKey) {
              Key = other.Key;
            }
            result.value_.AddRange(other.value_);
            this.MergeUnknownFields(other.UnknownFields);
            return this;
          }

          public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            pb::UnknownFieldSet.Builder unknownFields = null;
            while (true) {
              uint tag = input.ReadTag();
              // Tag 0 means the input has ended and an end-group tag also stops the loop; both
              // store the unknown fields gathered so far before returning.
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
                    // Made only when the first unknown tag appears, and seeded with the fields
                    // already present, so unknown data from an earlier merge is kept.
                    unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                  }
                  ParseUnknownField(input, unknownFields, extensionRegistry, tag);
                  break;
                }
                // Tag 10 is field 1 with wire type 2 (1 << 3 | 2) and tag 18 is field 2 with wire
                // type 2; these field numbers arriving with any other wire type fall to the
                // default branch and are kept as unknown.
                case 10: {
                  Key = input.ReadString();
                  break;
                }
                case 18: {
                  // Each field 2 record adds one value, so n values arrive as n records.
                  ValueList.Add(input.ReadString());
                  break;
                }
              }
            }
          }

          public string Key {
            get { return result.Key; }
            set {
              // A null key is refused with ArgumentNullException before anything is marked as
              // present.
              pb::ThrowHelper.ThrowIfNull(value, "value");
              result.hasKey = true;
              result.key_ = value;
            }
          }

          /// <summary>
          /// The values being built; the list is frozen into the message by BuildPartial.
          /// </summary>
          public scg::IList<string> ValueList {
            get { return result.value_; }
          }
        }
      }
    }
    #endregion

    private bool hasName;
    private string name_ = "";
    public bool HasName {
      get { return hasName; }
    }
    public string Name {
      get { return name_; }
    }

    private scg::List<Types.KeyValue> items_ = new scg::List<Types.KeyValue>();
    public scg::IList<Types.KeyValue> ItemsList {
      get { return pbc::Lists.AsReadOnly(items_); }
    }

    public override bool IsInitialized {
      get {
        // Besides the name, every item needs its key, so one keyless item makes the whole message
        // uninitialized.
        if (!hasName) return false;
        foreach (Types.KeyValue element in ItemsList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasName) {
        output.WriteString(1, Name);
      }
      foreach (Types.KeyValue element in ItemsList) {
        // Each item goes out as a nested length-delimited record: tag, the item's size, then the
        // item's own fields.
        output.WriteMessage(2, element);
      }
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasName) {
          size += pb::CodedOutputStream.ComputeStringSize(1, Name);
        }
        foreach (Types.KeyValue element in ItemsList) {
          // Each item costs its tag, the varint of its size and the size itself; asking for the
          // size also fills the item's own cache.
          size += pb::CodedOutputStream.ComputeMessageSize(2, element);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(StatisticsInformation prototype) {
      return new Builder().MergeFrom(prototype);
    }

    public sealed class Builder : pb::GeneratedBuilder<StatisticsInformation, Builder> {
      private StatisticsInformation result = new StatisticsInformation();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      public Builder() {}
      protected override StatisticsInformation MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new StatisticsInformation();
        return this;
      }

      /// <summary>
      /// The copy gets its own items list, so the two builders change independently, though both
      /// lists point at the same KeyValue instances.
      /// </summary>
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return StatisticsInformation.Descriptor; }
      }

      public override StatisticsInformation DefaultInstanceForType {
        get { return StatisticsInformation.DefaultInstance; }
      }

      public override StatisticsInformation BuildPartial() {
        StatisticsInformation returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(StatisticsInformation other) {
        // Reference check: merging the default instance changes nothing, since it has no name and
        // no items.
        if (other == StatisticsInformation.DefaultInstance) return this;
        if (other.HasName) {
          Name = other.Name;
        }
        // Appends the other message's KeyValue references, not copies; as with values, a set name
        // replaces ours while items accumulate.
        result.items_.AddRange(other.items_);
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
                // Same lazy, seeded unknown-field builder as in KeyValue: nothing is allocated
                // unless an unknown tag turns up.
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag);
              break;
            }
            case 10: {
              Name = input.ReadString();
              break;
            }
            case 18: {
              // Each item is read from its own length-delimited slice into a fresh builder and
              // taken with BuildPartial, so an item lacking a key is accepted here and is only
              // caught by IsInitialized, as BuildParsed checks.
              Types.KeyValue.Builder subBuilder = Types.KeyValue.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              ItemsList.Add(subBuilder.BuildPartial());
              break;
            }
          }
        }
      }

      public string Name {
        get { return result.Name; }
        set {
          // A null name throws ArgumentNullException; any other string, empty included, marks the
          // name as present.
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.hasName = true;
          result.name_ = value;
        }
      }

      /// <summary>
      /// The items being built; the list is frozen into the message by BuildPartial.
      /// </summary>
      public scg::IList<Types.KeyValue> ItemsList {
        get { return result.items_; }
      }
    }
  }

  #endregion

}
