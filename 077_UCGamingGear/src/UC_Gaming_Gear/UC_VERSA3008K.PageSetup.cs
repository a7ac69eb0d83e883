/*
 * Sets up a user control for one gaming mouse model, either wired or through its dongle. The
 * constructor pairs each button-setting radio button with a highlight path and a connector line
 * and selects the first button. It then creates the floating OSD window, loads the OSD bitmaps and
 * records the primary screen size. Last, it checks the connection type and firmware version to
 * decide whether to install a low-level keyboard hook on the UI thread. On load it shows the main
 * window's loading popup and runs Usercontrolload on a new background thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

// 解決命名空間衝突，明確指定使用 System.Drawing 的類別
using PointF = System.Drawing.PointF;
using Bitmap = System.Drawing.Bitmap;
using Graphics = System.Drawing.Graphics;
using Pen = System.Drawing.Pen;
using Brush = System.Drawing.Brush;
using Point = System.Windows.Point;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Font = System.Drawing.Font;
using System.Windows.Shapes;
using RawInput_dll;
using System.Windows.Threading;

using File = System.IO.File;
using UserControl = System.Windows.Controls.UserControl;
using RadioButton = System.Windows.Controls.RadioButton;
using Path = System.Windows.Shapes.Path;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSA3008K.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSA3008K : UserControl
    {
        bool bPressShift = false;

        /// <summary>
        /// The currently selected radio button, path and line, alongside the "_Checked"/"_Check"
        /// copies, all start on button 1 in InitializeRadioButtonSettings.
        /// </summary>
        RadioButton radioButton;
        Path path;
        RadioButton radioButton_Checked;
        Path path_Checked; // 新增全局變數
        Path Line;
        Path Line_Check; // 新增全局變數

        public bool ReadFeedbackData=false;
        public bool PowerSavingMode = false;

        int Zindex_temp;

        bool bSelf = false;
        public bool bFeedback = false;
        internal bool bReset;

        internal bool bSyncingDPIFromFW;
        internal bool bClickingDPIRadioButton;
        internal bool bProcessingF19Reset;
        internal volatile bool bF18TaskRunning;

        Thread Thread_Macro = null;

        bool IsEdit = false;

        RawInputDeviceStruct _RDS = new RawInputDeviceStruct();

        FloatingOSDWindow _osd;
        /// <summary>
        /// These empty instances are replaced by new dictionaries in InitializeDictionaries during
        /// construction.
        /// </summary>
        Dictionary<RadioButton, Path> Dict_RadioToPath = new Dictionary<RadioButton, Path>();  // 存path用
        Dictionary<RadioButton, Path> Dict_RadioToLine = new Dictionary<RadioButton, Path>();  // 存Line用

        public Bitmap image;
        public Bitmap image_M_10; // 新增個別圖片
        public Bitmap image_M_20;
        public Bitmap image_M_30;
        public Bitmap image_M_OSD;

        public double WorkAreaWidth;
        public double WorkAreaHeight;

        List<ComboData> ListData = new List<ComboData>();
        public List<ComboData> List_MacroName = new List<ComboData>();

        /// <summary>
        /// Starts at 255, the largest byte value.
        /// </summary>
        byte Profile_temp = 255;

        bool Profilechange = false;

        int DPI_min = 1;


        int DPI_Max = 260;

        int DPI_Max_50 = 520;

        string devicename = string.Empty;

        List<Thread> _ListThread = new List<Thread>();

        Thread Thread_ListTimer;
        System.Windows.Forms.Timer _viewClock_LOOP = null;
        private int IntLoop = 0;
        private bool OSDOnOff = false;
        private byte Transparent;
        private int ShowTime;

        private double DelayTime = 0.0;

        public Thread Thread_VERSA3008K_Load;
        public Thread Thread_VERSA3008K_Unload;

        /// <summary>
        /// Hook handle returned by SetWindowsHookEx; 0 until a hook is set.
        /// </summary>
        private int m_RefreshKbdHookHandle = 0;
        /// <summary>
        /// Holds the hook delegate so it stays referenced while unmanaged code calls it; non-null
        /// also marks the hook as already registered.
        /// </summary>
        private HookHandle.HookProc m_RefreshKbdHookProc = null;

        private bool b_return = false;

        private int battery = 100;
        private string StringBattery = "";

        int Batterycheck = 0;

        public Thread Thread_GM51;

        public bool Re_Illumination = false;

        public bool Illumination_Status = false;

        internal Thread Thread_Reset;
        internal bool IsReset;

        Thread Thread_Marco = null;
        Thread Thread_Button = null;
        Thread Thread_Profile = null;

        bool GetTextBoxFocus = false;
        Rect Rect_Caret = new Rect();
        Point Point_Caret = new Point();

        Thread Thread_Sensor = null;

        Thread Thread_Power = null;

        bool firstload = true;

        /// <summary>
        /// Order matters: InitializeComponent creates the named XAML elements the dictionaries
        /// reference, and InitializeRadioButtonSettings looks up keys that InitializeDictionaries
        /// must already have added.
        /// </summary>
        public UC_VERSA3008K()
        {
            InitializeComponent();
            InitializeDictionaries();
            InitializeRadioButtonSettings();
            InitializeOSD();
            InitializeImages();
            InitializeWorkArea();
            CheckDeviceAndSetHook();
        }

        /// <summary>
        /// Does nothing when no main window exists or the mouse type is neither the wired mouse nor
        /// the dongle; otherwise hooks the keyboard only when the relevant firmware version parses
        /// and is below the listed threshold.
        /// </summary>
        private void CheckDeviceAndSetHook()
        {
            MainWindow mainWindow = DataCenter._MainWindow;
            if (mainWindow == null)
                return;

            Class_Mouse_VERSA3008K device = mainWindow.Device_Mouse_VERSA3008K;

            if (mainWindow.MouseType == MainWindow.EnumMouseType.VERSA3008K_Mouse)
            {
                Version mouseVersion;
                if (Version.TryParse(device.MouseVersion, out mouseVersion) && mouseVersion < new Version("1.0.4.5"))
                {
                    Console.WriteLine("Mouse FW version support keyboard event");
                    RegisterKeyboardHookOnUIThread();
                    return;
                }
                Console.WriteLine("Mouse FW Version invalid or not support HID input report");
                return;
            }

            if (mainWindow.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle)
            {
                Version dongleVersion;
                // Same rule as the wired case, checked against the dongle's version string and its
                // own threshold.
                if (Version.TryParse(device.DongleVersion, out dongleVersion) && dongleVersion < new Version("1.0.1.8"))
                {
                    Console.WriteLine("Dongle FW version support keyboard event");
                    RegisterKeyboardHookOnUIThread();
                    return;
                }
                Console.WriteLine("Dongle FW Version invalid or not support HID input report");
            }
        }

        /// <summary>
        /// A low-level keyboard hook's callbacks arrive on the thread that installed it, which
        /// needs a message loop, so registration is moved onto the dispatcher thread; Invoke blocks
        /// the caller until it finishes.
        /// </summary>
        private void RegisterKeyboardHookOnUIThread()
        {
            if (Dispatcher.CheckAccess())
                TryRegisterKeyboardHook();
            else
                Dispatcher.Invoke(new Action(TryRegisterKeyboardHook));
        }

        private void TryRegisterKeyboardHook()
        {
            // Prevents a second hook from being installed if this runs again.
            if (m_RefreshKbdHookProc != null)
            {
                Console.WriteLine("Keyboard hook is already registered");
                return;
            }

            try
            {
                using (Process currentProcess = Process.GetCurrentProcess())
                using (ProcessModule mainModule = currentProcess.MainModule)
                {
                    m_RefreshKbdHookProc = new HookHandle.HookProc(RefreshUIKeyboardHookProc_300);
                    // Thread id 0 makes the hook system-wide, with the main module's handle passed
                    // as the hook's module.
                    m_RefreshKbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, m_RefreshKbdHookProc, HookHandle.GetModuleHandle(mainModule.ModuleName), 0);
                    Console.WriteLine("Keyboard hook registration successful");
                }
            }
            catch (Exception ex)
            {
                // Exceptions, for example from reading the process's main module, are logged
                // rather than propagated, leaving the control usable without the hook.
                DataCenter._MainWindow.ErrorLogMessagePrint("Keyboard hook registration failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Buttons 7 and 8 share path _3 with button 3, while every button has its own line.
        /// </summary>
        private void InitializeDictionaries()
        {
            Dict_RadioToPath = new Dictionary<RadioButton, Path>
            {
                { RadioButton_ButtonSetting1, _1 },
                { RadioButton_ButtonSetting2, _2 },
                { RadioButton_ButtonSetting3, _3 },
                { RadioButton_ButtonSetting4, _4 },
                { RadioButton_ButtonSetting5, _5 },
                { RadioButton_ButtonSetting6, _6 },
                { RadioButton_ButtonSetting7, _3 },
                { RadioButton_ButtonSetting8, _3 }
            };

            Dict_RadioToLine = new Dictionary<RadioButton, Path>
            {
                { RadioButton_ButtonSetting1, Line_1 },
                { RadioButton_ButtonSetting2, Line_2 },
                { RadioButton_ButtonSetting3, Line_3 },
                { RadioButton_ButtonSetting4, Line_4 },
                { RadioButton_ButtonSetting5, Line_5 },
                { RadioButton_ButtonSetting6, Line_6 },
                { RadioButton_ButtonSetting7, Line_7 },
                { RadioButton_ButtonSetting8, Line_8 }
            };
        }

        private void InitializeRadioButtonSettings()
        {
            // Both the current and the checked selection start on button 1, so later code
            // comparing them sees no change at first.
            radioButton = radioButton_Checked = RadioButton_ButtonSetting1;
            path = path_Checked = Dict_RadioToPath[radioButton];
            Line = Line_Check = Dict_RadioToLine[radioButton];
        }

        private void InitializeOSD()
        {
            _osd = new FloatingOSDWindow();
        }

        /// <summary>
        /// Paths are resolved against the application base directory; the first file that fails to
        /// load stops the rest, leaving the bitmaps before it set and the later ones null, and the
        /// error is logged.
        /// </summary>
        private void InitializeImages()
        {
            try
            {
                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                image = new Bitmap(System.IO.Path.Combine(baseDirectory, "Device/GM41W/mouse_OSD.png"));
                image_M_10 = new Bitmap(System.IO.Path.Combine(baseDirectory, "Device/OSD/Mouse/VERSA300Elite/mouse_10.png"));
                image_M_20 = new Bitmap(System.IO.Path.Combine(baseDirectory, "Device/OSD/Mouse/VERSA300Elite/mouse_10.png"));
                image_M_30 = new Bitmap(System.IO.Path.Combine(baseDirectory, "Device/OSD/Mouse/VERSA300Elite/mouse_10.png"));
                image_M_OSD = new Bitmap(System.IO.Path.Combine(baseDirectory, "Device/GM41W/mouse_OSD.png"));
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(ex.Message);
            }
        }

        private void InitializeWorkArea()
        {
            // Bounds is the whole primary screen, taskbar area included, not the working area.
            WorkAreaWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            WorkAreaHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
        }

        /// <summary>
        /// The load work runs off the UI thread so the loading popup shown here can display while
        /// it runs.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

            // A previous load thread that is still running is aborted before a new one starts, so
            // only one load thread is tracked in the field.
            if (Thread_VERSA3008K_Load != null && Thread_VERSA3008K_Load.IsAlive)
            {
                Thread_VERSA3008K_Load.Abort();
            }

            Thread_VERSA3008K_Load = new Thread(new ThreadStart(Usercontrolload));
            Thread_VERSA3008K_Load.Start();
        }
    }
}
