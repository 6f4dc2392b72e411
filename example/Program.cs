// The README's example: an application that profiles its NHibernate work. With no argument it
// streams to the profiler on 127.0.0.1:22897; given a path it writes an offline profiling file.
using System;
using System.IO;
using System.Threading;
using HibernatingRhinos.NHibernate.Profiler.Appender;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Dialect;
using NHibernate.Driver;
using NHibernate.Mapping.ByCode;
using NHibernate.Tool.hbm2ddl;

namespace Example
{
	public class Item
	{
		public virtual int Id { get; set; }
		public virtual string Name { get; set; }
	}

	/// <summary>
	/// SQLite through Mono.Data.Sqlite, the ADO.NET provider that Debian's Mono ships.
	/// </summary>
	public class MonoSqliteDriver : ReflectionBasedDriver
	{
		public MonoSqliteDriver()
			: base("Mono.Data.Sqlite, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756",
				"Mono.Data.Sqlite.SqliteConnection", "Mono.Data.Sqlite.SqliteCommand")
		{
		}

		public override bool UseNamedPrefixInSql { get { return true; } }
		public override bool UseNamedPrefixInParameter { get { return true; } }
		public override string NamedPrefix { get { return "@"; } }
		public override bool SupportsMultipleOpenReaders { get { return false; } }
	}

	public static class Program
	{
		/// <summary>
		/// A session factory over a new SQLite database in the given file, with Item's table made.
		/// </summary>
		public static ISessionFactory BuildSessionFactory(string databaseFile)
		{
			var configuration = new Configuration().DataBaseIntegration(db =>
			{
				db.Driver<MonoSqliteDriver>();
				db.Dialect<SQLiteDialect>();
				db.ConnectionString = "Data Source=" + databaseFile;
			});
			var mapper = new ModelMapper();
			mapper.Class<Item>(map =>
			{
				map.Id(item => item.Id, id => id.Generator(Generators.Native));
				map.Property(item => item.Name);
			});
			configuration.AddMapping(mapper.CompileMappingForAllExplicitlyAddedEntities());
			new SchemaExport(configuration).Create(false, true);
			return configuration.BuildSessionFactory();
		}

		public static void Main(string[] args)
		{
			if (args.Length > 0)
				NHibernateProfiler.InitializeOfflineProfiling(args[0]);
			else
				NHibernateProfiler.Initialize();
			var statisticsPublished = new ManualResetEvent(false);
			AbstractNHibernateProfilerAppender.StatisticsPublished += () => statisticsPublished.Set();

			using (ISessionFactory factory = BuildSessionFactory(Path.Combine(Path.GetTempPath(), "example.db")))
			{
				using (ISession session = factory.OpenSession())
				using (ITransaction transaction = session.BeginTransaction())
				{
					session.Save(new Item { Name = "first" });
					session.Save(new Item { Name = "second" });
					transaction.Commit();
				}
				using (ISession session = factory.OpenSession())
					Console.WriteLine(session.QueryOver<Item>().RowCount() + " items");

				NHibernateProfiler.FlushAllMessages();
				statisticsPublished.Reset();
				statisticsPublished.WaitOne(TimeSpan.FromSeconds(5));
			}
		}
	}
}
