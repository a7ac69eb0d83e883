/*
 * Handles the banner-text part of the panel and adding videos to the horizontal or vertical image
 * list. For banner text, it keeps a custom caret overlay in step with the text box, blocks
 * clipboard commands and right-click, and updates a placeholder and a character counter. It also
 * applies the chosen font family and size to the editing boxes. On upload it writes the banner
 * settings to the registry and draws the text into a GDI+ bitmap. It then recolours the drawn
 * pixels, saves PNG copies at four rotations and loads one back as the on-screen preview. The
 * toolbar toggle handlers open popup menus seeded from the shared CurrentBanner* fields, and
 * bInitial and bRunTextPreview act as shared flags across these handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows.Media.Media3D;
using System.Resources;
using System.Xml.Serialization;

using Microsoft.Win32;
using System.Drawing;
using System.Drawing.Imaging;
using Color = System.Drawing.Color;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Media.Effects;
using System.ComponentModel;
using System.Windows.Media.TextFormatting;
using System.Drawing.Printing;

namespace UC_M_VISION_DASHBOARD
{
    public partial class UC_Panel_OLED3 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Only type "Video" does anything; directions 1 and 3 take the horizontal panel and every
        /// other direction takes the vertical one. The running GIF preview is stopped and its
        /// canvas emptied before a new AVI entry is appended and its frame radio button checked.
        /// </summary>
        public void AddVideoToUI(string type, string filename)
        {
            // Stays 0 unless a replace was requested, in which case it is the fixed index 7 handed
            // to the delete handler.
            int slotnum = 0;
            int direction = Panel_DirectionSetting.CurrentDirection;

            if (direction == 1 || direction == 3)
            {
                //Horizontal
                if (type == "Video")
                {
                    // The animated GIF preview is stopped and its canvas cleared and made
                    // transparent, so it no longer shows over the list the new video joins.
                    _CGIFParseH.Stop();
                    Canvas_CGIFParseH.Children.Clear();
                    Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;

                    if (bReplaceOldest)
                    {
                        slotnum = 7;

                        // Requires WrapPanelImgH to hold at least eight children and the one at
                        // index 7 to be a UserControl_ImageVideoH; otherwise the indexer or the
                        // null result of the "as" cast throws before any deletion.
                        Button_ProfileDelete_Click("Image", "H", slotnum, ((WrapPanelImgH.Children[slotnum] as UserControl_ImageVideoH).FilePath));
                    }

                    // The first argument is the child count taken before Add, which equals the
                    // index the new control will occupy, e.g. 3 existing children give index 3.
                    UserControl_ImageVideoH usrCImage = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "AVI", filename);
                    WrapPanelImgH.Children.Add(usrCImage);
                    (WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                }
            }
            else
            {
                //Vertical
                if (type == "Video")
                {
                    // Same sequence as the horizontal branch, using the vertical GIF parser,
                    // canvas and wrap panel.
                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                    Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;

                    if (bReplaceOldest)
                    {
                        slotnum = 7;

                        // Requires at least eight children in WrapPanelImgV, with a
                        // UserControl_ImageVideoV at index 7.
                        Button_ProfileDelete_Click("Image", "V", slotnum, ((WrapPanelImgV.Children[slotnum] as UserControl_ImageVideoV).FilePath));
                    }

                    // The index passed is the count before Add, matching the new control's
                    // position in WrapPanelImgV.
                    UserControl_ImageVideoV usrCImage = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "AVI", filename);
                    WrapPanelImgV.Children.Add(usrCImage);
                    (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                }
            }

            // Cleared on every call, including when type is not "Video", so a replace request is
            // consumed by the next call either way.
            bReplaceOldest = false;
        }
        /// <summary>
        /// Places Border_Caret over the caret of the given text box by converting the caret
        /// rectangle into CanvasMain coordinates and using it as the border's top-left margin.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // The rectangle is relative to the text box, so the box's own offset in CanvasMain is
            // added further down.
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

            // An unavailable rectangle, such as Rect.Empty, has infinite coordinates; the overlay
            // is then left exactly where and as it was.
            if (double.IsInfinity(Rect_Caret.X) || double.IsInfinity(Rect_Caret.Y))
                return;

            // Focus shows the overlay here, but the range check below assigns Visibility in every
            // branch, so the final state is decided by the caret position.
            if (GetTextBoxFocus == true)
            {
                if (Border_Caret.Visibility != Visibility.Visible)
                    Border_Caret.Visibility = Visibility.Visible;
            }

            // The caret is hidden when it lies left of or above the text box, or beyond
            // tbxBannerText's Width or Height, which happens when the text scrolls.
            if (Rect_Caret.X < 0 || Rect_Caret.Y < 0)
            {
                Border_Caret.Visibility = Visibility.Hidden;
            }
            else if (Rect_Caret.X > tbxBannerText.Width || Rect_Caret.Y > tbxBannerText.Height)
            {
                Border_Caret.Visibility = Visibility.Hidden;
            }
            else
            {
                Border_Caret.Visibility = Visibility.Visible;
            }

            // Example: text box origin at (100, 50) in CanvasMain and a caret rectangle at (12, 0)
            // with height 40 give a margin of (112, 54) and a border height of 32, inset by 4 at
            // top and bottom.
            Point_Caret = TextBoxBuffer.TranslatePoint(new System.Windows.Point(0.0, 0.0), CanvasMain);

            Border_Caret.Height = Rect_Caret.Height - 8;
            Border_Caret.Margin = new System.Windows.Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);

        }

        /// <summary>
        /// Marking the preview right-button-up as handled stops the event from reaching the text
        /// box, so its default right-click handling does not run.
        /// </summary>
        private void TbxBannerText_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Paste, copy and cut are cancelled whether they come from the keyboard or a menu; every
        /// other command passes through.
        /// </summary>
        private void TbxBannerText_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if ((e.Command == ApplicationCommands.Paste) || (e.Command == ApplicationCommands.Copy) || (e.Command == ApplicationCommands.Cut))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Read by ChangeCaretPos to decide whether the overlay may be shown.
        /// </summary>
        private void TbxBannerText_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        private void TbxBannerText_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // The overlay is a separate element, so it must be hidden here or it would stay on
            // screen after focus leaves.
            Border_Caret.Visibility = Visibility.Hidden;
        }
        private void TbxBannerText_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Each caret move or selection change repositions the overlay.
            ChangeCaretPos(sender as System.Windows.Controls.TextBox);
        }

        /// <summary>
        /// Skipped while bInitial is false, which the popup handlers set while they seed their
        /// controls.
        /// </summary>
        private void TbxBannerText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (bInitial)
            {
                if (tbxBannerText.Text.Length == 0)
                {
                    // The "type here" hint appears only for an empty box, e.g. after deleting the
                    // last character.
                    tbxBannerTypeHere.Visibility = Visibility.Visible;
                }
                else
                {
                    tbxBannerTypeHere.Visibility = Visibility.Collapsed;
                }

                // Only displays the count against 61, e.g. "12 / 61"; this handler does not
                // enforce the limit.
                tbkBannerCount.Text = tbxBannerText.Text.Length.ToString() + " / 61";
            }
        }

        /// <summary>
        /// Mirrors the text into tbxBannerText2 and gives both boxes the same font. Font type 0
        /// selects ONE_CND_Fonts, 2 selects Square721 BT, and any other value selects DINPro. Size
        /// index 0, 1 and 2 map to 32, 48 and 64; any other index leaves the sizes unchanged.
        /// </summary>
        public void BannerTextChangeFontFamily()
        {
            // tbxBannerText2 is the box whose wrapped line layout DetectString later reads, so it
            // must carry the same text and font as the editor.
            tbxBannerText2.Text = tbxBannerText.Text;

            switch (CurrentBannerFontType)
            {
                case 0:
                    tbxBannerText2.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#ONE_CND_Fonts");
                    tbxBannerText.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#ONE_CND_Fonts");
                    switch (CurrentBannerFontSizeIndex)
                    {
                        case 0:
                            tbxBannerText2.FontSize = 32;
                            tbxBannerText.FontSize = 32;
                            break;
                        case 1:
                            tbxBannerText2.FontSize = 48;
                            tbxBannerText.FontSize = 48;
                            break;
                        case 2:
                            tbxBannerText2.FontSize = 64;
                            tbxBannerText.FontSize = 64;
                            break;
                    }
                    break;

                // A default label placed between cases is legal C# and is only chosen for values
                // matching no other case; here that is every type except 0 and 2.
                default:
                    tbxBannerText2.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#DINPro");
                    tbxBannerText.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#DINPro");
                    switch (CurrentBannerFontSizeIndex)
                    {
                        case 0:
                            tbxBannerText2.FontSize = 32;
                            tbxBannerText.FontSize = 32;
                            break;
                        case 1:
                            tbxBannerText2.FontSize = 48;
                            tbxBannerText.FontSize = 48;
                            break;
                        case 2:
                            tbxBannerText2.FontSize = 64;
                            tbxBannerText.FontSize = 64;
                            break;
                    }
                    break;

                case 2:
                    tbxBannerText2.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#Square721 BT");
                    tbxBannerText.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#Square721 BT");
                    switch (CurrentBannerFontSizeIndex)
                    {
                        case 0:
                            tbxBannerText2.FontSize = 32;
                            tbxBannerText.FontSize = 32;
                            break;
                        case 1:
                            tbxBannerText2.FontSize = 48;
                            tbxBannerText.FontSize = 48;
                            break;
                        case 2:
                            tbxBannerText2.FontSize = 64;
                            tbxBannerText.FontSize = 64;
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// Clears the flag and both preview images; Button_BannerUpload_Click sets the flag back
        /// only after a full render.
        /// </summary>
        public void BannerTextStopPreview()
        {
            bRunTextPreview = false;
            LCD_BannerTextpreviewV.Source = null;
            LCD_BannerTextpreviewH.Source = null;
        }
        /// <summary>
        /// Persists the banner settings, renders the text to a bitmap, saves PNG files under
        /// BasePath\LCD\Font and shows Sample.png as the preview. CurrentBannerFontLines 0 takes
        /// the multi-line path, which splits the text by wrapped lines; any other value draws one
        /// line.
        /// </summary>
        private void Button_BannerUpload_Click(object sender, RoutedEventArgs e)
        {
            // An empty box becomes a single space, so the stored, measured and drawn text is never
            // empty.
            if (tbxBannerText.Text == "")
            {
                tbxBannerText.Text = " ";
            }
            this.bRunTextPreview = false;
            
            Thread.Sleep(10);

            // Keeps the layout box in step with the editor before DetectString or the single-line
            // path reads it.
            tbxBannerText2.Text = tbxBannerText.Text;

            // Every value, numeric ones included, is written as a string value under the "LCD"
            // key.
            MainData.SetRegKey("LCD", "Banner Text", (object)tbxBannerText.Text, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontSizeIndex", (object)this.CurrentBannerFontSizeIndex, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontSize", (object)this.CurrentBannerFontSize, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontType", (object)this.CurrentBannerFontType, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontLines", (object)this.CurrentBannerFontLines, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontSpeed", (object)this.CurrentBannerFontSpeed, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontColorR", (object)this.CurrentBannerFontColorR, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontColorG", (object)this.CurrentBannerFontColorG, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontColorB", (object)this.CurrentBannerFontColorB, RegistryValueKind.String);

            int length;
            int height;
            if (this.CurrentBannerFontLines == 0)
            {
                // Cleared here because DetectString appends its pieces to this box with +=.
                this.tbxBannerText_Copy.Text = "";
                length = 0;
                height = 0;
                MemoryStream memoryStream = new MemoryStream();
                BmpBitmapEncoder bmpBitmapEncoder = new BmpBitmapEncoder();
                System.Windows.Controls.Image image = new System.Windows.Controls.Image();

                int direction = Panel_DirectionSetting.CurrentDirection;
                if (direction == 1 || direction == 3)
                {
                    // myBitmap_Pre is only a surface for MeasureString, and it is 396 by 470 in
                    // both directions on this path. The length set with it is overwritten after
                    // measuring.
                    this.myBitmap_Pre = new Bitmap(396, 470);
                    length = 396;
                    this.LCD_BannerTextpreviewH.Width = 470.0;
                    this.LCD_BannerTextpreviewH.MinHeight = 282.0;
                    this.LCD_BannerTextpreviewH.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    this.canLCD_BannerTextpreviewH.Width = 470.0;
                    this.canLCD_BannerTextpreviewH.MinHeight = 282.0;
                    // Gives the preview grid the same margin as the LCD preview so the banner
                    // preview sits over the same area.
                    Grid local1 = this.canLCD_BannerTextpreviewH;
                    double horizontal1 = this.LCD_previewH.Margin.Left;
                    double top1 = this.LCD_previewH.Margin.Top;
                    double right1 = this.LCD_previewH.Margin.Right;
                    System.Windows.Thickness margin1 = this.LCD_previewH.Margin;
                    double bottom1 = margin1.Bottom;
                    Thickness thickness1 = new Thickness(horizontal1, top1, right1, bottom1);
                    local1.Margin = thickness1;
                }
                else
                {
                    this.myBitmap_Pre = new Bitmap(396, 470);
                    length = 396;

                    this.LCD_BannerTextpreviewV.Width = 282.0;
                    this.LCD_BannerTextpreviewV.MinHeight = 470.0;
                    this.canLCD_BannerTextpreviewV.Width = 282.0;
                    this.canLCD_BannerTextpreviewV.MinHeight = 470.0;
                    Grid local2 = this.canLCD_BannerTextpreviewV;
                    double horizontal2 = this.LCD_previewV.Margin.Left;
                    double top2 = this.LCD_previewV.Margin.Top;
                    double right2 = this.LCD_previewV.Margin.Right;
                    System.Windows.Thickness margin2 = this.LCD_previewV.Margin;
                    double bottom2 = margin2.Bottom;
                    Thickness thickness2 = new Thickness(horizontal2, top2, right2, bottom2);
                    local2.Margin = thickness2;
                }
                // graphics1 is used only to measure text; drawing goes to graphics2 on myBitmap.
                System.Drawing.Graphics graphics1 = System.Drawing.Graphics.FromImage((System.Drawing.Image)this.myBitmap_Pre);
                // The GDI+ font is loaded from a file under BasePath, using the same type-to-font
                // mapping as the WPF font set beside it. Families[0] needs that file to load.
                PrivateFontCollection privateFontCollection = new PrivateFontCollection();
                switch (this.CurrentBannerFontType)
                {
                    case 0:
                        privateFontCollection.AddFontFile(this.BasePath + "\\LCD\\Font\\ONE_CND_Fonts-Regular.ttf");
                        this.tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#ONE_CND_Fonts");
                        break;
                    default:
                        privateFontCollection.AddFontFile(this.BasePath + "\\LCD\\Font\\DINPro.otf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#DINPro");
                        break;
                    case 2:
                        privateFontCollection.AddFontFile(this.BasePath + "\\LCD\\Font\\squ721rm.ttf");
                        this.tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#Square721 BT");
                        break;
                }
                List<string> stringList = new List<string>();
                // Must run before the measurement below, since it fills tbxBannerText_Copy with
                // the line pieces joined by "\r\n".
                List<string> text = this.DetectString();
                // sizeF1 measures the whole joined text and so sets the bitmap width; sizeF2
                // measures only the first piece and sets the line step.
                SizeF sizeF1 = graphics1.MeasureString(this.tbxBannerText_Copy.Text, new System.Drawing.Font(privateFontCollection.Families[0], (float)this.CurrentBannerFontSize), int.MaxValue, StringFormat.GenericTypographic);
                SizeF sizeF2 = graphics1.MeasureString(text[0], new System.Drawing.Font(privateFontCollection.Families[0], (float)this.CurrentBannerFontSize), int.MaxValue, StringFormat.GenericTypographic);
                
                // The measured height is replaced by the fixed 500, so every multi-line bitmap is
                // 500 tall. The width is the rounded measured width plus 60, e.g. 336.4 becomes
                // 336 and then 396. Convert.ToInt16 throws OverflowException above 32767.
                height = Convert.ToInt16(sizeF1.Height);
                height += 20;
                height = 500;
                length = Convert.ToInt16(sizeF1.Width);
                length += 60;
                this.myBitmap = new Bitmap(length, height);
                System.Drawing.RectangleF layoutRectangle = new System.Drawing.RectangleF(0.0f, 0.0f, (float)this.myBitmap.Width, (float)this.myBitmap.Height);
                System.Drawing.Graphics graphics2 = System.Drawing.Graphics.FromImage((System.Drawing.Image)this.myBitmap);
                graphics2.SmoothingMode = SmoothingMode.AntiAlias;
                graphics2.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics2.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics2.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                // With Center alignment and a point origin, each string is centred horizontally on
                // x = length / 2 and vertically on its y.
                StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.LineAlignment = StringAlignment.Center;


                // Piece i is centred at y = (7 + h / 4) * (i + 1), where h is the first piece's
                // height. For h = 40 the step is 17, giving 17, 34 and 51. The "\r\n" separator
                // entries from DetectString take an index too, so they also advance y.
                for (int i = 0; i < text.Count; i++)
                {
                    graphics2.DrawString(text[i], new System.Drawing.Font(privateFontCollection.Families[0], (float)this.CurrentBannerFontSize),  System.Drawing.Brushes.Black, length / 2, (7 + (sizeF2.Height/4)) * (i + 1), stringFormat);
                }

                graphics2.Flush();

                // Text is drawn in black on a transparent bitmap, then every pixel with non-zero
                // alpha gets the chosen RGB while keeping its alpha. This way anti-aliased edges
                // keep their partial coverage in the new colour.
                int red = this.CurrentBannerFontColorR;
                int green = this.CurrentBannerFontColorG;
                int blue = this.CurrentBannerFontColorB;

                //Drawn text replaced with selected text color 

                for (int x = 0; x < this.myBitmap.Size.Width; ++x)
                {
                    for (int y = 0; y < this.myBitmap.Size.Height; ++y)
                    {
                        Color pixel = this.myBitmap.GetPixel(x, y);
                        if (pixel.A != 0)
                            this.myBitmap.SetPixel(x, y, System.Drawing.Color.FromArgb((int)pixel.A, red, green, blue));
                    }
                }

                // The copy box shows the same colour as the rendered bitmap.
                this.tbxBannerText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)red, (byte)green, (byte)blue));
                // Bitmaps wider than 396 are scaled to 396 wide with the aspect ratio kept, e.g.
                // 792 by 500 gives a ratio of 0.5 and 396 by 250. Narrower ones are saved at their
                // own size.
                if (length > 396)
                {
                    int Wid = 396, Hei;
                    double Rat = 396.0 / length;
                    Wid = 396;
                    Hei = (int)(height * Rat);
                    Bitmap new_image = new Bitmap(this.myBitmap, Wid, Hei);

                    // Sample.png and Sample0.png are unrotated. Each Rotate90FlipNone then turns
                    // the same image a further 90 degrees clockwise before the 90, 180 and 270
                    // files are saved, so the order of these calls matters.
                    new_image.Save(this.BasePath + "\\LCD\\Font\\Sample.png", new_image.RawFormat);
                    new_image.Save(this.BasePath + "\\LCD\\Font\\Sample0.png", new_image.RawFormat);
                    new_image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    new_image.Save(this.BasePath + "\\LCD\\Font\\Sample90.png", new_image.RawFormat);
                    new_image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    new_image.Save(this.BasePath + "\\LCD\\Font\\Sample180.png", new_image.RawFormat);
                    new_image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    new_image.Save(this.BasePath + "\\LCD\\Font\\Sample270.png", new_image.RawFormat);
                }
                else
                {
                    
                    // Here myBitmap itself is rotated, so after these saves it is left turned 270
                    // degrees; in the scaled branch above it stays unrotated.
                    this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample.png", this.myBitmap.RawFormat);
                    this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample0.png", this.myBitmap.RawFormat);
                    this.myBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample90.png", this.myBitmap.RawFormat);
                    this.myBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample180.png", this.myBitmap.RawFormat);
                    this.myBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample270.png", this.myBitmap.RawFormat);
                }
                // OnLoad makes the BitmapImage read the whole file during EndInit, so the stream
                // can be closed afterwards without affecting the preview.
                FileStream fileStream = new FileStream(this.BasePath + "\\LCD\\Font\\Sample.png", FileMode.Open);
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = (Stream)fileStream;
                bitmapImage.EndInit();
                // Both previews get the same image. Their height comes from height, which stays
                // 500 even when the saved image was scaled down.
                this.LCD_BannerTextpreviewV.Source = (System.Windows.Media.ImageSource)bitmapImage;
                this.LCD_BannerTextpreviewH.Source = (System.Windows.Media.ImageSource)bitmapImage;
                this.LCD_BannerTextpreviewV.Height = (double)height;
                this.LCD_BannerTextpreviewH.Height = (double)height;
                this.LCD_BannerTextpreviewV.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                this.LCD_BannerTextpreviewH.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                fileStream.Close();
            }
            else
            {
                // Single-line path: the whole text is drawn once, centred in a bitmap whose height
                // is capped at 85.
                this.tbxBannerText_Copy.Text = "";
                length = 0;
                height = 0;

                MemoryStream memoryStream = new MemoryStream();
                BmpBitmapEncoder bmpBitmapEncoder = new BmpBitmapEncoder();
                System.Windows.Controls.Image image = new System.Windows.Controls.Image();

                int direction = Panel_DirectionSetting.CurrentDirection;
                if (direction == 1 || direction == 3)
                {
                    // Horizontal directions measure on a 470 by 282 surface and vertical ones on
                    // 282 by 470. The preview containers are sized to match, and their margin is
                    // copied from the LCD preview.
                    this.myBitmap_Pre = new Bitmap(470, 282);
                    length = 470;
                    this.LCD_BannerTextpreviewH.Width = 470.0;
                    this.LCD_BannerTextpreviewH.MinHeight = 10.0;
                    this.LCD_BannerTextpreviewH.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    this.canLCD_BannerTextpreviewH.Width = 470.0;
                    this.canLCD_BannerTextpreviewH.MinHeight = 282.0;
                    Grid local1 = this.canLCD_BannerTextpreviewH;
                    double horizontal1 = this.LCD_previewH.Margin.Left;
                    double top1 = this.LCD_previewH.Margin.Top;
                    double right1 = this.LCD_previewH.Margin.Right;
                    System.Windows.Thickness margin1 = this.LCD_previewH.Margin;
                    double bottom1 = margin1.Bottom;
                    Thickness thickness1 = new Thickness(horizontal1, top1, right1, bottom1);
                    local1.Margin = thickness1;
                }
                else
                {
                    this.myBitmap_Pre = new Bitmap(282, 470);
                    length = 282;
                    this.LCD_BannerTextpreviewV.Width = 282.0;
                    this.LCD_BannerTextpreviewV.MinHeight = 470.0;
                    this.canLCD_BannerTextpreviewV.Width = 282.0;
                    this.canLCD_BannerTextpreviewV.MinHeight = 470.0;
                    Grid local2 = this.canLCD_BannerTextpreviewV;
                    double horizontal2 = this.LCD_previewV.Margin.Left;
                    double top2 = this.LCD_previewV.Margin.Top;
                    double right2 = this.LCD_previewV.Margin.Right;
                    System.Windows.Thickness margin2 = this.LCD_previewV.Margin;
                    double bottom2 = margin2.Bottom;
                    Thickness thickness2 = new Thickness(horizontal2, top2, right2, bottom2);
                    local2.Margin = thickness2;
                }
                System.Drawing.Graphics graphics1 = System.Drawing.Graphics.FromImage((System.Drawing.Image)this.myBitmap_Pre);
                // Same file-based font selection as the multi-line path: type 0, type 2, and
                // DINPro for every other value.
                PrivateFontCollection privateFontCollection = new PrivateFontCollection();
                switch (this.CurrentBannerFontType)
                {
                    case 0:
                        privateFontCollection.AddFontFile(this.BasePath + "\\LCD\\Font\\ONE_CND_Fonts-Regular.ttf");
                        this.tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#ONE_CND_Fonts");
                        break;
                    default:
                        privateFontCollection.AddFontFile(this.BasePath + "\\LCD\\Font\\DINPro.otf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#DINPro");
                        break;
                    case 2:
                        privateFontCollection.AddFontFile(this.BasePath + "\\LCD\\Font\\squ721rm.ttf");
                        this.tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#Square721 BT");
                        break;
                }

                // Unlike the multi-line path, this one does not call DetectString, so the text is
                // measured and drawn as one string.
                this.tbxBannerText_Copy.Text = this.tbxBannerText2.Text;
                SizeF sizeF = graphics1.MeasureString(this.tbxBannerText_Copy.Text, new System.Drawing.Font(privateFontCollection.Families[0], (float)this.CurrentBannerFontSize), int.MaxValue, StringFormat.GenericTypographic);
                // The width gets 200 of padding, e.g. 512.3 rounds to 512 and becomes 712. The
                // height is clamped so any value above 85, or 0 or less, becomes 85; a measured 60
                // stays 60.
                length = Convert.ToInt16(sizeF.Width);
                length += 200;
                height = Convert.ToInt16(sizeF.Height);

                if (height > 85)
                {
                    height = 85;
                }
                else if (height <= 0)
                {
                    height = 85;
                }

                this.myBitmap = new Bitmap(length, height);
                System.Drawing.RectangleF layoutRectangle = new System.Drawing.RectangleF(0.0f, 0.0f, (float)this.myBitmap.Width, (float)this.myBitmap.Height);
                System.Drawing.Graphics graphics2 = System.Drawing.Graphics.FromImage((System.Drawing.Image)this.myBitmap);
                graphics2.SmoothingMode = SmoothingMode.AntiAlias;
                graphics2.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics2.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics2.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                // A plain StringFormat with a layout rectangle centres the text in the whole
                // bitmap both ways.
                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.LineAlignment = StringAlignment.Center;

                graphics2.DrawString(this.tbxBannerText_Copy.Text, new System.Drawing.Font(privateFontCollection.Families[0], (float)this.CurrentBannerFontSize), System.Drawing.Brushes.Black, layoutRectangle, stringFormat);
                graphics2.Flush();

                // Same recolouring as the multi-line path: alpha is kept and RGB is replaced on
                // every non-transparent pixel.
                int red = this.CurrentBannerFontColorR;
                int green = this.CurrentBannerFontColorG;
                int blue = this.CurrentBannerFontColorB;

                //Drawn text replaced with selected text color 

                for (int x = 0; x < this.myBitmap.Size.Width; ++x)
                {
                    for (int y = 0; y < this.myBitmap.Size.Height; ++y)
                    {
                        Color pixel = this.myBitmap.GetPixel(x, y);
                        if (pixel.A != 0)
                            this.myBitmap.SetPixel(x, y, System.Drawing.Color.FromArgb((int)pixel.A, red, green, blue));
                    }
                }

                this.tbxBannerText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)red, (byte)green, (byte)blue));
                
                // No scaling here; the four rotations come from myBitmap, which is left turned 270
                // degrees afterwards.
                this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample.png", this.myBitmap.RawFormat);
                this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample0.png", this.myBitmap.RawFormat);
                this.myBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample90.png", this.myBitmap.RawFormat);
                this.myBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample180.png", this.myBitmap.RawFormat);
                this.myBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                this.myBitmap.Save(this.BasePath + "\\LCD\\Font\\Sample270.png", this.myBitmap.RawFormat);
                // Sample.png was saved before any rotation, so the preview shows the unrotated
                // text.
                FileStream fileStream = new FileStream(this.BasePath + "\\LCD\\Font\\Sample.png", FileMode.Open);

                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = (Stream)fileStream;
                bitmapImage.EndInit();
                this.LCD_BannerTextpreviewV.Source = (System.Windows.Media.ImageSource)bitmapImage;
                this.LCD_BannerTextpreviewH.Source = (System.Windows.Media.ImageSource)bitmapImage;
                // The previews take the exact bitmap size and are centred vertically, unlike the
                // top-aligned multi-line preview.
                this.LCD_BannerTextpreviewV.Height = (double)height;
                this.LCD_BannerTextpreviewH.Height = (double)height;
                this.LCD_BannerTextpreviewV.Width = (double)length;
                this.LCD_BannerTextpreviewH.Width = (double)length;
                this.LCD_BannerTextpreviewV.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                this.LCD_BannerTextpreviewH.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                fileStream.Close();
            }
            // Reached only after a complete render; an exception earlier leaves the flag false
            // from the start of the method.
            this.bRunTextPreview = true;
        }
        /// <summary>
        /// Splits tbxBannerText2 at its visual line starts, as laid out by the box's width and
        /// font. It returns the pieces with "\r\n" entries between lines and also appends them all
        /// to tbxBannerText_Copy. The caller must clear that box first.
        /// </summary>
        private List<string> DetectString()
        {
            List<string> stringList = new List<string>();

            // With one line the whole text is the only piece, and the copy box is set rather than
            // appended to.
            if (this.tbxBannerText2.LineCount == 1)
            {
                tbxBannerText_Copy.Text = tbxBannerText2.Text;
                stringList.Add(this.tbxBannerText2.Text);
                return stringList;
            }

            // index1 is the next line's number and index2 the character where the current piece
            // starts. Each pass cuts from index2 up to the start of line index1.
            bool flag = true;
            int index1 = 1;
            int index2 = 0;
            while (flag)
            {
                int characterIndexFromLineIndex = this.tbxBannerText2.GetCharacterIndexFromLineIndex(index1);
                int num = this.tbxBannerText2.LineCount - 1;
                string lineText = tbxBannerText2.GetLineText(index1 - 1);
                // Example: "ABCDEF" wrapped as "AB", "CD" and "EF" starts lines at 0, 2 and 4. The
                // first pass adds "AB" and "\r\n". On reaching the last line the loop adds "CD",
                // "\r\n" and "EF", giving "AB\r\nCD\r\nEF" in the copy box.
                if (index1 != num)
                {
                    stringList.Add(this.tbxBannerText2.Text.Substring(index2, characterIndexFromLineIndex - index2));
                    index2 = characterIndexFromLineIndex;
                    // A line ending with a typed line break already carries "\r\n", so a second
                    // separator is added only after lines broken by wrapping.
                    if (!lineText.Contains("\r\n"))
                    {
                        stringList.Add("\r\n");
                    }
                    
                    ++index1;
                }
                else if (index2 != characterIndexFromLineIndex)
                {
                    stringList.Add(this.tbxBannerText2.Text.Substring(index2, characterIndexFromLineIndex - index2));
                    index2 = characterIndexFromLineIndex;

                    if (!lineText.Contains("\r\n"))
                    {
                        stringList.Add("\r\n");
                    }

                    // The rest of the text after the last line start is taken as the final piece,
                    // with no separator after it. If the text ends exactly there, the next pass
                    // meets index2 equal to the line start and stops.
                    if (index2 < this.tbxBannerText2.Text.Length)
                    {
                        stringList.Add(this.tbxBannerText2.Text.Substring(index2, this.tbxBannerText2.Text.Length - index2));
                        index2 = this.tbxBannerText2.Text.Length;
                        flag = false;
                    }
                }
                else
                    flag = false;
            }
            // Appends, so the result is the pieces joined after whatever the box held on entry.
            foreach (string str in stringList)
                this.tbxBannerText_Copy.Text += str;
            return stringList;
        }
        /// <summary>
        /// The info popup is shown only while the pointer is over the info element.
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
        /// The toggle is forced to checked so a second click does not uncheck it. bInitial is false
        /// while the popup's font size is seeded, so TbxBannerText_TextChanged and other handlers
        /// that test it skip their work during seeding.
        /// </summary>
        private void LCD_Banner_tb_Font_Click(object sender, RoutedEventArgs e)
        {
            (sender as ToggleButton).IsChecked = true;
            bInitial = false;
            Popup_Menu_BannerTextType.SetFontSize();
            bInitial = true;
            Popup_Menu_BannerTextType.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// The colour popup is seeded with the current RGB without clearing bInitial, unlike the
        /// other popups.
        /// </summary>
        private void LCD_Banner_tb_Color_Click(object sender, RoutedEventArgs e)
        {
            (sender as ToggleButton).IsChecked = true;
            Popup_Menu_BannerTextColor.BannerSetColorPalette(CurrentBannerFontColorR, CurrentBannerFontColorG, CurrentBannerFontColorB);
            Popup_Menu_BannerTextColor.Visibility = Visibility.Visible;
        }
        private void LCD_Banner_tb_Lines_Click(object sender, RoutedEventArgs e)
        {
            (sender as ToggleButton).IsChecked = true;
            
            bInitial = false;

            // CurrentBannerFontLines 0 selects the multi-line button, matching the multi-line
            // upload path; any other value selects one line.
            if(CurrentBannerFontLines == 0)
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
        private void LCD_Banner_tb_Speed_Click(object sender, RoutedEventArgs e)
        {
            (sender as ToggleButton).IsChecked = true;
            bInitial = false;
            // Speed 2 selects fast and 1 selects normal; any other value, including 0 or an
            // unexpected number, selects slow.
            if(CurrentBannerFontSpeed == 2)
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
    }    
}
