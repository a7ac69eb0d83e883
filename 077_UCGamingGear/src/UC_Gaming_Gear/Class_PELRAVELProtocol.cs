/*
 * Sends text-framed requests for a mouse or a keyboard through CS_CommonAPI.C_Client and returns
 * the reply decoded as UTF-8. Both static methods build a payload and write it after the first
 * three bytes of a command array held in DataCenter, resizing that shared array in place. They
 * then send it under DataCenter.ComponentID and turn any exception into the string "Fail". A
 * device type other than Mouse or Keyboard sends nothing and returns an empty string.
 */
using System;


namespace UC_Gaming_Gear
{
    public class Class_PELRAVELProtocol
    {
        #region
        public IntPtr device = System.IntPtr.Zero;

        public string Version = "";

        public byte[] SetFeatureData = new byte[65];
        public byte[] GetFeatureData = new byte[65];

        #endregion

        #region Function
        /// <summary>
        /// The payload is the text "Device,Action,Data". For example, "M1", "DPI" and "800" give
        /// "M1,DPI,800", which is 10 UTF-8 bytes. The set-command array then becomes 13 bytes: its
        /// existing first three bytes followed by that text.
        /// </summary>
        public static string SetData(MainWindow.EnumDeviceType deviceType, string Device, string Action, string Data)
        {
            try
            {
                string retRead = "";
                switch (deviceType)
                {
                    case MainWindow.EnumDeviceType.Mouse:
                        string MouseMsg = Device + "," + Action + "," + Data;
                        byte[] MouseSubMsg = System.Text.Encoding.UTF8.GetBytes(MouseMsg);
                        // Array.Resize keeps the existing first three bytes and stores the new
                        // array back into the DataCenter field. The field therefore keeps the
                        // length of the last message until the next call resizes it. Any bytes
                        // beyond the old length start at zero.
                        Array.Resize(ref DataCenter.CMD_PELRAVELProtocol_Mouse_SetCommand, 3 + MouseSubMsg.Length);
                        Array.Copy(MouseSubMsg, 0, DataCenter.CMD_PELRAVELProtocol_Mouse_SetCommand, 3, MouseSubMsg.Length);
                        byte[] MouseretByte = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_PELRAVELProtocol_Mouse_SetCommand);
                        // A null reply makes GetString throw, and the catch below turns that into
                        // "Fail".
                        retRead = System.Text.Encoding.UTF8.GetString(MouseretByte);
                        break;

                    case MainWindow.EnumDeviceType.Keyboard:
                        string KeyboardMsg = Device + "," + Action + "," + Data;
                        byte[] KeyboardSubMsg = System.Text.Encoding.UTF8.GetBytes(KeyboardMsg);
                        Array.Resize(ref DataCenter.CMD_PELRAVELProtocol_Keyboard_SetCommand, 3 + KeyboardSubMsg.Length);
                        Array.Copy(KeyboardSubMsg, 0, DataCenter.CMD_PELRAVELProtocol_Keyboard_SetCommand, 3, KeyboardSubMsg.Length);
                        byte[] KeyboardretByte = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_PELRAVELProtocol_Keyboard_SetCommand);
                        retRead = System.Text.Encoding.UTF8.GetString(KeyboardretByte);
                        break;
                }
                return retRead;
            }
            catch (Exception) { return "Fail"; }
        }
        /// <summary>
        /// Unlike SetData, only Device is text here: Data is appended as raw bytes after "Device,",
        /// with no extra separator. For example, "K" and {0x01, 0x02} give 4 bytes, so the
        /// get-command array becomes 7 bytes long. A null Data throws at Data.Length, and the
        /// method returns "Fail".
        /// </summary>
        public static string ReadData(MainWindow.EnumDeviceType deviceType, string Device, byte[] Data)
        {
            try
            {
                string retRead = "";
                switch (deviceType)
                {
                    case MainWindow.EnumDeviceType.Mouse:
                        string MouseMsg = Device + ",";
                        byte[] MouseSubMsg = System.Text.Encoding.UTF8.GetBytes(MouseMsg);
                        byte[] MouseResult = new byte[MouseSubMsg.Length + Data.Length];
                        Buffer.BlockCopy(MouseSubMsg, 0, MouseResult, 0, MouseSubMsg.Length);
                        Buffer.BlockCopy(Data, 0, MouseResult, MouseSubMsg.Length, Data.Length);
                        Array.Resize(ref DataCenter.CMD_PELRAVELProtocol_Mouse_GetCommand, 3 + MouseResult.Length);
                        Array.Copy(MouseResult, 0, DataCenter.CMD_PELRAVELProtocol_Mouse_GetCommand, 3, MouseResult.Length);
                        byte[] MouseretByte = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_PELRAVELProtocol_Mouse_GetCommand);
                        retRead = System.Text.Encoding.UTF8.GetString(MouseretByte);
                        break;

                    case MainWindow.EnumDeviceType.Keyboard:
                        string KeyboardMsg = Device + ",";
                        byte[] KeyboardSubMsg = System.Text.Encoding.UTF8.GetBytes(KeyboardMsg);
                        byte[] KeyboardResult = new byte[KeyboardSubMsg.Length + Data.Length];
                        Buffer.BlockCopy(KeyboardSubMsg, 0, KeyboardResult, 0, KeyboardSubMsg.Length);
                        Buffer.BlockCopy(Data, 0, KeyboardResult, KeyboardSubMsg.Length, Data.Length);
                        Array.Resize(ref DataCenter.CMD_PELRAVELProtocol_Keyboard_GetCommand, 3 + KeyboardResult.Length);
                        Array.Copy(KeyboardResult, 0, DataCenter.CMD_PELRAVELProtocol_Keyboard_GetCommand, 3, KeyboardResult.Length);
                        byte[] KeyboardretByte = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_PELRAVELProtocol_Keyboard_GetCommand);
                        retRead = System.Text.Encoding.UTF8.GetString(KeyboardretByte);
                        break;
                }
                return retRead;
            }
            catch (Exception) { return "Fail"; }
        }
        #endregion
    }
}
