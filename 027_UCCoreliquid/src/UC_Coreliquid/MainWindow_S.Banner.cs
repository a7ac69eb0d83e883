/*
 * Builds and previews the text banner, opens the banner option popups with their current values,
 * and loads the default banner previews. The upload handler first fixes the text and copies the
 * pending line and speed choices into the current settings. It then hands every setting to
 * MainData.SetRegKey_LCD and renders the text with GDI+ into a bitmap tinted with the chosen
 * colour. It saves that bitmap to a file and reads it back into both preview images. For the
 * wrapped rendering, DetectString rewrites the text with explicit line breaks where tbxBannerText2
 * wraps. ShowDefaultBanner stops both GIF players and then shows a still image pair or an animated
 * GIF pair, chosen by DataCenter.bDseries and CurrentBannerIndex.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace UC_Coreliquid
{
	public partial class MainWindow_S : UserControl
	{
		/// <summary>
		/// Renders tbxBannerText into myBitmap in one of two layouts and shows the result in
		/// LCD_BannerTextpreviewV and LCD_BannerTextpreviewH. When CurrentBannerFontLines is 0 the
		/// bitmap has the area's fixed width and grows in height with the wrapped lines. Any other
		/// value gives one unwrapped line, with the bitmap widened by the measured text width.
		/// </summary>
		private void Button_BannerUpload_Click(object sender, RoutedEventArgs e)
		{
			// An empty string would measure as zero size, and a Bitmap with a zero dimension
			// cannot be created, so a single space is stored instead.
			if (tbxBannerText.Text == "")
			{
				tbxBannerText.Text = " ";
			}
			// bRunTextPreview stays false for the whole rebuild and is set back to true only at
			// the very end of this handler.
			bRunTextPreview = false;
			Thread.Sleep(10);
			// tbxBannerText2 is the source that both DetectString and the single-line branch read,
			// so it must hold the new text before either runs.
			tbxBannerText2.Text = tbxBannerText.Text;
			// The pending line and speed choices become current here, before they are stored, so
			// the stored values are the newly chosen ones.
			CurrentBannerFontLines = NewBannerFontLines;
			CurrentBannerFontSpeed = NewBannerFontSpeed;
			// Each setting is handed to MainData.SetRegKey_LCD under its own fixed key name; the
			// font size index, size, type and colour are stored as they already are.
			MainData.SetRegKey_LCD("Banner Text", tbxBannerText.Text);
			MainData.SetRegKey_LCD("CurrentBannerFontSizeIndex", CurrentBannerFontSizeIndex);
			MainData.SetRegKey_LCD("CurrentBannerFontSize", CurrentBannerFontSize);
			MainData.SetRegKey_LCD("CurrentBannerFontType", CurrentBannerFontType);
			MainData.SetRegKey_LCD("CurrentBannerFontLines", CurrentBannerFontLines);
			MainData.SetRegKey_LCD("CurrentBannerFontSpeed", CurrentBannerFontSpeed);
			MainData.SetRegKey_LCD("CurrentBannerFontColorR", CurrentBannerFontColorR);
			MainData.SetRegKey_LCD("CurrentBannerFontColorG", CurrentBannerFontColorG);
			MainData.SetRegKey_LCD("CurrentBannerFontColorB", CurrentBannerFontColorB);
			// A value of 0 is the one the lines popup shows as multi-line, and it selects the
			// wrapped, fixed-width rendering below.
			bool flag = CurrentBannerFontLines == 0;
			if (flag)
			{
				tbxBannerText_Copy.Text = "";
				int num = 0;
				int num2 = 0;
				MemoryStream stream = new MemoryStream();
				BmpBitmapEncoder bmpBitmapEncoder = new BmpBitmapEncoder();
				System.Windows.Controls.Image image = new System.Windows.Controls.Image();
				// Direction 1 or 3 uses the 218 by 152 horizontal layout; any other value uses the
				// 184 by 222 vertical layout, and only that orientation's preview controls are
				// resized.
				switch (Panel_DirectionSetting.CurrentDirection)
				{
					case 1:
					case 3:
					{
						myBitmap_Pre = new Bitmap(218, 152);
						myBitmap_Pre.SetResolution(96f, 96f);
						num = 218;
						tbxBannerText_Copy.Width = 218.0;
						tbxBannerText_Copy.Height = 152.0;
						LCD_BannerTextpreviewH.Width = 218.0;
						LCD_BannerTextpreviewH.MinHeight = 152.0;
						canLCD_BannerTextpreviewH.Width = 218.0;
						canLCD_BannerTextpreviewH.MinHeight = 152.0;
						canLCD_BannerTextpreviewH.Margin = new Thickness(LCD_previewH.Margin.Left, LCD_previewH.Margin.Top, LCD_previewH.Margin.Right, LCD_previewH.Margin.Bottom);
						break;
					}
					default:
					{
						myBitmap_Pre = new Bitmap(184, 222);
						myBitmap_Pre.SetResolution(96f, 96f);
						num = 184;
						tbxBannerText_Copy.Width = 184.0;
						tbxBannerText_Copy.Height = 222.0;
						LCD_BannerTextpreviewV.Width = 184.0;
						LCD_BannerTextpreviewV.MinHeight = 222.0;
						canLCD_BannerTextpreviewV.Width = 184.0;
						canLCD_BannerTextpreviewV.MinHeight = 222.0;
						canLCD_BannerTextpreviewV.Margin = new Thickness(LCD_previewV.Margin.Left, LCD_previewV.Margin.Top, LCD_previewV.Margin.Right, LCD_previewV.Margin.Bottom);
						break;
					}
				}
				// This Graphics object only measures text; the drawing later goes into myBitmap
				// through a separate Graphics object.
				Graphics graphics = Graphics.FromImage(myBitmap_Pre);
				PrivateFontCollection privateFontCollection = new PrivateFontCollection();
				// Only case 0 and case 2 are matched explicitly; 1 and every other value fall to
				// the default font. The collection holds exactly one file, so Families[0] is
				// always that font, and the WPF copy gets a font family chosen by the same switch.
				switch (CurrentBannerFontType)
				{
					case 0:
						privateFontCollection.AddFontFile(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\ONE_CND_Fonts-Regular.ttf");
						tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
						break;
					default:
						privateFontCollection.AddFontFile(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\DINPro.otf");
						tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
						break;
					case 2:
						privateFontCollection.AddFontFile(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\squ721rm.ttf");
						tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
						break;
				}
				// Fills tbxBannerText_Copy with the text, adding a line break at each place
				// tbxBannerText2 wraps, so the measured height counts every visible line.
				DetectString();
				// With a layout width of int.MaxValue nothing wraps during measuring, so the
				// height comes only from the explicit line breaks that DetectString inserted.
				SizeF sizeF = graphics.MeasureString(tbxBannerText_Copy.Text, new System.Drawing.Font(privateFontCollection.Families[0], (float)CurrentBannerFontSize), int.MaxValue, StringFormat.GenericTypographic);
				// Convert.ToInt16 rounds to the nearest whole number and throws OverflowException
				// above 32767. The bitmap height therefore has to stay within that range.
				num2 = Convert.ToInt16(sizeF.Height);
				// The width stays fixed at the layout width (218 or 184), and only the height
				// follows the text.
				myBitmap = new Bitmap(num, num2);
				myBitmap.SetResolution(96f, 96f);
				RectangleF layoutRectangle = new RectangleF(0f, 0f, (float)myBitmap.Width, (float)myBitmap.Height);
				Graphics graphics2 = Graphics.FromImage(myBitmap);
				graphics2.SmoothingMode = SmoothingMode.AntiAlias;
				graphics2.InterpolationMode = InterpolationMode.HighQualityBicubic;
				graphics2.PixelOffsetMode = PixelOffsetMode.HighQuality;
				graphics2.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
				StringFormat format = new StringFormat
				{
					Alignment = StringAlignment.Center,
					LineAlignment = StringAlignment.Center
				};
				// The text is drawn centred in black onto a transparent bitmap. Black only serves
				// as a mask; the loop below sets the real colour.
				graphics2.DrawString(tbxBannerText_Copy.Text, new System.Drawing.Font(privateFontCollection.Families[0], (float)CurrentBannerFontSize), System.Drawing.Brushes.Black, layoutRectangle, format);
				graphics2.Flush();
				int currentBannerFontColorR = CurrentBannerFontColorR;
				int currentBannerFontColorG = CurrentBannerFontColorG;
				int currentBannerFontColorB = CurrentBannerFontColorB;
				// Each pixel with non-zero alpha keeps its alpha but takes the chosen RGB, so
				// anti-aliased edges stay smooth and fully transparent pixels are left alone.
				// Color.FromArgb requires every channel to lie between 0 and 255.
				for (int i = 0; i < myBitmap.Size.Width; i++)
				{
					for (int j = 0; j < myBitmap.Size.Height; j++)
					{
						System.Drawing.Color pixel = myBitmap.GetPixel(i, j);
						if (pixel.A != 0)
						{
							myBitmap.SetPixel(i, j, System.Drawing.Color.FromArgb((int)pixel.A, currentBannerFontColorR, currentBannerFontColorG, currentBannerFontColorB));
						}
					}
				}
				tbxBannerText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)currentBannerFontColorR, (byte)currentBannerFontColorG, (byte)currentBannerFontColorB));
				// The bitmap is written to a fixed path under the system drive root and read
				// straight back, so each upload replaces the previous file.
				myBitmap.Save(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\Sample.png", myBitmap.RawFormat);
				FileStream stream2 = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\Sample.png", FileMode.Open);
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				// OnLoad decodes the whole image during EndInit, which allows stream2 to be closed
				// below without losing the preview and frees the file for the next save.
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = stream2;
				bitmapImage.EndInit();
				LCD_BannerTextpreviewV.Source = bitmapImage;
				LCD_BannerTextpreviewH.Source = bitmapImage;
				// The preview height is set to the measured text height and aligned to the top, so
				// extra lines extend downward from the top edge.
				LCD_BannerTextpreviewV.Height = num2;
				LCD_BannerTextpreviewH.Height = num2;
				LCD_BannerTextpreviewV.VerticalAlignment = VerticalAlignment.Top;
				LCD_BannerTextpreviewH.VerticalAlignment = VerticalAlignment.Top;
				stream2.Close();
			}
			else
			{
				// Single-line path: the layout repeats the wrapped path but doubles the base width
				// and skips DetectString, rendering the raw text from tbxBannerText2.
				tbxBannerText_Copy.Text = "";
				int num3 = 0;
				int num4 = 0;
				MemoryStream stream3 = new MemoryStream();
				BmpBitmapEncoder bmpBitmapEncoder2 = new BmpBitmapEncoder();
				System.Windows.Controls.Image image2 = new System.Windows.Controls.Image();
				switch (Panel_DirectionSetting.CurrentDirection)
				{
					case 1:
					case 3:
					{
						// The base width is twice the area width (436 = 2 × 218, 368 = 2 × 184),
						// while the canvas keeps the single width.
						myBitmap_Pre = new Bitmap(436, 152);
						myBitmap_Pre.SetResolution(96f, 96f);
						num3 = 436;
						tbxBannerText_Copy.Width = 218.0;
						tbxBannerText_Copy.Height = 152.0;
						LCD_BannerTextpreviewH.Width = 436.0;
						LCD_BannerTextpreviewH.MinHeight = 10.0;
						canLCD_BannerTextpreviewH.Width = 218.0;
						canLCD_BannerTextpreviewH.MinHeight = 152.0;
						canLCD_BannerTextpreviewH.Margin = new Thickness(LCD_previewH.Margin.Left, LCD_previewH.Margin.Top, LCD_previewH.Margin.Right, LCD_previewH.Margin.Bottom);
						break;
					}
					default:
					{
						myBitmap_Pre = new Bitmap(368, 222);
						myBitmap_Pre.SetResolution(96f, 96f);
						num3 = 368;
						tbxBannerText_Copy.Width = 184.0;
						tbxBannerText_Copy.Height = 222.0;
						LCD_BannerTextpreviewV.Width = 368.0;
						LCD_BannerTextpreviewV.MinHeight = 222.0;
						canLCD_BannerTextpreviewV.Width = 184.0;
						canLCD_BannerTextpreviewV.MinHeight = 222.0;
						canLCD_BannerTextpreviewV.Margin = new Thickness(LCD_previewV.Margin.Left, LCD_previewV.Margin.Top, LCD_previewV.Margin.Right, LCD_previewV.Margin.Bottom);
						break;
					}
				}
				Graphics graphics3 = Graphics.FromImage(myBitmap_Pre);
				PrivateFontCollection privateFontCollection2 = new PrivateFontCollection();
				switch (CurrentBannerFontType)
				{
					case 0:
						privateFontCollection2.AddFontFile(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\ONE_CND_Fonts-Regular.ttf");
						tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
						break;
					default:
						privateFontCollection2.AddFontFile(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\DINPro.otf");
						tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
						break;
					case 2:
						privateFontCollection2.AddFontFile(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\squ721rm.ttf");
						tbxBannerText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
						break;
				}
				// Taken without DetectString, so no line breaks are added at wrap points.
				tbxBannerText_Copy.Text = tbxBannerText2.Text;
				SizeF sizeF2 = graphics3.MeasureString(tbxBannerText_Copy.Text, new System.Drawing.Font(privateFontCollection2.Families[0], (float)CurrentBannerFontSize), int.MaxValue, StringFormat.GenericTypographic);
				// Example: horizontal layout with text measuring 300.4 wide gives 436 + 300 = 736
				// pixels of bitmap width. The sum must also fit in Int16 when it is converted.
				num3 += Convert.ToInt16(sizeF2.Width);
				num4 = Convert.ToInt16(sizeF2.Height);
				myBitmap = new Bitmap(num3, num4);
				myBitmap.SetResolution(96f, 96f);
				RectangleF layoutRectangle2 = new RectangleF(0f, 0f, (float)myBitmap.Width, (float)myBitmap.Height);
				Graphics graphics4 = Graphics.FromImage(myBitmap);
				graphics4.SmoothingMode = SmoothingMode.AntiAlias;
				graphics4.InterpolationMode = InterpolationMode.HighQualityBicubic;
				graphics4.PixelOffsetMode = PixelOffsetMode.HighQuality;
				graphics4.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
				StringFormat format2 = new StringFormat
				{
					Alignment = StringAlignment.Center,
					LineAlignment = StringAlignment.Center
				};
				graphics4.DrawString(tbxBannerText_Copy.Text, new System.Drawing.Font(privateFontCollection2.Families[0], (float)CurrentBannerFontSize), System.Drawing.Brushes.Black, layoutRectangle2, format2);
				graphics4.Flush();
				int currentBannerFontColorR2 = CurrentBannerFontColorR;
				int currentBannerFontColorG2 = CurrentBannerFontColorG;
				int currentBannerFontColorB2 = CurrentBannerFontColorB;
				for (int k = 0; k < myBitmap.Size.Width; k++)
				{
					for (int l = 0; l < myBitmap.Size.Height; l++)
					{
						System.Drawing.Color pixel2 = myBitmap.GetPixel(k, l);
						if (pixel2.A != 0)
						{
							myBitmap.SetPixel(k, l, System.Drawing.Color.FromArgb((int)pixel2.A, currentBannerFontColorR2, currentBannerFontColorG2, currentBannerFontColorB2));
						}
					}
				}
				tbxBannerText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)currentBannerFontColorR2, (byte)currentBannerFontColorG2, (byte)currentBannerFontColorB2));
				myBitmap.Save(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\Sample.png", myBitmap.RawFormat);
				FileStream stream4 = new FileStream(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\Sample.png", FileMode.Open);
				BitmapImage bitmapImage2 = new BitmapImage();
				bitmapImage2.BeginInit();
				bitmapImage2.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage2.StreamSource = stream4;
				bitmapImage2.EndInit();
				LCD_BannerTextpreviewV.Source = bitmapImage2;
				LCD_BannerTextpreviewH.Source = bitmapImage2;
				LCD_BannerTextpreviewV.Height = num4;
				LCD_BannerTextpreviewH.Height = num4;
				LCD_BannerTextpreviewV.Width = num3;
				LCD_BannerTextpreviewH.Width = num3;
				// Here the preview width is set to the full bitmap width, and the image is centred
				// vertically instead of top-aligned.
				LCD_BannerTextpreviewV.VerticalAlignment = VerticalAlignment.Center;
				LCD_BannerTextpreviewH.VerticalAlignment = VerticalAlignment.Center;
				stream4.Close();
			}
			// Turned back on only after both preview images hold the new bitmap.
			bRunTextPreview = true;
		}

		/// <summary>
		/// Rebuilds the text of tbxBannerText2 into tbxBannerText_Copy, cut at each line start that
		/// the TextBox reports and followed by "\r\n" unless that line already ends with one.
		/// Example: "aaaa bbbb cccc" wrapped into three lines starting at 0, 5 and 10 becomes "aaaa
		/// \r\nbbbb \r\ncccc".
		/// </summary>
		private void DetectString()
		{
			// With a single line there is nothing to split, and the text is copied as it is.
			bool flag = tbxBannerText2.LineCount == 1;
			if (flag)
			{
				tbxBannerText_Copy.Text = tbxBannerText2.Text;
			}
			else
			{
				bool flag2 = true;
				int num = 1;
				int num2 = 0;
				int num3 = 0;
				int num4 = 0;
				List<string> list = new List<string>();
				while (flag2)
				{
					// num is the index of the next line, and num2 is where that line starts; num3
					// is where the piece not yet added starts.
					num2 = tbxBannerText2.GetCharacterIndexFromLineIndex(num);
					num4 = tbxBannerText2.LineCount - 1;
					string lineText = tbxBannerText2.GetLineText(num - 1);
					// Every line except the last is added whole. When num reaches the index of the
					// last line, the else branch adds the line before it and then the rest of the
					// text.
					bool flag3 = num != num4;
					if (flag3)
					{
						list.Add(tbxBannerText2.Text.Substring(num3, num2 - num3));
						num3 = num2;
						bool flag4 = !lineText.Contains("\r\n");
						if (flag4)
						{
							list.Add("\r\n");
						}
						num++;
					}
					else
					{
						// If the last line starts where the previous piece ended, nothing is left,
						// and the loop ends.
						bool flag5 = num3 != num2;
						if (flag5)
						{
							list.Add(tbxBannerText2.Text.Substring(num3, num2 - num3));
							num3 = num2;
							bool flag6 = !lineText.Contains("\r\n");
							if (flag6)
							{
								list.Add("\r\n");
							}
							// When the text ends with a line break, the last line is empty, num3
							// equals the length, and this test fails. The loop then runs once more
							// and stops at the num3 == num2 check.
							bool flag7 = num3 < tbxBannerText2.Text.Length;
							if (flag7)
							{
								list.Add(tbxBannerText2.Text.Substring(num3, tbxBannerText2.Text.Length - num3));
								num3 = tbxBannerText2.Text.Length;
								flag2 = false;
							}
						}
						else
						{
							flag2 = false;
						}
					}
				}
				// Appends the pieces in order to the copy, which the upload handler cleared
				// beforehand.
				foreach (string text in list)
				{
					TextBlock textBlock = tbxBannerText_Copy;
					textBlock.Text += text;
				}
			}
		}

		/// <summary>
		/// Visible while the pointer is over the info element; Hidden, not Collapsed, keeps its
		/// layout space when it leaves.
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
		/// The toggle is forced to checked on each click, so clicking it again does not uncheck it.
		/// </summary>
		private void LCD_Banner_tb_Font_Click(object sender, RoutedEventArgs e)
		{
			(sender as ToggleButton).IsChecked = new bool?(true);
			// bInitial is false only while the popup's font size controls are set from current
			// values, and it is true again before the popup appears.
			bInitial = false;
			Popup_Menu_BannerTextType.SetFontSize();
			bInitial = true;
			Popup_Menu_BannerTextType.Visibility = Visibility.Visible;
		}

		private void LCD_Banner_tb_Color_Click(object sender, RoutedEventArgs e)
		{
			(sender as ToggleButton).IsChecked = new bool?(true);
			// Passes the current colour to the palette, so the popup opens showing the colour now
			// in use.
			Popup_Menu_BannerTextColor.BannerSetColorPalette(CurrentBannerFontColorR, CurrentBannerFontColorG, CurrentBannerFontColorB);
			Popup_Menu_BannerTextColor.Visibility = Visibility.Visible;
		}

		private void LCD_Banner_tb_Lines_Click(object sender, RoutedEventArgs e)
		{
			(sender as ToggleButton).IsChecked = new bool?(true);
			bInitial = false;
			// Checks the option matching the current value: 0 checks the multi-line button, and
			// any other value checks the one-line button.
			bool flag = CurrentBannerFontLines == 0;
			if (flag)
			{
				Popup_Menu_BannerTextLines.Button_BannerMultiLine.IsChecked = new bool?(true);
			}
			else
			{
				Popup_Menu_BannerTextLines.Button_BannerOneLine.IsChecked = new bool?(true);
			}
			bInitial = true;
			Popup_Menu_BannerTextLines.Visibility = Visibility.Visible;
		}

		private void LCD_Banner_tb_Speed_Click(object sender, RoutedEventArgs e)
		{
			(sender as ToggleButton).IsChecked = new bool?(true);
			bInitial = false;
			// 2 checks fast and 1 checks normal; any other value, including out-of-range ones,
			// checks slow.
			bool flag = CurrentBannerFontSpeed == 2;
			if (flag)
			{
				Popup_Menu_BannerTextSpeed.Button_BannerSpeedFast.IsChecked = new bool?(true);
			}
			else
			{
				bool flag2 = CurrentBannerFontSpeed == 1;
				if (flag2)
				{
					Popup_Menu_BannerTextSpeed.Button_BannerSpeedNormal.IsChecked = new bool?(true);
				}
				else
				{
					Popup_Menu_BannerTextSpeed.Button_BannerSpeedSlow.IsChecked = new bool?(true);
				}
			}
			bInitial = true;
			Popup_Menu_BannerTextSpeed.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Both players are stopped and their canvases and preview images cleared before anything
		/// new loads, so only one banner shows at a time. _CGIFParseV and _CGIFParseH must be
		/// non-null on entry, because Stop is called on them unconditionally.
		/// </summary>
		public void ShowDefaultBanner()
		{
			_CGIFParseV.Stop();
			Canvas_CGIFParseV.Children.Clear();
			_CGIFParseH.Stop();
			Canvas_CGIFParseH.Children.Clear();
			LCD_previewH.Source = null;
			LCD_previewV.Source = null;
			// The canvas sizes are fixed each time: 186 by 248 for vertical and 248 by 186 for
			// horizontal.
			Canvas_CGIFParseV.Width = 186.0;
			Canvas_CGIFParseV.Height = 248.0;
			Canvas_CGIFParseH.Width = 248.0;
			Canvas_CGIFParseH.Height = 186.0;
			// The flag selects one of two asset sets, whose file names differ by "_d_" or "_s_",
			// and each set maps indexes 1 to 6 differently.
			bool flag = DataCenter.bDseries;
			if (flag)
			{
				// Here indexes 1, 2, 5 and 6 play GIF pairs and 3 and 4 show still images. Index 1
				// loads the "_02" GIF files and index 2 the "_01" files. Any other index leaves
				// the previews empty.
				switch (CurrentBannerIndex)
				{
					// Each GIF case creates new player instances for both canvases; the old ones
					// were already stopped at the top of the method.
					case 1:
					{
						LCD_previewV.Source = null;
						_CGIFParseV = new CGIFParse();
						_CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_d_bannergif_v_02.gif", Canvas_CGIFParseV, false, true, 10);
						_CGIFParseV.Start();
						LCD_previewH.Source = null;
						_CGIFParseH = new CGIFParse();
						_CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_d_bannergif_h_02.gif", Canvas_CGIFParseH, false, true, 10);
						_CGIFParseH.Start();
						break;
					}
					case 2:
					{
						LCD_previewV.Source = null;
						_CGIFParseV = new CGIFParse();
						_CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_d_bannergif_v_01.gif", Canvas_CGIFParseV, false, true, 10);
						_CGIFParseV.Start();
						LCD_previewH.Source = null;
						_CGIFParseH = new CGIFParse();
						_CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_d_bannergif_h_01.gif", Canvas_CGIFParseH, false, true, 10);
						_CGIFParseH.Start();
						break;
					}
					// Still image cases only set the Source of both preview images; the GIF
					// canvases stay cleared.
					case 3:
					{
						LCD_previewV.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_d_bannerimg_v_01.png"));
						LCD_previewH.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_d_bannerimg_h_01.png"));
						break;
					}
					case 4:
					{
						LCD_previewV.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_d_bannerimg_v_02.png"));
						LCD_previewH.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_d_bannerimg_h_02.png"));
						break;
					}
					case 5:
					{
						LCD_previewV.Source = null;
						_CGIFParseV = new CGIFParse();
						_CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_d_bannervideo_v_01.gif", Canvas_CGIFParseV, false, true, 10);
						_CGIFParseV.Start();
						LCD_previewH.Source = null;
						_CGIFParseH = new CGIFParse();
						_CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_d_bannervideo_h_01.gif", Canvas_CGIFParseH, false, true, 10);
						_CGIFParseH.Start();
						break;
					}
					case 6:
					{
						LCD_previewV.Source = null;
						_CGIFParseV = new CGIFParse();
						_CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_d_bannervideo_v_02.gif", Canvas_CGIFParseV, false, true, 10);
						_CGIFParseV.Start();
						LCD_previewH.Source = null;
						_CGIFParseH = new CGIFParse();
						_CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_d_bannervideo_h_02.gif", Canvas_CGIFParseH, false, true, 10);
						_CGIFParseH.Start();
						break;
					}
				}
			}
			else
			{
				// In this set, indexes 1 to 3 show still image pairs numbered 01 to 03, and 4 to 6
				// play GIF pairs numbered 01 to 03. Any other index leaves every preview empty.
				switch (CurrentBannerIndex)
				{
					case 1:
					{
						LCD_previewV.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_v_01.png"));
						LCD_previewH.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_h_01.png"));
						break;
					}
					case 2:
					{
						LCD_previewV.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_v_02.png"));
						LCD_previewH.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_h_02.png"));
						break;
					}
					case 3:
					{
						LCD_previewV.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_v_03.png"));
						LCD_previewH.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_h_03.png"));
						break;
					}
					case 4:
					{
						LCD_previewV.Source = null;
						_CGIFParseV = new CGIFParse();
						_CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_v_01.gif", Canvas_CGIFParseV, false, true, 10);
						_CGIFParseV.Start();
						LCD_previewH.Source = null;
						_CGIFParseH = new CGIFParse();
						_CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_h_01.gif", Canvas_CGIFParseH, false, true, 10);
						_CGIFParseH.Start();
						break;
					}
					case 5:
					{
						LCD_previewV.Source = null;
						_CGIFParseV = new CGIFParse();
						_CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_v_02.gif", Canvas_CGIFParseV, false, true, 10);
						_CGIFParseV.Start();
						LCD_previewH.Source = null;
						_CGIFParseH = new CGIFParse();
						_CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannervideo_h_02.gif", Canvas_CGIFParseH, false, true, 10);
						_CGIFParseH.Start();
						break;
					}
					case 6:
					{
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
			}
		}
	}
}
