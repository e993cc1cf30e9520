// Stand-in for Unity's engine (UnityEngine.Debug): writes to the console.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Not Unity's: the exceptions logged since the last Reset, for a check after a run.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		/// <summary>Not Unity's: when false, Log and LogWarning print nothing.</summary>
		public static bool verbose = true;

		public static void Log(object message)
		{
			if (verbose)
				Console.WriteLine(message);
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogWarning(object message)
		{
			if (verbose)
				Console.WriteLine("Warning: " + message);
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			exceptions.Add(exception);
			Console.Error.WriteLine(exception);
		}

	}
}

namespace UnityEngine
{
	/// <summary>Stand-in for Unity's engine exception type.</summary>
	public class UnityException : System.Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}
}
