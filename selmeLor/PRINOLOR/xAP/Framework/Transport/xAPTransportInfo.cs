using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using PRINOLOR.xAP.Framework.Message;
using SOLTEVEX.Utilities;

namespace PRINOLOR.xAP.Framework.Transport
{
    /// <summary>
    /// Encapsulates the preferences and network information used by all receivers
    /// </summary>
    public sealed class xAPTransportInfo
    {
        #region public methods

        /// <summary>
        /// Return the listening port to use.
        /// </summary>
        /// <returns>Listening port to use</returns>
        public static int GetListeningPort()
        {
            // Always returns the fixed default port. The listening port preference keys and
            // GetMaxListeningPort are not read here.
            return xAPInfo.DEFAULT_XAP_PORT;
        }

        /// <summary>
        /// Use configuration to determine listening IP. It may have been manually
        /// configured. If not default will get our network IP address.
        /// </summary>
        /// <returns> A reference to the listening IP address</returns>
        public static IPAddress GetListeningIP()
        {
            // Only a non-null result is cached. After the first success, later changes to the
            // ListeningIP setting are not seen.
            if (m_listening_ip != null)
            {
                return m_listening_ip;
            }

            IPAddress preferredLocalAddress = null;
            string configuredListeningIP = selmeLor.Properties.Settings.Default.ListeningIP;
            // previously set in app config. If not set we will compute one
            if (configuredListeningIP.Length > 0)
            {
                if (!IPAddress.TryParse(configuredListeningIP, out preferredLocalAddress))
                {
                    preferredLocalAddress = null;
                }
            }

            if (preferredLocalAddress == null)
            {
                // we have no choice but to attempt to figure out our network config and set defaults...
                preferredLocalAddress = GetLocalComputerAddress();
            }

            // This result may be null if no adapter offered an IPv4 address. In that case nothing
            // is cached and the next call detects again.
            m_listening_ip = preferredLocalAddress;

            selmeLorLogger.Log(selmeLorLogger.Level.Info, String.Format("Listen on {0}", m_listening_ip), "xAPTransportInfo.GetListeningIP");

            return m_listening_ip;
        }

        /// <summary>
        /// Use configuration to determine listening IP. It may have been manually
        /// configured. If not the default value is returned.
        /// </summary>
        /// <returns> A reference to the listening IP address</returns>
        public static IPAddress GetListeningIP(IPAddress default_value)
        {
            // This overload reads the setting on every call, never probes adapters and never
            // touches the cached listening address.
            string configuredListeningIP = selmeLor.Properties.Settings.Default.ListeningIP;
            IPAddress preferredLocalAddress = default_value;
            // previously set in app config. If not set we will compute one
            if (configuredListeningIP.Length > 0)
            {
                if (!IPAddress.TryParse(configuredListeningIP, out preferredLocalAddress))
                {
                    // TryParse sets its out argument to null on failure, so the caller's default
                    // has to be restored here.
                    preferredLocalAddress = default_value;
                }
            }

            return preferredLocalAddress;
        }

        /// <summary>
        /// Return the broadcast IP to use. The preferences have an override, but if
        /// not supplied will look up our subnet mask and then map our address onto
        /// the network.
        /// </summary>
        /// <returns> The broadcast IP address to use</returns>
        public static IPAddress GetBroadcastIP()
        {
            // Precedence is: cached value, then the BroadcastIP setting, then the subnet
            // broadcast, then the local host address itself.
            if (m_broadcast_ip != null)
            {
                return m_broadcast_ip;
            }

            IPAddress preferredBroadcastAddress = null;

            // From app config
            string configBcast = selmeLor.Properties.Settings.Default.BroadcastIP;
            if (configBcast.Length > 0)
            {
                if (!IPAddress.TryParse(configBcast, out preferredBroadcastAddress))
                {
                    preferredBroadcastAddress = null;
                }
            }

            if (preferredBroadcastAddress == null)
            {
                // try to calculate one from subnet info
                preferredBroadcastAddress = CalculateLocalSubnetBroadcastIP();
            }

            // This happens when no subnet mask was available. The unicast host address is used
            // instead, and it is itself null when no adapter qualified.
            if (preferredBroadcastAddress == null)
            {
                // No idea what subnet we are on ... so broadcast locally
                preferredBroadcastAddress = m_local_host;
            }

            // A null result is not cached, so every call retries both the setting and adapter
            // detection.
            m_broadcast_ip = preferredBroadcastAddress;
            if (m_broadcast_ip != null)
            {
                selmeLorLogger.Log(selmeLorLogger.Level.Info, String.Format("Broadcast to {0}", m_broadcast_ip.ToString()), "xAPTransportInfo.GetBroadcastIP");
            }
            else
            {
                selmeLorLogger.Log(selmeLorLogger.Level.Error, "Could not determine any IP broadcast address", "xAPTransportInfo.GetBroadcastIP");
            }
            return m_broadcast_ip;
        }

        #endregion
        #region private methods

        /// <summary>
        /// Determine the broadcast address for our local address and subnet mask
        /// </summary>
        /// <returns>The broadcast address. May be null of unknown</returns>
        private static IPAddress CalculateLocalSubnetBroadcastIP()
        {
            IPAddress address = null;
            // Called only to fill m_local_host and m_local_mask; its return value is not needed
            // here.
            GetLocalComputerAddress();
            // The mask can be null even when a host address exists, because the adapter reported
            // none. The result is then null.
            if ((m_local_host != null) && (m_local_mask != null))
            {
                // Do the calculation
                IPAddress src = m_local_host;
                Byte[] local = src.GetAddressBytes();
                Byte[] mask1 = (Byte[])m_local_mask.GetAddressBytes().Clone();
                // invert mask into (local) network mask
                int i;
                for (i = 0; i < mask1.Length; i++)
                {
                    mask1[i] = (byte)(~mask1[i]);
                }
                // combine network mask with host IP pattern
                Byte[] bcastbytes = new Byte[local.Length];
                // Both arrays come from IPv4 addresses, so both are 4 bytes and the indexes line
                // up.
                for (int j = 0; j < bcastbytes.Length; j++)
                {
                    bcastbytes[j] = (byte)(mask1[j] | local[j]);
                }
                // that's it ... create the IP for return
                address = new IPAddress(bcastbytes);
            }

            return address;
        }

        /// <summary>
        /// Whether the listening IP has been specified
        /// </summary>
        private static bool IsListeningIPSpecified
        {
            get
            {
                // True for any non-empty text, even text that would not parse as an address.
                return (selmeLor.Properties.Settings.Default.ListeningIP.Length > 0);
            }
        }


        #endregion
        #region public fields

        /// <summary>
        /// Default maximum listening port
        /// </summary>
        public static readonly int DEFAULT_MAX_XAP_PORT = 65535;

        /// <summary>
        /// Network buffer size
        /// </summary>
        public static readonly int DATA_BUFFER_SIZE = 2048;

        /// <summary>
        /// Lowest port number we will listen on
        /// </summary>
        public static readonly int LISTENER_BASE_PORT = 52000;

        /// <summary>
        /// Key for the listening port preference
        /// </summary>
        public static readonly string PREF_LISTENING_PORT = "xAPListeningPort";

        /// <summary>
        /// Key for the listening IP preference
        /// </summary>
        public static readonly string PREF_LISTENING_IP = "xAPListeningIP";

        /// <summary>
        /// Key for the listening port preference
        /// </summary>
        public static readonly string PREF_MAX_LISTENING_PORT = "xAPMaxListeningPort";

        /// <summary>
        /// Key for the broadcast IP preference
        /// </summary>
        public static readonly string PREF_BROADCAST_IP = "xAPBroadcastIP";

        /// <summary>
        /// key for the Hub Mode setting
        /// </summary>
        public static readonly string PREF_HUB_MODE_SETTING = "xAPHubMode";

        /// <summary>
        /// Key for preference on which character encoding to use
        /// </summary>
        public static readonly string PREF_CHARACTER_ENCODING = "xAPUseASCIIEncoding";


        /// <summary>
        /// Enumeration of parameter values for the Hub Mode setting
        /// </summary>
        public enum HUB_MODE
        {
            /// <summary>
            /// Defines no specific Hub Mode has been specified. This should never happen except
            /// during initialization
            /// </summary>
            [System.ComponentModel.Description("No specific Hub Mode has been specified.")]
            INVALID_HUB_MODE = -1,
            /// <summary>
            /// Only operate in Hub mode
            /// </summary>
            [System.ComponentModel.Description("Operate in full Hub mode only.")]
            HUB = 0,
            /// <summary>
            /// Only operate in Hub Client mode. Requires a Hub to be running on the same system.
            /// </summary>
            [System.ComponentModel.Description("Operate in Hub Client mode only. Requires a Hub to be running on the system.")]
            CLIENT = 1,
            /// <summary>
            /// No Hub or Client preference simply attempt to start in Hub mode, but
            /// if can't do that automatically switch to Client mode and connect to
            /// a Hub that is already running.
            /// </summary>
            [System.ComponentModel.Description("Neither Hub or Client mode is required. Start in Hub mode if the first receiver on the system, otherwise connect to a Hub as a Client.")]
            AUTO = 2
        }


        /// <summary>
        /// Enumeration of parameter values used to test if an optional boolean parameter
        /// returned form a config file read was present and if it WAS present 
        /// whether it was TRUE or FALSE.
        /// </summary>
        public enum OPTIONAL_BOOLEAN
        {
            /// <summary>
            /// Defines that the optional Boolean parameter in the config file was not found
            /// </summary>
            [System.ComponentModel.Description("The optional Boolean parameter in the config file was not found")]
            NOT_PRESENT = 0,
            /// <summary>
            /// Defines that the optional Boolean parameter in the config file WAS found 
            /// and it was set to True
            /// </summary>
            [System.ComponentModel.Description("The optional Boolean parameter in the config file WAS found and was set to TRUE")]
            PRESENT_TRUE = 1,
            /// <summary>
            /// Defines that the optional Boolean parameter in the config file WAS found 
            /// and it was set to False
            /// </summary>
            [System.ComponentModel.Description("The optional Boolean parameter in the config file WAS found and was set to FALSE")]
            PRESENT_FALSE = 2
        }
        
        #endregion

        #region Network Address Functions
        //-------------------------------------------
        //      Network Address Functions
        //-------------------------------------------

        /// <summary>
        /// Our local address on the network. Computed on first use.
        /// </summary>
        private static IPAddress m_local_host = null;

        /// <summary>
        /// Our local subnet mask. Computed on first use.
        /// </summary>
        private static IPAddress m_local_mask = null;

        /// <summary>
        /// Our final listen IP address
        /// </summary>
        private static IPAddress m_listening_ip = null;

        /// <summary>
        /// Our derived broadcast IP for the subnet
        /// </summary>
        private static IPAddress m_broadcast_ip = null;

        /// <summary>
        /// Gets the local computer address.
        /// </summary>
        /// <returns></returns>
        public static IPAddress GetLocalComputerAddress()
        {
            // Only a found address is cached. While none is found, every call enumerates the
            // adapters again.
            if (m_local_host != null)
            {
                return m_local_host;
            }
            UnicastIPAddressInformation unicastAddress = null;
            NetworkInterface[] nwis = NetworkInterface.GetAllNetworkInterfaces();
            NetworkInterface loopback = null;
            string netAdaptorConfig = selmeLor.Properties.Settings.Default.NetworkAdaptor;
            bool netAdaptorDeclared = (netAdaptorConfig.Length > 0);
            if (netAdaptorDeclared)
            {
                selmeLorLogger.LogTrace("Network interface specified in config file: " + netAdaptorConfig, "GetLocalComputerAddress");
                foreach (NetworkInterface nw in nwis)
                {
                    // The name match ignores case and the first match wins. The named adapter is
                    // not checked for Up status. If it has no IPv4 address, the automatic scan
                    // below still runs.
                    if (String.Compare(nw.Name, netAdaptorConfig, true) == 0)
                    {
                        selmeLorLogger.LogTrace("  Specified interface found", "GetLocalComputerAddress");
                        // Found the specified interface name. Let's check that it has a
                        // usable IP address
                        unicastAddress = GetIPv4UnicastAddress(nw);
                        break;
                    }
                }
            }

            if (unicastAddress == null)
            {
                if (netAdaptorDeclared)
                {
                    selmeLorLogger.LogTrace("  No address found on specified interface", "GetLocalComputerAddress");
                }
                // Adapters are tried in the order GetAllNetworkInterfaces returns them. The first
                // non-loopback adapter that is Up and has an IPv4 address wins.
                foreach (NetworkInterface nw in nwis)
                {
                    if (nw.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    {
                        if (nw.OperationalStatus != OperationalStatus.Up)
                        {
                            continue;
                        }
                        // Found a non-loopback, UP interface with a valid IPv4 interface ... 
                        // this is probably what we want
                        unicastAddress = GetIPv4UnicastAddress(nw);
                        if (unicastAddress == null)
                        {
                            continue;
                        }
                        selmeLorLogger.LogTrace("Using network interface: " + nw.Name, "GetLocalComputerAddress");
                        selmeLorLogger.LogTrace("Description: " + nw.Description, "GetLocalComputerAddress");
                        break;
                    }
                    // Reached only for loopback adapters, because the non-loopback branch always
                    // continues or breaks. The last loopback seen is kept.
                    loopback = nw;
                }
            }

            // Loopback is used only when no other adapter qualified, so peers on other hosts
            // cannot reach this address.
            if (unicastAddress == null && loopback != null)
            {
                NetworkInterface nw = loopback;
                unicastAddress = GetIPv4UnicastAddress(nw);
                if (unicastAddress != null)
                {
                    selmeLorLogger.LogTrace("No useful interface found, using: " + nw.Name, "GetLocalComputerAddress");
                    selmeLorLogger.LogTrace("Description: " + nw.Description, "GetLocalComputerAddress");
                }
            }

            if (unicastAddress == null)
            {
                selmeLorLogger.Log(selmeLorLogger.Level.Error, "No usable network address found for xAP", "GetLocalComputerAddress");
            }

            if (unicastAddress != null)
            {
                m_local_host = unicastAddress.Address;
                // IPv4Mask can be null. In that case CalculateLocalSubnetBroadcastIP yields null
                // and GetBroadcastIP falls back to this host address.
                m_local_mask = unicastAddress.IPv4Mask;
                selmeLorLogger.LogTrace(String.Format("Selected address {0} mask {1}", m_local_host.ToString(), 
                    (m_local_mask != null) ? m_local_mask.ToString() : "unavailable"), "GetLocalComputerAddress");
            }
           

			return m_local_host;
        }

        /// <summary>
        /// Helper function to pick an IPv4 address from an adapter
        /// </summary>
        /// <param name="adapter">NetworkInterface to be examined</param>
        /// <returns>UnicastIPAddressInformation for IPv4 address, otherwise null</returns>
        private static UnicastIPAddressInformation GetIPv4UnicastAddress(NetworkInterface adapter)
        {
            UnicastIPAddressInformation unicastAddress = null;
            IPInterfaceProperties ipPr = adapter.GetIPProperties();
            if (ipPr != null)
            {
                foreach (UnicastIPAddressInformation ua in ipPr.UnicastAddresses)
                {
                    // The loop does not break, so when an adapter has several IPv4 addresses the
                    // last one listed is returned.
                    if (ua.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        unicastAddress = ua;
                    }
                }
            }
            return unicastAddress;
        }


        #endregion

        #region Character Encoding

        /// <summary>
        /// Set once on first read of CharacterEncoding. Later changes to the ASCIIEncoding setting
        /// have no effect.
        /// </summary>
        private static System.Text.Encoding sm_encoding = null;

        /// <summary>
        /// Gets the encoding form configuration given that we have to map a Boolean onto two choices only
        /// </summary>
        public static System.Text.Encoding CharacterEncoding
        {
            get
            {
                if (sm_encoding == null)
                {
                    bool ascii = selmeLor.Properties.Settings.Default.ASCIIEncoding;
                    // With ASCII, characters outside 0–127 are replaced with '?' when encoding.
                    // UTF8 keeps them.
                    sm_encoding = ascii ? System.Text.Encoding.ASCII : System.Text.Encoding.UTF8;
                }
                return sm_encoding;
            }
        }

        #endregion Character Encoding

        #region Xap Listening Port Range

        /// <summary>
        /// Gets the maximum listening port from our configuration preference store.
        /// Could go as high as 65535
        /// </summary>
        /// <returns></returns>
        public static int GetMaxListeningPort()
        {
            int maxportnum = selmeLor.Properties.Settings.Default.MaxListeningPort;
            // Zero means unset and maps to 65535. Other values are returned without any range
            // check.
            if (maxportnum == 0)
            {
                maxportnum = DEFAULT_MAX_XAP_PORT;
            }
            return maxportnum;
        }

        #endregion Xap Listening Port Range

        #region Max Packet Size

        /// <summary>
        /// Gets the maximum size for a UDP datagram. Set to 2K.
        /// </summary>
        /// <returns></returns>
        public static int GetMaxPacketSize()
        {
            // Fixed at 2048 bytes; no setting overrides it.
            return DATA_BUFFER_SIZE;
        }

        #endregion Max Packet Size

        #region Hub Mode

        /// <summary>
        /// Gets the hub mode.
        /// </summary>
        /// <returns></returns>
        public static HUB_MODE GetHubMode()
        {
            HUB_MODE mode = HUB_MODE.INVALID_HUB_MODE;
            string settingValue = selmeLor.Properties.Settings.Default.HubMode;
            // Matching against the enum names AUTO, CLIENT and HUB ignores case. Any other value,
            // including empty or null, throws, so INVALID_HUB_MODE is never returned.
            if (String.Compare(settingValue, HUB_MODE.AUTO.ToString(), true) == 0)
            {
                mode = HUB_MODE.AUTO;
            }
            else if (String.Compare(settingValue, HUB_MODE.CLIENT.ToString(), true) == 0)
            {
                mode = HUB_MODE.CLIENT;
            }
            else if (String.Compare(settingValue, HUB_MODE.HUB.ToString(), true) == 0)
            {
                mode = HUB_MODE.HUB;
            }
            else
            {
                throw new FormatException("xAPHubMode argument in app.config is incorrectly formatted");
            }
            return mode;
        }

        #endregion Hub Mode
    }
}
