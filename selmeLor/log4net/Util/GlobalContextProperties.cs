namespace log4net.Util
{
	/// <summary>
	/// Class to hold the global properties for the log4net system
	/// </summary>
	/// <remarks>
	/// <para>
	/// The global context properties instance is a namespaced
	/// properties map.
	/// </para>
	/// </remarks>
	public sealed class GlobalContextProperties : ContextPropertiesBase
	{
		#region Private Instance Constructors

		/// <summary>
		/// Internal Constructor.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Uses an internal access modifier to hide the public contructor
		/// </para>
		/// </remarks>
		internal GlobalContextProperties() 
		{
		}

		#endregion Protected Instance Constructors

		#region Private Instance Fields

		/// <summary>
		/// The read only copy of the properties.
		/// </summary>
		/// <remarks>
		/// This is a copy-on-write implementation so the ReadOnlyPropertiesDictionary
		/// can be used without holding the <see cref="m_syncRoot"/> lock.
		/// </remarks>
		private volatile ReadOnlyPropertiesDictionary m_readOnlyProperties = new ReadOnlyPropertiesDictionary();

		/// <summary>
		/// Lock object used to synchronize updates within this instance
		/// </summary>
		private readonly object m_syncRoot = new object();

		#endregion Private Instance Fields

		#region Public Instance Methods

		/// <summary>
		/// Gets or sets the value of a property
		/// </summary>
		/// <value>
		/// Value for the specified key.
		/// </value>
		/// <remarks>
		/// <para>
		/// Get or set the property value for the <paramref name="key"/> specified. 
		/// </para>
		/// </remarks>
		public override object this[string key]
		{
			get 
			{ 
				// Reads take no lock. The volatile field always points to a complete dictionary
				// that is never changed after it is published.
				return m_readOnlyProperties[key];
			} 
			set 
			{
				lock (m_syncRoot)
				{
					// This is copy-on-write: copy, change, then publish a new read-only instance
					// in a single reference assignment. Readers see either the old set or the new
					// one, never a half-updated mix. Each set costs a full copy.
					PropertiesDictionary newProps = new PropertiesDictionary(m_readOnlyProperties);
					newProps[key] = value;
					m_readOnlyProperties = new ReadOnlyPropertiesDictionary(newProps);
				}
			}
		}

		/// <summary>
		/// Remove a property from the global context.
		/// </summary>
		/// <param name="key">the key for the entry to remove</param>
		/// <remarks>
		/// <para>
		/// Removing an entry from the global context properties that does
		/// not exist is a no-op.
		/// </para>
		/// </remarks>
		/// <seealso cref="M:GlobalContext.Properties.Clear()"/>
		public void Remove(string key) 
		{
			lock (m_syncRoot)
			{
				// The copy is skipped when the key is absent, so removing a missing key does
				// nothing.
				if (m_readOnlyProperties.Contains(key))
				{
					PropertiesDictionary newProps = new PropertiesDictionary(m_readOnlyProperties);
					newProps.Remove(key);
					m_readOnlyProperties = new ReadOnlyPropertiesDictionary(newProps);
				}
			}
		}

		/// <summary>
		/// Clear the global context properties
		/// </summary>
		public void Clear() 
		{
			// Swapping in an empty dictionary leaves any reader still holding the old one
			// unaffected.
			lock (m_syncRoot)
			{
				// Clear all properties
				m_readOnlyProperties = new ReadOnlyPropertiesDictionary();
			}
		}

		#endregion Public Instance Methods

		#region Internal Instance Methods

		/// <summary>
		/// Get the <see cref="ReadOnlyPropertiesDictionary"/> for this context
		/// </summary>
		/// <returns>The read only <see cref="ReadOnlyPropertiesDictionary"/> for this context.</returns>
		/// <remarks>
		/// <para>
		/// Get the readonly <see cref="ReadOnlyPropertiesDictionary"/> for this context.
		/// </para>
		/// </remarks>
		internal ReadOnlyPropertiesDictionary GetReadOnlyProperties() 
		{
			// Returns the current snapshot. Later changes publish a new dictionary and never alter
			// this one.
			return m_readOnlyProperties;
		}

		#endregion Internal Instance Methods
	}
}
