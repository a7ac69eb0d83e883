/*
 * Holds the command headers and shared flags for the cooler UI, and turns UI settings into byte
 * messages for another component. Most senders follow one path: encode a text payload as UTF-8,
 * place it after a fixed byte header in a new buffer, and pass the result to
 * CS_CommonAPI.C_Client.SendData with DataCenter.ComponentID. The register-key helpers instead
 * resize their static header arrays in place, so those fields change length on every call. The
 * upload methods show a loading overlay, send on a background task, then return to the UI thread
 * through the dispatcher to hide it and clear bUploading. Print writes a local dated text log,
 * while WriteErrorLog sends its text to the other component instead.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using System.Management;
using System.Runtime;
using System.Windows;

namespace UC_Coreliquid
{
    public static class MainData
    {
        public static string sPSU_Data = "";
        public static long pngLength = 0;

        /// <summary>
        /// Both six-byte headers share their first four bytes and differ only in the last two;
        /// WriteErrorLog appends its log text after CMD_UI_Set_WriteLog.
        /// </summary>
        public static byte[] CMD_UI_Get_IsSupport = new byte[6] { 0x43, 0x4F, 0x52, 0x45, 0x01, 0x01 };
        public static byte[] CMD_UI_Set_WriteLog = new byte[6] { 0x43, 0x4F, 0x52, 0x45, 0x02, 0x01 };
        public static byte[] CMD_DeviceStatus = new byte[8] { 0x02, 0x06, 0x08, 0x02, 0x01, 0x00, 0x00, 0x01 };

        /// <summary>
        /// Two-byte headers follow, grouped so that each group shares its first byte. The senders
        /// below copy a header to the front of a new buffer and append the payload after it, so
        /// those methods leave these arrays unchanged.
        /// </summary>
        public static byte[] CMD_GetMonitor = new byte[2] { 0x01, 0x00 };
        public static byte[] CMD_SetBalance = new byte[2] { 0x01, 0x03 };
        public static byte[] CMD_SetSilent = new byte[2] { 0x01, 0x04 };
        public static byte[] CMD_SetGameMode = new byte[2] { 0x01, 0x05 };
        public static byte[] CMD_SetSmartMode = new byte[2] { 0x01, 0x06 };
        public static byte[] CMD_SetCustomize = new byte[2] { 0x01, 0x07 };
        internal static byte[] CMD_GetModelSeries = new byte[2] { 0x01, 0x08 };

        public static byte[] CMD_SetShowHWMonitor = new byte[2] { 0x02, 0x00 };
        public static byte[] CMD_SetOLEDClock = new byte[2] { 0x02, 0x01 };
        internal static byte[] CMD_SetOLEDBrightnessDirection = new byte[2] { 0x02, 0x04 };
        internal static byte[] CMD_SetShowDefImg = new byte[2] { 0x02, 0x05 };
        internal static byte[] CMD_SetShowDefBan = new byte[2] { 0x02, 0x06 };
        internal static byte[] CMD_UploadImg = new byte[2] { 0x02, 0x07 };
        internal static byte[] CMD_SetBannerText = new byte[2] { 0x02, 0x08 };
        internal static byte[] CMD_SetClockStyle = new byte[2] { 0x02, 0x09 };
        internal static byte[] CMD_SetShowProfile = new byte[2] { 0x02, 0x0A };

        internal static byte[] CMD_SetShowSHWMonitor = new byte[2] { 0x03, 0x00 };
        internal static byte[] CMD_SetOLEDSBrightness = new byte[2] { 0x03, 0x03 };
        internal static byte[] CMD_SetOLEDSDirection = new byte[2] { 0x03, 0x04 };
        internal static byte[] CMD_SetShowSDefImg = new byte[2] { 0x03, 0x05 };
        internal static byte[] CMD_SUploadImg = new byte[2] { 0x03, 0x07 };
        internal static byte[] CMD_SUploadBanner = new byte[2] { 0x03, 0x08 };
        internal static byte[] CMD_SetSClockStyle = new byte[2] { 0x03, 0x09 };
        internal static byte[] CMD_SetSWeather = new byte[2] { 0x03, 0x0B };
        public static byte[] CMD_GetSWeather = new byte[2] { 0x03, 0x0A };
        internal static byte[] CMD_SetTempUnit = new byte[2] { 0x03, 0x0C };
        internal static byte[] CMD_GetFWVer = new byte[2] { 0x03, 0x0D };

        internal static byte[] CMD_P_SetWMonitor = new byte[2] { 0x04, 0x00 };
        internal static byte[] CMD_P_SetClock = new byte[2] { 0x04, 0x01 };
        internal static byte[] CMD_P_SetToReg_String = new byte[2] { 0x04, 0x02 };
        internal static byte[] CMD_P_SetToReg_Int = new byte[2] { 0x04, 0x03 };
        internal static byte[] CMD_P_SupportFan = new byte[2] { 0x04, 0x04 };
        internal static byte[] CMD_P_RunEXE = new byte[2] { 0x04, 0x06 };

        internal static byte[] CMD_IsShowVGA = new byte[4] { 0x08, 0x00, 0x00, 0x01 };

        /// <summary>
        /// These seven eight-byte headers are identical except for their last byte.
        /// </summary>
        internal static byte[] CMD_REG_SetKeyIntValue = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x11 };
        internal static byte[] CMD_REG_SetKeyBinaryValue = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x12 };
        internal static byte[] CMD_REG_SetKeyValue = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x13 };
        internal static byte[] CMD_REG_SetExternKeyIntValue = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x21 };
        internal static byte[] CMD_REG_SetExternKeyValue = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x22 };
        internal static byte[] CMD_REG_DeleteKey = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x31 };
        internal static byte[] CMD_REG_DeleteSubKeyTree = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x32 };

        /// <summary>
        /// Unlike the fixed headers, four of these arrays are replaced by Array.Resize in the
        /// SetReg helpers, so after a call the field holds the header plus the last payload sent.
        /// Resize keeps the first six header bytes because the new length never drops below six.
        /// </summary>
        internal static byte[] CMD_Setkey_Coreliquid_Fan_Reg = new byte[6] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_SetIntkey_Coreliquid_Fan_Reg = new byte[6] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x02 };
        internal static byte[] CMD_Setkey_Coreliquid_LCD_Reg = new byte[6] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x03 };
        internal static byte[] CMD_SetIntkey_Coreliquid_LCD_Reg = new byte[6] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x04 };
        internal static byte[] CMD_Setkey_Coreliquid_Setting = new byte[6] { 0x05, 0x03, 0x02, 0x01, 0x00, 0x01 };

        // OLED
        internal static byte[] CMD_Show_Coreliquid = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x16 };

        // Icon
        internal static byte[] CMD_DCv2_Hide = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x08 };
        /// <summary>
        /// Differs from CMD_DCv2_Hide only in its last byte; both share their first seven bytes
        /// with CMD_Show_Coreliquid and CMD_WndProc_S3S4.
        /// </summary>
        internal static byte[] CMD_DCv2_Show = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x09 };

        // Main GUI
        internal static byte[] CMD_UPDATE_UI_SHOW = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };
        /// <summary>
        /// Pairs with CMD_UPDATE_UI_SHOW and differs from it only in the final byte.
        /// </summary>
        internal static byte[] CMD_UPDATE_UI_HIDE = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };


        /// <summary>
        /// Creation and deletion differ only in the final byte; CMD_USB_DeviceChange shares just
        /// the first four bytes with them.
        /// </summary>
        internal static byte[] CMD_USB_CreationEvent = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x01 };
        internal static byte[] CMD_USB_DeletionEvent = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x02 };
        internal static byte[] CMD_USB_DeviceChange = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x08 };


        // Wnd
        internal static byte[] CMD_WndProc_S3S4 = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x0B };

        internal static string sFanMode = "Balance";
        internal static int iAllsync = 0;
        /// <summary>
        /// Set to true before an upload's overlay is shown and back to false in the dispatcher
        /// callback that hides it, so it stays true while that upload is pending.
        /// </summary>
        internal static bool bUploading = false;
        internal static int ModelIndex = -1;
        internal static Class_INI cIni = new Class_INI("ProfileData.txt");
        internal static string sS_SP = "";
        internal static int PELRAVELTempUnit = -1; // -1 : unknow, 0 : C, 1 : F
        internal static int FWVer = 0;
        internal static int CurrentMode = -1;
        internal static int iDevice = 0;
        internal static int iDeviceIndex = 0;
        internal static bool bCoolingWizard = false;
        internal static bool bByModule = false;

        internal static bool bLockFanModeButton = false;
        internal static bool bLockSelectAllButton = false;
        internal static bool bOnCoolingWizardPage = false;


        /// <summary>
        /// Computed once, when the class is first initialized, so the date in the file name stays
        /// fixed for the life of the process and a process that runs past midnight keeps appending
        /// to the earlier day's file. The folder path from GetFolderPath has no trailing separator,
        /// which is why the subfolder text starts with a backslash.
        /// </summary>
        private static string Log_FilePath = string.Format("{0}{1}\\{2}_{3}.txt", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\Coreliquid", "Coreliquid", DateTime.Now.ToString("yyyy_MM_dd"));

        /// <summary>
        /// Sends the text to the other component as a log command rather than writing the local
        /// file that Print uses. The text gets a "UC " prefix, is UTF-8 encoded and is appended
        /// after the six-byte CMD_UI_Set_WriteLog header. Example: "fan" becomes "UC fan", 6 bytes,
        /// giving a 12-byte message.
        /// </summary>
        public static void WriteErrorLog(string Value)
        {
            Value = "UC " + Value;
            byte[] arrayOfLog_Content = Encoding.UTF8.GetBytes(Value);
            byte[] realCMD = new byte[CMD_UI_Set_WriteLog.Length + arrayOfLog_Content.Length];
            Buffer.BlockCopy(CMD_UI_Set_WriteLog, 0, realCMD, 0, CMD_UI_Set_WriteLog.Length);
            Buffer.BlockCopy(arrayOfLog_Content, 0, realCMD, CMD_UI_Set_WriteLog.Length, arrayOfLog_Content.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);
        }

        /// <summary>
        /// Sends "KeyName,KeyValue" by resizing the shared CMD_Setkey_Coreliquid_Fan_Reg field to 6
        /// plus the payload length and copying the payload in at offset 6. KeyValue must not be
        /// null because ToString is called on it. Example: ("Mode", 2) gives "Mode,2", 6 bytes, so
        /// the array becomes 12 bytes long.
        /// </summary>
        public static void SetRegKey_Fan(string KeyName, object KeyValue)
        {
            string SendData = KeyName + "," + KeyValue.ToString();
            byte[] byteSendData = Encoding.UTF8.GetBytes(SendData);
            // Resize replaces the field with a new array of the exact length, so leftovers are
            // trimmed when this payload is shorter than the previous one.
            Array.Resize(ref CMD_Setkey_Coreliquid_Fan_Reg, 6 + byteSendData.Length);
            Array.Copy(byteSendData, 0, CMD_Setkey_Coreliquid_Fan_Reg, 6, byteSendData.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_Setkey_Coreliquid_Fan_Reg);
        }

        /// <summary>
        /// Works like SetRegKey_Fan, except that the payload starts at offset 8 while the header is
        /// six bytes. Bytes 6 and 7 therefore become zero when the array first grows and are never
        /// written afterwards. Example: ("Speed", 50) gives "Speed,50", 8 bytes, and a 16-byte
        /// message.
        /// </summary>
        public static void SetRegIntKey_Fan(string KeyName, object KeyValue)
        {
            string SendData = KeyName + "," + KeyValue.ToString();
            byte[] byteSendData = Encoding.UTF8.GetBytes(SendData);
            Array.Resize(ref CMD_SetIntkey_Coreliquid_Fan_Reg, 8 + byteSendData.Length);
            Array.Copy(byteSendData, 0, CMD_SetIntkey_Coreliquid_Fan_Reg, 8, byteSendData.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_SetIntkey_Coreliquid_Fan_Reg);
        }


        /// <summary>
        /// Also places the payload at offset 8 after the six-byte LCD header, leaving bytes 6 and 7
        /// at zero, and keeps the resized array in the static field for the next call.
        /// </summary>
        public static void SetRegKey_LCD(string KeyName, object KeyValue)
        {
            string SendData = KeyName + "," + KeyValue.ToString();
            byte[] byteSendData = Encoding.UTF8.GetBytes(SendData);
            Array.Resize(ref CMD_Setkey_Coreliquid_LCD_Reg, 8 + byteSendData.Length);
            Array.Copy(byteSendData, 0, CMD_Setkey_Coreliquid_LCD_Reg, 8, byteSendData.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_Setkey_Coreliquid_LCD_Reg);
        }

        /// <summary>
        /// Called after each LCD upload and image change below to write IsRunning as 0.
        /// ("IsRunning", 0) becomes "IsRunning,0", 11 bytes, so the message is 19 bytes.
        /// </summary>
        public static void SetRegIntKey_LCD(string KeyName, object KeyValue)
        {
            string SendData = KeyName + "," + KeyValue.ToString();
            byte[] byteSendData = Encoding.UTF8.GetBytes(SendData);
            Array.Resize(ref CMD_SetIntkey_Coreliquid_LCD_Reg, 8 + byteSendData.Length);
            Array.Copy(byteSendData, 0, CMD_SetIntkey_Coreliquid_LCD_Reg, 8, byteSendData.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_SetIntkey_Coreliquid_LCD_Reg);
        }

        /// <summary>
        /// Sends the list text unchanged after the two-byte header; an empty list still sends the
        /// bare header, but a null list makes GetBytes throw.
        /// </summary>
        public static void SetShowHWMonitor(string list)  //Fan Mode HWMonitor
        {
            string message = "";
            message = list;
            byte[] arrayOfMSG = System.Text.Encoding.UTF8.GetBytes(message);
            byte[] realCMD = new byte[CMD_SetShowHWMonitor.Length + arrayOfMSG.Length];
            Buffer.BlockCopy(CMD_SetShowHWMonitor, 0, realCMD, 0, CMD_SetShowHWMonitor.Length);
            Buffer.BlockCopy(arrayOfMSG, 0, realCMD, CMD_SetShowHWMonitor.Length, arrayOfMSG.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);
        }

        /// <summary>
        /// Does nothing when main_window_s is null. Otherwise it shows the loading overlay and
        /// mask, starts the storyboard and sets bUploading on the calling UI thread. It then builds
        /// and sends "list;style" on a thread-pool task, so SendData runs off the UI thread.
        /// </summary>
        public static void SetShowSHWMonitor(string list, string style)  //LCD HWMonitor
        {
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.Canvas_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                DataCenter.main_window_s.story.Begin();
                bUploading = true;

                Task.Factory.StartNew(() =>
                {
                    if (DataCenter.bDseries == true)
                    {
                        // When DataCenter.bDseries is set, the style numbers rotate: "1" becomes
                        // "2", "2" becomes "3" and "3" becomes "1". Any other value passes through
                        // unchanged.
                        switch (style)  // move inner value to match GUI
                        {
                            case "1":
                                style = "2";
                                break;
                            case "2":
                                style = "3";
                                break;
                            case "3":
                                style = "1";
                                break;
                        }
                    }

                    string message = "";
                    // Example: list "CPU,GPU" with style "1" and bDseries set yields "CPU,GPU;2".
                    message = list + ";" + style;
                    byte[] arrayOfMSG = System.Text.Encoding.UTF8.GetBytes(message);
                    byte[] realCMD = new byte[CMD_SetShowSHWMonitor.Length + arrayOfMSG.Length];
                    Buffer.BlockCopy(CMD_SetShowSHWMonitor, 0, realCMD, 0, CMD_SetShowSHWMonitor.Length);
                    Buffer.BlockCopy(arrayOfMSG, 0, realCMD, CMD_SetShowSHWMonitor.Length, arrayOfMSG.Length);

                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);

                    // WPF elements may only be touched on the dispatcher thread, so the overlay is
                    // hidden through BeginInvoke. This runs only after SendData has returned on
                    // the task.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataCenter.main_window_s.story.Stop();
                        DataCenter.main_window_s.Canvas_Loading.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        bUploading = false;
                        // The IsRunning write also happens on the UI thread, after the overlay is
                        // gone.
                        SetRegIntKey_LCD("IsRunning", 0);
                    }));
                });
            }
        }

        /// <summary>
        /// Joins brightness and direction with a semicolon. For example, "80" and "1" give "80;1",
        /// 4 bytes after the two-byte header.
        /// </summary>
        public static void SetBrightnessDirection(string bright, string dir)
        {
            string message = "";
            message = bright + ";" + dir;
            byte[] arrayOfMSG = System.Text.Encoding.UTF8.GetBytes(message);
            byte[] realCMD = new byte[CMD_SetOLEDBrightnessDirection.Length + arrayOfMSG.Length];
            Buffer.BlockCopy(CMD_SetOLEDBrightnessDirection, 0, realCMD, 0, CMD_SetOLEDBrightnessDirection.Length);
            Buffer.BlockCopy(arrayOfMSG, 0, realCMD, CMD_SetOLEDBrightnessDirection.Length, arrayOfMSG.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);
        }

        /// <summary>
        /// Sends the brightness text alone, with no separator or remapping.
        /// </summary>
        public static void SetSBrightness(string bright)
        {
            string message = "";
            message = bright;
            byte[] arrayOfMSG = System.Text.Encoding.UTF8.GetBytes(message);
            byte[] realCMD = new byte[CMD_SetOLEDSBrightness.Length + arrayOfMSG.Length];
            Buffer.BlockCopy(CMD_SetOLEDSBrightness, 0, realCMD, 0, CMD_SetOLEDSBrightness.Length);
            Buffer.BlockCopy(arrayOfMSG, 0, realCMD, CMD_SetOLEDSBrightness.Length, arrayOfMSG.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);
        }

        /// <summary>
        /// Same layout as SetSBrightness: the direction text alone after its two-byte header.
        /// </summary>
        public static void SetSDirection(string direction)
        {
            string message = "";
            message = direction;
            byte[] arrayOfMSG = System.Text.Encoding.UTF8.GetBytes(message);
            byte[] realCMD = new byte[CMD_SetOLEDSDirection.Length + arrayOfMSG.Length];
            Buffer.BlockCopy(CMD_SetOLEDSDirection, 0, realCMD, 0, CMD_SetOLEDSDirection.Length);
            Buffer.BlockCopy(arrayOfMSG, 0, realCMD, CMD_SetOLEDSDirection.Length, arrayOfMSG.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);
        }

        /// <summary>
        /// When bDseries is set, indices 1 and 2 swap and so do 3 and 4; 5, 6 and any other value
        /// are sent unchanged. Example: index 3 goes out as the text "4". Unlike the upload
        /// methods, this sends synchronously on the caller's thread, then writes IsRunning as 0.
        /// </summary>
        public static void SetSImageDefault(int index)
        {
            if (DataCenter.bDseries == true)
            {
                switch (index)
                {
                    case 1: index = 2; break;
                    case 2: index = 1; break;
                    case 3: index = 4; break;
                    case 4: index = 3; break;
                    case 5: index = 5; break;
                    case 6: index = 6; break;
                    default: break;
                }
            }

            string message = "";
            message = index.ToString();
            byte[] arrayOfMSG = System.Text.Encoding.UTF8.GetBytes(message);
            byte[] realCMD = new byte[CMD_SetShowSDefImg.Length + arrayOfMSG.Length];
            Buffer.BlockCopy(CMD_SetShowSDefImg, 0, realCMD, 0, CMD_SetShowSDefImg.Length);
            Buffer.BlockCopy(arrayOfMSG, 0, realCMD, CMD_SetShowSDefImg.Length, arrayOfMSG.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);
            SetRegIntKey_LCD("IsRunning", 0);
        }

        /// <summary>
        /// Sends the index as decimal text with no remapping; for example, 12 becomes the two bytes
        /// of "12".
        /// </summary>
        public static void SetGifDefault(int index)
        {
            string message = "";
            message = index.ToString();
            byte[] arrayOfMSG = System.Text.Encoding.UTF8.GetBytes(message);
            byte[] realCMD = new byte[CMD_SetShowDefImg.Length + arrayOfMSG.Length];
            Buffer.BlockCopy(CMD_SetShowDefImg, 0, realCMD, 0, CMD_SetShowDefImg.Length);
            Buffer.BlockCopy(arrayOfMSG, 0, realCMD, CMD_SetShowDefImg.Length, arrayOfMSG.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);
        }

        /// <summary>
        /// Same as SetGifDefault but with the CMD_SetShowDefBan header.
        /// </summary>
        public static void SetBannerDefault(int index)
        {
            string message = "";
            message = index.ToString();
            byte[] arrayOfMSG = System.Text.Encoding.UTF8.GetBytes(message);
            byte[] realCMD = new byte[CMD_SetShowDefBan.Length + arrayOfMSG.Length];
            Buffer.BlockCopy(CMD_SetShowDefBan, 0, realCMD, 0, CMD_SetShowDefBan.Length);
            Buffer.BlockCopy(arrayOfMSG, 0, realCMD, CMD_SetShowDefBan.Length, arrayOfMSG.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);
        }

        /// <summary>
        /// Requires DataCenter.main_window to be non-null; it uses main_window, not main_window_s.
        /// After "type;filename" is sent, an inner task polls an external registry value every 500
        /// ms. The overlay is hidden and bUploading cleared only once that value reads back as the
        /// empty string. This method does not write IsRunning.
        /// </summary>
        public static void UploadProfile(string type, string filename)
        {
            DataCenter.main_window.Canvas_Loading.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            DataCenter.main_window.story.Begin();
            bUploading = true;

            Task.Factory.StartNew(() =>
            {
                string message = "";
                message = type + ";" + filename;
                byte[] arrayOfMSG = System.Text.Encoding.UTF8.GetBytes(message);
                byte[] realCMD = new byte[CMD_UploadImg.Length + arrayOfMSG.Length];
                Buffer.BlockCopy(CMD_UploadImg, 0, realCMD, 0, CMD_UploadImg.Length);
                Buffer.BlockCopy(arrayOfMSG, 0, realCMD, CMD_UploadImg.Length, arrayOfMSG.Length);

                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);

                // Runs the wait on its own task, so the outer task ends right after SendData.
                Task.Factory.StartNew(() =>
                {
                    // The returned object is cast to string and compared with the empty string;
                    // any other result sleeps 500 ms and reads again.
                    while ((string)CS_CommonAPI.C_Registry.GetExternKeyValue(@"SOFTWARE\Wow6432Node\Microsoft\PELRAVEL\LED_Sync", "LED_DPISync") != "")
                    {
                        System.Threading.Thread.Sleep(500);
                    }

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataCenter.main_window.Canvas_Loading.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        DataCenter.main_window.story.Stop();
                        bUploading = false;
                    }));
                });
            });
        }

        /// <summary>
        /// Follows the same overlay pattern as SetShowSHWMonitor, with no style remapping. It sends
        /// "type;filename" after CMD_SUploadImg, then hides the overlay without polling the
        /// registry and writes IsRunning as 0. It does nothing when main_window_s is null.
        /// </summary>
        public static void SUploadProfile(string type, string filename)
        {
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.Canvas_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                DataCenter.main_window_s.story.Begin();
                bUploading = true;

                Task.Factory.StartNew(() =>
                {
                    string message = "";
                    message = type + ";" + filename;
                    byte[] arrayOfMSG = System.Text.Encoding.UTF8.GetBytes(message);
                    byte[] realCMD = new byte[CMD_SUploadImg.Length + arrayOfMSG.Length];
                    Buffer.BlockCopy(CMD_SUploadImg, 0, realCMD, 0, CMD_SUploadImg.Length);
                    Buffer.BlockCopy(arrayOfMSG, 0, realCMD, CMD_SUploadImg.Length, arrayOfMSG.Length);

                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataCenter.main_window_s.story.Stop();
                        DataCenter.main_window_s.Canvas_Loading.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        bUploading = false;
                        SetRegIntKey_LCD("IsRunning", 0);
                    }));
                });
            }
        }

        /// <summary>
        /// A space is appended before encoding, so "Hi" goes out as "Hi " (3 bytes) and an empty
        /// string still sends one space byte.
        /// </summary>
        public static void SetBannerText(string text)
        {
            string message = "";
            message = text + " ";
            byte[] arrayOfMSG = System.Text.Encoding.UTF8.GetBytes(message);
            byte[] realCMD = new byte[CMD_SetBannerText.Length + arrayOfMSG.Length];
            Buffer.BlockCopy(CMD_SetBannerText, 0, realCMD, 0, CMD_SetBannerText.Length);
            Buffer.BlockCopy(arrayOfMSG, 0, realCMD, CMD_SetBannerText.Length, arrayOfMSG.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);
        }

        /// <summary>
        /// Sends "style;lines;speed;filename" after CMD_SUploadBanner, using the same overlay,
        /// background send and dispatcher cleanup as SUploadProfile. It does nothing when
        /// main_window_s is null.
        /// </summary>
        public static void SUploadBanner(string style, string lines, string speed, string filename)
        {
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.Canvas_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                DataCenter.main_window_s.story.Begin();
                bUploading = true;

                Task.Factory.StartNew(() =>
                {
                    if (DataCenter.bDseries == true)
                    {
                        // When bDseries is set, styles 1 to 4 shift: "2" becomes "1", "3" becomes
                        // "2", "4" becomes "3" and "1" becomes "4". "5", "6" and any other value
                        // stay as they are.
                        switch (style)  // move inner value to match GUI
                        {
                            case "2":
                                style = "1";
                                break;
                            case "3":
                                style = "2";
                                break;
                            case "4":
                                style = "3";
                                break;
                            case "1":
                                style = "4";
                                break;
                            case "5":
                                style = "5";
                                break;
                            case "6":
                                style = "6";
                                break;
                        }
                    }

                    string message = "";
                    // Example: style "1", lines "2", speed "3" and filename "a.png" with bDseries
                    // set yield "4;2;3;a.png".
                    message = style + ";" + lines + ";" + speed + ";" + filename;
                    byte[] arrayOfMSG = System.Text.Encoding.UTF8.GetBytes(message);
                    byte[] realCMD = new byte[CMD_SUploadBanner.Length + arrayOfMSG.Length];
                    Buffer.BlockCopy(CMD_SUploadBanner, 0, realCMD, 0, CMD_SUploadBanner.Length);
                    Buffer.BlockCopy(arrayOfMSG, 0, realCMD, CMD_SUploadBanner.Length, arrayOfMSG.Length);

                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataCenter.main_window_s.story.Stop();
                        DataCenter.main_window_s.Canvas_Loading.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        bUploading = false;
                        SetRegIntKey_LCD("IsRunning", 0);
                    }));
                });
            }
        }

        /// <summary>
        /// Sends the index unchanged, unlike SetSClockStyle, which remaps it.
        /// </summary>
        public static void SetClockStyle(int index)
        {
            string message = "";
            message = index.ToString();
            byte[] arrayOfMSG = System.Text.Encoding.UTF8.GetBytes(message);
            byte[] realCMD = new byte[CMD_SetClockStyle.Length + arrayOfMSG.Length];
            Buffer.BlockCopy(CMD_SetClockStyle, 0, realCMD, 0, CMD_SetClockStyle.Length);
            Buffer.BlockCopy(arrayOfMSG, 0, realCMD, CMD_SetClockStyle.Length, arrayOfMSG.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);
        }

        /// <summary>
        /// When bDseries is set, 3 and 4 swap and every other index passes through; for example, 3
        /// is sent as "4".
        /// </summary>
        public static void SetSClockStyle(int index)
        {
            if (DataCenter.bDseries == true)
            {
                switch (index)
                {
                    case 3: index = 4; break;
                    case 4: index = 3; break;
                    default: break;
                }
            }

            string message = "";
            message = index.ToString();
            byte[] arrayOfMSG = System.Text.Encoding.UTF8.GetBytes(message);
            byte[] realCMD = new byte[CMD_SetSClockStyle.Length + arrayOfMSG.Length];
            Buffer.BlockCopy(CMD_SetSClockStyle, 0, realCMD, 0, CMD_SetSClockStyle.Length);
            Buffer.BlockCopy(arrayOfMSG, 0, realCMD, CMD_SetSClockStyle.Length, arrayOfMSG.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);
        }

        /// <summary>
        /// Sends the index as decimal text. The unit codes match PELRAVELTempUnit: 0 for C, 1 for F.
        /// </summary>
        public static void SetTempUnit(int index)
        {
            string message = "";
            message = index.ToString();
            byte[] arrayOfMSG = System.Text.Encoding.UTF8.GetBytes(message);
            byte[] realCMD = new byte[CMD_SetTempUnit.Length + arrayOfMSG.Length];
            Buffer.BlockCopy(CMD_SetTempUnit, 0, realCMD, 0, CMD_SetTempUnit.Length);
            Buffer.BlockCopy(arrayOfMSG, 0, realCMD, CMD_SetTempUnit.Length, arrayOfMSG.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);
        }

        /// <summary>
        /// bool.ToString gives "True" or "False", so the payload is 4 or 5 bytes after the header.
        /// </summary>
        public static void SetSWeather(bool bCheck)
        {
            string message = "";
            message = bCheck.ToString();
            byte[] arrayOfMSG = System.Text.Encoding.UTF8.GetBytes(message);
            byte[] realCMD = new byte[CMD_SetSWeather.Length + arrayOfMSG.Length];
            Buffer.BlockCopy(CMD_SetSWeather, 0, realCMD, 0, CMD_SetSWeather.Length);
            Buffer.BlockCopy(arrayOfMSG, 0, realCMD, CMD_SetSWeather.Length, arrayOfMSG.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);
        }

        /// <summary>
        /// Passes SendData a fresh array holding the same bytes as _CMD, with no header added; _CMD
        /// must not be null.
        /// </summary>
        public static void SendCMD(byte[] _CMD)
        {
            string message = "";
            message = _CMD.ToString();
            byte[] arrayOfMSG = System.Text.Encoding.UTF8.GetBytes(message);
            byte[] realCMD = new byte[_CMD.Length];
            Buffer.BlockCopy(_CMD, 0, realCMD, 0, _CMD.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);
        }

        /// <summary>
        /// Sends the type text unchanged after CMD_SetShowProfile.
        /// </summary>
        public static void SetShowProfile(string type)
        {
            string message = "";
            message = type;
            byte[] arrayOfMSG = System.Text.Encoding.UTF8.GetBytes(message);
            byte[] realCMD = new byte[CMD_SetShowProfile.Length + arrayOfMSG.Length];
            Buffer.BlockCopy(CMD_SetShowProfile, 0, realCMD, 0, CMD_SetShowProfile.Length);
            Buffer.BlockCopy(arrayOfMSG, 0, realCMD, CMD_SetShowProfile.Length, arrayOfMSG.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, realCMD);
        }

        /// <summary>
        /// Appends one timestamped line to Log_FilePath; null or empty content writes nothing. The
        /// folder is created when missing. A file larger than 5242880 bytes (5 × 1024 × 1024) is
        /// deleted first, so the line starts a new file. Any exception is swallowed, so this method
        /// never throws to its caller.
        /// </summary>
        public static void Print(string In_LogContent)
        {
            if (!string.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    // Checks the folder rather than the file, because StreamWriter creates a
                    // missing file but not a missing directory.
                    if (!System.IO.Directory.Exists(string.Format("{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\Coreliquid")))
                    {
                        System.IO.Directory.CreateDirectory(string.Format("{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\Coreliquid"));
                    }
                    System.IO.FileInfo FileInfo = new System.IO.FileInfo(Log_FilePath);
                    if (FileInfo.Exists)
                    {
                        // The size is checked before writing, so a file can sit slightly above the
                        // limit until the next call deletes it.
                        if (FileInfo.Length > 5242880)
                        {
                            FileInfo.Delete();
                        }
                    }
                    // Append mode adds to an existing file, and the using block releases the file
                    // handle after each line.
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(Log_FilePath, true, System.Text.Encoding.UTF8))
                    {
                        // Each line is a millisecond-precision local timestamp, six spaces, then
                        // the content.
                        sw.WriteLine(string.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                        sw.Flush();
                    }
                }
                catch { }
            }
        }


    }
}
