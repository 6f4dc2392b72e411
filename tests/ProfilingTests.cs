/*
 * Integration tests that drive NHibernate and log4net through the profiler appender and check what
 * a ProfilerListener receives: SQL from a session arriving as log events, reconnection after the
 * appender closes or after Stop and Initialize, retry timing with no listener, statistics
 * publication, queue flushing, offline and XML-configured file output, and the URL and session
 * fields of each event. Most tests start a listener through the base class's Start and then wait
 * on it for a message matching a predicate, so each assertion depends on messages arriving
 * asynchronously within a timeout.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Xml;
using Example;
using HibernatingRhinos.NHibernate.Profiler.Appender;
using HibernatingRhinos.NHibernate.Profiler.Appender.Messages;
using log4net;
using log4net.Config;
using log4net.Repository.Hierarchy;
using NHibernate;
using Xunit;
using MessageType = HibernatingRhinos.NHibernate.Profiler.Appender.Messages.MessageWrapper.Types.MessageType;
using LoggingEventMessage = HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage;

namespace Appender.Tests
{
	public class ProfilingTests : ProfilingTest
	{
		/// <summary>
		/// Saves one Item per name in a fresh session and flushes before disposing, so the inserts
		/// are issued as SQL while the session is still open.
		/// </summary>
		private static void Insert(ISessionFactory factory, params string[] names)
		{
			using (ISession session = factory.OpenSession())
			{
				foreach (string name in names)
					session.Save(new Item { Name = name });
				session.Flush();
			}
		}

		[Fact]
		public void SqlOfASessionReachesTheProfilerAsALogEvent()
		{
			using (ProfilerListener profiler = Start(new AppenderConfiguration()))
			using (ISessionFactory factory = Program.BuildSessionFactory(TempFile()))
			using (ISession session = factory.OpenSession())
			{
				session.Save(new Item { Name = "first" });
				session.Flush();

				// The predicate waits for the INSERT specifically, skipping any other message the
				// listener receives first.
				MessageWrapper wrapper = profiler.WaitFor(w => w.Message.Logger == "NHibernate.SQL" && w.Message.Message.StartsWith("INSERT"));
				Assert.Equal(MessageType.LogEvent, wrapper.Type);
				Assert.Equal(log4net.Core.Level.Debug.Value, wrapper.Message.Level);
				// The event's session id must equal the id of the session that ran the SQL,
				// formatted with ToString.
				Assert.Equal(session.GetSessionImplementation().SessionId.ToString(), wrapper.Message.SessionId);
				// The timestamp is milliseconds since 1970-01-01; it is converted back here and
				// must lie within the last minute of local time.
				var date = new DateTime(1970, 1, 1).AddMilliseconds(wrapper.Message.DateAsMillisecondsSinceUnixEpoch);
				Assert.InRange(date, DateTime.Now.AddMinutes(-1), DateTime.Now);
			}
		}

		[Fact]
		public void InitializingAgainWithThePortAddsNoAppenderUntilTheAppenderCloses()
		{
			var configuration = new AppenderConfiguration();
			using (ProfilerListener profiler = Start(configuration))
			{
				// Initializing again with the same configuration while the appender is running
				// must not attach a second appender to the SQL logger.
				NHibernateProfiler.Initialize(configuration);
				Assert.Single(((Logger)Sql.Logger).Appenders.Cast<object>());

				// Closing the appender makes it connect anew, so the listener counts a second
				// connection within 10 s and a message logged afterwards still arrives.
				Appender.Close();
				Assert.True(SpinWait.SpinUntil(() => profiler.Connections == 2, 10000));
				Sql.Debug("after the restart");
				Assert.NotNull(WaitForEvent(profiler, "after the restart"));
			}
		}

		[Fact]
		public void WithNoProfilerListeningItConnectsAgainOnlyAfter15Seconds()
		{
			int port;
			// The listener exists only to obtain a free port and is disposed at once, so nothing
			// listens there when Initialize runs.
			using (var unused = new ProfilerListener())
				port = unused.Port;
			NHibernateProfiler.Initialize(new AppenderConfiguration { Port = port });
			// Gives the appender a second to try the port and fail before a listener appears on
			// it.
			Thread.Sleep(1000);

			using (var profiler = new ProfilerListener(port))
			{
				// Three seconds after the listener starts there is still no connection, yet one
				// arrives within the next 15 s, so a new attempt waits for a delay rather than
				// following at once.
				Thread.Sleep(3000);
				Assert.Equal(0, profiler.Connections);
				Assert.True(SpinWait.SpinUntil(() => profiler.Connections == 1, 15000));
			}
		}

		[Fact]
		public void StatisticsCountTheFactorysWorkAndArePublished()
		{
			// An AutoResetEvent stays signalled, so WaitOne below also sees a publication that
			// happened before the wait began.
			var published = new AutoResetEvent(false);
			ProfilerAction onPublished = () => published.Set();
			AbstractNHibernateProfilerAppender.StatisticsPublished += onPublished;
			try
			{
				using (ProfilerListener profiler = Start(new AppenderConfiguration()))
				using (ISessionFactory factory = Program.BuildSessionFactory(TempFile()))
				{
					Insert(factory, "first", "second");

					// Two inserts must show up as EntityInsertCount with the single value "2";
					// statistics messages with other counts are skipped by the predicate.
					Assert.NotNull(profiler.WaitFor(w => w.Type == MessageType.Statistics &&
						w.Stats.ItemsList.Any(item => item.Key == "EntityInsertCount" && item.ValueList.SequenceEqual(new[] { "2" }))));
					Assert.True(published.WaitOne(10000));
					Assert.True(Appender.SuccessfullyPushedStats);
					AbstractNHibernateProfilerAppender.ResetStatisticTimer();
					Assert.False(Appender.SuccessfullyPushedStats);
				}
			}
			finally
			{
				// The event is static, so the handler is removed in finally to keep it from firing
				// during later tests.
				AbstractNHibernateProfilerAppender.StatisticsPublished -= onPublished;
			}
		}

		[Fact]
		public void OfflineProfilingReplacesTheFileWithTheEventsLogged()
		{
			string file = TempFile();
			// The file is filled with 100000 bytes beforehand, so reading back exactly the two
			// messages shows the content was replaced rather than appended to.
			File.WriteAllBytes(file, Enumerable.Repeat((byte)0xFF, 100000).ToArray());

			NHibernateProfiler.InitializeOfflineProfiling(file);
			Sql.Debug("SELECT 1");
			Sql.Debug("SELECT 2");
			// Waits until the queue is written, then resets log4net so the appender is detached
			// before the file is opened for reading.
			Appender.WaitForAllMessagesToBeFlused();
			LogManager.ResetConfiguration();

			using (FileStream stream = File.OpenRead(file))
				Assert.Equal(new[] { "SELECT 1", "SELECT 2" }, Profiler.Program.ReadMessages(stream).Select(w => w.Message.Message));
		}

		[Fact]
		public void AfterStopNothingReachesTheProfilerUntilInitializeConnectsAgain()
		{
			var configuration = new AppenderConfiguration();
			using (ProfilerListener profiler = Start(configuration))
			{
				// After Stop, messages from the SQL logger and from another NHibernate logger at
				// Warn must not reach the listener within a second, and the connection count stays
				// at one.
				NHibernateProfiler.Stop();
				Assert.Null(Appender);

				Sql.Debug("after stop");
				LogManager.GetLogger("NHibernate.Cfg.Mine").Warn("warning after stop");
				Assert.Null(profiler.WaitFor(w => w.Message.Message.EndsWith("after stop"), 1000));
				Assert.Equal(1, profiler.Connections);

				// Initialize with the same configuration reconnects, shown by a second connection
				// and a message that arrives.
				NHibernateProfiler.Initialize(configuration);
				Assert.True(SpinWait.SpinUntil(() => profiler.Connections == 2, 10000));
				Sql.Debug("initialized again");
				Assert.NotNull(WaitForEvent(profiler, "initialized again"));
			}
		}

		[Fact]
		public void FlushAllMessagesSendsTheQueueAtOnce()
		{
			using (ProfilerListener profiler = Start(new AppenderConfiguration()))
			{
				Sql.Debug("flushed");
				// FlushAllMessages empties EventMessages right away; the test still waits for the
				// writes to finish before expecting the message at the listener.
				NHibernateProfiler.FlushAllMessages();
				Assert.Empty(Appender.EventMessages);
				Appender.WaitForAllMessagesToBeFlused();
				Assert.NotNull(WaitForEvent(profiler, "flushed"));
			}
		}

		[Fact]
		public void FileAppenderConfiguredFromXmlReceivesNHibernateSql()
		{
			string file = TempFile();
			var xml = new XmlDocument();
			// The XML attaches the file-based appender only to NHibernate.SQL at DEBUG, passing
			// the target path through its Filename element.
			xml.LoadXml("<log4net><appender name='profiler' type='HibernatingRhinos.NHibernate.Profiler.Appender.FileBasedNHibernateProfilerAppender, Appender'>" +
				"<Filename value='" + file + "' /></appender>" +
				"<logger name='NHibernate.SQL'><level value='DEBUG' /><appender-ref ref='profiler' /></logger></log4net>");
			XmlConfigurator.Configure(LogManager.GetRepository(), xml.DocumentElement);

			using (ISessionFactory factory = Program.BuildSessionFactory(TempFile()))
				Insert(factory, "from xml");
			// Resetting log4net after the factory is disposed detaches the appender before the
			// file is parsed.
			LogManager.ResetConfiguration();

			using (FileStream stream = File.OpenRead(file))
				Assert.Contains(Profiler.Program.ReadMessages(stream), w => w.Message.Message.StartsWith("INSERT"));
		}

		[Fact]
		public void EventsCarryTheRequestUrlAndOutsideASessionTheThreadId()
		{
			using (ProfilerListener profiler = Start(new AppenderConfiguration()))
			{
				// The HttpContext with a request URL is current only around the first log call and
				// cleared in finally, so it does not reach the second call or other tests.
				HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/orders?id=1", "id=1"), new HttpResponse(TextWriter.Null));
				try
				{
					Sql.Debug("in a request");
				}
				finally
				{
					HttpContext.Current = null;
				}
				Sql.Debug("outside a request");

				LoggingEventMessage inRequest = WaitForEvent(profiler, "in a request").Message;
				Assert.Equal("http://localhost/orders?id=1", inRequest.Url);
				LoggingEventMessage outside = WaitForEvent(profiler, "outside a request").Message;
				// Outside a request Url is empty and, with no NHibernate session, SessionId holds
				// the thread id, which must not be empty.
				Assert.Equal("", outside.Url);
				Assert.Equal(outside.ThreadId, outside.SessionId);
				Assert.NotEqual("", outside.SessionId);
			}
		}
	}
}
