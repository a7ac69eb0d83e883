/*
 * Handles the tag search box, the saved search history, the folder drop-down with its per-folder
 * image counts and visibility check boxes, nested mouse-wheel scrolling, and opening a selected
 * result in a detail window. Searching filters DataBaseItemList into SearchresultList and hands
 * the list to UI_ReLoad_ResuleView, where null means reload the unfiltered view. The folder list
 * is rebuilt from FolderPathList whenever the drop-down opens or closes. Each folder row carries
 * its path in DataContext, so the check-box and delete handlers can read it back. Check-box
 * changes are saved through DataAccess, the view is reloaded, and every open ImageDetailView in
 * imageDetailViews gets the new item list.
 */
using DataAccess;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Media;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using QuavaZa.Helper;
using QuavaZa.Properties;

namespace QuavaZa
{
    /// <summary>
    /// UC_MainEntry.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MainEntry : UserControl
    {
        /// <summary>
        /// 搜尋按鈕
        /// </summary>
        private void UI_SearchTagBtn_Click(object sender, RoutedEventArgs e)
        {
            // Resets the suggestion panel and the previous results first, so a failed or empty
            // search never leaves old items showing.
            try
            {
                UI_SearchItemPanel.Visibility = Visibility.Collapsed;
                SearchresultList.Clear();
                UI_ResultView_ScrollviewHeightChange();

                // Stays null unless the text holds a separator, and that null is what later
                // chooses single-term matching over the intersection of several terms.
                string[] SearchText = null; //將Tag依照;、,、空白拆分並個別搜尋，取交集
                if (SearchresultList != null || SearchresultList.Count() != 0)
                {
                    SearchresultList.Clear(); //先清空全域List
                }

                //沒有搜尋文字，直接顯示已搜尋過的結果
                if (UIautoTextBox.Text == "" || UIautoTextBox.Text == null)
                {
                    UINOSearchItemIcon.Visibility = Visibility.Collapsed;
                    UIResultView.Visibility = Visibility.Visible;
                    UI_SearchItemPanel.Visibility = Visibility.Collapsed;
                    SearchresultList.Clear();
                    UI_ReLoad_ResuleView(null, false);
                }
                else if (UIautoTextBox.Text != null)
                {
                    // Any of ';', ',' or ' ' switches to multi-term mode. For example "red;car"
                    // becomes ["red","car"].
                    if (UIautoTextBox.Text.Contains(";") || UIautoTextBox.Text.Contains(",") || UIautoTextBox.Text.Contains(" "))
                    {
                        SearchText = UIautoTextBox.Text.Split(new char[] { ';', ',', ' ' });
                    }

                    if (SearchText != null)
                    {
                        // The first term picks every item with at least one tag containing it as a
                        // case-sensitive substring. Each later term narrows that set, so only
                        // items matching all terms remain.
                        SearchresultList = DataBaseItemList.Where(w => w.TagData.Where(t => t.Contains(SearchText[0])).Any()).ToList();
                        for (int i = 1; i < SearchText.Count(); i++)
                        {
                            // Empty entries come from adjacent separators, such as "red, car"
                            // splitting into "red", "" and "car", and they are skipped here.
                            if (SearchText[i] != "")
                            {
                                // ToList forces the query to run inside this iteration, so the
                                // lambda reads the loop variable i while it still points at the
                                // current term.
                                SearchresultList = SearchresultList.Where(w => w.TagData.Where(s => s.Contains(SearchText[i])).Any()).ToList().ToList();
                            }
                        }
                    }
                    else
                    {
                        // Single-term mode matches the whole text as one substring of any tag.
                        SearchresultList = DataBaseItemList.Where(w => w.TagData.Where(t => t.Contains(UIautoTextBox.Text)).Any()).ToList();
                    }

                    //若沒有搜尋到細項
                    if (SearchresultList == null || SearchresultList.Count() == 0)
                    {
                        if (SearchText != null)
                        {
                            // Builds a quoted, comma-joined list of the non-empty terms for the
                            // no-result message. For example "red;;car" shows as 'red','car'.
                            UI_NoSearchItemText.Text = "";
                            foreach (string s in SearchText)
                            {
                                if (s != "" && s != ";" && s != ",")
                                {
                                    if (UI_NoSearchItemText.Text != "")
                                    {
                                        UI_NoSearchItemText.Text += ",";
                                    }

                                    UI_NoSearchItemText.Text += "'" + s + "'";
                                }
                            }
                        }
                        else
                        {
                            UI_NoSearchItemText.Text = "'" + UIautoTextBox.Text + "'";
                        }

                        // With no matches the result list is detached and hidden, and the
                        // empty-result icon is shown in its place.
                        UINOSearchItemIcon.Visibility = Visibility.Visible;
                        UIResultView.ItemsSource = null;
                        UIResultView.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        UINOSearchItemIcon.Visibility = Visibility.Collapsed;
                        UIResultView.Visibility = Visibility.Visible;
                        UI_ReLoad_ResuleView(SearchresultList, false);
                    }
                }

                // The history is updated and lastSearch is set after either branch, including an
                // empty search.
                PastSearchRecord(UIautoTextBox.Text);
                lastSearch = UIautoTextBox.Text;
            }
            catch (Exception ex)
            {
                WriteLog($"\n\n\t[ ERROR ]\n\tFunction : {nameof(UI_SearchTagBtn_Click)}\n\tInnerException : {ex.InnerException}\n\tSource : {ex.Source}\n\tMessage : {ex.Message}\n");
            }
        }

        /// <summary>
        /// Filters are reset, and the history list cleared, only while FilterWork is false. The
        /// text, results and view are reset in every case.
        /// </summary>
        private void UI_SearchClearBtn_Click(object sender, RoutedEventArgs e)
        {
            if (FilterWork == false)
            {
                UIautoList_New.Items.Clear(); //清空歷史搜尋紀錄
                UITypeFilterCombobox.SelectedIndex = 0;
                // "-" is the value each filter uses when the combobox sits at its first entry.
                FilterType = "-";
                UIDateFilterCombobox.SelectedIndex = 0;
                FilterDate = "-";
                UISizeFilterCombobox.SelectedIndex = 0;
                FilterSize = "-";
                UIColorFilterCombobox.SelectedIndex = 0;
                FilterColor = "-";
            }

            UIautoTextBox.Text = "";
            lastSearch = "";
            UINOSearchItemIcon.Visibility = Visibility.Collapsed;
            UIResultView.Visibility = Visibility.Visible;
            SearchresultList.Clear();
            // The suggestion box is closed before the reload, so it doesn't stay open over the
            // full list.
            CloseAutoSuggestionBox();

            //重新讀取資料庫資料顯示在左邊的搜尋區
            UI_ReLoad_ResuleView(null, false);
        }

        /// <summary>
        /// 將搜尋紀錄
        /// </summary>
        /// <param name="newSearchString"></param>
        private void PastSearchRecord(string newSearchString)
        {
            // Keeps the three most recent distinct searches in Settings.Search_1..3, with Search_1
            // the newest, and ignores empty strings.
            if (newSearchString != "")
            {
                //和上上次一樣，與上次交換順序
                if (newSearchString == Settings.Default.Search_2)
                {
                    // A repeat of the second-newest search swaps the first two slots. With 1=A,
                    // 2=B, 3=C, searching B gives 1=B, 2=A, and C stays.
                    string tmp = Settings.Default.Search_2; //搜尋暫存
                    Settings.Default.Search_2 = Settings.Default.Search_1;
                    Settings.Default.Search_1 = tmp;
                    return;
                }
                //和上次一樣，保留原本的順序
                else if (newSearchString == Settings.Default.Search_1)
                {
                    Settings.Default.Search_1 = newSearchString;
                    return;
                }
                //和前兩次不一樣，記錄當前搜尋並改動順序（新增）
                else
                {
                    // A new term shifts every slot down and drops the old Search_3. With 1=A, 2=B,
                    // 3=C, searching D gives 1=D, 2=A, 3=B.
                    Settings.Default.Search_3 = Settings.Default.Search_2;
                    Settings.Default.Search_2 = Settings.Default.Search_1;
                    Settings.Default.Search_1 = newSearchString;
                    return;
                }
            }
        }
        #region Folder

        /// <summary>
        /// 將資料夾清單添加到資料夾下拉選單
        /// </summary>
        public void FoldercheckboxAdd()
        {
            // The async method is started without being awaited, so this returns before the folder
            // rows are built.
            FoldercheckboxAddAsync();
        }

        /// <summary>
        /// Counts the images of each imported folder in the background, then
        /// builds the items of the folder combobox.
        /// </summary>
        public async void FoldercheckboxAddAsync()
        {
            // Cancels any rebuild still running, so a burst of calls, such as drop-down open then
            // close, leaves only the latest one to fill the combobox.
            if (_folderCheckCts != null)
            {
                _folderCheckCts.Cancel();
                _folderCheckCts.Dispose();
            }
            _folderCheckCts = new CancellationTokenSource();
            CancellationToken ct = _folderCheckCts.Token;

            // Item 0 of the combobox is always this header, which shows how many folders have type
            // "Import". SelectedIndex 0 elsewhere keeps the header as the shown selection.
            UI_FolderCombobox.Items.Clear();
            UIResultView.Visibility = Visibility.Visible;

            TextBlock folderTitleTemp = new TextBlock();
            folderTitleTemp.TextAlignment = TextAlignment.Center;
            folderTitleTemp.VerticalAlignment = VerticalAlignment.Center;
            folderTitleTemp.FontSize = 30;
            int importFolderCount = (from w in FolderPathList where w.Value[1] == "Import" select w).Count();
            folderTitleTemp.Text = (string)FindResource("SIF_T_Folder") + " ( " + importFolderCount + " ) ";
            folderTitleTemp.Margin = new Thickness(5, 2, 0, 2);
            UI_FolderCombobox.Items.Add(folderTitleTemp);
            // FolderpromptCount counts checked folders. It is rebuilt here and then kept up to
            // date by the check-box handlers.
            FolderpromptCount = 0;

            if (FolderPathList != null)
            {
                UI_FolderCombobox.IsEnabled = true;
                UI_NOFolderBlockPanel.Visibility = Visibility.Collapsed;

                // Entry [1] of each FolderPathList value holds the folder type, and entry [0]
                // holds the visibility flag, "True" when shown.
                List<string> foldersToScan = FolderPathList.Keys
                    .Where(k => FolderPathList[k][1] == "Import")
                    .ToList();

                Dictionary<string, int> folderImageCounts = new Dictionary<string, int>();
                try
                {
                    // Folder trees are walked on a pool thread so the UI stays responsive. The
                    // continuation resumes on the UI thread, where the controls below are created.
                    folderImageCounts = await Task.Run(() =>
                    {
                        Dictionary<string, int> dict = new Dictionary<string, int>();
                        foreach (string folder in foldersToScan)
                        {
                            // Checked between folders, so a superseded scan stops before its next
                            // directory walk, though not in the middle of one.
                            ct.ThrowIfCancellationRequested();
                            dict[folder] = checkfilenumber(folder);
                        }
                        return dict;
                    }, ct);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
                catch (Exception ex)
                {
                    // On a scan failure the dictionary stays empty, and every row below shows 0
                    // images instead of the method giving up.
                    WriteLog($"\n\n\t[ ERROR ]\n\tFunction : {nameof(FoldercheckboxAddAsync)} - background scan\n\tMessage : {ex.Message}\n");
                }

                // A newer call may have cancelled this one while it awaited. Returning here stops
                // two runs from both adding rows to the combobox.
                if (ct.IsCancellationRequested)
                {
                    return;
                }

                foreach (string folder in foldersToScan)
                {
                    int filenumber = 0;
                    // TryGetValue leaves filenumber at 0 when a folder has no count.
                    folderImageCounts.TryGetValue(folder, out filenumber);

                    WrapPanel wp = new WrapPanel();

                    TextBlock tb_temp = new TextBlock();
                    tb_temp.TextAlignment = TextAlignment.Center;
                    tb_temp.Foreground = new SolidColorBrush(Colors.White);
                    tb_temp.VerticalAlignment = VerticalAlignment.Center;
                    ImageBrush brush = new ImageBrush();
                    brush.ImageSource =(BitmapImage)FindResource("PNG_SIF_ImageNum");
                    tb_temp.Background = brush;
                    tb_temp.Text = filenumber.ToString();
                    tb_temp.FontSize = 28;
                    tb_temp.Margin = new Thickness(0, 0, 20, 0);
                    tb_temp.Width = 70;
                    tb_temp.Height = 40;

                    WrapPanel wpchk = new WrapPanel();
                    wpchk.Width = 640;
                    wpchk.HorizontalAlignment = HorizontalAlignment.Left;
                    wpchk.Margin = new Thickness(20, 0, 20, 0);

                    wpchk.Children.Add(tb_temp);
                    TextBlock textBlock = new TextBlock();
                    // Long paths are shortened for display, but the full path is kept in
                    // DataContext for the handlers.
                    textBlock.Text = CheckPathLength(folder);
                    textBlock.Width = 500;
                    textBlock.TextTrimming = TextTrimming.WordEllipsis;
                    textBlock.Style = (Style)FindResource("Style_SIF_TextBlock_FolderAddress");
                    wpchk.Children.Add(textBlock);

                    CheckBox chk = new CheckBox();
                    chk.Style = (Style)FindResource("Style_SIF_Folder_checkbox");
                    chk.Content = wpchk;
                    chk.MaxWidth = 850;
                    chk.HorizontalAlignment = HorizontalAlignment.Left;

                    // Both branches attach the same handlers. Only the initial state and the
                    // checked count differ, and any value other than "True", such as "FALSE",
                    // shows unchecked.
                    if (FolderPathList[folder][0] == "True")
                    {
                        chk.IsChecked = true;
                        chk.DataContext = folder;
                        // The handlers are attached after IsChecked is set, so building the list
                        // doesn't fire them and write to the database.
                        chk.Checked += new RoutedEventHandler(CheckBox_Checked);
                        chk.Unchecked += new RoutedEventHandler(CheckBox_Unchecked);
                        FolderpromptCount++;
                    }
                    else
                    {
                        chk.IsChecked = false;
                        chk.DataContext = folder;
                        chk.Checked += new RoutedEventHandler(CheckBox_Checked);
                        chk.Unchecked += new RoutedEventHandler(CheckBox_Unchecked);
                    }

                    wp.Children.Add(chk);

                    Button DeleteFolderbtn = new Button();
                    DeleteFolderbtn.Background = new SolidColorBrush(Colors.Transparent);
                    DeleteFolderbtn.BorderThickness = new Thickness(0);
                    DeleteFolderbtn.Style = (Style)FindResource("Style_SIF_Button_DeleteFolderBtn");
                    DeleteFolderbtn.HorizontalAlignment = HorizontalAlignment.Right;
                    DeleteFolderbtn.Click += new RoutedEventHandler(DeleteFolderButton_Click);
                    // The delete button shares the folder path through DataContext, just as the
                    // check box does.
                    DeleteFolderbtn.DataContext = folder;
                    wp.Children.Add(DeleteFolderbtn);

                    UI_FolderCombobox.Items.Add(wp);
                }
            }

            // With no folders at all, both search buttons are disabled and the no-folder panel
            // replaces the result view.
            if (FolderPathList.Count() == 0)
            {
                UI_FolderCombobox.IsEnabled = false;
                UIImageSearchButton.IsEnabled = false;
                UI_SearchTagBtn.IsEnabled = false;
                UI_NOFolderBlockPanel.Visibility = Visibility.Visible;
                UIResultView.Visibility = Visibility.Collapsed;
            }
            else
            {
                UI_FolderCombobox.IsEnabled = true;
                // Searching stays disabled until the database holds at least one item, even when
                // folders exist.
                UIImageSearchButton.IsEnabled = (DataBaseItemList.Count() > 0)?true:false;
                UI_SearchTagBtn.IsEnabled = (DataBaseItemList.Count() > 0) ? true : false;
            }

            UI_FolderCombobox.SelectedIndex = 0;
        }

        private void DeleteFolderButton_Click(object sender, RoutedEventArgs e)
        {
            // The path is read from DataContext of the clicked element, which the button's content
            // inherits from the button.
            var linkButton = e.OriginalSource as FrameworkElement;
            string folder = linkButton?.DataContext as string;
            UI_FolderCombobox.IsDropDownOpen = false;
            // Deletion is only requested here. The confirmation popup carries the path in its
            // DataContext.
            UI_Popup_RemoveFolderMessageBox.Visibility = Visibility.Visible;
            UI_Popup_RemoveFolderMessageBox.DataContext = folder;
        }

        private void UI_FolderCombobox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Forces the header item back as the selection whenever the combobox gains focus.
            UI_FolderCombobox.SelectedIndex = 0;
        }

        /// <summary>
        /// 自動建議框表單的過長路徑顯示
        /// </summary>
        /// <param name="InputPath"></param>
        /// <returns></returns>
        public string CheckPathLength(string InputPath)
        {

            string[] SplitFolder = null;
            SplitFolder = InputPath.Split('\\');
            // Paths of more than five segments keep the first two and the last. For example
            // "C:\a\b\c\d\e" splits into 6 parts and shows as "C:\a\...\e". A path of exactly five
            // parts is returned unchanged.
            if (SplitFolder.Count() > 5)
            {
                return SplitFolder[0] + "\\" + SplitFolder[1] + "\\...\\" + SplitFolder[SplitFolder.Count() - 1];
            }
            else
            {
                return InputPath;
            }
        }

        /// <summary>
        /// 計算指定目錄下的圖片數量
        /// </summary>
        /// <param name="folder">目錄路徑</param>
        /// <returns>圖片數量</returns>
        public int checkfilenumber(string folder)
        {
            // A missing root counts as zero images, not as an error.
            if (!Directory.Exists(folder))
            {
                return 0;
            }

            // Extensions are compared case-insensitively, so "IMG.JPG" counts the same as
            // "img.jpg".
            HashSet<string> imageFileExtentions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".tif", ".tiff", ".heic", ".heif"
            };

            int count = 0;
            // An explicit stack walks the tree depth-first without recursion, so very deep trees
            // can't overflow the call stack.
            Stack<string> folderStack = new Stack<string>();
            folderStack.Push(folder);

            while (folderStack.Count > 0)
            {
                string currentFolder = folderStack.Pop();

                // 先嘗試取得當前目錄的子目錄，無論是否可以取得檔案
                string[] subDirs = null;
                string[] files = null;

                // Sub-directories and files are fetched separately. A folder whose files can't be
                // listed is still descended into, and the other way round.
                try
                {
                    subDirs = Directory.GetDirectories(currentFolder);
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (DirectoryNotFoundException)
                {
                }
                catch (Exception ex)
                {
                    WriteLog($"\n\n\t[ ERROR ]\n\tFunction : checkfilenumber - GetDirectories\n\tDirectory : {currentFolder}\n\tMessage : {ex.Message}\n");
                }

                // 嘗試取得當前目錄的檔案
                try
                {
                    files = Directory.GetFiles(currentFolder);
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (DirectoryNotFoundException)
                {
                }
                catch (Exception ex)
                {
                    WriteLog($"\n\n\t[ ERROR ]\n\tFunction : checkfilenumber - GetFiles\n\tDirectory : {currentFolder}\n\tMessage : {ex.Message}\n");
                }

                // 如果能夠存取檔案，處理圖片
                if (files != null)
                {
                    foreach (string file in files)
                    {
                        string extension = Path.GetExtension(file);
                        // Path.GetExtension returns "" for files without an extension, and "" is
                        // not in the set, so such files are not counted.
                        if (imageFileExtentions.Contains(extension))
                        {
                            count++;
                        }
                    }
                }

                // 將子目錄推入堆疊
                if (subDirs != null)
                {
                    foreach (string subFolder in subDirs)
                    {
                        folderStack.Push(subFolder);
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Returns the path of the watched folder that owns the given image file.
        /// A folder owns the image when the image is directly inside it or inside
        /// any of its sub-directories. When deeper nested folders are also watched,
        /// the folder path that is the *longest* (most specific) prefix is returned,
        /// so each image belongs to exactly one watched folder even when the same
        /// physical directory is watched more than once.
        /// Returns null when the image does not belong to any watched folder.
        /// </summary>
        internal static string FindOwningFolder(string imageDirectory, IEnumerable<string> folderPaths)
        {
            // Normalises to backslashes without a trailing one, so "C:/Pics/" and "C:\Pics"
            // compare equal.
            string normalizedDir = imageDirectory.Replace('/', '\\').TrimEnd('\\');

            return folderPaths
                .Where(folder =>
                {
                    string normalizedFolder = folder.Replace('/', '\\').TrimEnd('\\');
                    // Matching on the folder plus "\\" stops a sibling with a shared prefix from
                    // counting. "C:\Pics" owns "C:\Pics\Trip" but not "C:\Pics2".
                    return normalizedDir.Equals(normalizedFolder, StringComparison.OrdinalIgnoreCase) ||
                           normalizedDir.StartsWith(normalizedFolder + "\\", StringComparison.OrdinalIgnoreCase);
                })
                .OrderByDescending(folder => folder.Replace('/', '\\').TrimEnd('\\').Length)
                .FirstOrDefault();
        }

        /// <summary>
        /// 檢查目錄（含子目錄）中是否有不支援的圖片格式
        /// </summary>
        private static bool ContainsUnsupportedImageFormat(string folderPath)
        {
            // Blank or missing paths report no unsupported files.
            if (string.IsNullOrWhiteSpace(folderPath) || !Directory.Exists(folderPath))
            {
                return false;
            }

            try
            {
                // EnumerateFiles is lazy, and Any stops at the first unsupported extension, so
                // large trees are only walked until the first hit.
                return Directory.EnumerateFiles(folderPath, "*.*", SearchOption.AllDirectories)
                    .Any(path => UnsupportedImageExtensions.Contains(Path.GetExtension(path)));
            }
            catch
            {
                return false;
            }
        }

        private void ShowUnsupportedImageFormatWarning()
        {
            UI_WaringTextBox.Text = (string)FindResource("SIF_T_UnsupportedImageFormat");
            UI_Popup_WaringMessageBox.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 儲存資料夾的顯示狀態
        /// </summary>
        private void SaveFolderVisibility(string folderPath, string loadCheck)
        {
            // The folder type is read from the in-memory list and written back unchanged. Only the
            // visibility flag changes.
            string folderType = FolderPathList[folderPath][1];
            // Single quotes are doubled, the SQL string-literal escape, for this call only.
            // PathUpdate receives the raw values.
            DataAccess.DataAccess.StorgePathtable(dbpath, folderPath.Replace("'", "''"), loadCheck, folderType.Replace("'", "''"));
            DataAccess.DataAccess.PathUpdate(dbpath, folderPath, loadCheck, folderType);
            // The in-memory list is updated last, so the next rebuild shows the saved state.
            FolderPathList[folderPath][0] = loadCheck;
        }

        private void UI_FolderCombobox_DropDownClosed(object sender, EventArgs e)
        {
            // Closing rebuilds the rows, so counts and check states reflect any changes made while
            // the list was open.
            FoldercheckboxAdd();
            UI_FolderCombobox.SelectedIndex = 0;
        }

        private void UI_FolderCombobox_DropDownOpened(object sender, EventArgs e)
        {
            // Opening also rebuilds, so the image counts are refreshed each time the list is
            // shown.
            SetAlignment();
            FoldercheckboxAdd();
        }
        #endregion

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // The path comes from DataContext of the check box that raised the event.
            var linkButton = e.OriginalSource as FrameworkElement;
            string folder = linkButton?.DataContext as string;

            SaveFolderVisibility(folder, "FALSE");

            // Here the count is lowered before the view reloads. The checked handler raises it
            // after.
            FolderpromptCount--;
            UI_ReLoad_ResuleView(null, false);

            try
            {
                // Open detail windows are given the reloaded item list, so their previous and next
                // navigation follows the folders now shown. A failure on one window doesn't stop
                // the rest.
                foreach (ImageDetailView detailView in imageDetailViews)
                {
                    try
                    {
                        detailView.ItemList = UIResultView.ItemsSource as List<ResultItemUserControl>;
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

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var linkButton = e.OriginalSource as FrameworkElement;
            string folder = linkButton?.DataContext as string;

            // The flag is stored as "True", the exact value the combobox rebuild tests for to show
            // a folder as checked.
            SaveFolderVisibility(folder, "True");

            UI_ReLoad_ResuleView(null, false);

            try
            {
                foreach (ImageDetailView detailView in imageDetailViews)
                {
                    try
                    {
                        // The same list refresh is pushed to the open detail windows as when a
                        // folder is unchecked.
                        detailView.ItemList = UIResultView.ItemsSource as List<ResultItemUserControl>;
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            FolderpromptCount++;
        }

        /// <summary>
        /// 查找父control
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="child"></param>
        /// <returns></returns>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                //get parent item
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);

                //we've reached the end of the tree
                if (parentObject == null) return null;

                //check if the parent matches the type we're looking for
                T parent = parentObject as T;
                if (parent != null)
                    return parent;
                else
                    return FindParent<T>(parentObject);
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog($"FindParent{ex}");
                return default(T);
            }

        }

        public static T FindVisualChild<T>(DependencyObject obj)
                where T : DependencyObject
        {
            try
            {
                // Searches depth-first in child order, testing each child before its subtree, and
                // returns the first descendant of type T, or null when there is none.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                    if (child != null && child is T)
                    {
                        return (T)child;
                    }
                    else
                    {
                        var childOfChild = FindVisualChild<T>(child);
                        if (childOfChild != null)
                            return childOfChild;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog($"FindVisualChild{ex}");
                return null;
            }
        }

        private void UIResultView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                if (sender is ListView ScrollV)
                {
                    //會搜尋UI下的Item，若Item中包含Scroll則會先觸發子Scroll而非外層Scroll
                    ScrollViewer ChildScroll = FindVisualChild<ScrollViewer>(ScrollV);
                    if (ChildScroll != null)
                    {
                        double currentVerticalOffset = ChildScroll.VerticalOffset;
                        double maxVerticalOffset = ChildScroll.ScrollableHeight;

                        // WPF reports Delta > 0 for the wheel turned away from the user. The child
                        // scrolls only while the offset can still move in the direction given by
                        // offset - Delta/3.
                        bool isScrollUp = e.Delta < 0;
                        bool isScrollDown = e.Delta > 0;

                        if (isScrollUp && currentVerticalOffset < maxVerticalOffset || isScrollDown && currentVerticalOffset > 0)
                        {
                            // Delta / 3 is integer division, so a standard notch of 120 moves 40
                            // units. With offset 100 and Delta -120, the new offset is 100 - (-40)
                            // = 140.
                            ChildScroll.ScrollToVerticalOffset(currentVerticalOffset - e.Delta / 3);
                            // Marking the event handled stops the list's own default wheel
                            // scrolling from running as well.
                            e.Handled = true;
                            return;
                        }
                    }

                    //當子Scroll不存在或無法再捲動時觸發外層Scroll
                    ScrollViewer ParentScroll = FindParent<ScrollViewer>(ScrollV);
                    if (ParentScroll != null)
                    {
                        // At the child's limit, or with no child scroller, the nearest ancestor
                        // ScrollViewer moves by the same Delta/3 step.
                        ParentScroll.ScrollToVerticalOffset(ParentScroll.VerticalOffset - e.Delta / 3);
                        e.Handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog($"SV_Gear_PreviewMouseWheel{ex}");
            }
        }

        #region 已選圖片開啟ScreenView

        private void UIResultView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A detail window opens only in Extended selection mode, and only when an item is
                // selected.
                if (UIResultView.SelectionMode == SelectionMode.Extended)
                {
                    //打開Screenview  需要選擇在顯示
                    ResultItemUserControl item = UIResultView.SelectedItem as ResultItemUserControl;
                    if (item != null)
                    {
                        ImageDetailView imageDetailView = new ImageDetailView();

                        imageDetailView.resultItem = item;


                        //排序，上下一張用的
                        DataBaseItemList.Sort(new ResultListControl());
                        imageDetailView.ItemList = UIResultView.ItemsSource as List<ResultItemUserControl>;

                        imageDetailView.Title = item.FileName;//顯示
                        imageDetailView.UI_Title.Text = item.FileName;//顯示

                        imageDetailView.ResizeMode = System.Windows.ResizeMode.CanResize;

                        AutomationProperties.SetName(imageDetailView, "Image Detail Page");
                        // The window was created on this thread, so Invoke runs the load
                        // synchronously before the code below.
                        imageDetailView.Dispatcher.Invoke(() =>
                        {
                            BitmapImage bi = new BitmapImage();

                            // A Path ending in a backslash is a directory, so the file name is
                            // appended. Otherwise Path is already the full file path.
                            if (item.Path.EndsWith("\\"))
                            {
                                try
                                {
                                    using (var stream = File.OpenRead(item.Path + item.FileName))
                                    {
                                        bi.BeginInit();
                                        // OnLoad reads the whole image while the stream is open,
                                        // so the bitmap stays valid after the using block closes
                                        // it and the file is not held open.
                                        bi.CacheOption = BitmapCacheOption.OnLoad;
                                        bi.StreamSource = stream;
                                        bi.EndInit();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A load failure is shown and logged, and the window still
                                    // opens with an empty image.
                                    MessageBox.Show("\\ " + ex.Message);
                                    WriteLog("\\ " + ex.Message);
                                }
                            }
                            else
                            {
                                try
                                {
                                    using (var stream = File.OpenRead(item.Path))
                                    {
                                        bi.BeginInit();
                                        bi.CacheOption = BitmapCacheOption.OnLoad;
                                        bi.StreamSource = stream;
                                        bi.EndInit();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message);
                                    WriteLog(ex.Message);
                                }
                            }

                            imageDetailView.UIImage.Source = bi;
                            imageDetailView.UIImage.Stretch = Stretch.Uniform;
                        });

                        if (item.Path.EndsWith("\\"))
                        {
                            imageDetailView.UILinkTextbox.Text = item.Path + item.FileName;
                        }
                        else
                        {
                            imageDetailView.UILinkTextbox.Text = item.Path;
                        }

                        if (item.TagData != null)
                        {
                            // Each tag keeps only the text before its first ';' not preceded by
                            // '/', and tags are sorted. "/;" is then turned back into ";", so
                            // "a/;b;x" is shown as "a;b".
                            foreach (String tag in item.TagData.Select(t => Regex.Split(t, "(?<!/);")[0]).OrderBy(o => o))
                            {
                                imageDetailView.UITagList.Items.Add(Regex.Split(tag, "(?<!/);")[0].Replace("/;", ";"));
                            }
                        }

                        // The window is sized first, so the centring below uses its final Width
                        // and Height on the primary work area.
                        C_ScreenView.TransferWindowSize(imageDetailView, 1820, 1140);

                        imageDetailView.Left = (SystemParameters.WorkArea.Width - imageDetailView.Width) / 2;
                        imageDetailView.Top = (SystemParameters.WorkArea.Height - imageDetailView.Height) / 2;
                        imageDetailView.Show();
                        // Registering the window lets later folder check-box changes refresh its
                        // item list.
                        imageDetailViews.Add(imageDetailView);
                    }

                }
            }

            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog($"\n\n\t[ ERROR ]\n\tFunction : {nameof(UIResultView_MouseDoubleClick)}\n\tInnerException : {ex.InnerException}\n\tSource : {ex.Source}\n\tMessage : {ex.Message}\n");
            }

        }
        #endregion

        private void UIResultView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Get the point at which the mouse down event occurred
            Point currentMousePosition = e.GetPosition(this);

            // Get the visual element that was hit at the specified point
            DependencyObject hit = (DependencyObject)VisualTreeHelper.HitTest(this, currentMousePosition).VisualHit;

            // Check if any part of the listview was not hit
            if (hit.GetType() != typeof(ListBoxItem))
            {
                UIResultView.UnselectAll();
            }


        }

        private void UIResultView_LostFocus(object sender, RoutedEventArgs e)
        {
            // Losing focus always clears the selection, so a selection never lingers once focus
            // leaves the list.
            UIResultView.UnselectAll();
        }
    }
}
