/*
 * Builds recovery media, either a USB flash drive or an ISO file, from a WPF user control by
 * sending text requests through CS_CommonAPI.C_Client.SendData and showing progress and result
 * overlays. The constructor and the Loaded handler swap the language and style resource
 * dictionaries, choose one of two main grids, and start WMI watchers that refresh the drive list.
 * Saving sends the chosen target as a BurnRecoveryRwRegistry write and starts the job with
 * RunBurnRecovery. Process_Timer then polls BurnSuccess on a worker thread. Worker threads and WMI
 * callbacks hand control changes back to the UI thread through a Dispatcher.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using System.Threading;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.IO;
using System.Windows.Resources;
using Microsoft.Win32;
using System.Management;
using System.Windows.Media;

namespace UC_Burn_Recovery
{
    public partial class UC_BurnRecovery : UserControl
    {
        /// <summary>
        /// Folder chosen in the ISO view. Btn_save_Click copies it from txt_make_iso_path, and
        /// MakeISOPcocedure sends it as the ISOPath value.
        /// </summary>
        private string iso_path = "";
        /// <summary>
        /// Static drive list that each GetListDisk call rebuilds. Btn_save_Click indexes it with
        /// the list box's SelectedIndex, so it must stay in the same order as the rows
        /// LoadUSBDrivesToUC shows.
        /// </summary>
        private static ObservableCollection<USB_Info> USBInfoList;
        /// <summary>
        /// Reply of the latest SendData call, reused by every request in this class. Callers treat
        /// an empty array as no answer.
        /// </summary>
        private byte[] ByteBuffer_RunBurnRecovery = null;
        /// <summary>
        /// Style number from the constructor. 1–6 and 13–16 select a style dictionary name, and 5
        /// and 13–16 also switch to the alternate title grids. 0 and any other number keep the
        /// dictionaries as they were loaded.
        /// </summary>
        private int iUIStyle;
        /// <summary>
        /// Set from the constructor's bSupportWinRE2. When true, the constructor picks the main
        /// grid with Is24H2OrNewerFromRegistry; when false, ucBurnRecovery_mainGrid is shown.
        /// </summary>
        public bool bShowPELRAVELRecovery;
        /// <summary>
        /// Static flag, set once the recovery executable under RE_DRIVE\RECOVERYCD_ISO is found. It
        /// keeps the ISO checkbox hidden in Btn_back_Click and makes GetListDisk also list drives
        /// that are neither removable nor fixed.
        /// </summary>
        private static bool bhiddenISO;
        /// <summary>
        /// Eight-byte commands for the MainUI target of DataCenter.Transfer_ToUI.
        /// CMD_UPDATE_UI_SHOW_NoUnit is sent while a job or an upgrade runs, and CMD_UPDATE_UI_HIDE
        /// is sent when it ends. CMD_Show_PopWindow_Mask is sent just before an overlay control is
        /// made visible.
        /// </summary>
        private byte[] CMD_UPDATE_UI_SHOW = new byte[] { 0X05, 0X03, 0X01, 0X08, 0X07, 0X01, 0X00, 0X01 };
        private byte[] CMD_UPDATE_UI_HIDE = new byte[] { 0X05, 0X03, 0X01, 0X08, 0X07, 0X01, 0X00, 0X02 };
        /// <summary>
        /// Process_Timer resizes this field in place and appends its progress text after the first
        /// eight bytes. After a job the array therefore still holds the last text, and
        /// Process_Upgrade_Timer sends it with that text.
        /// </summary>
        private byte[] CMD_UPDATE_UI_SHOW_NoUnit = new byte[] { 0X05, 0X03, 0X01, 0X08, 0X07, 0X01, 0X00, 0X05 };
        private byte[] CMD_Show_PopWindow_Mask = new byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };
        private byte[] CMD_Hide_PopWindow_Mask = new byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };

        /// <summary>
        /// Language code used to pick the Languages dictionary. 1033 applies until the constructor
        /// reads DataCenter.PlatformInfo.DisplayLCID.
        /// </summary>
        private int OS_LCID = 1033;
        /// <summary>
        /// Copy of the constructor's iSupportComponent. When it is 0, Process_Upgrade_Timer stops
        /// before it redoes the layout.
        /// </summary>
        private int iReturn;     
        private string sTitle = "";
        /// <summary>
        /// Language codes that ChangeToSystemLanguage searches for, in this order, inside the
        /// digits of a language dictionary's path, to find the part it replaces.
        /// </summary>
        private string[] arrLanguages = { "1028", "1031", "1033", "1036", "1040", "1041", "1042", "1043", "1028", "1045", "1049", "1055", "2052", "2070", "3082" };
        private readonly LogWriter LogToFile = LogWriter.GlobalInstance;
        /// <summary>
        /// Style names that ChangeUIStyle looks for in each dictionary source. The first name in
        /// this order that occurs is the one replaced by the new style.
        /// </summary>
        private string[] aryUIStyle = { "nordevex", "dark", "light", "contrast", "mlg", "hunter", "stalker2", "m2lt", "m2dk", "m26dk","m26lt"};
        /// <summary>
        /// Key and value under HKLM, written through the named-pipe client when the success overlay
        /// closes. UC_Burn_Recovery_Loaded reads LastTime back through C_Registry to show it.
        /// </summary>
        private string sBurnRecoveryKeyName = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Burn Recovery";
        private string sLastTimeValueName = "LastTime";
        //初始化視窗
        public UC_BurnRecovery(int UI_Num, bool bSupportWinRE2, int iSupportComponent)
        {
            // The constructor arguments are stored before InitializeComponent. The language and
            // style swaps below walk this.Resources.MergedDictionaries, which exist only after
            // InitializeComponent has loaded the XAML.
            this.iUIStyle = UI_Num;
            this.bShowPELRAVELRecovery = bSupportWinRE2;
            iReturn = iSupportComponent;
            InitializeComponent();

            int tmpINT = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\SDK", "Run_LCID");
            // DisplayLCID overwrites the value read just before it, so DisplayLCID alone decides
            // the language. A negative value falls back to the LCID of the current UI culture.
            tmpINT = (int)DataCenter.PlatformInfo.DisplayLCID;
            if (tmpINT > -1)
                this.OS_LCID = tmpINT;
            else
                this.OS_LCID = System.Globalization.CultureInfo.CurrentUICulture.LCID;

            // Swaps the Languages dictionary to this code. ChangeToSystemLanguage falls back to
            // the 1033 dictionary when it cannot find a code in the path or when the swap throws.
            ChangeToSystemLanguage(this.OS_LCID);

            // Maps the style number to a dictionary name. 0 keeps the loaded dictionaries and only
            // logs, and numbers 7–12 or above 16 change nothing here.
            if (this.iUIStyle == 0)
            {
                LogToFile.WriteLine("PELRAVEL Recovery dark UI.");
            }
            else if (this.iUIStyle == 1)
            {
                ChangeUIStyle("light");
            }
            else if (this.iUIStyle == 2)
            {
                ChangeUIStyle("nordevex");
            }
            else if (this.iUIStyle == 3)
            {
                ChangeUIStyle("contrast");
            }
            else if (this.iUIStyle == 4)
            {
                ChangeUIStyle("mlg");
            }
            else if (this.iUIStyle == 5)
            {
                ChangeUIStyle("hunter");
            }
            else if (this.iUIStyle == 6)
            {
                ChangeUIStyle("stalker2");
            }
            else if (this.iUIStyle == 13)
            {
                ChangeUIStyle("m2lt");
            }
            else if (this.iUIStyle == 14)
            {
                ChangeUIStyle("m2dk");
            }
            else if (this.iUIStyle == 15)
            {
                ChangeUIStyle("m26lt");
            }
            else if (this.iUIStyle == 16)
            {
                ChangeUIStyle("m26dk");
            }

            // With iSupportComponent 0 the control only gets its resources. No click or visibility
            // handlers are attached, and the grid and checkbox setup below is skipped, so buttons
            // on this instance do nothing.
            if (iSupportComponent == 0)
            {
                LogToFile.WriteLine("devuser 20220105 ++ For feature set, need to new UC_BurnRecovery to avoid  TryFindResource failed. " + "\n" +
                                    "After InitializeComponent() and resource configurate then return, doesn't need to declare the following event handlers");
                return;
            }

            // Both back buttons share Btn_back_Click, and both save buttons share Btn_save_Click.
            // Btn_save_Click tells the USB and ISO paths apart by which job grid is visible.
            btn_choose_device_next.Click += new RoutedEventHandler(Btn_choose_device_next_Click);

            cbx_make_usb.Click += new RoutedEventHandler(Cbx_make_usb_Click);

            cbx_burn_iso.Click += new RoutedEventHandler(Cbx_burn_iso_Click);

            btn_iso_location_browser.Click += new RoutedEventHandler(Btn_iso_location_browser_Click);

            btn_usb_back.Click += new RoutedEventHandler(Btn_back_Click);

            btn_iso_back.Click += new RoutedEventHandler(Btn_back_Click);

            btn_usb_save.Click += new RoutedEventHandler(Btn_save_Click);

            btn_iso_save.Click += new RoutedEventHandler(Btn_save_Click);

            btn_f3_recovery_link.Click += Btn_f3_recovery_link_Click;

            // The warning and success overlays are acted on when they become hidden, not when they
            // are clicked, so closing them is what moves the flow on.
            uc_warning.IsVisibleChanged += new DependencyPropertyChangedEventHandler(Uc_warning_IsVisibleChanged);

            uc_success.IsVisibleChanged += new DependencyPropertyChangedEventHandler(Uc_success_IsVisibleChanged);

            btn_recovery.Click += new RoutedEventHandler(Btn_recovery_Click);

            btn_window_recovery.Click += new RoutedEventHandler(Btn_window_recovery_Click);

            btn_window_recovery_default.Click += new RoutedEventHandler(Btn_window_recovery_default_Click); 



            // Exactly one of the two main grids ends up visible. fenraVikRecovery_mainGrid is
            // shown only when this flag is set and the build is below 26100; in every other case
            // ucBurnRecovery_mainGrid is shown.
            if (this.bShowPELRAVELRecovery)
            {
                LogToFile.WriteLine("Support WinPE2.0");
                if (Is24H2OrNewerFromRegistry())
                {
                    this.fenraVikRecovery_mainGrid.Visibility = Visibility.Hidden;
                    this.ucBurnRecovery_mainGrid.Visibility = Visibility.Visible;
                }
                else
                {
                    this.fenraVikRecovery_mainGrid.Visibility = Visibility.Visible;
                    this.ucBurnRecovery_mainGrid.Visibility = Visibility.Hidden;
                }

            }
            else
            { 
                LogToFile.WriteLine("Only support WinPE1.0");
                this.fenraVikRecovery_mainGrid.Visibility = Visibility.Hidden;
                this.ucBurnRecovery_mainGrid.Visibility = Visibility.Visible;
            }
            // When the recovery executable under RE_DRIVE\RECOVERYCD_ISO exists, only the USB
            // option remains. It is pre-checked, restyled and moved, and the ISO checkbox is
            // hidden and made unfocusable. Setting IsChecked raises no Click, so
            // Cbx_make_usb_Click does not run to enable btn_choose_device_next.
            if (System.IO.File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERYCD_ISO\\pelravelRecovery.exe"))
            {
                bhiddenISO = true;
                cbx_make_usb.IsChecked = true;
                cbx_burn_iso.Focusable = false;
                cbx_burn_iso.Visibility = Visibility.Hidden;
                cbx_make_usb.Style = FindResource("CheckBoxStyle4") as Style;
                cbx_make_usb.HorizontalAlignment = HorizontalAlignment.Center;
                cbx_make_usb.Margin = new Thickness(0, 105, 1050, 0);
            }
            else
            {
                LogToFile.WriteLine("The pelravelRecovery.exe doesn't exist!!!");
            }


     
            // Styles 5 and 13–16 use the alternate title grids. Style 5 gets a 200 by 180 image at
            // zero margin; the others get 200 by 200 shifted left and up, with the title moved to
            // 150. Which pair of grids is switched depends on the main grid chosen above.
            if (this.iUIStyle == 5 || this.iUIStyle == 13 || this.iUIStyle == 14 || this.iUIStyle == 15 || this.iUIStyle == 16)
            {
                if (this.ucBurnRecovery_mainGrid.Visibility == Visibility.Visible)
                {
                    this.fenraVikRecovery_tb_grid_d.Visibility = Visibility.Hidden;
                    this.fenraVikRecovery_tb_grid_mlg_d.Visibility = Visibility.Visible;
                    if (this.iUIStyle == 5)
                    {   //crazy pic size
                        this.fenraVikRecovery_tb_img_mlg_d.Width = 200;     
                        this.fenraVikRecovery_tb_img_mlg_d.Height = 180;
                        this.fenraVikRecovery_tb_img_mlg_d.Margin = new Thickness(0, 0,0, 0);
                        this.fenraVikRecovery_tb_title_mlg_d.Margin = new Thickness(210, 60, 0, 0);
                    }
                    else
                    {
                        this.fenraVikRecovery_tb_img_mlg_d.Width = 200;
                        this.fenraVikRecovery_tb_img_mlg_d.Height = 200;
                        this.fenraVikRecovery_tb_img_mlg_d.Margin = new Thickness(-60, -40, 0, 0);
                        this.fenraVikRecovery_tb_title_mlg_d.Margin = new Thickness(150, 60, 0, 0);

                    }

                }                               
                else
                {
                    this.fenraVikRecovery_tb_grid.Visibility = Visibility.Hidden;
                    this.fenraVikRecovery_tb_grid_mlg.Visibility = Visibility.Visible;
                    if (this.iUIStyle == 5)
                    {

                        this.fenraVikRecovery_tb_img_mlg_d.Width = 200;
                        this.fenraVikRecovery_tb_img_mlg_d.Height = 180;
                        this.fenraVikRecovery_tb_img_mlg_d.Margin = new Thickness(0,0, 0, 0);
                        this.fenraVikRecovery_tb_title_mlg_d.Margin = new Thickness(210, 60, 0, 0);
                    }
                    else
                    {
                        this.fenraVikRecovery_tb_img_mlg_d.Width = 200;
                        this.fenraVikRecovery_tb_img_mlg_d.Height = 200;
                        this.fenraVikRecovery_tb_img_mlg_d.Margin = new Thickness(-60, -40, 0, 0);
                        this.fenraVikRecovery_tb_title_mlg_d.Margin = new Thickness(150, 60, 0, 0);
                    }
                }
            }
            else
            {   
                if (this.ucBurnRecovery_mainGrid.Visibility == Visibility.Visible)
                {
                    this.fenraVikRecovery_tb_grid_d.Visibility = Visibility.Visible;
                    this.fenraVikRecovery_tb_grid_mlg_d.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.fenraVikRecovery_tb_grid.Visibility = Visibility.Visible;
                    this.fenraVikRecovery_tb_grid_mlg.Visibility = Visibility.Hidden;

                }

            }

        }

        /// <summary>
        /// Reads CurrentBuild from the Windows NT CurrentVersion key and returns true from build
        /// 26100 upward, so "22631" gives false and "26100" gives true. A missing key, a value that
        /// is not a numeric string, or any exception gives false.
        /// </summary>
        public bool Is24H2OrNewerFromRegistry()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                {
                    if (key != null)
                    {
                        string buildValue = key.GetValue("CurrentBuild") as string;
                        if (int.TryParse(buildValue, out int currentBuild))
                        {
                            return currentBuild >= 26100;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Runs when the success overlay goes from visible to hidden. It builds a time stamp from
        /// the current culture's separators; with '/' and ':' the pattern is "yyyy/MM/dd  HH:mm",
        /// with two spaces between date and time. It stores the stamp in HKLM and shows it after
        /// the localized label.
        /// </summary>
        private void Uc_success_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.OldValue == true && (bool)e.NewValue == false)
            {
                DateTime now = DateTime.Now;

                System.Globalization.CultureInfo currentCulture = System.Globalization.CultureInfo.CurrentCulture;
                string dateSeparator = currentCulture.DateTimeFormat.DateSeparator;
                string timeSeparator = currentCulture.DateTimeFormat.TimeSeparator;
                string formatString = "yyyy" + dateSeparator + "MM" + dateSeparator + "dd" + "  " + "HH" + timeSeparator + "mm";

                string formattedTime = now.ToString(formatString, currentCulture);

                string str_DisplayName = "";
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        // The resource lookup and the registry write share one try, so a missing
                        // label resource also skips the write. The text box is then set with an
                        // empty label in front of the time.
                        str_DisplayName = (string)this.FindResource("fenraVikRecovery_btn_recovery_time");
                        NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKLM, sBurnRecoveryKeyName, sLastTimeValueName, formattedTime);

                    }
                    catch
                    {

                    }
                txt_last_update_time.Text = str_DisplayName + " " + formattedTime;
                }));
            }
        }

        /// <summary>
        /// Opens the warning overlay tagged WindowWarn. Uc_warning_IsVisibleChanged acts only on
        /// DefaultWarn, so closing this overlay starts nothing in this class.
        /// </summary>
        private void Btn_window_recovery_default_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", this.CMD_Show_PopWindow_Mask);
            uc_warning.ParameterForWarn = "WindowWarn";
            uc_warning.Visibility = Visibility.Visible;

        }

        /// <summary>
        /// Both recovery buttons mask MainUI and open fenravikRecoveryWarn. They differ only in the
        /// MyParameter tag they set.
        /// </summary>
        private void Btn_window_recovery_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", this.CMD_Show_PopWindow_Mask);
            fenravikRecoveryWarn.MyParameter = "WindowRecovery";
            fenravikRecoveryWarn.Visibility = Visibility.Visible;
            LogToFile.WriteLine("PELRAVEL Recovery button click.");
        }

        private void Btn_recovery_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", this.CMD_Show_PopWindow_Mask);
            fenravikRecoveryWarn.MyParameter = "DefaultRecovery";
            fenravikRecoveryWarn.Visibility = Visibility.Visible;
            LogToFile.WriteLine("PELRAVEL Recovery button click.");
        }

        /// <summary>
        /// Continues a USB build after the DefaultWarn overlay set by Btn_save_Click closes. It
        /// reads MakeUFD with a BurnRecoveryRwRegistry request made of semicolon-separated name,
        /// value and letter, where R reads a value and W writes one.
        /// </summary>
        private void Uc_warning_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            if ((bool)e.OldValue == true && (bool)e.NewValue == false && uc_warning.ParameterForWarn == "DefaultWarn")
            {
                ByteBuffer_RunBurnRecovery = null;   //默认设置
                // An empty reply skips both answers and falls through to the blank D request and
                // the cleared selection at the end.
                ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;" + "MakeUFD" + ";" + " " + ";" + "R"));
                if (ByteBuffer_RunBurnRecovery.Length != 0)
                {

                    string MakeUFD = "";
                    try
                    {
                        MakeUFD = System.Text.Encoding.UTF8.GetString(ByteBuffer_RunBurnRecovery);
                        // "No" sends the blank D request, clears the drive selection and returns
                        // early.
                        if (MakeUFD == "No")
                        {
                            ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;" + "  " + ";" + " " + ";" + "D"));
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                listbox_make_usb.SelectedIndex = -1;
                            }));
                            return;
                        }
                        else if (MakeUFD == "Yes")
                        {
                            // "Yes" starts the job only if BurnRecovery.exe exists under
                            // RE_DRIVE\RECOVERY. A "True" reply to RunBurnRecovery hands off to
                            // Process_Timer and returns, which skips the cleanup at the end; other
                            // replies show a message and reach that cleanup.
                            if (System.IO.File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERY\\BurnRecovery.exe"))
                            {
                                ByteBuffer_RunBurnRecovery = null;
                                ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes("RunBurnRecovery"));
                                if (ByteBuffer_RunBurnRecovery.Length != 0)
                                {
                                    try
                                    {
                                        string ReceiveResult = System.Text.Encoding.UTF8.GetString(ByteBuffer_RunBurnRecovery);
                                        if (ReceiveResult == "True")
                                        {
                                            sTitle = "recovery UFD";
                                            // Process_Timer blocks in one-second sleeps while it
                                            // polls, so it runs on its own thread and the UI stays
                                            // responsive.
                                            System.Threading.Thread t = new Thread(new ThreadStart(Process_Timer));
                                            t.Start();
                                            return;
                                        }
                                        else
                                        {
                                            try
                                            {
                                                string str = (string)this.FindResource("ucBurnRecovery_error_mess4");
                                                MessageBox.Show(str);
                                                LogToFile.WriteLine(str);
                                            }
                                            catch (Exception ex)
                                            {
                                                System.Windows.MessageBox.Show("Can't execute the Burn Recovery function.");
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
                                    string str = (string)this.FindResource("ucBurnRecovery_error_mess5");
                                    MessageBox.Show(str);
                                    LogToFile.WriteLine(str);
                                }
                                catch (Exception ex)
                                {
                                    System.Windows.MessageBox.Show("Burn Recovery function doesn't exit.");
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
                // Reached after any outcome other than a started job. It sends the same blank D
                // request as Btn_save_Click and clears the selection.
                ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;" + "  " + ";" + " " + ";" + "D"));
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    listbox_make_usb.SelectedIndex = -1;
                }));
            }


        }


        /// <summary>
        /// Switches style at run time. It maps iUI the same way the constructor does, except that
        /// any unmapped number, including 0, gives "dark". It then sets the title grid visibility
        /// and calls ChangeUIStyle. An exception is logged, and the remaining steps are left
        /// undone.
        /// </summary>
        public void ChangeToSelectedLayout(int iUI)
        {
            try
            {
                string sUI = "dark";
                if (iUI == 0)
                    sUI = "dark";
                else if (iUI == 1)
                    sUI = "light";
                else if (iUI == 2)
                    sUI = "nordevex";
                else if (iUI == 3)
                    sUI = "contrast";
                else if (iUI == 4)
                    sUI = "mlg";
                else if (iUI == 5)
                    sUI = "hunter";
                else if (iUI == 6)
                    sUI = "stalker2";
                else if (iUI == 13)
                    sUI = "m2lt";
                else if (iUI == 14)
                    sUI = "m2dk";
                else if (iUI == 15)
                    sUI = "m26lt";
                else if (iUI == 16)
                    sUI = "m26dk";


                // Applies the same title grid rules as the constructor, choosing by whichever main
                // grid is visible now.
                if (iUI == 5 || iUI == 13 || iUI == 14 || iUI == 15 || iUI == 16)
                {
                    if (this.ucBurnRecovery_mainGrid.Visibility == Visibility.Visible)
                    {
                        this.fenraVikRecovery_tb_grid_d.Visibility = Visibility.Hidden;
                        this.fenraVikRecovery_tb_grid_mlg_d.Visibility = Visibility.Visible;
                        if (this.iUIStyle == 5)
                        {   //crazy pic size
                            this.fenraVikRecovery_tb_img_mlg_d.Width = 200;
                            this.fenraVikRecovery_tb_img_mlg_d.Height = 180;
                            this.fenraVikRecovery_tb_img_mlg_d.Margin = new Thickness(0, 0, 0, 0);
                            this.fenraVikRecovery_tb_title_mlg_d.Margin = new Thickness(210, 60, 0, 0);
                        }
                        else
                        {
                            this.fenraVikRecovery_tb_img_mlg_d.Width = 200;
                            this.fenraVikRecovery_tb_img_mlg_d.Height = 200;
                            this.fenraVikRecovery_tb_img_mlg_d.Margin = new Thickness(-60, -40, 0, 0);
                            this.fenraVikRecovery_tb_title_mlg_d.Margin = new Thickness(150, 60, 0, 0);
                        }
                    }
                    else
                    {
                        this.fenraVikRecovery_tb_grid.Visibility = Visibility.Hidden;
                        this.fenraVikRecovery_tb_grid_mlg.Visibility = Visibility.Visible;
                        if (this.iUIStyle == 5)
                        {

                            this.fenraVikRecovery_tb_img_mlg_d.Width = 200;
                            this.fenraVikRecovery_tb_img_mlg_d.Height = 180;
                            this.fenraVikRecovery_tb_img_mlg_d.Margin = new Thickness(0, 0, 0, 0);
                            this.fenraVikRecovery_tb_title_mlg_d.Margin = new Thickness(210, 60, 0, 0);
                        }
                        else
                        {
                            this.fenraVikRecovery_tb_img_mlg_d.Width = 200;
                            this.fenraVikRecovery_tb_img_mlg_d.Height = 200;
                            this.fenraVikRecovery_tb_img_mlg_d.Margin = new Thickness(-60, -40, 0, 0);
                            this.fenraVikRecovery_tb_title_mlg_d.Margin = new Thickness(150, 60, 0, 0);
                        }

                    }
                }
                else
                {
                    if (this.ucBurnRecovery_mainGrid.Visibility == Visibility.Visible)
                    {
                        this.fenraVikRecovery_tb_grid_d.Visibility = Visibility.Visible;
                        this.fenraVikRecovery_tb_grid_mlg_d.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.fenraVikRecovery_tb_grid.Visibility = Visibility.Visible;
                        this.fenraVikRecovery_tb_grid_mlg.Visibility = Visibility.Hidden;

                    }

                }




                    ChangeUIStyle(sUI);
            }
            catch (Exception ex)
            {
                LogToFile.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Rewrites the Source of every merged dictionary that contains an aryUIStyle name,
        /// replacing the first name found, in array order, with strTemp. A source containing "dark"
        /// with strTemp "light" ends up naming "light". Absolute sources stay absolute; others are
        /// rebuilt as relative. An exception, such as a dictionary with no Source, is logged and
        /// ends the loop for the rest.
        /// </summary>
        private void ChangeUIStyle(string strTemp)
        {
            try
            {
                foreach (ResourceDictionary dict in this.Resources.MergedDictionaries)
                {
                    if (dict.Source.IsAbsoluteUri)
                    {
                        for (int i = 0; i < this.aryUIStyle.Length; i++)
                        {
                            if (dict.Source.AbsoluteUri.Contains(this.aryUIStyle[i]))
                            {
                                dict.Source = new Uri(dict.Source.AbsoluteUri.Replace(this.aryUIStyle[i], strTemp));
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < this.aryUIStyle.Length; i++)
                        {
                            if (dict.Source.OriginalString.Contains(this.aryUIStyle[i]))
                            {
                                dict.Source = new Uri(dict.Source.OriginalString.Replace(this.aryUIStyle[i], strTemp), UriKind.Relative);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogToFile.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Opens a help page chosen by display LCID: 1028 and 2052 each have a regional page, and
        /// every other code gets the default. It asks the launcher for the Edge package first and
        /// retries with the default handler if that returns false. If either attempt throws, the
        /// catch tries the default handler once more.
        /// </summary>
        private async void Btn_f3_recovery_link_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            int get_cult_info = (int)DataCenter.PlatformInfo.DisplayLCID;
            string get_miui = "https://www.vendor.example/faq/notebook-1774";
            switch (get_cult_info)
            {
                case 1028: //Taiwan zh-tw
                    get_miui = "https://tw.vendor.example/faq/notebook-1774";
                    break;
                case 2052: //China zh-cn
                    get_miui = "https://cn.vendor.example/faq/notebook-1774";
                    break;
            }
            var uri = new Uri(get_miui);
            // Launch the URI.
            Windows.System.LauncherOptions options = new Windows.System.LauncherOptions();
            options.TargetApplicationPackageFamilyName = "Microsoft.MicrosoftEdge_8wekyb3d8bbwe";
            try
            {
                bool success = false;

                success = await Windows.System.Launcher.LaunchUriAsync(uri, options);

                if (success == false)
                {
                    success = await Windows.System.Launcher.LaunchUriAsync(uri);
                }
                LogToFile.WriteLine($"Launch Microsoft Edge to open recovery link: {success}");
            }
            catch (Exception ex)
            {
                try
                {
                    bool success = await Windows.System.Launcher.LaunchUriAsync(uri);
                }
                catch (Exception ex2)
                {
                    LogToFile.WriteLine(ex2.Message);
                }
                LogToFile.WriteLine(ex.Message);
            }

        }

        /// <summary>
        /// Finds the first merged dictionary whose source mentions "Languages", reads the language
        /// code out of the digits in its path and replaces that code with index. For
        /// "Languages\1028.xaml" and index 1041 the digits are "1028", and the new source is
        /// "Languages\1041.xaml". Normally it returns after that dictionary, leaving the others
        /// unchanged.
        /// </summary>
        public void ChangeToSystemLanguage(int index)
        {
            string sourceP = "";
            foreach (ResourceDictionary dict in this.Resources.MergedDictionaries)
            {
                try
                {
                    if (dict.Source.IsAbsoluteUri)
                    {
                        if (dict.Source.AbsoluteUri.Contains("Languages"))
                        {
                            // All digits of the path are joined, so other numbers in it join in
                            // too. The first arrLanguages code contained in that string is taken;
                            // for example, the digits "31033" yield "1033".
                            sourceP = String.Join("", dict.Source.AbsoluteUri.ToCharArray().Where(Char.IsDigit));

                            foreach (string str in arrLanguages)
                            {
                                if (sourceP.Contains(str))
                                {
                                    sourceP = str;
                                    break;
                                }
                            }
                            // If no listed code was found and the digits are not exactly four
                            // long, the dictionary falls back to 1033 and DataCenter.DisplayName
                            // is reset to one default name. A four-digit code that is not in the
                            // list is still replaced.
                            if (sourceP.Length != 4)
                            {
                                dict.Source = new Uri("Languages\\1033.xaml", UriKind.Relative);
                                DataCenter.DisplayName = new[] { "PELRAVEL Recovery" };
                                return;
                            }

                            if (dict.Source.AbsoluteUri.Contains(sourceP))
                            {
                                dict.Source = new Uri(dict.Source.AbsoluteUri.Replace(sourceP, index.ToString()));
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (dict.Source.OriginalString.Contains("Languages"))
                        {
                            sourceP = String.Join("", dict.Source.OriginalString.ToCharArray().Where(Char.IsDigit));

                            foreach (string str in arrLanguages)
                            {
                                if (sourceP.Contains(str))
                                {
                                    sourceP = str;
                                    break;
                                }
                            }
                            if (sourceP.Length != 4)
                            {
                                dict.Source = new Uri("Languages\\1033.xaml", UriKind.Relative);
                                DataCenter.DisplayName = new[] { "PELRAVEL Recovery" };
                                LogToFile.WriteLine($"The  input string length of languages xaml doesn't match 4, always using default en-us 1333. The input index of language is {index}.");
                                return;
                            }


                            if (dict.Source.OriginalString.Contains(sourceP))
                            {
                                dict.Source = new Uri(dict.Source.OriginalString.Replace(sourceP, index.ToString()), UriKind.Relative);
                                return;
                            }
                        }

                    }

                }
                catch (Exception ex)
                {
                    // Any exception while handling a dictionary, including one raised by assigning
                    // the new Source, sets that dictionary to the 1033 file, and the loop moves on
                    // to the next one.
                    dict.Source = new Uri("Languages\\1033.xaml", UriKind.Relative);
                    LogToFile.WriteLine("ChangeToSystemLanguage catch exception: " + ex.Message);
                }
            }
        }



        /// <summary>
        /// Returns to the device choice view and hides both job views. Process_Timer calls it with
        /// null arguments after a job, and UC_Burn_Recovery_Loaded raises it when the USB view was
        /// left open.
        /// </summary>
        private void Btn_back_Click(object sender, RoutedEventArgs e)
        {
            grid_choose_device.Visibility = Visibility.Visible;

            cbx_make_usb.Visibility = Visibility.Visible;
            if (!bhiddenISO)
                cbx_burn_iso.Visibility = Visibility.Visible;
            else
                cbx_burn_iso.Visibility = Visibility.Hidden;

            btn_choose_device_next.Visibility = Visibility.Visible;

            grid_make_usb.Visibility = Visibility.Hidden;
            grid_make_iso.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Shared by both save buttons. It first sends the blank D request, then handles whichever
        /// job view is visible: the ISO view needs an existing folder, and the USB view needs a
        /// selected drive of at least 32 GB.
        /// </summary>
        private void Btn_save_Click(object sender, RoutedEventArgs e)
        {
            ByteBuffer_RunBurnRecovery = null;
            ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;" + "  " + ";" + " " + ";" + "D"));

            if (grid_make_iso.Visibility == Visibility.Visible)
            {
                iso_path = txt_make_iso_path.Text;
                // Only an existing directory is passed on to MakeISOPcocedure. Any other text
                // shows the localized message, or the built-in one if the resource lookup fails.
                if (Directory.Exists(iso_path))
                {
                    MakeISOPcocedure();
                }
                else
                {
                    try
                    {
                        string str = (string)this.FindResource("ucBurnRecovery_error_mess1");
                        MessageBox.Show(str);
                        LogToFile.WriteLine(str);
                    }
                    catch (Exception ex)
                    {
                        System.Windows.MessageBox.Show("Please check the selected path of the folder for the ISO file to be saved.");
                        LogToFile.WriteLine(ex.Message);
                    }
                }
            }
            else if (grid_make_usb.Visibility == Visibility.Visible)
            {
                if (listbox_make_usb.SelectedIndex != -1)
                {
                    try
                    {
                        // The selected row index is used directly on USBInfoList. This relies on
                        // the list box rows having been built from that list in the same order.
                        USB_Info usbInfo = USBInfoList.ElementAt(listbox_make_usb.SelectedIndex);
                        // Capacity is in whole GiB from GetListDisk. A stick of 32,000,000,000
                        // bytes reads "29 GB" and is rejected here, and the selection is cleared.
                        if (Convert.ToInt32(usbInfo.USB_CapacityGB.Replace(" GB", "")) < 32)
                        {
                            try
                            {
                                string str = (string)this.FindResource("ucBurnRecovery_error_mess2");
                                MessageBox.Show(str);
                                LogToFile.WriteLine(str);
                            }
                            catch (Exception ex)
                            {
                                System.Windows.MessageBox.Show("The capacity of the selected UFD must be larger than or equal to 32 GB.");
                                LogToFile.WriteLine(ex.Message);
                            }

                            try
                            {
                                listbox_make_usb.SelectedIndex = -1;
                                listbox_make_usb.UnselectAll();
                            }
                            catch (Exception ex)
                            {
                                LogToFile.WriteLine(ex.Message);
                            }
                            return;
                        }
                        try
                        {
                            // Stores the chosen disk index for the job. A failure shows a message,
                            // but the method still goes on to the warning step below.
                            ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;" + "UFDIndex" + ";" + usbInfo.USB_Index + ";" + "W"));
                        }
                        catch (Exception ex)
                        {
                            try
                            {
                                string str = (string)this.FindResource("ucBurnRecovery_error_mess3");
                                MessageBox.Show(str);
                                LogToFile.WriteLine(str);
                            }
                            catch (Exception ex1)
                            {
                                System.Windows.MessageBox.Show("Set UFDIndex failed");
                                LogToFile.WriteLine(ex1.Message);
                            }
                            LogToFile.WriteLine(ex.Message);
                        }
                        // Without BurnRecovery.exe nothing further happens. With it, the
                        // DefaultWarn overlay opens, and Uc_warning_IsVisibleChanged continues the
                        // build once the overlay is closed.
                        if (System.IO.File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERY\\BurnRecovery.exe"))
                        {
                            DataCenter.Transfer_ToUI("MainUI", this.CMD_Show_PopWindow_Mask);                            
                            uc_warning.ParameterForWarn = "DefaultWarn";
                            uc_warning.Visibility = Visibility.Visible;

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
                        string str = (string)this.FindResource("ucBurnRecovery_error_mess6");
                        MessageBox.Show(str);
                        LogToFile.WriteLine(str);
                    }
                    catch (Exception ex)
                    {
                        System.Windows.MessageBox.Show("Please select one of the  flash usbs to make UFD.");
                        LogToFile.WriteLine(ex.Message);
                    }
                }
            }

        }

        /// <summary>
        /// Writes ISOPath, then starts the job with RunBurnRecovery if BurnRecovery.exe exists. A
        /// "True" reply starts Process_Timer on a new thread, any other non-empty reply shows an
        /// error, and an empty reply does nothing more. A failed ISOPath write is reported, but the
        /// start is still attempted.
        /// </summary>
        private void MakeISOPcocedure()
        {
            try
            {
                ByteBuffer_RunBurnRecovery = null;
                ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;" + "ISOPath" + ";" + iso_path + ";" + "W"));
            }
            catch (Exception ex)
            {
                try
                {
                    string str = (string)this.FindResource("ucBurnRecovery_error_mess7");
                    MessageBox.Show(str);
                    LogToFile.WriteLine(str);
                }
                catch (Exception ex1)
                {
                    System.Windows.MessageBox.Show("Set ISOPath error");
                    LogToFile.WriteLine(ex1.Message);
                }
                LogToFile.WriteLine(ex.Message);
            }

            if (System.IO.File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERY\\BurnRecovery.exe"))
            {
                ByteBuffer_RunBurnRecovery = null;
                ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes("RunBurnRecovery"));

                if (ByteBuffer_RunBurnRecovery.Length != 0)
                {
                    try
                    {
                        string ReceiveResult = System.Text.Encoding.UTF8.GetString(ByteBuffer_RunBurnRecovery);
                        if (ReceiveResult == "True")
                        {
                            sTitle = "the ISO file";
                            System.Threading.Thread t = new Thread(new ThreadStart(Process_Timer));
                            t.Start();
                        }
                        else
                        {
                            try
                            {
                                string str = (string)this.FindResource("ucBurnRecovery_error_mess8");
                                MessageBox.Show(str);
                                LogToFile.WriteLine(str);

                            }
                            catch (Exception ex)
                            {
                                System.Windows.MessageBox.Show("Can't execute the Burn Recovery function.");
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
                    string str = (string)this.FindResource("ucBurnRecovery_error_mess5");
                    MessageBox.Show(str);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show("Burn Recovery function doesn't exit.");
                    LogToFile.WriteLine(ex.Message);
                }

                // When the executable is missing, the blank D request is sent again after the
                // message.
                ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;" + "  " + ";" + " " + ";" + "D"));
            }
        }

        /// <summary>
        /// The two options exclude each other, so ticking one clears the other. Only the USB click
        /// updates btn_choose_device_next, enabling it exactly while USB is checked.
        /// </summary>
        private void Cbx_burn_iso_Click(object sender, RoutedEventArgs e)
        {
            if (cbx_make_usb.IsChecked == true)
                cbx_make_usb.IsChecked = false;
        }

        private void Cbx_make_usb_Click(object sender, RoutedEventArgs e)
        {
            if (cbx_burn_iso.IsChecked == true)
                cbx_burn_iso.IsChecked = false;
            if (cbx_make_usb.IsChecked == true)
                btn_choose_device_next.IsEnabled = true;
            else
                btn_choose_device_next.IsEnabled = false;
        }

        private void Process_Thread_Timer_ForTest()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Approach 1: Using BindingOperations to check for an active binding Foreground  
                BindingExpression bindingExpression = BindingOperations.GetBindingExpression(fenraVikRecovery_tb_title_d, TextBlock.ForegroundProperty);
                if (bindingExpression != null)
                {
                    // If binding is present, output binding path
                    System.Windows.MessageBox.Show("Foreground is bound to: " + bindingExpression.ParentBinding.Path.Path);
                }

                // Approach 2: Check for local value or binding using ReadLocalValue
                object localValue = fenraVikRecovery_tb_title_d.ReadLocalValue(TextBlock.ForegroundProperty);
                if (localValue != DependencyProperty.UnsetValue)
                {
                    System.Windows.MessageBox.Show("Foreground is set locally: " + localValue.ToString());
                }
                else
                {
                    System.Windows.MessageBox.Show("Foreground is inherited or styled");
                }

                // Approach 3: Check if the Foreground matches a resource or DynamicResource
                Brush foregroundBrush = fenraVikRecovery_tb_title_d.TryFindResource("ucBurnRecovery_TitleForegroundBrush") as Brush;
                if (foregroundBrush != null)
                {
                    System.Windows.MessageBox.Show("Resolved DynamicResource to: " + foregroundBrush?.ToString());
                }

                // Finally, make the Foreground Red for testing purposes
                fenraVikRecovery_tb_title_d.Foreground = Brushes.Red;
            }));
        }

        /// <summary>
        /// Moves from the choice view to the chosen job view. For USB it empties and reloads the
        /// drive list first. ItemsSource is cleared before Items.Clear because a bound items
        /// collection cannot be cleared. A clear that fails is logged and retried while items
        /// remain.
        /// </summary>
        private void Btn_choose_device_next_Click(object sender, RoutedEventArgs e)
        {
            if (cbx_make_usb.IsChecked == true)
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
                        continue;
                    }

                    break;
                }

                LoadUSBDrivesToUC();


                grid_choose_device.Visibility = Visibility.Hidden;
                btn_choose_device_next.Visibility = Visibility.Hidden;
                grid_make_usb.Visibility = Visibility.Visible;
            }
            else if (cbx_burn_iso.IsChecked == true)
            {
                // The ISO path hides the two checkboxes rather than grid_choose_device, and
                // Btn_back_Click shows them again.
                cbx_make_usb.Visibility = Visibility.Hidden;
                cbx_burn_iso.Visibility = Visibility.Hidden;
                btn_choose_device_next.Visibility = Visibility.Hidden;
                grid_make_iso.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Folder picker for the ISO location. With IsFolderPicker set, FileName holds the chosen
        /// folder path. Cancelling leaves the text box as it was.
        /// </summary>
        private void Btn_iso_location_browser_Click(object sender, RoutedEventArgs e)
        {
            CommonOpenFileDialog folderDialog = new CommonOpenFileDialog();
            folderDialog.IsFolderPicker = true;
            folderDialog.AddToMostRecentlyUsedList = false;
            folderDialog.AllowNonFileSystemItems = false;
            folderDialog.EnsureFileExists = true;
            folderDialog.EnsurePathExists = true;
            folderDialog.EnsureReadOnly = false;
            folderDialog.EnsureValidNames = true;
            folderDialog.Multiselect = false;
            folderDialog.ShowPlacesList = true;
            
            if (folderDialog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                txt_make_iso_path.Text = folderDialog.FileName;
            }

        }

        /// <summary>
        /// Runs on each Loaded event. On the three listed platform types, with Upgrade_Done equal
        /// to 1, it starts Process_Upgrade_Timer on a new thread. It then sets the warning
        /// control's language, starts the device watchers, fills the drive list, shows the last
        /// stored build time, and returns to the choice view if the USB view was open.
        /// </summary>
        private void UC_Burn_Recovery_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.PELRAVEL_Laptop_2015_H81 ||
                    DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.PELRAVEL_Laptop_2016_H110 ||
                    DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.PELRAVEL_Laptop_2017_H170)
                {
                    if (CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Burn Recovery", "Upgrade_Done") == 1)
                    {
                        Thread t = new Thread(new ThreadStart(Process_Upgrade_Timer));
                        t.Start();
                    }
                }
            }
            catch (Exception ex)
            {

                LogToFile.WriteLine(ex.Message);
            }

            try
            {
                int tmpINT = 0;
                try
                {
                    tmpINT = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\SDK", "Run_LCID");
                }
                catch (Exception ex)
                {
                    LogToFile.WriteLine(ex.Message);
                }
                tmpINT = (int)DataCenter.PlatformInfo.DisplayLCID;
                if (tmpINT > -1)
                    this.OS_LCID = tmpINT;
                else
                    this.OS_LCID = System.Globalization.CultureInfo.CurrentUICulture.LCID;

                // The language is applied to the warning control through DataCenter._burnRecovery.
                // If that throws, the catch uses the current UI culture and this control's own
                // warning instance.
                DataCenter._burnRecovery.fenravikRecoveryWarn.ChangeToSystemLanguage(OS_LCID);
            }
            catch (Exception)
            {
                this.OS_LCID = System.Globalization.CultureInfo.CurrentUICulture.LCID;
                this.fenravikRecoveryWarn.ChangeToSystemLanguage(OS_LCID);
            }

            // Called directly rather than from a worker, so the watchers are set up on the UI
            // thread. Each Loaded event starts two more watchers.
            BackgroundWorker_DoWork(null, null);
            // Dispatcher.Invoke called from the UI thread runs the delegate at once. The
            // clear-and-reload steps match Btn_choose_device_next_Click.
            this.Dispatcher.Invoke(new Action(() =>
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
                        continue;
                    }

                    break;
                }
                LoadUSBDrivesToUC();
            }));



            string txtForLastBackupTime = "";
            string str_DisplayName = "";
            // LastTime holds the text that Uc_success_IsVisibleChanged writes. A null or empty
            // value leaves txt_last_update_time as it is.
            txtForLastBackupTime = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Burn Recovery", "LastTime");
            if (!string.IsNullOrEmpty(txtForLastBackupTime))
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        str_DisplayName = (string)this.FindResource("fenraVikRecovery_btn_recovery_time");
                       
                    }
                    catch
                    {

                    }
                    txt_last_update_time.Text = str_DisplayName + " " + txtForLastBackupTime;
                }));
            }

            // Raising the Click event runs Btn_back_Click through the handler the constructor
            // attached. When the constructor returned early, no handler is attached and nothing
            // happens.
            if (grid_make_usb.Visibility == Visibility.Visible)
            {
                btn_usb_back.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }


        }

        /// <summary>
        /// Worker-thread loop that shows progress while Upgrade_Done stays non-zero, polling once a
        /// second. It gives up after 99 polls, about 99 seconds, and a registry error also ends the
        /// wait. It then hides progress and, on the UI thread, redoes the grid, checkbox and title
        /// layout using its own checks.
        /// </summary>
        private void Process_Upgrade_Timer()
        {
            try
            {
                DataCenter.Transfer_ToUI("MainUI", this.CMD_UPDATE_UI_SHOW_NoUnit);
                int iCount_First = 0;

                while (true)
                {
                    try
                    {
                        if (CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Burn Recovery", "Upgrade_Done") == 0)
                        {
                            break;
                        }
                        else
                        {
                            // iCount_First counts the polls. After the 99th one-second sleep the
                            // check reaches 99, and the loop ends even if Upgrade_Done is still
                            // set.
                            if (iCount_First == 99)
                            {
                                break;
                            }

                            iCount_First++;
                            Thread.Sleep(1000);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogToFile.WriteLine(ex.Message);
                        break;

                    }
                }

                DataCenter.Transfer_ToUI("MainUI", this.CMD_UPDATE_UI_HIDE);

            }
            catch (Exception)
            {

            }



            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (iReturn == 0)
                {
                    LogToFile.WriteLine("devuser 20220105 ++ For feature set, need to new UC_BurnRecovery to avoid  TryFindResource failed. " + "\n" +
                                        "After InitializeComponent() and resource configurate then return, doesn't need to declare the following event handlers");
                    return;
                }

                // Here WinRE2 support comes from the executable's file version, not from a
                // constructor argument. At least 1.1000.2105.701 is required, so "1.1000.2105.700"
                // fails and "1.1000.2106.0" passes.
                bool bSupportWinRE2 = false;
                string sWinRE2Path = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERYCD_ISO\\pelravelRecovery.exe";
                if (System.IO.File.Exists(sWinRE2Path))
                {
                    var versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(sWinRE2Path);
                    // A FileVersion that is missing or not dotted numbers leaves curVersion null,
                    // and WinRE2 unsupported.
                    System.Version.TryParse(versionInfo.FileVersion, out System.Version curVersion);
                    System.Version minVersion = new Version(1, 1000, 2105, 701);
                    if (curVersion != null && curVersion >= minVersion)
                        bSupportWinRE2 = true;
                    else
                        bSupportWinRE2 = false;
                }
                else
                    bSupportWinRE2 = false;

                if (bSupportWinRE2)
                {
                    LogToFile.WriteLine("Support WinPE2.0");

                    // A marker file named 25H2.txt or 24H2.txt under the system folder's
                    // oobe\OEM\Log selects ucBurnRecovery_mainGrid, in place of the constructor's
                    // build-number check. Each name is looked up through both ways of getting the
                    // system folder.
                    bool is24h2b = false;
                    if (System.IO.File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\oobe\\OEM\\Log\\25H2.txt"))
                    {
                        is24h2b = true;
                    }
                    else if (System.IO.File.Exists(Environment.SystemDirectory + "\\oobe\\OEM\\Log\\25H2.txt"))
                    {
                        is24h2b = true;
                    }
                    else if (System.IO.File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\oobe\\OEM\\Log\\24H2.txt"))
                    {
                        is24h2b = true;
                    }
                    else if (System.IO.File.Exists(Environment.SystemDirectory + "\\oobe\\OEM\\Log\\24H2.txt"))
                    {
                        is24h2b = true;
                    }

                    if (is24h2b == true)
                    {
                        LogToFile.WriteLine("24H2TXT exist");
                        this.fenraVikRecovery_mainGrid.Visibility = Visibility.Hidden;
                        this.ucBurnRecovery_mainGrid.Visibility = Visibility.Visible;
                    }
                    else 
                    {
                        LogToFile.WriteLine("24H2TXT doesn't exist");
                        this.fenraVikRecovery_mainGrid.Visibility = Visibility.Visible;
                        this.ucBurnRecovery_mainGrid.Visibility = Visibility.Hidden;
                    }

                }
                else
                {
                    LogToFile.WriteLine("Only support WinPE1.0");
                    this.fenraVikRecovery_mainGrid.Visibility = Visibility.Hidden;
                    this.ucBurnRecovery_mainGrid.Visibility = Visibility.Visible;

                }

                // Same single-USB-option setup as in the constructor. Setting IsChecked here
                // raises no Click either.
                if (System.IO.File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERYCD_ISO\\pelravelRecovery.exe"))
                {
                    bhiddenISO = true;
                    cbx_make_usb.IsChecked = true;
                    cbx_burn_iso.Focusable = false;
                    cbx_burn_iso.Visibility = Visibility.Hidden;
                    cbx_make_usb.Style = FindResource("CheckBoxStyle4") as Style;
                    cbx_make_usb.HorizontalAlignment = HorizontalAlignment.Center;
                    cbx_make_usb.Margin = new Thickness(0, 105, 1050, 0);
                }
                else
                {
                    LogToFile.WriteLine("The pelravelRecovery.exe doesn't exist!!!");
                }

                // Title grids follow the constructor's rules, with one exception: on the
                // ucBurnRecovery grid, styles 13–16 get image margin (0, -50, 0, 0) and title
                // margin (210, 60, 0, 0).
                if (this.iUIStyle == 5 || this.iUIStyle == 13 || this.iUIStyle == 14 || this.iUIStyle == 15 || this.iUIStyle == 16)
                {
                    if (this.ucBurnRecovery_mainGrid.Visibility == Visibility.Visible)
                    {
                        this.fenraVikRecovery_tb_grid_d.Visibility = Visibility.Hidden;
                        this.fenraVikRecovery_tb_grid_mlg_d.Visibility = Visibility.Visible;
                        if (this.iUIStyle == 5)
                        {   //crazy pic size
                            this.fenraVikRecovery_tb_img_mlg_d.Width = 200;
                            this.fenraVikRecovery_tb_img_mlg_d.Height = 180;
                            this.fenraVikRecovery_tb_img_mlg_d.Margin = new Thickness(0, 0, 0, 0);
                            this.fenraVikRecovery_tb_title_mlg_d.Margin = new Thickness(210, 60, 0, 0);
                        }
                        else
                        {
                            this.fenraVikRecovery_tb_img_mlg_d.Width = 200;
                            this.fenraVikRecovery_tb_img_mlg_d.Height = 200;
                            this.fenraVikRecovery_tb_img_mlg_d.Margin = new Thickness(0, -50, 0, 0);
                            this.fenraVikRecovery_tb_title_mlg_d.Margin = new Thickness(210, 60, 0, 0);

                        }
                    }
                    else
                    {
                        this.fenraVikRecovery_tb_grid.Visibility = Visibility.Hidden;
                        this.fenraVikRecovery_tb_grid_mlg.Visibility = Visibility.Visible;
                        if (this.iUIStyle == 5)
                        {

                            this.fenraVikRecovery_tb_img_mlg_d.Width = 200;
                            this.fenraVikRecovery_tb_img_mlg_d.Height = 180;
                            this.fenraVikRecovery_tb_img_mlg_d.Margin = new Thickness(0, 0, 0, 0);
                            this.fenraVikRecovery_tb_title_mlg_d.Margin = new Thickness(210, 60, 0, 0);
                        }
                        else
                        {
                            this.fenraVikRecovery_tb_img_mlg_d.Width = 200;
                            this.fenraVikRecovery_tb_img_mlg_d.Height = 200;
                            this.fenraVikRecovery_tb_img_mlg_d.Margin = new Thickness(-60, -40, 0, 0);
                            this.fenraVikRecovery_tb_title_mlg_d.Margin = new Thickness(150, 60, 0, 0);
                        }

                    }
                }
                else
                {
                    if (this.ucBurnRecovery_mainGrid.Visibility == Visibility.Visible)
                    {
                        this.fenraVikRecovery_tb_grid_d.Visibility = Visibility.Visible;
                        this.fenraVikRecovery_tb_grid_mlg_d.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.fenraVikRecovery_tb_grid.Visibility = Visibility.Visible;
                        this.fenraVikRecovery_tb_grid_mlg.Visibility = Visibility.Hidden;

                    }

                }
            }));



        }


        /// <summary>
        /// WMI raises these events off the UI thread, so the list refresh is marshalled to the UI
        /// thread. Inserted and removed devices both trigger the same full reload.
        /// </summary>
        private void DeviceInsertedEvent(object sender, EventArrivedEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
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
                        continue;
                    }

                    break;
                }
                LoadUSBDrivesToUC();
            }));
        }

        /// <summary>
        /// Same clear-and-reload as DeviceInsertedEvent, triggered by device removals.
        /// </summary>
        private void DeviceRemovedEvent(object sender, EventArrivedEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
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
                        continue;
                    }

                    break;
                }
                LoadUSBDrivesToUC();
            }));

        }

        /// <summary>
        /// Starts two WMI watchers on Win32_DeviceChangeEvent, one for EventType 2 (device arrival)
        /// and one for EventType 3 (removal). Any device change, not only a USB drive, reloads the
        /// list.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            ManagementEventWatcher watcherForCheckINT = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM Win32_DeviceChangeEvent WHERE EventType = 2"));
            watcherForCheckINT.EventArrived += new EventArrivedEventHandler(DeviceInsertedEvent);
            watcherForCheckINT.Start();

            ManagementEventWatcher watcherForCheckRE = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM Win32_DeviceChangeEvent WHERE EventType = 3"));
            watcherForCheckRE.EventArrived += new EventArrivedEventHandler(DeviceRemovedEvent);
            watcherForCheckRE.Start();
        }

        /// <summary>
        /// Copies the name and capacity of each drive from GetListDisk into USB_Info_Resort rows
        /// for the list box, skipping entries that lack either. An exception is logged and leaves
        /// ItemsSource unchanged.
        /// </summary>
        private void LoadUSBDrivesToUC()
        {
            try
            {
                ObservableCollection<USB_Info> info = GetListDisk();
                ObservableCollection<USB_Info_Resort> listTemp = new ObservableCollection<USB_Info_Resort>();
                if (info == null)
                    return;
                foreach (USB_Info str in info)
                {
                    if (str.USB_CapacityGB != null && str.USB_Name != null)
                        listTemp.Add(new USB_Info_Resort { USB_Name_Re = str.USB_Name, USB_CapacityGB_Re = str.USB_CapacityGB });
                }
                listbox_make_usb.ItemsSource = listTemp;
            }
            catch (Exception ex)
            {
                LogToFile.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the static USBInfoList from Win32_DiskDrive. Drives with MediaType "Removable
        /// Media" are taken; with bhiddenISO set, drives whose MediaType neither contains "fixed"
        /// nor equals that text are taken too. A drive whose properties throw, such as a null
        /// MediaType or Size, is skipped without logging.
        /// </summary>
        private static ObservableCollection<USB_Info> GetListDisk()
        {
            USBInfoList = new ObservableCollection<USB_Info>();
            ManagementClass cimobject1 = new ManagementClass("Win32_DiskDrive");
            ManagementObjectCollection moc = cimobject1.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                try
                {

                    if (mo.Properties["MediaType"].Value.ToString() == "Removable Media")
                    {
                        USB_Info objDiskItem = new USB_Info();
                        objDiskItem.USB_Name = mo.Properties["Model"].Value.ToString();
                        objDiskItem.USB_Index = mo.Properties["Index"].Value.ToString();
                        // Size is in bytes and is reduced with integer division, so 16,008,609,792
                        // bytes gives "15267" MB and "14 GB".
                        objDiskItem.USB_CapacityMB = (((ulong)mo.Properties["Size"].Value) / (1024 * 1024)).ToString();
                        objDiskItem.USB_CapacityGB = (((ulong)mo.Properties["Size"].Value) / (1024 * 1024 * 1024)).ToString() + " GB";

                        USBInfoList.Add(objDiskItem);
                    }

                    if (bhiddenISO == true && (!mo.Properties["MediaType"].Value.ToString().ToLower().Contains("fixed") && mo.Properties["MediaType"].Value.ToString() != "Removable Media"))
                    {
                        USB_Info objDiskItem = new USB_Info();
                        objDiskItem.USB_Name = mo.Properties["Model"].Value.ToString();
                        objDiskItem.USB_Index = mo.Properties["Index"].Value.ToString();
                        objDiskItem.USB_CapacityMB = (((ulong)mo.Properties["Size"].Value) / (1024 * 1024)).ToString();
                        objDiskItem.USB_CapacityGB = (((ulong)mo.Properties["Size"].Value) / (1024 * 1024 * 1024)).ToString() + " GB";

                        USBInfoList.Add(objDiskItem);
                    }

                }
                catch (Exception)
                {


                }

            }

            return USBInfoList;

        }

        /// <summary>
        /// Worker-thread loop that sends a progress message each second and polls BurnSuccess until
        /// the job reports a result or a limit is reached. It then shows the success or failure
        /// overlay on the UI thread.
        /// </summary>
        private void Process_Timer()
        {
            double i = 0;
            int iCountLimit = 0;
            string str = "";

            byte[] RefreshResult = null;
            string ScanResult = "";
            string txtProgressDescription = "";

            try
            {
                txtProgressDescription = (string)this.FindResource("ucBurnRecovery_txt_making_UFD_description");
            }
            catch (Exception ex)
            {
                LogToFile.WriteLine("ChangeToSystemLanguage catch exception: " + ex.Message);
            }

            while (true)
            {
                try
                {
                    // The percentage is a counter, not measured progress. It rises by one per pass
                    // and stops at 99; the third pass, for example, sends "3%," followed by the
                    // localized description.
                    i = i + 1;
                    if (i >= 99)
                    {
                        i = 99;
                    }
                    string strPercentage = i.ToString() + "%," + txtProgressDescription;
                    byte[] strPercentageByte = System.Text.Encoding.UTF8.GetBytes(strPercentage);
                    // The command buffer grows to eight bytes plus the UTF-8 text, and the text is
                    // copied in after the first eight bytes on every pass.
                    System.Array.Resize<byte>(ref this.CMD_UPDATE_UI_SHOW_NoUnit, 8 + strPercentageByte.Length);
                    System.Array.Copy(strPercentageByte, 0, this.CMD_UPDATE_UI_SHOW_NoUnit, 8, strPercentageByte.Length);
                    DataCenter.Transfer_ToUI("MainUI", this.CMD_UPDATE_UI_SHOW_NoUnit);
                    Console.WriteLine("RefreshUpdateStatus : " + i.ToString());
                    
                    System.Threading.Thread.Sleep(1000);
                    try
                    {
                        RefreshResult = null;
                        // "True" ends the loop with success. "False" shows the GetErrorCode
                        // message and ends it. Any other text counts toward 7200 and an empty
                        // reply toward 2100, both on the same iCountLimit.
                        RefreshResult = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;" + "BurnSuccess" + ";" + " " + ";" + "R"));


                        if (RefreshResult.Length != 0)
                        {
                            ScanResult = "";
                            try
                            {
                                ScanResult = System.Text.Encoding.UTF8.GetString(RefreshResult);
                                if (ScanResult == "True")
                                {

                                    break;
                                }
                                else if (ScanResult == "False")
                                {
                                    str = GetErrorCode();
                                    System.Windows.MessageBox.Show(str);
                                    break;

                                }
                                else
                                {
                                    iCountLimit += 1;
                                    // At about one second per pass, 7200 is roughly two hours of
                                    // unrecognised replies.
                                    if (iCountLimit == 7200)
                                    {
                                        str = GetErrorCode();
                                        System.Windows.MessageBox.Show(str);
                                        break;

                                    }
                                    continue;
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
                            iCountLimit += 1;
                            // At about one second per pass, 2100 empty replies is roughly 35
                            // minutes of waiting.
                            if (iCountLimit == 2100)
                            {
                                str = GetErrorCode();
                                System.Windows.MessageBox.Show(str);
                                LogToFile.WriteLine(str);
                                break;

                            }
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogToFile.WriteLine(ex.Message);
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // This outer catch only logs, so the loop repeats; exceptions inside the
                    // polling try end the loop instead.
                    LogToFile.WriteLine("RefreshUpdateStatus : " + ex.Message);
                }
            }

            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // ScanResult keeps the last reply, so success or failure is known here. On a
                // timeout or an exception the failure branch runs, which also hides the progress
                // display.
                if (ScanResult == "True")
                {

                    DataCenter.Transfer_ToUI("MainUI", this.CMD_UPDATE_UI_HIDE);

                    try
                    {
                        DataCenter.Transfer_ToUI("MainUI", this.CMD_Show_PopWindow_Mask);
                        // When this overlay is later closed, Uc_success_IsVisibleChanged records
                        // and shows the completion time.
                        uc_success.Visibility = Visibility.Visible;
                        
                    }
                    catch (Exception)
                    {
                        try
                        {
                            string tmpStr = (string)this.FindResource("ucBurnRecovery_txt_result_decription");
                            MessageBox.Show(tmpStr);
                            LogToFile.WriteLine(tmpStr);
                        }
                        catch (Exception tmpEX)
                        {
                            System.Windows.MessageBox.Show("The ISO file or UFD has been created successfully.");
                            LogToFile.WriteLine(tmpEX.Message);
                        }
                    }

                    // Both branches finish by returning to the device choice view.
                    Btn_back_Click(null, null);
                }
                else
                {
                    DataCenter.Transfer_ToUI("MainUI", this.CMD_UPDATE_UI_HIDE);



                    try
                    {
                        DataCenter.Transfer_ToUI("MainUI", this.CMD_Show_PopWindow_Mask);
                        uc_fail.Visibility = Visibility.Visible;
                        
                    }
                    catch (Exception)
                    {
                        try
                        {
                            System.Windows.MessageBox.Show((string)this.FindResource("ucBurnRecovery_txt_result_decription"));
                            LogToFile.WriteLine((string)this.FindResource("ucBurnRecovery_txt_result_decription"));
                        }
                        catch (Exception tmpEX)
                        {
                            System.Windows.MessageBox.Show("Recovery USB drive has been created successfully.");
                            LogToFile.WriteLine(tmpEX.Message);
                        }
                    }

                    Btn_back_Click(null, null);

                }
            }));
        }

        /// <summary>
        /// Reads ErrorCode through BurnRecoveryRwRegistry and maps it to a message. Codes "0" to
        /// "16" use resources ucBurnRecovery_error_mess9 to mess25, the code plus nine, so "13"
        /// gives mess22; any other code gives mess26. Each lookup falls back to built-in English
        /// text if the resource is missing.
        /// </summary>
        private string GetErrorCode()
        {
            string strTemp = "Unexception errors happen!!!";
            // "17" stays when the reply is empty. It matches no case, so it ends in the default
            // message.
            string error_code = "17";

            ByteBuffer_RunBurnRecovery = null;
            ByteBuffer_RunBurnRecovery = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;" + "ErrorCode" + ";" + " " + ";" + "R"));
            if (ByteBuffer_RunBurnRecovery.Length != 0)
            {
                try
                {
                    error_code = System.Text.Encoding.UTF8.GetString(ByteBuffer_RunBurnRecovery);
                }
                catch (Exception ex)
                {
                    LogToFile.WriteLine(ex.Message);
                }
            }

            // Everything from the first NUL character onward is cut, so "13\0\0" becomes "13" and
            // matches its case.
            if (error_code.Contains("\0"))
            {
                error_code = error_code.Substring(0, error_code.IndexOf("\0"));
            }

            switch (error_code)
            {
                case "0":
                    try
                    {
                        strTemp = (string)this.FindResource("ucBurnRecovery_error_mess9");
                    }
                    catch
                    {
                        strTemp = "Your computer's disk partitions are NOT factory default configuration.(No recovery hidden partition)" + "\n" + "The Application cannot be processed.";
                    }
                    break;
                case "1":
                    try
                    {
                        strTemp = (string)this.FindResource("ucBurnRecovery_error_mess10");
                    }
                    catch
                    {
                        strTemp = "Error occurred in the process of running, please try it again later.";
                    }
                    break;
                case "2":
                    try
                    {
                        strTemp = (string)this.FindResource("ucBurnRecovery_error_mess11");
                    }
                    catch
                    {
                        strTemp = "Please create data partition for temporary data store." + "\n" + "Then run this application again.";
                    }
                    break;
                case "3":
                    try
                    {
                        strTemp = (string)this.FindResource("ucBurnRecovery_error_mess12");
                    }
                    catch
                    {
                        strTemp = "Please make sure data partition can store temporary data." + "\n" + "Then run this application again.";
                    }
                    break;
                case "4":
                    try
                    {
                        strTemp = (string)this.FindResource("ucBurnRecovery_error_mess13");
                    }
                    catch
                    {
                        strTemp = "Please make sure data partition can be used to store temporary data." + "\n" + "Then run this application again.";
                    }
                    break;
                case "5":
                    try
                    {
                        strTemp = (string)this.FindResource("ucBurnRecovery_error_mess14");
                    }
                    catch
                    {
                        strTemp = "OS recovery files are missing." + "\n" + "The Application cannot be processed.";
                    }
                    break;
                case "6":
                    try
                    {
                        strTemp = (string)this.FindResource("ucBurnRecovery_error_mess15");
                    }
                    catch
                    {
                        strTemp = "Image File Error1 occurred." + "\n" + "The Application cannot be processed.";

                    }

                    break;
                case "7":
                    try
                    {
                        strTemp = (string)this.FindResource("ucBurnRecovery_error_mess16");
                    }
                    catch
                    {
                        strTemp = "Please make sure the partition free space is enough." + "\n" + "Then run this application again.";
                    }
                    break;
                case "8":
                    try
                    {
                        strTemp = (string)this.FindResource("ucBurnRecovery_error_mess17");
                    }
                    catch
                    {
                        strTemp = "Hidden partition recovery files are missing." + "\n" + "The Application cannot be processed.";
                    }
                    break;
                case "9":
                    try
                    {
                        strTemp = (string)this.FindResource("ucBurnRecovery_error_mess18");
                    }
                    catch
                    {
                        strTemp = "An error occurred executing Windows application." + "\n" + "Burn Recovery cannot be processed.";
                    }
                    break;
                case "10":
                    try
                    {
                        strTemp = (string)this.FindResource("ucBurnRecovery_error_mess19");
                    }
                    catch
                    {
                        strTemp = "Error,Fail to copy skuname.txt!";
                    }
                    break;
                case "11":
                    try
                    {
                        strTemp = (string)this.FindResource("ucBurnRecovery_error_mess20");
                    }
                    catch
                    {
                        strTemp = "Error,Fail to copy dcled.csv!";
                    }
                    break;
                case "12":
                    try
                    {
                        strTemp = (string)this.FindResource("ucBurnRecovery_error_mess21");
                    }
                    catch
                    {
                        strTemp = "Please select a disk partition." + "\n" + "Then run this application again.";
                    }
                    break;
                case "13":
                    try
                    {
                        strTemp = (string)this.FindResource("ucBurnRecovery_error_mess22");
                    }
                    catch
                    {
                        strTemp = "Fail to create Recovery UFD, please make sure the USB flash disk can be accessed and is not write protected.";
                    }
                    break;
                case "14":
                    try
                    {
                        strTemp = (string)this.FindResource("ucBurnRecovery_error_mess23");
                    }
                    catch
                    {
                        strTemp = "Fail to format USB flash disk, please make sure the USB flash disk can be accessed and is not write protected.";
                    }
                    break;
                case "15":
                    try
                    {
                        strTemp = (string)this.FindResource("ucBurnRecovery_error_mess24");
                    }
                    catch
                    {
                        strTemp = "Fail to copy recovery files to UFD!";
                    }
                    break;
                case "16":
                    try
                    {
                        strTemp = (string)this.FindResource("ucBurnRecovery_error_mess25");
                    }
                    catch
                    {
                        strTemp = "Recovery ISO Building error occurred.";
                    }
                    break;
                default:
                    try
                    {
                        strTemp = (string)this.FindResource("ucBurnRecovery_error_mess26");
                    }
                    catch
                    {
                        strTemp = "Make ISO file or UFD failed.";
                    }


                    break;

            }

            return strTemp;
        }

        /// <summary>
        /// Opens the link by starting a process with the microsoft-edge: scheme placed in front of
        /// the requested URI.
        /// </summary>
        private void F3_Recovery_Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            System.Uri requestUri = new System.Uri(e.Uri.ToString());
            System.Diagnostics.Process.Start("microsoft-edge:" + e.Uri.ToString());

        }

        /// <summary>
        /// Selects the list box item that is the clicked checkbox's DataContext, so SelectedIndex
        /// is set for Btn_save_Click.
        /// </summary>
        private void Ckb_usb_Click(object sender, RoutedEventArgs e)
        {
            
                // 模拟选择当前复选框对应的ListViewItem
                object selectedItem = (sender as CheckBox).DataContext;
                listbox_make_usb.SelectedItem = selectedItem;
            
        }
    }
}
