/*
 * Runs an endless background loop that previews hardware-monitor screens on this control, one of
 * 27 slots per pass. It posts all UI work to the WPF dispatcher, then polls shared flags until
 * that work has run. Each slot is tied to one checkbox: an unchecked slot is passed over at once,
 * and a checked one stays on screen for three seconds. Design index 4 builds the screen from
 * layered images under BasePath (background, title, four digits, unit), while every other design
 * shows one pre-rendered image from the program-data folder. The current direction decides which
 * preview image and which file set are used.
 */
using CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.TextFormatting;
using Windows.UI.Xaml.Controls;
using System.IO.Compression;
using Panel = System.Windows.Controls.Panel;
using UserControl = System.Windows.Controls.UserControl;
using System.Timers;
using Application = System.Windows.Application;
using FontFamily = System.Windows.Media.FontFamily;
using Size = System.Windows.Size;
using MessageBox = System.Windows.MessageBox;
using Brushes = System.Windows.Media.Brushes;

namespace UC_Mystic_Light
{
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Never returns, because the loop has no exit, so the caller must give it a thread of its
        /// own. It must not run on the dispatcher thread. The wait at the bottom spins until a
        /// queued dispatcher action clears bWait, and that action could never run while the same
        /// thread sits in this loop. Every checkbox read and every change to an image source
        /// happens inside dispatcher actions, since WPF elements may only be touched from the
        /// thread that owns them.
        /// </summary>
        private void ShowMonitorImg()
        {
            // Current slot, 0 to 26. It is declared outside the loop, and every queued action
            // captures this one variable, so each action reads Index when it runs, not when it is
            // queued. That is correct only because Index advances after the wait confirms the
            // pass's last action has run. Moving the increment above the wait would make actions
            // load the next slot's files. Index also survives page switches, so coming back to the
            // monitor page resumes where the cycle stopped.
            int Index = 0;
            // Decides whether the current slot is held for three seconds. It is reset to true at
            // the start of each monitored pass, and the slot's action sets it to false when the
            // slot's checkbox is unchecked, so the loop moves straight on. For example, with only
            // slot 5 checked, slots 6 to 26 and 0 to 4 each pass by after just the wait for their
            // action, and then slot 5 holds for three seconds.
            bool bSleep = true;
            // Set to true before any action of a pass is queued, and cleared on the dispatcher
            // thread by the last action of that pass, which the loop polls for. It is the only
            // handshake between the two threads. Every path through a pass that reaches the wait
            // must queue an action that clears it, or the loop stays in that wait.
            bool bWait = true;
            // Queues a horizontal slot's action with BeginInvoke at the default priority. bWait is
            // cleared as the action's last step, after every image for the slot has been set, or
            // after a missing or locked image threw, so the loop moves on only once this slot's
            // action has run.
            Action<Action> postSlot = body => Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The body settles bSleep before the finally clears bWait, so by the time the loop
                // leaves its wait, the hold decision for the slot is in place. If a file open
                // throws after the checkbox check passed, bSleep stays true and the slot still
                // holds for three seconds, showing whatever images were set before the throw.
                try { body(); } finally { bWait = false; }
            }));

            // Each pass handles one slot: choose the design and orientation, queue the UI actions,
            // wait for them, hold if needed, then advance Index. Two early exits skip the rest of
            // a pass with continue: the page check below and the missing-background check in the
            // layered branch. Both sleep three seconds first and leave Index unchanged.
            while (true)
            {
                // While another page is shown, the loop only idles in three-second steps. It
                // queues nothing and leaves the preview images and Index as they were, so a switch
                // back to the monitor page can take up to three seconds to be noticed.
                if (CurrentLCDPage != LCDPage.HW_Monitor)
                {
                    // The flags keep their values during this idle wait; the next monitored pass
                    // resets both before queueing anything.
                    Thread.Sleep(3000);
                    continue;
                }
                // Both flags are reset on every pass: bSleep may still be false from a skipped
                // slot, and bWait was cleared by the previous pass's action. The reset must come
                // before any action is queued. Otherwise an action could clear bWait and then have
                // its result overwritten by this reset, leaving the loop waiting for an action
                // that has already run.
                bSleep = true;
                bWait = true;
                // Built fresh on each pass, so a change of design or orientation shows up on the
                // next slot. The variable is declared inside the loop, so each pass's actions
                // capture their own copy. It is only a prefix: the design part, then "h_" or "v_",
                // then the two-digit file number are appended below. For example, design 0 at
                // direction 1 with Index 0 gives a name ending in "rainbow_h_01.png".
                string img_resource = DataCenter.PlatformInfo.Path_ProgramData +
                    @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\HW Monitor S\coreliquid_s_hwmonitor_";
                // Design 2 selects "other01_" and design 3 selects "other02_". Every other value,
                // including 0, 1 and 4, falls to "rainbow_". Design 4 never reads this prefix,
                // because the check below sends it to the layered branch.
                switch (CurrentHWDesignIndex)
                {
                    case 2:
                        img_resource += "other01_";
                        break;
                    case 3:
                        img_resource += "other02_";
                        break;
                    default:
                        img_resource += "rainbow_";
                        break;
                }

                // There are two display modes. Any design other than 4 swaps one whole image per
                // slot into a preview image. Design 4 draws a background and places title, digit
                // and unit images on top of it. The single-image mode must first clear what the
                // layered mode leaves behind, which is the job of the next queued action.
                if (CurrentHWDesignIndex != 4)
                {
                    // Clears the overlay parts (title, digits, point, unit) and makes the
                    // rectangle fill transparent, so nothing from an earlier design 4 pass shows
                    // through. This action does not touch bWait; the image action queued after it
                    // does. Both go in at the same dispatcher priority and run in order, so when
                    // the wait ends this clear has run too. The preview images themselves are not
                    // cleared, so a skipped slot leaves the last shown image in place.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        HardwareMonitor_Rect.Fill = Brushes.Transparent;
                        HardwareMonitor_title.Source = null;
                        HardwareMonitor_1.Source = null;
                        HardwareMonitor_point.Source = null;
                        HardwareMonitor_2.Source = null;
                        HardwareMonitor_3.Source = null;
                        HardwareMonitor_4.Source = null;
                        HardwareMonitor_unit.Source = null;
                    }));
                    // Directions 1 and 3 use the "h_" file set and LCD_previewH. Every other
                    // value, including 0 and 2, falls to the default and uses "v_" with
                    // LCD_previewV. Only the preview for the chosen orientation is updated; the
                    // other one keeps its last image.
                    switch (Panel_DirectionSetting.CurrentDirection)
                    {
                        case 1:
                        case 3:
                            {
                                // For example, design 3 at direction 3 gives a prefix ending in
                                // "other02_h_", and slot 9 then loads "other02_h_10.png".
                                img_resource += "h_";
                                // Maps slot n to file number n + 1, written with two digits: Index
                                // 0 loads "01.png" and Index 26 loads "27.png". Slots 0 to 10
                                // follow the temperature checkboxes, 11 to 21 the fan and flow
                                // checkboxes, 22 and 23 the voltage checkboxes, and 24 to 26 the
                                // status checkboxes. The vertical switch and the layered switch
                                // below use the same order, so a change to one slot must be made
                                // in all three.
                                switch (Index)
                                {
                                    case 0:
                                        // Every case has the same shape. One dispatcher action
                                        // reads its checkbox on the UI thread, then either sets
                                        // the preview image or clears bSleep, and clears bWait
                                        // last. IsChecked is a nullable bool, so comparing it with
                                        // true treats an indeterminate (null) state the same as
                                        // unchecked.
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_CPU_CORE.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "01.png"));
                                            else
                                                bSleep = false;
                                            // Cleared only after the image assignment, so the loop
                                            // cannot advance Index while this action still needs
                                            // the slot.
                                            bWait = false;
                                        }));
                                        break;
                                    case 1:
                                        // Slot 1 follows ckbTemperature_CPU_Socket and loads
                                        // "02.png". The checkbox is read when the action runs, so
                                        // a checkbox toggled after queueing but before the
                                        // dispatcher reaches the action still decides this pass.
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_CPU_Socket.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "02.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 2:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_System.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "03.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 3:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_MOS.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "04.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 4:
                                        // Slot 4 follows ckbTemperature_PCH and loads "05.png". If
                                        // it is unchecked, the slot 3 image, or whichever checked
                                        // slot came last, stays visible while the loop moves on.
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_PCH.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "05.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 5:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_PCIE1.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "06.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 6:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_PCIE2.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "07.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 7:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_M21.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "08.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 8:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_M23.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "09.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 9:
                                        // Slot 9 loads "10.png", the first file number with two
                                        // significant digits. The slot-to-number rule is the same
                                        // as for single-digit slots: always Index + 1, zero-padded
                                        // to two places.
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_TSEN1.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "10.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 10:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_TSEN2.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "11.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 11:
                                        // Slot 11 begins the fan-speed group and loads "12.png".
                                        // In this mode it differs from the temperature slots only
                                        // in its checkbox and file number; the groups diverge only
                                        // in the layered mode, where each group gets its own unit
                                        // image.
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_CPU.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "12.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 12:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_PUMP.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "13.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 13:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_System1.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "14.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 14:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_System2.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "15.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 15:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_System3.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "16.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 16:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_System4.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "17.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 17:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_System5.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "18.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 18:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_System6.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "19.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 19:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_System7.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "20.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 20:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_System8.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "21.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 21:
                                        // Slot 21 follows ckbFanSpeed_WFLOW and loads "22.png". It
                                        // is the last slot tied to a fan or flow checkbox before
                                        // the two voltage slots.
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_WFLOW.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "22.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 22:
                                        // Slots 22 and 23 follow the voltage checkboxes and load
                                        // "23.png" and "24.png".
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbVoltage_CPU.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "23.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 23:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbVoltage_DDR.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "24.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 24:
                                        // Slots 24 to 26 follow the status checkboxes. In this
                                        // mode they are handled exactly like the other slots; only
                                        // the layered mode treats them differently, with no digits
                                        // and no unit.
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbHMStatus_CPU.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "25.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 25:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbHMStatus_DDR.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "26.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 26:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbHMStatus_GPU.IsChecked == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "27.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                }
                                break;
                            }
                        // The default covers directions 0 and 2 and any value outside 0 to 3, so
                        // an unexpected direction still shows the vertical set rather than
                        // nothing.
                        default:
                            {
                                // For example, design 2 at direction 0 gives a prefix ending in
                                // "other01_v_", and slot 0 then loads "other01_v_01.png".
                                img_resource += "v_";
                                // Matches the horizontal switch case for case, with LCD_previewV
                                // as the target, so the slot-to-checkbox and slot-to-file rules
                                // given there hold here as well.
                                switch (Index)
                                {
                                    case 0:
                                        // As in the horizontal set, this action is queued behind
                                        // the clearing action, and the loop waits only for this
                                        // one.
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_CPU_CORE.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "01.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 1:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_CPU_Socket.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "02.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 2:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_System.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "03.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 3:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_MOS.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "04.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 4:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_PCH.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "05.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 5:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_PCIE1.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "06.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 6:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_PCIE2.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "07.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 7:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_M21.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "08.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 8:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_M23.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "09.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 9:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_TSEN1.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "10.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 10:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbTemperature_TSEN2.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "11.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 11:
                                        // From here to slot 21, the fan and flow checkboxes decide
                                        // which vertical files from "12.png" to "22.png" are
                                        // shown.
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_CPU.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "12.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 12:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_PUMP.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "13.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 13:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_System1.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "14.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 14:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_System2.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "15.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 15:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_System3.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "16.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 16:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_System4.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "17.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 17:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_System5.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "18.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 18:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_System6.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "19.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 19:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_System7.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "20.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 20:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_System8.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "21.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 21:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_WFLOW.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "22.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 22:
                                        // Voltage slots 22 and 23 load "23.png" and "24.png", the
                                        // same numbering as in the horizontal set.
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbVoltage_CPU.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "23.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 23:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbVoltage_DDR.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "24.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 24:
                                        // Status slots 24 to 26 close the cycle here. After slot
                                        // 26 the increment at the end of the loop wraps back to
                                        // slot 0.
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbHMStatus_CPU.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "25.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 25:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbHMStatus_DDR.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "26.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                    case 26:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbHMStatus_GPU.IsChecked == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "27.png"));
                                            else
                                                bSleep = false;
                                            bWait = false;
                                        }));
                                        break;
                                }
                                break;
                            }
                    }
                }
                else
                {
                    // Both background files must exist whatever the direction is. If either is
                    // missing, the pass waits three seconds and is abandoned before Index is
                    // advanced, so the cycle stays on the same slot until the file is present.
                    if (!System.IO.File.Exists(BasePath + @"\LCD\HWMonitor\background\" + "M0-S0-V-R6.png") ||
                        !System.IO.File.Exists(BasePath + @"\LCD\HWMonitor\background\" + "M0-S0-V-R7.png"))
                    {
                        Thread.Sleep(3000);
                        // No dispatcher action has been queued on this path, so the pass must skip
                        // the wait below. Reaching it with bWait still true and nothing queued to
                        // clear it would keep the loop in that wait forever.
                        continue;
                    }

                    // These values lay out the overlay in the preview's coordinates. margX and
                    // margY place the panel, offset4 and offset1 the title, offset0 and offset2
                    // the first digit, and offset3 the unit row. The float literals are widened to
                    // double. Every branch of the switch below, including the default, replaces
                    // all seven values, so these zeros are never used for layout.
                    double margX = 0.0f;
                    double margY = 0.0f;
                    double offset0 = 0.0f;
                    double offset4 = 0.0f;
                    double offset1 = 0.0f;
                    double offset2 = 0.0f;
                    double offset3 = 0.0f;

                    // Directions 0 and 2 share one set of offsets, and directions 1 and 3 share
                    // another, with direction 1 reached through the default. Each direction has
                    // its own panel origin. Any direction outside 0 to 3 also takes the default
                    // origin (165, 985) and the direction 3 offsets.
                    switch (Panel_DirectionSetting.CurrentDirection)
                    {
                        case 2:
                            // Direction 2 worked through: title at (300 + 31.725, 910 + 115.7) =
                            // (331.725, 1025.7), first digit at (342.3, 1136.775), unit at
                            // (331.725, 1229).
                            margX = 300;
                            margY = 910;
                            offset0 = 42.3;
                            offset1 = 115.7;
                            offset2 = 226.775;
                            offset3 = 319;
                            offset4 = 31.725;
                            break;
                        case 3:
                            // Direction 3 worked through: title at (225 + 125.725, 963 + 21.7) =
                            // (350.725, 984.7), first digit at (361.3, 1093), unit at (350.725,
                            // 1188).
                            margX = 225;
                            margY = 963;
                            offset0 = 136.3;
                            offset4 = 125.725;
                            offset1 = 21.7;
                            offset2 = 130;
                            offset3 = 225;
                            break;
                        case 0:
                            // Direction 0 uses the same offsets as direction 2 from origin (278,
                            // 850): title at (309.725, 965.7), first digit at (320.3, 1076.775),
                            // unit at (309.725, 1169).
                            margX = 278;
                            margY = 850;
                            offset0 = 42.3;
                            offset4 = 31.725;
                            offset1 = 115.7;
                            offset2 = 226.775;
                            offset3 = 319;
                            break;
                        default:
                            // Direction 1 and every unknown value use origin (165, 985) with the
                            // direction 3 offsets. That gives the title at (290.725, 1006.7), the
                            // first digit at (301.3, 1115) and the unit at (290.725, 1210).
                            margX = 165;
                            margY = 985;

                            offset0 = 136.3;
                            offset4 = 125.725;
                            offset1 = 21.7;
                            offset2 = 130;
                            offset3 = 225;
                            break;
                    }

                    // The first of two actions queued per layered pass. It sets the background,
                    // moves and hides the overlay, and preloads the digits. It leaves bWait alone;
                    // the slot action queued after it through postSlot clears it, and equal
                    // priority keeps the two in order, so the wait covers both. The margin values
                    // are locals of this pass and reach the action as captured. CurrentDirection
                    // is read again when the action runs, to pick the background file.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        FileStream fileStream;
                        // Directions 1 and 3 take R7 and all others take R6, the same pair of
                        // files whose presence was checked before this pass went on.
                        switch (Panel_DirectionSetting.CurrentDirection)
                        {
                            case 1:
                            case 3:
                                fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\background\" + "M0-S0-V-R7.png", FileMode.Open);
                                break;
                            default:
                                fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\background\" + "M0-S0-V-R6.png", FileMode.Open);
                                break;
                        }
                        var stream = new BitmapImage();
                        stream.BeginInit();
                        // OnLoad makes EndInit read and decode the whole stream, which is what
                        // lets the FileStream be closed right after. Without it, decoding could be
                        // delayed until after the stream is closed. With it, the image keeps no
                        // hold on the file while it is shown.
                        stream.CacheOption = BitmapCacheOption.OnLoad;
                        stream.StreamSource = fileStream;
                        stream.EndInit();
                        // One decoded image feeds both previews, so the background appears in
                        // whichever orientation's preview is in use without a second file read.
                        LCD_previewH.Source = stream;
                        LCD_previewV.Source = stream;
                        fileStream.Close();

                        // Title and unit share the x position margX + offset4, so they stay
                        // left-aligned with each other; only their y values differ.
                        HardwareMonitor_title.Margin = new Thickness(margX + offset4, margY + offset1, 0, 0);
                        // The four digits sit on one row at y = margY + offset2 and step right by
                        // 49.4 each. With direction 2 they land at x = 342.3, 391.7, 441.1 and
                        // 490.5.
                        HardwareMonitor_1.Margin = new Thickness(margX + offset0, margY + offset2, 0, 0);
                        HardwareMonitor_2.Margin = new Thickness(margX + offset0 + 49.4, margY + offset2, 0, 0);
                        HardwareMonitor_3.Margin = new Thickness(margX + offset0 + 98.8, margY + offset2, 0, 0);
                        HardwareMonitor_4.Margin = new Thickness(margX + offset0 + 148.2, margY + offset2, 0, 0);
                        HardwareMonitor_unit.Margin = new Thickness(margX + offset4, margY + offset3, 0, 0);

                        // Digits start hidden on every pass. The slot actions for 0 to 23 make
                        // them visible again only when the slot's checkbox is checked. Slots 24 to
                        // 26 never do, so status slots show no digits.
                        HardwareMonitor_1.Visibility = Visibility.Hidden;
                        HardwareMonitor_2.Visibility = Visibility.Hidden;
                        HardwareMonitor_3.Visibility = Visibility.Hidden;
                        HardwareMonitor_4.Visibility = Visibility.Hidden;

                        // This switch reads Index when the action runs, like the slot action
                        // queued after it, so both act on the same slot. Status slots 24 to 26
                        // clear the digit and unit sources outright, so nothing from an earlier
                        // value slot lingers behind them.
                        switch (Index)
                        {
                            case 24:
                            case 25:
                            case 26:
                                HardwareMonitor_1.Source = null;
                                HardwareMonitor_2.Source = null;
                                HardwareMonitor_3.Source = null;
                                HardwareMonitor_4.Source = null;
                                HardwareMonitor_unit.Source = null;
                                break;
                            default:
                                // Each of the four digits opens, decodes and closes the same file
                                // on its own, so each Image gets a separate BitmapImage. This
                                // happens even for unchecked slots 0 to 23, but the digits stay
                                // hidden unless the slot action makes them visible.
                                fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\number\9\" + "M0-S1-O-R009.png", FileMode.Open);
                                stream = new BitmapImage();
                                stream.BeginInit();
                                stream.CacheOption = BitmapCacheOption.OnLoad;
                                stream.StreamSource = fileStream;
                                stream.EndInit();
                                HardwareMonitor_1.Source = stream;
                                fileStream.Close();

                                fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\number\9\" + "M0-S1-O-R009.png", FileMode.Open);
                                stream = new BitmapImage();
                                stream.BeginInit();
                                stream.CacheOption = BitmapCacheOption.OnLoad;
                                stream.StreamSource = fileStream;
                                stream.EndInit();
                                HardwareMonitor_2.Source = stream;
                                fileStream.Close();

                                fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\number\9\" + "M0-S1-O-R009.png", FileMode.Open);
                                stream = new BitmapImage();
                                stream.BeginInit();
                                stream.CacheOption = BitmapCacheOption.OnLoad;
                                stream.StreamSource = fileStream;
                                stream.EndInit();
                                HardwareMonitor_3.Source = stream;
                                fileStream.Close();

                                fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\number\9\" + "M0-S1-O-R009.png", FileMode.Open);
                                stream = new BitmapImage();
                                stream.BeginInit();
                                stream.CacheOption = BitmapCacheOption.OnLoad;
                                stream.StreamSource = fileStream;
                                stream.EndInit();
                                HardwareMonitor_4.Source = stream;
                                fileStream.Close();
                                break;
                        }
                    }));
                    // The second action of the pass, queued through postSlot. A checked slot from
                    // 0 to 23 shows the digits, then loads a title for that slot and a unit image.
                    // Slots 24 to 26 load only the title. Units by slot: 0 to 10 use unit\C, 11 to
                    // 20 use unit\RPM, 21 uses unit\LM, and 22 and 23 use unit\V. An unchecked
                    // slot changes no images and only clears bSleep.
                    switch (Index)
                    {
                        case 0:
                            postSlot(() =>
                            {
                                if (ckbTemperature_CPU_CORE.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    // The title path rule used by every slot is folder
                                    // title\{Index}, then "M0-S1-O-R0" followed by Index + 11 in
                                    // two digits. For Index 0 that is title\0\M0-S1-O-R011.png.
                                    // Index is read as this action runs, which the loop's wait
                                    // keeps equal to the slot chosen above.
                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    // Slots 0 to 10 all use this same unit file from unit\C, and
                                    // it is reopened and decoded each time one of them comes up.
                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\" + @"M0-S1-O-R041.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 1:
                            postSlot(() =>
                            {
                                if (ckbTemperature_CPU_Socket.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    // Index 1 resolves to title\1\M0-S1-O-R012.png. The unit is
                                    // the same as for slot 0.
                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\" + @"M0-S1-O-R041.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 2:
                            postSlot(() =>
                            {
                                if (ckbTemperature_System.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\" + @"M0-S1-O-R041.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 3:
                            postSlot(() =>
                            {
                                if (ckbTemperature_MOS.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\" + @"M0-S1-O-R041.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 4:
                            postSlot(() =>
                            {
                                if (ckbTemperature_PCH.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    // Index 4 resolves to title\4\M0-S1-O-R015.png.
                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\" + @"M0-S1-O-R041.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 5:
                            postSlot(() =>
                            {
                                if (ckbTemperature_PCIE1.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\" + @"M0-S1-O-R041.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 6:
                            postSlot(() =>
                            {
                                if (ckbTemperature_PCIE2.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\" + @"M0-S1-O-R041.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 7:
                            postSlot(() =>
                            {
                                if (ckbTemperature_M21.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\" + @"M0-S1-O-R041.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 8:
                            postSlot(() =>
                            {
                                if (ckbTemperature_M23.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\" + @"M0-S1-O-R041.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 9:
                            postSlot(() =>
                            {
                                if (ckbTemperature_TSEN1.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    // Index 9 resolves to title\9\M0-S1-O-R020.png; the Index + 11
                                    // rule keeps the number two digits wide for every slot up to
                                    // 26.
                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\" + @"M0-S1-O-R041.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 10:
                            postSlot(() =>
                            {
                                if (ckbTemperature_TSEN2.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    // Index 10 resolves to title\10\M0-S1-O-R021.png. This is the
                                    // last slot that uses the unit\C file.
                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\" + @"M0-S1-O-R041.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 11:
                            postSlot(() =>
                            {
                                if (ckbFanSpeed_CPU.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    // Index 11 resolves to title\11\M0-S1-O-R022.png. From this
                                    // slot through slot 20 the unit comes from unit\RPM instead of
                                    // unit\C.
                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    // Shared by slots 11 to 20. A change of unit artwork for that
                                    // group must be made in each of those ten cases.
                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\" + @"M0-S1-O-R044.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 12:
                            postSlot(() =>
                            {
                                if (ckbFanSpeed_PUMP.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\" + @"M0-S1-O-R044.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 13:
                            postSlot(() =>
                            {
                                if (ckbFanSpeed_System1.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\" + @"M0-S1-O-R044.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 14:
                            postSlot(() =>
                            {
                                if (ckbFanSpeed_System2.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    // Index 14 resolves to title\14\M0-S1-O-R025.png; the unit
                                    // stays the unit\RPM file.
                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\" + @"M0-S1-O-R044.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 15:
                            postSlot(() =>
                            {
                                if (ckbFanSpeed_System3.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\" + @"M0-S1-O-R044.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 16:
                            postSlot(() =>
                            {
                                if (ckbFanSpeed_System4.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\" + @"M0-S1-O-R044.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 17:
                            postSlot(() =>
                            {
                                if (ckbFanSpeed_System5.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    // Index 17 resolves to title\17\M0-S1-O-R028.png.
                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\" + @"M0-S1-O-R044.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 18:
                            postSlot(() =>
                            {
                                if (ckbFanSpeed_System6.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\" + @"M0-S1-O-R044.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 19:
                            postSlot(() =>
                            {
                                if (ckbFanSpeed_System7.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\" + @"M0-S1-O-R044.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 20:
                            postSlot(() =>
                            {
                                if (ckbFanSpeed_System8.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    // Index 20 resolves to title\20\M0-S1-O-R031.png. It is the
                                    // last slot with the unit\RPM file.
                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\" + @"M0-S1-O-R044.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 21:
                            postSlot(() =>
                            {
                                if (ckbFanSpeed_WFLOW.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    // Index 21 resolves to title\21\M0-S1-O-R032.png.
                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    // Slot 21 is the only slot whose unit comes from unit\LM.
                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\LM\" + @"M0-S1-O-R045.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 22:
                            postSlot(() =>
                            {
                                if (ckbVoltage_CPU.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    // Index 22 resolves to title\22\M0-S1-O-R033.png.
                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    // Slots 22 and 23 are the only ones using unit\V.
                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\V\" + @"M0-S1-O-R043.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 23:
                            postSlot(() =>
                            {
                                if (ckbVoltage_DDR.IsChecked == true)
                                {
                                    HardwareMonitor_1.Visibility = Visibility.Visible;
                                    HardwareMonitor_2.Visibility = Visibility.Visible;
                                    HardwareMonitor_3.Visibility = Visibility.Visible;
                                    HardwareMonitor_4.Visibility = Visibility.Visible;

                                    // Index 23 resolves to title\23\M0-S1-O-R034.png. It is the
                                    // last slot that shows digits.
                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();

                                    fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\unit\V\" + @"M0-S1-O-R043.png", FileMode.Open);
                                    stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_unit.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 24:
                            postSlot(() =>
                            {
                                // For status slots the action sets no digit visibility and loads
                                // no unit. The background action already hid the digits and
                                // cleared the digit and unit sources, so a checked status slot
                                // shows the background and title only.
                                if (ckbHMStatus_CPU.IsChecked == true)
                                {
                                    // Index 24 resolves to title\24\M0-S1-O-R035.png.
                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 25:
                            postSlot(() =>
                            {
                                if (ckbHMStatus_DDR.IsChecked == true)
                                {
                                    // Index 25 resolves to title\25\M0-S1-O-R036.png.
                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                        case 26:
                            postSlot(() =>
                            {
                                if (ckbHMStatus_GPU.IsChecked == true)
                                {
                                    // Index 26 resolves to title\26\M0-S1-O-R037.png, the highest
                                    // title number the cycle asks for.
                                    FileStream fileStream = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index + @"\" + "M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open);
                                    var stream = new BitmapImage();
                                    stream.BeginInit();
                                    stream.CacheOption = BitmapCacheOption.OnLoad;
                                    stream.StreamSource = fileStream;
                                    stream.EndInit();
                                    HardwareMonitor_title.Source = stream;
                                    fileStream.Close();
                                }
                                else
                                    bSleep = false;
                            });
                            break;
                    }
                }

                // Polls every 5 ms for the action that ends the pass. If that action has already
                // run when the loop gets here, the condition is false at once and no sleep
                // happens.
                while (bWait)
                {
                    Thread.Sleep(5);
                    continue;
                }
                // A checked slot stays on screen for three seconds, and an unchecked one advances
                // at once, so the visible cycle spends time only on checked slots. A page change
                // is seen only on the next pass, so a switch away during this sleep waits it out.
                if (bSleep)
                    Thread.Sleep(3000);

                // Index must stay within 0 to 26. Each per-slot switch has cases only for those
                // values and no default, so any other value would queue no action that clears
                // bWait, and the wait above would never end. After slot 26 the cycle wraps to 0,
                // giving 27 slots per round.
                Index++;
                if (Index > 26)
                    Index = 0;
            }
        }
    }
}
