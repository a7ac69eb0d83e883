/*
 * Runs an endless worker loop that steps a hardware-monitor preview through fifteen readings.
 * Every UI change is posted to the application dispatcher, and the worker pauses until each posted
 * callback has run. On each pass, Index picks a reading, and that reading's checkbox decides
 * whether it is shown for three seconds or skipped at once. Preset designs show one packaged
 * picture per reading. The customize design builds the preview from PNG files on disk: a
 * background, a title, four digits and a unit, placed by margins that depend on the direction. The
 * worker and the callbacks share the local flags bWait and bSleep.
 */
using DataSafaObj;
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Net.NetworkInformation;
using UC_Component.ucKeyboard;
using System.Windows.Threading;
using DataBaseObj;
using System.Management;

namespace UC_Dynamic
{
    public partial class MainWindow_X : UserControl
    {
        /// <summary>
        /// This method never returns, because its outer loop has no exit. The thread that runs it
        /// blocks in Thread.Sleep and spins on bWait while callbacks it queued with
        /// Application.Current.Dispatcher.BeginInvoke run elsewhere. If it ran on the dispatcher's
        /// own thread, those queued callbacks could never run while the spin held that thread, and
        /// the loop would stall on its first pass.
        /// </summary>
        private void ShowMonitorImg()
        {
            // Index is the position in the fifteen-reading cycle, 0 to 14. It is declared outside
            // the outer loop, so it keeps its place while CurrentLCDPage is not 0 and resumes from
            // the same reading when page 0 returns.
            int Index = 0;

            // A callback sets bSleep to false when the current reading's checkbox is unchecked.
            // The worker then skips the three-second hold, so an unchecked reading costs only one
            // dispatcher round trip instead of a full display slot.
            bool bSleep = true;
            // bWait is the handshake with the dispatcher: it is true while the current reading's
            // callback is still queued or running, and that callback clears it when it finishes.
            // Because the worker spins on it before changing Index, every lambda that reads the
            // captured Index sees the value chosen for this pass.
            bool bWait = true;
            // Posts one custom-design reading callback and clears bWait after it in a finally, so
            // a missing or locked file cannot leave the worker waiting forever.
            void PostReading(Action show) =>
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => { try { show(); } finally { bWait = false; } }));

            // Each iteration handles one reading on page 0, or one idle wait on any other page;
            // there is no break or return.
            while (true)
            {
                // CurrentLCDPage is compared as an int. Only page 0 drives the preview; any other
                // value goes to the else branch at the bottom, which sleeps and checks again.
                if ((int)CurrentLCDPage == 0)
                {
                    // Both flags are reset at the start of every page-0 pass, before anything is
                    // posted. This stops a false left by the previous callback from ending this
                    // pass's bWait spin early or cancelling its hold.
                    bSleep = true;
                    // bWait must be true before the first BeginInvoke of the pass, or the worker
                    // could read a stale false and move on before the new callback runs.
                    bWait = true;

                    // This is the packed-resource prefix for all preset images. MainData.sS_SP is
                    // inserted into the folder part as it stands. The design, orientation and
                    // two-digit number are appended below to form one file name per reading.
                    string img_resource = "pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/HW Monitor S/coreliquid_s_hwmonitor_";

                    // This switch picks the design segment of the file name. For example,
                    // CurrentHWDesignIndex 3 appends other02_; with direction 1 and Index 4, the
                    // name then ends in other02_h_05.png.
                    switch (CurrentHWDesignIndex)
                    {
                        // Design 2 selects the other01_ image set.
                        case 2:
                            img_resource += "other01_";
                            break;
                        // Design 3 selects the other02_ image set.
                        case 3:
                            img_resource += "other02_";
                            break;
                        // Design 4 appends customize_, but the same value also sends the pass into
                        // the disk-based branch below.
                        case 4:
                            img_resource += "customize_";
                            break;
                        // Any other design value, such as 0, 1 or anything above 4, uses the
                        // rainbow_ set.
                        default:
                            img_resource += "rainbow_";
                            break;
                    }

                    // Design 4 is the only design built from files on disk; every other value
                    // shows one packaged picture per reading.
                    if (CurrentHWDesignIndex != 4)
                    {
                        /// <summary>
                        /// Preset - LCD
                        /// </summary>
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // This clears the custom overlay before a preset picture is shown. The
                            // rectangle fill becomes transparent and the title, four digit and
                            // unit images are emptied, so nothing from a customize pass covers the
                            // preset preview. It is posted on every preset pass, not only after a
                            // design change.
                            HardwareMonitor_Rect.Fill = Brushes.Transparent;
                            // These six Source assignments cover every overlay image the customize
                            // branch fills, so after this callback none of them holds an image.
                            HardwareMonitor_title.Source = null;
                            HardwareMonitor_1.Source = null;
                            HardwareMonitor_2.Source = null;
                            HardwareMonitor_3.Source = null;
                            HardwareMonitor_4.Source = null;
                            HardwareMonitor_unit.Source = null;
                        }));

                        // Directions 1 and 3 use LCD_previewH with the h_ images. Directions 0 and
                        // 2, and any other value, fall to LCD_previewV with the v_ images.
                        switch (Panel_DirectionSetting.CurrentDirection)
                        {
                            // Both 1 and 3 share this case, so the two horizontal directions show
                            // the same pictures.
                            case 1:
                            case 3:
                                // img_resource is declared inside the loop, so this append starts
                                // from a fresh prefix on every pass and does not build up across
                                // passes.
                                img_resource += "h_";
                                // Each case posts one callback gated by a different checkbox.
                                // Otherwise the callbacks are identical: the image number always
                                // comes from Index + 1, and the target is always LCD_previewH.
                                switch (Index)
                                {
                                    // Reading 0 is gated by ckbCPU_Frequency and loads image 01.
                                    case 0:
                                        // The callback is posted with BeginInvoke so the checkbox
                                        // and image are touched on the dispatcher thread. The
                                        // clearing callback above was queued first at the same
                                        // priority, so it runs before this one.
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            // IsChecked is a nullable bool, so this test treats an
                                            // indeterminate checkbox (null) the same as false.
                                            if (ckbCPU_Frequency.IsChecked == true)
                                            {
                                                // ToString("D2") zero-pads the number: Index 0 gives
                                                // 01, Index 9 gives 10 and Index 14 gives 15, which
                                                // matches the two-digit names in the resources.
                                                // Index is read here on the dispatcher thread, which
                                                // is safe only because the worker waits on bWait.
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                // The previous picture is left in place and bSleep
                                                // is cleared, so the worker moves on at once. The
                                                // preview keeps showing the last checked reading.
                                                bSleep = false;
                                            }
                                            // bWait is cleared last, after the image or bSleep is
                                            // set. This means the worker's checks of bSleep and
                                            // its change of Index come only after this callback
                                            // has finished with both.
                                            bWait = false;
                                        }));
                                        // Only one callback is queued per pass; break leaves the
                                        // inner switch without posting any other.
                                        break;
                                    // Reading 1 is gated by ckbCPU_Temperature and loads image 02.
                                    case 1:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbCPU_Temperature.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 2 is gated by ckbGPU_Frequency and loads image 03.
                                    case 2:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbGPU_Frequency.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 3 is gated by ckbGPU_Usage and loads image 04.
                                    case 3:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbGPU_Usage.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 4 is gated by ckbFanSpeed_Pump and loads image 05.
                                    case 4:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_Pump.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 5 is gated by ckbFanSpeed_Radiator and loads image
                                    // 06.
                                    case 5:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_Radiator.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 6 is gated by ckbFanSpeed_WaterBlock and loads image
                                    // 07.
                                    case 6:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_WaterBlock.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 7 is gated by ckbFanSpeed_GISmart and loads image
                                    // 08.
                                    case 7:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_GISmart.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 8 is gated by ckbMore_LiquidTemperature and loads
                                    // image 09.
                                    case 8:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbMore_LiquidTemperature.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 9 is gated by ckbMore_FPS and loads image 10.
                                    case 9:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbMore_FPS.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 10 is gated by ckbPSU_PSUTemperature and loads image
                                    // 11.
                                    case 10:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbPSU_PSUTemperature.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 11 is gated by ckbPSU_PSUOutputWattage and loads
                                    // image 12.
                                    case 11:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbPSU_PSUOutputWattage.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 12 is gated by ckbPSU_PSUEffeciency and loads image
                                    // 13.
                                    case 12:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbPSU_PSUEffeciency.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 13 is gated by ckbCPU_Usage and loads image 14. The
                                    // order is not grouped by device: CPU usage and GPU
                                    // temperature come after the power-supply readings, so any
                                    // reordering must keep image numbers 14 and 15 paired with
                                    // these two checkboxes.
                                    case 13:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbCPU_Usage.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 14 is gated by ckbGPU_Temperature and loads image
                                    // 15, the last in the cycle.
                                    case 14:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbGPU_Temperature.IsChecked == true)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                }
                                // Index is always between 0 and 14, so one inner case matches on
                                // every pass and one callback is always posted. Without a matching
                                // case, nothing would clear bWait and the spin below would never
                                // end.
                                break;

                            // All directions other than 1 and 3 render to LCD_previewV. The case
                            // table below mirrors the horizontal one, with the same checkbox and
                            // the same image number for each Index.
                            default:
                                // Example: design 2, direction 0 and Index 9 build a name ending
                                // in other01_v_10.png, shown only if ckbMore_FPS is checked.
                                img_resource += "v_";
                                // The same Index-to-checkbox mapping as the horizontal switch;
                                // only the target preview differs.
                                switch (Index)
                                {
                                    // Reading 0: ckbCPU_Frequency, vertical image 01.
                                    case 0:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbCPU_Frequency.IsChecked == true)
                                            {
                                                // Only the vertical preview changes here.
                                                // LCD_previewH keeps whatever it last showed while
                                                // the direction stays vertical.
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 1: ckbCPU_Temperature, vertical image 02.
                                    case 1:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbCPU_Temperature.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 2: ckbGPU_Frequency, vertical image 03.
                                    case 2:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbGPU_Frequency.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 3: ckbGPU_Usage, vertical image 04.
                                    case 3:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbGPU_Usage.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 4: ckbFanSpeed_Pump, vertical image 05.
                                    case 4:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_Pump.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 5: ckbFanSpeed_Radiator, vertical image 06.
                                    case 5:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_Radiator.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 6: ckbFanSpeed_WaterBlock, vertical image 07.
                                    case 6:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_WaterBlock.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 7: ckbFanSpeed_GISmart, vertical image 08.
                                    case 7:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbFanSpeed_GISmart.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 8: ckbMore_LiquidTemperature, vertical image 09.
                                    case 8:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbMore_LiquidTemperature.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 9: ckbMore_FPS, vertical image 10.
                                    case 9:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbMore_FPS.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 10: ckbPSU_PSUTemperature, vertical image 11.
                                    case 10:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbPSU_PSUTemperature.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 11: ckbPSU_PSUOutputWattage, vertical image 12.
                                    case 11:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbPSU_PSUOutputWattage.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 12: ckbPSU_PSUEffeciency, vertical image 13.
                                    case 12:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbPSU_PSUEffeciency.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 13: ckbCPU_Usage, vertical image 14.
                                    case 13:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbCPU_Usage.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                    // Reading 14: ckbGPU_Temperature, vertical image 15.
                                    case 14:
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            if (ckbGPU_Temperature.IsChecked == true)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri(img_resource + (Index + 1).ToString("D2") + ".png"));
                                            }
                                            else
                                            {
                                                bSleep = false;
                                            }
                                            bWait = false;
                                        }));
                                        break;
                                }
                                // As on the horizontal side, every Index value posts exactly one
                                // callback that clears bWait.
                                break;
                        }
                    }
                    else
                    {
                        /// <summary>
                        /// Customize - LCD
                        /// </summary>

                        if (!File.Exists("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\M0-S0-V-R0.png") ||
                            !File.Exists("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\M0-S0-V-R1.png"))
                        {
                            // Both background files, R0 and R1, must exist before anything is
                            // posted. If either is missing, the pass goes straight back to the top
                            // of the loop: Index is not advanced, nothing is waited on and no
                            // sleep happens, so the check is repeated at once.
                            continue;
                        }

                        // This flag is shared by the three checks below. Once any check clears it,
                        // the continue after that check skips the remaining checks and the rest of
                        // the pass.
                        bool FileExists = true;
                        // Title images must exist for all fifteen readings, S0 through S14 with
                        // suffix R12, even though a pass loads only its own. One missing title
                        // blocks every reading.
                        for (int dex = 0; dex < 15; dex++)
                        {
                            // The reading number is written with plain ToString, so names run S0
                            // to S14 with no zero padding, unlike the preset images.
                            if (!File.Exists("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + dex.ToString() + "-O-R12.png"))
                            {
                                FileExists = false;
                                break;
                            }
                        }

                        // A missing title restarts the pass the same way as a missing background:
                        // no sleep and no change to Index.
                        if (!FileExists)
                        {
                            continue;
                        }

                        // Unit images use suffix R13 and are also required for all fifteen
                        // readings, including reading 9, whose callback below empties the unit
                        // slot instead of loading one.
                        for (int dex = 0; dex < 15; dex++)
                        {
                            if (!File.Exists("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + dex.ToString() + "-O-R13.png"))
                            {
                                FileExists = false;
                                break;
                            }
                        }

                        // A missing unit restarts the pass with no sleep and no change to Index.
                        if (!FileExists)
                        {
                            continue;
                        }

                        // Ten number files, R20 through R29, are required, built as "R2" followed
                        // by dex. The base-image callback below loads only R21 to R24.
                        for (int dex = 0; dex < 10; dex++)
                        {
                            if (!File.Exists("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\number\\M0-S0-O-R2" + dex.ToString() + ".png"))
                            {
                                FileExists = false;
                                break;
                            }
                        }

                        // A missing number file restarts the pass with no sleep and no change to
                        // Index.
                        if (!FileExists)
                        {
                            continue;
                        }

                        // These are the layout inputs for the overlay margins. margX and margY
                        // anchor the block. offset4 and offset1 place the title, offset0 and
                        // offset2 place the first digit, and offset4 and offset3 place the unit.
                        double margX = 0;
                        double margY = 0;
                        double offset0 = 0;
                        double offset4 = 0;
                        double offset1 = 0;
                        double offset2 = 0;
                        double offset3 = 0;
                        // Each direction gets its own anchor. Directions 2 and 0 share offsets and
                        // differ only in margY; direction 3 and the default share offsets and
                        // differ only in margX.
                        switch (Panel_DirectionSetting.CurrentDirection)
                        {
                            // Direction 2: title at (335, 1032.5), first digit at (362.9,
                            // 1100.825), unit at (335, 1172.875).
                            case 2:
                                margX = 335;
                                margY = 997;
                                offset0 = 27.9;
                                offset1 = 35.5;
                                offset2 = 103.825;
                                offset3 = 175.875;
                                offset4 = 0;
                                break;
                            // Direction 3: title at (378, 1005.6), first digit at (405.9,
                            // 1066.825), unit at (378, 1129.6).
                            case 3:
                                margX = 347;
                                margY = 987;
                                offset0 = 58.9;
                                offset1 = 18.6;
                                offset2 = 79.825;
                                offset3 = 142.6;
                                offset4 = 31;
                                break;
                            // Direction 0: title at (335, 950.5), first digit at (362.9,
                            // 1018.825), unit at (335, 1090.875).
                            case 0:
                                margX = 335;
                                margY = 915;
                                offset0 = 27.9;
                                offset1 = 35.5;
                                offset2 = 103.825;
                                offset3 = 175.875;
                                offset4 = 0;
                                break;
                            // Direction 1 and any unlisted value: title at (296, 1005.6), first
                            // digit at (323.9, 1066.825), unit at (296, 1129.6).
                            default:
                                margX = 265;
                                margY = 987;
                                offset0 = 58.9;
                                offset1 = 18.6;
                                offset2 = 79.825;
                                offset3 = 142.6;
                                offset4 = 31;
                                break;
                        }

                        /// <summary>
                        /// Base Image
                        /// </summary>
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // This callback reads CurrentDirection again on the dispatcher thread.
                            // Directions 1 and 3 take background R1 and every other value takes
                            // R0, the same horizontal and vertical split as the preset branch.
                            FileStream ImageStream;
                            if (Panel_DirectionSetting.CurrentDirection == 1 || Panel_DirectionSetting.CurrentDirection == 3)
                            {
                                // FileMode.Open opens an existing file and does not create one.
                                ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\M0-S0-V-R1.png", FileMode.Open);
                            }
                            else
                            {
                                ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\M0-S0-V-R0.png", FileMode.Open);
                            }

                            // The BeginInit/EndInit pair is needed because CacheOption and
                            // StreamSource must be set before the image is loaded.
                            BitmapImage imageSource = new BitmapImage();
                            imageSource.BeginInit();
                            // OnLoad makes EndInit decode the whole image into memory. That is why
                            // the stream can be closed straight after, and why the file is not
                            // held open while the picture is shown.
                            imageSource.CacheOption = BitmapCacheOption.OnLoad;
                            imageSource.StreamSource = ImageStream;
                            imageSource.EndInit();
                            // The same background goes to both previews, so whichever one the
                            // layout shows for the current direction already has it.
                            LCD_previewH.Source = imageSource;
                            LCD_previewV.Source = imageSource;
                            // The stream is closed only after EndInit; with OnLoad, the bitmap no
                            // longer needs it.
                            ImageStream.Close();

                            // The title sits at (margX + offset4, margY + offset1). Only left and
                            // top are set, so each overlay image is placed by its top-left corner.
                            HardwareMonitor_title.Margin = new Thickness(margX + offset4, margY + offset1, 0, 0);

                            // The first digit slot sits at (margX + offset0, margY + offset2). The
                            // next three slots use the same top.
                            HardwareMonitor_1.Margin = new Thickness(margX + offset0, margY + offset2, 0, 0);
                            // Each digit slot is 32.55 further right than the one before. For
                            // direction 0, the four lefts are 362.9, 395.45, 428.0 and 460.55.
                            HardwareMonitor_2.Margin = new Thickness(margX + offset0 + 32.55, margY + offset2, 0, 0);
                            HardwareMonitor_3.Margin = new Thickness(margX + offset0 + 65.1, margY + offset2, 0, 0);
                            // The fourth slot is three steps from the first: 3 × 32.55 = 97.65.
                            HardwareMonitor_4.Margin = new Thickness(margX + offset0 + 97.65, margY + offset2, 0, 0);

                            // The unit shares the title's left edge and sits offset3 below the
                            // anchor instead of offset1.
                            HardwareMonitor_unit.Margin = new Thickness(margX + offset4, margY + offset3, 0, 0);


                            // The digit slots get the fixed number images R21, R22, R23 and R24,
                            // in order. The same four are loaded on every customize pass, so the
                            // digits do not change with Index.
                            ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\number\\M0-S0-O-R21.png", FileMode.Open);
                            imageSource = new BitmapImage();
                            imageSource.BeginInit();
                            imageSource.CacheOption = BitmapCacheOption.OnLoad;
                            imageSource.StreamSource = ImageStream;
                            imageSource.EndInit();
                            // Slot 1 gets R21.
                            HardwareMonitor_1.Source = imageSource;
                            ImageStream.Close();

                            // Slot 2 gets R22, with the same open, decode and close sequence.
                            ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\number\\M0-S0-O-R22.png", FileMode.Open);
                            imageSource = new BitmapImage();
                            imageSource.BeginInit();
                            imageSource.CacheOption = BitmapCacheOption.OnLoad;
                            imageSource.StreamSource = ImageStream;
                            imageSource.EndInit();
                            HardwareMonitor_2.Source = imageSource;
                            ImageStream.Close();

                            // Slot 3 gets R23.
                            ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\number\\M0-S0-O-R23.png", FileMode.Open);
                            imageSource = new BitmapImage();
                            imageSource.BeginInit();
                            imageSource.CacheOption = BitmapCacheOption.OnLoad;
                            imageSource.StreamSource = ImageStream;
                            imageSource.EndInit();
                            HardwareMonitor_3.Source = imageSource;
                            ImageStream.Close();

                            // Slot 4 gets R24. This is the last step of the base callback, which
                            // was queued before the reading callback below, so layout and digits
                            // are in place first.
                            ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\number\\M0-S0-O-R24.png", FileMode.Open);
                            imageSource = new BitmapImage();
                            imageSource.BeginInit();
                            imageSource.CacheOption = BitmapCacheOption.OnLoad;
                            imageSource.StreamSource = ImageStream;
                            imageSource.EndInit();
                            HardwareMonitor_4.Source = imageSource;
                            ImageStream.Close();
                        }));

                        // One callback per pass, gated by the reading's checkbox. A checked
                        // reading replaces the title with title S{Index} R12 and the unit with
                        // unit S{Index} R13.
                        switch (Index)
                        {
                            // Reading 0 checks ckbCPU_Frequency. Unlike the preset branch, the
                            // file number here is Index itself, not Index + 1, so reading 0 loads
                            // S0.
                            case 0:
                                PostReading(() =>
                                {
                                    if (ckbCPU_Frequency.IsChecked == true)
                                    {
                                        // Index is read when the callback runs, and the worker
                                        // keeps it steady by spinning on bWait until this callback
                                        // finishes. For example, Index 6 opens title S6 and unit
                                        // S6.
                                        FileStream ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index.ToString()
                                            + "-O-R12.png", FileMode.Open);
                                        BitmapImage imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        // The title is replaced before the unit is opened.
                                        HardwareMonitor_title.Source = imageSource;
                                        ImageStream.Close();

                                        // Same pattern for the unit file: OnLoad decode, then
                                        // close the stream.
                                        ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index.ToString()
                                            + "-O-R13.png", FileMode.Open);
                                        imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_unit.Source = imageSource;
                                        ImageStream.Close();
                                    }
                                    else
                                    {
                                        // When the checkbox is unchecked, the title and unit keep
                                        // their previous pictures and the worker skips the hold.
                                        bSleep = false;
                                    }
                                });
                                break;
                            // Reading 1 checks ckbCPU_Temperature and loads title S1 and unit S1.
                            case 1:
                                PostReading(() =>
                                {
                                    if (ckbCPU_Temperature.IsChecked == true)
                                    {
                                        FileStream ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index.ToString()
                                            + "-O-R12.png", FileMode.Open);
                                        BitmapImage imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_title.Source = imageSource;
                                        ImageStream.Close();

                                        ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index.ToString()
                                            + "-O-R13.png", FileMode.Open);
                                        imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_unit.Source = imageSource;
                                        ImageStream.Close();
                                    }
                                    else
                                    {
                                        bSleep = false;
                                    }
                                });
                                break;
                            // Reading 2 checks ckbGPU_Frequency and loads title S2 and unit S2.
                            case 2:
                                PostReading(() =>
                                {
                                    if (ckbGPU_Frequency.IsChecked == true)
                                    {
                                        FileStream ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index.ToString()
                                            + "-O-R12.png", FileMode.Open);
                                        BitmapImage imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_title.Source = imageSource;
                                        ImageStream.Close();

                                        ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index.ToString()
                                            + "-O-R13.png", FileMode.Open);
                                        imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_unit.Source = imageSource;
                                        ImageStream.Close();
                                    }
                                    else
                                    {
                                        bSleep = false;
                                    }
                                });
                                break;
                            // Reading 3 checks ckbGPU_Usage and loads title S3 and unit S3.
                            case 3:
                                PostReading(() =>
                                {
                                    if (ckbGPU_Usage.IsChecked == true)
                                    {
                                        FileStream ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index.ToString()
                                            + "-O-R12.png", FileMode.Open);
                                        BitmapImage imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_title.Source = imageSource;
                                        ImageStream.Close();

                                        ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index.ToString()
                                            + "-O-R13.png", FileMode.Open);
                                        imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_unit.Source = imageSource;
                                        ImageStream.Close();
                                    }
                                    else
                                    {
                                        bSleep = false;
                                    }
                                });
                                break;
                            // Reading 4 checks ckbFanSpeed_Pump and loads title S4 and unit S4.
                            case 4:
                                PostReading(() =>
                                {
                                    if (ckbFanSpeed_Pump.IsChecked == true)
                                    {
                                        FileStream ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index.ToString()
                                            + "-O-R12.png", FileMode.Open);
                                        BitmapImage imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_title.Source = imageSource;
                                        ImageStream.Close();

                                        ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index.ToString()
                                            + "-O-R13.png", FileMode.Open);
                                        imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_unit.Source = imageSource;
                                        ImageStream.Close();
                                    }
                                    else
                                    {
                                        bSleep = false;
                                    }
                                });
                                break;
                            // Reading 5 checks ckbFanSpeed_Radiator and loads title S5 and unit
                            // S5.
                            case 5:
                                PostReading(() =>
                                {
                                    if (ckbFanSpeed_Radiator.IsChecked == true)
                                    {
                                        FileStream ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index.ToString()
                                            + "-O-R12.png", FileMode.Open);
                                        BitmapImage imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_title.Source = imageSource;
                                        ImageStream.Close();

                                        ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index.ToString()
                                            + "-O-R13.png", FileMode.Open);
                                        imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_unit.Source = imageSource;
                                        ImageStream.Close();
                                    }
                                    else
                                    {
                                        bSleep = false;
                                    }
                                });
                                break;
                            // Reading 6 checks ckbFanSpeed_WaterBlock and loads title S6 and unit
                            // S6.
                            case 6:
                                PostReading(() =>
                                {
                                    if (ckbFanSpeed_WaterBlock.IsChecked == true)
                                    {
                                        FileStream ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index.ToString()
                                            + "-O-R12.png", FileMode.Open);
                                        BitmapImage imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_title.Source = imageSource;
                                        ImageStream.Close();

                                        ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index.ToString()
                                            + "-O-R13.png", FileMode.Open);
                                        imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_unit.Source = imageSource;
                                        ImageStream.Close();
                                    }
                                    else
                                    {
                                        bSleep = false;
                                    }
                                });
                                break;
                            // Reading 7 checks ckbFanSpeed_GISmart and loads title S7 and unit S7.
                            case 7:
                                PostReading(() =>
                                {
                                    if (ckbFanSpeed_GISmart.IsChecked == true)
                                    {
                                        FileStream ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index.ToString()
                                            + "-O-R12.png", FileMode.Open);
                                        BitmapImage imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_title.Source = imageSource;
                                        ImageStream.Close();

                                        ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index.ToString()
                                            + "-O-R13.png", FileMode.Open);
                                        imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_unit.Source = imageSource;
                                        ImageStream.Close();
                                    }
                                    else
                                    {
                                        bSleep = false;
                                    }
                                });
                                break;
                            // Reading 8 checks ckbMore_LiquidTemperature and loads title S8 and
                            // unit S8.
                            case 8:
                                PostReading(() =>
                                {
                                    if (ckbMore_LiquidTemperature.IsChecked == true)
                                    {
                                        FileStream ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index.ToString()
                                            + "-O-R12.png", FileMode.Open);
                                        BitmapImage imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_title.Source = imageSource;
                                        ImageStream.Close();

                                        ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index.ToString()
                                            + "-O-R13.png", FileMode.Open);
                                        imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_unit.Source = imageSource;
                                        ImageStream.Close();
                                    }
                                    else
                                    {
                                        bSleep = false;
                                    }
                                });
                                break;
                            // Reading 9 checks ckbMore_FPS and loads only title S9.
                            case 9:
                                PostReading(() =>
                                {
                                    if (ckbMore_FPS.IsChecked == true)
                                    {
                                        FileStream ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index.ToString()
                                            + "-O-R12.png", FileMode.Open);
                                        BitmapImage imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_title.Source = imageSource;
                                        ImageStream.Close();

                                        // Reading 9 has no unit image: the unit slot is emptied,
                                        // even though its R13 file was still required by the
                                        // existence check.
                                        HardwareMonitor_unit.Source = null;
                                    }
                                    else
                                    {
                                        bSleep = false;
                                    }
                                });
                                break;
                            // Reading 10 checks ckbPSU_PSUTemperature and loads title S10 and unit
                            // S10.
                            case 10:
                                PostReading(() =>
                                {
                                    if (ckbPSU_PSUTemperature.IsChecked == true)
                                    {
                                        FileStream ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index.ToString()
                                            + "-O-R12.png", FileMode.Open);
                                        BitmapImage imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_title.Source = imageSource;
                                        ImageStream.Close();

                                        ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index.ToString()
                                            + "-O-R13.png", FileMode.Open);
                                        imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_unit.Source = imageSource;
                                        ImageStream.Close();
                                    }
                                    else
                                    {
                                        bSleep = false;
                                    }
                                });
                                break;
                            // Reading 11 checks ckbPSU_PSUOutputWattage and loads title S11 and
                            // unit S11.
                            case 11:
                                PostReading(() =>
                                {
                                    if (ckbPSU_PSUOutputWattage.IsChecked == true)
                                    {
                                        FileStream ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index.ToString()
                                            + "-O-R12.png", FileMode.Open);
                                        BitmapImage imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_title.Source = imageSource;
                                        ImageStream.Close();

                                        ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index.ToString()
                                            + "-O-R13.png", FileMode.Open);
                                        imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_unit.Source = imageSource;
                                        ImageStream.Close();
                                    }
                                    else
                                    {
                                        bSleep = false;
                                    }
                                });
                                break;
                            // Reading 12 checks ckbPSU_PSUEffeciency and loads title S12 and unit
                            // S12.
                            case 12:
                                PostReading(() =>
                                {
                                    if (ckbPSU_PSUEffeciency.IsChecked == true)
                                    {
                                        FileStream ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index.ToString()
                                            + "-O-R12.png", FileMode.Open);
                                        BitmapImage imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_title.Source = imageSource;
                                        ImageStream.Close();

                                        ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index.ToString()
                                            + "-O-R13.png", FileMode.Open);
                                        imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_unit.Source = imageSource;
                                        ImageStream.Close();
                                    }
                                    else
                                    {
                                        bSleep = false;
                                    }
                                });
                                break;
                            // Reading 13 checks ckbCPU_Usage and loads title S13 and unit S13.
                            case 13:
                                PostReading(() =>
                                {
                                    if (ckbCPU_Usage.IsChecked == true)
                                    {
                                        FileStream ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index.ToString()
                                            + "-O-R12.png", FileMode.Open);
                                        BitmapImage imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_title.Source = imageSource;
                                        ImageStream.Close();

                                        ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index.ToString()
                                            + "-O-R13.png", FileMode.Open);
                                        imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_unit.Source = imageSource;
                                        ImageStream.Close();
                                    }
                                    else
                                    {
                                        bSleep = false;
                                    }
                                });
                                break;
                            // Reading 14 checks ckbGPU_Temperature and loads title S14 and unit
                            // S14, the last reading before Index wraps.
                            case 14:
                                PostReading(() =>
                                {
                                    if (ckbGPU_Temperature.IsChecked == true)
                                    {
                                        FileStream ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + Index.ToString()
                                            + "-O-R12.png", FileMode.Open);
                                        BitmapImage imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_title.Source = imageSource;
                                        ImageStream.Close();

                                        ImageStream = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + Index.ToString()
                                            + "-O-R13.png", FileMode.Open);
                                        imageSource = new BitmapImage();
                                        imageSource.BeginInit();
                                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                                        imageSource.StreamSource = ImageStream;
                                        imageSource.EndInit();
                                        HardwareMonitor_unit.Source = imageSource;
                                        ImageStream.Close();
                                    }
                                    else
                                    {
                                        bSleep = false;
                                    }
                                });
                                // As in the preset branch, every Index value from 0 to 14 has a
                                // case here, so one reading callback is always queued behind the
                                // base-image callback.
                                break;
                        }
                    }

                    // The worker polls every 5 ms until the current reading's callback has run.
                    // Each branch that reaches this line has queued exactly one callback that
                    // clears bWait.
                    while (bWait) { Thread.Sleep(5); }
                    // A checked reading stays on screen for 3000 ms; an unchecked one skips the
                    // pause. For example, with only ckbCPU_Temperature checked, reading 1 holds
                    // for three seconds and the other fourteen pass quickly, so the preview keeps
                    // showing reading 1.
                    if (bSleep) { Thread.Sleep(3000); }

                    // Index advances only after the wait and the hold, so the callbacks never see
                    // it change while they run.
                    Index++;
                    // Index wraps after 14, so the cycle runs 0 to 14 and then back to 0. Every
                    // value it can take has a case in each inner switch.
                    if (Index > 14) { Index = 0; }
                }
                else
                {
                    // Pages other than 0 wait in three-second steps, leaving Index, bWait and
                    // bSleep as they are until page 0 returns.
                    Thread.Sleep(3000);
                }
            }
        }
    }
}
