/*
 * Connects NHibernate's log4net loggers to a profiler, either over TCP or to a file, and supplies
 * the data types and helpers the appenders rely on. `NHibernateProfiler.Initialize` rebuilds the
 * shared `stackTraceFilters` from the configuration, sets up a TCP appender and attaches it to
 * every logger in `LoggerNames` and to the root "NHibernate" logger. When that appender's
 * `OnLoggerClose` fires, a background thread detaches it and calls `Initialize` again, unless
 * `Stop` has set `DoNotRestartNHProfLogging` first. `InitializeOfflineProfiling` attaches a file
 * appender in the same way. `NHibernateStatisticsProvider` and `SessionIdLoggingContext` reach
 * into NHibernate's internals by reflection, and they degrade to null when those internals are
 * absent.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Google.ProtocolBuffers;
using HibernatingRhinos.NHibernate.Profiler.Appender.Messages;
using HibernatingRhinos.NHibernate.Profiler.Appender.StackTraceFilters;
using log4net;
using log4net.Repository.Hierarchy;
using System.Collections;
using System.Collections.Generic;
using Level = log4net.Core.Level;
namespace HibernatingRhinos.NHibernate.Profiler.Appender
{
	[Serializable]
	public class LoggingEventMessage
	{
		public Exception Exception { get; set; }

		/// <summary>
		/// Computed on every read from the current `Exception`, and null when there is no
		/// exception.
		/// </summary>
		public string ExceptionString
		{
			get { return Exception == null ? null : Exception.ToString(); }
		}

		public string Message { get; set; }
		public string Logger { get; set; }
		public int Level { get; set; }
		public DateTime Date { get; set; }
		public string ThreadId { get; set; }
		public string SessionId { get; set; }
		public string Url { get; set; }
		public string ThreadContext { get; set; }

		public StackTraceInfo StackTrace { get; set; }

		/// <summary>
		/// For example, `Logger` "NHibernate.SQL" and `Message` "select 1" give "NHibernate.SQL:
		/// select 1".
		/// </summary>
		public override string ToString()
		{
			return Logger + ": " + Message;
		}
	}
}
namespace HibernatingRhinos.NHibernate.Profiler.Appender
{
	public static class NHibernateProfiler
	{
		/// <summary>
		/// `Initialize`, `InitializeOfflineProfiling`, `Stop` and the close handler all walk this
		/// list, so a logger added here is attached, detached and restarted together with the
		/// others.
		/// </summary>
		private static readonly string[] LoggerNames = {
			"NHibernate.Transaction.AdoTransaction",
			"NHibernate.SQL",
			"NHibernate.Impl.SessionImpl",
			"NHibernate.Impl.AbstractSessionImpl",
			"NHibernate.Event.Default.DefaultInitializeCollectionEventListener",
			"NHibernate.Event.Default.DefaultLoadEventListener",
			"NHibernate.Cache.StandardQueryCache",
			"NHibernate.Persister.Entity.AbstractEntityPersister",
			"NHibernate.Loader.Loader",
			"NHibernate.AdoNet.AbstractBatcher",
			"NHibernate.Tool.hbm2ddl.SchemaExport",
			"NHibernate.Tool.hbm2ddl.SchemaUpdate"
		};
		/// <summary>
		/// Port of the TCP appender that is currently attached, or null before the first
		/// `Initialize` and after that appender closes. It lets a repeated `Initialize` with the
		/// same port return at once.
		/// </summary>
		private static int? initializedPort;
		/// <summary>
		/// Filename of the attached offline appender. `Stop` clears it so that the same file can be
		/// attached again.
		/// </summary>
		private static string logFilename;

		public static bool DoNotRestartNHProfLogging { get; set; }

		public static void Initialize()
		{
			Initialize(new AppenderConfiguration());
		}

		/// <summary>
		/// The flag is set before any appender is removed, so that closing the appender here makes
		/// its close handler return without restarting.
		/// </summary>
		public static void Stop()
		{
			Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
			DoNotRestartNHProfLogging = true;
			foreach (var loggerName in LoggerNames)
			{
				var logger = (Logger)hierarchy.GetLogger(loggerName);
				logger.Level = Level.Debug;
				logger.RemoveAppender("NHibernate.Profiler");
			}
			logFilename = null;
			var profilerAppender = ((Logger)hierarchy.GetLogger("NHibernate")).RemoveAppender("NHibernate.Profiler");
			if (profilerAppender != null)
				profilerAppender.Close();
		}

		public static void Initialize(AppenderConfiguration configuration)
		{
			// With port P already attached, `Initialize` with P again does nothing. Once the close
			// handler nulls `initializedPort`, the same call goes ahead and builds a new appender.
			if (configuration.Port == initializedPort && initializedPort.HasValue)
				return;
			// Replaces the static default filters, so that stack trace capture follows this
			// configuration's flags.
			stackTraceFilters = new IStackTraceFilter[]
			{
				new AdoTransactionFilter(configuration),
				new SqlFilter(configuration),
				new DefaultLoadEventListenerFilter(configuration),
				new StandardQueryCacheFilter(configuration)
			};
			DoNotRestartNHProfLogging = false;
			initializedPort = configuration.Port;
			Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();

			var profilerAppender = new NHibernateProfilerAppender()
			{
				Name = "NHibernate.Profiler",
				DotNotFixDynamicProxyStackTrace = configuration.DotNotFixDynamicProxyStackTrace,
				Sink = "tcp://" + configuration.HostToSendProfilingInformationTo + ":" + configuration.Port + "/NHibernateAppenderLoggingSink"
			};
			profilerAppender.OnLoggerClose += appender => {
                // Cleared before the restart check, so that a later `Initialize` on the same port
                // is not skipped as a duplicate.
                initializedPort = null;
			    if (DoNotRestartNHProfLogging) 
			        return;
				ProfilerAppenderOnLoggerClose(configuration, appender);
			};

			foreach (var loggerName in LoggerNames)
			{
				var logger = (Logger)hierarchy.GetLogger(loggerName);
				logger.Level = Level.Debug;
				// With additivity off, events from these loggers reach only their own appenders
				// and not those of parent loggers.
				logger.Additivity = false;
				logger.AddAppender(profilerAppender);
			}
			var nhibernateLogger = (Logger)hierarchy.GetLogger("NHibernate");
			// Other NHibernate loggers, which are not in the list, send only warnings and errors
			// to the profiler.
			nhibernateLogger.Level = Level.Warn;
			nhibernateLogger.AddAppender(profilerAppender);
			profilerAppender.ActivateOptions();
			hierarchy.Configured = true;
		}

		private static void ProfilerAppenderOnLoggerClose(AppenderConfiguration configuration, AbstractNHibernateProfilerAppender closedAppender)
		{
			// The detach and restart run off the closing thread after a 250 ms pause. A background
			// thread does not keep the process alive.
			var thread = new Thread(delegate()
			{
				Thread.Sleep(250);
				// The closed appender is taken off the loggers here, not while log4net may still be
				// going through their appenders to close them.
				Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
				foreach (var loggerName in LoggerNames)
					((Logger)hierarchy.GetLogger(loggerName)).RemoveAppender(closedAppender);
				((Logger)hierarchy.GetLogger("NHibernate")).RemoveAppender(closedAppender);
				// `initializedPort` was nulled by the close handler, so this builds and attaches a
				// fresh appender with the same configuration.
				Initialize(configuration);
			})
			{
				IsBackground = true
			};
			thread.Start();
		}

		/// <summary>
		/// Tracks only `logFilename`. `initializedPort` and the stack trace filters are left as
		/// they are.
		/// </summary>
		public static void InitializeOfflineProfiling(string filename)
		{
			if (logFilename == filename)
				return;

			logFilename = filename;

			Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();

			var profilerAppender = new FileBasedNHibernateProfilerAppender
			{
				Name = "NHibernate.Profiler",
				Filename = filename
			};

			foreach (var loggerName in LoggerNames)
			{
				var logger = (Logger)hierarchy.GetLogger(loggerName);
				logger.Level = Level.Debug;
				logger.Additivity = false;
				logger.AddAppender(profilerAppender);
			}
			var nhibernateLogger = (Logger)hierarchy.GetLogger("NHibernate");

			// In log4net a higher level is more severe. The threshold is lowered to Warn only when
			// it is unset or stricter (Error, Fatal), and an existing Debug or Info threshold is
			// kept.
			if(nhibernateLogger.Level == null ||  nhibernateLogger.Level > Level.Warn)
				nhibernateLogger.Level = Level.Warn;
			nhibernateLogger.AddAppender(profilerAppender);
			profilerAppender.ActivateOptions();
			hierarchy.Configured = true;
		}

		/// <summary>
		/// Used with default configuration flags until `Initialize` replaces them.
		/// </summary>
		internal static IStackTraceFilter[] stackTraceFilters = {
			new AdoTransactionFilter(new AppenderConfiguration()), 
			new SqlFilter(new AppenderConfiguration()),
			new DefaultLoadEventListenerFilter(new AppenderConfiguration()),
			new StandardQueryCacheFilter(new AppenderConfiguration())
		};


		/// <summary>
		/// Starts as a no-op returning false. Handlers added through `FlushAllMessagesInternal`
		/// join this multicast delegate, and invoking it returns only the last handler's result.
		/// </summary>
		private static ProfilerAction flushAllMessages = () => false;

		internal static event ProfilerAction FlushAllMessagesInternal
		{
			add { flushAllMessages += value; }
			remove { flushAllMessages -= value; }
		}

		public static void FlushAllMessages()
		{
			flushAllMessages();
		}
	}

	public class NHibernateProfilerAppender : StreamBasedNHibernateProfilerAppender
	{
		protected TcpClient client;
		protected override bool ShouldSendDataToProfiler
		{
			get
			{
				// Each read may try to reconnect. If an attempt fails at time t, reads until t+15s
				// return false without trying again.
				if (client == null || client.Connected == false)
				{
					// we will try to connect, but not too often.
					if ((DateTime.Now - lastConnectionAttempt).TotalSeconds > 15)
					{
						lastConnectionAttempt = DateTime.Now;
						InitializeChannelToProfiler();
					}
				}
				return client != null && client.Connected;
			}
		}

		/// <summary>
		/// A failed connect is swallowed and leaves `client` non-null but unconnected, so
		/// `ShouldSendDataToProfiler` reports false and retries after the interval.
		/// </summary>
		protected override void OpenChannel()
		{
			var uri = new Uri(Sink);
			try
			{
				client = new TcpClient();
				client.Connect(uri.Host, uri.Port);
				stream = client.GetStream();
				writer = new MessageStreamWriter<MessageWrapper>(stream);
			}
			catch (Exception)
			{
				//let us pretend we actually succeeded, thereby lowering memory consumption is no one is listening to our
				//message
			}
		}

		/// <summary>
		/// `client` is nulled after closing, so the next reconnect is attempted once 15 seconds
		/// have passed since the last attempt.
		/// </summary>
		protected override void CloseChannel()
		{
			if (client != null)
			{
				if (client.Client != null)//work around a bug in the .NET framework
					client.Client.Close();
				client.Close();
				client = null;
			}
		}

		/// <summary>
		/// `MinValue` makes the very first check try to connect at once.
		/// </summary>
		protected DateTime lastConnectionAttempt = DateTime.MinValue;
	}

	/// <summary>
	/// Any reflection failure in the constructor leaves `factoryInstances` null, and `Statistics`
	/// then returns null instead of throwing.
	/// </summary>
	public class NHibernateStatisticsProvider
	{
		private readonly IDictionary factoryInstances;
		private readonly PropertyInfo statisticsProperty;
		private readonly FieldInfo sessionFactoryName;
		private readonly PropertyInfo[] statsProperties;

		public NHibernateStatisticsProvider()
		{
			try
			{
				var assembly = Assembly.Load("NHibernate");
				var sessionFactoryObjectFactoryType = assembly.GetType("NHibernate.Impl.SessionFactoryObjectFactory");
				FieldInfo instancesField = sessionFactoryObjectFactoryType.GetField("Instances", BindingFlags.Static | BindingFlags.NonPublic);
				factoryInstances = (IDictionary)instancesField.GetValue(null);

				// Configurations made from now on build factories that count from their start;
				// other factories are turned on when Statistics first reads them.
				var globalProperties = (IDictionary)assembly.GetType("NHibernate.Cfg.Environment")
					.GetField("GlobalProperties", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
				// Set in NHibernate's global properties, so that configurations built afterwards
				// enable statistics.
				globalProperties["generate_statistics"] = "true";

				var sessionFactoryType = assembly.GetType("NHibernate.Impl.SessionFactoryImpl");
				statisticsProperty = sessionFactoryType.GetProperty("Statistics");
				sessionFactoryName = sessionFactoryType.GetField("name", BindingFlags.Instance | BindingFlags.NonPublic);


				statsProperties = assembly.GetType("NHibernate.Stat.StatisticsImpl").GetProperties();
			}
			catch (Exception) { factoryInstances = null; }
		}

		/// <summary>
		/// Each read turns statistics on for every registered factory and returns a fresh snapshot.
		/// A factory whose name is null is reported as "unnamed".
		/// </summary>
		public SessionFactoryStats[] Statistics
		{
			get
			{
				if (factoryInstances == null)
					return null;
				var results = new List<SessionFactoryStats>();
				foreach (var factory in factoryInstances.Values)
				{
					var value = statisticsProperty.GetValue(factory, new object[0]);
					// NHibernate reads this flag, not the factory's settings, once the factory is built.
					var isStatisticsEnabled = value.GetType().GetProperty("IsStatisticsEnabled");
					isStatisticsEnabled.SetValue(value, true, new object[0]);
					var factoryName = (string)sessionFactoryName.GetValue(factory) ?? "unnamed";
					results.Add(new SessionFactoryStats
					{
						Name = factoryName,
						Statistics = StatsToDictionary(value)
					});
				}
				return results.ToArray();
			}
		}

		/// <summary>
		/// `statsProperties` is shared across calls and factories. A property whose getter throws
		/// is set to null there and skipped on all later reads.
		/// </summary>
		private IDictionary StatsToDictionary(object stats)
		{
			if (stats == null)
				return new Hashtable();
			var results = new Hashtable();

			for (int i = 0; i < statsProperties.Length; i++)
			{
				var property = statsProperties[i];

				if (property == null || property.CanRead == false)
					continue;
				try
				{
					results[property.Name] = property.GetValue(stats, new object[0]);
				}
				catch (Exception)
				{
					statsProperties[i] = null;
				}

			}

			return results;
		}

	}

	[Serializable]
	public class SessionFactoryStats
	{
		public string Name { get; set; }

		public IDictionary Statistics { get; set; }
	}

	/// <summary>
	/// `GetSessionId` stays null when NHibernate lacks the type, the static property or its getter,
	/// so callers must check it before invoking.
	/// </summary>
	public class SessionIdLoggingContext
	{
		public SessionIdLoggingContext()
		{
			var sessionIdLoggingContextType = Type.GetType("NHibernate.Impl.SessionIdLoggingContext, NHibernate");
			if (sessionIdLoggingContextType == null)
				return;
			var sessionIdProperty = sessionIdLoggingContextType.GetProperty("SessionId", BindingFlags.Static | BindingFlags.Public);
			if (sessionIdProperty == null)
				return;
			var getter = sessionIdProperty.GetGetMethod();
			if (getter == null)
				return;
			// Binds the static getter once, so each session id lookup is a plain delegate call
			// instead of a reflection call.
			GetSessionId = (GetSessionIdDelegate)Delegate.CreateDelegate(typeof(GetSessionIdDelegate), getter);
		}

		public delegate Guid? GetSessionIdDelegate();

		public GetSessionIdDelegate GetSessionId { get; private set; }
	}
}
namespace HibernatingRhinos.NHibernate.Profiler.Appender.StackTraceFilters
{
	public class AdoTransactionFilter : IStackTraceFilter
	{
		private readonly AppenderConfiguration Configuration;

		public AdoTransactionFilter(AppenderConfiguration configuration)
		{
			Configuration = configuration;
		}

		public bool Applies(string logger, string msg)
		{
			return Configuration.CaptureStackTraceForTransactions && logger == "NHibernate.Transaction.AdoTransaction";
		}
	}
}
namespace HibernatingRhinos.NHibernate.Profiler.Appender.StackTraceFilters
{
	public class DefaultLoadEventListenerFilter : IStackTraceFilter
	{
		private readonly AppenderConfiguration Configuration;

		public DefaultLoadEventListenerFilter(AppenderConfiguration configuration)
		{
			Configuration = configuration;
		}

		public bool Applies(string logger, string msg)
		{
			// Only cache hits matter here: the message must begin with this exact prefix.
			return Configuration.CaptureStackTraceFor2ndLevelCache &&
				logger == "NHibernate.Event.Default.DefaultLoadEventListener" &&
				msg.StartsWith("assembling entity from second-level cache: [");
		}
	}
}
namespace HibernatingRhinos.NHibernate.Profiler.Appender.StackTraceFilters
{
	public class SqlFilter : IStackTraceFilter
	{
		private readonly AppenderConfiguration Configuration;

		public SqlFilter(AppenderConfiguration configuration)
		{
			Configuration = configuration;
		}

		public bool Applies(string logger, string msg)
		{
			return Configuration.CaptureStackTraceForSql && logger == "NHibernate.SQL";
		}
	}
}
namespace HibernatingRhinos.NHibernate.Profiler.Appender.StackTraceFilters
{
	public class StandardQueryCacheFilter : IStackTraceFilter
	{
		private readonly AppenderConfiguration Configuration;

		public StandardQueryCacheFilter(AppenderConfiguration configuration)
		{
			Configuration = configuration;
		}

		public bool Applies(string logger, string msg)
		{
			return Configuration.CaptureStackTraceFor2ndLevelCache &&
				logger == "NHibernate.Cache.StandardQueryCache" &&
				msg.StartsWith("returning cached query results for: sql: ");
		}
	}
}
namespace HibernatingRhinos.NHibernate.Profiler.Appender
{
	[Serializable]
	[DebuggerDisplay("{Namespace} {Type} {Method} {Line}:{Column}")]
	public class StackTraceFrame
	{
		/// <summary>
		/// Setting `FullFilename` also sets `Filename` to its last path segment, for example
		/// "C:\src\Foo.cs" gives "Foo.cs".
		/// </summary>
		private string fullFilename;

		public string Type { get; set; }
		public int Line { get; set; }
		public int Column { get; set; }
		public string Filename { get; private set; }
		public string Method { get; set; }
		public string Namespace { get; set; }
		public string FullTypeName { get { return Namespace + "." + Type; } }
		/// <summary>
		/// Checks the disk on every read.
		/// </summary>
		public bool FileExists { get { return fullFilename != null && System.IO.File.Exists(FullFilename); } }

		public string FullFilename
		{
			get
			{
				return fullFilename;
			}
			set
			{
				fullFilename = value;
				Filename = System.IO.Path.GetFileName(value);
			}
		}
	}
}
namespace HibernatingRhinos.NHibernate.Profiler.Appender
{
	/// <summary>
	/// Return type of the flush delegates behind `FlushAllMessages`.
	/// </summary>
	public delegate bool ProfilerAction();

	[Serializable]
	public class StackTraceInfo
	{
		public StackTraceFrame[] Frames { get; set; }
	}

	public class StackTraceGenerator
	{
		/// <summary>
		/// The calling thread's stack, with file and line information.
		/// </summary>
		public StackTrace GetStackTrace()
		{
			return new StackTrace(true);
		}
	}
}
namespace HibernatingRhinos.NHibernate.Profiler.Appender.StackTraceFilters
{
	/// <summary>
	/// Each implementation decides, from the logger name and message text, whether it applies to an
	/// event, and each one shown also requires its flag in `AppenderConfiguration`.
	/// </summary>
	public interface IStackTraceFilter
	{
		bool Applies(string logger, string msg);
	}
}
