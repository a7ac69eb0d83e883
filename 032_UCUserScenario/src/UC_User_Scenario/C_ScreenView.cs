/*
 * Sizes and places WPF windows against the desktop work area. TransferWindowSize scales a design
 * size to the work-area height and then to its width, and applies the result to the window.
 * TransferWindowPostion then either centres the window or sets its corner. InitScreenDPI stores
 * the device scale factor in ScreenDPI.
 */
using System.Windows;

namespace UC_User_Scenario
{
    public static class C_ScreenView
    {
        internal static double ScreenDPI = 1.0;
        internal static double DisplayMulti = 0.798;

        public static void InitScreenDPI(Window In_Window)
        {
            // M11 is the horizontal device scale; for example, 1.5 at 144 DPI. The window must
            // already have a presentation source for this to resolve.
            ScreenDPI = PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;
        }
        public static Size TransferWindowSize(Window In_Window, double Width, double Height)
        {
            // Each call sets the multiplier to 0.95 before it is used.
            DisplayMulti = 0.95;
            // DW becomes the window height and DH the width. Example: a work-area height of 1040
            // with Height 2160 and Width 3840 gives DW = 1040 / 1 × 0.95 = 988 and DH = 988 ×
            // 1.778 ≈ 1756.
            double DW = SystemParameters.WorkArea.Height / (2160.0 / Height) * DisplayMulti;
            double DH = DW * (Width / Height);

            // If the result is too wide, both sides shrink by the same factor so the aspect ratio
            // holds. With a work-area width of 1600, Wise ≈ 0.911, so DH = 1600 and DW = 900.
            if (DH > SystemParameters.WorkArea.Width)
            {
                double Wise = SystemParameters.WorkArea.Width / DH;
                DH = DH * Wise;
                DW = DH / (Width / Height);
            }
            if (In_Window != null)
            {
                In_Window.Width = DH - 0.0;
                In_Window.Height = DW;
            }
            return new System.Windows.Size(DH, DW);
        }
        public static void TransferWindowPostion(Window In_Window, double In_Left, double In_Top)
        {
            if (In_Window != null)
            {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;
                // A position of (0,0) means "centre", so the exact top-left corner cannot be
                // requested through this method.
                if (In_Left == 0 && In_Top == 0)
                {
                    if (!double.IsNaN(In_Window.ActualWidth) && !double.IsNaN(In_Window.ActualHeight))
                    {
                        In_Window.Left = (SystemParameters.WorkArea.Width - In_Window.ActualWidth) / 2.0;
                        In_Window.Top = (SystemParameters.WorkArea.Height - In_Window.ActualHeight) / 2.0;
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
