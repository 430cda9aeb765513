using System.Net;
using System.Net.Sockets;

using System.Diagnostics;

using SOLTEVEX.Utilities;
using PRINOLOR.xAP.Framework.Transport;

using PRINOLOR.xAP.Framework.Message;
namespace PRINOLOR.xAP.Framework.Message
{
	static class xAPHeaderPID
	{
		public enum PidFormat
		{
			None,
			ProcessID,
			IPandProcessID
		}
		public static string GetPID(PidFormat format)
		{
			int pid = Process.GetCurrentProcess().Id;
			// Looked up on every call, even for formats that ignore it.
			IPAddress ip_address = xAPTransportInfo.GetLocalComputerAddress();

			switch (format)
			{
				case PidFormat.None :
					return string.Empty;
				case PidFormat.IPandProcessID :
					return ip_address.ToString() + ":" + pid.ToString();
				case PidFormat.ProcessID :
				// Undefined enum values fall back to the plain process ID.
				default:
					return pid.ToString();
			}
		}

		public static string GetPID()
		{
			return GetPID(PidFormat.ProcessID);
		}
	}
}
