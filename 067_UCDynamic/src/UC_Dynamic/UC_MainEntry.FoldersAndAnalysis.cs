/*
 * Tag search, the folder drop-down and result-list interaction for the main entry control, plus
 * starting a folder import through an external image-handler process. Every search and folder
 * action works on DataBaseItemList. Searches narrow it into SearchresultList, and both lists reach
 * the screen through UI_ReLoad_ResuleView. FolderPathList maps a folder path to a string array:
 * index 0 holds the checked state ("True" or "FALSE") and index 1 a kind, and only "Import"
 * entries are listed. The folder checkboxes write changes both to the database through
 * DataAccess.PathUpdate and to that dictionary. An import sends an init message through C_Client,
 * lets the user pick a folder, then runs AnalyzeFolderAsync on Analyze_Thread; it relaunches
 * EXE_API_ImageHandler and starts the analyze page's monitor, sharing LoadAlready and
 * DataCenter.AnalyzePage state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UC_Dynamic.Helper;
using System.Collections.Concurrent;
using UC_Dynamic.Properties;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Path = System.IO.Path;
using CS_CommonAPI;
using DataAccess;
using System.Windows.Threading;
using System.Diagnostics;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using Excel = Microsoft.Office.Interop.Excel;
using System.ComponentModel.Design;
using ExcelDataReader;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_MainEntry.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MainEntry : UserControl
    {
        /// <summary>
        /// Runs a tag search over DataBaseItemList. The text is split on ';', ',' or space, and an
        /// item is kept only if each nonempty term is a substring of at least one of its tags, so
        /// terms combine as AND. For "cat dog" the items with a tag containing "cat" are found
        /// first, then only those that also have a tag containing "dog" remain. Empty text restores
        /// the unfiltered view. Any exception is written to the log and ends the search.
        /// </summary>
        private void UI_SearchTagBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Hides the search item panel and clears earlier results before the new search
                // fills them again.
                UI_SearchItemPanel.Visibility = Visibility.Collapsed;
                SearchresultList.Clear();
                UI_ResultView_ScrollviewHeightChange();
                string[] searchText = null;
                if (SearchresultList != null && SearchresultList.Count() != 0)
                    SearchresultList.Clear();
                // Empty text is not a search: the no-result icon is hidden and the view is
                // reloaded with null, the same call the clear button and the folder checkboxes
                // make.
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
                    //insert the search procss
                    if (UIautoTextBox.Text.Contains(';') || UIautoTextBox.Text.Contains(',') || UIautoTextBox.Text.Contains(' '))
                    {
                        // Split keeps empty entries, so "a,,b" gives "a", "", "b". Without a
                        // delimiter searchText stays null and the whole text is matched as one
                        // substring below.
                        searchText = UIautoTextBox.Text.Split(';', ',', ' ');
                    }

                    // The first term filters the full list and later terms narrow that result.
                    // Only terms after the first are checked for being empty; an empty first term
                    // matches every item that has at least one tag, because Contains("") is true.
                    if (searchText != null)
                    {
                        // Every item's TagData must be non-null here; a null makes Where throw,
                        // and the outer catch logs it.
                        SearchresultList = DataBaseItemList.Where(w => w.TagData.Where(t => t.Contains(searchText[0])).Any()).ToList();
                        // Each pass replaces SearchresultList with its own subset, so the result
                        // can only shrink as terms are added.
                        for (int temp = 1; temp < searchText.Count(); temp++)
                        {
                            if (searchText[temp] != "")
                            {
                                List<ResultItemUserControl> tempresultList;
                                // ToList runs the query right away, which matters because the
                                // lambda captures the loop variable temp; a deferred query would
                                // read temp after it had moved on.
                                tempresultList = SearchresultList.Where(w => w.TagData.Where(s => s.Contains(searchText[temp])).Any()).ToList();
                                SearchresultList = tempresultList.ToList();
                            }
                        }
                    }
                    else
                    {
                        // Single-term search: the whole text, spaces excluded by the branch above,
                        // must be a substring of some tag.
                        SearchresultList = DataBaseItemList.Where(w => w.TagData.Where(t => t.Contains(UIautoTextBox.Text)).Any())
                        .ToList();
                    }



                    // With no match the message lists the searched terms, each in single quotes
                    // and separated by commas, so "cat dog" shows 'cat','dog'.
                    if (SearchresultList == null || SearchresultList.Count() == 0)
                    {
                        if (searchText != null)
                        {
                            UI_NoSearchItemText.Text = "";
                            foreach (string theString in searchText)
                            {
                                if (theString != "" && theString != ";" && theString != ",")
                                {
                                    if (UI_NoSearchItemText.Text != "") UI_NoSearchItemText.Text += ",";
                                    UI_NoSearchItemText.Text += "'" + theString + "'";
                                }
                            }
                        }
                        else
                        {
                            // Single-term case: the whole text is quoted as typed.
                            UI_NoSearchItemText.Text = "'" + UIautoTextBox.Text + "'";
                        }


                        // Clearing ItemsSource as well as hiding the view leaves no old results
                        // bound while the no-result icon shows.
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
                // History and lastSearch are updated whether or not anything matched;
                // PastSearchRecord itself ignores empty text.
                PastSearchRecord(UIautoTextBox.Text);
                lastSearch = UIautoTextBox.Text;
            }
            catch (Exception ex) { WriteLog($"\n\n\t[ ERROR ]\n\tFunction : UI_SearchTagBtn_Click\n\tInnerException : {ex.InnerException}\n\tSource : {ex.Source}\n\tMessage : {ex.Message}\n"); }

        }

        /// <summary>
        /// Resets the search. The four filter comboboxes go back to index 0 and their strings to
        /// "-" only while FilterWork is false; the text, lastSearch and results are cleared and the
        /// full view is reloaded in every case.
        /// </summary>
        private void UI_SearchClearBtn_Click(object sender, RoutedEventArgs e)
        {
            if (FilterWork == false)
            {
                UIautoList_New.Items.Clear();
                UITypeFilterCombobox.SelectedIndex = 0;
                FilterType = "-";
                UIDateFilterCombobox.SelectedIndex = 0;
                FilterDate = "-";
                UISizeFilterCombobox.SelectedIndex = 0;
                FilterSize = "-";
                UIColorFilterCombobox.SelectedIndex = 0;
                FilterColor = "-";
            }
            // Clearing lastSearch together with the text keeps both in step with the empty box.
            UIautoTextBox.Text = "";
            lastSearch = "";
            UINOSearchItemIcon.Visibility = Visibility.Collapsed;
            UIResultView.Visibility = Visibility.Visible;
            SearchresultList.Clear();
            CloseAutoSuggestionBox();
            UI_ReLoad_ResuleView(null, false);
        }


        /// <summary>
        /// Keeps a three-slot most-recent search history in the application settings Search_1
        /// (newest) to Search_3.
        /// </summary>
        private void PastSearchRecord(string newSearchString)
        {
            // Empty strings never enter the history.
            if (newSearchString != "")
            {
                // A repeat of the second entry swaps it to the front and leaves Search_3 alone:
                // a,b,c searched for b becomes b,a,c.
                if (newSearchString == Settings.Default.Search_2)
                {
                    string temp;
                    temp = Settings.Default.Search_2;
                    Settings.Default.Search_2 = Settings.Default.Search_1;
                    Settings.Default.Search_1 = temp;
                }
                else if (newSearchString == Settings.Default.Search_1)
                {
                    Settings.Default.Search_1 = newSearchString;
                }
                else
                {
                    // Any other new string shifts the list down and drops the oldest: a,b,c
                    // searched for d becomes d,b,a. A repeat of Search_3 also lands here, so c
                    // gives c,a,b with no duplicate. A repeat of Search_1 changes nothing.
                    Settings.Default.Search_3 = Settings.Default.Search_2;
                    Settings.Default.Search_2 = Settings.Default.Search_1;
                    Settings.Default.Search_1 = newSearchString;
                }
            }
        }

        /// <summary>
        /// Rebuilds the folder drop-down from FolderPathList. Item 0 is a header showing the number
        /// of "Import" folders, and each "Import" folder adds a row with its image-count badge,
        /// shortened path, checkbox and delete button. The method also recounts FolderpromptCount
        /// as the number of checked Import folders, and it turns the search controls on or off
        /// depending on whether any folders and items exist.
        /// </summary>
        public void FoldercheckboxAdd()
        {
            // Items are cleared first because both drop-down events call this method again and
            // would otherwise add the rows twice.
            UI_FolderCombobox.Items.Clear();
            UIResultView.Visibility = Visibility.Visible;

            TextBlock FolderAddNumbTextBlock = new TextBlock();

            FolderAddNumbTextBlock.TextAlignment = TextAlignment.Center;
            FolderAddNumbTextBlock.VerticalAlignment = VerticalAlignment.Center;
            FolderAddNumbTextBlock.FontSize = 30;
            // The header's count covers only entries whose kind (index 1) is "Import", the same
            // filter the row loop uses.
            FolderAddNumbTextBlock.Text = FindResource("SIF_T_Folder") + " ( " + FolderPathList.ToList().Where(w => w.Value[1] == "Import").Count() + " ) ";
            FolderAddNumbTextBlock.Margin = new Thickness(5, 2, 0, 2);
            UI_FolderCombobox.Items.Add(FolderAddNumbTextBlock);


            // Reset so the loop below counts checked folders from zero each time the list is
            // rebuilt.
            FolderpromptCount = 0;
            if (FolderPathList != null)
            {
                UI_FolderCombobox.IsEnabled = true;
                UI_NOFolderBlockPanel.Visibility = Visibility.Collapsed;
                // Keys are copied to a list before the loop.
                foreach (string s in FolderPathList.Keys.ToList())
                {
                    // Only "Import" entries get a row; other kinds stay in the dictionary but are
                    // not shown.
                    if (FolderPathList[s][1] == "Import")
                    {
                        WrapPanel wp = new WrapPanel();
                        // Badge number is the count of non-deleted items whose Label equals this
                        // folder path.
                        int num = checkfilenumber(s);
                        TextBlock NowjpgTextBlock = new TextBlock();
                        NowjpgTextBlock.TextAlignment = TextAlignment.Center;
                        NowjpgTextBlock.Foreground = new SolidColorBrush(Colors.White);
                        NowjpgTextBlock.VerticalAlignment = VerticalAlignment.Center;
                        ImageBrush image = new ImageBrush();
                        image.ImageSource = FindResource("PNG_SIF_ImageNum") as BitmapImage;
                        NowjpgTextBlock.Background = image;
                        NowjpgTextBlock.Text = num.ToString();
                        NowjpgTextBlock.FontSize = 28;
                        NowjpgTextBlock.Margin = new Thickness(0, 0, 20, 0);
                        NowjpgTextBlock.Width = 70;
                        NowjpgTextBlock.Height = 40;
                        WrapPanel FoldercheckBoxWrapPanel = new WrapPanel();
                        FoldercheckBoxWrapPanel.Width = 640;
                        FoldercheckBoxWrapPanel.HorizontalAlignment = HorizontalAlignment.Left;
                        FoldercheckBoxWrapPanel.Margin = new Thickness(20, 0, 20, 0);
                        FoldercheckBoxWrapPanel.Children.Add(NowjpgTextBlock);

                        TextBlock pathTextBlock = new TextBlock();
                        // Long paths are shortened for display; the full path is kept in the
                        // DataContext of the checkbox and the delete button.
                        pathTextBlock.Text = CheckPathLength(s);
                        pathTextBlock.Width = 500;
                        pathTextBlock.TextTrimming = TextTrimming.WordEllipsis;
                        pathTextBlock.Style = FindResource("Style_SIF_TextBlock_FolderAddress") as Style;
                        FoldercheckBoxWrapPanel.Children.Add(pathTextBlock);
                        
                        CheckBox FolderCheckBox = new CheckBox();
                        FolderCheckBox.Style = FindResource("Style_SIF_Folder_checkbox") as Style;
                        
                        FolderCheckBox.Content = FoldercheckBoxWrapPanel;
                        FolderCheckBox.MaxWidth = 850;
                        FolderCheckBox.HorizontalAlignment = HorizontalAlignment.Left;

                        // The comparison is exact, so only "True" shows as checked.
                        // CheckBox_Checked writes "True" and CheckBox_Unchecked writes "FALSE",
                        // and both forms match this test.
                        if (FolderPathList[s][0] == "True")
                        {
                            // IsChecked is set before the Checked and Unchecked handlers are
                            // attached, so building the row does not fire them and write to the
                            // database.
                            FolderCheckBox.IsChecked = true;
                            FolderCheckBox.DataContext = s;
                            FolderCheckBox.Checked += new RoutedEventHandler(CheckBox_Checked);
                            FolderCheckBox.Unchecked += new RoutedEventHandler(CheckBox_Unchecked);
                            FolderpromptCount++;
                        }
                        else
                        {
                            FolderCheckBox.IsChecked = false;
                            FolderCheckBox.DataContext = s;
                            FolderCheckBox.Checked += new RoutedEventHandler(CheckBox_Checked);
                            FolderCheckBox.Unchecked += new RoutedEventHandler(CheckBox_Unchecked);
                        }
                        wp.Children.Add(FolderCheckBox);
                        //刪除按鈕
                        Button DeleteFolderBtn = new Button();
                        DeleteFolderBtn.Background = new SolidColorBrush(Colors.Transparent);
                        DeleteFolderBtn.BorderThickness = new Thickness(0);

                        DeleteFolderBtn.Style = FindResource("Style_SIF_Button_DeleteFolderBtn") as Style;

                        DeleteFolderBtn.HorizontalAlignment = HorizontalAlignment.Right;
                        DeleteFolderBtn.Click += new RoutedEventHandler(DeleteFolderButton_Click);
                        // The path in DataContext is what DeleteFolderButton_Click reads to know
                        // which folder is meant.
                        DeleteFolderBtn.DataContext = s;
                        wp.Children.Add(DeleteFolderBtn);


                        // Each folder row is added as a combobox item after the header, so folder
                        // rows start at index 1.
                        UI_FolderCombobox.Items.Add(wp);                    
                    }
                }
            }



            // Uses the count of all FolderPathList entries, not just Import ones. With no folders
            // or no items at all, folder, image search and tag search are disabled and the
            // no-folder panel replaces the result view.
            if (FolderPathList.Count() == 0 || DataBaseItemList.Count() == 0)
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
                UIImageSearchButton.IsEnabled = true;
                UI_SearchTagBtn.IsEnabled = true;
            }
            // Selecting index 0 keeps the header text as what the closed combobox shows.
            UI_FolderCombobox.SelectedIndex = 0;
        }

        /// <summary>
        /// Removes nothing itself: it closes the drop-down and opens the confirmation popup,
        /// passing the folder path on as the popup's DataContext.
        /// </summary>
        private void DeleteFolderButton_Click(object sender, RoutedEventArgs e)
        {
            var Path = (e.OriginalSource as FrameworkElement)?.DataContext as string;
            UI_FolderCombobox.IsDropDownOpen = false;
            UI_Popup_RemoveFolderMessageBox.Visibility = Visibility.Visible;
            UI_Popup_RemoveFolderMessageBox.DataContext = Path;
        }

        /// <summary>
        /// Focus resets the selection to the header so a folder row never stays selected.
        /// </summary>
        private void UI_FolderCombobox_GotFocus(object sender, RoutedEventArgs e)
        {
            UI_FolderCombobox.SelectedIndex = 0;
        }

        /// <summary>
        /// Shortens a path for display when it has more than five backslash-separated parts,
        /// keeping the first two, "...", and the last. "C:\a\b\c\d\e" has six parts and becomes
        /// "C:\a\...\e", while "C:\a\b\c" is returned unchanged. A trailing backslash gives an
        /// empty last part, so "C:\a\b\c\d\" becomes "C:\a\...\".
        /// </summary>
        public string CheckPathLength(string InputPath)
        {
            string[] stringArray = null;
            stringArray = InputPath.Split('\\');
            // Count includes empty parts made by doubled or trailing backslashes.
            if (stringArray.Count() > 5)
            {
                string shortPath = stringArray[0] + "\\" + stringArray[1] + "\\...\\" + stringArray[stringArray.Count() - 1];
                return shortPath;
            }
            return InputPath;
        }

        /// <summary>
        /// Counts non-deleted items whose Label is exactly this folder, allowing a single trailing
        /// backslash on either side. For path "D:\img", Labels "D:\img" and "D:\img\" count, but
        /// "D:\img\sub" does not, so images in subfolders are not included.
        /// </summary>
        public int checkfilenumber(string InputPath)
        {
            int num = 0;
            foreach (ResultItemUserControl u in DataBaseItemList)
            {
                // Items flagged Deleted are skipped even if their Label matches.
                if (u.Deleted == false)
                    if (u.Label == InputPath || u.Label == InputPath + '\\' || u.Label + '\\' == InputPath)
                    {
                        num++;
                    }
            }
            return num;
        }

        /// <summary>
        /// Persists the unchecked state as "FALSE" to the database at dbpath, mirrors it in
        /// FolderPathList, lowers FolderpromptCount and reloads the result view. The folder path
        /// comes from the DataContext set in FoldercheckboxAdd and must be a key of FolderPathList.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            var Path = (e.OriginalSource as FrameworkElement)?.DataContext as string;
            // The kind at index 1 is passed through unchanged so only the checked state changes.
            DataAccess.DataAccess.PathUpdate(dbpath, Path, "FALSE", FolderPathList[Path][1]);
            FolderPathList[Path][0] = "FALSE";
            FolderpromptCount--;
            UI_ReLoad_ResuleView(null, false);
        }

        /// <summary>
        /// Counterpart of CheckBox_Unchecked: it stores "True" in memory and in the database,
        /// reloads the view, then raises FolderpromptCount.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var Path = (e.OriginalSource as FrameworkElement)?.DataContext as string;
            FolderPathList[Path][0] = "True";
            DataAccess.DataAccess.PathUpdate(dbpath, Path, "True", FolderPathList[Path][1]);
            UI_ReLoad_ResuleView(null, false);
            FolderpromptCount++;
        }

        /// <summary>
        /// Rebuilds the list on close so the header count, badges and checked states reflect
        /// changes made while it was open, then shows the header again.
        /// </summary>
        private void UI_FolderCombobox_DropDownClosed(object sender, EventArgs e)
        {
            FoldercheckboxAdd();
            UI_FolderCombobox.SelectedIndex = 0;
        }

        /// <summary>
        /// SetAlignment runs before the rows are rebuilt, each time the drop-down opens.
        /// </summary>
        private void UI_FolderCombobox_DropDownOpened(object sender, EventArgs e)
        {
            SetAlignment();
            FoldercheckboxAdd();
        }

        /// <summary>
        /// Passes mouse-wheel scrolling from the result list up to its parent so the surrounding
        /// container scrolls instead of the list.
        /// </summary>
        [Obsolete]
        private void UIResultView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The Handled check and flag stop the same wheel event from being forwarded more than
            // once.
            if (!e.Handled)
            {
                e.Handled = true;
                // A new event with the same device, timestamp and delta is raised on the parent as
                // a MouseWheel event. The sender must be a Control whose Parent is a UIElement.
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = MouseWheelEvent;
                eventArg.Source = sender;
                var parent = ((Control)sender).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }

        /// <summary>
        /// Opens an ImageDetailView window for the selected item on double-click, but only while
        /// the list is in Extended selection mode. It loads the image from disk, fills the link
        /// text and tag list, then sizes, centers and shows the window. Failures are logged through
        /// DataCenter.SIF_MainEntry.
        /// </summary>
        private void UIResultView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // In any other selection mode a double-click does nothing.
                if (UIResultView.SelectionMode == SelectionMode.Extended)
                {
                    ResultItemUserControl item = UIResultView.SelectedItem as ResultItemUserControl;
                    if (item != null)
                    {
                        // Only a selected ResultItemUserControl opens a window; other selections
                        // are ignored.
                        ImageDetailView imageDetailView = new ImageDetailView();
                        imageDetailView.resultItem = item;
                        // Sorts DataBaseItemList in place with the ResultListControl comparer
                        // before the same list is handed to the detail view, so the new order is
                        // also seen by every other user of DataBaseItemList.
                        DataBaseItemList.Sort(new ResultListControl());
                        imageDetailView.ItemList = DataBaseItemList;
                        imageDetailView.Title = item.FileName;
                        imageDetailView.UI_Title.Text = item.FileName;
                        imageDetailView.ResizeMode = ResizeMode.CanResize;
                        imageDetailView.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, "Image Detail Page");

                        // Runs on the dispatcher of the window just created on this thread, so the
                        // image loads synchronously before the code below runs.
                        imageDetailView.Dispatcher.Invoke(() =>

                        {
                            // If opening the file fails, a message box and log entry report it and
                            // this empty bitmap is still assigned to the image.
                            BitmapImage bitmapImage = new BitmapImage();

                            // A Path ending in a backslash is a folder and FileName is appended:
                            // "D:\img\" with "a.jpg" opens "D:\img\a.jpg". Otherwise Path is
                            // already the full file path.
                            if (item.Path.EndsWith(@"\"))
                            {
                                try
                                {
                                    using (FileStream stream = File.OpenRead(item.Path + item.FileName))
                                    {
                                        bitmapImage.BeginInit();
                                        // OnLoad reads the whole image during EndInit, which lets
                                        // the using block close the stream right after without
                                        // losing the picture.
                                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                        bitmapImage.StreamSource = stream;
                                        bitmapImage.EndInit();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    //圖片打不開
                                    MessageBox.Show("\\ " + ex.Message);
                                    WriteLog("\\ " + ex.Message);
                                }
                            }
                            else
                            {
                                // Same load as above, with Path used directly as the file to open.
                                try
                                {
                                    using (FileStream stream = File.OpenRead(item.Path))
                                    {
                                        bitmapImage.BeginInit();
                                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                        bitmapImage.StreamSource = stream;
                                        bitmapImage.EndInit();
                                    }




                                }
                                catch (Exception ex)
                                {
                                    //圖片打不開
                                    MessageBox.Show(ex.Message);
                                    WriteLog(ex.Message);
                                }
                            }
                            //圖片放大
                            imageDetailView.UIImage.Source = bitmapImage;
                            imageDetailView.UIImage.Stretch = System.Windows.Media.Stretch.Uniform;

                        }
                        );


                        // The link box shows the full file path by the same rule used to load the
                        // image.
                        if (item.Path.EndsWith(@"\"))
                        {
                            imageDetailView.UILinkTextbox.Text = item.Path + item.FileName;
                        }
                        else
                        {
                            imageDetailView.UILinkTextbox.Text = item.Path;
                        }

                        //找出正確的Tag
                        if (item.TagData != null)
                        {
                            // In a tag string, ";" not preceded by "/" separates parts and "/;" is
                            // an escaped semicolon. Only the first part of each tag is kept,
                            // sorted, and unescaped for display, so "red/;blue;x" shows as
                            // "red;blue". Splitting again on the next line gives the same first
                            // part.
                            foreach (string TagString in item.TagData.Select(s => System.Text.RegularExpressions.Regex.Split(s, "(?<!/);")[0]).OrderBy(o => o))
                            {
                                imageDetailView.UITagList.Items.Add(System.Text.RegularExpressions.Regex.Split(TagString, "(?<!/);")[0].Replace(@"/;", ";"));
                            }
                        }

                        // The window is sized from a base of 1820 by 1140 through C_ScreenView;
                        // the centering below reads the window's Width and Height afterwards.
                        Size newSize = C_ScreenView.TransferWindowSize(imageDetailView, 1820, 1140);

                        // Centers the window in the work area: with a 1920 wide work area and a
                        // 1500 wide window, Left is 210.
                        imageDetailView.Left = (SystemParameters.WorkArea.Width - imageDetailView.Width) / 2;
                        imageDetailView.Top = (SystemParameters.WorkArea.Height - imageDetailView.Height) / 2;


                        imageDetailView.Show();

                    }
                }

            }
            catch (Exception ex) { DataCenter.SIF_MainEntry.WriteLog($"\n\n\t[ ERROR ]\n\tFunction : UIResultView_MouseDoubleClick\n\tInnerException : {ex.InnerException}\n\tSource : {ex.Source}\n\tMessage : {ex.Message}\n"); }
        }

        /// <summary>
        /// Clears the selection when a press lands on something other than a list item. The hit
        /// test runs over the whole control at the pointer position.
        /// </summary>
        private void UIResultView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var hitTest = VisualTreeHelper.HitTest(this, e.GetPosition(this));
            // The exact runtime type of the deepest visual hit is compared, so subclasses and
            // child visuals inside an item do not count as a ListBoxItem.
            if (hitTest.VisualHit.GetType() != typeof(ListBoxItem))
                UIResultView.UnselectAll();
        }

        /// <summary>
        /// Leaving the list always drops its selection.
        /// </summary>
        private void UIResultView_LostFocus(object sender, RoutedEventArgs e)
        {
            UIResultView.UnselectAll();
        }

        /// <summary>
        ///  Keep result item's info and resize item
        ///  param1 : resize's size
        ///  param2 : result item
        /// </summary>
        private void ResultItemSize(string arrangement, ref ResultItemUserControl resultItem)
        {
            // Starts from the Small sizes. "Medium" and "Large" replace them with their own sizes,
            // and "Columnar" switches to the columnar border with a fixed 1272 by 286 item. Any
            // other string, including "Small", keeps the Small values. The shared
            // UI_arramgement_Image icon is updated on every call as well, so it always shows the
            // mode last applied.
            try
            {
                Visibility ColumnarVisible, BrickVisible;
                ColumnarVisible = Visibility.Collapsed;
                BrickVisible = Visibility.Visible;

                ImageSource arrangementImageSource = FindResource("PNG_SIF_arrangement_Small") as BitmapImage;

                // These five values are all written to the item at the end, so every branch only
                // needs to override what differs.
                double tImageSize = ImageSmallSize;
                double tImageNameWidth = SmallWidth;
                double tHeight = SmallHeight;
                double tWidth = SmallWidth;
                double tImageTagContainerWidth = SmallWidth;

                // Each mode also picks its own icon from the resources.
                if (arrangement == "Medium")
                {
                    tImageSize = ImageMediumSize;
                    tImageNameWidth = MediumWidth;
                    tHeight = MediumHeight;
                    tWidth = MediumWidth;
                    tImageTagContainerWidth = MediumWidth;
                    arrangementImageSource = FindResource("PNG_SIF_arrangement_Medium") as BitmapImage;
                }
                else if (arrangement == "Large")
                {
                    tImageSize = ImageLargeSize;
                    tImageNameWidth = LargeWidth;
                    tHeight = LargeHeight;
                    tWidth = LargeWidth;
                    // Large fixes the tag container at 786 wide instead of using LargeWidth.
                    tImageTagContainerWidth = 786;
                    arrangementImageSource = FindResource("PNG_SIF_arrangement_Large") as BitmapImage;
                }
                else if (arrangement == "Columnar")
                {
                    // Columnar changes only visibility, height and width; the image, name and tag
                    // sizes stay at the Small values.
                    arrangementImageSource = FindResource("PNG_SIF_arrangement_Columnar") as BitmapImage;
                    ColumnarVisible = Visibility.Visible;
                    BrickVisible = Visibility.Collapsed;
                    tHeight = 286;
                    tWidth = 1272;
                    // Columnar text is three parts: file name and a blank line, then the size line
                    // ("label: width * heightpx" with the SIF_T_FilterSize resource as label),
                    // then the date in yyyy/MM/dd HH:mm:ss 24-hour form after the SIF_T_FilterDate
                    // resource.
                    resultItem.UI_RI_ImageName_Columnar.Text = resultItem.FileName + "\n\n";
                    resultItem.UI_RI_ImageName_Columnar.Text += string.Format("{0}: {1} * {2}px\n", FindResource("SIF_T_FilterSize") as string, resultItem.PixelWidth, resultItem.PixelHeight);
                    resultItem.UI_RI_ImageName_Columnar.Text += (string)FindResource("SIF_T_FilterDate") + ": " + resultItem.Date.ToString("yyyy/MM/dd HH:mm:ss");

                }

                // Exactly one of the two borders is visible: brick for the sized modes, columnar
                // for Columnar.
                resultItem.UI_ColumnarBorder.Visibility = ColumnarVisible;
                resultItem.UI_BrickBorder.Visibility = BrickVisible;
                // The arrangement icon belongs to this control, not to the item.
                UI_arramgement_Image.Source = arrangementImageSource;

                resultItem.UI_RI_MainImage.Height = tImageSize;
                resultItem.UI_RI_MainImage.Width = tImageSize;
                resultItem.UI_RI_MainImage_border.Height = tImageSize;
                resultItem.UI_RI_MainImage_border.Width = tImageSize;
                resultItem.UI_RI_ImageName.Width = tImageNameWidth;
                resultItem.Height = tHeight;
                resultItem.Width = tWidth;
                resultItem.UI_RI_ImageTagContainer.Width = tImageTagContainerWidth;
                resultItem.UI_RI_ImageName.Text = resultItem.FileName;
            }
            catch (Exception ex)
            {
                WriteLog($"[ ERROR ]\n\tFunction: ResultItemSize\n\tInnerException: {ex.InnerException}\n\tSource: {ex.Source}\n\tMessage: {ex.Message}\n");
            }
        }

        /// <summary>
        /// Starts a folder import. It resets the analyze page texts and sends an init message to
        /// the component, then asks for a folder. On OK with a path it records CurrentFolderPath
        /// and runs AnalyzeFolderAsync on a fresh Analyze_Thread. Cancel, or an empty path, only
        /// writes a log line.
        /// </summary>
        private void UIAddFolderButton_Click_New(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter.AnalyzePage.UI_FileName_Textblock.Text = TryFindResource("SIF_T_LoadingImage") as string;
                DataCenter.AnalyzePage.UI_ProgressTextblock.Text = "";
                WriteLog("Add New Folder Click");
                // The message is the SIF_SET_CURRENT_FOLDER prefix followed by the UTF-8 bytes of
                // "Init".
                byte[] initBytes = Encoding.UTF8.GetBytes("Init");
                var message = new byte[DataCenter.SIF_SET_CURRENT_FOLDER.Length + initBytes.Length];
                // Builds prefix then payload in one array: with a 3-byte prefix the message is 7
                // bytes, indices 0 to 2 from the prefix and 3 to 6 from "Init".
                for (int i = 0; i < message.Length; ++i)
                {
                    message[i] = i < DataCenter.SIF_SET_CURRENT_FOLDER.Length ? DataCenter.SIF_SET_CURRENT_FOLDER[i] : initBytes[i - DataCenter.SIF_SET_CURRENT_FOLDER.Length];
                }
                C_Client.SendData(DataCenter.ComponentID, message);
                WriteLog("Sent Init Request to EXE");
                WriteLog("Open Folder Dialog");

                // The dialog is set to pick folders, not files.
                CommonOpenFileDialog openFileDialog = new CommonOpenFileDialog();

                openFileDialog.IsFolderPicker = true;
                openFileDialog.Title = FindResource("SIF_T_ImportNewFolder") as string;

                CommonFileDialogResult result = openFileDialog.ShowDialog();
                // Cancel leaves every state as it was; the checks are separate ifs, and results
                // other than Cancel or OK do nothing either.
                if (result == CommonFileDialogResult.Cancel)
                {
                    WriteLog("User Click Cancel ... Event Finish");
                }
                if (result == CommonFileDialogResult.Ok)
                {
                    // Marked not loaded as soon as the user confirms, even before the path is
                    // checked.
                    LoadAlready = false;
                    WriteLog("User Click OK ... Event Continue ...");
                    if (string.IsNullOrEmpty(openFileDialog.FileName) == false)
                    {
                        CurrentFolderPath = openFileDialog.FileName;

                        DataCenter.AnalyzePage.UI_FileName_Textblock.Text = FindResource("SIF_T_LoadingImage") as string;

                        // Keeps one analyze thread: a live previous thread is aborted and the
                        // reference cleared before the new one is created.
                        if (Analyze_Thread != null)
                        {
                            if (Analyze_Thread.IsAlive == true)
                            {
                                Analyze_Thread.Abort();
                            }
                            Analyze_Thread = null;
                        }
                        // The chosen folder path is the thread's start argument and reaches
                        // AnalyzeFolder_New as obj.
                        Analyze_Thread = new Thread(AnalyzeFolderAsync);
                        Analyze_Thread.Start(openFileDialog.FileName);
                    }
                    else
                    {
                        WriteLog("Select Folder Path Empty ... Event Finish");
                    }

                }

            }
            catch (Exception e2)
            {
                WriteLog($"\n\n\t[ ERROR ]\n\tFunction : UIAddFolderButton_Click_New\n\tInnerException : {e2.InnerException}\n\tSource : {e2.Source}\n\tMessage : {e2.Message}\n");
            }
        }


        /// <summary>
        /// Thread entry that hands the work to a pool task running AnalyzeFolder_New.
        /// AnalyzeFolder_New is async void, so the task completes once that method reaches its
        /// first await, not when the import ends. Aborting Analyze_Thread therefore does not stop
        /// work already handed to the pool.
        /// </summary>
        async void AnalyzeFolderAsync(object obj)
        {
            await Task.Factory.StartNew(() =>
            {
                AnalyzeFolder_New(obj);
            });
        }

        /// <summary>
        /// Collects JPG and PNG files under the folder and compares their number with
        /// DataBaseItemList. When the counts differ it relaunches EXE_API_ImageHandler and starts
        /// the analyze monitor. When they are equal it reports no image, closes the analyze page
        /// and sets LoadAlready back to true.
        /// </summary>
        async void AnalyzeFolder_New(object obj)
        {
            List<string> FilePath = null;

            try
            {
                // Both searches are recursive. The trailing "*" lets the patterns match any name
                // that has ".JPG" or ".PNG" followed by more characters.
                FilePath = new List<string>(Directory.GetFiles((string)obj, "*.JPG*", SearchOption.AllDirectories)) { };
                string[] temp = Directory.GetFiles((string)obj, "*.PNG*", SearchOption.AllDirectories);

                Array.ForEach(temp, item => FilePath.Add(item));
            }
            catch (Exception ex)
            {
                // A failed enumeration, such as a missing folder, is logged and the import ends
                // without touching the analyze page.
                WriteLog($"\n\n\t[ ERROR ]\n\tFunction : AnalyzeFolder_New\n\tInnerException : {ex.InnerException}\n\tSource : {ex.Source}\n\tMessage : {ex.Message}\n");
                return;
            }

            // Paths are sorted descending by their full string.
            FilePath = FilePath.OrderByDescending(item => item).ToList();
            // Only the counts are compared. DataBaseItemList holds items from every folder,
            // deleted ones included, so with 120 files found and 120 items held the import is
            // treated as having nothing new.
            if (FilePath.Count() != DataBaseItemList.Count())
            {
                LoadAlready = false;

                // Work that blocks, killing and waiting on the handler process, runs on another
                // pool task so the UI thread is not held.
                await Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // Both branches kill and relaunch the handler with the same arguments,
                        // "Workbench", the shared IP and Port, and DeleteTag, and wait for it to
                        // exit.
                        if (FolderPathList.Where(w => w.Key.Contains(@"\")).Any())
                        {
                            string folderKey = FolderPathList.Where(w => w.Key.Contains(@"\")).FirstOrDefault().Key;
                            string pathToReplace = "";
                            foreach (var subS in folderKey.Split('\\'))
                            {
                                if (subS != "\\")
                                {
                                    pathToReplace += "\\" + subS;
                                }
                            }
                            pathToReplace = pathToReplace.Substring(2);
                            object[] objs = { (obj as string).Replace(pathToReplace, "Workbench"), FilePath };
                            // Any running handler is ended first so only the freshly started
                            // instance runs; WaitForExit blocks this pool thread until that
                            // instance exits.
                            Taskkill("EXE_API_ImageHandler");
                            System.Diagnostics.Process.Start(exePath + @"\EXE_API_ImageHandler.exe", "Workbench " + SharedData.Data.IP + " " + SharedData.Data.Port + " " + DeleteTag).WaitForExit();
                        }
                        else
                        {
                            object[] objs = { obj, FilePath };
                            Taskkill("EXE_API_ImageHandler");
                            System.Diagnostics.Process.Start(exePath + @"\EXE_API_ImageHandler.exe", "Workbench " + SharedData.Data.IP + " " + SharedData.Data.Port + " " + DeleteTag).WaitForExit();
                        }

                        List<ResultItemUserControl> tempList = new List<ResultItemUserControl>();


                        // The monitor starts only when FileList has entries after the handler
                        // exits; otherwise the method ends with the analyze page left as it is.
                        if (FileList != null && FileList.Count > 0)
                        {
                            if (FilePath != null)
                            {
                                // Same prefix-plus-payload layout as the init message, here
                                // SIF_GET_IMPORT_MSG followed by "AnalyzeMonitorStart".
                                byte[] monitorStartBytes = Encoding.UTF8.GetBytes("AnalyzeMonitorStart");
                                var message = new byte[DataCenter.SIF_GET_IMPORT_MSG.Length + monitorStartBytes.Length];

                                for (int i = 0; i < message.Length; ++i)
                                {
                                    message[i] = i < DataCenter.SIF_GET_IMPORT_MSG.Length ? DataCenter.SIF_GET_IMPORT_MSG[i] : monitorStartBytes[i - DataCenter.SIF_GET_IMPORT_MSG.Length];
                                }
                                C_Client.SendData(DataCenter.ComponentID, message);

                                // IsMonitoring is set before the monitor thread starts, and the
                                // thread starts one second after the message is sent.
                                DataCenter.AnalyzePage.IsMonitoring = true;

                                Thread.Sleep(1000);

                                DataCenter.AnalyzePage.Monitor_Thread = new Thread(DataCenter.AnalyzePage.StartAnalyzeMonitor);
                                DataCenter.AnalyzePage.Monitor_Thread.Start();
                            }
                            else
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    DataCenter.AnalyzePage.UI_FileName_Textblock.Text = "No Image";
                                    DataCenter.AnalyzePage.UI_ProgressTextblock.Visibility = Visibility.Collapsed;
                                    DataCenter.AnalyzePage.Close();
                                });
                                LoadAlready = true;

                                if (DataCenter.AnalyzePage.Monitor_Thread != null)
                                {
                                    if (DataCenter.AnalyzePage.Monitor_Thread.IsAlive == true)
                                    {
                                        DataCenter.AnalyzePage.Monitor_Thread.Abort();
                                    }
                                    DataCenter.AnalyzePage.Monitor_Thread = null;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        WriteLog($"\n\n\t[ ERROR ]\n\tFunction : AnalyzeFolder_New\n\tInnerException : {ex.InnerException}\n\tSource : {ex.Source}\n\tMessage : {ex.Message}\n");
                    }

                }
                );
            }
            else
            {
                // Runs on a pool thread, so the analyze page and the combobox are changed through
                // the dispatcher. Index -1 leaves the folder combobox with nothing selected.
                await Dispatcher.InvokeAsync(() =>
                {
                    DataCenter.AnalyzePage.UI_FileName_Textblock.Text = "No Image";
                    DataCenter.AnalyzePage.UI_ProgressTextblock.Visibility = Visibility.Collapsed;
                    UI_FolderCombobox.SelectedIndex= -1;
                    DataCenter.AnalyzePage.Close();
                });
                // LoadAlready returns to true, and a live monitor thread is aborted and cleared,
                // so the next import starts from a stopped monitor.
                LoadAlready = true;

                if (DataCenter.AnalyzePage.Monitor_Thread != null)
                {
                    if (DataCenter.AnalyzePage.Monitor_Thread.IsAlive == true)
                    {
                        DataCenter.AnalyzePage.Monitor_Thread.Abort();
                    }
                    DataCenter.AnalyzePage.Monitor_Thread = null;
                }
            }
        }
        /// <summary>
        /// Variant of AnalyzeFolder_New that does all its work inside one pool task. It has no
        /// try/catch around the enumeration and does not rewrite the folder key. It passes a fixed
        /// "False" as the handler's last argument instead of DeleteTag, and it runs
        /// StartAnalyzeMonitor on the UI thread instead of on a separate monitor thread.
        /// </summary>
        async void AnalyzeFolderAsync_RE(object obj)
        {
            // File collection and comparison match AnalyzeFolder_New.
            await Task.Factory.StartNew(() =>
            {
                List<string> FilePath = null;

                FilePath = new List<string>(Directory.GetFiles((string)obj, "*.JPG*", SearchOption.AllDirectories)) { };
                string[] temp = Directory.GetFiles((string)obj, "*.PNG*", SearchOption.AllDirectories);

                Array.ForEach(temp, item => FilePath.Add(item));

                FilePath = FilePath.OrderByDescending(item => item).ToList();

                // Same count-only test as in AnalyzeFolder_New.
                if (FilePath.Count() != DataBaseItemList.Count())
                {
                    LoadAlready = false;

                    if (LoadAlready == false)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            DataCenter.AnalyzePage.UI_FileName_Textblock.Text = TryFindResource("SIF_T_LoadingImage") as string;
                        });

                        LoadAlready = false;

                        object[] objs = { obj, FilePath };

                        Taskkill("EXE_API_ImageHandler");
                        // The handler is started with "False" as its last argument and waited on
                        // until it exits.
                        System.Diagnostics.Process.Start(exePath + @"\EXE_API_ImageHandler.exe", "Workbench " + SharedData.Data.IP + " " + SharedData.Data.Port + " False").WaitForExit();

                        List<ResultItemUserControl> tempList = new List<ResultItemUserControl>();

                        // As in AnalyzeFolder_New, nothing further happens when FileList is empty.
                        if (FileList != null && FileList.Count > 0)
                        {
                            if (FilePath != null)
                            {
                                byte[] monitorStartBytes = Encoding.UTF8.GetBytes("AnalyzeMonitorStart");
                                var message = new byte[DataCenter.SIF_GET_IMPORT_MSG.Length + monitorStartBytes.Length];

                                for (int i = 0; i < message.Length; ++i)
                                {
                                    message[i] = i < DataCenter.SIF_GET_IMPORT_MSG.Length ? DataCenter.SIF_GET_IMPORT_MSG[i] : monitorStartBytes[i - DataCenter.SIF_GET_IMPORT_MSG.Length];
                                }
                                C_Client.SendData(DataCenter.ComponentID, message);

                                // Progress is reset to "0/" plus the FileList count (40 entries
                                // give "0/40") and the size text to "0 MB / 10 MB" before
                                // StartAnalyzeMonitor is called synchronously on the UI thread.
                                Dispatcher.Invoke(() =>
                                {
                                    foreach (string s in FilePath)
                                    {
                                        DataCenter.AnalyzePage.UI_ProgressTextblock.Text = "0/" + FileList.Count;
                                        DataCenter.AnalyzePage.UI_SizeTextblock.Text = "0 MB / 10 MB";
                                        DataCenter.AnalyzePage.IsMonitoring = true;
                                        DataCenter.AnalyzePage.StartAnalyzeMonitor();
                                    }
                                });
                            }
                            else
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    DataCenter.AnalyzePage.UI_FileName_Textblock.Text = "No Image";
                                    DataCenter.AnalyzePage.UI_ProgressTextblock.Visibility = Visibility.Collapsed;
                                    DataCenter.AnalyzePage.Close();
                                });
                                LoadAlready = true;

                                if (DataCenter.AnalyzePage.Monitor_Thread != null)
                                {
                                    if (DataCenter.AnalyzePage.Monitor_Thread.IsAlive == true)
                                    {
                                        DataCenter.AnalyzePage.Monitor_Thread.Abort();
                                    }
                                    DataCenter.AnalyzePage.Monitor_Thread = null;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Same no-change handling as AnalyzeFolder_New: report no image, clear the
                    // combobox selection and close the analyze page.
                    Dispatcher.Invoke(() =>
                    {
                        DataCenter.AnalyzePage.UI_FileName_Textblock.Text = "No Image";
                        DataCenter.AnalyzePage.UI_ProgressTextblock.Visibility = Visibility.Collapsed;
                        UI_FolderCombobox.SelectedIndex = -1;
                        DataCenter.AnalyzePage.Close();
                    });
                    LoadAlready = true;

                    if (DataCenter.AnalyzePage.Monitor_Thread != null)
                    {
                        if (DataCenter.AnalyzePage.Monitor_Thread.IsAlive == true)
                        {
                            DataCenter.AnalyzePage.Monitor_Thread.Abort();
                        }
                        DataCenter.AnalyzePage.Monitor_Thread = null;
                    }
                }
            }
            );
        }

        /// <summary>
        /// Force-ends every process with the given image name by running the system taskkill
        /// command with no window. Errors are logged through DataCenter.SIF_MainEntry and never
        /// thrown to the caller.
        /// </summary>
        internal void Taskkill(string ProcessName)
        {
            try
            {
                using (Process PurgeProcess = new Process())
                {
                    // Builds the arguments /F /IM "name", where /F forces termination and /IM
                    // selects by image name.
                    PurgeProcess.StartInfo = new ProcessStartInfo()
                    {
                        FileName = "taskkill",
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        Arguments = $"{"/F /IM"} \"{ProcessName}\""
                    };
                    PurgeProcess.Start();
                    // Waits at most one second for taskkill itself, then continues whether or not
                    // it finished; Close releases only this Process object.
                    PurgeProcess.WaitForExit(1000);
                    PurgeProcess.Close();
                }
            }
            catch (Exception ex) { DataCenter.SIF_MainEntry.WriteLog($"\n\n\t[ ERROR ]\n\tFunction : Taskkill\n\tInnerException : {ex.InnerException}\n\tSource : {ex.Source}\n\tMessage : {ex.Message}\n"); }
        }
    }
}
