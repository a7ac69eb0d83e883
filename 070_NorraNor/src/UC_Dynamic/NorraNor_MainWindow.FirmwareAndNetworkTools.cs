/*
 * Event handlers for a router control page's firmware upgrade, network tools and administration
 * tabs, plus two password-rule helpers that return a bool. Most handlers switch Visibility among
 * sibling grids, either named elements on this control or grids inside child controls held in the
 * _child_ fields. They then call API_Query_Loading with the triggering control's name as a string
 * key. Actions that upload, restore defaults or reboot instead pass a warning text from resources
 * and a button name to InvalidMessageShow. The firmware file picker and the export folder picker
 * disable this control while open and re-enable it in a finally block; the firmware picker is
 * started from a background task that uses _lockFlag and hands the dialog back to the UI thread.
 */
using System;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Win32;
using CommonAPI;
using static CommonAPI.CommonAPI.CommonLib;
using static CommonAPI.CommonAPI.JSON;           // JSONstring
using static CommonAPI.CommonAPI.JSON_Object;
using static CommonAPI.CommonAPI.LocalResource;
using static CommonAPI.CommonAPI.LogAction;
using static CommonAPI.CommonAPI.LogAction.WriteLog_Class;
using static CommonAPI.CommonAPI.ManageData;
using static CommonAPI.CommonAPI.MappingPath;
using static CommonAPI.CommonAPI.MappingPath.BasePath_Check;        // Base Path
using static CommonAPI.CommonAPI.MappingPath.Path_Check;            // Ini Setting Name
using static CommonAPI.CommonAPI.PhysicalAddress;
using static CommonAPI.CommonAPI.StringEncode;
using static CommonAPI.CommonAPI.WinRTSetForegroundWindow;
using static CommonAPI.CommonAPI.WinRTSetForegroundWindow.User32;
using static CommonAPI.CommonAPI.WinUpdate_API;
using static CommonAPI.CommonAPI.XMLDataModel;
using System.Resources;
using System.Security.Policy;
namespace UC_Dynamic
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        #region (4) Check Message if the same string or not Function

        // Verify password includes at least two of: number, capital, lower case and special character
        public bool IsPWincludeNumCapitalLowSpecialChar(string str)
        {
            // IsNullOrWhiteSpace already covers null and empty, so the second test alone decides;
            // null, "" and all-whitespace input such as "   " fall through and return false.
            if (!string.IsNullOrEmpty(str) && !string.IsNullOrWhiteSpace(str))
            {
                // Counts how many of the four character classes occur at least once; each class
                // adds at most one, however many matching characters the string holds.
                int typeCount = 0;
                // IsMatch succeeds on any single digit anywhere in the string, so the + quantifier
                // does not change the result.
                Regex r1 = new Regex("[0-9]+");    //數字
                if (r1.IsMatch(str)) typeCount++;

                // Only ASCII A to Z counts; accented or other non-ASCII capitals do not match this
                // class.
                Regex r2 = new Regex("[A-Z]+");    //大寫英文
                if (r2.IsMatch(str)) typeCount++;

                Regex r3 = new Regex("[a-z]+");    //小寫英文
                if (r3.IsMatch(str)) typeCount++;

                // Three hex-escaped ASCII ranges stand for special characters; the first range
                // starts at 0x20, the space character, so a space inside a password counts toward
                // this class.
                Regex r4 = new Regex("[\\x20-\\x2F]+|[\\x3A-\\x40]+|[\\x7B-\\x7E]+");  //特殊文字  
                if (r4.IsMatch(str)) typeCount++;

                // Example: "abc123" matches digits and lower case, typeCount is 2, so true;
                // "abcdef" matches only lower case, typeCount is 1, so false; "Ab1!" reaches 4 and
                // is also true.
                if (typeCount >= 2) return true;
            }
            // Reached both for blank input and for strings that hit fewer than two classes, so
            // callers cannot tell these cases apart.
            return false;
        }

        // Verify password doesn't include two consecutive identical characters
        public bool IsDuplicateChar(string sPW)
        {
            // Blank or whitespace-only input returns false, the same value as a string that does
            // contain a repeated pair.
            if (!string.IsNullOrEmpty(sPW) && !string.IsNullOrWhiteSpace(sPW))
            {
                char[] aryChar = sPW.ToCharArray();
                // Stops at Length - 1 so that aryChar[i + 1] stays in range; a one-character
                // string runs the loop zero times and returns true.
                for (int i = 0; i < aryChar.Length - 1; i++)
                {
                    // Only neighbouring characters are compared, and the comparison is
                    // case-sensitive: "aba" and "aA" pass, "abb" fails.
                    if (aryChar[i] == aryChar[i + 1])
                    {
                        // Returns false on the first adjacent identical pair found; the rest of
                        // the string is not examined.
                        return false;
                    }
                }
                // True means no two neighbouring characters are equal.
                return true;
            }
            return false;
        }

        public bool IsAccountUsername(string sUsername)
        {
            if (!string.IsNullOrEmpty(sUsername) && !string.IsNullOrWhiteSpace(sUsername))
            {
                int iLength = sUsername.Length;
                return false;
            }
            return false;
        }
        #endregion

        #region (5) PELRAVEL Router Control Page
        /* UC.xaml - start */

        #region [Content] TAB Firmware Upgrade
        //Firmware Upgrade -- Info
        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_FW_MouseEnter(object sender, MouseEventArgs e)
        {
            // Shows the firmware-file info grid only while the pointer is over the info button;
            // the MouseLeave handler below collapses it again.
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW_Info.Visibility = Visibility.Visible;
            }
        }
        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_FW_MouseLeave(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW_Info.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Same hover behaviour as the firmware-file info button, applied to the online-upgrade
        /// info grid.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_Online_MouseEnter(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online_Info.Visibility = Visibility.Visible;
            }
        }
        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_Online_MouseLeave(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online_Info.Visibility = Visibility.Collapsed;
            }
        }

        //Firmware Upgrade -- Cancel
        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Both method grids are checked so the handler does nothing if it runs before the
            // named elements exist.
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW != null && gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online != null)
            {
                // Clearing the hidden full path makes the Save handler skip the upload warning
                // until a new file is chosen.
                tb_Firmware_path.Text = "";
                // The display text box gets a localized placeholder from resources rather than an
                // empty string; FindResource throws if the key is missing.
                tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_file.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_FirmwareUpgrade_NoFile");
            }
        }
        //Firmware Upgrade -- Save
        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Save_Click(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW != null && gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online != null)
            {
                // A warning is shown only for a non-empty path that still exists on disk; if the
                // file was moved or deleted after selection, the click does nothing and gives no
                // message.
                if (!String.IsNullOrEmpty(tb_Firmware_path.Text) && System.IO.File.Exists(tb_Firmware_path.Text))
                {
                    // The second argument names the upload button, telling InvalidMessageShow
                    // which action the warning belongs to.
                    InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MSG_FirmwareUpgrade_Firmware_Upload_Warning_Content"), "bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Upload");
                }
            }
        }

        //Firmware Upgrade Method - By File or Online
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW_Checked(object sender, RoutedEventArgs e)
        {
            // Checked events can be raised while the XAML is still loading, before both grids are
            // assigned, so the guard avoids a null dereference at startup.
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW != null && gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online != null)
            {
                // Shows the file-upload grid and hides the online grid, so only one upgrade method
                // is visible at a time.
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW.Visibility = Visibility.Visible;
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online.Visibility = Visibility.Collapsed;
                // The radio button's own name is the key passed to API_Query_Loading for this
                // view.
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW");
            }
        }
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online_Checked(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW != null && gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online.Visibility = Visibility.Visible;
                // The online view is loaded with its own radio button name as the key, so each
                // method triggers a separate query.
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online");
            }
        }

        //Firmware Upgrade Rule - Check New Firmware
        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_Click(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW != null && gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online != null)
            {
                // Checking for new firmware is handed to API_Query_Loading under the check
                // button's name; this handler does nothing else.
                API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check");
            }
        }

        //Firmware Upgrade Rule - Online
        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW != null && gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online != null)
            {
                // Only the online check message is cleared; the selected file path on the
                // file-upload view is left as it is.
                tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg.Text = "";
            }
        }
        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Save_Click(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW != null && gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online != null)
            {
                // Unlike the file Save handler, no path or file check happens here before the
                // warning is shown.
                InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MSG_FirmwareUpgrade_Firmware_Upload_Warning_Content"), "bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Upload");
            }
        }

        //Select File - Open File
        private void Bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Select_Click(object sender, RoutedEventArgs e)
        {
            // Both the button and the whole control are disabled before the task starts; they are
            // re-enabled only in the finally block of OpenFirmwareFileDialog.
            bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Select.IsEnabled = false;
            this.IsEnabled = false;
            // The task starts a thread-pool job that reaches the dialog through the Dispatcher.
            Task.Factory.StartNew(() =>
            {
                // CompareExchange sets _lockFlag from 0 to 1 atomically; if it was already 1,
                // another dialog is in progress and this task does nothing.
                if (Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0)
                {
                    // Invoke is synchronous, so the task blocks until the modal dialog closes and
                    // OpenFirmwareFileDialog returns on the UI thread.
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(OpenFirmwareFileDialog));
                    // Decrement brings _lockFlag back from 1 to 0 after the dialog returns,
                    // letting the next click acquire it.
                    Interlocked.Decrement(ref _lockFlag);
                }
            });
        }
        /// <summary>
        /// Runs on the UI thread through the Dispatcher; it fills the two firmware text boxes from
        /// the chosen file and restores the enabled state whatever the outcome.
        /// </summary>
        private void OpenFirmwareFileDialog()
        {
            try
            {
                // This is the Microsoft.Win32 WPF dialog, whose ShowDialog returns a nullable bool
                // rather than a DialogResult.
                OpenFileDialog dlg = new OpenFileDialog();
                // Set filter for file extension and default file extension 
                dlg.DefaultExt = ".bin";
                // Only .bin files are offered; the filter has a single entry, so the user cannot
                // switch to all files.
                dlg.Filter = "BIN files(*.bin)|*.bin";
                // Display OpenFileDialog by calling ShowDialog method 
                Nullable<bool> result = dlg.ShowDialog();
                // Get the selected file name and display in a TextBox 
                if (result == true)
                {
                    // Entered only when ShowDialog returned true; a cancelled dialog leaves the
                    // previous path and display text unchanged.
                    string filename = dlg.FileName;
                    // tb_Firmware_path keeps the full path that the Save handler later checks with
                    // File.Exists.
                    tb_Firmware_path.Text = filename;
                    // Only the file name part is shown to the user, for example "C:\fw\router.bin"
                    // displays as "router.bin".
                    tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_file.Text = System.IO.Path.GetFileName(tb_Firmware_path.Text);
                }
                return;
            }
            catch (Exception)
            {
                // Any exception from the dialog is swallowed with no message or log; the finally
                // block still runs.
                return;
            }
            finally
            {
                // Runs on success, cancel and exception alike, undoing the disabling done by the
                // Select click handler.
                bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Select.IsEnabled = true;
                this.IsEnabled = true;
            }
        }
        #endregion

        #region [Content] TAB NetworkTools
        //NetworkTools Method - By For Network/Wireless Method
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Checked(object sender, RoutedEventArgs e)
        {
            // Both child views must exist because the handler writes into a grid owned by each of
            // them.
            if ((_child_NetworkTools_Networks != null) && (_child_NetworkTools_Wireless != null))
            {
                _child_NetworkTools_Networks.gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network.Visibility = Visibility.Visible;
                // Switching to the network view does not call API_Query_Loading; only the wireless
                // branch triggers a query.
                _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless.Visibility = Visibility.Collapsed;
            }
        }
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless_Checked(object sender, RoutedEventArgs e)
        {
            if ((_child_NetworkTools_Networks != null) && (_child_NetworkTools_Wireless != null))
            {
                _child_NetworkTools_Networks.gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network.Visibility = Visibility.Collapsed;
                _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless.Visibility = Visibility.Visible;
                // The wireless view loads through API_Query_Loading every time its radio button
                // becomes checked.
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless");
            }
        }

        //NetworkTools Method - Network - Info
        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Info_Network_MouseEnter(object sender, MouseEventArgs e)
        {
        }
        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Info_Network_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void Gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The test reads the grid's own Visibility property; if only a parent is collapsed,
            // Visibility stays Visible and the cancel flags are not set.
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools != null && gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools.Visibility == Visibility.Collapsed)
            {
                // Setting both flags on hide is the only place in this part where they are set;
                // code elsewhere that reads them decides when ping or traceroute stops.
                bCancelPing = true;
                bCancelTraceroute = true;
            }
        }

        private void Gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Same cancel rule applied when the network sub-view inside the child control is
            // collapsed, for example when the user switches to the wireless radio button.
            if (_child_NetworkTools_Networks != null && _child_NetworkTools_Networks.gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network.Visibility == Visibility.Collapsed)
            {
                bCancelPing = true;
                bCancelTraceroute = true;
            }
        }
        private void Gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Ping_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void Gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Traceroute_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        //NetworkTools Method - Network - PING
        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_Click(object sender, RoutedEventArgs e)
        {
        }

        //NetworkTools Method - Network - Trace
        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute_Click(object sender, RoutedEventArgs e)
        {
        }

        //NetworkTools Method - Network - Nslookup
        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Nslookup_Click(object sender, RoutedEventArgs e)
        {
        }

        //NetworkTools Method - Network - Netstat
        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other network handlers, this one calls API_Query_Loading without first
            // checking that the child controls exist.
            API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat");
        }

        //NetworkTools Method - Wireless ConfigureAP
        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Refesh_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Option_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Option_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_ReName_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_ReName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion

        #region [Content] TAB Administration
        #region Operation Mode
        //Operation Mode - Path
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_Checked(object sender, RoutedEventArgs e)
        {
            // All four administration child controls must exist, because each of the four radio
            // handlers sets the visibility of a grid in every one of them.
            if ((_child_Administration_OpMode != null) && (_child_Administration_SysManagement != null)
                && (_child_Administration_RestoreDef != null) && (_child_Administration_SystemLog != null))
            {
                // Exactly one of the four administration grids is made visible here and the other
                // three are collapsed; the other three radio handlers follow the same pattern with
                // a different grid visible.
                _child_Administration_OpMode.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode.Visibility = Visibility.Visible;
                _child_Administration_SysManagement.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement.Visibility = Visibility.Collapsed;
                _child_Administration_RestoreDef.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef.Visibility = Visibility.Collapsed;
                _child_Administration_SystemLog.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog.Visibility = Visibility.Collapsed;

                // Each sub-page loads its data through API_Query_Loading, keyed by the radio
                // button's name.
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode");
            }
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_OpMode_Info_MouseEnter(object sender, MouseEventArgs e)
        {
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_OpMode_Info_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        //Operation Mode - Mode
        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_RouterMode_Checked(object sender, RoutedEventArgs e)
        {
        }
        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_APMode_Checked(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region System Management
        //SysManagement - Path
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement_Checked(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) && (_child_Administration_SysManagement != null)
                && (_child_Administration_RestoreDef != null) && (_child_Administration_SystemLog != null))
            {
                _child_Administration_OpMode.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode.Visibility = Visibility.Collapsed;
                _child_Administration_SysManagement.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement.Visibility = Visibility.Visible;
                _child_Administration_RestoreDef.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef.Visibility = Visibility.Collapsed;
                _child_Administration_SystemLog.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog.Visibility = Visibility.Collapsed;

                // The same radio key is reused by the System Management Cancel handler to reload
                // this page.
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement");
            }
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Info_MouseEnter(object sender, MouseEventArgs e)
        {
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Info_MouseLeave(object sender, MouseEventArgs e)
        {
        }
        #endregion

        #region Restore Default 
        //Restore Default - Path
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Checked(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) && (_child_Administration_SysManagement != null)
                && (_child_Administration_RestoreDef != null) && (_child_Administration_SystemLog != null))
            {
                _child_Administration_OpMode.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode.Visibility = Visibility.Collapsed;
                _child_Administration_SysManagement.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement.Visibility = Visibility.Collapsed;
                _child_Administration_RestoreDef.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef.Visibility = Visibility.Visible;
                _child_Administration_SystemLog.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog.Visibility = Visibility.Collapsed;

                // The Restore Default Cancel handler reuses this key to reload the page after
                // clearing fields.
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef");
            }
        }
        //System Log - Path
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Checked(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) && (_child_Administration_SysManagement != null)
                && (_child_Administration_RestoreDef != null) && (_child_Administration_SystemLog != null))
            {
                _child_Administration_OpMode.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode.Visibility = Visibility.Collapsed;
                _child_Administration_SysManagement.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement.Visibility = Visibility.Collapsed;
                _child_Administration_RestoreDef.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef.Visibility = Visibility.Collapsed;
                _child_Administration_SystemLog.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog.Visibility = Visibility.Visible;

                // The System Log Cancel and Refresh handlers both reuse this key, so they reload
                // this page the same way selecting it does.
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog");
            }
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Info_MouseEnter(object sender, MouseEventArgs e)
        {
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Info_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        //System Log
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            // Shows the System Log info grid while the pointer is over its info button; MouseLeave
            // collapses it again.
            if (_child_Administration_SystemLog.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Info != null)
            {
                _child_Administration_SystemLog.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Info.Visibility = Visibility.Visible;
            }
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            if (_child_Administration_SystemLog.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Info != null)
            {
                _child_Administration_SystemLog.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Info.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region Save、Cancel Button
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Save_Click(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) && (_child_Administration_SysManagement != null)
                && (_child_Administration_RestoreDef != null) && (_child_Administration_SystemLog != null))
            {
                // Saving is done entirely through API_Query_Loading under the Save button's name;
                // the account and password fields are not validated in this handler.
                API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Save");
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) && (_child_Administration_SysManagement != null)
                && (_child_Administration_RestoreDef != null) && (_child_Administration_SystemLog != null))
            {
                // Cancel clears the account text and both password boxes before reloading, so the
                // page's own query sets what the user sees next.
                _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Account.Text = "";
                // PasswordBox content is reset through its Password property, as PasswordBox has
                // no Text property.
                _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Password.Password = "";
                _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_VerifyPassword.Password = "";

                // Reloads using the System Management radio key instead of a separate cancel key,
                // so cancelling behaves like reselecting the page.
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement");
            }
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) && (_child_Administration_SysManagement != null)
                && (_child_Administration_RestoreDef != null) && (_child_Administration_SystemLog != null))
            {
                // The System Management account and password fields are cleared even though this
                // is the Restore Default page's cancel button.
                _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Account.Text = "";
                _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Password.Password = "";
                _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_VerifyPassword.Password = "";

                // Reloads the Restore Default page with the same key its radio button uses.
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef");
            }
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Upload_Click(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) && (_child_Administration_SysManagement != null)
                && (_child_Administration_RestoreDef != null) && (_child_Administration_SystemLog != null))
            {
                // The System Management fields are cleared before the warning appears, so they
                // stay empty even if the user then declines the warning.
                _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Account.Text = "";
                _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Password.Password = "";
                _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_VerifyPassword.Password = "";

                // Restore upload goes through InvalidMessageShow with the upload button's name,
                // like the firmware upload, rather than directly through API_Query_Loading.
                InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MSG_Administration_RestoreDef_Upload_Warning_Content"), "bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Upload");
            }
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) && (_child_Administration_SysManagement != null)
                && (_child_Administration_RestoreDef != null) && (_child_Administration_SystemLog != null))
            {
                // Cancel on the System Log page reloads it with the radio key; no fields are
                // cleared first.
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog");
            }
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Apply_Click(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) && (_child_Administration_SysManagement != null)
                && (_child_Administration_RestoreDef != null) && (_child_Administration_SystemLog != null))
            {
                // Applying System Log settings is a separate query keyed by the Apply button's
                // name.
                API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Apply");
            }
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Refresh_Click(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) && (_child_Administration_SysManagement != null)
                && (_child_Administration_RestoreDef != null) && (_child_Administration_SystemLog != null))
            {
                // Refresh and Cancel on the System Log page call API_Query_Loading with the same
                // key.
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog");
            }
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_LoadDef_Click(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) && (_child_Administration_SysManagement != null)
                && (_child_Administration_RestoreDef != null) && (_child_Administration_SystemLog != null))
            {
                // Loading defaults first shows a resource warning text; the button name tells
                // InvalidMessageShow which action the warning is for.
                InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MSG_Administration_RestoreDef_LoadDef_Warning_Content"), "bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_LoadDef");
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Reboot_Click(object sender, RoutedEventArgs e)
        {
            if ((_child_Administration_OpMode != null) && (_child_Administration_SysManagement != null)
                && (_child_Administration_RestoreDef != null) && (_child_Administration_SystemLog != null))
            {
                // Reboot follows the same warning route as loading defaults, with its own resource
                // key and button name.
                InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MSG_Administration_RestoreDef_Reboot_Warning_Content"), "bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Reboot");
            }
        }
        #endregion

        #region Shedule Reboot
        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_ScheduleReboot_On_Checked(object sender, RoutedEventArgs e)
        {
        }
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_HH_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_mm_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_AMPM_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_HH_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_mm_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_AMPM_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_Repeat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_Repeat_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_WeekDay_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_MounthDay_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Export_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Select_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Shows a Windows Forms folder picker, stores the chosen folder on the Restore Default
        /// child control and then starts the export query; it restores the enabled state on every
        /// exit path.
        /// </summary>
        private void OpenExportFileDialog()
        {
            try
            {
                // The System.Windows.Forms dialog is fully qualified because only Microsoft.Win32
                // dialogs are in scope here.
                System.Windows.Forms.FolderBrowserDialog exportFolderBrowser = new System.Windows.Forms.FolderBrowserDialog();
                // Both OK and a non-blank SelectedPath are required; cancelling or an empty path
                // skips the export entirely.
                if (exportFolderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(exportFolderBrowser.SelectedPath))
                {
                    //保存的目錄路徑
                    string folderPath = exportFolderBrowser.SelectedPath;
                    // The path is written into tb_export_path before the query starts, so the text
                    // box holds the folder by the time API_Query_Loading runs.
                    _child_Administration_RestoreDef.tb_export_path.Text = folderPath;
                    // Export runs through API_Query_Loading under the export button's name, the
                    // same key style as the other actions.
                    API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Export");
                }
                return;
            }
            catch (Exception)
            {
                // Exceptions from the folder dialog or from starting the export query are
                // swallowed without any message.
                return;
            }
            finally
            {
                // Re-enables the export button and this control on success, cancel or exception.
                _child_Administration_RestoreDef.bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Export.IsEnabled = true;
                this.IsEnabled = true;
            }
        }
        #endregion
        #endregion

        #endregion
    }
}
