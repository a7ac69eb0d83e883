/*
 * Declares the interop surface for the native update library. st_SupportItem describes one
 * updatable item, st_SupportList carries up to 50 of them with a count, and Define_Dll imports the
 * four exported entry points. LU_Scan fills a whole list through an out parameter, and a single
 * item can be handed to LU_Install by reference.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace API_Live_Update
{
    /// <summary>
    /// Sequential layout keeps the fields in declaration order so they line up with the native
    /// structure. Every string is a BSTR, which is always UTF-16 whatever CharSet says.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct st_SupportItem
    {
        /// <summary>
        /// There is no MarshalAs here, so the enum goes across as its underlying 32-bit int.
        /// </summary>
        public eScanType Type;
        [MarshalAs(UnmanagedType.I4)]
        public int iType;

        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
        [MarshalAs(UnmanagedType.BStr)]
        public string LocalVersion;
        [MarshalAs(UnmanagedType.BStr)]
        public string OnlineVersion;
        [MarshalAs(UnmanagedType.BStr)]
        public string InfVersion;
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
        [MarshalAs(UnmanagedType.BStr)]
        public string SetupFile;
        [MarshalAs(UnmanagedType.BStr)]
        public string SetupParm;
        [MarshalAs(UnmanagedType.I4)]
        public int Installed;

        [MarshalAs(UnmanagedType.I4)]
        public int InstallReboot;
        [MarshalAs(UnmanagedType.I4)]
        public int ShowUI;
        [MarshalAs(UnmanagedType.BStr)]
        public string Component;
    }


    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct st_SupportList
    {
        /// <summary>
        /// ByValArray embeds exactly 50 items inline, so the marshaller always copies all 50
        /// elements whatever Counts holds.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public st_SupportItem[] info;
        [MarshalAs(UnmanagedType.I4)]
        public int Counts;
    }

    internal static class Define_Dll
    {
        [DllImport("Support\\API_LiveUpdate.dll", EntryPoint = "LU_Initialize", CharSet = CharSet.Unicode, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        public static extern int LU_Initialize(int DL_Mode);
        [DllImport("Support\\API_LiveUpdate.dll", EntryPoint = "LU_ReleaseDLL", CharSet = CharSet.Unicode, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        public static extern int LU_ReleaseDLL();
        [DllImport("Support\\API_LiveUpdate.dll", CharSet = CharSet.Unicode, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        public static extern void LU_Scan(int DL_Mode, out st_SupportList out_info);
        /// <summary>
        /// The item is passed by ref, so the native code reads it and any changes it makes are
        /// copied back into the caller's struct.
        /// </summary>
        [DllImport("Support\\API_LiveUpdate.dll", CharSet = CharSet.Unicode, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        public static extern int LU_Install(ref st_SupportItem info);
    }
}
