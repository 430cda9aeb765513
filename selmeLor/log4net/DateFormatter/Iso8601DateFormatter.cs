using System;
using System.Text;

namespace log4net.DateFormatter
{
	/// <summary>
	/// Render a <see cref="DateTime"/> in <see href="http://en.wikipedia.org/wiki/ISO_8601" >ISO8601 date</see> format.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Renders a <see cref="DateTime"/> in <see href="http://en.wikipedia.org/wiki/ISO_8601" >ISO8601 date</see> format.
	/// </para>
	/// </remarks>
	public class Iso8601DateFormatter : AbsoluteTimeDateFormatter 
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Initialize a new instance of the <see cref="Iso8601DateFormatter" /> class.
		/// </para>
		/// </remarks>
		public Iso8601DateFormatter()
        {
		}

		/// <summary>
		/// Formats the specified date as <c>"yyyy-MM-dd HH:mm:ss"</c>.
		/// </summary>
		/// <param name="dateToFormat">The date to convert to a string.</param>
		/// <param name="buffer">The string builder to write to.</param>
		/// <remarks>
		/// <para>
		/// Uses the date format string <c>"yyyy-MM-dd HH:mm:ss"</c> to format the
		/// specified date.
		/// </para>
		/// </remarks>
		protected override void FormatDateWithoutMillis(DateTime dateToFormat, StringBuilder buffer)
		{
			// ISO8601 date
			buffer.Append(dateToFormat.Year);
			// The year is not padded, so a year below 1000 prints fewer than four digits.
			buffer.Append('-');

			int month = dateToFormat.Month;
			// Pads to two digits; for example, month 3 becomes "03".
			if (month < 10) { buffer.Append('0'); }
			buffer.Append(month);

			buffer.Append('-');
				
			int day = dateToFormat.Day;
			if (day < 10) { buffer.Append('0'); }
			buffer.Append(day);

			// A space, not 'T', separates the date from the time, and the base class then appends
			// the time.
			buffer.Append(' ');

			// call base class to add time
			base.FormatDateWithoutMillis(dateToFormat, buffer);
		}
	}
}
