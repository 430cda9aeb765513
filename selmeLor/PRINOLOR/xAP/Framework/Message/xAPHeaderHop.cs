using System;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// The hop count of a header: how many hubs a message has passed, starting at 1.
	/// </summary>
	[Serializable]
	public class xAPHeaderHop : xAPASCIIValue
	{
		public const int DEFAULT_HOP = 1;

		public xAPHeaderHop()
			: base( DEFAULT_HOP.ToString() )
		{
		}

		/// <summary>
		/// Stores the text unchecked; IsValid reports a bad hop later.
		/// </summary>
		public xAPHeaderHop( string hop )
			: base( hop )
		{
		}

		public xAPHeaderHop( xAPHeaderHop rhs )
			: base( rhs )
		{
		}

		public override bool IsValid( PRINOLOR.Utilities.IIsValidFailure reason )
		{
			int hop;
			if ( !int.TryParse( Value, System.Globalization.NumberStyles.None, null, out hop ) || hop < 1 )
			{
				if ( reason != null ) { reason.SetReason( string.Format( "The hop count '{0}' is not a whole number of 1 or more", Value ) ); }
				return false;
			}
			IsValidated = true;
			return true;
		}

		/// <summary>
		/// Hops compare by number; a string compares as text, ignoring case.
		/// </summary>
		public override int CompareTo( object obj )
		{
			if ( obj is xAPHeaderHop )
			{
				return int.Parse( Value ).CompareTo( int.Parse( ( (xAPHeaderHop) obj ).Value ) );
			}
			else if ( obj is string )
			{
				return string.Compare( Value, (string) obj, true );
			}
			throw new ArgumentException( "object is not a xAPHeaderHop or a String" );
		}

		public override object Clone()
		{
			return new xAPHeaderHop( this );
		}
	}
}
