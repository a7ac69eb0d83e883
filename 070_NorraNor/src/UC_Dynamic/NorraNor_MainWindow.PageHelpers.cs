/*
 * Partial of the main user control holding page-level helpers. It creates overlay child controls
 * (port-forwarding edit, Wi-Fi schedule, privacy popup) inside gr_PELRAVELRouter_MainPage so that
 * each covers rows 0–1 and columns 0–3, then forwards calls to them. After a deletion it rebuilds
 * the port-forwarding list, queuing the ids of some rows in PortForwarding_Child_Delete_id. It
 * sizes info panels, menu buttons and radio buttons by text height or content length, and builds a
 * default network name from the model and the device mac. A custom caret border follows the
 * focused TextBox, using the GetTextBoxFocus flag that the focus handlers set and the selection
 * handler reads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalreLio;
using System.Timers;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using FENRAVIKRouter_Internal_Function;

namespace UC_Dynamic
{
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Creates the edit overlay on first use and reuses that same instance on later calls. It
        /// then passes the original sender and event args to the overlay's handler of the same
        /// name. Nothing happens while the port-forwarding parent grid is null.
        /// </summary>
        public void  Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Edit_Click_Child(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent != null)
            {
                // The overlay is added to the main page grid only once, so repeated clicks do not
                // stack copies of it.
                if (_child_WanPortForwarding_Edit == null)
                {
                    _child_WanPortForwarding_Edit = new FENRAVIKRouter_WanPortForwarding_Edit(this);
                    gr_PELRAVELRouter_MainPage.Children.Add(_child_WanPortForwarding_Edit);
                    // Starting at row 0, column 0 and spanning 4 columns and 2 rows makes the
                    // overlay cover the whole main page grid.
                    Grid.SetColumn(_child_WanPortForwarding_Edit, 0);
                    Grid.SetColumnSpan(_child_WanPortForwarding_Edit, 4);
                    Grid.SetRow(_child_WanPortForwarding_Edit, 0);
                    Grid.SetRowSpan(_child_WanPortForwarding_Edit, 2);
                }

                if (_child_WanPortForwarding_Edit != null)
                {
                    _child_WanPortForwarding_Edit.Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Edit_Click_Child(sender, e);
                }

            }
        }


        /// <summary>
        /// Removes the clicked row from the port-forwarding list and lays out the rows that remain.
        /// The sender must be a FENRAVIKRouter_PortForwarding_Child, or the first cast throws
        /// InvalidCastException.
        /// </summary>
        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Delete_Click(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent != null)
            {
                // Rows whose flag is -1 or 2 have their id added to
                // PortForwarding_Child_Delete_id. Rows with any other flag leave the view without
                // an id being queued.
                if (((FENRAVIKRouter_PortForwarding_Child)sender).flag == -1 || ((FENRAVIKRouter_PortForwarding_Child)sender).flag == 2)
                {
                    PortForwarding_Child_Delete_id.Add(((FENRAVIKRouter_PortForwarding_Child)sender).id);

                }
                
                // The row's stored index is used as its position in Children, so it must match the
                // row's real place. The renumbering loop below keeps that true after each removal.
                int Delete_Index = ((FENRAVIKRouter_PortForwarding_Child)sender).index;
                gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.RemoveAt(Delete_Index);

                int i = 0;
                // Every child of this grid is cast to FENRAVIKRouter_PortForwarding_Child. Any
                // other element type here throws InvalidCastException. Example: removing row 1 of
                // 3 leaves two rows at index 0 and 1, with top margins 0 and 105.
                foreach (FENRAVIKRouter_PortForwarding_Child obj in gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children)
                {
                    obj.index = i;
                    obj.Margin = new Thickness(0, 105 * i, 0, 0);
                    i++;
                }
                // Each row is 105 units tall, so the grid height follows the row count. For
                // example, 2 remaining rows give 210 and 0 rows give 0.
                gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Height = 105 * gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Count;

                // Once the last row is gone, the scroll viewer collapses and the message grid is
                // shown in its place.
                if (gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Count == 0)
                {
                    sv_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Visibility = Visibility.Collapsed;
                    gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_MSG.Visibility = Visibility.Visible;
                }
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Server_Edit_Cancel_Click(object sender, RoutedEventArgs e)
        {
        }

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

        /// <summary>
        /// Creates the schedule overlay if it does not exist yet and asks it to open in add mode.
        /// Schedule_Edit_Open reads and writes the same field, so add and edit share one control
        /// instance.
        /// </summary>
        public void Schedule_Add_Open()
        {           
            if (_child_WiFi_AddSchedule == null)
            {
                _child_WiFi_AddSchedule = new FENRAVIKRouter_WiFiSetting_AddSchedule(this);
                gr_PELRAVELRouter_MainPage.Children.Add(_child_WiFi_AddSchedule);
                Grid.SetRow(_child_WiFi_AddSchedule, 0);
                Grid.SetColumn(_child_WiFi_AddSchedule, 0);
                Grid.SetRowSpan(_child_WiFi_AddSchedule, 2);
                Grid.SetColumnSpan(_child_WiFi_AddSchedule, 4);
            }
            _child_WiFi_AddSchedule.Schedule_Add_Open();
        }

        /// <summary>
        /// Same creation step as Schedule_Add_Open. Whichever method runs first creates the overlay
        /// and the other one reuses it; this method then opens it in edit mode.
        /// </summary>
        public void Schedule_Edit_Open()
        {
            if (_child_WiFi_AddSchedule == null)
            {
                _child_WiFi_AddSchedule = new FENRAVIKRouter_WiFiSetting_AddSchedule(this);
                gr_PELRAVELRouter_MainPage.Children.Add(_child_WiFi_AddSchedule);
                Grid.SetRow(_child_WiFi_AddSchedule, 0);
                Grid.SetColumn(_child_WiFi_AddSchedule, 0);
                Grid.SetRowSpan(_child_WiFi_AddSchedule, 2);
                Grid.SetColumnSpan(_child_WiFi_AddSchedule, 4);
            }
            _child_WiFi_AddSchedule.Schedule_Edit_Open();
        }

        private void Schedule_Remove_Child(FENRAVIKRouter_Schedule_Child obj)
        {
        }

        /// <summary>
        /// Marks the event handled when the typed text contains any character outside 0–9, which
        /// stops that input from reaching the box. Example: "5" passes, while "a" and "5a" are
        /// rejected.
        /// </summary>
        private void tbx_Wireless_Key_Update_Interval_TextInput(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^0-9]+");
            e.Handled = re.IsMatch(e.Text);
        }

        /// <summary>
        /// Builds a new privacy popup on each call, stores it in _child_PrivacyPopoup and places it
        /// over the whole main page grid. There is no null check, unlike the other overlays here.
        /// </summary>
        public void createPrivacyPopup()
        {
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

        /// <summary>
        /// Opens a feedback dialog for one region string and awaits it. Because the handler is
        /// async void, an exception from ShowDialog is raised on the UI synchronization context and
        /// not returned to a caller. The region handlers below differ only in the string they pass.
        /// </summary>
        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Global_Click(object sender, RoutedEventArgs e)
        {
            FENRAVIKRouter_Feedback dlg = new FENRAVIKRouter_Feedback("Global");
            await dlg.ShowDialog();
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Canada_Click(object sender, RoutedEventArgs e)
        {
            FENRAVIKRouter_Feedback dlg = new FENRAVIKRouter_Feedback("Canada");
            await dlg.ShowDialog();
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_UnitedStates_Click(object sender, RoutedEventArgs e)
        {
            FENRAVIKRouter_Feedback dlg = new FENRAVIKRouter_Feedback("United States");
            await dlg.ShowDialog();
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_France_Click(object sender, RoutedEventArgs e)
        {
            FENRAVIKRouter_Feedback dlg = new FENRAVIKRouter_Feedback("France"); 
            await dlg.ShowDialog();
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Germany_Click(object sender, RoutedEventArgs e)
        {
            FENRAVIKRouter_Feedback dlg = new FENRAVIKRouter_Feedback("Germany");
            await dlg.ShowDialog();
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_UnitedKingdom_Click(object sender, RoutedEventArgs e)
        {
            FENRAVIKRouter_Feedback dlg = new FENRAVIKRouter_Feedback("United Kingdom");
            await dlg.ShowDialog();
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_China_Click(object sender, RoutedEventArgs e)
        {
            FENRAVIKRouter_Feedback dlg = new FENRAVIKRouter_Feedback("China");
            await dlg.ShowDialog();
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_HongKong_Click(object sender, RoutedEventArgs e)
        {
            FENRAVIKRouter_Feedback dlg = new FENRAVIKRouter_Feedback("Hongkong");
            await dlg.ShowDialog();
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Japan_Click(object sender, RoutedEventArgs e)
        {
            FENRAVIKRouter_Feedback dlg = new FENRAVIKRouter_Feedback("Japan");
            await dlg.ShowDialog();
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Korea_Click(object sender, RoutedEventArgs e)
        {
            FENRAVIKRouter_Feedback dlg = new FENRAVIKRouter_Feedback("Korea");
            await dlg.ShowDialog();
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Taiwan_Click(object sender, RoutedEventArgs e)
        {
            FENRAVIKRouter_Feedback dlg = new FENRAVIKRouter_Feedback("Taiwan");
            await dlg.ShowDialog();
        }       

        /// <summary>
        /// For models GRAXE66 and GRAX66, returns a band-specific prefix followed by the last two
        /// characters of the mac. For any other model it returns an empty string and does not read
        /// device_list.
        /// </summary>
        public string set_Wifi_defualt_SSID(int _band, string _ssid = null)
        {
            string default_ssid = "";

        
            if (sModel == "GRAXE66" || sModel == "GRAX66")
            {
                // Band 0 gives a prefix with no band tag and band 1 gives the 2G prefix. Bands 2
                // and 3 depend on the model, as the inline notes say. Any other band leaves the
                // prefix empty.
                switch (_band)
                {
                    case 0:
                        default_ssid = "PELRAVEL_";
                        break;
                    case 1:    //2.4G
                        default_ssid = "PELRAVEL_2G_";
                        break;
                    case 2:    //5G
                        if (sModel == "GRAXE66")
                        {
                            default_ssid = "PELRAVEL_5G_";
                        }
                        else
                        {
                            default_ssid = "PELRAVEL_5G_L_";
                        }

                        break;

                    case 3:    //5G(6G for XE66)
                        if (sModel == "GRAXE66")
                        {
                            default_ssid = "PELRAVEL_6G_";
                        }
                        else
                        {
                            default_ssid = "PELRAVEL_5G_H_";
                        }

                        break;
                    default:
                        break;
                }


                // SN must be a key in device_list. The mac string must have at least two
                // characters, or Substring throws ArgumentOutOfRangeException. Its last two
                // characters go after the band prefix. Example: band 1 on GRAX66 with a mac ending
                // in "EF" gives "PELRAVEL_2G_EF".
                var _macString = GalreLio.GalreLio.device_list[SN].mac.Substring(GalreLio.GalreLio.device_list[SN].mac.Length - 2);

                // An unknown band keeps the result empty instead of returning only the mac suffix.
                // For example, band 7 on GRAX66 returns "", although device_list is still read
                // above.
                if (!string.IsNullOrEmpty(default_ssid))
                {
                    default_ssid += _macString;
                }
            }

            if (_ssid != null)
            {
                _ssid = default_ssid;
            }

            return default_ssid;
        }

        /// <summary>
        /// Starts t_SystemTime when this grid reports Visible and stops it otherwise. The
        /// time-schedule handler below drives the same timer, so whichever page changed visibility
        /// last decides whether the timer runs.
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
        /// Same start/stop logic as the restore-defaults handler, on the shared t_SystemTime.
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

        /// <summary>
        /// Mouse.OverrideCursor applies to the whole application, not only the sender. It stays set
        /// until the leave handler below replaces it with Arrow.
        /// </summary>
        private void bt_PELRAVELRouter_Cursors_Hand_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
        }

        private void bt_PELRAVELRouter__Cursors_Arrow_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// Two height tiers for the info grid. Text at least 120 tall gives 200 and text between 0
        /// and 120 gives 150. A height of 0 changes nothing. The sender must be a TextBlock, or the
        /// as-cast yields null and reading ActualHeight throws.
        /// </summary>
        private void tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender != null)
            {
                TextBlock tbSender = sender as TextBlock;
                if (tbSender.ActualHeight >= 120)
                {
                    gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info.Height = 200;
                }
                else if(tbSender.ActualHeight > 0 && tbSender.ActualHeight < 120)
                {
                    gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info.Height = 150;
                }
            }
        }

        /// <summary>
        /// Four tiers map text height to grid height: 250 or more gives 330, 200–250 gives 300,
        /// 120–200 gives 200 and 0–120 gives 150. Heights of exactly 200, exactly 120 or 0 match no
        /// branch and leave the grid as it is. Example: 180 gives 200.
        /// </summary>
        private void tb_PELRAVELRouter_MainPage_Content_GuestNetwork_Info_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender != null)
            {
                TextBlock tbSender = sender as TextBlock;
                if (tbSender.ActualHeight >= 250)
                {
                    gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info.Height = 330;
                }
                else if (tbSender.ActualHeight > 200 && tbSender.ActualHeight < 250)
                {
                    gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info.Height = 300;
                }
                else if (tbSender.ActualHeight > 120 && tbSender.ActualHeight < 200)
                {
                    gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info.Height = 200;
                }
                else if (tbSender.ActualHeight > 0 && tbSender.ActualHeight < 120)
                {
                    gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info.Height = 150;
                }
            }
        }

        /// <summary>
        /// Stores the new key in SN, then shows that device's mac in parentheses together with a
        /// subtitle adjusted to its model. _sn must be a key in device_list.
        /// </summary>
        public void setSN_Change(string _sn)
        {
            SN = _sn;
            tb_PELRAVELRouter_Login_model_Child_selected_mac.Text = "(" + GalreLio.GalreLio.device_list[SN].mac + ")";

            // FindResource throws if this resource key cannot be found. Every "GRAX66" in the
            // resource text is then replaced with the selected device's model.
            string Language = (string)this.FindResource("STR_tb_PELRAVELRouter_Login_description_2");
            Language = Language.Replace("GRAX66", GalreLio.GalreLio.device_list[SN].model);
            tb_PELRAVELRouter_Login_model_Child_selected_sub_title.Text = Language;
        }

        /// <summary>
        /// Moves the text block's top margin according to its height, keeping the left margin at
        /// 349. A height of 80 or more puts the top at 5 and a height between 0 and 80 puts it at
        /// 29. A height of 0 changes nothing.
        /// </summary>
        private void bt_STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender != null)
            {
                TextBlock tbSender = sender as TextBlock;
                if (tbSender.ActualHeight >= 80)
                {
                    tbSender.Margin = new Thickness(349, 5, 0, 0);
                    
                }
                else if(tbSender.ActualHeight > 0 && tbSender.ActualHeight < 80)
                {
                    tbSender.Margin = new Thickness(349, 29, 0, 0);
                }
            }
        }

        /// <summary>
        /// Sets the button height from the character count of Content.ToString(): 39 or more gives
        /// 155, 26–38 gives 137, 13–25 gives 132 and 1–12 gives 100. Empty content leaves the
        /// height unchanged. Example: a 20-character label gives 132. Content must not be null.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Menu_content_DataChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender != null)
            {
                Button button_sender = sender as Button;
                if (button_sender.Content.ToString().Length >= 39)
                {
                    button_sender.Height = 155;
                }
                else if (button_sender.Content.ToString().Length >= 26 && button_sender.Content.ToString().Length < 39)
                {
                    button_sender.Height = 137;
                }
                else if (button_sender.Content.ToString().Length >= 13 && button_sender.Content.ToString().Length < 26)
                {
                    button_sender.Height = 132;
                }
                else if (button_sender.Content.ToString().Length > 0 && button_sender.Content.ToString().Length < 13)
                {
                    button_sender.Height = 100;
                }
            }
        }

        /// <summary>
        /// Applies the same length-to-height table as the button handler, here to a RadioButton's
        /// Content.
        /// </summary>
        private void ch_PELRAVELRouter_MainPage_Menu_content_DataChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender != null)
            {
                RadioButton radioButton_sender = sender as RadioButton;
                if (radioButton_sender.Content.ToString().Length >= 39)
                {
                    radioButton_sender.Height = 155;
                }
                else if (radioButton_sender.Content.ToString().Length >= 26 && radioButton_sender.Content.ToString().Length < 39)
                {
                    radioButton_sender.Height = 137;
                }
                else if (radioButton_sender.Content.ToString().Length >= 13 && radioButton_sender.Content.ToString().Length < 26)
                {
                    radioButton_sender.Height = 132;
                }
                else if (radioButton_sender.Content.ToString().Length > 0 && radioButton_sender.Content.ToString().Length < 13)
                {
                    radioButton_sender.Height = 100;
                }
            }
        }

        /// <summary>
        /// Click Caret move Caret Position to click Position EVENT
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // The sender must be a TextBox. Otherwise the as-cast passes null and ChangeCaretPos
            // throws.
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Draws Border_Caret over the real caret. The caret rectangle is measured relative to the
        /// text box, so the box's offset inside its parent is added to it. That parent must be a
        /// Grid or the cast throws. Positions that come back as infinity are skipped.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            //Update the CaretIndex position
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

            //Check if the Rect Caret's X position is infite double or not
            if (!(Double.IsInfinity(Rect_Caret.X)) && !(Double.IsInfinity(Rect_Caret.Y)))
            {
                // The custom caret is shown only while GetTextBoxFocus is true. TextBox_GotFocus
                // sets that flag, and TextBox_LostFocus clears it and hides the border.
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }

                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0.0, 0.0), (Grid)TextBoxBuffer.Parent);

                // The border is 8 shorter than the caret rectangle and sits 4 lower, which centers
                // it vertically. Example: a 30-tall rect at X 3, Y 2 in a box at (100, 50) gives a
                // 22-tall border with margin (103, 56).
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);

                //回到TextBox上
                TextBoxBuffer.Focus();
            }
        }

        /// <summary>
        /// Sets the flag that ChangeCaretPos checks before showing the custom caret.
        /// </summary>
        public void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        /// <summary>
        /// Clears the flag and hides the caret border, so it does not stay drawn over a box that no
        /// longer has focus.
        /// </summary>
        public void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }
    }
}
