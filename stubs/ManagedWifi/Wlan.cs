// Stand-in for the Native Wifi wrapper's Wlan class: the wlanapi.dll functions, structures and enums
// that the Wi-Fi page uses (called members only; the structures keep the native layout).
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace UC_WiFiAnalysis
{
    public static class Wlan
    {
        public enum WlanNotificationSource : uint
        {
            ACM = 0x08
        }

        public enum WlanNotificationCodeAcm
        {
            ScanComplete = 7,
            ScanFail = 8,
            ConnectionComplete = 10,
            ConnectionAttemptFail = 11,
            InterfaceArrival = 13,
            InterfaceRemoval = 14,
            Disconnected = 21
        }

        public enum WlanInterfaceState
        {
            Connected = 1
        }

        [Flags]
        public enum WlanAvailableNetworkFlags
        {
            HasProfile = 0x00000002
        }

        [Flags]
        public enum WlanGetAvailableNetworkFlags
        {
            IncludeAllAdhocProfiles = 0x00000001,
            IncludeAllManualHiddenProfiles = 0x00000002
        }

        public enum Dot11BssType
        {
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WlanNotificationData
        {
            public WlanNotificationSource notificationSource;
            public int NotificationCode;
            public Guid interfaceGuid;
            public int dataSize;
            public IntPtr dataPtr;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Dot11Ssid
        {
            public uint SSIDLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] SSID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WlanAvailableNetwork
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string profileName;
            public Dot11Ssid dot11Ssid;
            public Dot11BssType dot11BssType;
            public uint numberOfBssids;
            public bool networkConnectable;
            public uint wlanNotConnectableReason;
            private uint numberOfPhyTypes;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            private int[] dot11PhyTypes;
            public bool morePhyTypes;
            public uint wlanSignalQuality;
            public bool securityEnabled;
            public int dot11DefaultAuthAlgorithm;
            public int dot11DefaultCipherAlgorithm;
            public WlanAvailableNetworkFlags flags;
            private uint reserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WlanBssEntry
        {
            public Dot11Ssid dot11Ssid;
            public uint phyId;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] dot11Bssid;
            public Dot11BssType dot11BssType;
            public int dot11BssPhyType;
            public int rssi;
            public uint linkQuality;
            [MarshalAs(UnmanagedType.U1)]
            public bool inRegDomain;
            public ushort beaconPeriod;
            public ulong timestamp;
            public ulong hostTimestamp;
            public ushort capabilityInformation;
            /// <summary>
            /// In kHz.
            /// </summary>
            public uint chCenterFrequency;
            private uint rateSetLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 126)]
            private ushort[] rateSet;
            public uint ieOffset;
            public uint ieSize;
        }

        /// <summary>
        /// A BSS entry with the information elements it carries.
        /// </summary>
        public struct WlanBssEntryN
        {
            public WlanBssEntry BaseEntry;
            public byte[] IEs;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WlanAssociationAttributes
        {
            public Dot11Ssid dot11Ssid;
            public Dot11BssType dot11BssType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] dot11Bssid;
            public int dot11PhyType;
            public uint dot11PhyIndex;
            public uint wlanSignalQuality;
            public uint rxRate;
            public uint txRate;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WlanSecurityAttributes
        {
            public bool securityEnabled;
            public bool oneXEnabled;
            public int dot11AuthAlgorithm;
            public int dot11CipherAlgorithm;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WlanConnectionAttributes
        {
            public WlanInterfaceState isState;
            public int wlanConnectionMode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string profileName;
            public WlanAssociationAttributes wlanAssociationAttributes;
            public WlanSecurityAttributes wlanSecurityAttributes;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct WlanInterfaceInfo
        {
            public Guid interfaceGuid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string interfaceDescription;
            public WlanInterfaceState isState;
        }

        internal delegate void WlanNotificationCallbackDelegate(ref WlanNotificationData notificationData, IntPtr context);

        /// <summary>
        /// wlan_intf_opcode_current_connection.
        /// </summary>
        internal const int WlanIntfOpcodeCurrentConnection = 7;

        /// <summary>
        /// Native Wifi client version 2 (Windows Vista and later).
        /// </summary>
        internal const uint ClientVersion = 2;

        [DllImport("wlanapi.dll")]
        internal static extern int WlanOpenHandle(uint clientVersion, IntPtr reserved, out uint negotiatedVersion, out IntPtr clientHandle);

        [DllImport("wlanapi.dll")]
        internal static extern int WlanRegisterNotification(IntPtr clientHandle, WlanNotificationSource notifSource, bool ignoreDuplicate,
            WlanNotificationCallbackDelegate funcCallback, IntPtr callbackContext, IntPtr reserved, out WlanNotificationSource prevNotifSource);

        [DllImport("wlanapi.dll")]
        internal static extern int WlanEnumInterfaces(IntPtr clientHandle, IntPtr reserved, out IntPtr interfaceList);

        [DllImport("wlanapi.dll")]
        internal static extern int WlanQueryInterface(IntPtr clientHandle, [In] ref Guid interfaceGuid, int opCode, IntPtr reserved,
            out int dataSize, out IntPtr data, out int opcodeValueType);

        [DllImport("wlanapi.dll")]
        internal static extern int WlanScan(IntPtr clientHandle, [In] ref Guid interfaceGuid, IntPtr dot11Ssid, IntPtr ieData, IntPtr reserved);

        [DllImport("wlanapi.dll")]
        internal static extern int WlanGetAvailableNetworkList(IntPtr clientHandle, [In] ref Guid interfaceGuid, WlanGetAvailableNetworkFlags flags,
            IntPtr reserved, out IntPtr availableNetworkList);

        [DllImport("wlanapi.dll")]
        internal static extern int WlanGetNetworkBssList(IntPtr clientHandle, [In] ref Guid interfaceGuid, IntPtr dot11Ssid, Dot11BssType dot11BssType,
            bool securityEnabled, IntPtr reserved, out IntPtr wlanBssList);

        [DllImport("wlanapi.dll")]
        internal static extern void WlanFreeMemory(IntPtr memory);

        /// <summary>
        /// A non-zero return code of a wlanapi function becomes a Win32Exception.
        /// </summary>
        internal static void ThrowIfError(int win32ErrorCode)
        {
            if (win32ErrorCode != 0)
            {
                throw new Win32Exception(win32ErrorCode);
            }
        }
    }
}
