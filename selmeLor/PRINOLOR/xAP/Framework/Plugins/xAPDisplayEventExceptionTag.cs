using System;

namespace PRINOLOR.xAP.Framework.Plugins
{
	/// <summary>
	/// Display event tag that carries an exception.
	/// </summary>
	public class xAPDisplayEventExceptionTag : xAPDisplayEventTag, IFormattable
	{
		private Exception m_error;

		public xAPDisplayEventExceptionTag(Exception exc)
		{
			m_error = exc;
		}

		public Exception Error
		{
			get { return m_error; }
		}

		/// <summary>
		/// The exception's type, message and stack trace. Does not go through
		/// ToString(format, provider), which subclasses override and which calls back here.
		/// </summary>
		public override string ToString()
		{
			return xAPException.FormatExceptionForOutput(m_error);
		}

		public virtual string ToString(string format, IFormatProvider formatProvider)
		{
			return ToString();
		}
	}
}
