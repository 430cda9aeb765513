using System;
using System.Configuration;
using System.Text;
using System.Security;
using System.Windows.Forms;
using System.Globalization;

using AMS.Profile;
using SOLTEVEX.Utilities;
using PRINOLOR.xAP;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework
{
    /// <summary>
    /// This class exposes any and all XML configuration attributes for a given device.
    /// </summary>
    public class xAPConfigFile
    {
        /// <summary>
        /// Settings are read from the application configuration file's appSettings section under
        /// this name.
        /// </summary>
        public static readonly string APP_CONFIG_XAP_SETTINGS_SECTION = "appSettings";
        /// <summary>
        /// Default section name used when a Profile is given without an explicit section.
        /// </summary>
        public static readonly string PRIVATE_CONFIG_XAP_SETTINGS_SECTION = "xAP";

        /// <summary>
        /// Use the application configuration file's appSettings section.
        /// </summary>
        [Obsolete("Superceeded by config file that uses ApplicationSettingsBase storage", false)]
        public xAPConfigFile()
        {
            Config c = new Config();
            c.GroupName = null;

            // The Config object is the application's own configuration file, so entries go in its
            // appSettings section.
            m_section = APP_CONFIG_XAP_SETTINGS_SECTION;
            m_config_profile = c;
        }

        /// <summary>
        /// Use default Section name to store paramters.
        /// </summary>
        /// <param name="profile">Configuration object to use for storing parameters.</param>
        [Obsolete("Superceeded by config file that uses ApplicationSettingsBase storage", false)]
        public xAPConfigFile(Profile profile)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            m_config_profile = profile;
            m_section = PRIVATE_CONFIG_XAP_SETTINGS_SECTION;
        }

        /// <summary>
        /// Store configuration parameters in specified configuration object storage in named section.
        /// </summary>
        /// <param name="profile">Configuration to store parameters.</param>
        /// <param name="section">Section name to use.</param>
        [Obsolete("Superceeded by config file that uses ApplicationSettingsBase storage", false)]
        public xAPConfigFile(Profile profile, string section)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("config");
            }

            if (section == null)
            {
                throw new ArgumentNullException("section");
            }

            if (section.Length == 0)
            {
                throw new ArgumentException("Cannot be empty", "section");
            }

            m_config_profile = profile;
            m_section = section;
        }

        /// <summary>
        /// Encapsulate program settings so that config file doesn't have to be used (i.e. IUM).
        /// </summary>
        /// <param name="settings">Config file to use.</param>
        public xAPConfigFile(ApplicationSettingsBase settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            // xAPConfig's getters are the fallback for every property here. Building on the same
            // settings set would make those fallbacks read back into this store.
            if (xAPConfig.Settings != null && settings == xAPConfig.Settings.Settings)
            {
                throw new ArgumentException("Cannot create a config file based on the same settings set that is associated to xAPConfig.Would create a circular dependency.", "settings");
            }

            // Profile and Section stay null on this path, so only the application-settings branch
            // of each lookup applies.
            m_app_settings = settings;
        }

        /// <summary>
        /// Settings file to use instead of IConfig.
        /// </summary>
        public ApplicationSettingsBase Settings
        {
            get 
            { 
                return this.m_app_settings; 
            }
        }

        /// <summary>
        /// IConfig config file to operate upon.
        /// </summary>
        public AMS.Profile.Profile Profile
        {
            get 
            { 
                return this.m_config_profile; 
            }
        }

        /// <summary>
        /// Name of config section to use.
        /// </summary>
        public string Section
        {
            get 
            { 
                return m_section; 
            }
        }

        /// <summary>
        /// Only an ApplicationSettingsBase store is saved. With a Profile this does nothing.
        /// </summary>
        public void Save()
        {
            if (m_app_settings != null)
            {
                m_app_settings.Save();
            }
        }

        public void Reload()
        {
            if (m_app_settings != null)
            {
                m_app_settings.Reload();
            }

            // The getters read the reloaded store again.
            headerSourceVendor = headerSourceDevice = headerSourceInstance = uidformat = null;
            heartbeatInterval = null;
            useExtendedUIDs = null;
            networkDomainID = uniqueDeviceID = subaddressNode = null;
        }

        public void Reset()
        {
            if (m_app_settings != null)
            {
                m_app_settings.Reset();
            }
        }

        /// <summary>
        /// Each constructor sets exactly one backing store: either a profile with a section, or
        /// application settings.
        /// </summary>
        private AMS.Profile.Profile m_config_profile = null;
        private string m_section = null;
        private ApplicationSettingsBase m_app_settings = null;

        #region Configuration parameters

        /// <summary>
        /// Values read from the store are cached here. Null means not read yet. Once a getter fills
        /// a field, it does not go back to the store until Reload.
        /// </summary>
        protected string headerSourceVendor  = null;
        protected string headerSourceDevice  = null; 
        protected string headerSourceInstance  = null; 
        protected string uidformat = null;

        protected int? heartbeatInterval = null;
        protected bool? useExtendedUIDs = null;
        protected uint? networkDomainID = null;
        protected uint? uniqueDeviceID = null;
        protected uint? subaddressNode = null;

        #region Header Source

        /// <summary>
        /// Vendor portion of header-source.
        /// </summary>
        public string HeaderSourceVendor
        {
            get 
            { 
                // Lookup order is the cache, then the store, then the global xAPConfig value. The
                // result is null only if all three lack it.
                if (headerSourceVendor == null)
                {
                    headerSourceVendor = GetStringValue(xAPConfig.HEADER_SOURCE_VENDOR);
                }

                if (headerSourceVendor == null)
                {
                    headerSourceVendor = xAPConfig.HeaderSourceVendor;
                }

                return headerSourceVendor; 
            }
            set 
            {
                headerSourceVendor = value;
                SetValue(xAPConfig.HEADER_SOURCE_VENDOR, value);
            }
        }

        /// <summary>
        /// Device portion of header-source.
        /// </summary>
        public string HeaderSourceDevice
        {
            get 
            { 
                if (headerSourceDevice == null)
                {
                    headerSourceDevice = GetStringValue(xAPConfig.HEADER_SOURCE_DEVICE);
                }

                if (headerSourceDevice == null)
                {
                    headerSourceDevice = xAPConfig.HeaderSourceDevice;
                }

                return headerSourceDevice; 
            }
            set
            {
                headerSourceDevice = value;
                SetValue(xAPConfig.HEADER_SOURCE_DEVICE, value);
            }
        }

        /// <summary>
        /// Instance portion of header-source.
        /// </summary>
        public string HeaderSourceInstance
        {
            get 
            { 
                if (headerSourceInstance == null)
                {
                    headerSourceInstance = GetStringValue(xAPConfig.HEADER_SOURCE_INSTANCE);
                }

                if (headerSourceInstance == null)
                {
                    headerSourceInstance = xAPConfig.HeaderSourceInstance;
                }

                return headerSourceInstance;
            }
            set
            {
                headerSourceInstance = value;
                SetValue(xAPConfig.HEADER_SOURCE_INSTANCE, value);
            }
        }

        
	    /// <summary>
	    /// Subinstance (optional portion) of instance portion of header-source
	    /// </summary>
	    public string HeaderSourceSubinstance
	    {
		    get 
            { 
                // Not cached and has no global fallback, so it returns null when the key is
                // absent.
                return GetStringValue(xAPConfig.HEADER_SOURCE_SUBINSTANCE);
            }
		    set 
            { 
                SetValue(xAPConfig.HEADER_SOURCE_SUBINSTANCE, value);
            }
	    }

        public string HeaderSourceSubaddress
	    {
		    get 
            { 
                return GetStringValue(xAPConfig.HEADER_SOURCE_SUBADDRESS);
            }
		    set 
            { 
                SetValue(xAPConfig.HEADER_SOURCE_SUBADDRESS, value);
            }
	    }

        /// <summary>
        /// Builds "vendor.device.instance", adding ".subinstance" and ":subaddress" only when they
        /// are non-empty. For example X, Y, Z, 1, 2 gives "X.Y.Z.1:2".
        /// </summary>
        public string HeaderSource
        {
            get
            {
                string s;
                StringBuilder sb = new StringBuilder();

                sb.Append(HeaderSourceVendor);
                sb.Append('.');
                sb.Append(HeaderSourceDevice);
                sb.Append('.');
                sb.Append(HeaderSourceInstance);

                s = HeaderSourceSubinstance;
                if (s != null && s != "")
                {
                    sb.Append('.');
                    sb.Append(s);
                }

                s = HeaderSourceSubaddress;
                if (s != null && s != "")
                {
                    sb.Append(':');
                    sb.Append(s);
                }

                return sb.ToString();
            }
        }

        #endregion

        /// <summary>
        /// The class of all device configuration messages.
        /// </summary>
        public string HeaderClass
        {
            get 
            { 
                return GetStringValue(xAPConfig.HEADER_CLASS);
            }
            set 
            { 
                SetValue(xAPConfig.HEADER_CLASS, value);
            }
        }

        /// <summary>
        /// The class-type of all device configuration mesages.
        /// </summary>
        public string HeaderClassType
        {
            get 
            { 
                return GetStringValue(xAPConfig.HEADER_CLASS_TYPE);
            }
            set 
            { 
                SetValue(xAPConfig.HEADER_CLASS_TYPE, value);
            }
        }

        /// <summary>
        /// The Heartbeat interval.
        /// </summary>
        public int HeartbeatInterval
        {
            get 
            { 
                if (!this.heartbeatInterval.HasValue)
                {
                    // In application settings the stored value must be boxed as an int. GetIntValue
                    // casts it directly and throws on any other type.
                    this.heartbeatInterval = GetIntValue(xAPConfig.HEARTBEAT_INTERVAL);
                }

                if (!this.heartbeatInterval.HasValue)
                {
                    this.heartbeatInterval = xAPConfig.HeartbeatInterval;
                }

                if (!this.heartbeatInterval.HasValue)
                {
                    // Reached only when neither the store nor xAPConfig supplies a value.
                    return 0;
                }

                return heartbeatInterval.Value; 
            }
            set 
            {
                heartbeatInterval = value;
                SetValue(xAPConfig.HEARTBEAT_INTERVAL, value);
            }
        }
        
        public byte MajorVersionSupported
        {
            get 
            { 
                return xAPInfo.DEFAULT_MAJOR_VERSION; 
            }
        }

        public byte MinorVersionSupported
        {
            get 
            { 
                return xAPInfo.DEFAULT_MINOR_VERSION; 
            }
        }

        /// <summary>
        /// Boolean indicating whether device uses Extended (or Shared) UID format.
        /// </summary>
        public bool UseExtendedUIDs
        {
            get
            {
                if (!this.useExtendedUIDs.HasValue)
                {
                    this.useExtendedUIDs = GetBoolValue(xAPConfig.USE_EXTENDED_UID);
                }

                if (!this.useExtendedUIDs.HasValue)
                {
                    this.useExtendedUIDs = xAPConfig.UseExtendedUIDs;
                }

                if (!this.useExtendedUIDs.HasValue)
                {
                    return false;
                }

                return useExtendedUIDs.Value;
            }
            set
            {
                useExtendedUIDs = value;
                SetValue(xAPConfig.USE_EXTENDED_UID, value);
            }
        }

        public string UIDFormat
        {
            get
            {
                if (uidformat == null)
                {
                    // In legacy mode the legacy template is used whatever UID_FORMAT holds. The
                    // stored format is read only when extended UIDs are on.
                    uidformat = (UseExtendedUIDs ? GetStringValue(xAPConfig.UID_FORMAT) : xAPHeaderUID.LEGACY_TEMPLATE);
                }

                if (uidformat == null)
                {
                    // Falls back to the global extended format when extended mode is on but the
                    // key is absent.
                    uidformat = xAPConfig.ExtendedUIDFormat;
                }

                return uidformat;
            }
            set 
            {
                // Persisted only in extended mode. Otherwise the value lives only in this
                // instance's cache.
                uidformat = value;
                if (UseExtendedUIDs)
                {
                    SetValue(xAPConfig.UID_FORMAT, value);
                }
            }
        }

        /// <summary>
        /// When using extended UIDs, this parameter describes the UID format.
        /// </summary>
        public string ExtendedUIDFormat
        {
            get 
            { 
                // Uncached direct read of the key, whatever the UID mode.
                return GetStringValue(xAPConfig.UID_FORMAT);
            }
            set
            {
                SetValue(xAPConfig.UID_FORMAT, value);
            }
        }

        /// <summary>
        /// Unique xAP network Domain ID this device belongs to.
        /// </summary>
        public uint NetworkDomainID
        {
            get 
            { 
                if(!this.networkDomainID.HasValue)
                {
                    this.networkDomainID = GetUIntValue(xAPConfig.NETWORK_DOMAIN_ID);
                }

                if (!this.networkDomainID.HasValue)
                {
                    this.networkDomainID = xAPConfig.NetworkDomainID;
                }

                if (!this.networkDomainID.HasValue)
                {
                    return 0;
                }

                return networkDomainID.Value; 
            }
            set
            {
                // Stored as uppercase hex text, e.g. 255 becomes "FF", to match the hex parsing in
                // GetUIntValue.
                this.networkDomainID = value;
                SetValue(xAPConfig.NETWORK_DOMAIN_ID, value.ToString("X"));
            }
        }

        /// <summary>
        /// Unique 32 bit identifier for this device.
        /// </summary>
        public uint UniqueDeviceID
        {
            get 
            { 
                if (!this.uniqueDeviceID.HasValue)
                {
                    this.uniqueDeviceID = GetUIntValue(xAPConfig.UNIQUE_DEVICE_ID);
                }

                if (this.uniqueDeviceID.GetValueOrDefault() == 0)
                {
                    // When no ID is stored (an empty stored ID reads 0), it is derived from the
                    // CRC32 of HeaderSource. It is computed once and cached, so later
                    // header-source changes do not alter it.
                    this.uniqueDeviceID = CRC.CRC32(this.HeaderSource);
                }

                if (!this.uniqueDeviceID.HasValue)
                {
                    return 0;
                }

                return uniqueDeviceID.Value; 
            }
            set
            {
                this.uniqueDeviceID = value;
                SetValue(xAPConfig.UNIQUE_DEVICE_ID, value.ToString("X"));
            }
        }


        /// <summary>
        /// Subaddress node parameter for this device.
        /// </summary>
        public uint SubaddressNode
        {
            get 
            {
                if (!this.subaddressNode.HasValue)
                {
                    // There is no global default here. A missing key yields 0.
                    this.subaddressNode = GetUIntValue(xAPConfig.SUBADDRESS_NODE);
                }

                if (!this.subaddressNode.HasValue)
                {
                    return 0;
                }

                return subaddressNode.Value; 
            }
            set
            {
                this.subaddressNode = value;
                SetValue(xAPConfig.SUBADDRESS_NODE, value.ToString("X"));
            }
        }

        /// <summary>
        /// Message display indent size. (DEPRECATED)
        /// </summary>
        [Obsolete("Don't indent messages, it's confusing.")]
        public int MessageDisplayIndentSize
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Display network parameters on exit.
        /// </summary>
        public bool DisplayNetworkParameters
        {
            get 
            { 
                // Reads only the profile, so this needs an instance built with a Profile.
                return m_config_profile.GetValue(Section, xAPConfig.DISPLAY_NETWORK_PARAMETERS, false); 
            }
        }

        /// <summary>
        /// What level of xAP spec. should my code be compliant with?
        /// </summary>
        [Obsolete("No longer used by xAPFramework.net")]
        public XAP_SPEC_COMPLIANCE SpecComplianceLevel
        {
            get 
            { 
                return XAP_SPEC_COMPLIANCE.XAP_SPEC_DEFAULT_COMPLIANCE; 
            }

            set
            {
            }
        }

        /// <summary>
        /// Convenience function for SpecComplianceLevel.
        /// </summary>
        [Obsolete("No longer used by xAPFramework.net")]
        public bool EnforceStrictSpecificationCompliance
        {
            get 
            { 
                return !(SpecComplianceLevel == XAP_SPEC_COMPLIANCE.XAP_SPEC_RELAXED_COMPLIANCE); 
            }
        }

        /// <summary>
        /// Convenience function for SpecComplianceLevel.
        /// </summary>
        [Obsolete("No longer used by xAPFramework.net")]
        public bool RelaxedSpecificationCompliance
        {
            get 
            { 
                return SpecComplianceLevel == XAP_SPEC_COMPLIANCE.XAP_SPEC_RELAXED_COMPLIANCE; 
            }
        }

        #endregion
	

        /// <summary>
        /// Returns true if key is in config file.
        /// </summary>
        /// <param name="key">Key to look for.</param>
        /// <returns>True if key is in config.</returns>
        private bool InAppConfig(string key)
        {
            // Properties[key] is null for a setting the settings class does not declare, so only
            // declared keys count.
            return m_app_settings != null && m_app_settings.Properties[key] != null;
        }

        /// <summary>
        /// Returns true if key is in config file.
        /// </summary>
        /// <param name="key">Key to look for.</param>
        /// <returns>True if key is in config.</returns>
        private bool InProfile(string key)
        {
            return m_config_profile != null && m_section != null && m_config_profile.HasEntry(m_section, key);
        }

        /// <summary>
        /// Returns true if key is in config file.
        /// </summary>
        /// <param name="section">Section to look in.</param>
        /// <param name="key">Key to look for.</param>
        /// <returns>True if key is in config.</returns>
        private bool InProfile(string section, string key)
        {
            return m_config_profile != null && section != null && m_config_profile.HasEntry(section, key);
        }

        /// <summary>
        /// Set a setting value.
        /// </summary>
        /// <param name="key">Key of config entry.</param>
        /// <param name="value">Value of setting.</param>
        private void SetValue(string key, object value)
        {
            // Application settings win over the profile. A key present in neither store is not
            // written, so this only updates existing entries.
            if (InAppConfig(key))
            {
                m_app_settings[key] = value;
            }
            else if (InProfile(key))
            {
                this.Profile.SetValue(this.Section, key, value);
            }
        }

        /// <summary>
        /// Returns the string value for the section and key.
        /// Returns null if value is not found.
        /// </summary>
        /// <param name="key">Key of config entry.</param>
        /// <returns></returns>
        private string GetStringValue(string key)
        {
            if (InAppConfig(key))
            {
                // A non-string stored value comes back as null, just like a missing key.
                return m_app_settings[key] as string;
            }
            else if (InProfile(key))
            {
                return Profile.GetValue(this.Section, key) as string;
            }

            return null;
        }

        /// <summary>
        /// Returns the int value for the section and key.
        /// Returns null if value is not found.
        /// </summary>
        /// <param name="key">Key of config entry.</param>
        /// <returns></returns>
        private int? GetIntValue(string key)
        {
            if (InAppConfig(key))
            {
                return (int)m_app_settings[key];
            }
            else if (InProfile(key))
            {
                return this.Profile.GetValue(this.Section, key, 0);
            }

            return null;
        }

        private uint? GetUIntValue(string key)
        {
            uint u;

            if (InAppConfig(key))
            {
                u = 0;
                // Application-settings text is parsed as hex, e.g. "1A" gives 26. Unparsable or
                // empty text gives 0, not null.
                UInt32.TryParse((string)m_app_settings[key], NumberStyles.HexNumber, CultureInfo.CurrentCulture, out u);
                return u;
            }
            else if (InProfile(key))
            {
                // Profile entries are text, and the setters store them as hex too.
                UInt32.TryParse(this.Profile.GetValue(this.Section, key) as string, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out u);
                return u;
            }

            return null;
        }


        private bool? GetBoolValue(string key)
        {
            if (InAppConfig(key))
            {
                // The stored value must be a boxed bool, or the cast throws.
                return (bool)m_app_settings[key];
            }
            else if (InProfile(key))
            {
                return this.Profile.GetValue(this.Section, key, false);
            }

            return null;
        }

        public string GetHeaderSourceVendor(string default_value)
        {
            string value = null;

            // A null default is rejected so the result is never null. Unlike HeaderSourceVendor,
            // this is not cached and ignores xAPConfig.
            if (default_value == null)
            {
                throw new ArgumentNullException("default_value");
            }

            value = GetStringValue(xAPConfig.HEADER_SOURCE_VENDOR);
            if (value == null)
            {
                value = default_value;
            }

            return value;
        }

        public string GetHeaderSourceDevice(string default_value)
        {
            string value = null;

            if (default_value == null)
            {
                throw new ArgumentNullException("default_value");
            }

            value = GetStringValue(xAPConfig.HEADER_SOURCE_DEVICE);
            if (value == null)
            {
                value = default_value;
            }

            return value;
        }

        public string GetHeaderSourceSubaddress(string default_value)
        {
            string value = null;

            if (default_value == null)
            {
                throw new ArgumentNullException("default_value");
            }

            value = GetStringValue(xAPConfig.HEADER_SOURCE_SUBADDRESS);
            if (value == null)
            {
                value = default_value;
            }

            return value;
        }

        /// <summary>
        /// Not cached. The default applies only when the key is absent. Unparsable hex in
        /// application settings yields 0 instead.
        /// </summary>
        public uint GetNetworkDomainID(uint default_value)
        {
            uint? value;

            value = GetUIntValue(xAPConfig.NETWORK_DOMAIN_ID);
            if (value == null)
            {
                value = default_value;
            }

            if (value == null)
            {
                return 0;
            }

            return value.Value;
        }


        public uint GetUniqueDeviceID(uint default_value)
        {
            uint? value = null;

            value = GetUIntValue(xAPConfig.UNIQUE_DEVICE_ID);
            if (value == null)
            {
                value = default_value;
            }

            if (value == null)
            {
                return 0;
            }

            return value.Value;
        }

        public uint GetSubaddressNode(uint default_value)
        {
            uint? value = null;

            value = GetUIntValue(xAPConfig.SUBADDRESS_NODE);
            if (value == null)
            {
                value = default_value;
            }

            if (value == null)
            {
                return 0;
            }

            return value.Value;
        }



        public bool HasEntry(string entry)
        {
            return InAppConfig(entry) || InProfile(entry);
        }

        public bool HasEntry(string section, string entry)
        {
            // Checks only the profile, never application settings.
            return InProfile(section, entry);
        }
    }
}
