using System.Net;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Windows
{
	/// <summary>
	/// Contract to relate to an incoming or to an outgoing packet
	/// </summary>
	public interface IxAPEventData
	{
		/// <summary>
		/// The endpoint the packet came from, alongside its raw data and parsed form.
		/// </summary>
		IPEndPoint From
		{ get; }

		object Data
		{ get; }

		xAPMessage Message
		{ get; }

		xAPHeartbeat Heartbeat
		{ get; }

		/// <summary>
		/// Heartbeat and message flags tell which of Heartbeat or Message to read.
		/// </summary>
		bool IsHeartbeat
		{ get; }
		
		bool IsMessage
		{ get; }

		/// <summary>
		/// checks if the packet was from the local compuer
		/// </summary>
		/// <returns>true if packet was sent from the local computer</returns>
		bool IsFromLocalComputer();
	}
}
