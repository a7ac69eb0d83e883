using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using CS_CommonAPI;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GM31_GM31W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM31_GM31W : UserControl
    {
        #region -----Current Time-----
        //OSD
        public static int Showtime_30 = 20;
        /// <summary>
        /// The three static Showtime values (Showtime_30 is declared just above) hold the last
        /// accepted low-battery OSD times. The Timebox LostFocus handlers and SaveLowBatteryOSD
        /// keep each one in 5–60, and an empty or unparsable Timebox is put back to its Showtime
        /// value. The defaults of 30, 25 and 20 for _10, _20 and _30 match the values
        /// ResetLowBatteryOSD writes.
        /// </summary>
        public static int Showtime_20 = 25;
        public static int Showtime_10 = 30;

        private System.Windows.Forms.Timer _viewClock_LOOP;

        //Carte Rect
        System.Windows.Rect Rect_Caret;
        /// <summary>
        /// Rect_Caret is the caret rectangle in the text box's own coordinates, and Point_Caret is
        /// that text box's origin translated into Canvas_PopContent. ChangeCaretPos adds the two to
        /// place the drawn caret Border_Caret.
        /// </summary>
        System.Windows.Point Point_Caret;
        #endregion

        #region-----Undated-----
        /// <summary>
        /// Set on Shift key down and cleared on Shift key up. While it is true,
        /// TextBox_PreviewKeyDown rejects every key, so Shift plus a digit key cannot type its
        /// symbol.
        /// </summary>
        private bool bPressShift = false;        
        #endregion

        /// <summary>
        /// radioButton and path follow the button-setting radio under the pointer and fall back to
        /// RadioButton_ButtonSetting1 when the pointer leaves. radioButton_Checked and path_Checked
        /// hold the last selection CheckButtonL accepted, and the code returns to them when a
        /// change is refused.
        /// </summary>
        RadioButton radioButton = null;
        System.Windows.Shapes.Path path = null;
        RadioButton radioButton_Checked = null;
        System.Windows.Shapes.Path path_Checked = null;
        /// <summary>
        /// Maps each button-setting radio to the Path that highlights it on the mouse picture; the
        /// order of its entries also gives each radio its slot number.
        /// </summary>
        Dictionary<RadioButton, System.Windows.Shapes.Path> Dict_RadioToPath=new Dictionary<RadioButton, System.Windows.Shapes.Path>();

        //macro ListDevice
        public class ComboData
        {
            /// <summary>
            /// ComboData wraps one string so ComboBoxes can show it through DisplayMemberPath
            /// "Value". It raises no change notification, so the rename handlers detach
            /// ItemsSource, change Value and then attach the list again to refresh the text.
            /// </summary>
            public string Value { get; set; }
        }
        /// <summary>
        /// ListData holds the three profile names by profile index 0–2. List_MacroName holds the
        /// thirty macro names by slot 0–29, which is the same number a button stores in ButtonData
        /// when it is bound to a macro. Both lists are mirrored line by line in the _Profile and
        /// _Macro files.
        /// </summary>
        List<ComboData> ListData = new List<ComboData>(); // profile
        public List<ComboData> List_MacroName = new List<ComboData>(); // macro       

        /// <summary>
        /// When true, Illumination and Illumination_Loop read the sensor and move the DPI controls
        /// to the level the device reports. The code clears it around profile switches, sensor
        /// apply, reset and unload, so polling does not overwrite controls that are being changed.
        /// </summary>
        public bool ReadFeedbackData = false;
        public bool PowerSavingMode = false;
        private Byte Profile_temp = 0xff;

        /// <summary>
        /// The DPI slider works in steps of 100, so 1–120 covers 100–12000 DPI. The stored DPI byte
        /// is one less than the slider value: a stored 7 shows as slider 8 and text "800".
        /// </summary>
        private int DPI_min = 1;
        private int DPI_Max = 120;


        /// <summary>
        /// Holds the Z index StackPanel_Rename had before the macro editor pushed it to -1; Back,
        /// macro apply and reset put it back.
        /// </summary>
        private int Zindex_temp = 0;
        /// <summary>
        /// True while code sets CheckBox_LEDSleepMode from device data, so its Checked and
        /// Unchecked handlers do not show the on/off popup meant for user clicks.
        /// </summary>
        private bool bSelf = false;

        /// <summary>
        /// True while a rename text box is open for editing; TextBox_Rename_LostFocus hides the
        /// profile rename box only when this is false.
        /// </summary>
        private bool IsEdit = false;
        private RawInputDeviceStruct _RDS = null;
        /// <summary>
        /// Floating window used by Slider_OSD_Opacity_ValueChanged to preview the chosen
        /// low-battery OSD opacity.
        /// </summary>
        private FloatingOSDWindow _osd = null;
        /// <summary>
        /// Shared by all instances: the preview runs only while _ListDevice is empty, and _Color is
        /// set to red just before each preview.
        /// </summary>
        public static System.Drawing.Color _Color = System.Drawing.Color.Yellow;
        public static List<String> _ListDevice = new List<String>();
        /// <summary>
        /// image and image_M_OSD are both loaded from the same PNG in the constructor; the opacity
        /// slider handler points image at image_M_OSD before each preview.
        /// </summary>
        public System.Drawing.Bitmap image = null;
        public System.Drawing.Bitmap image_M_10 = null;
        public System.Drawing.Bitmap image_M_20 = null;
        public System.Drawing.Bitmap image_M_30 = null;
        public System.Drawing.Bitmap image_M_OSD = null;

        /// <summary>
        /// Width and height of the primary screen's Bounds, read once in the constructor.
        /// </summary>
        public double WorkAreaWidth = 0;
        public double WorkAreaHeight = 0;
        /// <summary>
        /// Set while a profile switch or reset moves Slider_OSD_Opacity, so the resulting
        /// ValueChanged skips the OSD preview. That handler clears it after one change, and the
        /// profile switch clears it again at its end.
        /// </summary>
        private Boolean Profilechange = false;

        private List<Thread> _ListThread = new List<Thread>();
        Thread Thread_ListTimer = null;

        private int battery = 100;

        String StringBattery = "";

        private int IntLoop = 0;

        /// <summary>
        /// SaveLowBatteryOSD fills OSDOnOff and Transparent before sending the OSD message.
        /// Transparent is the alpha byte for the slider's percent: 20, 40, 60, 80 and 100 map to
        /// 51, 102, 153, 204 and 255, which is percent × 255 / 100 (60 gives 153).
        /// </summary>
        private bool OSDOnOff = false;
        private byte Transparent = 0;
        private int ShowTime = 0;
        //Mouse Action
        double DelayTime = 0;

        /// <summary>
        /// True until the end of UserControl_Loaded. The DPI handlers skip while it is set, so
        /// giving the combos their first SelectedIndex does not bind a DPI action to a button or
        /// write DPI to the device.
        /// </summary>
        private bool firstload = true;

        #region-----Thread-----
        /// <summary>
        /// Worker that runs UsercontrolUnload after the control is unloaded. UserControl_Loaded
        /// aborts it if it still exists, so a late teardown cannot stop the input thread and remote
        /// control that the new load has just started.
        /// </summary>
        public Thread Thread_GM31_Unload = null;
        private Int32 Batterycheck = 0;
        /// <summary>
        /// Tells ChangeCaretPos whether to show Border_Caret; the text boxes' GotFocus sets it and
        /// LostFocus clears it.
        /// </summary>
        private bool GetTextBoxFocus = false;
        public Thread Thread_GM31 = null;
        /// <summary>
        /// True while ResetClick rebuilds the macro combo, so the SelectionChanged raised by its
        /// new ItemsSource and index does not bind a macro to the current button.
        /// </summary>
        bool bReset = false;
        #endregion

        #region-----Loading Setting-----
        /// <summary>
        /// Each Thread_* field is non-null while its apply or reset worker runs. The click handlers
        /// start a worker only when the field is null, so a second click in the meantime starts
        /// nothing. Each worker clears its own field from the UI thread when it ends.
        /// </summary>
        private Thread Thread_Button = null;
        /// <summary>
        /// True while UILoadDataFromProfile_DPI sets ComboBox_DPISwitch, so
        /// ComboBox_DPISwitch_SelectionChanged does not send that level back to the device.
        /// </summary>
        private bool bFeedback = false;

        private Thread Thread_Sensor = null;

        private Thread Thread_Macro = null;

        private Thread Thread_Reset = null;
        #endregion

        /// <summary>
        /// Builds only the state that does not depend on the connected type: the radio-to-path map,
        /// the first selected button, the DPI slider range, the OSD window, the bitmaps and the
        /// screen size. The bitmaps are resolved against the application base directory rather than
        /// the current directory. Everything type-specific waits for UserControl_Loaded.
        /// </summary>
        public UC_GM31_GM31W()
        {
            InitializeComponent();

            // The five entries are added in the order 1, 2, 3, 5, 4. Slot numbers come from
            // ElementAt(i) in this order, so slot 3 (code 0xB3) is RadioButton_ButtonSetting5 and
            // slot 4 (code 0xB4) is RadioButton_ButtonSetting4. Reordering these lines changes
            // which radio edits which button.
            Dict_RadioToPath.Add(RadioButton_ButtonSetting1, _1);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting2, _2);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting3, _3);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting5, _5);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting4, _4);
            // Hover state and checked state both start at button 1, so MouseLeave and a refused
            // selection in CheckButtonL have a target before the user clicks anything.
            radioButton = radioButton_Checked = RadioButton_ButtonSetting1;
            path = path_Checked = Dict_RadioToPath[radioButton];

            Slider_DPI_All._slider.Minimum = DPI_min;
            Slider_DPI_All._slider.Maximum = DPI_Max;

            _osd = new FloatingOSDWindow();

            image = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_OSD.png"));
            image_M_OSD = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_OSD.png"));


            WorkAreaWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            WorkAreaHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
        }
        #region-----Component Loading-----
        //Loaded and Unloaded
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs each time the control enters the tree, not only the first time.
            if (Thread_GM31_Unload != null)
            {
                Thread_GM31_Unload.Abort();
                Thread_GM31_Unload = null;
            }

            // Both optional canvases start hidden, and the switch shows them per type: battery for
            // both GM31W types, LED sleep mode only for GM31W_Dongle.
            Canvas_LEDSleepMode.Visibility = Visibility.Collapsed;
            Canvas_Battery.Visibility = Visibility.Collapsed;

            // The three cases differ in the LED sync id, picture, label, visible rows and the
            // margins of the angle-snap row. That row sits 179 px lower for GM31 (716 against 537)
            // than for the GM31W types.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM31:
                    // Registers the DPI sync LED command with a per-type id string;
                    // UsercontrolUnload sends the same command with an empty string.
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D31");
                    GM31_png.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/GM31.png"));
                    Mouse_Label.Text = @"CLUTCH GM31 LIGHTWEIGHT";
                    Textbolck_LiftSwitch.Visibility = Visibility.Visible;
                    ComboBox_LiftSwitch.Visibility = Visibility.Visible;

                    UI_LBOSD_Textblock.Visibility = Visibility.Collapsed;
                    CheckBox_LowbatteryOSD.Visibility = Visibility.Collapsed;

                    UI_Button_Battery_Icon.Visibility = Visibility.Collapsed;
                    UI_Button_Battery_Border.Visibility = Visibility.Collapsed;
                    UI_Button_Battery_ProgressBarBorder.Visibility = Visibility.Collapsed;
                    UI_Right_Line.Visibility = Visibility.Collapsed;

                    // For GM31 the OSD opacity and alert controls stay hidden; for the GM31W
                    // types, CheckBox_LowbatteryOSD shows or hides them.
                    if (Textblock_OSDOpacitySetting != null) Textblock_OSDOpacitySetting.Visibility = Visibility.Collapsed;
                    if (Button_OSDOpacitySetting != null) Button_OSDOpacitySetting.Visibility = Visibility.Collapsed;
                    if (Textblock_OSDAlertSetting != null) Textblock_OSDAlertSetting.Visibility = Visibility.Collapsed;
                    if (Button_OSDAlertSetting != null) Button_OSDAlertSetting.Visibility = Visibility.Collapsed;
                    if (OSDOpacity_Popup != null) OSDOpacity_Popup.Visibility = Visibility.Collapsed;
                    if (OSD_Alert_Message != null) OSD_Alert_Message.Visibility = Visibility.Collapsed;

                    Sensor_Left_Line.Margin = new Thickness(103, 716, 0, 0);
                    Textbolck_AngleSnap.Margin = new Thickness(103, 781, 0, 0);
                    CheckBox_AngleSnap.Margin = new Thickness(1139, 766, 0, 0);
                    break;

                case MainWindow.EnumMouseType.GM31W_Mouse:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3B");
                    GM31_png.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/GM31W.png"));
                    Mouse_Label.Text = @"CLUTCH GM31 LIGHTWEIGHT WIRELESS";
                    Canvas_Battery.Visibility = Visibility.Visible;
                    Textbolck_LiftSwitch.Visibility = Visibility.Collapsed;
                    ComboBox_LiftSwitch.Visibility = Visibility.Collapsed;

                    UI_LBOSD_Textblock.Visibility = Visibility.Visible;
                    CheckBox_LowbatteryOSD.Visibility = Visibility.Visible;

                    UI_Button_Battery_Icon.Visibility = Visibility.Visible;
                    UI_Button_Battery_Border.Visibility = Visibility.Visible;
                    UI_Button_Battery_ProgressBarBorder.Visibility = Visibility.Visible;
                    UI_Right_Line.Visibility = Visibility.Visible;

                    Sensor_Left_Line.Margin = new Thickness(103, 537, 0, 0);
                    Textbolck_AngleSnap.Margin = new Thickness(103, 602, 0, 0);
                    CheckBox_AngleSnap.Margin = new Thickness(1139, 592, 0, 0);
                    // Each wireless load adds one battery subscription, and UsercontrolUnload
                    // removes one for the same two types. The two must stay paired, or
                    // DataIn_Battery runs more than once per event.
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Handler_Battery += new System.EventHandler(DataIn_Battery);
                    break;

                case MainWindow.EnumMouseType.GM31W_Dongle:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3C");
                    GM31_png.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/GM31W.png"));
                    Mouse_Label.Text = @"CLUTCH GM31 LIGHTWEIGHT WIRELESS";
                    Canvas_LEDSleepMode.Visibility = Visibility.Visible;
                    Canvas_Battery.Visibility = Visibility.Visible;
                    Textbolck_LiftSwitch.Visibility = Visibility.Collapsed;
                    ComboBox_LiftSwitch.Visibility = Visibility.Collapsed;

                    UI_LBOSD_Textblock.Visibility = Visibility.Visible;
                    CheckBox_LowbatteryOSD.Visibility = Visibility.Visible;

                    UI_Button_Battery_Icon.Visibility = Visibility.Visible;
                    UI_Button_Battery_Border.Visibility = Visibility.Visible;
                    UI_Button_Battery_ProgressBarBorder.Visibility = Visibility.Visible;
                    UI_Right_Line.Visibility = Visibility.Visible;

                    Sensor_Left_Line.Margin = new Thickness(103, 537, 0, 0);
                    Textbolck_AngleSnap.Margin = new Thickness(103, 602, 0, 0);
                    CheckBox_AngleSnap.Margin = new Thickness(1139, 592, 0, 0);
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Handler_Battery += new System.EventHandler(DataIn_Battery);
                    break;
            }

            // Init runs only when no input thread exists. UsercontrolUnload and Illumination set
            // Thread_ReadInput to null after aborting it, so a reload starts reading again.
            if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Thread_ReadInput == null)
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Init();

            // Setting Remotecontrol to false before EnableRemoteControl is the same pairing this
            // control uses before every dongle polling-rate write.
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Remotecontrol = false;
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();

            // Reads the active profile into Profile, which the profile combo is set to further
            // down.
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetProfile();

            // The wired type asks for its firmware version and the wireless types ask for a
            // battery reading; the version label is filled in for every type from whatever Version
            // holds.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM31:
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetVersion();
                    break;

                case MainWindow.EnumMouseType.GM31W_Mouse:
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetBattery();
                    break;

                case MainWindow.EnumMouseType.GM31W_Dongle:
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetBattery();
                    break;
            }
            Label_Version.Text = (TryFindResource(@"T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Version;

            // ReadFeedbackData starts false and the unload sets it false. At this point the call
            // therefore normally only checks the connection and drops the input thread if the
            // device is gone.
            Illumination();

            // Creates the per-type name folder so the rename handlers can write into it.
            DirectoryDetect();

            #region GetMacroName
            ComboBox_MacroSwitch.ItemsSource = null;

            // Macro names are read on a pool thread. Each of the 30 lines names one slot, and an
            // empty line gets the resource text plus its 1-based number, so an empty third line
            // shows as that text followed by "3". Without the file, all 30 slots get default
            // names.
            Task.Run(() =>
            {
                List_MacroName.Clear();
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + @"_Macro"))
                {
                    using (StreamReader ReadName = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + @"_Macro"))
                    {
                        for (int i = 1; i <= 30; i++)
                        {
                            String line = ReadName.ReadLine();
                            if (line != "")
                                List_MacroName.Add(new ComboData { Value = line });
                            else
                                List_MacroName.Add(new ComboData { Value = TryFindResource(@"T_String_Macro_") as string + i });
                        }
                        ReadName.Close();
                    }
                }
                else
                {
                    for (int i = 1; i <= 30; i++)
                        List_MacroName.Add(new ComboData { Value = TryFindResource(@"T_String_Macro_") as string + i });
                }
            });

            #endregion
            #region GetProfileName
            // Profile names are read synchronously from three lines. The default names are
            // numbered 1–3 while the list index is 0–2.
            ComboBox_Profile.ItemsSource = null;
            ListData.Clear();
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + @"_Profile"))
            {
                using (StreamReader ProfileReadName = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + @"_Profile"))
                {
                    for (int i = 1; i < 4; i++)
                    {

                        String line = ProfileReadName.ReadLine();
                        if (line != "")
                            ListData.Add(new ComboData { Value = line });
                        else
                            ListData.Add(new ComboData { Value = (TryFindResource(@"T_String_Profile_") as string) + i.ToString() });
                    }
                    ProfileReadName.Close();
                }
            }
            else
            {
                for (int i = 1; i < 4; i++)
                    ListData.Add(new ComboData { Value = (TryFindResource(@"T_String_Profile_") as string) + i.ToString() });
            }
            #endregion
            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.DisplayMemberPath = "Value";

            ComboBox_MacroSwitch.ItemsSource = List_MacroName;
            ComboBox_MacroSwitch.DisplayMemberPath = "Value";
            ComboBox_MacroSwitch.SelectedIndex = 0;

            // When the index changes, this raises ComboBox_Profile_SelectionChanged. That handler
            // loads the profile from the device or the cache, fills the controls and turns
            // ReadFeedbackData on.
            ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile;
            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;

            // The committed and staged DPI levels both take the level the device reports as
            // current, and the staged DPI table is taken from DPIData, so the slider shows the
            // active level.
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur;
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData_temp = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData;
            UILoadDataFromProfile_DPI();

            // Opens the Buttons page with button 1 selected.
            RadioButton_Buttons.IsChecked = true;
            RadioButton_ButtonSetting1.IsChecked = true;
            OSD_Alert_Message.Visibility = Visibility.Collapsed;

            // firstload is cleared only after these indexes are set, so the DPI combo handler
            // ignores this initial selection.
            ComboBox_DPIButton.SelectedIndex = 0;
            ComboBox_MouseButton.SelectedIndex = 0;

            // From here on, the DPI combo handlers act on user changes.
            firstload = false;
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Teardown runs on a new thread so device calls do not block the UI thread. An
            // existing teardown thread is aborted and replaced rather than run twice.
            if (Thread_GM31_Unload == null)
            {
                Thread_GM31_Unload = new Thread(UsercontrolUnload);
                Thread_GM31_Unload.Start();
            }
            else
            {
                Thread_GM31_Unload.Abort();
                Thread_GM31_Unload = null;
                Thread_GM31_Unload = new Thread(UsercontrolUnload);
                Thread_GM31_Unload.Start();
            }
        }

        private void UsercontrolUnload()
        {
            // Stops DPI polling. For the GM31W types it then removes the battery handler and
            // disables remote control. Finally it stops the device input thread and Thread_GM31
            // and clears the LED DPI sync. This runs off the UI thread, so nothing here touches
            // controls.
            ReadFeedbackData = false;
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Mouse || DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
            {
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Handler_Battery -= DataIn_Battery;
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DisableRemoteControl();
            }

            if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Thread_ReadInput != null)
            {
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Thread_ReadInput.Abort();
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Thread_ReadInput = null;
            }
            if (Thread_GM31 != null)
            {
                Thread_GM31.Abort();
                Thread_GM31 = null;
            }
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, @"");
        }
        private void DataIn_Battery(object sender, EventArgs e)
        {
            // A reading of 0 counts as not yet valid while Batterycheck is 0, so another reading
            // is requested instead of showing 0%. Any other value updates the four battery
            // controls, posted with InvokeAsync so the event can arrive on any thread.
            if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Battery_cur == 0 && Batterycheck == 0)
            {
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetBattery();

            }else
            {
                this.Dispatcher.InvokeAsync(new Action(() =>
                {
                    Textblock_Battery_ButtonPage.Text = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Battery_cur + @"";
                    Bar_Battery_ButtonPage.Value = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Battery_cur;
                    Bar_Battery.Value = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Battery_cur;
                    TextBlock_Battery.Text = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Battery_cur + @"%";
                }));
            }
        }
        /// <summary>
        /// Posts ShowMacro to the UI thread, which decodes MacroData into the editor list.
        /// </summary>
        private void DataIn_Marco(object sender, EventArgs e)
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                ShowMacro();
            }));
        }
        /// <summary>
        /// Shows the description grid again when its Tag is "1", empties Canvas_Main, hides the
        /// pop-up window grid and sets DeviceType to Error.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }
        #endregion

        #region-----Buttons Setting-----
        #region-----NavagationBar(Profile)-----
        //NavagationBar(Profile)
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Indexes outside 0–2 are ignored. -1 arrives whenever ItemsSource is set to null, as
            // in the rename and reset code.
            if (ComboBox_Profile.SelectedIndex >= 0 && ComboBox_Profile.SelectedIndex < 3)
            {
                // Profilechange keeps the registry values loaded below from popping up an OSD
                // preview, and ReadFeedbackData stays off while the profile's data is swapped in.
                Profilechange = true;
                ReadFeedbackData = false;
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
                // Macro editing ends here: recording is switched off and the editor hidden before
                // another profile's data is shown.
                CheckBox_MacroRecord.IsChecked = false;
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                // The device is told to switch only when the choice differs from its active
                // profile, so reselecting the current profile sends no SetProfile.
                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile != ComboBox_Profile.SelectedIndex)
                {
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile = (byte)ComboBox_Profile.SelectedIndex;
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetProfile(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile);
                }

                // The registry value names and the OSD message use 1-based numbers: SelectedIndex
                // 2 reads OSDOnOff_3, Time_10_3 and so on.
                int currentprofile = ComboBox_Profile.SelectedIndex + 1;

                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Mouse || DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
                {
                    if (currentprofile == 1)
                    {
                        RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                        // Reads this profile's OSD switch, three time values and alpha from the
                        // type's key under HKEY_LOCAL_MACHINE, in the 64-bit registry view. The
                        // alpha is mapped back to a slider percent, the reverse of
                        // SaveLowBatteryOSD: 51→20, 102→40, 153→60, 204→80, 255→100. Any other
                        // value leaves the slider where it was. OSDOnOff is compared with "True",
                        // the text bool.ToString produces.
                        var DataRegistry = root.OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\GM31W".Replace(@"\", @"\\"));

                        var OSDOnOff = DataRegistry.GetValue(@"OSDOnOff_1").ToString();
                        var Time_10 = DataRegistry.GetValue(@"Time_10_1").ToString();
                        Timebox_10.Text = Time_10;
                        var Time_20 = DataRegistry.GetValue(@"Time_20_1").ToString();
                        Timebox_20.Text = Time_20;
                        var Time_30 = DataRegistry.GetValue(@"Time_30_1").ToString();
                        Timebox_30.Text = Time_30;
                        var Alpha = DataRegistry.GetValue(@"Alpha_1").ToString();
                        int getval = Convert.ToInt32(Alpha);
                        if (getval == 51)
                            Slider_OSD_Opacity.Value = 20;
                        else if (getval == 102)
                            Slider_OSD_Opacity.Value = 40;
                        else if (getval == 153)
                            Slider_OSD_Opacity.Value = 60;
                        else if (getval == 204)
                            Slider_OSD_Opacity.Value = 80;
                        else if (getval == 255)
                            Slider_OSD_Opacity.Value = 100;
                        if (OSDOnOff == @"True")
                            CheckBox_LowbatteryOSD.IsChecked = true;
                        else
                            CheckBox_LowbatteryOSD.IsChecked = false;
                    }
                    else if(currentprofile == 2)
                    {
                        // Same reading as for profile 1, using the _2 value names.
                        RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                        var DataRegistry = root.OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\GM31W".Replace(@"\", @"\\"));

                        var OSDOnOff = DataRegistry.GetValue(@"OSDOnOff_2").ToString();
                        var Time_10 = DataRegistry.GetValue(@"Time_10_2").ToString();
                        Timebox_10.Text = Time_10;
                        var Time_20 = DataRegistry.GetValue(@"Time_20_2").ToString();
                        Timebox_20.Text = Time_20;
                        var Time_30 = DataRegistry.GetValue(@"Time_30_2").ToString();
                        Timebox_30.Text = Time_30;
                        var Alpha = DataRegistry.GetValue(@"Alpha_2").ToString();
                        int getval = Convert.ToInt32(Alpha);
                        if (getval == 51)
                            Slider_OSD_Opacity.Value = 20;
                        else if (getval == 102)
                            Slider_OSD_Opacity.Value = 40;
                        else if (getval == 153)
                            Slider_OSD_Opacity.Value = 60;
                        else if (getval == 204)
                            Slider_OSD_Opacity.Value = 80;
                        else if (getval == 255)
                            Slider_OSD_Opacity.Value = 100;
                        if (OSDOnOff == @"True")
                            CheckBox_LowbatteryOSD.IsChecked = true;
                        else
                            CheckBox_LowbatteryOSD.IsChecked = false;
                    }
                    else if (currentprofile == 3)
                    {
                        // Same reading as for profile 1, using the _3 value names.
                        RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                        var DataRegistry = root.OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\GM31W".Replace(@"\", @"\\"));

                        var OSDOnOff = DataRegistry.GetValue(@"OSDOnOff_3").ToString();
                        var Time_10 = DataRegistry.GetValue(@"Time_10_3").ToString();
                        Timebox_10.Text = Time_10;
                        var Time_20 = DataRegistry.GetValue(@"Time_20_3").ToString();
                        Timebox_20.Text = Time_20;
                        var Time_30 = DataRegistry.GetValue(@"Time_30_3").ToString();
                        Timebox_30.Text = Time_30;
                        var Alpha = DataRegistry.GetValue(@"Alpha_3").ToString();
                        int getval = Convert.ToInt32(Alpha);
                        if (getval == 51)
                            Slider_OSD_Opacity.Value = 20;
                        else if (getval == 102)
                            Slider_OSD_Opacity.Value = 40;
                        else if (getval == 153)
                            Slider_OSD_Opacity.Value = 60;
                        else if (getval == 204)
                            Slider_OSD_Opacity.Value = 80;
                        else if (getval == 255)
                            Slider_OSD_Opacity.Value = 100;
                        if (OSDOnOff == @"True")
                            CheckBox_LowbatteryOSD.IsChecked = true;
                        else
                            CheckBox_LowbatteryOSD.IsChecked = false;
                    }
                    // Tells the other component which profile is active. The message is the bytes
                    // of DataCenter.CMD_SetLowbatteryProfile followed by the UTF-8 text
                    // "GM31W,<n>", so profile 2 appends the seven bytes of "GM31W,2". It runs on a
                    // pool thread and captures currentprofile, whose value is fixed for this call.
                    Task.Run(() =>
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes("GM31W," + currentprofile.ToString());
                        byte[] copybytes = new byte[DataCenter.CMD_SetLowbatteryProfile.Length + bytes.Length];


                        // An index below the prefix length copies the command byte; later indexes
                        // take bytes[i - prefix length]. With a 4-byte prefix and "GM31W,2", the
                        // buffer has 11 bytes and index 6 holds bytes[2].
                        for (int i = 0; i < copybytes.Length; i++)
                        {
                            copybytes[i] = (i < DataCenter.CMD_SetLowbatteryProfile.Length) ? DataCenter.CMD_SetLowbatteryProfile[i] : bytes[i - DataCenter.CMD_SetLowbatteryProfile.Length];
                        }
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, copybytes);
                    });
                }
                // The first visit to a profile in this session reads everything from the device
                // and sets Data_Init. Later visits reuse the cached MouseData, and only the dongle
                // has its polling rate written again.
                if (!DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Data_Init)
                {
                    LoadDataFromDevice();
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Data_Init = true;
                }
                else
                {
                    if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
                    {
                        // Same dongle sequence as in LoadDataFromDevice: disconnect, clear
                        // Remotecontrol, enable remote control, write the rate with the true flag,
                        // wait 30 ms, then enable again. It runs on the UI thread, so the UI is
                        // held for the pause.
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetDongleDisConnect();
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Remotecontrol = false;
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].PollingRate, true);
                        Thread.Sleep(30);
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
                    }
                }
                
                // The explicit call for 0xB0 is needed because checking RadioButton_ButtonSetting1
                // raises Checked only when it was not already checked.
                UILoadDataFromProfile();
                RadioButton_ButtonSetting1.IsChecked = true;
                UILoadDataFromProfile_Button(0xB0);
                // Polling resumes, and Profilechange is cleared in case the slider did not move
                // and its handler never ran.
                ReadFeedbackData = true;
                Profilechange = false;
            }
        }
        #endregion

        #region-----RenameUI-----
        #region-----TextBox-----
        /// <summary>
        /// Accepts top-row and numpad digits (including numpad keys seen through the IME),
        /// Backspace, Delete, Left and Right. While Shift is held every key is rejected, including
        /// Shift itself, so shifted symbols cannot be typed.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bPressShift = true;

            if (bPressShift || !((e.Key >= Key.D0 && e.Key <= Key.D9) //1~9大於9跳開
                || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || (e.ImeProcessedKey >= Key.NumPad0 && e.ImeProcessedKey <= Key.NumPad9) //數字鍵
                || e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right))
                e.Handled = true;
        }
        /// <summary>
        /// Blocks paste, copy and cut, so the clipboard cannot insert text that the key filter
        /// would have refused.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut) e.Handled = true;
        }

        /// <summary>
        /// Marking right-button-up as handled keeps the text box's default context menu, with its
        /// Paste item, from opening.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Releasing Shift clears the flag, so digits are accepted again.
        /// </summary>
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bPressShift = false;
        }
        #endregion
        /// <summary>
        /// GearPath and MouseType are joined without a separator, so GearPath must end with one for
        /// the folder to be created inside it. An existing folder is left alone.
        /// </summary>
        private void DirectoryDetect()
        {
            if (!Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString()))
                Directory.CreateDirectory(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString());
        }
        #endregion

        #region-----Functions List-----
        #region-----RadioButtons-----
        /// <summary>
        /// The Buttons page stops DPI polling. The macro-record box comes back only if the macro
        /// editor is still open.
        /// </summary>
        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            ReadFeedbackData = false;
            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
            if (ComboBox_ActionsSelector.SelectedIndex == 4)
                CheckBox_RenameMacro.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The Sensor page hides all macro-editing controls and turns DPI polling on, so the DPI
        /// combo follows level changes made on the mouse itself.
        /// </summary>
        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Collapsed;
            Canvas_Sensor.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            ReadFeedbackData = true;
        }
        #endregion

        #region-----Carte Setting-----
        /// <summary>
        /// Keeps the drawn caret on the real one whenever the caret or selection moves.
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }
        /// <summary>
        /// Places Border_Caret over the focused text box. The caret rectangle is in the box's
        /// coordinates and TranslatePoint gives the box's origin in Canvas_PopContent, so the
        /// margin is their sum, moved 4 px down, with the height reduced by 8. Example: origin
        /// (300, 200) and a caret at X 42, Y 0 with height 40 give margin (342, 204) and height 32.
        /// Before layout the rectangle can be infinite, and then nothing moves.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (!(double.IsInfinity(Rect_Caret.X) || double.IsInfinity(Rect_Caret.Y)))
            {
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                // The origin is measured against the Canvas_PopContent of DataCenter._GM31_GM31W,
                // not against this instance's canvas.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM31_GM31W.Canvas_PopContent);
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }
        /// <summary>
        /// Only ChangeCaretPos reads this flag; the caret border becomes visible on the first
        /// selection change after focus arrives.
        /// </summary>
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }
        /// <summary>
        /// Hides the drawn caret as soon as focus leaves.
        /// </summary>
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }
        #endregion

        #region-----Lighting-----
        /// <summary>
        /// Runs one polling round. When ReadFeedbackData is set, it reads the sensor on the UI
        /// thread. If the device's current DPI level differs from the committed one, it moves the
        /// DPI combo, slider and text to that level and makes it the committed and staged level.
        /// Then, if the device is no longer connected, the input thread is aborted and cleared so a
        /// later load calls Init again.
        /// </summary>
        public void Illumination()
        {

            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31 || DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Mouse || DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
            {

                if (ReadFeedbackData)
                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetSensor();
                        if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur != DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel)
                        {
                            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31 && DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Mouse && DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
                                return;
                            // Example: the committed level is 1, the user presses the mouse's DPI
                            // button so DPILevel_cur becomes 2, and DPIData[2] is 15. The combo
                            // moves to 2, the slider to 16 and the text to "1600".
                            ComboBox_DPISwitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur;
                            Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur] + 1;
                            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();

                            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur;
                            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData_temp = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData;
                        }
                        Thread.Sleep(1000);
                    }));
            }
            if (!DataCenter._MainWindow.Device_Mouse_GM31_GM31W.IsDeviceConnect())
                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Thread_ReadInput != null)
                {
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Thread_ReadInput.Abort();
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Thread_ReadInput = null;
                }


        }
        /// <summary>
        /// Repeats the same round once a second for as long as MouseType is GM31, then does the
        /// same disconnect cleanup. It blocks on Dispatcher.Invoke and Thread.Sleep, so it must run
        /// on a worker thread; on the UI thread it would not return while the type stays GM31.
        /// </summary>
        public void Illumination_Loop()
        {
            while (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31)
            {

                if (ReadFeedbackData)
                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetSensor();
                        if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur != DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel)
                        {
                            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31 && DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Mouse && DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
                                return;
                            ComboBox_DPISwitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur;
                            Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur] + 1;
                            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();

                            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur;
                            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData_temp = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData;
                        }
                    }));
                Thread.Sleep(1000);
            }
            if (!DataCenter._MainWindow.Device_Mouse_GM31_GM31W.IsDeviceConnect())
                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Thread_ReadInput != null)
                {
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Thread_ReadInput.Abort();
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Thread_ReadInput = null;
                }


        }
        #endregion
        #endregion
        #endregion

        #region-----Buttons Setting-----
        #region-----Taskbar-----
        #region-----Radiobutton-----
        /// <summary>
        /// Hover tracking: radioButton and path follow the pointer, and an unchecked button gets
        /// the highlighted style. RadioButton_ButtonSetting_Checked later reads radioButton to
        /// learn which radio was clicked.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            radioButton = sender as RadioButton;
            path = Dict_RadioToPath[radioButton];
            if (radioButton.IsChecked == false)
                path.Style = (Style)TryFindResource(@"Gaming_Style_Mouse_Path_btn_pre");

        }

        /// <summary>
        /// Returns the style to default unless this button is checked, then points the hover fields
        /// back at button 1. A Checked raised by code while nothing is hovered therefore acts on
        /// button 1.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (radioButton.IsChecked == false)
                path.Style = (Style)TryFindResource(@"Gaming_Style_Mouse_Path_btn_default");
            radioButton = RadioButton_ButtonSetting1;
            path = Dict_RadioToPath[radioButton];
        }

        /// <summary>
        /// Switching to another button is allowed only when CheckButtonL finds a left-click among
        /// the staged assignments, and that check also commits them to ButtonData in memory. On
        /// success, Button_Back_Click closes the macro editor and stores its macro data. The new
        /// button is then highlighted, its code is taken from its slot, and its assignment is
        /// loaded into the combos.
        /// </summary>
        private void RadioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (CheckButtonL())
            {
                if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                {
                    Button_Back_Click(null, null);
                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                }

                path.Style = (Style)TryFindResource(@"Gaming_Style_Mouse_Path_btn_pre");

                // The code is 0xB0 plus the radio's position in Dict_RadioToPath: hovering
                // RadioButton_ButtonSetting5, which sits at position 3, gives 0xB3.
                for (int i = 0; i < 5; i++)
                    if (radioButton == Dict_RadioToPath.ElementAt(i).Key)
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Temp_ButtonNumber = (byte)(0xB0 + i);

                radioButton_Checked = radioButton;
                path_Checked = path;

                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Temp_ButtonNumber;
                UILoadDataFromProfile_Button(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.ButtonNumber);
            }
            else
            {
                // The change was refused. CheckButtonL has already re-checked the previous radio,
                // so its path is highlighted again and Temp_ButtonNumber goes back to the button
                // still being edited.
                path_Checked.Style = (Style)TryFindResource(@"Gaming_Style_Mouse_Path_btn_pre");
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Temp_ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.ButtonNumber;
            }
        }
        private void RadioButton_ButtonSetting_Unchecked(object sender, RoutedEventArgs e)
        {
            // Restores the default style on the path of the last accepted selection.
            path_Checked.Style = (Style)TryFindResource(@"Gaming_Style_Mouse_Path_btn_default");
        }
        #endregion

        #region-----DataIn-----
        /// <summary>
        /// Fills the active profile's cached MouseData from the device. GetSensor must come first,
        /// because the DPI copies below read what it loads. MacroDataToList runs only while
        /// MacroData is empty, so macro data is built once per device object rather than once per
        /// profile.
        /// </summary>
        private void LoadDataFromDevice()
        {
            // Sensor
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetSensor();
            //DPI(Temp)
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData_temp = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData;
            // The staged and committed DPI levels both start at the device's current level.
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur;

            // Get Button Data
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetButtonData();

            // Macro
            if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData.Count == 0)
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroDataToList();

            //LEDSleepMode
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetLEDSleepMode();
            // bSelf keeps this checkbox update from showing the LED popup.
            bSelf = true;
            if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].bLEDSleepMode == 1)
                CheckBox_LEDSleepMode.IsChecked = true;
            else
                CheckBox_LEDSleepMode.IsChecked = false;
            bSelf = false;

            // PollingRate
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
            {
                // The dongle's rate is read, then after 10 ms written back through the same
                // disconnect-and-enable sequence that the profile switch and sensor apply use.
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetPollingRate(false);
                Thread.Sleep(10);
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetDongleDisConnect();
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Remotecontrol = false;
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].PollingRate, true);
                Thread.Sleep(30);
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
            }
            else DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetPollingRate(false);
        }

        /// <summary>
        /// Puts the cached profile on the Sensor page and relabels the five buttons. PollingRate is
        /// stored as a power of two, and the combo index is its base-2 log, so a stored 4 selects
        /// index 2. ApplySensor writes back 2 to the power of the index, and its action names pair
        /// indexes 0–3 with 1000, 500, 250 and 125.
        /// </summary>
        private void UILoadDataFromProfile()
        {
            UIButtonStringChange();

            //Sensor Settings
            ComboBox_PollingRateSwitch.SelectedIndex = (byte)Math.Log(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].PollingRate, 2);
            // Lift 0x04 or 0x02 selects index 0 and any other value selects index 1; ApplySensor
            // writes back 0x04 or 0x06.
            if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Lift == 0x04 || DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Lift == 0x02)
                ComboBox_LiftSwitch.SelectedIndex = 0;
            else
                ComboBox_LiftSwitch.SelectedIndex = 1;
            CheckBox_AngleSnap.IsChecked = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].AngleSnap == 0x01 ? true : false;
            //DPI UI機能設定
            UILoadDataFromProfile_DPI();
            // Only the dongle shows the LED sleep box, so only the dongle refreshes it here, with
            // bSelf set so no popup appears.
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
            {
                bSelf = true;
                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].bLEDSleepMode == 1)
                    CheckBox_LEDSleepMode.IsChecked = true;
                else
                    CheckBox_LEDSleepMode.IsChecked = false;
                bSelf = false;
            }
        }

        /// <summary>
        /// Loads one button's committed assignment into the action combos. ButtonNumber 0xB0–0xB4
        /// becomes slot 0–4 by taking it modulo 0xB0. The stored code falls into one of five
        /// classes: mouse button (0xB0–0xB5), scroll function (0xE8–0xE9, listed after the five
        /// mouse buttons in the same combo), DPI step (0xEA–0xEB), macro slot (0x00–0x1D, thirty
        /// slots) or disabled (0xFF). Any other code leaves the combos unchanged. Example: 0xE9
        /// selects action 1 and mouse-button item 6; 0x0C selects action 3 and macro 12.
        /// </summary>
        private void UILoadDataFromProfile_Button(int ButtonNumber)
        {
            //Button Settings
            byte temp = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[(ButtonNumber % 0xB0)];

            bool isLeftMouse = (temp >= 0xB0 && temp <= 0xB5) ? true : false;
            bool isfunction = (temp >= 0xE8 && temp <= 0xE9) ? true : false;
            bool isDpiSwitch = (temp >= 0xEA && temp <= 0xEB) ? true : false;
            bool isMacro = (temp >= 0x00 && temp <= 0x1D) ? true : false;
            bool isDisable = (temp == 0xff) ? true : false;

            // Setting these indexes raises the combos' SelectionChanged handlers. Unless their
            // guard flag is set, they write the selected code into ButtonData_Temp for the button
            // in ButtonNumber.
            if (isLeftMouse)//.....ComboBox_MouseButton
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButton.SelectedIndex = temp % 0xB0;
            }

            else if (isfunction)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButton.SelectedIndex = 5 + temp % 0xE8;
            }

            else if (isDpiSwitch)//.....ComboBox_DPIButton
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
                ComboBox_DPIButton.SelectedIndex = temp % 0xEA;
            }
            else if (isMacro)//.....ComboBox_MacroSwitch
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_MacroSwitch.SelectedIndex = temp;
            }

            else if (isDisable)//.....Other
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
            }
        }

        /// <summary>
        /// Shows the staged DPI of the staged level with bFeedback set, so the level combo's
        /// handler does not write it back. A stored byte of 15 shows as slider 16 and text "1600".
        /// </summary>
        private void UILoadDataFromProfile_DPI()
        {
            bFeedback = true;
            Byte DPIData = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_temp];
            Slider_DPI_All._slider.Value = DPIData + 1;
            ComboBox_DPISwitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_temp;
            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
            bFeedback = false;
        }
        #endregion

        #region-----FunctionsAndButtons-----
        #region-----Taskbar-----
        /// <summary>
        /// Index 0 restores the button's own default code. Indexes 1–3 show the matching panel and
        /// stage that panel's current choice. Index 4 stages 0xFF, which disables the button. All
        /// panels are hidden first, so index 0 leaves none shown.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_ActionsSelector.SelectedIndex == 0)
                ButtonFunction_DefaultTemp();
            Canvas_MouseButtons.Visibility = Visibility.Collapsed;
            Canvas_DPIButton.Visibility = Visibility.Collapsed;
            Canvas_Macro.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.Visibility = Visibility.Collapsed;


            switch (ComboBox_ActionsSelector.SelectedIndex)
            {
                case 1: // Mouse Buttons

                    Canvas_MouseButtons.Visibility = Visibility.Visible;
                    ButtonFunction_Buttons();
                    break;

                case 2: // DPI 
                    Canvas_DPIButton.Visibility = Visibility.Visible;
                    ButtonFunction_DPIButton();
                    break;

                case 3: // Macro 
                    Canvas_Macro.Visibility = Visibility.Visible;
                    CheckBox_RenameMacro.Visibility = Visibility.Visible;
                    ButtonFunction_Macro();
                    break;

                case 4: // Disable 
                    ModifyButtonData_New(0xff);
                    break;
            }
        }

        /// <summary>
        /// A button's default code is its own number, because button numbers and mouse-button
        /// action codes share 0xB0–0xB4: button slot 2 gets 0xB2 back.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            byte ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.ButtonNumber;
            ModifyButtonData_New(ButtonNumber);
        }
        #endregion
        #region-----MouseButtons-----
        /// <summary>
        /// Combo items 0–4 map to 0xB0–0xB4, and items from 5 on map to 0xE8 upward, so item 6
        /// stages 0xE9.
        /// </summary>
        private void ButtonFunction_Buttons()
        {
            byte tempButtonFunction = 0x00;

            if (ComboBox_MouseButton.SelectedIndex < 5)
                tempButtonFunction = (byte)(0xB0 + ComboBox_MouseButton.SelectedIndex);
            else if (ComboBox_MouseButton.SelectedIndex >= 5)
                tempButtonFunction = (byte)(0xE8 + (ComboBox_MouseButton.SelectedIndex - 5));
            ModifyButtonData_New(tempButtonFunction);
        }
        /// <summary>
        /// Stages the newly chosen mouse-button or scroll action at once.
        /// </summary>
        private void ComboBox_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Buttons();
        }
        #endregion
        #region-----DpiButton-----
        /// <summary>
        /// Item 0 stages 0xEA and item 1 stages 0xEB.
        /// </summary>
        private void ButtonFunction_DPIButton()
        {
            byte DPIButtonIndex = (byte)(0xEA + ComboBox_DPIButton.SelectedIndex);
            ModifyButtonData_New(DPIButtonIndex);
        }

        /// <summary>
        /// Skipped during the first load, so the initial index does not bind a DPI step to the
        /// current button.
        /// </summary>
        private void ComboBox_DPIButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!firstload)
                ButtonFunction_DPIButton();
        }
        #endregion
        #region-----Macro-----
        /// <summary>
        /// The macro slot number itself is the stored code. It is staged only when none of the five
        /// staged buttons already holds that slot. For example, if button 2 has macro 5, picking
        /// macro 5 for button 4 leaves button 4 unchanged.
        /// </summary>
        private void ButtonFunction_Macro()
        {
            bool isexit = false;
            byte MacroIndex = (byte)(ComboBox_MacroSwitch.SelectedIndex);

            for (int i = 0; i < 5; i++)
                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_Temp[i] == MacroIndex)
                    isexit = true;
            if (!isexit)
                ModifyButtonData_New(MacroIndex);
        }

        /// <summary>
        /// Ignored while ResetClick rebuilds the macro list.
        /// </summary>
        private void ComboBox_MacroSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bReset)
                ButtonFunction_Macro();
        }
        #endregion

        /// <summary>
        /// Writes only the active profile's staged array, at the slot of ButtonNumber; nothing
        /// reaches the mouse until ApplyButton runs.
        /// </summary>
        private void ModifyButtonData_New(byte Data)
        {
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_Temp[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.ButtonNumber % 0xB0] = Data;
        }

        /// <summary>
        /// Requires at least one of the five staged buttons to keep left-click (0xB0). If one does,
        /// the staged codes are committed to ButtonData in memory only, and the method returns
        /// true. If none does, the previous radio is re-checked, a message is shown, and the combos
        /// are set to mouse button / left-click. The handlers those settings raise write into
        /// ButtonData_Temp, so the loop afterwards copies ButtonData back over all five staged
        /// codes, undoing every uncommitted change.
        /// </summary>
        private bool CheckButtonL()
        {
            if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_Temp.Contains((byte)0xB0))
            {
                for (int i = 0; i < 5; i++)
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_Temp[i];
                return true;
            }
            else
            {
                radioButton_Checked.IsChecked = true;
                DataCenter._MainWindow._content.Text = TryFindResource(@"T_String_NeedbuttonL") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;

                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButton.SelectedIndex = 0;

                for (int i = 0; i < 5; i++)
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i];
                return false;
            }
        }

        /// <summary>
        /// Builds a radio's label from the "Button_" resource text, the last character of the
        /// radio's name, " / " and the action name. For slot 3 the radio is
        /// RadioButton_ButtonSetting5, so the label reads that text, "5 / " and the action.
        /// </summary>
        private void ButtonSetting_ChangeButtonString(int ButtonNumber)
        {
            String temp_string;
            //SetFunctionUIStringResource      
            switch (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[ButtonNumber])
            {
                //MouseButtons
                case (byte)0xB0:
                    temp_string = TryFindResource(@"T_String_ButtonL") as string;
                    break;
                case (byte)0xB1:
                    temp_string = TryFindResource(@"T_String_ButtonR") as string;
                    break;
                case (byte)0xB2:
                    temp_string = TryFindResource(@"T_String_ButtonM") as string;
                    break;
                case (byte)0xB3:
                    temp_string = TryFindResource(@"T_String_Backward") as string;
                    break;
                case (byte)0xB4:
                    temp_string = TryFindResource(@"T_String_Forward") as string;
                    break;
                case (byte)0xff:
                    temp_string = TryFindResource(@"T_String_Disable") as string;
                    break;

                //Functions
                case (byte)0xf0:
                    temp_string = TryFindResource(@"T_String_PlayPause") as string;
                    break;
                case (byte)0xf1:
                    temp_string = TryFindResource(@"T_String_Stop") as string;
                    break;
                case (byte)0xf2:
                    temp_string = TryFindResource(@"T_String_PreTrack") as string;
                    break;
                case (byte)0xf3:
                    temp_string = TryFindResource(@"T_String_NextTrack") as string;
                    break;
                case (byte)0xf4:
                    temp_string = TryFindResource(@"T_String_Mute") as string;
                    break;
                case (byte)0xf5:
                    temp_string = TryFindResource(@"T_String_VolumeDown") as string;
                    break;
                case (byte)0xf6:
                    temp_string = TryFindResource(@"T_String_VolumeUp") as string;
                    break;
                case (byte)0xE8:
                    temp_string = TryFindResource(@"T_String_ScrollUp") as string;
                    break;
                case (byte)0xE9:
                    temp_string = TryFindResource(@"T_String_ScrollDown") as string;
                    break;
                case (byte)0xEA:
                    temp_string = TryFindResource(@"T_String_CycleDPIlevelPlus") as string;
                    break;
                case (byte)0xEB:
                    temp_string = TryFindResource(@"T_String_CycleDPIlevelMinus") as string;
                    break;

                default:
                    // Any code without a fixed name is read as a macro slot and shown by its name
                    // from List_MacroName.
                    temp_string = List_MacroName[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[ButtonNumber]].Value;
                    break;
            }
            Dict_RadioToPath.ElementAt(ButtonNumber).Key.Content = TryFindResource(@"T_String_Button_") as string + Dict_RadioToPath.ElementAt(ButtonNumber).Key.Name.ToString().Last() + " / " + temp_string;
        }

        /// <summary>
        /// Relabels all five radios from the committed ButtonData.
        /// </summary>
        private void UIButtonStringChange()
        {
            for (int i = 0; i < 5; i++)
                ButtonSetting_ChangeButtonString(i);
        }
        #endregion

        #region-----Button Apply-----

        /// <summary>
        /// Shows the loading image and disables the panel until ApplyButton's final UI step turns
        /// them back.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_LoadImage.Visibility = Visibility.Visible;
            Canvas_PopContent.IsEnabled = false;
            if (Thread_Button == null)
            {
                Thread_Button = new Thread(ApplyButton);
                Thread_Button.Start();
            }
        }

        /// <summary>
        /// Runs on Thread_Button. The left-click check touches controls, so it runs on the UI
        /// thread through Invoke. Then, for each of the five buttons, the staged code is committed,
        /// any macro previously bound to that button is released, and the button is either written
        /// with SetButton or bound with SetMacroIndex. Finally the profile is saved and the button
        /// table is read back.
        /// </summary>
        private void ApplyButton()
        {
            bool checkL = false;
            this.Dispatcher.Invoke(new Action(() =>
            {
                checkL = CheckButtonL();
            }));
            if (checkL)
            {
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
                for (int i = 0; i < 5; i++)
                {
                    //Apply all bytes to the mouse
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_Temp[i];

                    bool isLeftMouse = (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] >= 0xB0 && DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] <= 0xB5) ? true : false;
                    bool isfunction = (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] >= 0xE8 && DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] <= 0xE9) ? true : false;
                    bool isDpiSwitch = (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] >= 0xEA && DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] <= 0xEB) ? true : false;
                    bool isMacro = (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] >= 0x00 && DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] <= 0x1D) ? true : false;
                    bool isDisable = (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] == 0xff) ? true : false;

                    // ButtonData_CurrentMacro holds 0xFF when no macro is bound. Otherwise
                    // DisableMacro, called with the button's real code, releases the old binding
                    // first, so a button moving from a macro to a plain action does not keep the
                    // macro.
                    if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_CurrentMacro[i] == 0xff)
                    {
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DisableMacro(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonRealCode[i]);
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_CurrentMacro[i] = 0xff;
                    }

                    // Mouse-button, scroll, DPI and disabled codes are written with SetButton;
                    // macro slots are bound and remembered in ButtonData_CurrentMacro. A code
                    // outside all five ranges, such as 0xF0, is committed in memory but sent with
                    // neither call.
                    if (isLeftMouse || isfunction || isDpiSwitch || isDisable)
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetButton(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonRealCode[i], DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i]);
                    else if (isMacro)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonRealCode[i]);
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_CurrentMacro[i] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i];
                    }
                }

                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Save();
                int i_ = 0;

                // Waits for the save reply. The loop ends when GetFeatureData[0] is 0x50 or
                // GetFeatureData[1] is 0x55, or after 20 checks 10 ms apart (about 200 ms),
                // whichever comes first.
                while (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetFeatureData[0] != 0x50 && DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetFeatureData[1] != 0x55)
                {
                    Thread.Sleep(10);
                    i_ += 1;
                    if (i_ >= 20)
                        break;
                }
                // Reads the committed table back from the device, so the labels below show what it
                // holds.
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetButtonData();
                Thread.Sleep(10);

            }
            // The final UI step relabels the buttons, re-enables the panel, clears Thread_Button
            // so the next click can start a worker, and reloads the current button's combos.
            Thread.Sleep(100);
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                UIButtonStringChange();
                Canvas_PopContent.IsEnabled = true;
                UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                Thread_Button.Abort();
                Thread_Button = null;
                UILoadDataFromProfile_Button(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.ButtonNumber);
            }));
        }

        #endregion


        #endregion
        #endregion

        #region-----Sensor Setting-----
        #region-----Sensor Setting CheckBoxes Setting-----
        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void ComboBox_LiftSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void CheckBox_AngleSnap_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void CheckBox_AngleSnap_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// A user change of DPI level takes effect at once: the staged level is set, sent with
        /// SetDPI and saved, and the slider then shows that level's staged value. Changes made by
        /// code (bFeedback) or during the first load are ignored.
        /// </summary>
        private void ComboBox_DPISwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bFeedback) return;
            if (firstload) return;
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_temp = (byte)ComboBox_DPISwitch.SelectedIndex;
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetDPI();
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Save();
            UILoadDataFromProfile_DPI();
        }
        #endregion

        #region-----Sensor Setting Apply-----
        /// <summary>
        /// Before the level combo can change, the value typed for the current level is stored in
        /// its staged slot, so switching levels does not lose an edit.
        /// </summary>
        private void ComboBox_DPISwitch_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ModifyDpiIndex_temp();
        }
        /// <summary>
        /// Turns the typed DPI into a slider step: integer division by 100, clamped to 1–120. The
        /// text is then rewritten to the rounded value, and the staged byte for the staged level
        /// becomes step − 1. Examples: "1650" gives step 16, text "1600" and byte 15; "50" gives 0,
        /// clamped to 1, text "100" and byte 0; "99999" gives 999, clamped to 120, text "12000" and
        /// byte 119. The text must hold an integer, because Convert.ToInt32 throws otherwise.
        /// </summary>
        private void ModifyDpiIndex_temp()
        {
            if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 > DPI_Max)
                Slider_DPI_All._slider.Value = DPI_Max;
            else if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 < DPI_min)
                Slider_DPI_All._slider.Value = DPI_min;
            else
                Slider_DPI_All._slider.Value = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100;

            Slider_DPI_All.TextBox_DPI.Text=(Slider_DPI_All._slider.Value*100).ToString();
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_temp] = (byte)(Slider_DPI_All._slider.Value - 1);
        }
        #endregion

        #region-----Sensor Setting Apply-----
        /// <summary>
        /// DPI polling is off while the worker runs; ApplySensor's final UI step turns it on again.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_LoadImage.Visibility = Visibility.Visible;
            ReadFeedbackData = false;
            Canvas_PopContent.IsEnabled = false;
            if (Thread_Sensor == null)
            {
                Thread_Sensor = new Thread(ApplySensor);
                Thread_Sensor.Start();
            }
        }

        /// <summary>
        /// Runs on Thread_Sensor. All control values are read in one Invoke on the UI thread. Angle
        /// snap and lift go into their _temp fields, polling rate and LED sleep mode go straight
        /// into the committed fields, and ModifyDpiIndex_temp stores the typed DPI. The device is
        /// then written (sensor, polling rate, LED sleep mode) and saved, and only after that are
        /// AngleSnap and Lift committed.
        /// </summary>
        private void ApplySensor()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (CheckBox_AngleSnap.IsChecked == true)
                {
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].AngleSnap_temp = 0x01;
                }
                else if (CheckBox_AngleSnap.IsChecked == false)
                {
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].AngleSnap_temp = 0x00;
                }
                // Lift is set only for GM31, the only type that shows the lift combo: index 0
                // writes 0x04 and index 1 writes 0x06.
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31)
                {
                    if (ComboBox_LiftSwitch.SelectedIndex == 0)
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Lift_temp = 0x04;
                    else
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Lift_temp = 0x06;
                }
                // Index n is stored as 2 to the power n, so index 3 stores 8;
                // UILoadDataFromProfile reverses this with a base-2 log.
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].PollingRate = (byte)Math.Pow(2, ComboBox_PollingRateSwitch.SelectedIndex);

                if (CheckBox_LEDSleepMode.IsChecked == true)
                {
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].bLEDSleepMode = 0x01;
                }
                else if (CheckBox_LEDSleepMode.IsChecked == false)
                {
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].bLEDSleepMode = 0x00;
                }

                ModifyDpiIndex_temp();
            }));

            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetSensor();

            
            // The dongle gets the rate twice: first with the true flag inside the
            // disconnect-and-re-enable sequence, then, after pauses of 20 ms and 10 ms, with
            // false. Other types get one write with false.
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
            {
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetDongleDisConnect();
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Remotecontrol = false;
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].PollingRate, true);
                Thread.Sleep(20);
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
                Thread.Sleep(10);
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].PollingRate, false);
            }
            else
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].PollingRate, false);
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetLEDSleepMode();
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Save();

            //Temp to Data
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].AngleSnap = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].AngleSnap_temp;
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31)
            {
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Lift = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Lift_temp;
            }

            //SendActionToSDK
            Thread.Sleep(100);
            // On the UI thread, the chosen settings are reported with SendActionToSDK. Polling
            // indexes 0–3 map to the "_1000", "_500", "_250" and "_125" names. The lift index maps
            // to "_Low" or "_High" and is sent for every type, even where the lift combo is
            // hidden. Angle snap maps to "_On" or "_Off", and DPI appends the text, as in
            // "Mouse_DPI_GM31_1600".
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                switch (ComboBox_PollingRateSwitch.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM31_1000");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM31_500");
                        break;
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM31_250");
                        break;
                    case 3:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM31_125");
                        break;
                }

                switch (ComboBox_LiftSwitch.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM31_Low");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM31_High");
                        break;
                }

                if (CheckBox_AngleSnap.IsChecked == true)
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM31_On");
                else
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM31_Off");
                // DPI
                DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM31_" + Slider_DPI_All.TextBox_DPI.Text);

                // The OSD settings are sent on every sensor apply, for every mouse type.
                SaveLowBatteryOSD();

                // Re-enables the panel and polling and clears Thread_Sensor, so another apply can
                // start.
                Canvas_PopContent.IsEnabled = true;
                ReadFeedbackData = true;
                UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                Thread_Sensor.Abort();
                Thread_Sensor = null;
            }));
        }
        #endregion

        #endregion

        #region-----Macro Setting List-----
        /// <summary>
        /// Decodes MacroData into the editor lists. Each of the 30 rows holds 10 steps of 4 bytes:
        /// key or button code, action (0x3c press, 0x5c release), then the delay as a low byte and
        /// a high byte. Decoding stops for good at the first step whose action byte is neither
        /// value, and steps whose code is 0x00 or 0xFF are skipped. Steps are appended, so callers
        /// must clear both HookHandle lists first.
        /// </summary>
        private void ShowMacro()
        {
            bool isexit = false;
            int index = 0;
            int delaytime = 0;


            for (int i = 0; i < 30; i++)
            {
                for (int j = 0; j < 40; j += 4)
                {
                    // The break leaves only the inner loop; the isexit check after it then
                    // returns, so later rows are not read.
                    if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j + 1] != 0x3c && DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j + 1] != 0x5c)
                    {
                        isexit = true;
                        break;
                    }
                    if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j] != 0x00 && DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j] != 0xff)
                    {

                        // One shared MacroOneStep_Mouse object is filled for each step and
                        // released after it is added.
                        HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                        HookHandle.GM31_GM31WHIDCode = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j];
                        if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j + 1] == 0x5c)
                        {
                            HookHandle.Mouse_keyString = TryFindResource(@"T_String_Release") as string + " ";
                            HookHandle.Mouse_isdown = false;
                        }
                        else if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j + 1] == 0x3c)
                        {
                            HookHandle.Mouse_keyString = TryFindResource(@"T_String_Press") as string + " ";
                            HookHandle.Mouse_isdown = true;
                        }
                        // The delay shown on a step is the wait before it, taken from the previous
                        // step's delay bytes; the first step gets 0.
                        HookHandle.MacroOneStep_Mouse._delaytime = delaytime;
                        index++;

                        // Codes 0xB0–0xB4 are named as mouse buttons; any other code is named as a
                        // keyboard key through Scan2Hid.
                        switch (HookHandle.GM31_GM31WHIDCode)
                        {
                            case 0xB0:
                                HookHandle.Mouse_keyString += TryFindResource(@"T_String_ButtonL") as string;
                                break;
                            case 0xB1:
                                HookHandle.Mouse_keyString += TryFindResource(@"T_String_ButtonR") as string;
                                break;
                            case 0xB2:
                                HookHandle.Mouse_keyString += TryFindResource(@"T_String_ButtonM") as string;
                                break;
                            case 0xB3:
                                HookHandle.Mouse_keyString += TryFindResource(@"T_String_ButtonX1") as string;
                                break;
                            case 0xB4:
                                HookHandle.Mouse_keyString += TryFindResource(@"T_String_ButtonX2") as string;
                                break;
                            default:
                                HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.GM31_GM31WHIDCode);
                                break;
                        }


                        HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                        HookHandle.MacroOneStep_Mouse.index = index;
                        HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM31_GM31WHIDCode;
                        HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);

                        // Mouse_myStringLists mirrors the step list as four strings per step
                        // (index, instruction, delay, code). The move and delete handlers address
                        // it as step × 4 + field.
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                        HookHandle.Mouse_myStringLists.Add(delaytime.ToString());
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());

                        // The stored value is halved for display: bytes 0x90 and 0x01 give (144 +
                        // 256) / 2 = 200 ms, which is used for the next step. GM31_MacroData does
                        // the reverse.
                        delaytime =(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j + 2] +DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j+3]*256)/2;//new delaytime
                        HookHandle.MacroOneStep_Mouse = null;
                    }
                }
                if (isexit)
                    return;

            }
        }
        /// <summary>
        /// Opens the macro editor for the slot chosen in ComboBox_MacroSwitch. It clears the step
        /// lists, pushes the rename panel behind (saving its Z index) and binds the list view to
        /// the shared step list. It then asks the device for that slot and, after 100 ms, decodes
        /// MacroData into steps; this pause runs on the UI thread.
        /// </summary>
        private void Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            // Platform 2 gets a white editor background.
            if (DataCenter.PlatformInfo.UI_Platform == 2)
                Canvas_MacroSetting.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();

            Macro_Apply.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.Visibility = Visibility.Collapsed;

            Canvas_MacroSetting.Visibility = Visibility.Visible;
            MacroSettingBorder.Visibility = Visibility.Collapsed;
            Zindex_temp = System.Windows.Controls.Panel.GetZIndex(StackPanel_Rename);
            System.Windows.Controls.Panel.SetZIndex(StackPanel_Rename, -1);
            CheckBox_MacroRecord.Visibility = Visibility.Visible;
            RadioButton_RecordDelayTime.IsChecked = true;
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetMacro((byte)ComboBox_MacroSwitch.SelectedIndex);
            Thread.Sleep(100);
            ShowMacro();
        }
        //Import Export
        private void GM31_MacroData()
        {
            // Encodes the editor steps back into MacroData, the reverse of ShowMacro. Step n
            // (1-based) goes to row (n − 1) / 10 at offset ((n − 1) % 10) × 4, so step 13 lands in
            // row 1 at offset 8. The whole table is cleared first, so bytes past the last step are
            // zero.
            for (int i = 0; i < 30; i++)
                Array.Clear(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i], 0, 40);
            // The step count is kept as a byte and is written into the export text.
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GM31MacroLength = (byte)HookHandle.Mouse_MacroAllStepList.Count;
            foreach (HookHandle.MacroOneStep mom in HookHandle.Mouse_MacroAllStepList)
            {
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[(mom.index - 1) / 10][((mom.index - 1) % 10) * 4] = mom.MouseHIDCode;
                // The action byte is 0x3c when the instruction contains the current press text and
                // 0x5c otherwise. The match therefore depends on the same language resource that
                // built the instruction.
                if (mom.instruction.IndexOf(TryFindResource(@"T_String_Press") as string) > -1)
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[(mom.index - 1) / 10][1 + ((mom.index - 1) % 10) * 4] = 0x3c;
                else
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[(mom.index - 1) / 10][1 + ((mom.index - 1) % 10) * 4] = 0x5c;
                // The delay is clamped to 1–16000, doubled and stored in the previous step's delay
                // bytes: 250 becomes 500, stored as 0xF4 then 0x01. Step 1's own delay has no
                // earlier step and is dropped, and the last step's delay bytes stay zero.
                int delaytime = mom.delayHighByte * 256 + mom.delayLowByte;
                if (delaytime == 0)
                    delaytime = 1;
                if (delaytime >= 16000)
                    delaytime = 16000;
                delaytime *= 2;
                if (mom.index > 1)
                {
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[(mom.index - 2) / 10][2 + ((mom.index - 2) % 10) * 4] = (byte)(delaytime % 256);
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[(mom.index - 2) / 10][3 + ((mom.index - 2) % 10) * 4] = (byte)(delaytime / 256);
                }
            }
        }
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is written to the device here; imported steps reach it only through the
            // macro apply.
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            Nullable<bool> dialogResult = dlg.ShowDialog();
            if(dialogResult == true)
            {
                using (FileStream fs = File.OpenRead(dlg.FileName))
                {
                    byte[] data = new byte[fs.Length];
                    fs.Read(data, 0, data.Length);
                    // The file is the encrypted text of the comma list that Export writes: type,
                    // step count, then bytes. A foreign file that fails to decrypt or parse shows
                    // the data error.
                    try
                    {
                    String data_decrypt = CryptorEngine.Decrypt(Encoding.UTF8.GetString(data, 0, data.Length), true);

                    String[] ArrayString = data_decrypt.Split(',');
                    // The first field must equal the current MouseType name, so a file exported
                    // for another type is refused.
                    if (ArrayString[0] != Convert.ToString(DataCenter._MainWindow.MouseType))
                    {
                        DataCenter._MainWindow._content.Text = TryFindResource(@"StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        return;
                    }
                    HookHandle.Mouse_MacroAllStepList.Clear();
                    HookHandle.Mouse_myStringLists.Clear();


                    for (int i = 0; i < 30; i++)
                        Array.Clear(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i], 0, 40);
                    // Convert.ToByte throws for a count above 255, and the catch reports that as a
                    // data error.
                    int length = Convert.ToByte(ArrayString[1]);
                    int count = 0;

                    // Values are copied while count / 4 does not exceed the step count, so a count
                    // of 3 copies 16 values (count 0–15). Once the limit is reached, every later
                    // row breaks at once.
                    for (int i = 0; i < 30; i++)
                    {
                        for (int j = 0; j < 40; j++)
                        {
                            if (count / 4 > length)
                                break;
                            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j] = Convert.ToByte(ArrayString[2 + count]);
                            count++;
                        }
                    }
                    ShowMacro();
                    }
                    catch (Exception)
                    {
                        DataCenter._MainWindow._content.Text = TryFindResource(@"StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            // Exports the editor's macro as text: the MouseType name, the step count and all 1,200
            // table bytes as decimals, each followed by a comma. The text is then encrypted with
            // CryptorEngine and written. A macro whose first step presses the left button starts
            // "<type>,<count>,176,60," because 0xB0 is 176 and 0x3c is 60.
            String textFile;
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.FileName="Macro";
            // GM31MacroData on the device object accumulates the text and is reset here on every
            // export.
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GM31MacroData = Convert.ToString(DataCenter._MainWindow.MouseType) + ",";
            // The table is rebuilt from the current editor steps before it is written out.
            GM31_MacroData();

            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GM31MacroData += DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GM31MacroLength.ToString() + ",";
            for (int i = 0; i < 30; i++)
                for (int j = 0; j < 40; j++)
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GM31MacroData += DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j].ToString() + ",";
            textFile = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GM31MacroData;

            dlg.DefaultExt = ".txt"; 
            dlg.Filter = "Text documents (.txt)|*.txt";
            Nullable<bool> result = dlg.ShowDialog();

            if (result == true)
            {
                // An existing file has its attributes cleared and is deleted first, so a read-only
                // file can be replaced.
                if (File.Exists(dlg.FileName))
                {
                    File.SetAttributes(dlg.FileName, FileAttributes.Normal);
                    File.Delete(dlg.FileName);
                }
                File.WriteAllText(dlg.FileName, CryptorEngine.Encrypt(textFile,true));
            }
        }

        //Macro List and Edit
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            // Moves the selected step up one place by swapping the instruction, delay and code
            // fields of it and the step above in Mouse_myStringLists. Field 0, the step number, is
            // not swapped, so the numbering stays 1, 2, 3 in order. With the third row selected,
            // entries 5–7 are swapped with entries 9–11.
            int index = ListView_MacroSetting.SelectedIndex;
            if (index > 0)
            {
                HookHandle.MacroOneStep m = new HookHandle.MacroOneStep(0);
                m._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(index - 1) * 4 + 2]);
                m.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(index - 1) * 4 + 3]);
                m.instruction = HookHandle.Mouse_myStringLists[(index - 1) * 4 + 1];

                HookHandle.Mouse_myStringLists[(index - 1) * 4 + 2] = HookHandle.Mouse_myStringLists[index * 4 + 2];
                HookHandle.Mouse_myStringLists[(index - 1) * 4 + 3] = HookHandle.Mouse_myStringLists[index * 4 + 3];
                HookHandle.Mouse_myStringLists[(index - 1) * 4 + 1] = HookHandle.Mouse_myStringLists[index * 4 + 1];

                HookHandle.Mouse_myStringLists[index * 4 + 2] = m._delaytime.ToString();
                HookHandle.Mouse_myStringLists[index * 4 + 3] = m.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[index * 4 + 1] = m.instruction;
                // The list view is bound to Mouse_MacroAllStepList, so that list is rebuilt from
                // the string mirror to show the swap.
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep mom = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(mom);
                    mom._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    mom.index = int.Parse(HookHandle.Mouse_myStringLists[i + 0]);
                    mom.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    mom.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(mom);
                }
                ListView_MacroSetting.SelectedIndex = index - 1;
                ListView_MacroSetting.UpdateLayout();
                var item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                // The container exists only after layout, so the list is laid out first; focus is
                // skipped if ContainerFromIndex still returns null.
                if (item != null) item.Focus();
            }
            else if (ListView_MacroSetting.SelectedIndex == 0)
            {
                // The first row cannot move up, so it is only refocused.
                var item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem;
                item.Focus();
            }
        }
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            // Mirror of the up move: the selected step swaps fields 1–3 with the step below, but
            // only when it is not the last (index < count / 4 − 1). On the last row it is only
            // refocused.
            int index = ListView_MacroSetting.SelectedIndex;
            if (index >= 0 && index < HookHandle.Mouse_myStringLists.Count / 4 - 1)
            {
                HookHandle.MacroOneStep m = new HookHandle.MacroOneStep(0);
                m._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(index + 1) * 4 + 2]);
                m.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(index + 1) * 4 + 3]);
                m.instruction = HookHandle.Mouse_myStringLists[(index + 1) * 4 + 1];

                HookHandle.Mouse_myStringLists[(index + 1) * 4 + 2] = HookHandle.Mouse_myStringLists[index * 4 + 2];
                HookHandle.Mouse_myStringLists[(index + 1) * 4 + 3] = HookHandle.Mouse_myStringLists[index * 4 + 3];
                HookHandle.Mouse_myStringLists[(index + 1) * 4 + 1] = HookHandle.Mouse_myStringLists[index * 4 + 1];

                HookHandle.Mouse_myStringLists[index * 4 + 2] = m._delaytime.ToString();
                HookHandle.Mouse_myStringLists[index * 4 + 3] = m.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[index * 4 + 1] = m.instruction;

                HookHandle.Mouse_MacroAllStepList.Clear();

                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep mom = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(mom);
                    mom._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    mom.index = int.Parse(HookHandle.Mouse_myStringLists[i + 0]);
                    mom.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    mom.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(mom);
                }
                ListView_MacroSetting.SelectedIndex = index + 1;

                ListView_MacroSetting.UpdateLayout();
                var item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                if (item != null) item.Focus();
            }
            else if (ListView_MacroSetting.SelectedIndex >= 0 && ListView_MacroSetting.SelectedIndex == HookHandle.Mouse_MacroAllStepList.Count - 1)
            {
                var item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem;
                item.Focus();
            }
        }
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            // Deletes the selected step by shifting every later step's instruction, delay and code
            // one place up in Mouse_myStringLists, then removing the last four strings. Step
            // numbers are not moved, so they remain 1 to n − 1. With four steps and the second one
            // deleted, slots 0, 1 and 2 take steps 0, 2 and 3.
            int index = ListView_MacroSetting.SelectedIndex;
            if (index >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();

                int NewListLength = HookHandle.Mouse_myStringLists.Count;
                int jump = 0, curpos = 0;
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count - 4; i += 4)
                {
                    // jump is the source offset. Once i reaches the deleted step, jump moves past
                    // it, so every later slot copies from four strings further on.
                    if (i == index * 4) jump += 4;
                    HookHandle.Mouse_myStringLists[i + 1] = HookHandle.Mouse_myStringLists[jump + 1];
                    HookHandle.Mouse_myStringLists[i + 2] = HookHandle.Mouse_myStringLists[jump + 2];
                    HookHandle.Mouse_myStringLists[i + 3] = HookHandle.Mouse_myStringLists[jump + 3];
                    jump += 4;
                    curpos++;
                }
                HookHandle.Mouse_myStringLists.RemoveAt(NewListLength - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(NewListLength - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(NewListLength - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(NewListLength - 4);

                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep mom = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(mom);
                    mom._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    mom.index = int.Parse(HookHandle.Mouse_myStringLists[i + 0]);
                    mom.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    mom.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(mom);
                }
                // The same index now points at the step after the deleted one. When SelectedIndex
                // reads -1, as it does after the last step was deleted, the new last step is
                // selected instead.
                ListView_MacroSetting.SelectedIndex = index;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListView_MacroSetting.UpdateLayout();
                    var item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                    if (item != null) item.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    ListView_MacroSetting.SelectedIndex = HookHandle.Mouse_MacroAllStepList.Count - 1;
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        ListView_MacroSetting.UpdateLayout();
                        var item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem;
                        if (item != null) item.Focus();
                    }
                }

            }
        }

        //Macro Record Keyboard

        private int MouseHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {

            // Low-level mouse hook procedure. wParam is the Windows mouse message: 0x0201/0x0202
            // are left down/up, 0x0204/0x0205 right, and 0x0207/0x0208 middle, recorded as codes
            // 0xB0, 0xB1 and 0xB2. Left-button events are ignored while the pointer is over the
            // record checkbox, so the click that ends recording is not stored. Any other message
            // leaves the pending step unchanged.
            switch (wParam)
            {
                case 0x0201://0201
                    if (!CheckBox_MacroRecord.IsMouseOver)
                    {
                        HookHandle.Mouse_keyString = TryFindResource(@"T_String_Press") as string + " ";
                        HookHandle.Mouse_keyString += TryFindResource(@"T_String_ButtonL") as string;
                        HookHandle.Mouse_isdown = true;
                        HookHandle.Mouse_showString = true;
                        HookHandle.GM31_GM31WHIDCode = 0xB0;
                    }
                    break;
                case 0x0204://0204
                    HookHandle.Mouse_keyString = TryFindResource(@"T_String_Press") as string +" ";
                    HookHandle.Mouse_keyString += TryFindResource(@"T_String_ButtonR") as string;
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM31_GM31WHIDCode = 0xB1;
                    break;
                case 0x0207://0207
                    HookHandle.Mouse_keyString = TryFindResource(@"T_String_Press") as string + " ";
                    HookHandle.Mouse_keyString += TryFindResource(@"T_String_ButtonM") as string;
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM31_GM31WHIDCode = 0xB2;
                    break;
                case 0x0202://0202
                    if (!CheckBox_MacroRecord.IsMouseOver)
                    {
                        HookHandle.Mouse_keyString = TryFindResource(@"T_String_Release") as string +" ";
                        HookHandle.Mouse_keyString += TryFindResource(@"T_String_ButtonL") as string;
                        HookHandle.Mouse_isdown = false;
                        HookHandle.Mouse_showString = true;
                        HookHandle.GM31_GM31WHIDCode = 0xB0;
                    }
                    break;
                case 0x0205://0205
                    HookHandle.Mouse_keyString = TryFindResource(@"T_String_Release") as string + " ";
                    HookHandle.Mouse_keyString += TryFindResource(@"T_String_ButtonR") as string;
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM31_GM31WHIDCode = 0xB1;
                    break;
                case 0x0208://0208
                    HookHandle.Mouse_keyString = TryFindResource(@"T_String_Release") as string + " ";
                    HookHandle.Mouse_keyString += TryFindResource(@"T_String_ButtonM") as string;
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM31_GM31WHIDCode = 0xB2;
                    break;

                // Side buttons are decoded from the hook data, so they are recorded wherever the
                // pointer is.
                case 0x020B://020B
                    SetXButtonStep(lParam, true);
                    break;
                case 0x020C://020C
                    SetXButtonStep(lParam, false);
                    break;
            }
            // Same press/release bookkeeping as the keyboard hook. When no keyboard key is held
            // (Mouse_PressCount is 0), the trackers reset so the next press of any key is recorded
            // again.
            if (HookHandle.Mouse_showString)
            {
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MaxMacroNumber;
                if (HookHandle.Mouse_isdown)
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                else
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }
            // ShowMacroList appends a step only when Mouse_showString was set above.
            ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }
        /// <summary>
        /// The two side buttons are recorded as 0xB3 and 0xB4; RecordXButtonStep fills in the code
        /// through the ref argument.
        /// </summary>
        private void SetXButtonStep(IntPtr lParam, bool isDown)
        {
            HookHandle.RecordXButtonStep(this, lParam, isDown, ref HookHandle.GM31_GM31WHIDCode, 0xB3, 0xB4);
        }
        /// <summary>
        /// Low-level keyboard hook procedure. A key-down is recorded only when its virtual-key code
        /// differs from the last recorded press, which drops the auto-repeat downs of a held key,
        /// and Mouse_PressCount counts held keys. A key-up is recorded when it differs from the
        /// last recorded release. Example: holding A gives one press step and releasing it gives
        /// one release step; the count then returns to 0 and the trackers clear, so A can be
        /// recorded again. Nothing is recorded while Mouse_KeyPress holds one of the listed codes.
        /// </summary>
        private int KeyboardHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            HookHandle.KeyboardHookStruct kbApi_Structure = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                HookHandle.Mouse_KeyPress = kbApi_Structure.vkCode;
                if (HookHandle.Mouse_KeyPress != 93 && HookHandle.Mouse_KeyPress != 193 && HookHandle.Mouse_KeyPress != 235 && HookHandle.Mouse_KeyPress != 236 &&
                    HookHandle.Mouse_KeyPress != 237 && HookHandle.Mouse_KeyPress != 238 && HookHandle.Mouse_KeyPress != 255)
                {
                    HookHandle.Mouse_keyString = TryFindResource(@"T_String_Press") as string + " ";
                    HookHandle.Mouse_isdown = true;
                    if (HookHandle.Mouse_tempKeyPress != HookHandle.Mouse_KeyPress)
                    {
                        HookHandle.Mouse_showString = true;
                        HookHandle.Mouse_PressCount++;
                    }
                    else HookHandle.Mouse_showString = false;
                    HookHandle.Mouse_Buttondown = true;
                }
            }
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                HookHandle.Mouse_KeyRelease = kbApi_Structure.vkCode;
                if (HookHandle.Mouse_KeyPress != 93 && HookHandle.Mouse_KeyPress != 193 && HookHandle.Mouse_KeyPress != 235 && HookHandle.Mouse_KeyPress != 236 &&
                    HookHandle.Mouse_KeyPress != 237 && HookHandle.Mouse_KeyPress != 238 && HookHandle.Mouse_KeyPress != 255)
                {
                    HookHandle.Mouse_keyString = TryFindResource(@"T_String_Release") as string + " ";
                    HookHandle.Mouse_isdown = false;
                    if (HookHandle.Mouse_tempKeyRelease != HookHandle.Mouse_KeyRelease)
                        HookHandle.Mouse_showString = true;
                    else HookHandle.Mouse_showString = false;
                    HookHandle.Mouse_Buttondown = false;
                    HookHandle.Mouse_PressCount--;
                }
            }
            if (HookHandle.Mouse_showString)
            {
                // The step text and the HID code both come from the virtual-key code through
                // Scan2Hid.
                HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string(kbApi_Structure.vkCode);
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MaxMacroNumber;
                HookHandle.GM31_GM31WHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(kbApi_Structure.vkCode);
                if (HookHandle.Mouse_isdown)
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                else
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }
            ShowMacroList(HookHandle.MaxMacroNumber);

            return 0;
        }

        /// <summary>
        /// Appends one step when a hook has set Mouse_showString. In record mode the delay is the
        /// milliseconds since the previous recorded event; in assign mode a press gets the typed
        /// delay and a release gets 0. The first event gets 0 in both modes, and an empty delay box
        /// is set to "0" with a delay of 0 for that event. The delay is then rounded down to a
        /// multiple of 10 and capped at 16000.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            
            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_showString = false;
                double delaytime = 0;
                DataCenter._MainWindow.endTime = System.DateTime.Now;
                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    if (HookHandle.Mouse_bFirstKeyRecord)
                    {
                        delaytime = 0;
                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else
                        delaytime = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    if (TextBox_AssignDelayTime.Text == "")
                        TextBox_AssignDelayTime.Text = "0";
                    else
                    {
                        if (HookHandle.Mouse_bFirstKeyRecord)
                        {
                            delaytime = 0;
                            HookHandle.Mouse_bFirstKeyRecord = false;
                        }
                        else
                        {
                            if (HookHandle.Mouse_isdown)
                                delaytime = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                            else
                                delaytime = 0;
                        }
                    }
                }
                // beginTime restarts at every recorded event, so each delay measures the gap since
                // the previous one.
                DataCenter._MainWindow.beginTime = System.DateTime.Now;
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);//new
                // The step number is the new item's 1-based position, found through the list view
                // that is bound to the same list.
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;//new
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                // Subtracting the remainder rounds down to tens: 1237 becomes 1230.
                HookHandle.MacroOneStep_Mouse._delaytime = Convert.ToInt32(delaytime) - Convert.ToInt32(delaytime % 10);
                if (HookHandle.MacroOneStep_Mouse._delaytime >= 16000)
                    HookHandle.MacroOneStep_Mouse._delaytime = 16000;
                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM31_GM31WHIDCode;
                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                HookHandle.Mouse_MacroCount++;
                HookHandle.MacroOneStep_Mouse = null;
                // A limit of 0 or less means no limit. Reaching the limit stops recording and
                // unchecks the record box, which removes the hooks.
                if (MaxMacroCount > 0)
                {
                    if (HookHandle.Mouse_MacroCount >= MaxMacroCount)
                    {
                        HookHandle.Mouse_MacroStop = true;
                        CheckBox_MacroRecord.IsChecked = false;
                        DataCenter._MainWindow._content.Text =TryFindResource(@"T_String_MaxMacro") as string + " " + MaxMacroCount;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }


        /// <summary>
        /// Recording starts only when the most recent input was not from the keyboard. The other
        /// editor buttons are disabled, the counters and both step lists are reset, and low-level
        /// keyboard and mouse hooks are installed for the whole desktop using this module's handle.
        /// The hook delegates are kept in static HookHandle fields, so they stay alive while
        /// Windows holds the hooks.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if (!(System.Windows.Input.InputManager.Current.MostRecentInputDevice is System.Windows.Input.KeyboardDevice))
            {
                _Border.Visibility = Visibility.Visible;
                Macro_Apply.IsEnabled = false;
                Button_Default.IsEnabled = false;
                Button_Rename.IsEnabled = false;
                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                HookHandle.Mouse_bFirstKeyRecord = true;
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    HookHandle.m_MsHookProc = new HookHandle.HookProc(MouseHookProc);
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                    HookHandle.m_MsHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_MOUSE_LL, HookHandle.m_MsHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }
                RadioButton_RecordDelayTime.IsEnabled = false;
                RadioButton_AssignDelayTime.IsEnabled = false;
                TextBox_AssignDelayTime.IsEnabled = false;
            }
        }
        /// <summary>
        /// An uncheck triggered from the keyboard is undone while recording has not reached its
        /// limit. Otherwise both hooks are removed, their handles are zeroed, and the editor
        /// buttons are re-enabled.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            if ((System.Windows.Input.InputManager.Current.MostRecentInputDevice is System.Windows.Input.KeyboardDevice) && !HookHandle.Mouse_MacroStop)
                CheckBox_MacroRecord.IsChecked = true; // don't UnCheck when click the record button or mouse to click the mouse button record
            else
            {
                _Border.Visibility = Visibility.Collapsed;
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;
                Button_Rename.IsEnabled = true;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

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
        /// Clicking the delay box switches to assign mode.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty box is set to "0". That assignment raises TextChanged again, and the second
            // pass sees valid text and changes nothing.
            if (TextBox_AssignDelayTime.Text == "")
            {
                TextBox_AssignDelayTime.Text = "0";
            }
            else
            {
                // The delay is clamped to 16000 ms, the same cap applied to recorded steps. Text
                // that is not an integer is reset to "0".
                if (!int.TryParse(TextBox_AssignDelayTime.Text, out int delayValue)) TextBox_AssignDelayTime.Text = TextBox_AssignDelayTime.Text.All(char.IsDigit) ? "16000" : "0";
                else if (delayValue > 16000)
                {
                    TextBox_AssignDelayTime.Text = "16000";
                }
            }
        }

        //Page Setting
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            // Closes the macro editor and keeps its work. The steps are encoded into MacroData and
            // copied into one of five per-button buffers chosen by Temp_ButtonNumber: 0xB0 goes to
            // MacroData_temp1, through to 0xB4 going to MacroData_temp5. Nothing is sent to the
            // device here.
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            MacroSettingBorder.Visibility = Visibility.Collapsed;
            System.Windows.Controls.Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            CheckBox_RenameMacro.Visibility = Visibility.Visible;
            GM31_MacroData();
            if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Temp_ButtonNumber == 0xB0)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData_temp1[i][j] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Temp_ButtonNumber == 0xB1)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData_temp2[i][j] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Temp_ButtonNumber == 0xB2)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData_temp3[i][j] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Temp_ButtonNumber == 0xB3)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData_temp4[i][j] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Temp_ButtonNumber == 0xB4)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData_temp5[i][j] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j];
                }
            }
        }

        //Apply
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            // Button_Back_Click runs first, so MacroData is encoded and the editor closed before
            // the worker starts.
            Button_Back_Click(null, null);
            if (Thread_Macro == null)
            {
                Thread_Macro = new Thread(ApplyMacro);
                Thread_Macro.Start();
            }
        }

        /// <summary>
        /// Runs on Thread_Macro, but the whole device sequence is inside Dispatcher.Invoke, so it
        /// runs on the UI thread, pauses included. If left-click is still present, any macro bound
        /// to the current button is released and the steps are encoded again. The slot is then
        /// bound, its data sent and the profile saved, after which the button table is read back
        /// and relabelled. Without left-click, only the editor is closed.
        /// </summary>
        private void ApplyMacro()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (CheckButtonL())
                {
                    byte ButtonNumber = (byte)(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.ButtonNumber % 0xB0);
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();

                    if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_CurrentMacro[ButtonNumber] == 0xff)
                    {
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DisableMacro(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.ButtonNumber);
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_CurrentMacro[ButtonNumber] = 0xff;
                    }

                    GM31_MacroData();
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.ButtonNumber);
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetMacroData();
                    Thread.Sleep(10);
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Save();
                    Thread.Sleep(100);
                    // ButtonData_CurrentMacro records the slot from ButtonData, so a later apply
                    // releases this binding first.
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_CurrentMacro[ButtonNumber] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[ButtonNumber];
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetButtonData();
                    UIButtonStringChange();

                    CheckBox_RenameMacro.Visibility = Visibility.Visible;
                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    MacroSettingBorder.Visibility = Visibility.Collapsed;
                    System.Windows.Controls.Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                    Macro_Apply.Visibility = Visibility.Collapsed;
                    Button_Apply.Visibility = Visibility.Visible;


                }
                else
                {
                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    MacroSettingBorder.Visibility = Visibility.Collapsed;
                    System.Windows.Controls.Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                    Macro_Apply.Visibility = Visibility.Collapsed;
                    Button_Apply.Visibility = Visibility.Visible;
                }


            }));
            // After 100 ms the panel is re-enabled and Thread_Macro is cleared.
            Thread.Sleep(100);
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                Canvas_PopContent.IsEnabled = true;
                Thread_Macro.Abort();
                Thread_Macro = null;
            }));
        }
        #endregion

        #region-----Reset-----
        /// <summary>
        /// Closes the macro editor first, which stores its steps. It then disables the panel and
        /// polling and starts ResetClick at above-normal priority.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_LoadImage.Visibility = Visibility.Visible;
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                Button_Back_Click(sender, e);
            ReadFeedbackData = false;
            Canvas_PopContent.IsEnabled = false;
            if (Thread_Reset == null)
            {
                Thread_Reset = new Thread(ResetClick);
                Thread_Reset.Priority = ThreadPriority.AboveNormal;
                Thread_Reset.Start();
            }
        }

        /// <summary>
        /// Runs on Thread_Reset. It resets the device, then, on the UI thread, deletes the saved
        /// names and restores the default names and OSD values for all three profiles. Finally it
        /// reloads profile 1.
        /// </summary>
        private void ResetClick()
        {
            Byte temp = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile;

            // The device reset runs on this worker thread; the control updates after it go through
            // the Dispatcher.
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Reset();

            Thread.Sleep(100);

            this.Dispatcher.Invoke(new Action(() =>
            {
                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {
                    MacroSettingBorder.Visibility = Visibility.Collapsed;
                    System.Windows.Controls.Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                }

                // Unchecking the current radio makes the profile reload's check of button 1 raise
                // Checked even when button 1 was already selected.
                radioButton_Checked.IsChecked = false;

                // Profile
                ComboBox_Profile.ItemsSource = null;
                ListData.Clear();
                // Deletes the whole name folder, including both name files; DirectoryDetect
                // recreates it empty at the end.
                if (Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString()))
                    Directory.Delete(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString(), true);
                for (int i = 1; i < 4; i++)
                    ListData.Add(new ComboData { Value = TryFindResource(@"T_String_Profile_") as string + i.ToString() });
                ComboBox_Profile.ItemsSource = ListData;
                // Passing through -1 makes the change to 0 raise SelectionChanged even when
                // profile 1 was already selected, so its data is reloaded.
                ComboBox_Profile.SelectedIndex = -1;
                ComboBox_Profile.SelectedIndex = 0;

                // Macro
                bReset = true;
                // bReset is set just above, so these combo changes bind no macro. The thirty
                // default names are numbered 1–30.
                ComboBox_MacroSwitch.ItemsSource = null;
                List_MacroName.Clear();
                for (int i = 1; i < 31; i++)
                    List_MacroName.Add(new ComboData { Value = TryFindResource(@"T_String_Macro_") as string + i.ToString() });
                ComboBox_MacroSwitch.ItemsSource = List_MacroName;
                ComboBox_MacroSwitch.DisplayMemberPath = "Value";
                ComboBox_MacroSwitch.SelectedIndex = 0;
                bReset = false;

                // The three OSD resets run on a pool thread, and each one posts its control
                // updates back to the UI thread.
                Task.Run(() =>
                {
                    ResetLowBatteryOSD(1);
                    ResetLowBatteryOSD(2);
                    ResetLowBatteryOSD(3);
                });
                DirectoryDetect();
            }));

            Thread.Sleep(100);

            // After 100 ms the Buttons page is shown, the panel and polling come back, and
            // Thread_Reset is cleared.
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                RadioButton_Buttons.IsChecked = true;
                Canvas_PopContent.IsEnabled = true;
                UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                ReadFeedbackData = true;
                Thread_Reset.Abort();
                Thread_Reset = null;
            }));
        }
        #endregion

        #region-----Rename Apply-----
        /// <summary>
        /// Enters profile rename mode. The edit button shows its save style, overlays block the
        /// rest of the panel, and focusing the box fills it with the current name.
        /// </summary>
        private void CheckBox_Rename_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            Button_Rename.Style = (Style)TryFindResource(@"Gaming_Style_Button_Profile_Edit_save");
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
        /// Commits a profile rename. An empty name falls back to the default profile text plus the
        /// 1-based number. The list entry is updated and the _Profile file is rewritten with all
        /// three names (FileMode.Create truncates it). Detaching ItemsSource clears the selection,
        /// so restoring the index raises ComboBox_Profile_SelectionChanged and the profile is
        /// reloaded.
        /// </summary>
        private void CheckBox_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            Button_Rename.Style = (Style)TryFindResource(@"Gaming_Style_Button_Profile_Edit");
            Border_Disable.Visibility = Visibility.Collapsed;
            Border_Disable_RenameMacro.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            TextBox_Rename.Visibility = Visibility.Collapsed;
            if (TextBox_Rename.Text == "")
                TextBox_Rename.Text = TryFindResource(@"T_String_Profile_") as string + (ComboBox_Profile.SelectedIndex + 1).ToString();
            int index = ComboBox_Profile.SelectedIndex;
            ComboBox_Profile.ItemsSource = null;
            ListData[index].Value = TextBox_Rename.Text;

            DirectoryDetect();
            using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + @"_Profile", FileMode.Create))
            {
                using (StreamWriter ProfileWriter = new StreamWriter(fs))
                {
                    for (int i = 0; i < ListData.Count; i++)
                        ProfileWriter.WriteLine(ListData[i].Value);
                }
                fs.Close();
            }

            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.SelectedIndex = index;
            TextBox_Rename.Text = "";
            Border_Caret.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Fills the box with the current name and selects all of it, so typing replaces the name.
        /// </summary>
        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            TextBox_Rename.Text = ListData[ComboBox_Profile.SelectedIndex].Value;
            TextBox_Rename.Select(0, TextBox_Rename.Text.Length);
        }
        /// <summary>
        /// With no edit in progress (IsEdit false), the box is simply hidden when it loses focus.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            if (TextBox_Rename.Visibility == Visibility.Visible && IsEdit == false)
            {
                Border_Caret.Visibility = Visibility.Collapsed;
                TextBox_Rename.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Spaces and IME-composed input are refused; Return or Tab unchecks Button_Rename to end
        /// the edit.
        /// </summary>
        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
                e.Handled = true;
            if (e.Key == Key.Return || e.Key == Key.Tab)
                Button_Rename.IsChecked = false;
        }
        /// <summary>
        /// Enters macro rename mode, hiding the editor button and blocking the profile rename and
        /// recording.
        /// </summary>
        private void CheckBox_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            CheckBox_RenameMacro.Style = (Style)TryFindResource(@"Gaming_Style_Button_Profile_Edit_save");
            GM31_Button_Macro_Editor.Visibility = Visibility.Collapsed;
            Border_Disable_Rename.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            Button_Rename.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_RenameMacro.Visibility = Visibility.Visible;
            TextBox_RenameMacro.Focus();            
        }

        /// <summary>
        /// Commits a macro rename the same way as the profile rename. An empty name becomes the
        /// default text plus the 1-based slot, and the _Macro file is rewritten with all thirty
        /// names. The button labels are then refreshed, because they show macro names.
        /// </summary>
        private void CheckBox_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            CheckBox_RenameMacro.Style = (Style)TryFindResource(@"Gaming_Style_Button_Profile_Edit");
            GM31_Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Collapsed;
            Border_Caret.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_RenameMacro.Visibility = Visibility.Collapsed;
            int index = ComboBox_MacroSwitch.SelectedIndex;
            if (TextBox_RenameMacro.Text == "")
                TextBox_RenameMacro.Text = TryFindResource(@"T_String_Macro_") as string + (index + 1).ToString();
            ComboBox_MacroSwitch.ItemsSource = null;
            List_MacroName[index].Value = TextBox_RenameMacro.Text;

            DirectoryDetect();
            using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + @"_Macro", FileMode.Create))
            {
                using (StreamWriter MacroWriter = new StreamWriter(fs))
                {
                    for (int i = 0; i < List_MacroName.Count; i++)
                        MacroWriter.WriteLine(List_MacroName[i].Value);
                }
                fs.Close();
            }

            ComboBox_MacroSwitch.ItemsSource = List_MacroName;
            ComboBox_MacroSwitch.SelectedIndex = index;
            TextBox_RenameMacro.Text = "";
            CheckBox_RenameMacro.IsChecked = false;
            UIButtonStringChange();
            Border_Caret.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Fills the box with the selected macro's name, all of it selected.
        /// </summary>
        private void TextBox_RenameMacro_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            TextBox_RenameMacro.Text = List_MacroName[ComboBox_MacroSwitch.SelectedIndex].Value;
            TextBox_RenameMacro.Select(0, TextBox_RenameMacro.Text.Length);
        }

        /// <summary>
        /// Restores the surrounding controls and hides the box; only CheckBox_RenameMacro_Unchecked
        /// stores the name.
        /// </summary>
        private void TextBox_RenameMacro_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            CheckBox_RenameMacro.Style = (Style)TryFindResource(@"Gaming_Style_Button_Profile_Edit");
            GM31_Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Collapsed;
            Border_Caret.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_RenameMacro.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Same key rules as the profile rename box; unchecking CheckBox_RenameMacro ends the edit.
        /// </summary>
        private void TextBox_RenameMacro_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
                e.Handled = true;
            if (e.Key == Key.Return || e.Key == Key.Tab)
                CheckBox_RenameMacro.IsChecked = false;
        }
        #endregion

        #region-----Control-----
        /// <summary>
        /// Replaces the combo's wheel behaviour: wheel up selects the previous item and wheel down
        /// the next, stopping at either end. The event is marked handled so the page does not
        /// scroll. For the DPI level combo, the typed DPI is first stored into the current level,
        /// as on a mouse press.
        /// </summary>
        private void ComboBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox tempcombobox = sender as ComboBox;
            if (tempcombobox == ComboBox_DPISwitch)
                ModifyDpiIndex_temp();
            int index = tempcombobox.SelectedIndex;
            int MaxCount = tempcombobox.Items.Count - 1;
            if (e.Delta > 0)
            {
                if (index > 0)
                    tempcombobox.SelectedIndex -= 1;
            }
            else if (e.Delta < 0)
            {
                if (index < MaxCount)
                    tempcombobox.SelectedIndex += 1;
            }
            e.Handled = true;
        }
        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Thread.Sleep(200);
        }

        /// <summary>
        /// Scrolls sss by the wheel delta, inverted so that a positive delta (wheel up) moves up: a
        /// delta of 120 lowers the offset by 120.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            MouseWheelEventArgs mwea = (MouseWheelEventArgs)e;
            double x = mwea.Delta;
            double xOld = sss.VerticalOffset;
            sss.ScrollToVerticalOffset(xOld - x);
        }

        //ListView
        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // Registered with handledEventsToo set to true, so it runs even after the list view
            // has marked the wheel event handled.
            sss.AddHandler(MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Return sends the box's raw text to the device with polling stopped, then clears the box.
        /// </summary>
        private void testBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ReadFeedbackData = false;
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.send(testBox.Text);
                testBox.Text = "";
            }
        }
        #endregion

        #region-----Macro Setting-----
        /// <summary>
        /// Shows the ms label in its selected style while assign mode is on.
        /// </summary>
        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)TryFindResource(@"Gaming_Style_TextBlock_32_Radiobutton_selected");
        }
        /// <summary>
        /// Puts the ms label back in its normal style.
        /// </summary>
        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)TryFindResource(@"Gaming_Style_TextBlock_32_Radiobutton_nor");
        }
        #endregion

        #region-----DPI Setting-----
        /// <summary>
        /// Tag "1" means closed and "2" means open; each click flips the tag and the grid's
        /// visibility. The OSD alert and opacity buttons below use the same scheme.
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
        #endregion

        #region-----OSD Setting-----
        /// <summary>
        /// The popup only reports the change; the value reaches the device when ApplySensor runs.
        /// Changes made by code (bSelf) show nothing.
        /// </summary>
        private void CheckBox_LEDSleepMode_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bSelf) return;
            DataCenter._MainWindow._content.Text = TryFindResource(@"T_String_LEDAutoSleepModeOff") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Same as the unchecked case, but with the on message.
        /// </summary>
        private void CheckBox_LEDSleepMode_Checked(object sender, RoutedEventArgs e)
        {
            if (bSelf) return;
            DataCenter._MainWindow._content.Text = TryFindResource(@"T_String_LEDAutoSleepModeOn") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The OSD opacity and alert buttons appear only for the GM31W types.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Checked(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Mouse || DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
            {
                if (Textblock_OSDOpacitySetting != null) Textblock_OSDOpacitySetting.Visibility = Visibility.Visible;
                if (Button_OSDOpacitySetting != null) Button_OSDOpacitySetting.Visibility = Visibility.Visible;
                if (Textblock_OSDAlertSetting != null) Textblock_OSDAlertSetting.Visibility = Visibility.Visible;
                if (Button_OSDAlertSetting != null) Button_OSDAlertSetting.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Turning the OSD off hides its buttons and closes both popups, for every type.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Textblock_OSDOpacitySetting != null) Textblock_OSDOpacitySetting.Visibility = Visibility.Collapsed;
            if (Button_OSDOpacitySetting != null) Button_OSDOpacitySetting.Visibility = Visibility.Collapsed;
            if (Textblock_OSDAlertSetting != null) Textblock_OSDAlertSetting.Visibility = Visibility.Collapsed;
            if (Button_OSDAlertSetting != null) Button_OSDAlertSetting.Visibility = Visibility.Collapsed;
            if (OSDOpacity_Popup != null) OSDOpacity_Popup.Visibility = Visibility.Collapsed;
            if (OSD_Alert_Message != null) OSD_Alert_Message.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Allows Backspace, Left, Right, numpad digits and top-row digits without Shift; every
        /// other key, Delete included, is refused.
        /// </summary>
        private void Timebox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox _TextBox = sender as TextBox;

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
                if (_TextBox.Text.Contains(".") && e.Key == Key.OemPeriod)
                {
                    e.Handled = true;
                }
                else
                    e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }

        }
        /// <summary>
        /// Opens or closes the OSD alert message using the same Tag scheme as Button_DPISetting.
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
        /// Opens or closes the OSD opacity popup using the same Tag scheme.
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
        /// Converts a WPF BitmapImage into a GDI+ Bitmap by encoding it as BMP into a memory
        /// stream. The result is a copy made with new Bitmap(Bit), because a GDI+ bitmap loaded
        /// from a stream needs that stream for its whole lifetime, and this stream is disposed when
        /// the using block ends.
        /// </summary>
        private System.Drawing.Bitmap BitmapImagetoBitmap(BitmapImage bitmapImage)
        {
            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapImage));
                enc.Save(outStream);
                System.Drawing.Bitmap Bit = new System.Drawing.Bitmap(outStream);

                return new System.Drawing.Bitmap(Bit);
            }
        }
        /// <summary>
        /// Values below 20 are raised to 20. When _ListDevice has no entries, the percent is mapped
        /// to the alpha byte (20→51 up to 100→255; other values keep the previous alpha) and the
        /// OSD is previewed, unless Profilechange shows that code made the change. Profilechange is
        /// then cleared, so it silences only one change.
        /// </summary>
        private void Slider_OSD_Opacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Slider_OSD_Opacity.Value < 20)
                Slider_OSD_Opacity.Value = 20;
            if (_osd != null && _ListDevice.Count == 0)
            {
                _Color = System.Drawing.Color.Red;
                image = image_M_OSD;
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
                if (!Profilechange)
                {
                    _osd.Show(Transparent, _Color, new System.Drawing.Font("Arial", 22, System.Drawing.FontStyle.Bold), 3000, 0, @"", @"");
                }
            }
            Profilechange = false;
        }

        /// <summary>
        /// Sends the current profile's low-battery OSD settings to the other component. The three
        /// times are clamped to 5–60, both in the boxes and in the Showtime fields. When the OSD is
        /// on, the text is
        /// "GM31W,True,&lt;profile&gt;,&lt;t10&gt;,&lt;t20&gt;,&lt;t30&gt;,&lt;alpha&gt;", so
        /// profile 2 with 30, 25, 20 and slider 60 sends "GM31W,True,2,30,25,20,153". When it is
        /// off, only "GM31W,False,&lt;profile&gt;" is sent. Either text follows the
        /// CMD_SetLowbatteryTemp prefix.
        /// </summary>
        private void SaveLowBatteryOSD()
        {

            // An indeterminate (null) checkbox counts as off, since Convert.ToBoolean returns
            // false for null.
            OSDOnOff = Convert.ToBoolean((bool?)CheckBox_LowbatteryOSD.IsChecked);
            String Profilenumber = (ComboBox_Profile.SelectedIndex + 1).ToString();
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
            // Each time box must hold a 16-bit number, because Convert.ToInt16 throws otherwise.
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

            if (OSDOnOff)
            {
                byte[] bytes = Encoding.UTF8.GetBytes("GM31W," + OSDOnOff.ToString() + "," + Profilenumber + "," + Timebox_10.Text + "," + Timebox_20.Text + "," + Timebox_30.Text + "," + Transparent.ToString());
                byte[] copybytes = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + bytes.Length];

                for (int i = 0; i < copybytes.Length; i++)
                {
                    copybytes[i] = (i < DataCenter.CMD_SetLowbatteryTemp.Length) ? DataCenter.CMD_SetLowbatteryTemp[i] : bytes[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, copybytes);
            }
            else
            {
                byte[] bytes = Encoding.UTF8.GetBytes("GM31W," + OSDOnOff.ToString() + "," + Profilenumber);
                byte[] copybytes = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + bytes.Length];

                for (int i = 0; i < copybytes.Length; i++)
                {
                    copybytes[i] = (i < DataCenter.CMD_SetLowbatteryTemp.Length) ? DataCenter.CMD_SetLowbatteryTemp[i] : bytes[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, copybytes);
            }
        }
        /// <summary>
        /// Restores one profile's OSD to defaults with two messages: first an on-state with times
        /// 30, 25 and 20 and alpha 255, then an off-state. The other component therefore keeps the
        /// defaults with the OSD switched off. The controls are then reset to match on the UI
        /// thread.
        /// </summary>
        private void ResetLowBatteryOSD(int Profilenumber)
        {
            byte[] bytes1 = Encoding.UTF8.GetBytes("GM31W,True," + Profilenumber + ",30,25,20,255");
            byte[] copybytes1 = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + bytes1.Length];

            for (int i = 0; i < copybytes1.Length; i++)
            {
                copybytes1[i] = (i < DataCenter.CMD_SetLowbatteryTemp.Length) ? DataCenter.CMD_SetLowbatteryTemp[i] : bytes1[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, copybytes1);

            byte[] bytes2 = Encoding.UTF8.GetBytes("GM31W,False," + Profilenumber);
            byte[] copybytes2 = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + bytes2.Length];

            for (int i = 0; i < copybytes2.Length; i++)
            {
                copybytes2[i] = (i < DataCenter.CMD_SetLowbatteryTemp.Length) ? DataCenter.CMD_SetLowbatteryTemp[i] : bytes2[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, copybytes2);
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                Timebox_10.Text = "30";
                Timebox_20.Text = "25";
                Timebox_30.Text = "20";
                // Profilechange is set only when the slider will actually move. ValueChanged,
                // which clears the flag, is raised only on a change, so otherwise the flag would
                // stay set and silence the user's next change.
                if (Slider_OSD_Opacity.Value != 100)
                    Profilechange = true;
                Slider_OSD_Opacity.Value = 100;
                CheckBox_LowbatteryOSD.IsChecked = false;
                OSD_Alert_Message.Visibility = Visibility.Collapsed;
                Button_OSDAlertSetting.Tag = "1";
                OSDOpacity_Popup.Visibility = Visibility.Collapsed;
                Button_OSDOpacitySetting.Tag = "1";
            }));
        }
        /// <summary>
        /// Validates Timebox_30 when it loses focus. Empty text goes back to Showtime_30, and
        /// values are clamped to 5–60 and stored in Showtime_30. Text that Convert.ToInt16 rejects,
        /// such as "99999", which overflows, is also replaced by Showtime_30. "3" becomes "5" and
        /// "75" becomes "60".
        /// </summary>
        private void Timebox_30_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_30.Visibility = Visibility.Collapsed;
                if (String.IsNullOrEmpty(Timebox_30.Text))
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
            catch
            {
                Timebox_30.Text = Showtime_30.ToString();
            }
        }

        /// <summary>
        /// Shows the drawn caret; LostFocus hides it again.
        /// </summary>
        private void Timebox_30_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_30.Visibility = Visibility.Visible;
        }

        private void Timebox_30_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_30();
        }

        /// <summary>
        /// Moves Caret_30 to the caret position in its canvas. An axis whose coordinate is
        /// infinite, as before layout, is left where it was.
        /// </summary>
        private void MoveCustomCaret_30()
        {
            var p = Timebox_30.GetRectFromCharacterIndex(Timebox_30.CaretIndex).Location;
            if (!Double.IsInfinity(p.X))
            {
                Canvas.SetLeft(Caret_30, p.X);
            }
            if (!Double.IsInfinity(p.Y))
            {
                Canvas.SetTop(Caret_30, p.Y);
            }
        }
        /// <summary>
        /// Same validation as for Timebox_30, using Showtime_20.
        /// </summary>
        private void Timebox_20_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_20.Visibility = Visibility.Collapsed;
                if (String.IsNullOrEmpty(Timebox_20.Text))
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

        /// <summary>
        /// Same as the _30 caret handlers, for Timebox_20 and Caret_20.
        /// </summary>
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
            var p = Timebox_20.GetRectFromCharacterIndex(Timebox_20.CaretIndex).Location;
            if (!Double.IsInfinity(p.X))
            {
                Canvas.SetLeft(Caret_20, p.X);
            }
            if (!Double.IsInfinity(p.Y))
            {
                Canvas.SetTop(Caret_20, p.Y);
            }
        }
        /// <summary>
        /// Same validation as for Timebox_30, using Showtime_10.
        /// </summary>
        private void Timebox_10_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_10.Visibility = Visibility.Collapsed;
                if (String.IsNullOrEmpty(Timebox_10.Text))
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
            catch
            {
                Timebox_10.Text = Showtime_10.ToString();
            }
        }

        /// <summary>
        /// Same as the _30 caret handlers, for Timebox_10 and Caret_10.
        /// </summary>
        private void Timebox_10_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_10.Visibility = Visibility.Visible;
        }

        private void Timebox_10_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_10();
        }

        private void MoveCustomCaret_10()
        {
            var p = Timebox_10.GetRectFromCharacterIndex(Timebox_10.CaretIndex).Location;
            if (!Double.IsInfinity(p.X))
            {
                Canvas.SetLeft(Caret_10, p.X);
            }
            if (!Double.IsInfinity(p.Y))
            {
                Canvas.SetTop(Caret_10, p.Y);
            }
        }
        #endregion
    }
}
