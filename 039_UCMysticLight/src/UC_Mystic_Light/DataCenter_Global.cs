/*
 * Further fixed byte commands kept on DataCenter for the component's other code.
 */
namespace UC_Mystic_Light
{
    internal static partial class DataCenter
    {
        #region Global
        /// <summary>
        /// Activated and Deactivated differ only in their last byte. The same holds for the Light
        /// Enabled/Disabled, LoadingPage On/Off and Show/Hide mask pairs, so each pair is told
        /// apart by that byte alone.
        /// </summary>
        internal static byte[] CMD_Window_Deactivated = new byte[] { 0x02, 0x00, 0x00, 0x01, 255, 255, 255, 0x33 };
        internal static byte[] CMD_Window_Activated = new byte[] { 0x02, 0x00, 0x00, 0x01, 255, 255, 255, 0x34 };
        internal static byte[] CMD_Support_AIEngine = new byte[] { 0x06, 0x01 };
        internal static byte[] CMD_Light_Enabled = new byte[] { 0x01, 0x01, 0x02, 0x01 };
        internal static byte[] CMD_Light_Disabled = new byte[] { 0x01, 0x01, 0x02, 0x02 };
        internal static byte[] CMD_UpdateLanguage = new byte[] { 0x01, 0x00, 0x01, 0x03 };
        internal static byte[] CMD_NB_OneButton_Reset = new byte[] { 9, 9, 9, 9, 255, 255, 255, 8 };
        internal static byte[] CMD_LoadingPage_On = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };
        internal static byte[] CMD_LoadingPage_Off = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };
        internal static byte[] CMD_CallSSDP = new byte[] { 0x00, 0x20 };
        internal static byte[] CMD_Show_PopWindow_Mask = new byte[] { 7, 1, 1, 1, 1, 0, 0, 1 };
        internal static byte[] CMD_Hide_PopWindow_Mask = new byte[] { 7, 1, 1, 1, 1, 0, 0, 2 };
        #endregion

    }
}
