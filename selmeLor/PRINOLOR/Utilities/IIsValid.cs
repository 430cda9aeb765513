using System;

namespace PRINOLOR.Utilities
{
	/// <summary>
	/// Implemented by objects that can check their own content.
	/// </summary>
	public interface IIsValid
	{
		bool IsValid();

		/// <summary>
		/// Checks the content and, when it is not valid, tells why through reason (which may be
		/// null).
		/// </summary>
		bool IsValid( IIsValidFailure reason );
	}

	/// <summary>
	/// Receives the reason why a validity check failed.
	/// </summary>
	public interface IIsValidFailure
	{
		void SetReason( string reason );
		void SetReason( Exception ex );
		string GetReason();
		string GetReason( string context );
	}
}
