/*
 * Drives the lighting panel for one keyboard: it makes a button per lighting style, reconfigures
 * the main window's shared settings controls for the chosen style, and lets the user select keys
 * on a US or EU key drawing and give them custom colors. The three canvas mouse handlers test key
 * rectangles against a drag box and flag entries of DataCenter.CurrentList_Cust_KeySetting, which
 * line up by index with List_Device_Path. Results reach the device only through registry values:
 * Set_Device_Light writes the profile as JSON and then a preview command. UI_Loaded must run after
 * construction to restore the saved style.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Win32;


using UC_Mystic_Light.Animation;
using CS_CommonAPI;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_STRIKE_PRO_WIRELESS : UserControl
    {
        /// <summary>
        /// Key shapes drawn on the panel, used by index: entry i is painted, outlined and
        /// hit-tested for DataCenter.CurrentList_Cust_KeySetting[i], so both lists must hold the
        /// same keys in the same order. The code here only reads this list, and every loop that
        /// walks the setting list indexes into it, so it must be at least as long as that list.
        /// </summary>
        public List<Path> List_Device_Path = new List<Path>();

        /// <summary>
        /// Only "02" is treated as EU by ApplyKeyboardLanguageLayout, ActiveLayoutRoot and the
        /// hover overlay in MouseMove; any other value means the US drawing.
        /// </summary>
        public string KeyboardLanguage = "";   // "01" or "02"

        /// <summary>
        /// Drag-box corners, relative to ActiveLayoutRoot. The start is fixed on button-down (or
        /// follows the cursor while hovering) and the end follows MouseMove. They may be in either
        /// order, because Rect and DrawSelectBorder both normalize them.
        /// </summary>
        Point Point_Key_Start;
        Point Point_Key_End;
        /// <summary>
        /// Selection rectangle shown on Canvas_PerKey_SelectScope. DrawSelectBorder creates it
        /// lazily, and button-up removes it and resets the field to null, so the next drag adds a
        /// fresh one.
        /// </summary>
        Border Border_SelectedArea;
        /// <summary>
        /// True from a left-button-down in select mode until the matching button-up or mouse-leave.
        /// It switches MouseMove from hover highlighting to drag selection and tells button-up
        /// whether to apply the selection. A Ctrl-click on an already selected key clears it early,
        /// so that click pushes no preview.
        /// </summary>
        bool bPerKey_LB_Pressed;

        /// <summary>
        /// Builds the style buttons only; restoring the saved style and pushing the first preview
        /// wait for UI_Loaded.
        /// </summary>
        public UC_Panel_STRIKE_PRO_WIRELESS()
        {
            InitializeComponent();
            // Empties the panel so it holds only the buttons added below, which later loops find
            // with OfType<Button_Style>.
            WrapPanel_Button_Style.Children.Clear();
            // The language is read once here and not reread anywhere in this class, so a later
            // registry change has no effect unless the field is set again.
            KeyboardLanguage = MainData.GetRegKey("LED", "KeyboardLanguage");

            // Button_Style_Click writes the same value again on every click.
            DataCenter.CurrentMainDeviceName = Class_STRIKE_PRO_WIRELESS.DeviceID;

            // With no current part item the panel stays empty and UI_Loaded finds no button to
            // replay, so no style is restored.
            if (DataCenter.CurrentPartItem != null)
            {
                for (int i = 0; i < DataCenter.CurrentPartItem.Style.Count; i++)
                {
                    // Each entry of the part's style list is turned back into an EnumStyle by its
                    // name, and buttons appear in list order. The constructor has no catch, so a
                    // name that is not an EnumStyle member makes Enum.Parse throw out to whoever
                    // creates the panel.
                    var btn = new Button_Style(
                        (EnumStyle)Enum.Parse(typeof(EnumStyle), DataCenter.CurrentPartItem.Style[i].ToString())
                    );
                    // Every button shares one click handler; the sender button tells the handler
                    // which style it stands for.
                    btn.Click += Button_Style_Click;
                    WrapPanel_Button_Style.Children.Add(btn);
                }
            }
        }

        // ---------- US / EU layout switching ----------

        /// <summary>
        /// Switch UI between US and EU layout based on KeyboardLanguage.
        /// </summary>
        private void ApplyKeyboardLanguageLayout()
        {
            // Both roots are set on every call, so exactly one drawing is visible afterwards.
            bool isEU = (KeyboardLanguage == "02");

            Device_LayoutRoot_US.Visibility = isEU ? Visibility.Collapsed : Visibility.Visible;
            Device_LayoutRoot_EU.Visibility = isEU ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Computed on each access, so it follows KeyboardLanguage without caching. Every
        /// GetPosition call in the mouse handlers measures against this root, and key rectangles
        /// built from Path Margin values are compared with those positions, so both must share this
        /// root's coordinate space.
        /// </summary>
        private FrameworkElement ActiveLayoutRoot =>
            (KeyboardLanguage == "02")
                ? (FrameworkElement)Device_LayoutRoot_EU
                : (FrameworkElement)Device_LayoutRoot_US;

        // ---------- UI Loaded ----------

        public void UI_Loaded()
        {
            // Queued with BeginInvoke so the body runs on a later dispatcher pass instead of
            // inside the caller. The method returns at once, and any exception is logged inside
            // the lambda rather than thrown to the caller.
            Application.Current.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    try
                    {
                        // Only profiles 1 to 3 are handled. For any other index nothing is
                        // initialized, no layout is chosen and no preview is sent.
                        if (DataCenter.CurrentProfileIndex < 1 || DataCenter.CurrentProfileIndex > 3) return;

                        Class_STRIKE_PRO_WIRELESS.List_Profile_Init();

                        // Apply US/EU layout first
                        ApplyKeyboardLanguageLayout();

                        // Replays a click on the first button whose style matches
                        // DataCenter.CurrentStyle, which restores the tags, CurrentStyleIndex and
                        // the settings controls. The null event args are never read by the
                        // handler. If no button matches, the controls keep their previous state.
                        foreach (Button_Style btn in
                            WrapPanel_Button_Style.Children.OfType<Button_Style>())
                        {
                            if (btn.EnumStyle_Button == DataCenter.CurrentStyle)
                            {
                                Button_Style_Click(btn, null);
                                break;
                            }
                        }

                        // Sent unconditionally because the replayed click above previews only when
                        // its button has focus, which it need not have at load.
                        Set_Device_Light();

                        // Compares the stored CurrentProfileIndex_PerKey/Index entry with the
                        // profile shown now; "-1" is the default when the entry is absent.
                        // Example: current profile 2 with a stored "3" calls ML_LockUI; a stored
                        // "2" or "-1" instead disables Apply and Cancel.
                        var iniProfileInfo = new Class_INI("ProfileInfo.cfg");
                        if (DataCenter.CurrentProfileIndex.ToString() !=
                            iniProfileInfo.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1")
                            && iniProfileInfo.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1")
                        {
                            DataCenter.ML_LockUI();
                        }
                        else
                        {
                            MainData.main_window.Button_Apply.IsEnabled = false;
                            MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The log line is the source file name from the current stack frame, then
                        // the method name and the full exception text. StackFrame returns a file
                        // name only when file info is available, so that part can be empty. The
                        // other try blocks here log the same way and swallow the error.
                        DataCenter.Log_Writer.WriteErrLog(
                            System.IO.Path.GetFileName(
                                new StackTrace(true)
                                    .GetFrame(0)
                                    .GetFileName()
                            ) + " " +
                            System.Reflection.MethodBase.GetCurrentMethod().Name +
                            " Error : " + ex);
                    }
                }));
        }

        // ---------- Style button click ----------

        void Button_Style_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The sender is cast with as. Any other sender leaves btnStyle null, and the first
                // member access below then throws into the catch.
                var btnStyle = sender as Button_Style;
                DataCenter.CurrentMainDeviceName = Class_STRIKE_PRO_WIRELESS.DeviceID;

                // The check state is kept in Tag: the clicked button gets "Checked" and every
                // other button gets "UnChecked".
                foreach (Button_Style x in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                    x.Tag = (x == btnStyle) ? "Checked" : "UnChecked";

                // This comparison runs before CurrentStyleIndex is updated below, so ML_LockUI is
                // called only when the click picks a style other than the current one. Clicking
                // the active style again leaves the lock state alone.
                if (DataCenter.CurrentStyle != btnStyle.EnumStyle_Button)
                    DataCenter.ML_LockUI();

                // CurrentStyleIndex is the style's position in the part's style list, not its enum
                // value. Example: for the list [Steady, Breath, Wave], a Wave click gives 2. If
                // the style is not in the list, the index keeps its old value.
                for (int i = 0; i < DataCenter.CurrentPartItem.Style.Count; i++)
                {
                    if (DataCenter.CurrentPartItem.Style[i] == btnStyle.EnumStyle_Button)
                    {
                        DataCenter.CurrentStyleIndex = i;
                        break;
                    }
                }

                // The settings controls are rebuilt on every click, focused or not, so the
                // replayed click from UI_Loaded restores them too.
                LoadUI_StyleSetting();

                // Preview and the Customize setup run only when the button has focus. A user click
                // normally gives it focus; the programmatic replay from UI_Loaded need not.
                if (btnStyle.IsFocused)
                {
                    Set_Device_Light();

                    // Customize switches to the advanced per-key view, restores the saved combo
                    // selection, turns on select mode and repaints every key from its stored
                    // setting.
                    if (DataCenter.CurrentStyle == EnumStyle.Customize)
                    {
                        MainData.main_window.ComboBox_Style.SelectedIndex =
                            DataCenter.CurrentDevice_Customized_Setting.Cust_StyleSelectedIndex;
                        LoadUI_StyleSetting_Customized();
                        // Select mode is checked so the canvas mouse-down handler starts in
                        // rectangle selection, not magic wand.
                        MainData.main_window.RadioButton_PerKey_Advanced_Select.IsChecked = true;

                        // With a null key list, ?.Count makes the comparison false, so the loop is
                        // skipped instead of throwing. Every key is also deselected and loses its
                        // outline, so a new selection starts empty.
                        for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting?.Count; i++)
                        {
                            // Keys are filled at alpha 102 (about 40% opacity). An Off key, or one
                            // whose first color is pure black, gets alpha 0 and shows as unlit.
                            // Example: a first color of (255,0,0) gives ARGB (102,255,0,0);
                            // (0,0,0) gives fully transparent.
                            byte alpha = 102;
                            if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.Off
                                || (
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR == 0 &&
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG == 0 &&
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB == 0))
                            {
                                alpha = 0;
                            }

                            // Only the first color ball of each key sets its on-screen fill.
                            List_Device_Path[i].Fill = new SolidColorBrush(Color.FromArgb(
                                alpha,
                                (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR,
                                (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG,
                                (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB));

                            // A white stroke at thickness 0 is the unselected look used throughout
                            // this class; selected keys get black at thickness 3.
                            List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                            List_Device_Path[i].StrokeThickness = 0;
                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(
                    System.IO.Path.GetFileName(
                        new StackTrace(true)
                            .GetFrame(0)
                            .GetFileName()
                    ) + " " +
                    System.Reflection.MethodBase.GetCurrentMethod().Name +
                    " Error : " + ex);
            }
        }

        // ---------- LoadUI_StyleSetting ----------

        public void LoadUI_StyleSetting()
        {
            try
            {
                // Starts by putting every shared main-window control into the basic-mode default:
                // basic grid and brightness shown; advanced grid, per-key tools, speed, wave
                // length and direction hidden. The switch below then only turns on what a style
                // needs.
                MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
                MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Collapsed;
                MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Collapsed;
                MainData.main_window.tbxLEDStyle.Visibility = Visibility.Collapsed;
                MainData.main_window.ComboBox_Style.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Collapsed;
                MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
                MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Collapsed;
                // Both setup methods give this checkbox the same margin, because the one control
                // is moved between the basic and advanced color panels.
                MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
                MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_WaveLength.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                MainData.main_window.Grid_Direction.Visibility = Visibility.Collapsed;
                MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;

                WrapPanel_Button_Style.Visibility = Visibility.Visible;

                // Both color panels are emptied because the same control instances are re-added
                // below and in LoadUI_StyleSetting_Customized. A WPF element can have only one
                // parent, so adding one still held by the other panel would throw.
                MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();
                // Both color-mode radios start unchecked; the restore loop after the switch checks
                // one again if the style added them.
                MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
                MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;

                ScrollViewer_Button_Style.Visibility = Visibility.Visible;
                Border_Device_Advanced.Visibility = Visibility.Collapsed;

                // The slider is given a 1 to 5 range before the stored
                // DataCenter.CurrentBrightness is applied.
                MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5;
                MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(DataCenter.CurrentBrightness);

                // hide all basic speed/direction radios
                MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_clockwise_follow.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_counterclockwise_follow.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_inner.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_return.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_outward_horizon.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_inward_horizon.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_outward_ripple.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_inward_ripple.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_1key_reactive.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_9key_reactive.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_music_vertical.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_music_separate.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_music_horizontal.Visibility = Visibility.Collapsed;

                // Each case shows only the controls its style uses and moves the needed color
                // controls into WrapPanel_ColorSetting; the order they are added in is their
                // display order. Off, Overlap, Dance, Customize and any style without a case add
                // no color balls or color-mode radios.
                switch (DataCenter.CurrentStyle)
                {
                    // Off hides both the color title and brightness, leaving only the style
                    // buttons visible.
                    case EnumStyle.Off:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Collapsed;
                        break;

                    // Overlap keeps brightness but shows no color controls.
                    case EnumStyle.Overlap:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        break;

                    // Steady offers the two color-mode radios around the rainbow image and a
                    // single color ball.
                    case EnumStyle.Steady:
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.CheckBox_ColorSetting_Color1);

                        // Colors are matched to checkboxes by Uid: the checkbox with Uid n takes
                        // CurrentStyleSetting.Color[n-1]. Example: Uid "1" gets Color[0] and Uid
                        // "2" gets Color[1]. A checkbox whose Uid exceeds the color count keeps
                        // its old background, and a null color list skips the loop. The same
                        // matching is repeated in each style case below.
                        foreach (var cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                            {
                                if (Convert.ToInt32(cb.Uid) == i + 1)
                                {
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        255,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    // TryFindResource searches upward from this panel. If the
                                    // style is not found, the cast gives null and the checkbox
                                    // falls back to its default look.
                                    cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;

                    // Breath adds the speed row and a second color ball, so two colors are painted
                    // when the setting holds two.
                    case EnumStyle.Breath:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.CheckBox_ColorSetting_Color2);

                        foreach (var cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                            {
                                if (Convert.ToInt32(cb.Uid) == i + 1)
                                {
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        255,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;

                    // ColorCycle shows the same controls as Breath: speed plus two color balls.
                    case EnumStyle.ColorCycle:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.CheckBox_ColorSetting_Color2);

                        foreach (var cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                            {
                                if (Convert.ToInt32(cb.Uid) == i + 1)
                                {
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        255,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;

                    // Wave adds the direction row with the four straight directions, plus two
                    // color balls.
                    case EnumStyle.Wave:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.CheckBox_ColorSetting_Color1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.CheckBox_ColorSetting_Color2);

                        foreach (var cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                            {
                                if (Convert.ToInt32(cb.Uid) == i + 1)
                                {
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        255,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;

                    // Reactive reuses the direction row for the 1-key and 9-key choice. That
                    // choice is restored further down from CurrentWaveMode, not CurrentDirection.
                    // It has one color ball.
                    case EnumStyle.Reactive:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_1key_reactive.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_9key_reactive.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.CheckBox_ColorSetting_Color1);

                        foreach (var cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                            {
                                if (Convert.ToInt32(cb.Uid) == i + 1)
                                {
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        255,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;

                    // Dance uses Hidden rather than Collapsed for the color title, so its layout
                    // space stays reserved. It shows the random-color canvas and no color
                    // controls.
                    case EnumStyle.Dance:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                        MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Visible;
                        break;

                    // Radar shows speed, wave length and direction; the directions offered are
                    // left, right, clockwise, counterclockwise and return. It has one color ball.
                    case EnumStyle.Radar:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_WaveLength.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_return.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.CheckBox_ColorSetting_Color1);

                        foreach (var cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                            {
                                if (Convert.ToInt32(cb.Uid) == i + 1)
                                {
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        255,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;

                    // Whirlpool adds only the rainbow image, with no color-mode radios or color
                    // balls, so the radio restore after the switch finds nothing to check.
                    case EnumStyle.Whirlpool:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_clockwise_follow.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_counterclockwise_follow.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.image_ColorSetting_RainbowBall);
                        break;

                    // Horizon and Ripple both show speed, wave length and direction with an
                    // outward and an inward choice. Direction codes 6 and 7 are mapped to the
                    // right pair by style further down.
                    case EnumStyle.Horizon:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_WaveLength.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_outward_horizon.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_inward_horizon.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.CheckBox_ColorSetting_Color1);

                        foreach (var cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                            {
                                if (Convert.ToInt32(cb.Uid) == i + 1)
                                {
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        255,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;

                    case EnumStyle.Ripple:
                        MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_WaveLength.Visibility = Visibility.Visible;
                        MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_outward_ripple.Visibility = Visibility.Visible;
                        MainData.main_window.RadioButton_PerKey_Basic_inward_ripple.Visibility = Visibility.Visible;
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.image_ColorSetting_RainbowBall);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                        MainData.main_window.WrapPanel_ColorSetting.Children.Add(
                            MainData.main_window.CheckBox_ColorSetting_Color1);

                        foreach (var cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                            {
                                if (Convert.ToInt32(cb.Uid) == i + 1)
                                {
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        255,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                        (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                    cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    break;
                                }
                            }
                        }
                        break;

                    // Customize hides the basic color and brightness controls and shows the
                    // introduction. The per-key editor itself is built by
                    // LoadUI_StyleSetting_Customized from Button_Style_Click.
                    case EnumStyle.Customize:
                        MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        MainData.main_window.Grid_Brightness.Visibility = Visibility.Collapsed;
                        MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Visible;
                        break;
                }

                // restore color mode selection
                foreach (var rb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                {
                    // Only radios now in WrapPanel_ColorSetting are scanned. CurrentRGBModeType
                    // true picks the radio with Uid 0, false the one with Uid 1. If the style
                    // added no radios, none is checked.
                    if (Convert.ToInt32(rb.Uid) == (DataCenter.CurrentRGBModeType ? 0 : 1))
                    {
                        rb.IsChecked = true;
                        break;
                    }
                }

                // restore speed
                foreach (var rb in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                {
                    // Speed radios are numbered from 0 by Uid while CurrentLightspeed counts from
                    // 1, so a stored speed of 3 checks the radio with Uid "2". This runs even when
                    // the speed row is hidden, so the right choice is already set if the row is
                    // shown.
                    if (Convert.ToInt32(rb.Uid) + 1 == DataCenter.CurrentLightspeed)
                    {
                        rb.IsChecked = true;
                        break;
                    }
                }

                // restore waveLength
                foreach (var rb in MainData.main_window.WrapPanel_PerKey_Basic_WaveLength.Children.OfType<RadioButton>())
                {
                    // Wave length compares Uid directly with CurrentWaveLength, with no offset,
                    // unlike speed above.
                    if (Convert.ToInt32(rb.Uid) == DataCenter.CurrentWaveLength)
                    {
                        rb.IsChecked = true;
                        break;
                    }
                }

                // direction / wave mode
                switch (DataCenter.CurrentDirection)
                {
                    // The radio for the stored direction is checked even when the current style
                    // hides it. Codes without a case, such as 3, check nothing and leave earlier
                    // checks in place.
                    case 1:
                        MainData.main_window.RadioButton_PerKey_Basic_right.IsChecked = true;
                        break;
                    case 2:
                        MainData.main_window.RadioButton_PerKey_Basic_left.IsChecked = true;
                        break;
                    case 4:
                        MainData.main_window.RadioButton_PerKey_Basic_up.IsChecked = true;
                        break;
                    case 5:
                        MainData.main_window.RadioButton_PerKey_Basic_down.IsChecked = true;
                        break;
                    // Codes 6 and 7 are shared by Horizon and Ripple and resolved by style: 6 is
                    // outward and 7 is inward. For any other style they check nothing.
                    case 6:
                        switch (DataCenter.CurrentStyle)
                        {
                            case EnumStyle.Horizon:
                                MainData.main_window.RadioButton_PerKey_Basic_outward_horizon.IsChecked = true;
                                break;
                            case EnumStyle.Ripple:
                                MainData.main_window.RadioButton_PerKey_Basic_outward_ripple.IsChecked = true;
                                break;
                        }
                        break;
                    case 7:
                        switch (DataCenter.CurrentStyle)
                        {
                            case EnumStyle.Horizon:
                                MainData.main_window.RadioButton_PerKey_Basic_inward_horizon.IsChecked = true;
                                break;
                            case EnumStyle.Ripple:
                                MainData.main_window.RadioButton_PerKey_Basic_inward_ripple.IsChecked = true;
                                break;
                        }
                        break;
                    case 8:
                        MainData.main_window.RadioButton_PerKey_Basic_return.IsChecked = true;
                        break;
                    case 9:
                        MainData.main_window.RadioButton_PerKey_Basic_clockwise.IsChecked = true;
                        break;
                    case 10:
                        MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.IsChecked = true;
                        break;
                    case 11:
                        MainData.main_window.RadioButton_PerKey_Basic_clockwise_follow.IsChecked = true;
                        break;
                    case 12:
                        MainData.main_window.RadioButton_PerKey_Basic_counterclockwise_follow.IsChecked = true;
                        break;
                }

                // Reactive mode is restored separately from direction: 1 checks the 1-key radio, 2
                // the 9-key radio, and any other value leaves both as they were.
                switch (DataCenter.CurrentWaveMode)
                {
                    case 1:
                        MainData.main_window.RadioButton_PerKey_Basic_1key_reactive.IsChecked = true;
                        break;
                    case 2:
                        MainData.main_window.RadioButton_PerKey_Basic_9key_reactive.IsChecked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(
                    System.IO.Path.GetFileName(
                        new StackTrace(true)
                            .GetFrame(0)
                            .GetFileName()
                    ) + " " +
                    System.Reflection.MethodBase.GetCurrentMethod().Name +
                    " Error : " + ex);
            }
        }

        // ---------- Device profile helpers ----------

        public void LoadUI_StyleSetting_Customized()
        {
            try
            {
                // Swaps the shared window from the basic grid to the advanced per-key grid, and
                // hides this panel's style buttons in favor of Border_Device_Advanced. The
                // negative top margin pulls the advanced grid up by 123 units.
                MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Collapsed;
                MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;
                MainData.main_window.grid_PerKeySetting_Advanced.Margin = new Thickness(0, -123, 0, 0);
                MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Collapsed;
                MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Visible;
                MainData.main_window.tbxLEDStyle.Visibility = Visibility.Collapsed;
                MainData.main_window.ComboBox_Style.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Visible;
                ScrollViewer_Button_Style.Visibility = Visibility.Collapsed;
                Border_Device_Advanced.Visibility = Visibility.Visible;
                MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;
                MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Visible;
                MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Visible;
                MainData.main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Collapsed;
                MainData.main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Collapsed;
                MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Collapsed;
                MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);

                // The advanced wave, direction, center, speed and wave-length controls are all
                // hidden, and neither style handled below shows them again.
                MainData.main_window.Canvas_PerKey_Advanced_WaveMode.Visibility = Visibility.Collapsed;
                MainData.main_window.Canvas_PerKey_Advanced_WaveDirection.Visibility = Visibility.Collapsed;
                MainData.main_window.Canvas_PerKey_Advanced_Center.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_Direction_Advanced.Visibility = Visibility.Collapsed;

                // Both color panels are emptied before CheckBox_ColorSetting_Color1 is added to
                // the advanced one, because that same control may still sit in the basic panel
                // from LoadUI_StyleSetting.
                MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

                // Only Off and Steady are handled for a custom key style. Any other style leaves
                // the advanced color title shown with no controls under it.
                switch (DataCenter.Current_Cust_StyleItem_Style)
                {
                    case EnumStyle.Off:
                        MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
                        break;

                    case EnumStyle.Steady:
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(
                            MainData.main_window.CheckBox_ColorSetting_Color1);

                        foreach (var cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.Current_Cust_StyleItem.ColorBall_RGB?.Count; i++)
                            {
                                if (Convert.ToInt32(cb.Uid) == i + 1)
                                {
                                    // A color ball whose ToggleButton is on is drawn opaque with
                                    // the normal style; one that is off is drawn at alpha 0x26 (38
                                    // of 255, about 15%) with the disabled style. Example: an off
                                    // ball of (0,128,255) gives ARGB (38,0,128,255).
                                    var item = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i];
                                    cb.Background = new SolidColorBrush(Color.FromArgb(
                                        (byte)(item.ToggleButton ? 0xFF : 0x26),
                                        (byte)item.ColorR,
                                        (byte)item.ColorG,
                                        (byte)item.ColorB));
                                    cb.Style = TryFindResource(
                                        item.ToggleButton
                                            ? "Style_CheckBox_PerKey_ColorSetting_ColorBall"
                                            : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable")
                                        as Style;
                                    break;
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(
                    System.IO.Path.GetFileName(
                        new StackTrace(true)
                            .GetFrame(0)
                            .GetFileName()
                    ) + " " +
                    System.Reflection.MethodBase.GetCurrentMethod().Name +
                    " Error : " + ex);
            }
        }

        /// <summary>
        /// Sends the current profile for preview through registry values under "LED". The steps run
        /// in this order: clear the command, pause briefly, write the profile index and JSON data,
        /// then write the preview command naming this device. The data is therefore in place before
        /// the command appears.
        /// </summary>
        public void Set_Device_Light()
        {
            try
            {
                MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                // SpinUntil with a condition that is never true just waits out its 10 ms timeout.
                // Together with the clear above, ML_CMD passes through an empty value before each
                // new command, so sending the same command twice still gives two separate changes.
                System.Threading.SpinWait.SpinUntil(() => false, 10);
                // The whole DataCenter.CurrentProfileClass is serialized, so any in-memory change
                // to it goes out with this preview.
                string rgb_JSON = CS_CommonAPI.EX_JSON.JSONSerializer(
                    DataCenter.CurrentProfileClass);

                MainData.SetRegKey("LED", "ML_DATA_CurrentProfileIndex",
                    DataCenter.CurrentProfileIndex, RegistryValueKind.String);
                MainData.SetRegKey("LED", "ML_DATA", rgb_JSON, RegistryValueKind.String);
                // The command string ends with the device ID, so each command names the device it
                // is meant for.
                MainData.SetRegKey("LED", "ML_CMD",
                    "PreviewEffect_" + Class_STRIKE_PRO_WIRELESS.DeviceID,
                    RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(
                    System.IO.Path.GetFileName(
                        new StackTrace(true)
                            .GetFrame(0)
                            .GetFileName()
                    ) + " " +
                    System.Reflection.MethodBase.GetCurrentMethod().Name +
                    " Error : " + ex);
            }
        }

        /// <summary>
        /// Writes a save command with the same clear, pause and write sequence as Set_Device_Light,
        /// but writes no profile index or data of its own.
        /// </summary>
        public void Save_Device_Light()
        {
            try
            {
                MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                System.Threading.SpinWait.SpinUntil(() => false, 10);
                MainData.SetRegKey("LED", "ML_CMD",
                    "SaveDeviceLightInFW_" + Class_STRIKE_PRO_WIRELESS.DeviceID,
                    RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(
                    System.IO.Path.GetFileName(
                        new StackTrace(true)
                            .GetFrame(0)
                            .GetFileName()
                    ) + " " +
                    System.Reflection.MethodBase.GetCurrentMethod().Name +
                    " Error : " + ex);
            }
        }

        // ---------- PerKey selection handlers (US/EU) ----------

        public void SyncSettingtoUI()
        {
            try
            {
                // Skipped while the magic-wand pick in the mouse-down handler runs. That pick
                // changes ComboBox_Style.SelectedIndex and Current_Cust_StyleItem to match the
                // picked key, and this guard keeps any call made meanwhile from copying them onto
                // the selected keys.
                if (MainData.main_window.bMagicWandProcess) return;

                for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; i++)
                {
                    // Only selected keys change. Each gets the current custom style, and for
                    // Steady a copy of every color value into the key's own ball objects, so later
                    // edits to Current_Cust_StyleItem do not reach the keys. Other styles update
                    // LEDStyle but leave the drawn fill as it was.
                    if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                    {
                        DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle =
                            DataCenter.Current_Cust_StyleItem_Style;

                        switch (DataCenter.Current_Cust_StyleItem_Style)
                        {
                            case EnumStyle.Off:
                                // Off clears the fill to fully transparent, matching how
                                // Button_Style_Click draws Off keys.
                                List_Device_Path[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                break;

                            case EnumStyle.Steady:
                                // Copies as many balls as the current style item has, so each
                                // key's ColorBall_RGB must be at least that long.
                                for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; j++)
                                {
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorR =
                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorR;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorG =
                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorG;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorB =
                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorB;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ToggleButton =
                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ToggleButton;
                                }

                                // The style is already known to be Steady here, so only the
                                // black-color case makes the key transparent; otherwise the fill
                                // gets the same 102 alpha used in Button_Style_Click.
                                byte alpha = 102;
                                if (DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR == 0 &&
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG == 0 &&
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB == 0)
                                {
                                    alpha = 0;
                                }

                                List_Device_Path[i].Fill = new SolidColorBrush(Color.FromArgb(
                                    alpha,
                                    (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR,
                                    (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG,
                                    (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB));
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(
                    System.IO.Path.GetFileName(
                        new StackTrace(true)
                            .GetFrame(0)
                            .GetFileName()
                    ) + " " +
                    System.Reflection.MethodBase.GetCurrentMethod().Name +
                    " Error : " + ex);
            }
        }

        // Canvas mouse handlers: positions are taken relative to the active (US/EU) layout root.

        private void Canvas_PerKey_SelectScope_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Acts on the first checked radio in WrapPanel_PerKey_Select. A checked radio with
                // an unhandled name reaches the default case, whose continue moves the scan on.
                // The break after the switch ends the scan once select or magic-wand mode has run.
                foreach (RadioButton rb in MainData.main_window.WrapPanel_PerKey_Select.Children.OfType<RadioButton>())
                {
                    if (rb.IsChecked == true)
                    {
                        switch (rb.Name)
                        {
                            case "RadioButton_PerKey_Advanced_Select":
                                // Marks a drag in progress so MouseMove grows the box and
                                // button-up applies the selection.
                                bPerKey_LB_Pressed = true;

                                // Without Ctrl every key is deselected first, so a plain click
                                // starts a new selection. With Ctrl earlier selections are kept
                                // and the click below toggles the key under the cursor.
                                if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                                {
                                    for (int i = 0; i < List_Device_Path.Count; i++)
                                    {
                                        List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                        List_Device_Path[i].StrokeThickness = 0;
                                        DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                                    }
                                }

                                // Start and end are the same point, so the Rect below has zero
                                // size. Because IntersectsWith counts touching edges, it then
                                // works as a point hit test on the key rectangles.
                                Point_Key_Start = e.GetPosition(ActiveLayoutRoot);
                                Point_Key_End = e.GetPosition(ActiveLayoutRoot);
                                DrawSelectBorder(Point_Key_Start, Point_Key_End);
                                var selectRect = new Rect(Point_Key_Start, Point_Key_End);

                                // hide both overlays initially
                                RadioButton_US_OverStyleMask.Visibility = Visibility.Collapsed;
                                // Any hover overlay left by MouseMove is hidden so it cannot cover
                                // the outlines drawn below.
                                RadioButton_EU_OverStyleMask.Visibility = Visibility.Collapsed;

                                for (int i = 0; i < List_Device_Path.Count; i++)
                                {
                                    var keyPath = List_Device_Path[i];
                                    // Key bounds use the Path's Margin as the top-left corner plus
                                    // its Width and Height. Key Paths must therefore be placed by
                                    // Margin inside the active layout root for this test to match
                                    // what is drawn.
                                    var keyRect = new Rect(keyPath.Margin.Left, keyPath.Margin.Top,
                                        keyPath.Width, keyPath.Height);

                                    if (keyRect.IntersectsWith(selectRect))
                                    {
                                        // A hit on an already selected key happens only with Ctrl
                                        // held, because a plain click cleared everything above. It
                                        // deselects that key and ends the drag, so MouseMove
                                        // cannot reselect it and button-up pushes nothing.
                                        if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                                        {
                                            List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                            List_Device_Path[i].StrokeThickness = 0;
                                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                                            bPerKey_LB_Pressed = false;
                                        }
                                        else
                                        {
                                            List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                            List_Device_Path[i].StrokeThickness = 3;
                                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = true;
                                        }
                                    }
                                    else if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                                    {
                                        List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                        List_Device_Path[i].StrokeThickness = 0;
                                        DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                                    }
                                }
                                break;

                            // The magic wand picks the key under the cursor and selects every key
                            // with the same style (for Steady, also the same colors and toggles).
                            // The whole pick finishes inside this click and never sets the drag
                            // flag.
                            case "RadioButton_PerKey_Advanced_MagicBar":
                                // Set for the whole pick and cleared at the end, so
                                // SyncSettingtoUI stays inactive while the combo box and style
                                // item are changed here.
                                MainData.main_window.bMagicWandProcess = true;

                                Point_Key_Start = e.GetPosition(ActiveLayoutRoot);
                                Point_Key_End = e.GetPosition(ActiveLayoutRoot);
                                DrawSelectBorder(Point_Key_Start, Point_Key_End);
                                var magicRect = new Rect(Point_Key_Start, Point_Key_End);

                                RadioButton_US_OverStyleMask.Visibility = Visibility.Collapsed;
                                RadioButton_EU_OverStyleMask.Visibility = Visibility.Collapsed;

                                for (int i = 0; i < List_Device_Path.Count; i++)
                                {
                                    var keyPath = List_Device_Path[i];
                                    var keyRect = new Rect(keyPath.Margin.Left, keyPath.Margin.Top,
                                        keyPath.Width, keyPath.Height);

                                    if (keyRect.IntersectsWith(magicRect))
                                    {
                                        var pickedKey = DataCenter.CurrentList_Cust_KeySetting[i];

                                        // Only a Steady pick copies its colors into
                                        // Current_Cust_StyleItem and resets the combo to index 0;
                                        // for other styles the editor keeps its current item.
                                        if (pickedKey.LEDStyle == EnumStyle.Steady)
                                        {
                                            DataCenter.Current_Cust_StyleSelectedIndex = 0;
                                            MainData.main_window.ComboBox_Style.SelectedIndex = 0;
                                            for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; j++)
                                            {
                                                DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorR = pickedKey.ColorBall_RGB[j].ColorR;
                                                DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorG = pickedKey.ColorBall_RGB[j].ColorG;
                                                DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorB = pickedKey.ColorBall_RGB[j].ColorB;
                                                DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ToggleButton = pickedKey.ColorBall_RGB[j].ToggleButton;
                                            }
                                        }

                                        // Rebuilds the advanced color controls from the colors
                                        // just copied, before the matching pass below.
                                        LoadUI_StyleSetting_Customized();

                                        // select every key with the same effect and colors as the picked key
                                        for (int k = 0; k < DataCenter.CurrentList_Cust_KeySetting.Count; k++)
                                        {
                                            // A key matches when it has the picked LEDStyle and,
                                            // for Steady, every ball up to the style item's count
                                            // equals the pick in R, G, B and toggle. Keys of any
                                            // other style match on style alone. Example: with a
                                            // Steady red pick, a Steady red key is selected and a
                                            // Steady blue key is deselected.
                                            var key = DataCenter.CurrentList_Cust_KeySetting[k];
                                            bool isSame = true;

                                            if (key.LEDStyle != pickedKey.LEDStyle)
                                            {
                                                isSame = false;
                                                List_Device_Path[k].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                                List_Device_Path[k].StrokeThickness = 0;
                                                key.isKeySelected = false;
                                            }
                                            else
                                            {
                                                if (key.LEDStyle == EnumStyle.Steady)
                                                {
                                                    for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; j++)
                                                    {
                                                        if (key.ColorBall_RGB[j].ColorR != pickedKey.ColorBall_RGB[j].ColorR
                                                            || key.ColorBall_RGB[j].ColorG != pickedKey.ColorBall_RGB[j].ColorG
                                                            || key.ColorBall_RGB[j].ColorB != pickedKey.ColorBall_RGB[j].ColorB
                                                            || key.ColorBall_RGB[j].ToggleButton != pickedKey.ColorBall_RGB[j].ToggleButton)
                                                        {
                                                            isSame = false;
                                                            break;
                                                        }
                                                    }
                                                }

                                                if (isSame)
                                                {
                                                    List_Device_Path[k].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                                    List_Device_Path[k].StrokeThickness = 3;
                                                    key.isKeySelected = true;
                                                }
                                                else
                                                {
                                                    List_Device_Path[k].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                                    List_Device_Path[k].StrokeThickness = 0;
                                                    key.isKeySelected = false;
                                                }
                                            }
                                        }
                                        // Stops after the first key hit, so keys overlapping at
                                        // the click point cannot start a second pick.
                                        break;
                                    }

                                    // Reached at the last index only when no key was hit, because
                                    // a hit breaks out first. A click on empty space therefore
                                    // clears every selection.
                                    if (i == List_Device_Path.Count - 1)
                                    {
                                        for (int k = 0; k < List_Device_Path.Count; k++)
                                        {
                                            List_Device_Path[k].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                            List_Device_Path[k].StrokeThickness = 0;
                                            DataCenter.CurrentList_Cust_KeySetting[k].isKeySelected = false;
                                        }
                                    }
                                }

                                MainData.main_window.bMagicWandProcess = false;
                                break;

                            default:
                                continue;
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(
                    System.IO.Path.GetFileName(
                        new StackTrace(true)
                            .GetFrame(0)
                            .GetFileName()
                    ) + " " +
                    System.Reflection.MethodBase.GetCurrentMethod().Name +
                    " Error : " + ex);
            }
        }

        /// <summary>
        /// Ends a drag. The box is removed in every case. If the drag is still active and at least
        /// one key is selected, ML_LockUI, SyncSettingtoUI and Set_Device_Light each run once. A
        /// drag that selected nothing sends no preview.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Border_SelectedArea != null)
            {
                Canvas_PerKey_SelectScope.Children.Remove(Border_SelectedArea);
                Border_SelectedArea = null;
            }

            if (bPerKey_LB_Pressed)
            {
                bPerKey_LB_Pressed = false;
                for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; i++)
                {
                    if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                    {
                        DataCenter.ML_LockUI();
                        SyncSettingtoUI();
                        Set_Device_Light();
                        break;
                    }
                }
            }
        }

        private void Canvas_PerKey_SelectScope_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (bPerKey_LB_Pressed)
                {
                    // While dragging, the end point follows the cursor and the box is redrawn from
                    // the fixed start; keys touching the box are selected on each move.
                    Point_Key_End = e.GetPosition(ActiveLayoutRoot);
                    DrawSelectBorder(Point_Key_Start, Point_Key_End);
                    var selectRect = new Rect(Point_Key_Start, Point_Key_End);

                    RadioButton_US_OverStyleMask.Visibility = Visibility.Collapsed;
                    RadioButton_EU_OverStyleMask.Visibility = Visibility.Collapsed;

                    for (int i = 0; i < List_Device_Path.Count; i++)
                    {
                        var keyPath = List_Device_Path[i];
                        var keyRect = new Rect(keyPath.Margin.Left, keyPath.Margin.Top,
                            keyPath.Width, keyPath.Height);

                        // With Ctrl held, keys outside the box are left alone, so a key swept once
                        // stays selected even if the box later shrinks away from it. Without Ctrl
                        // the selection is exactly the keys under the current box.
                        if (keyRect.IntersectsWith(selectRect))
                        {
                            List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                            List_Device_Path[i].StrokeThickness = 3;
                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = true;
                        }
                        else if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                            List_Device_Path[i].StrokeThickness = 0;
                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                        }
                    }
                }
                else
                {
                    // When not dragging, start and end both follow the cursor for hover
                    // highlighting, so the zero-size box again acts as a point test.
                    Point_Key_Start = e.GetPosition(ActiveLayoutRoot);
                    Point_Key_End = e.GetPosition(ActiveLayoutRoot);
                    DrawSelectBorder(Point_Key_Start, Point_Key_End);
                    var selectRect = new Rect(Point_Key_Start, Point_Key_End);

                    RadioButton_US_OverStyleMask.Visibility = Visibility.Collapsed;
                    RadioButton_EU_OverStyleMask.Visibility = Visibility.Collapsed;

                    for (int i = 0; i < List_Device_Path.Count; i++)
                    {
                        var keyPath = List_Device_Path[i];
                        var keyRect = new Rect(keyPath.Margin.Left, keyPath.Margin.Top,
                            keyPath.Width, keyPath.Height);

                        // Hover affects only unselected keys, so selected keys keep their black
                        // outline. The overlays are hidden at the start of every move, and one
                        // overlay is then placed on the last unselected key found under the
                        // cursor. None is shown while DataCenter.bModified_PerKey_Close is set.
                        if (!DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                        {
                            if (keyRect.IntersectsWith(selectRect) && !DataCenter.bModified_PerKey_Close)
                            {
                                // choose overlay based on language: US vs EU
                                bool isEU = (KeyboardLanguage == "02");
                                RadioButton_US_OverStyleMask.Visibility = isEU ? Visibility.Collapsed : Visibility.Visible;
                                RadioButton_EU_OverStyleMask.Visibility = isEU ? Visibility.Visible : Visibility.Collapsed;

                                // The overlay copies the key's geometry, size and margin, so it
                                // sits exactly over that key in the visible drawing.
                                var overlay = isEU ? RadioButton_EU_OverStyleMask : RadioButton_US_OverStyleMask;
                                overlay.Data = keyPath.Data;
                                overlay.Width = keyPath.Width;
                                overlay.Height = keyPath.Height;
                                overlay.Margin = keyPath.Margin;

                                List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                            }
                            else
                            {
                                List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                List_Device_Path[i].StrokeThickness = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(
                    System.IO.Path.GetFileName(
                        new StackTrace(true)
                            .GetFrame(0)
                            .GetFileName()
                    ) + " " +
                    System.Reflection.MethodBase.GetCurrentMethod().Name +
                    " Error : " + ex);
            }
        }

        /// <summary>
        /// Leaving the canvas mid-drag is treated as a button release, so the box is removed and
        /// the selection applied even though the real release happens outside.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseLeave(object sender, MouseEventArgs e)
        {
            if (bPerKey_LB_Pressed)
            {
                Canvas_PerKey_SelectScope_MouseLeftButtonUp(
                    sender,
                    new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left));
            }
        }

        // ---------- Draw selection border ----------

        private void DrawSelectBorder(Point Start, Point End)
        {
            try
            {
                // The border is created once per drag and reused. MouseLeftButtonUp removes it and
                // clears the field, so the next call adds a new one to the canvas.
                if (Border_SelectedArea == null)
                {
                    Border_SelectedArea = new Border();
                    Border_SelectedArea = TryFindResource("Style_Border_SelectedArea") as Border;
                    Canvas_PerKey_SelectScope.Children.Add(Border_SelectedArea);
                }

                // Width and height are absolute differences and the top-left is the smaller
                // coordinate on each axis, so dragging in any direction gives a positive box.
                // Example: Start (100,40) and End (60,90) give width 40, height 50, left 60 and
                // top 40 before the offset.
                Border_SelectedArea.Width = Math.Abs(End.X - Start.X);
                Border_SelectedArea.Height = Math.Abs(End.Y - Start.Y);
                Thickness margin = Border_SelectedArea.Margin;
                // The points are relative to the active layout root, while the border lives on
                // Canvas_PerKey_SelectScope. The margin of StackPanel_Device_LayoutRoot is added
                // so the box lines up over the keys.
                margin.Left = StackPanel_Device_LayoutRoot.Margin.Left +
                              (End.X - Start.X >= 0 ? Start.X : End.X);
                margin.Top = StackPanel_Device_LayoutRoot.Margin.Top +
                             (End.Y - Start.Y >= 0 ? Start.Y : End.Y);
                Border_SelectedArea.Margin = margin;
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(
                    System.IO.Path.GetFileName(
                        new StackTrace(true)
                            .GetFrame(0)
                            .GetFileName()
                    ) + " " +
                    System.Reflection.MethodBase.GetCurrentMethod().Name +
                    " Error : " + ex);
            }
        }
    }
}
