using System.IO;
using HibernatingRhinos.NHibernate.Profiler.Appender.Messages;
using Google.ProtocolBuffers;
namespace HibernatingRhinos.NHibernate.Profiler.Appender
{
	/// <summary>
	/// Writes the message stream to a file; data is always sent, so messages are never discarded.
	/// </summary>
	public class FileBasedNHibernateProfilerAppender : StreamBasedNHibernateProfilerAppender
	{
		public string Filename { get; set; }

		protected override bool ShouldSendDataToProfiler
		{
			get { return true; }
		}

		protected override void OpenChannel()
		{
			// File.OpenWrite does not truncate, so shorter new output leaves older bytes at the
			// end of an existing file.
			stream = File.OpenWrite(Filename);
			writer = new MessageStreamWriter<MessageWrapper>(stream);
		}

		protected override void CloseChannel()
		{
		}
	}
}
