namespace log4net.Layout.Pattern
{
	using log4net.Core;
	/// <summary>
	/// Write the event level to the output
	/// </summary>
	/// <remarks>
	/// <para>
	/// Writes the event level using <see cref="log4net.Core.LoggingEvent.Level"/>.
	/// </para>
	/// </remarks>
	internal sealed class LevelPatternConverter : PatternLayoutConverter 
	{
		/// <summary>
		/// Write the event level to the output
		/// </summary>
		/// <param name="writer">That writer to write the message to</param>
		/// <param name="loggingEvent">the event to render</param>
		/// <remarks>
		/// <para>
		/// Writes the event level using <see cref="log4net.Core.LoggingEvent.Level"/>.
		/// </para>
		/// </remarks>
		override protected void Convert(System.IO.TextWriter writer, LoggingEvent loggingEvent) 
		{
			// Writes the level's display name rather than its numeric value, so the output follows
			// the name the Level was created with.
			writer.Write(loggingEvent.Level.DisplayName);
		}
	}
}
