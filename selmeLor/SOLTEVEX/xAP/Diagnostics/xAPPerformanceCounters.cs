using System;
using System.Diagnostics;

namespace SOLTEVEX.xAP.Diagnostics
{
	/// <summary>
	/// Updates the counters of the "xAP" performance counter category that the viewer's installer
	/// creates. Where that category is not installed every call does nothing.
	/// </summary>
	public static class xAPPerformanceCounters
	{
		private const string CATEGORY_NAME = "xAP";

		private static PerformanceCounter sm_messages_in;
		private static PerformanceCounter sm_messages_out;
		private static PerformanceCounter sm_messages_forwarded;
		private static PerformanceCounter sm_hub_clients;

		/// <summary>
		/// Opens the counters, once, if the category is installed.
		/// </summary>
		public static void Initialise()
		{
			if ((sm_messages_in != null) || !PerformanceCounterCategory.Exists(CATEGORY_NAME))
				return;

			sm_messages_out = new PerformanceCounter(CATEGORY_NAME, "Messages out / sec", false);
			sm_messages_forwarded = new PerformanceCounter(CATEGORY_NAME, "Messages forwarded / sec", false);
			sm_hub_clients = new PerformanceCounter(CATEGORY_NAME, "Hub clients", false);
			sm_messages_in = new PerformanceCounter(CATEGORY_NAME, "Messages in / sec", false);
		}

		public static void RegisterMessageReceive()
		{
			if (sm_messages_in != null) sm_messages_in.Increment();
		}

		public static void RegisterMessageSend()
		{
			if (sm_messages_out != null) sm_messages_out.Increment();
		}

		public static void RegisterHubMessageForward()
		{
			if (sm_messages_forwarded != null) sm_messages_forwarded.Increment();
		}

		public static void RegisterHubClientConnect()
		{
			if (sm_hub_clients != null) sm_hub_clients.Increment();
		}

		public static void RegisterHubClientDisconnect()
		{
			if (sm_hub_clients != null) sm_hub_clients.Decrement();
		}

		public static int HubClientCount
		{
			set { if (sm_hub_clients != null) sm_hub_clients.RawValue = value; }
		}
	}
}
