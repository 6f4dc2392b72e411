// Stand-in for the profiler program, the desktop host that the appender streams to and that these
// machines lack. Given a port (default 22897) it listens on 127.0.0.1, takes one connection after
// another and prints one line per message it reads, until it is stopped; given a file path it prints
// the messages of an offline profiling file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Google.ProtocolBuffers;
using HibernatingRhinos.NHibernate.Profiler.Appender.Messages;

namespace Profiler
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string target = args.Length > 0 ? args[0] : "22897";
			int port;
			if (int.TryParse(target, out port) == false)
			{
				using (var file = File.OpenRead(target))
					Print(file);
				return;
			}
			var listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("Listening on 127.0.0.1:" + port);
			while (true)
			{
				using (var client = listener.AcceptTcpClient())
					Print(client.GetStream());
			}
		}

		private static void Print(Stream stream)
		{
			foreach (MessageWrapper wrapper in ReadMessages(stream))
				Console.WriteLine(Describe(wrapper));
		}

		/// <summary>
		/// Reads the stream as the appender writes it: each MessageWrapper as a length-delimited
		/// field 1, until the stream ends.
		/// </summary>
		public static IEnumerable<MessageWrapper> ReadMessages(Stream stream)
		{
			CodedInputStream input = CodedInputStream.CreateInstance(stream);
			while (input.ReadTag() != 0)
			{
				MessageWrapper.Builder builder = MessageWrapper.CreateBuilder();
				input.ReadMessage(builder, ExtensionRegistry.Empty);
				yield return builder.BuildParsed();
			}
		}

		private static string Describe(MessageWrapper wrapper)
		{
			if (wrapper.Type == MessageWrapper.Types.MessageType.Statistics)
				return "Statistics " + wrapper.Stats.Name + ": " + string.Join(" ",
					wrapper.Stats.ItemsList.Select(item => item.Key + "=" + string.Join(",", item.ValueList)));
			if (wrapper.Type != MessageWrapper.Types.MessageType.LogEvent)
				return wrapper.Type.ToString();
			LoggingEventMessage message = wrapper.Message;
			return string.Format("LogEvent {0} level={1} session={2} url={3} frames={4}: {5}", message.Logger,
				message.Level, message.SessionId, message.Url, message.StackTrace.FramesList.Count, message.Message);
		}
	}
}
