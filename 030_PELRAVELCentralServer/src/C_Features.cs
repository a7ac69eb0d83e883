/*
 * Dispatches binary requests that reach the central server and answers each with a byte array.
 * DataResponse compares the start of a request's data against the command tables below. A match
 * may be answered on the spot, may change shared state in DataCenter or the registry, may start
 * helper processes, or may be forwarded as raw bytes to a loaded plug-in's Transfer_Command.
 * Requests whose DestID is 9999 are matched here, and any other DestID goes straight to the
 * plug-in with that ID. The release commands run through ReleaseSDK, which sets the static
 * IsRelease flag, releases initialized plug-ins in list order while writing progress into
 * NewEventStatus, and then stops the local server and may exit the process. While IsRelease is
 * set, DataResponse answers every request with an empty array.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Threading.Tasks;

namespace PELRAVEL.CentralServer
{
    /// <summary>
    /// Has no instance state: the state it reads and writes is the static IsRelease flag and the
    /// fields of DataCenter, so calls from different requests share it.
    /// </summary>
    internal static class C_Features
    {
        // CMD
        /*核心指令*/
        internal static bool IsRelease = false;
        internal static bool IsSupportRelease = false;
        /// <summary>
        /// Every command here is eight bytes long. DataResponse compares a request either with the
        /// two-argument CompareBytes or over bytes 0 to 8 only. The (0, 8) form is used for
        /// commands that may carry a payload after the eighth byte.
        /// </summary>
        internal static byte[] CMD_Reboot                       = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_Release                      = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0xFF, 0xFF, 0xFF };
        internal static byte[] CMD_Uninstall                    = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0xFF, 0xFF, 0xFE };
        internal static byte[] CMD_ToolRelease                  = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0xFF, 0xFF, 0xFD };
        internal static byte[] CMD_AutoUpdateSDK                = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0xFF, 0xFF, 0xFC };
        /// <summary>
        /// The four release commands map to distinct labels passed to ReleaseSDK. The label text
        /// chooses the switch case there, so it must match exactly.
        /// </summary>
        internal static byte[] CMD_ReleaseForSupport            = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0xFF, 0xFF, 0xFB };
        internal static byte[] CMD_RelaunchSDK                  = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0xFF, 0xFF, 0xFA };
        internal static byte[] CMD_LaunchTerminalServer         = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0xFF, 0xFF, 0xF9 };
        internal static byte[] CMD_CheckTerminalServer          = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0xFF, 0xFF, 0xF8 };
        internal static byte[] CMD_InnoRelease                  = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0xFF, 0xFF, 0xF7 };

        /// <summary>
        /// Compared with the two-argument CompareBytes. The speed command returns the cached
        /// DataCenter.ArrSpeedData unchanged, and the toast command replies 0x01, 0x02 or empty, as
        /// traced in DataResponse.
        /// </summary>
        internal static byte[] CMD_DetectTransferSpeed          = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0xFF, 0xFE, 0x01 };
        internal static byte[] CMD_ShowNortonToast              = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0xFF, 0xFE, 0x02 };

        /// <summary>
        /// These read or write the AutoDownload value under the Windows Store update key. A stored
        /// 2 reads back as off and any other value as on; ON writes 4 and OFF writes 2.
        /// </summary>
        internal static byte[] CMD_SDK_AutoUpdate_Status        = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0x00, 0x01, 0x01 };
        internal static byte[] CMD_SDK_AutoUpdate_ON            = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0x00, 0x01, 0x02 };
        internal static byte[] CMD_SDK_AutoUpdate_OFF           = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0x00, 0x01, 0x03 };

        /*流程守護*/
        internal static byte[] CMD_ProcessWatcher_Register      = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0x00, 0x02, 0x01 };
        /// <summary>
        /// Register, UnRegister and Transfer give an empty reply, and Query returns whatever the
        /// process watcher produces. Register and UnRegister pass their payload as UTF-8 text,
        /// while Transfer passes the raw bytes.
        /// </summary>
        internal static byte[] CMD_ProcessWatcher_UnRegister    = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0x00, 0x02, 0x02 };
        internal static byte[] CMD_ProcessWatcher_Transfer      = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0x00, 0x02, 0x03 };
        internal static byte[] CMD_ProcessWatcher_Query         = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0x00, 0x02, 0x04 };
        internal static byte[] CMD_ProcessWatcher_Response      = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0x00, 0x02, 0x05 };

        /*中控同步*/
        internal static byte[] CMD_SyncServer_Reset             = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0x00, 0x03, 0x01 };


        /*核心指令*/
        private static byte[] CMD_AliveStatus       = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x01 };
        /// <summary>
        /// PlatformInfo and ComponentInfo are answered only once DataCenter.ProcessReady is true.
        /// Before that they fall through to the engine plug-in. The other commands in this group
        /// are handled whether or not the process is ready.
        /// </summary>
        private static byte[] CMD_PlatformInfo      = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x02 };
        private static byte[] CMD_ComponentInfo     = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x03 };
        private static byte[] CMD_ChangeNewStatus   = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x05 };
        private static byte[] CMD_RetryPreInstall   = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x06 };
        private static byte[] CMD_PassRetry         = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x07 };
        private static byte[] CMD_Refresh_MonitorInfo = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x09 };
        private static byte[] CMD_CloseGPG_Toast    = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x0C };
        private static byte[] CMD_SDKStatusDisplay  = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0xFF };

        /*在線更新*/
        private static byte[] CMD_OnlineData        = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x01, 0x01 };
        /// <summary>
        /// Both online-data commands return the same JSON of the defined data; the refresh form
        /// only adds a log line. WebUrl returns the website base URL as UTF-8.
        /// </summary>
        private static byte[] CMD_OnlineData_Refresh = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x01, 0x02 };
        private static byte[] CMD_WebUrl            = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x02, 0x01 };

        /// <summary>
        /// Handled only while ProcessReady is true. Both carry UTF-8 text after the eight-byte
        /// header and get an empty reply.
        /// </summary>
        private static byte[] CMD_LU_RegisterData   = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x07, 0x01 };
        private static byte[] CMD_LU_RegisterReady  = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x07, 0x02 };

        /*Action Collector*/
        private static byte[] CMD_ActionData        = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };
        /// <summary>
        /// ActionData and CodeData are gated on ProcessReady. The collect ON/OFF switches are
        /// handled at any time.
        /// </summary>
        private static byte[] CMD_CodeData          = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x02 };
        private static byte[] CMD_CollectData_ON    = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0xF1 };
        private static byte[] CMD_CollectData_OFF   = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0xF2 };

        /*自動移除程序*/
        private static byte[] CMD_Delete_ModuleFlow = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x01 };

        /*Cooling Wizard 指令*/
        private static byte[] CMD_CoolingWizard_ChangeProfile = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x0A, 0x01 };
        /// <summary>
        /// Both Cooling Wizard commands are gated on ProcessReady and reply 0x01 once handled.
        /// </summary>
        private static byte[] CMD_CoolingWizard_ChangeNames   = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x0A, 0x02 };


        /*Pages' commands to the central server: a key tree deleted (060: "<key>,<subkey>"), the CPU lock
          switch (032: 1 locked, 2 unlocked), the HMI panel's brightness (077: one byte)*/
        private static byte[] CMD_REG_DeleteSubKeyTree = { 0x79, 0x48, 0x65, 0x48, 0x11, 0x24, 0x04, 0x67 };
        /// <summary>
        /// This command and the brightness command below only match when a payload byte follows the
        /// header. An eight-byte request fails the length test and is forwarded to the engine
        /// plug-in instead.
        /// </summary>
        private static byte[] CMD_Set_LockCPU_OnOff     = { 0x05, 0x05, 0x05, 0x05, 0x05, 0x55, 0x44, 0x0C };
        private static byte[] CMD_Set_HMI_Brightness    = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x04, 0x03 };
        /// <summary>
        /// A two-byte prefix, not an eight-byte command. The brightness value is appended to it as
        /// decimal text, so a payload byte of 75 becomes this prefix followed by the UTF-8 bytes of
        /// "75".
        /// </summary>
        private static byte[] CMD_GamingGear_Brightness = { 0x11, 0x05 };

        internal static byte[] CMD_USB_DeviceChange = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x08 };
        internal static byte[] CMD_SessionChange    = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x0A };


        /// <summary>
        /// Event messages name the event in their first eight bytes and carry data after them. Only
        /// that tail reaches EX_EventHandler, and only while DataCenter.IsReceiveEvent is true. The
        /// display LCID event is stored even when events are off.
        /// </summary>
        internal static byte[] Event_ServiceChange      = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x01, 0x01 };
        internal static byte[] Event_PowerChange        = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x01, 0x02 };
        internal static byte[] Event_SessionChange      = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x01, 0x03 };
        internal static byte[] Event_USBDeviceChange    = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x01, 0x04 };
        internal static byte[] Event_DiskChange         = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x01, 0x05 };
        internal static byte[] Event_UI_DisplayLCIDChange = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x01, 0x06 };

        /// <summary>
        /// The payload is handed as text to EX_SkinEngine.ExternalOverride, and
        /// DataCenter.IsPassGearFeedBack is then set.
        /// </summary>
        internal static byte[] Skin_FeedBack_DeviceInfo = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x02, 0x01 };

        /*資料回傳*/
        internal static byte[] DataResponse(Struct_RequestData RequestData)
        {
            // After ReleaseSDK sets IsRelease, nothing is dispatched any more and every request
            // gets an empty reply. The one case that keeps serving is the support release, which
            // clears the flag again.
            if (IsRelease)
                return new byte[] { };
            // Any exception in the branches below is caught at the end, logged with source,
            // destination and request bytes, and turned into an empty reply.
            try
            {
                #region SDK Debug
                // When the registry debug flag is 1, the request ID and at most the first 32 data
                // bytes are mirrored to the registry. For example, a 40-byte request stores bytes
                // 0 to 31, and a 10-byte request stores all ten.
                if (C_Registry.GetKeyIntValue("Component\\SDK", "IsDebug") == 1)
                {
                    C_Registry.SetKeyValue("Component\\SDK", "MessageID", RequestData.ID, RegistryValueKind.DWord);
                    if (RequestData.Data.Length < 32)
                    {
                        C_Registry.SetKeyValue("Component\\SDK", "Message", RequestData.Data, RegistryValueKind.Binary);
                    }
                    else
                    {
                        byte[] TempBytes = new byte[32];
                        Array.Copy(RequestData.Data, TempBytes, 32);
                        C_Registry.SetKeyValue("Component\\SDK", "Message", TempBytes, RegistryValueKind.Binary);
                    }
                }
                #endregion

                // An empty request skips all matching and gets an empty reply.
                if (RequestData.Data.Length != 0)
                {
                    // DestID 9999 requests are matched in this method; all others are forwarded to
                    // the plug-in whose ID equals DestID.
                    if (RequestData.DestID == 9999)
                    {
                        #region SDK
                        // Branches are tested in order and the first match wins. The ungated
                        // commands are therefore checked before the ProcessReady-only ones, and
                        // anything unmatched ends at the engine plug-in.
                        if (C_API.CompareBytes(RequestData.Data, CMD_DetectTransferSpeed) == 0)
                        {
                            /*偵測網路傳輸速度*/
                            return DataCenter.ArrSpeedData;
                        }
                        else if (C_API.CompareBytes(RequestData.Data, CMD_ShowNortonToast) == 0)
                        {
                            /*威訊推廣內容*/
                            if (DataCenter.IsPassReboot)
                            {
                                // Reached only after DataCenter.IsPassReboot. With a network link
                                // the reply is 0x01 once the helpers are scheduled, and without
                                // one it is 0x02 and nothing is launched.
                                if (EX_Network.DetectLinkStatus())
                                {
                                    C_Log.Print("Toast notification shown.");
                                    // The terminal helper is started with the use type as an
                                    // argument only when the defined data's push-cast flag is
                                    // exactly 1 and a use type is set. It runs on a pool thread,
                                    // so the reply is not held up.
                                    if (DataCenter._BaseData?._DefineData != null && DataCenter._BaseData._DefineData.PushCast_Norton == 1)
                                    {
                                        if (!string.IsNullOrWhiteSpace(DataCenter.PlatformInfo.NortonUseType))
                                        {
                                            /*啟動GPG指令在背景啟動完整的Terminal*/
#pragma warning disable CS4014 // 由於此呼叫不會等候，因此不會執行該呼叫的完成前就會繼續執行目前的方法。請考慮將 'await' 運算子套用到呼叫結果。
                                            Task.Run(() => {
                                                EX_Task.ExecuteTask(DataCenter.PlatformInfo.Path_Root + "PELRAVEL.TerminalServer.exe", "Show_PushCast_Norton " + DataCenter.PlatformInfo.NortonUseType, "", DataCenter.PlatformInfo.CurUserFullName, true);
                                            });
#pragma warning restore CS4014 // 由於此呼叫不會等候，因此不會執行該呼叫的完成前就會繼續執行目前的方法。請考慮將 'await' 運算子套用到呼叫結果。
                                        }
                                    }

                                    /*啟動Toast通知在背景啟動*/
#pragma warning disable CS4014 // 由於此呼叫不會等候，因此不會執行該呼叫的完成前就會繼續執行目前的方法。請考慮將 'await' 運算子套用到呼叫結果。
                                    Task.Run(async () => {
                                        // The toast helper starts 20 seconds later on its own pool
                                        // thread. The 0x01 reply is sent before then, and a
                                        // failure in the helper is not reported back.
                                        await Task.Delay(20000);
                                        EX_Task.ExecuteTask(DataCenter.PlatformInfo.Path_Root + "PELRAVEL.ToastServer.exe", "/rec_toast", "", DataCenter.PlatformInfo.CurUserFullName, true);
                                    });
#pragma warning restore CS4014 // 由於此呼叫不會等候，因此不會執行該呼叫的完成前就會繼續執行目前的方法。請考慮將 'await' 運算子套用到呼叫結果。
                                    return new byte[] { 0x01 };
                                }
                                C_Log.Print("Toast notification suppressed: no network connection.");
                                return new byte[] { 0x02 };
                            }
                            // Before the reboot is passed, this clears IsHasRunAutoUpdateSDK and
                            // falls through to the empty reply at the end. That lets a later
                            // auto-update command run again.
                            DataCenter.IsHasRunAutoUpdateSDK = false;
                        }
                        else if (C_API.CompareBytes(RequestData.Data, CMD_AliveStatus) == 0)
                        {
                            // The first alive-status call records GDPR consent and the UI launch
                            // value in memory and in the registry. The flags then stay true, so
                            // these writes happen once per process.
                            if (!DataCenter.IsPassGDPR)
                            {
                                DataCenter.IsPassGDPR = true;
                                C_Registry.SetKeyValue("Component\\SDK", "IsPassGDPR", 1, RegistryValueKind.DWord);
                            }
                            if (!DataCenter.CheckLaunchUI)
                            {
                                C_Log.Print("Check launch for UI.");
                                DataCenter.CheckLaunchUI = true;
                                C_Registry.SetKeyValue("", "UI Launch", 2, RegistryValueKind.DWord);
                            }
                            // Once ProcessReady, every alive-status call makes sure the Utility
                            // folder exists and adds a Modify rule for the world SID. It also
                            // starts a transfer-speed probe, and all of this repeats on each call
                            // rather than once.
                            if (DataCenter.ProcessReady)
                            {
                                C_Log.Print("Check Utility Permissions.");
                                /* 檢查utility folder是否存在反之則新增，並設定folder権限 */
                                try
                                {
                                    var UtilityPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Utility";
                                    if (!Directory.Exists(UtilityPath))
                                    {
                                        Directory.CreateDirectory(UtilityPath);
                                    }

                                    if (Directory.Exists(UtilityPath))
                                    {
                                        DirectoryInfo tempDirInfo = new DirectoryInfo(UtilityPath);
                                        DirectorySecurity tempDirSecurity = tempDirInfo.GetAccessControl();
                                        // The rule is inherited by subfolders and files.
                                        // NoPropagateInherit limits that inheritance to the
                                        // folder's direct children.
                                        tempDirSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Modify, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
                                        tempDirInfo.SetAccessControl(tempDirSecurity);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A folder or ACL failure is only logged, so the speed probe
                                    // and the status reply still follow.
                                    C_Log.Print("Check Utility Permissions : " + ex.Message);
                                }

                                C_Client.DetectTransferSpeed();
                                C_Log.Print("Response process ready for UI.");
                            }
                            // The reply is the JSON of DataCenter.NewEventStatus, the same object
                            // ReleaseSDK updates with its progress codes.
                            var tempString = EX_JSON.JSONSerializer(DataCenter.NewEventStatus);
                            return Encoding.UTF8.GetBytes(tempString);
                        }
                        else if (C_API.CompareBytes(RequestData.Data, CMD_ChangeNewStatus) == 0)
                        {
                            // Acknowledged with 0x01 without touching any state.
                            return new byte[] { 0x01 };
                        }
                        else if (C_API.CompareBytes(RequestData.Data, CMD_RetryPreInstall) == 0)
                        {
                            // Only sets a flag that other code reads; the reply is a plain
                            // acknowledgment.
                            DataCenter.RetryPreInstall = true;
                            return new byte[] { 0x01 };
                        }
                        else if (C_API.CompareBytes(RequestData.Data, CMD_PassRetry) == 0)
                        {
                            C_Log.Print("Response pass retry for UI.");
                            DataCenter.PassRetry = true;
                            return new byte[] { 0x01 };
                        }
                        else if (C_API.CompareBytes(RequestData.Data, CMD_Refresh_MonitorInfo) == 0)
                        {
                            // The monitor query runs before the reply, so 0x01 arrives after the
                            // refresh has returned.
                            EX_HWInfo.QueryMonitorInfo();
                            return new byte[] { 0x01 };
                        }
                        else if (C_API.CompareBytes(RequestData.Data, Event_ServiceChange, 0, 8) == 0)
                        {
                            if (DataCenter.IsReceiveEvent)
                            {
                                C_Log.Print($"Event_ServiceChange [{RequestData.SourceID}] : {C_API.BytesToStr(RequestData.Data)}.");
                                var TempData = new byte[RequestData.Data.Length - 8];
                                Array.Copy(RequestData.Data, 8, TempData, 0, TempData.Length);
                                EX_EventHandler.ServiceChange(TempData);
                            }
                        }
                        else if (C_API.CompareBytes(RequestData.Data, Event_PowerChange, 0, 8) == 0)
                        {
                            if (DataCenter.IsReceiveEvent)
                            {
                                C_Log.Print($"Event_PowerChange [{RequestData.SourceID}] : {C_API.BytesToStr(RequestData.Data)}.");
                                var TempData = new byte[RequestData.Data.Length - 8];
                                Array.Copy(RequestData.Data, 8, TempData, 0, TempData.Length);
                                EX_EventHandler.PowerChange(TempData);
                            }
                        }
                        else if (C_API.CompareBytes(RequestData.Data, Event_SessionChange, 0, 8) == 0)
                        {
                            if (DataCenter.IsReceiveEvent)
                            {
                                C_Log.Print($"Event_SessionChange [{RequestData.SourceID}] : {C_API.BytesToStr(RequestData.Data)}.");
                                var TempData = new byte[RequestData.Data.Length - 8];
                                Array.Copy(RequestData.Data, 8, TempData, 0, TempData.Length);
                                EX_EventHandler.SessionChange(TempData);
                            }
                        }
                        else if (C_API.CompareBytes(RequestData.Data, Event_USBDeviceChange, 0, 8) == 0)
                        {
                            if (DataCenter.IsReceiveEvent)
                            {
                                C_Log.Print($"Event_USBDeviceChange [{RequestData.SourceID}] : {C_API.BytesToStr(RequestData.Data)}.");
                                var TempData = new byte[RequestData.Data.Length - 8];
                                Array.Copy(RequestData.Data, 8, TempData, 0, TempData.Length);
                                EX_EventHandler.USBDeviceChange(TempData);
                            }
                        }
                        else if (C_API.CompareBytes(RequestData.Data, Event_DiskChange, 0, 8) == 0)
                        {
                            if (DataCenter.IsReceiveEvent)
                            {
                                C_Log.Print($"Event_DiskChange [{RequestData.SourceID}] : {C_API.BytesToStr(RequestData.Data)}.");
                                var TempData = new byte[RequestData.Data.Length - 8];
                                Array.Copy(RequestData.Data, 8, TempData, 0, TempData.Length);
                                EX_EventHandler.DiskChange(TempData);
                            }
                        }
                        else if (C_API.CompareBytes(RequestData.Data, Event_UI_DisplayLCIDChange, 0, 8) == 0)
                        {
                            // The LCID arrives as decimal text, so the bytes of "1033" become 1033
                            // and are stored as a DWORD. Empty or non-numeric text makes
                            // Convert.ToUInt32 throw, which ends in the outer catch with an empty
                            // reply.
                            var TempData = new byte[RequestData.Data.Length - 8];
                            Array.Copy(RequestData.Data, 8, TempData, 0, TempData.Length);
                            var iLCID = Convert.ToUInt32(Encoding.UTF8.GetString(TempData));
                            C_Log.Print($"Event_UI_DisplayLCIDChange [{RequestData.SourceID}] : {iLCID}.");
                            C_Registry.SetKeyValue("Component\\SDK", "UI LCID", iLCID, RegistryValueKind.DWord);
                        }
                        else if (C_API.CompareBytes(RequestData.Data, CMD_SDKStatusDisplay, 0, 8) == 0)
                        {
                            // The status text after the header is kept in memory and mirrored to
                            // the registry; the reply is empty.
                            DataCenter.CurSDKStatus = Encoding.UTF8.GetString(RequestData.Data, 8, RequestData.Data.Length - 8);
                            C_Registry.SetKeyValue("Component\\SDK", "CurSDKStatus", DataCenter.CurSDKStatus, RegistryValueKind.String);
                        }
                        /*SDK自我釋放，結束*/
                        else if (C_API.CompareBytes(RequestData.Data, CMD_Release) == 0)
                        {
                            return ReleaseSDK("Release");
                        }
                        /*工具類指令 ToolRelease*/
                        else if (C_API.CompareBytes(RequestData.Data, CMD_ToolRelease) == 0)
                        {
                            return ReleaseSDK("Release for tool");
                        }
                        /*安裝類指令 InnoRelease*/
                        else if (C_API.CompareBytes(RequestData.Data, CMD_InnoRelease) == 0)
                        {
                            return ReleaseSDK("Release for setup");
                        }
                        /*重新啟動SDK*/
                        else if (C_API.CompareBytes(RequestData.Data, CMD_RelaunchSDK) == 0)
                        {
                            try
                            {
                                // Sends custom control code 201 to the named service only when it
                                // is running. Custom codes must lie between 128 and 255. Any
                                // failure, including the service not existing, is swallowed, and
                                // the reply is empty.
                                var ServicesList = ServiceController.GetServices().ToList();
                                var CurService = ServicesList.Find(x => x.ServiceName.Equals("PELRAVEL_Center_Service"));
                                if (CurService != null && CurService.Status == ServiceControllerStatus.Running)
                                {
                                    CurService.ExecuteCommand(201);
                                }
                            }
                            catch
                            {

                            }
                        }
                        /*系統解除安裝，結束SDK for support*/
                        else if (C_API.CompareBytes(RequestData.Data, CMD_ReleaseForSupport) == 0)
                        {
                            return ReleaseSDK("Release for support");
                        }
                        /*啟動 Terminal*/
                        else if (C_API.CompareBytes(RequestData.Data, CMD_LaunchTerminalServer) == 0)
                        {
                            // Replies 0x01 as soon as Launch_TerminalServer returns.
                            C_ExFeatures.Launch_TerminalServer();
                            return new byte[] { 0x01 };
                        }
                        /*檢查 Terminal*/
                        else if (C_API.CompareBytes(RequestData.Data, CMD_CheckTerminalServer) == 0)
                        {
                            // 0x01 when the terminal server is found, 0x02 when it is not.
                            return C_ExFeatures.CheckExist_TerminalServer() ? new byte[] { 0x01 } : new byte[] { 0x02 };
                        }
                        /*Auto update SDK by Silent Install */
                        else if (C_API.CompareBytes(RequestData.Data, CMD_AutoUpdateSDK, 0, 8) == 0)
                        {
                            // Runs at most once until IsHasRunAutoUpdateSDK is cleared again. The
                            // payload is "<setup path>,<arguments>", so "...\setup.exe,/silent"
                            // gives the path and "/silent". Only the first two comma fields are
                            // used, so arguments containing a comma are cut. A repeat call, empty
                            // text, a single field, or a path outside WindowsApps all reply 0x02.
                            if (!DataCenter.IsHasRunAutoUpdateSDK)
                            {
                                DataCenter.IsHasRunAutoUpdateSDK = true;
                                var TempData = new byte[RequestData.Data.Length - 8];
                                Array.Copy(RequestData.Data, 8, TempData, 0, TempData.Length);
                                var TempStr = Encoding.UTF8.GetString(TempData);
                                if (!string.IsNullOrWhiteSpace(TempStr))
                                {
                                    string[] StrArr;
                                    StrArr = TempStr.Split(new string[] { "," }, StringSplitOptions.None);
                                    if (StrArr.Length > 1)
                                    {
                                        string SourceFilePath = StrArr[0];
                                        string InstallParam = StrArr[1];
                                        // The setup comes with the UI's Store package, so only a file under the
                                        // WindowsApps folder, which the system alone writes, is copied and run.
                                        if (!string.IsNullOrWhiteSpace(SourceFilePath) && File.Exists(SourceFilePath) && EX_BaseData.IsPathInsideFolder(Path.Combine(Path.GetPathRoot(Environment.SystemDirectory), "Program Files", "WindowsApps"), SourceFilePath))
                                        {
                                            // The setup is run from a fixed name in the Temp
                                            // folder. The earlier copy is deleted first;
                                            // File.Delete does not throw when the file is absent.
                                            var TempPath = Environment.GetEnvironmentVariable("Temp") + "\\PELRAVEL Center SDK.exe";
                                            C_Log.Print($"Auto update SDK ({TempPath}).");
                                            try
                                            {
                                                File.Delete(TempPath);
                                                File.Copy(SourceFilePath, TempPath, true);
                                                // 0x01 means the copy succeeded and ExecuteTask
                                                // returned. 0x03 means the copy or the launch threw.
                                                EX_Task.ExecuteTask(TempPath, InstallParam, "", DataCenter.PlatformInfo.CurUserFullName, true);
                                                return new byte[] { 0x01 };
                                            }
                                            catch (Exception ex)
                                            {
                                                C_Log.Print("Auto update SDK Error : " + ex.Message);
                                                IsRelease = false;
                                                return new byte[] { 0x03 };
                                            }
                                        }
                                    }
                                }
                            }
                            return new byte[] { 0x02 };
                        }
                        /*SDK系統解除安裝，結束SDK*/
                        else if (C_API.CompareBytes(RequestData.Data, CMD_Uninstall) == 0)
                        {
                            return ReleaseSDK("Uninstall");
                        }
                        /*取得SDK官網網址*/
                        else if (C_API.CompareBytes(RequestData.Data, CMD_WebUrl) == 0)
                        {
                            // Returns the website base URL as UTF-8 bytes.
                            return Encoding.UTF8.GetBytes(DataCenter.PlatformInfo.WebSiteBaseUrl);
                        }
                        /*重開機*/
                        else if (C_API.CompareBytes(RequestData.Data, CMD_Reboot) == 0)
                        {
                            C_Log.Print("Run reboot for UI.");
                            // Every initialized plug-in is released in list order, each in its own
                            // try, so one failure does not stop the rest. shutdown.exe then
                            // restarts the machine, forcing applications closed after 2 seconds.
                            // The reply is empty.
                            for (int i = 0; i < DataCenter.DynamicLoading.List_IPlugin_SDK.Count; i++)
                            {
                                if (DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin != null && DataCenter.DynamicLoading.List_IPlugin_SDK[i].Initialized > 0)
                                {
                                    try
                                    {
                                        DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin.Release();
                                    }
                                    catch (Exception ex)
                                    {
                                        C_Log.Print(ex.Message);
                                    }
                                }
                            }
                            var tempProcess = new System.Diagnostics.Process();
                            tempProcess.StartInfo.FileName = "shutdown.exe";
                            tempProcess.StartInfo.Arguments = "-r -f -t 2";
                            tempProcess.StartInfo.UseShellExecute = false;
                            tempProcess.StartInfo.CreateNoWindow = true;
                            tempProcess.Start();
                        }
                        /*線上更新*/
                        else if (C_API.CompareBytes(RequestData.Data, CMD_OnlineData) == 0)
                        {
                            // If _BaseData is null, this throws, and the outer catch makes the
                            // reply empty.
                            var tempString = EX_JSON.JSONSerializer(DataCenter._BaseData._DefineData);
                            return Encoding.UTF8.GetBytes(tempString);
                        }
                        /*線上更新資料刷新*/
                        else if (C_API.CompareBytes(RequestData.Data, CMD_OnlineData_Refresh) == 0)
                        {
                            C_Log.Print("Response online data for UI.");
                            var tempString = EX_JSON.JSONSerializer(DataCenter._BaseData._DefineData);
                            return Encoding.UTF8.GetBytes(tempString);
                        }
                        /*SDK 自動更新狀態 CMD_SDK_AutoUpdate*/
                        else if (C_API.CompareBytes(RequestData.Data, CMD_SDK_AutoUpdate_Status, 0, 8) == 0)
                        {
                            // The result is cached in DataCenter.SDK_AutoUpdate: 0x01 when
                            // AutoDownload is anything but 2, otherwise 0x02.
                            DataCenter.SDK_AutoUpdate = C_Registry.GetExternKeyIntValue(@"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsStore\WindowsUpdate", "AutoDownload") != 2;
                            return DataCenter.SDK_AutoUpdate ? new byte[] { 0x01 } : new byte[] { 0x02 };
                        }
                        /*SDK 自動更新 ON CMD_SDK_AutoUpdate*/
                        else if (C_API.CompareBytes(RequestData.Data, CMD_SDK_AutoUpdate_ON, 0, 8) == 0)
                        {
                            // 0x01 only if the registry write reports success, otherwise 0x02; the
                            // in-memory SDK_AutoUpdate is not changed here.
                            return C_Registry.SetExternKeyValue(@"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsStore\WindowsUpdate", "AutoDownload", 4, RegistryValueKind.DWord) ? new byte[] { 0x01 } : new byte[] { 0x02 };
                        }
                        /*SDK 自動更新 OFF CMD_SDK_AutoUpdate*/
                        else if (C_API.CompareBytes(RequestData.Data, CMD_SDK_AutoUpdate_OFF, 0, 8) == 0)
                        {
                            return C_Registry.SetExternKeyValue(@"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsStore\WindowsUpdate", "AutoDownload", 2, RegistryValueKind.DWord) ? new byte[] { 0x01 } : new byte[] { 0x02 };
                        }
                        /*Action Collector ON 指令*/
                        else if (C_API.CompareBytes(RequestData.Data, CMD_CollectData_ON, 0, 8) == 0)
                        {
                            /*資料收集 ON*/
                            if (C_Registry.SetKeyValue("Component\\SDK", "IsCollectData", 1, RegistryValueKind.DWord))
                            {
                                // The in-memory switch follows only a successful registry write,
                                // which keeps memory and registry in step. The value 1 means on
                                // and 2 means off, and a failed write replies 0x02.
                                DataCenter.SwitchCollectData = true;
                                return new byte[] { 0x01 };
                            }
                            return new byte[] { 0x02 };
                        }
                        /*Action Collector OFF 指令*/
                        else if (C_API.CompareBytes(RequestData.Data, CMD_CollectData_OFF, 0, 8) == 0)
                        {
                            /*資料收集 OFF*/
                            if (C_Registry.SetKeyValue("Component\\SDK", "IsCollectData", 2, RegistryValueKind.DWord))
                            {
                                DataCenter.SwitchCollectData = false;
                                return new byte[] { 0x01 };
                            }
                            return new byte[] { 0x02 };
                        }
                        /*接收 程序守護註冊 */
                        else if (C_API.CompareBytes(RequestData.Data, CMD_ProcessWatcher_Register, 0, 8) == 0)
                        {
                            // The payload is UTF-8 text handed to the process watcher; the reply
                            // is empty.
                            var TempData = new byte[RequestData.Data.Length - 8];
                            Array.Copy(RequestData.Data, 8, TempData, 0, TempData.Length);
                            var TempStr = Encoding.UTF8.GetString(TempData);
                            DataCenter._ProcessWatcher.RegisterComponent(TempStr);
                        }
                        /*接收 程序守護註銷 */
                        else if (C_API.CompareBytes(RequestData.Data, CMD_ProcessWatcher_UnRegister, 0, 8) == 0)
                        {
                            var TempData = new byte[RequestData.Data.Length - 8];
                            Array.Copy(RequestData.Data, 8, TempData, 0, TempData.Length);
                            var TempStr = Encoding.UTF8.GetString(TempData);
                            DataCenter._ProcessWatcher.UnRegisterComponent(TempStr);
                        }
                        /*接收 程序守護查詢*/
                        else if (C_API.CompareBytes(RequestData.Data, CMD_ProcessWatcher_Query, 0, 8) == 0)
                        {
                            // The reply is whatever the process watcher returns for its focused
                            // process.
                            return DataCenter._ProcessWatcher.QueryFocusPInfo();
                        }
                        /*接收 程序守護推送的剛剛啟動的程序資訊 */
                        else if (C_API.CompareBytes(RequestData.Data, CMD_ProcessWatcher_Transfer, 0, 8) == 0)
                        {
                            var TempData = new byte[RequestData.Data.Length - 8];
                            Array.Copy(RequestData.Data, 8, TempData, 0, TempData.Length);
                            // Unlike register and unregister, the payload is passed as raw bytes.
                            DataCenter._ProcessWatcher.TransferPInfo(TempData);
                        }
                        /*重設中控同步 */
                        else if (C_API.CompareBytes(RequestData.Data, CMD_SyncServer_Reset, 0, 8) == 0)
                        {
                            // Resets the sync server state; the reply is empty.
                            EX_SyncServer.ResetStatus();
                        }
                        /*model version 回饋*/
                        else if (C_API.CompareBytes(RequestData.Data, Skin_FeedBack_DeviceInfo, 0, 8) == 0)
                        {
                            var TempData = new byte[RequestData.Data.Length - 8];
                            Array.Copy(RequestData.Data, 8, TempData, 0, TempData.Length);
                            // The feedback flag is set after the override call, so it stays unset
                            // if that call throws.
                            EX_SkinEngine.ExternalOverride(Encoding.UTF8.GetString(TempData));
                            DataCenter.IsPassGearFeedBack = true;
                        }
                        else if (DataCenter.ProcessReady)
                        {
                            #region 讀取平台資訊
                            // Reached only while ProcessReady is true; before that, all the
                            // commands below fall through to the engine plug-in.
                            if (C_API.CompareBytes(RequestData.Data, CMD_PlatformInfo) == 0)
                            {
                                var tempString = EX_JSON.JSONSerializer(DataCenter.PlatformInfo);
                                return Encoding.UTF8.GetBytes(tempString);
                            }
                            #endregion
                            #region 讀取元件資訊
                            else if (C_API.CompareBytes(RequestData.Data, CMD_ComponentInfo) == 0)
                            {
                                // Serializes the whole plug-in list. The logged length is the JSON
                                // character count, which can be less than the UTF-8 byte count
                                // actually sent.
                                var tempString = EX_JSON.JSONSerializer(DataCenter.DynamicLoading.List_IPlugin_SDK);
                                C_Log.Print($"Response component information for UI [Length : {tempString.Length}].");
                                return Encoding.UTF8.GetBytes(tempString);
                            }
                            #endregion
                            #region 傳送Local User Account資訊
                            else if (C_API.CompareBytes(RequestData.Data, CMD_LU_RegisterData, 0, 8) == 0)
                            {
                                var TempData = new byte[RequestData.Data.Length - 8];
                                Array.Copy(RequestData.Data, 8, TempData, 0, TempData.Length);
                                var tempString = Encoding.UTF8.GetString(TempData);
                                // The payload is a JSON array of registration_product. The reply
                                // is empty whatever PostData does.
                                var TempList = EX_JSON.JSONDeSerializer<List<registration_product>>(tempString);
                                EX_DataEngine.PostData(TempList);
                            }
                            #endregion
                            #region 讀取Local User Ready狀態
                            else if (C_API.CompareBytes(RequestData.Data, CMD_LU_RegisterReady, 0, 8) == 0)
                            {
                                var TempData = new byte[RequestData.Data.Length - 8];
                                Array.Copy(RequestData.Data, 8, TempData, 0, TempData.Length);
                                var tempString = Encoding.UTF8.GetString(TempData);
                                EX_DataEngine.SyncAccount(tempString);
                            }
                            #endregion
                            #region Action Collector 動作資料
                            else if (C_API.CompareBytes(RequestData.Data, CMD_ActionData, 0, 8) == 0)
                            {
                                var TempData = new byte[RequestData.Data.Length - 8];
                                Array.Copy(RequestData.Data, 8, TempData, 0, TempData.Length);
                                var tempString = Encoding.UTF8.GetString(TempData);
                                // Always replies 0x01 once CollectAction returns.
                                EX_DataEngine.CollectAction(tempString);
                                return new byte[] { 0x01 };
                            }
                            /*User Scenario's usage records (034): uploaded as "Code Data"; 0x01 lets it drop the uploaded days.*/
                            else if (C_API.CompareBytes(RequestData.Data, CMD_CodeData, 0, 8) == 0)
                            {
                                var tempString = Encoding.UTF8.GetString(RequestData.Data, 8, RequestData.Data.Length - 8);
                                // 0x01 when the post reports success, otherwise 0x02.
                                return EX_DataEngine.Post_AzureData("Code Data", tempString) ? new byte[] { 0x01 } : new byte[] { 0x02 };
                            }
                            #endregion
                            #region 傳送移除的模組訊息
                            else if (C_API.CompareBytes(RequestData.Data, CMD_Delete_ModuleFlow, 0, 8) == 0)
                            {
                                var TempData = new byte[RequestData.Data.Length - 8];
                                Array.Copy(RequestData.Data, 8, TempData, 0, TempData.Length);
                                var str = Encoding.UTF8.GetString(TempData);
                                // The payload is a component name. Only if Component\<name> exists
                                // is its tree deleted and the name appended to AutoRemoveModules,
                                // so ["A"] plus "B" becomes ["A","B"], and a repeated name is
                                // appended again. The reply is 0x01 even when the key is absent.
                                if (C_Registry.IsKeyExist("Component\\" + str))
                                {
                                    C_Registry.DeleteSubKeyTree("Component", str);
                                    var tempMultiValue = C_Registry.GetKeyMultiValue("Component\\SDK", "AutoRemoveModules");
                                    if (tempMultiValue == null)
                                        tempMultiValue = new string[0];
                                    Array.Resize(ref tempMultiValue, tempMultiValue.Length + 1);
                                    tempMultiValue[tempMultiValue.Length - 1] = str;
                                    C_Registry.SetKeyValue("Component\\SDK", "AutoRemoveModules", tempMultiValue, RegistryValueKind.MultiString);
                                }
                                return new byte[] { 0x01 };
                            }
                            #endregion
                            #region 切換Cooling Wizard的Index
                            else if (C_API.CompareBytes(RequestData.Data, CMD_CoolingWizard_ChangeProfile, 0, 8) == 0)
                            {
                                // Needs a positive Cooling Wizard ID in the registry, which is
                                // also the target ID given to SendToUI. With an ID of 0 or less,
                                // or no index byte, nothing is written, yet the reply is still
                                // 0x01.
                                var TempNum = C_Registry.GetKeyIntValue("Component\\Cooling Wizard", "ID");
                                if (TempNum > 0)
                                {
                                    if (RequestData.Data.Length > 8)
                                    {
                                        var i = Convert.ToInt32(RequestData.Data[8]);
                                        // Only indexes 0 to 4 are stored, so 3 is saved and 7 is
                                        // not. The refresh time and the UI send below still happen
                                        // either way, carrying the raw byte.
                                        if (i >= 0 && i < 5)
                                            C_Registry.SetKeyValue("Component\\Cooling Wizard\\" + DataCenter.PlatformInfo.CurUserSID, "CurIndex", i, RegistryValueKind.DWord);
                                        /*改變最後更新的時間，讓CW立即更新裝置狀態*/
                                        C_Registry.SetKeyValue("Component\\Cooling Wizard", "CurUserSID", DataCenter.PlatformInfo.CurUserSID, RegistryValueKind.String);
                                        // Whole seconds since 1970-01-01 UTC, rounded by
                                        // Convert.ToInt32.
                                        var time = Convert.ToInt32(DateTime.Now.ToUniversalTime().Subtract(new DateTime(1970, 1, 1)).TotalSeconds);
                                        C_Registry.SetKeyValue("Component\\Cooling Wizard", "Refresh", time, RegistryValueKind.DWord);
                                        /*使用同步機制在CW端Index使用*/
                                        EX_SyncClient.SendToUI(9999, TempNum, CMD_CoolingWizard_ChangeProfile, new byte[] { RequestData.Data[8] });
                                    }
                                }
                                return new byte[] { 0x01 };
                            }
                            #endregion
                            #region 切換Cooling Wizard的Names
                            else if (C_API.CompareBytes(RequestData.Data, CMD_CoolingWizard_ChangeNames, 0, 8) == 0)
                            {
                                var TempData = new byte[RequestData.Data.Length - 8];
                                Array.Copy(RequestData.Data, 8, TempData, 0, TempData.Length);
                                var tempString = Encoding.UTF8.GetString(TempData);
                                // The names are separated by "\n" and empty lines are dropped. For
                                // example, "Quiet\n\nTurbo\n" becomes ["Quiet","Turbo"]; a "\r"
                                // from CRLF text stays on each name.
                                var StrArray = tempString.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                                /*更改Profile Name寫入Cooling Wizard，記錄在MSI_Core*/
                                C_Registry.SetKeyValue("Component\\Cooling Wizard\\" + DataCenter.PlatformInfo.CurUserSID, "ProfileNames", StrArray, RegistryValueKind.MultiString);
                                /*改變最後更新的時間，讓CW立即更新裝置狀態*/
                                C_Registry.SetKeyValue("Component\\Cooling Wizard", "CurUserSID", DataCenter.PlatformInfo.CurUserSID, RegistryValueKind.String);
                                var time = Convert.ToInt32(DateTime.Now.ToUniversalTime().Subtract(new DateTime(1970, 1, 1)).TotalSeconds);
                                C_Registry.SetKeyValue("Component\\Cooling Wizard", "Refresh", time, RegistryValueKind.DWord);
                                return new byte[] { 0x01 };
                            }
                            #endregion
                            #region Registry key tree, CPU lock, HMI brightness
                            else if (C_API.CompareBytes(RequestData.Data, CMD_REG_DeleteSubKeyTree, 0, 8) == 0)
                            {
                                // Splits at the first comma, so "Component,Foo" deletes Foo under
                                // Component, and the subkey part may itself hold commas. A payload
                                // with no comma, or one ending in the comma, replies 0x02 without
                                // deleting anything.
                                var tempString = Encoding.UTF8.GetString(RequestData.Data, 8, RequestData.Data.Length - 8);
                                int comma = tempString.IndexOf(',');
                                if (comma < 0 || tempString.Length == comma + 1)
                                    return new byte[] { 0x02 };
                                C_Registry.DeleteSubKeyTree(tempString.Substring(0, comma), tempString.Substring(comma + 1));
                                return new byte[] { 0x01 };
                            }
                            /*The switch as the user scenario page reads it back (Component\Engine\Lock, CPU).*/
                            else if (C_API.CompareBytes(RequestData.Data, CMD_Set_LockCPU_OnOff, 0, 8) == 0 && RequestData.Data.Length > 8)
                            {
                                // The raw payload byte is stored as the DWORD, so the value ranges
                                // from 0 to 255.
                                C_Registry.SetKeyValue("Component\\Engine\\Lock", "CPU", (int)RequestData.Data[8], RegistryValueKind.DWord);
                                return new byte[] { 0x01 };
                            }
                            /*Kept where the page's slider reads it, and set by the gaming-gear plug-in's brightness handler.*/
                            else if (C_API.CompareBytes(RequestData.Data, CMD_Set_HMI_Brightness, 0, 8) == 0 && RequestData.Data.Length > 8)
                            {
                                // The brightness is stored before the plug-in lookup, so it is
                                // kept even when no Gaming Gear plug-in is loaded and the reply is
                                // empty.
                                C_Registry.SetKeyValue("CC_Engine", "HMIBrightness", (int)RequestData.Data[8], RegistryValueKind.DWord);
                                var GamingGear = DataCenter.DynamicLoading.List_IPlugin_SDK.FirstOrDefault(x => x.ComponentName == "Gaming Gear");
                                if (GamingGear?._IPlugin == null)
                                {
                                    C_Log.Print("HMI brightness: no Gaming Gear plug-in is loaded.");
                                    return new byte[0];
                                }
                                // The reply is whatever the plug-in returns; an exception from it
                                // ends in the outer catch with an empty reply.
                                return GamingGear._IPlugin.Transfer_Command(CMD_GamingGear_Brightness.Concat(Encoding.UTF8.GetBytes(RequestData.Data[8].ToString())).ToArray());
                            }
                            #endregion
                            #region CMD給Engine
                            else
                            {
                                // Anything not matched above goes to the engine plug-in at
                                // IPlugin_Engine_Index, and its reply is returned. With an index
                                // of -1, a null plug-in, or an exception, the reply is empty.
                                if (DataCenter.IPlugin_Engine_Index > -1)
                                {
                                    if (DataCenter.DynamicLoading.List_IPlugin_SDK[DataCenter.IPlugin_Engine_Index]._IPlugin != null)
                                    {
                                        try
                                        {
                                            return DataCenter.DynamicLoading.List_IPlugin_SDK[DataCenter.IPlugin_Engine_Index]._IPlugin.Transfer_Command(RequestData.Data);
                                        }
                                        catch (Exception ex)
                                        {
                                            C_Log.Print($"Data response [Engine], Error: {ex.Message}");
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                        else
                        {
                            #region CMD給Engine
                            // Before ProcessReady, every unmatched command, including the
                            // ProcessReady-only ones, goes straight to the engine plug-in.
                            if (DataCenter.IPlugin_Engine_Index > -1)
                            {
                                if (DataCenter.DynamicLoading.List_IPlugin_SDK[DataCenter.IPlugin_Engine_Index]._IPlugin != null)
                                {
                                    try
                                    {
                                        return DataCenter.DynamicLoading.List_IPlugin_SDK[DataCenter.IPlugin_Engine_Index]._IPlugin.Transfer_Command(RequestData.Data);
                                    }
                                    catch (Exception ex)
                                    {
                                        C_Log.Print($"Data response [Engine], Error: {ex.Message}");
                                    }
                                }
                            }
                            #endregion
                        }
                        #endregion
                    }
                    else
                    {
                        // The first plug-in whose ID equals DestID receives the raw data. No
                        // match, no plug-in instance, or an exception gives an empty reply.
                        var PELRAVEL_IPlugin_SDK = DataCenter.DynamicLoading.List_IPlugin_SDK.FirstOrDefault(x => x.ID == RequestData.DestID);
                        if (PELRAVEL_IPlugin_SDK?._IPlugin != null)
                        {
                            try
                            {
                                return PELRAVEL_IPlugin_SDK._IPlugin.Transfer_Command(RequestData.Data);
                            }
                            catch (Exception ex)
                            {
                                C_Log.Print($"Data response [{PELRAVEL_IPlugin_SDK.ComponentName}], Error: {ex.Message}");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The failing request is written both to the console and to the log, then the
                // method falls through to the empty reply.
                Console.WriteLine($"Error : {RequestData.SourceID} to {RequestData.DestID} >> {C_API.BytesToStr(RequestData.Data)}");
                Console.WriteLine($"  Exception : {ex.Message}");
                C_Log.Print($"Error : {RequestData.SourceID} to {RequestData.DestID} >> {C_API.BytesToStr(RequestData.Data)}");
                C_Log.Print($"  Exception : {ex.Message}");
            }
            // Every branch that does not return its own bytes ends here with an empty array.
            return new byte[] { };
        }

        /// <summary>
        /// Carries out one release label from DataResponse. An unknown label replies 0x00.
        /// Otherwise it releases plug-ins and replies 0x01, but when the static IsRelease is still
        /// set at the end, the process exits before the reply is sent.
        /// </summary>
        private static byte[] ReleaseSDK(string StrCMD)
        {
            try
            {
                C_Log.Print($"{StrCMD}");
                var IsTerminate = false;
                // Set first, so DataResponse refuses new requests while plug-ins are released. The
                // support label and unknown labels clear it again, which also keeps the server and
                // process running at the end.
                IsRelease = true;

                // Only the tool, setup, specML and Uninstall labels kill the helper processes.
                // Uninstall also posts uninstall data and deletes the program's own task.
                switch (StrCMD)
                {
                    case "Release":
                        EX_Task.DeleteAllTask();
                        break;
                    case "Release for support":
                        IsRelease = false;
                        break;
                    case "Release for specML":/*PS不見實際上不會走入這條*/
                    case "Release for tool":
                    case "Release for setup":
                        EX_Task.DeleteAllTask();/*移除劃光燈光效*/
                        IsTerminate = true;
                        break;
                    case "Uninstall":
                        EX_DataEngine.Post_UninstallData();
                        EX_Task.DeleteAllTask();
                        EX_Task.Delete_PELRAVEL_Task();
                        IsTerminate = true;
                        break;
                    default:
                        IsRelease = false;
                        return new byte[] { 0x00 };
                }
                /*卸載通知的服務 1.1.1.8*/
                System.Threading.Thread.Sleep(100);
                // Each kill that fails, for example on a process that already exited, is ignored,
                // so the rest are still tried.
                if (IsTerminate)
                {
                    var Processes = System.Diagnostics.Process.GetProcessesByName("PELRAVEL.NotifyServer");
                    foreach (var p in Processes)
                    {
                        try
                        {
                            p.Kill();
                        }
                        catch
                        {

                        }
                    }
                    Processes = System.Diagnostics.Process.GetProcessesByName("PELRAVEL.TerminalServer");
                    foreach (var p in Processes)
                    {
                        try
                        {
                            p.Kill();
                        }
                        catch
                        {

                        }
                    }
                }
                // Progress is published in NewEventStatus with ID_1 9901. ID_2 moves from 1 at the
                // start, to 2 and 3 around each plug-in, and to 4 at the end. Content[0][0] holds
                // the current plug-in name.
                DataCenter.ProcessReady = false;
                DataCenter.NewEventStatus.ID_1 = 9901;
                DataCenter.NewEventStatus.ID_2 = 0x00000001;/*開始*/
                DataCenter.NewEventStatus.Content = new string[][] { new string[1] };
                // The USB and process-trace watchers are stopped before any plug-in is released.
                C_Watcher.StopWatcher("USBEventWatcher_EventArrived");
                C_Watcher.StopWatcher("ProcessStartTrace_EventArrived");
                C_Watcher.StopWatcher("ProcessStopTrace_EventArrived");
                // Plug-ins are released in list order, only those with Initialized above 0. Each
                // is wrapped in its own try so one failure does not stop the rest, and each is
                // followed by a 100 ms pause.
                for (int i = 0; i < DataCenter.DynamicLoading.List_IPlugin_SDK.Count; i++)
                {
                    if (DataCenter.DynamicLoading.List_IPlugin_SDK[i].Initialized > 0)
                    {
                        // This local only decides for one plug-in. A support release keeps the
                        // plug-in named Support, and the IsRelease tested after the loop is the
                        // static field.
                        var IsRelease = true;
                        if (StrCMD.Equals("Release for support"))
                        {
                            if (DataCenter.DynamicLoading.List_IPlugin_SDK[i].ComponentName.Equals("Support"))
                                IsRelease = false;
                        }
                        if (IsRelease)
                        {
                            DataCenter.NewEventStatus.ID_1 = 9901;
                            DataCenter.NewEventStatus.ID_2 = 0x00000002;/*中途停止*/
                            DataCenter.NewEventStatus.Content[0][0] = DataCenter.DynamicLoading.List_IPlugin_SDK[i].ComponentName;
                            C_Log.Print($"Release {DataCenter.DynamicLoading.List_IPlugin_SDK[i].ComponentName} (Start).");
                            try
                            {
                                if (DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin != null)
                                    DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin.Release();
                            }
                            catch (Exception ex)
                            {
                                C_Log.Print(ex.Message);
                            }
                            DataCenter.NewEventStatus.ID_1 = 9901;
                            DataCenter.NewEventStatus.ID_2 = 0x00000003;/*釋放*/
                            C_Log.Print($"Release {DataCenter.DynamicLoading.List_IPlugin_SDK[i].ComponentName} (Stop).");
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                }
                DataCenter.NewEventStatus.ID_1 = 9901;
                DataCenter.NewEventStatus.ID_2 = 0x00000004;/*等待結束*/
                C_Log.Print($"Release done.");
                System.Threading.Thread.Sleep(100);
                // Only when the static IsRelease is still set is the adapter library loaded and
                // unloaded, if it initializes, and the local server stopped.
                if (IsRelease)
                {
                    if (DLL.ADLX_Initialize("Lib\\amdadlx32.dll"))
                        DLL.ADLX_Unload();
                    C_Server.Stop();/*Local關閉Server釋放*/
                }
                if (StrCMD.Equals("Uninstall"))
                {
                    // For uninstall, a fixed four-byte message is sent to destination 22110,
                    // followed by a short pause before exit.
                    C_Client.SendOutData(22110, new byte[] { 0x01, 0x00, 0x00, 0x02 });/*下Command告知C#的Service系統作解除安裝的事情(仰賴Service關閉,因為不確定MSI_SDK是否活著)*/
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                C_Log.Print(ex.Message);
            }
            // Also reached after a caught exception. If IsRelease is still true, the process ends
            // with code 0, so only a support release ever returns 0x01 to its caller.
            if (IsRelease)
            {
                C_Log.Print("SDK exit.");

                Environment.Exit(0);
            }
            return new byte[] { 0x01 };
        }
    }
}
