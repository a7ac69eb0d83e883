using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using UC_Dynamic;

namespace UC_Dynamic
{
    public partial class UC_GM41W : UserControl
    {
        /// <summary>
        /// Button codes stored in the low byte (ButtonData row 3) when the function is Change. Each
        /// code is one bit, so UILoadData_ButtonComboBox can turn a code back into a combo index
        /// with a base-2 logarithm, for example X1 0x08 → 3. Disable (0) is special-cased to combo
        /// index 7.
        /// </summary>
        public enum Function_Button : byte
        {
            Disable = 0x00,
            LB = 0x01,
            RB = 0x02,
            MB = 0x04,
            X1 = 0x08,
            X2 = 0x10,
        }
        /// <summary>
        /// Low-byte codes for the Dpi function. Only Dpi_Temp also uses the high byte, which holds
        /// a DPI level from 0 to 4.
        /// </summary>
        public enum Function_Dpi : byte
        {
            Dpi_Inc = 0x01,
            Dpi_Dec = 0x02,
            Dpi_Default = 0x03,
            Dpi_Temp = 0x04,
        }
        /// <summary>
        /// Low-byte codes for the Media function. The editor combo lists them in a different order
        /// (Play/Pause, Stop, Previous, Next, Volume up, Volume down, Mute), and both translation
        /// switches follow that combo order, not the order of the numeric values.
        /// </summary>
        public enum Function_Media : byte
        {
            Track_Next = 0xB5,
            Track_Pre = 0xB6,
            Stop = 0xB7,
            Play_Pause = 0xCD,
            Mute = 0xE2,
            Vol_Inc = 0xE9,
            Vol_Dec = 0xEA,
        }
        /// <summary>
        /// Function codes kept in ButtonData row 1 of each button column. CheckLB compares against
        /// the raw values 6 (Default) and 7 (Change), so those two numbers must stay in step with
        /// this enum.
        /// </summary>
        public enum Function : byte
        {
            Default = 0x06,
            Change = 0x07,
            Wheel = 0x08,
            Keyboard = 0x09,
            Media = 0x0A,
            Macro = 0x0B,
            Dpi = 0x0C,
        }

        /// <summary>
        /// Show times for the low-battery OSD, each clamped to the range 5 to 60 wherever it is
        /// set. Because they are static, every instance of the control shares them. The start
        /// values 30/25/20 for _10/_20/_30 are the same defaults that ResetLowBatteryOSD sends.
        /// </summary>
        public static int Showtime_30 = 20, Showtime_20 = 25, Showtime_10 = 30;
        /// <summary>
        /// Colour passed to the OSD preview. Slider_OSD_Opacity_ValueChanged sets it to red before
        /// every preview.
        /// </summary>
        public static System.Drawing.Color _Color = System.Drawing.Color.Yellow;
        /// <summary>
        /// Single-string wrapper bound to ComboBoxes through DisplayMemberPath "Value". It has no
        /// change notification, so code that renames an item clears ItemsSource, changes Value, and
        /// then rebinds.
        /// </summary>
        public class ComboData
        {
            public string Value { get; set; }
        }
        private System.Windows.Forms.Timer _viewClock_LOOP = null;
        RawInputDeviceStruct _RDS = null;
        private Rect Rect_Caret;
        private Point Point_Caret;
        /// <summary>
        /// Floating OSD window created in the constructor; only the opacity slider's preview uses
        /// it.
        /// </summary>
        private FloatingOSDWindow _osd = null;
        /// <summary>
        /// Bitmap that the preview reads. The slider handler points it at image_M_OSD, which is a
        /// separate Bitmap loaded from the same file.
        /// </summary>
        public System.Drawing.Bitmap image = null;
        public System.Drawing.Bitmap image_M_10 = null;
        public System.Drawing.Bitmap image_M_20 = null;
        public System.Drawing.Bitmap image_M_30 = null;
        public System.Drawing.Bitmap image_M_OSD = null;
        /// <summary>
        /// Despite the name, this is filled from the primary screen's full Bounds, not its working
        /// area.
        /// </summary>
        public double WorkAreaWidth = 0;
        public double WorkAreaHeight = 0;
        /// <summary>
        /// Set when code (a profile switch or a reset) is about to move the opacity slider, so that
        /// the next ValueChanged skips the OSD preview. Every ValueChanged clears it again.
        /// </summary>
        bool Profilechange = false;
        /// <summary>
        /// The OSD preview runs only while this static list is empty.
        /// </summary>
        public static List<string> _ListDevice = new List<string>();
        #region Variable
        private List<Thread> _ListThread = new List<Thread>();

        private Thread Thread_ListTimer = null;
        private int battery = 100;
        private string StringBattery = "";
        private int IntLoop = 0;

        /// <summary>
        /// Captured from the OSD check box by SaveLowBatteryOSD; it decides which of the two
        /// command layouts is sent.
        /// </summary>
        bool OSDOnOff = false;
        /// <summary>
        /// Alpha value from 51 to 255 derived from the opacity percent: 20→51, 40→102, 60→153,
        /// 80→204, 100→255, which is percent × 255 / 100. Any other slider value keeps the previous
        /// alpha.
        /// </summary>
        byte Transparent = 0;
        int ShowTime = 0;

        double DelayTime = 0;

        /// <summary>
        /// Stays true between a Shift key-down and its key-up, so TextBox_PreviewKeyDown can reject
        /// shifted digits, which type symbols.
        /// </summary>
        bool bPressShift = false;
        #endregion
        /// <summary>
        /// Row under the pointer, or the row that code is about to check. MouseEnter, MouseLeave
        /// and RadioButton_ButtonSetting_Checked all style this pair.
        /// </summary>
        RadioButton radioButton = null;
        System.Windows.Shapes.Path path = null;
        /// <summary>
        /// Row that is currently checked. RadioButton_ButtonSetting_Unchecked clears its highlight,
        /// so this pair must always point to a real row.
        /// </summary>
        RadioButton radioButton_Checked = null;
        System.Windows.Shapes.Path path_Checked = null;

        /// <summary>
        /// Index i in both arrays stands for mouse button i (0 to 4), which is also the device's
        /// SelectedButton and the column in ButtonData.
        /// </summary>
        RadioButton[] radios = new RadioButton[5];
        System.Windows.Shapes.Path[] paths = new System.Windows.Shapes.Path[5];

        /// <summary>
        /// Last action-selector index that was seen. When it changes, every sub-panel is hidden
        /// before the panel for the new action is shown.
        /// </summary>
        int ActionSelected_temp = 0;
        /// <summary>
        /// Last profile reported by the device. It starts at 0xFF so the first report always counts
        /// as a change.
        /// </summary>
        byte Profile_temp = 0xFF;

        /// <summary>
        /// DPI in units of 100: the slider normally covers 1 to 190 (100 to 19000 DPI), and 200
        /// (20000) is reachable only through CheckBox_DPI20000.
        /// </summary>
        int DPI_min = 1, DPI_190 = 190, DPI_200 = 200;

        #region Thread
        /// <summary>
        /// Watcher thread started in UserControl_Loaded and aborted in UserControl_Unloaded.
        /// </summary>
        public Thread Thread_GM41W = null;
        #endregion
        /// <summary>
        /// Three profile names, indexed by the 0-based profile number and saved one per line in the
        /// profile names file.
        /// </summary>
        List<ComboData> ListData = new List<ComboData>();
        /// <summary>
        /// Thirty macro names. Index = macro number − 1, because ButtonData row 2 stores macros as
        /// 1 to 30.
        /// </summary>
        public List<ComboData> List_MacroName = new List<ComboData>();
        /// <summary>
        /// Z-index given back to StackPanel_Rename when the macro editor closes.
        /// </summary>
        int Zindex_temp = 0;
        /// <summary>
        /// Builds the fixed combo entries and the row lookup tables, sets up the device, loads the
        /// profile and macro names from disk, and restores the current profile's OSD settings from
        /// the registry. The steps do not depend on the device having answered yet; device data
        /// arrives later, in UserControl_Loaded.
        /// </summary>
        public UC_GM41W()
        {
            InitializeComponent();
            // The order of entries is a contract: index 0 = default DPI, 1 = cycle up, 2 = cycle
            // down, and 3 to 7 = shortcut to level 1 to 5. The button editor maps Dpi_Temp as high
            // = index − 3, and the loader does the reverse with high + 3.
            ComboBox_DPIButton.Items.Add((TryFindResource("T_Strings_Default") as string) + TryFindResource("T_String_DPI"));
            ComboBox_DPIButton.Items.Add(TryFindResource("T_String_CycleDPIlevelPlus") as string);
            ComboBox_DPIButton.Items.Add(TryFindResource("T_String_CycleDPIlevelMinus") as string);
            ComboBox_DPIButton.Items.Add((TryFindResource("T_String_DPIShortSwitch") as string) + "_" + TryFindResource("T_String_DPILevel1"));
            ComboBox_DPIButton.Items.Add((TryFindResource("T_String_DPIShortSwitch") as string) + "_" + TryFindResource("T_String_DPILevel2"));
            ComboBox_DPIButton.Items.Add((TryFindResource("T_String_DPIShortSwitch") as string) + "_" + TryFindResource("T_String_DPILevel3"));
            ComboBox_DPIButton.Items.Add((TryFindResource("T_String_DPIShortSwitch") as string) + "_" + TryFindResource("T_String_DPILevel4"));
            ComboBox_DPIButton.Items.Add((TryFindResource("T_String_DPIShortSwitch") as string) + "_" + TryFindResource("T_String_DPILevel5"));
            // Pairs each radio row with its highlight path so handlers can look up one from the
            // other by index.
            radios[0] = RadioButton_ButtonSetting0;
            paths[0] = _0;
            radios[1] = RadioButton_ButtonSetting1;
            paths[1] = _1;
            radios[2] = RadioButton_ButtonSetting2;
            paths[2] = _2;
            radios[3] = RadioButton_ButtonSetting3;
            paths[3] = _3;
            radios[4] = RadioButton_ButtonSetting4;
            paths[4] = _4;
            // Row 0 starts as both the hovered row and the checked row, so MouseLeave and
            // Unchecked have a target before any pointer movement.
            radioButton = radioButton_Checked = radios[0];
            path = path_Checked = _0;
            // The normal range is 1 to 190; CheckBox_DPI20000 raises the maximum to 200.
            Slider_DPI_All._slider.Minimum = DPI_min;
            Slider_DPI_All._slider.Maximum = DPI_190;
            // Init is also called in UserControl_Loaded whenever the read thread is missing, for
            // example after UserControl_Unloaded aborted it.
            DataCenter._MainWindow.Device_Mouse_GM41W.Init();
            // Makes sure the device folder exists before any name file is written later.
            DirectoryDetect();
            ComboBox_MacroSwitch.ItemsSource = null;
            List_MacroName.Clear();
            // The macro names file holds 30 lines, one per macro slot. A line equal to "" falls
            // back to the localized default name followed by the slot number, for example slot 7 →
            // "<Macro_>7".
            if (File.Exists(DataCenter._MainWindow.GearPath + @"GM41WIRELESS\GM41WIRELESS_Macro"))
            {
                using (StreamReader reader = new StreamReader(DataCenter._MainWindow.GearPath + @"GM41WIRELESS\GM41WIRELESS_Macro"))
                {
                    string value;
                    // Runs i = 1 to 30, so i is already the 1-based macro number used in the
                    // default name.
                    for (int i = 1; i < 31; i++)
                    {
                        value = reader.ReadLine();
                        if (value != "")
                            List_MacroName.Add(new ComboData
                            {
                                Value = value
                            });
                        else
                            List_MacroName.Add(new ComboData
                            {
                                Value = (TryFindResource("T_String_Macro_") as string) + i
                            });
                    }
                    reader.Close();
                }
            }
            else
            {
                for (int i = 1; i < 31; i++)
                    List_MacroName.Add(new ComboData
                    {
                        Value = (TryFindResource("T_String_Macro_") as string) + i
                    });
            }
            // Bound only after the list is complete; index 0 (macro 1) is preselected.
            ComboBox_MacroSwitch.ItemsSource = List_MacroName;
            ComboBox_MacroSwitch.DisplayMemberPath = "Value";
            ComboBox_MacroSwitch.SelectedIndex = 0;
            ComboBox_Profile.ItemsSource = null;
            ListData.Clear();
            // The profile names file holds three lines, one per profile, with the same empty-line
            // fallback as the macro names.
            if (File.Exists(DataCenter._MainWindow.GearPath + @"GM41WIRELESS\GM41WIRELESS_Profile"))
            {
                using (StreamReader reader = new StreamReader(DataCenter._MainWindow.GearPath + @"GM41WIRELESS\GM41WIRELESS_Profile"))
                {
                    string value;
                    for (int i = 1; i < 4; i++)
                    {
                        value = reader.ReadLine();
                        if (value != "")
                            ListData.Add(new ComboData
                            {
                                Value = value
                            });
                        else
                            ListData.Add(new ComboData
                            {
                                Value = (TryFindResource("T_String_Profile_") as string) + i
                            });
                    }
                    reader.Close();
                }
            }
            else
            {
                for (int i = 1; i < 4; i++)
                    ListData.Add(new ComboData
                    {
                        Value = (TryFindResource("T_String_Profile_") as string) + i
                    });
            }
            // Bound without a selection; the device's profile report later sets SelectedIndex
            // through DataIn_Profile.
            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.DisplayMemberPath = "Value";
            // If the key or any value is missing, the ToString call on the absent value throws,
            // and the empty catch leaves the controls that were not yet set as they are.
            try
            {
                // Opens the 64-bit registry view. The per-profile values carry the suffix _1, _2
                // or _3.
                var isDataKeys = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data".Replace(@"\", @"\\"));
                string CurrentProfile = isDataKeys.GetValue("CurrentProfile").ToString();
                // CurrentProfile is stored as the text "1", "2" or "3"; any other text changes
                // nothing.
                switch (CurrentProfile)
                {
                    case "1":
                        string OnOff_1 = isDataKeys.GetValue("OSDOnOff_1").ToString();
                        string Time_10_1 = isDataKeys.GetValue("Time_10_1").ToString();
                        string Time_20_1 = isDataKeys.GetValue("Time_20_1").ToString();
                        string Time_30_1 = isDataKeys.GetValue("Time_30_1").ToString();
                        Timebox_10.Text = Time_10_1;
                        Timebox_20.Text = Time_20_1;
                        Timebox_30.Text = Time_30_1;
                        string Alpha_1 = isDataKeys.GetValue("Alpha_1").ToString();
                        int Alpha_int_1 = Convert.ToInt32(Alpha_1);
                        // Reverses the percent-to-alpha mapping: 51→20, 102→40, 153→60, 204→80,
                        // 255→100. An alpha not in that set leaves the slider where it was.
                        if (Alpha_int_1 == 51)
                            Slider_OSD_Opacity.Value = 20;
                        else if (Alpha_int_1 == 102)
                            Slider_OSD_Opacity.Value = 40;
                        else if (Alpha_int_1 == 153)
                            Slider_OSD_Opacity.Value = 60;
                        else if (Alpha_int_1 == 204)
                            Slider_OSD_Opacity.Value = 80;
                        else if (Alpha_int_1 == 255)
                            Slider_OSD_Opacity.Value = 100;
                        // The flag is stored as the text of a bool, so only the exact text "True"
                        // checks the box.
                        if (OnOff_1 == "True")
                            CheckBox_LowbatteryOSD.IsChecked = true;
                        else
                            CheckBox_LowbatteryOSD.IsChecked = false;
                        break;
                    // Same steps as profile 1, reading the values with suffix _2.
                    case "2":
                        string OnOff_2 = isDataKeys.GetValue("OSDOnOff_2").ToString();
                        string Time_10_2 = isDataKeys.GetValue("Time_10_2").ToString();
                        string Time_20_2 = isDataKeys.GetValue("Time_20_2").ToString();
                        string Time_30_2 = isDataKeys.GetValue("Time_30_2").ToString();
                        Timebox_10.Text = Time_10_2;
                        Timebox_20.Text = Time_20_2;
                        Timebox_30.Text = Time_30_2;
                        string Alpha_2 = isDataKeys.GetValue("Alpha_2").ToString();
                        int Alpha_int_2 = Convert.ToInt32(Alpha_2);
                        if (Alpha_int_2 == 51)
                            Slider_OSD_Opacity.Value = 20;
                        else if (Alpha_int_2 == 102)
                            Slider_OSD_Opacity.Value = 40;
                        else if (Alpha_int_2 == 153)
                            Slider_OSD_Opacity.Value = 60;
                        else if (Alpha_int_2 == 204)
                            Slider_OSD_Opacity.Value = 80;
                        else if (Alpha_int_2 == 255)
                            Slider_OSD_Opacity.Value = 100;
                        if (OnOff_2 == "True")
                            CheckBox_LowbatteryOSD.IsChecked = true;
                        else
                            CheckBox_LowbatteryOSD.IsChecked = false;
                        break;
                    // Same steps as profile 1, reading the values with suffix _3.
                    case "3":
                        string OnOff_3 = isDataKeys.GetValue("OSDOnOff_3").ToString();
                        string Time_10_3 = isDataKeys.GetValue("Time_10_3").ToString();
                        string Time_20_3 = isDataKeys.GetValue("Time_20_3").ToString();
                        string Time_30_3 = isDataKeys.GetValue("Time_30_3").ToString();
                        Timebox_10.Text = Time_10_3;
                        Timebox_20.Text = Time_20_3;
                        Timebox_30.Text = Time_30_3;
                        string Alpha_3 = isDataKeys.GetValue("Alpha_3").ToString();
                        int Alpha_int_3 = Convert.ToInt32(Alpha_3);
                        if (Alpha_int_3 == 51)
                            Slider_OSD_Opacity.Value = 20;
                        else if (Alpha_int_3 == 102)
                            Slider_OSD_Opacity.Value = 40;
                        else if (Alpha_int_3 == 153)
                            Slider_OSD_Opacity.Value = 60;
                        else if (Alpha_int_3 == 204)
                            Slider_OSD_Opacity.Value = 80;
                        else if (Alpha_int_3 == 255)
                            Slider_OSD_Opacity.Value = 100;
                        if (OnOff_3 == "True")
                            CheckBox_LowbatteryOSD.IsChecked = true;
                        else
                            CheckBox_LowbatteryOSD.IsChecked = false;
                        break;
                }
            }
            catch
            {

            }
            #region Add Custom OSD code
            // The preview window and its two bitmaps are created once here and reused for every
            // preview.
            _osd = new FloatingOSDWindow();
            image = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Device/GM41W/mouse_OSD.png"));
            image_M_OSD = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Device/GM41W/mouse_OSD.png"));
            #endregion
            // Screen size is taken from the primary screen's full bounds at construction.
            WorkAreaWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            WorkAreaHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
        }
        #region LOADED AND UNLOAD
        /// <summary>
        /// Wires the device events to the DataIn_ handlers, makes sure the read thread and the
        /// watcher thread run, and then asks for the version and for the three settings groups. The
        /// replies arrive later, through the subscribed events.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_FwVer += new System.EventHandler(DataIn_FwVer);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Battery += new System.EventHandler(DataIn_Battery);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Profile += new System.EventHandler(DataIn_Profile);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_PollingRate += new System.EventHandler(DataIn_PollingRate);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_AngleSnap += new System.EventHandler(DataIn_AngleSnap);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_LOD += new System.EventHandler(DataIn_LOD);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_DpiIndex += new System.EventHandler(DataIn_DpiIndex);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_DpiLevel += new System.EventHandler(DataIn_DpiLevel);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Button_Function += new System.EventHandler<Class_Mouse_GM41W.ButtonDataEventArgs>(DataIn_Button);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Button_Macro += new System.EventHandler(DataIn_Macro);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Motion_Sync += new System.EventHandler(DataIn_Motion_Sync);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_LED_Sleep_Mode += new System.EventHandler(DataIn_LED_Sleep_Mode);
            // The low-battery event is routed to the same handler as the LED sleep mode event.
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Low_Battery += new System.EventHandler(DataIn_LED_Sleep_Mode);
            // A null read thread means the device was never started or UserControl_Unloaded
            // aborted it, so Init starts it again.
            if (DataCenter._MainWindow.Device_Mouse_GM41W.Thread_ReadInput == null)
            {
                DataCenter._MainWindow.Device_Mouse_GM41W.Init();
            }
            // Only one watcher thread runs per load; UserControl_Unloaded aborts it and sets it to
            // null, so the next load starts a fresh one.
            if (Thread_GM41W == null)
            {
                Thread_GM41W = new Thread(GM41W);
                Thread_GM41W.Start();
            }
            // Loaded runs on the UI thread, so Invoke executes at once. Checking
            // RadioButton_Buttons runs RadioButton_Buttons_Checked, which shows the button page.
            this.Dispatcher.Invoke(new Action(() =>
            {
                RadioButton_Buttons.IsChecked = true;
                // The version is fetched only once; later updates arrive through DataIn_FwVer.
                if (DataCenter._MainWindow.Device_Mouse_GM41W.Version == "")
                    DataCenter._MainWindow.Device_Mouse_GM41W.GetVersion();
                Label_Version.Text = (TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_GM41W.Version;
            }));
            // The three requests are spaced by sleeps on the UI thread (100 + 300 + 300 ms, about
            // 0.7 s in all) before the last one is sent.
            System.Threading.Thread.Sleep(100);
            DataCenter._MainWindow.Device_Mouse_GM41W.GetProfile_Button();
            System.Threading.Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W.GetProfile_Sensor();
            System.Threading.Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W.GetProfile_LED();
            #region Add Custom OSD code
            // The OSD alert panel always starts hidden; Button_OSDAlertSetting_Click toggles it
            // later.
            OSD_Alert_Message.Visibility = Visibility.Collapsed;
            #endregion
        }
        /// <summary>
        /// Removes the handlers, then aborts the device read thread and the watcher thread and sets
        /// both references to null. The nulls are what make UserControl_Loaded restart them.
        /// </summary>
        public void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_FwVer -= new System.EventHandler(DataIn_FwVer);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Battery -= new System.EventHandler(DataIn_Battery);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Profile -= new System.EventHandler(DataIn_Profile);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_PollingRate -= new System.EventHandler(DataIn_PollingRate);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_AngleSnap -= new System.EventHandler(DataIn_AngleSnap);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_LOD -= new System.EventHandler(DataIn_LOD);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_DpiIndex -= new System.EventHandler(DataIn_DpiIndex);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_DpiLevel -= new System.EventHandler(DataIn_DpiLevel);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Button_Function -= new System.EventHandler<Class_Mouse_GM41W.ButtonDataEventArgs>(DataIn_Button);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Button_Macro -= new System.EventHandler(DataIn_Macro);
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Motion_Sync -= new System.EventHandler(DataIn_Motion_Sync);
            // Setting the reference to null after Abort is what UserControl_Loaded checks before
            // calling Init again.
            if (DataCenter._MainWindow.Device_Mouse_GM41W.Thread_ReadInput != null)
            {
                DataCenter._MainWindow.Device_Mouse_GM41W.Thread_ReadInput.Abort();
                DataCenter._MainWindow.Device_Mouse_GM41W.Thread_ReadInput = null;
            }
            // The watcher is stopped the same way, so a later load creates a new thread.
            if (Thread_GM41W != null)
            {
                Thread_GM41W.Abort();
                Thread_GM41W = null;
            }

        }
        #endregion
        /// <summary>
        /// Closes the device page: the description grid comes back only if its Tag is "1", every
        /// child of the main canvas (this control among them) is removed, and DeviceType is set
        /// back to Error.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Tag is compared as text, so a Tag that is not a string is compared through its
            // ToString result.
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }

        /// <summary>
        /// Collects the OSD switch, alpha and three show times, clamps each time to 5 to 60
        /// (writing the clamped text back), and sends one command to the component with ID
        /// DataCenter.ComponentID. The command is the prefix CMD_SetLowbatteryTemp followed by
        /// UTF-8 text. With the OSD on, the text reads
        /// "GM41W,True,&lt;profile&gt;,&lt;t10&gt;,&lt;t20&gt;,&lt;t30&gt;,&lt;alpha&gt;"; with it
        /// off, it reads "GM41W,False,&lt;profile&gt;". Convert.ToInt16 throws on empty or
        /// non-numeric text, so this method expects the time boxes to hold digits.
        /// </summary>
        private void SaveLowBatteryOSD()
        {
            // A null IsChecked converts to false.
            OSDOnOff = Convert.ToBoolean(CheckBox_LowbatteryOSD.IsChecked);
            // The profile is sent 1-based: combo index 0 → "1".
            string CurrentProfile = (ComboBox_Profile.SelectedIndex + 1).ToString();
            // Percent → alpha: 20→51, 40→102, 60→153, 80→204, 100→255. A value between those steps
            // keeps the last Transparent.
            if (Slider_OSD_Opacity.Value == 20)
                Transparent = (byte)51;
            else if (Slider_OSD_Opacity.Value == 40)
                Transparent = (byte)102;
            else if (Slider_OSD_Opacity.Value == 60)
                Transparent = (byte)153;
            else if (Slider_OSD_Opacity.Value == 80)
                Transparent = (byte)204;
            else if (Slider_OSD_Opacity.Value == 100)
                Transparent = (byte)255;
            // Clamp example: "3" becomes "5", "75" becomes "60", "12" is kept. Both the box text
            // and the static Showtime_10 are updated.
            if (Convert.ToInt16(Timebox_10.Text) < 5)
            {
                Timebox_10.Text = "5";
                Showtime_10 = 5;
            }
            else if (Convert.ToInt16(Timebox_10.Text) > 60)
            {
                Timebox_10.Text = "60";
                Showtime_10 = 60;
            }
            else
            {
                Showtime_10 = Convert.ToInt16(Timebox_10.Text);
            }
            // Same clamp for the second time box.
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
            // Same clamp for the third time box.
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
            // The full layout is sent only when the OSD is on; the off layout carries just the
            // tag, the flag and the profile.
            if (OSDOnOff)
            {
                // Each field except the last ends with a comma, so the segments joined together
                // form comma-separated text.
                byte[] CMD_TEMP = System.Text.Encoding.UTF8.GetBytes("GM41W" + ",");
                byte[] CMD_DATA = System.Text.Encoding.UTF8.GetBytes(OSDOnOff.ToString() + ",");
                byte[] CMD_PROFILE = System.Text.Encoding.UTF8.GetBytes(CurrentProfile + ",");
                byte[] CMD_SHOWTIME_10 = System.Text.Encoding.UTF8.GetBytes(Timebox_10.Text + ",");
                byte[] CMD_SHOWTIME_20 = System.Text.Encoding.UTF8.GetBytes(Timebox_20.Text + ",");
                byte[] CMD_SHOWTIME_30 = System.Text.Encoding.UTF8.GetBytes(Timebox_30.Text + ",");
                byte[] CMD_TRANSPARENT = System.Text.Encoding.UTF8.GetBytes(Transparent.ToString());
                // The buffer length is the sum of all segment lengths. Example: "GM41W," is 6
                // bytes, "True," 5, "2," 2, "30," 3, "25," 3, "20," 3 and "153" 3, which gives the
                // prefix length + 25.
                byte[] CMD_PERIPHER = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length + CMD_DATA.Length + CMD_PROFILE.Length + CMD_SHOWTIME_10.Length + CMD_SHOWTIME_20.Length + CMD_SHOWTIME_30.Length + CMD_TRANSPARENT.Length];
                // Copies the segments one after another. Each branch covers the index range from
                // the running sum of the earlier lengths up to that sum plus the segment's own
                // length, and subtracts that running sum to index into the segment.
                for (int i = 0; i < CMD_PERIPHER.Length; ++i)
                {
                    if (i < DataCenter.CMD_SetLowbatteryTemp.Length)
                        CMD_PERIPHER[i] = DataCenter.CMD_SetLowbatteryTemp[i];
                    else if (i >= DataCenter.CMD_SetLowbatteryTemp.Length && i < (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length))
                        CMD_PERIPHER[i] = CMD_TEMP[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                    else if (i >= (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length) && i < (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length + CMD_DATA.Length))
                        CMD_PERIPHER[i] = CMD_DATA[i - DataCenter.CMD_SetLowbatteryTemp.Length - CMD_TEMP.Length];
                    else if (i >= (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length + CMD_DATA.Length) && i < (DataCenter.CMD_SetLowbatteryTemp.Length + +CMD_TEMP.Length + CMD_DATA.Length + CMD_PROFILE.Length))
                        CMD_PERIPHER[i] = CMD_PROFILE[i - DataCenter.CMD_SetLowbatteryTemp.Length - CMD_TEMP.Length - CMD_DATA.Length];
                    else if (i >= (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length + CMD_DATA.Length + CMD_PROFILE.Length) && i < (DataCenter.CMD_SetLowbatteryTemp.Length + +CMD_TEMP.Length + CMD_DATA.Length + CMD_PROFILE.Length + CMD_SHOWTIME_10.Length))
                        CMD_PERIPHER[i] = CMD_SHOWTIME_10[i - DataCenter.CMD_SetLowbatteryTemp.Length - CMD_TEMP.Length - CMD_DATA.Length - CMD_PROFILE.Length];
                    else if (i >= (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length + CMD_DATA.Length + CMD_PROFILE.Length + CMD_SHOWTIME_10.Length) && i < (DataCenter.CMD_SetLowbatteryTemp.Length + +CMD_TEMP.Length + CMD_DATA.Length + CMD_PROFILE.Length + CMD_SHOWTIME_10.Length + CMD_SHOWTIME_20.Length))
                        CMD_PERIPHER[i] = CMD_SHOWTIME_20[i - DataCenter.CMD_SetLowbatteryTemp.Length - CMD_TEMP.Length - CMD_DATA.Length - CMD_PROFILE.Length - CMD_SHOWTIME_10.Length];
                    else if (i >= (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length + CMD_DATA.Length + CMD_PROFILE.Length + CMD_SHOWTIME_10.Length + CMD_SHOWTIME_20.Length) && i < (DataCenter.CMD_SetLowbatteryTemp.Length + +CMD_TEMP.Length + CMD_DATA.Length + CMD_PROFILE.Length + CMD_SHOWTIME_10.Length + CMD_SHOWTIME_20.Length + CMD_SHOWTIME_30.Length))
                        CMD_PERIPHER[i] = CMD_SHOWTIME_30[i - DataCenter.CMD_SetLowbatteryTemp.Length - CMD_TEMP.Length - CMD_DATA.Length - CMD_PROFILE.Length - CMD_SHOWTIME_10.Length - CMD_SHOWTIME_20.Length];
                    else
                        CMD_PERIPHER[i] = CMD_TRANSPARENT[i - DataCenter.CMD_SetLowbatteryTemp.Length - CMD_TEMP.Length - CMD_DATA.Length - CMD_PROFILE.Length - CMD_SHOWTIME_10.Length - CMD_SHOWTIME_20.Length - CMD_SHOWTIME_30.Length];
                }
                // The command goes to the component identified by DataCenter.ComponentID, not to
                // the mouse itself.
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_PERIPHER);
            }
            else
            {

                // Off layout: the profile is the last field, so it has no trailing comma.
                byte[] CMD_TEMP = System.Text.Encoding.UTF8.GetBytes("GM41W" + ",");
                byte[] CMD_DATA = System.Text.Encoding.UTF8.GetBytes(OSDOnOff.ToString() + ",");
                // Without a trailing comma, for example "GM41W,False,3".
                byte[] CMD_PROFILE = System.Text.Encoding.UTF8.GetBytes(CurrentProfile);
                // Length = prefix + 6 ("GM41W,") + 6 ("False,") + profile length.
                byte[] CMD_PERIPHER = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length + CMD_DATA.Length + CMD_PROFILE.Length];
                for (int i = 0; i < CMD_PERIPHER.Length; ++i)
                {
                    if (i < DataCenter.CMD_SetLowbatteryTemp.Length)
                        CMD_PERIPHER[i] = DataCenter.CMD_SetLowbatteryTemp[i];
                    else if (i >= DataCenter.CMD_SetLowbatteryTemp.Length && i < (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length))
                        CMD_PERIPHER[i] = CMD_TEMP[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                    else if (i >= (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length) && i < (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length + CMD_DATA.Length))
                        CMD_PERIPHER[i] = CMD_DATA[i - DataCenter.CMD_SetLowbatteryTemp.Length - CMD_TEMP.Length];
                    else
                        CMD_PERIPHER[i] = CMD_PROFILE[i - DataCenter.CMD_SetLowbatteryTemp.Length - CMD_TEMP.Length - CMD_DATA.Length];
                }
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_PERIPHER);
            }
        }
        /// <summary>
        /// Sends two commands for one 1-based profile: first the default set
        /// "GM41W,True,&lt;n&gt;,30,25,20,255", then "GM41W,False,&lt;n&gt;". After that it resets
        /// the OSD controls asynchronously. Reset_Click calls it once for each of the three
        /// profiles.
        /// </summary>
        private void ResetLowBatteryOSD(int Profilenumber)
        {
            byte[] CMD_TEMP = System.Text.Encoding.UTF8.GetBytes("GM41W" + ",");
            // The first command always carries the flag True, so the full layout with times and
            // alpha is used.
            byte[] CMD_DATA = System.Text.Encoding.UTF8.GetBytes("True" + ",");
            byte[] CMD_PROFILE = System.Text.Encoding.UTF8.GetBytes(Profilenumber.ToString() + ",");
            // Default times in the same order as SaveLowBatteryOSD: _10 = 30, _20 = 25, _30 = 20,
            // matching the starting values of the static Showtime fields.
            byte[] CMD_SHOWTIME_10 = System.Text.Encoding.UTF8.GetBytes("30" + ",");
            byte[] CMD_SHOWTIME_20 = System.Text.Encoding.UTF8.GetBytes("25" + ",");
            byte[] CMD_SHOWTIME_30 = System.Text.Encoding.UTF8.GetBytes("20" + ",");
            byte[] CMD_TRANSPARENT = System.Text.Encoding.UTF8.GetBytes("255");
            byte[] CMD_PERIPHER = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length + CMD_DATA.Length + CMD_PROFILE.Length + CMD_SHOWTIME_10.Length + CMD_SHOWTIME_20.Length + CMD_SHOWTIME_30.Length + CMD_TRANSPARENT.Length];
            for (int i = 0; i < CMD_PERIPHER.Length; ++i)
            {
                if (i < DataCenter.CMD_SetLowbatteryTemp.Length)
                    CMD_PERIPHER[i] = DataCenter.CMD_SetLowbatteryTemp[i];
                else if (i >= DataCenter.CMD_SetLowbatteryTemp.Length && i < (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length))
                    CMD_PERIPHER[i] = CMD_TEMP[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                else if (i >= (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length) && i < (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length + CMD_DATA.Length))
                    CMD_PERIPHER[i] = CMD_DATA[i - DataCenter.CMD_SetLowbatteryTemp.Length - CMD_TEMP.Length];
                else if (i >= (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length + CMD_DATA.Length) && i < (DataCenter.CMD_SetLowbatteryTemp.Length + +CMD_TEMP.Length + CMD_DATA.Length + CMD_PROFILE.Length))
                    CMD_PERIPHER[i] = CMD_PROFILE[i - DataCenter.CMD_SetLowbatteryTemp.Length - CMD_TEMP.Length - CMD_DATA.Length];
                else if (i >= (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length + CMD_DATA.Length + CMD_PROFILE.Length) && i < (DataCenter.CMD_SetLowbatteryTemp.Length + +CMD_TEMP.Length + CMD_DATA.Length + CMD_PROFILE.Length + CMD_SHOWTIME_10.Length))
                    CMD_PERIPHER[i] = CMD_SHOWTIME_10[i - DataCenter.CMD_SetLowbatteryTemp.Length - CMD_TEMP.Length - CMD_DATA.Length - CMD_PROFILE.Length];
                else if (i >= (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length + CMD_DATA.Length + CMD_PROFILE.Length + CMD_SHOWTIME_10.Length) && i < (DataCenter.CMD_SetLowbatteryTemp.Length + +CMD_TEMP.Length + CMD_DATA.Length + CMD_PROFILE.Length + CMD_SHOWTIME_10.Length + CMD_SHOWTIME_20.Length))
                    CMD_PERIPHER[i] = CMD_SHOWTIME_20[i - DataCenter.CMD_SetLowbatteryTemp.Length - CMD_TEMP.Length - CMD_DATA.Length - CMD_PROFILE.Length - CMD_SHOWTIME_10.Length];
                else if (i >= (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length + CMD_DATA.Length + CMD_PROFILE.Length + CMD_SHOWTIME_10.Length + CMD_SHOWTIME_20.Length) && i < (DataCenter.CMD_SetLowbatteryTemp.Length + +CMD_TEMP.Length + CMD_DATA.Length + CMD_PROFILE.Length + CMD_SHOWTIME_10.Length + CMD_SHOWTIME_20.Length + CMD_SHOWTIME_30.Length))
                    CMD_PERIPHER[i] = CMD_SHOWTIME_30[i - DataCenter.CMD_SetLowbatteryTemp.Length - CMD_TEMP.Length - CMD_DATA.Length - CMD_PROFILE.Length - CMD_SHOWTIME_10.Length - CMD_SHOWTIME_20.Length];
                else
                    CMD_PERIPHER[i] = CMD_TRANSPARENT[i - DataCenter.CMD_SetLowbatteryTemp.Length - CMD_TEMP.Length - CMD_DATA.Length - CMD_PROFILE.Length - CMD_SHOWTIME_10.Length - CMD_SHOWTIME_20.Length - CMD_SHOWTIME_30.Length];
            }
            // First send: the default times and alpha for this profile.
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_PERIPHER);

            // Second send reuses the variables with the short off layout for the same profile.
            CMD_TEMP = System.Text.Encoding.UTF8.GetBytes("GM41W" + ",");
            CMD_DATA = System.Text.Encoding.UTF8.GetBytes("False" + ",");
            CMD_PROFILE = System.Text.Encoding.UTF8.GetBytes(Profilenumber.ToString());
            CMD_PERIPHER = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length + CMD_DATA.Length + CMD_PROFILE.Length];
            for (int i = 0; i < CMD_PERIPHER.Length; ++i)
            {
                if (i < DataCenter.CMD_SetLowbatteryTemp.Length)
                    CMD_PERIPHER[i] = DataCenter.CMD_SetLowbatteryTemp[i];
                else if (i >= DataCenter.CMD_SetLowbatteryTemp.Length && i < (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length))
                    CMD_PERIPHER[i] = CMD_TEMP[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                else if (i >= (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length) && i < (DataCenter.CMD_SetLowbatteryTemp.Length + CMD_TEMP.Length + CMD_DATA.Length))
                    CMD_PERIPHER[i] = CMD_DATA[i - DataCenter.CMD_SetLowbatteryTemp.Length - CMD_TEMP.Length];
                else
                    CMD_PERIPHER[i] = CMD_PROFILE[i - DataCenter.CMD_SetLowbatteryTemp.Length - CMD_TEMP.Length - CMD_DATA.Length];
            }
            // Second send: the OSD flag for the profile is turned off.
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_PERIPHER);
            // Queued on the UI thread, so it works even when a caller is on another thread.
            // Reset_Click already calls it from inside a Dispatcher.Invoke.
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                Timebox_10.Text = "30";
                Timebox_20.Text = "25";
                Timebox_30.Text = "20";
                // The flag is raised only if the slider will actually move, because only a change
                // raises ValueChanged, which is where the flag is cleared. An unused flag would
                // otherwise swallow the user's next preview.
                if (Slider_OSD_Opacity.Value != 100)
                    Profilechange = true;
                Slider_OSD_Opacity.Value = 100;
                CheckBox_LowbatteryOSD.IsChecked = false;
                OSD_Alert_Message.Visibility = Visibility.Collapsed;
                // Tag "1" is the closed state of each toggle button, matching the panels collapsed
                // here.
                Button_OSDAlertSetting.Tag = "1";
                OSDOpacity_Popup.Visibility = Visibility.Collapsed;
                Button_OSDOpacitySetting.Tag = "1";
            }));
        }
        #region Data_In
        /// <summary>
        /// Each DataIn_ handler may be raised off the UI thread; InvokeAsync queues the control
        /// updates onto it. This one refreshes the firmware version label.
        /// </summary>
        private void DataIn_FwVer(System.Object sender, System.EventArgs e)
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                Label_Version.Text = (TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_GM41W.Version;
            }));
        }
        /// <summary>
        /// Shows the same battery value in two places: the button page shows the plain number and
        /// the sensor page adds a percent sign.
        /// </summary>
        private void DataIn_Battery(System.Object sender, System.EventArgs e)
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                Textblock_Battery_ButtonPage.Text = string.Format("{0}", DataCenter._MainWindow.Device_Mouse_GM41W.Battrey);
                Bar_Battery_ButtonPage.Value = DataCenter._MainWindow.Device_Mouse_GM41W.Battrey;
                Bar_Battery.Value = DataCenter._MainWindow.Device_Mouse_GM41W.Battrey;
                TextBlock_Battery.Text = string.Format("{0}%", DataCenter._MainWindow.Device_Mouse_GM41W.Battrey);
            }));
        }
        /// <summary>
        /// Reacts only when the device reports a profile different from the last one seen. It
        /// selects that profile, checks the first button row and tells the other component which
        /// profile (1-based) is active.
        /// </summary>
        private void DataIn_Profile(System.Object sender, System.EventArgs e)
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                // Profile_temp starts at 0xFF, so the first report always passes this check.
                if (DataCenter._MainWindow.Device_Mouse_GM41W.Profile != Profile_temp)
                {
                    // This runs ComboBox_Profile_SelectionChanged. Because the device profile
                    // already equals the new index, that handler does not call SetProfile back; it
                    // reloads the profile's OSD values from the registry.
                    ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM41W.Profile;
                    // The hovered reference is set before IsChecked so the Checked handler styles
                    // and loads row 0.
                    radioButton = radios[0];
                    path = _0;
                    radioButton.IsChecked = true;
                    Profile_temp = DataCenter._MainWindow.Device_Mouse_GM41W.Profile;
                    // Command = CMD_SetLowbatteryProfile prefix + "GM41W," + profile number; for
                    // example device profile 2 sends "3".
                    byte[] CMD_TEMP = System.Text.Encoding.UTF8.GetBytes("GM41W" + ",");
                    byte[] CMD_PROFILE = System.Text.Encoding.UTF8.GetBytes((ComboBox_Profile.SelectedIndex + 1).ToString());
                    byte[] CMD_PERIPHER = new byte[DataCenter.CMD_SetLowbatteryProfile.Length + CMD_TEMP.Length + CMD_PROFILE.Length];
                    for (int i = 0; i < CMD_PERIPHER.Length; ++i)
                    {
                        if (i < DataCenter.CMD_SetLowbatteryProfile.Length)
                            CMD_PERIPHER[i] = DataCenter.CMD_SetLowbatteryProfile[i];
                        else if (i >= DataCenter.CMD_SetLowbatteryProfile.Length && i < (DataCenter.CMD_SetLowbatteryProfile.Length + CMD_TEMP.Length))
                            CMD_PERIPHER[i] = CMD_TEMP[i - DataCenter.CMD_SetLowbatteryProfile.Length];
                        else
                            CMD_PERIPHER[i] = CMD_PROFILE[i - DataCenter.CMD_SetLowbatteryProfile.Length - CMD_TEMP.Length];
                    }
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_PERIPHER);
                }

            }));
        }
        /// <summary>
        /// Maps the device's polling value to a combo index by base-2 logarithm: 1→0, 2→1, 4→2,
        /// 8→3. ComboBox_PollingRate_SelectionChanged does the reverse with 2^index.
        /// </summary>
        private void DataIn_PollingRate(System.Object sender, System.EventArgs e)
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                ComboBox_PollingRate.SelectedIndex = (byte)Math.Log(DataCenter._MainWindow.Device_Mouse_GM41W.PollingRate, 2);
            }));
        }
        /// <summary>
        /// Any nonzero device value shows as checked.
        /// </summary>
        private void DataIn_AngleSnap(System.Object sender, System.EventArgs e)
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                CheckBox_AngleSnap.IsChecked = (DataCenter._MainWindow.Device_Mouse_GM41W.AngleSnap == 0) ? false : true;
            }));
        }
        /// <summary>
        /// The device counts lift-off distance from 1 and the combo from 0, so device 1 → index 0.
        /// </summary>
        private void DataIn_LOD(System.Object sender, System.EventArgs e)
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                ComboBox_LOD.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM41W.LOD - 1;
            }));
        }
        /// <summary>
        /// Shows the DPI of the current level. A stored 16 appears as 1600, and 200 (20000) ticks
        /// the 20000 check box.
        /// </summary>
        private void DataIn_DpiIndex(System.Object sender, System.EventArgs e)
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                // DpiIndex is read at the index DpiLevel, so it must hold at least as many entries
                // as there are levels.
                Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM41W.DpiIndex[DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel];
                if (Slider_DPI_All._slider.Value == 200)
                    CheckBox_DPI20000.IsChecked = true;
                else
                    CheckBox_DPI20000.IsChecked = false;
                // The text box always shows the slider value × 100.
                Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
            }));
        }
        /// <summary>
        /// Selecting the level runs ComboBox_DPILevel_SelectionChanged whenever the index actually
        /// changes. That handler reads DpiIndex_temp and calls SetDpi.
        /// </summary>
        private void DataIn_DpiLevel(System.Object sender, System.EventArgs e)
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                // The combo index is the device's 0-based level.
                ComboBox_DPILevel.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel;
                Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM41W.DpiIndex[DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel];
                if (Slider_DPI_All._slider.Value == 200)
                    CheckBox_DPI20000.IsChecked = true;
                else
                    CheckBox_DPI20000.IsChecked = false;
                Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
            }));
        }
        /// <summary>
        /// Refreshes the labels of all five rows, because any one report can change a label. The
        /// detail combos are reloaded only when the report is for the row being edited.
        /// </summary>
        private void DataIn_Button(System.Object sender, Class_Mouse_GM41W.ButtonDataEventArgs e)
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                // Five rows, one per mouse button.
                for (int i = 0; i < 5; i++)
                    UILoadData_ButtonString(i);
                // Reloading only the matching button keeps reports for other buttons from
                // overwriting the combos of the row in use.
                if (e.ButtonNum == DataCenter._MainWindow.Device_Mouse_GM41W.SelectedButton)
                    UILoadData_ButtonComboBox(DataCenter._MainWindow.Device_Mouse_GM41W.SelectedButton);
            }));
        }
        /// <summary>
        /// Finds the macro length by scanning every third byte of MacroData for the first 0 or
        /// 0xFF, up to 120 entries. Example: MacroData[0] == 0 gives length 0. It then lists the
        /// steps through ShowMacro.
        /// </summary>
        private void DataIn_Macro(System.Object sender, System.EventArgs e)
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                byte i = 0;
                // The loop counter is the resulting length; no end marker gives 120.
                for (; i < 120; i++)
                    if (DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[i * 3] == 0 || DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[i * 3] == 0xFF)
                        break;
                // Stored as a byte, so it always fits the 0 to 120 range the loop produces.
                DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroLength = i;
                ShowMacro();
            }));
        }
        /// <summary>
        /// bSelf stays raised while the check box is set, so CheckBox_MotionSync_Checked stores the
        /// flag but shows no message.
        /// </summary>
        private void DataIn_Motion_Sync(System.Object sender, System.EventArgs e)
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                // The raise and the lower must surround the change; without them a device report
                // would pop up the message meant for the user's own click.
                bSelf = true;
                if (DataCenter._MainWindow.Device_Mouse_GM41W.bMotionSync == 1)
                    CheckBox_MotionSync.IsChecked = true;
                else
                    CheckBox_MotionSync.IsChecked = false;
                bSelf = false;
            }));
        }
        /// <summary>
        /// Same guarded update for LED sleep mode. Its Checked and Unchecked handlers both skip
        /// their message while bSelf is true.
        /// </summary>
        private void DataIn_LED_Sleep_Mode(System.Object sender, System.EventArgs e)
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                bSelf = true;
                if (DataCenter._MainWindow.Device_Mouse_GM41W.bLEDSleepMode == 1)
                    CheckBox_LEDSleepMode.IsChecked = true;
                else
                    CheckBox_LEDSleepMode.IsChecked = false;
                bSelf = false;
            }));
        }
        #endregion
        #region Thread
        /// <summary>
        /// Watcher thread body: it sleeps in 200 ms steps while the main window reports either of
        /// the two mouse types for this device. When the type changes and the device is no longer
        /// connected, it aborts the read thread and sets the reference to null, and then the thread
        /// ends.
        /// </summary>
        private void GM41W()
        {
            // Polls every 200 ms; nothing else ends this loop except the thread being aborted.
            while (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM41Wireless || DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM41Wired)
            {
                Thread.Sleep(200);
            }
            // The read thread is stopped only when the device is disconnected, not when another
            // type is selected while it is still connected.
            if (DataCenter._MainWindow.Device_Mouse_GM41W.IsDeviceConnect() == false)
                if (DataCenter._MainWindow.Device_Mouse_GM41W.Thread_ReadInput != null)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W.Thread_ReadInput.Abort();
                    DataCenter._MainWindow.Device_Mouse_GM41W.Thread_ReadInput = null;
                }
        }
        #endregion

        #region UI_Event_Change_SelectedChanged
        /// <summary>
        /// Moves the custom caret whenever the selection in a text box changes.
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }
        /// <summary>
        /// Places Border_Caret over the caret of the given text box, in the coordinates of
        /// Canvas_PopContent reached through DataCenter._GM41W.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // GetRectFromCharacterIndex gives infinite coordinates when layout is not ready; that
            // case skips the update.
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (Double.IsInfinity(Rect_Caret.X) == false && Double.IsInfinity(Rect_Caret.Y) == false)
            {
                // The caret is shown only while one of the text boxes has focus.
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                // The box's origin in canvas coordinates, plus the caret's offset inside the box,
                // gives the caret's position on the canvas.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM41W.Canvas_PopContent);
                // Height − 8 together with a top offset of +4 insets the caret by 4 px at the top
                // and 4 px at the bottom; for example a 30 px line gives a 22 px caret.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }
        /// <summary>
        /// Set by the text box GotFocus handlers and cleared by the LostFocus handlers;
        /// ChangeCaretPos reads it.
        /// </summary>
        bool GetTextBoxFocus = false;
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Raised while code itself changes check boxes or the profile combo. The profile selection
        /// handler returns at once, and the MotionSync and LED sleep handlers skip their messages.
        /// </summary>
        bool bSelf = false;
        /// <summary>
        /// Handles a user or device change of profile (indexes 0 to 2). It clears the button row
        /// selection, stops macro recording, leaves the macro editor, calls SetProfile only if the
        /// device is on a different profile, reloads that profile's OSD settings from the registry,
        /// and reports the 1-based profile to the other component.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bSelf)
                return;

            // A -1 selection, seen while ItemsSource is being replaced, is ignored.
            if (ComboBox_Profile.SelectedIndex >= 0 && ComboBox_Profile.SelectedIndex < 3)
            {
                Profilechange = true;
                // Both references are unchecked because the hovered row and the checked row can
                // differ.
                radioButton.IsChecked = false;
                radioButton_Checked.IsChecked = false;
                // Runs the record check box's Unchecked handler, which removes the hooks when
                // recording stops.
                CheckBox_MacroRecord.IsChecked = false;
                // The editor is closed through the normal Back path so the panels and the rename
                // z-index are restored.
                if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                    Button_Back_Click(null, null);
                // Only a real difference is pushed to the device, so a change that came from
                // DataIn_Profile is not sent back.
                if ((byte)ComboBox_Profile.SelectedIndex != DataCenter._MainWindow.Device_Mouse_GM41W.Profile)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W.Profile = (byte)ComboBox_Profile.SelectedIndex;
                    DataCenter._MainWindow.Device_Mouse_GM41W.SetProfile();
                }
                // Any missing registry value throws, and the empty catch skips the rest of the OSD
                // loading; the profile command below is still sent.
                try
                {
                // Each branch loads the same values with the suffix that matches the profile: _1,
                // _2 or _3.
                if ((ComboBox_Profile.SelectedIndex + 1) == 1)
                {
                    var isDataKeys = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data".Replace(@"\", @"\\"));
                    string OnOff = isDataKeys.GetValue("OSDOnOff_1").ToString();
                    string Time_10_3 = isDataKeys.GetValue("Time_10_1").ToString();
                    Timebox_10.Text = Time_10_3;
                    string Time_20_3 = isDataKeys.GetValue("Time_20_1").ToString();
                    Timebox_20.Text = Time_20_3;
                    string Time_30_3 = isDataKeys.GetValue("Time_30_1").ToString();
                    Timebox_30.Text = Time_30_3;
                    string Alpha = isDataKeys.GetValue("Alpha_1").ToString();
                    int Alpha_int = Convert.ToInt32(Alpha);
                    if (Alpha_int == 51)
                        Slider_OSD_Opacity.Value = 20;
                    else if (Alpha_int == 102)
                        Slider_OSD_Opacity.Value = 40;
                    else if (Alpha_int == 153)
                        Slider_OSD_Opacity.Value = 60;
                    else if (Alpha_int == 204)
                        Slider_OSD_Opacity.Value = 80;
                    else if (Alpha_int == 255)
                        Slider_OSD_Opacity.Value = 100;
                    if (OnOff == "True")
                        CheckBox_LowbatteryOSD.IsChecked = true;
                    else
                        CheckBox_LowbatteryOSD.IsChecked = false;
                }
                else if ((ComboBox_Profile.SelectedIndex + 1) == 2)
                {
                    var isDataKeys = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data".Replace(@"\", @"\\"));
                    string OnOff = isDataKeys.GetValue("OSDOnOff_2").ToString();
                    string Time_10_3 = isDataKeys.GetValue("Time_10_2").ToString();
                    Timebox_10.Text = Time_10_3;
                    string Time_20_3 = isDataKeys.GetValue("Time_20_2").ToString();
                    Timebox_20.Text = Time_20_3;
                    string Time_30_3 = isDataKeys.GetValue("Time_30_2").ToString();
                    Timebox_30.Text = Time_30_3;
                    string Alpha = isDataKeys.GetValue("Alpha_2").ToString();
                    int Alpha_int = Convert.ToInt32(Alpha);
                    if (Alpha_int == 51)
                        Slider_OSD_Opacity.Value = 20;
                    else if (Alpha_int == 102)
                        Slider_OSD_Opacity.Value = 40;
                    else if (Alpha_int == 153)
                        Slider_OSD_Opacity.Value = 60;
                    else if (Alpha_int == 204)
                        Slider_OSD_Opacity.Value = 80;
                    else if (Alpha_int == 255)
                        Slider_OSD_Opacity.Value = 100;
                    if (OnOff == "True")
                        CheckBox_LowbatteryOSD.IsChecked = true;
                    else
                        CheckBox_LowbatteryOSD.IsChecked = false;
                }
                else if ((ComboBox_Profile.SelectedIndex + 1) == 3)
                {
                    var isDataKeys = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data".Replace(@"\", @"\\"));
                    string OnOff = isDataKeys.GetValue("OSDOnOff_3").ToString();
                    string Time_10_3 = isDataKeys.GetValue("Time_10_3").ToString();
                    Timebox_10.Text = Time_10_3;
                    string Time_20_3 = isDataKeys.GetValue("Time_20_3").ToString();
                    Timebox_20.Text = Time_20_3;
                    string Time_30_3 = isDataKeys.GetValue("Time_30_3").ToString();
                    Timebox_30.Text = Time_30_3;
                    string Alpha = isDataKeys.GetValue("Alpha_3").ToString();
                    int Alpha_int = Convert.ToInt32(Alpha);
                    if (Alpha_int == 51)
                        Slider_OSD_Opacity.Value = 20;
                    else if (Alpha_int == 102)
                        Slider_OSD_Opacity.Value = 40;
                    else if (Alpha_int == 153)
                        Slider_OSD_Opacity.Value = 60;
                    else if (Alpha_int == 204)
                        Slider_OSD_Opacity.Value = 80;
                    else if (Alpha_int == 255)
                        Slider_OSD_Opacity.Value = 100;
                    if (OnOff == "True")
                        CheckBox_LowbatteryOSD.IsChecked = true;
                    else
                        CheckBox_LowbatteryOSD.IsChecked = false;
                }
                }
                catch
                {

                }
                // Same profile command as DataIn_Profile: prefix + "GM41W," + the 1-based profile.
                byte[] CMD_TEMP = System.Text.Encoding.UTF8.GetBytes("GM41W" + ",");
                byte[] CMD_PROFILE = System.Text.Encoding.UTF8.GetBytes((ComboBox_Profile.SelectedIndex + 1).ToString());
                byte[] CMD_PERIPHER = new byte[DataCenter.CMD_SetLowbatteryProfile.Length + CMD_TEMP.Length + CMD_PROFILE.Length];
                for (int i = 0; i < CMD_PERIPHER.Length; ++i)
                {
                    if (i < DataCenter.CMD_SetLowbatteryProfile.Length)
                        CMD_PERIPHER[i] = DataCenter.CMD_SetLowbatteryProfile[i];
                    else if (i >= DataCenter.CMD_SetLowbatteryProfile.Length && i < (DataCenter.CMD_SetLowbatteryProfile.Length + CMD_TEMP.Length))
                        CMD_PERIPHER[i] = CMD_TEMP[i - DataCenter.CMD_SetLowbatteryProfile.Length];
                    else
                        CMD_PERIPHER[i] = CMD_PROFILE[i - DataCenter.CMD_SetLowbatteryProfile.Length - CMD_TEMP.Length];
                }
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_PERIPHER);
                // The commands area is enabled again once the profile is in place.
                Canvas_Commands_MainItem.IsEnabled = true;
                // Cleared here in case no slider change consumed it.
                Profilechange = false;
            }
        }
        #endregion
        #region UILoad
        /// <summary>
        /// Sets the action selector and its detail combo from one button's ButtonData column: row 1
        /// is the function, row 2 the macro number, row 3 the low byte and row 4 the high byte.
        /// Every detail combo is reset to 0 first, so only the matching one carries a value.
        /// </summary>
        private void UILoadData_ButtonComboBox(int button)
        {
            // ButtonData row 0 is not read here.
            byte function = (byte)DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[1, button];
            byte macro = (byte)DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[2, button];
            byte low = (byte)DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[3, button];
            byte high = (byte)DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[4, button];
            // Resetting all four detail combos first means a function with no detail still leaves
            // them on their first entry.
            ComboBox_MouseButton.SelectedIndex = 0;
            ComboBox_Multimedia.SelectedIndex = 0;
            ComboBox_MacroSwitch.SelectedIndex = 0;
            ComboBox_DPIButton.SelectedIndex = 0;
            // A function code outside the enum leaves the action selector unchanged.
            switch (function)
            {
                case (byte)Function.Default:
                    ComboBox_ActionsSelector.SelectedIndex = 0;
                    break;
                case (byte)Function.Change:
                    ComboBox_ActionsSelector.SelectedIndex = 1;
                    // Change: 0 (Disable) → index 7; any other code → log2, so LB 1→0, RB 2→1, MB
                    // 4→2, X1 8→3, X2 16→4.
                    ComboBox_MouseButton.SelectedIndex = (byte)(low == 0 ? 7 : Math.Log(low, 2));
                    break;
                case (byte)Function.Wheel:
                    ComboBox_ActionsSelector.SelectedIndex = 1;
                    // Wheel uses the same combo as the buttons: a low byte below 0xFF shows as
                    // index 5 (the editor writes 0x01) and 0xFF as index 6.
                    ComboBox_MouseButton.SelectedIndex = (byte)(low < 0xFF ? 5 : 6);
                    break;
                // Keyboard functions have no editor entry here, so the selector keeps its current
                // value.
                case (byte)Function.Keyboard:
                    break;
                case (byte)Function.Media:
                    ComboBox_ActionsSelector.SelectedIndex = 2;
                    switch (low)
                    {
                        case (byte)Function_Media.Play_Pause:
                            ComboBox_Multimedia.SelectedIndex = 0;
                            break;
                        case (byte)Function_Media.Stop:
                            ComboBox_Multimedia.SelectedIndex = 1;
                            break;
                        case (byte)Function_Media.Track_Pre:
                            ComboBox_Multimedia.SelectedIndex = 2;
                            break;
                        case (byte)Function_Media.Track_Next:
                            ComboBox_Multimedia.SelectedIndex = 3;
                            break;
                        case (byte)Function_Media.Vol_Inc:
                            ComboBox_Multimedia.SelectedIndex = 4;
                            break;
                        case (byte)Function_Media.Vol_Dec:
                            ComboBox_Multimedia.SelectedIndex = 5;
                            break;
                        case (byte)Function_Media.Mute:
                            ComboBox_Multimedia.SelectedIndex = 6;
                            break;
                    }
                    break;
                case (byte)Function.Macro:
                    ComboBox_ActionsSelector.SelectedIndex = 3;
                    // Macros are stored 1 to 30 and the combo is 0-based: macro 4 → index 3.
                    ComboBox_MacroSwitch.SelectedIndex = (macro - 1);
                    break;
                case (byte)Function.Dpi:
                    ComboBox_ActionsSelector.SelectedIndex = 4;
                    switch (low)
                    {
                        case (byte)Function_Dpi.Dpi_Default:
                            ComboBox_DPIButton.SelectedIndex = 0;
                            break;
                        case (byte)Function_Dpi.Dpi_Inc:
                            ComboBox_DPIButton.SelectedIndex = 1;
                            break;
                        case (byte)Function_Dpi.Dpi_Dec:
                            ComboBox_DPIButton.SelectedIndex = 2;
                            break;
                        case (byte)Function_Dpi.Dpi_Temp:
                            // Shortcut levels 0 to 4 in the high byte map to combo entries 3 to 7.
                            ComboBox_DPIButton.SelectedIndex = high + 3;
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// Builds the label of one row as "&lt;Button_&gt;&lt;n&gt; / &lt;action&gt;". The action
        /// text comes from ButtonData in the same layout that UILoadData_ButtonComboBox reads.
        /// Macro actions use the custom macro name, so this expects macro numbers from 1 to 30.
        /// </summary>
        private void UILoadData_ButtonString(int button)
        {
            byte function = (byte)DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[1, button];
            byte macro = (byte)DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[2, button];
            byte low = (byte)DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[3, button];
            byte high = (byte)DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[4, button];
            string value = "";
            // A function with no case here, Keyboard among them, leaves the action text empty.
            switch (function)
            {
                // Default shows the button's own factory action, chosen by its position: 0 left, 1
                // right, 2 middle, 3 back, 4 forward.
                case (byte)Function.Default:
                    switch (button)
                    {
                        case 0:
                            value = (TryFindResource("T_String_ButtonL") as string);
                            break;
                        case 1:
                            value = (TryFindResource("T_String_ButtonR") as string);
                            break;
                        case 2:
                            value = (TryFindResource("T_String_ButtonM") as string);
                            break;
                        case 3:
                            value = (TryFindResource("T_String_Backward") as string);
                            break;
                        case 4:
                            value = (TryFindResource("T_String_Forward") as string);
                            break;
                    }
                    break;
                // Change shows the button whose code is in the low byte.
                case (byte)Function.Change:
                    switch (low)
                    {
                        case (byte)Function_Button.LB:
                            value = (TryFindResource("T_String_ButtonL") as string);
                            break;
                        case (byte)Function_Button.RB:
                            value = (TryFindResource("T_String_ButtonR") as string);
                            break;
                        case (byte)Function_Button.MB:
                            value = (TryFindResource("T_String_ButtonM") as string);
                            break;
                        case (byte)Function_Button.X1:
                            value = (TryFindResource("T_String_Backward") as string);
                            break;
                        case (byte)Function_Button.X2:
                            value = (TryFindResource("T_String_Forward") as string);
                            break;
                        case (byte)Function_Button.Disable:
                            value = (TryFindResource("T_String_Disable") as string);
                            break;
                        // These codes are handled but give no text.
                        case 0x03:
                            break;
                        case 0x05:
                            break;
                        case 0x06:
                            break;
                        case 0x07:
                            break;
                    }
                    break;
                case (byte)Function.Wheel:
                    // Wheel direction splits at 0x80: the editor's 0x01 reads as up and 0xFF as
                    // down.
                    value = low < 0x80 ? (TryFindResource("T_String_ScrollUp") as string) : (TryFindResource("T_String_ScrollDown") as string);
                    break;
                case (byte)Function.Keyboard:
                    break;
                case (byte)Function.Media:
                    switch (low)
                    {
                        case (byte)Function_Media.Play_Pause:
                            value = (TryFindResource("T_String_PlayPause") as string);
                            break;
                        case (byte)Function_Media.Stop:
                            value = (TryFindResource("T_String_Stop") as string);
                            break;
                        case (byte)Function_Media.Track_Pre:
                            value = (TryFindResource("T_String_PreTrack") as string);
                            break;
                        case (byte)Function_Media.Track_Next:
                            value = (TryFindResource("T_String_NextTrack") as string);
                            break;
                        case (byte)Function_Media.Vol_Inc:
                            value = (TryFindResource("T_String_VolumeUp") as string);
                            break;
                        case (byte)Function_Media.Vol_Dec:
                            value = (TryFindResource("T_String_VolumeDown") as string);
                            break;
                        case (byte)Function_Media.Mute:
                            value = (TryFindResource("T_String_Mute") as string);
                            break;
                    }
                    break;
                // The macro name is looked up by number − 1.
                case (byte)Function.Macro:
                    // Shows the user's custom name if one is saved, for example "<Button_>3 /
                    // Jump" when List_MacroName[macro − 1] holds "Jump".
                    value = List_MacroName[macro - 1].Value;
                    break;
                case (byte)Function.Dpi:
                    switch (low)
                    {
                        case (byte)Function_Dpi.Dpi_Default:
                            value = (TryFindResource("T_Strings_Default") as string) + TryFindResource("T_String_DPI");
                            break;
                        case (byte)Function_Dpi.Dpi_Inc:
                            value = (TryFindResource("T_String_CycleDPIlevelPlus") as string);
                            break;
                        case (byte)Function_Dpi.Dpi_Dec:
                            value = (TryFindResource("T_String_CycleDPIlevelMinus") as string);
                            break;
                        // The shortcut's text names the level from the high byte, 0 to 4, as level
                        // 1 to 5.
                        case (byte)Function_Dpi.Dpi_Temp:
                            switch (high)
                            {
                                case 0x00:
                                    value = (TryFindResource("T_String_DPIShortSwitch") as string) + "_" + TryFindResource("T_String_DPILevel1");
                                    break;
                                case 0x01:
                                    value = (TryFindResource("T_String_DPIShortSwitch") as string) + "_" + TryFindResource("T_String_DPILevel2");
                                    break;
                                case 0x02:
                                    value = (TryFindResource("T_String_DPIShortSwitch") as string) + "_" + TryFindResource("T_String_DPILevel3");
                                    break;
                                case 0x03:
                                    value = (TryFindResource("T_String_DPIShortSwitch") as string) + "_" + TryFindResource("T_String_DPILevel4");
                                    break;
                                case 0x04:
                                    value = (TryFindResource("T_String_DPIShortSwitch") as string) + "_" + TryFindResource("T_String_DPILevel5");
                                    break;
                            }
                            break;
                    }
                    break;
            }
            // Example: button index 0 with the Default function gives "<Button_>1 / <ButtonL>".
            radios[button].Content = (TryFindResource("T_String_Button_") as string) + (button + 1) + " / " + value;
        }
        #endregion
        #region SensorSetting
        /// <summary>
        /// Records the row under the pointer in radioButton/path and, if that row is not checked,
        /// draws the hover highlight in the colour set of the current UI platform (2, 1, or any
        /// other value).
        /// </summary>
        private void RadioButton_ButtonSetting_MouseEnter(object sender, MouseEventArgs e)
        {
            radioButton = sender as RadioButton;
            // Finds the path with the same index as the hovered row.
            for (int i = 0; i < 5; i++)
                if (radioButton == radios[i])
                    path = paths[i];
            if (radioButton.IsChecked == false)
            {
                // Hover uses a faint fill plus a solid stroke; the Checked handler uses the same
                // colour family for platforms 2 and the default, and a red scheme for platform 1.
                if (DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(25, 48, 134, 192));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(33, 255, 255, 255));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                }
                else
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                }
            }
        }
        /// <summary>
        /// Clears the hover highlight unless the row is checked. It uses the row recorded by the
        /// last MouseEnter.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseLeave(object sender, MouseEventArgs e)
        {
            if (radioButton.IsChecked == false)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                path.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
            }
        }
        /// <summary>
        /// Makes the row in radioButton/path the edited button. It closes the macro editor, draws
        /// the checked style, stores the button index as the device's SelectedButton and loads that
        /// button's combos. Code that checks a row must set radioButton and path to it first, as
        /// ApplyButton and Reset_Click do.
        /// </summary>
        private void RadioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            // The editor is closed through Button_Back_Click so the buttons and the rename layer
            // are restored.
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                Button_Back_Click(null, null);
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            };
            if (DataCenter.PlatformInfo.UI_Platform == 2)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(30, 48, 134, 192));
                path.Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 1)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                path.Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            }
            else
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                path.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
            }
            // SelectedButton decides which ButtonData column later combo edits write to.
            for (int i = 0; i < 5; i++)
                if (radioButton == radios[i])
                    DataCenter._MainWindow.Device_Mouse_GM41W.SelectedButton = (byte)i;
            // Stores the checked pair so the later Unchecked can clear this row's highlight.
            radioButton_Checked = radioButton;
            path_Checked = path;
            // Loading the combos may raise their selection events, which write the same values
            // back into the same column.
            UILoadData_ButtonComboBox(DataCenter._MainWindow.Device_Mouse_GM41W.SelectedButton);
        }
        /// <summary>
        /// Clears the highlight of the row recorded as checked.
        /// </summary>
        private void RadioButton_ButtonSetting_Unchecked(object sender, RoutedEventArgs e)
        {
            path_Checked.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
            path_Checked.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
        }
        /// <summary>
        /// Shows the button page. The macro rename check box appears only when the action selector
        /// is on Macro (index 3), and the editor's own buttons replace Apply while the editor is
        /// open.
        /// </summary>
        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Sensor.Visibility = Visibility.Collapsed;
            Canvas_Button.Visibility = Visibility.Visible;
            // Index 3 of the action selector is Macro.
            if (ComboBox_ActionsSelector.SelectedIndex == 3)
                CheckBox_RenameMacro.Visibility = Visibility.Visible;
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                CheckBox_RenameMacro.Visibility = Visibility.Collapsed;
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
                Macro_Apply.Visibility = Visibility.Visible;
            }
            else
                Button_Apply.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Turns the current state of the action selector and the detail combos into
        /// function/macro/low/high bytes and writes them into the ButtonData column of
        /// SelectedButton. Nothing is sent; Button_Apply_Click sends it later through SetButton.
        /// </summary>
        private void ComboBox_ButtonSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox ComboBox_Selected = sender as ComboBox;
            // Selection events raised while a combo is still being initialised are ignored.
            if (!ComboBox_Selected.IsInitialized)
                return;
            // The sub-panels are hidden only when the action itself changes; the case below then
            // shows the one that fits.
            if (ComboBox_ActionsSelector.SelectedIndex != ActionSelected_temp)
            {
                Canvas_MouseButtons.Visibility = Visibility.Collapsed;
                Canvas_Multimedia.Visibility = Visibility.Collapsed;
                Canvas_DPIButton.Visibility = Visibility.Collapsed;
                Canvas_Macro.Visibility = Visibility.Collapsed;
                CheckBox_RenameMacro.Visibility = Visibility.Collapsed;
                ActionSelected_temp = ComboBox_ActionsSelector.SelectedIndex;
            }
            // Index 0 (default action) writes Function.Default with macro, low and high all 0.
            Function function = Function.Default;
            byte macro = 0;
            byte low = 0x00;
            byte high = 0x00;
            switch (ComboBox_ActionsSelector.SelectedIndex)
            {
                case 0:
                    break;
                case 1:
                    Canvas_MouseButtons.Visibility = Visibility.Visible;
                    function = Function.Change;
                    switch (ComboBox_MouseButton.SelectedIndex)
                    {
                        case 0:
                            low = (byte)Function_Button.LB;
                            break;
                        case 1:
                            low = (byte)Function_Button.RB;
                            break;
                        case 2:
                            low = (byte)Function_Button.MB;
                            break;
                        case 3:
                            low = (byte)Function_Button.X1;
                            break;
                        case 4:
                            low = (byte)Function_Button.X2;
                            break;
                        // The scroll entries switch the function to Wheel: 0x01 for entry 5 and
                        // 0xFF for entry 6.
                        case 5:
                            function = Function.Wheel;
                            low = 0x01;
                            break;
                        case 6:
                            function = Function.Wheel;
                            low = 0xFF;
                            break;
                        // Entry 7 keeps the Change function with code 0, which means Disable.
                        case 7:
                            low = (byte)Function_Button.Disable;
                            break;
                    }
                    break;
                case 2:
                    Canvas_Multimedia.Visibility = Visibility.Visible;
                    function = Function.Media;
                    switch (ComboBox_Multimedia.SelectedIndex)
                    {
                        case 0:
                            low = (byte)Function_Media.Play_Pause;
                            break;
                        case 1:
                            low = (byte)Function_Media.Stop;
                            break;
                        case 2:
                            low = (byte)Function_Media.Track_Pre;
                            break;
                        case 3:
                            low = (byte)Function_Media.Track_Next;
                            break;
                        case 4:
                            low = (byte)Function_Media.Vol_Inc;
                            break;
                        case 5:
                            low = (byte)Function_Media.Vol_Dec;
                            break;
                        case 6:
                            low = (byte)Function_Media.Mute;
                            break;
                    }
                    break;
                case 3:
                    Canvas_Macro.Visibility = Visibility.Visible;
                    CheckBox_RenameMacro.Visibility = Visibility.Visible;
                    function = Function.Macro;
                    // The combo is 0-based and the stored macro number is 1-based: index 0 → macro
                    // 1.
                    macro = (byte)(ComboBox_MacroSwitch.SelectedIndex + 1);
                    // Macro assignments always carry low byte 0x01.
                    low = 0x01;
                    break;
                case 4:
                    Canvas_DPIButton.Visibility = Visibility.Visible;
                    function = Function.Dpi;
                    switch (ComboBox_DPIButton.SelectedIndex)
                    {
                        case 0:
                            low = (byte)Function_Dpi.Dpi_Default;
                            break;
                        case 1:
                            low = (byte)Function_Dpi.Dpi_Inc;
                            break;
                        case 2:
                            low = (byte)Function_Dpi.Dpi_Dec;
                            break;
                        // Entries 3 to 7 are the level shortcuts.
                        default:
                            low = (byte)Function_Dpi.Dpi_Temp;
                            // Example: entry 5 → Dpi_Temp with high 2, which means level 3.
                            high = (byte)(ComboBox_DPIButton.SelectedIndex - 3);
                            break;
                    }
                    break;
            }
            // The macro number is also kept in MacroIndex_temp; it is 0 for every non-macro
            // action.
            DataCenter._MainWindow.Device_Mouse_GM41W.MacroIndex_temp = macro;
            // Writes to the column of SelectedButton, which RadioButton_ButtonSetting_Checked
            // updates.
            DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[1, DataCenter._MainWindow.Device_Mouse_GM41W.SelectedButton] = (byte)function;
            DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[2, DataCenter._MainWindow.Device_Mouse_GM41W.SelectedButton] = macro;
            DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[3, DataCenter._MainWindow.Device_Mouse_GM41W.SelectedButton] = low;
            DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[4, DataCenter._MainWindow.Device_Mouse_GM41W.SelectedButton] = high;
        }
        /// <summary>
        /// Sends the edited button table. CheckLB must pass first; the panel is then disabled and
        /// the row unchecked while a worker thread runs ApplyButton.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            // If the check fails, CheckLB shows its message and re-enables the panel, and nothing
            // is sent.
            if (CheckLB())
            {
                Canvas_PopContent.IsEnabled = false;
                // Unchecking here lets ApplyButton's re-check raise Checked again, which reloads
                // the row from the data that was sent.
                radioButton_Checked.IsChecked = false;
                Thread thread = new Thread(new ThreadStart(ApplyButton));
                thread.Start();
            }
        }
        /// <summary>
        /// Worker body: SetButton, a 100 ms pause, then on the UI thread it re-checks the selected
        /// row and enables the panel again.
        /// </summary>
        void ApplyButton()
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.SetButton();
            // Gives the device time before the UI reloads the row.
            Thread.Sleep(100);
            this.Dispatcher.Invoke(new Action(() =>
           {
               // radioButton/path are set first because the Checked handler styles whatever they
               // point to.
               radioButton = radios[DataCenter._MainWindow.Device_Mouse_GM41W.SelectedButton];
               path = paths[DataCenter._MainWindow.Device_Mouse_GM41W.SelectedButton];
               radioButton.IsChecked = true;
               Canvas_PopContent.IsEnabled = true;
           }));
        }
        /// <summary>
        /// Refuses a table that leaves no left-click. It passes when button 0 still has its default
        /// function (6), or when any button is a Change (7) with low code 1 (left). Example: button
        /// 0 set to Media and button 3 set to Change/left → passes.
        /// </summary>
        private bool CheckLB()
        {
            // Default on button 0 counts because button 0's factory action is left click.
            bool result = DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[1, 0] == 6;
            if (!result)
            {
                // The OR across all five columns accepts left click on any button.
                for (int i = 0; i < 5; i++)
                    result |= DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[1, i] == 7 && DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[3, i] == 1;
            }
            if (result)
                return true;
            else
            {
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_NeedbuttonL") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                Canvas_PopContent.IsEnabled = true;
                return false;
            }
        }
        /// <summary>
        /// Shows the sensor page and hides every button and macro editor element.
        /// </summary>
        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox_RenameMacro.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Canvas_Button.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            Canvas_Sensor.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Stored as 2^index: 0→1, 1→2, 2→4, 3→8. SetPollingRate sends it during ApplySensor.
        /// </summary>
        private void ComboBox_PollingRate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Nothing is sent here; the value waits in PollingRate_temp for Sensor_Apply_Click.
            DataCenter._MainWindow.Device_Mouse_GM41W.PollingRate_temp = (byte)Math.Pow(2, ComboBox_PollingRate.SelectedIndex);
        }
        /// <summary>
        /// The combo is 0-based and the device 1-based: index 1 → LOD 2.
        /// </summary>
        private void ComboBox_LOD_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.LOD_temp = (byte)(ComboBox_LOD.SelectedIndex + 1);
        }
        /// <summary>
        /// Angle snap is stored as 1 or 0 in AngleSnap_temp and sent by ApplySensor.
        /// </summary>
        private void CheckBox_AngleSnap_Checked(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.AngleSnap_temp = 1;
        }
        private void CheckBox_AngleSnap_Unchecked(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.AngleSnap_temp = 0;
        }
        /// <summary>
        /// Changes the DPI level being edited. It shows that level's stored value from
        /// DpiIndex_temp, ticks the 20000 box for 200, and sends the level at once with SetDpi.
        /// Example: level 2 holding 32 → slider 32, text "3200".
        /// </summary>
        private void ComboBox_DPILevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel_temp = (byte)ComboBox_DPILevel.SelectedIndex;
            // The box is set before the slider so its handlers adjust the slider maximum before
            // the value is written.
            if (DataCenter._MainWindow.Device_Mouse_GM41W.DpiIndex_temp[DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel_temp] == 200)
                CheckBox_DPI20000.IsChecked = true;
            else
                CheckBox_DPI20000.IsChecked = false;
            Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM41W.DpiIndex_temp[DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel_temp];
            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
            // Unlike the other sensor settings, a level change is sent right away.
            DataCenter._MainWindow.Device_Mouse_GM41W.SetDpi();
        }
        /// <summary>
        /// Runs before the drop-down opens, so the DPI text typed for the old level is saved before
        /// the level changes.
        /// </summary>
        private void ComboBox_DPILevel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ModifyDpiIndex_temp();
        }
        /// <summary>
        /// Turns the DPI text box into a stored level value: it divides by 100 with integer
        /// division, clamps to 1 to 190 (or 1 to 200 with the 20000 box checked), writes the
        /// normalised text back and stores the byte in DpiIndex_temp at DpiLevel_temp. Examples:
        /// "1650" → 16 → "1600"; "25000" unchecked → 190 → "19000"; "50" → 0 → 1 → "100".
        /// Convert.ToInt32 throws on empty or non-numeric text.
        /// </summary>
        private void ModifyDpiIndex_temp()
        {
            // The upper bound depends on the 20000 box: DPI_200 when checked, DPI_190 otherwise.
            if (CheckBox_DPI20000.IsChecked == true)
            {
                if ((Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100) > DPI_200)
                    Slider_DPI_All._slider.Value = DPI_200;
                else if ((Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100) < DPI_min)
                    Slider_DPI_All._slider.Value = DPI_min;
                else
                    Slider_DPI_All._slider.Value = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100;
            }
            else
            {
                if ((Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100) > DPI_190)
                    Slider_DPI_All._slider.Value = DPI_190;
                else if ((Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100) < DPI_min)
                    Slider_DPI_All._slider.Value = DPI_min;
                else
                    Slider_DPI_All._slider.Value = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100;
            }
            // Writing the text back shows the user the rounded, clamped value.
            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
            // The value is stored under the level being edited, not under the level the device
            // reported.
            DataCenter._MainWindow.Device_Mouse_GM41W.DpiIndex_temp[DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel_temp] = (byte)Slider_DPI_All._slider.Value;
        }
        /// <summary>
        /// Commits the typed DPI on the UI thread, then runs ApplySensor on a worker thread with
        /// the panel disabled.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            // Must run before the worker starts, because ApplySensor sends DpiIndex_temp through
            // SetDpi.
            ModifyDpiIndex_temp();
            Thread thread = new Thread(new ThreadStart(ApplySensor));
            thread.Start();
        }
        /// <summary>
        /// Sends DPI, polling rate, angle snap, LOD, motion sync and LED sleep mode in that order,
        /// 300 ms apart (about 1.6 s with the last 100 ms pause). It then reports each choice
        /// through SendActionToSDK on the UI thread, saves the OSD settings and enables the panel.
        /// </summary>
        void ApplySensor()
        {
            // Each Set call reads the matching _temp value or flag that the UI handlers wrote.
            DataCenter._MainWindow.Device_Mouse_GM41W.SetDpi();
            System.Threading.Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W.SetPollingRate();
            System.Threading.Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W.SetAngleSnap();
            System.Threading.Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W.SetLOD();
            System.Threading.Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W.SetMotionSync();
            System.Threading.Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W.SetLEDSleepMode();
            System.Threading.Thread.Sleep(100);
            // The reports read the controls, so they run on the UI thread after all sends are
            // done.
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Combo index → rate name: 0→1000, 1→500, 2→250, 3→125.
                switch (ComboBox_PollingRate.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41Wireless_1000");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41Wireless_500");
                        break;
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41Wireless_250");
                        break;
                    case 3:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41Wireless_125");
                        break;
                }
                // LOD index 0 is reported as Low and 1 as High.
                switch (ComboBox_LOD.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM41Wireless_Low");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM41Wireless_High");
                        break;
                }
                if (CheckBox_AngleSnap.IsChecked == true)
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM41Wireless_On");
                else
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM41Wireless_Off");
                // Uses the normalised text, for example "Mouse_DPI_GM41Wireless_1600".
                DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM41Wireless_" + Slider_DPI_All.TextBox_DPI.Text);
                if (CheckBox_MotionSync.IsChecked == true)
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_GM41Wireless_On");
                else
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_GM41Wireless_Off");
                if (CheckBox_LEDSleepMode.IsChecked == true)
                    DataCenter._MainWindow.SendActionToSDK("Mouse_LEDSleepMode_GM41Wireless_On");
                else
                    DataCenter._MainWindow.SendActionToSDK("Mouse_LEDSleepMode_GM41Wireless_Off");
                // The OSD settings are saved as part of every sensor apply.
                SaveLowBatteryOSD();
                Canvas_PopContent.IsEnabled = true;
            }));
        }
        #endregion
        #region MacroData
        /// <summary>
        /// Lists the device's macro bytes as editor steps. Records are 6 bytes: [0] command, [1]
        /// key code or button mask, [3] delay type, [4] and [5] delay low and high. Reading stops
        /// at the first of 60 records whose command is not 0x0F, 0x01, 0x81, 0x03 or 0x0E. Steps
        /// are appended to both HookHandle lists, so callers clear them first.
        /// </summary>
        private void ShowMacro()
        {
            // The delay bytes of record i belong to record i + 1, so the delay is computed after a
            // step is added and used by the next step; the first step shows 0.
            int interval = 0;
            // Mask of the previous mouse record; a change against it shows which button moved.
            byte ButtonTemp = 0;
            for (int i = 0; i < 60; i++)
            {
                // Record i starts at byte i × 6, so 60 records fill the 360-byte array.
                byte Command = DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[i * 6 + 0];
                byte Button = DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[i * 6 + 1];
                byte Interval = DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[i * 6 + 3];
                byte LowDelay = DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[i * 6 + 4];
                byte HighDelay = DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[i * 6 + 5];
                // The first unknown command ends the list; the 00 00 00 FF FF FF placeholder that
                // GM41W_MacroData writes for an empty macro therefore lists nothing.
                if (Command != 0x0F &&
                    Command != 0x01 &&
                    Command != 0x81 &&
                    Command != 0x03 &&
                    Command != 0x0E)
                    return;
                // A fresh step object for every record; the reference is set to null once the step
                // is stored.
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                bool buttonCheck;
                byte mouseButton = 0;
                // 0x01 is a key press and 0x81 a key release; any other accepted command is read
                // as a mouse-button mask.
                if (Command == 0x01)
                {
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_isdown = true;
                    buttonCheck = false;
                    HookHandle.GM41WHIDCode = Button;
                }
                else if (Command == 0x81)
                {
                    HookHandle.Mouse_keyString = "    " + TryFindResource("T_String_Release") + " ";
                    HookHandle.Mouse_isdown = false;
                    buttonCheck = false;
                    HookHandle.GM41WHIDCode = Button;
                }
                else
                {
                    // A larger mask means a button went down and a smaller one that a button came
                    // up; the difference is the bit that changed. Example: mask 0x01 → 0x03 is a
                    // press with difference 0x02 (right).
                    if (Button > ButtonTemp)
                    {
                        HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                        HookHandle.Mouse_isdown = true;
                        mouseButton = (byte)(Button - ButtonTemp);
                    }
                    else if (Button < ButtonTemp)
                    {
                        HookHandle.Mouse_keyString = "    " + TryFindResource("T_String_Release") + " ";
                        HookHandle.Mouse_isdown = false;
                        mouseButton = (byte)(ButtonTemp - Button);
                    }
                    buttonCheck = true;
                    HookHandle.GM41W_MouseButtonCode = Button;
                    ButtonTemp = Button;
                }
                // A difference of 0x03 (two buttons at once) or 0 (no change) adds no button name.
                if (buttonCheck)
                    switch (mouseButton)
                    {
                        case 0x01:
                            HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonL") as string);
                            break;
                        case 0x02:
                            HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonR") as string);
                            break;
                        case 0x04:
                            HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonM") as string);
                            break;
                        case 0x08:
                            HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonX1") as string);
                            break;
                        case 0x10:
                            HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonX2") as string);
                            break;
                        case 0x03:
                            break;
                    }
                else
                    HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.GM41WHIDCode);
                // The delay worked out from the previous record.
                HookHandle.MacroOneStep_Mouse._delaytime = interval;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                // Indexes are 1-based and follow the record position.
                HookHandle.MacroOneStep_Mouse.index = i + 1;
                if (buttonCheck)
                    HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM41W_MouseButtonCode;
                else
                    HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM41WHIDCode;
                HookHandle.MacroOneStep_Mouse.isMouseButton = buttonCheck;
                // The step list feeds the ListView, and the flat list keeps five strings per step
                // (index, text, delay, mouse flag, code) for the move and delete buttons.
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                // The flat list must receive exactly five entries per step, in this order, because
                // every editor operation indexes it by step × 5.
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(interval.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.isMouseButton.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                // Delay for the next step: type 0x0E counts in 50 ms units, for example low 0x14,
                // high 0 → 20 × 50 = 1000 ms; type 0x0F is plain milliseconds. Any other type
                // keeps the previous delay.
                if (Interval == 0x0E)
                    interval = (LowDelay + (HighDelay << 8)) * 50;
                else if (Interval == 0x0F)
                    interval = (LowDelay + (HighDelay << 8));
                HookHandle.MacroOneStep_Mouse = null;
            }
        }
        /// <summary>
        /// Opens the macro editor with empty step lists and asks the device for its macro. The
        /// reply arrives through DataIn_Macro, which fills the list through ShowMacro.
        /// </summary>
        private void Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            CheckBox_RenameMacro.Visibility = Visibility.Collapsed;
            if (DataCenter.PlatformInfo.UI_Platform == 2)
                Canvas_MacroSetting.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            // Cleared here because ShowMacro only appends.
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();
            Macro_Apply.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Visible;
            CheckBox_MacroRecord.Visibility = Visibility.Visible;
            RadioButton_RecordDelayTime.IsChecked = true;
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            // Asynchronous: the list stays empty until the device answers.
            DataCenter._MainWindow.Device_Mouse_GM41W.GetMacro();
        }
        /// <summary>
        /// Turns the editor's step list into the 360-byte device layout read by ShowMacro: one
        /// 6-byte record per step, with the delay of step k written into bytes 3 to 5 of record k −
        /// 1 as 0x0F plus a little-endian millisecond value, capped at 60000. The step count
        /// becomes the macro length, and an empty list is written as one placeholder record.
        /// </summary>
        private void GM41W_MacroData()
        {
            // Starts from all zeros, so bytes that no step writes stay 0.
            Array.Clear(DataCenter._MainWindow.Device_Mouse_GM41W.MacroData, 0, 360);
            // The count is cast to a byte; the recording limit keeps it small.
            DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroLength = (byte)HookHandle.Mouse_MacroAllStepList.Count;
            // An empty macro is sent as one record 00 00 00 FF FF FF with length 1, not as length
            // 0.
            if (DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroLength == 0)
            {
                for (int i = 0; i < 6; ++i)
                    DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[i] = (byte)(i < 3 ? 0x00 : 0xFF);//set macro initial
                DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroLength += 1;
            }
            else
            {
                byte Command = 0;
                foreach (HookHandle.MacroOneStep data in HookHandle.Mouse_MacroAllStepList)
                {
                    // The delay comes from the step's two delay bytes, not from _delaytime.
                    int time = (data.delayHighByte << 8) + data.delayLowByte;
                    if (time > 60000)
                        time = 60000;
                    // Mouse steps become 0x03. Key steps become 0x01 when their text contains the
                    // localized Press word and 0x81 otherwise, so the text decides press versus
                    // release.
                    if (data.isMouseButton)
                        Command = 0x03;
                    else if (data.instruction.IndexOf(TryFindResource("T_String_Press") as string) > -1)
                        Command = 0x01;
                    else
                        Command = 0x81;
                    // Records are placed by the step's own 1-based index, so indexes must run from
                    // 1 to 60.
                    int Record_Index = data.index - 1;
                    DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[Record_Index * 6 + 0] = Command;
                    DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[Record_Index * 6 + 1] = data.MouseHIDCode;
                    // Example: the second step (index 2) with a 1000 ms delay writes MacroData[3]
                    // = 0x0F, [4] = 0xE8, [5] = 0x03. The first step's delay is never written.
                    if (Record_Index > 0)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[Record_Index * 6 - 3] = 0x0F;
                        DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[Record_Index * 6 - 2] = (byte)(time & 0xFF);
                        DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[Record_Index * 6 - 1] = (byte)(time >> 8);
                    }
                }
            }
        }
        /// <summary>
        /// Replaces the editor's macro with one read from a file the user picks. On success it
        /// clears both step lists, stores the length and the 360 bytes into the device object and
        /// lists them with ShowMacro; nothing is sent to the device until Apply.
        /// </summary>
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDlg = new OpenFileDialog();
            Nullable<bool> result = openFileDlg.ShowDialog();
            if (result == true)
            {
                using (FileStream SourceStream = File.OpenRead(openFileDlg.FileName))
                {
                    byte[] temp = new byte[SourceStream.Length];
                    string tempString;
                    SourceStream.Read(temp, 0, temp.Length);
                    // An imported file must decrypt to "GM41WIRELESS,<length>,<360 byte values>".
                    // Any other first field, too few fields, or a value above 255 shows an error
                    // and leaves the current macro untouched.
                    try
                    {
                    tempString = CryptorEngine.Decrypt(System.Text.Encoding.UTF8.GetString(temp, 0, temp.Length), true);
                    string[] buffer = tempString.Split(',');
                    // The tag text written by Button_Export_Click must be the first field.
                    if (buffer[0] != "GM41WIRELESS")
                    {
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Fields 2 to 361 are the bytes; any fields after them are ignored.
                        byte length = Convert.ToByte(buffer[1]);
                        byte[] macro = new byte[360];
                        for (int i = 0; i < 360; ++i)
                        {
                            macro[i] = Convert.ToByte(buffer[i + 2]);
                        }
                        // The lists are cleared only after every field has converted, so a bad
                        // file leaves the current steps in place.
                        HookHandle.Mouse_MacroAllStepList.Clear();
                        HookHandle.Mouse_myStringLists.Clear();
                        Array.Clear(DataCenter._MainWindow.Device_Mouse_GM41W.MacroData, 0, 360);
                        DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroLength = length;
                        Array.Copy(macro, DataCenter._MainWindow.Device_Mouse_GM41W.MacroData, 360);
                        ShowMacro();
                    }
                    }
                    catch (Exception)
                    {
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// Writes the current step list to a file as encrypted text: "GM41WIRELESS,&lt;length&gt;,"
        /// followed by the 360 bytes, each with a trailing comma. The last comma leaves an empty
        /// final field that Button_Import_Click never reads.
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            string str;
            Microsoft.Win32.SaveFileDialog file = new Microsoft.Win32.SaveFileDialog();
            file.FileName = "Macro";
            // The export text is built in the device object's GM41WMacroData string.
            DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroData = "GM41WIRELESS,";
            // Rebuilds MacroData from the step list before the dialog opens, so even a cancelled
            // export leaves MacroData in that form.
            GM41W_MacroData();
            DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroData += DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroLength + ",";
            // All 360 bytes are written, including unused zeros, so every file has the same number
            // of fields.
            for (int i = 0; i < 360; i++)
                DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroData += DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[i] + ",";
            str = DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroData;
            file.DefaultExt = ".txt";
            file.Filter = "Text documents (.txt)|*.txt";
            // Nothing is written unless the dialog returns true.
            Nullable<bool> result = file.ShowDialog();
            if (result == true)
            {
                // The attributes are reset first so a read-only or hidden file can be deleted and
                // written again.
                if (File.Exists(file.FileName))
                {
                    File.SetAttributes(file.FileName, FileAttributes.Normal);
                    File.Delete(file.FileName);
                }
                File.WriteAllText(file.FileName, CryptorEngine.Encrypt(str, true));
            }
        }
        /// <summary>
        /// Moves the selected step up by swapping its four content strings with the previous step's
        /// in the flat list. The index strings stay where they are, so numbering remains 1..n. The
        /// step list is then rebuilt from the flat list. Example: row 2 swaps entries 6 to 9 with
        /// 11 to 14. With row 0 selected it only focuses the first row.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            int ListViewSelectedIndex = ListView_MacroSetting.SelectedIndex;
            // Row 0 cannot move up; -1 (no selection) does nothing.
            if (ListViewSelectedIndex > 0)
            {
                HookHandle.MacroOneStep model = new HookHandle.MacroOneStep(0);

                // The previous step's values are copied aside before being overwritten.
                model.instruction = HookHandle.Mouse_myStringLists[(ListViewSelectedIndex - 1) * 5 + 1];
                model._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(ListViewSelectedIndex - 1) * 5 + 2]);
                model.isMouseButton = bool.Parse(HookHandle.Mouse_myStringLists[(ListViewSelectedIndex - 1) * 5 + 3]);
                model.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(ListViewSelectedIndex - 1) * 5 + 4]);

                // Offsets +1 to +4 are text, delay, mouse flag and code; +0, the index, is not
                // swapped.
                HookHandle.Mouse_myStringLists[(ListViewSelectedIndex - 1) * 5 + 1] = HookHandle.Mouse_myStringLists[ListViewSelectedIndex * 5 + 1];
                HookHandle.Mouse_myStringLists[(ListViewSelectedIndex - 1) * 5 + 2] = HookHandle.Mouse_myStringLists[ListViewSelectedIndex * 5 + 2];
                HookHandle.Mouse_myStringLists[(ListViewSelectedIndex - 1) * 5 + 3] = HookHandle.Mouse_myStringLists[ListViewSelectedIndex * 5 + 3];
                HookHandle.Mouse_myStringLists[(ListViewSelectedIndex - 1) * 5 + 4] = HookHandle.Mouse_myStringLists[ListViewSelectedIndex * 5 + 4];

                HookHandle.Mouse_myStringLists[ListViewSelectedIndex * 5 + 1] = model.instruction;
                HookHandle.Mouse_myStringLists[ListViewSelectedIndex * 5 + 2] = model._delaytime.ToString();
                HookHandle.Mouse_myStringLists[ListViewSelectedIndex * 5 + 3] = model.isMouseButton.ToString();
                HookHandle.Mouse_myStringLists[ListViewSelectedIndex * 5 + 4] = model.MouseHIDCode.ToString();

                // The ListView shows new objects rebuilt from the strings, so the flat list is the
                // one that holds the data.
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 5)
                {
                    HookHandle.MacroOneStep info = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(info);
                    info.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    info.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    info._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    info.isMouseButton = bool.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    info.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 4]);
                    ListView_MacroSetting.ScrollIntoView(info);
                }
                // The selection follows the moved step.
                ListView_MacroSetting.SelectedIndex = ListViewSelectedIndex - 1;
                ListView_MacroSetting.UpdateLayout();
                ListViewItem container = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                if (container != null) container.Focus();
            }
            else if (ListView_MacroSetting.SelectedIndex == 0)
            {
                ListViewItem container = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem;
                container.Focus();
            }
        }
        /// <summary>
        /// Mirror of Button_UpLine_Click: swaps the selected step's content with the next step's.
        /// On the last row it only focuses that row.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int ListViewSelectedIndex = ListView_MacroSetting.SelectedIndex;
            // The last valid source row is count/5 − 2, so the next row always exists.
            if (ListViewSelectedIndex >= 0 && ListViewSelectedIndex < (HookHandle.Mouse_myStringLists.Count / 5 - 1))
            {
                HookHandle.MacroOneStep model = new HookHandle.MacroOneStep(0);

                model.instruction = HookHandle.Mouse_myStringLists[(ListViewSelectedIndex + 1) * 5 + 1];
                model._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(ListViewSelectedIndex + 1) * 5 + 2]);
                model.isMouseButton = bool.Parse(HookHandle.Mouse_myStringLists[(ListViewSelectedIndex + 1) * 5 + 3]);
                model.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(ListViewSelectedIndex + 1) * 5 + 4]);

                HookHandle.Mouse_myStringLists[(ListViewSelectedIndex + 1) * 5 + 1] = HookHandle.Mouse_myStringLists[ListViewSelectedIndex * 5 + 1];
                HookHandle.Mouse_myStringLists[(ListViewSelectedIndex + 1) * 5 + 2] = HookHandle.Mouse_myStringLists[ListViewSelectedIndex * 5 + 2];
                HookHandle.Mouse_myStringLists[(ListViewSelectedIndex + 1) * 5 + 3] = HookHandle.Mouse_myStringLists[ListViewSelectedIndex * 5 + 3];
                HookHandle.Mouse_myStringLists[(ListViewSelectedIndex + 1) * 5 + 4] = HookHandle.Mouse_myStringLists[ListViewSelectedIndex * 5 + 4];
       
                HookHandle.Mouse_myStringLists[ListViewSelectedIndex * 5 + 1] = model.instruction;
                HookHandle.Mouse_myStringLists[ListViewSelectedIndex * 5 + 2] = model._delaytime.ToString();
                HookHandle.Mouse_myStringLists[ListViewSelectedIndex * 5 + 3] = model.isMouseButton.ToString();
                HookHandle.Mouse_myStringLists[ListViewSelectedIndex * 5 + 4] = model.MouseHIDCode.ToString();

                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 5)
                {
                    HookHandle.MacroOneStep info = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(info);
                    info.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    info.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    info._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    info.isMouseButton = bool.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    info.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 4]);
                    ListView_MacroSetting.ScrollIntoView(info);
                }
                ListView_MacroSetting.SelectedIndex = ListViewSelectedIndex + 1;
                ListView_MacroSetting.UpdateLayout();
                ListViewItem container = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                if (container != null) container.Focus();
            }
            else if (ListView_MacroSetting.SelectedIndex >= 0 && ListView_MacroSetting.SelectedIndex == HookHandle.Mouse_MacroAllStepList.Count - 1)
            {
                ListViewItem container = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem;
                container.Focus();
            }
        }
        /// <summary>
        /// Deletes the selected step. Every later step's four content strings shift up one slot in
        /// the flat list, keeping the index strings, and the last five strings are removed. Example
        /// with three steps, deleting row 1: entries 11 to 14 move into 6 to 9, then entries 14
        /// down to 10 are removed, leaving steps numbered 1 and 2.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            int ListViewSelectedIndex = ListView_MacroSetting.SelectedIndex;
            if (ListViewSelectedIndex >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                // Count before the delete, used to remove the last five entries afterwards.
                int cunt = HookHandle.Mouse_myStringLists.Count;
                // k2 reads one step ahead once the deleted row is reached, which closes the gap.
                for (int i = 0, k2 = 0, k3 = 0; i < (HookHandle.Mouse_myStringLists.Count - 5); i += 5, k2 += 5, k3++)
                {
                    if (i == (ListViewSelectedIndex * 5))
                        k2 += 5;
                    for (int j = 1; j <= 4; j++)
                        HookHandle.Mouse_myStringLists[i + j] = HookHandle.Mouse_myStringLists[k2 + j];

                }
                // Removes the last five entries, which the shift has left as a duplicate of the
                // previous step.
                for (int i = 1; i <= 5; i++)
                    HookHandle.Mouse_myStringLists.RemoveAt(cunt - i);

                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 5)
                {
                    HookHandle.MacroOneStep info = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(info);
                    info.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    info.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    info._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    info.isMouseButton = bool.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    info.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 4]);
                    ListView_MacroSetting.ScrollIntoView(info);
                }
                // The same position is reselected, which now shows the step that followed the
                // deleted one.
                ListView_MacroSetting.SelectedIndex = ListViewSelectedIndex;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListView_MacroSetting.UpdateLayout();
                    ListViewItem container = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                    if (container != null) container.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    // When the selection reads -1, which happens after deleting the last row, the
                    // new last row is chosen instead.
                    ListView_MacroSetting.SelectedIndex = HookHandle.Mouse_MacroAllStepList.Count - 1;
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        ListView_MacroSetting.UpdateLayout();
                        ListViewItem container = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem;
                        if (container != null) container.Focus();
                    }
                }
            }
        }
        /// <summary>
        /// Low-level mouse hook callback used while recording. It turns left, right and middle
        /// press and release into step text, sets or clears the button's bit in
        /// GM41W_MouseButtonCode (left 0x01, right 0x02, middle 0x04), and marks that a step is
        /// pending. ShowMacroList then stores it. Mouse moves and other messages pass through
        /// without marking anything.
        /// </summary>
        private int MouseHookProc(int nCode, int wParam, IntPtr lParam)
        {
            switch (wParam)
            {
                case HookHandle.WM_LBUTTONDOWN:
                    // Left-button events are ignored while the pointer is over the record check
                    // box, so the click that stops recording is not recorded.
                    if (!CheckBox_MacroRecord.IsMouseOver)
                    {
                        HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                        HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonL") as string);
                        HookHandle.Mouse_isdown = true;
                        HookHandle.Mouse_showString = true;
                        // The mask keeps every button currently held, so a mouse step records the
                        // whole state.
                        HookHandle.GM41W_MouseButtonCode |= 0x01;
                    }
                    break;
                case HookHandle.WM_RBUTTONDOWN:
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonR") as string);
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM41W_MouseButtonCode |= 0x02;
                    break;
                case HookHandle.WM_MBUTTONDOWN:
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonM") as string);
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM41W_MouseButtonCode |= 0x04;
                    break;
                case HookHandle.WM_LBUTTONUP:
                    if (!CheckBox_MacroRecord.IsMouseOver)
                    {
                        HookHandle.Mouse_keyString = "    " + TryFindResource("T_String_Release") + " ";
                        HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonL") as string);
                        HookHandle.Mouse_isdown = false;
                        HookHandle.Mouse_showString = true;
                        // Clearing with &= 0xFE removes only the left bit; the other buttons stay
                        // held.
                        HookHandle.GM41W_MouseButtonCode &= 0xFE;
                    }
                    break;
                case HookHandle.WM_RBUTTONUP:
                    HookHandle.Mouse_keyString = "    " + TryFindResource("T_String_Release") + " ";
                    HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonR") as string);
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM41W_MouseButtonCode &= 0xFD;
                    break;
                case HookHandle.WM_MBUTTONUP:
                    HookHandle.Mouse_keyString = "    " + TryFindResource("T_String_Release") + " ";
                    HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonM") as string);
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM41W_MouseButtonCode &= 0xFB;
                    break;
                case HookHandle.WM_XBUTTONDOWN:
                    // X buttons are decoded from the hook data, so they are recorded wherever the
                    // pointer is.
                    SetXButtonStep(lParam, true);
                    break;
                case HookHandle.WM_XBUTTONUP:
                    SetXButtonStep(lParam, false);
                    break;
            }
            // Keeps the limit current and records the last pressed or released key; all key
            // tracking resets once no key is held.
            if (HookHandle.Mouse_showString)
            {
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM41W.MaxMacroNumber;
                if (HookHandle.Mouse_isdown)
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                else
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                // No keys held means the press and release trackers start from zero.
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }
            // Called for every event; ShowMacroList returns at once unless a step was marked
            // pending above.
            ShowMacroList(true);
            return 0;
        }
        /// <summary>
        /// Records a side-button press or release: it names the button and updates its bit in the
        /// mouse mask. Codes other than 1 and 2 are ignored.
        /// </summary>
        private void SetXButtonStep(IntPtr lParam, bool isDown)
        {
            // Offset 8 of the low-level mouse hook struct is mouseData; its high word names the side button.
            int xButton = (Marshal.ReadInt32(lParam, 8) >> 16) & 0xFFFF;
            if (xButton != 1 && xButton != 2)
            {
                return;
            }
            // X1 is bit 0x08 and X2 bit 0x10 of the mouse code; a press sets it and a release clears it.
            byte bit = (byte)(xButton == 1 ? 0x08 : 0x10);
            // Release text is indented with four spaces so releases stand out under their presses
            // in the list.
            HookHandle.Mouse_keyString = isDown ? (TryFindResource("T_String_Press") as string) + " " : "    " + TryFindResource("T_String_Release") + " ";
            HookHandle.Mouse_keyString += (TryFindResource(xButton == 1 ? "T_String_ButtonX1" : "T_String_ButtonX2") as string);
            // Example: mask 0x01 with X2 pressed becomes 0x11; the X2 release returns it to 0x01.
            HookHandle.GM41W_MouseButtonCode = (byte)(isDown ? HookHandle.GM41W_MouseButtonCode | bit : HookHandle.GM41W_MouseButtonCode & ~bit);
            HookHandle.Mouse_showString = true;
            HookHandle.Mouse_isdown = isDown;
        }
        /// <summary>
        /// Low-level keyboard hook callback used while recording. It turns key presses and releases
        /// into steps, skips auto-repeat by tracking held keys in Mouse_PressKeys, and converts the
        /// virtual key to a display name and a HID code through Scan2Hid. Each event then goes to
        /// ShowMacroList.
        /// </summary>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            HookHandle.KeyboardHookStruct keyboardHookStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            // System key messages are treated like normal ones, so keys pressed with Alt are
            // recorded too.
            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                HookHandle.Mouse_KeyPress = keyboardHookStruct.vkCode;
                // Keys in this fixed set of codes are not recorded.
                if (HookHandle.Mouse_KeyPress != 0x5D && HookHandle.Mouse_KeyPress != 0xC1 && HookHandle.Mouse_KeyPress != 0xEB && HookHandle.Mouse_KeyPress != 0xEC && HookHandle.Mouse_KeyPress != 0xED && HookHandle.Mouse_KeyPress != 0xEE && HookHandle.Mouse_KeyPress != 0xff)
                {
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_isdown = true;
                    // A key already held is an auto-repeat, so only its first press becomes a step
                    // and counts toward Mouse_PressCount.
                    if (!HookHandle.Mouse_PressKeys.Contains(HookHandle.Mouse_KeyPress))
                    {
                        HookHandle.Mouse_showString = true;
                        HookHandle.Mouse_PressCount++;
                    }
                    else
                        HookHandle.Mouse_showString = false;
                    HookHandle.Mouse_Buttondown = true;
                }
            }
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                // A release is recorded only when its key was recorded as pressed.
                HookHandle.Mouse_KeyRelease = keyboardHookStruct.vkCode;
                if (HookHandle.Mouse_KeyPress != 0x5D && HookHandle.Mouse_KeyPress != 0xC1 && HookHandle.Mouse_KeyPress != 0xEB && HookHandle.Mouse_KeyPress != 0xEC && HookHandle.Mouse_KeyPress != 0xED && HookHandle.Mouse_KeyPress != 0xEE && HookHandle.Mouse_KeyPress != 0xff)
                {
                    HookHandle.Mouse_keyString = "    " + TryFindResource("T_String_Release") + " ";
                    HookHandle.Mouse_isdown = false;
                    // Releases of keys held before recording began produce no step.
                    if (HookHandle.Mouse_PressKeys.Contains(HookHandle.Mouse_KeyRelease))
                        HookHandle.Mouse_showString = true;
                    else
                        HookHandle.Mouse_showString = false;
                    HookHandle.Mouse_Buttondown = false;
                    HookHandle.Mouse_PressCount--;
                }
            }
            if (HookHandle.Mouse_showString)
            {
                // The display name is appended after the Press or Release word already in the step
                // text.
                HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string(keyboardHookStruct.vkCode);
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM41W.MaxMacroNumber;
                HookHandle.GM41WHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(keyboardHookStruct.vkCode);
                // The held-key set adds pressed keys and removes released ones, so repeats and
                // stray releases can be filtered.
                if (HookHandle.Mouse_isdown)
                    HookHandle.Mouse_PressKeys.Add(HookHandle.Mouse_KeyPress);
                else
                    HookHandle.Mouse_PressKeys.Remove(HookHandle.Mouse_KeyRelease);
                // When no key is held any longer, the press and release trackers reset.
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }
            ShowMacroList(false);
            return 0;
        }
        /// <summary>
        /// Stores the pending step from a hook callback, if there is one. It works out the step's
        /// delay, appends it to both HookHandle lists, counts it, and stops recording at
        /// MaxMacroNumber. The isMouse flag selects which code is stored: the mouse mask or the
        /// key's HID code.
        /// </summary>
        private void ShowMacroList(bool isMouse)
        {
            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_showString = false;
                double timeSpan = 0;
                DataCenter._MainWindow.endTime = System.DateTime.Now;
                // In recorded-delay mode the delay is the time since the previous step, floored to
                // whole milliseconds: a release 120.6 ms after its press gets 120. The first step
                // gets 0.
                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    // beginTime is undefined before the first step, so the first step's delay is
                    // fixed at 0.
                    if (HookHandle.Mouse_bFirstKeyRecord)
                    {
                        timeSpan = 0;
                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else
                        timeSpan = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // In assigned-delay mode an empty box is set to "1" and this step keeps delay
                    // 0.
                    if (TextBox_AssignDelayTime.Text == "")
                        TextBox_AssignDelayTime.Text = "1";
                    else
                    {
                        if (HookHandle.Mouse_bFirstKeyRecord)
                        {
                            timeSpan = 0;
                            HookHandle.Mouse_bFirstKeyRecord = false;
                        }
                        else
                        {
                            // Assigned delays apply only to presses; releases get 0.
                            if (HookHandle.Mouse_isdown)
                                timeSpan = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                            else
                                timeSpan = 0;
                        }
                    }
                }
                // The timer restarts at every stored step.
                DataCenter._MainWindow.beginTime = System.DateTime.Now;
                // Delays are capped at 60000 ms, the same cap GM41W_MacroData applies.
                if (timeSpan > 60000)
                    timeSpan = 60000;
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                // The ListView shows this same list, so the new step's position + 1 is its 1-based
                // index.
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                HookHandle.MacroOneStep_Mouse._delaytime = (int)timeSpan;
                HookHandle.MacroOneStep_Mouse.isMouseButton = isMouse;
                // Mouse steps store the held-button mask and key steps the key's HID code.
                if (isMouse)
                    HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM41W_MouseButtonCode;
                else
                    HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM41WHIDCode;
                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.isMouseButton.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                HookHandle.Mouse_MacroCount++;
                HookHandle.MacroOneStep_Mouse = null;
                // A limit of 0 or less means no limit.
                if (HookHandle.MaxMacroNumber > 0)
                {
                    if (HookHandle.Mouse_MacroCount >= HookHandle.MaxMacroNumber)
                    {
                        // Mouse_MacroStop lets the following uncheck get past the keyboard guard
                        // in CheckBox_MacroRecord_Unchecked, so the hooks are removed.
                        HookHandle.Mouse_MacroStop = true;
                        CheckBox_MacroRecord.IsChecked = false;
                        DataCenter._MainWindow._content.Text = TryFindResource("T_String_MaxMacro") as string + " " + HookHandle.MaxMacroNumber.ToString();
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// Starts recording: it locks the editor controls, resets the counters, clears both step
        /// lists and the mouse mask, and installs the low-level keyboard and mouse hooks. A toggle
        /// made from the keyboard only checks the box and starts nothing, so key presses cannot
        /// start a recording.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            // Recording starts only when the last input came from the mouse.
            if (!(InputManager.Current.MostRecentInputDevice is KeyboardDevice))
            {
                _Border.Visibility = Visibility.Visible;
                Macro_Apply.IsEnabled = false;
                Button_Default.IsEnabled = false;
                CheckBox_Rename.IsEnabled = false;
                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                HookHandle.Mouse_bFirstKeyRecord = true;
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                HookHandle.GM41W_MouseButtonCode = 0;
                // The hooks are registered with the module handle of the current process's main
                // module.
                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    // The delegates are kept in static fields so they stay referenced for as long
                    // as the hooks are installed.
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    HookHandle.m_MsHookProc = new HookHandle.HookProc(MouseHookProc);
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                    HookHandle.m_MsHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_MOUSE_LL, HookHandle.m_MsHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }
                RadioButton_RecordDelayTime.IsEnabled = false;
                RadioButton_AssignDelayTime.IsEnabled = false;
                TextBox_AssignDelayTime.IsEnabled = false;
                CheckBox_MacroRecord.IsEnabled = true;
            }
        }
        /// <summary>
        /// Stops recording and removes both hooks. If the keyboard toggled the box and the
        /// recording limit has not been reached, the box is checked again, so a key typed during
        /// recording cannot stop it.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            // Mouse_MacroStop is set only by ShowMacroList when the limit is reached.
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice && !HookHandle.Mouse_MacroStop)
                CheckBox_MacroRecord.IsChecked = true;
            else
            {
                // Every control locked by the Checked handler is unlocked here.
                _Border.Visibility = Visibility.Collapsed;
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;
                CheckBox_Rename.IsEnabled = true;
                HookHandle.Mouse_MacroCount = 0; //歸零
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                // The stored handles are set to 0 after unhooking.
                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                HookHandle.m_KbdHookHandle = 0;
                HookHandle.UnhookWindowsHookEx(HookHandle.m_MsHookHandle);
                HookHandle.m_MsHookHandle = 0;
                RadioButton_RecordDelayTime.IsEnabled = true;
                RadioButton_AssignDelayTime.IsEnabled = true;
                TextBox_AssignDelayTime.IsEnabled = true;
                Button_Macro_Import.IsEnabled = true;
                Button_Macro_Export.IsEnabled = true;
            }
        }
        /// <summary>
        /// Clicking into the delay box switches to assigned-delay mode.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }
        /// <summary>
        /// A run of digits too long for an int fails TryParse and becomes "16000"; for example
        /// "99999999999" → "16000". Setting Text inside TextChanged raises this handler again,
        /// which then finds a valid value.
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty, negative or non-numeric assigned delay becomes 1, and values above 16000
            // are capped at 16000.
            if (TextBox_AssignDelayTime.Text == "")
                TextBox_AssignDelayTime.Text = "1";
            else if (!int.TryParse(TextBox_AssignDelayTime.Text, out int delayValue))
                TextBox_AssignDelayTime.Text = Array.TrueForAll(TextBox_AssignDelayTime.Text.ToCharArray(), char.IsDigit) ? "16000" : "1";
            else if (delayValue < 0)
                TextBox_AssignDelayTime.Text = "1";
            else if (delayValue > 16000)
                TextBox_AssignDelayTime.Text = "16000";
        }
        /// <summary>
        /// Closes the macro editor: it brings back the button page's Apply and rename controls and
        /// the saved rename z-index.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            MacroSettingBorder.Visibility = Visibility.Collapsed;
            // Zindex_temp is given back to StackPanel_Rename here.
            Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            CheckBox_RenameMacro.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Closes the editor, turns the recorded steps into MacroData on the UI thread, then runs
        /// ApplyMacro on a worker thread with the panel disabled.
        /// </summary>
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            Button_Back_Click(null, null);
            // Make data to Apply data.
            GM41W_MacroData();
            // The macro bytes are already built, so the worker only sends them.
            Thread thread = new Thread(new ThreadStart(ApplyMacro));
            thread.Start();
        }
        /// <summary>
        /// Worker body: SetMacro, a 100 ms pause, then on the UI thread Button_Apply_Click, so the
        /// button table that points to the macro is sent too, and the editor controls are reset.
        /// </summary>
        void ApplyMacro()
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.SetMacro();
            Thread.Sleep(100);
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Runs the normal button apply, including its left-click check, on a second worker
                // thread.
                Button_Apply_Click(null, null);
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                Macro_Apply.Visibility = Visibility.Collapsed;
                Button_Apply.Visibility = Visibility.Visible;
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                CheckBox_RenameMacro.Visibility = Visibility.Visible;
            }));
        }
        /// <summary>
        /// Starts a factory reset: it leaves the macro editor, shows the button page with no row
        /// checked and disables the panel while Reset_Click runs on a worker thread.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                Button_Back_Click(sender, e);
            Canvas_PopContent.IsEnabled = false;
            radioButton_Checked.IsChecked = false;
            RadioButton_Buttons.IsChecked = true;
            Thread thread = new Thread(new ThreadStart(Reset_Click));
            thread.Start();
        }
        /// <summary>
        /// Worker body: device Reset, then the button, sensor and LED groups are requested again
        /// with pauses. On the UI thread it selects row 0, resets the current profile's name to its
        /// default and saves it, deletes the macro names file and restores the 30 default names,
        /// and resets the OSD settings of all three profiles.
        /// </summary>
        void Reset_Click()
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.Reset();
            Thread.Sleep(100);
            DataCenter._MainWindow.Device_Mouse_GM41W.GetProfile_Button();
            System.Threading.Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W.GetProfile_Sensor();
            System.Threading.Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W.GetProfile_LED();
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Both the hovered and the checked references point to row 0 before it is checked,
                // so its Checked handler styles and loads it.
                radioButton_Checked = radioButton = radios[0];
                path_Checked = path = paths[0];
                radioButton.IsChecked = true;
                RadioButton_Buttons.IsChecked = true;
                Canvas_PopContent.IsEnabled = true;
                // Only the current profile's name is reset; the other two keep theirs.
                TextBox_Rename.Text = (TryFindResource("T_String_Profile_") as string) + (ComboBox_Profile.SelectedIndex + 1).ToString();
                int i = ComboBox_Profile.SelectedIndex;
                // Clearing ItemsSource before changing Value and rebinding is what makes the combo
                // show the new text.
                ComboBox_Profile.ItemsSource = null;
                ListData[i].Value = TextBox_Rename.Text;
                using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + @"GM41WIRELESS\GM41WIRELESS_Profile", FileMode.Create))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        for (int j = 0; j < ListData.Count; j++)
                            sw.WriteLine(ListData[j].Value);
                    }
                    fs.Close();
                }
                ComboBox_Profile.ItemsSource = ListData;
                ComboBox_Profile.DisplayMemberPath = "Value";
                ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM41W.Profile;
                // Deleting the file makes the next constructor fall back to default macro names.
                if (File.Exists(DataCenter._MainWindow.GearPath + @"GM41WIRELESS\GM41WIRELESS_Macro"))
                    File.Delete(DataCenter._MainWindow.GearPath + @"GM41WIRELESS\GM41WIRELESS_Macro");
                ComboBox_MacroSwitch.ItemsSource = null;
                List_MacroName.Clear();
                for (int j = 1; j < 31; j++)
                    List_MacroName.Add(new ComboData
                    {
                        Value = (TryFindResource("T_String_Macro_") as string) + j
                    });
                ComboBox_MacroSwitch.ItemsSource = List_MacroName;
                ComboBox_MacroSwitch.DisplayMemberPath = "Value";
                ComboBox_MacroSwitch.SelectedIndex = 0;
                radioButton_Checked = radioButton = radios[0];
                path_Checked = path = paths[0];
                radioButton.IsChecked = true;
                // Each call queues its own UI reset, and each one sends two OSD commands.
                ResetLowBatteryOSD(1);
                ResetLowBatteryOSD(2);
                ResetLowBatteryOSD(3);
                DirectoryDetect();
            }));
        }
        /// <summary>
        /// Opens the profile name editor and locks the macro rename and record check boxes until it
        /// is saved.
        /// </summary>
        private void CheckBox_Rename_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox_Rename.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            TextBox_Rename.Margin = new Thickness(-630, 0, 0, 0);
            Border_Disable.Visibility = Visibility.Visible;
            Border_Disable_RenameMacro.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            CheckBox_RenameMacro.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_Rename.Visibility = Visibility.Visible;
            TextBox_Rename.Focus();
        }
        /// <summary>
        /// Saves the edited profile name. An empty name falls back to "&lt;Profile_&gt;&lt;n&gt;".
        /// The name is written to the profile names file, and the combo is rebound under bSelf so
        /// the profile selection handler does not run. The edited button row is then checked again.
        /// </summary>
        private void CheckBox_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox_Rename.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            Border_Disable.Visibility = Visibility.Collapsed;
            Border_Disable_RenameMacro.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            TextBox_Rename.Visibility = Visibility.Collapsed;
            // n is the 1-based profile number, for example index 0 → "<Profile_>1".
            if (TextBox_Rename.Text == "")
                TextBox_Rename.Text = (TryFindResource("T_String_Profile_") as string) + (ComboBox_Profile.SelectedIndex + 1).ToString();
            int i = ComboBox_Profile.SelectedIndex;
            // ItemsSource is cleared before Value changes so the rebound combo shows the new name.
            ComboBox_Profile.ItemsSource = null;
            ListData[i].Value = TextBox_Rename.Text;
            DirectoryDetect();
            using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + @"GM41WIRELESS\GM41WIRELESS_Profile", FileMode.Create))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    for (int j = 0; j < ListData.Count; j++)
                        sw.WriteLine(ListData[j].Value);
                }
                fs.Close();
            }
            // Without bSelf, rebinding would run the full profile switch: unchecking rows, reading
            // the registry and sending the profile command.
            bSelf = true;
            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.SelectedIndex = i;
            TextBox_Rename.Text = "";
            Border_Caret.Visibility = Visibility.Collapsed;
            // Re-checking the selected row redraws its highlight after the rebind.
            radioButton = radios[DataCenter._MainWindow.Device_Mouse_GM41W.SelectedButton];
            path = paths[DataCenter._MainWindow.Device_Mouse_GM41W.SelectedButton];
            radioButton.IsChecked = true;
            bSelf = false;
        }
        /// <summary>
        /// Starts editing from the current name, fully selected so typing replaces it.
        /// </summary>
        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            TextBox_Rename.Text = ListData[ComboBox_Profile.SelectedIndex].Value;
            TextBox_Rename.Select(0, TextBox_Rename.Text.Length);
        }
        /// <summary>
        /// Hides both rename boxes and restores the macro rename controls when the profile name box
        /// loses focus.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            TextBox_Rename.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            GM41W_Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Collapsed;
            Border_Caret.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            CheckBox_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            TextBox_RenameMacro.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Spaces, including IME-composed input, are rejected. Enter or Tab ends editing by
        /// unchecking the rename box, which runs the save.
        /// </summary>
        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }
            if (e.Key == Key.Return || e.Key == Key.Tab)
                CheckBox_Rename.IsChecked = false;
        }
        /// <summary>
        /// Opens the macro name editor for the macro chosen in ComboBox_MacroSwitch and locks the
        /// profile rename and record check boxes.
        /// </summary>
        private void CheckBox_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            GM41W_Button_Macro_Editor.Visibility = Visibility.Collapsed;
            Border_Disable_Rename.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            CheckBox_Rename.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_RenameMacro.Visibility = Visibility.Visible;
            TextBox_RenameMacro.Focus();
        }
        /// <summary>
        /// Saves the edited macro name: an empty name falls back to "&lt;Macro_&gt;&lt;n&gt;". All
        /// 30 names are written to the macro names file, the combo is rebound with the same
        /// selection, and the labels of rows whose text contains the Macro resource text are
        /// rebuilt.
        /// </summary>
        private void CheckBox_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            GM41W_Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            CheckBox_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_RenameMacro.Visibility = Visibility.Collapsed;
            int i = ComboBox_MacroSwitch.SelectedIndex;
            if (TextBox_RenameMacro.Text == "")
                TextBox_RenameMacro.Text = (TryFindResource("T_String_Macro_") as string) + (i + 1).ToString();
            // Cleared before Value changes so the rebind shows the new name.
            ComboBox_MacroSwitch.ItemsSource = null;
            List_MacroName[i].Value = TextBox_RenameMacro.Text;
            DirectoryDetect();
            using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + @"GM41WIRELESS\GM41WIRELESS_Macro", FileMode.Create))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    for (int j = 0; j < List_MacroName.Count; j++)
                        sw.WriteLine(List_MacroName[j].Value);
                }
                fs.Close();
            }
            ComboBox_MacroSwitch.ItemsSource = List_MacroName;
            ComboBox_MacroSwitch.SelectedIndex = i;
            TextBox_RenameMacro.Text = "";
            // Only rows whose label contains the Macro resource text are rebuilt; the others
            // cannot be affected by this rename.
            for (int j = 0; j < 5; j++)
                if (radios[j].Content.ToString().Contains(TryFindResource("T_String_Macro") as string))
                    UILoadData_ButtonString(j);
            Border_Caret.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Starts editing from the selected macro's current name, fully selected.
        /// </summary>
        private void TextBox_RenameMacro_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            TextBox_RenameMacro.Text = List_MacroName[ComboBox_MacroSwitch.SelectedIndex].Value;
            TextBox_RenameMacro.Select(0, TextBox_RenameMacro.Text.Length);
        }
        private void TextBox_RenameMacro_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_Rename.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Same key rules as the profile rename: no spaces, and Enter or Tab saves.
        /// </summary>
        private void TextBox_RenameMacro_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }
            if (e.Key == Key.Return || e.Key == Key.Tab)
                CheckBox_RenameMacro.IsChecked = false;
        }
        /// <summary>
        /// Creates the device folder under GearPath if it is missing, so the name files can be
        /// written.
        /// </summary>
        private void DirectoryDetect()
        {
            if (!Directory.Exists(DataCenter._MainWindow.GearPath + "GM41Wireless"))
                Directory.CreateDirectory(DataCenter._MainWindow.GearPath + "GM41Wireless");
        }
        /// <summary>
        /// Wheel over a combo steps its selection and wraps around: wheel up moves to the previous
        /// entry and from 0 wraps to the last, wheel down wraps from the last to 0. Example: four
        /// entries at index 0, wheel up → 3. e.Handled keeps the wheel from also scrolling the
        /// parent.
        /// </summary>
        private void ComboBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox ComboBox_Focused = sender as ComboBox;
            // For the DPI level combo, the typed DPI is saved into the old level before the level
            // changes.
            if (ComboBox_Focused == ComboBox_DPILevel)
                ModifyDpiIndex_temp();
            int index = ComboBox_Focused.SelectedIndex;
            int num = ComboBox_Focused.Items.Count - 1;
            // A Delta of 0 changes nothing, but the event is still marked handled.
            if (e.Delta > 0)
            {
                if (index > 0)
                    ComboBox_Focused.SelectedIndex--;
                else
                    ComboBox_Focused.SelectedIndex = num;
            }
            else if (e.Delta < 0)
            {
                if (index < num)
                    ComboBox_Focused.SelectedIndex++;
                else
                    ComboBox_Focused.SelectedIndex = 0;
            }
            e.Handled = true;
        }
        /// <summary>
        /// Blocks the UI thread for 200 ms on each selection change in the macro list.
        /// </summary>
        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Threading.Thread.Sleep(200);
        }
        /// <summary>
        /// Scrolls sss by the raw wheel Delta in device-independent pixels: Delta 120 (wheel up)
        /// lowers the offset by 120.
        /// </summary>
        void MyMouseWheelH(object sender, RoutedEventArgs e) //重寫滑動基準
        {
            MouseWheelEventArgs me = (MouseWheelEventArgs)e;
            double x = me.Delta;
            double distance = sss.VerticalOffset;
            sss.ScrollToVerticalOffset(distance - x);
        }
        /// <summary>
        /// handledEventsToo is true, so this handler still gets wheel events that the list has
        /// already marked handled.
        /// </summary>
        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            sss.AddHandler(MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }
        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Digit-only filter: it allows top-row and numpad digits (numpad also through IME),
        /// Backspace, Delete, Left and Right. While Shift is held every key is rejected, since
        /// shifted digits type symbols.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bPressShift = true;
            // The Shift key-down itself is rejected too, after it has raised bPressShift.
            if (bPressShift || !((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || (e.ImeProcessedKey >= Key.NumPad0 && e.ImeProcessedKey <= Key.NumPad9) || e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right))
                e.Handled = true;
        }
        /// <summary>
        /// Blocks paste, and also copy and cut, so the digit filter cannot be bypassed through the
        /// clipboard.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
                e.Handled = true;
        }
        /// <summary>
        /// Marking the right-button release handled keeps the text box's context menu from opening.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bPressShift = false;
        }
        /// <summary>
        /// Enter sends the raw text of testBox to the device through send and clears the box.
        /// </summary>
        private void testBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                DataCenter._MainWindow.Device_Mouse_GM41W.send(testBox.Text);
                testBox.Text = "";
            }
        }
        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
        }
        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
        }
        /// <summary>
        /// Tag "1" means the DPI settings panel is closed; each click opens or closes it and flips
        /// the tag.
        /// </summary>
        private void Button_DPISetting_Click(object sender, RoutedEventArgs e)
        {
            if (Button_DPISetting.Tag.Equals("1"))
            {
                grid_DPISetting.Visibility = Visibility.Visible;
                Button_DPISetting.Tag = "2";
            }
            else
            {
                grid_DPISetting.Visibility = Visibility.Collapsed;
                Button_DPISetting.Tag = "1";
            }

        }
        /// <summary>
        /// The flag waits in bMotionSync until Sensor_Apply_Click sends it through SetMotionSync.
        /// </summary>
        private void CheckBox_MotionSync_Unchecked(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.bMotionSync = 0;
        }
        private void CheckBox_MotionSync_Checked(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.bMotionSync = 1;
            if (bSelf)
                return;
            DataCenter._MainWindow._content.Text = TryFindResource("T_String_ActiveMotionSync") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }
        private void CheckBox_LEDSleepMode_Unchecked(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.bLEDSleepMode = 0;
            if (bSelf)
                return;
            DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOff") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// The flag waits in bLEDSleepMode until ApplySensor sends it. The message appears only for
        /// a user change, not while bSelf is raised.
        /// </summary>
        private void CheckBox_LEDSleepMode_Checked(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.bLEDSleepMode = 1;
            if (bSelf)
                return;
            DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOn") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Switches to the fixed 20000 setting: the maximum rises to 200, the slider is set to 200
        /// and locked, and the text shows "20000".
        /// </summary>
        private void CheckBox_DPI20000_Checked(object sender, RoutedEventArgs e)
        {
            Slider_DPI_All._slider.Maximum = DPI_200;
            Slider_DPI_All._slider.Value = 200;
            Slider_DPI_All.IsEnabled = false;
            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
        }
        /// <summary>
        /// Returns to the normal range: the maximum drops to 190, the slider is unlocked and shows
        /// the stored value of the level being edited.
        /// </summary>
        private void CheckBox_DPI20000_Unchecked(object sender, RoutedEventArgs e)
        {
            Slider_DPI_All._slider.Maximum = DPI_190;
            Slider_DPI_All.IsEnabled = true;
            Slider_DPI_All._slider.Value =DataCenter._MainWindow.Device_Mouse_GM41W.DpiIndex_temp[DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel_temp];
            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
        }
        /// <summary>
        /// Shows the OSD setting buttons. Each element is checked for null, so the handler is
        /// harmless if it runs before those named elements have been created.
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
        /// Hides the OSD setting buttons and closes both OSD panels, with the same null checks as
        /// the Checked handler.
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
        /// Keys allowed in the show-time boxes: Backspace, Left, Right, numpad digits, and top-row
        /// digits without Shift. Every other key, including Delete and Tab, is rejected. The
        /// LostFocus handlers then clamp the value to 5 to 60.
        /// </summary>
        private void Timebox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var senderTextbox = sender as TextBox;
            if (e.Key == Key.Back || e.Key == Key.Right || e.Key == Key.Left)
            {

                e.Handled = false;
            }

            else if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {

                e.Handled = false;
            }

            else if (e.Key >= Key.D0 && e.Key <= Key.D9 && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
            {

                if (senderTextbox.Text.Contains(".") && e.Key == Key.OemPeriod)
                {

                    e.Handled = true;
                }
                else e.Handled = false;
            }
            else
            {

                e.Handled = true;
            }
        }

        #region 彈出OSD設定和預覽問題框程式碼
       

        /// <summary>
        /// Tag "1" means the alert panel is closed; each click opens or closes it and flips the
        /// tag.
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

        #endregion
        /// <summary>
        /// Converts a WPF BitmapImage to a GDI+ Bitmap by encoding it as BMP into a memory stream.
        /// </summary>
        private System.Drawing.Bitmap BitmapImagetoBitmap(System.Windows.Media.Imaging.BitmapImage bitmapImage)
        {
            using (System.IO.MemoryStream outStream = new System.IO.MemoryStream())
            {
                System.Windows.Media.Imaging.BitmapEncoder enc = new System.Windows.Media.Imaging.BmpBitmapEncoder();
                enc.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmapImage));
                enc.Save(outStream);
                // A GDI+ Bitmap made from a stream needs that stream for its whole life.
                System.Drawing.Bitmap _bitmap = new System.Drawing.Bitmap(outStream);

                // Copying into a new Bitmap lets the result outlive the stream that the using
                // block disposes.
                return new System.Drawing.Bitmap(_bitmap);
            }
        }
        /// <summary>
        /// Keeps the opacity at 20 or more and, when the OSD window exists and _ListDevice is
        /// empty, previews the OSD at the matching alpha. The preview is skipped once after a
        /// code-driven change (Profilechange), and the flag is always cleared on the way out.
        /// </summary>
        private void Slider_OSD_Opacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Setting Value here raises this handler again with 20 before the current call goes
            // on.
            if (Slider_OSD_Opacity.Value < 20)
                Slider_OSD_Opacity.Value = 20;
            // The preview is shown only when _ListDevice is empty.
            if (_osd != null && _ListDevice.Count == 0)
            {
                _Color = System.Drawing.Color.Red;
                image = image_M_OSD;
                if (Slider_OSD_Opacity.Value == 20)
                    Transparent = (byte)51;
                else if (Slider_OSD_Opacity.Value == 40)
                    Transparent = (byte)102;
                else if (Slider_OSD_Opacity.Value == 60)
                    Transparent = (byte)153;
                else if (Slider_OSD_Opacity.Value == 80)
                    Transparent = (byte)204;
                else if (Slider_OSD_Opacity.Value == 100)
                    Transparent = (byte)255;
                // A profile switch or reset moves the slider without showing a preview.
                if (Profilechange == false)
                {
                    _osd.Show(Transparent, _Color, new System.Drawing.Font("Arial", 22, System.Drawing.FontStyle.Bold), 3000, 0, "", "");
                }
            }
            // Cleared on every change, so one raised flag suppresses exactly one preview.
            Profilechange = false;
        }
        /// <summary>
        /// Hides the custom caret. An empty box gets the last accepted value back; otherwise the
        /// text is clamped to 5 to 60 and stored in Showtime_30, for example "2" → "5".
        /// </summary>
        private void Timebox_30_LostFocus(object sender, RoutedEventArgs e)
        {
            Caret_30.Visibility = Visibility.Collapsed;
            // Empty text would make Convert.ToInt16 throw, so it is restored first.
            if (string.IsNullOrEmpty(Timebox_30.Text))
            {
                Timebox_30.Text = Showtime_30.ToString();
            }
            else
            {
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

        private void Timebox_30_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_30.Visibility = Visibility.Visible;
        }

        private void Timebox_30_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_30();
        }
        /// <summary>
        /// Moves Caret_30 to the text caret's position inside the box, skipping any coordinate that
        /// is infinite because layout is not ready.
        /// </summary>
        private void MoveCustomCaret_30()
        {
            Point _CaretPos_30 = Timebox_30.GetRectFromCharacterIndex(Timebox_30.CaretIndex).Location;
            // X and Y are checked separately, so a valid coordinate is applied even when the other
            // is infinite.
            if (!double.IsInfinity(_CaretPos_30.X))
            {
                Canvas.SetLeft(Caret_30, _CaretPos_30.X);
            }
            if (!double.IsInfinity(_CaretPos_30.Y))
            {
                Canvas.SetTop(Caret_30, _CaretPos_30.Y);
            }
        }
        /// <summary>
        /// Same restore and clamp as Timebox_30_LostFocus, for Timebox_20 and Showtime_20.
        /// </summary>
        private void Timebox_20_LostFocus(object sender, RoutedEventArgs e)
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

        private void Timebox_20_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_20.Visibility = Visibility.Visible;
        }

        private void Timebox_20_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_20();
        }
        /// <summary>
        /// Same caret placement as MoveCustomCaret_30, for Caret_20.
        /// </summary>
        private void MoveCustomCaret_20()
        {
            Point _CaretPos_20 = Timebox_20.GetRectFromCharacterIndex(Timebox_20.CaretIndex).Location;
            if (!double.IsInfinity(_CaretPos_20.X))
            {
                Canvas.SetLeft(Caret_20, _CaretPos_20.X);
            }
            if (!double.IsInfinity(_CaretPos_20.Y))
            {
                Canvas.SetTop(Caret_20, _CaretPos_20.Y);
            }
        }
        /// <summary>
        /// Same restore and clamp as Timebox_30_LostFocus, for Timebox_10 and Showtime_10.
        /// </summary>
        private void Timebox_10_LostFocus(object sender, RoutedEventArgs e)
        {
            Caret_10.Visibility = Visibility.Collapsed;
            if (string.IsNullOrEmpty(Timebox_10.Text))
            {
                Timebox_10.Text = Showtime_10.ToString();
            }
            else
            {
                if (Convert.ToInt16(Timebox_10.Text) < 5)
                {
                    Timebox_10.Text = "5";
                    Showtime_10 = 5;
                }
                else if (Convert.ToInt16(Timebox_10.Text) > 60)
                {
                    Timebox_10.Text = "60";
                    Showtime_10 = 60;
                }
                else
                {
                    Showtime_10 = Convert.ToInt16(Timebox_10.Text);
                }
            }
        }

        private void Timebox_10_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_10.Visibility = Visibility.Visible;
        }

        private void Timebox_10_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_10();
        }
        /// <summary>
        /// Same caret placement as MoveCustomCaret_30, for Caret_10.
        /// </summary>
        private void MoveCustomCaret_10()
        {
            Point _CaretPos_10 = Timebox_10.GetRectFromCharacterIndex(Timebox_10.CaretIndex).Location;
            if (!double.IsInfinity(_CaretPos_10.X))
            {
                Canvas.SetLeft(Caret_10, _CaretPos_10.X);
            }
            if (!double.IsInfinity(_CaretPos_10.Y))
            {
                Canvas.SetTop(Caret_10, _CaretPos_10.Y);
            }
        }
        #endregion
    }
}
