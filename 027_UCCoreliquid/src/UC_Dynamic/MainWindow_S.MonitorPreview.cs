/*
 * Runs an endless slideshow that previews hardware-monitor items on an LCD mock-up in the window,
 * moving to the next of fifteen items about every three seconds. ShowMonitorImg loops on a worker
 * thread and picks the next item. It posts each control change to the WPF dispatcher, then spins
 * on a shared flag until the posted action has run. The built-in designs swap in one packaged
 * preview image per item. Design 4 layers a background, a title, four digit images and a unit
 * image read from fixed files on disk. ShowCustomizeTitleAndUnit and LoadHWMonitorImageFile serve
 * that second path and run inside the dispatched actions.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using CS_CommonAPI.ExtendedMethod;
using System.Windows.Media.Imaging;

using PELRAVEL.Card.BUS;
using CS_CommonAPI.VitalFunction;

using CS_TEST_Tool_Library._Log;
using System.Threading;

namespace UC_Dynamic
{
    public partial class MainWindow_S
    {
        /// <summary>
        /// Never returns, because the while (true) loop has no exit, and it blocks with
        /// Thread.Sleep and a spin-wait, so it has to run on a background thread. On the UI thread,
        /// the actions it posts to the dispatcher could never run while it spins on waitForUi, and
        /// the window would hang at the end of the first pass.
        /// </summary>
        private void ShowMonitorImg()
        {
            // Position in the fifteen-item cycle, kept in 0 to 14. It advances only at the end of
            // a completed pass, so a pass cut short by the page check or by a missing customize
            // file repeats the same item next time.
            int index = 0;
            // Cleared by the dispatched action when the current item's checkbox is not checked.
            // The three-second hold is then skipped, so disabled items are passed over almost at
            // once.
            bool sleepAfter = true;
            // Handshake with the UI thread. Each pass sets it true, the item action posted for
            // that pass sets it false, and the worker spins until then. Because the customize
            // lambdas capture the shared index variable rather than a copy, holding the worker
            // here keeps index from moving on before those lambdas read it.
            bool waitForUi = true;
            while (true)
            {
                // Any page other than 0 pauses the preview: the loop only sleeps and checks again,
                // touching no control and leaving index where it was.
                if (CurrentLCDPage != 0)
                {
                    // Same length as the per-item hold below, so after the page returns to 0 the
                    // slideshow resumes within about three seconds.
                    Thread.Sleep(3000);
                }
                else
                {
                    // Both flags are reset at the top of each pass because the previous pass's UI
                    // action may have set either to false.
                    sleepAfter = true;
                    waitForUi = true;
                    // Base pack URI into the UC_Coreliquid assembly's resources, with
                    // MainData.sS_SP inserted after Images. The design prefix, orientation letter
                    // and two-digit file number are appended below. Example: design 2, direction 1
                    // and index 4 give Images{sS_SP}/HW Monitor
                    // S/coreliquid_s_hwmonitor_other01_h_05.png.
                    string imagePath = "pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/HW Monitor S/coreliquid_s_hwmonitor_";
                    // Design 2 maps to other01_, 3 to other02_ and 4 to customize_. Every other
                    // value, including 0 and 1, falls back to rainbow_.
                    switch (CurrentHWDesignIndex)
                    {
                        case 2:
                            imagePath += "other01_";
                            break;
                        case 3:
                            imagePath += "other02_";
                            break;
                        case 4:
                            imagePath += "customize_";
                            break;
                        // Any design index outside 2 to 4 ends up here, so an unexpected value
                        // still builds a name from the rainbow_ set.
                        default:
                            imagePath += "rainbow_";
                            break;
                    }

                    // Design 4 takes the file-based branch further down. Every other design shows
                    // a single packaged image per item.
                    if (CurrentHWDesignIndex != 4)
                    {
                        // Clears the design-4 overlay so a custom title, digits or unit are not
                        // left drawn over the packaged picture. This action never touches
                        // waitForUi. The worker relies on the item action posted after it, and the
                        // dispatcher runs same-priority actions in the order they were posted.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                            // Makes HardwareMonitor_Rect draw nothing while a packaged design is
                            // showing.
                            HardwareMonitor_Rect.Fill = Brushes.Transparent;

                            // Setting Source to null empties each overlay image; switching from
                            // design 4 to another design thus leaves none of the custom layers
                            // visible.
                            HardwareMonitor_title.Source = null;
                            HardwareMonitor_1.Source = null;
                            HardwareMonitor_2.Source = null;
                            HardwareMonitor_3.Source = null;
                            HardwareMonitor_4.Source = null;
                            HardwareMonitor_unit.Source = null;
                           
                        }));

                        // Directions 1 and 3 use the h_ image set shown in LCD_previewH. Every
                        // other direction value, including 0 and 2, uses the v_ set shown in
                        // LCD_previewV.
                        switch (Panel_DirectionSetting.CurrentDirection)
                        {
                            case 1:
                            case 3:
                                // Appended after the clearing action was posted. That action never
                                // reads imagePath, so it is unaffected by this change.
                                imagePath += "h_";
                                // Each case pairs index with one checkbox and with file number
                                // index + 1, written with two digits. For example, 0 is
                                // ckbCPU_Frequency and 01.png, and 14 is ckbGPU_Temperature and
                                // 15.png. The vertical switch and the customize switch repeat the
                                // same pairing, so changing the order in one needs the same change
                                // in the others.
                                switch (index)
                                {
                                    case 0:
                                        // The checkbox is read inside the dispatched action
                                        // because WPF controls may only be read on their own
                                        // thread. The outcome reaches the worker through the
                                        // captured sleepAfter flag.
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            // IsChecked is a nullable bool, so comparing with true
                                            // treats an indeterminate (null) checkbox the same as
                                            // unchecked.
                                            if (ckbCPU_Frequency.IsChecked == true)
                                            {
                                                // Built from an absolute pack URI, so the bitmap
                                                // comes from the assembly's embedded resources, not
                                                // from a disk file.
                                                LCD_previewH.Source = new BitmapImage(new Uri(imagePath + "01.png"));
                                            }
                                            else
                                            {
                                                // An unchecked item leaves the previous picture on
                                                // screen and only shortens this pass.
                                                sleepAfter = false;
                                            }

                                            // Set last, after the image or flag change, so by the
                                            // time the worker sees it false both effects have
                                            // already happened.
                                            waitForUi = false;
                                        }));
                                        break;
                                    // Index 1 pairs with ckbCPU_Temperature and 02.png.
                                    case 1:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbCPU_Temperature.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(imagePath + "02.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    // Index 2 pairs with ckbGPU_Frequency and 03.png, and index 3
                                    // below pairs with ckbGPU_Usage and 04.png.
                                    case 2:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbGPU_Frequency.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(imagePath + "03.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 3:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbGPU_Usage.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(imagePath + "04.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    // Indexes 4 to 7 are the fan-speed items: pump, radiator,
                                    // water block and GISmart, with files 05.png to 08.png.
                                    case 4:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_Pump.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(imagePath + "05.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 5:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_Radiator.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(imagePath + "06.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 6:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_WaterBlock.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(imagePath + "07.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 7:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_GISmart.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(imagePath + "08.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    // Indexes 8 and 9 are the More items, liquid temperature and
                                    // FPS, with files 09.png and 10.png.
                                    case 8:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbMore_LiquidTemperature.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(imagePath + "09.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 9:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbMore_FPS.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(imagePath + "10.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    // Indexes 10 to 12 are the PSU items: temperature, output
                                    // wattage and ckbPSU_PSUEffeciency, with files 11.png to
                                    // 13.png.
                                    case 10:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbPSU_PSUTemperature.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(imagePath + "11.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 11:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbPSU_PSUOutputWattage.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(imagePath + "12.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 12:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbPSU_PSUEffeciency.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(imagePath + "13.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    // Indexes 13 and 14, CPU usage and GPU temperature, come after
                                    // the PSU group, so their files are 14.png and 15.png.
                                    case 13:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbCPU_Usage.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(imagePath + "14.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 14:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbGPU_Temperature.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(imagePath + "15.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                }

                                // Ends the horizontal case, so control skips the v_ handling in
                                // default.
                                break;
                            default:

                                // Directions 0, 2 and any value other than 1 or 3 land here. For
                                // example, index 2 with design 3 loads ..._other02_v_03.png into
                                // LCD_previewV.
                                imagePath += "v_";
                                switch (index)
                                {
                                    case 0:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbCPU_Frequency.IsChecked == true)
                                            {
                                                // This branch changes only LCD_previewV;
                                                // LCD_previewH keeps whatever it last showed.
                                                LCD_previewV.Source = new BitmapImage(new Uri(imagePath + "01.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 1:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbCPU_Temperature.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(imagePath + "02.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 2:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbGPU_Frequency.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(imagePath + "03.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 3:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbGPU_Usage.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(imagePath + "04.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    // Same fan-speed block as in the horizontal switch, indexes 4
                                    // to 7 with files 05.png to 08.png, shown in LCD_previewV
                                    // here.
                                    case 4:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_Pump.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(imagePath + "05.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 5:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_Radiator.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(imagePath + "06.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 6:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_WaterBlock.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(imagePath + "07.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 7:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_GISmart.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(imagePath + "08.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 8:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbMore_LiquidTemperature.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(imagePath + "09.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 9:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbMore_FPS.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(imagePath + "10.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    // Same PSU block as in the horizontal switch, indexes 10 to 12
                                    // with files 11.png to 13.png.
                                    case 10:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbPSU_PSUTemperature.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(imagePath + "11.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 11:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbPSU_PSUOutputWattage.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(imagePath + "12.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 12:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbPSU_PSUEffeciency.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(imagePath + "13.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 13:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbCPU_Usage.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(imagePath + "14.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                    case 14:
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbGPU_Temperature.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(imagePath + "15.png"));
                                            }
                                            else
                                            {
                                                sleepAfter = false;
                                            }

                                            waitForUi = false;
                                        }));
                                        break;
                                }

                                break;
                        }
                    }
                    else
                    {
                        // The design-4 layout is drawn only when all of its files exist: both
                        // backgrounds, fifteen titles, fifteen units and ten digit images. Any
                        // missing file makes continue restart the pass at once, with the same
                        // index, no sleep and no change to the window.
                        if (!File.Exists("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\M0-S0-V-R0.png"))
                        {
                            continue;
                        }

                        // R1 is the background loaded below for directions 1 and 3 and R0 for the
                        // rest. Both are required whatever the current direction is.
                        if (!File.Exists("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\M0-S0-V-R1.png"))
                        {
                            continue;
                        }

                        // Shared by the three file loops below. Once one loop sets it false the
                        // pass is abandoned, so it never needs resetting between them.
                        bool allFound = true;
                        // Title files are numbered S0 to S14, one per value of index.
                        // ShowCustomizeTitleAndUnit later loads the file for the current item.
                        for (int i = 0; i < 15; i++)
                        {
                            if (!File.Exists("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + i.ToString() + "-O-R12.png"))
                            {
                                allFound = false;
                                break;
                            }
                        }

                        // A missing title file abandons the pass before the unit and digit files
                        // are checked.
                        if (!allFound)
                        {
                            continue;
                        }

                        // Unit files use the same S0 to S14 numbering with suffix R13. All fifteen
                        // are required, including S9, although index 9 never shows a unit.
                        for (int i = 0; i < 15; i++)
                        {
                            if (!File.Exists("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + i.ToString() + "-O-R13.png"))
                            {
                                allFound = false;
                                break;
                            }
                        }

                        if (!allFound)
                        {
                            continue;
                        }

                        // Ten digit files, R20 to R29, are required. The layout action below loads
                        // R21 to R24.
                        for (int i = 0; i < 10; i++)
                        {
                            if (!File.Exists("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\number\\M0-S0-O-R2" + i.ToString() + ".png"))
                            {
                                allFound = false;
                                break;
                            }
                        }

                        if (!allFound)
                        {
                            continue;
                        }

                        // Layout values used as Thickness margins on the overlay controls. marginX
                        // and marginY place the whole block; titleOffsetY, digitOffsetY and
                        // unitOffsetY set the three rows; digitOffsetX shifts the first digit, and
                        // textOffsetX shifts the title and unit.
                        double marginX;
                        double marginY;
                        double digitOffsetX;
                        double textOffsetX;
                        double titleOffsetY;
                        double digitOffsetY;
                        double unitOffsetY;
                        // Directions 0 and 2 share every offset and differ only in marginY, 915
                        // against 997. Direction 3 and the default share every offset and differ
                        // only in marginX, 347 against 265.
                        switch (Panel_DirectionSetting.CurrentDirection)
                        {
                            case 2:
                                // Traced for direction 2: the title lands at (335, 1032.5), the
                                // first digit at (362.9, 1100.825) and the unit at (335,
                                // 1172.875).
                                marginX = 335d;
                                marginY = 997d;
                                digitOffsetX = 27.9;
                                titleOffsetY = 35.5;
                                digitOffsetY = 103.825;
                                unitOffsetY = 175.875;
                                textOffsetX = 0d;
                                break;
                            case 3:
                                // Traced for direction 3: the title lands at (378, 1005.6), the
                                // first digit at (405.9, 1066.825) and the unit at (378, 1129.6).
                                marginX = 347d;
                                marginY = 987d;
                                digitOffsetX = 58.9;
                                titleOffsetY = 18.6;
                                digitOffsetY = 79.825;
                                unitOffsetY = 142.6;
                                textOffsetX = 31d;
                                break;
                            case 0:
                                marginX = 335d;
                                marginY = 915d;
                                digitOffsetX = 27.9;
                                titleOffsetY = 35.5;
                                digitOffsetY = 103.825;
                                unitOffsetY = 175.875;
                                textOffsetX = 0d;
                                break;
                            default:
                                // Covers direction 1 and any value outside 0 to 3. The title lands
                                // at (296, 1005.6) and the first digit at (323.9, 1066.825).
                                marginX = 265d;
                                marginY = 987d;
                                digitOffsetX = 58.9;
                                titleOffsetY = 18.6;
                                digitOffsetY = 79.825;
                                unitOffsetY = 142.6;
                                textOffsetX = 31d;
                                break;
                        }

                        // Background, positions and digit images change together in one action. It
                        // does not clear waitForUi; the item action posted right after it does.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            BitmapImage background;
                            // Read again here on the UI thread to choose the background. The
                            // margins above were chosen from the value read earlier on the worker
                            // thread.
                            int direction = Panel_DirectionSetting.CurrentDirection;
                            if (direction == 1 || direction == 3)
                            {
                                background = LoadHWMonitorImageFile("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\M0-S0-V-R1.png");
                            }
                            else
                            {
                                background = LoadHWMonitorImageFile("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\M0-S0-V-R0.png");
                            }

                            // The same bitmap goes into both preview images, so either
                            // orientation's image shows the custom background.
                            LCD_previewH.Source = background;
                            LCD_previewV.Source = background;

                            // Title and unit share the x position marginX + textOffsetX and differ
                            // only in y. Direction 0 gives the title (335, 950.5) and the unit
                            // (335, 1090.875).
                            HardwareMonitor_title.Margin = new Thickness(marginX + textOffsetX, marginY + titleOffsetY, 0d, 0d);
                            // The four digit slots sit 32.55 apart in x. With direction 0, marginX
                            // 335 and digitOffsetX 27.9 give 362.9, 395.45, 428.0 and 460.55, all
                            // at y 1018.825.
                            HardwareMonitor_1.Margin = new Thickness(marginX + digitOffsetX, marginY + digitOffsetY, 0d, 0d);
                            HardwareMonitor_2.Margin = new Thickness(marginX + digitOffsetX + 32.55, marginY + digitOffsetY, 0d, 0d);
                            HardwareMonitor_3.Margin = new Thickness(marginX + digitOffsetX + 65.1, marginY + digitOffsetY, 0d, 0d);
                            HardwareMonitor_4.Margin = new Thickness(marginX + digitOffsetX + 97.65, marginY + digitOffsetY, 0d, 0d);
                            HardwareMonitor_unit.Margin = new Thickness(marginX + textOffsetX, marginY + unitOffsetY, 0d, 0d);

                            // The digit slots always get the same four files, R21 to R24 in order,
                            // whatever item is selected.
                            HardwareMonitor_1.Source = LoadHWMonitorImageFile("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\number\\M0-S0-O-R21.png");
                            HardwareMonitor_2.Source = LoadHWMonitorImageFile("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\number\\M0-S0-O-R22.png");
                            HardwareMonitor_3.Source = LoadHWMonitorImageFile("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\number\\M0-S0-O-R23.png");
                            HardwareMonitor_4.Source = LoadHWMonitorImageFile("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\number\\M0-S0-O-R24.png");
                        }));

                        // Same index-to-checkbox pairing as the packaged paths. For an enabled
                        // item, that item's title and unit are drawn over the background set just
                        // above.
                        switch (index)
                        {
                            case 0:
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (ckbCPU_Frequency.IsChecked == true)
                                    {
                                        // index here is the shared loop variable, read when the
                                        // action runs. It still holds this pass's item because the
                                        // worker stays in the spin-wait until this action clears
                                        // waitForUi.
                                        ShowCustomizeTitleAndUnit(index, true);
                                    }
                                    else
                                    {
                                        // An unchecked item still gets the background and digits
                                        // from the earlier action, but its title and unit stay as
                                        // they were.
                                        sleepAfter = false;
                                    }

                                    waitForUi = false;
                                }));
                                break;
                            case 1:
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (ckbCPU_Temperature.IsChecked == true)
                                    {
                                        ShowCustomizeTitleAndUnit(index, true);
                                    }
                                    else
                                    {
                                        sleepAfter = false;
                                    }

                                    waitForUi = false;
                                }));
                                break;
                            case 2:
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (ckbGPU_Frequency.IsChecked == true)
                                    {
                                        ShowCustomizeTitleAndUnit(index, true);
                                    }
                                    else
                                    {
                                        sleepAfter = false;
                                    }

                                    waitForUi = false;
                                }));
                                break;
                            case 3:
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (ckbGPU_Usage.IsChecked == true)
                                    {
                                        ShowCustomizeTitleAndUnit(index, true);
                                    }
                                    else
                                    {
                                        sleepAfter = false;
                                    }

                                    waitForUi = false;
                                }));
                                break;
                            case 4:
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (ckbFanSpeed_Pump.IsChecked == true)
                                    {
                                        ShowCustomizeTitleAndUnit(index, true);
                                    }
                                    else
                                    {
                                        sleepAfter = false;
                                    }

                                    waitForUi = false;
                                }));
                                break;
                            case 5:
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (ckbFanSpeed_Radiator.IsChecked == true)
                                    {
                                        ShowCustomizeTitleAndUnit(index, true);
                                    }
                                    else
                                    {
                                        sleepAfter = false;
                                    }

                                    waitForUi = false;
                                }));
                                break;
                            case 6:
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (ckbFanSpeed_WaterBlock.IsChecked == true)
                                    {
                                        ShowCustomizeTitleAndUnit(index, true);
                                    }
                                    else
                                    {
                                        sleepAfter = false;
                                    }

                                    waitForUi = false;
                                }));
                                break;
                            case 7:
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (ckbFanSpeed_GISmart.IsChecked == true)
                                    {
                                        ShowCustomizeTitleAndUnit(index, true);
                                    }
                                    else
                                    {
                                        sleepAfter = false;
                                    }

                                    waitForUi = false;
                                }));
                                break;
                            case 8:
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (ckbMore_LiquidTemperature.IsChecked == true)
                                    {
                                        ShowCustomizeTitleAndUnit(index, true);
                                    }
                                    else
                                    {
                                        sleepAfter = false;
                                    }

                                    waitForUi = false;
                                }));
                                break;
                            case 9:
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // FPS is the only item passed hasUnit false, so its unit image
                                    // is cleared rather than loaded.
                                    if (ckbMore_FPS.IsChecked == true)
                                    {
                                        ShowCustomizeTitleAndUnit(index, false);
                                    }
                                    else
                                    {
                                        sleepAfter = false;
                                    }

                                    waitForUi = false;
                                }));
                                break;
                            case 10:
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (ckbPSU_PSUTemperature.IsChecked == true)
                                    {
                                        ShowCustomizeTitleAndUnit(index, true);
                                    }
                                    else
                                    {
                                        sleepAfter = false;
                                    }

                                    waitForUi = false;
                                }));
                                break;
                            case 11:
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (ckbPSU_PSUOutputWattage.IsChecked == true)
                                    {
                                        ShowCustomizeTitleAndUnit(index, true);
                                    }
                                    else
                                    {
                                        sleepAfter = false;
                                    }

                                    waitForUi = false;
                                }));
                                break;
                            case 12:
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (ckbPSU_PSUEffeciency.IsChecked == true)
                                    {
                                        ShowCustomizeTitleAndUnit(index, true);
                                    }
                                    else
                                    {
                                        sleepAfter = false;
                                    }

                                    waitForUi = false;
                                }));
                                break;
                            case 13:
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (ckbCPU_Usage.IsChecked == true)
                                    {
                                        ShowCustomizeTitleAndUnit(index, true);
                                    }
                                    else
                                    {
                                        sleepAfter = false;
                                    }

                                    waitForUi = false;
                                }));
                                break;
                            case 14:
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (ckbGPU_Temperature.IsChecked == true)
                                    {
                                        ShowCustomizeTitleAndUnit(index, true);
                                    }
                                    else
                                    {
                                        sleepAfter = false;
                                    }

                                    waitForUi = false;
                                }));
                                break;
                        }
                    }

                    // index is always in 0 to 14, and every value has a case that clears the flag,
                    // so the wait ends once the dispatcher runs this pass's item action. By then
                    // the earlier clearing or layout action of the same pass has also run.
                    while (waitForUi)
                    {
                        // Polls every five milliseconds until the UI thread has finished the item
                        // action.
                        Thread.Sleep(5);
                    }

                    // Enabled items hold for three seconds; disabled ones skip it. If only items 0
                    // and 3 are checked, the cycle shows 0 for 3 s, passes 1 and 2 within a few
                    // milliseconds each, shows 3 for 3 s, and so on.
                    if (sleepAfter)
                    {
                        Thread.Sleep(3000);
                    }

                    // Wraps 14 back to 0, keeping index inside the range every switch covers.
                    index++;
                    if (index > 14)
                    {
                        index = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the title and unit images for one item from the title and unit folders. For
        /// example, itemIndex 3 loads title\M0-S3-O-R12.png and unit\M0-S3-O-R13.png. It sets
        /// control properties, so it must run on the UI thread. Here it is only called from
        /// dispatched actions, after ShowMonitorImg has confirmed that all fifteen title and unit
        /// files exist.
        /// </summary>
        private void ShowCustomizeTitleAndUnit(int itemIndex, bool hasUnit)
        {
            HardwareMonitor_title.Source = LoadHWMonitorImageFile("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + itemIndex.ToString() + "-O-R12.png");
            // With hasUnit false the unit image is emptied, so a unit left over from the previous
            // item does not stay on screen.
            if (hasUnit)
            {
                HardwareMonitor_unit.Source = LoadHWMonitorImageFile("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + itemIndex.ToString() + "-O-R13.png");
            }
            else
            {
                HardwareMonitor_unit.Source = null;
            }
        }

        /// <summary>
        /// Loads a disk image through a FileStream rather than a Uri. FileMode.Open throws if the
        /// file is missing, so callers check existence first. Callers here invoke it only inside
        /// dispatched actions, so the bitmap is created on the UI thread that displays it.
        /// </summary>
        private static BitmapImage LoadHWMonitorImageFile(string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Open))
            {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad makes EndInit decode the whole image at once. The using block can then
                // close the stream without breaking the returned bitmap, and the file is not held
                // open afterwards.
                image.CacheOption = BitmapCacheOption.OnLoad;
                // BitmapImage accepts CacheOption and StreamSource only between BeginInit and
                // EndInit.
                image.StreamSource = stream;
                image.EndInit();
                // Returning inside the using block still disposes the stream; the image keeps its
                // decoded pixels.
                return image;
            }
        }
    }
}
