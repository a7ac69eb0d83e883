/*
 * Runs an endless worker loop that, while the LCD page is the hardware-monitor page, steps through
 * 34 monitor items and shows a preview picture for each checked one, holding it for three seconds.
 * Preset designs show one composed picture per item. The customized design instead places a
 * background, a title, four digit images and a unit image at margins that depend on the panel
 * direction. All control access goes through Application.Current.Dispatcher.BeginInvoke, and the
 * loop polls the shared bWait flag until a dispatched delegate clears it, so the method must run
 * on a thread other than the dispatcher's or that wait never ends. The delegates also clear bSleep
 * for items that are unchecked or absent, which skips the three-second hold.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static UC_M_VISION_DASHBOARD.HWSetting;
using static UC_M_VISION_DASHBOARD.Panel_Setting;

namespace UC_M_VISION_DASHBOARD
{
    /// <summary>
    /// Interaction logic for UC_Panel_OLED3.xaml
    /// </summary>
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Never returns normally, because the outer loop has no exit and the return statements
        /// below belong to the delegates; it ends only by an exception. Index is local, so each
        /// call starts its own cycle at item 0.
        /// </summary>
        private void ShowMonitorImg()
        {
            // Picture suffixes of the preset designs, one per monitor item (0..33)
            string[] previewFiles =
            {
                "01", "02", "03", "04", "05", "05-1", "05-2", "06", "07", "08", "09", "10", "11",
                "12", "13", "13-1", "14", "15", "16", "17", "18", "19", "20",
                "22", "23", "24",
                "25", "26", "27",
                "28", "29", "30", "31", "32"
            };
            // Unit pictures of the customized design; null shows the title only
            string[] intelUnits =
            {
                @"C\M0-S1-O-R051", @"C\M0-S1-O-R051", @"C\M0-S1-O-R051", @"C\M0-S1-O-R051",
                @"C\M0-S1-O-R051", @"C\M0-S1-O-R051", @"C\M0-S1-O-R051", @"C\M0-S1-O-R051",
                @"C\M0-S1-O-R051", @"C\M0-S1-O-R051", @"C\M0-S1-O-R051",
                @"RPM\M0-S1-O-R054", @"RPM\M0-S1-O-R054", @"RPM\M0-S1-O-R054", @"RPM\M0-S1-O-R054",
                @"RPM\M0-S1-O-R054", @"RPM\M0-S1-O-R054", @"RPM\M0-S1-O-R054", @"RPM\M0-S1-O-R054",
                @"RPM\M0-S1-O-R054", @"RPM\M0-S1-O-R054",
                @"LM\M0-S1-O-R055",
                @"V\M0-S1-O-R053", @"V\M0-S1-O-R053",
                @"PERCENT\M0-S1-O-R056", @"PERCENT\M0-S1-O-R056", @"PERCENT\M0-S1-O-R056", @"PERCENT\M0-S1-O-R056",
                @"FPS\M0-S1-O-R052",
                null, null, null
            };
            // Used when bIsIntel is false. Its 32 entries line up with the non-bIsIntel
            // CustomCheckBoxes list, so entries 25 to 27 (the HMStatus boxes) and 28 to 31 (null
            // boxes) carry no unit.
            string[] otherUnits =
            {
                @"C\M0-S1-O-R041", @"C\M0-S1-O-R041", @"C\M0-S1-O-R041", @"C\M0-S1-O-R041",
                @"C\M0-S1-O-R041", @"C\M0-S1-O-R041", @"C\M0-S1-O-R041", @"C\M0-S1-O-R041",
                @"RPM\M0-S1-O-R044", @"RPM\M0-S1-O-R044", @"RPM\M0-S1-O-R044", @"RPM\M0-S1-O-R044",
                @"RPM\M0-S1-O-R044", @"RPM\M0-S1-O-R044", @"RPM\M0-S1-O-R044", @"RPM\M0-S1-O-R044",
                @"RPM\M0-S1-O-R044",
                @"LM\M0-S1-O-R045",
                @"V\M0-S1-O-R043", @"V\M0-S1-O-R043",
                @"PERCENT\M0-S1-O-R046", @"PERCENT\M0-S1-O-R046", @"PERCENT\M0-S1-O-R046", @"PERCENT\M0-S1-O-R046",
                @"FPS\M0-S1-O-R042",
                null, null, null,
                null, null, null, null
            };

            // Same order and length (34) as previewFiles, so PreviewCheckBoxes()[Index] and
            // previewFiles[Index] name the same item. It is called inside the dispatched delegate
            // because the checkboxes must be read on the dispatcher thread.
            ToggleButton[] PreviewCheckBoxes()
            {
                return new ToggleButton[]
                {
                    ckbTemperature_CPU_CORE, ckbTemperature_CPU_Socket, ckbTemperature_System, ckbTemperature_MOS,
                    ckbTemperature_PCH, ckbTemperature_CHIPSETA, ckbTemperature_CHIPSETB, ckbTemperature_PCIE1,
                    ckbTemperature_PCIE2, ckbTemperature_M21, ckbTemperature_M23, ckbTemperature_TSEN1, ckbTemperature_TSEN2,
                    ckbFanSpeed_CPU, ckbFanSpeed_PUMP1, ckbFanSpeed_PUMP2, ckbFanSpeed_System1, ckbFanSpeed_System2,
                    ckbFanSpeed_System3, ckbFanSpeed_System4, ckbFanSpeed_System5, ckbFanSpeed_System6, ckbFanSpeed_System7,
                    ckbFanSpeed_WFLOW, ckbVoltage_CPU, ckbVoltage_DDR,
                    ckbHMStatus_CPU, ckbHMStatus_DDR, ckbHMStatus_GPU,
                    ckbPerformance_CPU, ckbPerformance_GPU, ckbPerformance_VRAM, ckbPerformance_RAM, ckbPerformance_FPS
                };
            }

            // Order matches intelUnits or otherUnits entry by entry and differs from the preset
            // order. For bIsIntel it is 11 temperature boxes (C), 10 fan boxes (RPM), WFLOW (LM),
            // 2 voltages (V), 4 performance boxes (PERCENT), FPS, then 3 HMStatus boxes with no
            // unit. The other list swaps PCH, PCIE1, PCIE2, M21 and M23 for CHIPSETA and CHIPSETB,
            // drops System7, and is padded with four nulls to 32 entries.
            ToggleButton[] CustomCheckBoxes(bool intel)
            {
                if (intel)
                {
                    return new ToggleButton[]
                    {
                        ckbTemperature_CPU_CORE, ckbTemperature_CPU_Socket, ckbTemperature_System, ckbTemperature_MOS,
                        ckbTemperature_PCH, ckbTemperature_PCIE1, ckbTemperature_PCIE2, ckbTemperature_M21,
                        ckbTemperature_M23, ckbTemperature_TSEN1, ckbTemperature_TSEN2,
                        ckbFanSpeed_CPU, ckbFanSpeed_PUMP1, ckbFanSpeed_PUMP2, ckbFanSpeed_System1, ckbFanSpeed_System2,
                        ckbFanSpeed_System3, ckbFanSpeed_System4, ckbFanSpeed_System5, ckbFanSpeed_System6, ckbFanSpeed_System7,
                        ckbFanSpeed_WFLOW, ckbVoltage_CPU, ckbVoltage_DDR,
                        ckbPerformance_CPU, ckbPerformance_GPU, ckbPerformance_VRAM, ckbPerformance_RAM, ckbPerformance_FPS,
                        ckbHMStatus_CPU, ckbHMStatus_DDR, ckbHMStatus_GPU
                    };
                }
                return new ToggleButton[]
                {
                    ckbTemperature_CPU_CORE, ckbTemperature_CPU_Socket, ckbTemperature_System, ckbTemperature_MOS,
                    ckbTemperature_CHIPSETA, ckbTemperature_CHIPSETB, ckbTemperature_TSEN1, ckbTemperature_TSEN2,
                    ckbFanSpeed_CPU, ckbFanSpeed_PUMP1, ckbFanSpeed_PUMP2, ckbFanSpeed_System1, ckbFanSpeed_System2,
                    ckbFanSpeed_System3, ckbFanSpeed_System4, ckbFanSpeed_System5, ckbFanSpeed_System6,
                    ckbFanSpeed_WFLOW, ckbVoltage_CPU, ckbVoltage_DDR,
                    ckbPerformance_CPU, ckbPerformance_GPU, ckbPerformance_VRAM, ckbPerformance_RAM, ckbPerformance_FPS,
                    ckbHMStatus_CPU, ckbHMStatus_DDR, ckbHMStatus_GPU,
                    null, null, null, null
                };
            }

            // Takes over the stream and closes it once the image is decoded.
            BitmapImage LoadBitmap(FileStream fileStream)
            {
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // OnLoad makes EndInit read the whole image into memory, which is what lets the
                // stream be closed right after. The returned bitmap no longer needs the file.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = fileStream;
                bitmapImage.EndInit();
                fileStream.Close();
                return bitmapImage;
            }

            // Every digit slot gets the same picture under number\9. When bIsIntel is set, a
            // failure to open R009 is not caught. Otherwise, any exception from opening R009 falls
            // back to R013, and a failure there is not caught.
            FileStream OpenDigitStream()
            {
                if (bIsIntel)
                {
                    return new FileStream(BasePath + @"\LCD\HWMonitor\number\9\M0-S1-O-R009.png", FileMode.Open);
                }
                try
                {
                    return new FileStream(BasePath + @"\LCD\HWMonitor\number\9\M0-S1-O-R009.png", FileMode.Open);
                }
                catch
                {
                    return new FileStream(BasePath + @"\LCD\HWMonitor\number\9\M0-S1-O-R013.png", FileMode.Open);
                }
            }

            // Index selects the item in every table above. It advances only after an item was
            // handled, so leaving and returning to the HW_Monitor page resumes at the same item.
            int Index = 0;
            while (true)
            {
                // bSleep stays true only when an item was actually shown. bWait is cleared by a
                // dispatched delegate after it has read the checkbox, and the wait loop below
                // depends on that.
                bool bSleep = true;
                bool bWait = true;
                if (CurrentLCDPage == LCDPage.HW_Monitor)
                {
                    // Builds the preset picture prefix. Example: design other01, a vertical panel
                    // and Index 5 give ...coreliquid_s_hwmonitor_other01_v_05-1.png. Every design
                    // other than other01 and other02 gets rainbow_, customize included, though the
                    // customize branch never reads this path.
                    string BG_ResourcePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "PELRAVEL", "PELRAVEL Center", "M-VISION DASHBOARD", "Images", "HW Monitor S", "coreliquid_s_hwmonitor_");
                    switch (CurrentHWDesignIndex)
                    {
                        case UC_Panel_hw_S_hwmonitor.HW_DesignIndex.other01:
                            BG_ResourcePath += "other01_";
                            break;
                        case UC_Panel_hw_S_hwmonitor.HW_DesignIndex.other02:
                            BG_ResourcePath += "other02_";
                            break;
                        default:
                            BG_ResourcePath += "rainbow_";
                            break;
                    }
                    if (CurrentHWDesignIndex != UC_Panel_hw_S_hwmonitor.HW_DesignIndex.customize)
                    {
                        // Clears every overlay the customized layout may have left, so only the
                        // full preset picture remains.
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
                        // Right and Left count as horizontal and use LCD_previewH with h_
                        // pictures. Up, Down and any other value use LCD_previewV with v_
                        // pictures.
                        bool horizontal = Panel_DirectionSetting.CurrentDirection == UC_Panel_direction.direction.Right
                            || Panel_DirectionSetting.CurrentDirection == UC_Panel_direction.direction.Left;
                        BG_ResourcePath += horizontal ? "h_" : "v_";
                        var preview = horizontal ? LCD_previewH : LCD_previewV;
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // An unchecked item clears bSleep, so the loop moves on at once
                            // without the three-second hold.
                            if (PreviewCheckBoxes()[Index].IsChecked == true)
                            {
                                UpdateImageSource(preview, BG_ResourcePath + previewFiles[Index] + ".png");
                            }
                            else
                            {
                                bSleep = false;
                            }
                            bWait = false;
                        }));
                    }
                    else
                    {
                        // Without either background picture, the customized preview is not drawn.
                        // The loop retries every three seconds without advancing Index.
                        if (!File.Exists(BasePath + @"\LCD\HWMonitor\background\M0-S0-V-R6.png")
                            || !File.Exists(BasePath + @"\LCD\HWMonitor\background\M0-S0-V-R7.png"))
                        {
                            Thread.Sleep(3000);
                            continue;
                        }
                        double margX = 0.0;
                        double margY = 0.0;
                        double offset0 = 0.0;
                        double offset4 = 0.0;
                        double offset1 = 0.0;
                        double offset2 = 0.0;
                        double offset3 = 0.0;
                        // margX and margY place the whole block. offset4 with offset1 places the
                        // title, offset0 with offset2 the first digit, and offset4 with offset3
                        // the unit. Example for Down: title at (331.725, 1025.7), digits at x
                        // 342.3, 391.7, 441.1 and 490.5 with y 1136.775, unit at (331.725, 1229).
                        // Right falls to the default case.
                        switch (Panel_DirectionSetting.CurrentDirection)
                        {
                            case UC_Panel_direction.direction.Down:
                                margX = 300;
                                margY = 910;
                                offset0 = 42.3;
                                offset1 = 115.7;
                                offset2 = 226.775;
                                offset3 = 319;
                                offset4 = 31.725;
                                break;
                            case UC_Panel_direction.direction.Left:
                                margX = 225;
                                margY = 963;
                                offset0 = 136.3;
                                offset1 = 21.7;
                                offset2 = 130;
                                offset3 = 225;
                                offset4 = 125.725;
                                break;
                            case UC_Panel_direction.direction.Up:
                                margX = 278;
                                margY = 850;
                                offset0 = 42.3;
                                offset1 = 115.7;
                                offset2 = 226.775;
                                offset3 = 319;
                                offset4 = 31.725;
                                break;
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
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            bool horizontal = Panel_DirectionSetting.CurrentDirection == UC_Panel_direction.direction.Right
                                || Panel_DirectionSetting.CurrentDirection == UC_Panel_direction.direction.Left;
                            // R7 is used for Right and Left and R6 otherwise. Both preview images
                            // get the same background, so whichever is visible shows it.
                            BitmapImage background = LoadBitmap(horizontal
                                ? new FileStream(BasePath + @"\LCD\HWMonitor\background\M0-S0-V-R7.png", FileMode.Open)
                                : new FileStream(BasePath + @"\LCD\HWMonitor\background\M0-S0-V-R6.png", FileMode.Open));
                            LCD_previewH.Source = background;
                            LCD_previewV.Source = background;
                            HardwareMonitor_title.Margin = new Thickness(margX + offset4, margY + offset1, 0.0, 0.0);
                            HardwareMonitor_1.Margin = new Thickness(margX + offset0, margY + offset2, 0.0, 0.0);
                            HardwareMonitor_2.Margin = new Thickness(margX + offset0 + 49.4, margY + offset2, 0.0, 0.0);
                            HardwareMonitor_3.Margin = new Thickness(margX + offset0 + 98.8, margY + offset2, 0.0, 0.0);
                            HardwareMonitor_4.Margin = new Thickness(margX + offset0 + 148.2, margY + offset2, 0.0, 0.0);
                            HardwareMonitor_unit.Margin = new Thickness(margX + offset4, margY + offset3, 0.0, 0.0);
                            // Digits start hidden. The second delegate shows them only when the
                            // item is checked and has a unit.
                            HardwareMonitor_1.Visibility = Visibility.Hidden;
                            HardwareMonitor_2.Visibility = Visibility.Hidden;
                            HardwareMonitor_3.Visibility = Visibility.Hidden;
                            HardwareMonitor_4.Visibility = Visibility.Hidden;
                            // These ranges are the three HMStatus boxes in the matching
                            // CustomCheckBoxes list. They get a title but no digits or unit, so
                            // their sources are cleared and no digit files are opened.
                            bool titleOnly = bIsIntel ? (Index >= 29 && Index <= 31) : (Index >= 25 && Index <= 27);
                            if (titleOnly)
                            {
                                HardwareMonitor_1.Source = null;
                                HardwareMonitor_2.Source = null;
                                HardwareMonitor_3.Source = null;
                                HardwareMonitor_4.Source = null;
                                HardwareMonitor_unit.Source = null;
                                return;
                            }
                            // The four slots get identical digit pictures. They are decoded here
                            // even for items whose checkbox turns out to be unchecked.
                            HardwareMonitor_1.Source = LoadBitmap(OpenDigitStream());
                            HardwareMonitor_2.Source = LoadBitmap(OpenDigitStream());
                            HardwareMonitor_3.Source = LoadBitmap(OpenDigitStream());
                            HardwareMonitor_4.Source = LoadBitmap(OpenDigitStream());
                        }));
                        // Indexes 32 and 33 lie past both 32-entry lists, so they are skipped
                        // without a hold. On the non-bIsIntel list, 28 to 31 hold null boxes and
                        // are skipped by the null check instead.
                        if (Index <= 31)
                        {
                            // This delegate is queued after the layout delegate at the same
                            // priority, so it runs after it. Because only this one clears bWait,
                            // the worker resumes once both have run.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    ToggleButton checkBox = CustomCheckBoxes(bIsIntel)[Index];
                                    string unit = (bIsIntel ? intelUnits : otherUnits)[Index];
                                    if (checkBox != null && checkBox.IsChecked == true)
                                    {
                                        if (unit != null)
                                        {
                                            HardwareMonitor_1.Visibility = Visibility.Visible;
                                            HardwareMonitor_2.Visibility = Visibility.Visible;
                                            HardwareMonitor_3.Visibility = Visibility.Visible;
                                            HardwareMonitor_4.Visibility = Visibility.Visible;
                                        }
                                        // The path uses Index as the folder and Index + 11 as a
                                        // two-digit suffix: Index 0 gives
                                        // title\0\M0-S1-O-R011.png, and Index 31 gives
                                        // title\31\M0-S1-O-R042.png. Title-only items load their
                                        // title here as well.
                                        HardwareMonitor_title.Source = LoadBitmap(new FileStream(BasePath + "\\LCD\\HWMonitor\\title\\" + Index + "\\M0-S1-O-R0" + (Index + 11).ToString("D2") + ".png", FileMode.Open));
                                        if (unit != null)
                                        {
                                            // unit holds a folder and file stem; for example,
                                            // RPM\M0-S1-O-R054 becomes unit\RPM\M0-S1-O-R054.png.
                                            HardwareMonitor_unit.Source = LoadBitmap(new FileStream(BasePath + @"\LCD\HWMonitor\unit\" + unit + ".png", FileMode.Open));
                                        }
                                    }
                                    else
                                    {
                                        bSleep = false;
                                    }
                                }
                                finally
                                {
                                    // This sits in finally so that a missing title or unit file,
                                    // which makes FileStream throw, still releases the worker.
                                    // Otherwise its wait loop would spin forever.
                                    bWait = false;
                                }
                            }));
                        }
                        else
                        {
                            bSleep = false;
                            bWait = false;
                        }
                    }
                    // Polls every 5 ms. The dispatched delegates read the captured Index, so the
                    // increment below has to wait until they are done.
                    while (bWait)
                    {
                        Thread.Sleep(5);
                    }
                    if (bSleep)
                    {
                        // Holds a shown item on screen for three seconds before moving on.
                        Thread.Sleep(3000);
                    }
                    Index++;
                    // Wraps after 34 items (0 to 33), the length of previewFiles and
                    // PreviewCheckBoxes.
                    if (Index > 33)
                    {
                        Index = 0;
                    }
                }
                else
                {
                    // On any other page, the loop checks again every three seconds and leaves
                    // Index where it was.
                    Thread.Sleep(3000);
                }
            }
        }
    }
}
