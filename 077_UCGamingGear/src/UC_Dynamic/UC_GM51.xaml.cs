/*
 * Drives a WPF settings panel for one mouse model. On load it opens the device, reads profile and
 * macro names from text files under GearPath, and fills the combos from the device's per-profile
 * MouseData. Edits go into the *_temp and *_Temp fields of MouseData first and reach the device
 * only when an Apply handler starts a worker thread; that worker enables remote control, writes,
 * saves and refreshes the UI through the Dispatcher. The reset, apply and profile workers each
 * have a Thread field that is null while idle, so a click while one runs starts nothing new, and
 * each worker clears its own field at its end. Macros are recorded through low-level keyboard and
 * mouse hooks into the HookHandle lists, packed into 4-byte steps in MacroData, and can be
 * imported or exported as encrypted text. The flags firstload, bFeedback and bReset stop selection
 * handlers from writing data while the code itself is setting selections.
 */
using CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using UC_Dynamic.Dynamic_CheckBox;
using UC_Dynamic.Dynamic_Control;
using UC_Dynamic.Mystic_Light;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GM51.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM51 : UserControl
    {
        #region caret 判斷區域
        /// <summary>
        /// Caret rectangle inside the text box being edited, and that box's origin relative to
        /// Canvas_PopContent. ChangeCaretPos combines the two to place Border_Caret.
        /// </summary>
        Rect Rect_Caret;
        Point Point_Caret = new Point();
        #endregion

        /// <summary>
        /// Set while Shift is held in a numeric text box. TextBox_PreviewKeyDown then rejects every
        /// key until TextBox_PreviewKeyUp clears it, so Shift+digit symbols cannot be typed.
        /// </summary>
        bool bPressShift = false;

        #region Dictionary
        /// <summary>
        /// The button radio under the pointer and its mouse-outline path. MouseEnter sets them and
        /// MouseLeave resets them to button 1. RadioButton_ButtonSetting_Checked reads them to
        /// learn which button was picked.
        /// </summary>
        private RadioButton radioButton = null;
        private System.Windows.Shapes.Path path = null;

        /// <summary>
        /// The last button radio that passed CheckButtonL, and its path. They are used to restore
        /// the highlight, or to re-check that radio when a new selection is refused.
        /// </summary>
        private RadioButton radioButton_Checked = null;
        private System.Windows.Shapes.Path path_Checked = null;

        /// <summary>
        /// Pairs each button radio with its outline path. ElementAt(i) walks the pairs in the order
        /// the constructor adds them, and position i is the button slot 0–4 (code 0xB0 + i) used
        /// across this file.
        /// </summary>
        private Dictionary<RadioButton, System.Windows.Shapes.Path> Dict_RadioToPath = new Dictionary<RadioButton, System.Windows.Shapes.Path>();
        #endregion

        /// <summary>
        /// The three profile names shown in ComboBox_Profile, one per device profile. They are
        /// saved one per line to the _Profile file.
        /// </summary>
        private List<ComboData> ListData = new List<ComboData>();
        /// <summary>
        /// The thirty macro slot names. A name's list position equals the macro code 0x00–0x1D
        /// stored in button data, so ButtonSetting_ChangeButtonString can look a name up directly
        /// by the code.
        /// </summary>
        public List<ComboData> List_MacroName = new List<ComboData>();
        /// <summary>
        /// Gate for the DPI polling in Illumination. It is cleared while a worker writes to the
        /// device and set again when that worker finishes.
        /// </summary>
        public bool ReadFeedbackData = false;
        public bool PowerSavingMode = false;
        /// <summary>
        /// Slider bounds in units of 100 DPI: 1 shows as 100 and 260 as 26000 in TextBox_DPI.
        /// Values up to 256 map straight to one byte; 257–260 use the fixed zoom codes in
        /// ModifyDpiIndex_temp.
        /// </summary>
        private int DPI_min = 1;
        private int DPI_Max = 260;
        /// <summary>
        /// Z-index of StackPanel_Rename, saved when the macro editor opens. Back, Apply and Reset
        /// put this value back when the editor closes.
        /// </summary>
        private int Zindex_temp = 0;
        /// <summary>
        /// When true, the LED sleep handlers return without showing their message.
        /// </summary>
        private bool bSelf = false;
        public Thread Thread_GM51 = null;

        /// <summary>
        /// Display item for the name combos, bound through DisplayMemberPath "Value". It raises no
        /// change notifications, so code that edits a Value sets the combo's ItemsSource to null
        /// and back to refresh the shown text.
        /// </summary>
        public class ComboData
        {
            public string Value { get; set; }
        }

        /// <summary>
        /// Builds the radio-to-path map, starts with button 1 as both the hovered and the selected
        /// button, and sets the DPI slider range. The insertion order puts button 5 before button
        /// 4, so slot 3 refers to RadioButton_ButtonSetting5 and slot 4 to
        /// RadioButton_ButtonSetting4.
        /// </summary>
        public UC_GM51()
        {
            InitializeComponent();

            #region 新增龍Button指向
            Dict_RadioToPath.Add(RadioButton_ButtonSetting1, _1);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting2, _2);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting3, _3);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting5, _5);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting4, _4);
            #endregion 

            // Button 1 starts as both hovered and selected, so the path-style code and
            // CheckButtonL have a radio to use before any pointer hover.
            radioButton = radioButton_Checked = RadioButton_ButtonSetting1;
            path = path_Checked = Dict_RadioToPath[radioButton];

            #region DPI區域設定
            Slider_DPI_All._slider.Minimum = DPI_min;
            Slider_DPI_All._slider.Maximum = DPI_Max;
            #endregion
        }

        #region 視窗載入/關閉
        /// <summary>
        /// Runs each time the panel is shown. It first stops an unload worker that is still
        /// pending, because that worker would abort the input thread and close the device opened
        /// here. It then opens the device if needed, reads profile state, loads the names from
        /// disk, binds the combos and resets the DPI temp fields to the device's current level.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (Thread_GM51_Unload != null)
            {
                Thread_GM51_Unload.Abort();
                Thread_GM51_Unload = null;
            }
            //設定UC燈光
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D51");

            //如果讀取錯誤就重新讀取 
            if (DataCenter._MainWindow.Device_Mouse_GM51.Thread_ReadInput == null)
            {
                // Init runs only when no input-reading thread exists. That is also the state
                // UsercontrolUnload and Illumination leave behind after closing or losing the
                // device.
                DataCenter._MainWindow.Device_Mouse_GM51.Init(); 
            }


            DataCenter._MainWindow.Device_Mouse_GM51.EnableRemoteControl();
            DataCenter._MainWindow.Device_Mouse_GM51.GetProfile();

            Label_Version.Text = (TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_GM51.Version;

            Illumination();
            // Creates the per-model folder under GearPath before any name file is written in it.
            DirectoryDetect();

            #region 巨集檔案
            ComboBox_MacroSwitch.ItemsSource = null;

            // Macro names load on a pool thread while profile names load here. The loop below
            // waits for all 30 names, at most about 100 ms, before binding the combo.
            Task.Run(() =>
            {
                List_MacroName.Clear();
                // The name file path is GearPath + model + "\" + model + "_Macro". It holds one
                // name per line, and 30 lines are read in slot order.
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                {
                    using (StreamReader ReadFile = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                    {
                        //用Value做name顯示在UI, 用key做index指向
                        for (int i = 1; i <= 30; i++)
                        {
                            var sVlaue = ReadFile.ReadLine();
                            // A blank line falls back to the localized macro prefix plus the
                            // 1-based slot number, e.g. a blank third line shows as prefix + 3.
                            if (sVlaue != "")
                                List_MacroName.Add(new ComboData() { Value = sVlaue });
                            else
                                List_MacroName.Add(new ComboData() { Value = (TryFindResource("T_String_Macro_") as string) + i });
                        }
                        ReadFile.Close();
                    }
                }
                else
                {
                    for (int i = 1; i <= 30; i++)
                    {
                        List_MacroName.Add(new ComboData() { Value = (TryFindResource("T_String_Macro_") as string) + i });
                    }

                }
            });
            #endregion

            #region Profile 檔案
            ComboBox_Profile.ItemsSource = null;

            ListData.Clear();
            // Same layout as the macro name file, but with three lines, one per profile.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
            {
                using (StreamReader ReadFile = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                {
                    //用Value做name顯示在UI, 用key做index指向
                    for (int i = 1; i < 4; i++)
                    {
                        var sVlaue = ReadFile.ReadLine();
                        // A blank line gets the localized profile prefix plus 1, 2 or 3.
                        if (sVlaue != "")
                            ListData.Add(new ComboData() { Value = sVlaue });
                        else
                            ListData.Add(new ComboData() { Value = (TryFindResource("T_String_Profile_") as string) + i.ToString() });

                    }
                    ReadFile.Close();
                }
            }
            else
            {
                for (int i = 1; i < 4; i++)
                {
                    ListData.Add(new ComboData() { Value = (TryFindResource("T_String_Profile_") as string) + i.ToString() });

                }
            }
            #endregion

            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.DisplayMemberPath = "Value";
            // Counts 10 ms sleeps. After ten of them the loop stops and binds whatever macro names
            // exist by then; the sleeps run on the UI thread.
            int Profile_Count = 0;
            //等待macro讀取完畢
            while (List_MacroName.Count < 30)
            {
                System.Threading.Thread.Sleep(10);
                Profile_Count++;
                if (Profile_Count >= 10)
                    break;
            }

            #region ComboBox 資料來源
            ComboBox_MacroSwitch.ItemsSource = List_MacroName;
            ComboBox_MacroSwitch.DisplayMemberPath = "Value";

            ComboBox_MacroSwitch.SelectedIndex = 0;
            // Setting the profile index raises ComboBox_Profile_SelectionChanged. That starts the
            // profile worker, which reads the profile from the device if needed and fills the
            // panel.
            ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM51.Profile;
            #endregion

            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;

            // Editing starts from the device's active DPI level. DPILevel and DPILevel_temp both
            // take DPILevel_cur, and the temp DPI arrays are assigned from the stored ones before
            // the slider is refreshed from them.
            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_cur;
            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_temp = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData;
            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Zoom_temp = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Zoom;
            UILoadDataFromProfile_DPI();
            // Opens the Buttons tab and selects button 1, with each of its option combos on the
            // first item.
            RadioButton_Buttons.IsChecked = true;

            RadioButton_ButtonSetting1.IsChecked = true;
            ComboBox_1_Multimedia.SelectedIndex = 0;
            ComboBox_1_DPIButton.SelectedIndex = 0;
            ComboBox_1_MouseButton.SelectedIndex = 0;

            // Gear mode is read on a pool thread. The Gear Mode tab reads MouseData's GearMode
            // only later, when it is opened.
            Task.Run(() => 
            {
                DataCenter._MainWindow.Device_Mouse_GM51.GetGearMode();
            });

            // Until this point firstload makes CheckButtonL return true. It also stops the
            // multimedia, DPI-button and DPI-level handlers from writing temp data while the
            // combos are being filled.
            firstload = false;
        }

        /// <summary>
        /// Worker that closes the device after the panel unloads. UserControl_Loaded aborts it if
        /// the panel is shown again first.
        /// </summary>
        public Thread Thread_GM51_Unload = null;

        /// <summary>
        /// Unload work runs on its own thread. A worker left from an earlier unload is aborted and
        /// replaced, so only the newest one runs.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Thread_GM51_Unload == null)
            {
                Thread_GM51_Unload = new Thread(UsercontrolUnload);
                Thread_GM51_Unload.Start();
            }
            else
            {
                Thread_GM51_Unload.Abort();
                Thread_GM51_Unload = null;
                Thread_GM51_Unload = new Thread(UsercontrolUnload);
                Thread_GM51_Unload.Start();
            }
        }
        /// <summary>
        /// Stops DPI polling, ends the input-reading thread, closes the device and clears the
        /// lighting sync string set on load. Leaving Thread_ReadInput null makes the next load call
        /// Init again.
        /// </summary>
        private void UsercontrolUnload()
        {
            ReadFeedbackData = false;
            if (DataCenter._MainWindow.Device_Mouse_GM51.Thread_ReadInput != null)
            {
                DataCenter._MainWindow.Device_Mouse_GM51.Thread_ReadInput.Abort();
                DataCenter._MainWindow.Device_Mouse_GM51.Thread_ReadInput = null;
            }
            DataCenter._MainWindow.Device_Mouse_GM51.CloseDevice();
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
        }
        /// <summary>
        /// Polls the DPI level the device is using now. When ReadFeedbackData is set, it reads the
        /// sensor on the UI thread; if DPILevel_cur differs from the stored level, it moves the DPI
        /// combo and slider to it and makes the stored, temp and current values agree. Afterwards
        /// it drops the input thread when the device no longer reports a connection.
        /// </summary>
        public void Illumination()
        {

            if (ReadFeedbackData)
            {
                //讀取DPI showsetting
                this.Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.GetSensor();
                    if (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_cur != DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel)
                    {
                        if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Mouse && DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Dongle && DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51)
                        {
                            return;
                        }
                        ComboBox_DPISwitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_cur;
                        // The slider value is the DPI byte plus one, the same mapping
                        // UILoadDataFromProfile_DPI uses for zoom 0. For example, a byte of 15
                        // gives 16, shown as 1600.
                        Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData[DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_cur] + 1;
                        Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
                        DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_cur;
                        DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_temp = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData;
                        DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Zoom_temp = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Zoom;

                    }
                    // This half-second pause runs inside Dispatcher.Invoke, so it holds the UI
                    // thread each time this branch runs.
                    Thread.Sleep(500);
                });
            }
            //如果沒取到值表示usb關閉 需要把這Thread關掉
            if (!DataCenter._MainWindow.Device_Mouse_GM51.IsDeviceConnect())
            {
                if (DataCenter._MainWindow.Device_Mouse_GM51.Thread_ReadInput != null)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.Thread_ReadInput.Abort();
                    DataCenter._MainWindow.Device_Mouse_GM51.Thread_ReadInput = null;
                }
            }
        }
        /// <summary>
        /// Creates the GearPath + model folder when it is missing. The name files live inside it,
        /// and the rename handlers and ResetClick call this before writing.
        /// </summary>
        private void DirectoryDetect()
        {
            if (!(Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString())))
                Directory.CreateDirectory(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString());
        }
        /// <summary>
        /// Shows the button page and its Apply button, and turns DPI polling off. The record
        /// checkbox reappears only if the macro editor is still open. The rename-macro checkbox
        /// reappears only when the action selector is on Macro (index 4).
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
        /// <summary>
        /// Shows the sensor page, hides the macro tools and turns DPI polling on. Which
        /// polling-rate items are enabled depends on the profile's gear mode. With mode value 0 all
        /// items are enabled; otherwise the 8000Hz, 4000Hz and 2000Hz items are disabled and
        /// greyed, in line with ApplyGearMode, which moves such rates to index 3 for every other
        /// mode.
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

            if (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].GearMode == 0) //如果是模式4
            {
                foreach(ComboBoxItem item in ComboBox_PollingRateSwitch.Items)
                {
                    item.IsEnabled = true;
                    item.Foreground = (SolidColorBrush)TryFindResource("Gaming_Cb_forground_default");
                }
            }
            else
            {
                foreach (ComboBoxItem item in ComboBox_PollingRateSwitch.Items)
                {
                    if (item.Content.ToString() == "8000Hz")
                    {
                        item.IsEnabled = false;
                        item.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#66131313");
                    }
                    else if (item.Content.ToString() == "4000Hz")
                    {
                        item.IsEnabled = false;
                        item.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#66131313");
                    }
                    else if (item.Content.ToString() == "2000Hz")
                    {
                        item.IsEnabled = false;
                        item.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#66131313");
                    }
                    else
                    {
                        item.IsEnabled = true;
                        item.Foreground = (SolidColorBrush)TryFindResource("Gaming_Cb_forground_default");
                    }
                }
            }
        }
        /// <summary>
        /// Opens the gear-mode page with the stored mode shown. Mode values map to the buttons in
        /// reverse order: 3 → Mode1, 2 → Mode2, 1 → Mode3, 0 → Mode4. If the matching button is
        /// already checked, its Checked handler will not fire again, so the highlight is painted
        /// here directly. Mode value 3 also disables angle snapping.
        /// </summary>
        private void RadioButton_GearMode_Checked(object sender, RoutedEventArgs e)
        {
            switch (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].GearMode)
            {
                case 3:
                    this.Dispatcher.Invoke(() =>
                    {
                        if (UI_GearMode_Mode1_Button.IsChecked != true)
                            UI_GearMode_Mode1_Button.IsChecked = true;
                        else
                        {
                            UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                            UI_GearMode_Mode1_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                        }
                        Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor_Disable");
                        CheckBox_AngleSnap.IsEnabled = false;
                    });
                    break;
                case 2:
                    this.Dispatcher.Invoke(() =>
                    {
                        if (UI_GearMode_Mode2_Button.IsChecked != true)
                            UI_GearMode_Mode2_Button.IsChecked = true;
                        else
                        {
                            UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                            UI_GearMode_Mode2_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                        }
                        Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor");
                        CheckBox_AngleSnap.IsEnabled = true;
                    });
                    break;
                case 1:
                    this.Dispatcher.Invoke(() =>
                    {
                        if (UI_GearMode_Mode3_Button.IsChecked != true)
                            UI_GearMode_Mode3_Button.IsChecked = true;
                        else
                        {
                            UI_GearMode_Mode3_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                            UI_GearMode_Mode3_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                        }
                        Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor");
                        CheckBox_AngleSnap.IsEnabled = true;
                    });
                    break;
                case 0:
                    this.Dispatcher.Invoke(() =>
                    {
                        if (UI_GearMode_Mode4_Button.IsChecked != true)
                            UI_GearMode_Mode4_Button.IsChecked = true;
                        else
                        {
                            UI_GearMode_Mode4_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                            UI_GearMode_Mode4_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                        }
                        Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor");
                        CheckBox_AngleSnap.IsEnabled = true;
                    });
                    break;
            }

            // The page switch happens after the mode button is set. ReadFeedbackData then turns
            // DPI polling back on for this page.
            Canvas_Button.Visibility = Visibility.Collapsed;
            Canvas_Sensor.Visibility = Visibility.Collapsed;
            Canvas_GearMode.Visibility = Visibility.Visible;

            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Collapsed;
            GearMode_Apply.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Collapsed;

            CheckBox_RenameMacro.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            ReadFeedbackData = true;

        }
        /// <summary>
        /// Closes the device panel. The description grid is shown again only when its Tag is "1".
        /// DeviceType Error and a null Thread_Mouse mark that no device page is open.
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
            if (DataCenter._MainWindow.Thread_Mouse != null)
            {
                DataCenter._MainWindow.Thread_Mouse = null;
            }
        }
        #endregion

        #region Reset
        /// <summary>
        /// Reset worker. It is non-null while a reset runs, which also tells the profile worker to
        /// leave the loading image up.
        /// </summary>
        Thread Thread_Reset = null;

        /// <summary>
        /// Shows the loading image, closes an open macro editor through Button_Back_Click, disables
        /// the panel and starts ResetClick at above-normal priority. A click while a reset is
        /// already running only repeats these visual steps.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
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
        /// Resets the device, then puts every local copy back to defaults. It deletes the model
        /// folder with its name files, rebuilds three default profile names and 30 default macro
        /// names, and reselects profile 0. It waits for the profile worker started by that
        /// reselection, then returns to the Buttons tab with Mode4 checked and re-enables the
        /// panel.
        /// </summary>
        private void ResetClick()
        {

            byte ProfileTemp = DataCenter._MainWindow.Device_Mouse_GM51.Profile;
            DataCenter._MainWindow.Device_Mouse_GM51.Reset();
            this.Dispatcher.Invoke(() =>
            {
                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {
                    MacroSettingBorder.Visibility = Visibility.Collapsed;
                    Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                }
            });
            this.Dispatcher.Invoke(() =>
            {
                radioButton_Checked.IsChecked = false;
            });


            this.Dispatcher.Invoke(() =>
            {
                ComboBox_Profile.ItemsSource = null;
            });
            ListData.Clear();

            // The recursive delete removes both the _Profile and _Macro name files, so later loads
            // fall back to the default names.
            if (Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString()))
                Directory.Delete(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString(), true);
            for (int i = 1; i < 4; i++)
            {
                ListData.Add(new ComboData() { Value = (TryFindResource("T_String_Profile_") as string) + i.ToString() });
            }

            this.Dispatcher.Invoke(() =>
            {

                ComboBox_Profile.ItemsSource = ListData;
                // Going through -1 forces a SelectionChanged even when profile 0 was already
                // selected. That starts the profile worker, which reloads the panel for profile 0.
                ComboBox_Profile.SelectedIndex = -1;
                ComboBox_Profile.SelectedIndex = 0;
                // bReset keeps ComboBox_MacroSwitch_SelectionChanged from writing a macro code
                // into button data while the macro combo is rebuilt.
                bReset = true;

                ComboBox_MacroSwitch.ItemsSource = null;
                List_MacroName.Clear();
                for (int i = 1; i < 31; i++)
                {
                    List_MacroName.Add(new ComboData() { Value = (TryFindResource("T_String_Macro_") as string) + i });

                }
                ComboBox_MacroSwitch.ItemsSource = List_MacroName;
                ComboBox_MacroSwitch.DisplayMemberPath = "Value";

                ComboBox_MacroSwitch.SelectedIndex = 0;
                bReset = false;
            });
            DirectoryDetect();

            // Polls every 200 ms until the profile worker clears Thread_Profile, so that worker
            // cannot overwrite the tab and gear-mode settings made below.
            while (Thread_Profile != null)
                Thread.Sleep(200);

            this.Dispatcher.Invoke(() =>
            {
                RadioButton_Buttons.IsChecked = true;
            });
            this.Dispatcher.Invoke(() =>
            {
                // Checking Mode4 sets GearMode_Temp to 0 through its Checked handler.
                UI_GearMode_Mode4_Button.IsChecked = true;
            });
            this.Dispatcher.Invoke(() =>
            {
                Canvas_PopContent.IsEnabled = true;
            });
            this.Dispatcher.Invoke(() =>
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                ReadFeedbackData = true;
                // The worker clears its own field from the UI thread at the end, so the next Reset
                // click can start a new one.
                Thread_Reset.Abort();
                Thread_Reset = null;
            });
        }
        #endregion

        #region ModifyDataCenter
        //設定按鍵指令
        private void ButtonFunction_Buttons()
        {
            // Turns the mouse-button combo index into a button code. Indexes 0–4 give 0xB0–0xB4;
            // index 5 and up give 0xE8 onward, so index 6 gives 0xE9. UILoadDataFromProfile_Button
            // reverses this mapping.
            byte Data = 0;
            if (ComboBox_1_MouseButton.SelectedIndex < 5)
                Data = (byte)(0xB0 + ComboBox_1_MouseButton.SelectedIndex);
            else if (ComboBox_1_MouseButton.SelectedIndex >= 5)
                Data = (byte)(0xE8 + (ComboBox_1_MouseButton.SelectedIndex - 5));
            ModifyButtonData_New(Data);
        }
        //修改按鍵資料
        private void ModifyButtonData_New(byte Data)
        {
            // Writes the code into the temp slot of the selected button. ButtonNumber is
            // 0xB0–0xB4, and % 0xB0 turns it into slot 0–4 (0xB3 → 3). ButtonData_Temp reaches the
            // device only through ApplyButton or ApplyMacro.
            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_Temp[DataCenter._MainWindow.Device_Mouse_GM51.ButtonNumber % 0xB0] = Data;
        }

        /// <summary>
        /// Takes the DPI typed in TextBox_DPI, which must hold an integer, clamps it to 100–26000,
        /// writes the clamped value back, and stores it as a DPI byte plus a zoom code for the
        /// level being edited. Integer division drops the last two digits: "1650" becomes slider
        /// 16, text "1600", byte 15 with zoom 0. Values 257–260 have fixed byte and zoom pairs that
        /// UILoadDataFromProfile_DPI turns back into the same slider value.
        /// </summary>
        private void ModifyDpiIndex_temp()
        {
            if( Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 > DPI_Max)
            {
                Slider_DPI_All._slider.Value = DPI_Max;
            }
            else if( Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 < DPI_min)
            {
                Slider_DPI_All._slider.Value = DPI_min;
            }
            else
            {
                Slider_DPI_All._slider.Value = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100;
            }
            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
            if ( Slider_DPI_All._slider.Value <= 256)
            {
                // Up to 256 the byte is the slider value minus one, so slider values 1–256 fit
                // into bytes 0–255.
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Zoom_temp[DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp] = 0;
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp] = (byte)(Slider_DPI_All._slider.Value-1);
            }
            else if( Slider_DPI_All._slider.Value == 257 )
            {
                // 257 is stored with zoom 0xFF, which UILoadDataFromProfile_DPI maps straight back
                // to 257.
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Zoom_temp[DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp] = 0xFF;
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp] = 0x0F;
            }
            else if (Slider_DPI_All._slider.Value == 258)
            {
                // Zoom 0x11 doubles on read-back: (0x80 + 1) × 2 = 129 × 2 = 258.
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Zoom_temp[DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp] = 0x11;
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp] = 0x80;
            }
            else if (Slider_DPI_All._slider.Value == 259)
            {
                // Zoom 0x66 multiplies by seven on read-back: (0x24 + 1) × 7 = 37 × 7 = 259.
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Zoom_temp[DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp] = 0x66;
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp] = 0x24;
            }
            else if (Slider_DPI_All._slider.Value == 260)
            {
                // Same zoom as 258, one byte higher: (0x81 + 1) × 2 = 130 × 2 = 260.
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Zoom_temp[DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp] = 0x11;
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp] = 0x81;
            }
        }
        #endregion

        #region 滑鼠滾輪事件
        /// <summary>
        /// Wheel handler for the option combos. Wheel up (positive Delta) selects the previous item
        /// and wheel down the next, stopping at both ends; marking the event handled keeps the
        /// combo's own wheel behaviour from also running. For the DPI-level combo, the typed DPI is
        /// stored first, so it lands in the level being left.
        /// </summary>
        private void ComboBox_ActionsSelector_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox test = sender as ComboBox;
            if (test == ComboBox_DPISwitch)
                ModifyDpiIndex_temp();
            int index = test.SelectedIndex;
            int maxindex = test.Items.Count - 1;
            if (e.Delta > 0)
            {
                if (index > 0)
                    test.SelectedIndex--;

            }
            else if (e.Delta < 0)
            {
                if (index < maxindex)
                    test.SelectedIndex++;
            }
            e.Handled = true;
        }
        #endregion 

        #region 各項功能combox改變事件
        /// <summary>
        /// Applies the chosen action kind to the selected button. Index 0 writes the button's own
        /// code; 1–3 show a sub-combo and write the code of its current item; 4 writes the chosen
        /// macro slot; 5 writes 0xFF. Every selection change therefore updates ButtonData_Temp at
        /// once.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Default means the button keeps its own code, e.g. 0xB2 for slot 2.
            if (ComboBox_1_ActionsSelector.SelectedIndex == 0)
                ButtonFunction_DefaultTemp();

            //隱藏所有功能
            Canvas_1_MouseButtons.Visibility = Visibility.Collapsed;
            Canvas_1_Multimedia.Visibility = Visibility.Collapsed;
            Canvas_1_DPIButton.Visibility = Visibility.Collapsed;
            Canvas_Macro.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.Visibility = Visibility.Collapsed;



            switch (ComboBox_1_ActionsSelector.SelectedIndex)
            {
                case 1:
                    Canvas_1_MouseButtons.Visibility = Visibility.Visible; ButtonFunction_Buttons();
                    break;
                case 2:
                    Canvas_1_Multimedia.Visibility = Visibility.Visible; ButtonFunction_Multimedia();
                    break;
                case 3:
                    Canvas_1_DPIButton.Visibility = Visibility.Visible; ButtonFunction_DPIButton();
                    break;
                case 4:
                    Canvas_Macro.Visibility = Visibility.Visible;
                    CheckBox_RenameMacro.Visibility = Visibility.Visible; ButtonFunction_Macro();
                    break;
                case 5:
                    // 0xFF is the disabled code, which ButtonSetting_ChangeButtonString labels
                    // with T_String_Disable.
                    ModifyButtonData_New(0xff);
                    break;
            }
        }
        /// <summary>
        /// Writes the selected macro slot (0–29) as the button's code, unless any of the five temp
        /// slots already holds that number. A slot already bound to any button, this one included,
        /// is therefore not written again.
        /// </summary>
        private void ButtonFunction_Macro()
        {
            bool settedRedundant = false;
            byte Data = (byte)ComboBox_MacroSwitch.SelectedIndex;

            for (int i = 0; i < 5; i++)
            {
                if (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_Temp[i] == Data)
                    settedRedundant = true;
            }
            if (!settedRedundant)
                ModifyButtonData_New(Data);
        }
        private void ButtonFunction_DPIButton()
        {
            // DPI-button combo index 0 gives 0xEA and index 1 gives 0xEB.
            byte Data = (byte)(0xEA + ComboBox_1_DPIButton.SelectedIndex);
            ModifyButtonData_New(Data);
        }
        /// <summary>
        /// Restores the selected button to its own code, ButtonNumber 0xB0–0xB4, as its Default
        /// action.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            byte ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM51.ButtonNumber;
            ModifyButtonData_New(ButtonNumber);
        }
        private void ComboBox_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Buttons();
        }
        private void ButtonFunction_Multimedia()
        {
            // Multimedia index 0–6 maps to 0xF0–0xF6, the range ApplyButton treats as multimedia.
            byte Data = (byte)(0xf0 + ComboBox_1_Multimedia.SelectedIndex);
            ModifyButtonData_New(Data);
        }

        private void ComboBox_1_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Buttons();
        }
        /// <summary>
        /// Same stepping as ComboBox_ActionsSelector_PreviewMouseWheel; only the DPI-level combo
        /// stores the typed DPI first.
        /// </summary>
        private void ComboBox_1_MouseButton_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox test = sender as ComboBox;
            if (test == ComboBox_DPISwitch)
                ModifyDpiIndex_temp();
            int index = test.SelectedIndex;
            int maxindex = test.Items.Count - 1;
            if (e.Delta > 0)
            {
                if (index > 0)
                    test.SelectedIndex--;

            }
            else if (e.Delta < 0)
            {
                if (index < maxindex)
                    test.SelectedIndex++;
            }
            e.Handled = true;
        }
        private void ComboBox_1_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skipped during load, so the defaults set in UserControl_Loaded do not overwrite the
            // selected button's temp data.
            if (!firstload)
                ButtonFunction_Multimedia();
        }
        private void ComboBox_1_Multimedia_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox test = sender as ComboBox;
            if (test == ComboBox_DPISwitch)
                ModifyDpiIndex_temp();
            int index = test.SelectedIndex;
            int maxindex = test.Items.Count - 1;
            if (e.Delta > 0)
            {
                if (index > 0)
                    test.SelectedIndex--;

            }
            else if (e.Delta < 0)
            {
                if (index < maxindex)
                    test.SelectedIndex++;
            }
            e.Handled = true;
        }
        private void ComboBox_1_DPIButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same firstload guard as the multimedia combo.
            if (!firstload)
                ButtonFunction_DPIButton();
        }
        private void ComboBox_1_DPIButton_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox test = sender as ComboBox;
            if (test == ComboBox_DPISwitch)
                ModifyDpiIndex_temp();
            int index = test.SelectedIndex;
            int maxindex = test.Items.Count - 1;
            if (e.Delta > 0)
            {
                if (index > 0)
                    test.SelectedIndex--;

            }
            else if (e.Delta < 0)
            {
                if (index < maxindex)
                    test.SelectedIndex++;
            }
            e.Handled = true;
        }
        private void ComboBox_MacroSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // bReset is set while ResetClick rebuilds the macro list; no button code should be
            // written then.
            if (!bReset)
                ButtonFunction_Macro();
        }
        #endregion

        #region Macro Setting
        /// <summary>
        /// Opens the macro editor for the slot chosen in ComboBox_MacroSwitch. It empties the step
        /// lists and swaps the Apply buttons. It saves StackPanel_Rename's Z-index and sends the
        /// panel to -1. It then reads the slot's steps from the device into MacroData and lists
        /// them through ShowMacro.
        /// </summary>
        private void GM51_Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            //更新視覺
            if (DataCenter.PlatformInfo.UI_Platform == 2)
            {
                Canvas_MacroSetting.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            }

            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();
            Macro_Apply.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Visible;

            MacroSettingBorder.Visibility = Visibility.Collapsed;
            Zindex_temp = Panel.GetZIndex(StackPanel_Rename);
            Panel.SetZIndex(StackPanel_Rename, -1);

            CheckBox_MacroRecord.Visibility = Visibility.Visible;

            RadioButton_RecordDelayTime.IsChecked = true;

            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;

            // GetMacro is wrapped in remote-control enable and disable, like the other device
            // calls in this file.
            DataCenter._MainWindow.Device_Mouse_GM51.EnableRemoteControl();
            DataCenter._MainWindow.Device_Mouse_GM51.GetMacro((byte)ComboBox_MacroSwitch.SelectedIndex);
            DataCenter._MainWindow.Device_Mouse_GM51.DisableRemoteControl();
            ShowMacro();
        }
        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }
        /// <summary>
        /// The wheel handler is added with handledEventsToo set to true. It therefore still runs
        /// when a child inside the list has already handled the wheel event.
        /// </summary>
        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            sss.AddHandler(ScrollViewer.MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }
        #region ScrollViewer 垂直滾動
        /// <summary>
        /// Subtracts the raw wheel delta from the current offset: a +120 notch at offset 300
        /// scrolls to 180.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            //set mouse event
            MouseWheelEventArgs eargs = (MouseWheelEventArgs)e;
            //set the value of the wheel delta
            double ieDelta = eargs.Delta;
            //get the value of the VerticalOffset
            double dbVertical = sss.VerticalOffset;
            //scroll to set value to make the display effect
            sss.ScrollToVerticalOffset(dbVertical - ieDelta);
        }
        #endregion
        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
        }
        private void RadioButton_AssignDelayTime_Unchecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
        }
        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Thread.Sleep(200);
        }
        /// <summary>
        /// Moves the selected step up one row. HookHandle.Mouse_myStringLists keeps four strings
        /// per step (index, instruction, delay, HID code), so row r starts at r × 4. Only the last
        /// three fields are swapped; the index strings stay where they are, keeping the numbering
        /// 1, 2, 3 in order. The visible list is then rebuilt from the strings.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {

            int Row = ListView_MacroSetting.SelectedIndex;

            if (Row >= 1)
            {
                HookHandle.MacroOneStep myStep = new HookHandle.MacroOneStep(0);
                myStep._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[(Row - 1) * 4 + 2]);
                myStep.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[(Row - 1) * 4 + 3]);
                // With Row 2, strings 5–7 and 9–11 are exchanged, while strings 4 and 8 keep their
                // indexes.
                myStep.instruction = HookHandle.Mouse_myStringLists[(Row - 1) * 4 + 1];

                HookHandle.Mouse_myStringLists[(Row - 1) * 4 + 2] = HookHandle.Mouse_myStringLists[Row * 4 + 2];//int
                HookHandle.Mouse_myStringLists[(Row - 1) * 4 + 3] = HookHandle.Mouse_myStringLists[Row * 4 + 3];           //byte
                HookHandle.Mouse_myStringLists[(Row - 1) * 4 + 1] = HookHandle.Mouse_myStringLists[Row * 4 + 1];

                HookHandle.Mouse_myStringLists[Row * 4 + 2] = myStep._delaytime.ToString();
                HookHandle.Mouse_myStringLists[Row * 4 + 3] = myStep.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[Row * 4 + 1] = myStep.instruction;

                // Rebuilding replaces every MacroOneStep object, so the list view shows fresh
                // items that match the strings.
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep myOneStep = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(myOneStep);
                    myOneStep._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    myOneStep.index = Int32.Parse(HookHandle.Mouse_myStringLists[i]);
                    myOneStep.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    myOneStep.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(myOneStep);

                }
                // The moved step stays selected and gets focus. UpdateLayout creates its container
                // before ContainerFromIndex asks for it.
                ListView_MacroSetting.SelectedIndex = Row - 1;
                ListView_MacroSetting.UpdateLayout();
                var listViewItemPrev = (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem);
                if (listViewItemPrev != null)
                    listViewItemPrev.Focus();

            }
            else
            {
                // On the first row there is nothing to swap; focus is only returned to it.
                if (ListView_MacroSetting.SelectedIndex == 0)
                {
                    var listViewItemPrev = (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem);
                    listViewItemPrev.Focus();
                }
            }
        }
        /// <summary>
        /// Mirror of Button_UpLine_Click: swaps the selected step's fields with those of the next
        /// row. The range check leaves out the last row; for example, with 12 strings (3 steps),
        /// only rows 0 and 1 can move down.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {

            int Row = ListView_MacroSetting.SelectedIndex;

            if (Row >= 0 && Row < HookHandle.Mouse_myStringLists.Count / 4 - 1)
            {
                HookHandle.MacroOneStep myStep = new HookHandle.MacroOneStep(0);
                myStep._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[(Row + 1) * 4 + 2]);
                myStep.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[(Row + 1) * 4 + 3]);
                myStep.instruction = HookHandle.Mouse_myStringLists[(Row + 1) * 4 + 1];

                HookHandle.Mouse_myStringLists[(Row + 1) * 4 + 2] = HookHandle.Mouse_myStringLists[Row * 4 + 2];//int
                HookHandle.Mouse_myStringLists[(Row + 1) * 4 + 3] = HookHandle.Mouse_myStringLists[Row * 4 + 3];           //byte
                HookHandle.Mouse_myStringLists[(Row + 1) * 4 + 1] = HookHandle.Mouse_myStringLists[Row * 4 + 1];

                HookHandle.Mouse_myStringLists[Row * 4 + 2] = myStep._delaytime.ToString();
                HookHandle.Mouse_myStringLists[Row * 4 + 3] = myStep.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[Row * 4 + 1] = myStep.instruction;

                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep myOneStep = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(myOneStep);
                    myOneStep._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    myOneStep.index = Int32.Parse(HookHandle.Mouse_myStringLists[i]);
                    myOneStep.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    myOneStep.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(myOneStep);

                }
                ListView_MacroSetting.SelectedIndex = Row + 1;
                ListView_MacroSetting.UpdateLayout();
                var listViewItemPrev = (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem);
                if (listViewItemPrev != null)
                    listViewItemPrev.Focus();

            }
            else if (ListView_MacroSetting.SelectedIndex >= 0 && ListView_MacroSetting.SelectedIndex == HookHandle.Mouse_MacroAllStepList.Count - 1)
            {
                // On the last row nothing moves; focus is only set on it.
                var listViewItemPrev = (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem);
                listViewItemPrev.Focus();

            }
        }
        /// <summary>
        /// Deletes the selected step. It copies each later step's instruction, delay and HID code
        /// one row up, then drops the last four strings; the index strings stay, so numbering stays
        /// continuous. With 3 steps and Row 1, step 3's fields move into row 1 and the last row is
        /// removed, leaving steps numbered 1 and 2.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {

            int Row = ListView_MacroSetting.SelectedIndex;
            if (Row >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                int Mouse_myStringListsCount = HookHandle.Mouse_myStringLists.Count;
                int AreaDiff = 0;
                int Areacount = 0;
                // i is the write position and AreaDiff the read position. Passing the deleted row
                // makes AreaDiff jump one row ahead of i.
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count - 4; i += 4)
                {
                    if (i == Row * 4)
                    {
                        AreaDiff += 4;
                    }

                    HookHandle.Mouse_myStringLists[i + 1] = HookHandle.Mouse_myStringLists[AreaDiff + 1];
                    HookHandle.Mouse_myStringLists[i + 2] = HookHandle.Mouse_myStringLists[AreaDiff + 2];
                    HookHandle.Mouse_myStringLists[i + 3] = HookHandle.Mouse_myStringLists[AreaDiff + 3];
                    AreaDiff += 4;
                    Areacount += 1;
                }
                // Removing from the end keeps the earlier positions valid. The count was saved
                // before the first removal, so the four indexes stay fixed.
                HookHandle.Mouse_myStringLists.RemoveAt(Mouse_myStringListsCount - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(Mouse_myStringListsCount - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(Mouse_myStringListsCount - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(Mouse_myStringListsCount - 4);

                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep myOneStep = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(myOneStep);
                    myOneStep._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    myOneStep.index = Int32.Parse(HookHandle.Mouse_myStringLists[i]);
                    myOneStep.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    myOneStep.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(myOneStep);
                }
                // When this leaves no selection (-1), the new last row is selected instead, if any
                // rows remain.
                ListView_MacroSetting.SelectedIndex = Row;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListView_MacroSetting.UpdateLayout();
                    var listViewItemPrev = (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem);
                    if (listViewItemPrev != null)
                        listViewItemPrev.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    ListView_MacroSetting.SelectedIndex = HookHandle.Mouse_MacroAllStepList.Count - 1;
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        ListView_MacroSetting.UpdateLayout();
                        var listViewItemPrev = (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem);
                        if (listViewItemPrev != null)
                            listViewItemPrev.Focus();
                    }
                }

            }
        }
        #endregion

        #region ApplyButton
        /// <summary>
        /// True until UserControl_Loaded finishes. CheckButtonL and several selection handlers
        /// check it.
        /// </summary>
        bool firstload = true;
        Thread Thread_Button = null;
        /// <summary>
        /// Closes the editor through Button_Back_Click, which packs the listed steps into
        /// MacroData. It then sends them with ApplyMacro on a worker, unless one is still running.
        /// </summary>
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            Button_Back_Click(null, null);
            if (Thread_Macro == null)
            {
                Thread_Macro = new Thread(ApplyMacro);
                Thread_Macro.Start();
            }
        }
        /// <summary>
        /// Sends the five buttons' temp codes to the device on a worker. The panel stays disabled
        /// until the worker's final dispatcher call.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            Canvas_PopContent.IsEnabled = false;
            if (Thread_Button == null)
            {
                Thread_Button = new Thread(ApplyButton);
                Thread_Button.Start();
            }

        }
        /// <summary>
        /// Checks on the UI thread that some button keeps left click; if none does, nothing is
        /// sent. Otherwise it commits each temp code, first turns off any macro bound to that
        /// button, then writes plain codes through SetButton and macro slots through SetMacroIndex,
        /// and saves.
        /// </summary>
        private void ApplyButton()
        {
            bool checkL = false;
            this.Dispatcher.Invoke(() => { checkL = CheckButtonL(); });

            if (checkL)
            {
                DataCenter._MainWindow.Device_Mouse_GM51.EnableRemoteControl();
                for (int i = 0; i < 5; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_Temp[i];
                    // Code ranges: 0xB0–0xB5 buttons, 0xF0–0xF6 multimedia, 0xE8–0xE9 scroll,
                    // 0xEA–0xEB DPI cycle, 0x00–0x1D macro slots 1–30, 0xFF disabled.
                    bool isDefaultData = (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] >= 0xB0) && (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] <= 0xB5);
                    bool isMultimediaData = (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] >= 0xf0) && (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] <= 0xf6);
                    bool isScrollData = (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] >= 0xE8) && (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] <= 0xe9);
                    bool isDPIData = (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] >= 0xEA) && (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] <= 0xeb);
                    bool isMacroData = (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] >= 0x00) && (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] <= 0x1D);
                    bool isDisableData = (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] == 0xFF);
                    // ButtonData_CurrentMacro holds the slot bound on the device, or 0xFF. A bound
                    // macro is turned off through the button's real code before the new assignment
                    // is written.
                    if (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_CurrentMacro[i] != 0xff)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51.DisableMacro(DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonRealCode[i]);
                        DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_CurrentMacro[i] = 0xff;
                    }

                    if (isDefaultData || isMultimediaData || isScrollData || isDisableData || isDPIData)
                        DataCenter._MainWindow.Device_Mouse_GM51.SetButton(DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonRealCode[i], DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i]);
                    else if (isMacroData)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonRealCode[i]);
                        // The slot number is remembered, so the next apply knows which button has
                        // a macro to turn off.
                        DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_CurrentMacro[i] = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i];

                    }
                }

                DataCenter._MainWindow.Device_Mouse_GM51.Save();
                int cnt = 0;
                // Waits at most 20 × 10 ms after Save. The loop ends early once GetFeatureData
                // byte 0 is 0x50 or byte 1 is 0x55.
                while (DataCenter._MainWindow.Device_Mouse_GM51.GetFeatureData[0] != 0x50 && DataCenter._MainWindow.Device_Mouse_GM51.GetFeatureData[1] != 0x55)
                {
                    Thread.Sleep(10);
                    cnt++;
                    if (cnt >= 20)
                        break;
                }
                // Reads the button data back from the device after saving.
                DataCenter._MainWindow.Device_Mouse_GM51.GetButtonData();

                Thread.Sleep(10);
                DataCenter._MainWindow.Device_Mouse_GM51.DisableRemoteControl();

            }

            Thread.Sleep(100);
            this.Dispatcher.InvokeAsync(() =>
            {
                //等滑鼠設定寫入flash完成才能把畫面dialog關掉
                UIButtonStringChange();
                Canvas_PopContent.IsEnabled = true;
                Thread_Button.Abort();
                Thread_Button = null;
                // Refreshes the action combos for the selected button from the committed data.
                UILoadDataFromProfile_Button(DataCenter._MainWindow.Device_Mouse_GM51.ButtonNumber);
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            });


        }
        #endregion

        #region 滑鼠側鍵設定事件
        /// <summary>
        /// Low-level mouse hook callback used while recording. Left, right and middle presses and
        /// releases set the step text and codes 176, 177 and 178 (0xB0–0xB2, the codes ShowMacro
        /// labels as L, R and M). Left-button events are ignored while the pointer is over the
        /// record checkbox, so clicking that checkbox is not recorded. The method returns 0 in
        /// every case.
        /// </summary>
        private int MouseHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            switch (wParam)
            {
                case 513: //WM_LBUTTONDOWN
                    if (!CheckBox_MacroRecord.IsMouseOver)
                    {
                        HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                        HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonL") as string);
                        HookHandle.Mouse_isdown = true;
                        HookHandle.Mouse_showString = true;
                        HookHandle.GM51WHIDCode = 176;
                    }
                    break;

                case 516: //WM_RBUTTONDOWN
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonR") as string);
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM51WHIDCode = 177;
                    break;


                case 519: //WM_MBUTTONDOWN
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonM") as string);
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM51WHIDCode = 178;
                    break;
                case 514: //WM_LBUTTONUP
                    if (!CheckBox_MacroRecord.IsMouseOver)
                    {
                        HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                        HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonL") as string);
                        HookHandle.Mouse_isdown = false;
                        HookHandle.Mouse_showString = true;
                        HookHandle.GM51WHIDCode = 176;
                    }
                    break;

                case 517: //WM_RBUTTONUP
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonR") as string);
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM51WHIDCode = 177;
                    break;
                case 520: //WM_MBUTTONUP
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonM") as string);
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM51WHIDCode = 178;
                    break;
                // Side buttons are decoded from the hook data, so they are recorded wherever the
                // pointer is.
                case 523: //WM_XBUTTONDOWN, XBUTTON1=0x0001,XBUTTON2=0x0002;
                    SetXButtonStep(lParam, true);
                    break;
                case 524: //WM_XBUTTONUP
                    SetXButtonStep(lParam, false);
                    break;

            }

            // After a recognised event, the last press or release is remembered. When no keyboard
            // key is held (PressCount 0), all key trackers are cleared.
            if (HookHandle.Mouse_showString)
            {
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM51.MaxMacroNumber;

                if (HookHandle.Mouse_isdown)
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                else
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0x00;
                    HookHandle.Mouse_tempKeyRelease = 0x00;
                    HookHandle.Mouse_KeyPress = 0x00;
                    HookHandle.Mouse_KeyRelease = 0x00;
                }
            }
            // ShowMacroList adds a step only when Mouse_showString was set, so moves and other
            // mouse messages add nothing.
            ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }
        /// <summary>
        /// Passes side-button handling to HookHandle.RecordXButtonStep, with 179 and 180 as the two
        /// codes and GM51WHIDCode passed by reference.
        /// </summary>
        private void SetXButtonStep(IntPtr lParam, bool isDown)
        {
            HookHandle.RecordXButtonStep(this, lParam, isDown, ref HookHandle.GM51WHIDCode, 179, 180);
        }
        /// <summary>
        /// Low-level keyboard hook callback used while recording. A key-down is recorded only when
        /// its virtual key differs from the last recorded press, so holding a key with auto-repeat
        /// adds one step; a key-up is recorded only when it differs from the last recorded release.
        /// PressCount counts held keys, and when it returns to 0 the trackers reset so the same key
        /// can be recorded again.
        /// </summary>
        private int KeyboardHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            HookHandle.KeyboardHookStruct myKeyboardHookStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                HookHandle.Mouse_KeyPress = myKeyboardHookStruct.vkCode;

                // These virtual-key values are never recorded as presses.
                if (HookHandle.Mouse_KeyPress != 93 && HookHandle.Mouse_KeyPress != 193 && HookHandle.Mouse_KeyPress != 235 && HookHandle.Mouse_KeyPress != 236 && HookHandle.Mouse_KeyPress != 237 && HookHandle.Mouse_KeyPress != 238 && HookHandle.Mouse_KeyPress != 255)
                {
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_isdown = true;
                    if (HookHandle.Mouse_tempKeyPress != HookHandle.Mouse_KeyPress)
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
                HookHandle.Mouse_KeyRelease = myKeyboardHookStruct.vkCode;
                if (HookHandle.Mouse_KeyPress != 93 && HookHandle.Mouse_KeyPress != 193 && HookHandle.Mouse_KeyPress != 235 && HookHandle.Mouse_KeyPress != 236 && HookHandle.Mouse_KeyPress != 237 && HookHandle.Mouse_KeyPress != 238 && HookHandle.Mouse_KeyPress != 255)
                {
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_isdown = false;
                    if (HookHandle.Mouse_tempKeyRelease != HookHandle.Mouse_KeyRelease)
                        HookHandle.Mouse_showString = true;
                    else
                        HookHandle.Mouse_showString = false;
                    HookHandle.Mouse_Buttondown = false;
                    HookHandle.Mouse_PressCount--;
                }
            }

            if (HookHandle.Mouse_showString)
            {

                // The step text is the press or release word plus the key name. The HID code comes
                // from the Scan2Hid table for the same virtual key.
                HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string(myKeyboardHookStruct.vkCode);
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM51.MaxMacroNumber;
                HookHandle.GM51WHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(myKeyboardHookStruct.vkCode);
                if (HookHandle.Mouse_isdown)
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                else
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0x00;
                    HookHandle.Mouse_tempKeyRelease = 0x00;
                    HookHandle.Mouse_KeyPress = 0x00;
                    HookHandle.Mouse_KeyRelease = 0x00;
                }
            }
            ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }
        /// <summary>
        /// Turns the pending hook event into one macro step. It works out the delay, appends a
        /// MacroOneStep to the list view and the same four strings to Mouse_myStringLists, and
        /// stops recording once MaxMacroCount steps exist. It does nothing unless Mouse_showString
        /// is set, and it clears that flag first.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_showString = false;
                double dtime = 0;
                DataCenter._MainWindow.endTime = System.DateTime.Now;
                // Record mode uses the real time since the previous step; the first step gets 0.
                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    if (HookHandle.Mouse_bFirstKeyRecord)
                    {
                        dtime = 0;
                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else
                        dtime = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);

                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {

                    // Assign mode: an empty box is set to "0" and this step keeps delay 0.
                    // Otherwise presses get the typed delay and releases get 0.
                    if (TextBox_AssignDelayTime.Text == "")
                        TextBox_AssignDelayTime.Text = "0";
                    else
                    {
                        if (HookHandle.Mouse_bFirstKeyRecord)
                        {
                            dtime = 0;
                            HookHandle.Mouse_bFirstKeyRecord = false;
                        }
                        else
                        {
                            if (HookHandle.Mouse_isdown)
                                dtime = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                            else
                                dtime = 0;
                        }
                    }
                }
                // beginTime is reset for every step, so the next recorded delay is measured from
                // this one.
                DataCenter._MainWindow.beginTime = System.DateTime.Now;

                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);

                // The index is the 1-based list position after adding, e.g. 5 for the fifth step.
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;

                // Delays are cut down to 10 ms steps and capped at 16000: 1237 becomes 1230, and
                // 20000 becomes 16000.
                HookHandle.MacroOneStep_Mouse._delaytime = Convert.ToInt32(dtime) - Convert.ToInt32(dtime % 10);
                if (HookHandle.MacroOneStep_Mouse._delaytime >= 16000)
                    HookHandle.MacroOneStep_Mouse._delaytime = 16000;
                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM51WHIDCode;

                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);

                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());



                HookHandle.Mouse_MacroCount++;
                HookHandle.MacroOneStep_Mouse = null;

                if (MaxMacroCount > 0)
                {
                    // When the count is reached, the record checkbox is unchecked. Mouse_MacroStop
                    // lets CheckBox_MacroRecord_Unchecked remove the hooks even if the last input
                    // came from the keyboard.
                    if (HookHandle.Mouse_MacroCount >= MaxMacroCount)
                    {
                        HookHandle.Mouse_MacroStop = true;
                        CheckBox_MacroRecord.IsChecked = false;
                        DataCenter._MainWindow._content.Text = (TryFindResource("T_String_MaxMacro") as string) + " " + MaxMacroCount.ToString();
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// Starts recording unless the toggle came from the keyboard. It locks the other macro
        /// buttons behind _Border, clears the step lists and installs the low-level keyboard and
        /// mouse hooks for the process's main module.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {

            if (!(InputManager.Current.MostRecentInputDevice is KeyboardDevice))
            {
                //此處開始按鈕都鎖住
                _Border.Visibility = Visibility.Visible;
                Macro_Apply.IsEnabled = false;
                Button_Default.IsEnabled = false;
                Button_Rename.IsEnabled = false;

                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;

                this.ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                HookHandle.Mouse_bFirstKeyRecord = true;

                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();

                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    // The delegates stay referenced from HookHandle fields while the hooks are
                    // installed. Windows calls them through native pointers, so a delegate held
                    // only in a local variable could be collected by the garbage collector.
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
        /// While recording, unchecking from the keyboard is undone by checking the box again, so
        /// keys typed during recording cannot end it. A mouse click, or the MaxMacroCount stop,
        /// removes both hooks, zeroes their handles and unlocks the controls.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice && HookHandle.Mouse_MacroStop == false)
            {
                CheckBox_MacroRecord.IsChecked = true;
            }
            else
            {
                //此處開始按鈕都解除
                _Border.Visibility = Visibility.Collapsed;
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;
                Button_Rename.IsEnabled = true;

                HookHandle.Mouse_MacroCount = 0;

                this.ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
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
        /// On Enter, the text is sent to the device as-is through send and the box is cleared. DPI
        /// polling stays off afterwards.
        /// </summary>
        private void TestBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ReadFeedbackData = false;
                DataCenter._MainWindow.Device_Mouse_GM51.send(testBox.Text);
                testBox.Text = "";
            }
        }
        #endregion

        #region Sensor Apply
        #region 模式
        /// <summary>
        /// Sends the gear mode chosen on the page on a worker. DPI polling is off and the panel is
        /// disabled until the worker finishes.
        /// </summary>
        private void GearMode_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            ReadFeedbackData = false;
            Canvas_PopContent.IsEnabled = false;
            if (Thread_GearMode == null)
            {
                Thread_GearMode = new Thread(ApplyGearMode);
                Thread_GearMode.Start();
            }
        }
        Thread Thread_GearMode = null;
        /// <summary>
        /// Commits GearMode_Temp and sends it. Mode value 3 forces angle snap off on the device and
        /// in the UI; other modes read the sensor back and set the checkbox from AngleSnap_temp.
        /// For any mode other than 0, polling values 1, 2 or 4 are replaced with 8 and sent. Then
        /// the settings are saved.
        /// </summary>
        private void ApplyGearMode()
        {
            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].GearMode = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].GearMode_Temp;

            DataCenter._MainWindow.Device_Mouse_GM51.SetGearMode(DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].GearMode);
            if (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].GearMode == 3)
            {
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].AngleSnap_temp = 0; //當模式為悟空時 強制關閉
                DataCenter._MainWindow.Device_Mouse_GM51.SetSensor();
                this.Dispatcher.InvokeAsync(() =>
                {
                    Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor_Disable");
                    CheckBox_AngleSnap.IsChecked = false;
                    CheckBox_AngleSnap.IsEnabled = false;
                });
            }
            else if(DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].GearMode != 3)
            {
                DataCenter._MainWindow.Device_Mouse_GM51.GetSensor(); //讀取原始數值確認Checkbox狀態
                this.Dispatcher.InvokeAsync(()=>
                {
                    Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor");
                    CheckBox_AngleSnap.IsEnabled = true;
                    if (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].AngleSnap_temp == 1)
                    {
                        CheckBox_AngleSnap.IsChecked = true;
                    }
                    else
                    {
                        CheckBox_AngleSnap.IsChecked = false;
                    }
                });
            }

            if(DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].GearMode != 0)
            {
                // PollingRate is 2 raised to the combo index, so 1, 2 and 4 are indexes 0–2 (the
                // 8000, 4000 and 2000 Hz names in ApplySensor). The value 8 is index 3, the 1000
                // Hz name.
                if(DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].PollingRate == 1 || DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].PollingRate == 2 || DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].PollingRate == 4)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].PollingRate = 8;
                    DataCenter._MainWindow.Device_Mouse_GM51.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].PollingRate);
                    this.Dispatcher.InvokeAsync(() =>
                    {
                        ComboBox_PollingRateSwitch.SelectedIndex = 3;
                    });
                }
            }

            DataCenter._MainWindow.Device_Mouse_GM51.Save();
            this.Dispatcher.InvokeAsync(() =>
            {
                Canvas_PopContent.IsEnabled = true;
                ReadFeedbackData = true;
                Thread_GearMode.Abort();
                Thread_GearMode = null;
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            });
        }

        #region 水平進度條
        /// <summary>
        /// Keeps the slider and the four mode buttons in step: slider values 1–4 check Mode1–Mode4.
        /// The null checks cover calls raised while InitializeComponent is still creating the
        /// buttons.
        /// </summary>
        private void Slider_GearMode_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            switch(Slider_GearMode.Value)
            {
                case 4:
                    if(UI_GearMode_Mode4_Button != null)
                        UI_GearMode_Mode4_Button.IsChecked = true;
                    break;
                case 3:
                    if (UI_GearMode_Mode3_Button != null)
                        UI_GearMode_Mode3_Button.IsChecked = true;
                    break;
                case 2:
                    if (UI_GearMode_Mode2_Button != null)
                        UI_GearMode_Mode2_Button.IsChecked = true;
                    
                    break;
                case 1:
                    if (UI_GearMode_Mode1_Button != null)
                        UI_GearMode_Mode1_Button.IsChecked = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hover lights the mode's line. MouseLeave dims it again only when that mode is not
        /// checked; all four modes follow this pattern.
        /// </summary>
        private void UI_GearMode_Mode1_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");

        }

        private void UI_GearMode_Mode1_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            if(UI_GearMode_Mode1_Button.IsChecked == false)
                UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");

        }

        private void UI_GearMode_Mode2_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");

        }

        private void UI_GearMode_Mode2_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            if(UI_GearMode_Mode2_Button.IsChecked == false)
                UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");

        }

        private void UI_GearMode_Mode3_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            UI_GearMode_Mode3_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");

        }

        private void UI_GearMode_Mode3_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            if(UI_GearMode_Mode3_Button.IsChecked == false)
                UI_GearMode_Mode3_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");

        }

        private void UI_GearMode_Mode4_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            UI_GearMode_Mode4_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");

        }

        private void UI_GearMode_Mode4_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            if(UI_GearMode_Mode4_Button.IsChecked == false)
                UI_GearMode_Mode4_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");

        }

        /// <summary>
        /// Acts as one option of a radio group. It sets the slider, disables itself so it cannot be
        /// clicked off, unchecks the other three, shows its image and highlight, and stores gear
        /// value 3 in GearMode_Temp. Nothing is sent until GearMode_Apply_Click.
        /// </summary>
        private void UI_GearMode_Mode1_Button_Checked(object sender, RoutedEventArgs e)
        {
            Slider_GearMode.Value = 1;
            UI_GearMode_Mode1_Button.IsEnabled = false;
            UI_GearMode_Mode2_Button.IsChecked = false;
            UI_GearMode_Mode3_Button.IsChecked = false;
            UI_GearMode_Mode4_Button.IsChecked = false;

            GearMode_Image_GearMode1.Visibility = Visibility.Visible;

            UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            UI_GearMode_Mode1_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");

            GearMode_Text_GearMode1.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GM51_GearModeMode_Text_Focus_Mode1");

            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].GearMode_Temp = 3;
        }

        /// <summary>
        /// Mode2 stores gear value 2.
        /// </summary>
        private void UI_GearMode_Mode2_Button_Checked(object sender, RoutedEventArgs e)
        {
            Slider_GearMode.Value = 2;
            UI_GearMode_Mode2_Button.IsEnabled = false;
            UI_GearMode_Mode1_Button.IsChecked = false;
            UI_GearMode_Mode3_Button.IsChecked = false;
            UI_GearMode_Mode4_Button.IsChecked = false;

            GearMode_Image_GearMode2.Visibility = Visibility.Visible;

            UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            UI_GearMode_Mode2_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");

            GearMode_Text_GearMode2.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GM51_GearModeMode_Text_Focus_Mode2");

            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].GearMode_Temp = 2;

        }

        /// <summary>
        /// Mode3 stores gear value 1.
        /// </summary>
        private void UI_GearMode_Mode3_Button_Checked(object sender, RoutedEventArgs e)
        {
            Slider_GearMode.Value = 3;
            UI_GearMode_Mode3_Button.IsEnabled = false;
            UI_GearMode_Mode2_Button.IsChecked = false;
            UI_GearMode_Mode1_Button.IsChecked = false;
            UI_GearMode_Mode4_Button.IsChecked = false;

            GearMode_Image_GearMode3.Visibility = Visibility.Visible;

            UI_GearMode_Mode3_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            UI_GearMode_Mode3_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");

            GearMode_Text_GearMode3.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GM51_GearModeMode_Text_Focus_Mode3");

            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].GearMode_Temp = 1;
        }

        /// <summary>
        /// Mode4 stores gear value 0, the mode that keeps all polling rates enabled.
        /// </summary>
        private void UI_GearMode_Mode4_Button_Checked(object sender, RoutedEventArgs e)
        {
            Slider_GearMode.Value = 4;
            UI_GearMode_Mode4_Button.IsEnabled = false;
            UI_GearMode_Mode2_Button.IsChecked = false;
            UI_GearMode_Mode1_Button.IsChecked = false;
            UI_GearMode_Mode3_Button.IsChecked = false;

            GearMode_Image_GearMode4.Visibility = Visibility.Visible;

            UI_GearMode_Mode4_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            UI_GearMode_Mode4_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");

            GearMode_Text_GearMode4.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GM51_GearModeMode_Text_Focus_Mode4");

            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].GearMode_Temp = 0;

        }

        /// <summary>
        /// Undoes the Checked visuals and re-enables the button so it can be picked again. The
        /// other three Unchecked handlers do the same for their own mode.
        /// </summary>
        private void UI_GearMode_Mode1_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            UI_GearMode_Mode1_Button.IsEnabled = true;

            GearMode_Image_GearMode1.Visibility = Visibility.Collapsed;

            UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            UI_GearMode_Mode1_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            GearMode_Text_GearMode1.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Regular");

        }

        private void UI_GearMode_Mode2_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            UI_GearMode_Mode2_Button.IsEnabled = true;

            GearMode_Image_GearMode2.Visibility = Visibility.Collapsed;

            UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            UI_GearMode_Mode2_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            GearMode_Text_GearMode2.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Regular");

        }

        private void UI_GearMode_Mode3_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            UI_GearMode_Mode3_Button.IsEnabled = true;

            GearMode_Image_GearMode3.Visibility = Visibility.Collapsed;

            UI_GearMode_Mode3_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            UI_GearMode_Mode3_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            GearMode_Text_GearMode3.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Regular");

        }

        private void UI_GearMode_Mode4_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            UI_GearMode_Mode4_Button.IsEnabled = true;

            GearMode_Image_GearMode4.Visibility = Visibility.Collapsed;

            UI_GearMode_Mode4_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            UI_GearMode_Mode4_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            GearMode_Text_GearMode4.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Regular");

        }

        #endregion
        #endregion
        /// <summary>
        /// Sends the sensor page's settings on a worker, with polling off and the panel disabled
        /// until it finishes.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            ReadFeedbackData = false;
            Canvas_PopContent.IsEnabled = false;
            if (Thread_Sensor == null)
            {
                Thread_Sensor = new Thread(ApplySensor);
                Thread_Sensor.Start();
            }
        }
        Thread Thread_Sensor = null;
        /// <summary>
        /// Reads the UI into the temp fields on the dispatcher. It then writes the sensor values
        /// and polling rate, and saves, with remote control on. After that it commits the temps to
        /// the stored fields and reports each setting to the SDK before re-enabling the panel.
        /// </summary>
        private void ApplySensor()
        {
            this.Dispatcher.Invoke(() =>
            {
                if (CheckBox_AngleSnap.IsChecked == true)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].AngleSnap_temp = 1;
                }
                else if (CheckBox_AngleSnap.IsChecked == false)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].AngleSnap_temp = 0;
                }

                // MotionSync is stored inverted: checked gives 0 and unchecked gives 1.
                // UILoadDataFromProfile reads it back the same way.
                if (CheckBox_MotionSync.IsChecked == true)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].MotionSync_Temp = 0;
                }
                else if (CheckBox_MotionSync.IsChecked == false)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].MotionSync_Temp = 1;
                }

                // Lift combo index 0 is stored as 2 and any other index as 4.
                // UILoadDataFromProfile treats only 2 as index 0.
                if (ComboBox_LiftSwitch.SelectedIndex == 0)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].Lift_temp = 02;
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].Lift_temp = 04;
                }

                // Index 3 gives 2³ = 8 and index 6 gives 64. UILoadDataFromProfile takes log2 to
                // get the index back.
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].PollingRate = (byte)Math.Pow(2, ComboBox_PollingRateSwitch.SelectedIndex); //轉換為 8 4 2 1 125 250 500 1000 ，1000換算為 8
                // Also stores the DPI typed for the edited level into the temp DPI arrays before
                // the device write.
                ModifyDpiIndex_temp();
            });
            DataCenter._MainWindow.Device_Mouse_GM51.EnableRemoteControl();
            DataCenter._MainWindow.Device_Mouse_GM51.SetSensor();
            DataCenter._MainWindow.Device_Mouse_GM51.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].PollingRate);
            DataCenter._MainWindow.Device_Mouse_GM51.Save();
            DataCenter._MainWindow.Device_Mouse_GM51.DisableRemoteControl();
            // The temp values are copied into the stored fields only after the device calls
            // return.
            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].AngleSnap = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].AngleSnap_temp;
            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].MotionSync = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].MotionSync_Temp;
            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].Lift = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].Lift_temp;
            this.Dispatcher.InvokeAsync(() =>
            {
                // The SDK names follow the combo order, from index 0 = 8000 down to index 6 = 125.
                switch (ComboBox_PollingRateSwitch.SelectedIndex)
                {

                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51_8000");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51_4000");
                        break;
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51_2000");
                        break;
                    case 3:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51_1000");
                        break;
                    case 4:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51_500");
                        break;
                    case 5:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51_250");
                        break;
                    case 6:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51_125");
                        break;
                }
                switch (ComboBox_LiftSwitch.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM51_Low");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM51_High");
                        break;
                }
                if (CheckBox_AngleSnap.IsChecked == true)
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM51_On");
                else
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM51_Off");
                if (CheckBox_MotionSync.IsChecked == true)
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_GM51_On");
                else
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_GM51_Off");


                // DPI is reported as the clamped text, e.g. "Mouse_DPI_GM51_1600".
                DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM51_" + Slider_DPI_All.TextBox_DPI.Text);

                Canvas_PopContent.IsEnabled = true;
                ReadFeedbackData = true;
                Thread_Sensor.Abort();
                Thread_Sensor = null;
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            });
        }

        #endregion

        #region 判斷按鈕按下結果
        /// <summary>
        /// bFeedback is set while UILoadDataFromProfile_DPI moves the DPI combo, so
        /// ComboBox_DPISwitch_SelectionChanged does not treat that move as a user change.
        /// </summary>
        private bool bFeedback = false;
        /// <summary>
        /// bReset is set during ResetClick's macro list rebuild.
        /// </summary>
        private bool bReset = false;

        /// <summary>
        /// Once loading has finished, requires some temp slot to hold 0xB0 (left click). On success
        /// it commits all five temp codes to ButtonData and returns true. Otherwise it re-checks
        /// the last accepted button, sets its action to mouse button L, restores the temp codes
        /// from ButtonData, shows a message and returns false. It touches the UI, so workers call
        /// it through the dispatcher.
        /// </summary>
        private bool CheckButtonL()
        {
            if (!firstload)
            {
                if (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_Temp.Contains((byte)0xB0))//如果有按鍵設為L
                {
                    for (int i = 0; i < 5; i++)
                        DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_Temp[i];
                    return true;
                }
                else
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    radioButton_Checked.IsChecked = true;
                    DataCenter._MainWindow._content.Text = TryFindResource("T_String_NeedbuttonL") as string;
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;

                    // These selector changes raise handlers that write temp data. The loop after
                    // them restores all five slots from ButtonData, so those writes do not last.
                    ComboBox_1_ActionsSelector.SelectedIndex = 1;
                    ComboBox_1_MouseButton.SelectedIndex = 0;
                    for (int i = 0; i < 5; i++)
                        DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i];
                    return false;
                }
            }
            else
                return true;

        }
        #endregion

        #region 使用 Macro
        /// <summary>
        /// Macro upload worker; null while idle.
        /// </summary>
        Thread Thread_Macro = null;
        /// <summary>
        /// Sends the edited macro for the selected button. It checks the left-click rule, turns off
        /// the macro already bound to the button, packs the steps into MacroData, sends the slot
        /// and the data, saves, and records the binding. In both outcomes the editor closes and
        /// StackPanel_Rename returns to its saved Z-index.
        /// </summary>
        private void ApplyMacro()
        {
            bool CheckL = false;
            this.Dispatcher.Invoke(() => { CheckL = CheckButtonL(); });

            if (CheckL)
            {
                this.Dispatcher.Invoke(() => { DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible; });
                // Button slot 0–4, taken from ButtonNumber 0xB0–0xB4.
                byte ButtonNumber = (byte)(DataCenter._MainWindow.Device_Mouse_GM51.ButtonNumber % (byte)0xB0);

                DataCenter._MainWindow.Device_Mouse_GM51.EnableRemoteControl();
                if (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_CurrentMacro[ButtonNumber] != 0xff)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.DisableMacro(DataCenter._MainWindow.Device_Mouse_GM51.ButtonNumber);
                    DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_CurrentMacro[ButtonNumber] = 0xff;
                }
                GM51_MacroData();
                DataCenter._MainWindow.Device_Mouse_GM51.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_GM51.ButtonNumber);
                DataCenter._MainWindow.Device_Mouse_GM51.SetMacroData();
                DataCenter._MainWindow.Device_Mouse_GM51.Save();

                // Records whatever code ButtonData holds for this button after CheckButtonL's
                // commit as its bound macro.
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_CurrentMacro[ButtonNumber] = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[ButtonNumber];
                DataCenter._MainWindow.Device_Mouse_GM51.GetButtonData();
                DataCenter._MainWindow.Device_Mouse_GM51.DisableRemoteControl();
                this.Dispatcher.Invoke(() =>
                {
                    UIButtonStringChange();
                    CheckBox_RenameMacro.Visibility = Visibility.Visible;
                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    MacroSettingBorder.Visibility = Visibility.Collapsed;
                    Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                    Macro_Apply.Visibility = Visibility.Collapsed;
                    Button_Apply.Visibility = Visibility.Visible;
                });
            }
            else
            {
                this.Dispatcher.Invoke(() =>
                {
                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    MacroSettingBorder.Visibility = Visibility.Collapsed;
                    Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                    Macro_Apply.Visibility = Visibility.Collapsed;
                    Button_Apply.Visibility = Visibility.Visible;
                });
            }
            Thread.Sleep(100);
            this.Dispatcher.InvokeAsync(() =>
            {
                Canvas_PopContent.IsEnabled = true;
                Thread_Macro.Abort();
                Thread_Macro = null;
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            });
        }
        /// <summary>
        /// Packs Mouse_MacroAllStepList into MacroData: 30 rows of 40 bytes, holding 10 steps of 4
        /// bytes each. Step k (1-based) sits at row (k−1)/10, offset ((k−1)%10)×4, as [HID code,
        /// 0x3C press or 0x5C release, delay low, delay high]. A step's delay bytes hold the wait
        /// before the next step, so step k's delay is written into step k−1's slot, and step 1's
        /// delay is not stored.
        /// </summary>
        private void GM51_MacroData()
        {
            for (int i = 0; i < 30; i++)
                Array.Clear(DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i], 0, 40);
            // Step count, later written as the length field of an export.
            DataCenter._MainWindow.Device_Mouse_GM51.GM51MacroLength = (byte)HookHandle.Mouse_MacroAllStepList.Count;
            foreach (HookHandle.MacroOneStep _tmp_step in HookHandle.Mouse_MacroAllStepList)
            {
                // For example, step 12 goes to row 1, offset 4.
                DataCenter._MainWindow.Device_Mouse_GM51.MacroData[(_tmp_step.index - 1) / 10][((_tmp_step.index - 1) % 10) * 4] = _tmp_step.MouseHIDCode;
                // Press or release is decided by whether the step text contains the localized
                // Press word.
                if (_tmp_step.instruction.IndexOf(TryFindResource("T_String_Press") as string) > -1)
                    DataCenter._MainWindow.Device_Mouse_GM51.MacroData[(_tmp_step.index - 1) / 10][1 + ((_tmp_step.index - 1) % 10) * 4] = 0x3c;//0x3C為Press
                else
                    DataCenter._MainWindow.Device_Mouse_GM51.MacroData[(_tmp_step.index - 1) / 10][1 + ((_tmp_step.index - 1) % 10) * 4] = 0x5c;//0x5C為Release
                // A delay of 0 is sent as 1, anything from 16000 up as 16000, and the result is
                // doubled. So 100 ms gives 200, stored as bytes 200 and 0; 16000 gives 32000,
                // stored as bytes 0 and 125.
                int time = _tmp_step.delayHighByte * 256 + _tmp_step.delayLowByte;
                if (time == 0)
                {
                    time = 1;
                }
                if (time >= 16000) //16000ms最大
                {
                    time = 16000;
                }
                time *= 2;

                if (_tmp_step.index > 1)
                {
                    // Stored low byte first in the previous step's bytes 2 and 3. ShowMacro
                    // divides the value by 2 when reading it back.
                    DataCenter._MainWindow.Device_Mouse_GM51.MacroData[(_tmp_step.index - 2) / 10][2 + ((_tmp_step.index - 2) % 10) * 4] = (byte)(time % 256);
                    DataCenter._MainWindow.Device_Mouse_GM51.MacroData[(_tmp_step.index - 2) / 10][3 + ((_tmp_step.index - 2) % 10) * 4] = (byte)(time / 256);
                }
            }
        }
        #endregion

        #region UI按鍵轉換Function字符
        /// <summary>
        /// Relabels all five button radios from ButtonData.
        /// </summary>
        private void UIButtonStringChange()
        {
            for (int i = 0; i < 5; i++)
                ButtonSetting_ChangeButtonString(i);
        }
        /// <summary>
        /// Builds the radio's label as "Button_" + the last character of its name + " / " + the
        /// action name. Codes without a fixed name are treated as macro slots and show that slot's
        /// name from List_MacroName.
        /// </summary>
        private void ButtonSetting_ChangeButtonString(int ButtonNumber)
        {
            String showString;
            switch (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[ButtonNumber])
            {
                case 0xB0:
                    showString = TryFindResource("T_String_ButtonL") as string;
                    break;
                case 0xB1:
                    showString = TryFindResource("T_String_ButtonR") as string;
                    break;
                case 0xB2:
                    showString = TryFindResource("T_String_ButtonM") as string;
                    break;
                case 0xB3:
                    showString = TryFindResource("T_String_Backward") as string;
                    break;
                case 0xB4:
                    showString = TryFindResource("T_String_Forward") as string;
                    break;
                case 0xFF:
                    showString = TryFindResource("T_String_Disable") as string;
                    break;
                case 0xf0:
                    showString = TryFindResource("T_String_PlayPause") as string;
                    break;
                case 0xf1:
                    showString = TryFindResource("T_String_Stop") as string;
                    break;
                case 0xf2:
                    showString = TryFindResource("T_String_PreTrack") as string;
                    break;
                case 0xf3:
                    showString = TryFindResource("T_String_NextTrack") as string;
                    break;
                case 0xf4:
                    showString = TryFindResource("T_String_Mute") as string;
                    break;
                case 0xf5:
                    showString = TryFindResource("T_String_VolumeDown") as string;
                    break;
                case 0xf6:
                    showString = TryFindResource("T_String_VolumeUp") as string;
                    break;
                case 0xE8:
                    showString = TryFindResource("T_String_ScrollUp") as string;
                    break;
                case 0xE9:
                    showString = TryFindResource("T_String_ScrollDown") as string;
                    break;
                case 0xEA:
                    showString = TryFindResource("T_String_CycleDPIlevelPlus") as string;
                    break;
                case 0xEB:
                    showString = TryFindResource("T_String_CycleDPIlevelMinus") as string;
                    break;
                default:
                    // For example, code 2 shows the third macro name.
                    showString = List_MacroName[DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[ButtonNumber]].Value;
                    break;
            }
            //記住Content的原始樣子(Button_?) 此舉動非常重要
            Dict_RadioToPath.ElementAt(ButtonNumber).Key.Content = (TryFindResource("T_String_Button_") as string) + Dict_RadioToPath.ElementAt(ButtonNumber).Key.Name.Last().ToString() + @" / " + showString;

        }
        #endregion

        #region CombixBox滾輪事件
        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Same stepping as ComboBox_ActionsSelector_PreviewMouseWheel.
        /// </summary>
        private void ComboBox_PollingRateSwitch_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox test = sender as ComboBox;
            if (test == ComboBox_DPISwitch)
                ModifyDpiIndex_temp();
            int index = test.SelectedIndex;
            int maxindex = test.Items.Count - 1;
            if (e.Delta > 0)
            {
                if (index > 0)
                    test.SelectedIndex--;

            }
            else if (e.Delta < 0)
            {
                if (index < maxindex)
                    test.SelectedIndex++;
            }
            e.Handled = true;
        }

        private void ComboBox_LiftSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Same stepping as ComboBox_ActionsSelector_PreviewMouseWheel.
        /// </summary>
        private void ComboBox_LiftSwitch_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox test = sender as ComboBox;
            if (test == ComboBox_DPISwitch)
                ModifyDpiIndex_temp();
            int index = test.SelectedIndex;
            int maxindex = test.Items.Count - 1;
            if (e.Delta > 0)
            {
                if (index > 0)
                    test.SelectedIndex--;

            }
            else if (e.Delta < 0)
            {
                if (index < maxindex)
                    test.SelectedIndex++;
            }
            e.Handled = true;
        }

        private void CheckBox_AngleSnap_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void CheckBox_AngleSnap_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Shows the sleep-mode-on message unless bSelf is set.
        /// </summary>
        private void CheckBox_LEDSleepMode_Checked(object sender, RoutedEventArgs e)
        {
            if (bSelf)
                return;
            else
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOn") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the sleep-mode-off message unless bSelf is set.
        /// </summary>
        private void CheckBox_LEDSleepMode_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bSelf)
                return;
            else
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOff") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// A DPI level chosen by the user becomes DPILevel_temp and is sent and saved on a pool
        /// thread. The slider and text are then loaded for that level. The handler is ignored while
        /// bFeedback or firstload is set.
        /// </summary>
        private void ComboBox_DPISwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bFeedback)
                return;
            if (firstload)
                return;
            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp = (byte)ComboBox_DPISwitch.SelectedIndex;
            Task.Run(() =>
            {
                DataCenter._MainWindow.Device_Mouse_GM51.EnableRemoteControl();
                DataCenter._MainWindow.Device_Mouse_GM51.SetDPI();
                DataCenter._MainWindow.Device_Mouse_GM51.Save();
                DataCenter._MainWindow.Device_Mouse_GM51.DisableRemoteControl();
            });
            UILoadDataFromProfile_DPI();
        }
        /// <summary>
        /// Stores the typed DPI for the current level before the wheel changes the level.
        /// </summary>
        private void ComboBox_DPISwitch_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox test = sender as ComboBox;
            if (test == ComboBox_DPISwitch)
                ModifyDpiIndex_temp();
            int index = test.SelectedIndex;
            int maxindex = test.Items.Count - 1;
            if (e.Delta > 0)
            {
                if (index > 0)
                    test.SelectedIndex--;

            }
            else if (e.Delta < 0)
            {
                if (index < maxindex)
                    test.SelectedIndex++;
            }
            e.Handled = true;
        }

        #endregion
        #region 設定視窗顯示
        /// <summary>
        /// Tag "1" means the DPI grid is hidden. Each click flips the Tag between "1" and "2".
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

        #region Profile & 重命名

        /// <summary>
        /// Profile worker; non-null while a profile switch is loading.
        /// </summary>
        Thread Thread_Profile = null;

        /// <summary>
        /// Every profile selection change shows the loading image. It starts
        /// ComboBox_Profile_Change unless one is already running; in that case the image stays up
        /// until the running worker hides it.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            if (Thread_Profile == null)
            {
                Thread_Profile = new Thread(ComboBox_Profile_Change);
                Thread_Profile.Priority = ThreadPriority.AboveNormal;
                Thread_Profile.Start();
            }
        }
        /// <summary>
        /// Loads the selected profile (0–2) onto the panel. It stops macro recording and switches
        /// the device profile if it differs. It reads the profile from the device when its
        /// Data_Init flag is false, then fills the sensor controls, shows the gear mode with the
        /// matching polling-rate limits, and selects button 1. An index of -1, such as while
        /// ItemsSource is null, skips all of this.
        /// </summary>
        private void ComboBox_Profile_Change()
        {
            var device = DataCenter._MainWindow.Device_Mouse_GM51;
            int SelectedIndex = -1;
            this.Dispatcher.Invoke(() =>
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                SelectedIndex = ComboBox_Profile.SelectedIndex;
            });

            if (SelectedIndex >= 0 && SelectedIndex < 3)
            {
                ReadFeedbackData = false;
                this.Dispatcher.Invoke(() =>
                {
                    CheckBox_MacroRecord.IsChecked = false;
                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                });

                //切換裝置上的Profile
                if (device.Profile != (byte)SelectedIndex)
                {
                    device.Profile = (byte)SelectedIndex;
                    device.SetProfile(device.Profile);
                }

                //第一次進入此Profile時從裝置讀取資料
                if (!device.MouseData[device.Profile].Data_Init)
                {
                    LoadDataFromDevice();
                    device.MouseData[device.Profile].Data_Init = true;
                }

                this.Dispatcher.Invoke(() =>
                {
                    UILoadDataFromProfile();
                });

                byte GearMode = device.MouseData[device.Profile].GearMode;
                this.Dispatcher.Invoke(() =>
                {
                    ToggleButton modeButton = null;
                    Border modeLine = null;
                    switch (GearMode)
                    {
                        case 3:
                            modeButton = UI_GearMode_Mode1_Button;
                            modeLine = UI_GearMode_Mode1_Line;
                            break;
                        case 2:
                            modeButton = UI_GearMode_Mode2_Button;
                            modeLine = UI_GearMode_Mode2_Line;
                            break;
                        case 1:
                            modeButton = UI_GearMode_Mode3_Button;
                            modeLine = UI_GearMode_Mode3_Line;
                            break;
                        case 0:
                            modeButton = UI_GearMode_Mode4_Button;
                            modeLine = UI_GearMode_Mode4_Line;
                            break;
                    }
                    // A gear value outside 0–3 leaves the mode buttons as they are.
                    if (modeButton == null)
                        return;

                    if (modeButton.IsChecked != true)
                        modeButton.IsChecked = true;
                    else
                    {
                        modeLine.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                        modeButton.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                    }
                    //模式1不支援角度校正
                    if (GearMode == 3)
                    {
                        Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor_Disable");
                        CheckBox_AngleSnap.IsEnabled = false;
                    }
                    else
                    {
                        Textbolck_AngleSnap.Style = (Style)TryFindResource("Gaming_Style_Sensor");
                        CheckBox_AngleSnap.IsEnabled = true;
                    }
                });

                this.Dispatcher.Invoke(() =>
                {
                    if (device.MouseData[device.Profile].GearMode == 0) //如果是模式4
                    {
                        foreach (ComboBoxItem item in ComboBox_PollingRateSwitch.Items)
                        {
                            item.IsEnabled = true;
                            item.Foreground = (SolidColorBrush)TryFindResource("Gaming_Cb_forground_default");
                        }
                    }
                    else
                    {
                        foreach (ComboBoxItem item in ComboBox_PollingRateSwitch.Items)
                        {
                            string content = item.Content.ToString();
                            if (content == "8000Hz" || content == "4000Hz" || content == "2000Hz")
                            {
                                item.IsEnabled = false;
                                item.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#66131313");
                            }
                            else
                            {
                                item.IsEnabled = true;
                                item.Foreground = (SolidColorBrush)TryFindResource("Gaming_Cb_forground_default");
                            }
                        }
                    }
                });

                this.Dispatcher.Invoke(() =>
                {
                    RadioButton_ButtonSetting1.IsChecked = true;
                    // 0xB0 loads slot 0's action into the combos, matching the checked button 1.
                    UILoadDataFromProfile_Button(0xB0);
                });
                ReadFeedbackData = true;
            }

            this.Dispatcher.Invoke(() =>
            {
                // During a reset the image stays up; ResetClick hides it at its end.
                if (Thread_Reset == null)
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                Thread_Profile.Abort();
                Thread_Profile = null;
            });
        }
        /// <summary>
        /// Reads a profile's state from the device: sensor values, DPI arrays (assigned to the temp
        /// fields), the current DPI level, button data, the macro list if none is loaded yet, gear
        /// mode and polling rate. It runs on the profile worker, only while Data_Init is false.
        /// </summary>
        private void LoadDataFromDevice()
        {
            var device = DataCenter._MainWindow.Device_Mouse_GM51;
            device.GetSensor();
            device.MouseData[device.Profile].DPIData_Zoom_temp = device.MouseData[device.Profile].DPIData_Zoom;
            device.MouseData[device.Profile].DPIData_temp = device.MouseData[device.Profile].DPIData;
            device.MouseData[device.Profile].DPILevel = device.MouseData[device.Profile].DPILevel_temp = device.MouseData[device.Profile].DPILevel_cur;
            device.GetButtonData();
            if (device.MacroData.Count == 0)
                device.MacroDataToList();
            device.GetGearMode();
            device.GetPollingRate();
        }
        /// <summary>
        /// Fills the button labels and the sensor page from the stored profile values. PollingRate
        /// must be a power of two for the log to land on an index, e.g. 8 → 3.
        /// </summary>
        private void UILoadDataFromProfile()
        {
            var device = DataCenter._MainWindow.Device_Mouse_GM51;
            UIButtonStringChange();
            //PollingRate 1 2 4 8 ... 對應索引 0 1 2 3 ...
            ComboBox_PollingRateSwitch.SelectedIndex = (byte)Math.Log(device.MouseData[device.Profile].PollingRate, 2);
            if (device.MouseData[device.Profile].Lift == 2)
                ComboBox_LiftSwitch.SelectedIndex = 0;
            else
                ComboBox_LiftSwitch.SelectedIndex = 1;
            CheckBox_AngleSnap.IsChecked = device.MouseData[device.Profile].AngleSnap == 1;
            CheckBox_MotionSync.IsChecked = device.MouseData[device.Profile].MotionSync == 0;
            UILoadDataFromProfile_DPI();
        }
        /// <summary>
        /// Reverse of the ButtonFunction_* encoders: picks the action kind and sub-item for one
        /// button from its code. ButtonNumber may be 0xB0–0xB4 or 0–4, since % 0xB0 maps both to
        /// 0–4. Setting these combos raises their SelectionChanged handlers, which write into
        /// ButtonData_Temp again.
        /// </summary>
        private void UILoadDataFromProfile_Button(int ButtonNumber)
        {
            var device = DataCenter._MainWindow.Device_Mouse_GM51;
            byte Data = device.MouseData[device.Profile].ButtonData[ButtonNumber % 0xB0];
            bool isDefaultData = Data >= 0xB0 && Data <= 0xB5;
            bool isMultimediaData = Data >= 0xF0 && Data <= 0xF6;
            bool isScrollData = Data >= 0xE8 && Data <= 0xE9;
            bool isDPIData = Data >= 0xEA && Data <= 0xEB;
            // Data is a byte, so this covers 0x00–0x1D.
            bool isMacroData = Data <= 0x1D;
            bool isDisableData = Data == 0xFF;

            if (isDefaultData)
            {
                ComboBox_1_ActionsSelector.SelectedIndex = 1;
                ComboBox_1_MouseButton.SelectedIndex = Data % 0xB0;
            }
            else if (isMultimediaData)
            {
                ComboBox_1_ActionsSelector.SelectedIndex = 2;
                ComboBox_1_Multimedia.SelectedIndex = Data % 0xF0;
            }
            else if (isScrollData)
            {
                ComboBox_1_ActionsSelector.SelectedIndex = 1;
                // Scroll codes come back as mouse-button items 5 and 6: 0xE9 → 5 + 1 = 6.
                ComboBox_1_MouseButton.SelectedIndex = 5 + Data % 0xE8;
            }
            else if (isDPIData)
            {
                ComboBox_1_ActionsSelector.SelectedIndex = 3;
                ComboBox_1_DPIButton.SelectedIndex = Data % 0xEA;
            }
            else if (isMacroData)
            {
                ComboBox_1_ActionsSelector.SelectedIndex = 4;
                ComboBox_MacroSwitch.SelectedIndex = Data;
            }
            else if (isDisableData)
                ComboBox_1_ActionsSelector.SelectedIndex = 5;
        }
        /// <summary>
        /// Moves the slider, text and DPI combo to the edited level's DPI. It turns the byte and
        /// zoom code back the way ModifyDpiIndex_temp stores them: zoom 0x11 gives (byte + 1) × 2,
        /// 0x66 gives (byte + 1) × 7, 0xFF gives 257, and any other zoom gives byte + 1. bFeedback
        /// is held around the combo change.
        /// </summary>
        private void UILoadDataFromProfile_DPI()
        {
            var device = DataCenter._MainWindow.Device_Mouse_GM51;
            bFeedback = true;
            byte DPILevel = device.MouseData[device.Profile].DPILevel_temp;
            byte DPIData = device.MouseData[device.Profile].DPIData_temp[DPILevel];
            switch (device.MouseData[device.Profile].DPIData_Zoom_temp[DPILevel])
            {
                case 0x11:
                    Slider_DPI_All._slider.Value = (DPIData + 1) * 2;
                    break;
                case 0x66:
                    Slider_DPI_All._slider.Value = (DPIData + 1) * 7;
                    break;
                case 0xFF:
                    Slider_DPI_All._slider.Value = 257;
                    break;
                default:
                    Slider_DPI_All._slider.Value = DPIData + 1;
                    break;
            }
            ComboBox_DPISwitch.SelectedIndex = DPILevel;
            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
            bFeedback = false;
        }

        /// <summary>
        /// Enters profile rename mode. It sets IsEdit, shows the save style and the covers over the
        /// rest of the panel, and focuses the rename box, whose GotFocus handler fills in the
        /// current name.
        /// </summary>
        private void Button_Rename_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            Button_Rename.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit_save");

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
        /// Leaves rename mode and saves. An empty name becomes the default profile prefix + number,
        /// the new name replaces the selected entry, and all three names are written to the
        /// _Profile file, replacing it. The combo is then rebound to show the change, and the same
        /// profile is selected again.
        /// </summary>
        private void Button_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            Button_Rename.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            Border_Disable.Visibility = Visibility.Collapsed;
            Border_Disable_RenameMacro.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            TextBox_Rename.Visibility = Visibility.Collapsed;

            if (TextBox_Rename.Text == "")
                TextBox_Rename.Text = (TryFindResource("T_String_Profile_") as string) + (ComboBox_Profile.SelectedIndex + 1).ToString();
            int OriIndex = ComboBox_Profile.SelectedIndex;
            // Setting ItemsSource to null also clears the selection, which is why the index is
            // saved first.
            ComboBox_Profile.ItemsSource = null;
            ListData[OriIndex].Value = TextBox_Rename.Text;

            DirectoryDetect();
            using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile", FileMode.Create))
            {
                using (StreamWriter WriteFile = new StreamWriter(fs))
                {
                    for (int i = 0; i < ListData.Count; i++)
                        WriteFile.WriteLine(ListData[i].Value);
                }
                fs.Close();
            }
            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.SelectedIndex = OriIndex;
            TextBox_Rename.Text = "";

            Border_Caret.Visibility = Visibility.Collapsed;
        }
        private void TextBox_Rename_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }
        bool GetTextBoxFocus = false;
        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            // Editing starts from the selected profile's name, fully selected so that typing
            // replaces it.
            TextBox_Rename.Text = ListData[ComboBox_Profile.SelectedIndex].Value;
            TextBox_Rename.Select(0, TextBox_Rename.Text.Length);
        }
        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space and IME-composed input are rejected. Enter or Tab finishes by unchecking
            // Button_Rename, which saves.
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed) e.Handled = true;
            if (e.Key == Key.Return || e.Key == Key.Tab)//enter or tab
                Button_Rename.IsChecked = false;
        }

        private void TextBox_Rename_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Blocks clipboard commands, so names can only be typed.
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
                e.Handled = true;
        }

        private void TextBox_Rename_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // Hides the box when focus leaves it outside edit mode.
            if (TextBox_Rename.Visibility == Visibility.Visible && IsEdit == false)
            {
                Border_Caret.Visibility = Visibility.Collapsed;
                TextBox_Rename.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// True while a profile or macro name is being edited.
        /// </summary>
        bool IsEdit = false;

        /// <summary>
        /// Places the custom caret. It adds the caret's rectangle inside the box to the box's
        /// position relative to Canvas_PopContent of the DataCenter._GM51 instance. The border is 8
        /// px shorter than the caret and moved down 4 px, which centres it on the line.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            //檢查是否為輸入中文的情況，這個部位Rect_Caret都是INF
            if (!Double.IsInfinity(Rect_Caret.X) && !Double.IsInfinity(Rect_Caret.Y))
            {
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }

                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM51.Canvas_PopContent);
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }
        /// <summary>
        /// Macro rename mode, set up the same way Button_Rename_Checked does for profiles.
        /// </summary>
        private void CheckBox_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            CheckBox_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            GM51_Button_Macro_Editor.Visibility = Visibility.Collapsed;

            Border_Disable_Rename.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            Button_Rename.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_RenameMacro.Visibility = Visibility.Visible;
            TextBox_RenameMacro.Focus();
        }

        /// <summary>
        /// Saves the macro name. An empty box becomes the default macro prefix + slot number, the
        /// name goes into List_MacroName, and all 30 names are written to the _Macro file. Button
        /// labels are refreshed, since macro-bound buttons show these names.
        /// </summary>
        private void CheckBox_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            CheckBox_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            GM51_Button_Macro_Editor.Visibility = Visibility.Visible;

            Border_Disable_Rename.Visibility = Visibility.Collapsed;
            Border_Caret.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_RenameMacro.Visibility = Visibility.Collapsed;
            int OriIndex = ComboBox_MacroSwitch.SelectedIndex;
            if (TextBox_RenameMacro.Text == "")
                TextBox_RenameMacro.Text = (TryFindResource("T_String_Macro_") as string) + (OriIndex + 1).ToString();
            ComboBox_MacroSwitch.ItemsSource = null;
            List_MacroName[OriIndex].Value = TextBox_RenameMacro.Text;

            DirectoryDetect();
            using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + @"\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro", FileMode.Create))
            {
                using (StreamWriter WriteFile = new StreamWriter(fs))
                {
                    for (int i = 0; i < List_MacroName.Count; i++)
                        WriteFile.WriteLine(List_MacroName[i].Value);
                }
                fs.Close();
            }
            ComboBox_MacroSwitch.ItemsSource = List_MacroName;
            ComboBox_MacroSwitch.SelectedIndex = OriIndex;
            TextBox_RenameMacro.Text = "";
            CheckBox_RenameMacro.IsChecked = false;
            UIButtonStringChange();
            Border_Caret.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Only restores the visuals; the name is saved when CheckBox_RenameMacro is unchecked.
        /// </summary>
        private void TextBox_RenameMacro_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            CheckBox_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            GM51_Button_Macro_Editor.Visibility = Visibility.Visible;

            Border_Disable_Rename.Visibility = Visibility.Collapsed;
            Border_Caret.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_RenameMacro.Visibility = Visibility.Collapsed;
        }

        private void TextBox_RenameMacro_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void TextBox_RenameMacro_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
                e.Handled = true;
        }

        private void TextBox_RenameMacro_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed) e.Handled = true;
            if (e.Key == Key.Return || e.Key == Key.Tab)//enter or tab
                CheckBox_RenameMacro.IsChecked = false;
        }

        private void TextBox_RenameMacro_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            // Editing starts from the selected slot's name, fully selected.
            TextBox_RenameMacro.Text = List_MacroName[ComboBox_MacroSwitch.SelectedIndex].Value;
            TextBox_RenameMacro.Select(0, TextBox_RenameMacro.Text.Length);
        }

        private void TextBox_RenameMacro_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }
        #endregion

        #region 按鍵設定
        /// <summary>
        /// Selects a button. When the left-click rule holds, it closes an open macro editor (which
        /// packs its steps), finds the hovered radio's position i in Dict_RadioToPath, makes 0xB0 +
        /// i the selected ButtonNumber and loads that button's action. When the rule fails,
        /// CheckButtonL has already re-checked the previous button, and Temp_ButtonNumber is put
        /// back.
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

                path.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                for (int i = 0; i < 5; i++)
                {
                    // radioButton is the hovered radio set by MouseEnter; after MouseLeave it is
                    // button 1.
                    if (radioButton == Dict_RadioToPath.ElementAt(i).Key)
                        DataCenter._MainWindow.Device_Mouse_GM51.Temp_ButtonNumber = (byte)(0xB0 + i);
                }
                radioButton_Checked = radioButton;
                path_Checked = path;
                DataCenter._MainWindow.Device_Mouse_GM51.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM51.Temp_ButtonNumber;
                UILoadDataFromProfile_Button(DataCenter._MainWindow.Device_Mouse_GM51.ButtonNumber);
            }
            else
            {
                path_Checked.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                DataCenter._MainWindow.Device_Mouse_GM51.Temp_ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM51.ButtonNumber;
            }

        }
        private void RadioButton_ButtonSetting_Unchecked(object sender, RoutedEventArgs e)
        {
            path_Checked.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }
        private void RadioButton_ButtonSetting_MouseEnter(object sender, MouseEventArgs e)
        {
            // Tracks the hovered radio and previews its outline unless it is already checked.
            radioButton = sender as RadioButton;
            path = Dict_RadioToPath[radioButton];

            if (radioButton.IsChecked == false)
                path.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");

        }
        private void RadioButton_ButtonSetting_MouseLeave(object sender, MouseEventArgs e)
        {
            if (radioButton.IsChecked == false)
                path.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            radioButton = RadioButton_ButtonSetting1;
            path = Dict_RadioToPath[radioButton];
        }
        private void ComboBox_DPISwitch_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Stores the typed DPI before the level list opens, so it is kept for the current
            // level.
            ModifyDpiIndex_temp();
        }
        #endregion

        #region Macro Setting
        /// <summary>
        /// Closes the macro editor, restores StackPanel_Rename's Z-index and packs the listed steps
        /// into MacroData. A copy of MacroData is then kept in one of MacroData_temp1–5, chosen by
        /// Temp_ButtonNumber 0xB0–0xB4; any other value keeps no copy.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {

            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            MacroSettingBorder.Visibility = Visibility.Collapsed;
            Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            CheckBox_RenameMacro.Visibility = Visibility.Visible;
            GM51_MacroData();
            if (DataCenter._MainWindow.Device_Mouse_GM51.Temp_ButtonNumber == 0xB0)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                        DataCenter._MainWindow.Device_Mouse_GM51.MacroData_temp1[i][j] = DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM51.Temp_ButtonNumber == 0xB1)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                        DataCenter._MainWindow.Device_Mouse_GM51.MacroData_temp2[i][j] = DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM51.Temp_ButtonNumber == 0xB2)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                        DataCenter._MainWindow.Device_Mouse_GM51.MacroData_temp3[i][j] = DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM51.Temp_ButtonNumber == 0xB3)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                        DataCenter._MainWindow.Device_Mouse_GM51.MacroData_temp4[i][j] = DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM51.Temp_ButtonNumber == 0xB4)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                        DataCenter._MainWindow.Device_Mouse_GM51.MacroData_temp5[i][j] = DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j];
                }
            }
        }
        /// <summary>
        /// Loads an exported macro file. It decrypts it, checks that field 0 is this model, and
        /// copies the byte fields into MacroData before listing them. Any exception while
        /// decrypting or parsing shows StringDataError instead.
        /// </summary>
        private void Button_Macro_Import_Click(object sender, RoutedEventArgs e)
        {

            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            Nullable<bool> result = openFileDialog1.ShowDialog();
            if (result == true)
            {
                using (FileStream Fs = File.OpenRead(openFileDialog1.FileName))
                {
                    byte[] dataFile = new byte[Fs.Length];
                    Fs.Read(dataFile, 0, dataFile.Length);
                    try
                    {
                    string converStr = CryptorEngine.Decrypt(Encoding.UTF8.GetString(dataFile, 0, dataFile.Length), true);
                    String[] Datastring = converStr.Split(',');
                    if (Datastring[0] != Convert.ToString(DataCenter._MainWindow.MouseType))
                    {
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        return;
                    }

                    HookHandle.Mouse_MacroAllStepList.Clear();
                    HookHandle.Mouse_myStringLists.Clear();
                    for (int i = 0; i < 30; i++) Array.Clear(DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i], 0, 40);
                    // Length field: the step count at export time, parsed as a byte.
                    int data_Length = Convert.ToByte(Datastring[1]);
                    int cnt = 0;
                    for (int i = 0; i < 30; i++)
                    {
                        for (int j = 0; j < 40; j++)
                        {
                            // Copies while cnt / 4 ≤ length, i.e. (length + 1) × 4 bytes; a length
                            // of 3 copies fields 2–17. The break ends only the inner loop, but
                            // every later row breaks at once too, because cnt no longer grows.
                            if ((cnt / 4) > data_Length)
                            {
                                break;
                            }
                            else
                                DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j] = Convert.ToByte(Datastring[2 + cnt]);
                            cnt++;
                        }

                    }
                    // ShowMacro lists the copied bytes, rebuilding both step lists.
                    ShowMacro();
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
        /// Rebuilds the step lists from MacroData, the reverse of GM51_MacroData; it appends, and
        /// callers clear the lists first. It walks the 4-byte slots in order and stops at the first
        /// whose second byte is not 0x3C or 0x5C, skipping slots with code 0x00 or 0xFF. Each
        /// step's delay is the previous listed step's bytes 2–3 halved, and the first step gets 0;
        /// bytes 200 and 0 before a step give it 100 ms.
        /// </summary>
        private void ShowMacro()
        {
            bool ExitFlag = false;
            int ListAmount = 0;
            int _dtime = 0;
            for (int i = 0; i < 30; i++)
            {
                for (int j = 0; j < 40; j = j + 4)
                {
                    if (DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j + 1] != 0x3c && DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j + 1] != 0x5c)//位置+1為press or release
                    {
                        ExitFlag = true;
                        break;
                    }
                    else
                    {
                        if (DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j] != 0x00 && DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j] != 0xff)
                        {
                            HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                            HookHandle.GM51WHIDCode = DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j];
                            if (DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j + 1] == 0x5c)//release
                            {
                                HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                                HookHandle.Mouse_isdown = false;
                            }
                            else if (DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j + 1] == 0x3c)//press
                            {
                                HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                                HookHandle.Mouse_isdown = true;
                            }
                            HookHandle.MacroOneStep_Mouse._delaytime = _dtime;
                            ListAmount++;
                            // Codes 0xB0–0xB4 are named as mouse buttons; other codes are looked
                            // up as keyboard HID codes.
                            switch (HookHandle.GM51WHIDCode)
                            {
                                case 0xB0:
                                    HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonL") as string);
                                    break;
                                case 0xB1:
                                    HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonR") as string);
                                    break;
                                case 0xB2:
                                    HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonM") as string);
                                    break;
                                case 0xB3:
                                    HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonX1") as string);
                                    break;
                                case 0xB4:
                                    HookHandle.Mouse_keyString += (TryFindResource("T_String_ButtonX2") as string);
                                    break;
                                default:
                                    HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.GM51WHIDCode);
                                    break;
                            }
                            HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;


                            HookHandle.MacroOneStep_Mouse.index = ListAmount;
                            HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM51WHIDCode;
                            HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                            HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                            HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                            HookHandle.Mouse_myStringLists.Add(_dtime.ToString());
                            HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                            // The delay read here belongs to the next step, so it is held until
                            // the next slot is listed.
                            _dtime = (DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j + 2] + (DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j + 3] * 256)) / 2;
                            HookHandle.MacroOneStep_Mouse = null;
                        }
                    }

                }
                if (ExitFlag)
                    return;
            }
        }
        /// <summary>
        /// Writes the current steps to an encrypted text file: the model name, the step count, then
        /// all 1200 MacroData bytes, each followed by a comma. An existing file is made writable
        /// and deleted before writing.
        /// </summary>
        private void Button_Macro_Export_Click(object sender, RoutedEventArgs e)
        {
            string exportData; //原先的MacroData是一個二維陣列，寫錄Mouse Data
            SaveFileDialog sdg = new SaveFileDialog();
            sdg.FileName = "Macro";
            // GM51MacroData on the device object is used as the text buffer for building the
            // export.
            DataCenter._MainWindow.Device_Mouse_GM51.GM51MacroData = Convert.ToString(DataCenter._MainWindow.MouseType) + ",";
            GM51_MacroData();
            DataCenter._MainWindow.Device_Mouse_GM51.GM51MacroData = DataCenter._MainWindow.Device_Mouse_GM51.GM51MacroData + DataCenter._MainWindow.Device_Mouse_GM51.GM51MacroLength.ToString() + ",";
            for (int i = 0; i < 30; i++)
                for (int j = 0; j < 40; j++)
                    DataCenter._MainWindow.Device_Mouse_GM51.GM51MacroData = DataCenter._MainWindow.Device_Mouse_GM51.GM51MacroData + DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j].ToString() + ",";
            exportData = DataCenter._MainWindow.Device_Mouse_GM51.GM51MacroData;
            sdg.DefaultExt = ".txt";
            sdg.Filter = "Text documents (.txt)|*.txt";
            Nullable<bool> result = sdg.ShowDialog();
            if (result == true)
            {
                if (File.Exists(sdg.FileName))
                {
                    File.SetAttributes(sdg.FileName, FileAttributes.Normal);
                    File.Delete(sdg.FileName);
                }
                File.WriteAllText(sdg.FileName, CryptorEngine.Encrypt(exportData, true));
            }
        }
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Hides the caret border when a text box loses focus.
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;//Hidden
        }

        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the delay box selects the assign-delay option.
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bPressShift = false;
        }

        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
                e.Handled = true;
        }

        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// A digit-only string that fails to parse is too large for int, e.g. "99999999999", and
        /// becomes "16000".
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TextBox_AssignDelayTime.Text == "")
                TextBox_AssignDelayTime.Text = "0";
            else
            {
                // The assigned delay is kept within 16000 ms, the same cap used when recording.
                // Text that is not a number is reset to "0".
                if (!int.TryParse(TextBox_AssignDelayTime.Text, out int delayValue)) TextBox_AssignDelayTime.Text = Array.TrueForAll(TextBox_AssignDelayTime.Text.ToCharArray(), char.IsDigit) ? "16000" : "0";
                else if (delayValue > 16000)
                    TextBox_AssignDelayTime.Text = "16000";
            }
        }
        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Allows numeric input only. Digits on either row or the keypad, Backspace, Delete and the
        /// Left and Right arrows pass. Every other key is blocked, and so is every key while Shift
        /// is held.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bPressShift = true;
            if (!bPressShift)
            {
                if (((e.Key >= Key.D0 && e.Key <= Key.D9)
                    || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                    || (e.ImeProcessedKey >= Key.NumPad0 && e.ImeProcessedKey <= Key.NumPad9)
                    || e.Key == Key.Back || e.Key == Key.Delete
                    || e.Key == Key.Left || e.Key == Key.Right))
                {

                }
                else
                    e.Handled = true;
            }
            else
                e.Handled = true;
        }
        #endregion

    }
}
