/*
 * Sizes and places WPF windows relative to the primary work area and keeps the device scale in
 * shared static fields. TransferWindowSize and its NavigationWindow twin scale a design size by
 * the work-area height, then shrink it to fit the work-area width. TransferWindowPostion then
 * either centres the window or puts it at the given coordinates.
 */
using System.Windows;
using System.Windows.Media;
using UC_Dynamic;

namespace UC_Dynamic
{
    public static class C_ScreenView
    {
        /// <summary>
        /// Starts at 1 and keeps that value until InitScreenDPI runs.
        /// </summary>
        internal static double ScreenDPI = 1;
        /// <summary>
        /// Both sizing methods overwrite this with 0.95 before using it, so the initial value only
        /// stands until one of them runs.
        /// </summary>
        internal static double DisplayMulti = 0.798;

        public static void InitScreenDPI(Window In_Window)
        {  //取得 WPF ScreenDPI
            // M11 is the horizontal DIP-to-pixel factor, e.g. 1.5 at 144 DPI. FromVisual returns
            // null until the window has a presentation source, so call this after the window is
            // shown.
            ScreenDPI = PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;
        }

        public static Size TransferWindowSize(Window In_Window, double Width, double Height)
        { //調整初始視窗大小
            DisplayMulti = 0.95;
            // Scale_Width holds the new height and Scale_Height the new width. With a work area
            // 1040 high and 1920 wide and a 1600×900 design: 1040/2160×900×0.95 ≈ 411.7 high, then
            // ×1600/900 ≈ 731.9 wide, which fits.
            double Scale_Width = SystemParameters.WorkArea.Height / 2160 * Height * DisplayMulti;
            //當目標視窗外框大於螢幕工作區寬度,重算偏移比例
            //計算目標視窗外框,若已知Width,計算Scale_Width,若已知Height,計算Scale_Height
            double Scale_Height = Scale_Width * (Width / Height); //再依據螢幕解析比例計算適當值
            // When the width overflows, both sides shrink by the same factor, so the width equals
            // the work-area width and the aspect ratio is kept.
            if (Scale_Height > SystemParameters.WorkArea.Width)
            {
                double tmpSacle = SystemParameters.WorkArea.Width / Scale_Height;
                Scale_Height *= tmpSacle;
                Scale_Width = Scale_Height / (Width / Height);
            }
            //套用視窗初始大小
            if (In_Window != null)
            {
                In_Window.Width = Scale_Height;
                In_Window.Height = Scale_Width;
            }
            // The Size is returned as (width, height). The calculation still runs when In_Window
            // is null.
            return new Size(Scale_Height, Scale_Width);
        }

        public static Size TransferWindowSizeN(System.Windows.Navigation.NavigationWindow In_Window, double Width, double Height)
        { //調整初始視窗大小
            DisplayMulti = 0.95;
            // Same calculation as TransferWindowSize, applied to a NavigationWindow.
            double Scale_Width = SystemParameters.WorkArea.Height / 2160 * Height * DisplayMulti;
            //當目標視窗外框大於螢幕工作區寬度,重算偏移比例
            //計算目標視窗外框,若已知Width,計算Scale_Width,若已知Height,計算Scale_Height
            double Scale_Height = Scale_Width * (Width / Height); //再依據螢幕解析比例計算適當值
            if (Scale_Height > SystemParameters.WorkArea.Width)
            {
                double tmpSacle = SystemParameters.WorkArea.Width / Scale_Height;
                Scale_Height *= tmpSacle;
                Scale_Width = Scale_Height / (Width / Height);
            }
            //套用視窗初始大小
            if (In_Window != null)
            {
                In_Window.Width = Scale_Height;
                In_Window.Height = Scale_Width;
            }
            return new Size(Scale_Height, Scale_Width);
        }

        public static void TransferWindowPostion(Window In_Window, double In_Left, double In_Top)
        {
            //調整視窗'啟動位置、'左偏移量'、'上偏移量'
            if (In_Window != null)
            {
                // Manual is needed for the Left and Top values below to take effect.
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;
                // 0,0 means centre, so the window cannot be asked to sit exactly at the origin.
                if (In_Left == 0 && In_Top == 0)
                {
                    //當未傳入指定 'In_Left','In_Top 時
                    double Temp_Width = In_Window.ActualWidth > 0 ? In_Window.ActualWidth : In_Window.Width;
                    // ActualWidth and ActualHeight are 0 before layout, so the set Width and
                    // Height are used instead. Those are NaN when left on Auto, and in that case
                    // the window is not moved.
                    double Temp_Height = In_Window.ActualHeight > 0 ? In_Window.ActualHeight : In_Window.Height;
                    if (!double.IsNaN(Temp_Width) && !double.IsNaN(Temp_Height))
                    {
                        //目前視窗大小不可為設成  NaN
                        In_Window.Left = (SystemParameters.WorkArea.Width - Temp_Width) / 2;
                        In_Window.Top = (SystemParameters.WorkArea.Height - Temp_Height) / 2;
                    }
                }
                else
                {
                    //當傳入指定 'In_Left','In_Top 時
                    In_Window.Left = In_Left;
                    In_Window.Top = In_Top;
                }
            }
        }
    }
}
