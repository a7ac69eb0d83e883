using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Win32;
using System.Diagnostics;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_WiFi_Wireless.xaml 的互動邏輯
    /// </summary>
    public partial class FENRAVIKRouter_WiFi_Wireless : UserControl
    {
        #region Global Parameter

        /// <summary>
        /// Owning window. The schedule buttons, the PSC switches and the password-rule check all
        /// call into it, so it has to be set before any of those handlers can run; the constructor
        /// assigns it before InitializeComponent for that reason.
        /// </summary>
        public NorraNor_MainWindow MainWindow;
        /// <summary>
        /// Channel labels bound to the channel combo while PSC is off; the PSC-off handler swaps
        /// them in. The list starts empty, and whatever fills it must keep it in step with
        /// bandwidth_list, because both are read with the same combo SelectedIndex.
        /// </summary>
        public List<string> channel6_list = new List<string>
        {
        };

        /// <summary>
        /// Channel labels used while PSC is on. It follows the same index alignment rule with
        /// bandwidthPSC_list as the non-PSC pair does with bandwidth_list.
        /// </summary>
        public List<string> channel6PSC_list = new List<string>
        {
        };

        /// <summary>
        /// One bit set per entry of channel6_list, read by channel index: bit 1 is 20 MHz, bit 2 is
        /// 40 MHz, bit 3 is 80 MHz and the bits above are 160 MHz. Bit 0 is Auto, but only the
        /// frequency-channel handler reads it. An empty list makes the combined mode-and-channel
        /// handler hide every width.
        /// </summary>
        public List<int> bandwidth_list = new List<int>
        {
        };

        /// <summary>
        /// Bit sets for channel6PSC_list. Both width handlers pick this list instead of
        /// bandwidth_list whenever the PSC-on box is checked.
        /// </summary>
        public List<int> bandwidthPSC_list = new List<int>{
        };

        /// <summary>
        /// Change flag that nearly every edit handler sets to true. Nothing in this control clears
        /// it.
        /// </summary>
        public bool bWifitNetworkUpdate = false;
        public bool bSGPWRule = false;
        /// <summary>
        /// While true, the PSC handlers still swap the channel list but skip
        /// SetSmartConnectPagePSCChanged on the main window.
        /// </summary>
        public bool bInitData = false;

        #region//CaretObj
        /// <summary>
        /// Scratch values for ChangeCaretPos: the caret's character rectangle inside the box, and
        /// the box origin in panel coordinates.
        /// </summary>
        Rect Rect_Caret = new Rect();
        Point Point_Caret = new Point();
        /// <summary>
        /// True between TextBox_GotFocus and TextBox_LostFocus. ChangeCaretPos makes the drawn
        /// caret visible only while this is set.
        /// </summary>
        bool GetTextBoxFocus = false;
        /// <summary>
        /// The drawn caret. It starts as a detached Border and is replaced by Border_Caret_white or
        /// Border_Caret_black on each TextBox_GotFocus, so positioning before the first focus moves
        /// a border that is not on screen.
        /// </summary>
        Border Border_Caret = new System.Windows.Controls.Border();
        bool PassFocusOnce = false;
        /// <summary>
        /// Re-entry guard for Password_TextChanged. Writing tbx.Text inside that handler raises
        /// TextChanged again, and while this is true those nested calls do nothing.
        /// </summary>
        private bool ChangeHidden = false;
        /// <summary>
        /// First change of the latest TextChanged event, giving the offset and the added and
        /// removed lengths used to splice StrPassword.
        /// </summary>
        TextChange TextChangeBuffer;
        /// <summary>
        /// When true, Password_TextChanged writes the real key into the box; when false, it writes
        /// asterisks of the same length. The hidden-toggle handlers set it.
        /// </summary>
        bool initpw_textbox = false;
        #endregion //CaretObj

        #endregion

        #region WIFI Common

        /// <summary>
        /// Band code from the constructor. Code here compares it with "2.4G", "5G" and "6G", and
        /// any value other than "2.4G" or "5G" sends the password-rule result to the 6 GHz flag.
        /// </summary>
        private string BandType = "";

        #endregion
        #region PW_Cipher //003

        /// <summary>
        /// Mask source: the displayed mask is a prefix of this string as long as the box text. A
        /// box text longer than this string makes Substring throw; the catch in
        /// Password_TextChanged then logs it and clears ChangeHidden.
        /// </summary>
        private string StrHideSymbol = "****************************************************************";
        /// <summary>
        /// Characters added by the current edit. They are read from the box at the change offset
        /// before the box is re-masked.
        /// </summary>
        private string StrPassword_TextBox = "";
        /// <summary>
        /// The real key text. In masked mode the box holds only asterisks, so this buffer is the
        /// only copy of what was typed. It is shared by every text box whose TextChanged is routed
        /// through Password_TextChanged.
        /// </summary>
        public string StrPassword = "";
        #endregion

        /// <summary>
        /// Both fields are assigned before InitializeComponent. XAML-declared state such as
        /// IsChecked can raise handlers while the tree is being built, and those handlers may read
        /// MainWindow or BandType.
        /// </summary>
        public FENRAVIKRouter_WiFi_Wireless(NorraNor_MainWindow _MainWindow, string _BandType)
        {
            this.MainWindow = _MainWindow;
            this.BandType = _BandType;

            InitializeComponent();
        }

        /// <summary>
        /// Returns the band code given at construction, unchanged.
        /// </summary>
        public string BType()
        {
            return BandType;
        }
        #region Wifi status
        /// <summary>
        /// Any check of the bound control marks the page changed.
        /// </summary>
        private void ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Update_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                this.bWifitNetworkUpdate = true;
            }
        }

        private void ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can fire while InitializeComponent is still building the tree, so both the
            // checkbox and the schedule combo are tested for null before use.
            if (this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto != null && this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto != null)
            {
                this.bWifitNetworkUpdate = true;

                // Turning auto on while rules exist but none is selected picks the first rule. The
                // edit and delete buttons do nothing while SelectedIndex is -1, so this gives them
                // a selection to act on.
                if (this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.Items.Count > 0 && this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex == -1)
                {
                    this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Choosing another schedule rule counts as a page change.
        /// </summary>
        private void cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender != null)
            {
                this.bWifitNetworkUpdate = true;
            }
        }

        /// <summary>
        /// Records the selected rule in the main window and shows the delete warning there; this
        /// method does not remove the rule. The combo index is used directly as an index into
        /// wifischedule_rule, so the combo items must be in the same order as that list.
        /// </summary>
        private void bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete_Click(object sender, RoutedEventArgs e)
        {
            if (this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto != null && this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex != -1)
            {
                this.MainWindow.wifischedule_seletItme = this.MainWindow.wifischedule_rule[this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex];
                this.MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MSG_Wireless_Schedule_Delete_Warning_Content").ToString(), "bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete");
            }

        }

        /// <summary>
        /// Does the same selection hand-off as delete, then opens the main window's schedule
        /// editor. A selection of -1 does nothing.
        /// </summary>
        private void bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_edit_Click(object sender, RoutedEventArgs e)
        {
            if (this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto != null && this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex != -1)
            {
                this.MainWindow.wifischedule_seletItme = this.MainWindow.wifischedule_rule[this.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex];
                this.MainWindow.Schedule_Edit_Open();
            }

        }

        /// <summary>
        /// Adding needs no selected rule, so the main window's add dialog opens directly.
        /// </summary>
        private void bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_add_Click(object sender, RoutedEventArgs e)
        {
            this.MainWindow.Schedule_Add_Open();
        }

        /// <summary>
        /// Adjusts the channel-width choices for the newly chosen wireless mode, but only when
        /// isChannelSupport is set; otherwise this handler only marks the page changed. The band is
        /// identified by comparing the subtitle text with localized resource strings, so the
        /// comparison follows whatever language resources are loaded.
        /// </summary>
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode != null && this.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.Items.Count > 0)
            {
                this.bWifitNetworkUpdate = true;
                
                if (NorraNor_MainWindow.isChannelSupport)
                {
                    // For the 6 GHz subtitle the width group is always shown. Which individual
                    // widths appear is decided by the channel handlers.
                    if (STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text == FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless6").ToString())
                    {
                        this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Visibility = Visibility.Visible;
                    }
                    else if (STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text == FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless24").ToString())
                    {
                        // For 2.4 GHz, mode index 0 hides the whole width group and any other mode
                        // shows it.
                        if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 0)
                        {
                            this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Visibility = Visibility.Visible;
                        }
                    }
                    else if (STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text == FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless5_2").ToString())
                    {
                        // For the second 5 GHz subtitle, mode 0 leaves the widths as they are.
                        // Modes 1 and 2 hide 80 and 160 MHz and fall back to Auto, and every later
                        // mode shows 80, 160 and Auto.
                        if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex != 0)
                        {
                            if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 1 || cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 2)
                            {
                                this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Collapsed;
                                this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Collapsed;
                                this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Visible;
                                // Auto is checked whenever a nonzero mode is chosen, replacing any
                                // earlier width choice.
                                this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                            }
                            else
                            {
                                this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Visible;
                                this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Visible;
                                this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Visible;
                                this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                            }
                        }
                    }
                    else
                    {
                        // Any other subtitle gets the same steps as the branch above but never
                        // touches the 160 MHz option, so that option keeps the visibility another
                        // handler gave it.
                        if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex != 0)
                        {
                            if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 1 || cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 2)
                            {
                                this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Collapsed;
                                this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Visible;
                                this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                            }
                            else
                            {
                                this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Visible;
                                this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Visible;
                                this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any text edit in a bound box marks the page changed.
        /// </summary>
        private void Tbx_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Update_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null)
            {
                this.bWifitNetworkUpdate = true;
            }
        }

        /// <summary>
        /// Password boxes also pass the event on for masking. The flag is set first, and then
        /// Password_TextChanged rewrites the text.
        /// </summary>
        private void Tbx_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_password_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null)
            {
                this.bWifitNetworkUpdate = true;
                Password_TextChanged(sender, e);
            }
        }

        /// <summary>
        /// Index 0 hides the TKIP warning and every cipher, key and key-interval row. Index 2
        /// selects AES and also offers TKIP; any other index selects AES and hides the TKIP choice.
        /// The order of items in the combo therefore decides which security mode gets TKIP.
        /// </summary>
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode != null && this.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.Items.Count > 0)
            {
                this.bWifitNetworkUpdate = true;
                if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex == 0)
                {
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_TKIP_Warning.Visibility = Visibility.Collapsed;
                    this.br_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_TKIP.Visibility = Visibility.Collapsed;
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WPA_Cipher.Visibility = Visibility.Collapsed;
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_SharedKey.Visibility = Visibility.Collapsed;
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Visibility = Visibility.Collapsed;
                }
                else if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex == 2)
                {
                    // AES is checked each time a secured mode is chosen, replacing any earlier
                    // cipher choice.
                    this.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.IsChecked = true;
                    this.br_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_TKIP.Visibility = Visibility.Visible;
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WPA_Cipher.Visibility = Visibility.Visible;
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_SharedKey.Visibility = Visibility.Visible;
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Visibility = Visibility.Visible;
                }
                else
                {
                    this.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.IsChecked = true;
                    this.br_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_TKIP.Visibility = Visibility.Collapsed;
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WPA_Cipher.Visibility = Visibility.Visible;
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_SharedKey.Visibility = Visibility.Visible;
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Swallows wheel input so that scrolling over the combo cannot change the security mode.
        /// </summary>
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Checking TKIP shows its warning row and marks the page changed. The null test covers
        /// calls made before the warning grid exists.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_TKIP_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                if (this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_TKIP_Warning != null)
                {
                    this.bWifitNetworkUpdate = true;
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_TKIP_Warning.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Hides the TKIP warning again. Unlike the Checked handler, this one does not mark the
        /// page changed.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_TKIP_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                if (this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_TKIP_Warning != null)
                {
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_TKIP_Warning.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Hides the drawn caret when the key box loses focus.
        /// </summary>
        private void tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox_LostFocus(sender, e);
        }

        /// <summary>
        /// Unchecking clears initpw_textbox, then re-renders the key box through
        /// Password_TextChanged with a null event. That call replaces the box text with asterisks
        /// matching its current length. The drawn caret is hidden afterwards.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                this.initpw_textbox = false;
                PassFocusOnce = true;
                Password_TextChanged(this.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key, null);
                if (this.Border_Caret != null)
                {
                    this.Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Checking sets initpw_textbox, so the same null-event call writes the real key from
        /// StrPassword into the box in plain text.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                this.initpw_textbox = true;
                PassFocusOnce = true;
                Password_TextChanged(this.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key, null);
                if (this.Border_Caret != null)
                {
                    this.Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Rejects typed input that contains any non-digit character. For example "7" passes, while
        /// "a" or "-" is blocked.
        /// </summary>
        private void tbx_Wireless_Key_Update_Interval_TextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Shows the widths allowed for the selected channel. With isChannelSupport, the choices
        /// come from the channel's bit set, with Auto taken from bit 0. Without it, they come from
        /// fixed per-band channel rules that also resize the width group and pick a default width.
        /// </summary>
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.bWifitNetworkUpdate = true;

            if (NorraNor_MainWindow.isChannelSupport)
            {
                try
                {
                    int channelIndex = this.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex;

                    // Each bandwidth_list entry is a bit set for one channel index. Bit 0 shows
                    // Auto, bit 1 shows 20 MHz, bit 2 shows 40 MHz, bit 3 shows 80 MHz and bit 4
                    // shows 160 MHz. Example: the value 7 (binary 0111) shows Auto, 20 and
                    // 40, and hides 80 and 160. If SelectedIndex is -1 or past the end of the
                    // list, the lookup throws, and the catch only logs it.
                    List<int> bandwidth_buff = ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_On.IsChecked.Value ? bandwidthPSC_list : bandwidth_list;
                    // index holds the Auto bit here, not a list position. Example for the value 26
                    // (binary 11010): Auto 0, 20 MHz 1, 40 MHz 0, 80 MHz 1, 160 MHz 1.
                    int index = bandwidth_buff[channelIndex] % 2;
                    int bw20 = (bandwidth_buff[channelIndex] >> 1) %2;
                    int bw40 = (bandwidth_buff[channelIndex] >> 2) %2;
                    int bw80 = (bandwidth_buff[channelIndex] >> 3) % 2;
                    int bw160 = (bandwidth_buff[channelIndex] >> 4) % 2;

                    // Unlike the combined mode-and-channel handler, this handler shows Auto
                    // straight from bit 0, without checking the wireless mode.
                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = (index == 1) ? Visibility.Visible : Visibility.Collapsed;
                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.Visibility = (bw20 == 1) ? Visibility.Visible : Visibility.Collapsed;
                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = (bw40 == 1) ? Visibility.Visible : Visibility.Collapsed;
                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = (bw80 == 1) ? Visibility.Visible : Visibility.Collapsed;
                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = (bw160 == 1) ? Visibility.Visible : Visibility.Collapsed;
                }
                catch (Exception ex)
                {
                    // Only the stack trace is logged. All lookups come before the visibility
                    // writes, so a failed lookup leaves every option as it was.
                    Log.LibLogWriter(ex.StackTrace);
                }
            }
            else
            {
                // Stays empty when nothing is selected, which sends each band rule below to its
                // show-all branch.
                string selCHfrequency = "";

                try
                {
                    if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem != null)
                    {
                        // The item's ToString is compared with labels such as "CH 165", so the
                        // items must render as exactly those strings.
                        selCHfrequency = cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem.ToString();
                    }
                }
                catch (Exception ex)
                {

                }

                // Each band test below is its own if, not an else-if. On this 5 GHz subtitle,
                // channel 165 hides 40, 80 and Auto and checks 20 MHz; other channels show them
                // and check Auto. The 160 MHz option is not touched here.
                if (STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text == FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless5").ToString())
                {
                    if (selCHfrequency == "CH 165")
                    {
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Collapsed;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Collapsed;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Collapsed;
                        this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;
                        this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked = true;
                    }
                    else
                    {
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Visible;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Visible;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Visible;
                        this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;
                        this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                    }
                }
                // 6 GHz subtitle: channels 225 and 229 allow 20 and 40 MHz, and channel 233 allows
                // only 20 MHz; in both cases 20 MHz is checked. Other channels show every width
                // and check Auto.
                if (STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text == FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless6").ToString())
                {
                    if (selCHfrequency == "CH 225" || selCHfrequency == "CH 229")
                    {
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Visible;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Collapsed;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Collapsed;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Collapsed;
                        this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;        //for UI_ChannelWidth_Checkbox_SingleLine
                        this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;     //for UI_ChannelWidth_Checkbox_SingleLine
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked = true;
                    }
                    else if (selCHfrequency == "CH 233")
                    {
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Collapsed;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Collapsed;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Collapsed;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Collapsed;
                        this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;        //for UI_ChannelWidth_Checkbox_SingleLine
                        this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;     //for UI_ChannelWidth_Checkbox_SingleLine
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked = true;
                    }
                    else
                    {
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Visible;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Visible;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Visible;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Visible;
                        this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;
                        this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                    }
                }
                // Second 5 GHz subtitle: channels 132 to 161 in this list allow up to 80 MHz with
                // no Auto, and 80 MHz is checked. Channel 165 allows only 20 MHz, and every other
                // channel shows all widths with Auto checked.
                if (STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text == FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless5_2").ToString())
                {
                    if (selCHfrequency == "CH 132" ||
                        selCHfrequency == "CH 136" ||
                        selCHfrequency == "CH 140" ||
                        selCHfrequency == "CH 144" ||
                        selCHfrequency == "CH 149" ||
                        selCHfrequency == "CH 153" ||
                        selCHfrequency == "CH 157" ||
                        selCHfrequency == "CH 161")
                    {
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Visible;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Visible;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Collapsed;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Collapsed;
                        this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;
                        this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.IsChecked = true;
                    }
                    else if (selCHfrequency == "CH 165")
                    {
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Collapsed;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Collapsed;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Collapsed;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Collapsed;
                        this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;
                        this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked = true;
                    }
                    else
                    {
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Visible;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Visible;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Visible;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Visible;
                        this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;
                        this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;
                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Switches the channel combo to the PSC list and marks the page changed. From then on, the
        /// width handlers index bandwidthPSC_list because the PSC-on box is checked.
        /// </summary>
        private void ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_On_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                this.bWifitNetworkUpdate = true;

                cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = channel6PSC_list;
                // Resetting to index 0 keeps the selection inside the new list, whose length can
                // differ from the old one.
                cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex = 0;
                if (!bInitData)
                {
                    // Skipped while bInitData is set. Otherwise the new list is passed on to the
                    // main window's smart-connect page with the PSC state true.
                    MainWindow.SetSmartConnectPagePSCChanged(channel6PSC_list, true);
                }
            }
        }

        /// <summary>
        /// Mirror of the PSC-on handler: it uses channel6_list and bandwidth_list and reports the
        /// PSC state as false.
        /// </summary>
        private void ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_Off_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                this.bWifitNetworkUpdate = true;

                cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = channel6_list;
                cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex = 0;
                if (!bInitData)
                {
                    MainWindow.SetSmartConnectPagePSCChanged(channel6_list, false);
                }
            }
        }

        /// <summary>
        /// Runs the combined mode-and-channel handler with no sender. The widths are recomputed for
        /// the current selections, but the step that forces Auto is skipped, because that step
        /// needs a combo as sender.
        /// </summary>
        public void Set_ChannelAndBandwitdh_Init()
        {
            cb_PELRAVELRouter_MainPage_Content_Wireless_WirelessModeAndChannel_SelectionChanged(null, null);
        }

        /// <summary>
        /// Recomputes the width options from both the wireless mode and the channel. With
        /// isChannelSupport, the mode decides which widths it can use and the channel's bit set
        /// decides which it allows; an option shows only when both agree, and Auto shows only if
        /// the channel allows every width the mode uses. Without it, fixed rules keyed on subtitle,
        /// mode index and channel label apply.
        /// </summary>
        private void cb_PELRAVELRouter_MainPage_Content_Wireless_WirelessModeAndChannel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this != null)
            {
                this.bWifitNetworkUpdate = true;

                if (NorraNor_MainWindow.isChannelSupport)
                {
                    try
                    {
                        // The bit-set list follows the PSC-on box, which is the same box the PSC
                        // handlers use to choose the channel list.
                        List<int> bandwidth_buff;

                        if (ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_On.IsChecked.Value)
                            bandwidth_buff = bandwidthPSC_list;
                        else
                            bandwidth_buff = bandwidth_list;

                        if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedItem != null)
                        {
                            bool bAuto = false;
                            bool b20M = false;
                            bool b40M = false;
                            bool b80M = false;
                            bool b160M = false;

                            // The selected mode label is looked up by value in these arrays in the
                            // order 2.4, 5, 6 GHz. A label present in more than one array is
                            // therefore treated as belonging to the first array that holds it. A
                            // missing resource gives null, and that band is skipped.
                            string[] n_WirelessMode24Index = (string[])TryFindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless24_WirelessMode_Method");
                            string[] n_WirelessMode5Index = (string[])TryFindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless5_WirelessMode_Method");
                            string[] n_WirelessMode6Index = (string[])TryFindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless6_WirelessMode_Method");

                            string StrWirelessItem = cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedItem.ToString();

                            // 2.4 GHz modes: any mode after the first can use Auto, 20 and 40 MHz,
                            // but never 80 or 160. The first mode (index 0) allows nothing, and
                            // the reset below states that explicitly.
                            if (n_WirelessMode24Index != null && Array.IndexOf(n_WirelessMode24Index, StrWirelessItem) >= 0)
                            {
                                bAuto = Array.IndexOf(n_WirelessMode24Index, StrWirelessItem) > 0;
                                b20M = Array.IndexOf(n_WirelessMode24Index, StrWirelessItem) > 0;
                                b40M = Array.IndexOf(n_WirelessMode24Index, StrWirelessItem) > 0;
                                b80M = false;
                                b160M = false;
                                if (n_WirelessMode24Index[0] == StrWirelessItem)
                                {
                                    bAuto = false;
                                    b20M = false;
                                    b40M = false;
                                    b80M = false;
                                    b160M = false;
                                }


                            }
                            else if (n_WirelessMode5Index != null && Array.IndexOf(n_WirelessMode5Index, StrWirelessItem) >= 0)
                            {
                                // 5 GHz modes: indices 1 and above get Auto, 20 and 40, and
                                // indices 3 and above also get 80; 160 is allowed only when
                                // BandType is "6G". Example: index 4 on a "5G" band gives Auto,
                                // 20, 40 and 80, while index 2 ends with Auto, 20 and 40 through
                                // the override below.
                                bAuto = Array.IndexOf(n_WirelessMode5Index, StrWirelessItem) > 0;
                                b20M = Array.IndexOf(n_WirelessMode5Index, StrWirelessItem) > 0;
                                b40M = Array.IndexOf(n_WirelessMode5Index, StrWirelessItem) > 0;
                                b80M = Array.IndexOf(n_WirelessMode5Index, StrWirelessItem) > 2;
                                if (BandType == "6G")
                                {
                                    b160M = true;
                                }
                                else
                                {
                                    b160M = false;
                                }
                                // Index 0 allows nothing. Indices 1 and 2 are pinned to Auto, 20
                                // and 40, overriding the 80 and 160 values set above.
                                if (n_WirelessMode5Index[0] == StrWirelessItem)
                                {
                                    bAuto = false;
                                    b20M = false;
                                    b40M = false;
                                    b80M = false;
                                    b160M = false;
                                }
                                else if (n_WirelessMode5Index[1] == StrWirelessItem || n_WirelessMode5Index[2] == StrWirelessItem)
                                {
                                    bAuto = true;
                                    b20M = true;
                                    b40M = true;
                                    b80M = false;
                                    b160M = false;
                                }


                            }
                            else if (n_WirelessMode6Index != null && Array.IndexOf(n_WirelessMode6Index, StrWirelessItem) >= 0)
                            {
                                // 6 GHz modes allow every width, so the channel's bits alone
                                // decide what shows.
                                bAuto = true;
                                b20M = true;
                                b40M = true;
                                b80M = true;
                                b160M = true;
                            }
                            else
                            {
                                // A label found in none of the arrays allows nothing, so every
                                // width option and the group end up hidden.
                                bAuto = false;
                                b20M = false;
                                b40M = false;
                                b80M = false;
                                b160M = false;
                            }

                            // An empty selection is moved to the first channel so there is an
                            // index to look up.
                            if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem == null)
                            {
                                cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex = 0;
                            }

                            // Falls back to 0 if the selection is still -1, for example when the
                            // channel list is empty. An index past the end of a non-empty bit-set
                            // list throws, and the catch below logs it.
                            int channelIndex = cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex >= 0 ? cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex : 0;
                            // All flags start at 0, so an empty bit-set list leaves every option
                            // hidden.
                            int n_Channelwidth_BWauto = 0;
                            int n_Channelwidth_BW20 = 0;
                            int n_Channelwidth_BW40 = 0;
                            int n_Channelwidth_BW80 = 0;
                            int n_Channelwidth_BW160 = 0;

                            if (bandwidth_buff.Count > 0)
                            {
                                // Bit 0 is not read here. Auto is worked out from the other bits
                                // instead.
                                n_Channelwidth_BW20 = (bandwidth_buff[channelIndex] >> 1) % 2;
                                n_Channelwidth_BW40 = (bandwidth_buff[channelIndex] >> 2) % 2;
                                n_Channelwidth_BW80 = (bandwidth_buff[channelIndex] >> 3) % 2;
                                // Shifting by 3 and halving gives the value shifted right by 4.
                                // For values up to 31 that equals bit 4: 24 (binary 11000) gives 3
                                // / 2 = 1, and 15 gives 1 / 2 = 0.
                                n_Channelwidth_BW160 = (bandwidth_buff[channelIndex] >> 3) / 2;
                                // Auto stays 0 as soon as the mode uses a width that the channel
                                // lacks. Example: the mode allows 20, 40 and 80 and the channel
                                // value is 6 (20 and 40 only); the 80 test finds bit 3 clear, so
                                // Auto is hidden. With the value 14, every test passes and Auto
                                // becomes 1.
                                if (n_Channelwidth_BW20 != 1 && b20M == true)
                                {
                                    n_Channelwidth_BWauto = 0;
                                }
                                else if (n_Channelwidth_BW40 != 1 && b40M == true)
                                {
                                    n_Channelwidth_BWauto = 0;
                                }
                                else if (n_Channelwidth_BW80 != 1 && b80M == true)
                                {
                                    n_Channelwidth_BWauto = 0;
                                }
                                else if (n_Channelwidth_BW160 != 1 && b160M == true)
                                {
                                    n_Channelwidth_BWauto = 0;
                                }
                                else
                                {
                                    n_Channelwidth_BWauto = 1;
                                }
                            }

                            // Each width option shows only when the channel allows it and the mode
                            // can use it. Auto additionally needs bAuto.
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = (n_Channelwidth_BWauto == 1 && bAuto == true) ? Visibility.Visible : Visibility.Collapsed;
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.Visibility = (n_Channelwidth_BW20 == 1 && b20M == true) ? Visibility.Visible : Visibility.Collapsed;
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = (n_Channelwidth_BW40 == 1 && b40M == true) ? Visibility.Visible : Visibility.Collapsed;
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = (n_Channelwidth_BW80 == 1 && b80M == true) ? Visibility.Visible : Visibility.Collapsed;
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = (n_Channelwidth_BW160 == 1 && b160M == true) ? Visibility.Visible : Visibility.Collapsed;

                            // If no option is visible, the whole group is hidden. Otherwise the
                            // group takes the taller layout when 80 or 160 MHz is shown, and the
                            // single-line layout when only Auto, 20 or 40 are shown.
                            if (ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility == Visibility.Collapsed &&
                                ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.Visibility == Visibility.Collapsed &&
                                ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility == Visibility.Collapsed &&
                                ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility == Visibility.Collapsed &&
                                ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility == Visibility.Collapsed)
                            {
                                this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                if (ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility == Visibility.Visible || ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility == Visibility.Visible)
                                {
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;        //for UI_ChannelWidth_Checkbox_SingleLine
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;     //for UI_ChannelWidth_Checkbox_SingleLine
                                }
                                else
                                {
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;        //for UI_ChannelWidth_Checkbox_SingleLine
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;     //for UI_ChannelWidth_Checkbox_SingleLine
                                }
                                this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Visibility = Visibility.Visible;
                            }

                            // A real change of channel or mode resets the choice to Auto. Calls
                            // from Set_ChannelAndBandwitdh_Init pass a null sender and keep the
                            // current choice.
                            if (sender != null)
                            {
                                if (sender == this.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel || sender == this.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode)
                                {
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                                }
                            }

                            // If the checked width has just been hidden, Auto is checked instead,
                            // even when Auto itself is hidden in this pass.
                            if ((this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.Visibility != Visibility.Visible && this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked.Value) ||
                                (this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility != Visibility.Visible && this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.IsChecked.Value) ||
                                (this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility != Visibility.Visible && this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.IsChecked.Value) ||
                                (this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility != Visibility.Visible && this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.IsChecked.Value))
                            {
                                this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                            }
                            else if (this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility != Visibility.Visible)
                            {
                                // If Auto is hidden but checked, the widest visible width is
                                // checked instead: 160 first, then 80, then 40, and otherwise 20
                                // MHz.
                                if (this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked.Value)
                                {
                                    if (this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility == Visibility.Visible)
                                    {
                                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.IsChecked = true;
                                    }
                                    else if (this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility == Visibility.Visible)
                                    {
                                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.IsChecked = true;
                                    }
                                    else if (this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility == Visibility.Visible)
                                    {
                                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.IsChecked = true;
                                    }
                                    else
                                    {
                                        this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked = true;
                                    }
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any failure is only logged, such as a channel index past the end of the
                        // bit-set list or a null IsChecked on the PSC box. Options already changed
                        // in this pass stay as they are.
                        Log.LibLogWriter(ex.StackTrace);
                    }
                }
                else
                {
                    // Without channel support, the rules below read the selected channel label, so
                    // an empty selection is first moved to index 0.
                    if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem == null)
                    {
                        cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex = 0;
                    }

                    // The 6 GHz subtitle uses the same channel rules as the frequency-channel
                    // handler, whatever the wireless mode.
                    if (STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text == FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless6").ToString())
                    {
                        if ((string)cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem == "CH 225" || (string)cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem == "CH 229")
                        {
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Visible;
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Collapsed;
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Collapsed;
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Collapsed;
                            this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;        //for UI_ChannelWidth_Checkbox_SingleLine
                            this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;     //for UI_ChannelWidth_Checkbox_SingleLine
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked = true;
                        }
                        else if ((string)cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem == "CH 233")
                        {
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Collapsed;
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Collapsed;
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Collapsed;
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Collapsed;
                            this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;        //for UI_ChannelWidth_Checkbox_SingleLine
                            this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;     //for UI_ChannelWidth_Checkbox_SingleLine
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked = true;
                        }
                        else
                        {
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Visible;
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Visible;
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Visible;
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Visible;
                            this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;
                            this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;
                            this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                        }
                    }
                    else if (STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text == FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless24").ToString())
                    {
                        // the 2.4 GHz band keeps its current channel widths
                    }
                    else if (STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text == FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless5_2").ToString())
                    {
                        // Second 5 GHz subtitle: mode index 0 changes nothing. For modes 1 and 2,
                        // channel 165 leaves only 20 MHz; other channels show 40 and Auto, hide 80
                        // and 160, and check Auto.
                        if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex != 0)
                        {
                            if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 1 || cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 2)
                            {
                                if ((string)cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem == "CH 165")
                                {
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Collapsed;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Collapsed;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Collapsed;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Collapsed;
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;        //for UI_ChannelWidth_Checkbox_SingleLine
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;     //for UI_ChannelWidth_Checkbox_SingleLine
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked = true;
                                }
                                else
                                {
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Visible;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Collapsed;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Collapsed;
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Visible;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                                }
                            }
                            else
                            {
                                // Later modes: channel 165 gives 20 MHz only, and channels 132 to
                                // 161 give up to 80 MHz without Auto, with 80 checked. The
                                // remaining channels show every width with Auto checked.
                                if ((string)cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem == "CH 165")
                                {
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Collapsed;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Collapsed;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Collapsed;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Collapsed;
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;        //for UI_ChannelWidth_Checkbox_SingleLine
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;     //for UI_ChannelWidth_Checkbox_SingleLine
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked = true;
                                }
                                else if ((string)cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem == "CH 132" ||
                                        (string)cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem == "CH 136" ||
                                        (string)cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem == "CH 140" ||
                                        (string)cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem == "CH 144" ||
                                        (string)cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem == "CH 149" ||
                                        (string)cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem == "CH 153" ||
                                        (string)cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem == "CH 157" ||
                                        (string)cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem == "CH 161")
                                {
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Visible;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Visible;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Collapsed;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Collapsed;
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;        //for UI_ChannelWidth_Checkbox_SingleLine
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;     //for UI_ChannelWidth_Checkbox_SingleLine
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.IsChecked = true;
                                }
                                else
                                {
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Visible;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Visible;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Visible;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Visible;
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                                }
                            }
                        }
                    }
                    else if (this.STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text == FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless5").ToString() || this.STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text == FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless5_1").ToString())
                    {
                        // First 5 GHz subtitle or its variant: same pattern as the branch above,
                        // but the 160 MHz option is never touched and there is no separate case
                        // for channels 132 to 161. Modes 1 and 2 on channels other than 165 show
                        // 40 and Auto and hide 80.
                        if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex != 0)
                        {
                            if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 1 || cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 2)
                            {
                                if ((string)cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem == "CH 165")
                                {
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Collapsed;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Collapsed;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Collapsed;
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked = true;
                                }
                                else
                                {
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Visible;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Collapsed;
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Visible;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                                }
                            }
                            else
                            {
                                if ((string)cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem == "CH 165")
                                {
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Collapsed;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Collapsed;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Collapsed;
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked = true;
                                }
                                else
                                {
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Visible;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Visible;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Visible;
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;
                                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;
                                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets the WPA cipher row height from the measured height of its text. A height of 120 or
        /// more gives the tall layout, anything between 0 and 120 gives the single-line layout, and
        /// 0 (not yet measured) changes nothing.
        /// </summary>
        private void STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WPA_Cipher_SizeChange(object sender, SizeChangedEventArgs e)
        {
            if (sender != null)
            {
                TextBlock textbox = sender as TextBlock;
                if (textbox.ActualHeight >= 120)
                {
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WPA_Cipher.Height = 205;
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WPA_Cipher_sub.Height = 200;
                }
                else if (textbox.ActualHeight > 0 && textbox.ActualHeight < 120)
                {
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WPA_Cipher.Height = 105;
                    this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WPA_Cipher_sub.Height = 100;
                }
            }
        }

        /// <summary>
        /// Moves the text block down less as its height grows. A height of 120 or more gives a top
        /// margin of 0, 80 up to 120 gives 9, and above 0 but under 80 gives 29. Example: a block
        /// 90 high gets Thickness(349, 9, 0, 0). The left margin is always 349.
        /// </summary>
        private void tb_Margin_modifhy_SizeChange(object sender, SizeChangedEventArgs e)
        {
            if (sender != null)
            {
                TextBlock textbox = sender as TextBlock;
                if (textbox.ActualHeight >= 120)
                {
                    textbox.Margin = new Thickness(349, 0, 0, 0);
                }
                else if (textbox.ActualHeight >= 80 && textbox.ActualHeight < 120)
                {
                    textbox.Margin = new Thickness(349, 9, 0, 0);
                }
                else if (textbox.ActualHeight > 0 && textbox.ActualHeight < 80)
                {
                    textbox.Margin = new Thickness(349, 29, 0, 0);
                }
            }
        }


       

        /// <summary>
        /// Shows the password-rule popup grid; the paired Hide handler collapses it. Any exception
        /// is ignored.
        /// </summary>
        private void WPA_PWRule_Popup_Show(object sender, MouseEventArgs e)
        {
            try
            {
                gr_WPA_PWRule_Popup.Visibility = Visibility.Visible;
            }
            catch (Exception ex) { }
        }

        private void WPA_PWRule_Popup_Hide(object sender, MouseEventArgs e)
        {
            try
            {
                gr_WPA_PWRule_Popup.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex) { }
        }
        #endregion

        /// <summary>
        /// Checking the password-changed box marks the page changed.
        /// </summary>
        private void ch_PELRAVELRouter_Content_WiFiSetting_Wireless_password_changed_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                this.bWifitNetworkUpdate = true;
            }
        }
        #region //CaretPos
        /// <summary>
        /// When a text box gains focus, puts the caret after the last character with nothing
        /// selected.
        /// </summary>
        private void tbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    TextBox tbx = sender as TextBox;
                    tbx.Select(tbx.Text.Length, 0);
                }
                catch { }
            }
        }

        /// <summary>
        /// Puts a password box's caret at the end through SetPbxSelect. Any failure, including a
        /// missing method, is swallowed by the empty catch.
        /// </summary>
        private void pbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    var pbx = sender as PasswordBox;
                    SetPbxSelect(pbx, pbx.Password.Length, 0);
                }
                catch { }
            }
        }
        private void SetPbxSelect(PasswordBox _pbx, int _startpos, int _length)
        {
            // Looks up the non-public instance method named Select and invokes it with a start and
            // a length. If no such method exists, GetMethod returns null and the call throws, so
            // callers must catch it.
            _pbx.GetType().GetMethod("Select", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_pbx, new object[] { _startpos, _length });
        }


        /// <summary>
        /// Keeps the drawn caret on the real caret position every time the selection moves.
        /// </summary>
        public void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Places Border_Caret over the text box caret. The caret rectangle inside the box plus the
        /// box origin in the panel grid gives the grid position. The border is shortened by 8 and
        /// moved down 4. Example: box origin (100, 40) and caret rect X 12, Y 2, height 24 give a
        /// border 16 high at margin (112, 46).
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
                // An infinite X or Y means no usable rectangle (Rect.Empty carries infinite
                // coordinates), so the caret is left untouched.
                if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
                {
                    // The border is shown only while a box has focus. Selection changes without
                    // focus move the border but keep it hidden.
                    if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                    {
                        Border_Caret.Visibility = Visibility.Visible;
                    }
                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless);
                    Border_Caret.Height = Rect_Caret.Height - 8;
                    Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
                    TextBoxBuffer.Focus();
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(" WiFi CaretPos:" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Chooses the white or black caret border for the UI platform code, then positions it.
        /// Codes 1, 3, 6, 8 and 11 use white; 2, 4, 5, 7, 9 and 10, and any other value, use black.
        /// </summary>
        public void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Set before ChangeCaretPos, which only shows the border while this flag is true.
            GetTextBoxFocus = true;
            try
            {
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 6)
                {
                    Border_Caret = this.Border_Caret_white;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 4 || DataCenter.PlatformInfo.UI_Platform == 5)
                {
                    Border_Caret = this.Border_Caret_black;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    Border_Caret = this.Border_Caret_black;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 8)
                {
                    Border_Caret = this.Border_Caret_white;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 9)
                {
                    Border_Caret = this.Border_Caret_black;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    Border_Caret = this.Border_Caret_black;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    Border_Caret = this.Border_Caret_white;
                }
                else
                {
                    Border_Caret = this.Border_Caret_black;
                }
                // A sender that is not a TextBox becomes null here, and ChangeCaretPos then
                // returns at once.
                ChangeCaretPos(sender as TextBox);
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.StackTrace);
            }
        }

        /// <summary>
        /// Clears the focus flag and hides the current caret border. The next focus picks a border
        /// and positions it again.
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
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.StackTrace);
                }
            }
        }
        #endregion //CaretPos

        #region //Wireless_Password RealTime
        /// <summary>
        /// Keeps StrPassword as the real key while the box shows either that key or asterisks. With
        /// an event, only the first change is applied: removed characters are cut from StrPassword
        /// at the offset, then the added characters, read from the box, are inserted there, and
        /// after each step the box is rewritten and the caret moved. With a null event, the box is
        /// only re-rendered from StrPassword.
        /// </summary>
        private void Password_TextChanged(object sender, TextChangedEventArgs e) //003
        {
            TextBox tbx = sender as TextBox;
            if (tbx != null)
            {
                try
                {
                    // Writes to tbx.Text below raise TextChanged again, and while ChangeHidden is
                    // true those nested calls skip all work.
                    if (ChangeHidden == false)
                    {
                        // to prevent StackOverflow
                        ChangeHidden = true;

                        if (e != null)
                        {
                            TextChangeBuffer = e.Changes.FirstOrDefault(); //get text Change detail

                            // Read before the box is rewritten, because afterwards the box holds
                            // only asterisks. Example: with StrPassword "abcd" and box "****",
                            // typing X at offset 2 gives the box "**X**" and the added text "X".
                            StrPassword_TextBox = tbx.Text.Substring(TextChangeBuffer.Offset, TextChangeBuffer.AddedLength); //read add text

                            // Removal runs first, so a replace (select, then type) is handled as a
                            // cut followed by an insert at the same offset. Example: selecting
                            // "bc" in "abcd" and typing Z gives offset 1, removed 2, added 1;
                            // StrPassword becomes "ad" here and "aZd" after the insert.
                            if (TextChangeBuffer.RemovedLength > 0) //delete Key from text or long key process
                            {
                                if (string.IsNullOrEmpty(tbx.Text)) //clear all text
                                {
                                    StrPassword = "";
                                }
                                else //replace Text to PW string
                                {
                                    // Cuts RemovedLength characters out of StrPassword at the
                                    // offset. The box text has already lost those characters.
                                    StrPassword = StrPassword.Substring(0, TextChangeBuffer.Offset) + StrPassword.Substring(TextChangeBuffer.Offset + TextChangeBuffer.RemovedLength);
                                }

                                if (initpw_textbox)
                                {
                                    tbx.Text = StrPassword;
                                }
                                else
                                {
                                    // The mask length uses the box text as it is now, which
                                    // already reflects the whole edit.
                                    tbx.Text = StrHideSymbol.Substring(0, tbx.Text.Length);
                                }

                                // Setting Text resets the caret, so it is put back at the cut
                                // position.
                                tbx.CaretIndex = TextChangeBuffer.Offset; //move caret step back
                            }

                            // Inserting into an empty buffer just takes the added text; otherwise
                            // the added text is spliced in at the offset. Continuing the typing
                            // example, "ab" + "X" + "cd" gives "abXcd", the box becomes five
                            // asterisks, and the caret sits at 3.
                            if (TextChangeBuffer.AddedLength > 0) //add key or paste process
                            {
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
                                    tbx.Text = StrPassword;
                                }
                                else
                                {
                                    tbx.Text = StrHideSymbol.Substring(0, tbx.Text.Length);
                                }

                                tbx.CaretIndex = TextChangeBuffer.Offset + TextChangeBuffer.AddedLength; //move caret step forward
                            }
                            // IMDA pre-shared key rule and SSID rule
                            if (tbx == tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key && NorraNor_MainWindow.isphase2Support && NorraNor_MainWindow.isIMDAusingCountry)
                            {
                                try
                                {
                                    // Runs only for the pre-shared key box, and only when both
                                    // static flags are set. The full key is checked together with
                                    // the current SSID text and the four rule text blocks, the
                                    // result goes into this band's flag, and the main window then
                                    // updates the save button. Any exception leaves the flag and
                                    // the button as they were.
                                    bool allPWrulepass = MainWindow.PW_allRule_Pass(StrPassword, tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text, tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_1, tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_2, tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_3, tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_4);
                                    // Any BandType other than "2.4G" or "5G" stores the result in
                                    // the 6 GHz flag.
                                    if (BandType == "2.4G")
                                    {
                                        MainWindow.isWifi2GPWPass = allPWrulepass;
                                    }
                                    else if (BandType == "5G")
                                    {
                                        MainWindow.isWifi5GPWPass = allPWrulepass;
                                    }
                                    else
                                    {
                                        MainWindow.isWifi6GPWPass = allPWrulepass;
                                    }
                                    MainWindow.setWifiSavebtnEnable();
                                }
                                catch (Exception exRule)
                                {

                                }
                            }
                        }
                        else
                        {
                            // Null-event path used by the hide toggles: writes the real key, or
                            // asterisks as long as the current box text.
                            if (initpw_textbox)
                            {
                                tbx.Text = StrPassword;
                            }
                            else
                            {
                                tbx.Text = StrHideSymbol.Substring(0, tbx.Text.Length);
                            }
                        }
                        // Cleared only after every write, so the next user edit is processed
                        // again.
                        ChangeHidden = false;
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.StackTrace);
                    // Also cleared on failure; otherwise the guard would make every later edit
                    // skip its work.
                    ChangeHidden = false;
                }
            }
        }


        #endregion

    }
}
