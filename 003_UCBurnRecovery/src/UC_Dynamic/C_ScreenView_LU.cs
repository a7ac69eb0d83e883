/*
 * Sizes windows in proportion to the work area and places them. TransferWindowSize scales a design
 * size made for a 2160-pixel-high area to the work area height, keeps its aspect ratio and applies
 * it to the window. TransferWindowPostion then centers the window using that size, so sizing
 * should come first. InitScreenDPI separately stores the horizontal device scale factor.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace UC_Dynamic
{
    public static class C_ScreenView_LU
    {
        static internal double ScreenDPI = 1;
        /// <summary>
        /// Overwritten with 0.95 at the start of each TransferWindowSize call.
        /// </summary>
        static internal double DisplayMulti = 0.798;

        public static void InitScreenDPI(Window In_Window)    
        {
            PresentationSource presentationSource = PresentationSource.FromVisual(In_Window);
            // The window must already be connected to a presentation source, such as after it is
            // shown, or FromVisual returns null.
            ScreenDPI = presentationSource.CompositionTarget.TransformToDevice.M11;
        }

        public static Size TransferWindowSize(Window In_Window, double Width ,double Height)
        {
            DisplayMulti = 0.95;
            try
            {
                // Example: a work area height of 1080 and a Height of 800 give 1080 / 2160 * 800 *
                // 0.95 = 380, and the width then follows from the Width / Height ratio.
                double FixHeight = (SystemParameters.WorkArea.Height / 2160) * Height * DisplayMulti;
                double FixWidth = FixHeight * (Width / Height);

                if (FixWidth > SystemParameters.WorkArea.Width)
                {
                    // Scales the width down to exactly the work area width and recomputes the
                    // height from the same ratio.
                    double CompareSet = SystemParameters.WorkArea.Width / FixWidth;
                    FixWidth = FixWidth * CompareSet;
                    FixHeight = FixWidth / (Width / Height);
                }

                if (In_Window != null)
                {
                    In_Window.Width = FixWidth;
                    In_Window.Height = FixHeight;
                }

                return new Size(FixWidth , FixHeight);
            }
            catch (Exception)
            {
                return new Size(0 , 0);
            }
        }

        public static void TransferWindowPostion(Window In_Window, double In_Left = 0, double In_Top = 0)
        {
            if (In_Window != null)
            {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;
                // (0, 0) means center, so the top-left corner can't be requested explicitly.
                if (In_Left == 0 && In_Top == 0)
                {
                    // ActualWidth and ActualHeight are only meaningful after layout, so before
                    // that the set Width and Height are used instead.
                    double Temp_Width = In_Window.ActualWidth > 0 ? In_Window.ActualWidth : In_Window.Width;
                    double Temp_Height = In_Window.ActualHeight > 0 ? In_Window.ActualHeight : In_Window.Height;
                    // NaN means no size was set and no layout has run yet; the position is then
                    // left unchanged.
                    if (!double.IsNaN(Temp_Width) && !double.IsNaN(Temp_Height))
                    {
                        In_Window.Left = (SystemParameters.WorkArea.Width - (Temp_Width)) / 2;
                        In_Window.Top = (SystemParameters.WorkArea.Height - (Temp_Height)) / 2;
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
