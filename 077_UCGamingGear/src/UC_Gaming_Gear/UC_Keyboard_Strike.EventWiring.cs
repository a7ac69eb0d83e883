/*
 * Wires this settings control together once it is initialized. It first fills the class's element
 * fields from the XAML name scope by reflection, then attaches handlers to those fields. The key
 * shapes of the three layouts (plain, EU and JP-named) all share one set of hover, leave and click
 * handlers. The shortcut-area and scroll-wheel parts each share their own set. Everything else is
 * wired one control at a time across the key, macro, scroll and power pages. The order is
 * required: every subscription dereferences a field, so a field left null throws when its handler
 * is attached.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Reflection;
using HidSharp;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_Strike.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_Strike : UserControl
    {

        #region 畫面元件連結
        /// <summary>
        /// WPF calls this when the control's initialization completes, which happens once per
        /// instance. The setup below therefore runs once, not on every Loaded.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            // The base call raises the Initialized event. Any Initialized handler therefore runs
            // before the element fields are assigned, and must not rely on them.
            base.OnInitialized(e);
            // This must come before ConnectEvents, because every += below reads a field that this
            // step fills. Swapping the two calls would throw a NullReferenceException on the first
            // subscription to a field with no other assignment.
            ConnectNamedElements();
            ConnectEvents();
        }

        /// <summary>
        /// 依名稱取得畫面上的元件
        /// </summary>
        private void ConnectNamedElements()
        {
            // DeclaredOnly limits the search to fields declared on UC_Keyboard_Strike itself,
            // across all of its partial files, both public and private. Inherited UserControl
            // fields and static fields are skipped.
            foreach (FieldInfo field in typeof(UC_Keyboard_Strike).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // FindName searches the control's name scope for an element whose x:Name equals
                // the field name. It returns null for fields with no matching element, such as
                // plain data fields, and those fields are left as they are.
                object element = FindName(field.Name);
                // The type test keeps an element out of a field it does not fit. For example, a
                // Path found under the name of a field declared as string is skipped, rather than
                // making SetValue throw an ArgumentException.
                if (element != null && field.FieldType.IsInstanceOfType(element))
                {
                    // Overwrites the field with the element that was found. To connect a new XAML
                    // element, declare a field of a compatible type whose name exactly matches its
                    // x:Name.
                    field.SetValue(this, element);
                }
            }
        }

        /// <summary>
        /// 所有鍵盤按鍵
        /// </summary>
        private IEnumerable<Path> KeyPaths()
        {
            // Builds a new array on every call, in three blocks: the plain layout, the EU layout,
            // and the JP-named layout. The blocks differ in membership; for example, only EU has
            // TildeAndPoundsign and only JP has KanaKey. A key shape missing from this list gets
            // no hover or click handling. An entry whose field stayed null makes ConnectEvents
            // throw.
            return new Path[]
            {
                Strike_Pro_RadioButton_Escape, Strike_Pro_RadioButton_F1, Strike_Pro_RadioButton_F2, Strike_Pro_RadioButton_F3, Strike_Pro_RadioButton_F4,
                Strike_Pro_RadioButton_F5, Strike_Pro_RadioButton_F6, Strike_Pro_RadioButton_F7, Strike_Pro_RadioButton_F8, Strike_Pro_RadioButton_F9,
                Strike_Pro_RadioButton_F10, Strike_Pro_RadioButton_F11, Strike_Pro_RadioButton_F12, Strike_Pro_RadioButton_PrintScreen, Strike_Pro_RadioButton_ScrollLock,
                Strike_Pro_RadioButton_PauseBreak, Strike_Pro_RadioButton_GraveAccentAndTilde, Strike_Pro_RadioButton_1, Strike_Pro_RadioButton_2, Strike_Pro_RadioButton_3,
                Strike_Pro_RadioButton_4, Strike_Pro_RadioButton_5, Strike_Pro_RadioButton_6, Strike_Pro_RadioButton_7, Strike_Pro_RadioButton_8,
                Strike_Pro_RadioButton_9, Strike_Pro_RadioButton_0, Strike_Pro_RadioButton_MinusAndUnderscore, Strike_Pro_RadioButton_EqualsAndPlus, Strike_Pro_RadioButton_Backspace,
                Strike_Pro_RadioButton_Insert, Strike_Pro_RadioButton_Home, Strike_Pro_RadioButton_PageUp, Strike_Pro_RadioButton_Tab, Strike_Pro_RadioButton_Q,
                Strike_Pro_RadioButton_W, Strike_Pro_RadioButton_E, Strike_Pro_RadioButton_R, Strike_Pro_RadioButton_T, Strike_Pro_RadioButton_Y,
                Strike_Pro_RadioButton_U, Strike_Pro_RadioButton_I, Strike_Pro_RadioButton_O, Strike_Pro_RadioButton_P, Strike_Pro_RadioButton_BracketLeft,
                Strike_Pro_RadioButton_BracketRight, Strike_Pro_RadioButton_Backslash, Strike_Pro_RadioButton_Delete, Strike_Pro_RadioButton_End, Strike_Pro_RadioButton_PageDown,
                Strike_Pro_RadioButton_CapsLock, Strike_Pro_RadioButton_A, Strike_Pro_RadioButton_S, Strike_Pro_RadioButton_D, Strike_Pro_RadioButton_F,
                Strike_Pro_RadioButton_G, Strike_Pro_RadioButton_H, Strike_Pro_RadioButton_J, Strike_Pro_RadioButton_K, Strike_Pro_RadioButton_L,
                Strike_Pro_RadioButton_SemicolonAndColon, Strike_Pro_RadioButton_ApostropheAndDoubleQuote, Strike_Pro_RadioButton_LeftShift, Strike_Pro_RadioButton_Z, Strike_Pro_RadioButton_X,
                Strike_Pro_RadioButton_C, Strike_Pro_RadioButton_V, Strike_Pro_RadioButton_B, Strike_Pro_RadioButton_N, Strike_Pro_RadioButton_M,
                Strike_Pro_RadioButton_CommaAndLessThan, Strike_Pro_RadioButton_PeriodAndBiggerThan, Strike_Pro_RadioButton_SlashAndQuestionMark, Strike_Pro_RadioButton_RightShift, Strike_Pro_RadioButton_UpArrow,
                Strike_Pro_RadioButton_LeftCtrl, Strike_Pro_RadioButton_LeftGui, Strike_Pro_RadioButton_LeftAlt, Strike_Pro_RadioButton_Space, Strike_Pro_RadioButton_RightAlt,
                Strike_Pro_RadioButton_RightGui, Strike_Pro_RadioButton_RightCtrl, Strike_Pro_RadioButton_LeftArrow, Strike_Pro_RadioButton_DownArrow, Strike_Pro_RadioButton_RightArrow,
                Strike_Pro_RadioButton_Enter, Strike_Pro_RadioButton_NumLock, Strike_Pro_RadioButton_KeypadSlash, Strike_Pro_RadioButton_KeypadAsterisk, Strike_Pro_RadioButton_KeypadMinus,
                Strike_Pro_RadioButton_Keypad7, Strike_Pro_RadioButton_Keypad8, Strike_Pro_RadioButton_Keypad9, Strike_Pro_RadioButton_KeypadPlus, Strike_Pro_RadioButton_Keypad4,
                Strike_Pro_RadioButton_Keypad5, Strike_Pro_RadioButton_Keypad6, Strike_Pro_RadioButton_Keypad1, Strike_Pro_RadioButton_Keypad2, Strike_Pro_RadioButton_Keypad3,
                Strike_Pro_RadioButton_KeypadEnter, Strike_Pro_RadioButton_Keypad0, Strike_Pro_RadioButton_KeypadComma,

                Strike_Pro_EU_RadioButton_Escape, Strike_Pro_EU_RadioButton_F1, Strike_Pro_EU_RadioButton_F2, Strike_Pro_EU_RadioButton_F3, Strike_Pro_EU_RadioButton_F4,
                Strike_Pro_EU_RadioButton_F5, Strike_Pro_EU_RadioButton_F6, Strike_Pro_EU_RadioButton_F7, Strike_Pro_EU_RadioButton_F8, Strike_Pro_EU_RadioButton_F9,
                Strike_Pro_EU_RadioButton_F10, Strike_Pro_EU_RadioButton_F11, Strike_Pro_EU_RadioButton_F12, Strike_Pro_EU_RadioButton_PrintScreen, Strike_Pro_EU_RadioButton_ScrollLock,
                Strike_Pro_EU_RadioButton_PauseBreak, Strike_Pro_EU_RadioButton_GraveAccentAndTilde, Strike_Pro_EU_RadioButton_1, Strike_Pro_EU_RadioButton_2, Strike_Pro_EU_RadioButton_3,
                Strike_Pro_EU_RadioButton_4, Strike_Pro_EU_RadioButton_5, Strike_Pro_EU_RadioButton_6, Strike_Pro_EU_RadioButton_7, Strike_Pro_EU_RadioButton_8,
                Strike_Pro_EU_RadioButton_9, Strike_Pro_EU_RadioButton_0, Strike_Pro_EU_RadioButton_MinusAndUnderscore, Strike_Pro_EU_RadioButton_EqualsAndPlus, Strike_Pro_EU_RadioButton_Backspace,
                Strike_Pro_EU_RadioButton_Insert, Strike_Pro_EU_RadioButton_Home, Strike_Pro_EU_RadioButton_PageUp, Strike_Pro_EU_RadioButton_Tab, Strike_Pro_EU_RadioButton_Q,
                Strike_Pro_EU_RadioButton_W, Strike_Pro_EU_RadioButton_E, Strike_Pro_EU_RadioButton_R, Strike_Pro_EU_RadioButton_T, Strike_Pro_EU_RadioButton_Y,
                Strike_Pro_EU_RadioButton_U, Strike_Pro_EU_RadioButton_I, Strike_Pro_EU_RadioButton_O, Strike_Pro_EU_RadioButton_P, Strike_Pro_EU_RadioButton_BracketLeft,
                Strike_Pro_EU_RadioButton_BracketRight, Strike_Pro_EU_RadioButton_Delete, Strike_Pro_EU_RadioButton_End, Strike_Pro_EU_RadioButton_PageDown, Strike_Pro_EU_RadioButton_CapsLock,
                Strike_Pro_EU_RadioButton_A, Strike_Pro_EU_RadioButton_S, Strike_Pro_EU_RadioButton_D, Strike_Pro_EU_RadioButton_F, Strike_Pro_EU_RadioButton_G,
                Strike_Pro_EU_RadioButton_H, Strike_Pro_EU_RadioButton_J, Strike_Pro_EU_RadioButton_K, Strike_Pro_EU_RadioButton_L, Strike_Pro_EU_RadioButton_SemicolonAndColon,
                Strike_Pro_EU_RadioButton_ApostropheAndDoubleQuote, Strike_Pro_EU_RadioButton_LeftShift, Strike_Pro_EU_RadioButton_Z, Strike_Pro_EU_RadioButton_X, Strike_Pro_EU_RadioButton_C,
                Strike_Pro_EU_RadioButton_V, Strike_Pro_EU_RadioButton_B, Strike_Pro_EU_RadioButton_N, Strike_Pro_EU_RadioButton_M, Strike_Pro_EU_RadioButton_CommaAndLessThan,
                Strike_Pro_EU_RadioButton_PeriodAndBiggerThan, Strike_Pro_EU_RadioButton_SlashAndQuestionMark, Strike_Pro_EU_RadioButton_TildeAndPoundsign, Strike_Pro_EU_RadioButton_Backslash, Strike_Pro_EU_RadioButton_RightShift,
                Strike_Pro_EU_RadioButton_UpArrow, Strike_Pro_EU_RadioButton_LeftCtrl, Strike_Pro_EU_RadioButton_LeftGui, Strike_Pro_EU_RadioButton_LeftAlt, Strike_Pro_EU_RadioButton_Space,
                Strike_Pro_EU_RadioButton_RightAlt, Strike_Pro_EU_RadioButton_RightGui, Strike_Pro_EU_RadioButton_RightCtrl, Strike_Pro_EU_RadioButton_LeftArrow, Strike_Pro_EU_RadioButton_DownArrow,
                Strike_Pro_EU_RadioButton_RightArrow, Strike_Pro_EU_RadioButton_Enter, Strike_Pro_EU_RadioButton_NumLock, Strike_Pro_EU_RadioButton_KeypadSlash, Strike_Pro_EU_RadioButton_KeypadAsterisk,
                Strike_Pro_EU_RadioButton_KeypadMinus, Strike_Pro_EU_RadioButton_Keypad7, Strike_Pro_EU_RadioButton_Keypad8, Strike_Pro_EU_RadioButton_Keypad9, Strike_Pro_EU_RadioButton_KeypadPlus,
                Strike_Pro_EU_RadioButton_Keypad4, Strike_Pro_EU_RadioButton_Keypad5, Strike_Pro_EU_RadioButton_Keypad6, Strike_Pro_EU_RadioButton_Keypad1, Strike_Pro_EU_RadioButton_Keypad2,
                Strike_Pro_EU_RadioButton_Keypad3, Strike_Pro_EU_RadioButton_KeypadEnter, Strike_Pro_EU_RadioButton_Keypad0, Strike_Pro_EU_RadioButton_KeypadComma,

                Strike_Pro_RadioButton_JP_KeypadEnter, Strike_Pro_RadioButton_JP_KeypadComma, Strike_Pro_RadioButton_JP_Keypad0, Strike_Pro_RadioButton_JP_Keypad3, Strike_Pro_RadioButton_JP_Keypad2,
                Strike_Pro_RadioButton_JP_Keypad1, Strike_Pro_RadioButton_JP_KeypadPlus, Strike_Pro_RadioButton_JP_Keypad6, Strike_Pro_RadioButton_JP_Keypad5, Strike_Pro_RadioButton_JP_Keypad4,
                Strike_Pro_RadioButton_JP_Keypad9, Strike_Pro_RadioButton_JP_Keypad8, Strike_Pro_RadioButton_JP_Keypad7, Strike_Pro_RadioButton_JP_KeypadMinus, Strike_Pro_RadioButton_JP_KeypadAsterisk,
                Strike_Pro_RadioButton_JP_KeypadSlash, Strike_Pro_RadioButton_JP_NumLock, Strike_Pro_RadioButton_JP_RightArrow, Strike_Pro_RadioButton_JP_DownArrow, Strike_Pro_RadioButton_JP_LeftArrow,
                Strike_Pro_RadioButton_JP_UpArrow, Strike_Pro_RadioButton_JP_PageDown, Strike_Pro_RadioButton_JP_End, Strike_Pro_RadioButton_JP_Delete, Strike_Pro_RadioButton_JP_PageUp,
                Strike_Pro_RadioButton_JP_Home, Strike_Pro_RadioButton_JP_Insert, Strike_Pro_RadioButton_JP_RightCtrl, Strike_Pro_RadioButton_JP_RightAlt, Strike_Pro_RadioButton_JP_Space,
                Strike_Pro_RadioButton_JP_LeftAlt, Strike_Pro_RadioButton_JP_LeftWin, Strike_Pro_RadioButton_JP_LeftCtrl, Strike_Pro_RadioButton_JP_RightShift, Strike_Pro_RadioButton_JP_SlashAndQuestionMark,
                Strike_Pro_RadioButton_JP_PeriodAndBiggerThan, Strike_Pro_RadioButton_JP_CommaAndLessThan, Strike_Pro_RadioButton_JP_M, Strike_Pro_RadioButton_JP_N, Strike_Pro_RadioButton_JP_B,
                Strike_Pro_RadioButton_JP_V, Strike_Pro_RadioButton_JP_C, Strike_Pro_RadioButton_JP_X, Strike_Pro_RadioButton_JP_Z, Strike_Pro_RadioButton_JP_LeftShift,
                Strike_Pro_RadioButton_JP_Asterisk, Strike_Pro_RadioButton_JP_PlusSign, Strike_Pro_RadioButton_JP_L, Strike_Pro_RadioButton_JP_K, Strike_Pro_RadioButton_JP_J,
                Strike_Pro_RadioButton_JP_H, Strike_Pro_RadioButton_JP_G, Strike_Pro_RadioButton_JP_F, Strike_Pro_RadioButton_JP_D, Strike_Pro_RadioButton_JP_S,
                Strike_Pro_RadioButton_JP_A, Strike_Pro_RadioButton_JP_CapsLock, Strike_Pro_RadioButton_JP_RightParenthesis, Strike_Pro_RadioButton_JP_LeftParenthesis, Strike_Pro_RadioButton_JP_GraveAccent,
                Strike_Pro_RadioButton_JP_P, Strike_Pro_RadioButton_JP_O, Strike_Pro_RadioButton_JP_I, Strike_Pro_RadioButton_JP_U, Strike_Pro_RadioButton_JP_Y,
                Strike_Pro_RadioButton_JP_T, Strike_Pro_RadioButton_JP_R, Strike_Pro_RadioButton_JP_E, Strike_Pro_RadioButton_JP_W, Strike_Pro_RadioButton_JP_Q,
                Strike_Pro_RadioButton_JP_Tab, Strike_Pro_RadioButton_JP_Backspace, Strike_Pro_RadioButton_JP_AndTilde, Strike_Pro_RadioButton_JP_Minus, Strike_Pro_RadioButton_JP_0,
                Strike_Pro_RadioButton_JP_9, Strike_Pro_RadioButton_JP_8, Strike_Pro_RadioButton_JP_7, Strike_Pro_RadioButton_JP_6, Strike_Pro_RadioButton_JP_5,
                Strike_Pro_RadioButton_JP_4, Strike_Pro_RadioButton_JP_3, Strike_Pro_RadioButton_JP_2, Strike_Pro_RadioButton_JP_1, Strike_Pro_RadioButton_JP_FHK,
                Strike_Pro_RadioButton_JP_PauseBreak, Strike_Pro_RadioButton_JP_ScrollLock, Strike_Pro_RadioButton_JP_PrintScreen, Strike_Pro_RadioButton_JP_F12, Strike_Pro_RadioButton_JP_F11,
                Strike_Pro_RadioButton_JP_F10, Strike_Pro_RadioButton_JP_F9, Strike_Pro_RadioButton_JP_F8, Strike_Pro_RadioButton_JP_F7, Strike_Pro_RadioButton_JP_F6,
                Strike_Pro_RadioButton_JP_F5, Strike_Pro_RadioButton_JP_F4, Strike_Pro_RadioButton_JP_F3, Strike_Pro_RadioButton_JP_F2, Strike_Pro_RadioButton_JP_F1,
                Strike_Pro_RadioButton_JP_ESC, Strike_Pro_RadioButton_JP_Enter, Strike_Pro_RadioButton_JP_MubhenkanKey, Strike_Pro_RadioButton_JP_Backslash, Strike_Pro_RadioButton_JP_HenkanKey,
                Strike_Pro_RadioButton_JP_KanaKey, Strike_Pro_RadioButton_JP_Underscore
            };
        }

        /// <summary>
        /// 設定畫面元件的事件
        /// </summary>
        private void ConnectEvents()
        {
            // Loaded and Unloaded can each fire more than once if the control leaves and re-enters
            // a visual tree. They are subscribed only once, because this method runs only from
            // OnInitialized.
            Loaded += UserControl_Loaded;
            Unloaded += UserControl_Unloaded;

            // The close button and the two page radio buttons here belong to the key page. The
            // power page wires its own copies to these same three handlers further down, so
            // switching pages behaves the same from either page.
            Button_Close.Click += Button_Close_Click;
            RadioButton_Keys.Checked += RadioButton_Keys_Checked;
            RadioButton_Power.Checked += RadioButton_Power_Checked;

            // 鍵盤按鍵
            foreach (Path key in KeyPaths())
            {
                // On the right-hand side, these names are handler methods of this class. An
                // inherited event cannot be used as a value here, so the compiler resolves them to
                // methods. PreviewMouseLeftButtonUp is the tunneling form, so the handler runs
                // before the bubbling MouseLeftButtonUp reaches anything.
                key.MouseEnter += MouseEnter;
                key.MouseLeave += MouseLeave;
                key.PreviewMouseLeftButtonUp += PreviewMouseLeftButtonUp;
            }

            // 快捷鍵區
            foreach (UIElement element in new UIElement[] { Strike_Pro_RadioButton_MArea, Strike_Shortcuts_Circle, Strike_Pro_EU_RadioButton_MArea, Strike_Shortcuts_EU_Circle, Strike_Pro_RadioButton_JP_Shortcuts, Strike_Shortcuts_JP_Circle })
            {
                // For each layout, the shortcut radio button and its circle are wired to the same
                // three handlers. Hovering or clicking either part acts the same, and the handler
                // can tell them apart only through the sender.
                element.MouseEnter += Strike_Pro_RadioButton_MArea_MouseEnter;
                element.MouseLeave += Strike_Pro_RadioButton_MArea_MouseLeave;
                element.PreviewMouseLeftButtonUp += Strike_Pro_RadioButton_MArea_PreviewMouseLeftButtonUp;
            }

            // 滾輪
            foreach (UIElement element in new UIElement[] { Strike_Pro_RadioButton_Scroll, Strike_Scroll_Circle, Strike_Pro_EU_RadioButton_Scroll, Strike_Scroll_EU_Circle, Strike_Pro_RadioButton_JP_ScrollWheelSettings, Strike_Scroll_JP_Circle })
            {
                // Same pattern as the shortcut area. Each layout's scroll-wheel radio button and
                // its circle share one hover, leave and click handler set.
                element.MouseEnter += Strike_Pro_RadioButton_Scroll_MouseEnter;
                element.MouseLeave += Strike_Pro_RadioButton_Scroll_MouseLeave;
                element.PreviewMouseLeftButtonUp += Strike_Pro_RadioButton_Scroll_PreviewMouseLeftButtonUp;
            }

            // M1~M3 設定
            ComboBox_M1_Setting.SelectionChanged += ComboBox_M1_Setting_SelectionChanged;
            // M1, M2 and M3 each receive the same three kinds of handler: a setting selection
            // change, a macro editor button, and an app-shortcut select button. M3's lines come in
            // a different order, which has no effect because they subscribe to different controls.
            M1_Macro_Editor.Click += M1_Macro_Editor_Click;
            Button_M1_APPShortcutsSelect.Click += Button_M1_APPShortcutsSelect_Click;
            ComboBox_M2_Setting.SelectionChanged += ComboBox_M2_Setting_SelectionChanged;
            M2_Macro_Editor.Click += M2_Macro_Editor_Click;
            Button_M2_APPShortcutsSelect.Click += Button_M2_APPShortcutsSelect_Click;
            ComboBox_M3_Setting.SelectionChanged += ComboBox_M3_Setting_SelectionChanged;
            Button_M3_APPShortcutsSelect.Click += Button_M3_APPShortcutsSelect_Click;
            M3_Macro_Editor.Click += M3_Macro_Editor_Click;

            // 巨集編輯
            Button_Macro_Import.Click += Button_Import_Click;
            // Import and export are on the macro editor. Their handlers are named without the
            // Macro prefix that the buttons carry.
            Button_Macro_Export.Click += Button_Export_Click;
            // Both Checked and Unchecked are subscribed, so toggling the assign-delay option in
            // either direction reaches a handler.
            RadioButton_AssignDelayTime.Checked += RadioButton_AssignDelayTime_Checked;
            RadioButton_AssignDelayTime.Unchecked += RadioButton_AssignDelayTime_UnChecked;

            // PreviewTextInput tunnels before the TextBox inserts typed text. A handler that marks
            // it handled can therefore block characters before they appear in the box.
            TextBox_AssignDelayTime.PreviewTextInput += TextBox_PreviewTextInput;
            // Focus, mouse-down, key-down and key-up are all taken in preview or focus form. This
            // lets the delay box's handlers act before the TextBox's own processing of clicks and
            // keys.
            TextBox_AssignDelayTime.GotFocus += TextBox_GotFocus;
            TextBox_AssignDelayTime.LostFocus += TextBox_LostFocus;
            TextBox_AssignDelayTime.PreviewMouseLeftButtonDown += TextBox_AssignDelayTime_PreviewMouseLeftButtonDown;
            TextBox_AssignDelayTime.PreviewKeyDown += TextBox_AssignDelayTime_PreviewKeyDown;
            TextBox_AssignDelayTime.PreviewKeyUp += TextBox_AssignDelayTime_PreviewKeyUp;
            // The preview command-executed event has no instance event on TextBox, so it is
            // attached through AddHandler. It is raised for every command executed on this box,
            // including paste, cut and copy, before the command runs. Because handledEventsToo is
            // left at false, it is skipped once something earlier marks it handled.
            TextBox_AssignDelayTime.AddHandler(CommandManager.PreviewExecutedEvent, new ExecutedRoutedEventHandler(TextBox_PreviewExecuted_CtrlV));
            // Right button release on the delay box goes to a separate handler in the tunneling
            // phase, before any bubbling handling of the same release.
            TextBox_AssignDelayTime.PreviewMouseRightButtonUp += TextBox_PreviewMouseRightButtonUp;
            // TextChanged fires after each edit, including text set from code. SelectionChanged
            // also fires when only the caret moves.
            TextBox_AssignDelayTime.TextChanged += TextBox_AssignDelayTime_TextChanged;
            TextBox_AssignDelayTime.SelectionChanged += TextBox_SelectionChanged;

            // Mouse-wheel input over sss is caught in the tunneling phase, before sss or anything
            // inside it receives the bubbling wheel event.
            sss.PreviewMouseWheel += sss_PreviewMouseWheel;

            // The macro list gets its click, load and selection handlers.
            // ListView_MacroSetting.Loaded is separate from the control's own Loaded wired above,
            // and can fire at a different time.
            ListView_MacroSetting.PreviewMouseLeftButtonUp += ListView_MacroSetting_PreviewMouseLeftButtonUp;
            ListView_MacroSetting.Loaded += ListView_MacroSetting_Loaded;
            ListView_MacroSetting.SelectionChanged += ListView_MacroSetting_SelectionChanged;

            // The up, down and delete line buttons act on the macro list. Their handlers are
            // separate, so each must work out the current list selection itself.
            Button_UpLine.Click += Button_UpLine_Click;
            Button_DownLine.Click += Button_DownLine_Click;
            Button_DeleteLine.Click += Button_DeleteLine_Click;

            // Button_Reset_Click is shared by three default buttons (here, the scroll page's and
            // the power page's). That one handler serves the key, scroll and power pages, and can
            // tell them apart only by sender. Button_MacroSave_Click is likewise shared by two
            // save buttons.
            Button_Test.Click += Button_Test_Click;
            Button_Default.Click += Button_Reset_Click;
            Button_MacroSettingSave.Click += Button_MacroSave_Click;
            Button_MacroSettingClear.Click += Button_MacroClear_Click;
            Button_M_Scroll_Default.Click += Button_Reset_Click;
            Button_ScrollSettingSave.Click += Button_ScrollSettingSave_Click;
            Button_MSettingSave.Click += Button_MSettingSave_Click;
            Button_M_MacroSettingSave.Click += Button_MacroSave_Click;

            // 電源頁
            Button_POWER_Close.Click += Button_Close_Click;
            RadioButton_POWER_Keys.Checked += RadioButton_Keys_Checked;
            RadioButton_POWER_Power.Checked += RadioButton_Power_Checked;
            // Both LED sleep-mode and low-battery OSD check boxes subscribe to Checked and
            // Unchecked, so clearing the box also reaches code, not just ticking it.
            CheckBox_LEDSleepMode.Checked += CheckBox_LEDSleepMode_Checked;
            CheckBox_LEDSleepMode.Unchecked += CheckBox_LEDSleepMode_Unchecked;
            CheckBox_LowbatteryOSD.Checked += CheckBox_LowbatteryOSD_Checked;
            CheckBox_LowbatteryOSD.Unchecked += CheckBox_LowbatteryOSD_Unchecked;
            // The two OSD buttons open the opacity and alert settings. They are distinct from the
            // opacity slider wired below.
            Button_OSDOpacitySetting.Click += Button_OSDOpacitySetting_Click;
            Button_OSDAlertSetting.Click += Button_OSDAlertSetting_Click;

            // The three time boxes share one PreviewKeyDown handler, but each has its own focus
            // and selection handlers. A new time box needs all four subscriptions to behave like
            // these.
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

            // ValueChanged fires on every change of the slider value, whether it comes from
            // dragging or from code setting Value.
            Slider_OSD_Opacity.ValueChanged += Slider_OSD_Opacity_ValueChanged;
            Button_POWER_Default.Click += Button_Reset_Click;
            // The power page's save button has its own handler. Its default button reuses the
            // shared reset handler.
            Button_PowerSave.Click += Button_PowerSave_Click;

            // 其他
            CheckBox_MacroRecord.Checked += CheckBox_MacroRecord_Checked;
            CheckBox_MacroRecord.Unchecked += CheckBox_MacroRecord_Unchecked;
            // The power hint button shows and hides its hint through hover handlers only. No click
            // handler is attached here.
            Power_Hint_Button.MouseEnter += Button_MouseEnter;
            Power_Hint_Button.MouseLeave += Button_MouseLeave;
            // The US and EU language combo boxes share one SelectionChanged handler, which has
            // only the sender to tell which layout changed.
            Strike_Pro_ComboBox_LanguageUS.SelectionChanged += ComboBox_Language_SelectionChanged;
            Strike_Pro_ComboBox_LanguageEU.SelectionChanged += ComboBox_Language_SelectionChanged;
            // The back button on the M macro setting view is the last subscription. Its own
            // handler returns from that view.
            Button_M_MacroSetting_Back.Click += Button_M_MacroSetting_Back_Click;
        }
        #endregion

    }
}
