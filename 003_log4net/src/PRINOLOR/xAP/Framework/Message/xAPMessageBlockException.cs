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
		[NonSerialized]
		private readonly xAPMessageBlock m_block;

		public xAPMessageBlockException( string message, xAPMessageBlock block )
			: base( message )
		{
			m_block = block;
		}

		protected xAPMessageBlockException( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
		}

		/// <summary>
		/// The block at fault; null after deserialization.
		/// </summary>
		public xAPMessageBlock Block
		{
			get { return m_block; }
		}
	}
}
