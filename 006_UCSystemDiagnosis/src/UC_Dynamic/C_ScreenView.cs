/*
 * Sizes and positions WPF windows against the desktop work area, and records the device scale
 * factor of a window. TransferWindowSize treats the given size as a design size for a
 * 2160-pixel-high area, scaling it to the current work-area height while keeping its aspect ratio.
 * TransferWindowPostion then centres the window or places it at given coordinates.
 */
using System.Windows;
using System.Windows.Media;

namespace UC_Dynamic
{
    public static class C_ScreenView
    {
        /// <summary>
        /// M11 is the horizontal scale from device-independent units to device pixels, 1.5 at 144
        /// DPI. The window must already have a presentation source, which it lacks before its
        /// handle is created.
        /// </summary>
        public static void InitScreenDPI(Window In_Window)
        {
            ScreenDPI = PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;
        }

        public static Size TransferWindowSize(Window In_Window, double Width, double Height)
        {
            // Overwrites the shared DisplayMulti, so after the first call its initial 0.798 is
            // gone for good.
            DisplayMulti = 0.95;
            // For a 1040-high work area and a 1600 by 1000 design, the height is 1040 / 2160 *
            // 1000 * 0.95, about 457.4, and the width is about 731.9. A zero Height makes the
            // ratio infinite or undefined.
            double TmpHeight = SystemParameters.WorkArea.Height / 2160 * Height * DisplayMulti;
            double TmpWidth = TmpHeight * (Width / Height);

            if (TmpWidth > SystemParameters.WorkArea.Width)
            {
                // Shrinks both sides by the same factor so the width exactly fills the work area
                // and the aspect ratio is kept.
                double Scale = SystemParameters.WorkArea.Width / TmpWidth;
                TmpWidth *= Scale;
                TmpHeight = TmpWidth / (Width / Height);
            }

            // With a null window the method only computes and returns the size.
            if (In_Window != null)
            {
                In_Window.Width = TmpWidth;
                In_Window.Height = TmpHeight;
            }
            return new Size(TmpWidth, TmpHeight);
        }

        public static void TransferWindowPostion(Window In_Window, double In_Left = 0, double In_Top = 0)
        {
            if (In_Window != null)
            {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;
                if (In_Left == 0 && In_Top == 0)
                {
                    // Centring uses ActualWidth and ActualHeight once the window has been laid
                    // out, and the set Width and Height before that. Passing (0,0) means centre, so
                    // the window can never be explicitly placed at the origin.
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

        /// <summary>
        /// Stays 1.0 until InitScreenDPI runs.
        /// </summary>
        internal static double ScreenDPI = 1.0;
        internal static double DisplayMulti = 0.798;
    }
}
