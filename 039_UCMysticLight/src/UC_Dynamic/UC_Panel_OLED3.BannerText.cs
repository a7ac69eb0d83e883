/*
 * Edits the banner text, limits its length by font size, and on upload renders it into image files
 * and the panel previews. ChangeCaretPos draws a separate Border_Caret over CanvasMain; the other
 * text box handlers block copy, cut, paste and the context menu. The font, line mode, speed and
 * colour fields come from popup menus, and the popup-opening handlers lower bInitial while they
 * preset those menus. On upload the settings go to the "LCD" registry key, the text is drawn with
 * GDI+ in the chosen colour and saved in four rotations under BasePath\LCD\Font, and Sample.png
 * feeds both previews. bRunTextPreview is cleared while this runs and set again when it finishes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Microsoft.Win32;
using Point = System.Windows.Point;
using PointF = System.Drawing.PointF;
using Rectangle = System.Drawing.Rectangle;
using RectangleF = System.Drawing.RectangleF;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Panel_OLED3.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_OLED3
    {
        /// <summary>
        /// Moves and shows or hides the overlay caret so it sits on the text box's caret. The
        /// rectangle comes from the box passed in, but the bounds test always uses tbxBannerText's
        /// size.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            //----- Get textbox caret position
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // GetRectFromCharacterIndex returns Rect.Empty, whose X and Y are infinite, when
            // layout is not ready. The caret is then left where it is.
            if ((!Double.IsInfinity(Rect_Caret.X)) && (!Double.IsInfinity(Rect_Caret.Y)))
            {
                if ((GetTextBoxFocus == true) && (Border_Caret.Visibility != Visibility.Visible))
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }

                // The bounds checks below always set the visibility, so they decide the result. A
                // caret scrolled above, left of, right of or below the box is collapsed, and one
                // inside it is shown.
                if ((Rect_Caret.X < 0) || (Rect_Caret.Y < 0))
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
                else if (Rect_Caret.X > tbxBannerText.Width || Rect_Caret.Y > tbxBannerText.Height)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
                else
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }

                // The caret rectangle is relative to the text box, so the box's origin is
                // translated into CanvasMain coordinates and the offset is added to it.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), CanvasMain);
                // The caret is trimmed by 4 px at the top and bottom. A 40 px line rectangle gives
                // a 32 px caret that starts 4 px below the line top.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X,
                                                    Point_Caret.Y + Rect_Caret.Y + 4,
                                                    0, 0);
            }
        }
        /// <summary>
        /// Marking the right-button release as handled keeps the text box's context menu from
        /// opening.
        /// </summary>
        private void TbxBannerText_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Paste, copy and cut are stopped before the text box runs them. Keyboard shortcuts and
        /// menu commands therefore cannot bring in or take out text, and other commands pass
        /// through unchanged.
        /// </summary>
        private void TbxBannerText_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
            else if (e.Command == ApplicationCommands.Copy)
            {
                e.Handled = true;
            }
            else if (e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// GetTextBoxFocus records whether the box has focus. ChangeCaretPos reads it.
        /// </summary>
        private void TbxBannerText_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }
        private void TbxBannerText_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // The overlay caret is hidden as soon as focus leaves, because ChangeCaretPos only
            // runs when the selection changes.
            Border_Caret.Visibility = Visibility.Collapsed;
        }
        private void TbxBannerText_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Each caret move or selection change moves the overlay caret.
            ChangeCaretPos(sender as TextBox);
        }
        private void TbxBannerText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // bInitial gates the update so that the popup-opening handlers, which lower it while
            // presetting controls, do not set off a count refresh.
            if (bInitial == true)
            {
                // The "type here" hint shows only while the box is empty.
                tbxBannerTypeHere.Visibility = tbxBannerText.Text.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
                UpdateBannerTextCount();
            }
        }

        /// <summary>
        /// Copies the banner text into tbxBannerText2, the box that DetectString breaks into lines,
        /// then gives both boxes the same font family and size so their wrapping matches.
        /// </summary>
        public void BannerTextChangeFontFamily()
        {
            tbxBannerText2.Text = tbxBannerText.Text;
            switch (CurrentBannerFontType)
            {
                case 0:
                    //----一 CND
                    tbxBannerText2.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#ONE_CND_Fonts");
                    // Font type 0, 1 and 2 pick the three bundled families. Any other value falls
                    // to the default case, which uses the same family as type 1.
                    tbxBannerText.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#ONE_CND_Fonts");
                    // Size index 0, 1 and 2 map to 32, 48 and 64. Any other index leaves the
                    // current font size untouched.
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

                case 1:
                    //----DIN
                    tbxBannerText2.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#DINPro");
                    tbxBannerText.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#DINPro");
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
                    //----Square721
                    tbxBannerText2.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#Square721 BT");
                    tbxBannerText.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#Square721 BT");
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

                default:
                    //----DIN
                    tbxBannerText2.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#DINPro");
                    tbxBannerText.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#DINPro");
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
            // The length limit applied next is chosen from CurrentBannerFontSize, not from the
            // index used above, so the two fields need to agree before this call.
            UpdateBannerTextCount();
        }
        /// <summary>
        /// Sets the maximum length for the current font size, cuts the existing text to fit, and
        /// writes the "count / limit" label. Sizes 32, 48 and 64 allow 61, 36 and 20 characters,
        /// and any other size allows 61.
        /// </summary>
        public void UpdateBannerTextCount()
        {
            var index = 0;

            switch (CurrentBannerFontSize)
            {
                case 32:
                    // MaxLength only limits what the user types, so text that is already longer is
                    // cut by hand below.
                    tbxBannerText.MaxLength = 61;
                    if (tbxBannerText.Text.Length > 0)
                    {
                        index = tbxBannerText.Text.Length > 61 ? 61 : tbxBannerText.Text.Length;
                        // With 50 characters at size 48, index becomes 36 and the first 36
                        // characters are kept. The label then reads "36 / 36".
                        tbxBannerText.Text = tbxBannerText.Text.ToString().Substring(0, index);
                    }
                    // The label counts characters in the text, line breaks included.
                    tbkBannerCount.Text = tbxBannerText.Text.Length.ToString() + " / 61";
                    break;

                case 48:
                    tbxBannerText.MaxLength = 36;
                    if (tbxBannerText.Text.Length > 0)
                    {
                        index = tbxBannerText.Text.Length > 36 ? 36 : tbxBannerText.Text.Length;
                        tbxBannerText.Text = tbxBannerText.Text.ToString().Substring(0, index);
                    }
                    tbkBannerCount.Text = tbxBannerText.Text.Length.ToString() + " / 36";
                    break;

                case 64:
                    tbxBannerText.MaxLength = 20;
                    if (tbxBannerText.Text.Length > 0)
                    {
                        index = tbxBannerText.Text.Length > 20 ? 20 : tbxBannerText.Text.Length;
                        tbxBannerText.Text = tbxBannerText.Text.ToString().Substring(0, index);
                    }
                    tbkBannerCount.Text = tbxBannerText.Text.Length.ToString() + " / 20";
                    break;

                default:
                    tbxBannerText.MaxLength = 61;
                    if (tbxBannerText.Text.Length > 0)
                    {
                        index = tbxBannerText.Text.Length > 61 ? 61 : tbxBannerText.Text.Length;
                        tbxBannerText.Text = tbxBannerText.Text.ToString().Substring(0, index);
                    }
                    tbkBannerCount.Text = tbxBannerText.Text.Length.ToString() + " / 61";
                    break;
            }
        }
        /// <summary>
        /// Clears the preview flag and the images in both the vertical and horizontal preview
        /// controls.
        /// </summary>
        public void BannerTextStopPreview()
        {
            bRunTextPreview = false;
            LCD_BannerTextpreviewV.Source = null;
            LCD_BannerTextpreviewH.Source = null;
        }
        /// <summary>
        /// Saves the banner settings, renders the text as images in the chosen colour, writes them
        /// in four rotations, and shows the result in both previews.
        /// </summary>
        private void Button_BannerUpload_Click(object sender, RoutedEventArgs e)
        {
            // An empty banner is stored and rendered as a single space, so the saved text and the
            // measured string are never empty.
            if (tbxBannerText.Text == "")
            {
                tbxBannerText.Text = " ";   
            }

            // The preview flag stays false until the new files are written and loaded, and it is
            // set again at the very end.
            bRunTextPreview = false;
            Thread.Sleep(10);
            // tbxBannerText2 is refreshed here because DetectString and the one-line path read
            // their text from it.
            tbxBannerText2.Text = tbxBannerText.Text;

            //----Save settings
            MainData.SetRegKey("LCD", "Banner Text", tbxBannerText.Text, RegistryValueKind.String);
            // Every setting is written as a string value under the "LCD" key next to the banner
            // text.
            MainData.SetRegKey("LCD", "CurrentBannerFontSizeIndex", CurrentBannerFontSizeIndex, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontSize", CurrentBannerFontSize, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontType", CurrentBannerFontType, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontLines", CurrentBannerFontLines, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontSpeed", CurrentBannerFontSpeed, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontColorR", CurrentBannerFontColorR, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontColorG", CurrentBannerFontColorG, RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentBannerFontColorB", CurrentBannerFontColorB, RegistryValueKind.String);


            // CurrentBannerFontLines equal to 0 selects the multi-line layout, and any other value
            // selects one line.
            if (CurrentBannerFontLines == 0)    //----Multi-Lines
            {
                tbxBannerText_Copy.Text = "";
                var iFontHeight = 0;
                var iFontWidth = 0;

                var memStr = new MemoryStream();
                var encoderBmp = new BmpBitmapEncoder();
                var previewImg = new System.Windows.Controls.Image();
                // Directions 1 and 3 size the horizontal preview (470 wide, at least 282 high).
                // Every other direction sizes the vertical one (282 wide, at least 470 high). Each
                // canvas copies the margins of its matching LCD preview.
                switch (Panel_DirectionSetting.CurrentDirection)
                {
                    case 1:
                    case 3:
                        // The 396 by 470 bitmap is only a surface to measure text on, and 396 is
                        // also the width cap used when scaling below.
                        myBitmap_Pre = new System.Drawing.Bitmap(396, 470);
                        iFontWidth = 396;
                        LCD_BannerTextpreviewH.Width = 470;
                        LCD_BannerTextpreviewH.MinHeight = 282;
                        LCD_BannerTextpreviewH.HorizontalAlignment = HorizontalAlignment.Center;
                        canLCD_BannerTextpreviewH.Width = 470;
                        canLCD_BannerTextpreviewH.MinHeight = 282;
                        canLCD_BannerTextpreviewH.Margin = new Thickness(LCD_previewH.Margin.Left,
                                                                         LCD_previewH.Margin.Top,
                                                                         LCD_previewH.Margin.Right,
                                                                         LCD_previewH.Margin.Bottom);
                        break;

                    default:
                        myBitmap_Pre = new System.Drawing.Bitmap(396, 470);
                        iFontWidth = 396;
                        LCD_BannerTextpreviewV.Width = 282;
                        LCD_BannerTextpreviewV.MinHeight = 470;
                        canLCD_BannerTextpreviewV.Width = 282;
                        canLCD_BannerTextpreviewV.MinHeight = 470;
                        canLCD_BannerTextpreviewV.Margin = new Thickness(LCD_previewV.Margin.Left,
                                                                         LCD_previewV.Margin.Top,
                                                                         LCD_previewV.Margin.Right,
                                                                         LCD_previewV.Margin.Bottom);
                        break;
                }
                // g is used only for MeasureString, so the measurement uses GDI+ metrics for the
                // same private font that is drawn later.
                var g = Graphics.FromImage(myBitmap_Pre);

                // GDI+ loads the matching font file from BasePath, while the WPF copy box gets the
                // same family from the packed resources. Families[0] below assumes the file added
                // exactly one family.
                var myFontCollection = new System.Drawing.Text.PrivateFontCollection();
                switch (CurrentBannerFontType)
                {
                    case 0:
                        //----ONE CND
                        myFontCollection.AddFontFile(BasePath + "\\LCD\\Font\\ONE_CND_Fonts-Regular.ttf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#ONE_CND_Fonts");
                        break;

                    case 1:
                        //----DIN
                        myFontCollection.AddFontFile(BasePath + "\\LCD\\Font\\DINPro.otf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#DINPro");
                        break;

                    case 2:
                        //----Square721
                        myFontCollection.AddFontFile(BasePath + "\\LCD\\Font\\squ721rm.ttf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#Square721 BT");
                        break;

                    default:
                        //----DIN
                        myFontCollection.AddFontFile(BasePath + "\\LCD\\Font\\DINPro.otf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#DINPro");
                        break;
                }

                var listDetectString = new List<String>();
                // DetectString returns the wrapped lines of tbxBannerText2 with separate "\r\n"
                // entries, and it also fills tbxBannerText_Copy with the joined text.
                listDetectString = DetectString();

                // sizeFont measures the whole joined text, and its width sets the bitmap width.
                var sizeFont = g.MeasureString(tbxBannerText_Copy.Text,
                                               new System.Drawing.Font(myFontCollection.Families[0], CurrentBannerFontSize),
                                               int.MaxValue,
                                               System.Drawing.StringFormat.GenericTypographic);

                // sizeFont2 measures only the first entry, and its height sets the vertical step
                // between drawn entries.
                var sizeFont2 = g.MeasureString(listDetectString[0],
                                               new System.Drawing.Font(myFontCollection.Families[0], CurrentBannerFontSize),
                                               int.MaxValue,
                                               System.Drawing.StringFormat.GenericTypographic);

                iFontHeight = Convert.ToInt16(sizeFont.Height);
                iFontHeight += 20;
                iFontHeight = 470;
                // Convert.ToInt16 rounds the float width and throws OverflowException above 32767.
                // The 60 px added next leaves room on both sides of the centred lines.
                iFontWidth = Convert.ToInt16(sizeFont.Width);
                iFontWidth += 60;

                // A new Bitmap defaults to 32-bit ARGB and starts fully transparent, which the
                // colour pass below depends on.
                myBitmap = new Bitmap(iFontWidth, iFontHeight);
                var rect = new RectangleF(0f, 0f, myBitmap.Width, myBitmap.Height);
                var draw = Graphics.FromImage(this.myBitmap);
                draw.SmoothingMode = SmoothingMode.AntiAlias;
                draw.InterpolationMode = InterpolationMode.HighQualityBicubic;
                draw.PixelOffsetMode = PixelOffsetMode.HighQuality;
                draw.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                // Centre alignment on both axes makes each DrawString point below the centre of
                // its text, not its top-left corner.
                var stringFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic) { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                // Entries are spaced by (15 + sizeFont2.Height / 4) times (i + 1). With a
                // first-line height of 40 the step is 25, so entries centre at 25, 50, 75 and so
                // on.
                for (int i = 0; i < listDetectString.Count; i++)
                {
                    // An entry that holds only "\r\n" draws no glyphs but still takes a step. A
                    // soft-wrapped line therefore uses two steps, while a line ending in a typed
                    // break carries the break inside its own entry and uses one.
                    draw.DrawString(listDetectString[i], new System.Drawing.Font(myFontCollection.Families[0], CurrentBannerFontSize), System.Drawing.Brushes.Black, iFontWidth / 2, (15 + sizeFont2.Height / 4) * (i + 1), stringFormat);
                }
                //----Set font color
                draw.Flush();

                var iColorR = CurrentBannerFontColorR;
                var iColorG = CurrentBannerFontColorG;
                var iColorB = CurrentBannerFontColorB;
                // Text is drawn in black and then recoloured pixel by pixel. Every pixel with any
                // alpha gets the chosen RGB and keeps its alpha, so anti-aliased edges stay
                // smooth; (128,0,0,0) becomes (128,R,G,B).
                for (var x = 0; x < myBitmap.Size.Width; x++)
                {
                    for (var y = 0; y < myBitmap.Size.Height; y++)
                    {
                        var pixelColor = myBitmap.GetPixel(x, y);
                        if (pixelColor.A != 0)
                        {
                            myBitmap.SetPixel(x, y, System.Drawing.Color.FromArgb(pixelColor.A, iColorR, iColorG, iColorB));
                        }
                    }
                }
                // The WPF copy box uses the same colour as the rendered image.
                tbxBannerText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)iColorR, (byte)iColorG, (byte)iColorB));

                // Bitmaps wider than 396 px are scaled down to 396 wide with the same aspect ratio
                // before saving. A width of 792 gives a factor of 0.5 and a height of 470 × 0.5 =
                // 235.
                if (iFontWidth > 396)
                {
                    double dResize = (double)396 / (double)iFontWidth;
                    int resizeWidth = 396;
                    int resizeHeight = (int)((double)iFontHeight * dResize);
                    Bitmap bmpResize = new Bitmap(myBitmap, resizeWidth, resizeHeight);

                    // Only the scaled copy is saved in this branch. Sample.png and Sample0.png are
                    // unrotated, and each Rotate90FlipNone turns the image 90° clockwise from the
                    // last one, giving Sample90, Sample180 and Sample270.
                    bmpResize.Save(BasePath + "\\LCD\\Font\\Sample.png", bmpResize.RawFormat);
                    bmpResize.Save(BasePath + "\\LCD\\Font\\Sample0.png", bmpResize.RawFormat);
                    bmpResize.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    bmpResize.Save(BasePath + "\\LCD\\Font\\Sample90.png", bmpResize.RawFormat);
                    bmpResize.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    bmpResize.Save(BasePath + "\\LCD\\Font\\Sample180.png", bmpResize.RawFormat);
                    bmpResize.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    bmpResize.Save(BasePath + "\\LCD\\Font\\Sample270.png", bmpResize.RawFormat);
                }
                else
                {
                    myBitmap.Save(BasePath + "\\LCD\\Font\\Sample.png", myBitmap.RawFormat);
                    myBitmap.Save(BasePath + "\\LCD\\Font\\Sample0.png", myBitmap.RawFormat);
                    myBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    myBitmap.Save(BasePath + "\\LCD\\Font\\Sample90.png", myBitmap.RawFormat);
                    myBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    myBitmap.Save(BasePath + "\\LCD\\Font\\Sample180.png", myBitmap.RawFormat);
                    myBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    myBitmap.Save(BasePath + "\\LCD\\Font\\Sample270.png", myBitmap.RawFormat);
                }

                // Sample.png, the unrotated image, feeds both previews.
                var filStr = new FileStream(BasePath + "\\LCD\\Font\\Sample.png", FileMode.Open);
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad makes EndInit read the whole file into memory, so the stream can be
                // closed afterwards without losing the image and the file is not left open.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = filStr;
                image.EndInit();

                LCD_BannerTextpreviewV.VerticalAlignment = VerticalAlignment.Top;
                LCD_BannerTextpreviewH.VerticalAlignment = VerticalAlignment.Top;

                // Both previews take the unscaled bitmap height even when a scaled copy was saved.
                LCD_BannerTextpreviewV.Height = iFontHeight;
                LCD_BannerTextpreviewH.Height = iFontHeight;

                LCD_BannerTextpreviewV.Source = image;
                LCD_BannerTextpreviewH.Source = image;

                // Closing here releases the file so the next upload can overwrite it.
                filStr.Close();
            }
            else    //----One Line
            {
                tbxBannerText_Copy.Text = "";
                var iFontHeight = 0;
                var iFontWidth = 0;

                var memStr = new MemoryStream();
                var encoderBmp = new BmpBitmapEncoder();
                var previewImg = new System.Windows.Controls.Image();
                // The one-line layout uses the same direction split as above. Here the horizontal
                // preview keeps only a 10 px minimum height and is left-aligned.
                switch (Panel_DirectionSetting.CurrentDirection)
                {
                    case 1:
                    case 3:
                        // The measuring surface is 470 by 282 for directions 1 and 3 and 282 by
                        // 470 otherwise. Its size does not limit the measurement, because the
                        // width passed to MeasureString is int.MaxValue.
                        myBitmap_Pre = new System.Drawing.Bitmap(470, 282);
                        iFontWidth = 470;
                        LCD_BannerTextpreviewH.Width = 470;
                        LCD_BannerTextpreviewH.MinHeight = 10;
                        LCD_BannerTextpreviewH.HorizontalAlignment = HorizontalAlignment.Left;
                        canLCD_BannerTextpreviewH.Width = 470;
                        canLCD_BannerTextpreviewH.MinHeight = 282;
                        canLCD_BannerTextpreviewH.Margin = new Thickness(LCD_previewH.Margin.Left,
                                                                         LCD_previewH.Margin.Top,
                                                                         LCD_previewH.Margin.Right,
                                                                         LCD_previewH.Margin.Bottom);
                        break;

                    default:
                        myBitmap_Pre = new System.Drawing.Bitmap(282, 470);
                        iFontWidth = 282;
                        LCD_BannerTextpreviewV.Width = 282;
                        LCD_BannerTextpreviewV.MinHeight = 470;
                        canLCD_BannerTextpreviewV.Width = 282;
                        canLCD_BannerTextpreviewV.MinHeight = 470;
                        canLCD_BannerTextpreviewV.Margin = new Thickness(LCD_previewV.Margin.Left,
                                                                         LCD_previewV.Margin.Top,
                                                                         LCD_previewV.Margin.Right,
                                                                         LCD_previewV.Margin.Bottom);
                        break;
                }
                var g = Graphics.FromImage(myBitmap_Pre);

                var myFontCollection = new System.Drawing.Text.PrivateFontCollection();
                switch (CurrentBannerFontType)
                {
                    case 0:
                        //----ONE CND
                        myFontCollection.AddFontFile(BasePath + "\\LCD\\Font\\ONE_CND_Fonts-Regular.ttf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#ONE_CND_Fonts");
                        break;

                    case 1:
                        //----DIN
                        myFontCollection.AddFontFile(BasePath + "\\LCD\\Font\\DINPro.otf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#DINPro");
                        break;

                    case 2:
                        //----Square721
                        myFontCollection.AddFontFile(BasePath + "\\LCD\\Font\\squ721rm.ttf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#Square721 BT");
                        break;

                    default:
                        //----DIN
                        myFontCollection.AddFontFile(BasePath + "\\LCD\\Font\\DINPro.otf");
                        tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#DINPro");
                        break;
                }
                // The whole text of tbxBannerText2 is drawn as one string. No line breaking is
                // done on this path.
                tbxBannerText_Copy.Text = tbxBannerText2.Text;
                var sizeFont = g.MeasureString(tbxBannerText_Copy.Text,
                                               new System.Drawing.Font(myFontCollection.Families[0], CurrentBannerFontSize),
                                               int.MaxValue,
                                               System.Drawing.StringFormat.GenericTypographic);
                // 200 px of width is added around the measured text, so a 300 px string gives a
                // 500 px bitmap.
                iFontWidth = Convert.ToInt16(sizeFont.Width);
                iFontWidth += 200;
                iFontHeight = Convert.ToInt16(sizeFont.Height);
                // The height is capped at 85, and a zero or negative result also becomes 85. A
                // measured 120 becomes 85, while 58.7 rounds to 59 and is kept.
                if (iFontHeight > 85)
                {
                    iFontHeight = 85;
                }
                else if (iFontHeight <= 0)
                {
                    iFontHeight = 85;
                }

                myBitmap = new Bitmap(iFontWidth, iFontHeight);
                var rect = new RectangleF(0f, 0f, myBitmap.Width, myBitmap.Height);
                var draw = Graphics.FromImage(this.myBitmap);
                draw.SmoothingMode = SmoothingMode.AntiAlias;
                draw.InterpolationMode = InterpolationMode.HighQualityBicubic;
                draw.PixelOffsetMode = PixelOffsetMode.HighQuality;
                draw.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                // The text is centred in the full bitmap rectangle. This path uses the default
                // StringFormat, not the typographic one used for multi-line text.
                var stringFormat = new System.Drawing.StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                draw.DrawString(tbxBannerText_Copy.Text, new System.Drawing.Font(myFontCollection.Families[0], CurrentBannerFontSize), System.Drawing.Brushes.Black, rect, stringFormat);
                //----Set font color
                draw.Flush();

                var iColorR = CurrentBannerFontColorR;
                var iColorG = CurrentBannerFontColorG;
                var iColorB = CurrentBannerFontColorB;
                // The colour pass keeps each pixel's alpha and swaps in the chosen RGB, as in the
                // multi-line path.
                for (var x = 0; x < myBitmap.Size.Width; x++)
                {
                    for (var y = 0; y < myBitmap.Size.Height; y++)
                    {
                        var pixelColor = myBitmap.GetPixel(x, y);
                        if (pixelColor.A != 0)
                        {
                            myBitmap.SetPixel(x, y, System.Drawing.Color.FromArgb(pixelColor.A, iColorR, iColorG, iColorB));
                        }
                    }
                }
                tbxBannerText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)iColorR, (byte)iColorG, (byte)iColorB));
                // One-line images are never scaled. The four files are saved the same way, each
                // 90° clockwise from the last.
                myBitmap.Save(BasePath + "\\LCD\\Font\\Sample.png", myBitmap.RawFormat);
                myBitmap.Save(BasePath + "\\LCD\\Font\\Sample0.png", myBitmap.RawFormat);
                myBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                myBitmap.Save(BasePath + "\\LCD\\Font\\Sample90.png", myBitmap.RawFormat);
                myBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                myBitmap.Save(BasePath + "\\LCD\\Font\\Sample180.png", myBitmap.RawFormat);
                myBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                myBitmap.Save(BasePath + "\\LCD\\Font\\Sample270.png", myBitmap.RawFormat);

                var filStr = new FileStream(BasePath + "\\LCD\\Font\\Sample.png", FileMode.Open);
                var image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = filStr;
                image.EndInit();

                // One-line previews are centred vertically and sized exactly to the bitmap.
                LCD_BannerTextpreviewV.VerticalAlignment = VerticalAlignment.Center;
                LCD_BannerTextpreviewH.VerticalAlignment = VerticalAlignment.Center;

                LCD_BannerTextpreviewV.Height = iFontHeight;
                LCD_BannerTextpreviewH.Height = iFontHeight;
                LCD_BannerTextpreviewV.Width = iFontWidth;
                LCD_BannerTextpreviewH.Width = iFontWidth;

                LCD_BannerTextpreviewV.Source = image;
                LCD_BannerTextpreviewH.Source = image;

                filStr.Close();
            }
            // The preview flag is set only after both previews hold the new image.
            bRunTextPreview = true;
        }

        /// <summary>
        /// Breaks tbxBannerText2's text into its displayed lines. A "\r\n" entry is added after
        /// each soft-wrapped line, and the joined result is written to tbxBannerText_Copy.
        /// </summary>
        private List<String> DetectString()
        {
            var finalString = new List<String>();
            // Single-line text is returned as one entry, and tbxBannerText_Copy is replaced with
            // it.
            if (tbxBannerText2.LineCount == 1)
            {
                tbxBannerText_Copy.Text = tbxBannerText2.Text;
                finalString.Add(tbxBannerText2.Text);
                return finalString;
            }

            var boolNextLine = true;
            var idx = 1;    //----目前Line
            int StrPos = 0; //----擷取字串==ING (抓段落英文)

            while (boolNextLine == true)
            {
                // The first character index of line idx is also where line idx - 1 ends, so the
                // substring from StrPos to that index is exactly line idx - 1.
                var idx_ending = tbxBannerText2.GetCharacterIndexFromLineIndex(idx);
                // LineCount here is the index of the last line. Reaching it switches to the branch
                // that takes the final two lines.
                var LineCount = tbxBannerText2.LineCount - 1;
                string LineTxt = tbxBannerText2.GetLineText(idx - 1);

                // Wrapped lines "AAAA", "BBBB", "CC" give the entries AAAA, \r\n, BBBB, \r\n, CC.
                // The text copied to tbxBannerText_Copy is then "AAAA\r\nBBBB\r\nCC".
                if (idx != LineCount) //----還不到總行數
                {
                    finalString.Add(tbxBannerText2.Text.Substring(StrPos, idx_ending - StrPos));
                    StrPos = idx_ending;
                    // A line that ends in a typed "\r\n" already carries it in its substring. Only
                    // soft-wrapped lines get an extra break entry.
                    if (!LineTxt.Contains("\r\n"))
                    {
                        finalString.Add("\r\n");
                    }
                    idx++;
                }
                else   //----抓到總行數前一行，處理這行結束後，將剩餘全部字串
                {
                    // This branch adds the second-to-last line, its break if needed, and then
                    // everything left as the final entry. If StrPos already equals the line start,
                    // the loop ends.
                    if (StrPos != idx_ending)
                    {
                        finalString.Add(tbxBannerText2.Text.Substring(StrPos, idx_ending - StrPos));
                        StrPos = idx_ending;
                        if (!LineTxt.Contains("\r\n"))
                        {
                            finalString.Add("\r\n");
                        }
                        // Any remaining text, up to the end of the string, is added as the final
                        // entry and ends the loop.
                        if (StrPos < tbxBannerText2.Text.Length)//----抓最後一行字串
                        {
                            finalString.Add(tbxBannerText2.Text.Substring(StrPos, tbxBannerText2.Text.Length - StrPos));
                            StrPos = tbxBannerText2.Text.Length;
                            boolNextLine = false;
                        }
                    }
                    else
                    {
                        boolNextLine = false;
                    }
                }
            }
            // tbxBannerText_Copy is not cleared here. The upload handler empties it before this is
            // called.
            foreach (string s in finalString)
            {
                tbxBannerText_Copy.Text += s;
            }
            return finalString;
        }

        /// <summary>
        /// The info popup stays visible only while the pointer is over the info element.
        /// </summary>
        private void LCD_Banner_Text_Info_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Popup_Menu_BannerTextInfo.Visibility = Visibility.Visible;
        }
        private void LCD_Banner_Text_Info_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Popup_Menu_BannerTextInfo.Visibility = Visibility.Collapsed;
        }

		/// <summary>
		/// The toggle stays checked while its popup is open. bInitial is lowered around SetFontSize
		/// so handlers gated on it do not respond while the menu is preset.
		/// </summary>
		private void LCD_Banner_tb_Font_Click(object sender, RoutedEventArgs e)
        {
            (sender as ToggleButton).IsChecked = true;
            bInitial = false;
            Popup_Menu_BannerTextType.SetFontSize();
            bInitial = true;
            Popup_Menu_BannerTextType.Visibility = Visibility.Visible;
        }
        private void LCD_Banner_tb_Color_Click(object sender, RoutedEventArgs e)
        {
            (sender as ToggleButton).IsChecked = true;
            // The colour palette opens already set to the current RGB values.
            Popup_Menu_BannerTextColor.BannerSetColorPalette(CurrentBannerFontColorR, CurrentBannerFontColorG, CurrentBannerFontColorB);
            Popup_Menu_BannerTextColor.Visibility = Visibility.Visible;
        }
        private void LCD_Banner_tb_Lines_Click(object sender, RoutedEventArgs e)
        {
            (sender as ToggleButton).IsChecked = true;
            bInitial = false;
            // Line mode 0 checks the multi-line button and any other value checks the one-line
            // button, matching the split in the upload handler.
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
        private void LCD_Banner_tb_Speed_Click(object sender, RoutedEventArgs e)
        {
            (sender as ToggleButton).IsChecked = true;
            bInitial = false;
            // Speed 2 checks fast and 1 checks normal. Any other value, including 0, checks slow.
            if (CurrentBannerFontSpeed == 2)
			{
                Popup_Menu_BannerTextSpeed.Button_BannerSpeedFast.IsChecked = true;
            }
            else if (CurrentBannerFontSpeed ==1)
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
