/*
 * Sizes and places WPF windows against the primary screen's work area. InitScreenDPI stores the
 * device scale factor in the shared ScreenDPI field. TransferWindowSize maps a height given
 * against a 2160-unit reference onto the work-area height, keeps the Width/Height aspect ratio and
 * shrinks to fit the work-area width. TransferWindowPostion then centres the window or moves it to
 * given coordinates, so it is usually called after sizing.
 */
namespace UC_Dynamic
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Forms;
    using System.Windows.Interop;
    using RPFM4_LIB.Secure;

    public static class C_ScreenView
    {
        internal static Double ScreenDPI = 1.0;
        internal static double DisplayMulti = 0.798;

        public static void InitScreenDPI(Window In_Window)
        {
            // FromVisual returns null for a window that has no presentation source yet, so call
            // this once the window has been shown or loaded.
            ScreenDPI = PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;
        }

        public static Size TransferWindowSize(Window In_Window, double Width, double Height)
        {
            DisplayMulti = 0.95;
            // Height must be non-zero because the aspect ratio divides by it. Example: work area
            // 1040 high, Height 1200, Width 1600 gives 1040/2160*1200*0.95 ≈ 548.9 high and ≈
            // 731.9 wide.
            double windowsHeight = ((SystemParameters.WorkArea.Height / 2160)* Height) * DisplayMulti;
            double windowsWidth = (windowsHeight) * (Width/Height);
            // With a 700-wide work area, scale ≈ 0.956 gives width 700 and height 525, keeping the
            // ratio.
            if (windowsWidth > SystemParameters.WorkArea.Width)
            {
                double scaleTool = (SystemParameters.WorkArea.Width) / (windowsWidth);
                windowsWidth = windowsWidth * scaleTool;

                windowsHeight = (windowsWidth) / (Width/Height);

            }

            if (In_Window != null)
            {
                In_Window.Width = windowsWidth;
                In_Window.Height = windowsHeight;
            }

            return new Size(windowsWidth, windowsHeight);
        }

        public static void TransferWindowPostion(Window In_Window, double In_Left, double In_Top)
        {
            if (In_Window != null)
            {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;
                // Both coordinates at 0 act as a request to centre rather than a literal top-left
                // position.
                if (In_Left == 0 && In_Top == 0)
                {
                    // ActualWidth is 0 before layout, so the requested Width is used instead,
                    // which is NaN while left on Auto.
                    double Temp_Width = In_Window.ActualWidth > 0 ? In_Window.ActualWidth : In_Window.Width;
                    double Temp_Height = In_Window.ActualHeight > 0 ? In_Window.ActualHeight : In_Window.Height;
                    if ((double.IsNaN(Temp_Width) == false) && (double.IsNaN(Temp_Height) == false))
                    {
                        In_Window.Left = (SystemParameters.WorkArea.Width - Temp_Width) / 2;
                        In_Window.Top = (SystemParameters.WorkArea.Height - Temp_Height) / 2;
                    }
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
