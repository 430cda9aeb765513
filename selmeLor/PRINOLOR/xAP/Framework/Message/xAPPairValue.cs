// PRINOLOR.xAP.Framework.Messages.xAPPairValue.cs
// A simple class to encapsulate a key's value

using System;

using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
	#region class xAPPairValue

	/// <summary>
	/// class xAPPairValue
	/// A simple class used to encapsulate the value of the 'key' component of a message.
	/// </summary>
	/// <remarks>
	///		This is the abstract base; derived classes define Separator(), Clone(), IsValid() and CompareTo()
	///		since the base doesn't know enough about the key's contents.
	/// </remarks>
	[Serializable]
	public abstract class xAPPairValue : ICloneable, IIsValid, IComparable
	{
		private string		m_value;
		private bool		m_validated;

		public abstract char Separator();
		public abstract object Clone();
		public abstract bool IsValid( IIsValidFailure reason );
		/// <summary>
		/// Each subclass defines ordering itself, so comparisons stay type-specific rather than
		/// falling back to reference equality.
		/// </summary>
		public abstract int CompareTo( object obj );	// COP: added due to object.CompareTo indirection issues with derivation hierarchies and reference equals.

		#region Constructors

		/// <summary>
		/// Creates an empty value.
		/// </summary>
		public xAPPairValue()
		{
			m_value	= string.Empty;
			m_validated = false;
		}

		/// <summary>
		/// Creates a value from a copy of the given string.
		/// </summary>
		public xAPPairValue( string val )
		{
			// string.Copy throws on null, so a null val is rejected here rather than stored.
			m_value = string.Copy( val );
			m_validated = false;
		}

		/// <summary>
		/// Copy constructor a'la C++...
		/// </summary>
		/// <param name="rhs">The value to copy.</param>
		public xAPPairValue( xAPPairValue rhs )
		{
			// The validated flag is not copied; a copy must be checked again before it counts as
			// valid.
			m_value = string.Copy( rhs.Value );
			m_validated = false;
		}

		#endregion

		#region Public Members

        /// <summary>
        /// Returns or sets the value of the object's Value member
        /// </summary>
		public virtual string Value
		{
			get
			{
				return m_value;
			}

			set
			{
				// Any new value clears the validated flag, so a cached true result never covers
				// content it did not check.
				m_value = value;
				m_validated = false;
			}
		}

		/// <summary>
		/// ToString()
		/// overrides base object. simply returns the objects's Value.
		/// </summary>
		/// <returns>The object's Value.</returns>
		public override string ToString()
		{
			return m_value;
		}

		/// <summary>
		/// A property that returns whether the object's Value member is empty.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				// Value can be set to null through the setter, after which this and IsNotEmpty
				// throw.
				return ( m_value.Length == 0 );
			}
		}

		/// <summary>
		/// A property that returns whether the object's Value member is not empty
		/// </summary>
		public bool IsNotEmpty
		{
			get
			{
				return ( m_value.Length > 0 );
			}
		}

		#endregion

		#region Protected Members

		/// <summary>
		/// Validate the value contained within we are valid or not!
		/// </summary>
		protected virtual void ValidateValue()
		{
			// The shared Default reason object is handed to the override, so failure detail goes
			// through it rather than a fresh instance.
			if ( !IsValid( ReasonForFailure.Default ) )
			{
				throw ( new xAPException( ReasonForFailure.Default.GetReason( "The xAP message value is malformed" ) ) );
			}
		}

		/// <summary>
		/// Validate the value contained within while providing the name of the field we failed validation on...
		/// </summary>
		/// <param name="field">Name of field that was invalid.</param>
		protected virtual void ValidateValue( string field )
		{
			if ( !IsValid( ReasonForFailure.Default ) )
			{
				throw ( new xAPException( ReasonForFailure.Default.GetReason( string.Format( "The field '{0}' is not valid in this message value", field ) ) ) );
			}
		}

		#endregion

		#region Common Properties and Members

		/// <summary>
		/// Returns or sets whether the value has been validated.
		/// </summary>
		public bool	IsValidated
		{
			set { m_validated = value; }
			get { return m_validated; }
		}

		/// <summary>
		/// Marks the value as not validated.
		/// </summary>
		public void	Invalidate()
		{
			m_validated = false;
		}
		#endregion
		#region IIsValid members
		/// <summary>
		/// Method to validate a message value
		/// </summary>
		public bool IsValid()
		{
			// A value already marked validated skips the check; otherwise it runs IsValid with no
			// reason object, which may set the flag as a side effect.
			return ( m_validated || IsValid( null ) );
		}
		#endregion
	}

	#endregion

	#region Concrete xAPPairValue class(es)

	#region class xAPASCIIValue

	/// <summary>
	/// class xAPASCIIValue
	///		A class used to encapsulate a xAP message value (essentially the value of a keypair )
	/// </summary>
	[Serializable]
	public class xAPASCIIValue : xAPPairValue
	{
		/// <summary>
		/// Creates an empty value.
		/// </summary>
		public xAPASCIIValue() : base()
		{
		}

		/// <summary>
		/// Creates a value from the given string.
		/// </summary>
		public xAPASCIIValue( string val ) : base( val )
		{
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public xAPASCIIValue( xAPASCIIValue rhs ) : base ( rhs )
		{
		}

        /// <summary>
        /// A property that returns the ASCII message value Separator (which is '='))
        /// </summary>
        /// <returns>char containing the ASCII message value Separator</returns>
		public override char Separator()
		{
			// Separator between key and value in an ASCII pair, as defined by the grammar
			// constants.
			return xAPInfo.xAPGrammar.ASCII_PAIR_SEP;
		}

        /// <summary>
        /// Cracks the data contained within the object by splitting it at each occurrence of the
        /// given character, thereby returning an array of string.
        /// </summary>
        /// <param name="segmenting_char">
        ///     the character at which to crack the message value.
        /// </param>
        /// <returns>
        ///     string array containing the components of the split message value
        /// </returns>
		public string[] CrackComponents( char segmenting_char )	// COP: receive the segmenting character(s)
        {
            string[] crackedComponents;

			// Every occurrence splits, so empty pieces are kept: "a,,b" split on ',' gives three
			// items, the middle one empty.
			crackedComponents = Value.Split( new char[] { segmenting_char } );	// COP: allow it to be generic at the caller's choice...

			return crackedComponents;
		}

		#region IsValid() group
		public override object Clone()
		{
			return new xAPASCIIValue( this );
		}

		/// <summary>
		/// Implement the IIsValid interface
		/// </summary>
		public override bool IsValid( IIsValidFailure reason )
		{
			// Any text is accepted for an ASCII value, so the flag is set on every call and
			// IsValid() then short-circuits.
			IsValidated = true;

			return true;
		}

		#endregion

		#region IComparable group

        /// <summary>
        /// CompareTo bool;
        /// derivation override.  compares object and returns result.
        /// </summary>
        /// <param name="obj">xAPASCIIValue or string to compare against</param>
        /// <returns>0 if values compare equal, otherwise -1 if less than or 1 if greater than</returns>
        public override int CompareTo(object obj)
        {
            // check for the really easy cases for equivalence...
            if( obj is xAPASCIIValue )
            {
                // Compare reference
                if ( object.ReferenceEquals( this, obj ) )
                    return 0;

                // refer to value...
                xAPASCIIValue rhs = obj as xAPASCIIValue;
                // This is culture-sensitive string comparison rather than ordinal, so the order
                // can depend on the current culture.
                return Value.CompareTo( rhs.Value );
            }
            else if( obj is string )
            {
                // refer to value...
                return Value.CompareTo( (obj as string) );
            }

            // Any other type, null included, is rejected instead of being treated as unequal.
            throw ( new System.ArgumentException( "object is not a xAPASCIIValue or a String" ) );
        }

		#endregion
	}
	#endregion	// class xAPASCIIValue

	#endregion	// Concrete xAPPairValue class(es)
}
