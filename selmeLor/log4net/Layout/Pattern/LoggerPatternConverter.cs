namespace log4net.Layout.Pattern
{
	using System;
	using log4net.Core;

	/// <summary>
	/// Write the logger name to the output
	/// </summary>
	/// <remarks>
	/// <para>
	/// Note that the class name pattern converter writes the actual <see cref="System.Type.FullName"/>
	/// of the logger that was used. This class can only write the precise logger name.
	/// For example given <c>log4net.Repository.Hierarchy.Logger</c> class and
	/// the logger name <c>"log4net.Repository.Hierarchy"</c> the <see cref="NameConverter"/> will write 
	/// <c>"log4net.Repository.Hierarchy"</c> and the <see cref="TypeNameConverter"/> will 
	/// write <c>"log4net.Repository.Hierarchy.Logger"</c>.
	/// </para>
	/// </remarks>
	internal sealed class LoggerPatternConverter : NamedPatternConverter 
	{
		/// <summary>
		/// Override the default conversion to return the logger name
		/// </summary>
		/// <param name="loggingEvent">the event being logged</param>
		/// <returns>the logger name</returns>
		protected override string GetFullyQualifiedName(LoggingEvent loggingEvent) 
		{
			// Returns the name the logger was created with, not its type name, so two loggers of
			// the same class still print differently.
			return loggingEvent.LoggerName;
		}
	}
}
