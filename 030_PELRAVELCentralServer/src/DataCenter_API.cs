/*
 * Defines the scan categories, update types and update states used by the support-list data. It
 * also defines two structs laid out for marshalling a list of support items, with BSTR strings and
 * 4-byte integers.
 */
using System;
using CS_CommonAPI;
using System.Runtime.InteropServices;

namespace PELRAVEL.CentralServer
{
    public enum Enum_ScanType
    {
        /// <summary>
        /// Numbering starts at 1, so `eSIO_FW` is 7. Values differ from `Enum_UpdateType`:
        /// `VGA_BIOS` is 2 here but 4 there, so casting between the two does not match names.
        /// </summary>
        MB_BIOS = 1,
        VGA_BIOS,
        MB_DRV,
        PELRAVEL_UTL,
        OTHER_UTL,
        LED_FW,
        eSIO_FW
    }

    public enum Enum_UpdateType
    {
        None,
        Utility,
        Utility_Optional,
        Driver,
        VGA_BIOS,
        MB_BIOS,
        LED_FW,
        eSIO_FW
    }

    public enum Enum_UpdateStatus
    {
        None,
        NotNeed,
        CanUpdate,
        CanInstall,
        Install,
        DependentInstall,
        ForceInstall,
    }

    public struct Struct_SupportItem
    {
        /// <summary>
        /// The enum crosses as a 4-byte integer.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public Enum_ScanType Type;
        [MarshalAs(UnmanagedType.I4)]
        public int iType;
        [MarshalAs(UnmanagedType.BStr)]
        public String Name;
        [MarshalAs(UnmanagedType.BStr)]
        public String LocalVersion;
        [MarshalAs(UnmanagedType.BStr)]
        public String OnlineVersion;
        [MarshalAs(UnmanagedType.BStr)]
        public String Size;
        [MarshalAs(UnmanagedType.BStr)]
        public String Description;
        [MarshalAs(UnmanagedType.BStr)]
        public string HardwareId;

        [MarshalAs(UnmanagedType.BStr)]
        public String URL_FileName;
        [MarshalAs(UnmanagedType.BStr)]
        public String URL_FilePath;
        [MarshalAs(UnmanagedType.BStr)]
        public String InstallPath;

        [MarshalAs(UnmanagedType.I4)]
        public int Installed;
        [MarshalAs(UnmanagedType.I4)]
        public int InstallReboot;
        [MarshalAs(UnmanagedType.I4)]
        public int ShowUI;
    }

    public struct Struct_SupportList
    {
        /// <summary>
        /// The array is stored inline with exactly 50 elements, so a managed array of any other
        /// length fails when marshalled to native code. `Counts` tells how many entries are in use.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public Struct_SupportItem[] info;
        [MarshalAs(UnmanagedType.I4)]
        public int Counts;
    }
}
