using System;
using System.IO;
using log4net.Util;
using log4net.Layout.Pattern;
using log4net.Core;

namespace log4net.Layout.Pattern
{
	/// <summary>
	/// Write the event line number using the location information.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Write the event line number using the location information.
	/// </para>
	/// <para>
	/// <b>This is a very slow operation.</b> Each event which has this converter
	/// in its pattern will generate a new <see cref="LocationInfo"/> object and
	/// will use the <see cref="LocationInfo.FullInfo"/> property to get the line number.
	/// </para>
	/// </remarks>
	internal sealed class LineLocationPatternConverter : PatternLayoutConverter 
	{
		#region Override implementation of PatternLayoutConverter

		/// <summary>
		/// Write the event line number to the output
		/// </summary>
		/// <param name="writer">The TextWriter to write the formatted event to</param>
		/// <param name="loggingEvent">The event being logged</param>
		/// <remarks>
		/// <para>
		/// Writes the line number from the event <see cref="LoggingEvent.LocationInformation"/>.
		/// </para>
		/// </remarks>
		override protected void Convert(TextWriter writer, LoggingEvent loggingEvent) 
		{
			// Each call reads the event's location information, which captures the call site and
			// is costly. Keep this converter out of patterns used on busy logging paths.
			writer.Write(loggingEvent.LocationInformation.LineNumber);
		}

		#endregion Override implementation of PatternLayoutConverter
	}
}
