/*
 * Creates every named element of an LCD panel user control in code and connects each interactive
 * one to its event handler. Four small factory helpers build check boxes, radio buttons, buttons
 * and toggle buttons with their handlers already attached, and InitializeComponent calls them
 * while it fills the fields one by one. Sections for brightness, hardware-monitor sensors, images,
 * banner text, clocks, weather and the editors share the control's fields. Many controls of one
 * kind share a single handler, so within a group only the sender argument tells the controls
 * apart.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using static UCWindow.UC_Row_VirtualSpace;
using CommonClass;
using System.Windows.Media.Effects;
using UCWindow;
using static CommonClass.G_EditCheck;
using GifEditor;
using System.IO.Compression;
using System.Windows.Interop;
using System.Security.Cryptography;
using System.Security.AccessControl;
using System.Net.NetworkInformation;
using System.Windows.Automation.Peers;
using Microsoft.Win32;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Panel_OLED3.xaml
    /// </summary>
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Declared as a Grid, not a Canvas; code that uses it gets Grid layout behaviour.
        /// </summary>
        internal Grid CanvasMain;
        internal Border LCD_Switch_Border;
        internal TextBlock LCD_Switch;
        internal CheckBox ckbLCD;
        internal Grid gridLCD;
        internal Button Button_AppShortcut;
        internal Button Button_Brightness;
        internal Grid gridSlider_Brightness;
        internal Border _Border;
        /// <summary>
        /// Slider_Brightness is paired with the Cancel and OK buttons below, each of which has its
        /// own Click handler.
        /// </summary>
        internal UC_Slider_Style_S Slider_Brightness;
        internal Button Button_Brightness_Cancel;
        internal Button Button_Brightness_OK;
        internal Button Button_Direction;
        internal Border LCD_Mute_Border;
        internal TextBlock LCD_Mute;
        internal CheckBox ckbLCD_Mute;
        internal Border LCD_AlarmSetting_Border;
        internal TextBlock LCD_AlarmSetting;
        internal Button Button_AlarmSetting;
        /// <summary>
        /// Each of these five mode radio buttons gets its own Checked handler, so each mode switch
        /// runs separate code.
        /// </summary>
        internal RadioButton rdbHardwareMonitor;
        internal RadioButton rdbGifImage;
        internal RadioButton rdbBanner;
        internal RadioButton rdbClock;
        internal RadioButton rdbWeather;
        internal Image bg;
        internal Rectangle HardwareMonitor_Rect;
        internal Image LCD_previewV;
        internal Image LCD_previewH;
        internal Image HardwareMonitor_title;
        internal Image HardwareMonitor_1;
        internal Image HardwareMonitor_point;
        internal Image HardwareMonitor_2;
        internal Image HardwareMonitor_3;
        internal Image HardwareMonitor_4;
        internal Image HardwareMonitor_unit;
        /// <summary>
        /// Vertical and horizontal variants come in matching Viewbox/Canvas pairs, and the V/H
        /// suffix marks the orientation throughout the fields below.
        /// </summary>
        internal Viewbox ViewBox_CGIFParseV;
        internal Canvas Canvas_CGIFParseV;
        internal Viewbox ViewBox_CGIFParseH;
        internal Canvas Canvas_CGIFParseH;
        /// <summary>
        /// LCD_Video has handlers for MediaEnded and for its own Unloaded event, so the end of
        /// playback and removal of the player each run code.
        /// </summary>
        internal MediaElement LCD_Video;
        internal TextBlock LCD_Preview;
        internal Grid gridHardwareMonitor;
        internal TextBlock LCD_HardwareMonitor_Display;
        internal TextBlock LCD_HardwareMonitor_ChooseUp5;
        internal TextBlock LCD_HardwareMonitor_LuckyMode;
        /// <summary>
        /// Besides Checked and Unchecked, ckbLuckyMode also reacts to the mouse entering and
        /// leaving it.
        /// </summary>
        internal CheckBox ckbLuckyMode;
        internal TextBlock LCD_HardwareMonitor_Design;
        internal CheckBox ckbSelectAll;
        internal Grid gridHardwareMonitor_LuckyOff;
        /// <summary>
        /// Each ckbHWM_ category box has its own pair of handlers, while every sensor box in that
        /// category shares one pair: 13 temperature boxes, 12 fan boxes, 2 voltage boxes, 5
        /// performance boxes and 3 status boxes.
        /// </summary>
        internal CheckBox ckbHWM_Temperature;
        internal Grid gridHW_Temperature;
        internal CheckBox ckbTemperature_CPU_CORE;
        internal CheckBox ckbTemperature_CPU_Socket;
        internal CheckBox ckbTemperature_System;
        internal CheckBox ckbTemperature_MOS;
        internal CheckBox ckbTemperature_PCH;
        internal CheckBox ckbTemperature_CHIPSETA;
        internal CheckBox ckbTemperature_CHIPSETB;
        internal CheckBox ckbTemperature_PCIE1;
        internal CheckBox ckbTemperature_PCIE2;
        internal CheckBox ckbTemperature_M21;
        internal CheckBox ckbTemperature_M23;
        internal CheckBox ckbTemperature_TSEN1;
        internal CheckBox ckbTemperature_TSEN2;
        internal CheckBox ckbHWM_FanSpeed;
        internal Grid gridHW_FanSpeed;
        internal CheckBox ckbFanSpeed_CPU;
        internal CheckBox ckbFanSpeed_PUMP1;
        internal CheckBox ckbFanSpeed_PUMP2;
        internal CheckBox ckbFanSpeed_System1;
        internal CheckBox ckbFanSpeed_System2;
        internal CheckBox ckbFanSpeed_System3;
        internal CheckBox ckbFanSpeed_System4;
        internal CheckBox ckbFanSpeed_System5;
        internal CheckBox ckbFanSpeed_System6;
        internal CheckBox ckbFanSpeed_System7;
        internal CheckBox ckbFanSpeed_System8;
        internal CheckBox ckbFanSpeed_WFLOW;
        internal CheckBox ckbHWM_Voltage;
        internal Grid gridHW_Voltage;
        internal CheckBox ckbVoltage_CPU;
        internal CheckBox ckbVoltage_DDR;
        internal CheckBox ckbHWM_Performance;
        internal Grid gridHW_Performance;
        internal CheckBox ckbPerformance_CPU;
        internal CheckBox ckbPerformance_GPU;
        internal CheckBox ckbPerformance_VRAM;
        internal CheckBox ckbPerformance_RAM;
        internal CheckBox ckbPerformance_FPS;
        internal CheckBox ckbHWM_HMStatus;
        internal Grid gridHW_HMStatus;
        internal CheckBox ckbHMStatus_CPU;
        internal CheckBox ckbHMStatus_DDR;
        internal CheckBox ckbHMStatus_GPU;
        internal TextBlock tbxStatusText_Copy;
        internal Grid gridHardwareMonitor_LuckyOn;
        internal TextBlock LCD_HW_Choose;
        /// <summary>
        /// Each orientation grid holds four preset radio buttons that share one Checked handler,
        /// plus an unnamed customize button that is added to the grid's Children; because that
        /// button has no field, it can only be reached through Children.
        /// </summary>
        internal Grid gridHardwareMonitorV;
        internal Image DefaultHardwareMonitorV1;
        internal Image DefaultHardwareMonitorV2;
        internal Image DefaultHardwareMonitorV3;
        internal Rectangle HardwareMonitor_RectV;
        internal Image DefaultHardwareMonitorV4;
        internal RadioButton rdbDefaultHardwareMonitorV1;
        internal RadioButton rdbDefaultHardwareMonitorV2;
        internal RadioButton rdbDefaultHardwareMonitorV3;
        internal RadioButton rdbDefaultHardwareMonitorV4;
        internal Grid gridHardwareMonitorH;
        internal Image DefaultHardwareMonitorH1;
        internal Image DefaultHardwareMonitorH2;
        internal Image DefaultHardwareMonitorH3;
        internal Rectangle HardwareMonitor_RectH;
        internal Image DefaultHardwareMonitorH4;
        internal RadioButton rdbDefaultHardwareMonitorH1;
        internal RadioButton rdbDefaultHardwareMonitorH2;
        internal RadioButton rdbDefaultHardwareMonitorH3;
        internal RadioButton rdbDefaultHardwareMonitorH4;
        internal Rectangle rectHardwareMonitor_LuckyMask;
        internal Grid gridGifImg;
        internal TextBlock LCD_Image_Display;
        internal Grid gridGifImgV;
        internal TextBlock LCD_Image_FormatV;
        internal WrapPanel WrapPanelImgV;
        internal Grid gridGifImgH;
        internal TextBlock LCD_Image_FormatH;
        internal WrapPanel WrapPanelImgH;
        internal Grid gridBanner;
        internal TextBlock LCD_Banner_Step1;
        internal TextBlock LCD_Banner_Step2;
        internal Image LCD_Banner_Text_Info;
        /// <summary>
        /// The four banner toggle buttons are wired through Click, which WPF raises for user clicks
        /// but not when IsChecked is set in code.
        /// </summary>
        internal ToggleButton LCD_Banner_tb_Font;
        internal Rectangle LCD_Banner_rect_Color;
        internal ToggleButton LCD_Banner_tb_Color;
        internal ToggleButton LCD_Banner_tb_Lines;
        internal ToggleButton LCD_Banner_tb_Speed;
        internal Grid gridBannerV;
        internal TextBlock LCD_Banner_FormatV;
        internal WrapPanel WrapPanelBannerV;
        internal Grid canLCD_BannerTextpreviewV;
        internal Image LCD_BannerTextpreviewV;
        internal Grid gridBannerH;
        internal TextBlock LCD_Banner_FormatH;
        internal WrapPanel WrapPanelBannerH;
        internal Grid canLCD_BannerTextpreviewH;
        internal Image LCD_BannerTextpreviewH;
        internal TextBox tbxBannerTypeHere;
        /// <summary>
        /// tbxBannerText carries the most handlers of any element: text, selection and focus
        /// changes, right-button release, and routed command execution.
        /// </summary>
        internal TextBox tbxBannerText;
        internal Border Border_Caret;
        internal TextBox tbxBannerText2;
        internal TextBox tbxBannerText_Copy;
        internal TextBlock tbkBannerCount;
        internal Button Button_BannerUpload;
        internal Grid gridClock;
        internal TextBlock LCD_Clock_Choose;
        /// <summary>
        /// Despite the ckb prefix, both clock style choices are RadioButtons, each with its own
        /// Checked handler.
        /// </summary>
        internal RadioButton ckbClockStyle_Date;
        internal RadioButton ckbClockStyle_DateTime;
        internal Grid gridClockV;
        internal Image DefaultClockV1;
        internal Image DefaultClockV2;
        internal Image DefaultClockV3;
        internal Image DefaultClockV4;
        internal Image DefaultClockV5;
        internal Image DefaultClockV6;
        internal Image DefaultClockV7;
        internal Image DefaultClockV8;
        internal Image DefaultClockV9;
        internal Image DefaultClockV10;
        /// <summary>
        /// All ten vertical clock radio buttons share RdbDefaultClockV_Checked, and the ten
        /// horizontal ones share RdbDefaultClockH_Checked.
        /// </summary>
        internal RadioButton rdbDefaultClockV1;
        internal RadioButton rdbDefaultClockV2;
        internal RadioButton rdbDefaultClockV3;
        internal RadioButton rdbDefaultClockV4;
        internal RadioButton rdbDefaultClockV5;
        internal RadioButton rdbDefaultClockV6;
        internal RadioButton rdbDefaultClockV7;
        internal RadioButton rdbDefaultClockV8;
        internal RadioButton rdbDefaultClockV9;
        internal RadioButton rdbDefaultClockV10;
        internal Grid gridClockH;
        internal Image DefaultClockH1;
        internal Image DefaultClockH2;
        internal Image DefaultClockH3;
        internal Image DefaultClockH4;
        internal Image DefaultClockH5;
        internal Image DefaultClockH6;
        internal Image DefaultClockH7;
        internal Image DefaultClockH8;
        internal Image DefaultClockH9;
        internal Image DefaultClockH10;
        internal RadioButton rdbDefaultClockH1;
        internal RadioButton rdbDefaultClockH2;
        internal RadioButton rdbDefaultClockH3;
        internal RadioButton rdbDefaultClockH4;
        internal RadioButton rdbDefaultClockH5;
        internal RadioButton rdbDefaultClockH6;
        internal RadioButton rdbDefaultClockH7;
        internal RadioButton rdbDefaultClockH8;
        internal RadioButton rdbDefaultClockH9;
        internal RadioButton rdbDefaultClockH10;
        internal Grid gridWeather;
        internal TextBlock LCD_Weather;
        /// <summary>
        /// ckbWeather has its own Checked and Unchecked pair.
        /// </summary>
        internal CheckBox ckbWeather;
        internal TextBlock LCD_Weather_Location;
        internal Image LCD_Weather_imgLocation;
        internal Grid gridWeatherOn;
        internal TextBlock LCD_Weather_WeatherOn_Info1;
        internal TextBlock LCD_Weather_WeatherOn_Info2;
        internal TextBlock LCD_Weather_LastUpdateTime;
        internal TextBlock LCD_Weather_WeatherOn_Info3;
        internal TextBlock LCD_Weather_WeatherOn_Info4;
        internal TextBlock LCD_Weather_WeatherOn_Info5;
        internal TextBlock LCD_Weather_WeatherOn_UV_Index;
        internal Grid gridWeatherOff;
        internal TextBlock LCD_Weather_WeatherOff_Provide;
        internal TextBlock LCD_Weather_WeatherOff_Info;
        internal Button Button_LCDApply;
        internal Canvas Canvas_Direction;
        internal Canvas Canvas_HWCustomize;
        internal Canvas Canvas_Loading;
        internal Rectangle UploadMask;
        internal Image LCD_Loading;
        internal Button Button_Back;
        internal Grid gridEditImage;
        /// <summary>
        /// The three editors are full user controls, each created with its own constructor, beside
        /// the grids named for them.
        /// </summary>
        internal UC_Panel_ImageEditor ImageEditor;
        internal Grid gridEditVideo;
        internal UC_Panel_VideoEditor VideoEditor;
        internal Grid gridEditPCM;
        internal UC_Panel_AlarmEditor AlarmEditor;

        /// <summary>
        /// Subscribes the two handlers before the box is returned, so any later change to
        /// IsChecked, even during setup, runs the matching handler.
        /// </summary>
        private static CheckBox CreateCheckBox(RoutedEventHandler onChecked, RoutedEventHandler onUnchecked)
        {
            var box = new CheckBox();
            box.Checked += onChecked;
            box.Unchecked += onUnchecked;
            return box;
        }

        /// <summary>
        /// Attaches only Checked; when another choice is selected this one is unchecked without any
        /// handler being told.
        /// </summary>
        private static RadioButton CreateRadioButton(RoutedEventHandler onChecked)
        {
            var choice = new RadioButton();
            choice.Checked += onChecked;
            return choice;
        }

        /// <summary>
        /// Returns a plain Button whose single Click handler is its only behaviour at creation.
        /// </summary>
        private static Button CreateButton(RoutedEventHandler onClick)
        {
            var button = new Button();
            button.Click += onClick;
            return button;
        }

        /// <summary>
        /// Subscribes Click rather than Checked, so setting IsChecked in code does not run the
        /// handler.
        /// </summary>
        private static ToggleButton CreateToggleButton(RoutedEventHandler onClick)
        {
            var toggle = new ToggleButton();
            toggle.Click += onClick;
            return toggle;
        }

        /// <summary>
        /// Each call subscribes Loaded and Unloaded again and replaces every field with a new
        /// instance, so calling it a second time doubles the control's own handlers and leaves the
        /// earlier elements still wired to theirs. Controls are created in the same order as their
        /// fields, and every handler is attached in the same statement or right after creation.
        /// PreviewExecuted is added through AddHandler because it is an attached routed event, so
        /// routed commands the TextBox receives, such as Paste, reach the handler before the
        /// TextBox runs them. Apart from the two customize buttons added to the V and H
        /// hardware-monitor grids, the method gives no element a parent or sets any property.
        /// </summary>
        public void InitializeComponent()
        {
            Loaded += UserControl_Loaded;
            Unloaded += UserControl_Unloaded;

            CanvasMain = new Grid();
            LCD_Switch_Border = new Border();
            LCD_Switch = new TextBlock();
            ckbLCD = CreateCheckBox(CkbLCD_Checked, CkbLCD_Unchecked);
            gridLCD = new Grid();
            Button_AppShortcut = CreateButton(Button_AppShortcut_Click);
            Button_Brightness = CreateButton(Button_Brightness_Click);
            gridSlider_Brightness = new Grid();
            _Border = new Border();
            Slider_Brightness = new UC_Slider_Style_S();
            Button_Brightness_Cancel = CreateButton(Button_Brightness_Cancel_Click);
            Button_Brightness_OK = CreateButton(Button_Brightness_OK_Click);
            Button_Direction = CreateButton(Button_Direction_Click);
            LCD_Mute_Border = new Border();
            LCD_Mute = new TextBlock();
            ckbLCD_Mute = CreateCheckBox(CkbLCD_Mute_Checked, CkbLCD_Mute_Unchecked);
            LCD_AlarmSetting_Border = new Border();
            LCD_AlarmSetting = new TextBlock();
            Button_AlarmSetting = CreateButton(Button_AlarmSetting_Click);

            rdbHardwareMonitor = CreateRadioButton(RdbHardwareMonitor_Checked);
            rdbGifImage = CreateRadioButton(RdbGifImage_Checked);
            rdbBanner = CreateRadioButton(RdbBanner_Checked);
            rdbClock = CreateRadioButton(RdbClock_Checked);
            rdbWeather = CreateRadioButton(RdbWeather_Checked);

            bg = new Image();
            HardwareMonitor_Rect = new Rectangle();
            LCD_previewV = new Image();
            LCD_previewH = new Image();
            HardwareMonitor_title = new Image();
            HardwareMonitor_1 = new Image();
            HardwareMonitor_point = new Image();
            HardwareMonitor_2 = new Image();
            HardwareMonitor_3 = new Image();
            HardwareMonitor_4 = new Image();
            HardwareMonitor_unit = new Image();
            ViewBox_CGIFParseV = new Viewbox();
            Canvas_CGIFParseV = new Canvas();
            ViewBox_CGIFParseH = new Viewbox();
            Canvas_CGIFParseH = new Canvas();

            LCD_Video = new MediaElement();
            LCD_Video.MediaEnded += Me_VideoPlayer_MediaEnded;
            LCD_Video.Unloaded += Me_VideoPlayer_Unloaded;
            LCD_Preview = new TextBlock();

            gridHardwareMonitor = new Grid();
            LCD_HardwareMonitor_Display = new TextBlock();
            LCD_HardwareMonitor_ChooseUp5 = new TextBlock();
            LCD_HardwareMonitor_LuckyMode = new TextBlock();
            ckbLuckyMode = CreateCheckBox(CkbLuckyMode_Checked, CkbLuckyMode_Unchecked);
            ckbLuckyMode.MouseEnter += CkbLuckyMode_MouseEnter;
            ckbLuckyMode.MouseLeave += CkbLuckyMode_MouseLeave;
            LCD_HardwareMonitor_Design = new TextBlock();
            ckbSelectAll = CreateCheckBox(CkbSelectAll_Checked, CkbSelectAll_Unchecked);
            gridHardwareMonitor_LuckyOff = new Grid();

            ckbHWM_Temperature = CreateCheckBox(CkbHWM_Temperature_Checked, CkbHWM_Temperature_Unchecked);
            gridHW_Temperature = new Grid();
            ckbTemperature_CPU_CORE = CreateCheckBox(CkbTemperature_Checked, CkbTemperature_Unchecked);
            ckbTemperature_CPU_Socket = CreateCheckBox(CkbTemperature_Checked, CkbTemperature_Unchecked);
            ckbTemperature_System = CreateCheckBox(CkbTemperature_Checked, CkbTemperature_Unchecked);
            ckbTemperature_MOS = CreateCheckBox(CkbTemperature_Checked, CkbTemperature_Unchecked);
            ckbTemperature_PCH = CreateCheckBox(CkbTemperature_Checked, CkbTemperature_Unchecked);
            ckbTemperature_CHIPSETA = CreateCheckBox(CkbTemperature_Checked, CkbTemperature_Unchecked);
            ckbTemperature_CHIPSETB = CreateCheckBox(CkbTemperature_Checked, CkbTemperature_Unchecked);
            ckbTemperature_PCIE1 = CreateCheckBox(CkbTemperature_Checked, CkbTemperature_Unchecked);
            ckbTemperature_PCIE2 = CreateCheckBox(CkbTemperature_Checked, CkbTemperature_Unchecked);
            ckbTemperature_M21 = CreateCheckBox(CkbTemperature_Checked, CkbTemperature_Unchecked);
            ckbTemperature_M23 = CreateCheckBox(CkbTemperature_Checked, CkbTemperature_Unchecked);
            ckbTemperature_TSEN1 = CreateCheckBox(CkbTemperature_Checked, CkbTemperature_Unchecked);
            ckbTemperature_TSEN2 = CreateCheckBox(CkbTemperature_Checked, CkbTemperature_Unchecked);

            ckbHWM_FanSpeed = CreateCheckBox(CkbHWM_FanSpeed_Checked, CkbHWM_FanSpeed_Unchecked);
            gridHW_FanSpeed = new Grid();
            ckbFanSpeed_CPU = CreateCheckBox(CkbFanSpeed_Checked, CkbFanSpeed_Unchecked);
            ckbFanSpeed_PUMP1 = CreateCheckBox(CkbFanSpeed_Checked, CkbFanSpeed_Unchecked);
            ckbFanSpeed_PUMP2 = CreateCheckBox(CkbFanSpeed_Checked, CkbFanSpeed_Unchecked);
            ckbFanSpeed_System1 = CreateCheckBox(CkbFanSpeed_Checked, CkbFanSpeed_Unchecked);
            ckbFanSpeed_System2 = CreateCheckBox(CkbFanSpeed_Checked, CkbFanSpeed_Unchecked);
            ckbFanSpeed_System3 = CreateCheckBox(CkbFanSpeed_Checked, CkbFanSpeed_Unchecked);
            ckbFanSpeed_System4 = CreateCheckBox(CkbFanSpeed_Checked, CkbFanSpeed_Unchecked);
            ckbFanSpeed_System5 = CreateCheckBox(CkbFanSpeed_Checked, CkbFanSpeed_Unchecked);
            ckbFanSpeed_System6 = CreateCheckBox(CkbFanSpeed_Checked, CkbFanSpeed_Unchecked);
            ckbFanSpeed_System7 = CreateCheckBox(CkbFanSpeed_Checked, CkbFanSpeed_Unchecked);
            ckbFanSpeed_System8 = CreateCheckBox(CkbFanSpeed_Checked, CkbFanSpeed_Unchecked);
            ckbFanSpeed_WFLOW = CreateCheckBox(CkbFanSpeed_Checked, CkbFanSpeed_Unchecked);

            ckbHWM_Voltage = CreateCheckBox(CkbHWM_Voltage_Checked, CkbHWM_Voltage_Unchecked);
            gridHW_Voltage = new Grid();
            ckbVoltage_CPU = CreateCheckBox(CkbVoltage_Checked, CkbVoltage_Unchecked);
            ckbVoltage_DDR = CreateCheckBox(CkbVoltage_Checked, CkbVoltage_Unchecked);

            ckbHWM_Performance = CreateCheckBox(CkbHWM_Performance_Checked, CkbHWM_Performance_Unchecked);
            gridHW_Performance = new Grid();
            ckbPerformance_CPU = CreateCheckBox(CkbPerformance_Checked, CkbPerformance_Unchecked);
            ckbPerformance_GPU = CreateCheckBox(CkbPerformance_Checked, CkbPerformance_Unchecked);
            ckbPerformance_VRAM = CreateCheckBox(CkbPerformance_Checked, CkbPerformance_Unchecked);
            ckbPerformance_RAM = CreateCheckBox(CkbPerformance_Checked, CkbPerformance_Unchecked);
            ckbPerformance_FPS = CreateCheckBox(CkbPerformance_Checked, CkbPerformance_Unchecked);

            ckbHWM_HMStatus = CreateCheckBox(CkbHWM_HMStatus_Checked, CkbHWM_HMStatus_Unchecked);
            gridHW_HMStatus = new Grid();
            ckbHMStatus_CPU = CreateCheckBox(CkbHMStatus_Checked, CkbHMStatus_Unchecked);
            ckbHMStatus_DDR = CreateCheckBox(CkbHMStatus_Checked, CkbHMStatus_Unchecked);
            ckbHMStatus_GPU = CreateCheckBox(CkbHMStatus_Checked, CkbHMStatus_Unchecked);
            tbxStatusText_Copy = new TextBlock();

            gridHardwareMonitor_LuckyOn = new Grid();
            LCD_HW_Choose = new TextBlock();

            gridHardwareMonitorV = new Grid();
            DefaultHardwareMonitorV1 = new Image();
            DefaultHardwareMonitorV2 = new Image();
            DefaultHardwareMonitorV3 = new Image();
            HardwareMonitor_RectV = new Rectangle();
            DefaultHardwareMonitorV4 = new Image();
            rdbDefaultHardwareMonitorV1 = CreateRadioButton(RdbDefaultHardwareMonitorV_Checked);
            rdbDefaultHardwareMonitorV2 = CreateRadioButton(RdbDefaultHardwareMonitorV_Checked);
            rdbDefaultHardwareMonitorV3 = CreateRadioButton(RdbDefaultHardwareMonitorV_Checked);
            rdbDefaultHardwareMonitorV4 = CreateRadioButton(RdbDefaultHardwareMonitorV_Checked);
            gridHardwareMonitorV.Children.Add(CreateButton(Button_HWCustomize_Click));

            gridHardwareMonitorH = new Grid();
            DefaultHardwareMonitorH1 = new Image();
            DefaultHardwareMonitorH2 = new Image();
            DefaultHardwareMonitorH3 = new Image();
            HardwareMonitor_RectH = new Rectangle();
            DefaultHardwareMonitorH4 = new Image();
            rdbDefaultHardwareMonitorH1 = CreateRadioButton(RdbDefaultHardwareMonitorH_Checked);
            rdbDefaultHardwareMonitorH2 = CreateRadioButton(RdbDefaultHardwareMonitorH_Checked);
            rdbDefaultHardwareMonitorH3 = CreateRadioButton(RdbDefaultHardwareMonitorH_Checked);
            rdbDefaultHardwareMonitorH4 = CreateRadioButton(RdbDefaultHardwareMonitorH_Checked);
            gridHardwareMonitorH.Children.Add(CreateButton(Button_HWCustomize_Click));

            rectHardwareMonitor_LuckyMask = new Rectangle();

            gridGifImg = new Grid();
            LCD_Image_Display = new TextBlock();
            gridGifImgV = new Grid();
            LCD_Image_FormatV = new TextBlock();
            WrapPanelImgV = new WrapPanel();
            gridGifImgH = new Grid();
            LCD_Image_FormatH = new TextBlock();
            WrapPanelImgH = new WrapPanel();

            gridBanner = new Grid();
            LCD_Banner_Step1 = new TextBlock();
            LCD_Banner_Step2 = new TextBlock();
            LCD_Banner_Text_Info = new Image();
            LCD_Banner_Text_Info.MouseEnter += LCD_Banner_Text_Info_MouseEnter;
            LCD_Banner_Text_Info.MouseLeave += LCD_Banner_Text_Info_MouseLeave;
            LCD_Banner_tb_Font = CreateToggleButton(LCD_Banner_tb_Font_Click);
            LCD_Banner_rect_Color = new Rectangle();
            LCD_Banner_tb_Color = CreateToggleButton(LCD_Banner_tb_Color_Click);
            LCD_Banner_tb_Lines = CreateToggleButton(LCD_Banner_tb_Lines_Click);
            LCD_Banner_tb_Speed = CreateToggleButton(LCD_Banner_tb_Speed_Click);
            gridBannerV = new Grid();
            LCD_Banner_FormatV = new TextBlock();
            WrapPanelBannerV = new WrapPanel();
            canLCD_BannerTextpreviewV = new Grid();
            LCD_BannerTextpreviewV = new Image();
            gridBannerH = new Grid();
            LCD_Banner_FormatH = new TextBlock();
            WrapPanelBannerH = new WrapPanel();
            canLCD_BannerTextpreviewH = new Grid();
            LCD_BannerTextpreviewH = new Image();
            tbxBannerTypeHere = new TextBox();

            tbxBannerText = new TextBox();
            tbxBannerText.TextChanged += TbxBannerText_TextChanged;
            tbxBannerText.PreviewMouseRightButtonUp += TbxBannerText_PreviewMouseRightButtonUp;
            tbxBannerText.AddHandler(CommandManager.PreviewExecutedEvent, new ExecutedRoutedEventHandler(TbxBannerText_PreviewExecuted));
            tbxBannerText.GotFocus += TbxBannerText_GotFocus;
            tbxBannerText.LostFocus += TbxBannerText_LostFocus;
            tbxBannerText.SelectionChanged += TbxBannerText_SelectionChanged;
            Border_Caret = new Border();
            tbxBannerText2 = new TextBox();
            tbxBannerText_Copy = new TextBox();
            tbkBannerCount = new TextBlock();
            Button_BannerUpload = CreateButton(Button_BannerUpload_Click);

            gridClock = new Grid();
            LCD_Clock_Choose = new TextBlock();
            ckbClockStyle_Date = CreateRadioButton(CkbClockStyle_Date_Checked);
            ckbClockStyle_DateTime = CreateRadioButton(CkbClockStyle_DateTime_Checked);

            gridClockV = new Grid();
            DefaultClockV1 = new Image();
            DefaultClockV2 = new Image();
            DefaultClockV3 = new Image();
            DefaultClockV4 = new Image();
            DefaultClockV5 = new Image();
            DefaultClockV6 = new Image();
            DefaultClockV7 = new Image();
            DefaultClockV8 = new Image();
            DefaultClockV9 = new Image();
            DefaultClockV10 = new Image();
            rdbDefaultClockV1 = CreateRadioButton(RdbDefaultClockV_Checked);
            rdbDefaultClockV2 = CreateRadioButton(RdbDefaultClockV_Checked);
            rdbDefaultClockV3 = CreateRadioButton(RdbDefaultClockV_Checked);
            rdbDefaultClockV4 = CreateRadioButton(RdbDefaultClockV_Checked);
            rdbDefaultClockV5 = CreateRadioButton(RdbDefaultClockV_Checked);
            rdbDefaultClockV6 = CreateRadioButton(RdbDefaultClockV_Checked);
            rdbDefaultClockV7 = CreateRadioButton(RdbDefaultClockV_Checked);
            rdbDefaultClockV8 = CreateRadioButton(RdbDefaultClockV_Checked);
            rdbDefaultClockV9 = CreateRadioButton(RdbDefaultClockV_Checked);
            rdbDefaultClockV10 = CreateRadioButton(RdbDefaultClockV_Checked);

            gridClockH = new Grid();
            DefaultClockH1 = new Image();
            DefaultClockH2 = new Image();
            DefaultClockH3 = new Image();
            DefaultClockH4 = new Image();
            DefaultClockH5 = new Image();
            DefaultClockH6 = new Image();
            DefaultClockH7 = new Image();
            DefaultClockH8 = new Image();
            DefaultClockH9 = new Image();
            DefaultClockH10 = new Image();
            rdbDefaultClockH1 = CreateRadioButton(RdbDefaultClockH_Checked);
            rdbDefaultClockH2 = CreateRadioButton(RdbDefaultClockH_Checked);
            rdbDefaultClockH3 = CreateRadioButton(RdbDefaultClockH_Checked);
            rdbDefaultClockH4 = CreateRadioButton(RdbDefaultClockH_Checked);
            rdbDefaultClockH5 = CreateRadioButton(RdbDefaultClockH_Checked);
            rdbDefaultClockH6 = CreateRadioButton(RdbDefaultClockH_Checked);
            rdbDefaultClockH7 = CreateRadioButton(RdbDefaultClockH_Checked);
            rdbDefaultClockH8 = CreateRadioButton(RdbDefaultClockH_Checked);
            rdbDefaultClockH9 = CreateRadioButton(RdbDefaultClockH_Checked);
            rdbDefaultClockH10 = CreateRadioButton(RdbDefaultClockH_Checked);

            gridWeather = new Grid();
            LCD_Weather = new TextBlock();
            ckbWeather = CreateCheckBox(CkbWeather_Checked, CkbWeather_Unchecked);
            LCD_Weather_Location = new TextBlock();
            LCD_Weather_imgLocation = new Image();
            gridWeatherOn = new Grid();
            LCD_Weather_WeatherOn_Info1 = new TextBlock();
            LCD_Weather_WeatherOn_Info2 = new TextBlock();
            LCD_Weather_LastUpdateTime = new TextBlock();
            LCD_Weather_WeatherOn_Info3 = new TextBlock();
            LCD_Weather_WeatherOn_Info4 = new TextBlock();
            LCD_Weather_WeatherOn_Info5 = new TextBlock();
            LCD_Weather_WeatherOn_UV_Index = new TextBlock();
            gridWeatherOff = new Grid();
            LCD_Weather_WeatherOff_Provide = new TextBlock();
            LCD_Weather_WeatherOff_Info = new TextBlock();

            Button_LCDApply = CreateButton(Button_LCDApply_Click);
            Canvas_Direction = new Canvas();
            Canvas_HWCustomize = new Canvas();
            Canvas_Loading = new Canvas();
            UploadMask = new Rectangle();
            LCD_Loading = new Image();
            Button_Back = CreateButton(Button_Back_Click);

            gridEditImage = new Grid();
            ImageEditor = new UC_Panel_ImageEditor();
            gridEditVideo = new Grid();
            VideoEditor = new UC_Panel_VideoEditor();
            gridEditPCM = new Grid();
            AlarmEditor = new UC_Panel_AlarmEditor();
        }
    }
}
