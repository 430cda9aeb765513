/*
 * Wraps one item received on the xAP network (a message, a heartbeat or any other object) together
 * with the endpoint it came from, so it can be shown, flagged and compared. The three constructors
 * differ in what they check. The general one accepts any non-null object and a null endpoint. The
 * heartbeat one validates the heartbeat and stores no endpoint. The message one validates the
 * message and requires an endpoint. Every typed accessor and predicate tests the runtime type of
 * the stored data, and comparison treats data of any other kind as a non-match.
 */
using System;

using PRINOLOR.Utilities;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Transport;
using System.Net;

namespace PRINOLOR.xAP.Framework.Windows
{
    [Serializable]
    public class xAPMessageNode : IIsValid, IxAPEventData
    {
        private object m_data;
        private IPEndPoint m_from;
        /// <summary>
        /// Not serialized, so a deserialized node always comes back unflagged.
        /// </summary>
        [NonSerialized]
        private bool m_flagged = false;

        public xAPMessageNode(object data, IPEndPoint from_ip_ep)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            m_data = data;
            m_from = from_ip_ep;
        }
        public xAPMessageNode(xAPHeartbeat hb)
        {
            if (hb == null)
            {
                throw new ArgumentNullException("hb");
            }
            // Validation failures are recorded in the shared xAPSettings.sm_validity_failure
            // object, and its reason text becomes the exception message.
            if (!hb.IsValid(xAPSettings.sm_validity_failure))
            {
                throw new ArgumentException(xAPSettings.sm_validity_failure.GetReason("xAPHeartbeat is not valid"));
            }
            m_data = hb;
            m_from = null;
        }
        public xAPMessageNode(xAPMessage message, IPEndPoint from_ip_ep)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            if (!message.IsValid(xAPSettings.sm_validity_failure))
            {
                throw new ArgumentException(xAPSettings.sm_validity_failure.GetReason("xAPMessage is not valid"));
            }
            if (from_ip_ep == null)
            {
                throw new ArgumentNullException("from_ip_ep");
            }
            m_data = message;
            m_from = from_ip_ep;
        }

        public IPEndPoint From
        {
            get { return m_from; }
        }
        public object Data
        {
            get { return m_data; }
        }
        public xAPMessage Message
        {
            get { return m_data as xAPMessage; }
        }
        public xAPHeartbeat Heartbeat
        {
            get { return m_data as xAPHeartbeat; }
        }
        public bool IsHeartbeat
        {
            get { return m_data is xAPHeartbeat; }
        }
        public bool IsMessage
        {
            get { return m_data is xAPMessage; }
        }
        public bool Flagged
        {
            get { return m_flagged; }
            set { m_flagged = value; }
        }

        /// <summary>
        /// True only when an endpoint was stored and its address equals the IP the transport
        /// listens on. Nodes built from a heartbeat alone have no endpoint, so they always return
        /// false.
        /// </summary>
        public bool IsFromLocalComputer()
        {
            if (From == null)
            {
                return false;
            }
            else
            {
                return object.Equals(xAPTransportInfo.GetListeningIP(), From.Address);
            }
        }

        /// <summary>
        /// A message shows its source and the names of its body blocks, a heartbeat shows its
        /// source, and any other data shows the sender endpoint.
        /// </summary>
        public string DescribeInOneLine()
        {
            string description = "";
            if (IsMessage)
            {
                xAPMessage message = Message;
                description = string.Format("{0} :: {1}", message.Header.Source.ToString(), message.Body.ConcatenateMessageBlockNames());
            }
            else if (IsHeartbeat)
            {
                xAPHeartbeat heartbeat = Heartbeat;
                description = string.Format("Heartbeat from: {0}", heartbeat.Source.ToString());
            }
            else
            {
                // A null endpoint, which the general constructor allows, formats as empty text.
                description = string.Format("Data received from: {0}", From);
            }
            return description;
        }
        /// <summary>
        /// Compares at device level: subaddresses are stripped from both sources, and both UIDs are
        /// reduced to their device address. Only a heartbeat supplies a packet port, and negative
        /// ports count as zero. Ports must match only when both sides are positive. Example: a
        /// query on port 3639 matches a heartbeat on 3639 and a non-heartbeat message (port 0), but
        /// not a heartbeat on 3640. Data that is neither a message nor a heartbeat never matches.
        /// </summary>
        public bool CompareLogicalAddressWith(xAPAddressBase address, xAPHeaderUID uid, int port)
        {
            bool same_logical_address = false;

            xAPAddressBase source_address = (address.HasSubaddress) ? new xAPHeaderSource(address.LogicalName) : address;
            xAPHeaderUID source_uid = uid.DeviceAddress;

            xAPAddressBase pkt_source = null;
            xAPHeaderUID pkt_uid = null;
            int pkt_port = 0;
            if (IsMessage)
            {
                pkt_source = Message.Header.Source;
                if (pkt_source.HasSubaddress)
                {
                    pkt_source = new xAPHeaderSource(pkt_source.LogicalName);
                }
                pkt_uid = Message.Header.UID.DeviceAddress;
                if (Message.IsHeartbeat())
                {
                    xAPHeartbeat pkt_hb = (xAPHeartbeat)Message.Header;
                    pkt_port = pkt_hb.Port;
                }
            }
            else if (IsHeartbeat)
            {
                pkt_source = Heartbeat.Source;
                if (pkt_source.HasSubaddress)
                {
                    pkt_source = new xAPHeaderSource(pkt_source.LogicalName);
                }
                pkt_uid = Heartbeat.UID.DeviceAddress;
                pkt_port = Heartbeat.Port;
            }
            else
            {
                return false;
            }
            if (pkt_port < 0)
            {
                pkt_port = 0;
            }
            if (source_address.CompareTo(pkt_source) == 0 && source_uid.CompareTo(pkt_uid) == 0)
            {
                if (port > 0 && pkt_port > 0)
                {
                    same_logical_address = (port == pkt_port);
                }
                else
                {
                    same_logical_address = true;
                }
            }

            return same_logical_address;
        }
        public bool IsValid()
        {
            return IsValid(null);
        }
        /// <summary>
        /// Data that is neither a message nor a heartbeat counts as valid. The reason may be null,
        /// which is what the parameterless overload passes.
        /// </summary>
        public bool IsValid(IIsValidFailure reason)
        {
            if(IsMessage && !Message.IsValid(reason))
            {
                return false;
            }
            if (IsHeartbeat && !Heartbeat.IsValid(reason))
            {
                return false;
            }
            return true;
        }
    }
}
