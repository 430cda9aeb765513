using System;
using System.IO;

namespace log4net.Util.PatternStringConverters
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
        /// <param name="state">null, state is not set</param>
        /// <remarks>
        /// <para>
        /// Write the current date to the output <paramref name="writer"/> using
        /// universal time. The date format is specified by <see cref="DatePatternConverter.Option"/>
        /// of the <see cref="DatePatternConverter"/>.
        /// </para>
        /// <para>
        /// See the <see cref="DatePatternConverter"/> for details on the date pattern syntax.
        /// </para>
        /// </remarks>
        protected override void Convert(TextWriter writer, object state)
		{
			try
			{
				// Uses the current time because this converter receives no logging event. The
				// value is the moment of writing, not of any event.
				m_dateFormatter.FormatDate(DateTime.UtcNow, writer);
			}
			catch(Exception ex)
			{
				// Errors go to log4net's internal log rather than to the caller, and the date is
				// then left out of the output.
				LogLog.Error("UtcDatePatternConverter: Error occurred while converting date.", ex);
			}
		}
	}
}
