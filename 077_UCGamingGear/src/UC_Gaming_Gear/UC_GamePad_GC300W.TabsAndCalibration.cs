/*
 * Drives the trigger and power tabs, the hover info overlays, the stick test dialog and the stick
 * calibration dialogs of a gamepad settings control, mostly by switching canvases between Visible
 * and Collapsed. The trigger tab reads the current profile's trigger range and lock state from the
 * device object held by DataCenter._MainWindow and mirrors them into sliders, lock images and sync
 * checkboxes, then calls Thread_Trigger_start; the power tab calls Thread_Trigger_Stop. Manual
 * calibration runs in order: the main window's battery-reading thread is aborted, the device's
 * Calibration_Status is reset to 0 and calibration is started, a separate thread polls the status
 * once a second, and the cancel and fail-cancel handlers start a new battery thread. The
 * auto-calibration checkbox uses the GetAutoCalibration flag to decide whether a change opens the
 * confirmation canvas or goes to the device.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Windows.Forms;

using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters.Binary;
using static UC_Gaming_Gear.DataCenter;
using SharpDX.XInput;
using System.Diagnostics.Eventing.Reader;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_GC300W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_GC300W : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Shows the trigger tab and loads the active profile's trigger settings into its controls,
        /// then calls Thread_Trigger_start as the last step.
        /// </summary>
        private void RadioButton_TRIGGER_Click(object sender, RoutedEventArgs e)
        {
            // Clicking a checked radio button can leave it unchecked in this handler's view, so
            // the button is forced back to checked and the tab highlight stays.
            if (RadioButton_TRIGGER.IsChecked == false)
            {
                RadioButton_TRIGGER.IsChecked = true;
            }

            // Exactly one tab canvas ends up Visible; the other five are collapsed, the same
            // pattern the power handler uses.
            Canvas_INFO.Visibility = Visibility.Collapsed;
            Canvas_MAPPING.Visibility = Visibility.Collapsed;
            Canvas_VIBRATION.Visibility = Visibility.Collapsed;
            Canvas_STICK.Visibility = Visibility.Collapsed;
            Canvas_TRIGGER.Visibility = Visibility.Visible;
            Canvas_POWER.Visibility = Visibility.Collapsed;
            Bottom_Line.Visibility = Visibility.Visible;
            Unplug_Warning.Visibility = Visibility.Visible;

            // Only the vertical position of the two trigger images depends on the platform value:
            // 206 for platform 11, otherwise 205 + 108 - 27 = 286.
            if (DataCenter.PlatformInfo.UI_Platform == 11)
            {
                Canvas.SetTop(Trtgger_DeviceImage_Left, 206);
                Canvas.SetTop(Trtgger_DeviceImage_Right, 206);
            }
            else
            {
                Canvas.SetTop(Trtgger_DeviceImage_Left, 205 + 108 - 27);
                Canvas.SetTop(Trtgger_DeviceImage_Right, 205 + 108 - 27);
            }

            // The sliders run on an inverted scale, so a device value v becomes 100 - v and Start
            // lands on UpperValue while End lands on LowerValue; for example Start 20 and End 90
            // give UpperValue 80 and LowerValue 10.
            LeftTriggerRangeSlider.UpperValue = 100 - Convert.ToInt32(DataCenter._MainWindow.Device_GamePad_GC300W.CurrentTriggerValue("Left", "Start"));
            LeftTriggerRangeSlider.LowerValue = 100 - Convert.ToInt32(DataCenter._MainWindow.Device_GamePad_GC300W.CurrentTriggerValue("Left", "End"));

            // Same inversion for the right trigger, read through the same CurrentTriggerValue call
            // with "Right".
            RightTriggerRangeSlider.UpperValue = 100 - Convert.ToInt32(DataCenter._MainWindow.Device_GamePad_GC300W.CurrentTriggerValue("Right", "Start"));
            RightTriggerRangeSlider.LowerValue = 100 - Convert.ToInt32(DataCenter._MainWindow.Device_GamePad_GC300W.CurrentTriggerValue("Right", "End"));

            // The left trigger's switch state for the currently selected profile picks the lock
            // image and the sync checkbox state; a value other than 0 to 3 matches no case and
            // leaves the controls as they are.
            switch (DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftTrigger.TriggerSwitchState)
            {
                // States 0 and 3 share one branch: the left lock image and the left hint are
                // hidden, and the right sync checkbox is enabled again.
                case 0:
                case 3:
                    // BeginInvoke queues the update on the UI dispatcher, so these changes are
                    // applied after this handler returns, which is after Thread_Trigger_start has
                    // been called.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        TriggerLock_Left_Image.Source = (BitmapImage)TryFindResource("PNG_GG_Trigger_TriggerLockLeft_3");
                        Trigger_Sync_Right_checkbox.IsEnabled = true;

                        Trigger_Hint_Left_Cover.Visibility = Visibility.Collapsed;
                        Trigger_Hint_Left.Visibility = Visibility.Collapsed;

                    }));
                    break;
                // State 1 unchecks both sync checkboxes and disables the right one, then shows the
                // left hint and its cover, so syncing is unavailable while the left trigger is in
                // this state.
                case 1:
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        TriggerLock_Left_Image.Source = (BitmapImage)TryFindResource("PNG_GG_Trigger_TriggerLockLeft_1");
                        Trigger_Sync_Left_checkbox.IsChecked = false;
                        Trigger_Sync_Right_checkbox.IsChecked = false;
                        Trigger_Sync_Right_checkbox.IsEnabled = false;

                        Trigger_Hint_Left_Cover.Visibility = Visibility.Visible;
                        Trigger_Hint_Left.Visibility = Visibility.Visible;

                    }));
                    break;
                case 2:
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        TriggerLock_Left_Image.Source = (BitmapImage)TryFindResource("PNG_GG_Trigger_TriggerLockLeft_2");
                        Trigger_Sync_Right_checkbox.IsEnabled = true;

                        Trigger_Hint_Left_Cover.Visibility = Visibility.Collapsed;
                        Trigger_Hint_Left.Visibility = Visibility.Collapsed;

                    }));
                    break;
            }
            // The right trigger follows the same rules with the sides swapped: its state 1
            // disables the left sync checkbox, and the other states enable it again.
            switch (DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightTrigger.TriggerSwitchState)
            {
                case 0:
                case 3:
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        TriggerLock_Right_Image.Source = (BitmapImage)TryFindResource("PNG_GG_Trigger_TriggerLockRight_1");
                        Trigger_Sync_Left_checkbox.IsEnabled = true;

                        Trigger_Hint_Right_Cover.Visibility = Visibility.Collapsed;
                        Trigger_Hint_Right.Visibility = Visibility.Collapsed;

                    }));
                    break;
                // As on the left, both sync checkboxes are cleared here, so either trigger
                // entering state 1 turns syncing off on both sides.
                case 1:
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        TriggerLock_Right_Image.Source = (BitmapImage)TryFindResource("PNG_GG_Trigger_TriggerLockRight_3");
                        Trigger_Sync_Left_checkbox.IsChecked = false;
                        Trigger_Sync_Right_checkbox.IsChecked = false;
                        Trigger_Sync_Left_checkbox.IsEnabled = false;

                        Trigger_Hint_Right_Cover.Visibility = Visibility.Visible;
                        Trigger_Hint_Right.Visibility = Visibility.Visible;
                    }));
                    break;
                case 2:
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        TriggerLock_Right_Image.Source = (BitmapImage)TryFindResource("PNG_GG_Trigger_TriggerLockRight_2");
                        Trigger_Sync_Left_checkbox.IsEnabled = true;

                        Trigger_Hint_Right_Cover.Visibility = Visibility.Collapsed;
                        Trigger_Hint_Right.Visibility = Visibility.Collapsed;
                    }));
                    break;
            }
            // Called only after the sliders and the switch-state branches above have been handled.
            Thread_Trigger_start();

        }

        /// <summary>
        /// Shows the power tab and, if a trigger-reading thread object exists, stops it, since the
        /// trigger tab that started it is no longer shown.
        /// </summary>
        private void RadioButton_POWER_Click(object sender, RoutedEventArgs e)
        {
            Canvas_INFO.Visibility = Visibility.Collapsed;
            Canvas_MAPPING.Visibility = Visibility.Collapsed;
            Canvas_VIBRATION.Visibility = Visibility.Collapsed;
            Canvas_STICK.Visibility = Visibility.Collapsed;
            Canvas_TRIGGER.Visibility = Visibility.Collapsed;
            Canvas_POWER.Visibility = Visibility.Visible;
            Bottom_Line.Visibility = Visibility.Visible;
            Unplug_Warning.Visibility = Visibility.Visible;

            // The null check means Thread_Trigger_Stop is only called after the trigger tab has
            // created the thread at least once.
            if (Thread_Read_TriggerState != null)
            {
                Thread_Trigger_Stop();
            }
        }



        /// <summary>
        /// Hover overlays pick an image set by DeviceVersion: 0 uses the plain images and 1 uses
        /// the _STALKER2 images, while the INFO text elements are shared by both. Any other version
        /// shows nothing, and any exception is swallowed, so a hover never fails visibly.
        /// </summary>
        private void INFO_Stick_Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                // The leave handler below must collapse the same set chosen here for the same
                // DeviceVersion, or an overlay stays on screen.
                switch (DataCenter._MainWindow.Device_GamePad_GC300W.DeviceVersion)
                {
                    case 0:
                        INFO_LefttStick_Image.Visibility = Visibility.Visible;
                        INFO_RightStick_Image.Visibility = Visibility.Visible;
                        INFO_LeftStickINFO.Visibility = Visibility.Visible;
                        INFO_RightStickINFO.Visibility = Visibility.Visible;
                        break;
                    case 1:
                        INFO_LefttStick_Image_STALKER2.Visibility = Visibility.Visible;
                        INFO_RightStick_Image_STALKER2.Visibility = Visibility.Visible;
                        INFO_LeftStickINFO.Visibility = Visibility.Visible;
                        INFO_RightStickINFO.Visibility = Visibility.Visible;
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Mirror of the stick mouse-enter handler; it collapses exactly the elements that handler
        /// made visible for each version.
        /// </summary>
        private void INFO_Stick_Image_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                switch (DataCenter._MainWindow.Device_GamePad_GC300W.DeviceVersion)
                {
                    case 0:
                        INFO_LefttStick_Image.Visibility = Visibility.Collapsed;
                        INFO_RightStick_Image.Visibility = Visibility.Collapsed;
                        INFO_LeftStickINFO.Visibility = Visibility.Collapsed;
                        INFO_RightStickINFO.Visibility = Visibility.Collapsed;
                        break;
                    case 1:
                        INFO_LefttStick_Image_STALKER2.Visibility = Visibility.Collapsed;
                        INFO_RightStick_Image_STALKER2.Visibility = Visibility.Collapsed;
                        INFO_LeftStickINFO.Visibility = Visibility.Collapsed;
                        INFO_RightStickINFO.Visibility = Visibility.Collapsed;
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Besides showing the overlays, this moves the right trigger text horizontally because the
        /// two image sets differ in width: 1659 + 20 = 1679 for version 0 and 1659 + 31 = 1690 for
        /// version 1.
        /// </summary>
        private void INFO_Trigger_Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                switch (DataCenter._MainWindow.Device_GamePad_GC300W.DeviceVersion)
                {
                    case 0:
                        INFO_LefttTrigger_Image.Visibility = Visibility.Visible;
                        INFO_RightTrigger_Image.Visibility = Visibility.Visible;
                        INFO_LeftTriggerINFO.Visibility = Visibility.Visible;
                        Canvas.SetLeft(INFO_RightTriggerINFO, 1659 + 20);
                        INFO_RightTriggerINFO.Visibility = Visibility.Visible;
                        break;
                    case 1:
                        INFO_LefttTrigger_Image_STALKER2.Visibility = Visibility.Visible;
                        INFO_RightTrigger_Image_STALKER2.Visibility = Visibility.Visible;
                        INFO_LeftTriggerINFO.Visibility = Visibility.Visible;
                        Canvas.SetLeft(INFO_RightTriggerINFO, 1659 + 31);
                        INFO_RightTriggerINFO.Visibility = Visibility.Visible;
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Collapses the trigger overlays; for version 1 it also sets the right text to x = 1690,
        /// the same position the enter handler uses for that version.
        /// </summary>
        private void INFO_Trigger_Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                switch (DataCenter._MainWindow.Device_GamePad_GC300W.DeviceVersion)
                {
                    case 0:
                        INFO_LefttTrigger_Image.Visibility = Visibility.Collapsed;
                        INFO_RightTrigger_Image.Visibility = Visibility.Collapsed;
                        INFO_LeftTriggerINFO.Visibility = Visibility.Collapsed;
                        INFO_RightTriggerINFO.Visibility = Visibility.Collapsed;
                        break;
                    case 1:
                        INFO_LefttTrigger_Image_STALKER2.Visibility = Visibility.Collapsed;
                        INFO_RightTrigger_Image_STALKER2.Visibility = Visibility.Collapsed;
                        INFO_LeftTriggerINFO.Visibility = Visibility.Collapsed;
                        Canvas.SetLeft(INFO_RightTriggerINFO, 1659 + 31);
                        INFO_RightTriggerINFO.Visibility = Visibility.Collapsed;
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Shows both impulse trigger and both impulse motor images for the device version,
        /// together with their four shared text elements.
        /// </summary>
        private void INFO_Impulse_Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                switch (DataCenter._MainWindow.Device_GamePad_GC300W.DeviceVersion)
                {
                    case 0:
                        INFO_LeftImpulseTrigger_Image.Visibility = Visibility.Visible;
                        INFO_RightImpulseTrigger_Image.Visibility = Visibility.Visible;
                        INFO_LeftImpulseMotor_Image.Visibility = Visibility.Visible;
                        INFO_RightImpulseMotor_Image.Visibility = Visibility.Visible;
                        INFO_RightImpulseTriggerINFO.Visibility = Visibility.Visible;
                        INFO_LeftImpulseTriggerINFO.Visibility = Visibility.Visible;
                        INFO_RightImpulseMotorINFO.Visibility = Visibility.Visible;
                        INFO_LeftImpulseMotorINFO.Visibility = Visibility.Visible;
                        break;
                    case 1:
                        INFO_LeftImpulseTrigger_Image_STALKER2.Visibility = Visibility.Visible;
                        INFO_RightImpulseTrigger_Image_STALKER2.Visibility = Visibility.Visible;
                        INFO_LeftImpulseMotor_Image_STALKER2.Visibility = Visibility.Visible;
                        INFO_RightImpulseMotor_Image_STALKER2.Visibility = Visibility.Visible;
                        INFO_RightImpulseTriggerINFO.Visibility = Visibility.Visible;
                        INFO_LeftImpulseTriggerINFO.Visibility = Visibility.Visible;
                        INFO_RightImpulseMotorINFO.Visibility = Visibility.Visible;
                        INFO_LeftImpulseMotorINFO.Visibility = Visibility.Visible;
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Collapses the same eight elements the impulse mouse-enter handler shows for that
        /// version.
        /// </summary>
        private void INFO_Impulse_Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                switch (DataCenter._MainWindow.Device_GamePad_GC300W.DeviceVersion)
                {
                    case 0:
                        INFO_LeftImpulseTrigger_Image.Visibility = Visibility.Collapsed;
                        INFO_RightImpulseTrigger_Image.Visibility = Visibility.Collapsed;
                        INFO_LeftImpulseMotor_Image.Visibility = Visibility.Collapsed;
                        INFO_RightImpulseMotor_Image.Visibility = Visibility.Collapsed;
                        INFO_RightImpulseTriggerINFO.Visibility = Visibility.Collapsed;
                        INFO_LeftImpulseTriggerINFO.Visibility = Visibility.Collapsed;
                        INFO_RightImpulseMotorINFO.Visibility = Visibility.Collapsed;
                        INFO_LeftImpulseMotorINFO.Visibility = Visibility.Collapsed;
                        break;
                    case 1:
                        INFO_LeftImpulseTrigger_Image_STALKER2.Visibility = Visibility.Collapsed;
                        INFO_RightImpulseTrigger_Image_STALKER2.Visibility = Visibility.Collapsed;
                        INFO_LeftImpulseMotor_Image_STALKER2.Visibility = Visibility.Collapsed;
                        INFO_RightImpulseMotor_Image_STALKER2.Visibility = Visibility.Collapsed;
                        INFO_RightImpulseTriggerINFO.Visibility = Visibility.Collapsed;
                        INFO_LeftImpulseTriggerINFO.Visibility = Visibility.Collapsed;
                        INFO_RightImpulseMotorINFO.Visibility = Visibility.Collapsed;
                        INFO_LeftImpulseMotorINFO.Visibility = Visibility.Collapsed;
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Unlike the other hover handlers there is no try/catch here, so an exception while
        /// reading DeviceVersion reaches the caller.
        /// </summary>
        private void INFO_Mapping_Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            switch (DataCenter._MainWindow.Device_GamePad_GC300W.DeviceVersion)
            {
                case 0:
                    INFO_Mapping_Image.Visibility = Visibility.Visible;
                    INFO_MappingINFO.Visibility = Visibility.Visible;
                    // The mapping text is placed at x = 1860 for version 0 and 1880 for version 1,
                    // matching the image set chosen in each case.
                    Canvas.SetLeft(INFO_MappingINFO, 1860 + 0);
                    break;
                case 1:
                    INFO_Mapping_Image_STALKER2.Visibility = Visibility.Visible;
                    INFO_MappingINFO.Visibility = Visibility.Visible;
                    Canvas.SetLeft(INFO_MappingINFO, 1860 + 20);
                    break;
            }
        }

        /// <summary>
        /// Collapses the mapping image for the current version and the shared mapping text; the
        /// text's position is left as the enter handler set it.
        /// </summary>
        private void INFO_Mapping_Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            switch (DataCenter._MainWindow.Device_GamePad_GC300W.DeviceVersion)
            {
                case 0:
                    INFO_Mapping_Image.Visibility = Visibility.Collapsed;
                    INFO_MappingINFO.Visibility = Visibility.Collapsed;
                    break;
                case 1:
                    INFO_Mapping_Image_STALKER2.Visibility = Visibility.Collapsed;
                    INFO_MappingINFO.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// Opens the stick test dialog with cleared test circles and the initial hint, then starts
        /// a timer and listens for gamepads being connected or removed.
        /// </summary>
        private void INFO_Testing_Button_Click(object sender, RoutedEventArgs e)
        {
            TestCircle_Left.Clear();
            TestCircle_Right.Clear();
            Gamepad_Warn.Visibility = Visibility.Collapsed;
            TEST_Hint.Visibility = Visibility.Visible;
            TEST_Hint_Failed.Visibility = Visibility.Collapsed;
            // A new timer is created on every click and stored in the same field, so the cancel
            // handler can only stop the most recent one.
            dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Start();
            // These are static events on Windows.Gaming.Input.Gamepad, so the handlers stay
            // attached until the cancel handler removes them; each click adds one more
            // subscription of each.
            Windows.Gaming.Input.Gamepad.GamepadAdded += Gamepad_GamepadAdded;
            Windows.Gaming.Input.Gamepad.GamepadRemoved += Gamepad_GamepadRemoved;
            Test_Canvas.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Closes the test dialog by stopping the timer and detaching the gamepad events; it needs
        /// the timer the testing handler created, otherwise dispatcherTimer is null.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            dispatcherTimer.Stop();
            Windows.Gaming.Input.Gamepad.GamepadAdded -= Gamepad_GamepadAdded;
            Windows.Gaming.Input.Gamepad.GamepadRemoved -= Gamepad_GamepadRemoved;
            Test_Canvas.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Resets only the visible test state: the circles and hints go back to their starting
        /// state, while the timer and the gamepad subscriptions keep running, so the test
        /// continues.
        /// </summary>
        private void Button_Retry_Click(object sender, RoutedEventArgs e)
        {
            TestCircle_Left.Clear();
            TestCircle_Right.Clear();
            Gamepad_Warn.Visibility = Visibility.Collapsed;
            TEST_Hint.Visibility = Visibility.Visible;
            TEST_Hint_Failed.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Hides the manual calibration dialog, aborts the status polling thread if one exists,
        /// then starts a new battery-reading thread on the main window to replace the one the
        /// calibrate handler aborted.
        /// </summary>
        private void Manual_Calibration_Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Manual_Calibration_Canvas.Visibility = Visibility.Collapsed;
            try
            {
                // The field is set to null after aborting, so a second cancel skips the abort; an
                // exception from Abort is swallowed.
                if (Calibration_Status_Thread != null)
                {
                    Calibration_Status_Thread.Abort();
                    Calibration_Status_Thread = null;
                }
            }
            catch { }


            // A new Thread object is created each time; IsBackground lets the process exit without
            // waiting for it.
            try //校正完成更新電量
            {
                DataCenter._MainWindow.Thread_BatteryTimer_GamePadProWireless = new Thread(DataCenter._MainWindow.GamePad_Wireless_BatteryReadInput);
                DataCenter._MainWindow.Thread_BatteryTimer_GamePadProWireless.IsBackground = true;
                DataCenter._MainWindow.Thread_BatteryTimer_GamePadProWireless.Start();
            }
            catch { }
        }

        /// <summary>
        /// Starts or stops the spinning animations of the two calibration stick images according to
        /// the calibration canvas's visibility; Hidden matches neither branch and changes nothing.
        /// </summary>
        private void Manual_Calibration_Gamepad_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            #region if (Manual_Calibration_Canvas.Visibility == Visibility.Collapsed)
            // The stop branch is guarded only by the left storyboard; both storyboards are set
            // together in the visible branch, so the right one is expected to be non-null whenever
            // the left one is.
            if (Manual_Calibration_Canvas.Visibility == Visibility.Collapsed)
            {
                // Stop and Remove are called for each element before the fields are cleared, and
                // both stick images are disabled while the dialog is closed.
                if (Manual_Calibration_storyboard_Left != null)
                {
                    Manual_Calibration_storyboard_Left.Stop((FrameworkElement)this.Manual_Calibration_Gamepad_Left);
                    Manual_Calibration_storyboard_Left.Remove((FrameworkElement)this.Manual_Calibration_Gamepad_Left);
                    Manual_Calibration_storyboard_Left = null;

                    Manual_Calibration_storyboard_Right.Stop((FrameworkElement)this.Manual_Calibration_Gamepad_Right);
                    Manual_Calibration_storyboard_Right.Remove((FrameworkElement)this.Manual_Calibration_Gamepad_Right);
                    Manual_Calibration_storyboard_Right = null;

                    Manual_Calibration_Gamepad_Left.IsEnabled = false;
                    Manual_Calibration_Gamepad_Right.IsEnabled = false;
                }
            }
            #endregion
            #region else if (Manual_Calibration_Canvas.Visibility == Visibility.Visible)
            else if (Manual_Calibration_Canvas.Visibility == Visibility.Visible)
            {
                // Both fields get the result of the same resource lookup, and Begin is called once
                // per target element, so each stick image runs the spin animation.
                Manual_Calibration_storyboard_Left = (Storyboard)this.FindResource("Calibration_Circle_SpinStoryboard");
                Manual_Calibration_storyboard_Left.Begin((FrameworkElement)this.Manual_Calibration_Gamepad_Left);

                // If the resource is missing, FindResource throws rather than returning null.
                Manual_Calibration_storyboard_Right = (Storyboard)this.FindResource("Calibration_Circle_SpinStoryboard");
                Manual_Calibration_storyboard_Right.Begin((FrameworkElement)this.Manual_Calibration_Gamepad_Right);

                Manual_Calibration_Gamepad_Left.IsEnabled = true;
                Manual_Calibration_Gamepad_Right.IsEnabled = true;
            }
            #endregion
        }

        /// <summary>
        /// Closes the calibration-failed dialog and, like the manual cancel handler, starts a new
        /// battery-reading thread.
        /// </summary>
        private void Manual_Calibration_Button_Fail_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Manual_Calibration_Fail_Canvas.Visibility = Visibility.Collapsed;

            try //校正失敗更新電量
            {
                DataCenter._MainWindow.Thread_BatteryTimer_GamePadProWireless = new Thread(DataCenter._MainWindow.GamePad_Wireless_BatteryReadInput);
                DataCenter._MainWindow.Thread_BatteryTimer_GamePadProWireless.IsBackground = true;
                DataCenter._MainWindow.Thread_BatteryTimer_GamePadProWireless.Start();
            }
            catch { }
        }

        /// <summary>
        /// Starts manual stick calibration: stops battery reading, resets the device's calibration
        /// status, tells the device to calibrate, starts polling its status and opens the
        /// calibration dialog.
        /// </summary>
        private void INFO_Calibrate_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The battery thread is aborted only if it exists and is still alive; any
                // exception is swallowed so calibration goes ahead either way.
                if (DataCenter._MainWindow.Thread_BatteryTimer_GamePadProWireless != null && DataCenter._MainWindow.Thread_BatteryTimer_GamePadProWireless.IsAlive == true)
                {
                    DataCenter._MainWindow.Thread_BatteryTimer_GamePadProWireless.Abort();
                }
            }
            catch { }

            //手動搖桿校正
            DataCenter._MainWindow.Device_GamePad_GC300W.Calibration_Status = 0;
            // Calibration_Status is set to 0 on the line above before this call, so the polling
            // loop's condition is already true when the thread starts.
            DataCenter._MainWindow.Device_GamePad_GC300W.Calibration(true);

            try
            {
                // The thread is not marked as background, so it keeps the process running until
                // its loop ends or it is aborted; a failure to start is logged, and the dialog is
                // still shown.
                Calibration_Status_Thread = new Thread(new ThreadStart(GetCalibrationStatus));
                Calibration_Status_Thread.Start();
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("ThreadStart(GetCalibrationStatus)", ex.Message);
            }

            // The flag is set and then cleared on the same thread with nothing running in between
            // here, so it ends false and the checkbox handlers act on later changes.
            GetAutoCalibration = true;
            GetAutoCalibration = false;
            #region 手動校正介面出現
            // Shown last, after the device command and the polling thread are started.
            Manual_Calibration_Canvas.Visibility = Visibility.Visible;
            #endregion
        }
        /// <summary>
        /// Runs on the polling thread and calls GetCalibration_STATUS once a second while
        /// Calibration_Status is 0 or 1; for example 0, then 1, then 2 gives two polls and the
        /// thread ends at 2.
        /// </summary>
        private void GetCalibrationStatus()
        {
            try
            {
                // The loop ends only when Calibration_Status becomes a value other than 0 or 1, or
                // when the cancel handler aborts the thread.
                while (DataCenter._MainWindow.Device_GamePad_GC300W.Calibration_Status == 0 || DataCenter._MainWindow.Device_GamePad_GC300W.Calibration_Status == 1)
                {
                    DataCenter._MainWindow.Device_GamePad_GC300W.GetCalibration_STATUS();
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                // A thread abort from the cancel handler also reaches this catch, so it is logged
                // like any other error.
                DataCenter._MainWindow.ErrorLogMessagePrint("GetCalibrationStatus", ex.Message);
            }
        }
        /// <summary>
        /// Closes the auto-calibration confirmation without calling the device, so the checkbox
        /// remains checked as the user left it.
        /// </summary>
        private void Auto_Calibration_Cancel_Click(object sender, RoutedEventArgs e)
        {
            //自動搖桿校正

            Auto_Calibration_Canvas.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Turns auto-calibration on in the device only after the user confirms, then closes the
        /// confirmation canvas.
        /// </summary>
        private void Auto_Calibration_OK_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_GamePad_GC300W.AutoCalibration(true);
            Auto_Calibration_Canvas.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Checking the box does not change the device directly; it opens the confirmation canvas,
        /// and the device call happens in the OK handler. While GetAutoCalibration is true the
        /// change is ignored.
        /// </summary>
        private void INFO_AutoCalibration_Checkbox_Checked(object sender, RoutedEventArgs e)
        {
            if (GetAutoCalibration == false)
            {
                Auto_Calibration_Canvas.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Unchecking turns auto-calibration off in the device right away, with no confirmation,
        /// unless GetAutoCalibration is true.
        /// </summary>
        private void INFO_AutoCalibration_Checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (GetAutoCalibration == false)
            {
                DataCenter._MainWindow.Device_GamePad_GC300W.AutoCalibration(false);
            }
        }

        /// <summary>
        /// Runs the manual calibration again from the failure dialog with the same steps as the
        /// calibrate button, except that the battery thread is not aborted here and
        /// GetAutoCalibration is not changed.
        /// </summary>
        private void Manual_Calibration_Button_Fail_Retry_Click(object sender, RoutedEventArgs e)
        {
            //校正失敗時
            Manual_Calibration_Fail_Canvas.Visibility = Visibility.Collapsed;

            // The status is reset before Calibration(true) so the new polling thread does not exit
            // at once on the previous result; the field now holds only the new thread.
            DataCenter._MainWindow.Device_GamePad_GC300W.Calibration_Status = 0;
            DataCenter._MainWindow.Device_GamePad_GC300W.Calibration(true);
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
    }
}
