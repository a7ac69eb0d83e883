/*
 * Builds this control's visual content in code. InitializeComponent creates every element held in
 * the fields below and subscribes each interactive one to this class's event handlers. It then
 * adds all of them, in declaration order, as children of one root Grid, which becomes Content. The
 * monitor-item check boxes come from CreateMonitorItemCheckBox, so all of them report through one
 * shared Checked/Unchecked pair. Every field stays null until InitializeComponent has run.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System.Net.Http;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;
using Binding = System.Windows.Data.Binding;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using ListBox = System.Windows.Controls.ListBox;
using TextBox = System.Windows.Controls.TextBox;
using Timer = System.Timers.Timer;
using ToolTip = System.Windows.Controls.ToolTip;

namespace UC_Coreliquid
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow_S : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Notification popup: a grid, its border, the message text and an OK button whose Click
        /// goes to btn_OK.
        /// </summary>
        internal Grid Grid_PopNotifyMessage;
        internal Border br_Notiffy;
        internal TextBlock Txt_Notify;
        internal Button Btn_Notify_OK;
        internal Grid CanvasMain;
        internal Image img_Coreliquid_title_icon;
        internal TextBlock Coreliquid_Title;
        internal Border LCD_Switch_Border;
        internal TextBlock LCD_Switch;
        /// <summary>
        /// Master LCD switch; its Checked and Unchecked events go to two separate handlers rather
        /// than one toggle handler.
        /// </summary>
        internal CheckBox ckbLCD;
        internal Grid gridLCD;
        internal Button Button_Brightness;
        internal Grid gridSlider_Brightness;
        internal Border _Border;
        /// <summary>
        /// Brightness slider with Cancel and OK buttons, each button wired to its own Click
        /// handler.
        /// </summary>
        internal UC_Slider_Style_S Slider_Brightness;
        internal Button Button_Brightness_Cancel;
        internal Button Button_Brightness_OK;
        internal Button Button_Direction;
        /// <summary>
        /// Five mode selectors, one per kind of LCD content; each RadioButton has its own Checked
        /// handler.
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
        internal Image HardwareMonitor_2;
        internal Image HardwareMonitor_3;
        internal Image HardwareMonitor_4;
        internal Image HardwareMonitor_unit;
        internal Canvas Canvas_CGIFParseV;
        internal Canvas Canvas_CGIFParseH;
        /// <summary>
        /// LCD_Video sends MediaEnded, Loaded and Unloaded to the Me_VideoPlayer_* handlers, apart
        /// from the control's own Loaded and Unloaded handlers.
        /// </summary>
        internal MediaElement LCD_Video;
        internal TextBlock LCD_Preview;
        internal Grid gridHardwareMonitor;
        internal Ellipse preCircle1;
        internal Ellipse preCircle2;
        internal Ellipse preCircle3;
        internal Ellipse preCircle4;
        internal Ellipse preCircle5;
        internal TextBlock LCD_HardwareMonitor_Display;
        internal TextBlock LCD_HardwareMonitor_ChooseUp5;
        internal TextBlock LCD_HardwareMonitor_LuckyMode;
        /// <summary>
        /// ckbLuckyMode reacts to hover (MouseEnter, MouseLeave) as well as to Checked and
        /// Unchecked.
        /// </summary>
        internal CheckBox ckbLuckyMode;
        internal TextBlock LCD_HardwareMonitor_Design;
        internal ScrollViewer Sv_HWMonitor;
        internal Grid gridHardwareMonitor_LuckyOff;
        internal TextBlock HWMitem_CPU;
        /// <summary>
        /// Every monitor-item box from here through the fan-speed boxes is made by
        /// CreateMonitorItemCheckBox: 3 CPU, 3 GPU, 2 More, 3 PSU and 4 fan speed, so 15 boxes
        /// share the same two handlers.
        /// </summary>
        internal CheckBox ckbCPU_Frequency;
        internal CheckBox ckbCPU_Temperature;
        internal CheckBox ckbCPU_Usage;
        internal Grid gr_HW_GPU_block;
        internal TextBlock HWMitem_GPU;
        internal CheckBox ckbGPU_Frequency;
        internal CheckBox ckbGPU_Usage;
        internal CheckBox ckbGPU_Temperature;
        internal Grid gr_HW_More_block;
        internal TextBlock HWMitem_More;
        internal CheckBox ckbMore_LiquidTemperature;
        internal CheckBox ckbMore_FPS;
        internal TextBlock HWMitem_FanSpeed;
        internal Grid gr_PSU_Block;
        internal TextBlock HWMitem_PSU;
        internal CheckBox ckbPSU_PSUTemperature;
        internal CheckBox ckbPSU_PSUOutputWattage;
        internal CheckBox ckbPSU_PSUEffeciency;
        internal CheckBox ckbFanSpeed_Pump;
        internal CheckBox ckbFanSpeed_Radiator;
        internal CheckBox ckbFanSpeed_WaterBlock;
        internal CheckBox ckbFanSpeed_GISmart;
        internal Grid gridHardwareMonitor_LuckyOn;
        internal TextBlock LCD_HW_Choose;
        internal Grid gridHardwareMonitorV;
        internal Image DefaultHardwareMonitorV1;
        internal Image DefaultHardwareMonitorV2;
        internal Image DefaultHardwareMonitorV3;
        internal Rectangle HardwareMonitor_RectV;
        internal Image DefaultHardwareMonitorV4;
        /// <summary>
        /// All four vertical presets share RdbDefaultHardwareMonitorV_Checked; only the fourth also
        /// has MouseEnter and MouseLeave handlers.
        /// </summary>
        internal RadioButton rdbDefaultHardwareMonitorV1;
        internal RadioButton rdbDefaultHardwareMonitorV2;
        internal RadioButton rdbDefaultHardwareMonitorV3;
        internal RadioButton rdbDefaultHardwareMonitorV4;
        /// <summary>
        /// Both customize buttons, vertical and horizontal, share Button_HWCustomize_Click but have
        /// separate hover handlers for each orientation.
        /// </summary>
        internal Button bt_CustzHMSettingV;
        internal Grid gridHardwareMonitorH;
        internal Image DefaultHardwareMonitorH1;
        internal Image DefaultHardwareMonitorH2;
        internal Image DefaultHardwareMonitorH3;
        internal Rectangle HardwareMonitor_RectH;
        internal Image DefaultHardwareMonitorH4;
        /// <summary>
        /// Horizontal counterpart of the vertical presets: one shared Checked handler, with hover
        /// handlers on the fourth only.
        /// </summary>
        internal RadioButton rdbDefaultHardwareMonitorH1;
        internal RadioButton rdbDefaultHardwareMonitorH2;
        internal RadioButton rdbDefaultHardwareMonitorH3;
        internal RadioButton rdbDefaultHardwareMonitorH4;
        internal Button bt_CustzHMSettingH;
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
        /// tbxBannerText gets six subscriptions; PreviewExecuted is attached with AddHandler
        /// because TextBox exposes no CLR event for that routed command event, and the preview
        /// phase reaches the handler before the TextBox runs the command.
        /// </summary>
        internal TextBox tbxBannerText;
        internal Border Border_Caret;
        internal TextBox tbxBannerText2;
        internal TextBlock tbxBannerText_Copy;
        internal TextBlock tbkBannerCount;
        internal Button Button_BannerUpload;
        internal Grid gridClock;
        internal TextBlock LCD_Clock_Choose;
        internal Grid gridClockV;
        internal Image DefaultClockV1;
        internal Image DefaultClockV2;
        internal Image DefaultClockV3;
        internal Image DefaultClockV4;
        internal Image DefaultClockV5;
        /// <summary>
        /// The five vertical clock presets share RdbDefaultClockV_Checked; the horizontal set
        /// mirrors this with RdbDefaultClockH_Checked.
        /// </summary>
        internal RadioButton rdbDefaultClockV1;
        internal RadioButton rdbDefaultClockV2;
        internal RadioButton rdbDefaultClockV3;
        internal RadioButton rdbDefaultClockV4;
        internal RadioButton rdbDefaultClockV5;
        internal Grid gridClockH;
        internal Image DefaultClockH1;
        internal Image DefaultClockH2;
        internal Image DefaultClockH3;
        internal Image DefaultClockH4;
        internal Image DefaultClockH5;
        internal RadioButton rdbDefaultClockH1;
        internal RadioButton rdbDefaultClockH2;
        internal RadioButton rdbDefaultClockH3;
        internal RadioButton rdbDefaultClockH4;
        internal RadioButton rdbDefaultClockH5;
        internal Grid gridWeather;
        internal TextBlock LCD_Weather;
        /// <summary>
        /// Weather switch; Checked and Unchecked go to separate handlers, as with ckbLCD.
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
        internal Grid gridWeatherOff;
        internal TextBlock LCD_Weather_WeatherOff_Provide;
        internal TextBlock LCD_Weather_WeatherOff_Info;
        internal Button Button_LCDApply;
        internal Canvas Canvas_Direction;
        internal Canvas Canvas_HWCustomize;
        internal Grid gridEditImage;
        /// <summary>
        /// Image and video editor panels, each with a grid field declared beside it.
        /// </summary>
        internal UC_Panel_ImageEditor ImageEditor;
        internal Grid gridEditVideo;
        internal UC_Panel_VideoEditor VideoEditor;
        internal Canvas Canvas_Loading;
        internal Rectangle UploadMask;
        internal Canvas Canvas_CGIFLoading;
        internal Image LCD_Loading;
        internal Grid gr_MessageBox;
        /// <summary>
        /// The message box and the weather alarm are the last children added, so in the shared cell
        /// they draw above the rest unless a ZIndex is set.
        /// </summary>
        internal UC_Pop_MessageBox PopMessage;
        internal Grid gr_WeatherAlarm;
        internal UC_Pop_WeatherAlarm PopWeatherAlarm;

        /// <summary>
        /// Hooks Loaded and Unloaded first, then creates each element and subscribes its handlers
        /// right after creating it. No rows, columns or positions are set, so all children sit in
        /// the root grid's single cell and overlap; their order in the array sets drawing order,
        /// with earlier ones underneath.
        /// </summary>
        private void InitializeComponent()
        {
            Loaded += UserControl_Loaded;
            Unloaded += UserControl_Unloaded;

            Grid_PopNotifyMessage = new Grid();
            br_Notiffy = new Border();
            Txt_Notify = new TextBlock();
            Btn_Notify_OK = new Button();
            Btn_Notify_OK.Click += btn_OK;

            CanvasMain = new Grid();
            img_Coreliquid_title_icon = new Image();
            Coreliquid_Title = new TextBlock();
            LCD_Switch_Border = new Border();
            LCD_Switch = new TextBlock();
            ckbLCD = new CheckBox();
            ckbLCD.Checked += CkbLCD_Checked;
            ckbLCD.Unchecked += CkbLCD_Unchecked;

            gridLCD = new Grid();
            Button_Brightness = new Button();
            Button_Brightness.Click += Button_Brightness_Click;
            gridSlider_Brightness = new Grid();
            _Border = new Border();
            Slider_Brightness = new UC_Slider_Style_S();
            Button_Brightness_Cancel = new Button();
            Button_Brightness_Cancel.Click += Button_Brightness_Cancel_Click;
            Button_Brightness_OK = new Button();
            Button_Brightness_OK.Click += Button_Brightness_OK_Click;
            Button_Direction = new Button();
            Button_Direction.Click += Button_Direction_Click;

            rdbHardwareMonitor = new RadioButton();
            rdbHardwareMonitor.Checked += RdbHardwareMonitor_Checked;
            rdbGifImage = new RadioButton();
            rdbGifImage.Checked += RdbGifImage_Checked;
            rdbBanner = new RadioButton();
            rdbBanner.Checked += RdbBanner_Checked;
            rdbClock = new RadioButton();
            rdbClock.Checked += RdbClock_Checked;
            rdbWeather = new RadioButton();
            rdbWeather.Checked += RdbWeather_Checked;

            bg = new Image();
            HardwareMonitor_Rect = new Rectangle();
            LCD_previewV = new Image();
            LCD_previewH = new Image();
            HardwareMonitor_title = new Image();
            HardwareMonitor_1 = new Image();
            HardwareMonitor_2 = new Image();
            HardwareMonitor_3 = new Image();
            HardwareMonitor_4 = new Image();
            HardwareMonitor_unit = new Image();
            Canvas_CGIFParseV = new Canvas();
            Canvas_CGIFParseH = new Canvas();
            LCD_Video = new MediaElement();
            LCD_Video.MediaEnded += Me_VideoPlayer_MediaEnded;
            LCD_Video.Loaded += Me_VideoPlayer_Loaded;
            LCD_Video.Unloaded += Me_VideoPlayer_Unloaded;
            LCD_Preview = new TextBlock();

            gridHardwareMonitor = new Grid();
            preCircle1 = new Ellipse();
            preCircle2 = new Ellipse();
            preCircle3 = new Ellipse();
            preCircle4 = new Ellipse();
            preCircle5 = new Ellipse();
            LCD_HardwareMonitor_Display = new TextBlock();
            LCD_HardwareMonitor_ChooseUp5 = new TextBlock();
            LCD_HardwareMonitor_LuckyMode = new TextBlock();
            ckbLuckyMode = new CheckBox();
            ckbLuckyMode.MouseEnter += CkbLuckyMode_MouseEnter;
            ckbLuckyMode.MouseLeave += CkbLuckyMode_MouseLeave;
            ckbLuckyMode.Checked += CkbLuckyMode_Checked;
            ckbLuckyMode.Unchecked += CkbLuckyMode_Unchecked;
            LCD_HardwareMonitor_Design = new TextBlock();
            Sv_HWMonitor = new ScrollViewer();

            gridHardwareMonitor_LuckyOff = new Grid();
            HWMitem_CPU = new TextBlock();
            ckbCPU_Frequency = CreateMonitorItemCheckBox();
            ckbCPU_Temperature = CreateMonitorItemCheckBox();
            ckbCPU_Usage = CreateMonitorItemCheckBox();
            gr_HW_GPU_block = new Grid();
            HWMitem_GPU = new TextBlock();
            ckbGPU_Frequency = CreateMonitorItemCheckBox();
            ckbGPU_Usage = CreateMonitorItemCheckBox();
            ckbGPU_Temperature = CreateMonitorItemCheckBox();
            gr_HW_More_block = new Grid();
            HWMitem_More = new TextBlock();
            ckbMore_LiquidTemperature = CreateMonitorItemCheckBox();
            ckbMore_FPS = CreateMonitorItemCheckBox();
            HWMitem_FanSpeed = new TextBlock();
            gr_PSU_Block = new Grid();
            HWMitem_PSU = new TextBlock();
            ckbPSU_PSUTemperature = CreateMonitorItemCheckBox();
            ckbPSU_PSUOutputWattage = CreateMonitorItemCheckBox();
            ckbPSU_PSUEffeciency = CreateMonitorItemCheckBox();
            ckbFanSpeed_Pump = CreateMonitorItemCheckBox();
            ckbFanSpeed_Radiator = CreateMonitorItemCheckBox();
            ckbFanSpeed_WaterBlock = CreateMonitorItemCheckBox();
            ckbFanSpeed_GISmart = CreateMonitorItemCheckBox();

            gridHardwareMonitor_LuckyOn = new Grid();
            LCD_HW_Choose = new TextBlock();
            gridHardwareMonitorV = new Grid();
            DefaultHardwareMonitorV1 = new Image();
            DefaultHardwareMonitorV2 = new Image();
            DefaultHardwareMonitorV3 = new Image();
            HardwareMonitor_RectV = new Rectangle();
            DefaultHardwareMonitorV4 = new Image();
            rdbDefaultHardwareMonitorV1 = new RadioButton();
            rdbDefaultHardwareMonitorV1.Checked += RdbDefaultHardwareMonitorV_Checked;
            rdbDefaultHardwareMonitorV2 = new RadioButton();
            rdbDefaultHardwareMonitorV2.Checked += RdbDefaultHardwareMonitorV_Checked;
            rdbDefaultHardwareMonitorV3 = new RadioButton();
            rdbDefaultHardwareMonitorV3.Checked += RdbDefaultHardwareMonitorV_Checked;
            rdbDefaultHardwareMonitorV4 = new RadioButton();
            rdbDefaultHardwareMonitorV4.Checked += RdbDefaultHardwareMonitorV_Checked;
            rdbDefaultHardwareMonitorV4.MouseEnter += RdbDefaultHardwareMonitorV_MouseEnter;
            rdbDefaultHardwareMonitorV4.MouseLeave += RdbDefaultHardwareMonitorV_MouseLeave;
            bt_CustzHMSettingV = new Button();
            bt_CustzHMSettingV.Click += Button_HWCustomize_Click;
            bt_CustzHMSettingV.MouseEnter += Button_HWCustomizeV_MouseEnter;
            bt_CustzHMSettingV.MouseLeave += Button_HWCustomizeV_MouseLeave;

            gridHardwareMonitorH = new Grid();
            DefaultHardwareMonitorH1 = new Image();
            DefaultHardwareMonitorH2 = new Image();
            DefaultHardwareMonitorH3 = new Image();
            HardwareMonitor_RectH = new Rectangle();
            DefaultHardwareMonitorH4 = new Image();
            rdbDefaultHardwareMonitorH1 = new RadioButton();
            rdbDefaultHardwareMonitorH1.Checked += RdbDefaultHardwareMonitorH_Checked;
            rdbDefaultHardwareMonitorH2 = new RadioButton();
            rdbDefaultHardwareMonitorH2.Checked += RdbDefaultHardwareMonitorH_Checked;
            rdbDefaultHardwareMonitorH3 = new RadioButton();
            rdbDefaultHardwareMonitorH3.Checked += RdbDefaultHardwareMonitorH_Checked;
            rdbDefaultHardwareMonitorH4 = new RadioButton();
            rdbDefaultHardwareMonitorH4.Checked += RdbDefaultHardwareMonitorH_Checked;
            rdbDefaultHardwareMonitorH4.MouseEnter += RdbDefaultHardwareMonitorH_MouseEnter;
            rdbDefaultHardwareMonitorH4.MouseLeave += RdbDefaultHardwareMonitorH_MouseLeave;
            bt_CustzHMSettingH = new Button();
            bt_CustzHMSettingH.Click += Button_HWCustomize_Click;
            bt_CustzHMSettingH.MouseEnter += Button_HWCustomizeH_MouseEnter;
            bt_CustzHMSettingH.MouseLeave += Button_HWCustomizeH_MouseLeave;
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
            LCD_Banner_tb_Font = new ToggleButton();
            LCD_Banner_tb_Font.Click += LCD_Banner_tb_Font_Click;
            LCD_Banner_rect_Color = new Rectangle();
            LCD_Banner_tb_Color = new ToggleButton();
            LCD_Banner_tb_Color.Click += LCD_Banner_tb_Color_Click;
            LCD_Banner_tb_Lines = new ToggleButton();
            LCD_Banner_tb_Lines.Click += LCD_Banner_tb_Lines_Click;
            LCD_Banner_tb_Speed = new ToggleButton();
            LCD_Banner_tb_Speed.Click += LCD_Banner_tb_Speed_Click;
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
            tbxBannerText_Copy = new TextBlock();
            tbkBannerCount = new TextBlock();
            Button_BannerUpload = new Button();
            Button_BannerUpload.Click += Button_BannerUpload_Click;

            gridClock = new Grid();
            LCD_Clock_Choose = new TextBlock();
            gridClockV = new Grid();
            DefaultClockV1 = new Image();
            DefaultClockV2 = new Image();
            DefaultClockV3 = new Image();
            DefaultClockV4 = new Image();
            DefaultClockV5 = new Image();
            rdbDefaultClockV1 = new RadioButton();
            rdbDefaultClockV1.Checked += RdbDefaultClockV_Checked;
            rdbDefaultClockV2 = new RadioButton();
            rdbDefaultClockV2.Checked += RdbDefaultClockV_Checked;
            rdbDefaultClockV3 = new RadioButton();
            rdbDefaultClockV3.Checked += RdbDefaultClockV_Checked;
            rdbDefaultClockV4 = new RadioButton();
            rdbDefaultClockV4.Checked += RdbDefaultClockV_Checked;
            rdbDefaultClockV5 = new RadioButton();
            rdbDefaultClockV5.Checked += RdbDefaultClockV_Checked;
            gridClockH = new Grid();
            DefaultClockH1 = new Image();
            DefaultClockH2 = new Image();
            DefaultClockH3 = new Image();
            DefaultClockH4 = new Image();
            DefaultClockH5 = new Image();
            rdbDefaultClockH1 = new RadioButton();
            rdbDefaultClockH1.Checked += RdbDefaultClockH_Checked;
            rdbDefaultClockH2 = new RadioButton();
            rdbDefaultClockH2.Checked += RdbDefaultClockH_Checked;
            rdbDefaultClockH3 = new RadioButton();
            rdbDefaultClockH3.Checked += RdbDefaultClockH_Checked;
            rdbDefaultClockH4 = new RadioButton();
            rdbDefaultClockH4.Checked += RdbDefaultClockH_Checked;
            rdbDefaultClockH5 = new RadioButton();
            rdbDefaultClockH5.Checked += RdbDefaultClockH_Checked;

            gridWeather = new Grid();
            LCD_Weather = new TextBlock();
            ckbWeather = new CheckBox();
            ckbWeather.Checked += CkbWeather_Checked;
            ckbWeather.Unchecked += CkbWeather_Unchecked;
            LCD_Weather_Location = new TextBlock();
            LCD_Weather_imgLocation = new Image();
            gridWeatherOn = new Grid();
            LCD_Weather_WeatherOn_Info1 = new TextBlock();
            LCD_Weather_WeatherOn_Info2 = new TextBlock();
            LCD_Weather_LastUpdateTime = new TextBlock();
            LCD_Weather_WeatherOn_Info3 = new TextBlock();
            LCD_Weather_WeatherOn_Info4 = new TextBlock();
            LCD_Weather_WeatherOn_Info5 = new TextBlock();
            gridWeatherOff = new Grid();
            LCD_Weather_WeatherOff_Provide = new TextBlock();
            LCD_Weather_WeatherOff_Info = new TextBlock();

            Button_LCDApply = new Button();
            Button_LCDApply.Click += Button_LCDApply_Click;
            Canvas_Direction = new Canvas();
            Canvas_HWCustomize = new Canvas();
            gridEditImage = new Grid();
            ImageEditor = new UC_Panel_ImageEditor();
            gridEditVideo = new Grid();
            VideoEditor = new UC_Panel_VideoEditor();
            Canvas_Loading = new Canvas();
            UploadMask = new Rectangle();
            Canvas_CGIFLoading = new Canvas();
            LCD_Loading = new Image();
            gr_MessageBox = new Grid();
            PopMessage = new UC_Pop_MessageBox();
            gr_WeatherAlarm = new Grid();
            PopWeatherAlarm = new UC_Pop_WeatherAlarm();

            // The page shows the elements in one grid, the plainest view that holds them.
            Grid root = new Grid();
            foreach (UIElement element in new UIElement[]
            {
                Grid_PopNotifyMessage, br_Notiffy, Txt_Notify, Btn_Notify_OK, CanvasMain,
                img_Coreliquid_title_icon, Coreliquid_Title, LCD_Switch_Border, LCD_Switch, ckbLCD, gridLCD,
                Button_Brightness, gridSlider_Brightness, _Border, Slider_Brightness,
                Button_Brightness_Cancel, Button_Brightness_OK, Button_Direction, rdbHardwareMonitor,
                rdbGifImage, rdbBanner, rdbClock, rdbWeather, bg, HardwareMonitor_Rect, LCD_previewV,
                LCD_previewH, HardwareMonitor_title, HardwareMonitor_1, HardwareMonitor_2, HardwareMonitor_3,
                HardwareMonitor_4, HardwareMonitor_unit, Canvas_CGIFParseV, Canvas_CGIFParseH, LCD_Video,
                LCD_Preview, gridHardwareMonitor, preCircle1, preCircle2, preCircle3, preCircle4, preCircle5,
                LCD_HardwareMonitor_Display, LCD_HardwareMonitor_ChooseUp5, LCD_HardwareMonitor_LuckyMode,
                ckbLuckyMode, LCD_HardwareMonitor_Design, Sv_HWMonitor, gridHardwareMonitor_LuckyOff,
                HWMitem_CPU, ckbCPU_Frequency, ckbCPU_Temperature, ckbCPU_Usage, gr_HW_GPU_block,
                HWMitem_GPU, ckbGPU_Frequency, ckbGPU_Usage, ckbGPU_Temperature, gr_HW_More_block,
                HWMitem_More, ckbMore_LiquidTemperature, ckbMore_FPS, HWMitem_FanSpeed, gr_PSU_Block,
                HWMitem_PSU, ckbPSU_PSUTemperature, ckbPSU_PSUOutputWattage, ckbPSU_PSUEffeciency,
                ckbFanSpeed_Pump, ckbFanSpeed_Radiator, ckbFanSpeed_WaterBlock, ckbFanSpeed_GISmart,
                gridHardwareMonitor_LuckyOn, LCD_HW_Choose, gridHardwareMonitorV, DefaultHardwareMonitorV1,
                DefaultHardwareMonitorV2, DefaultHardwareMonitorV3, HardwareMonitor_RectV,
                DefaultHardwareMonitorV4, rdbDefaultHardwareMonitorV1, rdbDefaultHardwareMonitorV2,
                rdbDefaultHardwareMonitorV3, rdbDefaultHardwareMonitorV4, bt_CustzHMSettingV,
                gridHardwareMonitorH, DefaultHardwareMonitorH1, DefaultHardwareMonitorH2,
                DefaultHardwareMonitorH3, HardwareMonitor_RectH, DefaultHardwareMonitorH4,
                rdbDefaultHardwareMonitorH1, rdbDefaultHardwareMonitorH2, rdbDefaultHardwareMonitorH3,
                rdbDefaultHardwareMonitorH4, bt_CustzHMSettingH, rectHardwareMonitor_LuckyMask, gridGifImg,
                LCD_Image_Display, gridGifImgV, LCD_Image_FormatV, WrapPanelImgV, gridGifImgH,
                LCD_Image_FormatH, WrapPanelImgH, gridBanner, LCD_Banner_Step1, LCD_Banner_Step2,
                LCD_Banner_Text_Info, LCD_Banner_tb_Font, LCD_Banner_rect_Color, LCD_Banner_tb_Color,
                LCD_Banner_tb_Lines, LCD_Banner_tb_Speed, gridBannerV, LCD_Banner_FormatV, WrapPanelBannerV,
                canLCD_BannerTextpreviewV, LCD_BannerTextpreviewV, gridBannerH, LCD_Banner_FormatH,
                WrapPanelBannerH, canLCD_BannerTextpreviewH, LCD_BannerTextpreviewH, tbxBannerTypeHere,
                tbxBannerText, Border_Caret, tbxBannerText2, tbxBannerText_Copy, tbkBannerCount,
                Button_BannerUpload, gridClock, LCD_Clock_Choose, gridClockV, DefaultClockV1, DefaultClockV2,
                DefaultClockV3, DefaultClockV4, DefaultClockV5, rdbDefaultClockV1, rdbDefaultClockV2,
                rdbDefaultClockV3, rdbDefaultClockV4, rdbDefaultClockV5, gridClockH, DefaultClockH1,
                DefaultClockH2, DefaultClockH3, DefaultClockH4, DefaultClockH5, rdbDefaultClockH1,
                rdbDefaultClockH2, rdbDefaultClockH3, rdbDefaultClockH4, rdbDefaultClockH5, gridWeather,
                LCD_Weather, ckbWeather, LCD_Weather_Location, LCD_Weather_imgLocation, gridWeatherOn,
                LCD_Weather_WeatherOn_Info1, LCD_Weather_WeatherOn_Info2, LCD_Weather_LastUpdateTime,
                LCD_Weather_WeatherOn_Info3, LCD_Weather_WeatherOn_Info4, LCD_Weather_WeatherOn_Info5,
                gridWeatherOff, LCD_Weather_WeatherOff_Provide, LCD_Weather_WeatherOff_Info, Button_LCDApply,
                Canvas_Direction, Canvas_HWCustomize, gridEditImage, ImageEditor, gridEditVideo, VideoEditor,
                Canvas_Loading, UploadMask, Canvas_CGIFLoading, LCD_Loading, gr_MessageBox, PopMessage,
                gr_WeatherAlarm, PopWeatherAlarm
            })
            {
                root.Children.Add(element);
            }
            Content = root;
        }

        /// <summary>
        /// Factory for the monitor-item check boxes: each new box gets CkbCPU_Frequency_Checked and
        /// CkbCPU_Frequency_Unchecked, so those handlers receive every item's events with the box
        /// as sender.
        /// </summary>
        private CheckBox CreateMonitorItemCheckBox()
        {
            CheckBox checkBox = new CheckBox();
            // Subscribed while IsChecked still has its default of false, so any later setting of
            // IsChecked to true raises this handler, including one made during setup.
            checkBox.Checked += CkbCPU_Frequency_Checked;
            checkBox.Unchecked += CkbCPU_Frequency_Unchecked;
            return checkBox;
        }
    }
}
