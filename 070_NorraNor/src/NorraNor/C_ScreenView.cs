/*
 * Scales and positions WPF windows against the work area of the primary display.
 * TransferWindowSize turns a design size into a window size: it scales the height by work-area
 * height over 2160 and by DisplayMulti, derives the width from the aspect ratio, shrinks both to
 * fit the work-area width, then sets them on the window. TransferWindowPostion then either centres
 * the window or applies given coordinates. When centring before layout it reads the Width and
 * Height that TransferWindowSize set, so size should be set before position.
 */
using CS_CommonAPI;
using static CS_CommonAPI.DataCenter;
using System.Windows;
using System.Windows.Media;

namespace NorraNor {
    public static class C_ScreenView {
        internal static double ScreenDPI = 1;
        /// <summary>
        /// Each TransferWindowSize call overwrites this with 0.95, so the initial 0.798 only holds
        /// until the first call.
        /// </summary>
        internal static double DisplayMulti = 0.798;

        public static void InitScreenDPI(System.Windows.Window In_Window)
        {
            // M11 is the horizontal device-pixels-per-DIP factor, e.g. 1.5 at 144 DPI; the window
            // must already be connected to a presentation source, such as after being shown.
            ScreenDPI = System.Windows.PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11; //取得現在主D螢幕資料
        }

        /// <summary>
        /// 依照原4K 2160 * 1440進行比例及DPI縮放，
        /// 隔絕各方D螢幕尺寸及DPI不一致性dependency，
        /// </summary>
        /// <param name="In_Window"></param>
        /// <param name="Width"></param>
        /// <param name="Height"></param>
        /// <returns></returns>
        public static Size TransferWindowSize(Window In_Window, double Width, double Height)
        {
            DisplayMulti = 0.95d;
            // Example: work-area height 1040, design 1920x1080 gives 1040/2160*1080*0.95 = 494.
            double ls_NewHeight = (SystemParameters.WorkArea.Height / 2160) * Height * DisplayMulti;
            // Width follows the design ratio: 494 * 1920/1080 ≈ 878.
            double ls_NewWidth = ls_NewHeight * (Width / Height); //寬度
                                                                  //超過可使用長寬顯示值範圍的縮放--start--
            if (ls_NewWidth > SystemParameters.WorkArea.Width)
            {
                double dblMultiSetting = SystemParameters.WorkArea.Width / ls_NewWidth; //縮小至多少% 抓可使用範圍的長寬較縮小方式。
                ls_NewWidth = ls_NewWidth * dblMultiSetting;
                // Height is recomputed with the same ratio, so the shape is kept and the width
                // ends up exactly equal to the work-area width.
                ls_NewHeight = ls_NewWidth / (Width / Height);
            }
            //超過可使用長寬顯示值範圍的縮放--end--
            if (In_Window != null)
            {
                // With a null window nothing is set and the computed size is only returned.
                In_Window.Width = ls_NewWidth;
                In_Window.Height = ls_NewHeight;
            }
            return new Size(ls_NewWidth, ls_NewHeight);
        }

        /// <summary>
        /// 調整視窗中心化(大部分都在View使用OrgSetup)
        /// </summary>
        /// <param name="In_Window">要修改的視窗資訊</param>
        /// <param name="In_Left">呈現左位置</param>
        /// <param name="In_Top">呈現上位置</param>
        public static void TransferWindowPostion(Window In_Window, double In_Left, double In_Top)
        {
            if (In_Window != null)
            {
                // Manual placement makes the Left and Top values below take effect.
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;

                // (0, 0) means "centre", so the exact top-left corner cannot be requested.
                if (In_Left == 0 && In_Top == 0)
                {
                    // ActualWidth and ActualHeight are zero before layout, so the set Width and
                    // Height are used until then.
                    double Temp_Width = In_Window.ActualWidth > 0 ? In_Window.ActualWidth : In_Window.Width;
                    double Temp_Height = In_Window.ActualHeight > 0 ? In_Window.ActualHeight : In_Window.Height;
                    // Width and Height are NaN when left unset (auto size), and then no position
                    // is set.
                    if (!double.IsNaN(Temp_Width) && !double.IsNaN(Temp_Height))
                    {
                        // Centres within the work-area size without adding its origin; e.g. 1920
                        // wide and window 878 gives Left 521.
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
