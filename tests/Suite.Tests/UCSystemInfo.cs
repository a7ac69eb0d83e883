using System;
using System.IO;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    // 054_UCSystemInfo, the notebook "System Info" UI plug-in (UC_NB_System Info.dll). Its pages are WPF
    // and read through; this is the export handshake the page runs with its back end, 046.
    public class UCSystemInfo_Tests
    {
        private static string Send(IPlugin_SDK plugin, string command)
        {
            return Encoding.UTF8.GetString(plugin.Transfer_Command(Encoding.UTF8.GetBytes(command)));
        }

        [Fact]
        public void Export_state_the_page_waits_for_is_the_one_the_back_end_sets_and_the_app_list_is_appended()
        {
            string file = Path.Combine(Path.GetTempPath(), "SuiteTests_" + Guid.NewGuid().ToString("N") + ".txt");
            var backEnd = (IPlugin_SDK)Activator.CreateInstance(Type.GetType("API_Dynamic.PluginClass, API_NB_System Info", true));
            backEnd.MainEntry();
            try
            {
                // Bw_Export_DoWork sends "ExportInfo@<file>" and polls the export state until it reads "2",
                Assert.Equal("true", Send(backEnd, "ExportInfo@" + file));
                Assert.Equal("2", Registry.GetValue(UC_System_Info.Cfunction.reg_path_FoundationService, UC_System_Info.Cfunction.reg_value_ExportInfoState, null));
                // then hands on the store-app and panel sections to be added to that file.
                Assert.Equal("true", Send(backEnd, "ExportUWPInfo@" + file + "@" + "UWP section"));
                Assert.EndsWith("UWP section", File.ReadAllText(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
