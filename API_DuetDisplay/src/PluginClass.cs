using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;

namespace API_Duet_Display
{
    /// <summary>
    /// The Duet Display page's back end: reads and saves the app's profile and settings files,
    /// starts and ends the app, counts the displays and switches their mode and primary, keeps the
    /// page's values under Component\Duet\&lt;user&gt;; the messages meant for the app itself go to
    /// its stand-in.
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
        }

        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {
        }

        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public string ComponentName() => DataCenter.ComponentName;

        public string[] DisplayName() => DataCenter.DisplayName;

        public int MainEntry()
        {
            return 1;
        }

        public void Release()
        {
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        private static string UserKey => DataCenter.RegPath + "\\" + DataCenter.UserName;

        private static byte[] Text(string Value) => Encoding.UTF8.GetBytes(Value ?? "");

        private static byte[] Result(bool OK) => OK ? DataCenter.Result_OK : DataCenter.Result_Fail;

        private static bool IsAppRunning => Process.GetProcessesByName(DataCenter.ProcessName).Length > 0;

        /// <summary>
        /// The page's one-byte commands, text after the byte. Files read come back as their text
        /// (empty when missing); the user-name command answers "1" while the app is closed, "0"
        /// while it runs; the tablet list is the app's tablets' IDs a line each, from the folder
        /// the page names; the others answer 1 done, 2 not.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData == null || SourceData.Length == 0)
            {
                return null;
            }
            string text = Encoding.UTF8.GetString(SourceData, 1, SourceData.Length - 1);
            try
            {
                switch (SourceData[0])
                {
                    case DataCenter.Duet_Read_Xml:
                    case DataCenter.Duet_Read_ini:
                        return Text(File.Exists(text) ? File.ReadAllText(text) : "");
                    case DataCenter.Duet_SetPath:
                        DataCenter.SavePath = text;
                        return DataCenter.Result_OK;
                    case DataCenter.Duet_Save_Xml:
                        File.WriteAllText(DataCenter.SavePath, text);
                        return DataCenter.Result_OK;
                    case DataCenter.Duet_Set_Hotkey:
                        File.WriteAllText(DataCenter.SavePath, text);
                        return Result(C_DuetApp.Send("hotkey", DataCenter.SavePath));
                    case DataCenter.Duet_SendMessage_Mode:
                        // "4" and a profile selects that profile: the page reads it back as SelectId.
                        if (text.StartsWith("4"))
                        {
                            C_Registry.SetKeyValue(UserKey, "SelectId", text.Substring(1));
                        }
                        return Result(C_DuetApp.Send("mode", text));
                    case DataCenter.Duet_display:
                        C_Registry.SetKeyValue(UserKey, "MonitorCount", C_Display.MonitorCount(), RegistryValueKind.DWord);
                        return DataCenter.Result_OK;
                    case DataCenter.Duet_check_exe:
                        return Result(IsAppRunning || (File.Exists(text) && EX_Task.ExecuteTask(text, "", "Duet Display", DataCenter.UserName, false) == 0));
                    case DataCenter.Duet_Taskkill:
                        foreach (Process process in Process.GetProcessesByName(DataCenter.ProcessName))
                        {
                            process.Kill();
                        }
                        return DataCenter.Result_OK;
                    case DataCenter.Duet_Read_IpadList:
                        return Text(string.Concat(C_DuetApp.Tablets(text).Select(id => id + "\r\n")));
                    case DataCenter.Set_PlatformInfo:
                        DataCenter.UI_Platform = text;
                        return DataCenter.Result_OK;
                    case DataCenter.Duet_Check_GameInstall:
                        return Text(C_GameList.Read());
                    case DataCenter.Duet_SetScreenMode:
                        return Result(C_Display.SetScreenMode(text));
                    case DataCenter.Duet_SetPrimaryMonitor:
                        return Result(C_Display.SwitchPrimary());
                    case DataCenter.Duet_UserName:
                        DataCenter.UserName = text;
                        return Text(IsAppRunning ? "0" : "1");
                    case DataCenter.Duet_InitReg:
                        InitReg();
                        return DataCenter.Result_OK;
                    case DataCenter.Duet_MoreInfo:
                        return Result(C_DuetApp.Send("more info", ""));
                }
            }
            catch (Exception e)
            {
                C_Log.Print("Duet Display: command " + SourceData[0] + ": " + e.Message);
                return DataCenter.Result_Fail;
            }
            return null;
        }

        /// <summary>
        /// The user's key with the display count and no selection yet, and the installed app's
        /// version as ModuleVersion.
        /// </summary>
        private static void InitReg()
        {
            if (!C_Registry.IsKeyNameExist(UserKey, "SelectId"))
            {
                C_Registry.SetKeyValue(UserKey, "SelectId", "");
            }
            try
            {
                C_Registry.SetKeyValue(UserKey, "MonitorCount", C_Display.MonitorCount(), RegistryValueKind.DWord);
            }
            catch (Exception e)
            {
                C_Log.Print("Duet Display: displays: " + e.Message);
            }
            string exe = Environment.ExpandEnvironmentVariables("%ProgramW6432%") + "\\Kairos\\Duet Display\\duet.exe";
            if (File.Exists(exe))
            {
                C_Registry.SetKeyValue(DataCenter.RegPath, "ModuleVersion", FileVersionInfo.GetVersionInfo(exe).FileVersion);
            }
        }

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
        }

        public void Power_Event_Arrived(PowerEventType EventType)
        {
        }

        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
        }
    }
}
