using System;

using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// The name of a message block: main[.type...][.N], where a trailing whole number N of 1 or
	/// more is the block's index, as in "output.state.1".
	/// </summary>
	[Serializable]
	public class xAPBlockName : xAPMultiComponentValue
	{
		public const int NO_INDEX = -1;

		public xAPBlockName( string name )
			: base( name, xAPInfo.xAPGrammar.CLASS_TYPE_SEP )
		{
		}

		public xAPBlockName( string name, int index )
			: base( name, xAPInfo.xAPGrammar.CLASS_TYPE_SEP )
		{
			Index = index;
		}

		public xAPBlockName( string schema_name, string schema_type )
			: base( schema_name, schema_type, xAPInfo.xAPGrammar.CLASS_TYPE_SEP )
		{
		}

		public xAPBlockName( string schema_name, string schema_type, int index )
			: base( schema_name, schema_type, xAPInfo.xAPGrammar.CLASS_TYPE_SEP )
		{
			Index = index;
		}

		public xAPBlockName( xAPBlockName rhs )
			: base( rhs, xAPInfo.xAPGrammar.CLASS_TYPE_SEP )
		{
		}

		/// <summary>
		/// The block's index, or NO_INDEX. Setting it replaces the index; a value of 0 or less
		/// removes it.
		/// </summary>
		public int Index
		{
			get
			{
				int sep = Value.LastIndexOf( ComponentSeparator );
				int index;
				if ( sep > 0 && int.TryParse( Value.Substring( sep + 1 ), System.Globalization.NumberStyles.None, null, out index ) && index > 0 )
				{
					return index;
				}
				return NO_INDEX;
			}
			set
			{
				string name = NameWithoutIndex;
				Value = ( value > 0 ) ? name + ComponentSeparator + value.ToString() : name;
			}
		}

		public bool IsIndexed
		{
			get { return Index != NO_INDEX; }
		}

		private string NameWithoutIndex
		{
			get { return IsIndexed ? Value.Substring( 0, Value.LastIndexOf( ComponentSeparator ) ) : Value; }
		}

		public xAPBlockName NameExcludingIndex
		{
			get { return new xAPBlockName( NameWithoutIndex ); }
		}

		/// <summary>
		/// The first component, e.g. "output" in "output.state.1".
		/// </summary>
		public string MainName
		{
			get { return Primary; }
		}

		/// <summary>
		/// What follows the main name, without the index, e.g. "state" in "output.state.1"; empty
		/// when there is none.
		/// </summary>
		public string Type
		{
			get { return NameExcludingIndex.SubComponents; }
		}

		/// <summary>
		/// A block name needs no type part: "state" is a valid name.
		/// </summary>
		public override bool IsValid( IIsValidFailure reason )
		{
			string fault = ComponentFault();
			if ( fault != null )
			{
				if ( reason != null ) { reason.SetReason( string.Format( "The block name '{0}' is invalid: {1}", Value, fault ) ); }
				return false;
			}
			IsValidated = true;
			return true;
		}

		public override object Clone()
		{
			return new xAPBlockName( this );
		}
	}
}
