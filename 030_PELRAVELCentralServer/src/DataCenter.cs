/*
 * Keeps the server's paths and process-wide state as static members of one class, which the other
 * classes reach through using static. The path properties are rebuilt from the application base
 * directory or the common application data folder on every read. The fields are plain statics with
 * no locking, so handlers running on watcher threads read the same values that other code writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using CS_CommonAPI;

namespace PELRAVEL.CentralServer
{
    static class DataCenter
    {
        #region Path
        //-------------------------------------------------------------------------------------------
        //Path
        //-------------------------------------------------------------------------------------------
        internal static string Path_SDK_Root
        {
            // Paths are joined by plain concatenation, so Path_SDK_Data and Path_ProgramData
            // always end with a backslash.
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }
        internal static string Path_SDK_Data
        {
            get { return Path_SDK_Root + "Data\\"; }
        }
        internal static string Path_ProgramData
        {
            // Resolves to a fixed subfolder under the all-users application data folder.
            get { return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\"; }
        }
        #endregion
        #region Shared state
        //-------------------------------------------------------------------------------------------
        //Shared state
        //-------------------------------------------------------------------------------------------
        internal static int SourceID = 991001;
        /// <summary>
        /// C_WatcherHandler loops over DynamicLoading.List_IPlugin_SDK and skips entries whose
        /// _IPlugin is null.
        /// </summary>
        internal static C_DynLoad_SDK DynamicLoading = new C_DynLoad_SDK();
        internal static Struct_KernelInfo _KernelInfo = default(Struct_KernelInfo);
        internal static Struct_PlatformInfo PlatformInfo = new Struct_PlatformInfo();
        internal static EX_BaseData _BaseData = null;
        internal static C_Common _Common = null;
        internal static EX_PushCast _PushCast = new EX_PushCast();
        internal static bool ProcessReady = false;
        internal static bool ReleaseForSupport = false;
        internal static string CurSDKStatus = "";
        internal static bool IsRunUninstall = false;
        internal static bool CheckLaunchUI = false;
        internal static EventStatus NewEventStatus = new EventStatus();
        internal static bool RetryPreInstall = false;
        internal static bool PassRetry = false;
        internal static string UnComponent = "";
        internal static bool IsNBUpdating = false;
        internal static bool SDK_AutoUpdate = true;
        internal static bool SwitchCollectData = false;
        internal static string CryptoKey = "CRYPTO_KEY_PLACEHOLDER";
        /// <summary>
        /// Starts at -1, which is outside any valid list index.
        /// </summary>
        internal static int IPlugin_Engine_Index = -1;
        internal static bool IsUpdateModeV2 = false;
        internal static Task Task_ResumeRegisterComponent = null;
        internal static bool IsPassGDPR = false;
        internal static FileSystemWatcher _FileSystemWatcher = null;
        internal static List<string> List_SupportCloudType = new List<string>();
        /// <summary>
        /// These buffers are allocated once with fixed lengths: 65536 bytes here, and 64 or 128
        /// bytes for the arrays below. Writers must stay within those lengths.
        /// </summary>
        internal static byte[] ArrSpeedData = new byte[65536];
        internal static int ReTryCheckUserName = 5;
        internal static byte[] ArrByte_FWVer = new byte[64];
        internal static byte[] ArrByte_FWVer_Deny = new byte[128];
        internal static byte[] ArrByte_ModelIndex = new byte[64];
        internal static byte[] ArrByte_ModelIndex_VerfiyOffset = new byte[64];
        internal static byte[] ArrByte_ModelIndex_VerfiyData = new byte[64];
        internal static EX_ProcessWatcher _ProcessWatcher = new EX_ProcessWatcher();
        /// <summary>
        /// Stays IntPtr.Zero until a user token is stored.
        /// </summary>
        internal static IntPtr hCurUserToken = IntPtr.Zero;
        internal static bool IsReceiveEvent = false;
        /// <summary>
        /// The UI FileSystemWatcher handler ignores every event until this is true.
        /// </summary>
        internal static bool IsPassReboot = false;
        internal static bool IsHasRunAutoUpdateSDK = false;
        internal static bool IsPassGearFeedBack = false;
        #endregion
    }
}
