/*
 * Implements the hardware-monitor checkbox handlers of an OLED settings panel and renders status
 * text into PNG images for that panel. The Checked and Unchecked handlers update the group label
 * with its count, refresh the view and rebuild temp_check_list, a ";"-joined 0/1 string over 27
 * monitor checkboxes in a fixed order. HMlist_GetCheckedCount caps the selection: a check that
 * lifts the total past 16 is undone and the ChooseUp5 text turns red, while any uncheck resets it
 * to gray. The bInitial flag blocks handler work while it is false, including during that
 * programmatic undo. StatusImgTrans draws a string as white, alpha-preserving text and saves it
 * unrotated and in three quarter-turn rotations.
 */
using CS_CommonAPI;
using CS_OLED;
using CS_RealTimeTemperature;
using CS_RealTimeVoltage;
using System;
using System.Management;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CS_RealTimeTemperature_ASUS;

namespace UC_Dynamic
{
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Handles an uncheck of a voltage checkbox: clears the limit warning color, relabels the
        /// Voltage group with its checked count, refreshes the view and rebuilds temp_check_list.
        /// </summary>
        private void CkbVoltage_Unchecked(object sender, RoutedEventArgs e)
        {
            // While bInitial is false the handler does nothing, so setup code and the programmatic
            // uncheck in CkbHMStatus_Checked can change boxes without side effects.
            if (!bInitial)
                return;

            // An uncheck always brings the total back within the 16-item cap, so the red warning
            // set on a rejected check is switched back to the normal gray.
            LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));  // UI 配色.
            // With only the CPU box still checked the count is 1 and the label reads "Voltage
            // (1)"; with none it reads plain "Voltage".
            int iCount = CkbVoltage_GetCheckedCount();
            if (iCount > 0)
                ((System.Windows.Controls.Label)ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage)).Content = "Voltage (" + iCount.ToString() + ")"; // Count.
            else
                ((System.Windows.Controls.Label)ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage)).Content = "Voltage"; // Count.

            // UI_Refresh runs first, then CheckHMlist stores the new selection string.
            UI_Refresh();
            CheckHMlist();
        }

        /// <summary>
        /// Counts the checked boxes of the voltage group; IsChecked == true skips both false and
        /// the null third state, so the result is 0 to 2.
        /// </summary>
        private int CkbVoltage_GetCheckedCount()
        {
            int iValue = 0;

            if (ckbVoltage_CPU.IsChecked == true) iValue++;
            if (ckbVoltage_DDR.IsChecked == true) iValue++;

            return iValue;
        }

        /// <summary>
        /// Handles a check in the hardware-status group, enforcing the overall cap before updating
        /// the label, view and selection string.
        /// </summary>
        private void CkbHMStatus_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            // The sender is already checked when this event fires, so the count includes it: with
            // 16 boxes checked before, the new one makes 17 and is rejected.
            if (HMlist_GetCheckedCount())
            {
                LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67)); // Light Red.

                CheckBox checkbox = sender as CheckBox;
                // Lowering bInitial makes the Unchecked handler triggered by the next line return
                // at once, so it neither resets the red warning to gray nor refreshes; the flag is
                // then restored.
                bInitial = false;
                checkbox.IsChecked = false;
                bInitial = true;
                return;
            }

            // Same labelling rule as the voltage group: two checked boxes give "Hardware Status
            // (2)".
            int iCount = CkbStatus_GetCheckedCount();
            if (iCount > 0)
                ((System.Windows.Controls.Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus)).Content = "Hardware Status (" + iCount.ToString() + ")"; // Count.
            else
                ((System.Windows.Controls.Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus)).Content = "Hardware Status"; // Count.

            UI_Refresh();
            CheckHMlist();
        }
        /// <summary>
        /// Mirror of CkbVoltage_Unchecked for the hardware-status group: resets the warning color,
        /// relabels, refreshes and rebuilds temp_check_list.
        /// </summary>
        private void CkbHMStatus_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107)); // UI 配色.

            int iCount = CkbStatus_GetCheckedCount();
            if (iCount > 0)
                ((System.Windows.Controls.Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus)).Content = "Hardware Status (" + iCount.ToString() + ")"; // Count.
            else
                ((System.Windows.Controls.Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus)).Content = "Hardware Status"; // Count.

            UI_Refresh();
            CheckHMlist();
        }

        /// <summary>
        /// Counts checked boxes among the three hardware-status items (CPU, DDR, GPU), giving 0 to
        /// 3.
        /// </summary>
        private int CkbStatus_GetCheckedCount()
        {
            int iValue = 0;

            if (ckbHMStatus_CPU.IsChecked == true) iValue++;
            if (ckbHMStatus_DDR.IsChecked == true) iValue++;
            if (ckbHMStatus_GPU.IsChecked == true) iValue++;

            return iValue;
        }

        /// <summary>
        /// Counts checked boxes across all 27 monitor items (temperatures, fan speeds, voltages,
        /// status) and returns true only when more than 16 are checked, i.e. the 16-item cap is
        /// exceeded.
        /// </summary>
        private bool HMlist_GetCheckedCount()
        {
            bool bResult = false;
            int iValue = 0;

            if (ckbTemperature_CPU_CORE.IsChecked == true) iValue++;
            if (ckbTemperature_CPU_Socket.IsChecked == true) iValue++;
            if (ckbTemperature_System.IsChecked == true) iValue++;
            if (ckbTemperature_MOS.IsChecked == true) iValue++;
            if (ckbTemperature_PCH.IsChecked == true) iValue++;
            if (ckbTemperature_PCIE1.IsChecked == true) iValue++;
            if (ckbTemperature_PCIE2.IsChecked == true) iValue++;
            if (ckbTemperature_M21.IsChecked == true) iValue++;
            if (ckbTemperature_M23.IsChecked == true) iValue++;
            if (ckbTemperature_TSEN1.IsChecked == true) iValue++;
            if (ckbTemperature_TSEN2.IsChecked == true) iValue++;
            if (ckbFanSpeed_CPU.IsChecked == true) iValue++;
            if (ckbFanSpeed_PUMP.IsChecked == true) iValue++;
            if (ckbFanSpeed_System1.IsChecked == true) iValue++;
            if (ckbFanSpeed_System2.IsChecked == true) iValue++;
            if (ckbFanSpeed_System3.IsChecked == true) iValue++;
            if (ckbFanSpeed_System4.IsChecked == true) iValue++;
            if (ckbFanSpeed_System5.IsChecked == true) iValue++;
            if (ckbFanSpeed_System6.IsChecked == true) iValue++;
            if (ckbFanSpeed_System7.IsChecked == true) iValue++;
            if (ckbFanSpeed_System8.IsChecked == true) iValue++;
            if (ckbFanSpeed_WFLOW.IsChecked == true) iValue++;
            if (ckbVoltage_CPU.IsChecked == true) iValue++;
            if (ckbVoltage_DDR.IsChecked == true) iValue++;
            if (ckbHMStatus_CPU.IsChecked == true) iValue++;
            if (ckbHMStatus_DDR.IsChecked == true) iValue++;
            if (ckbHMStatus_GPU.IsChecked == true) iValue++;

            // Example: 16 checked returns false; 17 checked returns true.
            if (iValue > 16)
                bResult = true;

            return bResult;
        }

        /// <summary>
        /// Starts at 16 and subtracts one for each of the 27 boxes whose IsChecked is false;
        /// returns true once 16 or more boxes are unchecked. Boxes in the null state are not
        /// counted either way.
        /// </summary>
        private bool HMlist_GetUncheckedCount()
        {
            bool bResult = false;
            int iValue = 16;

            if (ckbTemperature_CPU_CORE.IsChecked == false) iValue--;
            if (ckbTemperature_CPU_Socket.IsChecked == false) iValue--;
            if (ckbTemperature_System.IsChecked == false) iValue--;
            if (ckbTemperature_MOS.IsChecked == false) iValue--;
            if (ckbTemperature_PCH.IsChecked == false) iValue--;
            if (ckbTemperature_PCIE1.IsChecked == false) iValue--;
            if (ckbTemperature_PCIE2.IsChecked == false) iValue--;
            if (ckbTemperature_M21.IsChecked == false) iValue--;
            if (ckbTemperature_M23.IsChecked == false) iValue--;
            if (ckbTemperature_TSEN1.IsChecked == false) iValue--;
            if (ckbTemperature_TSEN2.IsChecked == false) iValue--;
            if (ckbFanSpeed_CPU.IsChecked == false) iValue--;
            if (ckbFanSpeed_PUMP.IsChecked == false) iValue--;
            if (ckbFanSpeed_System1.IsChecked == false) iValue--;
            if (ckbFanSpeed_System2.IsChecked == false) iValue--;
            if (ckbFanSpeed_System3.IsChecked == false) iValue--;
            if (ckbFanSpeed_System4.IsChecked == false) iValue--;
            if (ckbFanSpeed_System5.IsChecked == false) iValue--;
            if (ckbFanSpeed_System6.IsChecked == false) iValue--;
            if (ckbFanSpeed_System7.IsChecked == false) iValue--;
            if (ckbFanSpeed_System8.IsChecked == false) iValue--;
            if (ckbFanSpeed_WFLOW.IsChecked == false) iValue--;
            if (ckbVoltage_CPU.IsChecked == false) iValue--;
            if (ckbVoltage_DDR.IsChecked == false) iValue--;
            if (ckbHMStatus_CPU.IsChecked == false) iValue--;
            if (ckbHMStatus_DDR.IsChecked == false) iValue--;
            if (ckbHMStatus_GPU.IsChecked == false) iValue--;

            // Example: 11 checked and 16 unchecked leaves 0, giving true; 12 checked and 15
            // unchecked leaves 1, giving false.
            if (iValue < 1)
                bResult = true;

            return bResult;
        }

        /// <summary>
        /// Rebuilds temp_check_list from scratch as one "1" or "0" per monitor checkbox, in the
        /// same order as the counting methods, so a position in the string identifies the item.
        /// </summary>
        private void CheckHMlist()
        {
            temp_check_list = "";
            if (ckbTemperature_CPU_CORE.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbTemperature_CPU_Socket.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbTemperature_System.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbTemperature_MOS.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbTemperature_PCH.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbTemperature_PCIE1.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbTemperature_PCIE2.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbTemperature_M21.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbTemperature_M23.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbTemperature_TSEN1.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbTemperature_TSEN2.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbFanSpeed_CPU.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbFanSpeed_PUMP.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbFanSpeed_System1.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbFanSpeed_System2.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbFanSpeed_System3.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbFanSpeed_System4.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbFanSpeed_System5.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbFanSpeed_System6.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbFanSpeed_System7.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbFanSpeed_System8.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbFanSpeed_WFLOW.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbVoltage_CPU.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbVoltage_DDR.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbHMStatus_CPU.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbHMStatus_DDR.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";
            if (ckbHMStatus_GPU.IsChecked == true) temp_check_list = temp_check_list + "1" + ";"; else temp_check_list = temp_check_list + "0" + ";";

            // Each of the 27 steps appends two characters, so the string is 54 long and the final
            // ";" is always cut, leaving 27 digits joined by 26 separators, e.g. "1;0;0;...;0".
            if (temp_check_list.Length > 1)
                temp_check_list = temp_check_list.Substring(0, temp_check_list.Length - 1);
        }

        /// <summary>
        /// Renders status in 55-point Segoe UI onto a transparent bitmap, turns every drawn pixel
        /// white while keeping its alpha, and saves four PNGs named filepath plus "-0", "-2", "-1"
        /// and "-3".
        /// </summary>
        private void StatusImgTrans(string status, string filepath)
        {
            // bp0 only supplies a Graphics surface for MeasureString; its own size does not limit
            // the measurement.
            System.Drawing.Bitmap bp0 = new System.Drawing.Bitmap(218, 70);

            System.Drawing.Bitmap bt0 = null;
            int icheight = 0;

            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bp0);
            tbxStatusText_Copy.FontFamily = new System.Windows.Media.FontFamily("Segoe UI");
            tbxStatusText_Copy.Text = status;
            // A layout width of int.MaxValue keeps the text on one line, and GenericTypographic
            // measures without the extra padding of the default format.
            System.Drawing.SizeF sizeMax = g.MeasureString(tbxStatusText_Copy.Text, new System.Drawing.Font("Segoe UI", 55), int.MaxValue, System.Drawing.StringFormat.GenericTypographic);
            // The measured width is rounded and widened by 200 pixels of margin; a text 300 pixels
            // wide gives a 500-pixel bitmap.
            int ii = System.Convert.ToInt16(sizeMax.Width) + 200;
            icheight = System.Convert.ToInt16(sizeMax.Height);
            // Height is capped at 85, and a zero or negative measurement also becomes 85, so the
            // bitmap always has a usable height of at most 85.
            if (icheight > 85)
                icheight = 85;
            else if (icheight <= 0)
                icheight = 85;
            bt0 = new System.Drawing.Bitmap(ii, icheight);
            System.Drawing.RectangleF rect = new System.Drawing.RectangleF(0.0F, 0.0F, bt0.Width, bt0.Height);
            System.Drawing.Graphics g2 = System.Drawing.Graphics.FromImage(bt0);
            g2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g2.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            g2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            System.Drawing.StringFormat sf = new System.Drawing.StringFormat();
            sf.Alignment = System.Drawing.StringAlignment.Center;
            sf.LineAlignment = System.Drawing.StringAlignment.Center;
            // Text is drawn in black, centered on both axes within the full bitmap rectangle; only
            // its alpha is used afterwards.
            g2.DrawString(tbxStatusText_Copy.Text, new System.Drawing.Font("Segoe UI", 55), System.Drawing.Brushes.Black, rect, sf);

            g2.Flush();

            // Target color for the text pixels: pure white.
            int _R = 255;
            int _G = 255;
            int _B = 255;
            // 字串透明化
            for (int width = 0; width < bt0.Size.Width; width++)
            {
                for (int height = 0; height < bt0.Size.Height; height++)
                {
                    // Pixels the text never touched keep alpha 0 and are skipped, so the
                    // background stays transparent.
                    System.Drawing.Color pixelColor = bt0.GetPixel(width, height);//GetPixel(X軸, Y軸)

                    if (pixelColor.A > 0)
                    {
                        // Keeping the original alpha preserves the anti-aliased edges: a
                        // half-covered edge pixel becomes half-transparent white instead of gray.
                        bt0.SetPixel(width, height, System.Drawing.Color.FromArgb(pixelColor.A, _R, _G, _B));
                    }
                }
            }

            // The on-screen copy of the text gets the same white as the saved image.
            tbxStatusText_Copy.Foreground = new SolidColorBrush(Color.FromRgb((byte)_R, (byte)_G, (byte)_B));

            // Save the matrix to the file.
            bt0.Save(filepath + "-0.png");

            // OLED FLIP 90, 圖片座標調整(H向上,W向右)(重複呼叫此函數時,要注意座標軸呼叫位置為上一次更動後的座標，例如再次旋轉90度，則(H向左，W向上)
            bt0.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            // Rotate90FlipNone turns the image clockwise, and each call applies to the already
            // rotated bitmap, so "-2" holds the 90-degree turn, "-1" the 180-degree turn and "-3"
            // the 270-degree turn.
            bt0.Save(filepath + "-2.png");

            bt0.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            bt0.Save(filepath + "-1.png");

            bt0.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            bt0.Save(filepath + "-3.png");

            // Releases both GDI+ bitmaps once all four files have been written.
            bt0.Dispose();
            bp0.Dispose();
        }
    }
}
