using System;

namespace PRINOLOR.Utilities
{
	/// <summary>
	/// Holds the last reason given by a failed validity check.
	/// </summary>
	[Serializable]
	public class ReasonForFailure : IIsValidFailure
	{
		/// <summary>
		/// Shared instance used where no caller supplies its own.
		/// </summary>
		public static readonly ReasonForFailure Default = new ReasonForFailure();

		private string m_reason = null;

		public void SetReason( string reason )
		{
			m_reason = reason;
		}

		public void SetReason( Exception ex )
		{
			m_reason = ( ex == null ) ? null : ex.Message;
		}

		public string GetReason()
		{
			return ( m_reason == null ) ? string.Empty : m_reason;
		}

		/// <summary>
		/// The context followed by the reason, e.g. "Invalid header object: no source".
		/// </summary>
		public string GetReason( string context )
		{
			if ( string.IsNullOrEmpty( m_reason ) )
			{
				return context;
			}
			return context + ": " + m_reason;
		}
	}
}
