using System;

namespace AMS.Profile
{
	/// <summary>
	/// Provides data for events that are fired when changing values in a profile during read and write operations.
	/// </summary>
	public class ProfileChangedArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the ProfileChangedArgs class.
		/// </summary>
		/// <param name="changeType">Determines whether the value gets read or written.</param>
		/// <param name="section">Section to read or write.</param>
		/// <param name="entry">Entry in section to read or write.</param>
		/// <param name="value">Default value if reading or new value if writing</param>
		public ProfileChangedArgs(ProfileChangeType changeType, string section, string entry, object value)
		{
			// All fields are read-only after construction.
			m_changeType = changeType;
			m_section = section;
			m_entry = entry;
			m_value = value;
		}

		readonly private ProfileChangeType m_changeType;

		/// <summary>
		/// Determines whether the value gets read or written.
		/// </summary>
		public ProfileChangeType ChangeType
		{
			get { return m_changeType; }
		}

		readonly private string m_section;

		/// <summary>
		/// Section to read or write.
		/// </summary>
		public string Section
		{
			get { return m_section; }
		}

		readonly private string m_entry;

		/// <summary>
		/// Entry in section to read or write.
		/// </summary>
		public string Entry
		{
			get { return m_entry; }
		}

		/// <summary>
		/// Holds the default value when reading and the new value when writing, as ChangeType says.
		/// </summary>
		readonly private object m_value;

		/// <summary>
		/// Default value if reading or new value if writing
		/// </summary>
		public object Value
		{
			get { return m_value; }
		}
	}

	/// <summary>
	/// Provides data for events that are fired when changing values in a profile during read and write operations.
	/// </summary>
	public class ProfileChangingArgs : ProfileChangedArgs
	{
		/// <summary>
		/// Initializes a new instance of the ProfileChangingArgs class.
		/// </summary>
		/// <param name="changeType">Determines whether the value gets read or written.</param>
		/// <param name="section">Section to read or write.</param>
		/// <param name="entry">Entry in section to read or write.</param>
		/// <param name="value">Default value if reading or new value if writing</param>
		public ProfileChangingArgs(ProfileChangeType changeType, string section, string entry, object value)
			: base(changeType, section, entry, value)
		{
		}


		/// <summary>
		/// Starts false. A handler sets it to true to stop the read or write.
		/// </summary>
		private bool m_cancel;

		/// <summary>
		/// Cancels further reading or writing of the value in a profile.
		/// </summary>
		public bool Cancel
		{
			get { return m_cancel; }
			set { m_cancel = value; }
		}
	}
}
