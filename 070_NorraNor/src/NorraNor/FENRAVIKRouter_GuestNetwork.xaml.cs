/*
 * Code-behind for one band's guest Wi-Fi settings panel, tied to the main window and the band
 * label passed in. Most edit handlers only raise bGuestNetworkUpdate. The security-mode handler
 * shows or hides the cipher, key and interval sections, and the schedule buttons store the chosen
 * rule on the main window and open its dialogs. The pre-shared key sits in a plain TextBox that
 * can show asterisks: Password_TextChanged mirrors each edit into StrPassword, and the key handler
 * then runs the main window's rule check and records the band's pass result. A drawn caret border
 * is chosen per platform on focus and moved by ChangeCaretPos on each selection change.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_GuestNetwork.xaml 的互動邏輯
    /// </summary>
    public partial class FENRAVIKRouter_GuestNetwork : UserControl
    {
        /// <summary>
        /// Owning window; schedule selection, message boxes, the password rule check, the Save
        /// button state and the per-band guest pass flags all go through it.
        /// </summary>
        public NorraNor_MainWindow MainWindow;
        /// <summary>
        /// Band label given at construction; the key handler compares it with "2.4G" and "5G" and
        /// treats any other value, the empty default included, as the 6G band.
        /// </summary>
        string BandType = "";
        /// <summary>
        /// Set true by the edit handlers in this class whenever a guest setting changes; nothing in
        /// this class sets it back to false.
        /// </summary>
        public bool bGuestNetworkUpdate = false;
        /// <summary>
        /// When true, the PasswordBox change handler runs the rule check; it is public and is not
        /// set inside this class.
        /// </summary>
        public bool bSGPWRule = false;
        public bool bInit = false;
        /// <summary>
        /// Caret rectangle from the last ChangeCaretPos call, in the text box's own coordinates.
        /// </summary>
        private Rect Rect_Caret;
        /// <summary>
        /// Top-left of the text box translated into the content grid's coordinates, added to the
        /// caret rectangle to place the drawn caret.
        /// </summary>
        private Point Point_Caret;
        /// <summary>
        /// True between TextBox_GotFocus and TextBox_LostFocus; ChangeCaretPos makes the drawn
        /// caret visible only while it is set.
        /// </summary>
        private bool GetTextBoxFocus = false;
        /// <summary>
        /// Drawn caret border chosen per platform on focus; it stays null until a text box first
        /// gets focus, and until then ChangeCaretPos returns at once.
        /// </summary>
        private Border Border_Caret;
        private bool PassFocusOnce = false;
        /// <summary>
        /// Mask source of 64 asterisks; the masked display takes a prefix as long as the box text,
        /// so it covers keys of up to 64 characters.
        /// </summary>
        private string StrHideSymbol = "****************************************************************";
        /// <summary>
        /// Text inserted by the change being handled, cut from the box before the box is rewritten.
        /// </summary>
        private string StrPassword_TextBox = "";
        /// <summary>
        /// Re-entrancy lock for Password_TextChanged: setting the box Text inside it raises
        /// TextChanged again, and this flag turns that nested call into a no-op.
        /// </summary>
        private bool ChangeHidden = false;
        /// <summary>
        /// Change being handled; its offset and lengths index into both the box text and
        /// StrPassword, which are kept the same length.
        /// </summary>
        private TextChange TextChangeBuffer;
        /// <summary>
        /// Real pre-shared key; the box may show only asterisks, so the rule check reads this
        /// string and not the box text.
        /// </summary>
        public string StrPassword = "";
        /// <summary>
        /// When true the key box shows StrPassword itself; when false it shows that many asterisks.
        /// </summary>
        private bool initpw_textbox = false;
        /// <summary>
        /// BandType is stored before InitializeComponent, so handlers raised while the XAML loads
        /// already see the band.
        /// </summary>
        public FENRAVIKRouter_GuestNetwork(NorraNor_MainWindow _MainWindow , string _BandType)
        {
            this.MainWindow = _MainWindow;
            this.BandType = _BandType;
            InitializeComponent();
        }

        /// <summary>
        /// Like the next two handlers, this only raises the change flag.
        /// </summary>
        private void cb_PELRAVELRouter_Content_GuestNetwork_Setting_Radio_Auto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender != null)
            {
                this.bGuestNetworkUpdate = true;
            }
        }
        private void Tbx_PELRAVELRouter_Content_GuestNetwork_Setting_Update_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null)
            {
                this.bGuestNetworkUpdate = true;
            }
        }
        private void ch_PELRAVELRouter_Content_GuestNetwork_Setting_Update_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                this.bGuestNetworkUpdate = true;
            }
        }
        /// <summary>
        /// PasswordBox handler: with bSGPWRule set, it runs MainWindow's rule check on the typed
        /// password and the SSID text, passing the four rule text blocks; the result is not kept
        /// and any exception is swallowed.
        /// </summary>
        private void ch_PELRAVELRouter_Content_GuestNetwork_Setting_password_changed_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                this.bGuestNetworkUpdate = true;
                PasswordBox Sender_Back = (sender as PasswordBox);
                try
                {
                    if (bSGPWRule)
                    {
                        MainWindow.PW_allRule_Pass(Sender_Back.Password, this.tbx_PELRAVELRouter_MainPage_GuestNetwork_NameSSID.Text, tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_1, tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_2, tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_3, tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_4);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Key TextBox handler: Password_TextChanged runs first so StrPassword holds the real key,
        /// not the asterisks, before the rule check reads it.
        /// </summary>
        private void ch_PELRAVELRouter_Content_GuestNetwork_Setting_password_changed_Checked(object sender, TextChangedEventArgs e)
        {
            if (sender != null)
            {
                this.bGuestNetworkUpdate = true;
                Password_TextChanged(sender, e);
                try
                {
                    // The check and the Save button update run only when both static MainWindow
                    // flags are set.
                    if (NorraNor_MainWindow.isphase2Support && NorraNor_MainWindow.isIMDAusingCountry)
                    {
                        var isPW = MainWindow.PW_allRule_Pass(StrPassword, this.tbx_PELRAVELRouter_MainPage_GuestNetwork_NameSSID.Text, tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_1, tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_2, tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_3, tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_4);
                        // Store the pass result in the flag for this panel's band; anything other
                        // than "2.4G" or "5G" counts as 6G.
                        if (BandType == "2.4G")
                            MainWindow.isGuestWifi2GPWPass = isPW;
                        else if (BandType == "5G")
                            MainWindow.isGuestWifi5GPWPass = isPW;
                        else
                            MainWindow.isGuestWifi6GPWPass = isPW;

                        // Called after the flag is stored, so the Save button state uses this
                        // band's new result.
                        MainWindow.setGuestWifiSavebtnEnable();
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Hides all four rule text blocks; these are the same blocks handed to the rule check.
        /// </summary>
        public void InitPSKRule()
        {
            this.tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_1.Visibility = Visibility.Collapsed;
            this.tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_2.Visibility = Visibility.Collapsed;
            this.tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_3.Visibility = Visibility.Collapsed;
            this.tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_4.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Both controls are null-checked because WPF can raise Checked while InitializeComponent
        /// is still building the tree, before later fields are assigned.
        /// </summary>
        private void ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto != null && this.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto != null)
            {
                this.bGuestNetworkUpdate = true;
                // With items present and none chosen, select the first, so the edit and delete
                // buttons have an index to use.
                if (this.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.Items.Count > 0 && this.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex == -1)
                {
                    this.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex = 0;
                }
            }
        }
        private void cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender != null)
            {
                this.bGuestNetworkUpdate = true;
            }
        }
        private void bt_PELRAVELRouter_Content_GuestNetwork_Wireless_Radio_delete_Click(object sender, EventArgs e)
        {
            if (this.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto != null && this.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex != -1)
            {
                // The combo index is used directly in MainWindow.wifischedule_rule, so the combo
                // items must keep the same order as that list.
                this.MainWindow.wifischedule_seletItme = this.MainWindow.wifischedule_rule[this.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex];
                // Nothing is deleted here: the selected rule is stored on MainWindow and a warning
                // is shown, with a key naming the WiFiSetting delete button.
                this.MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MSG_Wireless_Schedule_Delete_Warning_Content"), "bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete");
            }
        }

        private void bt_PELRAVELRouter_Content_GuestNetwork_Wireless_Radio_edit_Click(object sender, EventArgs e)
        {
            if (this.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto != null && this.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex != -1)
            {
                // Same index mapping as delete; the editor is opened only after the selection is
                // stored.
                this.MainWindow.wifischedule_seletItme = this.MainWindow.wifischedule_rule[this.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex];
                this.MainWindow.Schedule_Edit_Open();
            }
        }
        private void bt_PELRAVELRouter_Content_GuestNetwork_Wireless_Radio_add_Click(object sender, EventArgs e)
        {
            // Adding needs no selection, so it works with an empty list.
            this.MainWindow.Schedule_Add_Open();
        }
        private void cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The Items.Count guard skips SelectionChanged events raised during loading before the
            // list is filled.
            if (cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode != null && cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.Items.Count > 0)
            {
                bGuestNetworkUpdate = true;
                // Index 0 (open) hides the cipher, key and interval sections and the TKIP warning.
                if (this.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.SelectedIndex == 0)//OPEN
                {
                    this.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_TKIP_Warning.Visibility = Visibility.Collapsed;
                    this.br_PELRAVELRouter_MainPage_GuestNetwork_WPA_Cipher_TKIP.Visibility = Visibility.Collapsed;
                    this.gr_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher.Visibility = Visibility.Collapsed;
                    this.gr_PELRAVELRouter_MainPage_GuestNetwork_Wireless_Pre_SharedKey.Visibility = Visibility.Collapsed;
                    this.gr_PELRAVELRouter_MainPage_GuestNetwork_Wireless_Key_Update_Interval.Visibility = Visibility.Collapsed;
                }
                else if (this.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.SelectedIndex == 2)//WPA3-PSK
                {
                    // For index 2, AES is forced on and the TKIP option stays visible.
                    this.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_AES.IsChecked = true;
                    this.br_PELRAVELRouter_MainPage_GuestNetwork_WPA_Cipher_TKIP.Visibility = Visibility.Visible;
                    this.gr_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher.Visibility = Visibility.Visible;
                    this.gr_PELRAVELRouter_MainPage_GuestNetwork_Wireless_Pre_SharedKey.Visibility = Visibility.Visible;
                    this.gr_PELRAVELRouter_MainPage_GuestNetwork_Wireless_Key_Update_Interval.Visibility = Visibility.Visible;
                }
                else
                {
                    // Any other index takes this branch: AES is forced on and the TKIP option is
                    // hidden. In both secured branches the TKIP warning keeps its current
                    // visibility.
                    this.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_AES.IsChecked = true;
                    this.br_PELRAVELRouter_MainPage_GuestNetwork_WPA_Cipher_TKIP.Visibility = Visibility.Collapsed;
                    this.gr_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher.Visibility = Visibility.Visible;
                    this.gr_PELRAVELRouter_MainPage_GuestNetwork_Wireless_Pre_SharedKey.Visibility = Visibility.Visible;
                    this.gr_PELRAVELRouter_MainPage_GuestNetwork_Wireless_Key_Update_Interval.Visibility = Visibility.Visible;


                }
            }

        }
        /// <summary>
        /// Checking TKIP shows its warning and marks a change; unchecking, below, only hides the
        /// warning and does not raise bGuestNetworkUpdate.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_GuestNetwork_TKIP_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                if (this.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_TKIP_Warning != null)
                {
                    this.bGuestNetworkUpdate = true;
                    this.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_TKIP_Warning.Visibility = Visibility.Visible;
                }
            }
        }
        private void bt_PELRAVELRouter_MainPage_Content_GuestNetwork_TKIP_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                if (this.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_TKIP_Warning != null)
                {
                    this.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_TKIP_Warning.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Checking this toggle switches the key box to plain text: Password_TextChanged with null
        /// args rewrites the box from StrPassword without changing the key. The drawn caret is
        /// hidden until the next selection change places it again.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_GuestNetwork_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                initpw_textbox = true;
                PassFocusOnce = true;
                Password_TextChanged(this.tbx_PELRAVELRouter_MainPage_GuestNetwork_Pre_Shared_Key, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }

            }
        }
        /// <summary>
        /// Unchecking switches the box back to asterisks in the same way.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_GuestNetwork_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                initpw_textbox = false;
                PassFocusOnce = true;
                Password_TextChanged(this.tbx_PELRAVELRouter_MainPage_GuestNetwork_Pre_Shared_Key, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }

            }
        }


        #region textbox lostfocus
        private void tbx_PELRAVELRouter_MainPage_GuestNetwork_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {
            this.TextBox_LostFocus(sender, e);
        }
        #endregion
        #region Wireless Key Update Interval event
        /// <summary>
        /// The regex matches any non-digit, so marking such input handled drops it and only digit
        /// text input reaches the box.
        /// </summary>
        private void tbx_Wireless_Key_Update_Interval_TextInput(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]+");    //輸入限制正整數0,1,2,3...一直到9
            e.Handled = regex.IsMatch(e.Text);
        }

        #endregion
        #region UILanguage.xaml(WPA-PSK Cipher) sizechange
        /// <summary>
        /// Fits the cipher section to the translated text: a block 120 px or taller, e.g. 130,
        /// gives grid 205 and inner 200; above 0 and under 120 gives 105 and 100; a height of 0
        /// changes nothing.
        /// </summary>
        private void STR_tb_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_SizeChange(object sender, SizeChangedEventArgs e)
        {
            if (sender != null)
            {
                TextBlock size_back = sender as TextBlock;
                if (size_back.ActualHeight >= 120)
                {
                    this.gr_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher.Height = 205;
                    this.gr_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_sub.Height = 200;
                }
                else if (size_back.ActualHeight > 0 && size_back.ActualHeight < 120)
                {
                    this.gr_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher.Height = 105;
                    this.gr_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_sub.Height = 100;
                }
            }
        }
        #endregion
        #region UILanguage.xaml(Wireless RadioOnOff) sizechange
        /// <summary>
        /// Three height bands for the radio grid: 120 and up gives 200, over 80 and under 120 gives
        /// 134, over 0 and under 80 gives 100; a height of exactly 80 or 0 leaves the grid as it
        /// was.
        /// </summary>
        private void STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_RadioOnOff_SizeChange(object sender, SizeChangedEventArgs e)
        {
            if (sender != null)
            {
                TextBlock size_back = sender as TextBlock;
                if (size_back.ActualHeight >= 120)
                {
                    this.gr_PELRAVELRouter_MainPage_GuestNetwork_Wireless_RadioOnOff.Height = 200;
                }
                else if (size_back.ActualHeight > 80 && size_back.ActualHeight < 120)
                {
                    this.gr_PELRAVELRouter_MainPage_GuestNetwork_Wireless_RadioOnOff.Height = 134;
                }
                else if (size_back.ActualHeight > 0 && size_back.ActualHeight < 80)
                {
                    this.gr_PELRAVELRouter_MainPage_GuestNetwork_Wireless_RadioOnOff.Height = 100;
                }
            }
        }
        #endregion
        #region UILanguage.xaml(Wireless Key Update Interval) sizechange
        /// <summary>
        /// Keeps the left margin at 349 and lowers the top margin as the text grows: under 80 gets
        /// 29, 80 to under 120 gets 9, and 120 or more gets 0.
        /// </summary>
        private void tb_Margin_modifhy_SizeChange(object sender, SizeChangedEventArgs e)
        {
            if (sender != null)
            {
                TextBlock size_back = sender as TextBlock;
                if (size_back.ActualHeight >= 120)
                {
                    size_back.Margin = new Thickness(349, 0, 0, 0);
                }
                else if (size_back.ActualHeight >= 80 && size_back.ActualHeight < 120)
                {
                    size_back.Margin = new Thickness(349, 9, 0, 0);
                }
                else if (size_back.ActualHeight > 0 && size_back.ActualHeight < 80)
                {
                    size_back.Margin = new Thickness(349, 29, 0, 0);
                }
            }
        }
        #endregion
        #region Password rule
        /// <summary>
        /// Shows the rule popup grid on a mouse event; the paired handler below hides it, and
        /// failures in either are ignored.
        /// </summary>
        private void WPA_PWRule_Popup_Show(object sender, MouseEventArgs e)
        {
            try
            {
                this.gr_WPA_PWRule_Popup.Visibility = Visibility.Visible;
            }
            catch
            {
            }
        }
        private void WPA_PWRule_Popup_Hide(object sender, MouseEventArgs e)
        {
            try
            {
                this.gr_WPA_PWRule_Popup.Visibility = Visibility.Collapsed;
            }
            catch
            {
            }
        }
        #endregion

        #region user gotfocus
        /// <summary>
        /// Puts the caret at the end of the text, with nothing selected, when a box gains focus.
        /// </summary>
        private void tbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    TextBox textboxBuffer = sender as TextBox;
                    textboxBuffer.Select(textboxBuffer.Text.Length, 0);
                }
                catch
                {
                    
                }
            }
        }
        /// <summary>
        /// PasswordBox version of the same, through SetPbxSelect, because PasswordBox has no public
        /// Select method.
        /// </summary>
        private void pbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    PasswordBox textboxBuffer = sender as PasswordBox;
                    SetPbxSelect(textboxBuffer, textboxBuffer.Password.Length, 0);
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// Reflection finds the non-public instance Select on the PasswordBox type and invokes it
        /// with the start and length.
        /// </summary>
        private void SetPbxSelect(PasswordBox _pbx, int _startpos, int _length)
        {
            _pbx.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance 
                | System.Reflection.BindingFlags.NonPublic) 
                .Invoke(_pbx, new object[] { _startpos, _length });
        }
        #endregion

        #region Textbox Caret Set
        /// <summary>
        /// Any selection change, caret moves included, places the drawn caret again.
        /// </summary>
        public void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }
        /// <summary>
        /// Places the drawn caret at the box's offset in the content grid plus the caret rectangle.
        /// Example: box at (100, 50), caret rect X 30, Y 2, height 24 gives a border 16 high at
        /// margin (130, 56), trimmed 4 px at top and bottom.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            if (TextBoxBuffer == null || Border_Caret == null)
            {
                return;
            }
            try
            {
                Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
                if ((!double.IsInfinity(Rect_Caret.X)) && (!double.IsInfinity(Rect_Caret.Y)))    //剛啟動時可能會出現X.Y是無限大的情況
                {
                    // Shown only while a box has focus, so a selection change after LostFocus does
                    // not bring it back.
                    if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                    {
                        Border_Caret.Visibility = Visibility.Visible;
                    }
                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item);
                    Border_Caret.Height = Rect_Caret.Height - 8;
                    Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);

                    TextBoxBuffer.Focus();
                }
            }
            catch (Exception E)
            {
                Log.LibLogWriter("GusetWifi CaretPos:"+ E.StackTrace);
            }
        }


        /// <summary>
        /// Marks focus, picks the white or black caret border for the current UI platform, then
        /// places it; any platform not listed gets black.
        /// </summary>
        public void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    GetTextBoxFocus = true;
                    if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_PlatformType.UI_OnWatchDog_version_RTKCOMMON_610MP_Max ||
                        DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_PlatformType.UI_OnWatchDog_version_RTKCOMMON_A55_160E_MT7903_7902 ||
                        DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_PlatformType.UI_OnWatchDog_version_RTKCOMMON_A55_2GHZ_160E_MT7992 ||
                        DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_PlatformType.UI_OnWatchDog_version_RTKCOMMON_A55_2GHZ_160E_MT7903_7902 ||
                        DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_PlatformType.UI_OnWatchDog_version_RTKCOMMON_A55_2GHZ_160E_MT7903_7992
                        )
                    {
                        Border_Caret = Border_Caret_white;
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_PlatformType.UI_OnWatchDog_version_RTKCOMMON_430MP ||
                        DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_PlatformType.UI_OnWatchDog_version_RTKCOMMON_360MP ||
                        DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_PlatformType.UI_OnWatchDog_version_RTKCOMMON_370MP ||
                        DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_PlatformType.UI_OnWatchDog_version_RTKCOMMON_A55_560E_MT7904_7902 ||
                        DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_PlatformType.UI_OnWatchDog_version_RTKCOMMON_A55_620E_MT7904_7902
                        )
                    {
                        Border_Caret = Border_Caret_black;
                    }
                    else if(DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_PlatformType.UI_OnWatchDog_version_RTKCOMMON_A95)
                    {
                        Border_Caret = Border_Caret_black;
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_PlatformType.UI_OnWatchDog_version_RTKCOMMON_530BE)
                    {
                        Border_Caret = Border_Caret_white;
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_PlatformType.UI_OnWatchDog_version_RTKCOMMON_570BE)
                    {
                        Border_Caret = Border_Caret_black;
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_PlatformType.UI_OnWatchDog_version_RTKCOMMON_430BE)
                    {
                        Border_Caret = Border_Caret_black;
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UI_PlatformType.UI_OnWatchDog_version_RTKCOMMON_2_5G_A2700)
                    {
                        Border_Caret = Border_Caret_white;
                    }
                    else
                    {
                        Border_Caret = Border_Caret_black;
                    }
                    ChangeCaretPos(sender as TextBox);
                }
                catch (Exception E)
                {
                    Log.LibLogWriter(E.StackTrace);
                }
            }
        }

        /// <summary>
        /// Clears the focus flag and hides the caret; since ChangeCaretPos checks that flag, later
        /// selection changes leave it hidden.
        /// </summary>
        public void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    GetTextBoxFocus = false;
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
                catch (Exception E)
                {
                    Log.LibLogWriter(E.StackTrace);
                }
            }
        }
        #endregion
        #region Password_TextBox
        /// <summary>
        /// Keeps StrPassword in step with edits in a box that may show only asterisks. The box text
        /// and StrPassword are kept the same length, so a change's offset fits both: removal cuts
        /// RemovedLength characters at Offset, insertion splices the added text in, then the box is
        /// rewritten plain or masked and the caret moved to the end of the edit.
        /// </summary>
        private void Password_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox TextBoxBuffer = sender as TextBox;
            if (TextBoxBuffer != null)
            {
                try
                {
                    if (!ChangeHidden)    //確保本Function不被重入，如果已經自己被改過就不會再進入
                    {
                        ChangeHidden = true;                                                                    //設置重入檢查Flag，鎖上
                        if (e != null)
                        {
                            // Only the first change in the event is applied.
                            TextChangeBuffer = e.Changes.FirstOrDefault();                                      //查看哪個Text和哪個地方變了
                            // The added text is read from the box before any rewrite masks it.
                            StrPassword_TextBox = TextBoxBuffer.Text.Substring(TextChangeBuffer.Offset, TextChangeBuffer.AddedLength);
                            if (TextChangeBuffer.RemovedLength > 0)
                            {
                                // An empty box after a removal means the whole key was removed, so
                                // the key is cleared instead of spliced.
                                if (string.IsNullOrEmpty(TextBoxBuffer.Text))        //剛Init時用
                                {
                                    StrPassword = "";
                                }
                                else
                                {
                                    // Example: key "abcd", box "****", select offsets 1 to 3 and
                                    // type "x": the box becomes "*x*" with Offset 1, RemovedLength
                                    // 2 and AddedLength 1, so this gives "ad", the box is
                                    // re-masked to "***" and the caret set to 1.
                                    StrPassword = StrPassword.Substring(0, TextChangeBuffer.Offset) + StrPassword.Substring(TextChangeBuffer.Offset + TextChangeBuffer.RemovedLength);
                                }

                                if (initpw_textbox)     //確保自己只改TextBox，然後將CaretIndex定位捨去的地方
                                {
                                    TextBoxBuffer.Text = StrPassword;
                                }
                                else
                                {
                                    // The box already has its new length, so a mask prefix of that
                                    // length keeps the shown length equal to the key's length.
                                    TextBoxBuffer.Text = StrHideSymbol.Substring(0, TextBoxBuffer.Text.Length);
                                }
                                TextBoxBuffer.CaretIndex = TextChangeBuffer.Offset;
                            }
                            if (TextChangeBuffer.AddedLength > 0)
                            {
                                // An empty key means the whole added text is the key, as when the
                                // saved key is first written into the box.
                                if (string.IsNullOrEmpty(StrPassword))        //剛Init時用
                                {
                                    StrPassword = StrPassword_TextBox;
                                }
                                else
                                {
                                    // Continuing the example: "a" + "x" + "d" gives "axd", the box
                                    // stays "***" and the caret moves to 2.
                                    StrPassword = StrPassword.Substring(0, TextChangeBuffer.Offset) + StrPassword_TextBox + StrPassword.Substring(TextChangeBuffer.Offset);
                                }
                                if (initpw_textbox)     //確保自己只改TextBox，然後將CaretIndex定位捨去的地方
                                {
                                    TextBoxBuffer.Text = StrPassword;
                                }
                                else
                                {
                                    TextBoxBuffer.Text = StrHideSymbol.Substring(0, TextBoxBuffer.Text.Length);
                                }
                                TextBoxBuffer.CaretIndex = TextChangeBuffer.Offset + TextChangeBuffer.AddedLength;
                            }
                        }
                        else
                        {
                            // Null args come from the show and hide toggles: StrPassword is
                            // unchanged and only the display is rebuilt, with the mask length
                            // taken from the current box text.
                            if (initpw_textbox)     //確保自己只改TextBox，然後將CaretIndex定位捨去的地方
                            {
                                TextBoxBuffer.Text = StrPassword;
                            }
                            else
                            {
                                TextBoxBuffer.Text = StrHideSymbol.Substring(0, TextBoxBuffer.Text.Length);
                            }
                        }
                        ChangeHidden = false;                                                               //鎖打開
                    }
                }
                catch (Exception E)
                {
                    Log.LibLogWriter(E.StackTrace);
                    ChangeHidden = false;                                                                   //有錯時先解鎖，避免被鎖死
                }
            }
        }
        #endregion
    }
}
