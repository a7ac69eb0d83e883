/*
 * Builds device and settings commands and sends them through C_Client.SendData, mostly to the
 * component ID held in DataCenter. Each command is a fixed byte header followed by text, UTF-8
 * encoded except in SendCMD, which sends ASCII with no header. The registry setters grow a shared
 * static header array in place and write the text after it, while the clock, weather and monitor
 * setters build a new array on each call. The registry setters choose one of two text formats
 * based on the SDK version. SyncCurrentSettingToProfie copies the live mode and fan values into
 * the selected profile in memory, and SetProfile serializes the whole profile object to JSON and
 * sends it.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UC_Case
{
    class MainData
    {
        /// <summary>
        /// Both window references start as null. SyncCurrentSettingToProfie needs main_window_CW to
        /// be set, and SetProfile checks it before use.
        /// </summary>
        public static UC_CaseMainWindow main_window = null;
        public static UC_CoolingWizard main_window_CW = null;
        internal static byte[] CMD_REG_SetKeyIntValue = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x11 };
        internal static byte[] CMD_REG_SetKeyBinaryValue = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x12 };
        internal static byte[] CMD_REG_SetKeyValue = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x13 };
        internal static byte[] CMD_REG_SetExternKeyIntValue = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x21 };
        internal static byte[] CMD_REG_SetExternKeyValue = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x22 };
        internal static byte[] CMD_REG_DeleteKey = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x31 };
        internal static byte[] CMD_REG_DeleteSubKeyTree = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x32 };
        /// <summary>
        /// These headers are six bytes long but get their payload at offset 8, so the first resize
        /// adds zero bytes at positions 6 and 7, which nothing writes.
        /// </summary>
        internal static byte[] CMD_Setkey_Case_Fan_Reg = { 0x05, 0x03, 0x02, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_Setkey_Case_LCD_Reg = { 0x05, 0x03, 0x02, 0x00, 0x00, 0x02 };
        internal static byte[] CMD_Setkey_Case_Service_Reg = { 0x05, 0x03, 0x02, 0x00, 0x00, 0x03 };
        internal static byte[] CMD_Show_Case = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x19, 0x01 };
        internal static byte[] CMD_Hide_Case = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x19, 0x02 };
        internal static byte[] CMD_GetFWVersion = { 0x01, 0x01, 0x05 };
        public static byte[] CMD_Coreliquid_IsConnected = { 0x00, 0x00 };
        public static byte[] CMD_Coreliquid_IsSConnected = { 0x00, 0x02 };
        public static byte[] CMD_Coreliquid_IsDConnected = { 0x00, 0x04 };
        public static byte[] CMD_PSU_IsConnected = { 0x00, 0x00 };
        internal static byte[] CMD_IsShowVGA = { 0x08, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_USB_CreationEvent = { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x01 };
        internal static byte[] CMD_USB_DeletionEvent = { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x02 };
        internal static byte[] CMD_USB_DeviceChange = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x08 };
        internal static byte[] CMD_7G15_SetTempUint = { 0x01, 0x01, 0x00 };
        internal static byte[] CMD_7G15_SetClockType = { 0x01, 0x01, 0x01 };
        internal static byte[] CMD_7G15_SetWeather = { 0x01, 0x01, 0x03 };
        internal static byte[] CMD_7G15_SetHWMonitor = { 0x01, 0x01, 0x04 };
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
        internal static byte[] CMD_SetProfile = { 0x02, 0x01 };
        internal static bool bCaseConnected = false;
        /// <summary>
        /// SyncCurrentSettingToProfie copies this value into the selected profile's mode.
        /// </summary>
        internal static string sFanMode = "Silent";
        internal static int iAllsync = 0;
        internal static bool bUploading = false;
        internal static int ModelIndex = 0;
        internal static string sS_SP = "";
        internal static int PELRAVELTempUnit = -1;

        public static void SetRegKey_Fan(string KeyName, object KeyValue)       //Fan
        {
            // The newer format applies when Minor is above 2023, or equals 2023 with Build above
            // 324. For example, Minor 2023 with Build 325 takes this branch, Build 324 does not,
            // and Minor 2024 always does.
            if (DataCenter.sSDK_Version.Minor > 2023 || (DataCenter.sSDK_Version.Minor == 2023 && DataCenter.sSDK_Version.Build > 324))
            {
                // The payload is the key and value joined by a comma. KeyName "Speed" with value
                // 50 gives "Speed,50", which is 8 UTF-8 bytes, so the array becomes 16 bytes.
                string string_sendCommand = KeyName + "," + KeyValue.ToString();

                byte[] _CMD_StringData = Encoding.UTF8.GetBytes(string_sendCommand);
                // Array.Resize swaps the static field for a new array that keeps the header, so
                // each call sizes it to exactly 8 plus the current payload, and no bytes of a
                // longer earlier payload remain.
                Array.Resize(ref CMD_Setkey_Case_Fan_Reg, 8 + _CMD_StringData.Length);
                Array.Copy(_CMD_StringData, 0, CMD_Setkey_Case_Fan_Reg, 8, _CMD_StringData.Length);
                C_Client.SendData(DataCenter.ComponentID, CMD_Setkey_Case_Fan_Reg);
            }
            else
            {
                // The older format puts the registry path first, and it shares CMD_REG_SetKeyValue
                // across the Fan, LCD and Service setters.
                string string_sendCommand = "Component\\Case\\Fan" + "," + KeyName + "," + KeyValue.ToString();

                byte[] _CMD_StringData = Encoding.UTF8.GetBytes(string_sendCommand);
                Array.Resize(ref CMD_REG_SetKeyValue, 8 + _CMD_StringData.Length);
                Array.Copy(_CMD_StringData, 0, CMD_REG_SetKeyValue, 8, _CMD_StringData.Length);
                C_Client.SendData(DataCenter.ComponentID, CMD_REG_SetKeyValue);
            }
        }

        public static void SetRegKey_LCD(string KeyName, object KeyValue)        //LCD
        {
            // Returns without sending while the SDK version is unknown.
            if (DataCenter.sSDK_Version == null)
                return;
            if (DataCenter.sSDK_Version.Minor > 2023 || (DataCenter.sSDK_Version.Minor == 2023 && DataCenter.sSDK_Version.Build > 324))
            {
                string string_sendCommand = KeyName + "," + KeyValue.ToString();

                byte[] _CMD_StringData = Encoding.UTF8.GetBytes(string_sendCommand);
                Array.Resize(ref CMD_Setkey_Case_LCD_Reg, 8 + _CMD_StringData.Length);
                Array.Copy(_CMD_StringData, 0, CMD_Setkey_Case_LCD_Reg, 8, _CMD_StringData.Length);
                C_Client.SendData(DataCenter.ComponentID, CMD_Setkey_Case_LCD_Reg);
            }
            else
            {
                string string_sendCommand = "Component\\Case\\LCD" + "," + KeyName + "," + KeyValue.ToString();

                byte[] _CMD_StringData = Encoding.UTF8.GetBytes(string_sendCommand);
                Array.Resize(ref CMD_REG_SetKeyValue, 8 + _CMD_StringData.Length);
                Array.Copy(_CMD_StringData, 0, CMD_REG_SetKeyValue, 8, _CMD_StringData.Length);
                // The older LCD and Service formats send to ID 9999 instead of ComponentID.
                C_Client.SendData(9999, CMD_REG_SetKeyValue);
            }
        }

        /// <summary>
        /// Uses the same two formats as SetRegKey_Fan, with the Service header and path.
        /// </summary>
        public static void SetRegKey_Service(string KeyName, object KeyValue)        //Service
        {
            if (DataCenter.sSDK_Version.Minor > 2023 || (DataCenter.sSDK_Version.Minor == 2023 && DataCenter.sSDK_Version.Build > 324))
            {
                string string_sendCommand = KeyName + "," + KeyValue.ToString();

                byte[] _CMD_StringData = Encoding.UTF8.GetBytes(string_sendCommand);
                Array.Resize(ref CMD_Setkey_Case_Service_Reg, 8 + _CMD_StringData.Length);
                Array.Copy(_CMD_StringData, 0, CMD_Setkey_Case_Service_Reg, 8, _CMD_StringData.Length);
                C_Client.SendData(DataCenter.ComponentID, CMD_Setkey_Case_Service_Reg);
            }
            else
            {
                string string_sendCommand = "Component\\Case\\Service" + "," + KeyName + "," + KeyValue.ToString();

                byte[] _CMD_StringData = Encoding.UTF8.GetBytes(string_sendCommand);
                Array.Resize(ref CMD_REG_SetKeyValue, 8 + _CMD_StringData.Length);
                Array.Copy(_CMD_StringData, 0, CMD_REG_SetKeyValue, 8, _CMD_StringData.Length);
                C_Client.SendData(9999, CMD_REG_SetKeyValue);
            }
        }

        /// <summary>
        /// Sends the decimal digits of index after the three-byte clock header, so index 12 gives
        /// the header plus "12", 5 bytes in all. A new array is built each time, so the header
        /// field stays three bytes.
        /// </summary>
        public static void SetSClockStyle(int index)
        {
            string sValue = "";
            sValue = index.ToString();
            byte[] _CMD_StringData = Encoding.UTF8.GetBytes(sValue);
            byte[] newData = new byte[CMD_7G15_SetClockType.Length + _CMD_StringData.Length];
            Buffer.BlockCopy(CMD_7G15_SetClockType, 0, newData, 0, CMD_7G15_SetClockType.Length);
            Buffer.BlockCopy(_CMD_StringData, 0, newData, CMD_7G15_SetClockType.Length, _CMD_StringData.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, newData);
        }

        /// <summary>
        /// bool.ToString gives "True" or "False", so the payload is 4 or 5 bytes.
        /// </summary>
        public static void SetSWeather(bool bCheck)          //Service
        {
            string sValue = "";
            sValue = bCheck.ToString();
            byte[] _CMD_StringData = Encoding.UTF8.GetBytes(sValue);

            byte[] newData = new byte[CMD_7G15_SetWeather.Length + _CMD_StringData.Length];
            Buffer.BlockCopy(CMD_7G15_SetWeather, 0, newData, 0, CMD_7G15_SetWeather.Length);
            Buffer.BlockCopy(_CMD_StringData, 0, newData, CMD_7G15_SetWeather.Length, _CMD_StringData.Length);

            C_Client.SendData(DataCenter.ComponentID, newData);
        }
        /// <summary>
        /// _list is sent as UTF-8 text after the header, with no further formatting.
        /// </summary>
        public static void SetHWMonitor(string _list)          //Service
        {
            byte[] _CMD_StringData = Encoding.UTF8.GetBytes(_list);

            byte[] newData = new byte[CMD_7G15_SetHWMonitor.Length + _CMD_StringData.Length];
            Buffer.BlockCopy(CMD_7G15_SetHWMonitor, 0, newData, 0, CMD_7G15_SetHWMonitor.Length);
            Buffer.BlockCopy(_CMD_StringData, 0, newData, CMD_7G15_SetHWMonitor.Length, _CMD_StringData.Length);

            C_Client.SendData(DataCenter.ComponentID, newData);
        }

        /// <summary>
        /// The string's ASCII bytes form the whole command with no header, and characters outside
        /// ASCII become '?'.
        /// </summary>
        public static void SendCMD(string sCMD)
        {
            byte[] _OutputBuffer = System.Text.Encoding.ASCII.GetBytes(sCMD);
            byte[] _Recv_Para = C_Client.SendData(DataCenter.ComponentID, _OutputBuffer);

            string sPara_2 = Encoding.UTF8.GetString(_Recv_Para);


        }

        /// <summary>
        /// Changes only the in-memory profile, and nothing is sent until SetProfile runs. ElementAt
        /// walks the dictionary in enumeration order, and an iCurIndex outside 0 to count minus 1
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public static void SyncCurrentSettingToProfie()
        {
            KeyValuePair<string, ProfileData> _pair = MainData.main_window_CW._ProfileObj.dic_profileData.ElementAt(DataCenter.iCurIndex);
            // The key found above is used to write into that same entry, taking the mode from
            // sFanMode and the four fan values from _currentObj.
            MainData.main_window_CW._ProfileObj.dic_profileData[_pair.Key].mode = MainData.sFanMode;
            MainData.main_window_CW._ProfileObj.dic_profileData[_pair.Key].fan0 = MainData.main_window_CW._currentObj.fan0;
            MainData.main_window_CW._ProfileObj.dic_profileData[_pair.Key].fan1 = MainData.main_window_CW._currentObj.fan1;
            MainData.main_window_CW._ProfileObj.dic_profileData[_pair.Key].fan2 = MainData.main_window_CW._currentObj.fan2;
            MainData.main_window_CW._ProfileObj.dic_profileData[_pair.Key].fan3 = MainData.main_window_CW._currentObj.fan3;
        }
        public static void SetProfile()
        {
            // If either object is null, nothing is sent, and an error line goes to the cooling
            // wizard log.
            if (MainData.main_window_CW != null && MainData.main_window_CW._ProfileObj != null)
            {
                string ProfileObj = JsonClass.JavaScriptSerialize<ProfileObj>(MainData.main_window_CW._ProfileObj);
                byte[] _CMD_StringData = Encoding.UTF8.GetBytes(ProfileObj);
                // The profile header is two bytes, so the JSON starts at offset 2, and a 100-byte
                // JSON gives a 102-byte command.
                Array.Resize(ref CMD_SetProfile, 2 + _CMD_StringData.Length);
                Array.Copy(_CMD_StringData, 0, CMD_SetProfile, 2, _CMD_StringData.Length);
                C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetProfile);

                // Every save writes the full JSON to the log.
                Log.RecordCWLogWriter("Save profile. " + ProfileObj);
            }
            else
            {
                Log.RecordCWLogWriter("Save profile fail. Object is null.", true);
            }
        }
    }
}
