/*
 * Replaces stack frames from runtime-generated lazy-loading proxies with a frame for the same
 * method on the proxy's base type. That method is read by Mono.Cecil from the base type's assembly
 * file, using its symbols when present. Results are cached per MethodBase in a static dictionary
 * behind a ReaderWriterLock. A lookup that returned false is cached as null so it is not read
 * again, but a lookup that throws is not cached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using log4net.Util;
using Mono.Cecil;
using Mono.Cecil.Cil;

namespace HibernatingRhinos.NHibernate.Profiler.Appender
{
	///<summary>
	///Fixes up lazy loading stack traces
	///</summary>
	public static class CecilLazyLoadStackTraceFixup
	{
		private static readonly ReaderWriterLock readerWriterLock = new ReaderWriterLock();
		private static readonly IDictionary<MethodBase, StackTraceFrame> stackTraceFramesCache = new Dictionary<MethodBase, StackTraceFrame>();

		/// <summary>
		/// Returns true when a frame was appended to frames; false tells the caller to add the raw
		/// frame instead. Any exception also yields false.
		/// </summary>
		public static bool AddFrameUsingLazyLoadingFixup(List<StackTraceFrame> frames, StackFrame frame, Type type)
		{
			try
			{
				MethodBase method = frame.GetMethod();
				readerWriterLock.AcquireReaderLock();
				StackTraceFrame stackTraceFrame;
				try
				{
					if (stackTraceFramesCache.TryGetValue(method, out stackTraceFrame))
					{
						if (stackTraceFrame == null)
							return false;
						frames.Add(stackTraceFrame);
						return true;
					}
				}
				finally
				{
					readerWriterLock.ReleaseReaderLock();
				}
				// The entry is checked again because another thread may have added it between
				// releasing the reader lock and acquiring the writer lock. Without the check,
				// Dictionary.Add would throw on the duplicate key.
				readerWriterLock.AcquireWriterLock();
				try
				{
					//ja ha hit an upgradable lock
					if (stackTraceFramesCache.TryGetValue(method, out stackTraceFrame))
					{
						if (stackTraceFrame == null)
							return false;
						frames.Add(stackTraceFrame);
						return true;
					}
					StackTraceFrame trace;
					if (TryGetStackTraceFromCecil(frame, type, out trace) == false)
					{
						stackTraceFramesCache.Add(method, null);
						return false;
					}

					stackTraceFramesCache.Add(method, trace);
					frames.Add(trace);
					return true;
				}
				finally
				{
					readerWriterLock.ReleaseWriterLock();
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the base type's assembly from disk with symbols. The frame starts with a
		/// placeholder filename and line and column 0, which PDB data overwrites when found. An
		/// assembly with no location fails here.
		/// </summary>
		private static bool TryGetStackTraceFromCecil(StackFrame frame, Type type, out StackTraceFrame stackTraceFrame)
		{
			stackTraceFrame = null;
			Type nonLazyType = type.BaseType;
			string location = nonLazyType.Assembly.Location;
			if (location == null) // dynamic assembly?
				return false;
			AssemblyDefinition assembly = AssemblyDefinition.ReadAssembly(location, new ReaderParameters { ReadSymbols = true });
			TypeDefinition cecilType = GetCecilType(nonLazyType, assembly);
			if (cecilType == null)
				return false;
			MethodDefinition definition = GetDefinition(cecilType, frame);

			stackTraceFrame = new StackTraceFrame
			                  {
			                  	Column = 0,
			                  	FullFilename = "could not find source file",
			                  	Line = 0,
			                  	Method = definition.Name,
			                  	Namespace = cecilType.Namespace,
			                  	Type = cecilType.FullName
			                  };

			using (assembly)
			{
				AddDataFromPdbIfFound(definition, stackTraceFrame);
			}
			return true;
		}

		private static void AddDataFromPdbIfFound(MethodDefinition definition, StackTraceFrame stackTraceFrame)
		{
			// The sequence point of the first IL instruction gives the line and column where the
			// method body starts.
			if (definition.Body.Instructions.Count == 0)
				return;
			SequencePoint sequencePoint = definition.DebugInformation.GetSequencePoint(definition.Body.Instructions[0]);
			if (sequencePoint == null)
				return;

			stackTraceFrame.Column = sequencePoint.StartColumn;
			stackTraceFrame.Line = sequencePoint.StartLine;
			if (sequencePoint.Document != null)
			{
				stackTraceFrame.FullFilename = sequencePoint.Document.Url;
			}
		}

		/// <summary>
		/// Matches by method name and by the full names of the parameter types, each imported into
		/// the module so they compare in Cecil's naming. First throws when nothing matches, and the
		/// caller's catch turns that into false.
		/// </summary>
		private static MethodDefinition GetDefinition(TypeDefinition cecilType, StackFrame frame)
		{
			MethodBase declaringMethod = frame.GetMethod();
			ParameterInfo[] parameters = declaringMethod.GetParameters();
			var types = new List<Type>();
			foreach (ParameterInfo parameterInfo in parameters)
			{
				types.Add(parameterInfo.ParameterType);
			}

			return cecilType.Methods.First(m => m.Name == declaringMethod.Name &&
				m.Parameters.Select(p => p.ParameterType.FullName).SequenceEqual(types.Select(t => cecilType.Module.ImportReference(t).FullName)));
		}

		/// <summary>
		/// Compares only each module's top-level Types; the break leaves just the inner loop, so if
		/// several modules hold the name, the last match wins.
		/// </summary>
		private static TypeDefinition GetCecilType(Type nonLazyType, AssemblyDefinition assembly)
		{
			TypeDefinition typeDefinition = null;
			foreach (ModuleDefinition moduleDefinition in assembly.Modules)
			{
				foreach (TypeDefinition eachType in moduleDefinition.Types)
				{
					if (eachType.FullName == nonLazyType.FullName)
					{
						typeDefinition = eachType;
						break;
					}
				}
			}
			return typeDefinition;
		}
	}
}
