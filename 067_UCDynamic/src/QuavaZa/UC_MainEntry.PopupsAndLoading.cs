/*
 * Holds the popup show and hide handlers and the startup load that rebuilds the image grid from
 * the database for the UC_MainEntry control. Each popup is an overlay element switched through
 * Visibility, and most close handlers come in pairs taking RoutedEventArgs and
 * MouseButtonEventArgs, so the same action can be wired to a button click or a mouse event.
 * DatabaseImage reads the image rows and builds one result item for each file still on disk,
 * registering unknown folders in FolderPathList. It then loads tags, image and color for each
 * item, dropping items whose image or color update fails. It ends by setting the empty-grid icon,
 * feeding tag names to the auto-suggestion box and checking Import folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Runtime.CompilerServices;

using QuavaZa.Properties;
using QuavaZa.Helper;

using Microsoft.WindowsAPICodePack.Dialogs;
using System.Text.RegularExpressions;
using CS_CommonAPI;


using Windows.Storage;
using Microsoft.Win32;
using System.Collections.Concurrent;

namespace QuavaZa
{
    /// <summary>
    /// UC_MainEntry.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MainEntry : UserControl
    {
        private void UI_Popup_ShowScanImage(object sender, RoutedEventArgs e)
        {
            //選擇掃描模式
            UI_Popup_ScanImage.Visibility = Visibility.Visible;
        }
        private void UI_Popup_CloseScanImage(object sender, RoutedEventArgs e)
        {
            //關閉選擇掃描模式
            UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Shows the warning overlay with the illegal-character message and collapses the scan-mode
        /// popup, so the warning takes its place on screen; UI_PopCLoseWaring is what hides it
        /// again.
        /// </summary>
        private void UI_Popup_CloseWaring(object sender, RoutedEventArgs e)
        {
            //非法路徑警告
            UI_WaringTextBox.Text = "Select path contains illegal characters! \n ' | ? / \\ \" [ ] { } < >";
            UI_Popup_WaringMessageBox.Visibility = Visibility.Visible;
            UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Sets UINOItemIcon to Collapsed, which removes it from layout; DatabaseImage calls this
        /// when no items were loaded, while the non-empty case sets the same icon to Hidden.
        /// </summary>
        private void UI_Empty_Image_Show()
        {
            UINOItemIcon.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Index 0 of each of the four filter combo boxes is used as the reset state.
        /// </summary>
        private void UI_Refresh_Filter(object sender, RoutedEventArgs e)
        {
            //重置篩選
            UITypeFilterCombobox.SelectedIndex = 0;
            UISizeFilterCombobox.SelectedIndex = 0;
            UIColorFilterCombobox.SelectedIndex = 0;
            UIDateFilterCombobox.SelectedIndex = 0;
        }

        /// <summary>
        /// These close handlers take RoutedEventArgs; the MouseButtonEventArgs overloads further
        /// down collapse the same overlays. UI_PopCLoaseDeleteFolderMessageBox targets
        /// UI_Popup_DeleteMessageBox, while image deletion uses UI_Popup_ImageDeleteMessageBox.
        /// </summary>
        private void UI_PopCLoaseDeleteMessageBox(object sender, RoutedEventArgs e)
        {
            this.UI_Popup_ImageDeleteMessageBox.Visibility = Visibility.Collapsed;
        }

        private void UI_PopCLoaseRenameMessageBox(object sender, RoutedEventArgs e)
        {
            this.UI_Popup_ImageRenameMessageBox.Visibility = Visibility.Collapsed;
        }

        private void UI_PopCLoaseRemoveMessageBox(object sender, RoutedEventArgs e)
        {
            this.UI_Popup_RemoveMessageBox.Visibility = Visibility.Collapsed;
        }

        private void UI_PopCLoaseRemoveFolderMessageBox(object sender, RoutedEventArgs e)
        {
            this.UI_Popup_RemoveFolderMessageBox.Visibility = Visibility.Collapsed;
        }

        private void UI_PopCLoaseDeleteFolderMessageBox(object sender, RoutedEventArgs e)
        {
            this.UI_Popup_DeleteMessageBox.Visibility = Visibility.Collapsed;
        }

        private void UI_PopCLoseMoveMessageBox(object sender, RoutedEventArgs e)
        {
            this.UI_Popup_moveMessageBox.Visibility = Visibility.Collapsed;
        }

        private void UI_PopCLoseReLoadMessageBox(object sender, RoutedEventArgs e)
        {
            this.UI_Popup_ReloadMessageBox.Visibility = Visibility.Collapsed;
        }
        private void UI_PopCLoseWaring(object sender, RoutedEventArgs e)
        {
            //關閉非法路徑警告
            UI_Popup_WaringMessageBox.Visibility = Visibility.Collapsed;
        }
        private void UI_PopCLoseAddTag(object sender, RoutedEventArgs e)
        {
            UI_Popup_AddTagMessageBox.Visibility = Visibility.Collapsed;
        }

        private void UI_PopCLoseNewFolder(object sender, RoutedEventArgs e)
        {
            UI_Popup_NewFolderMessageBox.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the new-image overlay; its close handler, UI_PopCLoseNewImage, exists only as a
        /// mouse-button overload.
        /// </summary>
        private void UI_PopCShowNewImage(object sender, RoutedEventArgs e)
        {
            UI_Popup_NewImageMessageBox.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Mouse-button overloads of the close handlers above; each one collapses the same overlay
        /// as its RoutedEventArgs twin.
        /// </summary>
        private void UI_PopCLoaseDeleteMessageBox(object sender, MouseButtonEventArgs e)
        {
            this.UI_Popup_ImageDeleteMessageBox.Visibility = Visibility.Collapsed;
        }

        private void UI_PopCLoaseRenameMessageBox(object sender, MouseButtonEventArgs e)
        {
            this.UI_Popup_ImageRenameMessageBox.Visibility = Visibility.Collapsed;
        }

        private void UI_PopCLoaseRemoveMessageBox(object sender, MouseButtonEventArgs e)
        {
            this.UI_Popup_RemoveMessageBox.Visibility = Visibility.Collapsed;
        }

        private void UI_PopCLoaseRemoveFolderMessageBox(object sender, MouseButtonEventArgs e)
        {
            this.UI_Popup_RemoveFolderMessageBox.Visibility = Visibility.Collapsed;
        }

        private void UI_PopCLoaseDeleteFolderMessageBox(object sender, MouseButtonEventArgs e)
        {
            this.UI_Popup_DeleteMessageBox.Visibility = Visibility.Collapsed;
        }

        private void UI_PopCLoseMoveMessageBox(object sender, MouseButtonEventArgs e)
        {
            this.UI_Popup_moveMessageBox.Visibility = Visibility.Collapsed;
        }

        private void UI_PopCLoseReLoadMessageBox(object sender, MouseButtonEventArgs e)
        {
            this.UI_Popup_ReloadMessageBox.Visibility = Visibility.Collapsed;
        }
        private void UI_PopCLoseWaring(object sender, MouseButtonEventArgs e)
        {
            UI_Popup_WaringMessageBox.Visibility = Visibility.Collapsed;
        }
        private void UI_PopCLoseAddTag(object sender, MouseButtonEventArgs e)
        {
            UI_Popup_AddTagMessageBox.Visibility = Visibility.Collapsed;
        }
        private void UI_PopCLoseNewImage(object sender, MouseButtonEventArgs e)
        {
            UI_Popup_NewImageMessageBox.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Opens the new-folder overlay from a mouse event; its close handler,
        /// UI_PopCLoseNewFolder, exists only as a RoutedEventArgs handler.
        /// </summary>
        private void UI_Popup_ShowNewFolder(object sender, MouseButtonEventArgs e)
        {
            UI_Popup_NewFolderMessageBox.Visibility = Visibility.Visible;
        }

        #region  init

        /// <summary>
        /// Counts how many loaded images carry a tag name: DatabaseImage adds an entry with Count 1
        /// the first time it sees a name and increments Count on each later occurrence.
        /// </summary>
        public class TagSet
        {
            public string Name { get; set; }
            public float Count { get; set; }
        }
        /// <summary>
        /// Declared async void, so callers cannot await it; completion shows only through log lines
        /// and UI changes, and the outer try/catch keeps exceptions from escaping. It makes two
        /// passes: first it creates items from the image table, then it enriches each item with
        /// tags, image and color, removing failures in place.
        /// </summary>
        private async void DatabaseImage()
        {
            try
            {
                WriteLog(" | [STATUS] DB Image Init Start");

                var ImageList = new Dictionary<string, string>(); //資料夾內的檔案路徑
                // Removing the '?' from a key gives the full file path checked below, and the
                // segment after the first '?' becomes FileName; the value becomes resultItem.Path.
                // For a key D:\pics\?cat.png the check uses D:\pics\cat.png and FileName is
                // cat.png.
                ImageList = DataAccess.DataAccess.ImageTableGetData(dbpath);

                // Read once so every item in this run uses the same layout; "Columnar" items also
                // get the multi-line name text in the second pass.
                string Arrangement = Properties.Settings.Default.Arrangement;

                for (int temp = 0; temp < ImageList.Count(); temp++)
                {
                    var img = (ImageList.ElementAt(temp));
                    // Rows whose file no longer exists on disk are skipped and produce no item.
                    if (File.Exists(img.Key.Replace("?", "")))
                    {
                        // Dispatcher.Invoke blocks until the delegate finishes, so temp still
                        // holds this iteration's value when the lambda reads
                        // ImageList.ElementAt(temp).
                        Dispatcher.Invoke(new Action(async () =>
                        {
                            ResultItemUserControl resultItem = new ResultItemUserControl();

                            resultItem.FileName = ImageList.ElementAt(temp).Key.ToString().Split('?')[1];
                            resultItem.Path = ImageList.ElementAt(temp).Value;
                            resultItem.UI_RI_ImageName.Text = resultItem.FileName;

                            try
                            {
                                // A sizing failure is only logged; the item is still registered
                                // below.
                                ResultItemSize(Arrangement, ref resultItem);
                            }
                            catch (Exception ex)
                            {
                                WriteLog("\n\n\t[ ERROR ]\n\tFunction : DatabaseImage - Get Images From DB Fail" +
                                            "\n\tInnerException : " + ex.InnerException +
                                            "\n\tSource : " + ex.Source +
                                            "\n\tMessage : " + ex.Message + "\n");
                            }

                            try
                            {
                                // FileNameList holds Path + FileName of every registered item, so
                                // a file already registered in this or an earlier load gets no
                                // second tile; the label step below still runs for it.
                                if (FileNameList.Exists(e => e == resultItem.Path + resultItem.FileName) == false)
                                {
                                    DataBaseItemList.Add(resultItem);
                                    FileNameList.Add(resultItem.Path + resultItem.FileName);
                                }

                                // Finds which known folder contains the item's path; when none
                                // does, the item's own folder becomes the label and is registered
                                // as a shown folder with scan type Move.
                                resultItem.Label = FindOwningFolder(resultItem.Path, FolderPathList.Keys);
                                if (resultItem.Label == null || resultItem.Label == "")
                                {
                                    resultItem.Label = resultItem.Path;
                                    var AddList = new List<string>()
                                    {
                                        "True", //ShowFolder    : 顯示和篩選時候用             
                                        "Move",  //ScanType      : 影像新增時候用
                                    };

                                    this.FolderPathList.Add(resultItem.Path, AddList);
                                }
                            }
                            catch (Exception ex)
                            {
                                WriteLog("\n\n\t[ ERROR ]\n\tFunction : DatabaseImage - Check FileNameList & Set resultItem.Label Fail" +
                                            "\n\tInnerException : " + ex.InnerException +
                                            "\n\tSource : " + ex.Source +
                                            "\n\tMessage : " + ex.Message + "\n");
                            }

                        }));
                    }
                }

                // Refreshes the view and the filter choices once all items exist, before the
                // per-item tag and image work starts.
                Dispatcher.Invoke(new Action(()=> UI_ReLoad_ResuleView(null, false)));
                Dispatcher.Invoke(new Action(() => updateFilterCombobox()));

                // Count is re-read on each pass because items can be removed inside the loop;
                // every removal is paired with index-- so the element that shifts into the freed
                // slot is not skipped. With 5 items, removing the one at index 2 leaves 4, and the
                // loop visits index 2 again.
                for (int index = 0; index < DataBaseItemList.Count(); index++)
                {
                    var result = DataBaseItemList[index];
                    // Single quotes are doubled, as in an SQL string literal, before the path is
                    // used for the lookup: a'b.png becomes a''b.png.
                    string filePath = (result.Path + result.FileName).Replace("'", "''");
                    // A null result sends the item to the no-result state instead of loading tags.
                    List<string> TagList = DataAccess.DataAccess.TagTableGetData(dbpath, filePath);

                    if (TagList != null)
                    {
                        // Tags are counted here, before the image and color checks, so an item
                        // removed later still adds to TagSetlist and to the suggestions.
                        foreach (string conceptTag in TagList)
                        {
                            // The tag name is the text before the first semicolon that is not
                            // preceded by '/', so "/;" keeps a literal semicolon: "cat;0.9" gives
                            // "cat" and "a/;b;0.5" gives "a/;b". New names also go into
                            // autoSuggestionList.
                            if (TagSetlist.Exists(x => Regex.Split(conceptTag, "(?<!/);")[0] == x.Name) == false)
                            {
                                TagSetlist.Add(new TagSet() { Name = Regex.Split(conceptTag, "(?<!/);")[0], Count = 1 });
                                autoSuggestionList.Add(Regex.Split(conceptTag, "(?<!/);")[0]);
                            }
                            else
                            {
                                // Names are unique in TagSetlist because they are added only after
                                // the Exists check, so stopping at the first match is enough.
                                foreach (TagSet tag in TagSetlist)
                                {
                                    if (Regex.Split(conceptTag, "(?<!/);")[0] == tag.Name)
                                    {
                                        tag.Count += 1;
                                        break;
                                    }
                                }
                            }
                        }

                        result.TagData = TagList;
                        Dispatcher.Invoke(new Action(async () => result.reLoadTagResult(result.TagData)));
                    }
                    else
                    {
                        Dispatcher.Invoke(new Action(async () => result.AddNoResult()));
                    }

                    try
                    {
                        // Both UpdateResultItemImage and updateResultColor take this StorageFile;
                        // if opening it throws, the outer per-item catch logs the error and the
                        // item stays in the list.
                        StorageFile DBstorageFile = await StorageFile.GetFileFromPathAsync(result.Path + result.FileName);

                        WriteLog(result.Path + result.FileName);
                        bool test = false;

                        try
                        {
                            // Invoke is synchronous, so test and index are already updated when
                            // the if (test) check below runs.
                            Dispatcher.Invoke(new Action(async () =>
                            {
                                //圖片更新
                                test = result.UpdateResultItemImage(DBstorageFile);

                                if (test)
                                {
                                    // Columnar items show the name, a blank line, then the pixel
                                    // size and date labelled through the SIF_T_FilterSize and
                                    // SIF_T_FilterDate resources, the size appearing as e.g. "1920
                                    // * 1080px".
                                    if (Arrangement == "Columnar")
                                    {
                                        result.UI_RI_ImageName_Columnar.Text = result.FileName; //result的成員新增名稱屬性
                                        result.UI_RI_ImageName_Columnar.Text += "\n";
                                        result.UI_RI_ImageName_Columnar.Text += "\n" + (string)FindResource("SIF_T_FilterSize") + ": " + result.PixelWidth.ToString() + " * " + result.PixelHeight.ToString() + "px";
                                        result.UI_RI_ImageName_Columnar.Text += "\n" + (string)FindResource("SIF_T_FilterDate") + ": " + result.Date.ToString("yyyy/MM/dd HH:mm:ss");
                                    }
                                }
                                else
                                {
                                    // A failed image update removes the item; test stays false, so
                                    // the color step below is skipped for it.
                                    DataBaseItemList.Remove(result);
                                    index--;
                                }
                            }));
                        }
                        catch (Exception ex)
                        {
                            WriteLog("\n\n\t[ ERROR ]\n\tFunction : DatabaseImage - Upload Image Fail" +
                                        "\n\tInnerException : " + ex.InnerException +
                                        "\n\tSource : " + ex.Source +
                                        "\n\tMessage : " + ex.Message + "\n");
                        }

                        if (test)
                        {
                            // Color extraction runs only after a successful image update; if it
                            // fails, the item is removed and index steps back as well.
                            Dispatcher.Invoke(new Action(async () =>
                            {
                                //標籤更新
                                test = result.updateResultColor(DBstorageFile);
                                if (test)
                                {
                                    result.Tooltipupdate();
                                }
                                else
                                {
                                    DataBaseItemList.Remove(result);
                                    index--;
                                }
                            }));
                        }
                    }
                    catch (Exception ex)
                    {
                        WriteLog("\n\n\t[ ERROR ]\n\tFunction : DatabaseImage" +
                                    "\n\tInnerException : " + ex.InnerException +
                                    "\n\tSource : " + ex.Source +
                                    "\n\tMessage : " + ex.Message + "\n");
                    }
                }

                // Second refresh so the view reflects removals and the updated images and colors.
                UI_ReLoad_ResuleView(null, false);

                // An empty list collapses the placeholder icon through UI_Empty_Image_Show;
                // otherwise the icon is set to Hidden, which keeps its layout space.
                if (DataBaseItemList.Count() == 0) //場上無物件，顯示此圖示
                {
                    Dispatcher.Invoke(() =>
                    {
                        UI_Empty_Image_Show();
                    });

                }
                else //場上有物件，關閉此圖示
                {
                    Dispatcher.Invoke(() =>
                    {
                        UINOItemIcon.Visibility = Visibility.Hidden;
                    });
                }

                // The suggestion list is assigned only now, after every item's tag names have been
                // added to it.
                Dispatcher.Invoke(new Action(() => AutoSuggestionBox.ItemsSource = autoSuggestionList));
                WriteLog(" | [STATUS] DB Image Init Finish");

                // Element [1] of each folder entry is its scan type, and only Import folders are
                // checked, one at a time. For each check that returns false, the reload popup is
                // shown and the folder path goes into UI_Popup_NewFolderMessageBox.DataContext, so
                // with several such folders the last one checked is left there.
                foreach (string folderpath in FolderPathList.Keys)
                {
                    if (FolderPathList[folderpath][1] == "Import")
                    {
                        bool test = await CheckFolderItemAsync(folderpath);

                        if (test) continue;
                        else
                        {
                            Dispatcher.Invoke(new Action(async () =>
                            {
                                UI_Popup_ReloadMessageBox.Visibility = Visibility.Visible;
                                UI_Popup_NewFolderMessageBox.DataContext = folderpath;
                            }));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything not handled per item, such as a failed image-table read; the
                // remaining steps are then skipped.
                WriteLog("\n\n\t[ ERROR ]\n\tFunction : DatabaseImage" +
                            "\n\tInnerException : " + ex.InnerException +
                            "\n\tSource : " + ex.Source +
                            "\n\tMessage : " + ex.Message + "\n");
            }
        }

        #endregion
    }
    
}
