/*
 * Sizes and places WPF windows against the desktop work area. TransferWindowSize scales a design
 * size drawn for a screen 2160 units high to the work area height, and shrinks it to fit the width
 * when needed while keeping the aspect ratio. TransferWindowPostion then centres the window or
 * sets given coordinates. InitScreenDPI stores the device scale factor in shared state and needs a
 * window that is already shown.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace UC_System_Restore
{
    public static class C_ScreenView_LU
    {
        /// <summary>
        /// Device pixels per WPF unit; stays 1.0 until InitScreenDPI runs.
        /// </summary>
        internal static double ScreenDPI = 1.0;

        internal static double DisplayMulti = 0.798;

        public static void InitScreenDPI(Window In_Window)
        {
            // M11 is the horizontal scale, for example 1.5 on a 144 DPI display.
            ScreenDPI = PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;
        }

        public static Size TransferWindowSize(Window In_Window, double Width, double Height)
        {
            // Reset on every call, so sizing always uses 0.95.
            DisplayMulti = 0.95;
            try
            {
                // Example: a work area 1040 high and a 1920 by 1080 design give 1040 / 2160 × 1080
                // × 0.95 = 494 high and 494 × 1920 / 1080 ≈ 878 wide.
                double num = SystemParameters.WorkArea.Height / 2160.0 * Height * DisplayMulti;
                double num2 = num * (Width / Height);
                // When too wide, both sides shrink by one ratio so the width equals the work area
                // width.
                if (num2 > SystemParameters.WorkArea.Width)
                {
                    double num3 = SystemParameters.WorkArea.Width / num2;
                    num2 *= num3;
                    num = num2 / (Width / Height);
                }
                if (In_Window != null)
                {
                    In_Window.Width = num2;
                    In_Window.Height = num;
                }
                return new Size(num2, num);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return new Size(0.0, 0.0);
            }
        }

        public static void TransferWindowPostion(Window In_Window, double In_Left = 0.0, double In_Top = 0.0)
        {
            if (In_Window != null)
            {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;
                // Both coordinates at 0 mean centre, so an explicit top-left position of 0, 0 also
                // centres the window.
                if (In_Left == 0.0 && In_Top == 0.0)
                {
                    // Before layout ActualWidth is 0, so the requested size is used; an unset
                    // Width is NaN, and then no centring happens.
                    double Temp_Width = In_Window.ActualWidth > 0 ? In_Window.ActualWidth : In_Window.Width;
                    double Temp_Height = In_Window.ActualHeight > 0 ? In_Window.ActualHeight : In_Window.Height;
                    if (!double.IsNaN(Temp_Width) && !double.IsNaN(Temp_Height))
                    {
                        In_Window.Left = (SystemParameters.WorkArea.Width - Temp_Width) / 2.0;
                        In_Window.Top = (SystemParameters.WorkArea.Height - Temp_Height) / 2.0;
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
