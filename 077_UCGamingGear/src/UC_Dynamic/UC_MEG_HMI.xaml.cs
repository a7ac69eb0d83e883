/*
 * Settings page for the device named in DeviceName, built as a WPF user control; it holds the
 * current and pending LCD page settings in fields and draws its own caret border over focused text
 * boxes. The constructor builds a spinning loading animation and calls initial() only when the
 * stored image Status is 1 and all required image folders exist. On Loaded, if Status is not 1, a
 * background task waits for NetRescan to clear and then, on the UI thread, either initializes the
 * page or shows a download tip. Unloaded stops video and GIF playback so nothing keeps running
 * after the control leaves the tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Drawing;
using System.Windows.Interop;
using System.Threading.Tasks;
namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_MEG_HMI.xaml
    /// </summary>
    public partial class UC_MEG_HMI : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Registry subkey path, relative to a hive, that the polling code reads and writes with
        /// GetRegInt, SetRegInt and GetRegString under the values NetRescan and CurrentLCDPage.
        /// </summary>
        public string MEG_HMI_Path = PELRAVEL_Project_Path + "\\Component\\Gaming Gear\\MEG_HMI\\MEG Trident X2 HMI";
        /// <summary>
        /// Builds the path from the first character of WINDIR, the system drive letter. For
        /// example, "C:\Windows" gives "C:\PELRAVEL\PELRAVEL Center\Gaming Gear".
        /// </summary>
        public string BasePath = System.Environment.GetEnvironmentVariable("WINDIR")[0].ToString() + ":\\PELRAVEL\\PELRAVEL Center\\Gaming Gear";
        /// <summary>
        /// Root of the image folders under Program Files (x86); the constructor requires four
        /// subfolders here before it treats the images as present.
        /// </summary>
        public string ImagePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\" + "HMI_2.0";
        public string FFmpegPath = AppDomain.CurrentDomain.BaseDirectory + "Coreliquid\\ffmpeg.exe";
        public string SelectMenu = "";
        private const string Project_Name = "MEG_HMI";
        /// <summary>
        /// Static so that instance field initializers such as MEG_HMI_Path can use it, because C#
        /// field initializers cannot read instance members.
        /// </summary>
        public static string PELRAVEL_Project_Path { get { return @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center"; } }
        private const string DeviceName = "MEG Trident X2 HMI";
        private Rect Rect_Caret;
        private System.Windows.Point Point_Caret;

        /// <summary>
        /// Set by GotFocus and cleared by LostFocus; ChangeCaretPos repositions the caret border
        /// without focus but shows it only while this flag is true.
        /// </summary>
        bool GetTextBoxFocus = false;
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e) {
            ChangeCaretPos(sender as System.Windows.Controls.TextBox);
        }
        /// <summary>
        /// Places Border_Caret over the text box caret in Canvas_PopContent coordinates by adding
        /// the caret rectangle to the text box origin translated into that canvas.
        /// </summary>
        private void ChangeCaretPos(System.Windows.Controls.TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // GetRectFromCharacterIndex yields Rect.Empty, whose X and Y are infinite, when layout
            // is not ready; such calls leave the border untouched.
            if ((!Double.IsInfinity(Rect_Caret.X)) && (!Double.IsInfinity(Rect_Caret.Y)))
            {
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible) { Border_Caret.Visibility = Visibility.Visible; }
                Point_Caret = TextBoxBuffer.TranslatePoint(new System.Windows.Point(0, 0), DataCenter._B905D.Canvas_PopContent);
                // Shrinks the border 4 units at top and bottom: a caret rect of height 28 at Y 2
                // in a box whose origin maps to (100, 50) gives height 20 and top margin 50 + 2 +
                // 4 = 56.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // Hidden rather than collapsed, so the border keeps its size and margin for the next
            // focus.
            Border_Caret.Visibility = Visibility.Hidden;
        }

        #region 檢查網路是否連線
        [DllImport("wininet.dll", CharSet = CharSet.Auto)]
        public static extern bool InternetGetConnectedState(ref uint lpdwFlags, uint dwReserved);
        #endregion

        #region 下拉式選單使用
        /// <summary>
        /// Spinner storyboard built in the constructor; the Loaded logic starts it while waiting
        /// for images and stops it when the wait ends.
        /// </summary>
        public Storyboard story = new Storyboard();
        System.Windows.Controls.Button tmpTextBox = new System.Windows.Controls.Button();
        TextBlock tmpTextBlock = new TextBlock();
        private System.Windows.Forms.ColorDialog colorDialog = new System.Windows.Forms.ColorDialog();
        #endregion

        #region 遊戲區

        private byte[] CMD_GetGameAllData = new byte[] { 0x00, 0x04 };  //上下2位byte要顛倒過來看  0x400=1024
        private byte[] CMD_SetGameUserData = new byte[] { 0x00, 0x03 };
        public bool bEditCheck = false;
        public bool bSelectAll = false;
        public bool bInitial = false;
        public bool bInitial_image = false;
        public bool bToggle = false;

        public bool bGetNetworkStatus = false;
        public bool bLanguage_Update = false;
        public bool bEpic_game = false;
        #endregion

        #region LCD_Page
        /// <summary>
        /// Four LCD display modes; CurrentLCDPage starts on the hardware monitor page.
        /// </summary>
        private enum LCDPage { HW_Monitor, Gif_Image, System_Clock, Live_Weather }
        private LCDPage CurrentLCDPage = LCDPage.HW_Monitor;
        #region 硬體監控
        /// <summary>
        /// Each Current* field has a Temp* twin below; their defaults differ here for the design
        /// index (2 against 1), so the two sets are not assumed equal at start.
        /// </summary>
        public int CurrentHWDesignIndex = 2;
        public int CurrentHWFontType = 0;
        /// <summary>
        /// Frame colour defaults to white (255, 255, 255) and font colour to red (255, 0, 0) as
        /// separate 0–255 channels.
        /// </summary>
        public int CurrentHWFrameColorR = 255;
        public int CurrentHWFrameColorG = 255;
        public int CurrentHWFrameColorB = 255;
        public int CurrentHWFontColorR = 255;
        public int CurrentHWFontColorG = 0;
        public int CurrentHWFontColorB = 0;

        public int TempHWDesignIndex = 1;
        public int TempHWFontType = 0;
        public int TempHWFrameColorR = 255;
        public int TempHWFrameColorG = 255;
        public int TempHWFrameColorB = 255;
        public int TempHWFontColorR = 255;
        public int TempHWFontColorG = 0;
        public int TempHWFontColorB = 0;
        #endregion
        #region GifImage
        public int CurrentGifIndex = 1;
        public int TempGifIndex = 1;
        #endregion
        #region SystemClock
        public int CurrentClockType = 1;
        public int TempClockType = 1;
        private bool bClockEvent = false;
        #endregion
        #region LiveWeather
        private bool bUpdateWeather = false;
        #region Bnanner
        public int CurrentBannerIndex = 1;
        public int CurrentBannerFontSizeIndex = 1;
        /// <summary>
        /// Current banner font size starts at 48 while the Temp twin starts at 23, and line count
        /// at 0 against 1.
        /// </summary>
        public int CurrentBannerFontSize = 48;
        public int CurrentBannerFontType = 1;
        public int CurrentBannerFontLines = 0;
        public int CurrentBannerFontSpeed = 0;
        public int CurrentBannerFontColorR = 255;
        public int CurrentBannerFontColorG = 0;
        public int CurrentBannerFontColorB = 0;

        public int TempBannerIndex = 1;
        public int TempBannerFontSizeIndex = 1;
        public int TempBannerFontSize = 23;
        public int TempBannerFontType = 1;
        public int TempBannerFontLines = 1;
        public int TempBannerFontSpeed = 0;
        public int TempBannerFontColorR = 255;
        public int TempBannerFontColorG = 0;
        public int TempBannerFontColorB = 0;
        #endregion
        #endregion
        #endregion

        #region MacroKey
        private List<MacroKey> List_MacroKey = new List<MacroKey>();
        private MacroKey ChosenMacroKey = new MacroKey();
        private string check_list = "";
        private string temp_check_list = "";
        #endregion

        #region GifImage
        private CGIFParse _CGIFParseV = new CGIFParse();

        #endregion

        #region Steam&UPlay&Epic
        private List<GameData_Common> List_SteamData = new List<GameData_Common>();
        private List<GameData_Common> List_UPlayData = new List<GameData_Common>();
        private List<GameData_Common> List_EpicData = new List<GameData_Common>();
        #endregion

        #region Backlight
        public int CurrentBright = 10;
        public int TempBright = 10;
        #endregion

        #region ShowImage
        private bool bReplaceOldest = false;
        #endregion

        #region Direction
        public UC_Panel_sDirectionSetting Panel_DirectionSetting = new UC_Panel_sDirectionSetting();
        #endregion

        public UC_Panel_ImageAlarm Panel_ImageAlarm = new UC_Panel_ImageAlarm();
        public UC_Popup_Menu Popup_Menu_ImageAdd = new UC_Popup_Menu();
        System.Windows.Controls.Label FontItem0 = new System.Windows.Controls.Label();

        #region 初始化
        /// <summary>
        /// Sets up the spinner, then checks whether the images are already usable.
        /// </summary>
        public UC_MEG_HMI()
        {
            InitializeComponent();
            // Rotates from 0 to 3600 degrees in 20 seconds, ten full turns at 180 degrees per
            // second, repeating forever.
            DoubleAnimation _DoubleAnimation = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform _RotateTransform = new RotateTransform();
            // The RotateTransform must be assigned before the storyboard runs, because the path
            // RenderTransform.Angle resolves through this object.
            LCD_Loading.RenderTransform = _RotateTransform;
            Storyboard.SetTarget(_DoubleAnimation, LCD_Loading);
            Storyboard.SetTargetProperty(_DoubleAnimation, new PropertyPath("RenderTransform.Angle"));
            _DoubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(_DoubleAnimation);
            try
            {
                if (GetRegInt(PELRAVEL_Project_Path + "\\Component\\Gaming Gear\\Image", "Status") == 1)
                {
                    // True when any of the three page folders or Video_GIF_Image is missing; in
                    // that case Status is reset to 0 so Loaded will go through the download wait.
                    if (!(Directory.Exists(ImagePath + "\\Hardware Monitor") && Directory.Exists(ImagePath + "\\Live Weather") && Directory.Exists(ImagePath + "\\System Clock")) || !Directory.Exists(ImagePath + "\\Video_GIF_Image"))
                    {
                        SetRegInt(PELRAVEL_Project_Path + "\\Component\\Gaming Gear\\Image", "Status", 0);
                    }
                    else
                    {
                        bInitial_image = true;
                        initial();
                    }
                }
            }
            catch
            {
            }


        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Canvas_POPWindow_ImageDownloadTip.Visibility = Visibility.Hidden;
            #region 下載圖檔
            // Any Status other than 1, including a reset from the constructor, triggers the
            // download wait.
            if (!(GetRegInt(PELRAVEL_Project_Path + "\\Component\\Gaming Gear\\Image", "Status") == 1))
            {
                SetRegInt(MEG_HMI_Path, "NetRescan", 1);
                Canvas_Loading.Visibility = Visibility.Visible;
                story.Begin();
                // Runs off the UI thread so the sleep loop does not block the page; UI work inside
                // goes through the Dispatcher.
                Task.Factory.StartNew(() =>
                {
                    int j = 0;
                    // Polls every 50 ms until NetRescan reads 0, giving at most 501 iterations,
                    // about 25 seconds; it stops at once if GetNetworkStatus reports no
                    // connection.
                    while (GetRegInt(MEG_HMI_Path, "NetRescan") != 0 && j <= 500)
                    {
                        bGetNetworkStatus = GetNetworkStatus();
                        if (bGetNetworkStatus)
                        {
                            System.Threading.Thread.Sleep(50);
                            j++;
                        }
                        else { break; }
                    }
                    System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // Status is read again after the wait, so only a value of 1 at that point
                        // leads to initialization.
                        if (GetRegInt(PELRAVEL_Project_Path + "\\Component\\Gaming Gear\\Image", "Status") == 1)
                        {
                            bInitial_image = true;
                            initial();
                            // Queued as a separate dispatcher item so it runs after the current
                            // callback, including initial(), has finished.
                            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                #region 判斷等待下載為了清空的答案是否是gif
                                string _tmpLCD = GetRegString(MEG_HMI_Path, "CurrentLCDPage");
                                // When the stored page is "GifImg" the spinner stays visible and
                                // Button_Apply is not re-enabled here; every other value, or none,
                                // ends the loading state.
                                if (String.IsNullOrEmpty(_tmpLCD) || _tmpLCD != "GifImg")
                                {
                                    story.Stop();
                                    Canvas_Loading.Visibility = Visibility.Hidden;
                                    Button_Apply.IsEnabled = true;
                                }
                                #endregion
                                initial_UserControl();
                            }));
                        }
                        else
                        {
                            // The wait ended without Status 1, so the tip is shown and the loading
                            // state is cleared the same way as the success path.
                            Canvas_POPWindow_ImageDownloadTip.Visibility = Visibility.Visible;
                            story.Stop();
                            Canvas_Loading.Visibility = Visibility.Hidden;
                            Button_Apply.IsEnabled = true;
                        }
                    }));
                });
            }
            else
            {
                #region 頁籤亮光處理
                // Runs only if the constructor completed image initialization; otherwise nothing
                // is refreshed here.
                if (bInitial_image) { initial_UserControl(); }
                #endregion
            }
            #endregion
            #region 遊戲區

            // Runs on every Loaded, on both paths, without waiting for the background task.
            GetGameDatasFromRegedit();
            #endregion
        }
        /// <summary>
        /// Loaded can fire again after this, so playback is stopped and the GIF canvas and preview
        /// are cleared rather than left running.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            LCD_Video.Stop();
            LCD_Video.Close();
            LCD_Video.Visibility = Visibility.Hidden;
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            LCD_previewV.Source = null;
        }
        #endregion
    }
}
