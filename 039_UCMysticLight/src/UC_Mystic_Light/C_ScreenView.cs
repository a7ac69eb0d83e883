/*
 * Sizes and places WPF windows relative to the desktop work area. TransferWindowSize scales the
 * requested height against the work area height, keeps the requested aspect ratio and applies the
 * result to the window if one is given. TransferWindowPostion either centres the window in the
 * work area or puts it at the given coordinates, and InitScreenDPI fills ScreenDPI from the
 * window's device transform.
 */
using CS_CommonAPI;

namespace UC_Mystic_Light
{
    public static class C_ScreenView
    {
        internal static double ScreenDPI = 1.0;
        internal static double DisplayMulti = 0.798;

        public static void InitScreenDPI(System.Windows.Window In_Window)
        {
            // M11 is the horizontal scale of the device transform, for example 1.5 at 144 DPI; the
            // window must already have a presentation source or FromVisual returns null.
            ScreenDPI = System.Windows.PresentationSource.FromVisual(In_Window as System.Windows.Media.Visual).CompositionTarget.TransformToDevice.M11;
        }

        public static System.Windows.Size TransferWindowSize(System.Windows.Window In_Window, double Width, double Height)
        {
            DisplayMulti = 0.95;
            // Example: a work area 1040 high with Width 2000 and Height 1000 gives iH = 1040 /
            // 2160 * 1000 * 0.95 ≈ 457.4 and iW ≈ 914.8.
            double iH = System.Windows.SystemParameters.WorkArea.Height / 2160.0 * Height * DisplayMulti;
            double iW = iH * (Width / Height);
            // A result wider than the work area is shrunk on both sides by the same factor, so the
            // width fits exactly and the ratio holds.
            if (iW > System.Windows.SystemParameters.WorkArea.Width)
            {
                double iZ = System.Windows.SystemParameters.WorkArea.Width / iW;
                iW = iW * iZ;
                iH = iW / (Width / Height);
            }
            if (In_Window != null)
            {
                In_Window.Width = iW;
                In_Window.Height = iH;
            }
            return new System.Windows.Size(iW, iH);
        }

        public static void TransferWindowPostion(System.Windows.Window In_Window, double In_Left, double In_Top)
        {
            if (In_Window != null)
            {
                In_Window.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                // (0,0) means centre, so this method cannot place a window at the top-left corner;
                // before layout ActualWidth is zero, so Width is used instead, and an unset (NaN)
                // size skips centring.
                if (In_Left == 0 && In_Top == 0)
                {
                    double Temp_Width = In_Window.ActualWidth > 0 ? In_Window.ActualWidth : In_Window.Width;
                    double Temp_Height = In_Window.ActualHeight > 0 ? In_Window.ActualHeight : In_Window.Height;
                    if (!double.IsNaN(Temp_Width) && !double.IsNaN(Temp_Height))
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
