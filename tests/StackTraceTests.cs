/*
 * Tests of stack trace capture in the profiler appender: which events carry frames under the
 * capture flags of AppenderConfiguration, which filter matches which logger and message, and how a
 * frame from a Castle DynamicProxy class proxy is reported. ProxiedEntity and LoggingInterceptor
 * supply a proxy whose intercepted calls log an Error to NHibernate.Loader.Loader, so each
 * intercepted call yields an event whose frames include the proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.DynamicProxy;
using HibernatingRhinos.NHibernate.Profiler.Appender;
using HibernatingRhinos.NHibernate.Profiler.Appender.StackTraceFilters;
using log4net;
using Xunit;
using StackTraceFrame = HibernatingRhinos.NHibernate.Profiler.Appender.Messages.LoggingEventMessage.Types.StackTraceFrame;

namespace Appender.Tests
{
	public class ProxiedEntity
	{
		/// <summary>
		/// Virtual so the class proxy can override it and route the call to LoggingInterceptor.
		/// </summary>
		public virtual void Load()
		{
		}

		// The compiler generates a field-like event's accessors with no sequence point.
		public virtual event Action Changed;
	}

	public class LoggingInterceptor : IInterceptor
	{
		/// <summary>
		/// Logs an error naming the intercepted method and does not proceed, so the proxied members
		/// never run their own bodies.
		/// </summary>
		public void Intercept(IInvocation invocation)
		{
			LogManager.GetLogger("NHibernate.Loader.Loader").Error("lazy load " + invocation.Method.Name);
		}
	}

	public class StackTraceTests : ProfilingTest
	{
		private static IList<StackTraceFrame> FramesOf(ProfilerListener profiler, string message)
		{
			// Waits for the event with this message and returns its frames, which are empty when
			// no capture applied.
			return WaitForEvent(profiler, message).Message.StackTrace.FramesList;
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void SqlCarriesTheCallersFramesWhileSqlCaptureIsOn(bool capture)
		{
			using (ProfilerListener profiler = Start(new AppenderConfiguration { CaptureStackTraceForSql = capture }))
			{
				Sql.Debug("SELECT 1");

				IList<StackTraceFrame> frames = FramesOf(profiler, "SELECT 1");
				// With capture on there must be frames and with it off none; when on, exactly one
				// frame is this test method, with its type, namespace, source file and a positive
				// line.
				Assert.Equal(capture, frames.Count > 0);
				if (capture)
				{
					StackTraceFrame caller = frames.Single(frame => frame.Method == nameof(SqlCarriesTheCallersFramesWhileSqlCaptureIsOn));
					Assert.Equal("Appender.Tests.StackTraceTests", caller.Type);
					Assert.Equal("Appender.Tests", caller.Namespace);
					Assert.EndsWith("StackTraceTests.cs", caller.FullFilename);
					Assert.True(caller.Line > 0);
				}
			}
		}

		[Fact]
		public void OnlyAnEventAboveWarnCarriesFramesWhenNoFilterMatches()
		{
			// All three capture flags are off so no filter applies; an Error still gets frames
			// while a Warn does not.
			var configuration = new AppenderConfiguration
			{
				CaptureStackTraceForSql = false,
				CaptureStackTraceForTransactions = false,
				CaptureStackTraceFor2ndLevelCache = false
			};
			using (ProfilerListener profiler = Start(configuration))
			{
				ILog loader = LogManager.GetLogger("NHibernate.Loader.Loader");
				loader.Error("error");
				loader.Warn("warning");

				Assert.NotEmpty(FramesOf(profiler, "error"));
				Assert.Empty(FramesOf(profiler, "warning"));
			}
		}

		[Theory]
		[InlineData("NHibernate.Transaction.AdoTransaction", "Begin (Unspecified)")]
		[InlineData("NHibernate.Event.Default.DefaultLoadEventListener", "assembling entity from second-level cache: [Example.Item#1]")]
		[InlineData("NHibernate.Cache.StandardQueryCache", "returning cached query results for: sql: SELECT 1")]
		public void EachFilterMatchesItsEventsWhileItsFlagIsOn(string logger, string message)
		{
			// Each message is matched by some filter under the default configuration and by none
			// once the transaction and second-level cache flags are off.
			IStackTraceFilter[] on = Filters(new AppenderConfiguration());
			IStackTraceFilter[] off = Filters(new AppenderConfiguration
			{
				CaptureStackTraceForTransactions = false,
				CaptureStackTraceFor2ndLevelCache = false
			});

			Assert.Contains(on, filter => filter.Applies(logger, message));
			Assert.DoesNotContain(off, filter => filter.Applies(logger, message));
			// Under the loader logger the same message matches no filter, so matching depends on
			// the logger name as well.
			Assert.DoesNotContain(on, filter => filter.Applies("NHibernate.Loader.Loader", message));
		}

		private static IStackTraceFilter[] Filters(AppenderConfiguration configuration)
		{
			// One filter of each kind, all built from the same configuration so its flags decide
			// whether each applies.
			return new IStackTraceFilter[]
			{
				new AdoTransactionFilter(configuration),
				new SqlFilter(configuration),
				new DefaultLoadEventListenerFilter(configuration),
				new StandardQueryCacheFilter(configuration)
			};
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ALazyLoadingProxyFrameBecomesTheProxiedMethodUnlessSwitchedOff(bool doNotFix)
		{
			using (ProfilerListener profiler = Start(new AppenderConfiguration { DotNotFixDynamicProxyStackTrace = doNotFix }))
			{
				// Calling Load and adding a handler to Changed each pass through the interceptor
				// and log one error.
				ProxiedEntity entity = new ProxyGenerator().CreateClassProxy<ProxiedEntity>(new LoggingInterceptor());
				entity.Load();
				entity.Changed += delegate { };

				IList<StackTraceFrame> frames = FramesOf(profiler, "lazy load Load");
				StackTraceFrame proxied = frames.SingleOrDefault(frame => frame.Type == typeof(ProxiedEntity).FullName);
				// With the fix on, the proxy's Load frame is replaced by a ProxiedEntity frame in
				// this source file; with doNotFix the proxy frame stays and no ProxiedEntity frame
				// appears.
				Assert.Equal(doNotFix, frames.Any(frame => frame.Type.StartsWith("Castle.Proxies.") && frame.Method == "Load"));
				Assert.Equal(doNotFix, proxied == null);
				if (proxied != null)
				{
					Assert.Equal("Load", proxied.Method);
					Assert.EndsWith("StackTraceTests.cs", proxied.FullFilename);
					Assert.True(proxied.Line > 0);
				}
				// When fixed, the accessor's frame names ProxiedEntity.add_Changed with the
				// placeholder file "could not find source file"; with doNotFix no such frame
				// exists.
				IList<StackTraceFrame> accessorFrames = FramesOf(profiler, "lazy load add_Changed");
				Assert.Equal(doNotFix, !accessorFrames.Any(frame => frame.Type == typeof(ProxiedEntity).FullName &&
					frame.Method == "add_Changed" && frame.FullFilename == "could not find source file"));
			}
		}
	}
}
