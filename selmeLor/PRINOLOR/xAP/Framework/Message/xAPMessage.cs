using System;
using System.Text;

using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// An xAP message: a header (an xAPHeader, or an xAPHeartbeat for a heartbeat) followed by a
	/// body of message blocks, which is empty for a heartbeat.
	/// </summary>
	[Serializable]
	public class xAPMessage : IIsValid, IFormattable
	{
		private xAPHeaderBase m_header;
		private xAPMessageBody m_body;
		private xAPRawMessage m_raw;
		private DateTime m_timestamp;

		/// <summary>
		/// A message with a default header and an empty body.
		/// </summary>
		public xAPMessage()
			: this( new xAPHeader(), new xAPMessageBody(), null, DateTime.Now )
		{
		}

		public xAPMessage( xAPMessage rhs )
			: this( (xAPHeaderBase) rhs.Header.Clone(), new xAPMessageBody( rhs.Body ), rhs.m_raw, rhs.TimeStamp )
		{
		}

		/// <summary>
		/// A message as read from the wire text raw, received at timestamp.
		/// </summary>
		internal xAPMessage( xAPHeaderBase header, xAPMessageBody body, xAPRawMessage raw, DateTime timestamp )
		{
			m_header = header;
			m_body = body;
			m_raw = raw;
			m_timestamp = timestamp;
		}

		public xAPHeaderBase Header
		{
			get { return m_header; }
			set
			{
				if ( value == null ) { throw new ArgumentNullException( "Header" ); }
				m_header = value;
				m_raw = null;
			}
		}

		public xAPMessageBody Body
		{
			get { return m_body; }
		}

		/// <summary>
		/// The text that was received, or for a message built in code its wire text.
		/// </summary>
		public xAPRawMessage Raw
		{
			get { return ( m_raw != null ) ? m_raw : new xAPRawMessage( ToString( "N", null ) ); }
		}

		/// <summary>
		/// When the message was received, or built.
		/// </summary>
		public DateTime TimeStamp
		{
			get { return m_timestamp; }
		}

		public bool IsHeartbeat()
		{
			return m_header is xAPHeartbeat;
		}

		public bool IsValid()
		{
			return IsValid( null );
		}

		public bool IsValid( IIsValidFailure reason )
		{
			return m_header.IsValid( reason ) && m_body.IsValid( reason );
		}

		public override string ToString()
		{
			if ( !IsValid( xAPSettings.sm_validity_failure ) ) { throw new xAPException( xAPSettings.sm_validity_failure.GetReason( "Invalid xAP message" ) ); }
			return ToString( "G", null );
		}

		public string ToString( string format )
		{
			return ToString( format, null );
		}

		/// <summary>
		/// The header, then the blocks, laid out as the format says (see xAPMessageFormatInfo).
		/// </summary>
		public string ToString( string format, IFormatProvider formatProvider )
		{
			xAPMessageFormatInfo fi = xAPMessageFormatInfo.ConstructFormatInfoFromFormatString( format, formatProvider );
			StringBuilder sb = new StringBuilder( m_header.ToString( null, fi ) );
			if ( m_body.Count > 0 )
			{
				if ( !fi.TerminateLastLine )
				{
					sb.Append( fi.EndOfLine );
				}
				sb.Append( m_body.ToString( null, fi ) );
			}
			return sb.ToString();
		}

		/// <summary>
		/// A hex dump: each line holds an offset, 16 bytes in hex and the same bytes as text.
		/// </summary>
		public static string DisplayMessageAsHex( byte[] data )
		{
			StringBuilder sb = new StringBuilder();
			for ( int offset = 0; offset < data.Length; offset += 16 )
			{
				StringBuilder text = new StringBuilder( 16 );
				sb.AppendFormat( "{0:X8}  ", offset );
				for ( int i = offset; i < offset + 16; i++ )
				{
					if ( i < data.Length )
					{
						sb.AppendFormat( "{0:X2} ", data[i] );
						text.Append( ( data[i] >= 0x20 && data[i] < 0x7F ) ? (char) data[i] : '.' );
					}
					else
					{
						sb.Append( "   " );
					}
				}
				sb.AppendFormat( " {0}{1}", text, Environment.NewLine );
			}
			return sb.ToString();
		}
	}
}
