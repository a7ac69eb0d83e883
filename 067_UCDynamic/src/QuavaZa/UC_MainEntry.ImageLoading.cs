/*
 * Turns image files into result items for the main view, and reacts to new files in watched
 * folders. NewFileAdded handles file-system events and finds the watched root that contains the
 * path. When that root's second setting is "Import", it shows a new-image or new-folder prompt and
 * hides the other listed popups first. LoadImage walks ImageList: it revives items already in
 * DataBaseItemList and builds new ones from disk and the tag table, tallying tag names into
 * TagSetlist and autoSuggestionList. UI_ReLoad_CurrentImage does the same for the single file
 * named by CurrentFolderPath, then refreshes the view and resets the filters. DataBaseItemList and
 * FileNameList grow together: each added item also puts its directory plus file name into
 * FileNameList.
 */
using CS_CommonAPI;
using DataAccess;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using QuavaZa.Helper;
using FileInfo = System.IO.FileInfo;
using Image = System.Windows.Controls.Image;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;
using Windows.Storage;
using Windows.Storage.FileProperties;

namespace QuavaZa
{
    public partial class UC_MainEntry : UserControl
    {
        /// <summary>
        /// Handles a created file or folder and decides which prompt, if any, to show for it.
        /// </summary>
        private async void NewFileAdded(object sender, FileSystemEventArgs e)
        {
            try
            {
                // While MovedbyProgram is true, every event is dropped here before any lookup.
                if (MovedbyProgram) return;

                // Check Monitor Settings
                string folderpath = "";
                // There is no break, so when several roots match, the last key in order wins: keys
                // C:\A and C:\A\B both match C:\A\B\x.jpg, and the later key is kept. Contains
                // matches anywhere in the path, not only at its start.
                foreach (string i in FolderPathList.Keys)
                {
                    if (e.FullPath.Contains(i))
                        folderpath = i;
                }
                // Index 1 of a root's settings holds its mode; LoadImage registers new roots as
                // {"True", "Move"}. Only roots set to "Import" get a prompt.
                if (FolderPathList[folderpath][1] != "Import") return;
                
                // Image Add Update
                if (File.Exists(e.FullPath))
                {
                    StorageFile file = await StorageFile.GetFileFromPathAsync(e.FullPath);
                    // The ToLower calls make the check case-insensitive, so "PHOTO.JPG" passes.
                    // Files with any other extension raise no prompt.
                    if (file.FileType.ToLower() == ".jpg" || file.FileType.ToLower() == ".png" || file.FileType.ToLower() == ".jpeg" || file.FileType.ToLower() == ".bmp" || file.FileType.ToLower() == ".gif" || file.FileType.ToLower() == ".tiff" || file.FileType.ToLower() == ".tif")
                    {
                        // Watcher events can arrive off the UI thread, so every control change
                        // goes through the dispatcher. The other listed popups are hidden before
                        // the new-image prompt is shown, so they never stack on top of it.
                        UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_ImageDeleteMessageBox.Visibility = Visibility.Hidden;  }));
                        UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_ImageRenameMessageBox.Visibility = Visibility.Hidden; }));
                        UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_RemoveMessageBox.Visibility = Visibility.Hidden; }));
                        UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_RemoveFolderMessageBox.Visibility = Visibility.Hidden; }));
                        UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_DeleteMessageBox.Visibility = Visibility.Hidden; }));
                        UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_moveMessageBox.Visibility = Visibility.Hidden; }));
                        UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_ReloadMessageBox.Visibility = Visibility.Hidden; }));
                        UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_WaringMessageBox.Visibility = Visibility.Hidden; }));
                        UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_AddTagMessageBox.Visibility = Visibility.Hidden; }));
                        UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_NewFolderMessageBox.Visibility = Visibility.Hidden; }));
                        UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_NewImageMessageBox.Visibility = Visibility.Visible; }));
                        // The prompt gets the matched root as its DataContext.
                        UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_NewImageMessageBox.DataContext = folderpath; }));
                        WriteLog(" | [STATUS] New File / Folder Detected!");
                    }
                }
                
                // Folder Add Update
                if (Directory.Exists(e.FullPath))
                {
                    // A created directory gets the new-folder prompt through the same
                    // hide-then-show sequence. Unlike the image branch, nothing is logged, and no
                    // extension is checked.
                    UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_ImageDeleteMessageBox.Visibility = Visibility.Hidden; }));
                    UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_ImageRenameMessageBox.Visibility = Visibility.Hidden; }));
                    UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_RemoveMessageBox.Visibility = Visibility.Hidden; }));
                    UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_RemoveFolderMessageBox.Visibility = Visibility.Hidden; }));
                    UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_DeleteMessageBox.Visibility = Visibility.Hidden; }));
                    UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_moveMessageBox.Visibility = Visibility.Hidden; }));
                    UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_ReloadMessageBox.Visibility = Visibility.Hidden; }));
                    UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_WaringMessageBox.Visibility = Visibility.Hidden; }));
                    UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_AddTagMessageBox.Visibility = Visibility.Hidden; }));
                    UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_NewImageMessageBox.Visibility = Visibility.Hidden; }));
                    UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_NewFolderMessageBox.Visibility = Visibility.Visible; }));
                    UIResultView.Dispatcher.Invoke((Action)(() => { UI_Popup_NewFolderMessageBox.DataContext = folderpath; }));
                }
            }
            catch(Exception es)
            {
                // Catching here matters: an exception that escapes an async void handler is
                // rethrown on the synchronization context and can end the process.
                WriteLog(" | [ERROR] " + "\n"+ es.Message + "\n" + es.StackTrace);

            }
        }

        /// <summary>
        /// Builds result items for every entry in ImageList. Each key carries a file name after its
        /// first '?', and each value is a full file path. Awaiting callers see wait cleared only
        /// after the last key.
        /// </summary>
        public async Task LoadImage()
        {
            foreach (string temp in ImageList.Keys)
            {
                try
                {
                    ResultItemUserControl resultItem = new ResultItemUserControl();
                    // Split('?')[1] takes the text between the first and second '?', so key
                    // "12?a.jpg" gives "a.jpg". A key without '?' throws, and the outer catch logs
                    // it.
                    resultItem.FileName = temp.ToString().Split('?')[1];
                    resultItem.Path = ImageList[temp];

                    // Characters are trimmed from the end until a backslash (code 92), leaving the
                    // directory with its trailing backslash: "C:\Pics\a.jpg" becomes "C:\Pics\".
                    // Index 0 is never removed, so a path with no backslash shrinks to its first
                    // character.
                    int fistindex = resultItem.Path.Length - 1;
                    for (int j = fistindex; j > 0; j--)
                    {
                        char resultPath = resultItem.Path[j];
                        if (resultPath == 92) break;
                        resultItem.Path = resultItem.Path.Remove(j, 1);
                    }

                    // Items are matched by directory plus file name. A known item is only
                    // undeleted and relabelled, not reloaded from disk or re-tallied.
                    if (DataBaseItemList.Exists(e => { return (e.Path + e.FileName) == (resultItem.Path + resultItem.FileName); }))
                    {
                        ResultItemUserControl image = DataBaseItemList.Where(w => { return (w.Path + w.FileName) == (resultItem.Path + resultItem.FileName); }).First();
                        image.Deleted = false;
                        // Root keys are compared with a backslash appended, because Path ends in
                        // one. Otherwise the label becomes the last key contained in the
                        // directory.
                        if (FolderPathList.Keys.Any(a => (a + "\\") == image.Path))
                            image.Label = image.Path;
                        else
                        {
                            foreach (string z in FolderPathList.Keys)
                            {
                                if (image.Path.Contains(z))
                                    image.Label = z;
                            }
                        }
                    }
                    else
                    {
                        resultItem.UI_RI_ImageName.Text = resultItem.FileName;
                        try
                        {
                            // File Check
                            bool IsItemExist = false;
                            // A failing existence check is logged and treated as a missing file.
                            // The item is then skipped without being added.
                            try
                            {
                                IsItemExist = File.Exists((resultItem.Path + resultItem.FileName));
                            }
                            catch (Exception e)
                            {
                                WriteLog(" | [ERROR] IsItemExist Fail \n" + e.Message);
                            }
                            if (IsItemExist)
                            {
                                var file = await StorageFile.GetFileFromPathAsync((resultItem.Path + resultItem.FileName));
                                resultItem.UpdateResultItemImage(file);
                                // Single quotes are doubled so the path can sit inside a SQL
                                // string literal: O'Neil becomes O''Neil.
                                string path = (resultItem.Path + resultItem.FileName).Replace("'", "''");
                                List<string> TagList = DataAccess.DataAccess.TagTableGetData(dbpath, path);
                                // Blocks the running thread for 100 ms after the tag query; the
                                // same pause follows the tag handling below.
                                Thread.Sleep(100);
                                if (TagList != null)
                                {
                                    foreach (string conceptTag in TagList)
                                    {
                                        // A tag's name is its text before the first ';' that is
                                        // not preceded by '/', so "sky;0.92" counts as "sky" and
                                        // "a/;b;c" as "a/;b". An unknown name starts at Count 1
                                        // and becomes a suggestion; a known one is incremented
                                        // once.
                                        if (TagSetlist.Exists(delegate (TagSet x)
                                        {
                                            return Regex.Split(conceptTag, "(?<!/);")[0] == x.Name;
                                        }) == false)
                                        {
                                            TagSetlist.Add(new TagSet { Name = Regex.Split(conceptTag, "(?<!/);")[0], Count = 1 });
                                            autoSuggestionList.Add(Regex.Split(conceptTag, "(?<!/);")[0]);

                                        }
                                        else
                                        {
                                            foreach (var item in TagSetlist)
                                            {
                                                if (Regex.Split(conceptTag, "(?<!/);")[0] == item.Name)
                                                {
                                                    item.Count += 1;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    // TagData keeps the raw strings, including any text after the
                                    // separator.
                                    resultItem.TagData = TagList;
                                    resultItem.reLoadTagResult(resultItem.TagData);
                                }
                                else
                                {
                                    // Only a null result shows the no-result state; an empty list
                                    // takes the branch above and tallies nothing.
                                    resultItem.AddNoResult();
                                }
                                Thread.Sleep(100);

                                // Only when updateResultColor returns true is the item sized,
                                // labelled and added. Otherwise it is dropped, though its tags
                                // stay counted in TagSetlist.
                                if (resultItem.updateResultColor(file))
                                {
                                    resultItem.Tooltipupdate();
                                    // Size follows the Arrangement field. The label check after
                                    // this accepts a key equal to the directory with or without
                                    // its trailing backslash.
                                    ResultItemSize(Arrangement, ref resultItem);

                                    //Update label
                                    if (FolderPathList.Keys.Any(a => a == resultItem.Path) || FolderPathList.Keys.Any(a => a == resultItem.Path + "\\") || FolderPathList.Keys.Any(a => (a + "\\") == resultItem.Path))
                                        resultItem.Label = resultItem.Path;
                                    else
                                    {
                                        // No key equals the directory, so the label falls back to
                                        // the last key contained in it.
                                        foreach (string z in FolderPathList.Keys)
                                        {
                                            if (resultItem.Path.Contains(z))
                                                resultItem.Label = z;
                                        }
                                    }
                                    // No watched root covers this directory, so it is labelled
                                    // with itself and registered as a new root with settings
                                    // {"True", "Move"}. No key matched it above, so Add never
                                    // meets an existing key here.
                                    if (resultItem.Label == null || resultItem.Label == "")
                                    {
                                        resultItem.Label = resultItem.Path;
                                        List<string> folder_setting_list = new List<string> { "True", "Move" };
                                        FolderPathList.Add(resultItem.Path, folder_setting_list);
                                    }

                                    // Both lists get the item together; FileNameList holds
                                    // directory plus file name, the form both methods test
                                    // against.
                                    DataBaseItemList.Add(resultItem);
                                    FileNameList.Add((resultItem.Path + resultItem.FileName));
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A storage, tag or rendering failure is logged and the item is
                            // skipped, but count below still advances.
                            WriteLog(" | [ERROR] StorageFile Get Fail \n" + e.Message);
                        }
                    }
                }
                catch (Exception e)
                {
                    WriteLog("[Image Load Error] | " + ImageList[temp] + "\n" + e.Message);
                }
                // count advances for every key, failed ones included, and is not reset here. It
                // must start at zero for wait to clear exactly at the last key.
                count += 1;
                if (count == ImageList.Keys.Count())
                {
                    wait = false;
                }
            }
        }

        /// <summary>
        /// Adds the file named by CurrentFolderPath when FileNameList lacks it, then refreshes the
        /// result view and returns each filter combo box to its first entry.
        /// </summary>
        public async void UI_ReLoad_CurrentImage(object sender, bool noupdate)
        {
            //Start waiting animation
            UI_Popup_ScanImage.Visibility = Visibility.Visible;
            // The wait cursor and scan popup are undone on both exit paths: the early return and
            // the end.
            Cursor = Cursors.Wait;
            // CurrentFolderPath must name a file here, not a folder; GetFileFromPathAsync fails
            // otherwise, and the reload is then abandoned with the failure logged.
            StorageFile file;
            try
            {
                file = await StorageFile.GetFileFromPathAsync(CurrentFolderPath);
            }
            catch (Exception es)
            {
                WriteLog(" | [ERROR] " + "\n" + es.Message + "\n" + es.StackTrace);
                Cursor = Cursors.Arrow;
                UI_Popup_ScanImage.Visibility = Visibility.Hidden;
                return;
            }
            Dictionary<string, string> filterSetting = new Dictionary<string, string>();
            //Update Setting
            string currentArrangement = Properties.Settings.Default.Arrangement;
            //Get File List From Folder --------------------------------------------------
            if (FileNameList.Exists(x => { return x == file.Path; }) == false)
            {
                //Create a result item
                ResultItemUserControl resultItem = new ResultItemUserControl();
                // Unlike LoadImage, the image is rendered before Path is set, and Path holds the
                // full file path until the loop below trims it to the directory.
                resultItem.UpdateResultItemImage(file);
                resultItem.Path = file.Path;
                resultItem.FileName = file.Name;
                BasicProperties properties = await file.GetBasicPropertiesAsync();

                // Same trimming as in LoadImage: "C:\Pics\a.jpg" becomes "C:\Pics\".
                int fistindex = resultItem.Path.Length - 1;
                for (int j = fistindex; j > 0; j--)
                {
                    if (resultItem.Path[j] == 92) break;
                    resultItem.Path = resultItem.Path.Remove(j, 1);
                }

                // Quotes are doubled for the SQL literal, as in LoadImage.
                string path = (resultItem.Path + resultItem.FileName).Replace("'", "''");
                List<string> TagList = DataAccess.DataAccess.TagTableGetData(dbpath, path);

                if (TagList != null)
                {
                    foreach (string conceptTag in TagList)
                    {
                        // Tags are tallied by the same rule as LoadImage: the name is the text
                        // before the first ';' not preceded by '/'.
                        if (TagSetlist.Exists(delegate (TagSet x)
                        {
                            return Regex.Split(conceptTag, "(?<!/);")[0] == x.Name;
                        }) == false)
                        {
                            TagSetlist.Add(new TagSet { Name = Regex.Split(conceptTag, "(?<!/);")[0], Count = 1 });
                            autoSuggestionList.Add(Regex.Split(conceptTag, "(?<!/);")[0]);

                        }
                        else
                        {
                            foreach (var item in TagSetlist)
                            {
                                if (Regex.Split(conceptTag, "(?<!/);")[0] == item.Name)
                                {
                                    item.Count += 1;
                                    break;
                                }
                            }
                        }
                    }
                    resultItem.TagData = TagList;
                    resultItem.reLoadTagResult(resultItem.TagData);
                }
                else
                {
                    resultItem.AddNoResult();
                }
                // The result of updateResultColor is ignored here, so the item is added even when
                // LoadImage would drop it. No Label is set on this path.
                resultItem.updateResultColor(file);
                resultItem.Tooltipupdate();

                // Size follows the saved Arrangement setting rather than the Arrangement field
                // that LoadImage reads.
                ResultItemSize(currentArrangement, ref resultItem);

                // Checked again because the awaits above let other code run, and the list may have
                // gained this path meanwhile.
                if (FileNameList.Exists(Fe => { return Fe == resultItem.Path + resultItem.FileName; }) == false)
                {
                    DataBaseItemList.Add(resultItem);
                    FileNameList.Add(resultItem.Path + resultItem.FileName);
                }
            }

            // The view is rebuilt from the lists whether or not a new item was added.
            UI_ReLoad_ResuleView(null, false);
            // The no-item icon is hidden, and all four filter combo boxes go back to index 0.
            UINOItemIcon.Dispatcher.Invoke((Action)(() => { UINOItemIcon.Visibility = Visibility.Hidden; }));
            UITypeFilterCombobox.Dispatcher.Invoke((Action)(() => { UITypeFilterCombobox.SelectedIndex = 0; }));
            UISizeFilterCombobox.Dispatcher.Invoke((Action)(() => { UISizeFilterCombobox.SelectedIndex = 0; }));
            UIColorFilterCombobox.Dispatcher.Invoke((Action)(() => { UIColorFilterCombobox.SelectedIndex = 0; }));
            UIDateFilterCombobox.Dispatcher.Invoke((Action)(() => { UIDateFilterCombobox.SelectedIndex = 0; }));
            //End waiting animation
            Cursor = Cursors.Arrow;
            UI_Popup_ScanImage.Visibility = Visibility.Hidden;
        }
    }
}
