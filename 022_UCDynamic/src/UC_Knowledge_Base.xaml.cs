/*
 * Searches a remote knowledge base and shows the matching FAQ entries ten per page in a fixed set
 * of ten item rows. Loading the control applies theme and language, puts the placeholder text in
 * the keyword box and runs Query, which does the server call on a BackgroundWorker and fills the
 * rows when it completes. The result list is kept in fAQs, and the previous and next buttons page
 * through it using the page number held in tb_page_count. The keyword box uses its Tag as
 * placeholder text, so every handler treats text equal to the Tag as an empty keyword.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Localization = NB_Support.Localization;
using FAQ = UC_Dynamic.cs_Struct._stKnowledgeBase;


/* ========================================================
* ver： 1.0.2209.2901
* 
* 安裝套件：Install-Package Newtonsoft.Json
* ========================================================*/


namespace UC_Dynamic
{
    /// <summary>
    /// UC_Knowledge_Base.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Knowledge_Base : UserControl
    {
        /// <summary>
        /// Full result list from the last query; the paging handlers read it by index, so it must
        /// stay as set by the last completed query while paging.
        /// </summary>
        List<FAQ> fAQs;
        /// <summary>
        /// Grey brush shared by every place that shows the placeholder text, created in
        /// UserControl_Loaded before any focus handler can use it.
        /// </summary>
        SolidColorBrush bs_grey;

        public UC_Knowledge_Base() {
            InitializeComponent();
        }

        #region UserControl 基本設定

        /// <summary>
        /// A DisplayLCID above zero selects that language, otherwise the current UI language is
        /// used; the first query runs only after the placeholder is set, so it searches with an
        /// empty keyword.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            Cfunction.ChangeUI_Color(DataCenter.IsDark, this);
            if (DataCenter.PlatformInfo.DisplayLCID > 0)
                Localization.ChangeToSelectedLanguage(this, DataCenter.PlatformInfo.DisplayLCID);
            else
                Localization.ChangeToCurrentUILanguage(this);

            bs_grey = new SolidColorBrush(Color.FromArgb(255, 85, 94, 107));
            txt_Input_keyword.Text = txt_Input_keyword.Tag.ToString();
            txt_Input_keyword.Foreground = bs_grey;
            btn_delete_keyword.Visibility = Visibility.Hidden;

            txt_title.Text = DataCenter.DisplayName[0];
            Query();
        }



        /// <summary>動態按鈕Mouse Left Button Down</summary>
        private void Grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
        }

        #endregion

        #region 每次啟動 Dynamic UI時要做的初始化動作，與查詢結果

        /// <summary>
        /// Clears all ten rows and hides the messages and paging controls before anything else, so
        /// old results never stay visible while a new search runs or after it fails.
        /// </summary>
        private void Query() {
            ResetItem();
            grid_message.Visibility = tb_NoResults.Visibility = Visibility.Hidden;
            tb_page_count.IsEnabled = btn_before.IsEnabled = btn_next.IsEnabled = false;

            // Online, the loading mask is shown here and hidden again in
            // Bw_Query_RunWorkerCompleted; offline, only the no-internet message is shown and no
            // worker starts.
            if (Cfunction.IsConnectedToInternet() == true) {
                /// 傳訊息給 MainUI，把 Loading 遮罩呈現。
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                /// 啟動背景作業
                System.ComponentModel.BackgroundWorker _bw_Query = new System.ComponentModel.BackgroundWorker();
                _bw_Query.DoWork += new System.ComponentModel.DoWorkEventHandler(Bw_Query_DoWork);
                _bw_Query.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(Bw_Query_RunWorkerCompleted);
                // When the box still shows its placeholder the worker gets an empty string, so the
                // server is asked for entries without a keyword.
                _bw_Query.RunWorkerAsync((txt_Input_keyword.Text.Trim().Equals(txt_Input_keyword.Tag.ToString())) ? "" : txt_Input_keyword.Text);
            }
            else {
                grid_message.Visibility = tb_NoInternet.Visibility = Visibility.Visible;
                grid_faq_list.Visibility = tb_NoResults.Visibility = Visibility.Hidden;
                tb_page_count.Text = "1";
                tb_page_count.IsEnabled = btn_before.IsEnabled = btn_next.IsEnabled = false;
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, so the UI can be updated
        /// here directly; if DoWork threw, reading e.Result throws and the catch shows the
        /// no-results message.
        /// </summary>
        private void Bw_Query_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            try {
                fAQs = e.Result as List<FAQ>;
                if (fAQs != null) {
                    // Paging is enabled only for more than ten entries; for example 11 entries
                    // enable next while page one shows indices 0 to 9.
                    if (fAQs.Count > 10) {
                        tb_page_count.Text = "1";
                        btn_before.IsEnabled = false; tb_page_count.IsEnabled = btn_next.IsEnabled = true;
                    }
                    else {
                        tb_page_count.IsEnabled = btn_before.IsEnabled = btn_next.IsEnabled = false;
                    }
                    // The first page fills slots 1 to 10 from indices 0 to 9 and stops early when
                    // fewer entries came back.
                    for (int i = 0; i <= 9; i++) {
                        if (i >= fAQs.Count) break;
                        SetItem(i + 1, Cfunction.StripHTML(fAQs[i].title), fAQs[i].publishdate, fAQs[i].url);
                    }
                    grid_message.Visibility = tb_NoResults.Visibility = Visibility.Hidden;
                    grid_faq_list.Visibility = Visibility.Visible;
                }
                else {
                    grid_message.Visibility = tb_NoResults.Visibility = Visibility.Visible;
                    grid_faq_list.Visibility = tb_NoInternet.Visibility = Visibility.Hidden;
                    tb_page_count.Text = "1";
                    tb_page_count.IsEnabled = btn_before.IsEnabled = btn_next.IsEnabled = false;
                }
            }
            catch {
                grid_message.Visibility = tb_NoResults.Visibility = Visibility.Visible;
                grid_faq_list.Visibility = tb_NoInternet.Visibility = Visibility.Hidden;
                tb_page_count.Text = "1";
                tb_page_count.IsEnabled = btn_before.IsEnabled = btn_next.IsEnabled = false;
            }
            // Runs after both the success and failure paths so the loading mask shown by Query is
            // always removed.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
        }

        /// <summary>
        /// Runs on a worker thread and only calls the server; the argument is the keyword or an
        /// empty string chosen in Query.
        /// </summary>
        private void Bw_Query_DoWork(object sender, DoWorkEventArgs e) {
            e.Result = Cfunction.QueryServer("common", Cfunction.ChangeToSelectedLanguage(DataCenter.PlatformInfo.DisplayLCID), e.Argument.ToString());
        }

        /// <summary>
        /// Collapses all ten rows and blanks their title and date text; rows are shown again only
        /// through SetItem.
        /// </summary>
        private void ResetItem() {
            Item_1.Visibility = Item_2.Visibility = Item_3.Visibility = Item_4.Visibility = Item_5.Visibility = Item_6.Visibility = Item_7.Visibility = Item_8.Visibility = Item_9.Visibility = Item_10.Visibility = Visibility.Collapsed;
            tb_title_1.Text = tb_title_2.Text = tb_title_3.Text = tb_title_4.Text = tb_title_5.Text = tb_title_6.Text = tb_title_7.Text = tb_title_8.Text = tb_title_9.Text = tb_title_10.Text =
            tb_publishdate_1.Text = tb_publishdate_2.Text = tb_publishdate_3.Text = tb_publishdate_4.Text = tb_publishdate_5.Text = tb_publishdate_6.Text = tb_publishdate_7.Text = tb_publishdate_8.Text = tb_publishdate_9.Text = tb_publishdate_10.Text = "";
        }

        /// <summary>
        /// Maps a 1-based slot number to its row, stores the URL in the row's Tag for the click
        /// handler and makes the row visible; numbers outside 1 to 10 do nothing.
        /// </summary>
        private void SetItem(int item,string title,string publishdate,string url) {
            switch (item) {
                case 1:
                    tb_title_1.Text = title;
                    tb_publishdate_1.Text = publishdate;
                    Item_1.Tag = url;
                    Item_1.Visibility = Visibility.Visible;
                    break;
                case 2:
                    tb_title_2.Text = title;
                    tb_publishdate_2.Text = publishdate;
                    Item_2.Tag = url;
                    Item_2.Visibility = Visibility.Visible;
                    break;
                case 3:
                    tb_title_3.Text = title;
                    tb_publishdate_3.Text = publishdate;
                    Item_3.Tag = url;
                    Item_3.Visibility = Visibility.Visible;
                    break;
                case 4:
                    tb_title_4.Text = title;
                    tb_publishdate_4.Text = publishdate;
                    Item_4.Tag = url;
                    Item_4.Visibility = Visibility.Visible;
                    break;
                case 5:
                    tb_title_5.Text = title;
                    tb_publishdate_5.Text = publishdate;
                    Item_5.Tag = url;
                    Item_5.Visibility = Visibility.Visible;
                    break;
                case 6:
                    tb_title_6.Text = title;
                    tb_publishdate_6.Text = publishdate;
                    Item_6.Tag = url;
                    Item_6.Visibility = Visibility.Visible;
                    break;
                case 7:
                    tb_title_7.Text = title;
                    tb_publishdate_7.Text = publishdate;
                    Item_7.Tag = url;
                    Item_7.Visibility = Visibility.Visible;
                    break;
                case 8:
                    tb_title_8.Text = title;
                    tb_publishdate_8.Text = publishdate;
                    Item_8.Tag = url;
                    Item_8.Visibility = Visibility.Visible;
                    break;
                case 9:
                    tb_title_9.Text = title;
                    tb_publishdate_9.Text = publishdate;
                    Item_9.Tag = url;
                    Item_9.Visibility = Visibility.Visible;
                    break;
                case 10:
                    tb_title_10.Text = title;
                    tb_publishdate_10.Text = publishdate;
                    Item_10.Tag = url;
                    Item_10.Visibility = Visibility.Visible;
                    break;
            }
        }

        #endregion

        #region 在該 UI 的功能事件

        /// <summary>
        /// Going back always leaves a later page, so next is re-enabled; before is disabled once
        /// page 1 is reached.
        /// </summary>
        private void btn_before_Click(object sender, RoutedEventArgs e) {
            btn_next.IsEnabled = true;
            int i = Convert.ToInt32(tb_page_count.Text) - 1;
            tb_page_count.Text = i.ToString();
            if (i == 1) btn_before.IsEnabled = false;
            ResetItem();
            // Page i starts at index i*10-10 and x%10+1 picks the row; for page 2, indices 10 to
            // 19 go to rows 1 to 10.
            int ii = i * 10 - 10;
            for (int x = ii; x <= ii + 9; x++) {
                if (x >= fAQs.Count) break;
                SetItem(x % 10 + 1, Cfunction.StripHTML(fAQs[x].title), fAQs[x].publishdate, fAQs[x].url);
            }
            grid_faq_list.ScrollToTop();
        }

        private void btn_next_Click(object sender, RoutedEventArgs e) {
            btn_before.IsEnabled = true;
            // Page number grows by one and the rows are refilled from index (page-1)*10.
            int i = Convert.ToInt32(tb_page_count.Text) + 1;
            tb_page_count.Text = i.ToString();

            ResetItem();
            int ii = i * 10 - 10;
            // For 25 entries on page 3 the loop shows indices 20 to 24, then hits index 25 and
            // disables next.
            for (int x = ii; x <= ii + 9; x++) {
                if (x < fAQs.Count) {
                    SetItem(x % 10 + 1, Cfunction.StripHTML(fAQs[x].title), fAQs[x].publishdate, fAQs[x].url);
                }
                else {
                    btn_next.IsEnabled = false;
                    break;
                }
            }
            // Also disables next when the page ends exactly at the list's end; for 20 entries on
            // page 2, 10+10 >= 20.
            if (ii + 10 >= fAQs.Count) btn_next.IsEnabled = false;
            grid_faq_list.ScrollToTop();
        }

        /// <summary>
        /// Restores the grey placeholder and hides the delete button when the user leaves the box
        /// blank or with only spaces.
        /// </summary>
        private void Txt_Input_keyword_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
            if (sender is TextBox) {
                if (((TextBox)sender).Text.Trim().Equals("")) {
                    ((TextBox)sender).Foreground = bs_grey;
                    ((TextBox)sender).Text = ((TextBox)sender).Tag.ToString();
                    btn_delete_keyword.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Switches to the theme's text colour and clears the placeholder so the user types into an
        /// empty box; typed text is kept.
        /// </summary>
        private void Txt_Input_keyword_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
            if (sender is TextBox) {
                /// 預設為黑色的
                if (DataCenter.IsDark) {
                    ((TextBox)sender).Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)); //ffffff
                }
                else {
                    ((TextBox)sender).Foreground = new SolidColorBrush(Color.FromArgb(255, 19, 19, 19)); //131313
                }

                if (((TextBox)sender).Text == ((TextBox)sender).Tag.ToString()) {
                    ((TextBox)sender).Text = ""; ;
                }
            }
        }

        /// <summary>
        /// Shows the delete button only for real text, not blank input or the placeholder; hiding
        /// it is left to the lost-focus and delete handlers.
        /// </summary>
        private void Txt_Input_keyword_TextChanged(object sender, TextChangedEventArgs e) {
            if (sender is TextBox) {
                if (!string.IsNullOrEmpty(((TextBox)sender).Text.Trim()) && !((TextBox)sender).Text.Trim().Equals(((TextBox)sender).Tag.ToString())) {
                    btn_delete_keyword.Visibility = Visibility.Visible;
                }
            }
        }

        private void btn_url_Click(object sender, RoutedEventArgs e) {
            // Opens a fixed FAQ web page with the system's default handler, independent of any
            // search result.
            Process.Start("https://www.vendor.example/faq");
        }

        private void btn_serach_Click(object sender, RoutedEventArgs e) {
            Query();
        }

        /// <summary>
        /// The row's Tag holds the URL from SetItem; only absolute http or https addresses are
        /// opened, other values are ignored and any exception, such as a null Tag, is swallowed.
        /// </summary>
        private void Item__PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            try {
                if (sender is Grid) {
                    string url = ((Grid)sender).Tag.ToString().Trim();
                    if(!string.IsNullOrEmpty(url)){
                        Uri uri;
                        if (Uri.TryCreate(url, UriKind.Absolute, out uri) &&
                            (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)) {
                            Process.Start(uri.AbsoluteUri);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Puts the placeholder back and moves focus to the search button so the box is not left
        /// focused while showing the placeholder; a following search then runs without a keyword.
        /// </summary>
        private void btn_delete_keyword_Click(object sender, RoutedEventArgs e) {
            txt_Input_keyword.Text = txt_Input_keyword.Tag.ToString();
            txt_Input_keyword.Foreground = bs_grey;
            btn_delete_keyword.Visibility = Visibility.Hidden;
            btn_serach.Focus();
        }
        #endregion


    }
}
