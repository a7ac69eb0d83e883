/*
 * Keeps an in-memory picture of the machine's Wi-Fi adapters and the networks each one sees, built
 * from a WlanClient wrapper. Wireless fills WirelessInterfaces from the client's adapters and
 * starts scans on request. When the client reports an ACM scan-complete notification for a known
 * adapter, it rebuilds that adapter's network list and then raises its own WirelessNotification
 * event. Each network keeps its access points with a centre frequency, channel number and width,
 * worked out per band from the beacon information elements. Callers must fill WirelessInterfaces
 * with GetWirelessInterfaces before scanning, because scan results and most notifications are
 * dropped for adapters not yet in that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;
using UC_WiFiAnalysis;

namespace AlroDexManager
{
    /// <summary>
    /// Snapshot of one adapter: its identity, its connection state at the last refresh, and the
    /// visible networks keyed by position 0, 1, 2 in the order they were added.
    /// </summary>
    public class WirelessInterface
    {
        public Guid interfaceGUID;
        public string sDeviceName = "";
        public bool bConnected = false;
        public string sCurrentConnectSSID = "";
        /// <summary>
        /// BSSID of the access point joined at refresh time; stays null when the adapter was not
        /// connected.
        /// </summary>
        public byte[] byteCurrentConnectMacAddress = null;

        /// <summary>
        /// One SSID entry from the available-network list, together with the access points found
        /// for it.
        /// </summary>
        public class WirelessNetworkInfo
        {
            public string sSsid = "";
            public bool bSecurityEnable;
            public UInt32 uSignalQuality = 0;
            /// <summary>
            /// Keys run 0, 1, 2 within each network in add order; one BSS can contribute two
            /// entries when its 5 GHz operation element reports a second segment.
            /// </summary>
            public Dictionary<int, WirelessBSSInfo> ListBSSInfo = new Dictionary<int, WirelessBSSInfo>();

            public class WirelessBSSInfo
            {
                public byte[] bMacAddress;
                /// <summary>
                /// In MHz; on 5 and 6 GHz this is the channel centre derived from the operation
                /// element, which can differ from the BSS's own frequency.
                /// </summary>
                public UInt32 uCenterFreq;
                public UInt32 uChannelNumber;
                public UInt32 uChannelWidth;
            }
        }

        /// <summary>
        /// Filled only by GetWirelessAvailableNetworkList, which clears and rebuilds it on each
        /// call.
        /// </summary>
        public Dictionary<int, WirelessNetworkInfo> ListNetworkInfo = new Dictionary<int, WirelessNetworkInfo>();

    }

    /// <summary>
    /// Owns the WlanClient and the WirelessInterfaces cache. Its public methods swallow exceptions,
    /// so a failure part-way leaves the cache partly rebuilt instead of throwing.
    /// </summary>
    public class Wireless
    {
        // 무선 Wlan Notify
        public event EventHandler<WirelessNotificationEventArgs> WirelessNotification;

        private WlanClient client = new WlanClient();
        /// <summary>
        /// Keyed by adapter GUID and replaced wholesale by GetWirelessInterfaces; whether a GUID is
        /// present here decides whether scan results are stored and whether most notifications are
        /// forwarded.
        /// </summary>
        public Dictionary<Guid, WirelessInterface> WirelessInterfaces = new Dictionary<Guid, WirelessInterface>();

        public Wireless()
        {
            if (client != null)
            {
                // The subscription lasts for the life of this object; the handler decides which
                // notifications are passed on.
                client.WlanNotification += new WlanClient.WlanNotificationEventHandler(wlanIface_WlanNotification);
            }
        }

        /// <summary>
        /// Only requests a scan. Results arrive later as a ScanComplete notification, which
        /// rebuilds the list only if this GUID is already cached. An unknown GUID matches no
        /// adapter, so nothing happens.
        /// </summary>
        public void ScanWirelessAvailableNetwork(Guid interfaceGUID)
        {
            if (client != null)
            {
                try
                {
                    if (client.Interfaces != null)
                    {
                        for (int i = 0; i < client.Interfaces.Count(); i++)
                        {
                            // CompareTo returning 0 means the two GUIDs are equal.
                            if (client.Interfaces[i].InterfaceGuid.CompareTo(interfaceGUID) == 0)
                            {
                                client.Interfaces[i].Scan();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                }
            }
        }

        /// <summary>
        /// Returns nothing but refreshes the cache: the existing nested dictionaries are emptied
        /// first, then one WirelessInterface is built for each adapter the client reports.
        /// </summary>
        public void GetWirelessInterfaces()
        {
            if (WirelessInterfaces != null)
            {
                foreach (var intf in WirelessInterfaces.Values)
                {
                    if (intf != null)
                    {
                        if (intf.ListNetworkInfo != null)
                        {
                            foreach (var inf1 in intf.ListNetworkInfo.Values)
                            {
                                if (inf1 != null)
                                {
                                    if (inf1.ListBSSInfo != null)
                                    {
                                        inf1.ListBSSInfo.Clear();
                                    }
                                }
                            }
                            intf.ListNetworkInfo.Clear();
                        }
                    }
                }
                // Because the old objects are emptied rather than dropped, callers still holding
                // earlier WirelessInterface instances see empty network lists, not stale ones.
                WirelessInterfaces.Clear();
            }
            
            if (client != null)
            {
                try
                {
                    if (client.Interfaces != null)
                    {
                        for (int i = 0; i < client.Interfaces.Count(); i++)
                        {
                            WlanClient.WlanInterface wlanIface = client.Interfaces[i];
                            WirelessInterface wirelessIface = new WirelessInterface();
                            wirelessIface.sDeviceName = wlanIface.InterfaceDescription;
                            wirelessIface.interfaceGUID = wlanIface.InterfaceGuid;
                            // Connection details are recorded only when a current connection
                            // exists and its state is Connected; otherwise the defaults of false,
                            // empty and null stay.
                            if (wlanIface.CurrentConnection != null)
                            {
                                if (wlanIface.CurrentConnection.Value.isState == Wlan.WlanInterfaceState.Connected)
                                {
                                    wirelessIface.bConnected = true;
                                    wirelessIface.sCurrentConnectSSID = GetStringForSSID(wlanIface.CurrentConnection.Value.wlanAssociationAttributes.dot11Ssid);
                                    wirelessIface.byteCurrentConnectMacAddress = wlanIface.CurrentConnection.Value.wlanAssociationAttributes.dot11Bssid;

                                }
                            }

                            // If two adapters report the same GUID, the first one is kept.
                            if (!WirelessInterfaces.ContainsKey(wlanIface.InterfaceGuid))
                            {
                                WirelessInterfaces.Add(wlanIface.InterfaceGuid, wirelessIface);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                }
            }
        }

        /// <summary>
        /// Handles only ACM-source notifications. Arrival and removal are forwarded for any GUID,
        /// since a newly arrived adapter is not cached yet. Scan and connection codes are forwarded
        /// only for cached adapters.
        /// </summary>
        private void wlanIface_WlanNotification(Wlan.WlanNotificationData notifyData) 
        {
            if (notifyData.notificationSource == Wlan.WlanNotificationSource.ACM)
            {
                if ((Wlan.WlanNotificationCodeAcm)notifyData.NotificationCode == Wlan.WlanNotificationCodeAcm.InterfaceArrival)
                {
                    WirelessNotificationEventArgs e = new WirelessNotificationEventArgs();
                    e.interfaceGUID = notifyData.interfaceGuid;
                    e.result = notifyData;
                    WirelessNotification?.Invoke(this, e);
                }
                else if ((Wlan.WlanNotificationCodeAcm)notifyData.NotificationCode == Wlan.WlanNotificationCodeAcm.InterfaceRemoval)
                {
                    WirelessNotificationEventArgs e = new WirelessNotificationEventArgs();
                    e.interfaceGUID = notifyData.interfaceGuid;
                    e.result = notifyData;
                    WirelessNotification?.Invoke(this, e);
                }
                else if ((Wlan.WlanNotificationCodeAcm)notifyData.NotificationCode == Wlan.WlanNotificationCodeAcm.ScanComplete)
                {
                    if (WirelessInterfaces != null && WirelessInterfaces.ContainsKey(notifyData.interfaceGuid))
                    {
                        // The list is rebuilt before the event is raised, so subscribers can read
                        // the fresh ListNetworkInfo from WirelessInterfaces inside their handler.
                        GetWirelessAvailableNetworkList(notifyData.interfaceGuid);
                        if (WirelessNotification != null)
                        {
                            WirelessNotificationEventArgs e = new WirelessNotificationEventArgs();
                            e.interfaceGUID = notifyData.interfaceGuid;
                            e.result = notifyData;
                            WirelessNotification(this, e);
                        }
                    }
                }
                else if ((Wlan.WlanNotificationCodeAcm)notifyData.NotificationCode == Wlan.WlanNotificationCodeAcm.ScanFail)
                {
                    // A failed scan leaves the previous network list untouched and only informs
                    // subscribers.
                    if (WirelessInterfaces != null && WirelessInterfaces.ContainsKey(notifyData.interfaceGuid))
                    {
                        if (WirelessNotification != null)
                        {
                            WirelessNotificationEventArgs e = new WirelessNotificationEventArgs();
                            e.interfaceGUID = notifyData.interfaceGuid;
                            e.result = notifyData;
                            WirelessNotification(this, e);
                        }
                    }
                }
                else if ((Wlan.WlanNotificationCodeAcm)notifyData.NotificationCode == Wlan.WlanNotificationCodeAcm.ConnectionComplete
                || (Wlan.WlanNotificationCodeAcm)notifyData.NotificationCode == Wlan.WlanNotificationCodeAcm.ConnectionAttemptFail
                || (Wlan.WlanNotificationCodeAcm)notifyData.NotificationCode == Wlan.WlanNotificationCodeAcm.Disconnected)
                {
                    // Connection outcomes are passed on without updating the cached bConnected or
                    // SSID fields; GetWirelessInterfaces must be called again to refresh those.
                    if (WirelessInterfaces != null && WirelessInterfaces.ContainsKey(notifyData.interfaceGuid))
                    {
                        if (WirelessNotification != null)
                        {
                            WirelessNotificationEventArgs e = new WirelessNotificationEventArgs();
                            e.interfaceGUID = notifyData.interfaceGuid;
                            e.result = notifyData;
                            WirelessNotification(this, e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds ListNetworkInfo for one adapter from the client's available-network list and,
        /// for each network, its BSS list. Results are stored only if the GUID is cached; otherwise
        /// the query still runs and its results are discarded.
        /// </summary>
        public void GetWirelessAvailableNetworkList(Guid interfaceGUID)
        {
            if (WirelessInterfaces != null && WirelessInterfaces.ContainsKey(interfaceGUID))
            {
                // Emptying each BSS dictionary first also empties it for anyone still holding the
                // old network objects.
                foreach (var value in WirelessInterfaces[interfaceGUID].ListNetworkInfo.Values)
                {
                    if (value != null)
                    {
                        if (value.ListBSSInfo != null)
                        {
                            value.ListBSSInfo.Clear();
                        }
                    }
                }
                WirelessInterfaces[interfaceGUID].ListNetworkInfo.Clear();
            }

            if (client != null)
            {
                try
                {
                    if (client.Interfaces != null)
                    {
                        for (int i = 0; i < client.Interfaces.Count(); i++)
                        {
                            WlanClient.WlanInterface wlanIface = client.Interfaces[i];
                            if (client.Interfaces[i].InterfaceGuid.CompareTo(interfaceGUID) == 0)
                            {
                                // The flags ask for ad hoc profiles and manually added
                                // hidden-network profiles to be included in the results as well.
                                Wlan.WlanAvailableNetwork[] wlanNetworks = wlanIface.GetAvailableNetworkList(Wlan.WlanGetAvailableNetworkFlags.IncludeAllAdhocProfiles | Wlan.WlanGetAvailableNetworkFlags.IncludeAllManualHiddenProfiles);
                                // Counts only the networks actually stored, so the keys stay
                                // contiguous even when networks are skipped.
                                int uPosition = 0;
                                for (int j = 0; j < wlanNetworks.Count(); j++)
                                {
                                    var wlanNetwork = wlanNetworks[j];

                                    // Keeps only entries with an empty profile name whose flags
                                    // are not exactly HasProfile, so entries tied to a saved
                                    // profile name are skipped.
                                    if (wlanNetwork.profileName == "" && wlanNetwork.flags != Wlan.WlanAvailableNetworkFlags.HasProfile)
                                    {
                                        WirelessInterface.WirelessNetworkInfo wirelessNetworkInfo = new WirelessInterface.WirelessNetworkInfo();
                                        wirelessNetworkInfo.sSsid = GetStringForSSID(wlanNetwork.dot11Ssid);
                                        wirelessNetworkInfo.uSignalQuality = wlanNetwork.wlanSignalQuality;
                                        wirelessNetworkInfo.bSecurityEnable = wlanNetwork.securityEnabled;

                                        // Queries the access points for this SSID, BSS type and
                                        // security setting; each one becomes zero, one or two
                                        // WirelessBSSInfo entries depending on its band.
                                        Wlan.WlanBssEntryN[] wlanBssEntryN = wlanIface.GetNetworkBssList(wlanNetwork.dot11Ssid, wlanNetwork.dot11BssType, wlanNetwork.securityEnabled);
                                        // k numbers the BSS entries within this network and
                                        // restarts at 0 for each network.
                                        int k = 0;
                                        for (int bssIndex = 0; bssIndex < wlanBssEntryN.Count(); bssIndex++)
                                        {
                                            var data = wlanBssEntryN[bssIndex];
                                            WirelessInterface.WirelessNetworkInfo.WirelessBSSInfo wirelessBssInfo = new WirelessInterface.WirelessNetworkInfo.WirelessBSSInfo();
                                            wirelessBssInfo.bMacAddress = data.BaseEntry.dot11Bssid;

                                            // chCenterFrequency is in kHz, so dividing by 1000
                                            // gives MHz: 2437000 becomes 2437. Frequencies outside
                                            // the three ranges below are dropped.
                                            var frequency = data.BaseEntry.chCenterFrequency / 1000;
                                            if (frequency >= 2412 && frequency <= 2484)
                                            {
                                                // When the information elements parse, the channel
                                                // number and the 40 MHz flag come from them.
                                                var settings = IeParser.Parse(data.IEs);

                                                wirelessBssInfo.uCenterFreq = frequency;

                                                if (settings != null)
                                                {
                                                    wirelessBssInfo.uChannelNumber = settings.PrimaryChannel;
                                                    if (settings.Is40Mhz == true)
                                                    {
                                                        wirelessBssInfo.uChannelWidth = 40;
                                                    }
                                                    else
                                                    {
                                                        wirelessBssInfo.uChannelWidth = 20;
                                                    }
                                                }
                                                else
                                                {
                                                    // Fallback based on the 5 MHz spacing of 2.4 GHz
                                                    // channels: 2437 gives 1 + 25/5 = 6.
                                                    wirelessBssInfo.uChannelNumber = 1 + (frequency - 2412) / 5;
                                                    wirelessBssInfo.uChannelWidth = 20;
                                                }

                                                wirelessNetworkInfo.ListBSSInfo.Add(k, wirelessBssInfo);
                                                k++;
                                            }
                                            else if (frequency >= 5000 && frequency < 5925)
                                            {
                                                // For 5 GHz an entry is stored only when the parsed
                                                // operation element reports a non-zero segment;
                                                // otherwise this BSS adds nothing.
                                                var settings = IeParser.ParseAC(data.IEs);
                                                if (settings != null && settings.Operations != null)
                                                {
                                                    if (settings.Operations.CenterFreqCH0 != 0)
                                                    {
                                                        // The centre of segment 0 comes from its channel
                                                        // index: channel 42 gives 5000 + 42*5 = 5210 MHz.
                                                        // The width is taken directly from the operation
                                                        // element.
                                                        wirelessBssInfo.uCenterFreq = 5000 + settings.Operations.CenterFreqCH0 * 5;
                                                        wirelessBssInfo.uChannelNumber = settings.Operations.CenterFreqCH0;
                                                        wirelessBssInfo.uChannelWidth = settings.Operations.ChannelWidth0;

                                                        wirelessNetworkInfo.ListBSSInfo.Add(k, wirelessBssInfo);
                                                        k++;
                                                    }
                                                    if (settings.Operations.CenterFreqCH1 != 0)
                                                    {
                                                        // A fresh object is needed because the previous one
                                                        // is already stored under its own key; the MAC
                                                        // address is copied again.
                                                        wirelessBssInfo = new WirelessInterface.WirelessNetworkInfo.WirelessBSSInfo();
                                                        wirelessBssInfo.bMacAddress = data.BaseEntry.dot11Bssid;
                                                        wirelessBssInfo.uCenterFreq = 5000 + settings.Operations.CenterFreqCH1 * 5;
                                                        wirelessBssInfo.uChannelNumber = settings.Operations.CenterFreqCH1;
                                                        wirelessBssInfo.uChannelWidth = settings.Operations.ChannelWidth1;

                                                        wirelessNetworkInfo.ListBSSInfo.Add(k, wirelessBssInfo);
                                                        k++;
                                                    }
                                                }
                                            }
                                            else if (frequency >= 5925 && frequency < 7125)
                                            {
                                                var settings = IeParser.ParseAX(data.IEs);
                                                if (settings != null && settings.Operations != null)
                                                {
                                                    if (settings.Operations.CenterFreqCH0 != 0)
                                                    {
                                                        // The 6 GHz segment centre uses base 5950: channel
                                                        // index 7 gives 5950 + 35 = 5985 MHz.
                                                        wirelessBssInfo.uCenterFreq = 5950 + settings.Operations.CenterFreqCH0 * 5;
                                                        // The channel number comes from the BSS's own
                                                        // frequency in 20 MHz steps, scaled by 4: 5975 gives
                                                        // 1 + (20/20)*4 = 5, and 5955 gives 1.
                                                        wirelessBssInfo.uChannelNumber = 1 + (frequency - 5955) / 20 * 4;
                                                        wirelessBssInfo.uChannelWidth = settings.Operations.ChannelWidth0;

                                                        wirelessNetworkInfo.ListBSSInfo.Add(k, wirelessBssInfo);
                                                        k++;
                                                    }
                                                }
                                            }
                                        }

                                        // Networks with no usable access point are skipped, and
                                        // the cache check means results for a GUID that was never
                                        // cached are thrown away.
                                        if (WirelessInterfaces != null &&
                                            WirelessInterfaces.ContainsKey(interfaceGUID) &&
                                            wirelessNetworkInfo.ListBSSInfo.Count() > 0)
                                        {
                                            WirelessInterfaces[interfaceGUID].ListNetworkInfo.Add(uPosition, wirelessNetworkInfo);
                                            uPosition++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                }
            }
        }

        /// <summary>
        /// Decodes only the first SSIDLength bytes of the fixed SSID buffer as UTF-8; a length of 4
        /// takes four bytes and ignores the padding after them.
        /// </summary>
        protected static string GetStringForSSID(Wlan.Dot11Ssid ssid)
        {
            return Encoding.UTF8.GetString(ssid.SSID.Take((int)ssid.SSIDLength).ToArray());
        }

        /// <summary>
        /// Carries the adapter GUID and the raw notification, so subscribers check
        /// result.NotificationCode to tell arrival, removal, scan and connection events apart.
        /// </summary>
        public class WirelessNotificationEventArgs : EventArgs
        {
            public Guid interfaceGUID { get; set; }
            public Wlan.WlanNotificationData result;
        }
    }
}
