using System;
using System.Text;
using System.Runtime.Serialization;

namespace PRINOLOR.xAP.Framework
{
	/// <summary>
	/// Base of the exceptions raised by the xAP framework.
	/// </summary>
	[Serializable]
	public class xAPException : Exception
	{
		public xAPException( string message )
			: base( message )
		{
		}

		public xAPException( string message, Exception innerException )
			: base( message, innerException )
		{
		}

		protected xAPException( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
		}

		/// <summary>
		/// The type, message and stack trace of the exception, then of each inner exception in
		/// turn.
		/// </summary>
		public static string FormatExceptionForOutput( Exception ex )
		{
			StringBuilder sb = new StringBuilder();
			for ( Exception e = ex; e != null; e = e.InnerException )
			{
				if ( e != ex )
				{
					sb.AppendFormat( "Inner exception:{0}", Environment.NewLine );
				}
				sb.AppendFormat( "{0}: {1}{2}", e.GetType().FullName, e.Message, Environment.NewLine );
				if ( e.StackTrace != null )
				{
					sb.AppendFormat( "{0}{1}", e.StackTrace, Environment.NewLine );
				}
			}
			return sb.ToString();
		}
	}
}
