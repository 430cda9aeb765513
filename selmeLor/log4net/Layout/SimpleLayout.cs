using System;
using System.IO;

using log4net.Core;
using log4net.Layout;

namespace log4net.Layout
{
	/// <summary>
	/// A very simple layout
	/// </summary>
	/// <remarks>
	/// <para>
	/// SimpleLayout consists of the level of the log statement, followed by " - " and
	/// then the log message itself. For example,
	/// <code>
	/// DEBUG - Hello world
	/// </code>
	/// </para>
	/// </remarks>
	public class SimpleLayout : LayoutSkeleton
	{
		/// <summary>
		/// Constructs a SimpleLayout
		/// </summary>
		public SimpleLayout()
		{
			// This layout writes only the level and the message, so the appender has to render any
			// exception itself.
			IgnoresException = true;
		}

		/// <summary>
		/// Initialize layout options
		/// </summary>
		/// <remarks>
		/// <para>
		/// This is part of the <see cref="IOptionHandler"/> delayed object
		/// activation scheme. The <see cref="ActivateOptions"/> method must 
		/// be called on this object after the configuration properties have
		/// been set. Until <see cref="ActivateOptions"/> is called this
		/// object is in an undefined state and must not be used. 
		/// </para>
		/// <para>
		/// If any of the configuration properties are modified then 
		/// <see cref="ActivateOptions"/> must be called again.
		/// </para>
		/// </remarks>
		override public void ActivateOptions()
		{
			// nothing to do.
		}

		/// <summary>
		/// Format the logging event as a text string
		/// </summary>
		/// <param name="writer">The output writer.</param>
		/// <param name="loggingEvent">The logging event to format.</param>
		/// <remarks>
		/// <para>
		/// Format the logging event as level - message e.g.:
		/// DEBUG - Test message
		/// </para>
		/// <para>
		/// Outputs the logging message followed by the line terminator.
		/// </para>
		/// </remarks>
		override public void Format(TextWriter writer, LoggingEvent loggingEvent) 
		{
			// A null event is rejected before anything is written, so no partial line reaches the
			// writer.
			if (loggingEvent == null)
			{
				throw new ArgumentNullException("loggingEvent");
			}

			// Render the level
			writer.Write(loggingEvent.Level.DisplayName);

			// The separator sits between level and message, e.g. "DEBUG - Hello world".
			writer.Write(" - ");

			// Render the message itself
			loggingEvent.WriteRenderedMessage(writer);

			// Every event ends with the writer's line terminator, so consecutive events land on
			// separate lines.
			writer.WriteLine();
		}
	}
}
