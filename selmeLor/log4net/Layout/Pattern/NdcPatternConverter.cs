using System;
using System.IO;

using log4net.Core;

namespace log4net.Layout.Pattern
{
	/// <summary>
	/// NDC pattern converter
	/// </summary>
	/// <remarks>
	/// <para>
	/// Writes the NDC to the output
	/// </para>
	/// <para>
	/// Uses the <see cref="LoggingEvent.LookupProperty"/> to get
	/// the <see cref="log4net.ThreadContext.Stacks"/>.
	/// </para> 
	/// </remarks>
	internal sealed class NdcPatternConverter : PatternLayoutConverter
	{
		/// <summary>
		/// Write the NDC to the output
		/// </summary>
		/// <param name="writer">The TextWriter to write the output to</param>
		/// <param name="loggingEvent">The event being logged</param>
		/// <remarks>
		/// <para>
		/// Writes the value of the NDC with key '<c>NDC</c>' from the
		/// event properties.
		/// </para>
		/// </remarks>
		override protected void Convert(TextWriter writer, LoggingEvent loggingEvent)
		{
				// The NDC stack is read as an ordinary event property under the fixed key "NDC".
				// This is the same lookup a property pattern with the option NDC would make.
				WriteObject(writer, loggingEvent.Repository, loggingEvent.LookupProperty("NDC"));
		}
	}
}
