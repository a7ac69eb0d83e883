/*
 * Implements a color picker made of a color-wheel image, a black-to-color brightness bar with an
 * arrow marker, and three 0–255 text boxes for red, green and blue, all kept in step. Two arrays
 * carry the state. Array_BaseColorValue holds the full-strength color at the right end of the bar.
 * Array_CurrentColorValue holds the color shown in the preview ellipse and the text boxes, and
 * GetCurrentRGB returns it. Wheel clicks sample a bitmap pixel, bar drags scale the base color,
 * and typed values go through ParseRGB, which derives a hue angle, a base color via ParseHSV and a
 * bar position. Most user changes end by invoking SetColorCallback, so it must be assigned before
 * the control takes input.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Input;
using System.Drawing;
using System.Windows.Media.Animation;
using Color = System.Windows.Media.Color;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_ColorPalette4.xaml 的互動邏輯
    /// </summary>
    public partial class UC_ColorPalette4 : UserControl
    {
        int CircleR, ColorBlock_FocusIndex = -1;
        /// <summary>
        /// BrightnessOffest is the bar position as a fraction of its width, from 0 at the black end
        /// to 1 at the base color. ParseBrightness places the arrow from it, and it starts mid-bar.
        /// </summary>
        double CircleRadius, Area_Circle_Sum, Area_InSideCircle, Area_OutSideCircle, CircleAngle, BrightnessOffest = 0.5;
        /// <summary>
        /// Until a color is loaded, base holds zeros, so the first gradient drawn at load runs from
        /// black to black.
        /// </summary>
        byte[] Array_BaseColorValue = new byte[3];
        byte[] Array_CurrentColorValue = new byte[3];

        string ClickItemName = "";
        /// <summary>
        /// LockTextSync is raised while SyncTextColor writes the boxes, so TextChanged ignores
        /// those writes instead of re-parsing them and invoking the callback.
        /// </summary>
        bool LockTextSync = false, ColorPalette_Focus = false, BrightnessBar_Focus = false, bShift = false;
        public bool bRainbowChecked = false;
        System.Windows.Media.LinearGradientBrush LinearGradientBrush_Brush = new System.Windows.Media.LinearGradientBrush();

        Func<object> set_color_Callback;
        public UC_ColorPalette4()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again each time the control re-enters the visual tree, so removing
            // the handler makes this setup run only once.
            this.Loaded -= UserControl_Loaded;
            CircleRadius = Image_ColorPalette.Width / 2;
            //以半徑0.67倍直徑取出的圓的面積
            Area_InSideCircle = (int)((CircleRadius * 0.67) * (CircleRadius * 0.67));
            Area_OutSideCircle = CircleRadius * CircleRadius;
            // Draws the first bar gradient and places the arrow at the starting BrightnessOffest.
            ParseBrightness(Image_ColorPalette.IsEnabled);
        }
        /// <summary>
        /// Hides the inherited IsEnabled and offers only a setter. It enables or dims the child
        /// controls through ControlUI and leaves the UserControl's own enabled state unchanged.
        /// </summary>
        public bool IsEnabled
        {
            set
            {
                ControlUI(true, value);
            }
        }
        private void ColorBlock_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The sender must be a Path, because for any other type the as cast gives null and
            // reading Name throws.
            ClickItemName = (sender as System.Windows.Shapes.Path).Name;
        }
        private void ColorBlock_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }
        private void Image_ColorPalette_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This flag lets PreviewMouseMove keep sampling while the button is held. Any button
            // release or leaving the image clears it, so a drag ends at the image edge without
            // capturing the mouse.
            ColorPalette_Focus = true;
            ParseCirclePoint(e.GetPosition(Image_ColorPalette).X, e.GetPosition(Image_ColorPalette).Y);
            SyncColorBlock();
        }
        private void Image_ColorPalette_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (ColorPalette_Focus == true)
            {
                ParseCirclePoint(e.GetPosition(Image_ColorPalette).X, e.GetPosition(Image_ColorPalette).Y);
                SyncColorBlock();
            }
        }
        private void Image_ColorPalette_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            ColorPalette_Focus = false;
        }
        private void Image_ColorPalette_MouseLeave(object sender, MouseEventArgs e)
        {
            ColorPalette_Focus = false;
        }
        private void Rectangle_Brightness_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same drag pattern as the wheel: the flag enables sampling on move until a release or
            // a leave.
            BrightnessBar_Focus = true;
            ParseRectanglePoint(e.GetPosition(Rectangle_Brightness).X);
            SyncColorBlock();
        }
        private void Rectangle_Brightness_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (BrightnessBar_Focus == true)
            {
                ParseRectanglePoint(e.GetPosition(Rectangle_Brightness).X);
                SyncColorBlock();
            }
        }
        private void Rectangle_Brightness_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            BrightnessBar_Focus = false;
        }
        private void Rectangle_Brightness_MouseLeave(object sender, MouseEventArgs e)
        {
            BrightnessBar_Focus = false;
        }
        private void ParseRectanglePoint(double X)
        {
            // Scales every base channel by the pointer fraction. Example: with base (255,0,0) and
            // X at half the bar width, the offset is 0.5 and current becomes (127,0,0), because
            // the byte cast truncates 127.5.
            BrightnessOffest = X / Rectangle_Brightness.Width;
            byte[] TempValue = new byte[3];
            TempValue = Array_BaseColorValue;
            Array_CurrentColorValue = new byte[] {
                (byte)(TempValue[0] * BrightnessOffest),
                (byte)(TempValue[1] * BrightnessOffest),
                (byte)(TempValue[2] * BrightnessOffest) };

            // The ends snap to exact values. X below 2 pixels gives pure black, and X above 430
            // pixels gives the exact base color; both thresholds are fixed pixel counts, not
            // scaled by the bar width.
            if (X < 2)
            {
                Array_CurrentColorValue[0] = 0;
                Array_CurrentColorValue[1] = 0;
                Array_CurrentColorValue[2] = 0;
            }
            if (X > 430)
            {
                Array_CurrentColorValue[0] = Array_BaseColorValue[0];
                Array_CurrentColorValue[1] = Array_BaseColorValue[1];
                Array_CurrentColorValue[2] = Array_BaseColorValue[2];
            }
            Ellipse_CurrentColor.Fill = new SolidColorBrush(Color.FromArgb(Image_ColorPalette.IsEnabled == true ? (byte)255 : (byte)60, Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));
            SyncTextColor();
        }
        private void TextBox_Color_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Shift is tracked across KeyDown and KeyUp because digit keys pressed with Shift type
            // symbols.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bShift = true;

            // Key values 34–43 are D0–D9 and 74–83 are NumPad0–NumPad9. The same ranges are
            // checked on ImeProcessedKey for input that arrives through an IME. Besides digits,
            // only Back, Delete, Left, Right and Return pass, and while Shift is held every key is
            // blocked.
            if (bShift == true ||
                !((((int)e.Key >= 34 && (int)e.Key <= 43) || ((int)e.Key >= 74 && (int)e.Key <= 83)) ||
                ((e.Key == Key.ImeProcessed && (int)e.ImeProcessedKey >= 34 && (int)e.ImeProcessedKey <= 43) || (e.Key == Key.ImeProcessed && (int)e.ImeProcessedKey >= 74 && (int)e.ImeProcessedKey <= 83)) ||
                (e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Return)))
            {
                //只容許0-9
                e.Handled = true;
                return;
            }

            if (e.Key == Key.Return)
            {
                // Return on an empty box writes "0", which raises TextChanged; that handler
                // applies the color, so this one stops here.
                if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                {
                    (sender as TextBox).Text = "0";
                    e.Handled = true;
                    return;
                }

                // Rebuilds the state from all three boxes. ParseRGB sets current and derives base
                // and BrightnessOffest, then the preview, the bar and the arrow are redrawn. The
                // callback runs twice here, once inside SyncColorBlock and once directly.
                ParseRGB(new byte[] { Convert.ToByte(Text_ColorR.Text), Convert.ToByte(Text_ColorG.Text), Convert.ToByte(Text_ColorB.Text) });
                Ellipse_CurrentColor.Fill = new SolidColorBrush(Color.FromArgb(Image_ColorPalette.IsEnabled == true ? (byte)255 : (byte)60, Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));

                ParseBrightness(Image_ColorPalette.IsEnabled);
                SyncColorBlock();
                SetColorCallback();
            }
        }
        private void TextBox_Color_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bShift = false;
        }
        private void TextBox_Color_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (LockTextSync == true)
                return;

            int i;
            // Only text that parses as an integer is applied. Any other text stays until
            // PreviewLostKeyboardFocus corrects it.
            if (int.TryParse((sender as TextBox).Text, out i) == true)
            {
                // Out-of-range values become 255. Writing Text raises TextChanged again for this
                // box, which re-enters this handler with "255" before the rest of this call runs.
                if (i > 255 || i < 0)
                {
                    i = 255;
                    (sender as TextBox).Text = "255";
                }

                // Convert.ToByte fails on empty text, so empty sibling boxes become "0" first.
                // Each of these writes also re-enters this handler.
                if (string.IsNullOrWhiteSpace(Text_ColorR.Text))
                    Text_ColorR.Text = "0";
                if (string.IsNullOrWhiteSpace(Text_ColorG.Text))
                    Text_ColorG.Text = "0";
                if (string.IsNullOrWhiteSpace(Text_ColorB.Text))
                    Text_ColorB.Text = "0";

                ParseRGB(new byte[] { Convert.ToByte(Text_ColorR.Text), Convert.ToByte(Text_ColorG.Text), Convert.ToByte(Text_ColorB.Text) });
                Ellipse_CurrentColor.Fill = new SolidColorBrush(Color.FromArgb(Image_ColorPalette.IsEnabled == true ? (byte)255 : (byte)60, Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));
                // Base is replaced by the typed color, so the gradient ends at that color rather
                // than at the hue from ParseHSV. From here both fields refer to one array until a
                // path assigns a new array to either.
                Array_BaseColorValue = Array_CurrentColorValue;
                ParseBrightness(Image_ColorPalette.IsEnabled);
                SyncColorBlock();
                SetColorCallback();
            }
        }
        private void TextBox_Color_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Empty text becomes "0", and non-integer or out-of-range text becomes "255". Each
            // write raises TextChanged, which then applies the corrected value.
            if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
            {
                //因為沒寫出及時check錯誤時跳出提示並將文字復原,所以這邊補一個預防輸入為空白的錯誤檢查,空白時寫入預設值
                (sender as TextBox).Text = "0";
            }
            else
            {
                int i;
                if (int.TryParse((sender as TextBox).Text, out i) == true)
                {
                    if (i > 255 || i < 0)
                    {
                        i = 255;
                        (sender as TextBox).Text = "255";
                    }
                }
                else
                    (sender as TextBox).Text = "255";
            }
        }
        /// <summary>
        /// SyncColorBlock, the text handlers and the rainbow handlers invoke this with no null
        /// check and ignore its return value.
        /// </summary>
        public Func<object> SetColorCallback { set => set_color_Callback = value; get => set_color_Callback; }

        public void SetSelectionEnable(int index, bool enabled)
        {

        }
        void ControlUI(bool AllSwitch, bool IsEnabled)
        {
            // Switches the wheel, bar, click area and text boxes together. When disabled, the
            // wheel shows its disabled image, the preview and gradient are drawn at alpha 60, and
            // the arrow is hidden.
            Image_ColorPalette.IsEnabled = IsEnabled;
            if (IsEnabled == true)
                Image_ColorPalette.Fill = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/StyleZone/PerKey/NewPalette_Default.png")));
            else
                Image_ColorPalette.Fill = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/StyleZone/PerKey/NewPalette_Disable.png")));
            Ellipse_CurrentColor.Fill = new SolidColorBrush(Color.FromArgb(IsEnabled == true ? (byte)255 : (byte)60, Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));
            Rectangle_Brightness.IsEnabled = IsEnabled;
            Rectangle_Click.IsEnabled = IsEnabled;
            ParseBrightness(IsEnabled);
            Text_ColorR.IsEnabled = Text_ColorG.IsEnabled = Text_ColorB.IsEnabled = IsEnabled;
        }
        void SyncColorBlock()
        {
            // Only forwards to the callback; the wheel and bar handlers rely on it to publish each
            // sampled color.
            SetColorCallback();
        }
        void SyncTextColor()
        {
            // The lock covers all three writes, so TextChanged ignores each of them.
            LockTextSync = true;
            Text_ColorR.Text = Array_CurrentColorValue[0].ToString();
            Text_ColorG.Text = Array_CurrentColorValue[1].ToString();
            Text_ColorB.Text = Array_CurrentColorValue[2].ToString();
            LockTextSync = false;
        }
        void ParseCirclePoint(double X, double Y)
        {
            Bitmap BitmapImage = null;
            // The wheel bitmap is loaded and converted on every call and disposed at the end. The
            // pointer position is used directly as a pixel index, with no scaling between the
            // control size and the bitmap size.
            BitmapImage = ImageSourceToBitmap(new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/ParameterZone/NewPalette_Default.png", UriKind.Absolute)));

            // Only the far edges are tested. A point on or past them yields white for both base
            // and current.
            if (X < BitmapImage.Size.Width && Y < BitmapImage.Size.Height)
            {
                System.Drawing.Color Color = BitmapImage.GetPixel((int)X, (int)Y);
                // Base and current both take the sampled pixel, so the preview shows the
                // full-strength pixel whatever the bar position.
                Array_CurrentColorValue = new byte[3] { Color.R, Color.G, Color.B };
                Array_BaseColorValue = new byte[] { Color.R, Color.G, Color.B };
            }
            else
            {
                Array_CurrentColorValue = new byte[3] { 255, 255, 255 };
                Array_BaseColorValue = new byte[3] { 255, 255, 255 };
            }
            BitmapImage.Dispose();

            Ellipse_CurrentColor.Fill = new SolidColorBrush(Color.FromArgb(Image_ColorPalette.IsEnabled == true ? (byte)255 : (byte)60, Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));

            // Rebuilds the gradient toward the new base. BrightnessOffest is not changed here, so
            // the arrow keeps its place.
            ParseBrightness(Image_ColorPalette.IsEnabled);
            SyncTextColor();
        }
        /// <summary>
        /// Converts an ImageSource to an equivalent Bitmap. This code assumes a 32bppArgb jpg or png image source.
        /// </summary>
        public static Bitmap ImageSourceToBitmap(ImageSource imageSource)
        {
            // The cast throws for an ImageSource that is not a BitmapSource.
            BitmapSource bitmapSource = (BitmapSource)imageSource;

            Bitmap bitmap = new Bitmap(bitmapSource.PixelWidth, bitmapSource.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            // Int32Rect.Empty copies the whole image. The rows are written at the Bitmap's stride
            // into the locked buffer, whose size is height times stride.
            bitmapSource.CopyPixels(System.Windows.Int32Rect.Empty, bitmapData.Scan0, bitmapData.Height * bitmapData.Stride, bitmapData.Stride);

            bitmap.UnlockBits(bitmapData);
            // The caller owns the returned Bitmap and must dispose it, as ParseCirclePoint does.
            return bitmap;
        }
        void ParseRGB(byte[] In_RGB)
        {
            // Equal channels mean a gray whose channel spread is zero, which would divide by zero
            // in the hue formulas below. So grays take their own branch: base becomes white and
            // current becomes the gray value.
            if (In_RGB[0] == In_RGB[1] && In_RGB[1] == In_RGB[2])
            {
                Array_BaseColorValue[0] = 255;
                Array_BaseColorValue[1] = 255;
                Array_BaseColorValue[2] = 255;

                Array_CurrentColorValue[0] = In_RGB[0];
                Array_CurrentColorValue[1] = In_RGB[0];
                Array_CurrentColorValue[2] = In_RGB[0];

                // The bar gets a solid white fill whose alpha is the gray level. Each caller shown
                // calls ParseBrightness right afterward, which replaces this fill with the
                // gradient.
                Rectangle_Brightness.Fill = new SolidColorBrush(Color.FromArgb(In_RGB[0], Array_BaseColorValue[0], Array_BaseColorValue[1], Array_BaseColorValue[2]));
                // Example: (64,64,64) gives BrightnessOffest = 1 - 64/255 ≈ 0.75.
                BrightnessOffest = 1 - (double)In_RGB[0] / 255;

                return;
            }

            double Rp, Gp, Bp = 0;
            Rp = (double)In_RGB[0] / 255;
            Gp = (double)In_RGB[1] / 255;
            Bp = (double)In_RGB[2] / 255;
            double Cmax, Cmin, Delta;
            Cmax = Math.Max(Rp, Math.Max(Gp, Bp));
            Cmin = Math.Min(Rp, Math.Min(Gp, Bp));
            Delta = Cmax - Cmin;

            // CircleR is 360 minus the usual HSV hue, so it lies in 0–360 with pure red at 360.
            // Example: (255,0,0) takes the red branch with Gp >= Bp and gives 360 - 0 = 360, while
            // (0,255,0) gives 360 - (0 + 120) = 240.
            if (Cmax == Rp)
            {
                if (Gp >= Bp)
                    CircleR = Convert.ToInt32(360 - 60 * ((Gp - Bp) / Delta));
                else
                    CircleR = Convert.ToInt32(Math.Abs(60 * ((Gp - Bp) / Delta)));
            }
            else if (Cmax == Gp)
                CircleR = Convert.ToInt32(360 - (60 * ((Bp - Rp) / Delta) + 120));
            else if (Cmax == Bp)
                CircleR = Convert.ToInt32(360 - (60 * ((Rp - Gp) / Delta) + 240));

            // BrightnessOffest becomes 1 minus the HSL lightness. Pure red has lightness 0.5,
            // which puts the arrow mid-bar.
            BrightnessOffest = 1 - (Cmax + Cmin) / 2;
            // Base becomes the fully saturated color for this angle, so the bar runs from black to
            // that hue while current keeps the exact input.
            Array_BaseColorValue = ParseHSV(CircleR, 1, 1);
            Array_CurrentColorValue[0] = In_RGB[0];
            Array_CurrentColorValue[1] = In_RGB[1];
            Array_CurrentColorValue[2] = In_RGB[2];
            return;
        }
        byte[] ParseHSV(int In_CurrentR, double S, double V)
        {
            byte[] BaseColorValue = new byte[3];
            double h, f, p, q, t;

            int i = 0;
            // ParseRGB passes S and V as 1, so neither doubling happens on that path.
            if (S != 1)
                S = S * 2;
            if (V != 1)
                V = V * 2;

            // Turns the mirrored angle back into a sector position h from 0 up to 6. Example:
            // CircleR 240 gives h = 119/60 ≈ 1.98, so i = 1 and f ≈ 0.98, q ≈ 0.017 and case 1
            // yields (4,255,0).
            if (In_CurrentR == 360)
                h = 0;
            else
                h = (359 - In_CurrentR) / 60f;

            i = (int)Math.Truncate(h);
            f = h - i;
            p = V * (1 - S);
            q = V * (1 - S * f);
            t = V * (1 - S * (1 - f));

            // Each case is one 60-degree sector of the standard HSV-to-RGB conversion. V fills the
            // strongest channel, p the weakest, and q or t the channel that varies across the
            // sector.
            switch (i)
            {
                case 0:
                    BaseColorValue = new byte[] { (byte)(V * 255), (byte)(t * 255), (byte)(p * 255) };
                    break;
                case 1:
                    BaseColorValue = new byte[] { (byte)(q * 255), (byte)(V * 255), (byte)(p * 255) };
                    break;
                case 2:
                    BaseColorValue = new byte[] { (byte)(p * 255), (byte)(V * 255), (byte)(t * 255) };
                    break;
                case 3:
                    BaseColorValue = new byte[] { (byte)(p * 255), (byte)(q * 255), (byte)(V * 255) };
                    break;
                case 4:
                    BaseColorValue = new byte[] { (byte)(t * 255), (byte)(p * 255), (byte)(V * 255) };
                    break;
                case 5:
                    BaseColorValue = new byte[] { (byte)(V * 255), (byte)(p * 255), (byte)(q * 255) };
                    break;
            }

            // Near-pure primaries snap to the exact primary, so the (4,255,0) from the example
            // above becomes (0,255,0).
            if (BaseColorValue[0] > 210 && BaseColorValue[1] < 50 && BaseColorValue[2] < 50)
            {
                BaseColorValue[0] = 255;
                BaseColorValue[1] = 0;
                BaseColorValue[2] = 0;
            }
            else if (BaseColorValue[0] < 30 && BaseColorValue[1] > 230 && BaseColorValue[2] < 30)
            {
                BaseColorValue[0] = 0;
                BaseColorValue[1] = 255;
                BaseColorValue[2] = 0;
            }
            else if (BaseColorValue[0] < 30 && BaseColorValue[1] < 30 && BaseColorValue[2] > 230)
            {
                BaseColorValue[0] = 0;
                BaseColorValue[1] = 0;
                BaseColorValue[2] = 255;
            }
            return BaseColorValue;
        }
        void ParseBrightness(bool In_IsEnable = true)
        {
            // One gradient brush is reused. Its stops are cleared and rebuilt from the base color
            // on each call, with black at the left end and base at the right.
            LinearGradientBrush_Brush.GradientStops.Clear();
            if (In_IsEnable == true)
            {
                LinearGradientBrush_Brush.GradientStops.Add(new System.Windows.Media.GradientStop(Color.FromArgb(255, 0, 0, 0), 0.0));
                LinearGradientBrush_Brush.GradientStops.Add(new System.Windows.Media.GradientStop(Color.FromArgb(255, Array_BaseColorValue[0], Array_BaseColorValue[1], Array_BaseColorValue[2]), 1.0));
                Arrow.Fill = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                Arrow.Opacity = 1;
            }
            else
            {
                LinearGradientBrush_Brush.GradientStops.Add(new System.Windows.Media.GradientStop(Color.FromArgb(60, 0, 0, 0), 0.0));
                LinearGradientBrush_Brush.GradientStops.Add(new System.Windows.Media.GradientStop(Color.FromArgb(60, Array_BaseColorValue[0], Array_BaseColorValue[1], Array_BaseColorValue[2]), 1.0));
                Arrow.Fill = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                // When disabled, the arrow stays in the layout but is made invisible through
                // opacity.
                Arrow.Opacity = 0;
            }

            Rectangle_Brightness.Fill = LinearGradientBrush_Brush;
            // The arrow left equals the bar left plus width times BrightnessOffest, minus half the
            // arrow width. Before the first layout, ActualWidth is 0.
            Arrow.Margin = new Thickness(Rectangle_Brightness.Margin.Left + Rectangle_Brightness.Width * BrightnessOffest - Arrow.ActualWidth / 2, Arrow.Margin.Top, 0, 0);
        }

        /// <summary>
        /// BlockColor是UI圖示顯示,DefaultColor是加權後的RGB值
        /// </summary>
        /// <param name="BlockColor">各部位Label上的RGB值</param>
        /// <param name="DefaultColor">加權後的RGB值</param>
        public void InitBlockColor(byte[][] BlockColor, byte[] DefaultColor)
        {
            // Loads a color from outside without invoking the callback. The lock in SyncTextColor
            // also keeps TextChanged from invoking it.
            ParseRGB(DefaultColor);

            Ellipse_CurrentColor.Fill = new SolidColorBrush(Color.FromArgb(Image_ColorPalette.IsEnabled == true ? (byte)255 : (byte)60, Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));
            ParseBrightness(Image_ColorPalette.IsEnabled);
            SyncTextColor();
        }
        public void InitBlockColor_Dis(byte[][] BlockColor, byte[] DefaultColor)
        {
            ParseRGB(DefaultColor);

            // Same load as InitBlockColor, but it is always drawn dimmed with the arrow hidden,
            // whatever the enabled state, and no input is disabled.
            Ellipse_CurrentColor.Fill = new SolidColorBrush(Color.FromArgb(60, Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));
            ParseBrightness(false);
            SyncTextColor();
        }
        private void RainbowColor_Checked(object sender, RoutedEventArgs e)
        {
            ControlUI(false, false);
            // The flag is set after the UI switch and before the callback, so the callback sees
            // the new rainbow state. The unchecked handler keeps the same order.
            bRainbowChecked = true;
            SetColorCallback();
        }
        private void RainbowColor_Unchecked(object sender, RoutedEventArgs e)
        {
            ControlUI(false, true);
            bRainbowChecked = false;
            SetColorCallback();
        }
        public int ColorBlockFocus
        {
            // The setter discards its value, and the getter returns ColorBlock_FocusIndex, which
            // is initialized to -1.
            set
            {

            }
            get
            {
                return ColorBlock_FocusIndex;
            }
        }
        public byte[] GetCurrentRGB
        {
            get
            {
                // Returns the live array, not a copy. ParseRGB writes into it in place, so a held
                // reference sees those changes. The wheel and bar paths assign a new array, which
                // leaves a held reference unchanged.
                return Array_CurrentColorValue;
            }
        }
    }
}
