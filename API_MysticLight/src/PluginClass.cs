using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using API_DYNAMIC_DASHBOARD;
using CS_CommonAPI;
using DashboardLCD;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StandIn;

namespace API_Mystic_Light
{
    /// <summary>
    /// The lighting page's back end (039): keeps the page's part list and hands it back for the
    /// devices that are present, writes the page's settings where the page, 044 and 078 read them
    /// (Component\Mystic Light\...), starts the ambient-link keeper, and hands the lighting
    /// commands to the devices (C_LightDevices) and the screen's to the screen (C_DashboardLCD).
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        /// <summary>The devices of the parts given last, to tell the page when they change.</summary>
        private string PresentDevices = "";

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

        /// <summary>Reads the saved part list and records which devices are present.</summary>
        public int MainEntry()
        {
            C_PartList.Load();
            CheckDevices(false);
            return 1;
        }

        public void Release()
        {
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// The page's commands: a UTF-8 text after the two command bytes where it sends one. Writes and
        /// device commands answer 1 done, 2 not; the part list upload 1 taken, 0 not (the page sends it
        /// again); the queries their text, or nothing where no device answers. Other commands get null.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData == null || SourceData.Length < 2)
            {
                return null;
            }
            string Text = Encoding.UTF8.GetString(SourceData, 2, SourceData.Length - 2);
            if (Is(SourceData, C_StandIn.CMD_USB_DeviceChange))
            {
                CheckDevices(true);
                return null;
            }
            if (Is(SourceData, DataCenter.CMD_Screen))
            {
                bool Done = SourceData.Length > 5 && SourceData[4] == 0x05 && (SourceData[5] == DataCenter.Screen_GetDDRInfo
                    ? C_SystemNames.Write(DataCenter.RegPath.TrimEnd('\\'), DataCenter.ComponentName)
                    : C_DashboardLCD.Send(DataCenter.PID_Screen, "05 " + SourceData[5].ToString("X2"), SourceData.Skip(6).ToArray()));
                return Done ? DataCenter.Result_OK : DataCenter.Result_Fail;
            }
            if (Is(SourceData, DataCenter.CMD_Get_AIEngine_Support))
            {
                // As the AI Engine page (041) decides: the central server loaded the component for
                // this board (its module list) and the host supports it.
                bool Supported = DataCenter.PlatformInfo.ModuleInfo.Any(x => x.Component == DataCenter.AIEngine_Component && x.ID > 0)
                    && new EX_Support(DataCenter.PlatformInfo).ParseIsSupport(DataCenter.AIEngine_Component);
                return Supported ? DataCenter.Result_OK : DataCenter.Result_Fail;
            }
            if (Is(SourceData, DataCenter.CMD_Get_List_PartItem))
            {
                JArray List = C_PartList.Present();
                PresentDevices = DeviceNames(List);
                return Encoding.UTF8.GetBytes(List.ToString(Formatting.None));
            }
            if (Is(SourceData, DataCenter.CMD_Send_List_PartItem))
            {
                return C_PartList.Upload(Text) ? DataCenter.Result_OK : DataCenter.Result_NotTaken;
            }
            if (Is(SourceData, DataCenter.CMD_Get_PartItem))
            {
                int Index;
                JObject Item = int.TryParse(Text, out Index) ? C_PartList.Find(Index) : null;
                return Item == null ? new byte[0] : Encoding.UTF8.GetBytes(Item.ToString(Formatting.None));
            }
            if (Is(SourceData, DataCenter.CMD_Get_GM6070_Current))
            {
                return Reply(C_LightDevices.Query("current lighting of the GM60/GM70 mouse"));
            }
            if (Is(SourceData, DataCenter.CMD_Get_NB_AmbientLink_Support))
            {
                return Reply(C_LightDevices.Query("ambient link support of the notebook's keyboard"));
            }
            if (Is(SourceData, DataCenter.CMD_Get_Verify_Support_Flag))
            {
                // What the flag verifies is not given by the code; on "true" the page would skip building
                // itself (MainWindow.PageLoaded), so it is never set: "false" has the page fetch the part list.
                return Encoding.UTF8.GetBytes("false");
            }
            if (Is(SourceData, DataCenter.CMD_Get_DeviceIndex_AmbientLink_Support))
            {
                // No device answers for its part: the page then decides by the part's chipset.
                return Reply(C_LightDevices.Query("ambient link support of part " + Text));
            }
            if (Is(SourceData, DataCenter.CMD_Set_RegKey))
            {
                string[] Field = Fields(Text, 3);
                return Field != null && C_Registry.SetKeyValue(DataCenter.RegPath + Field[0], Field[1], Field[2], RegistryValueKind.String) ? DataCenter.Result_OK : DataCenter.Result_Fail;
            }
            if (Is(SourceData, DataCenter.CMD_Set_External_RegKey))
            {
                string[] Field = Fields(Text, 3);
                return Field != null && C_Registry.SetExternKeyValue(Field[0], Field[1], Field[2], RegistryValueKind.String) ? DataCenter.Result_OK : DataCenter.Result_Fail;
            }
            if (Is(SourceData, DataCenter.CMD_Set_External_RegKey_DWORD))
            {
                string[] Field = Fields(Text, 3);
                int Value;
                return Field != null && int.TryParse(Field[2], out Value) && C_Registry.SetExternKeyValue(Field[0], Field[1], Value, RegistryValueKind.DWord) ? DataCenter.Result_OK : DataCenter.Result_Fail;
            }
            if (Is(SourceData, DataCenter.CMD_Set_Module_SaveData))
            {
                // The page sends "1" on its first save, "0" after; both save and apply the list.
                bool Done = C_PartList.Save();
                foreach (JObject Item in C_PartList.Present().OfType<JObject>())
                {
                    Done &= C_LightDevices.Apply(Item, "lighting");
                }
                return Done ? DataCenter.Result_OK : DataCenter.Result_Fail;
            }
            if (Is(SourceData, DataCenter.CMD_Set_Module_SetSubSyncStatus))
            {
                // "main device;sync type;part index": the part joins (or leaves) the sync of its type.
                string[] Field = Fields(Text, 3);
                int Index;
                JObject Item = Field != null && int.TryParse(Field[2], out Index) ? C_PartList.Find(Field[0], Index) : null;
                return Item != null && C_LightDevices.Apply(Item, "sync type " + Field[1]) ? DataCenter.Result_OK : DataCenter.Result_Fail;
            }
            if (Is(SourceData, DataCenter.CMD_Run_Keeper))
            {
                return RunKeeper() ? DataCenter.Result_OK : DataCenter.Result_Fail;
            }
            return null;
        }

        private static bool Is(byte[] SourceData, byte[] Command) => C_API.CompareBytes(SourceData, Command, Command.Length) == 0;

        private static byte[] Reply(string Text) => Text == null ? new byte[0] : Encoding.UTF8.GetBytes(Text);

        /// <summary>"a;b;c" as Count fields, the last keeping any further ';'; null when fewer.</summary>
        private static string[] Fields(string Text, int Count)
        {
            string[] Field = Text.Split(new[] { ';' }, Count);
            return Field.Length == Count ? Field : null;
        }

        private static string DeviceNames(JArray List) => string.Join(",", List.Select(x => (string)x["MainDevice"]));

        /// <summary>
        /// Starts the ambient-link keeper (LEDKeeper2.exe beside this plug-in) unless it runs; false
        /// when it neither runs nor starts.
        /// </summary>
        private static bool RunKeeper()
        {
            if (Process.GetProcessesByName(DataCenter.Keeper_ProcessName).Length > 0)
            {
                return true;
            }
            string File_Keeper = Path.Combine(Path.GetDirectoryName(typeof(PluginClass).Assembly.Location), DataCenter.Keeper_FileName);
            try
            {
                Process.Start(new ProcessStartInfo { FileName = File_Keeper, UseShellExecute = false, CreateNoWindow = true });
                return true;
            }
            catch (Exception ex)
            {
                C_Log.Print("Mystic Light: the keeper " + File_Keeper + " did not start: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Records which devices the present parts name, and (Notify) asks the page to fetch the part
        /// list again when they changed since it last did.
        /// </summary>
        private void CheckDevices(bool Notify)
        {
            string Devices = DeviceNames(C_PartList.Present());
            if (Devices != PresentDevices)
            {
                PresentDevices = Devices;
                if (Notify)
                {
                    C_Registry.SetKeyValue(DataCenter.RegPath_LED, DataCenter.RegName_StackButton_Refresh, "1", RegistryValueKind.String);
                }
            }
        }

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
            CheckDevices(true);
        }

        public void Power_Event_Arrived(PowerEventType EventType)
        {
        }

        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
        }
    }
}
