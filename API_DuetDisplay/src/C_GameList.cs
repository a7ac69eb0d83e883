using System.Collections.Generic;
using System.IO;
using System.Linq;
using API_Base_Module;
using CS_CommonAPI;
using UC_Dynamic;

namespace API_Duet_Display
{
    /// <summary>
    /// The games the app has display profiles for, as the page reads them: the online list
    /// (Data\DuetData.dat under the suite folder, beside the base module's game list, in the shape
    /// of the page's DuetDataV1), each game marked installed when one of its entries' uninstall
    /// key leads to its file, as the base module (008) tells its games. The types are the page's
    /// (061's Duet_JsonClass.cs).
    /// </summary>
    internal static class C_GameList
    {
        /// <summary>The page's Online_DuetData as JSON; empty when there is no online list.</summary>
        internal static string Read()
        {
            DuetDataV1 online = EX_JSON.JSONDeSerializer<DuetDataV1>(C_File.GetFileContent(Path.Combine(DataCenter.PlatformInfo.Path_Root, "Data", "DuetData.dat")));
            if (online?.List_GameData == null)
            {
                return "";
            }
            var list = new Online_DuetData { Enabled = true, List_DefaultIcon = online.List_DefaultIcon ?? new List<string>(), List_GameData = new List<DuetData>() };
            foreach (DuetDataV1.GameData_Main main in online.List_GameData)
            {
                DuetDataV1.GameData_Main.GameData_Sub sub = C_InstalledGame.FirstInstalled(main.List_GameData_Sub, e => e.RegName, e => e.File, out string fullPath);
                list.List_GameData.Add(new DuetData
                {
                    Display = main.Display,
                    Type = main.Type,
                    Enabled = true,
                    ProfileName = (main.List_DuetProfile_Sub ?? new List<DuetDataV1.GameData_Main.DuetProfile_Sub>()).Select(p => p.ProfileName).ToList(),
                    ProfileIndex = (main.List_DuetProfile_Sub ?? new List<DuetDataV1.GameData_Main.DuetProfile_Sub>()).Select(p => p.ProfileIndex).ToList(),
                    File = sub?.File,
                    RegName = sub?.RegName,
                    Platform = sub?.Platform ?? 0,
                    FullPath = fullPath,
                    Icon = fullPath,
                    Installed = sub != null
                });
            }
            return EX_JSON.JSONSerializer(list);
        }
    }
}
