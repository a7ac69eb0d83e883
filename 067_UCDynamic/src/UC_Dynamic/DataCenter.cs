/*
 * Holds the plugin's shared static state: its identity and display names, the platform info and
 * callback handed in by the host, the live main control and the cached language dictionary.
 * PluginClass reads and writes these fields, and the byte arrays are fixed command codes.
 */
using System.Windows;
using CS_CommonAPI;
using UC_Dynamic;


namespace UC_Dynamic
{
    static class DataCenter
    {
        internal static int ComponentID = 0;
        internal static string ComponentName = "Smart Image Finder";
        /// <summary>
        /// A one-element array. PluginClass.DisplayName replaces the DisplayName array below on
        /// each call, according to the display LCID.
        /// </summary>
        internal static string[] FeatureName = { "Smart Image Finder" };
        internal static string[] DisplayName = { "Smart Image Finder" };
        /// <summary>
        /// Set by Transfer_StructData. Its DisplayLCID is also overwritten when the language
        /// command arrives.
        /// </summary>
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToUI = null;
        /// <summary>
        /// Created on the first MapToContent and then reused. Other code calls into it through the
        /// null-conditional operator, so it may still be null.
        /// </summary>
        internal static UC_MainEntry SIF_MainEntry = null;
        internal static UC_AnalyzePage AnalyzePage = null;
        internal static string InstructionURL = null;
        /// <summary>
        /// A cache filled lazily by PluginClass.Title_Content_MultiLang. Setting it to null forces
        /// a reload for the current LCID.
        /// </summary>
        internal static ResourceDictionary resSIFLangDictionary = null;
        internal static string Path_RegData = "";

        internal const int SC_KEYMENU = 0xF100;
        internal const int WM_SYSCOMMAND = 0x0112;
        internal const int WM_EXITSIZEMOVE = 0x0232;


        #region CMD
        //寫LOG類
        internal static byte[] SIF_WRITE_LOG = new byte[] { 0x01 };
        internal static byte[] CMD_ActionData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0, 0, 0x08, 0x01 };
        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0, 0, 0x06 };
        /// <summary>
        /// Transfer_Command compares the first 8 bytes of an incoming message with this header and
        /// reads the four bytes after it as the new LCID.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        /// <summary>
        /// 設定安裝路徑
        /// </summary>
        internal static byte[] SIF_SET_INSTALLPATH = new byte[] { 0x02 };
        /// <summary>
        /// 給影片撥放 Callback
        /// </summary>
        internal static byte[] SIF_VideoPlay = new byte[] { 0x03 };
        /// <summary>
        /// 設定登錄檔
        /// </summary>
        internal static byte[] SIF_REG_SET = new byte[] { 0x04 };
        /// <summary>
        /// 確認該資料夾已加到資料庫
        /// </summary>
        internal static byte[] SIF_WPF_LOCALFOLDER_SET = new byte[] { 0x05 };
        /// <summary>
        /// 設定為目前資料夾
        /// </summary>
        internal static byte[] SIF_SET_CURRENT_FOLDER = new byte[] { 0x06 };
        /// <summary>
        /// 無法連接資料庫
        /// </summary>
        internal static byte[] SIF_DataBase_FAIL = new byte[] { 0x07 };
        /// <summary>
        /// 取消掃描任務
        /// </summary>
        internal static byte[] SIF_TASK_CANCEL = new byte[] { 0x08 };
        /// <summary>
        /// 掃描單一檔案任務
        /// </summary>
        internal static byte[] SIF_SINGLE_FILE = new byte[] { 0x09 };

        #endregion
    }
}
