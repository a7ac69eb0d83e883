/*
 * Sizes and places WPF windows relative to the screen work area. InitScreenDPI stores the window's
 * horizontal device scale in ScreenDPI. TransferWindowSize turns a design size into a
 * work-area-relative size with the same aspect ratio. TransferWindowPostion either centres a
 * window or moves it to given coordinates. Both window methods do nothing to a null window, and
 * sizing before positioning lets centring use the new Width and Height.
 */
using HidSharp;
using HidSharp.Reports;
using System.Windows;

namespace UC_Gaming_Gear
{
    public static class C_ScreenView
    {
        internal static double ScreenDPI = 1;
        internal static double DisplayMulti = 0.798;
        public static void InitScreenDPI(Window In_Window)
        {
            // Needs the window to already have a presentation source. M11 is the horizontal scale
            // from device-independent units to device pixels, e.g. 1.5 at 144 DPI.
            ScreenDPI = PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;
        }

        public static Size TransferWindowSize(Window In_Window, double Width, double Height)
        {
            // This is set again on every call, so the 0.798 initializer only holds before the
            // first sizing.
            DisplayMulti = 0.95;

            // Height is read as a size on a 2160-pixel-tall design. Example: work area 1040 and
            // Height 1000 give 1040/2160*1000*0.95 ≈ 457.4, and Width 1600 then gives 731.9.
            double _height = SystemParameters.WorkArea.Height / 2160 * Height * DisplayMulti;
            double _width = (_height) * (Width / Height);

            // When that width would not fit, both sides shrink by the same rate, so the width
            // equals the work-area width and the aspect ratio is kept.
            if (_width > SystemParameters.WorkArea.Width)
            {
                double _rate = SystemParameters.WorkArea.Width / _width;
                _width *= _rate;
                _height = _width / (Width / Height);
            }
            if (In_Window != null)
            {
                In_Window.Width = _width;
                In_Window.Height = _height;
            }
            return new Size(_width, _height);
        }

        public static void TransferWindowPostion(Window In_Window, double In_Left, double In_Top)
        {
            if (In_Window != null)
            {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;
                // A position of (0,0) means centre the window in the work area; before layout,
                // while ActualWidth and ActualHeight are 0, the set Width and Height are used.
                if (In_Left == 0 && In_Top == 0)
                {
                    double Temp_Width = In_Window.ActualWidth > 0 ? In_Window.ActualWidth : In_Window.Width;
                    double Temp_Height = In_Window.ActualHeight > 0 ? In_Window.ActualHeight : In_Window.Height;
                    // Width and Height are NaN in WPF until set, so with no size known the window
                    // is left where it is.
                    if (double.IsNaN(Temp_Width) || double.IsNaN(Temp_Height))
                        return;
                    In_Window.Left = ((SystemParameters.WorkArea.Width - Temp_Width) / 2);
                    In_Window.Top = ((SystemParameters.WorkArea.Height - Temp_Height) / 2);
                }
                else
                {
                    In_Window.Left = In_Left;
                    In_Window.Top = In_Top;
                }
            }
        }
    }
}
