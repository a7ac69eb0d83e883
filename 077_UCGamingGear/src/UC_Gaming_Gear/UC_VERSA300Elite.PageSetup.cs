/*
 * Builds the VERSA 300 Elite device page and loads its data from the device and from disk. The
 * constructor maps eight button-setting radio buttons to their paired shapes, selects the first
 * one, creates the OSD window, loads the OSD bitmaps and reads the primary screen size.
 * UserControl_Loaded shows the main window's loading popup, starts Usercontrolload on a background
 * thread and then calls UC_ProfileandMacroModule_Load on the UI thread. Usercontrolload talks to
 * the device, builds the macro and profile display names on a Task, binds them to the modules,
 * waits for Thread_Profile and then hides the popup. Because it runs off the UI thread, every
 * control change inside it goes through Dispatcher.Invoke.
 */
using CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Web.Script.Serialization;
using System.Windows.Media.Effects;

namespace UC_Gaming_Gear
{
    public partial class UC_VERSA300Elite : UserControl
    {
        private bool bPressShift = false;

        /// <summary>
        /// The currently selected radio button and the shape it maps to in Dict_RadioToPath;
        /// InitializeRadioButtonSettings points both this pair and the "_Checked" pair at
        /// RadioButton_ButtonSetting1.
        /// </summary>
        private RadioButton radioButton;
        private System.Windows.Shapes.Path path;
        private RadioButton radioButton_Checked;
        private System.Windows.Shapes.Path path_Checked;
        /// <summary>
        /// Counterparts of path and path_Checked, taken from Dict_RadioToLine.
        /// </summary>
        System.Windows.Shapes.Path Line;
        System.Windows.Shapes.Path Line_Check;

        /// <summary>
        /// Replaced in InitializeDictionaries; until then both dictionaries are empty, and any
        /// indexer lookup on them would throw KeyNotFoundException.
        /// </summary>
        private Dictionary<RadioButton, System.Windows.Shapes.Path> Dict_RadioToPath = new Dictionary<RadioButton, System.Windows.Shapes.Path>();
        private Dictionary<RadioButton, System.Windows.Shapes.Path> Dict_RadioToLine = new Dictionary<RadioButton, System.Windows.Shapes.Path>();

        public bool ReadFeedbackData = false;
        public bool PowerSavingMode = false;
        int Zindex_temp = 0;
        private bool bSelf = false;
        public bool bFeedback = false;
        bool bReset = false;

        private Thread Thread_Macro;
        public bool IsEdit;
        private bool GetTextBoxFocus = false;

        private byte Profile_temp = 0xFF;

        RawInputDeviceStruct _RDS;
        int DPI_min = 1;
        int DPI_Max = 260;
        int DPI_Max_50 = 520;

        /// <summary>
        /// Created once in the constructor by InitializeOSD.
        /// </summary>
        FloatingOSDWindow _osd;
        string devicename = string.Empty;
        /// <summary>
        /// Filled by InitializeImages; any bitmap after one that fails to load stays null.
        /// </summary>
        public System.Drawing.Bitmap image;
        public System.Drawing.Bitmap image_M_10;
        public System.Drawing.Bitmap image_M_20;
        public System.Drawing.Bitmap image_M_30;
        public System.Drawing.Bitmap image_M_OSD;

        public double WorkAreaWidth;
        public double WorkAreaHeight;

        private int battery = 100;
        private string StringBattery = "";
        /// <summary>
        /// Cleared only when Usercontrolload reaches its end without an exception.
        /// </summary>
        private bool firstload = true;

        /// <summary>
        /// The order matters: InitializeRadioButtonSettings indexes the dictionaries, so
        /// InitializeDictionaries has to run first.
        /// </summary>
        public UC_VERSA300Elite()
        {
            InitializeComponent();
            InitializeDictionaries();
            InitializeRadioButtonSettings();
            InitializeOSD();
            InitializeImages();
            InitializeWorkArea();
        }

        private void InitializeDictionaries()
        {
            // Eight entries keyed by RadioButton_ButtonSetting1 to 8; they are listed with 5
            // before 4, which makes no difference to lookups by key.
            Dict_RadioToPath = new Dictionary<RadioButton, System.Windows.Shapes.Path>()
            {
                { RadioButton_ButtonSetting1, _1 },
                { RadioButton_ButtonSetting2, _2},
                { RadioButton_ButtonSetting3, _3},
                { RadioButton_ButtonSetting5, _5},
                { RadioButton_ButtonSetting4, _4},
                { RadioButton_ButtonSetting6, _6},
                { RadioButton_ButtonSetting7, _7},
                { RadioButton_ButtonSetting8, _8},
            };
            // Same eight keys as Dict_RadioToPath, so a button found in one map is always found in
            // the other.
            Dict_RadioToLine = new Dictionary<RadioButton, System.Windows.Shapes.Path>()
            {
                { RadioButton_ButtonSetting1, Line_1 },
                { RadioButton_ButtonSetting2, Line_2},
                { RadioButton_ButtonSetting3, Line_3},
                { RadioButton_ButtonSetting5, Line_5},
                { RadioButton_ButtonSetting4, Line_4},
                { RadioButton_ButtonSetting6, Line_6},
                { RadioButton_ButtonSetting7, Line_7},
                { RadioButton_ButtonSetting8, Line_8},
            };
        }

        private void InitializeRadioButtonSettings()
        {
            // The "current" and "checked" fields start out equal, both on button 1.
            radioButton = radioButton_Checked = RadioButton_ButtonSetting1;
            path = path_Checked = Dict_RadioToPath[radioButton];
            Line = Line_Check = Dict_RadioToLine[radioButton];
        }

        private void InitializeOSD()
        {
            _osd = new FloatingOSDWindow();
        }

        private void InitializeImages()
        {
            // All five bitmaps share one try block, so a missing file stops the remaining loads,
            // and the error message is written to the main window's error log.
            try
            {
                // Paths are resolved against the application's base directory, not the current
                // working directory.
                image = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_OSD.png"));
                image_M_10 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/Mouse/VERSA300Elite/mouse_10.png"));
                image_M_20 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/Mouse/VERSA300Elite/mouse_10.png"));
                image_M_30 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/Mouse/VERSA300Elite/mouse_10.png"));
                image_M_OSD = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_OSD.png"));
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(ex.Message);
            }
        }

        private void InitializeWorkArea()
        {
            // The full Bounds of the primary screen are used, and these include the taskbar area.
            WorkAreaWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            WorkAreaHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This popup is hidden only at the end of a successful Usercontrolload.
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

            // Keeps a single load thread: a previous thread that is still alive is aborted before
            // a fresh one is started.
            if (Thread_VERSA300Elite_load == null)
            {
                Thread_VERSA300Elite_load = new Thread(new ThreadStart(Usercontrolload));
                Thread_VERSA300Elite_load.Start();
            }
            else
            {
                if (Thread_VERSA300Elite_load.IsAlive == true)
                {
                    Thread_VERSA300Elite_load.Abort();
                }
                Thread_VERSA300Elite_load = new Thread(new ThreadStart(Usercontrolload));
                Thread_VERSA300Elite_load.Start();
            }


            // This runs on the UI thread right after the load thread starts, so it can overlap
            // with Usercontrolload.
            UC_ProfileandMacroModule_Load();
        }

        /// <summary>
        /// 載入軟體
        /// </summary>
        private void Usercontrolload()
        {
            // Any exception not caught below ends the load and is logged; the loading popup then
            // stays visible and firstload stays true.
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.MouseType.ToString() + "Page initialization");

                // A running reset thread is aborted and the reference cleared before the device is
                // read again.
                if(Thread_Reset != null)
                {
                    if(Thread_Reset.IsAlive)
                    {
                        Thread_Reset.Abort();
                    }
                    Thread_Reset = null;
                }

                // The sleep-mode canvas is shown first and then hidden again for the wired mouse
                // type in the switch below.
                Dispatcher.Invoke(() =>
                {
                    Canvas_LEDSleepMode.Visibility = Visibility.Visible;
                });
                //First check transmittoin mode is dongle or Mouse.
                switch (DataCenter._MainWindow.MouseType)
                {

                    // Both recognised types send the DPI-sync LED command, each with its own
                    // string, and subscribe DataIn_Battery; any other MouseType skips both steps
                    // and leaves the canvas visible.
                    case MainWindow.EnumMouseType.VERSA300Elite_Mouse:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "87CF");
                        Dispatcher.Invoke(() =>
                        {
                            Canvas_LEDSleepMode.Visibility = Visibility.Hidden;
                        });

                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Handler_Battery += DataIn_Battery;
                        break;

                    case MainWindow.EnumMouseType.VERSA300Elite_Dongle:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "9E22");
                        Dispatcher.Invoke(() =>
                        {
                            Canvas_LEDSleepMode.Visibility = Visibility.Visible;
                        });
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Handler_Battery += DataIn_Battery;
                        break;
                }

                try
                {
                    Dispatcher.Invoke(() =>
                    {
                        // CacheOption OnLoad makes the image be read completely during EndInit, so
                        // the image file is not kept open.
                        BitmapImage Image = new BitmapImage();
                        Image.BeginInit();
                        Image.CacheOption = BitmapCacheOption.OnLoad;
                        Image.UriSource = new Uri(DataCenter.APIImagePath + @"Mouse\VERSA300ELITE\VERSA300ELITE.png", UriKind.Relative);
                        Image.EndInit();
                        VERSA300ELITE_png.Stretch = System.Windows.Media.Stretch.Fill;
                        VERSA300ELITE_png.Source = Image;
                    });
                }
                catch (Exception EXE)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("Load VERSA 300 ELITE Image", EXE);
                }

                // Init is called only when the device has no reading thread yet, so a reload of
                // the page reuses a reader that already exists.
                if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Thread_ReadInput == null)
                {
                    // Init Device
                    DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.MouseType.ToString() + "Device Init");
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Init();

                }

                // Read Profile
                DataCenter._MainWindow.ProgramLogMessagePrint("Read Profile");
                // Remote control is enabled before the profile is requested, and GetProfile sets
                // the Profile value used later at ProfileModule.SetSelectedIndex.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.EnableRemoteControl();
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GetProfile();

                //Read FW
                DataCenter._MainWindow.ProgramLogMessagePrint("Read FW version and battery value");
                switch (DataCenter._MainWindow.MouseType)
                {
                    case MainWindow.EnumMouseType.VERSA300Elite_Mouse:
                        // The argument is false for the wired mouse and true for the dongle; other
                        // types do not read the battery.
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GetBattery(false);
                        break;

                    case MainWindow.EnumMouseType.VERSA300Elite_Dongle:
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GetBattery(true);
                        break;
                }

                // 更新 Label_Version.Text
                Dispatcher.Invoke(() =>
                {
                    // TryFindResource returns null when the key is missing, and string
                    // concatenation treats null as empty, so the version alone is shown.
                    Label_Version.Text = (TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Version;
                });

                DataCenter._MainWindow.ProgramLogMessagePrint("Finish，current FW version : " + DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Version);

                DataCenter._MainWindow.ProgramLogMessagePrint("set Marco and Profile name list");
                Dispatcher.Invoke(() =>
                {
                    // The lists are unbound before the Task below rewrites the DeviceNameData_Show
                    // arrays, and they are rebound after it finishes.
                    MacroModule.SetItemsSource(null);
                    ProfileModule.SetItemsSource(null);
                });

                // The name folder is GearPath + current Windows user SID + "_" + devicename, so
                // each Windows user keeps separate names.
                Task NameTask = Task.Run(() =>
                {
                    string SID = System.Security.Principal.WindowsIdentity.GetCurrent().User.Value;

                    // Moves the older "_Mouse" and "_Dongle" folders into one folder. The mouse
                    // JSON wins; the dongle JSON is copied only when the mouse file is missing,
                    // and both old folders are then deleted. Example: both folders exist and both
                    // hold their JSON, so only the mouse JSON is copied and both folders are
                    // removed.
                    if (Directory.Exists(DataCenter._MainWindow.GearPath + SID + "_" + devicename + "_Mouse") ||
                        Directory.Exists(DataCenter._MainWindow.GearPath + SID + "_" + devicename + "_Dongle"))
                    {
                        string newFolder = DataCenter._MainWindow.GearPath + SID + "_" + devicename;
                        string newFilePath = newFolder + "\\" + devicename + ".json";
                        string oldMouseFolder = newFolder + "_Mouse";
                        string oldDongleFolder = newFolder + "_Dongle";

                        if (!Directory.Exists(newFolder))
                        {
                            Directory.CreateDirectory(newFolder);
                        }

                        string oldMouseFile = oldMouseFolder + "\\" + devicename + "_Mouse.json";
                        if (File.Exists(oldMouseFile))
                        {
                            // With overwrite set to true, an existing devicename.json in the new
                            // folder is replaced.
                            File.Copy(oldMouseFile, newFilePath, true);
                            DataCenter._MainWindow.ProgramLogMessagePrint("Exist Mouse.josn, Copy Mouse.json to new dir");
                        }
                        else if (Directory.Exists(oldDongleFolder))
                        {
                            string oldDongleFile = oldDongleFolder + "\\" + devicename + "_Dongle.json";
                            if (File.Exists(oldDongleFile))
                            {
                                File.Copy(oldDongleFile, newFilePath, true);
                            }
                            DataCenter._MainWindow.ProgramLogMessagePrint("Doesn't exist Mouse.josn, Copy Dongle.json to new dir");
                        }

                        // 最後刪除舊資料夾
                        if (Directory.Exists(oldMouseFolder))
                        {
                            // The delete is recursive, so everything left in the old folder goes
                            // with it.
                            Directory.Delete(oldMouseFolder, true);
                            DataCenter._MainWindow.ProgramLogMessagePrint("Delete Mouse.json old dir");
                        }
                        if (Directory.Exists(oldDongleFolder))
                        {
                            Directory.Delete(oldDongleFolder, true);
                            DataCenter._MainWindow.ProgramLogMessagePrint("Delete Dongle.json old dir");
                        }
                    }

                    // When no per-user folder exists, names come from the plain-text files under
                    // GearPath\<MouseType>\, one name per line, and the result is saved; otherwise
                    // the saved names are loaded.
                    if (!Directory.Exists(DataCenter._MainWindow.GearPath + SID + "_" + devicename))
                    {
                        if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                        {
                            using (StreamReader Stream = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                            {
                                // Reads exactly 30 lines, one for each macro slot.
                                for (int i = 1; i <= 30; i++)
                                {
                                    string Filename_macro = Stream.ReadLine();
                                    // A non-empty line sets both the stored name and the shown
                                    // name. A blank line sets only the shown name, to the
                                    // localized macro label plus the 1-based number, e.g. i = 3
                                    // gives "<T_String_Macro_> 3".
                                    if (Filename_macro != "")
                                    {
                                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData.MacroName[i - 1] = Filename_macro;
                                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.MacroName[i - 1] = Filename_macro;
                                    }
                                    else
                                    {
                                        string MacroText = (TryFindResource("T_String_Macro_") as string) + " " + i.ToString();
                                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.MacroName[i - 1] = MacroText;
                                    }
                                }
                                Stream.Close();
                            }
                        }
                        else
                        {
                            // With no macro file, all 30 shown names get the default label and the
                            // stored names stay as they were.
                            for (int i = 1; i <= 30; i++)
                            {
                                string MacroText = (TryFindResource("T_String_Macro_") as string) + " " + i.ToString();
                                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.MacroName[i - 1] = MacroText;
                            }
                        }

                        if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                        {
                            using (StreamReader Stream = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                            {
                                // i runs from 1 to 3, covering three profile slots, with the same
                                // blank-line rule as the macros.
                                for (int i = 1; i < 4; i++)
                                {
                                    string Filename_Profile = Stream.ReadLine();
                                    if (Filename_Profile != "")
                                    {
                                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData.ProfileName[i - 1] = Filename_Profile;
                                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.ProfileName[i - 1] = Filename_Profile;
                                    }
                                    else
                                    {
                                        string ProfileText = (TryFindResource("T_String_Profile_") as string) + " " + i.ToString();
                                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.ProfileName[i - 1] = ProfileText;
                                    }
                                }
                                Stream.Close();
                            }
                        }
                        else
                        {
                            for (int i = 1; i < 4; i++)
                            {
                                string ProfileText = (TryFindResource("T_String_Profile_") as string) + " " + i.ToString();
                                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.ProfileName[i - 1] = ProfileText;
                            }
                        }

                        // Only DeviceNameData is saved, so the default labels placed in
                        // DeviceNameData_Show are not written to disk.
                        NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData);
                    }
                    else
                    {
                        // Empty saved names fall back to the default label with indx + 1, e.g.
                        // indx 0 becomes "<T_String_Macro_> 1", and custom names are copied as
                        // they are.
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData = NameDataManagement.GetNameData(devicename);
                        for (int indx = 0; indx < 30; indx++)
                        {
                            if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData.MacroName[indx] != "")
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.MacroName[indx] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData.MacroName[indx];
                            }
                            else
                            {
                                string MacroText = (TryFindResource("T_String_Macro_") as string) + " " + (indx + 1).ToString();
                                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.MacroName[indx] = MacroText;
                            }
                        }
                        for (int indx = 0; indx < 3; indx++)
                        {
                            if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData.ProfileName[indx] != "")
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.ProfileName[indx] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData.ProfileName[indx];
                            }
                            else
                            {
                                string ProfileText = (TryFindResource("T_String_Profile_") as string) + " " + (indx + 1).ToString();
                                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.ProfileName[indx] = ProfileText;
                            }
                        }
                    }
                });
                //Waiting Macro Name Collecting.
                try
                {
                    // Wait wraps a failure from the Task in an AggregateException; its base
                    // message is logged, and loading continues with the names set so far.
                    NameTask.Wait();
                }
                catch (AggregateException ae)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint(" [VERSA300Elite Usercontrolload ERROR] | " + ae.GetBaseException().Message);
                }

                Dispatcher.Invoke(() =>
                {
                    ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.ProfileName);
                });

                Dispatcher.Invoke(() =>
                {
                    MacroModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.MacroName);
                    MacroModule.SetSelectedIndex(0);
                    // The profile list selection comes from the device's Profile value read by
                    // GetProfile, and the macro list always starts at its first entry.
                    ProfileModule.SetSelectedIndex(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile);

                    Macro_Apply.Visibility = Visibility.Collapsed;
                    Button_Apply.Visibility = Visibility.Visible;
                });


                Dispatcher.Invoke(() =>
                {
                    // Resets the page to the Buttons tab and button 1, hides the OSD alert and
                    // puts the first-button combo boxes back to their first item.
                    RadioButton_Buttons.IsChecked = true;
                    RadioButton_ButtonSetting1.IsChecked = true;
                    OSD_Alert_Message.Visibility = Visibility.Collapsed;

                    ComboBox_1_Multimedia.SelectedIndex = 0;
                    ComboBox_1_DPIButton.SelectedIndex = 0;
                    ComboBox_1_MouseButton.SelectedIndex = 0;
                });

                // Polls every 10 ms until Thread_Profile is null or has finished; this blocks only
                // the load thread, not the UI.
                while (Thread_Profile != null && Thread_Profile.IsAlive) { Thread.Sleep(10); }

                Dispatcher.Invoke(() =>
                {

                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                });


                // Reached only after the popup has been hidden, so firstload false means a load
                // has completed.
                firstload = false;
                DataCenter._MainWindow.ProgramLogMessagePrint("Page init Finish");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(" [VERSA300Elite Usercontrolload ERROR] | " + ex.Message);
            }
        }

        private bool Profilechange = false;
    }
}
