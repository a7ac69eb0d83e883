using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation;
using System.Windows.Markup;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;

namespace UC_Gaming_Gear {
    public partial class UC_GM51_New : UserControl, IComponentConnector {

#if OTHER_VERSION
        [DebuggerNonUserCode()]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
                ((UC_GM51_New)target).Loaded += new RoutedEventHandler(UserControl_Loaded);
                ((UC_GM51_New)target).Unloaded += new RoutedEventHandler(UserControl_Unloaded);
                return;
            case 2:
                this.Canvas_PopContent = ((Canvas)(target));
                return;
            case 3:
                this.Canvas_Commands_MainItem = ((Canvas)(target));
                return;
            case 4:
                this.RadioButton_Buttons = ((RadioButton)(target));
                this.RadioButton_Buttons.Checked += new RoutedEventHandler(this.RadioButton_Buttons_Checked);
                return;
            case 5:
                this.RadioButton_Sensor = ((RadioButton)(target));
                this.RadioButton_Sensor.Checked += new RoutedEventHandler(this.RadioButton_Sensor_Checked);
                return;
            case 6:
                this.Button_Close = ((Button)(target));
                this.Button_Close.Click += new RoutedEventHandler(this.Button_Close_Click);
                return;
            case 7:
                this.Canvas_Button = ((Canvas)(target));
                return;
            case 8:
                this.GM51_png = ((Image)(target));
                return;
            case 9:
                this._1 = ((Path)(target));
                return;
            case 10:
                this.Line_1 = ((Path)(target));
                return;
            case 11:
                this.RadioButton_ButtonSetting1 = ((RadioButton)(target));
                this.RadioButton_ButtonSetting1.Checked += new RoutedEventHandler(this.RadioButton_ButtonSetting_Checked);
                this.RadioButton_ButtonSetting1.Unchecked += new RoutedEventHandler(this.RadioButton_ButtonSetting_Unchecked);
                this.RadioButton_ButtonSetting1.MouseEnter += new MouseEventHandler(this.RadioButton_ButtonSetting_MouseEnter);
                this.RadioButton_ButtonSetting1.MouseLeave += new MouseEventHandler(this.RadioButton_ButtonSetting_MouseLeave);
                return;
            case 12:
                this._2 = ((Path)(target));
                return;
            case 13:
                this.Line_2 = ((Path)(target));
                return;
            case 14:
                this.RadioButton_ButtonSetting2 = ((RadioButton)(target));
                this.RadioButton_ButtonSetting2.Checked += new RoutedEventHandler(this.RadioButton_ButtonSetting_Checked);
                this.RadioButton_ButtonSetting2.Unchecked += new RoutedEventHandler(this.RadioButton_ButtonSetting_Unchecked);
                this.RadioButton_ButtonSetting2.MouseEnter += new MouseEventHandler(this.RadioButton_ButtonSetting_MouseEnter);
                this.RadioButton_ButtonSetting2.MouseLeave += new MouseEventHandler(this.RadioButton_ButtonSetting_MouseLeave);
                return;
            case 15:
                this._3 = ((Path)(target));
                return;
            case 16:
                this.Line_3 = ((Path)(target));
                return;
            case 17:
                this.RadioButton_ButtonSetting3 = ((RadioButton)(target));
                this.RadioButton_ButtonSetting3.Checked += new RoutedEventHandler(this.RadioButton_ButtonSetting_Checked);
                this.RadioButton_ButtonSetting3.Unchecked += new RoutedEventHandler(this.RadioButton_ButtonSetting_Unchecked);
                this.RadioButton_ButtonSetting3.MouseEnter += new MouseEventHandler(this.RadioButton_ButtonSetting_MouseEnter);
                this.RadioButton_ButtonSetting3.MouseLeave += new MouseEventHandler(this.RadioButton_ButtonSetting_MouseLeave);
                return;
            case 18:
                this._4 = ((Path)(target));
                return;
            case 19:
                this.Line_4 = ((Path)(target));
                return;
            case 20:
                this.RadioButton_ButtonSetting4 = ((RadioButton)(target));
                this.RadioButton_ButtonSetting4.Checked += new RoutedEventHandler(this.RadioButton_ButtonSetting_Checked);
                this.RadioButton_ButtonSetting4.Unchecked += new RoutedEventHandler(this.RadioButton_ButtonSetting_Unchecked);
                this.RadioButton_ButtonSetting4.MouseEnter += new MouseEventHandler(this.RadioButton_ButtonSetting_MouseEnter);
                this.RadioButton_ButtonSetting4.MouseLeave += new MouseEventHandler(this.RadioButton_ButtonSetting_MouseLeave);
                return;
            case 21:
                this._5 = ((Path)(target));
                return;
            case 22:
                this.Line_5 = ((Path)(target));
                return;
            case 23:
                this.RadioButton_ButtonSetting5 = ((RadioButton)(target));
                this.RadioButton_ButtonSetting5.Checked += new RoutedEventHandler(this.RadioButton_ButtonSetting_Checked);
                this.RadioButton_ButtonSetting5.Unchecked += new RoutedEventHandler(this.RadioButton_ButtonSetting_Unchecked);
                this.RadioButton_ButtonSetting5.MouseEnter += new MouseEventHandler(this.RadioButton_ButtonSetting_MouseEnter);
                this.RadioButton_ButtonSetting5.MouseLeave += new MouseEventHandler(this.RadioButton_ButtonSetting_MouseLeave);
                return;
            case 24:
                this.ComboBox_1_ActionsSelector = ((ComboBox)(target));
                this.ComboBox_1_ActionsSelector.SelectionChanged += new SelectionChangedEventHandler(this.ComboBox_ActionsSelector_SelectionChanged);
                this.ComboBox_1_ActionsSelector.PreviewMouseWheel += new MouseWheelEventHandler(this.ComboBox_ActionsSelector_PreviewMouseWheel);
                return;
            case 25:
                this.Canvas_1_MouseButtons = ((Canvas)(target));
                return;
            case 26:
                this.ComboBox_1_MouseButton = ((ComboBox)(target));
                this.ComboBox_1_MouseButton.SelectionChanged += new SelectionChangedEventHandler(this.ComboBox_1_MouseButton_SelectionChanged);
                this.ComboBox_1_MouseButton.PreviewMouseWheel += new MouseWheelEventHandler(this.ComboBox_1_MouseButton_PreviewMouseWheel);
                return;
            case 27:
                this.Canvas_1_Multimedia = ((Canvas)(target));
                return;
            case 28:
                this.ComboBox_1_Multimedia = ((ComboBox)(target));
                this.ComboBox_1_Multimedia.SelectionChanged += new SelectionChangedEventHandler(this.ComboBox_1_Multimedia_SelectionChanged);
                this.ComboBox_1_Multimedia.PreviewMouseWheel += new MouseWheelEventHandler(this.ComboBox_1_Multimedia_PreviewMouseWheel);
                return;
            case 29:
                this.Canvas_1_DPIButton = ((Canvas)(target));
                return;
            case 30:
                this.ComboBox_1_DPIButton = ((ComboBox)(target));
                this.ComboBox_1_DPIButton.SelectionChanged += new SelectionChangedEventHandler(this.ComboBox_1_DPIButton_SelectionChanged);
                this.ComboBox_1_DPIButton.PreviewMouseWheel += new MouseWheelEventHandler(this.ComboBox_1_DPIButton_PreviewMouseWheel);
                return;
            case 31:
                this.Canvas_Macro = ((Canvas)(target));
                return;
            case 32:
                this.ComboBox_MacroSwitch = ((ComboBox)(target));
                this.ComboBox_MacroSwitch.SelectionChanged += new SelectionChangedEventHandler(this.ComboBox_MacroSwitch_SelectionChanged);
                return;
            case 33:
                this.GM51_Button_Macro_Editor = ((Button)(target));
                this.GM51_Button_Macro_Editor.Click += new RoutedEventHandler(this.GM51_Button_Macro_Editor_Click);
                return;
            case 34:
                this.Canvas_Sensor = ((Canvas)(target));
                return;
            case 35:
                this.DPI_1_BG = ((Border)(target));
                return;
            case 36:
                this.DPL_1_All_Value = ((WrapPanel)(target));
                return;
            case 37:
                this.Textblock_DPI_1_ALL = ((TextBlock)(target));
                return;
            case 38:
                this.RadioButton_DPI_1 = ((RadioButton)(target));
                this.RadioButton_DPI_1.Checked += new RoutedEventHandler(this.RadioButton_DPI_1_Checked);
                this.RadioButton_DPI_1.Unchecked += new RoutedEventHandler(this.RadioButton_DPI_1_Unchecked);
                this.RadioButton_DPI_1.MouseEnter += new MouseEventHandler(this.RadioButton_DPI_1_MouseEnter);
                this.RadioButton_DPI_1.MouseLeave += new MouseEventHandler(this.RadioButton_DPI_1_MouseLeave);
                return;
            case 39:
                this.DPI_Line_12 = ((Rectangle)(target));
                return;
            case 40:
                this.DPI_2_BG = ((Border)(target));
                return;
            case 41:
                this.DPL_2_All_Value = ((WrapPanel)(target));
                return;
            case 42:
                this.Textblock_DPI_2_ALL = ((TextBlock)(target));
                return;
            case 43:
                this.RadioButton_DPI_2 = ((RadioButton)(target));
                this.RadioButton_DPI_2.Checked += new RoutedEventHandler(this.RadioButton_DPI_2_Checked);
                this.RadioButton_DPI_2.Unchecked += new RoutedEventHandler(this.RadioButton_DPI_2_Unchecked);
                this.RadioButton_DPI_2.MouseEnter += new MouseEventHandler(this.RadioButton_DPI_2_MouseEnter);
                this.RadioButton_DPI_2.MouseLeave += new MouseEventHandler(this.RadioButton_DPI_2_MouseLeave);
                return;
            case 44:
                this.DPI_Line_23 = ((Rectangle)(target));
                return;
            case 45:
                this.DPI_3_BG = ((Border)(target));
                return;
            case 46:
                this.DPL_3_All_Value = ((WrapPanel)(target));
                return;
            case 47:
                this.Textblock_DPI_3_ALL = ((TextBlock)(target));
                return;
            case 48:
                this.RadioButton_DPI_3 = ((RadioButton)(target));
                this.RadioButton_DPI_3.Checked += new RoutedEventHandler(this.RadioButton_DPI_3_Checked);
                this.RadioButton_DPI_3.Unchecked += new RoutedEventHandler(this.RadioButton_DPI_3_Unchecked);
                this.RadioButton_DPI_3.MouseEnter += new MouseEventHandler(this.RadioButton_DPI_3_MouseEnter);
                this.RadioButton_DPI_3.MouseLeave += new MouseEventHandler(this.RadioButton_DPI_3_MouseLeave);
                return;
            case 49:
                this.DPI_Line_34 = ((Rectangle)(target));
                return;
            case 50:
                this.DPI_4_BG = ((Border)(target));
                return;
            case 51:
                this.DPL_4_All_Value = ((WrapPanel)(target));
                return;
            case 52:
                this.Textblock_DPI_4_ALL = ((TextBlock)(target));
                return;
            case 53:
                this.RadioButton_DPI_4 = ((RadioButton)(target));
                this.RadioButton_DPI_4.Checked += new RoutedEventHandler(this.RadioButton_DPI_4_Checked);
                this.RadioButton_DPI_4.Unchecked += new RoutedEventHandler(this.RadioButton_DPI_4_Unchecked);
                this.RadioButton_DPI_4.MouseEnter += new MouseEventHandler(this.RadioButton_DPI_4_MouseEnter);
                this.RadioButton_DPI_4.MouseLeave += new MouseEventHandler(this.RadioButton_DPI_4_MouseLeave);
                return;
            case 54:
                this.DPI_Line_45 = ((Rectangle)(target));
                return;
            case 55:
                this.DPI_5_BG = ((Border)(target));
                return;
            case 56:
                this.DPL_5_All_Value = ((WrapPanel)(target));
                return;
            case 57:
                this.Textblock_DPI_5_ALL = ((TextBlock)(target));
                return;
            case 58:
                this.RadioButton_DPI_5 = ((RadioButton)(target));
                this.RadioButton_DPI_5.Checked += new RoutedEventHandler(this.RadioButton_DPI_5_Checked);
                this.RadioButton_DPI_5.Unchecked += new RoutedEventHandler(this.RadioButton_DPI_5_Unchecked);
                this.RadioButton_DPI_5.MouseEnter += new MouseEventHandler(this.RadioButton_DPI_5_MouseEnter);
                this.RadioButton_DPI_5.MouseLeave += new MouseEventHandler(this.RadioButton_DPI_5_MouseLeave);
                return;
            case 59:
                this.DPIAll = ((Canvas)(target));
                return;
            case 60:
                this.DPI_ALL_Down = ((Button)(target));
                this.DPI_ALL_Down.Click += new RoutedEventHandler(this.DPI_ALL_Down_Click);
                return;
            case 61:
                this.Slider_DPI_All_NEW = ((Slider)(target));
                this.Slider_DPI_All_NEW.ValueChanged += new RoutedPropertyChangedEventHandler<double>(this.Slider_DPI_All_NEW_ValueChanged);
                return;
            case 62:
                this.DPI_ALL_UP = ((Button)(target));
                this.DPI_ALL_UP.Click += new RoutedEventHandler(this.DPI_ALL_UP_Click);
                return;
            case 63:
                this.DPI_All_SliderValue = ((TextBox)(target));
                this.DPI_All_SliderValue.TextChanged += new TextChangedEventHandler(this.DPI_All_SliderValue_TextChanged);
                this.DPI_All_SliderValue.PreviewKeyDown += new KeyEventHandler(this.DPI_All_SliderValue_PreviewKeyDown);
                this.DPI_All_SliderValue.PreviewTextInput += new TextCompositionEventHandler(this.DPI_All_SliderValue_PreviewTextInput);
                this.DPI_All_SliderValue.SelectionChanged += new RoutedEventHandler(this.DPI_All_SliderValue_SelectionChanged);
                this.DPI_All_SliderValue.GotFocus += new RoutedEventHandler(this.DPI_All_SliderValue_GotFocus);
                this.DPI_All_SliderValue.LostFocus += new RoutedEventHandler(this.DPI_All_SliderValue_LostFocus);
                return;
            case 64:
                this.Caret_DPI = ((Border)(target));
                return;
            case 65:
                this.CaretStoryBoard_DPI = ((Storyboard)(target));
                return;
            case 66:
                this.ComboBox_PollingRateSwitch = ((ComboBox)(target));
                this.ComboBox_PollingRateSwitch.SelectionChanged += new SelectionChangedEventHandler(this.ComboBox_PollingRateSwitch_SelectionChanged);
                this.ComboBox_PollingRateSwitch.PreviewMouseWheel += new MouseWheelEventHandler(this.ComboBox_PollingRateSwitch_PreviewMouseWheel);
                return;
            case 67:
                this.Textbolck_LiftSwitch = ((TextBlock)(target));
                return;
            case 68:
                this.ComboBox_LiftSwitch = ((ComboBox)(target));
                this.ComboBox_LiftSwitch.SelectionChanged += new SelectionChangedEventHandler(this.ComboBox_LiftSwitch_SelectionChanged);
                this.ComboBox_LiftSwitch.PreviewMouseWheel += new MouseWheelEventHandler(this.ComboBox_LiftSwitch_PreviewMouseWheel);
                return;
            case 69:
                this.Textbolck_AngleSnap = ((TextBlock)(target));
                return;
            case 70:
                this.CheckBox_AngleSnap = ((CheckBox)(target));
                this.CheckBox_AngleSnap.Checked += new RoutedEventHandler(this.CheckBox_AngleSnap_Checked);
                this.CheckBox_AngleSnap.Unchecked += new RoutedEventHandler(this.CheckBox_AngleSnap_Unchecked);
                return;
            case 71:
                this.Textbolck_MotionSync = ((TextBlock)(target));
                return;
            case 72:
                this.CheckBox_MotionSync = ((CheckBox)(target));
                this.CheckBox_MotionSync.Checked += new RoutedEventHandler(this.CheckBox_AngleSnap_Checked);
                this.CheckBox_MotionSync.Unchecked += new RoutedEventHandler(this.CheckBox_AngleSnap_Unchecked);
                return;
            case 73:
                ((System.Windows.Controls.Button)(target)).MouseEnter += new MouseEventHandler(this.Button_MouseEnter);
                ((System.Windows.Controls.Button)(target)).MouseLeave += new MouseEventHandler(this.Button_MouseLeave);
                return;
            case 74:
                this.Sensor_Hint = ((Border)(target));
                return;
            case 75:
                this.MacroSettingBorder = ((Border)(target));
                return;
            case 76:
                this.Canvas_MacroSetting = ((Canvas)(target));
                return;
            case 77:
                this.Button_Back = ((Button)(target));
                this.Button_Back.Click += new RoutedEventHandler(this.Button_Back_Click);
                return;
            case 78:
                this.Button_Macro_Import = ((Button)(target));
                this.Button_Macro_Import.Click += new RoutedEventHandler(this.Button_Macro_Import_Click);
                return;
            case 79:
                this.Button_Macro_Export = ((Button)(target));
                this.Button_Macro_Export.Click += new RoutedEventHandler(this.Button_Macro_Export_Click);
                return;
            case 80:
                this.RadioButton_RecordDelayTime = ((RadioButton)(target));
                return;
            case 81:
                this.RadioButton_AssignDelayTime = ((RadioButton)(target));
                this.RadioButton_AssignDelayTime.Checked += new RoutedEventHandler(this.RadioButton_AssignDelayTime_Checked);
                this.RadioButton_AssignDelayTime.Unchecked += new RoutedEventHandler(this.RadioButton_AssignDelayTime_Unchecked);
                return;
            case 82:
                this.TextBox_AssignDelayTime = ((TextBox)(target));
                this.TextBox_AssignDelayTime.PreviewTextInput += new TextCompositionEventHandler(this.TextBox_PreviewTextInput);
                this.TextBox_AssignDelayTime.GotFocus += new RoutedEventHandler(this.TextBox_GotFocus);
                this.TextBox_AssignDelayTime.LostFocus += new RoutedEventHandler(this.TextBox_LostFocus);
                this.TextBox_AssignDelayTime.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.TextBox_AssignDelayTime_PreviewMouseLeftButtonDown);
                this.TextBox_AssignDelayTime.PreviewKeyDown += new KeyEventHandler(this.TextBox_PreviewKeyDown);
                this.TextBox_AssignDelayTime.PreviewKeyUp += new KeyEventHandler(this.TextBox_PreviewKeyUp);
                this.TextBox_AssignDelayTime.AddHandler(CommandManager.PreviewExecutedEvent, new ExecutedRoutedEventHandler(this.TextBox_PreviewExecuted_CtrlV));
                this.TextBox_AssignDelayTime.PreviewMouseRightButtonUp += new MouseButtonEventHandler(this.TextBox_PreviewMouseRightButtonUp);
                this.TextBox_AssignDelayTime.TextChanged += new TextChangedEventHandler(this.TextBox_AssignDelayTime_TextChanged);
                this.TextBox_AssignDelayTime.SelectionChanged += new RoutedEventHandler(this.TextBox_SelectionChanged);
                return;
            case 83:
                this.Text_ms = ((TextBlock)(target));
                return;
            case 84:
                this.sss = ((ScrollViewer)(target));
                this.sss.PreviewMouseWheel += new MouseWheelEventHandler(this.sss_PreviewMouseWheel);
                return;
            case 85:
                this.ListView_MacroSetting = ((ListView)(target));
                this.ListView_MacroSetting.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(this.ListView_MacroSetting_PreviewMouseLeftButtonUp);
                this.ListView_MacroSetting.Loaded += new RoutedEventHandler(this.ListView_MacroSetting_Loaded);
                this.ListView_MacroSetting.SelectionChanged += new SelectionChangedEventHandler(this.ListView_MacroSetting_SelectionChanged);
                return;
            case 86:
                this.MacroButton_UpLine = ((Button)(target));
                this.MacroButton_UpLine.Click += new RoutedEventHandler(this.Button_UpLine_Click);
                return;
            case 87:
                this.MacroButton_DownLine = ((Button)(target));
                this.MacroButton_DownLine.Click += new RoutedEventHandler(this.Button_DownLine_Click);
                return;
            case 88:
                this.MacroButton_DeleteLine = ((Button)(target));
                this.MacroButton_DeleteLine.Click += new RoutedEventHandler(this.Button_DeleteLine_Click);
                return;
            case 89:
                this.Button_Default = ((Button)(target));
                this.Button_Default.Click += new RoutedEventHandler(this.Button_Reset_Click);
                return;
            case 90:
                this.testBox = ((TextBox)(target));
                this.testBox.KeyDown += new KeyEventHandler(this.TestBox_KeyDown);
                return;
            case 91:
                this.Macro_Apply = ((Button)(target));
                this.Macro_Apply.Click += new RoutedEventHandler(this.Button_MacroApply_Click);
                return;
            case 92:
                this.Button_Apply = ((Button)(target));
                this.Button_Apply.Click += new RoutedEventHandler(this.Button_Apply_Click);
                return;
            case 93:
                this.Sensor_Apply = ((Button)(target));
                this.Sensor_Apply.Click += new RoutedEventHandler(this.Sensor_Apply_Click);
                return;
            case 94:
                this._Border = ((Border)(target));
                return;
            case 95:
                this.CheckBox_MacroRecord = ((CheckBox)(target));
                this.CheckBox_MacroRecord.Checked += new RoutedEventHandler(this.CheckBox_MacroRecord_Checked);
                this.CheckBox_MacroRecord.Unchecked += new RoutedEventHandler(this.CheckBox_MacroRecord_Unchecked);
                return;
            case 96:
                this.Border_Disable = ((Border)(target));
                return;
            case 97:
                this.StackPanel_Rename = ((StackPanel)(target));
                return;
            case 98:
                this.ComboBox_Profile = ((ComboBox)(target));
                this.ComboBox_Profile.SelectionChanged += new SelectionChangedEventHandler(this.ComboBox_Profile_SelectionChanged);
                return;
            case 99:
                this.Button_Rename = ((CheckBox)(target));
                this.Button_Rename.Checked += new RoutedEventHandler(this.Button_Rename_Checked);
                this.Button_Rename.Unchecked += new RoutedEventHandler(this.Button_Rename_Unchecked);
                return;
            case 100:
                this.TextBox_Rename = ((TextBox)(target));
                this.TextBox_Rename.SelectionChanged += new RoutedEventHandler(this.TextBox_Rename_SelectionChanged);
                this.TextBox_Rename.GotFocus += new RoutedEventHandler(this.TextBox_Rename_GotFocus);
                this.TextBox_Rename.PreviewKeyDown += new KeyEventHandler(this.TextBox_Rename_PreviewKeyDown);
                this.TextBox_Rename.AddHandler(CommandManager.PreviewExecutedEvent, new ExecutedRoutedEventHandler(this.TextBox_Rename_PreviewExecuted));
                this.TextBox_Rename.PreviewMouseRightButtonUp += new MouseButtonEventHandler(this.TextBox_Rename_PreviewMouseRightButtonUp);
                this.TextBox_Rename.LostFocus += new RoutedEventHandler(this.TextBox_Rename_LostFocus);
                return;
            case 101:
                this.Border_Disable_Rename = ((Border)(target));
                return;
            case 102:
                this.CheckBox_RenameMacro = ((CheckBox)(target));
                this.CheckBox_RenameMacro.Checked += new RoutedEventHandler(this.CheckBox_RenameMacro_Checked);
                this.CheckBox_RenameMacro.Unchecked += new RoutedEventHandler(this.CheckBox_RenameMacro_Unchecked);
                return;
            case 103:
                this.Border_Disable_RenameMacro = ((Border)(target));
                return;
            case 104:
                this.TextBox_RenameMacro = ((TextBox)(target));
                this.TextBox_RenameMacro.SelectionChanged += new RoutedEventHandler(this.TextBox_RenameMacro_SelectionChanged);
                this.TextBox_RenameMacro.GotFocus += new RoutedEventHandler(this.TextBox_RenameMacro_GotFocus);
                this.TextBox_RenameMacro.PreviewKeyDown += new KeyEventHandler(this.TextBox_RenameMacro_PreviewKeyDown);
                this.TextBox_RenameMacro.AddHandler(CommandManager.PreviewExecutedEvent, new ExecutedRoutedEventHandler(this.TextBox_RenameMacro_PreviewExecuted));
                this.TextBox_RenameMacro.PreviewMouseRightButtonUp += new MouseButtonEventHandler(this.TextBox_RenameMacro_PreviewMouseRightButtonUp);
                this.TextBox_RenameMacro.LostFocus += new RoutedEventHandler(this.TextBox_RenameMacro_LostFocus);
                return;
            case 105:
                this.Label_Version = ((TextBlock)(target));
                return;
            case 106:
                this.BottomLine = ((Border)(target));
                return;
            case 107:
                this.Border_Caret = ((Border)(target));
                return;
            case 108:
                this.CaretStoryBoard = ((BeginStoryboard)(target));
                return;
            }
            this._contentLoaded = true;
        }
#endif

        public class ComboData
        {
            public string Value { get; set; }
        }
    }
}
