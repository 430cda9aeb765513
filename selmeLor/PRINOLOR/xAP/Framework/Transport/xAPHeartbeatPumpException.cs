using System;
using System.Runtime.Serialization;

namespace PRINOLOR.xAP.Framework.Transport
{
	/// <summary>
	/// Raised when the heartbeat pump has stopped sending heartbeats.
	/// </summary>
	[Serializable]
	public class xAPHeartbeatPumpException : xAPException
	{
		public xAPHeartbeatPumpException(string message)
			: base(message)
		{
		}

		protected xAPHeartbeatPumpException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
