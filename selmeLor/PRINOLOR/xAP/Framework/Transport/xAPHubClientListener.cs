using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.ComponentModel;

using SOLTEVEX.Utilities;

using log4net;

using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Transport
{
	/// <summary>
	/// This class is a specialized listener class that will keep track of 
	/// when a hub connects.
	/// </summary>
	public class xAPHubClientListener : xAPListenerWithHeartbeat
	{
		#region Public Delegates

		public delegate void HubConnectionHandler(object sender, xAPHubConnectionEventArgs event_args);

		public event HubConnectionHandler eventHubClientConnectedToHub;

		public delegate void HubNotRespondingHandler(object sender, xAPHubNotRespondingEventArgs event_args);
		public event HubNotRespondingHandler eventHubNotResponding;

		public event xAPListener.MessageReceivedHandler eventHubClientHeartbeatReceived;
		#endregion

		#region Private Variables
		enum HUB_CONNECTION_STATE
		{
			[Description("Currently connected to a Hub")]
			CONNECTED,
			[Description("NOT currently connected to a Hub")]
			NOT_CONNECTED
		}

		private Thread m_heartbeat_monitor_thread;
		/// <summary>
		/// Set by OnMessageReceived when our own heartbeat echo arrives. Each successful wait
		/// resets it, so one echo satisfies only one monitor cycle.
		/// </summary>
		private AutoResetEvent m_hb_echo_received = new AutoResetEvent(false);
		/// <summary>
		/// Starts as not connected, so the first echo always fires the connected event.
		/// </summary>
		private HUB_CONNECTION_STATE m_hub_connection_state = HUB_CONNECTION_STATE.NOT_CONNECTED;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs the rest of the values of the listener
		/// </summary>
		public xAPHubClientListener()
			: base(true)
		{
			xAPHeartbeat heartbeat = new xAPHeartbeat();
			Setup(heartbeat);
		}
		[Obsolete("This constructor deprecated. Let selmeLor work out the right port to use")]
		public xAPHubClientListener(int start_port, int end_port)
			: base(true)
		{
			xAPHeartbeat heartbeat = new xAPHeartbeat();
			Setup(heartbeat, start_port, end_port);
		}
		public xAPHubClientListener(xAPHeartbeat heartbeat)
			: base(true)
		{

			Setup(heartbeat);
		}
		[Obsolete("This constructor deprecated. Let selmeLor work out the right port to use")]
		public xAPHubClientListener(xAPHeartbeat heartbeat, int start_port, int end_port)
			: base(true)
		{
			Setup(heartbeat, start_port, end_port);
		}
		#endregion

		private void Setup(xAPHeartbeat heartbeat)
		{
			// Uses the default port range when the caller gives none.
			Setup(heartbeat, xAPTransportInfo.LISTENER_BASE_PORT, xAPTransportInfo.DEFAULT_MAX_XAP_PORT);
		}

		private void Setup(xAPHeartbeat heartbeat, int start_port, int end_port)
		{
			// Check that the heartbeat is not null
			if (heartbeat == null)
				throw new ArgumentNullException("heartbeat");

			// Check that the heartbeat is valid
			if (!heartbeat.IsValid())
				throw new ArgumentException("Heartbeat is not valid", "heartbeat");

			// Check the start and end port numbers are valid
			if (start_port < xAPTransportInfo.LISTENER_BASE_PORT)
				start_port = xAPTransportInfo.LISTENER_BASE_PORT;

			// An end port at or below the base port is replaced by the default maximum, so passing
			// 0 selects the default range.
			if (end_port <= xAPTransportInfo.LISTENER_BASE_PORT)
				end_port = xAPTransportInfo.DEFAULT_MAX_XAP_PORT;

			// Connect to the first free port
			int port = ListenOnFirstFreeLoopbackPort(start_port, end_port);

			// Check that the port connection was successful
			if (port < xAPTransportInfo.LISTENER_BASE_PORT)
				throw new xAPException("Unable to connect to a free listening port");

			// The bound port is stored in the heartbeat before the pump is built from it, so the
			// pump starts with the port already set.
			m_heartbeat = heartbeat;
			m_heartbeat.Port = port;

			// Create the heartbeat pump
			m_pump = new xAPHeartbeatPump(m_heartbeat);

			// Create the thread that will monitor the sending of heartbeats
			m_heartbeat_monitor_thread = new Thread(new ThreadStart(MonitorHeartbeat));
			// The monitor thread is only created here. Start runs it, and being a background
			// thread it does not keep the process alive.
			m_heartbeat_monitor_thread.Name = "HubClient Heartbeat Monitor";
			m_heartbeat_monitor_thread.IsBackground = true;
		}

		/// <summary>
		/// Fires the event that indicates that the client listener has 
		/// connected to a hub 
		/// </summary>
		/// <param name="sender">The object invoking the event</param>
		/// <param name="event_args">The arguments describing the hub connection</param>
		public void FireEventHubClientConnectedToHub(object sender, xAPHubConnectionEventArgs event_args)
		{
			if (event_args == null)
				throw new ArgumentNullException("event_args");

			if (!event_args.IsValid())
				throw new ArgumentException("EventArgs is invalid");

			// Fire the event that the client listener has connected to a hub
			HubConnectionHandler handler = eventHubClientConnectedToHub;

			// If the handler object is null then there are no objects that are subscribed
			if (handler != null)
			{
				handler(sender, event_args);
			}
		}

		/// <summary>
		/// Fires the event that indicates that the hub is not sending 
		/// heartbeats or has stopped responding. 
		/// </summary>
		/// <param name="sender">The object invoking the event</param>
		/// <param name="event_args">The arguments describing the heartbeat that got no response</param>
		public void FireEventHubNotResponding(object sender, xAPHubNotRespondingEventArgs event_args)
		{
			if (event_args == null)
				throw new ArgumentNullException("event_args");

			if (!event_args.IsValid())
				throw new ArgumentException("EventArgs is invalid");

			// Fire the event that the hub not responding notification has been triggered
			HubNotRespondingHandler handler = eventHubNotResponding;

			// If the handler object is null then there are no objects that are subscribed
			if (handler != null)
			{
				handler(sender, event_args);
			}
		}
		/// <summary>
		/// Fires the event that indicates that a xAP heartbeat message has been 
		/// received. 
		/// </summary>
		/// <param name="sender">The object invoking the event</param>
		/// <param name="event_args">The message that was received and the endpoint it came from</param>
		public void FireEventHubClientHeartbeatReceived(object sender, xAPMessageEventArgs event_args)
		{
			if (event_args == null)
				throw new ArgumentNullException("event_args");

			if (!event_args.IsValid())
				throw new ArgumentException("EventArgs is invalid");

			// Fire the event that a heartbeat has been received
			MessageReceivedHandler handler = eventHubClientHeartbeatReceived;

			// If the handler object is null then there are no objects that are subscribed
			if (handler != null)
			{
				handler(sender, event_args);
			}
		}
		/// <summary>
		/// Determines whether this listener is connected to a Hub
		/// </summary>
		/// <value>True if connected</value>
		public bool Connected
		{
			// The state is written under lock(this) by the echo handler and the monitor thread.
			get { return m_hub_connection_state == HUB_CONNECTION_STATE.CONNECTED; }
		}

		/// <summary>
		/// Binds the listener to the first available port from start_port to end_port on the loopback 
		/// address.
		/// </summary>
		/// <param name="start_port">The start value in the port number range</param>
		/// <param name="end_port">The end value in the port number range</param>
		/// <returns>If binding is successful returns the port number otherwise rethrns -1</returns>
		public int ListenOnFirstFreeLoopbackPort(int start_port, int end_port)
		{
			// The ports must not lie below the xAP base port
			if (start_port < xAPInfo.DEFAULT_XAP_PORT)
				throw new ArgumentOutOfRangeException("start_port", start_port, "Start port cannot be lower than the xAP base port address");

			// The ports must not lie below the xAP base port
			if (end_port < xAPInfo.DEFAULT_XAP_PORT)
				throw new ArgumentOutOfRangeException("end_port", end_port, "End port cannot be lower than the xAP base port address");

			if (start_port > end_port)
				throw new ArgumentOutOfRangeException("start_port", start_port, "Start port must be less than or equal to the end port number");

			// One socket is reused for every attempt, and only its endpoint port changes between
			// tries.
			int port = start_port;
			bool bound = false;
			IPEndPoint test_endpoint = new IPEndPoint(IPAddress.Loopback, port);
			Socket test_socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			// Mono sets ReuseAddress on new sockets; cleared so that a port in use is skipped.
			test_socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, false);

			do
			{
				try
				{	// Change the port number
					test_endpoint.Port = port;
					// Try to bind to the loopback address
					test_socket.Bind(test_endpoint);

					bound = true;

					// if we have bound to the port the start listening
					StartListening(test_socket);
				}
				catch (SocketException)
				{
					// The loop stops once port passes end_port, so every port of the range is
					// tried: for a range of 5000 to 5002, ports 5000, 5001 and 5002.
					port++;
				}

			} while (!bound && port <= end_port);

			if (bound)
			{
                selmeLorLogger.Log(selmeLorLogger.Level.Info, string.Format("Hub client listener bound to {0}", test_endpoint.ToString()), "HubClientListener");
            }
			else
			{
				test_socket.Close();
				port = -1;
			}

			// Returns -1 when nothing was bound. Setup treats any value below the listener base
			// port as a failure.
			return port;
		}

		/// <summary>
		/// Only our own heartbeat echoes that the pump recognises are handled here. Every other
		/// message goes to the base listener.
		/// </summary>
		protected override void OnMessageReceived(xAPMessage message, IPEndPoint from_ip_ep)
		{
			if (message == null)
				throw new ArgumentNullException("message");

			if (!message.IsValid())
				throw new ArgumentException("xAPMessage is not valid", "message");

			if (from_ip_ep == null)
				throw new ArgumentNullException("from_ip_ep");


			// See if it's our own heartbeat message that we have sent
			if (message.IsHeartbeat() &&
				IsOwnHeartbeat(message.Header as xAPHeartbeat) &&
				m_pump != null && m_pump.IsThisTheHeartbeat(message))
			{
				// Set the flag so the heartbeat monitoring thread can confirm that our 'hub'
				// is alive and well.
				m_hb_echo_received.Set();

				// check the connection state
				// and if it currently is NOT connected
				// change it to be  connected and fire an event to indicate the change
				// in state.
				lock (this)
				{
					// The check and the state change share the lock, so two echoes arriving
					// together fire the connected event only once.
					if (!this.Connected)
						OnConnectedToHub(message, from_ip_ep);
				}

				// Fire and event the client listener has received a message
				FireEventHubClientHeartbeatReceived(this, new xAPMessageEventArgs(message, from_ip_ep));
			}
			else
				base.OnMessageReceived(message, from_ip_ep);
		}
		/// <summary>
		/// The state is changed before the event fires, so handlers already see Connected as true.
		/// </summary>
		protected virtual void OnConnectedToHub(xAPMessage message, IPEndPoint from_ip_ep)
		{
			if (message == null)
				throw new ArgumentNullException("message");

			if (!message.IsValid())
				throw new ArgumentException("Message is not valid", "message");

			if (from_ip_ep == null)
				throw new ArgumentNullException("from_ip_ep");

			// Change the hub connection state variable to connected
			m_hub_connection_state = HUB_CONNECTION_STATE.CONNECTED;

			// Fire event to notify subscribers that the client listener has 
			// connected to a hub
			FireEventHubClientConnectedToHub(this, new xAPHubConnectionEventArgs(message, from_ip_ep));

		}
		/// <summary>
		/// This is called on every monitor cycle that misses an echo, so the event repeats while
		/// the hub stays silent, not only on the change of state.
		/// </summary>
		protected virtual void OnHubNotResponding(xAPHeartbeat heartbeat)
		{
			if (heartbeat == null)
				throw new ArgumentNullException("heartbeat");

			if (!heartbeat.IsValid())
				throw new ArgumentException("Heartbeat is not valid", "heartbeat");

			// Change the hub connection state variable to not connected
			m_hub_connection_state = HUB_CONNECTION_STATE.NOT_CONNECTED;

			// Fire event to notify subscribers that the hub has not responded
			// with a heartbeat message
			FireEventHubNotResponding(this, new xAPHubNotRespondingEventArgs(heartbeat));

		}
		/// <summary>
		/// This method is executed on a separate thread monitoring the heartbeat settings by 
		/// waiting for timed signalling from the heartbeat pump.
		/// </summary>
		private void MonitorHeartbeat()
		{
			// The loop only ends when the thread is aborted.
			while (true)
			{
				// The pump signal is awaited for twice the interval and the echo for half of it.
				// With a 60 second interval that is 120 seconds, then 30 seconds.
				try
				{
					// Wait for the heartbeat period doubled to see if we receive a 
					// heartbeat signal from the heartbeat pump
					bool bHeartbeatSignalled = m_pump.m_pumped.WaitOne(new TimeSpan(m_pump.Interval.Ticks * 2), false);

					// if the heartbeat signal is not received after the wait time has elapsed
					// then it indicates that the heartbeat pump is not functioning correctly - throw an
					// exception
					if (!bHeartbeatSignalled)
						throw new xAPHeartbeatPumpException("Heartbeat has stopped pumping");

					// Wait for the echo of the heartbeat; if it does not arrive in time
					// signal that the hub is not responding.
					bool bHeartbeatEchoReceived = m_hb_echo_received.WaitOne(new TimeSpan(m_pump.Interval.Ticks / 2), true);
					if (!bHeartbeatEchoReceived)
					{
						lock (this)
						{
							// Signal that there is no hub
							OnHubNotResponding(m_heartbeat);
						}
					}
				}
				catch (xAPException xapex)
				{
					// Errors are reported to listeners and the loop carries on with the next
					// cycle.
					lock (this)
					{
						xAPListenerErrorEventArgs event_args = new xAPListenerErrorEventArgs(xapex);
						OnListenerError(event_args);
					}
				}
				catch (Exception ex)
				{
					// ThreadAbortException is raised again at the end of the catch block, so an
					// abort ends the loop without being reported as an error.
					if (!(ex is ThreadAbortException))
					{
						lock (this)
						{
							xAPException xapex = new xAPException("MonitorHeartbeat exception caught", ex);
							xAPListenerErrorEventArgs event_args = new xAPListenerErrorEventArgs(xapex);
							OnListenerError(event_args);
						}
					}
				}
			}
		}

		public override void Abort()
		{
			// The monitor is stopped first. Otherwise, once the base listener stops, echoes stop
			// arriving and the monitor would report the hub as not responding.
			m_heartbeat_monitor_thread.Abort();
			base.Abort();

			SendHeartbeatStoppedMessage();
		}

		public override void Abort(object stateInfo)
		{
			m_heartbeat_monitor_thread.Abort(stateInfo);
			base.Abort(stateInfo);

			SendHeartbeatStoppedMessage();
		}

		public override void Start()
		{
			// A Thread can be started only once, so Start is valid once per instance.
			m_heartbeat_monitor_thread.Start();
			base.Start();
		}

	}
}
