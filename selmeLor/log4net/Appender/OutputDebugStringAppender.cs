namespace log4net.Appender
{
	using System.Runtime.InteropServices;
	using log4net.Core;
	using log4net.Layout;
	using log4net.Util;

	/// <summary>
	/// Appends log events to native windows common logging infrastructure 
	/// </summary>
	/// <remarks>
	/// <para>
	/// Uses windows API OutputDebugString to send output to the current
	/// debugger, or if no debugger is currently attached, the win32
	/// log subsystem. 
	/// </para>
	/// <para>
	/// When running under MS Visual Studio, the logging appears under 
	/// the Output window.
	/// </para>
	/// </remarks>
	public class OutputDebugStringAppender : AppenderSkeleton
	{
		#region Public Instance Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="OutputDebugStringAppender" /> class.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The instance of the <see cref="OutputDebugStringAppender" /> class is set up to write
		/// to the Windows common logging infrastructure.
		/// </para>
		/// </remarks>
		public OutputDebugStringAppender()
		{
		}
		#endregion // Public Instance Constructors

		#region Protected Instance Methods

		/// <summary>
		/// Writes a logging event to the output handler.
		/// </summary>
		/// <param name="loggingEvent">the event to log</param>
		/// <remarks>
		/// <para>
		/// Writes the event using the OutputDebugString function.
		/// </para>
		/// </remarks>
		protected override void Append(LoggingEvent loggingEvent) 	
		{
			// RenderLoggingEvent formats the event through the layout set on this appender, which
			// is why RequiresLayout returns true.
			OutputDebugString(RenderLoggingEvent(loggingEvent));	
		} 
		#endregion Protected Instance Methods

		#region Interop

		/// <summary>
		/// No CharSet is given, so the string is marshalled with the default ANSI conversion and
		/// the ANSI form of the function is called.
		/// </summary>
		[DllImport("Kernel32.dll")]
		protected extern static void OutputDebugString(string message);
		#endregion // Interop
		#region Override implementation of AppenderSkeleton
		/// <summary>
		/// This appender requires a <see cref="log4net.Layout.ILayout"/> to be set.
		/// </summary>
		/// <value><c>true</c></value>
		/// <remarks>
		/// <para>
		/// This appender requires a <see cref="log4net.Layout.ILayout"/> to be set.
		/// </para>
		/// </remarks>
		override protected bool RequiresLayout
		{
			// Returning true tells the base class that a layout must be configured before events
			// are appended.
			get { return true; }
		}
		#endregion // Override implementation of AppenderSkeleton
	}
}
