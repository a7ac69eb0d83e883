/*
 * Holds the plug-in's shared static state: the names reported to the host, the platform info and
 * callback the host passes in, and the one MainWindow instance. It also holds command byte arrays
 * and the location of the count file. PluginClass and MainWindow read and write these fields
 * directly, with no locking.
 */
namespace UC_Dynamic
{
    /// <summary>
    /// 存取插件裡會用的資料
    /// </summary>
    public static class DataCenter
    {
        /// <summary>
        /// 元件編號
        /// </summary>
        internal static int ComponentID;

        /// <summary>
        /// 插件顯示名稱
        /// </summary>
        internal static string ComponentName = "Forum Channel";

        /// <summary>
        /// 插件功能名稱
        /// </summary>
        internal static string[] FeatureName = new string[] { "Forum Channel" };

        /// <summary>
        /// UWP顯示名稱
        /// </summary>
        internal static string[] DisplayName = new string[] { "Forum & Channel" };

        /// <summary>
        /// 平台資訊
        /// </summary>
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;

        /// <summary>
        /// Set by PluginClass.Transfer_ToUI to the handler the host passes in.
        /// </summary>
        internal static CS_CommonAPI.CommandHandler Transfer_ToUI = null;

        /// <summary>
        /// Created on the first MapToContent and reused afterwards. Transfer_StructData also sets
        /// its tile image visibility.
        /// </summary>
        internal static MainWindow _mainWindow;

        /// <summary>
        /// 改變圖標樣式與語系的指令
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x9, 0x9, 0x9, 0x9, 0xFF, 0xFF, 0xFF, 0x07 };
        /// <summary>
        /// Like the language command above, this holds an eight-byte header. Transfer_Command
        /// compares incoming data against the first eight bytes of such headers.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 0x9, 0x9, 0x9, 0x9, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 0x9, 0x9, 0x9, 0x9, 0xFF, 0xFF, 0xFF, 0x06 };
        /// <summary>
        /// 行為資料上報
        /// </summary>
        internal static byte[] CMD_ActionData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };
        /// <summary>
        /// CMD_ActionData above is not fixed in length. Each MainWindow report resizes it to eight
        /// bytes plus the UTF-8 action text, keeping its first eight bytes.
        /// </summary>
        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        /// <summary>
        /// 收集資料所需變數
        /// </summary>
        internal static string RecordDataPath = @"C:\ProgramData\PELRAVEL\PELRAVEL Center\Forum Channel\";
        /// <summary>
        /// Joined to RecordDataPath by plain concatenation, so the folder path must keep its
        /// trailing backslash.
        /// </summary>
        internal static string FileName = "ForumChannel_Record.txt";
    }
}
