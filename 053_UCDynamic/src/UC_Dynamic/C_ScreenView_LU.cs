/*
 * Static helpers that size a WPF window in proportion to the screen work area and place it either
 * centered or at given coordinates. InitScreenDPI separately records the device scale factor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;


namespace UC_Dynamic
{
    public static class C_ScreenView_LU
    {
         internal static double ScreenDPI = 1.0;
         internal static double DisplayMulti = 0.798; //解析度縮放比例

        /// <summary>
        /// M11 of the transform-to-device matrix is the horizontal device-pixel scale, for example
        /// 1.5 at 150% scaling. The window needs a presentation source, so it must already be shown
        /// or have its handle created.
        /// </summary>
        public static void InitScreenDPI(Window In_Window)
        {
            ScreenDPI = PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11; //Get Current DPI;
        }

        //依據螢幕高，等比例縮放 
        public static Size TransferWindowSize(Window In_Window, double Width, double Height)
        {
            // Reset on every call, so the initial 0.798 never takes part in sizing here.
            DisplayMulti = 0.95;

            // Example: a work area 1040 high and 1920 wide, with Width 3840 and Height 2160, gives
            // 1040/2160*2160*0.95 = 988 high and 988*3840/2160 ≈ 1756 wide. That fits, so the
            // rescale step is skipped.
            var tmp_Resize = ((System.Windows.SystemParameters.WorkArea.Height / 2160) * Height) * DisplayMulti;  //1.0畫面下的高解析比例

            var tmp_width = tmp_Resize * (Width / Height);

            if (tmp_width > System.Windows.SystemParameters.WorkArea.Width)  //寬比高超出螢幕寬時，重新等比例縮放
            {
                // The ratio is below 1, so the width becomes exactly the work area width and the
                // height follows from the aspect ratio.
                var ResizeAgain = (System.Windows.SystemParameters.WorkArea.Width / tmp_width);
                tmp_width = tmp_width * ResizeAgain;
                tmp_Resize = tmp_width / (Width / Height);
            }

            // A null window still gets the computed Size back.
            if (In_Window != null)
            {
                In_Window.Width = tmp_width;
                In_Window.Height = tmp_Resize;
            }
            return new Size(tmp_width, tmp_Resize);
        }
    
        public static void TransferWindowPostion(Window In_Window, double In_Left = 0 , double In_Top = 0 )
        {
            if (In_Window != null)
           {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;
                // Both offsets at zero means centering in the work area; any other pair is used as
                // absolute Left and Top.
                if (In_Left == 0 && In_Top == 0)
                {
                    // ActualWidth and ActualHeight are 0 before layout, so before that the set Width
                    // and Height are used.
                    double Temp_Width = In_Window.ActualWidth > 0 ? In_Window.ActualWidth : In_Window.Width;
                    double Temp_Height = In_Window.ActualHeight > 0 ? In_Window.ActualHeight : In_Window.Height;
                    // Width and Height are NaN when never set, and in that case centering is
                    // skipped rather than assigning NaN coordinates.
                    if (double.IsNaN(Temp_Width) == false && double.IsNaN(Temp_Height) == false)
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
