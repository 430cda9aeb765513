using System;
using System.IO;
using System.Windows.Forms;

using SOLTEVEX.Utilities;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework
{
    /// <summary>
    /// The process-wide xAP configuration: the keys of the device settings, the values every new
    /// header is built from, the device settings file (Settings) and the profile for UI state.
    /// </summary>
    /// <remarks>
    /// xAPConfigFile falls back to these getters, so they never read its properties: they use its
    /// Get*(default) readers, the settings store itself or static defaults.
    /// </remarks>
    public static class xAPConfig
    {
        #region Keys

        // Each key is a property name of selmeLor.Properties.Settings.
        public static readonly string HEADER_SOURCE_VENDOR = "HeaderSourceVendor";
        public static readonly string HEADER_SOURCE_DEVICE = "HeaderSourceDevice";
        public static readonly string HEADER_SOURCE_INSTANCE = "HeaderSourceInstance";
        public static readonly string HEADER_SOURCE_SUBINSTANCE = "HeaderSourceSubinstance";
        public static readonly string HEADER_SOURCE_SUBADDRESS = "HeaderSourceSubaddress";
        public static readonly string HEADER_CLASS = "HeaderClass";
        public static readonly string HEADER_CLASS_TYPE = "HeaderClassType";
        public static readonly string HEARTBEAT_INTERVAL = "HeartbeatInterval";
        public static readonly string USE_EXTENDED_UID = "UseExtendedUID";
        public static readonly string UID_FORMAT = "UIDFormat";
        public static readonly string NETWORK_DOMAIN_ID = "NetworkDomainID";
        public static readonly string UNIQUE_DEVICE_ID = "UniqueDeviceID";
        public static readonly string SUBADDRESS_NODE = "SubaddressNode";

        /// <summary>
        /// A profile entry only; the settings class has no such key.
        /// </summary>
        public static readonly string DISPLAY_NETWORK_PARAMETERS = "DisplayNetworkParameters";

        #endregion

        /// <summary>
        /// Seconds between heartbeats while no interval is stored.
        /// </summary>
        public static readonly int DEFAULT_HEARTBEAT_INTERVAL = 60;

        /// <summary>
        /// Network domain ID while none is stored.
        /// </summary>
        public static readonly uint DEFAULT_NETWORK_DOMAIN_ID = 0xFF;

        private static string sm_vendor = xAPHeaderSource.DEFAULT_SOURCE_VENDOR;
        private static string sm_device = null;
        private static xAPConfigFile sm_settings = null;
        private static AMS.Profile.Profile sm_profile = null;

        #region Header source

        /// <summary>
        /// A stored vendor wins over the one set here (by the program's Main).
        /// </summary>
        public static string HeaderSourceVendor
        {
            get
            {
                return sm_settings == null ? sm_vendor : sm_settings.GetHeaderSourceVendor(sm_vendor);
            }
            set
            {
                sm_vendor = value;
            }
        }

        /// <summary>
        /// A stored device wins over the one set here; unset, it is the entry assembly's name.
        /// </summary>
        public static string HeaderSourceDevice
        {
            get
            {
                string device = sm_device ?? xAPHeaderSource.DefaultSourceDevice;
                return sm_settings == null ? device : sm_settings.GetHeaderSourceDevice(device);
            }
            set
            {
                sm_device = value;
            }
        }

        /// <summary>
        /// The stored instance, or the host name.
        /// </summary>
        public static string HeaderSourceInstance
        {
            get
            {
                return (Stored(HEADER_SOURCE_INSTANCE) as string) ?? xAPHeaderSource.DefaultSourceInstance;
            }
        }

        #endregion

        #region Heartbeat and UID

        public static int HeartbeatInterval
        {
            get
            {
                return (int?)Stored(HEARTBEAT_INTERVAL) ?? DEFAULT_HEARTBEAT_INTERVAL;
            }
        }

        public static bool UseExtendedUIDs
        {
            get
            {
                return (bool?)Stored(USE_EXTENDED_UID) ?? false;
            }
        }

        public static string ExtendedUIDFormat
        {
            get
            {
                return (Stored(UID_FORMAT) as string) ?? xAPHeaderUID.DEFAULT_TEMPLATE;
            }
        }

        public static uint NetworkDomainID
        {
            get
            {
                return sm_settings == null ? DEFAULT_NETWORK_DOMAIN_ID : sm_settings.GetNetworkDomainID(DEFAULT_NETWORK_DOMAIN_ID);
            }
        }

        /// <summary>
        /// The stored ID, or else the CRC32 of the header source (as xAPConfigFile gives it). An
        /// empty stored ID reads 0.
        /// </summary>
        public static uint UniqueDeviceID
        {
            get
            {
                uint id = sm_settings == null ? 0 : sm_settings.GetUniqueDeviceID(0);
                return id != 0 ? id : CRC.CRC32(HeaderSourceVendor + "." + HeaderSourceDevice + "." + HeaderSourceInstance);
            }
        }

        public static byte MajorVersionSupported
        {
            get
            {
                return xAPInfo.DEFAULT_MAJOR_VERSION;
            }
        }

        public static byte MinorVersionSupported
        {
            get
            {
                return xAPInfo.DEFAULT_MINOR_VERSION;
            }
        }

        #endregion

        #region Stores

        /// <summary>
        /// The device settings file; null until SetDefaultConfigSource. A plain read: the
        /// xAPConfigFile constructor reads it.
        /// </summary>
        public static xAPConfigFile Settings
        {
            get
            {
                return sm_settings;
            }
        }

        /// <summary>
        /// The profile for UI state (window placement), an XML file in the user's application
        /// data folder.
        /// </summary>
        public static AMS.Profile.Profile AMSProfile
        {
            get
            {
                if (sm_profile == null)
                {
                    sm_profile = new AMS.Profile.XmlFileProfile(Path.Combine(Application.UserAppDataPath, "Profile.xml"));
                }
                return sm_profile;
            }
        }

        /// <summary>
        /// Makes selmeLor's settings (selmeLor.dll.config) the store behind Settings. Only the
        /// first call builds the file: xAPConfigFile refuses a second one on the same store.
        /// </summary>
        public static void SetDefaultConfigSource()
        {
            if (sm_settings == null)
            {
                sm_settings = new xAPConfigFile(selmeLor.Properties.Settings.Default);
            }
        }

        /// <summary>
        /// The program keeps the Settings instance and its Options write into it: their values
        /// are saved, then that same instance reads its store afresh.
        /// </summary>
        public static void Reload()
        {
            sm_settings.Save();
            sm_settings.Reload();
        }

        private static object Stored(string key)
        {
            return sm_settings == null ? null : sm_settings.Settings[key];
        }

        #endregion
    }
}
