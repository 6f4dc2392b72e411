/*
 * Implements the appender's two Send overloads by converting log events and session-factory
 * statistics into protocol buffer MessageWrapper records. These are written through a
 * MessageStreamWriter over a stream that subclasses open in OpenChannel. A single locker object
 * serializes channel reopening and writes. When a write fails, the channel is reopened and the
 * whole batch is written again, up to three retries, after which the exception reaches the base
 * class, which ignores it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HibernatingRhinos.NHibernate.Profiler.Appender.Messages;
using Google.ProtocolBuffers;
using LoggingEventMessage = HibernatingRhinos.NHibernate.Profiler.Appender.LoggingEventMessage;
using System.IO;

namespace HibernatingRhinos.NHibernate.Profiler.Appender
{
	public abstract class StreamBasedNHibernateProfilerAppender : AbstractNHibernateProfilerAppender
	{
		protected Stream stream;

		protected MessageStreamWriter<MessageWrapper> writer;

		protected abstract void OpenChannel();

		protected abstract void CloseChannel();

		/// <summary>
		/// Disposes the old stream, then calls CloseChannel and OpenChannel inside the lock so no
		/// write can use a half-replaced stream. It runs at startup and after each failed write.
		/// </summary>
		protected override void InitializeChannelToProfiler()
		{
			lock (locker)
			{
				if (stream != null)
				{
					stream.Dispose();
					stream = null;
				}

				CloseChannel();

				OpenChannel();
			}

		}

		protected object locker = new object();

        protected static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1);

		/// <summary>
		/// Null values are skipped. A non-string enumerable becomes one key with one value per
		/// element; a list of 1 and 2 yields values "1" and "2". Strings and other values become a
		/// single ToString value.
		/// </summary>
		private static void AddToDictionary(StatisticsInformation.Builder information, IDictionary dictionary)
		{
			foreach (DictionaryEntry entry in dictionary)
			{
				if (entry.Value == null)
					continue;

				StatisticsInformation.Types.KeyValue.Builder builder = new StatisticsInformation.Types.KeyValue.Builder
				{
					Key = entry.Key.ToString()
				};


				if (entry.Value is string == false && entry.Value is IEnumerable)
				{
					foreach (object obj in (IEnumerable)entry.Value)
					{
						builder.ValueList.Add(obj.ToString());
					}
				}
				else
				{
					builder.ValueList.Add(entry.Value.ToString());
				}

				information.ItemsList.Add(builder.Build());
			}
		}

		protected override void Send(ICollection<LoggingEventMessage> msgs)
		{
			List<MessageWrapper> wrappers = new List<MessageWrapper>(msgs.Count);
			foreach (LoggingEventMessage msg in msgs)
			{
				MessageWrapper.Builder wrapperBuilder = new MessageWrapper.Builder();
				wrapperBuilder.MessageId = Guid.NewGuid().ToString();
				wrapperBuilder.Type = MessageWrapper.Types.MessageType.LogEvent;
				wrapperBuilder.Message = new Messages.LoggingEventMessage.Builder()
				{
					DateAsMillisecondsSinceUnixEpoch = Convert.ToInt64((msg.Date - UnixEpoch).TotalMilliseconds),
					Logger = msg.Logger,
					Message = msg.Message,
					Level = msg.Level,
					ThreadId = msg.ThreadId,
					SessionId = msg.SessionId,
					StackTrace = ConvertStackTrace(msg),
					ThreadContext = msg.ThreadContext ?? "",
					Url = msg.Url ?? string.Empty,
					Exception = msg.ExceptionString ?? string.Empty
				}.Build();
				wrappers.Add(wrapperBuilder.Build());
			}

			WriteToProfilerWithRetries(wrappers, 3);
		}


		protected override void Send(SessionFactoryStats[] statistics)
		{
			List<MessageWrapper> wrappers = new List<MessageWrapper>();
			foreach (SessionFactoryStats factoryStats in statistics)
			{
				StatisticsInformation.Builder infoBuilder = new StatisticsInformation.Builder();
				infoBuilder.Name = factoryStats.Name;
				AddToDictionary(infoBuilder,
								factoryStats.Statistics);
				MessageWrapper.Builder wrapperBuilder = new MessageWrapper.Builder();
				wrapperBuilder.MessageId = Guid.NewGuid().ToString();
				wrapperBuilder.Type = MessageWrapper.Types.MessageType.Statistics;
				wrapperBuilder.Stats = infoBuilder.Build();
				wrappers.Add(wrapperBuilder.Build());
			}

			WriteToProfilerWithRetries(wrappers, 3);
		}

		/// <summary>
		/// The retry happens after the lock is released, and each retry rewrites the whole batch to
		/// the reopened channel. With retryCount 3, up to four attempts are made before the
		/// exception is rethrown.
		/// </summary>
		private void WriteToProfilerWithRetries(IEnumerable<MessageWrapper> wrappers, int retryCount)
		{
			try
			{
				lock (locker)
				{
					foreach (MessageWrapper wrapper in wrappers)
					{
						writer.Write(wrapper);
					}
					writer.Flush();
					stream.Flush();
				}
			}
			catch (Exception)
			{
				if (retryCount == 0)
					throw;
				InitializeChannelToProfiler();
				WriteToProfilerWithRetries(wrappers, retryCount - 1);
			}
		}

		/// <summary>
		/// A null stack trace maps to the protobuf default instance. FullFilename is set only when
		/// non-null, leaving the builder default otherwise.
		/// </summary>
		private static Messages.LoggingEventMessage.Types.StackTraceInfo ConvertStackTrace(LoggingEventMessage msg)
		{
			if(msg.StackTrace == null)
				return Messages.LoggingEventMessage.Types.StackTraceInfo.DefaultInstance;
			StackTraceFrame[] frames = msg.StackTrace.Frames;
			var builder =
				new Messages.LoggingEventMessage.Types.StackTraceInfo.Builder();
			for (int i = 0; i < frames.Length; i++)
			{
				Messages.LoggingEventMessage.Types.StackTraceFrame.Builder frame =
					new Messages.LoggingEventMessage.Types.StackTraceFrame.Builder()
					{
						Column = frames[i].Column,
						Line = frames[i].Line,
						Method = frames[i].Method,
						Namespace = frames[i].Namespace,
						Type = frames[i].Type,
					};
				if (frames[i].FullFilename != null)
				{
					frame.FullFilename = frames[i].FullFilename;
				}
				builder.FramesList.Add(frame.Build());
			}

			return builder.Build();
		}

		/// <summary>
		/// base.OnClose sends the remaining queue through the still-open stream before it is
		/// disposed here.
		/// </summary>
		protected override void OnClose()
		{
			base.OnClose();
			if (stream != null)
			{
				stream.Dispose();
			}
			CloseChannel();
		}
	}
}
