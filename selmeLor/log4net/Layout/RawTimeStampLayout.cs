namespace log4net.Layout
{
	using log4net.Core;
	/// <summary>
	/// Exposes <see cref="log4net.Core.LoggingEvent.TimeStamp"/> 
	/// as a <see cref="System.DateTime"/> object.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This allows a raw <see cref="System.DateTime"/> to be logged. 
	/// Configure this layout using <c>&lt;layout type="log4net.Layout.RawTimeStampLayout" /&gt;</c>
	/// </para>
	/// </remarks>
	public class RawTimeStampLayout : IRawLayout
	{
		/// <summary>
		/// Constructs a RawTimeStampLayout
		/// </summary>
		public RawTimeStampLayout()
		{
		}

		/// <summary>
		/// Gets the <see cref="log4net.Core.LoggingEvent.TimeStamp"/> from the event.
		/// </summary>
		/// <param name="loggingEvent">the event to format</param>
		/// <returns>the time the event was logged</returns>
		public virtual object Format(LoggingEvent loggingEvent)
		{
			// Returns the timestamp as a boxed DateTime, not text, so an appender that takes raw
			// values can store it in its own date type.
			return loggingEvent.TimeStamp;
		}
	}
}
