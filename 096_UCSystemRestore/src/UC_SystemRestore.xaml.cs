/*
 * Hosts a WPF panel that lists restore points, switches system protection and opens the Windows
 * restore settings. Most actions send a semicolon-separated UTF-8 text command through
 * C_Client.SendData to the component identified by DataCenter.ComponentID and keep the byte reply
 * in ByteBuffer_SystemRestore. The constructor chooses the language and style resource
 * dictionaries by rewriting their Source URIs, then wires the button and checkbox handlers. On
 * Loaded the control sends a launch message, runs a scan whose JSON reply fills the list, and
 * reads a registry value to set the protection checkbox. The create, delete and restore buttons
 * only reveal child overlays.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using UC_System_Restore.Properties;
using System.Windows.Automation;
using System.Collections.ObjectModel;
using CS_CommonAPI;

namespace UC_System_Restore
{
    /// <summary>
    /// UC_SystemRestore.xaml 的交互逻辑
    /// </summary>
    public partial class UC_SystemRestore : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Used with FindWindow by Thread_openWS to bring the System Properties window to the
        /// front.
        /// </summary>
        [DllImport("USER32.DLL")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("USER32.DLL", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName,
                                               string lpWindowName);

        public UC_SystemRestore(int iUIStyle)
        {
            InitializeComponent();
            // In this switch, 0 leaves the styles from the XAML untouched and 1 to 3 select light,
            // nordevex and contrast.
            int iTemp = DataCenter.isUIStyle;
            int i_LCID = C_Registry.GetKeyIntValue("Component\\SDK", "Run_LCID");
            // The registry value read on the line above is replaced here, so the language always
            // comes from DataCenter.PlatformInfo.DisplayLCID, or from the current UI culture when
            // that value is negative.
            i_LCID = (int)DataCenter.PlatformInfo.DisplayLCID;
            if (i_LCID > -1)
            {
                OS_LCID = i_LCID;
            }
            else
            {
                OS_LCID = System.Globalization.CultureInfo.CurrentUICulture.LCID;
            }
            // Language is applied before style. Both methods rewrite Source on the same merged
            // dictionaries but look for different substrings.
            ChangeToSystemLanguage(OS_LCID);
            switch (iTemp)
            {
                case 0:

                    break;
                case 1:
                    ChangeUIStyle("light");
                    break;
                case 2:
                    ChangeUIStyle("nordevex");
                    break;
                case 3:
                    ChangeUIStyle("contrast");
                    break;
            }
            // Click, Checked and Unchecked are all handled. A user click raises Checked or
            // Unchecked first and Click afterwards, and setting IsChecked in code raises only
            // Checked or Unchecked.
            btn_createRestorePoint.Click += Btn_createRestorePoint_Click;
            btn_scan.Click += Btn_scan_Click;
            ckb_SwitchSystemProtection.Click += Ckb_SwitchSystemProtection_Click;
            ckb_SwitchSystemProtection.Checked += Ckb_SwitchSystemProtection_Checked;
            ckb_SwitchSystemProtection.Unchecked += Ckb_SwitchSystemProtection_Unchecked;
            btn_openWindowsSetting.Click += Btn_openWindowsSetting_Click;
        }
        /// <summary>
        /// Swaps the style name in each merged dictionary's Source. For example,
        /// ".../dark/Style.xaml" with "light" becomes ".../light/Style.xaml". Only the first name
        /// from aryUIStyle that matches is replaced. Absolute URIs are rebuilt as absolute and
        /// relative ones as relative, and assigning Source reloads the dictionary.
        /// </summary>
        private void ChangeUIStyle(string strStyle)
        {
            // One try surrounds the whole loop, so an exception on any dictionary, such as one
            // with no Source, skips all the dictionaries after it.
            try
            {
                foreach (ResourceDictionary resource in this.Resources.MergedDictionaries)
                {
                    if (resource.Source.IsAbsoluteUri)
                    {
                        for (int i = 0; i < aryUIStyle.Length; i++)
                        {
                            if (resource.Source.AbsoluteUri.Contains(aryUIStyle[i]))
                            {
                                resource.Source = new Uri(resource.Source.AbsoluteUri.Replace(aryUIStyle[i], strStyle));
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < aryUIStyle.Length; i++)
                        {
                            if (resource.Source.OriginalString.Contains(aryUIStyle[i]))
                            {
                                resource.Source = new Uri(resource.Source.OriginalString.Replace(aryUIStyle[i], strStyle), UriKind.Relative);
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }
        private void Ckb_SwitchSystemProtection_Unchecked(object sender, RoutedEventArgs e)
        {
            string warnMessage = "Are you sure to turn off the System Restore protection ?";
            try
            {
                warnMessage = (string)FindResource("ucSystemRestore_rs_close_sp_warning");
            }
            catch { }

            // Argument 0, which turns protection off, is sent by the Click handler once the user
            // confirms.
            // Hidden, unlike Collapsed, keeps the button's slot, so the label and checkbox do not
            // shift.
            btn_createRestorePoint.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Also raised when code sets IsChecked to true. That happens in the Loaded handler and
        /// when the user cancels the turn-off prompt, so command 1 is sent again and the button is
        /// shown again in those cases.
        /// </summary>
        private void Ckb_SwitchSystemProtection_Checked(object sender, RoutedEventArgs e)
        {
            ByteBuffer_SystemRestore = C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes("SystemRestore;restoreDriveoOpen;1; "));
            btn_createRestorePoint.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Sends the command that opens the Windows restore settings, then starts a background
        /// thread so the UI thread does not block while the window is awaited.
        /// </summary>
        private void Btn_openWindowsSetting_Click(object sender, RoutedEventArgs e)
        {
            ByteBuffer_SystemRestore = null;
            ByteBuffer_SystemRestore = C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes("SystemRestore;openWindowsDefaultRestore;1; "));
            System.Threading.Thread T1 = new System.Threading.Thread(new ThreadStart(Thread_openWS));
            T1.Start();
        }

        /// <summary>
        /// Polls for a top-level window titled exactly "System Properties" every 200 ms. The
        /// counter is checked before it is incremented, so the body runs at most 11 times, about
        /// 2.2 seconds in total, and the window is focused only if it was found.
        /// </summary>
        private void Thread_openWS()
        {
            IntPtr mHdl = IntPtr.Zero;
            int timeRunning = 0;

            do
            {
                mHdl = FindWindow(null, "System Properties");
                Thread.Sleep(200);
            } while (mHdl == IntPtr.Zero && timeRunning < 10 && (++timeRunning) > 0);

            //mHdl contains the window handle
            if (mHdl != IntPtr.Zero)
                SetForegroundWindow(mHdl);
        }

        /// <summary>
        /// Rebuilt on every scan and bound as both DataContext and ItemsSource of the list view.
        /// </summary>
        public ObservableCollection<CRPForList> CrpForList { get; set; }
        /// <summary>
        /// Holds the restore points from the last scan that parsed, in reverse order of the reply.
        /// </summary>
        public List<CRestorePoint> ListCRestorePoint = new List<CRestorePoint>();
        /// <summary>
        /// Holds the reply to the most recent text command. It is overwritten by each send.
        /// </summary>
        private byte[] ByteBuffer_SystemRestore;
        // For System preference item
        private byte[] CMD_UPDATE_UI_SHOW = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };
        private byte[] CMD_UPDATE_UI_HIDE = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };
        /// <summary>
        /// Defaults to 1033 but is always reassigned in the constructor.
        /// </summary>
        private int OS_LCID = 1033;
        /// <summary>
        /// Used to trim the digits pulled from a language dictionary URI down to one known
        /// four-digit ID. Entries are tried in order and the first one contained wins.
        /// </summary>
        private String[] arrLanguages = { "1028", "1031", "1033", "1036", "1040", "1041", "1042", "1043", "1028",
                                            "1045", "1049", "1055", "2052", "2070", "3082"};

        //BH_CompBase Ready byte
        private byte[] CMD_ActionData = new byte[8]{ 0x05, 0x03, 0x01, 0x08,   //Header Byte CMD  
                                                         0x00, 0x00, 0x08, 0x01    //END Byte CMD
                                                    };

        /// <summary>
        /// Names searched for in style dictionary URIs, tried in this order. ChangeUIStyle replaces
        /// only the first one found.
        /// </summary>
        private String[] aryUIStyle = { "nordevex", "dark", "light", "contrast" };

        private double double_Percent;

        /// <summary>
        /// Gives a label to the numeric RestorePointType from the scan reply. The values have gaps,
        /// and any code without a member here is shown as "Unknow" by GetDescription.
        /// </summary>
        public enum RestoreTypeEnum
        {
            [Description("Application Install")]
            APPLICATION_INSTALL = 0,
            [Description("Application Uninstall")]
            APPLICATION_UNINSTALL = 1,
            [Description("Restore")]
            RESTORE = 6,
            [Description("CheckPoint")]
            CHECKPOINT = 7,
            [Description("Device Driver Install")]
            DEVICE_DRIVER_INSTALL = 10,
            [Description("FirstRun")]
            FIRSTRUN = 11,
            [Description("Modify Setting")]
            MODIFY_SETTINGS = 12,
            [Description("Backup Recovery")]
            BACKUP_RECOVERY = 14,
            [Description("Backup")]
            BACKUP = 15,
            [Description("Manual")]
            MANUAL_CHECKPOINT = 16,
            [Description("Windows Update")]
            WINDOWS_UPDATE = 17,
            [Description("Critical Update")]
            CRITICAL_UPDATE = 18,
        }

        /// <summary>
        /// Change UI language to system language
        /// </summary>
        public void ChangeToSystemLanguage(int oS_LCID)
        {
            String str_LaguageID = "";

            // For each dictionary whose Source contains "Languages", gathers every digit in the
            // URI, narrows them to a known ID, then swaps that ID for the requested LCID. For
            // example, "Languages\2052.xaml" with LCID 1041 becomes "Languages\1041.xaml".
            foreach (ResourceDictionary resource in this.Resources.MergedDictionaries)
            {

                try
                {
                    if (resource.Source.IsAbsoluteUri)
                    {
                        if (resource.Source.AbsoluteUri.Contains("Languages"))
                        {
                            //Get the resource id
                            str_LaguageID = String.Join("", resource.Source.AbsoluteUri.ToCharArray().Where(Char.IsDigit));
                            foreach (String ss in arrLanguages)
                            {
                                if (str_LaguageID.Contains(ss))
                                {
                                    str_LaguageID = ss;
                                    break;
                                }

                            }
                            //check the Resourece file formate, if it has more that 4 digital inside the filename, we need to extend the below step for checking.
                            if (str_LaguageID.Length != 4)
                            {
                                resource.Source = new Uri("Languages\\1033.xaml", UriKind.Relative); 
                                DataCenter.DisplayName = new string[] { "System Restore" };
                                break;
                            }
                            if (resource.Source.AbsoluteUri.Contains(str_LaguageID))
                            {
                                resource.Source = new Uri(resource.Source.AbsoluteUri.Replace(str_LaguageID, oS_LCID.ToString()));
                            }
                        }
                    }
                    else
                    {
                        if (resource.Source.OriginalString.Contains("Languages"))
                        {
                            //Get the resource id
                            str_LaguageID = String.Join("", resource.Source.OriginalString.ToCharArray().Where(Char.IsDigit));
                            foreach (String ss in arrLanguages)
                            {
                                if (str_LaguageID.Contains(ss))
                                {
                                    str_LaguageID = ss;
                                    break;
                                }

                            }
                            if (str_LaguageID.Length != 4)
                            {
                                resource.Source = new Uri("Languages\\1033.xaml", UriKind.Relative);
                                DataCenter.DisplayName = new string[] { "System Restore" };
                                break;
                            }
                            if (resource.Source.OriginalString.Contains(str_LaguageID))
                            {
                                resource.Source = new Uri(resource.Source.OriginalString.Replace(str_LaguageID, oS_LCID.ToString()), UriKind.Relative);
                            }
                        }
                    }
                }
                catch
                {
                    resource.Source = new Uri("Languages\\1033.xaml", UriKind.Relative);
                }
            }
        }

        /// <summary>
        /// Maps 0 to 3 onto dark, light, nordevex and contrast. This numbering differs from the
        /// constructor's, where 0 applies no style.
        /// </summary>
        public void ChangeToSelectedLayout(int iUI)
        {
            try
            {
                string sUI = "";
                // Any value outside 0 to 3 leaves sUI empty, and that empty string is passed on to
                // ChangeUIStyle as the replacement.
                if (iUI == 0)
                {
                    sUI = "dark";
                }
                else if (iUI == 1)
                {
                    sUI = "light";
                }
                else if (iUI == 2)
                {
                    sUI = "nordevex";
                }
                else if (iUI == 3)
                {
                    sUI = "contrast";
                }
                ChangeUIStyle(sUI);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Checking the box sends command 1 at once. Unchecking sends command 0 only after the user
        /// presses OK.
        /// </summary>
        private void Ckb_SwitchSystemProtection_Click(object sender, RoutedEventArgs e)
        {
            if (ckb_SwitchSystemProtection.IsChecked == true)
            {
                ByteBuffer_SystemRestore = C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes("SystemRestore;restoreDriveoOpen;1; "));
                btn_createRestorePoint.IsEnabled = true;
            }
            else
            {
                string warnMessage = "Are you sure to turn off the System Restore protection ?";
                try
                {
                    warnMessage = (string)FindResource("ucSystemRestore_rs_close_sp_warning");
                }
                catch { }

                if (System.Windows.Forms.MessageBox.Show(warnMessage,
                                                        "Confirm Message",
                                                        System.Windows.Forms.MessageBoxButtons.OKCancel,
                                                        System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.OK)
                {
                    // Re-checking the box on cancel raises the Checked handler, which resends
                    // command 1 and shows the create button.
                    ckb_SwitchSystemProtection.IsChecked = true;
                    return;
                }

                ByteBuffer_SystemRestore = C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes("SystemRestore;restoreDriveoOpen;0; "));
                btn_createRestorePoint.IsEnabled = false;
            }
        }

        /// <summary>
        /// Each call discards the previous list, requests a fresh one, and rebuilds the bound
        /// collection from scratch.
        /// </summary>
        internal void Btn_scan_Click(object sender, RoutedEventArgs e)
        {
            if (ucSystemRestore_listview.Items.Count > 0)
            {
                // ItemsSource is cleared first because WPF does not allow Items.Clear while
                // ItemsSource is in use.
                ucSystemRestore_listview.ItemsSource = null;
                ucSystemRestore_listview.Items.Clear();
            }
                
            ByteBuffer_SystemRestore = null;
            ByteBuffer_SystemRestore = C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes("SystemRestore;scan;-1; "));
            // The reply is treated as UTF-8 JSON text describing an array of CRestorePoint
            // objects.
            string str = System.Text.Encoding.UTF8.GetString(ByteBuffer_SystemRestore);
            try
            {
                using (MemoryStream listStream = new MemoryStream(Encoding.UTF8.GetBytes(str)))
                {
                    // A parse failure jumps to the empty catch. The list view then stays cleared
                    // and ListCRestorePoint keeps its earlier contents.
                    ListCRestorePoint = (List<CRestorePoint>)new DataContractJsonSerializer(typeof(List<CRestorePoint>)).ReadObject(listStream);
                }

                if (ListCRestorePoint.Count > 1)
                {
                    // Shows the restore points in the opposite order from the reply.
                    ListCRestorePoint.Reverse();
                }

                CrpForList = new ObservableCollection<CRPForList>();
                ucSystemRestore_listview.DataContext = CrpForList;

                foreach (CRestorePoint crp in ListCRestorePoint)
                {
                    // Casting an integer the enum does not define still succeeds. GetDescription
                    // then returns "Unknow" for it.
                    RestoreTypeEnum type = (RestoreTypeEnum)crp.RestorePointType;
                    CrpForList.Add(new CRPForList
                    {
                        Date = crp.Date,
                        Time = crp.Time,
                        Description = crp.Description,
                        RestorePointType = GetDescription(type)
                    });
                }
                ucSystemRestore_listview.ItemsSource = CrpForList;
                // Marks each item as on screen for UI Automation, so accessibility clients read
                // rows that are scrolled out of view.
                ListViewHeler.SetListViewItemAutomationProperties(ucSystemRestore_listview, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.Onscreen);
            }
            catch
            {

            }
        }

        private void Btn_createRestorePoint_Click(object sender, RoutedEventArgs e)
        {
            uc_CreateSRP.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// First sends the launch notice, then scans, then sets the checkbox from the registry. The
        /// scan runs whether or not the notice succeeded.
        /// </summary>
        private void UC_System_Restore_Loaded(object sender, RoutedEventArgs e)
        {
            // Send BH CompBase ready signal to system.
            try
            {
                byte[] strLaunchValue = Encoding.UTF8.GetBytes("System Restore_Launch");
                // The array is resized to 8 plus the text length rather than grown by that length,
                // so repeated Loaded events leave the packet the same size. The text is copied
                // after the 8 header bytes.
                Array.Resize(ref CMD_ActionData, 8 + strLaunchValue.Length);
                Array.Copy(strLaunchValue, 0, CMD_ActionData, 8, strLaunchValue.Length);
                // Only SDK versions from 3.2021.502.1 upward are expected to reply with a single
                // byte 1 on success. Older versions are sent the same data and their reply is
                // ignored. A version string that does not parse throws here and reaches the catch.
                if (new Version(C_Registry.GetKeyValue("Component\\SDK", "Version")) >= new Version(3, 2021, 502, 1))
                {//Customized Return value
                    byte[] ss = C_Client.SendData(9999, CMD_ActionData);
                    if (ss.Length == 1 && ss[0] == 1)
                    {
                        Console.WriteLine("System Restore_Launch: SendData action successed.");
                    }
                }
                else
                {
                    C_Client.SendData(9999, CMD_ActionData);
                }

                
            }
            catch
            {
                Console.WriteLine("System Restore_Launch: SendData action failed.");
            }

            // Clears the selection so the delete and restore buttons prompt the user until a row
            // is picked.
            ucSystemRestore_listview.SelectedIndex = -1;
            Btn_scan_Click(null, null);

            ByteBuffer_SystemRestore = null;
            // Asks the component to read the RPSessionInterval value under the SystemRestore key.
            // The trailing "R" field is part of the text protocol.
            ByteBuffer_SystemRestore = C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes("SystemRestoreRwRegistry;HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\SystemRestore;RPSessionInterval; ;R"));
            if (ByteBuffer_SystemRestore.Length != 0)
            {
                try
                {
                    // Only the exact reply "1" checks the box and enables the create button. Any
                    // other reply leaves the checkbox as the XAML set it.
                    if (System.Text.Encoding.UTF8.GetString(ByteBuffer_SystemRestore) == "1")
                    {
                        // This raises the Checked handler, which also sends command 1 and makes
                        // the create button visible.
                        this.ckb_SwitchSystemProtection.IsChecked = true;
                        this.btn_createRestorePoint.IsEnabled = true;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Needs a selected row. Otherwise it shows a localized prompt, or English text if the
        /// resource is missing. With a row selected, it scrolls that row into view and reveals the
        /// delete overlay.
        /// </summary>
        private void Btn_deleteRS_Click(object sender, RoutedEventArgs e)
        {
            if (ucSystemRestore_listview.SelectedIndex == -1)
            {
                try
                {
                    System.Windows.MessageBox.Show((string)FindResource("ucSystemRestore_rs_selected_delete"));
                }
                catch
                {
                    System.Windows.MessageBox.Show("Please choose one system restore point that you want to delete!");
                }
                return;
            }
            try
            {
                ucSystemRestore_listview.ScrollIntoView(ucSystemRestore_listview.SelectedItem);
            }
            catch
            {

            }
            uc_SRP_Delete.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Follows the same pattern as delete: it prompts when nothing is selected, otherwise
        /// scrolls to the row and reveals the restore overlay.
        /// </summary>
        private void Btn_restoreRS_Click(object sender, RoutedEventArgs e)
        {
            if (ucSystemRestore_listview.SelectedIndex == -1)
            {
                try
                {
                    System.Windows.MessageBox.Show((string)FindResource("ucSystemRestore_rs_selected_restore"));
                }
                catch
                {
                    System.Windows.MessageBox.Show("Please choose one system restore point that you want to restore!");
                }
                return;
            }

            try
            {
                ucSystemRestore_listview.ScrollIntoView(ucSystemRestore_listview.SelectedItem);
            }
            catch
            {

            }
            uc_SRP_Restore.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Reads the Description attribute through reflection. For an undefined value such as 5,
        /// ToString gives "5" and GetField returns null. The exception that follows is caught, and
        /// the method returns "Unknow".
        /// </summary>
        private string GetDescription(Enum value)
        {
            DescriptionAttribute[] attributes = null;
            try
            {
                attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
                return attributes.Length > 0 ? attributes[0].Description : "Unknow";
            }
            catch
            {
                return "Unknow";
            }
        }
    }
}
