/*
 * Imports a user-selected folder for image analysis. It checks the path, decides whether the
 * folder holds images directly or one level down, and records it in the database and in
 * FolderPathList. It drives an external process named PELRAVEL_Smart Image Finder through
 * CS_CommonAPI.C_Client messages, each built from a fixed DataCenter byte prefix followed by UTF-8
 * text, and the install path and database path are sent before any analysis command.
 * AnalyzeFolderAsync also starts watchers, shows DataCenter.AnalyzePage and polls for the external
 * process, reloading results itself if the process does not appear in time. AnalyzeFolderAsyncNew
 * repeats the same preamble but skips the image check, the database write and the watchers, while
 * CheckFolderItemAsync reports whether FolderfileloadAsync finds nothing in a folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Animation;
using System.Drawing;
using System.Management;
using System.Reflection;
using System.Runtime.Versioning;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Threading;
using System.IO.Pipes;
using System.Threading;

using CS_CommonAPI;
using DataAccess;
using System.Windows.Interop;
using Windows.Storage;

namespace QuavaZa
{
    /// <summary>
    /// UC_MainEntry.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MainEntry : UserControl
    {
        /// <summary>
        /// Returns true when the result of FolderfileloadAsync has no elements and false when it
        /// has any; the list handed to it starts empty. An exception, for example from
        /// GetFolderFromPathAsync on an unreachable path, is logged and also yields true, so a true
        /// result does not tell an empty folder apart from a failed lookup.
        /// </summary>
        private async Task<bool> CheckFolderItemAsync(string InputPath)
        {
            try
            {
                var folder = await Windows.Storage.StorageFolder.GetFolderFromPathAsync(InputPath);
                var AllFile = new List<Windows.Storage.StorageFile>();
                var LoadResult = await FolderfileloadAsync(folder, AllFile);
                if (LoadResult.Count() == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception EX)
            {
                WriteLog("\n\n\t[ ERROR ]\n\tFunction : CheckFolderItemAsync\n\tInnerException : " + EX.InnerException + "\n\tSource : " + EX.Source + "\n\tMessage : " + EX.Message + "\n");
            }

            // Reached only after an exception has been logged.
            return true;
        }

        // C# 程式碼中的非同步方法
        private async void AnalyzeFolderAsync(Object obj)
        {
            // Being async void, the caller gets no task to await or observe, so every failure has
            // to be handled by the catch at the end of this method.
            try
            {
                // obj must be a string or this cast throws into the catch; CurrentPath is used
                // only as the FolderPathList key near the end, while every check and message below
                // reads the CurrentFolderPath field instead.
                string CurrentPath = (string)obj;
                // Show Analyze page
                this.Dispatcher.InvokeAsync(() =>
                {
                    // Queued to the UI thread without awaiting, so the popup may appear after the
                    // work below has already started.
                    this.UI_ScanImageText.Text = (string)FindResource("SIF_T_AnalyingImage");
                    this.UI_Popup_ScanImage.Visibility = Visibility.Visible;
                    DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)FindResource("SIF_T_LoadingImage");
                });

                // Kill Backgroun OCR process
                if (Process.GetProcessesByName("PELRAVEL_Smart Image Finder").Length > 0)
                {
                    // Any running instance is ended before the install and database paths are
                    // sent; the wait loop further down looks for a process of this same name.
                    Taskkill("PELRAVEL_Smart Image Finder.exe");
                }
                string InstallExePath = Path.GetFullPath(Assembly.GetExecutingAssembly().Location);
                // Strips the assembly file name to leave its folder, e.g. C:\App\CalteLor Image
                // Finder.dll becomes C:\App; Replace is case-sensitive, so a differently named or
                // cased file leaves the full path unchanged.
                Byte[] SetInstallPath = Encoding.UTF8.GetBytes(InstallExePath.Replace("\\CalteLor Image Finder.dll", ""));
                byte[] PlugInPath = new byte[DataCenter.SIF_SET_INSTALLPATH.Length + SetInstallPath.Length];
                for (int i = 0; i < PlugInPath.Length; i++)
                {
                    // Builds prefix followed by path with no separator or length field: with a
                    // 4-byte prefix and a 10-byte path the array is 14 bytes, index 3 takes the
                    // prefix's byte 3 and index 5 takes SetInstallPath[1].
                    PlugInPath[i] = (i < DataCenter.SIF_SET_INSTALLPATH.Length) ? DataCenter.SIF_SET_INSTALLPATH[i] : SetInstallPath[i - DataCenter.SIF_SET_INSTALLPATH.Length];
                }
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, PlugInPath);

                // Upload DB Path
                var DBSetPath = System.Text.Encoding.UTF8.GetBytes(Path.GetFullPath(this.dbpath));
                // Same prefix-then-UTF-8 layout as above, carrying the full path of this.dbpath,
                // which is also the database StorgePathtable writes to.
                byte[] PlugDBSetMode = new byte[DataCenter.SIF_WPF_LOCALFOLDER_SET.Length + DBSetPath.Length];
                for (int i = 0; i < PlugDBSetMode.Length; i++)
                {
                    PlugDBSetMode[i] = (i < DataCenter.SIF_WPF_LOCALFOLDER_SET.Length) ? DataCenter.SIF_WPF_LOCALFOLDER_SET[i] : DBSetPath[i - DataCenter.SIF_WPF_LOCALFOLDER_SET.Length];
                }
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, PlugDBSetMode);

                // Analyze Start
                bool NoSpecialChar = true;
                char[] invalidPathChars = Path.GetInvalidPathChars();
                // Decoding first catches escaped characters: C:\a%27b becomes C:\a'b and is then
                // rejected by the apostrophe check.
                string PathUrlDecode = Uri.UnescapeDataString(CurrentFolderPath);
                foreach (char Item in invalidPathChars)
                {
                    // The loop does not stop at the first hit; any invalid character leaves
                    // NoSpecialChar false.
                    if (PathUrlDecode.Contains(Item))
                    {
                        NoSpecialChar = false;
                    }
                }
                // The apostrophe is not among the invalid path characters, so it gets its own
                // check.
                if (PathUrlDecode.Contains("'"))
                {
                    NoSpecialChar = false;
                }

                if (NoSpecialChar)
                {
                    var fi = Directory.Exists(CurrentFolderPath);
                    // Skips folders already in FolderPathList and paths that are missing or point
                    // at a file, since Directory.Exists is false for files.
                    if (!FolderPathList.ContainsKey(CurrentFolderPath) && fi == true)//找到檔案及資料夾後，將對資料庫進行寫入
                    {
                        var folder = await Windows.Storage.StorageFolder.GetFolderFromPathAsync(CurrentFolderPath);
                        // Only the top level is listed, because GetFiles without a search option
                        // is not recursive.
                        string[] FileArray = Directory.GetFiles(CurrentFolderPath);
                        IReadOnlyList<Windows.Storage.StorageFolder> folders = await folder.GetFoldersAsync();

                        // Computed before branching so both the imported and the not-imported
                        // branches can show the warning.
                        bool hasUnsupportedImage = ContainsUnsupportedImageFormat(CurrentFolderPath);
                        bool FolderAdded = false;

                        //依據入口目錄有無任意影像，直接進行目錄加入資料庫(存在多分支時會判斷下一層)
                        if (FileArray.Count() > 0)
                        {
                            // Matches when the lowercased full path contains an extension
                            // anywhere, not only at the end, so photo.JPG counts and every .tiff
                            // name also matches .tif.
                            if (FileArray.Where(w => w.ToLower().Contains(".jpg")).Any() || FileArray.Where(w => w.ToLower().Contains(".png")).Any() || FileArray.Where(w => w.ToLower().Contains(".jpeg")).Any() || FileArray.Where(w => w.ToLower().Contains(".bmp")).Any() || FileArray.Where(w => w.ToLower().Contains(".gif")).Any() || FileArray.Where(w => w.ToLower().Contains(".tiff")).Any() || FileArray.Where(w => w.ToLower().Contains(".tif")).Any())
                            {
                                DataAccess.DataAccess.StorgePathtable(this.dbpath, CurrentFolderPath, "True", "Import");
                                FolderAdded = true;
                            }
                        }

                        // Looks exactly one level down and stops at the first subfolder with an
                        // image, but the row written is still for the entry folder, not for that
                        // subfolder.
                        if (!FolderAdded && folders.Count() > 0)
                        {
                            foreach (var item in folders)
                            {
                                FileArray = Directory.GetFiles(item.Path);
                                if (FileArray.Count() > 0)
                                {
                                    if (FileArray.Where(w => w.ToLower().Contains(".jpg")).Any() || FileArray.Where(w => w.ToLower().Contains(".png")).Any() || FileArray.Where(w => w.ToLower().Contains(".jpeg")).Any() || FileArray.Where(w => w.ToLower().Contains(".bmp")).Any() || FileArray.Where(w => w.ToLower().Contains(".gif")).Any() || FileArray.Where(w => w.ToLower().Contains(".tiff")).Any() || FileArray.Where(w => w.ToLower().Contains(".tif")).Any())
                                    {
                                        DataAccess.DataAccess.StorgePathtable(this.dbpath, CurrentFolderPath, "True", "Import");
                                        FolderAdded = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if (FolderAdded)
                        {
                            WriteLog(" | 【SELECTED PATH】 " + this.CurrentFolderPath);
                            // processStartEvent.Start here is paired with processStopEvent.Stop in
                            // the timeout path of the wait loop.
                            this.processStartEvent.Start();
                            // This path goes through AnalyserFolderPath before encoding, unlike
                            // the install and database paths, which are sent as they are.
                            Byte[] SendFolderData = System.Text.Encoding.UTF8.GetBytes(AnalyserFolderPath(this.CurrentFolderPath));
                            byte[] SendPlugInData = new byte[DataCenter.SIF_SET_CURRENT_FOLDER.Length + SendFolderData.Length];
                            for (int i = 0; i < SendPlugInData.Length; i++)
                            {
                                SendPlugInData[i] = (i < DataCenter.SIF_SET_CURRENT_FOLDER.Length) ? DataCenter.SIF_SET_CURRENT_FOLDER[i] : SendFolderData[i - DataCenter.SIF_SET_CURRENT_FOLDER.Length];
                            }
                            // 開啟狀態監測
                            C_WatcherHandler.StartWatcher(Analyze_Sataus_SIF_EventWatcher, @"CurrentFolder");
                            // Sent only after the CurrentFolder status watcher has been started.
                            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, SendPlugInData);

                            // The file counter is reset before the AnalyzeFileCount watcher
                            // starts, though the reset is queued to the UI thread and may run a
                            // moment later.
                            this.Dispatcher.InvokeAsync(() =>
                            {
                                DataCenter.AnalyzePage.Current_File_Count = 0;
                            });
                            C_WatcherHandler.StartWatcher(DataCenter.AnalyzePage.Current_File_EventWatcher, @"AnalyzeFileCount");
                            this.Dispatcher.InvokeAsync(() =>
                            {
                                DataCenter.AnalyzePage.Show();
                            });

                            // Illumination runs on its own thread so it blocks neither this method
                            // nor the UI thread.
                            Thread AnalyzePageIllumination = new Thread(new ThreadStart(DataCenter.AnalyzePage.Illumination));
                            AnalyzePageIllumination.Start();

                            // The value pair mirrors the "True", "Import" arguments written to the
                            // table, and the entry makes the ContainsKey check above skip a later
                            // request with the same key.
                            List<string> pathFolderCount = new List<string>() { "True", "Import" };
                            FolderPathList.Add(CurrentPath, pathFolderCount);

                            if (hasUnsupportedImage)
                            {
                                // Shown after a successful import too, so the user learns some
                                // files in the folder will not be analysed.
                                this.Dispatcher.InvokeAsync(new Action(this.ShowUnsupportedImageFormatWarning));
                            }

                            byte[] PlugInNewFolderData = Encoding.UTF8.GetBytes(@"Smart Image Finder_New Folder Analyze");
                            // Keeps the first 8 bytes of the shared CMD_ActionData buffer and
                            // writes the command text from offset 8; Array.Resize assigns a new
                            // array to the field, so the buffer ends exactly where the text ends.
                            Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + PlugInNewFolderData.Length);
                            Array.Copy(PlugInNewFolderData, 0, DataCenter.CMD_ActionData, 8, PlugInNewFolderData.Length);
                            // Sent to 9999 rather than DataCenter.ComponentID, unlike the
                            // configuration messages above.
                            CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);

                            int RetryCount = 0;
                            // Polls for the external process: each pass adds one to RetryCount and
                            // waits 3 s, so the fifth check, about 12 s after the first, triggers
                            // the fallback; if the process appears earlier the loop just ends.
                            while (Process.GetProcessesByName("PELRAVEL_Smart Image Finder").Length == 0)
                            {
                                this.Dispatcher.InvokeAsync(() =>
                                {
                                    DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)TryFindResource("SIF_T_LoadingImage");
                                });
                                RetryCount++;
                                if (RetryCount == 5)
                                {
                                    this.processStopEvent.Stop();
                                    // When LoadAlready is already set, the reload is skipped and
                                    // only the UI reset below runs.
                                    if (!LoadAlready)
                                    {
                                        LoadAlready = true;
                                        UI_ResultReLoad();
                                    }
                                    WriteLog(" EXE Fail - Event end , Load Image...");
                                    // Invoke is synchronous here, so the search text and popups
                                    // are cleared before the folder watcher starts and the status
                                    // watcher stops.
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        this.UIautoTextBox.Text = "";
                                        this.lastSearch = "";
                                        this.UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
                                        this.UINOSearchItemIcon.Visibility = Visibility.Collapsed;
                                        this.UINOItemIcon.Visibility = Visibility.Collapsed;
                                    });
                                    FolderWatcher_Start(CurrentFolderPath);
                                    C_WatcherHandler.StopWatcher("Analyze_Sataus_SIF_EventWatcher");
                                    break;
                                }
                                await Task.Delay(3000);
                            }
                        }
                        else
                        {
                            // No image at either level: nothing is written to the database or sent
                            // to the external process, only the popup closes.
                            this.Dispatcher.InvokeAsync(() =>
                            {
                                this.UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
                                if (hasUnsupportedImage)
                                {
                                    this.ShowUnsupportedImageFormatWarning();
                                }
                            });
                        }
                    }
                    else
                    {
                        // The folder was already listed or is not a directory, so only the popup
                        // closes.
                        this.Dispatcher.InvokeAsync(() =>
                        {
                            this.UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
                        });
                    }
                }
                else
                {
                    this.Dispatcher.InvokeAsync(() =>
                    {
                        // Shown whenever the invalid-character or apostrophe check fails; the
                        // configuration messages already sent above are not undone.
                        this.UI_WaringTextBox.Text = "Select path contains illegal characters! \n ' | ? / \\ \" [ ] { } < >";
                        this.UI_Popup_WaringMessageBox.Visibility = Visibility.Visible;
                        this.UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
                    });
                }
            }
            catch (Exception EX)
            {
                // Any failure ends up logged here, and the scan popup is closed.
                this.Dispatcher.InvokeAsync(() =>
                {
                    this.UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
                });
                WriteLog("\n\n\t[ ERROR ]\n\tFunction : AnalyzeFolderAsync\n\tInnerException : " + EX.InnerException + "\n\tSource : " + EX.Source + "\n\tMessage : " + EX.Message + "\n");
            }
        }

        /// <summary>
        /// Runs the same kill, install-path and database-path preamble and the same path checks as
        /// AnalyzeFolderAsync, but a folder that passes only resets the counter, shows the analyze
        /// page and sends the 9999 command. It writes no database row, adds nothing to
        /// FolderPathList, starts no watchers and does not wait for the external process.
        /// </summary>
        private async void AnalyzeFolderAsyncNew(Object obj)
        {
            try
            {
                string CurrentPath = (string)obj;
                // Show Analyze page
                this.Dispatcher.InvokeAsync(() =>
                {
                    this.UI_ScanImageText.Text = (string)FindResource("SIF_T_AnalyingImage");
                    this.UI_Popup_ScanImage.Visibility = Visibility.Visible;
                    DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)FindResource("SIF_T_LoadingImage");
                });

                // Kill Backgroun OCR process
                if (Process.GetProcessesByName("PELRAVEL_Smart Image Finder").Length > 0)
                {
                    Taskkill("PELRAVEL_Smart Image Finder.exe");
                }
                string InstallExePath = Path.GetFullPath(Assembly.GetExecutingAssembly().Location);
                Byte[] SetInstallPath = Encoding.UTF8.GetBytes(InstallExePath.Replace("\\CalteLor Image Finder.dll", ""));
                byte[] PlugInPath = new byte[DataCenter.SIF_SET_INSTALLPATH.Length + SetInstallPath.Length];
                for (int i = 0; i < PlugInPath.Length; i++)
                {
                    PlugInPath[i] = (i < DataCenter.SIF_SET_INSTALLPATH.Length) ? DataCenter.SIF_SET_INSTALLPATH[i] : SetInstallPath[i - DataCenter.SIF_SET_INSTALLPATH.Length];
                }
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, PlugInPath);

                // Upload DB Path
                var DBSetPath = System.Text.Encoding.UTF8.GetBytes(Path.GetFullPath(this.dbpath));
                byte[] PlugDBSetMode = new byte[DataCenter.SIF_WPF_LOCALFOLDER_SET.Length + DBSetPath.Length];
                for (int i = 0; i < PlugDBSetMode.Length; i++)
                {
                    PlugDBSetMode[i] = (i < DataCenter.SIF_WPF_LOCALFOLDER_SET.Length) ? DataCenter.SIF_WPF_LOCALFOLDER_SET[i] : DBSetPath[i - DataCenter.SIF_WPF_LOCALFOLDER_SET.Length];
                }
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, PlugDBSetMode);

                // Analyze Start
                bool NoSpecialChar = true;
                char[] invalidPathChars = Path.GetInvalidPathChars();
                string PathUrlDecode = Uri.UnescapeDataString(CurrentFolderPath);
                foreach (char Item in invalidPathChars)
                {
                    if (PathUrlDecode.Contains(Item))
                    {
                        NoSpecialChar = false;
                    }
                }
                if (PathUrlDecode.Contains("'"))
                {
                    NoSpecialChar = false;
                }

                if (NoSpecialChar)
                {
                    // Nothing is added to FolderPathList in this method, so repeated calls for the
                    // same folder all pass this check.
                    if (!FolderPathList.ContainsKey(CurrentFolderPath) && Directory.Exists(CurrentFolderPath))//找到檔案及資料夾後，將對資料庫進行寫入
                    {
                        var folder = await Windows.Storage.StorageFolder.GetFolderFromPathAsync(CurrentFolderPath);
                        Directory.GetFiles(CurrentFolderPath);
                        IReadOnlyList<Windows.Storage.StorageFolder> folders = await folder.GetFoldersAsync();

                        WriteLog(" | 【SELECTED PATH】 " + this.CurrentFolderPath);
                        // Reset and Show run in one queued UI call, so the count is already zero
                        // when the page appears.
                        this.Dispatcher.InvokeAsync(() =>
                        {
                            DataCenter.AnalyzePage.Current_File_Count = 0;
                            DataCenter.AnalyzePage.Show();
                        });

                        // Same command layout as in AnalyzeFolderAsync: the first 8 bytes of
                        // CMD_ActionData are kept and the text follows from offset 8.
                        byte[] PlugInNewFolderData = Encoding.UTF8.GetBytes(@"Smart Image Finder_New Folder Analyze");
                        Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + PlugInNewFolderData.Length);
                        Array.Copy(PlugInNewFolderData, 0, DataCenter.CMD_ActionData, 8, PlugInNewFolderData.Length);
                        CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                    }
                    else
                    {
                        this.Dispatcher.InvokeAsync(() =>
                        {
                            this.UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
                        });
                    }
                }
                else
                {
                    this.Dispatcher.InvokeAsync(() =>
                    {
                        this.UI_WaringTextBox.Text = "Select path contains illegal characters! \n ' | ? / \\ \" [ ] { } < >";
                        this.UI_Popup_WaringMessageBox.Visibility = Visibility.Visible;
                        this.UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
                    });
                }
            }
            catch (Exception EX)
            {
                // The log entry carries the label AnalyzeFolderAsync, so failures from both
                // methods read alike in the log; unlike the other method, the scan popup is not
                // closed here.
                WriteLog("\n\n\t[ ERROR ]\n\tFunction : AnalyzeFolderAsync\n\tInnerException : " + EX.InnerException + "\n\tSource : " + EX.Source + "\n\tMessage : " + EX.Message + "\n");
            }
        }
    }
}
