/*
 * Implements the result view's right-click menu actions, the similar-image search, the add-tag
 * popup and the file type, size, date and colour filters of the main entry control. The
 * similar-image search scores every item in DataBaseItemList against the first selected item and
 * loads the matches into the result view through SearchresultList. Adding a tag escapes semicolons
 * in the name, updates each selected item, then writes the tag to the database file at dbpath.
 * Each action writes a text label after the first 8 bytes of the shared DataCenter.CMD_ActionData
 * buffer and sends it with C_Client.SendData. Panel visibility decides the result view height.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Threading.Tasks;

using Microsoft.Win32;
using Windows.Foundation;
using Windows.Devices.Enumeration;
using CS_CommonAPI;
using System.Windows;
using QuavaZa.Helper;
using DataAccess;

namespace QuavaZa
{
    /// <summary>
    /// Interaction logic for UC_MainEntry.xaml
    /// </summary>
    public partial class UC_MainEntry : UserControl
    {
        #region Search&Filter

        /// <summary>
        /// Shows every database item that looks like the selected item or shares a tag with it.
        /// SelectedItem (the first selection) is the reference, and any exception is caught and
        /// written to the log.
        /// </summary>
        private void UIFindItemMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UIResultView.SelectedItems != null || UIResultView.SelectedItems.Count != 0)
                {
                    // Resets the text search state, shows the result view and closes the
                    // suggestion box before the new results are built.
                    SearchresultList.Clear();
                    UIautoTextBox.Text = "";
                    lastSearch = "";
                    UINOSearchItemIcon.Visibility = Visibility.Hidden;
                    UIResultView.Visibility = Visibility.Visible;
                    SearchresultList.Clear();
                    CloseAutoSuggestionBox();

                    // Shows the search item panel first, so the height calculation below picks the
                    // smaller result view height for this layout.
                    UI_SearchItemPanel.Visibility = Visibility.Visible;
                    UI_ResultView_ScrollviewHeightChange();
                    
                    ResultItemUserControl temp = UIResultView.SelectedItem as ResultItemUserControl;
                    // Each item's score is 1 if the HammingDistance of the two Hashcode values is
                    // below 10, plus 1 for each of its tags found in the reference item's TagData.
                    // Example: a distance of 12 and two shared tags give a score of 2, so the item
                    // is listed.
                    foreach (ResultItemUserControl item in DataBaseItemList)
                    {
                        int TempLv = 0;
                        if (HammingDistance(temp.Hashcode, item.Hashcode) < 10)
                        {
                            TempLv++;
                        }

                        // Tags are compared as whole strings with Contains, so "cat" and "cats" do
                        // not match here.
                        foreach (string item2 in item.TagData)
                        {
                            if (temp.TagData.Contains(item2))
                            {
                                TempLv++;
                            }
                        }
                        // The reference item is compared with itself too, so it must be left out
                        // of the results here.
                        if (TempLv >= 1 && item != temp)
                        {   
                            SearchresultList.Add(item);
                        }
                        // The reference item is only used to show its image in the search item
                        // panel.
                        if (item == temp)
                        {
                            UISearchItemView.Source = temp.UI_RI_MainImage.Source;
                        }
                    }
                    // With no matches the view's ItemsSource is set to null, so the result view is
                    // empty and not left with the earlier results.
                    if (SearchresultList.Count() != 0)
                    {
                        UI_ReLoad_ResuleView(SearchresultList, false);
                    }
                    else
                    {
                        UIResultView.ItemsSource = null;
                    }

                    // The buffer becomes 8 + label length bytes. Array.Resize keeps the first 8
                    // bytes, and the label is copied in after them. Example: a 20-byte label gives
                    // a 28-byte buffer with the label at offsets 8 to 27.
                    byte[] Cmd = Encoding.UTF8.GetBytes("Smart Image Finder_Smiliar Image Search");

                    Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + Cmd.Length);
                    Array.Copy(Cmd, 0, DataCenter.CMD_ActionData, 8, Cmd.Length);
                    // The buffer is a static field shared by every action in this file, so its
                    // contents are replaced before each send.
                    CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                }
            }
            catch(Exception error)
            {
                // The log text holds the function name, inner exception, source and message, each
                // on its own tab-indented line.
                WriteLog("\n\n\t[ ERROR ]\n\tFunction : UIFindItemMenuItem_Click" +
                         "\n\tInnerException : " + error.InnerException +
                         "\n\tSource : " + error.Source +
                         "\n\tMessage : " + error.Message + "\n");
            }
        }
        #endregion

        #region MenuOption
        /// <summary>
        /// This menu item and the next two only show their confirmation popup. The work happens in
        /// the popup's button handlers.
        /// </summary>
        private void UIDeleteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (UIResultView.SelectedItems != null || UIResultView.SelectedItems.Count != 0)
            {
                UI_Popup_DeleteMessageBox.Visibility = Visibility.Visible;
            }
        }
        private void UIRemoveMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (UIResultView.SelectedItems != null || UIResultView.SelectedItems.Count != 0)
            {
                UI_Popup_RemoveMessageBox.Visibility = Visibility.Visible;
            }
        }
        private void UIAddTagMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (UIResultView.SelectedItems != null || UIResultView.SelectedItems.Count != 0)
            {
                UI_Popup_AddTagMessageBox.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Adds the typed tag to each selected item that lacks it, in memory and in the database.
        /// After all writes it sends the action label, clears the text box and hides the popup. If
        /// an exception occurs, the popup stays open with its text and the error is logged.
        /// </summary>
        private async void UIAddTagYesButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // IsNullOrWhiteSpace also rejects text like "   ", so a blank entry does nothing
                // and the popup stays open.
                if (!String.IsNullOrEmpty(UI_AddTagMenuItemTextBox.Text) && !String.IsNullOrWhiteSpace(UI_AddTagMenuItemTextBox.Text))
                {
                    // A semicolon in the name becomes "/;", because stored tag strings use a plain
                    // ";" as the field separator. Example: typing "a;b" gives the tag name "a/;b".
                    string newtag = UI_AddTagMenuItemTextBox.Text.Replace(";", "/;");

                    // The suggestion list gets the unescaped form, so "a/;b" is stored there as
                    // "a;b".
                    if (!autoSuggestionList.Exists(t => newtag.Contains(t)))
                    {
                        autoSuggestionList.Add(newtag.Replace("/;", ";"));
                    }

                    // SelectedItems is read again after each await. The continuation resumes on
                    // the UI thread, so the loop keeps running there.
                    foreach (ResultItemUserControl temp in UIResultView.SelectedItems)
                    {
                        // An item is only tagged if none of its tags already has this name.
                        // This prevents adding the same tag twice to one item.
                        if (!temp.TagData.Exists(t => System.Text.RegularExpressions.Regex.Split(t, "(?<!/);")[0] == newtag))
                        {
                            //RI에 새로운 태그 추가
                            temp.AddNewTag(newtag);

                            // Single quotes are doubled for a SQL string literal, so "it's" is
                            // passed as "it''s". The path is built from Path plus FileName and
                            // escaped the same way.
                            string Replace_Note = newtag.Replace("'", "''");
                            string Replace_Path = (temp.Path + temp.FileName).Replace("'", "''");

                            // Each database write runs on a thread-pool thread and is awaited
                            // before the next item, so the writes stay in order while the UI
                            // remains responsive.
                            await Task.Run(() => { DataAccess.DataAccess.StorgeTagtable(dbpath, Replace_Path, Replace_Note, 1.0f); });
                        }
                    }

                    // The label is sent once for the whole selection, even when no item received
                    // the tag.
                    byte[] Cmd = Encoding.UTF8.GetBytes("Smart Image Finder_Add New Tag");
                    Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + Cmd.Length);
                    Array.Copy(Cmd, 0, DataCenter.CMD_ActionData, 8, Cmd.Length);
                    C_Client.SendData(9999, DataCenter.CMD_ActionData);

                    UI_AddTagMenuItemTextBox.Text = "";

                    UI_Popup_AddTagMessageBox.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception error) 
            {
                WriteLog("\n\n\t[ ERROR ]\n\tFunction : UIAddTagYesButton_Click" +
                         "\n\tInnerException : " + error.InnerException +
                         "\n\tSource : " + error.Source +
                         "\n\tMessage : " + error.Message + "\n");

            }
        }
        /// <summary>
        /// Cancelling clears the text so the next time the popup opens it starts empty.
        /// </summary>
        private void UIAddTagCancelButton_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_AddTagMessageBox.Visibility = Visibility.Hidden;
            UI_AddTagMenuItemTextBox.Text = "";
        }
        /// <summary>
        /// The Return key does the same as the Yes button, but the database writes run on the UI
        /// thread without Task.Run.
        /// </summary>
        private void UIAddTagMenuItemTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            try 
            {
                if (e.Key == Key.Return && !String.IsNullOrEmpty(UI_AddTagMenuItemTextBox.Text) && !String.IsNullOrWhiteSpace(UI_AddTagMenuItemTextBox.Text))
                {
                    string newtag = UI_AddTagMenuItemTextBox.Text.Replace(";", "/;");

                    if (!autoSuggestionList.Exists(t => newtag.Contains(t)))
                    {
                        autoSuggestionList.Add(newtag.Replace("/;", ";"));
                    }

                    foreach (ResultItemUserControl temp in UIResultView.SelectedItems)
                    {
                        if (!temp.TagData.Exists(t => System.Text.RegularExpressions.Regex.Split(t, "(?<!/);")[0] == newtag))
                        {
                            //RI에 새로운 태그 추가
                            temp.AddNewTag(newtag);

                            string Replace_Note = newtag.Replace("'", "''");
                            string Replace_Path = (temp.Path + temp.FileName).Replace("'", "''");

                            DataAccess.DataAccess.StorgeTagtable(dbpath, Replace_Path, Replace_Note, 1.0f);
                        }
                    }

                    byte[] Cmd = Encoding.UTF8.GetBytes("Smart Image Finder_Add New Tag");
                    Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + Cmd.Length);
                    Array.Copy(Cmd, 0, DataCenter.CMD_ActionData, 8, Cmd.Length);
                    C_Client.SendData(9999, DataCenter.CMD_ActionData);

                    UI_AddTagMenuItemTextBox.Text = "";
                    UI_Popup_AddTagMessageBox.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception error)
            {
                // This handler logs only a short label and the exception message, unlike the Yes
                // button handler.
                WriteLog(" | [ERROR] Add New Tag by key Fail" + "\n" + error.Message);
            }
        }

        #endregion

        #region ContextMenu (mouse right button menu) update

        /// <summary>
        /// Sets the context menu width and each item's width from
        /// DataCenter.PlatformInfo.DisplayLCID. LCIDs without a case, and those whose case only
        /// breaks, keep the widths already set.
        /// </summary>
        private void UI_Resuleviewrightmenu_Opened(object sender, RoutedEventArgs e)
        {
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1028: //zh-TW
                    // Dispatcher.Invoke runs the delegate synchronously on the result view's UI
                    // thread. The menu is resized first and then each of its items.
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        UI_Resuleviewrightmenu.Width = 300d;
                    });
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        // The foreach casts each entry in Items to MenuItem, so every entry in
                        // this menu must be a MenuItem.
                        foreach (MenuItem item in UI_Resuleviewrightmenu.Items)
                        {
                            item.Width = 300d;
                        }
                    });
                    break;
                case 1031: //de-DE
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        UI_Resuleviewrightmenu.Width = 320d;
                    });
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        foreach (MenuItem item in UI_Resuleviewrightmenu.Items)
                        {
                            item.Width = 320d;
                        }
                    });
                    break;
                case 1032: //el-GR
                    break;
                case 1033: //en-US
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        UI_Resuleviewrightmenu.Width = 320d;
                    });
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        foreach (MenuItem item in UI_Resuleviewrightmenu.Items)
                        {
                            item.Width = 320d;
                        }
                    });
                    break;
                case 1034: //es-ES_tradnl
                    break;
                case 1035: //fi-FI
                    break;
                case 1036: //fr-FR
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        UI_Resuleviewrightmenu.Width = 460d;
                    });
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        foreach (MenuItem item in UI_Resuleviewrightmenu.Items)
                        {
                            item.Width = 460d;
                        }
                    });
                    break;
                case 1037: //he-IL
                    break;
                case 1038: //hu-HU
                    break;
                case 1039: //is-IS
                    break;
                case 1040: //it-IT
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        UI_Resuleviewrightmenu.Width = 350d;
                    });
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        foreach (MenuItem item in UI_Resuleviewrightmenu.Items)
                        {
                            item.Width = 350d;
                        }
                    });
                    break;
                case 1041: //ja-JP
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        UI_Resuleviewrightmenu.Width = 350d;
                    });
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        foreach (MenuItem item in UI_Resuleviewrightmenu.Items)
                        {
                            item.Width = 350d;
                        }
                    });
                    break;
                case 1042: //ko-KR
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        UI_Resuleviewrightmenu.Width = 300d;
                    });
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        foreach (MenuItem item in UI_Resuleviewrightmenu.Items)
                        {
                            item.Width = 300d;
                        }
                    });
                    break;
                case 1043: //nl-NL
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        UI_Resuleviewrightmenu.Width = 320d;
                    });
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        foreach (MenuItem item in UI_Resuleviewrightmenu.Items)
                        {
                            item.Width = 320d;
                        }
                    });
                    break;
                case 1044: //no-NO
                    break;
                case 1045: //pl-PL
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        UI_Resuleviewrightmenu.Width = 400d;
                    });
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        foreach (MenuItem item in UI_Resuleviewrightmenu.Items)
                        {
                            item.Width = 400d;
                        }
                    });
                    break;
                case 1049: //ru-RU
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        UI_Resuleviewrightmenu.Width = 400d;
                    });
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        foreach (MenuItem item in UI_Resuleviewrightmenu.Items)
                        {
                            item.Width = 400d;
                        }
                    });
                    break;
                case 1055: //tr-TR
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        UI_Resuleviewrightmenu.Width = 300d;
                    });
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        foreach (MenuItem item in UI_Resuleviewrightmenu.Items)
                        {
                            item.Width = 300d;
                        }
                    });
                    break;
                case 2052: //zh-CN
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        UI_Resuleviewrightmenu.Width = 320d;
                    });
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        foreach (MenuItem item in UI_Resuleviewrightmenu.Items)
                        {
                            item.Width = 320d;
                        }
                    });
                    break;
                case 2070: //pt-PT
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        UI_Resuleviewrightmenu.Width = 350d;
                    });
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        foreach (MenuItem item in UI_Resuleviewrightmenu.Items)
                        {
                            item.Width = 350d;
                        }
                    });
                    break;
                case 3082: //es-ES
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        UI_Resuleviewrightmenu.Width = 490d;
                    });
                    UIResultView.Dispatcher.Invoke((Action)delegate
                    {
                        foreach (MenuItem item in UI_Resuleviewrightmenu.Items)
                        {
                            item.Width = 490d;
                        }
                    });
                    break;
            }
        }
        /// <summary>
        /// Marking the event as handled stops WPF from opening the context menu, so the menu opens
        /// only when at least one result is selected.
        /// </summary>
        private void UI_Resuleviewrightmenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (UIResultView.SelectedItems.Count <= 0)
                e.Handled = true;
        }
        #endregion

        #region Search Result Control
        /// <summary>
        /// The toggle's checked state shows or hides the filter panel and its clear button
        /// together. The result view height is then recalculated for the new layout.
        /// </summary>
        private void UIImageFilterButton_Click(object sender, RoutedEventArgs e)
        {
            if (UIImageFilterButton.IsChecked == true)
            {
                UIFilterPanel.Visibility = Visibility.Visible;
                UI_FilterClearBtn.Visibility = Visibility.Visible;
                UI_ResultView_ScrollviewHeightChange();
            }
            else
            {
                UIFilterPanel.Visibility = Visibility.Hidden;
                UI_FilterClearBtn.Visibility = Visibility.Hidden;
                UI_ResultView_ScrollviewHeightChange();
            }
        }
        /// <summary>
        /// Picks one of four fixed heights from which panels are visible, and sets the grid and the
        /// list to the same value. With both panels hidden the height is 1201. The search item
        /// panel takes 246 off (955), the filter panel takes 95 off (1106), and both together take
        /// 341 off (860).
        /// </summary>
        private void UI_ResultView_ScrollviewHeightChange()
        {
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
                UI_ResultViewGrid.Height = 1201;
                UIResultView.Height = 1201;
            }
        }

        #endregion

        #region Search&Filtering Result
        /// <summary>
        /// Stores the chosen file type, sends the filter label and reloads the result view.
        /// FilterWork is true only while the search text is restored and the label is sent.
        /// </summary>
        private void UITypeFilterCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CloseAutoSuggestionBox();

            FilterWork = true;

            // The search box text is put back to the last search, so the reload works from the
            // same search text.
            UIautoTextBox.Text = lastSearch;

            // SelectedIndex 0 maps to "-" and 1 to 5 map to type names. Any other index, such as
            // -1 when nothing is selected, leaves FilterType unchanged.
            int a = (sender as ComboBox).SelectedIndex;
            if (a == 1) { FilterType = "JPG"; }
            else if (a == 2) { FilterType = "PNG"; }
            else if (a == 3) { FilterType = "BMP"; }
            else if (a == 4) { FilterType = "GIF"; }
            else if (a == 5) { FilterType = "TIFF"; }
            else if (a == 0) { FilterType = "-"; }

            byte[] Cmd = Encoding.UTF8.GetBytes("Smart Image Finder_Filter_Type");
            Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + Cmd.Length);
            Array.Copy(Cmd, 0, DataCenter.CMD_ActionData, 8, Cmd.Length);
            CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);

            // The flag is cleared before the reload, so the reload runs with FilterWork false.
            FilterWork = false;
            UI_ReLoad_ResuleView(null, false);
        }
        /// <summary>
        /// Follows the same steps as the type filter for FilterSize, with indexes 1 to 3. Here the
        /// suggestion box is closed after FilterWork is set.
        /// </summary>
        private void UISizeFilterCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FilterWork = true;

            UIautoTextBox.Text = lastSearch;

            CloseAutoSuggestionBox();

            int a = (sender as ComboBox).SelectedIndex;
            // Index 0 gives "-", and an index outside 0 to 3 leaves the previous size value.
            if (a == 1) { FilterSize = "Small"; }
            else if (a == 2) { FilterSize = "Medium"; }
            else if (a == 3) { FilterSize = "Large"; }
            else if (a == 0) { FilterSize = "-"; }

            byte[] Cmd = Encoding.UTF8.GetBytes("Smart Image Finder_Filter_Size");
            Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + Cmd.Length);
            Array.Copy(Cmd, 0, DataCenter.CMD_ActionData, 8, Cmd.Length);
            CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);

            FilterWork = false;
            UI_ReLoad_ResuleView(null, false);
        }
        /// <summary>
        /// Follows the same steps for FilterDate. Indexes 1 to 4 pick a time range, and 0 gives
        /// "-".
        /// </summary>
        private void UIDateFilterCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FilterWork = true;

            UIautoTextBox.Text = lastSearch;

            CloseAutoSuggestionBox();

            int a = (sender as ComboBox).SelectedIndex;
            if (a == 1) { FilterDate = "Past 24 hours"; }
            else if (a == 2) { FilterDate = "Past week"; }
            else if (a == 3) { FilterDate = "Past month"; }
            else if (a == 4) { FilterDate = "Past year"; }
            else if (a == 0) { FilterDate = "-"; }

            byte[] Cmd = Encoding.UTF8.GetBytes("Smart Image Finder_Filter_Date");
            Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + Cmd.Length);
            Array.Copy(Cmd, 0, DataCenter.CMD_ActionData, 8, Cmd.Length);
            CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);

            FilterWork = false;
            UI_ReLoad_ResuleView(null, false);
        }
        /// <summary>
        /// Follows the same steps for FilterColor. Indexes 1 to 12 pick a colour name, and 0 gives
        /// "-".
        /// </summary>
        private void UIColorFilterCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FilterWork = true;

            UIautoTextBox.Text = lastSearch;

            CloseAutoSuggestionBox();

            int a = (sender as ComboBox).SelectedIndex;
            // An index above 12 or below 0 keeps the last colour value.
            if (a == 1) { FilterColor = "Red"; }
            else if (a == 2) { FilterColor = "Orange"; }
            else if (a == 3) { FilterColor = "Yellow"; }
            else if (a == 4) { FilterColor = "Green"; }
            else if (a == 5) { FilterColor = "Blue"; }
            else if (a == 6) { FilterColor = "Deep Blue"; }
            else if (a == 7) { FilterColor = "Purple"; }
            else if (a == 8) { FilterColor = "Pink"; }
            else if (a == 9) { FilterColor = "White"; }
            else if (a == 10) { FilterColor = "Grey"; }
            else if (a == 11) { FilterColor = "Black"; }
            else if (a == 12) { FilterColor = "Brown"; }
            else if (a == 0) { FilterColor = "-"; }

            byte[] Cmd = Encoding.UTF8.GetBytes("Smart Image Finder_Filter_Color");
            Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + Cmd.Length);
            Array.Copy(Cmd, 0, DataCenter.CMD_ActionData, 8, Cmd.Length);
            CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);

            FilterWork = false;
            UI_ReLoad_ResuleView(null, false);
        }
        /// <summary>
        /// Narrows SearchresultList by the tokens in the search text. When the list is null it
        /// starts from a copy of DataBaseItemList, so the database list itself is never reduced.
        /// </summary>
        private void TagSearchBoxFilter(string SearchBoxText)
        {
            string[] searchText = null;

            if (SearchresultList == null) 
            {
                SearchresultList = DataBaseItemList.ToList();
            }

            if (SearchBoxText != null)
            {
                // Text with no ';', ',' or space leaves searchText null, and the list is not
                // filtered.
                if (SearchBoxText.Contains(';') || SearchBoxText.Contains(',') || SearchBoxText.Contains(' '))
                {
                    searchText = SearchBoxText.Split(';', ',', ' ');
                }
                if (searchText != null)
                {
                    // Tokens from index 1 onward each narrow the list in turn, so an item must
                    // match all of them. Example: "x cat,dog" keeps only items with a tag
                    // containing "cat" and a tag containing "dog".
                    for (int temp = 1; temp < searchText.Count(); ++temp)
                    {
                        // Two separators in a row produce an empty token, which is skipped.
                        // Otherwise every tag would match an empty string.
                        if (searchText[temp] != "")
                        {
                            // ToList runs the query at once, so the lambda uses the current value
                            // of temp. Only the part of each tag before its first ';' is searched,
                            // and matching is case-sensitive.
                            SearchresultList = SearchresultList.Where(w => w.TagData.Where(s => s.Split(';')[0].Contains(searchText[temp])).Any()).ToList();
                        }
                    }
                }
            }
        }
        #endregion
    }
}
