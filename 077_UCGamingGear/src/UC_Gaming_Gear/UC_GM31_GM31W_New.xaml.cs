/*
 * A WPF user control for a mouse's settings page. The constructor pairs five button-setting radio
 * buttons with their highlight shape and connector line, and starts with the first one selected.
 * It also creates a floating OSD window, loads the OSD bitmaps and records the primary screen
 * size. Each time the control is loaded, it shows a loading popup and runs Usercontrolload on a
 * new background thread.
 */
using CommonAPI;
using HidSharp;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Compression;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Threading;


namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM31_GM31W_New.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM31_GM31W_New : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Lets selection code find the shape to highlight for a radio button; a lookup for a
        /// button that was never added throws KeyNotFoundException.
        /// </summary>
        private Dictionary<System.Windows.Controls.RadioButton, Path> Dict_RadioToPath = new Dictionary<System.Windows.Controls.RadioButton, Path>();
        private Boolean bPressShift = false;
        /// <summary>
        /// radioButton/path and radioButton_Checked/path_Checked are two separate selection slots
        /// that start on the same first button.
        /// </summary>
        private System.Windows.Controls.RadioButton radioButton = null;
        private Path path = null;
        private System.Windows.Controls.RadioButton radioButton_Checked = null;
        private Path path_Checked = null;

        public bool ReadFeedbackData = false;
        public bool PowerSavingMode = false;

        int Zindex_temp = 0;
        List<ComboData> ListData = new List<ComboData>();
        public List<ComboData> List_MacroName = new List<ComboData>();

        byte Profile_temp = 255;
        bool bSelf = false;
        bool IsEdit = false;

        RawInputDeviceStruct _RDS;

        int DPI_min = 1;
        int DPI_Max = 120;

        private FloatingOSDWindow _osd;
        public System.Drawing.Bitmap image;

        public System.Drawing.Bitmap image_M_10;
        public System.Drawing.Bitmap image_M_20;
        public System.Drawing.Bitmap image_M_30;
        public System.Drawing.Bitmap image_M_OSD;
        public double WorkAreaWidth;
        public double WorkAreaHeight;

        bool Profilechange = false;

        bool OSDOnOff = false;
        byte Transparent = (byte)0x00;

        public System.Threading.Thread Thread_GM31_load;
        public System.Threading.Thread Thread_GM31_Unload;
        public System.Threading.Thread Thread_GM31;
        int Batterycheck = 0;
        System.Threading.Thread Thread_Profile;
        /// <summary>
        /// Created empty here, so it can be used without a null check.
        /// </summary>
        List<System.Threading.Thread> _ListThread = new List<Thread>();
        bool firstload = true;

        #region  滑桿彩帶變化用
        private Rect Rect_Caret;
        private System.Windows.Point Point_Caret;
        bool GetTextBoxFocus = false;
        #endregion

        #region 按鍵設定用
        public Boolean Re_Illumination = false;
        public Boolean Illumination_Status = false;
        Path Line;
        Path Line_Check;
        /// <summary>
        /// Holds the connector line for each radio button, filled in the same order as
        /// Dict_RadioToPath.
        /// </summary>
        Dictionary<System.Windows.Controls.RadioButton, Path> Dict_RadioToLine = new Dictionary<System.Windows.Controls.RadioButton, Path>();
        Boolean bReset = false;
        System.Threading.Thread Thread_Button;
        #endregion

        #region 讀滑鼠回報值
        Boolean bFeedback = false;
        System.Threading.Thread Thread_Sensor;
        System.Threading.Thread Thread_Power;
        System.Threading.Thread Thread_Macro;
        System.Threading.Thread Thread_Reset;
        #endregion

        Storyboard storyboard = new Storyboard();

        public UC_GM31_GM31W_New()
        {



            InitializeComponent();

            // Each button is added once; adding the same key twice would throw ArgumentException.
            // The order 1, 2, 3, 5, 4 only affects enumeration order.
            Dict_RadioToPath.Add(RadioButton_ButtonSetting1, _1);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting2, _2);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting3, _3);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting5, _5);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting4, _4);

            Dict_RadioToLine.Add(RadioButton_ButtonSetting1, Line_1);
            Dict_RadioToLine.Add(RadioButton_ButtonSetting2, Line_2);
            Dict_RadioToLine.Add(RadioButton_ButtonSetting3, Line_3);
            Dict_RadioToLine.Add(RadioButton_ButtonSetting5, Line_5);
            Dict_RadioToLine.Add(RadioButton_ButtonSetting4, Line_4);

            // Must come after both dictionaries are filled, because the path and line lookups
            // below index them by this button.
            radioButton = radioButton_Checked = RadioButton_ButtonSetting1;
            path = path_Checked = Dict_RadioToPath[radioButton];
            Line = Line_Check = Dict_RadioToLine[radioButton];

            _osd = new FloatingOSDWindow();
            // Both bitmaps come from the same file but are separate Bitmap objects, so one can
            // change without affecting the other. A missing file makes the constructor throw and
            // stops the control from being built.
            image = new Bitmap(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_OSD.png"));
            image_M_OSD = new Bitmap(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_OSD.png"));

            // Screen.Bounds covers the whole primary display, taskbar included, not just its
            // working area.
            WorkAreaWidth = Screen.PrimaryScreen.Bounds.Width;
            WorkAreaHeight = Screen.PrimaryScreen.Bounds.Height;

        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Shown on the UI thread before the background load begins.
            UI_Popup_LoadImage.Visibility = Visibility.Visible;
            // A finished Thread cannot be started again, so every branch builds a new Thread.
            if (Thread_GM31_load == null)
            {
                Thread_GM31_load = new Thread(Usercontrolload);
                Thread_GM31_load.Start();
            }
            else if (Thread_GM31_load.IsAlive)
            {
                // Abort does not wait for the old thread to end, so it may still be unwinding when
                // the new load starts.
                Thread_GM31_load.Abort();
                Thread_GM31_load = new Thread(Usercontrolload);
                Thread_GM31_load.Start();
            }
            else
            {
                Thread_GM31_load = new Thread(Usercontrolload);
                Thread_GM31_load.Start();
            }




        }
    }
}
