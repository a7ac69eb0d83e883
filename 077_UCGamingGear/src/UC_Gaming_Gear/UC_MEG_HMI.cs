using Newtonsoft.Json;
using SharpDX.XInput;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Gaming_Gear
{
    public partial class UC_MEG_HMI : UserControl
    {
        /// <summary>
        /// Draws the custom caret for the given text box on the panel's popup canvas, so it is not
        /// clipped by the text box's own layout. It runs on every selection change, which includes
        /// caret moves with no selected text. The argument must be a non-null TextBox.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // GetRectFromCharacterIndex gives Rect.Empty, whose X and Y are positive infinity,
            // when the text box has no valid layout yet, for example before its first render. In
            // that case nothing is changed, so the caret keeps its last position and visibility
            // instead of being moved to an infinite margin.
            bool flag2 = double.IsInfinity(Rect_Caret.X) || double.IsInfinity(Rect_Caret.Y);
            if (!flag2)
            {
                // The caret is made visible only while a text box has focus. A selection change
                // without focus, for example text set from code, still moves the caret but leaves
                // it hidden. GotFocus does not show the caret itself. It appears on the first
                // selection change after focus arrives.
                bool flag3 = GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible;
                if (flag3)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                // This takes the text box's top-left corner in the coordinate space of
                // Canvas_PopContent on DataCenter._B905D. The caret lives on that canvas, so its
                // margin must be expressed there rather than relative to the text box. If the two
                // elements share no common visual ancestor, TranslatePoint throws.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0.0, 0.0), DataCenter._B905D.Canvas_PopContent);
                // The caret is 8 units shorter than the character line, with 4 trimmed from the
                // top and 4 from the bottom. For example, a line 24 high gives a caret 16 high.
                // This requires a line height of at least 8, because WPF rejects a negative
                // Height.
                Border_Caret.Height = Rect_Caret.Height - 8.0;
                // Left is the text box's canvas X plus the character's X inside the box. Top adds
                // 4 to match the trim above, which keeps the shortened caret vertically centred on
                // the line. For example, a box at (100, 50) with the caret character at (12, 3)
                // gives a margin of (112, 57). Right and bottom stay 0, so only the top-left
                // offset positions the caret on the canvas.
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4.0, 0.0, 0.0);
            }
        }

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // This only records focus. Visibility is decided by the next ChangeCaretPos call.
            this.GetTextBoxFocus = true;
        }

        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            this.GetTextBoxFocus = false;
            // The caret is hidden rather than collapsed. It stays hidden until a text box gets
            // focus again and its selection changes.
            this.Border_Caret.Visibility = Visibility.Hidden;
        }

        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // The handler relies on being attached only to TextBox instances. For any other
            // sender, the cast gives null and ChangeCaretPos then throws.
            this.ChangeCaretPos(sender as TextBox);
        }

        public static string PELRAVEL_Project_Path
        {
            get
            {
                // This is a registry subkey under the 32-bit (Wow6432Node) view of the software
                // hive. Callers open it relative to a root key of their choosing.
                return "SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center";
            }
        }

        /// <summary>
        /// This is the WinINet function. It returns true when the system reports an internet
        /// connection, and it fills lpdwFlags with connection-type flags. dwReserved must be passed
        /// as 0.
        /// </summary>
        [DllImport("wininet", EntryPoint = "InternetGetConnectedState")]
        public static extern bool InternetGetConnectedState(ref uint lpdwFlags, uint dwReserved);

        /// <summary>
        /// This is the last character rectangle read from the text box, in the text box's own
        /// coordinates. It is kept as a field, so an Empty result is still stored even though the
        /// caret is not moved.
        /// </summary>
        private Rect Rect_Caret;

        /// <summary>
        /// This is the last text box origin in Canvas_PopContent coordinates.
        /// </summary>
        private Point Point_Caret;

        /// <summary>
        /// This is true between a text box's GotFocus and LostFocus. It gates whether
        /// ChangeCaretPos may show the caret.
        /// </summary>
        private bool GetTextBoxFocus;

        private const string Project_Name = "MEG_HMI";

        private const string DeviceName = "MEG Trident X2 HMI";

        internal Online_GameDataV2 GameData;

        private Thread Thread_FWUpdate;

        public bool bEditCheck;

        public bool bSelectAll;

        public bool bInitial;

        public bool bInitial_image;

        public bool bToggle;

        public bool bGetNetworkStatus;

        public bool bLanguage_Update;

        public bool bEpic_game;

        public bool binit;

        public bool installed_GamingMode;

        public bool installed_AIEngine;

        private UC_MEG_HMI.LCDPage CurrentLCDPage;

        public int CurrentHWFontType;

        public int CurrentHWFontColorG;

        public int CurrentHWFontColorB;

        public int TempHWFontType;

        public int TempHWFontColorG;

        public int TempHWFontColorB;

        private bool bUpdateWeather;

        public int CurrentBannerFontLines;

        public int CurrentBannerFontSpeed;

        public int CurrentBannerFontColorG;

        public int CurrentBannerFontColorB;

        public int TempBannerFontSpeed;

        public int TempBannerFontColorG;

        public int TempBannerFontColorB;

        private bool bClockEvent;

        private bool bReplaceOldest;

        internal Canvas Canvas_PopContent;
        internal Grid Grid_Main;
        internal Grid Grid_Area1;
        internal Button Button_Close;
        internal Button Button_AppShortcut;
        internal Button Button_Brightness;
        internal Grid Grid_Slider_Brightness;
        internal UC_Slider_Style_MEG_HMI Slider_Brightness;
        internal Button Button_Brightness_Cancel;
        internal Button Button_Brightness_OK;
        internal ToggleButton ToggleButton_S3Display;
        internal ToggleButton ToggleButton_LCD;
        internal Button Button_Language;
        internal Grid Grid_Area2;
        internal WrapPanel WrapPanel_MainFunction;
        internal RadioButton RadioButton_HardwareMonitor;
        internal RadioButton RadioButton_GifImage;
        internal RadioButton RadioButton_Clock;
        internal RadioButton RadioButton_Weather;
        internal Grid Grid_Area3;
        internal Grid Grid_HMI_Preview;
        internal Image Image_HMI;
        internal Canvas Canvas_CGIFParseV;
        internal Image LCD_previewV;
        internal Image bg;
        internal Rectangle HardwareMonitor_Rect;
        internal Image HardwareMonitor_title;
        internal Image HardwareMonitor_1;
        internal Image HardwareMonitor_point;
        internal Image HardwareMonitor_2;
        internal Image HardwareMonitor_3;
        internal Image HardwareMonitor_4;
        internal Image HardwareMonitor_unit;
        internal MediaElement LCD_Video;
        internal TextBlock TextBlock_LCD_Preview;
        internal Grid Grid_HardwareMonitor;
        internal Grid Grid_HardwareMonitor_Display;
        internal TextBlock TextBlock_HardwareMonitor_Display;
        internal CheckBox CheckBox_HardwareMonitor_SelectAll;
        internal Border Border_HardwareMonitor_CPU;
        internal TextBlock TextBlock_HardwareMonitor_CPU;
        internal CheckBox CheckBox_HardwareMonitor_CPU_Frequency;
        internal CheckBox CheckBox_HardwareMonitor_CPU_CPUFan;
        internal CheckBox CheckBox_HardwareMonitor_CPU_Temperature;
        internal CheckBox CheckBox_HardwareMonitor_CPU_PumpFan1;
        internal CheckBox CheckBox_HardwareMonitor_CPU_Usage;
        internal Border Border_HardwareMonitor_GPU;
        internal TextBlock TextBlock_HardwareMonitor_GPU;
        internal CheckBox CheckBox_HardwareMonitor_GPU_Clock;
        internal CheckBox CheckBox_HardwareMonitor_GPU_Temerature;
        internal CheckBox CheckBox_HardwareMonitor_GPU_Usage;
        internal CheckBox CheckBox_HardwareMonitor_GPU_GPUFan;
        internal Border Border_HardwareMonitor_More;
        internal TextBlock TextBlock_HardwareMonitor_More;
        internal CheckBox WrapPanel_HardwareMonitor_More_SystemMemoryFrequency;
        internal CheckBox WrapPanel_HardwareMonitor_More_FPS;
        internal Grid Grid_HardwareMonitor_Display_new;
        internal TextBlock TextBlock_HardwareMonitor_Display_new;
        internal TextBlock TextBlock_HardwareMonitor_Multi_info_new;
        internal ToggleButton ToggleButton_Multi_info;
        internal CheckBox CheckBox_HardwareMonitor_SelectAll_new;
        internal Border Border_HardwareMonitor_CPU_new;
        internal TextBlock TextBlock_HardwareMonitor_CPU_new;
        internal CheckBox CheckBox_HardwareMonitor_CPU_Frequency_new;
        internal CheckBox CheckBox_HardwareMonitor_CPU_Usage_new;
        internal CheckBox CheckBox_HardwareMonitor_CPU_Temperature_new;
        internal CheckBox CheckBox_HardwareMonitor_CPU_CPUFan_new;
        internal CheckBox CheckBox_HardwareMonitor_CPU_CPUFanP_new;
        internal CheckBox CheckBox_HardwareMonitor_CPU_PumpFan1_new;
        internal CheckBox WrapPanel_HardwareMonitor_MOS_Temerature_new;
        internal Border Border_HardwareMonitor_GPU_new;
        internal TextBlock TextBlock_HardwareMonitor_GPU_new;
        internal CheckBox CheckBox_HardwareMonitor_GPU_Clock_new;
        internal CheckBox CheckBox_HardwareMonitor_GPU_Temerature_new;
        internal CheckBox CheckBox_HardwareMonitor_GPU_Usage_new;
        internal CheckBox CheckBox_HardwareMonitor_GPU_GPUFan_new;
        internal CheckBox CheckBox_HardwareMonitor_GPU_GPUFanP_new;
        internal Border Border_HardwareMonitor_More_new;
        internal TextBlock TextBlock_HardwareMonitor_More_new;
        internal CheckBox WrapPanel_HardwareMonitor_More_SystemMemoryFrequency_new;
        internal CheckBox WrapPanel_HardwareMonitor_More_FPS_new;
        internal CheckBox WrapPanel_HardwareMonitor_SystemFan_new;
        internal CheckBox WrapPanel_HardwareMonitor_SystemFanP_new;
        internal CheckBox WrapPanel_HardwareMonitor_Upload_new;
        internal CheckBox WrapPanel_HardwareMonitor_Download_new;
        internal Grid Grid_HardwareMonitor_Design;
        internal TextBlock TextBlock_HardwareMonitor_Design;
        internal Border Borde_HWCustomize;
        internal RadioButton RadioButton_HardwareMonitorV1;
        internal RadioButton RadioButton_HardwareMonitorV2;
        internal RadioButton RadioButton_HardwareMonitorV3;
        internal RadioButton RadioButton_HardwareMonitorV4;
        internal Image HardwareMonitor_RectV;
        internal Button Button_HWCustomize;
        internal Grid Grid_GifImg;
        internal TextBlock TextBlock_GifImg_Display;
        internal TextBlock TextBlock_GifImg_FormatV;
        internal Border Border_GifImg_Style;
        internal WrapPanel WrapPanelImgV;
        internal Grid Grid_SystemClock;
        internal TextBlock TextBlock_ChooseClockStyle;
        internal Border Border_SystemClock_Style;
        internal WrapPanel WrapPanel_SystemClock_RadioButtons;
        internal RadioButton RadioButton_ClockV1;
        internal RadioButton RadioButton_ClockV2;
        internal RadioButton RadioButton_ClockV3;
        internal RadioButton RadioButton_ClockV4;
        internal RadioButton RadioButton_ClockV5;
        internal RadioButton RadioButton_ClockV6;
        internal RadioButton RadioButton_ClockV7;
        internal RadioButton RadioButton_ClockV8;
        internal RadioButton RadioButton_ClockV9;
        internal RadioButton RadioButton_ClockV10;
        internal Grid Grid_Weather;
        internal TextBlock TextBlock_LiveWeather;
        internal ToggleButton ToggleButton_Weather;
        internal Grid Grid_WeatherOn;
        internal TextBlock TextBlock_Weather_Location;
        internal Image Image_Weather_Location;
        internal TextBlock LCD_Weather_WeatherOn_Info1;
        internal TextBlock LCD_Weather_WeatherOn_Info2;
        internal TextBlock LCD_Weather_LastUpdateTime;
        internal TextBlock LCD_Weather_WeatherOn_Info4;
        internal TextBlock LCD_Weather_WeatherOn_Info5;
        internal TextBlock LCD_Weather_WeatherOn_UV_Index;
        internal Grid Grid_WeatherOff;
        internal TextBlock LCD_Weather_WeatherOff_Provide;
        internal TextBlock LCD_Weather_WeatherOff_Info;
        internal Button Button_Apply;
        internal Canvas Canvas_Direction;
        internal Canvas Canvas_HWCustomize;
        internal Canvas Canvas_POPWindow_LanguageAlarm;
        internal Border Border_LanguageAlarm_Setting;
        internal TextBlock sMEG_HMI_Language;
        internal TextBlock sMEG_HMI_ConfirmTheNetwork;
        internal ComboBox cmbLanguageFamily;
        internal Button Button_Language_Cancel;
        internal Button Button_Language_Update;
        internal Button Button_Reconnect;
        internal Canvas Canvas_POPWindow_EditCheckAlarm;
        internal Border Border_EditCheckAlarm_Setting;
        internal Button Button_EditCheck_Cancel;
        internal Button Button_EditCheck_Yes;
        internal Canvas Canvas_POPWindow_WeatherAlarm;
        internal Border Border_WeatherAlarm_Setting;
        internal TextBlock Weather_Privacy;
        internal TextBlock Weather_ConfirmTheNetwork;
        internal Button Button_Cancel;
        internal Button Button_Yes;
        internal Button Button_Weather_Reconnect;
        internal Canvas Canvas_POPWindow_Shortcut_Setting;
        internal Border Border_Shortcut_Setting;
        internal ScrollViewer Shortcut_ScrollViewer;
        internal Border P1_text;
        internal Image Image_Icon_SelectFile0;
        internal TextBlock TextBlock_FilePath0;
        internal Image Image_Icon_SelectFile1;
        internal TextBlock TextBlock_FilePath1;
        internal Button Button_AddtoGameMode1;
        internal Button Button_GotoGameModePath1;
        internal Button Button_SelectFile1;
        internal Button Button_DeletePath1;
        internal Image Image_Icon_SelectFile2;
        internal TextBlock TextBlock_FilePath2;
        internal Button Button_AddtoGameMode2;
        internal Button Button_GotoGameModePath2;
        internal Button Button_SelectFile2;
        internal Button Button_DeletePath2;
        internal Image Image_Icon_SelectFile3;
        internal TextBlock TextBlock_FilePath3;
        internal Button Button_AddtoGameMode3;
        internal Button Button_GotoGameModePath3;
        internal Button Button_SelectFile3;
        internal Button Button_DeletePath3;
        internal Image Image_Icon_SelectFile4;
        internal TextBlock TextBlock_FilePath4;
        internal Button Button_AddtoGameMode4;
        internal Button Button_GotoGameModePath4;
        internal Button Button_SelectFile4;
        internal Button Button_DeletePath4;
        internal Image Image_Icon_SelectFile5;
        internal TextBlock TextBlock_FilePath5;
        internal Button Button_AddtoGameMode5;
        internal Button Button_GotoGameModePath5;
        internal Button Button_SelectFile5;
        internal Button Button_DeletePath5;
        internal Border P2_text;
        internal Border Shortcut_SelectFile6;
        internal Image Image_Icon_SelectFile6;
        internal TextBlock TextBlock_FilePath6;
        internal Button Button_AddtoGameMode6;
        internal Button Button_GotoGameModePath6;
        internal Button Button_SelectFile6;
        internal Button Button_DeletePath6;
        internal Border Shortcut_SelectFile7;
        internal Image Image_Icon_SelectFile7;
        internal TextBlock TextBlock_FilePath7;
        internal Button Button_AddtoGameMode7;
        internal Button Button_GotoGameModePath7;
        internal Button Button_SelectFile7;
        internal Button Button_DeletePath7;
        internal Border Shortcut_SelectFile8;
        internal Image Image_Icon_SelectFile8;
        internal TextBlock TextBlock_FilePath8;
        internal Button Button_AddtoGameMode8;
        internal Button Button_GotoGameModePath8;
        internal Button Button_SelectFile8;
        internal Button Button_DeletePath8;
        internal Border Shortcut_SelectFile9;
        internal Image Image_Icon_SelectFile9;
        internal TextBlock TextBlock_FilePath9;
        internal Button Button_AddtoGameMode9;
        internal Button Button_GotoGameModePath9;
        internal Button Button_SelectFile9;
        internal Button Button_DeletePath9;
        internal Border Shortcut_SelectFile10;
        internal Image Image_Icon_SelectFile10;
        internal TextBlock TextBlock_FilePath10;
        internal Button Button_AddtoGameMode10;
        internal Button Button_GotoGameModePath10;
        internal Button Button_SelectFile10;
        internal Button Button_DeletePath10;
        internal Border Shortcut_SelectFile11;
        internal Image Image_Icon_SelectFile11;
        internal TextBlock TextBlock_FilePath11;
        internal Button Button_AddtoGameMode11;
        internal Button Button_GotoGameModePath11;
        internal Button Button_SelectFile11;
        internal Button Button_DeletePath11;
        internal CheckBox CheckBox_Shortcut_MainPage;
        internal Button Button_Shortcut_Cancel;
        internal Button Button_Shortcut_Save;
        internal Grid gridShortcutAdd;
        internal Button Button_AddFeature;
        internal Button Button_AddApp;
        internal Canvas Canvas_AddGame_Main;
        internal Border Border_AddGame_Main;
        internal Button Button_AddGame_Cancel;
        internal Button Button_AddGame_Other;
        internal WrapPanel WrapPanel_AddGame_AllGames;
        internal Button Button_AddGame_Rescan;
        internal Button Button_AddGame_OK;
        internal Canvas Canvas_AddFeature_Main;
        internal Border Border_AddFeature_Main;
        internal Button Button_AddFeature_Cancel;
        internal WrapPanel WrapPanel_AddFeature_AllFeature;
        internal Button Button_AddFeature_OK;
        internal Canvas Canvas_IfGotoGamingMode;
        internal TextBlock TextGamingModeQA;
        internal Button Button_Message_No;
        internal Button Button_Message_Yes;
        internal Grid gridEditImage;
        internal UC_Panel_ImageEditor ImageEditor;
        internal Grid gridEditVideo;
        internal UC_Panel_VideoEditor VideoEditor;
        internal Grid gridEditPCM;
        internal UC_Panel_AlarmEditor AlarmEditor;
        internal Canvas Canvas_POPWindow_ImageDownloadTip;
        internal TextBlock MEG_HMI_StartConfirmTheNetwork;
        internal Grid Grid_bt_network;
        internal Button bt_G_Key_Message_No;
        internal Button bt_G_Key_Message_Yes;
        internal Grid Grid_bt_image;
        internal Button bt_Image_Rescan;
        internal Canvas Canvas_Loading;
        internal Image LCD_Loading;
        /// <summary>
        /// This is the caret element drawn on the popup canvas. ChangeCaretPos sets its Margin and
        /// Height, and the focus handlers toggle its Visibility.
        /// </summary>
        internal Border Border_Caret;
        internal BeginStoryboard CaretStoryBoard;
    }
}
