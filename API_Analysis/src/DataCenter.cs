using CS_CommonAPI;

namespace API_Analysis
{
    /// <summary>
    /// The plug-in's names, the host's data, the command codes the Performance Analysis page sends
    /// (one byte; the start code is followed by the length in seconds as text) and the engine
    /// commands the recorder reads the board and graphics figures with.
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID;
        internal static string ComponentName = "Analysis";
        internal static string[] DisplayName = { "Performance Analysis", "System Analysis" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI;

        internal const byte PerfAnal_Start = 0x06;
        internal const byte PerfAnal_Stop = 0x07;
        internal const byte PerfAnal_Check = 0x08;
        internal const byte PerfAnal_Init = 0x09;
        internal const byte PerfAnal_Exit = 0x0A;

        internal static byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        internal static byte[] CMD_CC_Engine_Data_Cur = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_VGA_Engine_GetCurDataV2 = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x00, 0x04 };

        /// <summary>
        /// Where the page reads the samples (PerfAnal_DB.db) and the summary (PerfAnal_DB.txt); the
        /// server's ProgramData folder is "...\PELRAVEL\".
        /// </summary>
        internal static string HistoryPath
        {
            get { return PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Performance Analysis\History\"; }
        }
    }
}
