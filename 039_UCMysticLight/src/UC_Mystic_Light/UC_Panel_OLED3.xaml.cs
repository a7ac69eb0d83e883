/*
 * Renders the banner text of an LCD panel control and switches its previews to built-in banners.
 * Button_BannerUpload_Click saves the text and font settings to the "LCD" registry key. It then
 * draws the text with GDI+ into a bitmap, recolours it and writes PNG copies at four rotations
 * under BasePath\LCD\Font, and loads Sample.png back into both preview images. DetectString splits
 * the second text box into rows for the multi-line layout and rebuilds tbxBannerText_Copy as it
 * goes. The toolbar handlers load each popup menu with the current setting before showing it, and
 * ShowDefaultBanner replaces the previews with stock images or GIF animations chosen by
 * CurrentBannerIndex.
 */
using CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light
{
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Runs in a fixed order: persist the settings, pick the layout from the preview
        /// orientation, load the font and measure the text, draw it, recolour it, save the rotated
        /// PNGs, then show Sample.png. CurrentBannerFontLines selects the branch: 0 gives the
        /// multi-line layout, which matches the multi-line button that LCD_Banner_tb_Lines_Click
        /// checks for 0, and any other value gives the single-line layout.
        /// </summary>
        private void Button_BannerUpload_Click(object sender, RoutedEventArgs e)
        {
            // An empty banner is stored and rendered as one space, so neither the registry value
            // nor the measured string is ever empty.
            if (tbxBannerText.Text == "")
            {
                tbxBannerText.Text = " ";
            }
            // bRunTextPreview stays false while the preview bitmaps and files are rebuilt and is
            // set back to true as the method's last step.
            this.bRunTextPreview = false;
            Thread.Sleep(10);
            // DetectString and the single-line branch both read tbxBannerText2, so the new text
            // must be copied there before either of them runs.
            this.tbxBannerText2.Text = this.tbxBannerText.Text;
            // Every setting is written as a string value under the "LCD" key, including the
            // numeric font index, size, type, line mode, speed and colour channels.
            MainData.SetRegKey("LCD", "Banner Text", this.tbxBannerText.Text, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontSizeIndex", this.CurrentBannerFontSizeIndex, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontSize", this.CurrentBannerFontSize, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontType", this.CurrentBannerFontType, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontLines", this.CurrentBannerFontLines, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontSpeed", this.CurrentBannerFontSpeed, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontColorR", this.CurrentBannerFontColorR, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontColorG", this.CurrentBannerFontColorG, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontColorB", this.CurrentBannerFontColorB, Microsoft.Win32.RegistryValueKind.String);
            // 0 means multi-line: rows come from DetectString and are drawn one below another on a
            // canvas 470 pixels high.
            if (this.CurrentBannerFontLines == 0)
            {
                // DetectString appends its rows to tbxBannerText_Copy with +=, so the box must be
                // cleared first or the old text would stay in front of the new rows.
                this.tbxBannerText_Copy.Text = "";
                int canvas_w = 0;
                int canvas_h = 0;
                // Directions 1 and 3 use the landscape preview controls (470 wide). Every other
                // value uses the portrait controls (282 wide).
                switch (this.Panel_DirectionSetting.CurrentDirection)
                {
                    case 1:
                    case 3:
                        // Here myBitmap_Pre only backs the Graphics used by MeasureString below,
                        // and both orientations use 396 by 470 in this branch.
                        this.myBitmap_Pre = new System.Drawing.Bitmap(396, 470);
                        canvas_w = 396;
                        this.LCD_BannerTextpreviewH.Width = 470.0;
                        this.LCD_BannerTextpreviewH.MinHeight = 282.0;
                        this.LCD_BannerTextpreviewH.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                        this.canLCD_BannerTextpreviewH.Width = 470.0;
                        this.canLCD_BannerTextpreviewH.MinHeight = 282.0;
                        // Copies the margin of LCD_previewH so that the banner canvas sits at the
                        // same offset as the image preview it overlays.
                        this.canLCD_BannerTextpreviewH.Margin = new Thickness(this.LCD_previewH.Margin.Left, this.LCD_previewH.Margin.Top, this.LCD_previewH.Margin.Right, this.LCD_previewH.Margin.Bottom);
                        break;

                    default:
                        this.myBitmap_Pre = new System.Drawing.Bitmap(396, 470);
                        canvas_w = 396;
                        this.LCD_BannerTextpreviewV.Width = 282.0;
                        this.LCD_BannerTextpreviewV.MinHeight = 470.0;
                        this.canLCD_BannerTextpreviewV.Width = 282.0;
                        this.canLCD_BannerTextpreviewV.MinHeight = 470.0;
                        this.canLCD_BannerTextpreviewV.Margin = new Thickness(this.LCD_previewV.Margin.Left, this.LCD_previewV.Margin.Top, this.LCD_previewV.Margin.Right, this.LCD_previewV.Margin.Bottom);
                        break;
                }
                // This Graphics is used only for measuring; drawing happens later on g2 and
                // myBitmap.
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(this.myBitmap_Pre);
                System.Drawing.Text.PrivateFontCollection privateFontCollection = new System.Drawing.Text.PrivateFontCollection();
                // Font type 0 and 2 have their own font files. Any other value falls back to the
                // default file. The GDI+ collection renders the bitmap, and the matching WPF
                // FontFamily from the application's resources gives tbxBannerText_Copy the same
                // typeface.
                switch (this.CurrentBannerFontType)
                {
                    case 0:
                        // AddFontFile throws if the file is missing, and Families[0] below is the
                        // first family found in the loaded file.
                        privateFontCollection.AddFontFile(this.BasePath + "\\LCD\\Font\\ONE_CND_Fonts-Regular.ttf");
                        this.tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#ONE_CND_Fonts");
                        break;

                    case 2:
                        privateFontCollection.AddFontFile(this.BasePath + "\\LCD\\Font\\squ721rm.ttf");
                        this.tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#Square721 BT");
                        break;

                    default:
                        privateFontCollection.AddFontFile(this.BasePath + "\\LCD\\Font\\DINPro.otf");
                        this.tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#DINPro");
                        break;
                }
                List<string> result = new List<string>();
                // Besides returning the rows, DetectString fills tbxBannerText_Copy with them,
                // adding "\r\n" where the source box only wrapped. That is why the next line
                // measures the copy and not the original text.
                result = this.DetectString();
                // GenericTypographic with a layout width of int.MaxValue measures without padding
                // or wrapping, so only the "\r\n" breaks make rows. Height covers all rows and
                // Width is the widest row.
                System.Drawing.SizeF stringSize = g.MeasureString(this.tbxBannerText_Copy.Text, new System.Drawing.Font(privateFontCollection.Families[0], (float)this.CurrentBannerFontSize), int.MaxValue, System.Drawing.StringFormat.GenericTypographic);
                // Measures only the first row. Its height sets the vertical step between drawn
                // rows.
                System.Drawing.SizeF stringSizeH = g.MeasureString(result[0], new System.Drawing.Font(privateFontCollection.Families[0], (float)this.CurrentBannerFontSize), int.MaxValue, System.Drawing.StringFormat.GenericTypographic);//row height
                canvas_h = Convert.ToInt16(stringSize.Height);
                canvas_h = canvas_h + 20;
                canvas_h = 470;
                // Convert.ToInt16 rounds the float to a whole number and throws OverflowException
                // above 32767. Example: a widest row of 300.4 becomes 300, and the canvas is 360
                // wide, which needs no downscaling below.
                canvas_w = Convert.ToInt16(stringSize.Width);
                canvas_w = canvas_w + 60;
                // The multi-line bitmap is always 470 high, and its width is the measured width
                // plus 60.
                this.myBitmap = new System.Drawing.Bitmap(canvas_w, canvas_h);
                System.Drawing.Graphics g2 = System.Drawing.Graphics.FromImage(this.myBitmap);
                // Anti-aliasing leaves partly transparent edge pixels on the black text. The
                // recolour loop keeps their alpha, so the edges stay smooth in the new colour.
                g2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g2.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                // With a point origin, Center alignment centres each row horizontally on x and
                // vertically on y.
                System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
                stringFormat2.Alignment = System.Drawing.StringAlignment.Center;
                stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
                // Each entry of result gets its own slot, including the separate "\r\n" entries
                // DetectString adds for wrapped lines. Such an entry draws nothing but still moves
                // the following rows down one step.
                for (int j = 0; j < result.Count; j++)
                {
                    // Row j is centred at x = canvas_w / 2 (integer division, so 361 gives 180)
                    // and y = (15 + H/4) * (j + 1). Example: a row height H of 40 gives a step of
                    // 25, so rows sit at y 25, 50, 75 and so on.
                    g2.DrawString(result[j], new System.Drawing.Font(privateFontCollection.Families[0], (float)this.CurrentBannerFontSize), System.Drawing.Brushes.Black, (float)(canvas_w / 2), (15f + stringSizeH.Height / 4f) * (float)(j + 1), stringFormat2);
                }
                g2.Flush();
                // Colour channels are used as stored. FromArgb throws if one is outside 0 to 255,
                // while the byte casts for the WPF brush keep only the low eight bits.
                int R = this.CurrentBannerFontColorR;
                int G = this.CurrentBannerFontColorG;
                int B = this.CurrentBannerFontColorB;
                // GetPixel/SetPixel visits every pixel one by one, so the time grows with canvas
                // width times 470.
                for (int i = 0; i < this.myBitmap.Size.Width; i++)
                {
                    for (int j = 0; j < this.myBitmap.Size.Height; j++)
                    {
                        System.Drawing.Color pixel = this.myBitmap.GetPixel(i, j);
                        // Only pixels the text touched have non-zero alpha. Each one gets the
                        // chosen RGB with its own alpha, so black anti-aliased text becomes
                        // coloured text with the same coverage.
                        if (pixel.A != 0)
                        {
                            this.myBitmap.SetPixel(i, j, System.Drawing.Color.FromArgb((int)pixel.A, R, G, B));
                        }
                    }
                }
                // Gives the WPF copy box the same colour as the rendered bitmap.
                this.tbxBannerText_Copy.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)R, (byte)G, (byte)B));
                // A bitmap wider than 396 is scaled down proportionally to 396 wide before saving.
                // Narrower bitmaps are saved at their own size.
                if (canvas_w > 396)
                {
                    // Example: canvas_w 792 gives a ratio of 0.5, so the 470-high canvas is saved
                    // as 396 by 235.
                    double ratio = 396.0 / (double)canvas_w;
                    int resizeW = 396;
                    int resizeH = (int)((double)canvas_h * ratio);
                    // The scaled copy is disposed when the block ends. myBitmap itself stays
                    // unrotated in this path.
                    using (System.Drawing.Bitmap resizedCaptcha = new System.Drawing.Bitmap(this.myBitmap, resizeW, resizeH))
                    {
                        // Sample.png and Sample0.png hold the unrotated image. Sample.png is the
                        // one read back into the previews.
                        resizedCaptcha.Save(this.BasePath + "\\LCD\\Font\\Sample.png", resizedCaptcha.RawFormat);
                        resizedCaptcha.Save(this.BasePath + "\\LCD\\Font\\Sample0.png", resizedCaptcha.RawFormat);
                        // Each RotateFlip turns the image that is already rotated by another 90
                        // degrees clockwise. The three following saves therefore give 90, 180 and
                        // 270 degrees.
                        resizedCaptcha.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                        resizedCaptcha.Save(this.BasePath + "\\LCD\\Font\\Sample90.png", resizedCaptcha.RawFormat);
                        resizedCaptcha.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                        resizedCaptcha.Save(this.BasePath + "\\LCD\\Font\\Sample180.png", resizedCaptcha.RawFormat);
                        resizedCaptcha.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                        resizedCaptcha.Save(this.BasePath + "\\LCD\\Font\\Sample270.png", resizedCaptcha.RawFormat);
                    }
                }
                else
                {
                    // Without scaling, myBitmap itself is rotated, so after this branch the field
                    // holds the 270-degree version.
                    this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample.png", this.myBitmap.RawFormat);
                    this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample0.png", this.myBitmap.RawFormat);
                    this.myBitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                    this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample90.png", this.myBitmap.RawFormat);
                    this.myBitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                    this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample180.png", this.myBitmap.RawFormat);
                    this.myBitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                    this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample270.png", this.myBitmap.RawFormat);
                }

                // Sample.png is read back from disk, so the preview shows exactly what was
                // written, including any downscaling.
                FileStream fileStream = new FileStream(this.BasePath + "\\LCD\\Font\\Sample.png", FileMode.Open);
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // OnLoad decodes the whole image during EndInit. The stream can then be closed
                // below and the file is not held open, so the next upload can overwrite
                // Sample.png.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = fileStream;
                bitmapImage.EndInit();
                // One BitmapImage feeds both orientation previews, so whichever one is visible
                // shows the new banner.
                this.LCD_BannerTextpreviewV.Source = bitmapImage;
                this.LCD_BannerTextpreviewH.Source = bitmapImage;
                // Preview heights take canvas_h, which is 470 in this branch. Widths stay as set
                // in the direction switch, and the image is aligned to the top.
                this.LCD_BannerTextpreviewV.Height = (double)canvas_h;
                this.LCD_BannerTextpreviewH.Height = (double)canvas_h;
                this.LCD_BannerTextpreviewV.VerticalAlignment = VerticalAlignment.Top;
                this.LCD_BannerTextpreviewH.VerticalAlignment = VerticalAlignment.Top;
                // Closing the stream is possible only because of BitmapCacheOption.OnLoad above.
                fileStream.Close();
            }
            else
            {
                // Single-line branch: the whole text is drawn as one centred block on a canvas
                // whose height is capped at 85.
                this.tbxBannerText_Copy.Text = "";
                int canvas_w = 0;
                int canvas_h = 0;
                // The same direction rule as the multi-line branch. Here the measuring bitmap
                // matches the orientation: 470 by 282 landscape, 282 by 470 portrait.
                switch (this.Panel_DirectionSetting.CurrentDirection)
                {
                    case 1:
                    case 3:
                        this.myBitmap_Pre = new System.Drawing.Bitmap(470, 282);
                        canvas_w = 470;
                        this.LCD_BannerTextpreviewH.Width = 470.0;
                        this.LCD_BannerTextpreviewH.MinHeight = 10.0;
                        // The landscape single-line preview is left-aligned with a small minimum
                        // height, unlike the centred 282-high multi-line layout.
                        this.LCD_BannerTextpreviewH.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        this.canLCD_BannerTextpreviewH.Width = 470.0;
                        this.canLCD_BannerTextpreviewH.MinHeight = 282.0;
                        this.canLCD_BannerTextpreviewH.Margin = new Thickness(this.LCD_previewH.Margin.Left, this.LCD_previewH.Margin.Top, this.LCD_previewH.Margin.Right, this.LCD_previewH.Margin.Bottom);
                        break;

                    default:
                        this.myBitmap_Pre = new System.Drawing.Bitmap(282, 470);
                        canvas_w = 282;
                        this.LCD_BannerTextpreviewV.Width = 282.0;
                        this.LCD_BannerTextpreviewV.MinHeight = 470.0;
                        this.canLCD_BannerTextpreviewV.Width = 282;
                        this.canLCD_BannerTextpreviewV.MinHeight = 470.0;
                        this.canLCD_BannerTextpreviewV.Margin = new Thickness(this.LCD_previewV.Margin.Left, this.LCD_previewV.Margin.Top, this.LCD_previewV.Margin.Right, this.LCD_previewV.Margin.Bottom);
                        break;
                }
                // As in the multi-line branch, this Graphics is only used to measure the text.
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(this.myBitmap_Pre);
                System.Drawing.Text.PrivateFontCollection privateFontCollection = new System.Drawing.Text.PrivateFontCollection();
                // Font choice is the same as in the multi-line branch: 0 and 2 pick their own
                // files, and any other value picks the default file.
                switch (this.CurrentBannerFontType)
                {
                    case 0:
                        privateFontCollection.AddFontFile(this.BasePath + "\\LCD\\Font\\ONE_CND_Fonts-Regular.ttf");
                        this.tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#ONE_CND_Fonts");
                        break;

                    case 2:
                        privateFontCollection.AddFontFile(this.BasePath + "\\LCD\\Font\\squ721rm.ttf");
                        this.tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#Square721 BT");
                        break;

                    default:
                        privateFontCollection.AddFontFile(this.BasePath + "\\LCD\\Font\\DINPro.otf");
                        this.tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#DINPro");
                        break;
                }

                // The single-line path does not call DetectString. It copies tbxBannerText2, which
                // already holds the uploaded text, so a "\r\n" typed by the user is measured and
                // drawn as it stands.
                this.tbxBannerText_Copy.Text = this.tbxBannerText2.Text;
                System.Drawing.SizeF stringSize = g.MeasureString(this.tbxBannerText_Copy.Text, new System.Drawing.Font(privateFontCollection.Families[0], (float)this.CurrentBannerFontSize), int.MaxValue, System.Drawing.StringFormat.GenericTypographic);
                // Width is the measured width plus 200. Convert.ToInt16 rounds and throws
                // OverflowException above 32767.
                canvas_w = Convert.ToInt16(stringSize.Width);
                canvas_w = canvas_w + 200;
                // Height is clamped to at most 85, and a height of zero or less also becomes 85.
                // Example: a measured 30.4 stays 30, while 120 becomes 85.
                canvas_h = Convert.ToInt16(stringSize.Height);
                if (canvas_h > 85)
                {
                    canvas_h = 85;
                }
                else if (canvas_h <= 0)
                {
                    canvas_h = 85;
                }
                // The bitmap field is replaced each time with one sized to the text.
                this.myBitmap = new System.Drawing.Bitmap(canvas_w, canvas_h);
                // The layout rectangle covers the whole bitmap, so the text centres in the canvas
                // both ways. Text taller than 85 is clipped by the rectangle.
                System.Drawing.RectangleF rect = new System.Drawing.RectangleF(0f, 0f, (float)this.myBitmap.Width, (float)this.myBitmap.Height);
                System.Drawing.Graphics g2 = System.Drawing.Graphics.FromImage(this.myBitmap);
                g2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g2.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat
                {
                    Alignment = System.Drawing.StringAlignment.Center,
                    LineAlignment = System.Drawing.StringAlignment.Center
                };
                // Drawn in black once. The loop below replaces the colour pixel by pixel.
                g2.DrawString(this.tbxBannerText_Copy.Text, new System.Drawing.Font(privateFontCollection.Families[0], (float)this.CurrentBannerFontSize), System.Drawing.Brushes.Black, rect, stringFormat2);
                g2.Flush();
                int R = this.CurrentBannerFontColorR;
                int G = this.CurrentBannerFontColorG;
                int B = this.CurrentBannerFontColorB;
                // The same alpha-preserving recolour as the multi-line branch: each pixel with
                // non-zero alpha gets the chosen RGB.
                for (int i = 0; i < this.myBitmap.Size.Width; i++)
                {
                    for (int j = 0; j < this.myBitmap.Size.Height; j++)
                    {
                        System.Drawing.Color pixel = this.myBitmap.GetPixel(i, j);
                        if (pixel.A != 0)
                        {
                            this.myBitmap.SetPixel(i, j, System.Drawing.Color.FromArgb((int)pixel.A, R, G, B));
                        }
                    }
                }
                this.tbxBannerText_Copy.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)R, (byte)G, (byte)B));
                // This branch never downscales. The bitmap is saved at its full measured width,
                // whatever the orientation.
                this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample.png", this.myBitmap.RawFormat);
                this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample0.png", this.myBitmap.RawFormat);
                // The rotations build on each other: 90, then 180, then 270 degrees. myBitmap is
                // left at 270 degrees.
                this.myBitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample90.png", this.myBitmap.RawFormat);
                this.myBitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample180.png", this.myBitmap.RawFormat);
                this.myBitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample270.png", this.myBitmap.RawFormat);
                // Reloads Sample.png into both previews and fully caches it so the file can be
                // released right away.
                FileStream fileStream = new FileStream(this.BasePath + "\\LCD\\Font\\Sample.png", FileMode.Open);
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = fileStream;
                bitmapImage.EndInit();
                this.LCD_BannerTextpreviewV.Source = bitmapImage;
                this.LCD_BannerTextpreviewH.Source = bitmapImage;
                this.LCD_BannerTextpreviewV.Height = (double)canvas_h;
                this.LCD_BannerTextpreviewH.Height = (double)canvas_h;
                // Unlike the multi-line branch, the preview width is set to the canvas width, and
                // the image is centred vertically.
                this.LCD_BannerTextpreviewV.Width = (double)canvas_w;
                this.LCD_BannerTextpreviewH.Width = (double)canvas_w;
                this.LCD_BannerTextpreviewV.VerticalAlignment = VerticalAlignment.Center;
                this.LCD_BannerTextpreviewH.VerticalAlignment = VerticalAlignment.Center;
                fileStream.Close();
            }
            // Re-enables the text preview only once all files and preview sources have been
            // replaced.
            this.bRunTextPreview = true;
        }

        /// <summary>
        /// Splits tbxBannerText2 into rows using the control's own line layout, so the rows follow
        /// both typed line breaks and wrapping at its current width. It returns the rows and also
        /// appends them to tbxBannerText_Copy, adding a separate "\r\n" entry after any row that
        /// ended by wrapping. Example: "ABCDEF" wrapped after "ABC" gives ["ABC", "\r\n", "DEF"],
        /// while "AB\r\nCD" gives ["AB\r\n", "CD"].
        /// </summary>
        private List<string> DetectString()
        {
            var ret = new List<string>();
            // With one line the list holds the whole text and the copy box is assigned, not
            // appended to.
            if (this.tbxBannerText2.LineCount == 1)
            {
                this.tbxBannerText_Copy.Text = this.tbxBannerText2.Text;
                ret.Add(this.tbxBannerText2.Text);
                return ret;
            }
            bool bFor = true;
            // nowLine is the index of the next line's first character boundary, and start_index is
            // where the pending row begins. Each pass emits the row from start_index up to the
            // start of line nowLine.
            int nowLine = 1;
            int start_index = 0;

            while (bFor)
            {
                // n is the character index where line nowLine begins, which is also where row
                // nowLine - 1 ends.
                int n = this.tbxBannerText2.GetCharacterIndexFromLineIndex(nowLine);
                // totLine is the index of the last line. LineCount is re-read on every pass.
                int totLine = this.tbxBannerText2.LineCount - 1;
                // GetLineText includes the line's trailing break when it has one, and that is what
                // the Contains check below tests.
                var txt = this.tbxBannerText2.GetLineText(nowLine - 1);
                // Lines before the last one are emitted and the loop moves on. On reaching the
                // last line index, the branches below emit the final two parts and stop.
                if (nowLine != totLine)
                {
                    // Example: "A\r\nB\r\nC" has three lines. The first pass emits "A\r\n" (0 to
                    // 3), the next emits "B\r\n", and the last line is handled below.
                    ret.Add(this.tbxBannerText2.Text.Substring(start_index, n - start_index));
                    start_index = n;
                    // A row without "\r\n" ended because the box wrapped it, so an explicit break
                    // is added to keep the same row split once drawn.
                    if (!txt.Contains("\r\n"))
                    {
                        ret.Add("\r\n");
                    }
                    nowLine++;
                }
                else if (start_index != n)
                {
                    // Emits the row before the last line, then everything from the last line's
                    // start to the end of the text.
                    ret.Add(this.tbxBannerText2.Text.Substring(start_index, n - start_index));
                    start_index = n;
                    if (!txt.Contains("\r\n"))
                    {
                        ret.Add("\r\n");
                    }

                    // If the text ends exactly at n, as when it ends with a break, nothing is
                    // added and bFor stays true. The next pass then sees start_index == n and
                    // stops through the else branch.
                    if (start_index < this.tbxBannerText2.Text.Length)
                    {
                        ret.Add(this.tbxBannerText2.Text.Substring(start_index, this.tbxBannerText2.Text.Length - start_index));
                        start_index = this.tbxBannerText2.Text.Length;
                        bFor = false;
                    }
                }
                else
                {
                    // Reached when the pending row is empty, which ends the walk.
                    bFor = false;
                }
            }
            // Rebuilds the copy box from the rows in order, wrap breaks included. This relies on
            // the caller clearing it beforehand.
            foreach (var r in ret)
            {
                this.tbxBannerText_Copy.Text += r;
            }

            return ret;
        }

        /// <summary>
        /// Shows the banner-text info popup while the pointer is over its icon, and MouseLeave
        /// collapses it again.
        /// </summary>
        private void LCD_Banner_Text_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Popup_Menu_BannerTextInfo.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_Text_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Popup_Menu_BannerTextInfo.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Each toolbar handler keeps its toggle pressed, loads the popup with the current value
        /// and then shows it. The popup's values are set between the bInitial = false and bInitial
        /// = true lines.
        /// </summary>
        private void LCD_Banner_tb_Font_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;
            this.bInitial = false;
            this.Popup_Menu_BannerTextType.SetFontSize();
            this.bInitial = true;
            this.Popup_Menu_BannerTextType.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_tb_Color_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;
            // Passes the saved RGB channels so the colour popup opens on the current banner
            // colour.
            this.Popup_Menu_BannerTextColor.BannerSetColorPalette(this.CurrentBannerFontColorR, this.CurrentBannerFontColorG, this.CurrentBannerFontColorB);
            this.Popup_Menu_BannerTextColor.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_tb_Lines_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;
            this.bInitial = false;
            // Line mode 0 maps to the multi-line button and any other value to the one-line
            // button, the same rule the upload handler uses.
            if (this.CurrentBannerFontLines == 0)
            {
                this.Popup_Menu_BannerTextLines.Button_BannerMultiLine.IsChecked = true;
            }
            else
            {
                this.Popup_Menu_BannerTextLines.Button_BannerOneLine.IsChecked = true;
            }
            this.bInitial = true;
            this.Popup_Menu_BannerTextLines.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_tb_Speed_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;
            this.bInitial = false;
            // Speed 2 maps to fast, 1 to normal, and any other value, including 0, to slow.
            if (this.CurrentBannerFontSpeed == 2)
            {
                this.Popup_Menu_BannerTextSpeed.Button_BannerSpeedFast.IsChecked = true;
            }
            else if (this.CurrentBannerFontSpeed == 1)
            {
                this.Popup_Menu_BannerTextSpeed.Button_BannerSpeedNormal.IsChecked = true;
            }
            else
            {
                this.Popup_Menu_BannerTextSpeed.Button_BannerSpeedSlow.IsChecked = true;
            }
            this.bInitial = true;
            this.Popup_Menu_BannerTextSpeed.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Stops both GIF players and clears their canvases and the still previews first, so a
        /// static banner never shows over a running animation. It then restores the canvas sizes:
        /// 282 by 470 portrait and 470 by 282 landscape. Index 1 and 2 load a pair of PNGs, 3 to 6
        /// start a pair of GIF animations, and any other index leaves every preview empty.
        /// </summary>
        public void ShowDefaultBanner()
        {
            // The existing players are stopped before cases 3 to 6 replace them with new
            // instances, so the previous animation does not keep running.
            this._CGIFParseV.Stop();
            this.Canvas_CGIFParseV.Children.Clear();
            this.Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;
            this._CGIFParseH.Stop();
            this.Canvas_CGIFParseH.Children.Clear();
            this.Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;
            this.LCD_previewH.Source = null;
            this.LCD_previewV.Source = null;
            this.Canvas_CGIFParseV.Width = 282.0;
            this.Canvas_CGIFParseV.Height = 470.0;
            this.Canvas_CGIFParseH.Width = 470.0;
            this.Canvas_CGIFParseH.Height = 282.0;
            switch (this.CurrentBannerIndex)
            {
                case 1:
                    // Portrait and landscape images each have their own try block, so a missing or
                    // bad file for one orientation is logged and the other can still load.
                    try
                    {
                        BitmapImage bitmapImage1 = new BitmapImage();
                        bitmapImage1.BeginInit();
                        // OnLoad decodes the file during EndInit, so a read error appears here, is
                        // logged, and leaves that preview's Source null.
                        bitmapImage1.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage1.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Banner\\", "coreliquid_s_bannerimg_v_01.png"), UriKind.Absolute);
                        bitmapImage1.EndInit();
                        this.LCD_previewV.Source = bitmapImage1;
                    }
                    catch (Exception ex)
                    {
                        MainData.LogMessage.WriteErrLog("ShowDefaultBanner Ex: " + ex.ToString());
                    }
                    try
                    {
                        BitmapImage bitmapImage2 = new BitmapImage();
                        bitmapImage2.BeginInit();
                        bitmapImage2.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage2.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Banner\\", "coreliquid_s_bannerimg_h_01.png"), UriKind.Absolute);
                        bitmapImage2.EndInit();
                        this.LCD_previewH.Source = bitmapImage2;
                        // The break is in both the try and the catch, so the case ends on either
                        // path.
                        break;
                    }
                    catch (Exception ex)
                    {
                        MainData.LogMessage.WriteErrLog("ShowDefaultBanner Ex: " + ex.ToString());
                        break;
                    }
                case 2:
                    try
                    {
                        BitmapImage bitmapImage3 = new BitmapImage();
                        bitmapImage3.BeginInit();
                        bitmapImage3.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage3.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Banner\\", "coreliquid_s_bannerimg_v_02.png"), UriKind.Absolute);
                        bitmapImage3.EndInit();
                        this.LCD_previewV.Source = bitmapImage3;
                    }
                    catch (Exception ex)
                    {
                        MainData.LogMessage.WriteErrLog("ShowDefaultBanner Ex: " + ex.ToString());
                    }
                    try
                    {
                        BitmapImage bitmapImage4 = new BitmapImage();
                        bitmapImage4.BeginInit();
                        bitmapImage4.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage4.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Banner\\", "coreliquid_s_bannerimg_h_02.png"), UriKind.Absolute);
                        bitmapImage4.EndInit();
                        this.LCD_previewH.Source = bitmapImage4;
                        break;
                    }
                    catch (Exception ex)
                    {
                        MainData.LogMessage.WriteErrLog("ShowDefaultBanner Ex: " + ex.ToString());
                        break;
                    }
                // Cases 3 to 6 each build fresh portrait and landscape players on their canvases.
                // The file numbers don't follow the index: 3 uses file 04, 4 uses 01, 5 uses 02
                // and 6 uses 03.
                case 3:
                    this.LCD_previewV.Source = null;
                    // The new player instance replaces the field, and its Stop is what the next
                    // ShowDefaultBanner call runs first.
                    this._CGIFParseV = new CGIFParse();
                    this._CGIFParseV.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Banner\\coreliquid_s_bannervideo_v_04.gif", this.Canvas_CGIFParseV, false, true);
                    this._CGIFParseV.Start();
                    this.LCD_previewH.Source = null;
                    this._CGIFParseH = new CGIFParse();
                    this._CGIFParseH.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Banner\\coreliquid_s_bannervideo_h_04.gif", this.Canvas_CGIFParseH, false, true);
                    this._CGIFParseH.Start();
                    break;
                case 4:
                    this.LCD_previewV.Source = null;
                    this._CGIFParseV = new CGIFParse();
                    this._CGIFParseV.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Banner\\coreliquid_s_bannervideo_v_01.gif", this.Canvas_CGIFParseV, false, true);
                    this._CGIFParseV.Start();
                    this.LCD_previewH.Source = null;
                    this._CGIFParseH = new CGIFParse();
                    this._CGIFParseH.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Banner\\coreliquid_s_bannervideo_h_01.gif", this.Canvas_CGIFParseH, false, true);
                    this._CGIFParseH.Start();
                    break;
                case 5:
                    this.LCD_previewV.Source = null;
                    this._CGIFParseV = new CGIFParse();
                    this._CGIFParseV.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Banner\\coreliquid_s_bannervideo_v_02.gif", this.Canvas_CGIFParseV, false, true);
                    this._CGIFParseV.Start();
                    this.LCD_previewH.Source = null;
                    this._CGIFParseH = new CGIFParse();
                    this._CGIFParseH.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Banner\\coreliquid_s_bannervideo_h_02.gif", this.Canvas_CGIFParseH, false, true);
                    this._CGIFParseH.Start();
                    break;
                case 6:
                    this.LCD_previewV.Source = null;
                    this._CGIFParseV = new CGIFParse();
                    this._CGIFParseV.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Banner\\coreliquid_s_bannervideo_v_03.gif", this.Canvas_CGIFParseV, false, true);
                    this._CGIFParseV.Start();
                    this.LCD_previewH.Source = null;
                    this._CGIFParseH = new CGIFParse();
                    this._CGIFParseH.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Banner\\coreliquid_s_bannervideo_h_03.gif", this.Canvas_CGIFParseH, false, true);
                    this._CGIFParseH.Start();
                    break;
            }
        }
    }
}
