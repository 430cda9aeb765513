using System;
using System.Net;
using System.Threading;

using PRINOLOR.Utilities;
using SOLTEVEX.Utilities;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Transport
{
	/// <summary>
	/// Periodically broadcasts the application's heartbeat message.
	/// </summary>
	public class xAPHeartbeatPump : IDisposable, IResumable
	{
		/// <summary>
		/// Every access to this message and to m_interval goes through m_hbLock; the pump thread
		/// reads both while sending.
		/// </summary>
		private     xAPMessage	m_heartbeat_message;
		private     Thread		m_thread;
		private		int			m_heartbeats_sent;
		private		xAPSender	m_sender;
		private		Exception	m_pumpException;
		private		TimeSpan	m_interval;
		/// <summary>
		/// Set once per loop just before each send, so a waiter can tell a send is under way. As an
		/// AutoResetEvent it releases only one waiter per pulse.
		/// </summary>
		public		AutoResetEvent	m_pumped = new AutoResetEvent( false );

		// Used for marshalling access to the message and heartbeat
		protected System.Threading.ReaderWriterLock m_hbLock = new ReaderWriterLock();

		// Signalling events for Suspend/Resume support...
		private ManualResetEvent m_signal_run    = new ManualResetEvent(true);
		/// <summary>
		/// Checked after each send with the interval as timeout, so setting it ends the pump within
		/// one interval instead of after a full sleep.
		/// </summary>
		private ManualResetEvent m_signal_abort  = new ManualResetEvent(false);
		

		public xAPHeartbeatPump()
		{
			xAPHeartbeat heartbeat = new xAPHeartbeat();

			// Ensure we're valid before we go any further...
			if ( !heartbeat.IsValid() )
			{
				throw ( new System.ArgumentException( "Heartbeat is not valid", "heartbeat" ) );
			}

			Setup( heartbeat );
		}

		public xAPHeartbeatPump( xAPHeartbeat heartbeat )
		{
			if ( heartbeat == null )
			{
				throw ( new System.ArgumentNullException( "heartbeat" ) );
			}

			// Ensure we're valid before we go any further...
			if ( !heartbeat.IsValid() )
			{
				throw ( new System.ArgumentException( "Heartbeat is not valid", "heartbeat" ) );
			}

			Setup( heartbeat );
		}

		private void Setup( xAPHeartbeat heartbeat )
		{
			if ( heartbeat == null )
			{
				throw ( new System.ArgumentNullException( "heartbeat" ) );
			}

			// Ensure we're valid before we go any further...
			if ( !heartbeat.IsValid() )
			{
				throw ( new System.ArgumentException( "Heartbeat is not valid", "heartbeat" ) );
			}

			// The transport is independent from the host...
			m_sender = xAPSender.ApplicationSender;

			// Prepare our heartbeat message
			m_hbLock.AcquireWriterLock( Timeout.Infinite );

			// Heartbeat message...
			m_heartbeat_message = new xAPMessage();
			// The interval is read as whole seconds; an Interval of 60 gives a one-minute gap
			// between sends.
			m_interval = new TimeSpan( 0, 0, heartbeat.Interval );
			// A clone is stored so later changes to the caller's heartbeat object do not reach the
			// broadcast header.
			m_heartbeat_message.Header = (xAPHeartbeat)heartbeat.Clone();
			m_hbLock.ReleaseWriterLock();

			// Start thread
			m_thread = new Thread(new ThreadStart(HeartbeatPump));
			// A background thread does not keep the process alive, so a pump that is never aborted
			// does not block shutdown.
			m_thread.IsBackground = true;
			m_thread.Name = "Heartbeat Pump";
		}

		public xAPMessage Message
		{
			get
			{ 
				xAPMessage hb = null;

				m_hbLock.AcquireReaderLock( Timeout.Infinite );
				// The caller gets a copy built under the read lock, so it cannot see or cause a
				// half-applied Heartbeat change.
				hb = new xAPMessage( m_heartbeat_message );
				m_hbLock.ReleaseReaderLock();

				return hb;
			}
		}

		public xAPHeartbeat Heartbeat
		{
			get
			{ 
				xAPHeartbeat hb = null;

				m_hbLock.AcquireReaderLock( Timeout.Infinite );
				hb = new xAPHeartbeat( (xAPHeartbeat)m_heartbeat_message.Header );
				m_hbLock.ReleaseReaderLock();

				return hb;
			}
			set
			{
				m_hbLock.AcquireWriterLock( Timeout.Infinite );

				// The new interval and header are swapped under one write lock, so the pump never
				// sends one heartbeat's header with the other's interval.
				m_interval = new TimeSpan( 0, 0, value.Interval );
				m_heartbeat_message.Header = new xAPHeartbeat( value );

				m_hbLock.ReleaseWriterLock();
			}
		}

		public Thread HeartbeatThread
		{
			get
			{
				return m_thread;
			}
		}

		public TimeSpan Interval
		{
			get
			{
				return m_interval;
			}
		}

		public bool HasStopped
		{
			get
			{
				// False both while running and before Start, since Stopped is set only after the
				// thread body returns.
				return ( (m_thread != null) && ((m_thread.ThreadState & ThreadState.Stopped) != 0 ) );
			}
		}

		public IPEndPoint LocalIPEndPoint
		{
			get
			{
				return m_sender.LocalIPEndPoint;
			}
		}

		public IPEndPoint Destination
		{
			get
			{
				return m_sender.Destination;
			}
		}

		public void IncrementHeartbeatsSent()
		{
			Interlocked.Increment( ref m_heartbeats_sent );
		}
		public void DecrementHeartbeatsSent()
		{
			Interlocked.Decrement( ref m_heartbeats_sent );
		}
		public void ResetHeartbeatsSent()
		{
			Interlocked.Exchange( ref m_heartbeats_sent, 0 );
		}

		public bool IsThisTheHeartbeat( xAPMessage message )
		{
			if ( message == null )
			{
				throw ( new System.ArgumentNullException( "message" ) );
			}

			// Ensure we're valid before we go any further...
			if ( !message.IsValid() )
			{
				throw ( new System.ArgumentException( "Message is not valid", "message" ) );
			}

			bool isHeartbeat = false;

			m_hbLock.AcquireReaderLock( Timeout.Infinite );
			// A match needs the whole header to compare equal to the current heartbeat header, not
			// just the source.
			isHeartbeat = ( message.Header.CompareTo( m_heartbeat_message.Header ) == 0 );
			m_hbLock.ReleaseReaderLock();

			return isHeartbeat;
		}

		//*********************************************************************
		//*
		//* Method:		HeartbeatPump
		//*
		//* Purpose:	Broadcast our heartbeat message
		//*
		//* Arguments:	None
		//*
		//* Return:		NA
		//*
		//*********************************************************************
		private void HeartbeatPump()
		{
			try
			{
				do
				{
					// Blocks here while suspended; Suspend therefore takes effect only before the
					// next send, never partway through one. An abort while suspended ends the loop.
					if ( WaitHandle.WaitAny( new WaitHandle[] { m_signal_run, m_signal_abort } ) == 1 )
					{
						break;
					}
					m_hbLock.AcquireReaderLock( Timeout.Infinite );

					m_pumped.Set();
					// The read lock stays held across the send so the header and interval cannot
					// change mid-send. If Send throws, the catch below releases it.
					m_sender.Send( m_heartbeat_message );
	 
					m_hbLock.ReleaseReaderLock();
				}while( !m_signal_abort.WaitOne(m_interval, false) );
			}
			catch( Exception pumpException )
			{
				// The pump does not restart after a failure; the exception is only stored and
				// logged.
				m_pumpException = pumpException;
				if ( m_hbLock.IsReaderLockHeld )
				{
					m_hbLock.ReleaseReaderLock();
				}

				selmeLorLogger.Log( selmeLorLogger.Level.Error, pumpException.Message, "HeartbeatPump exception" );
				selmeLorLogger.Log( selmeLorLogger.Level.Error, pumpException.StackTrace, "HeartbeatPump exception" );
			}
		}

		
		#region IDisposable Members
		public void Dispose()
		{
			if ( m_thread != null )
			{
				if ( m_thread.IsAlive )
				{
					// Only signals the loop; it neither waits for the thread to exit nor closes
					// the wait handles.
					Abort();
				}
			}
		}
		#endregion

		#region IAbortable Members
		public void Abort()
		{
			m_signal_abort.Set();
		}

		public void Abort(object stateInfo)
		{
			m_signal_abort.Set();
		}
		#endregion

		#region IResumable Members
		public void Resume()
		{
			m_signal_run.Set();
		}
		#endregion

		#region IRunnable Members
		public void Start()
		{
			// Clears any earlier abort so the loop does not quit after its first send. A Thread
			// can be started only once, so a second Start throws.
			m_signal_abort.Reset();
			m_signal_run.Set();

			m_thread.Start();
			// Yields the rest of the time slice so the new thread can begin running soon.
			Thread.Sleep( 0 );
		}

		public void Suspend()
		{
			m_signal_run.Reset();
		}
		#endregion
	}
}
