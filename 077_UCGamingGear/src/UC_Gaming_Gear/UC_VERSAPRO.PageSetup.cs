/*
 * Holds the state and start-up logic of a WPF user control for a 13-button device settings page.
 * The constructor pairs each setting radio button with a normal canvas and a selected canvas, and
 * selects button 1 first. It also creates the floating OSD window, loads the OSD bitmaps and
 * records the primary screen size. When the control loads, it shows the main window's loading
 * popup and runs Usercontrolload on a new thread. If an earlier load thread is still running, that
 * thread is aborted first.
 */
using GongSolutions.Wpf.DragDrop;
using HidSharp.Reports;
using Microsoft.SqlServer.Server;
using Microsoft.Win32;
using RawInput_dll;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using Application = System.Windows.Application;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using Button = System.Windows.Controls.Button;
using Canvas = System.Windows.Controls.Canvas;
using ComboBox = System.Windows.Controls.ComboBox;
using Control = System.Windows.Controls.Control;
using Image = System.Windows.Controls.Image;
using Path = System.Windows.Shapes.Path;
using Point = System.Windows.Point;
using Timer = System.Windows.Forms.Timer;
using Window = System.Windows.Window;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSAPRO.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSAPRO : UserControl
    {
        bool bPressShift = false;

        /// <summary>
        /// Maps each setting radio button to its numbered normal canvas. The constructor fills this
        /// map, and there is one entry per button.
        /// </summary>
        Dictionary<RadioButton, Canvas> Dict_RadioToNorCanvas = new Dictionary<RadioButton, Canvas>();
        /// <summary>
        /// Maps each setting radio button to its numbered selected canvas. It has the same keys as
        /// Dict_RadioToNorCanvas.
        /// </summary>
        Dictionary<RadioButton, Canvas> Dict_RadioToSelectCanvas = new Dictionary<RadioButton, Canvas>();
        List<ComboData> ListData = new List<ComboData>();
        public List<ComboData> List_MacroName = new List<ComboData>();
        RadioButton radioButton;
        RadioButton radioButton_Temp;
        Path path;
        RadioButton radioButton_Checked;
        Canvas canvas;
        Canvas Canvas_Checked;
        public bool ReadFeedbackData = false;
        public bool PowerSavingMode = false;
        byte Profile_temp = 255;
        int Zindex_temp;
        bool bSelf = false;
        public bool bFeedback = false;
        bool bReset = false;
        int DPI_min = 1;
        int DPI_Max = 260;
        /// <summary>
        /// Holds exactly twice DPI_Max (2 × 260 = 520).
        /// </summary>
        int DPI_Max_50 = 520;
        System.Threading.Thread Thread_Macro;
        bool IsEdit = false; // 是否正在編輯
        byte CurrentMacroIndex; // 正在編輯的巨集指令編號
        RawInputDeviceStruct _RDS;
        FloatingOSDWindow _osd;

        /// <summary>
        /// These bitmaps are loaded in order in the constructor. If one load throws, the bitmaps
        /// before it stay set and the rest stay null, so readers must handle null.
        /// </summary>
        public System.Drawing.Bitmap image = null;
        public System.Drawing.Bitmap image_M_10 = null;
        public System.Drawing.Bitmap image_M_20 = null;
        public System.Drawing.Bitmap image_M_30 = null;
        public System.Drawing.Bitmap image_M_OSD = null;

        public double WorkAreaWidth = 0;
        public double WorkAreaHeight = 0;

        private List<System.Threading.Thread> _ListThread = new List<System.Threading.Thread>();

        private bool Profilechange = false;
        private System.Threading.Thread Thread_ListTimer;
        private Timer _viewClock_LOOP;
        private int IntLoop = 0;
        bool OSDOnOff = false;
        byte Transparent = 0;
        int ShowTime = 0;
        double DelayTime = 0;
        public System.Threading.Thread Thread_VERSAPRO_Unload;
        public System.Threading.Thread Thread_VERSAPRO_load;
        int Batterycheck = 0;
        public System.Threading.Thread Thread_GM51;
        public bool Re_Illumination = false;
        public bool Illumination_Status = false;
        System.Threading.Thread Thread_Reset;
        bool IsReset = false;

        System.Threading.Thread Thread_Marco;
        System.Threading.Thread Thread_Button;
        System.Threading.Thread Thread_Profile;
        bool GetTextBoxFocus = false;
        Rect Rect_Caret;
        Point Point_Caret;

        int battery = 100;

        String StringBattery = "";
        System.Threading.Thread Thread_Sensor;
        System.Threading.Thread Thread_GearMode;
        System.Threading.Thread Thread_Power;

        Boolean firstload = true;


        /// <summary>
        /// Builds the XAML tree before anything else, because the dictionary entries and initial
        /// selection below use controls that InitializeComponent creates.
        /// </summary>
        public UC_VERSAPRO()
        {

            InitializeComponent();

            // Each Add uses a distinct radio button, so no duplicate-key exception occurs. Entry
            // order, such as 5 before 4, has no effect on lookups.
            Dict_RadioToNorCanvas.Add(RadioButton_ButtonSetting1, ButtonGrid_Nor_1);
            Dict_RadioToNorCanvas.Add(RadioButton_ButtonSetting2, ButtonGrid_Nor_2);
            Dict_RadioToNorCanvas.Add(RadioButton_ButtonSetting3, ButtonGrid_Nor_3);
            Dict_RadioToNorCanvas.Add(RadioButton_ButtonSetting5, ButtonGrid_Nor_5);
            Dict_RadioToNorCanvas.Add(RadioButton_ButtonSetting4, ButtonGrid_Nor_4);
            Dict_RadioToNorCanvas.Add(RadioButton_ButtonSetting6, ButtonGrid_Nor_6);
            Dict_RadioToNorCanvas.Add(RadioButton_ButtonSetting7, ButtonGrid_Nor_7);
            Dict_RadioToNorCanvas.Add(RadioButton_ButtonSetting8, ButtonGrid_Nor_8);
            Dict_RadioToNorCanvas.Add(RadioButton_ButtonSetting9, ButtonGrid_Nor_9);
            Dict_RadioToNorCanvas.Add(RadioButton_ButtonSetting10, ButtonGrid_Nor_10);
            Dict_RadioToNorCanvas.Add(RadioButton_ButtonSetting11, ButtonGrid_Nor_11);
            Dict_RadioToNorCanvas.Add(RadioButton_ButtonSetting12, ButtonGrid_Nor_12);
            Dict_RadioToNorCanvas.Add(RadioButton_ButtonSetting13, ButtonGrid_Nor_13);

            Dict_RadioToSelectCanvas.Add(RadioButton_ButtonSetting1, ButtonGrid_Select_1);
            Dict_RadioToSelectCanvas.Add(RadioButton_ButtonSetting2, ButtonGrid_Select_2);
            Dict_RadioToSelectCanvas.Add(RadioButton_ButtonSetting3, ButtonGrid_Select_3);
            Dict_RadioToSelectCanvas.Add(RadioButton_ButtonSetting5, ButtonGrid_Select_5);
            Dict_RadioToSelectCanvas.Add(RadioButton_ButtonSetting4, ButtonGrid_Select_4);
            Dict_RadioToSelectCanvas.Add(RadioButton_ButtonSetting6, ButtonGrid_Select_6);
            Dict_RadioToSelectCanvas.Add(RadioButton_ButtonSetting7, ButtonGrid_Select_7);
            Dict_RadioToSelectCanvas.Add(RadioButton_ButtonSetting8, ButtonGrid_Select_8);
            Dict_RadioToSelectCanvas.Add(RadioButton_ButtonSetting9, ButtonGrid_Select_9);
            Dict_RadioToSelectCanvas.Add(RadioButton_ButtonSetting10, ButtonGrid_Select_10);
            Dict_RadioToSelectCanvas.Add(RadioButton_ButtonSetting11, ButtonGrid_Select_11);
            Dict_RadioToSelectCanvas.Add(RadioButton_ButtonSetting12, ButtonGrid_Select_12);
            Dict_RadioToSelectCanvas.Add(RadioButton_ButtonSetting13, ButtonGrid_Select_13);

            // The chained assignment makes button 1 both the current and the checked radio button.
            // Selection state therefore starts consistent with the canvas below.
            radioButton = radioButton_Checked = this.RadioButton_ButtonSetting1;
            // Starts with button 1's normal canvas, the same one Dict_RadioToNorCanvas holds for
            // RadioButton_ButtonSetting1.
            canvas = Canvas_Checked = this.ButtonGrid_Nor_1;

            _osd = new FloatingOSDWindow();

            try
            {
                // Paths are resolved against the application base directory, not the working
                // directory, so loading does not depend on where the process was started.
                image = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_OSD.png"));
                image_M_10 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/Mouse/VERSAPRO/mouse_10.png"));
                image_M_20 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/Mouse/VERSAPRO/mouse_10.png"));
                image_M_30 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/Mouse/VERSAPRO/mouse_10.png"));
                image_M_OSD = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_OSD.png"));
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and construction continues. The control
                // still works, with some bitmaps left null.
                DataCenter._MainWindow.ErrorLogMessagePrint(ex.Message);
            }



            // Screen.PrimaryScreen.Bounds covers the whole primary display, including any taskbar
            // area, and is measured in pixels. Other monitors are not considered.
            WorkAreaWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            WorkAreaHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

        }

        /// <summary>
        /// Runs on the UI thread each time the control is loaded. The actual loading work goes to a
        /// separate thread so the UI stays responsive.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The popup is made visible before the load thread starts, so it is already on screen
            // while Usercontrolload runs.
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            // A null field means no load has run yet on this instance, so the load thread is
            // simply created and started.
            if (Thread_VERSAPRO_load == null)
            {
                // A new Thread is a foreground thread by default, so it can keep the process alive
                // until Usercontrolload returns.
                Thread_VERSAPRO_load = new System.Threading.Thread(Usercontrolload);
                Thread_VERSAPRO_load.Start();
            }
            else
            {

                // A thread object can only be started once, so a fresh one is always created
                // below. Any still-running previous load is aborted first, so only one load thread
                // runs at a time.
                if (Thread_VERSAPRO_load.IsAlive)
                {
                    Thread_VERSAPRO_load.Abort();
                }
                Thread_VERSAPRO_load = new System.Threading.Thread(Usercontrolload);
                Thread_VERSAPRO_load.Start();
            }
        }
    }
}
