using System;

using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// A value made of components joined by a separator, such as the class "xAPBSC.event": the
	/// primary component comes before the first separator, the sub-components after it.
	/// </summary>
	[Serializable]
	public abstract class xAPMultiComponentValue : xAPASCIIValue
	{
		private static readonly char[] ILLEGAL_CHARS = { '{', '}', '=', '!' };

		private readonly char m_separator;

		/// <summary>
		/// Stores the text unchecked; IsValid reports a bad value later.
		/// </summary>
		public xAPMultiComponentValue( string full_name, char separator )
			: base( full_name )
		{
			m_separator = separator;
		}

		public xAPMultiComponentValue( xAPMultiComponentValue rhs, char separator )
			: base( rhs )
		{
			m_separator = separator;
		}

		public xAPMultiComponentValue( string primary, string sub_components, char separator )
			: base( primary + separator + sub_components )
		{
			m_separator = separator;
		}

		public string FullName
		{
			get { return Value; }
			set { Value = value; }
		}

		public string Primary
		{
			get
			{
				int sep = Value.IndexOf( m_separator );
				return ( sep < 0 ) ? Value : Value.Substring( 0, sep );
			}
			set { Value = Join( value, SubComponents ); }
		}

		/// <summary>
		/// The text after the first separator; empty when there is none.
		/// </summary>
		public string SubComponents
		{
			get
			{
				int sep = Value.IndexOf( m_separator );
				return ( sep < 0 ) ? string.Empty : Value.Substring( sep + 1 );
			}
			set { Value = Join( Primary, value ); }
		}

		protected char ComponentSeparator
		{
			get { return m_separator; }
		}

		protected string Join( string primary, string sub_components )
		{
			return string.IsNullOrEmpty( sub_components ) ? primary : primary + m_separator + sub_components;
		}

		/// <summary>
		/// Why the components are malformed (an empty one, white space or grammar characters), or
		/// null when they are not.
		/// </summary>
		protected string ComponentFault()
		{
			foreach ( string component in Value.Split( m_separator ) )
			{
				if ( component.Length == 0 )
				{
					return "an empty component";
				}
				foreach ( char c in component )
				{
					if ( char.IsWhiteSpace( c ) || char.IsControl( c ) || Array.IndexOf( ILLEGAL_CHARS, c ) >= 0 )
					{
						return string.Format( "the character '{0}' is not allowed", c );
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Valid when both the primary and the sub-components are present and well formed.
		/// </summary>
		public override bool IsValid( IIsValidFailure reason )
		{
			string fault = ComponentFault();
			if ( fault == null && SubComponents.Length == 0 )
			{
				fault = "no sub-component after the primary one";
			}
			if ( fault != null )
			{
				if ( reason != null ) { reason.SetReason( string.Format( "'{0}' is invalid: {1}", Value, fault ) ); }
				return false;
			}
			IsValidated = true;
			return true;
		}

		/// <summary>
		/// Compares with another value or a string, ignoring case.
		/// </summary>
		public override int CompareTo( object obj )
		{
			if ( obj is xAPMultiComponentValue )
			{
				return string.Compare( Value, ( (xAPMultiComponentValue) obj ).Value, true );
			}
			else if ( obj is string )
			{
				return string.Compare( Value, (string) obj, true );
			}
			throw new ArgumentException( "object is not a xAPMultiComponentValue or a String" );
		}
	}
}
