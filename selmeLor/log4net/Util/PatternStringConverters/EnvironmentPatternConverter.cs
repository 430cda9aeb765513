using System;
using System.IO;

namespace log4net.Util.PatternStringConverters
{
	/// <summary>
	/// Write an environment variable to the output.
	/// </summary>
	/// <remarks>
	/// <para>
	/// A pattern converter that uses the value of a environment variable.
	/// The value of the <see cref="PatternConverter.Option"/> determines
	/// which environment variable to convert.
	/// </para>
	/// </remarks>
	internal sealed class EnvironmentPatternConverter : PatternConverter
	{
		#region Override implementation of PatternConverter

		/// <summary>
		/// Write the property value to the output
		/// </summary>
		/// <param name="writer"><see cref="TextWriter"/> that will receive the formatted result.</param>
		/// <param name="state">State object that contains the <see cref="LoggingEvent"/> being logged.</param>
		/// <remarks>
		/// <para>
		/// Writes out the value of a environment variable.
		/// </para>
		/// <para>
		/// If the <see cref="PatternConverter.Option"/> is set to the name of an 
		/// environment variable then the value of that variable is written. 
		/// </para>
		/// </remarks>
		protected override void Convert(TextWriter writer, object state)
		{
			// Failures are logged through LogLog and swallowed, so a logging call never throws.
			// The SecurityException handler must come before the general one, since C# rejects a
			// catch made unreachable by an earlier, broader one.
			try
			{
				// Nothing is written when Option is empty or the variable is unset or empty.
				if (Option != null && Option.Length > 0)
				{
					string var = Environment.GetEnvironmentVariable(Option);
					if (var != null && var.Length > 0)
					{
						writer.Write(var);
					}
				}
			}
			catch(System.Security.SecurityException secEx)
			{
				// This security exception will occur if the caller does not have 
				// some undefined set of SecurityPermission flags.
				LogLog.Debug("EnvironmentPatternConverter: Security exception while trying to expand environment variables. Error Ignored. No Expansion.", secEx);
			}
			catch(Exception ex)
			{
				LogLog.Error("EnvironmentPatternConverter: Error occurred while converting environment variable.", ex);
			}
		}

		#endregion Override implementation of PatternConverter
	}
}
