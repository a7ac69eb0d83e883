/*
 * Sizes and places WPF windows against the desktop work area. TransferWindowSize scales a design
 * size, measured against a 2160-unit-tall reference, to the work-area height times a factor, keeps
 * the aspect ratio, shrinks to fit the width, and applies the result to the window if one is
 * given. TransferWindowPostion centres a window when both coordinates are zero and otherwise puts
 * it at the given point. InitScreenDPI stores the device scale in ScreenDPI.
 */
using System.Windows;

namespace UC_Dynamic
{
    public static class C_ScreenView
    {
        internal static double ScreenDPI = 1.0;
        internal static double DisplayMulti = 0.798;

        public static void InitScreenDPI(Window In_Window)
        {
            // FromVisual returns null until the window has a presentation source, so call this
            // once the window has been shown. M11 is the horizontal device-independent-to-pixel
            // scale, for example 1.5 at 144 DPI.
            C_ScreenView.ScreenDPI = PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;
        }

        public static Size TransferWindowSize(Window In_Window, double Width, double Height)
        {

            // Each call resets the shared factor to 0.95 before the height formula reads it.
            DisplayMulti = 0.95;
            // Example: a work area 1040 high with a 3264×1836 design gives 1040/2160×1836×0.95 ≈
            // 839.8 high, and 839.8×(3264/1836) ≈ 1493 wide.
            double TargetHeight = SystemParameters.WorkArea.Height / 2160.0 * Height * DisplayMulti;
            double TargetWidth = TargetHeight * (Width / Height);

            // 調整邏輯...
            if (TargetWidth > SystemParameters.WorkArea.Width)
            {
                // This scales the width to exactly the work-area width, then derives the height
                // back from the aspect ratio.
                double ratio = SystemParameters.WorkArea.Width / TargetWidth;
                TargetWidth *= ratio;
                TargetHeight = TargetWidth / (Width / Height);
            }

            if (In_Window != null)
            {
                In_Window.Width = TargetWidth;
                In_Window.Height = TargetHeight;
            }

            return new Size(TargetWidth, TargetHeight);
        }

        public static void TransferWindowPostion(Window In_Window, double In_Left, double In_Top)
        {
            if (In_Window != null)
            {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;
                // Zero for both coordinates means "centre the window".
                if (In_Left == 0.0 && In_Top == 0.0)
                {
                    // ActualWidth is 0 before the first layout, so the set Width is used instead.
                    // If Width is NaN (auto), the window is left where it is.
                    double w = In_Window.ActualWidth > 0.0 ? In_Window.ActualWidth : In_Window.Width;
                    double h = In_Window.ActualHeight > 0.0 ? In_Window.ActualHeight : In_Window.Height;
                    if (!double.IsNaN(w) && !double.IsNaN(h))
                    {
                        In_Window.Left = (SystemParameters.WorkArea.Width - (w)) / 2.0;
                        In_Window.Top = (SystemParameters.WorkArea.Height - (h)) / 2.0;
                    }
                }
                else
                {
                    In_Window.Left = In_Left;
                    In_Window.Top = In_Top;
                }
            }
        }
    }//END class View
}
