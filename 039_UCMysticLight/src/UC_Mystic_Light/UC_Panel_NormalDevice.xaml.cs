/*
 * Edits the lighting of a fan device spread over up to four ports, keeping the controls in step
 * with the BlocksFanSetting stored for the current profile in
 * MainData.main_window.profileFunction. InitRunOnce builds one style button per supported effect;
 * UpdateUI reads the stored port flags, fan counts and selected port, then UpdateUIbyStyle shows
 * the controls that effect uses and loads its stored colors, speed, brightness and direction.
 * Style, color, direction and LED-mode changes run PreviewEffect and then
 * MainData.main_window.PerKey_UI_Lock, while Button_Apply_Click and Button_Pop_Apply_Click save
 * the profile and write registry values. A separate customize view draws three selectable segments
 * per fan, kept in the 72-entry CustomFans array, and mouse handlers select them by dragging a box
 * or by matching settings. The bUpdateUI flag is raised around programmatic control changes so
 * that the change handlers do not react to them.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Input;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Windows.Media.TextFormatting;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Panel_NormalDevice.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_NormalDevice : UserControl
    {
        /// <summary>
        /// Four RGB triples, one row per color slot; row n feeds color slot n+1 of the default
        /// StyleSetting_BlocksFan entries built in CheckProfileisNull and Button_Pop_Apply_Click,
        /// and fills the color checkboxes when UpdateUIbyStyle finds no stored entry for an effect.
        /// </summary>
        public static byte[,] DefaultColor = new byte[4, 3] { { 255, 0, 0 }, { 0, 255, 0 }, { 0, 0, 255 }, { 255, 255, 255 } };
        /// <summary>
        /// Sizes CustomFans: UpdateCustomizedLayout gives each of the four ports a block of 18
        /// consecutive slots and each fan cell three slots (top, middle, bottom), so slot = port
        /// block * 18 + cell * 3 + segment and a block holds six cells; 4 * 18 = 72.
        /// </summary>
        public static int MaxCustomFansNumber = 72;

        #region Declarations
        /// <summary>
        /// 動態顯示燈效結構
        /// </summary>
        public struct Custom_Fan_Setting
        {
            /// <summary>
            /// Editing state of one fan segment in the customize view. style is an index into the
            /// current part's Style list, not an EnumStyle value; colors 1 to 4 follow the color
            /// checkboxes; check is the selection flag driven by the mouse handlers; rect and path
            /// are the canvas shapes UpdateCustomizedLayout assigned to this slot, and rect is null
            /// for slots not drawn in the current layout.
            /// </summary>
            public string Name;
            public byte style;
            public byte speed;
            public byte brightness;
            public byte direction;
            /// <summary>
            /// When false the segment uses the rainbow setting, and UpdateCustomizedLayout paints
            /// its path with a fixed color instead of r1, g1, b1.
            /// </summary>
            public bool RGBMode;
            public byte r1;
            public byte g1;
            public byte b1;
            public byte r2;
            public byte g2;
            public byte b2;
            public byte r3;
            public byte g3;
            public byte b3;
            public byte r4;
            public byte g4;
            public byte b4;
            /// <summary>
            /// Set and cleared by the mouse handlers together with rect.Opacity;
            /// Update_Customized_Setting_UI reads the first slot with check set to fill the editor.
            /// </summary>
            public bool check;
            /// <summary>
            /// Hit-test shape: the mouse handlers build a Rect from its Margin.Left, Margin.Top,
            /// Width and Height, so the margin is its canvas position.
            /// </summary>
            public Rectangle rect;
            /// <summary>
            /// Colored piece drawn over the fan image; UpdateCustomizedLayout makes it visible only
            /// when the stored first color is not all zero and the style is not Off.
            /// CustomizeRectClear does not reset it.
            /// </summary>
            public Path path;
        }

        /// <summary>
        /// 動態顯示燈效結構
        /// </summary>
        public struct Custom_Fan_Setting_Profile
        {
            /// <summary>
            /// Serialized form of one segment: the same effect fields as Custom_Fan_Setting without
            /// Name, check and the WPF shapes, so BlocksFanData.Customize holds only plain values;
            /// UpdateCustomizedLayout copies the deserialized array into CustomFans field by field.
            /// </summary>
            public byte style;
            public byte speed;
            public byte brightness;
            public byte direction;
            public bool RGBMode;
            public byte r1;
            public byte g1;
            public byte b1;
            public byte r2;
            public byte g2;
            public byte b2;
            public byte r3;
            public byte g3;
            public byte b3;
            public byte r4;
            public byte g4;
            public byte b4;
        }

        /// <summary>
        /// Filled with zeroed structs at construction and then overwritten with defaults by the
        /// constructor loop; the slot layout is described at MaxCustomFansNumber.
        /// </summary>
        public Custom_Fan_Setting[] CustomFans = new Custom_Fan_Setting[MaxCustomFansNumber];

        /// <summary>
        /// Raised by the code that fills controls (UserControl_Loaded, InitRunOnce,
        /// CheckProfileisNull, Button_Pop_Apply_Click, Button_Apply_Click,
        /// Update_Customized_Setting_UI) and lowered afterwards; ComboBox_Style_SelectionChanged,
        /// RadioButton_Basic_Direction, RadioButton_ColorSetting_Checked and
        /// RadioButton_Basic_LEDMode_Checked return at once while it is true, so loading values
        /// does not save or preview them.
        /// </summary>
        public bool bUpdateUI = false;

        /// <summary>
        /// 自訂檔光標框起始與結束XY座標
        /// </summary>
        private System.Windows.Point Point_Key_Start, Point_Key_End;
        /// <summary>
        /// 自訂檔光標框UI
        /// </summary>
        private System.Windows.Controls.Border Border_SelectedArea;
        /// <summary>
        /// 滑鼠左鍵狀態(光標框)
        /// </summary>
        private bool bLB_Pressed = false;
        /// <summary>
        /// 滑鼠左鍵狀態(滑鼠框選)
        /// </summary>
        private bool bMagic_LB_Pressed = false;

        /// <summary>
        /// 判斷Port初始化是否完成
        /// </summary>
        public bool bPortInit = false;

        /// <summary>
        /// RGB Header Index
        /// </summary>
        public int PerKey_Port_Chosen = -1;

        /// <summary>
        /// RGB Header Index
        /// </summary>
        public int PerKey_Port_CurrentPort = -1;

        /// <summary>
        /// 控制過場後的燈效測試
        /// </summary>
        public bool bCanPreview = true;
        #endregion

        #region UserControl_Loaded Event
        /// <summary>
        /// Constructor
        /// </summary>
        public UC_Panel_NormalDevice()
        {
            // Must come first: it creates the named XAML elements (FanSet1 to FanSet4, the
            // sliders) that the rest of the constructor sets up.
            this.InitializeComponent();

            // FanSet1 to FanSet4 get port numbers 1 to 4, the same order used for SupportPort and
            // SupportFanCount indices 0 to 3; the "x3" label is a starting text, not read from the
            // profile.
            this.FanSet1.Set_PortNumber(1);
            this.FanSet1._fanNumber.Text = "x3";
            this.FanSet2.Set_PortNumber(2);
            this.FanSet2._fanNumber.Text = "x3";
            this.FanSet3.Set_PortNumber(3);
            this.FanSet3._fanNumber.Text = "x3";
            this.FanSet4.Set_PortNumber(4);
            this.FanSet4._fanNumber.Text = "x3";

            //2024.04.19 for reload default size
            Slider_LightSpeed_Advanced.LabelTitle.Visibility = Visibility.Collapsed;
            // The advanced speed slider is restyled in code and limited to 1 to 5; WPF coerces any
            // Value outside that range to the nearest end, so stored speeds are shown clamped.
            Slider_LightSpeed_Advanced._slider.Margin = new Thickness(0, 0, 0, 0);
            Slider_LightSpeed_Advanced._slider.Width = 430;
            Slider_LightSpeed_Advanced._slider.Height = 60;
            Slider_LightSpeed_Advanced._slider.Minimum = 1;
            Slider_LightSpeed_Advanced._slider.Maximum = 5;

            // Same setup for brightness, also 1 to 5, so a stored brightness of 0 shows as 1.
            Slider_Brightness_Advanced.LabelTitle.Visibility = Visibility.Collapsed;
            Slider_Brightness_Advanced._slider.Margin = new Thickness(0, 0, 0, 0);
            Slider_Brightness_Advanced._slider.Width = 430;
            Slider_Brightness_Advanced._slider.Height = 60;
            Slider_Brightness_Advanced._slider.Minimum = 1;
            Slider_Brightness_Advanced._slider.Maximum = 5;

            //初始化動態顯示結構
            for (int i = 0; i < MaxCustomFansNumber; i++)
            {
                // Every one of the 72 slots starts with style index 5, speed 3, brightness 5,
                // direction 1, RGBMode true and colors equal to the four DefaultColor rows; these
                // stay until UpdateCustomizedLayout loads a stored array.
                CustomFans[i] = new Custom_Fan_Setting();
                CustomFans[i].style = 5;
                CustomFans[i].speed = 3;
                CustomFans[i].brightness = 5;
                CustomFans[i].RGBMode = true;
                CustomFans[i].r1 = 255;
                CustomFans[i].g1 = 0;
                CustomFans[i].b1 = 0;
                CustomFans[i].r2 = 0;
                CustomFans[i].g2 = 255;
                CustomFans[i].b2 = 0;
                CustomFans[i].r3 = 0;
                CustomFans[i].g3 = 0;
                CustomFans[i].b3 = 255;
                CustomFans[i].r4 = 255;
                CustomFans[i].g4 = 255;
                CustomFans[i].b4 = 255;
                CustomFans[i].direction = (byte)1;
            }
        }

        /// <summary>
        /// Fills ComboBox_Style with the localized name of each style of the given part, or of the
        /// current part when none is given, looked up as resource "StringStyle" plus the enum name.
        /// Customize is left out, so from its position on the combobox index is one less than the
        /// Style index; ComboBox_Style_SelectionChanged and Update_Customized_Setting_UI convert
        /// between them. Example: Style [NoAnimation, Breathing, Customize, Off] gives items
        /// [NoAnimation, Breathing, Off], and item 2 means Style index 3.
        /// </summary>
        private void CustomCombobox_Style(PartItem _PartItem = null)
        {
            string strStyle = "";
            string name = "";
            ComboBox_Style.Items.Clear();

            if (_PartItem == null)
            {
                for (int i = 0; i < MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style.Count; i++)
                {
                    name = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style[i].ToString();
                    strStyle = (string)MainData.main_entry.TryFindResource("StringStyle" + name);
                    if (!name.Equals(EnumStyle.Customize.ToString()))
                    {
                        ComboBox_Style.Items.Add(strStyle);
                    }
                }
            }
            else
            {
                for (int i = 0; i < _PartItem.Style.Count; i++)
                {
                    name = _PartItem.Style[i].ToString();
                    strStyle = (string)MainData.main_entry.TryFindResource("StringStyle" + name);
                    if (!name.Equals(EnumStyle.Customize.ToString()))
                    {
                        ComboBox_Style.Items.Add(strStyle);
                    }
                }
            }
            // Both callers raise bUpdateUI first, and ComboBox_Style_SelectionChanged returns
            // early while it is raised, so this selection is not saved or previewed.
            ComboBox_Style.SelectedIndex = 0;
        }

        /// <summary>
        /// On load, with no stored fan data for the current profile the PopSetting panel is shown
        /// so the user sets ports and fan counts first, and Button_Pop_Apply_Click then creates the
        /// data; otherwise the controls are filled from the stored data.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.bUpdateUI = true;

            // LoadProfile_BlocksFan is given the 1-based CurrentProfileIndex; elsewhere the same
            // profile is ProfileData[CurrentProfileIndex - 1].
            if (MainData.main_window.profileFunction.LoadProfile_BlocksFan(MainData.main_window.CurrentProfileIndex) == null)
            {
                this.PopSetting.Visibility = Visibility.Visible;
            }
            else
            {
                this.UpdateUI();
                // Refills the style combobox after UpdateUI; CustomCombobox_Style selects item 0.
                this.CustomCombobox_Style();
            }

            this.bUpdateUI = false;
        }

        #endregion 基本模式 用戶組件數值初始化

        #region Apply Button (UI控制)
        /// <summary>
        /// Builds the controls for one part: shows its name, appends one style button per entry of
        /// _PartItem.Style, registers the palette callback, fills the combobox and draws the
        /// customize grid. It appends buttons and adds the callback with += without removing
        /// earlier ones, so it is meant to run once per control instance.
        /// </summary>
        public void InitRunOnce(PartItem _PartItem)
        {
            this.bUpdateUI = true;
            this.DeviceShowName.Text = _PartItem.ShowName;

            // Buttons are created in Style list order and each button's Content is the enum name;
            // Effect_button_Click and UpdateUIbyStyle find buttons by comparing Content with
            // EnumStyle names.
            for (int i = 0; i < _PartItem.Style.Count; i++)
            {
                string buttonResKeyName = string.Empty;
                string buttonName = string.Empty;
                switch (_PartItem.Style[i])
                {
                    case EnumStyle.NoAnimation:
                        {
                            buttonResKeyName = "ML_Style_Button_Basic_" + EnumStyle.NoAnimation.ToString();
                            buttonName = EnumStyle.NoAnimation.ToString();
                            break;
                        }
                    case EnumStyle.Breathing:
                        {
                            buttonResKeyName = "ML_Style_Button_Basic_" + EnumStyle.Breathing.ToString();
                            buttonName = EnumStyle.Breathing.ToString();
                            break;
                        }
                    case EnumStyle.ColorCycle:
                        {
                            buttonResKeyName = "ML_Style_Button_Basic_" + EnumStyle.ColorCycle.ToString();
                            buttonName = EnumStyle.ColorCycle.ToString();
                            break;
                        }
                    case EnumStyle.Wave:
                        {
                            buttonResKeyName = "ML_Style_Button_Basic_" + EnumStyle.Wave.ToString();
                            buttonName = EnumStyle.Wave.ToString();
                            break;
                                }
                    // The Customize button exists only when DataCenter.bPELRAVEL is set. Otherwise
                    // both names stay empty and the check below skips the button.
                    case EnumStyle.Customize:
                        {
                            if (DataCenter.bPELRAVEL)
                            {
                                buttonResKeyName = "ML_Style_Button_Basic_" + EnumStyle.Customize.ToString();
                                buttonName = EnumStyle.Customize.ToString();
                            }
                            break;
                        }
                    case EnumStyle.Off:
                        {
                            buttonResKeyName = "ML_Style_Button_Basic_" + EnumStyle.Off.ToString();
                            buttonName = EnumStyle.Off.ToString();
                            break;
                        }
                        
                }

                // Skips styles with no case above, and Customize when DataCenter.bPELRAVEL is
                // false, since both names stay empty.
                if (buttonResKeyName != string.Empty && buttonName != string.Empty)
                {
                    Button btn = new Button();
                    // TryFindResource gives null when the key is missing, and the button then
                    // keeps the default button style.
                    btn.Style = this.TryFindResource(buttonResKeyName) as Style;
                    btn.Margin = new Thickness(0, 0, 56, 46);
                    btn.Content = buttonName;
                    // An empty Tag marks an unselected button; UpdateUIbyStyle clears every Tag
                    // and sets "IsChecked" on the active one.
                    btn.Tag = string.Empty;
                    // Uid keeps the button's position in _PartItem.Style.
                    btn.Uid = i.ToString();
                    btn.Click += Effect_button_Click;
                    this.wrapPanel_NormalDevice_Basic.Children.Add(btn);
                }
            }

            this.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(14);
            this.Slider_Brightness_Advanced.Set_FeedBack_CurValue(14);

            // Registers ColorChangeCallBack with the palette; that callback writes the palette
            // color into each checked color checkbox.
            this.ColorPalette.SetColorCallback += this.ColorChangeCallBack;

            this.CustomCombobox_Style(_PartItem);

            // With Select checked, a press on the customize canvas starts a box selection;
            // otherwise it selects segments by matching settings.
            this.RadioButton_Advanced_Select.IsChecked = true;
            this.RadioButton_ColorSetting_Rainbow.IsChecked = true;
            // Runs while bUpdateUI is still raised, after the style combobox is filled, and reads
            // the checked port radio to decide which rows to draw.
            this.UpdateCustomizedLayout();

            this.bUpdateUI = false;
        }

        /// <summary>
        /// Style button handler. A click on the button already tagged "IsChecked" only previews
        /// again, except for Customize, which always continues so that it opens the customize view.
        /// Other clicks switch the controls to the clicked effect with preview held off, then
        /// preview once.
        /// </summary>
        private void Effect_button_Click(object sender, RoutedEventArgs e)
        {
            MainData.LogMessage.WriteErrLog("-EZ120 Effect_button_Click");

            Button _Button = sender as Button;
            bool IsChecked = false;

            // Tag is always a string here: InitRunOnce sets it empty and UpdateUIbyStyle sets it
            // empty or "IsChecked".
            if (_Button.Tag.ToString() == "IsChecked")
            {
                IsChecked = true;
            }

            if (IsChecked)
            {
                // Customize is exempt so a second click on it still opens the customize view.
                if (!_Button.Content.Equals(EnumStyle.Customize.ToString()))
                {
                    //預覽燈效
                    this.PreviewEffect();
                    //解鎖UI
                    MainData.main_window.PerKey_UI_Lock();
                    Console.WriteLine("Button Break!");
                    return;
                }
            }

            // Held false while UpdateUIbyStyle changes the controls; raised again before the
            // single PreviewEffect below.
            this.bCanPreview = false;
            
            // Content holds the EnumStyle name, and each branch passes the same name as a string
            // because UpdateUIbyStyle switches on the name.
            if (_Button.Content.Equals(EnumStyle.NoAnimation.ToString()))
            {
                this.UpdateUIbyStyle("NoAnimation");
            }
            else if (_Button.Content.Equals(EnumStyle.Breathing.ToString()))
            {
                this.UpdateUIbyStyle("Breathing");
            }
            else if (_Button.Content.Equals(EnumStyle.ColorCycle.ToString()))
            {
                this.UpdateUIbyStyle("ColorCycle");
            }
            else if (_Button.Content.Equals(EnumStyle.Wave.ToString()))
            {
                this.UpdateUIbyStyle("Wave");
            }
            else if (_Button.Content.Equals(EnumStyle.Customize.ToString()))
            {
                this.UpdateUIbyStyle("Customize");
            }
            else if (_Button.Content.Equals(EnumStyle.Off.ToString()))
            {
                this.UpdateUIbyStyle("Off");
            }

            // Opening the customize view: redraw the grid for the checked port, push the current
            // combobox style through ComboBox_Style_SelectionChanged (it reads neither argument,
            // so nulls work), then hide the basic panel and show Grid_Customized.
            if (_Button.Content.Equals(EnumStyle.Customize.ToString()))
            {
                MainData.LogMessage.WriteErrLog("-EZ120 Effect_button_Click (Customize)");

                this.UpdateCustomizedLayout();
                ComboBox_Style_SelectionChanged(null, null);

                this.DeviceShowName.Visibility = Visibility.Collapsed;
                this.spRB_Port.Visibility = Visibility.Collapsed;
                this.scrollViewer_NormalDevice_Basic.Visibility = Visibility.Collapsed;
                this.Grid_Customized.Visibility = Visibility.Visible;
                this.CustomTitle.Visibility = Visibility.Visible;
            } 

            // Raised before the preview so it reflects the newly chosen effect.
            this.bCanPreview = true;

            //預覽燈效
            this.PreviewEffect();
            //解鎖UI
            MainData.main_window.PerKey_UI_Lock();
        }

        #endregion 基本模式 Effect按鈕鍵   基本模式 綁定鍵盤燈效 button_Click 事件

        #region 客制化 清除      自訂檔矩形狀態

        /// <summary>
        /// Drops every slot's rect reference so the mouse handlers, which skip null rects, see only
        /// the segments the next layout draws; path references are left as they are.
        /// </summary>
        private void CustomizeRectClear()
        {
            for (int i = 0; i < MaxCustomFansNumber; i++)
            {
                CustomFans[i].rect = null;
            }
        }
        #endregion

        #region 客制化 狀態        自訂檔UI              8*9矩形UI
        /// <summary>
        /// Redraws the customize grid and reloads CustomFans. The checked port radio picks one port
        /// (1 to 4) or all supported ports (5, also used when no port radio is checked). Each fan
        /// gets a background image, three hidden colored paths and three stacked 37-pixel hit
        /// rectangles, all placed by Margin on Canvas_Customized_Generate. Afterwards the stored
        /// Customize JSON of the current profile is copied into CustomFans and the paths of colored
        /// segments are shown. ProfileData is indexed with CurrentProfileIndex - 1 because profile
        /// numbers start at 1.
        /// </summary>
        private void UpdateCustomizedLayout()
        {
            BlocksFanSetting blocksFanData = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData;

            // With no stored data the method returns before clearing, so the canvas keeps the
            // previous drawing.
            if (blocksFanData == null)
            {
                return;
            }

            int port = 0;

            if (this.RadioButton_Port1.IsChecked.Equals(true))
            {
                port = 1;
            }
            else if (this.RadioButton_Port2.IsChecked.Equals(true))
            {
                port = 2;
            }
            else if (this.RadioButton_Port3.IsChecked.Equals(true))
            {
                port = 3;
            }
            else if (this.RadioButton_Port4.IsChecked.Equals(true))
            {
                port = 4;
            }
            else
            {
                // Value 5 stands for the all-ports layout handled by the else branch below.
                port = 5;
            }

            this.Canvas_Customized_Generate.Children.Clear();
            this.CustomizeRectClear();
            // The first fan cell starts 500 pixels from the left and each cell is 111 pixels wide;
            // 216 is the row top when one port is drawn.
            double leftPoint = 500;
            double TopPoint = 216;
            int fanCount = 0;

            if (port > 0 && port < 5)
            {
                // Number of fan cells drawn for the port, taken from the stored counts; index port
                // - 1 because port is 1-based here.
                fanCount = blocksFanData.SupportFanCount[port - 1];

                // Port title at x 50 on the same row as the fans, its text from resource
                // "ML_StringLabelPort" plus the port number.
                Border borderTitle = new Border();
                TextBlock textTitle = new TextBlock();
                string titleKey = "ML_StringLabelPort" + port;
                textTitle.Text = this.TryFindResource(titleKey) as string;
                textTitle.Style = this.TryFindResource("ML_Style_FanPort_Text") as Style;
                borderTitle.Width = 350;
                borderTitle.Height = 111;
                borderTitle.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                borderTitle.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                borderTitle.Margin = new Thickness(50, TopPoint, 0, 0);
                borderTitle.Child = textTitle;
                this.Canvas_Customized_Generate.Children.Add(borderTitle);

                //底圖
                for (int cell = 0; cell < fanCount; cell++)
                {
                    Image image = new Image();

                    image.Source = this.TryFindResource("ML_Fan_SelectFan") as BitmapImage;
                    image.Stretch = System.Windows.Media.Stretch.Fill;
                    image.Height = 111;
                    image.Width = 111;
                    image.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    image.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    // Cell left edge = 500 + cell * 111; cell 2 starts at 722.
                    image.Margin = new Thickness(leftPoint + cell * 111, TopPoint, 0, 0);

                    this.Canvas_Customized_Generate.Children.Add(image);
                }

                for (int cell = 0; cell < fanCount; cell++)
                {
                    //左上橘片
                    Path path = new Path();
                    // Top, middle and base pieces are offset inside the cell and start hidden; the
                    // load step at the end of this method shows them only for colored segments.
                    path.Style = this.TryFindResource("ML_Style_FanPath_T") as Style;
                    // For cell 0 on the single row the top piece sits at 521.344, 231.222.
                    path.Margin = new Thickness(leftPoint + cell * 111 + 21.344, TopPoint + 15.222, 0, 0);
                    path.Visibility = System.Windows.Visibility.Hidden;

                    this.Canvas_Customized_Generate.Children.Add(path);

                    //右上白片
                    Path path1 = new Path();
                    path1.Style = this.TryFindResource("ML_Style_FanPath_M") as Style;
                    // The middle piece is 21.195 further right and 26.062 lower than the top
                    // piece.
                    path1.Margin = new Thickness(leftPoint + cell * 111 + 21.195 + 21.344, TopPoint + 26.062 + 15.222, 0, 0);
                    path1.Visibility = System.Windows.Visibility.Hidden;

                    this.Canvas_Customized_Generate.Children.Add(path1);
                    //基底藍片
                    Path path2 = new Path();
                    path2.Style = this.TryFindResource("ML_Style_FanPath_B") as Style;
                    // The base piece is 58.666 below the top piece, at the same left offset.
                    path2.Margin = new Thickness(leftPoint + cell * 111 + 21.344, TopPoint + 58.666 + 15.222, 0, 0);
                    path2.Visibility = System.Windows.Visibility.Hidden;

                    this.Canvas_Customized_Generate.Children.Add(path2);
                    //top
                    Rectangle rect = new Rectangle();
                    // Three rectangles of 111 by 37 stacked at +0, +37 and +74 split the 111-pixel
                    // cell into top, middle and bottom hit areas; no Fill or Stroke is set here,
                    // the mouse handlers set them when selecting.
                    rect.Height = 37;
                    rect.Width = 111;
                    rect.StrokeThickness = 4;
                    rect.RadiusX = 10;
                    rect.RadiusY = 10;
                    rect.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    rect.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    rect.Margin = new Thickness(leftPoint + cell * 111, TopPoint, 0, 0);

                    this.Canvas_Customized_Generate.Children.Add(rect);
                    //middle
                    Rectangle rect1 = new Rectangle();
                    rect1.Height = 37;
                    rect1.Width = 111;
                    rect1.StrokeThickness = 4;
                    rect1.RadiusX = 10;
                    rect1.RadiusY = 10;
                    rect1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    rect1.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    rect1.Margin = new Thickness(leftPoint + cell * 111, TopPoint + 37, 0, 0);

                    this.Canvas_Customized_Generate.Children.Add(rect1);
                    //bottom
                    Rectangle rect2 = new Rectangle();
                    rect2.Height = 37;
                    rect2.Width = 111;
                    rect2.StrokeThickness = 4;
                    rect2.RadiusX = 10;
                    rect2.RadiusY = 10;
                    rect2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    rect2.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    rect2.Margin = new Thickness(leftPoint + cell * 111, TopPoint + 74, 0, 0);

                    this.Canvas_Customized_Generate.Children.Add(rect2);

                    // Slot = (port - 1) * 18 + cell * 3 + segment; port 2, cell 1 uses slots 21,
                    // 22 and 23 for top, middle and bottom.
                    this.CustomFans[(port - 1) * 18 + cell * 3].path = path;
                    this.CustomFans[(port - 1) * 18 + cell * 3 + 1].path = path1;
                    this.CustomFans[(port - 1) * 18 + cell * 3 + 2].path = path2;
                    this.CustomFans[(port - 1) * 18 + cell * 3].rect = rect;
                    this.CustomFans[(port - 1) * 18 + cell * 3 + 1].rect = rect1;
                    this.CustomFans[(port - 1) * 18 + cell * 3 + 2].rect = rect2;
                }
            }
            else
            {
                // All-ports layout: one row per supported port among the first four, stacked
                // downward.
                int portCount = 4;
                leftPoint = 500;

                int fanPortCount = 0;
                // Counts supported ports to center the block of rows vertically.
                for (int i = 0; i < portCount; i++)
                {
                    if (blocksFanData.SupportPort[i])
                    {
                        fanPortCount += 1;
                    }
                }

                // Each extra row moves the first row up 55 pixels, about half the 111-pixel row
                // height, so the block stays centered near 271: one port keeps 216, two start at
                // 161, three at 106, four at 51.
                if (fanPortCount.Equals(2))
                {
                    leftPoint = 500;
                    TopPoint = 161;
                }
                else if (fanPortCount.Equals(3))
                {
                    leftPoint = 500;
                    TopPoint = 106;
                }
                else if (fanPortCount.Equals(4))
                {
                    leftPoint = 500;
                    TopPoint = 51;
                }

                // SupportPortIndex is the row being drawn and grows only for supported ports, so
                // skipped ports leave no gap, while fanIndex stays the port number used for
                // CustomFans slots. With ports 1 and 3 supported, port 3 is drawn on row 1 (top
                // 161 + 111 = 272) but still uses slots 36 onward.
                int fanIndex = 0;
                int SupportPortIndex = 0;

                for (fanIndex = 0; fanIndex < portCount; fanIndex++)
                {
                    if (!blocksFanData.SupportPort[fanIndex])
                    {
                        continue;
                    }

                    fanCount = blocksFanData.SupportFanCount[fanIndex];

                    Border borderTitle = new Border();
                    TextBlock textTitle = new TextBlock();
                    string titleKey = "ML_StringLabelPort" + (fanIndex + 1);
                    textTitle.Text = this.TryFindResource(titleKey) as string;
                    textTitle.Style = this.TryFindResource("ML_Style_FanPort_Text") as Style;
                    borderTitle.Width = 350;
                    borderTitle.Height = 111;
                    borderTitle.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    borderTitle.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    // Row top = TopPoint + row * 111.
                    borderTitle.Margin = new Thickness(50, TopPoint + SupportPortIndex * 111, 0, 0);
                    borderTitle.Child = textTitle;
                    this.Canvas_Customized_Generate.Children.Add(borderTitle);

                    //底圖
                    for (int cell = 0; cell < fanCount; cell++)
                    {
                        Image image = new Image();

                        image.Source = this.TryFindResource("ML_Fan_SelectFan") as BitmapImage;
                        image.Stretch = System.Windows.Media.Stretch.Fill;
                        image.Height = 111;
                        image.Width = 111;
                        image.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        image.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        image.Margin = new Thickness(leftPoint + cell * 111, TopPoint + SupportPortIndex * 111, 0, 0);

                        this.Canvas_Customized_Generate.Children.Add(image);
                    }

                    for (int cell = 0; cell < fanCount; cell++)
                    {
                        //左上橘片
                        Path path = new Path();
                        path.Style = this.TryFindResource("ML_Style_FanPath_T") as Style;
                        path.Margin = new Thickness(leftPoint + cell * 111 + 21.344, TopPoint + SupportPortIndex * 111 + 15.222, 0, 0);
                        path.Visibility = System.Windows.Visibility.Hidden;

                        this.Canvas_Customized_Generate.Children.Add(path);

                        //右上白片
                        Path path1 = new Path();
                        path1.Style = this.TryFindResource("ML_Style_FanPath_M") as Style;
                        path1.Margin = new Thickness(leftPoint + cell * 111 + 21.195 + 21.344, TopPoint + SupportPortIndex * 111 + 26.062 + 15.222, 0, 0);
                        path1.Visibility = System.Windows.Visibility.Hidden;

                        this.Canvas_Customized_Generate.Children.Add(path1);
                        //基底藍片
                        Path path2 = new Path();
                        path2.Style = this.TryFindResource("ML_Style_FanPath_B") as Style;
                        path2.Margin = new Thickness(leftPoint + cell * 111 + 21.344, TopPoint + SupportPortIndex * 111 + 58.666 + 15.222, 0, 0);
                        path2.Visibility = System.Windows.Visibility.Hidden;

                        this.Canvas_Customized_Generate.Children.Add(path2);
                        //top
                        Rectangle rect = new Rectangle();
                        rect.Height = 37;
                        rect.Width = 111;
                        rect.StrokeThickness = 4;
                        rect.RadiusX = 10;
                        rect.RadiusY = 10;
                        rect.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        rect.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        rect.Margin = new Thickness(leftPoint + cell * 111, TopPoint + SupportPortIndex * 111, 0, 0);

                        this.Canvas_Customized_Generate.Children.Add(rect);
                        //middle
                        Rectangle rect1 = new Rectangle();
                        rect1.Height = 37;
                        rect1.Width = 111;
                        rect1.StrokeThickness = 4;
                        rect1.RadiusX = 10;
                        rect1.RadiusY = 10;
                        rect1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        rect1.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        rect1.Margin = new Thickness(leftPoint + cell * 111, TopPoint + SupportPortIndex * 111 + 37, 0, 0);

                        this.Canvas_Customized_Generate.Children.Add(rect1);
                        //bottom
                        Rectangle rect2 = new Rectangle();
                        rect2.Height = 37;
                        rect2.Width = 111;
                        rect2.StrokeThickness = 4;
                        rect2.RadiusX = 10;
                        rect2.RadiusY = 10;
                        rect2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        rect2.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        rect2.Margin = new Thickness(leftPoint + cell * 111, TopPoint + SupportPortIndex * 111 + 74, 0, 0);

                        this.Canvas_Customized_Generate.Children.Add(rect2);

                        // Same slot formula as the single-port branch with the 0-based port index,
                        // so a segment keeps its slot whichever layout drew it.
                        this.CustomFans[fanIndex * 18 + cell * 3].path = path;
                        this.CustomFans[fanIndex * 18 + cell * 3 + 1].path = path1;
                        this.CustomFans[fanIndex * 18 + cell * 3 + 2].path = path2;
                        this.CustomFans[fanIndex * 18 + cell * 3].rect = rect;
                        this.CustomFans[fanIndex * 18 + cell * 3 + 1].rect = rect1;
                        this.CustomFans[fanIndex * 18 + cell * 3 + 2].rect = rect2;
                    }

                    SupportPortIndex += 1;
                }
            }

            // The array allocated here is replaced by the deserializer's result; a null result
            // leaves CustomFans as it was.
            Custom_Fan_Setting_Profile[] setting = new Custom_Fan_Setting_Profile[MaxCustomFansNumber];

            setting =
                            CS_CommonAPI.EX_JSON.JSONDeSerializer<Custom_Fan_Setting_Profile[]>(MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.Customize);

            if (setting != null)
            {
                // If the stored array has fewer than 72 entries, or a style index is outside the
                // Style list, the exception ends the loop; the catch ignores it and slots copied
                // so far keep their new values.
                try
                {
                    for (int i = 0; i < MaxCustomFansNumber; i++)
                    {
                        CustomFans[i].style = setting[i].style;
                        CustomFans[i].speed = setting[i].speed;
                        CustomFans[i].brightness = setting[i].brightness;
                        CustomFans[i].direction = setting[i].direction;
                        CustomFans[i].RGBMode = setting[i].RGBMode;
                        CustomFans[i].r1 = setting[i].r1;
                        CustomFans[i].g1 = setting[i].g1;
                        CustomFans[i].b1 = setting[i].b1;
                        CustomFans[i].r2 = setting[i].r2;
                        CustomFans[i].g2 = setting[i].g2;
                        CustomFans[i].b2 = setting[i].b2;
                        CustomFans[i].r3 = setting[i].r3;
                        CustomFans[i].g3 = setting[i].g3;
                        CustomFans[i].b3 = setting[i].b3;
                        CustomFans[i].r4 = setting[i].r4;
                        CustomFans[i].g4 = setting[i].g4;
                        CustomFans[i].b4 = setting[i].b4;
                        // Every slot is reloaded unselected.
                        CustomFans[i].check = false;

                        // The Style lookup uses CurrentPartStartIndex, and a path is colored only
                        // for a non-Off style on a slot drawn in this layout.
                        if (MainData.List_PartItem[MainData.main_window.CurrentPartStartIndex].Style[CustomFans[i].style] != EnumStyle.Off &&
                            CustomFans[i].path != null)
                        {
                            // A first color of 0,0,0 leaves the path hidden; otherwise rainbow
                            // mode shows a fixed color and custom mode shows the stored first
                            // color.
                            if (setting[i].r1 != 0 || setting[i].g1 != 0 || setting[i].b1 != 0)
                            {
                                if (!CustomFans[i].RGBMode)
                                {
                                    CustomFans[i].path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
                                }
                                else
                                {
                                    CustomFans[i].path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(setting[i].r1, setting[i].g1, setting[i].b1));
                                }
                                CustomFans[i].path.Visibility = Visibility.Visible;


                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        #endregion 客制化 狀態

        #region Base UI and Advanced UI

        /// <summary>
        /// Puts the port settings into a usable state without saving: ports with fewer than one fan
        /// are unchecked, at least one port stays on, fan data is created for profiles 1 to 3 when
        /// the current profile has none, the port lists are rewritten while the setup panel is
        /// visible, and the controls are refreshed. Button_Pop_Apply_Click repeats these steps and
        /// also saves.
        /// </summary>
        public void CheckProfileisNull()
        {
            // GetCurrentValue below 1 means no fans on that port, so the port is turned off.
            if (this.FanSet1.GetCurrentValue() < 1)
            {
                this.FanSet1._checkbox.IsChecked = false;
            }

            if (this.FanSet2.GetCurrentValue() < 1)
            {
                this.FanSet2._checkbox.IsChecked = false;
            }

            if (this.FanSet3.GetCurrentValue() < 1)
            {
                this.FanSet3._checkbox.IsChecked = false;
            }

            if (this.FanSet4.GetCurrentValue() < 1)
            {
                this.FanSet4._checkbox.IsChecked = false;
            }

            // Keeps at least one port: if all four are off, port 1 is turned on with one fan.
            if (this.FanSet1._checkbox.IsChecked == false &&
                this.FanSet2._checkbox.IsChecked == false &&
                this.FanSet3._checkbox.IsChecked == false &&
                this.FanSet4._checkbox.IsChecked == false
)
            {
                this.FanSet1._checkbox.IsChecked = true;
                this.FanSet1._slider.Value = 1;
            }

            // Missing data for the current profile creates new data for all three profiles, i = 1
            // to 3 writing ProfileData[0] to ProfileData[2], each with the same ports and counts.
            if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData == null)
            {
                for (int i = 1; i < 4; i++)
                {
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData = new BlocksFanSetting();
                    // DeviceName ties the data to the current part; UpdateUI fills the controls
                    // only when it equals the part's ShowName.
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.DeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName;

                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.isMBSync = false;
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort = new List<bool>();
                    // Entries 0 to 3 follow FanSet1 to FanSet4, read through
                    // MainData.Panel_NormalDevice; a null IsChecked counts as false.
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet1._checkbox.IsChecked == true ? true : false);
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet2._checkbox.IsChecked == true ? true : false);
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet3._checkbox.IsChecked == true ? true : false);
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet4._checkbox.IsChecked == true ? true : false);

                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount = new List<int>();
                    // Slider values are cast to int, dropping any fraction.
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet1._slider.Value);
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet2._slider.Value);
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet3._slider.Value);
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet4._slider.Value);

                    // The selected port starts at the first enabled one; with none checked it
                    // keeps its default.
                    if (this.FanSet1._checkbox.IsChecked == true)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSelectIndex = 0;
                    }
                    else if (this.FanSet2._checkbox.IsChecked == true)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSelectIndex = 1;
                    }
                    else if (this.FanSet3._checkbox.IsChecked == true)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSelectIndex = 2;
                    }
                    else if (this.FanSet4._checkbox.IsChecked == true)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSelectIndex = 3;
                    }

                    // Five PortData entries: 0 to 3 for the single ports and 4 for all ports,
                    // matching the values GetUIPortIndex returns.
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSetting = new List<PortData> { new PortData(), new PortData(), new PortData(), new PortData(), new PortData() };
                    for (int z = 0; z < 5; z++)
                    {
                            // Each port gets one style entry for the part's current
                            // StyleSelectIndex with LEDMode 2 (shown as
                            // RadioButton_Basic_LEDMode3), the four DefaultColor rows, rainbow
                            // mode, the part's first speed and brightness, and direction 1.
                            MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSetting[z].StyleSelectIndex = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].StyleSelectIndex;
                            MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSetting[z].StyleData = new List<StyleSetting_BlocksFan> {
                            new StyleSetting_BlocksFan
                            {
                                StyleIndex = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].StyleSelectIndex,
                                LEDMode = 2,
                                Color = new List<ColorSetting>
                                {
                                    new ColorSetting
                                    {
                                        ColorR = DefaultColor[0,0],
                                        ColorG = DefaultColor[0,1],
                                        ColorB = DefaultColor[0,2],
                                    },
                                    new ColorSetting
                                    {
                                        ColorR = DefaultColor[1,0],
                                        ColorG = DefaultColor[1,1],
                                        ColorB = DefaultColor[1,2],
                                    },   new ColorSetting
                                    {
                                        ColorR = DefaultColor[2,0],
                                        ColorG = DefaultColor[2,1],
                                        ColorB = DefaultColor[2,2],
                                    },   new ColorSetting
                                    {
                                        ColorR = DefaultColor[3,0],
                                        ColorG = DefaultColor[3,1],
                                        ColorB = DefaultColor[3,2],
                                    },

                                },
                                RGBMode = false,
                                Speed = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Speed[0],
                                Brightness = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Brightness[0],
                                Direction = 1,
                            }
                        };
                    }
                }
            }

            // While the setup panel is open, the ports, counts and selected port of profiles 1 to
            // 3 are rewritten from the controls; with no port radio checked, PortSelectIndex keeps
            // its value.
            if (MainData.Panel_NormalDevice.PopSetting.Visibility.Equals(Visibility.Visible))
            {
                for (int i = 1; i < 4; i++)
                {
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort = new List<bool>();
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet1._checkbox.IsChecked == true ? true : false);
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet2._checkbox.IsChecked == true ? true : false);
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet3._checkbox.IsChecked == true ? true : false);
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet4._checkbox.IsChecked == true ? true : false);

                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount = new List<int>();
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet1._slider.Value);
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet2._slider.Value);
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet3._slider.Value);
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet4._slider.Value);

                    // Separate ifs rather than else-if: with one radio of the group checked, only
                    // one of them assigns.
                    if (MainData.Panel_NormalDevice.RadioButton_Port1.IsChecked == true)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSelectIndex = 0;
                    }

                    if (MainData.Panel_NormalDevice.RadioButton_Port2.IsChecked == true)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSelectIndex = 1;
                    }

                    if (MainData.Panel_NormalDevice.RadioButton_Port3.IsChecked == true)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSelectIndex = 2;
                    }

                    if (MainData.Panel_NormalDevice.RadioButton_Port4.IsChecked == true)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSelectIndex = 3;
                    }

                    if (MainData.Panel_NormalDevice.RadioButton_PortAll.IsChecked == true)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSelectIndex = 4;
                    }
                }
            }

            this.GetUIPortIndex();

            // UpdateUI runs with bUpdateUI raised so the handlers of the controls it sets do not
            // save or preview.
            this.bUpdateUI = true;
            this.UpdateUI();
            this.bUpdateUI = false;
        }

        /// <summary>
        /// Confirms the setup panel. It applies the same port rules as CheckProfileisNull, then
        /// either creates and saves data for profiles 1 to 3 (isMasterConfig, when the current
        /// profile had none) or updates and saves only the current profile. It then writes the
        /// total fan count of the enabled ports to the registry and closes the panel.
        /// </summary>
        private void Button_Pop_Apply_Click(object sender, RoutedEventArgs e)
        {
            MainData.LogMessage.WriteErrLog("-EZ120 Button_Pop_Apply_Click");
            bool isMasterConfig = false;

            if (this.FanSet1.GetCurrentValue() < 1)
            {
                this.FanSet1._checkbox.IsChecked = false;
            }

            if (this.FanSet2.GetCurrentValue() < 1)
            {
                this.FanSet2._checkbox.IsChecked = false;
            }

            if (this.FanSet3.GetCurrentValue() < 1)
            {
                this.FanSet3._checkbox.IsChecked = false;
            }

            if (this.FanSet4.GetCurrentValue() < 1)
            {
                this.FanSet4._checkbox.IsChecked = false;
            }

            if (this.FanSet1._checkbox.IsChecked == false &&
                this.FanSet2._checkbox.IsChecked == false &&
                this.FanSet3._checkbox.IsChecked == false &&
                this.FanSet4._checkbox.IsChecked == false
)
            {
                this.FanSet1._checkbox.IsChecked = true;
                this.FanSet1._slider.Value = 1;
            }

            if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData == null)
            {
                // Remembers that the data was just created so both the port rewrite and the save
                // below cover all three profiles.
                isMasterConfig = true;

                for (int i = 1; i < 4; i++)
                {
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData = new BlocksFanSetting();
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.DeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName;
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.isMBSync = false;
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort = new List<bool>();
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet1._checkbox.IsChecked == true ? true : false);
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet2._checkbox.IsChecked == true ? true : false);
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet3._checkbox.IsChecked == true ? true : false);
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet4._checkbox.IsChecked == true ? true : false);

                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount = new List<int>();
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet1._slider.Value);
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet2._slider.Value);
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet3._slider.Value);
                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet4._slider.Value);

                    if (this.FanSet1._checkbox.IsChecked == true)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSelectIndex = 0;
                    }
                    else if (this.FanSet2._checkbox.IsChecked == true)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSelectIndex = 1;
                    }
                    else if (this.FanSet3._checkbox.IsChecked == true)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSelectIndex = 2;
                    }
                    else if (this.FanSet4._checkbox.IsChecked == true)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSelectIndex = 3;
                    }

                    MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSetting = new List<PortData> { new PortData(), new PortData(), new PortData(), new PortData(), new PortData() };
                    for (int z = 0; z < 5; z++)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSetting[z].StyleSelectIndex = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].StyleSelectIndex;
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSetting[z].StyleData = new List<StyleSetting_BlocksFan> {
                            new StyleSetting_BlocksFan
                            {
                                StyleIndex = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].StyleSelectIndex,
                                LEDMode = 2,
                                Color = new List<ColorSetting>
                                {
                                    new ColorSetting
                                    {
                                        ColorR = DefaultColor[0,0],
                                        ColorG = DefaultColor[0,1],
                                        ColorB = DefaultColor[0,2],
                                    },
                                    new ColorSetting
                                    {
                                        ColorR = DefaultColor[1,0],
                                        ColorG = DefaultColor[1,1],
                                        ColorB = DefaultColor[1,2],
                                    },   new ColorSetting
                                    {
                                        ColorR = DefaultColor[2,0],
                                        ColorG = DefaultColor[2,1],
                                        ColorB = DefaultColor[2,2],
                                    },   new ColorSetting
                                    {
                                        ColorR = DefaultColor[3,0],
                                        ColorG = DefaultColor[3,1],
                                        ColorB = DefaultColor[3,2],
                                    },
                                },
                                RGBMode = false,
                                Speed = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Speed[0],
                                Brightness = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Brightness[0],
                                Direction = 1,
                            }
                        };
                    }
                }
            }

            if (MainData.Panel_NormalDevice.PopSetting.Visibility.Equals(Visibility.Visible))
            {
                // Freshly created data goes to every profile; existing data changes only for the
                // current profile, so the other profiles keep their own port setup.
                if (isMasterConfig)
                {
                    for (int i = 1; i < 4; i++)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort = new List<bool>();
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet1._checkbox.IsChecked == true ? true : false);
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet2._checkbox.IsChecked == true ? true : false);
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet3._checkbox.IsChecked == true ? true : false);
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet4._checkbox.IsChecked == true ? true : false);

                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount = new List<int>();
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet1._slider.Value);
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet2._slider.Value);
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet3._slider.Value);
                        MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet4._slider.Value);

                        if (MainData.Panel_NormalDevice.RadioButton_Port1.IsChecked == true)
                        {
                            MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSelectIndex = 0;
                        }

                        if (MainData.Panel_NormalDevice.RadioButton_Port2.IsChecked == true)
                        {
                            MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSelectIndex = 1;
                        }

                        if (MainData.Panel_NormalDevice.RadioButton_Port3.IsChecked == true)
                        {
                            MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSelectIndex = 2;
                        }

                        if (MainData.Panel_NormalDevice.RadioButton_Port4.IsChecked == true)
                        {
                            MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSelectIndex = 3;
                        }

                        if (MainData.Panel_NormalDevice.RadioButton_PortAll.IsChecked == true)
                        {
                            MainData.main_window.profileFunction.profile.ProfileData[i - 1].BlocksFanData.PortSelectIndex = 4;
                        }
                    }
                }
                else
                {
                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.SupportPort = new List<bool>();
                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet1._checkbox.IsChecked == true ? true : false);
                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet2._checkbox.IsChecked == true ? true : false);
                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet3._checkbox.IsChecked == true ? true : false);
                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.SupportPort.Add(MainData.Panel_NormalDevice.FanSet4._checkbox.IsChecked == true ? true : false);

                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.SupportFanCount = new List<int>();
                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet1._slider.Value);
                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet2._slider.Value);
                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet3._slider.Value);
                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.SupportFanCount.Add((int)MainData.Panel_NormalDevice.FanSet4._slider.Value);

                    if (MainData.Panel_NormalDevice.RadioButton_Port1.IsChecked == true)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.PortSelectIndex = 0;
                    }

                    if (MainData.Panel_NormalDevice.RadioButton_Port2.IsChecked == true)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.PortSelectIndex = 1;
                    }

                    if (MainData.Panel_NormalDevice.RadioButton_Port3.IsChecked == true)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.PortSelectIndex = 2;
                    }

                    if (MainData.Panel_NormalDevice.RadioButton_Port4.IsChecked == true)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.PortSelectIndex = 3;
                    }

                    if (MainData.Panel_NormalDevice.RadioButton_PortAll.IsChecked == true)
                    {
                        MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.PortSelectIndex = 4;
                    }
                }
            }

            this.GetUIPortIndex();

            this.bUpdateUI = true;
            this.UpdateUI();
            this.bUpdateUI = false;

            // SaveProfile_BlocksFan takes 1-based profile numbers, so the loop saves profiles 1, 2
            // and 3.
            if (isMasterConfig)
            {
                for (int i = 1; i < 4; i++)
                {
                    MainData.main_window.profileFunction.SaveProfile_BlocksFan(i);
                }
            }
            else
            {
                MainData.main_window.profileFunction.SaveProfile_BlocksFan(MainData.main_window.CurrentProfileIndex);
            }

            // Sum of fan counts over enabled ports: SupportPort [true, false, true, false] with
            // SupportFanCount [3, 2, 4, 1] gives 3 + 4 = 7, written as "7". The loop follows
            // SupportPort.Count, so SupportFanCount needs at least as many entries.
            int Inven = 0;
            for (int i = 0; i < MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.SupportPort.Count; i++)
            {
                if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.SupportPort[i])
                {
                    Inven += MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.SupportFanCount[i];
                }
            }
            MainData.SetRegKey("LED", "CubeFanCount", Inven.ToString(), Microsoft.Win32.RegistryValueKind.String);

            // The panel is closed only after the data is saved and the count written.
            PopSetting.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// 判斷 port
        /// </summary>
        /// <returns></returns>
        public int GetUIPortIndex()
        {
            // Returns the first checked port radio as 0 to 3, 4 for all ports, or 0 when none is
            // checked; only IsChecked is read, not visibility.
            if (this.RadioButton_Port1.IsChecked == true)
            {
                return 0;
            }
            else if (this.RadioButton_Port2.IsChecked == true)
            {
                return 1;
            }
            else if (this.RadioButton_Port3.IsChecked == true)
            {
                return 2;
            }
            else if (this.RadioButton_Port4.IsChecked == true)
            {
                return 3;
            }
            else if (this.RadioButton_PortAll.IsChecked == true)
            {
                return 4;
            }

            return 0;

        }

        /// <summary>
        /// 更新用戶組件設定值
        /// </summary>
        public void UpdateUI(int currentPort = -1)
        {
            // Fills the setup and style controls from the stored data of the current profile. The
            // method finds the stored style entry whose StyleIndex equals the port's
            // StyleSelectIndex and does nothing more unless DeviceName equals the current part's
            // ShowName. Any exception, for example no matching entry (index -1) or lists shorter
            // than four, is logged and the remaining controls keep their old values.
            BlocksFanSetting currentData;
            try
            {
                if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                    .BlocksFanData != null)
                {
                    currentData = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData;

                    // Default only; it is replaced before use whenever the DeviceName check
                    // passes.
                    EnumStyle style = EnumStyle.Off;

                    if (currentPort == -1)
                    {
                        // -1 takes the stored port.
                        currentPort = currentData.PortSelectIndex;
                    }

                    // FindIndex returns -1 when no entry has the selected StyleIndex; the lookup
                    // below then throws and the catch logs it.
                    int styleIndex =
                        currentData
                            .PortSetting[currentPort].StyleData.FindIndex(
                            x => x.StyleIndex.Equals(currentData.PortSetting[currentPort].StyleSelectIndex));

                    // Data created for a different part leaves the controls unchanged.
                    if (currentData.DeviceName == MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName)
                    {
                        // StyleIndex is a position in the part's Style list, turned into the
                        // EnumStyle value here.
                        style = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style[currentData.PortSetting[currentPort].StyleData[styleIndex]
                            .StyleIndex];

                        if (currentData.SupportPort[0].Equals(true))
                        {
                            this.FanSet1._checkbox.IsChecked = true;
                        }
                        else
                        {
                            this.FanSet1._checkbox.IsChecked = false;
                        }

                        if (currentData.SupportPort[1].Equals(true))
                        {
                            this.FanSet2._checkbox.IsChecked = true;
                        }
                        else
                        {
                            this.FanSet2._checkbox.IsChecked = false;
                        }

                        if (currentData.SupportPort[2].Equals(true))
                        {
                            this.FanSet3._checkbox.IsChecked = true;
                        }
                        else
                        {
                            this.FanSet3._checkbox.IsChecked = false;
                        }

                        if (currentData.SupportPort[3].Equals(true))
                        {
                            this.FanSet4._checkbox.IsChecked = true;
                        }
                        else
                        {
                            this.FanSet4._checkbox.IsChecked = false;
                        }

                        // Counts go straight to the FanSet sliders; the checkboxes above were set
                        // from SupportPort.
                        this.FanSet1._slider.Value = currentData.SupportFanCount[0];
                        this.FanSet2._slider.Value = currentData.SupportFanCount[1];
                        this.FanSet3._slider.Value = currentData.SupportFanCount[2];
                        this.FanSet4._slider.Value = currentData.SupportFanCount[3];

                        // Only enabled ports get a visible port radio, and the all-ports radio
                        // appears only with two or more.
                        int portCount = 0;

                        if (this.FanSet1._checkbox.IsChecked == true)
                        {
                            this.RadioButton_Port1.Visibility = System.Windows.Visibility.Visible;
                            portCount += 1;
                        }
                        else
                        {
                            this.RadioButton_Port1.Visibility = System.Windows.Visibility.Collapsed;
                        }

                        if (this.FanSet2._checkbox.IsChecked == true)
                        {
                            this.RadioButton_Port2.Visibility = System.Windows.Visibility.Visible;
                            portCount += 1;
                        }
                        else
                        {
                            this.RadioButton_Port2.Visibility = System.Windows.Visibility.Collapsed;
                        }

                        if (this.FanSet3._checkbox.IsChecked == true)
                        {
                            this.RadioButton_Port3.Visibility = System.Windows.Visibility.Visible;
                            portCount += 1;
                        }
                        else
                        {
                            this.RadioButton_Port3.Visibility = System.Windows.Visibility.Collapsed;
                        }

                        if (this.FanSet4._checkbox.IsChecked == true)
                        {
                            this.RadioButton_Port4.Visibility = System.Windows.Visibility.Visible;
                            portCount += 1;
                        }
                        else
                        {
                            this.RadioButton_Port4.Visibility = System.Windows.Visibility.Collapsed;
                        }

                        if (portCount > 1)
                        {
                            this.RadioButton_PortAll.Visibility = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            this.RadioButton_PortAll.Visibility = System.Windows.Visibility.Collapsed;
                        }

                        // Keeps the requested port if its radio is visible, otherwise falls back
                        // to the first visible single-port radio; port 0 always takes the
                        // fallback. Example: currentPort 4 with only port 2 enabled hides the
                        // all-ports radio, so port 2 is checked.
                        if (currentPort == 1 && this.RadioButton_Port2.Visibility.Equals(Visibility.Visible))
                        {
                            this.RadioButton_Port2.IsChecked = true;
                        }
                        else if (currentPort == 2 && this.RadioButton_Port3.Visibility.Equals(Visibility.Visible))
                        {
                            this.RadioButton_Port3.IsChecked = true;
                        }
                        else if (currentPort == 3 && this.RadioButton_Port4.Visibility.Equals(Visibility.Visible))
                        {
                            this.RadioButton_Port4.IsChecked = true;
                        }
                        else if (currentPort == 4 && this.RadioButton_PortAll.Visibility.Equals(Visibility.Visible))
                        {
                            this.RadioButton_PortAll.IsChecked = true;
                        }
                        else if (this.RadioButton_Port1.Visibility.Equals(Visibility.Visible))
                        {
                            this.RadioButton_Port1.IsChecked = true;
                        }
                        else if (this.RadioButton_Port2.Visibility.Equals(Visibility.Visible))
                        {
                            this.RadioButton_Port2.IsChecked = true;
                        }
                        else if (this.RadioButton_Port3.Visibility.Equals(Visibility.Visible))
                        {
                            this.RadioButton_Port3.IsChecked = true;
                        }
                        else if (this.RadioButton_Port4.Visibility.Equals(Visibility.Visible))
                        {
                            this.RadioButton_Port4.IsChecked = true;
                        }

                        // The mask is shown exactly when isMBSync is set.
                        this.MBSyncCheck.IsChecked = currentData.isMBSync ? true : false;
                        this.MBSyncMask.Visibility = currentData.isMBSync ? Visibility.Visible : Visibility.Collapsed;

                        // UpdateUIbyStyle must run after the port radio is set, because it reads
                        // the port through GetUIPortIndex.
                        this.bCanPreview = false;
                        this.UpdateUIbyStyle(style.ToString());
                        this.bCanPreview = true;
                    }
                }
            }
            catch (Exception e)
            {
                MainData.LogMessage.WriteErrLog("UpdateUI Error " + e.ToString());
            }
        }


        /// <summary>
        /// Shows the controls an effect uses and loads its stored values. The first switch clears
        /// every button Tag, tags the button whose Content equals styleName and sets visibility:
        /// NoAnimation shows color 1 and brightness; Breathing adds color 2 and speed; ColorCycle
        /// shows four colors, brightness and speed; Wave adds direction; Customize and Off hide all
        /// of them. The second switch reads the StyleData of the port from GetUIPortIndex.
        /// Visibility and values change only when a matching button exists.
        /// </summary>
        private void UpdateUIbyStyle(string styleName)
        {
            try
            {
                foreach (Button _Button in wrapPanel_NormalDevice_Basic.Children.OfType<Button>())
                {
                    _Button.Tag = string.Empty;
                }

                // styleName must be an EnumStyle name; other text leaves every Tag empty and
                // changes nothing else.
                switch (styleName.ToString())
                {
                    case "NoAnimation":
                        {
                            foreach (Button _Button in wrapPanel_NormalDevice_Basic.Children.OfType<Button>())
                            {
                                if (_Button.Content.ToString() == EnumStyle.NoAnimation.ToString())
                                {
                                    _Button.Tag = "IsChecked";
                                    // Visibility is set inside the loop, so a part without this
                                    // button keeps the previous layout; the break leaves only the
                                    // foreach.
                                    this.Grid_LEDMode.Visibility = Visibility.Visible;
                                    this.Grid_ColorSetting_Advanced.Visibility = Visibility.Visible;
                                    this.RadioButton_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                                    this.image_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                                    this.RadioButton_ColorSetting_chx_Custom.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color1.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color2.Visibility = Visibility.Collapsed;
                                    this.CheckBox_ColorSetting_Color3.Visibility = Visibility.Collapsed;
                                    this.CheckBox_ColorSetting_Color4.Visibility = Visibility.Collapsed;
                                    this.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                    this.Grid_LightSpeed_Basic.Visibility = Visibility.Collapsed;
                                    this.Grid_LightSpeed_Advanced.Visibility = Visibility.Collapsed;
                                    this.Grid_Direction.Visibility = Visibility.Collapsed;
                                    break;
                                }
                            }
                            break;
                        }
                    case "Breathing":
                        {
                            #region Breathing

                            foreach (Button _Button in wrapPanel_NormalDevice_Basic.Children.OfType<Button>())
                            {
                                if (_Button.Content.ToString() == EnumStyle.Breathing.ToString())
                                {
                                    _Button.Tag = "IsChecked";
                                    this.Grid_LEDMode.Visibility = Visibility.Visible;
                                    this.Grid_ColorSetting_Advanced.Visibility = Visibility.Visible;
                                    this.RadioButton_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                                    this.image_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                                    this.RadioButton_ColorSetting_chx_Custom.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color1.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color2.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color3.Visibility = Visibility.Collapsed;
                                    this.CheckBox_ColorSetting_Color4.Visibility = Visibility.Collapsed;
                                    this.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                    this.Grid_LightSpeed_Basic.Visibility = Visibility.Collapsed;
                                    this.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                    this.Grid_Direction.Visibility = Visibility.Collapsed;
                                    break;
                                }
                            }
                            #endregion
                            break;
                        }
                    case "ColorCycle":
                        {
                            #region ColorCycle
                            foreach (Button _Button in wrapPanel_NormalDevice_Basic.Children.OfType<Button>())
                            {
                                if (_Button.Content.ToString() == EnumStyle.ColorCycle.ToString())
                                {
                                    _Button.Tag = "IsChecked";
                                    this.Grid_LEDMode.Visibility = Visibility.Visible;
                                    this.Grid_ColorSetting_Advanced.Visibility = Visibility.Visible;
                                    this.RadioButton_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                                    this.image_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                                    this.RadioButton_ColorSetting_chx_Custom.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color1.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color2.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color3.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color4.Visibility = Visibility.Visible;

                                    this.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                    this.Grid_LightSpeed_Basic.Visibility = Visibility.Collapsed;
                                    this.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                    this.Grid_Direction.Visibility = Visibility.Collapsed;
                                    break;
                                }
                            }
                            #endregion
                            break;
                        }
                    case "Wave":
                        {
                            #region Wave
                            foreach (Button _Button in wrapPanel_NormalDevice_Basic.Children.OfType<Button>())
                            {
                                if (_Button.Content.ToString() == EnumStyle.Wave.ToString())
                                {
                                    _Button.Tag = "IsChecked";
                                    this.Grid_LEDMode.Visibility = Visibility.Visible;
                                    this.Grid_ColorSetting_Advanced.Visibility = Visibility.Visible;
                                    this.RadioButton_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                                    this.image_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                                    this.RadioButton_ColorSetting_chx_Custom.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color1.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color2.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color3.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color4.Visibility = Visibility.Visible;
                                    this.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                    this.Grid_LightSpeed_Basic.Visibility = Visibility.Collapsed;
                                    this.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                    this.Grid_Direction.Visibility = Visibility.Visible;
                                    break;
                                }
                            }
                            #endregion
                            break;
                        }
                    case "Customize":
                        {
                            #region Customize
                            foreach (Button _Button in wrapPanel_NormalDevice_Basic.Children.OfType<Button>())
                            {
                                if (_Button.Content.ToString() == EnumStyle.Customize.ToString())
                                {
                                    _Button.Tag = "IsChecked";
                                    this.Grid_LEDMode.Visibility = Visibility.Collapsed;
                                    this.Grid_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
                                    this.Grid_Brightness_Advanced.Visibility = Visibility.Collapsed;
                                    this.Grid_LightSpeed_Basic.Visibility = Visibility.Collapsed;
                                    this.Grid_LightSpeed_Advanced.Visibility = Visibility.Collapsed;
                                    this.Grid_Direction.Visibility = Visibility.Collapsed;
                                    break;
                                }
                            }
                            #endregion
                            break;
                        }
                    case "Off":
                        {
                            #region Off
                            foreach (Button _Button in wrapPanel_NormalDevice_Basic.Children.OfType<Button>())
                            {
                                if (_Button.Content.ToString() == EnumStyle.Off.ToString())
                                {
                                    _Button.Tag = "IsChecked";
                                    this.Grid_LEDMode.Visibility = Visibility.Collapsed;
                                    this.Grid_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
                                    this.Grid_Brightness_Advanced.Visibility = Visibility.Collapsed;
                                    this.Grid_LightSpeed_Basic.Visibility = Visibility.Collapsed;
                                    this.Grid_LightSpeed_Advanced.Visibility = Visibility.Collapsed;
                                    this.Grid_Direction.Visibility = Visibility.Collapsed;
                                    break;
                                }
                            }

                            #endregion
                            break;
                        }
                }

                // Read again here rather than passed in, so the port comes from the radio buttons,
                // which UpdateUI sets before calling this.
                var currentData = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                    .BlocksFanData;

                int currentPort = this.GetUIPortIndex();

                List<StyleSetting_BlocksFan> listStyleData;

                // PortSetting index 0 to 3 is a single port and 4 is all ports.
                listStyleData = currentData.PortSetting[currentPort].StyleData;

                switch (styleName.ToString())
                {
                    case "NoAnimation":
                        {
                            foreach (Button _Button in wrapPanel_NormalDevice_Basic.Children.OfType<Button>())
                            {
                                if (_Button.Content.ToString() == EnumStyle.NoAnimation.ToString())
                                {

                                    // Stored style entries are keyed by the effect's position in
                                    // the part's Style list, so that position is looked up by name
                                    // first.
                                    int EffectIndex =
                                    MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style.FindIndex(
                                        x => x.ToString() == "NoAnimation");

                                    int styleIndex = listStyleData.FindIndex(x => x.StyleIndex == EffectIndex);
                                    // No stored entry for this effect: show defaults, LED mode
                                    // radio 3, rainbow, DefaultColor row 0 and the part's first
                                    // brightness.
                                    if (styleIndex == -1)
                                    {
                                        this.RadioButton_Basic_LEDMode3.IsChecked = true;

                                        this.RadioButton_ColorSetting_Rainbow.IsChecked = true;

                                        this.CheckBox_ColorSetting_Color1.Background =
                                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, DefaultColor[0, 0], DefaultColor[0, 1], DefaultColor[0, 2]));

                                        this.Slider_Brightness_Advanced._slider.Value =
                                            MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Brightness[0];


                                        break;
                                    }

                                    // LEDMode 1 to 4 checks radios 2 to 5; any other value, such
                                    // as 0, checks radio 1.
                                    if (listStyleData[styleIndex].LEDMode.Equals(1))
                                    {
                                        this.RadioButton_Basic_LEDMode2.IsChecked = true;
                                    }
                                    else if (listStyleData[styleIndex].LEDMode.Equals(2))
                                    {
                                        this.RadioButton_Basic_LEDMode3.IsChecked = true;
                                    }
                                    else if (listStyleData[styleIndex].LEDMode.Equals(3))
                                    {
                                        this.RadioButton_Basic_LEDMode4.IsChecked = true;
                                    }
                                    else if (listStyleData[styleIndex].LEDMode.Equals(4))
                                    {
                                        this.RadioButton_Basic_LEDMode5.IsChecked = true;
                                    }
                                    else
                                    {
                                        this.RadioButton_Basic_LEDMode1.IsChecked = true;
                                    }

                                    // RGBMode false means rainbow; true means the custom colors.
                                    if (!listStyleData[styleIndex].RGBMode)
                                    {
                                        this.RadioButton_ColorSetting_Rainbow.IsChecked = true;
                                        this.RadioButton_ColorSetting_chx_Custom.IsChecked = false;
                                    }
                                    else
                                    {
                                        this.RadioButton_ColorSetting_chx_Custom.IsChecked = true;
                                        this.RadioButton_ColorSetting_Rainbow.IsChecked = false;
                                    }

                                    // Color components are cast to byte for the brush, and alpha
                                    // is fixed at 255, which CheckBox_ColorSetting_Color_Checked
                                    // requires before it opens the palette.
                                    this.CheckBox_ColorSetting_Color1.Background =
                                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)listStyleData[styleIndex].Color[0].ColorR, (byte)listStyleData[styleIndex].Color[0].ColorG, (byte)listStyleData[styleIndex].Color[0].ColorB));


                                    // The slider coerces the value into its 1 to 5 range.
                                    this.Slider_Brightness_Advanced._slider.Value =
                                        listStyleData[styleIndex].Brightness;
                                    break;
                                }
                            }
                            break;
                        }
                    case "Breathing":
                        {
                            #region Breathing
                            foreach (Button _Button in wrapPanel_NormalDevice_Basic.Children.OfType<Button>())
                            {
                                if (_Button.Content.ToString() == EnumStyle.Breathing.ToString())
                                {
                                    int EffectIndex =
                                    MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style.FindIndex(
                                        x => x.ToString() == "Breathing");

                                    // Same lookup for Breathing, which also loads color 2 and
                                    // speed.
                                    int styleIndex = listStyleData.FindIndex(x => x.StyleIndex == EffectIndex);
                                    // Defaults for Breathing add DefaultColor row 1 and the part's
                                    // first speed.
                                    if (styleIndex == -1)
                                    {
                                        this.RadioButton_Basic_LEDMode3.IsChecked = true;

                                        this.RadioButton_ColorSetting_Rainbow.IsChecked = true;

                                        this.CheckBox_ColorSetting_Color1.Background =
                                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, DefaultColor[0, 0], DefaultColor[0, 1], DefaultColor[0, 2]));

                                        this.CheckBox_ColorSetting_Color2.Background =
                                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, DefaultColor[1, 0], DefaultColor[1, 1], DefaultColor[1, 2]));

                                        this.Slider_Brightness_Advanced._slider.Value =
                                            MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Brightness[0];

                                        this.Slider_LightSpeed_Advanced._slider.Value =
                                            MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Speed[0];

                                        break;
                                    }

                                    if (listStyleData[styleIndex].LEDMode.Equals(1))
                                    {
                                        this.RadioButton_Basic_LEDMode2.IsChecked = true;
                                    }
                                    else if (listStyleData[styleIndex].LEDMode.Equals(2))
                                    {
                                        this.RadioButton_Basic_LEDMode3.IsChecked = true;
                                    }
                                    else if (listStyleData[styleIndex].LEDMode.Equals(3))
                                    {
                                        this.RadioButton_Basic_LEDMode4.IsChecked = true;
                                    }
                                    else if (listStyleData[styleIndex].LEDMode.Equals(4))
                                    {
                                        this.RadioButton_Basic_LEDMode5.IsChecked = true;
                                    }
                                    else
                                    {
                                        this.RadioButton_Basic_LEDMode1.IsChecked = true;
                                    }

                                    if (!listStyleData[styleIndex].RGBMode)
                                    {
                                        this.RadioButton_ColorSetting_Rainbow.IsChecked = true;
                                        this.RadioButton_ColorSetting_chx_Custom.IsChecked = false;
                                    }
                                    else
                                    {
                                        this.RadioButton_ColorSetting_chx_Custom.IsChecked = true;
                                        this.RadioButton_ColorSetting_Rainbow.IsChecked = false;
                                    }

                                    this.CheckBox_ColorSetting_Color1.Background =
    new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)listStyleData[styleIndex].Color[0].ColorR, (byte)listStyleData[styleIndex].Color[0].ColorG, (byte)listStyleData[styleIndex].Color[0].ColorB));
                                    this.CheckBox_ColorSetting_Color2.Background =
new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)listStyleData[styleIndex].Color[1].ColorR, (byte)listStyleData[styleIndex].Color[1].ColorG, (byte)listStyleData[styleIndex].Color[1].ColorB));


                                    this.Slider_Brightness_Advanced._slider.Value =
                                        listStyleData[styleIndex].Brightness;

                                    this.Slider_LightSpeed_Advanced._slider.Value =
                                        listStyleData[styleIndex].Speed;

                                    break;
                                }
                            }
                            #endregion
                            break;
                        }
                    case "ColorCycle":
                        {
                            #region ColorCycle
                            foreach (Button _Button in wrapPanel_NormalDevice_Basic.Children.OfType<Button>())
                            {
                                if (_Button.Content.ToString() == EnumStyle.ColorCycle.ToString())
                                {
                                    int EffectIndex =
                                    MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style.FindIndex(
                                        x => x.ToString() == "ColorCycle");

                                    // ColorCycle loads all four colors, with all four DefaultColor
                                    // rows when no entry is stored.
                                    int styleIndex = listStyleData.FindIndex(x => x.StyleIndex == EffectIndex);
                                    if (styleIndex == -1)
                                    {
                                        this.RadioButton_Basic_LEDMode3.IsChecked = true;

                                        this.RadioButton_ColorSetting_Rainbow.IsChecked = true;

                                        this.CheckBox_ColorSetting_Color1.Background =
                                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, DefaultColor[0, 0], DefaultColor[0, 1], DefaultColor[0, 2]));

                                        this.CheckBox_ColorSetting_Color2.Background =
                                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, DefaultColor[1, 0], DefaultColor[1, 1], DefaultColor[1, 2]));

                                        this.CheckBox_ColorSetting_Color3.Background =
                                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, DefaultColor[2, 0], DefaultColor[2, 1], DefaultColor[2, 2]));

                                        this.CheckBox_ColorSetting_Color4.Background =
                                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, DefaultColor[3, 0], DefaultColor[3, 1], DefaultColor[3, 2]));

                                        this.Slider_Brightness_Advanced._slider.Value =
                                            MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Brightness[0];

                                        this.Slider_LightSpeed_Advanced._slider.Value =
                                            MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Speed[0];

                                        break;
                                    }

                                    if (listStyleData[styleIndex].LEDMode.Equals(1))
                                    {
                                        this.RadioButton_Basic_LEDMode2.IsChecked = true;
                                    }
                                    else if (listStyleData[styleIndex].LEDMode.Equals(2))
                                    {
                                        this.RadioButton_Basic_LEDMode3.IsChecked = true;
                                    }
                                    else if (listStyleData[styleIndex].LEDMode.Equals(3))
                                    {
                                        this.RadioButton_Basic_LEDMode4.IsChecked = true;
                                    }
                                    else if (listStyleData[styleIndex].LEDMode.Equals(4))
                                    {
                                        this.RadioButton_Basic_LEDMode5.IsChecked = true;
                                    }
                                    else
                                    {
                                        this.RadioButton_Basic_LEDMode1.IsChecked = true;
                                    }

                                    if (!listStyleData[styleIndex].RGBMode)
                                    {
                                        this.RadioButton_ColorSetting_Rainbow.IsChecked = true;
                                        this.RadioButton_ColorSetting_chx_Custom.IsChecked = false;
                                    }
                                    else
                                    {
                                        this.RadioButton_ColorSetting_chx_Custom.IsChecked = true;
                                        this.RadioButton_ColorSetting_Rainbow.IsChecked = false;
                                    }

                                    this.CheckBox_ColorSetting_Color1.Background =
                                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)listStyleData[styleIndex].Color[0].ColorR, (byte)listStyleData[styleIndex].Color[0].ColorG, (byte)listStyleData[styleIndex].Color[0].ColorB));
                                    this.CheckBox_ColorSetting_Color2.Background =
                                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)listStyleData[styleIndex].Color[1].ColorR, (byte)listStyleData[styleIndex].Color[1].ColorG, (byte)listStyleData[styleIndex].Color[1].ColorB));
                                    this.CheckBox_ColorSetting_Color3.Background =
                                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)listStyleData[styleIndex].Color[2].ColorR, (byte)listStyleData[styleIndex].Color[2].ColorG, (byte)listStyleData[styleIndex].Color[2].ColorB));
                                    this.CheckBox_ColorSetting_Color4.Background =
                                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)listStyleData[styleIndex].Color[3].ColorR, (byte)listStyleData[styleIndex].Color[3].ColorG, (byte)listStyleData[styleIndex].Color[3].ColorB));


                                    this.Slider_Brightness_Advanced._slider.Value =
                                        listStyleData[styleIndex].Brightness;

                                    this.Slider_LightSpeed_Advanced._slider.Value =
                                        listStyleData[styleIndex].Speed;

                                    break;
                                }
                            }
                            #endregion
                            break;
                        }
                    case "Wave":
                        {
                            #region Wave
                            foreach (Button _Button in wrapPanel_NormalDevice_Basic.Children.OfType<Button>())
                            {
                                if (_Button.Content.ToString() == EnumStyle.Wave.ToString())
                                {
                                    int EffectIndex =
                                    MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style.FindIndex(
                                        x => x.ToString() == "Wave");

                                    // Wave adds direction to the ColorCycle values.
                                    int styleIndex = listStyleData.FindIndex(x => x.StyleIndex == EffectIndex);
                                    if (styleIndex == -1)
                                    {
                                        this.RadioButton_Basic_LEDMode3.IsChecked = true;

                                        this.RadioButton_ColorSetting_Rainbow.IsChecked = true;

                                        this.CheckBox_ColorSetting_Color1.Background =
                                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, DefaultColor[0, 0], DefaultColor[0, 1], DefaultColor[0, 2]));

                                        this.CheckBox_ColorSetting_Color2.Background =
                                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, DefaultColor[1, 0], DefaultColor[1, 1], DefaultColor[1, 2]));

                                        this.CheckBox_ColorSetting_Color3.Background =
                                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, DefaultColor[2, 0], DefaultColor[2, 1], DefaultColor[2, 2]));

                                        this.CheckBox_ColorSetting_Color4.Background =
                                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, DefaultColor[3, 0], DefaultColor[3, 1], DefaultColor[3, 2]));

                                        this.Slider_Brightness_Advanced._slider.Value =
                                            MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Brightness[0];

                                        this.Slider_LightSpeed_Advanced._slider.Value =
                                            MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Speed[0];

                                        // The default direction for Wave is left.
                                        this.RadioButton_Basic_left.IsChecked = true;

                                        break;
                                    }

                                    if (listStyleData[styleIndex].LEDMode.Equals(1))
                                    {
                                        this.RadioButton_Basic_LEDMode2.IsChecked = true;
                                    }
                                    else if (listStyleData[styleIndex].LEDMode.Equals(2))
                                    {
                                        this.RadioButton_Basic_LEDMode3.IsChecked = true;
                                    }
                                    else if (listStyleData[styleIndex].LEDMode.Equals(3))
                                    {
                                        this.RadioButton_Basic_LEDMode4.IsChecked = true;
                                    }
                                    else if (listStyleData[styleIndex].LEDMode.Equals(4))
                                    {
                                        this.RadioButton_Basic_LEDMode5.IsChecked = true;
                                    }
                                    else
                                    {
                                        this.RadioButton_Basic_LEDMode1.IsChecked = true;
                                    }

                                    if (!listStyleData[styleIndex].RGBMode)
                                    {
                                        this.RadioButton_ColorSetting_Rainbow.IsChecked = true;
                                        this.RadioButton_ColorSetting_chx_Custom.IsChecked = false;
                                    }
                                    else
                                    {
                                        this.RadioButton_ColorSetting_chx_Custom.IsChecked = true;
                                        this.RadioButton_ColorSetting_Rainbow.IsChecked = false;
                                    }

                                    this.CheckBox_ColorSetting_Color1.Background =
                                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)listStyleData[styleIndex].Color[0].ColorR, (byte)listStyleData[styleIndex].Color[0].ColorG, (byte)listStyleData[styleIndex].Color[0].ColorB));
                                    this.CheckBox_ColorSetting_Color2.Background =
                                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)listStyleData[styleIndex].Color[1].ColorR, (byte)listStyleData[styleIndex].Color[1].ColorG, (byte)listStyleData[styleIndex].Color[1].ColorB));
                                    this.CheckBox_ColorSetting_Color3.Background =
                                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)listStyleData[styleIndex].Color[2].ColorR, (byte)listStyleData[styleIndex].Color[2].ColorG, (byte)listStyleData[styleIndex].Color[2].ColorB));
                                    this.CheckBox_ColorSetting_Color4.Background =
                                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)listStyleData[styleIndex].Color[3].ColorR, (byte)listStyleData[styleIndex].Color[3].ColorG, (byte)listStyleData[styleIndex].Color[3].ColorB));


                                    this.Slider_Brightness_Advanced._slider.Value =
                                        listStyleData[styleIndex].Brightness;

                                    this.Slider_LightSpeed_Advanced._slider.Value =
                                        listStyleData[styleIndex].Speed;

                                    // Direction 0 checks right; any other value checks left.
                                    if (listStyleData[styleIndex].Direction.Equals(0))
                                    {
                                        this.RadioButton_Basic_right.IsChecked = true;
                                    }
                                    else
                                    {
                                        this.RadioButton_Basic_left.IsChecked = true;
                                    }

                                    break;
                                }
                            }
                            #endregion
                            break;
                        }
                    // Customize and Off store no values, so nothing is loaded for them.
                    case "Customize":
                        {
                            foreach (Button _Button in wrapPanel_NormalDevice_Basic.Children.OfType<Button>())
                            {
                                if (_Button.Content.ToString() == EnumStyle.Customize.ToString())
                                {
                                    break;
                                }
                            }
                            break;
                        }
                    case "Off":
                        {
                            foreach (Button _Button in wrapPanel_NormalDevice_Basic.Children.OfType<Button>())
                            {
                                if (_Button.Content.ToString() == EnumStyle.Off.ToString())
                                {
                                    break;
                                }
                            }
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                // Errors such as a missing PortSetting entry or a short Color list are logged;
                // controls set before the error keep their new values.
                MainData.LogMessage.WriteErrLog("UpdateUIbyStyle Error " + e.ToString());
            }
        }

        /// <summary>
        /// 基本模式套用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            // Apply: runs Update_Customized_Setting, returns to the basic view, saves the current
            // profile, refreshes the controls, clears the modified flag and asks the main UI to
            // unlock. It then sends usage info, stores the current page in the registry,
            // disconnects sync, marks the part as having an LED effect with the applied style
            // index, and saves the device profile. MBSyncCheck_Click also runs it.
            MainData.LogMessage.WriteErrLog("-EZ120 Button_Apply_Click");
            this.Update_Customized_Setting();

            this.DeviceShowName.Visibility = Visibility.Visible;
            this.spRB_Port.Visibility = Visibility.Visible;
            this.scrollViewer_NormalDevice_Basic.Visibility = Visibility.Visible;
            this.Grid_Customized.Visibility = Visibility.Collapsed;
            this.CustomTitle.Visibility = Visibility.Collapsed;

            // Saved before UpdateUI so the controls are refilled from what was just stored.
            MainData.main_window.profileFunction.SaveProfile_BlocksFan(MainData.main_window.CurrentProfileIndex);

            this.bUpdateUI = true;

            this.UpdateUI();

            this.bUpdateUI = false;

            // Clearing the flag before the unlock command lets RadioButton_Port_Checked accept
            // port changes directly again.
            DataCenter.bModified_PerKey = false;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_ML);



            var currentData = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                    .BlocksFanData;

            // The applied port is the stored PortSelectIndex, not the checked radio.
            int currentPort = currentData.PortSelectIndex;
            int styleIndex =
                currentData
                    .PortSetting[currentPort].StyleData.FindIndex(
                    x => x.StyleIndex.Equals(currentData.PortSetting[currentPort].StyleSelectIndex));


            // Used only when CurrentPartTag is not empty; nothing is sent otherwise.
            string BtnName = "Unknow";
            if (!string.IsNullOrEmpty(MainData.main_window.CurrentPartTag))
            {
                // The name starts as the first '|' field of the tag with its first 13 characters
                // dropped.
                BtnName = MainData.main_window.CurrentPartTag.Split('|')[0].Substring(13);
                try
                {
                    string DeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName;

                    // An entry index of -1 or a StyleText list too short for EffectIndex throws
                    // here, and the empty catch skips sending the info.
                    int EffectIndex = currentData.PortSetting[currentPort].StyleData[styleIndex].StyleIndex;
                    string EffectName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].StyleText[EffectIndex];

                    BtnName += "_" + DeviceName + "_" + EffectName;
                    MainData.Send_CollectInfo("Apply_" + BtnName);
                }
                catch
                { }
            }
            // The page is stored both under one shared value and per profile, for example
            // "CurrentPartPageP2" for profile 2.
            MainData.SetRegKey("LED", "CurrentPartPage", MainData.main_window.CurrentPartTag, Microsoft.Win32.RegistryValueKind.String);
            string key = "CurrentPartPageP" + MainData.main_window.CurrentProfileIndex.ToString();
            MainData.SetRegKey("LED", key, MainData.main_window.CurrentPartTag, Microsoft.Win32.RegistryValueKind.String);

            MainData.main_window.DisconnectAllSync();


            // Seeded from a fresh GUID's hash so instances created in quick succession get
            // different sequences; Next(0, 255) excludes its upper bound, so each value is 0 to
            // 254.
            Random random = new Random(Guid.NewGuid().GetHashCode());
            MainData.List_PartItem[MainData.main_window.CurrentPartIndex].LEDEffect = true;
            MainData.List_PartItem[MainData.main_window.CurrentPartIndex].StyleSelectIndex = currentData.PortSetting[currentPort].StyleData[styleIndex].StyleIndex;
            MainData.List_PartItem[MainData.main_window.CurrentPartIndex].RGBMode = true;
            MainData.List_PartItem[MainData.main_window.CurrentPartIndex].RGBValue[0] = (byte)random.Next(0, 255);
            MainData.List_PartItem[MainData.main_window.CurrentPartIndex].RGBValue[1] = (byte)random.Next(0, 255);
            MainData.List_PartItem[MainData.main_window.CurrentPartIndex].RGBValue[2] = (byte)random.Next(0, 255);
            // Entry 0 of the part's Brightness and Speed lists is copied into entry 1.
            MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Brightness[1] = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Brightness[0];
            MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Speed[1] = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Speed[0];

            // "ML_UI_Apply" under the "LED" key is set to "True" after each apply.
            MainData.SetRegKey("LED", "ML_UI_Apply", "True", Microsoft.Win32.RegistryValueKind.String);
            MainData.SetSubSyncStatus(MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice, 2, MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Index);
            MainData.main_window.SaveProfile_Device();
        }

        #endregion 基本模式 Apply按鈕設定值

        #region 設定值      (預設與自訂) Btn_Manual_Setting1(9)_Click

        /// <summary>
        /// Opens the setup panel with the stored counts and port flags; if the data is missing or
        /// its lists are short, the empty catch leaves the controls as they are and the panel still
        /// opens.
        /// </summary>
        private void SettingButton_Click(object sender, RoutedEventArgs e)
        {
            MainData.LogMessage.WriteErrLog("-EZ120 SettingButton_Click");

            try
            {
                BlocksFanSetting currentData = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData;

                this.FanSet1.SetFeedBackValue(currentData.SupportFanCount[0]);
                this.FanSet2.SetFeedBackValue(currentData.SupportFanCount[1]);
                this.FanSet3.SetFeedBackValue(currentData.SupportFanCount[2]);
                this.FanSet4.SetFeedBackValue(currentData.SupportFanCount[3]);

                this.FanSet1._checkbox.IsChecked = currentData.SupportPort[0] ? true : false;
                this.FanSet2._checkbox.IsChecked = currentData.SupportPort[1] ? true : false;
                this.FanSet3._checkbox.IsChecked = currentData.SupportPort[2] ? true : false;
                this.FanSet4._checkbox.IsChecked = currentData.SupportPort[3] ? true : false;
            }
            catch
            {
            }

            PopSetting.Visibility = System.Windows.Visibility.Visible;

        }

        #endregion 預設按硃             設定值自適應                          ColorChanged

        #region Basic CheckboxColor and Basic ColorBoard

        /// <summary>
        /// Color slot handler. Only a fully opaque background opens the palette; otherwise the
        /// checkbox unchecks itself. It reloads the recent colors, unchecks the other three slots
        /// so one slot is edited at a time, copies the slot's color into the palette's R, G and B
        /// boxes and shows the palette.
        /// </summary>
        private void CheckBox_ColorSetting_Color_Checked(object sender, RoutedEventArgs e)
        {
            if ((((CheckBox)sender).Background as SolidColorBrush).Color.A == 255)
            {
                // Reloads the recent-color list before the palette opens, so the reordering at
                // mouse up starts from the registry copy.
                this.RecentColor_Init();

                if ((sender as CheckBox).Name.Equals("CheckBox_ColorSetting_Color1"))
                {
                    this.CheckBox_ColorSetting_Color2.IsChecked = false;
                    this.CheckBox_ColorSetting_Color3.IsChecked = false;
                    this.CheckBox_ColorSetting_Color4.IsChecked = false;
                }
                if ((sender as CheckBox).Name.Equals("CheckBox_ColorSetting_Color2"))
                {
                    this.CheckBox_ColorSetting_Color1.IsChecked = false;
                    this.CheckBox_ColorSetting_Color3.IsChecked = false;
                    this.CheckBox_ColorSetting_Color4.IsChecked = false;
                }
                if ((sender as CheckBox).Name.Equals("CheckBox_ColorSetting_Color3"))
                {
                    this.CheckBox_ColorSetting_Color1.IsChecked = false;
                    this.CheckBox_ColorSetting_Color2.IsChecked = false;
                    this.CheckBox_ColorSetting_Color4.IsChecked = false;
                }
                if ((sender as CheckBox).Name.Equals("CheckBox_ColorSetting_Color4"))
                {
                    this.CheckBox_ColorSetting_Color1.IsChecked = false;
                    this.CheckBox_ColorSetting_Color2.IsChecked = false;
                    this.CheckBox_ColorSetting_Color3.IsChecked = false;
                }

                // The brush color becomes the palette's starting R, G and B text.
                if ((((CheckBox)sender).Background as SolidColorBrush) != null)
                {
                    System.Windows.Media.Color c2 =
                    (((CheckBox)sender).Background as SolidColorBrush).Color;

                    this.ColorPalette.Text_ColorR.Text =
                        c2.R.ToString();
                    this.ColorPalette.Text_ColorG.Text =
                        c2.G.ToString();
                    this.ColorPalette.Text_ColorB.Text =
                        c2.B.ToString();
                }

                this.Grid_PopWindow_ColorPalette.Visibility = Visibility.Visible;
            }
            else
            {
                (sender as CheckBox).IsChecked = false;
            }
        }

        /// <summary>
        /// Unchecks every RadioButton child of wrapPanel_NormalDevice_Basic that is not under the
        /// pointer.
        /// </summary>
        private void Grid_PopWindow_ColorPalette_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            foreach (RadioButton rb in wrapPanel_NormalDevice_Basic.Children.OfType<RadioButton>())
            {
                if (!rb.IsMouseOver)
                {
                    rb.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// A release outside Border_Basic_ColorBoard closes the palette and commits its color: the
        /// color moves to the front of the 15-slot recent list, the list is saved to the registry,
        /// the color slots are unchecked, custom color mode is chosen and the effect is previewed.
        /// </summary>
        private void Grid_PopWindow_ColorPalette_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.Border_Basic_ColorBoard.IsMouseOver == false)
            {
                this.Grid_PopWindow_ColorPalette.Visibility = Visibility.Collapsed;

                byte r = this.ColorPalette.GetCurrentRGB[0];
                byte g = this.ColorPalette.GetCurrentRGB[1];
                byte b = this.ColorPalette.GetCurrentRGB[2];

                byte[] newColor = new byte[3] { r, g, b };
                string colorSerial = "";

                // Scans from the last slot down. A match at z shifts slots 0 to z-1 down by one,
                // overwriting the old copy; no match shifts every slot down once the scan reaches
                // a non-null slot 0, dropping the last. Example: [A, B, C] with C gives [A, A, B],
                // then slot 0 becomes C: [C, A, B]; with D it gives [A, A, B, C], then [D, A, B,
                // C]. A match at slot 0 changes nothing.
                for (int z = MainData.main_window.Array_PerKey_ColorBlock.Length - 1; z >= 0; z--)
                {
                    if (MainData.main_window.Array_PerKey_ColorBlock[z] != null)
                    {
                        if (MainData.main_window.Array_PerKey_ColorBlock[z][0].Equals(newColor[0]) &&
                                MainData.main_window.Array_PerKey_ColorBlock[z][1].Equals(newColor[1]) &&
                                MainData.main_window.Array_PerKey_ColorBlock[z][2].Equals(newColor[2]))
                        {
                            if (z == 0)
                            {
                                break;
                            }

                            for (int i = z; i > 0; i--)
                            {
                                MainData.main_window.Array_PerKey_ColorBlock[i] =
                                    MainData.main_window.Array_PerKey_ColorBlock[i - 1];
                            }

                            break;
                        }
                        else if (z == 0)
                        {
                            for (int i = MainData.main_window.Array_PerKey_ColorBlock.Length - 1; i > 0; i--)
                            {
                                MainData.main_window.Array_PerKey_ColorBlock[i] =
                                    MainData.main_window.Array_PerKey_ColorBlock[i - 1];
                            }
                        }
                    }
                }

                // The new color always goes to slot 0.
                MainData.main_window.Array_PerKey_ColorBlock[0] = newColor;

                for (int i = 0; i < MainData.main_window.Array_PerKey_ColorBlock.Length; i++)
                {
                    if (MainData.main_window.Array_PerKey_ColorBlock[i] != null)
                    {
                        // Each filled slot becomes "r,g,b|", e.g. "255,0,0|"; empty slots are
                        // skipped.
                        string colorValue = String.Join(",", MainData.main_window.Array_PerKey_ColorBlock[i]) + "|";
                        colorSerial += colorValue;
                    }
                }
                // Drops the trailing '|'; slot 0 was just filled, so the string is never empty
                // here.
                colorSerial = colorSerial.Substring(0, colorSerial.Length - 1);
                MainData.SetRegKey("LED", "PreKey_Recent_Colors", colorSerial, Microsoft.Win32.RegistryValueKind.String);
                Thread.Sleep(10);

                this.CheckBox_ColorSetting_Color1.IsChecked = false;
                this.CheckBox_ColorSetting_Color2.IsChecked = false;
                this.CheckBox_ColorSetting_Color3.IsChecked = false;
                this.CheckBox_ColorSetting_Color4.IsChecked = false;
                // A committed color switches to custom mode, so it is used instead of rainbow.
                this.RadioButton_ColorSetting_Rainbow.IsChecked = false;
                this.RadioButton_ColorSetting_chx_Custom.IsChecked = true;

                this.PreviewEffect();
                //解鎖UI
                MainData.main_window.PerKey_UI_Lock();
            }
        }

        /// <summary>
        /// Registered with ColorPalette.SetColorCallback in InitRunOnce. While the color grid is
        /// visible, each checked color checkbox in WrapPanel_ColorSetting_Advanced gets the
        /// palette's current RGB, and Update_Customized_Setting runs after each one. The return
        /// value is always null.
        /// </summary>
        public Func<object> ColorChangeCallBack()
        {
            if (this.Grid_ColorSetting_Advanced.Visibility.Equals(Visibility.Visible))
            {
                foreach (CheckBox _Checkbox in this.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                {
                    if ((bool)_Checkbox.IsChecked)
                    {
                        _Checkbox.Background =
                            new SolidColorBrush(System.Windows.Media.Color.FromRgb(ColorPalette.GetCurrentRGB[0],
                                ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));

                        this.Update_Customized_Setting();
                    }
                }
            }

            return null;
        }

        #endregion 基本模式以下 自訂檔     自適應Grid音量控制滑塊                 使用者變更顏色

        #region Recent Color

        /// <summary>
        /// Copies the chosen recent color into the palette's R, G and B boxes and gives the radio
        /// the ball style, with a separate style for pure white (255, 255, 255).
        /// </summary>
        private void RadioButton_RecentColor_Checked(object sender, RoutedEventArgs e)
        {
            SolidColorBrush brush = (sender as RadioButton).Background as SolidColorBrush;

            if (brush != null)
            {
                System.Windows.Media.Color c2 = brush.Color;

                this.ColorPalette.Text_ColorR.Text =
                    c2.R.ToString();
                this.ColorPalette.Text_ColorG.Text =
                    c2.G.ToString();
                this.ColorPalette.Text_ColorB.Text =
                    c2.B.ToString();
            }

            if (brush.Color != System.Windows.Media.Color.FromRgb(255, 255, 255))
            {
                (sender as RadioButton).Style = this.TryFindResource("Style_RadioButton_PerKey_RecentColor_ColorBall") as Style;
            }
            else
            {
                (sender as RadioButton).Style = this.TryFindResource("Style_RadioButton_PerKey_RecentColor_ColorBall_White") as Style;
            }
        }

        /// <summary>
        /// 讀取最近使用的顏色
        /// </summary>
        private void RecentColor_Init()
        {
            // Rebuilds the 15-slot recent list from the registry string "r,g,b|r,g,b|...": the
            // n-th color goes to slot n and to the n-th radio, which is enabled; radios beyond the
            // stored colors are disabled and their slots cleared. Example: "255,0,0|0,0,255"
            // enables two radios.
            MainData.main_window.Array_PerKey_ColorBlock = new byte[15][];
            string recentColors = MainData.GetRegKey("LED", "PreKey_Recent_Colors");

            if (!string.IsNullOrEmpty(recentColors))
            {
                string[] colors = recentColors.Split('|');
                int index = 0;

                foreach (RadioButton rb in this.WrapPanel_RecentColor.Children.OfType<RadioButton>())
                {
                    if (index < colors.Length)
                    {
                        try
                        {
                            string[] rgb = colors[index].Split(',');
                            // Convert.ToByte throws for text that is not a number from 0 to 255;
                            // the catch leaves that slot null and the radio as it was.
                            MainData.main_window.Array_PerKey_ColorBlock[index] = new byte[] { Convert.ToByte(rgb[0]), Convert.ToByte(rgb[1]), Convert.ToByte(rgb[2]) };
                            rb.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(MainData.main_window.Array_PerKey_ColorBlock[index][0],
                                MainData.main_window.Array_PerKey_ColorBlock[index][1], MainData.main_window.Array_PerKey_ColorBlock[index][2]));
                            rb.IsEnabled = true;
                            rb.IsChecked = false;
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            // A radio at position 15 or more is outside the 15-slot array; the
                            // exception is caught and that radio keeps its state.
                            MainData.main_window.Array_PerKey_ColorBlock[index] = null;
                            rb.IsEnabled = false;
                            rb.IsChecked = false;
                        }
                        catch
                        {
                        }
                    }

                    index++;
                }
            }
            else
            {
                // No stored value: every radio is disabled and all 15 slots stay null.
                foreach (RadioButton rb in this.WrapPanel_RecentColor.Children.OfType<RadioButton>())
                {
                    rb.IsEnabled = false;
                }
            }
        }

        #endregion Recent Color    設定最近使用的顏色

        #region 客制化燈效      自訂檔滑鼠事件

        /// <summary>
        /// 自訂檔生效方法
        /// </summary>
        private void DrawSelectBorder(System.Windows.Point start, System.Windows.Point end)
        {
            // Creates the selection border on first use from resource "Style_Border_SelectedArea"
            // (the lookup result replaces the Border created just before) and adds it to
            // Canvas_Customized_SelectScope.
            if (this.Border_SelectedArea == null)
            {
                this.Border_SelectedArea = new System.Windows.Controls.Border();
                this.Border_SelectedArea = this.TryFindResource("Style_Border_SelectedArea") as System.Windows.Controls.Border;

                this.Canvas_Customized_SelectScope.Children.Add(this.Border_SelectedArea);
            }

            // Width and height use absolute differences, so dragging in any direction works, and
            // the left/top corner is the smaller coordinate. Points are relative to
            // Canvas_Customized_Generate while the border lives in Canvas_Customized_SelectScope,
            // so that canvas's margin is subtracted. Example: start (600, 300), end (550, 350)
            // gives 50 by 50 at left 550 minus the margin.
            this.Border_SelectedArea.Width = Math.Abs(end.X - start.X);
            this.Border_SelectedArea.Height = Math.Abs(end.Y - start.Y);

            System.Windows.Thickness thickness_SelectedArea = this.Border_SelectedArea.Margin;
            thickness_SelectedArea.Left =
                (end.X - start.X >= 0.0 ? start.X : end.X) - this.Canvas_Customized_SelectScope.Margin.Left;
            thickness_SelectedArea.Top =
                (end.Y - start.Y >= 0.0 ? start.Y : end.Y) - this.Canvas_Customized_SelectScope.Margin.Top;

            this.Border_SelectedArea.Margin = thickness_SelectedArea;
        }

        /// <summary>
        /// Press on the customize canvas. In select mode it starts a box drag: without Ctrl every
        /// slot is first unselected, then each segment under the point is toggled. In the other
        /// mode it finds the segment under the point, takes its settings and selects every drawn
        /// segment with the same settings; which colors are compared depends on the style index.
        /// </summary>
        private void Canvas_Customized_SelectScope_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.RadioButton_Advanced_Select.IsChecked.Equals(true))
            {
                this.bLB_Pressed = true;

                // Start and end are the same point, so the first hit test uses a zero-size
                // rectangle, which still hits a segment containing the point or touching it on its
                // border.
                this.Point_Key_Start = e.GetPosition(this.Canvas_Customized_Generate);
                this.Point_Key_End = e.GetPosition(this.Canvas_Customized_Generate);
                this.DrawSelectBorder(this.Point_Key_Start, this.Point_Key_End);


                System.Windows.Rect rect1 = new System.Windows.Rect(this.Point_Key_Start, this.Point_Key_End);

                // Without Ctrl a click starts a new selection; with Ctrl it adds to or toggles the
                // existing one.
                if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    for (int j = 0; j < MaxCustomFansNumber; j++)
                    {
                        if (this.CustomFans[j].rect != null)
                        {
                            this.CustomFans[j].rect.Opacity = 0;
                        }
                        this.CustomFans[j].check = false;
                    }
                }

                //圖層顯示
                for (int i = 0; i < MaxCustomFansNumber; i++)
                {
                    if (this.CustomFans[i].rect != null)
                    {
                        System.Windows.Rect rect2 = new System.Windows.Rect
                            (this.CustomFans[i].rect.Margin.Left,
                            this.CustomFans[i].rect.Margin.Top,
                            this.CustomFans[i].rect.Width,
                            this.CustomFans[i].rect.Height);

                        if (rect2.IntersectsWith(rect1))
                        {
                            //判定是否開啟Ctrl鍵
                            if (this.CustomFans[i].check)
                            {
                                // A selected segment under the click is unselected; since the
                                // clear above runs only without Ctrl, this happens only with Ctrl
                                // held.
                                this.CustomFans[i].rect.Opacity = 0;
                                this.CustomFans[i].check = false;
                            }
                            else
                            {
                                // White fill at alpha Convert.ToByte(0.4 * 255) = 102 with a white
                                // stroke marks a selection while dragging.
                                this.CustomFans[i].rect.Fill =
                                    new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(0.4 * 255),
                                    255, 255, 255));
                                this.CustomFans[i].rect.Stroke =
                                    new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
                                this.CustomFans[i].rect.Opacity = 1;
                                this.CustomFans[i].check = true;
                            }
                        }
                        else
                        {
                            //判定是否開啟Ctrl鍵
                            if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                            {
                                this.CustomFans[i].rect.Opacity = 0;
                                this.CustomFans[i].check = false;
                            }
                        }
                    }
                }
            }
            else
            {
                // This flag is cleared only at mouse up; MouseMove reacts to bLB_Pressed alone, so
                // dragging does not change a match selection.
                this.bMagic_LB_Pressed = true;

                bool isInDraw = false;
                byte isStyle = 1;
                bool isRGBMode = false;
                byte r1 = 0, g1 = 0, b1 = 0, r2 = 0, g2 = 0, b2 = 0, r3 = 0, g3 = 0, b3 = 0, r4 = 0, g4 = 0, b4 = 0;
                // These defaults are used only when no segment is hit, and then isInDraw stays
                // false and nothing is selected.
                byte SpeedValue = 5, BrightnessValue = 5, Direction = 1;

                this.Point_Key_Start = e.GetPosition(this.Canvas_Customized_Generate);
                this.Point_Key_End = e.GetPosition(this.Canvas_Customized_Generate);
                this.DrawSelectBorder(this.Point_Key_Start, this.Point_Key_End);


                System.Windows.Rect rect1 = new System.Windows.Rect(this.Point_Key_Start, this.Point_Key_End);

                //圖層顯示
                for (int i = 0; i < MaxCustomFansNumber; i++)
                {
                    if (this.CustomFans[i].rect != null)
                    {
                        System.Windows.Rect rect2 = new System.Windows.Rect
                            (this.CustomFans[i].rect.Margin.Left,
                            this.CustomFans[i].rect.Margin.Top,
                            this.CustomFans[i].rect.Width,
                            this.CustomFans[i].rect.Height);

                        // When several segments are hit, the last one in slot order supplies the
                        // values; segments not hit are unselected.
                        if (rect2.IntersectsWith(rect1))
                        {
                            isInDraw = true;
                            isStyle = this.CustomFans[i].style;
                            isRGBMode = this.CustomFans[i].RGBMode;
                            r1 = CustomFans[i].r1;
                            g1 = CustomFans[i].g1;
                            b1 = CustomFans[i].b1;
                            r2 = CustomFans[i].r2;
                            g2 = CustomFans[i].g2;
                            b2 = CustomFans[i].b2;
                            r3 = CustomFans[i].r3;
                            g3 = CustomFans[i].g3;
                            b3 = CustomFans[i].b3;
                            r4 = CustomFans[i].r4;
                            g4 = CustomFans[i].g4;
                            b4 = CustomFans[i].b4;
                            SpeedValue = CustomFans[i].speed;
                            BrightnessValue = CustomFans[i].brightness;
                            Direction = CustomFans[i].direction;
                        }
                        else
                        {
                            this.CustomFans[i].rect.Opacity = 0;
                            this.CustomFans[i].check = false;
                        }
                    }
                }

                if (isInDraw.Equals(true))
                {
                    for (int i = 0; i < MaxCustomFansNumber; i++)
                    {
                        if (this.CustomFans[i].rect != null)
                        {
                            // Style index 0 compares color 1 only in custom mode; 1 adds color 2;
                            // 2 and 3 compare all four colors in custom mode; rainbow mode
                            // compares no colors. Any other style index compares all four colors
                            // and ignores RGBMode. Every case also requires the same style, speed,
                            // brightness and direction. These are raw indices into the part's
                            // Style list.
                            if (isStyle == 0)
                            {
                                if (isRGBMode == false)
                                {
                                    if (CustomFans[i].style.Equals(isStyle) && CustomFans[i].RGBMode.Equals(isRGBMode) &&
                                    CustomFans[i].speed.Equals(SpeedValue) && CustomFans[i].brightness.Equals(BrightnessValue) &&
                                        CustomFans[i].direction.Equals(Direction))
                                    {
                                        // Matches get a transparent fill with a black stroke, the
                                        // same look a finished selection gets at mouse up.
                                        CustomFans[i].rect.Fill =
                                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(0), 0, 0, 0));
                                        this.CustomFans[i].rect.Stroke =
                                            new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
                                        this.CustomFans[i].rect.Opacity = 1;
                                        this.CustomFans[i].check = true;
                                    }
                                }
                                else
                                {
                                    if (CustomFans[i].style.Equals(isStyle) && CustomFans[i].RGBMode.Equals(isRGBMode) &&
                                    CustomFans[i].r1.Equals(r1) && CustomFans[i].g1.Equals(g1) && CustomFans[i].b1.Equals(b1) &&
                                    CustomFans[i].speed.Equals(SpeedValue) && CustomFans[i].brightness.Equals(BrightnessValue) &&
                                        CustomFans[i].direction.Equals(Direction))
                                    {
                                        CustomFans[i].rect.Fill =
                                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(0), 0, 0, 0));
                                        this.CustomFans[i].rect.Stroke =
                                            new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
                                        this.CustomFans[i].rect.Opacity = 1;
                                        this.CustomFans[i].check = true;
                                    }
                                }
                            }
                            else if (isStyle == 1)
                            {
                                if (isRGBMode == false)
                                {
                                    if (CustomFans[i].style.Equals(isStyle) && CustomFans[i].RGBMode.Equals(isRGBMode) &&
                                    CustomFans[i].speed.Equals(SpeedValue) && CustomFans[i].brightness.Equals(BrightnessValue) &&
                                        CustomFans[i].direction.Equals(Direction))
                                    {
                                        CustomFans[i].rect.Fill =
                                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(0), 0, 0, 0));
                                        this.CustomFans[i].rect.Stroke =
                                            new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
                                        this.CustomFans[i].rect.Opacity = 1;
                                        this.CustomFans[i].check = true;
                                    }
                                }
                                else
                                {
                                    if (CustomFans[i].style.Equals(isStyle) && CustomFans[i].RGBMode.Equals(isRGBMode) &&
                                    CustomFans[i].r1.Equals(r1) && CustomFans[i].g1.Equals(g1) && CustomFans[i].b1.Equals(b1) &&
                                    CustomFans[i].r2.Equals(r2) && CustomFans[i].g2.Equals(g2) && CustomFans[i].b2.Equals(b2) &&
                                    CustomFans[i].speed.Equals(SpeedValue) && CustomFans[i].brightness.Equals(BrightnessValue) &&
                                        CustomFans[i].direction.Equals(Direction))
                                    {
                                        CustomFans[i].rect.Fill =
                                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(0), 0, 0, 0));
                                        this.CustomFans[i].rect.Stroke =
                                            new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
                                        this.CustomFans[i].rect.Opacity = 1;
                                        this.CustomFans[i].check = true;
                                    }
                                }
                            }
                            else if (isStyle == 2 || isStyle == 3)
                            {
                                if (isRGBMode == false)
                                {
                                    if (CustomFans[i].style.Equals(isStyle) && CustomFans[i].RGBMode.Equals(isRGBMode) &&
                                    CustomFans[i].speed.Equals(SpeedValue) && CustomFans[i].brightness.Equals(BrightnessValue) &&
                                        CustomFans[i].direction.Equals(Direction))
                                    {
                                        CustomFans[i].rect.Fill =
                                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(0), 0, 0, 0));
                                        this.CustomFans[i].rect.Stroke =
                                            new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
                                        this.CustomFans[i].rect.Opacity = 1;
                                        this.CustomFans[i].check = true;
                                    }
                                }
                                else
                                {
                                    if (CustomFans[i].style.Equals(isStyle) && CustomFans[i].RGBMode.Equals(isRGBMode) &&
                                    CustomFans[i].r1.Equals(r1) && CustomFans[i].g1.Equals(g1) && CustomFans[i].b1.Equals(b1) &&
                                      CustomFans[i].r2.Equals(r2) && CustomFans[i].g2.Equals(g2) && CustomFans[i].b2.Equals(b2) &&
                                      CustomFans[i].r3.Equals(r3) && CustomFans[i].g3.Equals(g3) && CustomFans[i].b3.Equals(b3) &&
                                      CustomFans[i].r4.Equals(r4) && CustomFans[i].g4.Equals(g4) && CustomFans[i].b4.Equals(b4) &&
                                    CustomFans[i].speed.Equals(SpeedValue) && CustomFans[i].brightness.Equals(BrightnessValue) &&
                                        CustomFans[i].direction.Equals(Direction))
                                    {
                                        CustomFans[i].rect.Fill =
                                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(0), 0, 0, 0));
                                        this.CustomFans[i].rect.Stroke =
                                            new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
                                        this.CustomFans[i].rect.Opacity = 1;
                                        this.CustomFans[i].check = true;
                                    }
                                }
                            }
                            else
                            {
                                if (CustomFans[i].style.Equals(isStyle) &&
                                  CustomFans[i].r1.Equals(r1) && CustomFans[i].g1.Equals(g1) && CustomFans[i].b1.Equals(b1) &&
                                  CustomFans[i].r2.Equals(r2) && CustomFans[i].g2.Equals(g2) && CustomFans[i].b2.Equals(b2) &&
                                  CustomFans[i].r3.Equals(r3) && CustomFans[i].g3.Equals(g3) && CustomFans[i].b3.Equals(b3) &&
                                  CustomFans[i].r4.Equals(r4) && CustomFans[i].g4.Equals(g4) && CustomFans[i].b4.Equals(b4) &&
                                CustomFans[i].speed.Equals(SpeedValue) && CustomFans[i].brightness.Equals(BrightnessValue) &&
                                    CustomFans[i].direction.Equals(Direction))
                                {
                                    CustomFans[i].rect.Fill =
                                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(0), 0, 0, 0));
                                    this.CustomFans[i].rect.Stroke =
                                        new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
                                    this.CustomFans[i].rect.Opacity = 1;
                                    this.CustomFans[i].check = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// During a box drag, resizes the border and reselects: segments touching the box are
        /// selected, others unselected unless Ctrl is held.
        /// </summary>
        private void Canvas_Customized_SelectScope_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.bLB_Pressed)
            {
                this.Point_Key_End = e.GetPosition(this.Canvas_Customized_Generate);

                this.DrawSelectBorder(this.Point_Key_Start, this.Point_Key_End);

                System.Windows.Rect rect1 = new System.Windows.Rect(this.Point_Key_Start, this.Point_Key_End);

                // A box under 3 pixels both ways is treated as the click itself, so small jitter
                // keeps the toggle made at press.
                if (rect1.Width < 3 && rect1.Height < 3)
                {
                    return;
                }

                //圖層顯示
                for (int i = 0; i < MaxCustomFansNumber; i++)
                {
                    if (this.CustomFans[i].rect != null)
                    {
                        System.Windows.Rect rect2 =
                            new System.Windows.Rect
                            (this.CustomFans[i].rect.Margin.Left,
                            this.CustomFans[i].rect.Margin.Top,
                            this.CustomFans[i].rect.Width,
                            this.CustomFans[i].rect.Height);

                        if (rect2.IntersectsWith(rect1))
                        {
                            this.CustomFans[i].rect.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(0.4 * 255),
                                255, 255, 255));
                            this.CustomFans[i].rect.Stroke =
                                new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
                            this.CustomFans[i].rect.Opacity = 1;
                            this.CustomFans[i].check = true;
                        }
                        else
                        {
                            //判定是否開啟Ctrl鍵
                            if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                            {
                                this.CustomFans[i].rect.Opacity = 0;
                                this.CustomFans[i].check = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the editor from the first selected segment in slot order: its style index becomes
        /// a combobox index, and its style's visibility, colors, brightness, speed and direction
        /// fill the controls with bUpdateUI raised. Nothing changes when no drawn segment is
        /// selected.
        /// </summary>
        private void Update_Customized_Setting_UI()
        {
            bool bInDraw = false;
            int effectIndex = 0;
            int effectIndexFromCombobox = 0;

            for (int i = 0; i < MaxCustomFansNumber; i++)
            {
                if (this.CustomFans[i].rect != null)
                {
                    if (this.CustomFans[i].check)
                    {
                        effectIndex = this.CustomFans[i].style;
                        bInDraw = true;
                        break;
                    }
                }
            }

            // Customize has no combobox item, so style indices at or after its position are one
            // greater than the combobox index. Example: Style [NoAnimation, Breathing, ColorCycle,
            // Wave, Customize, Off] and style index 5 select combobox item 4.
            effectIndexFromCombobox =
                                MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style.FindIndex(
                                    x => x.ToString().Equals("Customize"));

            if (effectIndex >= effectIndexFromCombobox)
            {
                effectIndex--;
            }

            if (bInDraw)
            {
                // Raised so that setting SelectedIndex and the radios does not make the handlers
                // save or preview.
                this.bUpdateUI = true;

                for (int i = 0; i < MaxCustomFansNumber; i++)
                {
                    if (this.CustomFans[i].rect != null)
                    {
                        if (this.CustomFans[i].check)
                        {
                            this.ComboBox_Style.SelectedIndex = effectIndex;
                            // Visibility follows the segment's style; a Customize value matches no
                            // case and leaves it unchanged.
                            switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style[this.CustomFans[i].style])
                            {
                                case EnumStyle.NoAnimation:
                                    this.Grid_ColorSetting_Advanced.Visibility = Visibility.Visible;
                                    this.RadioButton_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                                    this.image_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                                    this.RadioButton_ColorSetting_chx_Custom.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color1.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color2.Visibility = Visibility.Collapsed;
                                    this.CheckBox_ColorSetting_Color3.Visibility = Visibility.Collapsed;
                                    this.CheckBox_ColorSetting_Color4.Visibility = Visibility.Collapsed;
                                    this.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                    this.Grid_LightSpeed_Basic.Visibility = Visibility.Collapsed;
                                    this.Grid_LightSpeed_Advanced.Visibility = Visibility.Collapsed;
                                    this.Grid_Direction.Visibility = Visibility.Collapsed;
                                    break;
                                case EnumStyle.Breathing:
                                    this.Grid_ColorSetting_Advanced.Visibility = Visibility.Visible;
                                    this.RadioButton_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                                    this.image_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                                    this.RadioButton_ColorSetting_chx_Custom.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color1.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color2.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color3.Visibility = Visibility.Collapsed;
                                    this.CheckBox_ColorSetting_Color4.Visibility = Visibility.Collapsed;
                                    this.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                    this.Grid_LightSpeed_Basic.Visibility = Visibility.Collapsed;
                                    this.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                    this.Grid_Direction.Visibility = Visibility.Collapsed;
                                    break;
                                case EnumStyle.ColorCycle:
                                    this.Grid_ColorSetting_Advanced.Visibility = Visibility.Visible;
                                    this.RadioButton_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                                    this.image_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                                    this.RadioButton_ColorSetting_chx_Custom.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color1.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color2.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color3.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color4.Visibility = Visibility.Visible;
                                    this.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                    this.Grid_LightSpeed_Basic.Visibility = Visibility.Collapsed;
                                    this.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                    this.Grid_Direction.Visibility = Visibility.Collapsed;
                                    break;
                                case EnumStyle.Wave:
                                    this.Grid_ColorSetting_Advanced.Visibility = Visibility.Visible;
                                    this.RadioButton_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                                    this.image_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                                    this.RadioButton_ColorSetting_chx_Custom.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color1.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color2.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color3.Visibility = Visibility.Visible;
                                    this.CheckBox_ColorSetting_Color4.Visibility = Visibility.Visible;
                                    this.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                                    this.Grid_LightSpeed_Basic.Visibility = Visibility.Collapsed;
                                    this.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                                    this.Grid_Direction.Visibility = Visibility.Visible;
                                    break;
                                case EnumStyle.Off:
                                    this.Grid_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
                                    this.Grid_Brightness_Advanced.Visibility = Visibility.Collapsed;
                                    this.Grid_LightSpeed_Basic.Visibility = Visibility.Collapsed;
                                    this.Grid_LightSpeed_Advanced.Visibility = Visibility.Collapsed;
                                    this.Grid_Direction.Visibility = Visibility.Collapsed;
                                    break;
                            }

                            if (this.CustomFans[i].RGBMode == false)
                            {
                                this.RadioButton_ColorSetting_Rainbow.IsChecked = true;
                                this.RadioButton_ColorSetting_chx_Custom.IsChecked = false;
                            }
                            else
                            {
                                this.RadioButton_ColorSetting_Rainbow.IsChecked = false;
                                this.RadioButton_ColorSetting_chx_Custom.IsChecked = true;
                            }
                            // All four colors are loaded even when fewer slots are visible, so
                            // switching style later shows the stored values.
                            this.CheckBox_ColorSetting_Color1.Background =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, CustomFans[i].r1, CustomFans[i].g1, CustomFans[i].b1));
                            this.CheckBox_ColorSetting_Color2.Background =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, CustomFans[i].r2, CustomFans[i].g2, CustomFans[i].b2));
                            this.CheckBox_ColorSetting_Color3.Background =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, CustomFans[i].r3, CustomFans[i].g3, CustomFans[i].b3));
                            this.CheckBox_ColorSetting_Color4.Background =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, CustomFans[i].r4, CustomFans[i].g4, CustomFans[i].b4));

                            this.Slider_Brightness_Advanced._slider.Value =
                                CustomFans[i].brightness;
                            this.Slider_LightSpeed_Advanced._slider.Value =
                                CustomFans[i].speed;


                            // Direction 0 checks right, any other value left, as in
                            // UpdateUIbyStyle.
                            if (CustomFans[i].direction.Equals((byte)0))
                            {
                                this.RadioButton_Basic_right.IsChecked = true;
                            }
                            else
                            {
                                this.RadioButton_Basic_left.IsChecked = true;
                            }

                            break;
                        }
                    }
                }

                this.bUpdateUI = false;
            }
        }

        /// <summary>
        /// Ends a drag: removes the selection border, gives every selected segment a transparent
        /// fill with black stroke and, if any is selected, loads the editor from it. MouseLeave
        /// also calls it during a box drag.
        /// </summary>
        private void Canvas_Customized_SelectScope_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.Border_SelectedArea != null)
            {
                this.Canvas_Customized_SelectScope.Children.Remove(this.Border_SelectedArea);
                this.Border_SelectedArea = null;
            }

            // Only a drag started by either mode is finished; a release without one just removes
            // the border.
            if (bLB_Pressed.Equals(true) || bMagic_LB_Pressed.Equals(true))
            {
                this.bLB_Pressed = false;
                this.bMagic_LB_Pressed = false;

                bool bSelected = false;

                //圖層顯示
                for (int i = 0; i < MaxCustomFansNumber; i++)
                {
                    // Selected segments keep Opacity 1 and switch from the white drag look to the
                    // black-stroke finished look.
                    if (CustomFans[i].rect != null && this.CustomFans[i].check == true)
                    {
                        CustomFans[i].rect.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(0), 0, 0, 0));
                        this.CustomFans[i].rect.Stroke =
                            new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
                        bSelected = true;
                    }
                }

                if (bSelected)
                {
                    this.Update_Customized_Setting_UI();
                }
            }
        }

        /// <summary>
        /// During a box drag, leaving the canvas ends the drag as a left-button release would; a
        /// match selection is not ended here.
        /// </summary>
        private void Canvas_Customized_SelectScope_MouseLeave(object sender, MouseEventArgs e)
        {
            if (bLB_Pressed)
            {
                this.Canvas_Customized_SelectScope_MouseLeftButtonUp(sender,
                    new System.Windows.Input.MouseButtonEventArgs(e.MouseDevice, e.Timestamp, System.Windows.Input.MouseButton.Left));
            }
        }

        /// <summary>
        /// Returns from the customize view to the basic view without saving;
        /// UpdateUIbyStyle("Customize") tags the Customize button and hides the editor grids first.
        /// </summary>
        private void Button_GotoBasic_Click(object sender, RoutedEventArgs e)
        {
            this.UpdateUIbyStyle("Customize");

            this.DeviceShowName.Visibility = System.Windows.Visibility.Visible;
            this.spRB_Port.Visibility = System.Windows.Visibility.Visible;
            this.scrollViewer_NormalDevice_Basic.Visibility = System.Windows.Visibility.Visible;
            this.Grid_Customized.Visibility = System.Windows.Visibility.Collapsed;
            this.CustomTitle.Visibility = System.Windows.Visibility.Collapsed;

        }
        #endregion 客制化燈效


        #region RadioButton_Port
        /// <summary>
        /// Port radio handler. If unsaved edits are pending, it records the clicked port in
        /// PerKey_Port_Chosen, checks the previous port's radio again under bPortInit and asks the
        /// main window for its leave-page popup. Otherwise it accepts the port, refills the
        /// controls for it and clears both modified flags. DataCenter.bModified_PerKey_Port is
        /// raised at the start and lowered only on the accept path.
        /// </summary>
        private void RadioButton_Port_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.bPortInit)
            {
                return;
            }

            MainData.LogMessage.WriteErrLog("-EZ120 Port_Checked");

            int port = this.GetUIPortIndex();

            //紀錄前一個Port
            if (this.PerKey_Port_CurrentPort == -1)
            {
                // On the first call the previous port equals the new one, so a revert leaves it
                // selected.
                this.PerKey_Port_CurrentPort = port;
            }

            //開始控管
            DataCenter.bModified_PerKey_Port = true;

            //判斷是否已被修改
            if (DataCenter.bModified_PerKey)
            {
                this.PerKey_Port_Chosen = port;

                this.bPortInit = true;

                // 0 to 3 select port radios 1 to 4; any other value, including 4, selects the
                // all-ports radio.
                if (this.PerKey_Port_CurrentPort == 0)
                {
                    this.RadioButton_Port1.IsChecked = true;
                }
                else if (this.PerKey_Port_CurrentPort == 1)
                {
                    this.RadioButton_Port2.IsChecked = true;
                }
                else if (this.PerKey_Port_CurrentPort == 2)
                {
                    this.RadioButton_Port3.IsChecked = true;
                }
                else if (this.PerKey_Port_CurrentPort == 3)
                {
                    this.RadioButton_Port4.IsChecked = true;
                }
                else
                {
                    this.RadioButton_PortAll.IsChecked = true;
                }

                this.bPortInit = false;

                if (MainData.main_window != null)
                {
                    MainData.main_window.ShowPopWindow_LeavePage(true);
                }
            }
            else
            {
                this.PerKey_Port_CurrentPort = port;

                // UpdateUI gets the new port explicitly, so the controls show its stored style
                // even though PortSelectIndex is not changed here.
                this.UpdateUI(port);

                DataCenter.bModified_PerKey_Port = false;
                DataCenter.bModified_PerKey = false;
            }
        }
        #endregion RadioButton_Port

        #region ComboBox
        /// <summary>
        /// Style combobox handler for the customize editor. It does nothing while bUpdateUI is
        /// raised or no part is current. It turns the combobox index back into a Style index, shows
        /// the controls that effect uses, runs Update_Customized_Setting and previews.
        /// </summary>
        private void ComboBox_Style_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.bUpdateUI)
            {
                return;
            }

            if (MainData.main_window.CurrentPartIndex == -1)
            {
                return;
            }

            MainData.LogMessage.WriteErrLog("-EZ120 ComboBox_Style_Selection");

            // An empty selection is treated as item 0.
            if (ComboBox_Style.SelectedIndex == -1)
            {
                ComboBox_Style.SelectedIndex = 0;
            }

            int styleIndex = ComboBox_Style.SelectedIndex;
            int effectIndexFromCombobox = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style.FindIndex(x => x.ToString().Equals("Customize"));

            // Inverse of the mapping in Update_Customized_Setting_UI. Example: Style [NoAnimation,
            // Breathing, Customize, Off] puts Customize at 2, so item 2 becomes Style index 3 and
            // item 1 stays 1.
            if (styleIndex >= effectIndexFromCombobox)
            {
                styleIndex++;
            }

            if (styleIndex == -1)
            {
                styleIndex = 0;
            }

            // Visibility sets match UpdateUIbyStyle, except that Grid_LEDMode is not touched here.
            switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style[styleIndex])
            {
                case EnumStyle.NoAnimation:
                    this.Grid_ColorSetting_Advanced.Visibility = Visibility.Visible;
                    this.RadioButton_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                    this.image_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                    this.RadioButton_ColorSetting_chx_Custom.Visibility = Visibility.Visible;
                    this.CheckBox_ColorSetting_Color1.Visibility = Visibility.Visible;
                    this.CheckBox_ColorSetting_Color2.Visibility = Visibility.Collapsed;
                    this.CheckBox_ColorSetting_Color3.Visibility = Visibility.Collapsed;
                    this.CheckBox_ColorSetting_Color4.Visibility = Visibility.Collapsed;
                    this.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                    this.Grid_LightSpeed_Basic.Visibility = Visibility.Collapsed;
                    this.Grid_LightSpeed_Advanced.Visibility = Visibility.Collapsed;
                    this.Grid_Direction.Visibility = Visibility.Collapsed;
                    break;
                case EnumStyle.Breathing:
                    this.Grid_ColorSetting_Advanced.Visibility = Visibility.Visible;
                    this.RadioButton_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                    this.image_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                    this.RadioButton_ColorSetting_chx_Custom.Visibility = Visibility.Visible;
                    this.CheckBox_ColorSetting_Color1.Visibility = Visibility.Visible;
                    this.CheckBox_ColorSetting_Color2.Visibility = Visibility.Visible;
                    this.CheckBox_ColorSetting_Color3.Visibility = Visibility.Collapsed;
                    this.CheckBox_ColorSetting_Color4.Visibility = Visibility.Collapsed;
                    this.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                    this.Grid_LightSpeed_Basic.Visibility = Visibility.Collapsed;
                    this.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                    this.Grid_Direction.Visibility = Visibility.Collapsed;
                    break;
                case EnumStyle.ColorCycle:
                    this.Grid_ColorSetting_Advanced.Visibility = Visibility.Visible;
                    this.RadioButton_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                    this.image_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                    this.RadioButton_ColorSetting_chx_Custom.Visibility = Visibility.Visible;
                    this.CheckBox_ColorSetting_Color1.Visibility = Visibility.Visible;
                    this.CheckBox_ColorSetting_Color2.Visibility = Visibility.Visible;
                    this.CheckBox_ColorSetting_Color3.Visibility = Visibility.Visible;
                    this.CheckBox_ColorSetting_Color4.Visibility = Visibility.Visible;
                    this.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                    this.Grid_LightSpeed_Basic.Visibility = Visibility.Collapsed;
                    this.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                    this.Grid_Direction.Visibility = Visibility.Collapsed;
                    break;
                case EnumStyle.Wave:
                    this.Grid_ColorSetting_Advanced.Visibility = Visibility.Visible;
                    this.RadioButton_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                    this.image_ColorSetting_Rainbow.Visibility = Visibility.Visible;
                    this.RadioButton_ColorSetting_chx_Custom.Visibility = Visibility.Visible;
                    this.CheckBox_ColorSetting_Color1.Visibility = Visibility.Visible;
                    this.CheckBox_ColorSetting_Color2.Visibility = Visibility.Visible;
                    this.CheckBox_ColorSetting_Color3.Visibility = Visibility.Visible;
                    this.CheckBox_ColorSetting_Color4.Visibility = Visibility.Visible;
                    this.Grid_Brightness_Advanced.Visibility = Visibility.Visible;
                    this.Grid_LightSpeed_Basic.Visibility = Visibility.Collapsed;
                    this.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                    this.Grid_Direction.Visibility = Visibility.Visible;
                    break;
                case EnumStyle.Off:
                    this.Grid_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
                    this.Grid_Brightness_Advanced.Visibility = Visibility.Collapsed;
                    this.Grid_LightSpeed_Basic.Visibility = Visibility.Collapsed;
                    this.Grid_LightSpeed_Advanced.Visibility = Visibility.Collapsed;
                    this.Grid_Direction.Visibility = Visibility.Collapsed;
                    break;
            }

            this.Update_Customized_Setting();
            //預覽燈效
            this.PreviewEffect();
            //解鎖UI
            MainData.main_window.PerKey_UI_Lock();
        }

        #endregion ComboBox

        #region RadioButton_Advanced_Select
        private void RadioButton_Advanced_Select_Checked(object sender, RoutedEventArgs e)
        {
            if ((sender as RadioButton).IsFocused)
            {
            }
        }

        #endregion RadioButton_Advanced_Select

        #region RadioButton_Basic_Direction
        /// <summary>
        /// Direction radio handler: ignored while bUpdateUI is raised; otherwise runs
        /// Update_Customized_Setting and previews.
        /// </summary>
        private void RadioButton_Basic_Direction(object sender, RoutedEventArgs e)
        {
            if (this.bUpdateUI)
            {
                return;
            }

            MainData.LogMessage.WriteErrLog("-EZ120 Direction");

            this.Update_Customized_Setting();

            //預覽燈效
            this.PreviewEffect();
            //解鎖UI
            MainData.main_window.PerKey_UI_Lock();
        }
        #endregion RadioButton_Basic_Direction

        /// <summary>
        /// Rainbow or custom color radio handler: ignored while bUpdateUI is raised or no part is
        /// current; the log line records whether rainbow is checked.
        /// </summary>
        private void RadioButton_ColorSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (this.bUpdateUI)
            {
                return;
            }

            if (MainData.main_window.CurrentPartIndex == -1)
            {
                return;
            }

            MainData.LogMessage.WriteErrLog("-EZ120 ColorSetting Rainbow: " + (this.RadioButton_ColorSetting_Rainbow.IsChecked == true));

            this.Update_Customized_Setting();

            //預覽燈效
            this.PreviewEffect();
            //解鎖UI
            MainData.main_window.PerKey_UI_Lock();
        }

        /// <summary>
        /// Writes the isMBSync flag to the current profile's data, shows the mask when it is set,
        /// then runs the full Apply, which saves the profile.
        /// </summary>
        private void MBSyncCheck_Click(object sender, RoutedEventArgs e)
        {
            MainData.LogMessage.WriteErrLog("-EZ120 MBSync");

            MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.isMBSync = MBSyncCheck.IsChecked == true ? true : false;
            this.MBSyncMask.Visibility = MBSyncCheck.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;

            this.Button_Apply_Click(null, null);
        }

        /// <summary>
        /// LED mode radio handler: previews only; unlike the direction and color handlers it does
        /// not call Update_Customized_Setting.
        /// </summary>
        private void RadioButton_Basic_LEDMode_Checked(object sender, RoutedEventArgs e)
        {
            if (this.bUpdateUI)
            {
                return;
            }

            MainData.LogMessage.WriteErrLog("-EZ120 LEDMode_Checked");

            //預覽燈效
            this.PreviewEffect();
            //解鎖UI
            MainData.main_window.PerKey_UI_Lock();
        }

        /// <summary>
        /// Discards unsaved control changes: leaves the customize view if it is open, refills the
        /// controls for the checked port from stored data and, if edits were pending, clears the
        /// flag, unlocks the main UI and previews the stored effect.
        /// </summary>
        public void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            MainData.LogMessage.WriteErrLog("-EZ120 Button_Cancel_Click");

            if (this.Grid_Customized.Visibility.Equals(Visibility.Visible))
            {
                this.Button_GotoBasic_Click(null, null);
            }

            int port = this.GetUIPortIndex();

            this.UpdateUI(port);
            
            if (DataCenter.bModified_PerKey)
            {
                DataCenter.bModified_PerKey = false;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_ML);
                //預覽燈效
                this.PreviewEffect();
            }
        }

        /// <summary>
        /// Same reload for a given port without leaving the customize view; -1 makes UpdateUI use
        /// the stored PortSelectIndex.
        /// </summary>
        public void Button_Cancel_Click(int currentPort = -1)
        {
            MainData.LogMessage.WriteErrLog("-EZ120 Button_Cancel_Click Port");

            this.UpdateUI(currentPort);

            if (DataCenter.bModified_PerKey)
            {
                DataCenter.bModified_PerKey = false;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_ML);
                //預覽燈效
                this.PreviewEffect();
            }
        }
        /// <summary>
        /// Lets a nested ScrollViewer pass the wheel to its parent at the ends: while it can still
        /// move in the wheel's direction it handles the wheel itself; at the top or bottom the
        /// nearest ancestor ScrollViewer scrolls by a third of the delta and the event is marked
        /// handled. Example: Delta -120 at the bottom moves the parent down 40. A Delta of 0 counts
        /// as neither direction and also goes to the parent.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = sender as ScrollViewer;

            if (scrollViewer != null)
            {
                double currentVerticalPos = scrollViewer.VerticalOffset;
                double scrollableHeight = scrollViewer.ScrollableHeight;

                bool scrollingDown = e.Delta < 0;
                bool scrollingUp = e.Delta > 0;

                if ((scrollingDown && currentVerticalPos < scrollableHeight) ||
                    (scrollingUp && currentVerticalPos > 0))
                {
                    return;
                }

                ScrollViewer parentScrollViewer = FindParent<ScrollViewer>(scrollViewer);

                if (parentScrollViewer != null)
                {
                    // Integer division: a Delta of 100 moves 33 pixels.
                    parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - (e.Delta / 3));
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Walks up the visual tree from the parent of child and returns the first T found, or
        /// null; child itself is never returned.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            while (parentObject != null && !(parentObject is T))
            {
                parentObject = VisualTreeHelper.GetParent(parentObject);
            }

            return parentObject as T;
        }
    }
}
