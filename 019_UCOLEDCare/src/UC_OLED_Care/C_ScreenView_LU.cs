/*
 * Static helpers that size and place WPF windows relative to the primary work area.
 * TransferWindowSize scales Height against a 2160-high reference to the current work area and
 * keeps the aspect ratio. TransferWindowPostion then centres or places the window, and centring
 * reads the size the first call set.
 */
using System.Windows;
using System.Windows.Media;

namespace UC_OLED_Care
{
    public static class C_ScreenView_LU
    {
        #region - In_Fun. -
        #region - InitScreenDPI -
        public static void InitScreenDPI(System.Windows.Window In_Window)
        {
            // M11 is the horizontal scale from device-independent units to pixels, for example 1.5
            // at 144 DPI. FromVisual returns null for a window that has no presentation source
            // yet, so this must run after the window is shown.
            ScreenDPI = System.Windows.PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;
        }
        #endregion

        #region - TransferWindowSize -
        public static System.Windows.Size TransferWindowSize(System.Windows.Window In_Window, double Width, double Height)
        {
            // Each call overwrites the shared DisplayMulti with 0.95, so its initial 0.798 holds
            // only until the first sizing.
            DisplayMulti = 0.95;

            // Example: a work area 1040 high with Width 1600 and Height 1000 gives
            // 1040/2160*1000*0.95 ≈ 457.4 high and 457.4*1.6 ≈ 731.9 wide.
            double In_Height = (SystemParameters.WorkArea.Height / 2160) * Height * DisplayMulti;
            double In_Width = In_Height * (Width / Height);

            // adj : Width                                       
            if (In_Width > SystemParameters.WorkArea.Width)
            {
                // Both sides shrink by the same ratio, so the width equals the work area width and
                // the aspect ratio is kept.
                var ratio = SystemParameters.WorkArea.Width / In_Width;
                In_Width = In_Width * ratio;
                In_Height = In_Width / (Width / Height);
            }

            if (In_Window != null)
            {
                In_Window.Width = In_Width;
                In_Window.Height = In_Height;
            }

            return new Size(In_Width, In_Height);
        }
        #endregion

        #region - TransferWindowPostion -
        /// <summary>
        /// The point (0,0) means centre, so a window can never be placed at the top-left corner on
        /// purpose. Centring uses ActualWidth/ActualHeight, or the set Width/Height until layout has
        /// run, and ignores the work area offset.
        /// </summary>
        public static void TransferWindowPostion(System.Windows.Window In_Window, double In_Left = 0, double In_Top = 0)
        {
            if (In_Window != null)
            {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;

                if (In_Left == 0 && In_Top == 0)
                {
                    double Temp_Width = In_Window.ActualWidth > 0 ? In_Window.ActualWidth : In_Window.Width;
                    double Temp_Height = In_Window.ActualHeight > 0 ? In_Window.ActualHeight : In_Window.Height;
                    // Both values are NaN when Width/Height were never set and layout has not run,
                    // and the position is then left as it is.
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
        #endregion
        #endregion 

        #region - class gval. -
        internal static double ScreenDPI = 1;
        internal static double DisplayMulti = 0.798;
        #endregion
    }
}
