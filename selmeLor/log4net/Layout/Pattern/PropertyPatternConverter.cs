using System;
using log4net.Core;
using log4net.Util;
using System.IO;
using log4net.Layout.Pattern;

namespace log4net.Layout.Pattern
{
	/// <summary>
	/// Property pattern converter
	/// </summary>
	/// <remarks>
	/// <para>
	/// Write an event property to the output.
	/// </para>
	/// <para>
	/// If this pattern converter is not located after an IPropertyPatternConverter
	/// then only string properties will ge written. If the IPropertyPatternConverter
	/// option is used then non-string properties can also be printed.
	/// </para>
	/// </remarks>
	internal sealed class PropertyPatternConverter : PatternLayoutConverter
	{
		/// <summary>
		/// Write the property to the output
		/// </summary>
		/// <param name="writer">The TextWriter to write the output to</param>
		/// <param name="loggingEvent">The event being logged</param>
		/// <remarks>
		/// <para>
		/// Writes out the value of a named property. The property name
		/// should be set in the <see cref="PatternConverter.Option"/>
		/// property.
		/// </para>
		/// <para>
		/// If the <see cref="PatternConverter.Option"/> is set to <c>null</c>
		/// then all the properties are written as key value pairs.
		/// </para>
		/// </remarks>
		override protected void Convert(TextWriter writer, LoggingEvent loggingEvent)
		{
			// Option is null when the pattern gives no key, and then every event property is
			// written as key/value pairs instead of one value.
			if (Option != null)
			{
				// Write the value for the specified key
				WriteObject(writer, loggingEvent.Repository, loggingEvent.LookupProperty(Option));
			}
			else
			{
				// Write all the key value pairs
				WriteDictionary(writer, loggingEvent.Repository, loggingEvent.GetProperties());
			}
		}
	}
}
