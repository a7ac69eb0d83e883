/*
 * Declares the entry points of a native live-update library loaded from a Support subfolder, along
 * with the structs and enums exchanged with it. The two scan calls fill a Struct_SupportList, a
 * fixed block of 50 Struct_SupportItemV2 records followed by a count, and LU_Install takes one
 * such record by reference. Strings cross as BSTRs and integers and enums as 4-byte values, so
 * field order and types here must match the native layout exactly.
 */
using System;
using System.Runtime.InteropServices;

namespace API_Support
{
    static class Define_Dll
    {
        /// <summary>
        /// All calls use stdcall and Unicode, so the string argument of LU_SyncVGAInfo is passed as
        /// a UTF-16 pointer; the relative library path is resolved by the normal DLL search when
        /// the first call is made.
        /// </summary>
        [DllImport("Support\\API_LiveUpdate.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern int LU_Initialize(int DL_Mode);
        [DllImport("Support\\API_LiveUpdate.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		internal static extern int LU_InitializeV2( int DL_Mode, CS_CommonAPI.Enum_Platform platformType );
        [DllImport("Support\\API_LiveUpdate.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern int LU_Scan(int DL_Mode, out Struct_SupportList out_info);
        [DllImport("Support\\API_LiveUpdate.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern int LU_Common_Scan(int DL_Mode, out Struct_SupportList out_info);
        [DllImport("Support\\API_LiveUpdate.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern int LU_Install(ref Struct_SupportItemV2 info);
        [DllImport("Support\\API_LiveUpdate.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void LU_SyncVGAInfo(string PartNumber);
        [DllImport("Support\\API_LiveUpdate.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern int LU_ReleaseDLL();
    }
    public enum Enum_ScanType
    {
        MB_BIOS = 1,
        VGA_BIOS = 2,
        MB_DRV = 3,
        PELRAVEL_UTL = 4,
        OTHER_UTL = 5,
        LED_FW = 6,
        eSIO_FW = 7,
        RAM_FW = 8,
        HDD_FW = 9,
        MCU_FW = 10
    }
    /// <summary>
    /// A struct with no layout attribute is laid out sequentially, so info must stay before Counts.
    /// </summary>
    public struct Struct_SupportList
    {
        /// <summary>
        /// ByValArray embeds exactly 50 records inline; a scan can report at most 50 items, with
        /// Counts carried separately after them.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public Struct_SupportItemV2[] info;
        [MarshalAs(UnmanagedType.I4)]
        public int Counts;
    }
    /// <summary>
    /// Type holds an Enum_ScanType value while iType is a plain int; both, like every int field
    /// here, cross as 4-byte integers, and each string field as a BSTR.
    /// </summary>
    public struct Struct_SupportItemV2
    {
        [MarshalAs(UnmanagedType.I4)]
        public Enum_ScanType Type;                  //Scan data type
        [MarshalAs(UnmanagedType.I4)]
        public int iType;                           //Install data type
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;                         //Name
        [MarshalAs(UnmanagedType.BStr)]
        public string LocalVersion;                 //Local Version
        [MarshalAs(UnmanagedType.BStr)]
        public string OnlineVersion;                //OnlineVersion
        [MarshalAs(UnmanagedType.BStr)]
        public string InfVersion;                   //for driver only, inf version
        [MarshalAs(UnmanagedType.BStr)]
        public string Size;                         //Sizee
        [MarshalAs(UnmanagedType.BStr)]
        public string Description;                  //Description
        [MarshalAs(UnmanagedType.BStr)]
        public string HardwareId;                   //for driver only, id list
        [MarshalAs(UnmanagedType.BStr)]
        public string URL_FileName;                 //Package file
        [MarshalAs(UnmanagedType.BStr)]
        public string URL_FilePath;                 //Download location
        [MarshalAs(UnmanagedType.BStr)]
        public string InstallPath;                  //Package decompress path
        [MarshalAs(UnmanagedType.BStr)]
        public string SetupFile;                    //Install tool
        [MarshalAs(UnmanagedType.BStr)]
        public string SetupParm;                    //Tool parameter
        [MarshalAs(UnmanagedType.I4)]
        public int Installed;                       //Need install
        [MarshalAs(UnmanagedType.I4)]
        public int InstallReboot;                   //Install after reboot machine
        [MarshalAs(UnmanagedType.I4)]
        public int ShowUI;
        [MarshalAs(UnmanagedType.BStr)]
        public string Component;                    //UI component
    }
    /// <summary>
    /// Values run from 0 to 7 in declaration order, so default(Enum_UpdateStatus) is None.
    /// </summary>
    public enum Enum_UpdateStatus
    {
        None,
        NotNeed,
        CanUpdate,
        CanInstall,
        Install,
        DependentInstall,
        ForceInstall,
        LU_Install
    }
    /// <summary>
    /// No member has the value 0, so a zero-initialized eInstallStatus holds an unnamed value.
    /// </summary>
    public enum eInstallStatus
    {
        Not_Support = -1,       //install unsupport
        Not_Install = 1,        //not installed
        Installed = 2,          //already installed
        Incompleted = 3,        //Installation incompleted
        Updatable = 4,          //Newer version available
    };
    public enum Enum_DefineTypeID
    {
        None = 0,                                                       //NONE
        Package = 1,                                                    //Driver or Firmware, download package ,decompress and install
        Background = 2,                                                 //Utility silent install
        BuiltinAPI = 3,
        ByAPI = 4,
        ByUI = 5,                                                       //Install by AP
        HID_Standard = 6,
        Active = 7,
        All = 8,
        Passive = 9
    }

    /// <summary>
    /// Values 6 and 7 match Enum_ScanType by name, but other numbers differ: a cast between the two
    /// enums turns VGA_BIOS (4) here into a utility member there.
    /// </summary>
    public enum Enum_UpdateType
    {
        None = 0,
        Utility = 1,
        Utility_Optional = 2,
        Driver = 3,
        VGA_BIOS = 4,
        MB_BIOS = 5,
        LED_FW = 6,
        eSIO_FW = 7
    }
}
