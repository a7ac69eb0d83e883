/*
 * Exposes MainData.LogMessage as DataCenter.Log_Writer, and reads it afresh on each access.
 */
namespace UC_Mystic_Light
{
    internal static partial class DataCenter
    {
        #region Log_Writer
        internal static Class_LogMessage Log_Writer => MainData.LogMessage;
        #endregion
    }
}
