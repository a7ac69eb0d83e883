/*
 * Sizes and places WPF windows relative to the desktop work area. TransferWindowSize scales a
 * requested width and height to the work-area height, keeps the aspect ratio, and shrinks the
 * result again if it is wider than the work area. TransferWindowPostion then either centers the
 * window or puts it at the given coordinates. InitScreenDPI separately records the device scale of
 * a window that is already shown.
 */
using CS_CommonAPI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Threading;


namespace UC_Dynamic
{
    public static class C_ScreenView
    {
        internal static double ScreenDPI = 1;
        internal static double DisplayMulti = 0.798;

        public static void InitScreenDPI(Window In_Window)
        {
            // M11 of TransformToDevice is the horizontal device-pixel factor, for example 1.5 at
            // 144 DPI. FromVisual finds a presentation source only after the window has one, so
            // this is meant for a window that is already shown.
            ScreenDPI = System.Windows.PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;
        }

        public static Size TransferWindowSize(Window In_Window, double Width, double Height)
        {
            DisplayMulti = 0.95;
            // Example: a work-area height of 1080, Height 800 and Width 1200 give 1080 / 2160 *
            // 800 * 0.95 = 380, and the width is then 380 * 1.5 = 570.
            double dHeight = System.Windows.SystemParameters.WorkArea.Height / 2160 * Height * DisplayMulti;
            double dWidth = dHeight * (Width / Height);

            // If the scaled width is wider than the work area, both sides shrink by the same
            // factor. This keeps the aspect ratio and makes the width equal to the work-area
            // width.
            if (dWidth > System.Windows.SystemParameters.WorkArea.Width)
            {
                double dScale = System.Windows.SystemParameters.WorkArea.Width / dWidth;
                dWidth = dWidth * dScale;
                dHeight = dWidth / (Width / Height);
            }

            // A null window is allowed, and the computed size is still returned.
            if (null != In_Window)
            {
                In_Window.Width = dWidth;
                In_Window.Height = dHeight;
            }

            return new Size(dWidth, dHeight);
        }

        public static void TransferWindowPostion(Window In_Window, double In_Left, double In_Top)
        {
            if (null != In_Window)
            {
                In_Window.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                // Left and top both zero mean the window is centered in the work area rather than
                // placed at (0, 0).
                if (0 == In_Left && 0 == In_Top)
                {
                    // ActualWidth is zero before layout, so the set Width is used then. Width is
                    // NaN when it was never set, and in that case the window is not moved.
                    // Example: a 1920 by 1040 work area and a 570 by 380 window give Left 675 and
                    // Top 330.
                    double Temp_Width = In_Window.ActualWidth > 0 ? In_Window.ActualWidth : In_Window.Width;
                    double Temp_Height = In_Window.ActualHeight > 0 ? In_Window.ActualHeight : In_Window.Height;
                    if (!Double.IsNaN(Temp_Width) && !Double.IsNaN(Temp_Height))
                    {
                        In_Window.Left = (System.Windows.SystemParameters.WorkArea.Width - Temp_Width) / 2;
                        In_Window.Top = (System.Windows.SystemParameters.WorkArea.Height - Temp_Height) / 2;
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
