using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace UC_Burn_Recovery
{
    public static class C_ScreenView_LU
    {
        //Call From Window
        public static void InitScreenDPI(Window In_Window)
        {
            //Get the Current Operating Environment of Screen.
            ScreenDPI = PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;
        }
        //DisplayMulti is the width radio of the main window on screen.
        static internal double ScreenDPI = 1.0, DisplayMulti = 0.798;
        /// <summary>
        /// Scales a design size laid out for a 2160-pixel-high work area down to the current work
        /// area, keeping the aspect ratio and never exceeding the work-area width. Returns 0x0 if
        /// anything throws.
        /// </summary>
        public static Size TransferWindowSize(Window In_Window, double Width, double Height)
        {
            DisplayMulti = 0.95;
            try
            {
                // Example: work area 1040 high, Height 1000, DisplayMulti 0.95 gives 1040 / 2160 *
                // 1000 * 0.95, about 457.4.
                double NewHeight = SystemParameters.WorkArea.Height / 2160 * Height * DisplayMulti;

                double NewWidth = NewHeight * (Width / Height);

                // When the scaled width would overflow, both sides shrink by the same ratio so the
                // width equals the work-area width exactly.
                if (NewWidth > SystemParameters.WorkArea.Width)
                {
                    double width_ratio = (SystemParameters.WorkArea.Width / NewWidth);

                    NewWidth = NewWidth * width_ratio;
                    NewHeight = NewWidth / (Width / Height);
                }
                if (In_Window != null)
                {
                    In_Window.Width = NewWidth;
                    In_Window.Height = NewHeight;

                }
                return new Size(NewWidth, NewHeight);
            }
            catch (Exception)
            {
                return new Size(0, 0);
            }
        }

        /// <summary>
        /// Passing both offsets as 0 means "center in the work area"; any other pair is used as an
        /// absolute position, so a real position of (0,0) cannot be requested.
        /// </summary>
        public static void TransferWindowPostion(Window In_Window, double In_Left = 0, double In_Top = 0)
        {

            if (In_Window != null)
            {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;

                if (In_Left == 0 && In_Top == 0)
                {
                    // Centering uses ActualWidth and ActualHeight, which are only meaningful after
                    // layout has run, so before that the set Width and Height are used instead.
                    double Temp_Width = In_Window.ActualWidth > 0 ? In_Window.ActualWidth : In_Window.Width;
                    double Temp_Height = In_Window.ActualHeight > 0 ? In_Window.ActualHeight : In_Window.Height;
                    if (!Double.IsNaN(Temp_Width) && !Double.IsNaN(Temp_Height)) //To avoid the size isn't intialize.
                    {
                        In_Window.Left = (SystemParameters.WorkArea.Width - Temp_Width) / 2;  //Align horizontal at screen center.
                        In_Window.Top = (SystemParameters.WorkArea.Height - Temp_Height) / 2;  //Align vertical at screen center.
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
