/*
 * Manages the banner settings: it previews typed banner text, handles the font, color, line and
 * speed popups, and shows built-in or user banner images. Typed text is mirrored into
 * tbxBannerText2, whose wrapped lines set where the rendered text breaks. The upload handler saves
 * every banner setting through MainData, draws the text with GDI+ into a bitmap, recolors it,
 * saves it as Sample.png and loads it back as the source of both preview images. bRunTextPreview
 * is false while that image is rebuilt and is set true again at the end; BannerTextStopPreview
 * also clears it and blanks both previews. The image preview methods stop and clear both GIF
 * players and canvases before they show anything new.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FontFamily = System.Windows.Media.FontFamily;
using Image = System.Windows.Controls.Image;

namespace UC_Coreliquid
{
    public partial class MainWindow_X : UserControl
    {
        /// <summary>
        /// Makes both text boxes show the current font type and size. Font type 0 and font type 2
        /// each pick their own embedded family, and every other value falls back to a third family.
        /// Each size index picks one of three point sizes. Font type 2 uses a smaller set, so index
        /// 1 gives 30 there and 35 for the other fonts. An index outside 0 to 2 leaves the existing
        /// FontSize unchanged but still applies the family.
        /// </summary>
        public void BannerTextChangeFontFamily()
        {
            // Copy the text first so the mirror box wraps the same text in the new font.
            // DetectString later reads its line layout.
            this.tbxBannerText2.Text = this.tbxBannerText.Text;
            switch (this.CurrentBannerFontType)
            {
                case 0:
                    this.tbxBannerText2.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
                    this.tbxBannerText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
                    switch (this.CurrentBannerFontSizeIndex)
                    {
                        case 0:
                            this.tbxBannerText2.FontSize = 30.0;
                            this.tbxBannerText.FontSize = 30.0;
                            return;
                        case 1:
                            this.tbxBannerText2.FontSize = 35.0;
                            this.tbxBannerText.FontSize = 35.0;
                            return;
                        case 2:
                            this.tbxBannerText2.FontSize = 45.0;
                            this.tbxBannerText.FontSize = 45.0;
                            return;
                        default:
                            return;
                    }
                // This table is smaller (26/30/36) than the other two (30/35/45), so one size
                // index gives text of a similar height in each font.
                case 2:
                    this.tbxBannerText2.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
                    this.tbxBannerText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
                    switch (MainData.main_window_x.CurrentBannerFontSizeIndex)
                    {
                        case 0:
                            this.tbxBannerText2.FontSize = 26.0;
                            this.tbxBannerText.FontSize = 26.0;
                            return;
                        case 1:
                            this.tbxBannerText2.FontSize = 30.0;
                            this.tbxBannerText.FontSize = 30.0;
                            return;
                        case 2:
                            this.tbxBannerText2.FontSize = 36.0;
                            this.tbxBannerText.FontSize = 36.0;
                            return;
                        default:
                            return;
                    }
                default:
                    this.tbxBannerText2.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
                    this.tbxBannerText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
                    switch (MainData.main_window_x.CurrentBannerFontSizeIndex)
                    {
                        case 0:
                            this.tbxBannerText2.FontSize = 30.0;
                            this.tbxBannerText.FontSize = 30.0;
                            return;
                        case 1:
                            this.tbxBannerText2.FontSize = 35.0;
                            this.tbxBannerText.FontSize = 35.0;
                            return;
                        case 2:
                            this.tbxBannerText2.FontSize = 45.0;
                            this.tbxBannerText.FontSize = 45.0;
                            return;
                        default:
                            return;
                    }
            }
        }

        /// <summary>
        /// Clears the run flag and removes both text preview images. No image is rebuilt until the
        /// upload handler sets bRunTextPreview again.
        /// </summary>
        public void BannerTextStopPreview()
        {
            this.bRunTextPreview = false;
            this.LCD_BannerTextpreviewV.Source = (ImageSource)null;
            this.LCD_BannerTextpreviewH.Source = (ImageSource)null;
        }

        /// <summary>
        /// Saves the banner settings and rebuilds the text preview image. The image is drawn with
        /// GDI+ using a private font loaded from disk, then given the chosen RGB color while
        /// keeping each pixel's anti-aliased alpha. It is written to Sample.png and read back as a
        /// WPF BitmapImage. CurrentBannerFontLines 0 wraps the text to the panel width and stacks
        /// the lines. Any other value lays the text out as one strip, widened by twice the panel
        /// width.
        /// </summary>
        private void Button_BannerUpload_Click(object sender, RoutedEventArgs e)
        {
            // A single space keeps the measured text from being empty. An empty string would
            // measure to zero height, and a zero-height Bitmap below would throw.
            if (this.tbxBannerText.Text == "")
                this.tbxBannerText.Text = " ";
            // The flag stays false for the whole rebuild and is set back to true only on the last
            // line. The 10 ms sleep blocks the calling thread before the old settings are
            // overwritten.
            this.bRunTextPreview = false;
            Thread.Sleep(10);
            this.tbxBannerText2.Text = this.tbxBannerText.Text;
            // Each setting is stored under its own name before rendering begins. The saved values
            // therefore match the image that is built next.
            MainData.SetRegKey_LCD("Banner Text", this.tbxBannerText.Text);
            MainData.SetRegKey_LCD("CurrentBannerFontSizeIndex", (object)this.CurrentBannerFontSizeIndex);
            MainData.SetRegKey_LCD("CurrentBannerFontSize", (object)this.CurrentBannerFontSize);
            MainData.SetRegKey_LCD("CurrentBannerFontType", (object)this.CurrentBannerFontType);
            MainData.SetRegKey_LCD("CurrentBannerFontLines", (object)this.CurrentBannerFontLines);
            MainData.SetRegKey_LCD("CurrentBannerFontSpeed", (object)this.CurrentBannerFontSpeed);
            MainData.SetRegKey_LCD("CurrentBannerFontColorR", (object)this.CurrentBannerFontColorR);
            MainData.SetRegKey_LCD("CurrentBannerFontColorG", (object)this.CurrentBannerFontColorG);
            MainData.SetRegKey_LCD("CurrentBannerFontColorB", (object)this.CurrentBannerFontColorB);
            // Branch 0 builds a fixed-width block of stacked lines. The else branch builds one
            // long horizontal strip.
            if (this.CurrentBannerFontLines == 0)
            {
                // DetectString appends to this TextBlock, so it must start empty.
                this.tbxBannerText_Copy.Text = "";
                int Width = 0;
                int Height = 0;
                MemoryStream memoryStream = new MemoryStream();
                BmpBitmapEncoder bmpBitmapEncoder = new BmpBitmapEncoder();
                Image image = new Image();
                // Directions 1 and 3 use the 218x152 panel and the H controls. Every other
                // direction value uses the 184x222 panel and the V controls.
                switch (this.Panel_DirectionSetting.CurrentDirection)
                {
                    case 1:
                    case 3:
                        // Only this bitmap's Graphics is used, for measuring. Its size does not
                        // limit the measurement, because the layout width passed below is
                        // int.MaxValue.
                        this.myBitmap_Pre = new Bitmap(218, 152);
                        Width = 218;
                        this.tbxBannerText_Copy.Width = 218.0;
                        this.tbxBannerText_Copy.Height = 152.0;
                        this.LCD_BannerTextpreviewH.Width = 218.0;
                        this.LCD_BannerTextpreviewH.MinHeight = 152.0;
                        this.canLCD_BannerTextpreviewH.Width = 218.0;
                        this.canLCD_BannerTextpreviewH.MinHeight = 152.0;
                        Grid bannerPreviewCanvasH = this.canLCD_BannerTextpreviewH;
                        Thickness margin = this.LCD_previewH.Margin;
                        double left = margin.Left;
                        margin = this.LCD_previewH.Margin;
                        double top = margin.Top;
                        margin = this.LCD_previewH.Margin;
                        double right = margin.Right;
                        margin = this.LCD_previewH.Margin;
                        double bottom = margin.Bottom;
                        Thickness thickness = new Thickness(left, top, right, bottom);
                        // The text preview grid takes the same margins as the image preview, so
                        // both sit at the same offset.
                        bannerPreviewCanvasH.Margin = thickness;
                        break;
                    default:
                        this.myBitmap_Pre = new Bitmap(184, 222);
                        Width = 184;
                        this.tbxBannerText_Copy.Width = 184.0;
                        this.tbxBannerText_Copy.Height = 222.0;
                        this.LCD_BannerTextpreviewV.Width = 184.0;
                        this.LCD_BannerTextpreviewV.MinHeight = 222.0;
                        this.canLCD_BannerTextpreviewV.Width = 184.0;
                        this.canLCD_BannerTextpreviewV.MinHeight = 222.0;
                        Grid bannerPreviewCanvasV = this.canLCD_BannerTextpreviewV;
                        margin = this.LCD_previewV.Margin;
                        double left1 = margin.Left;
                        margin = this.LCD_previewV.Margin;
                        double top1 = margin.Top;
                        margin = this.LCD_previewV.Margin;
                        double right1 = margin.Right;
                        margin = this.LCD_previewV.Margin;
                        double bottom1 = margin.Bottom;
                        Thickness thickness1 = new Thickness(left1, top1, right1, bottom1);
                        bannerPreviewCanvasV.Margin = thickness1;
                        break;
                }
                Graphics graphics = Graphics.FromImage((System.Drawing.Image)this.myBitmap_Pre);
                // The collection holds exactly one font file, so Families[0] below is that font.
                // AddFontFile throws if the file is missing from the Font folder. The WPF family
                // set on the copy TextBlock must match the same font type.
                PrivateFontCollection class_PrivateFont = new PrivateFontCollection();
                switch (this.CurrentBannerFontType)
                {
                    case 0:
                        class_PrivateFont.AddFontFile(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\ONE_CND_Fonts-Regular.ttf");
                        this.tbxBannerText_Copy.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
                        break;
                    case 2:
                        class_PrivateFont.AddFontFile(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\squ721rm.ttf");
                        this.tbxBannerText_Copy.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
                        break;
                    default:
                        class_PrivateFont.AddFontFile(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\DINPro.otf");
                        this.tbxBannerText_Copy.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
                        break;
                }
                // Turns the wrapped lines of tbxBannerText2 into explicit CRLF breaks in
                // tbxBannerText_Copy. GDI+ then breaks the text at the same places the text box
                // wrapped it.
                this.DetectString();
                // With the explicit breaks, the measured height covers every line. Only that
                // height is used; the width stays at the panel width.
                SizeF sizeF1 = graphics.MeasureString(this.tbxBannerText_Copy.Text, new System.Drawing.Font(class_PrivateFont.Families[0], (float)this.CurrentBannerFontSize), int.MaxValue, StringFormat.GenericTypographic);
                // Convert.ToInt16 rounds to the nearest value, so a measured 41.6 becomes 42. A
                // height above 32767 would throw OverflowException.
                Height = Convert.ToInt16(sizeF1.Height);
                this.myBitmap = new Bitmap(Width, Height);
                // The layout rectangle is the whole bitmap, and the center alignments below center
                // every line in the panel width.
                RectangleF layoutRectangle = new RectangleF(0.0f, 0.0f, (float)this.myBitmap.Width, (float)this.myBitmap.Height);
                Graphics graphics1 = Graphics.FromImage((System.Drawing.Image)this.myBitmap);
                graphics1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics1.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                graphics1.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                StringFormat format = new StringFormat()
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };
                // Text is drawn in black on a transparent bitmap. Only its alpha matters, because
                // the loop below replaces the RGB of every pixel that has any coverage.
                graphics1.DrawString(this.tbxBannerText_Copy.Text, new System.Drawing.Font(class_PrivateFont.Families[0], (float)this.CurrentBannerFontSize), System.Drawing.Brushes.Black, layoutRectangle, format);
                graphics1.Flush();
                int currentBannerFontColorR = this.CurrentBannerFontColorR;
                int currentBannerFontColorG = this.CurrentBannerFontColorG;
                int currentBannerFontColorB = this.CurrentBannerFontColorB;
                // Each pixel with nonzero alpha becomes the chosen color with the same alpha. For
                // example, an anti-aliased edge pixel with alpha 128 becomes (128, R, G, B), so
                // edges stay smooth in any color. Fully transparent pixels are left untouched.
                for (int x = 0; x < this.myBitmap.Size.Width; ++x)
                {
                    for (int y = 0; y < this.myBitmap.Size.Height; ++y)
                    {
                        System.Drawing.Color pixel = this.myBitmap.GetPixel(x, y);
                        if ((int)pixel.A != 0)
                            this.myBitmap.SetPixel(x, y, System.Drawing.Color.FromArgb((int)pixel.A, currentBannerFontColorR, currentBannerFontColorG, currentBannerFontColorB));
                    }
                }
                // The byte casts keep only the low 8 bits of each stored component, so values must
                // be 0 to 255 to match the bitmap colors.
                this.tbxBannerText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)currentBannerFontColorR, (byte)currentBannerFontColorG, (byte)currentBannerFontColorB));
                // Sample.png is overwritten on every upload. It is the hand-off point between the
                // GDI+ bitmap and the WPF image source.
                this.myBitmap.Save(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\Sample.png", this.myBitmap.RawFormat);
                FileStream fileStream = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\Sample.png", FileMode.Open);
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // OnLoad reads the whole file during EndInit. That lets the stream be closed below
                // while the preview keeps its pixels.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = (Stream)fileStream;
                bitmapImage.EndInit();
                // The same image goes to both orientation previews. Only the one matching the
                // current direction was sized above.
                this.LCD_BannerTextpreviewV.Source = (ImageSource)bitmapImage;
                this.LCD_BannerTextpreviewH.Source = (ImageSource)bitmapImage;
                // The preview height follows the measured text height, while the width stays the
                // fixed panel width set earlier.
                this.LCD_BannerTextpreviewV.Height = (double)Height;
                this.LCD_BannerTextpreviewH.Height = (double)Height;
                this.LCD_BannerTextpreviewV.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                this.LCD_BannerTextpreviewH.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                fileStream.Close();
            }
            else
            {
                this.tbxBannerText_Copy.Text = "";
                int width = 0;
                int height = 0;
                MemoryStream memoryStream = new MemoryStream();
                BmpBitmapEncoder bmpBitmapEncoder = new BmpBitmapEncoder();
                Image image = new Image();
                switch (this.Panel_DirectionSetting.CurrentDirection)
                {
                    case 1:
                    case 3:
                        // The strip bitmap starts at twice the panel width, and the measured text
                        // width is added to it below.
                        this.myBitmap_Pre = new Bitmap(436, 152);
                        width = 436;
                        this.tbxBannerText_Copy.Width = 218.0;
                        this.tbxBannerText_Copy.Height = 152.0;
                        this.LCD_BannerTextpreviewH.Width = 436.0;
                        // Only this H branch lowers MinHeight to 10, so a short one-line strip is
                        // not stretched to the panel height.
                        this.LCD_BannerTextpreviewH.MinHeight = 10.0;
                        this.canLCD_BannerTextpreviewH.Width = 218.0;
                        this.canLCD_BannerTextpreviewH.MinHeight = 152.0;
                        Grid bannerPreviewCanvasH = this.canLCD_BannerTextpreviewH;
                        Thickness margin = this.LCD_previewH.Margin;
                        double left = margin.Left;
                        margin = this.LCD_previewH.Margin;
                        double top = margin.Top;
                        margin = this.LCD_previewH.Margin;
                        double right = margin.Right;
                        margin = this.LCD_previewH.Margin;
                        double bottom = margin.Bottom;
                        Thickness thickness = new Thickness(left, top, right, bottom);
                        bannerPreviewCanvasH.Margin = thickness;
                        break;
                    default:
                        this.myBitmap_Pre = new Bitmap(368, 222);
                        width = 368;
                        this.tbxBannerText_Copy.Width = 184.0;
                        this.tbxBannerText_Copy.Height = 222.0;
                        this.LCD_BannerTextpreviewV.Width = 368.0;
                        this.LCD_BannerTextpreviewV.MinHeight = 222.0;
                        this.canLCD_BannerTextpreviewV.Width = 184.0;
                        this.canLCD_BannerTextpreviewV.MinHeight = 222.0;
                        Grid bannerPreviewCanvasV = this.canLCD_BannerTextpreviewV;
                        margin = this.LCD_previewV.Margin;
                        double left1 = margin.Left;
                        margin = this.LCD_previewV.Margin;
                        double top1 = margin.Top;
                        margin = this.LCD_previewV.Margin;
                        double right1 = margin.Right;
                        margin = this.LCD_previewV.Margin;
                        double bottom1 = margin.Bottom;
                        Thickness thickness1 = new Thickness(left1, top1, right1, bottom1);
                        bannerPreviewCanvasV.Margin = thickness1;
                        break;
                }
                Graphics graphics = Graphics.FromImage((System.Drawing.Image)this.myBitmap_Pre);
                PrivateFontCollection class_PrivateFont = new PrivateFontCollection();
                switch (this.CurrentBannerFontType)
                {
                    case 0:
                        class_PrivateFont.AddFontFile(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\ONE_CND_Fonts-Regular.ttf");
                        this.tbxBannerText_Copy.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
                        break;
                    case 2:
                        class_PrivateFont.AddFontFile(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\squ721rm.ttf");
                        this.tbxBannerText_Copy.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
                        break;
                    default:
                        class_PrivateFont.AddFontFile(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\DINPro.otf");
                        this.tbxBannerText_Copy.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
                        break;
                }
                // The one-line strip takes the mirror text as it is and does not call
                // DetectString. Breaks the user typed remain, but soft wraps are ignored.
                this.tbxBannerText_Copy.Text = this.tbxBannerText2.Text;
                SizeF sizeF2 = graphics.MeasureString(this.tbxBannerText_Copy.Text, new System.Drawing.Font(class_PrivateFont.Families[0], (float)this.CurrentBannerFontSize), int.MaxValue, StringFormat.GenericTypographic);
                // Because the layout width is int.MaxValue, the measured width is the unwrapped
                // text width. For example, on the H panel a 512.4-wide string gives 436 + 512 =
                // 948. With center alignment this leaves 218 blank pixels, one panel width, on
                // each side of the text.
                width += Convert.ToInt16(sizeF2.Width);
                // Same Int16 rounding and overflow limit as the wrapped branch. A very long strip
                // can also exceed 32767 in width.
                height = Convert.ToInt16(sizeF2.Height);
                this.myBitmap = new Bitmap(width, height);
                RectangleF layoutRectangle = new RectangleF(0.0f, 0.0f, (float)this.myBitmap.Width, (float)this.myBitmap.Height);
                Graphics graphics1 = Graphics.FromImage((System.Drawing.Image)this.myBitmap);
                graphics1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics1.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                graphics1.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                StringFormat format = new StringFormat()
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };
                graphics1.DrawString(this.tbxBannerText_Copy.Text, new System.Drawing.Font(class_PrivateFont.Families[0], (float)this.CurrentBannerFontSize), System.Drawing.Brushes.Black, layoutRectangle, format);
                graphics1.Flush();
                int currentBannerFontColorR = this.CurrentBannerFontColorR;
                int currentBannerFontColorG = this.CurrentBannerFontColorG;
                int currentBannerFontColorB = this.CurrentBannerFontColorB;
                for (int x = 0; x < this.myBitmap.Size.Width; ++x)
                {
                    for (int y = 0; y < this.myBitmap.Size.Height; ++y)
                    {
                        System.Drawing.Color pixel = this.myBitmap.GetPixel(x, y);
                        if ((int)pixel.A != 0)
                            this.myBitmap.SetPixel(x, y, System.Drawing.Color.FromArgb((int)pixel.A, currentBannerFontColorR, currentBannerFontColorG, currentBannerFontColorB));
                    }
                }
                this.tbxBannerText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)currentBannerFontColorR, (byte)currentBannerFontColorG, (byte)currentBannerFontColorB));
                this.myBitmap.Save(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\Sample.png", this.myBitmap.RawFormat);
                FileStream fileStream = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\Sample.png", FileMode.Open);
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = (Stream)fileStream;
                bitmapImage.EndInit();
                this.LCD_BannerTextpreviewV.Source = (ImageSource)bitmapImage;
                this.LCD_BannerTextpreviewH.Source = (ImageSource)bitmapImage;
                this.LCD_BannerTextpreviewV.Height = (double)height;
                this.LCD_BannerTextpreviewH.Height = (double)height;
                // Both previews take the full strip width, so they are wider than their 218 or 184
                // grids.
                this.LCD_BannerTextpreviewV.Width = (double)width;
                this.LCD_BannerTextpreviewH.Width = (double)width;
                // The strip is centered vertically in the panel, while the wrapped block above is
                // aligned to the top.
                this.LCD_BannerTextpreviewV.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                this.LCD_BannerTextpreviewH.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                fileStream.Close();
            }
            // Set only after the new image and sizes are in place. If any step above throws, the
            // flag stays false.
            this.bRunTextPreview = true;
        }

        /// <summary>
        /// Rebuilds the text of tbxBannerText2 in tbxBannerText_Copy, adding a CRLF after each
        /// wrapped line that does not already end with one. The caller must clear
        /// tbxBannerText_Copy first, because segments are appended to it. Worked case: three visual
        /// lines AAA, BBB, CC give LineCount 3. In pass 1, lineIndex 1 is not 2, so AAA and a CRLF
        /// are added. In pass 2, lineIndex 2 equals LineCount - 1, so BBB and a CRLF are added,
        /// then the rest, CC, and the loop stops with AAA CRLF BBB CRLF CC.
        /// </summary>
        private void DetectString()
        {
            // lineIndex is the line whose start ends the current segment, and num is the start of
            // that segment. The line being closed is therefore lineIndex - 1.
            int lineIndex = 1;
            int num = 0;
            List<string> stringList = new List<string>();
            bool flag = true;
            // A single visual line needs no added breaks, so the text is copied unchanged.
            if (this.tbxBannerText2.LineCount == 1)
            {
                this.tbxBannerText_Copy.Text = this.tbxBannerText2.Text;
            }
            else
            {
                while (flag)
                {
                    int characterIndexFromLineIndex = this.tbxBannerText2.GetCharacterIndexFromLineIndex(lineIndex);
                    // The last pass is reached when lineIndex is the second-to-last line index.
                    // That pass also copies the final line.
                    int lineCount = this.tbxBannerText2.LineCount - 1;
                    string lineText = this.tbxBannerText2.GetLineText(lineIndex - 1);
                    if (lineIndex != lineCount)
                    {
                        stringList.Add(this.tbxBannerText2.Text.Substring(num, characterIndexFromLineIndex - num));
                        num = characterIndexFromLineIndex;
                        // A line that already ends in a typed CRLF gets no second break. This
                        // keeps blank lines from doubling.
                        if (!lineText.Contains("\r\n"))
                            stringList.Add("\r\n");
                        ++lineIndex;
                    }
                    else if (num != characterIndexFromLineIndex)
                    {
                        stringList.Add(this.tbxBannerText2.Text.Substring(num, characterIndexFromLineIndex - num));
                        num = characterIndexFromLineIndex;
                        if (!lineText.Contains("\r\n"))
                            stringList.Add("\r\n");
                        // The remainder after the last line start is added only when it is
                        // non-empty. Otherwise the next pass finds num equal to that start and
                        // stops.
                        if (num < this.tbxBannerText2.Text.Length)
                        {
                            stringList.Add(this.tbxBannerText2.Text.Substring(num, this.tbxBannerText2.Text.Length - num));
                            num = this.tbxBannerText2.Text.Length;
                            flag = false;
                        }
                    }
                    else
                        flag = false;
                }
                // The segments are concatenated in order onto the cleared TextBlock.
                foreach (string str in stringList)
                {
                    TextBlock tbxBannerTextCopy = this.tbxBannerText_Copy;
                    tbxBannerTextCopy.Text = tbxBannerTextCopy.Text + str;
                }
            }
        }

        /// <summary>
        /// The info popup is shown only while the pointer is over the info element, and hidden
        /// again on leave.
        /// </summary>
        private void LCD_Banner_Text_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Popup_Menu_BannerTextInfo.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_Text_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Popup_Menu_BannerTextInfo.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Clicking an already checked ToggleButton unchecks it before Click is raised, so each of
        /// these handlers sets it back to checked. bInitial is false only while the popup is synced
        /// to the current setting, and is restored before the popup is shown.
        /// </summary>
        private void LCD_Banner_tb_Font_Click(object sender, RoutedEventArgs e)
        {
            (sender as ToggleButton).IsChecked = true;
            this.bInitial = false;
            this.Popup_Menu_BannerTextType.SetFontSize();
            this.bInitial = true;
            this.Popup_Menu_BannerTextType.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_tb_Color_Click(object sender, RoutedEventArgs e)
        {
            (sender as ToggleButton).IsChecked = true;
            // The palette is seeded with the stored RGB, so the popup opens on the current text
            // color.
            this.Popup_Menu_BannerTextColor.BannerSetColorPalette(this.CurrentBannerFontColorR, this.CurrentBannerFontColorG, this.CurrentBannerFontColorB);
            this.Popup_Menu_BannerTextColor.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_tb_Lines_Click(object sender, RoutedEventArgs e)
        {
            (sender as ToggleButton).IsChecked = true;
            this.bInitial = false;
            // Lines value 0 selects the multi-line button, and every other value selects the
            // one-line button. This matches the wrapped and strip branches of the upload handler.
            if (this.CurrentBannerFontLines == 0)
                this.Popup_Menu_BannerTextLines.Button_BannerMultiLine.IsChecked = new bool?(true);
            else
                this.Popup_Menu_BannerTextLines.Button_BannerOneLine.IsChecked = new bool?(true);
            this.bInitial = true;
            this.Popup_Menu_BannerTextLines.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_tb_Speed_Click(object sender, RoutedEventArgs e)
        {
            (sender as ToggleButton).IsChecked = true;
            this.bInitial = false;
            // Speed 2 is fast, 1 is normal, and any other value, including out-of-range ones,
            // shows slow.
            if (this.CurrentBannerFontSpeed == 2)
                this.Popup_Menu_BannerTextSpeed.Button_BannerSpeedFast.IsChecked = new bool?(true);
            else if (this.CurrentBannerFontSpeed == 1)
                this.Popup_Menu_BannerTextSpeed.Button_BannerSpeedNormal.IsChecked = new bool?(true);
            else
                this.Popup_Menu_BannerTextSpeed.Button_BannerSpeedSlow.IsChecked = new bool?(true);
            this.bInitial = true;
            this.Popup_Menu_BannerTextSpeed.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the built-in banner for CurrentBannerIndex in both orientations. Indices 1 to 3
        /// are static images set as preview sources. Indices 4 to 6 are animated GIFs, each played
        /// by a new CGIFParse on its canvas. Any other index leaves both previews and canvases
        /// empty after the reset.
        /// </summary>
        public void ShowDefaultBanner()
        {
            // Both players are stopped and their canvases cleared before anything new is shown, so
            // a previous animation does not keep drawing under a static image. This requires both
            // players to already exist.
            this._CGIFParseV.Stop();
            this.Canvas_CGIFParseV.Children.Clear();
            this._CGIFParseH.Stop();
            this.Canvas_CGIFParseH.Children.Clear();
            this.LCD_previewH.Source = (ImageSource)null;
            this.LCD_previewV.Source = (ImageSource)null;
            // The canvas sizes are reset to the fixed V and H frame sizes every time, so a new
            // animation starts in a known area.
            this.Canvas_CGIFParseV.Width = 186.0;
            this.Canvas_CGIFParseV.Height = 248.0;
            this.Canvas_CGIFParseH.Width = 248.0;
            this.Canvas_CGIFParseH.Height = 186.0;
            switch (this.CurrentBannerIndex)
            {
                case 1:
                    // MainData.sS_SP is inserted into the pack path and selects which image folder
                    // the built-in banners come from.
                    this.LCD_previewV.Source = (ImageSource)new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_v_01.png"));
                    this.LCD_previewH.Source = (ImageSource)new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_h_01.png"));
                    break;
                case 2:
                    this.LCD_previewV.Source = (ImageSource)new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_v_02.png"));
                    this.LCD_previewH.Source = (ImageSource)new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_h_02.png"));
                    break;
                case 3:
                    this.LCD_previewV.Source = (ImageSource)new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_v_03.png"));
                    this.LCD_previewH.Source = (ImageSource)new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_h_03.png"));
                    break;
                case 4:
                    this.LCD_previewV.Source = (ImageSource)null;
                    // A new parser is created for each animation rather than reusing the stopped
                    // one, and the field is replaced so the next call stops this one.
                    this._CGIFParseV = new CGIFParse();
                    this._CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_v_01.gif", this.Canvas_CGIFParseV, false, true, 10);
                    this._CGIFParseV.Start();
                    this.LCD_previewH.Source = (ImageSource)null;
                    this._CGIFParseH = new CGIFParse();
                    this._CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_h_01.gif", this.Canvas_CGIFParseH, false, true, 10);
                    this._CGIFParseH.Start();
                    break;
                case 5:
                    this.LCD_previewV.Source = (ImageSource)null;
                    this._CGIFParseV = new CGIFParse();
                    this._CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_v_02.gif", this.Canvas_CGIFParseV, false, true, 10);
                    this._CGIFParseV.Start();
                    this.LCD_previewH.Source = (ImageSource)null;
                    this._CGIFParseH = new CGIFParse();
                    this._CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_h_02.gif", this.Canvas_CGIFParseH, false, true, 10);
                    this._CGIFParseH.Start();
                    break;
                case 6:
                    this.LCD_previewV.Source = (ImageSource)null;
                    this._CGIFParseV = new CGIFParse();
                    this._CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_v_03.gif", this.Canvas_CGIFParseV, false, true, 10);
                    this._CGIFParseV.Start();
                    this.LCD_previewH.Source = (ImageSource)null;
                    this._CGIFParseH = new CGIFParse();
                    this._CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_h_03.gif", this.Canvas_CGIFParseH, false, true, 10);
                    this._CGIFParseH.Start();
                    break;
            }
        }

        /// <summary>
        /// Shows one user banner on the side named by direct, which must be "H" or "V". Any other
        /// value returns after the reset and leaves both sides blank. The reset clears both sides,
        /// so only the requested side shows an image afterwards. GIF files are played from
        /// FilePath. Other formats reuse the image source already loaded by the Index-th thumbnail
        /// in the matching wrap panel.
        /// </summary>
        public void ShowUserBanner(string direct, int Index, string FileFormat, string FilePath)
        {
            this._CGIFParseV.Stop();
            this.Canvas_CGIFParseV.Children.Clear();
            this._CGIFParseH.Stop();
            this.Canvas_CGIFParseH.Children.Clear();
            this.LCD_previewH.Source = (ImageSource)null;
            this.LCD_previewV.Source = (ImageSource)null;
            this.Canvas_CGIFParseV.Width = 186.0;
            this.Canvas_CGIFParseV.Height = 248.0;
            this.Canvas_CGIFParseH.Width = 248.0;
            this.Canvas_CGIFParseH.Height = 186.0;
            // The format is compared exactly with "GIF", so any other spelling or case takes the
            // static-image branch.
            if (FileFormat == "GIF")
            {
                string uicontext = direct;
                if (!(uicontext == "H"))
                {
                    if (!(uicontext == "V"))
                        return;
                }
                else
                {
                    this._CGIFParseH = new CGIFParse();
                    // SetGIFAnimation_out takes a file path on disk, unlike the pack-resource
                    // paths used for the built-in banners.
                    this._CGIFParseH.SetGIFAnimation_out(FilePath, this.Canvas_CGIFParseH, false, true);
                    this._CGIFParseH.Start();
                    return;
                }
                this._CGIFParseV = new CGIFParse();
                this._CGIFParseV.SetGIFAnimation_out(FilePath, this.Canvas_CGIFParseV, false, true);
                this._CGIFParseV.Start();
            }
            else
            {
                string uicontext = direct;
                if (!(uicontext == "H"))
                {
                    if (!(uicontext == "V"))
                        return;
                }
                else
                {
                    // Index must name an existing child of the H wrap panel that is a
                    // UserControl_ImageVideoH. A child of another type makes the as-cast null and
                    // the property access throws.
                    this.LCD_previewH.Source = (this.WrapPanelBannerH.Children[Index] as UserControl_ImageVideoH).ImgView.Source;
                    return;
                }
                // The V panel has the same rule: the child at Index must be a
                // UserControl_ImageVideoV.
                this.LCD_previewV.Source = (this.WrapPanelBannerV.Children[Index] as UserControl_ImageVideoV).ImgView.Source;
            }
        }

        /// <summary>
        /// Lets a new banner file be opened only while the folder for this direction holds fewer
        /// than 10 files. dire is appended directly to the Banner folder name. At 10 or more files,
        /// the alarm panel replaces whatever Canvas_Direction held, and the file dialog is not
        /// opened. Directory.GetFiles throws if that folder does not exist.
        /// </summary>
        public void CheckBannerFiles(string dire)
        {
            if (Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Banner" + dire + "\\").Length >= 10)
            {
                // The alarm panel is told it concerns banners and which direction, before it is
                // shown in the cleared direction canvas.
                this.Panel_ImageAlarm.SetPara("Banner", dire);
                this.Canvas_Direction.Children.Clear();
                this.Canvas_Direction.Children.Add((UIElement)this.Panel_ImageAlarm);
                this.Panel_ImageAlarm.Visibility = Visibility.Visible;
                this.Canvas_Direction.Visibility = Visibility.Visible;
            }
            else
                this.OpenBannerFile();
        }
    }
}
