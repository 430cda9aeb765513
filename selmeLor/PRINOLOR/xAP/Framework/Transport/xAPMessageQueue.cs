/*
 * Passes received raw xAP data from a producer to a consumer. Enqueue adds an item under a lock on
 * the queue and then signals CheckQueueEvent, and Dequeue removes the oldest item, or returns null
 * when the queue is empty.
 */
using System;
using System.Threading;
using System.Collections.Generic;

using SOLTEVEX.Utilities;

using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Transport
{
	internal class xAPMessageQueue
	{
		Queue<xAPRawData> m_queue = new Queue<xAPRawData>(16);

		ManualResetEvent m_check_queue_event = new ManualResetEvent(false);

		public ManualResetEvent CheckQueueEvent
		{
			get { return m_check_queue_event; }
		}

		public void Enqueue(xAPRawData data)
		{
			lock (m_queue)
			{
				m_queue.Enqueue(data);

				// Logs the backlog only once five or more items are waiting.
				if (m_queue.Count >= 5)
				{
					selmeLorLogger.Log(selmeLorLogger.Level.Info, string.Format("Queued: {0} xAP messages", m_queue.Count),
					"MessageQueue.Enqueue");
				}
			}

			CheckQueueEvent.Set();
		}

		public xAPRawData Dequeue()
		{
			xAPRawData raw_data = null;
			lock (m_queue)
			{
				if (m_queue.Count > 0)
				{
					raw_data = m_queue.Dequeue();
				}
			}
			return raw_data;
		}

	}

}
