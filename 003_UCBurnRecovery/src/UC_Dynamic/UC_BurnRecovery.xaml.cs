using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Collections.ObjectModel;
using CS_CommonAPI;
using System.IO;
using Windows.System;

namespace UC_Dynamic
{
    public partial class UC_BurnRecovery
    {
        /// <summary>
        /// Static, so every instance shares one list. GetListDisk replaces it on each call, and
        /// Btn_save_Click reads the entry at the listbox's SelectedIndex, so it relies on the
        /// listbox rows being in the same order as this list.
        /// </summary>
        private static ObservableCollection<USB_Info> USBInfoList;
        /// <summary>
        /// One reply buffer reused by every SendData call in the class, including GetErrorCode on
        /// the worker thread; each request overwrites it, so it only ever holds the latest reply.
        /// </summary>
        private byte[] ByteBuffer_RunBurnRecovery;
        /// <summary>
        /// Set from txt_make_iso_path when Save is pressed on the ISO page, then sent as the
        /// "ISOPath" value by MakeISOPcocedure.
        /// </summary>
        private string iso_path = "";
        /// <summary>
        /// Sent to "MainUI" through DataCenter.Transfer_ToUI; Process_Timer only sends the HIDE
        /// form below, once its polling loop ends.
        /// </summary>
        private byte[] CMD_UPDATE_UI_SHOW = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };
        private byte[] CMD_UPDATE_UI_HIDE = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };
        /// <summary>
        /// Process_Timer keeps the first 8 bytes as a fixed header and resizes this array every
        /// second to 8 plus the status text length, copying the UTF-8 text in from offset 8, so the
        /// array always ends exactly at the current text.
        /// </summary>
        private byte[] CMD_UPDATE_UI_SHOW_NoUnit = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x05 };

        /// <summary>
        /// True keeps the dark dictionaries; false makes the constructor rename every "dark"
        /// dictionary source to "light".
        /// </summary>
        public bool isDarkUI;
        /// <summary>
        /// Chooses which of the two main grids the constructor makes visible.
        /// </summary>
        public bool bShowPELRAVELRecovery;

        /// <summary>
        /// LCID written into the language dictionary path; starts at 1033 and is replaced in the
        /// constructor before ChangeToSystemLanguage runs.
        /// </summary>
        private int OS_LCID = 1033;
        /// <summary>
        /// Inserted into the progress text that Process_Timer sends each second, for example
        /// "00:05,Creating the ISO file. Please wait...".
        /// </summary>
        private string sTitle = "";
        /// <summary>
        /// LCIDs that ChangeToSystemLanguage looks for inside the digits of a language dictionary
        /// path; the first entry contained in those digits is the one replaced.
        /// </summary>
        private string[] arrLanguages = { "1028", "1031", "1033", "1036", "1040", "1041", "1042", "1043", "1028", "1045", "1049", "1055", "2052", "2070", "3082" };
        /// <summary>
        /// Shared global logger; every caught exception in this class ends up here rather than
        /// being rethrown.
        /// </summary>
        private readonly LogWriter LogToFile = LogWriter.GlobalInstance;

        /// <summary>
        /// UI_Flag picks dark or light resources, bSupportWinRE2 picks the main grid, and
        /// iSupportComponent 0 stops after resources are configured, leaving no click handlers
        /// attached.
        /// </summary>
        public UC_BurnRecovery( bool UI_Flag, bool bSupportWinRE2, int iSupportComponent)
        {
            isDarkUI = UI_Flag;
            bShowPELRAVELRecovery = bSupportWinRE2;
            InitializeComponent();

            int index = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\SDK", "Run_LCID");
            // A negative display LCID falls back to the current UI culture's LCID.
            index = (int)DataCenter.PlatformInfo.DisplayLCID;
            if (index > -1)
            {
                OS_LCID = index;
            }
            else
            {
                OS_LCID = System.Globalization.CultureInfo.CurrentUICulture.LCID;
            }
            // Must run after InitializeComponent, because it rewrites the sources of the merged
            // dictionaries that InitializeComponent loaded.
            ChangeToSystemLanguage(OS_LCID);

            if (isDarkUI)
            {
                LogToFile.WriteLine("PELRAVEL Recovery dark UI.");
            }
            else
            {
                // Light theme: each merged dictionary whose source mentions "dark" is reloaded
                // with "light" substituted, absolute URIs rebuilt as absolute and relative ones as
                // relative so the URI kind matches the original. An exception stops the loop and
                // only logs, so later dictionaries may stay dark.
                try
                {
                    foreach (ResourceDictionary R in Resources.MergedDictionaries)
                    {
                        if (R.Source.IsAbsoluteUri)
                        {
                            if (R.Source.AbsoluteUri.Contains("dark"))
                            {
                                R.Source = new Uri(R.Source.AbsoluteUri.Replace("dark", "light"));
                            }
                        }
                        else
                        {
                            if (R.Source.OriginalString.Contains("dark"))
                            {
                                R.Source = new Uri(R.Source.OriginalString.Replace("dark", "light"), UriKind.Relative);
                            }
                        }
                    }
                }
                catch (Exception e1)
                {
                    LogToFile.WriteLine(e1.Message);
                }
            }

            // With 0 the control has only its resources: no handlers, no grid selection and no
            // change to bhiddenISO, so its buttons do nothing.
            if (iSupportComponent == 0)
            {
                LogToFile.WriteLine("dev 20220105 ++ For feature set, need to new UC_BurnRecovery to avoid  TryFindResource failed. \nAfter InitializeComponent() and resource configurate then return, doesn't need to declare the following event handlers");
                return;
            }


            // Back and Save are shared by the USB and ISO pages; those handlers work out which
            // page is active from the grids' Visibility.
            btn_choose_device_next.Click += new System.Windows.RoutedEventHandler(Btn_choose_device_next_Click);
            cbx_make_usb.Click += new System.Windows.RoutedEventHandler(Cbx_make_usb_Click);
            cbx_burn_iso.Click += new System.Windows.RoutedEventHandler(Cbx_burn_iso_Click);
            btn_iso_location_browser.Click += new System.Windows.RoutedEventHandler(Btn_iso_location_browser_Click);
            btn_usb_back.Click += new System.Windows.RoutedEventHandler(Btn_back_Click);
            btn_iso_back.Click += new System.Windows.RoutedEventHandler(Btn_back_Click);
            btn_usb_save.Click += new System.Windows.RoutedEventHandler(Btn_save_Click);
            btn_iso_save.Click += new System.Windows.RoutedEventHandler(Btn_save_Click);

            btn_f3_recovery_link.Click += new RoutedEventHandler(Btn_f3_recovery_link_Click);
            // Hiding uc_warning, after Save showed it, is what actually starts the recovery UFD
            // run in Uc_warning_IsVisibleChanged.
            uc_warning.IsVisibleChanged += Uc_warning_IsVisibleChanged;

            //PELRAVEL Recovery
            btn_recovery.Click += Btn_recovery_Click;

            // Exactly one of the two main grids is visible; Hidden still reserves layout space,
            // unlike Collapsed.
            if (bShowPELRAVELRecovery)
            {
                fenraVikRecovery_mainGrid.Visibility = System.Windows.Visibility.Visible;
                ucBurnRecovery_mainGrid.Visibility = System.Windows.Visibility.Hidden;
                LogToFile.WriteLine("Support WinPE2.0");
            }
            else
            {
                LogToFile.WriteLine("Only support WinPE1.0");
                fenraVikRecovery_mainGrid.Visibility = System.Windows.Visibility.Hidden;
                ucBurnRecovery_mainGrid.Visibility = System.Windows.Visibility.Visible;
            }

            // When pelravelRecovery.exe is present, only "Make USB" is offered. bhiddenISO is
            // static, so this choice is shared with every instance and is also read by
            // GetListDisk.
            if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERYCD_ISO\\pelravelRecovery.exe"))
            {
                // Also changes GetListDisk, which then lists non-fixed disks beyond "Removable
                // Media", and keeps Btn_back_Click from showing the ISO option again.
                bhiddenISO = true;
                cbx_make_usb.IsChecked = true;
                cbx_burn_iso.Focusable = false;
                cbx_burn_iso.Visibility = Visibility.Hidden;
                // With the ISO option gone, the USB checkbox gets its own style and a fixed margin
                // to sit alone; FindResource here is outside any try.
                cbx_make_usb.Style = this.FindResource("CheckBoxStyle4") as Style;
                cbx_make_usb.HorizontalAlignment = HorizontalAlignment.Center;
                cbx_make_usb.Margin = new Thickness(0.0,105.0,1050.0,0.0);
            }
            else
            {
                LogToFile.WriteLine("The pelravelRecovery.exe doesn't exist!!!");
            }
        }

        /// <summary>
        /// Only reveals the warning panel; this handler sends no command.
        /// </summary>
        private void Btn_recovery_Click(object sender, RoutedEventArgs e)
        {
            fenravikRecoveryWarn.Visibility = Visibility.Visible;
            LogToFile.WriteLine("PELRAVEL Recovery button click.");
        }

        //150%Warning win close event handler
        private void Uc_warning_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            // Acts only on a visible-to-hidden change, so showing the warning does nothing. The
            // stored "MakeUFD" answer decides the rest: "No" sends the blank request and clears
            // the selection, "Yes" tries to start the run, and any other or empty reply falls
            // through to the blank request below.
            if ((bool)e.OldValue && !(bool)e.NewValue)
            {
                ByteBuffer_RunBurnRecovery = null;

                // Requests are semicolon-separated: command, key, value and a trailing letter. "R"
                // requests return the stored value, "W" requests carry the value to store, and the
                // blank-key "D" form is sent after a choice is declined or finished.
                ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID,
                        Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;MakeUFD; ;R"));

                if (ByteBuffer_RunBurnRecovery.Length != 0)
                {
                    string Is_tip_make_ufd_Yes_OR_No = "";
                    try
                    {
                        Is_tip_make_ufd_Yes_OR_No = Encoding.UTF8.GetString(ByteBuffer_RunBurnRecovery);
                        if (Is_tip_make_ufd_Yes_OR_No == "No")
                        {
                            ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID,
                                Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;  ; ;D"));
                            // Clearing the selection makes the user pick a disk again before the
                            // next Save.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                listbox_make_usb.SelectedIndex = -1;
                            });
                            // Returns early because the blank request and selection reset were
                            // just done, so the common tail below is skipped.
                            return;
                        }
                        else if (Is_tip_make_ufd_Yes_OR_No == "Yes")
                        {
                            // The executable's presence is checked locally before asking the
                            // component to run it; if missing, a localized message is shown
                            // instead, with an English fallback.
                            if (System.IO.File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERY\\BurnRecovery.exe"))
                            {
                                ByteBuffer_RunBurnRecovery = null;

                                ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID,
                                        Encoding.UTF8.GetBytes("RunBurnRecovery"));
                                if (ByteBuffer_RunBurnRecovery.Length != 0)
                                {
                                    try
                                    {
                                        // "True" means the run started; sTitle is set before the
                                        // thread starts because Process_Timer reads it on every
                                        // tick.
                                        if (Encoding.UTF8.GetString(ByteBuffer_RunBurnRecovery) == "True")
                                        {
                                            sTitle = "recovery UFD";
                                            Thread thread = new Thread(Process_Timer);
                                            thread.Start();
                                            // Skips the blank request and selection reset below;
                                            // Process_Timer restores the first page when the run
                                            // ends.
                                            return;
                                        }
                                        else
                                        {
                                            // failed
                                            try
                                            {
                                                // FindResource throws when the key is missing, so
                                                // each localized message has a hard-coded English
                                                // fallback in the catch.
                                                string message = (string)this.FindResource("ucBurnRecovery_error_mess4");
                                                MessageBox.Show(message);
                                                LogToFile.WriteLine(message);
                                            }
                                            catch (Exception ex)
                                            {
                                                MessageBox.Show("Can't execute the Burn Recovery function.");
                                                LogToFile.WriteLine(ex.Message);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LogToFile.WriteLine(ex.Message);
                                    }
                                }
                            }
                            else
                            {
                                try
                                {
                                    string message = (string)this.FindResource("ucBurnRecovery_error_mess5");
                                    MessageBox.Show(message);
                                    LogToFile.WriteLine(message);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show("Burn Recovery function doesn't exit.");
                                    LogToFile.WriteLine(ex.Message);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogToFile.WriteLine(ex.Message);
                    }
                }
                // Reached on every path that did not return: a "Yes" whose run failed or whose
                // executable is missing, an unknown or empty reply, or an exception while
                // decoding.
                ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID,
                                        Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;  ; ;D"));
                Application.Current.Dispatcher.Invoke(() =>
                {
                    listbox_make_usb.SelectedIndex = -1;
                });
            }
        }
        /// <summary>
        /// Inverse of the constructor's theme step: true renames "light" sources to "dark", false
        /// renames "dark" to "light". Only matching substrings change, so a second call with the
        /// same flag finds nothing to replace.
        /// </summary>
        public void ChangeToSelectedLayout(bool bUI)
        {
            try
            {
                if (bUI)
                {
                    try
                    {
                        // Absolute sources are rebuilt as absolute URIs and relative ones with
                        // UriKind.Relative, so each dictionary keeps its URI kind.
                        foreach (ResourceDictionary R in Resources.MergedDictionaries)
                        {
                            if (R.Source.IsAbsoluteUri)
                            {
                                if (R.Source.AbsoluteUri.Contains("light"))
                                {
                                    R.Source = new Uri(R.Source.AbsoluteUri.Replace("light", "dark"));
                                }
                            }
                            else
                            {
                                if (R.Source.OriginalString.Contains("light"))
                                {
                                    R.Source = new Uri(R.Source.OriginalString.Replace("light", "dark"), UriKind.Relative);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogToFile.WriteLine(ex.Message);
                    }
                }
                else
                {
                    try
                    {
                        foreach (ResourceDictionary R in Resources.MergedDictionaries)
                        {
                            if (R.Source.IsAbsoluteUri)
                            {
                                if (R.Source.AbsoluteUri.Contains("dark"))
                                {
                                    R.Source = new Uri(R.Source.AbsoluteUri.Replace("dark", "light"));
                                }
                            }
                            else
                            {
                                if (R.Source.OriginalString.Contains("dark"))
                                {
                                    R.Source = new Uri(R.Source.OriginalString.Replace("dark", "light"), UriKind.Relative);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogToFile.WriteLine(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                LogToFile.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// async void, so the awaited launches finish after the handler returns. The first launch
        /// asks for the browser package named in options; if it reports false, the URI is handed to
        /// the default handler. If either throws, the default handler is tried once more and both
        /// messages are logged.
        /// </summary>
        private async void Btn_f3_recovery_link_Click(object sender, RoutedEventArgs e)
        {
            // Open the recovery link in Microsoft Edge
            Uri uri = new Uri("https://www.vendor.example/faq/notebook-1774");

            // TargetApplicationPackageFamilyName names a packaged app, so the launch only goes to
            // that app when it is installed.
            var options = new LauncherOptions();
            options.TargetApplicationPackageFamilyName = "Microsoft.MicrosoftEdge_8wekyb3d8bbwe";
            try
            {
                bool success = await Launcher.LaunchUriAsync(uri, options);
                if (!success)
                {
                    success = await Launcher.LaunchUriAsync(uri);
                }

                LogToFile.WriteLine(string.Format("Launch Microsoft Edge to open recovery link: {0}", success));
            }
            catch (Exception ex)
            {
                try
                {
                    await Launcher.LaunchUriAsync(uri);
                }
                catch (Exception ex2)
                {
                    LogToFile.WriteLine(ex2.Message);
                }
                LogToFile.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Change UI language to system language
        /// </summary>
        /// <param name="index"></param>
        public void ChangeToSystemLanguage(int index)
        {
            // Collects the digits of a language dictionary's source before it is matched against
            // arrLanguages.
            string lang_currentUIculture = "";

            // Switch Language XAML
            foreach (ResourceDictionary R in Resources.MergedDictionaries)
            {
                try
                {
                    if (R.Source.IsAbsoluteUri)
                    {
                        if (R.Source.AbsoluteUri.Contains("Languages"))
                        {
                            // Every digit in the URI is kept, so "Languages\1041.xaml" gives
                            // "1041", but digits elsewhere in the path are joined in too; the
                            // arrLanguages scan below then picks the first listed code contained
                            // in that digit string.
                            lang_currentUIculture = string.Join("", R.Source.AbsoluteUri.ToCharArray()
                                       .Where(c => Char.IsDigit(c)));

                            foreach (string arrLanguage in arrLanguages)
                            {
                                if (lang_currentUIculture.Contains(arrLanguage))
                                {
                                    lang_currentUIculture = arrLanguage;
                                    break;
                                }
                            }

                            // If no listed code matched and the digits are not exactly four long,
                            // the dictionary is reset to Languages\1033.xaml and the method
                            // returns, so any later merged dictionaries are not examined.
                            if (lang_currentUIculture.Length != 4)
                            {
                                R.Source = new Uri(@"Languages\1033.xaml", UriKind.Relative);
                                DataCenter.DisplayName = new string[] { "PELRAVEL Recovery" };
                                return;
                            }

                            // Replaces the found code with the requested LCID, for example index
                            // 2052 turns "Languages\1033.xaml" into "Languages\2052.xaml"; every
                            // occurrence of the code in the URI is replaced, and index is not
                            // checked against arrLanguages.
                            if (R.Source.AbsoluteUri.Contains(lang_currentUIculture))
                            {
                                R.Source = new Uri(R.Source.AbsoluteUri.Replace(lang_currentUIculture, index.ToString()));
                            }
                        }
                    }
                    else
                    {
                        if (R.Source.OriginalString.Contains("Languages"))
                        {
                            // Same digit extraction as the absolute branch, applied to the
                            // relative source string.
                            lang_currentUIculture = string.Join("", R.Source.OriginalString.ToCharArray()
                                       .Where(c => Char.IsDigit(c)));
                            foreach (string arrLanguage in arrLanguages)
                            {
                                if (lang_currentUIculture.Contains(arrLanguage))
                                {
                                    lang_currentUIculture = arrLanguage;
                                    break;
                                }
                            }

                            // Same four-digit rule as the absolute branch, but this branch also
                            // logs the requested index before falling back to 1033.
                            if (lang_currentUIculture.Length != 4)
                            {
                                R.Source = new Uri(@"Languages\1033.xaml", UriKind.Relative);
                                DataCenter.DisplayName = new string[] { "PELRAVEL Recovery" };
                                LogToFile.WriteLine(string.Format("The  input string length of languages xaml doesn't match 4, always using default en-us 1333. The input index of language is {0}.", index));
                                return;

                            }
                            if (R.Source.OriginalString.Contains(lang_currentUIculture))
                            {
                                R.Source = new Uri(R.Source.OriginalString.Replace(lang_currentUIculture, index.ToString()), UriKind.Relative);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception for this dictionary, including one raised while reloading a
                    // new source, resets it to Languages\1033.xaml and moves on to the next
                    // dictionary.
                    R.Source = new Uri(@"Languages\1033.xaml", UriKind.Relative);
                    LogToFile.WriteLine("ChangeToSystemLanguage catch exception: " + ex.Message);
                }
            }
        }
        // page：choose device
        //      -page: make ISO
        //      -page: make usb
        private void Btn_back_Click(object sender, RoutedEventArgs e)
        {
            //launch choose device page
            grid_choose_device.Visibility = System.Windows.Visibility.Visible;
            // Also called by Process_Timer with null arguments, so it must not use sender or e. It
            // restores the choose-device page and hides both work pages; the ISO checkbox
            // reappears only when bhiddenISO is false.
            cbx_make_usb.Visibility = Visibility.Visible;
            if (!bhiddenISO)
                cbx_burn_iso.Visibility = Visibility.Visible;
            else
                cbx_burn_iso.Visibility = Visibility.Hidden;
            btn_choose_device_next.Visibility = Visibility.Visible;

            //close iso or make usb
            grid_make_usb.Visibility = Visibility.Hidden;
            grid_make_iso.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Always sends the blank request first, then acts on whichever work page is visible; if
        /// neither is visible, nothing else happens.
        /// </summary>
        private void Btn_save_Click(object sender, RoutedEventArgs e)
        {
            ByteBuffer_RunBurnRecovery = null;
            ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID,
                                Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;  ; ;D"));
            if ((grid_make_iso.Visibility == System.Windows.Visibility.Visible))
            {
                iso_path = txt_make_iso_path.Text;

                // The folder must exist at save time; a typed path that does not exist is rejected
                // with a message and nothing is sent.
                if (Directory.Exists(iso_path))
                {
                    MakeISOPcocedure();
                }
                else
                {
                    try
                    {
                        string message = (string)this.FindResource("ucBurnRecovery_error_mess1");
                        MessageBox.Show(message);
                        LogToFile.WriteLine(message);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Please check the selected path of the folder for the ISO file to be saved.");
                        LogToFile.WriteLine(ex.Message);
                    }
                }
            }
            else if ((grid_make_usb.Visibility == System.Windows.Visibility.Visible))
            {
                // SelectedIndex is -1 when nothing is picked; Ckb_usb_Click sets the selection
                // when a row's checkbox is clicked.
                if (listbox_make_usb.SelectedIndex != -1)
                {
                    try
                    {
                        // Looks up the disk by position in the static USBInfoList, not in the
                        // listbox's bound items.
                        USB_Info temp_usb_info = USBInfoList.ElementAt(listbox_make_usb.SelectedIndex);

                        // Capacity is the whole-GB text built by GetListDisk, for example "14 GB"
                        // becomes 14, which is below 26, so the disk is refused and the selection
                        // cleared. Text that does not parse throws and is logged by the outer
                        // catch.
                        if (Convert.ToInt32(temp_usb_info.USB_CapacityGB.Replace(" GB", "")) < 26)
                        {
                            try
                            {
                                string message = (string)this.FindResource("ucBurnRecovery_error_mess2");
                                MessageBox.Show(message);
                                LogToFile.WriteLine(message);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("The capacity of the selected UFD must be larger than or equal to 32 GB.");
                                LogToFile.WriteLine(ex.Message);
                            }
                            try
                            {
                                listbox_make_usb.SelectedIndex = -1;
                                listbox_make_usb.UnselectAll();
                            }
                            catch (Exception ex111)
                            {
                                LogToFile.WriteLine(ex111.Message);
                            }
                            return;

                        }
                        else
                        {
                            try
                            {
                                // Stores the WMI disk Index of the chosen disk under "UFDIndex"; a
                                // failure shows a message but execution continues to the warning
                                // step.
                                ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID,
                                Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;UFDIndex;" + temp_usb_info.USB_Index + ";W"));
                            }
                            catch (Exception ex)
                            {
                                try
                                {
                                    string message = (string)this.FindResource("ucBurnRecovery_error_mess3");
                                    MessageBox.Show(message);
                                    LogToFile.WriteLine(message);
                                }
                                catch (Exception ex1)
                                {
                                    MessageBox.Show("Set UFDIndex failed");
                                    LogToFile.WriteLine(ex1.Message);
                                }
                                LogToFile.WriteLine(ex.Message);
                            }

                            try
                            {
                                if (System.IO.File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERY\\BurnRecovery.exe"))
                                {

                                    // Shows the warning; the run itself starts only when this
                                    // control becomes hidden again. If the executable is missing,
                                    // no warning appears and nothing further happens.
                                    uc_warning.Visibility = System.Windows.Visibility.Visible;
                                }
                            }
                            catch (Exception ex)
                            {
                                LogToFile.WriteLine(ex.Message);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        LogToFile.WriteLine(ex.Message);
                    }



                }
                else
                {
                    //Should remind user of having to select specific usb tools
                    try
                    {
                        string message = (string)this.FindResource("ucBurnRecovery_error_mess6");
                        MessageBox.Show(message);
                        LogToFile.WriteLine(message);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Please select one of the  flash usbs to make UFD.");
                        LogToFile.WriteLine(ex.Message);
                    }

                }
            }
        }
        /// <summary>
        /// Stores ISOPath, then asks the component to run the tool and starts Process_Timer on a
        /// "True" reply. A failed ISOPath write only shows a message, so the run is still
        /// attempted; a missing executable shows a message and sends the blank request.
        /// </summary>
        private void MakeISOPcocedure()
        {
            //Set registry ISOPath and run BurnRecovery.exe
            try
            {
                ByteBuffer_RunBurnRecovery = null;
                ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID,
                        Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;ISOPath;" + iso_path + ";W"));
            }
            catch (Exception ex)
            {
                try
                {
                    string message = (string)this.FindResource("ucBurnRecovery_error_mess7");
                    MessageBox.Show(message);
                    LogToFile.WriteLine(message);
                }
                catch (Exception ex1)
                {
                    MessageBox.Show("Set ISOPath error");
                    LogToFile.WriteLine(ex1.Message);
                }
                LogToFile.WriteLine(ex.Message);
            }

            if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERY\\BurnRecovery.exe"))
            {
                ByteBuffer_RunBurnRecovery = null;

                ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID,
                        Encoding.UTF8.GetBytes("RunBurnRecovery"));
                if (ByteBuffer_RunBurnRecovery.Length != 0)
                {
                    try
                    {
                        // Any reply other than "True", including an empty buffer that skips this
                        // block, leaves no progress thread running.
                        if (Encoding.UTF8.GetString(ByteBuffer_RunBurnRecovery) == "True")
                        {
                            // Set before the thread starts so the first progress tick already uses
                            // it.
                            sTitle = "the ISO file";
                            Thread thread = new Thread(Process_Timer);
                            thread.Start();
                        }
                        else
                        {
                            try
                            {
                                string message = (string)this.FindResource("ucBurnRecovery_error_mess8");
                                MessageBox.Show(message);
                                LogToFile.WriteLine(message);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Can't execute the Burn Recovery function.");
                                LogToFile.WriteLine(ex.Message);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        LogToFile.WriteLine(ex.Message);
                    }
                }
            }
            else
            {
                try
                {
                    MessageBox.Show((string)this.FindResource("ucBurnRecovery_error_mess5"));
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Burn Recovery function doesn't exit.");
                    LogToFile.WriteLine(ex.Message);
                }
                ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID,
                        Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;  ; ;D"));
            }
        }
        /// <summary>
        /// Clicking either option unchecks the other, so at most one is checked; both can end up
        /// unchecked, and then Next does nothing.
        /// </summary>
        private void Cbx_burn_iso_Click(object sender, RoutedEventArgs e)
        {
            if (cbx_make_usb.IsChecked == true)
            {
                cbx_make_usb.IsChecked = false;
            }
        }

        private void Cbx_make_usb_Click(object sender, RoutedEventArgs e)
        {
            if (cbx_burn_iso.IsChecked == true)
            {
                cbx_burn_iso.IsChecked = false;
            }
        }


        /// <summary>
        /// Both branches hide the Next button; Back is the only way to show it again.
        /// </summary>
        private void Btn_choose_device_next_Click(object sender, RoutedEventArgs e)
        {
            if (cbx_make_usb.IsChecked == true)
            {
                // ItemsSource is cleared first because WPF throws when Items is modified while
                // ItemsSource is set; the loop repeats until the list is empty.
                while (listbox_make_usb.Items.Count > 0)
                {
                    try
                    {
                        listbox_make_usb.ItemsSource = null;
                        listbox_make_usb.Items.Clear();
                    }
                    catch (Exception ex)
                    {
                        LogToFile.WriteLine(ex.Message);
                    }
                }
                // Rebuilds the list from a fresh WMI query so the USB page shows disks connected
                // at this moment.
                LoadUSBDrivesToUC();
                grid_choose_device.Visibility = System.Windows.Visibility.Hidden;
                btn_choose_device_next.Visibility = System.Windows.Visibility.Hidden;
                grid_make_usb.Visibility = System.Windows.Visibility.Visible;
            }
            else if (cbx_burn_iso.IsChecked == true)
            {
                // ISO branch hides the two checkboxes but leaves grid_choose_device as it is
                // before showing the ISO page.
                cbx_make_usb.Visibility = System.Windows.Visibility.Hidden;
                cbx_burn_iso.Visibility = System.Windows.Visibility.Hidden;
                btn_choose_device_next.Visibility = System.Windows.Visibility.Hidden;
                grid_make_iso.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Folder picker only; on OK the folder path goes into the text box, which Btn_save_Click
        /// later checks with Directory.Exists.
        /// </summary>
        private void Btn_iso_location_browser_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new CommonOpenFileDialog();
            dialog.IsFolderPicker = true;
            dialog.AddToMostRecentlyUsedList = false;
            dialog.AllowNonFileSystemItems = false;
            dialog.EnsureFileExists = true;
            dialog.EnsurePathExists = true;
            dialog.EnsureReadOnly = false;
            dialog.EnsureValidNames = true;
            dialog.Multiselect = false;
            dialog.ShowPlacesList = true;

            if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                txt_make_iso_path.Text = dialog.FileName;
            }
        }

        /// <summary>
        /// Calls BackgroundWorker_DoWork directly, so the device watchers start on the UI thread
        /// during Loaded, before the disk list is filled.
        /// </summary>
        private void UC_Burn_Recovery_Loaded(object sender, RoutedEventArgs e)
        {
            BackgroundWorker_DoWork(null, null);

            //Load connected USB drives
            this.Dispatcher.Invoke(() =>
            {
                // Same clear-then-reload sequence used by Next and by the device events.
                while(listbox_make_usb.Items.Count > 0)
                {
                    try
                    {
                        listbox_make_usb.ItemsSource = null;
                        listbox_make_usb.Items.Clear();
                    }
                    catch (Exception ex)
                    {
                        LogToFile.WriteLine(ex.Message);
                    }
                }
                LoadUSBDrivesToUC();
            });


        }

        /// <summary>
        /// WMI delivers events on a background thread, so Dispatcher.Invoke moves the listbox
        /// update onto the UI thread and blocks the watcher thread until it is done.
        /// </summary>
        private void DeviceInsertedEvent(object sender, EventArrivedEventArgs e)
        {
            this.Dispatcher.Invoke(() =>
            {
                while (listbox_make_usb.Items.Count > 0)
                {
                    try
                    {
                        listbox_make_usb.ItemsSource = null;
                        listbox_make_usb.Items.Clear();
                    }
                    catch (Exception ex)
                    {
                        LogToFile.WriteLine(ex.Message);
                    }
                }
                LoadUSBDrivesToUC();
            });
        }

        /// <summary>
        /// Same refresh as the insert handler; any device removal, not only a disk, causes a full
        /// WMI re-query.
        /// </summary>
        private void DeviceRemovedEvent(object sender, EventArrivedEventArgs e)
        {
            this.Dispatcher.Invoke(() =>
            {
                while (listbox_make_usb.Items.Count > 0)
                {
                    try
                    {
                        listbox_make_usb.ItemsSource = null;
                        listbox_make_usb.Items.Clear();
                    }
                    catch (Exception ex)
                    {
                        LogToFile.WriteLine(ex.Message);
                    }
                }
                LoadUSBDrivesToUC();
            });
        }

        /// <summary>
        /// Win32_DeviceChangeEvent EventType 2 is a device arrival and 3 a device removal. Both
        /// watchers are local variables that are started here and never stopped in this class.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ManagementEventWatcher MEW_Add = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM Win32_DeviceChangeEvent WHERE EventType = 2"));
            MEW_Add.EventArrived += new EventArrivedEventHandler(DeviceInsertedEvent);
            MEW_Add.Start();

            ManagementEventWatcher MEW_Remove = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM Win32_DeviceChangeEvent WHERE EventType = 3"));
            MEW_Remove.EventArrived += new EventArrivedEventHandler(DeviceRemovedEvent);
            MEW_Remove.Start();
        }

        /// <summary>
        /// Binds a new collection that holds only name and capacity, skipping disks where either is
        /// null; if GetListDisk returns null, the listbox keeps whatever it had.
        /// </summary>
        private void LoadUSBDrivesToUC()
        {
            try
            {
                ObservableCollection<USB_Info> information_list = GetListDisk();
                ObservableCollection<USB_Info_Resort> resort_information_list = new ObservableCollection<USB_Info_Resort>();
                if (information_list == null)
                {
                    return;
                }
                foreach (USB_Info item in information_list)
                {
                    if (item.USB_CapacityGB != null && item.USB_Name != null)
                    {
                        resort_information_list.Add(new USB_Info_Resort()
                        {
                            USB_Name_Re = item.USB_Name,
                            USB_CapacityGB_Re = item.USB_CapacityGB
                        });
                    }
                }
                listbox_make_usb.ItemsSource = resort_information_list;
            }
            catch (Exception ex)
            {
                LogToFile.WriteLine(ex.Message);
            } //Add USB Info into listview 
        }

        /// <summary>
        /// Static and set only by the constructor; once true it stays true for every instance in
        /// the process.
        /// </summary>
        private static bool bhiddenISO = false;// All products. To hide burn ISO button.
        /// <summary>
        /// Queries every Win32_DiskDrive instance and keeps those with MediaType exactly "Removable
        /// Media", plus any non-fixed type when bhiddenISO is set. Each disk whose properties fail
        /// to read, such as a null MediaType or Size, is skipped by the empty catch.
        /// </summary>
        private static ObservableCollection<USB_Info> GetListDisk()
        {
            USBInfoList = new ObservableCollection<USB_Info>();
            ManagementClass myCimobject = new ManagementClass("Win32_DiskDrive");
            foreach (ManagementObject obj in myCimobject.GetInstances())
            {

                try
                {
                    if (obj.Properties["MediaType"].Value.ToString() == "Removable Media")  //Ex. portable disk or U disk
                    {
                        USB_Info usb_info = new USB_Info();
                        usb_info.USB_Name = obj.Properties["Model"].Value.ToString();         //usb name
                        usb_info.USB_Index = obj.Properties["Index"].Value.ToString();
                        // Integer division truncates: a Size of 15,938,355,200 bytes gives 15200
                        // MB but only "14 GB", since 14.84 is cut to 14.
                        usb_info.USB_CapacityMB = ((UInt64)obj.Properties["Size"].Value / (1024 * 1024)).ToString();
                        usb_info.USB_CapacityGB = ((UInt64)obj.Properties["Size"].Value / (1024 * 1024 * 1024)).ToString() + " GB";
                        USBInfoList.Add(usb_info);
                    }
                    // Only disks not already added above can match, since this test excludes
                    // "Removable Media", so no disk is listed twice.
                    if (bhiddenISO)
                    {
                        if (!obj.Properties["MediaType"].Value.ToString().ToLower().Contains("fixed") && obj.Properties["MediaType"].Value.ToString() != "Removable Media")
                        {
                            USB_Info usb_info = new USB_Info();
                            usb_info.USB_Name = obj.Properties["Model"].Value.ToString();         //usb name
                            usb_info.USB_Index = obj.Properties["Index"].Value.ToString();
                            usb_info.USB_CapacityMB = ((UInt64)obj.Properties["Size"].Value / (1024 * 1024)).ToString();
                            usb_info.USB_CapacityGB = ((UInt64)obj.Properties["Size"].Value / (1024 * 1024 * 1024)).ToString() + " GB";
                            USBInfoList.Add(usb_info);
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
            return USBInfoList;
        }

        /// <summary>
        /// Runs on its own thread. Each tick adds one second, formats it as mm:ss (75 gives
        /// "01:15"; the minutes field wraps after an hour, so 3661 gives "01:01"), sends the text
        /// to MainUI, sleeps one second and reads "BurnSuccess". "True" ends in success; "False"
        /// shows GetErrorCode's text and stops.
        /// </summary>
        private void Process_Timer()
        {
            double nTimer = 0;
            int NumberOfBurn = 0;
            string warning_content = "";
            byte[] bytebuffer = null;
            string scanResult = "";
            while (true)
            {
                try
                {
                    nTimer++;
                    TimeSpan t = TimeSpan.FromSeconds(nTimer);
                    string time = t.ToString(@"mm\:ss");
                    string s = time + ",Creating " + sTitle + ". Please wait...";
                    byte[] bytes = Encoding.UTF8.GetBytes(s);
                    Array.Resize(ref CMD_UPDATE_UI_SHOW_NoUnit, 8 + bytes.Length);
                    Array.Copy(bytes, 0, CMD_UPDATE_UI_SHOW_NoUnit, 8, bytes.Length);

                    DataCenter.Transfer_ToUI("MainUI", CMD_UPDATE_UI_SHOW_NoUnit);
                    Console.WriteLine("RefreshUpdateStatus : " + nTimer.ToString());
                    Thread.Sleep(1000);
                    try
                    {
                        bytebuffer = null;
                        bytebuffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID,
                            Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;BurnSuccess; ;R"));
                        if (bytebuffer.Length != 0)
                        {
                            scanResult = "";
                            try
                            {
                                scanResult = Encoding.UTF8.GetString(bytebuffer);
                                if (scanResult == "True")
                                {
                                    break;
                                }
                                else if (scanResult == "False")
                                {
                                    warning_content = GetErrorCode();
                                    MessageBox.Show(warning_content);
                                    break;
                                }
                                else
                                {
                                    // Unknown replies and empty replies add to the same counter,
                                    // so the two limits below count both kinds of poll together;
                                    // with one-second sleeps, 7200 polls is at least 7200 seconds.
                                    NumberOfBurn++;
                                    if (NumberOfBurn == 7200)
                                    {
                                        warning_content = GetErrorCode();
                                        MessageBox.Show(warning_content);
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                LogToFile.WriteLine(ex.Message);
                                break;
                            }

                        }
                        else
                        {
                            // An empty reply counts toward a lower limit of 2100; reaching it
                            // shows and logs the error text and stops polling.
                            NumberOfBurn++;
                            if (NumberOfBurn == 2100)
                            {
                                warning_content = GetErrorCode();
                                MessageBox.Show(warning_content);
                                LogToFile.WriteLine(warning_content);
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the status request ends the loop; the outer catch
                        // below only logs and keeps looping, which covers failures before the
                        // request is sent.
                        LogToFile.WriteLine(ex.Message);
                        break;
                    }
                }
                catch (Exception e)
                {
                    LogToFile.WriteLine("RefreshUpdateStatus : " + e.Message);
                }
            }

            // Wait for background thread done, then remove MainUI updating and set back to Main UI status.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Only scanResult from the last poll decides success; both branches hide the
                // MainUI status and return to the choose-device page, but only "True" shows
                // uc_success.
                if (scanResult == "True")
                {
                    DataCenter.Transfer_ToUI("MainUI", CMD_UPDATE_UI_HIDE);
                    try
                    {
                        uc_success.Visibility = System.Windows.Visibility.Visible;
                    }
                    catch (Exception Ex)
                    {
                        try
                        {
                            string message = (string)this.FindResource("ucBurnRecovery_txt_result_decription");
                            MessageBox.Show(message);
                            LogToFile.WriteLine(message);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("The ISO file or UFD has been created successfully.");
                            LogToFile.WriteLine(ex.Message);
                        }
                    }
                    Btn_back_Click(null, null);
                }
                else
                {
                    DataCenter.Transfer_ToUI("MainUI", CMD_UPDATE_UI_HIDE);
                    Btn_back_Click(null, null);
                }
            });
        }

        /// <summary>
        /// Reads the stored "ErrorCode" and maps "0" to "16" to localized messages, each with an
        /// English fallback when the resource is missing. An empty reply keeps the starting "17",
        /// which has no case and so takes the default message.
        /// </summary>
        private string GetErrorCode()
        {
            string warning_content = "Unexception errors happen!!!";
            string errorcode = "17";
            ByteBuffer_RunBurnRecovery = null;
            ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID,
                                        Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;ErrorCode; ;R"));
            if (ByteBuffer_RunBurnRecovery.Length != 0)
            {
                try
                {
                    errorcode = Encoding.UTF8.GetString(ByteBuffer_RunBurnRecovery);
                }
                catch (Exception ex)
                {
                    LogToFile.WriteLine(ex.Message);
                }
            }
            // Cuts the code at the first NUL, so a reply such as "13\0\0" is matched as "13".
            if (errorcode.Contains("\0"))
            {
                errorcode = errorcode.Substring(0, errorcode.IndexOf("\0"));
            }
            switch (errorcode)
            {
                case "0":
                    try
                    {
                        warning_content = (string)this.FindResource("ucBurnRecovery_error_mess9");
                    }

                    catch
                    {
                        warning_content = "Your computer's disk partitions are NOT factory default configuration.(No recovery hidden partition)\nThe Application cannot be processed.";
                    }

                    break;
                case "1":

                    try
                    {
                        warning_content = (string)this.FindResource("ucBurnRecovery_error_mess10");
                    }
                    catch
                    {
                        warning_content = "Error occurred in the process of running, please try it again later.";
                    }

                    break;
                case "2":
                    try
                    {
                        warning_content = (string)this.FindResource("ucBurnRecovery_error_mess11");
                    }
                    catch
                    {
                        warning_content = "Please create data partition for temporary data store.\nThen run this application again.";
                    }

                    break;
                case "3":
                    try
                    {
                        warning_content = (string)this.FindResource("ucBurnRecovery_error_mess12");
                    }
                    catch
                    {
                        warning_content = "Please make sure data partition can store temporary data.\nThen run this application again.";
                    }

                    break;
                case "4":
                    try
                    {
                        warning_content = (string)this.FindResource("ucBurnRecovery_error_mess13");
                    }
                    catch
                    {
                        warning_content = "Please make sure data partition can be used to store temporary data.\nThen run this application again.";
                    }

                    break;
                case "5":
                    try
                    {
                        warning_content = (string)this.FindResource("ucBurnRecovery_error_mess14");
                    }
                    catch
                    {
                        warning_content = "OS recovery files are missing.\nThe Application cannot be processed.";
                    }

                    break;
                case "6":
                    try
                    {
                        warning_content = (string)this.FindResource("ucBurnRecovery_error_mess15");
                    }
                    catch
                    {
                        warning_content = "Image File Error1 occurred.\nThe Application cannot be processed.";
                    }

                    break;
                case "7":
                    try
                    {
                        warning_content = (string)this.FindResource("ucBurnRecovery_error_mess16");
                    }
                    catch
                    {
                        warning_content = "Please make sure the partition free space is enough.\nThen run this application again.";
                    }

                    break;
                case "8":
                    try
                    {
                        warning_content = (string)this.FindResource("ucBurnRecovery_error_mess17");
                    }
                    catch
                    {
                        warning_content = "Hidden partition recovery files are missing.\nThe Application cannot be processed.";
                    }

                    break;
                case "9":
                    try
                    {
                        warning_content = (string)this.FindResource("ucBurnRecovery_error_mess18");
                    }
                    catch
                    {
                        warning_content = "An error occurred executing Windows application.\nBurn Recovery cannot be processed.";
                    }


                    break;
                case "10":
                    try
                    {
                        warning_content = (string)this.FindResource("ucBurnRecovery_error_mess19");
                    }
                    catch
                    {
                        warning_content = "Error,Fail to copy skuname.txt!";
                    }

                    break;
                case "11":
                    try
                    {
                        warning_content = (string)this.FindResource("ucBurnRecovery_error_mess20");
                    }
                    catch
                    {
                        warning_content = "Error,Fail to copy dcled.csv!";
                    }

                    break;
                case "12":
                    try
                    {
                        warning_content = (string)this.FindResource("ucBurnRecovery_error_mess21");
                    }
                    catch
                    {
                        warning_content = "Please select a disk partition.\nThen run this application again.";
                    }

                    break;
                case "13":
                    try
                    {
                        warning_content = (string)this.FindResource("ucBurnRecovery_error_mess22");
                    }
                    catch
                    {
                        warning_content = "Fail to create Recovery UFD, please make sure the USB flash disk can be accessed and is not write protected.";
                    }

                    break;
                case "14":
                    try
                    {
                        warning_content = (string)this.FindResource("ucBurnRecovery_error_mess23");
                    }
                    catch
                    {
                        warning_content = "Fail to format USB flash disk, please make sure the USB flash disk can be accessed and is not write protected.";
                    }

                    break;
                case "15":
                    try
                    {
                        warning_content = (string)this.FindResource("ucBurnRecovery_error_mess24");
                    }
                    catch
                    {
                        warning_content = "Fail to copy recovery files to UFD!";
                    }

                    break;
                case "16":
                    try
                    {
                        warning_content = (string)this.FindResource("ucBurnRecovery_error_mess25");
                    }
                    catch
                    {
                        warning_content = "Recovery ISO Building error occurred.";
                    }

                    break;
                default:
                    try
                    {
                        warning_content = (string)this.FindResource("ucBurnRecovery_error_mess26");
                    }
                    catch
                    {
                        warning_content = "Make ISO file or UFD failed.";
                    }

                    break;
            }
            return warning_content;
        }

        /// <summary>
        /// Ignores the sender and passes the requested URI, prefixed with the "microsoft-edge:"
        /// scheme, to Process.Start.
        /// </summary>
        private void F3_Recovery_Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            var link = new Uri(e.Uri.ToString());
            System.Diagnostics.Process.Start("microsoft-edge:" + e.Uri.ToString());
        }
        /// <summary>
        /// The checkbox's DataContext is the USB_Info_Resort row it belongs to, so clicking it
        /// selects that row and sets the SelectedIndex that Btn_save_Click reads.
        /// </summary>
        private void Ckb_usb_Click(object sender, RoutedEventArgs e)
        {
            var temp_listviewItem = (sender as CheckBox).DataContext;
            listbox_make_usb.SelectedItem = temp_listviewItem;
        }
    }
}
