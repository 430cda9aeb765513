namespace log4net.Layout
{
	using System.IO;
	using System.Globalization;

	using log4net.Core;

	/// <summary>
	/// Adapts any <see cref="ILayout"/> to a <see cref="IRawLayout"/>
	/// </summary>
	/// <remarks>
	/// <para>
	/// Where an <see cref="log4net.Appender.IAppender"/> has been configured with a <see cref="ILayout"/>, that is,
	/// it implements the <see cref="log4net.Appender.IAppender.Layout"/> property, there are some 
	/// <see cref="log4net.Appender.IAppender"/> that can take advantage of a <see cref="log4net.Layout.ILayout"/> 
	/// rather than just a <see cref="log4net.Layout.IRawLayout"/>. 
	/// </para>
	/// <para>
	/// This adapter supports the conversion of a <see cref="ILayout"/> to 
	/// a <see cref="IRawLayout"/>.
	/// </para>
	/// </remarks>
	public class Layout2RawLayoutAdapter : IRawLayout
	{
		#region Member Variables
		
		/// <summary>
		/// The layout to adapt
		/// </summary>
		private ILayout m_layout;

		#endregion // Member Variables

		#region Constructors

		/// <summary>
		/// Construct a new adapter
		/// </summary>
		/// <param name="layout">the layout to adapt</param>
		public Layout2RawLayoutAdapter(ILayout layout)
		{
			// Kept by reference, so later changes to the wrapped layout affect every Format call.
			m_layout = layout;
		}

		#endregion // Constructors

		#region IRawLayout Members

		/// <summary>
		/// Format the logging event as an object.
		/// </summary>
		/// <param name="loggingEvent">the event to format</param>
		/// <returns>returns the formatted event</returns>
		/// <remarks>
		/// <para>
		/// Format the logging event as an object.
		/// </para>
		/// <para>
		/// Uses the <see cref="ILayout.Format"/> method to 
		/// generate the text for the event and return that as the result.
		/// </para>
		/// </remarks>
		virtual public object Format(LoggingEvent loggingEvent)
		{
			// A fresh writer per call shares no text between events. The invariant culture stops
			// the writer's own formatting from following the thread culture.
			StringWriter writer = new StringWriter(CultureInfo.InvariantCulture);
			m_layout.Format(writer, loggingEvent);
			// Always a string, so raw-layout consumers get exactly the text the wrapped layout
			// produced.
			return writer.ToString();
		}

		#endregion
	}
}
