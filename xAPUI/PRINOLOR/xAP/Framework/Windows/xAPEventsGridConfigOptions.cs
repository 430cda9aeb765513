/*
 * Exposes the events grid's persistent options as static properties that wrap the application's
 * generated settings object. Each getter reads the current value from Properties.Settings.Default.
 * Each setter assigns the new value and then calls Save at once, so a change carries over to the
 * next run without a separate save step. The class keeps no state of its own, so it shares values
 * with any other code using the same settings object.
 */
namespace PRINOLOR.xAP.Framework.Windows
{
    /// <summary>
    /// Configuration options for the xAPEventsGrid UI control.
    /// These are read/write configuration options that persist from one run to another.
    /// As such, the class provides static read/write properties that encapsulate those options.
    /// They are stored in the managed settings.
    /// </summary>
    public static class xAPEventsGridConfigOptions
    {
        /// <summary>
        /// Backed by the MaxMessagesToKeep setting; the setter stores any int as given, including
        /// zero or negative values, with no range check.
        /// </summary>
        public static int MaximumMessagesToKeep
        {
            get { return Properties.Settings.Default.MaxMessagesToKeep; }
            set
            {
                Properties.Settings.Default.MaxMessagesToKeep = value;
                // Because the save happens inside the setter, changing several options in a row
                // makes a separate Save call for each property set.
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Stored separately from MaximumMessagesToKeep; this class does not tie the two together,
        /// so setting one leaves the other unchanged.
        /// </summary>
        public static bool UnlimitedMessagesToKeep
        {
            get { return Properties.Settings.Default.UnlimitedMessagesToKeep; }
            set
            {
                Properties.Settings.Default.UnlimitedMessagesToKeep = value;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Maps to the FilterShowMessages setting, whose key differs from this property's name, so
        /// renaming either side must keep the pair in step.
        /// </summary>
        public static bool FilterShowxAPMessages
        {
            get { return Properties.Settings.Default.FilterShowMessages; }
            set
            {
                Properties.Settings.Default.FilterShowMessages = value;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Likewise maps to FilterShowHeartbeats rather than to a key with the property's own name.
        /// </summary>
        public static bool FilterShowxAPHeartbeats
        {
            get { return Properties.Settings.Default.FilterShowHeartbeats; }
            set
            {
                Properties.Settings.Default.FilterShowHeartbeats = value;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// From here on, each property uses a settings key identical to its own name.
        /// </summary>
        public static bool FilterUnrecognisedMessages
        {
            get { return Properties.Settings.Default.FilterUnrecognisedMessages; }
            set
            {
                Properties.Settings.Default.FilterUnrecognisedMessages = value;
                Properties.Settings.Default.Save();
            }
        }

        public static bool FilterInvalidMessages
        {
            get { return Properties.Settings.Default.FilterInvalidMessages; }
            set
            {
                Properties.Settings.Default.FilterInvalidMessages = value;
                Properties.Settings.Default.Save();
            }
        }

        public static bool FilterClientConnections
        {
            get { return Properties.Settings.Default.FilterClientConnections; }
            set
            {
                Properties.Settings.Default.FilterClientConnections = value;
                Properties.Settings.Default.Save();
            }
        }

        public static bool FilterClientDisconnections
        {
            get { return Properties.Settings.Default.FilterClientDisconnections; }
            set
            {
                Properties.Settings.Default.FilterClientDisconnections = value;
                Properties.Settings.Default.Save();
            }
        }

        public static bool FilterClientNotResponding
        {
            get { return Properties.Settings.Default.FilterClientNotResponding; }
            set
            {
                Properties.Settings.Default.FilterClientNotResponding = value;
                Properties.Settings.Default.Save();
            }
        }

        public static bool FilterClientRenewedConnection
        {
            get { return Properties.Settings.Default.FilterClientRenewedConnection; }
            set
            {
                Properties.Settings.Default.FilterClientRenewedConnection = value;
                Properties.Settings.Default.Save();
            }
        }

        public static bool FilterHubHeartbeatEcho
        {
            get { return Properties.Settings.Default.FilterHubHeartbeatEcho; }
            set
            {
                Properties.Settings.Default.FilterHubHeartbeatEcho = value;
                Properties.Settings.Default.Save();
            }
        }
    }
}
