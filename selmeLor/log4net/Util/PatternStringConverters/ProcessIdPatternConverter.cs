using System;
using System.IO;
using System.Diagnostics;

using log4net.Core;

namespace log4net.Util.PatternStringConverters
{
	/// <summary>
	/// Writes the system process ID to the output.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Uses the <see cref="Process.Id" /> value.
	/// </para>
	/// </remarks>
	internal sealed class ProcessIdPatternConverter : PatternConverter
	{
		#region Override implementation of PatternConverter

		/// <summary>
		/// Write the Process ID to the output
		/// </summary>
		/// <param name="writer">the writer to write to</param>
		/// <param name="state">null, state is not set</param>
		/// <remarks>
		/// <para>
		/// Writes the value returned by <see cref="Process.Id" />
		/// </para>
		/// </remarks>
		protected override void Convert(TextWriter writer, object state)
		{
			// Reading process information can be denied when the code lacks permission.
			try 
			{
				writer.Write(Process.GetCurrentProcess().Id);
			}
			catch (System.Security.SecurityException) 
			{
				// If we do not have permission to view the property
				// we will get a security exception, catch it and 
				// output a message

				LogLog.Debug("ProcessIdPatternConverter: Security exception while trying to get current process id. Error Ignored.");

				// The placeholder keeps the layout output intact instead of failing the log call.
				writer.Write(SystemInfo.NotAvailableText);
			}
		}

		#endregion Override implementation of PatternConverter
	}
}
