using CS_CommonAPI;
using Microsoft.Win32;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UC_Base_Module;

namespace API_Base_Module
{
    /// <summary>
    /// The older creator mode (the module takes it when PluginClass.isNewCreator is off): the app
    /// list as the older UI sends it (CreatorDataList), kept as JSON under
    /// Component\Base Module\Creator, and the running-app flag User Scenario\RunApp, 1 while a
    /// listed, enabled app runs.
    /// </summary>
    internal static class P_CreatorMode
    {
        private const string RegPath = @"Component\Base Module\Creator";

        internal static CreatorDataList CreatorData = EX_JSON.JSONDeSerializer<CreatorDataList>(C_Registry.GetKeyValue(RegPath, "CreatorList")) ?? new CreatorDataList { List_ISVData = new List<CreatorDataList.SupportISVList>() };

        private static readonly Dictionary<int, string> Running = new Dictionary<int, string>();

        internal static void SetData(string Data)
        {
            CreatorDataList data = EX_JSON.JSONDeSerializer<CreatorDataList>(Data);
            if (data == null || data.List_ISVData == null)
            {
                return;
            }
            CreatorData = data;
            C_Registry.SetKeyValue(RegPath, "CreatorList", EX_JSON.JSONSerializer<CreatorDataList>(CreatorData), RegistryValueKind.String);
        }

        /// <summary>
        /// The page's report of the list as it shows it (installed state included): taken as the
        /// current list, not stored.
        /// </summary>
        internal static void ReportData(string Data)
        {
            CreatorDataList data = EX_JSON.JSONDeSerializer<CreatorDataList>(Data);
            if (data != null && data.List_ISVData != null)
            {
                CreatorData = data;
            }
        }

        internal static void checkProcess(string Process_Name, int Process_ID)
        {
            if (CreatorData.Enabled == 1 && CreatorData.List_ISVData.Any(a => a.Enabled && !string.IsNullOrEmpty(a.File) && Path.GetFileName(a.File).ToLowerInvariant() == (Process_Name ?? "").ToLowerInvariant()))
            {
                Running[Process_ID] = Process_Name;
                C_Registry.SetKeyValue(@"Component\Base Module\User Scenario\", "RunApp", 1, RegistryValueKind.DWord);
            }
        }

        internal static void checkProcessStop(string Process_Name, int Process_ID)
        {
            if (Running.Remove(Process_ID) && Running.Count == 0)
            {
                C_Registry.SetKeyValue(@"Component\Base Module\User Scenario\", "RunApp", 0, RegistryValueKind.DWord);
            }
        }
    }
}
