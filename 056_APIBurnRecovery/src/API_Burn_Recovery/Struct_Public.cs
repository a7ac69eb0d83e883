/*
 * Declares the install-state enum and two sequential-layout structs built for passing a list of
 * support items across an interop boundary. Struct_SupportList embeds a fixed block of 50
 * Struct_SupportItem slots inline, followed by an I4 count. Each item marshals its integers and
 * enum as 4-byte values and every string as a BSTR.
 */
using System;
using System.Runtime.InteropServices;

namespace API_Burn_Recovery
{
    /// <summary>      
    /// Description of eInstallStatus.
    /// </summary>
    public enum eInstallStatus
    {
        //add for UI install status
        Not_Support = -1,
        /// <summary>
        /// No member has the value 0, so default(eInstallStatus) and a zeroed field are not any
        /// named state.
        /// </summary>
        Not_Install = 1,
        Installed = 2,
        Incompleted = 3,
        Updatable = 4
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Struct_SupportItem
    {
        /// <summary>
        /// Marshaled as I4, so the native side sees the raw Enum_ScanType numbers 1 to 7.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public Enum_ScanType Type;

        [MarshalAs(UnmanagedType.I4)]
        public int iType;

        [MarshalAs(UnmanagedType.BStr)]
        public string Name;

        [MarshalAs(UnmanagedType.BStr)]
        public string LocalVersion;

        [MarshalAs(UnmanagedType.BStr)]
        public string OnlineVersion;

        [MarshalAs(UnmanagedType.BStr)]
        public string Size;

        [MarshalAs(UnmanagedType.BStr)]
        public string Description;

        [MarshalAs(UnmanagedType.BStr)]
        public string HardwareId;

        [MarshalAs(UnmanagedType.BStr)]
        public string URL_FileName;

        [MarshalAs(UnmanagedType.BStr)]
        public string URL_FilePath;

        [MarshalAs(UnmanagedType.BStr)]
        public string InstallPath;

        [MarshalAs(UnmanagedType.I4)]
        public int Installed;

        [MarshalAs(UnmanagedType.I4)]
        public int InstallReboot;

        //1:Show UI; 2:Hidden UI; 0: Others
        [MarshalAs(UnmanagedType.I4)]
        public int ShowUI;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Struct_SupportList
    {
        /// <summary>
        /// ByValArray with SizeConst 50 places the items inline at a fixed size, so at most 50
        /// items fit, and Counts is a separate I4 after the block.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public Struct_SupportItem[] info;       //@ 50 means support 50 items

        [MarshalAs(UnmanagedType.I4)]
        public int Counts;
    }
}
