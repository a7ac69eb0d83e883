/*
 * Holds static state shared across the plugin. C_ScreenView_LU sizes and places WPF windows
 * against the screen work area. DataCenter keeps the component identity, the platform info the
 * host passes in, the host callbacks, the single update control and the byte commands the host may
 * send. PluginClass writes these fields and reads them later, so PlatformInfo must be set before
 * DisplayName or MapToContent rely on it.
 */
using CS_CommonAPI;
using System;
using System.Windows;
using System.Windows.Media;

namespace UC_Dynamic
{
    public static class C_ScreenView_LU
    {

        /// <summary>
        /// Device scale factor; it stays 1 until InitScreenDPI runs.
        /// </summary>
        internal static double ScreenDPI = 1;

        internal static double DisplayMulti = 0.798;

        public static void InitScreenDPI(Window In_Window)
        {

            // M11 is the horizontal scale from device-independent units to pixels, for example
            // 1.25 at 120 DPI. FromVisual needs the window connected to a presentation source, so
            // call this only after the window has a handle.
            ScreenDPI = PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;

        }

        //轉換不同的顯示設定，從原本設定值按照比例轉換後的大小，有考量螢幕可顯示大小。
        public static Size TransferWindowSize(Window In_Window, Double Width, Double Height)
        {

            // Reassigned on every call, so the 0.798 initial value holds only until the first
            // call.
            DisplayMulti = 0.95;
            // The design height is scaled by work-area height over 2160 and then by 0.95, and the
            // width keeps the design aspect ratio. Example: a 1040-high work area and a 1600 x
            // 1000 design give a height of 457.4 and a width of 731.9.
            double h_r = ((double)SystemParameters.WorkArea.Height / 2160) * Height * DisplayMulti;

            double w_r = h_r * (Width / Height);

            // If the width would exceed the work area, both sides shrink by the same factor so the
            // ratio is kept.
            if (w_r > SystemParameters.WorkArea.Width)
            {
                double multi = ((double)SystemParameters.WorkArea.Width / w_r);
                w_r = w_r * multi;
                h_r = w_r / (Width / Height);
            }

            if (In_Window != null)
            {
                In_Window.Width = w_r;
                In_Window.Height = h_r;
            }
            return new Size(w_r, h_r);
        }

        //轉換Window的位置，若沒有設定Left，Top參數，則自動設定為螢幕中央
        public static void TransferWindowPostion(Window In_Window, double In_Left = 0, double In_Top = 0)
        {
            if (In_Window != null)
            {

                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;

                // Both coordinates zero means "center", so an explicit (0,0) position cannot be
                // requested. Centering only happens once layout has given the window a non-zero
                // ActualWidth and ActualHeight.
                if (In_Left == 0 && In_Top == 0)
                {
                    if (In_Window.ActualWidth > 0 && In_Window.ActualHeight > 0)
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

        }
    }

    internal static class DataCenter
    {

        internal static Int32 ComponentID = 0;

        internal static Struct_PlatformInfo PlatformInfo;

        internal static string ComponentName = "Live Update";

        internal static string[] FeatureName = { "Live Update" };

        internal static string[] DisplayName = { "Live Update" };

        internal static CommandHandler Transfer_ToUI = null;

        internal static EventHandler EventHandler_Command = null;

        internal static UC_NB_Update _update = null;

        internal static bool Running = true;

        internal static byte[] CMD_Change_UIStyle_Dark = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };

        internal static byte[] CMD_Change_UIStyle_Light = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };

        internal static byte[] CMD_Change_UIStyle_Language = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };

        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };

        internal const String ResultCode_Succeed = "Succeed";

        internal const String ResultCode_Failed = "Failed";

        internal static Version UWP_Version;

        internal const string ModuleString = @"Mods";

        /// <summary>
        /// "Not installed"
        /// </summary>
        internal const String __NOT_INSTALLED__ = "Not installed";

        /// <summary>
        /// "AvailableModule"
        /// </summary>
        internal const String __GUID_AvailableModule__ = "AvailableModule";

        /// <summary>
        /// "PELRAVEL Recommend"
        /// </summary>
        internal const String Pelravel_Recommend_String = "PELRAVEL Recommend";

    }
}
