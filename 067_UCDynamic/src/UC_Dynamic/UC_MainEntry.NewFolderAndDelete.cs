/*
 * Handles two confirmation popups of the main entry view and the folder scan they depend on.
 * Confirming a new folder walks it recursively through FolderfileloadAsync, turns each image not
 * yet known into a result item added to DataBaseItemList and FileNameList, then sends the folder
 * to the analysis service and shows the analyse page. Confirming a delete removes the selected
 * files from disk, their tag and image rows from the database, and their entries from
 * DataBaseItemList, ShowItemList, SearchresultList, FileNameList and, for one item,
 * FolderPathList. The folder watcher is stopped during the delete. FileNameList holds full paths
 * and is the shared record of which files are already loaded.
 */
using CS_CommonAPI;
using DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using UC_Dynamic.Helper;
using Windows.Storage;
using Windows.Storage.FileProperties;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_MainEntry.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_MainEntry : System.Windows.Controls.UserControl
    {
        #region [UI]
        /// <summary>
        /// [ Project - New Folder Button Click Event]
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void UI_Popup_NewFolderYes_Btn_Click(object sender, RoutedEventArgs e)
        {


            try
            {
                UI_Popup_ScanImage.Visibility = Visibility.Visible;
                UI_Popup_NewFolderMessageBox.Visibility = Visibility.Hidden;
                // The folder path comes from the popup's DataContext; anything other than a string
                // gives null, and the rest of the handler is skipped.
                string buffer = UI_Popup_NewFolderMessageBox.DataContext as string;

                UI_Popup_ScanImage.Visibility = Visibility.Visible;
                if (buffer != null)
                {
                    StorageFolder folder = await StorageFolder.GetFolderFromPathAsync(buffer);
                    List<StorageFile> list = new List<StorageFile>();
                    // Fills list in place with image files from the folder and all its subfolders;
                    // the returned list is the same object, so the result is not kept.
                    await FolderfileloadAsync(folder, list);
                    if (list.Count() != 0 && list != null)
                    {
                        foreach (StorageFile file in list)
                        {
                            // File 리스트에 있는 확인
                            if (!FileNameList.Exists(item => item == file.Path))
                            {

                                ResultItemUserControl resultItem = new ResultItemUserControl();

                                resultItem.UpdateResultItemImage(file);
                                resultItem.Path = file.Path;
                                resultItem.FileName = file.Name;
                                // ItemDate.Date keeps only the calendar date and drops the time of
                                // day.
                                BasicProperties p = await file.GetBasicPropertiesAsync();
                                resultItem.Date = p.ItemDate.Date;

                                // Trims the full path back to its folder and keeps the trailing
                                // backslash, so C:\Pics\a.png becomes C:\Pics\ and Path + FileName
                                // gives the full path again. Index 0 is never removed.
                                for (int i = resultItem.Path.Length - 1; i > 0; i--)
                                {
                                    if (resultItem.Path[i] == '\\')
                                    {
                                        break;
                                    }
                                    resultItem.Path = resultItem.Path.Remove(i, 1);

                                }

                                string Arrangement = Properties.Settings.Default.Arrangement;

                                // Only sizing and adding are inside this try. A failure here is
                                // logged and the loop goes on with the next file, while a failure
                                // in the steps above ends the whole handler in the outer catch.
                                try
                                {
                                    // Item size follows the saved Arrangement setting; resultItem
                                    // is passed by ref.
                                    ResultItemSize(Arrangement, ref resultItem);

                                    // A second check on the rebuilt full path keeps the item and
                                    // its path from being added twice.
                                    if (!FileNameList.Exists(Fe => Fe == resultItem.Path + resultItem.FileName))
                                    {
                                        DataBaseItemList.Add(resultItem);
                                        FileNameList.Add(resultItem.Path + resultItem.FileName);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    WriteLog(" | [ERROR] New Folder Yes Button Fail\n" + ex.Message);
                                }
                            }


                        }
                        
                        list.Clear();

                        // The request sent to the analysis service is the SIF_SET_CURRENT_FOLDER
                        // prefix bytes followed by the UTF-8 folder path, with doubled backslashes
                        // collapsed to single ones first; a network share's leading pair is kept.
                        byte[] arr0 = Encoding.UTF8.GetBytes(AnalyserFolderPath(buffer));
                        // The prefix fills the first indices and the path bytes fill the rest.
                        // With a 2-byte prefix and a 3-byte path, t_arr1 has 5 bytes: indices 0–1
                        // come from the prefix and 2–4 from arr0[0..2].
                        byte[] t_arr1 = new byte[DataCenter.SIF_SET_CURRENT_FOLDER.Length + arr0.Length];
                        for (int i = 0; i < t_arr1.Length; i++)
                        {
                            t_arr1[i] = (i < DataCenter.SIF_SET_CURRENT_FOLDER.Length) ? DataCenter.SIF_SET_CURRENT_FOLDER[i] : arr0[i- DataCenter.SIF_SET_CURRENT_FOLDER.Length];
                        }


                        // The CurrentFolder watcher is started before the request goes out, and
                        // the analyse page is shown after it.
                        C_WatcherHandler.StartWatcher(Analyze_Sataus_SIF_EventWatcher, "CurrentFolder");
                        C_Client.SendData(DataCenter.ComponentID, t_arr1);
                        DataCenter.AnalyzePage.Show();
                    }
                    else
                    {
                        // No new images were found, so nothing is sent and the scan popup is
                        // hidden again.
                        UI_Popup_ScanImage.Visibility = Visibility.Hidden;
                    }
                }
            }
            catch (Exception ex)
            {

                // Any failure outside the per-file try lands here. It is logged through
                // DataCenter.SIF_MainEntry with the inner exception, source and message, and the
                // scan popup is hidden.
                DataCenter.SIF_MainEntry.WriteLog(
                   string.Format("\n\n" +
                   "\t[ ERROR ]\n" +
                   "\tFunction : UI_Popup_NewFolderYes_Btn_Click\n" +
                   "\tInnerException : {0}\n" +
                   "\tSource : {1}\n" +
                   "\tMessage : {2}\n",
                   ex.InnerException,
                   ex.Source,
                   ex.Message));
                UI_Popup_ScanImage.Visibility = Visibility.Hidden;
            }

        }
        /// <summary>
        /// The folder path as the analyser takes it: doubled backslashes collapsed, a network
        /// share's leading pair kept.
        /// </summary>
        private static string AnalyserFolderPath(string path)
        {
            // Example: \\srv\\share becomes \\srv\share, and C:\\a\\b becomes C:\a\b. Single
            // backslashes are left as they are.
            return path.StartsWith(@"\\") ? @"\\" + path.Substring(2).Replace(@"\\", @"\") : path.Replace(@"\\", @"\");
        }


        /// <summary>
        /// Project - Delete Yes Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void UI_Popup_DeleteYes_Btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The scan popup is reused as a busy indicator with the delete text, and both
                // dialog buttons stay disabled until the work ends.
                UI_ScanImageText.Text = (string)this.FindResource("SIF_T_Delete");
                UI_Popup_ScanImage.Visibility = Visibility.Visible;
                UI_Popup_DeleteMessageBox.Visibility = Visibility.Hidden;
                UI_Popup_DeleteYes_Btn.IsEnabled = false;
                UI_Popup_DeleteCancel_Btn.IsEnabled = false;

                // The folder watcher stays stopped for the whole delete and is restarted at the
                // end on both the success path and the error path.
                FolderWatcher_Stop();
                // Single selection mode deletes SelectedItem; any other mode goes through
                // SelectedItems.
                if (UIResultView.SelectionMode == System.Windows.Controls.SelectionMode.Single)
                {
                    // 하나 항목 삭제 시
                    ResultItemUserControl resultItem = UIResultView.SelectedItem as ResultItemUserControl;
                    StorageFile file = await StorageFile.GetFileFromPathAsync(resultItem.Path + resultItem.FileName);
                    // The file on disk is deleted before any database row or list entry is
                    // touched, so a failure here leaves all of them in place.
                    await file.DeleteAsync();

                    string filepath = "";
                    // If the item's folder is a FolderPathList key, that folder is the entry
                    // dropped later, once no remaining item lies in it; otherwise the full file
                    // path is the key tried.
                    if (FolderPathList.ContainsKey(resultItem.Path))
                    {
                        filepath = resultItem.Path;
                    }
                    else
                    {
                        filepath = resultItem.Path + resultItem.FileName;
                    }

                    // 태그 데이터 삭제
                    foreach (string tag in resultItem.TagData)
                    {
                        // Single quotes are doubled, as in SQL string literals, before the values
                        // reach the database helper.
                        string t_tag = tag.Replace("'", "''");
                        string t_filepath = (resultItem.Path + resultItem.FileName).Replace("'", "''");
                        DataAccess.DataAccess.RemoveTagTable(dbpath, t_filepath, t_tag);
                    }
                    // 리스트에서 삭제
                    DataBaseItemList.Remove(resultItem);
                    // 현재 ShowItemList에 있는 아이템 삭제
                    ShowItemList.Remove(resultItem);
                    if (SearchresultList != null && SearchresultList.Contains(resultItem))
                    {
                        SearchresultList.Remove(resultItem);
                    }
                        
                    // Runs after DataBaseItemList.Remove, so the removed item no longer counts
                    // toward keeping the entry.
                    if (!DataBaseItemList.Exists(item => item.Path == filepath))
                    {
                        FolderPathList.Remove(filepath);
                    }

                    // DB에서 삭제
                    string name = resultItem.FileName.Replace("'", "''");
                    // Image rows are removed by file name and folder, so images with the same name
                    // in other folders keep theirs.
                    DataAccess.DataAccess.RemoveImageTable(dbpath, name, resultItem.Path);


                    FileNameList.Remove(resultItem.Path + resultItem.FileName);
                    // The result view is redrawn from the updated lists.
                    UI_ReLoad_ResuleView(null, false);
                }
                else
                {
                    // 여러 항목 삭제 시
                    List<string> str = new List<string>();
                    // Each selected item is handled in turn: tag rows, image row, file on disk,
                    // then its FileNameList entry. Full paths are gathered in str, so the item
                    // lists are changed only after SelectedItems has been walked.
                    foreach (ResultItemUserControl resultItem in UIResultView.SelectedItems)
                    {
                        str.Add(resultItem.Path + resultItem.FileName);
                        foreach (string tag in resultItem.TagData)
                        {
                            string t_filepath = (resultItem.Path + resultItem.FileName).Replace("'", "''");
                            string t_tag = tag.Replace("'", "''");
                            #region [ DataBase, Local Data ]
                            DataAccess.DataAccess.RemoveTagTable(dbpath, t_filepath, t_tag);                            
                            #endregion
                        }
                        // Unlike the single-item path, this one removes the image row before the
                        // file is deleted.
                        StorageFile file = await StorageFile.GetFileFromPathAsync(resultItem.Path + resultItem.FileName);

                        // DB에서 삭제
                        string t_name = resultItem.FileName.Replace("'", "''");
                        DataAccess.DataAccess.RemoveImageTable(dbpath, t_name, resultItem.Path);

                        await file.DeleteAsync();
                        FileNameList.Remove(resultItem.Path + resultItem.FileName);

                    }
                    foreach(string Fe in str)
                    {

                        // Every list is matched on the full path Path + FileName against each
                        // collected path.
                        for(int i = 0; i < DataBaseItemList.Count(); i++)
                        {
                            if(DataBaseItemList[i].Path + DataBaseItemList[i].FileName == Fe)
                            {
                                DataBaseItemList.Remove(DataBaseItemList[i]);
                            }
                        }
                        
                        for(int i = 0; i < ShowItemList.Count(); i++)
                        {
                            if(ShowItemList[i].Path + ShowItemList[i].FileName == Fe)
                            {
                                ShowItemList.Remove(ShowItemList[i]);
                            }
                        }

                        // As in the single-item path, SearchresultList is checked for null
                        // here.
                        for(int i = 0; SearchresultList != null && i < SearchresultList.Count(); i++)
                        {
                            if(SearchresultList[i].Path + SearchresultList[i].FileName == Fe)
                            {
                                SearchresultList.Remove(SearchresultList[i]);
                            }
                        }
                        
                    }
                    UI_ReLoad_ResuleView(null, false);
                    
                }

                // The folder combo box is cleared and rebuilt by FoldercheckboxAdd after the lists
                // have changed.
                UI_FolderCombobox.Items.Clear();
                FoldercheckboxAdd();
                UI_FolderCombobox.UpdateLayout();
                FolderWatcher_Restart();
                UI_Popup_DeleteYes_Btn.IsEnabled = true;
                UI_Popup_DeleteCancel_Btn.IsEnabled = true;
                UI_Popup_ScanImage.Visibility = Visibility.Hidden;
                // The popup text is set back to the analysing text that the scan popup shows for
                // the folder scan.
                UI_ScanImageText.Text = (string)this.FindResource("SIF_T_AnalyingImage");
            }
            catch (Exception ex)
            {
                // The error path repeats the cleanup of the success path, so the buttons, popup
                // and watcher are not left in the busy state.
                WriteLog(" | [ERROR] UI_Popup_DeleteYes_Btn_Click \n" + ex.Message);
                UI_Popup_DeleteMessageBox.Visibility = Visibility.Hidden;
                UI_Popup_ScanImage.Visibility = Visibility.Hidden;
                UI_ScanImageText.Text = (string)this.FindResource("SIF_T_AnalyingImage");
                UI_FolderCombobox.Items.Clear();
                FoldercheckboxAdd();
                UI_FolderCombobox.UpdateLayout();
                FolderWatcher_Restart();
                UI_Popup_DeleteYes_Btn.IsEnabled = true;
                UI_Popup_DeleteCancel_Btn.IsEnabled = true;
            }
            // The event is marked handled on both paths.
            e.Handled = true;
        }
        #endregion

        #region [Common]
        /// <summary>
        /// [Project - Add Folder Button Click]
        /// </summary>
        /// <param name="storageFolder"></param>
        /// <param name="storageFile"></param>
        /// <returns></returns>
        public async Task<List<StorageFile>> FolderfileloadAsync(StorageFolder storageFolder, List<StorageFile> storageFile)
        {
            // Only the direct subfolders and files of this folder are read here; deeper levels
            // come from the recursive call below.
            var task_UCL_folder = await storageFolder.GetFoldersAsync();

            IReadOnlyList<StorageFolder> UCL_Folder = task_UCL_folder;
            IReadOnlyList<StorageFile> UCL_file = await storageFolder.GetFilesAsync();

            List<string> nameList = new List<string>();

            if (UCL_file != null)
            {
                foreach (StorageFile file in UCL_file)
                {
                    // The extension match ignores case through ToLower, so .JPG and .Tif count;
                    // other file types are skipped.
                    if ((file.FileType.ToLower() == ".jpg" ||
                        file.FileType.ToLower() == ".png" ||
                        file.FileType.ToLower() == ".jpeg" ||
                        file.FileType.ToLower() == ".bmp" ||
                        file.FileType.ToLower() == ".gif" ||
                        file.FileType.ToLower() == ".tiff" ||
                        file.FileType.ToLower() == ".tif")
                        )
                    {
                        // Files whose full path is already in FileNameList are left out, so a
                        // rescan adds only new files.
                        if (!FileNameList.Exists(e => e.Equals(file.Path)))
                        {
                            // nameList is created anew on each call, so this name check applies
                            // within one folder only; files with the same name in different
                            // folders are both kept.
                            if(!nameList.Exists(e => e.Equals(file.Name)))
                            {

                                nameList.Add(file.Name);
                                storageFile.Add(file);
                            }

                        }
                    }

                }
            }

            if (UCL_Folder != null)
            {
                foreach (StorageFolder folder in UCL_Folder)
                {
                    // The recursion passes the same list, so subfolder files are added after this
                    // folder's own files, and the returned reference is that same list.
                    List<StorageFile> Tempfile = await FolderfileloadAsync(folder, storageFile);

                }
            }

            return storageFile;
        }
        #endregion [Common]
    }
}
