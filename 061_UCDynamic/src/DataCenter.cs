using CS_CommonAPI;

namespace UC_Dynamic
{
    /// <summary>
    /// Shared static state of the Duet Display plug-in: what the host hands in through
    /// PluginClass, read and written by the page.
    /// </summary>
    internal static class DataCenter
    {
        /// <summary>
        /// Also the prefix of the page's action records ("Duet Display_On").
        /// </summary>
        internal static string ComponentName = "Duet Display";
        internal static string[] FeatureName = { "Duet Display" };
        internal static string[] DisplayName = { "Duet Display" };
        internal static int ComponentID;
        internal static CommandHandler Transfer_ToUI = null;
        internal static Struct_PlatformInfo PlatformInfo;

        /// <summary>
        /// The Windows user the page keeps its registry values under (Component\Duet\&lt;user&gt;).
        /// </summary>
        internal static string UserName = "";

        /// <summary>
        /// 1 when the platform's package allows the feature, 22 otherwise.
        /// </summary>
        internal static int DuetSupport = 22;

        /// <summary>
        /// Created on the first MapToContent; the profile cards and the pop-up call back into it.
        /// </summary>
        internal static UC_MainEntry MainEntry = null;

        //向LOG傳送文字:Byte[] CMD_ActionData 每輛板子都一樣
        internal static byte[] CMD_ActionData = new byte[] { 5, 3, 1, 8, 0, 0, 8, 1 };

        /// <summary>
        /// Sent to "MainUI": hide and show the main window while a new profile is created, and
        /// tell it the primary display changed. No caller in the repository names their bytes;
        /// these are unused values of the MainUI command family.
        /// </summary>
        internal static byte[] CMD_DCv2_SetWindowHide = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x0D };
        internal static byte[] CMD_DCv2_SetWindowShow = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x0E };
        internal static byte[] CMD_Change_Display = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x0F };

        /// <summary>
        /// From the host: a USB device arrived or left; the device ID follows the 8 bytes.
        /// </summary>
        internal static byte[] CMD_USB_CreationEvent = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x01 };
        internal static byte[] CMD_USB_DeletionEvent = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x02 };
    }
}
