/*
 * Narrows the image lists shown in the main entry control by type, size, date and dominant color,
 * and handles the confirm and cancel buttons of its popup overlays. ImageFilter starts from
 * SearchresultList when it has entries and from DataBaseItemList otherwise, then filters into
 * ShowItemList in successive passes. Removal handlers delete tag and image rows through
 * DataAccess, then drop the same entries from DataBaseItemList, SearchresultList, ShowItemList and
 * FileNameList, reload the result view and rebuild the folder combobox. Folder removal also stops
 * the folder watcher, deletes the path row and sends a notice through C_Client. The new-image
 * confirm starts an analysis thread on the folder held in the popup's DataContext.
 */
using CS_CommonAPI;
using DataAccess;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using QuavaZa.Helper;
using Application = System.Windows.Application;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Drawing.Color;
using Cursors = System.Windows.Input.Cursors;
using DataObject = System.Windows.DataObject;
using DragDropEffects = System.Windows.DragDropEffects;
using FileMode = System.IO.FileMode;
using Image = System.Windows.Controls.Image;
using Path = System.IO.Path;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Window = System.Windows.Window;
using System.Printing;
using System.Windows.Interop;
using System.Windows.Ink;

namespace QuavaZa
{
    /// <summary>
    /// UC_MainEntry.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MainEntry : UserControl
    {
        /// <summary>
        /// Rebuilds ShowItemList from scratch on every call; the string "-" in FilterType means no
        /// type filter, and any FilterSize, FilterDate or FilterColor value not named in the
        /// branches below leaves the list as it stands after the earlier passes. An exception is
        /// logged, and ShowItemList keeps whatever the last completed pass assigned.
        /// </summary>
        private void ImageFilter()
        {
            try
            {
                // Non-empty search results take precedence over the full database list, so filters
                // apply on top of an active search.
                if(SearchresultList.Count()!=0)
                {
                    if (FilterType != "-")
                    {
                        if (FilterType == "TIFF")
                        {
                            // The type is uppercased and its first character dropped before
                            // comparison, so ".tif" becomes "TIF"; TIFF also accepts TIF here. An
                            // empty type string makes Remove(0, 1) throw, which lands in the catch
                            // below.
                            ShowItemList = SearchresultList.Where(s => s.type.ToUpper().Remove(0, 1) == FilterType || s.type.ToUpper().Remove(0, 1) == "TIF").ToList();
                        }
                        else if (FilterType == "JPG")
                        {
                            // JPG also accepts JPEG, e.g. ".jpeg" becomes "JPEG" and is kept.
                            ShowItemList = SearchresultList.Where(s => s.type.ToUpper().Remove(0, 1) == FilterType || s.type.ToUpper().Remove(0, 1) == "JPEG").ToList();
                        }
                        else
                        {
                            ShowItemList = SearchresultList.Where(s => s.type.ToUpper().Remove(0, 1) == FilterType).ToList();
                        }
                    }
                    else
                    {
                        // ToList makes a new list, so the later passes reassign ShowItemList
                        // without altering SearchresultList.
                        ShowItemList = SearchresultList.ToList();
                    }
                }
                else
                {
                    if (FilterType != "-")
                    {
                        if (FilterType == "TIFF")
                        {
                            // Same type matching as the search-result branch above, applied to the
                            // database list.
                            ShowItemList = DataBaseItemList.Where(s => s.type.ToUpper().Remove(0, 1) == FilterType || s.type.ToUpper().Remove(0, 1) == "TIF").ToList();
                        }
                        else if (FilterType == "JPG")
                        {
                            ShowItemList = DataBaseItemList.Where(s => s.type.ToUpper().Remove(0, 1) == FilterType || s.type.ToUpper().Remove(0, 1) == "JPEG").ToList();
                        }
                        else
                        {
                            ShowItemList = DataBaseItemList.Where(s => s.type.ToUpper().Remove(0, 1) == FilterType).ToList();
                        }
                    }
                    else
                    {
                        ShowItemList = DataBaseItemList.ToList();
                    }
                }

                // Size buckets do not overlap: Small has both sides at most 600, Medium has both
                // sides at most 1024 with at least one above 600, Large has either side above
                // 1024. For example 600x600 is Small, 700x500 is Medium and 800x1200 is Large.
                if (FilterSize == "Small")
                {
                    ShowItemList = ShowItemList.Where(s => s.PixelWidth <= 600 && s.PixelHeight <= 600).ToList();
                }
                else if (FilterSize == "Medium")
                {
                    ShowItemList = ShowItemList.Where(s => s.PixelHeight <= 1024 && s.PixelWidth <= 1024 && (s.PixelWidth > 600 || s.PixelHeight > 600)).ToList();
                }
                else if (FilterSize == "Large")
                {
                    ShowItemList = ShowItemList.Where(s => s.PixelWidth > 1024 || s.PixelHeight > 1024).ToList();
                }

                // Date filters take the whole days of the TimeSpan between today's midnight and
                // the item's Date; Days truncates toward zero. An item dated yesterday at 15:00
                // gives 9 hours, Days 0, and passes "Past 24 hours"; a date later than today gives
                // a negative Days and also passes.
                var today = DateTime.Today;
                if (FilterDate == "Past 24 hours")
                {
                    ShowItemList = ShowItemList.Where(s => (today.Date - s.Date).Days < 1).ToList();
                }
                else if (FilterDate == "Past week")
                {
                    // The week test keeps differences of 0 to 7 whole days, the month test 0 to
                    // 29, and the year test 0 to 365.
                    ShowItemList = ShowItemList.Where(s => (today.Date - s.Date).Days < 8).ToList();
                }
                else if (FilterDate == "Past month")
                {
                    ShowItemList = ShowItemList.Where(s => (today.Date - s.Date).Days < 30).ToList();
                }
                else if (FilterDate == "Past year")
                {
                    ShowItemList = ShowItemList.Where(s => (today.Date - s.Date).Days < 366).ToList();
                }


                {
                    // Color matching is a substring test on MostUseColor, and items with a null
                    // MostUseColor are dropped by any color choice. Because Contains matches
                    // substrings, choosing Blue also keeps an item whose MostUseColor contains
                    // "Deep Blue".
                    if (FilterColor == "Red")
                    {
                        ShowItemList = ShowItemList.Where(s => s.MostUseColor != null && s.MostUseColor.Contains("Red")).ToList();
                    }
                    else if (FilterColor == "Orange")
                    {
                        ShowItemList = ShowItemList.Where(s => s.MostUseColor != null && s.MostUseColor.Contains("Orange")).ToList();
                    }
                    else if (FilterColor == "Yellow")
                    {
                        ShowItemList = ShowItemList.Where(s => s.MostUseColor != null && s.MostUseColor.Contains("Yellow")).ToList();
                    }
                    else if (FilterColor == "Green")
                    {
                        ShowItemList = ShowItemList.Where(s => s.MostUseColor != null && s.MostUseColor.Contains("Green")).ToList();
                    }
                    else if (FilterColor == "Blue")
                    {
                        ShowItemList = ShowItemList.Where(s => s.MostUseColor != null && s.MostUseColor.Contains("Blue")).ToList();
                    }
                    else if (FilterColor == "Deep Blue")
                    {
                        ShowItemList = ShowItemList.Where(s => s.MostUseColor != null && s.MostUseColor.Contains("Deep Blue")).ToList();
                    }
                    else if (FilterColor == "Purple")
                    {
                        ShowItemList = ShowItemList.Where(s => s.MostUseColor != null && s.MostUseColor.Contains("Purple")).ToList();
                    }
                    else if (FilterColor == "Pink")
                    {
                        ShowItemList = ShowItemList.Where(s => s.MostUseColor != null && s.MostUseColor.Contains("Pink")).ToList();
                    }
                    else if (FilterColor == "Brown")
                    {
                        ShowItemList = ShowItemList.Where(s => s.MostUseColor != null && s.MostUseColor.Contains("Brown")).ToList();
                    }
                    else if (FilterColor == "White")
                    {
                        ShowItemList = ShowItemList.Where(s => s.MostUseColor != null && s.MostUseColor.Contains("White")).ToList();
                    }
                    else if (FilterColor == "Black")
                    {
                        ShowItemList = ShowItemList.Where(s => s.MostUseColor != null && s.MostUseColor.Contains("Black")).ToList();
                    }
                    else if (FilterColor == "Grey")
                    {
                        ShowItemList = ShowItemList.Where(s => s.MostUseColor != null && s.MostUseColor.Contains("Grey")).ToList();
                    }
                }

            }
            catch (Exception ex)
            {
                WriteLog(" | [ERROR] ImageFilter Fail\n" + ex.Message);
            }
        }

        /// <summary>
        /// Sets every combobox to index 0 and every filter string to "-", the values ImageFilter
        /// treats as no filter, then reloads the result view.
        /// </summary>
        private void UI_FilterClearBtn_Click(object sender, RoutedEventArgs e)
        {
            UITypeFilterCombobox.SelectedIndex = 0;
            FilterType = "-";
            UIDateFilterCombobox.SelectedIndex = 0;
            FilterDate = "-";
            UISizeFilterCombobox.SelectedIndex = 0;
            FilterSize = "-";
            UIColorFilterCombobox.SelectedIndex = 0;
            FilterColor = "-";
            UI_ReLoad_ResuleView(null, false);
        }


        private void UI_Popup_RemoveCancel_Btn_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_RemoveMessageBox.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Removes the selected images from the database and the in-memory lists; single selection
        /// removes the item by reference, multiple selection matches items by Path plus FileName.
        /// In both cases the folder combobox is rebuilt and the popup closed, also when an
        /// exception occurs.
        /// </summary>
        private void UI_Popup_RemoveYes_Btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UIResultView.SelectionMode == SelectionMode.Single)
                {
                    ResultItemUserControl ResultItem = UIResultView.SelectedItem as ResultItemUserControl;
                    var FilePath = "";

                    // When the item's Path is itself a key of FolderPathList, FilePath is that
                    // folder; otherwise it is the full file path. FilePath is used below to drop
                    // the folder key once no database item has it as Path.
                    if (FolderPathList.ContainsKey(ResultItem.Path))
                    {
                        FilePath = ResultItem.Path;
                    }
                    else
                    {
                        FilePath = ResultItem.Path + ResultItem.FileName;
                    }

                    if (ResultItem.TagData != null)
                    foreach (var tag in ResultItem.TagData)
                    {
                        // Single quotes are doubled, the usual escape inside SQL string literals,
                        // before the tag and full file path are passed to RemoveTagTable.
                        string safeString1 = tag.Replace("'", "''");
                        string safeString2 = (ResultItem.Path + ResultItem.FileName).Replace("'", "''");
                        DataAccess.DataAccess.RemoveTagTable(dbpath, safeString2, safeString1);
                    }
                    // Removal here is by reference, so the same ResultItemUserControl instance
                    // must be held in the lists for it to be found.
                    DataBaseItemList.Remove(ResultItem);
                    SearchresultList.Remove(ResultItem);
                    if (ShowItemList.Contains(ResultItem))
                    {
                        ShowItemList.Remove(ResultItem);
                    }
                    // The FolderPathList entry is removed when no remaining DataBaseItemList item
                    // has Path equal to FilePath.
                    if (!DataBaseItemList.Exists(ex => ex.Path == FilePath))
                    {
                        FolderPathList.Remove(FilePath);
                    }
                    string safeString = ResultItem.FileName.Replace("'", "''");
                    // The image row is removed by file name and folder.
                    DataAccess.DataAccess.RemoveImageTable(dbpath, safeString, ResultItem.Path);
                    // FileNameList is keyed by Path plus FileName, the same concatenation used for
                    // the tag rows.
                    FileNameList.Remove(ResultItem.Path + ResultItem.FileName);
                    UI_ReLoad_ResuleView(null, false);
                }
                else
                {
                    // Full names are gathered first and the database rows deleted per item; the
                    // in-memory lists are cleaned afterwards, outside the enumeration of
                    // SelectedItems.
                    List<string> Namelist = new List<string>();
                    foreach (var Result in UIResultView.SelectedItems)
                    {
                        Namelist.Add(((ResultItemUserControl)Result).Path + ((ResultItemUserControl)Result).FileName);

                        if (((ResultItemUserControl)Result).TagData != null)
                        foreach (var tag in ((ResultItemUserControl)Result).TagData)
                        {
                            string safeString1 = tag.Replace("'", "''");
                            string safeString2 = (((ResultItemUserControl)Result).Path + ((ResultItemUserControl)Result).FileName).Replace("'", "''");
                            DataAccess.DataAccess.RemoveTagTable(dbpath, safeString2, safeString1);
                        }

                        string safeString = ((ResultItemUserControl)Result).FileName.Replace("'", "''");
                        DataAccess.DataAccess.RemoveImageTable(dbpath, safeString, ((ResultItemUserControl)Result).Path);
                        FileNameList.Remove(((ResultItemUserControl)Result).Path + ((ResultItemUserControl)Result).FileName);
                    }
                    foreach (var NAME in Namelist)
                    {
                        // Each of the three lists is scanned for entries whose Path plus FileName
                        // equals the collected name, so copies that are not the selected instance
                        // are removed too.
                        for (int i = 0; i < DataBaseItemList.Count(); i++)
                        {
                            if (DataBaseItemList[i].Path + DataBaseItemList[i].FileName == NAME)
                            {
                                DataBaseItemList.Remove(DataBaseItemList[i]);
                            }
                        }
                        for (int i = 0; i < ShowItemList.Count(); i++)
                        {
                            if (ShowItemList[i].Path + ShowItemList[i].FileName == NAME)
                            {
                                ShowItemList.Remove(ShowItemList[i]);
                            }
                        }
                        for (int i = 0; i < SearchresultList.Count(); i++)
                        {
                            if (SearchresultList[i].Path + SearchresultList[i].FileName == NAME)
                            {
                                SearchresultList.Remove(SearchresultList[i]);
                            }
                        }
                    }
                    UI_ReLoad_ResuleView(null, false);
                }
                // The folder combobox is cleared and refilled by FoldercheckboxAdd so it reflects
                // any folder key removed above.
                UI_FolderCombobox.Items.Clear();
                FoldercheckboxAdd();
                UI_FolderCombobox.UpdateLayout();
                UI_Popup_RemoveMessageBox.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                WriteLog(" | [ERROR] Image Remove Fail\n" + ex.Message);
                // The failure path repeats the combobox rebuild and closes the popup, so the UI
                // stays usable after a logged error.
                UI_FolderCombobox.Items.Clear();
                FoldercheckboxAdd();
                UI_FolderCombobox.UpdateLayout();
                UI_Popup_RemoveMessageBox.Visibility = Visibility.Collapsed;
                return;
            }
        }

        private void UI_Popup_RemoveFolderCancel_Btn_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_RemoveFolderMessageBox.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Removes a whole folder: its path comes from the popup's DataContext, a progress popup is
        /// shown and both buttons are disabled until the work finishes.
        /// </summary>
        private void UI_Popup_RemoveFolderYes_Btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                UI_ScanImageText.Text = (string)TryFindResource("SIF_T_Remove");
                UI_Popup_RemoveFolderMessageBox.Visibility = Visibility.Collapsed;
                UI_Popup_ScanImage.Visibility = Visibility.Visible;

                UI_Popup_RemoveFolderYes_Btn.IsEnabled = false;
                UI_Popup_RemoveFolderCancel_Btn.IsEnabled = false;

                string folderpath = UI_Popup_RemoveFolderMessageBox.DataContext as string;

                // The watcher for the folder is stopped before its records are deleted.
                FolderWatcher_Stop(folderpath);


                // Keys are copied with ToList, so removing from FolderPathList inside the loop
                // does not break the enumeration.
                foreach (string key in FolderPathList.Keys.ToList())
                {
                    if (key == folderpath)
                    {
                        FolderPathList.Remove(key);
                        string safeString = key.Replace("'", "''");
                        DataAccess.DataAccess.RemovePathTable(dbpath, safeString);
                        RemoveFolderWatcher(folderpath);
                    }
                }



                // Iterating from the end lets DataBaseItemList.Remove drop the current item
                // without shifting any entry that has yet to be visited.
                for (int i = DataBaseItemList.Count() - 1; i >= 0; i--)
                {
                    ResultItemUserControl item = DataBaseItemList[i];
                    // Label is compared with and without a trailing backslash, so folderpath
                    // "C:\Pics" matches a Label of "C:\Pics\" and folderpath "C:\Pics\" matches a
                    // Label of "C:\Pics".
                    if (item.Label == folderpath || item.Label == folderpath + "\\" || item.Label + "\\" == folderpath)
                    {
                        if (item.TagData != null) 
                        {
                            foreach (var tag in item.TagData)
                            {
                                string safeString1 = tag.Replace("'", "''");
                                string safeString2 = (item.Path + item.FileName).Replace("'", "''");
                                DataAccess.DataAccess.RemoveTagTable(dbpath, safeString2, safeString1);
                            }
                        }
                        // Each matching item loses its tag rows, FileNameList entry, list entries
                        // and image row.
                        FileNameList.Remove(item.Path + item.FileName);
                        DataBaseItemList.Remove(item);
                        if (ShowItemList.Contains(item))
                        {
                            ShowItemList.Remove(item);
                        }
                        string safeString = item.FileName.Replace("'", "''");
                        DataAccess.DataAccess.RemoveImageTable(dbpath, safeString, item.Path);
                    }
                }
                UI_ReLoad_ResuleView(null, false);
                UI_FolderCombobox.Items.Clear();
                FoldercheckboxAdd();


                // 如果該功能在資料庫目錄下已沒有路徑字串存在
                // 則隱藏過濾字串功能
                if (FolderPathList.Count() == 0)
                {
                    // With no folders left the empty icon is shown, the search box is disabled and
                    // the result view hidden.
                    UINOItemIcon.Visibility = Visibility.Visible;
                    UIautoTextBox.IsEnabled = false;
                    UIResultView.Visibility = Visibility.Collapsed;
                }


                byte[] Data = Encoding.UTF8.GetBytes("Smart Image Finder_Folder Remove");
                // Array.Resize keeps the existing leading bytes and sets the length to 8 plus the
                // payload; this 32-byte ASCII message gives a 40-byte array.
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + Data.Length);

                Array.Copy(Data, 0, DataCenter.CMD_ActionData, 8, Data.Length);                   //將byte資料寫入預留的空間
                // The built array is sent with code 9999 through C_Client.
                C_Client.SendData(9999, DataCenter.CMD_ActionData);


                UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
                UI_Popup_RemoveFolderYes_Btn.IsEnabled = true;
                UI_Popup_RemoveFolderCancel_Btn.IsEnabled = true;
                // The progress text is set back to the analysing resource; FindResource throws
                // when the key is missing, whereas TryFindResource above returns null.
                UI_ScanImageText.Text = (string)FindResource("SIF_T_AnalyingImage");
            }
            catch (System.Exception ex)
            {
                // A failure is logged and the confirm popup closed.
                WriteLog(" | [ERROR] UI_Popup_RemoveFolderYes_Btn_Click \n" + ex.Message);
                UI_Popup_RemoveFolderMessageBox.Visibility = Visibility.Collapsed;
                return;
            }
        }

        private void UI_Popup_DeleteCancel_Btn_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_DeleteMessageBox.Visibility = Visibility.Collapsed;
        }


        private void UI_Popup_NewImageCancel_Btn_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_NewImageMessageBox.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Confirms analysis of new images: it clears LoadAlready and CheckEXERun, shows the
        /// progress popup and reads the folder from the popup's DataContext.
        /// </summary>
        private void UI_Popup_NewImageYes_Btn_Click_New(object sender, RoutedEventArgs e)
        {
            try
            {
                WriteLog("User Click Yes ... Event Continue ...");
                LoadAlready = false;
                CheckEXERun = false;

                // Dispatcher.Invoke runs synchronously on the UI thread, so CurrentFolderPath is
                // set and File_Count reset before the checks below read them.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    UI_Popup_NewImageMessageBox.Visibility = Visibility.Collapsed;
                    UI_Popup_ScanImage.Visibility = Visibility.Visible;

                    DataCenter.AnalyzePage.Current_File_Count = 0;
                    CurrentFolderPath = UI_Popup_NewImageMessageBox.DataContext as string;
                }));

                // No analysis starts while MovedbyProgram is true.
                if (!MovedbyProgram)
                {
                    WriteLog("MovedbyProgram == false ... Event Continue ...");
                    if (CurrentFolderPath != null && CurrentFolderPath != "")
                    {
                        // A previous Analyze_Thread still alive is aborted and cleared before a
                        // new thread runs AnalyzeFolderAsync_RE with the folder path as its
                        // parameter.
                        if (Analyze_Thread != null)
                        {
                            if (Analyze_Thread.IsAlive)
                            {
                                Analyze_Thread.Abort();
                            }
                            Analyze_Thread = null;
                        }
                        Analyze_Thread = new Thread(AnalyzeFolderAsync_RE);
                        Analyze_Thread.Start(CurrentFolderPath);
                    }
                    else
                    {

                        // A null or empty folder path ends the handler after logging, with the
                        // progress popup already shown.
                        WriteLog("Select Folder Path Empty ... Event Finish");
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message);
            }
        }

        private void UI_Popup_NewFolderCancel_Btn_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_NewFolderMessageBox.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Closes the image-delete popup.
        /// </summary>
        private void UI_Popup_ImageDeleteYes_Btn_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_ImageDeleteMessageBox.Visibility = Visibility.Collapsed;
        }

        private void UI_Popup_ImageRenameYes_Btn_Click(object sender, RoutedEventArgs e)
        {
            // Hiding the rename popup goes through UIResultView's Dispatcher, so the change runs
            // on the UI thread.
            UIResultView.Dispatcher.Invoke(new Action(() =>
            {
                UI_Popup_ImageRenameMessageBox.Visibility = Visibility.Collapsed;
            }));
        }

        private void UI_Popup_moveYes_Btn_Click(object sender, RoutedEventArgs e)
        {
            // Closes the move popup.
            UI_Popup_moveMessageBox.Visibility = Visibility.Collapsed;
        }
    }
}
