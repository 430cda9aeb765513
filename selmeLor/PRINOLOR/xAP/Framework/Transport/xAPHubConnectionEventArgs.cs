using System;

namespace PRINOLOR.xAP.Framework.Transport
{
	/// <summary>
	/// Indicates a hub connection heartbeat has been received
	/// </summary>
	[Serializable]
	public class xAPHubConnectionEventArgs : xAPMessageFromBaseEventArgs, PRINOLOR.xAP.Framework.Message.IxAPTimestampedEvent
	{
		#region Event Handling

		/// <summary>
		/// Constructor of a xAPHubConnectionEventArgs given the received heartbeat 
		/// </summary>
		/// <param name="message">heartbeat message received</param>
		/// <param name="from_ip_ep">Source IP/port of heartbeat</param>
		/// <exception cref="ArgumentNullException">If 'message' is null</exception>
		public xAPHubConnectionEventArgs(PRINOLOR.xAP.Framework.Message.xAPMessage message, System.Net.IPEndPoint from_ip_ep )
			: base( from_ip_ep )
		{
			// The null check must come first because the checks below call members of the message.
			if ( message == null )
				throw new System.ArgumentNullException( "message" );

			// The message is checked for validity before its header type.
			if (!message.IsValid())
				throw new System.ArgumentException("xAPMessage is not valid");

			// Rejecting any header other than xAPHeartbeat means the Heartbeat cast below is never
			// null for an instance built by this constructor.
			if (!(message.Header is PRINOLOR.xAP.Framework.Message.xAPHeartbeat))
				throw new System.ArgumentException("xAPMessage is not a heartbeat message");
			
			m_message = message;
		}
		#endregion

		#region Accessors
		public PRINOLOR.xAP.Framework.Message.xAPHeartbeat Heartbeat
		{
			// Uses an "as" cast, so if the header were not a heartbeat this would return null
			// rather than throw.
			get { return m_message.Header as PRINOLOR.xAP.Framework.Message.xAPHeartbeat; }
		}

		public PRINOLOR.xAP.Framework.Message.xAPMessage Message
		{
			get { return m_message; }
		}

		public DateTime TimeStamp
		{
			// The time comes from the received message, unlike the not-responding events, which
			// record the time the event object is created.
			get { return m_message.TimeStamp; }
		}

		#endregion

		#region Overrides
		public override bool IsValid()
		{
			return this.IsValid( null );
		}

		public override bool IsValid( PRINOLOR.Utilities.IIsValidFailure reason )
		{
			// Repeats both constructor checks, so a message that later becomes invalid or loses
			// its heartbeat header makes this false.
			return ((m_message.IsValid( reason )) && (m_message.Header is PRINOLOR.xAP.Framework.Message.xAPHeartbeat));
		}
		#endregion

		#region Data
		private PRINOLOR.xAP.Framework.Message.xAPMessage m_message;		
		#endregion
	}

	/// <summary>
	/// Indicates a hub connection disconnection heartbeat has been received
	/// </summary>
	[Serializable]
	public class xAPHubDisconnectionEventArgs : xAPHubConnectionEventArgs
	{
		#region Event Handling

		/// <summary>
		/// Constructor of a xAPHubDisconnectionEventArgs given the received heartbeat 
		/// </summary>
		/// <param name="message">heartbeat message received</param>
		/// <param name="from_ip_ep">Source IP/port of heartbeat</param>
		/// <exception cref="ArgumentNullException">If message is null</exception>
		/// <exception cref="ArgumentException">If message is not valid</exception>
		public xAPHubDisconnectionEventArgs(PRINOLOR.xAP.Framework.Message.xAPMessage message, System.Net.IPEndPoint from_ip_ep )
			: base( message, from_ip_ep )
		{			
		}
		#endregion
	}


	/// <summary>
	/// Indicates a client app is no longer sending heartbeats.
	/// </summary>
	[Serializable]
	public class xAPHubClientNotRespondingEventArgs : EventArgs, PRINOLOR.Utilities.IIsValid, PRINOLOR.xAP.Framework.Message.IxAPTimestampedEvent
	{
		#region Event Handling

		/// <summary>
		/// Constructor of a xAPHubClientNotRespondingEventArgs given the heartbeat of the 
		/// app that is not responding
		/// </summary>
		/// <param name="heartbeat">heartbeat of non-responsive xAP client application</param>
		/// <exception cref="ArgumentNullException">If heartbeat is null</exception>
		/// <exception cref="ArgumentException">If heartbeat is not valid</exception>
		public xAPHubClientNotRespondingEventArgs( PRINOLOR.xAP.Framework.Message.xAPHeartbeat heartbeat )
		{
			if ( heartbeat == null )
				throw new System.ArgumentNullException( "heartbeat" );

			if (!heartbeat.IsValid())
				throw new System.ArgumentException("xAPHeartbeat is not valid");
			
			m_heartbeat = heartbeat;
			// Local time at event creation, not when the last heartbeat arrived.
			m_timestamp = DateTime.Now;
		}
		#endregion

		#region Accessors
		public PRINOLOR.xAP.Framework.Message.xAPHeartbeat Heartbeat
		{
			get { return m_heartbeat; }
		}

		public DateTime TimeStamp
		{
			get { return m_timestamp; }
		}

		#endregion

		#region Overrides
		public bool IsValid()
		{
			return this.IsValid( null );
		}

		public bool IsValid( PRINOLOR.Utilities.IIsValidFailure reason )
		{
			// Only the heartbeat is checked; the timestamp is not.
			return ( m_heartbeat.IsValid( reason ) );
		}
		#endregion

		#region Data
		private PRINOLOR.xAP.Framework.Message.xAPHeartbeat m_heartbeat;
		private DateTime m_timestamp;
		#endregion
	}

	/// <summary>
	/// Indicates a hub is no longer sending heartbeats.
	/// </summary>
	[Serializable]
	public class xAPHubNotRespondingEventArgs : EventArgs, PRINOLOR.Utilities.IIsValid, PRINOLOR.xAP.Framework.Message.IxAPTimestampedEvent
	{
		#region Event Handling

		/// <summary>
		/// Constructor of a xAPHubNotRespondingEventArgs given the heartbeat of the 
		/// hub that is not responding
		/// </summary>
		/// <param name="heartbeat">heartbeat of non-responsive xAP hub</param>
		/// <exception cref="ArgumentNullException">If heartbeat is null</exception>
		/// <exception cref="ArgumentException">If heartbeat is not valid</exception>
		public xAPHubNotRespondingEventArgs( PRINOLOR.xAP.Framework.Message.xAPHeartbeat heartbeat )			
		{
			if ( heartbeat == null )
				throw new System.ArgumentNullException( "heartbeat" );

			if (!heartbeat.IsValid())
				throw new System.ArgumentException("xAPHeartbeat is not valid");
			
			m_heartbeat = heartbeat;
			// Local time at event creation, not when the last heartbeat arrived.
			m_timestamp = DateTime.Now;
		}
		#endregion

		#region Accessors
		public PRINOLOR.xAP.Framework.Message.xAPHeartbeat Heartbeat
		{
			get { return m_heartbeat; }
		}

		public DateTime TimeStamp
		{
			get { return m_timestamp; }
		}

		#endregion

		#region Overrides
		public bool IsValid()
		{
			return this.IsValid( null );
		}

		public bool IsValid( PRINOLOR.Utilities.IIsValidFailure reason )
		{
			return ( m_heartbeat.IsValid( reason ) );
		}
		#endregion

		#region Data
		private PRINOLOR.xAP.Framework.Message.xAPHeartbeat m_heartbeat;
		private DateTime m_timestamp;
		#endregion
	}
}
