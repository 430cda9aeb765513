using System;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// Specialized xAPPairValue that stores hex strings
	/// </summary>
	[Serializable]
	public class xAPBinaryValue
		: xAPPairValue
	{
		#region Constructors

		/// <summary>
		/// Constructor of an xAPBinaryValue given the value to store
		/// </summary>
		/// <param name="val">Value to store</param>
		public xAPBinaryValue( string val )
			: base( val )
		{
		}

		/// <summary>
		/// A null rhs throws NullReferenceException when rhs.Value is read.
		/// </summary>
		public xAPBinaryValue( xAPBinaryValue rhs )
			: base( rhs.Value )
		{
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Convert to a human-readable string
		/// </summary>
		public override string ToString()
		{
			return this.Value;
		}

		/// <summary>
		/// Separator used
		/// </summary>
		/// <returns>Separator</returns>
		public override char Separator()
		{
			return xAPInfo.xAPGrammar.BINARY_PAIR_SEP;
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Binary values are encoded in Hex.  Each hex digit consumes half a byte. 
		/// Therefore, to calculate how many bytes a binary value occupies, you need to divide the value
		/// in half
		/// </summary>
		public int Length
		{ 
			get
			{
				// Two hex digits per byte, so "0A1F" gives 2; an odd-length value is rounded down,
				// so "0A1" gives 1.
				return Value.Length / 2;
			}
		}

		/// <summary>
		/// Binary values are encoded in Hex.  Retrieves the byte at the given index
		/// of the encoded value.
		/// </summary>
		/// <param name="index">Index to retrieve</param>
		/// <returns>Byte representation of the hex code retrieved</returns>
		public byte GetAt(int index)
		{
			string hex = xAPEncoding.GetBinaryCodeAtIndex(Value, index);
			// AllowHexSpecifier parses digits with no "0x" prefix, so "1F" gives 31.
			return byte.Parse(hex, System.Globalization.NumberStyles.AllowHexSpecifier);
		}

		#endregion

		/// <summary>
		/// Clone the current instance of the object
		/// </summary>
		public override object Clone()
		{
			return new xAPBinaryValue(this);
		}

		#region Validation
		/// <summary>
		/// Determine if the value holds an even number of uppercase hex digits
		/// </summary>
		/// <returns>Whether or not the binary value is valid</returns>
		public override bool IsValid( PRINOLOR.Utilities.IIsValidFailure reason )
		{
			if ( IsValidated )
				// ALREADY VALIDATED.  CLEAR VALIDATED FLAG TO FORCE VALIDATION AGAIN
				return true;

			bool valid = true;

			// BINARY VALUES ARE A MULTIPLE OF 2
			if ( valid )
			{
				// An odd number of digits cannot form whole bytes.
				valid &= ( ( Value.Length % 2 ) == 0 );
				if ( !valid && (reason != null) )
					reason.SetReason( "A binary field must contain an even number of hex digits." );
			}

			// BINARY VALUES CONTAIN HEX DIGITS
			// LETTER MUST BE UPPERCASE
			if ( valid )
			{
				// Lowercase hex letters are rejected because only uppercase appear in this set.
				const string HEX_DIGIT = "0123456789ABCDEF";
				foreach ( char ch in Value )
				{
					valid &= ( HEX_DIGIT.IndexOf( ch ) >= 0 );
				}
				if ( !valid && (reason != null) )
					reason.SetReason( "A binary field must contain an even number of hex digits." );
			}

			IsValidated = valid;

			return valid;
		}
		#endregion

		public override int CompareTo( object obj )
		{
			if ( ( obj is xAPBinaryValue ) )
			{
				if ( object.ReferenceEquals( this, obj ) )
					return 0;

				// String.CompareTo uses culture-sensitive comparison, not ordinal.
				return Value.CompareTo( ( obj as xAPBinaryValue ).Value );
			}
			else if ( obj is string )
			{
				// A plain string may also be compared, matched against Value.
				return Value.CompareTo( obj as string );
			}
			else
				throw new ArgumentException( "object is not a xAPBinaryValue or a String" );
		}
	}
}
