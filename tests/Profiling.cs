using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using HibernatingRhinos.NHibernate.Profiler.Appender;
using HibernatingRhinos.NHibernate.Profiler.Appender.Messages;
using log4net;
using log4net.Repository.Hierarchy;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Appender.Tests
{
	/// <summary>
	/// Takes the profiler's place on a free loopback port: accepts each connection and reads its
	/// messages as the profiler program does.
	/// </summary>
	public sealed class ProfilerListener : IDisposable
	{
		private readonly TcpListener listener;
		private readonly BlockingCollection<MessageWrapper> messages = new BlockingCollection<MessageWrapper>();
		public int Connections;

		public ProfilerListener(int port = 0)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		public int Port
		{
			get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
		}

		private void Accept()
		{
			try
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					Interlocked.Increment(ref Connections);
					new Thread(() => Read(client)) { IsBackground = true }.Start();
				}
			}
			catch (SocketException)
			{
			}
			catch (InvalidOperationException)
			{
				// Dispose stopped the listener: Mono then throws ObjectDisposedException (an
				// InvalidOperationException) from a blocked accept, or this one from the next.
			}
		}

		private void Read(TcpClient client)
		{
			try
			{
				foreach (MessageWrapper wrapper in Profiler.Program.ReadMessages(client.GetStream()))
					messages.Add(wrapper);
			}
			catch (IOException)
			{
			}
		}

		/// <summary>
		/// The first message to arrive that matches, or null when none does within the time.
		/// </summary>
		public MessageWrapper WaitFor(Func<MessageWrapper, bool> match, int milliseconds = 10000)
		{
			DateTime deadline = DateTime.Now.AddMilliseconds(milliseconds);
			MessageWrapper wrapper;
			while (messages.TryTake(out wrapper, Math.Max(0, (int)(deadline - DateTime.Now).TotalMilliseconds)))
			{
				if (match(wrapper))
					return wrapper;
			}
			return null;
		}

		public void Dispose()
		{
			listener.Stop();
		}
	}

	/// <summary>
	/// Base of the tests that profile: takes the appenders off and closes them after each test.
	/// </summary>
	public abstract class ProfilingTest : IDisposable
	{
		protected static readonly ILog Sql = LogManager.GetLogger("NHibernate.SQL");

		protected static ProfilerListener Start(AppenderConfiguration configuration)
		{
			var profiler = new ProfilerListener();
			configuration.Port = profiler.Port;
			NHibernateProfiler.Initialize(configuration);
			Assert.True(SpinWait.SpinUntil(() => profiler.Connections == 1, 10000));
			// The appender finishes setting up its channel and sender thread on the thread pool;
			// a Stop or Close that races with that can crash Mono, so tests start once an event
			// has come through.
			Sql.Debug("started");
			Assert.NotNull(WaitForEvent(profiler, "started"));
			return profiler;
		}

		protected static AbstractNHibernateProfilerAppender Appender
		{
			get { return (AbstractNHibernateProfilerAppender)((Logger)Sql.Logger).GetAppender("NHibernate.Profiler"); }
		}

		protected static string TempFile()
		{
			return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		}

		protected static MessageWrapper WaitForEvent(ProfilerListener profiler, string message, int milliseconds = 10000)
		{
			return profiler.WaitFor(wrapper => wrapper.Message.Message == message, milliseconds);
		}

		public void Dispose()
		{
			NHibernateProfiler.Stop();
			LogManager.ResetConfiguration();
		}
	}
}
