/*
 * Handles the banner-text part of the LCD settings panel and the banner image preview. Typed text
 * in tbxBannerText is mirrored into tbxBannerText2, then into tbxBannerText_Copy, which is
 * measured and drawn with System.Drawing using a font loaded from disk. The drawing is recoloured
 * pixel by pixel, saved as a PNG and read back into both preview images. The shown text-changed
 * handler acts only while bInitial is true, and the popup handlers clear it while they set popup
 * controls from code; bRunTextPreview is cleared while the preview bitmap is rebuilt and set again
 * afterwards. The remaining methods put built-in or user banner images and GIFs on the preview
 * canvases and check how many files a banner folder holds before opening a file.
 */
using PELRAVEL_TRAD;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using UC_Dynamic;
using Windows.Devices.Power;
using Windows.System;



namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow_S.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow_S : System.Windows.Controls.UserControl
    {
        //------------------------Banner-----------------------------------------
        #region 
        // Banner Text Box Text change event.
        private void TbxBannerText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Skips the hint and counter updates while bInitial is false, which is the case while
            // the popup click handlers below set controls from code.
            if (bInitial == true)
            {
                // Empty text shows the "type here" overlay; any character at all, even a space,
                // hides it.
                if (tbxBannerText.Text.Length == 0)
                {
                    tbxBannerTypeHere.Visibility = Visibility.Visible;
                }
                else
                {
                    tbxBannerTypeHere.Visibility = Visibility.Collapsed;
                }

                // The counter shows the current length against 61, for example "12 / 61" for
                // twelve characters; it only displays the count and does not limit input.
                tbkBannerCount.Text = tbxBannerText.Text.Length.ToString() + " / 61";
            }
        }

        /// <summary>
        /// Applies the chosen font and size to the visible box and the hidden mirror box together,
        /// so both wrap the text in the same way. Font type 0 and the default font share sizes 30,
        /// 35 and 45 for size index 0, 1 and 2, while type 2 uses the smaller 26, 30 and 36. Any
        /// other font type, including 1, falls to the default. A size index outside 0 to 2 changes
        /// the family but leaves both sizes as they were.
        /// </summary>
        public void BannerTextChangeFontFamily()
        {
            // Copies the text first so that tbxBannerText2 holds the same text as the visible box;
            // DetectString and the upload path later read its wrapped lines.
            tbxBannerText2.Text = tbxBannerText.Text;

            switch (this.CurrentBannerFontType)
            {
                case 0: // ONE_CND_Fonts
                    // The pack URI points at the Font folder compiled into the assembly, and "./#"
                    // followed by a name picks the family inside it by name.
                    tbxBannerText2.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
                    tbxBannerText.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");

                    switch (this.CurrentBannerFontSizeIndex)
                    {
                        case 0:
                            tbxBannerText2.FontSize = 30;
                            tbxBannerText.FontSize = 30;
                            break;
                        case 1:
                            tbxBannerText2.FontSize = 35;
                            tbxBannerText.FontSize = 35;
                            break;
                        case 2:
                            tbxBannerText2.FontSize = 45;
                            tbxBannerText.FontSize = 45;
                            break;
                    }
                    break;
                case 2:// Square721 BT
                    tbxBannerText2.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
                    tbxBannerText.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");

                    // The index is read through MainData.main_window_s rather than this; it is the
                    // same field only when that reference is this instance.
                    switch (MainData.main_window_s.CurrentBannerFontSizeIndex)
                    {
                        case 0:
                            tbxBannerText2.FontSize = 26;
                            tbxBannerText.FontSize = 26;
                            break;
                        case 1:
                            tbxBannerText2.FontSize = 30;
                            tbxBannerText.FontSize = 30;
                            break;
                        case 2:
                            tbxBannerText2.FontSize = 36;
                            tbxBannerText.FontSize = 36;
                            break;
                    }
                    break;
                default: // DINPro
                    tbxBannerText2.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
                    tbxBannerText.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");

                    switch (MainData.main_window_s.CurrentBannerFontSizeIndex)
                    {
                        case 0:
                            tbxBannerText2.FontSize = 30;
                            tbxBannerText.FontSize = 30;
                            break;
                        case 1:
                            tbxBannerText2.FontSize = 35;
                            tbxBannerText.FontSize = 35;
                            break;
                        case 2:
                            tbxBannerText2.FontSize = 45;
                            tbxBannerText.FontSize = 45;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Stops the text preview by clearing its flag and removing the image from both the
        /// vertical and the horizontal preview controls.
        /// </summary>
        public void BannerTextStopPreview()
        {
            bRunTextPreview = false;
            LCD_BannerTextpreviewV.Source = null;
            LCD_BannerTextpreviewH.Source = null;
        }

        // Banner Text Upload Button Click
        private void Button_BannerUpload_Click(object sender, RoutedEventArgs e)
        {
            // Replaces empty text with one space, so the stored text and the measured string are
            // never empty. A zero measured height would give a Bitmap with zero height, which
            // System.Drawing rejects. Setting the text also raises the text-changed handler, which
            // hides the hint.
            if (tbxBannerText.Text == "")
            {
                tbxBannerText.Text = " ";
            }

            // Clears the preview flag before the bitmap is rebuilt, then blocks the calling thread
            // for 10 ms before going on.
            bRunTextPreview = false;
            Thread.Sleep(10);
            // Syncs the mirror box so that DetectString and the one-line branch both read the text
            // that is being uploaded.
            tbxBannerText2.Text = tbxBannerText.Text;

            // Persists all nine banner settings under the same registry subkey. Each is written as
            // the String kind, including the integer settings, which are passed to SetRegKey as
            // they are.
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "Banner Text", tbxBannerText.Text, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerFontSizeIndex", CurrentBannerFontSizeIndex, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerFontSize", CurrentBannerFontSize, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerFontType", CurrentBannerFontType, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerFontLines", CurrentBannerFontLines, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerFontSpeed", CurrentBannerFontSpeed, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerFontColorR", CurrentBannerFontColorR, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerFontColorG", CurrentBannerFontColorG, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentBannerFontColorB", CurrentBannerFontColorB, Microsoft.Win32.RegistryValueKind.String);


            // Lines value 0 is the multi-line mode, matching the Lines popup below: the text is
            // wrapped into a block one screen wide. Any other value builds a single-line strip
            // that is wider than two screens.
            if (CurrentBannerFontLines == 0)
            {
                tbxBannerText_Copy.Text = "";

                int Set_Width = 0;
                int Set_Height = 0;
                // Direction 1 or 3 uses the horizontal screen of 218×152; every other direction
                // uses the vertical screen of 184×222.
                if (Panel_DirectionSetting.CurrentDirection == 1 || Panel_DirectionSetting.CurrentDirection == 3)
                {
                    // myBitmap_Pre only gives g_Pre a surface to measure on; the drawing itself
                    // goes into myBitmap.
                    myBitmap_Pre = new Bitmap(218, 152);
                    Set_Width = 218;
                    tbxBannerText_Copy.Width = 218;
                    tbxBannerText_Copy.Height = 152;
                    LCD_BannerTextpreviewH.Width = 218;
                    LCD_BannerTextpreviewH.MinHeight = 152;
                    canLCD_BannerTextpreviewH.Width = 218;
                    canLCD_BannerTextpreviewH.MinHeight = 152;
                    // Copies the image preview's margin so that the text preview canvas covers the
                    // same area.
                    canLCD_BannerTextpreviewH.Margin = new Thickness(LCD_previewH.Margin.Left, LCD_previewH.Margin.Top, LCD_previewH.Margin.Right, LCD_previewH.Margin.Bottom);
                }
                else
                {
                    myBitmap_Pre = new Bitmap(184, 222);
                    Set_Width = 184;
                    tbxBannerText_Copy.Width = 184;
                    tbxBannerText_Copy.Height = 222;
                    LCD_BannerTextpreviewV.Width = 184;
                    LCD_BannerTextpreviewV.MinHeight = 222;
                    canLCD_BannerTextpreviewV.Width = 184;
                    canLCD_BannerTextpreviewV.MinHeight = 222;
                    canLCD_BannerTextpreviewV.Margin = new Thickness(LCD_previewV.Margin.Left, LCD_previewV.Margin.Top, LCD_previewV.Margin.Right, LCD_previewV.Margin.Bottom);
                }

                Graphics g_Pre = Graphics.FromImage(myBitmap_Pre);
                // System.Drawing cannot read WPF pack URIs, so the same face is loaded from a font
                // file on disk into a private collection, and Families[0] is used for measuring
                // and drawing.
                PrivateFontCollection PFC_Pre = new PrivateFontCollection();

                switch (CurrentBannerFontType)
                {
                    case 0: // ONE_CND_Fonts
                        PFC_Pre.AddFontFile("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\ONE_CND_Fonts-Regular.ttf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
                        break;
                    case 2: // Square721 BT
                        PFC_Pre.AddFontFile("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\squ721rm.ttf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
                        break;
                    default: // DINPro
                        PFC_Pre.AddFontFile("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\DINPro.otf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
                        break;
                }
                // Fills tbxBannerText_Copy with the mirror text, adding an explicit line break at
                // each point where the WPF box wrapped a line.
                DetectString();


                // Uses Int32.MaxValue as the layout width, so GDI+ adds no wraps of its own; only
                // the breaks inserted by DetectString create lines, and the height covers all of
                // them.
                SizeF BannerTextSizeF = g_Pre.MeasureString(tbxBannerText_Copy.Text, new Font(PFC_Pre.Families[0], (float)CurrentBannerFontSize), Int32.MaxValue, StringFormat.GenericTypographic);

                // Convert.ToInt16 rounds to the nearest whole value, for example 119.6 to 120, and
                // throws OverflowException above 32767.
                Set_Height = Convert.ToInt16(BannerTextSizeF.Height);

                // The bitmap is exactly one screen wide and exactly as tall as the wrapped text.
                myBitmap = new Bitmap((int)Set_Width, (int)Set_Height);
                RectangleF rectangle = new RectangleF(0, 0, myBitmap.Width, myBitmap.Height);
                Graphics g = Graphics.FromImage(myBitmap);

                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                // Centres each line horizontally and the block vertically; since the height equals
                // the text height, the vertical centring adds almost no offset.
                StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                // Draws in black on a transparent background; only the alpha values matter,
                // because the colour is applied in the next step.
                g.DrawString(tbxBannerText_Copy.Text, new Font(PFC_Pre.Families[0], (float)CurrentBannerFontSize),
                        System.Drawing.Brushes.Black, rectangle, sf);

                g.Flush();

                int r = CurrentBannerFontColorR;
                int g_ = CurrentBannerFontColorG;
                int b = CurrentBannerFontColorB;

                // Recolours every pixel whose alpha is not zero. It keeps that alpha and sets the
                // chosen RGB, so the transparent background stays clear and anti-aliased edges
                // still blend. For example, a pixel of (128, 0, 0, 0) with the colour 255, 0, 0
                // becomes (128, 255, 0, 0).
                for (int x = 0; x < myBitmap.Size.Width; x++)
                {
                    for (int y = 0; y < myBitmap.Size.Height; y++)
                    {
                        System.Drawing.Color pixelColor = myBitmap.GetPixel(x, y);
                        if (pixelColor.A != 0)
                        {
                            myBitmap.SetPixel(x, y, System.Drawing.Color.FromArgb(pixelColor.A, r, g_, b));
                        }
                    }
                }
                // Gives the WPF copy box the same colour as the drawn bitmap.
                tbxBannerText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)r, (byte)g_, (byte)b));

                // Writes the bitmap to a fixed PNG in the font folder and reads it back straight
                // away as the WPF image source.
                myBitmap.Save("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\Sample.png", myBitmap.RawFormat);

                FileStream fs = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\Sample.png", FileMode.Open);
                BitmapImage b2 = new BitmapImage();
                b2.BeginInit();
                // OnLoad decodes the whole image during EndInit. The stream can therefore be
                // closed below without the image losing its data, and the next upload can
                // overwrite the same file.
                b2.CacheOption = BitmapCacheOption.OnLoad;
                b2.StreamSource = fs;
                b2.EndInit();
                LCD_BannerTextpreviewV.Source = b2;
                LCD_BannerTextpreviewH.Source = b2;

                // Sizes both previews to the bitmap height and aligns them to the top, so the
                // first line starts at the top edge of the screen area.
                LCD_BannerTextpreviewV.Height = Set_Height;
                LCD_BannerTextpreviewH.Height = Set_Height;
                LCD_BannerTextpreviewV.VerticalAlignment = VerticalAlignment.Top;
                LCD_BannerTextpreviewH.VerticalAlignment = VerticalAlignment.Top;

                fs.Close();
            }
            else
            {
                // In the single-line branch the bitmap is twice the screen width (436 = 2×218, 368
                // = 2×184), while the copy box and the canvas keep a single screen width.
                tbxBannerText_Copy.Text = "";

                int Set_Width = 0;
                int Set_Height = 0;

                if (Panel_DirectionSetting.CurrentDirection == 1 || Panel_DirectionSetting.CurrentDirection == 3)
                {
                    myBitmap_Pre = new Bitmap(436, 152);
                    Set_Width = 436;
                    tbxBannerText_Copy.Width = 218;
                    tbxBannerText_Copy.Height = 152;
                    LCD_BannerTextpreviewH.Width = 436;
                    LCD_BannerTextpreviewH.MinHeight = 10;
                    canLCD_BannerTextpreviewH.Width = 218;
                    canLCD_BannerTextpreviewH.MinHeight = 152;
                    canLCD_BannerTextpreviewH.Margin = new Thickness(LCD_previewH.Margin.Left, LCD_previewH.Margin.Top, LCD_previewH.Margin.Right, LCD_previewH.Margin.Bottom);
                }
                else
                {
                    myBitmap_Pre = new Bitmap(368, 222);
                    Set_Width = 368;
                    tbxBannerText_Copy.Width = 184;
                    tbxBannerText_Copy.Height = 222;
                    LCD_BannerTextpreviewV.Width = 368;
                    LCD_BannerTextpreviewV.MinHeight = 222;
                    canLCD_BannerTextpreviewV.Width = 184;
                    canLCD_BannerTextpreviewV.MinHeight = 222;
                    canLCD_BannerTextpreviewV.Margin = new Thickness(LCD_previewV.Margin.Left, LCD_previewV.Margin.Top, LCD_previewV.Margin.Right, LCD_previewV.Margin.Bottom);
                }

                Graphics g_Pre = Graphics.FromImage(myBitmap_Pre);

                PrivateFontCollection PFC_Pre = new PrivateFontCollection();

                switch (CurrentBannerFontType)
                {
                    case 0: // ONE_CND_Fonts
                        PFC_Pre.AddFontFile("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\ONE_CND_Fonts-Regular.ttf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
                        break;
                    case 2: // Square721 BT
                        PFC_Pre.AddFontFile("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\squ721rm.ttf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
                        break;
                    default: // DINPro
                        PFC_Pre.AddFontFile("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\DINPro.otf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
                        break;
                }

                // Takes the mirror text as it is, without DetectString, so only line breaks the
                // user typed remain; no wrap breaks are added.
                tbxBannerText_Copy.Text = tbxBannerText2.Text;

                SizeF BannerTextSizeF = g_Pre.MeasureString(tbxBannerText_Copy.Text, new Font(PFC_Pre.Families[0], (float)CurrentBannerFontSize), Int32.MaxValue, StringFormat.GenericTypographic);
                // Adds the measured text width to the doubled screen width. For example, 300 px of
                // text on the horizontal screen gives 436 + 300 = 736 px. Centred drawing then
                // leaves (736 − 300) / 2 = 218 px, one screen width, blank on each side of the
                // text.
                Set_Width += Convert.ToInt16(BannerTextSizeF.Width);
                Set_Height = Convert.ToInt16(BannerTextSizeF.Height);

                // The strip is as tall as one measured line of text, not as tall as the screen.
                myBitmap = new Bitmap(Set_Width, Set_Height);
                RectangleF rectangle = new RectangleF(0, 0, myBitmap.Width, myBitmap.Height);

                Graphics g = Graphics.FromImage(myBitmap);

                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

                g.DrawString(tbxBannerText_Copy.Text, new Font(PFC_Pre.Families[0], (float)CurrentBannerFontSize),
                        System.Drawing.Brushes.Black, rectangle, sf);

                g.Flush();

                int r = CurrentBannerFontColorR;
                int g_ = CurrentBannerFontColorG;
                int b = CurrentBannerFontColorB;

                for (int x = 0; x < myBitmap.Size.Width; x++)
                {
                    for (int y = 0; y < myBitmap.Size.Height; y++)
                    {
                        System.Drawing.Color pixelColor = myBitmap.GetPixel(x, y);
                        if (pixelColor.A != 0)
                        {
                            myBitmap.SetPixel(x, y, System.Drawing.Color.FromArgb(pixelColor.A, r, g_, b));
                        }
                    }
                }
                tbxBannerText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)r, (byte)g_, (byte)b));

                myBitmap.Save("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\Sample.png", myBitmap.RawFormat);

                FileStream fs = new FileStream("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\Sample.png", FileMode.Open);
                BitmapImage b2 = new BitmapImage();
                b2.BeginInit();
                b2.CacheOption = BitmapCacheOption.OnLoad;
                b2.StreamSource = fs;
                b2.EndInit();
                LCD_BannerTextpreviewV.Source = b2;
                LCD_BannerTextpreviewH.Source = b2;

                LCD_BannerTextpreviewV.Height = Set_Height;
                LCD_BannerTextpreviewH.Height = Set_Height;
                // The preview width is set to the full strip width here, unlike the multi-line
                // branch, where it stays one screen wide.
                LCD_BannerTextpreviewV.Width = Set_Width;
                LCD_BannerTextpreviewH.Width = Set_Width;
                // Centres the strip vertically, because its height is the text height and not the
                // screen height.
                LCD_BannerTextpreviewV.VerticalAlignment = VerticalAlignment.Center;
                LCD_BannerTextpreviewH.VerticalAlignment = VerticalAlignment.Center;

                fs.Close();
            }
            // Sets the preview flag again once either branch has rebuilt and assigned the image.
            bRunTextPreview = true;
        }

        // Detect string.
        private void DetectString()
        {
            // If the mirror box shows a single line, no break needs adding, so the text is copied
            // whole.
            if (tbxBannerText2.LineCount == 1)
            {
                tbxBannerText_Copy.Text = tbxBannerText2.Text;
            }
            else
            {
                // Walks the lines of the mirror box as WPF laid them out. It cuts Text between the
                // start indices of successive lines and appends "\r\n" after each piece that ended
                // at a soft wrap. For example, "ABCDEFGH" wrapped as "ABCD" and "EFGH" has two
                // lines, so LastLine is 1. On the first pass iLineIndex 1 equals LastLine,
                // iFirstCharacter is 4, and the loop adds "ABCD", then "\r\n", then "EFGH" and
                // stops, giving "ABCD\r\nEFGH".
                Boolean bCheck = true;

                int iLineIndex = 1;
                int iTextIndex = 0;

                List<string> TextGroup = new List<string>();

                while (bCheck)
                {
                    // iFirstCharacter is the start of line iLineIndex, which is the end of the
                    // line being cut, iLineIndex − 1; text holds that line's content for the check
                    // below.
                    int iFirstCharacter = tbxBannerText2.GetCharacterIndexFromLineIndex(iLineIndex);
                    int LastLine = tbxBannerText2.LineCount - 1;
                    string text = tbxBannerText2.GetLineText(iLineIndex - 1);

                    // For lines before the last one: add the piece, move iTextIndex to the next
                    // line's start, and go on to the next line.
                    if (iLineIndex != LastLine)
                    {
                        TextGroup.Add(tbxBannerText2.Text.Substring(iTextIndex, iFirstCharacter - iTextIndex));
                        iTextIndex = iFirstCharacter;

                        // Add "Enter" if the number of characters in the row is not full.
                        if (!text.Contains("\r\n"))
                        {
                            TextGroup.Add("\r\n");
                        }

                        iLineIndex += 1;
                    }
                    else
                    {
                        // When the next line is the last one, this adds the piece before it and,
                        // if needed, a break.
                        if (iTextIndex != iFirstCharacter)
                        {
                            TextGroup.Add(tbxBannerText2.Text.Substring(iTextIndex, iFirstCharacter - iTextIndex));
                            iTextIndex = iFirstCharacter;

                            // Add "Enter" if the number of characters in the row is not full.
                            if (!text.Contains("\r\n"))
                            {
                                TextGroup.Add("\r\n");
                            }
                            // Appends the rest of the text from the start of the last line to the
                            // end in one piece, then ends the loop.
                            if (iTextIndex < tbxBannerText2.Text.Length)
                            {
                                TextGroup.Add(tbxBannerText2.Text.Substring(iTextIndex, tbxBannerText2.Text.Length - iTextIndex));
                                iTextIndex = tbxBannerText2.Text.Length;
                                bCheck = false;
                            }
                        }
                        else
                        {
                            // Ends the loop when no text lies between the current position and the
                            // start of the last line.
                            bCheck = false;
                        }
                    }
                }

                // Joins the pieces onto tbxBannerText_Copy, which the caller cleared before
                // calling DetectString.
                foreach (string s in TextGroup)
                {
                    tbxBannerText_Copy.Text += s;
                }
            }
        }

        private void LCD_Banner_Text_Info_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The info popup is visible only while the pointer is over the info element; leaving
            // it collapses the popup again.
            Popup_Menu_BannerTextInfo.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_Text_Info_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Popup_Menu_BannerTextInfo.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Clicking a toggle button that is already checked unchecks it before Click is raised, so
        /// the handler checks it again to keep the selected tool marked.
        /// </summary>
        private void LCD_Banner_tb_Font_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;

            // Clears bInitial while SetFontSize updates the popup from the current settings, so
            // the text-changed handler above makes no updates during that call.
            bInitial = false;
            Popup_Menu_BannerTextType.SetFontSize();
            bInitial = true;

            Popup_Menu_BannerTextType.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_tb_Color_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;

            // Starts the colour palette from the current RGB values, so the popup opens on the
            // colour in use.
            Popup_Menu_BannerTextColor.BannerSetColorPalette(CurrentBannerFontColorR, CurrentBannerFontColorG, CurrentBannerFontColorB);
            Popup_Menu_BannerTextColor.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_tb_Lines_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;

            bInitial = false;

            // Lines value 0 selects the multi-line button, and any other value selects the
            // one-line button, matching the branches of the upload handler.
            if (CurrentBannerFontLines == 0)
                Popup_Menu_BannerTextLines.Button_BannerMultiLine.IsChecked = true;
            else
                Popup_Menu_BannerTextLines.Button_BannerOneLine.IsChecked = true;

            bInitial = true;

            Popup_Menu_BannerTextLines.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_tb_Speed_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;

            bInitial = false;
            // Speed 2 selects fast, 1 selects normal, and any other value, including 0, selects
            // slow.
            if (CurrentBannerFontSpeed == 2)
                Popup_Menu_BannerTextSpeed.Button_BannerSpeedFast.IsChecked = true;
            else if (CurrentBannerFontSpeed == 1)
                Popup_Menu_BannerTextSpeed.Button_BannerSpeedNormal.IsChecked = true;
            else
                Popup_Menu_BannerTextSpeed.Button_BannerSpeedSlow.IsChecked = true;
            bInitial = true;

            Popup_Menu_BannerTextSpeed.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Stops both GIF players, clears their canvases and both image previews, and resets the
        /// canvases to 186×248 (vertical) and 248×186 (horizontal). Banner index 1 to 3 then shows
        /// a pair of static PNGs, and 4 to 6 starts a pair of new GIF players. Any other index
        /// leaves the preview empty. Every path includes the MainData.sS_SP segment after "Images".
        /// </summary>
        public void ShowDefaultBanner()
        {
            // Stops the current players before the fields are replaced below, because after that
            // the old instances can no longer be reached through these fields.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();

            LCD_previewH.Source = null;
            LCD_previewV.Source = null;

            Canvas_CGIFParseV.Width = 186;
            Canvas_CGIFParseV.Height = 248;
            Canvas_CGIFParseH.Width = 248;
            Canvas_CGIFParseH.Height = 186;

            switch (CurrentBannerIndex)
            {
                default:
                    break;
                case 1:
                    LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_v_01.png"));
                    LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_h_01.png"));
                    break;
                case 2:
                    LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_v_02.png"));
                    LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_h_02.png"));
                    break;
                case 3:
                    LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_v_03.png"));
                    LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_h_03.png"));
                    break;
                case 4:
                    LCD_previewV.Source = null;
                    // Creates a new player for each start instead of reusing the stopped one.
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();

                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 5:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_v_02.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();

                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_h_02.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 6:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_v_03.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();

                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_h_03.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
            }
        }

        /// <summary>
        /// Resets the previews in the same way as ShowDefaultBanner, then updates only the
        /// direction given by direct, "H" or "V"; the other direction stays blank. A GIF file is
        /// played from FilePath on that direction's canvas. Any other format reuses the image
        /// source of the thumbnail at Index in that direction's wrap panel. Any other direct value
        /// leaves both previews empty.
        /// </summary>
        public void ShowUserBanner(string direct, int Index, string FileFormat, string FilePath)
        {
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();

            LCD_previewH.Source = null;
            LCD_previewV.Source = null;

            Canvas_CGIFParseV.Width = 186;
            Canvas_CGIFParseV.Height = 248;
            Canvas_CGIFParseH.Width = 248;
            Canvas_CGIFParseH.Height = 186;

            // The format check is an exact, case-sensitive comparison with "GIF", so any other
            // spelling takes the image branch.
            if (FileFormat == "GIF")
            {
                switch (direct)
                {
                    case "H":
                        _CGIFParseH = new CGIFParse();
                        _CGIFParseH.SetGIFAnimation_out(FilePath, Canvas_CGIFParseH, false, true);
                        _CGIFParseH.Start();
                        return;
                    case "V":
                        _CGIFParseV = new CGIFParse();
                        _CGIFParseV.SetGIFAnimation_out(FilePath, Canvas_CGIFParseV, false, true);
                        _CGIFParseV.Start();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (direct)
                {
                    case "H":
                        // Index must be within the panel's Children; a child that is not
                        // UserControl_ImageVideoH gives null from the as cast, and reading ImgView
                        // from it then throws NullReferenceException.
                        this.LCD_previewH.Source = (this.WrapPanelBannerH.Children[Index] as UserControl_ImageVideoH).ImgView.Source;
                        return;
                    case "V":
                        this.LCD_previewV.Source = (this.WrapPanelBannerV.Children[Index] as UserControl_ImageVideoV).ImgView.Source;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Counts the files in the banner folder whose name is "Banner" followed by dire. With 10
        /// or more files, it shows the image alarm panel in Canvas_Direction instead of opening a
        /// file; with fewer, it calls OpenBannerFile. Directory.GetFiles throws
        /// DirectoryNotFoundException if that folder does not exist.
        /// </summary>
        public void CheckBannerFiles(string dire)
        {
            if (System.IO.Directory.GetFiles("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Banner" + dire + "\\").Length >= 10)
            {
                Panel_ImageAlarm.SetPara("Banner", dire);
                // Clears the canvas first so that the alarm panel is its only child when it is
                // shown.
                Canvas_Direction.Children.Clear();
                Canvas_Direction.Children.Add(Panel_ImageAlarm);
                Panel_ImageAlarm.Visibility = Visibility.Visible;
                Canvas_Direction.Visibility = Visibility.Visible;
            }
            else
            {
                OpenBannerFile();
            }
        }

        #endregion
    }
}
