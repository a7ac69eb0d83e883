extern alias KnobController;
extern alias UC_Gaming_Mode;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;
using WeatherForecast = DalbeNix.DalbeNix.WeatherForecast;
using Class_Log = KnobController::Class_API.Class_Log;
using HWMonitor = KnobController::KnobController.HWMonitor;

namespace Suite.Tests
{
    // The main window (WPF) and the panel's HID traffic are read through; the touch handling, the
    // monitor table and the forecast selection run as the window's threads call them. The
    // registry is HKLM as the program uses it, cleaned up after each test.
    public class LanneRia_Tests
    {
        private static object Call(object target, string Method, params object[] Args)
        {
            return target.GetType().GetMethod(Method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, Args);
        }

        [Fact]
        public void Touching_gaming_mode_and_a_scenario_sends_them_to_the_installed_components()
        {
            Environment.SetEnvironmentVariable("CS_COMMONAPI_PORT", "47682");
            var received = new List<Struct_RequestData>();
            C_Server.Start(request => { received.Add(request); return new byte[] { 1 }; });
            try
            {
                // The panel's image folder is on the Windows drive.
                Environment.SetEnvironmentVariable("WINDIR", @"C:\Windows");
                var panel = new LanneRia.Class_TouchPanel_B922();
                Call(panel, "TouchEventHandler", (byte)110);
                Assert.Empty(received);

                C_API.C_Registry.SetKeyValue(@"\Component\Gaming Mode", "Version", "1.0", RegistryValueKind.String);
                C_API.C_Registry.SetKeyValue(@"\Component\User Scenario", "Version", "1.0", RegistryValueKind.String);
                Call(panel, "TouchEventHandler", (byte)110);
                Call(panel, "TouchEventHandler", (byte)41);

                Assert.Equal(1001, received[0].DestID);
                Assert.Equal(new byte[] { 0, 2 }, received[0].Data.Take(2).ToArray());
                var data = EX_JSON.JSONDeSerializer<UC_Gaming_Mode::UC_Dynamic.Online_GameDataV2>(Encoding.UTF8.GetString(received[0].Data, 2, received[0].Data.Length - 2));
                Assert.True(data.Enabled);
                Assert.Equal(1003, received[1].DestID);
                Assert.Equal(new byte[] { 1, 2 }, received[1].Data);
            }
            finally
            {
                C_Server.Stop();
                Registry.LocalMachine.DeleteSubKeyTree(C_API.C_Registry.PELRAVEL_Reg_Root + @"\Component\Gaming Mode", false);
                Registry.LocalMachine.DeleteSubKeyTree(C_API.C_Registry.PELRAVEL_Reg_Root + @"\Component\User Scenario", false);
            }
        }

        [Fact]
        public void Attached_monitors_are_described_from_the_model_table()
        {
            try
            {
                LanneRia.OSDControl.DeviceList.Clear();
                LanneRia.OSDControl.DeviceList.Add(new LanneRia.MonitorDevice(IntPtr.Zero, 0x71, 1, 0));
                LanneRia.OSDControl.DeviceList.Add(new LanneRia.MonitorDevice(IntPtr.Zero, 0xFE, 2, 1));
                Assert.True(LanneRia.OSDControl.CheckisMonitorConnected());

                // The unknown model is left out.
                var monitor = LanneRia.OSDControl.List_MonitorItem.Single();
                Assert.Equal("Optix MPG341QR", monitor.ShowName);
                Assert.True(monitor.isHDRSupport);
                Assert.Equal(2, monitor.AimType);
                Assert.Equal(4, monitor.InputSource.Count);
                Assert.Equal("Optix MPG341QR", C_API.C_Registry.GetKeyValue(C_API.C_Registry.B922_Path, "Monitor_Device"));
            }
            finally
            {
                LanneRia.OSDControl.DeviceList.Clear();
                Registry.LocalMachine.DeleteSubKeyTree(C_API.C_Registry.PELRAVEL_Reg_Root + C_API.C_Registry.MEG_HMI_Path, false);
            }
        }

        [Fact]
        public void The_lighting_forecast_takes_five_hours_ahead_and_one_entry_a_day()
        {
            var rgb = new LanneRia.CSmartRGB();
            DateTime start = DateTime.Today;
            var forecast = Enumerable.Range(0, 40).Select(i => new WeatherForecast { Date = start.AddHours(3 * i), DayTemperature = i }).ToList();
            typeof(LanneRia.CSmartRGB).GetField("Forecast", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(rgb, forecast);
            Call(rgb, "SetFifteenHourForecast");
            Call(rgb, "SetFiveDayForecast");

            var hours = (List<WeatherForecast>)typeof(LanneRia.CSmartRGB).GetField("FifteenHourForecast", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rgb);
            var days = (List<WeatherForecast>)typeof(LanneRia.CSmartRGB).GetField("FiveDayForecast", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rgb);
            Assert.Equal(5, hours.Count);
            Assert.True(hours[0].Date >= DateTime.Now && hours[0].Date < DateTime.Now.AddHours(3));
            Assert.Equal(new[] { 0.0, 8, 16, 24, 32 }, days.Select(d => d.DayTemperature));
        }

        [Fact]
        public void The_start_gives_the_knob_controllers_log_LanneRias_file_so_the_hardware_monitor_runs()
        {
            // As in a fresh process: the knob controller's log has no file until the start sets it.
            typeof(Class_Log).GetField("Path_Log_File", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, string.Empty);
            Environment.SetEnvironmentVariable("CS_COMMONAPI_PORT", "47683");
            // The engine's board readings; any other request is answered "running", so the monitor's
            // start-up task ends at once.
            byte[] board = Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(new Struct_CC_Engine { MBSupport = 3, CPUusage = new float[] { 12 }, CurFanSpeed = new float[] { 900, 1800 }, TemperatureValue = new[] { 61 } }));
            C_Server.Start(request => request.Data.SequenceEqual(new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 }) ? board : new byte[] { 1 });
            try
            {
                // App.Application_Startup (WPF, read through), then the window's Initial().
                Class_Log.Class_Log_Init(C_API.C_Log.Log_FilePath);
                HWMonitor.Init();

                // The monitor's loop takes the engine's readings for the panel.
                Assert.True(SpinWait.SpinUntil(() => HWMonitor.CPU_Temp == 61, 5000));
            }
            finally
            {
                // The monitor's two loops run for the program's life: stopped here.
                foreach (string name in new[] { "Thread_GetHWMonitor", "Thread_UpdateValuetoDeivce" })
                    ((Thread)typeof(HWMonitor).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Abort();
                C_Server.Stop();
            }
        }
    }
}
