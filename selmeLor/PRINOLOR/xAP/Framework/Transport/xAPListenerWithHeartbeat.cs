using System;
using System.Net;

using SOLTEVEX.Utilities;

using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Transport
{
	/// <summary>
	/// A listener that announces itself with a heartbeat. The derived class builds m_heartbeat
	/// and m_pump; Start and Abort run the pump with the listener.
	/// </summary>
	public class xAPListenerWithHeartbeat : xAPListener
	{
		#region Protected variables

		protected xAPHeartbeat m_heartbeat;
		protected xAPHeartbeatPump m_pump;

		#endregion

		#region Constructors

		public xAPListenerWithHeartbeat()
			: base()
		{
		}

		public xAPListenerWithHeartbeat(int port)
			: base(port)
		{
		}

		public xAPListenerWithHeartbeat(IPAddress ip)
			: base(ip)
		{
		}

		public xAPListenerWithHeartbeat(IPEndPoint ip_ep)
			: base(ip_ep)
		{
		}

		/// <summary>
		/// Binds nothing (see xAPListener).
		/// </summary>
		protected xAPListenerWithHeartbeat(bool deferred)
			: base(deferred)
		{
		}

		#endregion

		#region Accessors

		/// <summary>
		/// The heartbeat this listener sends. May be set to null before the pump exists; a new
		/// heartbeat takes the listener's port and goes to the running pump.
		/// </summary>
		public xAPHeartbeat Heartbeat
		{
			get { return m_heartbeat; }
			set
			{
				m_heartbeat = value;
				if (value != null)
				{
					value.Port = LocalEndPoint.Port;
					if (m_pump != null)
						m_pump.Heartbeat = value;
				}
			}
		}

		#endregion

		#region Heartbeat helpers

		/// <summary>
		/// True for a heartbeat with our source, UID and port. The port tells apart two listeners
		/// on one host, which share source and UID.
		/// </summary>
		protected bool IsOwnHeartbeat(xAPHeartbeat hb)
		{
			xAPHeartbeat own = m_heartbeat;
			return (hb != null) && (own != null) && (hb.Port == own.Port)
				&& (string.Compare(hb.RawSource, own.RawSource, true) == 0)
				&& (string.Compare(hb.RawUID, own.RawUID, true) == 0);
		}

		/// <summary>
		/// Sends a copy of our heartbeat with class xap-hbeat.stopped through the application
		/// sender, so it works after the listener socket is closed. A failure is only logged.
		/// </summary>
		protected void SendHeartbeatStoppedMessage()
		{
			if (m_heartbeat == null)
				return;

			try
			{
				xAPHeartbeat stopped = new xAPHeartbeat(m_heartbeat);
				stopped.Class = new xAPHeaderClass(xAPHeartbeat.HEARTBEAT_CLASS, xAPHeartbeat.STOPPED_TYPE);
				xAPMessage message = new xAPMessage();
				message.Header = stopped;
				xAPSender.ApplicationSender.Send(message);
			}
			catch (Exception e)
			{
				selmeLorLogger.Log(selmeLorLogger.Level.Error, e.Message, "xAPListenerWithHeartbeat.SendHeartbeatStoppedMessage");
			}
		}

		#endregion

		#region xAPListener overrides

		public override void Start()
		{
			base.Start();
			m_pump.Start();
		}

		public override void Abort()
		{
			m_pump.Abort();
			base.Abort();
		}

		public override void Abort(object stateInfo)
		{
			m_pump.Abort(stateInfo);
			base.Abort(stateInfo);
		}

		#endregion
	}
}
