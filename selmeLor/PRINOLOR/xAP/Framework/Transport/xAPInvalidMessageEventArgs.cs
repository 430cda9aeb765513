using System;
using System.Text;

namespace PRINOLOR.xAP.Framework.Transport
{
	/// <summary>
	/// Indicates a received message is not a valid xAP message
	/// </summary>
	[Serializable]
	public class xAPInvalidMessageEventArgs 
		: xAPMessageFromBaseEventArgs
	{
		#region Event Handling
		/// <summary>
		/// Constructor of a xAPInvalidMessageEventArgs given an error text
		/// </summary>
		/// <param name="error">Error Message</param>
		/// <param name="raw_msg_text">Raw text of xAP message received that caused error. String.Empty, no raw text.</param>
		/// <param name="from_ip_ep">Source of the xAP message received</param>
		/// <exception cref="ArgumentNullException">If error is null</exception>
		/// <exception cref="FormatException">If error is an empty string</exception>
		public xAPInvalidMessageEventArgs( string error, string raw_msg_text, System.Net.IPEndPoint from_ip_ep )
			: base( from_ip_ep )
		{
			// The null check comes before the length check, which would otherwise throw on a null
			// error text.
			if ( error == null )
				throw new System.ArgumentNullException( "error" );

			if ( error.Length == 0 )
				throw new System.FormatException( "Error message cannot be empty" );

			m_exception = null;
			// The raw text is stored as given and may be null; ToString then leaves out the
			// raw-text block.
			m_raw_message_text_received = raw_msg_text;
			m_error_text = error;
		}

		/// <summary>
		/// Constructor of a xAPInvalidMessageEventArgs given an error text
		/// </summary>
		/// <param name="error">Error Message</param>
		/// <param name="raw_msg_text">Raw text of xAP message received that caused error. String.Empty, no raw text.</param>
		/// <param name="from_ip_ep">Source of the xAP message received</param>
		/// <param name="timestamp">Message reception timestamp</param>
		/// <exception cref="ArgumentNullException">If error is null</exception>
		/// <exception cref="FormatException">If error is an empty string</exception>
		public xAPInvalidMessageEventArgs(string error, string raw_msg_text, System.Net.IPEndPoint from_ip_ep, DateTime timestamp)
			: this(error, raw_msg_text, from_ip_ep)
		{
			// Only the timestamp overloads set this field; the other constructors leave it at
			// default(DateTime).
			m_timestamp = timestamp;
		}

		/// <summary>
		/// Constructor of a xAPInvalidMessageEventArgs given the exception to report
		/// </summary>
		/// <param name="e">Exception to report</param>
		/// <param name="raw_msg_text">Raw text of xAP message received that caused error. String.Empty, no raw text.</param>
		/// <param name="from_ip">Source of the xAP message received</param>
		/// <exception cref="ArgumentNullException">If e is null</exception>
		public xAPInvalidMessageEventArgs( System.Exception e, string raw_msg_text, System.Net.IPEndPoint from_ip ) 
			: base( from_ip )
		{
			if ( e == null )
				throw new System.ArgumentNullException( "e" );

			// if message reader exception, then Messge = Error with Inner Exceptions
			if (e is xAPMessageReaderException && e.InnerException != null)
			{
				// For a reader exception the inner message becomes the error text, but the outer
				// exception is still kept in Error so ToString can print its line number and line
				// text.
				m_error_text = e.InnerException.Message;
			}
			else
			{
				m_error_text = e.Message;
			}
			m_exception = e;
			m_raw_message_text_received = raw_msg_text;
		}

		/// <summary>
		/// Constructor of a xAPInvalidMessageEventArgs given the exception to report
		/// </summary>
		/// <param name="e">Exception to report</param>
		/// <param name="raw_msg_text">Raw text of xAP message received that caused error. String.Empty, no raw text.</param>
		/// <param name="from_ip_ep">Source of the xAP message received</param>
		/// <param name="timestamp">Message reception timestamp</param>
		/// <exception cref="ArgumentNullException">If e is null</exception>
		public xAPInvalidMessageEventArgs(Exception e, string raw_msg_text, System.Net.IPEndPoint from_ip_ep, DateTime timestamp)
			: this(e, raw_msg_text, from_ip_ep)
		{
			m_timestamp = timestamp;
		}

		#endregion

		#region Accessors

		public Exception Error
		{
			get { return m_exception; }
		}

		public string ErrorMessage
		{
			get { return m_error_text; }
		}

		public string Message
		{
			get { return m_raw_message_text_received; }
		}

		public DateTime TimeStamp
		{
			get { return m_timestamp; }
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Convert into a human-readalbe string
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder( 256 );

			// Newlines inside the error text become ". " so the error stays on one output line.
			sb.AppendFormat( "Error Message: {0}{1}", ErrorMessage.Replace( Environment.NewLine, ". " ), Environment.NewLine );

			// Error is not serialized, so after deserialization this cast yields null and the
			// line-number entry is left out.
			xAPMessageReaderException me = Error as xAPMessageReaderException;
			if ( me != null )
			{
				sb.AppendFormat( "Message Line#: {0} - {1}{2}", me.ErrorLineNumber, me.ErrorLine, Environment.NewLine );
			}

			if ( (From != null) )
				sb.AppendFormat( "Received From: {0}{1}", From.ToString(), Environment.NewLine );

			// A blank line separates the summary lines from the raw message text.
			sb.Append( Environment.NewLine );

			if ( m_raw_message_text_received != null )
			{
				sb.Append( m_raw_message_text_received );
				sb.Append( Environment.NewLine );
			}

			return sb.ToString();
		}

		/// <summary>
		/// Check the validity of the object
		/// </summary>
		public override bool IsValid()
		{
			return this.IsValid( null );
		}

		/// <summary>
		/// Validity depends only on the error text; the raw text, source and exception are not
		/// checked.
		/// </summary>
		public override bool IsValid( PRINOLOR.Utilities.IIsValidFailure reason )
		{
			// ERROR MESSAGE CANNOT BE EMPTY
			if ( (m_error_text == null) || (m_error_text.Length == 0) )
				return false;

			return true;
		}
		#endregion

		#region Data

		/// <summary>
		/// The exception is excluded from serialization, while the error text above is kept as a
		/// plain string and survives it.
		/// </summary>
		[NonSerialized]
		private Exception m_exception;

		private string m_raw_message_text_received;
		private string m_error_text;
		private DateTime m_timestamp;
		#endregion

	}
}
