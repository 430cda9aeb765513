using System;
using System.Net;
using PRINOLOR.Utilities;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Transport
{
    /// <summary>
    /// Describes the base class for the various event message arguments that will
    /// be supplied by some of the xAP message classes and transport methods.
    /// </summary>
    /// <remarks>
    /// Developers should not use this class inderectly. Use <see cref="xAPMessageEventArgs"/>
    /// instead.
    /// </remarks>
    [Serializable()]
    public abstract class xAPMessageFromBaseEventArgs : EventArgs, IIsValid
    {
        /// <summary>
        /// Null only through the parameterless constructor or a null argument. Callers must treat a
        /// null From as an unknown source.
        /// </summary>
        private IPEndPoint m_from;

        /// <summary>
        /// Initializes a new instance of the xAPMessageFromBaseEventArgs class with the source being 
        /// created from the local computer running these routines.
        /// </summary>
        public xAPMessageFromBaseEventArgs() 
        {
            // An unknown source makes IsFromLocalComputer report false.
            m_from = null;
        }

        /// <summary>
        /// Initialises a new instance of the xAPMessageFromBaseEventArgs class using the IPEndPoint infromation
        /// as provided.
        /// </summary>
        /// <param name="from_ip_ep">An <see cref="System.Net.IPEndPoint"/> instance hilighting the source. If null
        /// then nothing will be assigned.</param>
        public xAPMessageFromBaseEventArgs(IPEndPoint from_ip_ep) 
        {
            m_from = from_ip_ep;
        }

        /// <summary>
        /// Returns the source of the message. The computer there from and port number.
        /// </summary>
        public IPEndPoint From 
        {
            get {return m_from;}
        }

        /// <summary>
        /// Checks to see if the source of the message was whence it originated.
        /// </summary>
        public bool IsFromLocalComputer 
        {
            get 
            {
                if (From == null) return false;							// if no from then not possible to say... return false.

                // Only the addresses are compared, never the ports, so any sender on the listening
                // address counts as local. object.Equals returns false when the listening IP is
                // null instead of throwing.
                return object.Equals(xAPTransportInfo.GetListeningIP(), From.Address);			// just check the address.
            }
        }

        #region IIsValid Members

        /// <summary>
        /// Testing to see if the instance is valid. Derived members will implement this to
        /// test their specific content.
        /// </summary>
        /// <returns>True if valid, false if not.</returns>
        public abstract bool IsValid();


        /// <summary>
        /// Testing to see if this instance is valid. If an exception needs to be generated to support the reason
        /// behind the failure then create one and pass it in.
        /// </summary>
        /// <param name="reason">A failure object to be alimented with an exception that describes what went wrong.</param>
        /// <returns>True if valid, false if not.</returns>
        public abstract bool IsValid(IIsValidFailure reason);
        #endregion
    }

    /// <summary>
    /// Represents details about a message event that happened. Such as the receiving of a message. Contains
    /// the message that was either received or acted upon and the location from which it originated or was
    /// targetted to.
    /// </summary>
    /// <remarks>
    /// The <see cref="Message"/> is the content of the message that the code processes as if it was received from
    /// a transport mechanism such as serial or UDP/IP.
    /// 
    /// The <see cref="xAPMessageFromBaseEventArgs.From"/> is an IPEndPoint that contains details about the IP address and
    /// port number that the message was recevied from or destined for.
    /// </remarks>
    [Serializable()]
    public class xAPMessageEventArgs : xAPMessageFromBaseEventArgs, IxAPTimestampedEvent
    {
        private xAPMessage m_message;

        /// <summary>
        /// Initialises a new instance of a <see cref="xAPMessageEventArgs"/> class with the supplied <see param="message"/>
        /// and location. The time stamp on the received event is set to the time stamp on the message.
        /// </summary>
        /// <param name="message">A message instance that was recevied or being forwarded.</param>
        /// <param name="from_ip_ep">A location described as an <see cref="System.Net.IPEndPoint"/> instance.</param>
        public xAPMessageEventArgs(xAPMessage message, IPEndPoint from_ip_ep) : base(from_ip_ep)
        {
            // Only the endpoint is checked. A null message is stored as given, and TimeStamp and
            // IsValid both read through it.
            if (from_ip_ep == null) throw new ArgumentNullException("from_ip_ep");

            m_message = message;
        }

        /// <summary>
        /// Returns the message the EventArgs is describing.
        /// </summary>
        public xAPMessage Message 
        {
            get {return m_message;}
        }

        #region IxAPTimestampedEvent Members

        /// <summary>
        /// The time stamp for the timestamped event instance. Default is the time that the event was
        /// received, this is likely to be changed, however. It is implementation
        /// specific on when the implementor wishes to change this.
        /// </summary>
        public DateTime TimeStamp
        {
            // No time of its own is kept, so this always reflects the wrapped message's current
            // TimeStamp.
            get {return this.Message.TimeStamp;}
        }

        #endregion
        #region IIsValid Members

        /// <summary>
        /// Returns if the instance is valid. Invalid instances do not get supplied to a receiver.
        /// </summary>
        /// <returns>True if valid, false if not.</returns>
        public override bool IsValid()
        {
            // A null reason asks for a plain yes or no with no failure detail.
            return this.IsValid(null);
        }

        /// <summary>
        /// Testing to see if an instance is valid. Invalid instances do not get supplied to a receiver.
        /// </summary>
        /// <param name="reason">A failure object that will be alimented with a description of
        /// what went wrong.</param>
        /// <returns>True if valid, false if not.</returns>
        public override bool IsValid(IIsValidFailure reason)
        {
            // Validity rests entirely on the wrapped message; the endpoint is never examined.
            return this.Message.IsValid(reason);
        }
        #endregion
    }

    /// <summary>
    /// Contains the details about an unknown message processing event. Such as when
    /// the core layer has failed to create an instance of a xAPMessage class.
    /// </summary>
    /// <remarks>
    /// It is also used when a network message cannot be identified as xAPMessage and created
    /// because it produces an error.
    /// </remarks>
    [Serializable()]
    public class xAPUnknownMessageEventArgs : xAPMessageFromBaseEventArgs, IxAPTimestampedEvent
    {
        private string m_message;
        private DateTime m_timestamp;

        /// <summary>
        /// Initialises a new instance of a xAPUnknownMessageEventArgs class where the message is a text description,
        /// And the endpoint is described. The time stamp will be set to the time of class construction and not the
        /// time that the event occurred.
        /// </summary>
        /// <param name="message">A textual representation of the message.</param>
        /// <param name="from_ip_ep">An <see cref="IPEndPoint"/> class instance that describes the address and port number.</param>
        public xAPUnknownMessageEventArgs(string message, IPEndPoint from_ip_ep) : base(from_ip_ep)
        {
            if (message == null) throw new ArgumentNullException("message");
            if (from_ip_ep == null) throw new ArgumentNullException("from_ip_ep");

            m_message = message;
            // Defaults to construction time. The three-argument constructor runs this one first,
            // so both null checks apply to it, and then it overwrites this value.
            m_timestamp = DateTime.Now;
        }

        /// <summary>
        /// Initialises a new instance of a xAPUnknownMessageEventArgs class where the message is a text description,
        /// And the endpoint is described. The timestamp value will be set to the time that the event occurred and
        /// not the time that the class is constructed.
        /// </summary>
        /// <param name="message">A textual representation of the message.</param>
        /// <param name="from_ip_ep">An <see cref="IPEndPoint"/> class instance that describes the address and port number.</param>
        /// <param name="timestamp">The time that the event occurred.</param>
        public xAPUnknownMessageEventArgs(string message, IPEndPoint from_ip_ep, DateTime timestamp) : this(message, from_ip_ep) 
        {
            // Replaces the construction time set by the chained constructor.
            m_timestamp = timestamp;
        }
        /// <summary>
        /// Returns the message associated with the event.
        /// </summary>
        public string Message 
        {
            get {return m_message;}
        }

        /// <summary>
        /// Returns the time stamp for the event. This will be set to the time that the message was recevied and
        /// not the time that the event was created.
        /// </summary>
        public DateTime TimeStamp 
        {
            get {return m_timestamp;}
        }

        /// <summary>
        /// Presents a formatted string that contains the event data in a readable format. Exceptions
        /// that were supplied during the construction of the class instance are not output here. However,
        /// the raw message is and the endpoint from where it originated.
        /// </summary>
        /// <returns>The string representation of the class data.</returns>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Both constructors reject a null endpoint, so this line is written for every instance
            // built by them.
            if (From != null)
                sb.AppendFormat("Received from {0}\n", From.ToString());

            sb.AppendLine("Could not be identified as a xAP message:");		// lets show the message
            if (Message != null) 
            {
                // Appending a separate newline makes the text end on its own line even when the
                // raw message has no trailing newline.
                sb.Append(Message);
                sb.AppendLine();
            }

            return sb.ToString();
        }

        #region IIsValid Members

        /// <summary>
        /// Returns the valid status of the class. It is always valid.
        /// </summary>
        /// <returns>Always returns true.</returns>
        public override bool IsValid()
        {
            // Always true, so an unrecognised message is never withheld from receivers for failing
            // validation.
            return true;
        }

        /// <summary>
        /// Testing to see if the instance is valid. It is always valid.
        /// </summary>
        /// <param name="reason">A failure object.</param>
        /// <returns>Always returns true.</returns>
        public override bool IsValid(IIsValidFailure reason)
        {
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Contains the details about an raw message event where the processing has not
    /// been processed at all i.e. the text is not split into parts. This event represents
    /// a raw (unprocessed messsage) received and does not indicate a successful receipt
    /// or processing of a message.
    /// </summary>
    [Serializable()]
    public class xAPRawMessageEventArgs : xAPMessageFromBaseEventArgs, IxAPTimestampedEvent
    {
        private xAPRawMessage m_message;
        private DateTime m_timestamp;

        /// <summary>
        /// Initializes a new instance of the xAPRawMessageEventArgs class based on a raw message and an
        /// IP endpoint that it was accociated with.
        /// </summary>
        /// <param name="message">A <see cref="xAPRawMessage"/> instance. (Raw xAP message.)</param>
        /// <param name="from_ip_ep">The source of the message represented by an endpointy (IP Address and a Port Number)</param>
        /// <param name="timestamp">A timestamp for the creation of this event. By default (when the other constructor is used) is the time of class construction.</param>
        public xAPRawMessageEventArgs(xAPRawMessage message, IPEndPoint from_ip_ep, DateTime timestamp) : base(from_ip_ep)
        {
            if (message == null) throw new ArgumentNullException("message");
            if (from_ip_ep == null) throw new ArgumentNullException("from_ip_ep");

            m_message = message;
            // The two-argument constructor passes DateTime.Now, so its timestamp is the
            // construction time.
            m_timestamp = timestamp;
        }

        /// <summary>
        /// Initializes a new instance of the xAPRawMessageEventArgs class based on a raw message and an
        /// IP endpoint that it was accociated with.
        /// </summary>
        /// <param name="message">A <see cref="xAPRawMessage"/> instance. (Raw xAP message.)</param>
        /// <param name="from_ip_ep">The source of the message represented by an endpointy (IP Address and a Port Number)</param>
        public xAPRawMessageEventArgs(xAPRawMessage message, IPEndPoint from_ip_ep) : this(message, from_ip_ep, DateTime.Now)
        {}

        /// <summary>
        /// Retrieves the raw message instance that was being processed.
        /// </summary>
        public xAPRawMessage Message 
        {
            get {return m_message;}
        }

        #region IxAPTimestampedEvent Members

        /// <summary>
        /// The time stamp for the timestamped event instance. Default is the time that the event was
        /// received, this is likely to be changed, however. It is implementation
        /// specific on when the implementor wishes to change this.
        /// </summary>
        public DateTime TimeStamp
        {
            get {return m_timestamp;}
        }

        #endregion
        #region IIsValid Members

        /// <summary>
        /// Returns the valid status of the class. It is always valid.
        /// </summary>
        /// <returns>Always returns true.</returns>
        public override bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Testing to see if the instance is valid. It is always valid.
        /// </summary>
        /// <param name="reason">A failure object.</param>
        /// <returns>Always returns true.</returns>
        public override bool IsValid(IIsValidFailure reason)
        {
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Encapsulates an error that occurred during the processing of a message from the rawEventArgs. See
    /// <see cref="xAPListenerErrorEventArgs"/> for more.
    /// </summary>
    [Serializable()]
    public class xAPListenerErrorEventArgs : xAPMessageFromBaseEventArgs, IIsValid, IFormattable, IxAPTimestampedEvent
    {
        /// <summary>
        /// The exception is not serialized. After a round trip Error is null, and ToString leaves
        /// out every error line.
        /// </summary>
        [NonSerialized()]
        private Exception m_exception;		// the exception that occurred
        /// <summary>
        /// Holds only the received bytes, or null when none were received. It is serialized with
        /// the instance, unlike the exception.
        /// </summary>
        private byte[] m_raw_data;			// the raw data
        private DateTime m_timestamp;

        /// <summary>
        /// Initializes a new instance of the xAPListenerErrorEventArgs given contents for the Error property.
        /// </summary>
        /// <param name="e">An exception detailing the error.</param>
        public xAPListenerErrorEventArgs(Exception e)
        {
            // This constructor leaves From and the raw data null, so ToString prints only the
            // error section.
            if (e == null) throw new ArgumentNullException("e");
            m_exception = e;
            m_raw_data = null;
            m_timestamp = DateTime.Now;
        }

        /// <summary>
        /// Initializes a new instance of the xAPListenerErrorEventArgs with an exception describing the error as
        /// well as a buffer of bytes representing the accociated message and the number of valid bytes that should
        /// be read from that array.
        /// </summary>
        /// <param name="e">An exception detailing the error.</param>
        /// <param name="raw_data">A byte array containing the message to be processed.</param>
        /// <param name="bytes_received">The number of bytes to be read from the byte array.
        /// This must be less than or equal to the size of the byte array.</param>
        /// <param name="from_ip">The source of the message.</param>
        public xAPListenerErrorEventArgs(Exception e, byte[] raw_data, int bytes_received, IPEndPoint from_ip) : base(from_ip)
        {
            if (e == null) throw new ArgumentNullException("e");
            if (raw_data == null) throw new ArgumentNullException("msg");
            // Zero is accepted. A count larger than raw_data.Length makes Array.Copy throw
            // ArgumentException.
            if (bytes_received < 0) throw new ArgumentOutOfRangeException("bytes_received", bytes_received, "bytes_received must be > 0");

            m_exception = e;
            // Zero bytes give null rather than an empty array. Message and RawData then return
            // null, and ToString skips the message section.
            if (bytes_received > 0)
            {
                // Copying only the received part keeps later reuse of the caller's receive buffer
                // from changing the stored data. For example, a 1500-byte buffer with 120 bytes
                // received stores a 120-byte array.
                m_raw_data = new byte[bytes_received];
                Array.Copy(raw_data, 0, m_raw_data, 0, bytes_received);
            }
            else m_raw_data = null;
            m_timestamp = DateTime.Now;
        }

        /// <summary>
        /// Initializes a new instance of the xAPListenerErrorEventArgs with an exception describing the error as
        /// well as a buffer of bytes representing the accociated message and the number of valid bytes that should
        /// be read from that array. A timestamp is to be specified at this stage and not set to the time of class
        /// construction.
        /// </summary>
        /// <param name="e">An exception detailing the error.</param>
        /// <param name="raw_data">A byte array containing the message to be processed.</param>
        /// <param name="bytes_received">The number of bytes to be read from the byte array.
        /// This must be less than or equal to the size of the byte array.</param>
        /// <param name="from_ip">The source of the message.</param>
        /// <param name="timestamp">The time that the error occured.</param>
        public xAPListenerErrorEventArgs(Exception e, byte[] raw_data, int bytes_received, IPEndPoint from_ip, DateTime timestamp) : this(e, raw_data, bytes_received, from_ip)
        {
            // Replaces the DateTime.Now set by the chained constructor.
            m_timestamp = timestamp;
        }
    
        /// <summary>
        /// Returns the exception that describes the error.
        /// </summary>
        public Exception Error 
        {
            get {return m_exception;}
        }

        /// <summary>
        /// Returns the raw embedded message contents.
        /// </summary>
        public string Message 
        {
            get 
            {
                // Decoded as ASCII, so every byte above 0x7F appears as '?'. A new string is built
                // on every read.
                if (m_raw_data != null) return System.Text.Encoding.ASCII.GetString(m_raw_data, 0, m_raw_data.Length);
                return null;
            }
        }

        /// <summary>
        /// Returns the raw embedded message contents in the form of a byte array.
        /// </summary>
        public byte[] RawData 
        {
            get 
            {
                // This is the stored array itself, not a copy. Changes made through it alter
                // Message and the ToString output.
                return m_raw_data;
            }
        }

        /// <summary>
        /// Returns the time stamp for the event. This will be set to the time that the message was recevied and
        /// not the time that the event was created.
        /// </summary>
        public DateTime TimeStamp 
        {
            get {return m_timestamp;}
        }


        /// <summary>
        /// Overrides the default ToString implementation. Produces a default format String derived
        /// debugging and message viewing.
        /// </summary>
        /// <returns>A string representing the contents of the class.</returns>
        public override string ToString()
        {
            // A null format and null provider give the default format info, so the hex dump
            // appears only if that default asks for it.
            return this.ToString(null, null);
        }

        #region IIsValid Members

        /// <summary>
        /// Returns the valid status of the class. It is always valid.
        /// </summary>
        /// <returns>Always returns true.</returns>
        public override bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Testing to see if the instance is valid. It is always valid.
        /// </summary>
        /// <param name="reason">A failure object.</param>
        /// <returns>Always returns true.</returns>
        public override bool IsValid(IIsValidFailure reason)
        {
            return true;
        }
        #endregion

        #region IFormattable Members

        /// <summary>
        /// Formats the xAPListenerErrorEventArgs instance using the specified format.
        /// </summary>
        /// <param name="format">The format to use. A <see langword="null" /> reference (<see langword="Nothing" /> in Visual Basic) or an empty string can be passed to retrieve the string representation.  The default format is defined by the type of the implementation.</param>
        /// <returns>A <see cref="System.String" /> containing the value of the current instance in the specified format.</returns>
        public string ToString(string format)
        {
            return this.ToString(format, null);
        }

        /// <summary>
        /// Formats the xAPListenerErrorEventArgs instance using the specified format.
        /// </summary>
        /// <param name="formatProvider">The provider to use to format the value. -or-  A <see langword="null" /> reference (<see langword="Nothing" /> in Visual Basic) to obtain the numeric format information from the current locale setting of the operating system.</param>
        /// <returns>A <see cref="System.String" /> containing the value of the current instance in the specified format.</returns>
        public string ToString(System.IFormatProvider formatProvider)
        {
            return this.ToString(null, formatProvider);
        }

        /// <summary>
        /// Formats the xAPListenerErrorEventArgs instance using the specified format.
        /// </summary>
        /// <param name="format">The format to use. A <see langword="null" /> reference (<see langword="Nothing" /> in Visual Basic) or an empty string can be passed to retrieve the string representation.  The default format is defined by the type of the implementation.</param>
        /// <param name="formatProvider">The provider to use to format the value. -or-  A <see langword="null" /> reference (<see langword="Nothing" /> in Visual Basic) to obtain the numeric format information from the current locale setting of the operating system.</param>
        /// <returns>A <see cref="System.String" /> containing the value of the current instance in the specified format.</returns>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // The parsed format decides whether the hex dump is added further down.
            xAPMessageFormatInfo format_info = xAPMessageFormatInfo.ConstructFormatInfoFromFormatString(format, formatProvider);
            // create the string
            System.Text.StringBuilder sb = new System.Text.StringBuilder(256);
            // Read once, because every read of Message decodes the bytes again.
            string m = this.Message;

            // With no raw data, the output starts directly at the error section. This happens with
            // the single-exception constructor or with zero bytes received.
            if (m != null)
            {
                sb.AppendFormat("The following message caused an error during its processing.{0}", Environment.NewLine);
                if (Error != null)
                    sb.AppendFormat("{0}{1}", Error.Message.Replace(Environment.NewLine, ". "), Environment.NewLine);
                if (From != null)
                    sb.AppendFormat("The message was received from {0}{1}", From.ToString(), Environment.NewLine);
                sb.Append(Environment.NewLine);
                // {0} is the message and {1} the newline, so the text sits between two dashed
                // lines, each on its own line.
                sb.AppendFormat("------------{1}{0}{1}------------{1}", m, Environment.NewLine);
                // RawData is non-null here because m was decoded from it.
                if (format_info.HexOutput == true)
                    sb.AppendFormat("The raw byte data received:{1}------------{1}{0}{1}------------{1}", 
                        xAPMessage.DisplayMessageAsHex(this.RawData), Environment.NewLine);
            }
            // Runs whether or not a message section was written, so an error with no raw data is
            // still reported.
            if (Error != null)
            {
                sb.AppendFormat("The error that was generated is as follows:{0}", Environment.NewLine);
                sb.AppendFormat("{0}{1}", Error.Message, Environment.NewLine);
                sb.Append(Environment.NewLine);
                sb.Append(xAPException.FormatExceptionForOutput(Error));
            }

            return sb.ToString();
        }
        #endregion
    }
}
