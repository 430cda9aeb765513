using System;



namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	///		The XAP Index position
	/// </summary>
	/// <remarks>
	///		The separator between the terms. It must be of the format (+|-)?n+. If the sign prefix is not provided, it defaults to '+'. For methods that accept 1 item positioning information, the '+' indicates insertion before, the '-' insertion after. For methods accepting 2 items positioning information (swap), the '+' indicates going upwards in the hierarchy, the '-' going downwards.
	/// </remarks>
	public class xAPIndexPosition : xAPASCIIValue
	{
		#region	STRUCTURES / ENUMERATIONS

		/// <summary>
		///		The relative position of the index
		/// </summary>
		/// <remarks>
		///		Enumeration of the positions on the index line. +/- indicates relative position
		/// </remarks>
		public enum	RELATIVE_POSITION
		{
            /// <summary>
            ///		An absolute index position has been specified
            /// </summary>
            ABSOLUTE  = 0,

			/// <summary>
			///		A positive index position has been specified
			/// </summary>
			POSITIVE,

			/// <summary>
			///		A negative index position has been specified
			/// </summary>
			NEGATIVE
		}

		#endregion

		#region	Public Constants

		/// <summary>
		///		The default (absolute zero) index position
		/// </summary>
		public static readonly string BASE_LEVEL = "0" ;

		#endregion


		#region CONSTRUCTORS

		/// <summary>
		/// Default constructor 
		/// </summary>
		public xAPIndexPosition()
		{
			// The default is absolute position zero, stored as the text "0".
			Value	= BASE_LEVEL ;
		}

		/// <summary>
		///		Construct given the formatted value
		/// </summary>
		/// <param name="formatted_value">
		///		The formatted position to use (precisely the value you wouldfind in xAPSubject)
		///</param>
		/// <exception cref="System.ArgumentNullException">
		///		The formatted value cannot be null
		///</exception>
		/// <exception cref="System.FormatException">
		///		The fomatted text is incorrectly formatted, or xAPIndexPosition is invalid
		///</exception>
		public xAPIndexPosition(string formatted_value)
		{
			if(formatted_value == null)
			{
				throw new ArgumentNullException("formatted_value") ;
			}

			// An empty string is rejected here because Relative reads Value[0]. That read would
			// otherwise throw IndexOutOfRangeException instead of FormatException.
			if(formatted_value.Length < 1)
			{
				throw new FormatException("The index position value is incorrectly formatted") ;
			}

			// Value is assigned before validation, because IsValid works by parsing Value through
			// Relative and Index.
			Value = formatted_value ;

			// The reason text is read back from the same holder that IsValid wrote to.
			if(!IsValid(xAPSettings.sm_validity_failure))
			{
				throw new FormatException(
					"xAPIndexPosition is incorrectly formatted: " + xAPSettings.sm_validity_failure.GetReason()) ;
			}
		}

		/// <summary>
		///		Construct an absolute or negative position
		/// </summary>
		/// <param name="index">The index value: negative for negative relative</param>
		public xAPIndexPosition(int index)
		{
			// Non-negative indexes become absolute, and negative ones take the NEGATIVE form.
			if(index < 0)
			{
				Format(RELATIVE_POSITION.NEGATIVE, index) ;
			}
			else
			{
				Format(RELATIVE_POSITION.ABSOLUTE, index) ;
			}
		}

		/// <summary>
		/// Construct the xAP index position
		/// </summary>
		/// <param name="relative">The position relative to another</param>
		/// <param name="index">The index (percentage)</param>
		/// <exception cref="System.FormatException">
		///		If a negative index is given with a position that is not negative
		/// </exception>
		public xAPIndexPosition(RELATIVE_POSITION relative, int index)
		{
			// A negative index is only allowed with NEGATIVE. For example, (POSITIVE, 3) gives
			// "+3" and (ABSOLUTE, 3) gives "3".
			if(index < 0 && relative != RELATIVE_POSITION.NEGATIVE)
			{
				throw new FormatException("Can only set a negative relative position for a negative index position") ;
			}

			Format(relative, index) ;
		}

		#endregion

		#region PROPERTIES

		/// <summary>
		///		Access the relative position
		/// </summary>
		/// <remarks>
		///		Accessor to the relative position [normal, positive (+) or negative (-)]
		/// </remarks>
		/// <exception cref="System.FormatException">
		///		If the value is not set yet or is not parsed correctly. NOTE: Not validated
		/// </exception>
		public RELATIVE_POSITION Relative
		{
			get
			{
				// Only the first character decides: '+' is POSITIVE, '-' is NEGATIVE and a digit
				// is ABSOLUTE. Anything else, a leading space included, throws FormatException.
				if(Value[0] == '+')
				{
					return RELATIVE_POSITION.POSITIVE ;
				}
				else if(Value[0] == '-')
				{
					return RELATIVE_POSITION.NEGATIVE ;
				}
				else if(char.IsDigit(Value[0]))
				{
					return RELATIVE_POSITION.ABSOLUTE ;
				}
				
				throw new FormatException("Index position is incorrectly formatted") ;
			}

			set
			{
				// Keeps the numeric part and rewrites only the prefix. For example, "+7" set to
				// NEGATIVE becomes "-7", and setting ABSOLUTE drops the sign.
				Format(value, Index) ;
			}
		}

		/// <summary>
		///		Get the index value
		/// </summary>
		/// <remarks>
		///		Relative to another thing or absolute
		/// </remarks>
		/// <exception cref="System.FormatException">
		///		If the value is not parsed correctly
		/// </exception>
		public int Index
		{
			get
			{
				int index = 0 ;

				// We have to pick the number out from the thing

				if(Relative != RELATIVE_POSITION.ABSOLUTE)
				{
					// Skips the one-character sign prefix, so "-12" reads "12" while "7" is read
					// whole.
					++index ;
				}

				string v = Value.Substring(index) ;
				// Convert.ToInt32 throws FormatException for non-digits and OverflowException
				// above Int32.MaxValue. IsValid turns either one into a failure reason.
				int    i = Convert.ToInt32(v) ;

				// A second sign after the prefix, as in "+-3", parses as negative and is rejected
				// here.
				if(i < 0)
				{
					throw new ArgumentOutOfRangeException("Index", i, "Index position must be >= 0") ;
				}

				return i ;
			}

			set
			{
				// A negative value forces NEGATIVE. A non-negative value keeps the current prefix,
				// so Relative must already be readable.
				if(value < 0)
				{
					Format(RELATIVE_POSITION.NEGATIVE, value) ;
				}
				else
				{
					Format(Relative, value) ;
				}
			}
		}

		/// <summary>
		///		Get the plain text relative position 
		/// </summary>
		/// <remarks>
		///		This value is a text representation of whether the value is relative to something else or not. The value is decribed in RELATIVE_POSITION. If we are describing a pure absolute position, the value is an empty string
		/// </remarks>
		public string RelativePositionText
		{
			get
			{
				if(Relative != RELATIVE_POSITION.ABSOLUTE)
				{
					// For example, "+5" gives "+" and "-5" gives "-".
					return RelativePositionCharacter(Relative).ToString() ;
				}
				
				return string.Empty ;
			}
		}

		/// <summary>
		///		Is the postion relative at all?
		/// </summary>
		/// <remarks>
		///		Simple accessor to determine if the position is relative
		/// </remarks>
		public bool IsRelative
		{
			get
			{
				return Relative != RELATIVE_POSITION.ABSOLUTE ;
			}
		}

		/// <summary>
		///		Is the postion absolute?
		/// </summary>
		/// <remarks>
		///		Simple accessor to determine if the position is absolutely positioned
		/// </remarks>
		public bool IsAbsolute
		{
			get
			{
				return Relative == RELATIVE_POSITION.ABSOLUTE ;
			}
		}

		#endregion

		#region HELPERS

		private char RelativePositionCharacter(RELATIVE_POSITION posn)
		{
			switch(posn)
			{
				case RELATIVE_POSITION.NEGATIVE: return '-' ;
				case RELATIVE_POSITION.POSITIVE: return '+' ;
				// ABSOLUTE has no sign character, so callers must exclude it before asking for
				// one.
				default:	throw new FormatException("Cannot convert RELATIVE_POSITION.ABSOLUTE to a unique character");
			}
		}

		#endregion

		#region INTERFACE --- xAPASCIIValue

		/// <summary>
		/// Format the xAPIndexPosition
		/// </summary>
		/// <param name="relative">Relative posn</param>
		/// <param name="percentage">value</param>
		private void Format(RELATIVE_POSITION relative, int percentage)
		{
			if(relative != RELATIVE_POSITION.ABSOLUTE)
			{
				// For example, POSITIVE with 25 gives "+25", NEGATIVE with -25 gives "-25", and
				// ABSOLUTE with 25 gives "25".
				Value = string.Format("{0}{1}", RelativePositionCharacter(relative), Math.Abs(percentage).ToString()) ;
			}
			else
			{
				Value = string.Format("{0}", percentage.ToString()) ;
			}
		}

		/// <summary>
		///		Is the value valid, and if it's not valid, why not?
		/// </summary>
		/// <param name="reason">The reason it's not valid</param>
		/// <returns>true if valid, false otherwise</returns>
		/// <remarks>
		///		A valid value has at least 1 character and its relative position and index can be read
		/// </remarks>

		public override bool IsValid(PRINOLOR.Utilities.IIsValidFailure reason)
		{
			// Base rules are checked first, and a failure there ends the check.
			if(!base.IsValid(reason))
			{
				return false ;
			}

			// xAPIndexPosition is (atleast) 1 character in length

			if(Value.Length < 1)
			{
				if(reason != null)
				{
					reason.SetReason("xAPIndexPosition is an incorrect length. Should be a minimum of 1 characters and a maximum of 3 characters.");
				}

				return false ;
			}

			try
			{
				// Reading both properties is the validation itself. Any exception they throw marks
				// the value invalid, and the exception becomes the reason.
				RELATIVE_POSITION type =	Relative ;			// Get the relative position type
				int				  index =	Index ;				// Get the index position
			}

			catch(Exception ex)
			{
				if(reason != null)
				{
					reason.SetReason(ex) ;
				}

				IsValidated = false ;
				return false ;
			}
			// Conforms to xAP grammar

			return true ;
		}

		#endregion
	}
}
