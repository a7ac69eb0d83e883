/*
 * Sizes and places WPF windows against the desktop work area. TransferWindowSize scales a design
 * size so that its height follows the work-area height relative to a 2160 reference, shrinks it to
 * fit the work-area width, and applies it. TransferWindowPostion then either centres the window or
 * puts it at the given coordinates.
 */
using System.Windows;
using System.Windows.Media;

namespace UC_Coreliquid
{
    public static class C_ScreenView
    {
        static internal double ScreenDPI = 1.0;
        static internal double DisplayMulti = 0.798;

        public static void InitScreenDPI(Window In_Window)
        {
            var source = PresentationSource.FromVisual(In_Window);
            // M11 is the horizontal device-pixel scale, for example 1.5 when the display runs at
            // 150 percent.
            ScreenDPI = source.CompositionTarget.TransformToDevice.M11;
        }

        public static Size TransferWindowSize(Window In_Window, double Width, double Height)
        {
            DisplayMulti = 0.950;
            // 用屏幕作為基準

            double width = (SystemParameters.WorkArea.Height / 2160.0) * Height * DisplayMulti;
            // The local named width holds the scaled height, and height holds the scaled width; a
            // 1080 work-area height and a 1600x1000 design give 475 and 760.
            double height = (width) * (Width / Height);
            if (height > SystemParameters.WorkArea.Width)
            {
                // Both sides shrink by the same factor, so the design aspect ratio is kept when
                // the scaled width would pass the work-area width.
                double multi = (SystemParameters.WorkArea.Width / height);
                height *= multi;
                width = height / (Width / Height);
            }

            if (In_Window != null)
            {
                In_Window.Width = height;
                In_Window.Height = width;
            }

            return new Size(height, width);
        }

        public static void TransferWindowPostion(Window In_Window, double In_Left, double In_Top)
        {
            if (In_Window != null)
            {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;

                // Zero for both coordinates means centre the window in the work area, not place it
                // at the corner.
                if (In_Left == 0 && In_Top == 0)
                {
                    if (!double.IsNaN(In_Window.ActualWidth) && !double.IsNaN(In_Window.ActualHeight))
                    {
                        In_Window.Left = (SystemParameters.WorkArea.Width - In_Window.ActualWidth) / 2;
                        In_Window.Top = (SystemParameters.WorkArea.Height - In_Window.ActualHeight) / 2;
                    }
                }
                else
                {
                    In_Window.Left = In_Left;
                    In_Window.Top = In_Top;
                }
            }

            return;
        }
    }
}
