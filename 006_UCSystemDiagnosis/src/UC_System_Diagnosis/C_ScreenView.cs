/*
 * Scales and places WPF windows relative to the screen's work area. TransferWindowSize scales a
 * size designed for a 2160-pixel-tall layout, keeps its aspect ratio and caps the width.
 * TransferWindowPostion then centres the window using that size, or places it at given
 * coordinates, so sizing should run first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_System_Diagnosis
{
    public static class C_ScreenView
    {
        internal static double ScreenDPI = 1;
        internal static double DisplayMulti = 0.798;

        public static void InitScreenDPI(Window In_Window)
        {
            // The window must already have a presentation source, such as after it is shown; M11
            // is the horizontal device scale, e.g. 1.5 at 150% scaling.
            ScreenDPI = PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11 * 1; // 若沒有設字型大小 / 1 ; 若字型大小設150%(看圖片尺寸調整)
        }

        /// <summary>
        /// 依照螢幕大小調整視窗尺寸(目前使用公式，會以In_Width、In_Height為輸入參數，利用公倍數或Maximum輸出自動調整後的視窗尺寸)
        /// </summary>
        /// <param name="In_Window">視窗實體</param>
        /// <param name="Width">視窗寬度</param>
        /// <param name="Height">視窗高度</param>
        /// <returns>視窗寬、高</returns>
        public static Size TransferWindowSize(Window In_Window, double Width, double Height)
        {
            // Set on every call, so the field's initial value never affects the result.
            DisplayMulti = 0.95; // 使用者螢幕調整比例
            /* 調整後公式 */
            double iHeight = (SystemParameters.WorkArea.Height / 2160 * Height) * DisplayMulti;//  工作區範圍內的像素高度(目前UI在3840*2160下開發)
            // Example: work-area height 1040 with a 1600x1000 design gives height
            // 1040/2160*1000*0.95 ≈ 457.4 and width 457.4*1.6 ≈ 731.9.
            double iWidth = iHeight * (Width / Height);
            /* 防呆判斷，UI尺寸 > 螢幕解析度尺寸，代表調整比例有錯誤，重新計算後輸出使用者螢幕解析度尺寸UI */
            if (iWidth > SystemParameters.WorkArea.Width)
            {
                // Shrinks the width to exactly the work-area width, then rederives height from the
                // same aspect ratio.
                double Temp_Display = (SystemParameters.WorkArea.Width / iWidth);
                iWidth *= Temp_Display;
                iHeight = iWidth / (Width / Height);
            }
            if (In_Window != null)
            {
                In_Window.Width = iWidth;
                In_Window.Height = iHeight;
            }
            /* 調整後公式結束*/
            return new Size(iWidth, iHeight);
        }

        /// <summary>
        /// UI置中功能
        /// </summary>
        /// <param name="In_Window"></param>
        public static void TransferWindowPostion(Window In_Window, double In_Left = 0, double In_Top = 0)
        {            
            // 若需要設定位置，需先修改WindowStartupLocation為Manual
            if (In_Window != null)
            {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;

                // Both defaults of 0 select centring instead of an explicit position.
                if(In_Left == 0 && In_Top == 0)
                {
                    double Temp_Width = In_Window.ActualWidth > 0 ? In_Window.ActualWidth : In_Window.Width;
                    double Temp_Height = In_Window.ActualHeight > 0 ? In_Window.ActualHeight : In_Window.Height;
                    // Width and Height are NaN when never set, so a window that is unsized and not
                    // yet laid out is left where it is.
                    if (!double.IsNaN(Temp_Width) && !double.IsNaN(Temp_Height))
                    {
                        // Centring uses ActualWidth/ActualHeight, which stay 0 until the window is
                        // laid out, so before that the set Width/Height are used instead.
                        In_Window.Left = (SystemParameters.WorkArea.Width - Temp_Width) / 2;
                        In_Window.Top = (SystemParameters.WorkArea.Height - Temp_Height) / 2;
                    } // 置中                   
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
