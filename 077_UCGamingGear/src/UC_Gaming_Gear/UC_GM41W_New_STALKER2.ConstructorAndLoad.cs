/*
 * Builds and starts the settings page of a WPF UserControl for the GM41W mouse. The constructor
 * fills the DPI-button combo box with localized entries and pairs five button RadioButtons with
 * their Path shapes and connector lines. It then sets button 1 as current, bounds the DPI slider,
 * calls Init on the device object held by the main window, and restores OSD settings for the
 * current profile from the registry. Each Loaded event re-runs the module setup, shows the main
 * window's loading popup, rebuilds the combo box, and runs Usercontrolload on a fresh background
 * thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Drawing;
using System.Threading;
using System.Windows.Controls;
using System.Windows;
using System.Drawing.Imaging;
using RawInput_dll;
using UC_Gaming_Gear;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.Windows.Shapes;
using System.Windows.Threading;
using Timer = System.Windows.Forms.Timer;
using Path = System.Windows.Shapes.Path;
using Point = System.Windows.Point;


namespace UC_Gaming_Gear
{
    public partial class UC_GM41W_New_STALKER2 : UserControl
    {
        #region 顯示FDB更新資料，分解封包概略介紹，概略區分
        #region 初始-
        // 所需物件, HID註冊類別
        private RawInputDeviceStruct _RDS;
        /// <summary>
        /// Floating on-screen display window, created at the end of the constructor after the
        /// registry read.
        /// </summary>
        private FloatingOSDWindow _osd;
        // 影像
        public Bitmap image;
        #region 視圖M_X
        /// <summary>
        /// Bitmaps for the 10, 20 and 30 second views; nothing in this code assigns them.
        /// </summary>
        public Bitmap image_M_10;
        public Bitmap image_M_20;
        public Bitmap image_M_30;
        #endregion
        public Bitmap image_M_OSD;
        /// <summary>
        /// Thread list kept by this control; this code only creates it empty.
        /// </summary>
        private List<Thread> _ListThread = new List<Thread>();
        /// <summary>
        /// Filled in the constructor from the primary screen's Bounds, in pixels.
        /// </summary>
        public double WorkAreaWidth;
        public double WorkAreaHeight;
        #endregion

        #region 視圖控制
        #region 全域變數
        /// <summary>
        /// Starts false; this code never changes it.
        /// </summary>
        private bool Profilechange = false;
        // 存放Timer執行緒
        private Thread Thread_ListTimer;
        // 用來監測Timeout 2sec
        private Timer _viewClock_LOOP;
        // 用來紀錄TimeOut迴圈目前執行到第N條了 timeout 2000
        private int IntLoop;
        // OSD開關，用來判定OSD是否開啟
        private bool OSDOnOff;
        // 設定按鈕來控制亮度
        private byte Transparent;
        // 設定按鈕時間大小來控制要顯示閃爍幾秒
        private int ShowTime;
        // 設定按鈕來控制延遲播放時間
        private double DelayTime;

        // 錄製Marco專用變數
        // 判斷是否按住Shift
        private bool bPressShift=false;
        #endregion
        // 連動RadioButton，離開控制項時把原本的顏色再刷回去
        private RadioButton radioButton;
        /// <summary>
        /// Shape paired with radioButton through Dict_RadioToPath, so the two always refer to the
        /// same button.
        /// </summary>
        private Path path;
        // 連動RadioButton打勾後要把原本顏色刷掉
        private RadioButton radioButton_Checked;
        /// <summary>
        /// Shape of the checked button, found through Dict_RadioToPath from radioButton_Checked.
        /// </summary>
        private Path path_Checked;
        /// <summary>
        /// Connector lines for the current and checked buttons, found through Dict_RadioToLine.
        /// </summary>
        private Path Line;
        private Path Line_Check;
        // 紀錄當下選的TabItem
        private int ActionSelected_temp;
        // 執行緒
        public Thread Thread_GM41W;

        // 使用Dictionary Key值為RadioButton，連結到原本有所Path的集合，用意在於用找key值的方式來連動物件著色
        private Dictionary<RadioButton, Path> Dict_RadioToLine = new Dictionary<RadioButton, Path>();
        /// <summary>
        /// Each of the five buttons is a key exactly once; Add throws on a repeated key, so a
        /// button can't be mapped twice.
        /// </summary>
        private Dictionary<RadioButton, Path> Dict_RadioToPath = new Dictionary<RadioButton, Path>();
        #endregion
        /// <summary>
        /// Starts at 0xff, not 0; no code here changes it.
        /// </summary>
        private byte Profile_temp = 0xff;
        // 紀錄單一按鍵值是否滑鼠按下的Temp暫存,用來計時錄製前面backbutton i-1幾秒
        private int Zindex_temp;
        // 電池電量
        private int battery = 100;
        private string StringBattery = "";
        /// <summary>
        /// Only the load thread is used in this code; Loaded creates or replaces it.
        /// </summary>
        public Thread Thread_GM41W_Unload;
        public Thread Thread_GM41W_load;
        /// <summary>
        /// Per the Loaded comment, this flag lets the module handlers be attached on the first call
        /// only.
        /// </summary>
        private bool b_return;

        // 自己控制自己
        private bool bSelf;
        //設定caret位置
        private Rect Rect_Caret;
        /// <summary>
        /// Caret rectangle and point are stored for later use; nothing here sets them.
        /// </summary>
        private Point Point_Caret;

        /// <summary>
        /// Starts false; this code never sets it.
        /// </summary>
        private bool GetTextBoxFocus = false;

        // DPI總和數、DPI區段數字、DPI上下限
        private int DPI_min = 1;
        /// <summary>
        /// DPI_Max and DPI_190 both hold 190, and the slider uses DPI_190, so its range is 1 to
        /// 190.
        /// </summary>
        private int DPI_Max = 190;
        private int DPI_190 = 190;
        private int DPI_200 = 200;

        /// <summary>
        /// Combo data lists start empty; nothing in this code fills them.
        /// </summary>
        private List<ComboData> ListData = new List<ComboData>();
        public List<ComboData> List_MacroName = new List<ComboData>();

        //戰鬥休眠
        private Thread Thread_Power;
        /// <summary>
        /// Starts false; this code does not set it.
        /// </summary>
        private bool bFeedback;

        //load 時使用
        private string devicename = string.Empty;

        /// <summary>
        /// Starts true; this code never clears it.
        /// </summary>
        private bool firstload = true;
        #endregion
        #region 建構式
        /// <summary>
        /// Runs once per instance; Loaded can run many times, so one-time setup goes here.
        /// </summary>
        public UC_GM41W_New_STALKER2()
        {
            #region 初始化碼
            // Must come first, because every named XAML element used below is null until the
            // component is initialized.
            InitializeComponent();
            // 使用之前要共用的comboboxItem文子子
            ComboBox_DPIButton.Items.Add(TryFindResource("T_Strings_Default") as String + TryFindResource("T_String_DPI")?.ToString());
            ComboBox_DPIButton.Items.Add(TryFindResource("T_String_CycleDPIlevelPlus") as String);
            ComboBox_DPIButton.Items.Add(TryFindResource("T_String_CycleDPIlevelMinus") as String);
            ComboBox_DPIButton.Items.Add(TryFindResource("T_String_DPIShortSwitch") as String + "_" + TryFindResource("T_String_DPILevel1"));
            ComboBox_DPIButton.Items.Add(TryFindResource("T_String_DPIShortSwitch") as String + "_" + TryFindResource("T_String_DPILevel2"));
            ComboBox_DPIButton.Items.Add(TryFindResource("T_String_DPIShortSwitch") as String + "_" + TryFindResource("T_String_DPILevel3"));
            ComboBox_DPIButton.Items.Add(TryFindResource("T_String_DPIShortSwitch") as String + "_" + TryFindResource("T_String_DPILevel4"));
            ComboBox_DPIButton.Items.Add(TryFindResource("T_String_DPIShortSwitch") as String + "_" + TryFindResource("T_String_DPILevel5"));
            //指定各radiobutton對應path
            #region 關聯RadioButton與Path
            Dict_RadioToPath.Add(this.RadioButton_ButtonSetting1, this._1);
            Dict_RadioToPath.Add(this.RadioButton_ButtonSetting2, this._2);
            Dict_RadioToPath.Add(this.RadioButton_ButtonSetting3, this._3);
            Dict_RadioToPath.Add(this.RadioButton_ButtonSetting5, this._5);
            Dict_RadioToPath.Add(this.RadioButton_ButtonSetting4, this._4);

            Dict_RadioToLine.Add(this.RadioButton_ButtonSetting1, this.Line_1);
            Dict_RadioToLine.Add(this.RadioButton_ButtonSetting2, this.Line_2);
            Dict_RadioToLine.Add(this.RadioButton_ButtonSetting3, this.Line_3);
            Dict_RadioToLine.Add(this.RadioButton_ButtonSetting5, this.Line_5);
            Dict_RadioToLine.Add(this.RadioButton_ButtonSetting4, this.Line_4);
            #endregion

            // Current and checked start as the same button, so the recoloring code has a valid
            // pair before any user action.
            radioButton = radioButton_Checked = RadioButton_ButtonSetting1;
            path = path_Checked = Dict_RadioToPath[radioButton];
            Line = Line_Check = Dict_RadioToLine[radioButton];

            // Slider spans DPI_min to DPI_190, that is 1 to 190.
            Slider_DPI_All_NEW.Minimum = DPI_min;
            Slider_DPI_All_NEW.Maximum = DPI_190;
            // Requires DataCenter._MainWindow to exist before this control is constructed.
            DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Init();

            #region Load 時讀取OSD狀態
            // 讀取OSD Alert alpha opacity、Timer 10 20 30 秒、以及OSD開關狀態
            // 讀取機器紀錄 Data , HKEY_LOCAL_MACHINE\Software\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0x4518
            try
            {
                // Opens the 64-bit registry view of HKEY_LOCAL_MACHINE. If the subkey or any value
                // is missing, the null result makes ToString throw, and the empty catch ends the
                // read, keeping the values set before the failure.
                RegistryKey rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                RegistryKey rkdir = rk.OpenSubKey("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\Data\\0x4518".Replace("\\", "\\\\"));
                // GetValue returns null for a missing value, so this line throws before the check
                // can be false.
                if (rkdir.GetValue("CurrentProfile").ToString() != null)
                {
                    if (rkdir.GetValue("CurrentProfile").ToString() != null)
                    {
                        // Profile "1" reads values ending in _1; the "2" and "3" branches repeat
                        // the same steps with _2 and _3. Any other profile text reads nothing and
                        // leaves the controls at their XAML defaults.
                        if (rkdir.GetValue("CurrentProfile").ToString() == "1")
                        {
                            // OSDOnOff sets the low-battery checkbox; Time_10, Time_20 and Time_30
                            // go straight into the text boxes.
                            string string_OSDOnOff_10s = rkdir.GetValue("OSDOnOff_1").ToString();
                            string string_OSDTime_10s = (rkdir.GetValue("Time_10_1").ToString());
                            string string_OSDTime_20s = (rkdir.GetValue("Time_20_1").ToString());
                            string string_OSDTime_30s = (rkdir.GetValue("Time_30_1").ToString());

                            // Copied as raw strings with no numeric check.
                            Timebox_10.Text = string_OSDTime_10s;
                            Timebox_20.Text = string_OSDTime_20s;
                            Timebox_30.Text = string_OSDTime_30s;

                            // Stored as decimal text; a non-numeric value makes Convert throw, and
                            // the catch skips the rest.
                            int string_OSDAlpha_1 = Convert.ToInt32((rkdir.GetValue("Alpha_1").ToString()));
                          
                            #region 讀取註冊碼，畫圖設定
                            #region 設定ALPHA最終參數
                            // Maps the byte alpha to a percentage: value / 255 × 100. For example,
                            // 0x99 = 153 gives 153 / 255 = 0.6, so 60. A value outside the five
                            // steps leaves the slider unchanged.
                            if (string_OSDAlpha_1 == 0x33)
                            {
                                Slider_OSD_Opacity.Value = 20;
                            }
                            else if (string_OSDAlpha_1 == 0x66)
                            {
                                Slider_OSD_Opacity.Value = 40;
                            }
                            else if (string_OSDAlpha_1 == 0x99)
                            {
                                Slider_OSD_Opacity.Value = 60;
                            }
                            else if (string_OSDAlpha_1 == 0xCC)
                            {
                                Slider_OSD_Opacity.Value = 80;
                            }
                            else if (string_OSDAlpha_1 == 0xFF)
                            {
                                Slider_OSD_Opacity.Value = 100;
                            }
                            #endregion
                            #region 是否顯示低電量,解開綁定
                            // Only the exact text "True", the form bool.ToString writes, checks
                            // the box; anything else unchecks it.
                            if (string_OSDOnOff_10s == "True")
                            {
                                CheckBox_LowbatteryOSD.IsChecked = true;
                            }
                            else
                            {
                                CheckBox_LowbatteryOSD.IsChecked = false;
                            }
                            #endregion


                            #endregion
                        }
                        else if (rkdir.GetValue("CurrentProfile").ToString() == "2")
                        {
                            // Profile 2: same steps as profile 1, with the _2 values.
                            string string_OSDOnOff_10s = rkdir.GetValue("OSDOnOff_2").ToString();
                            string string_OSDTime_10s = (rkdir.GetValue("Time_10_2").ToString());
                            string string_OSDTime_20s = (rkdir.GetValue("Time_20_2").ToString());
                            string string_OSDTime_30s = (rkdir.GetValue("Time_30_2").ToString());

                            Timebox_10.Text = string_OSDTime_10s;
                            Timebox_20.Text = string_OSDTime_20s;
                            Timebox_30.Text = string_OSDTime_30s;

                            // Name kept from the profile 1 branch, but this reads Alpha_2.
                            int string_OSDAlpha_1 = Convert.ToInt32((rkdir.GetValue("Alpha_2").ToString()));
                       
                            #region 讀取註冊碼，畫圖設定
                            #region 設定ALPHA最終參數
                            // Same alpha-to-percent steps as profile 1: 0x33 to 20, up through
                            // 0xFF to 100.
                            if (string_OSDAlpha_1 == 0x33)
                            {
                                Slider_OSD_Opacity.Value = 20;
                            }
                            else if (string_OSDAlpha_1 == 0x66)
                            {
                                Slider_OSD_Opacity.Value = 40;
                            }
                            else if (string_OSDAlpha_1 == 0x99)
                            {
                                Slider_OSD_Opacity.Value = 60;
                            }
                            else if (string_OSDAlpha_1 == 0xCC)
                            {
                                Slider_OSD_Opacity.Value = 80;
                            }
                            else if (string_OSDAlpha_1 == 0xFF)
                            {
                                Slider_OSD_Opacity.Value = 100;
                            }
                            #endregion
                            #region 是否顯示低電量,解開綁定
                            // Exact match on "True", as in profile 1.
                            if (string_OSDOnOff_10s == "True")
                            {
                                CheckBox_LowbatteryOSD.IsChecked = true;
                            }
                            else
                            {
                                CheckBox_LowbatteryOSD.IsChecked = false;
                            }
                            #endregion


                            #endregion
                        }
                        else if (rkdir.GetValue("CurrentProfile").ToString() == "3")
                        {
                            // Profile 3: same steps again, with the _3 values.
                            string string_OSDOnOff_10s = rkdir.GetValue("OSDOnOff_3").ToString();
                            string string_OSDTime_10s = (rkdir.GetValue("Time_10_3").ToString());
                            string string_OSDTime_20s = (rkdir.GetValue("Time_20_3").ToString());
                            string string_OSDTime_30s = (rkdir.GetValue("Time_30_3").ToString());

                            Timebox_10.Text = string_OSDTime_10s;
                            Timebox_20.Text = string_OSDTime_20s;
                            Timebox_30.Text = string_OSDTime_30s;

                            // Reads Alpha_3 into the same local name used by the other branches.
                            int string_OSDAlpha_1 = Convert.ToInt32((rkdir.GetValue("Alpha_3").ToString()));
                            
                            #region 讀取註冊碼，畫圖設定
                            #region 設定ALPHA最終參數
                            // Same five alpha steps; other values leave the slider as it was.
                            if (string_OSDAlpha_1 == 0x33)
                            {
                                Slider_OSD_Opacity.Value = 20;
                            }
                            else if (string_OSDAlpha_1 == 0x66)
                            {
                                Slider_OSD_Opacity.Value = 40;
                            }
                            else if (string_OSDAlpha_1 == 0x99)
                            {
                                Slider_OSD_Opacity.Value = 60;
                            }
                            else if (string_OSDAlpha_1 == 0xCC)
                            {
                                Slider_OSD_Opacity.Value = 80;
                            }
                            else if (string_OSDAlpha_1 == 0xFF)
                            {
                                Slider_OSD_Opacity.Value = 100;
                            }
                            #endregion
                            #region 是否顯示低電量,解開綁定
                            // Exact match on "True", as in the other profiles.
                            if (string_OSDOnOff_10s == "True")
                            {
                                CheckBox_LowbatteryOSD.IsChecked = true;
                            }
                            else
                            {
                                CheckBox_LowbatteryOSD.IsChecked = false;
                            }
                            #endregion


                            #endregion
                        }
                    }

                }

            }
            catch
            {
            }
            #endregion

            // x,y兩軸在螢幕右下解
            _osd = new FloatingOSDWindow();
            // Primary screen size in pixels, stored for placing the OSD window.
            WorkAreaWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            WorkAreaHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            
            #endregion


        }
        #endregion
        #region USERCONTROL_LOADED
        //UserControl#Loaded事件
        #region Loaded事件
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            #region Re-獲取mod所有模組 [LOADED]

            // Loaded fires again each time the control is re-added to the visual tree; the module
            // handlers are attached on the first call only (b_return).
            this.UC_ProfileandMacroModule_Load();
            #endregion

            #region 關閉搜尋與啟動動畫

            // Shows the main window's loading popup before the background load starts.
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            // Cleared first so that repeated Loaded events don't stack duplicate entries; the
            // resource lookups run again, so the text reflects the resources current at this
            // moment.
            ComboBox_DPIButton.Items.Clear();
            ComboBox_DPIButton.Items.Add(TryFindResource("T_Strings_Default") as String + TryFindResource("T_String_DPI")?.ToString());
            ComboBox_DPIButton.Items.Add(TryFindResource("T_String_CycleDPIlevelPlus") as String);
            ComboBox_DPIButton.Items.Add(TryFindResource("T_String_CycleDPIlevelMinus") as String);
            ComboBox_DPIButton.Items.Add(TryFindResource("T_String_DPIShortSwitch") as String + "_" + TryFindResource("T_String_DPILevel1"));
            ComboBox_DPIButton.Items.Add(TryFindResource("T_String_DPIShortSwitch") as String + "_" + TryFindResource("T_String_DPILevel2"));
            ComboBox_DPIButton.Items.Add(TryFindResource("T_String_DPIShortSwitch") as String + "_" + TryFindResource("T_String_DPILevel3"));
            ComboBox_DPIButton.Items.Add(TryFindResource("T_String_DPIShortSwitch") as String + "_" + TryFindResource("T_String_DPILevel4"));
            ComboBox_DPIButton.Items.Add(TryFindResource("T_String_DPIShortSwitch") as String + "_" + TryFindResource("T_String_DPILevel5"));
            #endregion
            #region Dict加入所有物件且GM41W的線路定位
            // First load: no thread exists yet, so one is created for Usercontrolload, which then
            // runs off the UI thread.
            if (Thread_GM41W_load == null)
            {
                Thread_GM41W_load = new Thread(Usercontrolload);

                Thread_GM41W_load.Start();
            }
            else
            {
                // A load still running from an earlier Loaded event is aborted, so only one
                // Usercontrolload runs at a time.
                if (Thread_GM41W_load.IsAlive)
                {

                    Thread_GM41W_load.Abort();

                }
                // A finished thread can't be restarted, so a new Thread object is always created.
                Thread_GM41W_load = new Thread(Usercontrolload);

                Thread_GM41W_load.Start();
            }
            #endregion



        }
        #endregion
        #endregion
    }
}
