/*
 * Keeps the main entry control's image database, watched-folder list and search box in step with
 * the disk. A background polling loop drops watched folders that have vanished, deleting their
 * items, tags and rows. DatabaseImage rebuilds the lists at load: it reads the image, path and tag
 * tables, scans each watched folder for png, jpg and jpeg files, and sorts them into known,
 * changed and new files. Both work on the shared FolderPathList and the static DataBaseItemList,
 * ShowItemList and FileNameList, and DatabaseImage must refill FolderPathList from the path table
 * before it scans. The search box handlers show saved searches when the box is empty and otherwise
 * show up to five file-name suggestions from autoSuggestionList, which DatabaseImage fills.
 */
using CS_CommonAPI;
using DataAccess;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using UC_Dynamic.Helper;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_MainEntry.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_MainEntry : UserControl
    {
        #region SIF_Function - 파일 탐색 함수
        /// <summary>
        /// Polls FolderPathList forever, once a second. For each watched folder that no longer
        /// exists, it shows the removal popup, stops the folder's watcher and deletes the folder
        /// from the list and the path table. It then deletes matching items with their tags and
        /// image rows, rebuilds the result view and folder combobox, and sends a removal notice.
        /// Thread.Sleep blocks the calling thread, so this has to run on a worker thread, and every
        /// UI change goes through Dispatcher.Invoke for that reason.
        /// </summary>
        private void Foldercheck_Old()
        {
            while (true)
            {
                if (this.FolderPathList.Keys.Count != 0)
                {
                    // Count and ElementAt are re-read on every step, so removing a key inside the
                    // loop shortens the loop rather than letting it run past the end.
                    for (int i = 0; i < this.FolderPathList.Keys.Count; i++)
                    {
                        string key = this.FolderPathList.ElementAt(i).Key;
                        // Only missing folders are processed; folders that still exist are left
                        // untouched on every pass.
                        if (!Directory.Exists(key))
                        {
                            try
                            {
                                this.Dispatcher.Invoke(async delegate
                                {
                                    this.UI_ScanImageText.Text = (string)this.TryFindResource("SIF_T_Remove");
                                    this.UI_Popup_ScanImage.Visibility = Visibility.Visible;
                                });
                                this.FolderWatcher_Stop(key);
                                // The keys are copied to a list first, so FolderPathList.Remove
                                // can run inside the loop without changing the sequence being
                                // enumerated.
                                foreach (string sourceKey in Enumerable.ToList<string>(Enumerable.Select<KeyValuePair<string, List<string>>, string>(this.FolderPathList, delegate(KeyValuePair<string, List<string>> k)
                                {
                                    KeyValuePair<string, List<string>> kvp = k;
                                    return kvp.Key;
                                })))
                                {
                                    if(sourceKey== key)
                                    {
                                        this.FolderPathList.Remove(sourceKey);
                                        // Single quotes are doubled, the SQL string-literal
                                        // escape, so a path such as D:\My'Pics reaches the
                                        // path-table call as D:\My''Pics.
                                        string folder_path = sourceKey.Replace("'", "''");
                                        DataAccess.DataAccess.RemovePathTable(this.dbpath, folder_path);
                                        this.RemoveFolderWatcher(key);
                                    }
                                   
                                }
                                // Walks DataBaseItemList from the end so that Remove at index j
                                // does not shift the items still to be visited.
                                for (int j = Enumerable.Count<ResultItemUserControl>(UC_MainEntry.DataBaseItemList) - 1; j >= 0; j--)
                                {
                                    ResultItemUserControl Item = UC_MainEntry.DataBaseItemList[j];
                                    // Matches labels that differ from the folder key by at most
                                    // one trailing backslash. Key D:\Photos matches the labels
                                    // D:\Photos and D:\Photos\, and key D:\Photos\ matches the
                                    // label D:\Photos.
                                    if ((Item.Label == key || Item.Label == key + "\\" || Item.Label + "\\" == key) )
                                    {
                                        // Tag rows are deleted one per tag, keyed by the escaped
                                        // full path and the escaped tag text; items whose TagData
                                        // is null skip this step.
                                        if (Item.TagData != null)
                                        {
                                            foreach (string Tag in Item.TagData)
                                            {
                                                string Tag_dbconvert = Tag.Replace("'", "''");
                                                // Path and FileName are joined with no separator, so
                                                // the full path depends on Path already ending in a
                                                // backslash.
                                                string filepath = (Item.Path + Item.FileName).Replace("'", "''");
                                                DataAccess.DataAccess.RemoveTagTable(this.dbpath, filepath, Tag_dbconvert);
                                            }
                                        }
                                        // The item is dropped from all three in-memory lists
                                        // before its image row is deleted, so the rest of this
                                        // pass no longer sees it.
                                        UC_MainEntry.FileNameList.Remove(Item.Path + Item.FileName);
                                        UC_MainEntry.DataBaseItemList.Remove(Item);
                                        if (UC_MainEntry.ShowItemList.Contains(Item))
                                        {
                                            UC_MainEntry.ShowItemList.Remove(Item);
                                        }
                                        string excep = Item.FileName.Replace("'", "''");
                                        DataAccess.DataAccess.RemoveImageTable(this.dbpath, excep, Item.Path);
                                    } 
                                }
                                // Redraws the results and rebuilds the folder combobox from
                                // scratch after the removals.
                                this.Dispatcher.Invoke(async delegate
                                {
                                    this.UI_ReLoad_ResuleView(null, false);
                                    this.UI_FolderCombobox.Items.Clear();
                                    this.FoldercheckboxAdd();
                                });
                                // With no folders left, the empty-state icon is shown, the search
                                // box is disabled and the result view is hidden.
                                if (Enumerable.Count<KeyValuePair<string, List<string>>>(this.FolderPathList) == 0)
                                {
                                    this.Dispatcher.Invoke(async delegate
                                    {
                                        this.UINOItemIcon.Visibility = Visibility.Visible;
                                        this.UIautoTextBox.IsEnabled = false;
                                        this.UIResultView.Visibility = Visibility.Hidden;
                                    });
                                }
                                // The shared DataCenter.CMD_ActionData buffer is resized to 8
                                // bytes plus the UTF-8 text. Array.Resize keeps the first 8 bytes,
                                // and the text is copied in after them before the buffer goes out
                                // through C_Client.SendData with code 9999.
                                byte[] text_array = Encoding.UTF8.GetBytes("Smart Image Finder_Folder Remove");
                                Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + text_array.Length);
                                Array.Copy(text_array, 0, DataCenter.CMD_ActionData, 8, text_array.Length);
                                byte[] folder_release = C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                // Hides the scan popup, re-enables both remove-folder buttons, and
                                // puts the analysing text back into the popup's text block for its
                                // next use.
                                this.Dispatcher.Invoke(async delegate
                                {
                                    this.UI_Popup_ScanImage.Visibility = Visibility.Hidden;
                                    this.UI_Popup_RemoveFolderYes_Btn.IsEnabled = true;
                                    this.UI_Popup_RemoveFolderCancel_Btn.IsEnabled = true;
                                    this.UI_ScanImageText.Text = (string)this.FindResource("SIF_T_AnalyingImage");
                                });

                            }
                            catch (Exception m)
                            {
                                // A failure while removing this folder is logged and the
                                // remove-folder message box is hidden; the loop then goes on to
                                // the next key.
                                this.Dispatcher.Invoke(async delegate
                                {
                                    this.WriteLog(" | [ERROR] UI_Popup_RemoveFolderYes_Btn_Click \n" + m.Message);
                                    this.UI_Popup_RemoveFolderMessageBox.Visibility = Visibility.Hidden;
                                });

                            }

                        }
                    }


                }
                // The one-second pause runs on every pass, including passes when no folders are
                // watched at all.
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// This grants the Everyone group (WorldSid) Modify on the directory. The rule is
        /// inherited by child folders and files, but NoPropagateInherit limits it to direct
        /// children only.
        /// </summary>
        private static bool SetDirEveryoneAccess(string dirName)
        {
            try
            {
                // True is also returned when the directory does not exist, so true only means that
                // no exception was raised.
                if (Directory.Exists(dirName))
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(dirName);
                    DirectorySecurity direSec = directoryInfo.GetAccessControl();
                    direSec.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Modify, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
                    // AddAccessRule changes only the in-memory DirectorySecurity; the rule reaches
                    // the disk when SetAccessControl writes it back.
                    directoryInfo.SetAccessControl(direSec);
                }
                return true;
            }
            catch (Exception e)
            {
                // A failure, for example lacking the right to change the ACL, is written to the
                // console and reported as false.
                Console.WriteLine(e.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Adds an allow-Modify rule for the built-in Users group to a file unless every rule on it
        /// grants exactly FullControl; failures are logged, not thrown.
        /// </summary>
        private static void SetAccessRights(string fileName)
        {
            try
            {
                FileSecurity fileAcl = File.GetAccessControl(fileName);
                // Both explicit and inherited rules are read, with identities given as NTAccount
                // names; an empty collection means no rule is added.
                AuthorizationRuleCollection accessRules = fileAcl.GetAccessRules(true, true, typeof(NTAccount));
                foreach (FileSystemAccessRule rule in accessRules)
                {
                    // For each identity that lacks exact FullControl, the Users group is given an
                    // explicit Modify Allow rule. The ACL is re-read and written back once, at the first such rule.
                    if (rule.FileSystemRights != FileSystemRights.FullControl)
                    {
                        FileSecurity fs = File.GetAccessControl(fileName);
                        FileSystemAccessRule fsar = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.Modify, AccessControlType.Allow);
                        fs.AddAccessRule(fsar);
                        File.SetAccessControl(fileName, fs);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // The method is static and has no this, so logging goes through the control
                // instance held in DataCenter.SIF_MainEntry.
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]" +
                    "\n\tFunction : SetAccessRights" +
                    "\n\tInnerException : " + e.InnerException +
                    "\n\tSource : " + e.Source +
                    "\n\tMessage : " + e.Message + "\n");
            }
        }




        #endregion

        /// <summary>
        /// Runs the load in three stages, each in its own try block, so a failure in one is logged
        /// and the next still runs. The stages are: reconcile database rows with files on disk;
        /// prune vanished items and share tags; then fill the folder combobox and restore the
        /// search box. Being async void, it cannot be awaited by its caller. It touches UI elements
        /// directly, so it is expected to start on the UI thread, and its awaits resume there.
        /// </summary>
        public async void DatabaseImage()
        {


            // Declared outside the first try so the second stage can still read whatever the first
            // stage collected before any failure.
            List<string> images = new List<string>();
            try
            {
                // The load popup is collapsed at the end of stage two, or earlier when no new
                // images are found.
                UI_PopUp_DBLoad.Visibility = Visibility.Visible;
                List<string> DB_FileNameList = new List<string>();
                ConcurrentDictionary<string, string> Dup_DeleteList = new ConcurrentDictionary<string, string>();
                // The image, path and tag tables are read on the thread pool one after another.
                // FolderPathList is replaced by the path table here, and the folder scan below
                // depends on it.
                DataTable dt = await Task.Run(() => DataAccess.DataAccess.selectImageTable(this.dbpath));
                this.FolderPathList = await Task.Run(() => DataAccess.DataAccess.selectPathTable(this.dbpath));
                var TagData = await Task.Run(() => DataAccess.DataAccess.selectTagTable(this.dbpath));

                // Rows are checked in parallel. DB_FileNameList is a plain List, so it is read and
                // written under a lock. Dup_DeleteList is a concurrent collection.
                Parallel.For(0, dt.Rows.Count,i =>
                {
                    DataRow row = dt.Rows[i];
                    // Only rows whose FullPath is neither an existing file nor an existing folder
                    // enter the duplicate check; rows still on disk are ignored here.
                    string FullPath = Convert.ToString(row["FullPath"]);
                    FileInfo fileInfo = new FileInfo(FullPath);
                    bool IsFile = fileInfo.Exists;
                    bool IsFolder = Directory.Exists(FullPath);
                    if (IsFolder == false && IsFile == false)
                    {
                        lock (DB_FileNameList)
                        {
                            // A missing row counts as a duplicate when an already-listed name
                            // contains the row's first column, ignoring case. For example, with
                            // black_cat.png listed, a row whose first column is cat.png matches,
                            // and its FileName is queued for deletion. Which of two matching rows
                            // gets listed and which gets deleted depends on thread order.
                            var match = DB_FileNameList.FirstOrDefault(name => name.ToLower().Contains(Convert.ToString(row[0]).ToLower()));
                            if (match == null)
                                DB_FileNameList.Add(Convert.ToString(row["FileName"]));
                            else
                                Dup_DeleteList.TryAdd(Convert.ToString(row["FileName"]), " ");
                        }
                    }
                });

                foreach (string Delete in Dup_DeleteList.Keys)
                {
                    // Each queued name is deleted from the image table by file name alone, one
                    // pool task at a time.
                    await Task.Run(() => DataAccess.DataAccess.RemoveImageTable(this.dbpath, Delete));
                }

                List<string> fileArray = new List<string>();
                // Only watched folders that still exist and have a non-empty value list are
                // scanned.
                for (int p = 0; p < this.FolderPathList.Keys.Count; p++)
                {
                    string FolderKey = this.FolderPathList.ElementAt(p).Key;
                    if (Directory.Exists(FolderKey))
                    {
                        string[] DBvalues = this.FolderPathList[FolderKey].ToArray();
                        if (DBvalues.Length != 0)
                        {
                            ConcurrentBag<string> cb_fileArray = new ConcurrentBag<string>();
                            ConcurrentBag<string> cb_fileArray1 = new ConcurrentBag<string>();

                            // When sub-folders are included, the image files found in each
                            // sub-folder are added to fileArray alongside the top-level image
                            // files.
                            // The *.png, *.jpg and *.jpeg files of one folder, in that order.
                            IEnumerable<string> ImageFiles(string dir) => FileSystemExtension.GetAllFilesWithUMPC.GetAllFiles(dir, "*.png", false, false, false).Concat(FileSystemExtension.GetAllFilesWithUMPC.GetAllFiles(dir, "*.jpg", false, false, false)).Concat(FileSystemExtension.GetAllFilesWithUMPC.GetAllFiles(dir, "*.jpeg", false, false, false));
                            // The subfolder scan and the top-level scan each run as a separate
                            // pool task, in that order, and fill two separate bags.
                            if (this.UIsubFolderInclude.IsChecked.Value)
                            {
                                    await Task.Run(() =>
                                    {
                                        string[] SubFolders = FileSystemExtension.GetAllSubFoldersWithUMPC.GetAllSubFolders(FolderKey,true, false);
                                        // All with a lambda that always returns true is used here
                                        // only to visit every subfolder.
                                        SubFolders.All(s =>
                                        {
                                            foreach (string f in ImageFiles(s))
                                                cb_fileArray.Add(f);
                                            return true;
                                        });
                                    });
                            }
                            await Task.Run(() => ImageFiles(FolderKey).All(x =>
                                {
                                    cb_fileArray1.Add(x);
                                    return true;
                                }));
                            // Top-level files are appended before subfolder files, but
                            // ConcurrentBag keeps no order, so the order within each group is not
                            // fixed.
                            cb_fileArray1.ToList().ForEach(e => fileArray.Add(e));
                            cb_fileArray.ToList().ForEach(e => fileArray.Add(e));
                        }
                    }
                        
                }
                ConcurrentBag<string> cb_images = new ConcurrentBag<string>();
                for (int j = 0; j < fileArray.Count; j++)
                {
                    string value = fileArray[j];
                    FileInfo fileInfo = new FileInfo(value);
                    // Files that disappeared between the scan and this check are skipped entirely.
                    if (fileInfo.Exists)
                    {
                        await Task.Run(() =>
                        {
                            // DB_FileNameList holds only the names of rows whose files are
                            // missing. A found file therefore counts as new unless its name equals
                            // one of those names.
                            if (!DB_FileNameList.Contains(Path.GetFileName(fileInfo.FullName)) && fileInfo.Exists)
                            {
                                cb_images.Add(fileInfo.FullName);
                                // A new file is shown under every watched folder whose stored
                                // level points at it. The level is the second column of the
                                // folder's FolderLevel row; a value that fails to parse gives -1
                                // and is skipped.
                                foreach (string folderList_Key in FolderPathList.Keys.ToList())
                                {
                                    DataRow dr = DataCenter.FolderLevel.Rows.Find(folderList_Key);
                                    int level = int.TryParse(Convert.ToString(dr.ItemArray[1]), out int result) ? result : -1;

                                    if (level != -1)
                                    {
                                        // Keeps the first level + 1 backslash-separated segments.
                                        // For D:\Photos\Trip\a.png, level 1 gives D:\Photos, so
                                        // the file is shown under key D:\Photos or D:\Photos\;
                                        // level 2 gives D:\Photos\Trip.
                                        string folderPath = string.Join("\\", fileInfo.FullName.Split('\\').Take(level + 1));
                                        if (folderPath == folderList_Key || folderPath == folderList_Key + @"\")
                                        {
                                            UC_MainEntry.ShowItemList.Add(new ResultItemUserControl(fileInfo.FullName, folderList_Key));
                                        }
                                    }
                                }
                            }
                        });


                        DateTime updateDateA = fileInfo.LastWriteTime;
                        // Each existing file's path and last-write time are checked against the
                        // database. On true, the file joins DataBaseItemList and FileNameList.
                        // Otherwise it is queued in AnalysysImage_Modify keyed by full path, where
                        // TryAdd ignores a path that is already queued. New files from above take
                        // this step too.
                        if (await Task.Run(() => DataAccess.DataAccess.CheckFilenameandDate(this.dbpath, fileInfo.FullName, updateDateA)))
                        {
                            UC_MainEntry.DataBaseItemList.Add(new ResultItemUserControl(Convert.ToString(fileInfo.FullName)));
                            UC_MainEntry.FileNameList.Add(Convert.ToString(fileInfo.FullName));
                        }
                        else
                        {
                            await Task.Run(() => 
                            {
                                UC_MainEntry.AnalysysImage_Modify.TryAdd(fileInfo.FullName, new ResultItemUserControl(Convert.ToString(fileInfo.FullName)));
                            });
                                
                        }


                            
                    }
                }
                cb_images.ToList().ForEach(i => images.Add(i));


                // Maximum and Value are both set to the new-image count, so the bar shows as full;
                // with no new images both are zero.
                UC_MainEntry.AnalyzePage.UI_AnalyzePage_ProgressBar.Maximum = images.Count;
                string text_message = this.TryFindResource("SIF_TEXT_ExtractingImage").ToString();
                this.Dispatcher.Invoke(delegate
                {
                    DataCenter.AnalyzePage.UI_AnalyzePage_Stack_Complete.Visibility = Visibility.Visible;
                    DataCenter.AnalyzePage.UI_FileName_Textblock.Text = text_message;
                    // This reads images[images.Count - 1], and is skipped when no new images were
                    // found.
                    DataRow[] drcPath = images.Count == 0 ? new DataRow[0] : DataCenter.FolderLevel.Select("Path= '" + Path.GetDirectoryName(images[images.Count - 1]).Replace("'", "''") + "'");
                    if (drcPath.Length != 0)
                    {
                        DataRow rowCheck = drcPath[0];
                        // The first column of the FolderLevel row for the last new image's folder
                        // is added to AddDBFolderList unless it is already there.
                        if (!UC_MainEntry.AddDBFolderList.Contains(rowCheck[0].ToString()))
                            UC_MainEntry.AddDBFolderList.Add(rowCheck[0].ToString());
                    }
                });
                UC_MainEntry.AnalyzePage.UI_AnalyzePage_ProgressBar.Value = images.Count;

                // Dispatcher.Invoke returns when the async delegate reaches its first await.
                // ShowItemList is cleared and the animation started, and the rest of this method
                // goes on while UC_DataLoad runs. The animation end, the search-bar hint and the
                // suggestion box follow only after UC_DataLoad finishes.
                this.UIResultView.Dispatcher.Invoke(DispatcherPriority.Render, new Action(async delegate
                {
                    UC_MainEntry.AnalyzePage.UI_Analyze_AnimationStart(images.Count);
                    UC_MainEntry.ShowItemList.Clear();
                    await Task.Run(() => { UC_DataLoad(); });
                    this.UI_AnimationEnd.StoryboardComplet();
                    this.ReserSearchBarBackground();
                    this.OpenAutoSuggestionBox();
                }));
                // Every file name in DataBaseItemList is appended to autoSuggestionList, which the
                // text-changed handler searches by prefix.
                ConcurrentBag<string> cb_newlist = new ConcurrentBag<string>();
                await Task.Run(() =>
                {
                    UC_MainEntry.DataBaseItemList.All(x =>
                    {
                        cb_newlist.Add(x.FileName);
                        return true;
                    });
                });
                cb_newlist.ToList().ForEach(c => UC_MainEntry.autoSuggestionList.Add(c));
            }
            catch (Exception ex)
            {
                // A failure anywhere in stage one is logged; the images gathered so far stay in
                // images for stage two.
                WriteLog(" | [ERROR] ProgressingImage 1 / 4 \n" + ex.Message);
            }
            try
            {
                // With no new images but known items present, the results are shown at once.
                // Thread.Sleep inside the Invoke holds the UI thread for 1.5 seconds before the
                // load popup collapses.
                if (images.Count == 0 && UC_MainEntry.DataBaseItemList.Count != 0)
                {
                    this.Dispatcher.Invoke(delegate
                    {
                        if (UC_MainEntry.DataBaseItemList.Count > 0)
                        {
                            this.UI_ReLoad_ResuleView(null, false);
                            this.UINOItemIcon.Visibility = Visibility.Hidden;
                            this.UIautoTextBox.IsEnabled = true;
                            this.UIResultView.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            this.UINOItemIcon.Visibility = Visibility.Visible;
                            this.UIautoTextBox.IsEnabled = false;
                            this.UIResultView.Visibility = Visibility.Hidden;
                        }
                        Thread.Sleep(1500);
                        this.UI_PopUp_DBLoad.Visibility = Visibility.Collapsed;
                    });
                }
                // Collects the tag rows copied between items below, so they can be written to the
                // database in one bulk call.
                List<Tag_Bulk> BulkList = new List<Tag_Bulk>();
                // A snapshot is iterated because items can be removed from DataBaseItemList inside
                // the loop.
                foreach (ResultItemUserControl item in UC_MainEntry.DataBaseItemList.ToList())
                {
                    FileInfo itemInfo = new FileInfo(item.Path + item.FileName);
                    bool IsFile = itemInfo.Exists;
                    bool IsFolder = Directory.Exists(item.Path + item.FileName);
                    await Task.Run(() =>
                    {
                        // An item whose path is neither a file nor a folder is removed from all
                        // three lists and from the image table, using its file name and folder.
                        if (IsFolder == false && IsFile == false)
                        {
                            UC_MainEntry.FileNameList.Remove(item.Path + item.FileName);
                            UC_MainEntry.DataBaseItemList.Remove(item);
                            if (UC_MainEntry.ShowItemList.Contains(item))
                            {
                                UC_MainEntry.ShowItemList.Remove(item);
                            }
                            DataAccess.DataAccess.RemoveImageTable(this.dbpath, item.FileName, item.Path);
                        }
                    });

                    // An item with no tags takes the tags of other items with the same file name.
                    // Say c\x.png is untagged and listed before a\x.png tagged sky and b\x.png
                    // tagged sea. Because TagData is rebuilt at each match, c ends with TagData
                    // [sea]. BulkList, however, gets two rows: c\x.png with sky and c\x.png with
                    // sea.
                    if (item.TagData.Count == 0)
                    {
                        bool tagisFinishd = false;
                        string Originalpath = string.Empty;
                        await Task.Run(() => 
                        { 
                            foreach (ResultItemUserControl folderkey in UC_MainEntry.DataBaseItemList)
                            {
                                if (folderkey.FileName == item.FileName && folderkey.TagData.Count != 0)
                                {
                                    tagisFinishd = true;
                                    Originalpath = folderkey.Path;
                                }
                            }
                            if (tagisFinishd)
                            {
                                foreach (ResultItemUserControl folderkey in UC_MainEntry.DataBaseItemList)
                                {
                                    if (folderkey.FileName == item.FileName && folderkey.TagData.Count != 0)
                                    {
                                        item.TagData = new List<string>();
                                        folderkey.TagData.ForEach(e => item.TagData.Add(e));
                                        folderkey.TagData.ForEach(e => BulkList.Add(new Tag_Bulk(item.Path + item.FileName, e)));
                                    }
                                }
                            }
                        });
                        
                    }
                    
                }
                // The bulk write starts now and is awaited only after the reload is dispatched, so
                // the two overlap.
                Task<string> text1 = Task.Run(() => DataAccess.DataAccess.TagstoBulkTable(this.dbpath, BulkList));


                // Invoke returns at the first await, so UC_ReLoad runs on the pool while this
                // method goes on to await the bulk write. DataCenter.Load, FolderLevelLoad, the
                // combobox refill and the result-view update run only after the reload ends.
                this.Dispatcher.Invoke(async delegate
                {
                    await Task.Run(() => UC_ReLoad());
                    DataCenter.Load();
                    DataCenter.FolderLevelLoad();
                    this.FoldercheckboxAdd();

                    this.UI_PopUp_DBLoad.Visibility = Visibility.Collapsed;
                    this.UI_SearchClearBtn.Visibility = Visibility.Visible;
                    this.UI_SearchClearBtn.IsEnabled = true;
                    if (UC_MainEntry.DataBaseItemList.Count > 0)
                    {
                        this.UI_ReLoad_ResuleView(null, false);
                        this.UINOItemIcon.Visibility = Visibility.Hidden;
                        this.UIautoTextBox.IsEnabled = true;
                        this.UIResultView.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        this.UINOItemIcon.Visibility = Visibility.Visible;
                        this.UIautoTextBox.IsEnabled = false;
                        this.UIResultView.Visibility = Visibility.Hidden;
                    }
                });
                await text1;
                // After the bulk write finishes, the calling thread sleeps for two seconds. The
                // end animation is closed only when UC_Analyze.FolderTagingFinisher is set.
                Thread.Sleep(2000);
                if (UC_Analyze.FolderTagingFinisher)
                    this.Dispatcher.Invoke(delegate { this.UI_AnimationEnd.Close(); });
            }
            catch (Exception ex)
            {
                // A failure in stage two is logged, and stage three still runs.
                WriteLog(" | [ERROR] ProgressingImage 2 / 4 \n" + ex.Message);
            }
            try
            {


                await Task.Run(() =>
                {
                    if (this.FolderPathList.Count() != 0)
                    {
                        // ShowItemList is grouped by Label, and each distinct label, with its
                        // first character upper-cased, is added to the folder combobox before the
                        // first entry is selected. Nothing is added when no folders are watched.
                        var groups = UC_MainEntry.ShowItemList.GroupBy(u => u.Label);
                        foreach (var group in groups)
                        {  
                            this.Dispatcher.Invoke(async delegate
                            {
                                this.UI_FolderCombobox.Items.Add(DataCenter.UpperFirstCharacterString(group.Key));
                            });

                        }
                        this.Dispatcher.Invoke(delegate { this.UI_FolderCombobox.SelectedIndex = 0; });
                    }
                });
                this.Dispatcher.Invoke(delegate
                {
                    this.CloseAutoSuggestionBox();
                    this.UI_Popup_ScanImage.Visibility = Visibility.Hidden;
                        
                    this.UIResultView.Focus();
                    // The background is transparent when UI_Platform equals 8u and the
                    // SearchBar_BG_Color brush otherwise; the focus and text-changed handlers
                    // repeat the same rule.
                    this.UIautoTextBox.Background = ((DataCenter.PlatformInfo.UI_Platform == 8u) ? new SolidColorBrush(System.Windows.Media.Colors.Transparent) : ((SolidColorBrush)this.TryFindResource("SearchBar_BG_Color")));
                    // When folder inclusion is off it is switched on; when it is on, the text is
                    // assigned to itself.
                    if (this.UIfolderInclude.IsChecked.Value)
                    {
                        this.UIautoTextBox.Text = this.UIautoTextBox.Text;
                    }
                    else
                    {
                        this.UIfolderInclude.IsChecked = true;
                    }
                    // Settings are saved only when DataCenter.SearchHistorySave returns true, and
                    // the nested Invoke runs on the UI thread, inside this one.
                    if (DataCenter.SearchHistorySave() == true)
                    {
                        this.Dispatcher.Invoke(new Action(async delegate
                        {
                            DataCenter.Save();
                            UC_Dynamic.Properties.Settings.Default.Save();
                        }));
                    }
                });
                // The counting indicator is shown only when UI_NowPlatform is "1".
                if (DataCenter.PlatformInfo.UI_NowPlatform == "1")
                    this.User_MessageBox.CountingIndicator.Visibility = Visibility.Visible;
                // A full garbage collection that waits for pending finalizers runs at the end of
                // every load.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception ex)
            {
                WriteLog(" | [ERROR] ProgressingImage 3 / 4 \n" + ex.Message);
            }
            return;
        }
        /// <summary>
        /// Returns true when the watched folder for InputPath has no shown items yet. It takes the
        /// last FolderPathList key that occurs in InputPath as a case-sensitive substring. If any
        /// ShowItemList item has that label, the result is false; otherwise it is true. With keys
        /// D:\Photos and D:\Photos\Trip, both match D:\Photos\Trip\a.png, and the one enumerated
        /// later wins. With no matching key the name stays empty, so the result is true unless some
        /// item has an empty label. Exceptions are logged and give false.
        /// </summary>
        private async Task<bool> CheckFolderItemAsync(string InputPath)
        {
            return await Task.Run(() =>
            {
                try
                {
                    string FolderName = string.Empty;
                    foreach (string folderName in this.FolderPathList.Keys.ToList())
                    {
                        if (InputPath.Contains(folderName) == true)
                            FolderName = folderName;
                    }
                    foreach (ResultItemUserControl item_folder in ShowItemList)
                    {
                        if (item_folder.Label == FolderName)
                        {
                            return false;
                        }

                    }
                    return true;
                }
                catch (Exception e)
                {

                    WriteLog(e.Message);
                    return false;
                }


            });
        }
        /// <summary>
        /// Paints the hint text into an empty search box. An off-screen TextBox holding the
        /// localized prompt at size 28 becomes a half-transparent, left-aligned, unstretched
        /// VisualBrush used as the box's background. The brush is built on every call but applied
        /// only when the box's text is empty or null.
        /// </summary>
        public void ReserSearchBarBackground()
        {

            TextBox textbox = new TextBox();
            FontFamily fontfamily = new FontFamily("Seog UI");
            textbox.FontFamily = fontfamily;
            textbox.FontSize = 28;
            textbox.FontWeight = FontWeights.Regular;
            textbox.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            textbox.Foreground = (SolidColorBrush)FindResource("Popup_BorderBrush_Color_1");
            textbox.Text = (string)FindResource("SIF_T_EnterKeyWordtoSearchthePicture");
            textbox.BorderThickness = new Thickness(0);

            VisualBrush visualBrush = new VisualBrush();
            visualBrush.TileMode = TileMode.None;
            visualBrush.Opacity = 0.5;
            visualBrush.Stretch = Stretch.None;
            visualBrush.AlignmentX = AlignmentX.Left;
            visualBrush.Visual = textbox;
            if (this.UIautoTextBox.Text == "" || this.UIautoTextBox.Text == null)
            {
                this.Dispatcher.Invoke(delegate
                {
                    // The delegate returns the assigned brush, so this is the value-returning
                    // Invoke, and it waits for the assignment to finish.
                    return this.UIautoTextBox.Background = visualBrush;
                });
            }
        }
        /// <summary>
        /// Queues, without waiting for it, a reset of the analyse page's file-name text to the
        /// SIF_T_LoadingImage resource, which is looked up again at run time.
        /// </summary>
        public void ResetLang()
        {
            this.Dispatcher.InvokeAsync(delegate{ DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)this.TryFindResource("SIF_T_LoadingImage"); }); 
        }

        #region FormatConverter - 템플릿 자동 Format 변경

        /// <summary>
        /// The custom caret element is moved on every selection change, and a TextBox raises that
        /// event for plain caret moves too.
        /// </summary>
        private void UIautoTextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret();
        }

        /// <summary>
        /// Focus shows the custom caret and replaces the hint brush with the plain background.
        /// </summary>
        private void UIautoTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.Caret.Visibility = Visibility.Visible;
            this.UIautoTextBox.Background = ((DataCenter.PlatformInfo.UI_Platform == 8u) ? new SolidColorBrush(System.Windows.Media.Colors.Transparent) : ((SolidColorBrush)this.TryFindResource("SearchBar_BG_Color")));
        }
        private void MoveCustomCaret()
        {
            // GetRectFromCharacterIndex can return Rect.Empty, whose X and Y are positive
            // infinity, for example before layout. Each coordinate is applied only when it is
            // finite, so otherwise the caret stays where it was.
            System.Windows.Point p = this.UIautoTextBox.GetRectFromCharacterIndex(this.UIautoTextBox.CaretIndex).Location;
            if (!double.IsInfinity(p.X))
            {
                Canvas.SetLeft(this.Caret, p.X);
            }
            if (!double.IsInfinity(p.Y))
            {
                Canvas.SetTop(this.Caret, p.Y);
            }
        }


        /// <summary>
        /// Shows the suggestion list and its container together; any failure is logged, not thrown.
        /// </summary>
        private void OpenAutoSuggestionBox()
        {
            try
            {
                this.UIautoList_New.Visibility = Visibility.Visible;
                this.UIAutoSuggestList_New.Visibility = Visibility.Visible;
            }
            catch (Exception e)
            {
                WriteLog("\n\n\t[ ERROR ]" +
                    "\n\tFunction : OpenAutoSuggestionBox" +
                    "\n\tInnerException : " + e.InnerException +
                    "\n\tSource : " + e.Source +
                    "\n\tMessage : " + e.Message + "\n");
            }

        }
        /// <summary>
        /// Hides the container and the list; any failure is logged, not thrown.
        /// </summary>
        private void CloseAutoSuggestionBox()
        {
            try
            {
                this.UIAutoSuggestList_New.Visibility = Visibility.Hidden;
                this.UIautoList_New.Visibility = Visibility.Hidden;
            }
            catch (Exception e)
            {
                WriteLog("\n\n\t[ ERROR ]" +
                   "\n\tFunction : CloseAutoSuggestionBox" +
                   "\n\tInnerException : " + e.InnerException +
                   "\n\tSource : " + e.Source +
                   "\n\tMessage : " + e.Message + "\n");
            }

        }
        /// <summary>
        /// Rebuilds the suggestion list on every edit. Empty text shows up to three saved searches
        /// from Settings Search_1 to Search_3, each as a row with a history icon, the text and a
        /// delete button. Other text shows up to five autoSuggestionList names that start with it.
        /// The container is 70 high per row and stays open only when it has rows.
        /// </summary>
        private void UIautoTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {           
            CloseAutoSuggestionBox();
#region FilterSetting
           
            // Unless FilterWork is true, the list is cleared and all four filter comboboxes go
            // back to index 0, with their values set to "-". With FilterWork true, the new rows
            // are added after whatever the list already holds.
            if (this.FilterWork != true)
            {
                this.UIautoList_New.Items.Clear();

                this.UITypeFilterCombobox.SelectedIndex = 0;
                this.FilterType = "-";

                this.UIDateFilterCombobox.SelectedIndex = 0;
                this.FilterDate = "-";

                this.UISizeFilterCombobox.SelectedIndex = 0;
                this.FilterSize = "-";

                this.UIColorFilterCombobox.SelectedIndex = 0;
                this.FilterColor = "-";
            }
#endregion
            try
            {
                string recent_Search = UC_Dynamic.Properties.Settings.Default.Search_1;
                string secnd_Search = UC_Dynamic.Properties.Settings.Default.Search_2;
                string three_Search = UC_Dynamic.Properties.Settings.Default.Search_3;

                if (this.UIautoTextBox.Text == null || this.UIautoTextBox.Text == "")
                {

                    ReserSearchBarBackground();
                    this.UI_SearchClearBtn.IsEnabled = false;
                    this.UI_SearchClearBtn.Visibility = Visibility.Hidden;

                    if (recent_Search != null && recent_Search != "")
                    {
                        // Each history row docks the icon left and the delete button right; the
                        // text, added last, fills the rest of the 1862-wide panel.
                        DockPanel dp = new DockPanel();
                        dp.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                        dp.Width = 1862;

                        Image history_icon = new Image();
                        history_icon.Source = (BitmapImage)this.FindResource("PNG_SIF_history");
                        history_icon.Height = 40;
                        history_icon.Width = 40;
                        history_icon.Margin = new Thickness(0, 0, 20, 0);
                        history_icon.VerticalAlignment = VerticalAlignment.Center;

                        dp.Children.Add(history_icon);
                        DockPanel.SetDock(history_icon, Dock.Left);

                        TextBlock xbutton = new TextBlock();
                        FontFamily fm = new FontFamily("Segoe MDL2 Assets");
                        xbutton.FontFamily = fm;
                        xbutton.Text = "\uE711";
                        xbutton.FontSize = 20;
                        xbutton.Foreground = (SolidColorBrush)this.FindResource("Popup_FG_Color_1");
                        xbutton.VerticalAlignment = VerticalAlignment.Center;

                        Button deletebtn = new Button();
                        deletebtn.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                        deletebtn.BorderThickness = new Thickness(0);
                        deletebtn.Style = (Style)this.FindResource("Style_SIF_Button_Delete");
                        deletebtn.Content = xbutton;
                        deletebtn.Click += this.DeleteHistoryButton_Click;
                        // The entry's text is carried in the button's DataContext, so the shared
                        // DeleteHistoryButton_Click handler can tell which entry it belongs to.
                        deletebtn.DataContext = recent_Search;
                        deletebtn.Margin = new Thickness(20, 0, 10, 0);
                        // The automation names give screen readers labels that include the saved
                        // search text.
                        deletebtn.SetValue(AutomationProperties.NameProperty, "Delete History " + recent_Search + " Button");

                        dp.Children.Add(deletebtn);

                        DockPanel.SetDock(deletebtn, Dock.Right);

                        TextBlock tb = new TextBlock();
                        tb.Text = recent_Search;
                        tb.Foreground = (SolidColorBrush)this.FindResource("Popup_FG_Color_1");
                        tb.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                        tb.VerticalAlignment = VerticalAlignment.Center;
                        tb.HorizontalAlignment = HorizontalAlignment.Left;

                        dp.Children.Add(tb);

                        dp.Margin = new Thickness(-6, 0, 0, 0);
                        dp.SetValue(AutomationProperties.NameProperty, "History " + recent_Search);

                        this.UIautoList_New.Items.Add(dp);
                    }

                    // The second and third saved searches build the same row as the first, each
                    // only when its setting is not empty.
                    if (secnd_Search != null && secnd_Search != "")
                    {
                        DockPanel dp2 = new DockPanel();
                        dp2.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                        dp2.Width = 1862;

                        Image history_icon2 = new Image();
                        history_icon2.Source = (BitmapImage)this.FindResource("PNG_SIF_history");
                        history_icon2.Height = 40;
                        history_icon2.Width = 40;
                        history_icon2.Margin = new Thickness(0, 0, 20, 0);
                        history_icon2.VerticalAlignment = VerticalAlignment.Center;

                        dp2.Children.Add(history_icon2);
                        DockPanel.SetDock(history_icon2, Dock.Left);

                        TextBlock xbutton2 = new TextBlock();
                        FontFamily fm2 = new FontFamily("Segoe MDL2 Assets");
                        xbutton2.FontFamily = fm2;
                        xbutton2.Text = "\uE711";
                        xbutton2.FontSize = 20;
                        xbutton2.Foreground = (SolidColorBrush)this.FindResource("Popup_FG_Color_1");
                        xbutton2.VerticalAlignment = VerticalAlignment.Center;

                        Button deletebtn2 = new Button();
                        deletebtn2.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                        deletebtn2.BorderThickness = new Thickness(0);
                        deletebtn2.Style = (Style)this.FindResource("Style_SIF_Button_Delete");
                        deletebtn2.Content = xbutton2;
                        deletebtn2.Click += this.DeleteHistoryButton_Click;
                        deletebtn2.DataContext = secnd_Search;
                        deletebtn2.Margin = new Thickness(20, 0, 10, 0);
                        deletebtn2.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, "Delete History " + secnd_Search + " Button");

                        dp2.Children.Add(deletebtn2);

                        DockPanel.SetDock(deletebtn2, Dock.Right);

                        TextBlock tb2 = new TextBlock();
                        tb2.Text = secnd_Search;
                        tb2.Foreground = (SolidColorBrush)this.FindResource("Popup_FG_Color_1");
                        tb2.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                        tb2.VerticalAlignment = VerticalAlignment.Center;
                        tb2.HorizontalAlignment = HorizontalAlignment.Left;

                        dp2.Children.Add(tb2);

                        dp2.Margin = new Thickness(-6, 0, 0, 0);
                        dp2.SetValue(AutomationProperties.NameProperty, "History " + secnd_Search);

                        this.UIautoList_New.Items.Add(dp2);
                    }

                    if (three_Search != null && three_Search != "")
                    {
                        DockPanel dp3 = new DockPanel();
                        dp3.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                        dp3.Width = 1862;

                        Image history_icon3 = new Image();
                        history_icon3.Source = (BitmapImage)this.FindResource("PNG_SIF_history");
                        history_icon3.Height = 40;
                        history_icon3.Width = 40;
                        history_icon3.Margin = new Thickness(0, 0, 20, 0);
                        history_icon3.VerticalAlignment = VerticalAlignment.Center;

                        dp3.Children.Add(history_icon3);
                        DockPanel.SetDock(history_icon3, Dock.Left);

                        TextBlock xbutton3 = new TextBlock();
                        FontFamily fm3 = new FontFamily("Segoe MDL2 Assets");
                        xbutton3.FontFamily = fm3;
                        xbutton3.Text = "\uE711";
                        xbutton3.FontSize = 20;
                        xbutton3.Foreground = (SolidColorBrush)this.FindResource("Popup_FG_Color_1");
                        xbutton3.VerticalAlignment = VerticalAlignment.Center;

                        Button deletebtn3 = new Button();
                        deletebtn3.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                        deletebtn3.BorderThickness = new Thickness(0);
                        deletebtn3.Style = (Style)this.FindResource("Style_SIF_Button_Delete");
                        deletebtn3.Content = xbutton3;
                        deletebtn3.Click += this.DeleteHistoryButton_Click;
                        deletebtn3.DataContext = three_Search;
                        deletebtn3.Margin = new Thickness(20, 0, 10, 0);
                        deletebtn3.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, "Delete History " + three_Search + " Button");

                        dp3.Children.Add(deletebtn3);

                        DockPanel.SetDock(deletebtn3, Dock.Right);

                        TextBlock tb3 = new TextBlock();
                        tb3.Text = three_Search;
                        tb3.Foreground = (SolidColorBrush)this.FindResource("Popup_FG_Color_1");
                        tb3.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                        tb3.VerticalAlignment = VerticalAlignment.Center;
                        tb3.HorizontalAlignment = HorizontalAlignment.Left;

                        dp3.Children.Add(tb3);

                        dp3.Margin = new Thickness(-6, 0, 0, 0);
                        dp3.SetValue(AutomationProperties.NameProperty, "History " + three_Search);

                        this.UIautoList_New.Items.Add(dp3);
                    }
                    // Height is 70 per history row, and with no rows the container is hidden.
                    switch (this.UIautoList_New.Items.Count)
                    {
                        case 0:
                            this.UIAutoSuggestList_New.Visibility = Visibility.Hidden;
                            break;
                        case 1:
                            this.UIAutoSuggestList_New.Height = 70;
                            break;
                        case 2:
                            this.UIAutoSuggestList_New.Height = 140;
                            break;
                        case 3:
                            this.UIAutoSuggestList_New.Height = 210;
                            break;
                    }
                }
                else
                {
                    // Typing restores the plain background in place of the hint brush, by the same
                    // platform rule as on focus.
                    this.UIautoTextBox.Background = ((DataCenter.PlatformInfo.UI_Platform == 8u) ? new SolidColorBrush(System.Windows.Media.Colors.Transparent) : ((SolidColorBrush)this.TryFindResource("SearchBar_BG_Color")));



                    // The prefix match ignores case, and the result is sorted with the default
                    // string comparer. For text ca and names Cat.png, car.jpg and dog.png, the
                    // list is car.jpg, then Cat.png.
                    var onlyFiveItems = UC_MainEntry.autoSuggestionList.Where(p => p.ToLower().StartsWith(this.UIautoTextBox.Text.ToLower())).ToList().OrderBy(o => o);
                    // More than five matches keep only the first five in sorted order; with five
                    // or fewer, all are added except null or empty names.
                    if (onlyFiveItems.Count() > 5)
                    {
                        int autoListNew_Index =0;
                        foreach (var input in onlyFiveItems)
                        {
                            autoListNew_Index++;
                            this.UIautoList_New.Items.Add(input);
                            if (autoListNew_Index == 5)
                                break;
                        }
                    }
                    else
                    {
                        foreach (string input in onlyFiveItems)
                        {
                            if (!string.IsNullOrEmpty(input))
                                this.UIautoList_New.Items.Add(input);

                        }
                    }

                    // Height grows by 70 per row up to 350 for five rows; counts outside 0 to 5
                    // leave Height as it was.
                    switch (this.UIautoList_New.Items.Count)
                    {
                        case 0:
                            this.UIAutoSuggestList_New.Visibility = Visibility.Hidden;
                            break;
                        case 1:
                            this.UIAutoSuggestList_New.Height = 70;
                            break;
                        case 2:
                            this.UIAutoSuggestList_New.Height = 140;
                            break;
                        case 3:
                            this.UIAutoSuggestList_New.Height = 210;
                            break;
                        case 4:
                            this.UIAutoSuggestList_New.Height = 280;
                            break;
                        case 5:
                            this.UIAutoSuggestList_New.Height = 350;
                            break;

                    }
                    this.UI_SearchClearBtn.IsEnabled = true;
                    this.UI_SearchClearBtn.Visibility = Visibility.Visible;
                }
                // The box is opened and then closed again at once if the list ended up empty.
                OpenAutoSuggestionBox();
                if (this.UIautoList_New.Items.Count == 0)
                    CloseAutoSuggestionBox();
            }
            catch (Exception ex)
            {
                WriteLog("\n\n\t[ ERROR ]" +
                    "\n\tFunction : UIautoTextBox_TextChanged" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }

        }
        private void UIautoTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            
            // The list stays open while the pointer is over it, so a click on a row is not lost to
            // the focus change.
            if (this.UIAutoSuggestList_New.IsMouseOver != true)
            {
                CloseAutoSuggestionBox();
            }
            this.Caret.Visibility = Visibility.Hidden;

            // An empty box gets the HintText brush resource as its background, rather than the
            // brush built by ReserSearchBarBackground.
            if (this.UIautoTextBox.Text == "" || this.UIautoTextBox.Text == null)
                this.UIautoTextBox.Background = (VisualBrush)this.FindResource("HintText");
        }
        #endregion
    }
}
