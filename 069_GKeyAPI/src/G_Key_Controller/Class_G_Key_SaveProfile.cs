using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Script.Serialization;

namespace G_Key_Controller
{
    /// <summary>
    /// Keeps a copy of the G key's applied settings (mode, shortcut slot and paths, lighting
    /// effects) as a JSON profile beside the program: Profile\&lt;module name&gt;.json.
    /// </summary>
    public class Class_G_Key_SaveProfile
    {
        private static readonly string[] TextValues = { "MacroKeyPath1", "MacroKeyPath2", "MacroKeyPath3", "MacroKeyPath4", "MacroKeyPath5", "EnableData", "MysticLight_Sync_IsChecked", "MysticLight_IsChecked" };
        private static readonly string[] NumberValues = { "G_Key_Apply", "ShortCut_Apply" };

        public string ProfileFolder = AppDomain.CurrentDomain.BaseDirectory + "Profile\\";

        public void SaveProfile()
        {
            Dictionary<string, object> Profile = new Dictionary<string, object>();
            foreach (string Name in NumberValues)
            {
                Profile[Name] = G_Key_API.C_Registry.GetKeyIntValue(MainWindow.G_Key_Controller_RegPath, Name);
            }
            foreach (string Name in TextValues)
            {
                Profile[Name] = G_Key_API.C_Registry.GetKeyValue(MainWindow.G_Key_Controller_RegPath, Name);
            }

            Directory.CreateDirectory(ProfileFolder);
            File.WriteAllText(ProfileFolder + MainWindow.Module_Name + ".json", new JavaScriptSerializer().Serialize(Profile));
            G_Key_API.C_Log.Print("Save Profile : " + ProfileFolder + MainWindow.Module_Name + ".json");
        }
    }
}
