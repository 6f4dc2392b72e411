/*
 * Collects log4net events into a lock-guarded in-memory queue and sends them, along with periodic
 * session-factory statistics, to a profiler through two abstract Send overloads that subclasses
 * implement. ActivateOptions creates the statistics provider and subscribes to the static flush
 * and reset events. It also queues background work that opens the channel and starts a loop
 * thread. Append runs on the logging thread and records the request URL or WCF action, a session
 * id, a per-thread id and, for selected events, a captured stack. Flushing swaps the queue for a
 * new list under the lock and sends the old list outside it. OnClose stops and joins the loop,
 * then sends whatever is left.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Web;
using HibernatingRhinos.NHibernate.Profiler.Appender.StackTraceFilters;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Util;

namespace HibernatingRhinos.NHibernate.Profiler.Appender
{
    /// <summary>
    /// Subclasses provide the channel (InitializeChannelToProfiler), the two Send overloads and the
    /// ShouldSendDataToProfiler switch; this base class owns queuing, threading and statistics
    /// timing.
    /// </summary>
    public abstract class AbstractNHibernateProfilerAppender : AppenderSkeleton
    {
        private readonly SessionIdLoggingContext sessionIdLoggingContext = new SessionIdLoggingContext();
        private readonly StackTraceGenerator stackTraceGenerator = new StackTraceGenerator();
        private NHibernateStatisticsProvider statisticsProvider;
        /// <summary>
        /// Created at most once, by InitializeAppenderOnBackground; OnClose joins it before the
        /// final flush.
        /// </summary>
        private Thread backgroundThreadForNotifyingProfiler;
        private bool successfullyPushedStats;
        /// <summary>
        /// Set by OnClose and checked once per loop iteration, so the loop ends after finishing its
        /// current pass.
        /// </summary>
        private bool stopSendingMessage;

        /// <summary>
        /// Guarded by eventMessagesLock. Flushing replaces this list rather than clearing it, so a
        /// reference taken earlier from EventMessages may point to a list that has already been
        /// sent.
        /// </summary>
        private LinkedList<LoggingEventMessage> eventMessages =
            new LinkedList<LoggingEventMessage>();

        private readonly object eventMessagesLock = new object();

        private DateTime lastSentStatistics = DateTime.MinValue;
        /// <summary>
        /// Static and thread-static, so every appender instance on the same thread sees the same
        /// id.
        /// </summary>
        [ThreadStatic] private static string currentThreadId;
        protected bool hasWcfAssemblies;
        protected MethodInfo wcfCurrent;
        protected MethodInfo wcfIncomingMessageHeaders;
        protected MethodInfo wcfAction;


        protected abstract void InitializeChannelToProfiler();

        /// <summary>
        /// Looks for System.ServiceModel only among assemblies already loaded when the appender is
        /// built. Any exception during the reflection lookups leaves hasWcfAssemblies false, so
        /// GetUrl never tries the WCF path.
        /// </summary>
        protected AbstractNHibernateProfilerAppender()
        {
            try
            {
                Assembly assembly = null;
                foreach (Assembly loadedAssembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (loadedAssembly.GetName().Name != "System.ServiceModel")
                        continue;
                    assembly = loadedAssembly;
                    break;
                }
                if (assembly == null)
                    return;
                // OperationContext.Current.IncomingMessageHeaders.Action
                var operationContextType = assembly.GetType("System.ServiceModel.OperationContext");
                wcfCurrent = operationContextType.GetProperty("Current", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetGetMethod();
                wcfIncomingMessageHeaders = operationContextType.GetProperty("IncomingMessageHeaders", BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy).GetGetMethod();

                var messageHeadersType = assembly.GetType("System.ServiceModel.Channels.MessageHeaders");
                wcfAction = messageHeadersType.GetProperty("Action", BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy).GetGetMethod();

                // The flag is set only when all three getters were found, because GetUrl invokes
                // them without further null checks.
                if (wcfCurrent != null && wcfIncomingMessageHeaders != null && wcfAction != null)
                    hasWcfAssemblies = true;
            }
            catch (Exception)
            {
                
            }
            
        }

        /// <summary>
        /// Precedence: when the GetSessionId delegate exists, its value is used, and a null result
        /// falls straight to the thread id without consulting ThreadContext. When no delegate
        /// exists, the log4net "sessionId" thread property is used if present. With neither
        /// available, the per-thread GUID is returned.
        /// </summary>
        public string SessionId
        {
            get
            {
                if (sessionIdLoggingContext.GetSessionId != null)
                {
                    Guid? id = sessionIdLoggingContext.GetSessionId();
                    if (id != null)
                        return id.ToString();
                }
                else
                {
                    object value = ThreadContext.Properties["sessionId"];
                    if (value != null)
                        return value.ToString();
                }
                return CurrentThreadId;
            }
        }


        /// <summary>
        /// The GUID is created lazily on first access and then stays stable for the lifetime of the
        /// thread.
        /// </summary>
        public string CurrentThreadId
        {
            get
            {
                if (currentThreadId == null)
                    currentThreadId = Guid.NewGuid().ToString();
                return currentThreadId;
            }
        }
        #region Configuration
        /// <summary>
        /// Append reads RenderedMessage directly, so no layout is needed.
        /// </summary>
        protected override bool RequiresLayout
        {
            get { return false; }
        }
        
        // READ BEFORE CHANGING THIS OPTION
        // ---------------------------------
        // using the this option result in better stack traces for lazy loading errors
        // however, it is an HEAVY operation (and requires having the pdb and the actual implementation).
        // use this option with care.
        public bool DotNotFixDynamicProxyStackTrace { get; set; }
        
        public string Sink { get; set; }
        #endregion

        public LinkedList<LoggingEventMessage> EventMessages
        {
            get { return eventMessages; }
        }

        /// <summary>
        /// Raised every time SuccessfullyPushedStats is set to true, which SendStatisticInformation
        /// does after each successful statistics send.
        /// </summary>
        public static event ProfilerAction StatisticsPublished;

        protected static event ProfilerAction ResetStatisticTimerInternal;

        /// <summary>
        /// Static entry point. It raises the internal event that every activated appender
        /// subscribes to, and each appender then sets SuccessfullyPushedStats to false. The handler
        /// is copied to a local first so that a concurrent unsubscribe cannot null it between the
        /// check and the call.
        /// </summary>
        public static void ResetStatisticTimer()
        {
            ProfilerAction resetStatisticTimerInternal = ResetStatisticTimerInternal;
            if (resetStatisticTimerInternal != null)
                resetStatisticTimerInternal();
        }

        protected abstract bool ShouldSendDataToProfiler { get; }
        public bool SuccessfullyPushedStats
        {
            get { return successfullyPushedStats; }
            set
            {
                successfullyPushedStats = value;
                if (successfullyPushedStats == false)
                    return;
                ProfilerAction statisticsPublished = StatisticsPublished;
                
                if (statisticsPublished != null) 
                    statisticsPublished();
            }
        }

        public event Action<AbstractNHibernateProfilerAppender> OnLoggerClose;

        /// <summary>
        /// Builds the message on the caller's thread, so the URL, session id, thread id and stack
        /// trace all describe the code that logged. Only the insertion into the list is locked. A
        /// null level is stored as Level.Off's value. Any failure goes to ErrorHandler rather than
        /// back into the logging call.
        /// </summary>
        protected override void Append(LoggingEvent loggingEvent)
        {
            try
            {
                string msg = loggingEvent.RenderedMessage;
                var msgData = new LoggingEventMessage
                              {
                                  Url = GetUrl(),
                                  Date = loggingEvent.TimeStamp,
                                  Logger = loggingEvent.LoggerName,
                                  Level = (loggingEvent.Level ?? Level.Off).Value,
                                  Message = msg,
                                  SessionId = SessionId,
                                  ThreadId = CurrentThreadId,
                                  StackTrace = GetStackTrace(loggingEvent.LoggerName, msg, loggingEvent.Level),
                                  Exception = loggingEvent.ExceptionObject
                              };
                lock (eventMessagesLock)
                    EventMessages.AddLast(msgData);
            }
            catch (Exception e)
            {
                ErrorHandler.Error("Could not create message to send", e);
            }
        }

        /// <summary>
        /// Returns null unless RequiresStackTrace selects the event. Frames whose method has no
        /// declaring type are skipped.
        /// </summary>
        private StackTraceInfo GetStackTrace(string logger, string message, Level level)
        {
            if (RequiresStackTrace(logger, message, level) == false)
                return null;

            var frames = new List<StackTraceFrame>();
            StackTrace stackTrace = stackTraceGenerator.GetStackTrace();
            StackFrame[] frameInfo = stackTrace.GetFrames();
            if (frameInfo == null) // can never happen, just to be sure
                return null;

            foreach (StackFrame frame in frameInfo)
            {
                Type declaringType = frame.GetMethod().DeclaringType;
                if (declaringType != null)
                {
                    // Frames from runtime-generated proxy types are replaced by the Cecil-resolved
                    // base-type frame when the fixup succeeds; when it returns false, the raw
                    // proxy frame is added below. Setting DotNotFixDynamicProxyStackTrace to true
                    // disables the fixup.
                    if (DotNotFixDynamicProxyStackTrace == false &&
                        declaringType.Assembly != null &&
                        declaringType.Assembly.FullName != null &&
                        declaringType.Assembly.FullName.StartsWith("DynamicProxyGenAssembly2") &&
                        CecilLazyLoadStackTraceFixup.AddFrameUsingLazyLoadingFixup(frames, frame, declaringType)
                        )
                        continue;

                    frames.Add(new StackTraceFrame
                    {
                        Column = frame.GetFileColumnNumber(),
                        Line = frame.GetFileLineNumber(),
                        FullFilename = frame.GetFileName(),
                        Method = frame.GetMethod().Name,
                        Type = declaringType.FullName,
                        Namespace = declaringType.Namespace ?? ""
                    });
                }
            }

            return new StackTraceInfo
            {
                Frames = frames.ToArray()
            };
        }

        /// <summary>
        /// Events above Warn (for example Error) always get a stack. Warn and lower get one only
        /// when some filter in NHibernateProfiler.stackTraceFilters applies to the logger and
        /// message.
        /// </summary>
        private static bool RequiresStackTrace(string logger, string message, Level level)
        {
            if (level != null && level > Level.Warn) // always record higher than warnings
                return true;

            foreach (IStackTraceFilter filter in NHibernateProfiler.stackTraceFilters)
            {
                if (filter.Applies(logger, message))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Order matters: unsubscribing first stops outside flushes, and setting the flag and
        /// joining the thread lets the loop finish its last pass. Only then is the remaining queue
        /// sent and cleared, followed by OnLoggerClose.
        /// </summary>
        protected override void OnClose()
        {
            base.OnClose();

            NHibernateProfiler.FlushAllMessagesInternal -= FlushAllMessages;
            ResetStatisticTimerInternal -= ResetStatisticTimerInternalInstance;

            stopSendingMessage = true;

            if(backgroundThreadForNotifyingProfiler != null)
                backgroundThreadForNotifyingProfiler.Join();
            
            FlushMessagesToProfiler(eventMessages);
            eventMessages.Clear();

            Action<AbstractNHibernateProfilerAppender> onLoggerClose = OnLoggerClose;
            if (onLoggerClose != null)
                onLoggerClose(this);
        }

        /// <summary>
        /// Runs on the configuring thread. Only the cheap parts happen here; opening the channel is
        /// deferred to the thread pool.
        /// </summary>
        public override void ActivateOptions()
        {
            // Made before the application configures NHibernate, so that its session factories
            // count statistics from their start.
            statisticsProvider = new NHibernateStatisticsProvider();

            // this is run on the UI thread or web server start up, so must be fast
            ThreadPool.QueueUserWorkItem(InitializeAppenderOnBackground);

            NHibernateProfiler.FlushAllMessagesInternal += FlushAllMessages;
            ResetStatisticTimerInternal += ResetStatisticTimerInternalInstance;
        }

        /// <summary>
        /// If channel initialization throws, the error goes to log4net's internal log and the loop
        /// thread is not started. Events then stay queued until an external flush or OnClose.
        /// </summary>
        private void InitializeAppenderOnBackground(object ignored)
        {
            try
            {
                InitializeChannelToProfiler();

                if (backgroundThreadForNotifyingProfiler == null)
                {
                    backgroundThreadForNotifyingProfiler = new Thread(SendMessagesToProfiler)
                                                           {
                                                               IsBackground = true,
                                                               Name = "NHProf: " + DateTime.Now
                                                           };
                    backgroundThreadForNotifyingProfiler.Start();
                }
            }
            catch (Exception e)
            {
                LogLog.Error(typeof(AbstractNHibernateProfilerAppender), "Could not initalize appender properly", e);
            }
        }

        /// <summary>
        /// Returns true to satisfy the bool-returning ProfilerAction signature.
        /// </summary>
        private bool ResetStatisticTimerInternalInstance()
        {
            SuccessfullyPushedStats = false;
            return true;
        }

        /// <summary>
        /// Returns true only when a non-empty batch was handed to FlushMessagesToProfiler. When
        /// sending is disabled, the queue is discarded and false is returned; an empty queue also
        /// returns false. The loop sleeps on false.
        /// </summary>
        private bool FlushAllMessages()
        {
            if (ShouldSendDataToProfiler == false)
            {
                lock (eventMessagesLock)
                    eventMessages = new LinkedList<LoggingEventMessage>();
                return false;
            }
            LinkedList<LoggingEventMessage> copy = null;
            lock (eventMessagesLock)
            {
                if (EventMessages.Count == 0)
                    return false;

                // Swapping under the lock and sending outside it keeps Append from blocking on
                // channel I/O.
                copy = EventMessages;
                eventMessages = new LinkedList<LoggingEventMessage>();
            }

            FlushMessagesToProfiler(copy);

            return true;
        }

        /// <summary>
        /// Skips when no provider exists, sending is off, or there are no statistics.
        /// SuccessfullyPushedStats is set only after Send returns, and any exception is swallowed.
        /// </summary>
        private void SendStatisticInformation()
        {
            try
            {
                if (statisticsProvider == null)
                    return;

                if (ShouldSendDataToProfiler == false)
                    return;

                SessionFactoryStats[] stats = statisticsProvider.Statistics;
                if (stats == null || stats.Length == 0)
                    return;
                Send(stats);
                SuccessfullyPushedStats = true;
            }
            catch
            {
                // we should ignore communication errors here
            }
        }

        protected abstract void Send(SessionFactoryStats[] statistics);

        /// <summary>
        /// Statistics go out when more than 250 ms have passed since the last send; because
        /// lastSentStatistics starts at MinValue, the first pass sends immediately. After a
        /// non-empty flush the loop repeats without sleeping, so a busy queue drains back to back.
        /// </summary>
        private void SendMessagesToProfiler()
        {
            while (stopSendingMessage == false)
            {
                if ((DateTime.Now - lastSentStatistics).TotalMilliseconds > 250)
                {
                    SendStatisticInformation();
                    lastSentStatistics = DateTime.Now;
                }

                if (FlushAllMessages() == false)
                    Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Send errors are swallowed, so a batch that fails here is dropped.
        /// </summary>
        private void FlushMessagesToProfiler(ICollection<LoggingEventMessage> copy)
        {
            try
            {
                if (ShouldSendDataToProfiler == false)
                    return;

                Send(copy);    
            }
            catch
            {
                // we should ignore communication errors here
            }
        }

        protected abstract void Send(ICollection<LoggingEventMessage> msgs);

        /// <summary>
        /// Polls every 100 ms until the current queue is empty. Because flushing swaps the list
        /// before sending, this can return while the last batch is still being sent.
        /// </summary>
        public void WaitForAllMessagesToBeFlused()
        {
            while (true)
            {
                lock (eventMessagesLock)
                {
                    if (EventMessages.Count == 0)
                        break;
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Prefers the HTTP request URL; otherwise falls back to the incoming WCF message Action
        /// through the cached reflection getters. Returns an empty string when neither is available
        /// or any step fails.
        /// </summary>
        private string GetUrl()
        {
            // HttpContext could be null when we're calling e.g. session.Save outside of an http request.
            string url = null;
            if (HttpContext.Current != null)
            {
                // While the application starts, the context has no request yet and Request throws.
                try
                {
                    url = HttpContext.Current.Request.Url.ToString();
                }
                catch (HttpException)
                {
                }
            }

            if (!string.IsNullOrEmpty(url)) return url;

            // Try WCF
            if (!hasWcfAssemblies)
                return String.Empty;
            try
            {
                var operationContext = wcfCurrent.Invoke(null, null);
                if (operationContext == null) return String.Empty;
                var messageHeaders = wcfIncomingMessageHeaders.Invoke(operationContext, null);
                if (messageHeaders == null) return String.Empty;

                var action = wcfAction.Invoke(messageHeaders, null);
                return (string)action ?? String.Empty;
            }
            catch
            {
            }

            return String.Empty;
        }
    }
}
