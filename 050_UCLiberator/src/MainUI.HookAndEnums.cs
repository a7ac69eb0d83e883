/*
 * Adds members to the main control alongside its hook state fields. It holds a helper that hands a
 * pelravel-mc: URI to the Windows launcher, plus enums for the device slot, the device model and
 * the macro device type.
 */
using CS_CommonAPI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UC_Liberator.Properties;

namespace UC_Liberator
{
    public partial class MainUI : UserControl
    {

        private static IntPtr hhook = IntPtr.Zero;
        private static DateTime Hotkey_In = DateTime.MinValue;
        private delegate IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);


        /// <summary>
        /// Only "Live Update" and "none" launch a URI; any other model string returns without doing
        /// anything.
        /// </summary>
        private async void GetPELRAVELMcStatus(string model)
        {
            switch (model)
            {
                case "Live Update":
                    await Windows.System.Launcher.LaunchUriAsync(new Uri(@"pelravel-mc:update"));
                    return;
                case "none":
                    await Windows.System.Launcher.LaunchUriAsync(new Uri(@"pelravel-mc:"));
                    return;
            }
        }





        #region DATA STRUCT

        public enum EnumLiberatorNumber
        {
            D1,
            D2,
            D3,
            D4
        }

        public enum EnumLiberatorType
        {
            Error,
            GP10,
            GP11,
            GP12,
            GP10_IAP,
            GP11_IAP,
            GP12_IAP
        }
        public enum Macro_DeviceType
        {
            /// <summary>
            /// Starting at 1 makes Keyboard equal 2, and KeyTypeToImageConverter matches these
            /// values as bytes.
            /// </summary>
            Mouse = 1,
            Keyboard
        }
        #endregion
    }
}
