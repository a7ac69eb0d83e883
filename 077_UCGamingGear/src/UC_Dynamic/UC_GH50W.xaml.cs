/*
 * Shows a wireless headset's battery state, installs or launches its companion app, and edits the
 * low-battery on-screen-display settings. Battery events from the shared device object in
 * DataCenter update the icon through the Dispatcher. The app button follows a chain: check the
 * package, download and extract a zip, run msiexec, then re-check in the Exited handlers, with a
 * repair pass if needed. The OSD settings are read from the registry on Load, previewed through
 * FloatingOSDWindow, and sent as a text payload through C_Client on Apply or Default. Tag strings
 * on Label_Hint and Button_Obnenex record which resource text is shown, so ResetLang can reload
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Drawing;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Windows.Storage;
using static UC_Dynamic.MouseHOOKAPI;
using System.Runtime.InteropServices;
using Windows.Devices.Enumeration;
using Windows.Management.Deployment;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Data;
using Windows.Storage.Streams;
using Microsoft.Win32;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using CS_CommonAPI;
using CS_CommonAPI.HIDInfo;
using static UC_Dynamic.UC_GZ30;

namespace UC_Dynamic
{
    // UC_GH50W.xaml 的互動邏輯
    public partial class UC_GH50W : System.Windows.Controls.UserControl
    {
        private System.Windows.Forms.Timer _viewClock_LOOP;
        public Thread Thread_GH40ENC = null;
        /// <summary>
        /// P/Invoke into wininet; GetNetworkStatus uses it only for its return value and ignores
        /// the flags it fills in.
        /// </summary>
        [DllImport("wininet")]
        public extern static bool InternetGetConnectedState(ref uint lpdwFlags, uint dwReserved);
        private string DownloadLink = "https://downloads.example/uti_exe/gaming-gear/Obnenex_for_Headset.zip";
        /// <summary>
        /// Working folder for the download, extraction and installer; the trailing backslash lets
        /// FilePath + ZipName and FilePath + InstallerName form valid paths without a separator.
        /// </summary>
        private string FilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PELRAVEL\PELRAVEL Center\Gaming Gear\GH50W\MSIGH50WInstaller\";
        /// <summary>
        /// First subdirectory found under FilePath after extraction; set by Download_Click and read
        /// later by Inst_Exited and Fix_Exited to locate the installer again.
        /// </summary>
        private string DirName = "";
        private string ZipName = "Obnenex_for_Headset.zip";
        private string InstallerName = "ObnenexHSInstaller.pelravel";

        public Thread Thread_BatteryCharging = null;
        /// <summary>
        /// Counts consecutive zero battery readings so that one zero triggers a re-query and the
        /// next zero is drawn instead of re-queried forever.
        /// </summary>
        private int Batterycheck = 0;

        private RawInputDeviceStruct _RDS = null;
        /// <summary>
        /// Overlay window used by Slider_OSD_Opacity_ValueChanged to preview the chosen opacity.
        /// </summary>
        private FloatingOSDWindow _osd = null;
        public Bitmap image = null;
        public Bitmap image_M_10 = null;
        public Bitmap image_M_20 = null;
        public Bitmap image_M_30 = null;
        public Bitmap image_M_OSD = null;
        /// <summary>
        /// While true, an opacity slider change does not show the OSD preview; UserControl_Loaded
        /// and ResetLowBatteryOSD set it so that restoring a saved value does not flash the
        /// overlay.
        /// </summary>
        private bool Firstload = true;
        public double WorkAreaWidth = 0;
        public double WorkAreaHeight = 0;


        private List<Thread> _ListThread = new List<Thread>();
        private Thread Thread_ListTimer = null;
        private int battery = 100;
        private string StringBattery = "";

        /// <summary>
        /// Wires this control to the shared headset device object, sets the app button state, draws
        /// the initial battery icon and prepares the OSD preview resources.
        /// </summary>
        public UC_GH50W()
        {
            InitializeComponent();

            // These handlers run on whatever thread the device raises them on, so both marshal
            // their UI work through the Dispatcher.
            DataCenter._MainWindow.Device_Headset_GH50W.Handler_Battery += DataIn_Battery;
            DataCenter._MainWindow.Device_Headset_GH50W.Handler_BatteryStatus += DataIn_BatteryStatus;

            // A null read thread is taken to mean the device object has not been started yet, so
            // it is initialised here before events can arrive.
            if (DataCenter._MainWindow.Device_Headset_GH50W.Thread_ReadInput == null)
            {
                DataCenter._MainWindow.Device_Headset_GH50W.Init();
            }

            // If the package is found the button becomes a launch button; otherwise NoInstall
            // chooses between download and install text.
            if (CheckObnenex())
            {
                Button_Obnenex.Content = this.TryFindResource("T_String_ObnenexForHeadset") as string;
                Button_Obnenex.Tag = "ObnenexForHeadset";
            }
            else NoInstall();

            // Deferred to the Dispatcher so the icons are set after construction finishes;
            // charging shows only the charging icon, otherwise the level icon is shown.
            this.Dispatcher.InvokeAsync(() =>
            {
                if (!DataCenter._MainWindow.Device_Headset_GH50W.Battery_Charging)
                {
                    UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Collapsed;
                    UI_Button_Battery_Icon.Visibility = Visibility.Visible;

                    // Only the exact levels 100, 80, 60, 40 and 20 have their own image; any other
                    // value, including 0, falls to the full-battery image.
                    switch (DataCenter._MainWindow.Device_Headset_GH50W.Battery_Cur)
                    {
                        case 100:
                            UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery100");
                            break;
                        case 80:
                            UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery80");
                            break;
                        case 60:
                            UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery60");
                            break;
                        case 40:
                            UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery40");
                            break;
                        case 20:
                            UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery20");
                            break;
                        default:
                            UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery100");
                            break;
                    }
                }
                else this.Dispatcher.InvokeAsync(new Action(() =>
                {
                    UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                    UI_Button_Battery_Icon.Visibility = Visibility.Collapsed;
                }));
            });

            // Both bitmaps are loaded from the same file; image_M_OSD is kept so the preview can
            // reassign image to it later.
            _osd = new FloatingOSDWindow();
            image = new System.Drawing.Bitmap((System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_headset_OSD.png")));
            image_M_OSD = new System.Drawing.Bitmap((System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_headset_OSD.png")));
            WorkAreaWidth = Screen.PrimaryScreen.Bounds.Width;
            WorkAreaHeight = Screen.PrimaryScreen.Bounds.Height;


        }

        /// <summary>
        /// Handles a battery-level event while not charging: a first zero reading causes one
        /// re-query, anything else redraws the icon. For example, readings 0, 0, 60 give a
        /// re-query, then the full image for 0 (default case), then the 60 image.
        /// </summary>
        private void DataIn_Battery(object sender, EventArgs e)
        {
            

            if (!DataCenter._MainWindow.Device_Headset_GH50W.Battery_Charging)
            {
                // A zero level is only re-queried once in a row; the counter stops a loop of
                // requests when the device keeps reporting zero.
                if (DataCenter._MainWindow.Device_Headset_GH50W.Battery_Cur == 0 && Batterycheck == 0)
                {
                    DataCenter._MainWindow.Device_Headset_GH50W.GetBattery();
                    Batterycheck++;
                }
                else
                {
                    // Any non-retried reading resets the counter so the next zero will be
                    // re-queried again.
                    Batterycheck = 0;

                    this.Dispatcher.InvokeAsync(new Action(() =>
                    {
                        switch (DataCenter._MainWindow.Device_Headset_GH50W.Battery_Cur)
                        {
                            case 100:
                                UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery100");
                                break;
                            case 80:
                                UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery80");
                                break;
                            case 60:
                                UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery60");
                                break;
                            case 40:
                                UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery40");
                                break;
                            case 20:
                                UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery20");
                                break;
                            default:
                                UI_Button_Battery_Icon.Source = (BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery100");
                                break;
                        }
                    }));
                }

            }
        }

        /// <summary>
        /// Switches between the charging icon and the level icon when the charging state changes.
        /// </summary>
        private void DataIn_BatteryStatus(object sender, EventArgs e)
        {
            if (DataCenter._MainWindow.Device_Headset_GH50W.Battery_Charging)
            {
                this.Dispatcher.InvokeAsync(new Action(() =>
                {
                    UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                    UI_Button_Battery_Icon.Visibility = Visibility.Collapsed;
                }));
            }
            else
            {
                // Leaving charging asks the device for a fresh level, since the level icon has not
                // been updated while charging.
                DataCenter._MainWindow.Device_Headset_GH50W.GetBattery();
                this.Dispatcher.InvokeAsync(new Action(() =>
                {
                    UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Collapsed;
                    UI_Button_Battery_Icon.Visibility = Visibility.Visible;
                }));
            }
        }

        /// <summary>
        /// Thin pass-through that asks the shared device object for its charging status.
        /// </summary>
        public void GetBattery_Status()
        {
            DataCenter._MainWindow.Device_Headset_GH50W.GetBattery_Status();
        }

   
        /// <summary>
        /// Closes the pop-up: shows the description grid again if its Tag is "1", removes all
        /// children from the main canvas and marks the device type as Error.
        /// </summary>
        public void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }

        /// <summary>
        /// For the GH50W headset type, loads the saved OSD settings from the 64-bit registry view
        /// into the controls; other headset types leave the controls untouched.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            switch (DataCenter._MainWindow.HeadsetType)
            {
                case MainWindow.EnumHeadsetType.GH50W:
                    Headset_Label.Text = "IMMERSE GH50 WIRELESS";
                    // Set first so the slider value restored below does not trigger an OSD
                    // preview.
                    Firstload = true;
                    RegistryKey r;
                    r = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    string lagData;
                    string Showtime_20_Text;
                    string Showtime_30_Text;
                    // Every GetValue below is followed by ToString, so each value must exist under
                    // this key for loading to finish.
                    r = r.OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0x075A".Replace(@"\", @"\\"), false);
                    string OSDonoff_data = r.GetValue("OSDOnOff_1").ToString();
                    Showtime_20_Text = r.GetValue("Time_20_1").ToString();
                    Timebox_20.Text = Showtime_20_Text;
                    Showtime_30_Text = r.GetValue("Time_30_1").ToString();
                    Timebox_30.Text = Showtime_30_Text;
                    lagData = r.GetValue("Alpha_1").ToString();
                    // Stored alpha is mapped back to a slider percent in steps of 51, e.g. 153
                    // becomes 60; an alpha outside these five values leaves the slider where it
                    // was.
                    int Trans = Convert.ToInt32(lagData);
                    if (Trans == 51)
                        Slider_OSD_Opacity.Value = 20;
                    else if (Trans == 102)
                        Slider_OSD_Opacity.Value = 40;
                    else if (Trans == 153)
                        Slider_OSD_Opacity.Value = 60;
                    else if (Trans == 204)
                        Slider_OSD_Opacity.Value = 80;
                    else if (Trans == 255)
                        Slider_OSD_Opacity.Value = 100;
                    // Setting IsChecked also fires the Checked or Unchecked handler; the
                    // visibility changes here match what those handlers do.
                    if (OSDonoff_data == "True")
                    {
                        CheckBox_LowbatteryOSD.IsChecked = true;
                        // The null checks guard against named elements that may not yet be
                        // assigned when the handlers run.
                        if(Textblock_OSDOpacitySetting != null)
                        Textblock_OSDOpacitySetting.Visibility = Visibility.Visible;
                        if (Button_OSDOpacitySetting != null)
                            Button_OSDOpacitySetting.Visibility = Visibility.Visible;
                        if (Textblock_OSDAlertSetting != null)
                            Textblock_OSDAlertSetting.Visibility = Visibility.Visible;
                        if (Button_OSDAlertSetting != null)
                            Button_OSDAlertSetting.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        CheckBox_LowbatteryOSD.IsChecked = false;
                        if (Textblock_OSDOpacitySetting != null)
                            Textblock_OSDOpacitySetting.Visibility = Visibility.Collapsed;
                        if (Button_OSDOpacitySetting != null)
                            Button_OSDOpacitySetting.Visibility = Visibility.Collapsed;
                        if (Textblock_OSDAlertSetting != null)
                            Textblock_OSDAlertSetting.Visibility = Visibility.Collapsed;
                        if (Button_OSDAlertSetting != null)
                            Button_OSDAlertSetting.Visibility = Visibility.Collapsed;
                        if(OSDOpacity_Popup !=null)
                        OSDOpacity_Popup.Visibility = Visibility.Collapsed;
                        if(OSD_Alert_Message !=null)
                        OSD_Alert_Message.Visibility = Visibility.Collapsed;
                    }
                    // Cleared so later slider moves by the user show the preview.
                    Firstload = false;
                    break;
                default:
                    return;
            }

        }

        /// <summary>
        /// The button's current text decides the action: launch when it reads as the app, otherwise
        /// download or install, correcting the text if the package turns out to be present already.
        /// </summary>
        private void Button_Obnenex_Click(object sender, RoutedEventArgs e)
        {
            // Compared against the resource string of the current language, so the check depends
            // on Content having been set from the same resource.
            if ((string)Button_Obnenex.Content == this.TryFindResource("T_String_ObnenexForHeadset") as string)
            {
                // Opens the app through its URI scheme; if the package vanished since the text was
                // set, the button falls back to the not-installed state.
                if (CheckObnenex()) { Process.Start("obnenex-for-headset:"); }
                else NoInstall();
            }
            else
            {
                // Download_Click handles both the download and the install-only case, since it
                // skips downloading when extracted folders already exist.
                if (!CheckObnenex()) Download_Click();
                else
                {
                    Label_Hint.Text = this.TryFindResource("T_String_AlreadyInstalled") as string;
                    Label_Hint.Tag = "AlreadyInstalled";
                    Button_Obnenex.Content = this.TryFindResource("T_String_ObnenexForHeadset") as string;
                    Button_Obnenex.Tag = "ObnenexForHeadset";
                }
            }
        }

        /// <summary>
        /// Returns true when at least one package with this family name is registered for the
        /// current user; an empty user SID means the current user.
        /// </summary>
        private bool CheckObnenex()
        {
            PackageManager pkgManager = new PackageManager();
            var pkgs = pkgManager.FindPackagesForUser("", "A-Volute.ObnenexforHeadset_w2gh52qy24etm");
            if (pkgs.Any()) return true;
            else return false;
        }

        /// <summary>
        /// Sets the install hint and picks the button text: "Install" when the installer file is on
        /// disk, "Download here" when it is not.
        /// </summary>
        private void NoInstall()
        {
            Label_Hint.Text = this.TryFindResource("T_String_InstallObnenex") as string;
            Label_Hint.Tag = "InstallObnenex";
            // Looks for the installer directly under FilePath, not inside an extracted subfolder.
            if (!File.Exists(FilePath + "\\" + InstallerName))
            {
                Button_Obnenex.Content = this.TryFindResource("T_String_DownloadHere") as string;
                Button_Obnenex.Tag = "DownloadHere";
            }
            else
            {
                Button_Obnenex.Content = this.TryFindResource("T_String_Install") as string;
                Button_Obnenex.Tag = "Install";
            }
        }

        /// <summary>
        /// Returns only whether a connection is reported; no request is made to the download
        /// server.
        /// </summary>
        internal static bool GetNetworkStatus()
        {
            uint dwFlag = 0;
            bool _Status = InternetGetConnectedState(ref dwFlag, 0);
            return _Status;
        }

        /// <summary>
        /// Downloads and extracts the installer package if nothing is extracted yet, then runs
        /// msiexec on it. The outcome is handled later in Inst_Exited, which runs when the msiexec
        /// process ends.
        /// </summary>
        private async void Download_Click()
        {
            try
            {
                if (GetNetworkStatus())
                {
                    // The button stays disabled until an Exited handler or the outer catch enables
                    // it again.
                    Button_Obnenex.IsEnabled = false;
                    if (!Directory.Exists(FilePath)) Directory.CreateDirectory(FilePath);

                    // An existing subdirectory is taken to mean a previous extraction succeeded,
                    // so download and extraction are skipped.
                    if (Directory.GetDirectories(FilePath).Count() == 0)
                    {
                        Label_Hint.Text = this.TryFindResource("T_String_Downloading") as string;
                        Label_Hint.Tag = "Downloading";
                        System.Net.WebClient wc = new System.Net.WebClient();
                        // The await returns on the UI thread, so the label updates after it need
                        // no Dispatcher.
                        await wc.DownloadFileTaskAsync(DownloadLink, FilePath + ZipName);
                        Label_Hint.Text = this.TryFindResource("T_String_Extracting") as string;
                        Label_Hint.Tag = "Extracting";
                        // ExtractToDirectory throws IOException when a target file already exists;
                        // the two known top-level files are removed and extraction is tried once
                        // more.
                        try { System.IO.Compression.ZipFile.ExtractToDirectory(FilePath + ZipName, FilePath); }
                        catch (IOException)
                        {
                            File.Delete(FilePath + InstallerName);
                            File.Delete(FilePath + "ReadMe.txt");
                            System.IO.Compression.ZipFile.ExtractToDirectory(FilePath + ZipName, FilePath);
                        }
                    }
                    try
                    {
                        // Throws if extraction produced no subdirectory, which sends control to
                        // the catch branch that uses the installer at the FilePath root.
                        DirName = Directory.GetDirectories(FilePath)[0];
                        Label_Hint.Text = this.TryFindResource("T_String_Installing") as string;
                        Label_Hint.Tag = "Installing";
                        System.Diagnostics.Process inst = new System.Diagnostics.Process();
                        inst.StartInfo.FileName = "msiexec.exe";
                        // /passive shows progress only and /norestart stops msiexec from
                        // restarting the machine; the path is quoted because it contains spaces.
                        inst.StartInfo.Arguments = " /i \"" + DirName + "\\" + InstallerName + "\" /passive /norestart";
                        inst.EnableRaisingEvents = true;
                        // EnableRaisingEvents must be true for Exited to fire; the handler runs on
                        // a worker thread, not the UI thread.
                        inst.Exited += Inst_Exited;
                        inst.Start();
                    }
                    catch
                    {
                        Label_Hint.Text = this.TryFindResource("T_String_Installing") as string;
                        Label_Hint.Tag = "Installing";
                        // Same install as above but with the installer expected directly in
                        // FilePath.
                        System.Diagnostics.Process inst = new System.Diagnostics.Process();
                        inst.StartInfo.FileName = "msiexec.exe";
                        inst.StartInfo.Arguments = " /i \"" + FilePath + InstallerName + "\" /passive /norestart";
                        inst.EnableRaisingEvents = true;
                        inst.Exited += Inst_Exited;
                        inst.Start();
                    }
                }
                else
                {
                    // Without a connection the button is never disabled, so the user can retry at
                    // once.
                    Label_Hint.Text = this.TryFindResource("T_CheckInternet") as string;
                    Label_Hint.Tag = "CheckInternet";
                    DataCenter._MainWindow.WriteLog(" Headset Obnenex Download Click failed - Internet not connect");
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog(" Headset Obnenex Download Click failed - " + ex.Message);
                // Any failure in download, extraction or process start re-enables the button so
                // the user can try again.
                Button_Obnenex.IsEnabled = true;
            }
        }

        /// <summary>
        /// Runs after the first msiexec ends: on success removes the whole working folder and shows
        /// the launch button; otherwise starts a repair pass handled by Fix_Exited.
        /// </summary>
        private void Inst_Exited(object sender, EventArgs e)
        {
            try
            {
                // Success is judged by the package registration, not by the msiexec exit code.
                if (CheckObnenex())
                {
                    // Deletes the downloaded zip and extracted files recursively, so a later
                    // install would download again.
                    Directory.Delete(FilePath, true);
                    this.Dispatcher.InvokeAsync(new Action(() =>
                    {
                        Label_Hint.Text = this.TryFindResource("T_String_InstallSuccessed") as string;
                        Label_Hint.Tag = "InstallSuccessed";
                        Button_Obnenex.Content = this.TryFindResource("T_String_ObnenexForHeadset") as string;
                        Button_Obnenex.Tag = "ObnenexForHeadset";
                        Button_Obnenex.IsEnabled = true;
                    }));
                }
                else
                {
                    try
                    {
                        System.Diagnostics.Process fix = new System.Diagnostics.Process();
                        fix.StartInfo.FileName = "msiexec.exe";
                        // /fa forces every file of the package to be reinstalled, using the
                        // installer in the extracted subfolder.
                        fix.StartInfo.Arguments = " /fa \"" + DirName + "\\" + InstallerName + "\" /passive /norestart";
                        fix.EnableRaisingEvents = true;
                        fix.Exited += Fix_Exited;
                        fix.Start();
                    }
                    catch
                    {
                        // Reached when starting the repair throws; it repeats a plain install from
                        // the FilePath root instead.
                        System.Diagnostics.Process fix = new System.Diagnostics.Process();
                        fix.StartInfo.FileName = "msiexec.exe";
                        fix.StartInfo.Arguments = " /i \"" + FilePath + InstallerName + "\" /passive /norestart";
                        fix.EnableRaisingEvents = true;
                        fix.Exited += Fix_Exited;
                        fix.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                // UI changes are dispatched because this handler runs on the process's worker
                // thread.
                this.Dispatcher.InvokeAsync(new Action(() =>
                {
                    Label_Hint.Text = this.TryFindResource("T_String_InstallFailed") as string;
                    Label_Hint.Tag = "InstallFailed";
                    Button_Obnenex.IsEnabled = true;
                }));
                DataCenter._MainWindow.WriteLog(" Headset Obnenex Download Click failed - Inst_Exited : " + ex.Message);
            }
        }

        /// <summary>
        /// Final step after the repair pass: success looks like Inst_Exited's, failure shows the
        /// failed hint and keeps "Install" only when the extracted installer still exists.
        /// </summary>
        private void Fix_Exited(object sender, EventArgs e)
        {
            try
            {
                if (CheckObnenex())
                {
                    Directory.Delete(FilePath, true);
                    this.Dispatcher.InvokeAsync(new Action(() =>
                    {
                        Label_Hint.Text = this.TryFindResource("T_String_InstallSuccessed") as string;
                        Label_Hint.Tag = "InstallSuccessed";
                        Button_Obnenex.Content = this.TryFindResource("T_String_ObnenexForHeadset") as string;
                        Button_Obnenex.Tag = "ObnenexForHeadset";
                        Button_Obnenex.IsEnabled = true;
                    }));
                }
                else this.Dispatcher.InvokeAsync(new Action(() =>
                {
                    // Button_Obnenex is re-enabled in both branches so the user can retry.
                    Label_Hint.Text = this.TryFindResource("T_String_InstallFailed") as string;
                    Label_Hint.Tag = "InstallFailed";
                    // Checks the extracted subfolder path, which differs from the root path
                    // NoInstall checks.
                    if (File.Exists(DirName + "\\" + InstallerName))
                    {
                        Button_Obnenex.Content = this.TryFindResource("T_String_Install") as string;
                        Button_Obnenex.Tag = "Install";
                    }
                    Button_Obnenex.IsEnabled = true;
                }));
            }
            catch(Exception ex)
            {
                // On an exception the button's enabled state is left as it was.
                this.Dispatcher.InvokeAsync(new Action(() =>
                {
                    Label_Hint.Text = this.TryFindResource("T_String_InstallFailed") as string;
                    Label_Hint.Tag = "InstallFailed";
                    DataCenter._MainWindow.WriteLog(" Headset Obnenex Download Click failed - Fix_Exited : " + ex.Message);
                }));
            }
        }

        /// <summary>
        /// Reloads Label_Hint and Button_Obnenex text from resources after a language change, using
        /// the Tag set wherever the text was last assigned.
        /// </summary>
        public void ResetLang()
        {
            try
            {
                // Invoke runs the body synchronously on the UI thread; any exception in it, such
                // as a null Tag, is caught and ignored by the outer catch.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // Each Tag names the resource key suffix that was used for the current text;
                    // an unknown Tag leaves the text unchanged.
                    if (Label_Hint.Tag.Equals("AlreadyInstalled"))
                    {
                        Label_Hint.Text = this.TryFindResource("T_String_AlreadyInstalled") as string;
                    }
                    else if (Label_Hint.Tag.Equals("InstallObnenex"))
                    {
                        Label_Hint.Text = this.TryFindResource("T_String_InstallObnenex") as string;
                    }
                    else if (Label_Hint.Tag.Equals("Downloading"))
                    {
                        Label_Hint.Text = this.TryFindResource("T_String_Downloading") as string;
                    }
                    else if (Label_Hint.Tag.Equals("Extracting"))
                    {
                        Label_Hint.Text = this.TryFindResource("T_String_Extracting") as string;
                    }
                    else if (Label_Hint.Tag.Equals("Installing"))
                    {
                        Label_Hint.Text = this.TryFindResource("T_String_Installing") as string;
                    }
                    else if (Label_Hint.Tag.Equals("CheckInternet"))
                    {
                        Label_Hint.Text = this.TryFindResource("T_CheckInternet") as string;
                    }
                    else if (Label_Hint.Tag.Equals("InstallSuccessed"))
                    {
                        Label_Hint.Text = this.TryFindResource("T_String_InstallSuccessed") as string;
                    }
                    else if (Label_Hint.Tag.Equals("InstallFailed"))
                    {
                        Label_Hint.Text = this.TryFindResource("T_String_InstallFailed") as string;
                    }

                    // Only the three button states shown here are refreshed; other Tags leave
                    // Content as it is.
                    if (Button_Obnenex.Tag.Equals("Install"))
                    {
                        Button_Obnenex.Content = this.TryFindResource("T_String_Install") as string;
                    }
                    else if (Button_Obnenex.Tag.Equals("ObnenexForHeadset"))
                    {
                        Button_Obnenex.Content = this.TryFindResource("T_String_ObnenexForHeadset") as string;
                    }
                    else if (Button_Obnenex.Tag.Equals("DownloadHere"))
                    {
                        Button_Obnenex.Content = this.TryFindResource("T_String_DownloadHere") as string;
                    }
                }));
            }
            catch { }
        }

        /// <summary>
        /// Shows the opacity and alert setting rows when the OSD option is turned on.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Checked(object sender, RoutedEventArgs e)
        {
            if (Textblock_OSDOpacitySetting != null)
                Textblock_OSDOpacitySetting.Visibility = Visibility.Visible;
            if (Button_OSDOpacitySetting != null)
                Button_OSDOpacitySetting.Visibility = Visibility.Visible;
            if (Textblock_OSDAlertSetting != null)
                Textblock_OSDAlertSetting.Visibility = Visibility.Visible;
            if (Button_OSDAlertSetting != null)
                Button_OSDAlertSetting.Visibility = Visibility.Visible;

        }

        /// <summary>
        /// Hides the setting rows and any open pop-ups, but leaves their toggle Tags unchanged.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Textblock_OSDOpacitySetting != null)
            Textblock_OSDOpacitySetting.Visibility = Visibility.Collapsed;
            if (Button_OSDOpacitySetting != null)
            Button_OSDOpacitySetting.Visibility = Visibility.Collapsed;
            if (Textblock_OSDAlertSetting != null)
            Textblock_OSDAlertSetting.Visibility = Visibility.Collapsed;
            if (Button_OSDAlertSetting != null)
                Button_OSDAlertSetting.Visibility = Visibility.Collapsed;
            if (OSDOpacity_Popup != null)
            OSDOpacity_Popup.Visibility = Visibility.Collapsed;
            if (OSD_Alert_Message != null)
            OSD_Alert_Message.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Filters key presses in the time boxes: Back, Left, Right, numpad digits and unshifted
        /// top-row digits pass; every other key, including Delete and Tab, is blocked.
        /// </summary>
        private void Timebox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            System.Windows.Controls.TextBox textBox = sender as System.Windows.Controls.TextBox;
            // e.Handled = false lets the key through to the TextBox; true swallows it.
            if ((e.Key == Key.Back || e.Key == Key.Right) || e.Key == Key.Left)
            {
                e.Handled = false;
            }
            else if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                e.Handled = false;
            }
            else if (e.Key >= Key.D0 && e.Key <= Key.D9 && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
            {
                if (textBox.Text.Contains(".") && e.Key == Key.OemPeriod)
                {
                    //已经包含一个小数点，则不允许再输入小数点了。
                    e.Handled = true;
                }
                else
                    e.Handled = false;
            }
            else
            {
                // Blocks the key; pasted text is not filtered here, so LostFocus still validates
                // the value.
                e.Handled = true;
            }

        }

        /// <summary>
        /// Toggles the alert message pop-up; Tag "1" means closed and "2" means open.
        /// </summary>
        private void Button_OSDAlertSetting_Click(object sender, RoutedEventArgs e)
        {
            if (Button_OSDAlertSetting.Tag.Equals("1"))
            {
                OSD_Alert_Message.Visibility = Visibility.Visible;
                Button_OSDAlertSetting.Tag = "2";
            }
            else
            {
                OSD_Alert_Message.Visibility = Visibility.Collapsed;
                Button_OSDAlertSetting.Tag = "1";
            }
        }

        /// <summary>
        /// Same Tag-based toggle as the alert button, for the opacity pop-up.
        /// </summary>
        private void Button_OSDOpacitySetting_Click(object sender, RoutedEventArgs e)
        {
            if (Button_OSDOpacitySetting.Tag.Equals("1"))
            {
                OSDOpacity_Popup.Visibility = Visibility.Visible;
                Button_OSDOpacitySetting.Tag = "2";
            }
            else
            {
                OSDOpacity_Popup.Visibility = Visibility.Collapsed;
                Button_OSDOpacitySetting.Tag = "1";
            }
        }

        /// <summary>
        /// Converts a WPF BitmapImage to a GDI+ Bitmap by encoding it as BMP into a memory stream.
        /// </summary>
        private Bitmap BitmapImagetoBitmap(System.Windows.Media.Imaging.BitmapImage bitmapImage)
        {
            using (System.IO.MemoryStream outStream = new System.IO.MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapImage));
                enc.Save(outStream);
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(outStream);

                // The copy is returned because a Bitmap built on a stream needs that stream open,
                // and the stream is disposed when the using block ends.
                return new System.Drawing.Bitmap(bitmap);
            }
        }
        /// <summary>
        /// Static, so these display times are shared by every instance of this control; they hold
        /// the last valid time box values for LostFocus to restore.
        /// </summary>
        public static int Showtime_30 = 20;
        public static int Showtime_20 = 25;
        public static int Showtime_10 = 30;
        /// <summary>
        /// Preview text colour passed to Show_Headset; the slider handler sets it to red before
        /// each preview.
        /// </summary>
        public static System.Drawing.Color _Color = System.Drawing.Color.Yellow;
        /// <summary>
        /// The opacity preview is shown only while this list is empty.
        /// </summary>
        public static List<string> _ListDevice = new List<string>();
        /// <summary>
        /// Clamps the slider to at least 20, converts the percent to an alpha byte and, after the
        /// first load, previews the OSD at that alpha.
        /// </summary>
        private void Slider_OSD_Opacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Setting Value here raises this handler again with 20, so the rest of the body also
            // runs for the corrected value.
            if (Slider_OSD_Opacity.Value < 20)
                Slider_OSD_Opacity.Value = 20; //當值小於20時,固定為20
            // With _osd missing or devices listed, no preview is shown but Firstload is still
            // cleared below.
            if (_osd != null && _ListDevice.Count == 0)
            {
                _Color = System.Drawing.Color.Red;
                image = image_M_OSD;
                // Percent to alpha is value × 2.55 for the five allowed steps, e.g. 40 gives 102
                // and 100 gives 255; any other value keeps the previous Transparent.
                if (Slider_OSD_Opacity.Value == 20)
                    Transparent = 51;
                else if (Slider_OSD_Opacity.Value == 40)
                    Transparent = 102;
                else if (Slider_OSD_Opacity.Value == 60)
                    Transparent = 153;
                else if (Slider_OSD_Opacity.Value == 80)
                    Transparent = 204;
                else if (Slider_OSD_Opacity.Value == 100)
                    Transparent = 255;
                // Firstload suppresses the preview for the value change caused by loading or
                // resetting settings.
                if (!Firstload)
                    _osd.Show_Headset(Transparent, _Color, new Font("Arial", 22, System.Drawing.FontStyle.Bold), 3000, 0, "", "");
            }
            // Cleared after any change, so only the first change after Firstload was set is
            // silent.
            Firstload = false;

        }

        /// <summary>
        /// Validates the OSD settings, clamps both times to 5–60 and sends them as a
        /// comma-separated text after the CMD_SetLowbatteryTemp prefix to the component named by
        /// DataCenter.ComponentID.
        /// </summary>
        private void SaveLowBatteryOSD()
        {
            // A null IsChecked converts to false, which sends the short off-only payload.
            OSDOnOff = Convert.ToBoolean(CheckBox_LowbatteryOSD.IsChecked);
            string Profilenumber = "1";
            // Same percent-to-alpha mapping as in the slider handler, so the saved alpha matches
            // the last preview.
            if (Slider_OSD_Opacity.Value == 20)
                Transparent = 51;
            else if (Slider_OSD_Opacity.Value == 40)
                Transparent = 102;
            else if (Slider_OSD_Opacity.Value == 60)
                Transparent = 153;
            else if (Slider_OSD_Opacity.Value == 80)
                Transparent = 204;
            else if (Slider_OSD_Opacity.Value == 100)
                Transparent = 255;

            // Clamping writes the corrected value back to the box, e.g. "75" becomes "60", so the
            // payload below carries the clamped text.
            if (Convert.ToInt16(Timebox_20.Text) < 5)
            {
                Timebox_20.Text = "5";
                Showtime_20 = 5;
            }
            else if (Convert.ToInt16(Timebox_20.Text) > 60)
            {
                Timebox_20.Text = "60";
                Showtime_20 = 60;
            }
            else
            {
                Showtime_20 = Convert.ToInt16(Timebox_20.Text);
            }
            if (Convert.ToInt16(Timebox_30.Text) < 5)
            {
                Timebox_30.Text = "5";
                Showtime_30 = 5;
            }
            else if (Convert.ToInt16(Timebox_30.Text) > 60)
            {
                Timebox_30.Text = "60";
                Showtime_30 = 60;
            }
            else
            {
                Showtime_30 = Convert.ToInt16(Timebox_30.Text);
            }
            // When on, the payload carries profile, a fixed 0 field, both times and alpha, e.g.
            // "0x075A,True,1,0,25,20,153" for times 25 and 20 at 60 percent; when off, only the
            // identifier, flag and profile are sent.
            if (OSDOnOff)
            {
                // The identifier at the front matches the registry subkey name read in
                // UserControl_Loaded.
                byte[] Local = System.Text.Encoding.UTF8.GetBytes("0x075A," + OSDOnOff.ToString() + "," + Profilenumber + ",0," + Timebox_20.Text + "," + Timebox_30.Text + "," + Transparent.ToString());
                // Builds one buffer: command prefix bytes first, then the UTF-8 payload; the loop
                // copies each part by index.
                byte[] Send_OSDBuf = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + Local.Length];
                for (int j = 0; j < Send_OSDBuf.Length; j++)
                {
                    Send_OSDBuf[j] = j < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[j] : Local[j - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
                C_Client.SendData(DataCenter.ComponentID, Send_OSDBuf);
            }
            else
            {
                // The off payload omits times and alpha, so the receiver keeps whatever values it
                // had.
                byte[] Local = System.Text.Encoding.UTF8.GetBytes("0x075A," + OSDOnOff.ToString() + "," + Profilenumber);
                byte[] Send_OSDBuf = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + Local.Length];
                for (int j = 0; j < Send_OSDBuf.Length; j++)
                {
                    Send_OSDBuf[j] = j < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[j] : Local[j - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
                C_Client.SendData(DataCenter.ComponentID, Send_OSDBuf);
            }
        }
                            
       /// <summary>
       /// Restores the defaults for the given profile: sends an on message with times 30 and 20 and
       /// full alpha, then an off message, then sets the controls to match through the Dispatcher.
       /// </summary>
       private void ResetLowBatteryOSD(int Profilenumber = 1) {
            // Set so the slider reset to 100 does not show the preview; if the slider is already
            // at 100 no change event fires and the flag stays set until the next change.
            Firstload = true;
            // Default order is the Timebox_20 value then the Timebox_30 value, matching the order
            // SaveLowBatteryOSD uses.
            byte[] Local = System.Text.Encoding.UTF8.GetBytes("0x075A,True," + Profilenumber + ",0,30,20,255");
            byte[] Send_OSDBuf = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + Local.Length];
            for (int j = 0; j < Send_OSDBuf.Length; j++)
            {
                Send_OSDBuf[j] = j < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[j] : Local[j - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            C_Client.SendData(DataCenter.ComponentID, Send_OSDBuf);
            // The second message turns the OSD off, so after a reset the stored values are the
            // defaults but the option is disabled.
            Local = System.Text.Encoding.UTF8.GetBytes("0x075A,False," + Profilenumber);
            Send_OSDBuf = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + Local.Length];
            for (int j = 0; j < Send_OSDBuf.Length; j++)
            {
                Send_OSDBuf[j] = j < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[j] : Local[j - DataCenter.CMD_SetLowbatteryTemp.Length];
            }

            C_Client.SendData(DataCenter.ComponentID, Send_OSDBuf);
            // ResetLowBatteryOSD is run from Task.Run, so control changes must go through the
            // Dispatcher.
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                Timebox_20.Text = "30";
                Timebox_30.Text = "20";
                Slider_OSD_Opacity.Value = 100;
                CheckBox_LowbatteryOSD.IsChecked = false;
                OSD_Alert_Message.Visibility = Visibility.Collapsed;
                Button_OSDAlertSetting.Tag = "1";
                OSDOpacity_Popup.Visibility = Visibility.Collapsed;
                Button_OSDOpacitySetting.Tag = "1";
            }));
        }



        private int IntLoop=0;
        /// <summary>
        /// Filled by SaveLowBatteryOSD from the checkbox just before the payload is built.
        /// </summary>
        private bool OSDOnOff = false;
        /// <summary>
        /// Alpha byte 0–255 derived from the opacity slider; kept between calls, so an unmatched
        /// slider value reuses the last one.
        /// </summary>
        private byte Transparent = 0;
        private int ShowTime = 0;
        private double DelayTime = 0;
     
        
        #region Timebox 控制
        /// <summary>
        /// Hides the custom caret and validates the box: empty restores the last stored value,
        /// numbers are clamped to 5–60, and text that fails to parse restores the last stored
        /// value.
        /// </summary>
        private void Timebox_30_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_30.Visibility = Visibility.Collapsed;
                // Showtime_30 holds the last accepted value, so an emptied box returns to it
                // instead of staying blank.
                if (string.IsNullOrEmpty(Timebox_30.Text))
                {
                    Timebox_30.Text = Showtime_30.ToString();
                }
                else
                {
                    // e.g. "3" becomes "5" and "75" becomes "60"; an in-range value is stored as
                    // the new Showtime_30.
                    if (Convert.ToInt16(Timebox_30.Text) < 5)
                    {
                        Timebox_30.Text = "5";
                        Showtime_30 = 5;
                    }
                    else if (Convert.ToInt16(Timebox_30.Text) > 60)
                    {
                        Timebox_30.Text = "60";
                        Showtime_30 = 60;
                    }
                    else
                    {
                        Showtime_30 = Convert.ToInt16(Timebox_30.Text);
                    }
                }
            }
            catch
            {
                // Reached when the text is not a valid Int16, for example a number above 32767.
                Timebox_30.Text = Showtime_30.ToString();
            }
        }

        private void Timebox_30_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_30.Visibility = Visibility.Visible;
        }
        private void Timebox_30_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_30();
        }
        /// <summary>
        /// Places the custom caret element at the TextBox's caret position, in the canvas's
        /// coordinate space.
        /// </summary>
        private void MoveCustomCaret_30()
        {

            // The rectangle for the caret index gives the caret's top-left point.
            System.Windows.Point loc = Timebox_30.GetRectFromCharacterIndex(Timebox_30.CaretIndex).Location;

            // Coordinates can be infinite when layout has not produced a rectangle yet; each axis
            // is updated only when finite.
            if (!Double.IsInfinity(loc.X))
            {
                Canvas.SetLeft(Caret_30, loc.X);
            }

            if (!Double.IsInfinity(loc.Y))
            {
                Canvas.SetTop(Caret_30, loc.Y);
            }
        }


        /// <summary>
        /// Same validation as Timebox_30_LostFocus, for the other time box and Showtime_20.
        /// </summary>
        private void Timebox_20_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_20.Visibility = Visibility.Collapsed;
                if (string.IsNullOrEmpty(Timebox_20.Text))
                {
                    Timebox_20.Text = Showtime_20.ToString();
                }
                else
                {
                    if (Convert.ToInt16(Timebox_20.Text) < 5)
                    {
                        Timebox_20.Text = "5";
                        Showtime_20 = 5;
                    }
                    else if (Convert.ToInt16(Timebox_20.Text) > 60)
                    {
                        Timebox_20.Text = "60";
                        Showtime_20 = 60;
                    }
                    else
                    {
                        Showtime_20 = Convert.ToInt16(Timebox_20.Text);
                    }
                }
            }
            catch
            {
                Timebox_20.Text = Showtime_20.ToString();
            }
        }

        private void Timebox_20_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_20.Visibility = Visibility.Visible;
        }
        private void Timebox_20_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_20();
        }

        private void MoveCustomCaret_20()
        {
            System.Windows.Point loc = Timebox_20.GetRectFromCharacterIndex(Timebox_20.CaretIndex).Location;

            if (!Double.IsInfinity(loc.X))
            {
                Canvas.SetLeft(Caret_20, loc.X);
            }

            if (!Double.IsInfinity(loc.Y))
            {
                Canvas.SetTop(Caret_20, loc.Y);
            }
        }
        #endregion

        /// <summary>
        /// Disables both buttons while saving, sends the settings, closes both pop-ups and resets
        /// their toggle Tags to closed.
        /// </summary>
        private void UI_Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            UI_Button_Apply.IsEnabled = false;
            UI_Button_Default.IsEnabled = false;
  
            // Runs on the UI thread, because SaveLowBatteryOSD reads and writes the controls
            // directly.
            SaveLowBatteryOSD();
            OSD_Alert_Message.Visibility = Visibility.Collapsed;
            Button_OSDAlertSetting.Tag = "1";
            OSDOpacity_Popup.Visibility = Visibility.Collapsed;
            Button_OSDOpacitySetting.Tag = "1";

            UI_Button_Apply.IsEnabled = true;
            UI_Button_Default.IsEnabled = true;
        }

        /// <summary>
        /// Sends the defaults in the background and closes the pop-ups at once; the reset's own
        /// control updates arrive later through the Dispatcher.
        /// </summary>
        private void UI_Button_Default_Click(object sender, RoutedEventArgs e)
        {
            UI_Button_Apply.IsEnabled = false;
            UI_Button_Default.IsEnabled = false;

            // Not awaited, so the sends and control updates may finish after this handler returns.
            Task.Run(new Action(() =>
            {
                ResetLowBatteryOSD(1);
            }));
            OSD_Alert_Message.Visibility = Visibility.Collapsed;
            Button_OSDAlertSetting.Tag = "1";
            OSDOpacity_Popup.Visibility = Visibility.Collapsed;
            Button_OSDOpacitySetting.Tag = "1";

            // Buttons are re-enabled right away, before the background reset has finished.
            UI_Button_Apply.IsEnabled = true;
            UI_Button_Default.IsEnabled = true;
        }
    }
}
