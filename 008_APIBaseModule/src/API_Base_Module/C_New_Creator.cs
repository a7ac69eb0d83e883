using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UC_Base_Module;

namespace API_Base_Module
{
    /// <summary>
    /// Creator mode: the creator app list the UI shows and edits, and the running-app flag. The
    /// list is the online app list (Data\CreatorData.dat under the suite folder,
    /// Online_CreatorDataV2), each app marked installed when its registry key's InstallLocation
    /// holds its file; the user's choices are kept as JSON under Component\Base Module\Creator.
    /// While a watched app runs, User Scenario\RunApp is 1; the module's registry watcher turns it
    /// into the scenario switch. Which apps are watched follows the mode: in the user mode only
    /// those in the priority list (AppIndex 0 and up), otherwise every installed app.
    /// </summary>
    internal class C_New_Creator
    {
        private const string RegPath = @"Component\Base Module\Creator";

        internal bool existsGameingMode = false;

        internal Online_CreatorDataV2 CreatorData = new Online_CreatorDataV2 { Mode = (int)eMethod_Index.GetReady, List_DefaultIcon = new List<string>(), List_CreatorData = new List<CreatorDataV2>() };

        /// <summary>
        /// Reads the online app list; a missing or unreadable file leaves the list empty.
        /// </summary>
        internal void Parse_CreatorData()
        {
            Online_CreatorDataV2 data = EX_JSON.JSONDeSerializer<Online_CreatorDataV2>(C_File.GetFileContent(DataCenter.PlatformInfo.Path_Root + @"Data\CreatorData.dat"));
            if (data != null && data.List_CreatorData != null)
            {
                data.List_DefaultIcon = data.List_DefaultIcon ?? new List<string>();
                CreatorData = data;
            }
        }

        /// <summary>
        /// An app is installed when its file is found: a full path as it is, otherwise under the
        /// InstallLocation of its registry key (RegRoot\RegPath). The file is also its icon.
        /// </summary>
        internal void Parse_Installed()
        {
            foreach (CreatorDataV2 app in CreatorData.List_CreatorData)
            {
                string fullPath = FullPath(app);
                app.Installed = !string.IsNullOrEmpty(fullPath) && File.Exists(fullPath);
                if (app.Installed)
                {
                    app.Icon = fullPath;
                }
            }
        }

        /// <summary>
        /// Takes the stored choices: the list's switch and mode, each app's priority and weight
        /// (by name), and the apps the user added.
        /// </summary>
        internal void Parse_Reg()
        {
            Online_CreatorDataV2 stored = EX_JSON.JSONDeSerializer<Online_CreatorDataV2>(C_Registry.GetKeyValue(RegPath, "CreatorData"));
            if (stored == null || stored.List_CreatorData == null)
            {
                return;
            }
            CreatorData.Enabled = stored.Enabled;
            CreatorData.Mode = stored.Mode;
            foreach (CreatorDataV2 saved in stored.List_CreatorData)
            {
                CreatorDataV2 app = CreatorData.List_CreatorData.FirstOrDefault(a => a.Display == saved.Display);
                if (app == null)
                {
                    CreatorData.List_CreatorData.Add(saved);
                }
                else
                {
                    app.AppIndex = saved.AppIndex;
                    app.Weighted = saved.Weighted;
                }
            }
        }

        /// <summary>
        /// Lists the apps to watch and marks those already running.
        /// </summary>
        internal void Parse_Status()
        {
            DataCenter.List_Monitor_Process = CreatorData.Enabled
                ? CreatorData.List_CreatorData.Where(IsWatched).Select(a => Path.GetFileName(a.File).ToLowerInvariant()).Distinct().ToList()
                : new List<string>();
            DataCenter.Dictionary_Trigger_Process.Clear();
            foreach (CreatorDataV2 app in CreatorData.List_CreatorData)
            {
                Process[] processes = string.IsNullOrEmpty(app.File) ? new Process[0] : Process.GetProcessesByName(Path.GetFileNameWithoutExtension(app.File));
                app.IsRunning = processes.Length > 0;
                string name = Path.GetFileName(app.File ?? "").ToLowerInvariant();
                if (DataCenter.List_Monitor_Process.Contains(name))
                {
                    foreach (Process process in processes)
                    {
                        DataCenter.Dictionary_Trigger_Process[process.Id] = name;
                    }
                }
            }
            SetRunApp();
        }

        /// <summary>
        /// Takes the mode the list is in.
        /// </summary>
        internal void Launch_AI_Mode()
        {
            DataCenter.Creator_iMode = CreatorData.Mode;
        }

        /// <summary>
        /// The UI's edited list: checked for installed apps, stored and watched.
        /// </summary>
        internal void SetData(string Data)
        {
            Online_CreatorDataV2 data = EX_JSON.JSONDeSerializer<Online_CreatorDataV2>(Data);
            if (data == null || data.List_CreatorData == null)
            {
                return;
            }
            CreatorData = data;
            Parse_Installed();
            Save();
            Launch_AI_Mode();
            Parse_Status();
        }

        /// <summary>
        /// Removes an app by its name (the JSON string the UI sends).
        /// </summary>
        internal void DeleteData(string Data)
        {
            string display = EX_JSON.JSONDeSerializer<string>(Data);
            if (CreatorData.List_CreatorData.RemoveAll(a => a.Display == display) > 0)
            {
                Save();
                Parse_Status();
            }
        }

        /// <summary>
        /// A watched app starting or stopping ("START"/"STOP", the name as the process start trace
        /// gives it, e.g. "app.exe").
        /// </summary>
        internal void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
            string name = (Process_Name ?? "").ToLowerInvariant();
            if (Type == "START")
            {
                if (DataCenter.List_Monitor_Process.Contains(name))
                {
                    DataCenter.Dictionary_Trigger_Process[Process_ID] = name;
                    SetRunning(name, true);
                    SetRunApp();
                }
            }
            else if (DataCenter.Dictionary_Trigger_Process.Remove(Process_ID))
            {
                SetRunning(name, DataCenter.Dictionary_Trigger_Process.ContainsValue(name));
                SetRunApp();
            }
        }

        private bool IsWatched(CreatorDataV2 app)
        {
            return app.Installed && !string.IsNullOrEmpty(app.File) && (CreatorData.Mode != (int)eMethod_Index.User || app.AppIndex >= 0);
        }

        private void SetRunning(string name, bool isRunning)
        {
            foreach (CreatorDataV2 app in CreatorData.List_CreatorData.Where(a => Path.GetFileName(a.File ?? "").ToLowerInvariant() == name))
            {
                app.IsRunning = isRunning;
            }
        }

        private void Save()
        {
            C_Registry.SetKeyValue(RegPath, "CreatorData", EX_JSON.JSONSerializer<Online_CreatorDataV2>(CreatorData), RegistryValueKind.String);
        }

        private static string FullPath(CreatorDataV2 app)
        {
            if (string.IsNullOrEmpty(app.File))
            {
                return "";
            }
            if (Path.IsPathRooted(app.File))
            {
                return app.File;
            }
            string location = "";
            try
            {
                location = Convert.ToString(Registry.GetValue((app.RegRoot ?? "") + "\\" + (app.RegPath ?? ""), "InstallLocation", ""));
            }
            catch (Exception)
            {
            }
            return string.IsNullOrEmpty(location) ? "" : Path.Combine(location, app.File);
        }

        private static void SetRunApp()
        {
            int running = DataCenter.Dictionary_Trigger_Process.Count > 0 ? 1 : 0;
            if (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "RunApp") != running)
            {
                C_Registry.SetKeyValue(@"Component\Base Module\User Scenario\", "RunApp", running, RegistryValueKind.DWord);
            }
        }
    }
}
