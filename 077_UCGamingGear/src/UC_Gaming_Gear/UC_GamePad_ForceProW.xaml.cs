/*
 * Provides the settings page for a wireless gamepad in the app, built on a single device object
 * shared through DataCenter._MainWindow. The constructor creates the floating OSD window and loads
 * its bitmaps from files next to the executable. On each load, the control makes sure the shared
 * device object exists and logs which firmware revision it reports. It then routes the device's
 * status events into this control's update handlers, and its own slider and chart edits into
 * setter methods. Last, it starts a background thread for the slower loading work and selects the
 * info page.
 */
using GongSolutions.Wpf.DragDrop;
using HidSharp;
using Microsoft.Win32;
using Newtonsoft.Json;
using RawInput_dll;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO.Compression;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using Windows.Foundation.Collections;
using Windows.Gaming.Input;


namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_ForceProW.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_ForceProW : UserControl
    {
        // 遊戲手把程式開啟初始化 20250115
        DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Gamepad from Windows.Gaming.Input, kept next to the dispatcherTimer and the 100 ms
        /// period field above.
        /// </summary>
        Gamepad controller;

        // 初始化timer使用;
        private TimeSpan period = TimeSpan.FromMilliseconds(100);

        // UI 初始化Load主要執行緒;20250115
        Thread Thread_Load = null;

        /// <summary>
        /// Flag read and written outside the code shown here, so it keeps its default of false from
        /// construction.
        /// </summary>
        bool InitDeviceGetData = false;

        public string Currentcontrol = "";

        private RawInputDeviceStruct _RDS;

        /// <summary>
        /// Floating OSD window, created in the constructor before any image loads so it exists even
        /// if a bitmap file cannot be read.
        /// </summary>
        private FloatingOSDWindow _osd;

        string devicename = string.Empty; //20240508 fix issue where device detection is not correct when multiple devices are open for the same device

        //24G OSD
        public System.Drawing.Bitmap image;
        /// <summary>
        /// Mouse OSD bitmaps, loaded once in the constructor; each is null if its load, or an
        /// earlier one in the same try block, threw.
        /// </summary>
        public System.Drawing.Bitmap image_M_10;
        public System.Drawing.Bitmap image_M_20;
        public System.Drawing.Bitmap image_M_30;
        public System.Drawing.Bitmap image_M_OSD;
        public double WorkAreaWidth;
        public double WorkAreaHeight;

        //記憶體釋放、執行緒等相關
        List<Thread> _ListThread = new List<Thread>();
        bool Profilechange = false;
        Thread Thread_ListTimer = null;

        System.Windows.Forms.Timer _viewClock_LOOP;
        int IntLoop = 0;

        //OSD狀態屬性
        bool OSDOnOff = false;
        byte Transparent;
        int ShowTime;
        double DelayTime;
        bool readstick = false;
        int battery = 100;
        string StringBattery = "";
        public const UInt16 VID_PAD = 0xDB0;    // vendor ID (VID)
        public const UInt16 PID_PAD = 0xDDD1;    // product ID (PID)
        public const UInt16 VID_PAD_1 = 0x045E;    // vendor ID (VID)
        public const UInt16 PID_PAD_1 = 0x2FF;    // product ID (PID)

        bool GetAutoCalibration = false;
        bool firstload = true;
        #region Calibration using Animation
        /// <summary>
        /// Storyboards for the manual calibration animation, one for each stick side.
        /// </summary>
        Storyboard Manual_Calibration_storyboard_Left;
        Storyboard Manual_Calibration_storyboard_Right;
        Thread Calibration_Status_Thread = null;

        #endregion

        #region Power Thread
        Thread Thread_Power = null;
        bool bReset = false;
        public bool ReadFeedbackData = false;
        #endregion

        #region Profile Thread
        Thread Thread_Profile = null;
        bool IsEdit = false;
        #endregion

        #region Trigger Catet Setting
        /// <summary>
        /// Caret state for the trigger text boxes, kept with the focus flag that says whether one
        /// of them holds focus.
        /// </summary>
        bool GetTextBoxFocus = false;
        Rect Rect_Caret;
        Point Point_Caret;
        #endregion

        #region Trigger Checkbox Setting
        /// <summary>
        /// Flags for syncing the trigger checkboxes, so a change on one side can be mirrored to the
        /// other.
        /// </summary>
        bool bSelf = false;
        bool Trigger_LeftSynctoRight = false;
        bool Trigger_RightSynctoLeft = false;
        #endregion

        #region Trigger read data for sync update 
        Thread Thread_Read_TriggerState = null;
        #endregion


        /// <summary>
        /// 遊戲手把程式開啟初始化 20250115
        /// </summary>
        readonly object myLock = new object();
        /// <summary>
        /// List of Windows.Gaming.Input gamepads, declared next to myLock, the object meant for
        /// locking around it.
        /// </summary>
        List<Gamepad> myGamepads = new List<Gamepad>();


       
        public UC_GamePad_ForceProW()
        {
            // Must run first, since it builds the XAML elements such as the range sliders that
            // UserControl_Loaded later configures.
            InitializeComponent();
            _osd = new FloatingOSDWindow();
            try
            {
                // Paths are joined to AppDomain.CurrentDomain.BaseDirectory, so they resolve
                // against the executable's folder and not the current working directory.
                image = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_OSD.png"));
                image_M_10 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/Mouse/GM51W/mouse_10.png"));
                image_M_20 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/Mouse/GM51W/mouse_10.png"));
                image_M_30 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/Mouse/GM51W/mouse_10.png"));
                image_M_OSD = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_OSD.png"));
            }
            catch (Exception ex)
            {
                // A failed load is only logged, and the bitmaps not yet assigned stay null for the
                // rest of the control's life.
                DataCenter._MainWindow.ErrorLogMessagePrint(ex.Message);
            }
            
        }

 
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Shows the main window's loading popup; nothing in this method hides it again.
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                

                // The device object lives on the main window and is created only when it is
                // missing, so loading this control again reuses the same instance.
                if (DataCenter._MainWindow.Device_GamePad_ForceProWireless == null)
                {
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless = new Class_GamePad_ForceProWireless();
                }

                

                // The revision string only picks the log label: "8013" logs as the STALKER 2
                // version, and any other value, including an empty string, logs as the normal
                // version.
                string type = DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadREV();

                if (type == "8013")
                {
                  
                    DataCenter._MainWindow.ProgramLogMessagePrint(" STALKER 2 Version : " + type);
                }
                else
                {

                    DataCenter._MainWindow.ProgramLogMessagePrint(" Normal Version :" + type);
                    
                }
                
                // Each device event is wired to a matching update handler here, so reports from
                // the device drive this control's UI.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Handler_Trigger += new EventHandler(UpdateTrigger);
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Handler_Trigger_Status += new EventHandler(UpdateTriggerStatus);
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Handler_Battery += new EventHandler(UpdateBattery); 
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Handler_FwVer += new EventHandler(UpdateFW);
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Handler_Mapping += new EventHandler(UpdateMapping);
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Handler_Stick += new EventHandler(UpdateStick);
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Handler_Stickmode += new EventHandler(UpdateStickmode);
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Handler_Profile += new EventHandler(UpdateProfile);
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Handler_Vibration += new EventHandler(UpdateVibration);
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Handler_Calibration += new EventHandler(UpdateCalibration_Status);
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Handler_AutoCalibration += new EventHandler(UpdateAutoCalibration_Status);
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Handler_DeviceVersion += new EventHandler(UpdateDeviceVersion);

                // All four slider ends call the same SetTrigger, so that handler must use the
                // sender to tell the left trigger from the right and the lower bound from the
                // upper.
                LeftTriggerRangeSlider.Handler_LowerValueChange += new EventHandler(SetTrigger);
                LeftTriggerRangeSlider.Handler_UpperValueChange += new EventHandler(SetTrigger);
                RightTriggerRangeSlider.Handler_LowerValueChange += new EventHandler(SetTrigger);
                RightTriggerRangeSlider.Handler_UpperValueChange += new EventHandler(SetTrigger);
                // Point edits on the stick chart go to SetStick.
                STICK_ValueChart.Handler_PointValueChange += new EventHandler(SetStick);

                // The range and the allowed range are set to 0 to 100 before the handle values are
                // assigned.
                LeftTriggerRangeSlider.Maximum = 100;
                LeftTriggerRangeSlider.Minimum = 0;

                RightTriggerRangeSlider.Maximum = 100;
                RightTriggerRangeSlider.Minimum = 0;

                LeftTriggerRangeSlider.AllowedMaximum = 100;
                LeftTriggerRangeSlider.AllowedMinimum = 0;

                RightTriggerRangeSlider.AllowedMaximum = 100;
                RightTriggerRangeSlider.AllowedMinimum = 0;

               

                // The handles are placed at the two ends of the range, so each trigger starts at
                // full travel from 0 to 100.
                LeftTriggerRangeSlider.UpperValue = 100;
                LeftTriggerRangeSlider.LowerValue = 0;

                RightTriggerRangeSlider.UpperValue = 100;
                RightTriggerRangeSlider.LowerValue = 0;
               
             }
            catch (Exception ex)
            {
               // Errors in setup are logged, and execution still goes on to start the loader
               // thread below.
               DataCenter._MainWindow.ErrorLogMessagePrint("UserControl_Loaded", ex);
            }

           
                    // Only one loader thread is kept: the first load creates it, and a later load
                    // replaces it.
                    if (Thread_Load == null)
                    {
                        Thread_Load = new Thread(new ThreadStart(UserControlLoaded));
                        Thread_Load.Start();
                    }
                    else
                    {

                        // A loader that is still running is aborted before a new one starts, so
                        // two loads never run at the same time.
                        if (Thread_Load.IsAlive == true)
                        {
                            Thread_Load.Abort();
                        }
  
                        Thread_Load = new Thread(new ThreadStart(UserControlLoaded));
                        Thread_Load.Start();
  
                    }
             
                    // Runs on the UI thread right after the loader starts, outside the try block,
                    // so the info page is selected even if the setup above threw.
                    RadioButton_INFO.IsChecked = true;
            
          
        }

    }
}
