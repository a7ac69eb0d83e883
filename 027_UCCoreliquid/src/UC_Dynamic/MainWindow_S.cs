/*
 * Holds the state and named elements of MainWindow_S, a WPF UserControl that also implements
 * IComponentConnector; this partial declaration carries fields only, with no methods.
 * Hardware-monitor and banner text settings are kept twice, as a Current and a Temp set of public
 * integers. Private fields hold a page value, byte buffers, indexes, flags, caret geometry, two
 * bitmaps and a thread with its start delegate. The internal fields reference controls by name,
 * many of them in paired V and H forms, so any class in the same assembly can reach them.
 * IComponentConnector obliges the class to provide Connect and InitializeComponent members.
 */
namespace UC_Dynamic
{
    using CommonAPI;
    using CS_CommonAPI;
    using CS_CommonAPI.Manager;
    using CS_Coreliquid.UC_Panel;
    using CS_DLL;
    using CS_HID_RAM.PC_SmartModule;
    using Microsoft.Win32;
    using System.Drawing;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using System.Windows.Threading;
    using UC_Dynamic.UC_CorelliquidSetting.Class;
    using Windows.Graphics.Imaging;
    using Windows.Storage;
    using Windows.Storage.Streams;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Media.Imaging;

    public partial class MainWindow_S : System.Windows.Controls.UserControl, IComponentConnector
    {
        /// <summary>
        /// The Current and Temp fields mirror each other name for name: a font type or speed, then
        /// a G value and a B value. Because they are public fields rather than properties, a write
        /// from another class raises no change notification and refreshes nothing on screen by
        /// itself. Like every int field here, each starts at 0 until assigned.
        /// </summary>
        public int CurrentHWFontType;
        public int CurrentHWFontColorG;
        public int CurrentHWFontColorB;
        public int TempHWFontType;
        public int TempHWFontColorG;
        public int TempHWFontColorB;
        /// <summary>
        /// The banner set keeps a speed where the hardware-monitor set keeps a font type, but is
        /// otherwise laid out the same way, Current first and Temp second.
        /// </summary>
        public int CurrentBannerFontSpeed;
        public int CurrentBannerFontColorG;
        public int CurrentBannerFontColorB;
        public int TempBannerFontSpeed;
        public int TempBannerFontColorG;
        public int TempBannerFontColorB;
        /// <summary>
        /// Starts at the default of LCDPage until assigned: null if LCDPage is a class, its zero
        /// value if it is an enum or struct.
        /// </summary>
        private LCDPage CurrentLCDPage;
        /// <summary>
        /// Both arrays start null, so reading Length or indexing them before something assigns them
        /// throws NullReferenceException.
        /// </summary>
        private byte[] JSON_Bytes;
        private byte[] ByteBuffer;
        /// <summary>
        /// CurPoint is the WPF point of doubles, not the integer System.Drawing.Point; the full
        /// name is needed because both System.Drawing and System.Windows are imported and each
        /// declares a type named Point.
        /// </summary>
        private System.Windows.Point CurPoint;
        /// <summary>
        /// Arithmetic on these bytes yields an int in C# and needs a cast to be stored back; under
        /// unchecked conversion a value past 255 wraps, for example (byte)(250 + 10) gives 4.
        /// </summary>
        private byte MoveT;
        private byte MoveD;
        /// <summary>
        /// These indexes start at 0, which is also the first position of any zero-based collection,
        /// so a value of 0 alone does not show whether anything was ever chosen.
        /// </summary>
        private int CurFanIndex;
        private int FanModeIndex;
        private int ClickIndex;
        private int CurTemp;
        /// <summary>
        /// Every bool field starts false; bInitial and bUploadGifFail are public, so other classes
        /// can read and set them as well.
        /// </summary>
        private bool GetBool;
        private bool bRunTextPreview;
        private bool bReplaceOldest;
        private bool bUpdateWeather;
        /// <summary>
        /// A Thread runs the method held by its ThreadStart delegate once Start is called, and a
        /// Thread object can be started only once; calling Start again throws ThreadStateException,
        /// so a second run needs a new Thread. Code on that thread that touches any element field
        /// below has to go through Dispatcher.Invoke or BeginInvoke, because WPF objects throw
        /// InvalidOperationException when used from a thread other than the one that created them.
        /// </summary>
        private ThreadStart ThreadStart_MonitorShow;
        public Thread Thread_MonitorShow;
        public bool bInitial;
        public bool bUploadGifFail;
        private bool networkUp;
        public int HW_Monitor_selected_count;
        private bool bGifEvent;
        private bool bBannerEvent;
        /// <summary>
        /// These WPF Rect and Point values are in device-independent units of 1/96 inch, not
        /// pixels, so they differ from screen pixels whenever display scaling is above 100 percent.
        /// </summary>
        private System.Windows.Rect Rect_Caret;
        private System.Windows.Point Point_Caret;
        private bool GetTextBoxFocus;
        /// <summary>
        /// System.Drawing.Bitmap wraps a GDI+ image and implements IDisposable. When a new image
        /// takes the place of the one held here, disposing the old one frees its native memory at
        /// once instead of at finalization. A single Bitmap cannot be used from two threads at the
        /// same time; GDI+ then throws InvalidOperationException.
        /// </summary>
        private System.Drawing.Bitmap myBitmap_Pre;
        private System.Drawing.Bitmap myBitmap;
        private bool bClockEvent;
        /// <summary>
        /// Element types are written out in full because Windows.UI.Xaml.Controls is imported
        /// alongside System.Windows.Controls and declares its own Grid, Canvas, TextBlock, Button
        /// and Image; a short name would be ambiguous and fail to compile. The base class
        /// UserControl is qualified for the same reason.
        /// </summary>
        internal System.Windows.Controls.Grid CanvasMain;
        internal System.Windows.Controls.Canvas cv_LM_Title_icon;
        internal System.Windows.Controls.TextBlock Coreliquid_Title;
        internal System.Windows.Controls.RadioButton RadioButton_LCD;
        internal System.Windows.Controls.RadioButton RadioButton_Fan;
        internal System.Windows.Controls.Border LCD_Switch_Border;
        internal System.Windows.Controls.TextBlock LCD_Switch;
        /// <summary>
        /// IsChecked on a CheckBox is a nullable bool that can be null when the box is three-state,
        /// so a test should compare it with true rather than cast it. The same holds for every
        /// CheckBox and ToggleButton field below.
        /// </summary>
        internal System.Windows.Controls.CheckBox ckbLCD;
        internal System.Windows.Controls.Grid gridLCD;
        internal System.Windows.Controls.Button Button_Brightness;
        internal System.Windows.Controls.Grid gridSlider_Brightness;
        internal System.Windows.Controls.Border _Border;
        internal UC_Slider_Style_S Slider_Brightness;
        internal System.Windows.Controls.Button Button_Brightness_Cancel;
        internal System.Windows.Controls.Button Button_Brightness_OK;
        internal System.Windows.Controls.Button Button_Direction;
        /// <summary>
        /// WPF radio buttons uncheck one another only when they share a GroupName or, with no
        /// GroupName set, the same parent panel; buttons outside either case can be checked
        /// together.
        /// </summary>
        internal System.Windows.Controls.RadioButton rdbHardwareMonitor;
        internal System.Windows.Controls.RadioButton rdbGifImage;
        internal System.Windows.Controls.RadioButton rdbBanner;
        internal System.Windows.Controls.RadioButton rdbClock;
        internal System.Windows.Controls.RadioButton rdbWeather;
        internal System.Windows.Controls.Image bg;
        internal System.Windows.Shapes.Rectangle HardwareMonitor_Rect;
        /// <summary>
        /// LCD_previewV and LCD_previewH begin the V and H pairing that recurs through the fields
        /// below, for canvases, grids, wrap panels, preview images and default choices.
        /// </summary>
        internal System.Windows.Controls.Image LCD_previewV;
        internal System.Windows.Controls.Image LCD_previewH;
        internal System.Windows.Controls.Image HardwareMonitor_title;
        internal System.Windows.Controls.Image HardwareMonitor_1;
        internal System.Windows.Controls.Image HardwareMonitor_2;
        internal System.Windows.Controls.Image HardwareMonitor_3;
        internal System.Windows.Controls.Image HardwareMonitor_4;
        internal System.Windows.Controls.Image HardwareMonitor_unit;
        internal System.Windows.Controls.Canvas Canvas_CGIFParseV;
        internal System.Windows.Controls.Canvas Canvas_CGIFParseH;
        /// <summary>
        /// MediaElement can be played, paused and stopped from code only when its LoadedBehavior is
        /// Manual; with any other setting those calls do not control playback.
        /// </summary>
        internal System.Windows.Controls.MediaElement LCD_Video;
        internal System.Windows.Controls.TextBlock LCD_Preview;
        internal System.Windows.Controls.Grid gridHardwareMonitor;
        /// <summary>
        /// Five ellipses, numbered 1 to 5, the same count as the default clock choices further
        /// down.
        /// </summary>
        internal System.Windows.Shapes.Ellipse preCircle1;
        internal System.Windows.Shapes.Ellipse preCircle2;
        internal System.Windows.Shapes.Ellipse preCircle3;
        internal System.Windows.Shapes.Ellipse preCircle4;
        internal System.Windows.Shapes.Ellipse preCircle5;
        internal System.Windows.Controls.TextBlock LCD_HardwareMonitor_Display;
        internal System.Windows.Controls.TextBlock LCD_HardwareMonitor_ChooseUp5;
        internal System.Windows.Controls.TextBlock LCD_HardwareMonitor_LuckyMode;
        internal System.Windows.Controls.CheckBox ckbLuckyMode;
        internal System.Windows.Controls.TextBlock LCD_HardwareMonitor_Design;
        /// <summary>
        /// The ScrollViewer measures its content with unlimited space in the scrolling direction,
        /// so a child stretched to fill it does not stop at the viewer's visible height.
        /// </summary>
        internal System.Windows.Controls.ScrollViewer Sv_HWMonitor;
        internal System.Windows.Controls.Grid gridHardwareMonitor_LuckyOff;
        internal System.Windows.Controls.TextBlock HWMitem_CPU;
        internal System.Windows.Controls.TextBlock HWMitem_GPU;
        internal System.Windows.Controls.TextBlock HWMitem_More;
        internal System.Windows.Controls.TextBlock HWMitem_FanSpeed;
        internal System.Windows.Controls.Grid gr_PSU_Block;
        internal System.Windows.Controls.TextBlock HWMitem_PSU;
        internal System.Windows.Controls.CheckBox ckbPSU_PSUTemperature;
        internal System.Windows.Controls.CheckBox ckbPSU_PSUOutputWattage;
        internal System.Windows.Controls.CheckBox ckbPSU_PSUEffeciency;
        internal System.Windows.Controls.CheckBox ckbCPU_Frequency;
        internal System.Windows.Controls.CheckBox ckbCPU_Temperature;
        internal System.Windows.Controls.CheckBox ckbCPU_Usage;
        internal System.Windows.Controls.CheckBox ckbGPU_Frequency;
        internal System.Windows.Controls.CheckBox ckbGPU_Usage;
        internal System.Windows.Controls.CheckBox ckbGPU_Temperature;
        internal System.Windows.Controls.CheckBox ckbFanSpeed_Pump;
        internal System.Windows.Controls.CheckBox ckbFanSpeed_Radiator;
        internal System.Windows.Controls.CheckBox ckbFanSpeed_WaterBlock;
        internal System.Windows.Controls.CheckBox ckbFanSpeed_GISmart;
        internal System.Windows.Controls.CheckBox ckbMore_LiquidTemperature;
        internal System.Windows.Controls.CheckBox ckbMore_FPS;
        internal System.Windows.Controls.Grid gridHardwareMonitor_LuckyOn;
        internal System.Windows.Controls.TextBlock LCD_HW_Choose;
        internal System.Windows.Controls.Grid gridHardwareMonitorV;
        /// <summary>
        /// Each of the V and H hardware-monitor groups declares four Image fields and four
        /// RadioButton fields numbered 1 to 4, a one-based numbering unlike the zero-based start of
        /// the index fields above.
        /// </summary>
        internal System.Windows.Controls.Image DefaultHardwareMonitorV1;
        internal System.Windows.Controls.Image DefaultHardwareMonitorV2;
        internal System.Windows.Controls.Image DefaultHardwareMonitorV3;
        internal System.Windows.Shapes.Rectangle HardwareMonitor_RectV;
        internal System.Windows.Controls.Image DefaultHardwareMonitorV4;
        internal System.Windows.Controls.RadioButton rdbDefaultHardwareMonitorV1;
        internal System.Windows.Controls.RadioButton rdbDefaultHardwareMonitorV2;
        internal System.Windows.Controls.RadioButton rdbDefaultHardwareMonitorV3;
        internal System.Windows.Controls.RadioButton rdbDefaultHardwareMonitorV4;
        internal System.Windows.Controls.Grid gridHardwareMonitorH;
        internal System.Windows.Controls.Image DefaultHardwareMonitorH1;
        internal System.Windows.Controls.Image DefaultHardwareMonitorH2;
        internal System.Windows.Controls.Image DefaultHardwareMonitorH3;
        internal System.Windows.Shapes.Rectangle HardwareMonitor_RectH;
        internal System.Windows.Controls.Image DefaultHardwareMonitorH4;
        internal System.Windows.Controls.RadioButton rdbDefaultHardwareMonitorH1;
        internal System.Windows.Controls.RadioButton rdbDefaultHardwareMonitorH2;
        internal System.Windows.Controls.RadioButton rdbDefaultHardwareMonitorH3;
        internal System.Windows.Controls.RadioButton rdbDefaultHardwareMonitorH4;
        internal System.Windows.Shapes.Rectangle rectHardwareMonitor_LuckyMask;
        internal System.Windows.Controls.Grid gridGifImg;
        internal System.Windows.Controls.TextBlock LCD_Image_Display;
        internal System.Windows.Controls.Grid gridGifImgV;
        internal System.Windows.Controls.TextBlock LCD_Image_FormatV;
        internal System.Windows.Controls.WrapPanel WrapPanelImgV;
        internal System.Windows.Controls.Grid gridGifImgH;
        internal System.Windows.Controls.TextBlock LCD_Image_FormatH;
        internal System.Windows.Controls.WrapPanel WrapPanelImgH;
        internal System.Windows.Controls.Grid gridBanner;
        internal System.Windows.Controls.TextBlock LCD_Banner_Step1;
        internal System.Windows.Controls.TextBlock LCD_Banner_Step2;
        internal System.Windows.Controls.Image LCD_Banner_Text_Info;
        /// <summary>
        /// LCD_Banner_tb_Font, LCD_Banner_tb_Color, LCD_Banner_tb_Lines and LCD_Banner_tb_Speed are
        /// ToggleButtons, so each keeps a checked state between clicks; a plain Button keeps none.
        /// </summary>
        internal System.Windows.Controls.Primitives.ToggleButton LCD_Banner_tb_Font;
        internal System.Windows.Shapes.Rectangle LCD_Banner_rect_Color;
        internal System.Windows.Controls.Primitives.ToggleButton LCD_Banner_tb_Color;
        internal System.Windows.Controls.Primitives.ToggleButton LCD_Banner_tb_Lines;
        internal System.Windows.Controls.Primitives.ToggleButton LCD_Banner_tb_Speed;
        internal System.Windows.Controls.Grid gridBannerV;
        internal System.Windows.Controls.TextBlock LCD_Banner_FormatV;
        internal System.Windows.Controls.WrapPanel WrapPanelBannerV;
        internal System.Windows.Controls.Grid canLCD_BannerTextpreviewV;
        internal System.Windows.Controls.Image LCD_BannerTextpreviewV;
        internal System.Windows.Controls.Grid gridBannerH;
        internal System.Windows.Controls.TextBlock LCD_Banner_FormatH;
        internal System.Windows.Controls.WrapPanel WrapPanelBannerH;
        internal System.Windows.Controls.Grid canLCD_BannerTextpreviewH;
        internal System.Windows.Controls.Image LCD_BannerTextpreviewH;
        /// <summary>
        /// Three banner text fields are editable TextBoxes, while tbxBannerText_Copy, despite its
        /// prefix, is a TextBlock: it shows text but offers no editing, selection or caret of its
        /// own.
        /// </summary>
        internal System.Windows.Controls.TextBox tbxBannerTypeHere;
        internal System.Windows.Controls.TextBox tbxBannerText;
        internal System.Windows.Controls.Border Border_Caret;
        internal System.Windows.Controls.TextBox tbxBannerText2;
        internal System.Windows.Controls.TextBlock tbxBannerText_Copy;
        internal System.Windows.Controls.TextBlock tbkBannerCount;
        internal System.Windows.Controls.Button Button_BannerUpload;
        internal System.Windows.Controls.Grid gridClock;
        internal System.Windows.Controls.TextBlock LCD_Clock_Choose;
        internal System.Windows.Controls.Grid gridClockV;
        /// <summary>
        /// Each of the V and H clock groups declares five Image fields and five RadioButton fields,
        /// numbered 1 to 5.
        /// </summary>
        internal System.Windows.Controls.Image DefaultClockV1;
        internal System.Windows.Controls.Image DefaultClockV2;
        internal System.Windows.Controls.Image DefaultClockV3;
        internal System.Windows.Controls.Image DefaultClockV4;
        internal System.Windows.Controls.Image DefaultClockV5;
        internal System.Windows.Controls.RadioButton rdbDefaultClockV1;
        internal System.Windows.Controls.RadioButton rdbDefaultClockV2;
        internal System.Windows.Controls.RadioButton rdbDefaultClockV3;
        internal System.Windows.Controls.RadioButton rdbDefaultClockV4;
        internal System.Windows.Controls.RadioButton rdbDefaultClockV5;
        internal System.Windows.Controls.Grid gridClockH;
        internal System.Windows.Controls.Image DefaultClockH1;
        internal System.Windows.Controls.Image DefaultClockH2;
        internal System.Windows.Controls.Image DefaultClockH3;
        internal System.Windows.Controls.Image DefaultClockH4;
        internal System.Windows.Controls.Image DefaultClockH5;
        internal System.Windows.Controls.RadioButton rdbDefaultClockH1;
        internal System.Windows.Controls.RadioButton rdbDefaultClockH2;
        internal System.Windows.Controls.RadioButton rdbDefaultClockH3;
        internal System.Windows.Controls.RadioButton rdbDefaultClockH4;
        internal System.Windows.Controls.RadioButton rdbDefaultClockH5;
        internal System.Windows.Controls.Grid gridWeather;
        internal System.Windows.Controls.TextBlock LCD_Weather;
        /// <summary>
        /// ckbWeather sits in gridWeather beside gridWeatherOn and gridWeatherOff; reading
        /// ckbWeather follows the same nullable IsChecked rule as the other check boxes.
        /// </summary>
        internal System.Windows.Controls.CheckBox ckbWeather;
        internal System.Windows.Controls.TextBlock LCD_Weather_Location;
        internal System.Windows.Controls.Image LCD_Weather_imgLocation;
        internal System.Windows.Controls.Grid gridWeatherOn;
        internal System.Windows.Controls.TextBlock LCD_Weather_WeatherOn_Info1;
        internal System.Windows.Controls.TextBlock LCD_Weather_WeatherOn_Info2;
        internal System.Windows.Controls.TextBlock LCD_Weather_LastUpdateTime;
        internal System.Windows.Controls.TextBlock LCD_Weather_WeatherOn_Info3;
        internal System.Windows.Controls.TextBlock LCD_Weather_WeatherOn_Info4;
        internal System.Windows.Controls.TextBlock LCD_Weather_WeatherOn_Info5;
        internal System.Windows.Controls.Grid gridWeatherOff;
        internal System.Windows.Controls.TextBlock LCD_Weather_WeatherOff_Provide;
        internal System.Windows.Controls.TextBlock LCD_Weather_WeatherOff_Info;
        /// <summary>
        /// Button_LCDApply and Button_FanApply are separate buttons, one among the LCD fields and
        /// one among the fan fields.
        /// </summary>
        internal System.Windows.Controls.Button Button_LCDApply;
        internal System.Windows.Controls.Canvas Canvas_Direction;
        internal System.Windows.Controls.Canvas Canvas_HWCustomize;
        internal System.Windows.Controls.Grid gridFan;
        internal System.Windows.Controls.RadioButton rdbSilent;
        internal System.Windows.Controls.RadioButton rdbBalance;
        internal System.Windows.Controls.RadioButton rdbGameMode;
        internal System.Windows.Controls.RadioButton rdbCustomize;
        internal System.Windows.Controls.TextBlock tb_RadiatorFan;
        internal System.Windows.Controls.TextBlock tb_PumpFan;
        internal System.Windows.Controls.TextBlock tb_CPUFan;
        internal System.Windows.Controls.Button bt_Reset1;
        internal System.Windows.Controls.Button bt_Reset2;
        internal System.Windows.Controls.Button bt_Reset3;
        internal System.Windows.Controls.Canvas Canvas_Smart_Radiator;
        internal System.Windows.Controls.Image Image_Smart_Radiator;
        internal System.Windows.Controls.Canvas Canvas_FanSpeed;
        internal System.Windows.Controls.TextBlock FanSpeed;
        internal System.Windows.Controls.Grid Grid_Tip;
        internal System.Windows.Controls.TextBlock Label_FAN_Tip;
        internal System.Windows.Controls.Canvas Canvas_Smart_Pump;
        internal System.Windows.Controls.Image Image_Smart_Pump;
        internal System.Windows.Controls.Canvas Canvas_Smart_CPU;
        internal System.Windows.Controls.Image Image_Smart_CPU;
        internal System.Windows.Controls.Canvas Canvas_FanSettingLine;
        internal System.Windows.Controls.TextBlock tb_CustomizeFan;
        internal System.Windows.Controls.TextBlock tb_FanWarning;
        internal System.Windows.Controls.Button Button_FanApply;
        internal System.Windows.Controls.Grid gridEditImage;
        /// <summary>
        /// ImageEditor, VideoEditor, PopMessage and PopWeatherAlarm are instances of the program's
        /// own control types, each referenced through the grid declared just before it.
        /// </summary>
        internal UC_Panel_ImageEditor ImageEditor;
        internal System.Windows.Controls.Grid gridEditVideo;
        internal UC_Panel_VideoEditor VideoEditor;
        internal System.Windows.Controls.Canvas Canvas_Loading;
        internal System.Windows.Shapes.Rectangle UploadMask;
        internal System.Windows.Controls.Canvas Canvas_CGIFLoading;
        internal System.Windows.Controls.Image LCD_Loading;
        internal System.Windows.Controls.Grid gr_MessageBox;
        internal UC_Pop_MessageBox PopMessage;
        internal System.Windows.Controls.Grid gr_WeatherAlarm;
        internal UC_Pop_WeatherAlarm PopWeatherAlarm;
        /// <summary>
        /// A private bool that stays false until some member of the class assigns it.
        /// </summary>
        private bool _contentLoaded;
    }
}
