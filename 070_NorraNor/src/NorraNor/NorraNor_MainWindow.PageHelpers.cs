/*
 * A partial piece of the main window that holds shared UI helpers. It lays popups (port-forwarding
 * edit, Wi-Fi schedule, privacy) over the whole main grid. It removes port-forwarding rows and
 * restacks the ones left, and builds default SSIDs from the model and device MAC. It also starts
 * and stops a shared system-time timer with page visibility and resizes text-driven panels and
 * menu items. It hands mouse-wheel scrolling from an inner ScrollViewer to its ancestor, draws a
 * custom caret with a Border that follows the focused TextBox, and masks password input while
 * keeping the real text in StrPassword.
 */
using GalreLio;
using System;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace NorraNor
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Builds the port-forwarding edit popup the first time only, then hands the click to it.
        /// The one instance is kept in _child_WanPortForwarding_Edit and reused. Nothing happens
        /// unless the port-forwarding list grid exists.
        /// </summary>
        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Edit_Click_Child(Object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent != null)
            {
                if (_child_WanPortForwarding_Edit == null)
                {
                    // The popup spans grid columns 0–3 and rows 0–1, so it covers the whole main
                    // page.
                    _child_WanPortForwarding_Edit = new FENRAVIKRouter_WanPortForwarding_Edit(this);
                    gr_PELRAVELRouter_MainPage.Children.Add(_child_WanPortForwarding_Edit);
                    Grid.SetColumn(_child_WanPortForwarding_Edit, 0);
                    Grid.SetColumnSpan(_child_WanPortForwarding_Edit, 4);
                    Grid.SetRow(_child_WanPortForwarding_Edit, 0);
                    Grid.SetRowSpan(_child_WanPortForwarding_Edit, 2);
                }
                if (_child_WanPortForwarding_Edit != null)
                {
                    // Passes the original sender and event args on, so the popup can read which
                    // row asked to be edited.
                    _child_WanPortForwarding_Edit.Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Edit_Click_Child(sender,e);
                }
            }
        }

        /// <summary>
        /// Removes one port-forwarding row, then renumbers and restacks the rows that remain. The
        /// sender must be a FENRAVIKRouter_PortForwarding_Child, or the cast throws.
        /// </summary>
        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Delete_Click(Object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent != null)
            {
                // Only rows whose flag is -1 or 2 have their id queued in
                // PortForwarding_Child_Delete_id. Rows with any other flag are just removed from
                // the screen.
                if(((FENRAVIKRouter_PortForwarding_Child)sender).flag == -1 || ((FENRAVIKRouter_PortForwarding_Child)sender).flag == 2)
                {
                    PortForwarding_Child_Delete_id.Add(((FENRAVIKRouter_PortForwarding_Child)sender).id);
                }
                // The stored index must match the row's position in Children; the renumbering loop
                // below keeps that true after each delete.
                int index = ((FENRAVIKRouter_PortForwarding_Child)sender).index;
                gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.RemoveAt(index);

                //重新計算排序
                index = 0;
                // Every child must be a FENRAVIKRouter_PortForwarding_Child for this foreach cast.
                // Each row sits 105 px below the one before it. For example, deleting index 1 of
                // three rows leaves two rows with top margins 0 and 105 and a list height of 210.
                foreach(FENRAVIKRouter_PortForwarding_Child child in gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children)
                {
                    child.index = index;
                    child.Margin = new Thickness(0, 105 * index, 0, 0);
                    index++;
                }
                gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Height = 105 * gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Count;
                // When the last row is gone, the scroll area is hidden and the empty-list message
                // grid is shown in its place.
                if(gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Count ==0)
                {
                    sv_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Visibility = Visibility.Hidden;
                    gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_MSG.Visibility = Visibility.Visible;
                }
            }
        }
        //取消編輯
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Server_Edit_Cancel_Click(object sender, RoutedEventArgs e)
        {
        }
        //更新編輯
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Server_Update_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Protocol_Add_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_InboundFilter_Add_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Protocol_Edit_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_InboundFilter_Edit_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }


        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_AddVirtualServer_Edit_Close_Click(object sender, RoutedEventArgs e)
        {
        }

        //Schedule Add Popup
        public void Schedule_Add_Open()
        {
            // Add and edit share one schedule popup instance, created and placed over the whole
            // page on first use.
            if (_child_WiFi_AddSchedule == null)
            {
                _child_WiFi_AddSchedule = new FENRAVIKRouter_WiFiSetting_AddSchedule(this);
                gr_PELRAVELRouter_MainPage.Children.Add(_child_WiFi_AddSchedule);
                Grid.SetRow(_child_WiFi_AddSchedule, 0);
                Grid.SetColumn(_child_WiFi_AddSchedule, 0);
                Grid.SetRowSpan(_child_WiFi_AddSchedule, 2);
                Grid.SetColumnSpan(_child_WiFi_AddSchedule, 4);
            }
            // The same popup is then switched into add mode.
            _child_WiFi_AddSchedule.Schedule_Add_Open();
        }

        //Schedule Edit Popup
        public void Schedule_Edit_Open()
        {
            // Same lazy creation as Schedule_Add_Open, so whichever opens first builds the shared
            // instance.
            if (_child_WiFi_AddSchedule == null)
            {
                _child_WiFi_AddSchedule = new FENRAVIKRouter_WiFiSetting_AddSchedule(this);
                gr_PELRAVELRouter_MainPage.Children.Add(_child_WiFi_AddSchedule);
                Grid.SetRow(_child_WiFi_AddSchedule, 0);
                Grid.SetColumn(_child_WiFi_AddSchedule, 0);
                Grid.SetRowSpan(_child_WiFi_AddSchedule, 2);
                Grid.SetColumnSpan(_child_WiFi_AddSchedule, 4);
            }
            // The same popup is switched into edit mode.
            _child_WiFi_AddSchedule.Schedule_Edit_Open();
        }

        //Remove Schedule Child 
        private void Schedule_Remove_Child(FENRAVIKRouter_Schedule_Child obj)
        {

        }

        //限制輸入為數字
        private void tbx_Wireless_Key_Update_Interval_TextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches any run of non-digits. Marking such input as handled blocks it,
            // so only characters 0–9 reach the box.
            Regex regex = new Regex(@"[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        //create Privacy Popup
        public void createPrivacyPopup()
        {
            // Unlike the schedule popup, this is not reused: each call builds a new instance and
            // adds it to the main grid over the whole page.
            _child_PrivacyPopoup = new FENRAVIKRouter_Privacy_Popoup(this);
            gr_PELRAVELRouter_MainPage.Children.Add(_child_PrivacyPopoup);
            Grid.SetRow(_child_PrivacyPopoup, 0);
            Grid.SetColumn(_child_PrivacyPopoup, 0);
            Grid.SetColumnSpan(_child_PrivacyPopoup, 4);
            Grid.SetRowSpan(_child_PrivacyPopoup, 2);
        }

        private void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Info_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Info_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Global_Click(object sender, RoutedEventArgs e)
        {
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Canada_Click(object sender, RoutedEventArgs e)
        {
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_UnitedStates_Click(object sender, RoutedEventArgs e)
        {
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_France_Click(object sender, RoutedEventArgs e)
        {
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Germany_Click(object sender, RoutedEventArgs e)
        {
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_UnitedKingdom_Click(object sender, RoutedEventArgs e)
        {
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_China_Click(object sender, RoutedEventArgs e)
        {
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_HongKong_Click(object sender, RoutedEventArgs e)
        {
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Japan_Click(object sender, RoutedEventArgs e)
        {
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Korea_Click(object sender, RoutedEventArgs e)
        {
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Taiwan_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Returns the default SSID for a band (0 to 3) on GRAXE66, GRAX66 and GRAX66S models. Any
        /// other model or band number returns an empty string.
        /// </summary>
        public string set_Wifi_defualt_SSID(int _band, string _ssid = null)
        {
            string rValue = "";
            // GRAXE66 uses 5G/6G prefixes for bands 2 and 3, while GRAX66 and GRAX66S use
            // 5G_L/5G_H. For example, GRAX66 with band 3 and a MAC ending "0f" gives
            // "PELRAVEL_5G_H_0F".
            if (sModel == "GRAXE66" || sModel == "GRAX66" || sModel == "GRAX66S")
            {
                switch (_band)
                {
                    case 0: rValue = "PELRAVEL_"; break;
                    case 1: rValue = "PELRAVEL_2G_"; break;
                    case 2: rValue = sModel == "GRAXE66" ? "PELRAVEL_5G_" : "PELRAVEL_5G_L_"; break;
                    case 3: rValue = sModel == "GRAXE66" ? "PELRAVEL_6G_" : "PELRAVEL_5G_H_"; break;
                }
                // The last two characters of the device MAC, upper-cased, are appended to the band
                // prefix. For example, band 1 with a MAC ending "a1" gives "PELRAVEL_2G_A1".
                string mac2 = GalreLio.GalreLio.device_list[this.SN].mac.Substring(GalreLio.GalreLio.device_list[this.SN].mac.Length - 2);
                if (!String.IsNullOrEmpty(rValue))
                {
                    rValue += mac2.ToUpper();
                }
            }

            if (_ssid != null)      //兼容舊SDK目的
            {
                _ssid = rValue;     //兼容舊SDK目的
            }

            return rValue;
        }

        /// <summary>
        /// Runs the shared t_SystemTime timer only while this grid's Visibility is Visible. The
        /// time-schedule handler below drives the same timer.
        /// </summary>
        private void Gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (((Grid)sender).Visibility == Visibility.Visible)
            {
                t_SystemTime.Start();
            }
            else
            {
                t_SystemTime.Stop();
            }
        }

        /// <summary>
        /// Same start/stop rule as the restore-defaults grid, using the same t_SystemTime timer.
        /// </summary>
        private void Gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (((Grid)sender).Visibility == Visibility.Visible)
            {
                t_SystemTime.Start();
            }
            else
            {
                t_SystemTime.Stop();
            }
        }

        private void bt_PELRAVELRouter_MainPage_Content_TraditionalQos_Setting_Popup_Close_Click(object sender, RoutedEventArgs e)
        {

        }

        private void bt_PELRAVELRouter_Cursors_Hand_MouseEnter(object sender, MouseEventArgs e)
        {
            // OverrideCursor applies to the whole application, not only this element, until
            // something sets it again.
            Mouse.OverrideCursor = Cursors.Hand;
        }

        private void bt_PELRAVELRouter__Cursors_Arrow_MouseLeave(object sender, MouseEventArgs e)
        {
            // Resets to Arrow rather than clearing the override, so the app-wide cursor stays
            // forced to Arrow.
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        //20230503 Wireless info  高度修正
        private void tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender != null)
            {
                TextBlock tmp_tb = sender as TextBlock;
                // Text 120 px or taller gets a 200 px panel, and shorter text gets 150 px. For
                // example, text 130 px high gives 200. A height of 0 leaves the panel as it was.
                if (tmp_tb.ActualHeight >= 120)
                {
                    gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info.Height = 200;
                }
                else if (tmp_tb.ActualHeight > 0 && tmp_tb.ActualHeight < 120)
                {
                    gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info.Height = 150;
                }
            }
        }

        //20230503 GuestNetwork info  高度修正
        private void tb_PELRAVELRouter_MainPage_Content_GuestNetwork_Info_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender != null)
            {
                TextBlock tmp_tb = sender as TextBlock;
                // Four height bands map to panel heights 330, 300, 200 and 150. An ActualHeight of
                // exactly 200 or 120, or 0, matches no branch and leaves the panel height
                // unchanged.
                if (tmp_tb.ActualHeight >= 250)
                {
                    gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info.Height = 330;
                }
                else if(tmp_tb.ActualHeight > 200 && tmp_tb.ActualHeight < 250)
                {
                    gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info.Height = 300;
                }
                else if (tmp_tb.ActualHeight > 120 && tmp_tb.ActualHeight < 200)
                {
                    gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info.Height = 200;
                }
                else if (tmp_tb.ActualHeight > 0 && tmp_tb.ActualHeight < 120)
                {
                    gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info.Height = 150;
                }
            }
        }

        public void setSN_Change(string _sn)
        {
            // SN must already be a key in device_list; the lines below read the MAC and model
            // through it.
            this.SN = _sn;
            tb_PELRAVELRouter_Login_model_Child_selected_mac.Text = "(" + GalreLio.GalreLio.device_list[SN].mac.ToUpper() + ")";
            // FindResource throws if the resource key is missing. The "GRAXE66" in the string is
            // replaced by the selected model, but GRAX66S is shown as GRAX66.
            string tmp_description_2 = (string)FindResource("STR_tb_PELRAVELRouter_Login_description_2");
            if (GalreLio.GalreLio.device_list[SN].model == "GRAX66S")
                tmp_description_2 = tmp_description_2.Replace("GRAXE66", "GRAX66");
            else
                tmp_description_2 = tmp_description_2.Replace("GRAXE66", GalreLio.GalreLio.device_list[SN].model);

            tb_PELRAVELRouter_Login_model_Child_selected_sub_title.Text = tmp_description_2;

        }

        private void bt_STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender != null)
            {
                TextBlock tmp_tb =sender as TextBlock;
                // A text block 80 px or taller, meaning it wrapped, is moved up to a 5 px top
                // margin. A shorter one gets 29 px; a height of 0 changes nothing.
                if(tmp_tb.ActualHeight >= 80)
                {
                    tmp_tb.Margin = new Thickness(349, 5, 0, 0);
                }
                else if (tmp_tb.ActualHeight > 0 && tmp_tb.ActualHeight < 80)
                {
                    tmp_tb.Margin = new Thickness(349, 29, 0, 0);
                }
            }
        }

        private void bt_PELRAVELRouter_MainPage_Menu_content_DataChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            if (sender!=null)
            {
                // Sets the button height from the length of its content text. 39 or more
                // characters give 155, 26–38 give 137, 13–25 give 132 and 1–12 give 100. For
                // example, a 30-character label gives 137; empty content changes nothing.
                Button tmp_bt = sender as Button;
                if (tmp_bt.Content.ToString().Length >= 39)
                {
                    tmp_bt.Height = 155;
                }
                else if(tmp_bt.Content.ToString().Length >= 26 && tmp_bt.Content.ToString().Length <39)
                {
                    tmp_bt.Height = 137;

                }
                else if (tmp_bt.Content.ToString().Length >= 13 && tmp_bt.Content.ToString().Length < 26)
                {
                    tmp_bt.Height = 132;
                }
                else if (tmp_bt.Content.ToString().Length > 0 && tmp_bt.Content.ToString().Length < 13)
                {
                    tmp_bt.Height = 100;
                }
            }
        }

        private void ch_PELRAVELRouter_MainPage_Menu_content_DataChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender != null)
            {
                // Same length-to-height table as the menu Button handler, applied to a
                // RadioButton.
                RadioButton tmp_ch = sender as RadioButton;
                if (tmp_ch.Content.ToString().Length >= 39)
                {
                    tmp_ch.Height = 155;
                }
                else if (tmp_ch.Content.ToString().Length >= 26 && tmp_ch.Content.ToString().Length < 39)
                {
                    tmp_ch.Height = 137;

                }
                else if (tmp_ch.Content.ToString().Length >= 13 && tmp_ch.Content.ToString().Length < 26)
                {
                    tmp_ch.Height = 132;
                }
                else if (tmp_ch.Content.ToString().Length > 0 && tmp_ch.Content.ToString().Length < 13)
                {
                    tmp_ch.Height = 100;
                }
            }

        }

        //MainPage 滾輪事件  20230428
        public void SV_Main_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                ScrollViewer sv_main = sender as ScrollViewer;

                if (sv_main != null)
                {
                    var verticalOffset = sv_main.VerticalOffset;
                    var scrollableHeight = sv_main.ScrollableHeight;

                    bool isScrollingDown = e.Delta < 0;
                    bool isScrollingUp = e.Delta > 0;

                    // While the inner viewer can still move in the wheel direction, it returns and
                    // leaves the event to the inner viewer.
                    if ((isScrollingDown && verticalOffset < scrollableHeight) || (isScrollingUp && verticalOffset > 0))
                    {
                        return;
                    }
                    // 如果內層 ScrollViewer 已經無法繼續捲動，則將事件傳遞給外層的 ScrollViewer
                    ScrollViewer parentScrollViewer = FindParent<ScrollViewer>(sv_main);

                    if (parentScrollViewer != null)
                    {
                        // At the edge, the nearest ancestor ScrollViewer moves by a third of the
                        // wheel delta instead. A Delta of -120 (scroll down) adds 40 to its
                        // offset, and +120 subtracts 40. The event is not marked handled.
                        parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - (e.Delta / 3));
                    }
                }
            }
            catch(Exception ex)
            {
                // Errors are logged with their stack trace and the wheel step is dropped.
                Log.LibLogWriter($"SV_Main_PreviewMouseWheel  Error:{ex.StackTrace}");
            }
        }

        //MainPage 滾輪事件  - 找到指定父級  20230428
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            // Walks up the visual tree one parent at a time, starting above the child, so the
            // child itself is never returned. Returns the first ancestor of type T, or null when
            // the root is reached.
            try
            {
                // 获取父级视觉树元素
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);

                // 如果父级元素为空，则返回空
                if (parentObject == null)
                {
                    return null;
                }

                // 如果找到指定类型的父级元素，则返回
                if (parentObject is T parent)
                {
                    return parent;
                }
                else
                {
                    // 否则继续搜索父级元素的父级
                    return FindParent<T>(parentObject);
                }
            }
            catch(Exception ex)
            {
                // Any exception during the walk is logged and treated as "not found".
                Log.LibLogWriter($"FindParent Error:{ex.StackTrace}");
                return null;
            }
        }

        //inputbox Selection Caret are change
        public void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Fires on every caret or selection move, so the custom caret follows typing, clicks
            // and arrow keys.
            ChangeCaretPos(sender as TextBox);
        }

        //Caret Pos Change
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // Border_Caret is chosen in TextBox_GotFocus, so before the first focus this returns
            // early and draws nothing.
            if (TextBoxBuffer == null || Border_Caret == null)
                return;
            try
            {
                Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
                // Rectangles with infinite coordinates are skipped, which leaves the caret where
                // it last was.
                if (!Double.IsInfinity(Rect_Caret.X) && !Double.IsInfinity(Rect_Caret.Y))
                {
                    // The caret is shown only while a TextBox has focus, so moves after LostFocus
                    // reposition it without showing it.
                    if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                        Border_Caret.Visibility = Visibility.Visible;

                    // The TextBox's Parent must be a Grid, or the cast throws and is logged. The
                    // caret is placed from the box's origin in that grid plus the character
                    // rectangle.
                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), (Grid)TextBoxBuffer.Parent);
                    // Trimming 8 px off the height and shifting down 4 px leaves a 4 px gap above
                    // and below. For example, a rect at X=20, Y=2 with height 30, in a box at
                    // (100,50), gives a 22 px caret with margin (120,56).
                    Border_Caret.Height = Rect_Caret.Height - 8;
                    Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
                    // Returns keyboard focus to the box after the caret is moved.
                    TextBoxBuffer.Focus();
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Main CaretPos :" + ex.StackTrace);
            }
        }


        public void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Set before ChangeCaretPos so that call makes the caret visible.
                GetTextBoxFocus = true;

                // Chooses the white or black caret border by UI platform code. Codes 1, 3, 6, 8,
                // 11, 13 and 15 get white, and every other value gets black. The choice must be
                // made before ChangeCaretPos, which does nothing without a Border_Caret.
                uint platform = DataCenter.PlatformInfo.UI_Platform;
                if (platform == 1u || platform == 3u || platform == 6u || platform == 13u || platform == 15u)
                    Border_Caret = Border_Caret_white;
                else if (platform == 2u || platform == 4u || platform == 5u || platform == 14u || platform == 16u)
                    Border_Caret = Border_Caret_black;
                else if (platform == 7u)
                    Border_Caret = Border_Caret_black;
                else if (platform == 8u)
                    Border_Caret = Border_Caret_white;
                else if (platform == 9u)
                    Border_Caret = Border_Caret_black;
                else if (platform == 10u)
                    Border_Caret = Border_Caret_black;
                else if (platform == 11u)
                    Border_Caret = Border_Caret_white;
                else
                    Border_Caret = Border_Caret_black;

                ChangeCaretPos(sender as TextBox);
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.StackTrace);
            }
        }

        public void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    // Clearing the flag keeps later selection changes from showing the caret again
                    // until the next GotFocus.
                    GetTextBoxFocus = false;
                    Border_Caret.Visibility = Visibility.Hidden;
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Keeps the real password in StrPassword while the box shows either that text or mask
        /// characters taken from StrHideSymbol. Only the first change in e.Changes is applied.
        /// </summary>
        private void Password_TextChanged(object sender, TextChangedEventArgs e)
        {
            var rText = sender as TextBox;

            if (rText != null)
            {
                try
                {
                    // Setting rText.Text below raises TextChanged again. ChangeHidden makes that
                    // nested call do nothing, so edits are not applied twice.
                    if (ChangeHidden == false)
                    {
                        ChangeHidden = true;

                        if (e != null)
                        {
                            TextChangeBuffer = e.Changes.FirstOrDefault();

                            // Reads the characters just added from the box text at the change
                            // offset. This is only the newly typed part, not masked text.
                            StrPassword_TextBox = rText.Text.Substring(TextChangeBuffer.Offset, TextChangeBuffer.AddedLength);//TextBox Text

                            // Removal runs before insertion, so a replacement first cuts
                            // RemovedLength characters at Offset, then inserts at the same Offset.
                            // For example, "abcd" with one character removed at offset 1 becomes
                            // "acd".
                            if (TextChangeBuffer.RemovedLength > 0)
                            {
                                if (string.IsNullOrEmpty(rText.Text))
                                    StrPassword = "";
                                else
                                    StrPassword = StrPassword.Substring(0, TextChangeBuffer.Offset) + StrPassword.Substring(TextChangeBuffer.Offset + TextChangeBuffer.RemovedLength);

                                // initpw_textbox picks plain display of the real password or a
                                // mask. The mask needs StrHideSymbol to be at least as long as the
                                // box text.
                                if (initpw_textbox == true)
                                    rText.Text = StrPassword;
                                else
                                    rText.Text = StrHideSymbol.Substring(0, rText.Text.Length);
                                rText.CaretIndex = TextChangeBuffer.Offset;
                            }
                            // Splices the added text into StrPassword at Offset. For example,
                            // "abc" with "d" typed at offset 3 becomes "abcd", and the box then
                            // shows four mask characters.
                            if (TextChangeBuffer.AddedLength > 0)
                            {
                                if (string.IsNullOrEmpty(StrPassword))
                                    StrPassword = StrPassword_TextBox;
                                else
                                    StrPassword = StrPassword.Substring(0, TextChangeBuffer.Offset) + StrPassword_TextBox + StrPassword.Substring(TextChangeBuffer.Offset);

                                if (initpw_textbox == true)
                                    rText.Text = StrPassword;
                                else
                                    rText.Text = StrHideSymbol.Substring(0, rText.Text.Length);
                                // Puts the caret just after the inserted text, because replacing
                                // Text would otherwise move it.
                                rText.CaretIndex = TextChangeBuffer.Offset + TextChangeBuffer.AddedLength;
                            }
                        }
                        else
                        {
                            // A call with null args only redraws the box from StrPassword or as a
                            // mask, without changing the stored password.
                            if (initpw_textbox == true)
                                rText.Text = StrPassword;
                            else
                                rText.Text = StrHideSymbol.Substring(0, rText.Text.Length);
                        }
                        ChangeHidden = false;
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.StackTrace);
                    // The guard is cleared on failure too, or every later TextChanged would be
                    // ignored.
                    ChangeHidden = false;
                    return;
                }
            }
        }
    }
}
