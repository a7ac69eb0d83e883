/*
 * Builds and shows the scrolling-text banner preview for the LCD, and fills the LCD preview area
 * with built-in or user banner images and animations. The upload handler saves the banner settings
 * to the registry. It then draws the text with GDI+ into a bitmap, recolors it, and writes it to
 * Sample.png. It reads that file back into a WPF image shared by the vertical and horizontal
 * previews, and sets bRunTextPreview again only once the new image is in place. DetectString turns
 * the soft wraps of tbxBannerText2 into hard breaks in tbxBannerText_Copy, so the GDI+ drawing
 * breaks lines where the WPF box did. The toggle-button handlers open popups after syncing them to
 * the current settings, with bInitial cleared during the sync.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using FontFamily = System.Windows.Media.FontFamily;
using Color = System.Windows.Media.Color;
namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow_X.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow_X : UserControl
    {
        #region BannerText (新功能)
        //Banner Text (新功能)
        public void BannerTextChangeFontFamily()
        {
            // Copies the edited text into the second box first, so both boxes show the same text
            // in the same font. CurrentBannerFontType 0 and 2 pick their own faces, and every
            // other value, 1 included, falls to DINPro. The size index then picks one of three
            // sizes, for example type 2 with index 1 gives 30. An index outside 0–2 keeps the
            // current FontSize.
            tbxBannerText2.Text = tbxBannerText.Text;
            switch (CurrentBannerFontType)
            {
                case 0:
                    // Loads the face from the Font folder embedded in the UC_Coreliquid assembly;
                    // the family name after "#" must match the font's internal name.
                    tbxBannerText2.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
                    tbxBannerText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
                    switch (CurrentBannerFontSizeIndex)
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
                case 2:
                    tbxBannerText2.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
                    tbxBannerText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
                    // This case and the default read the size index through
                    // MainData.main_window_x, while case 0 reads it from this instance.
                    switch (MainData.main_window_x.CurrentBannerFontSizeIndex)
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
                default:
                    tbxBannerText2.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
                    tbxBannerText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
                    switch (MainData.main_window_x.CurrentBannerFontSizeIndex)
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
        /// Clears the preview flag and both preview sources, so both previews are empty until the
        /// next upload rebuilds the image.
        /// </summary>
        public void BannerTextStopPreview()
        {
            bRunTextPreview = false;
            LCD_BannerTextpreviewV.Source = null;
            LCD_BannerTextpreviewH.Source = null;
        }

        private void Button_BannerUpload_Click(object sender, RoutedEventArgs e)
        {
            // Turns an empty text into one space, so the text that is stored, measured and drawn
            // below is never empty.
            if (tbxBannerText.Text == "")
                tbxBannerText.Text = " ";
            // Clears the preview flag and pauses the UI thread for 10 ms before rebuilding the
            // image; the flag is set true again at the end of this method.
            bRunTextPreview = false;
            System.Threading.Thread.Sleep(10);
            tbxBannerText2.Text = tbxBannerText.Text;

            // Saves every banner setting under the same LCD registry key as a string value,
            // whatever its type in memory.
            MainData.SetRegKey(@"Component\Coreliquid\LCD", "Banner Text", tbxBannerText.Text, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey(@"Component\Coreliquid\LCD", "CurrentBannerFontSizeIndex", CurrentBannerFontSizeIndex, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey(@"Component\Coreliquid\LCD", "CurrentBannerFontSize", CurrentBannerFontSize, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey(@"Component\Coreliquid\LCD", "CurrentBannerFontType", CurrentBannerFontType, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey(@"Component\Coreliquid\LCD", "CurrentBannerFontLines", CurrentBannerFontLines, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey(@"Component\Coreliquid\LCD", "CurrentBannerFontSpeed", CurrentBannerFontSpeed, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey(@"Component\Coreliquid\LCD", "CurrentBannerFontColorR", CurrentBannerFontColorR, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey(@"Component\Coreliquid\LCD", "CurrentBannerFontColorG", CurrentBannerFontColorG, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey(@"Component\Coreliquid\LCD", "CurrentBannerFontColorB", CurrentBannerFontColorB, Microsoft.Win32.RegistryValueKind.String);

            // A lines value of 0 is the multi-line mode, which matches LCD_Banner_tb_Lines_Click
            // checking the multi-line button for 0. Any other value is the single-line mode
            // handled in the else branch.
            if (CurrentBannerFontLines == 0)
            {
                // DetectString appends to this box, so it must be cleared before that call.
                tbxBannerText_Copy.Text = "";
                int imgWidth = 0, imgHeight = 0;

                // Directions 1 and 3 use the 218×152 landscape screen, and every other direction
                // uses the 184×222 portrait screen. The image is one screen wide and its height is
                // measured below.
                switch (Panel_DirectionSetting.CurrentDirection)
                {
                    case 1: 
                    case 3:
						// myBitmap_Pre is only a drawing surface for the Graphics that measures
						// the text; nothing is drawn onto it.
						myBitmap_Pre = new System.Drawing.Bitmap(218, 152);
                        imgWidth = 218;
                        tbxBannerText_Copy.Width = 218;
                        tbxBannerText_Copy.Height = 152;
                        LCD_BannerTextpreviewH.Width = 218;
                        LCD_BannerTextpreviewH.MinHeight = 152;
                        canLCD_BannerTextpreviewH.Width = 218;
                        canLCD_BannerTextpreviewH.MinHeight = 152;
                        // Aligns the text preview canvas with the regular landscape preview image
                        // so the two overlap.
                        canLCD_BannerTextpreviewH.Margin = new Thickness(LCD_previewH.Margin.Left, LCD_previewH.Margin.Top, LCD_previewH.Margin.Right, LCD_previewH.Margin.Bottom);
                        break;
                    default: //0,2
						myBitmap_Pre = new System.Drawing.Bitmap(184, 222);
                        imgWidth = 184;
                        tbxBannerText_Copy.Width = 184;
                        tbxBannerText_Copy.Height = 222;
                        LCD_BannerTextpreviewV.Width = 184;
                        LCD_BannerTextpreviewV.MinHeight = 222;
                        canLCD_BannerTextpreviewV.Width = 184;
                        canLCD_BannerTextpreviewV.MinHeight = 222;
                        canLCD_BannerTextpreviewV.Margin = new Thickness(LCD_previewV.Margin.Left, LCD_previewV.Margin.Top, LCD_previewV.Margin.Right, LCD_previewV.Margin.Bottom);
                        break;
                }

                Graphics g = Graphics.FromImage(myBitmap_Pre);
                // GDI+ cannot use WPF pack resources, so the same face is loaded from its file on
                // disk into a private collection. Families[0] below is that face.
                PrivateFontCollection pfc = new PrivateFontCollection();
                switch (CurrentBannerFontType)
                {
                    case 0: 
                        pfc.AddFontFile(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\ONE_CND_Fonts-Regular.ttf"); 
                        tbxBannerText_Copy.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts"); 
                        break;
                    case 2: 
                        pfc.AddFontFile(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\squ721rm.ttf"); 
                        tbxBannerText_Copy.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT"); 
                        break;
                    default: 
                        pfc.AddFontFile(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\DINPro.otf"); 
                        tbxBannerText_Copy.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro"); 
                        break;
                }

                // Fills tbxBannerText_Copy with the text, with a hard break at each place where
                // tbxBannerText2 wrapped.
                DetectString();
                // A layout width of int.MaxValue stops GDI+ from wrapping, so the height depends
                // only on the breaks DetectString inserted.
                SizeF sftSize = g.MeasureString(tbxBannerText_Copy.Text, new System.Drawing.Font(pfc.Families[0], CurrentBannerFontSize), int.MaxValue, StringFormat.GenericTypographic);
                // Convert.ToInt16 rounds to the nearest whole number, so a measured height of 87.6
                // gives 88 pixels; a height above 32767 would throw OverflowException.
                imgHeight = Convert.ToInt16(sftSize.Height);
                myBitmap = new System.Drawing.Bitmap(imgWidth, imgHeight);
                RectangleF rf = new RectangleF(0, 0, myBitmap.Width, myBitmap.Height);
                Graphics g2 = Graphics.FromImage(myBitmap);
                g2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g2.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.LineAlignment = StringAlignment.Center;
                // The text is drawn in black and centered both ways on a transparent bitmap. Only
                // the alpha of each pixel matters, because the loop below replaces every color.
                g2.DrawString(tbxBannerText_Copy.Text, new System.Drawing.Font(pfc.Families[0], CurrentBannerFontSize), System.Drawing.Brushes.Black, rf, stringFormat);
                g2.Flush();
                int R = CurrentBannerFontColorR;
                int G = CurrentBannerFontColorG;
                int B = CurrentBannerFontColorB;
                // Each pixel with any coverage gets the chosen RGB and keeps its own alpha, so
                // anti-aliased edges stay soft. For example, a half-covered pixel with alpha 128
                // becomes (128, R, G, B), and fully transparent pixels stay empty. For a 184×88
                // image this is 16,192 GetPixel calls.
                for (int x = 0; x < myBitmap.Size.Width; x++)
                {
                    for (int y = 0; y < myBitmap.Size.Height; y++)
                    {
                        var col = myBitmap.GetPixel(x, y);
                        if (col.A != 0)
                        {
                            myBitmap.SetPixel(x, y, System.Drawing.Color.FromArgb(col.A, R, G, B));
                        }
                    }
                }
                tbxBannerText_Copy.Foreground = new SolidColorBrush(Color.FromRgb((byte)R, (byte)G, (byte)B));
                // Sample.png is overwritten on every upload and then read back as the preview
                // source.
                myBitmap.Save(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\Sample.png", myBitmap.RawFormat);
                var imgFile = new FileStream(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\Sample.png", FileMode.Open);
                // Create image source.
                var imgSrc = new BitmapImage();
                imgSrc.BeginInit();
                // OnLoad decodes the whole file during EndInit, which lets the stream be closed
                // below and leaves Sample.png unlocked for the next save.
                imgSrc.CacheOption = BitmapCacheOption.OnLoad;
                imgSrc.StreamSource = imgFile;
                imgSrc.EndInit();
                // Assign it to Image control.
                LCD_BannerTextpreviewV.Source = imgSrc;
                LCD_BannerTextpreviewH.Source = imgSrc;
                LCD_BannerTextpreviewV.Height = imgHeight;
                LCD_BannerTextpreviewH.Height = imgHeight;
                // In multi-line mode the image is pinned to the top of the preview, and its height
                // is the measured text height.
                LCD_BannerTextpreviewV.VerticalAlignment = VerticalAlignment.Top;
                LCD_BannerTextpreviewH.VerticalAlignment = VerticalAlignment.Top;
                imgFile.Close();
            }
            else
            {
                tbxBannerText_Copy.Text = "";
                int imgWidth = 0, imgHeight = 0;

                switch (Panel_DirectionSetting.CurrentDirection)
                {
                    case 1: 
                    case 3:
						// In single-line mode the image starts two screens wide (436 or 368),
						// while the text box and canvas stay one screen wide. The measured text
						// width is then added to the image width.
						myBitmap_Pre = new System.Drawing.Bitmap(436, 152);
                        imgWidth = 436;
                        tbxBannerText_Copy.Width = 218;
                        tbxBannerText_Copy.Height = 152;
                        LCD_BannerTextpreviewH.Width = 436;
                        // Set to 10 here, unlike the 152 of the multi-line branch.
                        LCD_BannerTextpreviewH.MinHeight = 10;
                        canLCD_BannerTextpreviewH.Width = 218;
                        canLCD_BannerTextpreviewH.MinHeight = 152;
                        canLCD_BannerTextpreviewH.Margin = new Thickness(LCD_previewH.Margin.Left, LCD_previewH.Margin.Top, LCD_previewH.Margin.Right, LCD_previewH.Margin.Bottom);
                        break;
                    default: //0,2
						myBitmap_Pre = new System.Drawing.Bitmap(368, 222);
                        imgWidth = 368;
                        tbxBannerText_Copy.Width = 184;
                        tbxBannerText_Copy.Height = 222;
                        LCD_BannerTextpreviewV.Width = 368;
                        LCD_BannerTextpreviewV.MinHeight = 222;
                        canLCD_BannerTextpreviewV.Width = 184;
                        canLCD_BannerTextpreviewV.MinHeight = 222;
                        canLCD_BannerTextpreviewV.Margin = new Thickness(LCD_previewV.Margin.Left, LCD_previewV.Margin.Top, LCD_previewV.Margin.Right, LCD_previewV.Margin.Bottom);
                        break;
                }                
                
                Graphics g = Graphics.FromImage(myBitmap_Pre);
                PrivateFontCollection pfc = new PrivateFontCollection();
                switch (CurrentBannerFontType)
                {
                    case 0: 
                        pfc.AddFontFile(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\ONE_CND_Fonts-Regular.ttf"); 
                        tbxBannerText_Copy.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts"); 
                        break;
                    case 2: 
                        pfc.AddFontFile(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\squ721rm.ttf"); 
                        tbxBannerText_Copy.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT"); 
                        break;
                    default: 
                        pfc.AddFontFile(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\DINPro.otf"); 
                        tbxBannerText_Copy.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro"); 
                        break;
                }
                // DetectString is not used here: the text is copied as typed, with no added
                // breaks, and measured on one line.
                tbxBannerText_Copy.Text = tbxBannerText2.Text;
                SizeF sftSize = g.MeasureString(tbxBannerText_Copy.Text, new System.Drawing.Font(pfc.Families[0], CurrentBannerFontSize), int.MaxValue, StringFormat.GenericTypographic);
                // The text is centered in a width of two screens plus its own width, which leaves
                // exactly one screen of empty space on each side. For example, landscape text 300
                // pixels wide gives 436 + 300 = 736, and (736 − 300) / 2 = 218 blank pixels on
                // each side.
                imgWidth = imgWidth + Convert.ToInt16(sftSize.Width);
                imgHeight = Convert.ToInt16(sftSize.Height);
                myBitmap = new System.Drawing.Bitmap(imgWidth, imgHeight);
                RectangleF rf = new RectangleF(0, 0, myBitmap.Width, myBitmap.Height);
                Graphics g2 = Graphics.FromImage(myBitmap);
                g2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g2.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.LineAlignment = StringAlignment.Center;
                g2.DrawString(tbxBannerText_Copy.Text, new System.Drawing.Font(pfc.Families[0], CurrentBannerFontSize), System.Drawing.Brushes.Black, rf, stringFormat);
                g2.Flush();
                int R = CurrentBannerFontColorR;
                int G = CurrentBannerFontColorG;
                int B = CurrentBannerFontColorB;
                for (int x = 0; x < myBitmap.Size.Width; x++)
                {
                    for (int y = 0; y < myBitmap.Size.Height; y++)
                    {
                        var col = myBitmap.GetPixel(x, y);
                        if (col.A != 0)
                        {
                            myBitmap.SetPixel(x, y, System.Drawing.Color.FromArgb(col.A, R, G, B));
                        }
                    }
                }
                tbxBannerText_Copy.Foreground = new SolidColorBrush(Color.FromRgb((byte)R, (byte)G, (byte)B));
                myBitmap.Save(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\Sample.png", myBitmap.RawFormat);
                var imgFile = new FileStream(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\Sample.png", FileMode.Open);
                // Create image source.
                var imgSrc = new BitmapImage();
                imgSrc.BeginInit();
                imgSrc.CacheOption = BitmapCacheOption.OnLoad;
                imgSrc.StreamSource = imgFile;
                imgSrc.EndInit();
                // Assign it to Image control.
                LCD_BannerTextpreviewV.Source = imgSrc;
                LCD_BannerTextpreviewH.Source = imgSrc;
                LCD_BannerTextpreviewV.Height = imgHeight;
                LCD_BannerTextpreviewH.Height = imgHeight;
                // The previews take the full wide image, and unlike the multi-line branch it is
                // centered vertically.
                LCD_BannerTextpreviewV.Width = imgWidth;
                LCD_BannerTextpreviewH.Width = imgWidth;
                LCD_BannerTextpreviewV.VerticalAlignment = VerticalAlignment.Center;
                LCD_BannerTextpreviewH.VerticalAlignment = VerticalAlignment.Center;
                imgFile.Close();
            }
            // Set only after the new image has been assigned to both previews.
            bRunTextPreview = true;
        }
        /// <summary>
        /// Rebuilds tbxBannerText2's text into tbxBannerText_Copy with each soft wrap turned into
        /// "\r\n". It works from character indexes, so the result follows that box's current
        /// layout. A single-line text is copied unchanged.
        /// </summary>
        private void DetectString()
        {
            if (tbxBannerText2.LineCount == 1)
            {
                tbxBannerText_Copy.Text = tbxBannerText2.Text;
            }
            else
            {
                bool bStart = true;
                // lineindex points at the line after the one being copied, so
                // GetCharacterIndexFromLineIndex(lineindex) is where the current line ends.
                // startchar is where the current line starts.
                int lineindex = 1, startchar = 0;
                List<string> Substrings = new List<string>();

                while (bStart)
                {
                    int charindex = tbxBannerText2.GetCharacterIndexFromLineIndex(lineindex);
                    // linecount is the index of the last line. The branch below handles every line
                    // before the second-to-last; that line and the last are handled together in
                    // the next branch.
                    int linecount = tbxBannerText2.LineCount - 1;
                    string linetext = tbxBannerText2.GetLineText(lineindex - 1);
                    if (lineindex != linecount)
                    {
                        Substrings.Add(tbxBannerText2.Text.Substring(startchar, charindex - startchar));
                        startchar = charindex;
                        // A line that does not end in "\r\n" was wrapped by the box, so a break is
                        // added. A line the user broke keeps its own break and gets no second one.
                        if (!linetext.Contains("\r\n"))
                        {
                            Substrings.Add("\r\n");
                        }
                        lineindex++;
                    }
                    else if (startchar != charindex)
                    {
                        Substrings.Add(tbxBannerText2.Text.Substring(startchar, charindex - startchar));
                        startchar = charindex;
                        if (!linetext.Contains("\r\n"))
                        {
                            Substrings.Add("\r\n");
                        }
                        // The rest of the text after the last line start is the last line; when it
                        // is empty, the loop runs once more, and startchar then equals charindex,
                        // which ends it.
                        if (startchar < tbxBannerText2.Text.Length)
                        {
                            Substrings.Add(tbxBannerText2.Text.Substring(startchar, tbxBannerText2.Text.Length - startchar));
                            startchar = tbxBannerText2.Text.Length;
                            bStart = false;
                        }
                    }
                    else
                    {
                        bStart = false;
                    }

                }
                foreach (string item in Substrings)
                {
                    tbxBannerText_Copy.Text += item;
                }
            }
        }
        #endregion 

        #region BannerText Button(新功能)
        //Banner Text Button(新功能)
        private void LCD_Banner_Text_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            // Shows the info popup while the mouse is over the info element and hides it again on
            // leave.
            Popup_Menu_BannerTextInfo.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_Text_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            Popup_Menu_BannerTextInfo.Visibility = Visibility.Hidden;
        }

        private void LCD_Banner_tb_Font_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;
            // bInitial stays false while the popup's size controls are set to match the current
            // settings, and is restored before the popup is shown.
            bInitial = false;
            Popup_Menu_BannerTextType.SetFontSize();
            bInitial = true;
            Popup_Menu_BannerTextType.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_tb_Color_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;
            // Loads the current banner RGB into the popup's palette before it is shown.
            Popup_Menu_BannerTextColor.BannerSetColorPalette(CurrentBannerFontColorR, CurrentBannerFontColorG, CurrentBannerFontColorB);
            Popup_Menu_BannerTextColor.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_tb_Lines_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;
            bInitial = false;
            // A lines value of 0 checks the multi-line button, and any other value checks the
            // one-line button.
            if (CurrentBannerFontLines == 0) { Popup_Menu_BannerTextLines.Button_BannerMultiLine.IsChecked = true; }
            else { Popup_Menu_BannerTextLines.Button_BannerOneLine.IsChecked = true; }
            bInitial = true;
            Popup_Menu_BannerTextLines.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_tb_Speed_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;
            bInitial = false;
            // A speed of 2 checks Fast and 1 checks Normal; any other value, 0 included, checks
            // Slow.
            if (CurrentBannerFontSpeed == 2) { Popup_Menu_BannerTextSpeed.Button_BannerSpeedFast.IsChecked = true; }
            else if (CurrentBannerFontSpeed == 1) { Popup_Menu_BannerTextSpeed.Button_BannerSpeedNormal.IsChecked = true; }
            else { Popup_Menu_BannerTextSpeed.Button_BannerSpeedSlow.IsChecked = true; }
            bInitial = true;
            Popup_Menu_BannerTextSpeed.Visibility = Visibility.Visible;
        }
        #endregion

        #region LCD Banner
        //顯示UI_LCD Preview的Default圖檔

        public void ShowDefaultBanner()
        {
            // Stops both animations, clears both canvases and image sources, and resets the canvas
            // sizes. This way no earlier banner stays visible whichever branch runs next.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            LCD_previewH.Source = null;
            LCD_previewV.Source = null;
            // The vertical canvas is 186×248 and the horizontal canvas is its transpose, 248×186.
            Canvas_CGIFParseV.Width = 186;
            Canvas_CGIFParseV.Height = 248;
            Canvas_CGIFParseH.Width = 248;
            Canvas_CGIFParseH.Height = 186;
            // Indexes 1–3 show a still PNG pair and 4–6 play a GIF pair, each for both
            // orientations. Any other index leaves both previews blank after the reset above.
            switch (CurrentBannerIndex)
            {
                case 1:
                    LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_v_01.png"));
                    LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_h_01.png"));
                    break;
                case 2:
                    LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_v_02.png"));              
                    LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_h_02.png"));
                    break;
                case 3:
                    LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_v_03.png"));
                    LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_h_03.png"));
                    break;
                case 4:
                    LCD_previewV.Source = null;
                    // A new CGIFParse object is created for each GIF, replacing the one stopped
                    // above.
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 5:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_v_02.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_h_02.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 6:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_v_03.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_h_03.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
            }
        }
        //顯示UI_LCD Preview的USER圖檔
        public void ShowUserBanner(string direct, int Index, string FileFormat, string FilePath)
        {
            // Applies the same reset as ShowDefaultBanner, then shows only the given direction, so
            // the other orientation's preview stays empty. A direct value other than "V" or "H"
            // leaves both previews blank.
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
            // A GIF is played from its file path on a new parser. Every other format reuses the
            // image source already loaded in the Index-th thumbnail of that direction's wrap
            // panel, so Index must be a valid child index there.
            switch (FileFormat)
            {
                case "GIF":
                    switch (direct)
                    {
                        case "V":
                            _CGIFParseV = new CGIFParse();
                            _CGIFParseV.SetGIFAnimation_out(FilePath, Canvas_CGIFParseV, false, true);
                            _CGIFParseV.Start();
                            break;
                        case "H":
                            _CGIFParseH = new CGIFParse();
                            _CGIFParseH.SetGIFAnimation_out(FilePath, Canvas_CGIFParseH, false, true);
                            _CGIFParseH.Start();
                            break;
                    }
                    break;
                default:
                    switch (direct)
                    {
                        case "V":
                            LCD_previewV.Source = ((UserControl_ImageVideoV)WrapPanelBannerV.Children[Index]).ImgView.Source;
                            break;
                        case "H":
                            LCD_previewH.Source = ((UserControl_ImageVideoH)WrapPanelBannerH.Children[Index]).ImgView.Source;
                            break;
                    }
                    break;
            }
        }

        public void CheckBannerFiles(string dire)
        {
            // Counts all files in the direction's banner folder; for example, dire "V" reads
            // ".../LCD/BannerV/". Directory.GetFiles throws if that folder does not exist.
            int bannerFileCount = Directory.GetFiles(@"C:/PELRAVEL/PELRAVEL Center/Coreliquid/LCD/" + @"Banner" + dire + @"/").Length;
            // At 10 files or more, the alarm panel replaces whatever Canvas_Direction holds and no
            // file dialog opens. Below 10, OpenBannerFile runs.
            if (bannerFileCount >= 10)
            {
                this.Panel_ImageAlarm.SetPara("Banner", dire);
                Canvas_Direction.Children.Clear();
                this.Canvas_Direction.Children.Add(this.Panel_ImageAlarm);
                this.Panel_ImageAlarm.Visibility = Visibility.Visible;
                Canvas_Direction.Visibility = Visibility.Visible;
            }
            else
                OpenBannerFile();
        }
        #endregion
    }
}
