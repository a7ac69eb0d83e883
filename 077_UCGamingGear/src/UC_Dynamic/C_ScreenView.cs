/*
 * Static helpers that size and place WPF windows against the desktop work area. TransferWindowSize
 * scales a requested size to the work area height while keeping its aspect ratio.
 * TransferWindowPostion either centers a window or puts it at given coordinates.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Markup;

namespace UC_Dynamic {
    public static class C_ScreenView {
        internal static double ScreenDPI = 1;
        /// <summary>
        /// Each TransferWindowSize call sets this to 0.95 before using it, so this initial value
        /// only holds until the first call.
        /// </summary>
        internal static double DisplayMulti = 0.95 * 0.84;
        public static void InitScreenDPI(Window In_Window) {
            // M11 is the horizontal device scale, e.g. 1.5 at 150% scaling; FromVisual gives null
            // until the window has a presentation source, so call this once the window is shown.
            ScreenDPI = PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;
        }
        public static Size TransferWindowSize(Window In_Window, double Width, double Height) {
            DisplayMulti = 0.95;
            // Example: work area 1040 high, Height 2000, Width 3000 gives NewHeight =
            // 1040/2160*2000*0.95 ≈ 914.8 and NewWidth ≈ 1372.2.
            double NewHeight = SystemParameters.WorkArea.Height / 2160 * Height * DisplayMulti;
            double NewWidth = NewHeight * ( Width / Height );
            if(NewWidth > SystemParameters.WorkArea.Width) {
                double Ratio = SystemParameters.WorkArea.Width / NewWidth;
                NewWidth *= Ratio;
                NewHeight = NewWidth / ( Width / Height );
            }

            if(In_Window != null) {
                In_Window.Width = NewWidth;
                In_Window.Height = NewHeight;
            }

            return new Size(NewWidth, NewHeight);
        }
        public static void TransferWindowPostion(Window In_Window, double In_Left, double In_Top) {
            if(In_Window != null) {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;
                // (0,0) means center; a Width left unset is NaN, which skips centering.
                if(In_Left == 0 && In_Top == 0) {
                    double Temp_Width = In_Window.ActualWidth > 0 ? In_Window.ActualWidth : In_Window.Width;
                    double Temp_Height = In_Window.ActualHeight > 0 ? In_Window.ActualHeight : In_Window.Height;
                    if(!(double.IsNaN(Temp_Width) || double.IsNaN(Temp_Height))) {
                        In_Window.Left = ( SystemParameters.WorkArea.Width - Temp_Width ) / 2;
                        In_Window.Top = ( SystemParameters.WorkArea.Height - Temp_Height ) / 2;
                    }
                } else {
                    In_Window.Left = In_Left;
                    In_Window.Top = In_Top;
                }
            }
        }
    }
}
