using System;

using log4net.Core;
using log4net.Util;

namespace log4net.Filter
{
	/// <summary>
	/// This filter will filter events based on logger name.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The filter will attempt to match the logger name of each event
	/// against the <see cref="LoggerToMatch"/> specified on the filter.
	/// If the event's logger starts with the <see cref="LoggerToMatch"/>
	/// text the filter will match the event.
	/// </para>
	/// <para>
	/// If <see cref="P:AcceptOnMatch"/> is <c>true</c> (the default)
	/// then events matching this filter will be delivered to the appenders.
	/// If <see cref="P:AcceptOnMatch"/> is <c>false</c> then events matching
	/// this filter will be dropped.
	/// </para>
	/// </remarks>
	public class LoggerMatchFilter : FilterSkeleton
	{
		#region Member Variables

		/// <summary>
		/// The logger name that will be matched.
		/// </summary>
		private string m_loggerToMatch;

		/// <summary>
		/// Flag to indicate the behavior when a matching log level is encountered.
		/// </summary>
		/// <remarks>
		/// A value of true will Accept a log event when it matches and a value of
		/// false will Deny the log event on matching.
		/// </remarks>
		private bool m_acceptOnMatch = true;

		#endregion // Member Variables

		#region Constructor
		
		/// <summary>
		/// Default constructor
		/// </summary>
		public LoggerMatchFilter()
		{
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// Gets or sets a flag to indicate whether this filter will allow events to
		/// be logged or not, when the filter matches the events logger.
		/// </summary>
		/// <value>
		/// A value of true will Accept a log event when it matches and a value of
		/// false will Deny the log event on matching.
		/// </value>
		/// <remarks>
		/// <para>
		/// A value of <c>true</c> will <see cref="FilterDecision.Accept"/> a log 
		/// event when the filter triggers and a value of <c>false</c> will 
		/// <see cref="FilterDecision.Deny"/> the log event on matching.
		/// </para>
		/// </remarks>
		public bool AcceptOnMatch
		{
			// True means a matching event is accepted and false means it is denied. Non-matching
			// events get Neutral either way.
			get { return m_acceptOnMatch; }
			set { m_acceptOnMatch = value; }
		}

		/// <summary>
		/// Gets or sets the substring that the logger name must start with.
		/// </summary>
		/// <value>
		/// The substring that the logger name must start with.
		/// </value>
		/// <remarks>
		/// <para>
		/// The <see cref="LoggingEvent.LoggerName">Logger Name</see> specified in the <see cref="LoggingEvent"/>
		/// will be matched against this string value.
		/// If the logger name starts with the associated string then the filter will match
		/// the event.
		/// </para>
		/// </remarks>
		public string LoggerToMatch
		{
			get { return m_loggerToMatch; }
			// Null or empty disables matching.
			set { m_loggerToMatch = value; }
		}

		#endregion // Properties

		#region Implementation of IFilter

		/// <summary>
		/// Test if the filter matches the event.
		/// </summary>
		/// <param name="loggingEvent">the event to check</param>
		/// <returns>see remarks</returns>
		/// <remarks>
		/// <para>
		/// If the <see cref="LoggerToMatch"/> fully, or partially,
		/// matches the logger name of the event then a match occurs.
		/// </para>
		/// <para>
		/// If the <see cref="P:AcceptOnMatch"/> is <c>true</c> then the <see cref="FilterDecision.Accept"/>
		/// value is returned, otherwise the <see cref="FilterDecision.Deny"/> value is returned.
		/// </para>
		/// </remarks>
		/// <seealso cref="T:log4net.Filter.IFilter"/>
		override public FilterDecision Decide(LoggingEvent loggingEvent) 
		{
			if (loggingEvent == null) 
			{
				throw new ArgumentNullException("loggingEvent");
			}

			// A null or empty LoggerToMatch never matches, so every event gets Neutral.
			if (m_loggerToMatch != null) 
			{
				if (m_loggerToMatch.Length > 0)
				{
					// This is a plain prefix test, not one on dot boundaries. For example, "App"
					// matches "App.Net" and also "Application".
					if (loggingEvent.LoggerName.StartsWith(m_loggerToMatch)) 
					{
						// Found match
						return(m_acceptOnMatch ? FilterDecision.Accept : FilterDecision.Deny);
					}
				}
			}

			// Non-matching events are passed on as Neutral for later filters to decide. This
			// filter never denies an event that does not match.
			return FilterDecision.Neutral;
		}

		#endregion // Implementation of IFilter
	}
}
