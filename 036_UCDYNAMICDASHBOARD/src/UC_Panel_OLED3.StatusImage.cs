/*
 * Turns a status string into PNG text images for an OLED panel, and packs the panel's sensor
 * checkboxes into the shared screenOnOff byte array. GetHWList writes one byte per sensor slot
 * from the checkbox states. Each StatusImgTrans variant picks a font and colour from a style
 * number and measures the text with GDI+. It then draws the text centred into a bitmap, forces
 * every visible pixel to one RGB colour while keeping its alpha, and saves the result next to
 * filepath. StatusImgTrans also writes the text into tbxStatusText_Copy and saves three rotated
 * copies; StatusImgTrans2 scales the font for DPI.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ixleRex;
using C_Log = ixleRex.C_Log;

using CS_CommonAPI;
using System.Drawing;

namespace UC_DYNAMIC_DASHBOARD
{
    public partial class UC_Panel_OLED3 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Fills screenOnOff slots 0 to 27 in a fixed order, one slot per checkbox. A checked box
        /// stores CurrentHWDesignIndex as a byte and an unchecked one stores 0, so a checked box
        /// with index 0 cannot be told apart from an unchecked one.
        /// </summary>
        private void GetHWList()
        {
            // IsChecked is a nullable bool, so comparing with true treats the indeterminate (null)
            // state as unchecked.
            screenOnOff[0] = (ckbTemperature_CPU_CORE.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            // Slots 1 to 4 mean different sensors depending on bIsIntel. Socket and PCH are read
            // only on the Intel branch, and ChipA and ChipB only on the other branch, while System
            // and MOS shift by one slot between them.
            if (bIsIntel)
            {
                screenOnOff[1] = (ckbTemperature_CPU_Socket.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
                screenOnOff[2] = (ckbTemperature_System.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
                screenOnOff[3] = (ckbTemperature_MOS.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
                screenOnOff[4] = (ckbTemperature_PCH.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            }
            else
            {
                screenOnOff[1] = (ckbTemperature_System.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
                screenOnOff[2] = (ckbTemperature_MOS.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
                screenOnOff[3] = (ckbTemperature_ChipA.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
                screenOnOff[4] = (ckbTemperature_ChipB.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            }
            // From slot 5 onward the mapping is the same on both branches: two extra temperatures,
            // then fans, voltages, performance items and status items.
            screenOnOff[5] = (ckbTemperature_TSEN1.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[6] = (ckbTemperature_TSEN2.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[7] = (ckbFanSpeed_CPU.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[8] = (ckbFanSpeed_PUMP1.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[9] = (ckbFanSpeed_PUMP2.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[10] = (ckbFanSpeed_System1.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[11] = (ckbFanSpeed_System2.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[12] = (ckbFanSpeed_System3.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[13] = (ckbFanSpeed_System4.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[14] = (ckbFanSpeed_System5.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[15] = (ckbFanSpeed_System6.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[16] = (ckbFanSpeed_System7.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[17] = (ckbFanSpeed_JAF.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[18] = (ckbFanSpeed_WFLOW.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[19] = (ckbVoltage_CPU.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[20] = (ckbVoltage_DDR.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[21] = (ckbPerformance_CPU.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[22] = (ckbPerformance_GPU.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[23] = (ckbPerformance_RAM.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[24] = (ckbPerformance_FPS.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[25] = (ckbHMStatus_CPU.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[26] = (ckbHMStatus_DDR.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
            screenOnOff[27] = (ckbHMStatus_GPU.IsChecked == true) ? (byte)this.CurrentHWDesignIndex : (byte)0;
        }

        /// <summary>
        /// Builds a bitmap just big enough for the text and colours it white. It saves four
        /// orientations of it as filepath plus "-0", "-2", "-1" and "-3" ".png".
        /// </summary>
        void StatusImgTrans(string status, string filepath, int style)
        {
            // This 218x70 bitmap only backs the Graphics used for measuring; nothing is drawn into
            // it.
            Bitmap myBitmap = new Bitmap(218, 70);
            Bitmap dst = null;
            int num = 0;
             Graphics graph = Graphics.FromImage(myBitmap);

            // Style 1 uses its own font at size 46, and styles 2 and 3 share a font at size 42.
            // Any other style keeps the default font at 42.
            string fontName = "Segoe UI";
            int emSize = 42;
            if (style == 1)
            {
                fontName = "DIN Pro Regular";
                emSize = 46;
            }
            else if (style == 2)
            {
                fontName = "NEW_ONECND Regular";
            }
            else if (style == 3)
            {
                fontName = "NEW_ONECND Regular";
            }
            // The text box mirrors the font and text. Its Text property is then what gets measured
            // and drawn below.
            this.tbxStatusText_Copy.FontFamily = new System.Windows.Media.FontFamily(fontName);
            this.tbxStatusText_Copy.Text = status;
            // The int.MaxValue layout width means the measured width is not limited by wrapping.
            SizeF sizeF = graph.MeasureString(this.tbxStatusText_Copy.Text, new Font(fontName, (float)emSize), 2147483647, StringFormat.GenericTypographic);
            // Convert.ToInt16 rounds the float to the nearest whole number and throws
            // OverflowException above 32767. Example: a measured 300.4 x 62.6 gives a width of 300
            // + 200 = 500 and a height of 63.
            int num2 = Convert.ToInt16(sizeF.Width) + 200;
            num = Convert.ToInt16(sizeF.Height);
            // The height is capped at 210, and a zero or negative measurement also becomes 210, so
            // the Bitmap constructor never gets a height of 0 or less.
            if (num > 210)
            {
                num = 210;
            }
            else if (num <= 0)
            {
                num = 210;
            }
            // The text is drawn centred in this full bitmap, so the 200 extra pixels of width end
            // up as about 100 blank pixels on each side.
            dst = new Bitmap(num2, num);
            System.Drawing.RectangleF layoutRectangle = new System.Drawing.RectangleF(0f, 0f, (float)dst.Width, (float)dst.Height);
            Graphics graphics = Graphics.FromImage(dst);
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            StringFormat format = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            // The text is drawn in black. The loop below keeps only each pixel's alpha, so the
            // black ink colour never reaches the saved file.
            graphics.DrawString(this.tbxStatusText_Copy.Text, new Font(fontName, (float)emSize), System.Drawing.Brushes.Black, layoutRectangle, format);
            graphics.Flush();
            // All three channels are 255, so the recolour below turns every visible pixel white.
            int num3 = 255;
            int num4 = 255;
            int num5 = 255;
            int j = 0;
            // Walks every pixel column by column. Pixels with alpha 0 stay fully transparent, and
            // every other pixel becomes the fixed colour with its anti-aliased alpha kept.
            while (j < dst.Size.Width)
            {
                int k = 0;
                while (k < dst.Size.Height)
                {
                    System.Drawing.Color pixel = dst.GetPixel(j, k);
                    if (pixel.A != 0)
                    {
                        dst.SetPixel(j, k, System.Drawing.Color.FromArgb((int)pixel.A, num3, num4, num5));
                    }
                    k++;
                }
                j++;
            }
            // Gives the text box the same colour the image pixels now carry.
            this.tbxStatusText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)num3, (byte)num4, (byte)num5));
            // The suffixes do not follow the rotation order. "-0" is unrotated, "-2" is rotated 90
            // degrees clockwise, "-1" is 180 degrees, and "-3" is 270 degrees, because each
            // RotateFlip builds on the previous one.
            dst.Save(filepath + "-0.png");
            dst.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            dst.Save(filepath + "-2.png");
            dst.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            dst.Save(filepath + "-1.png");
            dst.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            dst.Save(filepath + "-3.png");
            dst.Dispose();
            myBitmap.Dispose();
        }

        /// <summary>
        /// Draws the text into a fixed 370x210 bitmap in a colour chosen by style. If the text does
        /// not fit, it is cut back and ends with "...". Only the unrotated "-0.png" is saved.
        /// </summary>
        private void StatusImgTrans2(string status, string filepath, int style)
        {
            C_Log.Print("StatusImgTrans2 Start");
            // num is the canvas width and heightLine1 the canvas height. The fit checks below
            // compare against both.
            int num = 370;
            int heightLine1 = 210;
            int red = 255;
            int green = 255;
            int blue = 255;

            string fontName = "Segoe UI";
            int emSize = 46;
            // Styles 1 and 2 use a fixed non-white RGB, and style 3 changes only the font and
            // stays white. Any style outside 1 to 4 uses the default font in white.
            if (style == 1)
            {
                C_Log.Print("StatusImgTrans2 Style:1");
                fontName = "DIN Pro Regular";
                red = 247;
                green = 181;
                blue = 44;
            }
            else if (style == 2)
            {
                C_Log.Print("StatusImgTrans2 Style:2");
                fontName = "NEW_ONECND Regular";
                red = 247;
                green = 181;
                blue = 44;
            }
            else if (style == 3)
            {
                C_Log.Print("StatusImgTrans2 Style:3");
                fontName = "NEW_ONECND Regular";
            }
            else if (style == 4)
            {
                C_Log.Print("StatusImgTrans2 Style:4");
                // Reads the colour channels as strings from the registry. Convert.ToInt32 turns a
                // null string into 0 and throws FormatException on text that is not a number.
                // Color.FromArgb further down throws ArgumentException for any channel outside 0
                // to 255.
                string rgbB = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\DYNAMIC DASHBOARD\LCD", "CurrentHWFontColorB");
                string rgbR = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\DYNAMIC DASHBOARD\LCD", "CurrentHWFontColorR");
                string rgbG = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\DYNAMIC DASHBOARD\LCD", "CurrentHWFontColorG");
                red = Convert.ToInt32(rgbR);
                green = Convert.ToInt32(rgbG);
                blue = Convert.ToInt32(rgbB);
            }

            // This 1x1 bitmap exists only to get a Graphics for reading the DPI and measuring
            // text.
            Bitmap bmpTemp = new Bitmap(1, 1);
            bmpTemp.SetResolution(96.0f, 96.0f);
            Graphics graphics = Graphics.FromImage(bmpTemp);

            // 取得目前裝置的 ScaleX / ScaleY
            float scaleX = graphics.DpiX / 96f;
            // The scale is the Graphics DPI relative to 96. Example: a DpiX of 144 gives a scale
            // of 1.5.
            float scaleY = graphics.DpiY / 96f;
            C_Log.Print($"DpiX: {graphics.DpiX}, DpiY: {graphics.DpiY}, ScaleX: {scaleX}, ScaleY: {scaleY}");

            // Dividing the size by the scale keeps the text the same pixel size on any DPI. With a
            // scale of 1.5, 46 becomes about 30.67. The same font_size is used to draw, so
            // measuring and drawing agree.
            float font_size = emSize / scaleX;
            Font font = new Font(fontName, font_size);
            StringFormat format = StringFormat.GenericTypographic;

            int WIDTH = num;
            C_Log.Print("StatusImgTrans2(1)");
            // With a layout width, text wider than 370 wraps onto more lines, which raises the
            // measured height. The measured sizes are divided by the scale before the fit test.
            SizeF size = graphics.MeasureString(status, font, num, format);
            float width = size.Width / scaleX;
            float height1 = size.Height / scaleY;

            // Truncation runs only when the text misses either limit. It then aims for 340,
            // leaving 30 pixels of width for the "..." suffix.
            if ((width > WIDTH) || (height1 > heightLine1))
            {
                WIDTH = 370 - 30;
                string DotString = "...";

                // 加入 Log
                string sss = $"status 長度: {status?.Length ?? 0}";
                C_Log.Print(sss);
                C_Log.Print("status 內容: " + status);
                sss = $"status 有空格: {status?.Contains(' ') ?? false}";
                C_Log.Print(sss);
                C_Log.Print("filepath: " + filepath);
                C_Log.Print($"style: {style}");

                // Each pass measures the shortened text plus "..." and stops as soon as both width
                // and height fit. The loop ends either on a fit or when the text drops to one
                // character or fewer.
                while (true)
                {
                    size = graphics.MeasureString(status + DotString, font, WIDTH, format);
                    width = size.Width / scaleX;
                    height1 = size.Height / scaleY;         
                    if (width <= WIDTH && height1 <= heightLine1)
                    {
                        break;
                    }
                    // Whole words are removed first: cutting at the last space drops the final
                    // word along with that space. Only a text with no space left loses single
                    // characters. Example: "CPU Temp High" becomes "CPU Temp", then "CPU", "CP",
                    // "C", and finally "".
                    if (status.Length > 1)
                    {
                        var lastIndex = status.LastIndexOf(' ');
                        if (lastIndex >= 0)
                        {
                            status = status.Substring(0, lastIndex); // 刪掉到空格為止
                        }
                        else
                        {
                            status = status.Substring(0, status.Length - 1); // 沒空格就逐字刪
                        }
                    }
                    else
                    {
                        // If even a single character plus "..." does not fit, the text becomes
                        // empty and the image shows only "...".
                        status = "";
                        break;
                    }
                }
                // Adds the suffix once, after the loop. Inside the loop it was only part of the
                // string being measured.
                status = status + DotString;
            }

            C_Log.Print("StatusImgTrans2(2)");

            // The canvas size is fixed whatever the text length, and its resolution is set to 96
            // to match the measuring bitmap.
            Bitmap dst = new Bitmap(num, heightLine1);
            dst.SetResolution(96, 96);
            RectangleF layoutRectangle = new RectangleF(0, 0, dst.Width, dst.Height);

            Graphics graphics2 = Graphics.FromImage(dst);
            graphics2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphics2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic; ;
            graphics2.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            graphics2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            StringFormat format2 = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
            };
            // The text is drawn centred both ways inside the full 370x210 rectangle.
            graphics2.DrawString(status, new Font(fontName, font_size), new SolidBrush(System.Drawing.Color.FromArgb(red, green, blue)), new RectangleF(0, 0, num, heightLine1), format2);
            graphics2.Flush();

           // Anti-aliasing blends edge pixels toward the background. Resetting every visible pixel
           // to the exact chosen RGB, while keeping its alpha, leaves one colour in the saved
           // image.
           for (int i = 0; i < dst.Size.Width; i++)
                {
                    for (int j = 0; j < dst.Size.Height; j++)
                    {
                        System.Drawing.Color color = dst.GetPixel(i, j);
                        if (color.A != 0)
                        {
                            dst.SetPixel(i, j, System.Drawing.Color.FromArgb(color.A, red, green, blue));
                        }
                    }
                }

            // Only the unrotated image is written here, unlike StatusImgTrans. The Graphics
            // objects and bitmaps are disposed after the save.
            dst.Save(filepath + "-0.png");
            graphics.Dispose();
            bmpTemp.Dispose();
            graphics2.Dispose();
            dst.Dispose();
            
            C_Log.Print("StatusImgTrans2 End");
        }

        /// <summary>
        /// Follows the same steps as StatusImgTrans2 but with no DPI scaling. The font is created
        /// at 46, and measured sizes are compared as returned, so the same text can fit at one DPI
        /// and be truncated at another.
        /// </summary>
        void StatusImgTrans2_Old(string status, string filepath, int style)
        {
            C_Log.Print("StatusImgTrans2 Start");
            int num = 370;
            Bitmap dst = null;
            int heightLine1 = 210;
            int red = 255;
            int green = 255;
            int blue = 255;
            // The 1x1 bitmap behind this measuring Graphics is created inline, so this method
            // never disposes it.
            Graphics graphics = Graphics.FromImage(new Bitmap(1, 1));
            string fontName = "Segoe UI";
            int emSize = 46;
            if (style == 1)
            {
                C_Log.Print("StatusImgTrans2 Style:1");
                fontName = "DIN Pro Regular";
                red = 247;
                green = 181;
                blue = 44;
            }
            else if (style == 2)
            {
                C_Log.Print("StatusImgTrans2 Style:2");
                fontName = "NEW_ONECND Regular";
                red = 247;
                green = 181;
                blue = 44;
            }
            else if (style == 3)
            {
                C_Log.Print("StatusImgTrans2 Style:3");
                fontName = "NEW_ONECND Regular";                
            }
            else if (style == 4)
            {
                C_Log.Print("StatusImgTrans2 Style:4");
                string rgbB = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\DYNAMIC DASHBOARD\LCD", "CurrentHWFontColorB");
                string rgbR = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\DYNAMIC DASHBOARD\LCD", "CurrentHWFontColorR");
                string rgbG = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\DYNAMIC DASHBOARD\LCD", "CurrentHWFontColorG");
                red = Convert.ToInt32(rgbR);
                green = Convert.ToInt32(rgbG);
                blue = Convert.ToInt32(rgbB);
            }

            Font font = new Font(fontName, emSize);
            StringFormat format = StringFormat.GenericTypographic;

            int WIDTH = num;
            C_Log.Print("StatusImgTrans2(1)");
            SizeF size = graphics.MeasureString(status, font, num, format);

            // The fit test and truncation loop match StatusImgTrans2, except that widths and
            // heights are not divided by a scale factor.
            if ((size.Width > WIDTH)||(size.Height>heightLine1))
            {
                WIDTH = 370 - 30;
                string DotString = "...";

                // 加入 Log
                string sss= $"status 長度: {status?.Length ?? 0}";
                C_Log.Print(sss);

                C_Log.Print("status 內容: " + status);
                sss = $"status 有空格: {status?.Contains(' ') ?? false}";
                C_Log.Print(sss);
                C_Log.Print("filepath: " + filepath);
                C_Log.Print($"style: {style}");
                while (true)
                {
                    size = graphics.MeasureString(status + DotString, font, WIDTH, format);
                    if (size.Width <= WIDTH && size.Height<= heightLine1)
                    {
                        break;
                    }
                    if (status.Length > 1)
                    {
                        var lastIndex = status.LastIndexOf(' ');
                        if (lastIndex >= 0)
                        {
                            status = status.Substring(0, lastIndex); // 刪掉到空格為止
                        }
                        else
                        {
                            status = status.Substring(0, status.Length - 1); // 沒空格就逐字刪
                        }
                    }
                    else
                    {
                        status = "";
                        break;
                    }
                }
                status = status + DotString;
            }

            C_Log.Print("StatusImgTrans2(2)");

            dst = new Bitmap(num, heightLine1);
            RectangleF layoutRectangle = new RectangleF(0, 0, dst.Width, dst.Height);

            Graphics graphics2 = Graphics.FromImage(dst);
            graphics2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphics2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic; ;
            graphics2.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            graphics2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            StringFormat format2 = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
            };
            graphics2.DrawString(status, new Font(fontName, emSize), new SolidBrush(System.Drawing.Color.FromArgb(red, green, blue)), new RectangleF(0, 0, num, heightLine1), format2);
            graphics2.Flush();

            // Gives every visible pixel the exact chosen RGB and keeps its alpha, the same as in
            // StatusImgTrans2.
            for (int i = 0; i < dst.Size.Width; i++)
            {
                for (int j = 0; j < dst.Size.Height; j++)
                {
                    System.Drawing.Color color = dst.GetPixel(i, j);
                    if (color.A != 0)
                    {
                        dst.SetPixel(i, j, System.Drawing.Color.FromArgb(color.A, red, green, blue));
                    }
                }
            }

            // Saves only "-0.png" and disposes the drawn bitmap. The two Graphics objects are not
            // disposed here.
            dst.Save(filepath + "-0.png");
            dst.Dispose();
            C_Log.Print("StatusImgTrans2 End");
        }

    }
}
