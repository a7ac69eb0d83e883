/*
 * Renders the user's banner text into coloured bitmaps for the panel's screen preview, saves them
 * as PNG files in four rotations, and shows one of them in the preview images. It also opens the
 * popups that set font, colour, line mode and speed, and shows the built-in banner images or
 * animations. The upload handler first copies the typed text into tbxBannerText2 and writes the
 * settings to the registry. It then lets DetectString split that text into rows and fill
 * tbxBannerText_Copy, and draws either those rows or one line depending on CurrentBannerFontLines.
 * The shared fields myBitmap, myBitmap_Pre and bRunTextPreview are rewritten on each upload.
 */
using CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Runtime;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Threading;

namespace UC_Mystic_Light
{
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Saves the banner settings and rebuilds the preview images. With CurrentBannerFontLines 0
        /// it draws each row from DetectString on a 470-pixel-tall bitmap; with any other value it
        /// draws the whole text as one line in a strip at most 85 pixels high. Both paths recolour
        /// the black glyphs, write Sample, Sample0, Sample90, Sample180 and Sample270 under the
        /// LCD\Font folder, and load Sample.png back into both preview images.
        /// </summary>
        private void Button_BannerUpload_Click(object sender, RoutedEventArgs e)
        {
            // An empty box is replaced by a single space, so a space is what gets saved, measured
            // and drawn.
            if (tbxBannerText.Text == "")
            {
                tbxBannerText.Text = " ";
            }

            // The flag stays false for the whole rebuild and is set back to true only at the end
            // of the method, so an exception partway through leaves it false.
            bRunTextPreview = false;
            Thread.Sleep(10);
            // tbxBannerText2 is the source that DetectString walks line by line and that the
            // single-line path draws, so it has to hold the new text before either runs.
            tbxBannerText2.Text = tbxBannerText.Text;

            // These registry writes come before any drawing, so the settings are stored even if
            // rendering later throws.
            MainData.SetRegKey("LCD", "Banner Text", tbxBannerText.Text, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontSizeIndex", CurrentBannerFontSizeIndex, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontSize", CurrentBannerFontSize, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontType", CurrentBannerFontType, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontLines", CurrentBannerFontLines, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontSpeed", CurrentBannerFontSpeed, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontColorR", CurrentBannerFontColorR, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontColorG", CurrentBannerFontColorG, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontColorB", CurrentBannerFontColorB, RegistryValueKind.String);

            // Value 0 selects the multi-row layout, matching the lines popup, which checks its
            // multi-line button for 0.
            if (CurrentBannerFontLines == 0)
            {
                // This must be cleared here because DetectString appends to tbxBannerText_Copy
                // instead of replacing its text.
                tbxBannerText_Copy.Text = "";
                int iWidth_Pre = 0, iHeight_Pre = 0;

                MemoryStream ms = new MemoryStream();
                BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                System.Windows.Controls.Image img = new System.Windows.Controls.Image();

                // Directions 1 and 3 size the landscape preview and any other value sizes the
                // portrait one. In both cases the scratch bitmap is 396x470 and is used only as a
                // surface to measure text on.
                switch (Panel_DirectionSetting.CurrentDirection)
                {
                    case 1:
                    case 3:
                        myBitmap_Pre = new Bitmap(396, 470);
                        iWidth_Pre = 396;
                        LCD_BannerTextpreviewH.Width = 470;
                        LCD_BannerTextpreviewH.MinHeight = 282;
                        LCD_BannerTextpreviewH.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                        canLCD_BannerTextpreviewH.Width = 470;
                        canLCD_BannerTextpreviewH.MinHeight = 282;
                        canLCD_BannerTextpreviewH.Margin = new Thickness(LCD_previewH.Margin.Left, LCD_previewH.Margin.Top, LCD_previewH.Margin.Right, LCD_previewH.Margin.Bottom);
                        break;
                    default:
                        myBitmap_Pre = new Bitmap(396, 470);
                        iWidth_Pre = 396;
                        LCD_BannerTextpreviewV.Width = 282;
                        LCD_BannerTextpreviewV.MinHeight = 470;
                        canLCD_BannerTextpreviewV.Width = 282;
                        canLCD_BannerTextpreviewV.MinHeight = 470;
                        canLCD_BannerTextpreviewV.Margin = new Thickness(LCD_previewV.Margin.Left, LCD_previewV.Margin.Top, LCD_previewV.Margin.Right, LCD_previewV.Margin.Bottom);
                        break;
                }

                // graphics_Pre only measures text; the actual drawing goes onto myBitmap, which is
                // created once the size is known.
                Graphics graphics_Pre = System.Drawing.Graphics.FromImage(myBitmap_Pre);
                PrivateFontCollection pfc_Pre = new PrivateFontCollection();

                // Font type 0 and 2 pick their own faces and every other value falls back to
                // DINPro. The same face is loaded twice: from disk into a GDI+ collection for
                // drawing, and from the packed resources as a WPF family for the text-box copy.
                switch (CurrentBannerFontType)
                {
                    case 0:
                        pfc_Pre.AddFontFile(BasePath + @"\LCD\Font\ONE_CND_Fonts-Regular.ttf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#ONE_CND_Fonts");
                        break;
                    case 2:
                        pfc_Pre.AddFontFile(BasePath + @"\LCD\Font\squ721rm.ttf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#Square721 BT");
                        break;
                    default:
                        pfc_Pre.AddFontFile(BasePath + @"\LCD\Font\DINPro.otf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#DINPro");
                        break;
                }

                List<string> lLineTB = new List<string>();
                // DetectString must run before the measuring below, because it is what fills
                // tbxBannerText_Copy with the joined rows.
                lLineTB = DetectString();

                // With a layout width of Int32.MaxValue the text is measured without wrapping, so
                // the width is that of the joined rows in tbxBannerText_Copy.
                SizeF mySize_Pre = graphics_Pre.MeasureString(tbxBannerText_Copy.Text, new Font(pfc_Pre.Families[0], CurrentBannerFontSize), Int32.MaxValue, System.Drawing.StringFormat.GenericTypographic);
                // The height of the first row alone sets the vertical step between rows in the
                // drawing loop.
                SizeF mySize_PreMoreLine = graphics_Pre.MeasureString(lLineTB[0], new Font(pfc_Pre.Families[0], CurrentBannerFontSize), Int32.MaxValue, System.Drawing.StringFormat.GenericTypographic);

                // Whatever height was measured, the bitmap height ends fixed at 470.
                iHeight_Pre = Convert.ToInt16(mySize_Pre.Height);
                iHeight_Pre = iHeight_Pre + 20;
                iHeight_Pre = 470;
                // Convert.ToInt16 rounds the float to the nearest whole number and throws
                // OverflowException above 32767. The extra 60 pixels give horizontal margin, so a
                // 300-pixel measurement gives a 360-pixel-wide bitmap.
                iWidth_Pre = Convert.ToInt16(mySize_Pre.Width);
                iWidth_Pre = iWidth_Pre + 60;

                // A new Bitmap starts fully transparent, which the recolouring loop relies on to
                // tell glyph pixels from background.
                myBitmap = new Bitmap(iWidth_Pre, iHeight_Pre);
                System.Drawing.RectangleF rectfInput_Pre = new System.Drawing.RectangleF(0, 0, myBitmap.Width, myBitmap.Height);

                Graphics graphics;

                graphics = Graphics.FromImage(myBitmap);
                // Anti-aliasing gives glyph edges partial alpha, which the recolour step keeps so
                // the edges stay smooth in the new colour.
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                StringFormat myFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
                myFormat.Alignment = StringAlignment.Center;
                myFormat.LineAlignment = StringAlignment.Center;
                // Each list entry, including the "\r\n" entries DetectString inserts after wrapped
                // rows, takes its own slot centred at x = width/2. Slot i is centred at y = (15 +
                // firstRowHeight/4)*(i+1), so a 40-pixel first row gives centres at 25, 50, 75 and
                // so on.
                for (int i = 0; i < lLineTB.Count; i++)
                {
                    graphics.DrawString(lLineTB[i], new Font(pfc_Pre.Families[0], CurrentBannerFontSize),
                    System.Drawing.Brushes.Black, iWidth_Pre / 2, (15 + (mySize_PreMoreLine.Height / 4)) * (i + 1), myFormat);
                }

                // Pending drawing is flushed before pixels are read back with GetPixel.
                graphics.Flush();

                int iR = CurrentBannerFontColorR;
                int iG = CurrentBannerFontColorG;
                int iB = CurrentBannerFontColorB;

                // Every pixel with non-zero alpha keeps its alpha but takes the chosen RGB,
                // turning the black text into the banner colour. Fully transparent background
                // pixels are left untouched.
                for (int i = 0; i < myBitmap.Size.Width; i++)
                {
                    for (int j = 0; j < myBitmap.Size.Height; j++)
                    {
                        System.Drawing.Color nowColor = myBitmap.GetPixel(i, j);

                        if (nowColor.A != 0)
                        {
                            this.myBitmap.SetPixel(i, j, System.Drawing.Color.FromArgb(nowColor.A, iR, iG, iB));
                        }
                    }
                }

                // The WPF copy of the text is given the same colour as the bitmap.
                this.tbxBannerText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)iR, (byte)iG, (byte)iB));

                // Bitmaps wider than 396 pixels are scaled down to 396 wide, keeping the aspect
                // ratio. For example, width 792 gives a ratio of 0.5 and a height of 470*0.5 =
                // 235.
                if (iWidth_Pre > 396)
                {
                    Double TextRealLong = 396 / (Double)iWidth_Pre;
                    int changeWidth = 396;
                    int changeHeight = (int)(iHeight_Pre * TextRealLong);
                    Bitmap myBitmapChange = new Bitmap(myBitmap, changeWidth, changeHeight);

                    // Sample and Sample0 hold the same unrotated image. Each RotateFlip then turns
                    // the same bitmap a further 90 degrees, so the following saves are at 90, 180
                    // and 270 degrees in that order.
                    myBitmapChange.Save(BasePath + "" + @"\LCD\Font\Sample.png", myBitmapChange.RawFormat);
                    myBitmapChange.Save(BasePath + "" + @"\LCD\Font\Sample0.png", myBitmapChange.RawFormat);
                    myBitmapChange.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                    myBitmapChange.Save(BasePath + "" + @"\LCD\Font\Sample90.png", myBitmapChange.RawFormat);
                    myBitmapChange.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                    myBitmapChange.Save(BasePath + "" + @"\LCD\Font\Sample180.png", myBitmapChange.RawFormat);
                    myBitmapChange.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                    myBitmapChange.Save(BasePath + "" + @"\LCD\Font\Sample270.png", myBitmapChange.RawFormat);
                }
                else
                {
                    // Here the shared myBitmap field itself is rotated, so after these calls it is
                    // left turned 270 degrees from how it was drawn.
                    this.myBitmap.Save(BasePath + "" + @"\LCD\Font\Sample.png", myBitmap.RawFormat);
                    this.myBitmap.Save(BasePath + "" + @"\LCD\Font\Sample0.png", myBitmap.RawFormat);
                    this.myBitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                    this.myBitmap.Save(BasePath + "" + @"\LCD\Font\Sample90.png", myBitmap.RawFormat);
                    this.myBitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                    this.myBitmap.Save(BasePath + "" + @"\LCD\Font\Sample180.png", myBitmap.RawFormat);
                    this.myBitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                    this.myBitmap.Save(BasePath + "" + @"\LCD\Font\Sample270.png", myBitmap.RawFormat);
                }

                // The unrotated Sample.png is read back to feed both previews.
                FileStream aaaa = new FileStream(BasePath + @"\LCD\Font\Sample.png", FileMode.Open);
                System.Windows.Media.Imaging.BitmapImage ima = new System.Windows.Media.Imaging.BitmapImage();
                ima.BeginInit();
                // OnLoad decodes the whole stream during EndInit, which is what allows the file
                // stream to be closed at the end of this branch while the image stays usable.
                ima.CacheOption = BitmapCacheOption.OnLoad;
                ima.StreamSource = aaaa;
                ima.EndInit();
                LCD_BannerTextpreviewV.Source = ima;
                LCD_BannerTextpreviewH.Source = ima;

                // Both previews get the 470 height even when the saved image was scaled to a
                // smaller height, and are aligned to the top.
                LCD_BannerTextpreviewV.Height = iHeight_Pre;
                LCD_BannerTextpreviewH.Height = iHeight_Pre;
                LCD_BannerTextpreviewV.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                LCD_BannerTextpreviewH.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                aaaa.Close();
            }
            else
            {
                // Single-line path: the whole text is drawn as one line, and the scratch bitmap's
                // shape follows the direction, landscape 470x282 for 1 and 3, portrait 282x470
                // otherwise.
                tbxBannerText_Copy.Text = "";
                int iWidth_Pre = 0, iHeight_Pre = 0;

                MemoryStream ms = new MemoryStream();
                BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                System.Windows.Controls.Image img = new System.Windows.Controls.Image();

                switch (Panel_DirectionSetting.CurrentDirection)
                {
                    case 1:
                    case 3:
                        myBitmap_Pre = new Bitmap(470, 282);
                        iWidth_Pre = 470;
                        LCD_BannerTextpreviewH.Width = 470;
                        LCD_BannerTextpreviewH.MinHeight = 10;
                        LCD_BannerTextpreviewH.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        canLCD_BannerTextpreviewH.Width = 470;
                        canLCD_BannerTextpreviewH.MinHeight = 282;
                        canLCD_BannerTextpreviewH.Margin = new Thickness(LCD_previewH.Margin.Left, LCD_previewH.Margin.Top, LCD_previewH.Margin.Right, LCD_previewH.Margin.Bottom);
                        break;
                    default:
                        myBitmap_Pre = new Bitmap(282, 470);
                        iWidth_Pre = 282;
                        LCD_BannerTextpreviewV.Width = 282;
                        LCD_BannerTextpreviewV.MinHeight = 470;
                        canLCD_BannerTextpreviewV.Width = 282;
                        canLCD_BannerTextpreviewV.MinHeight = 470;
                        canLCD_BannerTextpreviewV.Margin = new Thickness(LCD_previewV.Margin.Left, LCD_previewV.Margin.Top, LCD_previewV.Margin.Right, LCD_previewV.Margin.Bottom);
                        break;
                }

                Graphics graphics_Pre = System.Drawing.Graphics.FromImage(myBitmap_Pre);
                PrivateFontCollection pfc_Pre = new PrivateFontCollection();

                switch (CurrentBannerFontType)
                {
                    case 0:
                        pfc_Pre.AddFontFile(BasePath + @"\LCD\Font\ONE_CND_Fonts-Regular.ttf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#ONE_CND_Fonts");
                        break;
                    case 2:
                        pfc_Pre.AddFontFile(BasePath + @"\LCD\Font\squ721rm.ttf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#Square721 BT");
                        break;
                    default:
                        pfc_Pre.AddFontFile(BasePath + @"\LCD\Font\DINPro.otf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#DINPro");
                        break;
                }
                // This path does not call DetectString; the copy simply takes the full text.
                tbxBannerText_Copy.Text = tbxBannerText2.Text;
                SizeF mySize_Pre = graphics_Pre.MeasureString(tbxBannerText_Copy.Text,
                    new Font(pfc_Pre.Families[0], CurrentBannerFontSize), Int32.MaxValue, System.Drawing.StringFormat.GenericTypographic);
                // The width gets 200 pixels of margin. A text measured at 120x40 gives a 320x40
                // bitmap.
                iWidth_Pre = Convert.ToInt16(mySize_Pre.Width);
                iWidth_Pre = iWidth_Pre + 200;
                iHeight_Pre = Convert.ToInt16(mySize_Pre.Height);

                // The height is capped at 85. A zero or negative measurement also becomes 85, so
                // the Bitmap constructor never gets a zero height.
                if (iHeight_Pre > 85)
                {
                    iHeight_Pre = 85;
                }
                else if (iHeight_Pre <= 0)
                {
                    iHeight_Pre = 85;
                }

                myBitmap = new Bitmap(iWidth_Pre, iHeight_Pre);
                System.Drawing.RectangleF rectfInput_Pre = new System.Drawing.RectangleF(0, 0, myBitmap.Width, myBitmap.Height);
                Graphics graphics = System.Drawing.Graphics.FromImage(myBitmap);
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                // Centring on both axes inside a rectangle the size of the bitmap puts the line in
                // the middle of the strip.
                StringFormat myFormat = new StringFormat()
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };
                graphics.DrawString(tbxBannerText_Copy.Text, new Font(pfc_Pre.Families[0], CurrentBannerFontSize),
                    System.Drawing.Brushes.Black, rectfInput_Pre, myFormat);
                graphics.Flush();

                int iR = CurrentBannerFontColorR;
                int iG = CurrentBannerFontColorG;
                int iB = CurrentBannerFontColorB;

                // Same recolouring as the multi-row path: glyph alpha is kept and the RGB
                // replaced.
                for (int i = 0; i < myBitmap.Size.Width; i++)
                {
                    for (int j = 0; j < myBitmap.Size.Height; j++)
                    {
                        System.Drawing.Color nowColor = myBitmap.GetPixel(i, j);

                        if (nowColor.A != 0)
                        {
                            this.myBitmap.SetPixel(i, j, System.Drawing.Color.FromArgb(nowColor.A, iR, iG, iB));
                        }
                    }
                }

                tbxBannerText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)iR, (byte)iG, (byte)iB));

                // No scaling is applied on this path; the same four-angle save sequence leaves
                // myBitmap rotated 270 degrees.
                this.myBitmap.Save(BasePath + "" + @"\LCD\Font\Sample.png", myBitmap.RawFormat);
                this.myBitmap.Save(BasePath + "" + @"\LCD\Font\Sample0.png", myBitmap.RawFormat);
                this.myBitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                this.myBitmap.Save(BasePath + "" + @"\LCD\Font\Sample90.png", myBitmap.RawFormat);
                this.myBitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                this.myBitmap.Save(BasePath + "" + @"\LCD\Font\Sample180.png", myBitmap.RawFormat);
                this.myBitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                this.myBitmap.Save(BasePath + "" + @"\LCD\Font\Sample270.png", myBitmap.RawFormat);

                // Read back with OnLoad caching so the stream can be closed once the previews are
                // set.
                FileStream aaaa = new FileStream(BasePath + @"\LCD\Font\Sample.png", FileMode.Open);
                System.Windows.Media.Imaging.BitmapImage ima = new System.Windows.Media.Imaging.BitmapImage();
                ima.BeginInit();
                ima.CacheOption = BitmapCacheOption.OnLoad;
                ima.StreamSource = aaaa;
                ima.EndInit();
                LCD_BannerTextpreviewV.Source = ima;
                LCD_BannerTextpreviewH.Source = ima;

                // The previews take the bitmap's exact size and are centred vertically, unlike the
                // multi-row path, which aligns them to the top.
                LCD_BannerTextpreviewV.Height = iHeight_Pre;
                LCD_BannerTextpreviewH.Height = iHeight_Pre;
                LCD_BannerTextpreviewV.Width = iWidth_Pre;
                LCD_BannerTextpreviewH.Width = iWidth_Pre;
                LCD_BannerTextpreviewV.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                LCD_BannerTextpreviewH.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                aaaa.Close();
            }

            // Reached only when both rendering paths complete without throwing.
            bRunTextPreview = true;
        }

        /// <summary>
        /// Splits tbxBannerText2 into display rows using the text box's own line layout, and
        /// appends the rows in order to tbxBannerText_Copy. A row that ends by wrapping instead of
        /// a typed line break is followed by a separate "\r\n" entry, so the copy breaks in the
        /// same places. For "Hello world" wrapped as "Hello " and "world", the result is "Hello ",
        /// "\r\n", "world" and the copy becomes "Hello \r\nworld".
        /// </summary>
        private List<string> DetectString()
        {
            List<string> lLines = new List<string>();

            // A single display line is returned as one entry and assigned to the copy directly,
            // not appended.
            if (this.tbxBannerText2.LineCount == 1)
            {
                tbxBannerText_Copy.Text = tbxBannerText2.Text;
                lLines.Add(tbxBannerText2.Text);
                return lLines;
            }

            // iEachLine is the index of the line whose first character ends the current row, and
            // iLastStart is where the current row begins.
            bool bCountLineOver = true;
            int iEachLine = 1;
            int iLastStart = 0;

            while (bCountLineOver)
            {
                // This is the offset of the first character of line iEachLine; the row before it
                // runs from iLastStart up to this offset.
                int index = tbxBannerText2.GetCharacterIndexFromLineIndex(iEachLine);
                // iLineTotal is the index of the last display line.
                int iLineTotal = tbxBannerText2.LineCount - 1;
                // The row's displayed text is fetched only to check whether it ends in a typed
                // line break.
                string sFullLine = tbxBannerText2.GetLineText(iEachLine - 1);

                // Until the last line is reached, each pass adds the row before line iEachLine and
                // moves on by one line.
                if (iEachLine != iLineTotal)
                {
                    lLines.Add(tbxBannerText2.Text.Substring(iLastStart, index - iLastStart));
                    iLastStart = index;

                    // Without "\r\n" the row ended by wrapping, so a break entry is added to keep
                    // the row boundary in the copy.
                    if (!sFullLine.Contains("\r\n"))
                    {
                        lLines.Add("\r\n");
                    }

                    iEachLine++;
                }
                else
                {
                    // At the last line the second-to-last row is added, then whatever text remains
                    // becomes the final row and the loop ends.
                    if (iLastStart != index)
                    {
                        lLines.Add(tbxBannerText2.Text.Substring(iLastStart, index - iLastStart));
                        iLastStart = index;

                        if (!sFullLine.Contains("\r\n"))
                        {
                            lLines.Add("\r\n");
                        }

                        // When the last line is empty, iLastStart now equals the text length, so
                        // the loop runs again without advancing, finds iLastStart equal to index
                        // and ends through the else below.
                        if (iLastStart < tbxBannerText2.Text.Length)
                        {
                            lLines.Add(tbxBannerText2.Text.Substring(iLastStart, tbxBannerText2.Text.Length - iLastStart));
                            iLastStart = tbxBannerText2.Text.Length;
                            bCountLineOver = false;
                        }
                    }
                    else
                    {
                        // Nothing is left between iLastStart and the last line's start, so the
                        // walk stops.
                        bCountLineOver = false;                        
                    }
                }
            }

            // The rows, break entries included, are appended in order to whatever
            // tbxBannerText_Copy already holds; the caller clears it beforehand.
            foreach (string sMenu in lLines)
            {
                tbxBannerText_Copy.Text += sMenu;
            }

            return lLines;
        }

        /// <summary>
        /// The info popup is shown while the pointer is over the info element and hidden again on
        /// leave.
        /// </summary>
        private void LCD_Banner_Text_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            Popup_Menu_BannerTextInfo.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_Text_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            Popup_Menu_BannerTextInfo.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The toggle is forced back to checked, so clicking it again does not clear it. bInitial
        /// is false only while the font popup is synchronised with SetFontSize, then restored
        /// before the popup is shown.
        /// </summary>
        private void LCD_Banner_tb_Font_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;

            bInitial = false;
            Popup_Menu_BannerTextType.SetFontSize();
            bInitial = true;

            Popup_Menu_BannerTextType.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The colour popup is given the current RGB before it is shown, so it opens on the colour
        /// in use.
        /// </summary>
        private void LCD_Banner_tb_Color_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;

            Popup_Menu_BannerTextColor.BannerSetColorPalette(CurrentBannerFontColorR, CurrentBannerFontColorG, CurrentBannerFontColorB);
            Popup_Menu_BannerTextColor.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The popup's selection is set from the current mode while bInitial is false, then the
        /// flag is restored.
        /// </summary>
        private void LCD_Banner_tb_Lines_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;

            bInitial = false;

            // Lines value 0 corresponds to the multi-line button and every other value to the
            // one-line button, the same split the upload handler uses.
            if (CurrentBannerFontLines == 0)
            {
                Popup_Menu_BannerTextLines.Button_BannerMultiLine.IsChecked = true;
            }
            else
            {
                Popup_Menu_BannerTextLines.Button_BannerOneLine.IsChecked = true;
            }

            bInitial = true;

            Popup_Menu_BannerTextLines.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Like the lines handler, the speed popup is synchronised while bInitial is false.
        /// </summary>
        private void LCD_Banner_tb_Speed_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;

            bInitial = false;

            // Speed 2 selects fast, 1 selects normal, and any other value falls back to slow.
            if (CurrentBannerFontSpeed == 2)
            {
                Popup_Menu_BannerTextSpeed.Button_BannerSpeedFast.IsChecked = true;
            }
            else if (CurrentBannerFontSpeed == 1)
            {
                Popup_Menu_BannerTextSpeed.Button_BannerSpeedNormal.IsChecked = true;
            }
            else
            {
                Popup_Menu_BannerTextSpeed.Button_BannerSpeedSlow.IsChecked = true;
            }

            bInitial = true;

            Popup_Menu_BannerTextSpeed.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Resets both preview surfaces, then shows built-in banner content chosen by
        /// CurrentBannerIndex. Indexes 1 and 2 load a pair of still images and 3 to 6 start a pair
        /// of GIF animations; any other index leaves both previews empty. Both _CGIFParse fields
        /// must already hold instances, because Stop is called on them before any check.
        /// </summary>
        public void ShowDefaultBanner()
        {
            // The running animations are stopped and their canvases emptied before new content is
            // assigned, so a still image never appears over an old animation.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;

            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;

            LCD_previewH.Source = null;
            LCD_previewV.Source = null;

            // The canvases are reset to the panel's portrait 282x470 and landscape 470x282 sizes.
            Canvas_CGIFParseV.Width = 282;
            Canvas_CGIFParseV.Height = 470;
            Canvas_CGIFParseH.Width = 470;
            Canvas_CGIFParseH.Height = 282;

            // Each case sets the portrait (v) and landscape (h) previews together from files in
            // the program data banner folder.
            switch (CurrentBannerIndex)
            {
                default:
                    break;
                case 1:
                    // Each image is loaded in its own try block, so if one file fails the other
                    // can still load; failures are only logged.
                    try
                    {
                        BitmapImage imageSource = new BitmapImage();
                        imageSource.BeginInit();
                        // With OnLoad the image is read fully during EndInit, so the file is not
                        // held open afterwards.
                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                        imageSource.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Banner\", "coreliquid_s_bannerimg_v_01.png"));
                        imageSource.EndInit();
                        LCD_previewV.Source = imageSource;
                    }
                    catch (Exception ex1)
                    {
                        MainData.LogMessage.WriteErrLog("ShowDefaultBanner Ex: " + ex1.ToString());
                    }

                    try
                    {
                        BitmapImage imageSource = new BitmapImage();
                        imageSource.BeginInit();
                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                        imageSource.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Banner\", "coreliquid_s_bannerimg_h_01.png"));
                        imageSource.EndInit();
                        LCD_previewH.Source = imageSource;
                    }
                    catch (Exception ex2)
                    {
                        MainData.LogMessage.WriteErrLog("ShowDefaultBanner Ex: " + ex2.ToString());
                    }
                    break;
                case 2:
                    try
                    {
                        BitmapImage imageSource = new BitmapImage();
                        imageSource.BeginInit();
                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                        imageSource.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Banner\", "coreliquid_s_bannerimg_v_02.png"));
                        imageSource.EndInit();
                        LCD_previewV.Source = imageSource;
                    }
                    catch (Exception ex1)
                    {
                        MainData.LogMessage.WriteErrLog("ShowDefaultBanner Ex: " + ex1.ToString());
                    }

                    try
                    {
                        BitmapImage imageSource = new BitmapImage();
                        imageSource.BeginInit();
                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                        imageSource.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Banner\", "coreliquid_s_bannerimg_h_02.png"));
                        imageSource.EndInit();
                        LCD_previewH.Source = imageSource;
                    }
                    catch (Exception ex2)
                    {
                        MainData.LogMessage.WriteErrLog("ShowDefaultBanner Ex: " + ex2.ToString());
                    }
                    break;
                // Cases 3 to 6 play GIFs whose numeric suffixes are 04, 01, 02 and 03 in that
                // order. Unlike the still-image cases, these calls are not inside try blocks, so
                // an exception goes to the caller.
                case 3:
                    this.LCD_previewV.Source = null;
                    // A new player replaces the stopped one for each orientation and is started
                    // right after it is given its file and canvas.
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Banner\" + "coreliquid_s_bannervideo_v_04.gif", this.Canvas_CGIFParseV, false, true);
                    _CGIFParseV.Start();

                    this.LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Banner\" + "coreliquid_s_bannervideo_h_04.gif", this.Canvas_CGIFParseH, false, true);
                    _CGIFParseH.Start();
                    break;
                case 4:
                    this.LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Banner\" + "coreliquid_s_bannervideo_v_01.gif", this.Canvas_CGIFParseV, false, true);
                    _CGIFParseV.Start();

                    this.LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Banner\" + "coreliquid_s_bannervideo_h_01.gif", this.Canvas_CGIFParseH, false, true);
                    _CGIFParseH.Start();
                    break;
                case 5:
                    this.LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Banner\" + "coreliquid_s_bannervideo_v_02.gif", this.Canvas_CGIFParseV, false, true);
                    _CGIFParseV.Start();

                    this.LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Banner\" + "coreliquid_s_bannervideo_h_02.gif", this.Canvas_CGIFParseH, false, true);
                    _CGIFParseH.Start();
                    break;
                case 6:
                    this.LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Banner\" + "coreliquid_s_bannervideo_v_03.gif", this.Canvas_CGIFParseV, false, true);
                    _CGIFParseV.Start();

                    this.LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Banner\" + "coreliquid_s_bannervideo_h_03.gif", this.Canvas_CGIFParseH, false, true);
                    _CGIFParseH.Start();
                    break;
            }
        }
    }
}
