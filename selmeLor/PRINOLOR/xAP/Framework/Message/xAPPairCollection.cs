using System;
using System.Collections;
using System.Collections.Specialized;
using PRINOLOR.xAP.Framework.Message;
using System.Collections.Generic;
using System.Text;
using PRINOLOR.Utilities;
using SOLTEVEX.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
	#region xAPPairCollectionBase class

	/// <summary>
	/// xAPPairCollectionBase provides the base collection for the different pair collections we use. 
	/// </summary>
	[Serializable()]
	public class xAPPairCollectionBase : IDictionary, ICollection, IEnumerable, IIsValid
	{
        public static readonly int ILLEGAL_INDEX = -1;

		private Boolean m_validated;

		public Boolean IsValidated
		{
			get
			{
				return m_validated;
			}
			set
			{
				m_validated = value;
			}
		}
		
		/// <summary>
		/// m_dictionary stores the collection entries.
		/// </summary>
		private OrderedDictionary m_dictionary = new OrderedDictionary(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// xAPPairCollectionBase constructor creates the collection.
		/// </summary>
		public xAPPairCollectionBase() 
		{
			IsValidated = false;
		}

		/// <summary>
		/// xAPPairCollectionBase copy constructor, make a copy of all of the children
		/// </summary>
		/// <param name="rhs">the collection we are copying</param>
		public xAPPairCollectionBase(xAPPairCollectionBase rhs)
		{
			foreach (string key in rhs.NaturalOrderKeys )
			{
				xAPPairValue val = rhs[key];
				xAPPairValue valClone = (xAPPairValue)val.Clone();
				this.Add(key, valClone);
			}

			IsValidated = rhs.IsValidated;
		}
		
		protected OrderedDictionary Dictionary
		{
			get { return m_dictionary; }
		}

		/// <summary>
		///   Gets a collection of keys in the order in which they were added to the collection.
		///   The order here is significant. When a new name/value pair is added to the collection, 
		///   it needs to be added at the end of the list.
		/// </summary>
		protected ICollection NaturalOrderKeys
		{
			get { return m_dictionary.Keys; }
		}

        #region Event handling functions
            //-------------------------------------------------------------------------
            // These are overridable event handling functions. These are a little different 
            // than usual OnXXX functions. They provide event-like behavior on a per class basis, 
            // but don't use actual events. This lets the you control the marshaling if events, 
            // etc.
            //------------------------------------------------------------------------
		protected virtual void OnInsert(object key, object value)
		{
			// IsSubclassOf is false for the type itself, so a value whose runtime type is exactly
			// xAPPairValue is rejected. Only derived types pass.
			if( value.GetType().IsSubclassOf(typeof(xAPPairValue)) == false )
				throw new ArgumentException("value must derived from type xAPPairValue.", "value");
		}

		protected virtual void OnInsertComplete(object key, object value)
		{
		}

		protected virtual void OnRemove(object key, object value)
		{
			if( value.GetType().IsSubclassOf(typeof(xAPPairValue)) == false )
				throw new ArgumentException("value must derived from type xAPPairValue.", "value");
		}

		protected virtual void OnRemoveComplete(object key, object value)
		{
		}

		protected virtual void OnSet(object key, object oldValue, object newValue)
		{
			if( newValue.GetType().IsSubclassOf(typeof(xAPPairValue)) == false )
				throw new ArgumentException("newValue must derived from type xAPPairValue.", "newValue");
		}

		protected virtual void OnSetComplete(object key, object oldValue, object newValue)
		{
		}

		/// <summary>
		/// Checks the key first, so a null, non-string or empty key fails before the value type is
		/// looked at.
		/// </summary>
		protected virtual void OnValidate(object key, object value)
		{
			KeyObjectAsString(key);

			if( value.GetType().IsSubclassOf(typeof(xAPPairValue)) == false )
				throw new ArgumentException("value must derived from type xAPPairValue.", "value");
		}
        #endregion

		#region Helper methods to Set, Get, Add and Contains values

		/// <summard>
		///  Gets the cooresponding xAPPair object identified by 'key'
		/// /summary>
		/// <param name="key">the string key of the entry object we wish to get</param>
		/// <exception cref="ArgumentNullExceptionx">name is null</exception>
		/// <exception cref="FormatException">name is empty string</exception>
		public xAPPairValue Get(String name)
		{
			if (name == null) throw new ArgumentNullException("name");
			if (name.Length == 0) throw new FormatException("The pair key name may be not an empty string.");
			// Lookups are case-insensitive because the dictionary uses an OrdinalIgnoreCase
			// comparer. A missing name returns null rather than throwing.
			return this.Dictionary[name] as xAPPairValue;
		}

		/// <summard>
		/// 'this' is the index operator for the xAPPairCollectionBase
		///  description: Gets the cooresponding ASCII value from the collection if it exists
		/// /summary>
		/// <param name="key">the string key of the entry object we wish to get</param>
		/// <exception cref="ArgumentNullExceptionx">name is null</exception>
		/// <exception cref="FormatException">name is empty string</exception>
		public xAPPairValue this[string name]
		{
			get
			{
				// Unlike Get, this indexer does no name checks. A null name throws inside
				// OrderedDictionary, and a missing name gives null.
				return this.Dictionary[name] as xAPPairValue;
			}
		}

		/// <summary>
		/// GetASCII returns the ASCII value that corresponds to the key.
		/// 
		///  Gets the cooresponding xAPPairValue object identified by 'key'
		/// /summary>
		/// <param name="key">the string key of the entry object we wish to get</param>
		/// <exception cref="ArgumentNullExceptionx">name is null</exception>
		/// <exception cref="FormatException">name is empty string</exception>
		public xAPASCIIValue GetASCII(String name)
		{
			if (name == null) throw new ArgumentNullException("name");
			if (name.Length == 0) throw new FormatException("The pair key name may be not an empty string.");
			// Returns null both when the name is missing and when the stored value is not an
			// xAPASCIIValue.
			return this.Dictionary[name] as xAPASCIIValue;
		}

		/// <summary>
		/// GetBinary returns the decoded widebyte binary value that corresponds to the key.
		/// 
		///  Gets the cooresponding xAPPairValue object identified by 'key'
		/// /summary>
		/// <param name="key">the string key of the entry object we wish to get</param>
		/// <exception cref="ArgumentNullExceptionx">name is null</exception>
		/// <exception cref="FormatException">name is empty string</exception>
		public xAPBinaryValue GetBinary(String name)
		{
			if (name == null) throw new ArgumentNullException("name");
			if (name.Length == 0) throw new FormatException("The pair key name may be not an empty string.");
			return this.Dictionary[name] as xAPBinaryValue;
		}

		/// <summary>
		/// Add the key and value V to the collection.
		/// </summary
		/// <param name="key">the name to correlate with the value</param>
		/// <param name="val">the value to correlate with the key</param>
		/// <exception cref="ArgumentNullException">name or val are null</exception>
		/// <exception cref="FormatException">name is an empty string</exception>
		public void Add( string name, xAPPairValue val )
		{
			if (name == null) throw new ArgumentNullException("name");
			if (name.Length == 0) throw new FormatException("name cannot be empty");
			if( val == null ) throw new ArgumentNullException("val");

			// An existing name, in any casing, has its value replaced in place. The pair keeps its
			// original position in NaturalOrderKeys and its original key spelling.
			if( this.Dictionary.Contains(name) )
			{
				xAPPairValue oldVal = this.Dictionary[name] as xAPPairValue;
				OnSet(name, oldVal, val);
				Dictionary[name] = val;
				OnSetComplete(name, oldVal, val);
				// The validated flag can only stay true or become false here. One unvalidated
				// value makes the whole collection unvalidated until something sets it again.
				IsValidated = IsValidated && val.IsValidated;
				return;
			}

			OnInsert(name, val);
			Dictionary.Add(name, val);
			OnInsertComplete(name, val);
			IsValidated = IsValidated && val.IsValidated;
		}

		/// <summary>
		/// Convenience method to put a simple ASCII subaddress value in the collection.
		/// </summary
		/// <param name="key">the name to correlate with the value</param>
		/// <param name="val">the value to correlate with the key</param>
		/// <exception cref="ArgumentNullException">name or string val are null</exception>
		/// <exception cref="FormatException">name is an empty string, or string val is null or an empty string</exception>
		public void Add( string name, string val )
		{
			xAPPairValue xAPPairVal = new xAPASCIIValue(val);
			Add(name, xAPPairVal);
		}

		/// <summary>
		/// Convenience method to put a simple numeric (integer) subaddress value in the collection.
		/// </summary
		/// <param name="key">the name to correlate with the value</param>
		/// <param name="val">the value to correlate with the key</param>
		/// <exception cref="ArgumentNullException">name is null or string children val are null</exception>
		/// <exception cref="FormatException">name is an empty string</exception>
		public void Add( string name, int val )
		{
			// Stores the integer as its decimal text, for example 42 becomes "42".
			xAPPairValue xAPPairVal = new xAPASCIIValue(val.ToString());
			Add( name, xAPPairVal );
		}

		/// <summary>
		/// Convenience method to put a binary subaddress value in the collection.
		/// </summary
		/// <param name="name">the subaddress name whose value is to contain the binary field</param>
		/// <param name="val">the value of the binary field in escaped form</param>
		/// <exception cref="ArgumentNullException">name is null or string children val are null</exception>
		/// <exception cref="FormatException">name is an empty string</exception>
		/// <exception cref="UnauthorisedOperationException">mixing escaped and unescaped binary fields </exception>
		public void AddBinary( string name, string val )
		{
			xAPPairValue xAPPairVal = new xAPBinaryValue(val);
			Add( name, xAPPairVal );
		}

		/// <summard>
		/// Check if collection contais an entry with key
		/// /summary>
		/// <param name="key">the string key of the entry object we wish to check for</param>
		/// <exception cref="ArgumentNullExceptionx">name is null</exception>
		/// <exception cref="FormatException">name is empty string</exception>
		public Boolean Contains( string name )
		{
			if (name == null) throw new ArgumentNullException("name");
			if (name.Length == 0) throw new FormatException("name cannot be empty");
			return this.Dictionary.Contains(name);
		}

		/// <summary>
		/// Check if the collection contains an entry with key and the value of the 
		/// children is not empty.
		/// /summary>
		/// <param name="key">the string key of the entry object we wish to check for</param>
		/// <exception cref="ArgumentNullExceptionx">name is null</exception>
		/// <exception cref="FormatException">name is empty string</exception>
		public Boolean ContainsNotEmptyValue( string name )
		{
			if (name == null) throw new ArgumentNullException("name");
			if (name.Length == 0) throw new FormatException("name cannot be empty");
			// Throws NullReferenceException if the stored value's Value is null.
			return (this.Dictionary.Contains(name) && ((this.Dictionary[name] as xAPPairValue).Value.Length > 0));
		}
		#endregion

		#region xAPPairCollectionBase specific methods
		public void Remove( String name )
		{
			if (name == null) throw new ArgumentNullException("name");
			if (name.Length == 0) throw new FormatException("name cannot be empty");
			// Removing a name that is not present does nothing and does not throw.
			if( this.Dictionary.Contains(name) )
			{
				xAPPairValue value = Dictionary[name] as xAPPairValue;
				OnRemove(name, value);
				Dictionary.Remove(name);
				OnRemoveComplete(name, value);
			}
		}


		#endregion

        #region helper methods

        private static String KeyObjectAsString(object key)
		{
			// Shared key check for the IDictionary members. It accepts only non-empty strings and
			// returns them unchanged.
			if( key == null ) throw new ArgumentNullException("key", "key cannot be null.");

			string name = null;
			if(key is string)
			{
				name = key as string;
			}
			else
			{
				throw new ArgumentException("key is not a String.", "key");
			}

			if( name.Length == 0 ) throw new ArgumentException("key must be more than 0 characters in length.", "key");

			return name;
		}

		#endregion

		#region IDictionary Implementation

		public Boolean IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// <p>Gets an IDictionaryEnumerator object for the xAPPairCollectionBase
		/// that iterates through its contents.</p>
		/// </summary>
		/// <returns>An IDictionaryEnumerator object for the xAPPairCollectionBase.</returns>
		public System.Collections.IDictionaryEnumerator GetEnumerator()
		{
			return this.Dictionary.GetEnumerator();
		}

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return this.Dictionary.GetEnumerator();
		}

		/// <summary>
		/// <p>Gets or sets an element from the collection.</p>
		/// </summary>
		/// <param name="key">The key of the collection element.</param>
		/// <returns>The element with the given key.</returns>
		public object this[Object key]
		{
			get
			{
				string name = xAPPairCollectionBase.KeyObjectAsString(key);
				return this.Get(name);
			}

			set
			{
				string name = xAPPairCollectionBase.KeyObjectAsString(key);
				// The cast to object sends this to Add(object, object), so plain strings are
				// accepted and wrapped as xAPASCIIValue.
				this.Add((object)name, value);
				// Any assignment through the indexer marks the collection unvalidated, even if the
				// new value was validated.
				IsValidated = false;
			}
		}

		public void Remove(object key)
		{
			string name = xAPPairCollectionBase.KeyObjectAsString(key);
			Remove(name);
		}

		public Boolean Contains(object key)
		{
			string name = xAPPairCollectionBase.KeyObjectAsString(key);
			return this.Contains(name);
		}

		public void Clear()
		{
			this.Dictionary.Clear();
			// An empty collection counts as validated.
			IsValidated = true;
		}

		public ICollection Values
		{
			get { return this.Dictionary.Values; }
		}

		public ICollection Keys
		{
			get { return this.Dictionary.Keys; }
		}

		/// <summary>
		/// <p> Spec Item: Item {T308 - para 147} </p>
		/// <p>Adds an element into the collection.</p>
		/// </summary>
		/// <param name="key">The key of the element.</param>
		/// <param name="value">The value of the element.</param>
		public void Add(object key, object value)
		{
			string name = xAPPairCollectionBase.KeyObjectAsString(key);
			xAPPairValue val = null;
			
			// Only xAPBinaryValue, xAPASCIIValue (including subclasses such as xAPHeaderUID) and
			// string are accepted. Other xAPPairValue subclasses are rejected here even though
			// Add(string, xAPPairValue) would take them.
			if( value is xAPBinaryValue || value is xAPASCIIValue )
			{
				val = value as xAPPairValue;
			}
			else if( value is string )
			{
				val = new xAPASCIIValue(((string)value));
			}
			else
			{
				throw new ArgumentException("object is not a xAPASCIIValue, a xAPBinaryValue or a String");
			}
			Add( name, val);
		}

		public Boolean IsFixedSize
		{
			get { return false; }
		}

		public Boolean IsSynchronized
		{
			get { return false; }
		}

		public int Count
		{
			get { return this.Dictionary.Count; }
		}

		public void CopyTo(Array array, int index)
		{
			this.Dictionary.CopyTo(array, index);
		}

		public object SyncRoot
		{
			get { return this.Dictionary; }
		}

		#endregion

        #region IIsValid Implementation
        /// <summary>
        /// Check whether this pair collection complies with spec item T308
        /// </summary>
        /// <param name="reason"></param>
        /// <returns></returns>
        public virtual Boolean IsValid(IIsValidFailure reason)
        {
            // The base collection puts no constraints on its pairs and always reports valid.
            // Subclasses override this.
            return true;
        }

        public virtual Boolean IsValid()
        {
            return this.IsValid(null);
        }
        #endregion
    }
	#endregion

	/// <summary>
	/// xAPHeaderUID class.
	/// </summary>
	[Serializable]
	public class xAPHeaderUID : xAPASCIIValue
	{
		//                   1 2 3 4 5 6 7 8 9
		//                   +-+-+-+-+-+-+-+-+
		// legacy format:    |N|N|D|D|D|D|S|S|
		//                   +-+-+-+-+-+-+-+-+
		//
		//                   1 2 3 4 5 6 7 8 9
		//                   +-+-+-+-+-+-+-+-+
		// extended format:  |N|N|.|D|D|D|D|D|
		//                   +-+-+-+-+-+-+-+-+
		//                   |D|D|D|:|S|S|S|S|
		//                   +-+-+-+-+-+-+-+-+

		public static readonly string DEFAULT_TEMPLATE = "NN.DDDDDDDD:SSSS";
		public static readonly string LEGACY_TEMPLATE = "NNDDDDSS";

		/// <summary>
		/// First alternative is the extended form: N, D and S are each one or more pairs of hex
		/// digits, for example "FF.12345678:0001". Second alternative is the legacy form, exactly 8
		/// hex digits split 2/4/2, for example "FF123400". Letters must be upper case.
		/// </summary>
		public static readonly System.Text.RegularExpressions.Regex UIDValueRegex = new System.Text.RegularExpressions.Regex(
			@"^((?<N>([0-9A-F]{2}){1,})\.(?<D>([0-9A-F]{2}){1,}):(?<S>([0-9A-F]{2}){1,}))$|^((?<N>[0-9A-F]{2})(?<D>[0-9A-F]{4})(?<S>[0-9A-F]{2}))$",
			System.Text.RegularExpressions.RegexOptions.Compiled |
			System.Text.RegularExpressions.RegexOptions.ExplicitCapture);

		public static readonly System.Text.RegularExpressions.Regex UIDComponentValueRegex = new System.Text.RegularExpressions.Regex(
			@"^([0-9A-F]{2}){1,}$",
			System.Text.RegularExpressions.RegexOptions.Compiled |
			System.Text.RegularExpressions.RegexOptions.ExplicitCapture);

		/// <summary>
		/// This regex is declared but not used.
		/// </summary>
		public static readonly System.Text.RegularExpressions.Regex UIDComponentValueAllFFRegex = new System.Text.RegularExpressions.Regex(
			@"^(FF){1,}$",
			System.Text.RegularExpressions.RegexOptions.Compiled |
			System.Text.RegularExpressions.RegexOptions.ExplicitCapture);

		public static readonly System.Text.RegularExpressions.Regex UIDComponentValueAll00Regex = new System.Text.RegularExpressions.Regex(
			@"^(00){1,}$",
			System.Text.RegularExpressions.RegexOptions.Compiled |
			System.Text.RegularExpressions.RegexOptions.ExplicitCapture);

		/// <summary>
		/// Template counterpart of UIDValueRegex. It requires even runs of N, D and S, for example
		/// "NN.DDDDDDDD:SSSS" or exactly "NNDDDDSS". UIDFormatter takes field lengths from the N, D
		/// and S groups.
		/// </summary>
		public static readonly System.Text.RegularExpressions.Regex UIDTemplateRegex = new System.Text.RegularExpressions.Regex(
			@"^((?<N>(N{2}){1,})\.(?<D>(D{2}){1,}):(?<S>(S{2}){1,}))$|^((?<N>N{2})(?<D>D{4})(?<S>S{2}))$",
			System.Text.RegularExpressions.RegexOptions.Compiled |
			System.Text.RegularExpressions.RegexOptions.ExplicitCapture);

		private string m_network;
		private string m_device;
		private string m_sub;
		private string m_template;
		private UIDFormatter m_formatter;
		private bool m_isOldFormat;

		/// <summary>
		/// xAPHeaderUID basic constructor.  Create a UID based on config settings
		/// </summary>
		public xAPHeaderUID()
		{
			// With extended UIDs switched off in config, the legacy 8-character template is always
			// used and the configured extended format is ignored.
			m_isOldFormat = !xAPConfig.UseExtendedUIDs;
			m_template = m_isOldFormat ? LEGACY_TEMPLATE : xAPConfig.ExtendedUIDFormat;
			ValidateUIDTemplate(m_template);
			
			m_formatter = new UIDFormatter(m_template);

			m_network = m_formatter.FormatNetworkID(xAPConfig.NetworkDomainID);
			m_device = m_formatter.FormatDeviceID(xAPConfig.UniqueDeviceID);
			// The default UID always uses subaddress 0, so it is a device address.
			m_sub = m_formatter.FormatSubaddressNode(0);
			base.Value = m_formatter.FormatUID(m_network, m_device, m_sub);
		}

        /// <summary>
		/// xAPHeaderUID basic copy constructor.  
		/// </summary>
		public xAPHeaderUID(xAPHeaderUID rhs)
		{
			if (rhs == null) 
				throw new ArgumentNullException("rhs");

			
			// Only valid UIDs can be copied, so Clone throws ArgumentException for reserved values
			// such as an all-zero network or device ID.
			if(rhs.IsValid() == false)
			{
				throw new ArgumentException("Invalid xAPHeaderUID");
			}

			m_template = rhs.Template;
			m_formatter = new UIDFormatter(m_template);
			m_isOldFormat = IsOldFormatUID(m_template);
			m_network  = rhs.NetworkDomainID;
			m_device = rhs.DeviceID;
			m_sub = rhs.SubaddressNode;
			base.Value = rhs.Value;
		}

		/// <summary>
		/// xAPHeaderUID constructor from individual component values and a format template.
		/// Component values do not need to be full length and fields will be padded with
		/// leading zeros up to the template length.
		///
		/// Note that unspecified formats created using this constructor are legacy format (template = "NNDDDDSS").
		/// </summary>
		/// <param name="network_domain_id">The network domain ID component of the UID.</param>
		/// <param name="device_id">The network domain ID component of the UID.</param>
		/// <param name="subaddress_node">The network domain ID component of the UID.</param>
		/// <param name="template">The UID string template (New format UIDs must be at least.).</param>
		public xAPHeaderUID(string network_domain_id, string device_id, string subaddress_node, string template)
		{
			// Validate before building the formatter, because UIDFormatter does not check the
			// template and an unmatched template would give zero-length fields.
			ValidateUIDTemplate(template);
			m_template = template;
			m_formatter = new UIDFormatter(m_template);
			m_isOldFormat = IsOldFormatUID(m_template);

			// Short components are padded with leading zeros and long ones keep only their
			// rightmost characters. For example, "5" in an "NN" field becomes "05" and "ABC"
			// becomes "BC".
			m_network  = m_formatter.FormatNetworkID(network_domain_id);
			m_device   = m_formatter.FormatDeviceID(device_id);
			m_sub = m_formatter.FormatSubaddressNode(subaddress_node);
			base.Value = m_formatter.FormatUID(m_network, m_device, m_sub);
		}
	
		/// <summary>
		/// xAPHeaderUID constructor from individual component values.
		/// Component values do not need to be full length and fields will be padded with
		/// leading zeros up to the template length.
		///
		/// This constructor guesses the format based upon the length of the network_domain_id and device_id.
		/// </summary>
		/// <param name="network_domain_id">The network domain ID component of the UID.</param>
		/// <param name="device_id">The network domain ID component of the UID.</param>
		/// <param name="subaddress_node">The network domain ID component of the UID.</param>
		public xAPHeaderUID(string network_domain_id, string device_id, string subaddress_node)
		{
			// The derived template always has the extended "N.D:S" shape, never the legacy one.
			// Odd component lengths fail ValidateUIDTemplate below.
			string template = TemplateFromComponents(network_domain_id, device_id, subaddress_node);
			
			ValidateUIDTemplate(template);
			m_template = template;
			m_formatter = new UIDFormatter(m_template);
			m_isOldFormat = IsOldFormatUID(m_template);

			m_network  = m_formatter.FormatNetworkID(network_domain_id);
			m_device   = m_formatter.FormatDeviceID(device_id);
			m_sub = m_formatter.FormatSubaddressNode(subaddress_node);
			base.Value = m_formatter.FormatUID(m_network, m_device, m_sub);
		}

		/// <summary>
		/// xAPHeaderUID constructor from individual component values.
		/// Component values do not need to be full length and fields will be padded with
		/// leading zeros up to the template length.
		///
		/// Note that unspecified formats created using this constructor are legacy format (template = "NNDDDDSS").
		/// </summary>
		/// <param name="network_domain_id">The network domain ID component of the UID.</param>
		/// <param name="device_id">The network domain ID component of the UID.</param>
		/// <param name="subaddress_node">The network domain ID component of the UID.</param>
		/// <param name="template">The UID string template (New format UIDs must be at least.).</param>
		public xAPHeaderUID(long network_domain_id, long device_id, long subaddress_node, string template)
		{
			ValidateUIDTemplate(template);
			m_template = template;
			m_formatter = new UIDFormatter(m_template);
			m_isOldFormat = IsOldFormatUID(m_template);

			m_network  = m_formatter.FormatNetworkID(network_domain_id);
			m_device   = m_formatter.FormatDeviceID(device_id);
			m_sub = m_formatter.FormatSubaddressNode(subaddress_node);
			base.Value = m_formatter.FormatUID(m_network, m_device, m_sub);
		}

		/// <summary>
		/// xAPHeaderUID constructor from individual component values.
		/// 
		/// Note that unspecified formats created using this constructor are legacy format (template = "NNDDDDSS").
		/// </summary>
		/// <param name="network_domain_id">The network domain ID component of the UID.</param>
		/// <param name="device_id">The network domain ID component of the UID.</param>
		/// <param name="subaddress_node">The network domain ID component of the UID.</param>
		public xAPHeaderUID(byte network_domain_id, long device_id, byte subaddress_node)
		{
			// Fixed legacy template. A byte network ID renders as 2 hex digits. The device ID
			// keeps only its low 4 hex digits, so 0x12345 becomes "2345".
			m_template = LEGACY_TEMPLATE;
			m_formatter = new UIDFormatter(m_template);
			m_isOldFormat = IsOldFormatUID(m_template);

			m_network  = m_formatter.FormatNetworkID(network_domain_id);
			m_device   = m_formatter.FormatDeviceID(device_id);
			m_sub = m_formatter.FormatSubaddressNode(subaddress_node);
			base.Value = m_formatter.FormatUID(m_network, m_device, m_sub);
		}

		/// <summary>
		/// xAPHeaderUID copy constructor.
		/// </summary>
		/// <param name="uid">a string containing the UID.</param>
		/// <exception cref="System.FormatException">uid param string is not a valid UID!</exception> 
		public xAPHeaderUID(string uid)
		{
			// TemplateFromValue throws FormatException for an unparsable extended UID. A string
			// without '.' or ':' gets the legacy template first and is checked by the regex below.
			m_template = TemplateFromValue(uid);
			m_formatter = new UIDFormatter(m_template);
			m_isOldFormat = IsOldFormatUID(m_template);

			System.Text.RegularExpressions.Match m = UIDValueRegex.Match(uid);
			if(!m.Success)
			{
				throw new System.FormatException(uid + " is not a valid UID");
			}

			// Groups are taken as written, so the component lengths come from the string itself
			// and are not padded.
			m_network = m.Groups["N"].Value;
			m_device = m.Groups["D"].Value;
			m_sub = m.Groups["S"].Value;

			base.Value = uid;
		}

		/// <summary>
		/// Generates a blank UID by filling in the source template's
		/// gross structure of N's, D's and S's.
		/// </summary>
		/// <param name="template">The source UID template</param>
		/// <returns>The appropriately formatted blank UID</returns>
		private static string BlankUIDFromTemplate(string template)
		{
			// Unused placeholder UID built from the template shape. For example "NNDDDDSS" becomes
			// "FF111100".
			template = template.Replace('N', 'F');
			template = template.Replace('D', '1');
			template = template.Replace('S', '0');
			return template;
		}

		/// <remarks>
		/// Overrides the Value setter from the parent xAPASCIIValue class.  A
		/// object can be instantiated from scratch (use blank constructor),
		/// and then inflated using this method to avoid defaulting to the "default UID" value
		/// that is part of the constructors.
		/// </remarks>
		public override string Value
		{
			get
			{
				return base.Value;
			}

			set
			{
				// An invalid value throws before the template, formatter and format flag change, so
				// they stay consistent with the components and base value.
				ValidateUIDValue(value);
				m_template = TemplateFromValue(value);
				m_formatter = new UIDFormatter(m_template);
				m_isOldFormat = IsOldFormatUID(value);

				System.Text.RegularExpressions.Match m = UIDValueRegex.Match(value);
				if(!m.Success)
				{
					throw new System.FormatException(value + " is not a valid UID");
				}

				m_network = m.Groups["N"].Value;
				m_device = m.Groups["D"].Value;
				m_sub = m.Groups["S"].Value;

				base.Value = value;
			}
		}

		/// <summary>
		/// Read-Only instance variable for UID string template format.
		/// </summary>
		public string Template
		{
			get
			{
				return m_template;
			}
		}

		/// <summary>
		/// Read-Only instance variable for UID formatter.
		/// </summary>
		public UIDFormatter Formatter
		{
			get
			{
				return m_formatter;
			}
		}
	
		/// <summary>
		/// Network Domain ID, value set must be the same length as the current one.
		/// </summary>
		/// <exception cref="System.FormtatException">is not a valid Network ID</exception>
		/// <exception cref="System.FormatException">is not same length!</exception>
		public string NetworkDomainID
		{
			get
			{
				return m_network;
			}
			
			set
			{
				// The new ID must be hex pairs of exactly the current length, so setting a
				// component never changes the template.
				System.Text.RegularExpressions.Match m = UIDComponentValueRegex.Match(value);
				if(!m.Success)
				{
					throw new System.FormatException(value + " is not a valid Network ID");
				}
				if(value.Length != m_network.Length)
				{
					throw new System.FormatException("Network domain ID (" + value + ") must be same length as the ID it replaces (" + m_network + ")");
				}
				m_network = value;
				base.Value = m_formatter.FormatUID(m_network, m_device, m_sub);
			}
		}

		/// <summary>
		/// Device ID, value set must be the same length as the current one.
		/// </summary>
		/// <exception cref="System.FormtatException">UID is not a valid Device ID</exception>
		/// <exception cref="System.FormatException">supplied ID different length than existing ID.</exception>
		public string DeviceID
		{
			get
			{
				return m_device;
			}
			
			set
			{
				System.Text.RegularExpressions.Match m = UIDComponentValueRegex.Match(value);
				if(!m.Success)
				{
					throw new System.FormatException(value + " is not a valid Device ID");
				}
				if(value.Length != m_device.Length)
				{
					throw new System.FormatException("Device ID (" + value + ") must be same length as the ID it replaces (" + m_device + ")");
				}
				m_device = value;
				base.Value = m_formatter.FormatUID(m_network, m_device, m_sub);
			}
		}

		/// <summary>
		/// Subaddress Node, value set must be the same length as the current one.
		/// </summary>		
		/// <exception cref="System.FormtatException">UID is not a valid Subaddress ID</exception>
		/// <exception cref="System.FormatException">supplied ID different length than existing ID.</exception>
		public string SubaddressNode
		{
			get
			{
				return m_sub;
			}
			
			set
			{
				System.Text.RegularExpressions.Match m = UIDComponentValueRegex.Match(value);
				if(!m.Success)
				{
					throw new System.FormatException(value + " is not a valid Subaddress ID");
				}
				if(value.Length != m_sub.Length)
				{
					throw new System.FormatException("Subaddress ID (" + value + ") must be same length as the ID it replaces (" + m_sub + ")");
				}
				m_sub = value;
				base.Value = m_formatter.FormatUID(m_network, m_device, m_sub);
			}
		}
	
		/// <summary>
		/// UID, gets and label must be full length.
		/// </summary>		
		/// <exception cref="System.FormtatException">UID is not a valid base UID</exception>
		public string UID
		{
			get
			{
				return Value;
			}
			set 
			{
				// Validation happens before Value is assigned, so an invalid UID is rejected
				// before the template and formatter fields are touched.
				ValidateUIDValue(value);
				Value = value;
			}
		}
		
		/// <remarks>
		///  true if the subaddress is not all zeros
		/// </remarks>
		public bool IsHardwareSubaddress
		{
			get
			{
				// Any non-zero subaddress counts as hardware, for example "01" or "0100". Only
				// runs of "00" count as zero.
				return (!UIDComponentValueAll00Regex.Match(m_sub).Success);
			}
		}


		/// <remarks>
		///  m_sub zeroed out
		/// </remarks>
		public bool IsDeviceAddress
		{
			get
			{
				return UIDComponentValueAll00Regex.Match(m_sub).Success;
			}
		}


		/// <remarks>
		///  m_sub zeroed out
		/// </remarks>
		public xAPHeaderUID DeviceAddress
		{
			get
			{
				if(IsDeviceAddress)
				{
					return this;
				}
				else
				{
					// Rebuilds the UID with the same template and an all-zero subaddress of the
					// template's length. The result is a new instance, while a UID that is already
					// a device address returns itself.
					return new xAPHeaderUID(NetworkDomainID, DeviceID, m_formatter.FormatSubaddressNode(0), m_template);
				}
			}
		}

		#region Static Methods and Helpers	

		/// <remarks>
		/// The gross structure of the UID (N's, D's and S's) gives the
		/// length of the string representations of members of the UID.
		/// </remarks>
		public static string TemplateFromComponents(string network_domain_id, string device_id, string subaddress_node)
		{
			// Always produces the extended shape. For example components "FF", "12345678" and
			// "0001" give "NN.DDDDDDDD:SSSS".
			System.Text.StringBuilder sb = new System.Text.StringBuilder(network_domain_id.Length + device_id.Length + subaddress_node.Length + 2);
			for(int count = network_domain_id.Length; count > 0; count--) { sb.Append("N"); }
			sb.Append(".");
			for(int count = device_id.Length; count > 0; count--) { sb.Append("D"); }
			sb.Append(":");
			for(int count = subaddress_node.Length; count > 0; count--) { sb.Append("S"); }
			return sb.ToString();
		}
		
		/// <remarks>
		/// The structure of the UID string is extracted from the UID.
		/// </remarks>
		public static string TemplateFromValue(string uid)
		{
			// A value with no '.' or ':' is treated as legacy without any length or hex check.
			// Callers must still match UIDValueRegex.
			if(IsOldFormatUID(uid))
			{
				return LEGACY_TEMPLATE;
			}

			System.Text.RegularExpressions.Match component_matcher = UIDValueRegex.Match(uid);
			if(!component_matcher.Success)
			{
				throw new System.FormatException(uid + " is not a valid UID");
			}
			
			return TemplateFromComponents(
				component_matcher.Groups["N"].Value,
				component_matcher.Groups["D"].Value,
				component_matcher.Groups["S"].Value);
		}

		/// <remarks>
		/// 'true' if the supplied string can be parsed as an old style "NNDDDDSS"
		/// UID, false if the string would be formatted as a new style C.DD:SS UID.
		/// </remarks>
		public static bool IsOldFormatUID(string uid)
		{
			// Throws NullReferenceException for a null uid. A string containing only one of the
			// two separators is still treated as extended.
			return (!uid.Contains(":") && !uid.Contains("."));
		}

		/// <remarks>
		/// Extract the network domain ID component of a UID string.
		/// </remarks>
		public static string GetNetworkDomainIDFromString(string uid)
		{
			System.Text.RegularExpressions.Match m = UIDValueRegex.Match(uid);
			if(!m.Success)
			{
				throw new System.FormatException(uid + " is not a valid UID");
			}
			return m.Groups["N"].Value;
		}
		
		/// <remarks>
		/// Extract the device ID component of a UID string.
		/// </remarks>
		public static string GetDeviceIDFromString(string uid)
		{
			System.Text.RegularExpressions.Match m = UIDValueRegex.Match(uid);
			if(!m.Success)
			{
				throw new System.FormatException(uid + " is not a valid UID");
			}
			return m.Groups["D"].Value;
		}
		
		/// <remarks>
		/// Extract the subaddress ID component of a UID string.
		/// </remarks>
		public static string GetSubaddressNodeFromString(string uid)
		{
			System.Text.RegularExpressions.Match m = UIDValueRegex.Match(uid);
			if(!m.Success)
			{
				throw new System.FormatException(uid + " is not a valid UID");
			}
			return m.Groups["S"].Value;
		}
		
		/// <remarks>
		/// Format a network domain ID as hexadecimal text of the given length.
		/// </remarks>
		public static string GetNetworkDomainIDText(uint network_domain_id, int length)
		{
			// X-format pads to at least length digits but never truncates. For example 0x1FF with
			// length 2 gives "1FF".
			return string.Format("{0:X" + length.ToString() +"}",network_domain_id);
		}
		public static string GetNetworkDomainIDText(uint network_domain_id, string template)
		{
			// The match result is not checked. An invalid template yields length 0, and "X0" gives
			// the minimal hex digits.
			System.Text.RegularExpressions.Match m = UIDTemplateRegex.Match(template);
			int length = m.Groups["N"].Length;
			string length_format = "X" + length.ToString();
			string ret = network_domain_id.ToString(length_format);
			return ret;
		}
		


		/// <exception cref="System.FormatException">uid supplied is not a valid UID!</exception>
		public static void ValidateUIDValue(string uid)
		{
			if(!UIDValueRegex.Match(uid).Success)
			{
				throw new System.FormatException(uid + " is not a valid UID value");
			}
		}

		/// <exception cref="System.FormatException">supplied string is not a valid UID format template!</exception>
		public static void ValidateUIDTemplate(string template)
		{
			if(!UIDTemplateRegex.Match(template).Success)
			{
				throw new System.FormatException(template + " is not a valid UID format template");
			}
		}
		#endregion
		
		#region xAPPairValue implementation
		/// <remarks>
		/// Implement IComparable for the UID object.
		/// </remarks>
		/// <exception cref="System.ArgumentException">A UID can only be compared to another UID, xAPHeaderUID </exception>
		public override int CompareTo(object obj)
		{
			if(obj is xAPHeaderUID)
			{
				xAPHeaderUID to = (xAPHeaderUID)obj;
				// This is an equality test and not an ordering. Any component difference returns 1
				// and never -1, so it is not usable for sorting.
				if(NetworkDomainID != to.NetworkDomainID )
				{
					return 1;
				}
				if(DeviceID != to.DeviceID )
				{
					return 1;
				}
				if(SubaddressNode != to.SubaddressNode )
				{
					return 1;
				}

				return 0;
			}
			else if(obj is string)
			{
				string to = (string)obj;
				// This uses culture-sensitive string comparison.
				return Value.CompareTo(to);
			}
			else
			{
				throw new ArgumentException("object is not a xAPHeaderUID or a string");
			}
		}

        public override Boolean IsValid(IIsValidFailure reason)
        {
            try
            {
                ValidateUIDValue(Value);
            }
            catch (Exception e)
            {
                if (reason != null)
                {
                    reason.SetReason(e.Message);
                }
                return false;
            }

            // All-zero network or device IDs are reserved in both formats. All-FF values are
            // rejected only for legacy UIDs, below.
            if (UIDComponentValueAll00Regex.Match(NetworkDomainID).Success)
            {
                if (reason != null)
                {
                    reason.SetReason("A value of 0 for the Network Domain ID is reserved for future use");
                }
                return false;
            }

            if (UIDComponentValueAll00Regex.Match(DeviceID).Success)
            {
                if (reason != null)
                {
                    reason.SetReason("A value of 0 for the Device ID is reserved for future use");
                }
                return false;
            }

            if (m_isOldFormat && DeviceID == "FFFF")
            {
                if (reason != null)
                {
                    reason.SetReason("A value of 0xFFFF for a legacy Device ID is reserved for future use");
                }
                return false;
            }

            if (m_isOldFormat && SubaddressNode == "FF")
            {
                if (reason != null)
                {
                    reason.SetReason("A value of 0xFF for a legacy Subaddress Node is reserved for future use");
                }
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Return a copy of this object
        /// </summary>
        /// <returns></returns>
        public override Object Clone()
        {
            return new xAPHeaderUID(this);
        }
	}
	#region UIDFormatter Class
	/// <remarks>
	/// Ennapsulate the logic used to pad fixed length fields within the UID.
	/// </remarks>
	[Serializable]
	public class UIDFormatter
	{
		private int m_network_len;
		private int m_device_len;
		private int m_sub_len;
		private string m_network_fmt;
		private string m_device_fmt;
		private string m_sub_fmt;
		private string m_template;
		private bool m_isOldFormat;

		public UIDFormatter(string template)
		{
			m_template = template;
			
			System.Text.RegularExpressions.Match m = xAPHeaderUID.UIDTemplateRegex.Match(m_template);
			// Field lengths come from the template, for example "NN.DDDDDDDD:SSSS" gives 2, 8 and
			// 4. The template is assumed already validated.
			m_network_len = m.Groups["N"].Length;
			m_device_len  = m.Groups["D"].Length;
			m_sub_len     = m.Groups["S"].Length;
			m_network_fmt = "X" + m_network_len.ToString();
			m_device_fmt  = "X" + m_device_len.ToString();
			m_sub_fmt     = "X" + m_sub_len.ToString();
			m_isOldFormat = (!template.Contains(":") && !template.Contains("."));
		}
		
		public string FormatNetworkID(long n)
		{
			// The long is rendered in hex with the template's width, then cut to its rightmost
			// characters. For example 0x1234 in a 2-wide field gives "34", and a negative value
			// keeps only its low digits.
			return Right(n.ToString(m_network_fmt), m_network_len);
		}
		public string FormatDeviceID(long d)
		{
			return Right(d.ToString(m_device_fmt), m_device_len);
		}
		public string FormatSubaddressNode(long s)
		{
			return Right(s.ToString(m_sub_fmt), m_sub_len);
		}

		public string FormatNetworkID(string n)
		{	
			return Right(n.PadLeft(m_network_len, '0'), m_network_len);
		}
		public string FormatDeviceID(string d)
		{
			return Right(d.PadLeft(m_device_len, '0'), m_device_len);
		}
		public string FormatSubaddressNode(string s)
		{
			return Right(s.PadLeft(m_sub_len, '0'), m_sub_len);
		}
		public string FormatUID(string n, string d, string s)
		{
			// Legacy templates join the fields with no separators, and extended ones use '.' and
			// ':'.
			string uid_format = m_isOldFormat ? "{0}{1}{2}" : "{0}.{1}:{2}";
			return string.Format(uid_format, FormatNetworkID(n), FormatDeviceID(d), FormatSubaddressNode(s));
		}

		private string Right(string str, int count)
		{
			int len = str.Length;
			// Precondition: str is at least count characters long. Every caller pads to count
			// first, so this only trims overflow from the left.
			return str.Substring(len - count);
		}
	}
	#endregion
}
