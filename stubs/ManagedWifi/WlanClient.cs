// Stand-in for the Native Wifi wrapper's WlanClient: a client handle of wlanapi.dll, its wireless
// interfaces, scans, network and BSS lists, and the ACM notifications (called members only).
using System;
using System.Runtime.InteropServices;

namespace UC_WiFiAnalysis
{
    public class WlanClient
    {
        public delegate void WlanNotificationEventHandler(Wlan.WlanNotificationData notifyData);

        public event WlanNotificationEventHandler WlanNotification;

        private IntPtr clientHandle;

        // Kept in a field so the callback is not collected while wlanapi.dll holds it.
        private Wlan.WlanNotificationCallbackDelegate wlanNotificationCallback;

        public WlanClient()
        {
            uint negotiatedVersion;
            Wlan.ThrowIfError(Wlan.WlanOpenHandle(Wlan.ClientVersion, IntPtr.Zero, out negotiatedVersion, out clientHandle));
            wlanNotificationCallback = new Wlan.WlanNotificationCallbackDelegate(OnWlanNotification);
            Wlan.WlanNotificationSource prevSource;
            Wlan.ThrowIfError(Wlan.WlanRegisterNotification(clientHandle, Wlan.WlanNotificationSource.ACM, false, wlanNotificationCallback, IntPtr.Zero, IntPtr.Zero, out prevSource));
        }

        private void OnWlanNotification(ref Wlan.WlanNotificationData notifyData, IntPtr context)
        {
            WlanNotification?.Invoke(notifyData);
        }

        /// <summary>
        /// The wireless interfaces present now, read afresh on each call.
        /// </summary>
        public WlanInterface[] Interfaces
        {
            get
            {
                IntPtr ifaceList;
                Wlan.ThrowIfError(Wlan.WlanEnumInterfaces(clientHandle, IntPtr.Zero, out ifaceList));
                try
                {
                    // WLAN_INTERFACE_INFO_LIST: dwNumberOfItems, dwIndex, then the entries.
                    int count = Marshal.ReadInt32(ifaceList, 0);
                    int size = Marshal.SizeOf(typeof(Wlan.WlanInterfaceInfo));
                    WlanInterface[] interfaces = new WlanInterface[count];
                    for (int i = 0; i < count; i++)
                    {
                        IntPtr entry = new IntPtr(ifaceList.ToInt64() + 8 + (long)i * size);
                        interfaces[i] = new WlanInterface(this, (Wlan.WlanInterfaceInfo)Marshal.PtrToStructure(entry, typeof(Wlan.WlanInterfaceInfo)));
                    }
                    return interfaces;
                }
                finally
                {
                    Wlan.WlanFreeMemory(ifaceList);
                }
            }
        }

        public class WlanInterface
        {
            private readonly WlanClient client;
            private readonly Wlan.WlanInterfaceInfo info;

            internal WlanInterface(WlanClient client, Wlan.WlanInterfaceInfo info)
            {
                this.client = client;
                this.info = info;
            }

            public Guid InterfaceGuid
            {
                get { return info.interfaceGuid; }
            }

            public string InterfaceDescription
            {
                get { return info.interfaceDescription; }
            }

            /// <summary>
            /// The attributes of the current connection, or null when the interface has none
            /// (wlanapi answers the query with an error then).
            /// </summary>
            public Wlan.WlanConnectionAttributes? CurrentConnection
            {
                get
                {
                    Guid guid = info.interfaceGuid;
                    int dataSize;
                    IntPtr data;
                    int opcodeValueType;
                    if (Wlan.WlanQueryInterface(client.clientHandle, ref guid, Wlan.WlanIntfOpcodeCurrentConnection, IntPtr.Zero, out dataSize, out data, out opcodeValueType) != 0)
                    {
                        return null;
                    }
                    try
                    {
                        return (Wlan.WlanConnectionAttributes)Marshal.PtrToStructure(data, typeof(Wlan.WlanConnectionAttributes));
                    }
                    finally
                    {
                        Wlan.WlanFreeMemory(data);
                    }
                }
            }

            /// <summary>
            /// Asks the interface to scan; the result is told by the ScanComplete or ScanFail notification.
            /// </summary>
            public void Scan()
            {
                Guid guid = info.interfaceGuid;
                Wlan.ThrowIfError(Wlan.WlanScan(client.clientHandle, ref guid, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero));
            }

            public Wlan.WlanAvailableNetwork[] GetAvailableNetworkList(Wlan.WlanGetAvailableNetworkFlags flags)
            {
                Guid guid = info.interfaceGuid;
                IntPtr networkList;
                Wlan.ThrowIfError(Wlan.WlanGetAvailableNetworkList(client.clientHandle, ref guid, flags, IntPtr.Zero, out networkList));
                try
                {
                    // WLAN_AVAILABLE_NETWORK_LIST: dwNumberOfItems, dwIndex, then the entries.
                    int count = Marshal.ReadInt32(networkList, 0);
                    int size = Marshal.SizeOf(typeof(Wlan.WlanAvailableNetwork));
                    Wlan.WlanAvailableNetwork[] networks = new Wlan.WlanAvailableNetwork[count];
                    for (int i = 0; i < count; i++)
                    {
                        IntPtr entry = new IntPtr(networkList.ToInt64() + 8 + (long)i * size);
                        networks[i] = (Wlan.WlanAvailableNetwork)Marshal.PtrToStructure(entry, typeof(Wlan.WlanAvailableNetwork));
                    }
                    return networks;
                }
                finally
                {
                    Wlan.WlanFreeMemory(networkList);
                }
            }

            /// <summary>
            /// The BSS entries of one network (SSID, BSS type and security as the network list gave
            /// them), each with a copy of its information elements.
            /// </summary>
            public Wlan.WlanBssEntryN[] GetNetworkBssList(Wlan.Dot11Ssid ssid, Wlan.Dot11BssType bssType, bool securityEnabled)
            {
                Guid guid = info.interfaceGuid;
                IntPtr ssidPtr = Marshal.AllocHGlobal(Marshal.SizeOf(ssid));
                try
                {
                    Marshal.StructureToPtr(ssid, ssidPtr, false);
                    IntPtr bssList;
                    Wlan.ThrowIfError(Wlan.WlanGetNetworkBssList(client.clientHandle, ref guid, ssidPtr, bssType, securityEnabled, IntPtr.Zero, out bssList));
                    try
                    {
                        // WLAN_BSS_LIST: dwTotalSize, dwNumberOfItems, then the entries; each entry's
                        // information elements start ieOffset bytes after that entry.
                        int count = Marshal.ReadInt32(bssList, 4);
                        int size = Marshal.SizeOf(typeof(Wlan.WlanBssEntry));
                        Wlan.WlanBssEntryN[] entries = new Wlan.WlanBssEntryN[count];
                        for (int i = 0; i < count; i++)
                        {
                            IntPtr entry = new IntPtr(bssList.ToInt64() + 8 + (long)i * size);
                            Wlan.WlanBssEntry baseEntry = (Wlan.WlanBssEntry)Marshal.PtrToStructure(entry, typeof(Wlan.WlanBssEntry));
                            byte[] ies = new byte[baseEntry.ieSize];
                            Marshal.Copy(new IntPtr(entry.ToInt64() + baseEntry.ieOffset), ies, 0, ies.Length);
                            entries[i].BaseEntry = baseEntry;
                            entries[i].IEs = ies;
                        }
                        return entries;
                    }
                    finally
                    {
                        Wlan.WlanFreeMemory(bssList);
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(ssidPtr);
                }
            }
        }
    }
}
