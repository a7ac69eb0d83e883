/*
 * Runs an endless preview loop for the hardware monitor page of the LCD. On that page it steps
 * through fifteen readings and shows a preview image for each reading whose checkbox is ticked,
 * holding each shown reading for three seconds. The loop runs on a worker thread and queues every
 * UI change to the application dispatcher. After queueing, the worker spins on the shared bWait
 * flag until the queued action has run, and bSleep tells it whether the reading was shown and
 * earns the hold. Preset templates pick one packaged image per reading from the template, the
 * screen direction and, for the temperature readings, the temperature unit setting and a firmware
 * test. The custom template instead builds the preview from background, title, digit and unit
 * images on the system drive, placed with margins that depend on the direction.
 */
using System;
using System.Windows;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;
using System.Windows.Media.Imaging;

namespace UC_Coreliquid
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow_S : UserControl
    {
        //---------- Function ----------

        /// <summary>
        /// 顯示 Monitor 圖示
        /// </summary>
        private void ShowMonitorImg()
        {
            // Position in the fifteen-step reading cycle, 0 through 14, where each case of the
            // Index switches below is one reading and its checkbox. It is declared outside the
            // loop, so it survives from pass to pass and also through the time spent off the
            // monitor page. When the page comes back, the preview resumes from the same reading.
            int Index = 0;
            // The worker sets this to true at the start of each pass. A queued action sets it to
            // false when the reading's checkbox is not ticked, and the worker then skips the three
            // second hold and moves to the next reading at once. It is shared between the worker
            // thread and the UI thread through the closure.
            bool bSleep = true;
            // Handshake flag between this worker and the UI thread. The worker sets it before
            // queueing a reading action and then polls it, and the action clears it when it has
            // finished. This keeps a new pass from starting while the previous reading's action is
            // still queued.
            bool bWait = true;
            // Queues one custom-template reading action on the UI thread and clears bWait after it
            // in a finally: on every path, a missing or locked file included, so the worker never
            // waits forever.
            void PostReading(Action show) =>
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { try { show(); } finally { bWait = false; } }));
            // The loop never returns, blocks with Thread.Sleep and waits for actions queued on the
            // application dispatcher, so it must run on a thread other than the UI thread. Called
            // on the UI thread, it would spin on bWait forever, because the queued actions could
            // never run.
            while (true)
            {
                // CurrentLCDPage is read here on the worker thread once per pass. A page change
                // therefore takes effect at the next pass, which at the latest is after the
                // current three second hold ends.
                if (CurrentLCDPage == LCDPage.HW_Monitor)
                {
                    // Both flags are reset before anything is queued for this pass, because the
                    // queued actions are what clear them. Resetting them after the post could
                    // overwrite a value that an action had already written.
                    bSleep = true;
                    bWait = true;
                    // Base pack URI for the preset images compiled into this assembly's resources,
                    // with MainData.sS_SP inserted into the folder part. The template part, the
                    // direction letter and the two-digit reading number are appended below to form
                    // the full file name.
                    string img_resource = @"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + @"/HW Monitor S/coreliquid_s_hwmonitor_";
                    // Chooses the template part of the image name: Gradient gives other01_,
                    // Transparent gives other02_ and Customize gives customize_. Every other value
                    // falls to default and gives rainbow_.
                    switch (CurrentHWDesignIndex)
                    {
                        // The position of the default label does not matter in a C# switch. Any
                        // template value not named in the cases below ends up here.
                        default:
                            img_resource += "rainbow_";
                            break;
                        // Example: with Gradient, a horizontal direction and Index 0, the name
                        // becomes the base name plus other01_h_01.png.
                        case HW_Monitor_Template.Gradient:
                            img_resource += "other01_";
                            break;
                        case HW_Monitor_Template.Transparent:
                            img_resource += "other02_";
                            break;
                        case HW_Monitor_Template.Customize:
                            img_resource += "customize_";
                            break;
                    }
                    // Preset templates take this branch and show one packaged image per reading.
                    // The Customize template takes the else branch, which builds its images from
                    // files on disk instead.
                    if (CurrentHWDesignIndex != HW_Monitor_Template.Customize)
                    {
                        // Clears the overlay controls that the custom template fills, so switching
                        // from Customize back to a preset leaves no custom title, digits or unit
                        // on top of the preset image. This runs on every preset pass. It is queued
                        // before the reading action at the same priority, so the dispatcher runs
                        // it first.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // The transparent fill and null sources hide the overlay without
                            // removing the controls. The custom branch sets the image sources
                            // again but never sets this rectangle's fill.
                            HardwareMonitor_Rect.Fill = Brushes.Transparent;
                            HardwareMonitor_title.Source = null;
                            HardwareMonitor_1.Source = null;
                            HardwareMonitor_2.Source = null;
                            HardwareMonitor_3.Source = null;
                            HardwareMonitor_4.Source = null;
                            HardwareMonitor_unit.Source = null;
                        }));
                        // The direction picks both the image variant and the target control.
                        // Path_Left and Path_Right use the h_ images in LCD_previewH, and every
                        // other direction uses the v_ images in LCD_previewV. The preview control
                        // that is not targeted keeps whatever image it last had.
                        switch (Panel_DirectionSetting.CurrentDirection)
                        {
                            case LCD_Position_Idx_S.Path_Left:
                            case LCD_Position_Idx_S.Path_Right:
                                {
                                    // img_resource must not change after this append. The queued
                                    // lambdas read the variable when they run, not when they are
                                    // queued, so any later change would alter the name they load.
                                    img_resource += "h_";
                                    // Index picks the reading. For reading n the image number is n
                                    // + 1 written with two digits, so Index 0 loads 01.png and
                                    // Index 14 loads 15.png. The four temperature readings can
                                    // switch to 16.png through 19.png instead.
                                    switch (Index)
                                    {
                                        // CPU frequency, the first reading of the cycle, loads
                                        // image 01 with no unit or firmware test.
                                        case 0:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                // The checkbox is read inside the queued action
                                                // because WPF controls may only be touched on the UI
                                                // thread. Comparing IsChecked to true treats both
                                                // false and null, the indeterminate state, as not
                                                // ticked.
                                                if (ckbCPU_Frequency.IsChecked == true)
                                                {
                                                    // A new BitmapImage is built from the pack URI on
                                                    // every pass, and the control's previous image is
                                                    // replaced. Example: Transparent template,
                                                    // Path_Right and Index 0 load the base name plus
                                                    // other02_h_01.png.
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "01.png"));
                                                    LCD_previewH.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                // bWait is cleared after the image has been set, so
                                                // the worker's three second hold starts only once
                                                // this reading is on screen.
                                                bWait = false;
                                            }));
                                            break;
                                        // CPU temperature, the first of four readings whose image
                                        // depends on the temperature unit setting and the
                                        // firmware. The other three are liquid, PSU and GPU
                                        // temperature.
                                        case 1:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbCPU_Temperature.IsChecked == true)
                                                {
                                                    // The firmware test is made only when the
                                                    // temperature unit setting equals 1. Any other value
                                                    // always uses the regular image 02.png.
                                                    if (MainData.PELRAVELTempUnit == 1)
                                                    {
                                                        // && binds tighter than ||, so this reads (bSseries
                                                        // and FWVer above 10) or (bDseries and FWVer above
                                                        // 0). Example: an S series device with FWVer 10
                                                        // fails both parts and gets 02.png, and with FWVer
                                                        // 11 it gets 16.png. A D series device gets 16.png
                                                        // with any FWVer of 1 or more.
                                                        if (DataCenter.bSseries && MainData.FWVer > 10 || DataCenter.bDseries && MainData.FWVer > 0)
                                                        {
                                                            // Alternate CPU temperature image. Liquid, PSU and
                                                            // GPU temperature use 17, 18 and 19 under the same
                                                            // test.
                                                            BitmapImage img = new BitmapImage(new Uri(img_resource + "16.png"));
                                                            LCD_previewH.Source = img;
                                                        }
                                                        else
                                                        {
                                                            // The unit setting is 1 but the firmware test
                                                            // failed, so the regular image is kept.
                                                            BitmapImage img = new BitmapImage(new Uri(img_resource + "02.png"));
                                                            LCD_previewH.Source = img;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A unit setting other than 1 gives the regular CPU
                                                        // temperature image, whatever the firmware.
                                                        BitmapImage img = new BitmapImage(new Uri(img_resource + "02.png"));
                                                        LCD_previewH.Source = img;
                                                    }
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // GPU frequency loads image 03, and an unticked box only
                                        // clears bSleep.
                                        case 2:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbGPU_Frequency.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "03.png"));
                                                    LCD_previewH.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // GPU usage loads image 04, with no unit or firmware test.
                                        case 3:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbGPU_Usage.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "04.png"));
                                                    LCD_previewH.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // Pump fan speed loads image 05.
                                        case 4:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbFanSpeed_Pump.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "05.png"));
                                                    LCD_previewH.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // Radiator fan speed loads image 06.
                                        case 5:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbFanSpeed_Radiator.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "06.png"));
                                                    LCD_previewH.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // Water block fan speed loads image 07.
                                        case 6:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbFanSpeed_WaterBlock.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "07.png"));
                                                    LCD_previewH.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // ckbFanSpeed_GISmart gates image 08.
                                        case 7:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbFanSpeed_GISmart.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "08.png"));
                                                    LCD_previewH.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // Liquid temperature loads 09.png, or 17.png when the unit
                                        // setting is 1 and the firmware test passes.
                                        case 8:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbMore_LiquidTemperature.IsChecked == true)
                                                {
                                                    if (MainData.PELRAVELTempUnit == 1)
                                                    {
                                                        // Same firmware test as for CPU temperature.
                                                        // Example: a D series device with FWVer 0 fails it
                                                        // and keeps 09.png.
                                                        if (DataCenter.bSseries && MainData.FWVer > 10 || DataCenter.bDseries && MainData.FWVer > 0)
                                                        {
                                                            BitmapImage img = new BitmapImage(new Uri(img_resource + "17.png"));
                                                            LCD_previewH.Source = img;
                                                        }
                                                        else
                                                        {
                                                            BitmapImage img = new BitmapImage(new Uri(img_resource + "09.png"));
                                                            LCD_previewH.Source = img;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        BitmapImage img = new BitmapImage(new Uri(img_resource + "09.png"));
                                                        LCD_previewH.Source = img;
                                                    }
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // FPS loads image 10.
                                        case 9:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbMore_FPS.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "10.png"));
                                                    LCD_previewH.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // PSU temperature loads 11.png, or 18.png under the unit
                                        // and firmware test.
                                        case 10:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbPSU_PSUTemperature.IsChecked == true)
                                                {
                                                    if (MainData.PELRAVELTempUnit == 1)
                                                    {
                                                        if (DataCenter.bSseries && MainData.FWVer > 10 || DataCenter.bDseries && MainData.FWVer > 0)
                                                        {
                                                            BitmapImage img = new BitmapImage(new Uri(img_resource + "18.png"));
                                                            LCD_previewH.Source = img;
                                                        }
                                                        else
                                                        {
                                                            BitmapImage img = new BitmapImage(new Uri(img_resource + "11.png"));
                                                            LCD_previewH.Source = img;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        BitmapImage img = new BitmapImage(new Uri(img_resource + "11.png"));
                                                        LCD_previewH.Source = img;
                                                    }
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // PSU output wattage loads image 12.
                                        case 11:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbPSU_PSUOutputWattage.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "12.png"));
                                                    LCD_previewH.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // PSU efficiency loads image 13.
                                        case 12:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbPSU_PSUEffeciency.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "13.png"));
                                                    LCD_previewH.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // CPU usage sits at Index 13, apart from CPU frequency at
                                        // Index 0. Its image is 14.png, so the file number still
                                        // follows Index + 1.
                                        case 13:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbCPU_Usage.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "14.png"));
                                                    LCD_previewH.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // GPU temperature is the last reading of the cycle and
                                        // loads 15.png, or 19.png under the unit and firmware
                                        // test. After it, Index wraps to 0.
                                        case 14:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbGPU_Temperature.IsChecked == true)
                                                {
                                                    if (MainData.PELRAVELTempUnit == 1)
                                                    {
                                                        if (DataCenter.bSseries && MainData.FWVer > 10 || DataCenter.bDseries && MainData.FWVer > 0)
                                                        {
                                                            BitmapImage img = new BitmapImage(new Uri(img_resource + "19.png"));
                                                            LCD_previewH.Source = img;
                                                        }
                                                        else
                                                        {
                                                            BitmapImage img = new BitmapImage(new Uri(img_resource + "15.png"));
                                                            LCD_previewH.Source = img;
                                                        }

                                                    }
                                                    else
                                                    {
                                                        BitmapImage img = new BitmapImage(new Uri(img_resource + "15.png"));
                                                        LCD_previewH.Source = img;
                                                    }
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                    }
                                }
                                break;
                            // Vertical_Top, Vertical_Bottom and any other non-path direction land
                            // here. The cases below use the same checkboxes and image numbers as
                            // the horizontal ones, but with v_ in the name and LCD_previewV as the
                            // target.
                            default:
                                {
                                    // Example: Transparent template, Vertical_Top and Index 5 load
                                    // the base name plus other02_v_06.png into LCD_previewV.
                                    img_resource += "v_";
                                    // Same mapping as the horizontal switch: image number Index +
                                    // 1, with the temperature readings at Index 1, 8, 10 and 14
                                    // able to use 16 to 19.
                                    switch (Index)
                                    {
                                        case 0:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                // An unticked reading leaves the previous vertical
                                                // image on screen and only clears bSleep. The
                                                // preview therefore keeps showing the last ticked
                                                // reading while unticked ones are skipped.
                                                if (ckbCPU_Frequency.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "01.png"));
                                                    LCD_previewV.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // Vertical CPU temperature, with the same unit and
                                        // firmware choice between 02.png and 16.png as the
                                        // horizontal case.
                                        case 1:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbCPU_Temperature.IsChecked == true)
                                                {
                                                    if (MainData.PELRAVELTempUnit == 1)
                                                    {
                                                        // Example: unit setting 1 on an S series device with
                                                        // FWVer 12 loads the base name plus, for instance,
                                                        // rainbow_v_16.png with the default template.
                                                        if (DataCenter.bSseries && MainData.FWVer > 10 || DataCenter.bDseries && MainData.FWVer > 0)
                                                        {
                                                            BitmapImage img = new BitmapImage(new Uri(img_resource + "16.png"));
                                                            LCD_previewV.Source = img;
                                                        }
                                                        else
                                                        {
                                                            BitmapImage img = new BitmapImage(new Uri(img_resource + "02.png"));
                                                            LCD_previewV.Source = img;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        BitmapImage img = new BitmapImage(new Uri(img_resource + "02.png"));
                                                        LCD_previewV.Source = img;
                                                    }
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // Vertical GPU frequency loads image 03.
                                        case 2:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbGPU_Frequency.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "03.png"));
                                                    LCD_previewV.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        case 3:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbGPU_Usage.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "04.png"));
                                                    LCD_previewV.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // Vertical pump fan speed loads image 05.
                                        case 4:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbFanSpeed_Pump.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "05.png"));
                                                    LCD_previewV.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        case 5:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbFanSpeed_Radiator.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "06.png"));
                                                    LCD_previewV.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        case 6:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbFanSpeed_WaterBlock.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "07.png"));
                                                    LCD_previewV.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        case 7:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbFanSpeed_GISmart.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "08.png"));
                                                    LCD_previewV.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // Vertical liquid temperature chooses between 09.png and
                                        // 17.png.
                                        case 8:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbMore_LiquidTemperature.IsChecked == true)
                                                {
                                                    if (MainData.PELRAVELTempUnit == 1)
                                                    {
                                                        if (DataCenter.bSseries && MainData.FWVer > 10 || DataCenter.bDseries && MainData.FWVer > 0)
                                                        {
                                                            BitmapImage img = new BitmapImage(new Uri(img_resource + "17.png"));
                                                            LCD_previewV.Source = img;
                                                        }
                                                        else
                                                        {
                                                            BitmapImage img = new BitmapImage(new Uri(img_resource + "09.png"));
                                                            LCD_previewV.Source = img;
                                                        }

                                                    }
                                                    else
                                                    {
                                                        BitmapImage img = new BitmapImage(new Uri(img_resource + "09.png"));
                                                        LCD_previewV.Source = img;
                                                    }
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // Vertical FPS loads image 10.
                                        case 9:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbMore_FPS.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "10.png"));
                                                    LCD_previewV.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // Vertical PSU temperature chooses between 11.png and
                                        // 18.png.
                                        case 10:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbPSU_PSUTemperature.IsChecked == true)
                                                {
                                                    if (MainData.PELRAVELTempUnit == 1)
                                                    {
                                                        if (DataCenter.bSseries && MainData.FWVer > 10 || DataCenter.bDseries && MainData.FWVer > 0)
                                                        {
                                                            BitmapImage img = new BitmapImage(new Uri(img_resource + "18.png"));
                                                            LCD_previewV.Source = img;
                                                        }
                                                        else
                                                        {
                                                            BitmapImage img = new BitmapImage(new Uri(img_resource + "11.png"));
                                                            LCD_previewV.Source = img;
                                                        }

                                                    }
                                                    else
                                                    {
                                                        BitmapImage img = new BitmapImage(new Uri(img_resource + "11.png"));
                                                        LCD_previewV.Source = img;
                                                    }
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        case 11:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbPSU_PSUOutputWattage.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "12.png"));
                                                    LCD_previewV.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        case 12:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbPSU_PSUEffeciency.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "13.png"));
                                                    LCD_previewV.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // Vertical CPU usage loads image 14.
                                        case 13:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbCPU_Usage.IsChecked == true)
                                                {
                                                    BitmapImage img = new BitmapImage(new Uri(img_resource + "14.png"));
                                                    LCD_previewV.Source = img;
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                        // Vertical GPU temperature chooses between 15.png and
                                        // 19.png and ends the cycle.
                                        case 14:
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ckbGPU_Temperature.IsChecked == true)
                                                {
                                                    if (MainData.PELRAVELTempUnit == 1)
                                                    {
                                                        if (DataCenter.bSseries && MainData.FWVer > 10 || DataCenter.bDseries && MainData.FWVer > 0)
                                                        {
                                                            BitmapImage img = new BitmapImage(new Uri(img_resource + "19.png"));
                                                            LCD_previewV.Source = img;
                                                        }
                                                        else
                                                        {
                                                            BitmapImage img = new BitmapImage(new Uri(img_resource + "15.png"));
                                                            LCD_previewV.Source = img;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        BitmapImage img = new BitmapImage(new Uri(img_resource + "15.png"));
                                                        LCD_previewV.Source = img;
                                                    }
                                                }
                                                else
                                                    bSleep = false;
                                                bWait = false;
                                            }));
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                    else
                    {
                        // The custom preview is built only when every needed file exists in the
                        // HWMonitor folder, under the root of the drive that holds the system
                        // directory (for example C:\). Both backgrounds, R0 and R1, must exist
                        // whatever the direction. If any check fails, continue starts the next
                        // pass at once, skipping the wait, the hold and the Index advance. The
                        // checks then repeat until the files appear or the template or page
                        // changes.
                        if (File.Exists(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\background\M0-S0-V-R0.png") &&
                            File.Exists(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\background\M0-S0-V-R1.png"))
                        {
                            // bContinue chains the groups of checks below. Each group runs only if
                            // every earlier group passed, and the first missing file ends its loop
                            // at once.
                            bool bContinue = true;
                            // Fifteen title images are required, M0-S0-O-R12.png through
                            // M0-S14-O-R12.png, one per reading. The S number is the reading's
                            // Index.
                            for (int i = 0; i < 15; i++)
                            {
                                if (File.Exists(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\title\M0-S" + i + "-O-R12.png") == false)
                                {
                                    bContinue = false;
                                    break;
                                }
                            }

                            // The unit images are checked only if all fifteen title images were
                            // found.
                            if (bContinue == true)
                            {
                                // Fifteen unit images, M0-S0-O-R13.png through M0-S14-O-R13.png,
                                // must all exist. This includes S9, although the FPS reading at
                                // Index 9 never shows a unit image.
                                for (int i = 0; i < 15; i++)
                                {
                                    if (File.Exists(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\unit\M0-S" + i + "-O-R13.png") == false)
                                    {
                                        bContinue = false;
                                        break;
                                    }
                                }
                            }
                            // The digit images are checked only if all title and unit images were
                            // found.
                            if (bContinue == true)
                            {
                                // Ten digit images are required: i is appended to R2, giving
                                // M0-S0-O-R20.png through M0-S0-O-R29.png. Only R21 to R24 are
                                // loaded below, but all ten must exist.
                                for (int i = 0; i < 10; i++)
                                {
                                    if (File.Exists(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\number\M0-S0-O-R2" + i + ".png") == false)
                                    {
                                        bContinue = false;
                                        break;
                                    }
                                }
                            }
                            // This is reached only when all 2 + 15 + 15 + 10 = 42 files exist.
                            // Otherwise the else branches continue to the next pass.
                            if (bContinue == true)
                            {
                                // Overlay layout, chosen on the worker thread from the direction.
                                // margX and margY place the whole group; offset4 and offset0 shift
                                // the title and unit column and the first digit to the right;
                                // offset1, offset2 and offset3 give the rows of the title, the
                                // digits and the unit.
                                double margX = 0, margY = 0, offset0 = 0, offset4 = 0, offset1 = 0, offset2 = 0, offset3 = 0;
                                switch (Panel_DirectionSetting.CurrentDirection)
                                {
                                    // Vertical_Bottom puts the title at (335, 969.5), the digit
                                    // row at y 1037.825 starting at x 362.9, and the unit at (335,
                                    // 1109.875).
                                    case LCD_Position_Idx_S.Vertical_Bottom:
                                        margX = 335; margY = 934; offset0 = 27.9; offset1 = 35.5; offset2 = 103.825; offset3 = 175.875; offset4 = 0;
                                        break;
                                    // Path_Right puts the title at (378, 942.6), the digit row at
                                    // y 1003.825 starting at x 405.9, and the unit at (378,
                                    // 1066.6).
                                    case LCD_Position_Idx_S.Path_Right:
                                        margX = 347; margY = 924; offset0 = 58.9; offset1 = 18.6; offset2 = 79.825; offset3 = 142.6; offset4 = 31;
                                        break;
                                    // Vertical_Top has the same offsets as Vertical_Bottom but
                                    // margY is 82 smaller. The title is at (335, 887.5), the
                                    // digits at y 955.825 and the unit at y 1027.875.
                                    case LCD_Position_Idx_S.Vertical_Top:
                                        margX = 335; margY = 852; offset0 = 27.9; offset1 = 35.5; offset2 = 103.825; offset3 = 175.875; offset4 = 0;
                                        break;
                                    // Path_Left and any other direction have the same offsets as
                                    // Path_Right but margX is 82 smaller. The title and unit are
                                    // at x 296 and the first digit at x 323.9.
                                    default:
                                        margX = 265; margY = 924; offset0 = 58.9; offset1 = 18.6; offset2 = 79.825; offset3 = 142.6; offset4 = 31;
                                        break;
                                }
                                // Layout action: it loads the background, positions the title,
                                // four digit and unit controls, and loads the digit images. It is
                                // queued on every custom pass before the reading action, so it has
                                // run by the time the reading action clears bWait. It does not
                                // touch bWait itself.
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    FileStream RS = null;
                                    // The direction is read again here on the UI thread to choose
                                    // the background: Path_Left and Path_Right use R1, and every
                                    // other direction uses R0. The margins come from the value
                                    // read earlier on the worker thread.
                                    if (Panel_DirectionSetting.CurrentDirection == LCD_Position_Idx_S.Path_Left ||
                                    Panel_DirectionSetting.CurrentDirection == LCD_Position_Idx_S.Path_Right)
                                        RS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\background\M0-S0-V-R1.png", FileMode.Open);
                                    else
                                        RS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\background\M0-S0-V-R0.png", FileMode.Open);
                                    BitmapImage bi = new BitmapImage();
                                    bi.BeginInit();
                                    // OnLoad makes EndInit read the whole image into memory. The
                                    // stream can then be closed straight after and the file is not
                                    // kept open.
                                    bi.CacheOption = BitmapCacheOption.OnLoad;
                                    bi.StreamSource = RS;
                                    bi.EndInit();
                                    // The same background bitmap goes into both preview controls,
                                    // so whichever one is visible for the current direction shows
                                    // it.
                                    LCD_previewH.Source = bi;
                                    LCD_previewV.Source = bi;
                                    // EndInit has already read the data, so closing the stream
                                    // here does not affect the bitmap.
                                    RS.Close();
                                    // The title and unit share the x position margX + offset4 and
                                    // differ only in row. Only the left and top parts of each
                                    // Thickness are set.
                                    HardwareMonitor_title.Margin = new Thickness(margX + offset4, margY + offset1, 0, 0);
                                    // The four digit slots are 32.55 apart: slot 1 is at margX +
                                    // offset0, then +32.55, +65.10 and +97.65. Example for
                                    // Path_Right: x 405.9, 438.45, 471.0 and 503.55, all at y
                                    // 1003.825.
                                    HardwareMonitor_1.Margin = new Thickness(margX + offset0, margY + offset2, 0, 0);
                                    HardwareMonitor_2.Margin = new Thickness(margX + offset0 + 32.55, margY + offset2, 0, 0);
                                    HardwareMonitor_3.Margin = new Thickness(margX + offset0 + 65.10, margY + offset2, 0, 0);
                                    HardwareMonitor_4.Margin = new Thickness(margX + offset0 + 97.65, margY + offset2, 0, 0);
                                    HardwareMonitor_unit.Margin = new Thickness(margX + offset4, margY + offset3, 0, 0);

                                    // The digit slots always show the fixed images R21, R22, R23
                                    // and R24, one per slot in that order. No live reading value
                                    // is drawn.
                                    RS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\number\M0-S0-O-R21.png", FileMode.Open);
                                    bi = new BitmapImage();
                                    bi.BeginInit();
                                    bi.CacheOption = BitmapCacheOption.OnLoad;
                                    bi.StreamSource = RS;
                                    bi.EndInit();
                                    HardwareMonitor_1.Source = bi;
                                    // Each stream is closed after its EndInit before the next one
                                    // is opened, and RS is reused for every file.
                                    RS.Close();
                                    RS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\number\M0-S0-O-R22.png", FileMode.Open);
                                    bi = new BitmapImage();
                                    bi.BeginInit();
                                    bi.CacheOption = BitmapCacheOption.OnLoad;
                                    bi.StreamSource = RS;
                                    bi.EndInit();
                                    HardwareMonitor_2.Source = bi;
                                    RS.Close();
                                    RS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\number\M0-S0-O-R23.png", FileMode.Open);
                                    bi = new BitmapImage();
                                    bi.BeginInit();
                                    bi.CacheOption = BitmapCacheOption.OnLoad;
                                    bi.StreamSource = RS;
                                    bi.EndInit();
                                    HardwareMonitor_3.Source = bi;
                                    RS.Close();
                                    RS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\number\M0-S0-O-R24.png", FileMode.Open);
                                    bi = new BitmapImage();
                                    bi.BeginInit();
                                    bi.CacheOption = BitmapCacheOption.OnLoad;
                                    bi.StreamSource = RS;
                                    bi.EndInit();
                                    HardwareMonitor_4.Source = bi;
                                    RS.Close();
                                }));
                                // Index picks the title and unit images of one reading. The file
                                // names come from Index itself (S0 to S14), and the case only
                                // decides which checkbox gates them. Example: Index 3 with
                                // ckbGPU_Usage ticked loads M0-S3-O-R12.png as the title and
                                // M0-S3-O-R13.png as the unit.
                                switch (Index)
                                {
                                    case 0:
                                        // The action reads Index through the closure. The wait at
                                        // the end of the pass stops Index from changing before
                                        // this runs. A disabled reading leaves the previous title
                                        // and unit images in place and skips the 3 second hold.
                                        PostReading(() =>
                                        {
                                            if (ckbCPU_Frequency.IsChecked == true)
                                            {
                                                // The title is loaded before the unit. If the title
                                                // load throws, the unit control still shows the
                                                // previous reading's picture.
                                                FileStream FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\title\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                                BitmapImage bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_title.Source = bi;
                                                FS.Close();
                                                // The unit image follows the same pattern, reusing
                                                // FS and bi after the title stream has been closed.
                                                FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\unit\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                                bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_unit.Source = bi;
                                                FS.Close();
                                            }
                                            else
                                                bSleep = false;
                                        });
                                        break;
                                    case 1:
                                        // CPU temperature. Unlike the preset cases, the custom
                                        // images have no unit or firmware variant, and S1 is used
                                        // whatever the setting.
                                        PostReading(() =>
                                        {
                                            if (ckbCPU_Temperature.IsChecked == true)
                                            {
                                                FileStream FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\title\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                                BitmapImage bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_title.Source = bi;
                                                FS.Close();
                                                FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\unit\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                                bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_unit.Source = bi;
                                                FS.Close();
                                            }
                                            else
                                                bSleep = false;
                                        });
                                        break;
                                    case 2:
                                        // GPU frequency uses the S2 title and unit.
                                        PostReading(() =>
                                        {
                                            if (ckbGPU_Frequency.IsChecked == true)
                                            {
                                                FileStream FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\title\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                                BitmapImage bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_title.Source = bi;
                                                FS.Close();
                                                FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\unit\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                                bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_unit.Source = bi;
                                                FS.Close();
                                            }
                                            else
                                                bSleep = false;
                                        });
                                        break;
                                    case 3:
                                        // GPU usage uses the S3 title and unit.
                                        PostReading(() =>
                                        {
                                            if (ckbGPU_Usage.IsChecked == true)
                                            {
                                                FileStream FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\title\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                                BitmapImage bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_title.Source = bi;
                                                FS.Close();
                                                FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\unit\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                                bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_unit.Source = bi;
                                                FS.Close();
                                            }
                                            else
                                                bSleep = false;
                                        });
                                        break;
                                    case 4:
                                        // Pump fan speed uses the S4 title and unit.
                                        PostReading(() =>
                                        {
                                            if (ckbFanSpeed_Pump.IsChecked == true)
                                            {
                                                FileStream FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\title\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                                BitmapImage bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_title.Source = bi;
                                                FS.Close();
                                                FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\unit\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                                bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_unit.Source = bi;
                                                FS.Close();
                                            }
                                            else
                                                bSleep = false;
                                        });
                                        break;
                                    case 5:
                                        // Radiator fan speed uses the S5 title and unit.
                                        PostReading(() =>
                                        {
                                            if (ckbFanSpeed_Radiator.IsChecked == true)
                                            {
                                                FileStream FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\title\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                                BitmapImage bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_title.Source = bi;
                                                FS.Close();
                                                FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\unit\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                                bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_unit.Source = bi;
                                                FS.Close();
                                            }
                                            else
                                                bSleep = false;
                                        });
                                        break;
                                    case 6:
                                        // Water block fan speed uses the S6 title and unit.
                                        PostReading(() =>
                                        {
                                            if (ckbFanSpeed_WaterBlock.IsChecked == true)
                                            {
                                                FileStream FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\title\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                                BitmapImage bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_title.Source = bi;
                                                FS.Close();
                                                FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\unit\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                                bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_unit.Source = bi;
                                                FS.Close();
                                            }
                                            else
                                                bSleep = false;
                                        });
                                        break;
                                    case 7:
                                        // ckbFanSpeed_GISmart gates the S7 title and unit.
                                        PostReading(() =>
                                        {
                                            if (ckbFanSpeed_GISmart.IsChecked == true)
                                            {
                                                FileStream FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\title\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                                BitmapImage bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_title.Source = bi;
                                                FS.Close();
                                                FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\unit\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                                bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_unit.Source = bi;
                                                FS.Close();
                                            }
                                            else
                                                bSleep = false;
                                        });
                                        break;
                                    case 8:
                                        // Liquid temperature uses the S8 title and unit, with no
                                        // temperature variant.
                                        PostReading(() =>
                                        {
                                            if (ckbMore_LiquidTemperature.IsChecked == true)
                                            {
                                                FileStream FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\title\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                                BitmapImage bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_title.Source = bi;
                                                FS.Close();
                                                FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\unit\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                                bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_unit.Source = bi;
                                                FS.Close();
                                            }
                                            else
                                                bSleep = false;
                                        });
                                        break;
                                    case 9:
                                        // FPS loads only the S9 title.
                                        PostReading(() =>
                                        {
                                            if (ckbMore_FPS.IsChecked == true)
                                            {
                                                FileStream FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\title\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                                BitmapImage bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_title.Source = bi;
                                                FS.Close();
                                                // FPS has no unit image, so the unit control is
                                                // emptied and the previous reading's unit does not
                                                // stay beside the FPS title.
                                                HardwareMonitor_unit.Source = null;
                                            }
                                            else
                                                bSleep = false;
                                        });
                                        break;
                                    case 10:
                                        // PSU temperature uses the S10 title and unit.
                                        PostReading(() =>
                                        {
                                            if (ckbPSU_PSUTemperature.IsChecked == true)
                                            {
                                                FileStream FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\title\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                                BitmapImage bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_title.Source = bi;
                                                FS.Close();
                                                FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\unit\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                                bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_unit.Source = bi;
                                                FS.Close();
                                            }
                                            else
                                                bSleep = false;
                                        });
                                        break;
                                    case 11:
                                        // PSU output wattage uses the S11 title and unit.
                                        PostReading(() =>
                                        {
                                            if (ckbPSU_PSUOutputWattage.IsChecked == true)
                                            {
                                                FileStream FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\title\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                                BitmapImage bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_title.Source = bi;
                                                FS.Close();
                                                FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\unit\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                                bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_unit.Source = bi;
                                                FS.Close();
                                            }
                                            else
                                                bSleep = false;
                                        });
                                        break;
                                    case 12:
                                        // PSU efficiency uses the S12 title and unit.
                                        PostReading(() =>
                                        {
                                            if (ckbPSU_PSUEffeciency.IsChecked == true)
                                            {
                                                FileStream FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\title\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                                BitmapImage bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_title.Source = bi;
                                                FS.Close();
                                                FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\unit\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                                bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_unit.Source = bi;
                                                FS.Close();
                                            }
                                            else
                                                bSleep = false;
                                        });
                                        break;
                                    case 13:
                                        // CPU usage uses the S13 title and unit.
                                        PostReading(() =>
                                        {
                                            if (ckbCPU_Usage.IsChecked == true)
                                            {
                                                FileStream FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\title\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                                BitmapImage bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_title.Source = bi;
                                                FS.Close();
                                                FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\unit\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                                bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_unit.Source = bi;
                                                FS.Close();
                                            }
                                            else
                                                bSleep = false;
                                        });
                                        break;
                                    case 14:
                                        // GPU temperature uses the S14 title and unit and is the
                                        // last reading before Index wraps.
                                        PostReading(() =>
                                        {
                                            if (ckbGPU_Temperature.IsChecked == true)
                                            {
                                                FileStream FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\title\M0-S" + Index + "-O-R12.png", FileMode.Open);
                                                BitmapImage bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_title.Source = bi;
                                                FS.Close();
                                                FS = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\unit\M0-S" + Index + "-O-R13.png", FileMode.Open);
                                                bi = new BitmapImage();
                                                bi.BeginInit();
                                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                                bi.StreamSource = FS;
                                                bi.EndInit();
                                                HardwareMonitor_unit.Source = bi;
                                                FS.Close();
                                            }
                                            else
                                                bSleep = false;
                                        });
                                        break;
                                }
                            }
                            else
                                continue;
                        }
                        else
                            continue;
                    }
                    // Polls every 5 ms until the queued reading action clears bWait. Besides
                    // keeping Index stable for the closures, this makes sure bSleep already holds
                    // the action's answer when it is read on the next line.
                    while (bWait) { Thread.Sleep(5); }
                    // A shown reading is held for 3000 ms. For an unticked reading, its action has
                    // cleared bSleep, so the loop moves on at once.
                    if (bSleep == true)
                        Thread.Sleep(3000);
                    // Advance and wrap: after Index 14 comes 0, so the cycle has fifteen steps.
                    // With every reading ticked, a full cycle lasts at least 45 seconds.
                    Index++; if (Index > 14) Index = 0;
                }
                else
                {
                    // Off the monitor page, the loop only checks the page again every 3000 ms.
                    // Index and the preview images are left as they were.
                    Thread.Sleep(3000);
                }
            }
        }
    }
}
