/*
 * Drives the settings page for the GM51W mouse, connected either by cable (GM51W_Mouse) or through
 * a dongle (GM51W_Dongle). All device state lives on the shared
 * DataCenter._MainWindow.Device_Mouse_GM51W object. Loading runs on a worker thread: it sets the
 * LED sync code, subscribes to battery events, opens the device, reads profile and macro names
 * from files under GearPath, and copies the device's DPI state into the editing fields. UI changes
 * go through the Dispatcher. Unloading runs on a second thread that reverses this and closes the
 * device, and each of the two threads aborts a still-running copy of the other.
 */
namespace UC_Dynamic
{
    using Microsoft.Win32;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using UC_Dynamic.Resources;

    public partial class UC_GM51W : UserControl
    {
        private System.Windows.Forms.Timer _viewClock_LOOP;
        private bool bPressShift = false;

        /// <summary>
        /// Maps each of the five button-setting radio buttons to the Path drawn for it, so a radio
        /// button can later look up its own highlight.
        /// </summary>
        public UC_GM51W()
        {
            InitializeComponent();

            // Dictionary.Add throws on a duplicate key, so each radio button may be added once.
            // Adding 5 before 4 has no effect on lookups.
            Dict_RadioToPath.Add(RadioButton_ButtonSetting1, _1);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting2, _2);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting3, _3);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting5, _5);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting4, _4);

            // The current and checked pairs both start on button 1, so both trackers hold a valid
            // radio button and path before any click.
            radioButton = radioButton_Checked = RadioButton_ButtonSetting1;
            path = path_Checked = Dict_RadioToPath[radioButton];

            // The slider runs from 1 to 260. Illumination shows the slider value times 100, so
            // this range appears as 100 to 26000 in the DPI text box.
            Slider_DPI_All._slider.Minimum = DPI_min;
            Slider_DPI_All._slider.Maximum = DPI_Max;

            _osd = new FloatingOSDWindow();
            // Both bitmaps come from the same file under the application base directory. The
            // Bitmap constructor throws if the file is missing, so the control cannot be built
            // without it.
            image = new Bitmap(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_OSD.png"));
            image_M_OSD = new Bitmap(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_OSD.png"));

            // These hold the primary screen's full bounds, taskbar area included, not the desktop
            // work area.
            WorkAreaWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            WorkAreaHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
        }

        RadioButton radioButton = null;
        System.Windows.Shapes.Path path = null;
        RadioButton radioButton_Checked = null;
        System.Windows.Shapes.Path path_Checked = null;
        Dictionary<RadioButton, System.Windows.Shapes.Path> Dict_RadioToPath = new Dictionary<RadioButton, System.Windows.Shapes.Path>();

        List<ComboData> ListData = new List<ComboData>();

        public List<ComboData> List_MacroName = new List<ComboData>();

        public bool ReadFeedbackData = false; // 取得數據要開啟，離開要關閉。
        public bool PowerSavingMode = false;
        private byte Profile_temp = 255;

        int DPI_min = 1;
        int DPI_Max = 260;
        int DPI_Max_50 = 520;
        int Zindex_temp = 0;
        bool bSelf = false;
        bool bFeedback = false;
        bool bReset = false;
        Thread Thread_Macro = null;
        bool IsEdit = false;

        RawInputDeviceStruct _RDS = null;

        FloatingOSDWindow _osd = null;

        public Bitmap image = null;
        public Bitmap image_M_10 = null;
        public Bitmap image_M_20 = null;
        public Bitmap image_M_30 = null;
        public Bitmap image_M_OSD = null;

        public double WorkAreaWidth = 0;
        public double WorkAreaHeight = 0;

        bool Profilechange = false;
        List<Thread> _ListThread = new List<Thread>();
        Thread Thread_ListTimer = null;
        int battery = 100;
        string StringBattery = "";
        int IntLoop = 0;
        bool OSDOnOff = false;
        byte Transparent = 0;
        int ShowTime = 0;
        Double DelayTime = 0;

        /// <summary>
        /// Shows the main window's loading popup, then runs Usercontrolload on a new thread so the
        /// device and file I/O stay off the UI thread.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            if (Thread_GM51W_load == null)
            {
                Thread_GM51W_load = new Thread(Usercontrolload);
                Thread_GM51W_load.Start();
            }
            else
            {
                // Aborts a still-running unload before the new load starts, so its CloseDevice and
                // thread aborts cannot act on the device the new load is opening.
                if (Thread_GM51W_Unload.IsAlive)
                    Thread_GM51W_Unload.Abort();
                Thread_GM51W_load = new Thread(Usercontrolload);
                Thread_GM51W_load.Start();
            }
        }
        bool firstload = true;
        public Thread Thread_GM51W_Unload = null;
        public Thread Thread_GM51W_load = null;
        /// <summary>
        /// Runs on a background thread. The order matters: the device is initialised and its
        /// profile read before that profile is used as the combo index and the MouseData index
        /// further down.
        /// </summary>
        void Usercontrolload()
        {
            // Stops any reset still in progress so it cannot write to the device while this load
            // reads from it.
            if (Thread_Reset != null)
            {
                if (Thread_Reset.IsAlive)
                    Thread_Reset.Abort();
                Thread_Reset = null;
            }

            this.Dispatcher.Invoke(() =>
            {
                Canvas_LEDSleepMode.Visibility = System.Windows.Visibility.Visible;
                Canvas_Battery.Visibility = System.Windows.Visibility.Visible;
            });

            // Each connection type sends its own LED sync code. The LED sleep panel is hidden when
            // wired and shown for the dongle. Only these two types subscribe to battery events.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM51W_Mouse:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D5B");
                    this.Dispatcher.Invoke(() =>
                    {
                        Canvas_LEDSleepMode.Visibility = System.Windows.Visibility.Collapsed;
                    });
                    DataCenter._MainWindow.Device_Mouse_GM51W.Handler_Battery += DataIn_Battery;
                    break;
                case MainWindow.EnumMouseType.GM51W_Dongle:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D5C");
                    this.Dispatcher.Invoke(() =>
                    {
                        Canvas_LEDSleepMode.Visibility = System.Windows.Visibility.Visible;
                    });

                    DataCenter._MainWindow.Device_Mouse_GM51W.Handler_Battery += DataIn_Battery;
                    break;
            }

            // Init runs only when no reader thread exists. Unload and disconnect set
            // Thread_ReadInput to null, so the next load starts the reader again.
            if (DataCenter._MainWindow.Device_Mouse_GM51W.Thread_ReadInput == null)
            {
                DataCenter._MainWindow.Device_Mouse_GM51W.Init();
            }
            DataCenter._MainWindow.Device_Mouse_GM51W.EnableRemoteControl();
            DataCenter._MainWindow.Device_Mouse_GM51W.GetProfile();

            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM51W_Mouse:
                    // The battery query runs on the thread pool, with true for the dongle and
                    // false when wired. Its result comes back later through DataIn_Battery.
                    Task.Run(() =>
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.GetBattery(false);
                    });
                    break;
                case MainWindow.EnumMouseType.GM51W_Dongle:
                    Task.Run(() =>
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.GetBattery(true);
                    });
                    break;
            }
            this.Dispatcher.Invoke(() =>
            {
                Label_Version.Text = (this.TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_GM51W.Version;
            });
            // Creates the per-type folder so the Gear files read below have a directory to live
            // in.
            DirectoryDetect();

            this.Dispatcher.Invoke(() =>
            {
                ComboBox_MacroSwitch.ItemsSource = null;
            });

            // Macro names load on the thread pool while this thread reads the profile names. The
            // wait loop below checks for the result.
            Task.Run(() =>
            {
                List_MacroName.Clear();
                // Reads up to 30 lines, one per macro slot. An empty line is replaced by the
                // localized "Macro" prefix plus the slot number, for example "…Macro_" + 7. Past
                // the end of the file ReadLine returns null, which is not equal to "", so those
                // slots are added with a null Value.
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                {
                    using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                    {
                        for (int i = 1; i <= 30; i++)
                        {
                            string line = sr.ReadLine();
                            if (line != "")
                                List_MacroName.Add(new ComboData() { Value = line });
                            else List_MacroName.Add(new ComboData() { Value = (this.TryFindResource("T_String_Macro_") as string) + i });
                        }
                        sr.Close();
                    }
                }
                else
                {
                    for (int i = 1; i <= 30; i++)
                    {
                        List_MacroName.Add(new ComboData() { Value = (this.TryFindResource("T_String_Macro_") as string) + i });
                    }
                }
            });

            ListData.Clear();
            // The profile file holds three names, read as slots 1 to 3. An empty line falls back
            // to the localized profile prefix plus the slot number.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                {
                    for (int i = 1; i < 4; i++)
                    {
                        string line = sr.ReadLine();
                        if (line != "")
                            ListData.Add(new ComboData() { Value = line });
                        else ListData.Add(new ComboData() { Value = (this.TryFindResource("T_String_Profile_") as string) + i.ToString() });
                    }
                    sr.Close();
                }
            }
            else
            {
                for (int i = 1; i < 4; i++)
                {
                    ListData.Add(new ComboData() { Value = (this.TryFindResource("T_String_Profile_") as string) + i.ToString() });
                }
            }

            // Setting ItemsSource to null first makes the combo box rebind even though ListData is
            // the same list instance as before.
            this.Dispatcher.Invoke(() =>
            {
                ComboBox_Profile.ItemsSource = null;
                ComboBox_Profile.ItemsSource = ListData;
                ComboBox_Profile.DisplayMemberPath = "Value";
            });

            // Waits at most about 100 ms (10 × 10 ms) for the macro task to reach 30 entries, then
            // goes on regardless. A List does not raise change notifications, so names added after
            // binding do not show until the combo rebinds.
            int loop = 0;
            while (List_MacroName.Count < 30)
            {
                Thread.Sleep(10);
                loop++;
                if (loop >= 10)
                {
                    break;
                }
            }

            this.Dispatcher.Invoke(() =>
            {
                ComboBox_MacroSwitch.ItemsSource = List_MacroName;
                ComboBox_MacroSwitch.DisplayMemberPath = "Value";
                ComboBox_MacroSwitch.SelectedIndex = 0;
                // The profile index reported by the device selects the matching entry among the
                // three profile names.
                ComboBox_Profile.SelectedIndex = (int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile;
                Macro_Apply.Visibility = Visibility.Collapsed;
                Button_Apply.Visibility = Visibility.Visible;
            });

            // Sets the stored and temp DPI level to the level the device reports, and points the
            // temp DPI and zoom fields at the current data. Edits then start from the device
            // state.
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_cur;
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData_temp = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData;
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData_Zoom_temp = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData_Zoom;
            this.Dispatcher.Invoke(() =>
            {
                UILoadDataFromProfile_DPI_New();
            });

            this.Dispatcher.Invoke(() =>
            {
                // Checking the buttons tab raises its Checked handler if the tab was not already
                // checked, which turns off sensor polling.
                RadioButton_Buttons.IsChecked = true;
                RadioButton_ButtonSetting1.IsChecked = true;
                OSD_Alert_Message.Visibility = Visibility.Collapsed;

                ComboBox_1_Multimedia.SelectedIndex = 0;
                ComboBox_1_DPIButton.SelectedIndex = 0;
                ComboBox_1_MouseButton.SelectedIndex = 0;
            });
            firstload = false;
        }

        /// <summary>
        /// Runs teardown on a new thread. If an unload is already running, it is aborted and
        /// started again from the beginning.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Thread_GM51W_Unload == null)
            {
                Thread_GM51W_Unload = new Thread(UsercontrolUnload);
                Thread_GM51W_Unload.Start();
            }
            else
            {
                if (Thread_GM51W_Unload.IsAlive)
                    Thread_GM51W_Unload.Abort();
                Thread_GM51W_Unload = null;
                Thread_GM51W_Unload = new Thread(UsercontrolUnload);
                Thread_GM51W_Unload.Start();
            }
        }
        /// <summary>
        /// The order matters. Polling and battery events stop first, and the reader is aborted and
        /// set to null so the next load calls Init. The LED sync is cleared with an empty code and
        /// the worker threads are stopped, and only then is the device closed.
        /// </summary>
        void UsercontrolUnload()
        {
            ReadFeedbackData = false;
            DataCenter._MainWindow.Device_Mouse_GM51W.Handler_Battery -= DataIn_Battery;

            if (DataCenter._MainWindow.Device_Mouse_GM51W.Thread_ReadInput != null)
            {
                if (DataCenter._MainWindow.Device_Mouse_GM51W.Thread_ReadInput.IsAlive)
                    DataCenter._MainWindow.Device_Mouse_GM51W.Thread_ReadInput.Abort();
                DataCenter._MainWindow.Device_Mouse_GM51W.Thread_ReadInput = null;
            }

            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
            if (DataCenter._MainWindow.Thread_Mouse != null)
            {
                if (DataCenter._MainWindow.Thread_Mouse.IsAlive)
                    DataCenter._MainWindow.Thread_Mouse.Abort();

                DataCenter._MainWindow.Thread_Mouse = null;
            }

            // Aborts a load still in progress so it cannot keep using the device after
            // CloseDevice.
            if (Thread_GM51W_load != null)
            {
                if (Thread_GM51W_load.IsAlive)
                    Thread_GM51W_load.Abort();
                Thread_GM51W_load = null;
            }
            DataCenter._MainWindow.Device_Mouse_GM51W.CloseDevice();
        }

        int Batterycheck = 0;
        public Thread Thread_GM51 = null;
        /// <summary>
        /// A reading of 0 or 100 is treated as doubtful and triggers one new query before anything
        /// is shown. Batterycheck makes this happen only once. Example: 0 arrives with Batterycheck
        /// 0, so it is set to 1 and the battery is queried again. If the next event is 0 again, the
        /// else branch runs, resets the flag and shows 0. A reading of 57 is shown at once.
        /// </summary>
        private void DataIn_Battery(object sender, EventArgs e)
        {
            if (DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur == 0 && Batterycheck == 0)
            {
                Batterycheck = 1;
                switch (DataCenter._MainWindow.MouseType)
                {
                    case MainWindow.EnumMouseType.GM51W_Mouse:
                        DataCenter._MainWindow.Device_Mouse_GM51W.GetBattery(false);
                        break;
                    case MainWindow.EnumMouseType.GM51W_Dongle:
                        DataCenter._MainWindow.Device_Mouse_GM51W.GetBattery(true);
                        break;
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur == 100 && Batterycheck == 0)
            {
                Batterycheck = 1;
                switch (DataCenter._MainWindow.MouseType)
                {
                    case MainWindow.EnumMouseType.GM51W_Mouse:
                        DataCenter._MainWindow.Device_Mouse_GM51W.GetBattery(false);
                        break;
                    case MainWindow.EnumMouseType.GM51W_Dongle:
                        DataCenter._MainWindow.Device_Mouse_GM51W.GetBattery(true);
                        break;
                }
            }
            else
            {
                Batterycheck = 0;
                // InvokeAsync keeps the device event thread from waiting on the UI. Both the
                // button page and the main page get the value, and only the main text gets a "%".
                this.Dispatcher.InvokeAsync(() =>
                {
                    Textblock_Battery_ButtonPage.Text = "" + DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur;
                    Bar_Battery_ButtonPage.Value = DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur;

                    Bar_Battery.Value = DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur;
                    TextBlock_Battery.Text = "" + DataCenter._MainWindow.Device_Mouse_GM51W.Battery_cur + "%";
                }
                 );
            }
        }

        /// <summary>
        /// Called from elsewhere. While ReadFeedbackData is on, it reads the sensor and, if the
        /// device's DPI level has changed, updates the DPI controls. It then sleeps 500 ms on the
        /// calling thread. The check for a lost connection runs on every call.
        /// </summary>
        public void Illumination()
        {
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Dongle ||
                DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Mouse)
            {
                if (ReadFeedbackData)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51W.GetSensor();
                    this.Dispatcher.Invoke(() =>
                    {
                        // Acts only when the level reported by the device differs from the stored
                        // level, so an unchanged level causes no UI writes.
                        if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_cur != DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel)
                        {
                            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Mouse && DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Dongle)
                                return;
                            ComboBox_DPISwitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_cur;
                            // The slider shows the stored DPI entry plus one, and the text shows
                            // slider times 100. Example: entry 15 gives slider 16 and the text
                            // "1600".
                            Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_cur] + 1;
                            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
                            // Storing the reported level here makes the next poll see no
                            // difference, so the same change is not applied twice.
                            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_cur;
                            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData_temp = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData;
                            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData_Zoom_temp = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData_Zoom;
                        }
                    });
                    Thread.Sleep(500);
                }

            }
            // If the device has dropped, the reader thread is aborted and set to null, so the next
            // load calls Init again.
            if (!DataCenter._MainWindow.Device_Mouse_GM51W.IsDeviceConnect())
                if (DataCenter._MainWindow.Device_Mouse_GM51W.Thread_ReadInput != null)
                {
                    if (DataCenter._MainWindow.Device_Mouse_GM51W.Thread_ReadInput.IsAlive)
                        DataCenter._MainWindow.Device_Mouse_GM51W.Thread_ReadInput.Abort();
                    DataCenter._MainWindow.Device_Mouse_GM51W.Thread_ReadInput = null;
                }
        }

        /// <summary>
        /// Creates the per-type folder under GearPath if it is missing, so the macro and profile
        /// files have a directory.
        /// </summary>
        void DirectoryDetect()
        {
            if (!Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString()))
                Directory.CreateDirectory(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString());
        }

        Rect Rect_Caret;
        System.Windows.Point Point_Caret;
        Thread Thread_Reset = null;
        bool IsReset = false;

        Thread Thread_Marco = null;
        Thread Thread_Button = null;
        Thread Thread_Profile = null;
        bool GetTextBoxFocus = false;
        Thread Thread_Sensor = null;

        /// <summary>
        /// Switches to the button page and stops sensor polling. The macro record checkbox comes
        /// back only if the macro settings panel is still open. The rename checkbox comes back only
        /// when action index 4 is selected.
        /// </summary>
        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            ReadFeedbackData = false;

            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Collapsed;
            Canvas_GearMode.Visibility = Visibility.Collapsed;

            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Collapsed;
            GearMode_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
            if (ComboBox_1_ActionsSelector.SelectedIndex == 4)
                CheckBox_RenameMacro.Visibility = Visibility.Visible;
        }

        private Thread Thread_GearMode = null;
        /// <summary>
        /// Switches to the sensor page and hides all macro controls. ReadFeedbackData is set last,
        /// after the page change, so Illumination starts polling the sensor.
        /// </summary>
        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Collapsed;
            Canvas_Sensor.Visibility = Visibility.Visible;
            Canvas_GearMode.Visibility = Visibility.Collapsed;

            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Visible;
            GearMode_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;

            CheckBox_RenameMacro.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            ReadFeedbackData = true;
        }
    }
}
