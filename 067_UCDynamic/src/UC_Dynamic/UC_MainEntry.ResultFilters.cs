/*
 * Handles filtering and layout for the image result view. Four combo boxes pick a type, size, date
 * range and color. Each change stores a label in a shared filter field, sends a command built in
 * DataCenter.CMD_ActionData through C_Client, and reloads the view with UI_ReLoad_ResuleView.
 * ImageFilter reads those fields and narrows the results into ShowItemList, in the order type,
 * size, date, color. It starts from SearchresultList (which TagSearchBoxFilter narrows by tag
 * words), or from DataBaseItemList when that list is empty. The filter toggle shows or hides the
 * filter panel and resizes the result grid, and the context menu is sized per display LCID.
 */
using CS_CommonAPI;
using CSCommon.Button;
using CSCommon.Combobox;
using CSCommon.DataCenter;
using CSCommon.Debug;
using CSCommon.Image;
using CSCommon.Named_Pipe;
using CSCommon.Textbox;
using CSCommon.Windows;
using Microsoft.WindowsAPICodePack.Taskbar;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using UC_Dynamic.Helper;

namespace UC_Dynamic
{
    public partial class UC_MainEntry
    {
        #region UC_Loading
        /// <summary>
        /// Runs each time the result view's context menu opens and sets the menu width and each
        /// item's width from DataCenter.PlatformInfo.DisplayLCID. For an LCID with no case below,
        /// the widths stay as they were. The foreach casts every entry of Items to MenuItem, so the
        /// menu is expected to hold only MenuItem entries.
        /// </summary>
        private void UI_Resuleviewrightmenu_Opened(object sender, RoutedEventArgs e)
        {
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1028://正體中文(台灣)
                    {
                        // Dispatcher.Invoke runs the setter synchronously on the UI thread, so the
                        // width is applied before the menu is laid out. The same pattern repeats
                        // in each case, with only the pixel width differing.
                        UIResultView.Dispatcher.Invoke(new Action(() => UI_Resuleviewrightmenu.Width = 300));

                        UIResultView.Dispatcher.Invoke(new Action(() =>
                        {
                            foreach (System.Windows.Controls.MenuItem m in UI_Resuleviewrightmenu.Items)
                            {
                                m.Width = 300;
                            }
                        }));
                        break;
                    }
                case 1031://棣滒嗗彲(條士)
                    {
                        UIResultView.Dispatcher.Invoke(new Action(() => UI_Resuleviewrightmenu.Width = 320));

                        UIResultView.Dispatcher.Invoke(new Action(() =>
                        {
                            foreach (System.Windows.Controls.MenuItem m in UI_Resuleviewrightmenu.Items)
                            {
                                m.Width = 320;
                            }
                        }));
                        break;
                    }
                case 1033://簔嗅.嗗滅洶滴.(床)
                    {
                        UIResultView.Dispatcher.Invoke(new Action(() => UI_Resuleviewrightmenu.Width = 320));

                        UIResultView.Dispatcher.Invoke(new Action(() =>
                        {
                            foreach (System.Windows.Controls.MenuItem m in UI_Resuleviewrightmenu.Items)
                            {
                                m.Width = 320;
                            }
                        }));
                        break;
                    }
                case 1036://嗅(嗅滅)
                    {
                        // This case uses 460, one of the two widest values; only 3082 is wider, at
                        // 490.
                        UIResultView.Dispatcher.Invoke(new Action(() => UI_Resuleviewrightmenu.Width = 460));

                        UIResultView.Dispatcher.Invoke(new Action(() =>
                        {
                            foreach (System.Windows.Controls.MenuItem m in UI_Resuleviewrightmenu.Items)
                            {
                                m.Width = 460;
                            }
                        }));
                        break;
                    }
                case 1040://嗯嗅條喙(嗅滅)
                    {
                        UIResultView.Dispatcher.Invoke(new Action(() => UI_Resuleviewrightmenu.Width = 350));

                        UIResultView.Dispatcher.Invoke(new Action(() =>
                        {
                            foreach (System.Windows.Controls.MenuItem m in UI_Resuleviewrightmenu.Items)
                            {
                                m.Width = 350;
                            }
                        }));
                        break;
                    }
                case 1041://器滅冣(滅滅)
                    {
                        UIResultView.Dispatcher.Invoke(new Action(() => UI_Resuleviewrightmenu.Width = 350));

                        UIResultView.Dispatcher.Invoke(new Action(() =>
                        {
                            foreach (System.Windows.Controls.MenuItem m in UI_Resuleviewrightmenu.Items)
                            {
                                m.Width = 350;
                            }
                        }));
                        break;
                    }
                case 1042://戧康嗜(器廡.器滅)
                    {
                        UIResultView.Dispatcher.Invoke(new Action(() => UI_Resuleviewrightmenu.Width = 300));

                        UIResultView.Dispatcher.Invoke(new Action(() =>
                        {
                            foreach (System.Windows.Controls.MenuItem m in UI_Resuleviewrightmenu.Items)
                            {
                                m.Width = 300;
                            }
                        }));
                        break;
                    }
                case 1043://嗰厒厓介嗰(禰嗜)
                    {
                        UIResultView.Dispatcher.Invoke(new Action(() => UI_Resuleviewrightmenu.Width = 320));

                        UIResultView.Dispatcher.Invoke(new Action(() =>
                        {
                            foreach (System.Windows.Controls.MenuItem m in UI_Resuleviewrightmenu.Items)
                            {
                                m.Width = 320;
                            }
                        }));
                        break;
                    }
                case 1045://芍嚙攬滅嗜(滅滅)
                    {
                        UIResultView.Dispatcher.Invoke(new Action(() => UI_Resuleviewrightmenu.Width = 400));

                        UIResultView.Dispatcher.Invoke(new Action(() =>
                        {
                            foreach (System.Windows.Controls.MenuItem m in UI_Resuleviewrightmenu.Items)
                            {
                                m.Width = 400;
                            }
                        }));
                        break;
                    }
                case 1049://芍嚙器淆.嗅滅俘..(淆淆)
                    {
                        UIResultView.Dispatcher.Invoke(new Action(() => UI_Resuleviewrightmenu.Width = 400));

                        UIResultView.Dispatcher.Invoke(new Action(() =>
                        {
                            foreach (System.Windows.Controls.MenuItem m in UI_Resuleviewrightmenu.Items)
                            {
                                m.Width = 400;
                            }
                        }));
                        break;
                    }
                case 1055://嗰器.冣..嗰滅簔滴(床)
                    {
                        UIResultView.Dispatcher.Invoke(new Action(() => UI_Resuleviewrightmenu.Width = 300));

                        UIResultView.Dispatcher.Invoke(new Action(() =>
                        {
                            foreach (System.Windows.Controls.MenuItem m in UI_Resuleviewrightmenu.Items)
                            {
                                m.Width = 300;
                            }
                        }));
                        break;
                    }
                case 2052://綼嗅(滅蒾)
                    {
                        UIResultView.Dispatcher.Invoke(new Action(() => UI_Resuleviewrightmenu.Width = 320));

                        UIResultView.Dispatcher.Invoke(new Action(() =>
                        {
                            foreach (System.Windows.Controls.MenuItem m in UI_Resuleviewrightmenu.Items)
                            {
                                m.Width = 320;
                            }
                        }));
                        break;
                    }
                case 2070://器淆嗨(簔滴)
                    {
                        UIResultView.Dispatcher.Invoke(new Action(() => UI_Resuleviewrightmenu.Width = 350));

                        UIResultView.Dispatcher.Invoke(new Action(() =>
                        {
                            foreach (System.Windows.Controls.MenuItem m in UI_Resuleviewrightmenu.Items)
                            {
                                m.Width = 350;
                            }
                        }));
                        break;
                    }
                case 3082://嗰.嗗滅芍器..网.嗯嗗渗渗俘..探厓(簔嗯)
                    {
                        UIResultView.Dispatcher.Invoke(new Action(() => UI_Resuleviewrightmenu.Width = 490));

                        UIResultView.Dispatcher.Invoke(new Action(() =>
                        {
                            foreach (System.Windows.Controls.MenuItem m in UI_Resuleviewrightmenu.Items)
                            {
                                m.Width = 490;
                            }
                        }));
                        break;
                    }
            }
        }
        /// <summary>
        /// Cancels the context menu when the result view has no selected item, so menu actions
        /// always have at least one selection to act on.
        /// </summary>
        private void UI_Resuleviewrightmenu_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            if (UIResultView.SelectedItems.Count <= 0)
            {
                // Setting Handled to true in ContextMenuOpening stops WPF from showing the menu.
                e.Handled = true;
            }
        }
        #endregion

        /// <summary>
        /// Shows or hides both the filter panel and the clear button together with the toggle
        /// state, then recomputes the result view height. IsChecked is a nullable bool, so an
        /// indeterminate (null) state falls into the hide branch.
        /// </summary>
        private void UIImageFilterButton_Click(object sender, RoutedEventArgs e)
        {
            var IsChecked = UIImageFilterButton.IsChecked;

            if (IsChecked == true)
            {
                UIFilterPanel.Visibility = Visibility.Visible;
                UI_FilterClearBtn.Visibility = Visibility.Visible;
                UI_ResultView_ScrollviewHeightChange();
            }
            else
            {
                UIFilterPanel.Visibility = Visibility.Collapsed;
                UI_FilterClearBtn.Visibility = Visibility.Collapsed;
                UI_ResultView_ScrollviewHeightChange();
            }
        }
        #region (UC)UI_ReLoad_ResuleView -> Magic
        #region ResultView's scrollbar height change
        /// <summary>
        /// Picks a fixed height for both the result grid and the list from the visibility of the
        /// search panel and the filter panel. Each visible panel takes space: the search panel
        /// costs 246 pixels (1106 vs 860, 1201 vs 955) and the filter panel costs 95 (955 vs 860,
        /// 1201 vs 1106). Hidden and Collapsed both count as not visible here.
        /// </summary>
        private void UI_ResultView_ScrollviewHeightChange()
        {
            // Both panels visible gives the smallest height, 860.
            if (UI_SearchItemPanel.Visibility == Visibility.Visible && UIFilterPanel.Visibility == Visibility.Visible)
            {
                UI_ResultViewGrid.Height = 860;
                UIResultView.Height = 860;
            }
            else if (UI_SearchItemPanel.Visibility == Visibility.Visible && UIFilterPanel.Visibility != Visibility.Visible)
            {
                UI_ResultViewGrid.Height = 955;
                UIResultView.Height = 955;
            }
            else if (UI_SearchItemPanel.Visibility != Visibility.Visible && UIFilterPanel.Visibility == Visibility.Visible)
            {
                UI_ResultViewGrid.Height = 1106;
                UIResultView.Height = 1106;
            }
            else if (UI_SearchItemPanel.Visibility != Visibility.Visible && UIFilterPanel.Visibility != Visibility.Visible)
            {
                // Neither panel visible gives the full height, 1201. The four branches cover every
                // combination, so a height is always set.
                UI_ResultViewGrid.Height = 1201;
                UIResultView.Height = 1201;
            }
        }
        #endregion

        #region Filter
        /// <summary>
        /// Maps the chosen type index to the label that ImageFilter compares against; index 0 means
        /// no type filter ("-"). An index with no branch, such as -1 when the selection is cleared,
        /// leaves FilterType unchanged. The handler then sends the filter command and reloads the
        /// view.
        /// </summary>
        private void UITypeFilterCombobox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            CloseAutoSuggestionBox();
            
            // FilterWork stays true while the command is sent and the reload is prepared, and is
            // reset just before UI_ReLoad_ResuleView is called.
            FilterWork = true;
            // Puts the last search text back in the search box, so the reload filters the same
            // query rather than any partly typed text.
            UIautoTextBox.Text = lastSearch;
            var TempIndex = (sender as System.Windows.Controls.ComboBox).SelectedIndex;

            if (TempIndex == 1)
            {
                FilterType = "JPG";
            }
            else if(TempIndex == 2)
            {
                FilterType = "PNG";
            }
            else if (TempIndex == 3)
            {
                FilterType = "BMP";
            }
            else if (TempIndex == 4)
            {
                FilterType = "GIF";
            }
            else if (TempIndex == 5)
            {
                FilterType = "TIFF";
            }
            else if (TempIndex == 0)
            {
                FilterType = "-";
            }
            // Builds the command payload in the shared DataCenter.CMD_ActionData buffer.
            // Array.Resize keeps the first 8 bytes already in the buffer and zero-fills any new
            // space. The UTF-8 label is then copied in starting at offset 8. For example, a
            // 30-byte label makes the buffer 38 bytes long.
            byte[] filterData = System.Text.Encoding.UTF8.GetBytes("Smart Image Finder_Filter_Type");
            Array.Resize(ref DataCenter.CMD_ActionData, 8 + filterData.Length);
            Array.Copy(filterData, 0, DataCenter.CMD_ActionData, 8, filterData.Length);
            // The command goes out synchronously with code 9999, so the UI thread waits for
            // C_Client to return before the view reloads.
            byte[] RespondData = C_Client.SendData(9999, DataCenter.CMD_ActionData);
            
            FilterWork = false;
            // Reloads with null and false, the same arguments the other filter handlers and the
            // clear button use.
            UI_ReLoad_ResuleView(null,false);
        }
        /// <summary>
        /// Same flow as the type handler, for size. Indices 1 to 3 map to Small, Medium and Large,
        /// which match the pixel bands in ImageFilter, and 0 clears the filter. Here the suggestion
        /// box is closed after FilterWork is set, not before.
        /// </summary>
        private void UISizeFilterCombobox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            FilterWork = true;
            UIautoTextBox.Text = lastSearch;
            CloseAutoSuggestionBox();
            var TempIndex = (sender as System.Windows.Controls.ComboBox).SelectedIndex;

            if (TempIndex == 1)
            {
                FilterSize = "Small";
            }
            else if (TempIndex == 2)
            {
                FilterSize = "Medium";
            }
            else if (TempIndex == 3)
            {
                FilterSize = "Large";
            }
            else if (TempIndex == 0)
            {
                FilterSize = "-";
            }
            byte[] filterData = System.Text.Encoding.UTF8.GetBytes("Smart Image Finder_Filter_Size");
            Array.Resize(ref DataCenter.CMD_ActionData, 8 + filterData.Length);
            Array.Copy(filterData, 0, DataCenter.CMD_ActionData, 8, filterData.Length);
            byte[] RespondData = C_Client.SendData(9999, DataCenter.CMD_ActionData);

            FilterWork = false;
            UI_ReLoad_ResuleView(null, false);
        }
        /// <summary>
        /// Same flow for the date range. The label strings must match the comparisons in
        /// ImageFilter exactly, or no date filter is applied.
        /// </summary>
        private void UIDateFilterCombobox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            FilterWork = true;
            UIautoTextBox.Text = lastSearch;
            CloseAutoSuggestionBox();
            var TempIndex = (sender as System.Windows.Controls.ComboBox).SelectedIndex;

            if (TempIndex == 1)
            {
                FilterDate = "Past 24 hours";
            }
            else if (TempIndex == 2)
            {
                FilterDate = "Past week";
            }
            else if (TempIndex == 3)
            {
                FilterDate = "Past month";
            }
            else if (TempIndex == 4)
            {
                FilterDate = "Past year";
            }
            else if (TempIndex == 0)
            {
                FilterDate = "-";
            }
            byte[] filterData = System.Text.Encoding.UTF8.GetBytes("Smart Image Finder_Filter_Date");
            Array.Resize(ref DataCenter.CMD_ActionData, 8 + filterData.Length);
            Array.Copy(filterData, 0, DataCenter.CMD_ActionData, 8, filterData.Length);
            byte[] RespondData = C_Client.SendData(9999, DataCenter.CMD_ActionData);

            FilterWork = false;
            UI_ReLoad_ResuleView(null, false);
        }
        /// <summary>
        /// Same flow for color. Index 0 clears the filter and indices 1 to 12 map to the color
        /// names that ImageFilter looks for in each item's MostUseColor. The order of these
        /// branches matches the combo box item order, not the order of the checks in ImageFilter.
        /// </summary>
        private void UIColorFilterCombobox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            FilterWork = true;
            UIautoTextBox.Text = lastSearch;
            CloseAutoSuggestionBox();
            var TempIndex = (sender as System.Windows.Controls.ComboBox).SelectedIndex;

            if (TempIndex == 1)
            {
                FilterColor = "Red";
            }
            else if (TempIndex == 2)
            {
                FilterColor = "Orange";
            }
            else if (TempIndex == 3)
            {
                FilterColor = "Yellow";
            }
            else if (TempIndex == 4)
            {
                FilterColor = "Green";
            }
            else if (TempIndex == 5)
            {
                FilterColor = "Blue";
            }
            else if (TempIndex == 6)
            {
                FilterColor = "Deep Blue";
            }
            else if (TempIndex == 7)
            {
                FilterColor = "Purple";
            }
            else if (TempIndex == 8)
            {
                FilterColor = "Pink";
            }
            else if (TempIndex == 9)
            {
                FilterColor = "White";
            }
            else if (TempIndex == 10)
            {
                FilterColor = "Grey";
            }
            else if (TempIndex == 11)
            {
                FilterColor = "Black";
            }
            else if (TempIndex == 12)
            {
                FilterColor = "Brown";
            }
            else if (TempIndex == 0)
            {
                FilterColor = "-";
            }
            byte[] filterData = System.Text.Encoding.UTF8.GetBytes("Smart Image Finder_Filter_Color");
            Array.Resize(ref DataCenter.CMD_ActionData, 8 + filterData.Length);
            Array.Copy(filterData, 0, DataCenter.CMD_ActionData, 8, filterData.Length);
            byte[] RespondData = C_Client.SendData(9999, DataCenter.CMD_ActionData);

            FilterWork = false;
            UI_ReLoad_ResuleView(null, false);
        }
        #endregion

        #region TagSearchBoxFilter
        /// <summary>
        /// Narrows SearchresultList by the words typed in the search box. On first use, the list is
        /// initialised from a copy of DataBaseItemList. Input with no ';', ',' or space is left
        /// unsplit, and the list is not narrowed. Each kept item must match every token, so
        /// successive tokens act as an AND.
        /// </summary>
        private void TagSearchBoxFilter(string SearchBoxText)
        {
            string[] searchText = null;

            if (SearchresultList == null)
                SearchresultList = DataBaseItemList.ToList();

            if (SearchBoxText != null)
            {
                // Both branches split on the same three separators, so "a;b", "a,b" and "a b" all
                // yield the same tokens.
                if (SearchBoxText.Contains(';') || SearchBoxText.Contains(','))
                {
                    searchText = SearchBoxText.Split(';', ',', ' ');
                }
                else if (SearchBoxText.Contains(' '))
                {
                    searchText = SearchBoxText.Split(';', ',', ' ');
                }
                if (searchText != null)
                {
                    // Tokens are taken from index 1 onward, so the first token does not filter.
                    // For example, "cat dog,red" splits into ["cat","dog","red"], and the list is
                    // narrowed by "dog" and then by "red". Empty tokens from adjacent separators,
                    // such as "a,,b", are skipped.
                    for (int temp = 1; temp < searchText.Count(); temp++)
                    {
                        if (searchText[temp] != "")
                        {
                            // An item is kept when any of its TagData entries, cut at its first
                            // ';', contains the token. String.Contains is case-sensitive, so "Dog"
                            // does not match "dog".
                            var t = SearchresultList.Where(w => w.TagData.Where(s => s.Split(';')[0].Contains(searchText[temp])).Any()).ToList();
                            SearchresultList = t.ToList();
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Rebuilds ShowItemList from the current filter fields. The type filter picks the source
        /// list and each later filter narrows the previous result. Any exception is caught and
        /// logged. The assignment in a failing step does not happen, so ShowItemList keeps whatever
        /// value it had before that step.
        /// </summary>
        private void ImageFilter()
        {
            try
            {
            // A non-empty SearchresultList is the base. When it is empty, the whole
            // DataBaseItemList is used instead, so a search with no hits shows every item, subject
            // to the other filters.
            if (SearchresultList.Count() != 0)
            {
                if (FilterType != "-")
                {
                    if (FilterType == "TIFF")
                    {
                        // The type is uppercased and its first character removed before comparing.
                        // For example, ".tif" becomes "TIF", so TIFF also accepts the TIF
                        // spelling. A type string that is empty makes Remove throw, which the
                        // catch below logs.
                        ShowItemList = SearchresultList.Where(s => s.type.ToUpper().Remove(0, 1) == FilterType || s.type.ToUpper().Remove(0, 1) == "TIF").ToList();
                    }
                    else if (FilterType == "JPG")
                    {
                        // JPG also accepts JPEG, so ".jpeg" and ".JPG" both pass.
                        ShowItemList = SearchresultList.Where(s => s.type.ToUpper().Remove(0, 1) == FilterType || s.type.ToUpper().Remove(0, 1) == "JPEG").ToList();
                    }
                    else
                        ShowItemList = SearchresultList.Where(s => s.type.ToUpper().Remove(0, 1) == FilterType).ToList();
                }
                else
                    ShowItemList = SearchresultList.ToList();
            }
            else//if search is empty
            {
                if (FilterType != "-")
                {
                    if (FilterType == "TIFF")
                    {
                        ShowItemList = DataBaseItemList.Where(s => s.type.ToUpper().Remove(0, 1) == FilterType || s.type.ToUpper().Remove(0, 1) == "TIF").ToList();
                    }
                    else if (FilterType == "JPG")
                    {
                        ShowItemList = DataBaseItemList.Where(s => s.type.ToUpper().Remove(0, 1) == FilterType || s.type.ToUpper().Remove(0, 1) == "JPEG").ToList();
                    }
                    else
                        ShowItemList = DataBaseItemList.Where(s => s.type.ToUpper().Remove(0, 1) == FilterType).ToList();
                }
                else
                    ShowItemList = DataBaseItemList.ToList();

            }

            //大小
            if (FilterSize == "Small")
            {
                // Small means both sides are at most 600. For example, 600x600 is Small, but
                // 601x400 is not.
                ShowItemList = ShowItemList.Where(s => s.PixelWidth <= 600
                && !(s.PixelHeight > 600)).ToList();
            }
            else if (FilterSize == "Medium")
            {
                // Medium means both sides are at most 1024 and at least one side is over 600. For
                // example, 800x500 is Medium, and 1024x1024 is still Medium.
                ShowItemList = ShowItemList.Where(s => s.PixelHeight <= 1024 && s.PixelWidth <= 1024
                 && (s.PixelWidth > 600
                 || s.PixelHeight > 600)).ToList();
            }
            else if (FilterSize == "Large")
            {
                // Large means either side is over 1024. Together with the two bands above, this
                // puts every size in exactly one band.
                ShowItemList = ShowItemList.Where(s => s.PixelWidth > 1024 || s.PixelHeight > 1024).ToList();
            }
            //日期
            var today = DateTime.Today;

            if (FilterDate == "Past 24 hours")
            {
                // The age is measured from today's midnight to the item's Date, and fractional
                // days are truncated. For example, an item from yesterday at 15:00 is 9 hours old
                // and passes. An item from yesterday at exactly 00:00 is 1 day old and fails.
                // Dates later than midnight today give a negative span and always pass.
                ShowItemList = ShowItemList.Where(s => (today.Date - s.Date).Days < 1).ToList();
            }
            else if (FilterDate == "Past week")
            {
                // Days below 8 lets through items up to 7 whole days before today's midnight.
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
            //顏色
            if (FilterColor == "Red")
            {
                // Items with a null MostUseColor are dropped by every color filter. Any other
                // FilterColor value, including "-", leaves the list as it is.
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
        catch (Exception e) { WriteLog($" | [ERROR] ImageFilter Fail\n{e.Message}"); };
        }
        #endregion
        #region UI_FilterClearBtn_Click
        /// <summary>
        /// Resets all four combo boxes to index 0, their no-filter entry, and sets each filter
        /// field to "-". A combo box whose index actually changes raises its SelectionChanged
        /// handler, which sends its own command and reloads the view. The explicit "-" assignments
        /// cover boxes that were already at 0 and so raise no event.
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

            // A final reload shows the unfiltered results after all four fields are cleared.
            UI_ReLoad_ResuleView(null,false);
        }
        #endregion

        #region Popup Button -> Cancel_Btn
        /// <summary>
        /// Only collapses the remove-confirmation popup, so nothing is removed when the user
        /// cancels.
        /// </summary>
        private void UI_Popup_RemoveCancel_Btn_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_RemoveMessageBox.Visibility = Visibility.Collapsed;
        }
        #endregion
    }
}
