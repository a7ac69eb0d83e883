#pragma warning disable CS1591

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSA5008K
    /// </summary>
    public partial class UC_VERSA5008K : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
            case 1:
                ((UC_Gaming_Gear.UC_VERSA5008K)(target)).Loaded += new System.Windows.RoutedEventHandler(this.UserControl_Loaded);
                ((UC_Gaming_Gear.UC_VERSA5008K)(target)).Unloaded += new System.Windows.RoutedEventHandler(this.UserControl_Unloaded);
                return;
            case 2:
                this.Canvas_PopContent = ((System.Windows.Controls.Canvas)(target));
                return;
            case 3:
                this.Canvas_Commands_MainItem = ((System.Windows.Controls.Canvas)(target));
                return;
            case 4:
                this.RadioButton_Buttons = ((System.Windows.Controls.RadioButton)(target));
                this.RadioButton_Buttons.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_Buttons_Checked);
                return;
            case 5:
                this.RadioButton_Sensor = ((System.Windows.Controls.RadioButton)(target));
                this.RadioButton_Sensor.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_Sensor_Checked);
                return;
            case 6:
                this.RadioButton_power = ((System.Windows.Controls.RadioButton)(target));
                this.RadioButton_power.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_power_Checked);
                this.RadioButton_power.Unchecked += new System.Windows.RoutedEventHandler(this.RadioButton_power_Unchecked);
                return;
            case 7:
                this.Button_Close = ((System.Windows.Controls.Button)(target));
                this.Button_Close.Click += new System.Windows.RoutedEventHandler(this.Button_Close_Click);
                return;
            case 8:
                this.Canvas_Button = ((System.Windows.Controls.Canvas)(target));
                return;
            case 9:
                this.VERSA5008K_png = ((System.Windows.Controls.Image)(target));
                return;
            case 10:
                this._1 = ((System.Windows.Shapes.Path)(target));
                return;
            case 11:
                this.Line_1 = ((System.Windows.Shapes.Path)(target));
                return;
            case 12:
                this.RadioButton_ButtonSetting1 = ((System.Windows.Controls.RadioButton)(target));
                this.RadioButton_ButtonSetting1.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_ButtonSetting_Checked);
                this.RadioButton_ButtonSetting1.Unchecked += new System.Windows.RoutedEventHandler(this.RadioButton_ButtonSetting_Unchecked);
                this.RadioButton_ButtonSetting1.MouseEnter += new System.Windows.Input.MouseEventHandler(this.RadioButton_ButtonSetting_MouseEnter);
                this.RadioButton_ButtonSetting1.MouseLeave += new System.Windows.Input.MouseEventHandler(this.RadioButton_ButtonSetting_MouseLeave);
                return;
            case 13:
                this._2 = ((System.Windows.Shapes.Path)(target));
                return;
            case 14:
                this.Line_2 = ((System.Windows.Shapes.Path)(target));
                return;
            case 15:
                this.RadioButton_ButtonSetting2 = ((System.Windows.Controls.RadioButton)(target));
                this.RadioButton_ButtonSetting2.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_ButtonSetting_Checked);
                this.RadioButton_ButtonSetting2.Unchecked += new System.Windows.RoutedEventHandler(this.RadioButton_ButtonSetting_Unchecked);
                this.RadioButton_ButtonSetting2.MouseEnter += new System.Windows.Input.MouseEventHandler(this.RadioButton_ButtonSetting_MouseEnter);
                this.RadioButton_ButtonSetting2.MouseLeave += new System.Windows.Input.MouseEventHandler(this.RadioButton_ButtonSetting_MouseLeave);
                return;
            case 16:
                this._3 = ((System.Windows.Shapes.Path)(target));
                return;
            case 17:
                this.Line_3 = ((System.Windows.Shapes.Path)(target));
                return;
            case 18:
                this.RadioButton_ButtonSetting3 = ((System.Windows.Controls.RadioButton)(target));
                this.RadioButton_ButtonSetting3.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_ButtonSetting_Checked);
                this.RadioButton_ButtonSetting3.Unchecked += new System.Windows.RoutedEventHandler(this.RadioButton_ButtonSetting_Unchecked);
                this.RadioButton_ButtonSetting3.MouseEnter += new System.Windows.Input.MouseEventHandler(this.RadioButton_ButtonSetting_MouseEnter);
                this.RadioButton_ButtonSetting3.MouseLeave += new System.Windows.Input.MouseEventHandler(this.RadioButton_ButtonSetting_MouseLeave);
                return;
            case 19:
                this._4 = ((System.Windows.Shapes.Path)(target));
                return;
            case 20:
                this.Line_4 = ((System.Windows.Shapes.Path)(target));
                return;
            case 21:
                this.RadioButton_ButtonSetting4 = ((System.Windows.Controls.RadioButton)(target));
                this.RadioButton_ButtonSetting4.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_ButtonSetting_Checked);
                this.RadioButton_ButtonSetting4.Unchecked += new System.Windows.RoutedEventHandler(this.RadioButton_ButtonSetting_Unchecked);
                this.RadioButton_ButtonSetting4.MouseEnter += new System.Windows.Input.MouseEventHandler(this.RadioButton_ButtonSetting_MouseEnter);
                this.RadioButton_ButtonSetting4.MouseLeave += new System.Windows.Input.MouseEventHandler(this.RadioButton_ButtonSetting_MouseLeave);
                return;
            case 22:
                this._5 = ((System.Windows.Shapes.Path)(target));
                return;
            case 23:
                this.Line_5 = ((System.Windows.Shapes.Path)(target));
                return;
            case 24:
                this.RadioButton_ButtonSetting5 = ((System.Windows.Controls.RadioButton)(target));
                this.RadioButton_ButtonSetting5.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_ButtonSetting_Checked);
                this.RadioButton_ButtonSetting5.Unchecked += new System.Windows.RoutedEventHandler(this.RadioButton_ButtonSetting_Unchecked);
                this.RadioButton_ButtonSetting5.MouseEnter += new System.Windows.Input.MouseEventHandler(this.RadioButton_ButtonSetting_MouseEnter);
                this.RadioButton_ButtonSetting5.MouseLeave += new System.Windows.Input.MouseEventHandler(this.RadioButton_ButtonSetting_MouseLeave);
                return;
            case 25:
                this._6 = ((System.Windows.Shapes.Path)(target));
                return;
            case 26:
                this.Line_6 = ((System.Windows.Shapes.Path)(target));
                return;
            case 27:
                this.RadioButton_ButtonSetting6 = ((System.Windows.Controls.RadioButton)(target));
                this.RadioButton_ButtonSetting6.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_ButtonSetting_Checked);
                this.RadioButton_ButtonSetting6.Unchecked += new System.Windows.RoutedEventHandler(this.RadioButton_ButtonSetting_Unchecked);
                this.RadioButton_ButtonSetting6.MouseEnter += new System.Windows.Input.MouseEventHandler(this.RadioButton_ButtonSetting_MouseEnter);
                this.RadioButton_ButtonSetting6.MouseLeave += new System.Windows.Input.MouseEventHandler(this.RadioButton_ButtonSetting_MouseLeave);
                return;
            case 28:
                this.Line_7 = ((System.Windows.Shapes.Path)(target));
                return;
            case 29:
                this.RadioButton_ButtonSetting7 = ((System.Windows.Controls.RadioButton)(target));
                this.RadioButton_ButtonSetting7.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_ButtonSetting_Checked);
                this.RadioButton_ButtonSetting7.Unchecked += new System.Windows.RoutedEventHandler(this.RadioButton_ButtonSetting_Unchecked);
                this.RadioButton_ButtonSetting7.MouseEnter += new System.Windows.Input.MouseEventHandler(this.RadioButton_ButtonSetting_MouseEnter);
                this.RadioButton_ButtonSetting7.MouseLeave += new System.Windows.Input.MouseEventHandler(this.RadioButton_ButtonSetting_MouseLeave);
                return;
            case 30:
                this.Line_8 = ((System.Windows.Shapes.Path)(target));
                return;
            case 31:
                this.RadioButton_ButtonSetting8 = ((System.Windows.Controls.RadioButton)(target));
                this.RadioButton_ButtonSetting8.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_ButtonSetting_Checked);
                this.RadioButton_ButtonSetting8.Unchecked += new System.Windows.RoutedEventHandler(this.RadioButton_ButtonSetting_Unchecked);
                this.RadioButton_ButtonSetting8.MouseEnter += new System.Windows.Input.MouseEventHandler(this.RadioButton_ButtonSetting_MouseEnter);
                this.RadioButton_ButtonSetting8.MouseLeave += new System.Windows.Input.MouseEventHandler(this.RadioButton_ButtonSetting_MouseLeave);
                return;
            case 32:
                this.UI_Button_Battery_Chargeing_Icon = ((System.Windows.Controls.Grid)(target));
                return;
            case 33:
                this.UI_Button_Battery_ChargingIcon_Object = ((UC_Gaming_Gear.BatterychargeIcon)(target));
                return;
            case 34:
                this.UI_Button_Battery_Icon = ((System.Windows.Controls.Image)(target));
                return;
            case 35:
                this.UI_Button_Battery_Border = ((System.Windows.Controls.Border)(target));
                return;
            case 36:
                this.Textblock_Battery_ButtonPage = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 37:
                this.ComboBox_1_ActionsSelector = ((System.Windows.Controls.ComboBox)(target));
                this.ComboBox_1_ActionsSelector.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ComboBox_ActionsSelector_SelectionChanged);
                this.ComboBox_1_ActionsSelector.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.ComboBox_ActionsSelector_PreviewMouseWheel);
                return;
            case 38:
                this.Canvas_1_MouseButtons = ((System.Windows.Controls.Canvas)(target));
                return;
            case 39:
                this.ComboBox_1_MouseButton = ((System.Windows.Controls.ComboBox)(target));
                this.ComboBox_1_MouseButton.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ComboBox_1_MouseButton_SelectionChanged);
                this.ComboBox_1_MouseButton.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.ComboBox_1_MouseButton_PreviewMouseWheel);
                return;
            case 40:
                this.Canvas_1_Multimedia = ((System.Windows.Controls.Canvas)(target));
                return;
            case 41:
                this.ComboBox_1_Multimedia = ((System.Windows.Controls.ComboBox)(target));
                this.ComboBox_1_Multimedia.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ComboBox_1_Multimedia_SelectionChanged);
                this.ComboBox_1_Multimedia.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.ComboBox_1_Multimedia_PreviewMouseWheel);
                return;
            case 42:
                this.Canvas_Macro = ((System.Windows.Controls.Canvas)(target));
                return;
            case 43:
                this.ComboBox_MacroSwitch = ((System.Windows.Controls.ComboBox)(target));
                this.ComboBox_MacroSwitch.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ComboBox_MacroSwitch_SelectionChanged);
                return;
            case 44:
                this.VERSA5008K_Button_Macro_Editor = ((System.Windows.Controls.Button)(target));
                this.VERSA5008K_Button_Macro_Editor.Click += new System.Windows.RoutedEventHandler(this.GM51_Button_Macro_Editor_Click);
                return;
            case 45:
                this.Canvas_Sensor = ((System.Windows.Controls.Canvas)(target));
                return;
            case 46:
                this.DPI_1_BG = ((System.Windows.Controls.Border)(target));
                return;
            case 47:
                this.DPL_1_All_Value = ((System.Windows.Controls.WrapPanel)(target));
                return;
            case 48:
                this.Textblock_DPI_1_ALL = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 49:
                this.RadioButton_DPI_1 = ((System.Windows.Controls.RadioButton)(target));
                this.RadioButton_DPI_1.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_DPI_1_Checked);
                this.RadioButton_DPI_1.Unchecked += new System.Windows.RoutedEventHandler(this.RadioButton_DPI_1_Unchecked);
                this.RadioButton_DPI_1.MouseEnter += new System.Windows.Input.MouseEventHandler(this.RadioButton_DPI_1_MouseEnter);
                this.RadioButton_DPI_1.MouseLeave += new System.Windows.Input.MouseEventHandler(this.RadioButton_DPI_1_MouseLeave);
                return;
            case 50:
                this.DPI_Line_12 = ((System.Windows.Shapes.Rectangle)(target));
                return;
            case 51:
                this.DPI_2_BG = ((System.Windows.Controls.Border)(target));
                return;
            case 52:
                this.DPL_2_All_Value = ((System.Windows.Controls.WrapPanel)(target));
                return;
            case 53:
                this.Textblock_DPI_2_ALL = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 54:
                this.RadioButton_DPI_2 = ((System.Windows.Controls.RadioButton)(target));
                this.RadioButton_DPI_2.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_DPI_2_Checked);
                this.RadioButton_DPI_2.Unchecked += new System.Windows.RoutedEventHandler(this.RadioButton_DPI_2_Unchecked);
                this.RadioButton_DPI_2.MouseEnter += new System.Windows.Input.MouseEventHandler(this.RadioButton_DPI_2_MouseEnter);
                this.RadioButton_DPI_2.MouseLeave += new System.Windows.Input.MouseEventHandler(this.RadioButton_DPI_2_MouseLeave);
                return;
            case 55:
                this.DPI_Line_23 = ((System.Windows.Shapes.Rectangle)(target));
                return;
            case 56:
                this.DPI_3_BG = ((System.Windows.Controls.Border)(target));
                return;
            case 57:
                this.DPL_3_All_Value = ((System.Windows.Controls.WrapPanel)(target));
                return;
            case 58:
                this.Textblock_DPI_3_ALL = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 59:
                this.RadioButton_DPI_3 = ((System.Windows.Controls.RadioButton)(target));
                this.RadioButton_DPI_3.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_DPI_3_Checked);
                this.RadioButton_DPI_3.Unchecked += new System.Windows.RoutedEventHandler(this.RadioButton_DPI_3_Unchecked);
                this.RadioButton_DPI_3.MouseEnter += new System.Windows.Input.MouseEventHandler(this.RadioButton_DPI_3_MouseEnter);
                this.RadioButton_DPI_3.MouseLeave += new System.Windows.Input.MouseEventHandler(this.RadioButton_DPI_3_MouseLeave);
                return;
            case 60:
                this.DPI_Line_34 = ((System.Windows.Shapes.Rectangle)(target));
                return;
            case 61:
                this.DPI_4_BG = ((System.Windows.Controls.Border)(target));
                return;
            case 62:
                this.DPL_4_All_Value = ((System.Windows.Controls.WrapPanel)(target));
                return;
            case 63:
                this.Textblock_DPI_4_ALL = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 64:
                this.RadioButton_DPI_4 = ((System.Windows.Controls.RadioButton)(target));
                this.RadioButton_DPI_4.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_DPI_4_Checked);
                this.RadioButton_DPI_4.Unchecked += new System.Windows.RoutedEventHandler(this.RadioButton_DPI_4_Unchecked);
                this.RadioButton_DPI_4.MouseEnter += new System.Windows.Input.MouseEventHandler(this.RadioButton_DPI_4_MouseEnter);
                this.RadioButton_DPI_4.MouseLeave += new System.Windows.Input.MouseEventHandler(this.RadioButton_DPI_4_MouseLeave);
                return;
            case 65:
                this.DPI_Line_45 = ((System.Windows.Shapes.Rectangle)(target));
                return;
            case 66:
                this.DPI_5_BG = ((System.Windows.Controls.Border)(target));
                return;
            case 67:
                this.DPL_5_All_Value = ((System.Windows.Controls.WrapPanel)(target));
                return;
            case 68:
                this.Textblock_DPI_5_ALL = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 69:
                this.RadioButton_DPI_5 = ((System.Windows.Controls.RadioButton)(target));
                this.RadioButton_DPI_5.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_DPI_5_Checked);
                this.RadioButton_DPI_5.Unchecked += new System.Windows.RoutedEventHandler(this.RadioButton_DPI_5_Unchecked);
                this.RadioButton_DPI_5.MouseEnter += new System.Windows.Input.MouseEventHandler(this.RadioButton_DPI_5_MouseEnter);
                this.RadioButton_DPI_5.MouseLeave += new System.Windows.Input.MouseEventHandler(this.RadioButton_DPI_5_MouseLeave);
                return;
            case 70:
                this.DPIAll = ((System.Windows.Controls.Canvas)(target));
                return;
            case 71:
                this.DPI_ALL_Down = ((System.Windows.Controls.Button)(target));
                this.DPI_ALL_Down.Click += new System.Windows.RoutedEventHandler(this.DPI_ALL_Down_Click);
                return;
            case 72:
                this.Slider_DPI_All_NEW = ((System.Windows.Controls.Slider)(target));
                this.Slider_DPI_All_NEW.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.Slider_DPI_All_NEW_ValueChanged);
                return;
            case 73:
                this.DPI_ALL_UP = ((System.Windows.Controls.Button)(target));
                this.DPI_ALL_UP.Click += new System.Windows.RoutedEventHandler(this.DPI_ALL_UP_Click);
                return;
            case 74:
                this.DPI_All_SliderValue = ((System.Windows.Controls.TextBox)(target));
                this.DPI_All_SliderValue.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.DPI_All_SliderValue_TextChanged);
                this.DPI_All_SliderValue.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.DPI_All_SliderValue_PreviewKeyDown);
                this.DPI_All_SliderValue.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.DPI_All_SliderValue_PreviewTextInput);
                this.DPI_All_SliderValue.SelectionChanged += new System.Windows.RoutedEventHandler(this.DPI_All_SliderValue_SelectionChanged);
                this.DPI_All_SliderValue.GotFocus += new System.Windows.RoutedEventHandler(this.DPI_All_SliderValue_GotFocus);
                this.DPI_All_SliderValue.LostFocus += new System.Windows.RoutedEventHandler(this.DPI_All_SliderValue_LostFocus);
                return;
            case 75:
                this.Caret_DPI = ((System.Windows.Controls.Border)(target));
                return;
            case 76:
                this.CaretStoryBoard_DPI = ((System.Windows.Media.Animation.Storyboard)(target));
                return;
            case 77:
                this.ComboBox_PollingRateSwitch = ((System.Windows.Controls.ComboBox)(target));
                this.ComboBox_PollingRateSwitch.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ComboBox_PollingRateSwitch_SelectionChanged);
                this.ComboBox_PollingRateSwitch.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.ComboBox_PollingRateSwitch_PreviewMouseWheel);
                return;
            case 78:
                this.Textbolck_LiftSwitch = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 79:
                this.ComboBox_LiftSwitch = ((System.Windows.Controls.ComboBox)(target));
                this.ComboBox_LiftSwitch.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ComboBox_LiftSwitch_SelectionChanged);
                this.ComboBox_LiftSwitch.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.ComboBox_LiftSwitch_PreviewMouseWheel);
                return;
            case 80:
                this.Textbolck_DebouncingTime = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 81:
                this.ComboBox_DebouncingTime = ((System.Windows.Controls.ComboBox)(target));
                this.ComboBox_DebouncingTime.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ComboBox_DebouncingTime_SelectionChanged);
                this.ComboBox_DebouncingTime.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.ComboBox_LiftSwitch_PreviewMouseWheel);
                return;
            case 82:
                this.Textbolck_AngleSnap = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 83:
                this.CheckBox_AngleSnap = ((System.Windows.Controls.CheckBox)(target));
                return;
            case 84:
                this.Textbolck_MotionSync = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 85:
                this.CheckBox_MotionSync = ((System.Windows.Controls.CheckBox)(target));
                return;
            case 86:
                ((System.Windows.Controls.Button)(target)).MouseEnter += new System.Windows.Input.MouseEventHandler(this.Button_MouseEnter);
                ((System.Windows.Controls.Button)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(this.Button_MouseLeave);
                return;
            case 87:
                this.Sensor_Hint = ((System.Windows.Controls.Border)(target));
                return;
            case 88:
                this.Canvas_POWER = ((System.Windows.Controls.Canvas)(target));
                return;
            case 89:
                this.Canvas_LEDSleepMode = ((System.Windows.Controls.Canvas)(target));
                return;
            case 90:
                this.ComboBox_LEDOffTime = ((System.Windows.Controls.ComboBox)(target));
                this.ComboBox_LEDOffTime.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ComboBox_LEDOffTime_SelectionChanged);
                this.ComboBox_LEDOffTime.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.ComboBox_LiftSwitch_PreviewMouseWheel);
                return;
            case 91:
                this.ComboBox_DeepSleepTime = ((System.Windows.Controls.ComboBox)(target));
                this.ComboBox_DeepSleepTime.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ComboBox_DeepSleepTime_SelectionChanged);
                this.ComboBox_DeepSleepTime.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.ComboBox_LiftSwitch_PreviewMouseWheel);
                return;
            case 92:
                this.UI_POEWR_Right_Line = ((System.Windows.Shapes.Rectangle)(target));
                return;
            case 93:
                this.UI_LBOSD_Textblock = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 94:
                this.CheckBox_LowbatteryOSD = ((System.Windows.Controls.CheckBox)(target));
                this.CheckBox_LowbatteryOSD.Checked += new System.Windows.RoutedEventHandler(this.CheckBox_LowbatteryOSD_Checked);
                this.CheckBox_LowbatteryOSD.Unchecked += new System.Windows.RoutedEventHandler(this.CheckBox_LowbatteryOSD_Unchecked);
                return;
            case 95:
                this.Textblock_OSDOpacitySetting = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 96:
                this.Button_OSDOpacitySetting = ((System.Windows.Controls.Button)(target));
                this.Button_OSDOpacitySetting.Click += new System.Windows.RoutedEventHandler(this.Button_OSDOpacitySetting_Click);
                return;
            case 97:
                this.Textblock_OSDAlertSetting = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 98:
                this.Button_OSDAlertSetting = ((System.Windows.Controls.Button)(target));
                this.Button_OSDAlertSetting.Click += new System.Windows.RoutedEventHandler(this.Button_OSDAlertSetting_Click);
                return;
            case 99:
                this.OSD_Alert_Message = ((System.Windows.Controls.Border)(target));
                return;
            case 100:
                this.Timebox_30 = ((System.Windows.Controls.TextBox)(target));
                this.Timebox_30.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.Timebox_PreviewKeyDown);
                this.Timebox_30.GotFocus += new System.Windows.RoutedEventHandler(this.Timebox_30_GotFocus);
                this.Timebox_30.LostFocus += new System.Windows.RoutedEventHandler(this.Timebox_30_LostFocus);
                this.Timebox_30.SelectionChanged += new System.Windows.RoutedEventHandler(this.Timebox_30_SelectionChanged);
                return;
            case 101:
                this.Caret_30 = ((System.Windows.Controls.Border)(target));
                return;
            case 102:
                this.CaretStoryBoard_30 = ((System.Windows.Media.Animation.Storyboard)(target));
                return;
            case 103:
                this.Timebox_20 = ((System.Windows.Controls.TextBox)(target));
                this.Timebox_20.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.Timebox_PreviewKeyDown);
                this.Timebox_20.GotFocus += new System.Windows.RoutedEventHandler(this.Timebox_20_GotFocus);
                this.Timebox_20.LostFocus += new System.Windows.RoutedEventHandler(this.Timebox_20_LostFocus);
                this.Timebox_20.SelectionChanged += new System.Windows.RoutedEventHandler(this.Timebox_20_SelectionChanged);
                return;
            case 104:
                this.Caret_20 = ((System.Windows.Controls.Border)(target));
                return;
            case 105:
                this.CaretStoryBoard_20 = ((System.Windows.Media.Animation.Storyboard)(target));
                return;
            case 106:
                this.Timebox_10 = ((System.Windows.Controls.TextBox)(target));
                this.Timebox_10.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.Timebox_PreviewKeyDown);
                this.Timebox_10.GotFocus += new System.Windows.RoutedEventHandler(this.Timebox_10_GotFocus);
                this.Timebox_10.LostFocus += new System.Windows.RoutedEventHandler(this.Timebox_10_LostFocus);
                this.Timebox_10.SelectionChanged += new System.Windows.RoutedEventHandler(this.Timebox_10_SelectionChanged);
                return;
            case 107:
                this.Caret_10 = ((System.Windows.Controls.Border)(target));
                return;
            case 108:
                this.CaretStoryBoard_10 = ((System.Windows.Media.Animation.Storyboard)(target));
                return;
            case 109:
                this.OSDOpacity_Popup = ((System.Windows.Controls.Border)(target));
                return;
            case 110:
                this.Slider_OSD_Opacity = ((System.Windows.Controls.Slider)(target));
                this.Slider_OSD_Opacity.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.Slider_OSD_Opacity_ValueChanged);
                return;
            case 111:
                ((System.Windows.Controls.Button)(target)).MouseEnter += new System.Windows.Input.MouseEventHandler(this.Button_MouseEnter);
                ((System.Windows.Controls.Button)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(this.Button_MouseLeave);
                return;
            case 112:
                this.Power_Hint_WD = ((System.Windows.Controls.Border)(target));
                return;
            case 113:
                this.Power_Hint_W = ((System.Windows.Controls.Border)(target));
                return;
            case 114:
                this.MacroSettingBorder = ((System.Windows.Controls.Border)(target));
                return;
            case 115:
                this.Canvas_MacroSetting = ((System.Windows.Controls.Canvas)(target));
                return;
            case 116:
                this.Button_Back = ((System.Windows.Controls.Button)(target));
                this.Button_Back.Click += new System.Windows.RoutedEventHandler(this.Button_Back_Click);
                return;
            case 117:
                this.Button_Macro_Import = ((System.Windows.Controls.Button)(target));
                this.Button_Macro_Import.Click += new System.Windows.RoutedEventHandler(this.Button_Macro_Import_Click);
                return;
            case 118:
                this.Button_Macro_Export = ((System.Windows.Controls.Button)(target));
                this.Button_Macro_Export.Click += new System.Windows.RoutedEventHandler(this.Button_Macro_Export_Click);
                return;
            case 119:
                this.RadioButton_RecordDelayTime = ((System.Windows.Controls.RadioButton)(target));
                return;
            case 120:
                this.RadioButton_AssignDelayTime = ((System.Windows.Controls.RadioButton)(target));
                this.RadioButton_AssignDelayTime.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_AssignDelayTime_Checked);
                this.RadioButton_AssignDelayTime.Unchecked += new System.Windows.RoutedEventHandler(this.RadioButton_AssignDelayTime_Unchecked);
                return;
            case 121:
                this.TextBox_AssignDelayTime = ((System.Windows.Controls.TextBox)(target));
                this.TextBox_AssignDelayTime.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.TextBox_PreviewTextInput);
                this.TextBox_AssignDelayTime.GotFocus += new System.Windows.RoutedEventHandler(this.TextBox_GotFocus);
                this.TextBox_AssignDelayTime.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_LostFocus);
                this.TextBox_AssignDelayTime.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBox_AssignDelayTime_PreviewMouseLeftButtonDown);
                this.TextBox_AssignDelayTime.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_PreviewKeyDown);
                this.TextBox_AssignDelayTime.PreviewKeyUp += new System.Windows.Input.KeyEventHandler(this.TextBox_PreviewKeyUp);
                this.TextBox_AssignDelayTime.AddHandler(System.Windows.Input.CommandManager.PreviewExecutedEvent, new System.Windows.Input.ExecutedRoutedEventHandler(this.TextBox_PreviewExecuted_CtrlV));
                this.TextBox_AssignDelayTime.PreviewMouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.TextBox_PreviewMouseRightButtonUp);
                this.TextBox_AssignDelayTime.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.TextBox_AssignDelayTime_TextChanged);
                this.TextBox_AssignDelayTime.SelectionChanged += new System.Windows.RoutedEventHandler(this.TextBox_SelectionChanged);
                return;
            case 122:
                this.Text_ms = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 123:
                this.sss = ((System.Windows.Controls.ScrollViewer)(target));
                this.sss.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.sss_PreviewMouseWheel);
                return;
            case 124:
                this.ListView_MacroSetting = ((System.Windows.Controls.ListView)(target));
                this.ListView_MacroSetting.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.ListView_MacroSetting_PreviewMouseLeftButtonUp);
                this.ListView_MacroSetting.Loaded += new System.Windows.RoutedEventHandler(this.ListView_MacroSetting_Loaded);
                this.ListView_MacroSetting.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ListView_MacroSetting_SelectionChanged);
                return;
            case 125:
                this.MacroButton_UpLine = ((System.Windows.Controls.Button)(target));
                this.MacroButton_UpLine.Click += new System.Windows.RoutedEventHandler(this.Button_UpLine_Click);
                return;
            case 126:
                this.MacroButton_DownLine = ((System.Windows.Controls.Button)(target));
                this.MacroButton_DownLine.Click += new System.Windows.RoutedEventHandler(this.Button_DownLine_Click);
                return;
            case 127:
                this.MacroButton_DeleteLine = ((System.Windows.Controls.Button)(target));
                this.MacroButton_DeleteLine.Click += new System.Windows.RoutedEventHandler(this.Button_DeleteLine_Click);
                return;
            case 128:
                this.Button_Default = ((System.Windows.Controls.Button)(target));
                this.Button_Default.Click += new System.Windows.RoutedEventHandler(this.Button_Reset_Click);
                return;
            case 129:
                this.Macro_Apply = ((System.Windows.Controls.Button)(target));
                this.Macro_Apply.Click += new System.Windows.RoutedEventHandler(this.Button_MacroApply_Click);
                return;
            case 130:
                this.Button_Apply = ((System.Windows.Controls.Button)(target));
                this.Button_Apply.Click += new System.Windows.RoutedEventHandler(this.Button_Apply_Click);
                return;
            case 131:
                this.Sensor_Apply = ((System.Windows.Controls.Button)(target));
                this.Sensor_Apply.Click += new System.Windows.RoutedEventHandler(this.Sensor_Apply_Click);
                return;
            case 132:
                this.POWER_Apply = ((System.Windows.Controls.Button)(target));
                this.POWER_Apply.Click += new System.Windows.RoutedEventHandler(this.POWER_Apply_Click);
                return;
            case 133:
                this._Border = ((System.Windows.Controls.Border)(target));
                return;
            case 134:
                this.CheckBox_MacroRecord = ((System.Windows.Controls.CheckBox)(target));
                this.CheckBox_MacroRecord.Checked += new System.Windows.RoutedEventHandler(this.CheckBox_MacroRecord_Checked);
                this.CheckBox_MacroRecord.Unchecked += new System.Windows.RoutedEventHandler(this.CheckBox_MacroRecord_Unchecked);
                return;
            case 135:
                this.Border_Disable = ((System.Windows.Controls.Border)(target));
                return;
            case 136:
                this.StackPanel_Rename = ((System.Windows.Controls.StackPanel)(target));
                return;
            case 137:
                this.ComboBox_Profile = ((System.Windows.Controls.ComboBox)(target));
                this.ComboBox_Profile.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ComboBox_Profile_SelectionChanged);
                return;
            case 138:
                this.Button_Rename = ((System.Windows.Controls.CheckBox)(target));
                this.Button_Rename.Checked += new System.Windows.RoutedEventHandler(this.Button_Rename_Checked);
                this.Button_Rename.Unchecked += new System.Windows.RoutedEventHandler(this.Button_Rename_Unchecked);
                return;
            case 139:
                this.TextBox_Rename = ((System.Windows.Controls.TextBox)(target));
                this.TextBox_Rename.SelectionChanged += new System.Windows.RoutedEventHandler(this.TextBox_Rename_SelectionChanged);
                this.TextBox_Rename.GotFocus += new System.Windows.RoutedEventHandler(this.TextBox_Rename_GotFocus);
                this.TextBox_Rename.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_Rename_PreviewKeyDown);
                this.TextBox_Rename.AddHandler(System.Windows.Input.CommandManager.PreviewExecutedEvent, new System.Windows.Input.ExecutedRoutedEventHandler(this.TextBox_Rename_PreviewExecuted));
                this.TextBox_Rename.PreviewMouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.TextBox_Rename_PreviewMouseRightButtonUp);
                this.TextBox_Rename.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_Rename_LostFocus);
                return;
            case 140:
                this.Border_Disable_Rename = ((System.Windows.Controls.Border)(target));
                return;
            case 141:
                this.CheckBox_RenameMacro = ((System.Windows.Controls.CheckBox)(target));
                this.CheckBox_RenameMacro.Checked += new System.Windows.RoutedEventHandler(this.CheckBox_RenameMacro_Checked);
                this.CheckBox_RenameMacro.Unchecked += new System.Windows.RoutedEventHandler(this.CheckBox_RenameMacro_Unchecked);
                return;
            case 142:
                this.Border_Disable_RenameMacro = ((System.Windows.Controls.Border)(target));
                return;
            case 143:
                this.TextBox_RenameMacro = ((System.Windows.Controls.TextBox)(target));
                this.TextBox_RenameMacro.SelectionChanged += new System.Windows.RoutedEventHandler(this.TextBox_RenameMacro_SelectionChanged);
                this.TextBox_RenameMacro.GotFocus += new System.Windows.RoutedEventHandler(this.TextBox_RenameMacro_GotFocus);
                this.TextBox_RenameMacro.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_RenameMacro_PreviewKeyDown);
                this.TextBox_RenameMacro.AddHandler(System.Windows.Input.CommandManager.PreviewExecutedEvent, new System.Windows.Input.ExecutedRoutedEventHandler(this.TextBox_RenameMacro_PreviewExecuted));
                this.TextBox_RenameMacro.PreviewMouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.TextBox_RenameMacro_PreviewMouseRightButtonUp);
                this.TextBox_RenameMacro.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_RenameMacro_LostFocus);
                return;
            case 144:
                this.Label_Version = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 145:
                this.BottomLine = ((System.Windows.Controls.Border)(target));
                return;
            case 146:
                this.Border_Caret = ((System.Windows.Controls.Border)(target));
                return;
            case 147:
                this.CaretStoryBoard = ((System.Windows.Media.Animation.BeginStoryboard)(target));
                return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore CS1591
