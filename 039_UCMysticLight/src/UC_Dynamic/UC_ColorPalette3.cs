/*
 * Implements a colour picker with a colour-wheel image, a black-to-colour brightness bar, three
 * 0–255 text boxes and a rainbow toggle. A wheel click puts the sampled bitmap pixel into both the
 * base and the current colour. The bar scales the base colour by the pointer's fraction of the bar
 * width. Typed values are turned back into a hue angle and a base colour by ParseRGB and ParseHSV.
 * Each path repaints the preview ellipse and mirrors the values into the text boxes under
 * LockTextSync. During drags only the SetColorCallback delegate runs; the device-specific send
 * happens on release, on leaving during a drag, or when the rainbow toggle changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.ComponentModel;
using Color = System.Windows.Media.Color;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_ColorPalette3.xaml 的交互逻辑
    /// </summary>
    public partial class UC_ColorPalette3 : UserControl
    {
        public UC_ColorPalette3()
        {
            InitializeComponent();
        }
        #region Color UI
        /// <summary>
        /// Hue angle from ParseRGB, between 0 and 360, which ParseHSV turns into the full-intensity
        /// base colour.
        /// </summary>
        int CircleR;
        double CircleRadius;
        double Area_Circle_Sum;
        double Area_InSideCircle;
        double Area_OutSideCircle;
        double CircleAngle;
        string ClickItemName = "";
        int ColorBlock_FocusIndex = -1;
        /// <summary>
        /// Full-intensity colour at the bright end of the brightness bar; the wheel sets it
        /// directly and ParseRGB derives it from a hue angle.
        /// </summary>
        byte[] Array_BaseColorValue = new byte[3];
        /// <summary>
        /// Colour shown in the preview ellipse, written to the text boxes and sent to devices; the
        /// bar sets it to a scaled copy of the base colour.
        /// </summary>
        byte[] Array_CurrentColorValue = new byte[3];
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing makes this run only once, even if the control is unloaded and loaded
            // again.
            this.Loaded -= UserControl_Loaded;
            {
                CircleRadius = Image_ColorPalette.Width / 2;
                // These are squared radii rather than true areas, since no factor of π is applied,
                // and the inner one uses 67% of the radius. A 200-wide image gives radius 100, an
                // inner value of (int)(67 × 67) = 4489 and an outer value of 10000.
                Area_InSideCircle = (int)(CircleRadius * 0.67 * (CircleRadius * 0.67));
                Area_OutSideCircle = CircleRadius * CircleRadius;

                // Draws the first black-to-base gradient and places the arrow at the starting
                // offset of 0.5.
                ParseBrightness(Image_ColorPalette.IsEnabled);
            }
        }

        #region ---Control UI---
        public bool IsEnabled
        {
            set
            {
                // Passing true as AllSwitch makes this setter switch the rainbow toggle along with
                // the wheel, bar and text boxes.
                ControlUI(true, value);
            }
        }
        #endregion

        #region ColorBlock Area
        private void ColorBlock_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ClickItemName = (sender as Path).Name;
        }

        private void ColorBlock_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion

        #region ColorPalette Area

        bool ColorPalette_Focus = false;
        private void Image_ColorPalette_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The focus flag makes later moves keep sampling until release or MouseLeave clears
            // it.
            ColorPalette_Focus = true;
            ParseCirclePoint(e.GetPosition(Image_ColorPalette).X, e.GetPosition(Image_ColorPalette).Y);
            // Only the callback runs during a drag; nothing goes to a device until the button is
            // released or the pointer leaves.
            SyncColorBlock();
        }

        private void Image_ColorPalette_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (ColorPalette_Focus)
            {
                ParseCirclePoint(e.GetPosition(Image_ColorPalette).X, e.GetPosition(Image_ColorPalette).Y);
                SyncColorBlock();
            }
        }

        private void Image_ColorPalette_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Unlike MouseLeave, this commits on any release over the wheel, whether or not the
            // press started on it.
            ColorPalette_Focus = false;

            // A negative part index means no part is selected, so nothing is sent.
            if (MainData.main_window.CurrentPartIndex < 0) { return; }

            // The values are read back from the text boxes, which SyncTextColor kept in step with
            // the current colour during the drag.
            byte R = Convert.ToByte(Text_ColorR.Text);
            byte G = Convert.ToByte(Text_ColorG.Text);
            byte B = Convert.ToByte(Text_ColorB.Text);
            byte uc = (byte)MainData.main_window.CurrentStyleIndex;
            switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
            {
                // Both device-ID cases run the same steps: lock the per-key UI, map the style
                // index, and, when the mapped style is not 7, send the colour before the style.
                // Other devices get nothing.
                case "VID_0DB0&PID_0D51":
                    MainData.main_window.PerKey_UI_Lock();
                    uc = Multimedia.Device_GM51.SwitchItemToStyle(uc);
                    if (uc != 7)
                    {
                        Multimedia.Device_GM51.SetColor(R, G, B);
                        Multimedia.Device_GM51.SetIntoStyle(uc);
                    }
                    break;
                case "VID_0DB0&PID_0D5B":
                    MainData.main_window.PerKey_UI_Lock();
                    uc = Multimedia.Device_GM51W.SwitchItemToStyle(uc);
                    if (uc != 7)
                    {
                        Multimedia.Device_GM51W.SetColor(R, G, B);
                        Multimedia.Device_GM51W.SetIntoStyle(uc);
                    }
                    break;
            }
        }

        /// <summary>
        /// Leaving the wheel during a drag also ends the drag and sends the colour, so releasing the button
        /// outside the wheel still commits the last picked colour.
        /// </summary>
        private void Image_ColorPalette_MouseLeave(object sender, MouseEventArgs e)
        {
            // Without an active drag, passing over the wheel sends nothing.
            if (!ColorPalette_Focus) { return; }
            ColorPalette_Focus = false;

            if (MainData.main_window.CurrentPartIndex < 0) { return; }

            byte R = Convert.ToByte(Text_ColorR.Text);
            byte G = Convert.ToByte(Text_ColorG.Text);
            byte B = Convert.ToByte(Text_ColorB.Text);
            byte uc = (byte)MainData.main_window.CurrentStyleIndex;
            switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
            {
                case "VID_0DB0&PID_0D51":
                    MainData.main_window.PerKey_UI_Lock();
                    uc = Multimedia.Device_GM51.SwitchItemToStyle(uc);
                    if (uc != 7)
                    {
                        Multimedia.Device_GM51.SetColor(R, G, B);
                        Multimedia.Device_GM51.SetIntoStyle(uc);
                    }
                    break;
                case "VID_0DB0&PID_0D5B":
                    MainData.main_window.PerKey_UI_Lock();
                    uc = Multimedia.Device_GM51W.SwitchItemToStyle(uc);
                    if (uc != 7)
                    {
                        Multimedia.Device_GM51W.SetColor(R, G, B);
                        Multimedia.Device_GM51W.SetIntoStyle(uc);
                    }
                    break;
            }
        }
        #endregion

        #region Brightness Area
        bool BrightnessBar_Focus = false;
        private void Rectangle_Brightness_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            BrightnessBar_Focus = true;
            // Dimming always starts from Array_BaseColorValue, so repeated drags do not compound.
            ParseRectanglePoint(e.GetPosition(Rectangle_Brightness).X);
            SyncColorBlock();
        }

        private void Rectangle_Brightness_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (BrightnessBar_Focus)
            {
                ParseRectanglePoint(e.GetPosition(Rectangle_Brightness).X);
                SyncColorBlock();
            }
        }

        private void Rectangle_Brightness_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // As with the wheel, any release over the bar commits, whether or not a drag came
            // before it.
            BrightnessBar_Focus = false;

            if (MainData.main_window.CurrentPartIndex < 0) { return; }

            byte R = Convert.ToByte(Text_ColorR.Text);
            byte G = Convert.ToByte(Text_ColorG.Text);
            byte B = Convert.ToByte(Text_ColorB.Text);
            byte uc = (byte)MainData.main_window.CurrentStyleIndex;
            switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
            {
                case "VID_0DB0&PID_0D51":
                    MainData.main_window.PerKey_UI_Lock();
                    uc = Multimedia.Device_GM51.SwitchItemToStyle(uc);
                    if (uc != 7)
                    {
                        Multimedia.Device_GM51.SetColor(R, G, B);
                        Multimedia.Device_GM51.SetIntoStyle(uc);
                    }
                    break;
                case "VID_0DB0&PID_0D5B":
                    MainData.main_window.PerKey_UI_Lock();
                    uc = Multimedia.Device_GM51W.SwitchItemToStyle(uc);
                    if (uc != 7)
                    {
                        Multimedia.Device_GM51W.SetColor(R, G, B);
                        Multimedia.Device_GM51W.SetIntoStyle(uc);
                    }
                    break;
            }
        }

        /// <summary>
        /// Leaving the bar during a drag ends the drag and commits the colour, the same as releasing the mouse
        /// button.
        /// </summary>
        private void Rectangle_Brightness_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!BrightnessBar_Focus) { return; }
            BrightnessBar_Focus = false;

            if (MainData.main_window.CurrentPartIndex < 0) { return; }

            byte R = Convert.ToByte(Text_ColorR.Text);
            byte G = Convert.ToByte(Text_ColorG.Text);
            byte B = Convert.ToByte(Text_ColorB.Text);
            byte uc = (byte)MainData.main_window.CurrentStyleIndex;
            switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
            {
                case "VID_0DB0&PID_0D51":
                    MainData.main_window.PerKey_UI_Lock();
                    uc = Multimedia.Device_GM51.SwitchItemToStyle(uc);
                    if (uc != 7)
                    {
                        Multimedia.Device_GM51.SetColor(R, G, B);
                        Multimedia.Device_GM51.SetIntoStyle(uc);
                    }
                    break;
                case "VID_0DB0&PID_0D5B":
                    MainData.main_window.PerKey_UI_Lock();
                    uc = Multimedia.Device_GM51W.SwitchItemToStyle(uc);
                    if (uc != 7)
                    {
                        Multimedia.Device_GM51W.SetColor(R, G, B);
                        Multimedia.Device_GM51W.SetIntoStyle(uc);
                    }
                    break;
            }
        }

        /// <summary>
        /// Fraction of the bar where the arrow sits, from 0 at the black end to 1 at the base
        /// colour; ParseRectanglePoint sets it from the pointer and ParseRGB from lightness.
        /// </summary>
        double BrightnessOffest = 0.5;
        //Parse RectanglePoint By Brightness
        private void ParseRectanglePoint(double X)
        {
            // On a 432-wide bar, X = 216 gives 0.5, so a base of (255, 123, 0) becomes (127, 61,
            // 0) once the byte casts truncate.
            BrightnessOffest = X / Rectangle_Brightness.Width;
            byte[] TmpColorValue = new byte[3];
            // Only the reference is copied; the base colour is read here and not changed.
            TmpColorValue = Array_BaseColorValue;
            Array_CurrentColorValue = new byte[] { (byte)(TmpColorValue[0] * BrightnessOffest), (byte)(TmpColorValue[1] * BrightnessOffest), (byte)(TmpColorValue[2] * BrightnessOffest) };

            // Within 2 of the left end the colour snaps to black, and past 430 it snaps to the
            // undimmed base, so both ends can be reached exactly.
            if (X < 2)
            {
                Array_CurrentColorValue[0] = 0x00;
                Array_CurrentColorValue[1] = 0x00;
                Array_CurrentColorValue[2] = 0x00;
            }

            if (X > (430))
            {
                Array_CurrentColorValue[0] = Array_BaseColorValue[0];
                Array_CurrentColorValue[1] = Array_BaseColorValue[1];
                Array_CurrentColorValue[2] = Array_BaseColorValue[2];
            }

            Ellipse_CurrentColor.Fill = new SolidColorBrush(Color.FromArgb(Image_ColorPalette.IsEnabled ? (byte)255 : (byte)60, Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));
            // This method does not call ParseBrightness, so the gradient is not rebuilt here.
            SyncTextColor();
        }
        #endregion

        #region Color TextBox Area
        /// <summary>
        /// Set while code writes the text boxes, so that TextChanged ignores those writes.
        /// </summary>
        bool LockTextSync = false;
        /// <summary>
        /// Tracks a held Shift key between KeyDown and KeyUp, because shifted digit keys produce
        /// symbols.
        /// </summary>
        bool bShift = false;

        private void TextBox_Color_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift) { bShift = true; }
            // While Shift is held every key is blocked. Otherwise only top-row and keypad digits,
            // Backspace, Delete, Left, Right and Enter get through. Tab is not in the list, so it
            // is swallowed too.
            if (bShift || ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) && (e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right && e.Key != Key.Enter)))
            {
                e.Handled = true;
            }
            else
            {
                if (e.Key == Key.Enter)
                {
                    // An empty box becomes "0", and that write goes through TextChanged, which
                    // applies the colour itself.
                    if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                    {
                        (sender as TextBox).Text = "0";
                        e.Handled = true;
                    }
                    else
                    {
                        // Enter re-applies all three boxes, leaving the base colour as ParseRGB
                        // sets it, and then notifies the callback.
                        ParseRGB(new byte[] { Convert.ToByte(Text_ColorR.Text), Convert.ToByte(Text_ColorG.Text), Convert.ToByte(Text_ColorB.Text) });
                        Ellipse_CurrentColor.Fill = new SolidColorBrush(Color.FromArgb(Image_ColorPalette.IsEnabled ? (byte)255 : (byte)60, Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));
                        ParseBrightness(Image_ColorPalette.IsEnabled);
                        SyncColorBlock();

                        SetColorCallback();
                    }
                }
            }
        }

        private void TextBox_Color_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift) { bShift = false; }
        }

        private void TextBox_Color_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Writes made by SyncTextColor are skipped, so updates made in code do not loop back
            // into ParseRGB.
            if (LockTextSync) { return; }

            int tmpv;
            // Text that does not parse as an integer, such as an empty box, is left alone here and
            // corrected when focus leaves.
            if (int.TryParse((sender as TextBox).Text, out tmpv))
            {
                // An out-of-range number becomes "255". That assignment raises this handler again
                // with the clamped value before this call carries on.
                if (tmpv > 255 || tmpv < 0) { (sender as TextBox).Text = "255"; tmpv = 255; }

                // Blank sibling boxes become "0" so the Convert.ToByte calls below have digits to
                // read; each of these assignments re-enters this handler as well.
                if (string.IsNullOrWhiteSpace(Text_ColorR.Text)) { Text_ColorR.Text = "0"; }
                if (string.IsNullOrWhiteSpace(Text_ColorG.Text)) { Text_ColorG.Text = "0"; }
                if (string.IsNullOrWhiteSpace(Text_ColorB.Text)) { Text_ColorB.Text = "0"; }
                ParseRGB(new byte[] { Convert.ToByte(Text_ColorR.Text), Convert.ToByte(Text_ColorG.Text), Convert.ToByte(Text_ColorB.Text) });
                Ellipse_CurrentColor.Fill = new SolidColorBrush(Color.FromArgb(Image_ColorPalette.IsEnabled ? (byte)255 : (byte)60, Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));
                // This assigns the reference, so base and current share one array until one of
                // them is given a new one. The bar's bright end also becomes the typed colour
                // itself rather than the hue from ParseRGB.
                Array_BaseColorValue = Array_CurrentColorValue;
                ParseBrightness(Image_ColorPalette.IsEnabled);
                SyncColorBlock();

                SetColorCallback();
            }
        }        

        private void TextBox_Color_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // When focus leaves, an empty box becomes "0" and a non-numeric or out-of-range one
            // becomes "255". Each such change goes through TextChanged.
            if (string.IsNullOrWhiteSpace((sender as TextBox).Text)) { (sender as TextBox).Text = "0"; }
            else
            {
                int tmpv;
                if (int.TryParse((sender as TextBox).Text, out tmpv))
                {
                    if (tmpv > 255 || tmpv < 0) { (sender as TextBox).Text = "255"; return; }
                }
                else
                {
                    (sender as TextBox).Text = "255";
                }
            }
        }
        #endregion
        #endregion

        #region Color Callback
        /// <summary>
        /// Each call site invokes it directly and ignores its result, so it has to be assigned
        /// before the picker is used.
        /// </summary>
        Func<object> set_color_Callback;
        public Func<object> SetColorCallback
        {
            // 定义事件访问器
            get { return set_color_Callback; }
            set { set_color_Callback = value; }
        }
        #endregion

        #region Zone Selection Event

        /// <summary>
        /// Only index 4, the rainbow toggle, is handled; other indexes are ignored.
        /// </summary>
        public void SetSelectionEnable(int index, bool enabled)
        {
            switch (index)
            {
                case 4: RainbowColor.IsEnabled = enabled; break;
            }
        }
        #endregion

        #region Ctrl UI
        /// <summary>
        /// AllSwitch decides whether the rainbow toggle is switched too. The public IsEnabled
        /// setter passes true, while the rainbow handlers pass false and leave the toggle as it is.
        /// </summary>
        private void ControlUI(bool AllSwitch, bool IsEnabled)
        {
            if (AllSwitch) { RainbowColor.IsEnabled = IsEnabled; }
            Image_ColorPalette.IsEnabled = IsEnabled;
            if (IsEnabled)
            {
                // The enabled and disabled wheel images are swapped, but ParseCirclePoint always
                // samples the enabled image.
                Image_ColorPalette.Fill = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/ParameterZone/NewPalette_Default.png")));
            }
            else
            {
                Image_ColorPalette.Fill = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/ParameterZone/NewPalette_Disable.png")));
            }
            // Alpha 60 is the dimmed look used throughout this control for the disabled state.
            Ellipse_CurrentColor.Fill = new SolidColorBrush(Color.FromArgb(IsEnabled ? (byte)255 : (byte)60, Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));
            Rectangle_Brightness.IsEnabled = IsEnabled;
            Rectangle_Click.IsEnabled = IsEnabled;
            ParseBrightness(IsEnabled);

            Text_ColorR.IsEnabled = Text_ColorG.IsEnabled = Text_ColorB.IsEnabled = IsEnabled;
        }
        #endregion

        #region ColorBlock Area
        /// <summary>
        /// Runs on every mouse move of a wheel or bar drag, so the callback sees each intermediate
        /// colour.
        /// </summary>
        void SyncColorBlock()
        {
            SetColorCallback();
        }

        void SyncTextColor()
        {
            // Without the lock, each assignment would run TextChanged, which re-derives the base
            // colour and invokes the callback for a value that came from here.
            LockTextSync = true;
            Text_ColorR.Text = Array_CurrentColorValue[0].ToString();
            Text_ColorG.Text = Array_CurrentColorValue[1].ToString();
            Text_ColorB.Text = Array_CurrentColorValue[2].ToString();
            LockTextSync = false;
        }
        #endregion

        #region ColorPalette Area
        //Parse CirclePoint By Axis
        private void ParseCirclePoint(double X, double Y)
        {
            Bitmap data = null;
            // The enabled palette image is loaded and converted on each call, including every drag
            // move, and is disposed below.
            data = ImageSourceToBitmap(new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/ParameterZone/NewPalette_Default.png", UriKind.Absolute)));

            // Points on or past the bitmap's right or bottom edge give white for both the current
            // and base colour.
            if (X < data.Size.Width)
            {
                if (Y < data.Size.Height)
                {
                    // Pointer coordinates are used directly as pixel indices, so they line up only
                    // when the element's size in device-independent units equals the image's pixel
                    // size.
                    System.Drawing.Color pixelcolor = data.GetPixel((int)X, (int)Y);
                    Array_CurrentColorValue = new byte[] { pixelcolor.R, pixelcolor.G, pixelcolor.B };
                    // The sampled colour becomes both base and current, so a wheel pick drops any
                    // dimming from the bar while the arrow keeps its old offset.
                    Array_BaseColorValue = new byte[] { pixelcolor.R, pixelcolor.G, pixelcolor.B };
                }
                else
                {
                    Array_CurrentColorValue = new byte[] { 255, 255, 255 };
                    Array_BaseColorValue = new byte[] { 255, 255, 255 };
                }
            }
            else
            {
                Array_CurrentColorValue = new byte[] { 255, 255, 255 };
                Array_BaseColorValue = new byte[] { 255, 255, 255 };
            }

            data.Dispose();

            Ellipse_CurrentColor.Fill = new SolidColorBrush(Color.FromArgb(Image_ColorPalette.IsEnabled ? (byte)255 : (byte)60, Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));
            ParseBrightness(Image_ColorPalette.IsEnabled);
            SyncTextColor();
        }

        // This is the BitmapSource to Bitmap conversion
        public static Bitmap ImageSourceToBitmap(ImageSource imageSource)
        {
            // Throws InvalidCastException when the source is not a BitmapSource.
            BitmapSource bmpSource = (BitmapSource)imageSource;
            // The caller owns the returned bitmap and must dispose it, as ParseCirclePoint does.
            Bitmap bmp = new Bitmap(bmpSource.PixelWidth, bmpSource.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            System.Drawing.Imaging.BitmapData data = bmp.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bmp.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            // Int32Rect.Empty copies the whole image into the locked buffer using the GDI+ stride.
            // CopyPixels keeps the source's own pixel format, so the result is correct only for a
            // 32-bit-per-pixel source.
            bmpSource.CopyPixels(System.Windows.Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
            bmp.UnlockBits(data);
            return bmp;
        }

        //Parse RGB By RGBValue
        private void ParseRGB(byte[] In_RGB)
        {
            // Greys have no hue. The base becomes white, the bar fill is white with the grey level
            // as alpha, and the offset is 1 minus that level, so (128, 128, 128) gives about
            // 0.498.
            if (In_RGB[0] == In_RGB[1] && In_RGB[1] == In_RGB[2])
            {
                Array_BaseColorValue[0] = Array_BaseColorValue[1] = Array_BaseColorValue[2] = (byte)255;

                Array_CurrentColorValue[0] = In_RGB[0];
                Array_CurrentColorValue[1] = In_RGB[0];
                Array_CurrentColorValue[2] = In_RGB[0];

                Rectangle_Brightness.Fill = new SolidColorBrush(Color.FromArgb(In_RGB[0], Array_BaseColorValue[0], Array_BaseColorValue[1], Array_BaseColorValue[2]));
                BrightnessOffest = 1 - (In_RGB[0] / 255.0);
                return;
            }

            double[] RGB = new double[3];
            RGB[0] = In_RGB[0] / 255.0;
            RGB[1] = In_RGB[1] / 255.0;
            RGB[2] = In_RGB[2] / 255.0;

            double MaxV = Math.Max(RGB[0], Math.Max(RGB[1], RGB[2]));
            double MinV = Math.Min(RGB[0], Math.Min(RGB[1], RGB[2]));

            double Sub = MaxV - MinV;
            // The angle is taken from whichever channel is largest, red checked first, so a
            // red-green tie takes this branch. For (255, 128, 0): max 1, min 0, Sub 1, and G ≥ B
            // gives 360 − 60 × 0.502 ≈ 329.9, rounded to 330. Pure red gives 360.
            if (MaxV == RGB[0])
            {
                if (RGB[1] >= RGB[2])//黄红
                {
                    CircleR = Convert.ToInt32(360 - (60 * ((RGB[1] - RGB[2]) / Sub)));
                }
                else//紫红
                {
                    // With blue above green the angle is 60 × (B − G) / Sub, so (255, 0, 128)
                    // gives about 30.
                    CircleR = Convert.ToInt32(Math.Abs(60 * ((RGB[1] - RGB[2]) / Sub)));
                }
            }
            else if (MaxV == RGB[1])
            {
                // Green-dominant colours land near 240 and blue-dominant ones near 120: (0, 255,
                // 0) gives 240 and (0, 0, 255) gives 120.
                CircleR = Convert.ToInt32(360 - ((60 * ((RGB[2] - RGB[0]) / Sub)) + 120));
            }
            else if (MaxV == RGB[2])
            {
                CircleR = Convert.ToInt32(360 - ((60 * ((RGB[0] - RGB[1]) / Sub)) + 240));
            }
            // The offset is 1 minus the HSL lightness; (255, 128, 0) has max 1 and min 0, giving
            // 0.5.
            BrightnessOffest = 1 - ((MaxV + MinV) / 2.0);

            // The base is rebuilt from the angle alone, while the current colour keeps the exact
            // typed values, written into its existing array.
            Array_BaseColorValue = ParseHSV(CircleR);
            Array_CurrentColorValue[0] = In_RGB[0];
            Array_CurrentColorValue[1] = In_RGB[1];
            Array_CurrentColorValue[2] = In_RGB[2];
        }

        /// <summary>
        /// Turns an angle into a full-intensity colour; each call in this file uses the default S
        /// and V of 1. Angle 330 maps to (359 − 330) / 60 = 0.483, which is sector 0 with f =
        /// 0.483, t = 0.483 and p = 0, giving (255, 123, 0). Angle 360 is forced to 0, which gives
        /// pure red.
        /// </summary>
        private byte[] ParseHSV(int In_CurrentR, double S = 1, double V = 1)
        {
            byte[] RGB = new byte[3];
            double Tmp_R, f, p, q, t;
            int i = 0;

            if (S != 1) { S *= 2; }
            if (V != 1) { V *= 2; }

            if (In_CurrentR == 360)
            {
                Tmp_R = 0;
            }
            else
            {
                Tmp_R = (359 - In_CurrentR) / 60.0f;
            }
            i = (int)Math.Truncate(Tmp_R);
            f = Tmp_R - i;
            p = V * (1 - S);
            q = V * (1 - (S * f));
            t = V * (1 - (S * (1 - f)));
            // Angles from 0 to 359 give sectors 0 to 5; RGB stays all zeros for any sector outside
            // that range.
            switch (i)
            {
                case 0: RGB = new byte[] { (byte)(V * 255), (byte)(t * 255), (byte)(p * 255) }; break;
                case 1: RGB = new byte[] { (byte)(q * 255), (byte)(V * 255), (byte)(p * 255) }; break;
                case 2: RGB = new byte[] { (byte)(p * 255), (byte)(V * 255), (byte)(t * 255) }; break;
                case 3: RGB = new byte[] { (byte)(p * 255), (byte)(q * 255), (byte)(V * 255) }; break;
                case 4: RGB = new byte[] { (byte)(t * 255), (byte)(p * 255), (byte)(V * 255) }; break;
                case 5: RGB = new byte[] { (byte)(V * 255), (byte)(p * 255), (byte)(q * 255) }; break;
            }

            // Near-primary results snap to the exact primary: angle 240 yields (4, 255, 0), which
            // becomes (0, 255, 0).
            if (RGB[0] > 210 && RGB[1] < 50 && RGB[2] < 50) { RGB[0] = 255; RGB[1] = 0; RGB[2] = 0; }
            else if (RGB[0] < 30 && RGB[1] > 230 && RGB[2] < 30) { RGB[0] = 0; RGB[1] = 255; RGB[2] = 0; }
            else if (RGB[0] < 30 && RGB[1] < 30 && RGB[2] > 230) { RGB[0] = 0; RGB[1] = 0; RGB[2] = 255; }
            return RGB;
        }
        #endregion

        #region Brightness Area
        /// <summary>
        /// Reused across calls; its stops are cleared and rebuilt each time instead of creating a
        /// new brush.
        /// </summary>
        LinearGradientBrush LinearGradientBrush_Brush = new LinearGradientBrush();

        /// <summary>
        /// Public flag that mirrors the rainbow toggle; its Checked and Unchecked handlers set it
        /// before the callback runs.
        /// </summary>
        public bool bRainbowChecked = false;

        private void ParseBrightness(bool In_IsEnable = true)
        {
            LinearGradientBrush_Brush.GradientStops.Clear();
            // When enabled, the stops are opaque and the arrow is shown. When disabled, the stops
            // use alpha 60 and the arrow is hidden with opacity 0.
            if (In_IsEnable)
            {
                LinearGradientBrush_Brush.GradientStops.Add(new System.Windows.Media.GradientStop(Color.FromArgb(255, 0, 0, 0), 0));
                LinearGradientBrush_Brush.GradientStops.Add(new System.Windows.Media.GradientStop(Color.FromArgb(255, Array_BaseColorValue[0], Array_BaseColorValue[1], Array_BaseColorValue[2]), 1));
                Arrow.Fill = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                Arrow.Opacity = 1;
            }
            else
            {
                LinearGradientBrush_Brush.GradientStops.Add(new System.Windows.Media.GradientStop(Color.FromArgb(60, 0, 0, 0), 0));
                LinearGradientBrush_Brush.GradientStops.Add(new System.Windows.Media.GradientStop(Color.FromArgb(60, Array_BaseColorValue[0], Array_BaseColorValue[1], Array_BaseColorValue[2]), 1));
                Arrow.Fill = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                Arrow.Opacity = 0;
            }
            Rectangle_Brightness.Fill = LinearGradientBrush_Brush;
            // The arrow slides along the 432-wide bar by the offset and is centred on that point.
            // With left 10, offset 0.5 and an arrow 8 wide, its left is 10 + 216 - 4 = 222. Before
            // the first layout pass ActualWidth is 0, so the arrow is not centred yet.
            Arrow.Margin = new Thickness((Rectangle_Brightness.Margin.Left + (Rectangle_Brightness.Width * BrightnessOffest)) - (Arrow.ActualWidth / 2), Arrow.Margin.Top, 0, 0);
        }
        #endregion

        #region for ColorTimer Time
        /// <summary>
        /// Loads a colour into the picker without invoking the callback or sending to a device,
        /// because SyncTextColor stops TextChanged from running its logic.
        /// </summary>
        public void InitBlockColor(byte[][] BlockColor, byte[] DefaultColor)
        {
            ParseRGB(DefaultColor);
            Ellipse_CurrentColor.Fill = new SolidColorBrush(Color.FromArgb(Image_ColorPalette.IsEnabled ? (byte)255 : (byte)60, Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));
            ParseBrightness(Image_ColorPalette.IsEnabled);
            SyncTextColor();
        }

        /// <summary>
        /// Same as InitBlockColor but always draws the dimmed look, whatever the wheel's enabled
        /// state; it does not change any control's IsEnabled.
        /// </summary>
        public void InitBlockColor_Dis(byte[][] BlockColor, byte[] DefaultColor)
        {
            ParseRGB(DefaultColor);
            Ellipse_CurrentColor.Fill = new SolidColorBrush(Color.FromArgb((byte)60, Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));
            ParseBrightness(false);
            SyncTextColor();
        }
        #endregion

        private void RainbowColor_Checked(object sender, RoutedEventArgs e)
        {
            // Greys out the wheel, bar and text boxes but leaves the rainbow toggle itself
            // enabled.
            ControlUI(false, false);
            bRainbowChecked = true;
            // The callback runs before the part check, so it fires even when no part is selected.
            SetColorCallback();


            if (MainData.main_window.CurrentPartIndex < 0) { return; }

            byte R = Convert.ToByte(Text_ColorR.Text);
            byte G = Convert.ToByte(Text_ColorG.Text);
            byte B = Convert.ToByte(Text_ColorB.Text);
            byte uc = (byte)MainData.main_window.CurrentStyleIndex;

            switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
            {
                case "VID_0DB0&PID_0D51":
                    //Device Color RGB
                    if (MainData.main_window.bGM51_RGB)
                    {
                        // This runs only when the main window's RGB flag is set. The device's
                        // bColorRGB is turned on before the colour and style are sent. Unlike the
                        // mouse commits, there is no per-key lock and no check for style 7.
                        uc = Multimedia.Device_GM51.SwitchItemToStyle(uc);
                        Multimedia.Device_GM51.bColorRGB = true;
                        Multimedia.Device_GM51.SetColor(R, G, B);
                        Multimedia.Device_GM51.SetIntoStyle(uc);
                    }
                    break;
                case "VID_0DB0&PID_0D5B":
                    //Device Color RGB
                    if (MainData.main_window.bGM51_RGB)
                    {
                        uc = Multimedia.Device_GM51W.SwitchItemToStyle(uc);
                        Multimedia.Device_GM51W.bColorRGB = true;
                        Multimedia.Device_GM51W.SetColor(R, G, B);
                        Multimedia.Device_GM51W.SetIntoStyle(uc);
                    }
                    break;
            }
        }

        private void RainbowColor_Unchecked(object sender, RoutedEventArgs e)
        {
            // Re-enables the picker and sends the same steps with bColorRGB cleared.
            ControlUI(false, true);
            bRainbowChecked = false;
            SetColorCallback();


            if (MainData.main_window.CurrentPartIndex < 0) { return; }

            byte R = Convert.ToByte(Text_ColorR.Text);
            byte G = Convert.ToByte(Text_ColorG.Text);
            byte B = Convert.ToByte(Text_ColorB.Text);
            byte uc = (byte)MainData.main_window.CurrentStyleIndex;

            switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
            {
                case "VID_0DB0&PID_0D51":
                    //Device Color RGB
                    if (MainData.main_window.bGM51_RGB)
                    {
                        uc = Multimedia.Device_GM51.SwitchItemToStyle(uc);
                        Multimedia.Device_GM51.bColorRGB = false;
                        Multimedia.Device_GM51.SetColor(R, G, B);
                        Multimedia.Device_GM51.SetIntoStyle(uc);
                    }
                    break;
                case "VID_0DB0&PID_0D5B":
                    //Device Color RGB
                    if (MainData.main_window.bGM51_RGB)
                    {
                        uc = Multimedia.Device_GM51W.SwitchItemToStyle(uc);
                        Multimedia.Device_GM51W.bColorRGB = false;
                        Multimedia.Device_GM51W.SetColor(R, G, B);
                        Multimedia.Device_GM51W.SetIntoStyle(uc);
                    }
                    break;
            }
        }

        public int ColorBlockFocus
        {
            get
            {
                return ColorBlock_FocusIndex;
            }
            set
            {
            }
        }

        public byte[] GetCurrentRGB
        {
            get
            {
                // Returns the field's own array. ParseRGB writes into it in place, while wheel and
                // bar picks replace it, so a held reference follows typed colours but not later
                // wheel or bar picks.
                return Array_CurrentColorValue;
            }
        }
    }
}
