/*
 * Drives the LCD panels of this user control: a polling loop that cycles hardware-monitor preview
 * pictures, fan-mode rules for two monitor checkboxes, radio-button handlers that pick a built-in
 * or user-supplied picture slot for the vertical or horizontal preview, and banner text editing
 * and upload. The monitor loop never returns and reaches controls only through the application
 * dispatcher. The picture handlers share CurrentGifIndex, which is 0–5 for built-in slots and 6–11
 * for profile slots, as the restore switches list. They also share the _CGIFParseV and _CGIFParseH
 * animation players, and they persist the index through MainData.SetRegKey_LCD. The picture
 * handlers and the banner counter do nothing until bInitial is true.
 */
using System;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Windows.Input;
using System.Media;
using System.Diagnostics.Eventing.Reader;

namespace UC_Coreliquid
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        #region Hardware Monitor

        /// <summary>
        /// Runs forever, stepping x through eight monitor items (0–7) and, while the LCD page is
        /// HW_Monitor, showing the picture for the current item when its checkbox is ticked. Each
        /// step builds a delegate that reads the checkbox and sets the image on the dispatcher
        /// thread, so the loop itself never touches a control. Because it never returns, calling it
        /// on the UI thread would block that thread.
        /// </summary>
        private void ShowMonitorImg()
        {
            // Reassigned on every step; each delegate captures bSleep and bWait, so writes made on
            // the dispatcher thread land in the same variables the loop reads.
            Action stopWait20mss;
            // Index of the monitor item handled next, from 0 for ckbCPU_Frequency through 7 for
            // ckbFanSpeed_GISmart, matching the checkbox tested in each case.
            int x = 0;
            // Cleared by a delegate when its item's checkbox is not ticked, which skips the 3000
            // ms hold for that item.
            bool bSleep = true;
            // Cleared by the delegate once it has run; while it is still set after queuing, the
            // loop sleeps 5 ms to give the dispatcher a chance to run it.
            bool bWait = true;
            while (true)
            {
                // Off the monitor page, x and the flags are left as they are and the loop only
                // re-checks the page every 3000 ms, so the cycle resumes at the same item when the
                // page comes back.
                if (CurrentLCDPage == LCDPage.HW_Monitor)
                {
                    // Reset for every item, since a delegate only ever clears them.
                    bSleep = true;
                    bWait = true;
                    // Directions 1 and 3 use the horizontal preview LCD_previewH and h_ pictures;
                    // any other value, including 0 and 2, uses LCD_previewV and v_ pictures.
                    switch (Panel_DirectionSetting.CurrentDirection)
                    {
                        case 1:
                        case 3:
                            switch (x)
                            {
                                case 0:
                                    // Each delegate tests one checkbox on the dispatcher thread: a
                                    // ticked box sets the item's picture, an unticked one clears
                                    // bSleep, and either way bWait is cleared at the end.
                                    stopWait20mss = delegate
                                    {
                                        if (ckbCPU_Frequency.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_01.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    };
                                    // BeginInvoke only queues the delegate and returns at once,
                                    // which is why completion is signalled through bWait rather
                                    // than a return value.
                                    Application.Current.Dispatcher.BeginInvoke(stopWait20mss);
                                    break;
                                case 1:
                                    stopWait20mss = delegate 
                                    {
                                        if (ckbCPU_Temperature.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_02.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    };
                                    Application.Current.Dispatcher.BeginInvoke(stopWait20mss);
                                    break;
                                case 2:
                                    stopWait20mss = delegate
                                    {
                                        if (ckbGPU_Frequency.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_03.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    };
                                    Application.Current.Dispatcher.BeginInvoke(stopWait20mss);
                                    break;
                                case 3:
                                    stopWait20mss = delegate
                                    {
                                        if (ckbGPU_Usage.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_04.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    };
                                    Application.Current.Dispatcher.BeginInvoke(stopWait20mss);
                                    break;
                                case 4:
                                    stopWait20mss = delegate
                                    {
                                        if (ckbFanSpeed_Pump.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_05.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    };
                                    Application.Current.Dispatcher.BeginInvoke(stopWait20mss);
                                    break;
                                case 5:
                                    stopWait20mss = delegate
                                    {
                                        if (ckbFanSpeed_Radiator.IsChecked == true)
                                        {
                                            // The radiator item's picture depends on the fan mode:
                                            // with FanModeIndex 3 it shows the same 09 or 08
                                            // picture as item 7, chosen by bK240, and in any other
                                            // mode picture 06.
                                            if (FanModeIndex == 3)
                                            {
                                                if (bK240)
                                                {
                                                    LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_09.png"));
                                                }
                                                else
                                                {
                                                    LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_08.png"));
                                                }
                                            }
                                            else
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_06.png"));
                                            }
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    };
                                    Application.Current.Dispatcher.BeginInvoke(stopWait20mss);
                                    break;
                                // Item 6 uses picture 07 whatever the fan mode.
                                case 6:
                                    stopWait20mss = delegate
                                    {
                                        if (ckbFanSpeed_WaterBlock.IsChecked == true)
                                        {
                                            LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_07.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    };
                                    Application.Current.Dispatcher.BeginInvoke(stopWait20mss);
                                    break;
                                // Item 7 shows 09 when bK240 is true and 08 otherwise;
                                // CheckShowMonitor enables its checkbox only when FanModeIndex is
                                // 3, which leaves items 5 and 7 as alternatives.
                                case 7:
                                    stopWait20mss = delegate
                                    {
                                        if (ckbFanSpeed_GISmart.IsChecked == true)
                                        {
                                            if (bK240)
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_09.png"));
                                            }
                                            else
                                            {
                                                LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_08.png"));
                                            }
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    };
                                    Application.Current.Dispatcher.BeginInvoke(stopWait20mss);
                                    break;
                            }
                            break;

                        // Vertical branch: the same eight items, checkbox tests and mode choices
                        // as the horizontal one, with v_ pictures drawn into LCD_previewV.
                        default:
                            switch (x)
                            {
                                case 0:
                                    stopWait20mss = delegate
                                    {
                                        if (ckbCPU_Frequency.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_01.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    };
                                    Application.Current.Dispatcher.BeginInvoke(stopWait20mss);
                                    break;
                                case 1:
                                    stopWait20mss = delegate
                                    {
                                        if (ckbCPU_Temperature.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_02.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    };
                                    Application.Current.Dispatcher.BeginInvoke(stopWait20mss);
                                    break;
                                case 2:
                                    stopWait20mss = delegate
                                    {
                                        if (ckbGPU_Frequency.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_03.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    };
                                    Application.Current.Dispatcher.BeginInvoke(stopWait20mss);
                                    break;
                                case 3:
                                    stopWait20mss = delegate
                                    {
                                        if (ckbGPU_Usage.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_04.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    };
                                    Application.Current.Dispatcher.BeginInvoke(stopWait20mss);
                                    break;
                                case 4:
                                    stopWait20mss = delegate
                                    {
                                        if (ckbFanSpeed_Pump.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_05.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    };
                                    Application.Current.Dispatcher.BeginInvoke(stopWait20mss);
                                    break;
                                case 5:
                                    stopWait20mss = delegate
                                    {
                                        if (ckbFanSpeed_Radiator.IsChecked == true)
                                        {
                                            if (FanModeIndex == 3)
                                            {
                                                if (bK240)
                                                {
                                                    LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_09.png"));
                                                }
                                                else
                                                {
                                                    LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_08.png"));
                                                }
                                            }
                                            else
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_06.png"));
                                            }
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    };
                                    Application.Current.Dispatcher.BeginInvoke(stopWait20mss);
                                    break;
                                case 6:
                                    stopWait20mss = delegate
                                    {
                                        if (ckbFanSpeed_WaterBlock.IsChecked == true)
                                        {
                                            LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_07.png"));
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    };
                                    Application.Current.Dispatcher.BeginInvoke(stopWait20mss);
                                    break;
                                case 7:
                                    stopWait20mss = delegate
                                    {
                                        if (ckbFanSpeed_GISmart.IsChecked == true)
                                        {
                                            if (bK240)
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_09.png"));
                                            }
                                            else
                                            {
                                                LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_08.png"));
                                            }
                                        }
                                        else
                                        {
                                            bSleep = false;
                                        }
                                        bWait = false;
                                    };
                                    Application.Current.Dispatcher.BeginInvoke(stopWait20mss);
                                    break;
                            }
                            break;
                    }

                    // A single short pause, not a repeated wait; the flags are then read as they
                    // stand.
                    if (bWait)
                    {
                        Thread.Sleep(5);
                    }

                    // Holds a shown picture for 3000 ms. For an unticked item, the delegate has
                    // cleared bSleep, so the loop moves straight on to the next item.
                    if (bSleep)
                    {
                        Thread.Sleep(3000);
                    }

                    // Wraps after the last item: x at 7 becomes 8 and is reset to 0. With only CPU
                    // temperature ticked, items 0 and 2–7 pass quickly and item 1 holds for 3000
                    // ms, so its picture is set again roughly every three seconds.
                    x++;
                    if(x > 7)
                    {
                        x = 0;
                    }
                }
                else
                {
                    // Polls the page every 3000 ms without touching any control, so switching to
                    // HW_Monitor can take up to that long before a picture appears.
                    Thread.Sleep(3000);
                }
            }
        }

        /// <summary>
        /// Keeps ckbFanSpeed_GISmart and ckbFanSpeed_Radiator as alternatives tied to FanModeIndex:
        /// in mode 3 only the GISmart box is enabled, and in any other mode only the radiator box.
        /// A tick on the disabled box is moved to the enabled one, so the chosen fan reading
        /// carries over a mode change. For example, switching to mode 3 with Radiator ticked
        /// unticks it and ticks GISmart. Setting IsChecked here raises the boxes' Checked and
        /// Unchecked events.
        /// </summary>
        private void CheckShowMonitor()
        {
            if (FanModeIndex == 3)
            {
                ckbFanSpeed_GISmart.IsEnabled = true;
                ckbFanSpeed_Radiator.IsEnabled = false;

                if (ckbFanSpeed_Radiator.IsChecked == true)
                {
                    ckbFanSpeed_Radiator.IsChecked = false;
                    ckbFanSpeed_GISmart.IsChecked = true;
                }
            }
            else
            {
                ckbFanSpeed_GISmart.IsEnabled = false;
                ckbFanSpeed_Radiator.IsEnabled = true;

                if (ckbFanSpeed_GISmart.IsChecked == true)
                {
                    ckbFanSpeed_GISmart.IsChecked = false;
                    ckbFanSpeed_Radiator.IsChecked = true;
                }
            }

            // The list refresh runs only while the monitor page is shown; on other pages the
            // checkbox changes above are the only effect.
            if (CurrentLCDPage == LCDPage.HW_Monitor)
            {
                CheckHMlist();
            }
        }

        #endregion

        #region GIFAnimation

        /// <summary>
        /// Selects one of six built-in pictures for the vertical preview. The slot number is the
        /// last character of the button's name, so rdbDefaultGifImgV3 gives "3" and CurrentGifIndex
        /// 2; a name ending in a non-digit would make Convert.ToInt32 throw. Slots 1–3 play an
        /// animation on Canvas_CGIFParseV, and slots 4–6 show a still picture in LCD_previewV.
        /// </summary>
        private void RdbDefaultGifImgV_Checked(object sender, RoutedEventArgs e)
        {
            // Ignores checks made while bInitial is false, so buttons set before then send nothing
            // to MainData or the registry.
            if (!bInitial)
                return;

            RadioButton rdb = sender as RadioButton;
            string index = rdb.Name.Substring(rdb.Name.Length - 1);

            // MainData and CurrentGifIndex both take the zero-based slot, one less than the digit
            // in the name.
            MainData.SetGifDefault(Convert.ToInt32(index) - 1);
            CurrentGifIndex = Convert.ToInt32(index) - 1;

            // The running animation is stopped and its canvas emptied for every slot, so a still
            // slot 4–6 has no animation left over it. Slots 1–3 then replace _CGIFParseV with a
            // new instance.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();

            switch (index)
            {
                case "1":
                {
                    // Clearing the still preview leaves the canvas animation as the only picture
                    // shown for this slot.
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();

                    // Slot 1 plays v_gif_04 on the GC_K360_v2 model and v_gif_01 on every other
                    // model; the remaining SetGIFAnimation arguments are the same for slots 1–3.
                    if (MainData.ModelIndex == (int)ModelIndex.GC_K360_v2)
                        _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_04.gif", Canvas_CGIFParseV, false, true, 10);
                    else
                        _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_01.gif", Canvas_CGIFParseV, false, true, 10);

                    _CGIFParseV.Start();
                }
                break;

                case "2":
                {
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_02.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                }
                break;

                case "3":
                {
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_03.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                }
                break;

                // Still slots reuse the Source already loaded in the matching thumbnail, so no
                // file is read here.
                case "4":
                {
                    LCD_previewV.Source = DefaultGifImgV4.Source;
                }
                break;

                case "5":
                {
                    LCD_previewV.Source = DefaultGifImgV5.Source;              
                }  
                break;

                case "6":
                {
                    LCD_previewV.Source = DefaultGifImgV6.Source;
                }
                break;

                // A digit outside 1–6 changes nothing on screen, but the index derived from it has
                // already gone to MainData and is still stored below.
                default:
                break;
            }

            // Writes the zero-based slot under the key CurrentGifIndex, using the same 0–11 layout
            // as the restore switch in the profile handlers.
            MainData.SetRegKey_LCD("CurrentGifIndex", CurrentGifIndex);
        }

        /// <summary>
        /// Handles one of six user picture slots for the vertical preview. A Tag of "1" means the
        /// slot already holds a stored file, which is uploaded again and previewed. Any other Tag
        /// asks GetOpenFile(0) for a source path, copies that file into BasePath\LCD\GifImageV\
        /// named after the slot digit, then uploads and shows it. Profile slots map to
        /// CurrentGifIndex 6–11, which is the slot number plus five.
        /// </summary>
        private void RdbProfileGifImgV_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            RadioButton rdb = sender as RadioButton;
            string index = rdb.Name.Substring(rdb.Name.Length - 1);
            // The folder path ends in a backslash, so the slot digit and extension can be appended
            // to it directly.
            string gif_file_path = BasePath + @"\LCD\GifImageV\";

            if (rdb.Tag.ToString() == "1")
            {
                // The stored picture for this slot is re-sent whatever extension it was saved
                // with, then previewed.
                string stored_file = FindProfileImage(gif_file_path, index);
                // When no file for the slot is found, nothing is uploaded, but the thumbnail's
                // picture is still previewed and the index still changes.
                if (stored_file != null)
                {
                    gif_file_path = stored_file;
                    MainData.UploadProfile("Gif", gif_file_path);
                }

                switch (index)
                {
                    case "1":
                        LCD_previewV.Source = ProfileGifImgV1.Source;
                        break;
                    case "2":
                        LCD_previewV.Source = ProfileGifImgV2.Source;
                        break;
                    case "3":
                        LCD_previewV.Source = ProfileGifImgV3.Source;
                        break;
                    case "4":
                        LCD_previewV.Source = ProfileGifImgV4.Source;
                        break;
                    case "5":
                        LCD_previewV.Source = ProfileGifImgV5.Source;
                        break;
                    case "6":
                        LCD_previewV.Source = ProfileGifImgV6.Source;
                        break;
                }

                // Profile slots come after the six built-in ones: slot 3 gives 3 + 6 - 1 = 8,
                // which the restore switch maps back to rdbProfileGifImgV3.
                CurrentGifIndex = Convert.ToInt32(index) + 6 - 1;

                // A profile picture is a still image, so the built-in animation is stopped, its
                // canvas emptied and the canvas background set to transparent.
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;

                MainData.SetRegKey_LCD("CurrentGifIndex", CurrentGifIndex);
            }
            else
            {
                // An empty string from GetOpenFile is treated as a cancelled choice and handled in
                // the else branch below.
                string file = GetOpenFile(0);

                if (file != "" )
                {
                    // The last four characters of the source path become the extension, so
                    // C:\pics\cat.gif chosen for slot 3 is stored as GifImageV\3.gif.
                    string target = gif_file_path + index + file.Substring(file.Length - 4);
                    // Overwrites an earlier copy with the same name, then marks the slot as filled
                    // so that the next check takes the stored-file branch.
                    File.Copy(file, target, true);
                    rdb.Tag = "1";

                    // The copy, not the source, is uploaded, so the device gets the same file that
                    // the stored-file branch re-sends later.
                    MainData.UploadProfile("Gif", target);

                    // With OnLoad, the whole picture is decoded during EndInit. This lets the
                    // stream be closed further down while the bitmap stays usable and the copied
                    // file is no longer held open.
                    FileStream fileImage = new FileStream(target, FileMode.Open);
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.StreamSource = fileImage;
                    bitmapImage.EndInit();

                    // The new bitmap becomes the slot's thumbnail at full opacity and, just below,
                    // the live preview, so both show the same object.
                    switch (index)
                    {
                        case "1":
                        ProfileGifImgV1.Source = bitmapImage;
                        ProfileGifImgV1.Opacity = 1;
                        break;
                        case "2":
                        ProfileGifImgV2.Source = bitmapImage;
                        ProfileGifImgV2.Opacity = 1;
                        break;
                        case "3":
                        ProfileGifImgV3.Source = bitmapImage;
                        ProfileGifImgV3.Opacity = 1;
                        break;
                        case "4":
                        ProfileGifImgV4.Source = bitmapImage;
                        ProfileGifImgV4.Opacity = 1;
                        break;
                        case "5":
                        ProfileGifImgV5.Source = bitmapImage;
                        ProfileGifImgV5.Opacity = 1;
                        break;
                        case "6":
                        ProfileGifImgV6.Source = bitmapImage;
                        ProfileGifImgV6.Opacity = 1;
                        break;
                    }
                    LCD_previewV.Source = bitmapImage;
                    // Closed only after EndInit, which has already read the stream because of
                    // OnLoad.
                    fileImage.Close();
                   
                    CurrentGifIndex = Convert.ToInt32(index) + 6 - 1;

                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                    Canvas_CGIFParseV.Background = Brushes.Transparent;

                    // Saved only on the upload path; a cancelled choice leaves the stored index as
                    // it was.
                    MainData.SetRegKey_LCD("CurrentGifIndex", CurrentGifIndex);
                }
                else
                {
                    // On cancel, the clicked button is unchecked and the button for the unchanged
                    // CurrentGifIndex is checked again. Setting IsChecked to true raises that
                    // button's Checked event if it was not already checked. An index outside 0–11
                    // checks nothing.
                    rdb.IsChecked = false;

                    switch (CurrentGifIndex)
                    {
                        case 0:
                            rdbDefaultGifImgV1.IsChecked = true;
                            break;
                        case 1:
                            rdbDefaultGifImgV2.IsChecked = true;
                            break;
                        case 2:
                            rdbDefaultGifImgV3.IsChecked = true;
                            break;
                        case 3:
                            rdbDefaultGifImgV4.IsChecked = true;
                            break;
                        case 4:
                            rdbDefaultGifImgV5.IsChecked = true;
                            break;
                        case 5:
                            rdbDefaultGifImgV6.IsChecked = true;
                            break;
                        case 6:
                            rdbProfileGifImgV1.IsChecked = true;
                            break;
                        case 7:
                            rdbProfileGifImgV2.IsChecked = true;
                            break;
                        case 8:
                            rdbProfileGifImgV3.IsChecked = true;
                            break;
                        case 9:
                            rdbProfileGifImgV4.IsChecked = true;
                            break;
                        case 10:
                            rdbProfileGifImgV5.IsChecked = true;
                            break;
                        case 11:
                            rdbProfileGifImgV6.IsChecked = true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Horizontal counterpart of RdbDefaultGifImgV_Checked, with the same slot parsing, index
        /// and MainData calls. It drives _CGIFParseH, Canvas_CGIFParseH and LCD_previewH with h_
        /// pictures.
        /// </summary>
        private void RdbDefaultGifImgH_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            RadioButton rdb = sender as RadioButton;
            // The last character of the name is the slot digit, so rdbDefaultGifImgH5 gives slot 5
            // and CurrentGifIndex 4.
            string index = rdb.Name.Substring(rdb.Name.Length - 1);

            MainData.SetGifDefault(Convert.ToInt32(index) - 1);
            CurrentGifIndex = Convert.ToInt32(index) - 1;

            // Stopped and cleared before any new animation is created, so a still slot 4–6 is not
            // covered by an old animation.
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();

            switch (index)
            {
                case "1":
                {
                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();

                    // As in the vertical handler, the GC_K360_v2 model gets h_gif_04 for slot 1
                    // instead of h_gif_01.
                    if(MainData.ModelIndex == (int)ModelIndex.GC_K360_v2)
                        _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_04.gif", Canvas_CGIFParseH, false, true, 10);
                    else
                        _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_01.gif", Canvas_CGIFParseH, false, true, 10);

                    _CGIFParseH.Start();
                }
                break;
                
                case "2":
                {
                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_02.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                }
                break;

                case "3":
                {
                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_03.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                }
                break;

                // Still slots take their Source from the matching thumbnails DefaultGifImgH4 to
                // DefaultGifImgH6 without reading a file.
                case "4":
                {
                    LCD_previewH.Source = DefaultGifImgH4.Source;
                }
                break;

                case "5":
                {
                    LCD_previewH.Source = DefaultGifImgH5.Source;
                }
                break;

                case "6":
                {
                    LCD_previewH.Source = DefaultGifImgH6.Source;
                }
                break;

                default:
                break;
            }

            // Written for every digit, including one outside 1–6 that changed nothing on screen.
            MainData.SetRegKey_LCD("CurrentGifIndex", CurrentGifIndex);
        }

        /// <summary>
        /// Horizontal counterpart of RdbProfileGifImgV_Checked, with files in
        /// BasePath\LCD\GifImageH\ and a path from GetOpenFile(1). Unlike the vertical handler, it
        /// writes CurrentGifIndex once at the end, on every path that passes the bInitial check.
        /// </summary>
        private void RdbProfileGifImgH_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            RadioButton rdb = sender as RadioButton;
            string index = rdb.Name.Substring(rdb.Name.Length - 1);
            string gif_file_path = BasePath + @"\LCD\GifImageH\";

            if (rdb.Tag.ToString() == "1")
            {
                // The same lookup as for the vertical slots: a stored .bmp first, otherwise any
                // file named after the slot digit.
                string stored_file = FindProfileImage(gif_file_path, index);
                if (stored_file != null)
                {
                    gif_file_path = stored_file;
                    MainData.UploadProfile("Gif", gif_file_path);
                }

                switch (index)
                {
                    case "1":
                        LCD_previewH.Source = ProfileGifImgH1.Source;
                        break;
                    case "2":
                        LCD_previewH.Source = ProfileGifImgH2.Source;
                        break;
                    case "3":
                        LCD_previewH.Source = ProfileGifImgH3.Source;
                        break;
                    case "4":
                        LCD_previewH.Source = ProfileGifImgH4.Source;
                        break;
                    case "5":
                        LCD_previewH.Source = ProfileGifImgH5.Source;
                        break;
                    case "6":
                        LCD_previewH.Source = ProfileGifImgH6.Source;
                        break;
                }

                // The slot digit plus five, so slot 1 gives 6 and slot 6 gives 11.
                CurrentGifIndex = Convert.ToInt32(index) + 6 - 1;

                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
            }
            else
            {
                string file = GetOpenFile(1);

                if (file != "")
                {
                    // Copied under the slot digit with the source's last four characters, as for
                    // the vertical slots, so D:\a\b.png chosen for slot 2 becomes GifImageH\2.png.
                    string target = gif_file_path + index + file.Substring(file.Length - 4);
                    File.Copy(file, target, true);
                    rdb.Tag = "1";

                    MainData.UploadProfile("Gif", target);

                    // OnLoad decoding lets the stream be closed once the bitmap has been assigned.
                    FileStream fileImage = new FileStream(target, FileMode.Open);
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.StreamSource = fileImage;
                    bitmapImage.EndInit();

                    switch (index)
                    {
                        case "1":
                            ProfileGifImgH1.Source = bitmapImage;
                            ProfileGifImgH1.Opacity = 1;
                            break;
                        case "2":
                            ProfileGifImgH2.Source = bitmapImage;
                            ProfileGifImgH2.Opacity = 1;
                            break;
                        case "3":
                            ProfileGifImgH3.Source = bitmapImage;
                            ProfileGifImgH3.Opacity = 1;
                            break;
                        case "4":
                            ProfileGifImgH4.Source = bitmapImage;
                            ProfileGifImgH4.Opacity = 1;
                            break;
                        case "5":
                            ProfileGifImgH5.Source = bitmapImage;
                            ProfileGifImgH5.Opacity = 1;
                            break;
                        case "6":
                            ProfileGifImgH6.Source = bitmapImage;
                            ProfileGifImgH6.Opacity = 1;
                            break;
                    }
                    LCD_previewH.Source = bitmapImage;
                    fileImage.Close();

                    CurrentGifIndex = Convert.ToInt32(index) + 6 - 1;

                    _CGIFParseH.Stop();
                    Canvas_CGIFParseH.Children.Clear();
                    Canvas_CGIFParseH.Background = Brushes.Transparent;
                }
                else
                {
                    // For a cancelled choice, the earlier selection is checked again from the
                    // unchanged CurrentGifIndex.
                    rdb.IsChecked = false;

                    switch (CurrentGifIndex)
                    {
                        case 0:
                            rdbDefaultGifImgH1.IsChecked = true;
                            break;
                        case 1:
                            rdbDefaultGifImgH2.IsChecked = true;
                            break;
                        case 2:
                            rdbDefaultGifImgH3.IsChecked = true;
                            break;
                        case 3:
                            rdbDefaultGifImgH4.IsChecked = true;
                            break;
                        case 4:
                            rdbDefaultGifImgH5.IsChecked = true;
                            break;
                        case 5:
                            rdbDefaultGifImgH6.IsChecked = true;
                            break;
                        case 6:
                            rdbProfileGifImgH1.IsChecked = true;
                            break;
                        case 7:
                            rdbProfileGifImgH2.IsChecked = true;
                            break;
                        case 8:
                            rdbProfileGifImgH3.IsChecked = true;
                            break;
                        case 9:
                            rdbProfileGifImgH4.IsChecked = true;
                            break;
                        case 10:
                            rdbProfileGifImgH5.IsChecked = true;
                            break;
                        case 11:
                            rdbProfileGifImgH6.IsChecked = true;
                            break;
                    }
                }
            }

            // Runs after both branches, so a cancelled choice stores the unchanged index again.
            MainData.SetRegKey_LCD("CurrentGifIndex", CurrentGifIndex);
        }

        /// <summary>
        /// Returns the stored file for a slot, or null when there is none. A .bmp is preferred;
        /// otherwise the first file named after the index with any extension is taken, so index "2"
        /// finds 2.gif. The folder check comes before GetFiles because that call throws
        /// DirectoryNotFoundException for a missing folder, while File.Exists just returns false.
        /// With several matches, which one comes first depends on the order from GetFiles, which is
        /// not specified.
        /// </summary>
        private static string FindProfileImage(string folder, string index)
        {
            if (File.Exists(folder + index + ".bmp"))
                return folder + index + ".bmp";
            if (!Directory.Exists(folder))
                return null;
            string[] files = Directory.GetFiles(folder, index + ".*");
            return files.Length > 0 ? files[0] : null;
        }

        #endregion

        #region Banner

        /// <summary>
        /// Shows the current length against 61 once bInitial is set, so twelve characters give "12
        /// / 61"; this handler only displays the count and does not limit the length.
        /// </summary>
        private void TbxBannerText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (bInitial)
            {
                tbkBannerCount.Text = tbxBannerText.Text.Length.ToString() + " / 61";
            }
        }

        /// <summary>
        /// Filters typed text before it reaches the box. Input longer than one character is
        /// refused, and so are the eight symbols &amp; * ^ ` { | } ~. The length test comes first,
        /// so char.Parse, which throws on strings that are not exactly one character, is only
        /// reached with a single character. Empty input skips all checks.
        /// </summary>
        private void TbxBannerText_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text != "")
            {
                if((e.Text.Length > 1) ||
                    (char.Parse(e.Text) == '&') ||
                    (char.Parse(e.Text) == '*') ||
                    (char.Parse(e.Text) == '^') ||
                    (char.Parse(e.Text) == '`') ||
                    (char.Parse(e.Text) == '{') ||
                    (char.Parse(e.Text) == '|') ||
                    (char.Parse(e.Text) == '}') ||
                    (char.Parse(e.Text) == '~'))
                {
                    // Marking the event as handled keeps the refused text out of the box.
                    e.Handled = true;

                    if(e.Text == "\r")
                    {
                        TextBox tb =  sender as TextBox;
                        tb.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    }
                    else
                    {
                        // Also strips every existing occurrence of the refused text from the box,
                        // so a refused "~" removes all tildes already there. Setting Text raises
                        // TextChanged, which updates the counter.
                        tbxBannerText.Text = tbxBannerText.Text.Replace(e.Text, "");
                    }
                }
            }
        }

        /// <summary>
        /// The symbol-limit popup is shown only while the pointer is over the info element, by
        /// switching its Visibility between Visible and Collapsed.
        /// </summary>
        private void LCD_Banner_Text_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            Popup_Menu_BannerSymbolLimit.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_Text_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            Popup_Menu_BannerSymbolLimit.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Stores the banner text in the registry first and then passes the same text to
        /// MainData.SetBannerText; this handler does not check its length or content.
        /// </summary>
        private void Button_BannerUpload_Click(object sender, RoutedEventArgs e)
        {
            MainData.SetRegKey_LCD("Banner Text", tbxBannerText.Text);
            MainData.SetBannerText(tbxBannerText.Text);
        }
        #endregion

    }
}
