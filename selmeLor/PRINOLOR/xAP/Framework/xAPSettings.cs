using System;
using System.Reflection;

using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework
{
	/// <summary>
	/// Application-wide values shared by the framework.
	/// </summary>
	public static class xAPSettings
	{
		[ThreadStatic]
		private static ReasonForFailure sm_thread_validity_failure;

		/// <summary>
		/// The reason of the last failed validity check on this thread. Each thread has its own,
		/// so the listener and UI threads do not overwrite each other's reasons.
		/// </summary>
		public static ReasonForFailure sm_validity_failure
		{
			get
			{
				if ( sm_thread_validity_failure == null )
				{
					sm_thread_validity_failure = new ReasonForFailure();
				}
				return sm_thread_validity_failure;
			}
		}

		/// <summary>
		/// The application's title, used as a message-box caption.
		/// </summary>
		public static string AppTitle
		{
			get { return AppAssemblyTitle; }
		}

		/// <summary>
		/// The entry assembly's title attribute, or its name when it has none.
		/// </summary>
		public static string AppAssemblyTitle
		{
			get
			{
				Assembly assembly = Assembly.GetEntryAssembly();
				if ( assembly == null )
				{
					return string.Empty;
				}
				object[] attributes = assembly.GetCustomAttributes( typeof( AssemblyTitleAttribute ), false );
				if ( attributes.Length > 0 && ( (AssemblyTitleAttribute) attributes[0] ).Title.Length > 0 )
				{
					return ( (AssemblyTitleAttribute) attributes[0] ).Title;
				}
				return assembly.GetName().Name;
			}
		}
	}
}
