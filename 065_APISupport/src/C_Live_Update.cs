/*
 * Runs queued software updates from an encrypted JSON list on disk, on a background thread, and
 * reports progress through the shared DataCenter status fields. InstallData writes the list, and
 * RunInstall or ExecuteTask later reads it back from the same Support folder; if that file is
 * missing or empty, either runner only reports an error status and then cleans up. RunInstall
 * notifies the named components, downloads each item, compares its SHA-256, hands it to the native
 * LU_Install routine and may restart the machine. ExecuteTask instead launches executables through
 * two narrow modes: a fixed local tool whose path, arguments and signer are checked, or an HTTPS
 * download into a per-job cache folder with a restricted ACL that is hashed, signature-checked,
 * run and then deleted. Both runners rewrite the list after each item, so a later run skips every
 * item whose IsProcessed is no longer 0.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using System.Security.Cryptography;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using Microsoft.Win32;
using CS_CommonAPI;

namespace API_Support
{
    class C_Live_Update
    {
        // Live Update protocol type used for client-supplied, cached, and SHA-256 verified EXE/PELRAVEL payloads.
        private const int InstallTypeDownloadedRecommendApp = 21;

        // Live Update-compatible protocol for trusted local EXE execution. This is intentionally limited to PELRAVEL.ToastServer.exe.
        private const int InstallTypeTrustedLocalToastServer = 2101;

        // Dedicated marker components. This prevents the legacy RecommendApp branch from being reused for local ToastServer execution.
        private const string DownloadedRecommendAppComponent = "RecommendApp";
        /// <summary>
        /// Both marker strings are compared with StringComparison.Ordinal, so each iType accepts
        /// exactly one case-sensitive spelling of Component. A download request carrying the local
        /// marker, or the reverse, is rejected before anything is downloaded or run.
        /// </summary>
        private const string TrustedLocalComponent = "RecommendAppLocal";

        // PELRAVEL signer expected for PELRAVEL.ToastServer.exe.
        private const string ExpectedPelravelPublisher = "SYVANO INTERNATIONAL CO., LTD.";

        /// <summary>
        /// These two constants bound the retry loop in DownloadAndValidateInstaller. There are
        /// three attempts, and the delay is slept only between attempts, so a download that fails
        /// every time waits 2 × 1000 ms in total before the method throws.
        /// </summary>
        private const int MaximumInstallerDownloadAttempts = 3;
        private const int InstallerDownloadRetryDelayMilliseconds = 1000;

        // Downloaded payloads remain protected under a restricted cache root. Nested job folders are deleted after execution.
        private static readonly string SecureInstallerRoot =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL", "PELRAVEL Center", "Support", "Cache");

        #region Fields
        /// <summary>
        /// Holds the worker thread. Each call to RunInstall or ExecuteTask overwrites this field
        /// with a new thread and starts it; neither method checks, waits for or joins a thread
        /// started by an earlier call.
        /// </summary>
        Thread Thread_LU_Update = null;

        // ★現在の状態表示（SDKステータスバー表示用)
        string CurSDKStatus = "";
        /// <summary>
        /// Set to the item's DisplayStr just before RunInstall starts downloading that item.
        /// </summary>
        string CurDonwloadName = "";
        /// <summary>
        /// Last download progress, always clamped to 0..100 by CallBack_Percentage. RunInstall
        /// resets it to 0 at the start of each item that has a WebPath.
        /// </summary>
        long CurPercentage = 0;
        #endregion

        #region Constructor

        public C_Live_Update()
        {

        }

        #endregion

        #region Method

        /// <summary>
        /// Sets the UpdateStatus registry value to LU_Install, then serializes the whole list to
        /// JSON, encrypts it with EncryptBase64 and DataCenter.CryptoKey, and writes
        /// InstallData.dat. RunInstall and ExecuteTask rebuild the same folder path in the same
        /// way, so the folder strings in all three places must stay identical or the runners will
        /// find no data.
        /// </summary>
        internal void InstallData(List<CS_CommonAPI.InstallData> List_InstallData)
        {
            CS_CommonAPI.C_Registry.SetKeyValue(@"Component\SDK",
                                                "UpdateStatus",
                                                (int)Enum_UpdateStatus.LU_Install,
                                                RegistryValueKind.DWord);

            // GetPathRoot keeps only the drive part. For example, a Path_Root of "C:\Program
            // Files\X\" gives "C:\", so the data file goes under a fixed folder on the drive root
            // rather than under the install folder.
            string path = Path.GetPathRoot(DataCenter.PlatformInfo.Path_Root);
            path += @"PELRAVEL\PELRAVEL Center\Support\";

            string strTemp = CS_CommonAPI.EX_JSON.JSONSerializer(List_InstallData);
            CS_CommonAPI.C_File.WriteStrToFile(path, "InstallData.dat", CS_CommonAPI.C_Encrypt.EncryptBase64(strTemp, DataCenter.CryptoKey));
        }

        /// <summary>
        /// Copies the text into the shared CMD_SDKStatusDisplay buffer, starting at offset 8, and
        /// sends the buffer to the Kernel API. Array.Resize keeps the existing leading bytes, so
        /// the first 8 bytes of the command survive each call. For example, "Ready" resizes the
        /// buffer to 13 bytes.
        /// </summary>
        void SDKStatusDisplay(string DisplayStr)
        {
            CurSDKStatus = DisplayStr;

            Array.Resize(ref DataCenter.CMD_SDKStatusDisplay, 8 + DisplayStr.Length);
            Array.Copy(Encoding.UTF8.GetBytes(DisplayStr), 0, DataCenter.CMD_SDKStatusDisplay, 8, DisplayStr.Length);

            DataCenter.Transfer_ToAPI("Kernel", DataCenter.CMD_SDKStatusDisplay);
        }

        /// <summary>
        /// Passed to C_Web.DownloadEx as the progress delegate. Out-of-range values are clamped
        /// first, so -5 becomes 0 and 130 becomes 100, and the value is then published as text in
        /// Content[0][2]. This relies on Content already being allocated, which RunInstall does
        /// before starting its thread.
        /// </summary>
        internal void CallBack_Percentage(Int64 lValue)
        {
            if (lValue < 0)
                lValue = 0;
            else if (lValue > 100)
                lValue = 100;

            CurPercentage = lValue;
            DataCenter.NewEventStatus.Content[0][2] = Convert.ToString(CurPercentage);
        }

        /// <summary>
        /// Sets IsUpdating, the status IDs and the registry value on the caller's thread, then
        /// starts the worker and returns at once. Callers see IsUpdating stay true until the worker
        /// finishes; if a restart branch calls Environment.Exit, the flag is never set back to
        /// false.
        /// </summary>
        internal void RunInstall()
        {
            DataCenter.IsUpdating = true;

            DataCenter.NewEventStatus.ID_1 = 901;
            DataCenter.NewEventStatus.ID_2 = 1001;
            // One row of four strings. The code below writes the item name to [0], a four-digit
            // stage code to [1], the download percent to [2] and the overall percent to [3].
            DataCenter.NewEventStatus.Content = new string[1][] { new string[4] };

            CS_CommonAPI.C_Registry.SetKeyValue(@"Component\SDK", 
                                                "UpdateStatus", 
                                                (int)Enum_UpdateStatus.LU_Install, 
                                                RegistryValueKind.DWord);

            CS_CommonAPI.C_Log.Print("Ready to start updating.");

            // Both flags are captured by the worker lambda. Restart is set when any pending item
            // has InstallReboot == 1 and triggers a restart after the whole loop.
            // ChkProc_CC_Engine_x64 records whether the engine process was running before any
            // install, so it is relaunched later only if it had been running.
            bool Restart = false;
            bool ChkProc_CC_Engine_x64 = false;

            // ★實際工作執行緒
            Thread_LU_Update = new Thread(() =>
            {
                #region Data Recovery

                // ★還原資治元件更新資訊
                string RegisterPath = Path.GetPathRoot(DataCenter.PlatformInfo.Path_Root);
                // This is the same folder InstallData writes to. At the end of this thread the
                // whole folder is deleted recursively, not only the data file.
                RegisterPath += @"PELRAVEL\PELRAVEL Center\Support\";

                string InstallData = CS_CommonAPI.C_File.GetFileContent(RegisterPath + @"InstallData.dat");

                // ★檢查資料合法性
                if (String.IsNullOrWhiteSpace(InstallData))
                {
                    // → ★ID_2 = Error - 更新資訊錯誤.
                    DataCenter.NewEventStatus.ID_1 = 901;
                    // When the file is missing or blank, no item is processed. The thread still
                    // falls through to the cleanup and completion statuses below.
                    DataCenter.NewEventStatus.ID_2 = 7001;
                }
                else
                {
                    // → ★ID_2 = 資冶元件讀回資料.
                    DataCenter.NewEventStatus.ID_1 = 901;
                    DataCenter.NewEventStatus.ID_2 = 1002;

                    List<CS_CommonAPI.InstallData> List_InstallData = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<CS_CommonAPI.InstallData>>(InstallData);

                    // ★還原資料檢查
                    if (List_InstallData == null)
                    {
                        DataCenter.NewEventStatus.ID_1 = 901;
                        DataCenter.NewEventStatus.ID_2 = 7002;
                    }
                    else
                    {
                        DataCenter.NewEventStatus.ID_1 = 901;
                        // From here on, the list holds only items whose IsProcessed is still 0,
                        // because every other value was written by an earlier run.
                        DataCenter.NewEventStatus.ID_2 = 1003;

                        // ★移除已處理過的資訊.
                        List_InstallData.RemoveAll(x => x.IsProcessed != 0);

                        // ★檢查還原資料是否有未處理項目
                        if (List_InstallData.Count > 0)
                        {
                            #region SupportA API notification

                            // ★傳送訊息給 Support API

                            CS_CommonAPI.C_Log.Print($"Support transfer 'CMD_CC_Engine_SuspendMCU' to API(Kernel) - start.");
                            // IsSuspendMCU marks that a suspend was sent, and the resume block
                            // after the item loop runs only while this flag is true. The suspend
                            // is sent before any component notification or download.
                            DataCenter.IsSuspendMCU = true;
                            DataCenter.Transfer_ToAPI("Kernel", DataCenter.CMD_CC_Engine_SuspendMCU);
                            CS_CommonAPI.C_Log.Print($"Support transfer 'CMD_CC_Engine_SuspendMCU' to API(Kernel) - completed.");

                            // inform API to prepare update
                            string[] ComponentArray = new string[0];
                            // Collects every component name from every item's comma list, repeats
                            // included. After the loop, Distinct sends one Resume per name. For
                            // example, items with "A,B" and "B" get Update sent to A, B and B, but
                            // Resume only to A and B.
                            List<string> ResumeComponents = new List<string>();

                            // For each item that has a Component, the text
                            // "Update,<DisplayStr>,<LocalVer>,<OnlineVer>" is sent to every named
                            // component API. Matching items are collected first and removed
                            // afterwards, because List_InstallData cannot be changed while the
                            // foreach is enumerating it.
                            if (List_InstallData.Exists(x => !string.IsNullOrEmpty(x.Component)))
                            {
                                List<CS_CommonAPI.InstallData> List_RemoveList = new List<CS_CommonAPI.InstallData>();

                                foreach (CS_CommonAPI.InstallData Item in List_InstallData)
                                {
                                    if (!string.IsNullOrEmpty(Item.Component))
                                    {
                                        // Split keeps entries exactly as written, so "A, B" yields
                                        // "A" and " B", and each becomes a separate API name.
                                        // Every piece is added to ResumeComponents before any
                                        // reply is known.
                                        ComponentArray = Item.Component.Split(','); // Components are delimited by commas.
                                        ResumeComponents.AddRange(ComponentArray);

                                        if (ComponentArray.Length > 0)
                                        {
                                            for (int idx = 0; idx < ComponentArray.Length; idx++)
                                            {
                                                CS_CommonAPI.C_Log.Print($"Support transfer 'Update' to API({ComponentArray[idx]}) - start.");
                                                byte[] CMD_Update = Encoding.UTF8.GetBytes($"Update,{Item.DisplayStr},{Item.LocalVer},{Item.OnlineVer}");
                                                byte[] CMD_Result = DataCenter.Transfer_ToAPI(ComponentArray[idx], CMD_Update);
                                                CS_CommonAPI.C_Log.Print($"Support transfer 'Update' to API({ComponentArray[idx]}) - completed.");
                                                // Only a reply of exactly one byte equal to 2 takes
                                                // the item out of this run. Any other length or
                                                // value leaves the item in the list for download and
                                                // install. An item whose several components all
                                                // reply OK is queued several times; List.Remove then
                                                // finds nothing on the repeats and does nothing.
                                                if (CMD_Result.Length == 1 && CMD_Result[0] == 2) // 2(OK)
                                                {
                                                    CS_CommonAPI.C_Log.Print($"Remove update item({ComponentArray[idx]}).");
                                                    List_RemoveList.Add(Item);
                                                }
                                            }
                                        }
                                    }
                                }

                                // Items that a component accepted leave the in-memory list here,
                                // so the next serialization of the list no longer contains them.
                                if (List_RemoveList.Count > 0)
                                {
                                    foreach (CS_CommonAPI.InstallData RemItem in List_RemoveList)
                                    {
                                        List_InstallData.Remove(RemItem);
                                    }
                                }
                            }

                            // restarting check
                            if (List_InstallData.Exists(x => x.InstallReboot == 1))
                            {
                                // Restart is decided on the list after component removal, so an
                                // item that a component accepted does not cause a restart.
                                // CMD_ReleaseForSupport is sent once, however many items ask for a
                                // restart.
                                Restart = true;
                                CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ReleaseForSupport);
                                CS_CommonAPI.C_Log.Print($"Release For Support.");
                            }

                            // PELRAVEL.Notify UI launch check
                            if (List_InstallData.Exists(x => x.iType > 30)) // BIOS/MCU
                            {
                                // A remaining item with iType above 30 selects the advanced update
                                // view argument; otherwise the plain update view is requested. The
                                // UI is launched once, before any download starts.
                                EX_Task.ExecuteTask(DataCenter.PlatformInfo.Path_Root + @"PELRAVEL.NotifyServer.exe", @"ShowUI pelravel-mc:update_advanced", false, 0);
                                CS_CommonAPI.C_Log.Print($"ShowUI(update_advanced)");
                            }
                            else
                            {
                                EX_Task.ExecuteTask(DataCenter.PlatformInfo.Path_Root + @"PELRAVEL.NotifyServer.exe", @"ShowUI pelravel-mc:update", false, 0);
                                CS_CommonAPI.C_Log.Print($"ShowUI(update)");
                            }

                            // CalcSize

                            Int64 TotalSize = 0;
                            string strTemp = "";
                            string strData = "";

                            CS_CommonAPI.C_Log.Print($"Preparing update data :");

                            foreach (CS_CommonAPI.InstallData Item in List_InstallData)
                            {
                                CS_CommonAPI.C_Log.Print($"  {Item.DisplayStr} v{Item.OnlineVer}");
                                TotalSize += Item.Size;
                            }

                            // The sum of Item.Size over the remaining items is published before
                            // any download. Items already removed by component replies are not
                            // counted.
                            CS_CommonAPI.C_Web.TotalSize = TotalSize;

                            DataCenter.NewEventStatus.ID_1 = 901;
                            DataCenter.NewEventStatus.ID_2 = 1004;

                            #region Check Engine

                            try
                            {
                                // This only records whether the engine process is present before
                                // installs begin. Any exception is swallowed and leaves the flag
                                // false, which means the engine is not relaunched later.
                                Process[] arrProcess_CC_Engine_x64 = Process.GetProcessesByName("CC_Engine_x64");

                                if (arrProcess_CC_Engine_x64.Length > 0)
                                {
                                    ChkProc_CC_Engine_x64 = true;
                                    CS_CommonAPI.C_Log.Print($"CC_Engine_x64 exists.");
                                }
                            }
                            catch (Exception)
                            {

                            }

                            #endregion

                            double CurPer = 0;
                            // The percentage per item is computed with integer division before the
                            // conversion to double. With 3 items, 100 / 3 = 33, so CurPer ends at
                            // 99; with 1 item it is 100. The Count check is still needed, because
                            // component replies may have emptied the list.
                            double ItemPer = (List_InstallData.Count > 0) ? Convert.ToDouble(100 / (List_InstallData.Count)) : 0;

                            // Each item runs through the same steps in order: download if it has a
                            // WebPath, install if IsProcessed is 0 or 11, delete the file, save
                            // the list, then either continue or restart.
                            foreach (CS_CommonAPI.InstallData Item in List_InstallData)
                            {
                                string strUrl = "";
                                string FileName = "";

                                // An item without a WebPath skips the download and the CurPer
                                // increment and keeps IsProcessed 0, so it still goes to install.
                                // In that case FileName stays empty and InstallPath becomes the
                                // Support folder itself.
                                if (!String.IsNullOrWhiteSpace(Item.WebPath))
                                {
                                    CurDonwloadName = Item.DisplayStr;
                                    CurPercentage = 0;

                                    DataCenter.NewEventStatus.ID_1 = 901;
                                    DataCenter.NewEventStatus.ID_2 = 1004;
                                    DataCenter.NewEventStatus.Content[0][0] = Item.DisplayStr;
                                    DataCenter.NewEventStatus.Content[0][1] = "0000";
                                    DataCenter.NewEventStatus.Content[0][2] = "0";
                                    DataCenter.NewEventStatus.Content[0][3] = CurPer.ToString();

                                    if (Item.iType != 101)
                                    {
                                        strUrl = Item.WebPath;                                              // strUrl = WebPath
                                        // Takes the text after the last '/' or '\'. For example,
                                        // "a/b/setup.zip" gives "setup.zip". iType 101 never gets
                                        // a URL, so it is never downloaded, although CurPer still
                                        // advances for it.
                                        FileName = Item.WebPath.Substring(Item.WebPath.LastIndexOfAny(new char[] { '/', '\\' }) + 1);   // FileName = WebPath的檔名 - 如 *******.exe
                                    }

                                    if (!String.IsNullOrWhiteSpace(strUrl))
                                    {
                                        CS_CommonAPI.C_Log.Print($"Downloading {Item.DisplayStr} (Type : {Item.iType}).");
                                        // SpinUntil with a predicate that always returns false
                                        // simply waits out the timeout, so this is a fixed
                                        // 2-second pause.
                                        SpinWait.SpinUntil(() => false, 2000);

                                        DataCenter.NewEventStatus.ID_1 = 901;
                                        DataCenter.NewEventStatus.ID_2 = 1004;
                                        DataCenter.NewEventStatus.Content[0][1] = "0001";

                                        // Download
                                        bool Downloaded = false;
                                        // Each pass tries the current URL, then the ".zip" →
                                        // ".exe" variant. Because the replacement is already
                                        // stored, every pass after the first tries the .exe URL
                                        // twice. That makes at most 3 passes and 6 DownloadEx
                                        // calls, with two 10-second waits between passes.
                                        int RetryCount = 3;

                                        while (true)
                                        {
                                            // The .zip → .exe replacement below also rewrites
                                            // Item.FileName and Item.WebPath. Those values are
                                            // saved to the data file and passed to LU_Install as
                                            // SetupFile and URL_FilePath, and the hash check reads
                                            // RegisterPath + FileName using the replaced name.
                                            if (CS_CommonAPI.C_Web.DownloadEx(strUrl, RegisterPath, FileName, new CS_CommonAPI.C_Web.Delegate_ProgressValue(CallBack_Percentage)))
                                            {
                                                Downloaded = true;
                                                break;
                                            }

                                            // Retry with the .exe package.
                                            Item.FileName = Item.FileName.Replace(".zip", ".exe");
                                            Item.WebPath = Item.WebPath.Replace(".zip", ".exe");
                                            strUrl = strUrl.Replace(".zip", ".exe");
                                            FileName = FileName.Replace(".zip", ".exe");

                                            if (CS_CommonAPI.C_Web.DownloadEx(strUrl, RegisterPath, FileName, new CS_CommonAPI.C_Web.Delegate_ProgressValue(CallBack_Percentage)))
                                            {
                                                Downloaded = true;
                                                break;
                                            }

                                            if (--RetryCount == 0)
                                            {
                                                break;
                                            }

                                            SpinWait.SpinUntil(() => false, 10000);
                                        }

                                        // The event's type name comes from List_LU_Type, looked up
                                        // by matching TypeID against Item.iType. The download
                                        // event is sent before the hash is checked.
                                        if (Downloaded)
                                        {
                                            // Report Download OK
                                            int Idx = DataCenter._BaseData.List_LU_Type.FindIndex(x => x.TypeID == Item.iType);
                                            string EventStr = "Support_Download:" +
                                                                    "apiver=" + DataCenter.API_Version +
                                                                    "&type=" + DataCenter._BaseData.List_LU_Type[Idx].TypeName +
                                                                    "&item=" + Item.DisplayStr +
                                                                    "&version=" + Item.OnlineVer;

                                            DataCenter._Common.SendAction(EventStr);

                                            DataCenter.NewEventStatus.ID_1 = 901;
                                            DataCenter.NewEventStatus.ID_2 = 1004;
                                            DataCenter.NewEventStatus.Content[0][1] = "0002";
                                            DataCenter.NewEventStatus.Content[0][2] = "100";

                                            // 11 means downloaded; it stays 11 if no CRC is given
                                            // or the hash matches.
                                            Item.IsProcessed = 11;

                                            // Hashcode check
                                            if (!string.IsNullOrWhiteSpace(Item.CRC))
                                            {
                                                strTemp = RegisterPath + FileName;

                                                // The hash text is compared with String.Equals,
                                                // which is ordinal and case-sensitive. Item.CRC must
                                                // therefore be in exactly the form GetSHA256
                                                // returns, with no trimming or case folding.
                                                if (!CS_CommonAPI.C_File.GetSHA256(strTemp).Equals(Item.CRC))
                                                {
                                                    DataCenter.NewEventStatus.ID_1 = 901;
                                                    DataCenter.NewEventStatus.ID_2 = 1004;
                                                    DataCenter.NewEventStatus.Content[0][1] = "7002";

                                                    CS_CommonAPI.C_Log.Print($"Verify {Item.DisplayStr} CRC failed.");

                                                    try
                                                    {
                                                        File.Delete(strTemp); // Hashcode check failed, delete file
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    Item.IsProcessed = 13;
                                                }
                                            }
                                        }

                                        // Every item not at 11 ends here, whether the download
                                        // failed (still 0) or the hash did not match (13). Both
                                        // cases are overwritten to 12. For example, a CRC mismatch
                                        // goes 11 → 13 → 12 and is stored as 12.
                                        if (Item.IsProcessed != 11)
                                        {
                                            DataCenter.NewEventStatus.ID_1 = 901;
                                            DataCenter.NewEventStatus.ID_2 = 1004;
                                            DataCenter.NewEventStatus.Content[0][1] = "7001";

                                            CS_CommonAPI.C_Log.Print($"Downloading {Item.DisplayStr} failed.");

                                            Item.IsProcessed = 12;

                                            SpinWait.SpinUntil(() => false, 1000);
                                        }
                                    }

                                    // The overall percentage advances for every item with a
                                    // WebPath, whether or not its download succeeded.
                                    CurPer += ItemPer;
                                }

                                SpinWait.SpinUntil(() => false, 200);

                                // Install items
                                if (Item.IsProcessed == 0 ||         // Execute
                                    Item.IsProcessed == 11)
                                {
                                    // Only items at 0 (nothing downloaded) or 11 (downloaded, hash
                                    // matched or no CRC) reach LU_Install. Items at 12 skip
                                    // straight to file deletion and saving.
                                    Struct_SupportItemV2 SupportItemBuffer = new Struct_SupportItemV2();

                                    DataCenter.NewEventStatus.ID_1 = 901;
                                    DataCenter.NewEventStatus.ID_2 = 1004;
                                    DataCenter.NewEventStatus.Content[0][1] = "0003";
                                    // CurPer has already been increased for this item, so the
                                    // overall percent shown during install includes the item being
                                    // installed.
                                    DataCenter.NewEventStatus.Content[0][3] = Math.Round(CurPer, MidpointRounding.AwayFromZero).ToString();

                                    strTemp = RegisterPath + FileName;

                                    // Data Format transfer
                                    switch (Item.iType)
                                    {
                                        // Four firmware kinds collapse onto LED_FW, while the
                                        // exact number still travels in iType below. An iType that
                                        // matches no case leaves Type at the struct's default
                                        // value.
                                        case (int)Enum_ScanType.MB_DRV:
                                            SupportItemBuffer.Type = Enum_ScanType.MB_DRV;
                                            break;
                                        case (int)Enum_ScanType.PELRAVEL_UTL:
                                            SupportItemBuffer.Type = Enum_ScanType.PELRAVEL_UTL;
                                            break;
                                        case (int)Enum_ScanType.OTHER_UTL:
                                            SupportItemBuffer.Type = Enum_ScanType.OTHER_UTL;
                                            break;
                                        case (int)Enum_ScanType.MB_BIOS:
                                            SupportItemBuffer.Type = Enum_ScanType.MB_BIOS;
                                            break;
                                        case (int)Enum_ScanType.VGA_BIOS:
                                            SupportItemBuffer.Type = Enum_ScanType.VGA_BIOS;
                                            break;
                                        case (int)Enum_ScanType.LED_FW:
                                        case (int)Enum_ScanType.RAM_FW:
                                        case (int)Enum_ScanType.HDD_FW:
                                        case (int)Enum_ScanType.MCU_FW:
                                            SupportItemBuffer.Type = Enum_ScanType.LED_FW;
                                            break;
                                        case (int)Enum_ScanType.eSIO_FW:
                                            SupportItemBuffer.Type = Enum_ScanType.eSIO_FW;
                                            break;
                                    }

                                    SupportItemBuffer.iType = Item.iType;
                                    SupportItemBuffer.Name = Item.DisplayStr;                       // Name
                                    SupportItemBuffer.LocalVersion = Item.LocalVer;                 // LocalVersion
                                    // An "INF-" prefix is stripped and the result is copied into
                                    // InfVersion. For example, "INF-1.2.3" sets both OnlineVersion
                                    // and InfVersion to "1.2.3". A null OnlineVer takes the else
                                    // branch, so OnlineVersion is null and InfVersion is empty.
                                    if (Item.OnlineVer != null && Item.OnlineVer.StartsWith("INF-"))
                                    {
                                        SupportItemBuffer.OnlineVersion = Item.OnlineVer.Replace("INF-", "");
                                        SupportItemBuffer.InfVersion = SupportItemBuffer.OnlineVersion;         // INF Ver for SMD
                                    }
                                    else
                                    {
                                        SupportItemBuffer.OnlineVersion = Item.OnlineVer;
                                        SupportItemBuffer.InfVersion = "";
                                    }
                                    SupportItemBuffer.Size = "";             // Size
                                    SupportItemBuffer.Description = "";      // Description
                                    SupportItemBuffer.HardwareId = Item.HardwareId;
                                    SupportItemBuffer.URL_FileName = "";     // URL_FileName
                                    SupportItemBuffer.URL_FilePath = Item.WebPath; // URL_FilePath
                                    // InstallPath is the downloaded file in the Support folder,
                                    // the same file that is deleted after the install.
                                    SupportItemBuffer.InstallPath = strTemp; // InstallPath
                                    SupportItemBuffer.Installed = 0;         // Installed
                                    SupportItemBuffer.InstallReboot = Item.InstallReboot; // InstallReboot
                                    SupportItemBuffer.SetupFile = Item.FileName; // SetupFile
                                    SupportItemBuffer.SetupParm = Item.Parameter;   // SetupParm
                                    SupportItemBuffer.ShowUI = 0;            // HID_Flag
                                    SupportItemBuffer.Component = Item.Component;

                                    // iType 53 is never passed to LU_Install. After the pause
                                    // below, it is turned into a pending 101 item instead.
                                    if (Item.iType != 53)
                                    {
                                        // The native calls run on a pool task while this thread
                                        // blocks on Wait. LU_InitializeV2 is called whenever
                                        // Support_Live_Update is still 0, so a failed
                                        // initialisation is retried for the next item.
                                        Task Task_LU_Install = Task.Run(() =>
                                        {
                                            DataCenter.NewEventStatus.ID_1 = 901;
                                            DataCenter.NewEventStatus.ID_2 = 1004;
                                            DataCenter.NewEventStatus.Content[0][1] = "0004";

                                            // If initialisation returns 0 or a negative value,
                                            // LU_Install is skipped, Installed stays 0, and the
                                            // result mapping below records 99.
                                            if (DataCenter.Support_Live_Update == 0)
                                            {
                                                DataCenter.Support_Live_Update = Define_Dll.LU_InitializeV2((DataCenter.PlatformInfo.IsTMode == true) ? 1 : 0, DataCenter.PlatformInfo.PlatformType);
                                            }
                                            if (DataCenter.Support_Live_Update > 0)
                                            {
                                                SupportItemBuffer.Installed = Define_Dll.LU_Install(ref SupportItemBuffer);
                                            }
                                        });

                                        Task_LU_Install.Wait();
                                        CS_CommonAPI.C_Log.Print($"LU Install '{Item.DisplayStr}' return code : {SupportItemBuffer.Installed}");
                                        // Report Install Status
                                        int Idx = DataCenter._BaseData.List_LU_Type.FindIndex(x => x.TypeID == Item.iType);
                                        // The installed event is sent for every LU_Install result,
                                        // failures included, before the result code is examined.
                                        string EventStr = "Support_Installed:" +
                                                                "apiver=" + DataCenter.API_Version +
                                                                "&type=" + DataCenter._BaseData.List_LU_Type[Idx].TypeName +
                                                                "&item=" + Item.DisplayStr +
                                                                "&version=" + Item.OnlineVer;
                                        DataCenter._Common.SendAction(EventStr);

                                        // Return code 2 maps to 31 and 3 maps to 22. Every other
                                        // value maps to 99, including 0 from a skipped install.
                                        if (SupportItemBuffer.Installed == 2) // MsgID : 2 成功
                                        {
                                            DataCenter.NewEventStatus.ID_1 = 901;
                                            DataCenter.NewEventStatus.ID_2 = 1004;
                                            DataCenter.NewEventStatus.Content[0][1] = "0005";

                                            Item.IsProcessed = 31;
                                        }
                                        else if (SupportItemBuffer.Installed == 3) // MsgID : 3 失敗
                                        {
                                            DataCenter.NewEventStatus.ID_1 = 901;
                                            DataCenter.NewEventStatus.ID_2 = 1004;
                                            DataCenter.NewEventStatus.Content[0][1] = "7003";

                                            Item.IsProcessed = 22;
                                        }
                                        else // 找不到
                                        {
                                            DataCenter.NewEventStatus.ID_1 = 901;
                                            DataCenter.NewEventStatus.ID_2 = 1004;
                                            DataCenter.NewEventStatus.Content[0][1] = "7004";

                                            Item.IsProcessed = 99;
                                        }
                                    }
                                }

                                SpinWait.SpinUntil(() => false, 1000);

                                // Special processing — delete installation program
                                if (Item.iType == 53)
                                {
                                    // Item 53 is reset to 0 with iType 101, and its file is kept.
                                    // If it has no Component, the branch below restarts the
                                    // machine at once; the list saved just before still holds it
                                    // as pending 101, so a later RunInstall sends it to install
                                    // without downloading it.
                                    Item.IsProcessed = 0;
                                    Item.iType = 101;
                                }
                                else
                                {
                                    try
                                    {
                                        // File.Delete does not throw for a file that does not
                                        // exist, so a missing file counts as deleted. States 21
                                        // and 22 become 23, and 31 becomes 32. Other states, such
                                        // as 12 or 99, stay as they are.
                                        File.Delete(strTemp);
                                        Thread.Sleep(100);
                                        switch (Item.IsProcessed)
                                        {
                                            case 21:
                                            case 22:
                                                Item.IsProcessed = 23;
                                                break;
                                            case 31:
                                                Item.IsProcessed = 32;
                                                break;
                                        }
                                    }
                                    catch
                                    {
                                        // When deletion fails, the same source states move to 24
                                        // and 33 instead, so the saved list shows that the file is
                                        // still present.
                                        switch (Item.IsProcessed)
                                        {
                                            case 21:
                                            case 22:
                                                Item.IsProcessed = 24;
                                                break;
                                            case 31:
                                                Item.IsProcessed = 33;
                                                break;
                                        }
                                    }
                                }

                                #region Data Writing - Need update, barely using.

                                // The list is saved after every item. The restart branch below
                                // calls Environment.Exit before the final cleanup, so this saved
                                // file is what a later run reads, and its RemoveAll keeps only
                                // entries still at 0.
                                strData = CS_CommonAPI.EX_JSON.JSONSerializer(List_InstallData);
                                CS_CommonAPI.C_File.WriteStrToFile(RegisterPath, "InstallData.dat", CS_CommonAPI.C_Encrypt.EncryptBase64(strData, DataCenter.CryptoKey));

                                #endregion

                                // An item with a Component never restarts the machine here, even
                                // when InstallReboot is 1; the restart for such items happens
                                // after the loop through the Restart flag.
                                if (!string.IsNullOrEmpty(Item.Component))
                                {
                                    continue;
                                }
                                // ★反射安裝類型是否需要重新開機 - 如不成功像在對話窗口. 成功就按照OS提示方式重新回報
                                else if (Item.InstallReboot == 1 || Item.iType == 101)
                                {
                                    // This restart happens in the middle of the list. Later items,
                                    // the MCU resume, the Resume notifications and the deletion of
                                    // the data file and folder do not run.
                                    DataCenter.NewEventStatus.ID_1 = 901;
                                    DataCenter.NewEventStatus.ID_2 = 1004;
                                    DataCenter.NewEventStatus.Content[0][1] = "0005";

                                    CS_CommonAPI.C_Log.Print($"LU Install '{Item.DisplayStr}' Rebooting.");

                                    SpinWait.SpinUntil(() => false, 1000);

                                    // shutdown.exe with -r -f -t 2 requests a restart,
                                    // force-closes applications and waits 2 seconds. The Kernel
                                    // message and Environment.Exit then end this process during
                                    // that delay.
                                    Process p_Shutdown = new Process();
                                    p_Shutdown.StartInfo.FileName = "shutdown.exe";
                                    p_Shutdown.StartInfo.Arguments = @"-r -f -t 2";
                                    p_Shutdown.StartInfo.UseShellExecute = false;
                                    p_Shutdown.StartInfo.CreateNoWindow = true;
                                    p_Shutdown.Start();

                                    SpinWait.SpinUntil(() => false, 1000);

                                    // The same byte message and exit sequence closes the
                                    // end-of-run restart below.
                                    DataCenter.Transfer_ToAPI("Kernel", new byte[] { 5, 3, 1, 8, 255, 255, 255, 255 });
                                    Environment.Exit(0);
                                }
                            }

                            // The flag is cleared before the resume is sent, so the resume goes
                            // out once per suspend.
                            if (DataCenter.IsSuspendMCU == true)
                            {
                                DataCenter.IsSuspendMCU = false;

                                // The engine is relaunched only if it was running before the
                                // installs and no process by that name exists now. The path is
                                // Path_Root + "Engine\"; after 200 ms, every process with that
                                // name is set to Normal priority. Any exception skips the rest
                                // silently.
                                if (ChkProc_CC_Engine_x64 == true)
                                {
                                    try
                                    {
                                        if (Process.GetProcessesByName("CC_Engine_x64").Length == 0)
                                        {
                                            CS_CommonAPI.C_Log.Print($"CC_Engine_x64 relaunch - start.");

                                            Process p_CC_Engine_x64 = new Process();
                                            p_CC_Engine_x64.StartInfo.FileName = DataCenter.PlatformInfo.Path_Root + @"Engine\CC_Engine_x64.exe";
                                            p_CC_Engine_x64.StartInfo.Arguments = "";
                                            p_CC_Engine_x64.StartInfo.UseShellExecute = false;
                                            p_CC_Engine_x64.StartInfo.CreateNoWindow = true;
                                            p_CC_Engine_x64.Start();

                                            SpinWait.SpinUntil(() => false, 200);

                                            Process[] P_CC_Engine_x64 = Process.GetProcessesByName("CC_Engine_x64");
                                            foreach (Process p in P_CC_Engine_x64)
                                            {
                                                p.PriorityClass = ProcessPriorityClass.Normal;
                                            }

                                            CS_CommonAPI.C_Log.Print($"CC_Engine_x64 relaunch - completed.");
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }
                                }

                                CS_CommonAPI.C_Log.Print($"Support transfer 'CMD_CC_Engine_ResumeMCU' to API(Kernel) - start.");
                                DataCenter.Transfer_ToAPI("Kernel", DataCenter.CMD_CC_Engine_ResumeMCU);
                                CS_CommonAPI.C_Log.Print($"Support transfer 'CMD_CC_Engine_ResumeMCU' to API(Kernel) - completed.");
                            }

                            // API resume notification
                            ComponentArray = ResumeComponents.Distinct().ToArray();
                            // Resume is sent once per distinct name, including components whose
                            // items a component reply removed earlier. The replies are read but
                            // not checked.
                            if (ComponentArray.Length > 0)
                            {
                                for (int idx = 0; idx < ComponentArray.Length; idx++)
                                {
                                    CS_CommonAPI.C_Log.Print($"Support transfer 'Resume' to API({ComponentArray[idx]}) - start.");
                                    byte[] CMD_Resume = Encoding.UTF8.GetBytes($"Resume");
                                    byte[] CMD_Result = DataCenter.Transfer_ToAPI(ComponentArray[idx], CMD_Resume);
                                    CS_CommonAPI.C_Log.Print($"Support transfer 'Resume' to API({ComponentArray[idx]}) - completed.");
                                }
                            }
                            #endregion
                        }
                    }

                    SpinWait.SpinUntil(() => false, 500);
                }

                // Runs on every path that reaches it: blank file, unreadable list, no pending
                // items, or a completed loop.
                SpinWait.SpinUntil(() => false, 2000);

                // → Delete installation data
                try
                {
                    // Deleting the file and then the whole Support folder removes any installers
                    // left behind, such as the kept iType 53 file or a file that failed to delete.
                    if (File.Exists(RegisterPath + @"InstallData.dat"))
                    {
                        File.Delete(RegisterPath + @"InstallData.dat");
                    }
                }
                catch
                {

                }

                try
                {
                    if (Directory.Exists(RegisterPath))
                    {
                        Directory.Delete(RegisterPath, true);
                    }
                }
                catch
                {

                }

                #endregion

                #region Live update completed announcement

                CS_CommonAPI.C_Log.Print("LU Install is done.");

                // This is reached only if no item restarted the machine inside the loop. Restart
                // therefore comes from items with InstallReboot == 1 that also had a Component,
                // because those items skip the in-loop restart.
                if (Restart == true)
                {
                    DataCenter.NewEventStatus.ID_1 = 901;
                    DataCenter.NewEventStatus.ID_2 = 1004;
                    DataCenter.NewEventStatus.Content[0][1] = "0005";

                    CS_CommonAPI.C_Log.Print($"LU Install is done and Rebooting.");

                    SpinWait.SpinUntil(() => false, 1000);

                    Process p_Shutdown = new Process();
                    p_Shutdown.StartInfo.FileName = "shutdown.exe";
                    p_Shutdown.StartInfo.Arguments = @"-r -f -t 2";
                    p_Shutdown.StartInfo.UseShellExecute = false;
                    p_Shutdown.StartInfo.CreateNoWindow = true;
                    p_Shutdown.Start();

                    SpinWait.SpinUntil(() => false, 1000);

                    DataCenter.Transfer_ToAPI("Kernel", new byte[] { 5, 3, 1, 8, 255, 255, 255, 255 });
                    Environment.Exit(0);
                }

                // The final statuses go 1005, then after one second 1006 and 1007 with no pause
                // between them. IsUpdating is cleared last.
                DataCenter.NewEventStatus.ID_1 = 901;
                DataCenter.NewEventStatus.ID_2 = 1005;

                SpinWait.SpinUntil(() => false, 1000);

                // Clear for repeat action.
                DataCenter.NewEventStatus.ID_1 = 901;
                DataCenter.NewEventStatus.ID_2 = 1006;

                DataCenter.NewEventStatus.ID_1 = 901;
                DataCenter.NewEventStatus.ID_2 = 1007;

                DataCenter.IsUpdating = false;

                #endregion
            });

            Thread_LU_Update.Start();
        }

        /// <summary>
        /// Has the same structure as RunInstall but sends no suspend or component notifications and
        /// never restarts the machine. Each pending item is run only through one of two validated
        /// launch modes, and any rejection marks that item 13 without stopping the remaining items.
        /// </summary>
        internal void ExecuteTask()
        {
            DataCenter.IsUpdating = true;

            DataCenter.NewEventStatus.ID_1 = 901;
            DataCenter.NewEventStatus.ID_2 = 1001;
            DataCenter.NewEventStatus.Content = new string[1][] { new string[4] };

            CS_CommonAPI.C_Registry.SetKeyValue(@"Component\SDK",
                                                "UpdateStatus",
                                                (int)Enum_UpdateStatus.LU_Install,
                                                RegistryValueKind.DWord);

            CS_CommonAPI.C_Log.Print("Ready to start updating.");

            // ★實際工作執行緒
            Thread_LU_Update = new Thread(() =>
            {
                #region Data Recovery

                // ★還原資治元件更新資訊
                string RegisterPath = Path.GetPathRoot(DataCenter.PlatformInfo.Path_Root);
                RegisterPath += @"PELRAVEL\PELRAVEL Center\Support\";

                string InstallData = CS_CommonAPI.C_File.GetFileContent(RegisterPath + @"InstallData.dat");

                // ★檢查資料合法性
                if (String.IsNullOrWhiteSpace(InstallData))
                {
                    // → ★ID_2 = Error - 更新資訊錯誤.
                    DataCenter.NewEventStatus.ID_1 = 901;
                    DataCenter.NewEventStatus.ID_2 = 7001;
                }
                else
                {
                    // → ★ID_2 = 資冶元件讀回資料.
                    DataCenter.NewEventStatus.ID_1 = 901;
                    DataCenter.NewEventStatus.ID_2 = 1002;

                    List<CS_CommonAPI.InstallData> List_InstallData = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<CS_CommonAPI.InstallData>>(InstallData);

                    // ★還原資料檢查
                    if (List_InstallData == null)
                    {
                        DataCenter.NewEventStatus.ID_1 = 901;
                        DataCenter.NewEventStatus.ID_2 = 7002;
                    }
                    else
                    {
                        DataCenter.NewEventStatus.ID_1 = 901;
                        DataCenter.NewEventStatus.ID_2 = 1003;

                        // ★移除已處理過的資訊.
                        List_InstallData.RemoveAll(x => x.IsProcessed != 0);

                        // ★檢查還原資料是否有未處理項目
                        if (List_InstallData.Count > 0)
                        {
                            // ★變數準備.
                            string strTemp = "";
                            string strLog = "";

                            // ★顯示訊息 - Preparing install data :
                            strLog = $"Preparing install data :";
                            CS_CommonAPI.C_Log.Print(strLog);

                            // ★顯示訊息 - 準備安裝項目
                            foreach (CS_CommonAPI.InstallData Item in List_InstallData)
                            {
                                strLog = $"  {Item.DisplayStr}";

                                CS_CommonAPI.C_Log.Print(strLog);
                            }

                            #region Execute update program

                            DataCenter.NewEventStatus.ID_1 = 901;
                            DataCenter.NewEventStatus.ID_2 = 1004;

                            // Items are handled strictly in list order, and the list is saved
                            // after every item, including skipped and failed ones.
                            foreach (CS_CommonAPI.InstallData Item in List_InstallData)
                            {
                                #region Check if item is processed or not
                                // After the RemoveAll above, every item here is at 0, so this
                                // check passes all of them.
                                if (Item.IsProcessed != 0 && Item.IsProcessed != 11)
                                {
                                    continue;
                                }
                                #endregion

                                DataCenter.NewEventStatus.ID_1 = 901;
                                DataCenter.NewEventStatus.ID_2 = 1004;
                                DataCenter.NewEventStatus.Content[0][0] = Item.DisplayStr;
                                DataCenter.NewEventStatus.Content[0][1] = "0003";
                                DataCenter.NewEventStatus.Content[0][2] = "0";
                                DataCenter.NewEventStatus.Content[0][3] = "0";

                                // Install processing
                                if (Item.iType == 53)
                                {
                                    // Item 53 is only marked done and saved; nothing is downloaded
                                    // or executed for it.
                                    Item.IsProcessed = 1;

                                    #region Data save (needs update, preferably static and saved as one time after an item is processed/skipped)

                                    strTemp = CS_CommonAPI.EX_JSON.JSONSerializer(List_InstallData);
                                    CS_CommonAPI.C_File.WriteStrToFile(RegisterPath, "InstallData.dat", CS_CommonAPI.C_Encrypt.EncryptBase64(strTemp, DataCenter.CryptoKey));

                                    #endregion
                                }
                                else
                                {
                                    string ExecutePath = null;
                                    string ExecuteArguments = null;
                                    // Only the download branch sets this flag, so the finally
                                    // block passes a path to DeleteProtectedInstaller only when it
                                    // points into the per-job cache. That method also declines any
                                    // path that is not inside SecureInstallerRoot.
                                    bool CleanupProtectedInstaller = false;

                                    try
                                    {
                                        CS_CommonAPI.C_Log.Print(string.Format(
                                            "LU SECURITY REQUEST: Display={0}, Component={1}, iType={2}, FileName={3}, WebPath={4}, InstallPath={5}",
                                            Item.DisplayStr,
                                            Item.Component,
                                            Item.iType,
                                            Item.FileName,
                                            Item.WebPath,
                                            Item.InstallPath));

                                        // Throws SecurityException for any iType or Component pair
                                        // other than the two accepted ones. The matching catch
                                        // records 13 and stage 7003.
                                        ValidateInstallRequestMode(Item);

                                        // The path that is executed comes from the resolver, never
                                        // directly from Item.InstallPath, and the arguments are
                                        // rebuilt from a fixed list.
                                        if (Item.iType == InstallTypeTrustedLocalToastServer)
                                        {
                                            // Local branch: no download, no cache, no cleanup. The ToastServer path,
                                            // arguments and signature are revalidated immediately before every launch.
                                            ExecutePath = ResolveTrustedToastServerPath(Item);
                                            ExecuteArguments = ResolveTrustedToastServerArguments(Item.Parameter);
                                            CleanupProtectedInstaller = false;

                                            CS_CommonAPI.C_Log.Print(string.Format(
                                                "Trusted local PELRAVEL tool accepted. Path={0}, Arguments={1}",
                                                ExecutePath,
                                                ExecuteArguments));
                                        }
                                        else if (Item.iType == InstallTypeDownloadedRecommendApp)
                                        {
                                            // Download branch: ignore client-supplied InstallPath, re-download,
                                            // SHA-256 verify, validate signature, launch from protected cache, then delete.
                                            if (!String.IsNullOrWhiteSpace(Item.InstallPath))
                                            {
                                                CS_CommonAPI.C_Log.Print("SECURITY: Client supplied InstallPath ignored for downloaded installer.");
                                            }

                                            // Returns a verified path inside a new job folder, or
                                            // throws after removing that folder. The blank check
                                            // below is a second guard on the returned value.
                                            string DownloadedInstallerPath = DownloadAndValidateInstaller(Item);
                                            ExecutePath = DownloadedInstallerPath;
                                            ExecuteArguments = Item.Parameter ?? "";
                                            CleanupProtectedInstaller = true;

                                            if (String.IsNullOrWhiteSpace(ExecutePath))
                                            {
                                                throw new SecurityException("Installer validation failed.");
                                            }
                                        }
                                        else
                                        {
                                            throw new SecurityException("Unsupported execution mode.");
                                        }

                                        DataCenter.NewEventStatus.ID_1 = 901;
                                        DataCenter.NewEventStatus.ID_2 = 1004;
                                        DataCenter.NewEventStatus.Content[0][0] = Item.DisplayStr;
                                        DataCenter.NewEventStatus.Content[0][1] = "0004";
                                        DataCenter.NewEventStatus.Content[0][3] = "0";

                                        // Exceptions raised inside the task surface from Wait
                                        // wrapped in an AggregateException, which is why that type
                                        // has its own catch below.
                                        Task Task_RecommendApp = Task.Run(() =>
                                        {
                                            EX_Task.ExecuteTask(ExecutePath, ExecuteArguments, true, 0);
                                        });
                                        Task_RecommendApp.Wait();

                                        DataCenter.NewEventStatus.ID_1 = 901;
                                        DataCenter.NewEventStatus.ID_2 = 1004;
                                        DataCenter.NewEventStatus.Content[0][1] = "0005";

                                        // Set to 1 once the launch returns without throwing; this
                                        // code does not look at the launched program's own result.
                                        Item.IsProcessed = 1;
                                    }
                                    catch (SecurityException securityEx)
                                    {
                                        DataCenter.NewEventStatus.ID_1 = 901;
                                        DataCenter.NewEventStatus.ID_2 = 1004;
                                        DataCenter.NewEventStatus.Content[0][1] = "7003";

                                        // All three catches produce the same outcome (13 and stage
                                        // 7003) and differ only in what they write to the log.
                                        Item.IsProcessed = 13;
                                        CS_CommonAPI.C_Log.Print(string.Format(
                                            "LU SECURITY REQUEST REJECTED: Component={0}, iType={1}, FileName={2}, Reason={3}",
                                            Item.Component,
                                            Item.iType,
                                            Item.FileName,
                                            securityEx.Message));
                                    }
                                    catch (AggregateException taskAggExEx)
                                    {
                                        DataCenter.NewEventStatus.ID_1 = 901;
                                        DataCenter.NewEventStatus.ID_2 = 1004;
                                        DataCenter.NewEventStatus.Content[0][1] = "7003";

                                        Item.IsProcessed = 13;
                                        CS_CommonAPI.C_Log.Print("LU Install failed (AggregateException): " + taskAggExEx.Flatten());
                                    }
                                    catch (Exception pExEx)
                                    {
                                        DataCenter.NewEventStatus.ID_1 = 901;
                                        DataCenter.NewEventStatus.ID_2 = 1004;
                                        DataCenter.NewEventStatus.Content[0][1] = "7003";

                                        Item.IsProcessed = 13;
                                        CS_CommonAPI.C_Log.Print("LU Install failed: " + pExEx);
                                    }
                                    finally
                                    {
                                        // Runs after success and after every failure, so the job
                                        // folder of a downloaded installer is removed whether or
                                        // not it was executed.
                                        if (CleanupProtectedInstaller)
                                        {
                                            DeleteProtectedInstaller(ExecutePath);
                                        }
                                    }


                                    #region Data save (needs update, preferably static and saved as one time after an item is processed/skipped)

                                    strTemp = CS_CommonAPI.EX_JSON.JSONSerializer(List_InstallData);
                                    CS_CommonAPI.C_File.WriteStrToFile(RegisterPath, "InstallData.dat", CS_CommonAPI.C_Encrypt.EncryptBase64(strTemp, DataCenter.CryptoKey));

                                    #endregion
                                }
                            }
                            
                            #endregion
                        }
                    }

                    SpinWait.SpinUntil(() => false, 500);
                }

                SpinWait.SpinUntil(() => false, 2000);

                // → Delete installation data
                try
                {
                    // Unlike RunInstall, only the data file is deleted here, not the whole Support
                    // folder.
                    if (File.Exists(RegisterPath + @"InstallData.dat"))
                    {
                        File.Delete(RegisterPath + @"InstallData.dat");
                    }
                }
                catch
                {

                }


                #endregion

                #region Live update completed announcement

                CS_CommonAPI.C_Log.Print("LU Install is done.");

                DataCenter.NewEventStatus.ID_1 = 901;
                DataCenter.NewEventStatus.ID_2 = 1005;

                SpinWait.SpinUntil(() => false, 1000);

                // Clear for repeat action.
                DataCenter.NewEventStatus.ID_1 = 901;
                DataCenter.NewEventStatus.ID_2 = 1006;

                DataCenter.NewEventStatus.ID_1 = 901;
                DataCenter.NewEventStatus.ID_2 = 1007;

                // Cleared last, after the final status IDs, in the same order as RunInstall.
                DataCenter.IsUpdating = false;

                #endregion
            });

            Thread_LU_Update.Start();
        }

        /// <summary>
        /// Only two request shapes pass. InstallTypeDownloadedRecommendApp needs exactly
        /// DownloadedRecommendAppComponent and a blank InstallPath;
        /// InstallTypeTrustedLocalToastServer needs exactly TrustedLocalComponent. Anything else
        /// throws. For example, the download iType with its component in lower case fails, because
        /// the comparison is ordinal.
        /// </summary>
        private static void ValidateInstallRequestMode(CS_CommonAPI.InstallData Item)
        {
            if (Item == null) throw new ArgumentNullException("Item");

            if (Item.iType == InstallTypeDownloadedRecommendApp)
            {
                if (!string.Equals(Item.Component, DownloadedRecommendAppComponent, StringComparison.Ordinal))
                {
                    throw new SecurityException("Invalid Component for downloaded installer.");
                }

                if (!string.IsNullOrWhiteSpace(Item.InstallPath))
                {
                    throw new SecurityException("Downloaded installer request must not contain InstallPath.");
                }
            }
            else if (Item.iType == InstallTypeTrustedLocalToastServer)
            {
                // It must be explicitly marked as a trusted local ToastServer request.
                if (!string.Equals(Item.Component, TrustedLocalComponent, StringComparison.Ordinal))
                {
                    throw new SecurityException("Invalid Component for trusted local tool.");
                }
            }
            else
            {
                throw new SecurityException("Unsupported install request type: " + Item.iType);
            }
        }

        /// <summary>
        /// GetFullPath normalizes the combined path in the same way as the request path in
        /// ResolveTrustedToastServerPath, so the two strings can be compared directly.
        /// </summary>
        private static string GetTrustedToastServerPath()
        {
            return Path.GetFullPath(Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
                "PELRAVEL",
                "PELRAVEL Center",
                "PELRAVEL.ToastServer.exe"));
        }

        /// <summary>
        /// Returns true only when both the iType and the exact Component marker match; a null item
        /// gives false instead of throwing.
        /// </summary>
        private static bool IsTrustedLocalToastServerRequest(CS_CommonAPI.InstallData Item)
        {
            if (Item == null) return false;
            // A Toast/RecommendApp request is only trusted when the dedicated local protocol values are present.
            return Item.iType == InstallTypeTrustedLocalToastServer &&
                   string.Equals(Item.Component, TrustedLocalComponent, StringComparison.Ordinal);
        }

        /// <summary>
        /// The checks run in this order: request type, no WebPath, normalized path equals the
        /// expected one, file exists, file is not a reparse point, Authenticode passes, signer name
        /// matches. The returned value is always ExpectedPath, never the caller's string.
        /// </summary>
        private static string ResolveTrustedToastServerPath(CS_CommonAPI.InstallData Item)
        {
            if (!IsTrustedLocalToastServerRequest(Item))
            {
                throw new SecurityException("Invalid trusted local tool request type.");
            }

            if (!String.IsNullOrWhiteSpace(Item.WebPath))
            {
                throw new SecurityException("Trusted local tool request must not contain WebPath.");
            }

            string ExpectedPath = GetTrustedToastServerPath();

            string NormalizedPath;
            try
            {
                // A null InstallPath becomes "", and GetFullPath("") throws, which becomes the
                // SecurityException below. Segments such as ".." are resolved before the
                // comparison, and a relative path is resolved against the current directory.
                NormalizedPath = Path.GetFullPath(Item.InstallPath ?? string.Empty);
            }
            catch (Exception ex)
            {
                throw new SecurityException("Invalid local executable path.", ex);
            }

            // The comparison ignores case, so "c:\program files (x86)\..." matches the expected
            // path built with different letter case.
            if (!string.Equals(NormalizedPath, ExpectedPath, StringComparison.OrdinalIgnoreCase))
            {
                throw new SecurityException("Local executable path is not allowed.");
            }

            if (!File.Exists(ExpectedPath))
            {
                // This throws FileNotFoundException rather than SecurityException, so ExecuteTask
                // handles it in its general catch: same 13 and 7003 result, different log text.
                throw new FileNotFoundException("PELRAVEL.ToastServer.exe was not found.", ExpectedPath);
            }

            // The attributes are read from the executable file itself just before the signature
            // checks.
            FileAttributes Attributes = File.GetAttributes(ExpectedPath);
            if ((Attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint)
            {
                throw new SecurityException("Reparse-point executable is not allowed.");
            }

            // WinVerifyTrust confirms the embedded signature first; only then is the signer name
            // compared.
            if (!VerifyAuthenticodeSignature(ExpectedPath))
            {
                throw new SecurityException("PELRAVEL.ToastServer.exe Authenticode verification failed.");
            }

            if (!VerifySignedFilePublisher(ExpectedPath, ExpectedPelravelPublisher))
            {
                throw new SecurityException("PELRAVEL.ToastServer.exe publisher verification failed.");
            }

            return ExpectedPath;
        }

        private static string ResolveTrustedToastServerArguments(string Command)
        {
            // The trimmed value must equal one of the two commands exactly, with case kept. For
            // example, " /launch_gc " is accepted, while "/LAUNCH_GC" or any extra argument is
            // rejected. The returned text is the literal from this switch.
            string ClientSuppliedCommand = (Command ?? string.Empty).Trim();

            switch (ClientSuppliedCommand)
            {
                case "/install_gc":
                    return "/install_gc";
                case "/launch_gc":
                    return "/launch_gc";
                default:
                    throw new SecurityException("Unsupported PELRAVEL.ToastServer.exe command.");
            }
        }

        private static bool VerifySignedFilePublisher(string FilePath, string ExpectedPublisher)
        {
            if (String.IsNullOrWhiteSpace(FilePath) || String.IsNullOrWhiteSpace(ExpectedPublisher) || !File.Exists(FilePath))
            {
                return false;
            }

            try
            {
                // CreateFromSignedFile reads the signer certificate from the file's embedded
                // signature and throws for an unsigned file; the catch below turns that into
                // false.
                X509Certificate signer = X509Certificate.CreateFromSignedFile(FilePath);
                using (X509Certificate2 cert2 = new X509Certificate2(signer))
                {
                    string Subject = cert2.Subject ?? string.Empty;
                    string SimpleName = cert2.GetNameInfo(X509NameType.SimpleName, false) ?? string.Empty;

                    // The check passes if the expected text appears anywhere in the full Subject,
                    // or if it equals the certificate's simple name; both comparisons ignore case.
                    return Subject.IndexOf(ExpectedPublisher, StringComparison.OrdinalIgnoreCase) >= 0 ||
                           string.Equals(SimpleName, ExpectedPublisher, StringComparison.OrdinalIgnoreCase);
                }
            }
            catch (Exception ex)
            {
                CS_CommonAPI.C_Log.Print("Publisher verification failed: " + ex.Message);
                return false;
            }
        }

        private string DownloadAndValidateInstaller(CS_CommonAPI.InstallData Item)
        {
            if (Item == null) throw new ArgumentNullException("Item");
            // The type and component are checked again here, so this method rejects a wrong
            // request even when it is called without ValidateInstallRequestMode first.
            if (Item.iType != InstallTypeDownloadedRecommendApp ||
                !string.Equals(Item.Component, DownloadedRecommendAppComponent, StringComparison.Ordinal))
            {
                throw new SecurityException("Invalid downloaded installer request type.");
            }

            Uri downloadUri;
            // Only an absolute URI using the https scheme passes; a relative or blank WebPath is
            // rejected before any folder is created.
            if (String.IsNullOrWhiteSpace(Item.WebPath) || !Uri.TryCreate(Item.WebPath, UriKind.Absolute, out downloadUri))
            {
                throw new SecurityException("Invalid installer URL.");
            }

            if (!string.Equals(downloadUri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
            {
                throw new SecurityException("Installer URL must use HTTPS.");
            }

            // GetFileName drops any directory part, so "..\x\setup.exe" becomes "setup.exe" and
            // the file always lands directly in the job folder. The second comparison rejects
            // null, empty results and names ending in a separator, such as "dir\".
            string safeFileName = Path.GetFileName(Item.FileName);
            if (String.IsNullOrWhiteSpace(safeFileName) || !String.Equals(safeFileName, Path.GetFileName(safeFileName), StringComparison.Ordinal))
            {
                throw new SecurityException("Invalid installer file name.");
            }

            // The extension check ignores case, so "SETUP.EXE" passes; only the two listed
            // extensions are accepted.
            string extension = Path.GetExtension(safeFileName);
            if (!String.Equals(extension, ".exe", StringComparison.OrdinalIgnoreCase) && 
                !String.Equals(extension, ".pelravel", StringComparison.OrdinalIgnoreCase))
            {
                throw new SecurityException("Unsupported installer type: " + extension);
            }

            // After normalization, the expected hash must be exactly 64 characters. Non-hex text
            // of that length passes here but can never equal the computed hash later.
            string expectedSha256 = NormalizeSha256(Item.CRC);
            if (expectedSha256.Length != 64)
            {
                throw new SecurityException("Installer SHA-256 is missing or invalid.");
            }

            // Job-specific protected directory, deleted after execution or on failure.
            string jobDirectory = Path.Combine(SecureInstallerRoot, Guid.NewGuid().ToString("N"));
            // The job folder name is a new GUID in "N" format (32 hex digits, no dashes), so
            // concurrent jobs never share a folder. CreateDirectory also creates any missing part
            // of SecureInstallerRoot.
            Directory.CreateDirectory(jobDirectory);
            // The root ACL is replaced first, then the job folder's own ACL, so both end up with
            // the same explicit, non-inherited entries.
            SetProtectedDirectoryAcl(SecureInstallerRoot);
            SetProtectedDirectoryAcl(jobDirectory);

            string protectedInstallerPath = Path.Combine(jobDirectory, safeFileName);

            try
            {
                DataCenter.NewEventStatus.ID_1 = 901;
                DataCenter.NewEventStatus.ID_2 = 1004;
                DataCenter.NewEventStatus.Content[0][0] = Item.DisplayStr;
                DataCenter.NewEventStatus.Content[0][1] = "0001";
                DataCenter.NewEventStatus.Content[0][2] = "0";

                CS_CommonAPI.C_Log.Print(string.Format("Secure download started: {0}", downloadUri));

                bool downloaded = false;
                // Each attempt first deletes a partial file left by the previous attempt, then
                // downloads afresh into the same path.
                for (int attempt = 1; attempt <= MaximumInstallerDownloadAttempts; attempt++)
                {
                    try
                    {
                        if (File.Exists(protectedInstallerPath))
                        {
                            File.Delete(protectedInstallerPath);
                        }

                        using (WebClient httpDownloader = new WebClient())
                        {
                            // The progress handler swallows its own exceptions, so a problem while
                            // updating the status fields cannot abort the download.
                            httpDownloader.DownloadProgressChanged += (sender, e) =>
                            {
                                try
                                {
                                    DataCenter.NewEventStatus.ID_1 = 901;
                                    DataCenter.NewEventStatus.ID_2 = 1004;
                                    DataCenter.NewEventStatus.Content[0][0] = Item.DisplayStr;
                                    DataCenter.NewEventStatus.Content[0][1] = "0001";
                                    DataCenter.NewEventStatus.Content[0][2] = e.ProgressPercentage.ToString();
                                }
                                catch
                                {
                                }
                            };
                            // GetResult blocks this thread until the download finishes and
                            // rethrows the original exception rather than an AggregateException,
                            // and the catch below logs that exception and moves to the next
                            // attempt.
                            httpDownloader.DownloadFileTaskAsync(downloadUri, protectedInstallerPath).GetAwaiter().GetResult();
                        }

                        downloaded = true;
                        CS_CommonAPI.C_Log.Print(string.Format("Secure download completed: {0}", protectedInstallerPath));
                        break;
                    }
                    catch (Exception ex)
                    {
                        CS_CommonAPI.C_Log.Print(string.Format(
                            "Secure download failed, attempt {0}/{1}: {2}",
                            attempt,
                            MaximumInstallerDownloadAttempts,
                            ex.Message));

                        if (attempt < MaximumInstallerDownloadAttempts)
                        {
                            Thread.Sleep(InstallerDownloadRetryDelayMilliseconds);
                        }
                    }
                }

                // Both the success flag and the file's existence are required before hashing.
                if (!downloaded || !File.Exists(protectedInstallerPath))
                {
                    throw new SecurityException("Secure installer download failed.");
                }

                DataCenter.NewEventStatus.ID_1 = 901;
                DataCenter.NewEventStatus.ID_2 = 1004;
                DataCenter.NewEventStatus.Content[0][1] = "0002";
                DataCenter.NewEventStatus.Content[0][2] = "100";

                // The hash is taken from the file in the job folder, and that same file is what
                // the caller executes, after the signature check below.
                string actualSha256 = ComputeSha256(protectedInstallerPath);
                if (!String.Equals(actualSha256, expectedSha256, StringComparison.OrdinalIgnoreCase))
                {
                    CS_CommonAPI.C_Log.Print(string.Format(
                        "Installer SHA-256 mismatch. Expected={0}, Actual={1}",
                        expectedSha256,
                        actualSha256));
                    throw new SecurityException("Installer SHA-256 verification failed.");
                }

                // A file that matches the hash but has no valid Authenticode signature is still
                // rejected, and its job folder is deleted by the catch below.
                if (!VerifyAuthenticodeSignature(protectedInstallerPath))
                {
                    CS_CommonAPI.C_Log.Print("Installer Authenticode verification failed: " + protectedInstallerPath);
                    throw new SecurityException("Installer signature verification failed.");
                }

                CS_CommonAPI.C_Log.Print("Secure installer verified: " + protectedInstallerPath);
                return protectedInstallerPath;
            }
            catch
            {
                // Every failure after the job folder exists, including SecurityException, removes
                // the folder before the original exception is rethrown unchanged.
                DeleteProtectedInstaller(protectedInstallerPath);
                throw;
            }
        }

        /// <summary>
        /// Strips dashes and spaces and converts to upper case, for example "ab-cd ef" becomes
        /// "ABCDEF". A null or blank value gives an empty string, which fails the 64-character
        /// check.
        /// </summary>
        private static string NormalizeSha256(string Value)
        {
            if (String.IsNullOrWhiteSpace(Value)) return string.Empty;
            return Value.Replace("-", string.Empty).Replace(" ", string.Empty).Trim().ToUpperInvariant();
        }

        /// <summary>
        /// Reads the file with shared read access, so other readers are not blocked while the hash
        /// is computed.
        /// </summary>
        private static string ComputeSha256(string FilePath)
        {
            using (SHA256 sha256 = SHA256.Create())
            using (FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                byte[] hash = sha256.ComputeHash(fs);
                // BitConverter produces "AB-CD-…" text; removing the dashes leaves 64 upper-case
                // hex characters for the 32-byte hash, the same form that NormalizeSha256
                // produces.
                return BitConverter.ToString(hash).Replace("-", string.Empty).ToUpperInvariant();
            }
        }

        /// <summary>
        /// Deletes the installer's whole parent folder, not only the file, and only when that
        /// folder lies strictly inside SecureInstallerRoot. It retries up to 15 times, one second
        /// apart, because a just-launched installer may still hold its file open.
        /// </summary>
        private static void DeleteProtectedInstaller(string filePath)
        {
            if (String.IsNullOrWhiteSpace(filePath)) return;

            string directoryPath;
            try
            {
                // A path with no directory part, such as a bare drive root, gives a null
                // directory, and that is logged and left alone.
                directoryPath = Path.GetDirectoryName(Path.GetFullPath(filePath));
                if (String.IsNullOrWhiteSpace(directoryPath) ||
                    !IsChildOfSecureInstallerRoot(directoryPath))
                {
                    CS_CommonAPI.C_Log.Print("SECURITY: Refused to delete path outside cache: " + filePath);
                    return;
                }
            }
            catch (Exception ex)
            {
                CS_CommonAPI.C_Log.Print("Invalid protected installer path: " + ex.Message);
                return;
            }

            // With 15 attempts and no sleep after the last one, a folder that stays locked is
            // retried for about 14 seconds before giving up.
            const int DeleteRetryCount = 15;
            const int DeleteRetryDelayMilliseconds = 1000;

            for (int attempt = 1; attempt <= DeleteRetryCount; attempt++)
            {
                try
                {
                    // Read-only files are cleared first, because a recursive Directory.Delete
                    // fails on them.
                    if (Directory.Exists(directoryPath))
                    {
                        // Clear read-only attributes before cleanup.
                        ClearReadOnlyAttributes(directoryPath);
                        Directory.Delete(directoryPath, true);
                    }

                    // This check also counts a folder that was already gone as success, so a
                    // second cleanup of the same path returns at once.
                    if (!Directory.Exists(directoryPath))
                    {
                        CS_CommonAPI.C_Log.Print(string.Format(
                            "Installer job cache deleted: {0}",
                            directoryPath));
                        // The root is removed only when empty, so other job folders in use are not
                        // touched.
                        DeleteCacheRootIfEmpty();
                        return;
                    }
                }
                catch (IOException ioEx)
                {
                    CS_CommonAPI.C_Log.Print(string.Format(
                        "Cache is still in use, retry {0}/{1}: {2}",
                        attempt,
                        DeleteRetryCount,
                        ioEx.Message));
                }
                catch (UnauthorizedAccessException uaEx)
                {
                    CS_CommonAPI.C_Log.Print(string.Format(
                        "Cache access denied, retry {0}/{1}: {2}",
                        attempt,
                        DeleteRetryCount,
                        uaEx.Message));
                }
                catch (Exception ex)
                {
                    CS_CommonAPI.C_Log.Print(string.Format(
                        "Cache deletion failed, retry {0}/{1}: {2}",
                        attempt,
                        DeleteRetryCount,
                        ex.Message));
                }

                if (attempt < DeleteRetryCount)
                {
                    Thread.Sleep(DeleteRetryDelayMilliseconds);
                }
            }

            CS_CommonAPI.C_Log.Print(string.Format(
                "Installer job cache could not be deleted: {0}",
                directoryPath));
        }

        /// <summary>
        /// Removes SecureInstallerRoot only when it has no entries; every failure is logged and
        /// swallowed.
        /// </summary>
        private static void DeleteCacheRootIfEmpty()
        {
            try
            {
                string rootPath = Path.GetFullPath(SecureInstallerRoot)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                if (!Directory.Exists(rootPath)) return;

                // Never force-delete the whole Cache directory. Another valid job may still be running.
                if (Directory.EnumerateFileSystemEntries(rootPath).Any())
                {
                    CS_CommonAPI.C_Log.Print("Cache root is not empty; keeping directory: " + rootPath);
                    return;
                }

                // Non-recursive delete: if an entry appears between the emptiness check and this
                // call, the delete throws IOException, which the catch below only logs.
                Directory.Delete(rootPath, false);
                CS_CommonAPI.C_Log.Print("Empty Cache directory deleted: " + rootPath);
            }
            catch (IOException ioEx)
            {
                CS_CommonAPI.C_Log.Print("Cache root is in use; keeping directory: " + ioEx.Message);
            }
            catch (UnauthorizedAccessException uaEx)
            {
                CS_CommonAPI.C_Log.Print("Cache root access denied: " + uaEx.Message);
            }
            catch (Exception ex)
            {
                CS_CommonAPI.C_Log.Print("Delete Cache root failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Sets every file under the folder, at any depth, to Normal so the recursive delete can
        /// remove it. A file that cannot be changed is skipped without stopping the loop.
        /// </summary>
        private static void ClearReadOnlyAttributes(string directoryPath)
        {
            if (String.IsNullOrWhiteSpace(directoryPath) || !Directory.Exists(directoryPath)) return;

            foreach (string path in Directory.GetFiles(directoryPath, "*", SearchOption.AllDirectories))
            {
                try
                {
                    File.SetAttributes(path, FileAttributes.Normal);
                }
                catch
                {
                }
            }
        }
        private static bool IsChildOfSecureInstallerRoot(string DirectoryPath)
        {
            string root = Path.GetFullPath(SecureInstallerRoot).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string target = Path.GetFullPath(DirectoryPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            // Trailing separators are trimmed and one separator is added back before the prefix
            // test. With root "…\Cache", the path "…\Cache\abc" matches, while "…\Cache2\abc" and
            // "…\Cache" itself do not.
            return target.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Builds a new ACL instead of editing the existing one, then replaces the folder's access
        /// control with it. Only the listed accounts get entries, and those entries pass down to
        /// subfolders and files.
        /// </summary>
        private static void SetProtectedDirectoryAcl(string DirectoryPath)
        {
            if (!Directory.Exists(DirectoryPath))
            {
                Directory.CreateDirectory(DirectoryPath);
            }

            DirectorySecurity security = new DirectorySecurity();
            // Turns off inheritance from the parent and discards the inherited entries, so only
            // the explicit rules added below remain.
            security.SetAccessRuleProtection(true, false);

            FileSystemRights FullControlRights = FileSystemRights.FullControl;
            // ContainerInherit and ObjectInherit with PropagationFlags.None apply each rule to
            // this folder, its subfolders and its files.
            InheritanceFlags Inheritance = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
            PropagationFlags Propagation = PropagationFlags.None;

            security.AddAccessRule(new FileSystemAccessRule(
                new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null),
                FullControlRights,
                Inheritance,
                Propagation,
                AccessControlType.Allow));

            security.AddAccessRule(new FileSystemAccessRule(
                new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null),
                FullControlRights,
                Inheritance,
                Propagation,
                AccessControlType.Allow));

            // The account the process runs as is added too, so the process can still write and
            // delete in the folder once the ACL is set.
            SecurityIdentifier CurrentUserSid = WindowsIdentity.GetCurrent().User;
            if (CurrentUserSid != null)
            {
                security.AddAccessRule(new FileSystemAccessRule(
                    CurrentUserSid,
                    FullControlRights,
                    Inheritance,
                    Propagation,
                    AccessControlType.Allow));
            }

            // Replaces the access rules on the folder; an exception here propagates to
            // DownloadAndValidateInstaller, where no job folder cleanup is armed yet.
            Directory.SetAccessControl(DirectoryPath, security);
        }
        /// <summary>
        /// Returns true only when WinVerifyTrust returns 0 for the file. The check runs without UI
        /// and without revocation checks; the unmanaged file info and policy GUID are freed in the
        /// finally block.
        /// </summary>
        private static bool VerifyAuthenticodeSignature(string FilePath)
        {
            if (string.IsNullOrWhiteSpace(FilePath) || !File.Exists(FilePath))
                return false;

            // The policy GUID of the generic Authenticode verification action named by this
            // constant.
            Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 = new Guid("00AAC56B-CD44-11D0-8CC2-00C04FC295EE");
            IntPtr pGuidPtr = IntPtr.Zero;
            IntPtr pFileInfo = IntPtr.Zero;

            try
            {
                // Prepare file info
                WINTRUST_FILE_INFO fileInfo = new WINTRUST_FILE_INFO
                {
                    cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)),
                    pcwszFilePath = FilePath,
                    hFile = IntPtr.Zero,
                    pgKnownSubject = IntPtr.Zero
                };

                // WinVerifyTrust takes a pointer to the file info, so the structure is copied into
                // unmanaged memory that lives until the finally block.
                pFileInfo = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)));
                // fDeleteOld is false because the block was just allocated and holds no earlier
                // structure.
                Marshal.StructureToPtr(fileInfo, pFileInfo, false);

                // Prepare Win Trust Data
                WINTRUST_DATA wtd = new WINTRUST_DATA
                {
                    cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA)),
                    dwUIChoice = WTD_UI_NONE,
                    fdwRevocationChecks = WTD_REVOKE_NONE,
                    dwUnionChoice = WTD_CHOICE_FILE,
                    pFile = pFileInfo,
                    dwStateAction = WTD_STATEACTION_IGNORE,
                    hWVTStateData = IntPtr.Zero,
                    pwszURLReference = IntPtr.Zero,
                    dwProvFlags = 0,
                    dwUIContext = 0,
                    pSignatureSettings = IntPtr.Zero
                };

                // Marshal policy GUID
                pGuidPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid)));
                // The action ID is passed by pointer, so the GUID is copied into its own unmanaged
                // block.
                Marshal.StructureToPtr(WINTRUST_ACTION_GENERIC_VERIFY_V2, pGuidPtr, false);

                // Call WinVerifyTrust API
                uint result = WinVerifyTrust(IntPtr.Zero, pGuidPtr, ref wtd);

                // Any nonzero result, including an unsigned file or a failed chain, makes this
                // false.
                return result == 0; // 0 = success
            }
            catch (Exception ex)
            {
                CS_CommonAPI.C_Log.Print("WinVerifyTrust error: " + ex.Message);
                return false;
            }
            finally
            {
                // Each pointer is freed only if it was allocated, so an exception before
                // allocation does not free a zero pointer.
                if (pFileInfo != IntPtr.Zero)
                    Marshal.FreeHGlobal(pFileInfo);
                if (pGuidPtr != IntPtr.Zero)
                    Marshal.FreeHGlobal(pGuidPtr);
            }
        }

        #endregion

        #region WinVerifyTrust structure 
        /// <summary>
        /// The native function returns a LONG, read here as uint, so only 0 is treated as success.
        /// </summary>
        [DllImport("wintrust.dll", CharSet = CharSet.Unicode)]
        private static extern uint WinVerifyTrust(IntPtr hWnd, IntPtr pgActionID, ref WINTRUST_DATA pWVTData);

        /// <summary>
        /// Field order and sequential layout must match the native WINTRUST_FILE_INFO, because
        /// cbStruct tells the native side how much of the structure to read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_FILE_INFO
        {
            public uint cbStruct;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        /// <summary>
        /// Field order must match the native WINTRUST_DATA. The two callback fields left unset stay
        /// zero, and cbStruct gives the size of this managed layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_DATA
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public IntPtr pFile;
            public uint dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
            public IntPtr pSignatureSettings;
        }

        // Constants
        private const uint WTD_UI_NONE = 2;
        /// <summary>
        /// Values of the named wintrust.h constants used to fill WINTRUST_DATA above: no UI, no
        /// revocation check, file choice, and no state handle to close afterwards.
        /// </summary>
        private const uint WTD_REVOKE_NONE = 0;
        private const uint WTD_CHOICE_FILE = 1;
        private const uint WTD_STATEACTION_IGNORE = 0;
        #endregion
    }
}
