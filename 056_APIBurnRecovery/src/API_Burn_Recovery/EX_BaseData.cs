/*
 * Keeps the platform's package data loaded and the files it lists current on disk. SyncPackageData
 * fills DataCenter.PlatformInfo.PackageData from the local data file, falling back to its backup
 * copy, and reports whether any data is available. DownloadUpdateDat then walks that data's
 * List_UpdateDat, compares each listed file's SHA-256 with the expected value and downloads files
 * that are missing or differ. The two methods share state only through DataCenter.PlatformInfo, so
 * package data has to be loaded before the download step finds anything to do. IsPathInFolder
 * checks each target location against its base folder before anything is written there.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Json;
using CS_CommonAPI;

namespace API_Burn_Recovery
{
    class EX_BaseData
    {
        internal Define_BaseData _DefineData = null;

        private bool IsDownloaded_PackageData = false;
        readonly LogWriter LogToFile = LogWriter.GlobalInstance;

        // For URL path format
        private string WebSiteTargetUrl = "";

        private string Path_WebDefineBase = "";
        private string Path_DefineBase = "";
        private string Path_DefineBaseBak = "";

        private string Path_WebPackageData = "";
        private string Path_PackageData = "";
        private string Path_PackageDataBak = "";

        /// <summary>
        /// Only the two package data paths are filled in here; the other path fields and the web
        /// URL keep their empty initial values until set elsewhere.
        /// </summary>
        internal EX_BaseData()
        {
            #region Path
            //PackageData
            Path_PackageData = DataCenter.PlatformInfo.Path_Data + "PackageDataV2.dat";
            Path_PackageDataBak = DataCenter.PlatformInfo.Path_Data + "PackageDataV2.bak";
            #endregion
        }

        /// <summary>
        /// The result is simply whether PackageData is non-null at the end, so data that is already
        /// loaded returns true without touching the disk. Errors are caught and logged rather than
        /// thrown, and end in a false result.
        /// </summary>
        internal bool SyncPackageData()
        {
            LogToFile.WriteLine("Sync package data.");
            try
            {
                String content = "";
                if (DataCenter.PlatformInfo.PackageData == null)
                {
                    content = C_File.GetFileContent(Path_PackageData);
                    if (!string.IsNullOrWhiteSpace(content))
                    {
                        DataCenter.PlatformInfo.PackageData = EX_JSON.JSONDeSerializer<CS_CommonAPI.PackageDataV1>(content);
                        if (DataCenter.PlatformInfo.PackageData == null)
                        {
                            LogToFile.WriteLine("Failed to parse local package data.");
                        }
                    }
                }

                // Recovery runs when the primary file was empty, missing, unreadable or failed to
                // parse.
                if (DataCenter.PlatformInfo.PackageData == null)
                {
                    try
                    {
                        if (File.Exists(Path_PackageDataBak))
                        {
                            // The backup overwrites the primary file on disk before being read, so
                            // the restored copy also becomes the primary file for later loads.
                            File.Copy(Path_PackageDataBak, Path_PackageData, true);
                        }
                        if (File.Exists(Path_PackageData))
                        {
                            content = C_File.GetFileContent(Path_PackageData);
                            if (!string.IsNullOrWhiteSpace(content))
                            {
                                DataCenter.PlatformInfo.PackageData = EX_JSON.JSONDeSerializer<PackageDataV1>(content);
                                if (DataCenter.PlatformInfo.PackageData == null)
                                {
                                    LogToFile.WriteLine("Failed to parse local package data (backup).");
                                }
                            }
                        }
                    }
                    catch (Exception ex) {
                        // Resetting to null keeps a failure partway through restoring from being
                        // reported as success.
                        DataCenter.PlatformInfo.PackageData = null;
                        LogToFile.WriteLine("Failed to restore local package data.");
                        LogToFile.WriteLine(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                LogToFile.WriteLine("Failed to parse online package data (Unknown).");
                LogToFile.WriteLine(ex.Message);
            }

            if (DataCenter.PlatformInfo.PackageData == null)
            {               
                LogToFile.WriteLine("Failed to parse package data (Unknown).");
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Does nothing unless IsDownloaded_PackageData is true and package data with a non-null
        /// List_UpdateDat is present.
        /// </summary>
        internal void DownloadUpdateDat()
        {
            C_Log.Print("Download update dat.");
            if (IsDownloaded_PackageData)
            {
                WebSiteTargetUrl = EX_ModeTool.RefreshWebUrl();
                if (DataCenter.PlatformInfo.PackageData != null)
                {
                    if (DataCenter.PlatformInfo.PackageData.List_UpdateDat != null)
                    {
                        bool isChange = false;
                        String targetPath = "";
                        foreach (Define_UpdateDat item in DataCenter.PlatformInfo.PackageData.List_UpdateDat)
                        {
                            isChange = false;
                            // DataType 1 files live in the fixed "PELRAVEL Center\Data\" folder
                            // under Path_ProgramData; every other type goes under Path_Root plus
                            // the item's own LocalPath.
                            if (item.DataType == 1)
                            {
                                targetPath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Data\\" + item.File;
                            }
                            else
                            {
                                targetPath = DataCenter.PlatformInfo.Path_Root + item.LocalPath + item.File;
                            }

                            string baseFolder = item.DataType == 1 ? DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Data\\" : DataCenter.PlatformInfo.Path_Root;
                            // An item whose File or LocalPath resolves outside its base folder,
                            // for example through "..", is skipped before it is hashed or
                            // downloaded.
                            if (!IsPathInFolder(baseFolder, targetPath))
                            {
                                C_Log.Print("Skip \"" + item.File + "\" file, path is outside of its folder.");
                                continue;
                            }
                            
                            if (File.Exists(targetPath))
                            {
                                // The comparison is ordinal and case-sensitive, so a stored hash
                                // that differs only in letter case from the computed one still
                                // counts as a change.
                                isChange = !C_File.GetSHA256(targetPath).Equals(item.CRC);
                            }
                            else
                            {
                                isChange = true;
                            }

                            if (isChange)
                            {
                                string url = WebSiteTargetUrl + item.WebPath + item.File;
                                String data_path = "";
                                if (item.DataType == 1)
                                {
                                    try
                                    {
                                        data_path = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Data\\";
                                        if (Directory.Exists(data_path) == false)
                                        {
                                            Directory.CreateDirectory(data_path);
                                        }
                                    } catch
                                    {
                                        // A null data_path makes the download below fall back to
                                        // Path_Root plus LocalPath, even for a DataType 1 item.
                                        data_path = null;
                                    }
                                }

                                // That fallback location was not checked at the earlier
                                // containment test for DataType 1 items, so every download that
                                // targets Path_Root is checked again here.
                                if (!(item.DataType == 1 && string.IsNullOrWhiteSpace(data_path) == false)
                                    && !IsPathInFolder(DataCenter.PlatformInfo.Path_Root, DataCenter.PlatformInfo.Path_Root + item.LocalPath + item.File))
                                {
                                    C_Log.Print("Skip \"" + item.File + "\" file, path is outside of its folder.");
                                    continue;
                                }

                                // Up to three attempts, with i counting 1 to 3 for the log. An
                                // attempt succeeds only when the download reports true and the new
                                // file's hash equals item.CRC; after a third failure the item is
                                // left as it is and the next one is processed.
                                for (int i = 1; i < 4; i++)
                                {
                                    string crc = "";
                                    if (item.DataType == 1 && string.IsNullOrWhiteSpace(data_path) == false)
                                    {
                                        isChange = C_Web.Download(url, data_path, item.File);
                                        crc = C_File.GetSHA256(data_path + item.File);
                                    }
                                    else
                                    {
                                        isChange = C_Web.Download(url, DataCenter.PlatformInfo.Path_Root + item.LocalPath, item.File);
                                        crc = C_File.GetSHA256(DataCenter.PlatformInfo.Path_Root + item.LocalPath + item.File);
                                    }

                                    if (isChange && string.Equals(crc, item.CRC))
                                    {
                                        C_Log.Print("Download \"" + item.File + "\" file successfully [" + crc + "].");
                                        break;
                                    }
                                    else
                                    {
                                        C_Log.Print("Download \"" + item.File + "\" file failed (" + i + ").");
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both arguments are resolved to absolute paths, so relative parts and ".." segments are
        /// collapsed before comparing; an empty or null baseFolder means the current directory.
        /// </summary>
        private static bool IsPathInFolder(string baseFolder, string path)
        {
            try
            {
                string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
                // Adding the trailing separator stops sibling folders with a shared prefix from
                // matching: with base "C:\App", root becomes "C:\App\", so "C:\AppData\x.dat" is
                // rejected while "C:\App\x.dat" passes.
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }
                string full = Path.GetFullPath(path);
                // The prefix test ignores case, so the same folder written with different letter
                // case still matches.
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                // Any path that cannot be resolved, such as one with invalid characters, is
                // treated as outside the folder.
                return false;
            }
        }

    }
}
