namespace UC_Analysis
{
    public partial class UC_PerformanceAnalysis
    {
        /// <summary>
        /// The UI styles whose title icon the page sizes, by their UI_Platform numbers (the same
        /// sizes 075's page gives styles 3/4, 9, 10 and 13 to 16).
        /// </summary>
        internal static class PlatformInfo
        {
            internal static class CALConfig
            {
                internal enum UI_PLATFORM : uint
                {
                    UI_Platform_Stage_1_A = 3,
                    UI_Platform_Stage_2_A = 4,
                    UI_Platform_Stage_3_A = 9,
                    UI_Platform_Stage_5_Comet = 10,
                    UI_Platform_Stage_7_Rock = 13,
                    UI_Platform_Stage_EVT1 = 14,
                    UI_Platform_Stage_EVT2 = 15,
                    UI_Platform_Stage_DVT1 = 16
                }
            }
        }
    }
}
