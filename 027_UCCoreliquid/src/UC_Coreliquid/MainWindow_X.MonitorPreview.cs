/*
 * Runs an endless loop that drives the hardware-monitor preview on the Home page. It steps through
 * fifteen monitored items and shows each ticked item's preview for about three seconds.
 * CurrentHWDesignIndex chooses the kind of preview. The built-in designs load one packed resource
 * image per item into the horizontal or vertical preview control. Design 4 instead composes a
 * background, a title, a unit and four digit images from files under the common application data
 * folder, and places them with margins chosen by the liquid direction. All control access goes
 * through Application.Current.Dispatcher, and the worker waits on the captured bWait flag until
 * the queued work has run before it advances Index.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CS_CommonAPI;
using CS_CommonAPI.Manager;
using CS_CommonAPI.Struct_model;
using CS_CommonAPI.UIWindow;
using CS_CommonAPI.DLLManager;
using UC_Coreliquid.Manager;
using UC_Coreliquid.Model;
using static UC_Coreliquid.MainWindow_X;
using static UC_Coreliquid.Manager.DeviceConnect;
using static UC_Coreliquid.Manager.DeviceControl;
using Control = System.Windows.Controls.Control;
using MessageBox = System.Windows.MessageBox;


namespace UC_Coreliquid
{
    public partial class MainWindow_X : UserControl
    {
        /// <summary>
        /// Never returns, so it has to run on a worker thread. Run on the UI thread, it would block
        /// the dispatcher, the callbacks that clear bWait could never run, and the wait at the
        /// bottom would loop forever. Index, bSleep and bWait are locals shared with the dispatched
        /// lambdas through closures, which is how the UI side reports back to this thread.
        /// </summary>
        private void ShowMonitorImg()
        {
            // Position in the 0..14 cycle of monitored items. It selects the check box, the packed
            // image number (Index + 1, two digits) and, in design 4, the S-number of the title and
            // unit files. It only advances at the bottom of a full pass, so every early continue
            // retries the same item.
            int Index = 0;
            // A callback clears this when the current item's check box is not ticked, so the pass
            // ends without the 3000 ms display pause and the next item is tried at once.
            bool bSleep = true;
            // The last callback queued in a pass clears this. The worker polls it before touching
            // Index, and the lambdas read Index when they run, not when they are queued, so they
            // always see this pass's value.
            bool bWait = true;
            while (true)
            {
                // Outside the Home page nothing is drawn. The loop polls every three seconds and
                // keeps Index, so the cycle resumes at the same item when Home is shown again.
                if (CurrentLCDPage != E_Setting_Section.Home)
                {
                    Thread.Sleep(3000);
                    continue;
                }

                // Both flags are reset every pass because the previous pass's callbacks may have
                // cleared them. Without this reset, a leftover false bWait would skip the wait for
                // the UI thread, and a leftover false bSleep would skip the pause for an item that
                // is shown.
                bSleep = true;
                bWait = true;
                // Base of a pack URI into this assembly's Images folder. MainData.sS_SP is
                // inserted right after Images, so its value picks which image subfolder is read.
                // The design, orientation and two-digit item number are appended below.
                string img_resource = "pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/HW Monitor S/coreliquid_s_hwmonitor_";
                // Design 2 maps to other01_, 3 to other02_ and 4 to customize_. Any other value,
                // including 0, 1 or out-of-range numbers, falls back to rainbow_.
                switch (CurrentHWDesignIndex)
                {
                    case 2:
                        img_resource += "other01_";
                        break;
                    case 3:
                        img_resource += "other02_";
                        break;
                    case 4:
                        img_resource += "customize_";
                        break;
                    default:
                        img_resource += "rainbow_";
                        break;
                }

                // Designs other than 4 show one prebuilt image per item. Design 4 assembles its
                // preview from separate files on disk in the else branch.
                if (CurrentHWDesignIndex != 4)
                {
                    // Clears the title, digit and unit images that the design 4 branch loads, and
                    // makes HardwareMonitor_Rect transparent, so none of them stays on top of a
                    // built-in design. This callback does not touch bWait. The per-item callback
                    // queued next from this thread runs after it at the same default priority.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        HardwareMonitor_Rect.Fill = Brushes.Transparent;
                        HardwareMonitor_title.Source = null;
                        HardwareMonitor_1.Source = null;
                        HardwareMonitor_2.Source = null;
                        HardwareMonitor_3.Source = null;
                        HardwareMonitor_4.Source = null;
                        HardwareMonitor_unit.Source = null;
                    }));

                    // Clockwise90 and Counterclockwise90 use the horizontal control LCD_previewH
                    // and the h_ image set. Every other direction, including None and
                    // Clockwise180, uses LCD_previewV and the v_ set.
                    switch (Panel_DirectionSetting.CurrentDirection)
                    {
                        case LiquidDirection.Clockwise90:
                        case LiquidDirection.Counterclockwise90:
                            img_resource += "h_";
                            // Each case reads one item's check box on the UI thread and loads the
                            // image numbered Index + 1. For example, design 3 with Clockwise90 and
                            // Index 4 gives the path ending
                            // coreliquid_s_hwmonitor_other02_h_05.png.
                            switch (Index)
                            {
                                // Index 0 pairs with ckbCPU_Frequency and image 01. IsChecked is a
                                // nullable bool, so comparing with true treats both false and null
                                // as not ticked.
                                case 0:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbCPU_Frequency.IsChecked == true)
                                        {
                                            // Replaces only the horizontal preview's source.
                                            // LCD_previewV keeps what it last showed, so only the
                                            // control for the current orientation changes.
                                            LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "01.png"));
                                        }
                                        else
                                        {
                                            // Unticked items are skipped rather than shown. The
                                            // preview keeps the previous item's image, and the
                                            // worker moves to the next Index without sleeping.
                                            bSleep = false;
                                        }
                                        // Set in both branches, so the worker's wait ends as soon
                                        // as this callback has run, whatever the check box state.
                                        bWait = false;
                                    }));
                                    break;
                                // Index 1 pairs with ckbCPU_Temperature and image 02 of the
                                // horizontal set.
                                case 1:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbCPU_Temperature.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "02.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 2 pairs with ckbGPU_Frequency and image 03.
                                case 2:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbGPU_Frequency.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "03.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 3 pairs with ckbGPU_Usage and image 04.
                                case 3:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbGPU_Usage.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "04.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 4 pairs with ckbFanSpeed_Pump and image 05.
                                case 4:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_Pump.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "05.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 5 pairs with ckbFanSpeed_Radiator and image 06.
                                case 5:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_Radiator.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "06.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 6 pairs with ckbFanSpeed_WaterBlock and image 07.
                                case 6:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_WaterBlock.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "07.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 7 pairs with ckbFanSpeed_GISmart and image 08.
                                case 7:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_GISmart.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "08.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 8 pairs with ckbMore_LiquidTemperature and image 09.
                                case 8:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbMore_LiquidTemperature.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "09.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 9 pairs with ckbMore_FPS and image 10.
                                case 9:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbMore_FPS.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "10.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 10 pairs with ckbPSU_PSUTemperature and image 11.
                                case 10:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbPSU_PSUTemperature.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "11.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 11 pairs with ckbPSU_PSUOutputWattage and image 12.
                                case 11:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbPSU_PSUOutputWattage.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "12.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 12 pairs with ckbPSU_PSUEffeciency and image 13.
                                case 12:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbPSU_PSUEffeciency.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "13.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 13 pairs with ckbCPU_Usage and image 14. The display order
                                // follows Index, not device, so CPU usage comes after the PSU
                                // items.
                                case 13:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbCPU_Usage.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "14.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 14 is the last item, paired with ckbGPU_Temperature and
                                // image 15. The bottom of the loop wraps back to 0 after it.
                                case 14:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbGPU_Temperature.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri(img_resource + "15.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                            }
                            break;
                        default:
                            // Vertical set. It uses the same item-to-check-box mapping as the
                            // horizontal switch but writes LCD_previewV. For example, design 0
                            // with direction None and Index 0 gives the path ending
                            // rainbow_v_01.png.
                            img_resource += "v_";
                            switch (Index)
                            {
                                // Index 0 in the vertical set: ckbCPU_Frequency, image v_01.
                                case 0:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbCPU_Frequency.IsChecked == true)
                                        {
                                            // Only LCD_previewV changes. LCD_previewH keeps
                                            // whatever it last showed.
                                            LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "01.png"));
                                        }
                                        else
                                        {
                                            // As in the horizontal set, an unticked item leaves
                                            // the previous image in place and skips the pause.
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 1 in the vertical set: ckbCPU_Temperature, image v_02.
                                case 1:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbCPU_Temperature.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "02.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 2 in the vertical set: ckbGPU_Frequency, image v_03.
                                case 2:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbGPU_Frequency.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "03.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 3 in the vertical set: ckbGPU_Usage, image v_04.
                                case 3:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbGPU_Usage.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "04.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 4 in the vertical set: ckbFanSpeed_Pump, image v_05.
                                case 4:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_Pump.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "05.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 5 in the vertical set: ckbFanSpeed_Radiator, image v_06.
                                case 5:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_Radiator.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "06.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 6 in the vertical set: ckbFanSpeed_WaterBlock, image v_07.
                                case 6:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_WaterBlock.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "07.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 7 in the vertical set: ckbFanSpeed_GISmart, image v_08.
                                case 7:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbFanSpeed_GISmart.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "08.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 8 in the vertical set: ckbMore_LiquidTemperature, image
                                // v_09.
                                case 8:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbMore_LiquidTemperature.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "09.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 9 in the vertical set: ckbMore_FPS, image v_10.
                                case 9:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbMore_FPS.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "10.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 10 in the vertical set: ckbPSU_PSUTemperature, image v_11.
                                case 10:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbPSU_PSUTemperature.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "11.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 11 in the vertical set: ckbPSU_PSUOutputWattage, image
                                // v_12.
                                case 11:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbPSU_PSUOutputWattage.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "12.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 12 in the vertical set: ckbPSU_PSUEffeciency, image v_13.
                                case 12:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbPSU_PSUEffeciency.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "13.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 13 in the vertical set: ckbCPU_Usage, image v_14.
                                case 13:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbCPU_Usage.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "14.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                                // Index 14 in the vertical set: ckbGPU_Temperature, image v_15,
                                // after which Index wraps to 0.
                                case 14:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        if (ckbGPU_Temperature.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri(img_resource + "15.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    }));
                                    break;
                            }
                            break;
                    }
                }
                else
                {
                    // Design 4 needs files in a fixed folder under CommonApplicationData that this
                    // method does not create. Each required file is checked here on the worker
                    // thread before anything is queued. If one is missing, the pass restarts at
                    // once with the same Index, without waiting or sleeping, until the file
                    // appears or the design or page changes.
                    if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\" + "M0-S0-V-R0.png") == false)
                    {
                        continue;
                    }
                    // R1 is the background loaded below for the two 90-degree directions and R0
                    // for all others. Both must exist whatever direction is active.
                    if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\" + "M0-S0-V-R1.png") == false)
                    {
                        continue;
                    }
                    // Shared by the three loops below. Any missing file clears it, and the check
                    // after that loop restarts the pass.
                    bool flag = true;
                    // Title images M0-S0-O-R12.png through M0-S14-O-R12.png, one per item index.
                    // All 15 must exist even though a pass shows only one.
                    for (int j = 0; j < 15; j++)
                    {
                        if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + j + "-O-R12.png") == false)
                        {
                            flag = false;
                            break;
                        }
                    }
                    if (flag == false)
                    {
                        continue;
                    }
                    // Unit images M0-S0-O-R13.png through M0-S14-O-R13.png. flag is still true on
                    // entry, because any earlier failure has already continued the loop.
                    for (int j = 0; j < 15; j++)
                    {
                        if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + j + "-O-R13.png") == false)
                        {
                            flag = false;
                            break;
                        }
                    }
                    if (flag == false)
                    {
                        continue;
                    }
                    // Digit images. j is appended right after R2, giving M0-S0-O-R20.png through
                    // M0-S0-O-R29.png. The dispatched code below loads R21 to R24 only.
                    for (int j = 0; j < 10; j++)
                    {
                        if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\number\\" + "M0-S0-O-R2" + j + ".png") == false)
                        {
                            flag = false;
                            break;
                        }
                    }
                    if (flag == false)
                    {
                        continue;
                    }

                    // margX and margY are the anchor of the overlay. offset0 shifts the digit row
                    // sideways and offset4 shifts title and unit. offset1, offset2 and offset3 set
                    // the vertical position of title, digits and unit.
                    double margX = 0, margY = 0, offset0 = 0, offset4 = 0, offset1 = 0, offset2 = 0, offset3 = 0;
                    // Clockwise180 and None share all offsets and differ only in margY (997
                    // against 915). Clockwise90 and Counterclockwise90 share offsets and margY and
                    // differ only in margX (347 against 265).
                    switch (Panel_DirectionSetting.CurrentDirection)
                    {
                        case LiquidDirection.Clockwise180:
                            margX = 335;
                            margY = 997;
                            offset0 = 27.9;
                            offset1 = 35.5;
                            offset2 = 103.825;
                            offset3 = 175.875;
                            offset4 = 0;
                            break;
                        case LiquidDirection.Clockwise90:
                            margX = 347;
                            margY = 987;
                            offset0 = 58.9;
                            offset1 = 18.6;
                            offset2 = 79.825;
                            offset3 = 142.6;
                            offset4 = 31;
                            break;
                        case LiquidDirection.None:
                            margX = 335;
                            margY = 915;
                            offset0 = 27.9;
                            offset1 = 35.5;
                            offset2 = 103.825;
                            offset3 = 175.875;
                            offset4 = 0;
                            break;
                        // default is stacked on Counterclockwise90, so any direction value not
                        // named above takes the Counterclockwise90 anchor and offsets.
                        default:
                        case LiquidDirection.Counterclockwise90:
                            margX = 265;
                            margY = 987;
                            offset0 = 58.9;
                            offset1 = 18.6;
                            offset2 = 79.825;
                            offset3 = 142.6;
                            offset4 = 31;
                            break;
                    }

                    // Loads the background and the four digit images and positions the overlay. It
                    // is queued before the per-item callback, so in first-in first-out order at
                    // equal priority it has run by the time that callback clears bWait.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // One stream variable reused for all five files opened in this callback.
                        // Each stream is closed before the next is opened.
                        FileStream fs;
                        // Same orientation split as the built-in designs: the two 90-degree
                        // directions read background R1 and every other direction reads R0.
                        switch (Panel_DirectionSetting.CurrentDirection)
                        {
                            case LiquidDirection.Clockwise90:
                            case LiquidDirection.Counterclockwise90:
                                fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\" + "M0-S0-V-R1.png", FileMode.Open);
                                break;
                            default:
                                fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\" + "M0-S0-V-R0.png", FileMode.Open);
                                break;
                        }
                        // BeginInit and EndInit bracket the setup, and StreamSource has to be
                        // assigned between them for the bitmap to read from the file.
                        var image = new BitmapImage();
                        image.BeginInit();
                        // OnLoad decodes the whole image during EndInit, which lets the stream be
                        // closed right afterwards. With the default lazy caching, the bitmap could
                        // still need the stream after it was closed.
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.StreamSource = fs;
                        image.EndInit();
                        // The same background goes into both preview controls, so whichever one
                        // the layout shows has it.
                        LCD_previewH.Source = image;
                        LCD_previewV.Source = image;
                        // Releases the file handle. The decoded pixels stay in the BitmapImage.
                        fs.Close();

                        // Worked example for Clockwise180 (margX 335, margY 997, offset4 0): title
                        // at (335, 997 + 35.5) = (335, 1032.5), and unit at (335, 997 + 175.875) =
                        // (335, 1172.875).
                        HardwareMonitor_title.Margin = new Thickness(margX + offset4, margY + offset1, 0, 0);
                        // The digits share one row at margY + offset2 and step 32.55 to the right.
                        // For Clockwise180 the left edges are 335 + 27.9 = 362.9, then 395.45,
                        // 428.0 and 460.55, all with top 1100.825.
                        HardwareMonitor_1.Margin = new Thickness(margX + offset0, margY + offset2, 0, 0);
                        HardwareMonitor_2.Margin = new Thickness(margX + offset0 + 32.55, margY + offset2, 0, 0);
                        HardwareMonitor_3.Margin = new Thickness(margX + offset0 + 65.1, margY + offset2, 0, 0);
                        HardwareMonitor_4.Margin = new Thickness(margX + offset0 + 97.65, margY + offset2, 0, 0);
                        HardwareMonitor_unit.Margin = new Thickness(margX + offset4, margY + offset3, 0, 0);

                        // The four digit slots always show the fixed files R21, R22, R23 and R24
                        // in that order. They depend neither on Index nor on any measured value.
                        fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\number\\M0-S0-O-R21.png", FileMode.Open);
                        image = new BitmapImage();
                        image.BeginInit();
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.StreamSource = fs;
                        image.EndInit();
                        HardwareMonitor_1.Source = image;
                        fs.Close();
                        fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\number\\M0-S0-O-R22.png", FileMode.Open);
                        image = new BitmapImage();
                        image.BeginInit();
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.StreamSource = fs;
                        image.EndInit();
                        HardwareMonitor_2.Source = image;
                        fs.Close();
                        fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\number\\M0-S0-O-R23.png", FileMode.Open);
                        image = new BitmapImage();
                        image.BeginInit();
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.StreamSource = fs;
                        image.EndInit();
                        HardwareMonitor_3.Source = image;
                        fs.Close();
                        fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\number\\M0-S0-O-R24.png", FileMode.Open);
                        image = new BitmapImage();
                        image.BeginInit();
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.StreamSource = fs;
                        image.EndInit();
                        HardwareMonitor_4.Source = image;
                        fs.Close();
                    }));

                    // Last callback of the pass. For a ticked item it loads the title and unit
                    // images numbered by Index. Index is read on the UI thread and still holds
                    // this pass's value, because the worker waits for bWait before incrementing
                    // it.
                    switch (Index)
                    {
                        case 0:
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // Index 0 (ckbCPU_Frequency) loads title M0-S0-O-R12.png and unit
                                // M0-S0-O-R13.png.
                                if (ckbCPU_Frequency.IsChecked == true)
                                {
                                    // Index is concatenated without padding, so these names run
                                    // from S0 to S14, unlike the two-digit packed image numbers.
                                    FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                    var image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_title.Source = image;
                                    fs.Close();
                                    fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                    image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    // Replaces the unit left by the previous item, which for Index
                                    // 10 after the FPS item restores a unit after a cleared slot.
                                    HardwareMonitor_unit.Source = image;
                                    fs.Close();
                                }
                                else
                                {
                                    // When unticked, title and unit keep the previous item's
                                    // images, although the background and digits were already
                                    // refreshed by the earlier callback.
                                    bSleep = false;
                                }
                                bWait = false;
                            }));
                            break;
                        // Index 1 (ckbCPU_Temperature) uses the S1 title and unit files.
                        case 1:
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (ckbCPU_Temperature.IsChecked == true)
                                {
                                    FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                    var image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_title.Source = image;
                                    fs.Close();
                                    fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                    image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_unit.Source = image;
                                    fs.Close();
                                }
                                else
                                {
                                    bSleep = false;
                                }
                                bWait = false;
                            }));
                            break;
                        // Index 2 (ckbGPU_Frequency) uses the S2 title and unit files.
                        case 2:
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (ckbGPU_Frequency.IsChecked == true)
                                {
                                    FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                    var image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_title.Source = image;
                                    fs.Close();
                                    fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                    image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_unit.Source = image;
                                    fs.Close();
                                }
                                else
                                {
                                    bSleep = false;
                                }
                                bWait = false;
                            }));
                            break;
                        // Index 3 (ckbGPU_Usage) uses the S3 title and unit files.
                        case 3:
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (ckbGPU_Usage.IsChecked == true)
                                {
                                    FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                    var image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_title.Source = image;
                                    fs.Close();
                                    fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                    image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_unit.Source = image;
                                    fs.Close();
                                }
                                else
                                {
                                    bSleep = false;
                                }
                                bWait = false;
                            }));
                            break;
                        // Index 4 (ckbFanSpeed_Pump) uses the S4 title and unit files.
                        case 4:
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (ckbFanSpeed_Pump.IsChecked == true)
                                {
                                    FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                    var image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_title.Source = image;
                                    fs.Close();
                                    fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                    image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_unit.Source = image;
                                    fs.Close();
                                }
                                else
                                {
                                    bSleep = false;
                                }
                                bWait = false;
                            }));
                            break;
                        // Index 5 (ckbFanSpeed_Radiator) uses the S5 title and unit files.
                        case 5:
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (ckbFanSpeed_Radiator.IsChecked == true)
                                {
                                    FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                    var image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_title.Source = image;
                                    fs.Close();
                                    fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                    image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_unit.Source = image;
                                    fs.Close();
                                }
                                else
                                {
                                    bSleep = false;
                                }
                                bWait = false;
                            }));
                            break;
                        // Index 6 (ckbFanSpeed_WaterBlock) uses the S6 title and unit files.
                        case 6:
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (ckbFanSpeed_WaterBlock.IsChecked == true)
                                {
                                    FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                    var image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_title.Source = image;
                                    fs.Close();
                                    fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                    image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_unit.Source = image;
                                    fs.Close();
                                }
                                else
                                {
                                    bSleep = false;
                                }
                                bWait = false;
                            }));
                            break;
                        // Index 7 (ckbFanSpeed_GISmart) uses the S7 title and unit files.
                        case 7:
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (ckbFanSpeed_GISmart.IsChecked == true)
                                {
                                    FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                    var image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_title.Source = image;
                                    fs.Close();
                                    fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                    image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_unit.Source = image;
                                    fs.Close();
                                }
                                else
                                {
                                    bSleep = false;
                                }
                                bWait = false;
                            }));
                            break;
                        // Index 8 (ckbMore_LiquidTemperature) uses the S8 title and unit files.
                        case 8:
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (ckbMore_LiquidTemperature.IsChecked == true)
                                {
                                    FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                    var image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_title.Source = image;
                                    fs.Close();
                                    fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                    image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_unit.Source = image;
                                    fs.Close();
                                }
                                else
                                {
                                    bSleep = false;
                                }
                                bWait = false;
                            }));
                            break;
                        // Index 9 (ckbMore_FPS) is the one item shown with a title but no unit
                        // image.
                        case 9:
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (ckbMore_FPS.IsChecked == true)
                                {
                                    FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                    var image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_title.Source = image;
                                    fs.Close();
                                    // The unit slot is cleared instead of loading M0-S9-O-R13.png,
                                    // even though the existence check above required that file.
                                    HardwareMonitor_unit.Source = null;
                                }
                                else
                                {
                                    bSleep = false;
                                }
                                bWait = false;
                            }));
                            break;
                        // Index 10 (ckbPSU_PSUTemperature) uses the S10 title and unit files.
                        case 10:
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (ckbPSU_PSUTemperature.IsChecked == true)
                                {
                                    FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                    var image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_title.Source = image;
                                    fs.Close();
                                    fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                    image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_unit.Source = image;
                                    fs.Close();
                                }
                                else
                                {
                                    bSleep = false;
                                }
                                bWait = false;
                            }));
                            break;
                        // Index 11 (ckbPSU_PSUOutputWattage) uses the S11 title and unit files.
                        case 11:
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (ckbPSU_PSUOutputWattage.IsChecked == true)
                                {
                                    FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                    var image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_title.Source = image;
                                    fs.Close();
                                    fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                    image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_unit.Source = image;
                                    fs.Close();
                                }
                                else
                                {
                                    bSleep = false;
                                }
                                bWait = false;
                            }));
                            break;
                        // Index 12 (ckbPSU_PSUEffeciency) uses the S12 title and unit files.
                        case 12:
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (ckbPSU_PSUEffeciency.IsChecked == true)
                                {
                                    FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                    var image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_title.Source = image;
                                    fs.Close();
                                    fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                    image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_unit.Source = image;
                                    fs.Close();
                                }
                                else
                                {
                                    bSleep = false;
                                }
                                bWait = false;
                            }));
                            break;
                        // Index 13 (ckbCPU_Usage) uses the S13 title and unit files.
                        case 13:
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (ckbCPU_Usage.IsChecked == true)
                                {
                                    FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                    var image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_title.Source = image;
                                    fs.Close();
                                    fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                    image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_unit.Source = image;
                                    fs.Close();
                                }
                                else
                                {
                                    bSleep = false;
                                }
                                bWait = false;
                            }));
                            break;
                        // Index 14 (ckbGPU_Temperature) uses the S14 title and unit files, the
                        // highest number the existence loops require.
                        case 14:
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (ckbGPU_Temperature.IsChecked == true)
                                {
                                    FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                    var image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_title.Source = image;
                                    fs.Close();
                                    fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                    image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = fs;
                                    image.EndInit();
                                    HardwareMonitor_unit.Source = image;
                                    fs.Close();
                                }
                                else
                                {
                                    bSleep = false;
                                }
                                bWait = false;
                            }));
                            break;
                    }
                }
                // Blocks until the last callback of this pass has run. Every path reaching here
                // has queued one that clears bWait, because Index is always 0..14 and every case
                // clears it. Polling every 5 ms keeps the worker from running ahead of the UI
                // thread and changing Index under a pending lambda.
                while (bWait == true)
                {
                    Thread.Sleep(5);
                }
                // A shown item stays on screen for 3000 ms. A skipped item falls through at once,
                // so a run of unticked items passes in a few milliseconds each.
                if (bSleep == true)
                {
                    Thread.Sleep(3000);
                }
                // Moves to the next item and wraps after 14. For example, Index 14 becomes 15 and
                // is reset to 0, so each full cycle visits all fifteen items once.
                if (++Index > 14)
                {
                    Index = 0;
                }
            }
        }
    }
}
