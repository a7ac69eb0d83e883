/*
 * Sets up a gamepad settings control. The constructor turns off input-method editing on four value
 * boxes, creates a floating OSD window, loads its bitmaps from the application folder and records
 * the primary screen size. When the control loads, it shows the main window's loading popup and
 * creates the shared device object on the main window if it is missing. It then logs the device
 * revision, subscribes to the device's update events and connects the trigger sliders and stick
 * chart to their setters. Last, it starts UserControlLoaded on a background thread and selects the
 * INFO tab.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using Windows.Gaming.Input;
using Windows.UI.Core;
using WinFormMessageBox = System.Windows.Forms.MessageBox;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_GC300W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_GC300W : System.Windows.Controls.UserControl
    {
        public string Currentcontrol = "";
        /// <summary>
        /// Interval of 100 ms, kept for the dispatcher timer.
        /// </summary>
        private System.TimeSpan period = System.TimeSpan.FromMilliseconds(100);
        private DispatcherTimer dispatcherTimer;
        Thread Thread_Load;
        private List<Thread> _ListThread = new List<Thread>();
        private RawInputDeviceStruct _RDS;
        /// <summary>
        /// Starts at a full 100 until the device reports a battery level.
        /// </summary>
        int battery = 100;
        string StringBattery = "";
        FloatingOSDWindow _osd;
        public Bitmap image, image_M_10, image_M_20, image_M_30, image_M_OSD;
        public double WorkAreaWidth;
        public double WorkAreaHeight;
        private bool firstload = true;
        private readonly object myLock = new object();

        private Gamepad controller = null;
        private List<Gamepad> myGamepads = new List<Gamepad>();

        bool Profilechange = false;
        Thread Thread_ListTimer;

        System.Windows.Forms.Timer _viewClock_LOOP;
        int IntLoop;
        bool OSDOnOff;
        byte Transparent;
        int ShowTime;
        double DelayTime;

        //較正相關-----------------------------
        bool readstick;
        bool GetAutoCalibration;

        public const ushort VID_PAD = 0xDB0;
        public const ushort PID_PAD = 0xDDD1;

        public const ushort VID_PAD_1 = 0x045E;
        public const ushort PID_PAD_1 = 0x02FF;

        Gamepad mainGamepad;

        /// <summary>
        /// Runs before the control is in the visual tree, so it does only local setup; all device
        /// work is left to the Loaded handler.
        /// </summary>
        public UC_GamePad_GC300W()
        {
            InitializeComponent();
            // Turning off the input method on these boxes keeps composition text out of fields
            // meant for slider values.
            InputMethod.SetIsInputMethodEnabled(this.Slider_LeftImpluseTrigger_Valuebox, false);
            InputMethod.SetIsInputMethodEnabled(this.Slider_LeftRumbleMotor_Valuebox, false);
            InputMethod.SetIsInputMethodEnabled(this.Slider_RightImpluseTrigger_Valuebox, false);
            InputMethod.SetIsInputMethodEnabled(this.Slider_RightRumbleMotor_Valuebox, false);
            _osd = new FloatingOSDWindow();


            // The bitmaps load one after another inside a single try. If one file is missing, the
            // ones after it are never loaded and stay null, and only the exception message is
            // logged.
            try
            {
                image = new Bitmap(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"Device/GM41W/mouse_OSD.png"));
                image_M_10 = new Bitmap(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"Device/OSD/Mouse/GM51W/mouse_10.png"));
                image_M_20 = new Bitmap(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"Device/OSD/Mouse/GM51W/mouse_10.png"));
                image_M_30 = new Bitmap(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"Device/OSD/Mouse/GM51W/mouse_10.png"));
                image_M_OSD = new Bitmap(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"Device/GM41W/mouse_OSD.png"));
            }
            catch (Exception a)
            {

                DataCenter._MainWindow.ErrorLogMessagePrint(a.Message);
            }
            // Screen.Bounds is the whole primary display, taskbar included, not the working area.
            WorkAreaWidth = Screen.PrimaryScreen.Bounds.Width;
            WorkAreaHeight = Screen.PrimaryScreen.Bounds.Height;

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible; // 跳出跑syncconfig UI, sync結束後關掉

                // The device object is kept on the main window and created only when none exists.
                // Loading this control again reuses the same instance and its state.
                if (DataCenter._MainWindow.Device_GamePad_GC300W == null)
                {
                    DataCenter._MainWindow.Device_GamePad_GC300W = new UC_Gaming_Gear.Class_GamePad_GC300();
                }

                string REV = DataCenter._MainWindow.Device_GamePad_GC300W.ReadREV();
                // The revision is matched as an exact string. "8013" gets one log label and any
                // other value, including an empty one, gets the "Normal Version" label.
                if (REV == "8013")
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint(" STALKER 2 Version : " + REV);
                }
                else
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint(" Normal Version :" + REV);
                }


                // These subscriptions are made before the load thread starts further down, so they
                // are already in place when that thread runs.
                DataCenter._MainWindow.Device_GamePad_GC300W.Handler_Trigger += new EventHandler(this.UpdateTrigger);
                DataCenter._MainWindow.Device_GamePad_GC300W.Handler_Trigger_Status += new EventHandler(this.UpdateTriggerStatus);
                DataCenter._MainWindow.Device_GamePad_GC300W.Handler_Battery += new EventHandler(this.UpdateBattery);
                DataCenter._MainWindow.Device_GamePad_GC300W.Handler_FwVer += new EventHandler(this.UpdateFW);
                DataCenter._MainWindow.Device_GamePad_GC300W.Handler_Mapping += new EventHandler(this.UpdateMapping);
                DataCenter._MainWindow.Device_GamePad_GC300W.Handler_Stick += new EventHandler(this.UpdateStick);
                DataCenter._MainWindow.Device_GamePad_GC300W.Handler_Stickmode += new EventHandler(this.UpdateStickmode);
                DataCenter._MainWindow.Device_GamePad_GC300W.Handler_Profile += new EventHandler(this.UpdateProfile);
                DataCenter._MainWindow.Device_GamePad_GC300W.Handler_Vibration += new EventHandler(this.UpdateVibration);
                DataCenter._MainWindow.Device_GamePad_GC300W.Handler_Calibration += new EventHandler(this.UpdateCalibration_Status);
                DataCenter._MainWindow.Device_GamePad_GC300W.Handler_AutoCalibration += new EventHandler(this.UpdateAutoCalibration_Status);
                DataCenter._MainWindow.Device_GamePad_GC300W.Handler_DeviceVersion += new EventHandler(this.UpdateDeviceVersion);



                // The lower and upper handles of both trigger sliders share the single SetTrigger
                // handler, and chart point changes go to SetStick.
                LeftTriggerRangeSlider.Handler_LowerValueChange += new EventHandler(this.SetTrigger);
                LeftTriggerRangeSlider.Handler_UpperValueChange += new EventHandler(this.SetTrigger);
                RightTriggerRangeSlider.Handler_LowerValueChange += new EventHandler(this.SetTrigger);
                RightTriggerRangeSlider.Handler_UpperValueChange += new EventHandler(this.SetTrigger);
                STICK_ValueChart.Handler_PointValueChange += new EventHandler(this.SetStick);

                // The range and its allowed bounds are set to 0–100 before the values, so the
                // values assigned next fall inside a range that already exists.
                LeftTriggerRangeSlider.Maximum = 100;
                LeftTriggerRangeSlider.Minimum = 0;
                RightTriggerRangeSlider.Maximum = 100;
                RightTriggerRangeSlider.Minimum = 0;
                LeftTriggerRangeSlider.AllowedMaximum = 100;
                LeftTriggerRangeSlider.AllowedMinimum = 0;
                RightTriggerRangeSlider.AllowedMaximum = 100;
                RightTriggerRangeSlider.AllowedMinimum = 0;

                // Both triggers are reset to the full span, 0 to 100, each time the control loads.
                LeftTriggerRangeSlider.UpperValue = 100;
                LeftTriggerRangeSlider.LowerValue = 0;
                RightTriggerRangeSlider.UpperValue = 100;
                RightTriggerRangeSlider.LowerValue = 0;


            }
            catch (Exception b)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UserControl_Loaded", b);
            }
            // Every branch ends with a new thread running UserControlLoaded. A thread from an
            // earlier load that is still alive is aborted first, so only one load thread is
            // started per Loaded event.
            if (Thread_Load == null)
            {
                Thread_Load = new Thread(UserControlLoaded);
                Thread_Load.Start();
            }
            else if (Thread_Load.IsAlive)
            {
                Thread_Load.Abort();
                Thread_Load = new Thread(UserControlLoaded);
                Thread_Load.Start();
            }
            else
            {
                Thread_Load = new Thread(UserControlLoaded);
                Thread_Load.Start();
            }


            // This runs on the UI thread right after the background load starts, without waiting
            // for it to finish.
            this.RadioButton_INFO.IsChecked = true;
        }
    }
}
