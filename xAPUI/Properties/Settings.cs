/*
 * The UI library's user-scoped settings, one shared instance per process, stored per Windows user.
 * Each property reads and writes the setting store by a string key that must match its own name. A
 * value changed through a setter lives only in memory until Save() is called on this instance.
 * Typed getters cast the stored object, so each key always holds a value of the property's own
 * type.
 */
namespace PRINOLOR.xAP.Framework.Windows.Properties
{
    /// <summary>
    /// User settings of the UI library, read and saved through xAPEventsGridConfigOptions: the
    /// message history limit and the events list's show filters (true means show).
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single instance so that the grid, dialogs and worker threads can
        /// share it without clashing.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Starts at 5000 for a new user. The value is taken as given, so this setting itself
        /// stores zero or a negative number unchanged.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5000")]
        public int MaxMessagesToKeep
        {
            get
            {
                return ((int)(this["MaxMessagesToKeep"]));
            }
            set
            {
                this["MaxMessagesToKeep"] = value;
            }
        }

        /// <summary>
        /// Starts as False, so a new user has the 5000 limit in force until this is switched on.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UnlimitedMessagesToKeep
        {
            get
            {
                return ((bool)(this["UnlimitedMessagesToKeep"]));
            }
            set
            {
                this["UnlimitedMessagesToKeep"] = value;
            }
        }

        /// <summary>
        /// Every filter below starts as True, so a new user sees every category of event until they
        /// switch one off.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FilterShowMessages
        {
            get
            {
                return ((bool)(this["FilterShowMessages"]));
            }
            set
            {
                this["FilterShowMessages"] = value;
            }
        }

        /// <summary>
        /// The default string "True" is converted to bool when the setting is first read, because
        /// no stored value exists yet.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FilterShowHeartbeats
        {
            get
            {
                return ((bool)(this["FilterShowHeartbeats"]));
            }
            set
            {
                this["FilterShowHeartbeats"] = value;
            }
        }

        /// <summary>
        /// Setting this to False hides the category from the events list. The value is kept per
        /// user once saved.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FilterUnrecognisedMessages
        {
            get
            {
                return ((bool)(this["FilterUnrecognisedMessages"]));
            }
            set
            {
                this["FilterUnrecognisedMessages"] = value;
            }
        }

        /// <summary>
        /// Like the other filters, this flag only records the choice. The events grid reads it
        /// through xAPEventsGridConfigOptions.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FilterInvalidMessages
        {
            get
            {
                return ((bool)(this["FilterInvalidMessages"]));
            }
            set
            {
                this["FilterInvalidMessages"] = value;
            }
        }

        /// <summary>
        /// The four client flags are separate, so for example connections can be shown while
        /// disconnections are hidden.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FilterClientConnections
        {
            get
            {
                return ((bool)(this["FilterClientConnections"]));
            }
            set
            {
                this["FilterClientConnections"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FilterClientDisconnections
        {
            get
            {
                return ((bool)(this["FilterClientDisconnections"]));
            }
            set
            {
                this["FilterClientDisconnections"] = value;
            }
        }

        /// <summary>
        /// Stored under its own key, like every other setting, so renaming the property without
        /// renaming the key breaks the lookup.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FilterClientNotResponding
        {
            get
            {
                return ((bool)(this["FilterClientNotResponding"]));
            }
            set
            {
                this["FilterClientNotResponding"] = value;
            }
        }

        /// <summary>
        /// Defaults to True like its neighbours. A missing or reset setting therefore shows the
        /// category again.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FilterClientRenewedConnection
        {
            get
            {
                return ((bool)(this["FilterClientRenewedConnection"]));
            }
            set
            {
                this["FilterClientRenewedConnection"] = value;
            }
        }

        /// <summary>
        /// The last filter also starts as True, so the hub's heartbeat echo is shown to a new user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FilterHubHeartbeatEcho
        {
            get
            {
                return ((bool)(this["FilterHubHeartbeatEcho"]));
            }
            set
            {
                this["FilterHubHeartbeatEcho"] = value;
            }
        }
    }
}
