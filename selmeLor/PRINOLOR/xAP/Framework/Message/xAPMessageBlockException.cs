using System;
using System.Runtime.Serialization;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// Raised when a message block lacks a value that is asked of it.
	/// </summary>
	[Serializable]
	public class xAPMessageBlockException : xAPException
	{
		public xAPMessageBlockException( string message, xAPMessageBlock block )
			: base( message )
		{
		}

		protected xAPMessageBlockException( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
		}
	}
}
