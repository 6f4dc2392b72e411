// Stand-in for the wire-level part of the Protocol Buffers runtime (Google.ProtocolBuffers) that the
// generated message classes in src/Messages were written against; that package is not served.
// Only the members the project calls are here; the encoding itself is handed on to Google.Protobuf.
using System;
using System.IO;
using gp = global::Google.Protobuf;

namespace Google.ProtocolBuffers
{
	public sealed class CodedOutputStream
	{
		private readonly gp::CodedOutputStream output;

		private CodedOutputStream(gp::CodedOutputStream output)
		{
			this.output = output;
		}

		public static CodedOutputStream CreateInstance(Stream stream)
		{
			return new CodedOutputStream(new gp::CodedOutputStream(stream, true));
		}

		public void Flush()
		{
			output.Flush();
		}

		public void WriteEnum(int fieldNumber, int value)
		{
			output.WriteTag(fieldNumber, gp::WireFormat.WireType.Varint);
			output.WriteEnum(value);
		}

		public void WriteInt32(int fieldNumber, int value)
		{
			output.WriteTag(fieldNumber, gp::WireFormat.WireType.Varint);
			output.WriteInt32(value);
		}

		public void WriteInt64(int fieldNumber, long value)
		{
			output.WriteTag(fieldNumber, gp::WireFormat.WireType.Varint);
			output.WriteInt64(value);
		}

		public void WriteString(int fieldNumber, string value)
		{
			output.WriteTag(fieldNumber, gp::WireFormat.WireType.LengthDelimited);
			output.WriteString(value);
		}

		public void WriteMessage(int fieldNumber, IMessage value)
		{
			output.WriteTag(fieldNumber, gp::WireFormat.WireType.LengthDelimited);
			output.WriteLength(value.SerializedSize);
			value.WriteTo(this);
		}

		internal void WriteUnknownFields(gp::UnknownFieldSet fields)
		{
			fields.WriteTo(output);
		}

		public static int ComputeEnumSize(int fieldNumber, int value)
		{
			return gp::CodedOutputStream.ComputeTagSize(fieldNumber) + gp::CodedOutputStream.ComputeEnumSize(value);
		}

		public static int ComputeInt32Size(int fieldNumber, int value)
		{
			return gp::CodedOutputStream.ComputeTagSize(fieldNumber) + gp::CodedOutputStream.ComputeInt32Size(value);
		}

		public static int ComputeInt64Size(int fieldNumber, long value)
		{
			return gp::CodedOutputStream.ComputeTagSize(fieldNumber) + gp::CodedOutputStream.ComputeInt64Size(value);
		}

		public static int ComputeStringSize(int fieldNumber, string value)
		{
			return gp::CodedOutputStream.ComputeTagSize(fieldNumber) + gp::CodedOutputStream.ComputeStringSize(value);
		}

		public static int ComputeMessageSize(int fieldNumber, IMessage value)
		{
			int size = value.SerializedSize;
			return gp::CodedOutputStream.ComputeTagSize(fieldNumber) + gp::CodedOutputStream.ComputeLengthSize(size) + size;
		}
	}

	public sealed class CodedInputStream
	{
		internal readonly gp::CodedInputStream input;

		private CodedInputStream(gp::CodedInputStream input)
		{
			this.input = input;
		}

		public static CodedInputStream CreateInstance(Stream stream)
		{
			return new CodedInputStream(new gp::CodedInputStream(stream, true));
		}

		public static CodedInputStream CreateInstance(byte[] data)
		{
			return new CodedInputStream(new gp::CodedInputStream(data));
		}

		/// <summary>
		/// Returns 0 at the end of the input.
		/// </summary>
		public uint ReadTag()
		{
			return input.ReadTag();
		}

		public int ReadEnum()
		{
			return input.ReadEnum();
		}

		public int ReadInt32()
		{
			return input.ReadInt32();
		}

		public long ReadInt64()
		{
			return input.ReadInt64();
		}

		public string ReadString()
		{
			return input.ReadString();
		}

		/// <summary>
		/// Reads a length-delimited message and merges it into the builder.
		/// </summary>
		public void ReadMessage(IBuilder builder, ExtensionRegistry extensionRegistry)
		{
			builder.WeakMergeFrom(CreateInstance(input.ReadBytes().ToByteArray()), extensionRegistry);
		}
	}

	public static class WireFormat
	{
		public static bool IsEndGroupTag(uint tag)
		{
			return gp::WireFormat.GetTagWireType(tag) == gp::WireFormat.WireType.EndGroup;
		}
	}

	/// <summary>
	/// The fields a message did not know when it was parsed, kept so that they are written out again.
	/// </summary>
	public sealed class UnknownFieldSet
	{
		private static readonly UnknownFieldSet defaultInstance = new UnknownFieldSet(null);
		// null when there are no fields
		private readonly gp::UnknownFieldSet fields;

		private UnknownFieldSet(gp::UnknownFieldSet fields)
		{
			this.fields = fields;
		}

		public static UnknownFieldSet DefaultInstance
		{
			get { return defaultInstance; }
		}

		public int SerializedSize
		{
			get { return fields == null ? 0 : fields.CalculateSize(); }
		}

		public void WriteTo(CodedOutputStream output)
		{
			if (fields != null)
				output.WriteUnknownFields(fields);
		}

		public static Builder CreateBuilder(UnknownFieldSet original)
		{
			return new Builder().MergeFrom(original);
		}

		public sealed class Builder
		{
			private gp::UnknownFieldSet fields;

			public UnknownFieldSet Build()
			{
				return new UnknownFieldSet(fields);
			}

			public Builder MergeFrom(UnknownFieldSet other)
			{
				fields = gp::UnknownFieldSet.MergeFrom(fields, other.fields);
				return this;
			}

			/// <summary>
			/// Reads the field whose tag was read last from the input.
			/// </summary>
			internal void MergeFieldFrom(CodedInputStream input)
			{
				fields = gp::UnknownFieldSet.MergeFieldFrom(fields, input.input);
			}

			public Builder MergeVarintField(int number, ulong value)
			{
				var data = new byte[gp::CodedOutputStream.ComputeTagSize(number) + gp::CodedOutputStream.ComputeUInt64Size(value)];
				var output = new gp::CodedOutputStream(data);
				output.WriteTag(number, gp::WireFormat.WireType.Varint);
				output.WriteUInt64(value);
				var input = CodedInputStream.CreateInstance(data);
				input.ReadTag();
				MergeFieldFrom(input);
				return this;
			}
		}
	}

	public sealed class ByteString
	{
		private readonly byte[] bytes;

		private ByteString(byte[] bytes)
		{
			this.bytes = bytes;
		}

		public static ByteString CopyFrom(byte[] bytes)
		{
			return new ByteString((byte[])bytes.Clone());
		}

		public byte[] ToByteArray()
		{
			return (byte[])bytes.Clone();
		}
	}

	/// <summary>
	/// The profiler's messages have no extensions, so the only registry is the empty one.
	/// </summary>
	public sealed class ExtensionRegistry
	{
		public static readonly ExtensionRegistry Empty = new ExtensionRegistry();

		private ExtensionRegistry()
		{
		}
	}

	public static class ThrowHelper
	{
		public static void ThrowIfNull(object value, string name)
		{
			if (value == null)
				throw new ArgumentNullException(name);
		}
	}

	public class InvalidProtocolBufferException : IOException
	{
		public InvalidProtocolBufferException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Writes each message as a length-delimited field 1, so the whole stream reads back as one
	/// repeated field.
	/// </summary>
	public sealed class MessageStreamWriter<T> where T : IMessage
	{
		private readonly CodedOutputStream output;

		public MessageStreamWriter(Stream output)
		{
			this.output = CodedOutputStream.CreateInstance(output);
		}

		public void Write(T message)
		{
			output.WriteMessage(1, message);
		}

		public void Flush()
		{
			output.Flush();
		}
	}
}
