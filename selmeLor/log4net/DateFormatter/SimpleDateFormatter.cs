using System;
using System.IO;
using System.Globalization;

namespace log4net.DateFormatter
{
	/// <summary>
	/// Formats a <see cref="DateTime"/> using a <see cref="DateTime.ToString(string, IFormatProvider)"/> format string.
	/// </summary>
	/// <remarks>
	/// <para>
	/// All the date formatters use an instance of this <see cref="IDateFormatter"/> strategy to
	/// render a date to a text writer. This class formats the date using the
    /// <see cref="DateTime.ToString(string, IFormatProvider)"/> function.
	/// </para>
	/// </remarks>
	public class SimpleDateFormatter : IDateFormatter
	{
		/// <summary>
		/// Kept exactly as given. A null or empty format goes straight to ToString, which then uses
		/// the general format of the invariant culture.
		/// </summary>
		private readonly string m_formatString;

		/// <summary>
		/// Initializes the formatter using the specified format.
		/// </summary>
		/// <param name="format">
        /// A format string accepted by the <see cref="DateTime.ToString(string, IFormatProvider)"/> method.
		/// If the format string is <c>null</c> or empty string then the default
        /// format for the <see cref="CultureInfo.InvariantCulture"/> is used.
		/// </param>
		/// <remarks>
		/// <para>
        /// Uses the <see cref="CultureInfo.InvariantCulture"/> as the <see cref="IFormatProvider"/>
        /// when calling <see cref="DateTime.ToString(string, IFormatProvider)"/>.
		/// </para>
		/// </remarks>
		public SimpleDateFormatter(string format) 
		{
			m_formatString = format;
		}

		#region Implementation of IDateFormatter

		/// <summary>
		/// Formats the specified date as a string.
		/// </summary>
		/// <param name="dateToFormat">The date to format.</param>
		/// <param name="writer">The writer to write to.</param>
		public virtual void FormatDate(DateTime dateToFormat, TextWriter writer) 
		{
            // Invariant format info keeps the text the same whatever the thread culture is. Month
            // names, digits and separators do not change from one machine to another.
            writer.Write(dateToFormat.ToString(m_formatString, DateTimeFormatInfo.InvariantInfo));
		}

		#endregion
	}
}
