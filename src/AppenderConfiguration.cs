namespace HibernatingRhinos.NHibernate.Profiler.Appender
{
    public class AppenderConfiguration
    {
        public AppenderConfiguration()
        {
            // Defaults: local host on port 22897 with stack traces captured for SQL, transactions
            // and second-level cache.
            Port = 22897;
            CaptureStackTraceFor2ndLevelCache = true;
            CaptureStackTraceForSql = true;
            CaptureStackTraceForTransactions = true;
            HostToSendProfilingInformationTo = "127.0.0.1";
        }

        public string HostToSendProfilingInformationTo { get; set; }

        public bool DotNotFixDynamicProxyStackTrace { get; set; }

        public int Port { get; set; }
        public bool CaptureStackTraceFor2ndLevelCache { get; set; }

        public bool CaptureStackTraceForTransactions { get; set; }

        public bool CaptureStackTraceForSql { get; set; }
    }
}
