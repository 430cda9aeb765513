using System.IO;

using log4net.Core;

namespace log4net.Layout.Pattern
{
	/// <summary>
	/// Write the exception text to the output
	/// </summary>
	/// <remarks>
	/// <para>
	/// This pattern is used to output the exception text associated with
	/// the logging event.
	/// </para>
	/// <para>
	/// The optional option parameter is currently ignored.
	/// </para>
	/// </remarks>
	internal sealed class ExceptionPatternConverter : PatternLayoutConverter
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public ExceptionPatternConverter() 
		{
			// Clearing IgnoresException tells the layout that this converter renders the exception
			// itself. The appender then does not add the exception text again after the layout
			// output.
			IgnoresException = false;
		}

		/// <summary>
		/// Write the exception text to the output
		/// </summary>
		/// <param name="writer">The TextWriter to write the output to</param>
		/// <param name="loggingEvent">The event being logged</param>
		/// <remarks>
		/// <para>
		/// If an exception object is stored in the logging event
		/// it will be rendered into the pattern output with a
		/// trailing newline.
		/// </para>
		/// <para>
		/// If there is no exception then nothing will be output
		/// and no trailing newline will be appended.
		/// It is typical to put a newline before the exception
		/// and to have the exception as the last data in the pattern.
		/// </para>
		/// </remarks>
		override protected void Convert(TextWriter writer, LoggingEvent loggingEvent)
		{
			string exceptionStr = loggingEvent.GetExceptionString();
			// Null and empty both mean there is no exception. Writing nothing keeps a pattern that
			// ends with this converter from gaining a stray blank line.
			if (exceptionStr != null && exceptionStr.Length > 0)
			{
				writer.WriteLine(exceptionStr);
			}
		}
	}
}
