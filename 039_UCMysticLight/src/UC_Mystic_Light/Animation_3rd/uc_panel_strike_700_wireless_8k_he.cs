/*
 * Drives a lighting settings panel with two sets of style buttons: one for the main lighting, used
 * when ComboBox_Device has any index but 1, and one for the side LEDs, used at index 1. It also
 * holds a clickable drawing with one shape per key. A style click marks its button, records the
 * style index and rebuilds the settings controls on MainData.main_window through
 * LoadUI_StyleSetting; when the button has focus it also writes a preview through
 * Set_Device_Light. The mouse handlers on Canvas_PerKey_SelectScope select keys by click,
 * Ctrl-click, drag rectangle or same-setting match, and a release in Select mode copies the
 * current custom style onto the selected keys and previews it. State is shared through DataCenter,
 * the Class_STRIKE_700_WIRELESS_8K_HE statics and List_Device_Path, whose entries must line up by
 * index with DataCenter.CurrentList_Cust_KeySetting. UI_Loaded must run after construction to load
 * the profiles, pick the EU or US layout and set the layout used for mouse coordinates.
 */
namespace UC_Mystic_Light.Animation_3rd
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;

    public partial class UC_Panel_STRIKE_700_WIRELESS_8K_HE : UserControl
    {
        /// <summary>
        /// Key shapes of the device drawing. Index i here and index i in
        /// DataCenter.CurrentList_Cust_KeySetting stand for the same key, and every loop in this
        /// class reads both lists with the same i, so the two lists must keep the same order. A
        /// selected key has a black stroke of thickness 3 and an unselected key a white stroke of
        /// thickness 0. The Fill shows the key's first colour at reduced opacity.
        /// </summary>
        public List<Path> List_Device_Path = new List<Path>();
        /// <summary>
        /// The EU or US layout grid that UI_Loaded chose. Every mouse position is taken relative to
        /// it, so the points can be compared directly with the Margin-based rectangles of the key
        /// shapes.
        /// </summary>
        private Grid _currentDeviceLayout;
        /// <summary>
        /// Corners of the selection rectangle, in _currentDeviceLayout coordinates. Start is fixed
        /// when the button is pressed and End follows the mouse during a drag. Outside a drag both
        /// hold the cursor position, which gives a zero-size rectangle for hover and click hit
        /// tests.
        /// </summary>
        private Point Point_Key_Start;
        private Point Point_Key_End;
        /// <summary>
        /// Rubber-band border on Canvas_PerKey_SelectScope. DrawSelectBorder creates it on first
        /// use, and the button release removes it and sets it back to null, so null means no border
        /// is on the canvas.
        /// </summary>
        private Border Border_SelectedArea;
        /// <summary>
        /// Set by a left press in Select mode and cleared on release or leave. MouseMove uses it to
        /// tell a drag from a hover, and MouseLeftButtonUp applies the selection only while it is
        /// set. A press that deselects an already selected key clears it at once, so that click
        /// neither drags nor applies.
        /// </summary>
        private Boolean bPerKey_LB_Pressed;

        /// <summary>
        /// Builds the main style buttons from DataCenter.CurrentPartItem and the fixed side style
        /// buttons. Any exception is logged and stops the building at that point, so the remaining
        /// main buttons and all side buttons are then missing; one example is Enum.Parse failing on
        /// a style name that has no matching EnumStyle member.
        /// </summary>
        public UC_Panel_STRIKE_700_WIRELESS_8K_HE()
        {
            InitializeComponent();

            try
            {
                int i;

                #region AnimationStyle as a source
                // Clearing first leaves the panel with exactly one button per listed style.
                WrapPanel_Button_Style.Children.Clear();

                // Marks this device as the current one. Button_Style_Click sets it again on every
                // click.
                DataCenter.CurrentMainDeviceName = Class_STRIKE_700_WIRELESS_8K_HE.DeviceID;

                // With no current part item the main style panel stays empty, and the side buttons
                // are still built.
                if (DataCenter.CurrentPartItem != null)
                {
                    for (i = 0; i < DataCenter.CurrentPartItem.Style.Count; i++)
                    {
                        // Each style entry is turned back into an EnumStyle by name through
                        // ToString and Enum.Parse. This overload is case-sensitive, so every entry
                        // must spell an EnumStyle member exactly.
                        Button_Style rBtn = new Button_Style((EnumStyle)Enum.Parse(typeof(EnumStyle), DataCenter.CurrentPartItem.Style[i].ToString()));
                        // Both panels share one click handler. The handler tells them apart by
                        // ComboBox_Device.SelectedIndex, not by the panel that holds the button.
                        rBtn.Click += Button_Style_Click;
                        WrapPanel_Button_Style.Children.Add(rBtn);
                    }
                }
                #endregion

                #region AnimationStyle as a source(Side LED)
                WrapPanel_Button_Style_Side.Children.Clear();

                // The side LEDs offer a fixed set of four styles. Button_Style_Click stores them
                // as CurrentStyleIndex_Side 0 to 3 in the same order as this array.
                EnumStyle[] enums = new EnumStyle[]
                {
                    EnumStyle.Off,
                    EnumStyle.Steady,
                    EnumStyle.ColorCycle,
                    EnumStyle.Wave,
                };
                foreach (var e in enums)
                {
                    Button_Style rBtn = new Button_Style(e);
                    rBtn.Click += Button_Style_Click;
                    WrapPanel_Button_Style_Side.Children.Add(rBtn);
                }
                #endregion

            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(string.Format("{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Queues the loading work on the application dispatcher with BeginInvoke, so it runs on
        /// the dispatcher thread after the caller returns. The order inside matters. Profiles are
        /// initialised and the side profile is loaded before the style buttons are replayed.
        /// ComboBox_Device is set to 0 first, so the replay takes the main branch. The layout is
        /// chosen last, and the mouse handlers rely on it.
        /// </summary>
        public void UI_Loaded()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate
            {
                try
                {
                    // Only profile indexes 1 to 3 are handled. Any other value, for example 0 or
                    // 4, returns before any loading, before a layout is chosen and before
                    // _currentDeviceLayout is set.
                    if (DataCenter.CurrentProfileIndex < 1 || DataCenter.CurrentProfileIndex > 3)
                        return;

                    Class_STRIKE_700_WIRELESS_8K_HE.List_Profile_Init();
                    Class_STRIKE_700_WIRELESS_8K_HE.LoadSideProfile();

                    // Index 0 makes Button_Style_Init and LoadUI_StyleSetting take their
                    // main-lighting branches instead of the side branches.
                    MainData.main_window.ComboBox_Device.SelectedIndex = 0;

                    // Replays a click on the button of DataCenter.CurrentStyle, so the button Tags
                    // and the settings controls match the loaded profile.
                    Button_Style_Init();

                    // Writes the loaded profile as a preview once. The replayed click writes its
                    // own preview only when its button has focus.
                    Set_Device_Light();

                    #region UI update
                    // Only the exact stored value "EU" selects the EU layout. Any other value,
                    // including a missing one, selects the US layout.
                    if (MainData.GetRegKey("LED", "Strike700_Language") == "EU")
                    {
                        this.Device_LayoutRoot_EU.Visibility = Visibility.Visible;
                        this.Device_LayoutRoot_US.Visibility = Visibility.Hidden;
                        this._currentDeviceLayout = this.Device_LayoutRoot_EU;
                    }
                    else
                    {
                        this.Device_LayoutRoot_EU.Visibility = Visibility.Hidden;
                        this.Device_LayoutRoot_US.Visibility = Visibility.Visible;
                        this._currentDeviceLayout = this.Device_LayoutRoot_US;
                    }
                    #endregion

                    #region Button apply & cancel locked or not
                    // Compares the current profile index, as text, with the index stored under
                    // CurrentProfileIndex_PerKey in ProfileInfo.cfg; "-1" stands for a missing
                    // entry. Example: current 2 with stored "3" calls ML_LockUI. Stored "2", or
                    // stored "-1", or no entry at all, disables Apply and Cancel instead.
                    Class_INI ini = new Class_INI(@"ProfileInfo.cfg");
                    if (DataCenter.CurrentProfileIndex.ToString() != ini.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") &&
                        ini.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1")
                    {
                        DataCenter.ML_LockUI();
                    }
                    else
                    {
                        MainData.main_window.Button_Apply.IsEnabled = false;
                        MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // The log line puts the source file name from the current stack frame before
                    // the method name. Without symbol file data GetFileName returns null,
                    // Path.GetFileName passes the null through and the concatenation treats it as
                    // empty text, so the entry then starts with a space.
                    DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
                }
            }));
        }

        /// <summary>
        /// Re-runs Button_Style_Click for the button of the active style. On the side panel
        /// (ComboBox_Device index 1) it always picks Wave, whatever side style is stored. On the
        /// main panel it picks the button equal to DataCenter.CurrentStyle. If no button matches,
        /// nothing is marked and the settings controls keep their state. The event args are passed
        /// as null, and the handler never reads them.
        /// </summary>
        public void Button_Style_Init()
        {
            try
            {
                if (MainData.main_window.ComboBox_Device.SelectedIndex == 1)
                {
                    foreach (Button_Style rBtn in WrapPanel_Button_Style_Side.Children.OfType<Button_Style>())
                    {
                        if (rBtn.EnumStyle_Button == EnumStyle.Wave)
                        {
                            Button_Style_Click(rBtn, null);
                            break;
                        }
                    }
                }
                else
                {
                    foreach (Button_Style rBtn in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                    {
                        if (rBtn.EnumStyle_Button == DataCenter.CurrentStyle)
                        {
                            Button_Style_Click(rBtn, null);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Handles a style button from either panel, and Button_Style_Init also calls it directly.
        /// It marks the pressed button, records the style and rebuilds the settings controls. Only
        /// for a focused button does it write a preview and, for the main Customize style, repaint
        /// every key from its stored custom setting. A sender that is not a Button_Style leaves
        /// rBtn null; the first member read on it throws, and the exception is logged.
        /// </summary>
        private void Button_Style_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button_Style rBtn = sender as Button_Style;

                DataCenter.CurrentMainDeviceName = Class_STRIKE_700_WIRELESS_8K_HE.DeviceID;

                #region Style
                if (MainData.main_window.ComboBox_Device.SelectedIndex == 1)
                {
                    foreach (Button_Style childBtn in WrapPanel_Button_Style_Side.Children.OfType<Button_Style>())
                    {
                        // Tags of "Checked" and "UnChecked" mark exactly one button in this panel,
                        // so the panel acts like a radio group. The Tags in the other panel are
                        // left untouched.
                        childBtn.Tag = (childBtn == rBtn) ? "Checked" : "UnChecked";
                    }

                    // A side style click always calls ML_LockUI, even when the same style is
                    // clicked again. The main branch below calls it only on a real change.
                    DataCenter.ML_LockUI();

                    // The index follows the side array built in the constructor: Off 0, Steady 1,
                    // ColorCycle 2, Wave 3. Any other style leaves CurrentStyleIndex_Side
                    // unchanged.
                    switch (rBtn.EnumStyle_Button)
                    {
                        case EnumStyle.Off:
                            Class_STRIKE_700_WIRELESS_8K_HE.CurrentStyleIndex_Side = 0;
                            break;

                        case EnumStyle.Steady:
                            Class_STRIKE_700_WIRELESS_8K_HE.CurrentStyleIndex_Side = 1;
                            break;

                        case EnumStyle.ColorCycle:
                            Class_STRIKE_700_WIRELESS_8K_HE.CurrentStyleIndex_Side = 2;
                            break;

                        case EnumStyle.Wave:
                            Class_STRIKE_700_WIRELESS_8K_HE.CurrentStyleIndex_Side = 3;
                            break;
                    }
                }
                else
                {
                    foreach (Button_Style childBtn in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                    {
                        childBtn.Tag = (childBtn == rBtn) ? "Checked" : "UnChecked";
                    }

                    // Clicking the active main style again does not call ML_LockUI. The replay
                    // from Button_Style_Init does not call it either, because it passes the button
                    // of the current style.
                    if (DataCenter.CurrentStyle != rBtn.EnumStyle_Button)
                    {
                        DataCenter.ML_LockUI();
                    }

                    // CurrentStyleIndex becomes the position of the clicked style in the part
                    // item's style list, which is also the order the buttons were built in. For a
                    // list Off, Steady, Wave, clicking Wave gives 2. A style that is not in the
                    // list leaves the index as it was.
                    for (int i = 0; i < DataCenter.CurrentPartItem.Style.Count; i++)
                    {
                        if (DataCenter.CurrentPartItem.Style[i] == rBtn.EnumStyle_Button)
                        {
                            DataCenter.CurrentStyleIndex = i;
                            break;
                        }
                    }
                }
                #endregion

                // Runs before the focus check, so the settings controls follow the new style even
                // when no preview is written.
                LoadUI_StyleSetting();

                #region Per-Key Setting for Customized only
                // The preview and repaint run only for a button that holds focus, as one does
                // after being clicked. When Button_Style_Init calls this method directly, the
                // block runs only if that button already has focus.
                if (rBtn.IsFocused)
                {
                    // Writes the side settings and the current profile as a preview before the key
                    // shapes are repainted below.
                    Set_Device_Light();

                    if (MainData.main_window.ComboBox_Device.SelectedIndex != 1)
                    {
                        // Only the main Customize style repaints the keys. The side panel and the
                        // other main styles leave the key shapes as they are.
                        if (DataCenter.CurrentStyle == EnumStyle.Customize)
                        {
                            // Restores the custom style picker to the index saved in the device's
                            // customized setting, then switches to the advanced view and builds
                            // its colour panel for the current custom style item.
                            MainData.main_window.ComboBox_Style.SelectedIndex = DataCenter.CurrentDevice_Customized_Setting.Cust_StyleSelectedIndex;
                            LoadUI_StyleSetting_Customized();

                            // Selects the Select tool. The mouse-down handler reads this radio to
                            // choose plain selection over the same-setting match.
                            MainData.main_window.RadioButton_PerKey_Advanced_Select.IsChecked = true;
                            // The ?. makes a null key list compare as false, so the loop does
                            // nothing instead of throwing.
                            for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting?.Count; i++)
                            {
                                // Opacity is 0x66 (102 of 255, about 40%) for a key that is not
                                // Off and whose first colour is not black, and 0 otherwise.
                                // Example: Steady with first colour (255,0,0) gives a fill of ARGB
                                // (102,255,0,0); Off with the same colour gives (0,255,0,0), which
                                // is invisible.
                                byte opacity = 0;
                                if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle != EnumStyle.Off)
                                {
                                    if (!(DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR == 0 && DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG == 0 && DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB == 0))
                                        opacity = 0x66;
                                }

                                switch (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle)
                                {
                                    // Every LED style uses this one fill rule, and only the first
                                    // colour ball is shown.
                                    default:
                                        List_Device_Path[i].Fill = new SolidColorBrush(
                                                Color.FromArgb(opacity,
                                                    (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR,
                                                    (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG,
                                                    (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB
                                                ));
                                        break;
                                }

                                // Clears every key's outline and selection flag, so each entry
                                // into the Customize view starts with nothing selected.
                                List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));
                                List_Device_Path[i].StrokeThickness = 0;
                                DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the shared settings controls on MainData.main_window for the active style. Each
        /// branch first hides or resets a fixed set of controls and clears both colour panels. A
        /// switch on the style then shows only what that style uses. Finally the colour mode and
        /// speed buttons, and in the main branch also the direction button, are checked from stored
        /// values. The side branch reads Class_STRIKE_700_WIRELESS_8K_HE.CurrentStyle_Side and the
        /// main branch reads DataCenter.
        /// </summary>
        public void LoadUI_StyleSetting()
        {
            try
            {
                int i;

                #region Display / Hidden
                if (MainData.main_window.ComboBox_Device.SelectedIndex == 1)
                {
                    #region Display
                    // This reset list matches the main branch's list below item for item, so
                    // switching between panels leaves nothing from the other mode visible. The
                    // only differences are which style scroll viewer is shown and where the
                    // brightness value comes from.
                    MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
                    MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Hidden;
                    MainData.main_window.tbLED.Visibility = Visibility.Hidden;
                    MainData.main_window.Border_tbDevice.Visibility = Visibility.Hidden;
                    MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                    MainData.main_window.ComboBox_Device.Visibility = Visibility.Visible;
                    MainData.main_window.ComboBox_Device_B926.Visibility = Visibility.Hidden;
                    MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Hidden;
                    MainData.main_window.tbxLEDStyle.Visibility = Visibility.Hidden;
                    MainData.main_window.ComboBox_Style.Visibility = Visibility.Hidden;
                    MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Hidden;
                    MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
                    MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Hidden;
                    MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Hidden;
                    MainData.main_window.Grid_WaveLength.Visibility = Visibility.Hidden;
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_Direction.Visibility = Visibility.Hidden;
                    MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Hidden;
                    // Clearing both panels detaches the shared controls first. WPF throws when an
                    // element that already has a parent is added to a panel, so every Add in the
                    // switch below depends on this.
                    MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

                    // Both colour-mode radios are unchecked here, so the loop after the switch
                    // leaves at most one of them checked.
                    MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
                    MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;
                    ScrollViewer_Button_Style.Visibility = Visibility.Hidden;
                    ScrollViewer_Button_Style_Side.Visibility = Visibility.Visible;
                    Border_Device_Advanced.Visibility = Visibility.Hidden;
                    // Brightness is shown on a scale of 1 to 5. The feedback value is reset to 0
                    // before the range is set and the stored side brightness is applied.
                    MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                    MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5;
                    MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(Class_STRIKE_700_WIRELESS_8K_HE.CurrentStyle_Side.Brightness);
                    MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_clockwise_follow.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_counterclockwise_follow.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_inner.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_return.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_outward_horizon.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_inward_horizon.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_outward_ripple.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_inward_ripple.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_1key_reactive.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_9key_reactive.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_music_vertical.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_music_separate.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_music_horizontal.Visibility = Visibility.Hidden;
                    #endregion

                    // For the side styles, Off hides the colour and brightness controls. Steady
                    // and Wave show the two colour-mode radios, the rainbow image and one colour
                    // ball, and Wave also shows speed. ColorCycle shows speed and only the rainbow
                    // image. Any other side style keeps the reset state.
                    switch (Class_STRIKE_700_WIRELESS_8K_HE.CurrentStyle_Side.Style)
                    {
                        case EnumStyle.Off:
                            MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                            MainData.main_window.Grid_Brightness.Visibility = Visibility.Hidden;
                            break;

                        case EnumStyle.Steady:
                        {
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            // A check box with Uid n takes Color[n-1] of
                            // DataCenter.CurrentStyleSetting, so Uid "1" pairs with the first
                            // colour. A null Color list ends the loop at once through ?.; a Uid
                            // that is not a number makes Convert.ToInt32 throw, which is logged
                            // and skips the rest of the update.
                            foreach (CheckBox cBox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(cBox.Uid) == i + 1)
                                    {
                                        cBox.Background = new SolidColorBrush(Color.FromArgb(0xFF,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        cBox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                            }
                        }
                        break;

                        // ColorCycle adds no colour radio, so the colour-mode loop below checks
                        // nothing for it.
                        case EnumStyle.ColorCycle:
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            break;

                        case EnumStyle.Wave:
                        {
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;

                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (CheckBox cBox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(cBox.Uid) == i + 1)
                                    {
                                        cBox.Background = new SolidColorBrush(Color.FromArgb(0xFF,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        cBox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                            }
                        }
                        break;
                    }

                    // Checks the colour-mode radio with Uid 0 when RGBMode is true and the one
                    // with Uid 1 otherwise. Only radios that the switch added are searched, so Off
                    // and ColorCycle end with neither checked.
                    foreach (RadioButton rBtn_Color in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(rBtn_Color.Uid) == ((Class_STRIKE_700_WIRELESS_8K_HE.CurrentStyle_Side.RGBMode) ? 0 : 1))
                        {
                            rBtn_Color.IsChecked = true;
                            break;
                        }
                    }

                    #region Speed
                    // A speed radio with Uid n stands for speed n+1: Uid "0" is checked for speed
                    // 1 and Uid "2" for speed 3. A speed with no matching radio leaves whatever
                    // was checked before.
                    foreach (RadioButton rBtn_Speed in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(rBtn_Speed.Uid) + 1 == Class_STRIKE_700_WIRELESS_8K_HE.CurrentStyle_Side.Speed)
                        {
                            rBtn_Speed.IsChecked = true;
                            break;
                        }
                    }
                    #endregion
                }
                else
                {
                    #region Display
                    // Same reset as the side branch, except that the main style scroll viewer is
                    // shown and the slider takes DataCenter.CurrentBrightness.
                    MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
                    MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Hidden;
                    MainData.main_window.tbLED.Visibility = Visibility.Hidden;
                    MainData.main_window.Border_tbDevice.Visibility = Visibility.Hidden;
                    MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                    MainData.main_window.ComboBox_Device.Visibility = Visibility.Visible;
                    MainData.main_window.ComboBox_Device_B926.Visibility = Visibility.Hidden;
                    MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Hidden;
                    MainData.main_window.tbxLEDStyle.Visibility = Visibility.Hidden;
                    MainData.main_window.ComboBox_Style.Visibility = Visibility.Hidden;
                    MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Hidden;
                    MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
                    MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Hidden;
                    MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Hidden;
                    MainData.main_window.Grid_WaveLength.Visibility = Visibility.Hidden;
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_Direction.Visibility = Visibility.Hidden;
                    MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Hidden;
                    MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

                    MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
                    MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;
                    ScrollViewer_Button_Style.Visibility = Visibility.Visible;
                    ScrollViewer_Button_Style_Side.Visibility = Visibility.Hidden;
                    Border_Device_Advanced.Visibility = Visibility.Hidden;
                    MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                    MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 5;
                    MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(DataCenter.CurrentBrightness);
                    MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_clockwise_follow.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_counterclockwise_follow.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_inner.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_return.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_outward_horizon.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_inward_horizon.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_outward_ripple.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_inward_ripple.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_1key_reactive.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_9key_reactive.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_music_vertical.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_music_separate.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_music_horizontal.Visibility = Visibility.Hidden;
                    #endregion

                    // For the main styles, Off hides colour and brightness. Steady shows only
                    // colour. Breath, Reactive, Horizon and Ripple add speed to colour. Wave and
                    // Whirlpool also show a direction group, and Music shows direction without
                    // speed. Customize hides colour and brightness and shows the introduction
                    // panel. Styles not listed keep the reset state.
                    switch (DataCenter.CurrentStyle)
                    {
                        case EnumStyle.Off:
                            MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                            MainData.main_window.Grid_Brightness.Visibility = Visibility.Hidden;
                            break;

                        case EnumStyle.Steady:
                        {
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (CheckBox cBox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(cBox.Uid) == i + 1)
                                    {
                                        cBox.Background = new SolidColorBrush(Color.FromArgb(0xFF,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        cBox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                            }
                        }
                        break;

                        // Breath uses the same colour controls as Steady, and also shows speed.
                        case EnumStyle.Breath:
                        {
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;

                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (CheckBox cBox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(cBox.Uid) == i + 1)
                                    {
                                        cBox.Background = new SolidColorBrush(Color.FromArgb(0xFF,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        cBox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                            }
                        }
                        break;

                        // Wave shows the four arrow directions, which the direction switch below
                        // checks for the values 1, 2, 4 and 5.
                        case EnumStyle.Wave:
                        {
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;

                            MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_PerKey_Basic_up.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_PerKey_Basic_down.Visibility = Visibility.Visible;

                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (CheckBox cBox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(cBox.Uid) == i + 1)
                                    {
                                        cBox.Background = new SolidColorBrush(Color.FromArgb(0xFF,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        cBox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                            }
                        }
                        break;

                        // Reactive shows speed and the standard colour set, with no direction
                        // buttons.
                        case EnumStyle.Reactive:
                        {
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;

                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (CheckBox cBox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(cBox.Uid) == i + 1)
                                    {
                                        cBox.Background = new SolidColorBrush(Color.FromArgb(0xFF,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        cBox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                            }
                        }
                        break;

                        // Whirlpool offers only the rainbow image, so no colour-mode radio is
                        // checked afterwards. It also shows the two rotation directions, which the
                        // direction switch checks for the values 9 and 10.
                        case EnumStyle.Whirlpool:
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;

                            MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Visible;

                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            break;

                        // Horizon shows speed and the standard colour set. Its horizon direction
                        // radios stay hidden here.
                        case EnumStyle.Horizon:
                        {
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;

                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (CheckBox cBox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(cBox.Uid) == i + 1)
                                    {
                                        cBox.Background = new SolidColorBrush(Color.FromArgb(0xFF,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        cBox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                            }
                        }
                        break;

                        // Ripple shows speed and the standard colour set. Its ripple direction
                        // radios stay hidden here.
                        case EnumStyle.Ripple:
                        {
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;

                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (CheckBox cBox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(cBox.Uid) == i + 1)
                                    {
                                        cBox.Background = new SolidColorBrush(Color.FromArgb(0xFF,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        cBox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                            }
                        }
                        break;

                        // Music has no speed control. Its three layout radios match the direction
                        // values 17, 18 and 19.
                        case EnumStyle.Music:
                        {
                            MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;

                            MainData.main_window.RadioButton_PerKey_Basic_music_vertical.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_PerKey_Basic_music_separate.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_PerKey_Basic_music_horizontal.Visibility = Visibility.Visible;

                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (CheckBox cBox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(cBox.Uid) == i + 1)
                                    {
                                        cBox.Background = new SolidColorBrush(Color.FromArgb(0xFF,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        cBox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                            }
                        }
                        break;

                        // Customize sets no colour or brightness here. The per-key settings appear
                        // through LoadUI_StyleSetting_Customized once the button is clicked with
                        // focus.
                        case EnumStyle.Customize:
                            MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                            MainData.main_window.Grid_Brightness.Visibility = Visibility.Hidden;
                            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Visible;
                            break;
                    }

                    // Same colour-mode rule as the side branch: Uid 0 for
                    // DataCenter.CurrentRGBModeType true and Uid 1 for false, searched only among
                    // radios the switch added.
                    foreach (RadioButton rBtn_Color in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(rBtn_Color.Uid) == ((DataCenter.CurrentRGBModeType) ? 0 : 1))
                        {
                            rBtn_Color.IsChecked = true;
                            break;
                        }
                    }

                    #region Speed
                    // Same speed rule as the side branch: Uid n matches
                    // DataCenter.CurrentLightspeed n+1.
                    foreach (RadioButton rBtn_Speed in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(rBtn_Speed.Uid) + 1 == DataCenter.CurrentLightspeed)
                        {
                            rBtn_Speed.IsChecked = true;
                            break;
                        }
                    }
                    #endregion

                    #region Direction
                    // Maps DataCenter.CurrentDirection to a direction radio: 1 right, 2 left, 4
                    // down, 5 up, 9 clockwise, 10 counterclockwise, and 17 to 19 the three music
                    // layouts. Any other value checks nothing. The radio is checked even when the
                    // active style keeps it hidden, for example direction 9 under Steady.
                    switch (DataCenter.CurrentDirection)
                    {
                        case 1:
                            MainData.main_window.RadioButton_PerKey_Basic_right.IsChecked = true;
                            break;

                        case 2:
                            MainData.main_window.RadioButton_PerKey_Basic_left.IsChecked = true;
                            break;

                        case 4:
                            MainData.main_window.RadioButton_PerKey_Basic_down.IsChecked = true;
                            break;

                        case 5:
                            MainData.main_window.RadioButton_PerKey_Basic_up.IsChecked = true;
                            break;

                        case 9:
                            MainData.main_window.RadioButton_PerKey_Basic_clockwise.IsChecked = true;
                            break;

                        case 10:
                            MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.IsChecked = true;
                            break;

                        case 17:
                            MainData.main_window.RadioButton_PerKey_Basic_music_vertical.IsChecked = true;
                            break;

                        case 18:
                            MainData.main_window.RadioButton_PerKey_Basic_music_separate.IsChecked = true;
                            break;

                        case 19:
                            MainData.main_window.RadioButton_PerKey_Basic_music_horizontal.IsChecked = true;
                            break;
                    }
                    #endregion
                }
                #endregion
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Switches the settings area to the advanced per-key view and builds its colour panel for
        /// DataCenter.Current_Cust_StyleItem_Style. It hides the device pickers and the style
        /// buttons and shows the key tools and the advanced device border. Only Off and Steady are
        /// handled: Off hides the colour title, and Steady shows one colour ball. Any other style
        /// leaves the advanced colour panel empty.
        /// </summary>
        public void LoadUI_StyleSetting_Customized()
        {
            try
            {
                int i;

                #region Display
                MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Hidden;
                MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;
                // The top margin of -123 moves the advanced grid up by 123 units.
                MainData.main_window.grid_PerKeySetting_Advanced.Margin = new Thickness(0, -123, 0, 0);
                MainData.main_window.Border_tbDevice.Visibility = Visibility.Hidden;
                MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Hidden;
                MainData.main_window.ComboBox_Device_B926.Visibility = Visibility.Hidden;
                MainData.main_window.ComboBox_Device.Visibility = Visibility.Hidden;
                MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Visible;
                MainData.main_window.tbxLEDStyle.Visibility = Visibility.Visible;
                MainData.main_window.ComboBox_Style.Visibility = Visibility.Hidden;
                MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Visible;
                ScrollViewer_Button_Style.Visibility = Visibility.Hidden;
                Border_Device_Advanced.Visibility = Visibility.Visible;
                MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Hidden;
                MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Visible;
                MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Visible;
                MainData.main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Hidden;
                MainData.main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Hidden;
                MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Hidden;
                MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
                MainData.main_window.Canvas_PerKey_Advanced_WaveMode.Visibility = Visibility.Hidden;
                MainData.main_window.Canvas_PerKey_Advanced_WaveDirection.Visibility = Visibility.Hidden;
                MainData.main_window.Canvas_PerKey_Advanced_Center.Visibility = Visibility.Hidden;
                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Hidden;
                MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Hidden;
                MainData.main_window.Grid_Direction_Advanced.Visibility = Visibility.Hidden;
                // Both colour panels are cleared before the shared colour ball is added to the
                // advanced panel; the ball may still be in the basic panel, and WPF throws when an
                // element with a parent is added again.
                MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();
                #endregion

                #region Light Style
                switch (DataCenter.Current_Cust_StyleItem_Style)
                {
                    case EnumStyle.Off:
                        MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Hidden;
                        break;

                    case EnumStyle.Steady:
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        foreach (CheckBox cBox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            // The ball with Uid n shows ColorBall_RGB[n-1] of the custom style
                            // item. An enabled colour (ToggleButton true) is opaque and uses the
                            // normal style. A disabled colour uses alpha 0x26 (38 of 255, about
                            // 15%) and the disable style. Example: disabled (0,128,255) gives ARGB
                            // (38,0,128,255).
                            for (i = 0; i < DataCenter.Current_Cust_StyleItem.ColorBall_RGB?.Count; i++)
                            {
                                if (Convert.ToInt32(cBox.Uid) == i + 1)
                                {
                                    ColorSetting cs = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i];
                                    cBox.Background = new SolidColorBrush(Color.FromArgb((byte)(cs.ToggleButton ? 0xFF : 0x26), (byte)cs.ColorR, (byte)cs.ColorG, (byte)cs.ColorB));
                                    cBox.Style = TryFindResource((cs.ToggleButton) ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                }
                            }
                        }
                        break;
                }
                #endregion
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Writes two updates through MainData.SetRegKey under LED. First come the side-light
        /// settings as JSON. Then the current profile and a preview command for this device are
        /// written. Exceptions are logged, and whatever was written before the failure stays.
        /// </summary>
        public void Set_Device_Light()
        {
            try
            {
                #region Side
                // The side settings are stored under MKTName followed by "_SideLight_Current".
                // ML_CMD is then emptied and the thread waits about 10 ms.
                string str_Data = CS_CommonAPI.EX_JSON.JSONSerializer(Class_STRIKE_700_WIRELESS_8K_HE.DeviceSetting_Side);
                MainData.SetRegKey("LED", Class_STRIKE_700_WIRELESS_8K_HE.MKTName + "_SideLight_Current", str_Data);

                MainData.SetRegKey("LED", "ML_CMD", "");

                // SpinUntil with a condition that is never true returns after the 10 ms timeout,
                // blocking the calling thread for that time. This leaves a gap with an empty
                // ML_CMD between the previous command and the preview command below, so two equal
                // commands in a row still appear as separate writes.
                SpinWait.SpinUntil(() => { return false; }, 10);
                #endregion

                #region Preview
                // The profile index and the profile JSON are written before ML_CMD, so the command
                // is the last of the three values to change.
                string str_Data2 = CS_CommonAPI.EX_JSON.JSONSerializer(DataCenter.CurrentProfileClass);
                MainData.SetRegKey("LED", "ML_DATA_CurrentProfileIndex", DataCenter.CurrentProfileIndex);
                MainData.SetRegKey("LED", "ML_DATA", str_Data2);
                MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_" + Class_STRIKE_700_WIRELESS_8K_HE.DeviceID);
                #endregion
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Writes ML_CMD "SaveDeviceLightInFW_" followed by DeviceID, after first clearing ML_CMD
        /// and waiting about 10 ms, the same way Set_Device_Light separates its commands. It writes
        /// no settings data itself.
        /// </summary>
        public void Save_Device_Light()
        {
            try
            {
                MainData.SetRegKey("LED", "ML_CMD", "");

                SpinWait.SpinUntil(() => { return false; }, 10);

                MainData.SetRegKey("LED", "ML_CMD", "SaveDeviceLightInFW_" + Class_STRIKE_700_WIRELESS_8K_HE.DeviceID);
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Copies the current custom style onto every selected key and redraws those keys.
        /// MouseLeftButtonUp calls it after a Select press or drag, before the preview is written.
        /// </summary>
        public void SyncSettingtoUI()
        {
            try
            {
                // The MagicBar handling in the mouse-down handler sets this flag while it loads a
                // key's colours into the style item. Returning here keeps those half-loaded
                // colours from being copied onto the selected keys.
                if (MainData.main_window.bMagicWandProcess)
                    return;

                // Every selected key takes the current custom style as its LEDStyle. Only Off and
                // Steady change the drawn fill; any other style updates the LEDStyle alone.
                for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; i++)
                {
                    if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                    {
                        DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle = DataCenter.Current_Cust_StyleItem_Style;

                        switch (DataCenter.Current_Cust_StyleItem_Style)
                        {
                            case EnumStyle.Off:
                                // Off gives a fully transparent fill. The key's stored colours are
                                // kept.
                                List_Device_Path[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0, 0, 0));
                                break;

                            case EnumStyle.Steady:
                            {
                                // Colours are copied field by field into the key's own
                                // ColorSetting objects, so later edits of the style item do not
                                // change the key. The key's colour list must be at least as long
                                // as the style item's list.
                                for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; j++)
                                {
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorR = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorR;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorG = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorG;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorB = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorB;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ToggleButton = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ToggleButton;
                                }

                                // Same fill rule as the repaint in Button_Style_Click: 0x66
                                // normally, and 0 when the first colour is black (0,0,0).
                                byte opacity = 0x66;
                                if (DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR == 0 && DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG == 0 && DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB == 0)
                                    opacity = 0;

                                List_Device_Path[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(opacity,
                                        (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR,
                                        (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG,
                                        (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB
                                    ));
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Acts on a left press in the key area according to the checked tool. Select picks keys at
        /// the cursor and starts a drag. MagicBar selects every key whose setting matches the first
        /// key under the cursor. Exceptions are logged.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only the first checked tool radio in WrapPanel_PerKey_Select is used, because
                // the outer break ends the loop. With no radio checked, or a tool with another
                // name, the press does nothing.
                foreach (RadioButton rBtn in MainData.main_window.WrapPanel_PerKey_Select.Children.OfType<RadioButton>())
                {
                    if (rBtn.IsChecked == true)
                    {
                        switch (rBtn.Name)
                        {
                            case "RadioButton_PerKey_Advanced_Select":
                                {
                                    // Set before the hit test. It is cleared again below when the
                                    // click deselects a key.
                                    bPerKey_LB_Pressed = true;

                                    // Without Ctrl every key is deselected first, so a plain click
                                    // starts a new selection. With Ctrl the existing selection is
                                    // kept and the click adds or removes keys.
                                    if (!(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
                                    {
                                        for (Int32 i = 0; i < List_Device_Path.Count; i++)
                                        {
                                            List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));
                                            List_Device_Path[i].StrokeThickness = 0;
                                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                                        }
                                    }

                                    #region MouseLeftButtonDown
                                    // Start and End are the same point here, so the rectangle has
                                    // zero size. The hit test below finds the keys whose
                                    // rectangles contain or touch the cursor.
                                    Point_Key_Start = e.GetPosition(this._currentDeviceLayout);
                                    Point_Key_End = e.GetPosition(this._currentDeviceLayout);
                                    DrawSelectBorder(Point_Key_Start, Point_Key_End);

                                    Rect rect = new Rect(Point_Key_Start, Point_Key_End);
                                    RadioButton_US_OverStyleMask.Visibility = Visibility.Hidden;

                                    for (Int32 i = 0; i < List_Device_Path.Count; i++)
                                    {
                                        Path path = List_Device_Path[i];
                                        // A key's rectangle is built from its Margin left and top
                                        // and its Width and Height. Key shapes must be placed by
                                        // Margin inside the layout for this hit test to match what
                                        // is drawn.
                                        Rect r = new Rect(path.Margin.Left, path.Margin.Top, path.Width, path.Height);

                                        if (r.IntersectsWith(rect))
                                        {
                                            // The plain-click path above has already cleared every
                                            // flag, so this toggle-off branch is reached only with
                                            // Ctrl held. It also clears the pressed flag, so a
                                            // Ctrl-click on a selected key deselects it and then
                                            // neither drags nor applies anything on release.
                                            if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                                            {
                                                List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));
                                                List_Device_Path[i].StrokeThickness = 0;
                                                DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                                                bPerKey_LB_Pressed = false;
                                            }
                                            else
                                            {
                                                List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0x00));
                                                List_Device_Path[i].StrokeThickness = 3;
                                                DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = true;
                                            }
                                        }
                                        else if (!(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
                                        {
                                            List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));
                                            List_Device_Path[i].StrokeThickness = 0;
                                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                                        }
                                    }
                                    #endregion
                                }
                                break;

                            case "RadioButton_PerKey_Advanced_MagicBar":
                                {
                                    // Makes SyncSettingtoUI return at once until the flag is
                                    // cleared at the end of this block. Nothing here sets
                                    // bPerKey_LB_Pressed, so the following release neither applies
                                    // settings nor writes a preview; it only removes the border.
                                    MainData.main_window.bMagicWandProcess = true;

                                    #region MouseLeftButtonDown
                                    Point_Key_Start = e.GetPosition(this._currentDeviceLayout);
                                    Point_Key_End = e.GetPosition(this._currentDeviceLayout);
                                    DrawSelectBorder(Point_Key_Start, Point_Key_End);

                                    Rect r1 = new Rect(Point_Key_Start, Point_Key_End);
                                    RadioButton_US_OverStyleMask.Visibility = Visibility.Hidden;
                                    #endregion

                                    for (Int32 i = 0; i < List_Device_Path.Count; i++)
                                    {
                                        Path path = List_Device_Path[i];
                                        Rect r2 = new Rect(path.Margin.Left, path.Margin.Top, path.Width, path.Height);

                                        if (r2.IntersectsWith(r1))
                                        {
                                            // For a Steady key, the custom style picker is set to
                                            // index 0 and the key's colours are copied into the
                                            // style item, so the advanced panel shows that key's
                                            // colours. For other styles the style item keeps its
                                            // values.
                                            if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.Steady)
                                            {
                                                DataCenter.Current_Cust_StyleSelectedIndex = 0;
                                                MainData.main_window.ComboBox_Style.SelectedIndex = 0;
                                                for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; j++)
                                                {
                                                    DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorR = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorR;
                                                    DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorG = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorG;
                                                    DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorB = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorB;
                                                    DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ToggleButton = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ToggleButton;

                                                }
                                            }

                                            // Rebuilds the advanced colour panel from the style
                                            // item after the copy above.
                                            LoadUI_StyleSetting_Customized();

                                            // Key j is selected when it has the same LEDStyle as
                                            // the hit key i. For Steady, every colour ball must
                                            // also match in R, G, B and ToggleButton; Off and
                                            // every other style match on LEDStyle alone. Example:
                                            // if the hit key is Steady red, another Steady red key
                                            // is selected, while a Steady blue key and an Off key
                                            // are not. Key i always matches itself.
                                            for (int j = 0; j < DataCenter.CurrentList_Cust_KeySetting.Count; j++)
                                            {
                                                bool needSelect = true;
                                                if (DataCenter.CurrentList_Cust_KeySetting[j].LEDStyle != DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle)
                                                {
                                                    needSelect = false;
                                                    List_Device_Path[j].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));
                                                    List_Device_Path[j].StrokeThickness = 0;
                                                    DataCenter.CurrentList_Cust_KeySetting[j].isKeySelected = false;
                                                }
                                                else
                                                {
                                                    switch (DataCenter.CurrentList_Cust_KeySetting[j].LEDStyle)
                                                    {
                                                        case EnumStyle.Off:
                                                            break;

                                                        case EnumStyle.Steady:
                                                        {
                                                            // The bound is the style item's colour count, so
                                                            // both keys' colour lists must be at least that
                                                            // long.
                                                            for (int k = 0; k < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; k++)
                                                            {
                                                                if (DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorR != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorR ||
                                                                    DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorG != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorG ||
                                                                    DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorB != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorB ||
                                                                    DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ToggleButton != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ToggleButton)
                                                                {
                                                                    needSelect = false;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        break;
                                                    }

                                                    if (needSelect)
                                                    {
                                                        List_Device_Path[j].Stroke = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0x00));
                                                        List_Device_Path[j].StrokeThickness = 3;
                                                        DataCenter.CurrentList_Cust_KeySetting[j].isKeySelected = true;
                                                    }
                                                    else
                                                    {
                                                        List_Device_Path[j].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));
                                                        List_Device_Path[j].StrokeThickness = 0;
                                                        DataCenter.CurrentList_Cust_KeySetting[j].isKeySelected = false;
                                                    }
                                                }
                                            }

                                            // Only the first key hit is used. The break ends the
                                            // scan over the keys.
                                            break;
                                        }
                                        else
                                        {
                                            // If the scan reaches the last key without a hit,
                                            // every key is deselected, so a MagicBar click on
                                            // empty space clears the selection. With an empty key
                                            // list nothing changes.
                                            if (i == List_Device_Path.Count - 1)
                                            {
                                                for (int j = 0; j < List_Device_Path.Count; j++)
                                                {
                                                    List_Device_Path[j].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));
                                                    List_Device_Path[j].StrokeThickness = 0;
                                                    DataCenter.CurrentList_Cust_KeySetting[j].isKeySelected = false;
                                                }
                                            }
                                        }
                                    }
                                    MainData.main_window.bMagicWandProcess = false;
                                }
                                break;
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Ends a press or drag. It removes the rubber-band border and, after a Select press,
        /// applies the custom style to the selection. The apply runs once if at least one key is
        /// selected: ML_LockUI, then SyncSettingtoUI copies the style onto the selected keys, then
        /// Set_Device_Light writes the preview. The return stops the scan at the first selected
        /// key. With nothing selected nothing is written.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Border_SelectedArea != null)
            {
                // Removing the border and setting it to null makes the next DrawSelectBorder call
                // create a new one from the resource.
                Canvas_PerKey_SelectScope.Children.Remove(Border_SelectedArea);
                Border_SelectedArea = null;
            }

            if (bPerKey_LB_Pressed)
            {
                // Cleared before applying, so a MouseLeave that arrives afterwards does not apply
                // a second time.
                bPerKey_LB_Pressed = false;

                for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; i++)
                {
                    if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                    {
                        DataCenter.ML_LockUI();
                        SyncSettingtoUI();
                        Set_Device_Light();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the drag rectangle while the button is held after a Select press. At other times
        /// it tracks the cursor for hover highlighting. Exceptions are logged.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (bPerKey_LB_Pressed)
                {
                    // While dragging, End follows the cursor and every key touching the rectangle
                    // is selected. Unlike the press, a drag never deselects a key inside the
                    // rectangle. Keys outside it are deselected unless Ctrl is held, so a
                    // Ctrl-drag adds to the earlier selection.
                    Point_Key_End = e.GetPosition(this._currentDeviceLayout);
                    DrawSelectBorder(Point_Key_Start, Point_Key_End);

                    Rect rect = new Rect(Point_Key_Start, Point_Key_End);
                    RadioButton_US_OverStyleMask.Visibility = Visibility.Hidden;

                    for (Int32 i = 0; i < List_Device_Path.Count; i++)
                    {
                        Path path = List_Device_Path[i];
                        Rect r = new Rect(path.Margin.Left, path.Margin.Top, path.Width, path.Height);
                        if (r.IntersectsWith(rect))
                        {
                            List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0x00));
                            List_Device_Path[i].StrokeThickness = 3;
                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = true;
                        }
                        else if (!(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
                        {
                            List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));
                            List_Device_Path[i].StrokeThickness = 0;
                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                        }
                    }
                }
                else
                {
                    // With no press active, the cursor is tracked as a zero-size rectangle for
                    // hover. DrawSelectBorder still runs, so a zero-size border follows the
                    // cursor.
                    Point_Key_Start = e.GetPosition(this._currentDeviceLayout);
                    Point_Key_End = e.GetPosition(this._currentDeviceLayout);
                    DrawSelectBorder(Point_Key_Start, Point_Key_End);

                    Rect rect = new Rect(Point_Key_Start, Point_Key_End);
                    RadioButton_US_OverStyleMask.Visibility = Visibility.Hidden;

                    for (Int32 i = 0; i < List_Device_Path.Count; i++)
                    {
                        Path path = List_Device_Path[i];
                        Rect r = new Rect(path.Margin.Left, path.Margin.Top, path.Width, path.Height);

                        // Hover changes only unselected keys. When a key is under the cursor and
                        // DataCenter.bModified_PerKey_Close is false, RadioButton_US_OverStyleMask
                        // copies that key's shape, size and margin to outline it. If several keys
                        // touch the point, the last one in list order wins. Every other unselected
                        // key gets stroke thickness 0.
                        if (!DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                        {
                            if (r.IntersectsWith(rect) && !DataCenter.bModified_PerKey_Close)
                            {
                                RadioButton_US_OverStyleMask.Visibility = Visibility.Visible;
                                RadioButton_US_OverStyleMask.Data = path.Data;
                                RadioButton_US_OverStyleMask.Width = path.Width;
                                RadioButton_US_OverStyleMask.Height = path.Height;
                                RadioButton_US_OverStyleMask.Margin = path.Margin;

                                List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));
                            }
                            else
                            {
                                List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));
                                List_Device_Path[i].StrokeThickness = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Leaving the canvas during a Select drag counts as a release, so the selection is applied
        /// and the border removed just as if the button had been let go. The left-button event args
        /// are built from the leave event's mouse device and timestamp.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseLeave(object sender, MouseEventArgs e)
        {
            if (bPerKey_LB_Pressed)
            {
                Canvas_PerKey_SelectScope_MouseLeftButtonUp(sender, new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left));
            }
        }

        /// <summary>
        /// Draws the rubber band between two points in layout coordinates. The border is created
        /// once from the Style_Border_SelectedArea resource and added to Canvas_PerKey_SelectScope,
        /// and later calls only resize and move it. Width and height are absolute differences, and
        /// the top-left corner uses the smaller coordinate on each axis plus the margin of
        /// StackPanel_Device_LayoutRoot. Example: Start (50,40) and End (20,70) give 30 by 30 at
        /// left margin.Left+20 and top margin.Top+40.
        /// </summary>
        private void DrawSelectBorder(Point Start, Point End)
        {
            try
            {
                if (Border_SelectedArea == null)
                {
                    Border_SelectedArea = new Border();
                    Border_SelectedArea = TryFindResource("Style_Border_SelectedArea") as Border;
                    Canvas_PerKey_SelectScope.Children.Add(Border_SelectedArea);
                }

                Border_SelectedArea.Width = Math.Abs(End.X - Start.X);
                Border_SelectedArea.Height = Math.Abs(End.Y - Start.Y);

                // Thickness is a struct, so the margin is copied, changed and assigned back.
                // Changing the copy alone would not move the border.
                Thickness temp_Margin = Border_SelectedArea.Margin;
                temp_Margin.Left = StackPanel_Device_LayoutRoot.Margin.Left + ((End.X - Start.X >= 0) ? Start.X : End.X);
                temp_Margin.Top = StackPanel_Device_LayoutRoot.Margin.Top + ((End.Y - Start.Y >= 0) ? Start.Y : End.Y);
                Border_SelectedArea.Margin = temp_Margin;
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
    }
}
