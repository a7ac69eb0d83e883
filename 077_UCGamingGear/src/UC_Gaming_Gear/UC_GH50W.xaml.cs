/*
 * Provides a WPF page for one wireless headset with three jobs: it shows the battery level and
 * charging state, installs or launches a companion package, and edits the low-battery on-screen
 * display (OSD) settings. Battery events come from the shared device object in DataCenter. The
 * handlers apply icon changes through this control's dispatcher and push the same values into the
 * matching device cards on the main window. The package flow downloads a zip, extracts it and runs
 * a passive msiexec install, then chains Exited handlers that check the package and fall back to a
 * repair run. The OSD settings are read from the registry on load, checked by the time boxes and
 * opacity slider, and sent as comma-separated text appended to a fixed command prefix; Firstload
 * keeps programmatic slider changes from popping a preview OSD.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Windows.Management.Deployment;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GH50W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GH50W : UserControl
    {
        /// <summary>
        /// Folder for the download and extraction, under the per-user local application data. It
        /// ends with a backslash, so file names are appended directly. Inst_Exited and Fix_Exited
        /// delete the whole folder after a successful install.
        /// </summary>
        private string FilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Contoso\Contoso Hub\Gaming Gear\GH50W\ContosoGH50WInstaller\";
        private string DownloadLink = "https://download.contoso.example/uti_exe/gaming-gear/Obnenex_for_Headset.zip";        
        private string DirName = "";
        private string ZipName = "Obnenex_for_Headset.zip";
        private string InstallerName = "ObnenexHSInstaller.msi";
        
        public Thread Thread_GH40ENC;
        public Thread Thread_BatteryCharging;
        bool Firstload = true;
        /// <summary>
        /// Imported from wininet; GetNetworkStatus passes a throwaway flags variable and uses only
        /// the boolean result.
        /// </summary>
        [DllImport("wininet", EntryPoint = "InternetGetConnectedState")]
        public extern static bool InternetGetConnectedState(ref uint lpdwFlags, uint dwReserved);
        /// <summary>
        /// Counts zero readings in DataIn_Battery. The first zero triggers a re-query instead of
        /// showing the lowest icon. The next reading, zero or not, resets this to 0 and updates the
        /// icon.
        /// </summary>
        int Batterycheck = 0;
        private List<Thread> _ListThread = new List<Thread>();
        private int battery = 100;
        private string StringBattery = "";
        private RawInputDeviceStruct _RDS = null;
        private FloatingOSDWindow _osd = null;
        /// <summary>
        /// These are static, so every instance of this control shares them. They hold the last
        /// accepted values of the two time boxes, and the LostFocus handlers restore them when the
        /// text is empty or does not parse.
        /// </summary>
        public static int Showtime_30 = 20;
        public static int Showtime_20 = 25;
        public static int Showtime_10 = 30;
        /// <summary>
        /// Set to red by Slider_OSD_Opacity_ValueChanged just before it may show a preview.
        /// </summary>
        public static System.Drawing.Color _Color = System.Drawing.Color.Yellow;
        public Bitmap image;
        public Bitmap image_M_10;
        public Bitmap image_M_20;
        public Bitmap image_M_30;
        public Bitmap image_M_OSD;
        public double WorkAreaWidth;
        public double WorkAreaHeight;
        /// <summary>
        /// Static list; the opacity slider previews the OSD only while it is empty. Nothing in this
        /// file adds to it.
        /// </summary>
        public static List<string> _ListDevice = new List<string>();
        private Thread Thread_ListTimer;
        private System.Windows.Forms.Timer _viewClock_LOOP;
        private int IntLoop;

        public UC_GH50W()
        {
            InitializeComponent();

            // Subscribes to the shared device object's battery events. These handlers run on
            // whatever thread raises the event, so each of them changes this control's UI only
            // through a dispatcher.
            DataCenter._MainWindow.Device_Headset_GH50W.Handler_Battery += DataIn_Battery;

            DataCenter._MainWindow.Device_Headset_GH50W.Handler_BatteryStatus += DataIn_BatteryStatus;

            // Starts the device reader only when Thread_ReadInput is still null. A non-null thread
            // means Init has already run, and a second call is skipped.
            if (DataCenter._MainWindow.Device_Headset_GH50W.Thread_ReadInput == null)
            {
                DataCenter._MainWindow.Device_Headset_GH50W.Init();
            }
            // Chooses the button mode from whether the package is installed. If it is, the button
            // gets the launch label with tag "ObnenexForHeadset"; if not, NoInstall picks Install
            // or DownloadHere. The tags are language-neutral keys that ResetLang maps back to
            // resource strings.
            if (CheckObnenex())
            {
                Button_Obnenex.Content = TryFindResource("T_String_ObnenexForHeadset") as string;
                Button_Obnenex.Tag = "ObnenexForHeadset";
            }
            else
            {
                NoInstall();
            }

            // Queued on the dispatcher so the icon is set once construction has finished. Levels
            // are handled in steps of 20: 0 and 20 share the lowest icon, and any other value, for
            // example 50, falls to the default and shows the full icon.
            this.Dispatcher.InvokeAsync(() =>
            {
                if (!DataCenter._MainWindow.Device_Headset_GH50W.Battery_Charging)
                {
                    UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Hidden;
                    UI_Button_Battery_Icon.Visibility = Visibility.Visible;
                    switch (DataCenter._MainWindow.Device_Headset_GH50W.Battery_Cur)
                    {
                        case 100:
                            UI_Button_Battery_Icon.Source = (BitmapImage)TryFindResource("Gaming_PNG_Gear_battery100");
                            break;
                        case 80:
                            UI_Button_Battery_Icon.Source = (BitmapImage)TryFindResource("Gaming_PNG_Gear_battery80");
                            break;
                        case 60:
                            UI_Button_Battery_Icon.Source = (BitmapImage)TryFindResource("Gaming_PNG_Gear_battery60");
                            break;
                        case 40:
                            UI_Button_Battery_Icon.Source = (BitmapImage)TryFindResource("Gaming_PNG_Gear_battery40");
                            break;
                        case 20:
                        case 0:
                            UI_Button_Battery_Icon.Source = (BitmapImage)TryFindResource("Gaming_PNG_Gear_battery20");
                            break;
                        default:
                            UI_Button_Battery_Icon.Source = (BitmapImage)TryFindResource("Gaming_PNG_Gear_battery100");
                            break;
                    }
                }
                else
                { 
                    // This already runs on the dispatcher; the swap to the charging icon is queued
                    // as one more dispatcher item.
                    this.Dispatcher.InvokeAsync(() =>
                    {
                        UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                        UI_Button_Battery_Icon.Visibility = Visibility.Hidden;
                    });
                }
            });

            // One OSD window is created per control and reused by every slider preview; it is not
            // shown here.
            _osd = new FloatingOSDWindow();

            // Takes the full bounds of the primary screen, not its working area, whatever the
            // field names say.
            WorkAreaWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            WorkAreaHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
        }

        #region Handler

        /// <summary>
        /// Battery Event Handler
        /// </summary>
        private void DataIn_Battery(object sender, EventArgs e)
        {
            // While charging, the charging icon is shown, so the level icon is left alone; the
            // device cards below are still updated with both the level and the charging flag.
            if (!DataCenter._MainWindow.Device_Headset_GH50W.Battery_Charging)
            {
                // Trace: a reading of 0 while Batterycheck is 0 asks the device again and sets
                // Batterycheck to 1 without touching the icon. If the next reading is 0 again, it
                // takes the else branch, resets the counter and shows the lowest icon. A single
                // zero reading therefore never reaches the icon directly.
                if (DataCenter._MainWindow.Device_Headset_GH50W.Battery_Cur == 0 && Batterycheck == 0)
                {
                    DataCenter._MainWindow.Device_Headset_GH50W.GetBattery();
                    Batterycheck++;
                }
                else
                {
                    Batterycheck = 0;
                    this.Dispatcher.InvokeAsync(() =>
                    {
                        switch (DataCenter._MainWindow.Device_Headset_GH50W.Battery_Cur)
                        {
                            case 100:
                                UI_Button_Battery_Icon.Source = (BitmapImage)TryFindResource("Gaming_PNG_Gear_battery100");
                                break;
                            case 80:
                                UI_Button_Battery_Icon.Source = (BitmapImage)TryFindResource("Gaming_PNG_Gear_battery80");
                                break;
                            case 60:
                                UI_Button_Battery_Icon.Source = (BitmapImage)TryFindResource("Gaming_PNG_Gear_battery60");
                                break;
                            case 40:
                                UI_Button_Battery_Icon.Source = (BitmapImage)TryFindResource("Gaming_PNG_Gear_battery40");
                                break;
                            case 0:
                            case 20:
                                UI_Button_Battery_Icon.Source = (BitmapImage)TryFindResource("Gaming_PNG_Gear_battery20");
                                break;
                            default:
                                UI_Button_Battery_Icon.Source = (BitmapImage)TryFindResource("Gaming_PNG_Gear_battery100");
                                break;
                        }
                    });
                }
            }
            // Dispatcher.Invoke blocks this thread until the main window has updated every GH50W
            // headset card. Any exception from that call is written to the log, including a failed
            // foreach cast on a panel child that is not a UC_DeviceCard.
            try
            {
                DataCenter._MainWindow.Dispatcher.Invoke(() =>
                {
                    if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                    {
                        foreach (UC_DeviceCard y in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                        {
                            if (y.DeviceType == MainWindow.EnumDeviceType.Headset && y.HeadsetType == MainWindow.EnumHeadsetType.GH50W)
                            {                                
                                y.SetBattery(DataCenter._MainWindow.Device_Headset_GH50W.Battery_Cur, DataCenter._MainWindow.Device_Headset_GH50W.Battery_Charging);
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : DataIn_Battery - GH50W\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        private void DataIn_BatteryStatus(object sender, EventArgs e)
        {
            // When charging has stopped, the handler requests a fresh level from the device before
            // showing the level icon again. While charging, it only swaps the icons.
            if (!DataCenter._MainWindow.Device_Headset_GH50W.Battery_Charging)
            {
                DataCenter._MainWindow.Device_Headset_GH50W.GetBattery();
                this.Dispatcher.InvokeAsync(() =>
                {
                    UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Hidden;
                    UI_Button_Battery_Icon.Visibility = Visibility.Visible;
                });
            }
            else
            {
                this.Dispatcher.InvokeAsync(() =>
                {
                    UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                    UI_Button_Battery_Icon.Visibility = Visibility.Hidden;
                });
            }
            // Performs the same card update as DataIn_Battery, and the log text names
            // DataIn_Battery as well.
            try
            {
                DataCenter._MainWindow.Dispatcher.Invoke(() =>
                {
                    if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                    {
                        foreach (UC_DeviceCard y in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                        {
                            if (y.DeviceType == MainWindow.EnumDeviceType.Headset && y.HeadsetType == MainWindow.EnumHeadsetType.GH50W)
                            {                                
                                y.SetBattery(DataCenter._MainWindow.Device_Headset_GH50W.Battery_Cur, DataCenter._MainWindow.Device_Headset_GH50W.Battery_Charging);
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : DataIn_Battery - GH50W\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }
        #endregion

        /// <summary>
        /// Passes the status request straight to the shared device object, so code holding this
        /// control can trigger it.
        /// </summary>
        public void GetBattery_Status()
        {
            DataCenter._MainWindow.Device_Headset_GH50W.GetBattery_Status();
        }

        /// <summary>
        /// button event = close
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Removes every child of the main canvas, this control included, hides the pop-up grid
            // and resets the main window's DeviceType to Error.
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }

        /// <summary>
        /// This UserControl has loaded
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {  
            // Fills in the settings only when the headset selected in the main window is GH50W.
            if (DataCenter._MainWindow.HeadsetType == MainWindow.EnumHeadsetType.GH50W)
            {
                Headset_Label.Text = "IMMERSE GH50 WIRELESS";
                // Firstload stays true while stored values are pushed into the controls, so the
                // slider's ValueChanged handler skips the preview OSD; it is cleared at the end.
                Firstload = true;
                // Opens the 64-bit view of HKLM explicitly. Every value name ends in "_1", the
                // only profile number used in this file. The key and each value must exist:
                // OpenSubKey returns null for a missing key and GetValue returns null for a
                // missing value, so the ToString calls then throw out of this handler.
                Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
                Microsoft.Win32.RegistryKey subKey = regkey.OpenSubKey(DataCenter.key.Replace(@"\", @"\\"));

                string OSDOnOff = subKey.GetValue("OSDOnOff_" + "1").ToString();
                string Time_20 = subKey.GetValue("Time_20_" + "1").ToString();
                Timebox_20.Text = Time_20;
                string Time_30 = subKey.GetValue("Time_30_" + "1").ToString();
                Timebox_30.Text = Time_30;
                // The stored alpha is a byte from 0 to 255, while the slider is in percent in
                // steps of 20, so each byte is percent × 255 / 100 (60 gives 153). Any other
                // stored value leaves the slider unchanged.
                var sliderValue = Convert.ToInt32(subKey.GetValue("Alpha_" + "1").ToString());
                if (sliderValue == 51)
                {
                    Slider_OSD_Opacity.Value = 20;
                }
                else if (sliderValue == 102)
                {
                    Slider_OSD_Opacity.Value = 40;
                }
                else if (sliderValue == 153)
                {
                    Slider_OSD_Opacity.Value = 60;
                }
                else if (sliderValue == 204)
                {
                    Slider_OSD_Opacity.Value = 80;
                }
                else if (sliderValue == 255)
                {
                    Slider_OSD_Opacity.Value = 100;
                }
                
                // Only the exact text "True", the form bool.ToString produces, turns the OSD
                // settings on; anything else is treated as off.
                if (OSDOnOff == "True")
                {
                    // When this changes the value, the Checked or Unchecked handler also runs and
                    // repeats the visibility changes below.
                    CheckBox_LowbatteryOSD.IsChecked = true;
                    if (Textblock_OSDOpacitySetting != null)
                    {
                        Textblock_OSDOpacitySetting.Visibility = Visibility.Visible;
                    }
                    if (Button_OSDOpacitySetting != null)
                    {
                        Button_OSDOpacitySetting.Visibility = Visibility.Visible;
                    }
                    if (Textblock_OSDAlertSetting != null)
                    {
                        Textblock_OSDAlertSetting.Visibility = Visibility.Visible;
                    }
                    if (Button_OSDAlertSetting != null)
                    {
                        Button_OSDAlertSetting.Visibility = Visibility.Visible;
                    }
                   
                }
                else
                {
                    CheckBox_LowbatteryOSD.IsChecked = false;
                    if (Textblock_OSDOpacitySetting != null)
                    {
                        Textblock_OSDOpacitySetting.Visibility = Visibility.Hidden;
                    }
                    if (Button_OSDOpacitySetting != null)
                    {
                        Button_OSDOpacitySetting.Visibility = Visibility.Hidden;
                    }
                    if (Textblock_OSDAlertSetting != null)
                    {
                        Textblock_OSDAlertSetting.Visibility = Visibility.Hidden;
                    }
                    if (Button_OSDAlertSetting != null)
                    {
                        Button_OSDAlertSetting.Visibility = Visibility.Hidden;
                    }
                    if (OSDOpacity_Popup != null)
                    {
                        OSDOpacity_Popup.Visibility = Visibility.Hidden;
                    }
                    if (OSD_Alert_Message != null)
                    {
                        OSD_Alert_Message.Visibility = Visibility.Hidden;
                    }
                }
                Firstload = false;
            }
        }

        /// <summary>
        /// This UserControl has Unloaded
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }
        #region Obnenex For Headset

        /// <summary>
        /// The mode comes from comparing the button's displayed text with the current language
        /// resource. Content must therefore match the active language (see ResetLang), or a
        /// launch-mode button falls into the install branch.
        /// </summary>
        private void Button_Obnenex_Click(object sender, RoutedEventArgs e)
        {
            if ((string)Button_Obnenex.Content == TryFindResource("T_String_ObnenexForHeadset") as string)
            {
                if (CheckObnenex())
                {
                    // Starts the installed app through its protocol URI, which the shell resolves.
                    System.Diagnostics.Process.Start("obnenex-for-headset:");
                }
                else
                {
                    NoInstall();
                }                
            }
            else
            {
                // Every other mode checks the installation again first, so a package installed
                // elsewhere just switches the labels instead of starting a download.
                if (!CheckObnenex())
                {
                    Download_Click();
                }
                else
                {
                    Label_Hint.Text = TryFindResource("T_String_AlreadyInstalled") as string;
                    Label_Hint.Tag = "AlreadyInstalled";
                    Button_Obnenex.Content = TryFindResource("T_String_ObnenexForHeadset") as string;
                    Button_Obnenex.Tag = "ObnenexForHeadset";
                }
            }
        }

        private bool CheckObnenex()
        {
            // Asks the Windows package manager for packages with the given package family name and
            // returns true if at least one is found. It is called from the constructor, the click
            // handler and both Exited handlers, so it runs on the UI thread and on process-exit
            // threads.
            var packageManager = new PackageManager();
            var packages = packageManager.FindPackagesForUser("", "A-Volute.ObnenexforHeadset_w2gh52qy24etm");
            return packages.Any();
        }

        private void NoInstall()
        {
            Label_Hint.Text = TryFindResource("T_String_InstallObnenex") as string;
            Label_Hint.Tag = "InstallObnenex";
            // An installer already extracted into FilePath makes the button read Install;
            // otherwise it reads DownloadHere. Both lead to Download_Click, which skips the
            // download when that file is present.
            if (File.Exists(FilePath + "\\" + InstallerName))
            {
                Button_Obnenex.Content = TryFindResource("T_String_Install") as string;
                Button_Obnenex.Tag = "Install";
            }
            else
            {
                Button_Obnenex.Content = TryFindResource("T_String_DownloadHere") as string;
                Button_Obnenex.Tag = "DownloadHere";
            }
        }

        internal static bool GetNetworkStatus()
        {
            uint Desc = 0;
            // Only the return value is used; the connection-type flags written into Desc are
            // discarded.
            return InternetGetConnectedState(ref Desc, 0);
        }

        /// <summary>
        /// This method is async void, so no caller can observe its exceptions; the outer catch
        /// re-enables the button and logs. The steps are: check the network, disable the button,
        /// make sure the folder exists, download and extract only when the installer is missing,
        /// then start msiexec and leave the outcome to Inst_Exited.
        /// </summary>
        private async void Download_Click()
        {
            try
            {
                if (GetNetworkStatus())
                {
                    Button_Obnenex.IsEnabled = false;
                    if (!Directory.Exists(FilePath))
                    {
                        Directory.CreateDirectory(FilePath);
                    }

                    if (!File.Exists(FilePath + InstallerName))
                    {
                        Label_Hint.Text = TryFindResource("T_String_Downloading") as string;
                        Label_Hint.Tag = "Downloading";
                        // WebClient.DownloadFile blocks, so it runs on the thread pool; after the
                        // await, execution returns to the UI thread for the next label change.
                        await Task.Run(() =>
                        {
                            WebClient ObnenexDownload = new WebClient();
                            ObnenexDownload.DownloadFile(new Uri(DownloadLink), FilePath + ZipName);
                        });
                        Label_Hint.Text = TryFindResource("T_String_Extracting") as string;
                        Label_Hint.Tag = "Extracting";
                        await Task.Run(() =>
                        {
                            try
                            {
                                // ExtractToDirectory throws IOException when a target file already
                                // exists. The retry deletes the installer first and extracts
                                // again.
                                ZipFile.ExtractToDirectory(FilePath + ZipName, FilePath);
                            }
                            catch (IOException)
                            {
                                File.Delete(FilePath + InstallerName);
                                ZipFile.ExtractToDirectory(FilePath + ZipName, FilePath);
                            }
                        });

                    }
                    try
                    {
                        // Searches subfolders too and takes the first .msi found. If there is
                        // none, msifiles[0] throws and the catch falls back to InstallerName at
                        // the top of FilePath.
                        string[] msifiles = Directory.GetFiles(FilePath, "*.msi", SearchOption.AllDirectories);
                        string path = msifiles[0];
                        Label_Hint.Text = TryFindResource("T_String_Installing") as string;
                        Label_Hint.Tag = "Installing";
                        // /i installs, /passive shows progress without prompts, and /norestart
                        // suppresses any reboot. EnableRaisingEvents must be true or the Exited
                        // event is never raised.
                        System.Diagnostics.Process DriverInstaller = new System.Diagnostics.Process()
                        {
                            StartInfo = { FileName = "msiexec.exe", Arguments = " /i \"" + path + "\" /passive /norestart" },
                            EnableRaisingEvents = true
                        };
                        // Process.Exited is raised on a thread-pool thread, so Inst_Exited changes
                        // the UI through the dispatcher.
                        DriverInstaller.Exited += Inst_Exited;
                        DriverInstaller.Start();
                    }
                    catch
                    {
                        Label_Hint.Text = TryFindResource("T_String_Installing") as string;
                        Label_Hint.Tag = "Installing";
                        System.Diagnostics.Process DriverInstaller = new System.Diagnostics.Process()
                        {
                            StartInfo = { FileName = "msiexec.exe", Arguments = " /i \"" + FilePath + InstallerName + "\" /passive /norestart" },
                            EnableRaisingEvents = true
                        };
                        DriverInstaller.Exited += Inst_Exited;
                        DriverInstaller.Start();
                    }
                }
                else
                {
                    // Without a connection the button was never disabled, so the user can simply
                    // click again.
                    Label_Hint.Text = TryFindResource("T_CheckInternet") as string;
                    Label_Hint.Tag = "CheckInternet";
                    DataCenter._MainWindow.WriteLog(" Headset Obnenex Download Click failed - Internet not connect");
                }
            }
            catch (Exception exdc)
            {
                Button_Obnenex.IsEnabled = true;
                DataCenter._MainWindow.WriteLog(" Headset Obnenex Download Click failed - " + exdc.Message);
            }
        }

        /// <summary>
        /// The installer's exit code is not read; success is judged only by whether the package is
        /// now registered. On success, the download folder is removed and the button switches to
        /// launch mode. Otherwise msiexec runs again with /fa, which forces all files to be
        /// reinstalled, and Fix_Exited judges that run the same way.
        /// </summary>
        private void Inst_Exited(object sender, EventArgs e)
        {
            try
            {
                if (CheckObnenex())
                {
                    Directory.Delete(FilePath, true);
                    this.Dispatcher.InvokeAsync(() =>
                    {
                        Label_Hint.Text = TryFindResource("T_String_InstallSuccessed") as string;
                        Label_Hint.Tag = "InstallSuccessed";
                        Button_Obnenex.Content = TryFindResource("T_String_ObnenexForHeadset") as string;
                        Button_Obnenex.Tag = "ObnenexForHeadset";
                        Button_Obnenex.IsEnabled = true;
                    });
                }
                else
                {
                    System.Diagnostics.Process DriverInstaller = new System.Diagnostics.Process()
                    {
                        StartInfo = { FileName = "msiexec.exe", Arguments = " /fa \"" + FilePath + InstallerName + "\" /passive /norestart" },
                        EnableRaisingEvents = true
                    };
                    DriverInstaller.Exited += Fix_Exited;
                    DriverInstaller.Start();
                }
            }
            catch (Exception exl)
            {
                // An exception from Directory.Delete or from starting the repair run ends here,
                // with the failed label and a re-enabled button.
                this.Dispatcher.InvokeAsync(() =>
                {
                    Label_Hint.Text = TryFindResource("T_String_InstallFailed") as string;
                    Label_Hint.Tag = "InstallFailed";
                    Button_Obnenex.IsEnabled = true;
                });
                DataCenter._MainWindow.WriteLog(" Headset Obnenex Download Click failed - Inst_Exited : " + exl.Message);
            }
        }

        /// <summary>
        /// This is the last step of the install chain; there is no further retry after the repair
        /// run.
        /// </summary>
        private void Fix_Exited(object sender, EventArgs e)
        {
            try
            {
                if (CheckObnenex())
                {
                    Directory.Delete(FilePath, true);
                    this.Dispatcher.InvokeAsync(() =>
                    {
                        Label_Hint.Text = TryFindResource("T_String_InstallSuccessed") as string;
                        Label_Hint.Tag = "InstallSuccessed";
                        Button_Obnenex.Content = TryFindResource("T_String_ObnenexForHeadset") as string;
                        Button_Obnenex.Tag = "ObnenexForHeadset";
                        Button_Obnenex.IsEnabled = true;
                    });
                }
                else
                {
                    // After a failed repair, the button is re-enabled so the user can start over.
                    // Its mode changes to Install only when the installer file check succeeds.
                    this.Dispatcher.InvokeAsync(() =>
                    {
                        Label_Hint.Text = TryFindResource("T_String_InstallFailed") as string;
                        Label_Hint.Tag = "InstallFailed";
                        if (File.Exists(DirName + "\\" + InstallerName))
                        {
                            Button_Obnenex.Content = TryFindResource("T_String_Install") as string;
                            Button_Obnenex.Tag = "Install";
                        }
                        Button_Obnenex.IsEnabled = true;
                    });
                }
            }
            catch (Exception ex)
            {
                this.Dispatcher.InvokeAsync(() =>
                {
                    Label_Hint.Text = TryFindResource("T_String_InstallFailed") as string;
                    Label_Hint.Tag = "InstallFailed";
                    DataCenter._MainWindow.WriteLog(" Headset Obnenex Download Click failed - Fix_Exited : " + ex.Message);
                });
            }
        }
        #endregion

        /// <summary>
        /// Refreshes the visible text after a language switch by mapping each Tag back to its
        /// resource key; a Tag that matches nothing leaves the text as it was. Invoke lets it be
        /// called from a non-UI thread. A null Tag throws in Equals, and the empty catch then skips
        /// the remaining updates.
        /// </summary>
        public void ResetLang()
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    if (Label_Hint.Tag.Equals("AlreadyInstalled"))
                    {
                        Label_Hint.Text = TryFindResource("T_String_AlreadyInstalled") as string;
                    }
                    else if (Label_Hint.Tag.Equals("InstallObnenex"))
                    {
                        Label_Hint.Text = TryFindResource("T_String_InstallObnenex") as string;
                    }
                    else if (Label_Hint.Tag.Equals("Downloading"))
                    {
                        Label_Hint.Text = TryFindResource("T_String_Downloading") as string;
                    }
                    else if (Label_Hint.Tag.Equals("Extracting"))
                    {
                        Label_Hint.Text = TryFindResource("T_String_Extracting") as string;
                    }
                    else if (Label_Hint.Tag.Equals("Installing"))
                    {
                        Label_Hint.Text = TryFindResource("T_String_Installing") as string;
                    }
                    else if (Label_Hint.Tag.Equals("CheckInternet"))
                    {
                        Label_Hint.Text = TryFindResource("T_CheckInternet") as string;
                    }
                    else if (Label_Hint.Tag.Equals("InstallSuccessed"))
                    {
                        Label_Hint.Text = TryFindResource("T_String_InstallSuccessed") as string;
                    }
                    else if (Label_Hint.Tag.Equals("InstallFailed"))
                    {
                        Label_Hint.Text = TryFindResource("T_String_InstallFailed") as string;
                    }
                    if (Button_Obnenex.Tag.Equals("Install"))
                    {
                        Button_Obnenex.Content = TryFindResource("T_String_Install") as string;
                    }
                    else if (Button_Obnenex.Tag.Equals("ObnenexForHeadset"))
                    {
                        Button_Obnenex.Content = TryFindResource("T_String_ObnenexForHeadset") as string;
                    }
                    else if (Button_Obnenex.Tag.Equals("DownloadHere"))
                    {
                        Button_Obnenex.Content = TryFindResource("T_String_DownloadHere") as string;
                    }
                    
                });
            }
            catch { }
        }

        /// <summary>
        /// Shows the two setting texts and their buttons. The null checks let this run even when
        /// those named elements are not assigned yet.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Checked(object sender, RoutedEventArgs e)
        {
            if (Textblock_OSDOpacitySetting != null)
            {
                Textblock_OSDOpacitySetting.Visibility = Visibility.Visible;
            }
            if (Button_OSDOpacitySetting != null)
            {
                Button_OSDOpacitySetting.Visibility = Visibility.Visible;
            }
            if (Textblock_OSDAlertSetting != null)
            {
                Textblock_OSDAlertSetting.Visibility = Visibility.Visible;
            }
            if (Button_OSDAlertSetting != null)
            {
                Button_OSDAlertSetting.Visibility = Visibility.Visible;
            }
           
        }

        /// <summary>
        /// Also hides the two popups, which Checked does not reopen.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Textblock_OSDOpacitySetting != null)
            {
                Textblock_OSDOpacitySetting.Visibility = Visibility.Hidden;
            }

            if (Button_OSDOpacitySetting != null)
            {
                Button_OSDOpacitySetting.Visibility = Visibility.Hidden;
            }
            if (Textblock_OSDAlertSetting != null)
            {
                Textblock_OSDAlertSetting.Visibility = Visibility.Hidden;
            }
            if (Button_OSDAlertSetting != null)
            {
                Button_OSDAlertSetting.Visibility = Visibility.Hidden;
            }
            if (OSDOpacity_Popup != null)
            {
                OSDOpacity_Popup.Visibility = Visibility.Hidden;
            }
            if (OSD_Alert_Message != null)
            {
                OSD_Alert_Message.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Acts as a whitelist: backspace, the left and right arrows, keypad digits and top-row
        /// digits without Shift pass, and every other key, such as Delete or period, is swallowed.
        /// Text that arrives by other routes is not filtered here; the LostFocus handlers deal with
        /// values that do not parse.
        /// </summary>
        private void Timebox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var cur = sender as TextBox;
            if (e.Key == Key.Back || e.Key == Key.Right || e.Key == Key.Left)
            {
                e.Handled = false;
            }
            else if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                e.Handled = false;
            }
            else if ((e.Key >= Key.D0 && e.Key <= Key.D9) && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
            {
                if (cur.Text.Contains(".") && e.Key == Key.OemPeriod)
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        private void Button_OSDAlertSetting_Click(object sender, RoutedEventArgs e)
        {
            // Tag "1" means the popup is closed and "2" means it is open; any other value hides it
            // and resets the tag to "1". Apply and Default both reset the tag to "1".
            if (Button_OSDAlertSetting.Tag.Equals("1"))
            {
                OSD_Alert_Message.Visibility = Visibility.Visible;
                Button_OSDAlertSetting.Tag = "2";
            }
            else
            {
                OSD_Alert_Message.Visibility = Visibility.Hidden;
                Button_OSDAlertSetting.Tag = "1";
            }
        }

        private void Button_OSDOpacitySetting_Click(object sender, RoutedEventArgs e)
        {
            // Same "1"/"2" toggle as the alert button, for the opacity popup.
            if (Button_OSDOpacitySetting.Tag.Equals("1"))
            {
                OSDOpacity_Popup.Visibility = Visibility.Visible;
                Button_OSDOpacitySetting.Tag = "2";
            }
            else
            {
                OSDOpacity_Popup.Visibility = Visibility.Hidden;
                Button_OSDOpacitySetting.Tag = "1";
            }
        }

        /// <summary>
        /// Round-trips the image through an in-memory BMP. The second Bitmap copies the pixels,
        /// because a GDI+ Bitmap read from a stream needs that stream to stay open, and this
        /// MemoryStream is disposed on return.
        /// </summary>
        private Bitmap BitmapImagetoBitmap(BitmapImage bitmapImage)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                var encoder = new BmpBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmapImage));
                encoder.Save(ms);

                var bitmap = new Bitmap(ms);
                return new Bitmap(bitmap);
            }
        }


        /// <summary>
        /// Last alpha byte mapped from the slider, shared by the preview and SaveLowBatteryOSD. A
        /// slider value between the 20-point steps leaves it at its previous value.
        /// </summary>
        private byte Transparent;
        private void Slider_OSD_Opacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Raising the value to 20 re-enters this handler with the new value, so the nested
            // call performs the mapping for the minimum step.
            if (Slider_OSD_Opacity.Value < 20)
            {
                Slider_OSD_Opacity.Value = 20;
            }

            if (_osd != null)
            {
                // The preview runs only while _ListDevice is empty and Firstload is false. It
                // shows the OSD with the mapped alpha under the name "Headset_OSD".
                if (_ListDevice.Count == 0)
                {
                    _Color = System.Drawing.Color.Red;
                    if (Slider_OSD_Opacity.Value == 20)
                    {
                        Transparent = 51;
                    }
                    else if (Slider_OSD_Opacity.Value == 40)
                    {
                        Transparent = 102;
                    }
                    else if (Slider_OSD_Opacity.Value == 60)
                    {
                        Transparent = 153;
                    }
                    else if (Slider_OSD_Opacity.Value == 80)
                    {
                        Transparent = 204;
                    }
                    else if (Slider_OSD_Opacity.Value == 100)
                    {
                        Transparent = 255;
                    }
                    if (!Firstload)
                    {
                        _osd.Show_New(Transparent, 3000, "Headset_OSD", 0);
                    }
                }
            }
            // Cleared after the first change even when no preview ran, so only the first value
            // change after Firstload is set gets skipped.
            Firstload = false;
        }

        private int ShowTime;
        private double DelayTime;
        private bool OSDOnOff;
        /// <summary>
        /// Reads the current controls and clamps both time boxes to 5–60 ("3" becomes 5, "75"
        /// becomes 60), storing the results in the static Showtime fields, then sends the settings.
        /// Convert.ToInt16 throws on empty or non-numeric text, and nothing in this method catches
        /// it.
        /// </summary>
        private void SaveLowBatteryOSD()
        {
            OSDOnOff = Convert.ToBoolean(CheckBox_LowbatteryOSD.IsChecked);
            var Profilenumber = "1";
            if (Slider_OSD_Opacity.Value == 20)
            {
                Transparent = 51;
            }
            else if (Slider_OSD_Opacity.Value == 40)
            {
                Transparent = 102;
            }
            else if (Slider_OSD_Opacity.Value == 60)
            {
                Transparent = 153;
            }
            else if (Slider_OSD_Opacity.Value == 80)
            {
                Transparent = 204;
            }
            else if (Slider_OSD_Opacity.Value == 100)
            {
                Transparent = 255;
            }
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

            // The enabled payload is "0x075A,True,1,0,<Timebox_20>,<Timebox_30>,<alpha>", for
            // example "0x075A,True,1,0,25,20,153". When disabled, only the first three fields are
            // sent. The text is UTF-8 encoded and placed directly after the CMD_SetLowbatteryTemp
            // bytes.
            if (OSDOnOff)
            {
                byte[] Temp3 = System.Text.Encoding.UTF8.GetBytes("0x075A," + OSDOnOff.ToString() + "," + Profilenumber + ",0" + "," + Timebox_20.Text + "," + Timebox_30.Text + "," + Transparent.ToString());
                byte[] CMDSETLB = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + Temp3.Length];
                // Builds one array from the prefix followed by the text: with an N-byte prefix,
                // index i < N takes prefix[i] and every later index takes Temp3[i − N].
                for (int i = 0; i < CMDSETLB.Length; i++)
                {
                    CMDSETLB[i] = (i < DataCenter.CMD_SetLowbatteryTemp.Length) ? DataCenter.CMD_SetLowbatteryTemp[i] : Temp3[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                } 
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMDSETLB);
            }
            else
            {
                byte[] Temp3 = System.Text.Encoding.UTF8.GetBytes("0x075A," + OSDOnOff.ToString() + "," + Profilenumber);
                byte[] CMDSETLB = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + Temp3.Length];
                for (int i = 0; i < CMDSETLB.Length; i++)
                {
                    CMDSETLB[i] = (i < DataCenter.CMD_SetLowbatteryTemp.Length) ? DataCenter.CMD_SetLowbatteryTemp[i] : Temp3[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMDSETLB);
            }
        }
        /// <summary>
        /// Sends two messages in order for the same profile: first the default settings with the
        /// OSD on (30, 20, alpha 255), then an off message. The last message sent therefore
        /// switches the OSD off. It is called from a background task, so control updates go through
        /// the dispatcher. Firstload is set first so that setting the slider to 100 shows no
        /// preview.
        /// </summary>
        private void ResetLowBatteryOSD(int Profilenumber = 1)
        {
            Firstload = true;
            byte[] Temp3 = System.Text.Encoding.UTF8.GetBytes("0x075A," + "True" + "," + Profilenumber + ",0" + "," + "30" + "," + "20" + "," + "255");
            byte[] CMDSETLB = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + Temp3.Length];
            for (int i = 0; i < CMDSETLB.Length; i++)
            {
                CMDSETLB[i] = (i < DataCenter.CMD_SetLowbatteryTemp.Length) ? DataCenter.CMD_SetLowbatteryTemp[i] : Temp3[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }            
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMDSETLB);

            Temp3 = System.Text.Encoding.UTF8.GetBytes("0x075A," + "False" + "," + Profilenumber);
            CMDSETLB = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + Temp3.Length];
            for (int i = 0; i < CMDSETLB.Length; i++)
            {
                CMDSETLB[i] = (i < DataCenter.CMD_SetLowbatteryTemp.Length) ? DataCenter.CMD_SetLowbatteryTemp[i] : Temp3[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }            
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMDSETLB);
            // Resets the controls to the default values sent above and closes both popups, leaving
            // the OSD checkbox unchecked.
            this.Dispatcher.InvokeAsync(() =>
            {
                Timebox_20.Text = "30";
                Timebox_30.Text = "20";
                Slider_OSD_Opacity.Value = 100;
                CheckBox_LowbatteryOSD.IsChecked = false;
                OSD_Alert_Message.Visibility = Visibility.Hidden;
                Button_OSDAlertSetting.Tag = "1";
                OSDOpacity_Popup.Visibility = Visibility.Hidden;
                Button_OSDOpacitySetting.Tag = "1";
            });
        }

        /// <summary>
        /// Hides the custom caret and normalises the text: empty text restores the last accepted
        /// value, values below 5 or above 60 are clamped, and anything else is accepted. Text
        /// outside the Int16 range, such as "99999", throws OverflowException, and the catch
        /// restores Showtime_30.
        /// </summary>
        private void Timebox_30_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_30.Visibility = Visibility.Hidden;
                if (string.IsNullOrEmpty(Timebox_30.Text))
                {
                    Timebox_30.Text = Showtime_30.ToString();
                }
                else if (Convert.ToInt16(Timebox_30.Text) < 5)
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
            catch
            {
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
        /// Moves the custom caret element to the rectangle at the caret index. Infinite coordinates
        /// are skipped, so the element keeps its previous Canvas position on that axis.
        /// </summary>
        private void MoveCustomCaret_30()
        {
            System.Windows.Point point = Timebox_30.GetRectFromCharacterIndex(Timebox_30.CaretIndex).Location;
            if (!double.IsInfinity(point.X))
                Canvas.SetLeft(Caret_30, point.X);
            if (!double.IsInfinity(point.Y))
                Canvas.SetTop(Caret_30, point.Y);
        }

        /// <summary>
        /// Follows the same rules as Timebox_30_LostFocus, but for Timebox_20 and Showtime_20.
        /// </summary>
        private void Timebox_20_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_20.Visibility = Visibility.Hidden;
                if (string.IsNullOrEmpty(Timebox_20.Text))
                {
                    Timebox_20.Text = Showtime_20.ToString();
                }
                else if (Convert.ToInt16(Timebox_20.Text) < 5)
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
            System.Windows.Point point = Timebox_20.GetRectFromCharacterIndex(Timebox_20.CaretIndex).Location;
            if (!double.IsInfinity(point.X))
                Canvas.SetLeft(Caret_20, point.X);
            if (!double.IsInfinity(point.Y))
                Canvas.SetTop(Caret_20, point.Y);
        }

        /// <summary>
        /// SaveLowBatteryOSD runs synchronously on the UI thread, so disabling and re-enabling the
        /// buttons brackets only that one call.
        /// </summary>
        private void UI_Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            UI_Button_Apply.IsEnabled = false;
            UI_Button_Default.IsEnabled = false;
            SaveLowBatteryOSD();
            OSD_Alert_Message.Visibility = Visibility.Hidden;
            Button_OSDAlertSetting.Tag = "1";
            OSDOpacity_Popup.Visibility = Visibility.Hidden;
            Button_OSDOpacitySetting.Tag = "1";
            UI_Button_Apply.IsEnabled = true;
            UI_Button_Default.IsEnabled = true;
        }

        private void UI_Button_Default_Click(object sender, RoutedEventArgs e)
        {
            UI_Button_Apply.IsEnabled = false;
            UI_Button_Default.IsEnabled = false;

            // The reset runs in the background and is not awaited. The buttons are re-enabled
            // before it finishes, and its own dispatcher work updates the control values
            // afterwards.
            Task.Run(() =>
            {
                ResetLowBatteryOSD();
            });

            OSD_Alert_Message.Visibility = Visibility.Hidden;
            Button_OSDAlertSetting.Tag = "1";
            OSDOpacity_Popup.Visibility = Visibility.Hidden;
            Button_OSDOpacitySetting.Tag = "1";
            UI_Button_Apply.IsEnabled = true;
            UI_Button_Default.IsEnabled = true;

        }
    }
}
