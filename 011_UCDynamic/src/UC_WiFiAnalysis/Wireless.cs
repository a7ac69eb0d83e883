/*
 * Keeps a per-adapter snapshot of the visible wireless networks and their access points, built
 * from a WlanClient, and passes selected adapter notifications on to subscribers.
 * GetWirelessInterfaces rebuilds the WirelessInterfaces dictionary from the client's adapters. It
 * has to run first, because network lists are only stored under GUIDs already in that dictionary.
 * ScanWirelessAvailableNetwork asks one adapter to scan. When the client later reports
 * ScanComplete for a known adapter, the handler calls GetWirelessAvailableNetworkList to refill
 * that adapter's ListNetworkInfo and then raises WirelessNotification. Each BSS is sorted into the
 * 2.4, 5 or 6 GHz band by its center frequency, and its channel number and width come from the
 * information elements parsed for that band.
 */
namespace UC_WiFiAnalysis
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Snapshot of one adapter, stored in Wireless.WirelessInterfaces under interfaceGUID. The
    /// connection fields are filled only when the adapter was in the Connected state at the time
    /// GetWirelessInterfaces ran.
    /// </summary>
    public class WirelessInterface
    {
        public System.Guid interfaceGUID;

        /// <summary>
        /// Stays false unless the current connection state was Connected; any other state leaves it
        /// false.
        /// </summary>
        public bool bConnected;

        public string sDeviceName = "";

        /// <summary>
        /// Raw BSSID bytes of the connected access point; stays null when the adapter is not
        /// connected.
        /// </summary>
        public byte[] byteCurrentConnectMacAddress = null;

        public string sCurrentConnectSSID = "";

        /// <summary>
        /// Keys are running positions 0, 1, 2 and so on, given in the order networks are added.
        /// They are not identifiers, so a key does not stay with the same network across refreshes.
        /// </summary>
        public Dictionary<int, WirelessNetworkInfo> ListNetworkInfo = new Dictionary<int, WirelessNetworkInfo>();

        /// <summary>
        /// One visible SSID together with the access points found for it.
        /// </summary>
        public class WirelessNetworkInfo
        {
            public string sSsid = "";

            /// <summary>
            /// Copied from the available-network entry's security flag and also passed to the BSS
            /// list query.
            /// </summary>
            public bool bSecurityEnable;

            /// <summary>
            /// Copied unchanged from the available-network entry's signal quality.
            /// </summary>
            public UInt32 uSignalQuality;

            /// <summary>
            /// Keyed by a running position from 0. A single 5 GHz BSS can add two entries here, one
            /// per segment, and both carry the same MAC address.
            /// </summary>
            public Dictionary<int, WirelessBSSInfo> ListBSSInfo = new Dictionary<int, WirelessBSSInfo>();

            public class WirelessBSSInfo
            {
                /// <summary>
                /// BSSID of the access point; it repeats across the entries that come from the same
                /// BSS.
                /// </summary>
                public byte[] bMacAddress = null;

                /// <summary>
                /// In MHz. On 2.4 GHz this is the BSS's reported center frequency; on 5 and 6 GHz
                /// it is computed from the segment's center channel.
                /// </summary>
                public UInt32 uCenterFreq;

                /// <summary>
                /// On 5 GHz this holds the segment's center channel index rather than a primary
                /// channel.
                /// </summary>
                public UInt32 uChannelNumber;

                /// <summary>
                /// In MHz. For the bands other than 2.4 GHz it is the width of the segment given by
                /// the parsed operation element.
                /// </summary>
                public UInt32 uChannelWidth;
            }
        }
    }

    /// <summary>
    /// Owns the WlanClient and the shared WirelessInterfaces dictionary, which the three public
    /// methods and the notification handler all read and rewrite.
    /// </summary>
    public class Wireless
    {
        /// <summary>
        /// Raised for interface arrival and removal on any adapter. It is raised for scan
        /// completion, scan failure, connection completion, connection failure and disconnection
        /// only when the adapter's GUID is already in WirelessInterfaces.
        /// </summary>
        public event EventHandler<WirelessNotificationEventArgs> WirelessNotification;

        private WlanClient client = new WlanClient();

        public Dictionary<System.Guid, WirelessInterface> WirelessInterfaces = new Dictionary<System.Guid, WirelessInterface>();

        public Wireless()
        {
            // Subscribing here means notifications can arrive before GetWirelessInterfaces has
            // filled the dictionary. Those for unknown GUIDs are dropped, except arrival and
            // removal.
            client.WlanNotification += new WlanClient.WlanNotificationEventHandler(wlanIface_WlanNotification);
        }

        /// <summary>
        /// Starts a scan on the adapter whose GUID matches. The results are collected later by the
        /// ScanComplete branch of the notification handler, not here. An unknown GUID does nothing,
        /// and any exception is caught and discarded.
        /// </summary>
        public void ScanWirelessAvailableNetwork(System.Guid interfaceGUID)
        {
            if (client != null)
            {
                try
                {
                    if (client.Interfaces != null)
                    {
                        var nCount = client.Interfaces.Count(); ;
                        for (int nPos = 0; nPos < nCount; nPos++)
                        {
                            if (client.Interfaces[nPos].InterfaceGuid.CompareTo(interfaceGUID) == 0)
                            {
                                client.Interfaces[nPos].Scan();
                            }
                        }
                    }
                }
                catch (Exception ex)
                { }
            }
        }

        /// <summary>
        /// Throws away the whole previous snapshot, clearing the nested BSS and network
        /// dictionaries first, then adds one WirelessInterface per client adapter. The gathered
        /// network lists are lost, so a later scan is needed to fill them again.
        /// </summary>
        public void GetWirelessInterfaces()
        {
            if (WirelessInterfaces != null)
            {
                foreach (WirelessInterface Iface in WirelessInterfaces.Values)
                {
                    if (Iface != null)
                    {
                        if (Iface.ListNetworkInfo!=null)
                        {
                            foreach (WirelessInterface.WirelessNetworkInfo NetworkInfo in Iface.ListNetworkInfo.Values)
                            {
                                if (NetworkInfo!=null)
                                {
                                    if (NetworkInfo.ListBSSInfo != null)
                                    {
                                        NetworkInfo.ListBSSInfo.Clear();
                                    }
                                }
                            }
                            Iface.ListNetworkInfo.Clear();
                        }
                        
                    }
                }
                WirelessInterfaces.Clear();
            }
            if (client != null)
            {
                // Any exception from the client is caught and ignored, leaving the dictionary with
                // whatever adapters were added before it.
                try
                {
                    if (client.Interfaces!=null)
                    {
                        var nCount = client.Interfaces.Count();
                        for (int nPos = 0; nPos < nCount; nPos++)
                        {
                            WlanClient.WlanInterface Iface = client.Interfaces[nPos];
                            WirelessInterface NewInterface = new WirelessInterface();
                            NewInterface.sDeviceName = Iface.InterfaceDescription;
                            NewInterface.interfaceGUID = Iface.InterfaceGuid;
                            // When CurrentConnection is null or the state is not Connected, the
                            // connection fields keep their defaults: false, an empty SSID and a
                            // null MAC.
                            if (Iface.CurrentConnection != null)
                            {
                                if (Iface.CurrentConnection.Value.isState == Wlan.WlanInterfaceState.Connected)
                                {
                                    NewInterface.bConnected = true;
                                    NewInterface.sCurrentConnectSSID = GetStringForSSID(Iface.CurrentConnection.Value.wlanAssociationAttributes.dot11Ssid);
                                    NewInterface.byteCurrentConnectMacAddress = Iface.CurrentConnection.Value.wlanAssociationAttributes.dot11Bssid;
                                }
                            }
                            // Guards against a duplicate GUID, which would make Add throw; the
                            // first adapter with that GUID is the one kept.
                            if (WirelessInterfaces.ContainsKey(Iface.InterfaceGuid) == false)
                            {
                                WirelessInterfaces.Add(Iface.InterfaceGuid, NewInterface);
                            }
                        }
                    }
                }
                catch (Exception ex)
                { }
            }
        }

        /// <summary>
        /// Handles only ACM-source notifications and forwards each handled code with the raw data
        /// in WirelessNotificationEventArgs.result. Notifications from other sources and other ACM
        /// codes are ignored.
        /// </summary>
        private void wlanIface_WlanNotification(Wlan.WlanNotificationData notifyData)
        {
            if (notifyData.notificationSource == Wlan.WlanNotificationSource.ACM)
            {
                // Arrival and removal are forwarded without checking WirelessInterfaces, so
                // subscribers also hear about adapters that are not yet in the snapshot.
                if (
                    ((Wlan.WlanNotificationCodeAcm)(notifyData.NotificationCode)) ==
                    Wlan.WlanNotificationCodeAcm.InterfaceArrival)
                {
                    if (WirelessNotification != null)
                    {
                        WirelessNotificationEventArgs eArgs = new WirelessNotificationEventArgs();
                        eArgs.interfaceGUID = notifyData.interfaceGuid;
                        eArgs.result = notifyData;
                        WirelessNotification.Invoke(this, eArgs);
                    }
                }
                else if (
                    ((Wlan.WlanNotificationCodeAcm)(notifyData.NotificationCode)) ==
                    Wlan.WlanNotificationCodeAcm.InterfaceRemoval)
                {
                    if (WirelessNotification != null)
                    {
                        WirelessNotificationEventArgs eArgs = new WirelessNotificationEventArgs();
                        eArgs.interfaceGUID = notifyData.interfaceGuid;
                        eArgs.result = notifyData;
                        WirelessNotification.Invoke(this, eArgs);
                    }
                }
                else if (
                    ((Wlan.WlanNotificationCodeAcm)(notifyData.NotificationCode)) ==
                    Wlan.WlanNotificationCodeAcm.ScanComplete)
                {
                    if (WirelessInterfaces != null &&
                        WirelessInterfaces.ContainsKey(notifyData.interfaceGuid) == true)
                    {
                        // Refreshes the network list before raising the event, so handlers see the
                        // new scan results in ListNetworkInfo.
                        this.GetWirelessAvailableNetworkList(notifyData.interfaceGuid);
                        if (WirelessNotification != null)
                        {
                            WirelessNotificationEventArgs eArgs = new WirelessNotificationEventArgs();
                            eArgs.interfaceGUID = notifyData.interfaceGuid;
                            eArgs.result = notifyData;
                            WirelessNotification.Invoke(this, eArgs);
                        }
                    }
                }
                else if (
                    ((Wlan.WlanNotificationCodeAcm)(notifyData.NotificationCode)) ==
                    Wlan.WlanNotificationCodeAcm.ScanFail)
                {
                    // A scan failure only raises the event; the adapter's existing ListNetworkInfo
                    // is left as it was.
                    if (WirelessInterfaces != null &&
                        WirelessInterfaces.ContainsKey(notifyData.interfaceGuid) == true)
                    {
                        if (WirelessNotification != null)
                        {
                            WirelessNotificationEventArgs eArgs = new WirelessNotificationEventArgs();
                            eArgs.interfaceGUID = notifyData.interfaceGuid;
                            eArgs.result = notifyData;
                            WirelessNotification.Invoke(this, eArgs);
                        }
                    }
                }
                else if (
                    ((Wlan.WlanNotificationCodeAcm)(notifyData.NotificationCode)) ==
                    Wlan.WlanNotificationCodeAcm.ConnectionComplete ||
                    ((Wlan.WlanNotificationCodeAcm)(notifyData.NotificationCode)) ==
                    Wlan.WlanNotificationCodeAcm.ConnectionAttemptFail ||
                    ((Wlan.WlanNotificationCodeAcm)(notifyData.NotificationCode)) ==
                    Wlan.WlanNotificationCodeAcm.Disconnected)
                {
                    if (WirelessInterfaces != null &&
                        WirelessInterfaces.ContainsKey(notifyData.interfaceGuid) == true)
                    {
                        if (WirelessNotification != null)
                        {
                            WirelessNotificationEventArgs eArgs = new WirelessNotificationEventArgs();
                            eArgs.interfaceGUID = notifyData.interfaceGuid;
                            eArgs.result = notifyData;
                            WirelessNotification.Invoke(this, eArgs);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the network list of one adapter with the client's current available-network
        /// list. Old BSS and network entries are cleared first. Nothing is added when the GUID is
        /// not in WirelessInterfaces, because the final insertion checks for the key again.
        /// </summary>
        public void GetWirelessAvailableNetworkList(System.Guid interfaceGUID)
        {
            if (WirelessInterfaces != null && WirelessInterfaces.ContainsKey(interfaceGUID))
            {
                foreach (WirelessInterface.WirelessNetworkInfo NetworkInfo in WirelessInterfaces[interfaceGUID].ListNetworkInfo.Values)
                {
                    if (NetworkInfo != null)
                    {
                        if (NetworkInfo.ListBSSInfo != null)
                        {
                            NetworkInfo.ListBSSInfo.Clear();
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
                        var nCount = client.Interfaces.Count(); ;
                        // Walks all adapters but queries only the one whose GUID matches.
                        for (int nPos = 0; nPos < nCount; nPos++)
                        {
                            WlanClient.WlanInterface Iface =
                                client.Interfaces[nPos];
                            if (client.Interfaces[nPos].InterfaceGuid.CompareTo(interfaceGUID) == 0)
                            {
                                Wlan.WlanAvailableNetwork[] nets =
                                    Iface.GetAvailableNetworkList(0);

                                // Network keys restart at 0 on every refresh and advance only when
                                // a network is actually stored.
                                int nNetWorkPos = 0;
                                var nNetCount = nets.Count();
                                for (int nNetPos = 0; nNetPos < nNetCount; nNetPos++)
                                {
                                    Wlan.WlanAvailableNetwork net = nets[nNetPos];

                                    // Only entries with an empty profile name and flags not
                                    // exactly equal to HasProfile are listed. The test is an
                                    // equality, not a bit test, so other flag combinations pass.
                                    if (net.profileName == "" && net.flags != Wlan.WlanAvailableNetworkFlags.HasProfile)
                                    {
                                        WirelessInterface.WirelessNetworkInfo NetworkInfo = new WirelessInterface.WirelessNetworkInfo();
                                        NetworkInfo.sSsid = GetStringForSSID(net.dot11Ssid);
                                        NetworkInfo.uSignalQuality = net.wlanSignalQuality;
                                        NetworkInfo.bSecurityEnable = net.securityEnabled;

                                        // Fetches the BSS entries for this SSID, BSS type and
                                        // security setting. Each entry can add zero, one or two
                                        // BssInfo records below.
                                        Wlan.WlanBssEntryN[] bsss = Iface.GetNetworkBssList(net.dot11Ssid, net.dot11BssType, net.securityEnabled);
                                        var nBssCount = bsss.Count(); ;
                                        int nBssPos = 0;
                                        for (int nBss = 0; nBss < nBssCount; nBss++)
                                        {
                                            Wlan.WlanBssEntryN bss = bsss[nBss];
                                            WirelessInterface.WirelessNetworkInfo.WirelessBSSInfo BssInfo = new WirelessInterface.WirelessNetworkInfo.WirelessBSSInfo();
                                            BssInfo.bMacAddress = bss.BaseEntry.dot11Bssid;
                                            // Integer division by 1000 turns the reported center
                                            // frequency into MHz; for example, 2437000 becomes
                                            // 2437.
                                            uint frequency = bss.BaseEntry.chCenterFrequency / 1000;
                                            // The range 2412 to 2484 MHz is treated as 2.4 GHz.
                                            // Here a BSS always adds exactly one entry, with width
                                            // 40 or 20.
                                            if (frequency >= 2412 && frequency <= 2484)
                                            {
                                                var parsedIEs = IeParser.Parse(bss.IEs);

                                                BssInfo.uCenterFreq = frequency;
                                                if (parsedIEs != null)
                                                {
                                                    // When parsing succeeds, the parsed primary channel
                                                    // is used instead of the frequency formula below.
                                                    BssInfo.uChannelNumber = parsedIEs.PrimaryChannel;

                                                    if (parsedIEs.Is40Mhz == true)
                                                    {
                                                        BssInfo.uChannelWidth = 40;
                                                    }
                                                    else
                                                    {
                                                        BssInfo.uChannelWidth = 20;
                                                    }
                                                }
                                                else
                                                {
                                                    // Without parsed IEs, the channel is derived from
                                                    // the frequency; for example, 2437 gives (2437 -
                                                    // 2412) / 5 + 1 = 6.
                                                    BssInfo.uChannelNumber = (frequency - 2412) / 5 + 1;
                                                    BssInfo.uChannelWidth = 20;
                                                }

                                                NetworkInfo.ListBSSInfo.Add(nBssPos, BssInfo);
                                                nBssPos++;
                                            }
                                            else if (frequency >= 5000 && frequency < 5925)
                                            {
                                                var parsedIEs = IeParser.ParseAC(bss.IEs);
                                                //5.0*10^9 + 5*chan, where chan is the Channel Number (4915 < frequency < 5875)
                                                if (parsedIEs != null && parsedIEs.Operations != null)
                                                {
                                                    // A center channel of zero means the segment is
                                                    // absent and adds nothing. Channel 42, for example,
                                                    // gives 5000 + 42 * 5 = 5210 MHz.
                                                    if (parsedIEs.Operations.CenterFreqCH0 != 0)
                                                    {
                                                        BssInfo.uCenterFreq = 5000 + parsedIEs.Operations.CenterFreqCH0 * 5;
                                                        BssInfo.uChannelNumber = parsedIEs.Operations.CenterFreqCH0;
                                                        BssInfo.uChannelWidth = parsedIEs.Operations.ChannelWidth0;
                                                        NetworkInfo.ListBSSInfo.Add(nBssPos, BssInfo);
                                                        nBssPos++;
                                                    }
                                                    if (parsedIEs.Operations.CenterFreqCH1 != 0)
                                                    {
                                                        // When segment 0 was already stored, a new BssInfo
                                                        // is created, so filling in segment 1 does not
                                                        // overwrite the object already in the dictionary;
                                                        // otherwise the first object is reused.
                                                        if (parsedIEs.Operations.CenterFreqCH0 != 0)
                                                        {
                                                            BssInfo = new WirelessInterface.WirelessNetworkInfo.WirelessBSSInfo();
                                                            BssInfo.bMacAddress = bss.BaseEntry.dot11Bssid;
                                                        }
                                                        BssInfo.uCenterFreq = 5000 + parsedIEs.Operations.CenterFreqCH1 * 5;
                                                        BssInfo.uChannelNumber = parsedIEs.Operations.CenterFreqCH1;
                                                        BssInfo.uChannelWidth = parsedIEs.Operations.ChannelWidth1;
                                                        NetworkInfo.ListBSSInfo.Add(nBssPos, BssInfo);
                                                        nBssPos++;
                                                    }
                                                }
                                            }
                                            else if (frequency >= 5925 && frequency < 7125)
                                            {
                                                var parsedIEs = IeParser.ParseAX(bss.IEs);
                                                if (parsedIEs != null && parsedIEs.Operations != null)
                                                {
                                                    if (parsedIEs.Operations.CenterFreqCH0 != 0)
                                                    {
                                                        // The center frequency uses 5950 as its base, so
                                                        // center channel 7 gives 5985 MHz. The channel
                                                        // number comes from the measured frequency: 5975
                                                        // gives 1 + (20 / 20) * 4 = 5.
                                                        BssInfo.uCenterFreq = 5950 + parsedIEs.Operations.CenterFreqCH0 * 5;
                                                        BssInfo.uChannelNumber = 1 + (frequency - 5955) / 20 * 4;
                                                        BssInfo.uChannelWidth = parsedIEs.Operations.ChannelWidth0;
                                                        NetworkInfo.ListBSSInfo.Add(nBssPos, BssInfo);
                                                        nBssPos++;
                                                    }
                                                }

                                            }
                                        }
                                        // Networks with no BSS entry in a recognized band are
                                        // dropped. The GUID check repeats the guard at the top of
                                        // the method.
                                        if (WirelessInterfaces != null && WirelessInterfaces.ContainsKey(interfaceGUID) == true)
                                        {
                                            if (NetworkInfo.ListBSSInfo.Count() > 0)
                                            {
                                                WirelessInterfaces[interfaceGUID].ListNetworkInfo.Add(nNetWorkPos, NetworkInfo);
                                                nNetWorkPos++;
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
                catch (Exception ex)
                { }
            }
        }

        /// <summary>
        /// Carries the adapter GUID and the untouched notification data, so handlers can read the
        /// notification code themselves.
        /// </summary>
        public class WirelessNotificationEventArgs : EventArgs
        {
            public System.Guid interfaceGUID { get; set; }
            public Wlan.WlanNotificationData result;
        }

        /// <summary>
        /// Decodes only the first SSIDLength bytes as UTF-8 and ignores the rest of the buffer; a
        /// length of 4 uses bytes 0 to 3. Invalid UTF-8 sequences become replacement characters.
        /// </summary>
        protected static string GetStringForSSID(Wlan.Dot11Ssid ssid)
        {
            return Encoding.UTF8.GetString(ssid.SSID.Take((int)ssid.SSIDLength).ToArray());
        }
    }
}
