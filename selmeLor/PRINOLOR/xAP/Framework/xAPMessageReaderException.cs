/*
 * Reports a failure while reading an xAP message, optionally keeping the offending line's text and
 * its 1-based line number. Every constructor that takes a line throws ArgumentNullException on
 * null, and the ones that take a number also reject values below 1.
 */
using System;

namespace PRINOLOR.xAP.Framework
{
	/// <summary>
	/// This Exception class is designed for the use by the xAP Framework internally.
	/// </summary>
	[Serializable()]
	public class xAPMessageReaderException : xAPException
	{
		/// <summary>
		/// Left null by the two message-only constructors, so ErrorLine can return null.
		/// </summary>
		string m_line;
		/// <summary>
		/// Stays 0 when no number is passed; since a supplied number is at least 1, a value of 0
		/// means none was given.
		/// </summary>
		int m_line_number;

		public xAPMessageReaderException(string message)
			: base(message)
		{ }

		public xAPMessageReaderException(string message, Exception innerException)
			: base(message, innerException)
		{ }

		public xAPMessageReaderException(string message, string line)
			: base(message)
		{
			if (line == null) {
				throw new ArgumentNullException("line");
			}
			m_line = line;
		}

		public xAPMessageReaderException(string msg, string line, Exception innerException)
			: base(msg, innerException)
		{
			if (line == null) {
				throw new ArgumentNullException("line");
			}
			m_line = line;
		}

		public xAPMessageReaderException(string msg, string line, int line_number)
			: base(msg)
		{
			if (line == null) {
				throw new ArgumentNullException("line");
			}
			// This check runs after the null test, so a null line with line number 0 reports the
			// null argument.
			if (line_number < 1) {
				throw new ArgumentOutOfRangeException("line_number", line_number, "line number cannot be less than 1");
			}
			m_line = line;
			m_line_number = line_number;
		}

		public xAPMessageReaderException(string msg, string line, int line_number, Exception innerException)
			: base(msg, innerException)
		{
			if (line == null) {
				throw new ArgumentNullException("line");
			}
			if (line_number < 1) {
				throw new ArgumentOutOfRangeException("line_number", line_number, "line number cannot be less than 1");
			}
			m_line = line;
			m_line_number = line_number;
		}

		public string ErrorLine
		{
			get
			{
				return m_line;
			}
		}

		public int ErrorLineNumber
		{
			get
			{
				return m_line_number;
			}
		}
	}
}
