using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using API_User_Scenario;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    public class APIUserScenario_Tests
    {
        private static void IsolateRegistry()
        {
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public void Posts_earlier_usage_and_starts_only_where_registered_publishing_modes_with_engine_support()
        {
            IsolateRegistry();
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            string dataFile = root + @"User Scenario\CodeData.dat";
            Directory.CreateDirectory(Path.GetDirectoryName(dataFile));
            DateTime today = DateTime.Today;
            var usage = new List<EX_DataEngine.CodeData>
            {
                new EX_DataEngine.CodeData { Date = today.AddDays(-1).ToString("yyyyMMdd"), Ticks = today.AddDays(-1).Ticks, Code = "8a", Data = "3" },
                new EX_DataEngine.CodeData { Date = today.ToString("yyyyMMdd"), Ticks = today.Ticks, Code = "8a", Data = "1" },
            };
            File.WriteAllText(dataFile, C_Encrypt.EncryptBase64(EX_JSON.JSONSerializer(usage), EX_DataEngine.CryptoKey));

            int mbSupport = 1;
            byte[] posted = null;
            var plugin = new PluginClass();
            plugin.Transfer_StructData(new Struct_PlatformInfo { Path_Root = root });
            plugin.Transfer_ToAPI((component, data) =>
            {
                if (component == "Engine" && data.SequenceEqual(new byte[] { 5, 3, 1, 8, 1, 0, 0, 1 }))
                    return Encoding.UTF8.GetBytes("{\"MBSupport\":" + mbSupport + "}");
                if (component == "Kernel")
                {
                    posted = data;
                    return new byte[] { 1 };
                }
                return new byte[] { 0 };
            });

            try
            {
                // Not registered by the host: not started, but the earlier days' usage goes out.
                Assert.Equal(0, plugin.MainEntry());
                Assert.Equal(new byte[] { 5, 3, 1, 8, 0, 0, 8, 2 }, posted.Take(8).ToArray());
                var sent = EX_JSON.JSONDeSerializer<List<EX_DataEngine.CodeData>>(Encoding.UTF8.GetString(posted, 8, posted.Length - 8));
                Assert.Equal("3", Assert.Single(sent).Data);

                C_Registry.SetKeyValue(@"Component\User Scenario", "Version", "1.0.0.1", RegistryValueKind.String);
                Assert.Equal(1, plugin.MainEntry());
                Assert.Equal("Extreme Performance,Balanced,Silent,Customize", C_Registry.GetKeyValue("SyncData", "Data_Scenario"));
                Assert.Equal("None", C_Registry.GetKeyValue("SyncData", "Mode_Scenario"));
                Assert.Equal("None", C_Registry.GetKeyValue(@"Component\User Scenario\User Scenario", "Mode"));

                // MBSupport 2, like 0, means the engine does not support it: the list is emptied.
                mbSupport = 2;
                Assert.Equal(1, plugin.MainEntry());
                Assert.Equal("", C_Registry.GetKeyValue("SyncData", "Data_Scenario"));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void Keeps_todays_count_made_after_load_when_the_earlier_days_are_posted()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            string dataFile = root + "CodeData.dat";
            Directory.CreateDirectory(root);
            DateTime yesterday = DateTime.Today.AddDays(-1);
            var usage = new List<EX_DataEngine.CodeData> { new EX_DataEngine.CodeData { Date = yesterday.ToString("yyyyMMdd"), Ticks = yesterday.Ticks, Code = "8a", Data = "3" } };
            File.WriteAllText(dataFile, C_Encrypt.EncryptBase64(EX_JSON.JSONSerializer(usage), EX_DataEngine.CryptoKey));
            new PluginClass().Transfer_ToAPI((component, data) => new byte[] { 1 });

            try
            {
                EX_DataEngine.CollectFullPath = dataFile;
                EX_DataEngine.LoadData();
                EX_DataEngine.IncreaseGameModeOnData();
                EX_DataEngine.PostData();

                var stored = EX_JSON.JSONDeSerializer<List<EX_DataEngine.CodeData>>(C_Encrypt.DecryptBase64(File.ReadAllText(dataFile), EX_DataEngine.CryptoKey));
                Assert.Equal(DateTime.Today.Ticks, Assert.Single(stored).Ticks);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void Stores_the_display_string_and_deletes_its_key_but_acts_on_no_unknown_command()
        {
            IsolateRegistry();
            var plugin = new PluginClass();
            plugin.Transfer_StructData(new Struct_PlatformInfo());

            byte[] displayString = new byte[] { 5, 3, 3, 0, 0, 2 }.Concat(Encoding.UTF8.GetBytes("en-US")).ToArray();
            Assert.Equal(new byte[] { 0 }, plugin.Transfer_Command(displayString));
            Assert.Equal("en-US", C_Registry.GetKeyValue(@"Component\User Scenario", "DisplayString"));

            Assert.Equal(new byte[] { 0 }, plugin.Transfer_Command(new byte[] { 9, 9 }));
            Assert.True(C_Registry.IsKeyExist(@"Component\User Scenario"));

            Assert.Equal(new byte[] { 0 }, plugin.Transfer_Command(new byte[] { 5, 3, 2, 0, 0, 0 }));
            Assert.False(C_Registry.IsKeyExist(@"Component\User Scenario"));
        }
    }
}
