/*
 * Runs the Force Pro gamepad page's stick test, manual and auto calibration, low-battery OSD
 * settings and the power-apply button. The stick test polls the first connected pad on a
 * dispatcher timer and draws both thumbsticks into two test circles. A circle that finishes with
 * an over-large sector makes the test fail. Manual calibration aborts the main window's
 * battery-reading thread, starts calibration on the device and polls its status on a worker thread
 * until the status leaves 0 or 1; closing the calibration panels starts a fresh battery thread.
 * OSD settings are clamped in the UI and sent through C_Client as a command prefix plus
 * comma-separated text. The GetAutoCalibration and Profilechange flags let code set the check box
 * or slider without the dialog, device call or preview that their handlers would otherwise run.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;
using System.Threading;
using System.Timers;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using UC_Gaming_Gear;
using System.Windows.Forms;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Resources;
using GongSolutions.Wpf.DragDrop;
using Windows.UI.Composition;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_ForceProW.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_ForceProW : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// INFO_Testing_Button_Click
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input/Output] 2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void INFO_Testing_Button_Click(object sender, RoutedEventArgs e)
        {
            // Both circles are wiped so a new run starts with no traces left from an earlier test.
            TestCircle_Left.Clear();
            TestCircle_Right.Clear();
            // The warning and failure hint are hidden and the normal hint shown, so only a new
            // failure in dispatcherTimer_Tick can bring the warning back.
            Gamepad_Warn.Visibility = Visibility.Collapsed;
            TEST_Hint.Visibility = Visibility.Visible;
            TEST_Hint_Failed.Visibility = Visibility.Collapsed;

            // A new DispatcherTimer is created on each click and no Interval is set, so it ticks
            // at its default interval on the UI thread; dispatcherTimer_Tick does the sampling and
            // Button_Cancel_Click stops it.
            dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);

            dispatcherTimer.Start();

            // GamepadAdded copies newly connected pads into myGamepads, while the tick reads
            // Gamepad.Gamepads directly; both subscriptions are undone in Button_Cancel_Click.
            Windows.Gaming.Input.Gamepad.GamepadAdded += Gamepad_GamepadAdded;
            Windows.Gaming.Input.Gamepad.GamepadRemoved += Gamepad_GamepadRemoved;
            // The canvas is shown last, after the timer and event handlers are set up.
            Test_Canvas.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Button_Cancel_Click
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input/Output] 2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Stopping the timer ends sampling; the circles keep their drawing until the next
            // start or retry clears them.
            dispatcherTimer.Stop();
            Windows.Gaming.Input.Gamepad.GamepadAdded -= Gamepad_GamepadAdded;
            Windows.Gaming.Input.Gamepad.GamepadRemoved -= Gamepad_GamepadRemoved;
            Test_Canvas.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Button_Retry_Click
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input/Output] 2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Button_Retry_Click(object sender, RoutedEventArgs e)
        {
            // Retry keeps the running timer and the event subscriptions and resets only the
            // drawings and hints, so the next ticks refill the circles from empty and count toward
            // the 40-child check again.
            TestCircle_Left.Clear();
            TestCircle_Right.Clear();
            Gamepad_Warn.Visibility = Visibility.Collapsed;
            TEST_Hint.Visibility = Visibility.Visible;
            TEST_Hint_Failed.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Manual_Calibration_Button_Cancel_Click
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input/Output] 2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Manual_Calibration_Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // The spin animations are torn down in Manual_Calibration_Gamepad_IsVisibleChanged,
            // which branches on this canvas's Visibility.
            Manual_Calibration_Canvas.Visibility = Visibility.Collapsed;

            try
            {
                // The polling thread started by INFO_Calibrate_Button_Click or the retry handler
                // is aborted and dropped. Any exception from Abort is swallowed, so closing the
                // panel still goes on to restart battery reading.
                if (Calibration_Status_Thread != null)
                {
                    Calibration_Status_Thread.Abort();
                    Calibration_Status_Thread = null;
                }
            }
            catch
            {

            }
            try
            {
                // A new thread on the main window's GamePad_Wireless_BatteryReadInput replaces the
                // one INFO_Calibrate_Button_Click aborted. IsBackground lets the process exit
                // without waiting for it, and a failure to start is ignored.
                DataCenter._MainWindow.Thread_BatteryTimer_GamePadProWireless = new Thread(DataCenter._MainWindow.GamePad_Wireless_BatteryReadInput);
                DataCenter._MainWindow.Thread_BatteryTimer_GamePadProWireless.IsBackground = true;
                DataCenter._MainWindow.Thread_BatteryTimer_GamePadProWireless.Start();
            }
            catch
            {

            }
        }
        /// <summary>
        /// Manual_Calibration_Gamepad_IsVisibleChanged
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Manual_Calibration_Gamepad_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The left storyboard is nulled below, so this null check keeps the teardown from
            // running twice. The two storyboards are always set and cleared together, so the left
            // one stands for the pair.
            if (Manual_Calibration_Canvas.Visibility == Visibility.Collapsed && this.Manual_Calibration_storyboard_Left != null)
            {
                // Stop and then Remove detach the animation from each circle before the reference
                // is dropped, and both circles are disabled while hidden.
                Manual_Calibration_storyboard_Left.Stop(this.Manual_Calibration_Gamepad_Left);
                Manual_Calibration_storyboard_Left.Remove(this.Manual_Calibration_Gamepad_Left);
                Manual_Calibration_storyboard_Left = null;

                Manual_Calibration_storyboard_Right.Stop(this.Manual_Calibration_Gamepad_Right);
                Manual_Calibration_storyboard_Right.Remove(this.Manual_Calibration_Gamepad_Right);
                Manual_Calibration_storyboard_Right = null;

                Manual_Calibration_Gamepad_Left.IsEnabled = false;
                Manual_Calibration_Gamepad_Right.IsEnabled = false;
            }
            else if (Manual_Calibration_Canvas.Visibility == Visibility.Visible)
            {
                // Each side looks up the same spin resource and starts it on its own circle. The
                // circles are enabled only while the animation runs.
                Manual_Calibration_storyboard_Left = (Storyboard)base.FindResource("Calibration_Circle_SpinStoryboard");
                this.Manual_Calibration_storyboard_Left.Begin(this.Manual_Calibration_Gamepad_Left);

                Manual_Calibration_storyboard_Right = (Storyboard)base.FindResource("Calibration_Circle_SpinStoryboard");
                this.Manual_Calibration_storyboard_Right.Begin(this.Manual_Calibration_Gamepad_Right);

                Manual_Calibration_Gamepad_Left.IsEnabled = true;
                Manual_Calibration_Gamepad_Right.IsEnabled = true;
            }
        }
        /// <summary>
        /// Manual_Calibration_Button_Fail_Cancel_Click
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input/Output] 2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Manual_Calibration_Button_Fail_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing the failure panel restarts battery reading the same way the
            // manual-calibration cancel does. No polling thread is aborted here.
            Manual_Calibration_Fail_Canvas.Visibility = Visibility.Collapsed;

            try
            {
                // Errors while creating or starting the thread are ignored, so the panel still
                // closes.
                DataCenter._MainWindow.Thread_BatteryTimer_GamePadProWireless = new Thread(DataCenter._MainWindow.GamePad_Wireless_BatteryReadInput);
                DataCenter._MainWindow.Thread_BatteryTimer_GamePadProWireless.IsBackground = true;
                DataCenter._MainWindow.Thread_BatteryTimer_GamePadProWireless.Start();
            }
            catch
            {

            }
        }
        /// <summary>
        /// INFO_Calibrate_Button_Click
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input/Output] 2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void INFO_Calibrate_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The battery thread is aborted only if it exists and is still running. Errors are
                // ignored so that calibration starts either way.
                if (DataCenter._MainWindow.Thread_BatteryTimer_GamePadProWireless != null && DataCenter._MainWindow.Thread_BatteryTimer_GamePadProWireless.IsAlive)
                {
                    DataCenter._MainWindow.Thread_BatteryTimer_GamePadProWireless.Abort();
                }
            }
            catch
            {

            }

            // The status is reset to 0 before Calibration(true), so GetCalibrationStatus, which
            // loops while the status is 0 or 1, does not stop at once on a value left from an
            // earlier run.
            DataCenter._MainWindow.Device_GamePad_ForceProWireless.Calibration_Status = 0;
            DataCenter._MainWindow.Device_GamePad_ForceProWireless.Calibration(true);

            try
            {
                // The thread is stored so that Manual_Calibration_Button_Cancel_Click can abort
                // it. If it fails to start, the error is logged and the panel still opens.
                Calibration_Status_Thread = new Thread(new ThreadStart(GetCalibrationStatus));
                Calibration_Status_Thread.Start();
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("ThreadStart(GetCalibrationStatus)", ex.Message);
            }

            // GetAutoCalibration is raised around the code-driven uncheck, so the Unchecked
            // handler skips its AutoCalibration(false) call and the Checked handler skips opening
            // its dialog. WPF raises those handlers synchronously during the assignment, so the
            // flag can be lowered on the next line.
            GetAutoCalibration = true;
            INFO_AutoCalibration_Checkbox.IsChecked = false;
            GetAutoCalibration = false;

            // The panel is shown after the polling thread starts, so its Cancel button always has
            // a thread reference to abort if the start succeeded.
            Manual_Calibration_Canvas.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// GetCalibrationStatus
        /// 
        /// [Input  ] 　none : 
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void GetCalibrationStatus()
        {
            try
            {
                // The condition re-reads Calibration_Status on each pass, so only a change to a
                // value other than 0 or 1 ends the loop. Each pass calls GetCalibration_STATUS and
                // then sleeps 1000 ms, giving about one poll per second.
                while (DataCenter._MainWindow.Device_GamePad_ForceProWireless.Calibration_Status == 0 || DataCenter._MainWindow.Device_GamePad_ForceProWireless.Calibration_Status == 1)
                {
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetCalibration_STATUS();
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                // Any exception ends polling and is logged under the method's name; an abort from
                // the cancel handler is also caught here before the thread ends.
                DataCenter._MainWindow.ErrorLogMessagePrint("GetCalibrationStatus", ex.Message);
            }
        }
        /// <summary>
        /// Auto_Calibration_Cancel_Click
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input/Output] 2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Auto_Calibration_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Unchecking here raises the Unchecked handler with GetAutoCalibration false, so
            // cancelling also sends AutoCalibration(false) to the device.
            INFO_AutoCalibration_Checkbox.IsChecked = false;
            Auto_Calibration_Canvas.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Auto_Calibration_OK_Click
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input/Output] 2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Auto_Calibration_OK_Click(object sender, RoutedEventArgs e)
        {
            // Confirming turns auto-calibration on and then calls Save. The check box stays
            // checked, because the click that opened this dialog already checked it.
            DataCenter._MainWindow.Device_GamePad_ForceProWireless.AutoCalibration(true);
            DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
            Auto_Calibration_Canvas.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// INFO_AutoCalibration_Checkbox_Checked
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input/Output] 2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void INFO_AutoCalibration_Checkbox_Checked(object sender, RoutedEventArgs e)
        {
            // A user check only opens the confirmation canvas. The device changes later, in
            // Auto_Calibration_OK_Click, or is switched off if the user cancels.
            if (!GetAutoCalibration) { Auto_Calibration_Canvas.Visibility = Visibility.Visible; }
        }
        /// <summary>
        /// INFO_AutoCalibration_Checkbox_Unchecked
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input/Output] 2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void INFO_AutoCalibration_Checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unlike checking, a user uncheck turns auto-calibration off at once with no dialog;
            // the flag lets code clear the box without this device call.
            if (!GetAutoCalibration)
            {
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.AutoCalibration(false);
            }
        }
        /// <summary>
        /// Manual_Calibration_Button_Fail_Retry_Click
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Manual_Calibration_Button_Fail_Retry_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same start sequence as INFO_Calibrate_Button_Click, but without aborting
            // the battery thread or resetting the auto-calibration box.
            Manual_Calibration_Fail_Canvas.Visibility = Visibility.Collapsed;

            // The status is reset first for the same reason as in INFO_Calibrate_Button_Click: a
            // leftover failure value would end the new poll at once.
            DataCenter._MainWindow.Device_GamePad_ForceProWireless.Calibration_Status = 0;
            DataCenter._MainWindow.Device_GamePad_ForceProWireless.Calibration(true);

            try
            {
                Calibration_Status_Thread = new Thread(new ThreadStart(GetCalibrationStatus));
                Calibration_Status_Thread.Start();
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("ThreadStart(GetCalibrationStatus)", ex.Message);
            }
            Manual_Calibration_Canvas.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// ChangeUIByDeviceVersion
        /// 
        /// [Input  ] 　none : 
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void ChangeUIByDeviceVersion()
        {
            // Only devices that report version 0 or 1 get the eight stick, mapping and impulse
            // buttons shown. For any higher version the method changes nothing, so those buttons
            // keep whatever visibility they already had.
            byte DeviceVersion = DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceVersion;

            if (DeviceVersion <= 0x01)
            {
                INFO_LeftStick_Button.Visibility = Visibility.Visible;
                INFO_RightStick_Button.Visibility = Visibility.Visible;
                INFO_RightMapping_Button.Visibility = Visibility.Visible;
                INFO_LeftMapping_Button.Visibility = Visibility.Visible;
                INFO_RightImpulseTrigger_Button.Visibility = Visibility.Visible;
                INFO_LeftImpulseTrigger_Button.Visibility = Visibility.Visible;
                INFO_RightImpulseMotor_Button.Visibility = Visibility.Visible;
                INFO_LeftImpulseMotor_Button.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// ChangeUIShow
        /// 
        /// [Input  ] 　none : 
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        public void ChangeUIShow()
        {
            // Currentcontrol picks which of the chart's three points feeds the sliders: the
            // point's X goes to the dead-zone slider and its Y to the outer-threshold slider. Any
            // other value, including null, leaves both sliders as they are.
            switch (Currentcontrol)
            {
                case "PointA":
                    STICK_Slider_DeadZone.Value = STICK_ValueChart.CenterA.X;
                    STICK_Slider_OuterThreshold.Value = STICK_ValueChart.CenterA.Y;
                    break;
                case "PointB":
                    STICK_Slider_DeadZone.Value = STICK_ValueChart.CenterB.X;
                    STICK_Slider_OuterThreshold.Value = STICK_ValueChart.CenterB.Y;
                    break;
                case "PointC":
                    STICK_Slider_DeadZone.Value = STICK_ValueChart.CenterC.X;
                    STICK_Slider_OuterThreshold.Value = STICK_ValueChart.CenterC.Y;
                    break;
            }
        }
        /// <summary>
        /// INFO_Stick_Button_Click
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input/Output] 2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void INFO_Stick_Button_Click(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Gamepad_GamepadAdded
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : 
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Gamepad_GamepadAdded(object sender, Windows.Gaming.Input.Gamepad e)
        {
            // myLock serializes changes to myGamepads, because Windows.Gaming.Input raises this
            // event off the UI thread. Instead of adding e, the handler rescans every connected
            // pad and adds only those not yet listed, so a pad is never added twice.
            lock (myLock)
            {
                foreach (Windows.Gaming.Input.Gamepad gamepad in Windows.Gaming.Input.Gamepad.Gamepads)
                {
                    if (!myGamepads.Contains(gamepad))
                    {
                        myGamepads.Add(gamepad);
                    }
                }
            }

        }
        /// <summary>
        /// Gamepad_GamepadRemoved
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : 
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Gamepad_GamepadRemoved(object sender, Windows.Gaming.Input.Gamepad e)
        {

        }
        /// <summary>
        /// dispatcherTimer_Tick
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : 
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void dispatcherTimer_Tick(object sender, object e)
        {
            // With no pad connected the tick does nothing. Otherwise only the first pad in
            // Gamepad.Gamepads is tested, whatever myGamepads holds.
            if (Windows.Gaming.Input.Gamepad.Gamepads.Count > 0)
            {
                controller = Windows.Gaming.Input.Gamepad.Gamepads.First();
                // The reading's thumbstick axes, which Windows.Gaming.Input reports in the range
                // -1 to 1, are passed unchanged to the two circles to draw.
                Windows.Gaming.Input.GamepadReading readings = controller.GetCurrentReading();

                TestCircle_Left.UpdatejoystickXY(readings.LeftThumbstickX, readings.LeftThumbstickY);
                TestCircle_Right.UpdatejoystickXY(readings.RightThumbstickX, readings.RightThumbstickY);

                // A circle counts as done once its canvas holds 40 or more children, and while
                // that stays true every tick calls FinishDraw and checks again. If any sector's
                // Radius exceeds 220.00000000000003, the warning and failure hint replace the
                // normal hint. Each stick is checked on its own, so either one alone can fail the
                // test, and only Retry or a new start clears the failure.
                if (TestCircle_Left.ColorCanvas.Children.Count >= 40)
                {
                    TestCircle_Left.FinishDraw();
                    if (TestCircle_Left.SectorList.Where(w => w.Radius > 220.00000000000003).Any())
                    {
                        Gamepad_Warn.Visibility = Visibility.Visible;
                        TEST_Hint.Visibility = Visibility.Collapsed;
                        TEST_Hint_Failed.Visibility = Visibility.Visible;
                    }
                }

                if (TestCircle_Right.ColorCanvas.Children.Count >= 40)
                {
                    TestCircle_Right.FinishDraw();
                    if (TestCircle_Right.SectorList.Where(w => w.Radius > 220.00000000000003).Any())
                    {
                        Gamepad_Warn.Visibility = Visibility.Visible;
                        TEST_Hint.Visibility = Visibility.Collapsed;
                        TEST_Hint_Failed.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// CheckBox_LowbatteryOSD_Checked
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void CheckBox_LowbatteryOSD_Checked(object sender, RoutedEventArgs e)
        {
            // The OSD settings are shown only for the wireless and wired Force Pro types; for any
            // other pad type, checking the box shows nothing. Each element is null-checked because
            // Checked can fire while XAML is still loading, before later named elements are
            // connected.
            if (DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.Force_Pro_wireless || DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.Force_Pro_wired)
            {  
                if (this.Textblock_OSDOpacitySetting != null)
                {
                    this.Textblock_OSDOpacitySetting.Visibility = Visibility.Visible;
                }
                if (this.Button_OSDOpacitySetting != null)
                {
                    this.Button_OSDOpacitySetting.Visibility = Visibility.Visible;
                }
                if (this.Textblock_OSDAlertSetting != null)
                {
                    this.Textblock_OSDAlertSetting.Visibility = Visibility.Visible;
                }
                if (this.Button_OSDAlertSetting != null)
                {
                    this.Button_OSDAlertSetting.Visibility = Visibility.Visible;
                }
            }        
        }
        /// <summary>
        /// CheckBox_LowbatteryOSD_Unchecked
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void CheckBox_LowbatteryOSD_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking hides the two setting buttons and their labels, and also any open opacity
            // popup or alert message, whatever the pad type.
            if (this.Textblock_OSDOpacitySetting != null)
            {
                this.Textblock_OSDOpacitySetting.Visibility = Visibility.Collapsed;
            }
            if (this.Button_OSDOpacitySetting != null)
            {
                this.Button_OSDOpacitySetting.Visibility = Visibility.Collapsed;
            }
            if (this.Textblock_OSDAlertSetting != null)
            {
                this.Textblock_OSDAlertSetting.Visibility = Visibility.Collapsed;
            }
            if (this.Button_OSDAlertSetting != null)
            {
                this.Button_OSDAlertSetting.Visibility = Visibility.Collapsed;
            }
            if (this.OSDOpacity_Popup != null)
            {
                this.OSDOpacity_Popup.Visibility = Visibility.Collapsed;
            }
            if (this.OSD_Alert_Message != null)
            {
                this.OSD_Alert_Message.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Timebox_PreviewKeyDown
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Timebox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Backspace, Left, Right, keypad digits and top-row digits without Shift reach the
            // box. Every other key, including Delete, Tab and Enter, is marked handled and so is
            // swallowed.
            System.Windows.Controls.TextBox tbOrder = sender as System.Windows.Controls.TextBox;
            if (e.Key == Key.Back || e.Key == Key.Right || e.Key == Key.Left)
            {
                e.Handled = false;
            }
            else if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
            {
                e.Handled = false;
            }
            else if (e.Key >= Key.D0 && e.Key <= Key.D9)
            {
                // With Shift held, a top-row digit key is swallowed, so only plain digits get
                // through from that row.
                if (e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
                {
                    if (tbOrder.Text.Contains(".") && e.Key == Key.OemPeriod)
                    {
                        e.Handled = true;

                    }
                    else
                    {
                        e.Handled = false;
                    }

                }
                else
                {
                    e.Handled = true;
                }

            }
            else
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Button_OSDAlertSetting_Click
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Button_OSDAlertSetting_Click(object sender, RoutedEventArgs e)
        {
            // Tag acts as a two-state toggle. "1" means closed, so a click shows the alert message
            // and stores "2"; any other Tag value closes it and stores "1". ResetLowBatteryOSD
            // puts the Tag back to "1".
            if (Button_OSDAlertSetting.Tag.Equals("1"))
            {
                this.OSD_Alert_Message.Visibility = Visibility.Visible;
                Button_OSDAlertSetting.Tag = "2";
            }
            else
            {
                this.OSD_Alert_Message.Visibility = Visibility.Collapsed;
                Button_OSDAlertSetting.Tag = "1";
            }
        }
        /// <summary>
        /// Button_OSDOpacitySetting_Click
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Button_OSDOpacitySetting_Click(object sender, RoutedEventArgs e)
        {
            // Same toggle as the alert button: "1" opens the opacity popup and stores "2";
            // anything else closes it and stores "1".
            if (Button_OSDOpacitySetting.Tag.Equals("1"))
            {
                this.OSDOpacity_Popup.Visibility = Visibility.Visible;
                Button_OSDOpacitySetting.Tag = "2";
            }
            else
            {
                this.OSDOpacity_Popup.Visibility = Visibility.Collapsed;
                Button_OSDOpacitySetting.Tag = "1";
            }
        }
        /// <summary>
        /// Slider_OSD_Opacity_ValueChanged
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : 
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Slider_OSD_Opacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Values below 20 are raised to 20. Setting Value here raises ValueChanged again, so
            // the handler runs once more with 20 before this call goes on.
            if (this.Slider_OSD_Opacity.Value < 20)
            {
                this.Slider_OSD_Opacity.Value = 20;
            }
            // The preview runs only when _osd exists and _ListDevice is empty. The slider percent
            // becomes an alpha byte of 255 × percent / 100, so 20 gives 51, 60 gives 153 and 100
            // gives 255. A value off the 20-step grid, such as 30, matches no branch and leaves
            // Transparent at its previous value.
            if (_osd != null)
            {
                if (_ListDevice.Count == 0)
                {
                    _Color = System.Drawing.Color.Red;
                    image = image_M_OSD;
                    if (this.Slider_OSD_Opacity.Value == 20)
                    {
                        Transparent = 51;
                    }
                    else if (this.Slider_OSD_Opacity.Value == 40)
                    {
                        Transparent = 102;
                    }
                    else if (this.Slider_OSD_Opacity.Value == 60)
                    {
                        Transparent = 153;
                    }
                    else if (this.Slider_OSD_Opacity.Value == 80)
                    {
                        Transparent = 204;
                    }
                    else if (this.Slider_OSD_Opacity.Value == 100)
                    {
                        Transparent = 255;
                    }
                    // ResetLowBatteryOSD sets Profilechange just before it moves the slider, so a
                    // reset does not pop up the preview.
                    if (Profilechange != true)
                    {
                        _osd.Show_New(Transparent, 3000, "Mouse_OSD", 0);
                    }
                }
            }
            // The flag is cleared on every change, so it suppresses at most one preview. Saving
            // runs on every change, whether or not the preview was shown.
            Profilechange = false;
            SaveLowBatteryOSD();
        }
        /// <summary>
        /// SaveLowBatteryOSD
        /// 
        /// [Input  ] 　none : 
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void SaveLowBatteryOSD()
        {
            // Every UI read goes through Dispatcher.Invoke, so the method can run from a worker
            // thread; on the UI thread Invoke runs the delegate straight away.
            this.Dispatcher.Invoke(() =>
            {
                OSDOnOff = Convert.ToBoolean(this.CheckBox_LowbatteryOSD.IsChecked);
            });
            // profile is the combo box index plus one, so index 0 gives "1".
            string profile = "";
            this.Dispatcher.Invoke(() =>
            {
                profile = (this.ComboBox_Profile.SelectedIndex + 1).ToString();
            });
            double value = 0;
            this.Dispatcher.Invoke(() =>
            {
                value = Slider_OSD_Opacity.Value;
            });
            // Uses the same percent-to-alpha mapping as the slider handler; a value off the
            // 20-step grid keeps the previous Transparent.
            if (value == 20)
            {
                Transparent = 51;
            }
            else if (value == 40)
            {
                Transparent = 102;
            }
            else if (value == 60)
            {
                Transparent = 153;
            }
            else if (value == 80)
            {
                Transparent = 204;
            }
            else if (value == 100)
            {
                Transparent = 255;
            }

            // Each time box is clamped to 5 to 60 and written back, so the box and its Showtime
            // field agree: "3" becomes 5, "75" becomes 60, and "30" stays 30.
            this.Dispatcher.Invoke(() =>
            {
                if (Convert.ToInt16(this.Timebox_10.Text) < 5)
                {
                    this.Timebox_10.Text = "5";
                    Showtime_10 = 5;
                }
                else if (Convert.ToInt16(this.Timebox_10.Text) > 60)
                {
                    this.Timebox_10.Text = "60";
                    Showtime_10 = 60;
                }
                else
                {
                    Showtime_10 = Convert.ToInt16(this.Timebox_10.Text);
                }

                if (Convert.ToInt16(this.Timebox_20.Text) < 5)
                {
                    this.Timebox_20.Text = "5";
                    Showtime_20 = 5;
                }
                else if (Convert.ToInt16(this.Timebox_20.Text) > 60)
                {
                    this.Timebox_20.Text = "60";
                    Showtime_20 = 60;
                }
                else
                {
                    Showtime_20 = Convert.ToInt16(this.Timebox_20.Text);
                }

                if (Convert.ToInt16(this.Timebox_30.Text) < 5)
                {
                    this.Timebox_30.Text = "5";
                    Showtime_30 = 5;
                }
                else if (Convert.ToInt16(this.Timebox_30.Text) > 60)
                {
                    this.Timebox_30.Text = "60";
                    Showtime_30 = 60;
                }
                else
                {
                    Showtime_30 = Convert.ToInt16(this.Timebox_30.Text);
                }
            });
            // The text is built from OSDOnOff.ToString, which gives "True" or "False". With the
            // OSD on, it carries profile, the three show times and the alpha, for example
            // "0xEE5F,True,1,30,25,20,255". With it off, only the profile follows, as in
            // "0xEE5F,False,1".
            if (OSDOnOff==true)
            {
                byte[] data_pre1 = System.Text.Encoding.UTF8.GetBytes("0xEE5F," + OSDOnOff.ToString() + "," + profile + "," + Showtime_10 + "," + Showtime_20 + "," + Showtime_30 + "," + Transparent);
                byte[] data6 = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + data_pre1.Length];
                // The loop copies DataCenter.CMD_SetLowbatteryTemp into the first bytes and the
                // UTF-8 text after it, giving a single buffer for SendData.
                for (int i = 0; i < data6.Length; i++)
                {
                    data6[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : data_pre1[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }

                // The buffer is addressed to DataCenter.ComponentID; the same prefix-plus-text
                // layout is used in every send in this file.
                C_Client.SendData(DataCenter.ComponentID, data6);
            }
            else
            {
                byte[] data_pre2 = System.Text.Encoding.UTF8.GetBytes("0xEE5F," + OSDOnOff.ToString() + "," + profile);
                byte[] data7 = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + data_pre2.Length];
                for (int i = 0; i < data7.Length; i++)
                {
                    data7[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : data_pre2[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }

                C_Client.SendData(DataCenter.ComponentID, data7);
            }
        }
        /// <summary>
        /// ResetLowBatteryOSD
        /// 
        /// [Input  ] 　int : Profilenumber
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void ResetLowBatteryOSD(int Profilenumber)
        {
            // A reset sends two messages for the given profile: first an "on" record with show
            // times 30, 25 and 20 and alpha 255, then an "off" record. The last message sent for
            // the profile therefore switches the OSD off.
            byte[] data_pre1 = System.Text.Encoding.UTF8.GetBytes("0xEE5F,True," + Profilenumber.ToString() + ",30,25,20,255");
            byte[] data6 = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + data_pre1.Length];
            for (int i = 0; i < data6.Length; i++)
            {
                data6[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : data_pre1[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            C_Client.SendData(DataCenter.ComponentID, data6);

            // The off record carries only the profile number, matching the off branch of
            // SaveLowBatteryOSD.
            byte[] data_pre2 = System.Text.Encoding.UTF8.GetBytes("0xEE5F,False,"+ Profilenumber.ToString());
            byte[] data7 = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + data_pre2.Length];
            for (int i = 0; i < data7.Length; i++)
            {
                data7[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : data_pre2[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            C_Client.SendData(DataCenter.ComponentID, data7);

            // The UI update is queued with InvokeAsync, so it runs after this method returns when
            // called on the UI thread, and does not block a worker thread. The boxes and slider
            // get the same defaults that were just sent.
            this.Dispatcher.InvokeAsync(() => {
                this.Timebox_10.Text = "30";
                this.Timebox_20.Text = "25";
                this.Timebox_30.Text = "20";
                // Profilechange is set only when the slider will really move. At 100 no
                // ValueChanged fires, so a flag set then would linger and hide the next real
                // preview.
                if (this.Slider_OSD_Opacity.Value != 100)
                {
                    Profilechange = true;
                }
                this.Slider_OSD_Opacity.Value = 100;
                // Clearing the check box raises its Unchecked handler. Both Tags are reset to "1"
                // so the next click on each button opens its panel.
                this.CheckBox_LowbatteryOSD.IsChecked = false;
                this.OSD_Alert_Message.Visibility = Visibility.Collapsed;
                Button_OSDAlertSetting.Tag = "1";
                this.OSDOpacity_Popup.Visibility = Visibility.Collapsed;
                Button_OSDOpacitySetting.Tag = "1";
            });
        }
        /// <summary>
        /// Timebox_30_LostFocus
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Timebox_30_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_30.Visibility = Visibility.Collapsed;

                // An empty box falls back to the last accepted Showtime_30, and text below 5 or
                // above 60 is clamped, so "3" becomes "5" and "61" becomes "60". Text
                // Convert.ToInt16 can't parse, such as letters or a number outside the short range
                // like "99999", lands in the catch.
                if (string.IsNullOrEmpty(Timebox_30.Text))
                {
                    Timebox_30.Text = Showtime_30.ToString();
                }
                else if (Convert.ToInt16(Timebox_30.Text) < 5)
                {
                    this.Timebox_30.Text = "5";
                    Showtime_30 = 5;
                }
                else if (Convert.ToInt16(Timebox_30.Text) > 60)
                {
                    this.Timebox_30.Text = "60";
                    Showtime_30 = 60;
                }
                else
                {
                    Showtime_30 = Convert.ToInt16(this.Timebox_30.Text);
                }
            }
            catch
            {
                // The catch restores the last accepted value, so the box never keeps text that
                // failed to parse.
                Timebox_30.Text = Showtime_30.ToString();
            }


        }
        /// <summary>
        /// Timebox_30_GotFocus
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Timebox_30_GotFocus(object sender, RoutedEventArgs e)
        {
            // Caret_30 is shown only while the box has focus and hidden again in
            // Timebox_30_LostFocus; MoveCustomCaret_30 positions it.
            Caret_30.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Timebox_30_SelectionChanged
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Timebox_30_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // The custom caret is moved on every selection change so it follows the real caret
            // index.
            MoveCustomCaret_30();
        }
        /// <summary>
        /// MoveCustomCaret_30
        /// 
        /// [Input  ] 　none : 
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void MoveCustomCaret_30()
        {
            // GetRectFromCharacterIndex can return a rectangle with infinite coordinates when
            // layout isn't available, such as before the box is measured. Each axis is applied
            // only when finite, so the caret keeps its last position on that axis.
            var rect = Timebox_30.GetRectFromCharacterIndex(Timebox_30.CaretIndex);
            if (!Double.IsInfinity(rect.Location.X))
            {
                Canvas.SetLeft(Caret_30, rect.Location.X);
            }
            if (!Double.IsInfinity(rect.Location.Y))
            {
                Canvas.SetTop(Caret_30, rect.Location.Y);
            }
        }
        /// <summary>
        /// Timebox_20_LostFocus
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Timebox_20_LostFocus(object sender, RoutedEventArgs e)
        {
            // Follows the same rules as Timebox_30_LostFocus, applied to Showtime_20: empty
            // restores, out-of-range clamps to 5 or 60, and unparsable text restores in the catch.
            try
            {
                Caret_20.Visibility = Visibility.Collapsed;

                if (string.IsNullOrEmpty(Timebox_20.Text))
                {
                    Timebox_20.Text = Showtime_20.ToString();
                }
                else if (Convert.ToInt16(Timebox_20.Text) < 5)
                {
                    this.Timebox_20.Text = "5";
                    Showtime_20 = 5;
                }
                else if (Convert.ToInt16(Timebox_20.Text) > 60)
                {
                    this.Timebox_20.Text = "60";
                    Showtime_20 = 60;
                }
                else
                {
                    Showtime_20 = Convert.ToInt16(this.Timebox_20.Text);
                }
            }
            catch
            {
                Timebox_20.Text = Showtime_20.ToString();
            }


        }
        /// <summary>
        /// Timebox_20_GotFocus
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Timebox_20_GotFocus(object sender, RoutedEventArgs e)
        {
            // Caret_20 is shown while the box has focus and hidden in Timebox_20_LostFocus.
            Caret_20.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Timebox_20_SelectionChanged
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Timebox_20_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // The caret is moved on every selection change so it tracks the real caret index.
            MoveCustomCaret_20();
        }
        /// <summary>
        /// MoveCustomCaret_20
        /// 
        /// [Input  ] 　none : 
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void MoveCustomCaret_20()
        {
            // Same infinity guard as MoveCustomCaret_30, keeping the last position on any axis
            // that has no finite coordinate.
            var rect = Timebox_20.GetRectFromCharacterIndex(Timebox_20.CaretIndex);
            if (!Double.IsInfinity(rect.Location.X))
            {
                Canvas.SetLeft(Caret_20, rect.Location.X);
            }
            if (!Double.IsInfinity(rect.Location.Y))
            {
                Canvas.SetTop(Caret_20, rect.Location.Y);
            }
        }
        /// <summary>
        /// Timebox_10_LostFocus
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Timebox_10_LostFocus(object sender, RoutedEventArgs e)
        {
            // Follows the same rules as Timebox_30_LostFocus, applied to Showtime_10: empty
            // restores, out-of-range clamps to 5 or 60, and unparsable text restores in the catch.
            try
            {
                Caret_10.Visibility = Visibility.Collapsed;

                if (string.IsNullOrEmpty(Timebox_10.Text))
                {
                    Timebox_10.Text = Showtime_10.ToString();
                }
                else if (Convert.ToInt16(Timebox_10.Text) < 5)
                {
                    this.Timebox_10.Text = "5";
                    Showtime_10 = 5;
                }
                else if (Convert.ToInt16(Timebox_10.Text) > 60)
                {
                    this.Timebox_10.Text = "60";
                    Showtime_10 = 60;
                }
                else
                {
                    Showtime_10 = Convert.ToInt16(this.Timebox_10.Text);
                }
            }
            catch
            {
                Timebox_10.Text = Showtime_10.ToString();
            }
        }
        /// <summary>
        /// Timebox_10_GotFocus
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Timebox_10_GotFocus(object sender, RoutedEventArgs e)
        {
            // Caret_10 is shown while the box has focus and hidden in Timebox_10_LostFocus.
            Caret_10.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Timebox_10_SelectionChanged
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Timebox_10_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // The caret is moved on every selection change so it tracks the real caret index.
            MoveCustomCaret_10();
        }
        /// <summary>
        /// MoveCustomCaret_10
        /// 
        /// [Input  ] 　none : 
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void MoveCustomCaret_10()
        {
            // Same infinity guard as the other caret helpers.
            var rect = Timebox_10.GetRectFromCharacterIndex(Timebox_10.CaretIndex);
            if (!Double.IsInfinity(rect.Location.X))
            {
                Canvas.SetLeft(Caret_10, rect.Location.X);
            }
            if (!Double.IsInfinity(rect.Location.Y))
            {
                Canvas.SetTop(Caret_10, rect.Location.Y);
            }
        }
        /// <summary>
        /// Button_PowerApply_Click
        /// 
        /// [Input  ] 　1) sender : 
        /// [Input  ] 　2) e : Routed action arguments
        /// [Return ] 　　none : 
        /// [Notice ] 　　none : 
        /// 
        /// </summary>
        private void Button_PowerApply_Click(object sender, RoutedEventArgs e)
        {
            // The main window's loading overlay is shown before ApplyPower starts on its thread;
            // this handler does not hide it.
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            if (Thread_Power == null)
            {  
                Thread_Power = new Thread(new ThreadStart(ApplyPower));
                Thread_Power.Start();
            }
            else
            {
                // A previous ApplyPower thread that is still running is aborted before the new one
                // starts, so only the latest apply keeps running.
                if (Thread_Power.IsAlive)
                {
                    Thread_Power.Abort();
                }
                Thread_Power = new Thread(new ThreadStart(ApplyPower));
                Thread_Power.Start();
            }
        }
    }
}
