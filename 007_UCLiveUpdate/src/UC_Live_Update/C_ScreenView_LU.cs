using System.Windows;
using System.Windows.Media;

namespace UC_Live_Update
{
    public static class C_ScreenView_LU
    {
        internal static double ScreenDPI = 1.00;
        internal static double DisplayMulti = 0.798;

        /// <summary>
        /// Retrieve screen DPI
        /// </summary>
        /// <param name="In_Window">Corrent display window object</param>
        public static void InitScreenDPI(Window In_Window)
        {
            // Reads the horizontal device scale. Call this only after the window has a
            // presentation source, because FromVisual returns null before then.
            ScreenDPI = PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;
        }

        /// <summary>
        /// Init main window size
        /// </summary>
        /// <param name="In_Window">Main Window Object</param>
        /// <param name="Width">Expect window width</param>
        /// <param name="Height">Expect window height</param>
        /// <returns>Custom size by resolution</returns>
        public static Size TransferWindowSize(Window In_Window, double Width, double Height)
        {
            DisplayMulti = 0.95;
            // Scales the requested height against a 2160-pixel reference work area. For example, a
            // work area 1080 high with Height 900 gives 1080/2160*900*0.95 = 427.5, and the width
            // keeps the Width/Height ratio.
            double customHeight = SystemParameters.WorkArea.Height / 2160 * Height * DisplayMulti;
            double customWidth = customHeight * (Width / Height);
            // If the ratio-preserving width is wider than the work area, the width is clamped to
            // the work area width and the height is recomputed to keep the aspect ratio.
            if (customWidth > SystemParameters.WorkArea.Width)
            {
                double ratio = SystemParameters.WorkArea.Width / customWidth;
                customWidth = ratio * customWidth;
                customHeight = customWidth / (Width / Height);
            }
            if (In_Window != null)
            {
                In_Window.Width = customWidth;
                In_Window.Height = customHeight;
            }
            return new Size(customWidth, customHeight);
        }

        /// <summary>
        /// Init main window position
        /// </summary>
        /// <param name="In_Window">Main Window Object</param>
        /// <param name="In_Left">specific left pos</param>
        /// <param name="In_Top">speicific top pos</param>
        public static void TransferWindowPostion(Window In_Window, double In_Left = 0, double In_Top = 0)
        {
            if (In_Window != null)
            {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;
                // (0, 0) means centre, so a top-left corner of exactly 0,0 cannot be requested.
                // Centring uses ActualWidth and ActualHeight, which stay 0 until layout has run,
                // so before that the set Width and Height are used instead.
                if (In_Left == 0 && In_Top == 0)
                {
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
