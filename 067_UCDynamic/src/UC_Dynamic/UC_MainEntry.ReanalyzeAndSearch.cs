/*
 * Runs three actions of the main entry control: starting a new analysis of the current folder,
 * opening a help link, and searching for similar images. Starting an analysis sends the install
 * path and the database path to the component over C_Client. It then checks the folder and starts
 * the analysis and its watchers. It shows the analysis page and polls for up to about 13 seconds
 * for the external analyzer process, falling back to loading existing results if that process
 * never appears. The image search compares perceptual hashes by Hamming distance, and each
 * finished action sends a fixed command message to target 9999 through the shared
 * DataCenter.CMD_ActionData buffer.
 */
using CS_CommonAPI;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Windows.Storage;
using Windows.System;
using UC_Dynamic.Helper;
using WPFPanel.WPFPanel.ControlWPF;
using static CS_CommonAPI.Component.PhotoEX.C_Jpg;
using static CS_CommonAPI.APIHelper;
using Microsoft.Win32;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_MainEntry.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MainEntry : UserControl
    {
        private async void AnalyzeFolderAsync_RE(object obj)
        {
            // The argument arrives as an object, so it is cast to string here; an argument that is
            // not a string throws and ends in the catch block.
            string path = (string)obj;

            try
            {
                // InvokeAsync queues this work on the UI thread without waiting, so the method
                // goes on while the popup is still being shown.
                Dispatcher.InvokeAsync(new Action(() =>
                {
                    UI_ScanImageText.Text = (string)FindResource("SIF_T_AnalyingImage");
                    UI_Popup_ScanImage.Visibility = Visibility.Visible;
                }));


                //檢查是否有分析中
                Process[] procsStop = Process.GetProcessesByName("PELRAVEL_Smart Image Finder");
                // Any analyzer process already running is killed before a new run starts.
                if (procsStop.Length != 0)
                    Taskkill("PELRAVEL_Smart Image Finder.exe");

                string assemblyFile = Assembly.GetExecutingAssembly().Location;
                string workingPath = System.IO.Path.GetFullPath(assemblyFile);
                byte[] _workingPath_;
                // Removing the DLL's file name from its full path leaves the folder it was loaded
                // from, which is sent as the install path.
                _workingPath_ = Encoding.UTF8.GetBytes(workingPath.Replace(@"\CalteLor Image Finder.dll", String.Empty));
                // The message is the command prefix followed by the payload. For example, a 4-byte
                // prefix and a 10-byte path give 14 bytes: indexes 0 to 3 copy the prefix, and
                // indexes 4 to 13 copy payload[i - 4].
                byte[] sendMessage = new byte[DataCenter.SIF_SET_INSTALLPATH.Length + _workingPath_.Length];
                for (int i = 0; i < sendMessage.Length; i++)
                {
                    if (i < DataCenter.SIF_SET_INSTALLPATH.Length)
                        sendMessage[i] = DataCenter.SIF_SET_INSTALLPATH[i];
                    else
                        sendMessage[i] = _workingPath_[i - DataCenter.SIF_SET_INSTALLPATH.Length];
                }
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, sendMessage);

                byte[] _dbpath;
                // The database path is made absolute, so the receiver does not depend on this
                // process's working directory.
                _dbpath = Encoding.UTF8.GetBytes(Path.GetFullPath(dbpath));

                // Same prefix-plus-payload layout as the install-path message, this time using the
                // local-folder command prefix.
                byte[] sendMessage2 = new byte[DataCenter.SIF_WPF_LOCALFOLDER_SET.Length + _dbpath.Length];
                for (int i = 0; i < sendMessage2.Length; i++)
                {
                    if (i < DataCenter.SIF_WPF_LOCALFOLDER_SET.Length)
                        sendMessage2[i] = DataCenter.SIF_WPF_LOCALFOLDER_SET[i];
                    else
                        sendMessage2[i] = _dbpath[i - DataCenter.SIF_WPF_LOCALFOLDER_SET.Length];
                }
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, sendMessage2);




                //確認路徑
                bool PatheLegal = true;
                char[] invalidPathChars = System.IO.Path.GetInvalidPathChars();

                // Percent-escapes are decoded before the check, so an encoded character such as
                // %27 is caught as an apostrophe.
                String StrToEvil = Uri.UnescapeDataString(CurrentFolderPath);

                foreach (char ch in invalidPathChars)
                {
                    if (StrToEvil.Contains(ch))
                    {
                        PatheLegal = false;
                    }
                }
                // The apostrophe is rejected separately because GetInvalidPathChars does not
                // include it.
                if (StrToEvil.Contains("'"))
                {
                    PatheLegal = false;
                }
                if (PatheLegal)
                {
                    bool Pathexists = Directory.Exists(CurrentFolderPath);

                    if (Pathexists)
                    {
                        // This throws if the Windows Runtime cannot open the folder, which sends
                        // control to the catch block; the folder object itself is only cleared
                        // later.
                        var selcetFolder = await Windows.Storage.StorageFolder.GetFolderFromPathAsync(CurrentFolderPath);

                        //確認路徑底下有沒有圖片
                        string[] fileList = Directory.GetFiles(CurrentFolderPath);
                        bool haveAnyimage = false;

                        if (fileList.Count() != 0)
                        {
                            // A file counts as an image when its lowercased full path contains one
                            // of the extensions anywhere, not only at the end. ".tif" also matches
                            // ".tiff", and an empty file list leaves haveAnyimage false.
                            if (fileList.Where(w => w.ToLower().Contains(".jpg")).Any() || fileList.Where(w => w.ToLower().Contains(".png")).Any() || fileList.Where(w => w.ToLower().Contains(".jpeg")).Any() || fileList.Where(w => w.ToLower().Contains(".bmp")).Any() || fileList.Where(w => w.ToLower().Contains(".gif")).Any() || fileList.Where(w => w.ToLower().Contains(".tiff")).Any() || fileList.Where(w => w.ToLower().Contains(".tif")).Any())
                                haveAnyimage = true;
                            else
                                haveAnyimage = false;
                        }
                        if (haveAnyimage)
                        {
                            WriteLog(" | 【SELECTED PATH】 " + CurrentFolderPath);

                            processStartEvent.Start();

                            //第一次分析
                            byte[] FolderPath;
                            // The folder path goes through AnalyserFolderPath before encoding, so
                            // the analyzer receives that form and not CurrentFolderPath itself.
                            FolderPath = Encoding.UTF8.GetBytes(AnalyserFolderPath(CurrentFolderPath));

                            byte[] sendMessage1 = new byte[DataCenter.SIF_SET_CURRENT_FOLDER.Length + FolderPath.Length];
                            for (int i = 0; i < sendMessage1.Length; i++)
                            {
                                if (i < DataCenter.SIF_SET_CURRENT_FOLDER.Length)
                                    sendMessage1[i] = DataCenter.SIF_SET_CURRENT_FOLDER[i];
                                else
                                    sendMessage1[i] = FolderPath[i - DataCenter.SIF_SET_CURRENT_FOLDER.Length];
                            }


                            #region 開始分析 或是送要連線事件

                            // The status watcher is registered before the folder command is sent,
                            // so events raised as soon as analysis starts are not missed.
                            C_WatcherHandler.StartWatcher(new C_WatcherHandler.Delegate_EventWatcher(Analyze_Sataus_SIF_EventWatcher), "CurrentFolder");

                            // The reply bytes are not inspected; success is judged later by
                            // whether the analyzer process appears.
                            byte[] receiveMessage = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, sendMessage1);

                            #endregion

                            #region 啟動監控

                            //Reset Current File Count

                            DataCenter.AnalyzePage.Current_File_Count = 0;

                            // The file counter is zeroed before its watcher starts, so counts
                            // shown on the analysis page begin from this run.
                            C_WatcherHandler.StartWatcher(new C_WatcherHandler.Delegate_EventWatcher(DataCenter.AnalyzePage.Current_File_EventWatcher), "AnalyzeFileCount");

                            #endregion

                            #region 開啟分析頁面

                            Dispatcher.InvokeAsync(new Action(() => { DataCenter.AnalyzePage.Show(); }));

                            // Illumination runs on its own thread so that it does not block this
                            // method or the UI thread.
                            Thread thread = new Thread(DataCenter.AnalyzePage.Illumination);
                            thread.Start();

                            #endregion


                            byte[] _ResetMsg_ = Encoding.UTF8.GetBytes(@"Smart Image Finder_New Folder Analyze");

                            // Array.Resize keeps the first 8 bytes of the shared buffer, and the
                            // text is copied in from offset 8. The 37-byte message gives a 45-byte
                            // buffer, replacing whatever longer or shorter payload a previous
                            // command left there.
                            Array.Resize(ref DataCenter.CMD_ActionData, 8 + _ResetMsg_.Length);
                            Array.Copy(_ResetMsg_, 0, DataCenter.CMD_ActionData, 8, _ResetMsg_.Length);

                            //AnalyzeFolder
                            byte[] ResetReturnMessage = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);

                            #region 判斷啟動結果

                            // After a 1 second wait, the loop checks every 3 seconds: at about 1,
                            // 4, 7, 10 and 13 seconds. The fifth failed check breaks out at once
                            // without a further delay.
                            await Task.Delay(1000);
                            //進去function info
                            int retryCount = 0;
                            while (Process.GetProcessesByName("PELRAVEL_Smart Image Finder").Length == 0)
                            {
                                // While the process is absent, the analysis page shows the
                                // loading-image text.
                                Dispatcher.InvokeAsync(new Action(() => { DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)TryFindResource("SIF_T_LoadingImage"); }));

                                retryCount++;
                                if (retryCount == 5)
                                {

                                    // LoadAlready makes UI_ResultReLoad run at most once, even if
                                    // this fallback is reached again on later runs.
                                    if (!LoadAlready)
                                    {
                                        LoadAlready = true;
                                        UI_ResultReLoad();
                                    }

                                    processStopEvent.Stop();

                                    WriteLog(" EXE Fail - Event end , Load Image...");
                                    // This is a blocking Invoke, unlike the other calls, so the
                                    // popup is hidden before the folder watcher starts.
                                    Dispatcher.Invoke(() => UI_Popup_ScanImage.Visibility = Visibility.Collapsed);
                                    // With the analyzer missing, a watcher is started on the
                                    // selected folder itself.
                                    FolderWatcher_Start(CurrentFolderPath);
                                    // Stops the watcher registered under this name and ends
                                    // polling.
                                    C_WatcherHandler.StopWatcher("Analyze_Sataus_SIF_EventWatcher");
                                    break;
                                }
                                await Task.Delay(3000);
                            }

                            #endregion
                        }
                        else
                        {
                            // A folder with no matching image files closes the popup without
                            // starting analysis or sending the command.
                            Dispatcher.InvokeAsync(new Action(() => UI_Popup_ScanImage.Visibility = Visibility.Collapsed));
                        }

                        selcetFolder = null;
                        fileList = null;
                    }
                    else
                    {
                        Dispatcher.InvokeAsync(new Action(() => UI_Popup_ScanImage.Visibility = Visibility.Collapsed));
                    }
                }
                else
                {
                    Dispatcher.InvokeAsync(new Action(() =>
                    {
                        // The warning text shows both the apostrophe and the platform's invalid
                        // path characters as reasons for rejection.
                        UI_WaringTextBox.Text = "Select path contains illegal characters! \n ' | ? / \\ \" [ ] { } < >";
                        UI_Popup_WaringMessageBox.Visibility = Visibility.Visible;
                        UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
                    }));
                }

            }
            catch (Exception ex)
            {
                // Every failure, including a folder the Windows Runtime cannot open, ends here,
                // goes to the log and hides the scan popup.
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t" + "[ ERROR ]" + "\n\t" + "Function : " + "AnalyzeFolderAsync_RE" + "\n\t" + "InnerException : " + ex.InnerException + "\n\t" + "Source : " + ex.Source + "\n\t" + "Message : " + ex.Message + "\n");
                Dispatcher.InvokeAsync(new Action(() => UI_Popup_ScanImage.Visibility = Visibility.Collapsed));
            }
        }


        private async void UI_VedioplayBtn_ClickAsync(object sender, RoutedEventArgs e)
        {
            try
            {
                // Finds this component's package entry by name; if it is missing, the index is -1
                // and nothing is launched.
                int _SIF_TagIndex = DataCenter.PlatformInfo.PackageData.DefinePackage.FindIndex(x => x.Component.Equals(DataCenter.ComponentName));
                if (_SIF_TagIndex > -1)
                {
                    // LCID 2052 is Simplified Chinese. For it, InstructionURL_2 is preferred and
                    // InstructionURL is the fallback; every other language uses InstructionURL
                    // only.
                    if (DataCenter.PlatformInfo.DisplayLCID == 2052)
                    {
                        string url = DataCenter.PlatformInfo.PackageData.DefinePackage[_SIF_TagIndex].InstructionURL_2;

                        if (url != null && !string.IsNullOrWhiteSpace(url))
                        {
                            // new Uri throws on a malformed address, and that ends in the logged
                            // catch below.
                            await Windows.System.Launcher.LaunchUriAsync(new Uri(url));
                        }
                        else
                        {
                            string key = DataCenter.PlatformInfo.PackageData.DefinePackage[_SIF_TagIndex].InstructionURL;

                            if (key != null && !string.IsNullOrWhiteSpace(key))
                            {
                                await Windows.System.Launcher.LaunchUriAsync(new Uri(key));
                            }
                        }
                    }
                    else
                    {
                        string key = DataCenter.PlatformInfo.PackageData.DefinePackage[_SIF_TagIndex].InstructionURL;

                        if (key != null && !string.IsNullOrWhiteSpace(key))
                        {
                            await Windows.System.Launcher.LaunchUriAsync(new Uri(key));
                        }

                    }







                }
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t" + "[ ERROR ]" + "\n\t" + "Function : " + "UI_VedioplayBtn_ClickAsync" + "\n\t" + "InnerException : " + ex.InnerException + "\n\t" + "Source : " + ex.Source + "\n\t" + "Message : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Any earlier text search is cleared first, so the result view shows only the image search
        /// results.
        /// </summary>
        private async void UIImageSearchButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                UIautoTextBox.Text = "";
                lastSearch = "";
                UINOSearchItemIcon.Visibility = Visibility.Collapsed;
                UIResultView.Visibility = Visibility.Visible;
                SearchresultList.Clear();
                CloseAutoSuggestionBox();

                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Title = "Select an Image";
                openFileDialog.FilterIndex = 1;
                string selectFile = null;
                openFileDialog.RestoreDirectory = true;
                // This filter lists the same seven extensions that the folder check accepts.
                openFileDialog.Filter = "Image Files|*.jpg;*.jpeg;*.png;*.gif;*.bmp;*.tiff;*.tif";
                bool? dialogResult = openFileDialog.ShowDialog();

                if (dialogResult == true)
                {
                    selectFile = openFileDialog.FileName;

                    UI_SearchItemPanel.Visibility = Visibility.Visible;
                    UI_ResultView_ScrollviewHeightChange();

                    if (SearchresultList != null || SearchresultList.Count() != 0)
                        SearchresultList.Clear();

                    // Cancelling the dialog skips all matching, but the command message below is
                    // still sent.
                    StorageFile searchFile = await StorageFile.GetFileFromPathAsync(selectFile);

                    ResultItemUserControl searchItem = new ResultItemUserControl();
                    searchItem.UpdateResultItemImage(searchFile);
                    // The chosen image is shown in the search panel using the image source
                    // produced by the temporary result item.
                    UISearchItemView.Source = searchItem.UI_RI_MainImage.Source;

                    //比對相似圖片
                    foreach (ResultItemUserControl item in DataBaseItemList)
                    {
                        int matchCount = 0;
                        // Items match when their hashes differ in fewer than 10 positions: a
                        // distance of 9 adds the item, and 10 does not. Each distance is written
                        // to the log.
                        int distance = HammingDistance(searchItem.Hashcode, item.Hashcode);
                        if (distance < 10)
                            matchCount++;

                        WriteLog(distance.ToString());

                        if (matchCount >= 1)
                            SearchresultList.Add(item);
                    }

                    WriteLog(SearchresultList.Count().ToString());

                    if (SearchresultList.Count() != 0)
                    {
                        ShowItemList = null;
                        // ToList makes a separate list, so later clearing of SearchresultList does
                        // not empty ShowItemList.
                        ShowItemList = SearchresultList.ToList();
                        WriteLog("ShowItemList:" + ShowItemList.Count().ToString());
                        UI_ReLoad_ResuleView(null, false);
                    }
                    else
                    {
                        // With no matches, the view's source is set to null so that no older
                        // results stay on screen.
                        UIResultView.ItemsSource = null;
                    }

                    searchFile = null;
                    searchItem = null;
                }

                byte[] _SearchMsg_ = Encoding.UTF8.GetBytes(@"Smart Image Finder_Smiliar Image Search");

                // Same resize-and-copy into the shared command buffer as in the analysis path,
                // here with the similar-image search message.
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + _SearchMsg_.Length);
                Array.Copy(_SearchMsg_, 0, DataCenter.CMD_ActionData, 8, _SearchMsg_.Length);

                byte[] SearchReturnMessage = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t" + "[ ERROR ]" + "\n\t" + "Function : " + "UIImageSearchButton_Click" + "\n\t" + "InnerException : " + ex.InnerException + "\n\t" + "Source : " + ex.Source + "\n\t" + "Message : " + ex.Message + "\n");
            }
        }

        private async void UIOpenMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no selection, selectItem is null, and the next line throws into the logged
                // catch.
                ResultItemUserControl selectItem = UIResultView.SelectedItem as ResultItemUserControl;

                // Path and FileName are joined with no separator, so Path must already end with
                // one.
                StorageFile selectFile = await StorageFile.GetFileFromPathAsync(selectItem.Path + selectItem.FileName);

                // Opens the file in its default application; the returned result is not used.
                bool launchResult = await Windows.System.Launcher.LaunchFileAsync(selectFile);
            }
            catch (Exception ex)
            {
                WriteLog("\n\n\t" + "[ ERROR ]" + "\n\t" + "Function : " + "UIOpenMenuItem_Click" + "\n\t" + "InnerException : " + ex.InnerException + "\n\t" + "Source : " + ex.Source + "\n\t" + "Message : " + ex.Message + "\n");
            }
        }
    }
}
