/*
 * Declares the data shapes and native entry points for the "Support\API_LiveUpdate.dll" library: a
 * per-item record, a fixed-size list of records, status and type enums, and stdcall P/Invoke
 * imports. Strings in the structs cross as BSTRs and integers as 4-byte values, so field order and
 * types have to match the native layout. Scans fill a Struct_SupportList, and a single item is
 * passed by reference to LU_Install.
 */
using System;
using System.Runtime.InteropServices;

using CS_CommonAPI;

namespace API_Support
{
    /// <summary>
    /// Struct fields are marshaled in declaration order, so reordering, adding or removing fields
    /// shifts every field after them on the native side.
    /// </summary>
    public struct Struct_SupportItemV2
    {
        /// <summary>
        /// Marshaled as a 4-byte integer, which matches the Int32 base of Enum_ScanType.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public Enum_ScanType Type;

        [MarshalAs(UnmanagedType.I4)]
        public Int32 iType;

        [MarshalAs(UnmanagedType.BStr)]
        public String Name;

        [MarshalAs(UnmanagedType.BStr)]
        public String LocalVersion;

        [MarshalAs(UnmanagedType.BStr)]
        public String OnlineVersion;

        [MarshalAs(UnmanagedType.BStr)]
        public String InfVersion;

        [MarshalAs(UnmanagedType.BStr)]
        public String Size;

        [MarshalAs(UnmanagedType.BStr)]
        public String Description;

        [MarshalAs(UnmanagedType.BStr)]
        public String HardwareId;

        [MarshalAs(UnmanagedType.BStr)]
        public String URL_FileName;

        [MarshalAs(UnmanagedType.BStr)]
        public String URL_FilePath;

        [MarshalAs(UnmanagedType.BStr)]
        public String InstallPath;

        [MarshalAs(UnmanagedType.BStr)]
        public String SetupFile;

        [MarshalAs(UnmanagedType.BStr)]
        public String SetupParm;

        [MarshalAs(UnmanagedType.I4)]
        public Int32 Installed;

        [MarshalAs(UnmanagedType.I4)]
        public Int32 InstallReboot;

        [MarshalAs(UnmanagedType.I4)]
        public Int32 ShowUI;

        [MarshalAs(UnmanagedType.BStr)]
        public String Component;

    }

    public struct Struct_SupportList
    {
        /// <summary>
        /// ByValArray with SizeConst 50 embeds 50 item slots inline. The marshaled array therefore
        /// always has length 50, whatever Counts holds.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public Struct_SupportItemV2[] info;
        [MarshalAs(UnmanagedType.I4)]
        public Int32 Counts;
    }

    public enum Enum_ScanType : Int32
    {
        MB_BIOS = 1,
        VGA_BIOS = 2,
        MB_DRV = 3,
        PELRAVEL_UTL = 4,
        OTHER_UTL = 5,
        LED_FW = 6,
        eSIO_FW = 7,
    }

    public enum Enum_UpdateType : Int32
    {
        None = 0,

        Utility = 1,

        Utility_Optional = 2,

        Driver = 3,

        VGA_BIOS = 4,

        MB_BIOS = 5,

        LED_FW = 6,

        eSIO_FW = 7,
    }

    public enum Enum_DefineTypeID : int
    {
        None = 0,

        Package = 1,

        Background = 2,

        BuiltinAPI = 3,

        ByAPI = 4,

        ByUI = 5
    }

    public enum Enum_UpdateStatus : int
    {
        None = 0,

        NotNeed = 1,

        CanUpdate = 2,

        CanInstall = 3,

        Install = 4,

        DependentInstall = 5,

        ForceInstall = 6,

    }

    /// <summary>
    /// Not_Support is -1 and there is no member for 0, so a default eInstallStatus value matches
    /// none of the named values.
    /// </summary>
    public enum eInstallStatus
    {
        Not_Support = -1,

        Not_Install = 1,

        Installed = 2,

        Incompleted = 3,

        Updatable = 4,
    }

    internal static class Define_Dll
    {
        /// <summary>
        /// The library is loaded by this relative path on the first call to any of these imports.
        /// CharSet.Unicode makes string arguments cross as UTF-16.
        /// </summary>
        [DllImport("Support\\API_LiveUpdate.dll", EntryPoint = "LU_Initialize", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern int LU_Initialize(int DL_Mode);

        [DllImport("Support\\API_LiveUpdate.dll", EntryPoint = "LU_InitializeV2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern int LU_InitializeV2(int DL_Mode, Enum_Platform platformType);

        /// <summary>
        /// On return the marshaler copies all 50 slots back and turns each BSTR into a managed
        /// string.
        /// </summary>
        [DllImport("Support\\API_LiveUpdate.dll", EntryPoint = "LU_Scan", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern int LU_Scan(int DL_Mode, out Struct_SupportList out_info);

        [DllImport("Support\\API_LiveUpdate.dll", EntryPoint = "LU_Common_Scan", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern int LU_Common_Scan(int DL_Mode, out Struct_SupportList out_info);

        /// <summary>
        /// ref sends the item in and copies back any changes the native side makes to it.
        /// </summary>
        [DllImport("Support\\API_LiveUpdate.dll", EntryPoint = "LU_Install", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern int LU_Install(ref Struct_SupportItemV2 info);

        /// <summary>
        /// PartNumber is passed as a UTF-16 string pointer because of CharSet.Unicode.
        /// </summary>
        [DllImport("Support\\API_LiveUpdate.dll", EntryPoint = "LU_SyncVGAInfo", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void LU_SyncVGAInfo(string PartNumber);

        [DllImport("Support\\API_LiveUpdate.dll", EntryPoint = "LU_ReleaseDLL", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern int LU_ReleaseDLL();
    }
}
