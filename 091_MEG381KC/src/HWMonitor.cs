/*
 * Collects CPU, memory and GPU readings from a local engine service and pushes them to every
 * connected OLED device about once a second. Init starts a background thread running RunTimer.
 * RunTimer first polls the engine every 500 ms until it reports a supported board, sends a launch
 * request, and then loops forever calling GetHWMonitor_CPU and GetHWMonitor_VGA. Both methods fill
 * the shared static info_HWMonitor and the DataCenter fields. The loop sends that struct to each
 * index in Program.MEG381_Index, except while Shortcut.bUpload shows an icon upload in progress.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using System.Threading;

namespace MEG381_KC
{
    internal static class HWMonitor
    {
        /// <summary>
        /// Holds the last values read. A field that is not refreshed in a cycle keeps its previous
        /// reading when the struct is sent.
        /// </summary>
        private static OLED.Info_HWMonitor info_HWMonitor;
        private static Thread Thread_Timer;
        private const int interval_ms = 1000;



        public static void Init()
        {
            Thread_Timer = new Thread(new ThreadStart(RunTimer));
            Thread_Timer.Start();
        }

        public static void Close()
        {
            if (Thread_Timer != null)
            {
                Thread_Timer.Abort();
            }
        }

        private static void RunTimer()
        {
            while (true)
            {
                byte[] client_launch = new byte[] { 0x5, 0x3, 0x1, 0x8, 0x1, 0, 0x1, 0x1 };
                byte[] client_send_json = new byte[] { 0x5, 0x3, 0x1, 0x8, 0x1, 0, 0x0, 0x1 };
                // A reply of one byte or less counts as no data, and the loop retries after 500
                // ms.
                byte[] Info_Engine = CS_CommonAPI.C_Client.SendData(9999, client_send_json);

                if (Info_Engine.Length > 1)
                {
                    DataCenter.SM_CC_Engine = JsonConvert.DeserializeObject<CS_CommonAPI.Struct_CC_Engine>(Encoding.UTF8.GetString(Info_Engine));
                    // MBSupport values 0 and 2 keep the thread in this waiting loop; any other
                    // value moves it on to monitoring.
                    if (DataCenter.SM_CC_Engine.MBSupport != 0 && DataCenter.SM_CC_Engine.MBSupport != 2)
                    {
                        byte[] json = Encoding.UTF8.GetBytes("DC_Launch");
                        // The text goes after the eight header bytes. "DC_Launch" is nine bytes,
                        // so the buffer grows to 17.
                        Array.Resize(ref client_launch, 8 + json.Length);
                        Array.Copy(json, 0, client_launch, 8, json.Length);

                        Info_Engine = CS_CommonAPI.C_Client.SendData(9999, client_launch);

                        break;
                    }
                }
                Thread.Sleep(500);
            }

            while (true)
            {
                GetHWMonitor_CPU();
                GetHWMonitor_VGA();
                // Sends are skipped during an icon upload, but the readings are still refreshed,
                // so the next send is current.
                if (!Shortcut.bUpload)
                {
                    for (int i = 0; i < Program.MEG381_Index.Count; i++)
                    {
                        OLED._SetOLEDMonitorData(Program.MEG381_Index[i], ref info_HWMonitor);
                    }
                }
                Thread.Sleep(interval_ms);
            }
        }


        private static void GetHWMonitor_CPU()
        {
            byte[] client_launch = new byte[] { 0x5, 0x3, 0x1, 0x8, 0x1, 0, 0x1, 0x1 };
            byte[] client_send_json = new byte[] { 0x5, 0x3, 0x1, 0x8, 0x1, 0, 0x0, 0x1 };
            byte[] Info_Engine = CS_CommonAPI.C_Client.SendData(9999, client_send_json);
            if (Info_Engine.Length > 1)
            {
                DataCenter.SM_CC_Engine = JsonConvert.DeserializeObject<CS_CommonAPI.Struct_CC_Engine>(Encoding.UTF8.GetString(Info_Engine));
                // While MBSupport is 1, the launch request is sent again on every poll.
                if (DataCenter.SM_CC_Engine.MBSupport == 1)
                {
                    byte[] json = Encoding.UTF8.GetBytes("DC_Launch");
                    Array.Resize(ref client_launch, 8 + json.Length);
                    Array.Copy(json, 0, client_launch, 8, json.Length);

                    Info_Engine = CS_CommonAPI.C_Client.SendData(9999, client_launch);
                }

                if (DataCenter.SM_CC_Engine.MBSupport != 0 && DataCenter.SM_CC_Engine.MBSupport != 2)
                {
                    // Each value is rounded and cast to 16 bits; for example, 3600.6 becomes 3601.
                    // Only the first temperature and usage entries are used, and two fan entries:
                    // index 0 is stored as the CPU fan and index 1 as the pump.
                    info_HWMonitor.Mem_Freq = (ushort)Math.Round((double)DataCenter.SM_CC_Engine.DRAMFrequency);
                    info_HWMonitor.CPU_Freq = (ushort)Math.Round(DataCenter.SM_CC_Engine.CurFreqency);
                    info_HWMonitor.CPU_Temp = (ushort)DataCenter.SM_CC_Engine.TemperatureValue[0];
                    info_HWMonitor.CPU_Usage = (ushort)DataCenter.SM_CC_Engine.CPUusage[0];
                    info_HWMonitor.CPU_Fan = (ushort)DataCenter.SM_CC_Engine.CurFanSpeed[0];
                    info_HWMonitor.PUMP_Fan = (ushort)DataCenter.SM_CC_Engine.CurFanSpeed[1];
                }
            }
        }


        private static void GetHWMonitor_VGA()
        {
            byte[] client_send_json = new byte[] { 0x5, 0x3, 0x1, 0x8, 0x2, 0, 0x0, 0x1 };
            byte[] Info_Engine = CS_CommonAPI.C_Client.SendData(9999, client_send_json);
            if (Info_Engine.Length > 1)
            {
                // Unlike the CPU reply, the GPU reply is a binary structure converted directly
                // rather than JSON.
                DataCenter.VGA_Engine = CS_CommonAPI.C_TransferStructData.BytesToStructData<CS_CommonAPI.Struct_VGA_Engine>(Info_Engine);
                // SupportVGA is only ever set to true here, when the adapter count is from 1 to
                // 99. Nothing here clears it.
                if (DataCenter.VGA_Engine.AdapterCounts < 100 && DataCenter.VGA_Engine.AdapterCounts != 0)
                {
                    DataCenter.SupportVGA = true;
                }

                DataCenter.GPU_TotalCounts = DataCenter.VGA_Engine.AdapterCounts;
                // The GPU fields change only when the first adapter reports a nonzero current
                // clock; otherwise they keep their earlier values.
                if (DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[0].Cur != 0)
                {
                    info_HWMonitor.GPU_Clock = (ushort)DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[0].Cur;
                    info_HWMonitor.GPU_Usage = (ushort)DataCenter.VGA_Engine.VGA_Info[0].Usage;
                    info_HWMonitor.GPU_Temp = (ushort)DataCenter.VGA_Engine.VGA_Info[0].Temperature_C;
                    info_HWMonitor.GPU_Fan = (ushort)DataCenter.VGA_Engine.VGA_Info[0].FAN_RPM[0];
                }
            }
        }
    }
}
