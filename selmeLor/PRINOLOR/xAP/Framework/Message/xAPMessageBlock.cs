using System;
using System.Collections;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace PRINOLOR.xAP.Framework.Message
{
	#region xAPMessageBlock ///////////////////////////////////////////////////

	/// <summary>
	/// Represents a xAP Block containing a number of xAP pairs as well as the block name.
	///
	/// A get/set property called BlockIndex is exposed. This will retrive/set
	/// the block index associated with a block name.
	/// 
	/// The ICloneable interface is supported, allowing xAPMessageBlock objects to be copied.
	/// 
	/// The block contains a set of convenience methods that perform
	/// common tasks associated with xAP message block manipulation.
	/// </summary>
	[Serializable()]
	public class xAPMessageBlock : xAPPairCollectionBase, IComparable, ICloneable, IFormattable
	{
		/// <summary>
		/// The block name. Every public constructor sets it, and IsValid fails while it is null. It
		/// is assigned through the Name setter, except in the copy constructor, which stores a
		/// clone directly.
		/// </summary>
		private xAPBlockName m_name;

		//////////////////////////////////////////////////////////////////////////
		///
		#region Constructors & Cloning

		/// <summary>
		/// Constructor creating an instantiating a message block with its name.
		/// </summary>
		/// <param name="keyword">The block keyword (case sensitive)</param>
		public xAPMessageBlock ( string keyword )
		{
			// A null keyword gives ArgumentNullException and an empty one gives FormatException,
			// so callers can tell the two cases apart.
			if ( keyword == null )
			{
				throw new ArgumentNullException ( "keyword" );
			}

			if ( keyword.Length == 0 )
			{
				throw new FormatException ( "Keyword may not be an empty string" );
			}

			// Assigning through the Name property runs the setter's validity check, so a keyword
			// that yields an invalid block name is rejected with ArgumentException here.
			Name = new xAPBlockName ( keyword );
		}

		/// <summary>
		/// Constructor creating an instantiating a message block with its name and a Blockindexed
		/// value.
		/// </summary>
		/// <param name="keyword">The block keyword (case sensitive)</param>
		/// <param name="block_index">The message block index for the block full name</param>
		public xAPMessageBlock ( string keyword, int block_index )
		{
			if ( keyword == null )
			{
				throw new ArgumentNullException ( "keyword" );
			}

			if ( keyword.Length == 0 )
			{
				throw new FormatException ( "Keyword may not be an empty string" );
			}

			Name = new xAPBlockName ( keyword, block_index );
		}

		/// <summary>
		/// Constructor creating a message block associated with the supplied Message Block Name object
		/// </summary>
		/// <param name="name">The block name object to associate with this block</param>
		public xAPMessageBlock ( xAPBlockName name )
		{
			if ( name == null )
			{
				throw new ArgumentNullException ( "name" );
			}

			// This check runs before the Name setter repeats it, so an invalid name object
			// surfaces as FormatException rather than the setter's ArgumentException.
			if  ( ! name.IsValid ( xAPSettings.sm_validity_failure ) )
			{
				throw new FormatException ( xAPSettings.sm_validity_failure.GetReason ( "Supplied block name is invalid" ) );
			}

			// The caller's object is stored by reference, not copied. A later BlockIndex write on
			// this block changes that same object, and the caller sees the change.
			Name = name;
		}

		/// <summary>
		/// Constructor creating a message block by obtaining a copy of the supplied schema_name,schema_type parameters
		/// and and associating this new block a block name object
		/// </summary>
		/// <param name="schema_name">The schema name component of the block name e.g. 'control'</param>
		/// <param name="schema_type">The schema type component of the block name e.g. 'basic'</param>
		public xAPMessageBlock ( string schema_name, string schema_type )
		{
			if ( schema_name == null )
			{
				throw new ArgumentNullException ( "schema_name", schema_name );
			}
			else if ( schema_name.Length == 0 )
			{
				throw new FormatException ( "schema_name may not be an empty string" );
			}

			if ( schema_type == null )
			{
				throw new ArgumentNullException ( "schema_type", schema_type );
			}
			else if ( schema_type.Length == 0 )
			{
				throw new FormatException ( "schema_type may not be an empty string" );
			}

			// Both components are checked before the name object is built, so an empty schema_name
			// is reported even when schema_type is also bad.
			Name = new xAPBlockName ( schema_name, schema_type );
		}

		/// <summary>
		/// Constructor creating a message block by obtaining a copy of the supplied schema_name,schema_type parameters
		/// and and associating the the new block with a block name object
		/// </summary>
		/// <param name="schema_name">The schema name component of the block name object t be associated with this blockc</param>
		/// <param name="schema_type">The schema type component of the block name object t be associated with this blockc</param>
		/// <param name="block_index">The message block index for the block full name</param>
		public xAPMessageBlock ( string schema_name, string schema_type, int block_index )
		{
			if ( schema_name == null )
			{
				throw new ArgumentNullException ( "schema_name", schema_name );
			}
			else if ( schema_name.Length == 0 )
			{
				throw new FormatException ( "schema_name may not be an empty string" );
			}

			if ( schema_type == null )
			{
				throw new ArgumentNullException ( "schema_type", schema_type );
			}
			else if ( schema_type.Length == 0 )
			{
				throw new FormatException ( "schema_type may not be an empty string" );
			}

			Name = new xAPBlockName ( schema_name, schema_type, block_index );
		}

		/// <summary>
		/// Copy constructor: constructing a message block by obtaining the contents of
		/// an pre-existing valid message block as copied as constructor parameter
		/// </summary>
		/// <param name="rhs">The source block providing the data for construction</param>
		public xAPMessageBlock ( xAPMessageBlock rhs ) : base ( rhs )
		{
			if ( rhs == null )
			{
				throw new ArgumentNullException ( "rhs" );
			}

			// A valid source implies a non-null rhs.m_name, because IsValid returns false for a
			// null name. This makes the Clone call below dereference a set field.
			if ( ! rhs.IsValid ( xAPSettings.sm_validity_failure ) )
			{
				throw new ArgumentException ( xAPSettings.sm_validity_failure.GetReason ( "Invalid message block to be copied to new block" ) );
			}

			// The name is cloned rather than shared, so changing BlockIndex on the copy leaves the
			// source block's name untouched. The setter is bypassed because the source name
			// already passed IsValid.
			m_name = (xAPBlockName) rhs.m_name.Clone ();
		}

		/// <summary>
		/// Provides access to the block name associated with the block name
		/// </summary>
		public xAPBlockName Name
		{
			get
			{
				return m_name;
			}

			set
			{
				if ( value == null )
				{
					throw new ArgumentNullException ( "Name" );
				}

				// Whatever object is assigned is kept by reference. Its IsValid result is only
				// checked at this moment.
				if  ( ! value.IsValid ( xAPSettings.sm_validity_failure ) )
				{
					throw new ArgumentException ( xAPSettings.sm_validity_failure.GetReason ( "Name is invalid" ) );
				}

				m_name = value;
			}
		}

		#endregion

		//////////////////////////////////////////////////////////////////////////
		///
		#region DATETIME/DURATION/INDEX ///////////////////////////////////////////

		/// <summary>
		/// Manipulates the value of the optional DATETIME field as an xAPDateTimeBase object
		/// 
		/// If the DATETIME field was not present in the block, a null object is returned to the caller.
		/// 
		/// When set, the DATETIME field is only written to the block if the supplied value is valid.
		/// </summary>
		public xAPDateTimeBase DateTimeValue
		{
			get 
			{ 
				// Testing presence first lets a missing field read as null instead of reaching Get
				// and Parse.
				if ( ! this.Contains ( xAPInfo.xAPGrammar.DATETIME ) )
				{
					return null;
				}
				xAPPairValue existing_value = this.Get ( xAPInfo.xAPGrammar.DATETIME );
				// The stored text is parsed on every read, and nothing is cached, so each get
				// returns a new object.
				return xAPDateTimeBase.Parse ( existing_value.Value );
			}
			set 
			{ 
				// An invalid value is silently ignored, and any DATETIME field already in the
				// block stays as it was.
				if ( value.IsValid () )
				{
					this.Add ( xAPInfo.xAPGrammar.DATETIME, value.Value);
				}
			}
		}

		/// <summary>
		/// Manipulates the value of the optional xAPInfo.xAPGrammar.FORMATTED_DATE field as a string
		/// 
		/// If the xAPInfo.xAPGrammar.FORMATTED_DATE field was not present in the block, a null object is returned to the caller.
		/// 
		/// </summary>
		public string FormattedDateValue
		{
			get 
			{ 
				if ( ! this.Contains ( xAPInfo.xAPGrammar.FORMATTED_DATE ) )
				{
					return null;
				}
				xAPPairValue existing_value = this.Get ( xAPInfo.xAPGrammar.FORMATTED_DATE );
				return existing_value.Value;
			}
			set 
			{ 
				// No validation is done here. The text is written as given.
				Add ( xAPInfo.xAPGrammar.FORMATTED_DATE, value );
			}
		}

		/// <summary>
		/// Manipulates the value of the optional xAPInfo.xAPGrammar.FORMATTED_TIME field as a string
		/// 
		/// If the xAPInfo.xAPGrammar.FORMATTED_TIME field was not present in the block, a null object is returned to the caller.
		/// 
		/// </summary>
		public string FormattedTimeValue
		{
			get 
			{ 
				if ( ! this.Contains ( xAPInfo.xAPGrammar.FORMATTED_TIME ) )
				{
					return null;
				}
				xAPPairValue existing_value = this.Get ( xAPInfo.xAPGrammar.FORMATTED_TIME );
				return existing_value.Value;
			}
			set 
			{ 
				Add ( xAPInfo.xAPGrammar.FORMATTED_TIME, value );
			}
		}

		/// <summary>
		/// Manipulates the value of the optional DURATION field as an xAPDuration object
		/// 
		/// If the DURATION field was not present in the block, a null object is returned to the caller.
		/// </summary>
		public xAPDuration Duration
		{
			get 
			{ 
				if ( ! this.Contains ( xAPInfo.xAPGrammar.DURATION ) )
				{
					return null;
				}

				// This is a direct cast of the stored pair value. If the field holds some other
				// pair type, the get throws InvalidCastException.
				return (xAPDuration) this.Get ( xAPInfo.xAPGrammar.DURATION );
			}
			set 
			{ 
				this.Add ( xAPInfo.xAPGrammar.DURATION, value);
			}
		}

		/// <summary>
		/// Simple property to get at or over-write the effetive value of the current block index
		/// </summary>
		public int BlockIndex
		{
			// This writes into the shared name object, which may also be held by a caller who
			// supplied it to the xAPBlockName constructor.
			get { return m_name.Index; }
			set { m_name.Index = value; }
		}

		/// <summary>
		/// Simple property to determine if the current block index is type indexed
		/// </summary>
		public bool IsIndexed
		{
			get { return m_name.IsIndexed; }
		}

		#endregion

		//////////////////////////////////////////////////////////////////////////
		///
		#region Convenience methods //////////////////////////////////////////////

		/// <summary> 
		/// Obtains a mandatory, yet optionally empty "Yes" or "NO" field value from the block. If the field is not contained in the block an exception is thrown.
		/// </summary>
		/// <param name="pair_name">The collection key to the yes or no value.</param>
		public bool GetMandatoryYesNo(string pair_name)
		{
			bool retval = false;

			// perform a case insensitive lookup

			if  ( Contains ( pair_name ) )
			{
				xAPPairValue existing_value = Get ( pair_name );

				// ParseYesNo accepts only "Yes" or "No" in any letter case. An empty or other
				// value throws FormatException.
				retval = ParseYesNo ( existing_value.Value );
			}
			else
			{
				// A missing key is reported as FormatException here, whereas the string and
				// integer getters use xAPException or xAPMessageBlockException.
				throw new FormatException ( string.Format( "The mandatory pair value '{0}' was not found.", pair_name ) );
			}

			return retval;
		}

		/// <summary> 
		/// Obtains a optional, yet optionally empty "Yes" or "NO" field value from the block. If the given field is not present
		/// on the block it is not currently repurted.
		/// </summary>
		/// <param name="pair_name">The collection key to the yes or no value.</param>
		/// <param name="default_value_if_not_present">A default value if the entry is not present</param>
		public bool GetOptionalYesNo(string pair_name,bool default_value_if_not_present)
		{
			// The default applies only when the key is absent. A present but malformed value still
			// throws FormatException from ParseYesNo.
			bool retval = default_value_if_not_present;

			// perform a case insensitive lookup

			if  ( Contains ( pair_name ) )
			{
				xAPPairValue existing_value = Get ( pair_name );

				retval = ParseYesNo ( existing_value.Value );
			}
			return retval;
		}

		/// <summary> 
		/// Obtains a valid boolean field value from the block. If the field is not contained in the block an exception is thrown.
		/// </summary>
		/// <param name="pair_name">The collection key to the boolean value.</param>
		public bool GetMandatoryBoolean(string pair_name)
		{
			bool retval = false;

			// perform a case insensitive lookup

			if  ( Contains ( pair_name ) )
			{
				xAPPairValue existing_value = Get ( pair_name );

				// "0" and "1" are accepted here, in addition to "true" and "false" in any case.
				retval = ParseBoolean( existing_value.Value );
			}
			else
			{
				throw new FormatException ( string.Format( "The mandatory pair value '{0}' was not found.", pair_name ) );
			}

			return retval;
		}

		/// <summary> 
		/// Obtains an optional boolean field value from the block. If the given field is not present
		/// on the block it is not currently repurted.
		/// </summary>
		/// <param name="pair_name">The collection key to the boolean value.</param>
		/// <param name="default_value_if_not_present">A default value if the entry is not present</param>
		public bool GetOptionalBoolean(string pair_name,bool default_value_if_not_present)
		{
			bool retval = default_value_if_not_present;

			// perform a case insensitive lookup

			if  ( Contains ( pair_name ) )
			{
				xAPPairValue existing_value = Get ( pair_name );

				retval = ParseBoolean ( existing_value.Value );
			}
			return retval;
		}

		/// <summary> 
		/// Obtains a valid "Yes" or "NO" field value from the block. If the given field is not present
		/// on the block it is not currently repurted. The mandatory flor causes a failure if the field is
		/// not present.
		/// </summary>
		/// <param name="pair_name">The collection key to the yes or no value.</param>
		/// <param name = "mandatory">If true a missing pair field is regarded as an error otherwise
		/// a default value of false is reported</param>
		public bool GetYesNo(string pair_name,bool mandatory)
		{
			// When the key is absent and mandatory is false, the result is false.
			bool retval = false;

			// perform a case insensitive lookup

			if  ( Contains ( pair_name ) )
			{
				xAPPairValue existing_value = Get ( pair_name );

				retval = ParseYesNo ( existing_value.Value );
			}
			else if ( mandatory )
			{
				throw new FormatException ( string.Format( "The mandatory pair value '{0}' was not found.", pair_name ) );
			}

			return retval;
		}

		/// <summary>
		/// Assigns the datetime value to the DatetimeValue overload
		/// </summary>
		/// <param name="datetime">The time to be assigned</param>
		public void Add ( xAPDateTimeBase datetime )
		{
			DateTimeValue = datetime;
		}


		/// <summary>
		/// Assigns the boolean result to a block entry as either a Yes or No depending
		/// on the supplied value
		/// </summary>
		/// <param name="result">True to set positively, false otherwise</param>
		public void AddYesNo ( string keyword, bool result )
		{
			// The literal "Yes" or "No" written here is read back by ParseYesNo in any case, so
			// the value round-trips.
			Add ( keyword, result ? "Yes" : "No" );
		}


		/// <summary>
		/// Validate the block - used by code to provide more reasonable code in the block by centralizing it
		/// Throws a FormatException if the block is mangled
		/// </summary>
		protected void ValidateBlock ()
		{
			// The reason text comes from the shared sm_validity_failure object that this IsValid
			// call just filled. Another validity check must not run between the two calls.
			if ( ! IsValid ( xAPSettings.sm_validity_failure ) )
			{
				throw new FormatException ( xAPSettings.sm_validity_failure.GetReason ( "The xAP message block is malformed" ) );
			}
		}

		/// <summary>
		/// Validate the block alongwith a extra message appended to the Reason - used by code to provide more reasonable code in the block by
		/// centralizing it. Throws a FormatException if the block is mangled
		/// </summary>
		/// <param name = "field">The extra fields disgnostic to be appended to the reason</param>
		protected void ValidateBlock ( string field )
		{
			if ( ! IsValid ( xAPSettings.sm_validity_failure ) )
			{
				// 80 is only the initial capacity. A longer field name simply grows the builder.
				StringBuilder sb = new StringBuilder ( 80 );
				sb.AppendFormat ( "The field '{0}' is not valid in this message block", field );
				throw new FormatException ( xAPSettings.sm_validity_failure.GetReason ( sb.ToString () ) );
			}
		}

		/// <summary>
		/// Assigns one all of the DatatimeValue fields with the values obtained in the datetime object.
		/// May throw exceptions if the supplied value is not valid, as we performs a helper method of
		/// this instance to do the work
		/// </summary>
		/// <param name="datetime">The supplied DateTime container</param>
		public void SetAllDateTimeValues ( xAPDateTimeBase datetime )
		{
			// DateTimeValue is written first. If datetime is invalid that setter skips it, yet
			// FormattedDate and FormattedTime are still written.
			DateTimeValue = datetime;
			FormattedDateValue = datetime.FormattedDate;
			FormattedTimeValue = datetime.FormattedTime;
		}

		/// <summary>
		/// Copies any time values that are present in the source to the current block
		/// </summary>
		/// <param name="block">The source block</param>
		/// <param name="mandatory">A flags field that performs a bitmask check for a mandatory field</param>
		public void RetrieveAllDateTimeValuesIfPossible ( xAPMessageBlock block, xAPDateTimeBase.MANDATORY mandatory )
		{
			// Each field is copied on its own. If a mandatory field is missing, the exception
			// leaves the fields checked before it already copied into this block. Example: with
			// DATETIME | FORMATTED_TIME required and FORMATTED_DATE optional, only a missing
			// DATETIME or FORMATTED_TIME throws.
			if ( block.Contains ( xAPInfo.xAPGrammar.DATETIME ) )
			{
				DateTimeValue = block.DateTimeValue;
			}
            else if ( (int)( mandatory & xAPDateTimeBase.MANDATORY.DATETIME ) > 0 )
            {
				throw new xAPException("DateTime field was not found in source message block");
            }
			if ( block.Contains ( xAPInfo.xAPGrammar.FORMATTED_DATE ) )
			{
				FormattedDateValue = block.FormattedDateValue;
			}
			else if ( ( (int)mandatory & (int) xAPDateTimeBase.MANDATORY.FORMATTED_DATE ) > 0 )
			{
				throw new xAPException("FORMATTED_DATE field was not found in source message block");
			}
			if ( block.Contains ( xAPInfo.xAPGrammar.FORMATTED_TIME ) )
			{
				FormattedTimeValue = block.FormattedTimeValue;
			}
			else if ( ( (int)mandatory & (int)xAPDateTimeBase.MANDATORY.FORMATTED_TIME ) > 0 )
			{
				throw new xAPException("FORMATTED_TIME field was not found in source message block");
			}
		}

		#region ToString overrides /////////////////////////////////////////

		/// <summary>
		/// Identical to calling ToString ( "G", null );
		/// </summary>
		public override string ToString ()
		{
			return ToString ( "G", null );
		}

		/// <summary>
		/// <para>Identical to calling ToString ( format, null );</para>
		/// </summary>
		/// <param name="format">A string with format information, as supported by <see cref="xAPMessageFormatInfo"/></param>
		/// <returns>A string contains the value of the current xAPMessageBlock instance in the specified format</returns>
		public string ToString ( string format )
		{
			return ToString ( format, null );
		}

		/// <summary>
		/// This method forwards on to the formatted method with a null format string.
		/// </summary>
		public string ToString ( IFormatProvider formatProvider )
		{
			return ToString ( (string)null, formatProvider );
		}

		/// <summary>
		/// <para>Formats xAP message blocks according to the formatting instructions supplied in <paramref name="format"/>, and the formatting information supplied in <paramref name="formatProvider"/>. </para>
		/// <para>Valid format instructions are described in <see cref="xAPMessageFormatInfo"/></para>
		/// </summary>
		/// <param name="format">A formatted string of characters</param>
		/// <param name="formatProvider">An object implementing the xAPMessageFormatInfo holding information about the formatting output</param>
		/// <returns>A string containing the formatted output of the block</returns>
		public string ToString ( string format, IFormatProvider formatProvider )
		{
			// Every ToString overload ends here. The "G" default and any null format or provider
			// are resolved by xAPMessageFormatInfo.
			xAPMessageFormatInfo info = xAPMessageFormatInfo.ConstructFormatInfoFromFormatString ( format, formatProvider );

			StringBuilder sb = new StringBuilder ();

			string indent = info.Indent;

			// The layout is the block name line, a BLOCK_START line, one indented pair line per
			// entry, then BLOCK_END. A block with two pairs therefore gives five lines.
			sb.AppendFormat ( "{0}{1}{2}{3}", Name.Value, info.EndOfLine, xAPInfo.xAPGrammar.BLOCK_START,info.EndOfLine );

			// Pairs are written in the order NaturalOrderKeys yields them.
			foreach (string element_name in NaturalOrderKeys)
			{
				xAPPairValue value = this [ element_name ];

				// The separator comes from each value, so different pair value types in one block
				// may be written with different separators.
				sb.AppendFormat ( "{0}{1}{2}{3}{4}", indent, element_name, value.Separator (), value.ToString (), info.EndOfLine );
			}

			// Unless TerminateLastLine is set, the text ends right after BLOCK_END with no line
			// break.
			sb.AppendFormat ( "{0}", xAPInfo.xAPGrammar.BLOCK_END);

			if ( info.TerminateLastLine )
			{
				sb.Append ( info.EndOfLine );
			}

			return sb.ToString ();

		}

		#endregion

		#endregion

		//////////////////////////////////////////////////////////////////////////
		///
		#region Assistant methods //////////////////////////////////////////////

		/// <summary>
		/// Sets up the validity check for a block name, We do not log the results, as this will inflame the debug environment
		/// </summary>
		/// <param name="name">The block name you expect within the block</param>
		/// <param name="type">The type of the block you expect within the block, if this is not important, do not specify a value (e.g. supply null)</param>
		/// <param name="reason">Stores the reason for failure, can be set to null to just get a true or false validity check without a failure reason</param>
		/// <returns>true for a match, false otherwise</returns>
		protected bool SetupFailureReason_BlockName ( string name, string type, PRINOLOR.Utilities.IIsValidFailure reason )
		{
			// A null name throws, but a null reason only suppresses the failure text.
			if ( name == null )
			{
				throw new ArgumentNullException ( "name" );
			}

			// The match ignores case, so "Control" matches "control", even though the failure text
			// says "exactly".
			if ( String.Compare ( Name.MainName, name, true ) != 0 )
			{
				if ( reason != null )
				{

					StringBuilder sb = new StringBuilder ( 80 );

					sb.AppendFormat ( "The Block Name '{0}' does not exactly match the expected name '{1}' for this Schema", this.Name.MainName, name );

					reason.SetReason ( sb.ToString () );
				}
				return false;
			}

			// A null type skips the type check, so any type is accepted.
			if ( type != null && String.Compare ( Name.Type, type, true ) != 0 )
			{
				if ( reason != null )
				{
					StringBuilder sb = new StringBuilder ( 80 );

					sb.AppendFormat ( "The Block Type Name '{0}' does not exactly match the expected type name '{1}' for this Schema", this.Name.Type, type );

					reason.SetReason ( sb.ToString () );
				}
				return false;
			}

			return true;
		}

		/// <summary>
		/// Sets up the validity check for a block name, We do not log the results, as this will inflame the debug environment
		/// </summary>
		/// <param name="name">The block name you expect within the block</param>
		/// <param name="reason">Stores the reason for failure, can be set to null to just get a true or false validity check without a failure reason</param>
		/// <returns>true for a match, false otherwise</returns>
		protected bool SetupFailureReason_BlockName ( xAPBlockName name , PRINOLOR.Utilities.IIsValidFailure reason )
		{
			// This overload relies on xAPBlockName.CompareTo rather than the case-insensitive
			// string compare used by the other overload.
			if ( Name.CompareTo ( name ) != 0 )
			{
				if ( reason != null )
				{

					StringBuilder sb = new StringBuilder ( 80 );

					sb.AppendFormat ( "The Block Name '{0}' does not exactly match the expected name '{1}' for this Schema", this.Name.ToString (), name.ToString () );

					reason.SetReason ( sb.ToString () );
				}
				return false;
			}
			return true;
		}


		/// <summary>
		/// Sets up the validity check for a block name, We do not log the results, as this will inflame the debug environment
		/// </summary>
		/// <param name="name">The block name you expect within the block</param>
		/// <param name="reason">Stores the reason for failure, can be set to null to just get a true or false validity check without a failure reason</param>
		/// <returns>true for a match, false otherwise</returns>
		protected bool SetupFailureReason_BlockNameWithDataParameter ( string name, PRINOLOR.Utilities.IIsValidFailure reason )
		{
			if ( name == null )
			{
				throw new ArgumentNullException ( "name" );
			}

			if ( String.Compare ( Name.MainName, name, true ) != 0 )
			{
				if ( reason != null )
				{
					StringBuilder sb = new StringBuilder ( 80 );
					sb.AppendFormat ( "The Block Name '{0}' does not exactly match the expected name '{1}' for this Schema", this.Name.MainName, name );
					reason.SetReason ( sb.ToString () );
				}
				return false;
			}

			// The type part only has to be non-empty. Its content is not checked.
			if ( Name.Type.Length == 0 )
			{
				if ( reason != null )
				{
					reason.SetReason ( "The Block Type Name data parameter was empty" );
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Sets up the validity check for a key-value pair that must be present but may be empty
		/// </summary>
		/// <param name="keyword">The key string (case sensitive)</param>
		/// <param name="reason">Stores the reason for failure, can be set to null to just get a true or false validity check without a failure reason</param>
		/// <returns>true if the key exists, false otherwise</returns>
		protected bool SetupFailureReason_ContainsMaybeEmpty ( string keyword, PRINOLOR.Utilities.IIsValidFailure reason )
		{
			if ( ! Contains ( keyword ) )
			{
				if ( reason != null )
				{
					StringBuilder sb = new StringBuilder ( 80 );
					sb.AppendFormat ( "The {0} value in this block is mandatory but was not found",keyword);
					reason.SetReason ( sb.ToString () );
				}
				return false;
			}

			return true;
		}

		/// <summary>
		/// Sets up the validity check for a key-value pair that is not empty
		/// </summary>
		/// <param name="keyword">The key string (case sensitive)</param>
		/// <param name="reason">Stores the reason for failure, can be set to null to just get a true or false validity check without a failure reason</param>
		/// <returns>true if the key exists and is not empty, false otherwise</returns>
		protected bool SetupFailureReason_ContainsNonEmpty ( string keyword, PRINOLOR.Utilities.IIsValidFailure reason )
		{
			if ( ! SetupFailureReason_ContainsMaybeEmpty ( keyword, reason ) ) 
				{ return false; }

			// Presence is checked first, so Get is only reached for a key that exists, and a
			// missing key keeps the presence failure text.
			if ( Get (keyword).Value.Length == 0 )
			{
				if ( reason != null )
				{
					StringBuilder sb = new StringBuilder ( 80 );
					sb.AppendFormat ( "The {0} value in this block cannot be empty",keyword);
					reason.SetReason ( sb.ToString () );
				}
				return false;
			}

			return true;
		}

		/// <summary>
		/// keeps code duplication down. Parses a string and returns an int, without catching exception
		/// </summary>
		/// <param name="value">The string to parse</param>
		/// <returns>The result of the conversion</returns>
		/// <exception cref="FormatException">Thrown in the supplied value does not contain a valid integral to parse</exception>
		/// <exception cref="OverflowException">Thrown of the conversion does not fit into the size of an int</exception>
		protected int ParseInt32 ( string value )
		{
			// Convert.ToInt32 returns 0 for a null string instead of throwing, unlike Int32.Parse.
			return Convert.ToInt32 ( value );
		}

		/// <summary>
		/// Obtains a color from its name.
		/// </summary>
		/// <param name="value">The string representation of the color</param>
		/// <returns>The color with the given name</returns>
		public static Color ParseColour ( string value )
		{
			// Color.FromName does not throw for an unrecognised name. It returns a color that is
			// not a known color and has zero ARGB components.
			return Color.FromName ( value );
		}

		/// <summary>
		/// Attempts to parse a string for a Yes or No value. If the value cannot be represented as a boolean value an exception is thrown.
		/// </summary>
		/// <param name="value">The case insensitive string yes or no value</param>
		/// <exception cref="System.FormatException">Thrown upon failure to parse 'Yes' or 'No'</exception>
		/// <returns>True for Yes, false for No</returns>
		public static bool ParseYesNo ( string value )
		{
			// perform and case insensitive test
			if ( String.Compare ( value, "Yes", true ) == 0 )
			{
				return true;
			}
			else if ( String.Compare ( value, "No", true ) == 0 )
			{
				return false;
			}

			// A null value also ends up here, because neither comparison matches null.
			throw new FormatException ( String.Format ( "Yes/No values must contain either 'Yes' or 'No' rather than {0}", value ) );
		}

		/// <summary>
		/// Converts a string value into an ON_OR_OFF enumeration
		/// </summary>
		/// <param name="value">The string value to parse</param>
		/// <exception cref="System.ArgumentException">Thrown if the string being parsed does not correctly represent a valid ON/OFF state</exception>
		/// <returns>The ON_OR_OFF enumeration</returns>
		public static ON_OR_OFF ParseOnOff ( string value )
		{
			// Matching ignores case. Numeric text is also accepted by Enum.Parse, even a number
			// that no member has. A null value throws ArgumentNullException.
			return (ON_OR_OFF) Enum.Parse ( typeof ( ON_OR_OFF ), value, true ); 
		}

		/// <summary>
		/// Attempts to parse a sting as a boolean. '0' and '1' are accepted before resorting to the .NET native representations
		/// </summary>
		/// <param name="value">The string value to parse</param>
		/// <exception cref="System.FormatException">Thrown if the string being parsed does not correctly represent a boolean value</exception>
		/// <returns>The parsed boolean value</returns>
		public static bool ParseBoolean ( string value )
		{
			// "0" and "1" must match exactly. Anything else, such as " 1", goes to bool.Parse,
			// which accepts "true" or "false" in any case and throws for null.
			if ( value == "0") { return false; }
			if ( value == "1") { return true; }
			return bool.Parse ( value );
		}


		/// <summary>
		/// Asserts that a parameter is present. If the parameter is not present an exception is thrown.
		/// </summary>
		/// <param name="name">The key to check for</param>
		/// <exception cref="System.ArgumentNullException">Thrown upon null parameter</exception>
		/// <exception cref="xAPException">Thrown if the key is not present in the block</exception>
		protected void CheckMandatoryParameterPresent ( string name )
		{
			if ( name == null )
			{	
				throw new ArgumentNullException ( "name" );
			}

			if ( ! Contains ( name ) )
			{
				// This throws xAPException, while the getters that follow report empty or missing
				// integers with xAPMessageBlockException.
				throw new xAPException ( string.Format ( "{0} was not specified in the message block", name ) );
			}
		}

		/// <summary>
		/// Retrieve a mandatory parameter field that is interpreted as a string. If the field is empty, or not present in the block, an exception is thrown.
		/// </summary>
		/// <param name="name">The string field name to interpret (case sensitive)</param>
		/// <returns>The string value</returns>
		/// <exception cref="System.ArgumentNullException">Thrown upon null parameter</exception>
		/// <exception cref="xAPMessageBlockException">Thrown when a mandatory parameter is empty</exception>
		public string GetMandatoryNonEmptyStringField ( string name )
		{
			CheckMandatoryParameterPresent ( name );

			string value = Get ( name ).Value;

			// Presence is already enforced above, so only a present but empty value reaches this
			// check.
			if ( value.Length == 0 )
			{
				throw new xAPMessageBlockException ( string.Format ( "{0} cannot be an empty string", name ), this );
			}

			return value;
		}

		/// <summary>
		/// Retrieve a mandatory parameter field that is interpreted as a string which may be empty. If that field is missing from
		/// the block an exception is thrown
		/// </summary>
		/// <param name="name">The string field name to interpret (case sensitive)</param>
		/// <returns>The string value</returns>
		/// <exception cref="System.ArgumentNullException">Thrown upon null parameter</exception>
		/// <exception cref="xAPException">Thrown when a mandatory parameter is not found</exception>
		public string GetMandatoryMaybeEmptyStringField ( string name )
		{
			CheckMandatoryParameterPresent ( name );

			string value = Get ( name ).Value;

			return value;
		}

		/// <summary>
		/// Sets the contents of a mandatory string key field. The field may not be empty
		/// </summary>
		/// <param name="name">The field key</param>
		/// <param name="value">The field value</param>
		public void SetMandatoryNonEmptyStringField ( string name, string value )
		{
			if ( name == null )
			{
				throw new ArgumentNullException ( "name" );
			}

			// Null and empty values are treated alike, and both give FormatException.
			if ( value == null || value.Length == 0  )
			{
				throw new FormatException ( string.Format ( "{0} may not be an empty string", name ) );
			}

			this.Add ( name , value );
		}

		/// <summary>
		/// Sets the contents of a mandatory string key field. The field may be empty
		/// </summary>
		/// <param name="name">The field key</param>
		/// <param name="value">The field value</param>
		public void SetMandatoryMaybeEmptyStringField ( string name, string value )
		{
			if ( name == null )
			{
				throw new ArgumentNullException ( "name" );
			}

			this.Add ( name , value );
		}


		/// <summary>
		/// Retrieve an optional parameter field that is interpreted as a string. If the filed is not present in the block an empty string is returned rather than a null value.
		/// An exception is thrown for null field name values.
		/// </summary>
		/// <param name="name">The string field name to interpret (case sensitive)</param>
		/// <returns>The string value</returns>
		/// <exception cref="System.ArgumentNullException">Thrown upon null parameter</exception>
		public string GetOptionalStringField ( string name )
		{
			if ( name == null )
			{	
				throw new ArgumentNullException ( "name" );
			}

			if ( Contains ( name ) )
			{
				return Get ( name ).Value;
			}
			// The caller cannot tell an absent field from a present but empty one.
			return String.Empty;
		}

		/// <summary>
		/// Sets the contents of an optional string key field. The field may be empty.
		/// </summary>
		/// <param name="name">The field key</param>
		/// <param name="value">The field value</param>
		public void SetOptionalStringField ( string name, string value )
		{
			if ( name == null )
			{
				throw new ArgumentNullException ( "name" );
			}

			// Setting the field to null implies that the field is not to be set in the block

			if ( value == null )
			{
				Remove ( name );
			}
			else
			{
				this.Add ( name, value );
			}
		}

		/// <summary>
		/// Fetches an mandatory integral value from the current block by treating the value extracted be the supplied keyword as an integral field.
		/// </summary>
		/// <param name="name">The pair key field keyword</param>
		/// <returns>The interpreted integer field associated with the key - missing keys result in an exception.</returns>
		/// <exception cref="System.ArgumentNullException">The key is null</exception>
		/// <exception cref="xAPMessageBlockException">Thrown if the key is not present in the block</exception>
		public int GetMandatoryInt32Field ( string name )
		{
			if ( name == null )
			{
				throw new ArgumentNullException ( "name" );
			}

			// This value is never returned, because a missing key throws below.
			int result = xAPPairCollectionBase.ILLEGAL_INDEX;

			// perform a case insensitive lookup

			if  ( Contains ( name ) )
			{
				// Int32.Parse uses the current culture and throws FormatException for non-numeric
				// text. It throws OverflowException for values outside the int range, for example
				// "2147483648".
				result = Int32.Parse ( Get ( name ).Value );
			}
			else
			{
				throw new xAPMessageBlockException ( string.Format ( "{0} was not specified in the message block", name ), this );
			}

			return result;
		}
		/// <summary>
		/// Fetches a mandatory greater than or equal to value from the current block by treating the value extracted be the supplied keyword as an integral field.
		/// </summary>
		/// <param name="name">The pair key field keyword</param>
		/// <returns>The interpreted integer field associated with the key - missing keys result in an exception.</returns>
		/// <exception cref="System.ArgumentNullException">The key is null</exception>
		/// <exception cref="System.ArgumentOutOfRangeException">Thrown if the data field is present but out of bounds</exception>
		/// <exception cref="xAPMessageBlockException">Thrown if the key is not present in the block</exception>
		public int GetMandatoryGEZeroInt32Field ( string name )
		{
			// A missing field is detected through the ILLEGAL_INDEX marker. A present negative
			// value has already thrown ArgumentOutOfRangeException inside the optional getter.
			int result = GetOptionalGEZeroInt32Field ( name );

			if  ( result == xAPPairCollectionBase.ILLEGAL_INDEX )
			{
				throw new xAPMessageBlockException ( string.Format ( "{0} was not specified in the message block", name ), this );
			}

			return result;
		}

		/// <summary>
		/// Fetches an mandatory greater than value from the current block by treating the value extracted be the supplied keyword as an integral field.
		/// </summary>
		/// <param name="name">The pair key field keyword</param>
		/// <returns>The interpreted integer field associated with the key - missing keys result in an exception.</returns>
		/// <exception cref="System.ArgumentNullException">The key is null</exception>
		/// <exception cref="System.ArgumentOutOfRangeException">Thrown if the data field is present but out of bounds</exception>
		/// <exception cref="xAPMessageBlockException">Thrown if the key is not present in the block</exception>
		public int GetMandatoryGTZeroInt32Field ( string name )
		{
			// A present zero or negative value has already thrown inside
			// GetOptionalGTZeroInt32Field before this marker test.
			int result = GetOptionalGTZeroInt32Field ( name );

			if  ( result == xAPPairCollectionBase.ILLEGAL_INDEX )
			{
				throw new xAPMessageBlockException ( string.Format ( "{0} was not specified in the message block", name ), this );
			}

			return result;
		}

		/// <summary>
		/// Fetches an optional integral value from the current block by treating the value extracted be the supplied keyword as an integral field. Missing values are not reported.
		/// </summary>
		/// <param name="name">The pair key field keyword</param>
		/// <returns>The interpreted integer field associated with the key - missing keys result in an ILLEGAL_INDEX.</returns>
		/// <exception cref="System.ArgumentNullException">The key is null</exception>
		public int GetOptionalInt32Field ( string name )
		{
			if ( name == null )
			{
				throw new ArgumentNullException ( "name" );
			}

			// A present value equal to ILLEGAL_INDEX cannot be told apart from a missing key by
			// the caller.
			int result = xAPPairCollectionBase.ILLEGAL_INDEX;

			// perform a case insensitive lookup

			if  ( Contains ( name ) )
			{
				result = Int32.Parse ( Get ( name ).Value );
			}

			return result;
		}

		/// <summary>
		/// Fetches an optional greater than or equal to value from the current block by treating the value extracted be the supplied keyword as an integral field.
		///  Missing values are not reported.
		/// </summary>
		/// <param name="name">The pair key field keyword</param>
		/// <returns>The interpreted integer field associated with the key - missing keys result in an ILLEGAL_INDEX.</returns>
		/// <exception cref="System.ArgumentNullException">The key is null</exception>
		public int GetOptionalGEZeroInt32Field ( string name )
		{
			if ( name == null )
			{
				throw new ArgumentNullException ( "name" );
			}

			int result = xAPPairCollectionBase.ILLEGAL_INDEX;

			if  ( Contains ( name ) )
			{
				result = GetOptionalInt32Field ( name );

				// Zero passes this check. For example, -1 throws, and the exception carries the
				// field name and the value.
				if ( result < 0 )
				{
					throw new ArgumentOutOfRangeException ( name, result, "Field must be >= 0" );
				}
			}

			return result;
		}

		/// <summary>
		/// Fetches an optional greater than to value from the current block by treating the value extracted be the supplied keyword as an integral field.
		/// </summary>
		/// <param name="name">The pair key field keyword</param>
		/// <returns>The interpreted integer field associated with the key - missing keys result in an ILLEGAL_INDEX.</returns>
		/// <exception cref="System.ArgumentNullException">The key is null</exception>
		public int GetOptionalGTZeroInt32Field ( string name )
		{
			if ( name == null )
			{
				throw new ArgumentNullException ( "name" );
			}

			int result = xAPPairCollectionBase.ILLEGAL_INDEX;

			if  ( Contains ( name ) )
			{
				result = GetOptionalInt32Field ( name );

				// Both zero and negative values are rejected here.
				if ( result <= 0 )
				{
					throw new ArgumentOutOfRangeException ( name, result, "Field must be > 0" );
				}
			}

			return result;
		}

		/// <summary>
		/// Add an optional field to the given block. If the field does exist it is then replaced with the supplied value.
		/// </summary>
		/// <param name="name">The field name</param>
		/// <param name="value">The field value</param>
		public void SetOptionalInt32Field ( string name, int value )
		{
			if ( name == null )
			{
				throw new ArgumentNullException ( "name" );
			}

			Add ( name, value );
		}

		/// <summary>
		/// Add an optional field to the given block, but only if the supplied value is greater than or equal to 0.
		/// </summary>
		/// <param name="name">The field name</param>
		/// <param name="value">The field value</param>
		public void SetGEZeroInt32Field ( string name, int value )
		{
			if ( name == null )
			{
				throw new ArgumentNullException ( "name" );
			}

			if ( value >= 0 )
			{
				Add ( name, value.ToString () );
			}
			else
			{
				// A negative value throws, and the block is left unchanged.
				throw new ArgumentOutOfRangeException ( name, value,"Field must be >= 0" );
			}
		}

		/// <summary>
		/// Add an optional field to the given block, but only if the supplied value is greater than to 0.
		/// </summary>
		/// <param name="name">The field name</param>
		/// <param name="value">The field value</param>
		public void SetGTZeroInt32Field ( string name, int value )
		{
			if ( name == null )
			{
				throw new ArgumentNullException ( "name" );
			}

			if ( value > 0 )
			{
				Add ( name, value.ToString () );
			}
			else
			{
				throw new ArgumentOutOfRangeException ( name, value,"Field must be > 0" );
			}
		}
		/// <summary>
		/// Fetches an mandatory float value from the current block by treating the value extracted be the supplied keyword as a formattable number field.
		/// </summary>
		/// <param name="name">The pair key field keyword</param>
		/// <returns>The interpreted float field associated with the key - missing keys result in an exception.</returns>
		/// <exception cref="System.ArgumentNullException">The key is null</exception>
		/// <exception cref="xAPMessageBlockException">Thrown if the key is not present in the block</exception>
		public float GetMandatoryFloatField ( string name, NumberStyles number_styles )
		{
			if ( name == null )
			{
				throw new ArgumentNullException ( "name" );
			}

			// This zero is never returned, because a missing key throws below.
			float result = 0;

			// perform a case insensitive lookup

			if  ( Contains ( name ) )
			{
				// Single.Parse applies number_styles with the current culture's separators, so
				// "1.5" and "1,5" parse differently depending on the culture.
				result = Single.Parse ( Get ( name ).Value, number_styles );
			}
			else
			{
				throw new xAPMessageBlockException ( string.Format ( "{0} was not specified in the message block", name ), this );
			}

			return result;
		}

		/// <summary>
		/// Copies fields from a source xApMessageBlock that have a name that starts with the supplied prefix, followed
		/// by an integral index. The add_function (of type AddIndexedBlockElementDelegate)
		/// allows you to specify a function to copy the element, with parameters representing the index and the pair value's
		/// value.
		/// </summary>
		/// <param name="indexed_element_name_prefix_format">The index block definition prefix ('schema.data[')</param>
		/// <param name="rhs">The source message block that you interested in copying from</param>
		/// <param name="add_function">A callback delegate to copy the element to the destination (this) object</param>
		public void CopyIndexedElementsFrom ( xAPMessageBlock rhs, string indexed_element_name_prefix_format, AddIndexedBlockElementDelegate add_function )
		{
			 foreach (string name in rhs.NaturalOrderKeys)
			    {
			        xAPPairValue brhs = rhs [ name ];
					// The exact type must match, so derived value types and binary values are
					// skipped. Key prefixes are matched ignoring case.
					if ( brhs.GetType () == typeof ( xAPASCIIValue ) )
					{	
						// verify the indexed block prefix against the given field.
					if ( String.Compare ( name, 0, indexed_element_name_prefix_format, 0, indexed_element_name_prefix_format.Length, true ) == 0 )
					{	
						// Yes, its a block of some type, check its an index
						string index_string = name.Substring ( indexed_element_name_prefix_format.Length, name.Length - indexed_element_name_prefix_format.Length );
						// The whole remainder after the prefix must be integer text. For example,
						// prefix "data" and key "data12" give index 12. Non-numeric text throws
						// FormatException, and elements already passed to add_function stay
						// copied.
						int index = Int32.Parse ( index_string );
						add_function ( index, ((xAPASCIIValue)brhs).Value );
					}
				}
			}
		}

		#endregion

		#region Interface overrides ///////////////////////////////////////////////
///
		/// <summary>
		/// Returns an integer representing the relationship between the current instance
		/// and the supplied object. The object be compared to may be a valid xAPBlockName object,
		/// a valid xAPMessageBlock object or a string name representing a block name object.
		/// </summary>
		/// <param name="obj">The object you are comparing to</param>
		/// <exception cref="System.ArgumentException">Thrown is the supplied object is not a valid xAPBlockName, a valid xAPMessageBlock object or a string name</exception>
		/// <returns>An integer representing a eiher less than, equal to, or greater than reltionship</returns>
		public int CompareTo ( object obj )
		{
			int result = -1;

			if ( obj is xAPMessageBlock )
			{
				xAPMessageBlock bobj = (xAPMessageBlock) obj;
				// The other block must be valid, or ArgumentException is thrown before any names
				// are compared.
				if ( ! bobj.IsValid ( xAPSettings.sm_validity_failure ) )
				{
					throw new ArgumentException ( xAPSettings.sm_validity_failure.GetReason ( "Invalid message block object being compared to" ), "obj" );
				}

				// Blocks are ordered by name first. Pair values are looked at only when the names
				// compare equal.
				result = m_name.CompareTo ( bobj.m_name );

				if ( result == 0 )
				{
					foreach ( DictionaryEntry entry in bobj )
					{
						string obj_key = (string) entry.Key;
						xAPPairValue obj_value = (xAPPairValue) entry.Value;

						if ( Contains ( obj_key ) )
						{
							xAPPairValue that_value = null;

							if ( obj_value is xAPBinaryValue )
							{
								that_value = GetBinary ( obj_key );
							}
							else if ( obj_value is xAPASCIIValue )
							{
								that_value = this [ obj_key ];
							}

							result = obj_value.CompareTo ( that_value );
							if ( result != 0 )
							{
								break;
							}
						}
					}
				}
			}
			else if ( obj is xAPBlockName )
			{
				xAPBlockName rhs  = (xAPBlockName) obj;
				if ( ! rhs.IsValid ( xAPSettings.sm_validity_failure ) )
				{
					throw new ArgumentException ( xAPSettings.sm_validity_failure.GetReason ( "Invalid message block name object being compared to" ), "obj" );
				}

				result = m_name.CompareTo ( rhs );
			}
			else if ( obj is string )
			{
				string name = (string) obj;
				// This block's full name is the first operand, as in the other branches, and letter
				// case matters. A positive result means this block sorts after the string.
				result = String.Compare ( this.Name.Value, name, false /* Do NOT ignore case */ );
			}
			else
			{
				throw new ArgumentException ( "object is not a xAPMessageBlock, a xAPBlockName or a string" );
			}

			return result;
		}

		/// <summary>
		/// Copies a message block by copy construction
		/// </summary>
		/// <returns>A new xAPMessageBlock object that is a cloned replica of the current block</returns>
		public object Clone ()
		{
			// Cloning goes through the copy constructor, so cloning an invalid block throws
			// ArgumentException.
			return new xAPMessageBlock ( this );
		}

		/// <summary>
		/// Asserts validity of a xAP message block without giving a reason for failure
		/// </summary>
		public override bool IsValid ()
		{
			// A null reason means a failure records no explanation.
			return IsValid ( null ); // Don't give a reason for failure
		}

		/// <summary>
		/// Asserts validity of a xAP message block by checking the underlying pair collection
		/// and that a valid block name has been assigned
		/// </summary>
		/// <param name="reason">If set to non-null explains why the xAP Message block is not functional</param>
		public override bool IsValid ( PRINOLOR.Utilities.IIsValidFailure reason )
		{
			// The pair collection is checked before the name, so the reason describes the first
			// failure found.
			if ( ! base.IsValid ( reason ) )
			{
				return false;
			}

			// This guards the Name access below, because IsValid would otherwise dereference a
			// null name.
			if ( m_name == null )
			{
				if ( reason != null )
				{
					reason.SetReason ( "The message block has not been assigned a block name yet" );
				}
				return false;
			}
			if ( ! Name.IsValid ( reason ) )
			{
				return false;
			}

			return true;
		}
		#endregion
	}
	#endregion
} // namespace
