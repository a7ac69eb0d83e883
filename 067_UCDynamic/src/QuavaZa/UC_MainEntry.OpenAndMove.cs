/*
 * Handles two context-menu actions on the result list: opening File Explorer with the selected
 * images highlighted, and moving the selected images into a folder the user picks. Both handlers
 * read the selection from UIResultView and branch on its SelectionMode, using SelectedItem in
 * single mode and SelectedItems otherwise. Item paths carry a trailing backslash, so the code
 * drops the last character to get a folder path and concatenates Path and FileName to get a file
 * path. The move handler raises MovedbyProgram around the file operations and updates the database
 * record for each moved file. Errors are logged rather than rethrown.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using System.Resources;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Management;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.WindowsAPICodePack.Dialogs;

using Path = System.IO.Path;
using ResultItemUserControl = QuavaZa.Helper.ResultItemUserControl;

using Windows.Graphics.Capture;
using Windows.Foundation;
using Point = System.Windows.Point;



namespace QuavaZa
{
    /// <summary>
    /// 互動邏輯
    /// </summary>
    public partial class UC_MainEntry : UserControl
    {
        /// <summary>
        /// Async void event handler, so every exception is caught below and logged; otherwise it
        /// would escape to the dispatcher.
        /// </summary>
        private async void UIOpenFolderMenuItem_Click(object senderRaw, RoutedEventArgs e)
        {
            try
            {
                if (UIResultView.SelectedItems != null && UIResultView.SelectedItems.Count != 0)
                {
                    #region SelectedFile
                    // In single mode only SelectedItem is used, and one Explorer window opens for
                    // it.
                    if (UIResultView.SelectionMode == System.Windows.Controls.SelectionMode.Single)
                    {
                        var MoveItem = UIResultView.SelectedItem as ResultItemUserControl;

                        // If the item's folder no longer exists, nothing is opened.
                        if (Directory.Exists(MoveItem.Path))
                        {
                            var folder = await Windows.Storage.StorageFolder.GetFolderFromPathAsync(MoveItem.Path);

                            var options = new Windows.System.FolderLauncherOptions();
                            // Because Path ends in a backslash, plain concatenation builds the
                            // full file path, e.g. "C:\Pics\" + "a.jpg" gives "C:\Pics\a.jpg".
                            options.ItemsToSelect.Add(await Windows.Storage.StorageFile.GetFileFromPathAsync(MoveItem.Path + MoveItem.FileName));

                            await Windows.System.Launcher.LaunchFolderAsync(folder, options);
                        }
                    }
                    #endregion SelectedFile

                    #region SelectedMultipleFile
                    else
                    {
                        // Collects each distinct folder once, so one Explorer window opens per
                        // folder rather than per file.
                        List<string> FolderPathList = new List<string>();
                        foreach (ResultItemUserControl SelectedItem in UIResultView.SelectedItems)
                        {
                            // Drops the trailing backslash, e.g. "C:\Pics\" becomes "C:\Pics"; an
                            // empty Path would make Remove throw.
                            string filepath = SelectedItem.Path.Remove(SelectedItem.Path.Length - 1, 1);
                            if (!FolderPathList.Exists(p => p == filepath))
                            {
                                FolderPathList.Add(filepath);
                            }
                        }
                        foreach (string folderpath in FolderPathList)
                        {
                            if (Directory.Exists(folderpath))
                            {
                                var options = new Windows.System.FolderLauncherOptions();
                                // A second pass over the selection picks every item in this
                                // folder, so its window highlights all of the selected files
                                // there.
                                foreach (ResultItemUserControl SelectedItem in UIResultView.SelectedItems)
                                {
                                    if (SelectedItem.Path.Remove(SelectedItem.Path.Length - 1, 1) == folderpath)
                                    {
                                        options.ItemsToSelect.Add(await Windows.Storage.StorageFile.GetFileFromPathAsync(SelectedItem.Path + SelectedItem.FileName));
                                    }
                                }
                                var folder = await Windows.Storage.StorageFolder.GetFolderFromPathAsync(folderpath);
                                await Windows.System.Launcher.LaunchFolderAsync(folder, options);
                            }
                        }
                    }
                    #endregion SelectedMultipleFile
                }

            }
            catch (Exception ex)
            {
                this.WriteLog("\n\n\t[ ERROR ]\n" +
                              "\tFunction : UIOpenFolderMenuItem_Click\n" +
                              "\tInnerException : " + ex.InnerException + "\n" +
                              "\tSource : " + ex.Source + "\n" +
                              "\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Moves the selected images to a chosen folder and records their new location.
        /// </summary>
        private async void UIMoveMenuItem_Click(object senderRaw, RoutedEventArgs e)
        {
            try
            {
                if (UIResultView.SelectedItems != null && UIResultView.SelectedItems.Count != 0)
                {
                    // CommonOpenFileDialog is used in folder-picker mode.
                    var folderPicker = new CommonOpenFileDialog();

                    folderPicker.IsFolderPicker = true;
                    folderPicker.Title = "Select Folder";

                    // On cancel the handler returns before MovedbyProgram is set, so the flag is
                    // never left raised.
                    if (folderPicker.ShowDialog() != CommonFileDialogResult.Ok || folderPicker.FileName == null)
                    {
                        return;
                    }

                    try
                    {
                        // The flag stays raised for the whole move and is lowered after the inner
                        // try. The inner catch takes every exception, so the reset is reached
                        // after both success and failure.
                        MovedbyProgram = true;
                        var folder = await Windows.Storage.StorageFolder.GetFolderFromPathAsync(folderPicker.FileName);
                        if (UIResultView.SelectionMode == System.Windows.Controls.SelectionMode.Single)
                        {
                            var MoveItem = UIResultView.SelectedItem as ResultItemUserControl;
                            // The source folder is resolved from the path with its trailing
                            // backslash removed.
                            var originalFolder = await Windows.Storage.StorageFolder.GetFolderFromPathAsync(MoveItem.Path.Remove(MoveItem.Path.Length - 1, 1));
                            await (await originalFolder.GetFileAsync(MoveItem.FileName)).MoveAsync(folder, MoveItem.FileName);
                            // StorageFolder.Path has no trailing backslash, so one is appended to
                            // keep the convention the other handlers rely on.
                            MoveItem.Path = folder.Path + @"\";
                            // The database record, looked up by file name, gets the new folder
                            // path.
                            DataAccess.DataAccess.ImageDetailUpdate(dbpath, MoveItem.FileName, MoveItem.Path);
                            MoveItem.Tooltipupdate();
                            UI_moveMessageBoxText.Text = MoveItem.FileName + (string)FindResource("SIF_T_Move") + "!";

                            MoveItem = null;
                        }
                        else
                        {
                            // The counter goes up before the move is tried, so failed items are
                            // counted too. For example, three selected with one failure still
                            // reports 3.
                            int movedItem = 0;
                            foreach (var SelectedItem in UIResultView.SelectedItems)
                            {
                                #region moveItems
                                var MoveItem = (ResultItemUserControl)SelectedItem;
                                movedItem++;
                                // A try for each item lets one failed move be logged while the
                                // rest of the selection still proceeds.
                                try
                                {
                                    var originalFolder = await Windows.Storage.StorageFolder.GetFolderFromPathAsync(MoveItem.Path.Remove(MoveItem.Path.Length - 1, 1));
                                    await (await originalFolder.GetFileAsync(MoveItem.FileName)).MoveAsync(folder, MoveItem.FileName);

                                    MoveItem.Path = folder.Path + @"\";
                                    DataAccess.DataAccess.ImageDetailUpdate(dbpath, MoveItem.FileName, MoveItem.Path);
                                    MoveItem.Tooltipupdate();
                                    #region StorageNewPath
                                    // The three tests match a known folder whether its key is
                                    // stored with or without a trailing backslash: the key equals
                                    // Path, equals Path plus a backslash, or plus a backslash
                                    // equals Path.
                                    if (FolderPathList.Keys.Any(a => a == MoveItem.Path) ||
                                        FolderPathList.Keys.Any(a => a == MoveItem.Path + "\\") ||
                                        FolderPathList.Keys.Any(a => a + "\\" == MoveItem.Path))
                                    {
                                        MoveItem.Label = MoveItem.Path;
                                    }

                                    // The result is that Label becomes the path when the
                                    // destination is already known or when there was no label.
                                    if (MoveItem.Label == null || MoveItem.Label == "")
                                    {
                                        MoveItem.Label = MoveItem.Path;
                                    }

                                    // A new destination is added to the in-memory map, then
                                    // written to the path table with the same values, then
                                    // watched. Only the multi-select branch does this; single mode
                                    // updates just the item and the database.
                                    if (!FolderPathList.Keys.Any(a => a == MoveItem.Path) &&
                                        !FolderPathList.Keys.Any(a => a == MoveItem.Path + "\\") &&
                                        !FolderPathList.Keys.Any(a => a + "\\" == MoveItem.Path))
                                    {
                                        List<string> itemvalue = new List<string> { "True", "Move" };
                                        FolderPathList.Add(MoveItem.Path, itemvalue);
                                        DataAccess.DataAccess.StorgePathtable(dbpath, MoveItem.Path, "True", "Move");
                                        FolderWatcher_Start(MoveItem.Path);
                                    }
                                    #endregion StorageNewPath
                                }
                                catch (Exception exM)
                                {
                                    this.WriteLog(" | [ERROR] Move Multiple Images Fail\n" + exM.Message);
                                } 
                                #endregion moveItems
                            }
                            // If the resource is missing, TryFindResource gives null and the cast
                            // and concatenation yield an empty string, so only the count shows.
                            UI_moveMessageBoxText.Text = movedItem + " " + (string)TryFindResource("SIF_T_Moved");
                        }
                        // Shown in both modes, but skipped when the inner try throws before
                        // reaching it.
                        UI_Popup_moveMessageBox.Visibility = Visibility.Visible;



                    }
                    catch (Exception EX)
                    {
                        this.WriteLog(" | [ERROR] Move Multiple Images Fail\n" + EX.Message);


                    }
                    MovedbyProgram = false;
                }
            }
            catch (Exception ex)
            {
                this.WriteLog("\n\n\t[ ERROR ]\n" +
                              "\tFunction : UIMoveMenuItem_Click\n" +
                              "\tInnerException : " + ex.InnerException + "\n" +
                              "\tSource : " + ex.Source + "\n" +
                              "\tMessage : " + ex.Message + "\n");
            }
        }
    }
}
