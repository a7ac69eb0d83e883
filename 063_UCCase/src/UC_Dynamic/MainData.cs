/*
 * Builds byte commands and sends them through C_Client.SendData. Each sender turns its argument
 * into UTF-8 text, places it right after a fixed command header and sends the combined array.
 * Registry writes go to target 9999, and the clock and weather settings go to
 * DataCenter.ComponentID. Static fields also hold shared state such as the fan mode, the sync
 * value, the upload flag and the model index.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Text;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using CS_CommonAPI;
using CS_CommonAPI.EventParam;

namespace UC_Dynamic
{
    internal class MainData
    {

        public static UC_CaseMainWindow main_window = null;

        /// <summary>
        /// The registry codes are 8 bytes and differ only in their last byte.
        /// </summary>
        internal static byte[] CMD_REG_SetKeyIntValue = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x11 };
        internal static byte[] CMD_REG_SetKeyBinaryValue = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x12 };
        internal static byte[] CMD_REG_SetKeyValue = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x13 };
        internal static byte[] CMD_Show_Case = { 0x02, 0x00, 0x00, 0x01, 0xff, 0xff, 0xff, 0x19 };
        internal static byte[] CMD_USB_CreationEvent = { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x01 };
        internal static byte[] CMD_USB_DeletionEvent = { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x02 };
        /// <summary>
        /// SetClockType and SetWeather are the 3-byte headers used by SetSClockStyle and
        /// SetSWeather below.
        /// </summary>
        internal static byte[] CMD_7G15_SetTempUint = { 0x01, 0x01, 0x00 };
        internal static byte[] CMD_7G15_SetClockType = { 0x01, 0x01, 0x01 };
        internal static byte[] CMD_7G15_SetWeather = { 0x01, 0x01, 0x03 };
        
      

        /// <summary>
        /// Two-byte codes, a shorter form than the 8-byte headers above.
        /// </summary>
        public static byte[] CMD_IsConnected = { 0x00, 0x00 };
        public static byte[] CMD_GetModelIndex = { 0x00, 0x01 };
        public static byte[] CMD_GetMonitor = { 0x01, 0x00 };
        public static byte[] CMD_SetSmartFanValue = { 0x01, 0x01 };
        public static byte[] CMD_SetAllSync = { 0x01, 0x02 };
        public static byte[] CMD_SetBalance = { 0x01, 0x03 };
        public static byte[] CMD_SetSilent = { 0x01, 0x04 };
        public static byte[] CMD_SetGameMode = { 0x01, 0x05 };
        public static byte[] CMD_SetSmartMode = { 0x01, 0x06 };
        public static byte[] CMD_SetCustomize = { 0x01, 0x07 };




        internal static string sFanMode = "Silent";
        internal static int iAllsync = 0;
        internal static bool bUploading = false;

        /// <summary>
        /// The two int fields start at -1 and sS_SP starts empty; none of the methods here change
        /// them.
        /// </summary>
        internal static int ModelIndex = -1;
        internal static string sS_SP = "";
        internal static int PELRAVELTempUnit = -1;

        /// <summary>
        /// The payload is KeyPath, KeyName and KeyValue joined by commas. For "A", "B" and 1 that
        /// is "A,B,1", five bytes, giving a 13-byte command after the 8-byte header. KeyValue must
        /// not be null, since ToString is called on it, and Kind is not written into the payload.
        /// </summary>
        public static void SetRegKey(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            string output = "";
            output = KeyPath + "," + KeyName + "," + KeyValue.ToString();
            byte[] FinalData = Encoding.UTF8.GetBytes(output);

            byte[] ret = new byte[CMD_REG_SetKeyValue.Length + FinalData.Length];

            Buffer.BlockCopy(CMD_REG_SetKeyValue, 0, ret, 0, CMD_REG_SetKeyValue.Length);
            Buffer.BlockCopy(FinalData, 0, ret, CMD_REG_SetKeyValue.Length, FinalData.Length);
            // Sent to target 9999 rather than to DataCenter.ComponentID.
            var cmdresult = C_Client.SendData(9999, ret);
        }




        /// <summary>
        /// index is sent as decimal text. For example, 2 becomes "2", one byte, making a 4-byte
        /// command, while 12 adds two bytes.
        /// </summary>
        public static void SetSClockStyle(int index)
        {
            string output = "";
            output = index.ToString();
            byte[] FinalData = Encoding.UTF8.GetBytes(output);

            byte[] ret = new byte[CMD_7G15_SetClockType.Length + FinalData.Length];

            Buffer.BlockCopy(CMD_7G15_SetClockType, 0, ret, 0, CMD_7G15_SetClockType.Length);
            Buffer.BlockCopy(FinalData, 0, ret, CMD_7G15_SetClockType.Length, FinalData.Length);
            var cmdresult = C_Client.SendData(DataCenter.ComponentID, ret);
        }

        /// <summary>
        /// bool.ToString yields "True" or "False", so the command is 7 or 8 bytes after the 3-byte
        /// header.
        /// </summary>
        public static void SetSWeather(bool bCheck)
        {
            string output = "";
            output = bCheck.ToString();
            byte[] FinalData = Encoding.UTF8.GetBytes(output);

            byte[] ret = new byte[CMD_7G15_SetWeather.Length + FinalData.Length];

            Buffer.BlockCopy(CMD_7G15_SetWeather, 0, ret, 0, CMD_7G15_SetWeather.Length);
            Buffer.BlockCopy(FinalData, 0, ret, CMD_7G15_SetWeather.Length, FinalData.Length);
            var cmdresult = C_Client.SendData(DataCenter.ComponentID, ret);
        }
    }
}
