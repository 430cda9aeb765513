namespace log4net.Appender
{
	using System;
	using System.Diagnostics;

	using log4net.Core;
	using log4net.Layout;

	/// <summary>
	/// Appends log events to the <see cref="System.Diagnostics.Trace"/> system.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The application configuration file can be used to control what listeners 
	/// are actually used. See the MSDN documentation for the 
	/// <see cref="System.Diagnostics.Trace"/> class for details on configuring the
	/// trace system.
	/// </para>
	/// <para>
	/// Events are written using the 
	/// <see cref="System.Diagnostics.Trace.Write(string,string)"/>
	/// method. The event's logger name is passed as the value for the category name.
	/// </para>
	/// </remarks>
	public class TraceAppender : AppenderSkeleton
	{
		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <remarks>
		/// <para>
		/// Default constructor
		/// </para>
		/// </remarks>
		public TraceAppender()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="layout">the layout to use with this appender</param>
		[Obsolete("Instead use the default constructor and set the Layout property")]
		public TraceAppender(ILayout layout) 
		{
			// Set through the property so this path behaves the same as configuring Layout
			// afterwards.
			Layout = layout;
		}

		#endregion // Constructors

		#region Public Properties

		/// <summary>
		/// Immediate flush means that the underlying trace system output
		/// stream will be flushed after each event
		/// </summary>
		/// <remarks>
		/// <para>
		/// Immediate flush means that the underlying trace system output
		/// stream will be flushed after each event, which will cause the
		/// events to be immediately written to the trace system listeners.
		/// </para>
		/// <para>
		/// Note that the trace system has the concept of a per thread auto-flush
		/// property  ( <c>AutoFlush</c> ) which user code can set to <c>true</c>
		/// to turn on flush on write for the thread in question.
		/// </para>
		/// <para>
		/// The default value is <see langword="true" />.
		/// </para>
		/// </remarks>
		public bool ImmediateFlush 
		{
			get { return m_immediateFlush; }
			set { m_immediateFlush = value; }
		}

		#endregion // Public Properties

		#region Override implementation of AppenderSkeleton

		/// <summary>
		/// Write the logging event to the output method of the <c>Trace</c> system
		/// using the <c>Trace.Write</c> method.
		/// </summary>
		/// <param name="loggingEvent">the event to log</param>
		/// <remarks>
		/// <para>
		/// Write the logging event to the output method of the <c>Trace</c> system
		/// using the <c>Trace.Write</c> method.
		/// </para>
		/// <para>
		/// The event will be rendered using the
		/// <see cref="log4net.Appender.AppenderSkeleton.RenderLoggingEvent"/>
		/// method. The event's logger name will be passed as the second parameter
		/// to the <see cref="System.Diagnostics.Trace.Write(string,string)"/> method.
		/// </para>
		/// </remarks>
		protected override void Append(LoggingEvent loggingEvent)
		{
			// The logger name goes in as the trace category, so listeners can tell which logger
			// produced the text.
			System.Diagnostics.Trace.Write(RenderLoggingEvent(loggingEvent), loggingEvent.LoggerName);

			// With the default of true, each event reaches every trace listener at once. Turning
			// it off avoids a flush per event, but text can stay buffered in listeners until they
			// flush.
			if (m_immediateFlush) 
			{
				System.Diagnostics.Trace.Flush();
			}
		}

		/// <summary>
		/// This appender requires a <see cref="Layout"/> to be set.
		/// </summary>
		/// <value><c>true</c></value>
		/// <remarks>
		/// <para>
		/// This appender requires a <see cref="Layout"/> to be set.
		/// </para>
		/// </remarks>
		override protected bool RequiresLayout
		{
			// Returning true tells AppenderSkeleton that this appender cannot render events
			// without a configured layout.
			get { return true; }
		}

		#endregion

		#region Private Instance Fields

		/// <summary>
		/// Immediate flush means that the underlying trace system output
		/// stream will be flushed after each event
		/// </summary>
		private bool m_immediateFlush = true;

		#endregion // Private Instance Fields
	}
}
