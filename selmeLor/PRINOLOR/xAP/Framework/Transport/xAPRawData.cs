/*
 * Keeps one received datagram with its sender, byte count and time, and decodes it to text only
 * when first asked.
 */
using System;
using System.Net;

using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Transport
{
	internal class xAPRawData
	{
		private byte[] m_raw_data;
		private string m_text;
		private IPEndPoint m_from_ip;
		private int m_bytes_received;
		private DateTime m_timestamp;

		public xAPRawData(IPEndPoint from_ip, int bytes_received, DateTime timestamp, byte[] raw_data)
		{
			m_from_ip = from_ip;
			m_bytes_received = bytes_received;
			m_timestamp = timestamp;
			// Copies the buffer so the caller can reuse its receive buffer.
			m_raw_data = (byte[])raw_data.Clone();
			m_text = null;
		}

		public IPEndPoint From
		{
			get { return m_from_ip; }
		}

		public int BytesReceived
		{
			get { return m_bytes_received; }
		}

		public DateTime TimeStamp
		{
			get { return m_timestamp; }
		}

		public byte[] RawData
		{
			get { return m_raw_data; }
		}

		public string Text
		{
			get
			{
				if (m_text == null)
				{
					// Decodes just the first BytesReceived bytes, and only once: a 1024-byte
					// buffer holding 200 received bytes yields text from those 200.
					m_text = xAPTransportInfo.CharacterEncoding.GetString(RawData, 0, BytesReceived);
				}
				return m_text;
			}
		}
	}
}
