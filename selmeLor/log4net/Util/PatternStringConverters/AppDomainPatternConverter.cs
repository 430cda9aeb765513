using System;
using System.IO;

namespace log4net.Util.PatternStringConverters
{
	/// <summary>
	/// Write the event AppDomain friendly name to the output
	/// </summary>
	/// <remarks>
	/// <para>
	/// Write the event AppDomain friendly name to the output.
	/// </para>
	/// </remarks>
	internal sealed class AppDomainPatternConverter : PatternConverter 
	{
		#region Override implementation of PatternConverter

		/// <summary>
		/// Write the event appdomain friendly name to the output
		/// </summary>
		/// <param name="writer">The TextWriter to write the formatted event to</param>
		/// <param name="state">null, state is not set</param>
		/// <remarks>
		/// <para>
		/// Writes the <see cref="SystemInfo.ApplicationFriendlyName"/>
		/// to the output writer.
		/// </para>
		/// </remarks>
		override protected void Convert(TextWriter writer, object state) 
		{
			// There is no event here, and state is ignored. This writes the application's friendly
			// name as SystemInfo reports it.
			writer.Write(SystemInfo.ApplicationFriendlyName);
		}

		#endregion Override implementation of PatternConverter
	}
}
