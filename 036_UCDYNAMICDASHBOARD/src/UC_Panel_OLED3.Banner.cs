/*
 * Renders the banner text typed by the user into bitmaps for the dashboard panel, and loads stock
 * or user banner images into the banner preview. The upload handler stores the current text and
 * font settings in the registry. It then draws the text with a private font onto a transparent
 * bitmap and recolours every inked pixel with a fixed colour or a hue sweep. It saves the result
 * as unrotated and rotated image files and reloads one of them into the preview image. The
 * remaining methods sync the settings popups with the current fields, switch the preview between
 * animated and static banners, and gate opening a new banner file behind a file-count check and a
 * size check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Drawing.Text;
using System.Drawing;
using System.IO;
using MicrosoftWin32 = Microsoft.Win32;
using System.Timers;
using Color = System.Drawing.Color;
using UC_DYNAMIC_DASHBOARD;

namespace UC_DYNAMIC_DASHBOARD
{
    /// <summary>
    /// UC_Panel_OLED3.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_OLED3 : UserControl
    {
        #region Banner

        #region Banner_Apply
        /// <summary>
        /// Rebuilds the banner text image from the current text and settings fields.
        /// CurrentBannerFontLines picks the layout: 0 stacks the text line by line into a tall
        /// bitmap, and any other value draws one line into a short, wide bitmap. Both branches
        /// share the same font, recolour, save and reload sequence.
        /// </summary>
        private void Button_BannerUpload_Click(object sender, RoutedEventArgs e)
        {
            // 空字串 null 文字圖層無法刷新
            if (tbxBannerText.Text.Equals(""))
            {
                // A single space keeps the later MeasureString and DrawString calls working on
                // non-empty text.
                tbxBannerText.Text = " ";
            }

            // The flag stays false during the whole rebuild and is set back to true only on the
            // last line, so an exception part way through leaves it false.
            bRunTextPreview = false;
            System.Threading.Thread.Sleep(10);

            // DetectString and the single-line branch both read from tbxBannerText2, so the copy
            // must happen before either of them runs.
            tbxBannerText2.Text = tbxBannerText.Text;

            // All settings are written as string registry values before any rendering, so they
            // persist even if drawing or saving later throws.
            MainData.SetRegKey("LCD", "Banner Text", tbxBannerText.Text, MicrosoftWin32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontSizeIndex", CurrentBannerFontSizeIndex, MicrosoftWin32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontSize", CurrentBannerFontSize, MicrosoftWin32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontType", CurrentBannerFontType, MicrosoftWin32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontLines", CurrentBannerFontLines, MicrosoftWin32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontSpeed", CurrentBannerFontSpeed, MicrosoftWin32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontColorR", CurrentBannerFontColorR, MicrosoftWin32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontColorG", CurrentBannerFontColorG, MicrosoftWin32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontColorB", CurrentBannerFontColorB, MicrosoftWin32.RegistryValueKind.String);
            // This is the multi-line layout; the Lines popup handler maps the value 0 to its
            // multi-line button.
            if (this.CurrentBannerFontLines == 0)
            {
                this.tbxBannerText_Copy.Text = "";
                int width = 0;
                int height = 0;
                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                // myBitmap_Pre serves only as a drawing surface for MeasureString; nothing is
                // drawn onto it.
                this.myBitmap_Pre = new System.Drawing.Bitmap(340, 470);
                width = 340;
                this.LCD_BannerTextpreviewV.Width = 225.0;
                this.LCD_BannerTextpreviewV.MinHeight = 470.0;
                this.canLCD_BannerTextpreviewV.Width = 225.0;
                this.canLCD_BannerTextpreviewV.MinHeight = 470.0;
                this.canLCD_BannerTextpreviewV.Margin = new Thickness(this.LCD_previewV.Margin.Left, this.LCD_previewV.Margin.Top, this.LCD_previewV.Margin.Right, this.LCD_previewV.Margin.Bottom);
                System.Drawing.Graphics textSizeLabel = System.Drawing.Graphics.FromImage(this.myBitmap_Pre);
                PrivateFontCollection privateFont = new PrivateFontCollection();
                // Type 0 and type 2 choose their own font files, and every other value, 1
                // included, falls back to the third font. The GDI+ private font draws the bitmap
                // and the matching WPF family styles the text box, so both show the same typeface.
                switch (this.CurrentBannerFontType)
                {
                    case 0:
                        privateFont.AddFontFile(this.BasePath + "\\LCD\\Font\\ONE_CND_Fonts-Regular.ttf");
                        this.tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/"), "./#ONE_CND_Fonts");
                        break;
                    case 2:
                        privateFont.AddFontFile(this.BasePath + "\\LCD\\Font\\squ721rm.ttf");
                        this.tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/"), "./#Square721 BT");
                        break;
                    default:
                        privateFont.AddFontFile(this.BasePath + "\\LCD\\Font\\DINPro.otf");
                        this.tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/"), "./#DINPro");
                        break;
                }

                List<string> strList = new List<string>();
                // DetectString rebuilds tbxBannerText_Copy.Text, which was cleared just above. It
                // has to run before the measurement on the next line, which measures that rebuilt
                // text.
                strList = DetectString();

                // A layout width of int.MaxValue stops wrapping, so the size is that of the whole
                // text with its explicit line breaks. The second measurement uses only the first
                // list entry and sets the vertical spacing between lines.
                System.Drawing.SizeF sizeForCal_Pre = textSizeLabel.MeasureString(this.tbxBannerText_Copy.Text, new System.Drawing.Font(privateFont.Families[0], this.CurrentBannerFontSize), int.MaxValue, System.Drawing.StringFormat.GenericTypographic);
                System.Drawing.SizeF sizeForCal_pre_2 = textSizeLabel.MeasureString(strList[0], new System.Drawing.Font(privateFont.Families[0], this.CurrentBannerFontSize), int.MaxValue, System.Drawing.StringFormat.GenericTypographic);

                // Convert.ToInt16 rounds to the nearest value and throws OverflowException outside
                // the Int16 range. Example: a measured height of 300.4 gives 300, plus 20 padding
                // gives 320, and any result above 2240 is capped at 2240.
                int height1 = System.Convert.ToInt16(sizeForCal_Pre.Height);
                int height2 = height1;
                height2 += 20;
                if (height2 > 2240)
                {
                    height2 = 2240;
                }
                height = height2;
                // Example: a measured width of 280.6 rounds to 281, and 60 extra pixels make the
                // bitmap 341 wide, which sends it down the scaling path below.
                int width1 = System.Convert.ToInt16(sizeForCal_Pre.Width);
                width1 += 60;
                width = width1;
                // A new GDI+ bitmap starts fully transparent, so after drawing only pixels touched
                // by the text have non-zero alpha, and the recolour loops rely on that.
                this.myBitmap = new System.Drawing.Bitmap(width, height);
                RectangleF rectf = new RectangleF(0.0F, 0.0F, this.myBitmap.Width, this.myBitmap.Height);
                System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(this.myBitmap);
                graph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graph.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                // GenericTypographic matches the format used for measuring. Centre alignment makes
                // each DrawString point below the horizontal middle of its line.
                System.Drawing.StringFormat sf = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
                sf.Alignment = System.Drawing.StringAlignment.Center;
                sf.LineAlignment = System.Drawing.StringAlignment.Center;

                for (int i = 0; i < strList.Count; i++)
                {
                    // Each list entry gets its own slot, with its centre at (15 + firstEntryHeight
                    // / 4) * (i + 1). Example: a first entry 40 high gives slots at y = 25, 50,
                    // 75. Entries that hold only "\r\n" take a slot but draw nothing visible.
                    graph.DrawString(strList[i], new System.Drawing.Font(privateFont.Families[0], this.CurrentBannerFontSize), System.Drawing.Brushes.Black, (float)(width / 2), (float)(15 + ((double)sizeForCal_pre_2.Height / 4)) * (i + 1), sf);
                }
                graph.Flush();

                int red = this.CurrentBannerFontColorR;
                int green = this.CurrentBannerFontColorG;
                int blue = this.CurrentBannerFontColorB;

                // A value of 0 means one solid colour; any other value applies the hue sweep.
                if (this.CurrentBannerRainbowColor == 0)
                {
                    for (int i = 0; i < this.myBitmap.Size.Width; i++)
                    {
                        for (int j = 0; j < this.myBitmap.Size.Height; j++)
                        {
                            // Only the RGB channels are replaced and the alpha is kept, so the
                            // anti-aliased edges drawn in black keep their softness in the new
                            // colour.
                            Color color = this.myBitmap.GetPixel(i, j);
                            if (color.A != 0)
                            {
                                this.myBitmap.SetPixel(i, j, Color.FromArgb(color.A, red, green, blue));

                            }
                        }

                    }
                    // The text box copy shows the same solid colour as the bitmap.
                    this.tbxBannerText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)red, (byte)green, (byte)blue));
                }
                else
                {
                    // r, g and b are never changed, so in rainbow mode the text box copy is always
                    // painted pure red (255, 0, 0).
                    double r = 255;
                    double g = 0;
                    double b = 0;
                    double shiftHue = 0;
                    double colorStep = 0;
                    int lastI = -1;

                    // The hue step spreads roughly one full 360-degree cycle across the text
                    // width. Examples: width 100 gives 360 / 85 ≈ 4.24 per column; width 200 gives
                    // 360 / 193 ≈ 1.87; width 300 gives 360 / 300 = 1.2. Math.Max keeps the
                    // divisor at least 1 for text 16 or fewer pixels wide.
                    if (sizeForCal_Pre.Width <= 110.0F)
                    {
                        colorStep = 360.0 / Math.Max((double)sizeForCal_Pre.Width - (20 - 5), 1.0);
                    }
                    else if (sizeForCal_Pre.Width <= 220.0F)
                    {
                        colorStep = 360.0 / ((double)sizeForCal_Pre.Width - (15 - 8));
                    }
                    else
                    {
                        colorStep = 360.0 / ((double)sizeForCal_Pre.Width);
                    }

                    // The scan is column by column, so the hue depends on the x position. The hue
                    // advances once per column that contains ink, and blank columns do not advance
                    // it.
                    for (int i = 0; i < this.myBitmap.Size.Width; i++)
                    {
                        for (int j = 0; j < this.myBitmap.Size.Height; j++)
                        {
                            Color color = this.myBitmap.GetPixel(i, j);
                            if (color.A != 0)
                            {
                                Color rgb = GetRainbowColor(shiftHue);
                                this.myBitmap.SetPixel(i, j, Color.FromArgb(color.A, rgb.R, rgb.G, rgb.B));

                                // The first inked pixel in a column gets the old hue, and the
                                // increment happens right after it, so the rest of that column
                                // uses the new hue.
                                if (lastI != i)
                                {
                                    lastI = i;
                                    shiftHue += colorStep;
                                }
                            }
                        }
                    }

                    this.tbxBannerText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)r, (byte)g, (byte)b));
                }

                // Bitmaps wider than 340 are shrunk to 340 wide with the aspect ratio kept.
                // Example: 680×200 becomes 340×100 with a scale of 0.5.
                if (width > 340)
                {
                    int Width = 340;
                    double scale = 340 / (double)width;
                    int Height = (int)(height * scale);

                    Bitmap Img = new Bitmap(myBitmap, Width, Height);
                    Img.Save(this.BasePath + "\\LCD\\Font\\Sample.png", Img.RawFormat);
                    Img.Save(this.BasePath + "\\LCD\\Font\\Sample0.png", Img.RawFormat);
                    // Each RotateFlip builds on the previous one, so the three saves hold 90, 180
                    // and 270 degrees clockwise. Sample.png and Sample0.png are the unrotated
                    // image.
                    Img.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    Img.Save(this.BasePath + "\\LCD\\Font\\Sample90.png", Img.RawFormat);
                    Img.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    Img.Save(this.BasePath + "\\LCD\\Font\\Sample180.png", Img.RawFormat);
                    Img.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    Img.Save(this.BasePath + "\\LCD\\Font\\Sample270.png", Img.RawFormat);
                }
                else
                {
                    // In this path myBitmap itself is rotated, so after the method it is left
                    // turned 270 degrees.
                    this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample.png", this.myBitmap.RawFormat);
                    this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample0.png", this.myBitmap.RawFormat);
                    this.myBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample90.png", this.myBitmap.RawFormat);
                    this.myBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample180.png", this.myBitmap.RawFormat);
                    this.myBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample270.png", this.myBitmap.RawFormat);
                }

                // The preview is reloaded from the saved file rather than straight from the
                // bitmap.
                var fs = new FileStream(this.BasePath + "\\LCD\\Font\\Sample.png", FileMode.Open);
                var source = new BitmapImage();
                source.BeginInit();
                // OnLoad decodes the whole stream during EndInit, so the stream can be closed
                // afterwards and the file is not held open for the next save.
                source.CacheOption = BitmapCacheOption.OnLoad;
                source.StreamSource = fs;
                source.EndInit();
                this.LCD_BannerTextpreviewV.Source = source;
                this.LCD_BannerTextpreviewV.Height = height;
                this.LCD_BannerTextpreviewV.VerticalAlignment = VerticalAlignment.Top;
                fs.Close();
            }
            else
            {
                // This is the single-line layout used for every non-zero value of
                // CurrentBannerFontLines.
                this.tbxBannerText_Copy.Text = "";
                int width = 0;
                int height = 0;
                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                // This measuring surface is 225 wide, while the multi-line path uses 340.
                this.myBitmap_Pre = new System.Drawing.Bitmap(225, 470);
                width = 225;
                this.LCD_BannerTextpreviewV.Width = 225.0;
                this.LCD_BannerTextpreviewV.MinHeight = 470.0;
                this.canLCD_BannerTextpreviewV.Width = 225.0;
                this.canLCD_BannerTextpreviewV.MinHeight = 470.0;
                this.canLCD_BannerTextpreviewV.Margin = new Thickness(this.LCD_previewV.Margin.Left, this.LCD_previewV.Margin.Top, this.LCD_previewV.Margin.Right, this.LCD_previewV.Margin.Bottom);
                System.Drawing.Graphics textSizeLabel = System.Drawing.Graphics.FromImage(this.myBitmap_Pre);
                PrivateFontCollection privateFont = new PrivateFontCollection();
                switch (this.CurrentBannerFontType)
                {
                    case 0:
                        privateFont.AddFontFile(this.BasePath + "\\LCD\\Font\\ONE_CND_Fonts-Regular.ttf");
                        this.tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/"), "./#ONE_CND_Fonts");
                        break;
                    case 2:
                        privateFont.AddFontFile(this.BasePath + "\\LCD\\Font\\squ721rm.ttf");
                        this.tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/"), "./#Square721 BT");
                        break;
                    default:
                        privateFont.AddFontFile(this.BasePath + "\\LCD\\Font\\DINPro.otf");
                        this.tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/"), "./#DINPro");
                        break;
                }

                // The raw text is used here, so explicit line breaks in it are kept as they are,
                // without the DetectString splitting.
                this.tbxBannerText_Copy.Text = tbxBannerText2.Text;

                System.Drawing.SizeF sizeForCal_Pre = textSizeLabel.MeasureString(this.tbxBannerText_Copy.Text, new System.Drawing.Font(privateFont.Families[0], this.CurrentBannerFontSize), int.MaxValue, System.Drawing.StringFormat.GenericTypographic);
                // 200 pixels of horizontal padding are added, and the width is never capped in
                // this branch. Example: a measured width of 500 gives a 700-pixel-wide bitmap.
                int width1 = System.Convert.ToInt16(sizeForCal_Pre.Width);
                width1 += 200;
                width = width1;
                int height1 = System.Convert.ToInt16(sizeForCal_Pre.Height);

                // Height is capped at 85, and a non-positive measurement also falls back to 85.
                // Example: 40 stays 40, while 120 becomes 85, which clips taller glyphs.
                if (height1 > 85)
                {
                    height1 = 85;
                }
                else if (height1 <= 0)
                {
                    height1 = 85;
                }
                height = height1;

                this.myBitmap = new System.Drawing.Bitmap(width, height);
                RectangleF rectf = new RectangleF(0.0F, 0.0F, this.myBitmap.Width, this.myBitmap.Height);
                System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(this.myBitmap);
                graph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graph.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                // The default StringFormat is used here, not the typographic one used for
                // measuring, and the text is centred in the whole bitmap rectangle.
                System.Drawing.StringFormat sf = new System.Drawing.StringFormat();
                sf.Alignment = System.Drawing.StringAlignment.Center;
                sf.LineAlignment = System.Drawing.StringAlignment.Center;
                graph.DrawString(this.tbxBannerText_Copy.Text, new System.Drawing.Font(privateFont.Families[0], this.CurrentBannerFontSize), System.Drawing.Brushes.Black, rectf, sf);
                graph.Flush();

                // The solid-colour recolour works as in the multi-line branch: alpha is kept and
                // RGB is replaced.
                if (this.CurrentBannerRainbowColor == 0)
                {
                    int red = this.CurrentBannerFontColorR;
                    int green = this.CurrentBannerFontColorG;
                    int blue = this.CurrentBannerFontColorB;

                    for (int i = 0; i < this.myBitmap.Size.Width; i++)
                    {
                        for (int j = 0; j < this.myBitmap.Size.Height; j++)
                        {
                            Color color = this.myBitmap.GetPixel(i, j);
                            if (color.A != 0)
                            {
                                this.myBitmap.SetPixel(i, j, Color.FromArgb(color.A, red, green, blue));

                            }
                        }
                    }

                    this.tbxBannerText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)red, (byte)green, (byte)blue));
                }
                else
                {
                    double r = 255;
                    double g = 0;
                    double b = 0;
                    double shiftHue = 0;
                    double colorStep = 0;
                    int lastI = -1;

                    // The hue step is chosen from the same width bands as in the multi-line
                    // branch, and one step is added per inked column.
                    if (sizeForCal_Pre.Width <= 110.0F)
                    {
                        colorStep = 360.0 / Math.Max((double)sizeForCal_Pre.Width - (20 - 5), 1.0);
                    }
                    else if (sizeForCal_Pre.Width <= 220.0F)
                    {
                        colorStep = 360.0 / ((double)sizeForCal_Pre.Width - (15 - 8));
                    }
                    else
                    {
                        colorStep = 360.0 / ((double)sizeForCal_Pre.Width);
                    }

                    for (int i = 0; i < this.myBitmap.Size.Width; i++)
                    {
                        for (int j = 0; j < this.myBitmap.Size.Height; j++)
                        {
                            Color color = this.myBitmap.GetPixel(i, j);
                            if (color.A != 0)
                            {
                                Color rgb = GetRainbowColor(shiftHue);
                                this.myBitmap.SetPixel(i, j, Color.FromArgb(color.A, rgb.R, rgb.G, rgb.B));

                                if (lastI != i)
                                {
                                    lastI = i;
                                    shiftHue += colorStep;
                                }
                            }
                        }

                    }
                    // As in the other branch, rainbow mode gives the text box copy a pure red
                    // foreground.
                    this.tbxBannerText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)r, (byte)g, (byte)b));
                }
                // There is no width limit here, so the saved files keep the full padded width, and
                // myBitmap ends up rotated 270 degrees.
                this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample.png", this.myBitmap.RawFormat);
                this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample0.png", this.myBitmap.RawFormat);
                this.myBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample90.png", this.myBitmap.RawFormat);
                this.myBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample180.png", this.myBitmap.RawFormat);
                this.myBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample270.png", this.myBitmap.RawFormat);

                var fs = new FileStream(this.BasePath + "\\LCD\\Font\\Sample.png", FileMode.Open);
                var source = new BitmapImage();
                source.BeginInit();
                source.CacheOption = BitmapCacheOption.OnLoad;
                source.StreamSource = fs;
                source.EndInit();
                this.LCD_BannerTextpreviewV.Source = source;
                this.LCD_BannerTextpreviewV.Height = height;
                // Unlike the multi-line preview, this one takes the bitmap width and is centred
                // vertically.
                this.LCD_BannerTextpreviewV.Width = width;
                this.LCD_BannerTextpreviewV.VerticalAlignment = VerticalAlignment.Center;
                fs.Close();
            }
            this.bRunTextPreview = true;
        }
        /// <summary>
        /// Converts HSL to RGB with the hue in degrees and saturation and luminance in 0–1. The
        /// sector is picked from hue / 60, and any value outside 0–5 ends in the last branch.
        /// Example: hue 120, saturation 1, luminance 0.5 gives range 1, zet 0, tempHue 2, which is
        /// (0, 255, 0).
        /// </summary>
        private System.Drawing.Color HSLtoRGB(float hue, float saturation, float luminance)
        {
            // range is the chroma, and zet is the second-largest component, which rises and falls
            // inside each 60-degree sector.
            float range = (1 - Math.Abs(2 * luminance - 1)) * saturation;
            float tempHue = hue / 60;
            float zet = range * (1 - Math.Abs(tempHue % 2 - 1));
            float tempR;
            float tempG;
            float tempB;
            if (tempHue >= 0 && tempHue < 1)
            {
                tempR = range;
                tempG = zet;
                tempB = 0;
            }
            else if (tempHue >= 1 && tempHue < 2)
            {
                tempR = zet;
                tempG = range;
                tempB = 0;
            }
            else if (tempHue >= 2 && tempHue < 3)
            {
                tempR = 0;
                tempG = range;
                tempB = zet;
            }
            else if (tempHue >= 3 && tempHue < 4)
            {
                tempR = 0;
                tempG = zet;
                tempB = range;
            }
            else if (tempHue >= 4 && tempHue < 5)
            {
                tempR = zet;
                tempG = 0;
                tempB = range;
            }
            else
            {
                tempR = range;
                tempG = 0;
                tempB = zet;
            }
            // The luminance offset is added to all three channels. Convert.ToInt32 rounds, and
            // Color.FromArgb throws if a channel falls outside 0–255.
            float Correction = luminance - range / 2;
            int R = Convert.ToInt32((tempR + Correction) * 255);
            int G = Convert.ToInt32((tempG + Correction) * 255);
            int B = Convert.ToInt32((tempB + Correction) * 255);
            return System.Drawing.Color.FromArgb(R, G, B);
        }
        /// <summary>
        /// The position is used directly as the hue in degrees, with saturation 1 and lightness
        /// 0.5, so chroma is 1 and the offset is 0, which gives fully saturated colours. Example:
        /// position 0 gives (255, 0, 0).
        /// </summary>
        public static Color GetRainbowColor(double position)
        {
            var max = 0d;
            var hue = 300d;
            return HslToRgb(position, 1, 0.5);
        }
        /// <summary>
        /// Same HSL conversion as HSLtoRGB, but done in double precision and choosing the sector by
        /// degree ranges.
        /// </summary>
        private static System.Drawing.Color HslToRgb(double hue, double saturation, double lightness)
        {
            //https://en.wikipedia.org/wiki/HSL_and_HSV#From_HSL

            var chroma = (1 - Math.Abs((2 * lightness) - 1)) * saturation;
            // The modulo keeps x in 0–1 for any positive hue. A hue of 300 or more, including
            // values past 360 from a long sweep, always takes the final branch: red with blue set
            // by x.
            var h1 = hue / 60;
            var x = chroma * (1 - (Math.Abs(h1 % 2 - 1)));
            var m = lightness - (chroma / 2);

            double r1;
            double g1;
            double b1;
            if (0 <= hue && hue < 60)
            {
                r1 = chroma;
                g1 = x;
                b1 = 0;
            }
            else if (60 <= hue && hue < 120)
            {
                r1 = x;
                g1 = chroma;
                b1 = 0;
            }
            else if (120 <= hue && hue < 180)
            {
                r1 = 0;
                g1 = chroma;
                b1 = x;
            }
            else if (180 <= hue && hue < 240)
            {
                r1 = 0;
                g1 = x;
                b1 = chroma;
            }
            else if (240 <= hue && hue < 300)
            {
                r1 = x;
                g1 = 0;
                b1 = chroma;
            }
            else
            {
                r1 = chroma;
                g1 = 0;
                b1 = x;
            }

            // Convert.ToByte rounds to even. Example: hue 30 gives x = 0.5 and 127.5, which
            // becomes 128, so the colour is (255, 128, 0).
            var r = Convert.ToByte((r1 + m) * 255);
            var g = Convert.ToByte((g1 + m) * 255);
            var b = Convert.ToByte((b1 + m) * 255);

            return Color.FromArgb(r, g, b);
        }
        /// <summary>
        /// Splits tbxBannerText2 into the text box's visual lines and returns them as a list. It
        /// appends every entry to tbxBannerText_Copy, so the caller must clear that text box first.
        /// </summary>
        private List<string> DetectString()
        {
            List<string> strList = new List<string>();
            // With a single visual line, the list holds the whole text unchanged.
            if (this.tbxBannerText2.LineCount == 1)
            {
                tbxBannerText_Copy.Text = tbxBannerText2.Text;
                strList.Add(tbxBannerText2.Text);

                return strList;
            }
            else
            {
                // lineIndex is the next line start to look up, and tempIndex is the start of the
                // segment not yet added.
                bool flag = true;
                int lineIndex = 1;
                int tempIndex = 0;
                while (flag)
                {
                    // a is the character index where visual line lineIndex begins. The substring
                    // from tempIndex to a is therefore line lineIndex - 1, including any hard
                    // break it ends with.
                    int a = this.tbxBannerText2.GetCharacterIndexFromLineIndex(lineIndex);
                    int maxLine = this.tbxBannerText2.LineCount - 1;
                    string lineText = tbxBannerText2.GetLineText(lineIndex - 1);
                    // Lines before the last line index are added in turn. A line that ends without
                    // "\r\n" is a soft wrap, and a separate "\r\n" entry is added so the drawn
                    // output keeps the wrap as a real break.
                    if (lineIndex != maxLine)
                    {
                        strList.Add(tbxBannerText2.Text.Substring(tempIndex, (a - tempIndex)));
                        tempIndex = a;
                        if (!lineText.Contains("\r\n"))
                        {
                            strList.Add("\r\n");
                        }
                        lineIndex++;
                    }
                    else
                    {
                        // At the last line start, the previous line and then the rest of the text
                        // up to its end are added. Example: "A\r\nB\r\nC" gives "A\r\n", "B\r\n",
                        // "C".
                        if (tempIndex != a)
                        {
                            strList.Add(tbxBannerText2.Text.Substring(tempIndex, (a - tempIndex)));
                            tempIndex = a;
                            if (!lineText.Contains("\r\n"))
                            {
                                strList.Add("\r\n");
                            }
                            // If nothing is left after the last line start, the loop runs once
                            // more, finds tempIndex equal to a, and stops in the else branch.
                            if (tempIndex < this.tbxBannerText2.Text.Length)
                            {
                                strList.Add(tbxBannerText2.Text.Substring(tempIndex, (this.tbxBannerText2.Text.Length - tempIndex)));
                                tempIndex = this.tbxBannerText2.Text.Length;
                                flag = false;
                            }
                        }
                        else
                        {
                            flag = false;
                        }
                    }
                }
                // Joining the entries rebuilds the text with explicit breaks, and the caller
                // measures that joined text.
                foreach (string s in strList)
                {
                    tbxBannerText_Copy.Text += s;
                }
                return strList;
            }
        }
        #endregion
        #region 動畫特效顯示內容 Banner
        /// <summary>
        /// Hidden rather than Collapsed keeps the popup's layout space when the pointer leaves.
        /// </summary>
        private void LCD_Banner_Text_Info_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Popup_Menu_BannerTextInfo.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_Text_Info_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Popup_Menu_BannerTextInfo.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// The sender is forced to stay checked, so a second click does not uncheck it.
        /// </summary>
        private void LCD_Banner_tb_Font_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;
            // bInitial is false only while the popup's controls are synced to the current
            // settings, and it is set back to true afterwards.
            this.bInitial = false;
            Popup_Menu_BannerTextType.SetFontSize();
            this.bInitial = true;
            Popup_Menu_BannerTextType.Visibility = Visibility.Visible;
        }
        private void LCD_Banner_tb_Color_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;
            // The colour popup is loaded with the current RGB values and rainbow mode before it is
            // shown.
            Popup_Menu_BannerTextColor.BannerSetColorPalette(CurrentBannerFontColorR, CurrentBannerFontColorG, CurrentBannerFontColorB, CurrentBannerRainbowColor);
            Popup_Menu_BannerTextColor.Visibility = Visibility.Visible;
        }
        private void LCD_Banner_tb_Lines_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;
            this.bInitial = false;
            // 0 checks the multi-line button, and any other value checks the one-line button,
            // which matches the two rendering branches of the upload handler.
            if (this.CurrentBannerFontLines == 0)
            {
                Popup_Menu_BannerTextLines.Button_BannerMultiLine.IsChecked = true;
            }
            else
            {
                Popup_Menu_BannerTextLines.Button_BannerOneLine.IsChecked = true;
            }
            this.bInitial = true;
            Popup_Menu_BannerTextLines.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_tb_Speed_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;
            this.bInitial = false;
            // 2 maps to fast and 1 to normal, and every other value, including out-of-range ones,
            // maps to slow.
            if (this.CurrentBannerFontSpeed == 2)
            {
                Popup_Menu_BannerTextSpeed.Button_BannerSpeedFast.IsChecked = true;
            }
            else if (this.CurrentBannerFontSpeed == 1)
            {
                Popup_Menu_BannerTextSpeed.Button_BannerSpeedNormal.IsChecked = true;
            }
            else
            {
                Popup_Menu_BannerTextSpeed.Button_BannerSpeedSlow.IsChecked = true;
            }
            this.bInitial = true;
            Popup_Menu_BannerTextSpeed.Visibility = Visibility.Visible;
        }
        #endregion
        #endregion
        #region Function
        #region Banner
        /// <summary>
        /// Resets the preview and then shows the stock banner chosen by CurrentBannerIndex. Indexes
        /// 1–4 play an animated GIF on the canvas, 5–6 load a static PNG into LCD_previewV, and any
        /// other index leaves the preview empty.
        /// </summary>
        public void ShowDefaultBanner()
        {
            // The running parser is stopped and the canvas cleared before a new parser is created,
            // so the old animation does not keep drawing onto the shared canvas.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;
            LCD_previewV.Source = null;
            Canvas_CGIFParseV.Width = 230;
            Canvas_CGIFParseV.Height = 495;
            switch (this.CurrentBannerIndex)
            {
                case 1:
                    this.LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(System.IO.Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\DYNAMIC DASHBOARD\\Gif\\Banner", "banner_mp4_1.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    break;
                case 2:
                    this.LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(System.IO.Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\DYNAMIC DASHBOARD\\Gif\\Banner", "banner_mp4_2.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    break;
                case 3:
                    this.LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(System.IO.Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\DYNAMIC DASHBOARD\\Gif\\Banner", "banner_gif_1.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    break;
                case 4:
                    this.LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(System.IO.Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\DYNAMIC DASHBOARD\\Gif\\Banner", "banner_gif_2.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    break;
                case 5:
                    UpdateImageSource(this.LCD_previewV, System.IO.Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\DYNAMIC DASHBOARD\\Gif\\Banner", "banner_png_1.png"));
                    break;
                case 6:
                    UpdateImageSource(this.LCD_previewV, System.IO.Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\DYNAMIC DASHBOARD\\Gif\\Banner", "banner_png_2.png"));
                    break;
            }
        }
        /// <summary>
        /// Shows a user banner: an animated one on the canvas when FileFormat is exactly "GIF",
        /// which is case-sensitive, or otherwise the image already shown by the thumbnail at Index.
        /// </summary>
        public void ShowUserBanner(string direct, int Index, string FileFormat, string FilePath)
        {
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;
            LCD_previewV.Source = null;
            // The user banner canvas is 225×470, while stock banners use 230×495.
            Canvas_CGIFParseV.Width = 225;
            Canvas_CGIFParseV.Height = 470;
            if (FileFormat == "GIF")
            {
                _CGIFParseV = new CGIFParse();
                _CGIFParseV.SetGIFAnimation_out(FilePath, Canvas_CGIFParseV, false, true);
                _CGIFParseV.Start();
            }
            else
            {
                // The source bitmap is reused from the thumbnail control instead of reading the
                // file again. Index must point to a child of type UserControl_ImageVideoV, or the
                // cast yields null and the member access throws.
                LCD_previewV.Source = (WrapPanelBannerV.Children[Index] as UserControl_ImageVideoV).ImgView.Source;
            }
        }
        /// <summary>
        /// Lets a new file be picked only while the banner folder for this direction holds fewer
        /// than 10 files. At 10 or more it shows the alarm panel instead, and the dialog is not
        /// opened.
        /// </summary>
        public void CheckBannerFiles(string dire)
        {
            // Directory.GetFiles counts the files directly in the folder and throws if the folder
            // does not exist.
            if (Directory.GetFiles(BasePath + "\\LCD\\Banner" + dire + "\\").Length >= 10)
            {
                Panel_ImageAlarm.SetPara("Banner", dire);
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
        /// <summary>
        /// Picks an image and passes it to the image editor. A cancelled dialog does nothing, and a
        /// rejected file hides the editor grid.
        /// </summary>
        public void OpenBannerFile()
        {
           
            MicrosoftWin32.OpenFileDialog dlg = new MicrosoftWin32.OpenFileDialog();
            dlg.DefaultExt = ".bmp";
            // The filter offers BMP, JPG and GIF files only.
            dlg.Filter = "Image Files (*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF";
            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                // Integer division rounds down to whole megabytes, so the limit is reached at 21
                // MB. Example: a 20.9 MB file gives 20 and is accepted. The ".gif" test checks
                // anywhere in the lower-cased full path.
                if (dlg.FileName.ToLower().Contains(".gif") == true && new FileInfo(dlg.FileName).Length / 1024 / 1024 > 20)
                {
                    System.Windows.MessageBox.Show("The .gif file is bigger than 20 MB");
                    gridEditImage.Visibility = Visibility.Hidden;
                    return;
                }
                // InputImage reports its outcome through bInputFileSuccess, which is read right
                // after the call.
                ImageEditor.InputImage(dlg.FileName, "Banner");
                if (ImageEditor.bInputFileSuccess.Equals(false))
                {
                    gridEditImage.Visibility = Visibility.Hidden;
                    return;
                }
                // The main window is asked to show its mask popup before the editor grid becomes
                // visible.
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                gridEditImage.Visibility = Visibility.Visible;
            }
        }
        #endregion
        #endregion
    }
}
