/*
 * Holds static state that the rest of the program shares: platform info, two fixed command byte
 * sequences, a key string, the source id for client sends, one logger created at startup, helper
 * references that start as null, and two empty path strings.
 */
using CS_CommonAPI;

namespace PELRAVEL.TerminalServer
{
    internal static class DataCenter
    {
        internal static Struct_PlatformInfo PlatformInfo;
        //******************************** Command ******************************
        internal static byte[] CMD_ActionData = { 5, 3, 1, 8, 0, 0, 8, 1 };
        internal static byte[] CMD_Refresh_MonitorInfo = { 5, 3, 1, 8, 0, 0, 0, 9 };

        /// <summary>
        /// ToString("X") writes the integer in uppercase hexadecimal digits, so the key is that hex
        /// text, not the decimal number.
        /// </summary>
        internal static string CryptoKey = 232345599.ToString("X");

        /// <summary>
        /// EX_NewUtility passes this as the first argument of C_Client.SendData when it sends the
        /// release command.
        /// </summary>
        internal static int SourceID = 991002;

        internal static EX_Log _Log = new EX_Log();
        internal static EX_PowerNotification _PowerNotification = null;
        internal static EX_NewUtility _NewUtility = null;
        internal static EX_Support _Support = null;
        internal static EX_Func _Func = null;
        internal static EX_ProcessWatcher _ProcessWatcher = null;
        internal static MainWindow _MainWindow = null;
        internal static string Path_Window_Root = "";
        internal static string Path_Center_Setup = "";

    }
}
