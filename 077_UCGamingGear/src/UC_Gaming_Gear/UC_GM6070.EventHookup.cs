/*
 * Subscribes the UC_GM6070 user control's named controls to their handlers, all members of this
 * same partial class, in one method that does no other work. HookUpEvents only attaches delegates
 * with += or AddHandler, so it should run once per instance: a second call would make each handler
 * fire twice per event. It also has to run before the control is loaded, or the first Loaded event
 * is missed. Handlers are grouped by screen area: view switching, eight button-setting radios,
 * function and device selectors, the macro editor, the delay box and the two rename boxes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM6070.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM6070 : UserControl
    {
        #region 畫面事件綁定
        /// <summary>
        /// 綁定畫面各控制項事件
        /// </summary>
        private void HookUpEvents()
        {
            // Loaded is raised when the control enters the visual tree. Subscribing here instead
            // of in XAML is why this method must be called before that happens.
            Loaded += UserControl_Loaded;

            // Only the Buttons radio reports being unchecked; the Sensor radio is watched for
            // Checked alone.
            RadioButton_Buttons.Checked += RadioButton_Buttons_Checked;
            RadioButton_Buttons.Unchecked += RadioButton_Buttons_Unchecked;
            RadioButton_Sensor.Checked += RadioButton_Sensor_Checked;
            Button_Close.Click += Button_Close_Click;

            // All eight setting radios share RatioButton_ButtonSetting_Checked, so anything that
            // depends on which radio was checked has to come from the sender argument. MouseEnter,
            // MouseLeave and Unchecked get a separate handler per index, 0 through 7, so those
            // handlers know their button by name.
            RatioButton_ButtonSetting0.Checked += RatioButton_ButtonSetting_Checked;
            RatioButton_ButtonSetting0.MouseEnter += GM50_RatioButton_ButtonSetting0_MouseEnter;
            RatioButton_ButtonSetting0.MouseLeave += GM50_RatioButton_ButtonSetting0_MouseLeave;
            RatioButton_ButtonSetting0.Unchecked += GM50_RatioButton_ButtonSetting0_Unchecked;

            RatioButton_ButtonSetting1.Checked += RatioButton_ButtonSetting_Checked;
            RatioButton_ButtonSetting1.MouseEnter += GM50_RatioButton_ButtonSetting1_MouseEnter;
            RatioButton_ButtonSetting1.MouseLeave += GM50_RatioButton_ButtonSetting1_MouseLeave;
            RatioButton_ButtonSetting1.Unchecked += GM50_RatioButton_ButtonSetting1_Unchecked;

            RatioButton_ButtonSetting2.Checked += RatioButton_ButtonSetting_Checked;
            RatioButton_ButtonSetting2.MouseEnter += GM50_RatioButton_ButtonSetting2_MouseEnter;
            RatioButton_ButtonSetting2.MouseLeave += GM50_RatioButton_ButtonSetting2_MouseLeave;
            RatioButton_ButtonSetting2.Unchecked += GM50_RatioButton_ButtonSetting2_Unchecked;

            RatioButton_ButtonSetting3.Checked += RatioButton_ButtonSetting_Checked;
            RatioButton_ButtonSetting3.MouseEnter += GM50_RatioButton_ButtonSetting3_MouseEnter;
            RatioButton_ButtonSetting3.MouseLeave += GM50_RatioButton_ButtonSetting3_MouseLeave;
            RatioButton_ButtonSetting3.Unchecked += GM50_RatioButton_ButtonSetting3_Unchecked;

            RatioButton_ButtonSetting4.Checked += RatioButton_ButtonSetting_Checked;
            RatioButton_ButtonSetting4.MouseEnter += GM50_RatioButton_ButtonSetting4_MouseEnter;
            RatioButton_ButtonSetting4.MouseLeave += GM50_RatioButton_ButtonSetting4_MouseLeave;
            RatioButton_ButtonSetting4.Unchecked += GM50_RatioButton_ButtonSetting4_Unchecked;

            RatioButton_ButtonSetting5.Checked += RatioButton_ButtonSetting_Checked;
            RatioButton_ButtonSetting5.MouseEnter += GM50_RatioButton_ButtonSetting5_MouseEnter;
            RatioButton_ButtonSetting5.MouseLeave += GM50_RatioButton_ButtonSetting5_MouseLeave;
            RatioButton_ButtonSetting5.Unchecked += GM50_RatioButton_ButtonSetting5_Unchecked;

            RatioButton_ButtonSetting6.Checked += RatioButton_ButtonSetting_Checked;
            RatioButton_ButtonSetting6.MouseEnter += GM50_RatioButton_ButtonSetting6_MouseEnter;
            RatioButton_ButtonSetting6.MouseLeave += GM50_RatioButton_ButtonSetting6_MouseLeave;
            RatioButton_ButtonSetting6.Unchecked += GM50_RatioButton_ButtonSetting6_Unchecked;

            RatioButton_ButtonSetting7.Checked += RatioButton_ButtonSetting_Checked;
            RatioButton_ButtonSetting7.MouseEnter += GM50_RatioButton_ButtonSetting7_MouseEnter;
            RatioButton_ButtonSetting7.MouseLeave += GM50_RatioButton_ButtonSetting7_MouseLeave;
            RatioButton_ButtonSetting7.Unchecked += GM50_RatioButton_ButtonSetting7_Unchecked;

            // Each selector raises SelectionChanged on programmatic changes to SelectedIndex or
            // SelectedItem as well as on user picks, so code that fills these combos also runs
            // these handlers.
            ComboBox_ActionsSelector.SelectionChanged += ComboBox_ActionsSelector_SelectionChanged;
            ComboBox_MouseButtonSelector.SelectionChanged += ComboBox_MouseButtonSelector_SelectionChanged;
            // TextChanged fires on every edit of the keyboard-function box, including text set
            // from code, not once per finished entry.
            TextBox_KBFunc.TextChanged += GiveYouPlay_TextChanged;
            ComboBox_MultimediaSelector.SelectionChanged += ComboBox_MultimediaSelector_SelectionChanged;
            ComboBox_ProfileSelector.SelectionChanged += ComboBox_ProfileSelector_SelectionChanged;
            ComboBox_ProfileNumber.SelectionChanged += ComboBox_ProfileNumber_SelectionChanged;
            ComboBox_DPISelector.SelectionChanged += ComboBox_DPISelector_SelectionChanged;
            ComboBox_MacroStitch.SelectionChanged += ComboBox_MacroStitch_SelectionChanged;
            // The macro editor button is subscribed here next to the profile and macro selectors,
            // although it handles Click and not a selection change.
            GM50_Button_Macro_Editor.Click += Button_Macro_Editor_Click;

            ComboBox_LiftDistanceSwitch.SelectionChanged += ComboBox_LiftDistanceSwitch_SelectionChanged;
            ComboBox_PollingRateSwitch.SelectionChanged += ComboBox_PollingRateSwitch_SelectionChanged;
            ComboBox_DPISwitch.SelectionChanged += ComboBox_DPISwitch_SelectionChanged;
            Button_DPISetting.Click += Button_DPISetting_Click;
            // Checked and Unchecked are a pair, so toggling the independent-DPI box runs exactly
            // one of the two handlers each time.
            CheckBox_IndependentDPI.Checked += CheckBox_IndependentDPI_Checked;
            CheckBox_IndependentDPI.Unchecked += CheckBox_IndependentDPI_Unchecked;

            Button_Back.Click += Button_Back_Click;
            Button_Macro_Import.Click += Button_Import_Click;
            Button_Macro_Export.Click += Button_Export_Click;
            // The assign-delay radio has handlers for both states. Its text box below is the one
            // input that gets the full set of keyboard, mouse and command filters.
            RadioButton_AssignDelayTime.Checked += RadioButton_AssignDelayTime_Checked;
            RadioButton_AssignDelayTime.Unchecked += RadioButton_AssignDelayTime_UnChecked;

            // Preview events tunnel before the TextBox acts on them, so these handlers see typed
            // text, key presses, left clicks and right-button releases first and can mark them
            // handled to stop the default behaviour.
            TextBox_AssignDelayTime.PreviewTextInput += TextBox_PreviewTextInput;
            TextBox_AssignDelayTime.GotFocus += TextBox_GotFocus;
            TextBox_AssignDelayTime.LostFocus += TextBox_LostFocus;
            TextBox_AssignDelayTime.PreviewMouseLeftButtonDown += TextBox_AssignDelayTime_PreviewMouseLeftButtonDown;
            TextBox_AssignDelayTime.PreviewKeyDown += TextBox_PreviewKeyDown;
            TextBox_AssignDelayTime.PreviewKeyUp += TextBox_PreviewKeyUp;
            // CommandManager.PreviewExecutedEvent has no CLR event wrapper, which is why
            // AddHandler is used. The handler receives every routed command run on this box
            // (paste, copy, cut, undo and others), not only Ctrl+V, and must filter by command.
            TextBox_AssignDelayTime.AddHandler(CommandManager.PreviewExecutedEvent, new ExecutedRoutedEventHandler(TextBox_PreviewExecuted_CtrlV));
            TextBox_AssignDelayTime.PreviewMouseRightButtonUp += TextBox_PreviewMouseRightButtonUp;
            TextBox_AssignDelayTime.TextChanged += TextBox_AssignDelayTime_TextChanged;
            // TextBox_SelectionChanged is shared by this box and both rename boxes.
            TextBox_AssignDelayTime.SelectionChanged += TextBox_SelectionChanged;

            // The list view's own Loaded event is separate from the control's Loaded subscribed
            // above, and their relative order follows WPF's tree loading.
            ListView_MacroSetting.PreviewMouseLeftButtonUp += ListView_MacroSetting_PreviewMouseLeftButtonUp;
            ListView_MacroSetting.Loaded += ListView_MacroSetting_Loaded;
            ListView_MacroSetting.SelectionChanged += ListView_MacroSetting_SelectionChanged;
            MacroButton_UpLine.Click += Button_UpLine_Click;
            MacroButton_DownLine.Click += Button_DownLine_Click;
            MacroButton_DeleteLine.Click += Button_DeleteLine_Click;

            // The button named Default runs Button_Reset_Click. The three apply buttons, for
            // buttons, macros and sensor, each have their own handler.
            Button_Default.Click += Button_Reset_Click;
            Macro_Apply.Click += Button_MacroApply_Click;
            Button_Apply.Click += Button_Apply_Click;
            Sensor_Apply.Click += Sensor_Apply_Click;
            CheckBox_MacroRecord.Checked += CheckBox_MacroRecord_Checked;
            CheckBox_MacroRecord.Unchecked += CheckBox_MacroRecord_Unchecked;

            // Checking the rename toggle and unchecking it run different handlers. The macro
            // rename toggle below follows the same pattern.
            ComboBox_Profile.SelectionChanged += ComboBox_Profile_SelectionChanged;
            Button_Rename.Checked += Button_Rename_Checked;
            Button_Rename.Unchecked += Button_Rename_Unchecked;

            TextBox_Rename.SelectionChanged += TextBox_SelectionChanged;
            TextBox_Rename.GotFocus += TextBox_Rename_GotFocus;
            TextBox_Rename.PreviewKeyDown += TextBox_Rename_PreviewKeyDown;
            // The profile and macro rename boxes share the delay box's command and right-click
            // filters, but they use their own GotFocus, PreviewKeyDown and LostFocus handlers.
            TextBox_Rename.AddHandler(CommandManager.PreviewExecutedEvent, new ExecutedRoutedEventHandler(TextBox_PreviewExecuted_CtrlV));
            TextBox_Rename.PreviewMouseRightButtonUp += TextBox_PreviewMouseRightButtonUp;
            TextBox_Rename.LostFocus += TextBox_Rename_LostFocus;

            Button_RenameMacro.Checked += Button_RenameMacro_Checked;
            Button_RenameMacro.Unchecked += Button_RenameMacro_Unchecked;

            // The macro rename box uses exactly the same handlers as the profile rename box, so
            // those handlers must work out from the sender which box raised the event.
            TextBox_RenameMacro.SelectionChanged += TextBox_SelectionChanged;
            TextBox_RenameMacro.GotFocus += TextBox_Rename_GotFocus;
            TextBox_RenameMacro.PreviewKeyDown += TextBox_Rename_PreviewKeyDown;
            TextBox_RenameMacro.AddHandler(CommandManager.PreviewExecutedEvent, new ExecutedRoutedEventHandler(TextBox_PreviewExecuted_CtrlV));
            TextBox_RenameMacro.PreviewMouseRightButtonUp += TextBox_PreviewMouseRightButtonUp;
            TextBox_RenameMacro.LostFocus += TextBox_Rename_LostFocus;
        }
        #endregion

        #region ComboData
        #endregion
    }
}
