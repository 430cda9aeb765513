/*
 * Chooses which heartbeat-capable listener to create: a hub listener, or a hub client listener
 * when building the hub listener throws a SocketException. CreateConfiguredListener reads the hub
 * mode setting and either forces one kind of listener or, in AUTO mode and for any unlisted value,
 * uses the CreateListener fallback. Each method has a twin that passes a heartbeat through to the
 * listener constructor.
 */
using System.Net.Sockets;

using PRINOLOR.xAP.Framework.Message;
using SOLTEVEX.Utilities;

namespace PRINOLOR.xAP.Framework.Transport
{
	/// <remarks>
	///--------------------------------------------------------------
	/// xAPListenerPortDetector creates a hub listener when the hub
	/// port is available, otherwise a hub client listener
	///--------------------------------------------------------------
	/// </remarks>
	public class xAPListenerPortDetector
	{
		public static xAPListenerWithHeartbeat CreateListener()
		{
			xAPListenerWithHeartbeat listener = null;
			// Only a SocketException from the hub listener constructor triggers the fallback; any
			// other exception propagates to the caller.
			try
			{
				selmeLorLogger.Log(selmeLorLogger.Level.Info, "Attempting to create hub listener", "xAPListenerPortDetector.CreateListener");
				listener = new xAPHubListener();
				return listener;
			}
			catch( System.Net.Sockets.SocketException )
			{
				selmeLorLogger.Log(selmeLorLogger.Level.Info, "Hub listener port not available, revert to hub client mode", "xAPListenerPortDetector.CreateListener");
			}
			
			// Reached only after the hub attempt failed; a SocketException thrown here is not
			// caught.
			listener = new xAPHubClientListener();
			return listener;
		}

		public static xAPListenerWithHeartbeat CreateListener(xAPHeartbeat heartbeat)
		{
			xAPListenerWithHeartbeat listener = null;
			try
			{
				selmeLorLogger.Log(selmeLorLogger.Level.Info, "Attempting to create hub listener", "xAPListenerPortDetector.CreateListener");
				listener = new xAPHubListener(heartbeat);
				return listener;
			}
			catch( System.Net.Sockets.SocketException )
			{
				selmeLorLogger.Log(selmeLorLogger.Level.Info, "Hub listener port not available, revert to hub client mode", "xAPListenerPortDetector.CreateListener");
			}
			
			listener = new xAPHubClientListener(heartbeat);
			return listener;
		}

		public static xAPListenerWithHeartbeat CreateConfiguredListener()
		{
			xAPTransportInfo.HUB_MODE hubMode = xAPTransportInfo.GetHubMode();
			switch( hubMode )
			{
				case xAPTransportInfo.HUB_MODE.AUTO:
					return CreateListener();
				case xAPTransportInfo.HUB_MODE.CLIENT:
					return new xAPHubClientListener();
				// Forced hub mode has no fallback, so a SocketException from the constructor
				// reaches the caller, unlike AUTO.
				case xAPTransportInfo.HUB_MODE.HUB:
					return new xAPHubListener();
				// Any mode value not listed behaves like AUTO.
				default:
					return CreateListener();
			}
		}

		public static xAPListenerWithHeartbeat CreateConfiguredListener(xAPHeartbeat heartbeat)
		{
			xAPTransportInfo.HUB_MODE hubMode = xAPTransportInfo.GetHubMode();
			switch( hubMode )
			{
				case xAPTransportInfo.HUB_MODE.AUTO:
					return CreateListener(heartbeat);
				case xAPTransportInfo.HUB_MODE.CLIENT:
					return new xAPHubClientListener(heartbeat);
				case xAPTransportInfo.HUB_MODE.HUB:
					return new xAPHubListener(heartbeat);
				default:
					return CreateListener(heartbeat);
			}
		}
	}
}
