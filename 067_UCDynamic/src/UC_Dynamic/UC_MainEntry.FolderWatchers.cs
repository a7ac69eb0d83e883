/*
 * Keeps the image list, its database rows and the folder watchers in step with changes on disk,
 * and reacts to the external analyzer program's lifecycle. FileSystemWatcher handlers catch
 * deletes and renames of tracked files. They update DataBaseItemList, FileNameList and
 * FolderPathList, change the database through DataAccess, and send UI text and popups to the
 * Dispatcher. WMI event handlers watch the analyzer process start and stop and a registry status
 * value; when analysis ends they reload results and restart the folder watcher. Small UI handlers
 * follow: a network check, tooltip suppression, a custom caret for the tag box, selection sync and
 * the scan spinner animation.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using UC_Dynamic.Helper;
using UC_Dynamic.Models;
using Point = System.Windows.Point;
using UC_Menucoupler;
using UC_Dynamic.UI;
using UC_Dynamic.Sub;
using DataAccess;
using static UC_Dynamic.DataCenter;
using All_In_One_ToolBox.ToolContainer;
using Forms1045.C_Component;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_MainEntry.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MainEntry : System.Windows.Controls.UserControl
    {
        #region 資料夾/檔案監控

        /// <summary>
        /// FileSystemWatcher 偵測檔案刪除
        /// </summary>
        private async void OnDeletedAsync(object sender, FileSystemEventArgs e)
        {
            // Every exception is swallowed here and in the inner block, so a failure while
            // handling one delete never escapes this async void handler.
            try
            {
                // Deletes made by the program's own file moves are skipped while MovedbyProgram is
                // set, so only outside deletions touch the list and database.
                if (MovedbyProgram == false)
                {
                    string DeleteFileName = e.Name;
                    string DeleteFilePath = e.FullPath;
                    // Awaiting the DispatcherOperation waits until the message text is set on the
                    // UI thread before the list is searched.
                    await Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Polish and Russian get inline text; every other language appends the
                        // SIF_T_isRemovefromtheFolder resource after the file name.
                        switch (DataCenter.PlatformInfo.DisplayLCID)
                        {
                            case (int)MULTILANGUAGE.Polandía:
                                UI_ImageDeleteTextBox.Text = $"Usunięto {DeleteFileName} z folderu";
                                break;
                            case (int)MULTILANGUAGE.Ruso:
                                UI_ImageDeleteTextBox.Text = $"Удалить {DeleteFileName} из папки";
                                break;
                            default:
                                UI_ImageDeleteTextBox.Text = $"{DeleteFileName} {this.FindResource("SIF_T_isRemovefromtheFolder")}";
                                break;
                        }
                    }));
                    try
                    {
                        // Linear search where an item matches when Path concatenated with FileName
                        // equals the deleted full path, so Path is expected to end with a
                        // separator; the break below means only the first match is handled.
                        for (int temp = 0; temp < DataBaseItemList.Count(); temp++)
                        {
                            ResultItemUserControl ResultItem = DataBaseItemList[temp];
                            if (ResultItem.Path + ResultItem.FileName == DeleteFilePath)
                            {
                                // Marked Deleted first so the Exists check below no longer counts
                                // this item as a live file under its key.
                                ResultItem.Deleted = true;
                                //刪除FolderPathList Folder Key
                                string filepath = "";
                                // The watcher key is the folder path when the folder was added as
                                // a whole, otherwise the file's own full path for a file added by
                                // itself.
                                if (FolderPathList.ContainsKey(ResultItem.Path))
                                {
                                    filepath = ResultItem.Path;
                                }
                                else
                                {
                                    filepath = ResultItem.Path + ResultItem.FileName;
                                }
                                foreach (string tag in ResultItem.TagData)
                                {
                                    // Single quotes are doubled before values reach the database
                                    // calls, e.g. a'b.png becomes a''b.png.
                                    var Replace_Name = (ResultItem.Path + ResultItem.FileName).Replace("'", "''");
                                    var Replace_Note = tag.Replace("'", "''");
                                    DataAccess.DataAccess.RemoveTagTable(dbpath, Replace_Name, Replace_Note);
                                }
                                // The FolderPathList entry and its watcher are dropped only when
                                // no non-deleted item still has that Path, so other live files in
                                // a folder keep it watched.
                                if (!DataBaseItemList.Exists(ex => ex.Path == filepath && !ex.Deleted))
                                {
                                    FolderPathList.Remove(filepath);
                                    FolderWatcher_Stop(filepath);
                                }
                                var Replace_FileName = ResultItem.FileName.Replace("'", "''");
                                // The image row is matched by the quote-doubled file name together
                                // with the item's folder path.
                                DataAccess.DataAccess.RemoveImageTable(dbpath, Replace_FileName, ResultItem.Path);
                                FileNameList.Remove(ResultItem.Path + ResultItem.FileName);

                                // The result view is rebuilt on the UI thread first, then the
                                // delete popup is shown with a blocking Invoke.
                                await Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    UI_ReLoad_ResuleView(null, false);
                                }));
                                UIResultView.Dispatcher.Invoke(new Action(() =>
                                {
                                    UI_Popup_ImageDeleteMessageBox.Visibility = Visibility.Visible;
                                }));

                                break;
                            }
                        }
                    }
                    catch { }
                    // Logged for every outside delete, including ones where no tracked item
                    // matched.
                    WriteLog(" | [STATUS] File Deleted Event!");
                }
            }
            catch { }
        }
        /// <summary>
        /// FileSystemWatcher 偵測檔案更名
        /// </summary>
        private void OnRenamedAsync(object sender, RenamedEventArgs e)
        {
            // Renames of files not in FileNameList are ignored, and any exception is swallowed.
            try
            {
                string NewFileName = e.Name;
                string OldFileName = e.OldName;
                string OldFilePath = e.OldFullPath;
                if (FileNameList.Contains(e.OldFullPath)) //重新命名
                {
                    // Japanese, Korean and Polish use inline text; other languages place the
                    // SIF_T_isRenameas resource between the old and new names.
                    switch (DataCenter.PlatformInfo.DisplayLCID)
                    {
                        case (int)MULTILANGUAGE.Japonia:
                            UIResultView.Dispatcher.Invoke(new Action(() => UI_ImageRenameTextBox.Text = $"{OldFileName}を{NewFileName}に名前変更します"));
                            break;
                        case (int)MULTILANGUAGE.Korea:
                            UIResultView.Dispatcher.Invoke(new Action(() => UI_ImageRenameTextBox.Text = $"{OldFileName}가{NewFileName}이름 변경됨"));
                            break;
                        case (int)MULTILANGUAGE.Polandía:
                            UIResultView.Dispatcher.Invoke(new Action(() => UI_ImageRenameTextBox.Text = $"Zmienion nazwę {OldFileName} na {NewFileName}"));
                            break;
                        default:
                            UIResultView.Dispatcher.Invoke(new Action(() => UI_ImageRenameTextBox.Text = $"{OldFileName} {this.FindResource("SIF_T_isRenameas")} {NewFileName}"));
                            break;
                    }
                    foreach (ResultItemUserControl ResultItem in DataBaseItemList)
                    {
                        if (ResultItem.Path + ResultItem.FileName == OldFilePath)
                        {
                            // The item change, database update and reload are queued to the UI
                            // thread; the lambda captures the locals of this event, so the queued
                            // work sees this rename's old and new names.
                            UIResultView.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ResultItem.FileName = NewFileName;
                                ResultItem.UI_RI_ImageName.Text = ResultItem.FileName;
                                var Replace_FileName = ResultItem.FileName.Replace("'", "''");
                                var Replace_ResultItem_Path = ResultItem.Path.Replace("'", "''");
                                // The old name, the new name and the path all have their quotes
                                // doubled.
                                DataAccess.DataAccess.ImageNameUpdate(dbpath, OldFileName.Replace("'", "''"), Replace_FileName, Replace_ResultItem_Path);
                                // Refreshed after FileName changes so the tooltip shows the new
                                // name.
                                ResultItem.Tooltipupdate();
                                UI_ReLoad_ResuleView(null, false);
                            }));
                            break;
                        }
                    }

                    // The old full path's entry is removed and the new full path is appended at
                    // the end of FileNameList.
                    for (int w = 0; w < FileNameList.Count(); w++)
                    {
                        if (FileNameList[w] == OldFilePath)
                        {
                            FileNameList.Remove(FileNameList[w]);
                            FileNameList.Add(e.FullPath);
                        }
                    }
                    UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_ImageRenameMessageBox.Visibility = Visibility.Visible));
                }

            }
            catch { }
        }
        /// <summary>
        /// FileSystemWatcher 偵測資料夾刪除 (After folder is remove, the dataBaseItemList contains images )
        /// </summary>
        private bool CheckFolderEmpty(string FolderPath)
        {
            // DataBaseItemList 中如果還有資料夾路徑的檔案，FolderWatcher 不 Stop
            if (DataBaseItemList.Exists(e => e.Path == FolderPath))
            {
                // Counts every item with this exact Path, including ones marked Deleted.
                return false;
            }
            return true;
        }
        /// <summary>
        /// 當資料夾 (路徑) 已沒有檔案時，掃除 FolderWatcher
        /// </summary>
        public void RemoveFolderWatcher(string FolderPath)
        {
            try
            {
                // Watchers are disposed only when CheckFolderEmpty finds no item with this Path.
                if (CheckFolderEmpty(FolderPath))
                {
                    for (int w = 0; w < FolderWatcherList.Count(); w++)
                    {
                        if (FolderWatcherList[w].Path == FolderPath)
                        {
                            // Disposed before removal so the watcher stops raising events once it
                            // leaves the list.
                            FolderWatcherList[w].Dispose();
                            FolderWatcherList.Remove(FolderWatcherList[w]);
                        }
                    }
                }
            }
            catch { }
        }
        #endregion 資料夾/檔案監控

        #region 第二代監控技術

        /// <summary>
        /// Runs on a WMI event thread when the watched registry value changes; it reads the
        /// analyzer's status string from the CurrentFolder value under HKLM in the 64-bit view and
        /// acts on three states.
        /// </summary>
        internal void Analyze_Sataus_SIF_EventWatcher(object sender, EventArrivedEventArgs e)
        {
            try
            {
                RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                    .OpenSubKey("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Smart Image Finder\\Data".Replace("\\", "\\\\"));
                // A missing key or value throws here and lands in the catch, which hides the scan
                // popup.
                string cuurentStatus = key.GetValue("CurrentFolder").ToString();

                // DONE means the full scan finished: results load once (LoadAlready guards
                // repeated DONE events), search state is cleared, watching restarts for
                // CurrentFolderPath and this registry watcher is stopped.
                if (cuurentStatus == "DONE")
                {
                    WriteLog($" | [STATUS] Analyzer Status Change - DONE");
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        UI_ScanImageText.Text = (string)this.FindResource("SIF_T_LoadingImage");
                    }));

                    if (!LoadAlready)
                    {
                        LoadAlready = true;
                        UI_ResultReLoad();
                    }

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        UIautoTextBox.Text = "";
                        lastSearch = "";
                        UINOSearchItemIcon.Visibility = Visibility.Collapsed;
                        // The no-item icon is hidden only when results exist.
                        if (DataBaseItemList.Count != 0)
                            UINOItemIcon.Visibility = Visibility.Collapsed;

                        CloseAutoSuggestionBox();
                    }));
                    FolderWatcher_Start(this.CurrentFolderPath);
                    C_WatcherHandler.StopWatcher(nameof(Analyze_Sataus_SIF_EventWatcher));
                }
                else if (cuurentStatus == "SINGLEDONE")
                {
                    // SINGLEDONE reloads only the single result and hides the analyze page; the
                    // folder watcher is not restarted on this path.
                    WriteLog($" | [STATUS] Analyzer Status Change - SINGLEDONE");
                    UI_Single_ResultReLoad();
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        DataCenter.AnalyzePage.Hide();
                    }));
                    C_WatcherHandler.StopWatcher(nameof(Analyze_Sataus_SIF_EventWatcher));
                }
                else if (cuurentStatus == "LoadFail")
                {
                    // LoadFail still reloads results and restarts folder watching, like DONE.
                    WriteLog($" | [ERROR] Analyzer Status Change - LoadFail");
                    // Invoke returns when the async lambda reaches its first await, so the
                    // 2-second delay does not hold back UI_ResultReLoad below.
                    this.Dispatcher.Invoke(new Action(async () =>
                    {
                        UI_ScanImageText.Text = (string)this.FindResource("SIF_T_LoadingImage");
                        DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)this.FindResource("SIF_T_SavingData");
                        await Task.Delay(2000);
                    }));
                    UI_ResultReLoad();

                    FolderWatcher_Start(this.CurrentFolderPath);
                    C_WatcherHandler.StopWatcher(nameof(Analyze_Sataus_SIF_EventWatcher));
                }
                // Cleared after any status value, including ones that match none of the branches.
                CheckEXERun = false;
            }
            catch (Exception ex)
            {
                // This runs on the watcher's thread, so the popup is touched through the Dispatcher.
                this.Dispatcher.Invoke(new Action(() => UI_Popup_ScanImage.Visibility = Visibility.Collapsed));
                WriteLog($" | [ERROR] Analyze_Sataus_SIF_EventWatcher Fail => {ex.Message}");
            }
        }

        #region 分析程式監控

        //監控分析程式啟動
        private void processStartEvent_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // TargetInstance carries the process object from the WMI creation event; its Name is
            // the executable file name.
            ManagementBaseObject targetInstance = (ManagementBaseObject)e.NewEvent["TargetInstance"];

            string processName = targetInstance["Name"]?.ToString();

            // When the analyzer executable starts, watching switches from start events to stop
            // events, so only one of the two runs at a time.
            if (processName.Contains("PELRAVEL_Smart Image Finder.exe"))
            {
                CheckEXERun = true;
                processStopEvent.Start();
                processStartEvent.Stop();
            }
            else
            {
                // Any other process start clears CheckEXERun.
                CheckEXERun = false;
            }
        }

        private void processStopEvent_EventArrived(object sender, EventArrivedEventArgs e)
        {
            ManagementBaseObject targetInstance = (ManagementBaseObject)e.NewEvent["TargetInstance"];

            string processName = targetInstance["Name"]?.ToString();

            // Matched without the .exe suffix, as a substring of the process name.
            if (processName.Contains("PELRAVEL_Smart Image Finder"))
            {
                RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                                    .OpenSubKey("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Smart Image Finder\\Data".Replace("\\", "\\\\"));
                string cuurentStatus = key.GetValue("CurrentFolder").ToString();
                // If the analyzer exited without reporting DONE, the component sends a
                // set-current-folder command carrying DONE on its behalf.
                if (cuurentStatus != "DONE")
                {
                    byte[] data = UTF8Encoding.UTF8.GetBytes("DONE");
                    byte[] senddata = new byte[DataCenter.SIF_SET_CURRENT_FOLDER.Length + data.Length];
                    // 合并数组
                    for (int i = 0; i < senddata.Length; i++)
                    {
                        // Builds prefix then payload: indexes below the SIF_SET_CURRENT_FOLDER
                        // length copy the prefix and the rest copy the UTF-8 bytes, e.g. a 3-byte
                        // prefix gives 3 + 4 = 7 bytes with DONE at indexes 3 to 6.
                        senddata[i] = i < DataCenter.SIF_SET_CURRENT_FOLDER.Length ? DataCenter.SIF_SET_CURRENT_FOLDER[i] : data[i - DataCenter.SIF_SET_CURRENT_FOLDER.Length];
                    }
                    var result = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, senddata);
                }
                CheckEXERun = false;
                // Stop watching for exits once the analyzer is gone.
                processStopEvent.Stop();
            }
        }

        /// <summary>
        /// When Windows reports right-handed menu drop alignment, reflection sets the private
        /// static field _menuDropAlignment to false so SystemParameters.MenuDropAlignment reads
        /// false for this process.
        /// </summary>
        public static void SetAlignment()
        {
            var alignment = SystemParameters.MenuDropAlignment;  // true or false

            if (alignment)
            {
                var t = typeof(SystemParameters);
                var field = t.GetField("_menuDropAlignment",
                                       BindingFlags.NonPublic | BindingFlags.Static);
                field.SetValue(null, false);

                alignment = SystemParameters.MenuDropAlignment;
            }
        }
        #endregion
        #endregion

        private void AvailabilityCallback(object sender, EventArgs e)
        {

            // Blocks the calling thread for 3 seconds before the connection check.
            Thread.Sleep(3000);

            //網路斷線影片
            uint lpdwFlags = 0;
            // InternetGetConnectedState from WinINet reports whether any connection exists; the
            // returned flags are not used.
            bool isNetworkAvailable = InternetGetConnectedState(ref lpdwFlags, 0);

            // The video button is shown only while a connection is reported.
            if (isNetworkAvailable)
                this.Dispatcher.Invoke(new Action(() => UI_VedioplayBtn.Visibility = Visibility.Visible));
            else
                this.Dispatcher.Invoke(new Action(() => UI_VedioplayBtn.Visibility = Visibility.Collapsed));

            WriteLog("AvailabilityCallback : isNetworkAvailable" + isNetworkAvailable.ToString());
        }

        private void UIAddFolderButton_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            // Cancels the tooltip when the pointer is not over the button, e.g. when it would open
            // from keyboard focus.
            if (!UIAddFolderButton.IsMouseOver)
            {
                e.Handled = true;
            }
        }

        private void UI_AddTagMenuItemTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // A custom caret element stands in for the text caret while the box has focus.
            AddTagCaret.Visibility = Visibility.Visible;
        }

        private void UI_AddTagMenuItemTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            AddTagCaret.Visibility = Visibility.Collapsed;
        }

        private void UI_AddTagMenuItemTextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            AddTagMenuItemTextBoxMoveCustomCaret();
        }

        private void AddTagMenuItemTextBoxMoveCustomCaret()//直接移動更新
        {
            // GetRectFromCharacterIndex can return infinite coordinates when no layout is
            // available; such an axis is skipped and the caret keeps its last position on it.
            Rect r = UI_AddTagMenuItemTextBox.GetRectFromCharacterIndex(UI_AddTagMenuItemTextBox.CaretIndex);
            Point location = r.Location;
            if (!double.IsInfinity(location.X))
            {
                // X is clamped so the caret never moves past 416, e.g. 430 becomes 416.
                if (location.X <= 416)
                    Canvas.SetLeft(AddTagCaret, location.X);
                else
                    Canvas.SetLeft(AddTagCaret, 416);
            }
            if (!double.IsInfinity(location.Y))
            {
                Canvas.SetTop(AddTagCaret, location.Y);
            }
        }

        private void UIResultView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Mirrors ListView selection into each item's IsSelected; the items are the
            // ResultItemUserControl instances themselves.
            foreach (ResultItemUserControl resultItemUserControl in UIResultView.Items)
            {
                resultItemUserControl.IsSelected = UIResultView.SelectedItems.Contains(resultItemUserControl);
            }
        }

        private void UI_ScanImage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // On hide the spin storyboard is stopped, removed and released; on show SpinStoryboard
            // is loaded fresh and started, so hiding expects an earlier show to have set
            // storyboard.
            if (UI_Popup_ScanImage.Visibility == Visibility.Collapsed)
            {
                storyboard.Stop(UI_ScanImage);
                storyboard.Remove(UI_ScanImage);
                storyboard = null;
                UI_ScanImage.IsEnabled = false;
            }
            else if (UI_Popup_ScanImage.Visibility == Visibility.Visible)
            {
                storyboard = (Storyboard)FindResource("SpinStoryboard");
                storyboard.Begin(UI_ScanImage);
                UI_ScanImage.IsEnabled = true;
            }
        }
    }
}
