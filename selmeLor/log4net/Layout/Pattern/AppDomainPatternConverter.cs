using System;
using System.IO;
using log4net.Util;
using log4net.Layout.Pattern;
using log4net.Core;

namespace log4net.Layout.Pattern
{
	/// <summary>
	/// Write the event AppDomain friendly name to the output
	/// </summary>
	/// <remarks>
	/// <para>
	/// Write the event AppDomain friendly name to the output
	/// </para>
	/// </remarks>
	internal sealed class AppDomainPatternConverter : PatternLayoutConverter 
	{
		#region Override implementation of PatternLayoutConverter

		/// <summary>
		/// Write the event appdomain friendly name to the output
		/// </summary>
		/// <param name="writer">The TextWriter to write the formatted event to</param>
		/// <param name="loggingEvent">The event being logged</param>
		/// <remarks>
		/// <para>
		/// Writes the <see cref="LoggingEvent.Domain"/> to the output writer.
		/// </para>
		/// </remarks>
		override protected void Convert(TextWriter writer, LoggingEvent loggingEvent) 
		{
			// Writes the domain name stored with the event, not one looked up at format time, so
			// it can differ from the domain doing the formatting.
			writer.Write(loggingEvent.Domain);
		}

		#endregion Override implementation of PatternLayoutConverter
	}
}
