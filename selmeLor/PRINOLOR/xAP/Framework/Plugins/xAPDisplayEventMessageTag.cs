using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Plugins
{
	/// <summary>
	/// Display event tag that carries an xAP message.
	/// </summary>
	public class xAPDisplayEventMessageTag : xAPDisplayEventTag
	{
		private xAPMessage m_msg;

		public xAPDisplayEventMessageTag(xAPMessage msg)
		{
			m_msg = msg;
		}

		public xAPMessage Message
		{
			get
			{
				return m_msg;
			}
			set
			{
				m_msg = value;
			}
		}

		/// <summary>
		/// Throws NullReferenceException when the tag was built with a null message or Message was
		/// later set to null.
		/// </summary>
		public override string ToString()
		{
			return this.Message.ToString();
		}
	}
}
