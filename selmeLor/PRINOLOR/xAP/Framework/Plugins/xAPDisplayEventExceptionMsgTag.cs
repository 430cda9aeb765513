using System;
using System.Text;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Plugins
{
	/// <summary>
	/// Summary description for xAPDisplayEventExceptionMsgTag.
	/// </summary>
	public class xAPDisplayEventExceptionMsgTag : xAPDisplayEventExceptionTag
	{
		private xAPMessage m_msg;

		public xAPDisplayEventExceptionMsgTag(System.Exception exc, xAPMessage msg) : base(exc)
		{
			m_msg = msg;
		}

		public xAPMessage Message 
		{
			get { return m_msg; }
			set	{ m_msg = value; }
		}


		/// <summary>
		/// Converts this object to its string representation using the default
		/// format
		/// </summary>
		/// <returns></returns>
		public override string ToString() 
		{
			// "G" with no provider is passed on to the message's own formatting.
			return ToString("G", null);
		}


		/// <summary>
		/// Converts this object to its string representation based on the specified
		/// format 
		/// </summary>
		/// <param name="format"></param>
		/// <returns></returns>
		public override string ToString(string format, System.IFormatProvider formatProvider)
		{
			StringBuilder buf = new StringBuilder(256);

			// The layout is the error text, a blank line, the formatted message, a blank line,
			// then the base tag's text. Message must not be null here.
			buf.AppendFormat("The following xAP message caused an error: {0}{1}", Error.Message, Environment.NewLine);
			buf.Append(Environment.NewLine);
			buf.Append(Message.ToString(format, formatProvider));
			buf.Append(Environment.NewLine);
			buf.Append(Environment.NewLine);
			buf.Append(base.ToString());
			return buf.ToString();
		}
	}
}
