// Stand-in for the message and builder base classes of the Protocol Buffers runtime
// (Google.ProtocolBuffers) that the generated classes in src/Messages derive from; that package is
// not served. Only the members the project calls or overrides are here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Google.ProtocolBuffers.Descriptors;

namespace Google.ProtocolBuffers
{
	public interface IMessage
	{
		bool IsInitialized { get; }
		int SerializedSize { get; }
		void WriteTo(CodedOutputStream output);
	}

	public interface IBuilder
	{
		void WeakMergeFrom(CodedInputStream input, ExtensionRegistry extensionRegistry);
	}

	public abstract class GeneratedMessage<TMessage, TBuilder> : IMessage
		where TMessage : GeneratedMessage<TMessage, TBuilder>
		where TBuilder : GeneratedBuilder<TMessage, TBuilder>
	{
		private UnknownFieldSet unknownFields = UnknownFieldSet.DefaultInstance;

		public UnknownFieldSet UnknownFields
		{
			get { return unknownFields; }
			internal set { unknownFields = value; }
		}

		public abstract TMessage DefaultInstanceForType { get; }
		protected abstract TMessage ThisMessage { get; }
		protected abstract FieldAccess.FieldAccessorTable<TMessage, TBuilder> InternalFieldAccessors { get; }
		public abstract bool IsInitialized { get; }
		public abstract int SerializedSize { get; }
		public abstract void WriteTo(CodedOutputStream output);
		public abstract TBuilder ToBuilder();
		public abstract TBuilder CreateBuilderForType();
	}

	public abstract class GeneratedBuilder<TMessage, TBuilder> : IBuilder
		where TMessage : GeneratedMessage<TMessage, TBuilder>
		where TBuilder : GeneratedBuilder<TMessage, TBuilder>
	{
		protected abstract TBuilder ThisBuilder { get; }
		protected abstract TMessage MessageBeingBuilt { get; }
		public abstract MessageDescriptor DescriptorForType { get; }
		public abstract TMessage DefaultInstanceForType { get; }
		public abstract TBuilder Clear();
		public abstract TBuilder Clone();
		public abstract TMessage BuildPartial();
		public abstract TBuilder MergeFrom(TMessage other);
		public abstract TBuilder MergeFrom(CodedInputStream input, ExtensionRegistry extensionRegistry);

		/// <summary>
		/// Generated builders merge their own type themselves; any other message is refused.
		/// </summary>
		public virtual TBuilder MergeFrom(IMessage other)
		{
			throw new ArgumentException("Cannot merge a " + other.GetType() + " into " + DescriptorForType.FullName);
		}

		public virtual TBuilder MergeFrom(CodedInputStream input)
		{
			return MergeFrom(input, ExtensionRegistry.Empty);
		}

		public TBuilder MergeFrom(byte[] data)
		{
			return MergeFrom(data, ExtensionRegistry.Empty);
		}

		public TBuilder MergeFrom(byte[] data, ExtensionRegistry extensionRegistry)
		{
			return MergeFrom(CodedInputStream.CreateInstance(data), extensionRegistry);
		}

		public TBuilder MergeFrom(ByteString data)
		{
			return MergeFrom(data.ToByteArray());
		}

		public TBuilder MergeFrom(ByteString data, ExtensionRegistry extensionRegistry)
		{
			return MergeFrom(data.ToByteArray(), extensionRegistry);
		}

		public TBuilder MergeFrom(Stream input)
		{
			return MergeFrom(CodedInputStream.CreateInstance(input));
		}

		public TBuilder MergeFrom(Stream input, ExtensionRegistry extensionRegistry)
		{
			return MergeFrom(CodedInputStream.CreateInstance(input), extensionRegistry);
		}

		void IBuilder.WeakMergeFrom(CodedInputStream input, ExtensionRegistry extensionRegistry)
		{
			MergeFrom(input, extensionRegistry);
		}

		public UnknownFieldSet UnknownFields
		{
			get { return MessageBeingBuilt.UnknownFields; }
			set { MessageBeingBuilt.UnknownFields = value; }
		}

		public TBuilder MergeUnknownFields(UnknownFieldSet unknownFields)
		{
			UnknownFields = UnknownFieldSet.CreateBuilder(UnknownFields).MergeFrom(unknownFields).Build();
			return ThisBuilder;
		}

		/// <summary>
		/// Keeps the field whose tag was just read as an unknown field.
		/// </summary>
		protected void ParseUnknownField(CodedInputStream input, UnknownFieldSet.Builder unknownFields,
			ExtensionRegistry extensionRegistry, uint tag)
		{
			// In this stub the tag and extensionRegistry arguments are ignored and the field is
			// read according to the tag the wrapped Google.Protobuf input read last, whereas the
			// real library reads by the tag passed in.
			unknownFields.MergeFieldFrom(input);
		}

		public TMessage Build()
		{
			// Missing required fields throw InvalidOperationException in this stub, where the real
			// library throws its UninitializedMessageException.
			if (!MessageBeingBuilt.IsInitialized)
				throw new InvalidOperationException(DescriptorForType.FullName + " is missing required fields");
			return BuildPartial();
		}

		public TMessage BuildParsed()
		{
			if (!MessageBeingBuilt.IsInitialized)
				throw new InvalidProtocolBufferException(DescriptorForType.FullName + " is missing required fields");
			return BuildPartial();
		}
	}
}

namespace Google.ProtocolBuffers.FieldAccess
{
	/// <summary>
	/// Pairs a message descriptor with the names of the properties that hold its fields. The project
	/// reads no field by reflection, so the table is only made.
	/// </summary>
	public sealed class FieldAccessorTable<TMessage, TBuilder>
	{
		public FieldAccessorTable(MessageDescriptor descriptor, string[] propertyNames)
		{
		}
	}
}

namespace Google.ProtocolBuffers.Collections
{
	public static class Lists
	{
		public static IList<T> AsReadOnly<T>(IList<T> list)
		{
			return new ReadOnlyCollection<T>(list);
		}
	}
}

namespace Google.ProtocolBuffers.Descriptors
{
	/// <summary>
	/// The message types of a .proto file, read from its serialized FileDescriptorProto by
	/// Google.Protobuf.
	/// </summary>
	public sealed class FileDescriptor
	{
		private FileDescriptor(global::Google.Protobuf.Reflection.FileDescriptorProto proto)
		{
			var messageTypes = new List<MessageDescriptor>();
			foreach (var messageType in proto.MessageType)
				messageTypes.Add(new MessageDescriptor(proto.Package, messageType));
			MessageTypes = messageTypes.AsReadOnly();
		}

		public IList<MessageDescriptor> MessageTypes { get; private set; }

		public static FileDescriptor InternalBuildGeneratedFileFrom(byte[] descriptorData, FileDescriptor[] dependencies)
		{
			// The dependencies argument is ignored in this stub, unlike the real library, which
			// resolves references to types of the listed files.
			return new FileDescriptor(global::Google.Protobuf.Reflection.FileDescriptorProto.Parser.ParseFrom(descriptorData));
		}
	}

	public sealed class MessageDescriptor
	{
		internal MessageDescriptor(string scope, global::Google.Protobuf.Reflection.DescriptorProto proto)
		{
			// With an empty package this stub gives a name beginning with a dot, where the real
			// descriptors give just the message name.
			FullName = scope + "." + proto.Name;
			var nestedTypes = new List<MessageDescriptor>();
			foreach (var nestedType in proto.NestedType)
				nestedTypes.Add(new MessageDescriptor(FullName, nestedType));
			NestedTypes = nestedTypes.AsReadOnly();
		}

		public string FullName { get; private set; }

		public IList<MessageDescriptor> NestedTypes { get; private set; }
	}
}
