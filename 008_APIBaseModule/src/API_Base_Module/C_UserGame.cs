using System.IO;
using UC_Base_Module;

namespace API_Base_Module
{
    /// <summary>
    /// A game the user adds by its program path. Also compiled into 087, where this namespace holds
    /// no GameData and the name is 058's (UC_Base_Module), the same record on the wire.
    /// </summary>
    internal static class C_UserGame
    {
        internal static GameData Create(string FullPath, int Options)
        {
            return new GameData
            {
                GUID = "",
                Display = Path.GetFileNameWithoutExtension(FullPath),
                File = Path.GetFileName(FullPath),
                FullPath = FullPath,
                Icon = FullPath,
                RegName = "",
                Description = "",
                Enabled = true,
                Installed = System.IO.File.Exists(FullPath),
                SupportOption = new int[0],
                Option = new bool[Options]
            };
        }
    }
}
