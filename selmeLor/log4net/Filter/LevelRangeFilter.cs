using System;

using log4net.Core;

namespace log4net.Filter
{
	/// <summary>
	/// This filter accepts a range of logging levels.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This filter accepts logging events that match a range of logging levels.
	/// The <see cref="LevelRangeFilter.LevelMax"/> and <see cref="LevelRangeFilter.LevelMin"/>
	/// properties are used to define the range.
	/// </para>
	/// </remarks>
	public class LevelRangeFilter : FilterSkeleton
	{
		#region Member Variables

		/// <summary>
		/// A null bound means no limit on that side; with both null, every non-null event counts as
		/// a match.
		/// </summary>
		private Level m_levelMin;
		private Level m_levelMax;
		/// <summary>
		/// Defaults to true, so a matching event is accepted unless this is turned off.
		/// </summary>
		private bool m_acceptOnMatch = true;

		#endregion

		#region Constructor
 
		/// <summary>
		/// Default Constructor.
		/// </summary>
		public LevelRangeFilter()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// The <see cref="AcceptOnMatch"/> property is a flag
		/// that determines the behavior when a matching <see cref="LoggingEvent"/>
		/// is found.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If the <see cref="AcceptOnMatch"/> property is set to true (the default setting), 
		/// then matching LoggingEvents will be accepted by this filter.
		/// </para>
		/// <para>
		/// If the <see cref="AcceptOnMatch"/> property is set to false, 
		/// then matching LoggingEvents will be passed on as neutral by this filter.
		/// </para>
		/// </remarks>
		public bool AcceptOnMatch
		{
			get { return m_acceptOnMatch; }
			set { m_acceptOnMatch = value; }
		}

		/// <summary>
		/// Set the minimum matching Level.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The minimum level to match for this filter to accept the LoggingEvent.
		/// If a minimum level is specified and the LoggingEvent is less than the 
		/// minimum level then this filter will reject the LoggingEvent. The minimum
		/// match is inclusive (i.e. a LoggingEvent with a level equal to the minimum
		/// will be accepted).
		/// If no minimum value is set, then this filter will ignore the Level
		/// of the LoggingEvent.
		/// </para>
		/// </remarks>
		public Level LevelMin
		{
			get { return m_levelMin; }
			set { m_levelMin = value; }
		}

		/// <summary>
		/// Set the maximum matching Level.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The maximum level to match for this filter to accept the LoggingEvent.
		/// If a maximum level is specified and the LoggingEvent is greater than the 
		/// maximum level then this filter will reject the LoggingEvent. The maximum
		/// match is inclusive (i.e. a LoggingEvent with a level equal to the maximum
		/// will be accepted).
		/// If no maximum value is set, then this filter will ignore the Level
		/// of the LoggingEvent.
		/// </para>
		/// </remarks>
		public Level LevelMax
		{
			get { return m_levelMax; }
			set { m_levelMax = value; }
		}

		#endregion

		#region Override	

		/// <summary>
		/// Check if the event should be logged.
		/// </summary>
		/// <param name="loggingEvent">the LoggingEvent to filter</param>
		/// <returns>see remarks</returns>
		/// <remarks>
		/// <para>
		/// If the <see cref="LoggingEvent"/> has a <see cref="Level"/> less than
		/// <see cref="LevelMin"/> or greater than <see cref="LevelMax"/> this method
		/// returns <see cref="FilterDecision.Deny"/>
		/// </para>
		/// <para>
		/// If the <see cref="Level"/> of the <see cref="LoggingEvent"/> matches
		/// this filter then the behavior is determined by the
		/// <see cref="AcceptOnMatch"/> property. If the <see cref="AcceptOnMatch"/>
		/// property is set to <c>true</c> then <see cref="FilterDecision.Accept"/>
		/// is returned, otherwise <see cref="FilterDecision.Neutral"/> is returned.
		/// </para>
		/// </remarks>
		public override FilterDecision Decide(LoggingEvent loggingEvent)
		{
			// A null event is an error here, not a Deny.
			if(loggingEvent == null)
			{
				throw new ArgumentNullException("loggingEvent");
			}

			if (m_levelMin != null) 
			{
				// The minimum is inclusive; only levels strictly below it are denied.
				if (loggingEvent.Level < m_levelMin)
				{
					// Level of event is less than minimum
					return FilterDecision.Deny;
				}
			}

			if (m_levelMax != null) 
			{
				// With LevelMin INFO and LevelMax ERROR, DEBUG and FATAL are denied while INFO,
				// WARN and ERROR match. If LevelMin is above LevelMax, every event is denied.
				if (loggingEvent.Level > m_levelMax)
				{
					// Level of event is greater than maximum
					// Note that equal to is OK
					return FilterDecision.Deny;
				}
			}

			// Out-of-range events are denied whatever AcceptOnMatch says; this flag only decides
			// between Accept and Neutral for matches, and Neutral leaves the decision to the next
			// filter in the chain.
			if (m_acceptOnMatch)
			{
				// this filter set up to bail out on a match
				return FilterDecision.Accept;
			}
			else
			{
				// does not cause a DENY by default
				return FilterDecision.Neutral;
			}
		}
		#endregion
	}
}
