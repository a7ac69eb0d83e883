/*
 * Builds and maintains the grid of image result items for the folders being analysed. A
 * confirmation popup starts AnalyzeFolderAsync_RE on a new thread. Analyze_Sataus_SIF_EventWatcher
 * then reads a status value from the registry and calls UI_ResultReLoad for a full load or
 * UI_Single_ResultReLoad for one new image. These methods fill the shared DataBaseItemList, and
 * UI_ReLoad_ResuleView filters it by the checked folders in FolderPathList and sorts it into the
 * view. FileSystemWatchers kept in FolderWatcherList update items, database rows and FileNameList
 * when files are created, deleted or renamed, while the process start and stop handlers track the
 * analyser run through CheckEXERun.
 */
using CS_CommonAPI;
using DataAccess;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Windows.Storage;
using Windows.Storage.AccessCache;
using Windows.Storage.FileProperties;
using Windows.Storage.Search;
using QuavaZa.Helper;
using System.Windows.Media.Imaging;
using Windows.Storage.Streams;
using System.Drawing.Imaging;
using static DataAccess.DataAccess;

namespace QuavaZa
{
    /// <summary>
    /// UC_MainEntry.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MainEntry : UserControl
    {
        #region 資料夾互動視窗事件
        /// <summary>
        /// 是否刪掉資料夾(Signal) / 資料異常
        /// </summary>
        private void UI_Popup_ReloadYes_Btn_ClickAsync(object sender, RoutedEventArgs e)
        {
            try
            {
                // Resetting LoadAlready lets the next "DONE" status event run UI_ResultReLoad
                // again; the status handler sets it back to true before it loads, so each analysis
                // started here loads at most once.
                LoadAlready = false;

                // Invoke runs synchronously, so CurrentFolderPath is already set from the
                // new-folder box's DataContext when it is checked below. A DataContext that is not
                // a string gives null, which takes the else branch and hides the scanning popup
                // again.
                this.Dispatcher.Invoke(() =>
                {
                    CurrentFolderPath = UI_Popup_NewFolderMessageBox.DataContext as string;

                    UI_Popup_ReloadMessageBox.Visibility = Visibility.Collapsed;

                    UI_Popup_ScanImage.Visibility = Visibility.Visible;
                });

                if (!string.IsNullOrEmpty(CurrentFolderPath))
                {
                    WriteLog("MovedbyProgram == false ... Event Continue ...");

                    if (!string.IsNullOrEmpty(CurrentFolderPath))
                    {
                        // A previous analysis thread is aborted if it is still running and then
                        // dropped, so this handler never leaves two of its threads working on
                        // folders at once.
                        if (Analyze_Thread != null)
                        {
                            if (Analyze_Thread.IsAlive)
                            {
                                Analyze_Thread.Abort();
                            }
                            Analyze_Thread = null;
                        }
                        // The folder path reaches AnalyzeFolderAsync_RE as the thread's object
                        // parameter, because ParameterizedThreadStart takes a single object
                        // argument.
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
                    UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 是否刪掉資料夾(Abort)
        /// </summary>
        private void UI_Popup_ReloadCancel_Btn_Click(object sender, RoutedEventArgs e)
        {
            // This only hides the popup; CurrentFolderPath, LoadAlready and any running analysis
            // thread are left as they were.
            UI_Popup_ReloadMessageBox.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 離開提示
        /// </summary>
        private void UI_Popup_WaringYes_Btn_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_WaringMessageBox.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region 比較相似度
        /// <summary>
        /// Counts the positions where the two strings hold different characters, looping over the
        /// length of the first string only. For example, "a1b2" against "a1c3" gives 2, and an
        /// empty first string gives 0. A second string shorter than the first throws
        /// IndexOutOfRangeException, and any characters of a longer second string beyond that
        /// length are not compared.
        /// </summary>
        public static int HammingDistance(string sourceHashCode, string hashCode)
        {
            int difference = 0;
            int len = sourceHashCode.Length;

            for (int i = 0; i < len; i++)
            {
                if (sourceHashCode[i] != hashCode[i])
                {
                    difference++;
                }
            }
            return difference;
        }

        #endregion

        #region 滑鼠滾輪
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            _ = ((MouseWheelEventArgs)e).Delta;
        }
        #endregion


        #region UI重置結果畫面 UI_ReLoad_ResuleView / UI置底、置頂按鈕關閉 UI_FolderCombox_Change_Button_Hide
        /// <summary>
        /// There are three cases. With no list and IsAll set, every non-deleted item of
        /// DataBaseItemList is shown. With no list and IsAll clear, ShowItemList is used after
        /// ImageFilter, limited to checked folders. With a list, that list is used under the same
        /// folder limit. Each result is a new list sorted by the ResultListControl comparer.
        /// </summary>
        public void UI_ReLoad_ResuleView(List<ResultItemUserControl> InputList = null, bool IsAll = false)
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    // The analysis page is hidden before the rebuild, whichever branch runs below.
                    DataCenter.AnalyzePage.Hide();
                });

                WriteLog("UI Reload Start : Image - " + DataBaseItemList.Count());

                if (InputList == null)
                {
                    WriteLog("InputList = null ");
                    if (IsAll)
                    {
                        try
                        {
                            WriteLog("IsAll = true ");
                            // This branch assigns ItemsSource without going through the
                            // dispatcher, so it needs a caller on the UI thread. From any other
                            // thread, WPF throws on the assignment, and the catch below logs the
                            // failure.
                            List<ResultItemUserControl> ShowAllItemList = new();
                            foreach (ResultItemUserControl item in DataBaseItemList)
                            {
                                if (!item.Deleted)
                                {
                                    ShowAllItemList.Add(item);
                                }
                            }
                            ShowAllItemList.Sort(new ResultListControl());
                            // ItemsSource is cleared before the new list is assigned, so the view
                            // lets go of the previous list before it binds to the new one.
                            UIResultView.ItemsSource = null;
                            UIResultView.ItemsSource = ShowAllItemList;
                        }
                        catch (Exception er)
                        {
                            WriteLog(" | [ERROR] UI_ReLoad_ResuleView Fail\n" + er.Message);
                        }
                    }
                    else
                    {
                        try
                        {
                            WriteLog("IsAll = false ");
                            this.Dispatcher.Invoke(() =>
                            {
                                // ImageFilter runs inside the same dispatcher call as the rebuild,
                                // before ShowItemList is read.
                                ImageFilter();

                                List<ResultItemUserControl> NewItem = new();
                                foreach (string Path in FolderPathList.Keys)
                                {
                                    // Each FolderPathList entry maps a folder path to a string
                                    // array whose first element is compared with "True". Only
                                    // folders with that value add items to the view.
                                    if (FolderPathList[Path][0] == "True")
                                    {
                                        foreach (ResultItemUserControl item in ShowItemList)
                                        {
                                            if (!item.Deleted)
                                            {
                                                // An item's Label is its folder. The three
                                                // comparisons allow a trailing backslash on either
                                                // side, so a Label "C:\Pics" matches a key "C:\Pics"
                                                // or "C:\Pics\", and "C:\Pics\" matches "C:\Pics".
                                                if (item.Label == Path || item.Label == Path + "\\" || item.Label + "\\" == Path)
                                                {
                                                    NewItem.Add(item);
                                                }
                                            }
                                        }
                                    }
                                }

                                NewItem.Sort(new ResultListControl());
                                UIResultView.ItemsSource = null;
                                UIResultView.ItemsSource = NewItem;
                            });
                        }
                        catch (Exception er)
                        {
                            WriteLog(" | [ERROR] UI_ReLoad_ResuleView Fail\n" + er.Message);
                        }
                    }
                }
                else
                {
                    WriteLog("InputList : " + InputList.Count());

                    try
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            ImageFilter();

                            List<ResultItemUserControl> NewItem = new();
                            foreach (string Path in FolderPathList.Keys)
                            {
                                if (FolderPathList[Path][0] == "True")
                                {
                                    // Same filter as the branch above, but it walks the caller's
                                    // list instead of ShowItemList.
                                    foreach (ResultItemUserControl item in InputList)
                                    {
                                        if (!item.Deleted)
                                        {
                                            if (item.Label == Path || item.Label == Path + "\\" || item.Label + "\\" == Path)
                                            {
                                                NewItem.Add(item);
                                            }
                                        }
                                    }
                                }
                            }

                            NewItem.Sort(new ResultListControl());
                            UIResultView.ItemsSource = null;
                            UIResultView.ItemsSource = NewItem;
                        });
                    }
                    catch (Exception er)
                    {
                        WriteLog(" | [ERROR] UI_ReLoad_ResuleView Fail\n" + er.Message);
                    }
                }
            }
            catch (Exception e)
            {
                // This outer catch handles failures outside the inner try blocks, such as the
                // first dispatcher call or counting DataBaseItemList for the log line.
                WriteLog("\n\n\t[ ERROR ]" + "\n\t" + "Function : " + "UI_ReLoad_ResuleView\n\t" + "InnerException : " + e.InnerException + "\n\t" + "Source : " + e.Source + "\n\t" + "Message : " + e.Message + "\n");
            }
        }

        /// <summary>
        /// 多筆資料讀取
        /// </summary>
        public void UI_ResultReLoad()
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    DataCenter.AnalyzePage.Hide();
                });
                // The calling thread is paused for two seconds before the folder list and image
                // table are read.
                Thread.Sleep(2000);

                WriteLog(" | [STATUS] Analyze Finish");
                // FolderPathList is reloaded from the database only when the current folder is not
                // already a key. Otherwise the in-memory check states are kept.
                if (!FolderPathList.Keys.Contains(CurrentFolderPath))
                {
                    FolderPathList = DataAccess.DataAccess.LoadFolderPath(dbpath);
                }
                ImageList = new();
                // Arrangement is read once and captured by every dispatched item. For tall images,
                // 0 decodes along the width and any other value along the height. For the
                // resolution combobox, 1 selects index 1 and any other value selects 0.
                int Arrangement = Properties.Settings.Default.ArrangementIndex;
                int temp = 0;

                ImageList = DataAccess.DataAccess.ImageTableGetData(dbpath);

                while (ImageList.Count() == 0 && temp < 5)  //等五秒，沒讀到就離開，正常來說0.5秒該有資料
                {
                    Thread.Sleep(1000);
                    temp++;
                    // Up to five retries are made one second apart. If the table is still empty
                    // after that, wait starts false and the spin loop below ends at once.
                    ImageList = DataAccess.DataAccess.ImageTableGetData(dbpath);
                }

                // wait is cleared only when count reaches the number of keys, and starts cleared
                // when there are none. The spin loop below holds this thread until every
                // dispatched item has been counted.
                wait = ImageList.Keys.Count() != 0;
                count = 0;
                // Counts one path as handled, whether it became an item, failed or was skipped;
                // whichever path is counted last releases the wait loop.
                void CountOne()
                {
                    if (Interlocked.Increment(ref count) == ImageList.Keys.Count())
                    {
                        wait = false;
                    }
                }

                // Each key is an image path. The same key is later split at its first '?' to
                // identify the row to remove from the image table.
                foreach (string Path in ImageList.Keys)
                {
                    // A path is kept only if it contains any FolderPathList key as a substring, so
                    // "C:\Pics\a.jpg" is kept under a key "C:\Pics". Other paths are counted
                    // straight away and their rows are removed in the else branch.
                    if (FolderPathList.Any(fp => Path.Contains(fp.Key)))
                    {
                        // Invoke with an async lambda returns at the lambda's first incomplete
                        // await. The foreach therefore moves on while this item's later stage is
                        // still queued, and only the wait loop below makes sure every item has
                        // finished.
                        this.Dispatcher.Invoke(async () =>
                        {
                            ResultItemUserControl ResultItem = new();

                            // FileName is a shared field that each dispatched item writes in turn.
                            // Its value is kept in a local that is copied into ResultItem.FileName
                            // inside the later BeginInvoke.
                            FileName = ImageList[Path];
                            string ItemFileName = FileName;

                            try
                            {
                                Image thumbnail;

                                WriteLog(" | [STATUS] Catch Image Thumbnail - " + ImageList[Path]);

                                // In "file" preview mode, no thumbnail is built here. The path is
                                // handed to DataCenter.InsertImageRecord instead, and the item
                                // still goes through the second stage below.
                                if (DataCenter.PlatformInfo.PreviewMode != "file")
                                {
                                    System.IO.FileAttributes fileAttributes = File.GetAttributes(Path);
                                    // Hidden files skip thumbnail decoding altogether, but the
                                    // item is still created and added in the next stage.
                                    if (fileAttributes.HasFlag(System.IO.FileAttributes.Hidden))
                                    {
                                        thumbnail = Undisplayable;
                                    }
                                    else if (DataCenter.PlatformInfo.ExcludePath.Contains(Path))
                                    {
                                        // 排除的路徑是 Plug-in folder platform_fold,
                                        // 要排除 dll，避免有 dll 檔在同名檔案夾底里時，
                                        // 影響檔案夾的顯示.
                                        thumbnail = Undisplayable;
                                    }
                                    else
                                    {
                                        // BeginInit is called before the decode type, create
                                        // options, rotation and UriSource are set on the
                                        // thumbnail.
                                        ResultItem.UI_ThumbnailItem.BeginInit();
                                        ThumbnailGenerator generator = new ThumbnailGenerator(Path);
                                        // Integer division: a 3000 by 1000 image gives 3, which is
                                        // greater than 2, so it is decoded along the arranged
                                        // axis. The remainder test also catches a height more than
                                        // 1000 above a multiple of the width. A zero width throws
                                        // here, and the catch after this block drops the item.
                                        if ((generator.ImageHight / generator.ImageWidth) > 2 || generator.ImageHight % generator.ImageWidth > 1000)
                                        {
                                            // Arrangement 0 decodes along the width; 1 and any
                                            // other value decode along the height.
                                            ResultItem.UI_ThumbnailItem.DecodePixelType = Arrangement switch
                                            {
                                                0 => DecodePixelType.Width,
                                                1 => DecodePixelType.Height,
                                                _ => DecodePixelType.Height,
                                            };
                                        }
                                        else
                                        {
                                            // Images whose proportions pass neither test use the
                                            // logical decode type.
                                            ResultItem.UI_ThumbnailItem.DecodePixelType = DecodePixelType.Logical;
                                        }

                                        // IgnoreImageCache makes the image be read from the file
                                        // again instead of being taken from the image cache, so a
                                        // file replaced at the same path shows its new content.
                                        ResultItem.UI_ThumbnailItem.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                                        // The extension is the text from the last '.' onward, in
                                        // lower case. A path with no '.' gives index -1, Substring
                                        // throws, and the catch below drops the item.
                                        string Extension = Path.Substring(Path.LastIndexOf(".")).ToLower();

                                        if (generator.Exist && Extension.ToLower() != ".png" && Extension.ToLower() != ".webp")
                                        {
                                            // The values follow the EXIF orientation codes: 6
                                            // turns the image 90 degrees, 8 turns it 270 and 3
                                            // turns it 180, and any other value leaves it upright.
                                            // PNG and WebP files never get a rotation here.
                                            switch (generator.Orientation)
                                            {
                                                case 6:
                                                    ResultItem.UI_ThumbnailItem.Rotation = Rotation.Rotate90;
                                                    break;

                                                case 8:
                                                    ResultItem.UI_ThumbnailItem.Rotation = Rotation.Rotate270;
                                                    break;

                                                case 3:
                                                    ResultItem.UI_ThumbnailItem.Rotation = Rotation.Rotate180;
                                                    break;

                                                default:
                                                    ResultItem.UI_ThumbnailItem.Rotation = Rotation.Rotate0;
                                                    break;
                                            }
                                        }

                                        ResultItem.UI_ThumbnailItem.UriSource = generator.Thumbnail;
                                    }
                                }
                                else
                                {
                                    // 特別處理 ShellFile 顯示只適用 Shell 呼叫
                                    // Dispatcher 啟動 thread 處理
                                    await this.Dispatcher.BeginInvoke(
                                            System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                                            DataCenter.InsertImageRecord,
                                            Path);
                                }
                            }
                            catch (Exception er)
                            {
                                // A failure in the first stage logs the error, counts the path so
                                // the wait loop can still end, and returns. No item is added and
                                // the image table row is left in place.
                                WriteLog(" | [ERROR] Load Image Thumbnail Fail - " + Path + " => " + er.Message);
                                CountOne();
                                return;
                            }

                            // The second stage is queued behind the work already on the
                            // dispatcher. It fills in the item from its records and adds it to
                            // DataBaseItemList.
                            await this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                switch (Arrangement)
                                {
                                    case 0:
                                        // The combobox index follows Arrangement: 1 selects index
                                        // 1, while 0 and any other value select index 0.
                                        ResultItem.ResolutionCombox.SelectedIndex = 0;
                                        break;

                                    case 1:
                                        ResultItem.ResolutionCombox.SelectedIndex = 1;
                                        break;

                                    default:
                                        ResultItem.ResolutionCombox.SelectedIndex = 0;
                                        break;
                                }

                                UI_FolderComboboxAdd(ResultItem);
                                // ItemFileName is used here, not the shared FileName, because
                                // FileName may already hold a later path's value by the time this
                                // stage runs.
                                ResultItem.FileName = ItemFileName;

                                ResultItem.LabelToolTip = new ToolTip() { Content = Path, Placement = System.Windows.Controls.Primitives.PlacementMode.Top };
                                if (CheckDictoryExit(Path, "md5"))
                                {
                                    ResultItem.FileMD5Hash = ImageList[Path];
                                }

                                if (CheckDictoryExit(Path, "resolution"))
                                {
                                    string[] split = ImageList[Path].Split(',');
                                    // The value is parsed as "width,height" and each part is
                                    // truncated to an int, so "1920.6,1080" gives 1920 by 1080 and
                                    // a TotalPixel of 2073600. Parsing uses the current culture. A
                                    // value with fewer than two parts throws, and the item is not
                                    // added.
                                    ResultItem.ImageResolution = new Resolution { ImageWidth = (int)Convert.ToDouble(split[0]), ImageHeight = (int)Convert.ToDouble(split[1]) };
                                    ResultItem.TotalPixel = ResultItem.ImageResolution.ImageHeight * ResultItem.ImageResolution.ImageWidth;
                                }

                                if (CheckDictoryExit(Path, "colordata"))
                                {
                                    // A color value that contains "Raster" or "0x" marks the item
                                    // as not Artificial; any other value marks it as Artificial.
                                    if (ImageList[Path].ToString().Contains("Raster") || ImageList[Path].ToString().Contains("0x"))
                                    {
                                        ResultItem.Artificial = false;
                                    }
                                    else
                                    {
                                        ResultItem.Artificial = true;
                                    }
                                }

                                if (CheckDictoryExit(Path, "tagdata"))
                                {
                                    // Tags are split on commas and empty parts are dropped, so
                                    // "cat,,dog," becomes the two tags cat and dog.
                                    string[] split = ImageList[Path].Split(',');

                                    List<string> taglist = new();

                                    foreach (string word in split)
                                    {
                                        if (!string.IsNullOrEmpty(word))
                                        {
                                            taglist.Add(word);
                                        }
                                    }
                                    ResultItem.TagData = taglist;
                                }
                                if (CheckDictoryExit(Path, "date"))
                                {
                                    string split = ImageList[Path];
                                    // The date falls into one of three buckets. A value at or
                                    // after midnight today is Today, a value from midnight
                                    // yesterday up to then is Yesterday, and anything earlier is
                                    // Others. Text that Convert.ToDateTime cannot parse throws,
                                    // and the item is not added.
                                    DateTime now = DateTime.Now;
                                    DateTime time = now.Date;
                                    DateTime yesterday = now.AddDays(-1).Date;
                                    if (Convert.ToDateTime(split) >= time)
                                    {
                                        ResultItem.CreateDate = TimeRange.Today;
                                    }
                                    else if (Convert.ToDateTime(split) >= yesterday)
                                    {
                                        ResultItem.CreateDate = TimeRange.Yesterday;
                                    }
                                    else
                                    {
                                        ResultItem.CreateDate = TimeRange.Others;
                                    }
                                }
                                if (CheckDictoryExit(Path, "vectortype"))
                                {
                                    string split = ImageList[Path];
                                    // The test is case-sensitive, so only text containing
                                    // lower-case "true" marks the item as vector; "True" does not.
                                    if (split.Contains("true"))
                                    {
                                        ResultItem.Vector = true;
                                    }
                                    else
                                    {
                                        ResultItem.Vector = false;
                                    }
                                }

                                ResultItem.TotalPixel = ResultItem.ImageResolution.ImageHeight * ResultItem.ImageResolution.ImageWidth;

                                // count is the shared counter that CountOne increments as paths
                                // finish, in whatever order they finish. Items reaching this point
                                // while fewer than eight paths are counted get the fixed 350 by
                                // 280 size and the resource margin; later items copy
                                // ImageContent's margin and size.
                                if (count < 8)
                                {
                                    ResultItem.Margin = (Thickness)this.FindResource("result_Item_w_h_Margin_2");
                                    ResultItem.Width = 350;
                                    ResultItem.Height = 280;
                                }
                                else
                                {
                                    ResultItem.Margin = ImageContent.Margin;
                                    ResultItem.Width = ImageContent.Width;
                                    ResultItem.Height = ImageContent.Height;
                                }

                                // Both ImagePath and Label take the text before the last
                                // backslash, so "C:\Pics\a.jpg" gives "C:\Pics".
                                // UI_ReLoad_ResuleView matches this Label against the
                                // FolderPathList keys.
                                ResultItem.ImagePath = Path.Substring(0, Path.LastIndexOf("\\"));
                                ResultItem.Label = Path.Substring(0, Path.LastIndexOf("\\"));
                                DataBaseItemList.Add(ResultItem);
                                }
                                catch (Exception er)
                                {
                                    WriteLog(" | [ERROR] Load Image Item Fail - " + Path + " => " + er.Message);
                                }

                                // CountOne runs after the inner catch as well, so a path whose
                                // second stage failed is still counted and the wait loop can end.
                                CountOne();
                                // The file name is read from the text after the first '?' and the
                                // folder from the text before it. A path without '?' makes the index
                                // throw.
                                DataAccess.DataAccess.RemoveImageTable(dbpath, Path.ToString().Split('?')[1], Path.ToString().Split('?')[0]);
                                return;
                            }));
                        });
                    }
                    else
                    {
                        // A path outside every known folder is counted at once and its image table
                        // row is removed on this thread.
                        CountOne();
                        DataAccess.DataAccess.RemoveImageTable(dbpath, Path.ToString().Split('?')[1], Path.ToString().Split('?')[0]);
                    }
                }
                // The loop polls wait every millisecond until the last path is counted. The
                // dispatched stages must run for wait to clear, so this method has to be called
                // off the UI thread; on the UI thread the queued stages could never run.
                while (wait == true)
                {
                    Thread.Sleep(1);
                }
                // Automation names are set only after the wait loop, when every loaded item is
                // already in DataBaseItemList.
                this.Dispatcher.Invoke(() => AddAutomationProperties());

                this.Dispatcher.Invoke(() =>
                {
                    // The folder combobox is cleared and filled again, so folders added or removed
                    // by this load are shown.
                    UI_FolderCombobox.Items.Clear();
                    FoldercheckboxAdd();
                    UI_FolderCombobox.UpdateLayout();

                    // With no items, the empty icon is shown, the view is hidden and the search
                    // controls are disabled. The nested Invoke calls use the same dispatcher, so
                    // they run inline.
                    if (DataBaseItemList.Count() == 0)
                    {
                        UINOItemIcon.Dispatcher.Invoke(() => UINOItemIcon.Visibility = Visibility.Visible);
                        UIautoTextBox.Dispatcher.Invoke(() => UIautoTextBox.IsEnabled = false);
                        UIResultView.Dispatcher.Invoke(() => UIResultView.Visibility = Visibility.Collapsed);
                        UI_SearchTagBtn.Dispatcher.Invoke(() => UI_SearchTagBtn.IsEnabled = false);
                        UIImageSearchButton.Dispatcher.Invoke(() => UIImageSearchButton.IsEnabled = false);
                    }
                    else
                    {
                        // With items, the view is rebuilt with the checked-folder filter over
                        // ShowItemList, and the search controls are enabled again.
                        UI_ReLoad_ResuleView(null, false);

                        UINOItemIcon.Dispatcher.Invoke(() => UINOItemIcon.Visibility = Visibility.Collapsed);
                        UIautoTextBox.Dispatcher.Invoke(() => UIautoTextBox.IsEnabled = true);
                        UIResultView.Dispatcher.Invoke(() => UIResultView.Visibility = Visibility.Visible);
                        UI_SearchTagBtn.Dispatcher.Invoke(() => UI_SearchTagBtn.IsEnabled = true);
                        UIImageSearchButton.Dispatcher.Invoke(() => UIImageSearchButton.IsEnabled = true);
                    }

                    // Every filter combobox is reset to its first entry after each load.
                    UITypeFilterCombobox.Dispatcher.Invoke(() => UITypeFilterCombobox.SelectedIndex = 0);
                    UISizeFilterCombobox.Dispatcher.Invoke(() => UISizeFilterCombobox.SelectedIndex = 0);
                    UIColorFilterCombobox.Dispatcher.Invoke(() => UIColorFilterCombobox.SelectedIndex = 0);
                    UIDateFilterCombobox.Dispatcher.Invoke(() => UIDateFilterCombobox.SelectedIndex = 0);
                    this.Cursor = Cursors.Arrow;
                    UI_Popup_ScanImage.Dispatcher.Invoke(() => UI_Popup_ScanImage.Visibility = Visibility.Collapsed);
                });

                WriteLog(" | [STATUS] Load Image Finish");
            }
            catch (Exception e)
            {
                // Errors here are logged through DataCenter.SIF_MainEntry's WriteLog, not this
                // instance's.
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]" +
                    "\n\t" + "Function : " + "UI_ResultReLoad\n\t" +
                    "InnerException : " + e.InnerException + "\n\t" +
                    "Source : " + e.Source + "\n\t" +
                    "Message : " + e.Message + "\n");
            }
        }

        /// <summary>
        /// 單筆資料讀取
        /// </summary>
        public void UI_Single_ResultReLoad()
        {
            Task.Delay(2000);
            // The whole body runs on the dispatcher. Invoke returns at the first incomplete await,
            // and the remaining steps run when the queued stage completes.
            this.Dispatcher.Invoke(async () =>
            {
                // The new image's full path is read from the cached data stored under that name.
                // An empty or null result skips straight to hiding the analysis page.
                string CreateimagePath = DataAccess.DataAccess.GetCatchData(".NET_To_UI_CreateImage_Path.sqlite");

                if (!string.IsNullOrEmpty(CreateimagePath))
                {
                    #region 讀取資料
                    // The image is added only when no item's Path equals the new path with a
                    // backslash appended. Otherwise the else branch logs it as already present.
                    if (DataBaseItemList.Find(x => x.Path == CreateimagePath + "\\") == null)
                    {
                        WriteLog(" | [STATUS] Image Name - " + CurrentFolderPath + "\\" + FileName);

                        ResultItemUserControl ResultItem = new();

                        // FileName is set to the last segment of the new image path, and the
                        // item takes its name, folder path and label from that path.
                        FileName = CreateimagePath.Substring(CreateimagePath.LastIndexOf(@"\") + 1);
                        ResultItem.FileName = FileName;
                        ResultItem.ImagePath = CreateimagePath.Substring(0, CreateimagePath.LastIndexOf(@"\"));
                        ResultItem.Label = CreateimagePath.Substring(0, CreateimagePath.LastIndexOf(@"\"));

                        // Outside "file" preview mode, the thumbnail is built in the same way as
                        // in UI_ResultReLoad, except that ArrangementIndex is read from the
                        // settings at the time of the call.
                        if (DataCenter.PlatformInfo.PreviewMode != "file")
                        {
                            Image thumbnail;

                            WriteLog(" | [STATUS] Catch Image Thumbnail - " + CreateimagePath + "\\" + FileName);

                            System.IO.FileAttributes fileAttributes = File.GetAttributes(CreateimagePath);
                            if (fileAttributes.HasFlag(System.IO.FileAttributes.Hidden))
                            {
                                // Hidden files skip thumbnail decoding, but the item is still
                                // added in the queued stage below.
                                thumbnail = Undisplayable;
                            }
                            else
                            {
                                ResultItem.UI_ThumbnailItem.BeginInit();
                                ThumbnailGenerator generator = new(CreateimagePath);
                                if ((generator.ImageHight / generator.ImageWidth) > 2 || generator.ImageHight % generator.ImageWidth > 1000)
                                {
                                    ResultItem.UI_ThumbnailItem.DecodePixelType = Properties.Settings.Default.ArrangementIndex switch
                                    {
                                        0 => DecodePixelType.Width,
                                        1 => DecodePixelType.Height,
                                        _ => DecodePixelType.Height,
                                    };
                                }
                                else
                                {
                                    ResultItem.UI_ThumbnailItem.DecodePixelType = DecodePixelType.Logical;
                                }

                                ResultItem.UI_ThumbnailItem.CreateOptions = BitmapCreateOptions.IgnoreImageCache;

                                // The extension is the text from the last '.' onward, and a path
                                // without one throws. This body has no try block.
                                string Extension = CreateimagePath.Substring(CreateimagePath.LastIndexOf(".")).ToLower();

                                if (generator.Exist && Extension.ToLower() != ".png" && Extension.ToLower() != ".webp")
                                {
                                    switch (generator.Orientation)
                                    {
                                        case 6:
                                            ResultItem.UI_ThumbnailItem.Rotation = Rotation.Rotate90;
                                            break;

                                        case 8:
                                            ResultItem.UI_ThumbnailItem.Rotation = Rotation.Rotate270;
                                            break;

                                        case 3:
                                            ResultItem.UI_ThumbnailItem.Rotation = Rotation.Rotate180;
                                            break;

                                        default:
                                            ResultItem.UI_ThumbnailItem.Rotation = Rotation.Rotate0;
                                            break;
                                    }
                                }

                                ResultItem.UI_ThumbnailItem.UriSource = generator.Thumbnail;
                            }

                            // The name text and the tooltip are set only in this branch, so in
                            // "file" mode they are left as the item creates them.
                            ResultItem.UI_RI_ImageName.Text = ResultItem.FileName;
                            ResultItem.LabelToolTip = new ToolTip() { Content = CreateimagePath + "\\" + FileName, Placement = System.Windows.Controls.Primitives.PlacementMode.Top };
                        }

                        // The queued stage sets the resolution combobox from the arrangement, adds
                        // the item, rebuilds the view and enables the search box. The await keeps
                        // the analysis page visible until that stage has run.
                        await this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            switch (Properties.Settings.Default.ArrangementIndex)
                            {
                                case 0:
                                    ResultItem.ResolutionCombox.SelectedIndex = 0;
                                    break;

                                case 1:
                                    ResultItem.ResolutionCombox.SelectedIndex = 1;
                                    break;

                                default:
                                    ResultItem.ResolutionCombox.SelectedIndex = 0;
                                    break;
                            }

                            UI_FolderComboboxAdd(ResultItem);

                            DataBaseItemList.Add(ResultItem);

                            // Called with no arguments, the rebuild uses ShowItemList after
                            // ImageFilter, limited to checked folders.
                            UI_ReLoad_ResuleView();

                            UIautoTextBox.IsEnabled = true;
                        }));

                        #endregion
                    }
                    else
                    {
                        WriteLog(" | [ERROR] Image Name - " + CreateimagePath + "  -> File Exist");
                    }
                }

                // When a new item was added, this runs after the awaited stage. When the path was
                // empty or already present, it runs at once.
                this.Dispatcher.Invoke(() =>
                {
                    DataCenter.AnalyzePage.Hide();
                });
            });
        }

        /// <summary>
        /// 新增檔案清單文字
        /// </summary>
        public void AddAutomationProperties()
        {
            // Each item's UI Automation Name is set to its file name, so assistive tools read out
            // the file name for each item.
            foreach (ResultItemUserControl child in DataBaseItemList)
            {
                child.SetValue(AutomationProperties.NameProperty, child.FileName);
            }
        }
        #endregion

        #region Log相關函式 (寫Log) WriteLog
        /// <summary>
        /// 寫log
        /// </summary>
        /// <param name="LogMessage">紀錄文字</param>
        public void WriteLog(string LogMessage)
        {
            try
            {
                // The LOG_Location folder is created when missing, although the file path below is
                // built from Path_ProgramData plus a fixed subfolder.
                if (!Directory.Exists(LOG_Location))
                {
                    Directory.CreateDirectory(LOG_Location);
                }

                // Null or empty messages are ignored, and no file is touched for them.
                if (!string.IsNullOrEmpty(LogMessage))
                {
                    // One log file is kept per day, named with the date in yyyy_MM_dd form.
                    string stringPath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Smart Image Finder\" + "Smart Image Finder_" + DateTime.Now.ToString("yyyy_MM_dd") + ".txt";

                    if (!File.Exists(stringPath))
                    {
                        // The handle from File.Create is disposed at once, so the file is not held
                        // open when AppendText opens it. Access rights are set only when the file
                        // is newly created.
                        File.Create(stringPath).Dispose();

                        SetAccessRights(stringPath);
                    }

                    try
                    {
                        FileInfo info = new(stringPath);
                        // Once the file grows past Log_MaxSize, it is deleted, and AppendText
                        // starts a new file for the rest of the day; the earlier lines of that day
                        // are lost.
                        if (info.Exists && info.Length > Log_MaxSize)
                        {
                            info.Delete();
                        }

                        var fs = File.AppendText(stringPath);

                        // TextWriter.Synchronized wraps the writer so that its write calls are
                        // serialized.
                        var log = TextWriter.Synchronized(fs);

                        // write in log file
                        log.WriteLine(string.Format("{0} | [ UC ]{1}", DateTime.Now.ToString("yyyy_MM_dd HH:mm:ss"), LogMessage));

                        // push logger into file
                        log.Flush();
                        log.Dispose();
                        log.Close();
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
        #endregion

        /// <summary>
        /// 彈出視窗顯示變更時切換主畫面遮罩
        /// </summary>
        private void grid_pop_window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // For a Grid, Visible shows the main window mask through DataCenter.Transfer_ToUI.
                // Collapsed hides the mask only when neither the scanning popup nor the new-image
                // box is visible, so the mask stays while either is open. Hidden changes nothing.
                if (sender is Grid uc_Color_Setting)
                {
                    if (uc_Color_Setting.Visibility == Visibility.Visible)
                    {

                        WriteLog(" | [STATUS] Pop Window Visible");

                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }
                    else if (uc_Color_Setting.Visibility == Visibility.Collapsed)
                    {

                        if (UI_Popup_ScanImage.Visibility != Visibility.Visible &&
                            UI_Popup_NewImageMessageBox.Visibility != Visibility.Visible)
                        {
                            WriteLog(" | [STATUS] Pop Window Collapsed");

                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        }
                    }
                }

                // A Border follows the same rule, but only the scanning popup keeps the mask on
                // when it collapses.
                if (sender is Border uc_Border)
                {
                    if (uc_Border.Visibility == Visibility.Visible)
                    {

                        WriteLog(" | [STATUS] Pop Window Visible");

                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }
                    else if (uc_Border.Visibility == Visibility.Collapsed)
                    {

                        if (UI_Popup_ScanImage.Visibility != Visibility.Visible)
                        {
                            WriteLog(" | [STATUS] Pop Window Collapsed");

                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        }
                    }
                }
            }
            catch (Exception)
            {

                return;
            }
        }

        /// <summary>
        /// 啟動資料夾檢查
        /// </summary>
        private void FolderWatcher_Start(string Path)
        {
            try
            {
                // The FileSystemWatcher constructor throws for a path that does not exist; the
                // catch below logs it, and no watcher is added.
                FileSystemWatcher watcher = new(Path);
                watcher.EnableRaisingEvents = true;
                watcher.IncludeSubdirectories = true;
                // With only the FileName filter, the watcher raises events for file creation,
                // deletion and renaming. Changes to file content and to directory names raise
                // nothing.
                watcher.NotifyFilter = NotifyFilters.FileName;
                watcher.Created += OnCreatedAsync;
                // A new image in an imported folder asks whether to analyse it.
                watcher.Created += NewFileAdded;
                watcher.Deleted += OnDeletedAsync;
                watcher.Renamed += OnRenamedAsync;
                // The watcher is kept in FolderWatcherList so that Stop, Restart and
                // RemoveFolderWatcher can reach it later. Calling this again with the same path
                // adds a second watcher for that path.
                FolderWatcherList.Add(watcher);
            }
            catch (Exception e)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]" +
                    "\n\t" + "Function : " + "FolderWatcher_Start\n\t" +
                    "InnerException : " + e.InnerException + "\n\t" +
                    "Source : " + e.Source + "\n\t" +
                    "Message : " + e.Message + "\n");
            }
        }

        /// <summary>
        /// 停止所有資料夾監控
        /// </summary>
        public static void FolderWatcher_Stop()
        {
            // Stopping only turns off event raising and keeps every watcher in the list, so
            // FolderWatcher_Restart can turn them all on again.
            foreach (FileSystemWatcher watcher in FolderWatcherList)
            {
                watcher.EnableRaisingEvents = false;
            }
        }

        /// <summary>
        /// 停止選取資料夾監控
        /// </summary>
        public void FolderWatcher_Stop(string Path)
        {
            foreach (FileSystemWatcher watcher in FolderWatcherList)
            {
                // The path must match the watcher's Path exactly as a string, so "C:\Pics" does
                // not match a watcher created for "C:\Pics\".
                if (watcher.Path == Path)
                {
                    watcher.EnableRaisingEvents = false;
                }
            }
        }

        /// <summary>
        /// 啟動所有資料夾監控
        /// </summary>
        public static void FolderWatcher_Restart()
        {
            foreach (FileSystemWatcher watcher in FolderWatcherList)
            {
                watcher.EnableRaisingEvents = true;
            }
        }

        /// <summary>
        /// 事件 - 偵測資料夾檔案刪除 OnDeletedAsync
        /// </summary>
        private async void OnDeletedAsync(object sender, FileSystemEventArgs e)
        {
            try
            {
                // While MovedbyProgram is set, deletions are ignored entirely, including the log
                // line.
                if (!MovedbyProgram) //Move時不啟動監控
                {
                    string DeleteFileName = e.Name;
                    string DeleteFilePath = e.FullPath;

                    await this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // LCIDs 1045 and 1049 get fixed Polish and Russian text. Every other
                        // language uses the SIF_T_isRemovefromtheFolder resource after the file
                        // name.
                        switch (DataCenter.PlatformInfo.DisplayLCID)
                        {
                            case 1045:
                                UI_ImageDeleteTextBox.Text = @"Usunięto " + DeleteFileName + " z folderu";
                                break;

                            case 1049:
                                UI_ImageDeleteTextBox.Text = @"Удалить " + DeleteFileName + " из папки";
                                break;

                            default:
                                UI_ImageDeleteTextBox.Text = DeleteFileName + " " + FindResource("SIF_T_isRemovefromtheFolder") as string;
                                break;
                        }
                    }));

                    try
                    {
                        // Items are matched by Path joined directly to FileName, so Path must end
                        // with a separator; for example, "C:\Pics\" plus "a.jpg" matches the full
                        // path "C:\Pics\a.jpg".
                        for (int i = 0; i < DataBaseItemList.Count(); i++)
                        {
                            ResultItemUserControl ResultItem = DataBaseItemList[i];

                            if (ResultItem.Path + ResultItem.FileName == DeleteFilePath)
                            {
                                // The item is marked Deleted rather than removed from
                                // DataBaseItemList, and UI_ReLoad_ResuleView leaves Deleted items
                                // out of the view.
                                ResultItem.Deleted = true;
                                string filepath = "";
                                // filepath is the item's folder when that folder is a
                                // FolderPathList key; otherwise it is the file's full path.
                                if (FolderPathList.ContainsKey(ResultItem.Path))
                                {
                                    filepath = ResultItem.Path;
                                }
                                else
                                {
                                    filepath = ResultItem.Path + ResultItem.FileName;
                                }
                                // Each tag row is removed with single quotes doubled inside the
                                // SQL text, so a tag "O'Neil" is sent as "O''Neil".
                                if (ResultItem.TagData != null)
                                foreach (string item in ResultItem.TagData)
                                {
                                    string Tag_SourcePath = (ResultItem.Path + ResultItem.FileName).Replace("'", "''");
                                    string Tag_Word = item.Replace("'", "''");
                                    DataAccess.DataAccess.RemoveTagTable(dbpath, Tag_SourcePath, Tag_Word);
                                }

                                // When no non-deleted item is left under filepath, that folder
                                // entry is removed from FolderPathList and its watcher is
                                // disabled.
                                if (!DataBaseItemList.Exists(ex => ex.Path == filepath && !ex.Deleted))
                                {
                                    FolderPathList.Remove(filepath);
                                    FolderWatcher_Stop(filepath);
                                }
                                // Only the file name has its quotes doubled; the folder path is
                                // passed to RemoveImageTable as it is.
                                string Image_Name = ResultItem.FileName.Replace("'", "''");
                                DataAccess.DataAccess.RemoveImageTable(dbpath, Image_Name, ResultItem.Path);
                                // FileNameList holds full paths, so the entry is removed by Path
                                // plus FileName.
                                FileNameList.Remove(ResultItem.Path + ResultItem.FileName);

                                await this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    UI_ReLoad_ResuleView();
                                }));

                                UIResultView.Dispatcher.Invoke(() =>
                                {
                                    UI_Popup_ImageDeleteMessageBox.Visibility = Visibility.Visible;
                                });
                                // Only the first matching item is handled.
                                break;
                            }
                        }
                    }
                    catch
                    {
                    }

                    WriteLog(" | [STATUS] File Deleted Event!");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 事件 - 偵測資料夾檔案新增 OnCreatedAsync
        /// </summary>
        private async void OnCreatedAsync(object sender, FileSystemEventArgs e)
        {
            // The handler waits one second after the event before checking the name.
            await Task.Delay(1000);
            // The suffix tests are case-sensitive, so only names ending in lower-case .jpg, .png
            // or .jpeg are handled; "A.JPG" is ignored.
            bool isImageFile = e.Name.EndsWith(".jpg") || e.Name.EndsWith(".png") || e.Name.EndsWith(".jpeg");
            if (isImageFile)
            {
                // The body runs once for each FileNameList entry equal to e.Name, the name
                // relative to the watched folder. It runs zero times when there is no such entry
                // and more than once for duplicates.
                foreach (string _ in from FileName in FileNameList
                                     where e.Name == FileName
                                     select FileName)
                {
                    await this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // LCIDs 1045 and 1049 get fixed Polish and Russian text, and every other
                        // language gets the English sentence.
                        switch (DataCenter.PlatformInfo.DisplayLCID)
                        {
                            case 1045:
                                UI_ImageCreateTextBox.Text = @"Plik " + e.Name + " dodany do folderu.";
                                break;

                            case 1049:
                                UI_ImageCreateTextBox.Text = @"Файл " + e.Name + " добавлен в папку";
                                break;

                            default:
                                UI_ImageCreateTextBox.Text = @"File " + e.Name + @" added to folder.";
                                break;
                        }

                        // CatchImageFromCreate runs before the view is rebuilt, and the popup is
                        // shown only after both have finished.
                        CatchImageFromCreate(e.FullPath);

                        UI_ReLoad_ResuleView();

                        UIautoTextBox.IsEnabled = true;

                        UI_Popup_ImageCreateMessageBox.Visibility = Visibility.Visible;
                    }));
                }
                // This line is logged for every image-named event, whether or not any entry
                // matched.
                WriteLog(" | [STATUS] File Created Event!");
            }
        }

        /// <summary>
        /// 事件 - 偵測資料夾檔案變更 OnRenamedAsync
        /// </summary>
        private void OnRenamedAsync(object sender, RenamedEventArgs e)
        {
            try
            {
                string OldName, OldPath, NewName;

                OldName = e.OldName;
                OldPath = e.OldFullPath;
                NewName = e.Name;

                // Only renames of files whose old full path is in FileNameList are handled; all
                // other renames are ignored.
                if (FileNameList.Contains(e.OldFullPath))
                {
                    // LCIDs 1041, 1042 and 1045 get fixed Japanese, Korean and Polish text. Other
                    // languages use the SIF_T_isRenameas resource between the old and new names.
                    switch (DataCenter.PlatformInfo.DisplayLCID)
                    {
                        case 1041:
                            UIResultView.Dispatcher.Invoke(new Action(() =>
                            {
                                UI_ImageRenameTextBox.Text = OldName + "を" + NewName + "に名前変更します";
                            }));
                            break;

                        case 1042:
                            UIResultView.Dispatcher.Invoke(new Action(() =>
                            {
                                UI_ImageRenameTextBox.Text = OldName + "가" + NewName + "이름 변경됨";
                            }));
                            break;

                        case 1045:
                            UIResultView.Dispatcher.Invoke(new Action(() =>
                            {
                                UI_ImageRenameTextBox.Text = @"Zmienion nazwę " + OldName + " na " + NewName;
                            }));
                            break;

                        default:
                            UIResultView.Dispatcher.Invoke(new Action(() =>
                            {
                                UI_ImageRenameTextBox.Text = OldName + " " + (string)FindResource("SIF_T_isRenameas") + " " + NewName;
                            }));
                            break;
                    }

                    // The matching item is updated in a queued dispatcher call, and the loop stops
                    // at the first match.
                    foreach (ResultItemUserControl ResultItem in DataBaseItemList)
                    {
                        if (ResultItem.Path + ResultItem.FileName == OldPath)
                        {
                            UIResultView.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ResultItem.FileName = NewName;
                                ResultItem.UI_RI_ImageName.Text = ResultItem.FileName;
                                string new_ImageName = ResultItem.FileName.Replace("'", "''");
                                string new_Path = ResultItem.Path.Replace("'", "''");
                                // The new name and the path have their single quotes doubled,
                                // while OldName is passed as received.
                                DataAccess.DataAccess.ImageNameUpdate(dbpath, OldName, new_ImageName, new_Path);
                                ResultItem.Tooltipupdate();
                                UI_ReLoad_ResuleView();
                            }));
                            break;
                        }
                    }

                    // The old entry is removed and the new full path is appended, which moves it
                    // to the end of the list. When the loop reaches that entry again, it no longer
                    // equals OldPath and is left alone.
                    for (int i = 0; i < FileNameList.Count(); i++) //Rename filelist.file
                    {
                        if (FileNameList[i] == OldPath)
                        {
                            FileNameList.Remove(FileNameList[i]);
                            FileNameList.Add(e.FullPath);
                        }
                    }

                    UIResultView.Dispatcher.Invoke(() =>
                    {
                        UI_Popup_ImageRenameMessageBox.Visibility = Visibility.Visible;
                    });
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 檢查資料夾底下是否有檔案
        /// </summary>
        private bool CheckFolderEmpty(string FolderPath)
        {
            // Deleted items still count here, so a folder whose items are all marked Deleted is
            // not treated as empty.
            if (DataBaseItemList.Exists(e => e.Path == FolderPath))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 移除未使用監聽
        /// </summary>
        public void RemoveFolderWatcher(string FolderPath)
        {
            try
            {
                // Watchers are disposed and removed only when no item in DataBaseItemList has this
                // folder as its Path.
                if (CheckFolderEmpty(FolderPath))
                {
                    for (int i = 0; i < FolderWatcherList.Count(); i++)
                    {
                        if (FolderWatcherList[i].Path == FolderPath)
                        {
                            FolderWatcherList[i].Dispose();
                            FolderWatcherList.Remove(FolderWatcherList[i]);
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 分析器狀態 Event
        /// </summary>
        internal void Analyze_Sataus_SIF_EventWatcher(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // The status is the CurrentFolder value of a registry key opened in the 64-bit
                // view of HKLM. If the key or the value is missing, the call throws, and the catch
                // hides the scanning popup.
                string temp = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Smart Image Finder\Data".Replace(@"\", @"\\")).GetValue("CurrentFolder").ToString();
                if (temp == "DONE")
                {
                    WriteLog(" | [STATUS] Analyzer Status Change - DONE");

                    this.Dispatcher.Invoke(() =>
                    {
                        UI_ScanImageText.Text = (string)FindResource("SIF_T_LoadingImage");
                    });

                    // LoadAlready makes sure a repeated "DONE" event does not start a second full
                    // load before this watcher is stopped.
                    if (!LoadAlready)
                    {
                        LoadAlready = true;
                        UI_ResultReLoad();
                    }

                    this.Dispatcher.Invoke(() =>
                    {
                        // The search box and its suggestions are reset. The empty icon is hidden
                        // only when the load produced items.
                        UIautoTextBox.Text = "";
                        lastSearch = "";
                        UINOSearchItemIcon.Visibility = Visibility.Collapsed;

                        if (DataBaseItemList.Count != 0)
                        {
                            UINOItemIcon.Visibility = Visibility.Collapsed;
                        }

                        CloseAutoSuggestionBox();
                    });
                    // The folder watcher starts only after the load has finished, and then this
                    // status watcher is stopped, so it handles one final status.
                    FolderWatcher_Start(CurrentFolderPath);
                    C_WatcherHandler.StopWatcher("Analyze_Sataus_SIF_EventWatcher");
                }
                else if (temp == "SINGLEDONE")
                {
                    WriteLog(" | [STATUS] Analyzer Status Change - SINGLEDONE");
                    // UI_Single_ResultReLoad returns once its dispatcher work reaches its first
                    // await, and the analysis page is then hidden here.
                    UI_Single_ResultReLoad();
                    this.Dispatcher.Invoke(() =>
                    {
                        DataCenter.AnalyzePage.Hide();
                    });
                    C_WatcherHandler.StopWatcher("Analyze_Sataus_SIF_EventWatcher");
                }
                else if (temp == "LoadFail")
                {
                    WriteLog(" | [ERROR] Analyzer Status Change - LoadFail");
                    // Invoke returns at the await, so the two-second delay does not hold back
                    // UI_ResultReLoad below.
                    this.Dispatcher.Invoke(async () =>
                    {
                        UI_ScanImageText.Text = (string)FindResource("SIF_T_LoadingImage");
                        DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)FindResource("SIF_T_SavingData");
                        await Task.Delay(2000);
                    });
                    // A failed analysis still reloads the table and starts the folder watcher, but
                    // without the LoadAlready guard and without resetting the search box.
                    UI_ResultReLoad();
                    FolderWatcher_Start(CurrentFolderPath);
                    C_WatcherHandler.StopWatcher("Analyze_Sataus_SIF_EventWatcher");
                }

                // CheckEXERun is cleared after any status value, including ones that match none of
                // the branches above.
                CheckEXERun = false;
            }

            catch (Exception er)
            {
                // This runs on the event thread, so the popup is hidden through the dispatcher.
                this.Dispatcher.Invoke(() => UI_Popup_ScanImage.Visibility = Visibility.Collapsed);
                WriteLog(" | [ERROR] Analyze_Sataus_SIF_EventWatcher Fail => " + er.Message);
            }
        }

        /// <summary>
        /// 圖片分析程序啟動 Event
        /// </summary>
        private void processStartEvent_EventArrived(object sender, EventArrivedEventArgs e)
        {
            var ManagementEvent = (System.Management.ManagementBaseObject)e.NewEvent["TargetInstance"];
            string Event = ManagementEvent["Name"]?.ToString();
            // Only a process whose name contains the analyser's executable name sets CheckEXERun.
            // The stop watcher is then started and this start watcher stopped, so only the first
            // matching start is handled.
            if (Event.Contains("PELRAVEL_Smart Image Finder.exe"))
            {
                CheckEXERun = true;
                processStopEvent.Start();
                processStartEvent.Stop();
            }
            else
            {
                // A start event for any other process clears CheckEXERun.
                CheckEXERun = false;
            }
        }
        
        /// <summary>
        /// 圖片分析程序關閉 Event
        /// </summary>
        private void processStopEvent_EventArrived(object sender, EventArrivedEventArgs e)
        {
            var ManagementEvent = (System.Management.ManagementBaseObject)e.NewEvent["TargetInstance"];
            string Event = ManagementEvent["Name"]?.ToString();
            // This test matches the name without the ".exe" suffix, a shorter substring than the
            // one used by the start handler.
            if (Event.Contains("PELRAVEL_Smart Image Finder"))
            {
                string currentFolder = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Smart Image Finder\Data".Replace(@"\", @"\\")).GetValue("CurrentFolder").ToString();
                // If the analyser exits while the registry status is not "DONE", a completion
                // message is sent in its place. It consists of the SIF_SET_CURRENT_FOLDER bytes
                // followed by the UTF-8 bytes of "DONE".
                if (currentFolder != "DONE")
                {
                    byte[] Value = Encoding.UTF8.GetBytes("DONE");
                    byte[] bData = new byte[DataCenter.SIF_SET_CURRENT_FOLDER.Length + Value.Length];
                    for (int eI = 0; eI < bData.Length; eI++)
                    {
                        // Indexes below the prefix length copy prefix bytes, and the rest copy
                        // from Value. A prefix of n bytes gives an array of n + 4 bytes ending in
                        // 'D', 'O', 'N', 'E'.
                        bData[eI] = eI < (DataCenter.SIF_SET_CURRENT_FOLDER.Length) ? DataCenter.SIF_SET_CURRENT_FOLDER[eI] : Value[eI - DataCenter.SIF_SET_CURRENT_FOLDER.Length];
                    }
                    C_Client.SendData(DataCenter.ComponentID, bData);
                }
                CheckEXERun = false;
                // The stop watcher turns itself off after the first matching exit.
                processStopEvent.Stop();
            }
        }
    }
}
