/*
 * Keeps locally installed Gaming Gear content in step with JSON definition files stored in the
 * platform data folder. Each entry method reads its definition file and deserializes it into the
 * shared _ImageData field. It then picks the groups whose MKT list matches the platform MKT. For
 * each listed file it compares a local SHA-256 hash with the expected one and downloads from the
 * site's ExtraData folder only when the file is missing or differs. Download_VisionX_InnoFile also
 * runs the downloaded installers silently, skips work when registry versions already match, and
 * reports its state through registry values under the MEG_VisionX key.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;

namespace API_Dynamic
{
    class EX_DefineImage
    {
        /// <summary>
        /// Holds the most recently deserialized definition. Each download method overwrites it, so
        /// after a call it reflects that method's file only. It stays null until a method reads a
        /// non-blank file.
        /// </summary>
        internal Define_ImageData _ImageData;

        string WebSiteTargetUrl = "";
        string DefineFile_MEG_VisionX = "";
        string DefineFile_Trident_HMI = "";
        /// <summary>
        /// Only composes paths here; no file or network access happens. Definition file names are
        /// later appended to WebSiteTargetUrl unchanged, so a name such as "MEG_VisionX/a.exe" is
        /// fetched from the site's /ExtraData/MEG_VisionX/a.exe.
        /// </summary>
        internal EX_DefineImage()
        {
            DefineFile_Trident_HMI = DataCenter.PlatformInfo.Path_Data + "Trident_HMI.dat";
            WebSiteTargetUrl = CS_CommonAPI.DataCenter.WebSiteTargetUrl + "/ExtraData/";
            DefineFile_MEG_VisionX = DataCenter.PlatformInfo.Path_Data + "MEG_VisionX.dat";
        }




        /// <summary>
        /// Syncs the files of every matching group in Trident_HMI.dat. A blank file or a null
        /// deserialization result ends the method without touching the registry. Downloaded files
        /// here are not hash-checked again or executed.
        /// </summary>
        internal void Download_HMI_ImageFile()
        {
            string strFileContent = C_File.GetFileContent(DefineFile_Trident_HMI);
            if (!string.IsNullOrWhiteSpace(strFileContent))
            {
                _ImageData = EX_JSON.JSONDeSerializer<Define_ImageData>(strFileContent);
                if (_ImageData == null)
                {
                    PluginClass.LOGPrint("_ImageData null");
                    return;
                }
                else
                {
                    foreach (Define_ImageData.Group_Define g in _ImageData.List_Defines)
                    {
                        // Matches when an entry contains the platform MKT as a case-sensitive
                        // substring. For example, the entry "AB-CD" matches the MKT "CD" but not
                        // "cd". FindIndex gives -1 when no entry matches.
                        var defineIndex = g.MKT.FindIndex(x => x.Contains(DataCenter.PlatformInfo.MKT));

                        PluginClass.LOGPrint($"[{defineIndex}] " + DataCenter.PlatformInfo.MKT.ToString());
                        if (defineIndex > -1)
                        {
                            if (g.List_Files != null)
                            {
                                // Status 2 is written before the file loop and replaced by 1 only
                                // after the loop finishes. If an exception escapes the loop, the
                                // empty catch swallows it and Status stays at 2.
                                C_Registry.SetKeyValue(@"\Component\Gaming Gear\Image", "Status", "2", Microsoft.Win32.RegistryValueKind.DWord);
                                try
                                {
                                    bool isDownload = false;
                                    foreach (Define_ImageData.FileData f in g.List_Files)
                                    {
                                        isDownload = false;

                                        // Definition names use forward slashes; they are converted
                                        // so the file nests under Gaming Gear. For example,
                                        // "Image/a.png" becomes <Path_Root>Gaming
                                        // Gear\Image\a.png.
                                        string pathfileName = DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\" + f.Name.Replace("/", "\\");

                                        // Names that resolve outside Gaming Gear, such as ones
                                        // climbing with "..", are logged and skipped without
                                        // downloading.
                                        if (!IsInsideFolder(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\", pathfileName))
                                        {
                                            PluginClass.LOGPrint($"File path outside target folder: [{f.Name}]");
                                            continue;
                                        }

                                        if (File.Exists(pathfileName))
                                        {
                                            // Here isDownload true means the local copy is already
                                            // current. Only the computed hash is lowercased, so
                                            // the definition's SHA256 must be lowercase hex to
                                            // ever match; otherwise the file is fetched again on
                                            // every run.
                                            isDownload = C_File.GetSHA256(pathfileName).ToLower().Equals(f.SHA256);
                                        }
                                        else
                                        {
                                            isDownload = false;
                                        }


                                        if (!isDownload)
                                        {
                                            // The URL keeps the forward-slash name, while the
                                            // destination is split into the local directory (with
                                            // a trailing backslash) and the file name. The return
                                            // value is not used here.
                                            C_Web.Download($"{WebSiteTargetUrl}{f.Name}", Path.GetDirectoryName(pathfileName) + @"\", $"{Path.GetFileName(pathfileName)}");

                                        }



                                    }
                                    C_Registry.SetKeyValue(@"Component\Gaming Gear\Image", "Status", "1", Microsoft.Win32.RegistryValueKind.DWord);
                                }
                                catch
                                {

                                }



                            }
                        }


                    }
                }
            }
        }

        /// <summary>
        /// Syncs the MEG_VisionX installers listed in MEG_VisionX.dat and runs them. Unlike the HMI
        /// method, it returns early on a blank platform MKT, tolerates a null MKT list and matches
        /// case-insensitively. A group whose registry versions equal the remote ones ends the whole
        /// method, so later groups are not examined.
        /// </summary>
        internal void Download_VisionX_InnoFile()
        {
            string StrValue = C_File.GetFileContent(DefineFile_MEG_VisionX);
            if (!string.IsNullOrWhiteSpace(StrValue))
            {
                _ImageData = EX_JSON.JSONDeSerializer<Define_ImageData>(StrValue);
                if (_ImageData == null)
                {
                    PluginClass.LOGPrint("VisionX_InnoFile null");
                    return;
                }

                string platformMKT = DataCenter.PlatformInfo.MKT;
                PluginClass.LOGPrint($"Platform MKT = [{platformMKT}]");

                if (string.IsNullOrWhiteSpace(platformMKT))
                {
                    PluginClass.LOGPrint("Warning: Platform MKT is null or empty, skip download.");
                    return;
                }

                foreach (Define_ImageData.Group_Define g in _ImageData.List_Defines)
                {
                    string groupMKTList = g.MKT != null ? string.Join(", ", g.MKT) : "null";
                    PluginClass.LOGPrint($"Group MKT List = [{groupMKTList}] , Version = {g.Version}");

                    // Uses a case-insensitive substring match, so the platform MKT "cd" matches
                    // the entry "AB-CD". A null MKT list yields -1, and that group is logged and
                    // skipped.
                    int defineIndex = g.MKT != null ? g.MKT.FindIndex(x => x.IndexOf(platformMKT, StringComparison.OrdinalIgnoreCase) >= 0) : -1;

                    if (defineIndex > -1)
                    {
                        PluginClass.LOGPrint($"index = {defineIndex} (Search MKT = [{platformMKT}])");
                        if (g.List_Files != null)
                        {
                            try
                            {



                                string version = string.Empty;
                                string packageVersion = string.Empty;

                                // A missing registry value leaves version empty, so it differs
                                // from any non-empty remote version and forces the per-file checks
                                // below.
                                if (C_Registry.IsKeyNameExist(@"Component\Gaming Gear\MEG_VisionX\", "Version"))
                                {
                                    version = C_Registry.GetKeyValue(@"Component\Gaming Gear\MEG_VisionX\", "Version");
                                }
                                if (C_Registry.IsKeyNameExist(@"Component\Gaming Gear\MEG_VisionX\", "Package_Version"))
                                {
                                    packageVersion = C_Registry.GetKeyValue(@"Component\Gaming Gear\MEG_VisionX\", "Package_Version");
                                }

                                PluginClass.LOGPrint($"Registry Version = [{version}] , Package_Version = [{packageVersion}]");
                                PluginClass.LOGPrint($"Remote  Version = [{g.Version}] , Package_Version = [{g.Package_Version}]");

                                // Both values must match exactly, using an ordinal, case-sensitive
                                // comparison. On a match all four flags are set to 1 and the
                                // method returns, skipping hashing, installers and any remaining
                                // groups.
                                if (version.Equals(g.Version) && packageVersion.Equals(g.Package_Version))
                                {
                                    PluginClass.LOGPrint($"MEG_Vision X Version is all match , all file is installed");

                                    C_Registry.SetKeyValue(@"Component\Gaming Gear\MEG_VisionX\", "VisionX_Package_Result", 1, Microsoft.Win32.RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Gaming Gear\MEG_VisionX\", "VisionX_Result", 1, Microsoft.Win32.RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Gaming Gear\MEG_VisionX\", "VisionX_Downloading", 1, Microsoft.Win32.RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Gaming Gear\MEG_VisionX\", "Status", 1, Microsoft.Win32.RegistryValueKind.DWord);

                                    return;
                                }




                                bool isDownload = false;

                                // Status is reset to 0 only if the value already exists. The final
                                // Status 1 is written only when the file loop ends without an
                                // exception.
                                if (C_Registry.IsKeyNameExist(@"Component\Gaming Gear\MEG_VisionX\", "Status"))
                                {
                                    C_Registry.SetKeyValue(@"Component\Gaming Gear\MEG_VisionX\", "Status", 0, Microsoft.Win32.RegistryValueKind.DWord);
                                }




                                // Creates the install folder up front so it exists before any
                                // download or installed-content check below.
                                if (!Directory.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\"))
                                {
                                    Directory.CreateDirectory($"{DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\"}");
                                }

                                foreach (Define_ImageData.FileData f in g.List_Files)
                                {
                                    // Both values are reset for each file so one entry's outcome
                                    // does not carry into the next entry's logging.
                                    int taskCode = 0;
                                    isDownload = false;

                                    string pathfileName = DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\" + f.Name.Replace("/", "\\");
                                    if (!IsInsideFolder(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\", pathfileName))
                                    {
                                        PluginClass.LOGPrint($"File path outside target folder: [{f.Name}]");
                                        continue;
                                    }
                                    // The entry with exactly this name is never checked,
                                    // downloaded or run. The comparison is ordinal, so a
                                    // differently cased name would be processed.
                                    if (!f.Name.Equals(@"MEG_VisionX/MEG_VisionX.exe"))
                                    {
                                        if (File.Exists(pathfileName))
                                        {
                                            isDownload = C_File.GetSHA256(pathfileName).ToLower().Equals(f.SHA256);
                                            PluginClass.LOGPrint($"File = [{f.Name}] , SHA256 match = {isDownload}");

                                            if (isDownload)
                                            {

                                                // A hash match alone is not taken as installed. If
                                                // any of these files or the Lib folder is missing,
                                                // the installer is run again silently as the current
                                                // user. The task code is only logged.
                                                if (f.Name.Contains("MEG_VisionX_New"))
                                                {
                                                    if (!File.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\PELRAVEL HMI.exe") ||
                                                        !File.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\CoreAudioApi.dll") ||
                                                        !File.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\CS_CommonAPI.dll") ||
                                                        !File.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\ManagedWifi.dll") ||
                                                        !File.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\MediaController.dll") ||
                                                        !File.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Microsoft.Expression.Drawing.dll") ||
                                                        !File.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Newtonsoft.Json.dll") ||
                                                        !File.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Newtonsoft.Json.xml") ||
                                                        !Directory.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Lib"))
                                                    {
                                                        taskCode = EX_Task.ExecuteTask(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\" + f.Name.Replace('/', '\\'), "/verysilent /norestart", "", DataCenter.PlatformInfo.CurUserFullName, true, 2);

                                                        PluginClass.LOGPrint(f.Name + " is Exist But Install Not yet completed , Reinstall i_Task Code = " + taskCode.ToString());
                                                    }
                                                }

                                                // Applies the same reinstall rule to the Package
                                                // installer, judged by whether its content folders
                                                // exist.
                                                if (f.Name.Contains("MEG_VisionX_Package"))
                                                {
                                                    if (!Directory.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Animate") ||
                                                        !Directory.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Default_Profile") ||
                                                        !Directory.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Festival") ||
                                                        !Directory.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\IconTemp") ||
                                                        !Directory.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\SoundEffect") ||
                                                        !Directory.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\UserProfile") ||
                                                        !Directory.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Wallpaper"))
                                                    {
                                                        taskCode = EX_Task.ExecuteTask(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\" + f.Name.Replace('/', '\\'), "/verysilent /norestart", "", DataCenter.PlatformInfo.CurUserFullName, true, 2);

                                                        PluginClass.LOGPrint(f.Name + " is Exist But Install Not yet completed , Reinstall i_Task Code = " + taskCode.ToString());
                                                    }
                                                }

                                            }


                                            PluginClass.LOGPrint("VisionX_InnoFile IsDownload " + pathfileName);
                                        }
                                        else
                                        {
                                            PluginClass.LOGPrint($"File not found locally: [{pathfileName}]");
                                            isDownload = false;
                                        }


                                        // Reached when the file is missing or its hash differed.
                                        // VisionX_Downloading is set to 0 here and goes back to 1
                                        // only after the whole loop.
                                        if (!isDownload)
                                        {
                                            PluginClass.LOGPrint("Start Download " + f.Name);

                                            C_Registry.SetKeyValue(@"Component\Gaming Gear\MEG_VisionX\", "VisionX_Downloading", 0, Microsoft.Win32.RegistryValueKind.DWord);

                                            // Removes any existing copy first, so the existence
                                            // check after the download reflects only the new file.
                                            // This path keeps f.Name's forward slashes, which
                                            // Windows path APIs treat as separators.
                                            if (File.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\" + f.Name))
                                            {
                                                File.Delete(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\" + f.Name);
                                            }


                                            // Writes the file to the same directory and file name
                                            // that pathfileName and the checks below use.
                                            bool result = C_Web.Download($"{WebSiteTargetUrl}{f.Name}", Path.GetDirectoryName(pathfileName) + @"\", $"{Path.GetFileName(pathfileName)}");

                                            taskCode = 0;
                                            // The installer runs only if the downloaded file's
                                            // hash matches. On a mismatch the file stays on disk
                                            // unrun and result is forced to false. If the file is
                                            // absent, result keeps what Download returned.
                                            if (File.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\" + f.Name) && !isDownload)
                                            {
                                                if (C_File.GetSHA256(pathfileName).ToLower().Equals(f.SHA256))
                                                {
                                                    taskCode = EX_Task.ExecuteTask(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\" + f.Name.Replace('/', '\\'), "/verysilent /norestart", "", DataCenter.PlatformInfo.CurUserFullName, true, 2);
                                                }
                                                else
                                                {
                                                    PluginClass.LOGPrint(f.Name + " SHA256 not match after download");
                                                    result = false;
                                                }

                                            }
                                            else
                                            {
                                                PluginClass.LOGPrint(f.Name + " is not Exist");
                                            }



                                            PluginClass.LOGPrint("End Download " + f.Name + " , Download isSuccess = " + result.ToString() + " , ExcuteTask = " + taskCode.ToString());

                                            // IndexOf must be greater than 0, so the name needs a
                                            // prefix. "MEG_VisionX/MEG_VisionX_Package.exe" gives
                                            // 12 and sets VisionX_Package_Result, while a name
                                            // starting with "MEG_VisionX_Package.exe" gives 0 and
                                            // sets VisionX_Result. The stored value reflects the
                                            // download and hash check, not the installer's task
                                            // code.
                                            if (f.Name.IndexOf("MEG_VisionX_Package.exe") > 0)
                                            {
                                                C_Registry.SetKeyValue(@"Component\Gaming Gear\MEG_VisionX\", "VisionX_Package_Result",
                                                    result == true ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);
                                            }
                                            else
                                            {
                                                C_Registry.SetKeyValue(@"Component\Gaming Gear\MEG_VisionX\", "VisionX_Result",
                                                    result == true ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);
                                            }
                                        }
                                    }

                                }

                                // Written only after every file has been processed. An exception
                                // jumps to the catch, so a Downloading or Status value already set
                                // to 0 stays at 0.
                                C_Registry.SetKeyValue(@"Component\Gaming Gear\MEG_VisionX\", "VisionX_Downloading", 1, Microsoft.Win32.RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Gaming Gear\MEG_VisionX\", "Status", 1, Microsoft.Win32.RegistryValueKind.DWord);

                            }
                            catch (Exception ex)
                            {
                                // Any exception from registry access, hashing, downloads or
                                // installers ends this group's file loop. The exception is logged,
                                // and the outer loop goes on to the next group.
                                PluginClass.LOGPrint("Run MEG_VisionX.exe ex = " + ex.Message.ToString());

                            }
                        }
                        else
                        {
                            PluginClass.LOGPrint($"MEG_Vision List_Files is Null");

                        }

                    }
                    else
                    {
                        PluginClass.LOGPrint($"MKT not matched, skip this group. (Platform=[{platformMKT}] , Group MKT=[{groupMKTList}])");
                    }
                }
            }
            else
            {
                PluginClass.LOGPrint($"Download_VisionX_InnoFile: FileContent is empty, path = [{DefineFile_MEG_VisionX}]");
            }




        }

        /// <summary>
        /// Normalizes both paths with GetFullPath so ".." segments are resolved before comparing.
        /// The added trailing separator stops a sibling such as "Gaming Gear2\x" from passing as
        /// inside "Gaming Gear\". The prefix test ignores case, as Windows paths do.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string fullBase = Path.GetFullPath(baseFolder);
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fullBase += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Callback CallBack_Downloading Download % 
        /// </summary>
        /// <param name="lValue">download percentage</param>
        internal void CallBack_Percentage(long lValue)
        {
            if (lValue < 0)
            {
                lValue = 0;
                return;
            }
            if (lValue > 100)
            {
                lValue = 100;
            }

        }




    }
}
