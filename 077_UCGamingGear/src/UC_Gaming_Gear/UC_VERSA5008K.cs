/*
 * Drives a WPF settings page for one mouse model, backed by a shared device object reached through
 * DataCenter._MainWindow. The constructor pairs button-setting radio buttons with highlight shapes
 * on the mouse picture, creates an on-screen display window, loads bitmaps, records the primary
 * screen size and installs a low-level keyboard hook. The Loaded handler runs Usercontrolload on a
 * worker thread, which fills option lists, initializes the device, reads profile, firmware version
 * and battery, loads macro and profile names, and fills the macro list for the active profile.
 * Every UI change from that thread goes through Dispatcher.Invoke. Unloaded ends any macro
 * recording and starts UsercontrolUnload on its own thread.
 */
using CommonAPI;
using HidSharp;
using Microsoft.Win32;
using Newtonsoft.Json;
using RawInput_dll;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using UC_Gaming_Gear;
using Path = System.Windows.Shapes.Path;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// VERSA500W8K.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSA5008K : UserControl
    {
        /// <summary>
        /// Maps each button-setting radio button to the Path drawn over the mouse picture. The
        /// constructor replaces this initializer with the filled table, in which settings 7 and 8
        /// reuse the same shape as setting 3.
        /// </summary>
        private Dictionary<RadioButton, Path> Dict_RadioToPath = new Dictionary<RadioButton, Path>();
        /// <summary>
        /// Maps each radio button to its leader line. Unlike the shape table, all eight entries
        /// point to distinct lines.
        /// </summary>
        private Dictionary<RadioButton, Path> Dict_RadioToLine = new Dictionary<RadioButton, Path>();

        private bool bPressShift = false;
        #region [Property]
        /// <summary>
        /// Current and checked radio button, shape and line. InitializeRadioButtonSettings points
        /// all six at button setting 1, so they are non-null once construction finishes.
        /// </summary>
        RadioButton radioButton;
        Path path;
        RadioButton radioButton_Checked;
        Path path_Checked;
        Path Line;
        Path Line_Check;

        public bool ReadFeedbackData = false;
        public bool PowerSavingMode;
        private int Zindex_temp = 0;
        private bool bSelf = false;
        private List<ComboData> ListData = new List<ComboData>();
        public System.Drawing.Bitmap image;
        public System.Drawing.Bitmap image_M_10, image_M_20, image_M_30, image_M_OSD;
        public double WorkAreaWidth;
        public double WorkAreaHeight;

        public List<ComboData> List_MacroName = new List<ComboData>();
        #endregion [Property]
        #region [Thread]
        private bool bReset = false;
        public bool bFeedback = false;
        private bool bSyncingDPIFromFW = false;
        /// <summary>
        /// 標記是否來自 DPI RadioButton 點擊（用於區分 30Hz 輪詢更新）
        /// </summary>
        private bool bClickingDPIRadioButton = false;
        private bool bProcessingF19Reset = false;  // 防重入：F19 reset 處理中
        private Thread Thread_Macro;
        private byte Profile_temp = 0xFF; // 0xFF 表示未初始化
        private bool IsEdit = false;

        private RawInputDeviceStruct _RDS;
        // OSD Window for all device types
        private FloatingOSDWindow _osd;
        #endregion [Thread]
        private List<Thread> _ListThread = new List<Thread>();

        private bool Profilechange = false;// 偵測滑鼠是否有 OnDeviceArrived 或是 OnDeviceRemoved 時間，如果有的話，要重新詢問FW該頁的設定值,避免不同滑鼠Profile 設定被一致化
        private Thread Thread_ListTimer;
        private System.Windows.Forms.Timer _viewClock_LOOP;
        private int IntLoop = 0;

        private bool OSDOnOff = false;
        byte Transparent = 0x00;
        private int ShowTime = 30;
        double DelayTime = 0.0;

        private int DPI_min = 1;
        private int DPI_Max = 260;
        private int DPI_Max_50 = 520;
        public Thread Thread_VERSA5008K_Load;
        public Thread Thread_VERSA5008K_Unload;

        // F18/F19 鍵盤偵測用
        private int m_RefreshKbdHookHandle;
        /// <summary>
        /// Kept in a field so the delegate passed to native SetWindowsHookEx stays reachable for as
        /// long as the hook is installed. Usercontrolload also checks it for null to decide whether
        /// the hook still has to be installed.
        /// </summary>
        private HookHandle.HookProc m_RefreshKbdHookProc;

        private int battery = 100;
        private int Batterycheck = 0;
        #region [static]
        private string StringBattery = "";
        private bool firstload = true;
        #endregion [static]
        public Thread Thread_GM51 = null;
        public bool Re_Illumination = false;
        public bool Illumination_Status = false;

        private Thread Thread_Reset;
        private bool IsReset = false;
        #region Thread
        private Thread Thread_Marco;
        private Thread Thread_Button;
        private Thread Thread_Profile;
        private bool GetTextBoxFocus = false;
        private Rect Rect_Caret;
        private Point Point_Caret;
        private Thread Thread_Sensor;
        private Thread Thread_Power;
        #endregion

        /// <summary>
        /// The order matters. InitializeComponent must create the named XAML elements before
        /// InitializeDictionaries reads them, and InitializeRadioButtonSettings looks up keys in
        /// those dictionaries.
        /// </summary>
        public UC_VERSA5008K()
        {
            InitializeComponent();
            InitializeDictionaries();
            InitializeRadioButtonSettings();
            InitializeOSD();
            InitializeImages();
            InitializeWorkArea();

            // 設置 F18/F19 鍵盤鉤子
            try
            {
                // A WH_KEYBOARD_LL hook is global, so it takes the main module's handle and thread
                // id 0. Any exception is only logged, so the control is still built even if the
                // hook fails.
                using (Process currentProcess = Process.GetCurrentProcess())
                {
                    using (ProcessModule currentModule = currentProcess.MainModule)
                    {
                        // The delegate is stored before the hook call. A later null check in
                        // Usercontrolload therefore sees it as set even if SetWindowsHookEx itself
                        // did not succeed.
                        m_RefreshKbdHookProc = new HookHandle.HookProc(RefreshUIKeyboardHookProc_500);
                        m_RefreshKbdHookHandle = HookHandle.SetWindowsHookEx(
                            HookHandle.WH_KEYBOARD_LL,
                            m_RefreshKbdHookProc,
                            HookHandle.GetModuleHandle(currentModule.ModuleName), 0);
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("设置 F18/F19 键盘钩子失败: " + ex.Message);
            }
        }

        private void InitializeDictionaries()
        {
            // Setting 1 maps to _1 through setting 6 to _6, while settings 7 and 8 map to _3.
            // Selecting any of those three highlights the same shape but a different line.
            Dict_RadioToPath = new Dictionary<RadioButton, Path>()
        {
            { RadioButton_ButtonSetting1, _1 },
            { RadioButton_ButtonSetting2, _2 },
            { RadioButton_ButtonSetting3, _3 },
            { RadioButton_ButtonSetting4, _4 },
            { RadioButton_ButtonSetting5, _5 },
            { RadioButton_ButtonSetting6, _6 },
            { RadioButton_ButtonSetting7, _3 },
            { RadioButton_ButtonSetting8, _3 },
        };

            Dict_RadioToLine = new Dictionary<RadioButton, Path>()
        {
            { RadioButton_ButtonSetting1, Line_1 },
            { RadioButton_ButtonSetting2, Line_2 },
            { RadioButton_ButtonSetting3, Line_3 },
            { RadioButton_ButtonSetting4, Line_4 },
            { RadioButton_ButtonSetting5, Line_5 },
            { RadioButton_ButtonSetting6, Line_6 },
            { RadioButton_ButtonSetting7, Line_7 },
            { RadioButton_ButtonSetting8, Line_8 },
        };
        }

        private void InitializeRadioButtonSettings()
        {
            // The page starts with button setting 1 as both the current and the checked selection,
            // and its shape and line are taken from the tables.
            radioButton = RadioButton_ButtonSetting1;
            radioButton_Checked = RadioButton_ButtonSetting1;
            path = Dict_RadioToPath[radioButton];
            path_Checked = Dict_RadioToPath[radioButton];
            Line = Dict_RadioToLine[radioButton];
            Line_Check = Dict_RadioToLine[radioButton];
        }

        private void InitializeOSD()
        {
            _osd = new FloatingOSDWindow();
        }

        private void InitializeImages()
        {
            try
            {
                // Paths are resolved against the application base directory. If one file is
                // missing, the exception skips every later assignment, leaving those bitmaps null,
                // and the message is only logged.
                image = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Device/GM41W/mouse_OSD.png"));
                image_M_10 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Device/OSD/Mouse/VERSA300Elite/mouse_10.png"));
                image_M_20 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Device/OSD/Mouse/VERSA300Elite/mouse_10.png"));
                image_M_30 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Device/OSD/Mouse/VERSA300Elite/mouse_10.png"));
                image_M_OSD = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Device/GM41W/mouse_OSD.png"));
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(ex.Message);
            }
        }

        private void InitializeWorkArea()
        {
            // Bounds is the full primary screen size, including areas such as the taskbar, not
            // Screen.WorkingArea.
            WorkAreaWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            WorkAreaHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
        }

        /// <summary>
        /// Shows the loading popup on the UI thread, then does the slow device work on a new
        /// thread. If a previous load thread is still alive, it is aborted first so only one
        /// Usercontrolload runs at a time.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            if (Thread_VERSA5008K_Load == null)
            {
                Thread_VERSA5008K_Load = new Thread(new ThreadStart(Usercontrolload));
                Thread_VERSA5008K_Load.Start();
            }
            else
            {
                if (Thread_VERSA5008K_Load.IsAlive)
                {
                    Thread_VERSA5008K_Load.Abort();
                }
                Thread_VERSA5008K_Load = new Thread(new ThreadStart(Usercontrolload));
                Thread_VERSA5008K_Load.Start();
            }
        }

        #region [Usercontrol Load]
        /// <summary>
        /// Runs on a worker thread. It fills option lists, initializes the device, subscribes to
        /// battery updates, loads the picture, reads profile, firmware and battery, loads names,
        /// fills the profile and macro lists and finally hides the loading popup. Any exception is
        /// logged by the outer catch.
        /// </summary>
        private void Usercontrolload()
        {
            #region F18/F19
            try
            {
                // Installs the hook only when the delegate is still null. That happens when the
                // constructor threw before assigning it.
                if (m_RefreshKbdHookProc == null)
                {
                    try
                    {
                        using (Process currentProcess = Process.GetCurrentProcess())
                        {
                            using (ProcessModule currentModule = currentProcess.MainModule)
                            {
                                m_RefreshKbdHookProc = new HookHandle.HookProc(RefreshUIKeyboardHookProc_500);
                                m_RefreshKbdHookHandle = HookHandle.SetWindowsHookEx(
                                    HookHandle.WH_KEYBOARD_LL,
                                    m_RefreshKbdHookProc,
                                    HookHandle.GetModuleHandle(currentModule.ModuleName), 0);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint("设置 F18/F19 键盘钩子失败: " + ex.Message);
                    }
                }

                // Lists are filled only while empty, so loading the page again does not duplicate
                // items. Debounce gets 31 entries, 0 to 30, each followed by the localized "ms"
                // text. If that resource is missing, the null-conditional yields null and the item
                // reads like "5 ".
                if (ComboBox_DebouncingTime != null && ComboBox_DebouncingTime.Items.Count == 0)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        for (int i = 0; i < 31; i++)
                        {
                            ComboBox_DebouncingTime.Items.Add(i.ToString() + " " + this.TryFindResource("T_String_ms")?.ToString());
                        }
                    });
                }

                // LED-off time offers 1 to 10, and deep-sleep time below offers 1 to 30. Both
                // start at 1, unlike the debounce list, which starts at 0.
                if (ComboBox_LEDOffTime != null && ComboBox_LEDOffTime.Items.Count == 0)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        for (int i = 1; i <= 10; i++)
                        {
                            ComboBox_LEDOffTime.Items.Add(i.ToString());
                        }
                    });
                }
                if (ComboBox_DeepSleepTime != null && ComboBox_DeepSleepTime.Items.Count == 0)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        for (int i = 1; i <= 30; i++)
                        {
                            ComboBox_DeepSleepTime.Items.Add(i.ToString());
                        }
                    });
                }

                #endregion

                // The device is initialized before any profile, version or battery query below
                // uses it.
                DataCenter._MainWindow.Device_Mouse_VERSA5008K.Init();
                DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.MouseType.ToString() + "Page initialization");
                // A reset thread left over from earlier is aborted and cleared before the new load
                // continues.
                if (Thread_Reset != null)
                {
                    if (Thread_Reset.IsAlive)
                    {
                        Thread_Reset.Abort();
                    }
                    Thread_Reset = null;
                }
                this.Dispatcher.Invoke(() =>
                {
                    Canvas_LEDSleepMode.Visibility = Visibility.Visible;
                });

                // DataIn_Battery is subscribed each time the page loads.
                DataCenter._MainWindow.Device_Mouse_VERSA5008K.Handler_Battery += DataIn_Battery;

                try
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        System.Windows.Media.Imaging.BitmapImage image = new System.Windows.Media.Imaging.BitmapImage();
                        image.BeginInit();
                        // OnLoad reads the whole file during EndInit, so the picture is decoded
                        // immediately and the file is not kept open afterwards.
                        image.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                        image.UriSource = new Uri(DataCenter.APIImagePath + "Mouse\\VERSA500\\VERSA500.png", UriKind.Relative);
                        image.EndInit();
                        VERSA5008K_png.Stretch = System.Windows.Media.Stretch.Fill;
                        VERSA5008K_png.Source = image;
                    });
                }
                catch (Exception e)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("Load VERSA 500 WIRELESS 8K Image", e);
                }

                DataCenter._MainWindow.ProgramLogMessagePrint("Read Profile");
                // The profile must be read before the macro section, because Profile picks which
                // slice of macro names is listed and which profile entry is selected.
                DataCenter._MainWindow.Device_Mouse_VERSA5008K.GetProfile();

                DataCenter._MainWindow.ProgramLogMessagePrint("Read FW version and battery value");
                this.Dispatcher.Invoke(() =>
                {
                    // A wired mouse passes false and shows MouseVersion, while the dongle passes
                    // true and shows DongleVersion. Any other mouse type leaves the version label
                    // unchanged, but the battery text below is set in every case.
                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case MainWindow.EnumMouseType.VERSA5008K_Mouse:
                            DataCenter._MainWindow.Device_Mouse_VERSA5008K.GetBatteryandFWVersion(false);
                            Label_Version.Text = (this.TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseVersion;
                            DataCenter._MainWindow.ProgramLogMessagePrint("Finish! Mouse Version : " + DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseVersion);
                            break;
                        case MainWindow.EnumMouseType.VERSA5008K_Dongle:
                            DataCenter._MainWindow.Device_Mouse_VERSA5008K.GetBatteryandFWVersion(true);
                            Label_Version.Text = (this.TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_VERSA5008K.DongleVersion;
                            DataCenter._MainWindow.ProgramLogMessagePrint("Finish! Mouse Version : " + DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseVersion + " , Dongle FW Version : " + DataCenter._MainWindow.Device_Mouse_VERSA5008K.DongleVersion);
                            break;
                        default:
                            break;
                    }

                    Textblock_Battery_ButtonPage.Text = DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur.ToString();
                });


                DataCenter._MainWindow.ProgramLogMessagePrint("set Marco and Profile name list");
                DirectoryDetect();
                this.Dispatcher.Invoke(() =>
                {
                    ComboBox_MacroSwitch.Items.Clear();
                    ComboBox_Profile.ItemsSource = null;
                });

                // Set by the background task when names are ready. The loop below polls at most 10
                // times, 10 ms apart (about 100 ms), and then continues whether or not the task
                // has finished.
                bool MacroNameDone = false;
                Task.Run(() =>
                {
                    // The current user's SID forms a folder name of GearPath + SID + "_" + mouse
                    // type. If that folder is absent, names come from the per-type text files;
                    // otherwise NameDataManagement supplies them.
                    string Sid = System.Security.Principal.WindowsIdentity.GetCurrent().User.Value;
                    if (!Directory.Exists(DataCenter._MainWindow.GearPath + Sid + "_" + DataCenter._MainWindow.MouseType.ToString()))
                    {
                        if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                        {
                            using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                            {
                                for (int i = 1; i <= 22; i++)
                                {
                                    string data = sr.ReadLine();
                                    if (data != "")
                                    {
                                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData.MacroName[i - 1] = data;
                                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.MacroName[i - 1] = data;
                                    }
                                    else
                                    {
                                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.MacroName[i - 1] = this.TryFindResource("T_String_Macro_") as string + " " + i;
                                    }
                                }
                                sr.Close();
                            }
                        }
                        else
                        {
                            // With no macro file, only the shown names get defaults numbered 1 to
                            // 22, and the stored names are left as they were.
                            for (int i = 1; i <= 22; i++)
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.MacroName[i - 1] = this.TryFindResource("T_String_Macro_") as string + " " + i;
                            }
                        }
                        // Follows the same rules as the macro file, but with three profile names.
                        if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                        {
                            using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                            {
                                for (int i = 1; i < 4; i++)
                                {
                                    string data = sr.ReadLine();
                                    if (data != "")
                                    {
                                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData.ProfileName[i - 1] = data;
                                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.ProfileName[i - 1] = data;
                                    }
                                    else
                                    {
                                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.ProfileName[i - 1] = this.TryFindResource("T_String_Profile_") as string + " " + i;
                                    }
                                }
                                sr.Close();
                            }
                        }
                        else
                        {
                            for (int i = 1; i < 4; i++)
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.ProfileName[i - 1] = this.TryFindResource("T_String_Profile_") as string + " " + i;
                            }
                        }
                        // Whatever names were read from the text files, or left as they were, are
                        // passed to NameDataManagement for this mouse type.
                        NameDataManagement.SaveNameData(DataCenter._MainWindow.MouseType.ToString(), DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData);
                    }
                    else
                    {
                        // Stored names replace the device's name data. Each blank entry is shown
                        // as the localized default with its 1-based number, so index 0 shows as "…
                        // 1".
                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData = NameDataManagement.GetNameData(DataCenter._MainWindow.MouseType.ToString());
                        for (int i = 0; i < 22; i++)
                        {
                            if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData.MacroName[i] != "")
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.MacroName[i] = DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData.MacroName[i];
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.MacroName[i] = this.TryFindResource("T_String_Macro_") as string + " " + (i + 1);
                            }
                        }
                        for (int i = 0; i < 3; i++)
                        {
                            if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData.ProfileName[i] != "")
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.ProfileName[i] = DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData.ProfileName[i];
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.ProfileName[i] = this.TryFindResource("T_String_Profile_") as string + " " + (i + 1);
                            }
                        }
                    }
                    MacroNameDone = true;
                });
                for (int i = 0; i < 10; i++)
                {
                    System.Threading.Thread.Sleep(10);
                    if (MacroNameDone)
                    {
                        break;
                    }
                }
                // The profile list binds directly to the shown-name array, so it shows whatever
                // the task has written by this point.
                this.Dispatcher.Invoke(() =>
                {
                    ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.ProfileName;
                });


                #region [Macro]
                this.Dispatcher.Invoke(() =>
                {
                    int ValueToStart = 0;
                    int ValueToCount = 0;
                    // The 22 macro names are split into slices of seven. Profile 0 lists indexes 0
                    // to 6, profile 1 lists 7 to 13, and any other value lists 14 to 20. For
                    // example, Profile 1 adds MacroName[7] through MacroName[13]. Index 21 is
                    // never added here.
                    switch (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile)
                    {
                        case 0x00:
                            ValueToStart = 0;
                            ValueToCount = 7;
                            break;
                        case 0x01:
                            ValueToStart = 7;
                            ValueToCount = 7;
                            break;
                        default:
                            ValueToStart = 14;
                            ValueToCount = 7;
                            break;
                    }
                    for (int i = ValueToStart; i < ValueToStart + ValueToCount; i++)
                    {
                        ComboBox_MacroSwitch.Items.Add(DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.MacroName[i]);
                    }
                    ComboBox_MacroSwitch.SelectedIndex = 0;
                    // The profile index is used directly as the list position, so it must fall
                    // within the three profile names (0 to 2) to select an entry.
                    ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile;
                    // The page opens on the buttons tab, with the general Apply button shown and
                    // the macro Apply button hidden.
                    Macro_Apply.Visibility = Visibility.Hidden;
                    Button_Apply.Visibility = Visibility.Visible;
                });
                #endregion [Macro]


                this.Dispatcher.Invoke(() =>
                {
                    RadioButton_Buttons.IsChecked = true;
                    OSD_Alert_Message.Visibility = Visibility.Hidden;
                    ComboBox_1_Multimedia.SelectedIndex = 0;
                    ComboBox_1_MouseButton.SelectedIndex = 0;
                });
                // Polls every 10 ms until any running profile thread has finished, so the loading
                // popup stays up until that thread ends.
                while (Thread_Profile != null && Thread_Profile.IsAlive)
                {
                    System.Threading.Thread.Sleep(10);
                }

                this.Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                });
                // Cleared only after a load has run through to this point without an exception.
                firstload = false;
                DataCenter._MainWindow.ProgramLogMessagePrint("Page init Finish");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(" [VERSA500W8K Usercontrolload ERROR] | " + ex.Message);
            }
        }
        #endregion

        #region [Usercontrol Unload]
        /// <summary>
        /// Mirrors the load handler. A still-running unload thread is aborted and replaced, so only
        /// one UsercontrolUnload runs at a time.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // An active recording is ended so its hooks are removed with the page.
            if (CheckBox_MacroRecord.IsChecked == true)
            {
                HookHandle.Mouse_MacroStop = true;
                CheckBox_MacroRecord.IsChecked = false;
            }

            if (Thread_VERSA5008K_Unload == null)
            {
                Thread_VERSA5008K_Unload = new Thread(new ThreadStart(UsercontrolUnload));
                Thread_VERSA5008K_Unload.Start();
            }
            else
            {
                if (Thread_VERSA5008K_Unload.IsAlive)
                {
                    Thread_VERSA5008K_Unload.Abort();
                }
                // Clearing the field first makes no difference, because it is overwritten on the
                // next line.
                Thread_VERSA5008K_Unload = null;
                Thread_VERSA5008K_Unload = new Thread(new ThreadStart(UsercontrolUnload));
                Thread_VERSA5008K_Unload.Start();
            }

        }
        #endregion
    }
}
