using System;

using log4net.Core;
using log4net.Util;

namespace log4net.Filter
{
	/// <summary>
	/// This filter is used to accept events with a specific level.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This filter is used to accept or deny events that match a specific
	/// level. See the appender that owns the filter for the exact meanings 
	/// of accept/deny.
	/// </para>
	/// </remarks>
	public class LevelMatchFilter : FilterSkeleton
	{
		#region Member Variables

		/// <summary>
		/// The level that this filter will match
		/// </summary>
		private Level m_levelToMatch;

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
		public LevelMatchFilter()
		{
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// Gets or sets a flag to indicate whether this filter will allow events to
		/// be logged or not, when the filter matches the events level.
		/// </summary>
		/// <value>
		/// A value of true will Accept a log event when it matches and a value of
		/// false will Deny the log event on matching.
		/// </value>
		/// <remarks>
		/// <para>
		/// A value of true will Accept a log event when it matches and a value of
		/// false will Deny the log event on matching.
		/// </para>
		/// </remarks>
		public bool AcceptOnMatch
		{
			get { return m_acceptOnMatch; }
			set { m_acceptOnMatch = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="Level"/> that this filter should match.
		/// </summary>
		/// <value>
		/// The <see cref="Level"/> that this filter should match.
		/// </value>
		/// <remarks>
		/// <para>
		/// A <see cref="LoggingEvent"/> with a level that matchs this value 
		/// (when compared using <see cref="object.Equals(object)"/>) will 
		/// cause this filter to reply with the result specified by <see cref="AcceptOnMatch"/>.
		/// </para>
		/// </remarks>
		public Level LevelToMatch
		{
			// A null level disables matching, so Decide then always answers Neutral.
			get { return m_levelToMatch; }
			set { m_levelToMatch = value; }
		}

		#endregion // Properties

		#region Implementation of IFilter

		/// <summary>
		/// Check if the event should be logged.
		/// </summary>
		/// <param name="loggingEvent">the event being logged</param>
		/// <returns>
		/// See remarks.
		/// </returns>
		/// <remarks>
		/// Return the result specified by <see cref="AcceptOnMatch"/> 
		/// if the <see cref="LoggingEvent.Level"/> is equal to this value 
		/// (when compared using <see cref="object.Equals(object)"/>). 
		/// If they are not equal then <see cref="FilterDecision.Neutral"/>
		/// is returned.
		/// </remarks>
		/// <seealso cref="IFilter.Decide"/>
		override public FilterDecision Decide(LoggingEvent loggingEvent) 
		{
			// A null event is treated as an error rather than answered with Neutral.
			if (loggingEvent == null) 
			{
				throw new ArgumentNullException("loggingEvent");
			}

			// With no level set this never matches. A match means an exact level, not a threshold:
			// a filter set to WARN does not react to ERROR. Non-matching events get Neutral, which
			// leaves the decision to the next filter in the chain.
			if (m_levelToMatch != null && m_levelToMatch == loggingEvent.Level) 
			{
				// This filter will accept or deny based on the levelToMatch
				return m_acceptOnMatch ? FilterDecision.Accept : FilterDecision.Deny;
			}
			else
			{
				// no match, return neutral
				return FilterDecision.Neutral;
			}
		}

		#endregion // Implementation of IFilter	
	}
}
