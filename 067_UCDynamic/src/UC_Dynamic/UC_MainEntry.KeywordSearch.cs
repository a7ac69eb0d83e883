/*
 * Runs tag searches over DataBaseItemList from the search box, either when a row is picked in the
 * suggestion list or when Return is pressed in the text box. Both handlers split the query on
 * semicolons, commas and spaces and match each term as a substring of any string in an item's
 * TagData. The hits go into the shared SearchresultList, which is then handed to
 * UI_ReLoad_ResuleView, or the result view is hidden and the no-result icon shown. Picking a row
 * merges the hits of each term, while Return keeps only items that match every term. Most paths
 * end by passing the final text to PastSearchRecord and lastSearch, but picking a history row
 * returns before that.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Linq;
using UC_Dynamic.Helper;
namespace UC_Dynamic
{
    public partial class UC_MainEntry
    {
        /// <summary>
        /// Handles a pick in UIautoList_New. With an empty text box, the list's rows 0 to 2 stand
        /// for the three saved searches; otherwise the picked row's text becomes the query. Each
        /// history branch runs its own search, closes the suggestion box and returns early, so it
        /// skips the PastSearchRecord call at the end.
        /// </summary>
        private void autoList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clears the previous results and hides the item panel before any branch runs, so a
            // pick that finds nothing leaves no earlier hits on screen.
            UI_SearchItemPanel.Visibility = Visibility.Hidden;
            SearchresultList.Clear();
            UI_ResultView_ScrollviewHeightChange();

            // The settings are read in reverse order: Search_1 backs row 0, Search_2 row 1 and
            // Search_3 row 2.
            string searchHistory_first = Properties.Settings.Default.Search_3;
            string searchHistory_second = Properties.Settings.Default.Search_2;
            string searchHistory_third = Properties.Settings.Default.Search_1;

            try
            {
                // An empty box means the list is showing history rows, so the selected index is
                // mapped to a stored search instead of using the row's text.
                if (UIautoTextBox.Text == "" || UIautoTextBox.Text == null)
                {
                    // SelectedIndex is -1 when the selection has been cleared; that case only
                    // closes the suggestion box.
                    if (UIautoList_New.SelectedIndex > -1)
                    {
                        // select from searchHistory
                        if (UIautoList_New.SelectedIndex == 0 && searchHistory_third != "")
                        {
                            // Row 0 loads Search_1. This inner try logs failures with their own
                            // message so that one history row's error is kept apart from the outer
                            // handler's log.
                            try
                            {
                                // Setting the box text both shows the chosen search to the user
                                // and makes it the query read by the steps below.
                                UIautoTextBox.Text = searchHistory_third;

                                if (SearchresultList != null || SearchresultList.Count() != 0)
                                    SearchresultList.Clear();

                                // With the blank settings ruled out above, this branch is entered
                                // only if setting Text leaves it empty; it then reloads the view
                                // with a null list and the flag set to true.
                                if (UIautoTextBox.Text == "" || UIautoTextBox.Text == null)
                                {
                                    UIResultView.Visibility = Visibility.Visible;
                                    UI_ReLoad_ResuleView(null, true);
                                }
                                else if (UIautoTextBox.Text != null)
                                {
                                    string[] searchboxText = null;
                                    // Any semicolon, comma or space turns the query into a
                                    // multi-term search; otherwise the whole text is matched as
                                    // one substring.
                                    if (UIautoTextBox.Text.Contains(';') || UIautoTextBox.Text.Contains(',') || UIautoTextBox.Text.Contains(' '))
                                    {
                                        // Adjacent separators give empty entries: "red, blue"
                                        // splits into "red", "" and "blue", and the loop below
                                        // skips the empty one.
                                        searchboxText = UIautoTextBox.Text.Split(';', ',', ' ');
                                    }
                                    if (searchboxText != null)
                                    {
                                        // Terms are combined as a union. Each term adds every item
                                        // with a matching tag, so "red blue" returns items tagged
                                        // with either word.
                                        for (int temp = 0; temp < searchboxText.Count(); temp++)
                                        {
                                            if (searchboxText[temp] != "")
                                            {
                                                // string.Contains is an ordinal, case-sensitive
                                                // substring test, so the term "red" also matches a
                                                // tag "bored" but not "Red".
                                                var temp_list = DataBaseItemList.Where(w => w.TagData.Where(s => s.Contains(searchboxText[temp])).Any()).ToList();
                                                foreach (ResultItemUserControl tempitem in temp_list)
                                                {
                                                    // The Exists check on reference equality keeps an
                                                    // item that matches several terms from being listed
                                                    // twice.
                                                    if (SearchresultList.Exists(t => t == tempitem) == false)
                                                    {
                                                        SearchresultList.Add(tempitem);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The single-term path replaces SearchresultList with a
                                        // new list instead of filling the one cleared above.
                                        SearchresultList = DataBaseItemList.Where(w => w.TagData.Where(t => t.Contains(UIautoTextBox.Text)).Any()).ToList();
                                    }

                                    // The no-result message lists every non-empty term in quotes,
                                    // joined by commas; the query "red, blue" shows 'red','blue'.
                                    if (SearchresultList.Count() == 0 || SearchresultList == null)
                                    {
                                        if (searchboxText != null)
                                        {
                                            UI_NoSearchItemText.Text = "";
                                            foreach (string temp in searchboxText)
                                            {
                                                // The split removes the separators, so in practice
                                                // this test only skips the empty entries.
                                                if (temp != "" && temp != ";" && temp != ",")
                                                {
                                                    if (UI_NoSearchItemText.Text != "")
                                                        UI_NoSearchItemText.Text += ",";
                                                    UI_NoSearchItemText.Text += "'" + temp + "'";
                                                }
                                            }
                                        }
                                        else
                                        {
                                            UI_NoSearchItemText.Text = "'" + UIautoTextBox.Text + "'";
                                        }

                                        // With nothing found, ItemsSource is set to null so the
                                        // hidden view does not keep the previous items.
                                        UINOSearchItemIcon.Visibility = Visibility.Visible;
                                        UIResultView.ItemsSource = null;
                                        UIResultView.Visibility = Visibility.Hidden;
                                    }
                                    else
                                    {
                                        // Only a non-empty list reaches UI_ReLoad_ResuleView,
                                        // always with the flag set to false.
                                        UINOSearchItemIcon.Visibility = Visibility.Hidden;
                                        UIResultView.Visibility = Visibility.Visible;
                                        UI_ReLoad_ResuleView(SearchresultList, false);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // The message is written to the log and not shown; the box is
                                // still closed below.
                                WriteLog(" | [ERROR] Auto List Selected History 1 Fail" + "\n" + ex.Message);
                            }

                            // History picks close the suggestion box and return here, so
                            // lastSearch and the saved history stay as they were for these picks.
                            CloseAutoSuggestionBox();
                            return;
                        }
                        else if (UIautoList_New.SelectedIndex == 1 && searchHistory_second != "")
                        {
                            // Row 1 loads Search_2 and repeats the row 0 steps, with its own log
                            // label.
                            try
                            {
                                UIautoTextBox.Text = searchHistory_second;

                                if (SearchresultList != null || SearchresultList.Count() != 0)
                                    SearchresultList.Clear();

                                if (UIautoTextBox.Text == "" || UIautoTextBox.Text == null)
                                {
                                    UIResultView.Visibility = Visibility.Visible;
                                    UI_ReLoad_ResuleView(null, true);
                                }
                                else if (UIautoTextBox.Text != null)
                                {
                                    string[] searchboxText = null;
                                    if (UIautoTextBox.Text.Contains(';') || UIautoTextBox.Text.Contains(',') || UIautoTextBox.Text.Contains(' '))
                                    {
                                        searchboxText = UIautoTextBox.Text.Split(';', ',', ' ');
                                    }
                                    if (searchboxText != null)
                                    {
                                        for (int temp = 0; temp < searchboxText.Count(); temp++)
                                        {
                                            if (searchboxText[temp] != "")
                                            {
                                                var temp_list = DataBaseItemList.Where(w => w.TagData.Where(s => s.Contains(searchboxText[temp])).Any()).ToList();
                                                foreach (ResultItemUserControl tempitem in temp_list)
                                                {
                                                    if (SearchresultList.Exists(t => t == tempitem) == false)
                                                    {
                                                        SearchresultList.Add(tempitem);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        SearchresultList = DataBaseItemList.Where(w => w.TagData.Where(t => t.Contains(UIautoTextBox.Text)).Any()).ToList();
                                    }

                                    if (SearchresultList.Count() == 0 || SearchresultList == null)
                                    {
                                        if (searchboxText != null)
                                        {
                                            UI_NoSearchItemText.Text = "";
                                            foreach (string temp in searchboxText)
                                            {
                                                if (temp != "" && temp != ";" && temp != ",")
                                                {
                                                    if (UI_NoSearchItemText.Text != "")
                                                        UI_NoSearchItemText.Text += ",";
                                                    UI_NoSearchItemText.Text += "'" + temp + "'";
                                                }
                                            }
                                        }
                                        else
                                        {
                                            UI_NoSearchItemText.Text = "'" + UIautoTextBox.Text + "'";
                                        }

                                        UINOSearchItemIcon.Visibility = Visibility.Visible;
                                        UIResultView.ItemsSource = null;
                                        UIResultView.Visibility = Visibility.Hidden;
                                    }
                                    else
                                    {
                                        UINOSearchItemIcon.Visibility = Visibility.Hidden;
                                        UIResultView.Visibility = Visibility.Visible;
                                        UI_ReLoad_ResuleView(SearchresultList, false);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                WriteLog(" | [ERROR] Auto List Selected History 2 Fail" + "\n" + ex.Message);
                            }

                            CloseAutoSuggestionBox();
                            return;
                        }
                        else if (UIautoList_New.SelectedIndex == 2 && searchHistory_first != "")
                        {
                            // Row 2 loads Search_3 and repeats the row 0 steps, with its own log
                            // label.
                            try
                            {
                                UIautoTextBox.Text = searchHistory_first;

                                if (SearchresultList != null || SearchresultList.Count() != 0)
                                    SearchresultList.Clear();

                                if (UIautoTextBox.Text == "" || UIautoTextBox.Text == null)
                                {
                                    UIResultView.Visibility = Visibility.Visible;
                                    UI_ReLoad_ResuleView(null, true);
                                }
                                else if (UIautoTextBox.Text != null)
                                {
                                    string[] searchboxText = null;
                                    if (UIautoTextBox.Text.Contains(';') || UIautoTextBox.Text.Contains(',') || UIautoTextBox.Text.Contains(' '))
                                    {
                                        searchboxText = UIautoTextBox.Text.Split(';', ',', ' ');
                                    }
                                    if (searchboxText != null)
                                    {
                                        for (int temp = 0; temp < searchboxText.Count(); temp++)
                                        {
                                            if (searchboxText[temp] != "")
                                            {
                                                var temp_list = DataBaseItemList.Where(w => w.TagData.Where(s => s.Contains(searchboxText[temp])).Any()).ToList();
                                                foreach (ResultItemUserControl tempitem in temp_list)
                                                {
                                                    if (SearchresultList.Exists(t => t == tempitem) == false)
                                                    {
                                                        SearchresultList.Add(tempitem);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        SearchresultList = DataBaseItemList.Where(w => w.TagData.Where(t => t.Contains(UIautoTextBox.Text)).Any()).ToList();
                                    }

                                    if (SearchresultList.Count() == 0 || SearchresultList == null)
                                    {
                                        if (searchboxText != null)
                                        {
                                            UI_NoSearchItemText.Text = "";
                                            foreach (string temp in searchboxText)
                                            {
                                                if (temp != "" && temp != ";" && temp != ",")
                                                {
                                                    if (UI_NoSearchItemText.Text != "")
                                                        UI_NoSearchItemText.Text += ",";
                                                    UI_NoSearchItemText.Text += "'" + temp + "'";
                                                }
                                            }
                                        }
                                        else
                                        {
                                            UI_NoSearchItemText.Text = "'" + UIautoTextBox.Text + "'";
                                        }

                                        UINOSearchItemIcon.Visibility = Visibility.Visible;
                                        UIResultView.ItemsSource = null;
                                        UIResultView.Visibility = Visibility.Hidden;
                                    }
                                    else
                                    {
                                        UINOSearchItemIcon.Visibility = Visibility.Hidden;
                                        UIResultView.Visibility = Visibility.Visible;
                                        UI_ReLoad_ResuleView(SearchresultList, false);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                WriteLog(" | [ERROR] Auto List Selected History 3 Fail" + "\n" + ex.Message);
                            }

                            CloseAutoSuggestionBox();
                            return;
                        }
                    } // else nothing selected, close autosuggestbox
                    else
                    {
                        // With no selection, the handler only closes the box and returns; the
                        // results cleared at the top stay cleared.
                        CloseAutoSuggestionBox();
                        return;
                    }
                } else {
                    // A non-empty box means the list holds suggestion strings, and a null
                    // SelectedItem happens when the selection is cleared. Returning here leaves
                    // the results empty and the box open.
                    if (UIautoList_New.SelectedItem == null)
                        return;
                    // The chosen suggestion's text replaces what was typed and becomes the query.
                    UIautoTextBox.Text = UIautoList_New.SelectedItem.ToString();

                    string[] searchText = null;

                    if (SearchresultList != null || SearchresultList.Count() != 0)
                        SearchresultList.Clear();

                    // The split and union match are the same as in the history branches, so here
                    // too a multi-term pick shows items that match any term.
                    if (UIautoTextBox.Text.Contains(';') || UIautoTextBox.Text.Contains(',') || UIautoTextBox.Text.Contains(' '))
                    {
                        searchText = UIautoTextBox.Text.Split(';', ',', ' ');
                    }

                    if (searchText != null)
                    {
                        for (int temp = 0; temp < searchText.Count(); temp++)
                        {
                            if (searchText[temp] != "")
                            {
                                var temp_list = DataBaseItemList.Where(w => w.TagData.Where(s => s.Contains(searchText[temp])).Any()).ToList();
                                foreach (ResultItemUserControl tempitem in temp_list)
                                {
                                    if (SearchresultList.Exists(t => t == tempitem) == false)
                                    {
                                        SearchresultList.Add(tempitem);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        SearchresultList = DataBaseItemList.Where(w => w.TagData.Where(t => t.Contains(UIautoTextBox.Text)).Any()).ToList();
                    }

                    // Unlike the history branches, this path does not rewrite UI_NoSearchItemText,
                    // so the no-result icon appears next to whatever message the last search left
                    // in it.
                    if (SearchresultList.Count() == 0 || SearchresultList == null)
                    {
                        UINOSearchItemIcon.Visibility = Visibility.Visible;
                        UIResultView.ItemsSource = null;
                        UIResultView.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        UINOSearchItemIcon.Visibility = Visibility.Hidden;
                        UIResultView.Visibility = Visibility.Visible;
                        UI_ReLoad_ResuleView(SearchresultList, false);
                    }
                }
                // Reached after a suggestion search, and also when an index above -1 has no usable
                // history row, for example row 1 while Search_2 is blank.
                CloseAutoSuggestionBox();
            }
            catch (Exception ex)
            {
                // The log entry names the handler and includes the inner exception, source and
                // message. Execution then goes on to record the text below.
                WriteLog("\n\n\t[ ERROR ]" +
                    "\n\tFunction : autoList_SelectionChanged" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
            // Placed after the catch, so the current box text is still recorded when the search
            // above throws.
            PastSearchRecord(UIautoTextBox.Text);
            // lastSearch is set after PastSearchRecord, so it always holds the same text that was
            // just recorded.
            lastSearch = UIautoTextBox.Text;
        }

        /// <summary>
        /// Searches when Return is pressed in the text box and ignores every other key. Unlike a
        /// pick from the list, it keeps only items that match all terms.
        /// </summary>
        private void UIautoTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    // The same reset as in the list handler, so an empty or failed search starts
                    // from a cleared result list.
                    UI_SearchItemPanel.Visibility = Visibility.Hidden;
                    SearchresultList.Clear();
                    UI_ResultView_ScrollviewHeightChange();

                    string[] searchText = null;

                    if (SearchresultList != null || SearchresultList.Count() != 0)
                        SearchresultList.Clear();

                    // An empty box reloads the view with a null list and the flag set to false,
                    // where the history branches pass true.
                    if (UIautoTextBox.Text == "" || UIautoTextBox.Text == null)
                    {
                        UINOSearchItemIcon.Visibility = Visibility.Hidden;
                        UIResultView.Visibility = Visibility.Visible;
                        SearchresultList.Clear();
                        // With the flag false and a null list, whatever UI_ReLoad_ResuleView shows
                        // for an empty query comes from that method, not from this handler.
                        UI_ReLoad_ResuleView(null, false);
                    }
                    else if (UIautoTextBox.Text != null)
                    {
                        // The same separators as in the list handler decide between a multi-term
                        // and a single-term search.
                        if (UIautoTextBox.Text.Contains(';') || UIautoTextBox.Text.Contains(',') || UIautoTextBox.Text.Contains(' '))
                        {
                            searchText = UIautoTextBox.Text.Split(';', ',', ' ');
                        }
                        if (searchText != null)
                        {
                            // The first term seeds the list even when it is empty. A query that
                            // starts with a separator, such as ",red", makes it "", which every
                            // tag contains, so every item with at least one tag is kept.
                            SearchresultList = DataBaseItemList.Where(w => w.TagData.Where(t => t.Contains(searchText[0])).Any()).ToList();
                            // Each later non-empty term filters the current list, so terms combine
                            // as an intersection: "red blue" keeps only items that have a tag
                            // containing "red" and a tag containing "blue".
                            for (int temp = 1; temp < searchText.Count(); temp++)
                            {
                                if (searchText[temp] != "")
                                {
                                    // A term that matches nothing empties the list, and every
                                    // later term then filters an empty list.
                                    var temp_list = SearchresultList.Where(w => w.TagData.Where(s => s.Contains(searchText[temp])).Any()).ToList();
                                    SearchresultList = temp_list.ToList();
                                }
                            }
                        }
                        else
                        {
                            // Without separators the whole text is one substring match against
                            // every item's tags.
                            SearchresultList = DataBaseItemList.Where(w => w.TagData.Where(t => t.Contains(UIautoTextBox.Text)).Any()).ToList();
                        }

                        // The no-result message is built exactly as in the list handler: quoted
                        // non-empty terms joined by commas, or the whole text in quotes.
                        if (SearchresultList == null || SearchresultList.Count() == 0)
                        {
                            if (searchText != null)
                            {
                                UI_NoSearchItemText.Text = "";
                                foreach (string temp in searchText)
                                {
                                    if (temp != "" && temp != ";" && temp != ",")
                                    {
                                        if (UI_NoSearchItemText.Text != "")
                                            UI_NoSearchItemText.Text += ",";
                                        UI_NoSearchItemText.Text += "'" + temp + "'";
                                    }
                                }
                            }
                            else
                            {
                                UI_NoSearchItemText.Text = "'" + UIautoTextBox.Text + "'";
                            }

                            UINOSearchItemIcon.Visibility = Visibility.Visible;
                            UIResultView.ItemsSource = null;
                            UIResultView.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            UINOSearchItemIcon.Visibility = Visibility.Hidden;
                            UIResultView.Visibility = Visibility.Visible;
                            UI_ReLoad_ResuleView(SearchresultList, false);
                        }
                    }
                    // These calls sit inside the Return branch, so the text is recorded for an
                    // empty query as well. They are skipped when the search throws, because they
                    // share the try block.
                    PastSearchRecord(UIautoTextBox.Text);
                    lastSearch = UIautoTextBox.Text;
                }
            }
            catch (Exception ex)
            {
                // The same log format as the list handler, naming this method; no search text is
                // recorded after a failure.
                WriteLog("\n\n\t[ ERROR ]" +
                    "\n\tFunction : UIautoTextBox_KeyDown" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
        }
    }
}
