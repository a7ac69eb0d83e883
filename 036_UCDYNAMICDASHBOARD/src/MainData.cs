/*
 * Holds the dashboard's shared static state and turns UI requests into byte frames for a component
 * channel. Most methods build a frame from a fixed command prefix followed by a payload, usually
 * UTF-8 text whose fields are joined by semicolons or commas, and send it with C_Client.SendData
 * to DataCenter.ComponentID. Some methods parse the byte reply into an int, a string or a boolean.
 * Registry reads go straight to C_Registry, while registry writes travel over the channel. The
 * upload and default-image methods show a loading mask and animation on Panel_OLED3, send on a
 * thread-pool task, then queue the hide back through the dispatcher; WaitForControl_Start and
 * WaitForControl_Stop do the show and the hide separately.
 */
using Microsoft.Win32;
using ixleRex;
using C_Log = ixleRex.C_Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CS_CommonAPI;
using System.Management;
using System.Net.NetworkInformation;
using MediaController;
using System.Globalization;
using System.Windows.Media.Effects;
using System.Threading.Tasks;
using System.Windows;

using System.Windows.Controls;

namespace UC_DYNAMIC_DASHBOARD
{
    public static class MainData
    {
        /// <summary>
        /// Panel whose Canvas_Loading and story the loading-mask methods drive. Only
        /// WaitForControl_Start and WaitForControl_Stop test it for null; every other method that
        /// touches it needs it assigned first.
        /// </summary>
        public static UC_Panel_OLED3 Panel_OLED3 = null;
        internal static MediaStart _MediaStart = null;
        internal static UC_Panel_HWCustomize panel = null;

        /// <summary>
        /// Application base directory, read once when the class is first used.
        /// </summary>
        internal static string CurrentWorkPath = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Fixed en-US culture, kept apart from the user's current culture.
        /// </summary>
        public static CultureInfo CultureInfoUS = new CultureInfo("en-US");
        public static int iEnterCallBackIndex = -1, iLeaveCallBackIndex = -1, iCheckedCallBackIndex = -1;
        public static int iGameOptionIndex = 0;
        public static int iApacerIndex = 161;
        public static int iPartItemType = 1;    //1 : PART, 2 : ProdType.
        public static string ApacerPart = "";
        /// <summary>
        /// Takes the first three characters of WINDIR, the drive root such as "C:\" from
        /// "C:\Windows", and appends the profile folder path. WINDIR must be set and at least three
        /// characters long, or the static initializer throws.
        /// </summary>
        public static string DirPath = $"{Environment.GetEnvironmentVariable("WINDIR").Substring(0, 3)}PELRAVEL\\PELRAVEL Center\\DYNAMIC DASHBOARD\\Profile\\";
        public static string System_Product = "";
        public static bool bMonitor_MAG = false;
        public static bool bRazerDevice = false;
        public static bool bX299 = false;
        /// <summary>
        /// Each command array is copied unchanged to the front of a frame, with the payload
        /// following it. The arrays are shared and mutable, so writing into one would change every
        /// later frame built from it.
        /// </summary>
        static byte[] CMD_UI_Send_List_PartItem = new byte[] { 1, 2 };
        static byte[] CMD_UI_Get_PartItem = new byte[] { 1, 3 };
        static byte[] CMD_UI_Get_GM6070_Current = new byte[] { 1, 4 };
        static byte[] CMD_UI_Get_NB_AmbientLink_Support = new byte[] { 1, 5 };
        static byte[] CMD_UI_Get_Verify_Support_Flag = new byte[] { 1, 6 };
        static byte[] CMD_UI_Get_DeviceIndex_AmbientLink_Support = new byte[] { 1, 7 };
        static byte[] CMD_UI_Set_RegKey = new byte[] { 2, 1 };
        static byte[] CMD_UI_Set_External_RegKey = new byte[]{2,2};
        static byte[] CMD_UI_Set_External_RegKey_DWORD = new byte[]{2,7};
        static byte[] CMD_UI_Set_Module_SaveData = new byte[] { 2, 3 };
        static byte[] CMD_UI_Set_Module_SetSubSyncStatus = new byte[] { 2, 4 };
        static byte[] CMD_UI_Set_Module_VerifySupportDevice = new byte[] { 2, 5 };
        static byte[] CMD_UI_Set_Module_CheckSupportDevice = new byte[]{2,6};
        static byte[] CMD_UI_Set_APEX = new byte[]{3,1};
        static byte[] CMD_UI_Run_Keeper = new byte[]{4,1};
        /// <summary>
        /// These six-byte prefixes are used the same way. SetShowMultiHWMonitor relies on this
        /// length of six when it places its refresh byte at index 6.
        /// </summary>
        internal static byte[] CMD_SetShowSHWMonitor = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x00 };
        internal static byte[] CMD_SetShowMultiHWMonitor = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x01 };
        internal static byte[] CMD_SetOLEDSBrightness = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x02 };
        internal static byte[] CMD_SetOLEDSDirection = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x04 };
        internal static byte[] CMD_SetShowSDefImg = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x05 };
        internal static byte[] CMD_SUploadImg = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x07 };
        internal static byte[] CMD_SUploadBanner = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x08 };
        internal static byte[] CMD_SetSClockStyle = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x09 };
        internal static byte[] CMD_SetSWeather = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x0B };
        internal static byte[] CMD_SetMusicOn = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x06, 0x00 };
        internal static byte[] CMD_SetMusicOff = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x06, 0x01 };
        internal static byte[] CMD_SetOLEDSSoundEffectMute = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x0C }; 
        internal static byte[] CMD_SetUploadPCM = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x0D };
        internal static byte[] CMD_SetSAppShortcut = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x0E };
        internal static byte[] CMD_DegreeUnit = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x06, 0x06 };

        static byte[] CMD_UI_Send_CollectInfo = new byte[] { 0x08, 0x01 };
        static byte[] CMD_GetGameData = new byte[] { 0x00, 0x01 };
        static byte[] CMD_SetGameData = new byte[] { 0x00, 0x02 };
        internal static byte[] CMD_UPDATE_UI_SHOW = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x05 };
        internal static byte[] CMD_UPDATE_UI_HIDE = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };

        internal static byte[] CMD_USB_CreationEvent = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x01 };
        internal static byte[] CMD_USB_DeletionEvent = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x02 };
        internal static byte[] CMD_DCv2_Hide = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x08 };
        internal static byte[] CMD_DCv2_Show = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x09 };

        public static int WindowState = 0;
        public static Dictionary<string, string> loader = null;
        public static Dictionary<string, string> all_switch = null;
        public static int GameDataID = 1001;
        public static string ShowPage = "";

        #region General Data

        /// <summary>
        /// Sends the write as "KeyPath;KeyName;value" after the two-byte prefix instead of writing
        /// the registry here. For example, KeyPath "OLED", KeyName "Bright" and KeyValue 50 give
        /// "OLED;Bright;50", which is 14 UTF-8 bytes and so a 16-byte frame. KeyValue must not be
        /// null because ToString is called on it, and a semicolon inside any field adds an extra
        /// field to the text.
        /// </summary>
        public static void SetRegKey(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            string data = "";
            data = $"{KeyPath};{KeyName};{KeyValue.ToString()}";
            byte[] dataList = Encoding.UTF8.GetBytes(data);
            byte[] list = new byte[CMD_UI_Set_RegKey.Length + dataList.Length];
            Buffer.BlockCopy(CMD_UI_Set_RegKey, 0, list, 0, CMD_UI_Set_RegKey.Length);
            Buffer.BlockCopy(dataList, 0, list, CMD_UI_Set_RegKey.Length, dataList.Length);
            // The reply is discarded, so the caller gets no confirmation that the write happened.
            C_Client.SendData(DataCenter.ComponentID, list);
        }

        /// <summary>
        /// Reads directly through C_Registry, not over the channel that SetRegKey uses, with
        /// KeyPath placed under "Component\DYNAMIC DASHBOARD\".
        /// </summary>
        public static string GetRegKey(string KeyPath, string KeyName)
        {
            return C_Registry.GetKeyValue($"Component\\DYNAMIC DASHBOARD\\{KeyPath}", KeyName);
        }

        /// <summary>
        /// Same framing as SetRegKey with a different prefix. The method returns true whatever
        /// SendData replies.
        /// </summary>
        public static bool SetExternalKeyValue(string ExternalKeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            string data = "";
            data = $"{ExternalKeyPath};{KeyName};{KeyValue.ToString()}";
            byte[] dataList = Encoding.UTF8.GetBytes(data);
            byte[] list = new byte[CMD_UI_Set_External_RegKey.Length + dataList.Length];
            Buffer.BlockCopy(CMD_UI_Set_External_RegKey, 0, list, 0, CMD_UI_Set_External_RegKey.Length);
            Buffer.BlockCopy(dataList, 0, list, CMD_UI_Set_External_RegKey.Length, dataList.Length);
            C_Client.SendData(DataCenter.ComponentID, list);
            return true;
        }

        /// <summary>
        /// Identical to SetExternalKeyValue except for the prefix, so the value still travels as
        /// text; 5 becomes "5". Only the prefix bytes differ between the two requests.
        /// </summary>
        public static bool SetExternalKeyIntValue(string ExternalKeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            string data = "";
            data = $"{ExternalKeyPath};{KeyName};{KeyValue.ToString()}";
            byte[] dataList = Encoding.UTF8.GetBytes(data);
            byte[] list = new byte[CMD_UI_Set_External_RegKey_DWORD.Length + dataList.Length];
            Buffer.BlockCopy(CMD_UI_Set_External_RegKey_DWORD, 0, list, 0, CMD_UI_Set_External_RegKey_DWORD.Length);
            Buffer.BlockCopy(dataList, 0, list, CMD_UI_Set_External_RegKey_DWORD.Length, dataList.Length);
            C_Client.SendData(DataCenter.ComponentID, list);
            return true;
        }

        /// <summary>
        /// Direct read through C_Registry with the path as given and no prefix added.
        /// </summary>
        public static string GetExternalKeyValue(string ExternalKeyPath, string KeyName)
        {
            return C_Registry.GetExternKeyValue(ExternalKeyPath, KeyName);
        }

        public static int GetExternKeyIntValue(string ExternalKeyPath, string KeyName)
        {
            return C_Registry.GetExternKeyIntValue(ExternalKeyPath, KeyName);
        }

        /// <summary>
        /// Sends "action;deviceID" and turns the reply text into an integer. For action 1 and
        /// device "ABC", the payload is "1;ABC".
        /// </summary>
        public static int VerifySupportDevice(int action, string deviceID)
        {
            int iResult = -1;
            string strData = "";
            strData = $"{action.ToString()};{deviceID}";
            byte[] dataList = Encoding.UTF8.GetBytes(strData);
            byte[] list = new byte[CMD_UI_Set_Module_VerifySupportDevice.Length + dataList.Length];
            Buffer.BlockCopy(CMD_UI_Set_Module_VerifySupportDevice, 0, list, 0, CMD_UI_Set_Module_VerifySupportDevice.Length);
            Buffer.BlockCopy(dataList, 0, list, CMD_UI_Set_Module_VerifySupportDevice.Length, dataList.Length);
            byte[] readData = C_Client.SendData(DataCenter.ComponentID, list);
            if (readData.Length == 2 && readData[0] == 0x2D && readData[1] == 0x31)
            {//-1
                iResult = -1;
            }
            else
            {
                // Any other reply goes through Convert.ToInt32, so a reply of "3" gives 3. An
                // empty or non-numeric reply throws FormatException to the caller.
                iResult = Convert.ToInt32(Encoding.UTF8.GetString(readData));
            }
            return iResult;
        }

        /// <summary>
        /// Returns the reply decoded as UTF-8 without checking it, so an empty reply gives an empty
        /// string.
        /// </summary>
        public static string CheckSupportDevice(string deviceID)
        {
            string strData = "";
            strData = $"{deviceID}";
            byte[] dataList = Encoding.UTF8.GetBytes(strData);
            byte[] list = new byte[CMD_UI_Set_Module_CheckSupportDevice.Length + dataList.Length];
            Buffer.BlockCopy(CMD_UI_Set_Module_CheckSupportDevice, 0, list, 0, CMD_UI_Set_Module_CheckSupportDevice.Length);
            Buffer.BlockCopy(dataList, 0, list, CMD_UI_Set_Module_CheckSupportDevice.Length, dataList.Length);
            byte[] readData = C_Client.SendData(DataCenter.ComponentID, list);

            return Encoding.UTF8.GetString(readData);
        }

        /// <summary>
        /// The reply is read as six comma-separated numbers: style, then r, g, b, brightness and
        /// speed, for example "2,255,0,128,100,5". An empty reply leaves every ref argument
        /// unchanged, so callers should preset them.
        /// </summary>
        public static void GetGM6070Current(ref int style, ref byte r, ref byte g, ref byte b, ref byte bright, ref byte speed)
        {
            byte[] readData = C_Client.SendData(DataCenter.ComponentID, CMD_UI_Get_GM6070_Current);
            if (readData.Length != 0)
            {
                // Fields are assigned in order and exceptions are swallowed, so a bad field keeps
                // the values already parsed. With "2,300,0,0,0,0", style becomes 2, then
                // Convert.ToByte("300") throws OverflowException, and r through speed keep their
                // old values. A reply with fewer than six fields stops the same way at the first
                // missing index.
                try
                {
                    string[] strData = Encoding.UTF8.GetString(readData).Split(',');
                    style = Convert.ToInt32(strData[0]);
                    r = Convert.ToByte(strData[1]);
                    g = Convert.ToByte(strData[2]);
                    b = Convert.ToByte(strData[3]);
                    bright = Convert.ToByte(strData[4]);
                    speed = Convert.ToByte(strData[5]);
                }
                catch { }
            }
        }

        /// <summary>
        /// Returns true when a reply of more than one byte came back, and then sets support to true
        /// only for text equal to "true" ignoring case. "True" gives true and "yes" gives false. A
        /// reply of zero or one byte returns false and leaves support unchanged.
        /// </summary>
        public static bool GetVerify_Support_Flag(ref bool support)
        {
            byte[] readData = C_Client.SendData(DataCenter.ComponentID, CMD_UI_Get_Verify_Support_Flag);
            if (readData.Length > 1)
            {
                if (Encoding.UTF8.GetString(readData).ToLower() == "true")
                    support = true;
                else
                    support = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same reply handling as GetVerify_Support_Flag, with its own request prefix and no
        /// payload.
        /// </summary>
        public static bool GetNB_AmbientLink_Support(ref bool support)
        {
            byte[] readData = C_Client.SendData(DataCenter.ComponentID, CMD_UI_Get_NB_AmbientLink_Support);
            if (readData.Length > 1)
            {
                if (Encoding.UTF8.GetString(readData).ToLower() == "true")
                    support = true;
                else
                    support = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends the index as decimal text, so 3 becomes "3", then handles the reply as
        /// GetVerify_Support_Flag does.
        /// </summary>
        public static bool GetDeviceIndex_AmbientLink_Support(int index, ref bool support)
        {
            string strData = "";
            strData = $"{index.ToString()}";
            byte[] dataList = Encoding.UTF8.GetBytes(strData);
            byte[] list = new byte[CMD_UI_Get_DeviceIndex_AmbientLink_Support.Length + dataList.Length];
            Buffer.BlockCopy(CMD_UI_Get_DeviceIndex_AmbientLink_Support, 0, list, 0, CMD_UI_Get_DeviceIndex_AmbientLink_Support.Length);
            Buffer.BlockCopy(dataList, 0, list, CMD_UI_Get_DeviceIndex_AmbientLink_Support.Length, dataList.Length);
            byte[] readData = C_Client.SendData(DataCenter.ComponentID, list);
            if (readData.Length > 1)
            {
                if (Encoding.UTF8.GetString(readData).ToLower() == "true")
                    support = true;
                else
                    support = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets bRazerDevice by counting Plug and Play entities whose PNPDeviceID matches the broad
        /// vendor pattern and subtracting those that also match the vendor-and-product pattern.
        /// Every entity matched by the narrower LIKE pattern also matches the broader one, so the
        /// difference counts that vendor's devices other than that product. With 3 and 1 matches
        /// the flag is true; with 1 and 1 it is false.
        /// </summary>
        public static void CheckRazerByWMI()
        {
            List<Struct_WMIData> data = new List<Struct_WMIData>();
            List<Struct_WMIData> ReData = new List<Struct_WMIData>();

            data = EX_WMI.QueryCIMV2("SELECT * FROM Win32_PnPEntity WHERE PNPDeviceID LIKE '%VID_1532%'");//Razer
            ReData = EX_WMI.QueryCIMV2("SELECT * FROM Win32_PnPEntity WHERE PNPDeviceID LIKE '%VID_1532&PID_0306%'");//Root

            bRazerDevice = (data.Count() - ReData.Count()) > 0;
        }

        /// <summary>
        /// Runs the send on a thread-pool task with payload "1" or "0", so the caller returns
        /// before any reply and the reply is ignored. An exception inside the task does not reach
        /// the caller.
        /// </summary>
        public static void SetAPEX(bool state)
        {
            Task.Factory.StartNew(() =>
            {
                string strData = "";
                strData = state ? "1" : "0";
                byte[] dataList = Encoding.UTF8.GetBytes(strData);
                byte[] list = new byte[CMD_UI_Set_APEX.Length + dataList.Length];
                Buffer.BlockCopy(CMD_UI_Set_APEX, 0, list, 0, CMD_UI_Set_APEX.Length);
                Buffer.BlockCopy(dataList, 0, list, CMD_UI_Set_APEX.Length, dataList.Length);
                C_Client.SendData(DataCenter.ComponentID, list);
            });
        }

        /// <summary>
        /// Sends the bare two-byte command with no payload on a background task.
        /// </summary>
        public static void RunKeeper()
        {
            Task.Factory.StartNew(() =>
            {
                C_Client.SendData(DataCenter.ComponentID, CMD_UI_Run_Keeper);
            });
        }

        /// <summary>
        /// Sends data as UTF-8, unchanged, after its prefix and synchronously on the caller's
        /// thread. data must not be null, since Encoding.GetBytes rejects null.
        /// </summary>
        public static void Send_CollectInfo(string data)
        {
            //Collect info start
            string strData = data;
            byte[] dataList = Encoding.UTF8.GetBytes(strData);
            byte[] list = new byte[CMD_UI_Send_CollectInfo.Length + dataList.Length];
            Buffer.BlockCopy(CMD_UI_Send_CollectInfo, 0, list, 0, CMD_UI_Send_CollectInfo.Length);
            Buffer.BlockCopy(dataList, 0, list, CMD_UI_Send_CollectInfo.Length, dataList.Length);
            C_Client.SendData(DataCenter.ComponentID, list);
            //Collect info end
        }

        /// <summary>
        /// The text is passed through unchecked; "80" becomes two payload bytes after the six-byte
        /// prefix. The call blocks until SendData returns.
        /// </summary>
        public static void SetSBrightness(string bright)
        {
            string strData = "";
            strData = $"{bright}";
            byte[] dataList = Encoding.UTF8.GetBytes(strData);
            byte[] list = new byte[CMD_SetOLEDSBrightness.Length + dataList.Length];
            Buffer.BlockCopy(CMD_SetOLEDSBrightness, 0, list, 0, CMD_SetOLEDSBrightness.Length);
            Buffer.BlockCopy(dataList, 0, list, CMD_SetOLEDSBrightness.Length, dataList.Length);
            C_Client.SendData(DataCenter.ComponentID, list);
        }

        /// <summary>
        /// Same as SetSBrightness with the direction prefix, and it also blocks the calling thread
        /// until SendData returns.
        /// </summary>
        public static void SetSDirection(string direction)
        {
            string strData = "";
            strData = $"{direction}";
            byte[] dataList = Encoding.UTF8.GetBytes(strData);
            byte[] list = new byte[CMD_SetOLEDSDirection.Length + dataList.Length];
            Buffer.BlockCopy(CMD_SetOLEDSDirection, 0, list, 0, CMD_SetOLEDSDirection.Length);
            Buffer.BlockCopy(dataList, 0, list, CMD_SetOLEDSDirection.Length, dataList.Length);
            C_Client.SendData(DataCenter.ComponentID, list);
        }

        /// <summary>
        /// Only indices above 6 get the loading mask: index 7 shows the mask and animation before
        /// the send and hides them afterwards, while index 3 sends with no visible wait. For
        /// indices above 6, Panel_OLED3 must be non-null and the call must come from the UI thread,
        /// because the panel is touched directly.
        /// </summary>
        public static void SetSImageDefault(int index)
        {
            if (index > 6)
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                Panel_OLED3.Canvas_Loading.Visibility = Visibility.Visible;
                Panel_OLED3.story.Begin();
            }

            Task.Factory.StartNew(() =>
            {
                string strData = "";
                strData = $"{index.ToString()}";
                byte[] dataList = Encoding.UTF8.GetBytes(strData);
                byte[] list = new byte[CMD_SetShowSDefImg.Length + dataList.Length];
                Buffer.BlockCopy(CMD_SetShowSDefImg, 0, list, 0, CMD_SetShowSDefImg.Length);
                Buffer.BlockCopy(dataList, 0, list, CMD_SetShowSDefImg.Length, dataList.Length);
                C_Client.SendData(DataCenter.ComponentID, list);

                // The hide is queued to the dispatcher because this code runs on a pool thread and
                // WPF elements may only be changed on their own thread. It runs after SendData
                // returns, so the mask covers the whole send.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (index > 6)
                    {
                        Panel_OLED3.story.Stop();
                        Panel_OLED3.Canvas_Loading.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }
                }));
            });
        }

        /// <summary>
        /// Always shows the mask, then sends "type;filename" with the image-upload prefix and hides
        /// the mask once SendData returns. It must start on the UI thread with Panel_OLED3 set, and
        /// a semicolon in filename would split it into extra fields.
        /// </summary>
        public static void SUploadProfile(string type, string filename)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            Panel_OLED3.Canvas_Loading.Visibility = Visibility.Visible;
            Panel_OLED3.story.Begin();

            Task.Factory.StartNew(() =>
            {
                string strData = "";
                strData = $"{type};{filename}";
                byte[] dataList = Encoding.UTF8.GetBytes(strData);
                byte[] list = new byte[CMD_SUploadImg.Length + dataList.Length];
                Buffer.BlockCopy(CMD_SUploadImg, 0, list, 0, CMD_SUploadImg.Length);
                Buffer.BlockCopy(dataList, 0, list, CMD_SUploadImg.Length, dataList.Length);
                C_Client.SendData(DataCenter.ComponentID, list);

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Panel_OLED3.story.Stop();
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Panel_OLED3.Canvas_Loading.Visibility = Visibility.Hidden;
                }));
            });
        }

        /// <summary>
        /// Same show-send-hide pattern as SUploadProfile with four fields. Style "1", lines "2",
        /// speed "5" and file "b.bmp" give "1;2;5;b.bmp".
        /// </summary>
        public static void SUploadBanner(string style, string lines, string speed, string filename)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            Panel_OLED3.Canvas_Loading.Visibility = Visibility.Visible;
            Panel_OLED3.story.Begin();

            Task.Factory.StartNew(() =>
            {
                string strData = "";
                strData = $"{style};{lines};{speed};{filename}";
                byte[] dataList = Encoding.UTF8.GetBytes(strData);
                byte[] list = new byte[CMD_SUploadBanner.Length + dataList.Length];
                Buffer.BlockCopy(CMD_SUploadBanner, 0, list, 0, CMD_SUploadBanner.Length);
                Buffer.BlockCopy(dataList, 0, list, CMD_SUploadBanner.Length, dataList.Length);
                C_Client.SendData(DataCenter.ComponentID, list);

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Panel_OLED3.story.Stop();
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Panel_OLED3.Canvas_Loading.Visibility = Visibility.Hidden;
                }));
            });
        }

        /// <summary>
        /// Uses a comma, not a semicolon, between the two fields: index 2 with style "A" gives
        /// "2,A".
        /// </summary>
        public static void SetSClockStyle(int index, string style)
        {
            string strData = "";//{Index},{style}
            strData = $"{index.ToString()},{style}";
            byte[] dataList = Encoding.UTF8.GetBytes(strData);
            byte[] list = new byte[CMD_SetSClockStyle.Length + dataList.Length];
            Buffer.BlockCopy(CMD_SetSClockStyle, 0, list, 0, CMD_SetSClockStyle.Length);
            Buffer.BlockCopy(dataList, 0, list, CMD_SetSClockStyle.Length, dataList.Length);
            C_Client.SendData(DataCenter.ComponentID, list);
        }

        /// <summary>
        /// bool.ToString gives "True" or "False", capitalised, as the payload.
        /// </summary>
        public static void SetSWeather(bool bCheck)
        {
            string strData = "";
            strData = $"{bCheck.ToString()}";
            byte[] dataList = Encoding.UTF8.GetBytes(strData);
            byte[] list = new byte[CMD_SetSWeather.Length + dataList.Length];
            Buffer.BlockCopy(CMD_SetSWeather, 0, list, 0, CMD_SetSWeather.Length);
            Buffer.BlockCopy(dataList, 0, list, CMD_SetSWeather.Length, dataList.Length);
            C_Client.SendData(DataCenter.ComponentID, list);
        }

        /// <summary>
        /// Reads DataCenter.iDegreeUnit at call time, so that value must be set before calling; 1
        /// is sent as "1".
        /// </summary>
        public static void SetDegreeUnit()
        {
            string strData = "";
            strData = $"{DataCenter.iDegreeUnit.ToString()}";
            byte[] dataList = Encoding.UTF8.GetBytes(strData);
            byte[] list = new byte[CMD_DegreeUnit.Length + dataList.Length];
            Buffer.BlockCopy(CMD_DegreeUnit, 0, list, 0, CMD_DegreeUnit.Length);
            Buffer.BlockCopy(dataList, 0, list, CMD_DegreeUnit.Length, dataList.Length);
            C_Client.SendData(DataCenter.ComponentID, list);
        }

        /// <summary>
        /// The frame is the six-byte prefix followed by list unchanged, so a three-byte list gives
        /// a nine-byte frame. The mask is shown on the calling thread first, then the send runs on
        /// a pool task that holds list by reference, so the caller should not change the array
        /// after the call.
        /// </summary>
        public static void SetShowSHWMonitor(byte[] list) //list[0][1]{addr}, list[2]{sensor type}
        {
            C_Log.Print("56");
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            C_Log.Print("57");
            Panel_OLED3.Canvas_Loading.Visibility = Visibility.Visible;
            Panel_OLED3.story.Begin();
            C_Log.Print("58");

            C_Log.Print("Start show HW Monitor");
            Task.Factory.StartNew(() =>
            {
                C_Log.Print("59");
                byte[] tmpList = new byte[CMD_SetShowSHWMonitor.Length + list.Length];
                Buffer.BlockCopy(CMD_SetShowSHWMonitor, 0, tmpList, 0, CMD_SetShowSHWMonitor.Length);
                Buffer.BlockCopy(list, 0, tmpList, CMD_SetShowSHWMonitor.Length, list.Length);
                C_Client.SendData(DataCenter.ComponentID, tmpList);
                C_Log.Print("60");
            });
        }

        /// <summary>
        /// The frame layout is the six-byte prefix, then ReflashTime, then list. With a four-byte
        /// list the array has 11 bytes, ReflashTime at index 6 and list at indices 7 to 10.
        /// </summary>
        public static void SetShowMultiHWMonitor(byte[] list, byte ReflashTime)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            Panel_OLED3.Canvas_Loading.Visibility = Visibility.Visible;
            Panel_OLED3.story.Begin();

            C_Log.Print("Start show MultiHW Monitor");
            Task.Factory.StartNew(() =>
            {
                byte[] tmpList = new byte[CMD_SetShowMultiHWMonitor.Length + list.Length + 1];
                Buffer.BlockCopy(CMD_SetShowMultiHWMonitor, 0, tmpList, 0, CMD_SetShowMultiHWMonitor.Length);
                // Index 6 is the first byte after the prefix, which is why list is copied from
                // offset Length + 1.
                tmpList[6] = ReflashTime;
                Buffer.BlockCopy(list, 0, tmpList, (CMD_SetShowMultiHWMonitor.Length + 1), list.Length);
                C_Client.SendData(DataCenter.ComponentID, tmpList);
            });
        }

        /// <summary>
        /// Sends the bare six-byte prefix synchronously, with no payload.
        /// </summary>
        public static void SetSAppShortcut()
        {
            C_Client.SendData(DataCenter.ComponentID, CMD_SetSAppShortcut);
        }

        /// <summary>
        /// Queued through the dispatcher, so it can be called from any thread. When Panel_OLED3 is
        /// null, no mask is shown and DataCenter.IsWaitProcessRunning is set to false instead.
        /// </summary>
        public static void WaitForControl_Start()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Panel_OLED3 != null)
                {
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    Panel_OLED3.Canvas_Loading.Visibility = Visibility.Visible;
                    Panel_OLED3.story.Begin();
                }
                else
                {
                    DataCenter.IsWaitProcessRunning = false;
                }
            }));
        }

        /// <summary>
        /// Counterpart to WaitForControl_Start, also dispatched. With Panel_OLED3 null it does
        /// nothing and leaves IsWaitProcessRunning as it is.
        /// </summary>
        public static void WaitForControl_Stop()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Panel_OLED3 != null)
                {
                    Panel_OLED3.story.Stop();
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Panel_OLED3.Canvas_Loading.Visibility = Visibility.Hidden;
                }
            }));
        }

        #endregion
    }
}
