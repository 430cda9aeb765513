/*
 * Records one local hub client, keyed by the port in its heartbeat. The constructor takes a valid
 * heartbeat, stamps the current time and builds a sender to that port on loopback. Touch refreshes
 * the stamp, HasExpired compares elapsed time with twice the heartbeat interval, and
 * ForwardMessage sends raw text through the sender.
 */
#region Using directives

using System;

using PRINOLOR.Utilities;

using PRINOLOR.xAP.Framework.Message;

#endregion // Using directives

namespace PRINOLOR.xAP.Framework.Transport
{
	/// <summary>
	/// 
	/// </summary>
	public class xAPHubClientEntry : IIsValid
	{
		#region Private variables

		int m_port;
		xAPHeartbeat m_heartbeat;
		System.DateTime m_timestamp;

		xAPSender m_sender;

		#endregion	// Private variables

		#region Constructors

		public xAPHubClientEntry(xAPHeartbeat heartbeat)
		{
			if(heartbeat == null)
				throw new System.ArgumentNullException("heartbeat");
			if(!heartbeat.IsValid())
				throw new System.ArgumentException("heartbeat is not valid");

			m_heartbeat = new xAPHeartbeat(heartbeat);
			// The port is read once here, and Port, IsValid and ToString use this field
			// afterwards.
			m_port = m_heartbeat.Port;
			m_timestamp = System.DateTime.Now;
			// Messages go to the loopback address, so the client must listen on this host at that
			// port.
			m_sender = new xAPSender(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, m_port));
		}

		#endregion	// Constructors

		#region Accessors

		public xAPHeartbeat Heartbeat { get { return (m_heartbeat); } }
		public int Port { get { return (m_port); } }

		public System.DateTime TimeStamp { get { return(m_timestamp); } set { m_timestamp = value; } }

		#endregion	// Accessors

		#region Public methods

		public void Touch()
		{
			// Resets the point HasExpired measures from. With a 60-second interval, a client
			// touched at least every 120 seconds never expires.
			m_timestamp = System.DateTime.Now;
		}

		public void ForwardMessage(xAPRawMessage message)
		{
			m_sender.SendRawMessage(message.Text);
		}

		// See if the client is still active
		public bool HasExpired()
		{
			// How log has it been since our last touch
			System.TimeSpan diff = System.DateTime.Now.Subtract(m_timestamp);
			
			// Check that if it's greater than 2 heartbeat intervals - if so then IT HAS EXPIRED!
			return(diff.TotalSeconds > (m_heartbeat.Interval * 2));
		}

		#endregion // Public methods

		#region Overrides

		public override string ToString()
		{
			return(String.Format("Hub client {0}/{1} listening on port {2}, last touched at {3}", m_heartbeat.Source.ToString(), m_heartbeat.UID.ToString(), m_port, m_timestamp.ToString()));
		}

		#endregion

		#region IsValid methods

		public bool IsValid()
		{
			return (IsValid(null));
		}
		public bool IsValid(IIsValidFailure reason)
		{
			// A port of 0 or below fails before the heartbeat is checked.
			if(m_port <= 0)
			{
				if(reason != null) reason.SetReason("The Port address cannot be less than or equal to 0");
				return(false);
			}
		
			return(m_heartbeat.IsValid(reason));
		}

		#endregion // IsValid methods
	}
	
}
