/*
 * Rebuilds the result view from the image database. It reads the stored image entries and builds
 * one ResultItemUserControl for each file still on disk. It then reloads each item's tags into
 * shared tag counts, refreshes each item's image, size, date and colour, and removes items whose
 * refresh returns false. UI objects are created and changed only inside Dispatcher.Invoke, which
 * runs synchronously, so values set inside those delegates (the item lists, the test flag, the
 * loop index) are visible to the lines after each call. Once the view is reloaded, every folder
 * marked "Import" is checked with CheckFolderItemAsync, and a folder that still holds files raises
 * the reload popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Windows.Media.Animation;

using UC_Dynamic.Helper;
using UC_Dynamic.Runtime.Command;
using Microsoft.WindowsAPICodePack.Shell;

using Windows.Graphics.Imaging;
using Windows.Media.FaceAnalysis;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.System;
using Windows.UI;
using Windows.UI.Popups;
using System.Media;

using Clipboard = System.Windows.Clipboard;

namespace UC_Dynamic
{
    public partial class UC_MainEntry : UserControl
    {
        #region 初始化DB圖片資料及其它資料，繫結起來並顯示出來
        /// <summary>
        /// Runs as async void, so no caller can await it or see its exceptions; anything that
        /// escapes the inner handlers is logged by the outer catch and ends the run at that point.
        /// </summary>
        private async void DatabaseImage()
        {
            try
            {
                WriteLog(" | [STATUS] DB Image Init Start");

                Dictionary<string, string> ImageList = new Dictionary<string, string>();
                // Arrangement is read once, before any item is built, and decides both the item
                // size and whether the columnar text is filled in below.
                string Arrangement = UC_Dynamic.Properties.Settings.Default.Arrangement;

                // Each key is a path-like string containing '?': with every '?' removed it must
                // name an existing file, and the part after the first '?' becomes the file name.
                // The value is the folder path.
                ImageList = DataAccess.DataAccess.ImageTableGetData(this.dbpath);
                // Keys whose file no longer exists are skipped without a log line, so they never
                // reach DataBaseItemList.
                for (int temp = 0; temp < ImageList.Count(); temp++)
                {
                    bool test = File.Exists(ImageList.ElementAt(temp).Key.Replace("?", ""));
                    if (test)
                    {
                        // Invoke blocks until the delegate has run on the UI thread, and the async
                        // lambda has no await, so it finishes inside the call and the captured
                        // temp still holds the current index.
                        Dispatcher.Invoke(new Action(async () => //這個Delegate可以解決多執行緒的問題
                        {
                            ResultItemUserControl resultItem = new ResultItemUserControl();

                            resultItem.FileName = ImageList.ElementAt(temp).Key.ToString().Split('?')[1];
                            resultItem.Path = ImageList.ElementAt(temp).Value;
                            resultItem.UI_RI_ImageName.Text = resultItem.FileName;
                            try
                            {
                                // If ResultItemSize throws, the error is logged and the item is
                                // still kept with whatever size it already had.
                                this.ResultItemSize(Arrangement, ref resultItem);
                            }
                            catch (Exception e)
                            {
                                this.WriteLog(
                                    "\n\n\t[ ERROR ]" +
                                    "\n\tFunction : DatabaseImage - Get Images From DB Fail" +
                                    "\n\tInnerException : " + e.InnerException +
                                    "\n\tSource : " + e.Source +
                                    "\n\tMessage : " + e.Message +
                                    "\n");
                            }

                            try
                            {
                                // Folder path plus file name identifies an item, so a repeated
                                // entry is added only once; the label code below still runs for
                                // the repeat.
                                if (!FileNameList.Exists(e => e == resultItem.Path + resultItem.FileName))
                                {
                                    DataBaseItemList.Add(resultItem);
                                    FileNameList.Add(resultItem.Path + resultItem.FileName);
                                }

                                // The match allows a trailing backslash on either side, so
                                // "C:\Pics" and "C:\Pics\" count as the same folder.
                                if (FolderPathList.Keys.Any(a => a == resultItem.Path) || FolderPathList.Keys.Any(a => a == resultItem.Path + "\\")
                                    || FolderPathList.Keys.Any(a => a + "\\" == resultItem.Path))
                                {
                                    resultItem.Label = resultItem.Path;
                                }

                                // A folder not yet known is registered with the values "True" and
                                // "Move". Because the match above found no such key, Add does not
                                // meet this exact path twice. Only folders whose second value is
                                // "Import" are rechecked at the end.
                                if (resultItem.Label == null || resultItem.Label == "")
                                {
                                    resultItem.Label = resultItem.Path;
                                    FolderPathList.Add(resultItem.Path, new List<string> { { "True" }, { "Move" } });
                                }
                            }
                            catch (Exception e)
                            {
                                this.WriteLog(
                                    "\n\n\t[ ERROR ]" +
                                    "\n\tFunction : DatabaseImage - Check FileNameList & Set resultItem.Label Fail" +
                                    "\n\tInnerException : " + e.InnerException +
                                    "\n\tSource : " + e.Source +
                                    "\n\tMessage : " + e.Message +
                                    "\n");
                            }
                        }));
                    }
                }

                Dispatcher.Invoke(DatabaseImage_UiStep1);
                Dispatcher.Invoke(DatabaseImage_UiStep2);

                // DataBaseItemList.Count() is read again on each pass, and the loop below may
                // remove items. A removal shifts later items down, so the index is stepped back
                // after one.
                for (int index = 0; index < DataBaseItemList.Count(); index++)
                {
                    ResultItemUserControl result = DataBaseItemList[index];
                    // Single quotes are doubled, the escape used inside an SQL string literal,
                    // before the path is used as the tag lookup key.
                    string FilePath = (result.Path + result.FileName).Replace("'", "''");
                    List<string> tagResults = DataAccess.DataAccess.TagTableGetData(this.dbpath, FilePath);

                    #region reload Database 所有的 Tag
                    // A null result marks the item as having no tags; an empty list takes this
                    // branch instead and adds no counts.
                    if (tagResults != null)
                    {
                        foreach (var conceptTag in tagResults)
                        {
                            // The tag name is the text before the first ';' that is not preceded
                            // by '/'; "sky;rest" gives "sky" and "a/;b;c" gives "a/;b". A new name
                            // goes into TagSetlist with Count 1 and into autoSuggestionList, so
                            // each name is suggested once.
                            if (!TagSetlist.Exists(x => Regex.Split(conceptTag, "(?<!/);")[0] == x.Name))
                            {
                                TagSetlist.Add(new TagSet()
                                {
                                    Name = Regex.Split(conceptTag, "(?<!/);")[0],
                                    Count = 1
                                });
                                autoSuggestionList.Add(Regex.Split(conceptTag, "(?<!/);")[0]);
                            }
                            else
                            {
                                // Names enter TagSetlist only when absent, so the first match is
                                // the only one and the loop can stop there.
                                foreach (var tagSet in TagSetlist)
                                {
                                    if (Regex.Split(conceptTag, "(?<!/);")[0] == tagSet.Name)
                                    {
                                        tagSet.Count += 1;
                                        break;
                                    }
                                }
                            }
                        }

                        // TagData keeps the full strings, text after the separator included, and
                        // reLoadTagResult rebuilds the item's tag display from them on the UI
                        // thread.
                        result.TagData = tagResults;
                        Dispatcher.Invoke(new Action(async () =>
                        {
                            result.reLoadTagResult(result.TagData);
                        }));
                    }
                    else
                    {
                        Dispatcher.Invoke(new Action(async () =>
                        {
                            result.AddNoResult();
                        }));
                    }
                    #endregion

                    #region 更新_時間及圖片大小
                    try
                    {
                        bool test = false;
                        // If the file can no longer be opened, the exception goes to the catch at
                        // the end of this pass, and the item stays in the list without refreshed
                        // image data.
                        StorageFile DBstorageFile = await StorageFile.GetFileFromPathAsync(result.Path + result.FileName);
                        this.WriteLog(result.Path + result.FileName);
                        // test is written inside the Invoke delegate; since Invoke is synchronous,
                        // the if (test) check after it sees the value returned by
                        // UpdateResultItemImage.
                        test = false;

                        try
                        {
                            Dispatcher.Invoke(new Action(async () =>
                            {
                                test = result.UpdateResultItemImage(DBstorageFile);
                                if (test)
                                {
                                    // Only the columnar layout shows details as text: the file
                                    // name, a blank line, the size as "width * heightpx", and the
                                    // date as yyyy/MM/dd HH:mm:ss, labelled from the
                                    // SIF_T_FilterSize and SIF_T_FilterDate resources.
                                    if (Arrangement == "Columnar")
                                    {
                                        result.UI_RI_ImageName_Columnar.Text = result.FileName;
                                        result.UI_RI_ImageName_Columnar.Text += "\n";
                                        result.UI_RI_ImageName_Columnar.Text += "\n" + (string)FindResource("SIF_T_FilterSize") + ": " + result.PixelWidth + " * " + result.PixelHeight + "px";
                                        result.UI_RI_ImageName_Columnar.Text += "\n" + (string)FindResource("SIF_T_FilterDate") + ": " + result.Date.ToString("yyyy/MM/dd HH:mm:ss");
                                    }
                                }
                                else
                                {
                                    DataBaseItemList.Remove(result);
                                    index--;
                                }
                            }));
                        }
                        catch (Exception e)
                        {
                            this.WriteLog(
                                "\n\n\t[ ERROR ]" +
                                "\n\tFunction : DatabaseImage - Upload Image Fail" +
                                "\n\tInnerException : " + e.InnerException +
                                "\n\tSource : " + e.Source +
                                "\n\tMessage : " + e.Message +
                                "\n");

                        }

                        // The colour step runs only after the image update succeeded; a false from
                        // updateResultColor also removes the item, otherwise the tooltip is
                        // refreshed.
                        if (test)
                        {
                            Dispatcher.Invoke(new Action(async () =>
                            {
                                test = result.updateResultColor(DBstorageFile);
                                if (test) result.Tooltipupdate();
                                else { DataBaseItemList.Remove(result); index--; }
                            }));
                        }
                    }
                    catch (Exception e)
                    {
                        this.WriteLog(
                            "\n\n\t[ ERROR ]" +
                            "\n\tFunction : DatabaseImage" +
                            "\n\tInnerException : " + e.InnerException +
                            "\n\tSource : " + e.Source +
                            "\n\tMessage : " + e.Message +
                            "\n");
                    }
                    #endregion
                }

                // Reloads the result view from the items that are left in DataBaseItemList after
                // the refresh loop.
                this.UI_ReLoad_ResuleView(null, false);

                // Textblok_Face_Manager is shown only when at least one database item is left.
                if (DataBaseItemList.Count() == 0)
                {
                    Dispatcher.Invoke(() =>
                    {
                        Textblok_Face_Manager.Visibility = Visibility.Hidden;
                    });
                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        Textblok_Face_Manager.Visibility = Visibility.Visible;
                    });
                }
                Dispatcher.Invoke(() =>
                {
                    CheckColumnGrid();
                });
                this.WriteLog(" | [STATUS] DB Image Init Finish");

                // Each folder whose second value is "Import" is checked. A false result means
                // files were found; the reload popup is then shown, and the folder path becomes
                // the DataContext of UI_Popup_NewFolderMessageBox.
                foreach (var FolderPath in this.FolderPathList.Keys)
                {
                    if (this.FolderPathList[FolderPath][1] == "Import")
                    {
                        bool CheckUserInput = await CheckFolderItemAsync(FolderPath);
                        if (!CheckUserInput)
                        {
                            Dispatcher.Invoke(new Action(async () =>
                            {
                                this.UI_Popup_ReloadMessageBox.Visibility = Visibility.Visible;
                                this.UI_Popup_NewFolderMessageBox.DataContext = FolderPath;
                            }));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                this.WriteLog(
                    "\n\n\t[ ERROR ]" +
                    "\n\tFunction : DatabaseImage" +
                    "\n\tInnerException : " + e.InnerException +
                    "\n\tSource : " + e.Source +
                    "\n\tMessage : " + e.Message +
                    "\n");
            }
        }
        #endregion

        #region 檢查路徑中的檔案
        /// <summary>
        /// Returns false when FolderfileloadAsync yields at least one file and true when it yields
        /// none. A folder that cannot be opened or read is logged and also gives true, so
        /// DatabaseImage shows no popup for it.
        /// </summary>
        private async Task<bool> CheckFolderItemAsync(string InputPath)
        {
            try
            {
                StorageFolder currentStorageFolder = await StorageFolder.GetFolderFromPathAsync(InputPath);
                List<StorageFile> StorageFileList = new List<StorageFile>();
                // FolderfileloadAsync receives the empty list, and its return value replaces it;
                // only the count of that list is used.
                StorageFileList = await FolderfileloadAsync(currentStorageFolder, StorageFileList);
                if (StorageFileList.Count() != 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                this.WriteLog(
                    "\n\n\t[ ERROR ]" +
                    "\n\tFunction : CheckFolderItemAsync" +
                    "\n\tInnerException : " + e.InnerException +
                    "\n\tSource : " + e.Source +
                    "\n\tMessage : " + e.Message +
                    "\n");
                return true;
            }
        }
        #endregion
    }
}
