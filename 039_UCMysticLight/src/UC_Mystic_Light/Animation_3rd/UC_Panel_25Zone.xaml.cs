/*
 * Runs a 25-zone lighting panel. It builds one button for each lighting style the current part
 * offers, and it fills the main window's basic or advanced colour controls to match the chosen
 * style. It lets the user pick zones on a canvas, either by dragging a box or by a magic-wand
 * click that selects every zone sharing the clicked zone's effect. Each zone's selection flag and
 * settings live in DataCenter.CurrentList_Cust_KeySetting, matched by index with List_25Zone_Path
 * and List_25Zone_Selected_Rect. Edits flow from DataCenter.Current_Cust_StyleItem into the
 * selected zones through SyncSettingtoUI, and Set_Device_Light publishes the whole profile as JSON
 * through registry values for a device preview.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;

using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_25Zone.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_25Zone : UserControl
    {

        /// <summary>
        /// Anchor of the selection box. It is taken at mouse press, or at each hover move while no
        /// drag is active. It is measured relative to PerKey_LayoutRoot_US, so it can be compared
        /// directly with the zone bounds built from each Path's Margin and size.
        /// </summary>
        private System.Windows.Point Point_Key_Start;
        /// <summary>
        /// Moving corner of the selection box. It equals Point_Key_Start on press and on hover, so
        /// the box has zero size until a drag moves it.
        /// </summary>
        private System.Windows.Point Point_Key_End;

        /// <summary>
        /// Rubber-band rectangle on Canvas_PerKey_SelectScope; null means none is on screen.
        /// DrawSelectBorder creates it on first use. MouseLeftButtonUp removes it from the canvas
        /// and sets it back to null, so the next draw creates a fresh one.
        /// </summary>
        private Border Border_SelectedArea = null;

        /// <summary>
        /// True only while a box-select drag started in Select mode is in progress. MouseMove reads
        /// it to choose between drag-selecting and hover highlighting. MouseLeftButtonUp pushes
        /// settings to the device only when it was set. A Ctrl-click on an already selected zone
        /// clears it at once, which ends the drag during that same press.
        /// </summary>
        bool bPerKey_LB_Pressed;

        /// <summary>
        /// Zone shapes, one per zone. Index i here, in List_25Zone_Selected_Rect and in
        /// DataCenter.CurrentList_Cust_KeySetting always names the same zone. The loops index all
        /// three with the same i up to this list's Count, so the other two must hold at least as
        /// many items, in the same order.
        /// </summary>
        public List<Path> List_25Zone_Path = new List<Path>();
        /// <summary>
        /// Highlight rectangles paired by index with List_25Zone_Path. A StrokeThickness of 3 marks
        /// a selected zone and 0 an unselected one.
        /// </summary>
        public List<Rectangle> List_25Zone_Selected_Rect = new List<Rectangle>();

        /// <summary>
        /// Builds the style buttons for the current part. Nothing is sent to the device here;
        /// PerKey_UI_Loaded does that once the panel is shown.
        /// </summary>
        public UC_Panel_25Zone()
        {
            // InitializeComponent must run first, so that WrapPanel_Button_Style exists before it
            // is cleared and filled below.
            this.InitializeComponent();
            // 在此點之下插入建構函式程式碼。
            Class_25Zone.IsDeviceConnected();

            #region Button_Style
            // Emptied first, so that only the buttons for the current part remain, each with a
            // single click handler.
            WrapPanel_Button_Style.Children.Clear();
            // Button_Style_Click sets the same device name again, so it is correct whether the
            // panel is entered through this constructor or through a later click.
            DataCenter.CurrentMainDeviceName = Class_25Zone.DeviceID;
            // With no current part item, no style buttons are created, and PerKey_UI_Loaded then
            // finds no button to re-click.
            if (DataCenter.CurrentPartItem != null)
            {
                for (int i = 0; i < DataCenter.CurrentPartItem.Style.Count; i++)
                {
                    // Each style entry is turned into its name and parsed back into an EnumStyle,
                    // which becomes the button's style value. The buttons keep the order of the
                    // part's style list.
                    Button_Style Buttom_Style_k = new Button_Style((EnumStyle)Enum.Parse(typeof(EnumStyle), DataCenter.CurrentPartItem.Style[i].ToString()));
                    // All buttons share one handler, which tells them apart by casting the sender.
                    Buttom_Style_k.Click += Button_Style_Click;
                    WrapPanel_Button_Style.Children.Add(Buttom_Style_k);
                }
            }
            #endregion
        }

        /// <summary>
        /// Restores the panel once it is shown. It re-applies the saved style button and then,
        /// unless voice control or the AI engine has taken over, previews the profile on the
        /// device. It then sets the Apply and Cancel state by comparing the profile index with the
        /// one stored in ProfileInfo.cfg.
        /// </summary>
        public void PerKey_UI_Loaded()
        {
            // The work is queued on the dispatcher instead of running inline, so it happens after
            // the current UI pass. The caller returns before any of it runs.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Only profile indexes 1 to 3 are handled. For 0 or 4 the whole block is skipped,
                // leaving the buttons, the device and the Apply state untouched.
                if (DataCenter.CurrentProfileIndex < 1 || DataCenter.CurrentProfileIndex > 3) return;
                // The profile list is initialised before the button click below, so the click
                // loads its panel from current profile data.
                Class_25Zone.List_Profile_Init();

                // Clicks the button matching DataCenter.CurrentStyle, passing null event args.
                // This runs Button_Style_Click's tag marking, index lookup and panel loading. The
                // first match wins; if no button matches, no panel is loaded here.
                foreach (Button_Style Item in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                {
                    if (Item.EnumStyle_Button == DataCenter.CurrentStyle)
                    {
                        Button_Style_Click(Item, null);
                        break;
                    }
                }

                #region IsValue "VoiceMLSwitch"
                // When the voice switch reads exactly "True", Apply and Cancel are disabled. The
                // method then stops before the device preview and the profile check below.
                if (MainData.GetRegKey("LED", "VoiceMLSwitch") == "True")
                {
                    MainData.main_window.Button_Apply.IsEnabled = false;
                    MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                    return;
                }
                #endregion

                // When the AI engine check returns true, the method stops here, so neither the
                // preview nor the Apply/Cancel state below is applied.
                if (MainData.main_window.Check_AIEngine_Status()) return;

                // Sends the current profile to the device before the Apply state is decided.
                Set_Device_Light();

                #region 判斷是否為最後一次使用的Profile，若是 [Apply] 反灰；若非，Lock UI
                // 判斷為最後使用的Prfile
                Class_INI Ini = new Class_INI("ProfileInfo.cfg");
                // Locks the UI only when the stored index exists and differs from the current one.
                // For example, current 2 with stored "1" locks the UI. A stored "2", or a missing
                // key that yields the "-1" default, disables Apply and Cancel instead.
                if ((DataCenter.CurrentProfileIndex.ToString() != Ini.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1")) && (Ini.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1"))
                {
                    DataCenter.ML_LockUI();
                }
                else
                {
                    MainData.main_window.Button_Apply.IsEnabled = false;
                    MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
                }
                #endregion

            }));
        }

        /// <summary>
        /// Lays out the basic (non-customized) colour panel for DataCenter.CurrentStyle. It first
        /// collapses every optional control and empties both colour panels; the switch then adds
        /// back only what the style uses. Finally it checks the RGB/combine, speed and direction
        /// radio buttons from DataCenter. Any exception is logged and the rest of the layout is
        /// skipped.
        /// </summary>
        public void LoadUI_StyleSetting()
        {
            try
            {
                // The basic grid is shown and the advanced grid hidden;
                // LoadUI_StyleSetting_Customized does the reverse, so whichever ran last decides
                // which one is visible.
                MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
                MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Collapsed;
                MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Collapsed;
                MainData.main_window.tbxLEDStyle.Visibility = Visibility.Collapsed;
                MainData.main_window.ComboBox_Style.Visibility = Visibility.Collapsed;
                MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Collapsed;
                #region Color Setting

                #region Color Setting - Title
                // The title starts visible; Off, Dance and Customize hide it again inside the
                // switch.
                MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
                MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Collapsed;
                MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
                #endregion
                #region Color Setting - LightSpeed
                // Speed and direction controls start collapsed, and only styles that use them turn
                // them back on. This way a style change never leaves the previous style's controls
                // showing.
                MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Collapsed;
                #endregion
                #region Color Setting - Direction
                MainData.main_window.Grid_Direction.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Collapsed;
                MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Collapsed;
                #endregion
                #endregion

                MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;
                WrapPanel_Button_Style.Visibility = Visibility.Visible;

                // The colour balls and radio buttons are single shared controls. A WPF element can
                // be the child of only one panel at a time, and adding one still parented
                // elsewhere throws. Both panels are therefore emptied before the switch re-adds
                // the controls to one of them.
                MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

                // Both radio buttons are unchecked before the switch, so the RGB/combine loop
                // after it leaves exactly one checked, or none.
                MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
                MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;

                // The basic scroll area is shown and the advanced layout root hidden; this is the
                // inverse of LoadUI_StyleSetting_Customized.
                scrollViewer_PerKey_Basic.Visibility = Visibility.Visible;
                Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Collapsed;

                // Each case shows the rows its style uses and adds its colour balls. Ball counts
                // are: Steady 1, Breath 2, ColorCycle 3, Wave 5, Wheel 3, BouncyBall 1. Off, Dance
                // and Customize add none. A style with no case keeps the collapsed defaults set
                // above.
                switch (DataCenter.CurrentStyle)
                {
                    #region EnumType.Off
                    //===============================================
                    //  EnumType.Off
                    //===============================================
                    case EnumStyle.Off:
                        {
                            // Off has no colours, so even the colour title is removed from layout.
                            MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        }
                        break;
                    #endregion
                    #region EnumType.Steady
                    //===============================================
                    //  EnumType.Steady
                    //===============================================
                    case EnumStyle.Steady:
                        {
                            //=======================================================
                            //  ColorBall
                            //=======================================================
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            // The order of the Add calls sets the on-screen order: first radio
                            // button, rainbow image, second radio button, then the colour ball.
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            // RadioButton does not derive from CheckBox, so only the colour balls
                            // are visited. A ball with Uid "2" takes Color[1]. When Color is null,
                            // the comparison with null is false, the loop body never runs, and the
                            // ball keeps its previous brush and style.
                            foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(cb.Uid) == i + 1)
                                    {
                                        // Colour components are cast to byte, which in the default
                                        // unchecked context keeps only the low eight bits (256
                                        // becomes 0). The alpha is always fully opaque in the
                                        // basic panel.
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        // TryFindResource returns null for a missing key; the
                                        // as-cast then clears the ball's style rather than
                                        // throwing.
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    #endregion
                    #region EnumType.Breath
                    //===============================================
                    //  EnumType.Breath
                    //===============================================
                    case EnumStyle.Breath:
                        {
                            #region LightSpeed
                            // Breath adds the light-speed row and a second colour ball on top of
                            // what Steady shows.
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            #endregion

                            //=======================================================
                            //  ColorBall
                            //=======================================================
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            // The second ball takes Color[1] through its Uid, provided the style
                            // setting holds at least two colours.
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                            foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(cb.Uid) == i + 1)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    #endregion
                    #region EnumType.ColorCycle
                    //===============================================
                    //  EnumType.ColorCycle
                    //===============================================
                    case EnumStyle.ColorCycle:
                        {
                            #region LightSpeed
                            // ColorCycle shows the speed row and three balls, each filled from the
                            // matching 1-based entry of Color.
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            #endregion

                            //=======================================================
                            //  ColorBall
                            //=======================================================
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                            foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(cb.Uid) == i + 1)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    #endregion
                    #region EnumType.Wave
                    //===============================================
                    //  EnumType.Wave
                    //===============================================
                    case EnumStyle.Wave:
                        {
                            #region LightSpeed
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            #endregion
                            #region Direction
                            // Wave shows only the left and right direction buttons; clockwise and
                            // counterclockwise stay collapsed from the reset above.
                            MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Visible;
                            #endregion

                            //=======================================================
                            //  ColorBall
                            //=======================================================
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                            // With five balls, Wave uses the most colours of any basic style;
                            // balls beyond Color.Count keep whatever brush they had before.
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color5);
                            foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(cb.Uid) == i + 1)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    #endregion
                    #region EnumType.Dance
                    //===============================================
                    //  EnumType.Dance
                    //===============================================
                    case EnumStyle.Dance:
                        {
                            #region LightSpeed
                            // Dance shows the speed row but adds no colour balls, so the colour
                            // panel stays empty.
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            #endregion

                            //=======================================================
                            //  ColorBall
                            //=======================================================
                            MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                            MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Visible;
                        }
                        break;
                    #endregion
                    #region EnumType.Wheel
                    //===============================================
                    //  EnumType.Wheel
                    //===============================================
                    case EnumStyle.Wheel:
                        {
                            #region LightSpeed
                            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                            #endregion
                            #region Direction
                            // Wheel shows only the clockwise and counterclockwise buttons; left
                            // and right stay collapsed from the reset above.
                            MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Visible;
                            #endregion

                            //=======================================================
                            //  ColorBall
                            //=======================================================
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                            foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(cb.Uid) == i + 1)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    #endregion
                    #region EnumType.BouncyBall
                    //===============================================
                    //  EnumType.BouncyBall
                    //===============================================
                    case EnumStyle.BouncyBall:
                        {
                            //=======================================================
                            //  ColorBall
                            //=======================================================
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                            // BouncyBall uses the random-ball image where the other styles use the
                            // rainbow image, and it has a single colour ball.
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RandomBall);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                            MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; i++)
                                {
                                    if (Convert.ToInt32(cb.Uid) == i + 1)
                                    {
                                        cb.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
                                        cb.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    #endregion
                    #region EnumType.Customize
                    //===============================================
                    //  EnumType.Customize
                    //===============================================
                    case EnumStyle.Customize:
                        {
                            // Customize shows only its introduction. The advanced panel is opened
                            // by Button_Style_Click through LoadUI_StyleSetting_Customized.
                            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Visible;
                            MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                        }
                        break;
                        #endregion
                }

                #region Checked RGB/Combine Mode
                // Uid 0 is checked when CurrentRGBModeType is true, and Uid 1 when it is false.
                // For Off, Dance and Customize no radio buttons were added to the panel, so
                // nothing is checked.
                foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(item.Uid) == ((DataCenter.CurrentRGBModeType) ? 0 : 1))
                    {
                        item.IsChecked = true;
                        break;
                    }
                }
                #endregion

                #region Checked LightSpeed - Basic（四種明暗速度一起控制）
                // The speed button whose Uid equals CurrentLightspeed is checked. The others keep
                // their state, and if none matches, none is checked here.
                foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(item.Uid) == DataCenter.CurrentLightspeed)
                    {
                        item.IsChecked = true;
                        break;
                    }
                }
                #endregion

                #region Checked Direction - Basic （方向控制）
                // This runs for every style, even where the direction grid is collapsed, so the
                // saved direction is already checked when a style that shows it is chosen.
                foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(item.Uid) == DataCenter.CurrentDirection)
                    {
                        item.IsChecked = true;
                        break;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // The log entry names the source file taken from the current stack frame, then the
                // method name, then the full exception text.
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Lays out the advanced panel used for customized zones, driven by
        /// DataCenter.Current_Cust_StyleItem_Style and Current_Cust_StyleItem. It hides the basic
        /// grid, collapses every optional row, and empties both colour panels. The switch then adds
        /// the balls and speed, wave-length and direction rows that the edited style uses, and
        /// feeds the stored values back into the sliders and radio buttons.
        /// </summary>
        public void LoadUI_StyleSetting_Customized()
        {
            try
            {
                MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Collapsed;
                MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;
                // A top margin of -123 shifts the advanced grid 123 units upward.
                MainData.main_window.grid_PerKeySetting_Advanced.Margin = new Thickness(0, -123, 0, 0);
                MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Collapsed;
                MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Visible;
                MainData.main_window.tbxLEDStyle.Visibility = Visibility.Visible;
                MainData.main_window.ComboBox_Style.Visibility = Visibility.Visible;
                MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Visible;

                // The inverse of the visibility pair in LoadUI_StyleSetting: the basic scroll area
                // is hidden and the advanced layout root shown.
                scrollViewer_PerKey_Basic.Visibility = Visibility.Collapsed;
                Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Visible;
                MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;
                #region Color Setting

                #region Color Setting - Title
                MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Visible;
                MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Visible;
                // The trigger-colour and background-colour titles stay collapsed for every style
                // below. Only Dance turns the random-colour canvas back on.
                MainData.main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Collapsed;
                MainData.main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Collapsed;
                MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Collapsed;
                MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
                #endregion
                #region WaveMode
                // None of the cases below makes these wave canvases visible again, so they remain
                // hidden in this layout.
                MainData.main_window.Canvas_PerKey_Advanced_WaveMode.Visibility = Visibility.Collapsed;
                MainData.main_window.Canvas_PerKey_Advanced_WaveDirection.Visibility = Visibility.Collapsed;
                MainData.main_window.Canvas_PerKey_Advanced_Center.Visibility = Visibility.Collapsed;
                #endregion
                #region Color Setting - LightSpeed
                // Speed, wave-length and direction rows start collapsed; each case turns on only
                // the rows its style uses.
                MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Collapsed;
                #endregion
                #region Color Setting - Wave Direction
                MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Collapsed;
                #endregion
                #region Color Setting - Direction
                MainData.main_window.Grid_Direction_Advanced.Visibility = Visibility.Collapsed;
                #endregion
                #endregion

                // The same shared controls may still sit in either panel from an earlier layout,
                // so both panels are cleared before the re-adds below.
                MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
                MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

                // The choice is made on DataCenter.Current_Cust_StyleItem_Style, the style being
                // edited for the selected zones, not on DataCenter.CurrentStyle. Ball counts here
                // are Steady 1, Breath 4, ColorCycle 7 and Wave 7; Dance shows random colour
                // instead.
                switch (DataCenter.Current_Cust_StyleItem_Style)
                {
                    #region EnumType.Off
                    //===============================================
                    //  EnumType.Off
                    //===============================================
                    case EnumStyle.Off:
                        {
                            // Off keeps the colour canvas but hides its title, and adds no balls.
                            MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
                        }
                        break;
                    #endregion
                    #region EnumType.Steady
                    //===============================================
                    //  EnumType.Steady
                    //===============================================
                    case EnumStyle.Steady:
                        {
                            //=======================================================
                            //  ColorBall
                            //=======================================================
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            // Unlike the basic panel, each ball reflects its ToggleButton. Enabled
                            // balls are opaque with the normal style; disabled ones get alpha 38
                            // of 255 and the disable style. For example, a disabled ball with
                            // colour (255,0,0) shows as red at about 15% opacity.
                            foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.Current_Cust_StyleItem.ColorBall_RGB?.Count; i++)
                                {
                                    if (Convert.ToInt32(cb.Uid) == i + 1)
                                    {
                                        ColorSetting mColorSetting = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i];
                                        cb.Background = new SolidColorBrush(Color.FromArgb((byte)((mColorSetting.ToggleButton) ? 255 : 38), (byte)mColorSetting.ColorR, (byte)mColorSetting.ColorG, (byte)mColorSetting.ColorB));
                                        cb.Style = TryFindResource((mColorSetting.ToggleButton) ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    #endregion
                    #region EnumType.Breath
                    //===============================================
                    //  EnumType.Breath
                    //===============================================
                    case EnumStyle.Breath:
                        {
                            #region LightSpeed
                            // Breath uses the speed row and four balls; wave length and direction
                            // stay collapsed.
                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                            #endregion

                            //=======================================================
                            //  ColorBall
                            //=======================================================
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                            foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.Current_Cust_StyleItem.ColorBall_RGB?.Count; i++)
                                {
                                    if (Convert.ToInt32(cb.Uid) == i + 1)
                                    {
                                        ColorSetting mColorSetting = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i];
                                        cb.Background = new SolidColorBrush(Color.FromArgb((byte)((mColorSetting.ToggleButton) ? 255 : 38), (byte)mColorSetting.ColorR, (byte)mColorSetting.ColorG, (byte)mColorSetting.ColorB));
                                        cb.Style = TryFindResource((mColorSetting.ToggleButton) ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                        break;
                                    }
                                }
                            }
                            #region Feedback Slider Value
                            // The labels and slider range are set per style: 1..15 for Breath and
                            // ColorCycle, 1..10 for Wave, 1..5 for Dance. The range is set before
                            // the stored LightSpeed is fed back. The cast to int drops any
                            // fraction of LightSpeed.
                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_Cust_StyleItem.LightSpeed);
                            #endregion
                        }
                        break;
                    #endregion
                    #region EnumType.ColorCycle
                    //===============================================
                    //  EnumType.ColorCycle
                    //===============================================
                    case EnumStyle.ColorCycle:
                        {
                            #region LightSpeed
                            // ColorCycle shows the speed row and uses up to seven balls, each
                            // drawn from the matching 1-based entry of ColorBall_RGB.
                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                            #endregion

                            //=======================================================
                            //  ColorBall
                            //=======================================================
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color5);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color6);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color7);
                            foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.Current_Cust_StyleItem.ColorBall_RGB?.Count; i++)
                                {
                                    if (Convert.ToInt32(cb.Uid) == i + 1)
                                    {
                                        ColorSetting mColorSetting = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i];
                                        cb.Background = new SolidColorBrush(Color.FromArgb((byte)((mColorSetting.ToggleButton) ? 255 : 38), (byte)mColorSetting.ColorR, (byte)mColorSetting.ColorG, (byte)mColorSetting.ColorB));
                                        cb.Style = TryFindResource((mColorSetting.ToggleButton) ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                        break;
                                    }
                                }
                            }
                            #region Feedback Slider Value
                            // Same 1 to 15 speed range as Breath. The slider is reset and its
                            // range set before the stored speed is applied.
                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_Cust_StyleItem.LightSpeed);
                            #endregion
                        }
                        break;
                    #endregion
                    #region EnumType.Wave
                    //===============================================
                    //  EnumType.Wave
                    //===============================================
                    case EnumStyle.Wave:
                        {
                            #region LightSpeed
                            // Wave is the only advanced style that shows the speed, wave-length
                            // and direction rows together.
                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                            #endregion
                            #region Wave Length
                            MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Visible;
                            #endregion
                            #region Direction
                            MainData.main_window.Grid_Direction_Advanced.Visibility = Visibility.Visible;
                            #endregion

                            //=======================================================
                            //  ColorBall
                            //=======================================================
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color5);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color6);
                            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color7);
                            foreach (CheckBox cb in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                for (int i = 0; i < DataCenter.Current_Cust_StyleItem.ColorBall_RGB?.Count; i++)
                                {
                                    if (Convert.ToInt32(cb.Uid) == i + 1)
                                    {
                                        ColorSetting mColorSetting = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i];
                                        cb.Background = new SolidColorBrush(Color.FromArgb((byte)((mColorSetting.ToggleButton) ? 255 : 38), (byte)mColorSetting.ColorR, (byte)mColorSetting.ColorG, (byte)mColorSetting.ColorB));
                                        cb.Style = TryFindResource((mColorSetting.ToggleButton) ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                        break;
                                    }
                                }
                            }
                            #region Feedback Slider Value
                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                            // Wave's speed slider tops out at 10 rather than 15.
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "10s";
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 10;
                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_Cust_StyleItem.LightSpeed);
                            MainData.main_window.Slider_WaveLenth_Advanced.Set_FeedBack_CurValue(13);
                            MainData.main_window.Slider_WaveLenth_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_WaveLenth_Advanced._slider.Maximum = 15;
                            // The stored wave length is scaled by ten and rounded to an int for
                            // the 1..15 slider, so 0.5 becomes 5 and 1.5 becomes 15.
                            MainData.main_window.Slider_WaveLenth_Advanced.SetFeedBackValue(Convert.ToInt32(DataCenter.Current_Cust_StyleItem.WaveLenth*10));
                            #endregion
                            #region Direction Checkbox
                            // Every direction button is set explicitly, true only for the Uid
                            // matching WaveDirection, so a previously checked direction is cleared
                            // too.
                            foreach (var item in MainData.main_window.WrapPanel_Direction_Advanced.Children.OfType<RadioButton>())
                            {
                                item.IsChecked = Convert.ToInt32(item.Uid) == DataCenter.Current_Cust_StyleItem.WaveDirection;
                            }
                            #endregion
                        }
                        break;
                    #endregion
                    #region EnumType.Dance
                    //===============================================
                    //  EnumType.Dance
                    //===============================================
                    case EnumStyle.Dance:
                        {
                            // Dance swaps the colour canvas for the random-colour canvas, since
                            // the zone keeps no colours for this style.
                            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
                            MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
                            #region LightSpeed
                            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                            #endregion
                            #region Feedback Slider Value
                            MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                            MainData.main_window.TextBlock_LightSpeed_Max.Text = "5s";
                            MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                            MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;
                            MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_Cust_StyleItem.LightSpeed);
                            #endregion
                        }
                        break;
                        #endregion
                }

            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }


        #region mouseEvent
        #region Canvas_PerKey_SelectScope_MouseLeftButtonDown
        /// <summary>
        /// The first checked radio button in the main window's WrapPanel_PerKey_Select picks the
        /// mode by its Name. "RadioButton_PerKey_Advanced_Select" starts a box drag, and
        /// "RadioButton_PerKey_Advanced_MagicBar" selects zones by matching effect. When any other
        /// button is checked, the loop moves on and nothing happens.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                foreach (var item in MainData.main_window.WrapPanel_PerKey_Select.Children.OfType<RadioButton>())
                {
                    if (item.IsChecked.GetValueOrDefault() == true)
                    {
                        string ControlName = item.Name;

                        switch (ControlName)
                        {
                            #region RadioButton_PerKey_Advanced_Select
                            case "RadioButton_PerKey_Advanced_Select":
                                {
                                    // Set before anything else, so that MouseMove grows the box;
                                    // the toggle-off branch below may clear it again.
                                    bPerKey_LB_Pressed = true;

                                    // Without Ctrl, every zone is deselected first, so each press
                                    // starts a new selection. With Ctrl, the existing selection is
                                    // kept and extended.
                                    if (!(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
                                    {
                                        for (int i = 0; i < List_25Zone_Path.Count; i++)
                                        {
                                            List_25Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                            List_25Zone_Path[i].StrokeThickness = 0;
                                            List_25Zone_Selected_Rect[i].StrokeThickness = 0;
                                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                                        }
                                    }

                                    // Start and end are the same point, so the box and the hit
                                    // rectangle begin at zero size, and only a zone under the
                                    // cursor can intersect.
                                    Point_Key_Start = e.GetPosition(PerKey_LayoutRoot_US);
                                    Point_Key_End = e.GetPosition(PerKey_LayoutRoot_US);

                                    DrawSelectBorder(Point_Key_Start, Point_Key_End);

                                    Rect SelectedArea = new Rect();
                                    SelectedArea = new Rect(Point_Key_Start, Point_Key_End);

                                    // Hides the hover mask so it does not cover a zone whose
                                    // selection is about to change.
                                    RadioButton_US_OverStyleMask.Visibility = Visibility.Collapsed;

                                    for (int i = 0; i < List_25Zone_Path.Count; i++)
                                    {
                                        #region 滑鼠左鍵框選
                                        Path fGeo = List_25Zone_Path[i];
                                        // Zone bounds come from the Path's Margin and size, so
                                        // zones must be placed by Margin in the same space that
                                        // GetPosition(PerKey_LayoutRoot_US) measures.
                                        Rect fGeoRect = new Rect(fGeo.Margin.Left, fGeo.Margin.Top, fGeo.Width, fGeo.Height);
                                        if (fGeoRect.IntersectsWith(SelectedArea))
                                        {
                                            #region Selected.Color = Green
                                            // A hit zone toggles. The no-Ctrl branch above has
                                            // already cleared every zone, so the already-selected
                                            // case only arises with Ctrl held. That zone is then
                                            // deselected and the drag ends, so later moves and the
                                            // release neither reselect it nor push settings.
                                            if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                                            {
                                                List_25Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                                List_25Zone_Path[i].StrokeThickness = 0;
                                                List_25Zone_Selected_Rect[i].StrokeThickness = 0;
                                                DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;

                                                bPerKey_LB_Pressed = false;
                                            }
                                            else
                                            {
                                                // Selected look: a black stroke of thickness 3 on
                                                // the path and its highlight rectangle.
                                                List_25Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                                List_25Zone_Path[i].StrokeThickness = 3;
                                                List_25Zone_Selected_Rect[i].StrokeThickness = 3;
                                                DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = true;
                                            }
                                            #endregion

                                        }
                                        else
                                        {
                                            // Zones outside the hit area are cleared only when
                                            // Ctrl is not held; with Ctrl they keep their state.
                                            if (!(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
                                            {
                                                List_25Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                                List_25Zone_Path[i].StrokeThickness = 0;
                                                List_25Zone_Selected_Rect[i].StrokeThickness = 0;
                                                DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                                            }
                                        }
                                        #endregion
                                    }


                                }
                                // Returns after the first checked mode button, so no other button
                                // is examined.
                                return;
                            #endregion
                            #region RadioButton_PerKey_Advanced_MagicBar
                            case "RadioButton_PerKey_Advanced_MagicBar":
                                {
                                    // Raised for the whole magic-wand pass. SyncSettingtoUI
                                    // returns at once while it is true, so copying a zone's
                                    // settings into the edit item and redrawing the panel does not
                                    // write them back into the selected zones.
                                    MainData.main_window.bMagicWandProcess = true;

                                    Point_Key_Start = e.GetPosition(PerKey_LayoutRoot_US);
                                    Point_Key_End = e.GetPosition(PerKey_LayoutRoot_US);

                                    DrawSelectBorder(Point_Key_Start, Point_Key_End);

                                    Rect SelectedArea = new Rect();
                                    SelectedArea = new Rect(Point_Key_Start, Point_Key_End);

                                    RadioButton_US_OverStyleMask.Visibility = Visibility.Collapsed;

                                    // Zones are visited in index order. The first one under the
                                    // cursor becomes the seed, and the loop breaks after handling
                                    // it.
                                    for (int i = 0; i < List_25Zone_Path.Count; i++)
                                    {
                                        Path fGeo = List_25Zone_Path[i];
                                        Rect fGeoRect = new Rect(fGeo.Margin.Left, fGeo.Margin.Top, fGeo.Width, fGeo.Height);

                                        #region 滑鼠左鍵框選
                                        if (fGeoRect.IntersectsWith(SelectedArea))
                                        {
                                            EnumStyle mEnumStyle = DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle;

                                            #region 點中主選單燈光效果
                                            // Maps the seed's style to the combo index (Off 0,
                                            // Steady 1, Breath 2, ColorCycle 3, Wave 4, Dance 5).
                                            // It copies the parameters that style uses into
                                            // Current_Cust_StyleItem, so the advanced panel shows
                                            // the seed's settings. The copy runs over the edit
                                            // item's ColorBall_RGB count, so the seed's list must
                                            // have at least that many entries.
                                            switch (mEnumStyle)
                                            {
                                                case EnumStyle.Off:
                                                    DataCenter.Current_Cust_StyleSelectedIndex = 0;
                                                    MainData.main_window.ComboBox_Style.SelectedIndex = 0;
                                                    break;
                                                case EnumStyle.Steady:
                                                    DataCenter.Current_Cust_StyleSelectedIndex = 1;
                                                    MainData.main_window.ComboBox_Style.SelectedIndex = 1;
                                                    for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; j++)
                                                    {
                                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorR = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorR;
                                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorG = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorG;
                                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorB = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorB;
                                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ToggleButton = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ToggleButton;
                                                    }
                                                    break;
                                                case EnumStyle.Breath:
                                                    DataCenter.Current_Cust_StyleSelectedIndex = 2;
                                                    MainData.main_window.ComboBox_Style.SelectedIndex = 2;
                                                    for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; j++)
                                                    {
                                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorR = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorR;
                                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorG = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorG;
                                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorB = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorB;
                                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ToggleButton = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ToggleButton;
                                                    }
                                                    DataCenter.Current_Cust_StyleItem.LightSpeed = DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed;
                                                    break;
                                                case EnumStyle.ColorCycle:
                                                    DataCenter.Current_Cust_StyleSelectedIndex = 3;
                                                    MainData.main_window.ComboBox_Style.SelectedIndex = 3;
                                                    for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; j++)
                                                    {
                                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorR = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorR;
                                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorG = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorG;
                                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorB = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorB;
                                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ToggleButton = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ToggleButton;
                                                    }
                                                    DataCenter.Current_Cust_StyleItem.LightSpeed = DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed;
                                                    break;
                                                case EnumStyle.Wave:
                                                    DataCenter.Current_Cust_StyleSelectedIndex = 4;
                                                    MainData.main_window.ComboBox_Style.SelectedIndex = 4;
                                                    for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; j++)
                                                    {
                                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorR = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorR;
                                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorG = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorG;
                                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorB = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorB;
                                                        DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ToggleButton = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ToggleButton;
                                                    }
                                                    DataCenter.Current_Cust_StyleItem.LightSpeed = DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed;
                                                    DataCenter.Current_Cust_StyleItem.WaveLenth = DataCenter.CurrentList_Cust_KeySetting[i].WaveLenth;
                                                    DataCenter.Current_Cust_StyleItem.WaveMode = DataCenter.CurrentList_Cust_KeySetting[i].WaveMode;
                                                    DataCenter.Current_Cust_StyleItem.WaveDirection = DataCenter.CurrentList_Cust_KeySetting[i].WaveDirection;
                                                    break;
                                                case EnumStyle.Dance:
                                                    DataCenter.Current_Cust_StyleSelectedIndex = 5;
                                                    MainData.main_window.ComboBox_Style.SelectedIndex = 5;
                                                    DataCenter.Current_Cust_StyleItem.LightSpeed = DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed;
                                                    break;
                                            }
                                            #endregion

                                            // Redraws the advanced panel from the values just
                                            // copied, before the matching zones are marked.
                                            LoadUI_StyleSetting_Customized();

                                            #region 解除框選其他Zone
                                            // Compares every zone j with the seed i, including i
                                            // itself, which always matches and so stays selected.
                                            // A zone matches only with the same style and the same
                                            // values for it: colours and toggles for Steady; speed
                                            // plus colours for Breath and ColorCycle; speed,
                                            // centre, wave length, mode and direction plus colours
                                            // for Wave; speed alone for Dance; nothing more for
                                            // Off.
                                            for (int j = 0; j < DataCenter.CurrentList_Cust_KeySetting.Count; j++)
                                            {
                                                bool bMagicWand = true;

                                                // A different style rules the zone out at once, and
                                                // it is deselected here.
                                                if (DataCenter.CurrentList_Cust_KeySetting[j].LEDStyle != DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle)
                                                {
                                                    bMagicWand = false;
                                                    List_25Zone_Path[j].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                                    List_25Zone_Path[j].StrokeThickness = 0;
                                                    List_25Zone_Selected_Rect[j].StrokeThickness = 0;
                                                    DataCenter.CurrentList_Cust_KeySetting[j].isKeySelected = false;
                                                }
                                                else
                                                {
                                                    mEnumStyle = DataCenter.CurrentList_Cust_KeySetting[j].LEDStyle;
                                                    switch (mEnumStyle)
                                                    {
                                                        case EnumStyle.Steady:
                                                            for (int k = 0; k < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; k++)
                                                            {
                                                                if (DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorR != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorR ||
                                                                    DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorG != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorG ||
                                                                    DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorB != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorB ||
                                                                    DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ToggleButton != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ToggleButton)
                                                                {
                                                                    bMagicWand = false;
                                                                    break;
                                                                }
                                                            }
                                                            break;
                                                        case EnumStyle.Breath:
                                                            // This break leaves the switch as soon as the speed
                                                            // differs, so the colour comparison is skipped.
                                                            if (DataCenter.CurrentList_Cust_KeySetting[j].LightSpeed != DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed)
                                                            {
                                                                bMagicWand = false;
                                                                break;
                                                            }
                                                            else
                                                            {
                                                                for (int k = 0; k < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; k++)
                                                                {
                                                                    if (DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorR != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorR ||
                                                                        DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorG != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorG ||
                                                                        DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorB != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorB ||
                                                                        DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ToggleButton != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ToggleButton)
                                                                    {
                                                                        bMagicWand = false;
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                            break;
                                                        case EnumStyle.ColorCycle:
                                                            if (DataCenter.CurrentList_Cust_KeySetting[j].LightSpeed != DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed)
                                                            {
                                                                bMagicWand = false;
                                                                break;
                                                            }
                                                            else
                                                            {
                                                                for (int k = 0; k < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; k++)
                                                                {
                                                                    if (DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorR != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorR ||
                                                                        DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorG != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorG ||
                                                                        DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorB != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorB ||
                                                                        DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ToggleButton != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ToggleButton)
                                                                    {
                                                                        bMagicWand = false;
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                            break;
                                                        case EnumStyle.Wave:
                                                            // The scalar settings are checked first; the colours
                                                            // are compared only when all of them agree.
                                                            if (DataCenter.CurrentList_Cust_KeySetting[j].LightSpeed != DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed ||
                                                                DataCenter.CurrentList_Cust_KeySetting[j].Center_X != DataCenter.CurrentList_Cust_KeySetting[i].Center_X ||
                                                                DataCenter.CurrentList_Cust_KeySetting[j].Center_Y != DataCenter.CurrentList_Cust_KeySetting[i].Center_Y ||
                                                                DataCenter.CurrentList_Cust_KeySetting[j].WaveLenth != DataCenter.CurrentList_Cust_KeySetting[i].WaveLenth ||
                                                                DataCenter.CurrentList_Cust_KeySetting[j].WaveMode != DataCenter.CurrentList_Cust_KeySetting[i].WaveMode ||
                                                                DataCenter.CurrentList_Cust_KeySetting[j].WaveDirection != DataCenter.CurrentList_Cust_KeySetting[i].WaveDirection)
                                                            {
                                                                bMagicWand = false;
                                                                break;
                                                            }
                                                            else
                                                            {
                                                                for (int k = 0; k < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; k++)
                                                                {
                                                                    if (DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorR != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorR ||
                                                                        DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorG != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorG ||
                                                                        DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorB != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorB ||
                                                                        DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ToggleButton != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ToggleButton)
                                                                    {
                                                                        bMagicWand = false;
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                            break;
                                                        case EnumStyle.Dance:
                                                            // Dance zones match on speed alone, because no
                                                            // colours are stored for Dance.
                                                            if (DataCenter.CurrentList_Cust_KeySetting[j].LightSpeed != DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed)
                                                            {
                                                                bMagicWand = false;
                                                                break;
                                                            }
                                                            break;
                                                        case EnumStyle.Off:
                                                            break;
                                                    }

                                                    // Matching zones get the selected look. Any other
                                                    // zone, including one selected before this click, is
                                                    // deselected, so the selection becomes exactly the
                                                    // matching set.
                                                    if (bMagicWand == true)
                                                    {
                                                        List_25Zone_Path[j].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                                        List_25Zone_Selected_Rect[j].StrokeThickness = 3;
                                                        DataCenter.CurrentList_Cust_KeySetting[j].isKeySelected = true;
                                                    }
                                                    else
                                                    {
                                                        List_25Zone_Path[j].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                                        List_25Zone_Path[j].StrokeThickness = 0;
                                                        List_25Zone_Selected_Rect[j].StrokeThickness = 0;
                                                        DataCenter.CurrentList_Cust_KeySetting[j].isKeySelected = false;
                                                    }
                                                }
                                            }
                                            #endregion

                                            // Stops after the first seed, so at most one zone
                                            // drives the match per click.
                                            break;
                                        }
                                        else
                                        {
                                            #region 框選最後一點時清空框選
                                            // Reached only when no earlier zone was hit. If the
                                            // last index is also not hit, every zone is
                                            // deselected, so a click on empty canvas clears the
                                            // selection. With an empty zone list, nothing is
                                            // cleared.
                                            if (i == List_25Zone_Path.Count - 1)
                                            {
                                                for (int j = 0; j < List_25Zone_Path.Count; j++)
                                                {
                                                    List_25Zone_Path[j].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                                    List_25Zone_Path[j].StrokeThickness = 0;
                                                    List_25Zone_Selected_Rect[j].StrokeThickness = 0;
                                                    DataCenter.CurrentList_Cust_KeySetting[j].isKeySelected = false;
                                                }
                                            }
                                            #endregion
                                        }
                                        #endregion
                                    }

                                    // Lowered after the pass, so later edits sync into the newly
                                    // selected zones again.
                                    MainData.main_window.bMagicWandProcess = false;
                                }
                                return;
                                #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        #endregion

        #region Canvas_PerKey_SelectScope_MouseLeftButtonUp
        /// <summary>
        /// Removes the rubber band. Only when a Select drag was active and at least one zone ended
        /// up selected does it lock the UI, write the edit item into the selected zones, and
        /// preview once. A magic-wand click never sets bPerKey_LB_Pressed, so its release only
        /// removes the box.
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
                // Stops at the first selected zone. SyncSettingtoUI already updates every selected
                // zone, so one call covers them all. The UI is locked before the sync and the
                // preview.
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
        #endregion

        #region Canvas_PerKey_SelectScope_MouseMove
        /// <summary>
        /// Handles two behaviours. During a Select drag it grows the box and selects the zones it
        /// touches. Otherwise it tracks the cursor with a zero-size box and shows the hover mask
        /// over an unselected zone under it. Exceptions are logged and the move is dropped.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (bPerKey_LB_Pressed)
                {
                    // During a drag the box runs from the press point to the cursor. Rect(Point,
                    // Point) orders the corners, so dragging up or left still gives a positive
                    // size.
                    Point_Key_End = e.GetPosition(PerKey_LayoutRoot_US);
                    DrawSelectBorder(Point_Key_Start, Point_Key_End);

                    Rect SelectedArea = new Rect();
                    SelectedArea = new Rect(Point_Key_Start, Point_Key_End);

                    RadioButton_US_OverStyleMask.Visibility = Visibility.Collapsed;

                    for (int i = 0; i < List_25Zone_Path.Count; i++)
                    {
                        Path fGeo = List_25Zone_Path[i];
                        Rect fGeoRect = new Rect(fGeo.Margin.Left, fGeo.Margin.Top, fGeo.Width, fGeo.Height);

                        #region 滑鼠左鍵框選
                        // Touched zones are selected on every move. Without Ctrl, a zone that
                        // leaves the box is deselected again; with Ctrl, zones are only ever added
                        // during the drag.
                        if (fGeoRect.IntersectsWith(SelectedArea))
                        {
                            List_25Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                            List_25Zone_Selected_Rect[i].StrokeThickness = 3;
                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = true;
                        }
                        else
                        {
                            if (!(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
                            {
                                List_25Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                List_25Zone_Path[i].StrokeThickness = 0;
                                List_25Zone_Selected_Rect[i].StrokeThickness = 0;
                                DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                            }
                        }
                        #endregion
                    }
                }
                else
                {
                    // With no drag, start and end are reset to the cursor on each move, keeping
                    // the box at zero size, and only unselected zones react.
                    Point_Key_Start = e.GetPosition(PerKey_LayoutRoot_US);
                    Point_Key_End = e.GetPosition(PerKey_LayoutRoot_US);

                    DrawSelectBorder(Point_Key_Start, Point_Key_End);

                    Rect SelectedArea = new Rect();
                    SelectedArea = new Rect(Point_Key_Start, Point_Key_End);

                    RadioButton_US_OverStyleMask.Visibility = Visibility.Collapsed;

                    for (int i = 0; i < List_25Zone_Path.Count; i++)
                    {
                        Path fGeo = List_25Zone_Path[i];
                        Rect fGeoRect = new Rect(fGeo.Margin.Left, fGeo.Margin.Top, fGeo.Width, fGeo.Height);

                        if (!DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                        {
                            // The mask copies the zone's geometry, size and margin so it outlines
                            // the hovered zone exactly. The mask is not shown while
                            // DataCenter.bModified_PerKey_Close is set.
                            if (fGeoRect.IntersectsWith(SelectedArea) && !DataCenter.bModified_PerKey_Close)
                            {
                                RadioButton_US_OverStyleMask.Visibility = Visibility.Visible;

                                RadioButton_US_OverStyleMask.Data = fGeo.Data;
                                RadioButton_US_OverStyleMask.Width = fGeo.Width;
                                RadioButton_US_OverStyleMask.Height = fGeo.Height;
                                RadioButton_US_OverStyleMask.Margin = fGeo.Margin;

                                List_25Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                            }
                            else
                            {
                                // Unhovered, unselected zones lose their stroke; selected zones
                                // are skipped and keep their selected look.
                                List_25Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                List_25Zone_Path[i].StrokeThickness = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        #endregion

        #region Canvas_PerKey_SelectScope_MouseLeave
        /// <summary>
        /// Leaving the canvas mid-drag is treated as a release, using a synthetic left-button
        /// event. The box is removed and settings are pushed just as on a real release; with no
        /// drag active, leaving does nothing.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseLeave(object sender, MouseEventArgs e)
        {
            if (bPerKey_LB_Pressed)
            {
                Canvas_PerKey_SelectScope_MouseLeftButtonUp(sender, new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left));
            }
        }

        #endregion

        #endregion
        /// <summary>
        /// Sizes and places the rubber band from two corners in layout-root coordinates. For
        /// example, start (100,50) and end (40,80) give width 60, height 30, left = panel margin +
        /// 40 and top = panel margin + 50. Errors are logged and the border is left as it was.
        /// </summary>
        private void DrawSelectBorder(Point Start, Point End)
        {
            try
            {
                if (Border_SelectedArea == null)
                {
                    Border_SelectedArea = new Border();

                    // The border comes from the resource dictionary under
                    // Style_Border_SelectedArea and is added to the canvas once; later calls only
                    // resize and move it.
                    Border_SelectedArea = TryFindResource("Style_Border_SelectedArea") as Border;
                    Canvas_PerKey_SelectScope.Children.Add(Border_SelectedArea);
                }

                Border_SelectedArea.Width = Math.Abs(End.X - Start.X);
                Border_SelectedArea.Height = Math.Abs(End.Y - Start.Y);

                System.Windows.Thickness mThickness = Border_SelectedArea.Margin;
                // The smaller coordinate becomes the corner, and the StackPanel margin shifts it
                // from layout-root space into canvas space.
                mThickness.Left = StackPanel_PerKey_LayoutRoot.Margin.Left + (((End.X - Start.X) >= 0) ? Start.X : End.X);
                mThickness.Top = StackPanel_PerKey_LayoutRoot.Margin.Top + (((End.Y - Start.Y) >= 0) ? Start.Y : End.Y);

                Border_SelectedArea.Margin = mThickness;
            }
            catch(Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
    }

        /// <summary>
        /// Writes the style being edited (Current_Cust_StyleItem_Style and Current_Cust_StyleItem)
        /// into every selected zone, and repaints each zone's fill as a preview. Unselected zones
        /// are left alone. Exceptions are logged, and zones after the failing one are not updated.
        /// </summary>
        public void SyncSettingtoUI()
        {
            try
            {
                // 滑鼠左鍵魔術棒呼叫時不做同步
                if (MainData.main_window.bMagicWandProcess) return;

                for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; i++)
                {
                    if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                    {
                        // The partial alpha is reset for each zone, so one zone's black-colour
                        // case does not carry over to the next.
                        byte ByteAlpha = 0x66;  // Alpha = 0.4

                        // The zone's style is overwritten first. The switch then copies only the
                        // parameters that style uses, so a zone's values for other styles remain
                        // as they were.
                        DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle = DataCenter.Current_Cust_StyleItem_Style;
                        EnumStyle mEnumStyle = DataCenter.Current_Cust_StyleItem_Style;
                        switch (mEnumStyle)
                        {
                            case EnumStyle.Off:
                                // Off fills with fully transparent black, so the zone shows no
                                // colour.
                                List_25Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(0,0,0,0));
                                break;
                            case EnumStyle.Steady:
                                for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; j++)
                                {
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorR = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorR;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorG = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorG;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorB = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorB;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ToggleButton = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ToggleButton;
                                }
                                // The fill uses the first colour ball at the partial alpha. A
                                // first colour of pure black gets alpha 0 instead, so the zone is
                                // drawn transparent rather than dark.
                                if (DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR == 0 &&
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG == 0 &&
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB == 0)
                                {
                                    ByteAlpha = 0;
                                }
                                List_25Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(
                                            ByteAlpha,
                                            (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR,
                                            (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG,
                                            (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB));
                                break;
                            case EnumStyle.Breath:
                                for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; j++)
                                {
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorR = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorR;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorG = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorG;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorB = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorB;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ToggleButton = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ToggleButton;
                                }
                                // Breath also stores the speed, in addition to the colours Steady
                                // copies.
                                DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed = DataCenter.Current_Cust_StyleItem.LightSpeed;
                                if (DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR == 0 &&
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG == 0 &&
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB == 0)
                                {
                                    ByteAlpha = 0;
                                }
                                List_25Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(
                                            ByteAlpha,
                                            (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR,
                                            (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG,
                                            (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB));
                                break;
                            case EnumStyle.ColorCycle:
                                for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; j++)
                                {
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorR = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorR;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorG = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorG;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorB = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorB;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ToggleButton = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ToggleButton;
                                }
                                DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed = DataCenter.Current_Cust_StyleItem.LightSpeed;
                                if (DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR == 0 &&
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG == 0 &&
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB == 0)
                                {
                                    ByteAlpha = 0;
                                }
                                List_25Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(
                                            ByteAlpha,
                                            (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR,
                                            (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG,
                                            (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB));
                                break;
                            case EnumStyle.Wave:
                                for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; j++)
                                {
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorR = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorR;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorG = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorG;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorB = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorB;
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ToggleButton = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ToggleButton;
                                }
                                // Wave stores speed, wave length, mode and direction, in addition
                                // to the colours.
                                DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed = DataCenter.Current_Cust_StyleItem.LightSpeed;
                                DataCenter.CurrentList_Cust_KeySetting[i].WaveLenth = DataCenter.Current_Cust_StyleItem.WaveLenth;
                                DataCenter.CurrentList_Cust_KeySetting[i].WaveMode = DataCenter.Current_Cust_StyleItem.WaveMode;
                                DataCenter.CurrentList_Cust_KeySetting[i].WaveDirection = DataCenter.Current_Cust_StyleItem.WaveDirection;
                                if (DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR == 0 &&
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG == 0 &&
                                    DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB == 0)
                                {
                                    ByteAlpha = 0;
                                }
                                List_25Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(
                                            ByteAlpha, 
                                            (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR, 
                                            (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG, 
                                            (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB));
                                break;
                            case EnumStyle.Dance:
                                // Dance has no colours of its own, so the preview fill is a fixed
                                // red at the partial alpha; only the speed is stored.
                                List_25Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(ByteAlpha, 255, 0, 0));
                                DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed = DataCenter.Current_Cust_StyleItem.LightSpeed;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Handles a style button press, whether from a real click or from PerKey_UI_Loaded. It
        /// marks the chosen button, locks the UI if the style changes, and records the style's
        /// index. It then reloads the basic panel and, for a focused button, previews on the
        /// device. For Customize it also opens the advanced panel and resets every zone's look.
        /// </summary>
        private void Button_Style_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The sender is expected to be a Button_Style. Any other sender leaves
                // Button_Chose null, and the first dereference throws into the catch below.
                Button_Style Button_Chose = sender as Button_Style;

                DataCenter.CurrentMainDeviceName = Class_25Zone.DeviceID;

                #region Style Check Tag
                foreach (Button_Style ButtonStyle_k in WrapPanel_Button_Style.Children.OfType<Button_Style>())
                {
                    // The chosen button gets the Tag "Checked" and every other button "UnChecked",
                    // so exactly one shows as checked.
                    ButtonStyle_k.Tag = (ButtonStyle_k == Button_Chose) ? "Checked" : "UnChecked";
                }
                #endregion

                #region IF Current LED Style != Selected Sytle，then LockUI
                // Re-clicking the current style does not lock the UI; only a change of style does.
                if (DataCenter.CurrentStyle != Button_Chose.EnumStyle_Button) DataCenter.ML_LockUI();
                #endregion

                // CurrentStyleIndex becomes the button's position in the part's style list. If no
                // entry matches, it keeps its old value.
                for (int i = 0; i < DataCenter.CurrentPartItem.Style.Count; i++)
                {
                    if (DataCenter.CurrentPartItem.Style[i] == Button_Chose.EnumStyle_Button)
                    {
                        DataCenter.CurrentStyleIndex = i;
                        break;
                    }
                }

                // The basic panel is reloaded before the focus check, so its layout follows every
                // press, programmatic or not.
                LoadUI_StyleSetting();
                // The preview and the customized-zone reset run only when the pressed button has
                // keyboard focus. The call from PerKey_UI_Loaded sends its own preview afterwards.
                if (Button_Chose.IsFocused)
                {
                    Set_Device_Light();

                    if (DataCenter.CurrentStyle == EnumStyle.Customize)
                    {
                        // Customize restores the saved combo index, opens the advanced panel, and
                        // makes Select the active tool.
                        MainData.main_window.ComboBox_Style.SelectedIndex = DataCenter.CurrentDevice_Customized_Setting.Cust_StyleSelectedIndex;
                        LoadUI_StyleSetting_Customized();

                        MainData.main_window.RadioButton_PerKey_Advanced_Select.IsChecked = true;

                    #region 解除框選其他Zone
                    for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting?.Count; i++)
                        {
                            // Redraws each zone's fill from its stored setting and clears every
                            // selection. Off zones and zones whose first colour is black get alpha
                            // 0; Dance zones show red at the partial alpha, and the rest show
                            // their first colour. For example, a Steady zone with first colour
                            // (0,128,255) fills at alpha 0x66 in that colour.
                            byte ByteAlpha = 0x66;  // Alpha = 0.4
                            if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.Off ||
                                (DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR == 0 &&
                                DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG == 0 &&
                                DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB == 0))
                            {
                                ByteAlpha = 0;
                            }
                            if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.Dance)
                            {
                                List_25Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(ByteAlpha, 255, 0, 0));
                            }
                            else
                            {
                                List_25Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(
                                ByteAlpha,
                                (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR,
                                (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG,
                                (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB));
                            }


                            List_25Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                            List_25Zone_Path[i].StrokeThickness = 0;
                            List_25Zone_Selected_Rect[i].StrokeThickness = 0;
                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                        }
                        #endregion

                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Publishes the current profile for a device preview through registry values under "LED".
        /// It clears the command, waits briefly, writes the profile index and the JSON of
        /// DataCenter.CurrentProfileClass, and then writes a preview command naming this device.
        /// Exceptions are logged and the remaining writes are skipped.
        /// </summary>
        public void Set_Device_Light()
        {
            try
            {
                #region note:下同步指令前先清除舊指令
                // The previous command is cleared first, so the new command below is written as a
                // fresh value rather than over an identical old one.
                MainData.SetRegKey("LED", "ML_CMD", "");
                // SpinUntil with a predicate that never becomes true waits the full 10 ms timeout,
                // spinning and yielding on this thread.
                System.Threading.SpinWait.SpinUntil(() => false, 10);
                #endregion

                // The whole profile object is serialized, not just the changed zones, so each
                // preview carries the complete current state.
                string COLORrefSyncString = CS_CommonAPI.EX_JSON.JSONSerializer(DataCenter.CurrentProfileClass);

                MainData.SetRegKey("LED", "ML_DATA_CurrentProfileIndex", DataCenter.CurrentProfileIndex);
                MainData.SetRegKey("LED", "ML_DATA", COLORrefSyncString);
                // The command is written last, after the index and the data it refers to.
                MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_" + Class_25Zone.DeviceID);
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
    }
}
