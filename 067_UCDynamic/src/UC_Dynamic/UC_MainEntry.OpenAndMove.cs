/*
 * Handles two context-menu actions on the selected result items: revealing their files in File
 * Explorer and moving them to a folder the user picks. Each item's Path holds its folder with a
 * trailing separator, so Path + FileName gives the full file path, and trimming the last character
 * gives the bare folder. Moving a file updates the item's Path, the database row and the tooltip.
 * In multi-select mode, a destination folder that is not yet registered is added to
 * FolderPathList, stored in the path table and put under a folder watcher.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using UC_Dynamic.Helper;
using Windows.Storage;
using Windows.System;
using static DataAccess.DataAccess;

namespace UC_Dynamic
{
    /// <summary>
    /// [Smart Image Finder] 주화면
    /// </summary>
    public partial class UC_MainEntry : UserControl
    {
        /// <summary>
        /// Opens File Explorer with the selected files highlighted. Any exception, such as a file
        /// missing on disk, is only logged.
        /// </summary>
        private async void UIOpenFolderMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UIResultView.SelectedItems != null && UIResultView.SelectedItems.Count != 0)
                {
                    // In single mode, only the one selected file is highlighted, and only if its
                    // folder still exists.
                    if (UIResultView.SelectionMode == SelectionMode.Single)
                    {
                        var fileData = UIResultView.SelectedItem as ResultItemUserControl;
                        if (Directory.Exists(fileData.Path))
                        {
                            StorageFolder folder = await StorageFolder.GetFolderFromPathAsync(fileData.Path);
                            FolderLauncherOptions opid = new FolderLauncherOptions();
                            StorageFile file = await StorageFile.GetFileFromPathAsync(fileData.Path + fileData.FileName);
                            opid.ItemsToSelect.Add(file);
                            var RUN = await Launcher.LaunchFolderAsync(folder, opid);
                        }
                    }
                    else
                    {
                        // Builds a list of distinct folders, so that each folder opens in one
                        // Explorer window even when several selected files share it.
                        List<string> path = new List<string>();

                        foreach (ResultItemUserControl item in UIResultView.SelectedItems)
                        {
                            // Drops the trailing separator, e.g. "C:\Img\" becomes "C:\Img", so
                            // folders compare equal whatever the file.
                            var filepath = item.Path.Remove(item.Path.Length - 1, 1);
                            if (!path.Exists(a => a == filepath))
                            { path.Add(filepath); }
                        }

                        foreach (string files in path)
                        {
                            if (Directory.Exists(files))
                            {
                                var opid = new FolderLauncherOptions();
                                // Re-scans the whole selection per folder and picks only the files
                                // in this folder to highlight. With files in two folders, Explorer
                                // opens twice, each window with its own files selected.
                                foreach (ResultItemUserControl item in UIResultView.SelectedItems)
                                {
                                    if (item.Path.Remove(item.Path.Length - 1, 1) == files)
                                    {
                                        StorageFile file = await StorageFile.GetFileFromPathAsync(item.Path + item.FileName);
                                        opid.ItemsToSelect.Add(file);
                                    }
                                }

                                StorageFolder folder = await StorageFolder.GetFolderFromPathAsync(files);
                                var RUN = await Launcher.LaunchFolderAsync(folder, opid);
                            }
                        }
                    }
                }
            }
            catch (Exception err) { WriteLog("\n\n\t[ ERROR ]\n\tFunction : UIOpenFolderMenuItem_Click" + "\n\tInnerException : " + err.InnerException + "\n\tSource : " + err.Source + "\n\tMessage : " + err.Message + "\n"); }
        }

        /// <summary>
        /// Asks for a destination folder, then moves the selected files there. MovedbyProgram stays
        /// true while the moves run.
        /// </summary>
        private async void UIMoveMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UIResultView.SelectedItems != null && UIResultView.SelectedItems.Count != 0)
                {
                    CommonOpenFileDialog dialog = new CommonOpenFileDialog();
                    dialog.IsFolderPicker = true;
                    dialog.Title = "Select Folder";
                    CommonFileDialogResult result = dialog.ShowDialog();

                    if (result == CommonFileDialogResult.Ok)
                    {
                        // Cancelling the dialog or getting no folder name leaves everything
                        // unchanged.
                        if (dialog.FileName != null)
                        {
                            try
                            {
                                MovedbyProgram = true;
                                var PathString = dialog.FileName;
                                // The destination is resolved once, before any file is moved, so
                                // an invalid pick fails before any file moves.
                                StorageFolder destinationFolder = await StorageFolder.GetFolderFromPathAsync(PathString);
                                if (UIResultView.SelectionMode == SelectionMode.Single)
                                {       // 한 개(단일) 파일 Move
                                    var fileData = UIResultView.SelectedItem as ResultItemUserControl;
                                    var filePath = fileData.Path.Remove(fileData.Path.Length - 1, 1);
                                    StorageFolder folder = await StorageFolder.GetFolderFromPathAsync(filePath);
                                    StorageFile file = await folder.GetFileAsync(fileData.FileName);
                                    // The file keeps its name. Afterwards the item's Path is
                                    // rebuilt with the trailing separator so later Path + FileName
                                    // joins still work.
                                    await file.MoveAsync(destinationFolder, fileData.FileName);
                                    fileData.Path = destinationFolder.Path + "\\";
                                    // Stores the new folder for this file in the database and
                                    // refreshes the tooltip to show it.
                                    ImageDetailUpdate(dbpath, fileData.FileName, fileData.Path);
                                    fileData.Tooltipupdate();
                                    UI_moveMessageBoxText.Text = fileData.FileName + FindResource("SIF_T_Move") + "!";
                                }
                                else            // MutilPle Image Move
                                {
                                    // md counts items that were attempted, not items that
                                    // succeeded, because it is incremented before the try. With
                                    // three selected and one failing, the message still reads 3.
                                    var md = 0;
                                    foreach (ResultItemUserControl MoveItem in UIResultView.SelectedItems)
                                    {
                                        ++md;
                                        // A failure on one item is logged and the loop goes on
                                        // with the rest.
                                        try
                                        {
                                            var Path = MoveItem.Path.Remove(MoveItem.Path.Length - 1, 1);
                                            StorageFolder folder = await StorageFolder.GetFolderFromPathAsync(Path);
                                            StorageFile file = await folder.GetFileAsync(MoveItem.FileName);
                                            await file.MoveAsync(destinationFolder, MoveItem.FileName);
                                            MoveItem.Path = destinationFolder.Path + "\\";
                                            ImageDetailUpdate(dbpath, MoveItem.FileName, MoveItem.Path);
                                            MoveItem.Tooltipupdate();

                                            // The three checks match the destination with or
                                            // without a trailing separator. For example, a key
                                            // "D:\Pics" matches Path "D:\Pics\" through a + "\\".
                                            if (FolderPathList.Keys.Any(a => a == MoveItem.Path) || FolderPathList.Keys.Any(a => a == MoveItem.Path + "\\")
                                                || FolderPathList.Keys.Any(a => a + "\\" == MoveItem.Path))  //폴더명 없앨때 무한생성 방지
                                            { MoveItem.Label = MoveItem.Path; }

                                            // An item with no label is also labelled with its
                                            // folder path.
                                            if (MoveItem.Label == null || MoveItem.Label == "")
                                            { MoveItem.Label = MoveItem.Path; }

                                            // Registers the destination only when no key matches
                                            // in any separator form. After the first moved item
                                            // adds it, the rest of the loop skips this block.
                                            if (!FolderPathList.Keys.Any(a => a == MoveItem.Path) && !FolderPathList.Keys.Any(a => a == (MoveItem.Path + "\\")) && !FolderPathList.Keys.Any(a => (a + "\\") == (MoveItem.Path)))
                                            {
                                                // New entries are flagged "True" with the origin
                                                // "Move", both in memory and in the stored path
                                                // table.
                                                var insert = new List<string>() { "True", "Move" };

                                                FolderPathList.Add(MoveItem.Path, insert);
                                                DataAccess.DataAccess.StorgePathtable(dbpath, MoveItem.Path, "True", "Move");
                                                // Starts watching the newly registered folder.
                                                FolderWatcher_Start(MoveItem.Path);
                                            }
                                        }
                                        catch (Exception err) { WriteLog(" | [ERROR] Move Multiple Images Fail\n" + err.Message); }
                                    }
                                    // The text uses TryFindResource, which yields null rather than
                                    // throwing if the resource is absent.
                                    UI_moveMessageBoxText.Text = md + " " + TryFindResource("SIF_T_Moved");
                                }
                                // The confirmation popup is shown after either branch completes
                                // without an uncaught error.
                                UI_Popup_moveMessageBox.Visibility = Visibility.Visible;
                            }
                            catch (Exception err) { WriteLog(" | [ERROR] Move Multiple Images Fail\n" + err.Message); }
                            // Reset after the inner try, so the flag is cleared even when a move
                            // throws.
                            MovedbyProgram = false;
                        }
                    }
                }
            }
            catch (Exception err) { WriteLog("\n\n\t[ ERROR ]\n\tFunction : UIMoveMenuItem_Click" + "\n\tInnerException : " + err.InnerException + "\n\tSource : " + err.Source + "\n\tMessage : " + err.Message + "\n"); }
        }
    }
}
