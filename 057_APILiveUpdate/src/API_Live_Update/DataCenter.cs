/*
 * Holds the static state shared by the live-update component: its identity and platform info, the
 * current update object, busy flags for scanning, pre-install and install work, result codes with
 * reasons, progress counters and timeout timestamps. No field is volatile or guarded by a lock in
 * this class, so any coordination between threads has to come from the code that reads and writes
 * them. The two result-code constants give callers fixed strings to compare against.
 */
using CS_CommonAPI;
using System;

namespace API_Live_Update
{
    internal static class DataCenter
    {
        internal static int ComponentID;
        internal static string ComponentName = "Live Update";
        internal static string[] DisplayName = { "Live Update" };
        internal static Struct_PlatformInfo PlatformInfo;

        internal const string ResultCode_Succeed = "Succeed";
        internal const string ResultCode_Failed = "Failed";

        internal static C_Update _update = null;
        internal static bool Running = true;
        internal static CommandHandler Transfer_ToAPI = null;
        /// <summary>
        /// Thirty times one thousand evaluates to 30000.
        /// </summary>
        internal const int TimeOut = 30 * 1000;

        internal static bool IsDownloading = false;
        internal static bool IsInstalling = false;
        internal static bool IsCheckingUpdate = false;

        internal static bool IsScanThreadBusy = false;
        internal static string ResultCode_Reason = "";
        internal static string ResultCode = "";

        internal static bool IsPreInstallThreadBusy = false;
        internal static bool IsInstallThreadBusy = false;
        internal static string InstallResultCode_Reason = "";
        internal static string InstallResultCode = "";

        internal static string CurrentState = "";
        internal static int TotalItemCount = 0;
        internal static int CurrentIndex = 0;
        internal static int CurrentDownloadIndex = 0;
        internal static int CurrentUnzipAndInstallIndex = 0;
        internal static int TotalProgress = 0;
        internal static int DownloadProgress = 0;
        internal static int DownloadProgress_pre = 0;
        internal static int UnzipProgress = 0;
        internal static int UnzipProgress_pre = 0;

        internal static bool IsTimeOut = false;
        /// <summary>
        /// Both timestamps are taken from DateTime.Now when the class initialises, so until a
        /// caller resets one of them, the span between them is close to zero.
        /// </summary>
        internal static TimeSpan Timeout_Start = new TimeSpan(DateTime.Now.Ticks);
        internal static TimeSpan Timeout_End = new TimeSpan(DateTime.Now.Ticks);

        internal static System.Version UWP_Version;

        internal static byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        internal static byte[] CMD_USB_DeviceChange = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x08 };
        internal const string ModuleString = "Mods";

        internal const string Pelravel_Recommend_String = "PELRAVEL Recommend";
    }
}
