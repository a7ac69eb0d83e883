using Microsoft.Win32;
using Newtonsoft.Json;
using SharpDX.XInput;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_ForceProW.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_ForceProW : UserControl
    {
        private enum _DevicePID_LG 
        {
            /// <summary>
            /// Product IDs of the supported pads, one per hardware variant.
            /// </summary>
            FORCEPRO_W = 0xC287,
            FORCEPRO_W_STALKER2 = 0xC28F

        }
        /// <summary>
        /// These values are written to MessageCenterAPI.Page_Mode and compared as plain numbers in
        /// UserControl_Loaded (1 mapping, 2 stick, 3 trigger, 4 vibration, 5 power), so the
        /// numbers, not the declaration order, are the contract. Renumbering one means changing
        /// both places.
        /// </summary>
        private enum _CenterMode
        {
            InfoPage = 0,
            MappingPage = 1,
            VibrationPage = 4,
            StickPage = 2,
            TriggerPage = 3,
            PowerPage = 5,
        }

        private enum _Rename
        {
            Info = 0,
            Setting = 1,
            Power = 2,
            Vibration = 3,
            ProC1 = 4,
            Stick = 5,
            Trigger = 6,
            Return = 7
        }

        // Another version's set-up: nothing calls these three, and they need helpers that exist nowhere.
#if OTHER_VERSION_LAYOUT_HOOKS
        /// <summary>
        /// Wires every control on the panel once. The info-page shortcut buttons reuse the tab
        /// handlers, and those handlers ignore sender and args, so a shortcut click behaves exactly
        /// like selecting the tab.
        /// </summary>
        private void Hook_Layout_Events()
        {
            Loaded += UserControl_Loaded;
            Unloaded += UserControl_Unloaded;

            RadioButton_INFO.Checked += RadioButton_INFO_Click;
            RadioButton_MAPPING.Checked += RadioButton_MAPPING_Click;
            RadioButton_VIBRATION.Checked += RadioButton_VIBRATION_Click;
            RadioButton_STICK.Checked += RadioButton_STICK_Click;
            RadioButton_TRIGGER.Checked += RadioButton_TRIGGER_Click;
            Button_Close.Click += Button_Close_Click;
            ComboBox_Profile.SelectionChanged += ComboBox_Profile_SelectionChanged;

            // Info page
            INFO_Calibrate_Button.Click += INFO_Calibrate_Button_Click;
            INFO_AutoCalibration_Checkbox.Checked += INFO_AutoCalibration_Checkbox_Checked;
            INFO_AutoCalibration_Checkbox.Unchecked += INFO_AutoCalibration_Checkbox_Unchecked;
            INFO_Testing_Button.Click += INFO_Testing_Button_Click;
            foreach (Button button in new[] { INFO_LeftStick_Button, INFO_RightStick_Button })
            {
                button.MouseEnter += INFO_Stick_Button_MouseEnter;
                button.MouseLeave += INFO_Stick_Image_MouseLeave;
                // Clicking a stick picture on the info page opens the stick tab.
                button.Click += RadioButton_STICK_Click;
            }
            foreach (Button button in new[] { INFO_LeftTrigger_Button, INFO_RightTrigger_Button })
            {
                button.MouseEnter += INFO_Trigger_Button_MouseEnter;
                button.MouseLeave += INFO_Trigger_Button_MouseLeave;
                button.Click += RadioButton_TRIGGER_Click;
            }
            foreach (Button button in new[] {
                INFO_RightImpulseTrigger_Button,
                INFO_LeftImpulseTrigger_Button,
                INFO_RightImpulseMotor_Button,
                INFO_LeftImpulseMotor_Button})
            {
                button.MouseEnter += INFO_Impulse_Button_MouseEnter;
                button.MouseLeave += INFO_Impulse_Button_MouseLeave;
                button.Click += RadioButton_VIBRATION_Click;
            }
            foreach (Button button in new[] { INFO_RightMapping_Button, INFO_LeftMapping_Button })
            {
                button.MouseEnter += INFO_Mapping_Button_MouseEnter;
                button.MouseLeave += INFO_Mapping_Button_MouseLeave;
                button.Click += RadioButton_MAPPING_Click;
            }

            // Mapping page
            ComboBox_M1.SelectionChanged += ComboBox_M1_SelectionChanged;
            ComboBox_M1_ButtonMap.SelectionChanged += ComboBox_M1_ButtonMap_SelectionChanged;
            ComboBox_M1_StickMap.SelectionChanged += ComboBox_M1_StickMap_SelectionChanged;
            ComboBox_M2.SelectionChanged += ComboBox_M2_SelectionChanged;
            ComboBox_M2_ButtonMap.SelectionChanged += ComboBox_M2_ButtonMap_SelectionChanged;
            ComboBox_M2_StickMap.SelectionChanged += ComboBox_M2_StickMap_SelectionChanged;
            ComboBox_M3.SelectionChanged += ComboBox_M3_SelectionChanged;
            ComboBox_M3_ButtonMap.SelectionChanged += ComboBox_M3_ButtonMap_SelectionChanged;
            ComboBox_M3_StickMap.SelectionChanged += ComboBox_M3_StickMap_SelectionChanged;
            ComboBox_M4.SelectionChanged += ComboBox_M4_SelectionChanged;
            ComboBox_M4_ButtonMap.SelectionChanged += ComboBox_M4_ButtonMap_SelectionChanged;
            ComboBox_M4_StickMap.SelectionChanged += ComboBox_M4_StickMap_SelectionChanged;
            Button_Mapping_Default.Click += Button_Mapping_Default_Click;

            // Vibration page
            Slider_LeftImpluseTrigger.ValueChanged += Slider_LeftImpluseTrigger_ValueChanged;
            // All four vibration sliders share one mouse-up handler, while each has its own
            // ValueChanged handler.
            Slider_LeftImpluseTrigger.PreviewMouseLeftButtonUp += Slider_Trigger_PreviewMouseLeftButtonUp;
            Slider_LeftRumbleMotor.ValueChanged += Slider_LeftRumbleMotor_ValueChanged;
            Slider_LeftRumbleMotor.PreviewMouseLeftButtonUp += Slider_Trigger_PreviewMouseLeftButtonUp;
            Slider_RightImpluseTrigger.ValueChanged += Slider_RightImpluseTrigger_ValueChanged;
            Slider_RightImpluseTrigger.PreviewMouseLeftButtonUp += Slider_Trigger_PreviewMouseLeftButtonUp;
            Slider_RightRumbleMotor.ValueChanged += Slider_RightRumbleMotor_ValueChanged;
            Slider_RightRumbleMotor.PreviewMouseLeftButtonUp += Slider_Trigger_PreviewMouseLeftButtonUp;
            foreach (TextBox box in new[] {
                Slider_LeftImpluseTrigger_Valuebox,
                Slider_LeftRumbleMotor_Valuebox,
                Slider_RightImpluseTrigger_Valuebox,
                Slider_RightRumbleMotor_Valuebox,
                Slider_DeadZone_Valuebox,
                Slider_OuterThreshold_Valuebox})
            {
                // The six value boxes share one set of input, focus and selection handlers, so any
                // change there affects the vibration boxes and the stick boxes alike.
                box.PreviewTextInput += MyTextBox_PreviewTextInput;
                box.PreviewKeyDown += MyTextBox_PreviewKeyDown;
                box.GotFocus += Slider_Valuebox_GotFocus;
                box.SelectionChanged += Slider_Valuebox_SelectionChanged;
                box.LostFocus += Slider_Valuebox_LostFocus;
            }
            Button_Trigger_Basic.Click += Button_Trigger_Basic_Click;
            Button_Trigger_Default.Click += Button_Trigger_Default_Click;

            // Stick page
            STICK_Button_Left.Checked += STICK_Button_Left_Checked;
            STICK_Button_Right.Checked += STICK_Button_Right_Checked;
            STICK_ComboBox_Mode.SelectionChanged += STICK_ComboBox_Mode_SelectionChanged;
            STICK_Slider_DeadZone.PreviewMouseLeftButtonUp += STICK_Slider_DeadZone_PreviewMouseLeftButtonUp;
            // The dead-zone slider's ValueChanged is routed to a handler named PreviewDragOver,
            // and its mouse-up has a separate handler.
            STICK_Slider_DeadZone.ValueChanged += STICK_Slider_DeadZone_PreviewDragOver;
            STICK_Slider_OuterThreshold.ValueChanged += STICK_Slider_OuterThreshold_ValueChanged;
            STICK_InvertX_checkbox.Checked += STICK_InvertX_checkbox_Checked;
            STICK_InvertX_checkbox.Unchecked += STICK_InvertX_checkbox_Unchecked;
            STICK_InvertY_checkbox.Checked += STICK_InvertY_checkbox_Checked;
            STICK_InvertY_checkbox.Unchecked += STICK_InvertY_checkbox_Unchecked;
            Button_STICK_Default.Click += Button_STICK_Default_Click;

            // Trigger page
            Trigger_Sync_Left_checkbox.Checked += Trigger_Sync_Left_checkbox_Checked;
            Trigger_Sync_Left_checkbox.Unchecked += Trigger_Sync_Left_checkbox_Unchecked;
            Trigger_Sync_Right_checkbox.Checked += Trigger_Sync_Right_checkbox_Checked;
            Trigger_Sync_Right_checkbox.Unchecked += Trigger_Sync_Right_checkbox_Unchecked;
            Button_TriggerPage_Default.Click += Button_TriggerPage_Default_Click;

            // Power page
            CheckBox_LowbatteryOSD.Checked += CheckBox_LowbatteryOSD_Checked;
            CheckBox_LowbatteryOSD.Unchecked += CheckBox_LowbatteryOSD_Unchecked;
            Button_OSDOpacitySetting.Click += Button_OSDOpacitySetting_Click;
            Button_OSDAlertSetting.Click += Button_OSDAlertSetting_Click;
            Timebox_30.PreviewKeyDown += Timebox_PreviewKeyDown;
            Timebox_30.GotFocus += Timebox_30_GotFocus;
            Timebox_30.LostFocus += Timebox_30_LostFocus;
            Timebox_30.SelectionChanged += Timebox_30_SelectionChanged;
            Timebox_20.PreviewKeyDown += Timebox_PreviewKeyDown;
            Timebox_20.GotFocus += Timebox_20_GotFocus;
            Timebox_20.LostFocus += Timebox_20_LostFocus;
            Timebox_20.SelectionChanged += Timebox_20_SelectionChanged;
            Timebox_10.PreviewKeyDown += Timebox_PreviewKeyDown;
            Timebox_10.GotFocus += Timebox_10_GotFocus;
            Timebox_10.LostFocus += Timebox_10_LostFocus;
            Timebox_10.SelectionChanged += Timebox_10_SelectionChanged;
            Slider_OSD_Opacity.ValueChanged += Slider_OSD_Opacity_ValueChanged;

            // Rename
            Button_Rename.Checked += Button_Rename_Checked;
            Button_Rename.Unchecked += Button_Rename_Unchecked;
            TextBox_Rename.SelectionChanged += TextBox_Rename_SelectionChanged;
            TextBox_Rename.GotFocus += TextBox_Rename_GotFocus;
            TextBox_Rename.PreviewKeyDown += TextBox_Rename_PreviewKeyDown;
            // PreviewExecuted sees routed commands such as paste before the TextBox runs them.
            // This lets the rename box act on clipboard input, which plain key handlers do not
            // catch.
            TextBox_Rename.AddHandler(CommandManager.PreviewExecutedEvent, new ExecutedRoutedEventHandler(TextBox_Rename_PreviewExecuted));
            TextBox_Rename.PreviewMouseRightButtonUp += TextBox_Rename_PreviewMouseRightButtonUp;
            TextBox_Rename.LostFocus += TextBox_Rename_LostFocus;

            // Calibration and test panels
            Manual_Calibration_Canvas.IsVisibleChanged += Manual_Calibration_Gamepad_IsVisibleChanged;
            Manual_Calibration_Fail_Canvas.IsVisibleChanged += Manual_Calibration_Gamepad_IsVisibleChanged;
            Manual_Calibration_Success_Canvas.IsVisibleChanged += Manual_Calibration_Gamepad_IsVisibleChanged;
            Auto_Calibration_Canvas.IsVisibleChanged += Manual_Calibration_Gamepad_IsVisibleChanged;
            Manual_Calibration_Button_Cancel.Click += Manual_Calibration_Button_Cancel_Click;
            Manual_Calibration_Button_Fail_Cancel.Click += Manual_Calibration_Button_Fail_Cancel_Click;
            Manual_Calibration_Button_Fail_Retry.Click += Manual_Calibration_Button_Fail_Retry_Click;
            Auto_Calibration_Cancel.Click += Auto_Calibration_Cancel_Click;
            Auto_Calibration_OK.Click += Auto_Calibration_OK_Click;
            Button_Cancel.Click += Button_Cancel_Click;
            Button_Retry.Click += Button_Retry_Click;
        }
#endif

#if OTHER_VERSION
        /// <summary>
        /// Loaded can fire more than once for the same control, for example when it is re-parented.
        /// Every step here must therefore be safe to repeat.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The mapping file is loaded or repaired first, so LGSetting_Mapping holds at least
            // four rows before any mapping combo box is refreshed.
            Init_LG_mapping_Json();
            // Any vibration snapshot timer left from an earlier visit is stopped. Only the
            // vibration tab starts it again.
            Mem_Vibration_timer_Stop();
            // With a STALKER2 device the profile selector is hidden.
            if (App.STALKER2_Device != null)
            {
                ComboBox_Profile.Visibility = Visibility.Collapsed;
            }
            else
            {
                ComboBox_Profile.Visibility = Visibility.Visible;
            }
            // 使用窗口的Dispatcher啟動計時器
            App.MainWindow.GetDispatcher().BeginInvoke(new Action(StartTimer), DispatcherPriority.ApplicationIdle);

            // 訂閱 MessageCenterAPI 中的 PropertyChanged 事件
            MessageCenterAPI.PropertyChanged += MessageCenterAPI_PropertyChanged;

            CalcVibrationStatus(-1, -1);
            GamepadcheckTimer_Start();
            LOD_Image();

            // if user should connect connector wire.
            if (ConnectHintDisable == false)
            {
                // After the first load the connect hint stays disabled.
                ConnectHintDisable = true;
            }



            // Restores the tab recorded in Page_Mode. Setting IsChecked raises Checked, which runs
            // the matching tab handler. Mode 5 (power) has no tab button, so nothing is checked
            // for it. Any other value falls back to the info tab.
            if (Page_Mode == 3)
            {
                RadioButton_TRIGGER.IsChecked = true;
            }
            else if (Page_Mode == 2)
            {
                RadioButton_STICK.IsChecked = true;
            }
            else if (Page_Mode == 1)
            {
                RadioButton_MAPPING.IsChecked = true;
            }
            else if (Page_Mode == 4)
            {
                RadioButton_VIBRATION.IsChecked = true;
            }
            else if (Page_Mode == 5)
            {
                
                
            }
            else
            {
                RadioButton_INFO.IsChecked = true;
            }
        }
#endif
        // Another version's set-up: nothing calls these three, and they need helpers that exist nowhere.
#if OTHER_VERSION_LAYOUT_HOOKS
        /// <summary>
        /// Fills each image pair for the connected device. The trigger page passes its left and
        /// right images as the pair.
        /// </summary>
        private void LOD_Image()
        {
            UC_Gaming_Gear.Get_Product_Image(Image_Vibration, Image_Vibration_STALKER2, false);
            UC_Gaming_Gear.Get_Product_Image(STICK_DeviceImgae, STICK_DeviceImgae_STALKER2, false);
            // The trigger page passes its left and right images as the pair.
            UC_Gaming_Gear.Get_Product_Image(Trtgger_DeviceImage_Left, Trtgger_DeviceImage_Right, false);
        }
#endif

        // Another version's set-up: nothing calls these three, and they need helpers that exist nowhere.
#if OTHER_VERSION_LAYOUT_HOOKS
        /// <summary>
        /// Loads the M1–M4 macro mappings from LGSetting_Mapping.json, creating or repairing the
        /// file as needed. Each row holds six strings: "FF", the combo box name, three numeric
        /// strings, and "0". The file is replaced with the defaults when it cannot be read, has
        /// fewer than four rows, or any of its first four rows has fewer than six fields.
        /// </summary>
        private void Init_LG_mapping_Json()
        {
            // This is a verbatim string, so all four backslash characters stay in the path.
            String Path = UC_Gaming_Gear.FW_path + @"\\\\LGSetting_Mapping.json";
            FileInfo F = new FileInfo(Path);
            if (!F.Exists)
            {
                // When the file is missing, an empty list is written first so the read below has a
                // file to open. A failure here is swallowed, and the read's null result then
                // triggers the defaults.
                try
                {
                    LGSetting_Mapping = new List<List<String>>();
                    UC_Gaming_Gear.Write_to_config_batch_list_file(LGSetting_Mapping, Path);
                    Debug.Print("ssss");
                }
                catch
                {

                }
            }
            var data = UC_Gaming_Gear.Read_from_config_batch_file(Path);

            // Default rows. These must match the rows appended further down, or a repaired file
            // and a fresh file will differ.
            List<List<String>> Demo_example = new List<List<String>>();
            Demo_example.Add(new List<string>(new string[] { "FF", "ComboBox_M1", "1", "2", "3", "0" }));
            Demo_example.Add(new List<string>(new string[] { "FF", "ComboBox_M2", "24", "26", "28", "0" }));
            Demo_example.Add(new List<string>(new string[] { "FF", "ComboBox_M3", "33", "35", "37", "0" }));
            Demo_example.Add(new List<string>(new string[] { "FF", "ComboBox_M4", "42", "44", "46", "0" }));

            if (data == null)
            {
                LGSetting_Mapping = Demo_example;
                UC_Gaming_Gear.Write_to_config_batch_list_file(LGSetting_Mapping, Path);
            }
            else
            {
                LGSetting_Mapping = data;

                // Rows beyond the fourth are kept as read. Only the first four are checked for
                // length.
                if (data.Count < 4)
                {
                    LGSetting_Mapping = Demo_example;
                    UC_Gaming_Gear.Write_to_config_batch_list_file(LGSetting_Mapping, Path);
                }
                else
                {
                    for (int i = 0; i < 4; i++)
                    {
                        // One short row replaces the whole list with the defaults, not just that
                        // row, so custom values in the other rows are lost.
                        if (data[i].Count < 6)
                        {
                            LGSetting_Mapping = Demo_example;
                            UC_Gaming_Gear.Write_to_config_batch_list_file(LGSetting_Mapping, Path);
                        }
                    }
                }
            }

            // Pads the list up to four default rows in M1–M4 order.
            if (LGSetting_Mapping.Count < 4)
            {
                for (int i = 0; i < 4; i++)
                {
                    switch (i)
                    {
                        case 0:
                            LGSetting_Mapping.Add(new List<string>(new string[] { "FF", "ComboBox_M1", "1", "2", "3", "0" }));
                            break;
                        case 1:
                            LGSetting_Mapping.Add(new List<string>(new string[] { "FF", "ComboBox_M2", "24", "26", "28", "0" }));
                            break;
                        case 2:
                            LGSetting_Mapping.Add(new List<string>(new string[] { "FF", "ComboBox_M3", "33", "35", "37", "0" }));
                            break;
                        case 3:
                            LGSetting_Mapping.Add(new List<string>(new string[] { "FF", "ComboBox_M4", "42", "44", "46", "0" }));
                            break;
                    }
                }
                UC_Gaming_Gear.Write_to_config_batch_list_file(LGSetting_Mapping, Path);

            }
        }
#endif
        private static void HideHint(Border Target)
        {
            Target.Visibility = Visibility.Collapsed;
        }
        private static void ShowHint(Border Target)
        {
            Target.Visibility = Visibility.Visible;
        }
        /// <summary>
#if OTHER_VERSION
        /// Shows the info tab. Each tab handler follows the same pattern: hide the other hints,
        /// reset every header and shortcut style to Normal, show one canvas, set Page_Mode, and
        /// hide all carets. The info tab is the only one that enables rename.
        /// </summary>
        private void RadioButton_INFO_Click(object sender, RoutedEventArgs e)
        {
            #region
            // 隐藏所有 Hint
            HideHint(Stick_Hint);
            HideHint(Trigger_Hint);
            HideHint(Vibration_Hint);
            HideHint(Mapping_Hint);
            HideHint(Power_Hint_W);
            // Setting IsChecked here is needed when this handler is reached from a Button click.
            // When it is reached from Checked, the value is already true and WPF raises no second
            // Checked.
            RadioButton_INFO.IsChecked = true;
            foreach (Control button in new Control[] {
                RadioButton_INFO,
                INFO_LeftStick_Button,INFO_RightStick_Button,
                RadioButton_MAPPING,
                RadioButton_VIBRATION,
                RadioButton_STICK,
                RadioButton_TRIGGER,INFO_LeftTrigger_Button,INFO_RightTrigger_Button})
            {
                button.SetResourceReference(RadioButton.StyleProperty, "Style.RadioButton.Device.Header.Normal");
            }
            foreach (Button button in new[] {
                INFO_RightImpulseTrigger_Button,
                INFO_LeftImpulseTrigger_Button,
                INFO_RightImpulseMotor_Button,
                INFO_LeftImpulseMotor_Button})
            {
                button.SetResourceReference(RadioButton.StyleProperty, "Style.RadioButton.INFO.ImpulseTrigger.Normal");
            }
            foreach (Button button in new[] {

                INFO_RightMapping_Button,
                INFO_LeftMapping_Button})
            {
                button.SetResourceReference(RadioButton.StyleProperty, "Style.RadioButton.INFO.ImpulseTrigger.Normal");
            }
            #endregion
            // Center UI Panel
            Canvas_INFO.Visibility = Visibility.Visible;
            #region
            Canvas_MAPPING.Visibility = Visibility.Collapsed;
            Canvas_VIBRATION.Visibility = Visibility.Collapsed;
            Canvas_STICK.Visibility = Visibility.Collapsed;
            Canvas_TRIGGER.Visibility = Visibility.Collapsed;
            Canvas_POWER.Visibility = Visibility.Collapsed;

            #endregion
            // Page_Mode is shared state read by UserControl_Loaded, so it decides which tab a
            // reload returns to.
            MessageCenterAPI.Page_Mode = (int)_CenterMode.InfoPage;

            #region
            // Sync Text Set Style 
            Device_Name_Textblock.Foreground = UC_Gaming_Gear.Color_007AD9;
            Caret_TL.Visibility = Visibility.Collapsed;
            Caret_TR.Visibility = Visibility.Collapsed;
            Caret_BL.Visibility = Visibility.Collapsed;
            Caret_BR.Visibility = Visibility.Collapsed;
            Caret_DeadZone.Visibility = Visibility.Collapsed;
            Caret_OuterThreshold.Visibility = Visibility.Collapsed;
            #endregion

            
            // Rename is possible only from the info tab. Every other tab disables both controls.
            Button_Rename.IsEnabled = true;
            TextBox_Rename.IsEnabled = true;

        }
        /// <summary>
        /// Shows the mapping tab and refreshes the four macro slots from their current selections.
        /// </summary>
        private void RadioButton_MAPPING_Click(object sender, RoutedEventArgs e)
        {
            #region
            HideHint(Stick_Hint);
            HideHint(Trigger_Hint);
            HideHint(Vibration_Hint);
            HideHint(Power_Hint_W);
            RadioButton_MAPPING.IsChecked = true;
            // Reach Style
            foreach (Control button in new Control[] { RadioButton_INFO,
                INFO_LeftStick_Button,INFO_RightStick_Button,

                RadioButton_MAPPING,
                RadioButton_VIBRATION,
                RadioButton_STICK,
                RadioButton_TRIGGER,INFO_LeftTrigger_Button,INFO_RightTrigger_Button})
            {
                button.SetResourceReference(RadioButton.StyleProperty, "Style.RadioButton.Device.Header.Normal");
            }
            foreach (Button button in new[] {
                INFO_RightImpulseTrigger_Button,
                INFO_LeftImpulseTrigger_Button,
                INFO_RightImpulseMotor_Button,
                INFO_LeftImpulseMotor_Button})
            {
                button.SetResourceReference(RadioButton.StyleProperty, "Style.RadioButton.INFO.ImpulseTrigger.Normal");
            }
            foreach (Button button in new[] {

                INFO_RightMapping_Button,
                INFO_LeftMapping_Button})
            {
                button.SetResourceReference(RadioButton.StyleProperty, "Style.RadioButton.INFO.ImpulseTrigger.Normal");
            }

            #endregion
            // Center UI Panel
            Canvas_MAPPING.Visibility = Visibility.Visible;
            #region
            Canvas_INFO.Visibility = Visibility.Collapsed;
            Canvas_VIBRATION.Visibility = Visibility.Collapsed;
            Canvas_STICK.Visibility = Visibility.Collapsed;
            Canvas_TRIGGER.Visibility = Visibility.Collapsed;
            Canvas_POWER.Visibility = Visibility.Collapsed;
            #endregion
            
            MessageCenterAPI.Page_Mode = (int)_CenterMode.MappingPage;
            #region
            // Sync Text Set Style 
            Device_Name_Textblock.Foreground = UC_Gaming_Gear.Color_007AD9;
            Caret_TL.Visibility = Visibility.Collapsed;
            Caret_TR.Visibility = Visibility.Collapsed;
            Caret_BL.Visibility = Visibility.Collapsed;
            Caret_BR.Visibility = Visibility.Collapsed;
            Caret_DeadZone.Visibility = Visibility.Collapsed;
            Caret_OuterThreshold.Visibility = Visibility.Collapsed;
            #endregion

            
            Button_Rename.IsEnabled = false;
            TextBox_Rename.IsEnabled = false;

            // The handlers are called with null sender and args, so they must not read either one.
            ComboBox_M1_SelectionChanged(null, null);
            ComboBox_M2_SelectionChanged(null, null);
            ComboBox_M3_SelectionChanged(null, null);
            ComboBox_M4_SelectionChanged(null, null);
        }
        /// <summary>
        /// Shows the vibration tab and starts the periodic vibration handling.
        /// </summary>
        private void RadioButton_VIBRATION_Click(object sender, RoutedEventArgs e)
        {
            #region
            HideHint(Stick_Hint);
            HideHint(Trigger_Hint);

            HideHint(Mapping_Hint);
            HideHint(Power_Hint_W);
            RadioButton_VIBRATION.IsChecked = true;
            // Reach Style
            foreach (Control button in new Control[] { RadioButton_INFO,
                INFO_LeftStick_Button,INFO_RightStick_Button,
                RadioButton_MAPPING,
                RadioButton_VIBRATION,
                RadioButton_STICK,
                RadioButton_TRIGGER,INFO_LeftTrigger_Button,INFO_RightTrigger_Button})
            {
                button.SetResourceReference(RadioButton.StyleProperty, "Style.RadioButton.Device.Header.Normal");
            }
            foreach (Button button in new[] {
                INFO_RightImpulseTrigger_Button,
                INFO_LeftImpulseTrigger_Button,
                INFO_RightImpulseMotor_Button,
                INFO_LeftImpulseMotor_Button})
            {
                button.SetResourceReference(RadioButton.StyleProperty, "Style.RadioButton.INFO.ImpulseTrigger.Normal");
            }
            foreach (Button button in new[] {

                INFO_RightMapping_Button,
                INFO_LeftMapping_Button})
            {
                button.SetResourceReference(RadioButton.StyleProperty, "Style.RadioButton.INFO.ImpulseTrigger.Normal");
            }


            #endregion
            // Center UI Panel
            Canvas_VIBRATION.Visibility = Visibility.Visible;
            #region
            Canvas_INFO.Visibility = Visibility.Collapsed;
            Canvas_MAPPING.Visibility = Visibility.Collapsed;
            Canvas_STICK.Visibility = Visibility.Collapsed;
            Canvas_TRIGGER.Visibility = Visibility.Collapsed;
            Canvas_POWER.Visibility = Visibility.Collapsed;
            #endregion
            MessageCenterAPI.Page_Mode = (int)_CenterMode.VibrationPage;
            #region
            // Sync Text Set Style 
            Device_Name_Textblock.Foreground = UC_Gaming_Gear.Color_007AD9;

            Caret_TL.Visibility = Visibility.Collapsed;
            Caret_TR.Visibility = Visibility.Collapsed;
            Caret_BL.Visibility = Visibility.Collapsed;
            Caret_BR.Visibility = Visibility.Collapsed;
            Caret_DeadZone.Visibility = Visibility.Collapsed;
            Caret_OuterThreshold.Visibility = Visibility.Collapsed;
            #endregion
            
            Button_Rename.IsEnabled = false;
            TextBox_Rename.IsEnabled = false;


            // Strong motor maps to the left value and weak motor to the right. The snapshot is
            // taken before the timer starts so the timer begins from current values.
            Mem_Vibration_Left_Trigger = MessageCenterAPI.Strong_Motor_Sliders;

            Mem_Vibration_Right_Trigger = MessageCenterAPI.Weak_Motor_Sliders;


            Mem_Vibration_timer_Start();
        }
        /// <summary>
        /// Shows the stick tab. The stick hint is left as it is.
        /// </summary>
        private void RadioButton_STICK_Click(object sender, RoutedEventArgs e)
        {
            #region
            HideHint(Trigger_Hint);
            HideHint(Vibration_Hint);
            HideHint(Mapping_Hint);
            HideHint(Power_Hint_W);
            RadioButton_STICK.IsChecked = true;
            // Reach Style
            foreach (Control button in new Control[] { RadioButton_INFO,
                INFO_LeftStick_Button,INFO_RightStick_Button,

                RadioButton_MAPPING,
                RadioButton_VIBRATION,
                RadioButton_STICK,
                RadioButton_TRIGGER,INFO_LeftTrigger_Button,INFO_RightTrigger_Button})
            {
                button.SetResourceReference(RadioButton.StyleProperty, "Style.RadioButton.Device.Header.Normal");
            }
            foreach (Button button in new[] {
                INFO_RightImpulseTrigger_Button,
                INFO_LeftImpulseTrigger_Button,
                INFO_RightImpulseMotor_Button,
                INFO_LeftImpulseMotor_Button})
            {
                button.SetResourceReference(RadioButton.StyleProperty, "Style.RadioButton.INFO.ImpulseTrigger.Normal");
            }
            foreach (Button button in new[] {

                INFO_RightMapping_Button,
                INFO_LeftMapping_Button})
            {
                button.SetResourceReference(RadioButton.StyleProperty, "Style.RadioButton.INFO.ImpulseTrigger.Normal");
            }
            #endregion
            // Center UI Panel
            Canvas_STICK.Visibility = Visibility.Visible;
            #region
            Canvas_MAPPING.Visibility = Visibility.Collapsed;
            Canvas_INFO.Visibility = Visibility.Collapsed;
            Canvas_VIBRATION.Visibility = Visibility.Collapsed;

            Canvas_TRIGGER.Visibility = Visibility.Collapsed;
            Canvas_POWER.Visibility = Visibility.Collapsed;
            #endregion
            
            MessageCenterAPI.Page_Mode = (int)_CenterMode.StickPage;
            #region
            // Sync Text Set Style 
            Device_Name_Textblock.Foreground = UC_Gaming_Gear.Color_007AD9;
            Caret_TL.Visibility = Visibility.Collapsed;
            Caret_TR.Visibility = Visibility.Collapsed;
            Caret_BL.Visibility = Visibility.Collapsed;
            Caret_BR.Visibility = Visibility.Collapsed;
            Caret_DeadZone.Visibility = Visibility.Collapsed;
            Caret_OuterThreshold.Visibility = Visibility.Collapsed;
            #endregion

            Button_Rename.IsEnabled = false;
            TextBox_Rename.IsEnabled = false;
        }
        /// <summary>
        /// Shows the trigger tab. The trigger hint is left as it is.
        /// </summary>
        private void RadioButton_TRIGGER_Click(object sender, RoutedEventArgs e)
        {
            #region
            HideHint(Stick_Hint);
            HideHint(Vibration_Hint);
            HideHint(Mapping_Hint);
            HideHint(Power_Hint_W);
            RadioButton_TRIGGER.IsChecked = true;
            // Reach Style
            foreach (Control button in new Control[] { RadioButton_INFO,
                INFO_LeftStick_Button,INFO_RightStick_Button,

                RadioButton_MAPPING,
                RadioButton_VIBRATION,
                RadioButton_STICK,
                RadioButton_TRIGGER,INFO_LeftTrigger_Button,INFO_RightTrigger_Button})
            {
                button.SetResourceReference(RadioButton.StyleProperty, "Style.RadioButton.Device.Header.Normal");
            }
            foreach (Button button in new[] {
                INFO_RightImpulseTrigger_Button,
                INFO_LeftImpulseTrigger_Button,
                INFO_RightImpulseMotor_Button,
                INFO_LeftImpulseMotor_Button})
            {
                button.SetResourceReference(RadioButton.StyleProperty, "Style.RadioButton.INFO.ImpulseTrigger.Normal");
            }
            foreach (Button button in new[] {

                INFO_RightMapping_Button,
                INFO_LeftMapping_Button})
            {
                button.SetResourceReference(RadioButton.StyleProperty, "Style.RadioButton.INFO.ImpulseTrigger.Normal");
            }


            #endregion
            // Center UI Panel
            Canvas_TRIGGER.Visibility = Visibility.Visible;
            #region
            Canvas_MAPPING.Visibility = Visibility.Collapsed;
            Canvas_VIBRATION.Visibility = Visibility.Collapsed;
            Canvas_STICK.Visibility = Visibility.Collapsed;
            Canvas_INFO.Visibility = Visibility.Collapsed;
            Canvas_POWER.Visibility = Visibility.Collapsed;
            #endregion
            
            MessageCenterAPI.Page_Mode = (int)_CenterMode.TriggerPage;
            #region
            // Sync Text Set Style 
            Device_Name_Textblock.Foreground = UC_Gaming_Gear.Color_007AD9;
            Caret_TL.Visibility = Visibility.Collapsed;
            Caret_TR.Visibility = Visibility.Collapsed;
            Caret_BL.Visibility = Visibility.Collapsed;
            Caret_BR.Visibility = Visibility.Collapsed;
            Caret_DeadZone.Visibility = Visibility.Collapsed;
            Caret_OuterThreshold.Visibility = Visibility.Collapsed;
            #endregion

            Button_Rename.IsEnabled = false;
            TextBox_Rename.IsEnabled = false;
        }
        /// <summary>
        /// Shows the power page. It has no tab button, so every header is set to Normal and none is
        /// checked.
        /// </summary>
        private void RadioButton_POWER_Click(object sender, RoutedEventArgs e)
        {
            #region
            HideHint(Stick_Hint);
            HideHint(Trigger_Hint);
            HideHint(Vibration_Hint);
            HideHint(Mapping_Hint);
            #endregion
            // Center UI Panel
            Canvas_POWER.Visibility = Visibility.Visible;

            #region
            Canvas_INFO.Visibility = Visibility.Collapsed;
            Canvas_MAPPING.Visibility = Visibility.Collapsed;
            Canvas_VIBRATION.Visibility = Visibility.Collapsed;
            Canvas_STICK.Visibility = Visibility.Collapsed;
            Canvas_TRIGGER.Visibility = Visibility.Collapsed;
            #endregion

            // Value 5 is what UserControl_Loaded treats as power, which is why it restores no tab.
            MessageCenterAPI.Page_Mode = (int)_CenterMode.PowerPage;

            #region
            // Style
            foreach (Control button in new Control[] {
                RadioButton_INFO,
                INFO_LeftStick_Button,INFO_RightStick_Button,
                INFO_LeftTrigger_Button,INFO_RightTrigger_Button,
                RadioButton_MAPPING,
                RadioButton_VIBRATION,
                RadioButton_STICK,
                RadioButton_TRIGGER,INFO_LeftTrigger_Button,INFO_RightTrigger_Button})
            {
                button.SetResourceReference(RadioButton.StyleProperty, "Style.RadioButton.Device.Header.Normal");
            }
            foreach (Button button in new[] {
                INFO_RightImpulseTrigger_Button,
                INFO_LeftImpulseTrigger_Button,
                INFO_RightImpulseMotor_Button,
                INFO_LeftImpulseMotor_Button})
            {
                button.SetResourceReference(RadioButton.StyleProperty, "Style.RadioButton.INFO.ImpulseTrigger.Normal");
            }
            foreach (Button button in new[] {

                INFO_RightMapping_Button,
                INFO_LeftMapping_Button})
            {
                button.SetResourceReference(RadioButton.StyleProperty, "Style.RadioButton.INFO.ImpulseTrigger.Normal");
            }

            // Sync Text Set Style 
            Device_Name_Textblock.Foreground = UC_Gaming_Gear.Color_999999;

            Caret_TL.Visibility = Visibility.Collapsed;
            Caret_TR.Visibility = Visibility.Collapsed;
            Caret_BL.Visibility = Visibility.Collapsed;
            Caret_BR.Visibility = Visibility.Collapsed;
            Caret_DeadZone.Visibility = Visibility.Collapsed;
            Caret_OuterThreshold.Visibility = Visibility.Collapsed;
            #endregion


            Button_Rename.IsEnabled = false;
            TextBox_Rename.IsEnabled = false;
        }
        /// <summary>
#endif
        /// Parses a base-16 string, for example "1A" becomes 26.0. Text that is not hex throws
        /// FormatException, and a value above 7FFFFFFF throws OverflowException.
        /// </summary>
        private static double CastHexStringtoDouble(string data)
        {
            return Convert.ToDouble(Convert.ToInt32(data, 16));
        }
#if OTHER_VERSION
        /// <summary>
        /// IS 設定校正態
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void INFO_AutoCalibration_Checkbox_Checked(object sender, RoutedEventArgs e)
        {
            // Sets the global auto-calibration flag. It is not written to the device here.
            MessageCenterAPI.Auto_Calibration = true;
        }
        /// <summary>
        /// IS 設定正常態
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void INFO_AutoCalibration_Checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            MessageCenterAPI.Auto_Calibration = false;
        }
#endif

#if OTHER_VERSION
        /// <summary>
        /// IS 左搇桿校正
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void INFO_Calibrate_Button_Click(object sender, RoutedEventArgs e)
        {
            if (ProtocolC1_Status == 2 || Force1_Status == 2 || ProW_Status == 2 || Icon1_Status == 2 ||
                Force2_Status == 2 || Nova_Status == 2 || ProW2_Status == 2 ||
                SparkPro_Status == 2 || Force2Pro_Status == 2 || Force2W_Status == 2 || Icon2_Status == 2 || Icon2Pro_Status == 2 || App.STALKER2_Device != null)
            {
                // The debug live counter is reset before a run starts.
                LiveTime_Debug = 0;
                // Calibration may start when no settings write is in progress, or when live status
                // is on even during a write. Otherwise the sending-data warning is shown.
                if (MessageCenterAPI.Setting_Write_is_Ongoing == false || MessageCenterAPI.Live_Status == true)
                {
                    LG_Stick_Manual_Calibration(0);
                }
                else
                {
                    UC_Gaming_Gear.MessageBox_Warn(
                        (String)Application.Current.FindResource("updateforcepro5device"),
                        (String)Application.Current.FindResource("sendingdata"),
                        (String)UC_Gaming_Gear.CurrentLanguageResource("Button.OK"));
                }
#endif

#if OTHER_VERSION
            }
            else
            {
                UC_Gaming_Gear.MessageBox_Warn(
                    (String)Application.Current.FindResource("updateforcepro5updatea"),
                    (String)Application.Current.FindResource("toolowversion"),
                    (String)UC_Gaming_Gear.CurrentLanguageResource("Button.OK"));
            }
        }
        /// <summary>
        /// Starts the button test (mode 3), using the same device and write-state gates as
        /// calibration.
        /// </summary>
        private void INFO_Testing_Button_Click(object sender, RoutedEventArgs e)
        {
            //  校正成功和失敗過後也會 TEST
            #region
            INFO_Testing_Button.IsEnabled = false;
            // While manual calibration is showing and its status is below 4, the test is refused.
            if (Manual_Calibration_Canvas.Visibility == Visibility.Visible && GamepadCalibration_Status < 4)
            {
                return;
            }
            #endregion
            if (ProtocolC1_Status == 2 || Force1_Status == 2 || ProW_Status == 2 || Icon1_Status == 2 ||
                Force2_Status == 2 || Nova_Status == 2 ||  ProW2_Status == 2 ||
                SparkPro_Status == 2 || Force2Pro_Status == 2 || Force2W_Status == 2 || Icon2_Status == 2 || Icon2Pro_Status == 2 || App.STALKER2_Device != null)
            {
                LiveTime_Debug = 0;
                if (MessageCenterAPI.Setting_Write_is_Ongoing == false || MessageCenterAPI.Live_Status == true)
                {
                    LG_Stick_Manual_Calibration(3);
                }
                else
                {
                    UC_Gaming_Gear.MessageBox_Warn(
                        (String)Application.Current.FindResource("updateforcepro5device"),
                        (String)Application.Current.FindResource("sendingdata"),
                        (String)UC_Gaming_Gear.CurrentLanguageResource("Button.OK"));
                }
#endif

#if OTHER_VERSION
            }
            else
            {
                UC_Gaming_Gear.MessageBox_Warn(
                    (String)Application.Current.FindResource("updateforcepro5updatea"),
                    (String)Application.Current.FindResource("toolowversion"),
                    (String)UC_Gaming_Gear.CurrentLanguageResource("Button.OK"));
            }
        }
#endif

#if OTHER_VERSION
        /// <summary>
        /// The stick button updates both its style and the related image. Leaving it undoes both.
        /// </summary>
        private void INFO_Stick_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            INFO_Stick_Button_Style_MouseEnter((Button)sender);
            INFO_Stick_Image_MouseEnter((Button)sender);
        }
        private void INFO_Trigger_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            INFO_Trigger_Button_Style_MouseEnter((Button)sender);
        }
        private void INFO_Trigger_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            INFO_Trigger_Button_Style_MouseLeave();
        }
        private void INFO_Stick_Image_MouseLeave(object sender, MouseEventArgs e)
        {
            INFO_Stick_Button_Style_MouseLeave();
            INFO_Stick_Image_MouseLeave();
        }
#endif

#if OTHER_VERSION
        private void INFO_Impulse_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            INFO_Impulse_Button_Style_MouseEnter((Button)sender);
        }
        private void INFO_Impulse_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            INFO_Impulse_Button_Style_MouseLeave();
        }
        private void INFO_Mapping_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            INFO_Mapping_Button_Style_MouseEnter((Button)sender);
        }
        private void INFO_Mapping_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            INFO_Mapping_Button_Style_MouseLeave();
        }

        /// <summary>
        /// Argument 1 is passed unchanged to LG_Mapping_Default.
        /// </summary>
        private void Button_Mapping_Default_Click(object sender, RoutedEventArgs e)
        {
            LG_Mapping_Default(1);
        }
        /// <summary>
        /// Restarts gamepad polling before the test panel is hidden.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            GamepadcheckTimer_Start();
            Test_Canvas.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Restarts counting of the test in place. Polling stays stopped because the panel remains
        /// open.
        /// </summary>
        private void Button_Retry_Click(object sender, RoutedEventArgs e)
        {
            LG_Test_Count = 0;
            LG_Test_Mode_ON = true;
            LiveTime_Debug = 0;
        }
        /// <summary>
        /// While any manual calibration canvas is visible, polling is stopped and test mode is on.
        /// Otherwise the reverse applies. The auto calibration canvas does not count, so when it is
        /// the only one shown, test mode is switched off.
        /// </summary>
        private void Manual_Calibration_Gamepad_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Manual_Calibration_Canvas.Visibility == Visibility.Visible ||
                Manual_Calibration_Fail_Canvas.Visibility == Visibility.Visible ||
                Manual_Calibration_Success_Canvas.Visibility == Visibility.Visible)
            {
                GamepadcheckTimer_Stop();
                LG_Test_Mode_ON = true;
            }
            else
            {
                LG_Test_Mode_ON = false;
                GamepadcheckTimer_Start();
            }
        }
        /// <summary>
        /// 自動校正模式，OOBE後
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Auto_Calibration_Cancel_Click(object sender, RoutedEventArgs e)
        {
            GamepadcheckTimer_Start();
            LG_Test_Mode_ON = false;
            Auto_Calibration_Canvas.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 自動校正模式，OOBE確認
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Auto_Calibration_OK_Click(object sender, RoutedEventArgs e)
        {
            GamepadcheckTimer_Start();
            LG_Test_Mode_ON = false;
            Auto_Calibration_Canvas.Visibility = Visibility.Collapsed;
            AutoCalibration_OOBE = false;
        }
        /// <summary>
        /// 按鍵測試角色 面板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Manual_Calibration_Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            GamepadCalibration_Status = 0;
            GamepadcheckTimer_Start();
            LG_Test_Mode_ON = false;
            Manual_Calibration_Canvas.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Calibration restarts before the fail canvas is collapsed. When the visibility handler
        /// then runs, the manual canvas is already visible, so polling stays stopped.
        /// </summary>
        private void Manual_Calibration_Button_Fail_Retry_Click(object sender, RoutedEventArgs e)
        {
            //於校正失敗時，直接重試
            LG_Stick_Manual_Calibration(0);
            Manual_Calibration_Fail_Canvas.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Same reset as cancel, applied from the fail screen.
        /// </summary>
        private void Manual_Calibration_Button_Fail_Cancel_Click(object sender, RoutedEventArgs e)
        {
            GamepadCalibration_Status = 0;
            GamepadcheckTimer_Start();
            LG_Test_Mode_ON = false;
            Manual_Calibration_Fail_Canvas.Visibility = Visibility.Collapsed;
        }
#endif
    }
}
