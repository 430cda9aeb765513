using System;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// The "xap-hbeat" header of a heartbeat message, which an application sends every Interval
	/// seconds while it runs ("xap-hbeat.alive") and once when it stops ("xap-hbeat.stopped").
	/// A hub client adds the Port on which it listens.
	/// </summary>
	[Serializable]
	public class xAPHeartbeat : xAPHeaderBase
	{
		/// <summary>
		/// The Port of a heartbeat that names none.
		/// </summary>
		public const int UNKNOWN_PORT_NUMBER = -1;

		public const string HEARTBEAT_CLASS = "xap-hbeat";
		public const string ALIVE_TYPE = "alive";
		public const string STOPPED_TYPE = "stopped";

		/// <summary>
		/// An alive heartbeat with the default fields and interval taken from xAPConfig.
		/// </summary>
		public xAPHeartbeat()
			: base()
		{
			Class = new xAPHeaderClass( HEARTBEAT_CLASS, ALIVE_TYPE );
			Interval = xAPConfig.HeartbeatInterval;
		}

		/// <summary>
		/// An empty heartbeat header, to be filled in field by field (as the message reader does).
		/// </summary>
		public xAPHeartbeat( bool empty )
			: base( empty )
		{
		}

		public xAPHeartbeat( xAPHeartbeat rhs )
			: base( rhs )
		{
		}

		public override xAPInfo.HEADER_TYPE GetHeaderType()
		{
			return xAPInfo.HEADER_TYPE.XAP_HEARTBEAT;
		}

		public override object Clone()
		{
			return new xAPHeartbeat( this );
		}

		/// <summary>
		/// Seconds between heartbeats; 0 when the field is missing or not a number.
		/// </summary>
		public int Interval
		{
			get { return GetNumber( xAPInfo.HEADER_KEYWORD_TYPE.INTERVAL, 0 ); }
			set { Add( xAPInfo.HEADER_KEYWORD_TYPE.INTERVAL, new xAPASCIIValue( value.ToString() ) ); }
		}

		/// <summary>
		/// The port on which the sender listens; UNKNOWN_PORT_NUMBER when the field is missing or
		/// not a number.
		/// </summary>
		public int Port
		{
			get { return GetNumber( xAPInfo.HEADER_KEYWORD_TYPE.PORT, UNKNOWN_PORT_NUMBER ); }
			set { Add( xAPInfo.HEADER_KEYWORD_TYPE.PORT, new xAPASCIIValue( value.ToString() ) ); }
		}

		public bool IsAlive
		{
			get { return IsOfType( ALIVE_TYPE ); }
		}

		public bool IsStopped
		{
			get { return IsOfType( STOPPED_TYPE ); }
		}

		private bool IsOfType( string type )
		{
			return Contains( xAPInfo.HEADER_KEYWORD_TYPE.CLASS )
				&& string.Compare( Class.FullName, HEARTBEAT_CLASS + xAPInfo.xAPGrammar.CLASS_TYPE_SEP + type, true ) == 0;
		}

		private int GetNumber( xAPInfo.HEADER_KEYWORD_TYPE keyword_type, int missing )
		{
			int number;
			if ( Contains( keyword_type ) && int.TryParse( Get( keyword_type ).Value, out number ) )
			{
				return number;
			}
			return missing;
		}
	}
}
