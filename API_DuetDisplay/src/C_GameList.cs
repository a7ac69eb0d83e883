using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using CS_CommonAPI;

namespace API_Duet_Display
{
    /// <summary>
    /// The games the app has display profiles for, as the page reads them: the online list
    /// (Data\DuetData.dat under the suite folder, beside the base module's game list, in the shape
    /// of the page's DuetDataV1), each game marked installed when one of its entries' uninstall
    /// key leads to its file, as the base module (008) tells its games.
    /// </summary>
    internal static class C_GameList
    {
        private const string UninstallPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

        /// <summary>The page's Online_DuetData as JSON; empty when there is no online list.</summary>
        internal static string Read()
        {
            Definition online = EX_JSON.JSONDeSerializer<Definition>(C_File.GetFileContent(Path.Combine(DataCenter.PlatformInfo.Path_Root, "Data", "DuetData.dat")));
            if (online?.Games == null)
            {
                return "";
            }
            var list = new GameList { Enabled = true, DefaultIcon = online.DefaultIcon ?? new List<string>(), Games = new List<Game>() };
            foreach (Definition.Main main in online.Games)
            {
                var game = new Game
                {
                    Display = main.Display,
                    Type = main.Type,
                    Enabled = true,
                    ProfileName = (main.Profiles ?? new List<Definition.Profile>()).Select(p => p.ProfileName).ToList(),
                    ProfileIndex = (main.Profiles ?? new List<Definition.Profile>()).Select(p => p.ProfileIndex).ToList()
                };
                foreach (Definition.Sub sub in main.Entries ?? new List<Definition.Sub>())
                {
                    string location = string.IsNullOrEmpty(sub.RegName) ? "" : C_Registry.GetExternKeyValue(UninstallPath + sub.RegName, "InstallLocation");
                    if (!string.IsNullOrEmpty(location) && !string.IsNullOrEmpty(sub.File) && File.Exists(Path.Combine(location, sub.File)))
                    {
                        game.File = sub.File;
                        game.RegName = sub.RegName;
                        game.Platform = sub.Platform;
                        game.FullPath = Path.Combine(location, sub.File);
                        game.Icon = game.FullPath;
                        game.Installed = true;
                        break;
                    }
                }
                list.Games.Add(game);
            }
            return EX_JSON.JSONSerializer(list);
        }

        [DataContract]
        private class Definition
        {
            [DataMember(Name = "Data")] public List<Main> Games;
            [DataMember(Name = "DefaultIcon")] public List<string> DefaultIcon;

            [DataContract]
            internal class Main
            {
                [DataMember(Name = "Display")] public string Display;
                [DataMember(Name = "Type")] public int Type;
                [DataMember(Name = "Data")] public List<Sub> Entries;
                [DataMember(Name = "DuetProfile")] public List<Profile> Profiles;
            }

            [DataContract]
            internal class Sub
            {
                [DataMember(Name = "File")] public string File;
                [DataMember(Name = "RegName")] public string RegName;
                [DataMember(Name = "Platform")] public int Platform;
            }

            [DataContract]
            internal class Profile
            {
                [DataMember(Name = "ProfileName")] public string ProfileName;
                [DataMember(Name = "ProfileIndex")] public int ProfileIndex;
            }
        }

        [DataContract]
        private class GameList
        {
            [DataMember(Name = "Enabled")] public bool Enabled;
            [DataMember(Name = "DefaultIcon")] public List<string> DefaultIcon;
            [DataMember(Name = "Data")] public List<Game> Games;
        }

        [DataContract]
        private class Game
        {
            [DataMember(Name = "Platform")] public int Platform;
            [DataMember(Name = "RegName")] public string RegName;
            [DataMember(Name = "FullPath")] public string FullPath;
            [DataMember(Name = "File")] public string File;
            [DataMember(Name = "Display")] public string Display;
            [DataMember(Name = "ProfileName")] public List<string> ProfileName;
            [DataMember(Name = "ProfileIndex")] public List<int> ProfileIndex;
            [DataMember(Name = "Icon")] public string Icon;
            [DataMember(Name = "Type")] public int Type;
            [DataMember(Name = "Enabled")] public bool Enabled;
            [DataMember(Name = "Installed")] public bool Installed;
        }
    }
}
