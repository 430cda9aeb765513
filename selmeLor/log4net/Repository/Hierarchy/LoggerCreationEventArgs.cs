using System;

namespace log4net.Repository.Hierarchy
{
	/// <summary>
	/// Provides data for the <see cref="Hierarchy.LoggerCreatedEvent"/>
	/// event.
	/// </summary>
	/// <remarks>
	/// <para>
	/// A <see cref="Hierarchy.LoggerCreationEvent"/> event is raised each time
	/// a <see cref="Logger"/> is created.
	/// </para>
	/// </remarks>
	public class LoggerCreationEventArgs : EventArgs
	{
                private Logger m_log;
#region Constructors

  		/// <summary>
		/// Constructs a new instance of the <see cref="LoggerCreationEventArgs"/>
		/// class with the specified <see cref="Logger"/> instance.
		/// </summary>
		/// <param name="log"><see cref="Logger"/> instance to use as the value of the
		/// emited event arg.</param>
		/// <remarks>
		/// <para>
		/// Constructs a new isntance of the <see cref="LoggerCreationEventArgs"/>
		/// class with the specified <see cref="Logger"/> instance.
		/// </para>
		/// </remarks>
		public LoggerCreationEventArgs(Logger log) 
		{
			// The logger is stored as given, and null is not rejected.
			m_log=log;
		}

		#endregion Public Instance Constructors

		#region Public Instance Properties

		/// <summary>
		/// The <see cref="Logger"/> instance emited as the event argument.
		/// </summary>
		/// <value>
		/// A <see cref="Logger"/> instance.
		/// </value>
		/// <remarks>
		/// <para>
		/// The <see cref="Logger"/> instance emited as the event argument.
		/// </para>
		/// </remarks>
		public Logger Logger 
		{
			get {
				// This returns the same Logger instance that was passed to the constructor, not a
				// copy.
				return m_log;
      }
    }

		#endregion Public Instance Properties
	}
}
