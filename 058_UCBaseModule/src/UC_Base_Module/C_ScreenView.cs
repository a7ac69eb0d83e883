/*
 * Keeps two shared scale values and sizes and places WPF windows relative to the desktop work
 * area. InitScreenDPI reads the device scale from a window. TransferWindowSize scales a design
 * size to the work-area height and shrinks it to fit the width. TransferWindowPostion then centers
 * the window or puts it at given coordinates.
 */
using System.Windows;
using System.Windows.Media;

namespace UC_Base_Module
{
    public static class C_ScreenView
    {
        internal static double ScreenDPI = 1;
        /// <summary>
        /// Replaced with 0.95 on every TransferWindowSize call.
        /// </summary>
        internal static double DisplayMulti = 0.798;

        public static void InitScreenDPI(Window In_Window)
        {
            // M11 is the horizontal device-pixel scale, e.g. 1.5 at 144 DPI; the window needs a
            // presentation source, so call this once it is shown.
            ScreenDPI = PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;
        }

        public static Size TransferWindowSize(Window In_Window, double Width, double Height)
        {
            DisplayMulti = 0.95;
            // Example: work area 1040 high, design 1920x1080: 1040 / 2160 * 1080 * 0.95 = 494
            // high, then 494 * 1920 / 1080 ≈ 878.2 wide.
            double newHeight = SystemParameters.WorkArea.Height / 2160 * Height * DisplayMulti;
            double newWidth = newHeight * (Width / Height);
            if (newWidth > SystemParameters.WorkArea.Width)
            {
                // With an 800-wide work area the example becomes 800 wide and 800 / (1920 / 1080)
                // = 450 high, keeping the aspect ratio.
                double scale = SystemParameters.WorkArea.Width / newWidth;
                newWidth *= scale;
                newHeight = newWidth / (Width / Height);
            }
            if (In_Window != null)
            {
                In_Window.Width = newWidth;
                In_Window.Height = newHeight;
            }
            return new Size(newWidth, newHeight);
        }

        public static void TransferWindowPostion(Window In_Window, double In_Left, double In_Top)
        {
            if (In_Window != null)
            {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;
                // (0, 0) means center, so this method cannot place a window exactly at the
                // top-left corner.
                if (In_Left == 0 && In_Top == 0)
                {
                    // Before layout, ActualWidth and ActualHeight are 0, not NaN, so centering
                    // uses the set Width and Height until then.
                    double Temp_Width = In_Window.ActualWidth > 0 ? In_Window.ActualWidth : In_Window.Width;
                    double Temp_Height = In_Window.ActualHeight > 0 ? In_Window.ActualHeight : In_Window.Height;
                    if (!double.IsNaN(Temp_Width) && !double.IsNaN(Temp_Height))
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
