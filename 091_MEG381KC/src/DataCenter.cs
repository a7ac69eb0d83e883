namespace MEG381_KC
{
    /// <summary>
    /// The last engine readings HWMonitor received, shared by its CPU and GPU reads.
    /// </summary>
    internal static class DataCenter
    {
        internal static CS_CommonAPI.Struct_CC_Engine SM_CC_Engine;
        internal static CS_CommonAPI.Struct_VGA_Engine VGA_Engine;
        internal static bool SupportVGA = false;
        internal static int GPU_TotalCounts = 0;
    }
}
