using System;

using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// An xAP address: vendor.device.instance[.subinstance...][:subaddress[...]]. The part before
	/// ':' is the logical name. In an address that allows wildcards, '*' stands for one whole
	/// component and '>' for one or more components at the end of a part.
	/// </summary>
	[Serializable]
	public abstract class xAPAddressBase : xAPASCIIValue
	{
		public const char COMPONENT_SEP = '.';
		public const char SUBADDRESS_SEP = ':';
		public const string WILDCARD_ONE = "*";
		public const string WILDCARD_REST = ">";

		private static readonly char[] ILLEGAL_CHARS = { '{', '}', '=', '!' };

		/// <summary>
		/// Stores the text unchecked; IsValid reports a bad address later.
		/// </summary>
		public xAPAddressBase( string address )
			: base( address )
		{
		}

		public xAPAddressBase( xAPAddressBase rhs )
			: base( rhs )
		{
		}

		public xAPAddressBase( string vendor, string device, string instance )
			: base( string.Join( COMPONENT_SEP.ToString(), new string[] { vendor, device, instance } ) )
		{
		}

		/// <summary>
		/// Only targets may hold wildcards.
		/// </summary>
		protected virtual bool WildcardsAllowed
		{
			get { return false; }
		}

		public bool HasSubaddress
		{
			get { return Value.IndexOf( SUBADDRESS_SEP ) >= 0; }
		}

		/// <summary>
		/// The address without its subaddress.
		/// </summary>
		public string LogicalName
		{
			get
			{
				int colon = Value.IndexOf( SUBADDRESS_SEP );
				return ( colon < 0 ) ? Value : Value.Substring( 0, colon );
			}
		}

		/// <summary>
		/// The last component: the subaddress's last part, or else the instance.
		/// </summary>
		public string LastInstance
		{
			get { return Value.Substring( Value.LastIndexOfAny( new char[] { COMPONENT_SEP, SUBADDRESS_SEP } ) + 1 ); }
		}

		public override bool IsValid( IIsValidFailure reason )
		{
			string[] parts = Value.Split( SUBADDRESS_SEP );
			string fault = null;
			if ( parts.Length > 2 )
			{
				fault = "more than one subaddress separator";
			}
			else
			{
				for ( int p = 0; p < parts.Length && fault == null; p++ )
				{
					string[] components = parts[p].Split( COMPONENT_SEP );
					bool open_ended = components[components.Length - 1] == WILDCARD_REST;
					if ( p == 0 && components.Length < 3 && !( WildcardsAllowed && open_ended ) )
					{
						fault = "fewer than three components (vendor.device.instance)";
					}
					for ( int c = 0; c < components.Length && fault == null; c++ )
					{
						fault = ComponentFault( components[c], c == components.Length - 1 );
					}
				}
			}
			if ( fault != null )
			{
				if ( reason != null ) { reason.SetReason( string.Format( "The address '{0}' is invalid: {1}", Value, fault ) ); }
				return false;
			}
			IsValidated = true;
			return true;
		}

		private string ComponentFault( string component, bool last )
		{
			if ( component.Length == 0 )
			{
				return "an empty component";
			}
			if ( component == WILDCARD_ONE || component == WILDCARD_REST )
			{
				if ( !WildcardsAllowed )
				{
					return "wildcards are allowed only in a target";
				}
				return ( component == WILDCARD_REST && !last ) ? "'>' must be the last component" : null;
			}
			foreach ( char c in component )
			{
				if ( char.IsWhiteSpace( c ) || char.IsControl( c ) || Array.IndexOf( ILLEGAL_CHARS, c ) >= 0
					|| c == WILDCARD_ONE[0] || c == WILDCARD_REST[0] )
				{
					return string.Format( "the character '{0}' is not allowed in '{1}'", c, component );
				}
			}
			return null;
		}

		/// <summary>
		/// Matches two addresses, either of which may hold wildcards, ignoring case. The logical
		/// names and the subaddresses match separately; an address without a subaddress matches
		/// one with a subaddress only when its logical name ends in '>'.
		/// </summary>
		public bool CompareAddressTo( xAPAddressBase rhs )
		{
			if ( rhs == null ) { throw new ArgumentNullException( "rhs" ); }

			string[] lhs_parts = Value.Split( SUBADDRESS_SEP );
			string[] rhs_parts = rhs.Value.Split( SUBADDRESS_SEP );

			if ( !ComponentsMatch( lhs_parts[0].Split( COMPONENT_SEP ), rhs_parts[0].Split( COMPONENT_SEP ) ) )
			{
				return false;
			}
			if ( lhs_parts.Length > 1 && rhs_parts.Length > 1 )
			{
				return ComponentsMatch( lhs_parts[1].Split( COMPONENT_SEP ), rhs_parts[1].Split( COMPONENT_SEP ) );
			}
			if ( lhs_parts.Length == rhs_parts.Length )
			{
				return true;
			}
			string logical_without_sub = ( lhs_parts.Length == 1 ) ? lhs_parts[0] : rhs_parts[0];
			return logical_without_sub.EndsWith( COMPONENT_SEP + WILDCARD_REST ) || logical_without_sub == WILDCARD_REST;
		}

		private static bool ComponentsMatch( string[] lhs, string[] rhs )
		{
			int i = 0;
			for ( ; i < lhs.Length && i < rhs.Length; i++ )
			{
				if ( lhs[i] == WILDCARD_REST || rhs[i] == WILDCARD_REST )
				{
					return true;
				}
				if ( lhs[i] != WILDCARD_ONE && rhs[i] != WILDCARD_ONE && string.Compare( lhs[i], rhs[i], true ) != 0 )
				{
					return false;
				}
			}
			return i == lhs.Length && i == rhs.Length;
		}

		/// <summary>
		/// Exact comparison with another address or a string, ignoring case.
		/// </summary>
		public override int CompareTo( object obj )
		{
			if ( obj is xAPAddressBase )
			{
				return string.Compare( Value, ( (xAPAddressBase) obj ).Value, true );
			}
			else if ( obj is string )
			{
				return string.Compare( Value, (string) obj, true );
			}
			throw new ArgumentException( "object is not a xAPAddressBase or a String" );
		}
	}
}
