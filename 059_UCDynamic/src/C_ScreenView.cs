/*
 * Sizes and places WPF windows relative to the desktop work area. InitScreenDPI stores a shown
 * window's device-pixel scale in ScreenDPI. TransferWindowSize scales a requested size to the
 * work-area height, keeps its aspect ratio and clamps it to the work-area width.
 * TransferWindowPostion either centres a window or moves it to given coordinates; when centring,
 * size the window first, since centring reads its width and height.
 */
using System.Windows;

namespace UC_Dynamic
{
    public static class C_ScreenView
    {
        internal static double ScreenDPI = 1;
        internal static double DisplayMulti = 0.798;
        public static void InitScreenDPI(Window In_Window)
        {
            // M11 is device pixels per device-independent unit horizontally, e.g. 1.5 at 144 DPI;
            // FromVisual needs a window that is already shown, or there is no source to read.
            double physical = System.Windows.PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;
            double logical = 1;
            ScreenDPI = physical / logical;
        }
        //Scale down to x% 
        public static Size TransferWindowSize(Window In_Window, double Width, double Height)
        {
            // Every call sets the factor to 0.95, so the field's initial value never reaches this
            // calculation.
            DisplayMulti = 0.95;
            double W, H;
            // Example: work area 1080 high and a 3840x2160 request give H = 1080 / 2160 * 2160 *
            // 0.95 = 1026 and then W = 1026 * 3840 / 2160 = 1824.
            H = System.Windows.SystemParameters.WorkArea.Height / 2160 * Height * DisplayMulti;
            W = H * (Width / Height);
            if (W > System.Windows.SystemParameters.WorkArea.Width)
            {
                // Shrinks both sides by the same ratio: with a 1600-wide work area, Rt = 1600 /
                // 1824, so W = 1600 and H = 900.
                double Rt = System.Windows.SystemParameters.WorkArea.Width / W;
                W = W * Rt;
                H = W / (Width / Height);
            }
            if (In_Window != null)
            {
                In_Window.Width = W;
                In_Window.Height = H;
            }
            Size My_size = new Size(W, H);
            return My_size;
        }
        public static void TransferWindowPostion(Window In_Window, double In_Left, double In_Top)
        {
            if (In_Window != null)
            {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;
                // (0,0) means centre in the work area; ActualWidth is 0 before layout, so the
                // assigned Width is used instead, and a NaN (auto) size leaves the position
                // unchanged.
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
