namespace PRINOLOR.xAP.Framework.Transport
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.CompilerServices;

    using PRINOLOR.Utilities;
    using PRINOLOR.xAP.Framework;
    using PRINOLOR.xAP.Framework.Message;

    /// <summary>
    ///     Output interface for XAP: UDP Broadcast sender/transmitter
    /// </summary>
    /// <remarks>
    ///     This is a UDP broadcast sender. All instances share a single broadcast socket. When it is used in singleton pattern (xAPSender.Default), it sends to the broadcast address given by xAPTransportInfo on the xAP destination port (IANA port 3639). The ApplicationSender instance uses the same transport information properties
    /// </remarks>
    public class xAPSender : IIsValid
    {
        #region		Private Static Fields

        /// <summary>
        ///		The shared application sender instance
        /// </summary>
        private static xAPSender	sm_application_sender ;

        /// <summary>
        ///		The socket that broadcasts UDP packets
        /// </summary>
        protected static Socket			sm_socket ;

        /// <summary>
        ///		The destination point on the network (shared with all instances)
        /// </summary>
        protected static IPEndPoint		sm_destination ;

        #endregion

        #region		Protected Fields

        /// <summary>
        ///		The destination point of this sender
        /// </summary>
        protected IPEndPoint	m_destination ;

        #endregion

        /// <summary>
        /// One socket and one default endpoint serve every instance; both are created when the type
        /// is first used.
        /// </summary>
        static xAPSender ()
        {
            // The shared destination is fixed here, once. The static Send and SendDefault methods
            // always use it.
            sm_destination = new IPEndPoint (xAPTransportInfo.GetBroadcastIP (), PRINOLOR.xAP.Framework.Message.xAPInfo.XAP_IANA_PORT);
			sm_socket = new Socket (AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			// Without broadcast enabled, sending to a broadcast address fails with a
			// SocketException.
			sm_socket.EnableBroadcast = true;
			// In blocking mode, SendTo returns only once the datagram has been handed to the
			// network stack.
			sm_socket.Blocking = true ;
        }

		/// <summary>
		///		Construct the sender
		/// </summary>
		/// <remarks>
		///		By default, the destination is the broadcast address on the xAP port
		/// </remarks>
		public xAPSender () 
		{
            // Each instance has its own endpoint object, so changing it does not touch
            // sm_destination used by the static senders.
            m_destination = new IPEndPoint (xAPTransportInfo.GetBroadcastIP (), PRINOLOR.xAP.Framework.Message.xAPInfo.XAP_IANA_PORT);
            SOLTEVEX.Utilities.selmeLorLogger.LogTrace(String.Format("Destination {0}", m_destination.ToString()), "xAPSender.CTOR (void)");
		}
        
		/// <summary>
		///		Construct the sender given the destination adapter IP and port
		/// </summary>
		/// <param name="destination">The destination IPEndPoint</param>
		/// <exception cref="ArgumentNullException">
		///		The destination is not allowed to be null
		/// </exception>
		public xAPSender(IPEndPoint destination)
		{
			if(destination == null)
			{
				throw new ArgumentNullException("destination") ;
			}

			// The endpoint is kept by reference. The DestinationIPAddress and DestinationPort
			// setters change this same object, so a caller sharing it sees those changes.
			m_destination = destination ;
		    SOLTEVEX.Utilities.selmeLorLogger.LogTrace(String.Format("Destination {0}", m_destination.ToString()), "xAPSender.CTOR (IPEndPoint)");
		}

        #region		Protected Properties

		/// <summary>
		///		Access the destination IP adapter, and port
		/// </summary>
		/// <exception cref="ArgumentNullException">
		///		Thrown if the Destination value is set to null
		/// </exception>
		public IPEndPoint Destination
		{
			get
			{
				return m_destination ;
			}

			set
			{
				if(value == null)
				{
					throw new ArgumentNullException("BroadcastEndPoint") ;
				}

				m_destination = value ;
			}
		}

		/// <summary>
		///		Access the destination address to send data to
		/// </summary>
		/// <remarks>
		///		This is an accessor to the Destination.Address value
		/// </remarks>
		/// <exception cref="ArgumentNullException">
		///		An IP address cannot be null
		/// </exception>
		public IPAddress DestinationIPAddress
		{
			get
			{
				return m_destination.Address ;
			}

			set
			{
				if(value == null)
				{
					throw new ArgumentNullException("DestinationIPAddress") ;
				}
				
				// Changes the endpoint in place rather than replacing it.
				m_destination.Address = value ;
			}
		}

		/// <summary>
		///		Access the destination port to send to
		/// </summary>
		/// <remarks>
		///		By default, the port should be 3639 (xAPInfo.XAP_IANA_PORT), because that's what it's supposed to be
		/// </remarks>
		public int DestinationPort
		{
			get
			{
				return m_destination.Port ;
			}

			set
			{
				// There is no range check here. IPEndPoint itself throws
				// ArgumentOutOfRangeException outside 0 to 65535.
				m_destination.Port = value ;
			}
		}

		/// <summary>
		///		The physical network adapter on the local system
		/// </summary>
		/// <remarks>
		///		This is the socket port that we use to send the data on 
		/// </remarks>
		public IPEndPoint LocalIPEndPoint
        {
            get
            {
                    // This is null until the shared socket is bound or has sent something, because
                    // an unbound socket has no local endpoint.
                    return sm_socket.LocalEndPoint as IPEndPoint ;
            }
        }

		#endregion

		#region		Public Properties

		/// <summary>
		///		Access the Singleton instance of the xAPSender 
		/// </summary>
		public static xAPSender ApplicationSender
		{
			get
			{
				// Created on first access. Default returns this same instance.
				if(sm_application_sender == null)
				{
					sm_application_sender = new xAPSender() ;
				}

				return sm_application_sender ;
			}
		}

		/// <summary>
		///		Access the default sender (the application sender)
		/// </summary>
		public static xAPSender Default
		{
			get
			{
				return ApplicationSender;
			}
		}
		#endregion

		#region		Send Methods

		/// <summary>
        ///		Send an xAPMessage
        /// </summary>
        /// <remarks>
		///		Sends the physical bytes of the xAP message on the wire, serializes the String values of the inputs, and then converts the string to array of bytes. It is equivalent to invoking Message.ToString("N")
        /// </remarks>
        /// <param name="message">
        ///		The message to send
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///		The message cannot be invalid or null
        /// </exception>
        /// <exception cref="xAPException">
        ///     If the xAP Message is not valid, throws this exception. The IBuildRules classes control the type of exception to throw when IsValid() returns false
        /// </exception>
        public void Send(xAPMessage message)
		{
			if(message == null)
			{
				throw new ArgumentNullException("message") ;
			}

			// Validation happens before serialization, so an invalid message never reaches the
			// wire.
			if(!message.IsValid(xAPSettings.sm_validity_failure))
			{
				throw new xAPException(
                    xAPSettings.sm_validity_failure.GetReason("xAPMessage is invalid and cannot be sent")) ;
			}

			// The "N" form is what goes on the wire; the "l" form below is used only in the trace
			// text.
			string text_message = message.ToString("N", null);
            SOLTEVEX.Utilities.selmeLorLogger.LogTrace(
                String.Format("Send to {0} {1}", this.Destination.ToString(), message.ToString("l")), "xAPSender.Send(xAPMessage)");
			SendData(text_message) ;
		}

        /// <summary>
        ///     Send a raw xAPMessage
        /// </summary>
        /// <remarks>
        ///     Send a raw XAP message
        /// </remarks>
        /// <param name="xAPMessageString">The xAP message to send</param>
        /// <exception cref="ArgumentNullException">
        ///     You cannot send a null object
        /// </exception>
        /// <exception cref="FormatException">
        ///     The message length is zero
        /// </exception>
        public void Send(string xAPMessageString)
        {
            if (xAPMessageString == null)
            {
                throw new ArgumentNullException("xAPMessageString");
            }

            if (xAPMessageString.Length == 0)
            {
                throw new FormatException("The xAP message text cannot be an empty string");
            }

            // The text is parsed into a message and then passes through the same validation as
            // Send(xAPMessage).
            xAPRawMessage rawMessage = new xAPRawMessage(xAPMessageString);
            xAPMessageReader reader = new xAPMessageReader(rawMessage);
            xAPMessage msg = reader.ReadMessage();

            this.Send(msg);
        }

        /// <summary>
        ///     Send payload data
        /// </summary>
        /// <remarks>
        ///     Useful if you are trying to send payload data that is not serialized with a newline. Using this method, you can send the payload to the destination endpoint without waiting. Note: The payload is whatever you put in there - no validation will be performed other than you need some data to send :P
        /// </remarks>
        /// <param name="data">The data to send</param>
        /// <exception cref="ArgumentNullException">
        ///     You cannot send a null object
        /// </exception>
        /// <exception cref="FormatException">
        ///     The message length is zero
        /// </exception>
        public void SendRawMessage(string data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (data.Length == 0)
            {
                throw new FormatException("The string cannot be empty");
            }

            // Skips parsing and validation; only null and empty data are refused.
            SendData(data);
        }

        /// <summary>
        ///     Send PCDATA as an array of bytes
        /// </summary>
        /// <param name="data">The data array to send</param>
        /// <exception cref="ArgumentNullException">
        ///     You cannot send a null object
        /// </exception>
        /// <exception cref="FormatException">
        ///     The message length is zero
        /// </exception>
        public void SendRawMessage(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (data.Length == 0)
            {
                throw new FormatException("The array cannot be empty");
            }

            // The bytes are sent exactly as given, with no encoding step.
            sm_socket.SendTo(data, m_destination);
        }

		#endregion

		#region	Socket methods

		/// <summary>
		///		Helper method to send the data to a destination endpoint
		/// </summary>
        /// <param name="message_text">The message to send as a string (this is encoded)</param>
		[MethodImpl (MethodImplOptions.Synchronized)]
		private void SendData(string message_text)
		{
            Byte[] bytes ;
            
            // MethodImplOptions.Synchronized locks this instance, so sends through one sender are
            // serialized. The whole message goes out as one datagram, so its encoded size must fit
            // in a UDP datagram.
            bytes = xAPTransportInfo.CharacterEncoding.GetBytes(message_text);

			sm_socket.SendTo(bytes, m_destination) ;
		}

    		#endregion

        #region Legacy Mixed Mode

        /// <summary>
        ///     Mixed mode sender: XAP message 
        /// </summary>
        /// <param name="msg">The message to send</param>
        /// <remarks>
        ///     This method will send a message using the default shared destination.
        /// </remarks>
        public static void SendDefault (xAPMessage msg)
        {
            // Goes to the shared static destination, not to any instance's Destination. No
            // validity check is made on this path.
            Send (new xAPRawMessage(msg.ToString("N")));
        }

        /// <summary>
        ///     Static mixed mode sender: XAP message and destination endpoint
        /// </summary>
        /// <param name="msg">The message</param>
        /// <param name="destination">the destination/port</param>
        /// <remarks>
        ///     This method will send to the specified destination endpoint.
        /// </remarks>
        public static void SendTo (xAPMessage msg, IPEndPoint destination)
        {
            SendTo (new xAPRawMessage(msg.ToString("N")), destination);
        }

        /// <summary>
        ///     Send the message with the default destination/port 
        /// </summary>
        /// <param name="msg">The raw xAP message, as a string_</param>
        /// <remarks>
        ///     This method will send to the shared default destination on the xAP port (3639)
        /// </remarks>
        public static void Send (xAPRawMessage msg)
        {
            // sm_destination is the endpoint set once in the static constructor.
            SendTo(msg, sm_destination);
        }

        /// <summary>
        ///     Send the message to the specified destination/port
        /// </summary>
        /// <param name="msg">The raw xAP message to send</param>
        /// <param name="destination">The destination endpoint</param>
        /// <remarks>
        ///     This method will send the xAPRawMessage (which can be initialized to any text)
        ///     to the client endpoint instance. 
        /// </remarks>
        public static void SendTo (xAPRawMessage msg, IPEndPoint destination)
        {
            // The raw text is encoded and sent as-is, without parsing or validation.
            byte[] ipOutPacket = xAPTransportInfo.CharacterEncoding.GetBytes(msg.Text);
            sm_socket.SendTo(ipOutPacket, destination);
        }

        #endregion

        #region	Implementation of IIsValid

		/// <summary>
		///		Determine if the object is in a valid state
		/// </summary>
		/// <returns>true if valid, false otherwise</returns>
		public virtual bool IsValid() 
		{
			return IsValid(null) ;
		}

		/// <summary>
		///		Determine if the xAPSender object is in a valid state
		/// </summary>
		/// <remarks>
		///		Determines if a destination endpoint has been specified
		/// </remarks>
		/// <param name="reason">The reason they are invalid</param>
		/// <returns>true if there are valid, false otherwise.</returns>
		public virtual bool IsValid(IIsValidFailure reason)
		{
			// By validating the destination we are validating the object and its configuration
		
			if(m_destination == null)
			{
				// Only the destination is checked; the shared socket is not.
				if(reason != null)
				{
					reason.SetReason("The destination endpoint has not been specified");
				}
			
				return false ;
			}
		
			return true ;
		}

    		#endregion
    }
}
