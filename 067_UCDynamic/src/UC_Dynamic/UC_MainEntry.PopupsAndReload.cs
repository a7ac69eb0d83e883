/*
 * Handles the confirm and cancel buttons of the control's popups and keeps the database, the
 * in-memory item lists and the result view in step with each other. Removing images or a folder
 * deletes tag, image and path rows through DataAccess and drops the matching items from
 * DataBaseItemList, ShowItemList and FileNameList. It then calls UI_ReLoad_ResuleView and refills
 * the folder combo box; deleting an image also moves its file into a backup folder on the desktop.
 * The new-image, new-folder and reload confirmations replace any running Analyze_Thread with a
 * fresh one on AnalyzeFolderAsync_RE, and UI_ResultReLoad rebuilds the items from the image table.
 * FolderPathList maps each registered folder to a list whose first entry is compared with "True"
 * to decide what the view shows, and the remaining helpers write a daily log and manage the
 * watchers in FolderWatcherList.
 */
using DataAccess;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Drawing;
using CS_CommonAPI;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using Windows.Storage.Pickers;
using Windows.UI.Popups;
using Windows.Storage;
using Windows.Foundation;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using ImageManager.TableClass;
using UC_Dynamic.Properties;
using System.Linq;
using System.Threading.Tasks;
using UC_Dynamic.Channel.GET;
using System.Windows.Input;
using System.Management;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Windows.Automation;
using ImageManager.JsonClass.ForYourInfo;
using UC_Dynamic.Helper;
using static CS_CommonAPI.C_String;
using System.Windows.Automation.Provider;
using ImageManager.Class;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_MainEntry.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MainEntry : System.Windows.Controls.UserControl
    {
        #region RemoveImage
        /// <summary>
        /// Removes the selected images from the database and from the in-memory lists only; the
        /// image files stay on disk. A single selection and a multiple selection take separate
        /// paths, and both end by refilling the folder combo box and closing the popup, also when
        /// an exception is caught.
        /// </summary>
        private void UI_Popup_RemoveYes_Btn_Click(object sender, RoutedEventArgs e) 
        {
            try
            {
                // In single mode the one SelectedItem is handled directly, so no paths need to be
                // collected first.
                if (UIResultView.SelectionMode == SelectionMode.Single)
                {
                    ResultItemUserControl resultitem = UIResultView.SelectedItem as ResultItemUserControl;
                    string filepath = "";

                    // filepath becomes the folder itself when the item's Path is a registered
                    // folder key, and the joined file path otherwise. Only in the first case can
                    // the check below match and unregister the folder.
                    if (FolderPathList.ContainsKey(resultitem.Path))
                    {
                        filepath = resultitem.Path;
                    }
                    else
                    {
                        filepath = resultitem.Path + resultitem.FileName;
                    }
                    // A null TagData means the image has no tag rows to delete, so the loop is
                    // skipped.
                    if (resultitem.TagData != null)
                    foreach (string tag in resultitem.TagData)
                    {
                        // Single quotes are doubled before the values reach DataAccess. The same
                        // escaping is applied to every tag, file and path value passed to it in
                        // this file, except the folder of an image row.
                        string tagtemp = tag.Replace("'", "''");
                        // Tag rows are keyed by Path and FileName concatenated as they are, with
                        // no separator inserted between them.
                        string filetemp = (resultitem.Path + resultitem.FileName).Replace("'", "''");
                        DataAccess.DataAccess.RemoveTagTable(dbpath, filetemp, tagtemp);
                    }
                    // The item leaves the master list, and the filtered list if present, before
                    // the folder check below looks at what remains.
                    DataBaseItemList.Remove(resultitem);
                    if (ShowItemList.Contains(resultitem))
                        ShowItemList.Remove(resultitem);

                    // Example: removing the last image whose Path is the registered folder
                    // "C:\Pics\" leaves no item with that Path, so "C:\Pics\" is dropped from
                    // FolderPathList here. The path table row is not touched in this handler.
                    if (!DataBaseItemList.Exists(ex => ex.Path == filepath))
                    {
                        FolderPathList.Remove(filepath);
                    }

                    string filenametemp = resultitem.FileName.Replace("'", "''");
                    // The image row is removed by file name and folder. Images with the same file
                    // name in other folders keep theirs.
                    DataAccess.DataAccess.RemoveImageTable(dbpath, filenametemp, resultitem.Path);
                    // FileNameList holds the same concatenated Path + FileName strings, so the
                    // entry is removed by that key.
                    FileNameList.Remove(resultitem.Path + resultitem.FileName);

                    // Rebuilds the view from the updated lists; the combo box is refilled after
                    // both branches.
                    UI_ReLoad_ResuleView();
                }
                else
                {
                    // Collects the joined paths of all selected items while their database rows
                    // are removed, then strips matching items from the lists in a second pass.
                    // Unlike the single branch, this one also removes matches from
                    // SearchresultList and leaves FolderPathList unchanged.
                    List<string> selectparthlist = new List<string>();

                    foreach (ResultItemUserControl Item in UIResultView.SelectedItems)
                    {
                        selectparthlist.Add(Item.Path + Item.FileName);

                        //remove tag table
                        if (Item.TagData != null)
                        foreach (string tag in Item.TagData)
                        {
                            string tagtemp = tag.Replace("'", "''");
                            string filetemp = (Item.Path + Item.FileName).Replace("'", "''");
                            DataAccess.DataAccess.RemoveTagTable(dbpath, filetemp, tagtemp);
                        }

                        //Remove DataBase
                        string tempfilenametemp = Item.FileName.Replace("'", "''");
                        // Each item's own Path is passed as the folder, so only that folder's row
                        // for this file name is removed.
                        DataAccess.DataAccess.RemoveImageTable(dbpath, tempfilenametemp, Item.Path);
                        FileNameList.Remove(Item.Path + Item.FileName);
                    }

                    // Items are matched by their concatenated Path + FileName against each
                    // collected path rather than by reference.
                    foreach (string seltepath in selectparthlist)
                    {
                        for (int i = 0; i < DataBaseItemList.Count(); i++)
                        {
                            if (DataBaseItemList[i].Path + DataBaseItemList[i].FileName == seltepath)
                            {
                                DataBaseItemList.Remove(DataBaseItemList[i]);
                            }
                        }

                        // ShowItemList is searched the same way so the view rebuilt below no
                        // longer offers the removed images.
                        for (int i = 0; i < ShowItemList.Count(); i++)
                        {
                            if (ShowItemList[i].Path + ShowItemList[i].FileName == seltepath)
                            {
                                ShowItemList.Remove(ShowItemList[i]);
                            }
                        }


                        for (int i = 0; i < SearchresultList.Count(); i++)
                        {
                            if (SearchresultList[i].Path + SearchresultList[i].FileName == seltepath)
                            {
                                SearchresultList.Remove(SearchresultList[i]);
                            }
                        }

                    }
                    UI_ReLoad_ResuleView();
                }

                // The combo box is emptied and FoldercheckboxAdd fills it again after the lists
                // above have changed.
                UI_FolderCombobox.Items.Clear();
                FoldercheckboxAdd();
                UI_FolderCombobox.UpdateLayout();
                UI_Popup_RemoveMessageBox.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                // A failure is only logged; rows and list entries removed before it stay removed,
                // and the popup still closes.
                WriteLog(" | "+"[ERROR] Image Remove Fail" + "\n" + ex.Message);
                UI_FolderCombobox.Items.Clear();
                FoldercheckboxAdd();
                UI_FolderCombobox.UpdateLayout();
                UI_Popup_RemoveMessageBox.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region RemoveFolderImage
        /// <summary>
        /// Dismisses the folder removal prompt without changing anything.
        /// </summary>
        private void UI_Popup_RemoveFolderCancel_Btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            UI_Popup_RemoveFolderMessageBox.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Unregisters one folder: its watcher is stopped, its path row deleted, and every image
        /// whose Label matches it is removed from the database and the lists. The scan popup shows
        /// the removal text and both buttons are disabled meanwhile, then restored at the end.
        /// </summary>
        private void UI_Popup_RemoveFolderYes_Btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // TryFindResource returns null instead of throwing when the key is missing, so the
                // text would be cleared rather than an exception raised.
                UI_ScanImageText.Text = (string)TryFindResource("SIF_T_Remove");
                UI_Popup_RemoveFolderMessageBox.Visibility = System.Windows.Visibility.Collapsed;
                UI_Popup_ScanImage.Visibility = Visibility.Visible;
                UI_Popup_RemoveFolderYes_Btn.IsEnabled = false;
                UI_Popup_RemoveFolderCancel_Btn.IsEnabled = false;
                // The folder to remove is the string placed in the popup's DataContext when it was
                // opened; a non-string DataContext gives null.
                string seletedFolder_temp = UI_Popup_RemoveFolderMessageBox.DataContext as string;

                // Only watchers whose Path equals this exact string are disabled.
                FolderWatcher_Stop(seletedFolder_temp);

                //Remove PathTable
                foreach (string Path_Buffer in FolderPathList.Keys.ToList())
                {
                    // The keys are copied with ToList so the entry can be removed from
                    // FolderPathList inside the loop. The match is exact, so only the key equal to
                    // the DataContext string is removed.
                    if (Path_Buffer == seletedFolder_temp)
                    {
                        FolderPathList.Remove(Path_Buffer);
                        string temp = Path_Buffer.Replace("'", "''");
                        DataAccess.DataAccess.RemovePathTable(dbpath, temp);
                        RemoveFolderWatcher(seletedFolder_temp);
                    }
                }

                //Remove DataBase
                int i = DataBaseItemList.Count() - 1;
                // Walks DataBaseItemList from the end so removing the current item does not shift
                // items not yet visited.
                while (i >= 0)
                {
                    ResultItemUserControl selectedFolder = DataBaseItemList[i];

                    // Labels are compared with and without one trailing backslash. Example: for
                    // "C:\Pics" the labels "C:\Pics" and "C:\Pics\" both match, and for "C:\Pics\"
                    // the label "C:\Pics" matches.
                    if (selectedFolder.Label == seletedFolder_temp || selectedFolder.Label == seletedFolder_temp + "\\" || ((selectedFolder.Label + "\\") == seletedFolder_temp))
                    {
                        //remove tag tag

                        if (selectedFolder.TagData != null)
                        {
                            foreach (string t in selectedFolder.TagData)
                            {
                                string tagtemp = t.Replace("'", "''");
                                string filetemp = (selectedFolder.Path + selectedFolder.FileName).Replace("'", "''");
                                DataAccess.DataAccess.RemoveTagTable(dbpath, filetemp, tagtemp);
                            }
                        }

                        //RemoveDataBase
                        FileNameList.Remove(selectedFolder.Path + selectedFolder.FileName);
                        // The item is removed by reference from both lists, and its image row
                        // follows.
                        DataBaseItemList.Remove(selectedFolder);
                        if (ShowItemList.Contains(selectedFolder))
                            ShowItemList.Remove(selectedFolder);
                        string tempfilenametemp = selectedFolder.FileName.Replace("'", "''");
                        DataAccess.DataAccess.RemoveImageTable(dbpath, tempfilenametemp, selectedFolder.Path);
                    }
                    i--;
                }

                // The view is rebuilt from the pruned lists before the combo box is refilled.
                UI_ReLoad_ResuleView();
                UI_FolderCombobox.Items.Clear();
                FoldercheckboxAdd();
                // With no folder left, the empty-state icon replaces the result view and the
                // search box is disabled.
                if (FolderPathList.Count() == 0)
                {
                    UINOItemIcon.Visibility = Visibility.Visible;
                    UIautoTextBox.IsEnabled = false;
                    UIResultView.Visibility = Visibility.Collapsed;
                }




                // The payload is UTF-8 text placed after the first 8 bytes of
                // DataCenter.CMD_ActionData. Array.Resize keeps those 8 bytes and sizes the array
                // to fit this text exactly, so longer text from an earlier call is not left
                // behind.
                byte[] data = System.Text.Encoding.UTF8.GetBytes("Smart Image Finder" + "_" + "Folder Remove");
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + data.Length);
                Array.Copy(data, 0, DataCenter.CMD_ActionData, 8, data.Length);
                Byte[] airesponse_temp = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);

                UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
                UI_Popup_RemoveFolderYes_Btn.IsEnabled = true;
                UI_Popup_RemoveFolderCancel_Btn.IsEnabled = true;
                // FindResource throws when the key is missing, unlike TryFindResource above; such
                // an exception lands in the catch, which re-enables the buttons.
                UI_ScanImageText.Text = (string)FindResource("SIF_T_AnalyingImage");
            }
            catch (Exception ex)
            {
                // On failure both popups are hidden and the buttons re-enabled so the user can act
                // again.
                WriteLog(" | "+"[ERROR] UI_Popup_RemoveFolderYes_Btn_Click " + "\n" + ex.Message);
                UI_Popup_RemoveFolderMessageBox.Visibility = System.Windows.Visibility.Collapsed;
                UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
                UI_Popup_RemoveFolderYes_Btn.IsEnabled = true;
                UI_Popup_RemoveFolderCancel_Btn.IsEnabled = true;
            }
        }
        #endregion

        #region DeleteImage
        /// <summary>
        /// Dismisses the delete prompt with nothing changed.
        /// </summary>
        private void UI_Popup_DeleteCancel_Btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            UI_Popup_DeleteMessageBox.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Deletes one image by moving its file into an ISF_DeleteFile_Backup folder on the user's
        /// desktop and removing its tag and image rows and list entries. MovedbyProgram is set
        /// first; the new-image handler starts no rescan while it is true. The finally block
        /// rebuilds the view and hides the popup on every exit, including the early returns.
        /// </summary>
        public async void UI_Popup_DeleteYes_Btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ResultItemUserControl resultitem = UIResultView.SelectedItem as ResultItemUserControl;
                // Path.Combine inserts a separator when Path lacks one, unlike the plain
                // concatenation used for the database and list keys.
                string sourcePath = Path.Combine(resultitem.Path, resultitem.FileName);
                // %USERPROFILE% expands to the current user's profile folder, giving
                // Desktop\ISF_DeleteFile_Backup\ with a trailing backslash.
                string desPath = Environment.ExpandEnvironmentVariables("%USERPROFILE%\\Desktop") + "\\ISF_DeleteFile_Backup\\";
                string filePath = desPath;
                // Set before the file is moved and not reset in this method.
                MovedbyProgram = true;
                // When the source file is missing, the backup steps are skipped, desPath stays the
                // backup folder path, and the rows and list entries are still removed below.
                if (File.Exists(sourcePath))
                {

                    // Use Path class to manipulate file and directory paths.

                    string fileName = Path.GetFileName(sourcePath);
                    // Path.GetFileName returns only the last segment, so a FileName containing a
                    // directory part fails this check and the method returns before anything is
                    // removed.
                    if (fileName != resultitem.FileName)
                        return;

                    // Without write access to the backup folder, the desktop button handler runs
                    // instead and nothing is removed.
                    if (CheckWritePermission(desPath))
                    {

                        if (!System.IO.Directory.Exists(desPath))
                        {
                            System.IO.Directory.CreateDirectory(desPath);
                        }
                        desPath = desPath + fileName;
                    }
                    else
                    {
                        UIDesktopbtn_Click(null, null);
                        return;
                    }

                    // Picks a free name by prefixing a counter. Example: if "a.jpg" is taken,
                    // "(1)a.jpg" is tried, then "(2)a.jpg", until one does not exist.
                    int count = 0;
                    while (System.IO.File.Exists(desPath))
                    {
                        count++;
                        desPath = filePath + "(" + count.ToString() + ")" + fileName;
                    }

                }

                foreach (string tag in resultitem.TagData)
                {
                    string tagtemp = tag.Replace("'", "''");
                    string filetemp = (resultitem.Path + resultitem.FileName).Replace("'", "''");
                    DataAccess.DataAccess.RemoveTagTable(dbpath, filetemp, tagtemp);
                }
                DataBaseItemList.Remove(resultitem);

                if (ShowItemList.Contains(resultitem))
                    ShowItemList.Remove(resultitem);

                string filenametemp = resultitem.FileName.Replace("'", "''");
                DataAccess.DataAccess.RemoveImageTable(dbpath, filenametemp, resultitem.Path);
                FileNameList.Remove(resultitem.Path + resultitem.FileName);

                // MoveFile gets the source and the chosen backup path after the rows and list
                // entries are already gone.
                MoveFile(sourcePath, desPath);

                IP_KillExistFile();
            }
            catch (Exception ex)
            {
                WriteLog(" | "+"[ERROR] Image delete Fail" + "\n" + ex.Message);
            }
            finally
            {
                UI_ReLoad_ResuleView();
                UI_Popup_DeleteMessageBox.Visibility = Visibility.Hidden;
                UIResultView.Dispatcher.Invoke((System.Action)(() => UI_Popup_DeleteMessageBox.Visibility = Visibility.Hidden));
            }
        }
        #endregion

        #region NewImageMessageBox
        /// <summary>
        /// Closes the new-image prompt without scanning.
        /// </summary>
        private void UI_Popup_NewImageCancel_Btn_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_NewImageMessageBox.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Confirms a rescan of the folder stored in the new-image popup's DataContext. LoadAlready
        /// and CheckEXERun are cleared, the scan popup is shown and the file counter reset; unless
        /// MovedbyProgram is set, the folder is analysed on a new Analyze_Thread.
        /// </summary>
        private void UI_Popup_NewImageYes_Btn_Click_New(object sender, RoutedEventArgs e)
        {
            try
            {
                WriteLog("User Click Yes ... Event Continue ...");
                
                LoadAlready = false;
                CheckEXERun = false;
                // Dispatcher.Invoke runs synchronously, so CurrentFolderPath is already set when
                // it is checked below.
                Dispatcher.Invoke(() =>
                {
                    UI_Popup_NewImageMessageBox.Visibility = System.Windows.Visibility.Collapsed;
                    UI_Popup_ScanImage.Visibility = System.Windows.Visibility.Visible;
                    DataCenter.AnalyzePage.Current_File_Count = 0;
                    CurrentFolderPath = UI_Popup_NewImageMessageBox.DataContext as string;
                });
                // When MovedbyProgram is true no thread is started and the scan popup stays
                // visible as set above.
                if (!MovedbyProgram)
                {
                    WriteLog("MovedbyProgram == false ... Event Continue ...");
                    if (!String.IsNullOrEmpty(CurrentFolderPath))
                    {
                        // Only one analysis thread is kept: a running one is aborted and the field
                        // replaced before the new thread starts with the folder as its argument.
                        if (Analyze_Thread != null)
                        {
                            if (Analyze_Thread.IsAlive)
                            {
                                Analyze_Thread.Abort();
                            }
                            Analyze_Thread = null;
                        }
                        Analyze_Thread = new Thread(new ParameterizedThreadStart(AnalyzeFolderAsync_RE));
                        Analyze_Thread.Start(CurrentFolderPath);
                    }
                    else
                    {
                        WriteLog("Select Folder Path Empty ... Event Finish");
                    }

                }
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message);
            }
        }
        #endregion

        #region NewFolderMessageBox
        /// <summary>
        /// Closes the new-folder prompt without scanning.
        /// </summary>
        private void UI_Popup_NewFolderCancel_Btn_Click(object sender, RoutedEventArgs e)
        {

            UI_Popup_NewFolderMessageBox.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Starts analysis of a newly offered folder, but only when the folder exists, CheckEXERun
        /// is true and FolderAccess reports it readable; otherwise the handler returns with the
        /// prompt left open.
        /// </summary>
        private async void UI_Popup_NewFolderYes_Btn_Click(object sender, RoutedEventArgs e)
        {
            string folderPath = UI_Popup_NewFolderMessageBox.DataContext as string;

            if (Directory.Exists(folderPath) && CheckEXERun && FolderAccess.CheckFolderTargetForRead(folderPath))
            {
                UI_Popup_NewFolderMessageBox.Visibility = Visibility.Hidden;
                // The prompt is hidden while the scan popup shows progress.
                UI_Popup_ScanImage.Visibility = Visibility.Visible;
                CurrentFolderPath = folderPath;

                // The shared file counter starts from zero for each new scan.
                DataCenter.AnalyzePage.Current_File_Count = 0;

                if (!String.IsNullOrEmpty(CurrentFolderPath))
                {

                    // Same replace-the-thread step as in the new-image handler.
                    if (Analyze_Thread != null)
                    {
                        if (Analyze_Thread.IsAlive)
                        {
                            Analyze_Thread.Abort();
                        }
                        Analyze_Thread = null;
                    }
                    Analyze_Thread = new Thread(new ParameterizedThreadStart(AnalyzeFolderAsync_RE));
                    Analyze_Thread.Start(CurrentFolderPath);
                }
            }

        }
        #endregion

        #region Image delete message box
        /// <summary>
        /// Acknowledges the image deletion notice by collapsing it.
        /// </summary>
        private void UI_Popup_ImageDeleteYes_Btn_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_ImageDeleteMessageBox.Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion

        #region Image Rename message box
        /// <summary>
        /// Collapses the rename notice through the result view's dispatcher, so the change runs on
        /// the UI thread.
        /// </summary>
        private void UI_Popup_ImageRenameYes_Btn_Click(object sender, RoutedEventArgs e)
        {
            UIResultView.Dispatcher.Invoke((System.Action)(() => UI_Popup_ImageRenameMessageBox.Visibility = Visibility.Collapsed));
        }
        #endregion

        #region Image MoveToMessageBox
        //---Image MoveToMessageBox---
        private void UI_Popup_moveYes_Btn_Click(object sender, RoutedEventArgs e)
        {
            // Only closes the move notice.
            UI_Popup_moveMessageBox.Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion

        #region ReloadMessageBox
        /// <summary>
        /// Rescans a folder after the reload prompt is confirmed. The folder is read from the
        /// new-folder popup's DataContext, so it is whatever path was last placed there. Any
        /// exception is swallowed by the empty catch.
        /// </summary>
        private void UI_Popup_ReloadYes_Btn_ClickAsync(object sender, RoutedEventArgs e)
        {
            // LoadAlready is cleared before anything else, even when no path is found.
            LoadAlready = false;
            try
            {
                Dispatcher.Invoke(() =>
                {
                    CurrentFolderPath = UI_Popup_NewFolderMessageBox.DataContext as string;
                    UI_Popup_ReloadMessageBox.Visibility = System.Windows.Visibility.Collapsed;
                    UI_Popup_ScanImage.Visibility = System.Windows.Visibility.Visible;
                });

                // With an empty path the scan popup is hidden again and no thread starts.
                if (!String.IsNullOrEmpty(CurrentFolderPath))
                {
                    WriteLog("MovedbyProgram == false ... Event Continue ...");
                    if (!String.IsNullOrEmpty(CurrentFolderPath))
                    {
                        // Replaces any running analysis thread before starting on the folder, as
                        // the other rescan handlers do.
                        if (Analyze_Thread != null)
                        {
                            if (Analyze_Thread.IsAlive)
                            {
                                Analyze_Thread.Abort();
                            }
                            Analyze_Thread = null;
                        }
                        Analyze_Thread = new Thread(new ParameterizedThreadStart(AnalyzeFolderAsync_RE));
                        Analyze_Thread.Start(CurrentFolderPath);
                    }
                    else
                    {
                        WriteLog("Select Folder Path Empty ... Event Finish");
                    }
                }
                else
                {
                    UI_Popup_ScanImage.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closes the reload prompt without rescanning.
        /// </summary>
        private void UI_Popup_ReloadCancel_Btn_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_ReloadMessageBox.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region ErrorMessageBox
        /// <summary>
        /// Closes the warning popup.
        /// </summary>
        private void UI_Popup_WaringYes_Btn_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_WaringMessageBox.Visibility = Visibility.Collapsed;
        }

        #endregion

        #region function
        /// <summary>
        /// Counts positions where the two strings hold different characters, over the length of
        /// sourceHashCode. Example: "1010" and "1001" differ at the last two positions, giving 2.
        /// hashCode must be at least as long as sourceHashCode or indexing throws; extra characters
        /// in hashCode are ignored.
        /// </summary>
        public static int HammingDistance(string sourceHashCode, string hashCode)
        {
            int difference = 0;

            for (int i = 0, length = sourceHashCode.Length; i < length; i++)
                if (sourceHashCode[i] != hashCode[i])
                    difference++;

            return difference;
        }

        /// <summary>
        /// Appends the files of storageFolder to storageFile, ordered by name, then recurses into
        /// each subfolder that CheckFolderTargetForReadWrite accepts, and returns the same list it
        /// was given. A null folder returns the list unchanged.
        /// </summary>
        public async Task<List<Windows.Storage.StorageFile>> FolderfileloadAsync(StorageFolder storageFolder, List<StorageFile> storageFile)
        {
            if (storageFolder != null)
            {
                try
                {
                    IReadOnlyList<StorageFile> files = await storageFolder.GetFilesAsync(Windows.Storage.Search.CommonFileQuery.OrderByName);

                    storageFile.AddRange(files);
                    IAsyncOperation<IReadOnlyList<StorageFolder>> fold = storageFolder.GetFoldersAsync();
                    IReadOnlyList<StorageFolder> sss = await fold;

                    // A subfolder failing the read-write check is skipped along with everything
                    // below it.
                    foreach (StorageFolder t in sss)
                    {
                        if (CheckFolderTargetForReadWrite(t.Path))
                        {
                            await FolderfileloadAsync(t, storageFile);
                        }
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    storageFolder = null;
                }
            }
            // Files added before an UnauthorizedAccessException stay in the list; the exception is
            // swallowed and the partial list returned.
            return storageFile;
        }

        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            MouseWheelEventArgs eargs = (MouseWheelEventArgs)e;
            double value = eargs.Delta;
        }
        /// <summary>
        /// Rebuilds UIResultView.ItemsSource as a new sorted list. With no InputList and IsAll set,
        /// every non-deleted item in DataBaseItemList is shown unfiltered. Otherwise ImageFilter
        /// runs and only non-deleted items from ShowItemList, or from InputList when given, whose
        /// Label matches a folder whose first FolderPathList entry is "True" are kept; IsAll is
        /// ignored when InputList is given.
        /// </summary>
        public void UI_ReLoad_ResuleView(List<ResultItemUserControl> InputList = null, bool IsAll = false)
        {
            try
            {
                // The analyze page is hidden first on every call.
                Dispatcher.Invoke((System.Action)(() => DataCenter.AnalyzePage.Hide()));
                WriteLog("UI Reload Start : Image - " + DataBaseItemList.Count());
                if (InputList == null)
                {
                    WriteLog("InputList = null ");
                    if (IsAll)
                    {
                        try
                        {
                            WriteLog("IsAll = true ");

                            List<ResultItemUserControl> temp = new List<ResultItemUserControl>();
                            foreach (var v in DataBaseItemList)
                            {
                                if (!v.Deleted)
                                    temp.Add(v);
                            }
                            // ResultListControl supplies the sort order; the sorted copy is
                            // assigned, so DataBaseItemList keeps its own order.
                            temp.Sort(new ResultListControl());
                            // WPF controls can only be changed from their owning thread, and
                            // unlike the other branches this one does not go through
                            // Dispatcher.Invoke, so it must be called on the UI thread.
                            UIResultView.ItemsSource = null;
                            UIResultView.ItemsSource = temp;
                        }
                        catch (Exception ex)
                        {
                            WriteLog(" | " + "[ERROR] UI_ReLoad_ResuleView Fail" + "\n" + ex.Message);
                        }
                    }
                    else
                    {
                        try
                        {
                            WriteLog("IsAll = false ");
                            Dispatcher.Invoke((System.Action)(() =>
                            {
                                // ImageFilter runs on the UI thread before ShowItemList is read.
                                ImageFilter();

                                List<ResultItemUserControl> UIResultViewItems = new List<ResultItemUserControl>();
                                foreach (string tt in FolderPathList.Keys)
                                {
                                    // Only folders whose first entry is exactly the string "True"
                                    // contribute; any other text leaves that folder's items out.
                                    // Labels match with or without one trailing backslash, as in
                                    // the folder removal handler.
                                    if (FolderPathList[tt][0] == "True")
                                    {
                                        foreach (ResultItemUserControl v in ShowItemList)
                                        {
                                            if (!v.Deleted)
                                                if (v.Label == tt || v.Label == tt + "\\" || ((v.Label + "\\") == tt))
                                                {
                                                    UIResultViewItems.Add(v);
                                                }
                                        }
                                    }
                                }
                                UIResultViewItems.Sort(new ResultListControl());
                                UIResultView.ItemsSource = null;
                                UIResultView.ItemsSource = UIResultViewItems;
                            }));
                        }
                        catch (Exception ex)
                        {
                            WriteLog(" | " + "[ERROR] UI_ReLoad_ResuleView Fail" + "\n" + ex.Message);
                        }
                    }
                }
                else
                {
                    WriteLog("InputList : " + InputList.Count());
                    try
                    {
                        Dispatcher.Invoke((System.Action)(() =>
                        {
                            ImageFilter();
                            List<ResultItemUserControl> UIResultViewItems = new List<ResultItemUserControl>();

                            // Same folder filter, applied to the caller's list instead of
                            // ShowItemList.
                            foreach (string labellist in FolderPathList.Keys)
                            {
                                if (FolderPathList[labellist][0] == "True")
                                {
                                    foreach (ResultItemUserControl v in InputList)
                                    {
                                        if (!v.Deleted)
                                            if (v.Label == labellist || v.Label == labellist + "\\" || ((v.Label + "\\") == labellist))
                                            {
                                                UIResultViewItems.Add(v);
                                            }
                                    }
                                }
                            }
                            UIResultViewItems.Sort(new ResultListControl());
                            UIResultView.ItemsSource = null;
                            UIResultView.ItemsSource = UIResultViewItems;
                        }));
                    }
                    catch (Exception ex)
                    {
                        WriteLog(" | " + "[ERROR] UI_ReLoad_ResuleView Fail" + "\n" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors at the outer level, such as from the Hide call, are logged with function
                // name, inner exception, source and message.
                WriteLog("\n\n\t[ ERROR ]\n" +
                                "\tFunction" + " : " + "UI_ReLoad_ResuleView" + "\n" +
                                "\tInnerException" + " : " + ex.InnerException + "\n" +
                                "\tSource" + " : " + ex.Source + "\n" +
                                "\tMessage" + " : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Rebuilds the items from the image table. It blocks the calling thread with sleeps and
        /// marshals each UI step through Dispatcher.Invoke. Keys that contain a registered folder
        /// path get a new ResultItemUserControl; the rest are deleted from the image table. Then
        /// the folder combo box, empty-state controls and filters are reset and the scan popup
        /// closed.
        /// </summary>
        public void UI_ResultReLoad()
        {
            try
            {

            
            Dispatcher.Invoke((System.Action)(() => DataCenter.AnalyzePage.Hide()));
            // Blocks the calling thread for 2 seconds; on the UI thread this would freeze the
            // window meanwhile.
            Thread.Sleep(2000);

            WriteLog(" | "+"[STATUS] Analyze Finish");

            // FolderPathList is reloaded from the database only when the current folder is not yet
            // a key.
            if (!FolderPathList.Keys.Contains(CurrentFolderPath))
            {
                FolderPathList = DataAccess.DataAccess.LoadFolderPath(dbpath);
            }

            Dictionary<string, string> ImageList = new Dictionary<string, string>();
            string Arrangement = Settings.Default.Arrangement;

            // The table is read up to 6 times, one second apart, while it comes back empty, so an
            // empty table delays the method by about 5 seconds before it continues with no items.
            int aa = 0;
            ImageList = DataAccess.DataAccess.ImageTableGetData(dbpath);
            while (ImageList.Count() == 0 && aa < 5)
            {
                    Thread.Sleep(1000);
                    aa++;
                    ImageList = DataAccess.DataAccess.ImageTableGetData(dbpath);
                }
                
            bool wait = ImageList.Count() != 0;
            
            int count = 0;
            foreach (string temp in ImageList.Keys)
            {
                // A key is kept when it contains any registered folder path as a substring, e.g.
                // key "C:\Pics?a.jpg" with folder "C:\Pics".
                if (FolderPathList.Any(x => temp.Contains(x.Key)))
                {
                    Dispatcher.Invoke((System.Action)(() =>
                    {
                        // The arguments index FolderPathList by the text before the first '?', so
                        // that text has to be a key itself, not only contain one. The checked flag
                        // comes from Convert.ToBoolean of the first entry, the second and third
                        // entries are passed on as they are, and the constructor also receives
                        // both lists and the total key count.
                        ResultItemUserControl resultitem = new ResultItemUserControl(ShowItemList, DataBaseItemList, temp, ImageList.Keys.Count,
                            Convert.ToBoolean(FolderPathList[temp.Split('?')[0]][0]), FolderPathList[temp.Split('?')[0]][1], FolderPathList[temp.Split('?')[0]][2]);
                        resultitem.Margin = new Thickness(10, 0, 0, 0);
                    }));
                        
                    // count tracks processed keys in both branches for the wait flag below.
                    count++;

                    if (count == ImageList.Keys.Count())
                    {
                        wait = false;
                    }
                }
                else
                {
                        count++;
                        if (count == ImageList.Keys.Count())
                    {
                        wait = false;
                    }
                    // Rows whose path matches no registered folder are deleted from the image
                    // table by the parts after and before '?'.
                    DataAccess.DataAccess.RemoveImageTable(dbpath, temp.ToString().Split('?')[1].Replace("'", "''"), temp.ToString().Split('?')[0]);
                }
            }

            // The wait ends only when count reaches the key total. With an empty ImageList the
            // wait starts out false, so the loop below is skipped.
            while (wait)
            {
                Thread.Sleep(1);
            }

                // Names each item for UI Automation before the view is refilled.
                Dispatcher.Invoke((System.Action)(() => AddAutomationProperties()));
                // Invoke calls nested inside this block run inline, because Dispatcher.Invoke on
                // the dispatcher's own thread executes the delegate directly.
                Dispatcher.Invoke((System.Action)(() =>
                {
                    UI_FolderCombobox.Items.Clear();
                    FoldercheckboxAdd();
                    UI_FolderCombobox.UpdateLayout();
                    // With no items loaded, the empty-state icon shows and the search box and both
                    // search buttons are disabled; otherwise the view is rebuilt and they are
                    // enabled.
                    if (DataBaseItemList.Count() == 0)
                    {

                        UINOItemIcon.Dispatcher.Invoke((System.Action)(() => UINOItemIcon.Visibility = Visibility.Visible));
                        UIautoTextBox.Dispatcher.Invoke((System.Action)(() => UIautoTextBox.IsEnabled = false));
                        UIResultView.Dispatcher.Invoke((System.Action)(() => UIResultView.Visibility = Visibility.Collapsed));

                        UI_SearchTagBtn.Dispatcher.Invoke((System.Action)(() => UI_SearchTagBtn.IsEnabled = false));
                        UIImageSearchButton.Dispatcher.Invoke((System.Action)(() => UIImageSearchButton.IsEnabled = false));
                    }
                    else
                    {

                        UI_ReLoad_ResuleView();
                        UINOItemIcon.Dispatcher.Invoke((System.Action)(() => UINOItemIcon.Visibility = Visibility.Collapsed));
                        UIautoTextBox.Dispatcher.Invoke((System.Action)(() => UIautoTextBox.IsEnabled = true));
                        UIResultView.Dispatcher.Invoke((System.Action)(() => UIResultView.Visibility = Visibility.Visible));

                        UI_SearchTagBtn.Dispatcher.Invoke((System.Action)(() => UI_SearchTagBtn.IsEnabled = true));
                        UIImageSearchButton.Dispatcher.Invoke((System.Action)(() => UIImageSearchButton.IsEnabled = true));

                    }
                    // All four filter combo boxes go back to their first entry after a reload.
                    UITypeFilterCombobox.Dispatcher.Invoke((System.Action)(() => UITypeFilterCombobox.SelectedIndex = 0));
                    UISizeFilterCombobox.Dispatcher.Invoke((System.Action)(() => UISizeFilterCombobox.SelectedIndex = 0));
                    UIColorFilterCombobox.Dispatcher.Invoke((System.Action)(() => UIColorFilterCombobox.SelectedIndex = 0));
                    UIDateFilterCombobox.Dispatcher.Invoke((System.Action)(() => UIDateFilterCombobox.SelectedIndex = 0));
                    Cursor = System.Windows.Input.Cursors.Arrow;
                    UI_Popup_ScanImage.Dispatcher.Invoke((System.Action)(() => UI_Popup_ScanImage.Visibility = Visibility.Collapsed));
                }));

                WriteLog(" | "+"[STATUS] Load Image Finish");
            }
            catch(Exception ex)
            {
                // Errors here are logged through DataCenter.SIF_MainEntry's WriteLog.
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]\n" +
                                "\tFunction" + " : " + "UI_ResultReLoad" + "\n" +
                                "\tInnerException" + " : " + ex.InnerException + "\n" +
                                "\tSource" + " : " + ex.Source + "\n" +
                                "\tMessage" + " : " + ex.Message + "\n");
            }
        }
        public void UI_Single_ResultReLoad()
        {
            Task.Delay(2000);

            Dispatcher.Invoke(new System.Action(async () =>
            {
            }));
        }
        /// <summary>
        /// Sets the UI Automation name of every item in DataBaseItemList to its file name. SetValue
        /// on these controls needs their owning thread, which is why UI_ResultReLoad calls it
        /// through Dispatcher.Invoke.
        /// </summary>
        public void AddAutomationProperties()
        {
            foreach (ResultItemUserControl temp in DataBaseItemList)
            {
                temp.SetValue(AutomationProperties.NameProperty, temp.FileName);
            }
        }
        #endregion
        /// <summary>
        /// Appends one timestamped line, "yyyy_MM_dd HH:mm:ss | [ UC ]" followed by the message, to
        /// a log file whose name changes each day. Null or empty messages are dropped, and every
        /// exception is swallowed so logging never reaches the caller as an error.
        /// </summary>
        public void WriteLog(string LogMessage)
        {
            try
            {
                // LOG_Location is created when missing, while the file path below is built from
                // DataCenter.PlatformInfo.Path_ProgramData.
                if (!System.IO.Directory.Exists(LOG_Location))
                {
                    System.IO.Directory.CreateDirectory(LOG_Location);
                }
                if (!string.IsNullOrEmpty(LogMessage))
                {
                    // The date in the name gives one file per day.
                    string FilePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Smart Image Finder\\" + "Smart Image Finder" + "_" + System.DateTime.Now.ToString("yyyy_MM_dd") + ".txt";
                    if (!System.IO.File.Exists(FilePath))
                    {
                        // Create returns an open stream, disposed at once so the file can be
                        // reopened for appending; SetAccessRights runs only on this first
                        // creation.
                        System.IO.File.Create(FilePath).Dispose();
                        SetAccessRights(FilePath);
                    }
                    try
                    {
                        System.IO.FileInfo fi = new System.IO.FileInfo(FilePath);
                        // A file larger than Log_MaxSize bytes is deleted, and AppendText then
                        // starts a new one with this line.
                        if (fi.Exists && fi.Length > (Log_MaxSize))
                            fi.Delete();
                        // TextWriter.Synchronized makes this writer's calls thread-safe; the
                        // writer is closed after the one line.
                        System.IO.TextWriter tw = System.IO.TextWriter.Synchronized(System.IO.File.AppendText(FilePath));
                        tw.WriteLine(string.Format("{0} | [ UC ]" +
                            "{1}", System.DateTime.Now.ToString("yyyy_MM_dd HH:mm:ss"), LogMessage));
                        tw.Flush();
                        tw.Dispose();
                        tw.Close();
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Creates a FileSystemWatcher for Path and its subfolders that reports file creations,
        /// deletions and renames to OnCreatedAsync, OnDeletedAsync and OnRenamedAsync, and keeps it
        /// in FolderWatcherList so the stop and restart methods can reach it. A path the watcher
        /// rejects, such as one that does not exist, throws in the constructor and is only logged.
        /// </summary>
        private void FolderWatcher_Start(string Path)
        {
            try
            {
                FileSystemWatcher fileWatch = new FileSystemWatcher(Path);
                fileWatch.EnableRaisingEvents = true;
                fileWatch.IncludeSubdirectories = true;
                // NotifyFilters.FileName limits events to file name changes, so content writes
                // raise nothing.
                fileWatch.NotifyFilter = NotifyFilters.FileName;
                fileWatch.Created += new FileSystemEventHandler(OnCreatedAsync);
                fileWatch.Deleted += new FileSystemEventHandler(OnDeletedAsync);
                fileWatch.Renamed += new RenamedEventHandler(OnRenamedAsync);

                FolderWatcherList.Add(fileWatch);
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]\n" +
                "\tFunction" + " : " + "FolderWatcher_Start" + "\n" +
                "\tInnerException" + " : " + ex.InnerException + "\n" +
                "\tSource" + " : " + ex.Source + "\n" +
                "\tMessage" + " : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Disables events on every watcher in the static list without removing or disposing them,
        /// so FolderWatcher_Restart can turn them back on.
        /// </summary>
        public static void FolderWatcher_Stop()
        {
            foreach (FileSystemWatcher watch in FolderWatcherList)
                watch.EnableRaisingEvents = false;
        }
        /// <summary>
        /// Compares each watcher's Path with the given string exactly; a watcher whose Path differs
        /// in any way, such as a trailing backslash, keeps raising events.
        /// </summary>
        public void FolderWatcher_Stop(string Path)
        {
            foreach (FileSystemWatcher watch in FolderWatcherList)
            {
                if (watch.Path == Path)
                    watch.EnableRaisingEvents = false;
            }
        }
        /// <summary>
        /// Re-enables every watcher in the list, including any disabled through the single-path
        /// overload.
        /// </summary>
        public static void FolderWatcher_Restart()
        {
            foreach (FileSystemWatcher watch in FolderWatcherList)
                watch.EnableRaisingEvents = true;
        }
    }
}
