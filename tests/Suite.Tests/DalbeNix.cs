using System;
using System.Reflection;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    // The service's start (OnStart) creates WMI registry watchers, which Mono cannot run: it is
    // read through. Its command handler and weather cache are run as the watchers would call them.
    public class DalbeNix_Tests
    {
        private const string Path_Case = @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\Case";

        private static RegistryKey Base()
        {
            return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
        }

        private static object Invoke(DalbeNix.DalbeNix service, string Method, params object[] Args)
        {
            // Mono has no kernel32 to wait on the shared mutex's handle: the panel is driven without it.
            DalbeNix.DataCenter.IntPtr_MCU = IntPtr.Zero;
            return typeof(DalbeNix.DalbeNix).GetMethod(Method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, Args);
        }

        [Fact]
        public void A_panel_setting_from_the_case_plugin_is_carried_out_and_answered()
        {
            try
            {
                var plugin = new API_Case.PluginClass();
                plugin.Transfer_StructData(new Struct_PlatformInfo { Path_Reg_Root = @"SOFTWARE\PELRAVEL\PELRAVEL Center" });
                Assert.Equal("1", Encoding.UTF8.GetString(plugin.Transfer_Command(Encoding.UTF8.GetBytes("TempUint_1"))));

                DalbeNix.DataCenter.device_7G15 = new DalbeNix.Class_TouchPanel_7G15();
                Invoke(new DalbeNix.DalbeNix(), "ServiceDataWatcher_EventArrived", null, null);

                using (RegistryKey service = Base().OpenSubKey(Path_Case + @"\Service"))
                {
                    Assert.Equal("", service.GetValue("Input"));
                    // No panel is attached, so the unit change is reported as failed.
                    Assert.Equal("Temperature_False", service.GetValue("Output"));
                }
                Assert.True(DalbeNix.DataCenter.bIsMonitorRun);
            }
            finally
            {
                Base().DeleteSubKeyTree(Path_Case, false);
            }
        }

        [Fact]
        public void Weather_younger_than_three_hours_is_replayed_from_the_record()
        {
            try
            {
                var service = new DalbeNix.DalbeNix();
                DalbeNix.DataCenter.device_7G15 = new DalbeNix.Class_TouchPanel_7G15();
                using (RegistryKey lcd = Base().CreateSubKey(Path_Case + @"\LCD"))
                using (RegistryKey data = Base().CreateSubKey(Path_Case + @"\Service"))
                {
                    data.SetValue("WeatherData", "21.5_3_40_20_2_0");
                    lcd.SetValue("LastUpdateTime", DateTime.Now.AddHours(-1).ToString());
                    Assert.False((bool)Invoke(service, "CheckLastUpdateTime"));
                    Assert.Equal("Weather_False", data.GetValue("Output"));

                    // An older stamp, or a record of the wrong form, asks for a new fetch.
                    data.SetValue("WeatherData", "21.5_3");
                    Assert.True((bool)Invoke(service, "CheckLastUpdateTime"));
                    lcd.SetValue("LastUpdateTime", DateTime.Now.AddHours(-4).ToString());
                    data.SetValue("WeatherData", "21.5_3_40_20_2_0");
                    Assert.True((bool)Invoke(service, "CheckLastUpdateTime"));
                }
            }
            finally
            {
                Base().DeleteSubKeyTree(Path_Case, false);
            }
        }

        [Fact]
        public void Fan_board_readings_are_sent_to_the_case_plugin_for_its_page()
        {
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
            var fans = new DalbeNix.C_FanControl();
            var readings = fans.device_EAC8.FanControl;
            readings.Temperature_Inlet = 31;
            readings.Temperature_Outlet = 35;
            readings.Fan1.Speed = 1200;
            readings.Fan4.Duty = 60;
            fans.SendMonitorData();

            var plugin = new API_Case.PluginClass();
            API_Case.DataCenter._C_Case = new API_Case.C_Case();
            Assert.Equal("1", Encoding.UTF8.GetString(plugin.Transfer_Command(DalbeNix.DataCenter.CMD_Service_Monitor)));
            Assert.Equal("31;35;0;0;1200;0;0;0;0;0;0;60;", Encoding.UTF8.GetString(plugin.Transfer_Command(new byte[] { 1, 0 })));
        }

        [Fact]
        public void Fan_board_start_returns_when_the_shared_mutex_could_not_be_made()
        {
            var fans = new DalbeNix.C_FanControl();
            DalbeNix.DataCenter.IntPtr_MCU = IntPtr.Zero;
            var start = System.Threading.Tasks.Task.Run(() => fans.Init());
            Assert.True(start.Wait(5000));
            Assert.False(fans.init);
        }
    }
}
