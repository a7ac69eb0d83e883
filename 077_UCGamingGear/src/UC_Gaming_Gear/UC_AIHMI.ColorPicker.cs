/*
 * Applies colors picked by the user to four color slots (background, main, primary, secondary);
 * `i_Current_ColorPanel` (0–3) says which slot is active. Clicking an image samples one pixel and
 * gives it the slider's alpha. That color goes onto a row of at most four swatch buttons and a
 * four-entry history in `user_Profile`, and is written into the slot's resource, preview button
 * and profile string. Clicking a swatch re-applies its color, releasing the opacity slider
 * re-alphas the swatch that matches the slot's stored color, and the default button restores fixed
 * per-profile strings. All handlers share state through string-keyed `Resources` and `"#AARRGGBB"`
 * strings in `user_Profile`. The remaining handlers play or pause the wallpaper videos and open
 * the video editor.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Interaction logic for UC_AIHMI.xaml
    /// </summary>
    public partial class UC_AIHMI : UserControl
    {
        /// <summary>
        /// Samples the clicked pixel of the image and makes it the active slot's color. It adds a
        /// swatch to `Sp_Color_Selector`, records the color in the slot's history and updates the
        /// preview resources and profile fields. Any exception from the pixel read onward is shown
        /// in a message box instead of being thrown.
        /// </summary>
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Resetting the slider first means every new pick starts at alpha 128 (0x80). The
            // background's center stop is then derived from this value as 64.
            Slider_Opacity_BG.Value = 128;
            Image image = sender as Image;
            Point pos = e.GetPosition(image);

            BitmapSource bitmapSource = image.Source as BitmapSource;
            if (bitmapSource == null) return;

            // Converts the click point from layout units to source pixels by the ratio of pixel
            // size to rendered size. For example, with a 400-pixel-wide bitmap shown 200 units
            // wide, a click at X=50 gives pixelX=100.
            int pixelX = (int)(pos.X * bitmapSource.PixelWidth / image.ActualWidth);
            int pixelY = (int)(pos.Y * bitmapSource.PixelHeight / image.ActualHeight);

            // A click that maps outside the bitmap, such as on the last fractional edge or a
            // stretched margin, is ignored rather than passed to `CopyPixels`.
            if (pixelX < 0 || pixelX >= bitmapSource.PixelWidth || pixelY < 0 || pixelY >= bitmapSource.PixelHeight) return;

            try
            {
                byte[] pixelData = new byte[4];
                // Copies exactly one pixel with a stride of 4 bytes. The indexing below reads the
                // buffer in BGRA order: [0] blue, [1] green, [2] red, [3] alpha.
                bitmapSource.CopyPixels(new Int32Rect(pixelX, pixelY, 1, 1), pixelData, 4, 0);

                // The picked brush takes its alpha from the slider, currently 128, not from the
                // pixel. A pixel with red 0x0C, green 0x22 and blue 0x38 therefore becomes
                // `"#800C2238"`.
                SolidColorBrush colorBrush = new SolidColorBrush(Color.FromArgb(Convert.ToByte((int)Slider_Opacity_BG.Value), pixelData[2], pixelData[1], pixelData[0]));

                if (colorBrush.ToString().Contains("#000000")) return;

                if ((SolidColorBrush)FindResource("Color_Wallpaper_Color_Value_BG_Thumb") == null) return;

                // The thumb resource keeps the pixel's own alpha. Only the brush used for swatches
                // and slot colors carries the slider alpha.
                Resources["Color_Wallpaper_Color_Value_BG_Thumb"] = new SolidColorBrush(Color.FromArgb(pixelData[3], pixelData[2], pixelData[1], pixelData[0]));
                // Stores a `Color` rather than a brush under this key, parsed back from the
                // brush's `"#AARRGGBB"` text.
                Resources["Color_Slider_Value"] = (Color)ColorConverter.ConvertFromString(colorBrush.ToString());

                // Each pick creates a new swatch whose click goes to `Btn_Change_Color`, so the
                // swatch can later re-apply this exact color.
                Button btn = new Button();
                btn.Background = colorBrush;                 
                btn.Style = TryFindResource("Style_Btn_Wallpaper_Color_Selector") as Style;
                btn.Click += Btn_Change_Color;
                // While the row has fewer than four swatches, the new one is appended, and every
                // swatch after the first gets a 37-unit left gap. Picks one to four therefore fill
                // left to right.
                if (Sp_Color_Selector.Children.Count < 4)
                {
                    if(Sp_Color_Selector.Children.Count > 0) btn.Margin = new Thickness(37, 0, 0, 0);
                    Sp_Color_Selector.Children.Add(btn);
                }
                else
                {
                    // Once the row is full, the new swatch goes to the front and the previous
                    // first one, now at index 1, gains the 37-unit gap. The last swatch is removed
                    // so the count stays at four with the newest on the left. The index-1 cast
                    // expects the row to hold only `Button` children.
                    Sp_Color_Selector.Children.Insert(0, btn);
                    Button _deployButton = Sp_Color_Selector.Children[1] as Button;
                    _deployButton.Margin = new Thickness(37, 0, 0, 0);
                    Button _floatingButton = Sp_Color_Selector.Children[Sp_Color_Selector.Children.Count - 1] as Button;
                    Sp_Color_Selector.Children.Remove(_floatingButton);
                }

                // Only the active slot's history, preview resource, preview button and profile
                // field change. Values outside 0–3 touch none of them.
                switch(i_Current_ColorPanel)
                {
                    case 0: //Background
                        // The history grows to four entries by appending. From four entries on,
                        // the new color is inserted at the front and the last entry dropped, so
                        // the count stays the same.
                        if(user_Profile.Temp_BG_Color.Count > 3)
                        {
                            user_Profile.Temp_BG_Color.Insert(0, colorBrush.ToString());
                            user_Profile.Temp_BG_Color.RemoveAt(user_Profile.Temp_BG_Color.Count - 1);
                        }
                        else user_Profile.Temp_BG_Color.Add(colorBrush.ToString());

                        if ((SolidColorBrush)FindResource("Color_Wallpaper_Color_Value_BG_Preview") == null) return;
                        Resources["Color_Wallpaper_Color_Value_BG_Preview"] = colorBrush;
                        // The preview button is given the same brush instance that was just stored
                        // in the resource.
                        Btn_Widget_BG.Background = (SolidColorBrush)Resources["Color_Wallpaper_Color_Value_BG_Preview"];

                        // A 9-character string is the `"#AARRGGBB"` form, so the byte pairs sit at
                        // offsets 1 (alpha), 3 (red), 5 (green) and 7 (blue).
                        if(colorBrush.ToString().Length == 9)
                        {
                            // Three background stops are built from one color. Stop 3 keeps the
                            // picked alpha, stop 2 uses half the slider value and stop 1 uses
                            // alpha 0. For `"#800C2238"` this gives alphas 128, 64 and 0 on the
                            // same RGB.
                            Resources["ShowCut_BG_Preview_3"] = Get_ColorEnconder(Convert.ToByte(colorBrush.ToString().Substring(1, 2), 16), Convert.ToByte(colorBrush.ToString().Substring(3, 2), 16), Convert.ToByte(colorBrush.ToString().Substring(5, 2), 16), Convert.ToByte(colorBrush.ToString().Substring(7, 2), 16));
                            Resources["ShowCut_BG_Preview_2"] = Get_ColorEnconder(Convert.ToByte((int)(Slider_Opacity_BG.Value / 2)), Convert.ToByte(colorBrush.ToString().Substring(3, 2), 16), Convert.ToByte(colorBrush.ToString().Substring(5, 2), 16), Convert.ToByte(colorBrush.ToString().Substring(7, 2), 16));
                            Resources["ShowCut_BG_Preview_1"] = Get_ColorEnconder(0, Convert.ToByte(colorBrush.ToString().Substring(3, 2), 16), Convert.ToByte(colorBrush.ToString().Substring(5, 2), 16), Convert.ToByte(colorBrush.ToString().Substring(7, 2), 16));

                            // The profile stores the same three stops as strings produced by
                            // `ToString()` on the encoded colors. The main stop replaces nothing
                            // else here beyond what the preview stops show.
                            user_Profile.BG_Color_Main = Get_ColorEnconder(Convert.ToByte(colorBrush.ToString().Substring(1, 2), 16), Convert.ToByte(colorBrush.ToString().Substring(3, 2), 16), Convert.ToByte(colorBrush.ToString().Substring(5, 2), 16), Convert.ToByte(colorBrush.ToString().Substring(7, 2), 16)).ToString();
                            user_Profile.BG_Color_Center = Get_ColorEnconder(Convert.ToByte((int)(Slider_Opacity_BG.Value / 2)), Convert.ToByte(colorBrush.ToString().Substring(3, 2), 16), Convert.ToByte(colorBrush.ToString().Substring(5, 2), 16), Convert.ToByte(colorBrush.ToString().Substring(7, 2), 16)).ToString();
                            user_Profile.BG_Color_Outside = Get_ColorEnconder(0, Convert.ToByte(colorBrush.ToString().Substring(3, 2), 16), Convert.ToByte(colorBrush.ToString().Substring(5, 2), 16), Convert.ToByte(colorBrush.ToString().Substring(7, 2), 16)).ToString();
                        }
                        break;
                    case 1: //mainColor
                        // Same four-entry rolling history as the background slot, kept per slot so
                        // each slot's recent colors stay separate.
                        if (user_Profile.Temp_Main_Color.Count > 3)
                        {
                            user_Profile.Temp_Main_Color.Insert(0, colorBrush.ToString());
                            user_Profile.Temp_Main_Color.RemoveAt(user_Profile.Temp_Main_Color.Count - 1);
                        }
                        else user_Profile.Temp_Main_Color.Add(colorBrush.ToString());

                        if ((SolidColorBrush)FindResource("Color_Features_Main_Preview") == null) return;
                        Resources["Color_Features_Main_Preview"] = colorBrush;
                        Btn_Primary_Content.Background = (SolidColorBrush)Resources["Color_Features_Main_Preview"];
                        // Main, primary and secondary slots store the brush's `"#AARRGGBB"` text
                        // directly and have no derived stops.
                        user_Profile.Main_Color = colorBrush.ToString();
                        break;
                    case 2: //primary_Color
                        if (user_Profile.Temp_Primary_Color.Count > 3)
                        {
                            user_Profile.Temp_Primary_Color.Insert(0, colorBrush.ToString());
                            user_Profile.Temp_Primary_Color.RemoveAt(user_Profile.Temp_Primary_Color.Count - 1);
                        }
                        else user_Profile.Temp_Primary_Color.Add(colorBrush.ToString());

                        if ((SolidColorBrush)FindResource("Color_Features_Primary_Preview") == null) return;
                        Resources["Color_Features_Primary_Preview"] = colorBrush;
                        Btn_Secondary_Content.Background = (SolidColorBrush)Resources["Color_Features_Primary_Preview"];
                        user_Profile.Primary_Color = colorBrush.ToString();
                        break;
                    case 3: //secondary_Color
                        if (user_Profile.Temp_Secondary_Color.Count > 3)
                        {
                            user_Profile.Temp_Secondary_Color.Insert(0, colorBrush.ToString());
                            user_Profile.Temp_Secondary_Color.RemoveAt(user_Profile.Temp_Secondary_Color.Count - 1);
                        }
                        else user_Profile.Temp_Secondary_Color.Add(colorBrush.ToString());

                        if ((SolidColorBrush)FindResource("Color_Features_Secondary_Preview") == null) return;
                        Resources["Color_Features_Secondary_Preview"] = colorBrush;
                        Btn_Secondary_Tertiary.Background = (SolidColorBrush)Resources["Color_Features_Secondary_Preview"];
                        user_Profile.Secondary_Color = colorBrush.ToString();
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error reading pixel color: " + ex.Message);
            }
        }

        /// <summary>
        /// Re-applies a swatch's color to the active slot. The swatch's `Background` string is the
        /// color source; it is parsed at offsets 1, 3, 5 and 7, so the string must be in
        /// `"#AARRGGBB"` form. Any exception, such as a parse failure or a null sender, is
        /// swallowed by the empty catch, and the steps already done stay applied.
        /// </summary>
        private void Btn_Change_Color(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            try
            {
                switch (i_Current_ColorPanel)
                {
                    case 0:
                        // For the background, the raw swatch string is stored first; inside the
                        // 9-character branch it is replaced with the encoder's string for the
                        // full-alpha stop.
                        Resources["Color_Wallpaper_Color_Value_BG_Preview"] = ToSolidColorBrush(btn.Background.ToString());
                        user_Profile.BG_Color_Main = btn.Background.ToString();
                        Btn_Widget_BG.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(btn.Background.ToString()));

                        if (btn.Background.ToString().Length == 9)
                        {
                            // The slider is set to the swatch's alpha before the stops are built.
                            // The center stop reads `Slider_Opacity_BG.Value / 2`, so it follows
                            // this swatch: alpha 0xC8 (200) gives a center alpha of 100.
                            Slider_Opacity_BG.Value = Convert.ToDouble(Convert.ToByte(btn.Background.ToString().Substring(1, 2), 16));
                            Resources["ShowCut_BG_Preview_3"] = Get_ColorEnconder(Convert.ToByte(btn.Background.ToString().Substring(1, 2), 16), Convert.ToByte(btn.Background.ToString().Substring(3, 2), 16), Convert.ToByte(btn.Background.ToString().Substring(5, 2), 16), Convert.ToByte(btn.Background.ToString().Substring(7, 2), 16));
                            Resources["ShowCut_BG_Preview_2"] = Get_ColorEnconder(Convert.ToByte((int)(Slider_Opacity_BG.Value / 2)), Convert.ToByte(btn.Background.ToString().Substring(3, 2), 16), Convert.ToByte(btn.Background.ToString().Substring(5, 2), 16), Convert.ToByte(btn.Background.ToString().Substring(7, 2), 16));
                            Resources["ShowCut_BG_Preview_1"] = Get_ColorEnconder(0, Convert.ToByte(btn.Background.ToString().Substring(3, 2), 16), Convert.ToByte(btn.Background.ToString().Substring(5, 2), 16), Convert.ToByte(btn.Background.ToString().Substring(7, 2), 16));

                            user_Profile.BG_Color_Main = Get_ColorEnconder(Convert.ToByte(btn.Background.ToString().Substring(1, 2), 16), Convert.ToByte(btn.Background.ToString().Substring(3, 2), 16), Convert.ToByte(btn.Background.ToString().Substring(5, 2), 16), Convert.ToByte(btn.Background.ToString().Substring(7, 2), 16)).ToString();
                            user_Profile.BG_Color_Center = Get_ColorEnconder(Convert.ToByte((int)(Slider_Opacity_BG.Value / 2)), Convert.ToByte(btn.Background.ToString().Substring(3, 2), 16), Convert.ToByte(btn.Background.ToString().Substring(5, 2), 16), Convert.ToByte(btn.Background.ToString().Substring(7, 2), 16)).ToString();
                            user_Profile.BG_Color_Outside = Get_ColorEnconder(0, Convert.ToByte(btn.Background.ToString().Substring(3, 2), 16), Convert.ToByte(btn.Background.ToString().Substring(5, 2), 16), Convert.ToByte(btn.Background.ToString().Substring(7, 2), 16)).ToString();
                        }

                        break;
                    case 1:
                        Resources["Color_Features_Main_Preview"] = ToSolidColorBrush(btn.Background.ToString());
                        user_Profile.Main_Color = btn.Background.ToString();
                        Btn_Primary_Content.Background = (SolidColorBrush)Resources["Color_Features_Main_Preview"];
                        break;
                    case 2:
                        Resources["Color_Features_Primary_Preview"] = ToSolidColorBrush(btn.Background.ToString());
                        user_Profile.Primary_Color = btn.Background.ToString();
                        Btn_Secondary_Content.Background = (SolidColorBrush)Resources["Color_Features_Primary_Preview"];
                        break;
                    case 3:
                        Resources["Color_Features_Secondary_Preview"] = ToSolidColorBrush(btn.Background.ToString());
                        user_Profile.Secondary_Color = btn.Background.ToString();
                        Btn_Secondary_Tertiary.Background = (SolidColorBrush)Resources["Color_Features_Secondary_Preview"];
                        break;
                }

                // Runs for every slot after the switch, so the slider color resource always
                // follows the clicked swatch, alpha included.
                Resources["Color_Slider_Value"] = Get_ColorEnconder(Convert.ToByte(btn.Background.ToString().Substring(1, 2), 16), Convert.ToByte(btn.Background.ToString().Substring(3, 2), 16), Convert.ToByte(btn.Background.ToString().Substring(5, 2), 16), Convert.ToByte(btn.Background.ToString().Substring(7, 2), 16));
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns the color drawn at a point inside `Border_ColorValue` by rendering the border to
        /// a bitmap and reading one pixel. Because the bitmap is `Pbgra32`, the red, green and blue
        /// bytes come back multiplied by alpha: a half-transparent pure red reads as red 0x80, not
        /// 0xFF. On any failure it returns a default `Color`, with all four channels zero.
        /// </summary>
        private Color GetColorAt(Point position)
        {
            try
            {
                // The border is drawn through a `VisualBrush` onto a fresh `DrawingVisual`, so the
                // render captures the border's current appearance at its own size and origin,
                // whatever its position on screen.
                VisualBrush viewBox = new VisualBrush(Border_ColorValue);
                // Fixed 96 DPI makes one bitmap pixel equal one layout unit, so `position` can be
                // used as pixel coordinates unchanged. A border with zero width or height cannot
                // produce a bitmap and ends in the catch.
                RenderTargetBitmap bitmap = new RenderTargetBitmap((int)Border_ColorValue.ActualWidth,
                                                                    (int)Border_ColorValue.ActualHeight,
                                                                    96,
                                                                    96,
                                                                    PixelFormats.Pbgra32);
                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                {
                    drawingContext.DrawRectangle(viewBox, null, new Rect(new Point(), new Size(Border_ColorValue.ActualWidth, Border_ColorValue.ActualHeight)));
                }
                bitmap.Render(drawingVisual);
                // `position` is truncated to whole pixels. A point outside the border makes the
                // crop fail, which also ends in the catch.
                var cropRect = new Int32Rect((int)position.X, (int)position.Y, 1, 1);
                var cropBmp = new CroppedBitmap(bitmap, cropRect);
                var pixels = new byte[4];
                cropBmp.CopyPixels(pixels, 4, 0);
                // The bytes come out in BGRA order, so they are reordered into `FromArgb` as
                // alpha, red, green, blue.
                return Color.FromArgb(pixels[3], pixels[2], pixels[1], pixels[0]);
            }
            catch (Exception ex)
            {
                return new Color();
            }
        }

        /// <summary>
        /// When the opacity slider is released, replaces the alpha of the active slot's color with
        /// the slider value, keeping its RGB. The change applies to the swatch, preview resource,
        /// history list and profile field. A swatch is matched only when its `Background` text
        /// equals the slot's stored string exactly.
        /// </summary>
        private void Slider_Opacity_BG_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The slider value is truncated to a byte; `Convert.ToByte` throws if the slider range
            // allows values above 255.
            byte opacity = Convert.ToByte((int)Slider_Opacity_BG.Value);
            // `newColor` is declared outside the loop, so if a matching stored string is neither 7
            // nor 9 characters long it keeps its earlier value, initially all channels zero.
            Color newColor = new Color();
            foreach (var item in Sp_Color_Selector.Children)
            {
                if (item is Button)
                {
                    Button b = item as Button;
                    switch (i_Current_ColorPanel)
                    {
                        case 0:
                            // The comparison uses the stored value as it is at that moment. After
                            // the first match updates `BG_Color_Main`, later swatches with the old
                            // text no longer match, so only one swatch per release is re-alphaed
                            // unless the new text equals the old.
                            if (b.Background.ToString().Equals(user_Profile.BG_Color_Main))
                            {
                                // A 7-character `"#RRGGBB"` string has its color pairs at offsets
                                // 1, 3 and 5. The 9-character `"#AARRGGBB"` form skips the old
                                // alpha pair at offset 1 and reads 3, 5 and 7. For example,
                                // `"#800C2238"` with the slider at 200 becomes `"#C80C2238"`.
                                if (user_Profile.BG_Color_Main.Length == 7)
                                {
                                    newColor = Get_ColorEnconder(opacity, Convert.ToByte(user_Profile.BG_Color_Main.Substring(1, 2), 16), Convert.ToByte(user_Profile.BG_Color_Main.Substring(3, 2), 16), Convert.ToByte(user_Profile.BG_Color_Main.Substring(5, 2), 16));
                                }
                                else if (user_Profile.BG_Color_Main.Length == 9)
                                {
                                    newColor = Get_ColorEnconder(opacity, Convert.ToByte(user_Profile.BG_Color_Main.Substring(3, 2), 16), Convert.ToByte(user_Profile.BG_Color_Main.Substring(5, 2), 16), Convert.ToByte(user_Profile.BG_Color_Main.Substring(7, 2), 16));
                                }

                                // The new brush is stored in the preview resource and the same
                                // instance assigned to the swatch, so the swatch's text now equals
                                // the new stored string.
                                Resources["Color_Wallpaper_Color_Value_BG_Preview"] = new SolidColorBrush(newColor);
                                b.Background = Resources["Color_Wallpaper_Color_Value_BG_Preview"] as SolidColorBrush;
                                // History entries equal to the old value are rewritten before the
                                // stored value changes. Reversing these two steps would make the
                                // comparison look for the new string and leave the history
                                // unchanged.
                                for (int i = 0; i < user_Profile.Temp_BG_Color.Count; i++)
                                {
                                    if (user_Profile.Temp_BG_Color[i].Equals(user_Profile.BG_Color_Main))
                                    {
                                        user_Profile.Temp_BG_Color[i] = newColor.ToString();
                                    }
                                }
                                user_Profile.BG_Color_Main = newColor.ToString();

                                //Update Preview
                                if(newColor.ToString().Length == 9)
                                {
                                    // Only the three preview stops are rebuilt, with full,
                                    // half-slider and zero alpha. `BG_Color_Center` and
                                    // `BG_Color_Outside` in the profile are not touched by this
                                    // handler.
                                    Resources["ShowCut_BG_Preview_3"] = Get_ColorEnconder(Convert.ToByte(newColor.ToString().Substring(1, 2), 16), Convert.ToByte(newColor.ToString().Substring(3, 2), 16), Convert.ToByte(newColor.ToString().Substring(5, 2), 16), Convert.ToByte(newColor.ToString().Substring(7, 2), 16));
                                    Resources["ShowCut_BG_Preview_2"] = Get_ColorEnconder(Convert.ToByte((int)(Slider_Opacity_BG.Value / 2)), Convert.ToByte(newColor.ToString().Substring(3, 2), 16), Convert.ToByte(newColor.ToString().Substring(5, 2), 16), Convert.ToByte(newColor.ToString().Substring(7, 2), 16));
                                    Resources["ShowCut_BG_Preview_1"] = Get_ColorEnconder(0, Convert.ToByte(newColor.ToString().Substring(3, 2), 16), Convert.ToByte(newColor.ToString().Substring(5, 2), 16), Convert.ToByte(newColor.ToString().Substring(7, 2), 16));
                                }
                            }
                            break;
                        case 1:
                            // Main, primary and secondary follow the same match, re-alpha, history
                            // rewrite and store sequence as the background, without preview stops.
                            if (b.Background.ToString().Equals(user_Profile.Main_Color))
                            {
                                if (user_Profile.Main_Color.Length == 7)
                                {
                                    newColor = Get_ColorEnconder(opacity, Convert.ToByte(user_Profile.Main_Color.Substring(1, 2), 16), Convert.ToByte(user_Profile.Main_Color.Substring(3, 2), 16), Convert.ToByte(user_Profile.Main_Color.Substring(5, 2), 16));
                                }
                                else if (user_Profile.Main_Color.Length == 9)
                                {
                                    newColor = Get_ColorEnconder(opacity, Convert.ToByte(user_Profile.Main_Color.Substring(3, 2), 16), Convert.ToByte(user_Profile.Main_Color.Substring(5, 2), 16), Convert.ToByte(user_Profile.Main_Color.Substring(7, 2), 16));
                                }

                                Resources["Color_Features_Main_Preview"] = new SolidColorBrush(newColor);
                                b.Background = Resources["Color_Features_Main_Preview"] as SolidColorBrush;
                                for (int i = 0; i < user_Profile.Temp_Main_Color.Count; i++)
                                {
                                    if (user_Profile.Temp_Main_Color[i].Equals(user_Profile.Main_Color))
                                    {
                                        user_Profile.Temp_Main_Color[i] = newColor.ToString();
                                    }
                                }
                                user_Profile.Main_Color = newColor.ToString();
                            }
                            break;
                        case 2:
                            if (b.Background.ToString().Equals(user_Profile.Primary_Color))
                            {
                                if (user_Profile.Primary_Color.Length == 7)
                                {
                                    newColor = Get_ColorEnconder(opacity, Convert.ToByte(user_Profile.Primary_Color.Substring(1, 2), 16), Convert.ToByte(user_Profile.Primary_Color.Substring(3, 2), 16), Convert.ToByte(user_Profile.Primary_Color.Substring(5, 2), 16));
                                }
                                else if (user_Profile.Primary_Color.Length == 9)
                                {
                                    newColor = Get_ColorEnconder(opacity, Convert.ToByte(user_Profile.Primary_Color.Substring(3, 2), 16), Convert.ToByte(user_Profile.Primary_Color.Substring(5, 2), 16), Convert.ToByte(user_Profile.Primary_Color.Substring(7, 2), 16));
                                }

                                Resources["Color_Features_Primary_Preview"] = new SolidColorBrush(newColor);
                                b.Background = Resources["Color_Features_Primary_Preview"] as SolidColorBrush;
                                for (int i = 0; i < user_Profile.Temp_Primary_Color.Count; i++)
                                {
                                    if (user_Profile.Temp_Primary_Color[i].Equals(user_Profile.Primary_Color))
                                    {
                                        user_Profile.Temp_Primary_Color[i] = newColor.ToString();
                                    }
                                }
                                user_Profile.Primary_Color = newColor.ToString();
                            }
                            break;
                        case 3:
                            if (b.Background.ToString().Equals(user_Profile.Secondary_Color))
                            {
                                if (user_Profile.Secondary_Color.Length == 7)
                                {
                                    newColor = Get_ColorEnconder(opacity, Convert.ToByte(user_Profile.Secondary_Color.Substring(1, 2), 16), Convert.ToByte(user_Profile.Secondary_Color.Substring(3, 2), 16), Convert.ToByte(user_Profile.Secondary_Color.Substring(5, 2), 16));
                                }
                                else if (user_Profile.Secondary_Color.Length == 9)
                                {
                                    newColor = Get_ColorEnconder(opacity, Convert.ToByte(user_Profile.Secondary_Color.Substring(3, 2), 16), Convert.ToByte(user_Profile.Secondary_Color.Substring(5, 2), 16), Convert.ToByte(user_Profile.Secondary_Color.Substring(7, 2), 16));
                                }

                                Resources["Color_Features_Secondary_Preview"] = new SolidColorBrush(newColor);
                                b.Background = Resources["Color_Features_Secondary_Preview"] as SolidColorBrush;
                                for (int i = 0; i < user_Profile.Temp_Secondary_Color.Count; i++)
                                {
                                    if (user_Profile.Temp_Secondary_Color[i].Equals(user_Profile.Secondary_Color))
                                    {
                                        user_Profile.Temp_Secondary_Color[i] = newColor.ToString();
                                    }
                                }
                                user_Profile.Secondary_Color = newColor.ToString();
                            }
                            break;

                    }
                }
            }
        }

        /// <summary>
        /// Resets only the active slot to fixed strings chosen by `user_Profile.ProfileName`.
        /// "Working" and any unmatched name get the same values. "Meeting" and "Entertainment"
        /// share values for the background and main slots but differ for primary and secondary. The
        /// swatch row, history lists and slider are left as they are.
        /// </summary>
        private void Btn_Color_Default_Click(object sender, RoutedEventArgs e)
        {
            switch (i_Current_ColorPanel)
            {
                case 0:
                    // Unlike the picker, the background reset writes all three stop strings
                    // directly instead of deriving the center and outside stops from the slider.
                    switch (user_Profile.ProfileName)
                    {
                        case "Working":
                            user_Profile.BG_Color_Main = "#80000000";
                            user_Profile.BG_Color_Center = "#50000000";
                            user_Profile.BG_Color_Outside = "#FF000000";
                            break;
                        case "Meeting":
                            user_Profile.BG_Color_Main = "#FFFFFFFF";
                            user_Profile.BG_Color_Center = "#50FFFFFF";
                            user_Profile.BG_Color_Outside = "#00FFFFFF";
                            break;
                        case "Entertainment":
                            user_Profile.BG_Color_Main = "#FFFFFFFF";
                            user_Profile.BG_Color_Center = "#50FFFFFF";
                            user_Profile.BG_Color_Outside = "#00FFFFFF";
                            break;
                        default:
                            user_Profile.BG_Color_Main = "#80000000";
                            user_Profile.BG_Color_Center = "#50000000";
                            user_Profile.BG_Color_Outside = "#FF000000";
                            break;
                    }

                    // The preview resource and the three stop colors are parsed from the profile
                    // strings just set, so they always agree with the saved values.
                    Resources["Color_Wallpaper_Color_Value_BG_Preview"] = ToSolidColorBrush(user_Profile.BG_Color_Main);

                    //Update Preview
                    Resources["ShowCut_BG_Preview_3"] = ToSolidColorBrush(user_Profile.BG_Color_Main).Color;
                    // The center and outside stops use their own preset alphas, not half of the
                    // main alpha as the picker and swatch paths compute.
                    Resources["ShowCut_BG_Preview_2"] = ToSolidColorBrush(user_Profile.BG_Color_Center).Color;
                    Resources["ShowCut_BG_Preview_1"] = ToSolidColorBrush(user_Profile.BG_Color_Outside).Color;

                    Btn_Widget_BG.Background = Resources["Color_Wallpaper_Color_Value_BG_Preview"] as SolidColorBrush;
                    break;
                case 1:
                    switch (user_Profile.ProfileName)
                    {
                        case "Working":
                            user_Profile.Main_Color = "#FFFFFFFF";
                            break;
                        case "Meeting":
                            user_Profile.Main_Color = "#FF000000";
                            break;
                        case "Entertainment":
                            user_Profile.Main_Color = "#FF000000";
                            break;
                        default:
                            user_Profile.Main_Color = "#FFFFFFFF";
                            break;
                    }

                    // Primary and secondary presets are 7-character `"#RRGGBB"` strings, while the
                    // main slot's presets carry an explicit alpha. Each is turned into a brush by
                    // `ToSolidColorBrush`.
                    Resources["Color_Features_Main_Preview"] = ToSolidColorBrush(user_Profile.Main_Color);
                    Btn_Primary_Content.Background = Resources["Color_Features_Main_Preview"] as SolidColorBrush;
                    break;
                case 2:
                    switch (user_Profile.ProfileName)
                    {
                        case "Working":
                            user_Profile.Primary_Color = "#C3E7F5";
                            break;
                        case "Meeting":
                            user_Profile.Primary_Color = "#9D7D52";
                            break;
                        case "Entertainment":
                            user_Profile.Primary_Color = "#17729D";
                            break;
                        default:
                            user_Profile.Primary_Color = "#F5EBD5";
                            break;
                    }

                    Resources["Color_Features_Primary_Preview"] = ToSolidColorBrush(user_Profile.Primary_Color);                    
                    Btn_Secondary_Content.Background = Resources["Color_Features_Primary_Preview"] as SolidColorBrush;
                    break;
                case 3:
                    switch (user_Profile.ProfileName)
                    {
                        case "Working":
                            user_Profile.Secondary_Color = "#65A9DE";
                            break;
                        case "Meeting":
                            user_Profile.Secondary_Color = "#62440A";
                            break;
                        case "Entertainment":
                            user_Profile.Secondary_Color = "#4434A3";
                            break;
                        default:
                            user_Profile.Secondary_Color = "#E6CE9F";
                            break;
                    }

                    Resources["Color_Features_Secondary_Preview"] = ToSolidColorBrush(user_Profile.Secondary_Color);
                    Btn_Secondary_Tertiary.Background = Resources["Color_Features_Secondary_Preview"] as SolidColorBrush;
                    break;
            }
        }

        /// <summary>
        /// Plays or pauses the preview video and every wallpaper thumbnail's video together,
        /// according to the dynamic checkbox.
        /// </summary>
        private void CheckBox_Dynamic_Click(object sender, RoutedEventArgs e)
        {
            // `IsChecked` is a nullable bool, so the indeterminate state (null) is handled like
            // unchecked and pauses playback.
            if (CheckBox_Dynamic.IsChecked == true)
            {
                // The preview player is changed only when it has a source.
                if (media_Preview.Source != null) media_Preview.LoadedBehavior = MediaState.Play;
            }
            else
            {
                if (media_Preview.Source != null) media_Preview.LoadedBehavior = MediaState.Pause;
            }

            // Only children of type `UC_HMI_WallpaperBtn` are changed; any other elements in the
            // wrap panel are skipped.
            for (int i = 0; i < WP_WallpaperData.Children.Count; i++)
            {
                if (WP_WallpaperData.Children[i] is UC_HMI_WallpaperBtn)
                {
                    (WP_WallpaperData.Children[i] as UC_HMI_WallpaperBtn)._Media.LoadedBehavior = CheckBox_Dynamic.IsChecked == true ? MediaState.Play : MediaState.Pause;
                }
            }
        }

        private void CheckBox_SoundEffect_Click(object sender, RoutedEventArgs e)
        {
        }
        
        /// <summary>
        /// Creates a new `UC_Vision_VideoEditor` on each click and calls its `Maximizar`, passing
        /// null for both the sender and event arguments.
        /// </summary>
        private async void Btn_OpenVideoEditor_Click(object sender, RoutedEventArgs e)
        {
            UC_Vision_VideoEditor ViewVideoEditor = new UC_Vision_VideoEditor();
            ViewVideoEditor.Maximizar(null, null);
        }
    }
}
