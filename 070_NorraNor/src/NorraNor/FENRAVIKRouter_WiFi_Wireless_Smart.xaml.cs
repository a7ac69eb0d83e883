/*
 * Backs a WPF settings panel for a smart Wi-Fi network. Most handlers set bWifiSmartNetworkUpdate
 * when a control changes, show or hide the cipher, pre-shared key and TKIP warning sections,
 * resize elements from text heights, and hand schedule add, edit and delete to the owning main
 * window. The pre-shared key TextBox does not keep the real key while it is masked.
 * Password_TextChanged keeps the key in StrPassword and rewrites the box as asterisks or plain
 * text according to initpw_textbox, and the key's text-changed handler then runs the main window's
 * password rules on StrPassword. A drawn Border stands in for the caret; it is chosen on focus and
 * moved on each selection change.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace NorraNor
{
    public partial class FENRAVIKRouter_WiFi_Wireless_Smart : UserControl
    {
        /// <summary>
        /// Owning window, passed to the constructor; schedule actions, password rules and
        /// save-button state go through it.
        /// </summary>
        public NorraNor_MainWindow MainWindow;
        /// <summary>
        /// Set true by the change handlers below to mark the panel as edited.
        /// </summary>
        public bool bWifiSmartNetworkUpdate;
        public bool bPSC = true;
        /// <summary>
        /// Masked text is cut from the start of this string, so it must be at least as long as the
        /// key box text; a longer text makes Substring throw, and Password_TextChanged catches and
        /// logs that.
        /// </summary>
        private string StrHideSymbol = "****************************************************************";
        /// <summary>
        /// Holds only the characters added by the latest text change, read from the box before it
        /// is re-masked.
        /// </summary>
        private string StrPassword_TextBox = "";
        /// <summary>
        /// The real pre-shared key, rebuilt edit by edit from TextChange offsets, since the box
        /// itself may show only asterisks.
        /// </summary>
        public string StrPassword = "";
        /// <summary>
        /// When true, the password_changed handler runs the main window's password rules.
        /// </summary>
        public bool bSGPWRule = false;
        /// <summary>
        /// Caret rectangle and box origin from the latest ChangeCaretPos call, used to place
        /// Border_Caret.
        /// </summary>
        Rect Rect_Caret = new Rect();
        Point Point_Caret = new Point();
        /// <summary>
        /// True between TextBox_GotFocus and TextBox_LostFocus; ChangeCaretPos shows the drawn
        /// caret only while it is set.
        /// </summary>
        private bool GetTextBoxFocus = false;
        /// <summary>
        /// Drawn caret, picked in TextBox_GotFocus; it stays null until the first focus, and
        /// ChangeCaretPos returns early until then.
        /// </summary>
        Border Border_Caret;
        private bool PassFocusOnce = false;
        /// <summary>
        /// Re-entry guard: Password_TextChanged assigns txbx.Text, which raises TextChanged again,
        /// and this flag makes that nested call do nothing.
        /// </summary>
        private bool ChangeHidden = false;
        /// <summary>
        /// First change of the current TextChanged event; only this one change is applied to
        /// StrPassword.
        /// </summary>
        private TextChange TextChangeBuffer;
        /// <summary>
        /// True shows StrPassword in plain text, false shows asterisks; set by the Hidden checked
        /// and unchecked handlers.
        /// </summary>
        private bool initpw_textbox = false;
        public FENRAVIKRouter_WiFi_Wireless_Smart(NorraNor_MainWindow _MainWindow)
        {
            // Assigned before InitializeComponent so any handler raised while the XAML loads
            // already finds MainWindow set.
            this.MainWindow = _MainWindow;
            InitializeComponent();
        }
        #region event
        private void Tbx_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Update_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null)
            {
                bWifiSmartNetworkUpdate = true;
            }
        }

        /// <summary>
        /// Runs the masking first, so StrPassword holds the edited key before the rules are checked
        /// against it.
        /// </summary>
        private void Tbx_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_password_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null)
            {
                bWifiSmartNetworkUpdate = true;

                Password_TextChanged(sender, e);
                try
                {
                    // Rules run only when both static main-window flags are set; the result goes
                    // to isWifiSmartPWPass, and setWifiSavebtnEnable then updates the save button
                    // from it.
                    if (NorraNor_MainWindow.isphase2Support)
                    {
                        if (NorraNor_MainWindow.isIMDAusingCountry)
                        {
                            // Checks the real key together with the current SSID text; the four
                            // rule text blocks are passed along with them.
                            if (MainWindow.PW_allRule_Pass((StrPassword),
                                                        tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_NameSSID.Text,
                                                        tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_1,
                                                        tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_2,
                                                        tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_3,
                                                        tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_4))
                            {
                                MainWindow.isWifiSmartPWPass = true;
                            }
                            else
                            {
                                MainWindow.isWifiSmartPWPass = false;
                            }

                            MainWindow.setWifiSavebtnEnable();
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The item-count check makes the handler return while the combo is still empty, for
            // example during loading.
            if (this.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_SecurityMode != null && this.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_SecurityMode.Items.Count > 0)
            {
                bWifiSmartNetworkUpdate = true;
                // Index 0 collapses cipher and pre-shared key sections and the TKIP option and
                // warning; index 2 shows both sections with the TKIP option; any other index shows
                // both sections with only AES. Every non-zero index re-checks AES.
                if (this.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_SecurityMode.SelectedIndex == 0)
                {
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_TKIP_Warning.Visibility = Visibility.Collapsed;

                    this.br_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_WPA_Cipher_TKIP.Visibility = Visibility.Collapsed;

                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_WPA_Cipher.Visibility = Visibility.Collapsed;
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_SharedKey.Visibility = Visibility.Collapsed;
                }
                else if (this.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_SecurityMode.SelectedIndex == 2)
                {
                    this.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_WPA_Cipher_AES.IsChecked = true;
                    this.br_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_WPA_Cipher_TKIP.Visibility = Visibility.Visible;
   
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_WPA_Cipher.Visibility = Visibility.Visible;
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_SharedKey.Visibility = Visibility.Visible;
                }
                else
                {
                    this.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_WPA_Cipher_AES.IsChecked = true;
                    this.br_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_WPA_Cipher_TKIP.Visibility = Visibility.Collapsed;

                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_WPA_Cipher.Visibility = Visibility.Visible;
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_SharedKey.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Sets plain-text display, then calls Password_TextChanged with null args, which takes the
        /// whole-box rewrite branch and fills the box from StrPassword.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                initpw_textbox = true;
                PassFocusOnce = true;
                // The drawn caret is hidden because the rewritten text can leave it at a stale
                // position; it reappears on the next selection change while focused.
                Password_TextChanged((this.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key as TextBox), null);
                if (Border_Caret != null)
                { Border_Caret.Visibility = Visibility.Collapsed; }
            }
        }

        /// <summary>
        /// Mirror of the checked handler: clears plain-text mode so the null-args call replaces the
        /// box text with asterisks of the same length.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                initpw_textbox = false;
                PassFocusOnce = true;
                Password_TextChanged((this.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key as TextBox), null);
                if (Border_Caret != null)
                { Border_Caret.Visibility = Visibility.Collapsed; }
            }
        }

        private void ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Update_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                bWifiSmartNetworkUpdate = true;
            }
        }

        /// <summary>
        /// When Auto is checked, picks the first schedule in the combo if the combo has items but
        /// none is selected.
        /// </summary>
        private void ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto != null && this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto != null)
            {
                bWifiSmartNetworkUpdate = true;
                if (this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.Items.Count > 0 && this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.SelectedIndex == -1)
                {
                    this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.SelectedIndex = 0;
                }
            }
        }

        private void cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender != null)
            {
                bWifiSmartNetworkUpdate = true;
            }
        }

        /// <summary>
        /// The combo's selected index is used directly as an index into
        /// MainWindow.wifischedule_rule, so the combo items must follow the same order as that
        /// list.
        /// </summary>
        private void bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Radio_delete_Click(object sender, RoutedEventArgs e)
        {
            if (this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto != null && this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.SelectedIndex != -1)
            {
                MainWindow.wifischedule_seletItme = MainWindow.wifischedule_rule[this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.SelectedIndex];
                // Stores the chosen rule first, then asks the main window to show a confirmation
                // message tagged with the button name; no deletion happens here.
                MainWindow.InvalidMessageShow((string)FindResource(@"STR_tb_PELRAVELRouter_MSG_Wireless_Schedule_Delete_Warning_Content"), "bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete");
            }
        }

        private void bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Radio_edit_Click(object sender, RoutedEventArgs e)
        {
            if (this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto != null && this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.SelectedIndex != -1)
            {
                MainWindow.wifischedule_seletItme = MainWindow.wifischedule_rule[this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.SelectedIndex];
                // The main window opens the editor for the rule stored in wifischedule_seletItme
                // just before.
                MainWindow.Schedule_Edit_Open();
            }
        }

        private void bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Radio_add_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.Schedule_Add_Open();
        }

        private void ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_password_changed_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                bWifiSmartNetworkUpdate = true;
                // If sender is not a PasswordBox, pbx is null and the rule call throws; the catch
                // below logs the stack trace.
                PasswordBox pbx = sender as PasswordBox;
                if (bSGPWRule)
                {
                    try
                    {
                        // The boolean result is not kept here, unlike the key text-changed
                        // handler, which stores it on the main window.
                        MainWindow.PW_allRule_Pass(pbx.Password,
                                                    this.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_NameSSID.Text,
                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_1,
                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_2,
                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_3,
                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_4);
                    }
                    catch (Exception ex)
                    {
                        Log.LibLogWriter(ex.StackTrace, false);
                    }
                }
            }
        }

        private void tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox_LostFocus(sender, e);
        }

        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_TKIP_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                // Only the warning is hidden; unchecking TKIP does not set the update flag, while
                // checking it does.
                if (this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_TKIP_Warning != null)
                {
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_TKIP_Warning.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_TKIP_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                if (this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_TKIP_Warning != null)
                {
                    bWifiSmartNetworkUpdate = true;
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_TKIP_Warning.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Sizes the cipher section to the wrapped text: a height of 120 or more gives 205 and 200,
        /// a height such as 96 gives 105 and 100, and a height of 0 leaves both unchanged.
        /// </summary>
        private void STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WPA_Cipher_SizeChange(object sender, SizeChangedEventArgs e)
        {
            if (sender != null)
            {
                TextBlock tb_height = (sender as TextBlock);
                if (tb_height.ActualHeight >= 120)
                {
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_WPA_Cipher.Height = 205;
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_WPA_Cipher_sub.Height = 200;
                }
                else if (tb_height.ActualHeight > 0 && tb_height.ActualHeight < 120)
                {
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_WPA_Cipher.Height = 105;
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_WPA_Cipher_sub.Height = 100;
                }
            }
        }

        /// <summary>
        /// Keeps the left margin at 349 and lowers shorter text: 120 or more gives top 0, 80 to
        /// under 120 gives 9, above 0 to under 80 gives 29; for example, a height of 60 gives a top
        /// of 29. A height of 0 is left alone.
        /// </summary>
        private void tb_Margin_modifhy_SizeChange(object sender, SizeChangedEventArgs e)
        {
            if (sender != null)
            {
                TextBlock tb_height = (sender as TextBlock);
                if (tb_height.ActualHeight >= 120)
                {
                    tb_height.Margin = new Thickness(349, 0, 0, 0);
                }
                else if (tb_height.ActualHeight >= 80 && tb_height.ActualHeight < 120)
                {
                    tb_height.Margin = new Thickness(349, 9, 0, 0);
                }
                else if (tb_height.ActualHeight > 0 && tb_height.ActualHeight < 80)
                {
                    tb_height.Margin = new Thickness(349, 29, 0, 0);
                }
            }
        }

        /// <summary>
        /// The empty catches make these hover handlers do nothing if the popup is absent.
        /// </summary>
        private void WPA_PWRule_Popup_Show(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try { this.gr_WPA_PWRule_Popup.Visibility = Visibility.Visible; }
            catch { }
        }
        private void WPA_PWRule_Popup_Hide(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try { this.gr_WPA_PWRule_Popup.Visibility = Visibility.Collapsed; }
            catch { }
        }

        /// <summary>
        /// Puts the caret at the end of the text with no selection when the box takes focus.
        /// </summary>
        private void tbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    (sender as TextBox).Select((sender as TextBox).Text.Length, 0);
                }
                catch
                {
                }
            }
        }

        private void pbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    PasswordBox pbx = sender as PasswordBox;
                    // Same end-of-text caret as for TextBoxes, but PasswordBox offers no public
                    // selection method, so SetPbxSelect is used; any failure is swallowed by the
                    // catch.
                    SetPbxSelect(pbx, pbx.Password.Length, 0);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 設置 密碼輸入框 Select Index
        /// </summary>
        /// <param name="_pbx"></param>
        /// <param name="_startpos"></param>
        /// <param name="_length"></param>
        private void SetPbxSelect(PasswordBox _pbx, int _startpos, int _length)
        {
            // Looks up PasswordBox's non-public instance Select method by reflection and invokes
            // it with start and length; if the lookup returns null, Invoke throws to the caller.
            Type _PWIF = _pbx.GetType();
            System.Reflection.MethodInfo _SetSelectMD = _PWIF.GetMethod("Select", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
            _SetSelectMD.Invoke(_pbx, new object[] { _startpos, _length });
        }

        #region TextBoxCaret

        /// <summary>
        /// Called whenever the selection or caret moves, so the drawn caret follows typing, clicks
        /// and arrow keys.
        /// </summary>
        public void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            TextBox TextBoxBuffer = sender as TextBox;
            ChangeCaretPos(TextBoxBuffer);
        }
        
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // Nothing to place until TextBox_GotFocus has chosen a caret border.
            if (TextBoxBuffer == null || Border_Caret == null)
            {
                return;
            }

            try
            {
                // An infinite X or Y means the box returned no usable position, for example before
                // layout; then nothing is moved.
                Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
                if (!(double.IsInfinity(Rect_Caret.X) || double.IsInfinity(Rect_Caret.Y)))
                {
                    if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                    {
                        Border_Caret.Visibility = Visibility.Visible;
                    }

                    // Translates the box origin into the panel grid's coordinates, because the
                    // caret border is placed by margin inside that grid.
                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart);

                    // Height minus 8 and top plus 4 trim the caret by 4 on each end, keeping it
                    // centred on the character line.
                    Border_Caret.Height = Rect_Caret.Height - 8;//the cursor inside the input PSK is too tall.
                    Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);//for redraw

                    TextBoxBuffer.Focus();
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Wifi smart CaretPos: " + ex.StackTrace, false);
            }

        }

        public void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            try
            {
                // UI_Platform values 1, 3, 6, 8, 11, 13 and 15 use the white caret; all other
                // values, including unlisted ones, use the black caret.
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 15)
                {
                    Border_Caret = Border_Caret_white;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 4 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 16)
                {
                    Border_Caret = Border_Caret_black;
                }
                else if(DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    Border_Caret = Border_Caret_black;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 8)
                {
                    Border_Caret = Border_Caret_white;
                }
                else if(DataCenter.PlatformInfo.UI_Platform == 9)
                {
                    Border_Caret = Border_Caret_black;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    Border_Caret = Border_Caret_black;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    Border_Caret = Border_Caret_white;
                }
                else
                {
                    Border_Caret = Border_Caret_black;
                }

                // Positions the caret at once, without waiting for a selection change.
                ChangeCaretPos(sender as TextBox);
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.StackTrace, false);
            }
        }

        public void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    GetTextBoxFocus = false;
                    // If no caret border has been chosen yet, this throws and the catch logs it,
                    // leaving GetTextBoxFocus already cleared.
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.StackTrace, false);
                }
            }
        }

        /// <summary>
        /// Change password to completely invidible letter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Password_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Two paths: with args, the first change is spliced into StrPassword; with null args,
            // the whole box is rewritten from the current state. Example, masked: StrPassword
            // "abc", box "***", typing X at offset 1 gives box "*X**", Offset 1, AddedLength 1;
            // StrPassword becomes "a"+"X"+"bc" = "aXbc", the box shows four asterisks, and the
            // caret moves to 2.
            TextBox txbx = sender as TextBox;

            if (txbx != null)
            {
                try
                {
                    if (ChangeHidden == false)
                    {
                        ChangeHidden = true;
                        if (e != null)
                        {
                            TextChangeBuffer = e.Changes.FirstOrDefault();
                            // Reads the new characters from the box before it is rewritten; once
                            // masked, only this freshly typed text is still real.
                            StrPassword_TextBox = txbx.Text.Substring(TextChangeBuffer.Offset, TextChangeBuffer.AddedLength);
                            // Removal example: StrPassword "aXbc", deleting two characters at
                            // offset 1 leaves box "**"; StrPassword becomes "a"+"c" = "ac" and the
                            // caret goes to 1. An empty box resets StrPassword to empty.
                            if (TextChangeBuffer.RemovedLength > 0)
                            {
                                if (string.IsNullOrEmpty(txbx.Text))
                                {
                                    StrPassword = "";
                                }
                                else
                                {
                                    StrPassword = StrPassword.Substring(0, TextChangeBuffer.Offset) + StrPassword.Substring(TextChangeBuffer.Offset + TextChangeBuffer.RemovedLength);
                                }

                                if (initpw_textbox)
                                {
                                    txbx.Text = StrPassword;
                                }
                                else
                                {

                                    // The box still has its post-edit length here, so the mask
                                    // keeps the same character count as the edited text.
                                    txbx.Text = StrHideSymbol.Substring(0, txbx.Text.Length);
                                }
                                txbx.CaretIndex = TextChangeBuffer.Offset;
                            }
                            // A replacement arrives as one change with both RemovedLength and
                            // AddedLength set; removal runs first, so the insert offset refers to
                            // the already shortened StrPassword.
                            if (TextChangeBuffer.AddedLength > 0)
                            {
                                // When StrPassword is empty the typed chunk becomes the whole key,
                                // avoiding Substring on an empty string.
                                if (string.IsNullOrEmpty(StrPassword))
                                {
                                    StrPassword = StrPassword_TextBox;
                                }
                                else
                                {
                                    StrPassword = StrPassword.Substring(0, TextChangeBuffer.Offset) + StrPassword_TextBox + StrPassword.Substring(TextChangeBuffer.Offset);
                                }

                                if (initpw_textbox)
                                {
                                    txbx.Text = StrPassword;
                                }
                                else
                                {
                                    txbx.Text = StrHideSymbol.Substring(0, txbx.Text.Length);
                                }
                                // The caret goes just after the inserted text, because assigning
                                // Text has reset it.
                                txbx.CaretIndex = TextChangeBuffer.Offset + TextChangeBuffer.AddedLength;
                            }
                        }
                        else
                        {
                            // Null args come from the Hidden handlers: the box is switched between
                            // plain key and an equal-length mask without changing StrPassword.
                            if (initpw_textbox)
                            {
                                txbx.Text = StrPassword;
                            }
                            else
                            {
                                txbx.Text = StrHideSymbol.Substring(0, txbx.Text.Length);
                            }
                        }
                        ChangeHidden = false;
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.StackTrace, false);
                    // The guard is also cleared after a failure, so a thrown Substring does not
                    // block all later edits.
                    ChangeHidden = false;
                }
            }
        }
        #endregion
    }
}
