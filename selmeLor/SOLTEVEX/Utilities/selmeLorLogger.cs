using System;
using System.Diagnostics;

namespace SOLTEVEX.Utilities
{
	/// <summary>
	/// selmeLorLogger provides basic logging to the .Net trace system. 
	/// To log do [ e.g. selmeLorLogger.Log(selmeLorLogger.Level.Trace, "Message...", "Function name..."); ]
	/// 
	/// Areas are logged for with unique TraceSwitches as follows;
	/// 
	/// -- General trace --------
	/// NAME: General
	/// VALUE: 0-Off, 1-Error, 2-Error + Info 3-Error + Info + Verbose
	/// 
	/// -- selmeLor trace --------
	/// NAME: selmeLor
	/// VALUE: 0-Off, 1-Error, 2-Error + Info 3-Error + Info + Verbose
	/// 
	/// -- Application trace --------
	/// NAME: Application
	/// VALUE: 0-Off, 1-Error, 2-Error + Info 3-Error + Info + Verbose
	/// 
	/// Developers should create new TraceSwitches for each section of functionality n their
	/// application. This will allow them to turn off the selected parts of their application which
	/// is SO important when you have LOTS logging going On and couldn't figure out the problem.
	/// When this happens don't, widdle in the code with lots of console.writeline statements it's
	/// inviting all sorts of other problems.  Rather create a TraceSwitch an set it to 0 so no logging
	/// occurs, until you need it back.
	/// </summary>
	public static class selmeLorLogger
	{
		/// <summary>
		/// The numeric order is used only to label the level. Filtering is decided by the switch
		/// mapping in IsTrace.
		/// </summary>
		public enum Level : int { Error = 0, Info, Trace }

		/// <summary>
		/// Each switch defaults to "0", which is off, unless the application configuration sets a
		/// level for its name.
		/// </summary>
		static TraceSwitch generalSwitch = new TraceSwitch("General", "General trace", "0");
		static TraceSwitch selmeLorSwitch = new TraceSwitch("selmeLor", "selmeLor trace", "0");
		static TraceSwitch appSwitch = new TraceSwitch("Application", "Application trace", "0");

		public static void Log(Level level, string message, string category)
		{
			// Messages logged without a switch name are filtered by the General switch.
			Log(level, message, category, "General");
		}

		public static void Log(Level level, string message, string category, string traceSwitch)
		{
			if (IsTrace(level, traceSwitch))
			{
				// The intro text is passed as the Trace category, so listeners print it as a
				// prefix to the message.
				Trace.WriteLine(message, FormatIntro(category, level));
			}
		}

		public static void LogTrace(string message, string category)
		{
			Log(Level.Trace, message, category);
		}

		private static string FormatIntro(string category, Level level)
		{
			// The "ff" format gives hundredths of a second, not milliseconds.
			return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ff") + " " + TraceLevelString(level) + " " + category;
		}

		private static bool IsTrace(Level level, string switchName)
		{
			TraceSwitch traceSwitch;
			switch (switchName)
			{
				case "General": traceSwitch = generalSwitch; break;
				case "selmeLor": traceSwitch = selmeLorSwitch; break;
				case "Application": traceSwitch = appSwitch; break;
				// An unknown switch name falls back to the General switch instead of throwing.
				default: traceSwitch = generalSwitch; break;
			}

			switch (level)
			{
				case Level.Error: return traceSwitch.TraceError;
				case Level.Info: return traceSwitch.TraceInfo;
				// Level.Trace needs the switch set to Verbose (3) to be written.
				case Level.Trace: return traceSwitch.TraceVerbose;
				default: return traceSwitch.TraceVerbose;
			}
		}

		private static string TraceLevelString(Level level)
		{
			switch (level)
			{
				case Level.Error: return "[E]";
				case Level.Info: return "[I]";
				case Level.Trace: return "[T]";
				default: return "[T]";
			}
		}

	}
}
