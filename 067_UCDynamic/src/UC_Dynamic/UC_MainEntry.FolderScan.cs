/*
 * Builds and refreshes the image result list for a WPF user control by combining a file map
 * (ImageList), a tag database and the registered folder map (FolderPathList). ScanFolder is the
 * main path: it queues one dispatcher job per ImageList key, and each job builds or reuses a
 * ResultItemUserControl, loads its tags into the shared TagSetlist counts, labels it with its
 * folder and stores it in DataBaseItemList and FileNameList. ScanFolder then refreshes the tag
 * views and filters. ScanTask does the same for the single file at CurrentFolderPath. sw_Created
 * responds to a new file or folder inside a registered folder marked "Import" by showing one
 * confirmation popup.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Converters;
using UC_Dynamic.Helper;
using Windows.Foundation;
using Windows.Storage;
using Windows.UI.Popups;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_MainEntry.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MainEntry : UserControl
    {
        #region - [New Feature - 抓檔案計畫] -
        private async void sw_Created(object sender, FileSystemEventArgs e)
        {
            try
            {
                // Creation events that arrive while MovedbyProgram is true are ignored, so only
                // outside changes raise a popup.
                if (MovedbyProgram == false)
                {
                    string movePath = e.FullPath;
                    string folderpath = "";
                    // Every key is tested with Contains and nothing breaks out of the loop, so the
                    // last matching key in enumeration order wins. For example, with keys C:\A and
                    // C:\A\B, a file in C:\A\B\x.png matches both, and the result depends on the
                    // key order.
                    foreach (string search in FolderPathList.Keys)
                    {
                        if (movePath.Contains(search))
                        {
                            folderpath = search;
                        }
                    }
                    // Index 1 of a folder's value list holds the mode string, and only folders
                    // whose mode is "Import" get a popup.
                    if (FolderPathList[folderpath][1] == "Import")
                    {
                        if (System.IO.File.Exists(movePath) == true)
                        {
                            StorageFile file = await StorageFile.GetFileFromPathAsync(movePath);

                            // FileType includes the leading dot and is lowercased before the
                            // check, so ".JPG" matches ".jpg". Any extension outside these seven
                            // image types is skipped silently.
                            if (file.FileType.ToLower() == ".jpg" || file.FileType.ToLower() == ".png" || file.FileType.ToLower() == ".jpeg" || file.FileType.ToLower() == ".bmp" || file.FileType.ToLower() == ".gif" || file.FileType.ToLower() == ".tiff" || file.FileType.ToLower() == ".tif")
                            {
                                // Each change is passed through UIResultView.Dispatcher.Invoke,
                                // which runs it synchronously on that control's thread. The
                                // handler therefore does not touch the popups directly from the
                                // thread that raised the event.
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_ImageDeleteMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_ImageRenameMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_RemoveMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_RemoveFolderMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_DeleteMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_moveMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_ReloadMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_WaringMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_AddTagMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_NewFolderMessageBox.Visibility = Visibility.Collapsed));
                                // All other popups are collapsed first, so the new-image prompt is
                                // the only one visible. It receives the matched folder path as its
                                // DataContext.
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_NewImageMessageBox.Visibility = Visibility.Visible));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_NewImageMessageBox.DataContext = folderpath));
                                WriteLog(" | [STATUS] New File / Folder Detected!");
                            }

                        }
                        else
                        {
                            // The created path is handled as a folder only when no file exists at
                            // it. In that case the new-folder prompt is shown, following the same
                            // collapse-then-show order.
                            if (Directory.Exists(movePath) == true)
                            {
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_ImageDeleteMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_ImageRenameMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_RemoveMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_RemoveFolderMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_DeleteMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_moveMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_ReloadMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_WaringMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_AddTagMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_NewImageMessageBox.Visibility = Visibility.Collapsed));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_NewFolderMessageBox.Visibility = Visibility.Visible));
                                UIResultView.Dispatcher.Invoke(new Action(() => UI_Popup_NewFolderMessageBox.DataContext = folderpath));
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { WriteLog(string.Concat(" | [ERROR] \n", ex.Message, "\n", ex.StackTrace)); }
        }

        /// <summary>
        /// 掃描資料夾, 增加新項目
        /// </summary>
        private async void ScanTask()
        {
            // The arrangement is read from settings here, whereas ScanFolder uses the Arrangement
            // member.
            string arrangement = UC_Dynamic.Properties.Settings.Default.Arrangement;
            StorageFile file = await StorageFile.GetFileFromPathAsync(CurrentFolderPath);

            // The file's full path is the duplicate key, so a file already in FileNameList is not
            // added twice. The view refresh below still runs in that case.
            if (FileNameList.Exists(name => name == file.Path) == false)
            {
                ResultItemUserControl resultItem = new ResultItemUserControl();
                resultItem.UpdateResultItemImage(file);
                resultItem.Path = file.Path;
                resultItem.FileName = file.Name;

                Windows.Storage.FileProperties.BasicProperties basicProperties = await file.GetBasicPropertiesAsync();


                // The path is trimmed back to its last backslash, which is kept. For example,
                // C:\Pics\a.jpg becomes C:\Pics\, and joining Path and FileName then rebuilds the
                // full path. Because the loop stops at index 1, index 0 is never removed.
                for (int j = resultItem.Path.Length - 1; j > 0; j--)
                {
                    if (resultItem.Path[j] != '\\')
                    {
                        resultItem.Path = resultItem.Path.Remove(j, 1);
                    }
                    else
                    {
                        break;
                    }
                }

                // Each single quote is doubled before the path is used as the tag lookup key. For
                // example, O'Neil.jpg becomes O''Neil.jpg.
                string dbStr = (resultItem.Path + resultItem.FileName).Replace("'", "''");
                List<string> tagdb = DataAccess.DataAccess.TagTableGetData(dbpath, dbStr);

                if (tagdb != null)
                {
                    foreach (string conceptTag in tagdb)
                    {
                        // A tag's name is the text before the first semicolon that has no slash in
                        // front of it. For example, "cat;x" gives "cat", while "a/;b" is not split
                        // at that semicolon. A new name is added with Count 1 and also offered as
                        // an autocomplete suggestion.
                        if (TagSetlist.Exists(x => System.Text.RegularExpressions.Regex.Split(conceptTag, "(?<!/);")[0] == x.Name) == false)
                        {
                            TagSetlist.Add(new TagSet { Name = System.Text.RegularExpressions.Regex.Split(conceptTag, "(?<!/);")[0], Count = 1 });
                            autoSuggestionList.Add(System.Text.RegularExpressions.Regex.Split(conceptTag, "(?<!/);")[0]);
                        }
                        else
                        {
                            // When the name already exists, only the first TagSet with that name
                            // has its count raised. The count therefore tracks how many scanned
                            // items carry the tag.
                            foreach (TagSet x in TagSetlist)
                            {
                                if (System.Text.RegularExpressions.Regex.Split(conceptTag, "(?<!/);")[0] == x.Name)
                                {
                                    x.Count += 1;
                                    break;
                                }
                            }
                        }
                    }
                    resultItem.TagData = tagdb;
                    resultItem.reLoadTagResult(resultItem.TagData);
                }
                else
                {
                    // With no tag data, the item is marked as having no result instead of keeping
                    // an empty tag list.
                    resultItem.AddNoResult();
                }

                //變更顯示顏色
                resultItem.updateResultColor(file);
                resultItem.Tooltipupdate();
                ResultItemSize(arrangement, ref resultItem);
                // The rebuilt Path plus FileName is checked again before the item is stored. This
                // keeps DataBaseItemList and FileNameList in step, one entry each per file.
                if (FileNameList.Exists(name => name == resultItem.Path + resultItem.FileName) == false)
                {
                    DataBaseItemList.Add(resultItem);
                    FileNameList.Add(resultItem.Path + resultItem.FileName);
                }
                basicProperties = null;
            }

            // The result view is reloaded and all four filter combo boxes are reset to their first
            // entry, so the newly added item is not hidden by an earlier filter.
            UI_ReLoad_ResuleView(null, false);
            UINOItemIcon.Dispatcher.Invoke(new Action(() => UINOItemIcon.Visibility = Visibility.Collapsed));
            UITypeFilterCombobox.Dispatcher.Invoke(new Action(() => UITypeFilterCombobox.SelectedIndex = 0));
            UISizeFilterCombobox.Dispatcher.Invoke(new Action(() => UISizeFilterCombobox.SelectedIndex = 0));
            UIColorFilterCombobox.Dispatcher.Invoke(new Action(() => UIColorFilterCombobox.SelectedIndex = 0));
            UIDateFilterCombobox.Dispatcher.Invoke(new Action(() => UIDateFilterCombobox.SelectedIndex = 0));
            Cursor = Cursors.Arrow;
            this.UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 掃描資料夾, 啟動任務
        /// </summary>
        private async Task ScanFolder()
        {
            // The wait cursor and the scan popup stay on until the end of this method.
            // ScanSuccessful becomes true only once a scan pass starts.
            Cursor = Cursors.Wait;
            ScanSuccessful = false;
            // "Name_less" is swapped for "Description" before any item is sized with Arrangement.
            if (Arrangement == "Name_less")
            {
                Arrangement = "Description";
            }

            UIMenuCollection_Export_BacktoThemeRoot_Click(null, null);


            this.UI_Popup_ScanImage.Visibility = Visibility.Visible;

            int count = 0;
            UIKeyword_Search.Text = "";

            //增加檔案數量檢查 / 僅在啟動不運行
            if (KeyStorage.IsRun == true)
            {
                // countFile is the number of ImageList keys. In low-memory mode both the total
                // count and the scan count are set to this same value.
                int countFile = ImageList.Keys.Count;
                WriteLog(" | [STATUS] AlreadyLoadCount: " + countFile.ToString());
                if (UC_Dynamic.Properties.Settings.Default.TryLowMemory == true)
                {
                    KeyStorage.ImageListTotalCount = ImageList.Keys.Count;

                    WriteLog(" | [STATUS] ScanCount: " + countFile.ToString());
                    KeyStorage.ImageListScanCount = countFile;
                }

                bool m_Scan = true;
                ScanSuccessful = true;
                // The list is rebuilt from scratch except in low-memory mode. There, existing
                // items are kept and reused by the branch further down.
                if (UC_Dynamic.Properties.Settings.Default.TryLowMemory == false)
                {
                    DataBaseItemList.Clear();
                }
                WriteLog(" | [FINDE] 找到項目: " + countFile.ToString());

                List<Task> Fff1 = new() { };
                BlockingCollection<string> ImageListBC = new(new ConcurrentQueue<string>());

                // Each key is copied into the queue before any job is queued. The loop below
                // enumerates the collection without consuming it.
                foreach (string fe in ImageList.Keys)
                {
                    ImageListBC.Add(fe);
                }

                // Each image is filled in by its own dispatcher call on the UI thread, so
                // DataBaseItemList, FileNameList, TagSetlist, FolderPathList and count are touched
                // from one thread.
                foreach (string temp in ImageListBC)
                {
                    ImageListGreaterInit = true;
                    // InvokeAsync with an async lambda yields a task that wraps the lambda's own
                    // task. Unwrap gives that inner task, so the WhenAll below waits until each
                    // item's awaits have finished, not just until each job has started.
                    Fff1.Add(Dispatcher.InvokeAsync(async () =>
                    {
                        try
                        {
                            ResultItemUserControl resultItem = new ResultItemUserControl();
                            // A key's file name is the text after its first '?', and the key's
                            // value is the full path. For example, a key ending "?a.jpg" gives
                            // FileName "a.jpg". A key without '?' throws, and the outer catch logs
                            // it.
                            resultItem.FileName = temp.ToString().Split(new char[] { '?' })[1];
                            resultItem.Path = ImageList[temp];

                            for (int j = resultItem.Path.Length - 1; j > 0; j--)
                            {
                                if (resultItem.Path[j] != '\\')
                                {
                                    resultItem.Path = resultItem.Path.Remove(j, 1);
                                }
                                else
                                {
                                    break;
                                }
                            }

                            // New items are built only when Path plus FileName is not already in
                            // DataBaseItemList. Otherwise the existing item is reused below.
                            if (DataBaseItemList.Exists(item => item.Path + item.FileName == resultItem.Path + resultItem.FileName) == false)
                            {
                                resultItem.UI_RI_ImageName.Text = resultItem.FileName;
                                try
                                {
                                    bool isItemExist = false;
                                    try
                                    {
                                        // A failure in the existence check is logged and treated
                                        // as "missing", and a missing file is skipped without
                                        // being added.
                                        isItemExist = System.IO.File.Exists(resultItem.Path + resultItem.FileName);
                                    }
                                    catch (Exception ex) { WriteLog(string.Concat(" | [ERROR] IsItemExist Fail \n", ex.Message)); }

                                    if (isItemExist == true)
                                    {
                                        StorageFile file = await StorageFile.GetFileFromPathAsync(resultItem.Path + resultItem.FileName);
                                        resultItem.UpdateResultItemImage(file);

                                        string dbStr = (resultItem.Path + resultItem.FileName).Replace("'", "''");
                                        List<string> tagdb = DataAccess.DataAccess.TagTableGetData(dbpath, dbStr);
                                        // Each item awaits twice for 100 ms. These awaits return
                                        // control to the dispatcher, so other queued items and UI
                                        // input run in between instead of blocking the thread for
                                        // the whole scan.
                                        await Task.Delay(100);

                                        if (tagdb != null)
                                        {
                                            foreach (string conceptTag in tagdb)
                                            {
                                                // This is the same tag-name counting as in ScanTask.
                                                // Because every job runs on the dispatcher thread,
                                                // the shared TagSetlist counts are updated one item
                                                // at a time.
                                                if (TagSetlist.Exists(x => System.Text.RegularExpressions.Regex.Split(conceptTag, "(?<!/);")[0] == x.Name) == false)
                                                {
                                                    TagSetlist.Add(new TagSet { Name = System.Text.RegularExpressions.Regex.Split(conceptTag, "(?<!/);")[0], Count = 1 });
                                                    autoSuggestionList.Add(System.Text.RegularExpressions.Regex.Split(conceptTag, "(?<!/);")[0]);
                                                }
                                                else
                                                {
                                                    foreach (TagSet x in TagSetlist)
                                                    {
                                                        if (System.Text.RegularExpressions.Regex.Split(conceptTag, "(?<!/);")[0] == x.Name)
                                                        {
                                                            x.Count += 1;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            resultItem.TagData = tagdb;
                                            resultItem.reLoadTagResult(resultItem.TagData);
                                        }
                                        else
                                        {
                                            resultItem.AddNoResult();
                                        }

                                        bool canloaditem = false;
                                        await Task.Delay(100);
                                        // updateResultColor returns whether the item can be
                                        // loaded. When it returns false, the item is dropped and
                                        // never reaches DataBaseItemList or FileNameList.
                                        canloaditem = resultItem.updateResultColor(file);
                                        if (canloaditem == true)
                                        {
                                            resultItem.Tooltipupdate();
                                            ResultItemSize(Arrangement, ref resultItem);
                                            // A registered folder matches with or without a
                                            // trailing backslash. For example, Path C:\Pics\
                                            // matches key C:\Pics through a + "\\", and the folder
                                            // path itself becomes the label.
                                            if (FolderPathList.Keys.Any(a => a == resultItem.Path) || FolderPathList.Keys.Any(a => a == resultItem.Path + "\\") || FolderPathList.Keys.Any(a => a + "\\" == resultItem.Path))
                                            {
                                                resultItem.Label = resultItem.Path;
                                            }
                                            else
                                            {
                                                // When no key matches exactly, the label is the last
                                                // key contained in the path, by the same last-match
                                                // rule as sw_Created.
                                                foreach (string x in FolderPathList.Keys)
                                                {
                                                    if (resultItem.Path.Contains(x))
                                                    {
                                                        resultItem.Label = x;
                                                    }
                                                }
                                            }

                                            // A folder that no key matches is registered with the
                                            // values "True" and "Move". Later items in the same
                                            // folder then match it exactly. Add cannot meet a
                                            // duplicate key here, because an equal key would
                                            // already have matched above.
                                            if (resultItem.Label == null || resultItem.Label == "")
                                            {
                                                resultItem.Label = resultItem.Path;
                                                FolderPathList.Add(resultItem.Path, new List<string> { "True", "Move" });
                                            }

                                            DataBaseItemList.Add(resultItem);
                                            FileNameList.Add(resultItem.Path + resultItem.FileName);
                                        }
                                        file = null;
                                    }
                                }
                                catch (Exception ex) { WriteLog(string.Concat(" | [ERROR] StorageFile Get Fail \n", ex.Message)); }
                            }
                            else
                            {
                                // An existing item is revived by clearing its Deleted flag, and
                                // its label is recomputed. Only the trailing-backslash form is
                                // tested here before the Contains fallback.
                                ResultItemUserControl image = DataBaseItemList.Where(w => w.Path + w.FileName == resultItem.Path + resultItem.FileName).First();
                                image.Deleted = false;
                                if (FolderPathList.Keys.Any(a => a + "\\" == image.Path))
                                {
                                    image.Label = image.Path;
                                }
                                else
                                {
                                    foreach (string x in FolderPathList.Keys)
                                    {
                                        if (image.Path.Contains(x))
                                        {
                                            image.Label = x;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Load errors are logged with the item's path, and the count below
                            // still increases, so a failed item still counts toward completion.
                            WriteLog(string.Concat("[Image Load Error] | ", ImageList[temp], "\n", e.Message));
                        }

                        count++;
                        // All jobs run on one thread, so count rises in order. The job that brings
                        // count to the key total sets wait to false.
                        if (count == ImageList.Keys.Count())
                        {
                            wait = false;
                        }
                    }).Task.Unwrap());
                }
                // The tag views are rebuilt only after every item job has finished, so they see
                // the final TagSetlist counts.
                await Task.WhenAll(Fff1);

                // The task list is cleared after the wait, and ImageListGreaterInit is set back to
                // false below once the tag views are refreshed.
                Fff1.Clear();

                UIResult_TagManage_AutoComplete_Init();
                TagToolView.DataContext = TagSetlist;

                // m_Scan is always true at this point, because this call is only reached from
                // inside the scan branch.
                FillFilterTag(m_Scan, TagSetlist);

                UIResult_TagCutView_Button(null, null);
                UIResult_TagManage_TagSetList_Reset();

                ImageListGreaterInit = false;
            }




            // The counts are taken after the scan, or directly from the current list when no scan
            // ran.
            ItemCount = DataBaseItemList.Count.ToString();
            KeyStorage.FilterItemCount = DataBaseItemList.Count;

            // The full filter runs on DataBaseItemList normally. In low-memory mode the search
            // filter runs on ResultItemList_Temp instead.
            if (UC_Dynamic.Properties.Settings.Default.TryLowMemory == false)
            { ApplyFilter(KeyStorage.GlobalFilter); }
            else
            { UIFilter_Search(ResultItemList_Temp, KeyStorage.GlobalFilter); }

            // The page is reset to 1 so paging starts at the beginning of the new result set.
            KeyStorage.GlobalPage = 1;

            KeyStorage.SearchCountChanged = KeyStorage.SearchListCount;

            this.UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
            Cursor = Cursors.Arrow;

            WriteLog(" | [STATUS] 檔案掃描完成");

            if (UC_Dynamic.Properties.Settings.Default.TryLowMemory == true)
            { UIResult_TagCutView_Button(null, null); }

            // Outside low-memory mode, every search box is emptied and the name filter is applied
            // with 0, so the rebuilt list starts unfiltered.
            if (UC_Dynamic.Properties.Settings.Default.TryLowMemory == false)
            {
                //重置
                UIKeyword_Search_AutoSuggestBox.Text = "";
                UIGlobalSearchBox_AutoSuggestBox.Text = "";
                UIGlobalTagSearchBox_AutoSuggestBox.Text = "";
                UIFilterSearchBox_AutoSuggestBox.Text = "";
                UIResult_TagManage_TagSetList_Reset();
                UI_filter("Name", 0);
                UIResult_TagCutView_Button(null, null);
            }
        }
        #endregion
    }
}
