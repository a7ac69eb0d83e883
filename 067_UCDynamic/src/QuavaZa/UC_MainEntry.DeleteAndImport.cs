/*
 * Handles two popup confirmations on the main entry control: deleting the selected images and
 * importing a newly chosen folder. The delete handler stops the folder watcher and removes each
 * selected file from disk. It also deletes the file's tag and image rows through DataAccess and
 * drops it from DataBaseItemList, ShowItemList, SearchresultList and FileNameList. It then
 * rebuilds the view and folder combobox and restarts the watcher. The import handler collects
 * image files recursively with FolderfileloadAsync and registers the new ones. It then sends the
 * folder path to the analyzer client and shows the analyze page. FileNameList holds full paths
 * (Path + FileName), and both handlers check and update it.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Windows.Storage;
using CS_CommonAPI;
using QuavaZa.Helper;
using DataAccess;
using static QuavaZa.DataCenter;

namespace QuavaZa
{
    /// <summary>
    /// MainEntry.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_MainEntry : UserControl
    {

        #region 이미지 삭제 및 새 폴더 추가
        private async void UI_Popup_DeleteYes_Btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The shared scan popup is reused as a busy indicator with the delete message; its
                // default analysing text is put back at the end and in the catch block.
                UI_ScanImageText.Text = (String)FindResource("SIF_T_Delete");
                UI_Popup_ScanImage.Visibility = Visibility.Visible;
                UI_Popup_DeleteMessageBox.Visibility = Visibility.Hidden;
                UI_Popup_DeleteYes_Btn.IsEnabled = false;
                UI_Popup_DeleteCancel_Btn.IsEnabled = false;
                // The watcher is stopped for the whole deletion and restarted in both the success
                // and the error path below.
                UC_MainEntry.FolderWatcher_Stop();


                // Single selection works on SelectedItem; any other mode loops over SelectedItems.
                if (UIResultView.SelectionMode == SelectionMode.Single)
                {
                    var SelectedItem = UIResultView.SelectedItem as ResultItemUserControl;
                    // Path holds the folder with a trailing separator, so the full path is a plain
                    // concatenation, e.g. "C:\Pics\" + "a.jpg".
                    var file = await StorageFile.GetFileFromPathAsync(SelectedItem.Path + SelectedItem.FileName);
                    await file.DeleteAsync();

                    string filepath = "";

                    // If Path is a key of FolderPathList, the folder itself is the candidate for
                    // removal below; otherwise the full file path is used.
                    if (FolderPathList.ContainsKey(SelectedItem.Path))
                    {
                        filepath = SelectedItem.Path;
                    }
                    else
                    {
                        filepath = SelectedItem.Path + SelectedItem.FileName;
                    }

                    if (SelectedItem.TagData != null)
                    foreach (string tag in SelectedItem.TagData)
                    {
                        // Single quotes are doubled, as in SQL string literals, before the values
                        // are passed to the tag table removal.
                        string _tag = tag.Replace("'", "''");
                        string _filepath = (SelectedItem.Path + SelectedItem.FileName).Replace("'", "''");

                        DataAccess.DataAccess.RemoveTagTable(
                            dbpath,
                            _filepath,
                            _tag
                        );
                    }

                    DataBaseItemList.Remove(SelectedItem);
                    ShowItemList.Remove(SelectedItem);

                    if (SearchresultList != null && SearchresultList.Contains(SelectedItem))
                    {
                        SearchresultList.Remove(SelectedItem);
                    }

                    // The FolderPathList entry is dropped only when no remaining item in
                    // DataBaseItemList still has that path.
                    if (!DataBaseItemList.Exists(item => item.Path == filepath))
                    {
                        FolderPathList.Remove(filepath);
                    }

                    string FileName = SelectedItem.FileName.Replace("'", "''");
                    DataAccess.DataAccess.RemoveImageTable(
                        dbpath,
                        FileName,
                        SelectedItem.Path
                    );
                    FileNameList.Remove(SelectedItem.Path + SelectedItem.FileName);

                    // The result view is reloaded only after every list has been updated.
                    UI_ReLoad_ResuleView(null, false);
                }

                else
                {
                    // Full paths are gathered during the loop and matched against the item lists
                    // only after every selected file has been handled.
                    List<string> removedDataBasePathList = new List<string>();

                    foreach (ResultItemUserControl selectedItem in UIResultView.SelectedItems)
                    {
                        removedDataBasePathList.Add(selectedItem.Path + selectedItem.FileName);

                        if (selectedItem.TagData != null)
                        foreach (string tag in selectedItem.TagData)
                        {
                            string _filepath = (selectedItem.Path + selectedItem.FileName).Replace("'", "''");
                            string _tag = tag.Replace("'", "''");

                            DataAccess.DataAccess.RemoveTagTable(
                                        dbpath,
                                        _filepath,
                                        _tag
                                    );
                        }

                        // Here the database rows are removed before the file is deleted, the
                        // reverse of the single-selection path.
                        var file = await StorageFile.GetFileFromPathAsync(selectedItem.Path + selectedItem.FileName);
                        string fileName = selectedItem.FileName.Replace("'", "''");

                        DataAccess.DataAccess.RemoveImageTable(
                                        dbpath,
                                        fileName,
                                        selectedItem.Path
                                    );
                        await file.DeleteAsync();

                        FileNameList.Remove(selectedItem.Path + selectedItem.FileName);
                    }

                    // Each list is scanned by index for entries whose Path + FileName equals a
                    // removed path.
                    foreach (string path in removedDataBasePathList)
                    {
                        for (int i = 0; i < DataBaseItemList.Count(); i++)
                        {
                            if ((DataBaseItemList[i].Path + DataBaseItemList[i].FileName) == path)
                            {
                                DataBaseItemList.Remove(DataBaseItemList[i]);
                            }
                        }

                        for (int i = 0; i < ShowItemList.Count(); i++)
                        {
                            if ((ShowItemList[i].Path + ShowItemList[i].FileName) == path)
                            {
                                ShowItemList.Remove(ShowItemList[i]);
                            }
                        }

                        // SearchresultList may be null, so the null test is part of the loop
                        // condition.
                        for (int i = 0; SearchresultList != null && i < SearchresultList.Count(); i++)
                        {
                            if ((SearchresultList[i].Path + SearchresultList[i].FileName) == path)
                            {
                                SearchresultList.Remove(SearchresultList[i]);
                            }
                        }
                    }

                    UI_ReLoad_ResuleView(null, false);
                }

                // The folder combobox is cleared and rebuilt through FoldercheckboxAdd after the
                // deletions.
                UI_FolderCombobox.Items.Clear();
                FoldercheckboxAdd();
                UI_FolderCombobox.UpdateLayout();

                UC_MainEntry.FolderWatcher_Restart();
                UI_Popup_DeleteYes_Btn.IsEnabled = true;
                UI_Popup_DeleteCancel_Btn.IsEnabled = true;
                UI_Popup_ScanImage.Visibility = Visibility.Hidden;
                UI_ScanImageText.Text = (String)FindResource("SIF_T_AnalyingImage");
            }
            catch (Exception exception)
            {
                // On failure the error is logged, the popups are hidden and the same combobox,
                // watcher and button cleanup runs, but the result view is not reloaded.
                WriteLog(" | [ERROR] UI_Popup_DeleteYes_Btn_Click \n" + exception.Message);

                UI_Popup_DeleteMessageBox.Visibility = Visibility.Hidden;
                UI_Popup_ScanImage.Visibility = Visibility.Hidden;
                UI_ScanImageText.Text = (String)FindResource("SIF_T_AnalyingImage");
                UI_FolderCombobox.Items.Clear();
                FoldercheckboxAdd();
                UI_FolderCombobox.UpdateLayout();

                UC_MainEntry.FolderWatcher_Restart();
                UI_Popup_DeleteYes_Btn.IsEnabled = true;
                UI_Popup_DeleteCancel_Btn.IsEnabled = true;
            }

            // The event is marked handled whether or not the deletion succeeded.
            e.Handled = true;
        }

        private async void UI_Popup_NewFolderYes_Btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                UI_Popup_ScanImage.Visibility = Visibility.Visible;
                UI_Popup_NewFolderMessageBox.Visibility = Visibility.Hidden;
                // The folder to import comes from the popup's DataContext; a non-string or null
                // value skips the import.
                string FolderPath = UI_Popup_NewFolderMessageBox.DataContext as String;
                UI_Popup_ScanImage.Visibility = Visibility.Visible;

                if (FolderPath != null)
                {
                    var folder = await StorageFolder.GetFolderFromPathAsync(FolderPath);
                    List<StorageFile> files = new List<StorageFile>();
                    // FolderfileloadAsync fills files in place, including files in subfolders.
                    await FolderfileloadAsync(folder, files);
                    // The unsupported-format check runs now, but its warning is shown only after
                    // the analysis request has been sent.
                    var isContainsUnsupportedImageFormat = ContainsUnsupportedImageFormat(FolderPath);

                    if (files.Count() != 0 && files != null)
                    {
                        foreach (var file in files)
                        {
                            // Files whose full path is already in FileNameList are skipped.
                            if (FileNameList.Exists(item => item == file.Path))
                            {
                                continue;
                            }

                            var resultItem = new ResultItemUserControl();
                            resultItem.UpdateResultItemImage(file);
                            // Path first receives the full file path and is trimmed to the folder
                            // a few lines below.
                            resultItem.Path = file.Path;
                            resultItem.FileName = file.Name;
                            var prop = await file.GetBasicPropertiesAsync();
                            resultItem.Date = prop.ItemDate.Date;

                            // Characters are removed from the end until a backslash is reached,
                            // e.g. "C:\Pics\a.jpg" becomes "C:\Pics\". The loop stops at index 1,
                            // so a path with no backslash keeps only its first character.
                            for (int i = resultItem.Path.Length - 1; i > 0; i--)
                            {
                                if (resultItem.Path[i] == '\\') break;
                                else resultItem.Path = resultItem.Path.Remove(i, 1);
                            }

                            // The saved arrangement setting is passed to ResultItemSize, which
                            // receives the item by reference.
                            string Arrangement = Properties.Settings.Default.Arrangement;

                            // Each file has its own try block, so one failing item is logged and
                            // the rest are still added.
                            try
                            {
                                ResultItemSize(Arrangement, ref resultItem);
                                // The check uses the trimmed Path plus FileName, so the key
                                // matches the format that the delete handler removes.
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

                        files.Clear();

                        // The message is the SIF_SET_CURRENT_FOLDER characters, each cast to a
                        // byte, followed by the UTF-8 bytes of AnalyserFolderPath(FolderPath).
                        // With a 3-character prefix and a 5-byte path, the array has 8 bytes:
                        // indexes 0–2 come from the prefix and 3–7 from the path.
                        byte[] FolderPathByte = Encoding.UTF8.GetBytes(AnalyserFolderPath(FolderPath));
                        byte[] SendFolderPath = new byte[DataCenter.SIF_SET_CURRENT_FOLDER.Length + FolderPathByte.Length];

                        for (int i = 0; i < SendFolderPath.Length; i++)
                        {
                            SendFolderPath[i] = i < DataCenter.SIF_SET_CURRENT_FOLDER.Length ?
                                            (byte)DataCenter.SIF_SET_CURRENT_FOLDER[i] :
                                            FolderPathByte[i - DataCenter.SIF_SET_CURRENT_FOLDER.Length];
                        }

                        // The status watcher is started under "CurrentFolder" before the data is
                        // sent and the analyze page is shown.
                        C_WatcherHandler.StartWatcher(Analyze_Sataus_SIF_EventWatcher, "CurrentFolder");
                        C_Client.SendData(DataCenter.ComponentID, SendFolderPath);
                        DataCenter.AnalyzePage.Show();

                        if (isContainsUnsupportedImageFormat)
                        {
                            ShowUnsupportedImageFormatWarning();
                        }
                    }
                    else
                    {
                        // When no new files were found, nothing is sent; only the format warning
                        // may appear before the popup is hidden.
                        if (ContainsUnsupportedImageFormat(FolderPath))
                        {
                            ShowUnsupportedImageFormatWarning();
                        }

                        UI_Popup_ScanImage.Visibility = Visibility.Hidden;
                    }

                    files = null;
                }

                FolderPath = null;
            }
            catch(Exception ex)
            {
                // The log records the inner exception, source and message before the scan popup is
                // hidden.
                DataCenter.SIF_MainEntry.WriteLog("\n\n" + $"\t[ ERROR ]" + $"\n\tFunction : UI_Popup_NewFolderYes_Btn_Click" +
                    $"\n\tInnerException : " + ex.InnerException + $"\n\tSource : " + ex.Source +
                                     $"\n\tMessage : " + ex.Message + "\n");
                UI_Popup_ScanImage.Visibility = Visibility.Hidden;
            }
        }

        //새로운 폴더 불러옴
        private async Task<List<StorageFile>> FolderfileloadAsync(StorageFolder storageFolder, List<StorageFile> storageFile)
        {
            // Collects the supported image files of this folder into storageFile, then recurses
            // into each subfolder, appending to the same list.
            var folderList = await storageFolder.GetFoldersAsync();

            var fileList = await storageFolder.GetFilesAsync();

            List<string> FileName = new List<string>();

            if (fileList != null)
            {
                foreach (var file in fileList)
                {
                    // The extension is compared in lower case against .jpg, .png, .jpeg, .bmp,
                    // .gif, .tiff and .tif.
                    if (file.FileType.ToLower() == ".jpg" || file.FileType.ToLower() == ".png" ||
                        file.FileType.ToLower() == ".jpeg" || file.FileType.ToLower() == ".bmp" ||
                        file.FileType.ToLower() == ".gif" || file.FileType.ToLower() == ".tiff" ||
                        file.FileType.ToLower() == ".tif")
                    {
                        // FileName is local to each call, so the name check applies only within
                        // one folder, while the FileNameList check covers every known file.
                        if (!FileNameList.Exists(e => e.Equals(file.Path)) && !FileName.Exists(e => e.Equals(file.Name)))
                        {
                            FileName.Add(file.Name);
                            storageFile.Add(file);
                        }
                    }
                }
            }

            if (folderList != null)
            {

                foreach (var folder in folderList)
                {
                    // Each subfolder is awaited in turn, so files are added in folder traversal
                    // order.
                    await FolderfileloadAsync(folder, storageFile);
                }
            }

            // The same list passed in is returned; the caller ignores this value and reads the
            // list it supplied.
            return storageFile;
        }
        #endregion
    }
}
