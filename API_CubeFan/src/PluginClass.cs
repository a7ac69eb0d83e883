using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;
using StandIn;

namespace API_Cube_Fan
{
    /// <summary>
    /// The Cube Fan page's (078) SDK plug-in. It tells the page whether the fan hub is plugged in
    /// (and keeps that in IsConnected, which the page watches), keeps the page's profiles and the
    /// hub's fan count where the page reads them back, and hands the fan commands (speeds, mode,
    /// curve, sync, board control) to the hub, whose stand-in refuses them. Replies: one byte, 1
    /// done and 0 not; the fan speeds as the page's StructData_Fan JSON, or nothing.
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        private static readonly byte[] Result_OK = { 0x01 };
        private static readonly byte[] Result_Fail = { 0x00 };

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
            UpdateConnected();
            return 1;
        }

        public void Release()
        {
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData == null || SourceData.Length < 2)
                return null;
            if (C_API.CompareBytes(SourceData, C_StandIn.CMD_USB_DeviceChange, C_StandIn.CMD_USB_DeviceChange.Length) == 0)
            {
                UpdateConnected();
                return null;
            }
            if (SourceData[0] == DataCenter.CMD_IsConnected && SourceData[1] == 0x01)
                return UpdateConnected() ? Result_OK : Result_Fail;
            if (SourceData[0] != DataCenter.CMD_Fan)
                return null;

            string text = Encoding.UTF8.GetString(SourceData, 2, SourceData.Length - 2);
            bool done;
            switch (SourceData[1])
            {
                case DataCenter.GetMonitor:
                    return Fans();
                case DataCenter.SetMode:
                    done = DataCenter.ModeName.Contains(text) && C_CubeFanDevice.SetMode(text);
                    break;
                case DataCenter.SetSmartFanValue:
                    done = SetCurve(text);
                    break;
                case DataCenter.SaveProfile:
                    done = C_Registry.SetKeyValue(DataCenter.DataPath, DataCenter.PlatformInfo?.CurUser ?? "", text, RegistryValueKind.String);
                    break;
                case DataCenter.AllSync:
                    done = (text == "1" || text == "0") && C_CubeFanDevice.SetAllSync(text == "1");
                    break;
                case DataCenter.MBControl:
                    done = (text == "1" || text == "0") && C_CubeFanDevice.SetMBControl(text == "1");
                    break;
                case DataCenter.FanNumber:
                    done = int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out int count)
                        && C_Registry.SetKeyValue(DataCenter.FanCountPath, DataCenter.FanCount, count.ToString(CultureInfo.InvariantCulture), RegistryValueKind.String);
                    break;
                default:
                    return null;
            }
            return done ? Result_OK : Result_Fail;
        }

        /// <summary>Finds the hub and keeps the answer in IsConnected (1 or 0).</summary>
        private static bool UpdateConnected()
        {
            bool connected = C_CubeFanDevice.IsConnected;
            C_Registry.SetKeyValue(DataCenter.RegPath, DataCenter.IsConnected, connected ? 1 : 0, RegistryValueKind.DWord);
            return connected;
        }

        /// <summary>{"CurFanDuty":[...],"CurFanSpeed":[...]} per port; null while the hub gives none.</summary>
        private static byte[] Fans()
        {
            int[][] fans = C_CubeFanDevice.ReadFans();
            if (fans == null)
                return null;
            return Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(new { CurFanDuty = fans[0], CurFanSpeed = fans[1] }));
        }

        /// <summary>"port;T0;D0;T1;D1;T2;D2;T3;D3;": port 0-3, or 4 for all the fans in sync.</summary>
        private static bool SetCurve(string Text)
        {
            string[] parts = Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            var values = new List<int>();
            foreach (string part in parts)
            {
                if (!int.TryParse(part, NumberStyles.None, CultureInfo.InvariantCulture, out int value))
                    return false;
                values.Add(value);
            }
            if (values.Count != 9 || values[0] > 4)
                return false;
            int[] temperature = { values[1], values[3], values[5], values[7] };
            int[] duty = { values[2], values[4], values[6], values[8] };
            return C_CubeFanDevice.SetCurve(values[0], temperature, duty);
        }

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        /// <summary>The hub plugged in or out: IsConnected follows, and the page's watcher with it.</summary>
        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
            string id = (DeviceID ?? "").ToUpperInvariant();
            if (id.Contains("VID_0DB0") && id.Contains("PID_1F1E"))
                UpdateConnected();
        }

        public void Power_Event_Arrived(PowerEventType EventType)
        {
        }

        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
        }
    }
}
