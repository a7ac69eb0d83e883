/*
 * Declares the code-behind state for a WPF user control; its constructor only loads the XAML
 * layout. Most settings come in Current/Temp pairs that start from identical defaults. The rest is
 * flags, a storyboard, a thread handle, two CGIFParse instances, bitmaps, and child panels and
 * popup menus that are created along with the control.
 */
using CommonAPI;
using CommonAPI.Controller_ScrollViewer;
using CommonAPI.Enum_Common;
using System;
using System.IO.Pipes;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Runtime.Serialization.Json;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Panel_OLED3.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_OLED3 :UserControl
    {
        /// <summary>
        /// Fields with no initializer start at 0, so the font colour here begins as R=255, G=0,
        /// B=0, while the frame colour begins as 255, 255, 255.
        /// </summary>
        public int CurrentHWDesignIndex = 1;
        public int CurrentHWFrameColorR = 255;
        public int CurrentHWFrameColorG = 255;
        public int CurrentHWFrameColorB = 255;
        public int CurrentHWFontColorR = 255;
        public int CurrentHWFontType;
        public int CurrentHWFontColorG;
        public int CurrentHWFontColorB;
        public int TempHWDesignIndex = 1;
        public int TempHWFrameColorR = 255;
        public int TempHWFrameColorG = 255;
        public int TempHWFrameColorB = 255;
        public int TempHWFontColorR = 255;
        public int TempHWFontType;
        public int TempHWFontColorG;
        public int TempHWFontColorB;

        public int CurrentGifIndex = 1;        
        public int TempGifIndex = 1;

        /// <summary>
        /// The banner font colour likewise starts at 255, 0, 0. Speed starts at 0, size index at 1
        /// and size at 23.
        /// </summary>
        public int CurrentBannerIndex = 1;
        public int CurrentBannerFontSpeed;
        public int CurrentBannerFontSizeIndex = 1;
        public int CurrentBannerFontSize = 23;
        public int CurrentBannerFontType = 1;
        public int CurrentBannerFontLines = 1;
        public int CurrentBannerFontColorR = 255;
        public int CurrentBannerFontColorG;
        public int CurrentBannerFontColorB;
        public int TempBannerIndex = 1;
        public int TempBannerFontSpeed;
        public int TempBannerFontSizeIndex = 1;
        public int TempBannerFontSize = 23;
        public int TempBannerFontType = 1;
        public int TempBannerFontLines = 1;
        public int TempBannerFontColorR = 255;
        public int TempBannerFontColorG;
        public int TempBannerFontColorB;
        public int CurrentClockType = 1;
        public int TempClockType = 1;
        public int CurrentBright = 10;
        public int TempBright = 10;
                
        private string check_list = "";
        private string temp_check_list = "";

        /// <summary>
        /// The explicit values 0 to 4 fix each page's integer. CurrentLCDPage has no initializer,
        /// so it starts as HardwareMonitor, the 0 member.
        /// </summary>
        private enum LCDPage
        {
            HardwareMonitor = 0,
            GifImage = 1,
            Banner = 2,
            Clock = 3,
            Weather = 4
        }
        private LCDPage CurrentLCDPage;
        private bool bRunTextPreview = false;
        private bool bReplaceOldest = false;
        private bool bUpdateWeather = false;
        public System.Windows.Media.Animation.Storyboard story = new Storyboard();

        /// <summary>
        /// The ThreadStart and the Thread have no initializer, so both hold null until something
        /// assigns them.
        /// </summary>
        private System.Threading.ThreadStart ThreadStart_MonitorShow;
        public System.Threading.Thread Thread_MonitorShow;
        public bool bInitial = false;
        private bool bGifEvent = false;
        private bool bBannerEvent = false;
        private Rect Rect_Caret;
        private Point Point_Caret;
        private bool GetTextBoxFocus = false;
        /// <summary>
        /// Both bitmaps are System.Drawing bitmaps rather than WPF image types, and both start
        /// null.
        /// </summary>
        private System.Drawing.Bitmap myBitmap_Pre = null;
        private System.Drawing.Bitmap myBitmap = null;

        /// <summary>
        /// These child panels and popup menus are built by field initializers, which run before the
        /// constructor body, so they already exist when InitializeComponent runs.
        /// </summary>
        public UC_Panel_sDirectionSetting Panel_DirectionSetting = new UC_Panel_sDirectionSetting();
        public UC_Panel_ImageAlarm Panel_ImageAlarm = new UC_Panel_ImageAlarm();
        public UC_Popup_Menu Popup_Menu_HardwareMonitorLuckyInfo = new UC_Popup_Menu();
        public UC_Popup_Menu Popup_Menu_ImageAdd = new UC_Popup_Menu();
        public UC_Popup_Menu Popup_Menu_BannerTextInfo = new UC_Popup_Menu();
        public UC_Popup_Menu Popup_Menu_BannerTextType = new UC_Popup_Menu();
        public UC_Popup_Menu Popup_Menu_BannerTextColor = new UC_Popup_Menu();
        public UC_Popup_Menu Popup_Menu_BannerTextLines = new UC_Popup_Menu();
        public UC_Popup_Menu Popup_Menu_BannerTextSpeed = new UC_Popup_Menu();
        public UC_Panel_AppShortcut Panel_AppShortcut = new UC_Panel_AppShortcut();
        private CGIFParse _CGIFParseV = new CGIFParse();
        private CGIFParse _CGIFParseH = new CGIFParse();

        /// <summary>
        /// Takes the first three characters of WINDIR, a drive root such as C:\, and appends a
        /// fixed folder. If WINDIR is unset, GetEnvironmentVariable returns null and the Substring
        /// call throws while the control is being constructed.
        /// </summary>
        public string BasePath = System.Environment.GetEnvironmentVariable("WINDIR").Substring(0, 3) + "PELRAVEL\\PELRAVEL Center\\Mystic Light";
        /// <summary>
        /// BaseDirectory normally ends in a path separator, so the subfolder and executable name
        /// are appended directly.
        /// </summary>
        public string FFmpegPath = System.AppDomain.CurrentDomain.BaseDirectory + "Coreliquid\\ffmpeg.exe";
        private bool bClockEvent = false;
        private string clocktype = "";

        public UC_Panel_OLED3()
        {
            // Loads the control's XAML and connects its named elements. It runs after every field
            // initializer above.
            InitializeComponent();
        }

    }
}
