/*
 * Writes profiler messages to a file as a stream of protocol buffer MessageWrapper records.
 * Sending is always on, and CloseChannel does nothing because the base class disposes the stream.
 */
using System.IO;
using HibernatingRhinos.NHibernate.Profiler.Appender.Messages;
using Google.ProtocolBuffers;
namespace HibernatingRhinos.NHibernate.Profiler.Appender
{
	public class FileBasedNHibernateProfilerAppender : StreamBasedNHibernateProfilerAppender
	{
		public string Filename { get; set; }

		protected override bool ShouldSendDataToProfiler
		{
			get { return true; }
		}

		protected override void OpenChannel()
		{
			// File.Create truncates, so an existing file holds only this run's messages.
			stream = File.Create(Filename);
			writer = new MessageStreamWriter<MessageWrapper>(stream);
		}

		protected override void CloseChannel()
		{
		}
	}
}
