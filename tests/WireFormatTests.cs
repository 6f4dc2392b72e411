/*
 * Round-trip tests for the protocol buffer messages the profiler exchanges: a log event and a
 * statistics message written with MessageStreamWriter and read back through
 * Profiler.Program.ReadMessages, required-field checks on Build and ParseFrom, and preservation of
 * unknown fields and an unknown enum value. Bytes runs a write callback against a
 * CodedOutputStream over a MemoryStream and returns what was written, so a test can hand-build raw
 * input.
 */
using System;
using System.IO;
using System.Linq;
using Google.ProtocolBuffers;
using HibernatingRhinos.NHibernate.Profiler.Appender.Messages;
using Xunit;
using MessageType = HibernatingRhinos.NHibernate.Profiler.Appender.Messages.MessageWrapper.Types.MessageType;
using StackTraceFrame = HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.Types.StackTraceFrame;
using StackTraceInfo = HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.Types.StackTraceInfo;
using KeyValue = HibernatingRhinos.NHibernate.Profiler.Appender.Messages.StatisticsInformation.Types.KeyValue;

namespace Appender.Tests
{
	public class WireFormatTests
	{
		private static byte[] Bytes(Action<CodedOutputStream> write)
		{
			var stream = new MemoryStream();
			CodedOutputStream output = CodedOutputStream.CreateInstance(stream);
			write(output);
			// CodedOutputStream buffers its output, so without Flush the returned array would miss
			// the last bytes.
			output.Flush();
			return stream.ToArray();
		}

		[Fact]
		public void MessagesWrittenToAStreamReadBackFieldByField()
		{
			var stackTrace = new StackTraceInfo.Builder();
			// The first frame sets FullFilename and the second leaves it unset, so the read-back
			// frames show HasFullFilename True and False, the unset field reading as an empty
			// string.
			stackTrace.FramesList.Add(new StackTraceFrame.Builder { Type = "Shop.Orders", Line = 12, Column = 5, Method = "Save", Namespace = "Shop", FullFilename = "/src/Orders.cs" }.Build());
			stackTrace.FramesList.Add(new StackTraceFrame.Builder { Type = "Shop.Cart", Line = 300, Column = 0, Method = "Add", Namespace = "Shop" }.Build());
			// Every field of the event is set, including an empty ThreadContext, so each one can
			// be compared after the round trip.
			var logEvent = new LoggingEventMessage.Builder
			{
				Message = "INSERT INTO Item", Logger = "NHibernate.SQL", DateAsMillisecondsSinceUnixEpoch = 1765000000000L,
				SessionId = "session", Url = "http://localhost/", StackTrace = stackTrace.Build(), Level = 30000,
				ThreadContext = "", Exception = "boom", ThreadId = "thread"
			};
			var item = new KeyValue.Builder { Key = "Queries" };
			item.ValueList.Add("SELECT 1");
			item.ValueList.Add("SELECT 2");
			var stats = new StatisticsInformation.Builder { Name = "factory" };
			stats.ItemsList.Add(item.Build());

			var stream = new MemoryStream();
			var streamWriter = new MessageStreamWriter<MessageWrapper>(stream);
			streamWriter.Write(new MessageWrapper.Builder { MessageId = "1", Type = MessageType.LogEvent, Message = logEvent.Build() }.Build());
			streamWriter.Write(new MessageWrapper.Builder { MessageId = "2", Type = MessageType.Statistics, Stats = stats.Build() }.Build());
			// Flushes and rewinds so ReadMessages starts at the first written message.
			streamWriter.Flush();
			stream.Position = 0;
			MessageWrapper[] read = Profiler.Program.ReadMessages(stream).ToArray();

			// Both wrappers come back in write order with their ids and types intact.
			Assert.Equal(new[] { "1 LogEvent", "2 Statistics" }, read.Select(wrapper => wrapper.MessageId + " " + wrapper.Type));
			LoggingEventMessage message = read[0].Message;
			Assert.Equal(new object[] { "INSERT INTO Item", "NHibernate.SQL", 1765000000000L, "session", "http://localhost/", 30000, "", "boom", "thread" },
				new object[] { message.Message, message.Logger, message.DateAsMillisecondsSinceUnixEpoch, message.SessionId, message.Url, message.Level, message.ThreadContext, message.Exception, message.ThreadId });
			Assert.Equal(new[] { "Shop.Orders|12|5|Save|Shop|True|/src/Orders.cs", "Shop.Cart|300|0|Add|Shop|False|" },
				message.StackTrace.FramesList.Select(frame => string.Join("|", frame.Type, frame.Line, frame.Column, frame.Method, frame.Namespace, frame.HasFullFilename, frame.FullFilename)));
			// HasStats is false on the log event wrapper because only Message was set on it.
			Assert.False(read[0].HasStats);
			Assert.Equal("factory", read[1].Stats.Name);
			Assert.Equal("Queries", read[1].Stats.ItemsList.Single().Key);
			Assert.Equal(new[] { "SELECT 1", "SELECT 2" }, read[1].Stats.ItemsList.Single().ValueList);
		}

		[Fact]
		public void RequiredFieldsAreEnforcedOnBuildAndOnParse()
		{
			// This frame leaves Namespace unset and Build throws, while the second frame in the
			// previous test lacked only FullFilename and built, so Namespace is required and
			// FullFilename is not.
			Assert.Throws<InvalidOperationException>(() => new StackTraceFrame.Builder { Type = "T", Line = 1, Column = 1, Method = "M" }.Build());
			// BuildPartial skips the required-field check, so the incomplete event can be made,
			// but building a wrapper that holds it checks the nested message and throws.
			LoggingEventMessage partial = new LoggingEventMessage.Builder { Message = "only a message" }.BuildPartial();
			Assert.Throws<InvalidOperationException>(() => new MessageWrapper.Builder { MessageId = "1", Type = MessageType.LogEvent, Message = partial }.Build());

			// Only the type field is written, so ParseFrom must reject the bytes for lacking
			// MessageId.
			byte[] withoutMessageId = Bytes(output => output.WriteEnum(MessageWrapper.TypeFieldNumber, (int)MessageType.LogEvent));
			Assert.Throws<InvalidProtocolBufferException>(() => MessageWrapper.ParseFrom(withoutMessageId));
		}

		[Fact]
		public void UnknownFieldsAndAnUnknownMessageTypeAreKeptAndWrittenBack()
		{
			byte[] bytes = { 0x08, 0x09, 0x22, 0x01, (byte)'x', 0x78, 0x05 }; // Type = 9, MessageId = "x", field 15 = 5
			// MergeFrom followed by BuildPartial accepts the bytes without a required-field check,
			// and the unrecognised type value leaves HasType false.
			MessageWrapper wrapper = MessageWrapper.CreateBuilder().MergeFrom(bytes).BuildPartial();

			Assert.False(wrapper.HasType);
			Assert.Equal("x", wrapper.MessageId);
			// Written back, MessageId comes first and the unrecognised values follow, so the
			// output is the input reordered and SerializedSize still equals the input length.
			Assert.Equal(new byte[] { 0x22, 0x01, (byte)'x', 0x08, 0x09, 0x78, 0x05 }, Bytes(wrapper.WriteTo));
			Assert.Equal(bytes.Length, wrapper.SerializedSize);
		}
	}
}
