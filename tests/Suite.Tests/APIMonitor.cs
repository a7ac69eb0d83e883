using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using API_Monitor;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    public class APIMonitor_Tests
    {
        private static PluginClass Start()
        {
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
            var plugin = new PluginClass();
            plugin.Transfer_StructData(new Struct_PlatformInfo { CPUInfo = new Platform.CPUInfoStruct { Name = "Test CPU 155H" } });
            Assert.Equal(1004, plugin.MainEntry());
            Assert.True(SpinWait.SpinUntil(() => API_Monitor.DataCenter._monitor._perfMon?.isInit == true, 30000));
            return plugin;
        }

        private static string Send(PluginClass plugin, string command)
        {
            byte[] reply = plugin.Transfer_Command(Encoding.ASCII.GetBytes(command));
            return reply == null ? null : Encoding.UTF8.GetString(reply);
        }

        [Fact]
        public void Starts_the_engine_and_answers_a_full_sample_but_no_unknown_command()
        {
            var plugin = Start();
            // A missing NPU setting is written back as on.
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "NPU"));

            var sample = EX_JSON.JSONDeSerializer<Define_MonitoringData>(Send(plugin, "UpdateAll"));
            Assert.Equal("Test CPU 155H", sample.CPU_Name);

            Assert.Null(Send(plugin, "UpdateAll "));
            Assert.Null(Send(plugin, "Unknown"));
        }

        [Fact]
        public void Keeps_the_keyboard_light_and_the_npu_switch()
        {
            var plugin = Start();
            Assert.Equal("1", Send(plugin, "Set_KB_Led_2"));
            Assert.Equal(2, EX_JSON.JSONDeSerializer<Ex_MonitoringData>(Send(plugin, "Ex_UpdateAll")).KB_Led);

            // The NPU commands apply the setting but answer nothing.
            Assert.Null(Send(plugin, "NPU_OFF"));
            Assert.Equal(0, C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "NPU"));
            Assert.Equal(0, EX_JSON.JSONDeSerializer<Define_MonitoringData>(Send(plugin, "UpdateAll")).NpuUsage);
        }

        [Fact]
        public void Stops_waiting_for_a_gpu_helper_that_never_opens_its_pipe()
        {
            const string monitorKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Monitor";
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
            C_Registry.SetKeyValue(@"Component\Monitor\", "OnOff", "1", RegistryValueKind.DWord);
            Registry.SetValue(monitorKey, "OnOff", 1, RegistryValueKind.DWord);
            try
            {
                var aiTops = new AITops();
                var client = new Thread(() => aiTops.StartClient()) { IsBackground = true };
                client.Start();
                // The client is waiting for NVMLPipe1, which no helper opens here; a stop must
                // still be seen.
                Thread.Sleep(1500);
                aiTops._running = false;
                Assert.True(client.Join(15000));
            }
            finally
            {
                Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Monitor", true)?.DeleteValue("OnOff", false);
            }
        }

        [Fact]
        public void Reads_the_ai_tables_by_name()
        {
            string gpuTable = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Data\GPUAITops.txt");
            string cudaTable = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Data\GPUCUDACore.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(gpuTable));
            try
            {
                var aiTops = new AITops();
                File.WriteAllText(gpuTable, "RTX 4060:242\nnot a line\nRTX 4060 Laptop:194\n");
                // Both tables are needed.
                Assert.Equal(new[] { 0, 0 }, aiTops.ReadGPUAITopsAndGPUCUDACoreDataFromTxtInFirstTime("NVIDIA GeForce RTX 4060 Laptop GPU"));

                // Case is ignored and the last matching key wins.
                File.WriteAllText(cudaTable, "rtx 4060:3072\nRTX 4070:4608\n");
                Assert.Equal(new[] { 194, 3072 }, aiTops.ReadGPUAITopsAndGPUCUDACoreDataFromTxtInFirstTime("NVIDIA GeForce RTX 4060 Laptop GPU"));
            }
            finally
            {
                File.Delete(gpuTable);
                File.Delete(cudaTable);
            }
        }
    }
}
