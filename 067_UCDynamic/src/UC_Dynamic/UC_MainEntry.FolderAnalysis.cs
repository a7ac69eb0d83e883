/*
 * Two handlers for a chosen folder, each taking a path object, which is typically passed in as a
 * thread or task state. Both first show the scan popup and end any running process with the
 * checked name. They then pass two byte commands to C_Client.SendData: the install folder and the
 * full dbpath. If CurrentFolderPath passes the character check, is not yet a key in FolderPathList
 * and exists, AnalyzeFolderAsync looks for images, stores the folder, starts watchers, shows the
 * analyze page and polls the process. streamlineRefreshFolderAsync skips the image search and only
 * shows the page and sends the event command. Both share CurrentFolderPath, FolderPathList,
 * dbpath, LoadAlready and DataCenter.CMD_ActionData.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Windows.Storage;
using CS_CommonAPI;
using CS_CommonAPI.Class;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_MainEntry.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MainEntry : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Full analysis of CurrentFolderPath; path from obj is used only as the FolderPathList key
        /// once an image folder is confirmed. Any failure outside the inner try is written to the
        /// log by the outer catch and the method returns normally.
        /// </summary>
        private async void AnalyzeFolderAsync(object obj)
        {
            try
            {
                string path = (string)obj;
                // Queued without awaiting, so the popup may appear after the following process and
                // send steps have already started.
                Dispatcher.InvokeAsync(() =>
                {
                    UI_ScanImageText.Text = (string)FindResource("SIF_T_AnalyingImage");
                    UI_Popup_ScanImage.Visibility = Visibility.Visible;
                    DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)FindResource("SIF_T_LoadingImage");
                });
                // Ends an already running instance before the setup commands are sent.
                if (Process.GetProcessesByName("PELRAVEL_Smart Image Finder").Length != 0)
                    Taskkill("PELRAVEL_Smart Image Finder.exe");
                // Strips the literal assembly file name from the full assembly path, so
                // "D:\App\<name>.dll" becomes "D:\App". If the file is named differently, nothing
                // is removed and the whole path is sent.
                string AppPath = Assembly.GetExecutingAssembly().Location;
                string FullAppPath = System.IO.Path.GetFullPath(AppPath);
                byte[] SIF_FullAppPath_data = Encoding.UTF8.GetBytes(FullAppPath.Replace(@"\CalteLor Image Finder.dll", ""));
                // Each command is the DataCenter prefix followed by the UTF-8 text. With a 4-byte
                // prefix and 10 data bytes the array is 14 long: i = 0..3 copies the prefix and i
                // = 4..13 copies data[i - 4].
                byte[] SIF_FullAppPath_Command = new byte[DataCenter.SIF_SET_INSTALLPATH.Length + SIF_FullAppPath_data.Length];
                for (int i = 0; i < SIF_FullAppPath_Command.Length; i++)
                    SIF_FullAppPath_Command[i] = (i < DataCenter.SIF_SET_INSTALLPATH.Length) ? DataCenter.SIF_SET_INSTALLPATH[i] : SIF_FullAppPath_data[i - DataCenter.SIF_SET_INSTALLPATH.Length];
                C_Client.SendData(DataCenter.ComponentID, SIF_FullAppPath_Command);
                // Same prefix-plus-data layout, carrying the absolute form of dbpath.
                byte[] SIF_Local_Folder_data = Encoding.UTF8.GetBytes(System.IO.Path.GetFullPath(dbpath));
                byte[] SIF_Local_Folder_Command = new byte[DataCenter.SIF_WPF_LOCALFOLDER_SET.Length + SIF_Local_Folder_data.Length];
                for (int i = 0; i < SIF_Local_Folder_Command.Length; i++)
                    SIF_Local_Folder_Command[i] = (i < DataCenter.SIF_WPF_LOCALFOLDER_SET.Length) ? DataCenter.SIF_WPF_LOCALFOLDER_SET[i] : SIF_Local_Folder_data[i - DataCenter.SIF_WPF_LOCALFOLDER_SET.Length];
                C_Client.SendData(DataCenter.ComponentID, SIF_Local_Folder_Command);
                bool SaftyPath = true;
                char[] invalidPathChars = System.IO.Path.GetInvalidPathChars();
                // Decoding %XX sequences first means an escaped character is also caught. For
                // example "%27" becomes an apostrophe and fails the check below.
                string UnescapePath = Uri.UnescapeDataString(CurrentFolderPath);
                // Keeps looping after the first hit; any invalid character leaves SaftyPath false.
                foreach (var Cha in invalidPathChars)
                {
                    if (UnescapePath.Contains(Cha))
                    {
                        SaftyPath = false;
                    }
                }
                // 检查是否包含违法字符以及新增的 ' 字符
                if (UnescapePath.Contains('\''))
                {
                    SaftyPath = false; // 检测到 ' 字符
                }
                if (SaftyPath)
                {
                    // A folder already registered or missing on disk gets no analysis; only the
                    // popup is hidden.
                    if (!FolderPathList.ContainsKey(CurrentFolderPath) && Directory.Exists(CurrentFolderPath))
                    {
                        bool ImageSet = false;

                        try
                        {
                            // The StorageFolder is used only to list the direct subfolders; files
                            // are read with Directory.GetFiles.
                            StorageFolder folder = await StorageFolder.GetFolderFromPathAsync(CurrentFolderPath);
                            string[] FilesArray = Directory.GetFiles(CurrentFolderPath);



                            var folders = await folder.GetFoldersAsync();
                            if (FilesArray.Count() != 0)
                            {
                                // Matches when any lower-cased file path contains one of the
                                // listed extensions, so "A.JPG" counts. The folder is then written
                                // to the path table as "True"/"Import".
                                if (FilesArray.Where(w => w.ToLower().Contains(".jpg")).Any() || FilesArray.Where(w => w.ToLower().Contains(".png")).Any() || FilesArray.Where(w => w.ToLower().Contains(".jpeg")).Any() || FilesArray.Where(w => w.ToLower().Contains(".bmp")).Any() || FilesArray.Where(w => w.ToLower().Contains(".gif")).Any() || FilesArray.Where(w => w.ToLower().Contains(".tiff")).Any() || FilesArray.Where(w => w.ToLower().Contains(".tif")).Any())
                                {
                                    DataAccess.DataAccess.StorgePathtable(dbpath, CurrentFolderPath, "True", "Import");
                                    ImageSet = true;
                                }
                            }

                            // Only one level of subfolders is searched, and only when the folder
                            // itself had no match. The first subfolder holding an image stops the
                            // loop, and CurrentFolderPath, not the subfolder, is the path stored.
                            if (!ImageSet && folders.Count() != 0)
                            {
                                foreach (StorageFolder FileFolderPath in folders)
                                {
                                    FilesArray = Directory.GetFiles(FileFolderPath.Path);
                                    if (FilesArray.Count() != 0)
                                    {
                                        if (FilesArray.Where(w => w.ToLower().Contains(".jpg")).Any() || FilesArray.Where(w => w.ToLower().Contains(".png")).Any() || FilesArray.Where(w => w.ToLower().Contains(".jpeg")).Any() || FilesArray.Where(w => w.ToLower().Contains(".bmp")).Any() || FilesArray.Where(w => w.ToLower().Contains(".gif")).Any() || FilesArray.Where(w => w.ToLower().Contains(".tiff")).Any() || FilesArray.Where(w => w.ToLower().Contains(".tif")).Any())
                                        {
                                            DataAccess.DataAccess.StorgePathtable(dbpath, CurrentFolderPath, "True", "Import");
                                            ImageSet = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (ImageSet)
                            {
                                WriteLog(" | 【SELECTED PATH】 " + CurrentFolderPath);
                                processStartEvent.Start();

                                // 啟動分享目錄

                                byte[] SIF_Monitor_Data = Encoding.UTF8.GetBytes(AnalyserFolderPath(CurrentFolderPath));
                                // Prefix-plus-data command carrying the folder string returned by
                                // AnalyserFolderPath.
                                byte[] SIF_Monitor_Command = new byte[DataCenter.SIF_SET_CURRENT_FOLDER.Length + SIF_Monitor_Data.Length];
                                for (int i = 0; i < SIF_Monitor_Command.Length; i++)
                                    SIF_Monitor_Command[i] = (i < DataCenter.SIF_SET_CURRENT_FOLDER.Length) ? DataCenter.SIF_SET_CURRENT_FOLDER[i] : SIF_Monitor_Data[i - DataCenter.SIF_SET_CURRENT_FOLDER.Length];

                                // The "CurrentFolder" watcher is started before the current-folder
                                // command is passed; the reply in RecvData is not read afterwards.
                                C_WatcherHandler.StartWatcher(Analyze_Sataus_SIF_EventWatcher, "CurrentFolder");
                                byte[] RecvData = C_Client.SendData(DataCenter.ComponentID, SIF_Monitor_Command);

                                //獲取目前檔數
                                Dispatcher.InvokeAsync(() =>
                                {
                                    // The count is reset on the UI thread before the
                                    // "AnalyzeFileCount" watcher is started.
                                    DataCenter.AnalyzePage.Current_File_Count = 0;
                                });
                                C_WatcherHandler.StartWatcher(DataCenter.AnalyzePage.Current_File_EventWatcher, "AnalyzeFileCount");

                                // Update UI
                                Dispatcher.InvokeAsync(() => DataCenter.AnalyzePage.Show());
                                // Illumination runs on its own thread, so this method continues to
                                // the event command and the polling loop.
                                Thread Current_File_count = new Thread(DataCenter.AnalyzePage.Illumination);
                                Current_File_count.Start();

                                // Registering the key makes a later call with the same
                                // CurrentFolderPath value skip analysis at the FolderPathList
                                // check.
                                FolderPathList.Add(path, new List<string>() { "True", "Import" });

                                byte[] SIF_Event_data = Encoding.UTF8.GetBytes("Smart Image Finder_New Folder Analyze");
                                // Array.Resize keeps the existing bytes up to the new length, so
                                // the first 8 bytes of CMD_ActionData stay as they were and the
                                // text follows at offset 8. The 37-byte text gives a 45-byte
                                // array.
                                Array.Resize(ref DataCenter.CMD_ActionData, 0 + 8 + SIF_Event_data.Length);
                                Array.Copy(SIF_Event_data, 0, DataCenter.CMD_ActionData, 8, SIF_Event_data.Length);
                                byte[] SIF_Event_Return = C_Client.SendData(9999, DataCenter.CMD_ActionData);

                                // While Exe closed then Close Updat UI

                                int EXIT_Count = 0;
                                // Polls every 3 seconds while the named process is running. If it
                                // exits first, the loop ends without the cleanup below.
                                while (Process.GetProcessesByName("PELRAVEL_Smart Image Finder").Length > 0)
                                {
                                    Dispatcher.InvokeAsync(() =>
                                    {
                                        DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)TryFindResource("SIF_T_LoadingImage");
                                    });
                                    EXIT_Count++;
                                    // The count reaches 5 on the fifth pass, after four 3-second
                                    // delays, about 12 seconds after the first check.
                                    if (EXIT_Count == 3)
                                    {

                                    }
                                    else if (EXIT_Count == 5)
                                    {
                                        processStopEvent.Stop();
                                        // LoadAlready makes UI_ResultReLoad run at most once while
                                        // the flag stays true.
                                        if (!LoadAlready)
                                        {
                                            LoadAlready = true;
                                            UI_ResultReLoad();
                                        }
                                        WriteLog($" EXE Fail - Event end , Load Image...");
                                        // Invoke blocks until the search box, lastSearch and the
                                        // popup and icons are reset, and only then is the folder
                                        // watcher started.
                                        Dispatcher.Invoke(() =>
                                        {
                                            UIautoTextBox.Text = "";
                                            lastSearch = "";
                                            UI_Popup_ScanImage.Visibility = Visibility.Hidden;
                                            UINOSearchItemIcon.Visibility = Visibility.Hidden;
                                            UINOItemIcon.Visibility = Visibility.Hidden;
                                        });
                                        // while done triggle Folder change.
                                        FolderWatcher_Start(CurrentFolderPath);
                                        // Stops the watcher started before the current-folder
                                        // command, then leaves the loop.
                                        C_WatcherHandler.StopWatcher("Analyze_Sataus_SIF_EventWatcher");
                                        break;
                                    }
                                    await Task.Delay(3000);
                                }
                            }
                            else
                            {
                                // No image was found directly or in any direct subfolder, so only
                                // the popup is hidden and nothing is recorded.
                                Dispatcher.InvokeAsync(() => UI_Popup_ScanImage.Visibility = Visibility.Hidden);
                            }
                            folder = null;
                            FilesArray = null;
                            folders = null;
                        }
                        catch
                        {
                            // Errors from the storage calls or the commands only hide the popup;
                            // nothing is logged here.
                            Dispatcher.InvokeAsync(() => UI_Popup_ScanImage.Visibility = Visibility.Hidden);
                        }
                    }
                    else
                        Dispatcher.InvokeAsync(() => UI_Popup_ScanImage.Visibility = Visibility.Hidden);
                }
                else
                {
                    // A failed character check shows the warning box and hides the scan popup, and
                    // no folder work is done.
                    Dispatcher.InvokeAsync(() =>
                    {
                        UI_WaringTextBox.Text = "Select path contains illegal characters! \n ' | ? / \\ \" [ ] { } < >";
                        UI_Popup_WaringMessageBox.Visibility = Visibility.Visible;
                        UI_Popup_ScanImage.Visibility = Visibility.Hidden;

                    });
                }
            }
            catch (Exception EX)
            {
                // Only InnerException, Source and Message are logged, not the stack trace.
                WriteLog("\n\n\t[ ERROR ]\n"
                                    + "\tFunction : "
                                    + "AnalyzeFolderAsync"
                                    + "\n"
                                    + "\tInnerException : "
                                    +
                                    EX.InnerException
                                    + "\n"
                                    + "\tSource : "
                                    +
                                    EX.Source
                                    + "\n"
                                    + "\tMessage : "
                                    +
                                    EX.Message
                                    + "\n");
            }
            return;
        }

        /// <summary>
        /// Lighter pass over CurrentFolderPath that repeats the process kill, the two setup
        /// commands and the path checks. It then logs the path, resets and shows the analyze page
        /// and sends the same 8-byte-offset event command. There is no image search, no
        /// FolderPathList entry, no watcher and no polling, so calling it again with the same path
        /// repeats the work.
        /// </summary>
        private async void streamlineRefreshFolderAsync(object obj)
        {
            try
            {
                string path = (string)obj;
                Dispatcher.InvokeAsync(() =>
                {
                    UI_ScanImageText.Text = (string)FindResource("SIF_T_AnalyingImage");
                    UI_Popup_ScanImage.Visibility = Visibility.Visible;
                    DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)FindResource("SIF_T_LoadingImage");
                });
                // Ends a running instance before the setup commands, as in AnalyzeFolderAsync.
                if (Process.GetProcessesByName("PELRAVEL_Smart Image Finder").Length != 0)
                    Taskkill("PELRAVEL_Smart Image Finder.exe");
                string AppPath = Assembly.GetExecutingAssembly().Location;
                string FullAppPath = System.IO.Path.GetFullPath(AppPath);
                // Install folder is the full assembly path with the literal file name removed; the
                // command layout matches AnalyzeFolderAsync.
                byte[] SIF_FullAppPath_data = Encoding.UTF8.GetBytes(FullAppPath.Replace(@"\CalteLor Image Finder.dll", ""));
                byte[] SIF_FullAppPath_Command = new byte[DataCenter.SIF_SET_INSTALLPATH.Length + SIF_FullAppPath_data.Length];
                for (int i = 0; i < SIF_FullAppPath_Command.Length; i++)
                    SIF_FullAppPath_Command[i] = (i < DataCenter.SIF_SET_INSTALLPATH.Length) ? DataCenter.SIF_SET_INSTALLPATH[i] : SIF_FullAppPath_data[i - DataCenter.SIF_SET_INSTALLPATH.Length];
                C_Client.SendData(DataCenter.ComponentID, SIF_FullAppPath_Command);
                // Absolute dbpath, sent behind the local-folder prefix.
                byte[] SIF_Local_Folder_data = Encoding.UTF8.GetBytes(System.IO.Path.GetFullPath(dbpath));
                byte[] SIF_Local_Folder_Command = new byte[DataCenter.SIF_WPF_LOCALFOLDER_SET.Length + SIF_Local_Folder_data.Length];
                for (int i = 0; i < SIF_Local_Folder_Command.Length; i++)
                    SIF_Local_Folder_Command[i] = (i < DataCenter.SIF_WPF_LOCALFOLDER_SET.Length) ? DataCenter.SIF_WPF_LOCALFOLDER_SET[i] : SIF_Local_Folder_data[i - DataCenter.SIF_WPF_LOCALFOLDER_SET.Length];
                C_Client.SendData(DataCenter.ComponentID, SIF_Local_Folder_Command);
                bool SaftyPath = true;
                char[] invalidPathChars = System.IO.Path.GetInvalidPathChars();
                // Percent-escapes are decoded before checking, so "%27" is rejected as an
                // apostrophe.
                string UnescapePath = Uri.UnescapeDataString(CurrentFolderPath);
                foreach (var Cha in invalidPathChars)
                {
                    if (UnescapePath.Contains(Cha))
                    {
                        SaftyPath = false;
                    }
                }
                // 檢查是否包含違法字符以及新增的 ' 字符
                if (UnescapePath.Contains('\''))
                {
                    SaftyPath = false; // 检测到 ' 字符
                }
                if (SaftyPath)
                {
                    // Works only on an existing folder that AnalyzeFolderAsync has not registered.
                    if (!FolderPathList.ContainsKey(CurrentFolderPath) && Directory.Exists(CurrentFolderPath))
                    {
                        try
                        {

                            // The folder object, file list and subfolder list are loaded here, but
                            // no later step in this method reads them.
                            StorageFolder folder = await StorageFolder.GetFolderFromPathAsync(CurrentFolderPath);
                            string[] FilesArray = Directory.GetFiles(CurrentFolderPath);
                            var folders = await folder.GetFoldersAsync();

                            bool ImageSet = false;
                            WriteLog(" | 【SELECTED PATH】 " + CurrentFolderPath);

                            //Update UI
                            Dispatcher.InvokeAsync(() =>
                            {
                                // Resetting the count and showing the page share one UI-thread
                                // call, so they happen in that order.
                                DataCenter.AnalyzePage.Current_File_Count = 0;
                                DataCenter.AnalyzePage.Show();
                            });

                            byte[] SIF_Event_data = Encoding.UTF8.GetBytes("Smart Image Finder_New Folder Analyze");
                            // Resize keeps the first 8 bytes and the text is copied after them,
                            // giving 45 bytes as in AnalyzeFolderAsync.
                            Array.Resize(ref DataCenter.CMD_ActionData, 0 + 8 + SIF_Event_data.Length);
                            Array.Copy(SIF_Event_data, 0, DataCenter.CMD_ActionData, 8, SIF_Event_data.Length);
                            byte[] SIF_Event_Return = C_Client.SendData(9999, DataCenter.CMD_ActionData);
                        }
                        catch
                        {
                            // Failures inside this block only hide the popup, which otherwise
                            // stays visible from the start of the method.
                            Dispatcher.InvokeAsync(() => UI_Popup_ScanImage.Visibility = Visibility.Hidden);
                        }
                    }
                    else
                        Dispatcher.InvokeAsync(() => UI_Popup_ScanImage.Visibility = Visibility.Hidden);
                }
                else
                {
                    // The same warning as AnalyzeFolderAsync, shown when the decoded path holds an
                    // invalid character or an apostrophe.
                    Dispatcher.InvokeAsync(() =>
                    {
                        UI_WaringTextBox.Text = "Select path contains illegal characters! \n ' | ? / \\ \" [ ] { } < >";
                        UI_Popup_WaringMessageBox.Visibility = Visibility.Visible;
                        UI_Popup_ScanImage.Visibility = Visibility.Hidden;

                    });
                }
            }
            catch (Exception EX)
            {
                // The log entry uses the name "AnalyzeFolderAsync", so errors from both methods
                // appear under that name.
                WriteLog("\n\n\t[ ERROR ]\n"
                                    + "\tFunction : "
                                    + "AnalyzeFolderAsync"
                                    + "\n"
                                    + "\tInnerException : "
                                    +
                                    EX.InnerException
                                    + "\n"
                                    + "\tSource : "
                                    +
                                    EX.Source
                                    + "\n"
                                    + "\tMessage : "
                                    +
                                    EX.Message
                                    + "\n");
            }
            return;
        }
    }
}
