/*
 * Drives the per-key lighting panel for one keyboard device: it builds two rows of style buttons
 * and shows either the main style panel or the side-light panel, depending on ComboBox_Device
 * (index 1 means side light). For the chosen style it reconfigures many controls on
 * MainData.main_window. Style choices update shared state in DataCenter and
 * Class_STRIKE_650_WIRELESS, and Set_Device_Light then publishes that state as JSON in registry
 * values under LED, followed by a preview command. In the Customize style the key shapes in
 * List_Device_Path can be selected by click, drag rectangle or magic wand, and SyncSettingtoUI
 * copies the current custom style and colours onto the selected keys. _currentDeviceLayout is set
 * only by UI_Loaded, and the mouse handlers take every position relative to it. Most methods catch
 * every exception and only log it, so a failure can leave the UI partly updated.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

/// <summary>
/// UC_Panel_STRIKE_650_WIRELESS.xaml 的互動邏輯
/// </summary>
namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_STRIKE_650_WIRELESS : UserControl
    {
        /// <summary>
        /// Key shapes shown on the device picture. Every per-key loop indexes this list with the
        /// same index as DataCenter.CurrentList_Cust_KeySetting, so entry i must be the shape of
        /// key setting i. The loops that run over the key-setting list assume this list is at least
        /// as long.
        /// </summary>
        public List<Path> List_Device_Path = new List<Path>();

        /// <summary>
        /// Set in UI_Loaded to either Device_LayoutRoot_EU or Device_LayoutRoot_US. Mouse positions
        /// are taken relative to it, and key rectangles are built from each Path's Margin, so both
        /// must share one coordinate space.
        /// </summary>
        private Grid _currentDeviceLayout;
        /// <summary>
        /// Corners of the selection rectangle in _currentDeviceLayout coordinates. The start is
        /// fixed on press, and the end follows the mouse while dragging.
        /// </summary>
        private Point Point_Key_Start, Point_Key_End;
        /// <summary>
        /// Rubber-band border on Canvas_PerKey_SelectScope. It is null while none exists, is
        /// created by DrawSelectBorder and is removed again on button release.
        /// </summary>
        private Border Border_SelectedArea;
        /// <summary>
        /// True from a left press with the Select tool until release or leaving the canvas. It
        /// switches MouseMove from hover highlighting to drag selection and tells the release
        /// handler to apply the selection. It is also cleared when the press only unselects a key
        /// that was already selected.
        /// </summary>
        private bool bPerKey_LB_Pressed = false;
        /// <summary>
        /// Builds both style button rows. The main row follows the styles of
        /// DataCenter.CurrentPartItem and the side row is a fixed list; both rows share one click
        /// handler, which tells them apart by ComboBox_Device.
        /// </summary>
        public UC_Panel_STRIKE_650_WIRELESS()
        {
            // Named XAML elements such as WrapPanel_Button_Style exist only after
            // InitializeComponent, so it runs before the try block.
            InitializeComponent();
            try
            {
                // Clearing first keeps buttons from doubling if the row already holds children.
                this.WrapPanel_Button_Style.Children.Clear();
                // Marks this device as the current main device before any style button can be
                // used; Button_Style_Click sets it again on each click.
                DataCenter.CurrentMainDeviceName = Class_STRIKE_650_WIRELESS.DeviceID;
                // With no current part item the main row stays empty and only the side row is
                // filled.
                if (DataCenter.CurrentPartItem != null)
                {
                    for (int i = 0; i < DataCenter.CurrentPartItem.Style.Count; i++)
                    {
                        // Each stored style is turned back into an EnumStyle by its name. A value
                        // whose text is not an EnumStyle member throws here, and the remaining
                        // buttons are not added; the exception is only logged.
                        Button_Style Button_Style = new Button_Style((EnumStyle)Enum.Parse(typeof(EnumStyle), DataCenter.CurrentPartItem.Style[i].ToString()));
                        Button_Style.Click += Button_Style_Click;
                        this.WrapPanel_Button_Style.Children.Add(Button_Style);
                    }
                }

                this.WrapPanel_Button_Style_Side.Children.Clear();
                // Side-light styles, in the order whose positions 0 to 4 Button_Style_Click writes
                // to CurrentStyleIndex_Side. Reordering this array without that switch would make
                // a button and its stored index disagree.
                EnumStyle[] ary = new EnumStyle[] { EnumStyle.Off, EnumStyle.Steady, EnumStyle.Breath,EnumStyle.ColorCycle,EnumStyle.Wave };
                for (int i = 0; i < ary.Length; i++)
                {
                    Button_Style Button_Style = new Button_Style(ary[i]);
                    Button_Style.Click += Button_Style_Click;
                    this.WrapPanel_Button_Style_Side.Children.Add(Button_Style);
                }
            }
            catch (Exception ex)
            {
                // Constructor errors are logged with the exception text only; any buttons added
                // before the failure remain in their rows.
                DataCenter.Log_Writer.WriteErrLog(string.Format("{0}", ex));
            }
        }
        /// <summary>
        /// Queues the per-profile setup on the application dispatcher, so it runs after the current
        /// work on the UI thread instead of inside the caller.
        /// </summary>
        public void UI_Loaded()
        {
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
            {

                try
                {
                    // Only profiles 1 to 3 are set up. For any other index the panel is left as
                    // the constructor built it, and _currentDeviceLayout stays null.
                    if (DataCenter.CurrentProfileIndex >= 1 && DataCenter.CurrentProfileIndex <= 3)
                    {
                        // The profile lists and the side-light profile are loaded before a style
                        // button is selected, because Button_Style_Init and Set_Device_Light read
                        // the state they fill.
                        Class_STRIKE_650_WIRELESS.List_Profile_Init();
                        Class_STRIKE_650_WIRELESS.LoadSideProfile();
                        // Index 0 selects the main panel, so Button_Style_Init below takes its
                        // main-style branch and clicks the button matching
                        // DataCenter.CurrentStyle.
                        MainData.main_window.ComboBox_Device.SelectedIndex = 0;
                        Button_Style_Init();
                        // Sends the loaded state as a preview. The programmatic click above sends
                        // one only if its button happens to have focus.
                        Set_Device_Light();
                        // Only the exact text EU picks the EU layout; any other value falls back
                        // to the US layout.
                        String sLanguage = MainData.GetRegKey("LED", "Strike650_Language");
                        if (sLanguage == "EU")
                        {
                            this.Device_LayoutRoot_EU.Visibility = Visibility.Visible;
                            this.Device_LayoutRoot_US.Visibility = Visibility.Hidden;
                            _currentDeviceLayout = Device_LayoutRoot_EU;
                        }
                        else
                        {
                            this.Device_LayoutRoot_EU.Visibility = Visibility.Hidden;
                            this.Device_LayoutRoot_US.Visibility = Visibility.Visible;
                            _currentDeviceLayout = Device_LayoutRoot_US;
                        }

                        // The INI records which profile index holds per-key settings. Both reads
                        // use -1 as the default when the entry is missing.
                        Class_INI Seting_ini = new Class_INI("ProfileInfo.cfg");
                        // If a different profile holds per-key settings, the UI is locked. If the
                        // same profile does, or none is recorded (-1), Apply and Cancel are
                        // disabled. Example: current profile 2 with stored index 3 locks the UI,
                        // while a stored 2 or -1 disables both buttons.
                        if (DataCenter.CurrentProfileIndex.ToString() != Seting_ini.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1")
                            && Seting_ini.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1")
                        {
                            // ML_LockUI is the same call the style handlers make when a setting
                            // changes.
                            DataCenter.ML_LockUI();
                        }
                        else
                        {
                            MainData.main_window.Button_Apply.IsEnabled = false;
                            MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logs the file name of the current stack frame, the method name and the
                    // exception text; most catch blocks of this class repeat this line.
                    DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
                }
            }));
        }
        /// <summary>
        /// Re-selects a style button in code by calling the click handler with a null event
        /// argument. On the side panel it always picks Wave. On the main panel it picks the button
        /// whose style equals DataCenter.CurrentStyle, and if none matches, nothing is selected.
        /// </summary>
        public void Button_Style_Init()
        {
            try
            {
                if (MainData.main_window.ComboBox_Device.SelectedIndex == 1)
                {
                    foreach (var item in WrapPanel_Button_Style_Side.Children.OfType<Button_Style>())
                    {
                        if (item.EnumStyle_Button == EnumStyle.Wave)
                        {
                            // The handler never reads its RoutedEventArgs, so null is accepted.
                            // break stops after the first Wave button.
                            Button_Style_Click(item, null);
                            break;
                        }
                    }
                }
                else
                {
                    foreach (var item in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                    {
                        // Compares with DataCenter.CurrentStyle, and only the first matching
                        // button is clicked.
                        if (item.EnumStyle_Button == DataCenter.CurrentStyle)
                        {
                            Button_Style_Click(item, null);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Shared handler for both rows. It marks the pressed button as checked, stores its style
        /// index for the active panel and rebuilds the settings panel. Only when the button has
        /// keyboard focus does it also send a preview and, for Customize, repaint the keys.
        /// </summary>
        private void Button_Style_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A sender that is not a Button_Style gives null here. The first use of its style
                // then throws, and the exception is only logged.
                var Button_Style_Press = sender as Button_Style;
                DataCenter.CurrentMainDeviceName = Class_STRIKE_650_WIRELESS.DeviceID;
                // ComboBox_Device index 1 means the side-light panel; every other index uses the
                // main panel.
                if (MainData.main_window.ComboBox_Device.SelectedIndex == 1)
                {
                    // Tag carries the checked state as text: Checked for the pressed button and
                    // UnChecked for every other button in the same row.
                    foreach (var item in WrapPanel_Button_Style_Side.Children.OfType<Button_Style>())
                    {
                        if (item == Button_Style_Press)
                        {
                            item.Tag = "Checked";
                        }
                        else
                        {
                            item.Tag = "UnChecked";
                        }
                    }
                    // On the side panel the UI is locked on every press, even when the same style
                    // is pressed again.
                    DataCenter.ML_LockUI();
                    // Maps the style to its position in the side row; for example, Breath gives
                    // index 2. A style outside the five side styles leaves the index unchanged.
                    switch (Button_Style_Press.EnumStyle_Button)
                    {
                        case EnumStyle.Off:
                            Class_STRIKE_650_WIRELESS.CurrentStyleIndex_Side = 0;
                            break;
                        case EnumStyle.Steady:
                            Class_STRIKE_650_WIRELESS.CurrentStyleIndex_Side = 1;
                            break;
                        case EnumStyle.Breath:
                            Class_STRIKE_650_WIRELESS.CurrentStyleIndex_Side = 2;
                            break;
                        case EnumStyle.ColorCycle:
                            Class_STRIKE_650_WIRELESS.CurrentStyleIndex_Side = 3;
                            break;
                        case EnumStyle.Wave:
                            Class_STRIKE_650_WIRELESS.CurrentStyleIndex_Side = 4;
                            break;
                        default:
                            break;
                    }

                }
                else
                {
                    foreach (var item in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                    {
                        if (item == Button_Style_Press)
                        {
                            item.Tag = "Checked";
                        }
                        else
                        {
                            item.Tag = "UnChecked";
                        }
                    }

                    // On the main panel the UI is locked only when the style really changes, so
                    // re-clicking the current style does not lock it.
                    if (DataCenter.CurrentStyle != Button_Style_Press.EnumStyle_Button)
                    {
                        DataCenter.ML_LockUI();
                    }
                    // Stores the position of the pressed style in the part item's list. The first
                    // equal entry wins, and if none matches, the index keeps its old value.
                    // Example: for a list Off, Steady, Breath with Breath pressed, the stored
                    // index is 2.
                    for (int i = 0; i < DataCenter.CurrentPartItem.Style.Count; i++)
                    {
                        if (DataCenter.CurrentPartItem.Style[i] == Button_Style_Press.EnumStyle_Button)
                        {
                            DataCenter.CurrentStyleIndex = i;
                            break;
                        }
                    }
                }
                // Runs on every press, focused or not, so the panels always follow the newly
                // stored index.
                LoadUI_StyleSetting();

                // Button_Style_Init calls this handler in code. When the button is not focused,
                // that path rebuilds the panel but sends no preview and does not repaint the keys.
                if (Button_Style_Press.IsFocused)
                {
                    Set_Device_Light();

                    // DataCenter.CurrentStyle is read after the index update above. Customize
                    // switches the window to the advanced per-key tools with the Select tool
                    // active.
                    if (DataCenter.CurrentStyle == EnumStyle.Customize)
                    {
                        MainData.main_window.ComboBox_Style.SelectedIndex = DataCenter.CurrentDevice_Customized_Setting.Cust_StyleSelectedIndex;
                        LoadUI_StyleSetting_Customized();
                        MainData.main_window.RadioButton_PerKey_Advanced_Select.IsChecked = true;
                        // The null-conditional Count makes a null key list skip the loop, because
                        // comparing an int with a null int? gives false.
                        for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting?.Count; i++)
                        {
                            // Each key shows its first colour at alpha 0x66. A key that is Off or
                            // pure black (0,0,0) gets alpha 0 and is fully transparent.
                            byte result = 0x66;
                            if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.Off || (DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR == 0 && DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG == 0 && DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB == 0))
                            {
                                result = 0x00;
                            }

                            this.List_Device_Path[i].Fill = new SolidColorBrush(Color.FromArgb(result,
                                (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR,
                                (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG,
                                (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB));

                            // A white stroke of thickness 0 is the unselected look. Clearing
                            // isKeySelected at the same time keeps the drawn outline and the
                            // stored selection equal, so every key starts unselected after a style
                            // change.
                            this.List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)255, (byte)255, (byte)255));
                            this.List_Device_Path[i].StrokeThickness = 0;
                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        /// <summary>
        /// Rebuilds the basic settings panel on the main window for the active panel. Both branches
        /// first reset the same controls. A switch on the current style then adds the colour
        /// controls and shows the speed or direction groups that style uses. Finally the radio
        /// buttons matching the stored RGB mode, speed and, on the main panel, direction are
        /// checked.
        /// </summary>
        public void LoadUI_StyleSetting()
        {
            try
            {
                // Side branch: every value shown comes from
                // Class_STRIKE_650_WIRELESS.CurrentStyle_Side, except the colour balls, which are
                // read from DataCenter.CurrentStyleSetting.
                if (MainData.main_window.ComboBox_Device.SelectedIndex == 1)
                {
                    /////Mode Panel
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

                    /////Color Panel
                    MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
                    MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Hidden;
                    MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);

                    /////Other
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Hidden;
                    MainData.main_window.Grid_WaveLength.Visibility = Visibility.Hidden;
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_Direction.Visibility = Visibility.Hidden;
                    MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Hidden;

                    // Both colour panels are emptied before controls are added back below. A WPF
                    // element can have only one parent, and CheckBox_ColorSetting_Color1 may still
                    // sit in the advanced panel from LoadUI_StyleSetting_Customized; adding it
                    // while it has a parent would throw.
                    MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

                    MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
                    MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;
                    // Switches this control to the side-style row and hides the main row and the
                    // advanced per-key border.
                    this.ScrollViewer_Button_Style.Visibility = Visibility.Hidden;
                    this.ScrollViewer_Button_Style_Side.Visibility = Visibility.Visible;
                    this.Border_Device_Advanced.Visibility = Visibility.Hidden;
                    // The slider is reset to 0 before its range is set to 1..6 and the side
                    // brightness is loaded.
                    MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                    MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 6;
                    // Brightness comes from the side style here, so the slider can show a
                    // different value on each panel.
                    MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(Class_STRIKE_650_WIRELESS.CurrentStyle_Side.Brightness);

                    // 方向 Disable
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

                    // The three music directions are hidden as well; no case of the side switch
                    // below shows them again.
                    MainData.main_window.RadioButton_PerKey_Basic_music_vertical.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_music_separate.Visibility = Visibility.Hidden;
                    MainData.main_window.RadioButton_PerKey_Basic_music_horizontal.Visibility = Visibility.Hidden;

                    // Off hides the colour label and brightness. Steady shows colour choices
                    // without a speed group, Breath and Wave also show the speed group, and
                    // ColorCycle shows only the rainbow image with speed.
                    switch (Class_STRIKE_650_WIRELESS.CurrentStyle_Side.Style)
                    {
                        case EnumStyle.Off:
                            MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                            MainData.main_window.Grid_Brightness.Visibility = Visibility.Hidden;
                            break;
                        case EnumStyle.Steady:
                            // The order of adding fixes the order in the WrapPanel: first radio,
                            // rainbow image, second radio, then the single colour ball.
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            // Only checkboxes whose Uid is a number from 1 to Color.Count get a
                            // colour, and Uid 1 takes Color[0]. A Uid that is not a number throws
                            // and ends the whole rebuild through the catch.
                            foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(item.Uid) == (i + 1))
                                    {
                                        item.Background = new SolidColorBrush(Color.FromArgb(
                                            255,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        // TryFindResource returns null when the key is not found;
                                        // assigning that null makes the checkbox fall back to its
                                        // default style.
                                        item.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        break;
                                    }
                                }
                            }
                            break;
                        case EnumStyle.Breath:
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(item.Uid) == (i + 1))
                                    {
                                        item.Background = new SolidColorBrush(Color.FromArgb(
                                            255,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        item.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        break;
                                    }
                                }
                            }
                            break;
                        case EnumStyle.ColorCycle:
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            break;
                        case EnumStyle.Wave:
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(item.Uid) == (i + 1))
                                    {
                                        item.Background = new SolidColorBrush(Color.FromArgb(
                                            255,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        item.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        break;
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }


                    // The radio with Uid 0 is checked when RGBMode is true, and the one with Uid 1
                    // otherwise. Styles that added no radio buttons skip this loop.
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(item.Uid) == (Class_STRIKE_650_WIRELESS.CurrentStyle_Side.RGBMode ? 0 : 1))
                        {
                            item.IsChecked = true;
                            break;
                        }
                    }

                    // Speed radios are numbered from 0, so Uid plus one is compared with the
                    // stored speed. Example: Speed 3 checks the radio with Uid 2. A speed with no
                    // matching radio leaves every radio as it was.
                    foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(item.Uid) + 1 == Class_STRIKE_650_WIRELESS.CurrentStyle_Side.Speed)
                        {
                            item.IsChecked = true;
                            break;
                        }
                    }
                }
                else
                {
                    /////Mode Panel
                    MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
                    // Main branch: it mirrors the side branch but reads brightness, RGB mode,
                    // speed and direction from DataCenter, and it shows the main style row instead
                    // of the side row.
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

                    /////Color Panel
                    MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
                    MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Hidden;
                    MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);

                    /////Other
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Hidden;
                    MainData.main_window.Grid_WaveLength.Visibility = Visibility.Hidden;
                    MainData.main_window.Grid_Brightness.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_Direction.Visibility = Visibility.Hidden;
                    MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Hidden;

                    MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

                    MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
                    MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;
                    // Main style row visible, side row hidden.
                    this.ScrollViewer_Button_Style.Visibility = Visibility.Visible;
                    this.ScrollViewer_Button_Style_Side.Visibility = Visibility.Hidden;
                    this.Border_Device_Advanced.Visibility = Visibility.Hidden;
                    MainData.main_window.Slider_Brightness_Basic.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_Brightness_Basic._slider.Minimum = 1;
                    MainData.main_window.Slider_Brightness_Basic._slider.Maximum = 6;
                    // Brightness comes from DataCenter here, not from the side-light state.
                    MainData.main_window.Slider_Brightness_Basic.SetFeedBackValue(DataCenter.CurrentBrightness);

                    // 方向 Disable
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

                    // The main panel also covers Reactive, Whirlpool, Horizon, Ripple, Music and
                    // Customize. Styles without a case keep the reset state set above.
                    switch (DataCenter.CurrentStyle)
                    {
                        case EnumStyle.Off:
                            MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                            MainData.main_window.Grid_Brightness.Visibility = Visibility.Hidden;
                            break;
                        case EnumStyle.Steady:
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(item.Uid) == (i + 1))
                                    {
                                        item.Background = new SolidColorBrush(Color.FromArgb(
                                            255,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        item.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        break;
                                    }
                                }
                            }
                            break;
                        case EnumStyle.Breath:
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(item.Uid) == (i + 1))
                                    {
                                        item.Background = new SolidColorBrush(Color.FromArgb(
                                            255,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        item.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        break;
                                    }
                                }
                            }
                            break;
                        case EnumStyle.Wave:
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(item.Uid) == (i + 1))
                                    {
                                        item.Background = new SolidColorBrush(Color.FromArgb(
                                            255,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        item.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        break;
                                    }
                                }
                            }
                            break;
                        case EnumStyle.Reactive:
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(item.Uid) == (i + 1))
                                    {
                                        item.Background = new SolidColorBrush(Color.FromArgb(
                                            255,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        item.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        break;
                                    }
                                }
                            }
                            break;
                        case EnumStyle.Whirlpool:
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            break;
                        case EnumStyle.Horizon:
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(item.Uid) == (i + 1))
                                    {
                                        item.Background = new SolidColorBrush(Color.FromArgb(
                                            255,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        item.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        break;
                                    }
                                }
                            }
                            break;
                        case EnumStyle.Ripple:
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(item.Uid) == (i + 1))
                                    {
                                        item.Background = new SolidColorBrush(Color.FromArgb(
                                            255,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        item.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        break;
                                    }
                                }
                            }
                            break;
                        // Music is the only style here that shows Grid_Direction, and only its
                        // three music radios become visible in that group.
                        case EnumStyle.Music:
                            MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_PerKey_Basic_music_vertical.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_PerKey_Basic_music_separate.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_PerKey_Basic_music_horizontal.Visibility = Visibility.Visible;

                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                            foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(item.Uid) == (i + 1))
                                    {
                                        item.Background = new SolidColorBrush(Color.FromArgb(
                                            255,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG,
                                            (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        item.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        break;
                                    }
                                }
                            }
                            break;
                        case EnumStyle.ColorCycle:
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            break;
                        // Customize shows only the introduction. The per-key colour tools are set
                        // up by LoadUI_StyleSetting_Customized when a focused button is pressed.
                        case EnumStyle.Customize:
                            MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                            MainData.main_window.Grid_Brightness.Visibility = Visibility.Hidden;
                            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Visible;
                            break;
                        default:
                            break;
                    }


                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        // Same rule as the side panel but with DataCenter.CurrentRGBModeType: true
                        // checks Uid 0 and false checks Uid 1.
                        if (Convert.ToInt32(item.Uid) == (DataCenter.CurrentRGBModeType ? 0 : 1))
                        {
                            item.IsChecked = true;
                            break;
                        }
                    }

                    foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        // Uid plus one must equal DataCenter.CurrentLightspeed. Example: speed 1
                        // checks the radio with Uid 0.
                        if (Convert.ToInt32(item.Uid) + 1 == DataCenter.CurrentLightspeed)
                        {
                            item.IsChecked = true;
                            break;
                        }
                    }

                    // Maps the stored direction code to a radio button: 1 right, 2 left, 4 down, 5
                    // up, 9 clockwise, 10 counterclockwise, and 17 to 19 the three music modes.
                    // Any other code checks nothing, and radios checked earlier keep their state.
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
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        /// <summary>
        /// Switches the main window to the advanced per-key layout and fills its colour area from
        /// DataCenter.Current_Cust_StyleItem. Only Off and Steady change the colour area; for any
        /// other custom style it stays empty.
        /// </summary>
        public void LoadUI_StyleSetting_Customized()
        {
            try
            {
                /////Mode Panel
                MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Hidden;
                MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;
                // A top margin of -123 shifts the advanced grid upward within its layout slot.
                MainData.main_window.grid_PerKeySetting_Advanced.Margin = new Thickness(0, -123.000, 0, 0);
                MainData.main_window.Border_tbDevice.Visibility = Visibility.Hidden;
                MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Hidden;
                MainData.main_window.ComboBox_Device_B926.Visibility = Visibility.Hidden;
                MainData.main_window.ComboBox_Device.Visibility = Visibility.Hidden;
                MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Visible;
                MainData.main_window.tbxLEDStyle.Visibility = Visibility.Visible;
                MainData.main_window.ComboBox_Style.Visibility = Visibility.Hidden;
                MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Visible;
                this.ScrollViewer_Button_Style.Visibility = Visibility.Hidden;
                this.Border_Device_Advanced.Visibility = Visibility.Visible;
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
                // Clearing both panels detaches CheckBox_ColorSetting_Color1 from whichever panel
                // holds it, so it can be added to the advanced panel below.
                MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

                // The custom style picked in the per-key tools decides what the advanced colour
                // area shows, not DataCenter.CurrentStyle.
                EnumStyle Style_Enum = DataCenter.Current_Cust_StyleItem_Style;

                switch (Style_Enum)
                {
                    case EnumStyle.Off:
                        MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Hidden;
                        break;
                    case EnumStyle.Steady:
                        MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                        foreach (var item in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            for (int i = 0; i < DataCenter.Current_Cust_StyleItem.ColorBall_RGB?.Count; i++)
                            {
                                if (Convert.ToInt32(item.Uid) == (i + 1))
                                {
                                    ColorSetting colorSetting = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i];
                                    // An enabled colour ball is opaque (alpha 255) and a disabled
                                    // one nearly transparent (alpha 38), with a matching Disable
                                    // style. Example: ToggleButton false with colour 255,0,0 gives
                                    // a faint red ball.
                                    item.Background = new SolidColorBrush(Color.FromArgb(
                                        (byte)(colorSetting.ToggleButton ? 255 : 38),
                                        (byte)colorSetting.ColorR,
                                        (byte)colorSetting.ColorG,
                                        (byte)colorSetting.ColorB));
                                    item.Style = this.TryFindResource(colorSetting.ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    break;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        /// <summary>
        /// Publishes the side-light setting and the whole current profile as JSON in registry
        /// values under LED, then writes a preview command naming this device.
        /// </summary>
        public void Set_Device_Light()
        {
            try
            {
                String Parse = EX_JSON.JSONSerializer<DeviceSetting>(Class_STRIKE_650_WIRELESS.DeviceSetting_Side);
                // The side setting goes under a value name built from MKTName plus
                // _SideLight_Current.
                MainData.SetRegKey(@"LED", Class_STRIKE_650_WIRELESS.MKTName + "_SideLight_Current", Parse, RegistryValueKind.String);
                // ML_CMD is emptied first, and the thread then spins for about 10 ms, because
                // SpinUntil with a condition that is never true returns only at its timeout. The
                // new command is written last, after the profile index and ML_DATA, so the command
                // text always changes and the data is already in place when the command appears.
                MainData.SetRegKey(@"LED", @"ML_CMD", "", RegistryValueKind.String);
                SpinWait.SpinUntil(() => false, 10);
                String Parse2 = EX_JSON.JSONSerializer<ProfileClass>(DataCenter.CurrentProfileClass);
                // The profile index is stored as a string value, and ML_DATA holds the serialized
                // DataCenter.CurrentProfileClass.
                MainData.SetRegKey(@"LED", @"ML_DATA_CurrentProfileIndex", DataCenter.CurrentProfileIndex, RegistryValueKind.String);
                MainData.SetRegKey(@"LED", @"ML_DATA", Parse2, RegistryValueKind.String);
                MainData.SetRegKey(@"LED", @"ML_CMD", "PreviewEffect_" + Class_STRIKE_650_WIRELESS.DeviceID, RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        /// <summary>
        /// Sends a command to store the current lighting in the device firmware. It uses the same
        /// order on ML_CMD as Set_Device_Light: clear, wait about 10 ms, then write. It writes no
        /// data values itself.
        /// </summary>
        public void Save_Device_Light()
        {
            try
            {
                MainData.SetRegKey(@"LED", @"ML_CMD", "", RegistryValueKind.String);
                SpinWait.SpinUntil(() => false, 10);
                MainData.SetRegKey(@"LED", @"ML_CMD", "SaveDeviceLightInFW_" + Class_STRIKE_650_WIRELESS.DeviceID, RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        /// <summary>
        /// Applies the current custom style to every selected key. The style is stored on the key
        /// setting, and for Off and Steady the key shape is repainted; any other style changes only
        /// the stored style, not the fill.
        /// </summary>
        public void SyncSettingtoUI()
        {
            try
            {
                // The magic-wand handler sets this flag while it copies a key's colours into the
                // current style item and changes ComboBox_Style. Returning here keeps that work
                // from being written back onto the selected keys.
                if (MainData.main_window.bMagicWandProcess)
                {
                    return;
                }
                // Indexes List_Device_Path with the key-setting index, so the shape list must be
                // at least as long as the setting list.
                for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; i++)
                {
                    if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                    {
                        DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle = DataCenter.Current_Cust_StyleItem_Style;
                        switch (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle)
                        {
                            case EnumStyle.Off:
                                // Off keys get a fully transparent fill, and their stored colours
                                // are left unchanged.
                                this.List_Device_Path[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                break;
                            case EnumStyle.Steady:
                                // Every colour ball is copied field by field into the key's own
                                // ColorSetting objects, so later edits of the style item do not
                                // change the key. The key's ball list must be at least as long as
                                // the style item's.
                                for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; j++)
                                {
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorR = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorR;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorG = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorG;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorB = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorB;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ToggleButton = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ToggleButton;
                                }
                                // The fill uses only the first ball: alpha 0x66 normally, 0 for
                                // pure black. Example: a first ball of 0,0,0 gives an invisible
                                // key, and 255,128,0 gives a partly transparent orange one.
                                byte result = 0x66;
                                if (DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR == 0 && DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG == 0 && DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB == 0)
                                {
                                    result = 0x00;
                                }
                                this.List_Device_Path[i].Fill = new SolidColorBrush(Color.FromArgb(result,
                                (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR,
                                (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG,
                                (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB));
                                break;
                            default:
                                break;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        /// <summary>
        /// Starts an action with the per-key tool whose radio button in WrapPanel_PerKey_Select is
        /// checked. Select starts a click or drag selection, and MagicBar selects every key that
        /// matches the clicked key. Any other checked radio is skipped with continue, and the outer
        /// loop ends after the first handled one.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                foreach (var item in MainData.main_window.WrapPanel_PerKey_Select.Children.OfType<RadioButton>())
                {
                    if (item.IsChecked == true)
                    {
                        switch (item.Name)
                        {
                            case "RadioButton_PerKey_Advanced_Select":
                                // Setting the flag makes MouseMove extend a drag rectangle and
                                // lets the release handler apply the result.
                                this.bPerKey_LB_Pressed = true;
                                // With Ctrl held, the current selection is kept, so the click adds
                                // or removes keys. Without Ctrl, every key is unselected first.
                                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                                {
                                }
                                else
                                {
                                    // The key-setting list is indexed with the shape index here,
                                    // so it needs an entry for every shape.
                                    for (int i = 0; i < this.List_Device_Path.Count; i++)
                                    {
                                        this.List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)255, (byte)255, (byte)255));
                                        this.List_Device_Path[i].StrokeThickness = 0;
                                        DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                                    }
                                }
                                // Start and end are the same point, so the first rectangle has
                                // zero size and hits only keys under the cursor.
                                this.Point_Key_Start = e.GetPosition(this._currentDeviceLayout);
                                this.Point_Key_End = e.GetPosition(this._currentDeviceLayout);
                                DrawSelectBorder(this.Point_Key_Start, this.Point_Key_End);
                                // A zero-size Rect still intersects a key rectangle that contains
                                // the point. Example: a click at (10,10) hits a key with margin
                                // (5,5) and size 20 by 20, because that key spans 5..25 on both
                                // axes.
                                Rect Rect_Selected_Area = new Rect(this.Point_Key_Start, this.Point_Key_End);
                                // Hides the hover overlay that MouseMove shows over an unselected
                                // key.
                                this.RadioButton_US_OverStyleMask.Visibility = Visibility.Hidden;
                                for (int i = 0; i < this.List_Device_Path.Count; i++)
                                {
                                    Path path = this.List_Device_Path[i];
                                    // Key rectangles come from Margin and Width/Height alone. They
                                    // match the drawing only when key shapes are placed by margin
                                    // inside the layout grid.
                                    Rect path_rect = new Rect(path.Margin.Left, path.Margin.Top, path.Width, path.Height);
                                    if (path_rect.IntersectsWith(Rect_Selected_Area))
                                    {
                                        // A hit key that is already selected is toggled off, and
                                        // clearing the press flag then ends the action: no drag
                                        // follows, and the release applies nothing. A hit key that
                                        // is not selected gets a black stroke of 3 and is marked
                                        // selected.
                                        if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                                        {
                                            this.List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)255, (byte)255, (byte)255));
                                            this.List_Device_Path[i].StrokeThickness = 0;
                                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                                            this.bPerKey_LB_Pressed = false;
                                        }
                                        else
                                        {
                                            this.List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0, (byte)0, (byte)0));
                                            this.List_Device_Path[i].StrokeThickness = 3;
                                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = true;
                                        }
                                    }
                                    else
                                    {
                                        // Keys away from the point are kept only while Ctrl is
                                        // held; without Ctrl they were already cleared above.
                                        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                                        {
                                        }
                                        else
                                        {
                                            this.List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)255, (byte)255, (byte)255));
                                            this.List_Device_Path[i].StrokeThickness = 0;
                                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                                        }
                                    }
                                }
                                break;
                            case "RadioButton_PerKey_Advanced_MagicBar":
                                // The flag makes SyncSettingtoUI return at once while this case
                                // runs, and it is cleared again at the end of the case.
                                MainData.main_window.bMagicWandProcess = true;
                                this.Point_Key_Start = e.GetPosition(this._currentDeviceLayout);
                                this.Point_Key_End = e.GetPosition(this._currentDeviceLayout);
                                DrawSelectBorder(this.Point_Key_Start, this.Point_Key_End);
                                Rect Rect_Selected_Area2 = new Rect(this.Point_Key_Start, this.Point_Key_End);
                                this.RadioButton_US_OverStyleMask.Visibility = Visibility.Hidden;
                                // Searches keys in list order; the first key whose rectangle
                                // contains the click point becomes the model for the match.
                                int i_Magic = 0;
                                for (; i_Magic < this.List_Device_Path.Count; i_Magic++)
                                {
                                    Path path = this.List_Device_Path[i_Magic];
                                    Rect path_rect = new Rect(path.Margin.Left, path.Margin.Top, path.Width, path.Height);
                                    if (path_rect.IntersectsWith(Rect_Selected_Area2))
                                    {
                                        // Only a Steady model copies its colour balls into the
                                        // current style item and resets the custom style selection
                                        // to index 0. For other styles the style item keeps its
                                        // colours.
                                        if (DataCenter.CurrentList_Cust_KeySetting[i_Magic].LEDStyle == EnumStyle.Steady)
                                        {
                                            DataCenter.Current_Cust_StyleSelectedIndex = 0;
                                            MainData.main_window.ComboBox_Style.SelectedIndex = 0;
                                            for (int i = 0; i < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; i++)
                                            {
                                                DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i].ColorR = DataCenter.CurrentList_Cust_KeySetting[i_Magic].ColorBall_RGB[i].ColorR;
                                                DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i].ColorG = DataCenter.CurrentList_Cust_KeySetting[i_Magic].ColorBall_RGB[i].ColorG;
                                                DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i].ColorB = DataCenter.CurrentList_Cust_KeySetting[i_Magic].ColorBall_RGB[i].ColorB;
                                                DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i].ToggleButton = DataCenter.CurrentList_Cust_KeySetting[i_Magic].ColorBall_RGB[i].ToggleButton;
                                            }
                                        }
                                        // Refreshes the advanced colour area so it shows the
                                        // copied colours.
                                        this.LoadUI_StyleSetting_Customized();
                                        // Selects every key with the same style as the model.
                                        // Steady keys must also match in R, G, B and ToggleButton
                                        // on every colour ball; for example, two Steady keys whose
                                        // first balls are both 255,0,0 but whose second balls
                                        // differ do not match. Off and other styles match on style
                                        // alone. The model key is compared with itself and so is
                                        // always selected.
                                        for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; i++)
                                        {
                                            bool IsTaget = true;
                                            if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle != DataCenter.CurrentList_Cust_KeySetting[i_Magic].LEDStyle)
                                            {
                                                IsTaget = false;
                                                this.List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)255, (byte)255, (byte)255));
                                                this.List_Device_Path[i].StrokeThickness = 0;
                                                DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                                            }
                                            else
                                            {
                                                switch (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle)
                                                {
                                                    case EnumStyle.Off:
                                                        break;
                                                    case EnumStyle.Steady:
                                                        for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; j++)
                                                        {
                                                            if (DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorR != DataCenter.CurrentList_Cust_KeySetting[i_Magic].ColorBall_RGB[j].ColorR ||
                                                                DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorG != DataCenter.CurrentList_Cust_KeySetting[i_Magic].ColorBall_RGB[j].ColorG ||
                                                                DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorB != DataCenter.CurrentList_Cust_KeySetting[i_Magic].ColorBall_RGB[j].ColorB ||
                                                                DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ToggleButton != DataCenter.CurrentList_Cust_KeySetting[i_Magic].ColorBall_RGB[j].ToggleButton)
                                                            {
                                                                IsTaget = false;
                                                                break;
                                                            }
                                                        }
                                                        break;
                                                    default:
                                                        break;
                                                }
                                                if (IsTaget)
                                                {
                                                    this.List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0, (byte)0, (byte)0));
                                                    this.List_Device_Path[i].StrokeThickness = 3;
                                                    DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = true;
                                                }
                                                else
                                                {
                                                    this.List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)255, (byte)255, (byte)255));
                                                    this.List_Device_Path[i].StrokeThickness = 0;
                                                    DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                                                }
                                            }
                                        }
                                        // Stops the search after the first hit, so one click uses
                                        // one model key.
                                        break;
                                    }
                                    else
                                    {
                                        // When the last key is reached without any hit, every key
                                        // is unselected. With an empty key list the loop never
                                        // runs, and the selection is left as it was.
                                        if (i_Magic == this.List_Device_Path.Count - 1)
                                        {
                                            for (int i = 0; i < this.List_Device_Path.Count; i++)
                                            {
                                                this.List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)255, (byte)255, (byte)255));
                                                this.List_Device_Path[i].StrokeThickness = 0;
                                                DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                                            }
                                        }
                                    }
                                }
                                // MagicBar never sets bPerKey_LB_Pressed, so its release neither
                                // syncs styles nor sends a preview.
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
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        /// <summary>
        /// Ends a press by removing the rubber-band border. If a Select press is still active, it
        /// also applies the current style to the selected keys and previews it. No lock, sync or
        /// preview happens when no key is selected.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Border_SelectedArea != null)
            {
                // Removing and nulling the border lets DrawSelectBorder create it again on the
                // next press.
                this.Canvas_PerKey_SelectScope.Children.Remove(Border_SelectedArea);
                Border_SelectedArea = null;
            }
            if (bPerKey_LB_Pressed)
            {
                // The flag is cleared before applying, so a MouseLeave right after the release
                // does not apply a second time.
                this.bPerKey_LB_Pressed = false;
                for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; i++)
                {
                    if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                    {
                        // Lock, sync and preview run once, on the first selected key found;
                        // SyncSettingtoUI itself walks all keys.
                        DataCenter.ML_LockUI();
                        SyncSettingtoUI();
                        Set_Device_Light();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// While a Select press is active, this drags the selection rectangle. Otherwise it shows a
        /// hover overlay over the unselected key under the cursor.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (bPerKey_LB_Pressed)
                {
                    this.Point_Key_End = e.GetPosition(this._currentDeviceLayout);
                    DrawSelectBorder(this.Point_Key_Start, this.Point_Key_End);
                    // A Rect built from two points normalizes the corners, so dragging up or left
                    // works. Example: start (50,30) and end (10,10) give a rectangle at (10,10) of
                    // size 40 by 20.
                    Rect Rect_Selected_Area = new Rect(this.Point_Key_Start, this.Point_Key_End);
                    this.RadioButton_US_OverStyleMask.Visibility = Visibility.Hidden;
                    // During a drag the selection is recomputed on each move. Every key in the
                    // rectangle is selected, and without Ctrl every key outside it is unselected;
                    // with Ctrl, keys already selected stay selected.
                    for (int i = 0; i < this.List_Device_Path.Count; i++)
                    {
                        Path path = this.List_Device_Path[i];
                        Rect path_rect = new Rect(path.Margin.Left, path.Margin.Top, path.Width, path.Height);
                        if (path_rect.IntersectsWith(Rect_Selected_Area))
                        {
                            this.List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0, (byte)0, (byte)0));
                            this.List_Device_Path[i].StrokeThickness = 3;
                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = true;
                        }
                        else
                        {
                            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                            {
                            }
                            else
                            {
                                this.List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)255, (byte)255, (byte)255));
                                this.List_Device_Path[i].StrokeThickness = 0;
                                DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                            }
                        }
                    }
                }
                else
                {
                    // Without a press, the start follows the cursor, so DrawSelectBorder keeps a
                    // zero-size border on the canvas; the next button release removes it.
                    this.Point_Key_Start = e.GetPosition(this._currentDeviceLayout);
                    this.Point_Key_End = e.GetPosition(this._currentDeviceLayout);
                    DrawSelectBorder(this.Point_Key_Start, this.Point_Key_End);
                    Rect Rect_Selected_Area = new Rect(this.Point_Key_Start, this.Point_Key_End);
                    this.RadioButton_US_OverStyleMask.Visibility = Visibility.Hidden;
                    for (int i = 0; i < this.List_Device_Path.Count; i++)
                    {
                        Path path = this.List_Device_Path[i];
                        Rect path_rect = new Rect(path.Margin.Left, path.Margin.Top, path.Width, path.Height);
                        // Selected keys are skipped, so their black outline stays. An unselected
                        // key under the cursor gets the overlay copied from its geometry, size and
                        // margin, unless DataCenter.bModified_PerKey_Close is set. When several
                        // keys are hit, the last one in list order keeps the overlay.
                        if (!DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                        {
                            if (path_rect.IntersectsWith(Rect_Selected_Area) && !DataCenter.bModified_PerKey_Close)
                            {
                                this.RadioButton_US_OverStyleMask.Visibility = Visibility.Visible;
                                this.RadioButton_US_OverStyleMask.Data = path.Data;
                                this.RadioButton_US_OverStyleMask.Width = path.Width;
                                this.RadioButton_US_OverStyleMask.Height = path.Height;
                                this.RadioButton_US_OverStyleMask.Margin = path.Margin;
                                this.List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)255, (byte)255, (byte)255));
                            }
                            else
                            {
                                this.List_Device_Path[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)255, (byte)255, (byte)255));
                                this.List_Device_Path[i].StrokeThickness = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Leaving the canvas during a Select drag finishes it like a left-button release. The
        /// event arguments are built from the move event's mouse device and timestamp.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseLeave(object sender, MouseEventArgs e)
        {
            if (bPerKey_LB_Pressed)
            {
                Canvas_PerKey_SelectScope_MouseLeftButtonUp(sender, new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left));
            }
        }
        /// <summary>
        /// Draws the rubber band onto Canvas_PerKey_SelectScope from two points given in layout
        /// coordinates.
        /// </summary>
        private void DrawSelectBorder(Point Start, Point End)
        {
            try
            {
                if (Border_SelectedArea == null)
                {
                    Border_SelectedArea = new Border();
                    // The border comes from the resource Style_Border_SelectedArea and must be a
                    // Border. Otherwise the cast yields null, the next line throws, and the
                    // exception is only logged.
                    Border_SelectedArea = this.TryFindResource("Style_Border_SelectedArea") as Border;
                    this.Canvas_PerKey_SelectScope.Children.Add(Border_SelectedArea);
                }
                // Size is the absolute difference of the points, and the top-left corner is the
                // smaller coordinate on each axis.
                Border_SelectedArea.Width = Math.Abs(End.X - Start.X);
                Border_SelectedArea.Height = Math.Abs(End.Y - Start.Y);
                // Thickness is a struct, so the copy is changed and then assigned back to take
                // effect.
                Thickness Margin = Border_SelectedArea.Margin;
                // The layout root's margin is added because the points are relative to the layout
                // grid while the border sits on the canvas. Example: start (40,30), end (10,50)
                // and a StackPanel margin of left 20, top 5 give width 30, height 20, left 30 and
                // top 35.
                Margin.Left = this.StackPanel_Device_LayoutRoot.Margin.Left + ((End.X - Start.X) >= 0 ? Start.X : End.X);
                Margin.Top = this.StackPanel_Device_LayoutRoot.Margin.Top + ((End.Y - Start.Y) >= 0 ? Start.Y : End.Y);
                Border_SelectedArea.Margin = Margin;
            }
            catch (Exception ex) { DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString()); }
        }
    }
}
