using System.Windows;
using System.Windows.Media;

namespace UC_Dynamic
{
    public static class C_ScreenView
    {
        /// <summary>
        /// ScreenDPI stays 1 until InitScreenDPI runs. That call needs a window that already has a
        /// presentation source. M11 is the horizontal scale, e.g. 1.5 at 144 DPI.
        /// </summary>
        internal static double ScreenDPI = 1;
        internal static double DisplayMulti = 0.798;
        public static void InitScreenDPI(Window In_Window)
        {
            ScreenDPI = PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;
        }

        /// <summary>
        /// 以螢幕大小為基準，依照比例自動調整視窗大小。
        /// </summary>
        /// <param name="In_Window"></param>
        /// <param name="Width"> 原始視窗長度 </param>
        /// <param name="Height"> 原始視窗高度 </param>
        /// <returns> 轉換後的實際視窗大小 Size 結構。
        /// .Width    //double == The structure of the horizontal Width (e.g., in pixels) of the logical area.
        /// .Height  //double == The structure of the vertical Height (e.g., in pixels) of the logical area.
        /// </returns>
        public static Size TransferWindowSize(Window In_Window, double Width, double Height)
        {
            // Every call resets DisplayMulti to 0.95, so the 0.798 start value lasts only until
            // the first call.
            DisplayMulti = 0.95;
            // Sizes against a 2160-high design. A work area 1040 high and Height 2000 give
            // 1040/2160*2000*0.95 ≈ 914.8. Width 3000 then gives ≈ 1372.2.
            double _Height = (SystemParameters.WorkArea.Height / 2160) * Height * DisplayMulti;
            double _Width = _Height * (Width / Height); //需考慮實際長寬比。
            // If the width overflows, it is clamped to the work-area width and the height is
            // recomputed, keeping the aspect ratio.
            if (_Width > SystemParameters.WorkArea.Width)
            {//當高轉換後，造成長超出螢幕範圍的話，反之。
                double _Percent = SystemParameters.WorkArea.Width / _Width;
                _Width = _Width * _Percent;
                _Height = _Width / (Width / Height);
            }

            // A null window only computes the size.
            if (In_Window != null)
            {
                In_Window.Width = _Width;
                In_Window.Height = _Height;
            }
            return new Size(_Width, _Height);
        }

        /// <param name="In_Window"></param>
        /// <param name="In_Left">指定左邊位置。</param>
        /// <param name="In_Top">指定上方位置。</param>
        public static void TransferWindowPostion(Window In_Window, double In_Left, double In_Top)
        {
            if (In_Window != null)
            {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual; //讓程式可以自由控制視窗起始位置。
                // (0,0) means "centre in the work area", so that exact corner can't be requested.
                // Centring uses the actual size, or the set Width/Height before the first layout pass.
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
