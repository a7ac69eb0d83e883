/*
 * Holds the static state shared by the AI Engine component: its identity and UI hooks, the byte
 * command arrays sent through C_Client, the current profile, and a lock-guarded log writer.
 * Commands that carry data, CMD_ActionData and CMD_SetAlData, are single shared arrays resized in
 * place, so each send overwrites the previous payload. FindParent walks the visual tree for the
 * scroll forwarding in AI_Item.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Media;
using CS_CommonAPI;
using System.IO;
using System.Management;

namespace PriveNo
{
    internal static class DataCenter
    {
        /// <summary>
        /// Prefix of every action string sent from AI_Item and part of its user-data path.
        /// </summary>
        internal static string ComponentName = "AI Engine";
        internal static string[] FeatureName = { "AI Engine" };
        internal static string[] DisplayName = { "AI Engine" };
        /// <summary>
        /// Zero until assigned; profile get and set requests are sent to this ID.
        /// </summary>
        internal static int ComponentID;
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;
        internal static System.EventHandler EventHandler_Command = null;
        /// <summary>
        /// Used by AI_Item to send CMD_Hide_PopWindow_Mask to "MainUI"; it is null until assigned.
        /// </summary>
        internal static CS_CommonAPI.CommandHandler Transfer_ToUI = null;
        internal static bool Running = true;
        internal static RENNEZO_Main MainEntry = null;
        /// <summary>
        /// Closed by AI_Item.UxClose_Click after that control hides its own host.
        /// </summary>
        internal static ScenarioIntelligentDetal_1 SID_UC = null;

        #region -- 指令區 --
        internal static byte[] CMD_DCv2_Hide = new byte[] { 0x02, 0x00, 0x00, 1, 0xFF, 0xFF, 0xFF, 8 };
        internal static byte[] CMD_DCv2_Show = new byte[] { 0x02, 0x00, 0x00, 1, 0xFF, 0xFF, 0xFF, 9 };
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 5 };
        internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 6 };
        internal static bool isGaming = false;
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 7 };
        /// <summary>
        /// 送UWP版本號
        /// </summary>
        internal static byte[] CMD_SendUWP_Version = new byte[] { 5, 3, 1, 8, 7, 0x00, 0x00, 6 };
        internal static byte[] CMD_UPDATE_UI_SHOW = new byte[] { 5, 3, 1, 8, 7, 1, 0x00, 1 };
        internal static byte[] CMD_UPDATE_UI_HIDE = new byte[] { 5, 3, 1, 8, 7, 1, 0x00, 2 };
        internal static byte[] CMD_Base_Init = { 0x02, 0x00, 0x00, 0x02, 0x00, 9, 0x02, 0x08 };
        internal static byte[] CMD_Master_Enabled = { 0x01, 0x01, 0x01, 0x01 };
        internal static byte[] CMD_Master_Disabled = { 0x01, 0x01, 0x01, 0x02 };
        internal static byte[] CMD_Light_Enabled = { 0x01, 0x01, 0x02, 0x01 };
        internal static byte[] CMD_Light_Disabled = { 0x01, 0x01, 0x02, 0x02 };
        internal static byte[] CMD_Audio_Enabled = { 0x01, 0x01, 0x03, 0x01 };
        internal static byte[] CMD_Audio_Disabled = { 0x01, 0x01, 0x03, 0x02 };
        internal static byte[] CMD_Visual_Enabled = { 0x01, 0x01, 0x04, 0x01 };
        internal static byte[] CMD_Visual_Disabled = { 0x01, 0x01, 0x04, 0x02 };
        internal static byte[] CMD_Performance_Enabled = { 0x01, 0x01, 0x05, 0x01 };
        internal static byte[] CMD_Performance_Disabled = { 0x01, 0x01, 0x05, 0x02 };
        internal static byte[] CMD_SetShowOSD_ON = { 0x01, 0x00, 0x03, 0x01 };
        internal static byte[] CMD_SetShowOSD_OFF = { 0x01, 0x00, 0x03, 0x02 };
        /// <summary>
        /// Sent by AI_Item's constructor; a reply longer than one byte is read as the profile JSON.
        /// </summary>
        internal static byte[] CMD_GetAIData = { 0x01, 0x00, 0x01, 0x01 };
        /// <summary>
        /// These four bytes are the header that AI_Item keeps while writing the profile JSON after
        /// them.
        /// </summary>
        internal static byte[] CMD_SetAlData = { 0x01, 0x00, 0x01, 0x02 };
        internal static byte[] CMD_GetEffectSupportStatus = { 0x01, 0x00, 0x02, 0x01 };
        /// <summary>
        /// The first eight bytes are the header; SendActionData resizes the array and writes the
        /// action text after them.
        /// </summary>
        internal static byte[] CMD_ActionData = { 5, 3, 1, 8, 0x00, 0x00, 8, 0x01};
        internal static byte[] CMD_Show_PopWindow_Mask = {7, 1, 1, 1, 1, 0, 0, 1 };
        internal static byte[] CMD_Hide_PopWindow_Mask = { 7, 1, 1, 1, 1, 0, 0, 2 };
        /// <summary>
        /// Profile shared with AI_Item: loaded in its constructor and edited in place by every add,
        /// move and delete before being sent.
        /// </summary>
        internal static AI_ProfileData_V1 _ProfileData = null;


        #endregion

        #region -- WMI --
        internal static ManagementEventWatcher ConnectedWatcher = null;
        #endregion

        internal static bool bNewAPI = false;
        internal static Version sAPI_Version = null;
        internal static bool bSupportUI = false;

        #region -- Log --
        internal static object LogLock = new object();
        /// <summary>
        /// The file name is fixed when the class initializes, so a process running past midnight
        /// keeps writing to the file named for its start day.
        /// </summary>
        internal static string Log_FilePath = $@"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}\MSI\PELRAVEL Center\AI Engine\AI Engine_{DateTime.Now.ToString("yyyy_MM_dd")}.txt";
        #endregion

        #region 提供C API寫Log
        /// <summary>
        /// Appends one timestamped line to the log, creating the folder when needed. Null or empty
        /// text writes nothing, and any IO error is swallowed, so this call never throws. The lock
        /// stops concurrent callers in this process from interleaving writes.
        /// </summary>
        internal static void Print(string In_LogContent)
        {
            if (!String.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    lock (LogLock)
                    {
                        if (!Directory.Exists($@"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}\MSI\PELRAVEL Center\AI Engine"))
                        {
                            Directory.CreateDirectory($@"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}\MSI\PELRAVEL Center\AI Engine");
                        }

                        FileInfo fileInfo = new FileInfo(Log_FilePath);
                        // Past 5 * 1024 * 1024 = 5,242,880 bytes the file is deleted, and the
                        // write below starts a new file with the same name.
                        if (fileInfo.Exists == true && fileInfo.Length > 5 * 1024 * 1024)
                        {
                            fileInfo.Delete();
                        }
                        using (StreamWriter outputFile = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                        {
                            outputFile.WriteLine($@"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")}      {In_LogContent}");
                            outputFile.Flush();
                        }
                    }
                } catch { }
            }
        }
        #endregion

        #region C# API 取得或提供方法實作
        /// <summary>
        /// Writes the UTF-8 text after the eight header bytes of CMD_ActionData and sends it to
        /// component ID 9999; for example "ab" gives a 10-byte array. Only a one-byte reply of 1 is
        /// logged; other replies are ignored.
        /// </summary>
        internal static void SendActionData(string str_ActionData)
        {
            byte[] strByte = Encoding.UTF8.GetBytes(str_ActionData);
            Array.Resize(ref CMD_ActionData, 8 + strByte.Length);
            Array.Copy(strByte, 0, CMD_ActionData, 8, strByte.Length);

            Byte[] byteData = C_Client.SendData(9999, CMD_ActionData);
            if (byteData.Length == 1 && byteData[0] == 1)
            {
                Print("AI_Cooling SendData OK.");
            }
        }

        /// <summary>
        /// Starts from child's parent, so child itself is never returned, and gives the first
        /// ancestor of type T, or null once the root is passed without a match.
        /// </summary>
        internal static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            //get parent item
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);
            //we've reached the end of the tree
            while (parentObject != null && !(parentObject is T))
            {
                parentObject = VisualTreeHelper.GetParent(parentObject);
            }
            //check if the parent matches the type we're looking for
            T parent = parentObject as T;
            return parent;
        }
        #endregion
    }
}
