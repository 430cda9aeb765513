using System;
using System.IO;

using log4net.Core;
using log4net.Util;

namespace log4net.Layout.Pattern
{
	/// <summary>
	/// Write the event date using universal time "yyyy-MM-dd HH:mm:ss,fff"
	/// to the output writer.
	/// </summary>
	/// <remarks>
	/// Date pattern converter, uses universal time.
	/// </remarks>
	internal class UtcDatePatternConverter : DatePatternConverter
    {
        /// <summary>
        /// Write the event date using universal time to the output writer.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        /// <param name="loggingEvent">the event being logged</param>
        /// <remarks>
        /// <para>
        /// Write the event date to the output <paramref name="writer"/> using
        /// universal time. The date format is specified by <see cref="DatePatternConverter.Option"/>
        /// of the <see cref="DatePatternConverter"/>.
        /// </para>
        /// <para>
        /// See the <see cref="DatePatternConverter"/> for details on the date pattern syntax.
        /// </para>
        /// </remarks>
        protected override void Convert(TextWriter writer, LoggingEvent loggingEvent) 
		{
			try
			{
				// Uses the event's own timestamp converted to UTC, so the time is when the event
				// was created, not when it was written.
				m_dateFormatter.FormatDate(loggingEvent.TimeStamp.ToUniversalTime(), writer);
			}
			catch(Exception ex)
			{
				// Formatting errors are reported to log4net's internal log and not rethrown, so
				// the rest of the layout is still written.
				LogLog.Error("UtcDatePatternConverter: Error occurred while converting date.", ex);
			}
		}
	}
}
