/*
 * Holds the component's shared static state: values set by the host, the handler used to reach
 * other components, platform and support results gathered by MainEntry, and the mode flags that
 * C_Feedback and the power handler read and change.
 */
using CS_CommonAPI;
using System.Collections.Generic;


namespace API_User_Scenario
{
    static class DataCenter
    {
        internal static string ComponentName = "User Scenario";
        internal static string[] DisplayName = { "User Scenario" };
        internal static int ComponentID;
        internal static List<Struct_ProcessData> List_ProcessData = new List<Struct_ProcessData>();
        /// <summary>
        /// Null until the host passes a handler through PluginClass.Transfer_ToAPI; requests to the
        /// Engine, Kernel and Speed Up components go through it.
        /// </summary>
        internal static CommandHandler Transfer_ToAPI = null;
        internal static bool IsVGA_SupportCreatorMode = false;

        internal static Struct_PlatformInfo PlatformInfo;
        internal static long StartTicks = 0;
        internal static bool IsRunning = false;
        internal static bool IsFirstTime = true;
        internal static bool IsSupportSyncCore = true;

        internal static bool IsAutoMode = false;
        internal static bool IsGamingON = false;
        internal static bool IsCreatorON = false;
        /// <summary>
        /// Set on the first resume and cleared on Suspend, so the mode is reapplied once per
        /// wake-up.
        /// </summary>
        internal static bool IsResumeMode = false;

        /// <summary>
        /// 0 means the AI Engine ID is not known yet.
        /// </summary>
        internal static int iAPI_Engine_ID = 0;
    }
}
