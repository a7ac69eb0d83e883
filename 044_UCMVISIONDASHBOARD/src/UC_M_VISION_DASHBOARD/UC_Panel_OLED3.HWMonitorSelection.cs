/*
 * Turns the hardware-monitor checkbox choices on this panel into data and renders a status string
 * into image files. HMlist_GetCheckedCount reads the same checkboxes that CheckHMlist encodes into
 * temp_check_list, a positional string of '1'/'0' flags whose slot layout depends on bIsIntel.
 * StatusImgTrans draws text with System.Drawing, recolours it white while keeping its anti-aliased
 * alpha, and saves four rotated copies next to a caller-given path prefix. Both CheckHMlist and
 * StatusImgTrans read or write WPF controls, so they must run on the control's UI thread.
 */
using System;
using Microsoft.Win32;
using CommonAPI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.IO.Pipes;
using System.Windows.Shell;
using System.Windows.Interop;
using System.IO.Ports;
using System.Security.AccessControl;
using System.Security.Principal;
using Brushes = System.Windows.Media.Brushes;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Drawing;

namespace UC_M_VISION_DASHBOARD
{
    /// <summary>
    /// UC_Panel_OLED3.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Panel_OLED3 : System.Windows.Controls.UserControl
    {

            /// <summary>
            /// Walks the temperature, fan, voltage, performance and status checkboxes one by one
            /// and tallies how many are ticked into a local counter. Unlike CheckHMlist, it counts
            /// every box regardless of bIsIntel: the Intel-only, AMD-only and ckbFanSpeed_System8
            /// boxes all add to the tally.
            /// </summary>
            private bool HMlist_GetCheckedCount()
        {
            bool bRes = false;
            // Running tally of ticked boxes; one increment per checked control, so the maximum
            // equals the number of checkboxes tested below.
            int iItemCheckCount = 0;

            // IsChecked is a nullable bool, so "== true" treats both false and the indeterminate
            // null state as unchecked.
            if (ckbTemperature_CPU_CORE.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbTemperature_CPU_Socket.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbTemperature_System.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbTemperature_MOS.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbTemperature_PCH.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbTemperature_PCIE1.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbTemperature_PCIE2.IsChecked == true)
            {
                iItemCheckCount++;
            }

            // CHIPSETA and CHIPSETB are counted here even though CheckHMlist only encodes them in
            // the AMD layout.
            if (ckbTemperature_CHIPSETA.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbTemperature_CHIPSETB.IsChecked == true)
            {
                iItemCheckCount++;
            }

            // M21 and M23 are counted here even though CheckHMlist only encodes them in the Intel
            // layout.
            if (ckbTemperature_M21.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbTemperature_M23.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbTemperature_TSEN1.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbTemperature_TSEN2.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbFanSpeed_CPU.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbFanSpeed_PUMP1.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbFanSpeed_PUMP2.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbFanSpeed_System1.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbFanSpeed_System2.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbFanSpeed_System3.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbFanSpeed_System4.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbFanSpeed_System5.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbFanSpeed_System6.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbFanSpeed_System7.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbFanSpeed_System8.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbFanSpeed_WFLOW.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbVoltage_CPU.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbVoltage_DDR.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbPerformance_CPU.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbPerformance_GPU.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbPerformance_VRAM.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbPerformance_RAM.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbPerformance_FPS.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbHMStatus_CPU.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbHMStatus_DDR.IsChecked == true)
            {
                iItemCheckCount++;
            }

            if (ckbHMStatus_GPU.IsChecked == true)
            {
                iItemCheckCount++;
            }

            return bRes;

        }

        /// <summary>
        /// Rebuilds temp_check_list from scratch as ';'-separated flags, "1" for a checked box and
        /// "0" otherwise, in a fixed order. A reader of the string can only tell which sensor a
        /// flag belongs to by its position, so the order of the blocks below is the format.
        /// Inserting, removing or reordering a block shifts every later slot.
        /// </summary>
        private void CheckHMlist()
        {
            // Reset first because every block below appends; without this, a second call would
            // tack a new set of flags onto the previous one.
            temp_check_list = "";

            // The two branches emit different sensor sets. Intel gives 11 temperature slots
            // (including PCH, PCIE1/2, M21, M23) and 11 fan slots (System1–7). AMD gives 8
            // temperature slots (CHIPSETA/B instead) and 10 fan slots (System1–6). The two layouts
            // therefore differ in length and in which sensor sits at each index.
            if (bIsIntel.Equals(true))
            {
                if (ckbTemperature_CPU_CORE.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbTemperature_CPU_Socket.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbTemperature_System.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbTemperature_MOS.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbTemperature_PCH.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbTemperature_PCIE1.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbTemperature_PCIE2.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                // M21 and M23 occupy slots 8 and 9 (1-based) in the Intel layout only; the AMD
                // layout puts TSEN1 in the eighth slot instead.
                if (ckbTemperature_M21.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbTemperature_M23.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbTemperature_TSEN1.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbTemperature_TSEN2.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                // The Intel fan block starts at slot 12, right after the 11 temperature flags.
                if (ckbFanSpeed_CPU.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbFanSpeed_PUMP1.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbFanSpeed_PUMP2.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbFanSpeed_System1.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbFanSpeed_System2.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbFanSpeed_System3.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbFanSpeed_System4.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbFanSpeed_System5.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbFanSpeed_System6.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbFanSpeed_System7.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                // WFLOW is the last Intel-specific flag, slot 22; the shared voltage block follows
                // at slot 23.
                if (ckbFanSpeed_WFLOW.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }
            }
            else // amd 쿄델 네임에 맞춰서 변경(인텔과 amd CPU TEMPERATURE 2개의 쿄델 네임이 다름 때문)
            {
                // The AMD layout keeps CPU_CORE, CPU_Socket, System and MOS in slots 1–4, the same
                // as Intel, so those four indexes mean the same thing in both layouts.
                if (ckbTemperature_CPU_CORE.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbTemperature_CPU_Socket.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbTemperature_System.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbTemperature_MOS.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                // CHIPSETA and CHIPSETB take slots 5 and 6 here, where the Intel layout has PCH
                // and PCIE1.
                if (ckbTemperature_CHIPSETA.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbTemperature_CHIPSETB.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbTemperature_TSEN1.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbTemperature_TSEN2.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                // The AMD fan block starts at slot 9, after 8 temperature flags.
                if (ckbFanSpeed_CPU.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbFanSpeed_PUMP1.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbFanSpeed_PUMP2.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbFanSpeed_System1.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbFanSpeed_System2.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbFanSpeed_System3.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbFanSpeed_System4.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbFanSpeed_System5.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                if (ckbFanSpeed_System6.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

                // WFLOW is slot 18, the last AMD-specific flag; the AMD layout has no System7 fan
                // slot.
                if (ckbFanSpeed_WFLOW.IsChecked == true)
                {
                    temp_check_list = temp_check_list + "1;";
                }
                else
                {
                    temp_check_list = temp_check_list + "0;";
                }

            }


            // From here on the ten flags are shared by both layouts: 2 voltage, 5 performance, 3
            // status. They land at slots 23–32 for Intel and 19–28 for AMD.
            if (ckbVoltage_CPU.IsChecked == true)
            {
                temp_check_list = temp_check_list + "1;";
            }
            else
            {
                temp_check_list = temp_check_list + "0;";
            }

            if (ckbVoltage_DDR.IsChecked == true)
            {
                temp_check_list = temp_check_list + "1;";
            }
            else
            {
                temp_check_list = temp_check_list + "0;";
            }


            if (ckbPerformance_CPU.IsChecked == true)
            {
                temp_check_list = temp_check_list + "1;";
            }
            else
            {
                temp_check_list = temp_check_list + "0;";
            }

            if (ckbPerformance_GPU.IsChecked == true)
            {
                temp_check_list = temp_check_list + "1;";
            }
            else
            {
                temp_check_list = temp_check_list + "0;";
            }

            if (ckbPerformance_VRAM.IsChecked == true)
            {
                temp_check_list = temp_check_list + "1;";
            }
            else
            {
                temp_check_list = temp_check_list + "0;";
            }

            if (ckbPerformance_RAM.IsChecked == true)
            {
                temp_check_list = temp_check_list + "1;";
            }
            else
            {
                temp_check_list = temp_check_list + "0;";
            }

            if (ckbPerformance_FPS.IsChecked == true)
            {
                temp_check_list = temp_check_list + "1;";
            }
            else
            {
                temp_check_list = temp_check_list + "0;";
            }

            // The three HMStatus flags close the list, so they are always the last three entries
            // whichever layout was chosen.
            if (ckbHMStatus_CPU.IsChecked == true)
            {
                temp_check_list = temp_check_list + "1;";
            }
            else
            {
                temp_check_list = temp_check_list + "0;";
            }

            if (ckbHMStatus_DDR.IsChecked == true)
            {
                temp_check_list = temp_check_list + "1;";
            }
            else
            {
                temp_check_list = temp_check_list + "0;";
            }

            if (ckbHMStatus_GPU.IsChecked == true)
            {
                temp_check_list = temp_check_list + "1;";
            }
            else
            {
                temp_check_list = temp_check_list + "0;";
            }

            // Every block above appends "x;", so the string always ends with a separator and holds
            // at least twenty entries, which means this check always passes here.
            if (temp_check_list.Length > 1)
            {
                // Drops only the final ';'. For example, the Intel layout builds 32 entries of 2
                // characters (64 chars) and ends as 63 chars, "1;0;…;1", so splitting on ';'
                // yields exactly 32 items with no empty tail.
                temp_check_list = temp_check_list.Substring(0, temp_check_list.Length - 1);
            }
        }

        /// <summary>
        /// Renders status as white, anti-aliased Segoe UI text on a transparent bitmap and writes
        /// it as filepath + "-0.png", "-2.png", "-1.png" and "-3.png". The suffix is not the
        /// rotation step: -0 is upright, -2 is 90°, -1 is 180° and -3 is 270° clockwise. As a side
        /// effect it also puts the text, font and a white foreground on tbxStatusText_Copy.
        /// </summary>
        private void StatusImgTrans(string status, string filepath)
        {
            // This 218×70 bitmap is never drawn on or saved; it only supplies a Graphics object
            // for MeasureString and is disposed at the end.
            Bitmap bit = new Bitmap(218, 70);

            //이미지 만드는 부분
            Bitmap tbxStatusText_png = null;
            int i_Height = 0;
            int i_Width = 0;
            Graphics graphics = Graphics.FromImage(bit);
            // The WPF copy control gets the same font family and text as the rendered image. The
            // text measured and drawn below is read back from this control, not from the status
            // argument.
            tbxStatusText_Copy.FontFamily = new System.Windows.Media.FontFamily("Segoe UI");
            tbxStatusText_Copy.Text = status;
            // Measures at size 55 with GenericTypographic, which leaves out the extra padding GDI+
            // normally adds, so the width reflects the glyphs themselves. The int.MaxValue width
            // limit keeps the text from wrapping.
            System.Drawing.SizeF fontSize_m = graphics.MeasureString(tbxStatusText_Copy.Text, new System.Drawing.Font(new System.Drawing.FontFamily("Segoe UI"), 55)
                                        , int.MaxValue, StringFormat.GenericTypographic);

            // Convert.ToInt16 rounds to the nearest integer (ties to even) and throws
            // OverflowException above 32767. The extra 200 pixels of width give the centred text
            // room on both sides. For example, a measured width of 300.4 becomes 300 + 200 = 500.
            i_Width = System.Convert.ToInt16(fontSize_m.Width) + 200;
            i_Height = System.Convert.ToInt16(fontSize_m.Height);

            // Height is capped at 85 pixels, and a zero or negative measurement also falls back to
            // 85. For example, a measured 98.2 rounds to 98 and is clamped to 85, while a measured
            // 74.6 gives 75 and is kept.
            if (i_Height > 85)
            {
                i_Height = 85;
            }
            else if (i_Height <= 0)
            {
                i_Height = 85;
            }

            // A Bitmap created from width and height alone is 32-bit ARGB and starts fully
            // transparent, which the alpha test in the loop below relies on.
            tbxStatusText_png = new Bitmap(i_Width, i_Height);
            System.Drawing.RectangleF r = new System.Drawing.RectangleF(0, 0, tbxStatusText_png.Width, tbxStatusText_png.Height);
            System.Drawing.Graphics tbxStatusTextimg = System.Drawing.Graphics.FromImage(tbxStatusText_png);

            // Anti-aliasing makes glyph edges partly transparent rather than hard, and the
            // recolouring pass keeps those edge alpha values.
            tbxStatusTextimg.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            tbxStatusTextimg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            tbxStatusTextimg.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            tbxStatusTextimg.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            // The text is centred both ways in the full bitmap rectangle. With height clamped to
            // 85, tall glyphs can be clipped at the top and bottom, while the 200-pixel margin
            // keeps the sides clear.
            StringFormat f = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            tbxStatusTextimg.DrawString(tbxStatusText_Copy.Text, new System.Drawing.Font(new System.Drawing.FontFamily("Segoe UI"), 55)
                , System.Drawing.Brushes.Black, r, f);

            tbxStatusTextimg.Flush();

            // The recolour target is pure white; the same three values are reused below for the
            // WPF foreground so the control and the saved images match.
            int r_font = 255;
            int g_font = 255;
            int b_font = 255;

            // Goes through every pixel with GetPixel/SetPixel, so the cost grows with width ×
            // height. For example, 500 × 85 means 42,500 reads.
            for (int i = 0; i < tbxStatusText_png.Size.Width; i++)
            {
                for (int j = 0; j < tbxStatusText_png.Size.Height; j++)
                {
                    System.Drawing.Color getPixel = tbxStatusText_png.GetPixel(i, j);

                    // Only pixels the text touched (non-zero alpha) are rewritten. Each keeps its
                    // own alpha but takes the white RGB, so black text with soft edges becomes
                    // white text with the same soft edges, and the background stays transparent.
                    if (getPixel.A != 0)
                    {
                        tbxStatusText_png.SetPixel
                            (i, j, System.Drawing.Color.FromArgb(getPixel.A, r_font, g_font, b_font));
                    }
                }
            }

            // Makes the on-screen copy control show its text in the same white as the saved
            // images.
            tbxStatusText_Copy.Foreground = new System.Windows.Media.SolidColorBrush(
                       System.Windows.Media.Color.FromRgb((byte)r_font, (byte)g_font, (byte)b_font));


            // Image.Save is called with no format argument, so the file extension alone does not
            // choose the encoder.
            tbxStatusText_png.Save(filepath + "-0.png");
            // Each RotateFlip turns the image a further 90° clockwise in place, and the turns add
            // up. A 90° or 270° turn swaps width and height, so the -2 and -3 files are portrait
            // (for example 85 × 500).
            tbxStatusText_png.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            tbxStatusText_png.Save(filepath + "-2.png");
            // After the second turn the image is 180° from upright and keeps its original width
            // and height.
            tbxStatusText_png.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            tbxStatusText_png.Save(filepath + "-1.png");
            // The third turn leaves it at 270° clockwise (90° counter-clockwise) before the last
            // save.
            tbxStatusText_png.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            tbxStatusText_png.Save(filepath + "-3.png");

            // Frees the rendered image and the measuring bitmap. Neither Graphics object is
            // disposed here.
            tbxStatusText_png.Dispose();
            bit.Dispose();
        }

    }
}
