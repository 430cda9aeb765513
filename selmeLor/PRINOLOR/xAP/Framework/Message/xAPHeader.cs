using System;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// The "xap-header" block that starts every xAP message other than a heartbeat.
	/// </summary>
	[Serializable]
	public class xAPHeader : xAPHeaderBase
	{
		/// <summary>
		/// A header with the default fields taken from xAPConfig.
		/// </summary>
		public xAPHeader()
			: base()
		{
		}

		/// <summary>
		/// An empty header; with FILTERING it serves as a filter pattern.
		/// </summary>
		public xAPHeader( FILTERING filter )
			: base( filter )
		{
		}

		/// <summary>
		/// An empty header, to be filled in field by field (as the message reader does).
		/// </summary>
		public xAPHeader( bool empty )
			: base( empty )
		{
		}

		public xAPHeader( xAPHeader rhs )
			: base( rhs )
		{
		}

		public override xAPInfo.HEADER_TYPE GetHeaderType()
		{
			return xAPInfo.HEADER_TYPE.XAP_HEADER;
		}

		public override object Clone()
		{
			return new xAPHeader( this );
		}
	}
}
