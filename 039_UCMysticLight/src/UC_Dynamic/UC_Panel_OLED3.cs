/*
 * Runs an endless worker loop that rotates the OLED hardware-monitor preview through 27 sensor
 * items, showing each for about 3 seconds and skipping items whose checkbox is not checked. On
 * each pass it builds an image source from the selected design and panel direction. Designs other
 * than 4 load a ready-made picture from the application's packed resources. Design 4 composes the
 * preview from a background, a title, placeholder digits and a unit image, read from files under
 * BasePath and placed with margins that depend on the direction. Every control access is queued
 * through the WPF dispatcher; the worker spins on the shared bWait flag until that work has run,
 * then reads bSleep to decide whether to pause. The rotation only advances while CurrentLCDPage is
 * 0, and the loop must run on a thread other than the dispatcher's, because it blocks until the UI
 * thread has processed its callbacks.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static fan.Panel_parser;
using static fan.UC_Panel_OLED;

namespace UC_Dynamic
{
    public partial class UC_Panel_OLED3 : UserControl
	{
        /// <summary>
        /// The outer loop has no exit, so this method never returns and the caller must start it on
        /// its own thread. Called on the UI thread, it would hold the dispatcher busy, and the
        /// bWait wait below would never end because the callbacks that clear the flag could not
        /// run. Each iteration handles one Index value. With every checkbox on, a full rotation of
        /// 27 items takes about 27 × 3 s = 81 s, plus the dispatcher round trips.
        /// </summary>
        private void ShowMonitorImg()
        {
            // Index selects the sensor item, from 0 to 26. It is declared outside the loop, so the
            // rotation carries on from where it stopped, including after pauses while
            // CurrentLCDPage is not 0. It also sets the picture number: the frame file for item n
            // is n + 1 written as two digits, so Index 0 gives 01.png and Index 26 gives 27.png.
            // The dispatcher lambdas capture this variable itself, not a copy of its value, which
            // is why the worker waits for them before incrementing it.
            int Index = 0;
            // Every dispatcher lambda captures both flags, so the worker and the UI thread share
            // them. bWait stays true until the queued callback for the current item has finished.
            // bSleep stays true unless that callback found the item's checkbox unchecked. Both
            // start true here and are set back to true at the top of each page-0 pass.
            bool bSleep = true, bWait = true;

            // There is no break. Each iteration does one of three things: processes one item on
            // page 0, retries after a missing design-4 background file, or sleeps 3 s while
            // another page is selected.
            while (true)
            {
                // Only page 0 drives the rotation. For any other page value the worker sleeps 3 s
                // and checks again, and it leaves Index and every preview image as they were.
                if (CurrentLCDPage == 0)
                {
                    // Both flags are reset before anything is queued for this pass. The callback
                    // for this pass is what clears bWait. If bWait were still false from the
                    // previous pass, the wait loop at the bottom would fall through before the
                    // controls were updated and before it is safe to change Index.
                    bSleep = true;
                    bWait = true;

                    // This is the start of a WPF pack URI into the application's own resource
                    // assembly; the design name part, the orientation part and the two-digit frame
                    // number are appended below. img_resource is declared inside the loop body, so
                    // each pass starts from this prefix and suffixes never pile up across
                    // iterations.
                    string img_resource = "pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor S/coreliquid_s_hwmonitor_";

                    // Maps the design number to a part of the resource file name: 2 gives
                    // other01_, 3 gives other02_, and any other value, 4 included, falls to
                    // rainbow_. For design 4 the string is not used afterwards, because that
                    // design is composed from files in the else branch further down.
                    switch (CurrentHWDesignIndex)
                    {
                        // Example for design 2: with direction 0 and Index 0, the final URI ends
                        // in coreliquid_s_hwmonitor_other01_v_01.png and is shown in LCD_previewV.
                        case 2:
                            img_resource += "other01_";
                            break;
                        // Example for design 3: with direction 1 and Index 11, the final URI ends
                        // in coreliquid_s_hwmonitor_other02_h_12.png and is shown in LCD_previewH.
                        case 3:
                            img_resource += "other02_";
                            break;
                        // Covers designs 0 and 1 and any value above 3. An unexpected design
                        // number therefore still produces a rainbow_ path rather than stopping the
                        // loop.
                        default:
                            img_resource += "rainbow_";
                            break;
                    }

                    // reset
                    if (CurrentHWDesignIndex != 4)
                    {
                        // The clearing is queued with BeginInvoke, so it runs later on the UI
                        // thread, ahead of the picture update queued just after it. It removes
                        // everything the design-4 composition leaves behind: the rectangle fill,
                        // the title, the point, the four digit images and the unit image, so only
                        // the pre-rendered picture remains visible. The worker does not wait for
                        // this callback directly. Waiting on the item callback covers it, because
                        // the dispatcher runs work of equal priority in the order it was queued.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // Setting Transparent rather than null keeps a brush assigned to the
                            // rectangle while drawing nothing.
                            HardwareMonitor_Rect.Fill = Brushes.Transparent;
                            HardwareMonitor_title.Source = null;
                            HardwareMonitor_1.Source = null;
                            // HardwareMonitor_point is only ever cleared; the design-4 branch
                            // never sets it. Clearing it here keeps it empty whichever design was
                            // active before.
                            HardwareMonitor_point.Source = null;
                            HardwareMonitor_2.Source = null;
                            HardwareMonitor_3.Source = null;
                            HardwareMonitor_4.Source = null;
                            HardwareMonitor_unit.Source = null;
                        }));

                        // The direction chooses both the orientation suffix and the target
                        // control. Directions 1 and 3 use the h_ pictures and LCD_previewH; every
                        // other value, including 0 and 2, uses v_ and LCD_previewV. The design-4
                        // branch splits the directions the same way when it picks its background
                        // file.
                        switch (Panel_DirectionSetting.CurrentDirection)
                        {
                            // Directions 1 and 3 share one block: the empty case 1 label falls
                            // through to case 3.
                            case 1:
                            case 3:
                                {
                                    // This part goes after the design part, giving for example
                                    // ...rainbow_h_ for design 0. Each callback then appends the
                                    // frame number and .png.
                                    img_resource += "h_";
                                    // Each case binds one Index value to one checkbox and to one
                                    // frame number, Index + 1. The increment at the bottom of the
                                    // loop wraps Index back to 0 after 26, so every pass finds a
                                    // matching case and queues a callback that clears bWait. If
                                    // items are added or removed, this switch, the v_ switch and
                                    // the design-4 switch must change together with that wrap
                                    // limit.
                                    switch (Index)
                                    {
                                        // Index 0 is the first item of every rotation. The loop
                                        // reaches it at start-up and after each wrap from 26.
                                        case 0: // Temperature CPU
                                            {
                                                // The checkbox state and the image control belong to
                                                // the UI thread. That is why both the test and the
                                                // image change happen inside the queued callback
                                                // rather than on the worker.
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    // IsChecked is a nullable bool, so comparing it with
                                                    // true treats both false and the indeterminate null
                                                    // as off. When the box is on, a new BitmapImage is
                                                    // built from the pack URI and replaces the previous
                                                    // Source; for design 0 the URI ends in
                                                    // rainbow_h_01.png.
                                                    if (ckbTemperature_CPU_CORE.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "01.png"));
                                                    else
                                                        bSleep = false;

                                                    // bWait is cleared in both outcomes and only after
                                                    // the image has been assigned. So when the worker's
                                                    // wait loop ends, the control already shows this
                                                    // item, or the item has been marked as skipped
                                                    // through bSleep.
                                                    bWait = false;
                                                }));
                                            }
                                            // Each case queues exactly one callback before leaving
                                            // the switch. The worker then goes straight to the
                                            // wait loop at the bottom.
                                            break;
                                        // Index 1 uses frame 02. With design 2 and direction 3,
                                        // the URI ends in other01_h_02.png.
                                        case 1: // Temperature CPUSocket
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    // When this box is off, bSleep becomes false and the
                                                    // worker moves on to Index 2 without the 3 s pause.
                                                    // The picture from the last shown item stays in
                                                    // LCD_previewH in the meantime, because this
                                                    // callback does not touch it.
                                                    if (ckbTemperature_CPU_Socket.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "02.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 2 uses frame 03. With design 3 and direction 1,
                                        // the URI ends in other02_h_03.png.
                                        case 2: // Temperature SYSTEM
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_System.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "03.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Skipping chains across items. If Index 2 and Index 3 are
                                        // both off and Index 4 is on, the picture for Index 4
                                        // appears after two quick dispatcher round trips, each
                                        // only a few 5 ms polls long, instead of after two 3 s
                                        // pauses.
                                        case 3: // Temperature MOS
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_MOS.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "04.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 4 uses frame 05. With design 0 and direction 3,
                                        // the URI ends in rainbow_h_05.png.
                                        case 4: // Temperature PCH
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_PCH.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "05.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 5 uses frame 06. Frames 01 to 11 belong to the
                                        // eleven items checked against the ckbTemperature_ boxes,
                                        // Index 0 to 10.
                                        case 5: // Temperature PCIEX1
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_PCIE1.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "06.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 6 uses frame 07 and checks ckbTemperature_PCIE2.
                                        // The numbering never depends on which boxes are checked,
                                        // so an item always shows the same file whatever comes
                                        // before it.
                                        case 6: // Temperature PCIEX2
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_PCIE2.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "07.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 7 uses frame 08. For the design-2 rotation in this
                                        // orientation, the URI ends in other01_h_08.png.
                                        case 7: // Temperature M21
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_M21.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "08.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 8 uses frame 09. It is the last single-digit item:
                                        // from Index 9 onward, Index + 1 already has two digits
                                        // and the leading zero disappears from the file number.
                                        case 8: // Temperature M23
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_M23.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "09.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 9 uses frame 10, e.g. rainbow_h_10.png for design
                                        // 0. The string concatenation appends "10.png", not a
                                        // computed value, so each case's literal must match its
                                        // Index + 1.
                                        case 9: // Temperature TSENSOR1
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_TSEN1.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "10.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 10 is the last item checked against a
                                        // ckbTemperature_ box and uses frame 11.
                                        case 10: // Temperature TSENSOR2
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_TSEN2.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "11.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;

                                        // Index 11 starts the eleven items checked against
                                        // ckbFanSpeed_ boxes, Index 11 to 21, which use frames 12
                                        // to 22. With design 3, this item's URI ends in
                                        // other02_h_12.png.
                                        case 11: // FAN CPU
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_CPU.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "12.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 12 uses frame 13 and checks ckbFanSpeed_PUMP
                                        // rather than a numbered system box.
                                        case 12: // FAN WPUMP
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_PUMP.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "13.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 13 uses frame 14 and checks the first of the eight
                                        // numbered ckbFanSpeed_System boxes, which occupy Index 13
                                        // to 20.
                                        case 13: // FAN SYSTEM1
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_System1.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "14.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        case 14: // FAN SYSTEM2
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_System2.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "15.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 15 uses frame 16. For the numbered system boxes,
                                        // the frame number is the box number plus 13, so System3
                                        // gives 16.
                                        case 15: // FAN SYSTEM3
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_System3.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "16.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        case 16: // FAN SYSTEM4
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_System4.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "17.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 17 uses frame 18, matching ckbFanSpeed_System5 (5
                                        // + 13 = 18).
                                        case 17: // FAN SYSTEM5
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_System5.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "18.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 18 uses frame 19, matching ckbFanSpeed_System6 (6
                                        // + 13 = 19).
                                        case 18: // FAN SYSTEM6
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_System6.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "19.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 19 uses frame 20. With design 2 and direction 1,
                                        // the URI ends in other01_h_20.png.
                                        case 19: // FAN SYSTEM7
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_System7.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "20.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 20 uses frame 21. It is the last of the numbered
                                        // system boxes (8 + 13 = 21).
                                        case 20: // FAN SYSTEM8
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_System8.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "21.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 21 uses frame 22 and checks ckbFanSpeed_WFLOW, the
                                        // last item in the ckbFanSpeed_ group. In the design-4
                                        // branch this item is the only one that loads the unit
                                        // image from the LM folder.
                                        case 21: // FAN W Flow
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_WFLOW.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "22.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;

                                        // Index 22 starts the two ckbVoltage_ items, which use
                                        // frames 23 and 24.
                                        case 22: // Voltage CPU
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbVoltage_CPU.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "23.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 23 uses frame 24. In the design-4 branch, both
                                        // voltage items share the unit image from the V folder.
                                        case 23: // Voltage DDR
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbVoltage_DDR.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "24.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;

                                        // Index 24 starts the three ckbHMStatus_ items, which use
                                        // frames 25 to 27. In the design-4 branch, these three
                                        // items show a title only, with no digits and no unit.
                                        case 24: // CPU Usage
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbHMStatus_CPU.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "25.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 25 uses frame 26. With design 3 and direction 3,
                                        // the URI ends in other02_h_26.png.
                                        case 25: // DDR Usage
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbHMStatus_DDR.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "26.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // Index 26 is the last item and uses frame 27. After this
                                        // pass the increment wraps Index back to 0.
                                        case 26: // GPU Usage
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbHMStatus_GPU.IsChecked == true)
                                                        LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "27.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                    }
                                }
                                // This ends the shared block for directions 1 and 3, so the v_
                                // block below runs only for the other direction values.
                                break;
                            // This covers directions 0 and 2 and any value outside 0 to 3. The
                            // pictures go to LCD_previewV, and LCD_previewH keeps whatever it last
                            // showed.
                            default:
                                {
                                    // Gives for example ...rainbow_v_ for design 0 or
                                    // ...other01_v_ for design 2; the frame number is appended in
                                    // each callback.
                                    img_resource += "v_";
                                    // The case-to-checkbox and case-to-frame pairing is the same
                                    // as in the h_ switch above. Only the orientation part and the
                                    // target control differ, so any change to an item has to be
                                    // made in both switches.
                                    switch (Index)
                                    {
                                        // For Index 0 with design 0 and direction 2, the URI ends
                                        // in rainbow_v_01.png.
                                        case 0: // Temperature CPU
                                            {
                                                // The callback is queued for the same reason as in
                                                // the h_ branch. The checkbox and LCD_previewV can
                                                // only be touched on the UI thread, and the worker
                                                // waits for bWait before changing Index, which this
                                                // closure reads through img_resource and the case it
                                                // was queued from.
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    // A null or false IsChecked skips the item here as
                                                    // well: bSleep drops to false, and LCD_previewV
                                                    // keeps the previous picture until the next shown
                                                    // item replaces it.
                                                    if (ckbTemperature_CPU_CORE.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "01.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // For Index 1 with design 3 and direction 0, the URI ends
                                        // in other02_v_02.png.
                                        case 1: // Temperature CPUSocket
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_CPU_Socket.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "02.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        case 2: // Temperature SYSTEM
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_System.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "03.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // For Index 3 with design 2 and direction 2, the URI ends
                                        // in other01_v_04.png.
                                        case 3: // Temperature MOS
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_MOS.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "04.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        case 4: // Temperature PCH
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_PCH.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "05.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        case 5: // Temperature PCIEX1
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_PCIE1.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "06.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // For Index 6 with design 0 and direction 0, the URI ends
                                        // in rainbow_v_07.png.
                                        case 6: // Temperature PCIEX2
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_PCIE2.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "07.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        case 7: // Temperature M21
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_M21.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "08.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        case 8: // Temperature M23
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_M23.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "09.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // For Index 9 with design 2, the URI ends in
                                        // other01_v_10.png; from here on the frame literals have
                                        // two digits.
                                        case 9: // Temperature TSENSOR1
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_TSEN1.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "10.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        case 10: // Temperature TSENSOR2
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbTemperature_TSEN2.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "11.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;

                                        // Index 11 opens the ckbFanSpeed_ group in the v_
                                        // pictures; with design 3 its URI ends in
                                        // other02_v_12.png.
                                        case 11: // FAN CPU
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_CPU.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "12.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        case 12: // FAN WPUMP
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_PUMP.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "13.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        case 13: // FAN SYSTEM1
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_System1.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "14.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // For Index 14 with design 0 and direction 2, the URI ends
                                        // in rainbow_v_15.png.
                                        case 14: // FAN SYSTEM2
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_System2.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "15.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        case 15: // FAN SYSTEM3
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_System3.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "16.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        case 16: // FAN SYSTEM4
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_System4.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "17.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // For Index 17 with design 2, the URI ends in
                                        // other01_v_18.png.
                                        case 17: // FAN SYSTEM5
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_System5.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "18.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        case 18: // FAN SYSTEM6
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_System6.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "19.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        case 19: // FAN SYSTEM7
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_System7.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "20.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // For Index 20 with design 3, the URI ends in
                                        // other02_v_21.png.
                                        case 20: // FAN SYSTEM8
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_System8.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "21.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // For Index 21 with design 0, the URI ends in
                                        // rainbow_v_22.png; this is the last ckbFanSpeed_ item.
                                        case 21: // FAN W Flow
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbFanSpeed_WFLOW.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "22.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;

                                        // For Index 22 with design 2, the URI ends in
                                        // other01_v_23.png; this starts the two voltage items.
                                        case 22: // Voltage CPU
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbVoltage_CPU.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "23.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        case 23: // Voltage DDR
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbVoltage_DDR.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "24.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;

                                        // For Index 24 with design 3, the URI ends in
                                        // other02_v_25.png; this starts the three ckbHMStatus_
                                        // items.
                                        case 24: // CPU Usage
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbHMStatus_CPU.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "25.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        case 25: // DDR Usage
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbHMStatus_DDR.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "26.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                        // For Index 26 with design 0, the URI ends in
                                        // rainbow_v_27.png; this is the last item before the wrap.
                                        case 26: // GPU Usage
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (ckbHMStatus_GPU.IsChecked == true)
                                                        LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "27.png"));
                                                    else
                                                        bSleep = false;

                                                    bWait = false;
                                                }));
                                            }
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Design 4 needs both background files, whatever the direction. If either
                        // is missing, the worker sleeps 3 s and starts over without queuing
                        // anything. Index stays where it is, and the page, design and direction
                        // are read again on the next pass, so the rotation resumes once the files
                        // appear or another design is chosen.
                        if (!System.IO.File.Exists(BasePath + @"\LCD\HWMonitor\background\M0-S0-V-R6.png")) { System.Threading.Thread.Sleep(3000); continue; }
                        // This file is checked even for directions that would use R6, because the
                        // exists test runs before the direction is known to the composition code.
                        if (!System.IO.File.Exists(BasePath + @"\LCD\HWMonitor\background\M0-S0-V-R7.png")) { System.Threading.Thread.Sleep(3000); continue; }

                        // margX and margY place the whole overlay group for a direction. The
                        // offsets are added to them: offset4 and offset1 give the title's left and
                        // top, offset0 and offset2 give the first digit's left and the digit row's
                        // top, and offset3 gives the unit's top, which shares its left with the
                        // title.
                        double margX = 0, margY = 0, offset0 = 0, offset4 = 0, offset1 = 0, offset2 = 0, offset3 = 0;

                        // Directions 0 and 2 share one offset set, and directions 1 and 3 share
                        // another; within each pair only margX and margY differ. Direction 1 and
                        // any value outside 0 to 3 land in the default.
                        switch (Panel_DirectionSetting.CurrentDirection)
                        {
                            // Direction 2: the title sits at left 300 + 31.725 = 331.725 and top
                            // 910 + 115.7 = 1025.7. The digit row starts at left 342.3, top
                            // 1136.775, and the unit sits at left 331.725, top 1229.
                            case 2:
                                margX = 300;
                                margY = 910;
                                offset0 = 42.3;
                                offset1 = 115.7;
                                offset2 = 226.775;
                                offset3 = 319;
                                offset4 = 31.725;
                                break;
                            // Direction 3: the title sits at left 225 + 125.725 = 350.725 and top
                            // 963 + 21.7 = 984.7. The digits start at left 361.3, top 1093, and
                            // the unit sits at top 963 + 225 = 1188.
                            case 3:
                                margX = 225;
                                margY = 963;
                                offset0 = 136.3;
                                offset1 = 21.7;
                                offset2 = 130;
                                offset3 = 225;
                                offset4 = 125.725;
                                break;
                            // Direction 0 uses the same offsets as direction 2, with a different
                            // base. The title sits at left 278 + 31.725 = 309.725 and top 850 +
                            // 115.7 = 965.7. The digits start at left 320.3, top 1076.775, and the
                            // unit sits at top 1169.
                            case 0:
                                margX = 278;
                                margY = 850;
                                offset0 = 42.3;
                                offset1 = 115.7;
                                offset2 = 226.775;
                                offset3 = 319;
                                offset4 = 31.725;
                                break;
                            // Default, which is direction 1 or any unexpected value: the title
                            // sits at left 290.725 and top 1006.7, the digits start at left 301.3,
                            // top 1115, and the unit sits at top 1210. A value outside 0 to 3 gets
                            // these margins but the R6 background below, since only 1 and 3 select
                            // R7.
                            default:
                                margX = 165;
                                margY = 985;
                                offset0 = 136.3;
                                offset1 = 21.7;
                                offset2 = 130;
                                offset3 = 225;
                                offset4 = 125.725;
                                break;
                        }

                        // This first callback lays out the design-4 overlay and loads the
                        // placeholder digits. The item callback queued below runs after it, so the
                        // item callback can rely on the background, margins and hidden digits
                        // already being set. The worker does not wait on this callback separately;
                        // the bWait wait covers both.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // The direction is read again on the UI thread, and the background
                            // choice mirrors the h_ and v_ split: directions 1 and 3 take R7, and
                            // every other value takes R6.
                            FileStream bg;

                            // Only the two background files were checked with File.Exists.
                            // FileMode.Open expects the title, unit and digit files opened further
                            // down to exist as well.
                            if (Panel_DirectionSetting.CurrentDirection == 1 || Panel_DirectionSetting.CurrentDirection == 3)
                                bg = new FileStream(BasePath + @"\LCD\HWMonitor\background\M0-S0-V-R7.png", FileMode.Open);
                            else
                                bg = new FileStream(BasePath + @"\LCD\HWMonitor\background\M0-S0-V-R6.png", FileMode.Open);

                            // The BeginInit, property set and EndInit sequence is how a
                            // BitmapImage takes a stream source; properties can only be set
                            // between BeginInit and EndInit.
                            BitmapImage bg_img = new BitmapImage();
                            bg_img.BeginInit();
                            // OnLoad makes EndInit decode the whole image into memory. That is
                            // what allows the stream to be closed a few lines later without the
                            // bitmap losing its pixels, and the file is not held open while it is
                            // shown.
                            bg_img.CacheOption = BitmapCacheOption.OnLoad;
                            bg_img.StreamSource = bg;
                            bg_img.EndInit();
                            // The same bitmap is assigned to both previews, so whichever one the
                            // layout shows for the current direction already has the background.
                            LCD_previewH.Source = bg_img;
                            LCD_previewV.Source = bg_img;
                            // The stream is closed only after EndInit, when OnLoad has already
                            // copied the image data.
                            bg.Close();

                            // The title and the unit share the left position margX + offset4. The
                            // title goes at offset1 below margY and the unit at offset3, so the
                            // unit sits in the same column, lower down.
                            HardwareMonitor_title.Margin = new Thickness { Left = margX + offset4, Top = margY + offset1, Right = 0, Bottom = 0 };
                            // The four digit images sit on one row at margY + offset2, spaced 49.4
                            // apart. With direction 2 their left edges are 342.3, 391.7, 441.1 and
                            // 490.5.
                            HardwareMonitor_1.Margin = new Thickness { Left = margX + offset0, Top = margY + offset2, Right = 0, Bottom = 0 };
                            // 49.4 is one digit step; the next two lines use 98.8 = 2 × 49.4 and
                            // 148.2 = 3 × 49.4.
                            HardwareMonitor_2.Margin = new Thickness { Left = margX + offset0 + 49.4, Top = margY + offset2, Right = 0, Bottom = 0 };
                            HardwareMonitor_3.Margin = new Thickness { Left = margX + offset0 + 98.8, Top = margY + offset2, Right = 0, Bottom = 0 };
                            HardwareMonitor_4.Margin = new Thickness { Left = margX + offset0 + 148.2, Top = margY + offset2, Right = 0, Bottom = 0 };
                            // Right and Bottom are 0, so each element is positioned only by its
                            // left and top margins from the base point.
                            HardwareMonitor_unit.Margin = new Thickness { Left = margX + offset4, Top = margY + offset3, Right = 0, Bottom = 0 };

                            // The digits start hidden on every pass. The item callback makes them
                            // visible only when its checkbox is on and the item shows digits, so
                            // skipped items and the usage items never display stale digits.
                            HardwareMonitor_1.Visibility = Visibility.Hidden;
                            HardwareMonitor_2.Visibility = Visibility.Hidden;
                            HardwareMonitor_3.Visibility = Visibility.Hidden;
                            HardwareMonitor_4.Visibility = Visibility.Hidden;

                            // Index 24 to 26 show no digits and no unit, so their images are
                            // cleared and the callback returns early, before any placeholder digit
                            // is loaded. The title is left alone here; the item callback replaces
                            // it.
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
                                    // The return leaves only this lambda, not the worker loop. The
                                    // item callback queued below still runs and still clears
                                    // bWait.
                                    return;
                            }

                            // Each of the four digit slots gets its own BitmapImage decoded from
                            // the same file, number\9\M0-S1-O-R009.png. The same open, OnLoad,
                            // EndInit, close pattern is repeated for each slot.
                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\number\9\M0-S1-O-R009.png", FileMode.Open);
                            BitmapImage s0_img = new BitmapImage();
                            s0_img.BeginInit();
                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                            s0_img.StreamSource = s0;
                            s0_img.EndInit();
                            HardwareMonitor_1.Source = s0_img;
                            s0.Close();

                            // Second digit slot, loaded from the same file as the first.
                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\number\9\M0-S1-O-R009.png", FileMode.Open);
                            BitmapImage s1_img = new BitmapImage();
                            s1_img.BeginInit();
                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                            s1_img.StreamSource = s1;
                            s1_img.EndInit();
                            HardwareMonitor_2.Source = s1_img;
                            s1.Close();

                            FileStream s2 = new FileStream(BasePath + @"\LCD\HWMonitor\number\9\M0-S1-O-R009.png", FileMode.Open);
                            BitmapImage s2_img = new BitmapImage();
                            s2_img.BeginInit();
                            s2_img.CacheOption = BitmapCacheOption.OnLoad;
                            s2_img.StreamSource = s2;
                            s2_img.EndInit();
                            HardwareMonitor_3.Source = s2_img;
                            s2.Close();

                            // The fourth digit slot completes the row. These images stay hidden
                            // until the item callback switches them to Visible.
                            FileStream s3 = new FileStream(BasePath + @"\LCD\HWMonitor\number\9\M0-S1-O-R009.png", FileMode.Open);
                            BitmapImage s3_img = new BitmapImage();
                            s3_img.BeginInit();
                            s3_img.CacheOption = BitmapCacheOption.OnLoad;
                            s3_img.StreamSource = s3;
                            s3_img.EndInit();
                            HardwareMonitor_4.Source = s3_img;
                            s3.Close();
                        }));

                        // This second switch chooses the title and unit for the item, and it is
                        // where bWait and bSleep are set for design 4. The title file is
                        // title\<Index>\M0-S1-O-R0 followed by Index + 11 as two digits. For Index
                        // 0 that is title\0\M0-S1-O-R011.png, and for Index 26 it is
                        // title\26\M0-S1-O-R037.png.
                        switch (Index)
                        {
                            // Index 0 loads title\0\M0-S1-O-R011.png and the unit from
                            // unit\C\M0-S1-O-R041.png.
                            case 0: // Temperature CPU
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        // A null or false IsChecked counts as off. In that case
                                        // nothing is loaded, the digits stay hidden from the
                                        // layout callback, and the previous title and unit images
                                        // remain until another item replaces them.
                                        if (ckbTemperature_CPU_CORE.IsChecked == true)
                                        {
                                            // The digits are made visible only for a checked item.
                                            // They were hidden unconditionally in the layout
                                            // callback that ran just before.
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            // Index is read inside the callback, which is safe
                                            // because the worker does not change it until bWait
                                            // goes false at the end of this callback. D2 pads to
                                            // two digits, so Index + 11 from 11 to 37 always gives
                                            // a three-digit number after the literal 0.
                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            // Index 0 to 10 all load the unit image from the C
                                            // folder.
                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\M0-S1-O-R041.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        // bWait is cleared last, after the title and unit have
                                        // been loaded or the item has been marked skipped, so the
                                        // worker's pause starts only once the composed preview is
                                        // complete.
                                        bWait = false;
                                    }));
                                }
                                break;
                            // Index 1 loads title\1\M0-S1-O-R012.png and the C unit image.
                            case 1: // Temperature CPUSocket
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbTemperature_CPU_Socket.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\M0-S1-O-R041.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            // Index 2 loads title\2\M0-S1-O-R013.png and the C unit image.
                            case 2: // Temperature SYSTEM
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbTemperature_System.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\M0-S1-O-R041.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            case 3: // Temperature MOS
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbTemperature_MOS.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\M0-S1-O-R041.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            // Index 4 loads title\4\M0-S1-O-R015.png and the C unit image.
                            case 4: // Temperature PCH
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbTemperature_PCH.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\M0-S1-O-R041.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            case 5: // Temperature PCIEX1
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbTemperature_PCIE1.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\M0-S1-O-R041.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            // Index 6 loads title\6\M0-S1-O-R017.png and the C unit image.
                            case 6: // Temperature PCIEX2
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbTemperature_PCIE2.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\M0-S1-O-R041.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            case 7: // Temperature M21
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbTemperature_M21.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\M0-S1-O-R041.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            case 8: // Temperature M23
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbTemperature_M23.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\M0-S1-O-R041.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            // Index 9 loads title\9\M0-S1-O-R020.png. The folder name is not
                            // padded, so it is 9 here but 10 for the next item.
                            case 9: // Temperature TSENSOR1
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbTemperature_TSEN1.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\M0-S1-O-R041.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            // Index 10 loads title\10\M0-S1-O-R021.png. It is the last item with
                            // the C unit image.
                            case 10: // Temperature TSENSOR2
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbTemperature_TSEN2.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\M0-S1-O-R041.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;

                            // Index 11 loads title\11\M0-S1-O-R022.png and starts the run of
                            // items, Index 11 to 20, that load the unit from
                            // unit\RPM\M0-S1-O-R044.png.
                            case 11: // FAN CPU
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_CPU.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            // The unit path is the only part that changes between
                                            // item groups. RPM covers Index 11 to 20, LM covers
                                            // Index 21, and V covers Index 22 and 23.
                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\M0-S1-O-R044.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            // Index 12 loads title\12\M0-S1-O-R023.png and the RPM unit image.
                            case 12: // FAN WPUMP
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_PUMP.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\M0-S1-O-R044.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            case 13: // FAN SYSTEM1
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_System1.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\M0-S1-O-R044.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            // Index 14 loads title\14\M0-S1-O-R025.png and the RPM unit image.
                            case 14: // FAN SYSTEM2
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_System2.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\M0-S1-O-R044.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            case 15: // FAN SYSTEM3
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_System3.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\M0-S1-O-R044.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            case 16: // FAN SYSTEM4
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_System4.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\M0-S1-O-R044.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            // Index 17 loads title\17\M0-S1-O-R028.png and the RPM unit image.
                            case 17: // FAN SYSTEM5
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_System5.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\M0-S1-O-R044.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            case 18: // FAN SYSTEM6
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_System6.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\M0-S1-O-R044.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            case 19: // FAN SYSTEM7
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_System7.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\M0-S1-O-R044.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            // Index 20 loads title\20\M0-S1-O-R031.png. It is the last item that
                            // uses the RPM unit image.
                            case 20: // FAN SYSTEM8
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_System8.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\M0-S1-O-R044.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            // Index 21 loads title\21\M0-S1-O-R032.png and is the only item whose
                            // unit comes from unit\LM\M0-S1-O-R045.png.
                            case 21: // FAN W Flow
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_WFLOW.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\LM\M0-S1-O-R045.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;

                            // Index 22 loads title\22\M0-S1-O-R033.png. It and Index 23 share the
                            // unit image unit\V\M0-S1-O-R043.png.
                            case 22: // Voltage CPU
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbVoltage_CPU.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\V\M0-S1-O-R043.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            // Index 23 loads title\23\M0-S1-O-R034.png and the V unit image.
                            case 23: // Voltage DDR
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbVoltage_DDR.IsChecked == true)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;

                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();

                                            FileStream s1 = new FileStream(BasePath + @"\LCD\HWMonitor\unit\V\M0-S1-O-R043.png", FileMode.Open);
                                            BitmapImage s1_img = new BitmapImage();
                                            s1_img.BeginInit();
                                            s1_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s1_img.StreamSource = s1;
                                            s1_img.EndInit();
                                            HardwareMonitor_unit.Source = s1_img;
                                            s1.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;

                            // Index 24 loads only title\24\M0-S1-O-R035.png. The layout callback
                            // has already cleared the digits and the unit and left them hidden, so
                            // a checked usage item shows the background and a title only.
                            case 24: // CPU Usage
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        // Unlike the other items, this branch does not set any
                                        // digit image to Visible; the layout callback's early
                                        // return for Index 24 to 26 is what keeps the digit row
                                        // empty.
                                        if (ckbHMStatus_CPU.IsChecked == true)
                                        {
                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            // Index 25 loads only title\25\M0-S1-O-R036.png.
                            case 25: // DDR Usage
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbHMStatus_DDR.IsChecked == true)
                                        {
                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                            // Index 26 loads only title\26\M0-S1-O-R037.png. It is the last item
                            // before the increment wraps Index to 0.
                            case 26: // GPU Usage
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbHMStatus_GPU.IsChecked == true)
                                        {
                                            FileStream s0 = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + Index.ToString() + @"\M0-S1-O-R0" + ((Index + 11).ToString("D2") + ".png"), FileMode.Open);
                                            BitmapImage s0_img = new BitmapImage();
                                            s0_img.BeginInit();
                                            s0_img.CacheOption = BitmapCacheOption.OnLoad;
                                            s0_img.StreamSource = s0;
                                            s0_img.EndInit();
                                            HardwareMonitor_title.Source = s0_img;
                                            s0.Close();
                                        }
                                        else
                                            bSleep = false;

                                        bWait = false;
                                    }));
                                }
                                break;
                        }
                    }

                    // The worker polls every 5 ms until the item callback has run on the UI
                    // thread. This keeps Index, which the callbacks read, unchanged while they are
                    // pending, and it makes the 3 s pause below start only after the picture has
                    // actually changed.
                    while (bWait)
                        System.Threading.Thread.Sleep(5);

                    // A checked item was just shown, so it stays on screen for 3 s. A skipped item
                    // leaves bSleep false, and the loop moves straight to the next index.
                    if (bSleep)
                        System.Threading.Thread.Sleep(3000);

                    // Advancing after the wait means a skipped item costs only one dispatcher
                    // round trip, while a shown item costs the round trip plus 3 s.
                    Index++;
                    // Index wraps from 26 back to 0, giving 27 items per rotation and keeping
                    // every value inside the range the three switches handle.
                    if (Index > 26)
                        Index = 0;
                }
                else
                    System.Threading.Thread.Sleep(3000);
            }
        }
    }
}
