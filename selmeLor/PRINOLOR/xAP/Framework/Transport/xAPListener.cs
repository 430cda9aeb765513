using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using PRINOLOR.Utilities;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Transport
{
	/// <summary>
	/// Receives xAP datagrams on a UDP socket and raises an event for each one. A receive thread
	/// queues the datagrams; one dispatch thread reads them and raises every event, so handlers
	/// and overrides never run concurrently with each other.
	/// </summary>
	public abstract class xAPListener : IDisposable
	{
		#region Public delegates

		public delegate void MessageReceivedHandler(object sender, xAPMessageEventArgs event_args);
		public delegate void UnknownMessageHandler(object sender, xAPUnknownMessageEventArgs event_args);
		public delegate void ListenerErrorHandler(object sender, xAPListenerErrorEventArgs event_args);
		public delegate void InvalidMessageHandler(object sender, xAPInvalidMessageEventArgs event_args);

		/// <summary>
		/// A valid message that passes the listener's filters. No filters are set, so every valid
		/// message passes.
		/// </summary>
		public event MessageReceivedHandler eventMessageReceived;
		/// <summary>
		/// Every valid message that reaches the base OnMessageReceived.
		/// </summary>
		public event MessageReceivedHandler eventUnfilteredMessageReceived;
		public event UnknownMessageHandler eventUnknownMessage;
		public event ListenerErrorHandler eventListenerError;
		public event InvalidMessageHandler eventInvalidMessage;

		#endregion

		#region Private variables

		private Socket m_socket;
		private Thread m_receive_thread;
		private Thread m_dispatch_thread;
		private xAPMessageQueue m_queue = new xAPMessageQueue();
		/// <summary>
		/// Set once by Abort; a socket error after it means the socket was closed on purpose.
		/// </summary>
		private volatile bool m_aborting = false;
		private object m_lock = new object();

		#endregion

		#region Constructors

		/// <summary>
		/// Binds IPAddress.Any on the xAP port.
		/// </summary>
		/// <exception cref="SocketException">The port is taken.</exception>
		protected xAPListener()
			: this(new IPEndPoint(IPAddress.Any, xAPTransportInfo.GetListeningPort()))
		{
		}

		protected xAPListener(int port)
			: this(new IPEndPoint(IPAddress.Any, port))
		{
		}

		protected xAPListener(IPAddress ip)
			: this(new IPEndPoint(ip, xAPTransportInfo.GetListeningPort()))
		{
		}

		/// <summary>
		/// Binds at once, so a taken port throws SocketException here. ReuseAddress is cleared
		/// because Mono sets it on every new socket, which would let two listeners share the port.
		/// </summary>
		protected xAPListener(IPEndPoint ip_ep)
			: this(true)
		{
			Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, false);
			socket.Bind(ip_ep);
			StartListening(socket);
		}

		/// <summary>
		/// Binds nothing: the derived class hands its own bound socket to StartListening.
		/// </summary>
		protected xAPListener(bool deferred)
		{
			m_receive_thread = new Thread(new ThreadStart(ReceiveDatagrams));
			m_receive_thread.Name = "xAP Listener Receive";
			m_receive_thread.IsBackground = true;

			m_dispatch_thread = new Thread(new ThreadStart(DispatchDatagrams));
			m_dispatch_thread.Name = "xAP Listener Dispatch";
			m_dispatch_thread.IsBackground = true;
		}

		#endregion

		#region Accessors

		public IPEndPoint LocalEndPoint
		{
			get { return (IPEndPoint)m_socket.LocalEndPoint; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Adopts an already bound socket; receiving starts with Start.
		/// </summary>
		protected void StartListening(Socket bound_socket)
		{
			m_socket = bound_socket;
		}

		/// <summary>
		/// Starts the receive and dispatch threads. Valid once per instance.
		/// </summary>
		public virtual void Start()
		{
			m_dispatch_thread.Start();
			m_receive_thread.Start();
		}

		public virtual void Abort()
		{
			Shutdown();
		}

		public virtual void Abort(object stateInfo)
		{
			Shutdown();
		}

		/// <summary>
		/// Aborts through the virtual Abort, once.
		/// </summary>
		public void Dispose()
		{
			if (!m_aborting)
				Abort();
		}

		#endregion

		#region Event raisers

		/// <summary>
		/// Raises eventUnfilteredMessageReceived, then eventMessageReceived.
		/// </summary>
		protected virtual void OnMessageReceived(xAPMessage message, IPEndPoint from_ip_ep)
		{
			xAPMessageEventArgs event_args = new xAPMessageEventArgs(message, from_ip_ep);

			MessageReceivedHandler handler = eventUnfilteredMessageReceived;
			if (handler != null)
				handler(this, event_args);

			handler = eventMessageReceived;
			if (handler != null)
				handler(this, event_args);
		}

		protected virtual void OnInvalidMessage(xAPInvalidMessageEventArgs event_args)
		{
			InvalidMessageHandler handler = eventInvalidMessage;
			if (handler != null)
				handler(this, event_args);
		}

		protected virtual void OnUnknownMessage(xAPUnknownMessageEventArgs event_args)
		{
			UnknownMessageHandler handler = eventUnknownMessage;
			if (handler != null)
				handler(this, event_args);
		}

		protected virtual void OnListenerError(xAPListenerErrorEventArgs event_args)
		{
			ListenerErrorHandler handler = eventListenerError;
			if (handler != null)
				handler(this, event_args);
		}

		#endregion

		#region Threads

		/// <summary>
		/// Closes the socket, which wakes the blocked receive, and wakes the dispatcher; both then
		/// end.
		/// </summary>
		private void Shutdown()
		{
			lock (m_lock)
			{
				if (m_aborting)
					return;
				m_aborting = true;
			}

			if (m_socket != null)
				m_socket.Close();
			m_queue.CheckQueueEvent.Set();
		}

		private void ReceiveDatagrams()
		{
			byte[] buffer = new byte[xAPTransportInfo.GetMaxPacketSize()];

			while (!m_aborting)
			{
				EndPoint from = new IPEndPoint(IPAddress.Any, 0);
				try
				{
					int bytes_received = m_socket.ReceiveFrom(buffer, ref from);
					m_queue.Enqueue(new xAPRawData((IPEndPoint)from, bytes_received, DateTime.Now, buffer));
				}
				catch (Exception e)
				{
					if (m_aborting)
						break;
					// A datagram too big for the buffer, or an ICMP error: report it and go on.
					OnListenerError(new xAPListenerErrorEventArgs(e, buffer, 0, (IPEndPoint)from, DateTime.Now));
				}
			}
		}

		private void DispatchDatagrams()
		{
			while (!m_aborting)
			{
				m_queue.CheckQueueEvent.WaitOne();
				m_queue.CheckQueueEvent.Reset();

				xAPRawData raw_data;
				while (!m_aborting && (raw_data = m_queue.Dequeue()) != null)
				{
					Dispatch(raw_data);
				}
			}
		}

		/// <summary>
		/// Not xAP: unknown. Unreadable or not valid: invalid. Else a message. Any exception from
		/// the handlers or overrides is reported as a listener error.
		/// </summary>
		private void Dispatch(xAPRawData raw_data)
		{
			string text = raw_data.Text;
			try
			{
				if (!xAPMessageReader.IsxAPMessage(text))
				{
					OnUnknownMessage(new xAPUnknownMessageEventArgs(text, raw_data.From, raw_data.TimeStamp));
					return;
				}

				xAPMessage message;
				try
				{
					message = new xAPMessageReader(new xAPRawMessage(text), raw_data.TimeStamp).ReadMessage();
				}
				catch (xAPMessageReaderException e)
				{
					OnInvalidMessage(new xAPInvalidMessageEventArgs(e, text, raw_data.From, raw_data.TimeStamp));
					return;
				}

				ReasonForFailure reason = new ReasonForFailure();
				if (!message.IsValid(reason))
				{
					OnInvalidMessage(new xAPInvalidMessageEventArgs(reason.GetReason("The xAP message is not valid"), text, raw_data.From, raw_data.TimeStamp));
					return;
				}

				OnMessageReceived(message, raw_data.From);
			}
			catch (Exception e)
			{
				OnListenerError(new xAPListenerErrorEventArgs(e, raw_data.RawData, raw_data.BytesReceived, raw_data.From, raw_data.TimeStamp));
			}
		}

		#endregion
	}
}
