/*
 * Exposes the library's network and device values as typed properties over one
 * ApplicationSettingsBase store whose text the framework's LocalFileModuleSettingsProvider loads.
 * Network values are application-scoped and get-only, so code that must change one in memory
 * writes through the string indexer, as the test fixture does. Device values are user-scoped with
 * setters, so xAPConfigFile can change them. Each getter casts the stored object to its property
 * type, which the base class has already converted from the stored text.
 */
namespace selmeLor.Properties
{
    /// <summary>
    /// Settings of the selmeLor library, kept in selmeLor.dll.config beside the assembly and read
    /// by LocalFileModuleSettingsProvider. The network keys are read by the transport
    /// (xAPTransportInfo); the device keys are the store behind xAPConfig.Settings, and each is
    /// named by an xAPConfig key constant.
    /// </summary>
    [global::System.Configuration.SettingsProvider(typeof(global::SOLTEVEX.Utilities.Configuration.LocalFileModuleSettingsProvider))]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Built once, when the type is first used, and wrapped by Synchronized so that access from
        /// several threads to the shared instance is serialized. Code that calls the constructor
        /// gets a separate instance with its own values in memory.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        /// <summary>
        /// Every instance, shared or new, takes the assembly's path as its key, so a store made
        /// with new reads the same file as Default. The Context entry copies SettingsKey, so it has
        /// to be set after the key.
        /// </summary>
        public Settings()
        {
            // The provider reads "<file name of the key>.config" from the key's folder.
            this.SettingsKey = typeof(Settings).Assembly.Location;
            // Mono does not pass SettingsKey on to the Context that the provider reads.
            this.Context["SettingsKey"] = this.SettingsKey;
        }

        /// <summary>
        /// Always the same object, so a value written into it through the indexer is seen by every
        /// later reader of Default.
        /// </summary>
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        #region Network

        /// <summary>
        /// There is no setter, as for every application-scoped value here; the fixture changes this
        /// one in memory through this["BroadcastIP"] to point the transport at loopback.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string BroadcastIP
        {
            get
            {
                return ((string)(this["BroadcastIP"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ListeningIP
        {
            get
            {
                return ((string)(this["ListeningIP"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string NetworkAdaptor
        {
            get
            {
                return ((string)(this["NetworkAdaptor"]));
            }
        }

        /// <summary>
        /// AUTO, CLIENT or HUB.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("AUTO")]
        public string HubMode
        {
            get
            {
                return ((string)(this["HubMode"]));
            }
        }

        /// <summary>
        /// 0 means the highest port, 65535.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MaxListeningPort
        {
            // The base class turns the default text "0" into the int 0, so this cast sees an int
            // and never the text.
            get
            {
                return ((int)(this["MaxListeningPort"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ASCIIEncoding
        {
            get
            {
                return ((bool)(this["ASCIIEncoding"]));
            }
        }

        #endregion

        #region Device

        // The header-source keys have no default: an unset key reads null, and xAPConfigFile then
        // falls back to xAPConfig.

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string HeaderSourceVendor
        {
            // Reads null while unset, since no default is given, and the setter changes only this
            // instance in memory. Every key in the Device region behaves this way apart from its
            // default.
            get
            {
                return ((string)(this["HeaderSourceVendor"]));
            }
            set
            {
                this["HeaderSourceVendor"] = value;
            }
        }

        /// <summary>
        /// xAPConfigFile joins the header-source parts into one address and leaves out an empty
        /// part. Vendor acme, device lamp, instance lounge, an empty subinstance and subaddress
        /// dimmer give acme.lamp.lounge:dimmer.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string HeaderSourceDevice
        {
            get
            {
                return ((string)(this["HeaderSourceDevice"]));
            }
            set
            {
                this["HeaderSourceDevice"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string HeaderSourceInstance
        {
            get
            {
                return ((string)(this["HeaderSourceInstance"]));
            }
            set
            {
                this["HeaderSourceInstance"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string HeaderSourceSubinstance
        {
            get
            {
                return ((string)(this["HeaderSourceSubinstance"]));
            }
            set
            {
                this["HeaderSourceSubinstance"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string HeaderSourceSubaddress
        {
            get
            {
                return ((string)(this["HeaderSourceSubaddress"]));
            }
            set
            {
                this["HeaderSourceSubaddress"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string HeaderClass
        {
            get
            {
                return ((string)(this["HeaderClass"]));
            }
            set
            {
                this["HeaderClass"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string HeaderClassType
        {
            get
            {
                return ((string)(this["HeaderClassType"]));
            }
            set
            {
                this["HeaderClassType"] = value;
            }
        }

        /// <summary>
        /// Seconds between heartbeats.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int HeartbeatInterval
        {
            // The setter takes any int; the heartbeat pane refuses 0 and text that is not a whole
            // number before a value gets here.
            get
            {
                return ((int)(this["HeartbeatInterval"]));
            }
            set
            {
                this["HeartbeatInterval"] = value;
            }
        }

        /// <summary>
        /// The UID pane sets this from its format list: index 0 gives false for the v1.2 layout,
        /// and index 1 gives true for the extended one.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseExtendedUID
        {
            get
            {
                return ((bool)(this["UseExtendedUID"]));
            }
            set
            {
                this["UseExtendedUID"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("NN.DDDDDDDD:SSSS")]
        public string UIDFormat
        {
            get
            {
                return ((string)(this["UIDFormat"]));
            }
            set
            {
                this["UIDFormat"] = value;
            }
        }

        // The IDs are hex text. UniqueDeviceID has no default: xAPConfig gives it the CRC32 of the
        // header source.

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("FF")]
        public string NetworkDomainID
        {
            // Returned as hex text. xAPConfigFile parses it, so the default "FF" reads as 0xFF,
            // that is 255.
            get
            {
                return ((string)(this["NetworkDomainID"]));
            }
            set
            {
                this["NetworkDomainID"] = value;
            }
        }

        /// <summary>
        /// A number set through xAPConfigFile, such as 0x1234ABCD in the tests, is kept here as
        /// text and parses back to the same value.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string UniqueDeviceID
        {
            get
            {
                return ((string)(this["UniqueDeviceID"]));
            }
            set
            {
                this["UniqueDeviceID"] = value;
            }
        }

        /// <summary>
        /// The reload test writes the text "1A" straight into this key and expects xAPConfigFile to
        /// read 0x1A, that is 26, after xAPConfig.Reload.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public string SubaddressNode
        {
            get
            {
                return ((string)(this["SubaddressNode"]));
            }
            set
            {
                this["SubaddressNode"] = value;
            }
        }

        #endregion
    }
}
