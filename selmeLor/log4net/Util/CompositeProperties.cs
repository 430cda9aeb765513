namespace log4net.Util {
	using System;
	using System.Collections;

	/// <summary>
	/// Combines multiple nested properties into a flattened set of properties
	/// </summary>
	/// <remarks>
	/// This class implements an ordered list of PropertiesDictionary objects. However 
	/// the indexer does not perform a simple single key lookup
	/// but instead walks down the list looking for the key.
	/// </remarks>
	public sealed class CompositeProperties {
		private PropertiesDictionary m_flattened = null;
		private ArrayList m_nestedProperties = new ArrayList();

		/// <summary>
		/// Constructor
		/// </summary>
		/// <remarks>
		/// Initialize a new instance of the <see cref="CompositeProperties"/> class
		/// </remarks>
		internal CompositeProperties() 
		{
		}

		/// <summary>
		/// Lookup the property for the specified <paramref name="key"/>
		/// </summary>
		/// <param name="key">the key to lookup in</param>
		/// <returns>
		/// the property value for the 
		/// specified <paramref name="key"/> or 
		/// <c>null</c> if no value could be found
		/// </returns>
		/// <remarks>
		/// <para>
		/// This composite properties instance is composed of a number
		/// of nested properties instances. This method will search the
		/// nested properties instances in the order specified for a value
		/// with the given <paramref name="key"/>.
		/// </para>
		/// <para>
		/// As soon as a nested properties instance contains the <paramref name="key"/>
		/// the value for that entry is returned. No further properties instances are searched.
		/// </para>
		/// </remarks>
		public object this[string key]
		{
			get
			{
				// Once Flatten has run, lookups use the cached flat set. Add clears that cache, so
				// it never reflects fewer dictionaries than were added.
				if (m_flattened != null)
				{
					return m_flattened[key];
				}
				else
				{
					// Searched in insertion order, so the first dictionary holding the key wins. A
					// key stored with a null value still ends the search.
					foreach(ReadOnlyPropertiesDictionary nestedProperties in m_nestedProperties)
					{
						if (nestedProperties.Contains(key))
						{
							return nestedProperties[key];
						}
					}
					return null;
				}
			}
		}
		
		/// <summary>
		/// Add a Properties dictionary to this composite collection
		/// </summary>
		/// <param name="properties">the properties to add</param>
		/// <remarks>
		/// <para>
		/// Properties dictionaries added first take precedence over dictionaries added
		/// later.
		/// </para>
		/// </remarks>
		public void Add(ReadOnlyPropertiesDictionary properties) 
		{ 
			// A new dictionary can change which value wins, so the cached flat set is discarded
			// and rebuilt on the next Flatten.
			m_flattened = null;
			m_nestedProperties.Add(properties); 
		}

		/// <summary>
		/// Flatten this composite collection into a single properties dictionary
		/// </summary>
		/// <returns>the flattened <see cref="log4net.Util.PropertiesDictionary"/></returns>
		/// <remarks>
		/// <para>
		/// Reduces the collection of ordered <see cref="log4net.Util.PropertiesDictionary"/>
		/// objects to a single <see cref="log4net.Util.PropertiesDictionary"/> instance that
		/// contains the aggregate set of values within the nested collection.
		/// </para>
		/// </remarks>
		public PropertiesDictionary Flatten() 
		{
			if (m_flattened == null)
			{
				m_flattened = new PropertiesDictionary();

				// Copies from last-added to first-added, so earlier dictionaries overwrite later
				// ones and precedence matches the indexer. For example, if A then B both hold "x",
				// B is written first and A's value remains.
				for(int i = m_nestedProperties.Count; --i >= 0; )
				{
					ReadOnlyPropertiesDictionary nestedProperties = (ReadOnlyPropertiesDictionary)m_nestedProperties[i];
					foreach(DictionaryEntry entry in nestedProperties)
					{
						m_flattened[(string)entry.Key] = entry.Value;
					}
				}
			}
			return m_flattened;
		}
	}
}
