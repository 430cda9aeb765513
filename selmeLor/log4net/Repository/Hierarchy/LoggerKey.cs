namespace log4net.Repository.Hierarchy
{
	/// <summary>
	/// Key used to look up loggers by name in the logger hierarchy.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The name is interned so that keys can be compared by reference, and
	/// the hash code is cached.
	/// </para>
	/// <para>
	/// This class is intended for internal log4net implementation use only.
	/// This class is tuned very closely to the requirements of the logger hierarchy.
	/// </para>
	/// </remarks>
	internal sealed class LoggerKey
	{
		private readonly string m_name;
		private readonly int m_hashCache;
		
		internal LoggerKey(string name)
		{
			// Interning makes equal names share one string instance, which is what lets Equals
			// compare names by reference.
			m_name = string.Intern(name);
			// Hashing the argument gives the same code as hashing the interned copy, because equal
			// strings hash alike.
			m_hashCache = name.GetHashCode();
		}

		override public int GetHashCode()
		{
			return m_hashCache;
		}

		override public bool Equals(object obj) 
		{
			if (this == obj) 
			{
				return true;
			} 

			LoggerKey lKey = obj as LoggerKey;

			if (lKey != null && object.ReferenceEquals(m_name, lKey.m_name))
			{
				return true;
			}

			return false;
		}
	}
}
