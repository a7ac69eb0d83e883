/*
 * Runs three of the main screen's actions and the context-menu open for a search result. A folder
 * analysis validates the chosen path, sends install, data and folder paths to the client as byte
 * commands, starts status watchers and the analysis page, then waits for a helper process and
 * falls back to loading results locally if it never appears. An image search compares the
 * perceptual hash of a picked file against every loaded database item. The video button opens an
 * instruction URL chosen by display language. Each handler catches all exceptions and writes them
 * to the log instead of rethrowing.
 */
using Microsoft.Win32;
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
using System.Windows.Markup;
using System.Windows.Threading;
using QuavaZa.Helper;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.System;
using CS_CommonAPI;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace QuavaZa
{
    public partial class UC_MainEntry : UserControl, IComponentConnector
    {        
        /// <summary>
        /// Entry point for analysing CurrentFolderPath; being async void, any exception escaping
        /// the try would be unobservable, so the whole body sits inside it. The scan popup is shown
        /// first and closed on every path except the one where the helper process starts.
        /// </summary>
        async void AnalyzeFolderAsync_RE(object obj)
        {
            try
            {
                var strobj = (string)obj;

                // Queued without awaiting, so the popup text is set on the UI thread while the
                // commands below are already being built and sent.
                Dispatcher.InvokeAsync(() =>
                {
                    UI_ScanImageText.Text = (string)this.FindResource("SIF_T_AnalyingImage");
                    UI_Popup_ScanImage.Visibility = Visibility.Visible;
                });

                // close existing execute file
                if (Process.GetProcessesByName("PELRAVEL_Smart Image Finder").Length > 0)
                {
                    // Stops a running helper before new install and data paths are pushed, so the
                    // next run starts against the new settings.
                    Taskkill("PELRAVEL_Smart Image Finder.exe");
                }

                //set install path
                string pathstr = Path.GetFullPath(Assembly.GetExecutingAssembly().Location);
                // Strips the DLL file name to leave the install folder; if the assembly has a
                // different file name, the full path is sent unchanged.
                byte[] path = Encoding.UTF8.GetBytes(pathstr.Replace(@"\CalteLor Image Finder.dll", ""));
                // Each command is the fixed prefix bytes followed by the UTF-8 payload. For
                // example, a 4-byte prefix and a 10-byte path give 14 bytes: indexes 0 to 3 come
                // from the prefix and 4 to 13 from path[i - 4].
                byte[] cmd = new byte[DataCenter.SIF_SET_INSTALLPATH.Length + path.Length];
                for (int i = 0; i < cmd.Length; i++)
                    cmd[i] = (i < DataCenter.SIF_SET_INSTALLPATH.Length ? DataCenter.SIF_SET_INSTALLPATH[i] : path[i - DataCenter.SIF_SET_INSTALLPATH.Length]);
                C_Client.SendData(DataCenter.ComponentID, cmd);

                //set current ocr data path
                byte[] wpflocal = Encoding.UTF8.GetBytes(Path.GetFullPath(dbpath));
                // Same prefix-plus-payload layout as the install-path command, here carrying the
                // full path of dbpath.
                byte[] wpfcmd = new byte[DataCenter.SIF_WPF_LOCALFOLDER_SET.Length + wpflocal.Length];
                for (int i = 0; i < wpfcmd.Length; i++)
                    wpfcmd[i] = (i < DataCenter.SIF_WPF_LOCALFOLDER_SET.Length ? DataCenter.SIF_WPF_LOCALFOLDER_SET[i] : wpflocal[i - DataCenter.SIF_WPF_LOCALFOLDER_SET.Length]);
                C_Client.SendData(DataCenter.ComponentID, wpfcmd);

                // Starts true and is cleared by any invalid path character or an apostrophe; one
                // hit is enough to reject the folder.
                bool noIllegalCharacter = true;

                char[] illegalCharacters = Path.GetInvalidPathChars();
                // The check runs on the unescaped text, so an encoded apostrophe such as %27
                // becomes ' and is rejected, while Directory.Exists below still uses the raw path.
                string decodedString = Uri.UnescapeDataString(CurrentFolderPath);

                foreach (char c in illegalCharacters)
                {
                    if (decodedString.Contains(c))
                    {
                        noIllegalCharacter = false;
                    }
                }
                if (decodedString.Contains("'"))
                {
                    noIllegalCharacter = false;
                }

                if (noIllegalCharacter)
                {
                    if (Directory.Exists(CurrentFolderPath))
                    {
                        // The result is not kept; the await only lets a folder that the storage
                        // API cannot open fail into the catch before any command is sent.
                        await Windows.Storage.StorageFolder.GetFolderFromPathAsync(CurrentFolderPath);

                        // Only files directly in the folder are listed; subfolders are not
                        // searched here.
                        string[] fileArray = Directory.GetFiles(CurrentFolderPath);
                        // Check if there are image files of unsupported formats
                        bool hasUnsupportedImage = ContainsUnsupportedImageFormat(CurrentFolderPath);

                        bool hasSupportedImage = false;

                        // An empty folder skips the extension test and ends in the no-image
                        // warning.
                        if (fileArray.Count() > 0)
                        {
                            // Matches an extension anywhere in the lower-cased full path, so
                            // photo.jpg.txt also counts as an image.
                            if (fileArray.Where(w => w.ToLower().Contains(".jpg")).Any()
                                || fileArray.Where(w => w.ToLower().Contains(".png")).Any()
                                || fileArray.Where(w => w.ToLower().Contains(".jpeg")).Any()
                                || fileArray.Where(w => w.ToLower().Contains(".bmp")).Any()
                                || fileArray.Where(w => w.ToLower().Contains(".gif")).Any()
                                || fileArray.Where(w => w.ToLower().Contains(".tiff")).Any()
                                || fileArray.Where(w => w.ToLower().Contains(".tif")).Any())
                            {
                                hasSupportedImage = true;
                            }
                        }

                        if (hasSupportedImage)
                        {
                            // Everything in this branch runs only when at least one supported
                            // image was found.
                            WriteLog(" | 【SELECTED PATH】 " + CurrentFolderPath);
                            processStartEvent.Start();
                            // Doubled backslashes are collapsed, so an escaped path such as
                            // C:\\\\Pics becomes C:\\Pics before it is sent. A leading network
                            // share pair is kept.
                            byte[] path_cmd = Encoding.UTF8.GetBytes(AnalyserFolderPath(CurrentFolderPath));
                            // Same prefix-plus-payload layout, carrying the folder path after
                            // backslash collapsing.
                            byte[] bytedata = new byte[DataCenter.SIF_SET_CURRENT_FOLDER.Length + path_cmd.Length];
                            for (int i = 0; i < bytedata.Length; i++)
                                bytedata[i] = (i < DataCenter.SIF_SET_CURRENT_FOLDER.Length ? DataCenter.SIF_SET_CURRENT_FOLDER[i] : path_cmd[i - DataCenter.SIF_SET_CURRENT_FOLDER.Length]);

                            // The status watcher is registered before the folder command is sent.
                            C_WatcherHandler.StartWatcher(Analyze_Sataus_SIF_EventWatcher, "CurrentFolder");
                            C_Client.SendData(DataCenter.ComponentID, bytedata);

                            // Resets the per-run file counter before its watcher starts, so
                            // progress counts from zero for each analysis.
                            DataCenter.AnalyzePage.Current_File_Count = 0;
                            C_WatcherHandler.StartWatcher(DataCenter.AnalyzePage.Current_File_EventWatcher, "AnalyzeFileCount");

                            Dispatcher.InvokeAsync(() =>
                            {
                                // Shown through the dispatcher because this method continues on
                                // whatever thread the awaits resume on.
                                DataCenter.AnalyzePage.Show();
                            });
                            // Illumination runs on its own thread, so it does not block the
                            // dispatcher while the page is shown.
                            Thread btLoadingThread = new Thread(DataCenter.AnalyzePage.Illumination);
                            btLoadingThread.Start();

                            // Unsupported files only add a warning; the analysis of the supported
                            // images still goes ahead.
                            if (hasUnsupportedImage)
                            {
                                Dispatcher.InvokeAsync(ShowUnsupportedImageFormatWarning);
                            }

                            // 通知執行檔資料夾已掃描
									byte[] sifkeyc = Encoding.UTF8.GetBytes("Smart Image Finder_New Folder Analyze");
                            // The buffer is grown or shrunk to 8 bytes plus the text, keeping its
                            // existing first 8 bytes; the text is written from offset 8. A 37-byte
                            // name gives a 45-byte buffer.
                            Array.Resize(ref DataCenter.CMD_ActionData, 8 + sifkeyc.Length);
                            Array.Copy(sifkeyc, 0, DataCenter.CMD_ActionData, 8, sifkeyc.Length);
                            C_Client.SendData(9999, DataCenter.CMD_ActionData);

                            // Gives the helper a second to start before the first process check.
                            await Task.Delay(1000);

                            // Counts failed process checks; the fifth one triggers the local
                            // fallback.
                            int cmd_end = 0;
                            // Polls until the helper process exists. Checks happen at about 1, 4,
                            // 7, 10 and 13 seconds, so the fallback runs about 13 seconds after
                            // the notification. If the process appears earlier, the loop ends and
                            // the popup stays for the running analysis.
                            while (Process.GetProcessesByName("PELRAVEL_Smart Image Finder").Length == 0)
                            {
                                Dispatcher.InvokeAsync(() =>
                                {
                                    DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)TryFindResource("SIF_T_LoadingImage");
                                });
                                cmd_end++;
                                if (cmd_end == 5)
                                {
                                    // LoadAlready makes UI_ResultReLoad run at most once, even if
                                    // several analyses hit the fallback.
                                    if (!LoadAlready)
                                    {
                                        LoadAlready = true;
                                        UI_ResultReLoad();
                                    }

                                    processStopEvent.Stop();
                                    WriteLog(" EXE Fail - Event end , Load Image...");
                                    // Invoke, not InvokeAsync, so the popup is hidden before the
                                    // folder watcher starts and the status watcher is stopped.
                                    Dispatcher.Invoke(() =>
                                    {
                                        UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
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
                            // Reached when files exist but none has an accepted extension, or the
                            // folder is empty.
                            Dispatcher.InvokeAsync(ShowNoImageWarning);
                        }
                    }
                    else
                    {
                        // A folder that no longer exists only closes the popup; no message is
                        // shown.
                        Dispatcher.InvokeAsync(() =>
                        {
                            UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
                        });
                    }
                }
                else
                {
                    Dispatcher.InvokeAsync(() =>
                    {
                        // The text lists the characters the user should avoid; the actual test is
                        // Path.GetInvalidPathChars plus the apostrophe.
                        UI_WaringTextBox.Text = "Select path contains illegal characters! " + "\n" + @" ' | ? / \ "" [ ] { } < >";
                        UI_Popup_WaringMessageBox.Visibility = Visibility.Visible;
                        UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
                    });
                }

            }
            catch (Exception ex)
            {
                // Every failure in the analysis run ends here, is logged and the scan popup is
                // closed.
                Dispatcher.InvokeAsync(() =>
                {
                    UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
                });
                // Logged through DataCenter.SIF_MainEntry, using the same block layout as the
                // other handlers: function name, inner exception, source and message.
                DataCenter.SIF_MainEntry.WriteLog("\n\n" + "\t[ ERROR ]" + "\n" +
                                                    "\t" + "Function : AnalyzeFolderAsync_RE" + "\n" +
                                                    "\t" + "InnerException : " + ex.InnerException + "\n" +
                                                    "\t" + "Source : " + ex.Source + "\n" +
                                                    "\t" + "Message : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Opens the instruction link for the package whose Component equals
        /// DataCenter.ComponentName; nothing happens if no package matches or no usable URL is set.
        /// </summary>
        private async void UI_VedioplayBtn_ClickAsync(object sender, RoutedEventArgs e)
        {
            try
            {
                // FindIndex returns -1 when no package matches, which skips the whole lookup.
                int FindTolalVersion = DataCenter.PlatformInfo.PackageData.DefinePackage.FindIndex(x => x.Component.Equals(DataCenter.ComponentName));
                if (FindTolalVersion > -1)
                {
                    // For display LCID 2052 (Simplified Chinese), InstructionURL_2 is preferred,
                    // with InstructionURL as the fallback when it is blank.
                    if (DataCenter.PlatformInfo.DisplayLCID == 2052)
                    {
                        string LaunchUrl = DataCenter.PlatformInfo.PackageData.DefinePackage[FindTolalVersion].InstructionURL_2;
                        if (LaunchUrl != null && !string.IsNullOrWhiteSpace(LaunchUrl))
                        {
                            // A malformed URL makes the Uri constructor throw, which ends in the
                            // log below.
                            await Windows.System.Launcher.LaunchUriAsync(new Uri(LaunchUrl));
                        }
                        else
                        {
                            string DefaultUrl = DataCenter.PlatformInfo.PackageData.DefinePackage[FindTolalVersion].InstructionURL;
                            if (DefaultUrl != null && !string.IsNullOrWhiteSpace(DefaultUrl))
                            {
                                await Windows.System.Launcher.LaunchUriAsync(new Uri(DefaultUrl));
                            }
                        }
                    }
                    else
                    {
                        // Every other display language uses only InstructionURL, with no fallback.
                        string LaunchUrl = DataCenter.PlatformInfo.PackageData.DefinePackage[FindTolalVersion].InstructionURL;
                        if (LaunchUrl != null && !string.IsNullOrWhiteSpace(LaunchUrl))
                        {
                            await Windows.System.Launcher.LaunchUriAsync(new Uri(LaunchUrl));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n" + "\t[ ERROR ]" + "\n" +
                                                    "\t" + "Function : UI_VedioplayBtn_ClickAsync" + "\n" +
                                                    "\t" + "InnerException : " + ex.InnerException + "\n" +
                                                    "\t" + "Source : " + ex.Source + "\n" +
                                                    "\t" + "Message : " + ex.Message + "\n");
            }
        }
        
        /// <summary>
        /// Replaces the text search with a similar-image search: it clears the query and results,
        /// lets the user pick one image, and lists every database item whose hash is close to it.
        /// </summary>
        private async void UIImageSearchButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing lastSearch and the result list first means a cancelled dialog leaves an
                // empty result view, not the previous text search.
                UIautoTextBox.Text = "";
                lastSearch = "";
                UINOSearchItemIcon.Visibility = Visibility.Collapsed;
                UIResultView.Visibility = Visibility.Visible;
                SearchresultList.Clear();
                CloseAutoSuggestionBox();

                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Title = "Select an Image";
                openFileDialog.FilterIndex = 1;
                openFileDialog.RestoreDirectory = true;

                // The accepted extensions match the ones the folder analysis treats as supported.
                openFileDialog.Filter = "Image Files|*.jpg;*.jpeg;*.png;*.gif;*.bmp;*.tiff;*.tif";

                if (openFileDialog.ShowDialog() == true)
                {
                    string filePath = openFileDialog.FileName;

                    // The search-item panel is shown before the layout height is recalculated, so
                    // the scroll view is sized with the panel visible.
                    UI_SearchItemPanel.Visibility = Visibility.Visible;
                    UI_ResultView_ScrollviewHeightChange();

                    if (SearchresultList != null || SearchresultList.Count() != 0)
                    {
                        SearchresultList.Clear();
                    }

                    // The picked file goes into a throwaway ResultItemUserControl; its Hashcode
                    // and preview image are read after UpdateResultItemImage.
                    StorageFile storageFile = await Windows.Storage.StorageFile.GetFileFromPathAsync(filePath);                    
                    ResultItemUserControl searchimage = new ResultItemUserControl();
                    searchimage.UpdateResultItemImage(storageFile);

                    // ImageSearch
                    UISearchItemView.Source = searchimage.UI_RI_MainImage.Source;

                    // Linear scan over all loaded items, so the cost grows with DataBaseItemList.
                    foreach (ResultItemUserControl tmpDataBaseItem in DataBaseItemList)
                    {
                        // Reset for each item, so it is only ever 0 or 1 and the test below is
                        // equivalent to Similar < 10.
                        int Match = 0;
                        
                        int Similar = HammingDistance(searchimage.Hashcode, tmpDataBaseItem.Hashcode);
                        
                        // Hamming distance between hashes: 9 differing bits counts as a match and
                        // 10 does not.
                        if (Similar < 10)
                        {
                            Match++;
                        }

                        // Logs every distance, one entry per database item.
                        WriteLog(Similar.ToString());

                        if (Match >= 1)
                        {
                            SearchresultList.Add(tmpDataBaseItem);
                        }
                    }

                    

                    WriteLog(SearchresultList.Count().ToString());
                    
                    if(SearchresultList.Count() != 0)
                    {                                             
                        // ShowItemList gets a separate list copy, so later clearing
                        // SearchresultList does not empty what is displayed.
                        ShowItemList = null;
                        ShowItemList = SearchresultList.ToList();
                        WriteLog("ShowItemList:" + ShowItemList.Count().ToString());
                        UI_ReLoad_ResuleView(null, false);
                    }
                    else
                    {
                        // No matches unbinds the view, so no stale items remain.
                        UIResultView.ItemsSource = null;
                    }
                }

                // Outside the dialog check, so this action notice is sent even when the dialog is
                // cancelled; the buffer layout is the same as in the folder analysis.
                byte[] bytedata = Encoding.UTF8.GetBytes("Smart Image Finder_Smiliar Image Search");
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + bytedata.Length);
                Array.Copy(bytedata, 0, DataCenter.CMD_ActionData, 8, bytedata.Length);
                C_Client.SendData(9999, DataCenter.CMD_ActionData);
            }
            catch (Exception exc)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n" + "\t[ ERROR ]" + "\n" +
                                                    "\t" + "Function : UIImageSearchButton_Click" + "\n" +
                                                    "\t" + "InnerException : " + exc.InnerException + "\n" +
                                                    "\t" + "Source : " + exc.Source + "\n" +
                                                    "\t" + "Message : " + exc.Message + "\n");
            }
        }

        /// <summary>
        /// Opens the selected result with the system's default app for its file type.
        /// </summary>
        private async void UIOpenMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The as-cast gives null when nothing is selected; the following member access
                // then throws and is logged.
                ResultItemUserControl item = UIResultView.SelectedItem as ResultItemUserControl;
                
                // The full path is built by plain concatenation, so item.Path must end with a
                // separator for the file to be found.
                StorageFile storageFile = await Windows.Storage.StorageFile.GetFileFromPathAsync(item.Path + item.FileName);
                await Launcher.LaunchFileAsync(storageFile);
            }
            catch (Exception exc)
            {
                WriteLog("\n\n" + "\t[ ERROR ]" + "\n" +
                                  "\t" + "Function : UIOpenMenuItem_Click" + "\n" +
                                  "\t" + "InnerException : " + exc.InnerException + "\n" +
                                  "\t" + "Source : " + exc.Source + "\n" +
                                  "\t" + "Message : " + exc.Message + "\n");
            }
        }
    }    
}
