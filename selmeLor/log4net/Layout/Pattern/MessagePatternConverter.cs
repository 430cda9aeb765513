using System;
using System.IO;
using log4net.Util;
using log4net.Layout.Pattern;
using log4net.Core;

namespace log4net.Layout.Pattern
{
	/// <summary>
	/// Write the event message using the <see cref="LoggingEvent.WriteRenderedMessage"/> method.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Write the event message using the <see cref="LoggingEvent.WriteRenderedMessage"/> method.
	/// </para>
	/// </remarks>
	internal sealed class MessagePatternConverter : PatternLayoutConverter 
	{
		#region Override implementation of PatternLayoutConverter

		/// <summary>
		/// Write the event message to the output
		/// </summary>
		/// <param name="writer">The TextWriter to write the formatted event to</param>
		/// <param name="loggingEvent">The event being logged</param>
		/// <remarks>
		/// <para>
		/// Uses the <see cref="LoggingEvent.WriteRenderedMessage"/>
		/// method to write the output.
		/// </para>
		/// </remarks>
		override protected void Convert(TextWriter writer, LoggingEvent loggingEvent) 
		{
			// The message is rendered straight into the writer, with no intermediate string. The
			// event is assumed to be non-null here.
			loggingEvent.WriteRenderedMessage(writer);
		}

		#endregion Override implementation of PatternLayoutConverter
	}
}
