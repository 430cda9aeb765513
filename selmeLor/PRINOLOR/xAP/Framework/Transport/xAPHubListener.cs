#region Using directives

using System;
using System.Collections.Generic;

using PRINOLOR.Utilities;

using PRINOLOR.xAP.Framework.Message;

#endregion // Using directives

namespace PRINOLOR.xAP.Framework.Transport
{
	/// <summary>
	/// 
	/// </summary>
	public class xAPHubListener : xAPListenerWithHeartbeat
	{
		#region Private variables

		private HubConnectionHandler m_eventHubClientConnected;
		private HubConnectionHandler m_eventHubClientRenewed;
		private HubDisconnectionHandler m_eventHubClientDisconnected;
		private HubClientNotRespondingHandler m_eventHubClientNotResponding;
		private xAPListener.MessageReceivedHandler m_eventHubHeartbeatReceived;

		protected Dictionary<int, xAPHubClientEntry> m_hub_clients = new Dictionary<int, xAPHubClientEntry>();

		#endregion // Private variables

		#region Public delegates

		public delegate void HubConnectionHandler(object sender, xAPHubConnectionEventArgs event_args);
		public event HubConnectionHandler eventHubClientConnected
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { m_eventHubClientConnected += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { m_eventHubClientConnected -= value; }
		}

		public delegate void HubDisconnectionHandler(object sender, xAPHubDisconnectionEventArgs event_args);
		public event HubDisconnectionHandler eventHubClientDisconnected
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { m_eventHubClientDisconnected += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { m_eventHubClientDisconnected -= value; }
		}

		public event HubConnectionHandler eventHubClientRenewed
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { m_eventHubClientRenewed += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { m_eventHubClientRenewed -= value; }
		}

		public delegate void HubClientNotRespondingHandler(object sender, xAPHubClientNotRespondingEventArgs event_args);
		public event HubClientNotRespondingHandler eventHubClientNotResponding
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { m_eventHubClientNotResponding += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { m_eventHubClientNotResponding -= value; }
		}

		public event xAPListener.MessageReceivedHandler eventHubHeartbeatReceived
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { m_eventHubHeartbeatReceived += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { m_eventHubHeartbeatReceived -= value; }
		}

		#endregion // Public delegates

		#region Accessors

		public int ClientsConnected
		{
			get { return(m_hub_clients.Count); }
		}

		#endregion // Accessors

		#region Event forwarders

		public void FireEventHubClientConnected(object sender, xAPHubConnectionEventArgs event_args)
		{
			if(event_args == null)
				throw new System.ArgumentNullException("event_args");
			if(!event_args.IsValid())
				throw new System.ArgumentException("EventArgs is invalid");

			if(m_eventHubClientConnected != null)
				m_eventHubClientConnected(sender, event_args);
		}

		public void FireEventHubClientRenewed(object sender, xAPHubConnectionEventArgs event_args)
		{
			if(event_args == null)
				throw new System.ArgumentNullException("event_args");
			if(!event_args.IsValid())
				throw new System.ArgumentException("EventArgs is invalid");

			if(m_eventHubClientRenewed != null)
				m_eventHubClientRenewed(sender, event_args);
		}

		public void FireEventHubDisconnected(object sender, xAPHubDisconnectionEventArgs event_args)
		{
			if(event_args == null)
				throw new System.ArgumentNullException("event_args");
			if(!event_args.IsValid())
				throw new System.ArgumentException("EventArgs is invalid");

			if(m_eventHubClientDisconnected != null)
				m_eventHubClientDisconnected(sender, event_args);
		}

		public void FireEventHubClientNotResponding(object sender, xAPHubClientNotRespondingEventArgs event_args)
		{
			if(event_args == null)
				throw new System.ArgumentNullException("event_args");
			if(!event_args.IsValid())
				throw new System.ArgumentException("EventArgs is invalid");

			if(m_eventHubClientNotResponding != null)
				m_eventHubClientNotResponding(sender, event_args);
		}

		public void FireEventHubHeartbeatReceived(object sender, xAPMessageEventArgs event_args)
		{
			if(event_args == null)
				throw new System.ArgumentNullException("event_args");
			if(!event_args.IsValid())
				throw new System.ArgumentException("EventArgs is invalid");

			if(m_eventHubHeartbeatReceived != null)
				m_eventHubHeartbeatReceived(sender, event_args);
		}

		#endregion // Event forwarders

		#region Constructors

		/// <summary>
		///	Initializes a new instance of the <see cref="xAPHubListener"/> class
		/// using a random port number and using IPAddress.Any as an IP address
		/// </summary>
		public xAPHubListener() : base()
		{
			Setup();
		}

		/// <summary>
		///	Initializes a new instance of the <see cref="xAPHubListener"/> class
		/// using a random port number and using the default values of all keys in the heartbeat
		/// with exception of the port number.
		/// </summary>
		/// <param name="heartbeat">Heartbeat to use</param>
		public xAPHubListener(xAPHeartbeat heartbeat) : base()
		{
			if((heartbeat != null) && (!heartbeat.IsValid()))
				throw new System.ArgumentException("Invalid heartbeat object", "heartbeat");

			Heartbeat = heartbeat;
			Setup();
		}

		/// <summary>
		///	Initializes a new instance of the <see cref="xAPHubListener"/> class
		/// using the supplied port number and using IPAddress.Any as the IP address
		/// </summary>
		/// <param name="port">Port to listen on</param>
		public xAPHubListener(int port) : base(port)
		{
			Setup();
		}

		/// <summary>
		///	Initializes a new instance of the <see cref="xAPHubListener"/> class
		/// using the supplied heartbeat.
		/// </summary>
		/// <param name="heartbeat">Heartbeat to use</param>
		/// <param name="port">Port to listen on</param>
		public xAPHubListener(xAPHeartbeat heartbeat, int port) : base(port)
		{
			if((heartbeat != null) && (!heartbeat.IsValid()))
				throw new System.ArgumentException("Invalid heartbeat object", "heartbeat");

			Heartbeat = heartbeat;
			Setup();
		}

		/// <summary>
		///	Initializes a new instance of the <see cref="xAPHubListener"/> class
		/// using the supplied IP address and a random port number
		/// </summary>
		/// <param name="ip">IP address to use</param>
		public xAPHubListener(System.Net.IPAddress ip) : base(ip)
		{
			if(ip == null)
				throw new System.ArgumentNullException("ip");

			Setup();
		}

		/// <summary>
		///	Initializes a new instance of the <see cref="xAPHubListener"/> class
		/// using the supplied heartbeat and IP address
		/// </summary>
		/// <param name="heartbeat">Heartbeat to use</param>
		/// <param name="ip">IP address to use</param>
		public xAPHubListener(xAPHeartbeat heartbeat, System.Net.IPAddress ip) : base(ip)
		{
			if((heartbeat != null) && (!heartbeat.IsValid()))
				throw new System.ArgumentException("Invalid heartbeat object", "heartbeat");
			if(ip == null)
				throw new System.ArgumentNullException("ip");

			Heartbeat = heartbeat;
			Setup();
		}

		/// <summary>
		///	Initializes a new instance of the <see cref="xAPHubListener"/> class
		///	using the supplied IPEndPoint.
		/// </summary>
		/// <param name="ip_ep">LocalEndPoint to use</param>
		public xAPHubListener(System.Net.IPEndPoint ip_ep) : base(ip_ep)
		{
			if(ip_ep == null)
				throw new System.ArgumentNullException("ip_ep");

			Setup();
		}

		/// <summary>
		///	Initializes a new instance of the <see cref="xAPHubListener"/> class
		///	using the supplied heartbeat and IPEndPoint.
		/// </summary>
		/// <param name="heartbeat">Heartbeat to use</param>
		/// <param name="ip_ep">LocalEndPoint to use</param>
		public xAPHubListener(xAPHeartbeat heartbeat, System.Net.IPEndPoint ip_ep) : base(ip_ep)
		{
			if((heartbeat != null) && (!heartbeat.IsValid()))
				throw new System.ArgumentException("Invalid heartbeat object", "heartbeat");
			if(ip_ep == null)
				throw new System.ArgumentNullException("ip_ep");

			Heartbeat = heartbeat;
			Setup();
		}

		#endregion // Constructors

		#region Setup

		private void Setup()
		{
			SOLTEVEX.xAP.Diagnostics.xAPPerformanceCounters.Initialise();

			// Check that we have a heartbeat or make one
			if(m_heartbeat == null)
				m_heartbeat = new xAPHeartbeat();

			// Fix the port number in the heartbeat
			m_heartbeat.Port = LocalEndPoint.Port;

			// Build our pump from the heartbeat that was generated
			m_pump = new xAPHeartbeatPump(m_heartbeat);
		}

		#endregion // Setup

		#region xAPListener overrides

		protected override void OnMessageReceived(xAPMessage message, System.Net.IPEndPoint from_ip_ep)
		{
			if(message == null)
				throw new System.ArgumentNullException("message");
			if(!message.IsValid())
				throw new System.ArgumentException("xAPMessage is not valid");
			if(from_ip_ep == null)
				throw new System.ArgumentNullException("from_ip_ep");

			// Stays false for remote messages and non-heartbeats, so those always reach the base
			// handler; only own heartbeats and some stop heartbeats from local clients are held
			// back.
			bool suppress_event = false;

			SOLTEVEX.Utilities.selmeLorLogger.LogTrace(String.Format("Receive '{0}'", message.ToString("l")), "xAPHubListener.OnMessageReceived");

			// We need to do some message processing in this case
			if(OriginatesFromSameHost(from_ip_ep))
			{
				SOLTEVEX.Utilities.selmeLorLogger.LogTrace("Local message", "xAPHubListener.OnMessageReceived");
				SOLTEVEX.xAP.Diagnostics.xAPPerformanceCounters.RegisterMessageSend();
	
				// Do we have a heartbeat message on our hands
				if(message.IsHeartbeat())
				{
					// Safe only because IsHeartbeat was checked first; any other header type would
					// make this cast throw.
					xAPHeartbeat hb = (xAPHeartbeat) message.Header;
	
					// Our own heartbeat is the clock for expiring silent clients, so the client
					// check runs once per own heartbeat interval.
					if(IsOwnHeartbeat(hb))
					{
						OnOwnHeartbeatReceived(message, from_ip_ep);
						suppress_event = true;
					}
					else
					{
						suppress_event = OnLocalHeartbeatReceived(message, from_ip_ep);
					}
				}
			}
			else
			{
				SOLTEVEX.xAP.Diagnostics.xAPPerformanceCounters.RegisterMessageReceive();
			}
	
			if(!suppress_event)
				base.OnMessageReceived(message, from_ip_ep);

			// Forwarding runs after the events and whether or not the event was suppressed, so
			// every client also gets heartbeats, including our own and its own.
			SendOnToHubClients(message.Raw, from_ip_ep);
		}

		// The message is unparsable but at least future-proof it
		// but stilll send it onward
		protected override void OnInvalidMessage(xAPInvalidMessageEventArgs event_args)
		{
			// Send it on, we don't care about the contents
			SendOnToHubClients(new xAPRawMessage(event_args.Message), event_args.From);

			base.OnInvalidMessage(event_args);
		}

		// The message isn't any version we understand but at least future-proof it
		// but stilll send it onward
		protected override void OnUnknownMessage(xAPUnknownMessageEventArgs event_args)
		{
			// Send it on, we don't care about the version info
			SendOnToHubClients(new xAPRawMessage(event_args.Message), event_args.From);

			base.OnUnknownMessage(event_args);
		}

		#endregion // xAPListener overrides

		#region Message handlers

		// Check if our IP address is the same as the from location
		protected bool OriginatesFromSameHost(System.Net.IPEndPoint from_ip_ep)
		{
			return(from_ip_ep.Address.Equals(xAPTransportInfo.GetListeningIP()));
		}

		#endregion // Message handlers

		#region Event handlers

		protected virtual void OnOwnHeartbeatReceived(xAPMessage message, System.Net.IPEndPoint from_ip_ep)
		{
			if(message == null)
				throw new System.ArgumentNullException("message");
			if(!message.IsValid())
				throw new System.ArgumentException("xAPMessage is not valid");
			if(from_ip_ep == null)
				throw new System.ArgumentNullException("from_ip_ep");

			SOLTEVEX.Utilities.selmeLorLogger.LogTrace("OnOwnHeartbeatReceived", "xAPHubListener.OnOwnHeartbeatReceived");
			
			// Process client entries
			CheckHubClients();
	
			// Fire event
			this.FireEventHubHeartbeatReceived(this, new xAPMessageEventArgs(message, from_ip_ep));
		}

		protected virtual void CheckHubClients()
		{
			// Expired entries are gathered first and removed after the loop, because removing from
			// a Dictionary while enumerating it throws.
			List<xAPHubClientEntry> clients_to_disconnect = new List<xAPHubClientEntry>();

			foreach(xAPHubClientEntry entry in m_hub_clients.Values)
			{
				// An override of OnHubClientNotResponding can return false to keep an expired
				// entry; it is checked again on the next own heartbeat.
				if((entry.HasExpired()) && OnHubClientNotResponding(entry))
				{
					// Delay so that we don't end up removing the key from a collection that's being enumerated
					clients_to_disconnect.Add(entry);
				}
			}

			foreach(xAPHubClientEntry entry in clients_to_disconnect)
			{
				SOLTEVEX.Utilities.selmeLorLogger.Log(SOLTEVEX.Utilities.selmeLorLogger.Level.Info, String.Format("Expiring client {0} on port {1}", entry.ToString(), entry.Port.ToString()), "CheckHubClients");
				m_hub_clients.Remove(entry.Port);
				SOLTEVEX.xAP.Diagnostics.xAPPerformanceCounters.RegisterHubClientDisconnect();
			}
		}

		/// <summary>
		/// Override to veto removal on a stop heartbeat; returning false keeps the entry and lets
		/// the event through to listeners.
		/// </summary>
		protected virtual bool CanHubClientBeDisconnected(xAPMessage message, System.Net.IPEndPoint from_ip_ep)
		{
			if(message == null)
				throw new System.ArgumentNullException("message");
			if(!message.IsValid())
				throw new System.ArgumentException("xAPMessage is not valid");
			if(from_ip_ep == null)
				throw new System.ArgumentNullException("from_ip_ep");

			// Default behaviour: allow whatever hub is registered on this port to be disconnected
			return(true);
		}

		protected virtual void OnHubClientDisconnected(xAPMessage message, System.Net.IPEndPoint from_ip_ep)
		{
			if(message == null)
				throw new System.ArgumentNullException("message");
			if(!message.IsValid())
				throw new System.ArgumentException("xAPMessage is not valid");
			if(from_ip_ep == null)
				throw new System.ArgumentNullException("from_ip_ep");

			SOLTEVEX.xAP.Diagnostics.xAPPerformanceCounters.RegisterHubClientDisconnect();

			// Fire event
			FireEventHubDisconnected(this, new xAPHubDisconnectionEventArgs(message, from_ip_ep));
		}

		/// <summary>
		/// Returns whether the expired entry should be removed; the event fires either way.
		/// </summary>
		protected virtual bool OnHubClientNotResponding(xAPHubClientEntry hub_client_entry)
		{
			if(hub_client_entry == null)
				throw new System.ArgumentNullException("hub_client_entry");
			if(!hub_client_entry.IsValid())
				throw new System.ArgumentException("HubClientEntry is not valid");

			// Fire event
			FireEventHubClientNotResponding(
				this,
				new xAPHubClientNotRespondingEventArgs(hub_client_entry.Heartbeat)
			);

			// Default behaviour: confirm that the given client no longer exists
			return(true);
		}

		/// <summary>
		/// Returns true when the heartbeat should be kept from the base message event, which
		/// happens only for a stop from a registered client that was removed.
		/// </summary>
		protected virtual bool OnLocalHeartbeatReceived(xAPMessage message, System.Net.IPEndPoint from_ip_ep)
		{
			if(message == null)
				throw new System.ArgumentNullException("message");
			if(!message.IsValid())
				throw new System.ArgumentException("xAPMessage is not valid");
			if(from_ip_ep == null)
				throw new System.ArgumentNullException("from_ip_ep");

			SOLTEVEX.Utilities.selmeLorLogger.LogTrace("", "xAPHubListener.OnLocalHeartbeatReceived");

			xAPHeartbeat heartbeat_message = (xAPHeartbeat) message.Header;
			bool suppress_event = false;

			int port = heartbeat_message.Port;

			// Check that the port is valid - just in case!
			if(port != xAPHeartbeat.UNKNOWN_PORT_NUMBER)
			{
				if(heartbeat_message.IsStopped)
				{
					// Is the client we've heard stopping already registered
					if(m_hub_clients.ContainsKey(port))
					{
						xAPHubClientEntry hub_client_entry = m_hub_clients[port];
						// The entry is removed before the event fires, so handlers already see the
						// reduced ClientsConnected.
						if((hub_client_entry != null) && (CanHubClientBeDisconnected(message, from_ip_ep)))
						{
							SOLTEVEX.Utilities.selmeLorLogger.LogTrace(String.Format("Removing client {0} {1}", from_ip_ep.ToString(), hub_client_entry.ToString()), "xAPHubListener.OnLocalHeartbeatReceived (stopped)");
							m_hub_clients.Remove(port);

							// Fire off our own event
							OnHubClientDisconnected(message, from_ip_ep);

							suppress_event = true;
						}
					}
					else
					{
						string name_field = heartbeat_message.Source.LogicalName;
						SOLTEVEX.Utilities.selmeLorLogger.Log(
							SOLTEVEX.Utilities.selmeLorLogger.Level.Info,
							String.Format("Could not find hub client entry for port {0}. Did {1} already disconnect?",
								port.ToString(),
								name_field
								),
							"xAPHubListener.OnLocalHeartbeatReceived (stopped)"
							);
					}
				}
				else if(heartbeat_message.IsAlive)
				{
					// Is this a renewal of an existing hub client
					if(m_hub_clients.ContainsKey(port))
					{
						xAPHubClientEntry hub_client_entry = m_hub_clients[port];
						SOLTEVEX.Utilities.selmeLorLogger.LogTrace(String.Format("Renewing client connection {0} {1}", from_ip_ep.ToString(), hub_client_entry.ToString()), "xAPHubListener.OnLocalHeartbeatReceived (alive)");
						// Update the hub_client_entry
						OnHubClientConnectionRenewed(hub_client_entry, message, from_ip_ep);
						// Renewals and new connections are not suppressed, so alive heartbeats
						// from clients still raise the base message event.
						suppress_event = false;
					}
					else
					{
						// Keyed on port alone, since all local clients share one address; this
						// skips the hub's own port even if its heartbeat was not recognised as
						// ours.
						if(LocalEndPoint.Port != port) // Make sure we don't add our own entry
						{
							SOLTEVEX.Utilities.selmeLorLogger.LogTrace(String.Format("New client detected on port {0}", port), "xAPHubListener.OnLocalHeartbeatReceived (alive)");
							// Create a new entry
							xAPHubClientEntry hub_client_entry = new xAPHubClientEntry(heartbeat_message);
							SOLTEVEX.Utilities.selmeLorLogger.LogTrace(String.Format("New client {0}", hub_client_entry.ToString()), "xAPHubListener.OnLocalHeartbeatReceived (alive)");
							// Add it to the list
							OnHubClientConnected(hub_client_entry, message, from_ip_ep);
							suppress_event = false;
						}
					}
				}
			}

			// We want to suppress the event if its a legitimate heartbeat
			return(suppress_event);
		}

		protected virtual void OnHubClientConnectionRenewed(xAPHubClientEntry hub_client_entry, xAPMessage message, System.Net.IPEndPoint from_ip_ep)
		{
			if(hub_client_entry == null)
				throw new System.ArgumentNullException("hub_client_entry");
			if(!hub_client_entry.IsValid())
				throw new System.ArgumentException("HubClientEntry is not valid");
			if(message == null)
				throw new System.ArgumentNullException("message");
			if(!message.IsValid())
				throw new System.ArgumentException("Message is not valid");
			if(from_ip_ep == null)
				throw new System.ArgumentNullException("from_ip_ep");

			SOLTEVEX.Utilities.selmeLorLogger.LogTrace(String.Format("{0} {1}", from_ip_ep.ToString(), hub_client_entry.ToString()), "xAPHubListener.OnHubClientConnectionRenewed");
			
			// Reinforce the heartbeat on the hub client
			hub_client_entry.Touch();
			
			// Fire event
			FireEventHubClientRenewed(this, new xAPHubConnectionEventArgs(message, from_ip_ep));
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate port, so callers must check ContainsKey first as
		/// OnLocalHeartbeatReceived does.
		/// </summary>
		protected virtual void OnHubClientConnected(xAPHubClientEntry hub_client_entry, xAPMessage message, System.Net.IPEndPoint from_ip_ep)
		{
			if(hub_client_entry == null)
				throw new System.ArgumentNullException("hub_client_entry");
			if(!hub_client_entry.IsValid())
				throw new System.ArgumentException("HubClientEntry is not valid");
			if(message == null)
				throw new System.ArgumentNullException("message");
			if(!message.IsValid())
				throw new System.ArgumentException("Message is not valid");
			if(from_ip_ep == null)
				throw new System.ArgumentNullException("from_ip_ep");

			SOLTEVEX.Utilities.selmeLorLogger.LogTrace(String.Format("From {0} - {1}", from_ip_ep.ToString(), hub_client_entry.ToString()), "xAPHubListener.OnHubClientConnected");
			
			// Add the client to our dictionary
			m_hub_clients.Add(hub_client_entry.Port, hub_client_entry);

			SOLTEVEX.xAP.Diagnostics.xAPPerformanceCounters.RegisterHubClientConnect();

			// Fire an event
			FireEventHubClientConnected(this, new xAPHubConnectionEventArgs(message, from_ip_ep));
		}

		/// <summary>
		/// Clients are keyed by port and all reached through loopback, so every local client gets
		/// each message once.
		/// </summary>
		protected virtual void SendOnToHubClients(xAPRawMessage message, System.Net.IPEndPoint from_ip_ep)
		{
			if(message == null)
				throw new System.ArgumentNullException("message");
			if(from_ip_ep == null)
				throw new System.ArgumentNullException("from_ip_ep");

			int count = m_hub_clients.Count;

			if(count > 0)
				SOLTEVEX.Utilities.selmeLorLogger.LogTrace(String.Format("Forward to {0} clients", count), "xAPHubListener.SendOnToHubClients");
			
			// Forward the message to hub clients
			SOLTEVEX.xAP.Diagnostics.xAPPerformanceCounters.HubClientCount = count;

			foreach(xAPHubClientEntry hub_client_entry in m_hub_clients.Values)
			{
				hub_client_entry.ForwardMessage(message);
				SOLTEVEX.xAP.Diagnostics.xAPPerformanceCounters.RegisterHubMessageForward();
			}
		}

		#endregion // Event handlers

		#region Public methods

		public override void Abort()
		{
			Abort(null);
		}
		/// <summary>
		/// The stop heartbeat goes out before the base abort, while the transport can still send
		/// it.
		/// </summary>
		public override void Abort(object stateInfo)
		{
			// Send the Heartbeat.end
			SendHeartbeatStoppedMessage();

			// Reset our counter
			SOLTEVEX.xAP.Diagnostics.xAPPerformanceCounters.HubClientCount = 0;

			// Call the base class version
			base.Abort(stateInfo);
		}
		#endregion // Public methods
	}
}
