/*
 * Builds and restores the lighting-style settings panel for the device whose identifier is
 * MainDeviceName, and it does this by reshaping controls that belong to the shared main window.
 * The constructor queues UI_Loaded on the dispatcher. That queued work lays out the panel for
 * index_style through Advanced_Style_UI_Default, then reads the saved style for the current
 * profile, checks the matching style radio button and scrolls the style list.
 * Advanced_Style_UI_Default first hides and resets the main window's common controls. It then
 * loads color, speed and brightness either from fixed defaults or from this device's List_PartItem
 * entry, and finally shows only the color balls and sliders that the chosen style uses. The
 * Checked handler copies the newly checked button's Uid into index_style and
 * main_window.CurrentStyleIndex and runs the same rebuild, so index_style is the state that ties
 * these paths together.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using static UC_Mystic_Light.MainData;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_M99 : UserControl
    {
        /// <summary>
        /// Style number the panel is built for. Advanced_Style_UI_Default switches on it, with
        /// branches for 0 to 11, and the Checked handler overwrites it from the style radio
        /// buttons' Uid text. Because it starts at 3, the first build queued from the constructor
        /// shows the speed-only layout before any saved style is applied.
        /// </summary>
        public int index_style = 3;   //初始化值
        /// <summary>
        /// Device identifier used for every lookup this panel makes. It is matched against
        /// List_PartItem's MainDevice and the saved profile's DeviceName, and it is passed to
        /// CheckProfile. It is static, so every instance of the panel shares the same value, and
        /// changing it redirects all of those lookups at once.
        /// </summary>
        public static string MainDeviceName = "VID_04D9&PID_A31C";

        /// <summary>
        /// Creates the panel. The restore work is only queued here and does not run yet, so
        /// main-window controls are still unchanged when construction returns.
        /// </summary>
        public UC_Panel_M99()
        {
            // Creates the XAML-declared children, such as wrapPanel_RadioButton and scrollViewer,
            // that the queued restore reads when it runs.
            InitializeComponent();
            // Queues the restore on the dispatcher rather than doing it inline, so the constructor
            // finishes first.
            UI_Loaded();
        }

        /// <summary>
        /// Restores the panel for the current profile. The body runs later through the dispatcher,
        /// so a caller gets control back at once and must not expect the layout, the radio
        /// selection or the scroll position to be in place when the call returns.
        /// </summary>
        public void UI_Loaded()
        {
            // BeginInvoke queues the lambda on the application's UI dispatcher instead of running
            // it now. The main-window controls it changes belong to that thread, and the lambda
            // runs only after work already queued ahead of it.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Outer guard. Any exception from the initial build, the lookups or the radio and
                // scroll updates is logged with the 2:M99: prefix, and the rest of this queued
                // work is skipped.
                try
                {
                    // Builds the layout first for the current index_style, which is 3 on a new
                    // panel. This keeps the panel populated even when one of the returns below
                    // ends the restore early.
                    Advanced_Style_UI_Default();
                    // Position of this device in List_PartItem, or -1 from FindIndex when no entry
                    // has this MainDevice. It is only tested for a negative value here and is then
                    // reused for a different list.
                    int ind = List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);      //找到mainDevice
                    // Style to select when nothing is read from a profile. It stays 4 unless the
                    // profile branch below assigns the stored value.
                    int sty = 4;

                    // ProfileData is read at CurrentProfileIndex - 1, so profile 2 reads
                    // ProfileData[1]. The return leaves only the lambda: the layout built above
                    // stays on screen and no style button is touched.
                    if (main_window.CurrentProfileIndex <= 0) return;                    //0是default profile
                    // No List_PartItem entry exists for this device, so the layout built from
                    // index_style is kept and no saved style is looked up.
                    if (ind < 0) return;
                    // Inner guard. If the profile read fails, the radio-button and scroll updates
                    // below still run, with sty left at its fallback of 4.
                    try
                    {
                        // When CheckProfile returns false, the fallback style 4 is written again
                        // explicitly and no profile data is read.
                        if (!main_window.profileFunction.CheckProfile(MainDeviceName, false)) sty = 4;  //有profile時才取值
                        else
                        {
                            // ind is reused from here on. It now holds the position in the
                            // profile's DeviceData list, matched by DeviceName with string.Equals
                            // (ordinal, case-sensitive), and no longer the List_PartItem position
                            // checked above.
                            ind = main_window.profileFunction.profile.ProfileData[main_window.CurrentProfileIndex - 1].
                                DeviceData.FindIndex(x => x.DeviceName.Equals(MainDeviceName));
                            // Reads the saved style number. If the DeviceData search returned -1,
                            // the list indexer throws ArgumentOutOfRangeException; the catch below
                            // logs it and sty keeps 4.
                            sty = main_window.profileFunction.profile.ProfileData[main_window.CurrentProfileIndex - 1].DeviceData[ind].StyleSelectIndex;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The 1:M99: prefix separates a profile-read failure from the outer 2:M99:
                        // one. After logging, execution continues into the radio-button loop.
                        MainData.LogMessage.WriteErrLog("1:M99:" + ex.ToString());
                    }

                    // Searches the style buttons for the one whose Uid text equals sty. OfType
                    // skips any child of the panel that is not a RadioButton.
                    foreach (RadioButton item in wrapPanel_RadioButton.Children.OfType<RadioButton>())
                    {
                        // The comparison is done on text, so a Uid of "04" or " 4" would not match
                        // style 4. Each Uid must be plain decimal text such as "4".
                        if (sty.ToString() == item.Uid)
                        {
                            // Checking a button raises its Checked event. Where
                            // RadioButton_PerKey_Basic_Style_Checked handles that event, it sets
                            // index_style from the checked button and rebuilds the layout for the
                            // restored style before the scroll below runs. A button that is
                            // already checked is left alone and raises nothing.
                            if (item.IsChecked == false) item.IsChecked = true;
                            // Picks the style list's scroll position. Styles 1 to 8 show the top
                            // of the list, while 0 and 9 to 12 scroll down; any other number
                            // leaves the scroll position where it was.
                            switch (sty)
                            {
                                case 1:                       //静态色彩
                                case 2:                       //呼吸灯
                                case 3:                       //LED霓虹灯
                                case 4:
                                case 5:
                                case 6:
                                case 7:
                                case 8:
                                    // Offset 0 is the top of the scrollable style list.
                                    scrollViewer.ScrollToVerticalOffset(0);
                                    break;
                                case 0:                       //OFF
                                case 9:
                                case 10:
                                case 11:
                                case 12:
                                    // Scrolls to the part of the list 628 device-independent units
                                    // below the top, so the buttons placed there come into view
                                    // for these styles.
                                    scrollViewer.ScrollToVerticalOffset(628);
                                    break;
                            }
                            // Stops at the first button whose Uid matches. If no button matches
                            // sty, nothing is checked and no scrolling happens.
                            break;
                        }
                    }
                }   
                catch (Exception ex)
                {
                    // Failures from the initial build or the restore steps are logged and not
                    // rethrown, so the panel keeps whatever was applied before the exception.
                    MainData.LogMessage.WriteErrLog("2:M99:" + ex.ToString());
                }

            }));
        }

        /// <summary>
        /// Byte-backed enum with Customized as 0 and Rainbow as 1. These are the same two numbers
        /// that the color-mode radio buttons' Tags are compared against in
        /// Advanced_Style_UI_Default.
        /// </summary>
        public enum Enum_RadioButton_ColorSetting : byte
        {
            Customized = 0,
            Rainbow,
        }

        /// <summary>
        /// Rebuilds the shared main-window settings area for index_style. It first hides or resets
        /// the common controls, then loads color, speed and brightness, and then runs one switch
        /// branch per style to add the color balls and show the sliders that style needs;
        /// SyncSettingtoUI is called last. Every step changes controls owned by main_window, so it
        /// must run on the UI thread, where both callers shown reach it from the dispatcher or a
        /// WPF event.
        /// </summary>
        public void Advanced_Style_UI_Default()
        {
            // Default single color, full red. It paints the first color ball whenever no profile
            // data is loaded.
            byte R = 255, G = 0, B = 0;
            // Chooses the color-mode radio button: true selects the one with Tag 1 and false the
            // one with Tag 0. It also decides which group of balls is drawn with the active style.
            bool M99RGB_Flag = false;
            // Slider position for speed. It also feeds the wavelength slider in styles 6 and 7,
            // and both sliders use the range 1 to 5.
            int lightSpeed = 3;
            // Slider position for brightness, on a range of 1 to 10.
            int brightness = 5;

            // Position of this device in List_PartItem, used only by the profile branch below.
            // When no entry matches it is -1, and the indexing there throws to the caller's catch.
            int iDeviceIndex = List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            // Sets the main window's ColorBall_Count to 0 before the color panels are cleared and
            // refilled.
            main_window.ColorBall_Count = 0;
            // Clearing both panels detaches the shared CheckBox_ColorSetting and
            // RadioButton_ColorSetting controls from them. WPF throws InvalidOperationException
            // when an element that still has a parent panel is added to another, so the Add calls
            // in the switch rely on these clears happening first.
            main_window.WrapPanel_ColorSetting.Children.Clear();
            main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

            // Hides the general LED style controls of the main window, including the heading,
            // style list, palette and favorite colors. This panel works in the per-key area made
            // visible below instead.
            main_window.tbLED.Visibility = Visibility.Collapsed;                    //燈光設定 文字
            main_window.Border_tbDevice.Visibility = Visibility.Collapsed;          //設備清單 紅色區塊
            main_window.rectMainStyleLine.Visibility = Visibility.Collapsed;        //裝飾線
            main_window.Border_tbxLEDStyle.Visibility = Visibility.Collapsed;       //LED燈光特效文字
            main_window.ComboBox_Style.Visibility = Visibility.Collapsed;           //"燈光效果"
            main_window.ColorPalette.Visibility = Visibility.Collapsed;             //右側調色線
            main_window.tbFavoriteColor.Visibility = Visibility.Collapsed;          //側邊格子文字
            main_window.canFavoriteColors.Visibility = Visibility.Collapsed;        //側邊格子
            main_window.Customize_Tip.Visibility = Visibility.Collapsed;
            // Hides the device list canvas while this style panel is shown.
            main_window.Canvas_DevicePanel.Visibility = Visibility.Collapsed;       //設備清單

            // Shows the per-key area with its divider line and Apply button. The values that
            // follow place and size that area for this panel.
            main_window.rect_PerKeySplit.Visibility = Visibility.Visible;                   //裝飾線
            main_window.Button_Apply.Visibility = Visibility.Visible;                       //套用
            main_window.grid_PerKeySetting.Visibility = Visibility.Visible;
            // Places the per-key grid 367 units from the left and 200 from the top, with no right
            // or bottom margin.
            main_window.grid_PerKeySetting.Margin = new Thickness(367, 200, 0, 0);          //左，上，右，下
            // Gives the outer per-key grid and the inner advanced grid the same height of 800.
            main_window.grid_PerKeySetting.Height = 800;
            main_window.grid_PerKeySetting_Advanced.Height = 800;                            //佈局中的內容視窗高度
            main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;

            //色彩設定
            main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Visible;
            // Shows the color heading by default; styles 0, 3 and 4 hide it again in their
            // branches.
            main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Visible;
            // The trigger-color and background-color headings are not made visible by any branch
            // of the switch, so they stay hidden for every style.
            main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Collapsed;
            main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Collapsed;
            // The random-color canvas stays hidden as well. The speed, wavelength and brightness
            // grids are all collapsed next, and each branch makes only its own grids visible
            // again, so switching styles does not leave the previous style's slider on screen.
            main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Collapsed;

            //速度設定
            main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Collapsed;                  //Grid
            //波長設定
            main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Collapsed;    
            //亮度設定
            main_window.Grid_Brightness_Advanced.Visibility = Visibility.Collapsed;           //Grid

            // Without saved profile data, fixed defaults are used and the device's LED data object
            // is replaced with a new one. Otherwise the values come from the List_PartItem entry
            // and the existing LED data is kept.
            if (!main_window.profileFunction.CheckProfile(MainDeviceName, false))
            {
                //Advanced Mode
                M99RGB_Flag = false;
                //每個模式的速度與亮度不太一樣
                lightSpeed = 3;
                // Brightness 5 and speed 3 are the middle positions of the 1 to 10 and 1 to 5
                // slider ranges.
                brightness = 5;
                R = 255;
                G = 0;
                B = 0;
                // Copies the default single color to the shared device object, so it matches what
                // the first color ball shows.
                Multimedia.Device_M99Pro.single.R = R;
                Multimedia.Device_M99Pro.single.G = G;
                Multimedia.Device_M99Pro.single.B = B;
                // Replaces the LED data with a fresh LedSettingData. Its rgbs entries are what the
                // second to ninth color balls display below, read as rgbs[0] to rgbs[7].
                Multimedia.Device_M99Pro.ledSetting = new Class_M99Pro.LedSettingData();
            }
            else
            {   //if設備有被使用時 取值
                // Reads the stored values from the second element of Speed and Brightness and the
                // first three elements of RGBValue. Those arrays must be at least that long, and
                // iDeviceIndex must point at a real entry.
                M99RGB_Flag = List_PartItem[iDeviceIndex].RGBMode;
                // Stored speed 0 becomes slider position 1 and stored 4 becomes 5, so the stored
                // range 0 to 4 fits the slider's 1 to 5.
                lightSpeed = List_PartItem[iDeviceIndex].Speed[1] + 1;          //in order to correct UI SelectedIndex, plus one.
                // Brightness is used as stored, with no offset, against the 1 to 10 slider.
                brightness = List_PartItem[iDeviceIndex].Brightness[1];
                R = List_PartItem[iDeviceIndex].RGBValue[0];
                G = List_PartItem[iDeviceIndex].RGBValue[1];
                B = List_PartItem[iDeviceIndex].RGBValue[2];
                // Mirrors the stored color into the shared device object. ledSetting is not
                // replaced in this branch, so the other eight balls show whatever rgbs already
                // holds.
                Multimedia.Device_M99Pro.single.R = R;
                Multimedia.Device_M99Pro.single.G = G;
                Multimedia.Device_M99Pro.single.B = B;
            }

            // Running ball index shared by the whole switch. It counts the checkboxes painted, 0
            // for the first ball and 1 to 8 for the rest, and for every ball after the first it
            // selects rgbs[nCount - 1].
            int nCount = 0;
            //光效種類
            switch (index_style)   //初始化3
            {
                // Off shows only the common layout: no color balls are added, the color heading is
                // hidden, and no slider grid is shown.
                case 0:  //OFF
                    main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
                    break;
                // Shows the brightness grid together with the two color-mode radio buttons and
                // nine color balls.
                case 1:                 //静态色彩
                    main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                    // The panel order is radio 1, ball 1, radio 2, then balls 2 to 9. The loop
                    // below visits the radio buttons and paints the checkboxes in this same order.
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox1);  //垂直的白線
                    // Ball 1 and balls 3 to 9 get a right margin of 22, and ball 2 gets 28; every
                    // ball gets a top margin of 9.
                    main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color1);

                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox2);  //垂直的白線
                    main_window.CheckBox_ColorSetting_Color2.Margin = new Thickness(0, 9, 28, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color2);
                    main_window.CheckBox_ColorSetting_Color3.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color3);
                    main_window.CheckBox_ColorSetting_Color4.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color4);
                    main_window.CheckBox_ColorSetting_Color5.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color5);
                    main_window.CheckBox_ColorSetting_Color6.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color6);
                    main_window.CheckBox_ColorSetting_Color7.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color7);
                    main_window.CheckBox_ColorSetting_Color8.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color8);
                    main_window.CheckBox_ColorSetting_Color9.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color9);

                    // Maps the RGB mode flag to a Tag value, 1 for true and 0 for false.
                    int nIndex = 0;
                    if (M99RGB_Flag) nIndex = 1;
                    else nIndex = 0;


                    // Visits both color-mode radio buttons and checks the one whose Tag equals
                    // nIndex, which then drives the painting. nCount is not reset between radio
                    // buttons, so the painting depends on exactly one Tag matching.
                    foreach (RadioButton rb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                    {
                        // Convert.ToInt32 turns a null Tag into 0. It throws FormatException on
                        // non-numeric text, which ends the rebuild in the caller's catch.
                        if (Convert.ToInt32((rb).Tag) == nIndex)       //tag 有兩種 一種是好球帶 一種是單個灰色
                        {
                            rb.IsChecked = true;
                            // Paints the nine balls in panel order. The first ball shows the
                            // single color R, G, B, and the rest show the eight stored LED colors.
                            foreach (CheckBox cb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())     //好球帶
                            {
                                // With Tag 1, the single-color ball is drawn faint with the normal
                                // ball style, and the eight stored colors are drawn solid with the
                                // Disable style.
                                if (Convert.ToInt32(rb.Tag) == 1)                                           //要顯示好球帶                           
                                {
                                    if (nCount == 0)
                                    {
                                        // Alpha 51 is 20 percent of 255, so default red becomes
                                        // the brush (51, 255, 0, 0): the same hue, drawn faint.
                                        cb.Background = new SolidColorBrush(Color.FromArgb(51, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    else
                                    {
                                        // R, G and B are overwritten with stored colors here, so
                                        // after the loop they no longer hold the single color.
                                        // Nothing later in the method reads them, and the device
                                        // object already received the single color earlier.
                                        R = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].R;
                                        G = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].G;
                                        B = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].B;
                                        // Alpha 255 shows the stored color at full strength.
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                        // TryFindResource returns null when the key is not found,
                                        // and the as cast also gives null for a resource that is
                                        // not a Style. In either case the checkbox falls back to
                                        // its default style.
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                }
                                else
                                {                                                                             //單個灰色
                                    // With Tag 0 the roles are reversed: the single-color ball is
                                    // solid with the Disable style, and the eight stored colors
                                    // are faint with the normal style.
                                    if (nCount == 0)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else
                                    {
                                        // For example, with the flag false and default data, ball
                                        // 1 gets (255, 255, 0, 0) and ball 2 gets rgbs[0] at alpha
                                        // 51.
                                        R = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].R;
                                        G = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].G;
                                        B = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].B;
                                        cb.Background = new SolidColorBrush(Color.FromArgb(51, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }

                                }
                                // After all nine balls nCount is 9. rgbs must hold at least 8
                                // entries, or the ninth ball's lookup fails.
                                nCount++;
                            }
                        }
                    }

                    // The brightness slider's feedback value is cleared first, then its range is
                    // set to 1 to 10, and the loaded brightness is applied last so it lands inside
                    // the new bounds.
                    main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                    main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                    main_window.Slider_Brightness_Advanced._slider.Maximum = 10;
                    // Applies the loaded brightness: 5 by default, or the stored value from
                    // List_PartItem.
                    main_window.Slider_Brightness_Advanced.SetFeedBackValue(brightness);               //指定值 創造第幾個色彩珠與色彩
                    break;
                // Shows both the brightness and the speed grids, and builds the same radio buttons
                // and nine-ball color area as style 1.
                case 2:                                //呼吸灯
                    main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                    main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox1);  //垂直的白線
                    main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color1);

                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox2);  //垂直的白線
                    main_window.CheckBox_ColorSetting_Color2.Margin = new Thickness(0, 9, 28, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color2);
                    main_window.CheckBox_ColorSetting_Color3.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color3);
                    main_window.CheckBox_ColorSetting_Color4.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color4);
                    main_window.CheckBox_ColorSetting_Color5.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color5);
                    main_window.CheckBox_ColorSetting_Color6.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color6);
                    main_window.CheckBox_ColorSetting_Color7.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color7);
                    main_window.CheckBox_ColorSetting_Color8.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color8);
                    main_window.CheckBox_ColorSetting_Color9.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color9);

                    // C# switch sections share one declaration space, so each branch declares its
                    // own differently named Tag variable for the same 1-for-true, 0-for-false
                    // mapping.
                    int nColorIndex = 0;
                    if (M99RGB_Flag) nColorIndex = 1;
                    else nColorIndex = 0;

                    // Painting follows the same rules as style 1: Tag 1 draws the first ball faint
                    // and the rest solid, and Tag 0 does the reverse.
                    foreach (RadioButton rb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32((rb).Tag) == nColorIndex)       //tag 有兩種 一種是好球帶 一種是單個灰色
                        {
                            rb.IsChecked = true;
                            foreach (CheckBox cb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())     //好球帶
                            {
                                if (Convert.ToInt32(rb.Tag) == 1)                                           //要顯示好球帶                           
                                {
                                    if (nCount == 0)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(51, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    else
                                    {
                                        R = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].R;
                                        G = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].G;
                                        B = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].B;
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                }
                                else
                                {                                                                             //單個灰色
                                    if (nCount == 0)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else
                                    {
                                        R = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].R;
                                        G = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].G;
                                        B = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].B;
                                        cb.Background = new SolidColorBrush(Color.FromArgb(51, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                                nCount++;
                            }
                        }
                    }

                    main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                    main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                    main_window.Slider_Brightness_Advanced._slider.Maximum = 10;
                    main_window.Slider_Brightness_Advanced.SetFeedBackValue(brightness);               //指定值 創造第幾個色彩珠與色彩

                    // Labels the speed slider Min and Max, resets it, bounds it to 1 to 5 and
                    // applies lightSpeed last; a stored speed of 2 shows as 3.
                    main_window.TextBlock_LightSpeed_Min.Text = "Min";
                    main_window.TextBlock_LightSpeed_Max.Text = "Max";
                    main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                    main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                    main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;
                    main_window.Slider_LightSpeed_Advanced.SetFeedBackValue(lightSpeed);
                    break;
                // Adds no color balls: only the speed grid is shown and the color heading is
                // hidden. This is the layout a new panel builds first.
                case 3:                          //LED霓虹灯
                    main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                    main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
                    main_window.TextBlock_LightSpeed_Min.Text = "Min";
                    main_window.TextBlock_LightSpeed_Max.Text = "Max";
                    main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                    main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                    main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;
                    main_window.Slider_LightSpeed_Advanced.SetFeedBackValue(lightSpeed);
                    break;
                // Builds the same speed-only layout as style 3. Style 4 is also the one UI_Loaded
                // selects when no saved value is read.
                case 4:
                    main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                    main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
                    main_window.TextBlock_LightSpeed_Min.Text = "Min";
                    main_window.TextBlock_LightSpeed_Max.Text = "Max";
                    main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                    main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                    main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;
                    main_window.Slider_LightSpeed_Advanced.SetFeedBackValue(lightSpeed);
                    break;
                // Shows the brightness grid only, along with the radio buttons and nine balls; the
                // speed and wavelength grids stay collapsed.
                case 5:
                    main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;

                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox1);  //垂直的白線
                    main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color1);

                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox2);  //垂直的白線
                    main_window.CheckBox_ColorSetting_Color2.Margin = new Thickness(0, 9, 28, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color2);
                    main_window.CheckBox_ColorSetting_Color3.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color3);
                    main_window.CheckBox_ColorSetting_Color4.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color4);
                    main_window.CheckBox_ColorSetting_Color5.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color5);
                    main_window.CheckBox_ColorSetting_Color6.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color6);
                    main_window.CheckBox_ColorSetting_Color7.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color7);
                    main_window.CheckBox_ColorSetting_Color8.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color8);
                    main_window.CheckBox_ColorSetting_Color9.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color9);

                    // Same Tag mapping as the other branches, under its own name.
                    int nColorIdx = 0;
                    if (M99RGB_Flag) nColorIdx = 1;
                    else nColorIdx = 0;

                    // Painting again depends on a single radio button matching, with nCount
                    // running from 0 to 8 across the nine balls.
                    foreach (RadioButton rb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32((rb).Tag) == nColorIdx)       //tag 有兩種 一種是好球帶 一種是單個灰色
                        {
                            rb.IsChecked = true;
                            foreach (CheckBox cb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())     //好球帶
                            {
                                if (Convert.ToInt32(rb.Tag) == 1)                                           //要顯示好球帶                           
                                {
                                    if (nCount == 0)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(51, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    else
                                    {
                                        R = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].R;
                                        G = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].G;
                                        B = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].B;
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                }
                                else
                                {                                                                             //單個灰色
                                    if (nCount == 0)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else
                                    {
                                        R = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].R;
                                        G = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].G;
                                        B = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].B;
                                        cb.Background = new SolidColorBrush(Color.FromArgb(51, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                                nCount++;
                            }
                        }
                    }

                    // Same brightness setup as style 1, with range 1 to 10 and the loaded value
                    // applied last.
                    main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                    main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                    main_window.Slider_Brightness_Advanced._slider.Maximum = 10;
                    main_window.Slider_Brightness_Advanced.SetFeedBackValue(brightness);               //指定值 創造第幾個色彩珠與色彩
                    break;
                // Shows the brightness and wavelength grids with the color area; the speed grid
                // stays collapsed.
                case 6:
                    main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                    main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Visible;

                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox1);  //垂直的白線
                    main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color1);

                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox2);  //垂直的白線
                    main_window.CheckBox_ColorSetting_Color2.Margin = new Thickness(0, 9, 28, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color2);
                    main_window.CheckBox_ColorSetting_Color3.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color3);
                    main_window.CheckBox_ColorSetting_Color4.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color4);
                    main_window.CheckBox_ColorSetting_Color5.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color5);
                    main_window.CheckBox_ColorSetting_Color6.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color6);
                    main_window.CheckBox_ColorSetting_Color7.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color7);
                    main_window.CheckBox_ColorSetting_Color8.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color8);
                    main_window.CheckBox_ColorSetting_Color9.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color9);

                    // The Tag mapping is written on one line here, with the same 1-for-true,
                    // 0-for-false rule.
                    int nColor = 0; if (M99RGB_Flag) nColor = 1; else nColor = 0;
                    foreach (RadioButton rb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32((rb).Tag) == nColor)       //tag 有兩種 一種是好球帶 一種是單個灰色
                        {
                            rb.IsChecked = true;
                            // Paints the nine balls exactly as in style 1, pulling stored colors
                            // from rgbs for balls 2 to 9.
                            foreach (CheckBox cb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())     //好球帶
                            {
                                if (Convert.ToInt32(rb.Tag) == 1)                                           //要顯示好球帶                           
                                {
                                    if (nCount == 0)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(51, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    else
                                    {
                                        R = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].R;
                                        G = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].G;
                                        B = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].B;
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                }
                                else
                                {                                                                             //單個灰色
                                    if (nCount == 0)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else
                                    {
                                        R = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].R;
                                        G = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].G;
                                        B = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].B;
                                        cb.Background = new SolidColorBrush(Color.FromArgb(51, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                                nCount++;
                            }
                        }
                    }

                    // Same brightness setup as the other branches that show the brightness grid.
                    main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                    main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                    main_window.Slider_Brightness_Advanced._slider.Maximum = 10;
                    main_window.Slider_Brightness_Advanced.SetFeedBackValue(brightness);               //指定值 創造第幾個色彩珠與色彩

                    // The wavelength slider, bounded 1 to 5, is fed lightSpeed. The method loads
                    // no separate wavelength value, so this slider shows the same position the
                    // speed slider would.
                    main_window.TextBlock_WaveLenth_Min.Text = "Min";
                    main_window.TextBlock_WaveLenth_Max.Text = "Max";
                    main_window.Slider_WaveLenth_Advanced.Set_FeedBack_CurValue(0);
                    main_window.Slider_WaveLenth_Advanced._slider.Minimum = 1;
                    main_window.Slider_WaveLenth_Advanced._slider.Maximum = 5;
                    main_window.Slider_WaveLenth_Advanced.SetFeedBackValue(lightSpeed);
                    break;
                // Builds the same layout as style 6: brightness and wavelength grids plus the
                // color area.
                case 7:
                    main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                    main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Visible;
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox1);  //垂直的白線
                    main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color1);

                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox2);  //垂直的白線
                    main_window.CheckBox_ColorSetting_Color2.Margin = new Thickness(0, 9, 28, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color2);
                    main_window.CheckBox_ColorSetting_Color3.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color3);
                    main_window.CheckBox_ColorSetting_Color4.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color4);
                    main_window.CheckBox_ColorSetting_Color5.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color5);
                    main_window.CheckBox_ColorSetting_Color6.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color6);
                    main_window.CheckBox_ColorSetting_Color7.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color7);
                    main_window.CheckBox_ColorSetting_Color8.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color8);
                    main_window.CheckBox_ColorSetting_Color9.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color9);

                    // Same Tag mapping, declared under its own name because all branches share the
                    // switch scope.
                    int nLight = 0;
                    if (M99RGB_Flag) nLight = 1; else nLight = 0;

                    foreach (RadioButton rb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32((rb).Tag) == nLight)       //tag 有兩種 一種是好球帶 一種是單個灰色
                        {
                            rb.IsChecked = true;
                            foreach (CheckBox cb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())     //好球帶
                            {
                                if (Convert.ToInt32(rb.Tag) == 1)                                           //要顯示好球帶                           
                                {
                                    if (nCount == 0)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(51, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    else
                                    {
                                        R = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].R;
                                        G = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].G;
                                        B = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].B;
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                }
                                else
                                {                                                                             //單個灰色
                                    if (nCount == 0)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else
                                    {
                                        R = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].R;
                                        G = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].G;
                                        B = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].B;
                                        cb.Background = new SolidColorBrush(Color.FromArgb(51, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                                nCount++;
                            }
                        }
                    }
                    // Same brightness setup, with range 1 to 10 and the loaded value applied last.
                    main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                    main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                    main_window.Slider_Brightness_Advanced._slider.Maximum = 10;
                    main_window.Slider_Brightness_Advanced.SetFeedBackValue(brightness);               //指定值 創造第幾個色彩珠與色彩

                    // Same wavelength setup as style 6, again fed from lightSpeed.
                    main_window.TextBlock_WaveLenth_Min.Text = "Min";
                    main_window.TextBlock_WaveLenth_Max.Text = "Max";
                    main_window.Slider_WaveLenth_Advanced.Set_FeedBack_CurValue(0);
                    main_window.Slider_WaveLenth_Advanced._slider.Minimum = 1;
                    main_window.Slider_WaveLenth_Advanced._slider.Maximum = 5;
                    main_window.Slider_WaveLenth_Advanced.SetFeedBackValue(lightSpeed);
                    break;
                // Builds the same layout as style 5: the brightness grid with the color area, and
                // no speed or wavelength grid.
                case 8:
                    main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;

                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox1);  //垂直的白線
                    main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color1);

                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox2);  //垂直的白線
                    main_window.CheckBox_ColorSetting_Color2.Margin = new Thickness(0, 9, 28, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color2);
                    main_window.CheckBox_ColorSetting_Color3.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color3);
                    main_window.CheckBox_ColorSetting_Color4.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color4);
                    main_window.CheckBox_ColorSetting_Color5.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color5);
                    main_window.CheckBox_ColorSetting_Color6.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color6);
                    main_window.CheckBox_ColorSetting_Color7.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color7);
                    main_window.CheckBox_ColorSetting_Color8.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color8);
                    main_window.CheckBox_ColorSetting_Color9.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color9);

                    int nColorId = 0;
                    if (M99RGB_Flag) nColorId = 1;
                    else nColorId = 0;

                    // Same single-match painting loop as the earlier branches.
                    foreach (RadioButton rb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32((rb).Tag) == nColorId)       //tag 有兩種 一種是好球帶 一種是單個灰色
                        {
                            rb.IsChecked = true;
                            foreach (CheckBox cb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())     //好球帶
                            {
                                if (Convert.ToInt32(rb.Tag) == 1)                                           //要顯示好球帶                           
                                {
                                    if (nCount == 0)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(51, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    else
                                    {
                                        R = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].R;
                                        G = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].G;
                                        B = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].B;
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                }
                                else
                                {                                                                             //單個灰色
                                    if (nCount == 0)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else
                                    {
                                        R = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].R;
                                        G = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].G;
                                        B = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].B;
                                        cb.Background = new SolidColorBrush(Color.FromArgb(51, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                                nCount++;
                            }
                        }
                    }

                    main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                    main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                    main_window.Slider_Brightness_Advanced._slider.Maximum = 10;
                    main_window.Slider_Brightness_Advanced.SetFeedBackValue(brightness);               //指定值 創造第幾個色彩珠與色彩
                    break;
                // Builds the same layout as style 2: brightness, speed and the color area.
                case 9:
                    main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                    main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox1);  //垂直的白線
                    main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color1);

                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox2);  //垂直的白線
                    main_window.CheckBox_ColorSetting_Color2.Margin = new Thickness(0, 9, 28, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color2);
                    main_window.CheckBox_ColorSetting_Color3.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color3);
                    main_window.CheckBox_ColorSetting_Color4.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color4);
                    main_window.CheckBox_ColorSetting_Color5.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color5);
                    main_window.CheckBox_ColorSetting_Color6.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color6);
                    main_window.CheckBox_ColorSetting_Color7.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color7);
                    main_window.CheckBox_ColorSetting_Color8.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color8);
                    main_window.CheckBox_ColorSetting_Color9.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color9);

                    int nColorIndex2 = 0;
                    if (M99RGB_Flag) nColorIndex2 = 1;
                    else nColorIndex2 = 0;

                    // Same painting rules: the Tag chosen from M99RGB_Flag decides which group of
                    // balls looks active.
                    foreach (RadioButton rb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32((rb).Tag) == nColorIndex2)       //tag 有兩種 一種是好球帶 一種是單個灰色
                        {
                            rb.IsChecked = true;
                            foreach (CheckBox cb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())     //好球帶
                            {
                                if (Convert.ToInt32(rb.Tag) == 1)                                           //要顯示好球帶                           
                                {
                                    if (nCount == 0)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(51, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    else
                                    {
                                        R = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].R;
                                        G = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].G;
                                        B = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].B;
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                }
                                else
                                {                                                                             //單個灰色
                                    if (nCount == 0)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else
                                    {
                                        R = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].R;
                                        G = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].G;
                                        B = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].B;
                                        cb.Background = new SolidColorBrush(Color.FromArgb(51, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                                nCount++;
                            }
                        }
                    }
                    main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                    main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                    main_window.Slider_Brightness_Advanced._slider.Maximum = 10;
                    main_window.Slider_Brightness_Advanced.SetFeedBackValue(brightness);               //指定值 創造第幾個色彩珠與色彩

                    // Speed slider bounded 1 to 5, fed with lightSpeed, which includes the
                    // plus-one offset when the value came from the profile.
                    main_window.TextBlock_LightSpeed_Min.Text = "Min";
                    main_window.TextBlock_LightSpeed_Max.Text = "Max";
                    main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                    main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                    main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;
                    main_window.Slider_LightSpeed_Advanced.SetFeedBackValue(lightSpeed);
                    break;
                // Builds the same layout as styles 2 and 9.
                case 10:
                    main_window.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                    main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox1);  //垂直的白線
                    main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color1);

                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox2);  //垂直的白線
                    main_window.CheckBox_ColorSetting_Color2.Margin = new Thickness(0, 9, 28, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color2);
                    main_window.CheckBox_ColorSetting_Color3.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color3);
                    main_window.CheckBox_ColorSetting_Color4.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color4);
                    main_window.CheckBox_ColorSetting_Color5.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color5);
                    main_window.CheckBox_ColorSetting_Color6.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color6);
                    main_window.CheckBox_ColorSetting_Color7.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color7);
                    main_window.CheckBox_ColorSetting_Color8.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color8);
                    main_window.CheckBox_ColorSetting_Color9.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color9);

                    int nColorTag = 0;
                    if (M99RGB_Flag) nColorTag = 1;
                    else nColorTag = 0;

                    foreach (RadioButton rb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32((rb).Tag) == nColorTag)       //tag 有兩種 一種是好球帶 一種是單個灰色
                        {
                            rb.IsChecked = true;
                            foreach (CheckBox cb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())     //好球帶
                            {
                                if (Convert.ToInt32(rb.Tag) == 1)                                           //要顯示好球帶                           
                                {
                                    if (nCount == 0)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(51, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    else
                                    {
                                        R = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].R;
                                        G = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].G;
                                        B = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].B;
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                }
                                else
                                {                                                                             //單個灰色
                                    if (nCount == 0)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else
                                    {
                                        R = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].R;
                                        G = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].G;
                                        B = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].B;
                                        cb.Background = new SolidColorBrush(Color.FromArgb(51, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                                nCount++;
                            }
                        }
                    }
                    // Same brightness and speed setup as style 9.
                    main_window.Slider_Brightness_Advanced.Set_FeedBack_CurValue(0);
                    main_window.Slider_Brightness_Advanced._slider.Minimum = 1;
                    main_window.Slider_Brightness_Advanced._slider.Maximum = 10;
                    main_window.Slider_Brightness_Advanced.SetFeedBackValue(brightness);               //指定值 創造第幾個色彩珠與色彩

                    main_window.TextBlock_LightSpeed_Min.Text = "Min";
                    main_window.TextBlock_LightSpeed_Max.Text = "Max";
                    main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                    main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                    main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;
                    main_window.Slider_LightSpeed_Advanced.SetFeedBackValue(lightSpeed);
                    break;
                // Shows the color area only: the brightness, speed and wavelength grids stay
                // collapsed, and no slider values are set.
                case 11:
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox1);  //垂直的白線
                    main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color1);

                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.RadioButton_ColorSetting_Checkbox2);  //垂直的白線
                    main_window.CheckBox_ColorSetting_Color2.Margin = new Thickness(0, 9, 28, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color2);
                    main_window.CheckBox_ColorSetting_Color3.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color3);
                    main_window.CheckBox_ColorSetting_Color4.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color4);
                    main_window.CheckBox_ColorSetting_Color5.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color5);
                    main_window.CheckBox_ColorSetting_Color6.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color6);
                    main_window.CheckBox_ColorSetting_Color7.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color7);
                    main_window.CheckBox_ColorSetting_Color8.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color8);
                    main_window.CheckBox_ColorSetting_Color9.Margin = new Thickness(0, 9, 22, 0);
                    main_window.WrapPanel_ColorSetting_Advanced.Children.Add(main_window.CheckBox_ColorSetting_Color9);

                    int nColorSelect = 0;
                    if (M99RGB_Flag) nColorSelect = 1;
                    else nColorSelect = 0;

                    // Same painting loop; this branch ends right after it, without touching any
                    // slider.
                    foreach (RadioButton rb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32((rb).Tag) == nColorSelect)       //tag 有兩種 一種是好球帶 一種是單個灰色
                        {
                            rb.IsChecked = true;
                            foreach (CheckBox cb in main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())     //好球帶
                            {
                                if (Convert.ToInt32(rb.Tag) == 1)                                           //要顯示好球帶                           
                                {
                                    if (nCount == 0)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(51, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    else
                                    {
                                        R = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].R;
                                        G = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].G;
                                        B = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].B;
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                }
                                else
                                {                                                                             //單個灰色
                                    if (nCount == 0)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else
                                    {
                                        R = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].R;
                                        G = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].G;
                                        B = Multimedia.Device_M99Pro.ledSetting.rgbs[nCount - 1].B;
                                        cb.Background = new SolidColorBrush(Color.FromArgb(51, R, G, B));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                                nCount++;
                            }
                        }
                    }
                    break;
            }

            // Reached after every branch. An index_style with no case, such as 12, adds nothing in
            // the switch and keeps just the common layout set before it.
            SyncSettingtoUI();
        }

        /// <summary>
        /// Runs as the final step of Advanced_Style_UI_Default, after all layout and color changes.
        /// With an empty body it adds no work.
        /// </summary>
        public void SyncSettingtoUI()
        {
        }

        /// <summary>
        /// Handles a style radio button being checked. It finds the checked button, makes its Uid
        /// the new index_style and main_window.CurrentStyleIndex, and rebuilds the settings area.
        /// Exceptions, including any from the rebuild, are swallowed without logging, unlike in
        /// UI_Loaded.
        /// </summary>
        private void RadioButton_PerKey_Basic_Style_Checked(object sender, RoutedEventArgs e)
        {
            try
            {                 
                int iDeviceIndex = List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
                int nProfileIndex = main_window.CurrentProfileIndex - 1;
                
                // index_style is assigned for every button visited, before that button's IsChecked
                // test, so when no button is checked it ends as the last button's Uid. For buttons
                // with Uids 0, 1 and 2 where the third is checked, it becomes 0, then 1, then 2,
                // and the rebuild uses 2.
                foreach (RadioButton r in wrapPanel_RadioButton.Children.OfType<RadioButton>())
                {
                    // Convert.ToInt32 returns 0 for a null Uid. It throws FormatException on empty
                    // or non-numeric text, which the empty catch swallows, leaving index_style at
                    // its last parsed value.
                    index_style = Convert.ToInt32(r.Uid);
                    if (r.IsChecked == true)
                    {
                        // Stores the choice on the main window as well as in index_style; 0 is the
                        // off style.
                        main_window.CurrentStyleIndex = index_style;                  //Style(0 = OFF)

                        // Rebuilds the shared settings area for the new style, then the loop stops
                        // at this first checked button.
                        Advanced_Style_UI_Default();
                        break;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private void RadioButton_PerKey_Basic_Style_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
