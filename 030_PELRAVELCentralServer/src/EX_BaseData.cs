/*
 * Keeps two JSON data sets in step with the web server: a base definition file and a package data
 * file. Each is downloaded fresh and kept only if it deserialises; otherwise the code falls back
 * to the local copy and then to a backup copy. Base definitions end up in _DefineData, and package
 * data ends up in the shared DataCenter.PlatformInfo.PackageData. SyncPackageData must run before
 * DownloadUpdateDat and DownloadDependZip, because both do nothing unless it set
 * IsDownloaded_PackageData, and both build their URLs from the WebSiteTargetUrl it stored. Those
 * two methods then fetch the files and zip archives listed in the package data, check each against
 * its SHA-256 value, and use two static helpers to limit where files may be written.
 */
using System;
using System.Management;
using System.Threading;
using System.ServiceProcess;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;
using CS_CommonAPI;
using Newtonsoft.Json;
using NB_Support;
using API_Support;

namespace PELRAVEL.CentralServer
{
    /// <summary>
    /// Holds state that persists between calls: three file paths per data set, fixed in the
    /// constructor, plus the download flag and base URL that SyncPackageData sets for the two later
    /// download methods.
    /// </summary>
    class EX_BaseData
    {
        /// <summary>
        /// Set by SyncPackageData from EX_ModeTool.RefreshWebUrl; every URL in DownloadUpdateDat
        /// and DownloadDependZip starts with this value.
        /// </summary>
        private string WebSiteTargetUrl = "";
        /// <summary>
        /// Parsed base definitions, readable by other classes. Null after SyncBaseData when none of
        /// the web, local or backup sources parsed.
        /// </summary>
        internal Define_BaseData _DefineData = null;

        /// <summary>
        /// Each data set uses three files: the _Web file is the fresh download, the plain file is
        /// the accepted copy, and the .bak file is used when the accepted copy will not parse.
        /// </summary>
        private string Path_WebDefineBase = "";
        private string Path_DefineBase = "";
        private string Path_DefineBaseBak = "";

        private string Path_WebPackageData = "";
        private string Path_PackageData = "";
        private string Path_PackageDataBak = "";

        /// <summary>
        /// Assigned only when a URL is available in SyncPackageData, so a later call with no URL
        /// keeps the value from the earlier call.
        /// </summary>
        private bool IsDownloaded_PackageData = false;

        internal EX_BaseData()
        {
            // Paths are built by plain concatenation, so Path_Data must end with a separator: a
            // Path_Data of "D:\Data\" gives "D:\Data\DefineBaseV1.dat".
            Path_WebDefineBase = DataCenter.PlatformInfo.Path_Data + "DefineBaseV1_Web.dat";
            Path_DefineBase = DataCenter.PlatformInfo.Path_Data + "DefineBaseV1.dat";
            Path_DefineBaseBak = DataCenter.PlatformInfo.Path_Data + "DefineBaseV1.bak";

            Path_WebPackageData = DataCenter.PlatformInfo.Path_Data + "PackageDataV2_Web.dat";
            Path_PackageData = DataCenter.PlatformInfo.Path_Data + "PackageDataV2.dat";
            Path_PackageDataBak = DataCenter.PlatformInfo.Path_Data + "PackageDataV2.bak";
        }

        /// <summary>
        /// Tries three sources in order (download, local file, backup) and stops at the first one
        /// that deserialises. It returns false when all three fail without an exception. An
        /// exception reaching the outer catch is logged and recorded in NewEventStatus, and the
        /// method then continues to return true.
        /// </summary>
        internal bool SyncBaseData()
        {
            C_Log.Print("Sync base data.");
            bool _PackageDataIntegrity_DefineData = false;
            string Content = "";
            try
            {
                // The download is tried only when the link check passes; otherwise the flag stays
                // false and the else branch below clears _DefineData.
                if (EX_Network.DetectLinkStatus())
                {
                    // This URL is built from WebSiteBaseUrl, not from WebSiteTargetUrl. The file
                    // is saved under the name that Path_WebDefineBase points to.
                    _PackageDataIntegrity_DefineData = C_Web.Download($"{DataCenter.PlatformInfo.WebSiteBaseUrl}/DefineData/DefineBaseV1.dat", DataCenter.PlatformInfo.Path_Data, "DefineBaseV1_Web.dat");
                }

                // 有下載新的Define檔
                if (_PackageDataIntegrity_DefineData)
                {
                    Content = C_File.GetFileContent(Path_WebDefineBase); // 下載的Define檔
                    if (!string.IsNullOrWhiteSpace(Content))
                    {
                        // The null checks here treat a null result from JSONDeSerializer as a
                        // parse failure, and that sends control on to the local-file stage.
                        _DefineData = EX_JSON.JSONDeSerializer<Define_BaseData>(Content);
                        // 如果下載的Define檔可解析，將下載的Define檔複製
                        if (_DefineData == null)
                        {
                            C_Log.Print("Failed to parse online base data.");
                        }
                        else
                        {
                            try
                            {
                                // The accepted file is backed up before it is replaced, so the
                                // .bak file holds the previous accepted version rather than the
                                // new one. The Delete has to come before the Move because
                                // File.Move fails when the destination already exists.
                                if (File.Exists(Path_DefineBase))
                                    File.Copy(Path_DefineBase, Path_DefineBaseBak, true);

                                File.Delete(Path_DefineBase);
                                File.Move(Path_WebDefineBase, Path_DefineBase);
                            }
                            catch (Exception _e)
                            {
                                // This failure is only logged. _DefineData already holds the
                                // parsed download, so the method still succeeds, though the _Web
                                // file may stay on disk.
                                C_Log.Print($"Sync Web DefineData : {_e.Message}");
                            }
                        }
                    }
                }
                else// 下載失敗，Web Define清空
                {
                    // Clears any value from an earlier call, so a failed download always leads to
                    // the local file being read again rather than reusing data held in memory.
                    _DefineData = null;
                }

                // 開始解析下載且複製完的Define檔
                if (_DefineData == null)
                {
                    // Reached when the download failed, returned empty content or did not parse.
                    Content = C_File.GetFileContent(Path_DefineBase);
                    if (!string.IsNullOrWhiteSpace(Content))
                    {
                        _DefineData = EX_JSON.JSONDeSerializer<Define_BaseData>(Content);
                        if (_DefineData == null)
                        {
                            C_Log.Print("Failed to parse local base data.");
                        }
                    }
                }

                // Define檔解析失敗，開啟備份來源復原
                if (_DefineData == null)
                {
                    // As a last resort, the backup overwrites the main file before it is read, so
                    // a main file that failed to parse is replaced. When no backup exists, the
                    // same unparseable main file is read once more.
                    try
                    {
                        if (File.Exists(Path_DefineBaseBak))
                        {
                            File.Copy(Path_DefineBaseBak, Path_DefineBase, true);
                        }

                        if (File.Exists(Path_DefineBase))
                        {
                            Content = C_File.GetFileContent(Path_DefineBase);
                            if (!string.IsNullOrWhiteSpace(Content))
                            {
                                _DefineData = EX_JSON.JSONDeSerializer<Define_BaseData>(Content);
                                if (_DefineData == null)
                                {
                                    C_Log.Print("Failed to parse local base data (backup).");
                                    // Each failure branch in this class writes 9001 to ID_1 and
                                    // its own ID_2 value, so the branch that failed can be told
                                    // apart from the event status.
                                    DataCenter.NewEventStatus.ID_1 = 9001;
                                    DataCenter.NewEventStatus.ID_2 = 3;
                                    DataCenter.NewEventStatus.Content = new string[][]
                                    {
                                        new string[1] { "Failed to parse online base data (backup)." },
                                        new string[1]
                                    };
                                }
                            }
                        }
                    }
                    catch (Exception _e)
                    {
                        C_Log.Print("Failed to restore local base data.");
                        C_Log.Print(_e.Message);
                        DataCenter.NewEventStatus.ID_1 = 9001;
                        DataCenter.NewEventStatus.ID_2 = 2;
                        DataCenter.NewEventStatus.Content = new string[][]
                        {
                            new string[1] { "Failed to restore online base data." },
                            new string[1]
                        };
                    }
                }

                // This is the only path that returns false; it runs when all three sources gave
                // null without throwing.
                if (_DefineData == null)
                {
                    C_Log.Print("Failed to parse base data (Unknown).");
                    return false;
                }
            }
            catch (Exception _e)
            {
                // An exception anywhere above lands here. After logging and setting the event
                // status, control continues to the final return true.
                C_Log.Print("Failed to parse online data (Unknown).");
                C_Log.Print(_e.Message);
                DataCenter.NewEventStatus.ID_1 = 9001;
                DataCenter.NewEventStatus.ID_2 = 1;
                DataCenter.NewEventStatus.Content = new string[][]
                {
                    new string[1] { "Failed to parse local package data (Unknown)." },
                    new string[1]
                };
            }
            return true;
        }

        /// <summary>
        /// Uses the same three-stage fallback as SyncBaseData, but stores the result in the shared
        /// DataCenter.PlatformInfo.PackageData. The backup order is reversed: the new file is moved
        /// into place and then copied to .bak, so the backup matches the latest accepted download.
        /// PackageData is not cleared at the start, so a value already present when the download
        /// fails or is skipped is kept, and the local and backup stages are skipped.
        /// </summary>
        internal bool SyncPackageData()
        {
            C_Log.Print("Sync package data.");

            //老舊Data刪除
            try
            {
                // Each delete has its own try, so a locked file does not stop the others.
                // File.Delete does nothing when the file is absent.
                File.Delete($"{DataCenter.PlatformInfo.Path_Data}SupportDataV1_Web.dat");
            }
            catch
            {
                // ignored
            }
            try
            {
                File.Delete($"{DataCenter.PlatformInfo.Path_Data}SupportDataV1.dat");
            }
            catch
            {
                // ignored
            }
            try
            {
                File.Delete($"{DataCenter.PlatformInfo.Path_Data}SupportDataV1.bak");
            }
            catch
            {
                // ignored
            }
            try
            {
                File.Delete($"{DataCenter.PlatformInfo.Path_Data}SupportDataV2_Web.dat");
            }
            catch
            {
                // ignored
            }
            try
            {
                File.Delete($"{DataCenter.PlatformInfo.Path_Data}SupportDataV2.dat");
            }
            catch
            {
                // ignored
            }
            try
            {
                File.Delete($"{DataCenter.PlatformInfo.Path_Data}SupportDataV2.bak");
            }
            catch
            {
                // ignored
            }


            try
            {
                string Content = "";

                // An empty result is treated as having no network. The download is then skipped,
                // and IsDownloaded_PackageData keeps whatever value it had.
                WebSiteTargetUrl = EX_ModeTool.RefreshWebUrl();
                if (string.IsNullOrWhiteSpace(WebSiteTargetUrl))
                {
                    C_Log.Print("No network available [Download Package Data].");
                }
                else
                {
                    // NB_StandAlone platforms fetch "{url}/PackageDataV2_NB.dat" and all others
                    // fetch "{url}/PackageDataV2.dat". Both are saved as the same _Web file.
                    IsDownloaded_PackageData = C_Web.Download(DataCenter.PlatformInfo.PlatformType == Enum_Platform.NB_StandAlone ? $"{WebSiteTargetUrl}/PackageDataV2_NB.dat" : $"{WebSiteTargetUrl}/PackageDataV2.dat", DataCenter.PlatformInfo.Path_Data, "PackageDataV2_Web.dat");
                }

                //有下載新的Package檔
                if (IsDownloaded_PackageData)
                {
                    Content = C_File.GetFileContent(Path_WebPackageData); // 下載的Package檔
                    if (!string.IsNullOrWhiteSpace(Content))
                    {
                        DataCenter.PlatformInfo.PackageData = EX_JSON.JSONDeSerializer<PackageDataV1>(Content);
                        // 如果下載的Package檔可解析，將下載的Package檔複製
                        if (DataCenter.PlatformInfo.PackageData == null)
                        {
                            C_Log.Print("Failed to parse online package data.");
                        }
                        else
                        {
                            try
                            {
                                // The old file is deleted first so the Move can succeed. The
                                // backup is then refreshed from the newly accepted file.
                                File.Delete($"{Path_PackageData}");
                                File.Move(Path_WebPackageData, Path_PackageData);
                                File.Copy(Path_PackageData, Path_PackageDataBak, true);
                            }
                            catch (Exception _e)
                            {
                                // The failure is only logged; PackageData still holds the parsed
                                // download, so the method returns true.
                                C_Log.Print($"Sync Package Data : {_e.Message}");
                            }
                        }
                    }
                }

                // 開始解析下載且複製完的Package檔
                if (DataCenter.PlatformInfo.PackageData == null)
                {
                    // Reached only while PackageData is still null: the download was skipped,
                    // failed, was blank or did not parse.
                    Content = C_File.GetFileContent(Path_PackageData);
                    if (!string.IsNullOrWhiteSpace(Content))
                    {
                        DataCenter.PlatformInfo.PackageData = EX_JSON.JSONDeSerializer<PackageDataV1>(Content);
                        if (DataCenter.PlatformInfo.PackageData == null)
                        {
                            C_Log.Print("Failed to parse local package data.");
                        }
                    }
                }

                // PackageData解析失敗，開啟備份來源復原
                if (DataCenter.PlatformInfo.PackageData == null)
                {
                    try
                    {
                        // The backup overwrites the main file before it is read, the same restore
                        // step that SyncBaseData uses.
                        if (File.Exists(Path_PackageDataBak))
                        {
                            File.Copy(Path_PackageDataBak, Path_PackageData, true);
                        }

                        if (File.Exists(Path_PackageData))
                        {
                            Content = C_File.GetFileContent(Path_PackageData);
                            if (!string.IsNullOrWhiteSpace(Content))
                            {
                                DataCenter.PlatformInfo.PackageData = EX_JSON.JSONDeSerializer<PackageDataV1>(Content);
                                if (DataCenter.PlatformInfo.PackageData == null)
                                {
                                    C_Log.Print("Failed to parse local package data (backup).");
                                    DataCenter.NewEventStatus.ID_1 = 9001;
                                    DataCenter.NewEventStatus.ID_2 = 13;
                                    DataCenter.NewEventStatus.Content = new string[][]
                                    {
                                        new string[1] { "Failed to parse local package data (backup)." },
                                        new string[1]
                                    };
                                }
                            }
                        }
                    }
                    catch (Exception _e)
                    {
                        // PackageData is nulled explicitly so that the final check returns false
                        // after a restore failure.
                        DataCenter.PlatformInfo.PackageData = null;
                        C_Log.Print("Failed to restore local package data.");
                        C_Log.Print(_e.Message);
                        DataCenter.NewEventStatus.ID_1 = 9001;
                        DataCenter.NewEventStatus.ID_2 = 12;
                        DataCenter.NewEventStatus.Content = new string[][]
                        {
                            new string[1] { "Failed to restore local package data." },
                            new string[1]
                        };
                    }
                }
            }
            catch (Exception _e)
            {
                // The final null check sits after this catch, so unlike SyncBaseData, an exception
                // here still gives false when no data was parsed.
                C_Log.Print("Failed to parse online package data (Unknown).");
                C_Log.Print(_e.Message);
                DataCenter.NewEventStatus.ID_1 = 9001;
                DataCenter.NewEventStatus.ID_2 = 1;
                DataCenter.NewEventStatus.Content = new string[][]
                {
                    new string[1] { "Failed to parse local package data (Unknown)." },
                    new string[1]
                };
            }

            if (DataCenter.PlatformInfo.PackageData == null)
            {
                C_Log.Print("Failed to parse package data (Unknown).");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Walks List_UpdateDat. For each entry it resolves a local target, skips entries that
        /// resolve outside their base folder, and downloads only when the file is missing or its
        /// hash differs from CRC. Each download gets up to three attempts, and every attempt is
        /// checked against CRC. Nothing happens unless SyncPackageData downloaded new package data.
        /// </summary>
        internal void DownloadUpdateDat()
        {
            C_Log.Print("Download update dat.");
            if (IsDownloaded_PackageData)
            {
                if (DataCenter.PlatformInfo.PackageData != null && DataCenter.PlatformInfo.PackageData.List_UpdateDat != null)
                {
                    bool _PackageDataIntegrity_UpdateDat = false;
                    string _LocalFile_UpdateDat = "";
                    foreach (var _UpdateDat in DataCenter.PlatformInfo.PackageData.List_UpdateDat)
                    {
                        // Reset for each entry. In this first check the flag means "needs
                        // download": true when the file is missing or its hash differs.
                        _PackageDataIntegrity_UpdateDat = false;

                        if (_UpdateDat.DataType == 1)
                        {
                            // DataType 1 targets the shared data folder under Path_ProgramData.
                            // Any other value targets Path_Root + LocalPath + File.
                            _LocalFile_UpdateDat = $"{DataCenter.PlatformInfo.Path_ProgramData}PELRAVEL Center\\Data\\{_UpdateDat.File}";
                        }
                        else
                        {
                            _LocalFile_UpdateDat = $"{DataCenter.PlatformInfo.Path_Root}{_UpdateDat.LocalPath}{_UpdateDat.File}";
                        }

                        string _BaseFolder_UpdateDat = _UpdateDat.DataType == 1
                            ? $"{DataCenter.PlatformInfo.Path_ProgramData}PELRAVEL Center\\Data\\"
                            : DataCenter.PlatformInfo.Path_Root;
                        // Comparing full paths catches ".." segments. For example, with Path_Root
                        // "D:\App\", LocalPath "..\" and File "x.dat", the path resolves to
                        // "D:\x.dat", which does not start with "D:\App\", so the entry is
                        // skipped.
                        if (!IsPathInsideFolder(_BaseFolder_UpdateDat, _LocalFile_UpdateDat))
                        {
                            C_Log.Print($"Check UpdateDat \"{_UpdateDat.File}\" : Path is outside the target folder.");
                            continue;
                        }

                        if (File.Exists(_LocalFile_UpdateDat))
                        {
                            _PackageDataIntegrity_UpdateDat = !C_File.GetSHA256(_LocalFile_UpdateDat).Equals(_UpdateDat.CRC);
                        }
                        else
                        {
                            _PackageDataIntegrity_UpdateDat = true;
                        }

                        if (_PackageDataIntegrity_UpdateDat)
                        {
                            string _DownloadFile_UpdateDat = $"{WebSiteTargetUrl}{_UpdateDat.WebPath}{_UpdateDat.File}";
                            string _DownloadFile_UpdateDatFolder = "";
                            if (_UpdateDat.DataType == 1)
                            {
                                // If the folder cannot be created, the folder is set to null, and
                                // the loop below then falls back to the Path_Root + LocalPath
                                // target even for DataType 1.
                                try
                                {
                                    _DownloadFile_UpdateDatFolder = $"{DataCenter.PlatformInfo.Path_ProgramData}PELRAVEL Center\\Data\\";
                                    if (!(Directory.Exists(_DownloadFile_UpdateDatFolder)))
                                    {
                                        Directory.CreateDirectory(_DownloadFile_UpdateDatFolder);
                                    }
                                }
                                catch
                                {
                                    _DownloadFile_UpdateDatFolder = null;
                                }
                            }

                            // i runs from 1 to 3, giving three attempts; i appears only in the
                            // failure log.
                            for (int i = 1; i < 4; i++)
                            {
                                string _FileHash = "";
                                if (_UpdateDat.DataType == 1 && !string.IsNullOrWhiteSpace(_DownloadFile_UpdateDatFolder))
                                {
                                    _PackageDataIntegrity_UpdateDat = C_Web.Download(_DownloadFile_UpdateDat, _DownloadFile_UpdateDatFolder, _UpdateDat.File);
                                    _FileHash = C_File.GetSHA256($"{_DownloadFile_UpdateDatFolder}{_UpdateDat.File}");
                                }
                                else
                                {
                                    _PackageDataIntegrity_UpdateDat = C_Web.Download(_DownloadFile_UpdateDat, $"{DataCenter.PlatformInfo.Path_Root}{_UpdateDat.LocalPath}", _UpdateDat.File);
                                    _FileHash = C_File.GetSHA256($"{DataCenter.PlatformInfo.Path_Root}{_UpdateDat.LocalPath}{_UpdateDat.File}");
                                }

                                // A successful download is not enough on its own. The file's hash
                                // must also match CRC, ignoring case, or the attempt counts as a
                                // failure and is retried.
                                if (_PackageDataIntegrity_UpdateDat && !string.Equals(_FileHash, _UpdateDat.CRC, StringComparison.OrdinalIgnoreCase))
                                {
                                    _PackageDataIntegrity_UpdateDat = false;
                                }

                                if (_PackageDataIntegrity_UpdateDat)
                                {
                                    C_Log.Print($"Download \"{_UpdateDat.File}\" file successfully [{_FileHash}].");
                                    break;
                                }

                                // After the third failed attempt the loop ends and the next entry
                                // is processed; the failure is only logged.
                                C_Log.Print($"Download \"{_UpdateDat.File}\" file failed ({i.ToString()}).");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each ArrDependZip entry that applies to this platform and whose VerifyDate is newer
        /// than the one stored in the registry, it downloads the zip, checks its SHA-256, extracts
        /// it and then records the date. The registry is written only after extraction succeeds, so
        /// any failure is retried on the next run.
        /// </summary>
        internal void DownloadDependZip()
        {
            if (IsDownloaded_PackageData)
            {
                C_Log.Print("Download depend zip - Start.");
                // The model key combines Model with the first character of PCB_Ver: Model "AB12"
                // with PCB_Ver "3.1" gives "AB12_3". Substring(0, 1) needs a non-empty PCB_Ver.
                if (DataCenter.PlatformInfo.PackageData != null && DataCenter.PlatformInfo.PackageData.ArrDependZip != null)
                {
                    // 型號 + "_" + PCB 版本第一碼
                    string modelPCB = DataCenter.PlatformInfo.Model + "_" + DataCenter.PlatformInfo.PCB_Ver.Substring(0, 1);

                    // Each entry has its own try, so one failing zip is logged and the remaining
                    // entries still run.
                    foreach (var depend in DataCenter.PlatformInfo.PackageData.ArrDependZip)
                    {
                        try
                        {
                            // === 白名單檢查 ===
                            // 如果 ArrPlatformName 為 null，代表全平台適用
                            // 如果有設定，必須包含當下的 MKT、Model 或 Model_PCB 才會執行
                            if (depend.ArrPlatformName == null || 
                                (depend.ArrPlatformName != null && (
                                    depend.ArrPlatformName.Contains(DataCenter.PlatformInfo.MKT) || 
                                    depend.ArrPlatformName.Contains(DataCenter.PlatformInfo.Model) ||
                                    depend.ArrPlatformName.Contains(modelPCB))))
                            {
                                // The stored date is compared with the entry's VerifyDate, and
                                // only a strictly greater remote value leads to a download.
                                long localVerifyDate = C_Registry.GetKeyLongValue("DependZip", depend.ZipName);
                                C_Log.Print($"Check DependZip {depend.ZipName} : {depend.VerifyDate}, {localVerifyDate}");

                                // LocalPath must not be blank and must not contain "windows" in
                                // any letter case, and ZipName must pass IsPlainFileName.
                                // Otherwise the entry is logged and skipped, and the registry date
                                // stays as it was.
                                if (depend.VerifyDate > localVerifyDate)
                                {
                                    if (string.IsNullOrWhiteSpace(depend.LocalPath) || depend.LocalPath.ToLowerInvariant().Contains("windows"))
                                        C_Log.Print($"Check DependZip {depend.LocalPath} : Contains illegal text.");
                                    else if (!IsPlainFileName(depend.ZipName))
                                        C_Log.Print($"Check DependZip {depend.ZipName} : Contains illegal text.");
                                    else
                                    {
                                        // 下載路徑處理
                                        string downloadUrl = WebSiteTargetUrl + depend.WebPath + depend.ZipName + ".zip";
                                        // The download URL is WebSiteTargetUrl + WebPath + ZipName
                                        // + ".zip", so WebPath must supply its own separators.
                                        string downloadFolder = $"{DataCenter.PlatformInfo.Path_ProgramData}PELRAVEL Center\\DependZip\\";
                                        string downloadFile = depend.ZipName + ".zip";
                                        string downloadFullPath = downloadFolder + downloadFile;

                                        if (C_Web.Download(downloadUrl, downloadFolder, downloadFile))
                                        {
                                            string fileHash = C_File.GetSHA256(downloadFullPath);
                                            // The hash comparison ignores case. On a mismatch the
                                            // zip stays in the DependZip folder but is not
                                            // extracted.
                                            if (fileHash.Equals(depend.CRC, StringComparison.OrdinalIgnoreCase))
                                            {
                                                C_Log.Print($"Download {depend.ZipName} file successfully.");
                                                
                                                // 變數替換邏輯
                                                string finalExtractPath = depend.LocalPath;
                                                
                                                // 1. 取代 (Replace)：檢查路徑中是否有變數
                                                // 先檢查 {pf86}
                                                if (finalExtractPath.Contains("{pf86}")) {
                                                    // Only the first placeholder found is replaced, in
                                                    // the order pf86, pf64, pd, and any later one stays
                                                    // literal. GetFolderPath returns no trailing
                                                    // separator, so LocalPath must supply one after the
                                                    // placeholder.
                                                    finalExtractPath = finalExtractPath.Replace("{pf86}", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86));
                                                }
                                                else if (finalExtractPath.Contains("{pf64}")) {
                                                    finalExtractPath = finalExtractPath.Replace("{pf64}", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
                                                }
                                                else if (finalExtractPath.Contains("{pd}")) {
                                                    finalExtractPath = finalExtractPath.Replace("{pd}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                                                }
                                                else {
                                                    // 2. 預設 (Default)：如果沒變數，使用原本的 SystemLetter
                                                    finalExtractPath = $"{DataCenter.PlatformInfo.Path_SystemLetter}{finalExtractPath}";
                                                }

                                                // 檢查舊目錄並刪除
                                                string extractPath = finalExtractPath + depend.ZipName;
                                                // Only the subfolder named after ZipName is removed,
                                                // while extraction targets its parent. Any other
                                                // entry in the zip that already exists makes
                                                // ExtractToDirectory throw, and the catch below logs
                                                // the error.
                                                if (Directory.Exists(extractPath)) Directory.Delete(extractPath, true);
        
                                                Thread.Sleep(50);
                                                System.IO.Compression.ZipFile.ExtractToDirectory(downloadFullPath, finalExtractPath);
                                                // VerifyDate is stored as a QWord only after
                                                // extraction has returned. An exception during
                                                // extraction therefore leaves the old date in place,
                                                // and the next run tries again.
                                                if (!C_Registry.SetKeyValue("DependZip", depend.ZipName, depend.VerifyDate, RegistryValueKind.QWord))
                                                    C_Log.Print($"Extract {depend.ZipName} file registry error.");
                                            }
                                            else C_Log.Print($"Download {depend.ZipName} file verification failed [{fileHash}].");
                                        }
                                        else C_Log.Print($"Download {depend.ZipName} file URL failed.");
                                    }
                                }
                            }
                            // 如果不在白名單中，這裡就會直接跳過
                        }
                        catch (Exception _e)
                        {
                            // Errors are caught per entry, so one bad zip does not stop the rest.
                            C_Log.Print($"Download depend zip error : {_e.Message}.");
                        }
                    }
                }
                C_Log.Print("Download depend zip - End.");
            }
            else
                C_Log.Print("Download depend zip : PackageData is not download.");
        }

        /// <summary>
        /// Resolves both paths to full paths and tests for a prefix, ignoring case. A separator is
        /// appended first so that "D:\App" does not match "D:\AppData\x". An empty base means the
        /// current directory, and any exception from GetFullPath gives false.
        /// </summary>
        internal static bool IsPathInsideFolder(string baseFolder, string filePath)
        {
            try
            {
                string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    basePath += Path.DirectorySeparatorChar;
                return Path.GetFullPath(filePath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Rejects blank names, "." and "..", and any character that Path.GetInvalidFileNameChars
        /// lists, which includes path separators. A ZipName that passes cannot add folders to the
        /// download or extract paths.
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            return !string.IsNullOrWhiteSpace(name)
                && name != "." && name != ".."
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }
    }
}
