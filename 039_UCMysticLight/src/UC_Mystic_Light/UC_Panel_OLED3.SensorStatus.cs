/*
 * Keeps the panel's hardware-monitor sensor checkboxes in step. The voltage and hardware-status
 * handlers relabel their group header with a checked count, call UI_Refresh, and rebuild
 * temp_check_list, a semicolon-joined 0/1 flag string over all 27 sensor boxes. Checking a
 * hardware-status box is refused once more than 16 sensors would be selected in total, and the
 * header LCD_HardwareMonitor_ChooseUp5 turns red until an unchecked handler here sets it back to
 * gray. Every handler returns at once while bInitial is false, and the refusal path clears that
 * flag around its own uncheck. StatusImgTrans separately renders a status string as
 * white-on-transparent PNGs in four orientations.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
namespace UC_Mystic_Light
{
    public partial class UC_Panel_OLED3 : UserControl
    {
        #region Color Match Checkbox Events
        /// <summary>
        /// Runs when a voltage box is cleared. Because the selection just shrank, it resets the
        /// header colour to gray and relabels the Voltage group with how many of its two boxes
        /// remain checked. It then refreshes the view and rebuilds temp_check_list.
        /// </summary>
        private void CkbVoltage_Unchecked(object sender, RoutedEventArgs e)
        {
            // While bInitial is false, checkbox changes come from code (such as the refusal path
            // in CkbHMStatus_Checked), so nothing is relabelled or rebuilt.
            if (!bInitial) { return; }
            LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(85, 94, 107));
            // The count is taken after the change, so clearing one of two checked boxes shows
            // "Voltage (1)" and clearing the last shows just "Voltage".
            int _chk_count = CkbVoltage_GetCheckedCount();
            if (_chk_count > 0)
            {
                ((Label)ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage)).Content = "Voltage (" + _chk_count + ")";
            }
            else
            {
                ((Label)ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage)).Content = "Voltage";
            }
            UI_Refresh();
            // The flag string is rebuilt from the box states as they stand after this change.
            CheckHMlist();
        }

        /// <summary>
        /// Returns 0 to 2; an indeterminate (null) box counts as unchecked.
        /// </summary>
        private int CkbVoltage_GetCheckedCount()
        {
            int _count = 0;
            if (ckbVoltage_CPU.IsChecked ?? false) { _count += 1; }
            if (ckbVoltage_DDR.IsChecked ?? false) { _count += 1; }
            return _count;
        }

        /// <summary>
        /// Runs when a hardware-status box is checked. It enforces the limit on total selected
        /// sensors before updating the group label.
        /// </summary>
        private void CkbHMStatus_Checked(object sender, RoutedEventArgs e)
        {

            if (!bInitial) { return; }
            // The tally already includes the box just checked. With 16 sensors selected, checking
            // a 17th gives 17 > 16, so the check is refused.
            if (HMlist_GetCheckedCount())
            {
                // Red marks the header to show the limit was hit; CkbVoltage_Unchecked and
                // CkbHMStatus_Unchecked set it back to gray.
                LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(235, 44, 67));
                CheckBox cbx = sender as CheckBox;
                // Clearing bInitial around the programmatic uncheck makes any handler that tests
                // it return at once, so the rejected box is cleared without relabelling,
                // refreshing or rebuilding the flags. The flag must be restored to true, or every
                // later handler would stay silent.
                bInitial = false;
                cbx.IsChecked = false;
                bInitial = true;
                // The label and temp_check_list keep their values from before the rejected click.
                return;
            }
            // Labels the group, for example "Hardware Status (2)" when two of its three boxes are
            // checked.
            int _chk_count = CkbStatus_GetCheckedCount();
            if (_chk_count > 0)
            {
                ((Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus)).Content = "Hardware Status (" + _chk_count + ")";
            }
            else
            {
                ((Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus)).Content = "Hardware Status";
            }
            UI_Refresh();
            CheckHMlist();
        }

        /// <summary>
        /// Mirrors CkbVoltage_Unchecked for the three hardware-status boxes.
        /// </summary>
        private void CkbHMStatus_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) { return; }
            LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(85, 94, 107));
            int _chk_count = CkbStatus_GetCheckedCount();
            if (_chk_count > 0)
            {
                ((Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus)).Content = "Hardware Status (" + _chk_count + ")";
            }
            else
            {
                ((Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus)).Content = "Hardware Status";
            }
            UI_Refresh();
            CheckHMlist();
        }
        /// <summary>
        /// Returns 0 to 3 over the CPU, DDR and GPU status boxes; null counts as unchecked.
        /// </summary>
        private int CkbStatus_GetCheckedCount()
        {
            int _count = 0;
            if (ckbHMStatus_CPU.IsChecked ?? false) { _count += 1; }
            if (ckbHMStatus_DDR.IsChecked ?? false) { _count += 1; }
            if (ckbHMStatus_GPU.IsChecked ?? false) { _count += 1; }
            return _count;
        }
        /// <summary>
        /// Returns a flag, not a count. It tallies all 27 sensor boxes (11 temperature, 11 fan, 2
        /// voltage, 3 status) and returns true only when more than 16 are checked.
        /// </summary>
        private bool HMlist_GetCheckedCount()
        {
            bool isvip = false;
            int _count = 0;
          if (ckbTemperature_CPU_CORE.IsChecked ?? false) { _count += 1; }
          if (ckbTemperature_CPU_Socket.IsChecked ?? false) { _count += 1; }
          if (ckbTemperature_System.IsChecked ?? false) { _count += 1; }
          if (ckbTemperature_MOS.IsChecked ?? false) { _count += 1; }
          if (ckbTemperature_PCH.IsChecked ?? false) { _count += 1; }
          if (ckbTemperature_PCIE1.IsChecked ?? false) { _count += 1; }
          if (ckbTemperature_PCIE2.IsChecked ?? false) { _count += 1; }
          if (ckbTemperature_M21.IsChecked ?? false) { _count += 1; }
          if (ckbTemperature_M23.IsChecked ?? false) { _count += 1; }
          if (ckbTemperature_TSEN1.IsChecked ?? false) { _count += 1; }
          if (ckbTemperature_TSEN2.IsChecked ?? false) { _count += 1; }

          if (ckbFanSpeed_CPU.IsChecked ?? false) { _count += 1; }
          if (ckbFanSpeed_PUMP.IsChecked ?? false) { _count += 1; }
          if (ckbFanSpeed_System1.IsChecked ?? false) { _count += 1; }
          if (ckbFanSpeed_System2.IsChecked ?? false) { _count += 1; }
          if (ckbFanSpeed_System3.IsChecked ?? false) { _count += 1; }
          if (ckbFanSpeed_System4.IsChecked ?? false) { _count += 1; }
          if (ckbFanSpeed_System5.IsChecked ?? false) { _count += 1; }
          if (ckbFanSpeed_System6.IsChecked ?? false) { _count += 1; }
          if (ckbFanSpeed_System7.IsChecked ?? false) { _count += 1; }
          if (ckbFanSpeed_System8.IsChecked ?? false) { _count += 1; }
          if (ckbFanSpeed_WFLOW.IsChecked ?? false) { _count += 1; }

          if (ckbVoltage_CPU.IsChecked ?? false) { _count += 1; }
          if (ckbVoltage_DDR.IsChecked ?? false) { _count += 1; }

          if (ckbHMStatus_CPU.IsChecked ?? false) { _count += 1; }
          if (ckbHMStatus_DDR.IsChecked ?? false) { _count += 1; }
          if (ckbHMStatus_GPU.IsChecked ?? false) { _count += 1; }
            // 16 is the largest accepted selection; 17 or more returns true.
            if (_count > 16) { isvip = true; }
            return isvip;
        }

        /// <summary>
        /// Starts at 16 and subtracts one for each of the 27 boxes whose IsChecked is exactly
        /// false, returning true when the result drops below 1, i.e. when at least 16 boxes are
        /// unchecked. Example: 11 checked and 16 unchecked gives 16 - 16 = 0, so true; 12 checked
        /// and 15 unchecked gives 1, so false.
        /// </summary>
        private bool HMlist_GetUncheckedCount()
        {
            bool isvip = false;
            int _count = 16;
            // Unlike HMlist_GetCheckedCount, an indeterminate (null) box is not subtracted here,
            // since null == false evaluates to false.
            if (ckbTemperature_CPU_CORE.IsChecked == false) { _count -= 1; }
            if (ckbTemperature_CPU_Socket.IsChecked == false) { _count -= 1; }
            if (ckbTemperature_System.IsChecked == false) { _count -= 1; }
            if (ckbTemperature_MOS.IsChecked == false) { _count -= 1; }
            if (ckbTemperature_PCH.IsChecked == false) { _count -= 1; }
            if (ckbTemperature_PCIE1.IsChecked == false) { _count -= 1; }
            if (ckbTemperature_PCIE2.IsChecked == false) { _count -= 1; }
            if (ckbTemperature_M21.IsChecked == false) { _count -= 1; }
            if (ckbTemperature_M23.IsChecked == false) { _count -= 1; }
            if (ckbTemperature_TSEN1.IsChecked == false) { _count -= 1; }
            if (ckbTemperature_TSEN2.IsChecked == false) { _count -= 1; }

            if (ckbFanSpeed_CPU.IsChecked == false) { _count -= 1; }
            if (ckbFanSpeed_PUMP.IsChecked == false) { _count -= 1; }
            if (ckbFanSpeed_System1.IsChecked == false) { _count -= 1; }
            if (ckbFanSpeed_System2.IsChecked == false) { _count -= 1; }
            if (ckbFanSpeed_System3.IsChecked == false) { _count -= 1; }
            if (ckbFanSpeed_System4.IsChecked == false) { _count -= 1; }
            if (ckbFanSpeed_System5.IsChecked == false) { _count -= 1; }
            if (ckbFanSpeed_System6.IsChecked == false) { _count -= 1; }
            if (ckbFanSpeed_System7.IsChecked == false) { _count -= 1; }
            if (ckbFanSpeed_System8.IsChecked == false) { _count -= 1; }
            if (ckbFanSpeed_WFLOW.IsChecked == false) { _count -= 1; }

            if (ckbVoltage_CPU.IsChecked == false) { _count -= 1; }
            if (ckbVoltage_DDR.IsChecked == false) { _count -= 1; }

            if (ckbHMStatus_CPU.IsChecked == false) { _count -= 1; }
            if (ckbHMStatus_DDR.IsChecked == false) { _count -= 1; }
            if (ckbHMStatus_GPU.IsChecked == false) { _count -= 1; }
            if (_count < 1) { isvip = true; }
            return isvip;
        }
        /// <summary>
        /// Rebuilds temp_check_list as one "1" or "0" per sensor box, joined by semicolons in a
        /// fixed order: 11 temperatures, 11 fans, 2 voltages, 3 statuses. A flag's position
        /// identifies its sensor, so inserting or reordering boxes shifts every later position.
        /// </summary>
        private void CheckHMlist()
        {
            // Reset first, because the lines below only append.
            temp_check_list = "";
            if (ckbTemperature_CPU_CORE.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbTemperature_CPU_Socket.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbTemperature_System.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbTemperature_MOS.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbTemperature_PCH.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbTemperature_PCIE1.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbTemperature_PCIE2.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbTemperature_M21.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbTemperature_M23.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbTemperature_TSEN1.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbTemperature_TSEN2.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }

            if (ckbFanSpeed_CPU.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbFanSpeed_PUMP.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbFanSpeed_System1.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbFanSpeed_System2.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbFanSpeed_System3.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbFanSpeed_System4.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbFanSpeed_System5.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbFanSpeed_System6.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbFanSpeed_System7.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbFanSpeed_System8.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbFanSpeed_WFLOW.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }

            if (ckbVoltage_CPU.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbVoltage_DDR.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }

            if (ckbHMStatus_CPU.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbHMStatus_DDR.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            if (ckbHMStatus_GPU.IsChecked ?? false) { temp_check_list += "1;"; } else { temp_check_list += "0;"; }
            // Drops the trailing semicolon. With 27 entries the string is always 54 characters
            // before trimming, so the guard always passes and the result is 53 characters, such as
            // "1;0;...;0".
            if (temp_check_list.Length > 1) { temp_check_list = temp_check_list.Substring(0, temp_check_list.Length - 1); }
        }
        #endregion

        /// <summary>
        /// OLED status segment translate to image.
        /// 0	1	2	3
        /// </summary>
        private void StatusImgTrans(string status, string filepath)
        {
            // Renders status in Segoe UI 55 pt, recolours it white and saves it as four PNGs. This
            // fixed-size bitmap only supplies a Graphics for measuring the text.
            Bitmap orgimg = new Bitmap(218, 70);//for measure string
            Bitmap realimg = null;//Real size
            int img_height = 0;

            Graphics gfx0 = Graphics.FromImage(orgimg);
            // The text box holds the string, so the measured and drawn text are the same, and its
            // font family matches the one used for drawing.
            tbxStatusText_Copy.FontFamily = new System.Windows.Media.FontFamily("Segoe UI");
            tbxStatusText_Copy.Text = status;
            // GenericTypographic with an unlimited width measures one unwrapped line without the
            // default padding.
            SizeF measureString = gfx0.MeasureString(tbxStatusText_Copy.Text, new System.Drawing.Font("Segoe UI", 55), int.MaxValue, StringFormat.GenericTypographic);
            // Convert.ToInt16 rounds the measured width to the nearest whole pixel, and 200 extra
            // pixels leave margin around the centred text.
            int img_width = Convert.ToInt16(measureString.Width) + 200;
            img_height = Convert.ToInt16(measureString.Height);

            // Height is capped at 85 pixels, and a measured height of zero or less also falls back
            // to 85, so the Bitmap below always gets a positive height.
            if (img_height > 85) { img_height = 85; } else if (img_height <= 0) { img_height = 85; }
            realimg = new Bitmap(img_width, img_height);
            RectangleF gfxDrawArea = new RectangleF(0, 0, realimg.Width, realimg.Height);
            Graphics gfx = Graphics.FromImage(realimg);
            // Anti-aliased drawing leaves partially transparent pixels along glyph edges, which
            // the recolouring loop preserves.
            gfx.SmoothingMode = SmoothingMode.AntiAlias;
            gfx.InterpolationMode = InterpolationMode.HighQualityBicubic;
            gfx.PixelOffsetMode = PixelOffsetMode.HighQuality;
            gfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            StringFormat strfmt = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            // The text is centred in the whole bitmap in black; only its alpha matters, since the
            // loop below replaces the colour.
            gfx.DrawString(tbxStatusText_Copy.Text, new System.Drawing.Font("Segoe UI", 55), System.Drawing.Brushes.Black, gfxDrawArea, strfmt);
            {
                // Flush applies pending drawing before pixels are read back.
                gfx.Flush();

                #region Color white

                int r = 255;
                int g = 255;
                int b = 255;
                // Every pixel with any alpha keeps that alpha but gets RGB 255,255,255, so the
                // glyphs turn white while their soft edges stay soft. Fully transparent pixels of
                // the new bitmap are left untouched.
                for (int x = 0; x < realimg.Size.Width; x++)
                    for (int y = 0; y < realimg.Size.Height; y++)
                    {
                        System.Drawing.Color pixel = realimg.GetPixel(x, y);
                        if (pixel.A != 0)
                        {
                            realimg.SetPixel(x, y, System.Drawing.Color.FromArgb(pixel.A, r, g, b));
                        }
                    }
                #endregion
                // The preview text box is given the same white as the saved images.
                tbxStatusText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)r, (byte)g, (byte)b));
                // Each RotateFlip turns the image a further 90 degrees clockwise and swaps width
                // and height. So "-0" is upright, "-2" is 90 degrees, "-1" is 180 degrees and "-3"
                // is 270 degrees; the suffix is not the quarter-turn count.
                realimg.Save(filepath + "-0.png");
                realimg.RotateFlip(RotateFlipType.Rotate90FlipNone);
                realimg.Save(filepath + "-2.png");
                realimg.RotateFlip(RotateFlipType.Rotate90FlipNone);
                realimg.Save(filepath + "-1.png");
                realimg.RotateFlip(RotateFlipType.Rotate90FlipNone);
                realimg.Save(filepath + "-3.png");
            }
            // Both bitmaps are released only after all four files have been saved.
            realimg.Dispose();
            orgimg.Dispose();
        }

    }
}
