/*
 * Holds the instance state of the MainWindow_X user control: paired Current and Temp text settings
 * for two LCD text modes, byte buffers, mode flags, a slot for a monitor thread, two
 * System.Drawing bitmaps, and typed references to the control's named WPF elements. Because the
 * class is partial, every part of it shares these members as one set of instance fields, so a
 * value written in one part is what every other part reads.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using UC;
using CM;
using System.Security.Policy;
using System.Windows.Threading;
using System.Management;
using System.Drawing.Imaging;
using System.Windows.Interop;
using System.Runtime.Versioning;
using System.Drawing;
using static System.Net.Mime.MediaTypeNames;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;
using LinkDemo.AniWindow;


namespace UC_Coreliquid
{
    /// <summary>
    /// MainWindow_X.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow_X : UserControl
    {
        /// <summary>
        /// Each Current field has a Temp twin with the same starting value, so the two sets begin
        /// equal and differ only after one side is written. Only green and blue components are
        /// stored; neither set has a red field.
        /// </summary>
        public int CurrentHWFontType = 0;
        public int CurrentHWFontColorG = 170;
        public int CurrentHWFontColorB = 255;

        public int TempHWFontType = 0;
        public int TempHWFontColorG = 170;
        public int TempHWFontColorB = 255;

        /// <summary>
        /// The banner set follows the same Current/Temp pairing, starting at speed 0 with the same
        /// 170 and 255 color components as the hardware-monitor font set.
        /// </summary>
        public int CurrentBannerFontSpeed = 0;
        public int CurrentBannerFontColorG = 170;
        public int CurrentBannerFontColorB = 255;

        public int TempBannerFontSpeed = 0;
        public int TempBannerFontColorG = 170;
        public int TempBannerFontColorB = 255;

        /// <summary>
        /// Starts on LCDPage.HWM, and because it is private, only members of this class can move it
        /// to another page.
        /// </summary>
        private LCDPage CurrentLCDPage = LCDPage.HWM;

        /// <summary>
        /// Both buffers start as zero-length arrays rather than null, so reading Length or running
        /// a foreach on them before any data arrives gives 0 or no iterations instead of a
        /// NullReferenceException.
        /// </summary>
        private byte[] JSON_Bytes = { };
        private byte[] ByteBuffer = new byte[] { };
        /// <summary>
        /// The Point alias above resolves to System.Windows.Point, because System.Drawing is also
        /// imported and has its own Point. This field starts at (0, 0).
        /// </summary>
        private Point CurPoint;
        /// <summary>
        /// Byte range is 0 to 255. Byte arithmetic produces an int, so storing a result back needs
        /// a cast, and in an unchecked context (byte)(255 + 1) wraps to 0.
        /// </summary>
        private byte MoveT, MoveD;

        /// <summary>
        /// The two indices start at 0, FanModeIndex at 5 and CurTemp at 40. As plain ints they
        /// carry no range check of their own.
        /// </summary>
        private int CurFanIndex = 0;
        private int FanModeIndex = 5;
        private int ClickIndex = 0;
        private int CurTemp = 40;

        private bool GetBool;
        private bool bRunTextPreview = false;

        private Boolean bReplaceOldest = false;
        /// <summary>
        /// A Thread is built from a ThreadStart delegate, so the delegate field is paired with the
        /// thread that runs it. Thread_MonitorShow is null until a Thread is created and assigned,
        /// and it is public so code outside this class can reach it.
        /// </summary>
        private ThreadStart ThreadStart_MonitorShow;
        public Thread Thread_MonitorShow;

        /// <summary>
        /// Starts false, and being public it can be read or set from outside the control.
        /// </summary>
        public bool bInitial = false;

        /// <summary>
        /// The only flag in this class that starts true. Boolean and bool are the same type, so the
        /// mixed spellings make no difference.
        /// </summary>
        private Boolean bUpdateWeather = true;

        public bool bUploadGifFail = false;

        public int HW_Monitor_selected_count = 0;

        /// <summary>
        /// Fields without an access modifier are private in a class, so these three flags and the
        /// caret fields below are visible only inside MainWindow_X.
        /// </summary>
        Boolean bGifEvent = false;
        Boolean bBannerEvent = false;
        /// <summary>
        /// new Rect() is a zero-size rectangle at (0, 0). It is not Rect.Empty, whose width and
        /// height are negative infinity, so IsEmpty returns false for this starting value.
        /// </summary>
        Rect Rect_Caret = new Rect();
        Point Point_Caret = new Point();
        bool GetTextBoxFocus = false;

        /// <summary>
        /// Allocated when the control is constructed. Bitmap(int, int) uses 32-bit ARGB, so 320 ×
        /// 320 pixels × 4 bytes comes to 409,600 bytes of pixel data. Bitmap is IDisposable, so
        /// code that replaces the instance is responsible for disposing the old one.
        /// </summary>
        System.Drawing.Bitmap myBitmap_Pre = new System.Drawing.Bitmap(320, 320);

        /// <summary>
        /// Unlike myBitmap_Pre, this field has no initializer and is null until assigned.
        /// </summary>
        System.Drawing.Bitmap myBitmap;
        bool bClockEvent = false;

        /// <summary>
        /// The element references from here down have no initializers, so each one is null until
        /// assigned. Internal access lets any code in the same assembly reach them.
        /// </summary>
        internal Grid CanvasMain;
        /// <summary>
        /// Image resolves through the alias to System.Windows.Controls.Image. Without the alias the
        /// name would clash with System.Drawing.Image and with the Image type nested in
        /// MediaTypeNames, which the using static directive also imports.
        /// </summary>
        internal Image img_Coreliquid_title_icon;
        internal TextBlock Coreliquid_Title;
        internal RadioButton RadioButton_LCD;
        internal RadioButton RadioButton_Fan;
        internal Border LCD_Switch_Border;
        internal TextBlock LCD_Switch;
        internal CheckBox ckbLCD;
        internal Grid gridLCD;
        internal Button Button_Brightness;
        internal Grid gridSlider_Brightness;
        internal Border _Border;
        internal UC_Slider_Style_S Slider_Brightness;
        internal Button Button_Brightness_Cancel;
        internal Button Button_Brightness_OK;
        internal Button Button_Direction;
        internal RadioButton rdbHardwareMonitor;
        internal RadioButton rdbGifImage;
        internal RadioButton rdbBanner;
        internal RadioButton rdbClock;
        internal RadioButton rdbWeather;
        internal Image bg;
        /// <summary>
        /// Written out in full because System.Windows.Shapes and System.Drawing are both imported,
        /// and each defines a Rectangle, so the short name would be ambiguous.
        /// </summary>
        internal System.Windows.Shapes.Rectangle HardwareMonitor_Rect;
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
        internal CheckBox ckbLuckyMode;
        internal TextBlock LCD_HardwareMonitor_Design;
        internal ScrollViewer Sv_HWMonitor;
        internal Grid gridHardwareMonitor_LuckyOff;
        internal TextBlock HWMitem_CPU;
        internal TextBlock HWMitem_GPU;
        internal TextBlock HWMitem_More;
        internal TextBlock HWMitem_FanSpeed;
        internal Grid gr_PSU_Block;
        internal TextBlock HWMitem_PSU;
        internal CheckBox ckbPSU_PSUTemperature;
        internal CheckBox ckbPSU_PSUOutputWattage;
        internal CheckBox ckbPSU_PSUEffeciency;
        internal CheckBox ckbCPU_Frequency;
        internal CheckBox ckbCPU_Temperature;
        internal CheckBox ckbCPU_Usage;
        internal CheckBox ckbGPU_Frequency;
        internal CheckBox ckbGPU_Usage;
        internal CheckBox ckbGPU_Temperature;
        internal CheckBox ckbFanSpeed_Pump;
        internal CheckBox ckbFanSpeed_Radiator;
        internal CheckBox ckbFanSpeed_WaterBlock;
        internal CheckBox ckbFanSpeed_GISmart;
        internal CheckBox ckbMore_LiquidTemperature;
        internal CheckBox ckbMore_FPS;
        internal Grid gridHardwareMonitor_LuckyOn;
        internal TextBlock LCD_HW_Choose;
        internal Grid gridHardwareMonitorV;
        /// <summary>
        /// The V set has four Image and RadioButton pairs numbered 1 to 4, plus one Rectangle. The
        /// H set at gridHardwareMonitorH mirrors it with the same numbering.
        /// </summary>
        internal Image DefaultHardwareMonitorV1;
        internal Image DefaultHardwareMonitorV2;
        internal Image DefaultHardwareMonitorV3;
        internal System.Windows.Shapes.Rectangle HardwareMonitor_RectV;
        internal Image DefaultHardwareMonitorV4;
        internal RadioButton rdbDefaultHardwareMonitorV1;
        internal RadioButton rdbDefaultHardwareMonitorV2;
        internal RadioButton rdbDefaultHardwareMonitorV3;
        internal RadioButton rdbDefaultHardwareMonitorV4;
        internal Grid gridHardwareMonitorH;
        internal Image DefaultHardwareMonitorH1;
        internal Image DefaultHardwareMonitorH2;
        internal Image DefaultHardwareMonitorH3;
        internal System.Windows.Shapes.Rectangle HardwareMonitor_RectH;
        internal Image DefaultHardwareMonitorH4;
        internal RadioButton rdbDefaultHardwareMonitorH1;
        internal RadioButton rdbDefaultHardwareMonitorH2;
        internal RadioButton rdbDefaultHardwareMonitorH3;
        internal RadioButton rdbDefaultHardwareMonitorH4;
        internal System.Windows.Shapes.Rectangle rectHardwareMonitor_LuckyMask;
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
        /// Written out in full because System.Windows.Controls.Primitives is not imported in this
        /// file.
        /// </summary>
        internal System.Windows.Controls.Primitives.ToggleButton LCD_Banner_tb_Font;
        internal System.Windows.Shapes.Rectangle LCD_Banner_rect_Color;
        internal System.Windows.Controls.Primitives.ToggleButton LCD_Banner_tb_Color;
        internal System.Windows.Controls.Primitives.ToggleButton LCD_Banner_tb_Lines;
        internal System.Windows.Controls.Primitives.ToggleButton LCD_Banner_tb_Speed;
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
        internal TextBox tbxBannerText;
        internal Border Border_Caret;
        internal TextBox tbxBannerText2;
        internal TextBlock tbxBannerText_Copy;
        internal TextBlock tbkBannerCount;
        internal Button Button_BannerUpload;
        internal Grid gridClock;
        internal TextBlock LCD_Clock_Choose;
        internal Grid gridClockV;
        /// <summary>
        /// The clock sets have five Image and RadioButton pairs each, one more than the
        /// hardware-monitor sets, and the H set mirrors the V set with the same numbering.
        /// </summary>
        internal Image DefaultClockV1;
        internal Image DefaultClockV2;
        internal Image DefaultClockV3;
        internal Image DefaultClockV4;
        internal Image DefaultClockV5;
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
        internal Grid gridFan;
        /// <summary>
        /// The four fan radio buttons here are separate fields from FanModeIndex. Keeping them in
        /// agreement with that index is left to the code that writes either one.
        /// </summary>
        internal RadioButton rdbSilent;
        internal RadioButton rdbBalance;
        internal RadioButton rdbGameMode;
        internal RadioButton rdbCustomize;
        internal TextBlock tb_RadiatorFan;
        internal TextBlock tb_PumpFan;
        internal TextBlock tb_CPUFan;
        internal Button bt_Reset1;
        internal Button bt_Reset2;
        internal Button bt_Reset3;
        internal Canvas Canvas_Smart_Radiator;
        internal Image Image_Smart_Radiator;
        internal Canvas Canvas_FanSpeed;
        internal TextBlock FanSpeed;
        internal Grid Grid_Tip;
        internal TextBlock Label_FAN_Tip;
        internal Canvas Canvas_Smart_Pump;
        internal Image Image_Smart_Pump;
        internal Canvas Canvas_Smart_CPU;
        internal Image Image_Smart_CPU;
        internal Canvas Canvas_FanSettingLine;
        internal TextBlock tb_CustomizeFan;
        internal TextBlock tb_FanWarning;
        internal Button Button_FanApply;
        internal Grid gridEditImage;
        internal UC_Panel_ImageEditor ImageEditor;
        internal Grid gridEditVideo;
        internal UC_Panel_VideoEditor VideoEditor;
        internal Canvas Canvas_Loading;
        /// <summary>
        /// UploadMask is a plain shape reference like the other Rectangle fields, with the
        /// namespace written out for the same reason.
        /// </summary>
        internal System.Windows.Shapes.Rectangle UploadMask;
        internal Canvas Canvas_CGIFLoading;
        internal Image LCD_Loading;
        internal Grid gr_MessageBox;
        internal UC_Pop_MessageBox PopMessage;
    }
}
