/*
 * Drives a WPF settings page for a wireless mouse that can connect either directly or through a
 * dongle. The constructor wires the button-setting radio buttons to their highlight shapes and
 * loads the on-screen-display images. The Loaded and Unloaded events each hand their work to a
 * background thread, and a thread still running from an earlier call is aborted first. The loader
 * talks to the device and migrates per-user name files on that worker thread, and it sends every
 * control change back to the UI thread through Dispatcher.Invoke. The fields firstload and the
 * Thread_* handles carry state between these steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM51W Product Device 
    /// </summary>
    public partial class UC_GM51W_New : System.Windows.Controls.UserControl
    {

        private bool bPressShift = false;
        private System.Windows.Controls.RadioButton radioButton;
        private System.Windows.Shapes.Path path;
        private System.Windows.Controls.RadioButton radioButton_Checked;
        private System.Windows.Shapes.Path path_Checked;
        private System.Windows.Shapes.Path Line;
        private System.Windows.Shapes.Path Line_Check;
        public bool ReadFeedbackData = false;
        public bool PowerSavingMode = false;
        private int Zindex_temp;
        private bool bSelf = false;
        public bool bFeedback = false;
        private bool bReset = false;
        /// <summary>
        /// Maps each button-setting radio button to the Path shape drawn for it. The constructor
        /// registers the five buttons, and looking up any other button throws KeyNotFoundException.
        /// </summary>
        private Dictionary<System.Windows.Controls.RadioButton, System.Windows.Shapes.Path> Dict_RadioToPath = new Dictionary<System.Windows.Controls.RadioButton, System.Windows.Shapes.Path>();
        /// <summary>
        /// Holds the same five keys as Dict_RadioToPath but maps them to connector lines, so both
        /// lookups in the constructor succeed for the same button.
        /// </summary>
        private Dictionary<System.Windows.Controls.RadioButton, System.Windows.Shapes.Path> Dict_RadioToLine = new Dictionary<System.Windows.Controls.RadioButton, System.Windows.Shapes.Path>();

        private List<ComboData> ListData = new List<ComboData>();
        public List<ComboData> List_MacroName = new List<ComboData>();
        private Thread Thread_Macro;
        private bool IsEdit = false;

        /// <summary>
        /// 255 lies outside the profile indices 0 to 2 that the loader's switch handles, so this
        /// starting value cannot equal any real profile.
        /// </summary>
        private byte Profile_temp = 255;

        private int DPI_min = 1;
        private int DPI_Max = 260;
        private int DPI_Max_50 = 520;
        string devicename = string.Empty;
        private List<Thread> _ListThread = new List<Thread>();

        private RawInputDeviceStruct _RDS = new RawInputDeviceStruct();

        private int battery = 100;
        string StringBattery = "";

        /// <summary>
        /// Set to false only at the very end of a loader run that finishes without an exception. A
        /// failed or aborted load leaves it true.
        /// </summary>
        private bool firstload = true;

        private FloatingOSDWindow _osd;

        public System.Drawing.Bitmap image;
        public System.Drawing.Bitmap image_M_10;
        public System.Drawing.Bitmap image_M_20;
        public System.Drawing.Bitmap image_M_30;
        public System.Drawing.Bitmap image_M_OSD;

        public double WorkAreaWidth;
        public double WorkAreaHeight;

        private bool Profilechange;
        private Thread Thread_ListTimer;
        private System.Windows.Forms.Timer _viewClock_LOOP;
        private int IntLoop;
        private bool OSDOnOff;
        private byte Transparent;
        private int ShowTime;
        private double DelayTime;
        public Thread Thread_GM51W_Unload;
        public Thread Thread_GM51W_load;
        private bool b_return;
        private int Batterycheck;
        public Thread Thread_GM51;
        public bool Re_Illumination;
        public bool Illumination_Status;
        private Thread Thread_Reset;
        private bool IsReset;
        private Thread Thread_Marco;
        private Thread Thread_Button;
        private Thread Thread_Profile;
        private bool GetTextBoxFocus;
        private System.Windows.Rect Rect_Caret;
        private System.Windows.Point Point_Caret;
        private Thread Thread_Sensor;
        private Thread Thread_GearMode;
        private Thread Thread_Power;

        /// <summary>
        /// Runs on the UI thread, so the generated controls exist here, and every later reference
        /// to them depends on InitializeComponent having run first.
        /// </summary>
        public UC_GM51W_New()
        {
            InitializeComponent();
            #region Init
            // Insertion order does not matter for lookup. Only the set of keys does, and it must
            // match Dict_RadioToLine.
            Dict_RadioToPath.Add(RadioButton_ButtonSetting1, _1);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting2, _2);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting3, _3);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting5, _5);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting4, _4);

            Dict_RadioToLine.Add(RadioButton_ButtonSetting1, Line_1);
            Dict_RadioToLine.Add(RadioButton_ButtonSetting2, Line_2);
            Dict_RadioToLine.Add(RadioButton_ButtonSetting3, Line_3);
            Dict_RadioToLine.Add(RadioButton_ButtonSetting5, Line_5);
            Dict_RadioToLine.Add(RadioButton_ButtonSetting4, Line_4);

            // The current and checked references all start on button 1, which matches the button
            // the loader checks later.
            radioButton = radioButton_Checked = RadioButton_ButtonSetting1;
            path = path_Checked = Dict_RadioToPath[radioButton];
            Line = Line_Check = Dict_RadioToLine[radioButton];


            _osd = new FloatingOSDWindow();
            // If a bitmap file is missing, the Bitmap constructor throws and the error is logged.
            // Any image after the failing one stays null, because the rest of the try block is
            // skipped.
            try
            {
                image = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Device/GM41W/mouse_OSD.png"));
                image_M_10 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Device/OSD/Mouse/GM51W/mouse_10.png"));
                image_M_20 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Device/OSD/Mouse/GM51W/mouse_10.png"));
                image_M_30 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Device/OSD/Mouse/GM51W/mouse_10.png"));
                image_M_OSD = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Device/GM41W/mouse_OSD.png"));
            }
            catch (Exception ee)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(ee.Message);
            }

            // Screen.Bounds covers the whole primary monitor, including any taskbar, and other
            // monitors are not considered.
            WorkAreaWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            WorkAreaHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            #endregion
        }

        /// <summary>
        /// Shows the main window's loading popup on the UI thread before the worker starts, and the
        /// worker hides it again when it finishes.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Visible;

            if (Thread_GM51W_load == null)
            {
                Thread_GM51W_load = new Thread(Usercontrolload);
                Thread_GM51W_load.Start();
            }
            else
            {
                // An earlier loader still running is aborted so that two loaders never touch the
                // device and the combo boxes at the same time. The aborted one ends in the
                // ThreadAbortException branch of Usercontrolload.
                if (Thread_GM51W_load.IsAlive)
                {
                    Thread_GM51W_load.Abort();
                }
                Thread_GM51W_load = new Thread(Usercontrolload);
                Thread_GM51W_load.Start();
            }



        }

        /// <summary>
        /// Runs on a worker thread, so every UI change below goes through Dispatcher.Invoke. The
        /// steps run in order: module load, reset cleanup, connection-specific setup, device init,
        /// profile, battery and version reads, name-data migration and defaults, combo binding,
        /// then waiting for the profile thread before the popup is hidden.
        /// </summary>
        private void Usercontrolload()
        {
            // The profile and macro module load is called inside the try block below.

            #region Init
            try
            {
                UC_ProfileandMacroModule_Load();

                DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.MouseType.ToString() + "Page initialization");

                #region App Init

                // A reset thread left over from an earlier run is aborted and cleared before the
                // device is set up again.
                if (Thread_Reset != null)
                {
                    if (Thread_Reset.IsAlive)
                    {
                        Thread_Reset.Abort();
                    }
                    Thread_Reset = null;
                }

                // The sleep-mode canvas is first made visible. The wired case then hides it, the
                // dongle case keeps it, and any other mouse type leaves it visible with no battery
                // handler subscribed.
                this.Dispatcher.Invoke(() =>
                {
                    Canvas_LEDSleepMode.Visibility = System.Windows.Visibility.Visible;
                });

                switch (DataCenter._MainWindow.MouseType)
                {
                    case MainWindow.EnumMouseType.GM51W_Mouse:
                        // Each connection type passes its own fixed code string to the light-sync
                        // call, and the DPI-sync command is the same in both cases.
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D5B");

                        this.Dispatcher.Invoke(() =>
                        {
                            Canvas_LEDSleepMode.Visibility = System.Windows.Visibility.Hidden;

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

                // Init runs only when the device has no input-reading thread, so reopening the
                // page does not initialize an already running device again.
                if (DataCenter._MainWindow.Device_Mouse_GM51W.Thread_ReadInput == null)
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.MouseType.ToString() + "Device Init");
                    DataCenter._MainWindow.Device_Mouse_GM51W.Init();
                }


                DataCenter._MainWindow.ProgramLogMessagePrint("Read Profile");
                // GetProfile is called after remote control is enabled. The Profile value used
                // later to select the profile combo is read after this call.
                DataCenter._MainWindow.Device_Mouse_GM51W.EnableRemoteControl();
                DataCenter._MainWindow.Device_Mouse_GM51W.GetProfile();

                DataCenter._MainWindow.ProgramLogMessagePrint("Read FW version and battery value");
                // The battery read takes true for the dongle and false for the direct connection.
                // Other mouse types skip the read.
                switch (DataCenter._MainWindow.MouseType)
                {
                    case MainWindow.EnumMouseType.GM51W_Mouse:
                        DataCenter._MainWindow.Device_Mouse_GM51W.GetBattery(false);
                        break;
                    case MainWindow.EnumMouseType.GM51W_Dongle:
                        DataCenter._MainWindow.Device_Mouse_GM51W.GetBattery(true);
                        break;
                }

                this.Dispatcher.Invoke(() =>
                {
                    // If the resource is missing, the as-cast yields null, and string
                    // concatenation treats null as empty, leaving only the version text.
                    Label_Version.Text = (this.TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_GM51W.Version;
                });
                DataCenter._MainWindow.ProgramLogMessagePrint("Finish，current FW version : " + DataCenter._MainWindow.Device_Mouse_GM51W.Version);
                #endregion

                #region NameData
                DataCenter._MainWindow.ProgramLogMessagePrint("set Marco and Profile name list");
                this.Dispatcher.Invoke(() =>
                {
                    // Both combo sources are cleared before the name arrays are rebuilt, so
                    // neither combo shows stale lists while this runs.
                    MacroModule.ComboBox_MacroSwitch.ItemsSource = null;
                    ProfileModule.ComboBox_Profile.ItemsSource = null;

                });

                // The current Windows user's SID string makes the saved-data folders per user. The
                // folder name is GearPath + SID + "_" + devicename.
                var userWindowsIdentityUser = WindowsIdentity.GetCurrent().User;
                var userId = userWindowsIdentityUser.Value;
                string temp_Path;


                // Migration runs when either older folder exists. For example, with GearPath "G\",
                // SID "S" and devicename "D", it checks "G\S_D_Mouse" and "G\S_D_Dongle" and
                // copies into "G\S_D\D.json". GearPath is joined without a separator, so it must
                // already end with one.
                if (Directory.Exists(DataCenter._MainWindow.GearPath + userId + "_" + devicename + "_Mouse") || Directory.Exists(DataCenter._MainWindow.GearPath + userId + "_" + devicename + "_Dongle"))
                {
                    temp_Path = DataCenter._MainWindow.GearPath + userId + "_" + devicename;
                    string gearsaveprofileJSON = temp_Path + "\\" + devicename + ".json";
                    //id目錄底下有找到繼承的MOUSE或Dongle檔，將其轉移至新的ID_productname目錄
                    //兩個都需要查
                    //1.查MOUSE檔有沒有，有的話複製
                    //2.查Dongle有沒有，沒有的話再複製Dongle
                    if (!Directory.Exists(temp_Path))
                    {
                        // The target folder is created before File.Copy, because copying into a
                        // folder that does not exist throws.
                        Directory.CreateDirectory(temp_Path);
                    }
                    string OldMousePath = temp_Path + "_" + "Mouse";


                    string OldDonglePath = temp_Path + "_" + "Dongle";

                    // The Mouse file wins over the Dongle file: the Dongle copy happens only when
                    // no Mouse json exists. The existing translated note says to check Dongle
                    // when Mouse is missing, which is what the else-if does.
                    string gearsaveprofileMouseJSON = OldMousePath + "\\" + devicename + "_" + "Mouse.json";
                    if (File.Exists(gearsaveprofileMouseJSON))
                    {
                        File.Copy(gearsaveprofileMouseJSON, gearsaveprofileJSON, true);
                        DataCenter._MainWindow.ProgramLogMessagePrint("Exist Mouse.josn, Copy Mouse.json to new dir");
                    }
                    else if (Directory.Exists(OldDonglePath))
                    {
                        string gearsaveprofileDongleJSON = OldDonglePath + "\\" + devicename + "_" + "Dongle.json";
                        if (File.Exists(gearsaveprofileDongleJSON))
                            File.Copy(gearsaveprofileDongleJSON, gearsaveprofileJSON, true);
                        DataCenter._MainWindow.ProgramLogMessagePrint("Doesn't exist Mouse.josn, Copy Dongle.json to new dir");
                    }


                    //然後把舊的目錄刪掉。
                    if (Directory.Exists(OldMousePath))
                    {
                        Directory.Delete(OldMousePath, true);
                        DataCenter._MainWindow.ProgramLogMessagePrint("Delete Mouse.json old dir");
                    }
                    if (Directory.Exists(OldDonglePath))
                    {
                        Directory.Delete(OldDonglePath, true);
                        DataCenter._MainWindow.ProgramLogMessagePrint("Delete Dongle.json old dir");
                    }
                }

                // With no per-user folder, names come from the per-type files under
                // GearPath\<MouseType>\ when present. Otherwise numbered default names are used.
                if (!Directory.Exists(DataCenter._MainWindow.GearPath + userId + "_" + devicename))
                {
                    if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                    {
                        using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                        {
                            // Reads up to 30 lines, one per macro. A non-empty line sets both the
                            // stored and the shown name. An empty line keeps the stored name and
                            // shows the localized default, so an empty third line shows "<Macro
                            // text> 3".
                            for (int i = 1; i <= 30; i++)
                            {
                                string text = sr.ReadLine();
                                if (text != "")
                                {
                                    DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.MacroName[i - 1] = text;
                                    DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName[i - 1] = text;
                                }
                                else
                                {
                                    DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName[i - 1] = (this.TryFindResource("T_String_Macro_") as string) + " " + i.ToString();
                                }
                            }
                            sr.Close();
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= 30; i++)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName[i - 1] = (this.TryFindResource("T_String_Macro_") as string) + " " + i.ToString();
                        }
                    }
                    if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                    {
                        using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                        {
                            // The same pattern for three profile names, where i runs 1 to 3 and
                            // index i - 1 selects the slot.
                            for (int i = 1; i < 4; i++)
                            {
                                string text = sr.ReadLine();
                                if (text != "")
                                {
                                    DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.ProfileName[i - 1] = text;
                                    DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.ProfileName[i - 1] = text;

                                }
                                else
                                {

                                    DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.ProfileName[i - 1] = (this.TryFindResource("T_String_Profile_") as string) + " " + i.ToString();
                                }
                            }
                            sr.Close();
                        }
                    }
                    else
                    {
                        for (int i = 1; i < 4; i++)
                        {

                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.ProfileName[i - 1] = (this.TryFindResource("T_String_Profile_") as string) + " " + i.ToString();
                        }
                    }

                    // Saves DeviceNameData rather than the shown copy, so the placeholder names
                    // are never written to disk.
                    NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData);
                }
                else
                {

                    // With an existing folder, the saved names are loaded. Each of the three
                    // 30-entry macro lists and the three profile names are copied into the shown
                    // arrays, and empty entries are replaced by defaults numbered from 1.
                    DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData = NameDataManagement.GetNameData(devicename);

                    for (int i = 0; i < 30; i++)
                    {
                        if (DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.MacroName[i] != "")
                        {
                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName[i] = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.MacroName[i];
                        }
                        else
                        {

                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName[i] = (this.TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                        }
                    }
                    for (int i = 0; i < 30; i++)
                    {
                        if (DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.MacroName_2[i] != "")
                        {
                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName_2[i] = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.MacroName_2[i];
                        }
                        else
                        {

                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName_2[i] = (this.TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                        }
                    }
                    for (int i = 0; i < 30; i++)
                    {
                        if (DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.MacroName_3[i] != "")
                        {
                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName_3[i] = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.MacroName_3[i];
                        }
                        else
                        {

                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName_3[i] = (this.TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                        }
                    }
                    for (int i = 0; i < 3; i++)
                    {

                        if (DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.ProfileName[i] != "")
                        {
                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.ProfileName[i] = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.ProfileName[i];
                        }
                        else
                        {

                            DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.ProfileName[i] = (this.TryFindResource("T_String_Profile_") as string) + " " + (i + 1).ToString();
                        }
                    }
                }

                this.Dispatcher.Invoke(() =>
                {
                    // The profile list is bound in its own Invoke before the next one sets
                    // SelectedIndex, so the index refers to items that are already there.
                    ProfileModule.ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.ProfileName;
                });
                this.Dispatcher.Invoke(() =>
                {

                    //profile list.
                    ProfileModule.ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM51W.Profile;
                    //macro list.
                    switch (ProfileModule.ComboBox_Profile.SelectedIndex)
                    {
                        case 0:
                            MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName;
                            break;
                        case 1:
                            MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName_2;
                            break;
                        case 2:
                            MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName_3;
                            break;
                    }

                    //macro list 位置 0
                    MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;





                    // After a load, the macro apply control is hidden and the general apply button
                    // is shown.
                    Macro_Apply.Visibility = System.Windows.Visibility.Hidden;
                    Button_Apply.Visibility = System.Windows.Visibility.Visible;
                });
                #endregion

                this.Dispatcher.Invoke(() =>
                {
                    // Checks the Buttons tab and button setting 1, matching the initial
                    // radioButton and path references set in the constructor.
                    RadioButton_Buttons.IsChecked = true;

                    RadioButton_ButtonSetting1.IsChecked = true;

                    OSD_Alert_Message.Visibility = System.Windows.Visibility.Hidden;

                    ComboBox_1_Multimedia.SelectedIndex = 0;
                    ComboBox_1_DPIButton.SelectedIndex = 0;
                    ComboBox_1_MouseButton.SelectedIndex = 0;
                });

                // Polls every 10 ms until the profile thread ends, so the loading popup stays up
                // while it runs. The wait has no time limit if that thread never ends.
                while (Thread_Profile != null && Thread_Profile.IsAlive)
                {
                    Thread.Sleep(10);
                }

                this.Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Hidden;
                });

                firstload = false;

                DataCenter._MainWindow.ProgramLogMessagePrint("Page init Finish");

            }
            catch (Exception ee)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(" [GM51W Usercontrolload ERROR] | " + ee.Message);
                // ThreadAbortException arrives here when Loaded or Unloaded aborts this thread.
                // The popup is left alone in that case because the replacement loader shows and
                // hides it itself.
                if (!(ee is ThreadAbortException))
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Hidden;
                    });
                }
            }
            #endregion
        }

        /// <summary>
        /// Stops any macro recording on the UI thread first, then runs UsercontrolUnload on a
        /// worker thread.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // An active recording is ended so its hooks are removed with the page.
            if (CheckBox_MacroRecord.IsChecked == true)
            {
                HookHandle.Mouse_MacroStop = true;
                CheckBox_MacroRecord.IsChecked = false;
            }

            // Uses the same replace-the-thread pattern as UserControl_Loaded. An unload still
            // running is aborted before a fresh one starts, so only one unload thread is active.
            if (Thread_GM51W_Unload == null)
            {
                Thread_GM51W_Unload = new Thread(UsercontrolUnload);
                Thread_GM51W_Unload.Start();
            }
            else
            {
                if (Thread_GM51W_Unload.IsAlive)
                {
                    Thread_GM51W_Unload.Abort();
                }
                Thread_GM51W_Unload = null;
                Thread_GM51W_Unload = new Thread(UsercontrolUnload);
                Thread_GM51W_Unload.Start();
            }
        }
    }
}
