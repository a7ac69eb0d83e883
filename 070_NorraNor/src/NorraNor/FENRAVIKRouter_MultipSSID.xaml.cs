/*
 * A user control holding the settings form for two extra wireless networks, numbered 1 and 2 in
 * the element names, and reacting to edits on it. Each handler that sees a change sets the public
 * flag bMultipNetworkUpdate, and nothing in this class clears it. Security-mode choices decide
 * which cipher, key and interval groups are shown. Each pre-shared key lives in a password box and
 * a plain text box whose contents are copied across when the show-key toggle flips. Focus handlers
 * move the caret to the end of the text, and mouse handlers show or hide a password-rule popup.
 */
using System.Linq;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace NorraNor
{
    public partial class FENRAVIKRouter_MultipSSID : UserControl
    {
        /// <summary>
        /// Reference to the owning window passed in by the constructor; none of the handlers below
        /// reads it.
        /// </summary>
        public NorraNor_MainWindow MainWindow = null;


        public FENRAVIKRouter_MultipSSID(NorraNor_MainWindow _MainWindow)
        {
            // Assigned before InitializeComponent, so the reference is already set if any handler
            // fires while the XAML is loading.
            MainWindow = _MainWindow;
            InitializeComponent();
        }

        /// <summary>
        /// Dirty flag: starts false, and any change to a checkbox, text box, combo box or cipher
        /// option here sets it to true. It stays true until code outside this class resets it.
        /// </summary>
        public bool bMultipNetworkUpdate = false;
        #region //---20220806 - Add helios guest network need add content --
        /// <summary>
        /// Shared Checked handler for the setting checkboxes; it only marks the form changed and
        /// does not look at the new state.
        /// </summary>
        private void ch_PELRAVELRouter_Content_WiFiSetting_MultipSSID_Setting_Update_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null) { bMultipNetworkUpdate = true; }
        }

        /// <summary>
        /// Any text edit, including clearing a box to empty, marks the form changed.
        /// </summary>
        private void Tbx_PELRAVELRouter_Content_WiFiSetting_MultipSSID_Setting_Update_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null) { bMultipNetworkUpdate = true; }
        }

        private void cb_PELRAVELRouter_Content_WiFiSetting_MultipSSID_Setting_Radio_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender != null) { bMultipNetworkUpdate = true; }
        }
        #endregion

        /// <summary>
        /// Shows network 1's key in clear: the password box is hidden and its Password is copied
        /// into the text box, so the visible text matches what was typed.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Visibility = Visibility.Hidden;
            tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Visibility = Visibility.Visible;
            tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Text =
                pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password;
        }

        /// <summary>
        /// Reverse of the Checked handler: edits made in the clear text box are copied back into
        /// the password box before it is shown again.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key_Hidden_UnChecked(object sender, RoutedEventArgs e)
        {
            tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Visibility = Visibility.Hidden;
            pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Visibility = Visibility.Visible;
            pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password =
                tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Text;
        }


        /// <summary>
        /// Keeps the password box in step while the clear text box is the one being edited, so the
        /// two do not disagree when the toggle is not flipped.
        /// </summary>
        private void tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password =
                tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Text;
        }

        /// <summary>
        /// Blocks non-digit typing in the key update interval box. For example, "7" passes, while
        /// "a" or "-" matches the pattern and is dropped.
        /// </summary>
        private void tbx_Wireless_Key_Update_Interval_TextInput(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]+"); //regex that matches disallowed text
            // Setting Handled to true stops the typed text from reaching the box; an empty or
            // all-digit text leaves it false.
            e.Handled = regex.IsMatch(e.Text);
        }


        /// <summary>
        /// Sets which network 2 security groups are visible from the selected mode index. Index 0
        /// hides the cipher, key and interval groups. Index 2 shows them all, including the TKIP
        /// option. Any other index shows them but hides the TKIP option.
        /// </summary>
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips everything, the dirty flag included, when the combo box field is not yet set
            // or has no items.
            if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode != null &&
                cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.Items.Count > 0)
            {
                bMultipNetworkUpdate = true;
                if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex == 0)
                {
                    br_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_WPA_Cipher_TKIP.Visibility = Visibility.Hidden;
                    gr_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher.Visibility = Visibility.Hidden;
                    gr_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_Pre_SharedKey.Visibility = Visibility.Hidden;
                    gr_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_Key_Update_Interval.Visibility = Visibility.Hidden;
                }
                else
                {
                    if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex == 2)
                    {
                        // AES is checked each time a secured mode is picked, so a cipher is always
                        // selected after the switch.
                        ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.IsChecked = true;
                        br_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_WPA_Cipher_TKIP.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_Pre_SharedKey.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_Key_Update_Interval.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Same AES default as index 2, but the TKIP border is hidden, so TKIP
                        // cannot be picked in this mode.
                        ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.IsChecked = true; ;
                        br_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_WPA_Cipher_TKIP.Visibility = Visibility.Hidden;
                        gr_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_Pre_SharedKey.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_Key_Update_Interval.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Copies network 2's clear key text into its password box when the text box loses focus.
        /// </summary>
        private void tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password =
                tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Text;
        }

        /// <summary>
        /// Network 2 version of the show-key toggle: it copies the password into the text box and
        /// swaps which box is visible.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Visibility = Visibility.Hidden;
            tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Visibility = Visibility.Visible;
            tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Text =
                pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password;
        }

        /// <summary>
        /// Copies the clear text back into network 2's password box and makes that box visible
        /// again.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Visibility = Visibility.Hidden;
            pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Visibility = Visibility.Visible;
            pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password =
                tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Text;
        }

        /// <summary>
        /// Mirrors the network 2 handler for network 1: index 0 hides the secured groups, index 2
        /// adds the TKIP option, and other indices show the groups without TKIP, with AES checked
        /// in both secured cases.
        /// </summary>
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode != null &&
                cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.Items.Count > 0)
            {
                bMultipNetworkUpdate = true;
                if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex == 0)
                {
                    br_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_WPA_Cipher_TKIP.Visibility = Visibility.Hidden;
                    gr_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher.Visibility = Visibility.Hidden;
                    gr_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_Pre_SharedKey.Visibility = Visibility.Hidden;
                    gr_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_Key_Update_Interval.Visibility = Visibility.Hidden;
                }
                else
                {
                    if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex == 2)
                    {
                        ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.IsChecked = true;
                        br_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_WPA_Cipher_TKIP.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_Pre_SharedKey.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_Key_Update_Interval.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.IsChecked = true; ;
                        br_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_WPA_Cipher_TKIP.Visibility = Visibility.Hidden;
                        gr_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_Pre_SharedKey.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_Key_Update_Interval.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// One handler serves the TKIP options of both networks; it works out which network from
        /// the sender's name and shows that network's TKIP warning.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_TKIP_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                bMultipNetworkUpdate = true;
                // The cast uses "as", so a sender that is not a RadioButton gives null here.
                string SenderName = (sender as RadioButton).Name;
                // The name must match the XAML name exactly; any other sender still sets the flag
                // but changes no warning.
                if (SenderName == "ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_TKIP")
                {
                    if (gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_TKIP_Warning != null)
                    { gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_TKIP_Warning.Visibility = Visibility.Visible; }
                  
                }
                else
                {
                    // The null check covers the warning element not existing yet when the event
                    // fires.
                    if (SenderName == "ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_TKIP")
                    {
                        if (gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_TKIP_Warning != null)
                        { gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_TKIP_Warning.Visibility = Visibility.Visible; }
                    
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of the Checked handler: when TKIP is turned off, for example because the
        /// mode handlers check AES, the matching network's warning is hidden.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_TKIP_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                bMultipNetworkUpdate = true;
                string SenderName = (sender as RadioButton).Name;
                if (SenderName == "ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_TKIP" )
                {
                    if (gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_TKIP_Warning != null)
                    { gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_TKIP_Warning.Visibility = Visibility.Hidden; }
                }
                else
                {
                    if (SenderName == "ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_TKIP")
                    {
                        if (gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_TKIP_Warning != null)
                        { gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_TKIP_Warning.Visibility = Visibility.Hidden; }
                    }
                    
                }
            }
        }

        //--WPA-PE INFO Popup--
        #region //---From WAPE rule to show----
        private void WPA_PWRule_Popup_Show(object sender, MouseEventArgs e)
        {
            // Shown while the mouse is over the source element; any exception is swallowed.
            try { gr_WPA_PWRule_Popup.Visibility = Visibility.Visible; }
            catch { }
        }
        #endregion
        #region //---From WAPE rule hide hide----
        /// <summary>
        /// Hides the password-rule popup again when the mouse leaves.
        /// </summary>
        private void WPA_PWRule_Popup_Hide(object sender, MouseEventArgs e)
        {
            try { gr_WPA_PWRule_Popup.Visibility = Visibility.Hidden; }
            catch { }
        }
        #endregion

        #region //---UC Multipe SSID TextBox - TextBox Click Select Text Function--
        /// <summary>
        /// Moves the caret to the end of the text with nothing selected. For example, with text
        /// "abc" the selection starts at 3 and has length 0.
        /// </summary>
        private void tbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                // If the sender is not a TextBox, "as" gives null, and the exception that follows
                // is caught and ignored.
                try { (sender as TextBox).Select((sender as TextBox).Text.Length, 0); } catch { }
            }
        }
        #endregion

        #region //---UC Multipe SSID PasswordBox - PasswordBox Click Select Text Function--
        /// <summary>
        /// Puts the caret after the last password character, the same way the text box handler
        /// does.
        /// </summary>
        private void pbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try {
                    PasswordBox _pbx = sender as PasswordBox;
                    // A password of length 8 gives start 8 and length 0, so the caret lands at the
                    // end with nothing selected.
                    SetPbxSelect(_pbx, _pbx.Password.Length, 0);
                } 
                catch { }
            }            
        }
        /// <summary>
        /// Selects a range in a PasswordBox by calling its non-public Select method, found by name
        /// through reflection.
        /// </summary>
        private void SetPbxSelect(PasswordBox _pbx, int _startpos, int _length)
        {
            // GetMethod looks for an instance, non-public method named "Select" and Invoke passes
            // the start and length as boxed ints. If the method is not found, the resulting
            // exception is caught by the caller's catch.
            _pbx.GetType().GetMethod(
                "Select",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(_pbx, new object[] { _startpos, _length });
        }
        #endregion


    }
}
