using System;
using System.Reflection;
using System.Net;

using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// The source header
	/// </summary>
	[Serializable]
	public class xAPHeaderSource : xAPAddressBase
	{
		/// <summary>
		/// The default source vendor
		/// </summary>
		public const string DEFAULT_SOURCE_VENDOR = "selmeLor";

		/// <summary>
		/// The default connection instance - retrieved from the hostname
		/// </summary>
		static string sm_hostName = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public xAPHeaderSource()
			: base(xAPConfig.HeaderSourceVendor, xAPConfig.HeaderSourceDevice, xAPConfig.HeaderSourceInstance)
		{
		}

		public xAPHeaderSource(xAPAddressBase rhs)
			: base(rhs)
		{
		}

		/// <summary>
		/// Construct the source from a text formatted address - vendorid.deviceid.instanceid
		/// </summary>
		/// <param name="source">The vendor.device.instance address</param>
		public xAPHeaderSource(string source)
			: base(source)
		{
		}

		/// <summary>
		/// Construct the source
		/// </summary>
		/// <param name="vendor">The xAP source vendor id</param>
		/// <param name="device">The xAP source device id</param>
		/// <param name="instance">The xAP source instance id</param>
		public xAPHeaderSource(string vendor, string device, string instance)
			: base(vendor, device, instance)
		{
		}

		/// <summary>
		/// The default source vendor id
		/// </summary>
		public static string DefaultSourceVendor
		{
			get { return DEFAULT_SOURCE_VENDOR; }
		}

		/// <summary>
		/// The source device from the assembly name
		/// </summary>
		public static string DefaultSourceDevice
		{
			get
			{
				// GetEntryAssembly can return null, for example under an unmanaged host. The
				// vendor id is then used as the device id.
				Assembly assembly = Assembly.GetEntryAssembly();
				if (assembly != null)
				{
					AssemblyName assembly_name = assembly.GetName();
					// Spaces become underscores, e.g. "My App" becomes "My_App".
					return assembly_name.Name.Replace(' ', '_');
				}
				return DEFAULT_SOURCE_VENDOR;
			}
		}

		/// <summary>
		/// The source instance id from the local host name
		/// </summary>
		public static string DefaultSourceInstance
		{
			get
			{
				// The host name is looked up only once and then reused for the life of the
				// process.
				if (sm_hostName == null)
				{
					sm_hostName = Dns.GetHostName();
				}
				return sm_hostName;
			}
		}

		public override object Clone()
		{
			// Built through the copy constructor, so the clone is a separate address object of the
			// same type.
			return new xAPHeaderSource(this);
		}

	}
}
