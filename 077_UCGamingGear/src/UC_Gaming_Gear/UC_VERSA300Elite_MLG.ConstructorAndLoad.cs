/*
 * Sets up a WPF user control for a mouse settings page and starts loading it. The constructor
 * pairs each button-setting radio button with its path shape and its line shape, selects the first
 * button, creates a floating OSD window, loads bitmaps from the application folder and records the
 * primary screen size. When the control loads, it shows the main window's loading popup and runs
 * Usercontrolload on a background thread, replacing any earlier loader thread. It then calls
 * UC_ProfileandMacroModule_Load on the UI thread. The many thread handles and flags declared here
 * are state shared with the rest of the partial class.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.IO;
using System.Media;
using System.Threading;
using System.Drawing.Imaging;
using System.Drawing;
using RawInput_dll;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Reflection.Emit;
using CS_CommonAPI;
using System.Windows.Forms;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSA300Elite_MLG 的互動邏輯
    /// </summary>
    public partial class UC_VERSA300Elite_MLG : System.Windows.Controls.UserControl
    {
        #region 基本設定參數

        public bool ReadFeedbackData = false;
        public bool PowerSavingMode = false;
        #region Dictionary
        /// <summary>
        /// The field initializers create empty dictionaries, which InitializeDictionaries replaces.
        /// Indexing either dictionary before that call would throw KeyNotFoundException.
        /// </summary>
        Dictionary<System.Windows.Controls.RadioButton, System.Windows.Shapes.Path> Dict_RadioToPath = new Dictionary<System.Windows.Controls.RadioButton, System.Windows.Shapes.Path>();
        Dictionary<System.Windows.Controls.RadioButton, System.Windows.Shapes.Path> Dict_RadioToLine = new Dictionary<System.Windows.Controls.RadioButton, System.Windows.Shapes.Path>();

        #endregion
        bool bPressShift;

        #region 所有Radio Button

        /// <summary>
        /// The plain pair and the _Checked pair both start on RadioButton_ButtonSetting1 and its
        /// shapes, set in InitializeRadioButtonSettings.
        /// </summary>
        System.Windows.Controls.RadioButton radioButton;
        System.Windows.Shapes.Path path;


        System.Windows.Controls.RadioButton radioButton_Checked;
        System.Windows.Shapes.Path path_Checked;
        System.Windows.Shapes.Path Line;
        System.Windows.Shapes.Path Line_Check;

        private int Zindex_temp = 0;//顯示層級       
        private bool bSelf = false;
        private bool Profilechange = false;
        private bool OSDOnOff = false;
        private byte Transparent = 0;
        private int ShowTime = 0;
        private double DelayTime = 0;

        #endregion
        #region thread物件且控制thread開關

        public bool bFeedback = false;
        private bool bReset = false;
        Thread Thread_Macro;
        public Thread Thread_VERSA300Elite_Unload;//Tred視窗解除安裝時做釋放
        public Thread Thread_VERSA300Elite_load = null;
        private Thread Thread_ListTimer = null;
        public Thread Thread_GM51 = null;//LIFTSWITCH     
        private Thread Thread_Reset = null; //燈號重置
        private Thread Thread_Marco = null;
        private Thread Thread_Button;
        private Thread Thread_Profile = null;
        private Thread Thread_Sensor;
        private Thread Thread_GearMode;
        private Thread Thread_Power;
        #endregion
        #region bool變數

        private bool b_return = false;

        public bool IsEdit = false;
        private bool IsReset = false;//重置進入閒置檢測
        public bool Re_Illumination = false;//背光
        public bool Illumination_Status = false;//背光狀態
        private bool GetTextBoxFocus = false;//是否處於TextBox編輯中
        private bool firstload = true;
        #endregion
        #region 文字方塊 閃動游標控制變數

        private Rect Rect_Caret;
        private System.Windows.Point Point_Caret;
        #endregion

        private RawInputDeviceStruct _RDS;

        private FloatingOSDWindow _osd;
        public Bitmap image;
        public Bitmap image_M_10;
        public Bitmap image_M_20;
        public Bitmap image_M_30;
        public Bitmap image_M_OSD;
        public double WorkAreaWidth;
        public double WorkAreaHeight;
        private int Batterycheck = 0;
        /// <summary>
        /// A null value means no battery reading has been remembered yet, so the first real reading
        /// always differs from it.
        /// </summary>
        private System.Nullable<int> _prevBattery = null;      // 介面上次記住的電量
        private System.Nullable<bool> _prevIsCharging = null;

        // 3) 靜音定時器
        private System.Windows.Forms.Timer _viewClock_LOOP;    // WinForms Timer
        private int IntLoop;                      // 靜音倒數計數

        private byte Profile_temp = 255;
        private int DPI_min = 1;
        private int DPI_Max = 260;
        private int DPI_Max_50 = 520;
        private string devicename = string.Empty;

        #region 延遲強制刷新
        int battery = 100;
        string StringBattery = "";
        #endregion
        List<Thread> _ListThread = new List<Thread>();
        #endregion

        /// <summary>
        /// The order is required. InitializeComponent creates the XAML-named radio buttons and
        /// paths that the dictionaries store. The radio-button setup then looks those buttons up in
        /// the filled dictionaries.
        /// </summary>
        public UC_VERSA300Elite_MLG()
        {
            InitializeComponent();
            InitializeDictionaries();
            InitializeRadioButtonSettings();
            InitializeOSD();
            InitializeImages();
            InitializeWorkArea();
        }

        private void InitializeDictionaries()
        {
            // Eight buttons are mapped. Entries 5 and 4 are listed out of order, but lookups are
            // by control, so the listing order has no effect.
            Dict_RadioToPath = new Dictionary<System.Windows.Controls.RadioButton, System.Windows.Shapes.Path>()
            {
                { RadioButton_ButtonSetting1, _1 },
                { RadioButton_ButtonSetting2, _2 },
                { RadioButton_ButtonSetting3, _3 },
                { RadioButton_ButtonSetting5, _5 },
                { RadioButton_ButtonSetting4, _4 },
                { RadioButton_ButtonSetting6, _6 },
                { RadioButton_ButtonSetting7, _7 },
                { RadioButton_ButtonSetting8, _8 }
            };
            Dict_RadioToLine = new Dictionary<System.Windows.Controls.RadioButton, System.Windows.Shapes.Path>()
            {
                { RadioButton_ButtonSetting1, Line_1 },
                { RadioButton_ButtonSetting2, Line_2 },
                { RadioButton_ButtonSetting3, Line_3 },
                { RadioButton_ButtonSetting5, Line_5 },
                { RadioButton_ButtonSetting4, Line_4 },
                { RadioButton_ButtonSetting6, Line_6 },
                { RadioButton_ButtonSetting7, Line_7 },
                { RadioButton_ButtonSetting8, Line_8 }
            };
        }

        private void InitializeRadioButtonSettings()
        {
            radioButton = radioButton_Checked = RadioButton_ButtonSetting1;
            path = path_Checked = Dict_RadioToPath[radioButton];
            Line = Line_Check = Dict_RadioToLine[radioButton];
        }

        private void InitializeOSD()
        {
            _osd = new FloatingOSDWindow();
        }

        private void InitializeImages()
        {
            // All five loads share one try block. If a file is missing or unreadable, the bitmaps
            // assigned before it keep their images, the later ones stay null, and only the
            // exception message is logged.
            try
            {
                // BaseDirectory makes the relative image paths resolve against the application
                // folder rather than the process working directory.
                string basePath = AppDomain.CurrentDomain.BaseDirectory;
                image = new Bitmap(System.IO.Path.Combine(basePath, "Device/GM41W/mouse_OSD.png"));
                image_M_10 = new Bitmap(System.IO.Path.Combine(basePath, "Device/OSD/Mouse/VERSA300Elite/mouse_10.png"));
                image_M_20 = new Bitmap(System.IO.Path.Combine(basePath, "Device/OSD/Mouse/VERSA300Elite/mouse_10.png"));
                image_M_30 = new Bitmap(System.IO.Path.Combine(basePath, "Device/OSD/Mouse/VERSA300Elite/mouse_10.png"));
                image_M_OSD = new Bitmap(System.IO.Path.Combine(basePath, "Device/GM41W/mouse_OSD.png"));
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(ex.Message);
            }
        }

        private void InitializeWorkArea()
        {
            // Screen.Bounds gives the full primary-screen size in pixels, taskbar included, not
            // the smaller working area.
            WorkAreaWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            WorkAreaHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
        }

        #region Load事件

        List<ComboData> ListData = new List<ComboData>();
        public List<ComboData> List_MacroName = new List<ComboData>();
        /// <summary>
        /// WPF can raise Loaded more than once, for example when the control is re-added to the
        /// visual tree. Each time, a fresh loader thread is started.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            // When no loader thread has been created yet, one is started directly.
            if (Thread_VERSA300Elite_load == null)
            {
                Thread_VERSA300Elite_load = new Thread(Usercontrolload);
                Thread_VERSA300Elite_load.Start();

            }
            else
            {

                // A previous loader that is still running is aborted before being replaced. This
                // way the field only ever refers to the most recent loader.
                if (Thread_VERSA300Elite_load.IsAlive == true)
                {
                    Thread_VERSA300Elite_load.Abort();

                }
                Thread_VERSA300Elite_load = new Thread(Usercontrolload);
                Thread_VERSA300Elite_load.Start();

            }
            // This call runs on the UI thread right after Start, without waiting for
            // Usercontrolload. The two loads can therefore run at the same time.
            UC_ProfileandMacroModule_Load();

        }
        #endregion
    }
}
