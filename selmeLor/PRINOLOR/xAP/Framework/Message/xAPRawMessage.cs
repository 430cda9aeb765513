using System;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// The wire text of an xAP message, exactly as it was received or is to be sent.
	/// </summary>
	[Serializable]
	public class xAPRawMessage
	{
		private readonly string m_text;

		public xAPRawMessage( string text )
		{
			if ( text == null ) { throw new ArgumentNullException( "text" ); }
			m_text = text;
		}

		public string Text
		{
			get { return m_text; }
		}
	}
}
