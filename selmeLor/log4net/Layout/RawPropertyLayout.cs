using log4net.Core;

namespace log4net.Layout
{
	/// <summary>
	/// Allows the value of a property to be extracted from the logging event.
	/// </summary>
	public class RawPropertyLayout : IRawLayout
	{
	    /// <summary>
	    /// Null until Key is set. Format passes it straight to LookupProperty, which returns null
	    /// when the event has no property with that name.
	    /// </summary>
	    private string m_key;

        /// <summary>
        /// Constructs a RawPropertyLayout.
        /// </summary>
		public RawPropertyLayout()
		{
		}
        /// <summary>
        /// Name of the property to lookup.
        /// </summary>
		public string Key 
		{ 
			get { return m_key; } 
			set { m_key = value; } 
		}
        /// <summary>
        /// Lookup the property for <paramref name="loggingEvent"/>
        /// </summary>
        /// <param name="loggingEvent">Event on which to do the lookup</param>
        /// <returns>Returns property value as raw.</returns>
        public virtual object Format(LoggingEvent loggingEvent) 
		{
			return loggingEvent.LookupProperty(m_key);
		}
	}
}
