using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;
using PELRAVEL.CentralServer;
using Xunit;
using DataCenter = PELRAVEL.CentralServer.DataCenter;
using Define_BaseData = API_Support.Define_BaseData;
using Enum_DefineTypeID = API_Support.Enum_DefineTypeID;

namespace Suite.Tests
{
    /// <summary>
    /// The central server as its start leaves it, on a registry root of its own: its platform data,
    /// log, router and plug-in loader (C_DynLoad_SDK). The loader looks for
    /// "&lt;its folder&gt;&lt;Name&gt;\&lt;file&gt;", so Install copies a built plug-in that the test project
    /// references into such a folder beside the test assembly (MONO_IOMAP=all, as .ci/run sets it,
    /// maps the backslash; the test host's base folder has no closing separator).
    /// </summary>
    public abstract class CentralServerTests : IDisposable
    {
        private readonly List<string> Folders = new List<string>();

        protected CentralServerTests(string LogName)
        {
            NewRegistryRoot();
            C_Features.IsRelease = false;
            DataCenter.PlatformInfo = new Struct_PlatformInfo
            {
                Path_Root = DataCenter.Path_SDK_Root,
                Path_Log = Path.Combine(Path.GetTempPath(), "SuiteTests_" + LogName) + "/",
                PackageData = new PackageDataV1 { DefinePackage = new List<PackageDetailV1>() }
            };
            DataCenter._BaseData = null;
            DataCenter.ProcessReady = false;
            C_Log.Init(DataCenter.PlatformInfo.Path_Log, "", "CentralServer");
            DataCenter.IPlugin_Engine_Index = -1;
            DataCenter.DynamicLoading = new C_DynLoad_SDK();
        }

        public virtual void Dispose()
        {
            foreach (string folder in Folders)
                Directory.Delete(folder, true);
            Registry.CurrentUser.DeleteSubKeyTree(C_Registry.RootPath, false);
        }

        /// <summary>The built plug-in in the folder the loader searches for Name, with a version installed.</summary>
        protected void Install(string Name, string FileName)
        {
            string folder = DataCenter.Path_SDK_Root + Name;
            Directory.CreateDirectory(folder);
            Folders.Add(folder);
            File.Copy(Path.Combine(DataCenter.Path_SDK_Root, FileName), Path.Combine(folder, FileName), true);
            C_Registry.SetKeyValue(@"Component\" + Name, "Version", "1.0.0.0", RegistryValueKind.String);
        }

        protected static API_Support.Define_ID Define(string Name, int ID, int Priority, params Enum_DefineTypeID[] TypeID)
        {
            return new API_Support.Define_ID { Name = Name, ID = new List<int> { ID }, Priority = Priority, TypeID = TypeID };
        }

        /// <summary>The base data's component list, then the loader's start on it.</summary>
        protected static void Load(params API_Support.Define_ID[] List_API)
        {
            DataCenter._BaseData = new EX_BaseData();
            DataCenter._BaseData._DefineData = new Define_BaseData { List_API = List_API.ToList() };
            DataCenter.DynamicLoading.Init(DataCenter.PlatformInfo, C_Features.DataResponse);
            DataCenter.DynamicLoading.ParseComponent();
        }

        private static void NewRegistryRoot()
        {
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
        }

        /// <summary>A fresh registry root and an SDK plug-in given the HID hardware IDs in its platform data, as the server gives them.</summary>
        internal static T NewPlugin<T>(params string[] HardwareIDs) where T : IPlugin_SDK, new()
        {
            NewRegistryRoot();
            var plugin = new T();
            plugin.Transfer_StructData(new Struct_PlatformInfo { HIDInfo = HardwareIDs.Select(id => new Struct_DriverInfo { HardwareID = id }).ToList() });
            return plugin;
        }
    }

    /// <summary>The central server's command router (C_Features.DataResponse) and SDK plug-in loader.</summary>
    public class PELRAVELCentralServer_Tests : CentralServerTests
    {
        private const int GamingModeID = 1003;
        private const int SupportID = 1010;
        private static readonly byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        private static readonly byte[] CMD_Store_Data_Get = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x02, 0x01, 0x01 };

        public PELRAVELCentralServer_Tests() : base("CentralServer")
        {
        }

        public override void Dispose()
        {
            C_Server.Stop();
            base.Dispose();
        }

        private static byte[] Send(int DestID, byte[] Data)
        {
            return C_Features.DataResponse(new Struct_RequestData { SourceID = 1, DestID = DestID, Data = Data });
        }

        /// <summary>Gaming Mode (087) and Support (065) installed; two more defined but not installed.</summary>
        private void LoadComponents()
        {
            Install("Gaming Mode", "API_Gaming Mode.dll");
            Install("Support", "API_Support.dll");
            Load(Define("Gaming Mode", GamingModeID, 1, Enum_DefineTypeID.Active, Enum_DefineTypeID.Active),
                Define("Not Installed", 1020, 3, Enum_DefineTypeID.Passive, Enum_DefineTypeID.Passive),
                Define("Registered Only", 1030, 0, Enum_DefineTypeID.All, Enum_DefineTypeID.Passive),
                Define("Support", SupportID, 2, Enum_DefineTypeID.Active, Enum_DefineTypeID.Active));
        }

        /// <summary>A listener on a local port, set as the cloud that EX_DataEngine posts to.</summary>
        private static System.Net.HttpListener ListenAsCloud()
        {
            var listener = new System.Net.HttpListener();
            int port = 47600 + new Random().Next(300);
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            EX_DataEngine.Cloud_URL = $"http://127.0.0.1:{port}/";
            return listener;
        }

        [Fact]
        public void Switches_data_collection_off_and_on_and_records_it()
        {
            Assert.Equal(new byte[] { 0x01 }, Send(9999, new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0xF2 }));
            Assert.False(DataCenter.SwitchCollectData);
            Assert.Equal(2, C_Registry.GetKeyIntValue(@"Component\SDK", "IsCollectData"));

            Assert.Equal(new byte[] { 0x01 }, Send(9999, new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0xF1 }));
            Assert.True(DataCenter.SwitchCollectData);
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\SDK", "IsCollectData"));
        }

        [Fact]
        public void Loads_the_installed_plugins_in_priority_order_and_registers_the_rest()
        {
            LoadComponents();

            List<Struct_IPlugin_SDK> loaded = DataCenter.DynamicLoading.List_IPlugin_SDK;
            Assert.Equal(new[] { "Not Installed", "Support", "Gaming Mode", "Registered Only" }, loaded.Select(x => x.ComponentName));

            // Gaming Mode's MainEntry answers 1003; Support's answers 1 once the server's "Kernel"
            // handler has given it the base data.
            Struct_IPlugin_SDK gaming = loaded.Single(x => x.ComponentName == "Gaming Mode");
            Assert.Equal(1003, gaming.Initialized);
            Assert.NotNull(gaming._IPlugin);
            Assert.Equal(1, loaded.Single(x => x.ComponentName == "Support").Initialized);
            Assert.Equal(GamingModeID, C_Registry.GetKeyIntValue(@"Component\Gaming Mode", "ID"));
            Assert.Equal(1003, C_Registry.GetKeyIntValue(@"Component\Gaming Mode", "Initialized"));

            // Without an installed version nothing is loaded; an "All" component is only registered.
            Assert.Null(loaded.Single(x => x.ComponentName == "Not Installed")._IPlugin);
            Assert.Equal(-1, C_Registry.GetKeyIntValue(@"Component\Not Installed", "ID"));
            Assert.Null(loaded.Single(x => x.ComponentName == "Registered Only")._IPlugin);
            Assert.Equal(1030, C_Registry.GetKeyIntValue(@"Component\Registered Only", "ID"));
            Assert.Equal(new[] { "Support", "Gaming Mode", "Registered Only" }, DataCenter.PlatformInfo.ModuleInfo.Select(x => x.Component));
        }

        [Fact]
        public void A_UI_command_sent_through_the_client_reaches_the_plugin_it_is_addressed_to()
        {
            LoadComponents();
            Environment.SetEnvironmentVariable("CS_COMMONAPI_PORT", "47611");
            C_Server.Start(C_Features.DataResponse);

            byte[] reply = C_Client.SendData(GamingModeID, CMD_SendUWP_Version.Concat(Encoding.UTF8.GetBytes("1.2.3")).ToArray());
            Assert.Equal("1", Encoding.ASCII.GetString(reply));
            Assert.Equal("[]", Encoding.UTF8.GetString(C_Client.SendData(SupportID, CMD_Store_Data_Get)));
        }

        [Fact]
        public void A_command_for_an_unknown_plugin_or_after_release_gets_an_empty_reply()
        {
            Assert.Empty(Send(1050, CMD_SendUWP_Version));

            C_Features.IsRelease = true;
            Assert.Empty(Send(9999, new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0xF2 }));
            Assert.Equal(-1, C_Registry.GetKeyIntValue(@"Component\SDK", "IsCollectData"));
        }

        [Fact]
        public void A_removed_module_is_forgotten_and_queued_for_uninstall_at_the_next_start()
        {
            C_Registry.SetKeyValue(@"Component\Gaming Mode", "Version", "1.0.0.0", RegistryValueKind.String);
            C_Registry.SetKeyValue(@"Component\SDK", "AutoRemoveModules", new[] { "Old" }, RegistryValueKind.MultiString);
            byte[] command = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x01 };
            DataCenter.ProcessReady = true;

            Assert.Equal(new byte[] { 0x01 }, Send(9999, command.Concat(Encoding.UTF8.GetBytes("Gaming Mode")).ToArray()));
            Assert.False(C_Registry.IsKeyExist(@"Component\Gaming Mode"));
            Assert.Equal(new[] { "Old", "Gaming Mode" }, C_Registry.GetKeyMultiValue(@"Component\SDK", "AutoRemoveModules"));

            // A module that is not registered is not queued.
            Send(9999, command.Concat(Encoding.UTF8.GetBytes("Unknown")).ToArray());
            Assert.Equal(2, C_Registry.GetKeyMultiValue(@"Component\SDK", "AutoRemoveModules").Length);
        }

        [Fact]
        public void Gaming_modes_key_delete_drops_the_tree_it_names()
        {
            C_Registry.SetKeyValue(@"Component\Gaming Mode\GameData", "Enabled", 1, RegistryValueKind.DWord);
            DataCenter.ProcessReady = true;
            byte[] command = { 0x79, 0x48, 0x65, 0x48, 0x11, 0x24, 0x04, 0x67 };
            Assert.Equal(new byte[] { 0x01 }, Send(9999, command.Concat(Encoding.UTF8.GetBytes(",Component\\Gaming Mode")).ToArray()));
            Assert.False(C_Registry.IsKeyExist(@"Component\Gaming Mode"));
            Assert.True(C_Registry.IsKeyExist(""));
        }

        [Fact]
        public void The_cpu_lock_and_hmi_brightness_are_kept_where_their_pages_read_them()
        {
            DataCenter.ProcessReady = true;
            Assert.Equal(new byte[] { 0x01 }, Send(9999, new byte[] { 5, 5, 5, 5, 5, 0x55, 0x44, 0x0C, 2 }));
            Assert.Equal(2, C_Registry.GetKeyIntValue(@"Component\Engine\Lock", "CPU"));

            // No gaming-gear plug-in is loaded to set the panel: the value is kept, nothing answers.
            Assert.Empty(Send(9999, new byte[] { 5, 3, 1, 8, 1, 0, 4, 3, 70 }));
            Assert.Equal(70, C_Registry.GetKeyIntValue("CC_Engine", "HMIBrightness"));
        }

        [Fact]
        public void User_scenario_usage_upload_is_posted_as_code_data_and_acknowledged()
        {
            // 034's upload (C_Main.cs): the records as JSON after 05 03 01 08 00 00 08 02, sent to "Kernel".
            byte[] command = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x02 };
            const string records = "[{\"Date\":\"20261212\",\"Ticks\":1,\"Code\":\"A\",\"Data\":\"1\"}]";
            DataCenter.ProcessReady = true;

            var listener = ListenAsCloud();
            try
            {
                var received = System.Threading.Tasks.Task.Run(() =>
                {
                    var context = listener.GetContext();
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    context.Response.Close();
                    return body;
                });
                Assert.Equal(new byte[] { 0x01 }, Send(9999, command.Concat(Encoding.UTF8.GetBytes(records)).ToArray()));
                Assert.Equal(records, received.Result);

                // No cloud answers: 034 keeps its records.
                EX_DataEngine.Cloud_URL = "";
                Assert.Equal(new byte[] { 0x02 }, Send(9999, command.Concat(Encoding.UTF8.GetBytes(records)).ToArray()));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void Uploading_past_action_days_keeps_todays_counts_in_the_file()
        {
            // ActionData.dat (encrypted, as CollectAction writes it) holds yesterday's and today's
            // counts; only yesterday is uploaded.
            string today = DateTime.Now.ToString("yyyyMMdd"), yesterday = DateTime.Now.AddDays(-1).ToString("yyyyMMdd");
            DataCenter.PlatformInfo.Path_Data = DataCenter.PlatformInfo.Path_Log;
            Directory.CreateDirectory(DataCenter.PlatformInfo.Path_Data);
            File.WriteAllText(DataCenter.PlatformInfo.Path_Data + "ActionData.dat", C_Encrypt.EncryptBase64("{\"ActionDatas\":[" +
                "{\"Date\":\"" + yesterday + "\",\"Ticks\":1,\"Actions\":[\"A\"],\"Datas\":[1]}," +
                "{\"Date\":\"" + today + "\",\"Ticks\":2,\"Actions\":[\"B\"],\"Datas\":[3]}]}", DataCenter.CryptoKey));

            var listener = ListenAsCloud();
            try
            {
                var answered = System.Threading.Tasks.Task.Run(() => listener.GetContext().Response.Close());
                EX_DataEngine.Post_ActionData();
                answered.Wait();
            }
            finally
            {
                listener.Stop();
            }

            string kept = C_Encrypt.DecryptBase64(File.ReadAllText(DataCenter.PlatformInfo.Path_Data + "ActionData.dat"), DataCenter.CryptoKey);
            var days = EX_JSON.JSONDeSerializer<EX_DataEngine.Azure_ActionData>(kept).ActionDatas;
            Assert.Equal(new[] { today }, days.Select(x => x.Date));
            Assert.Equal(new[] { 3 }, days[0].Datas);
        }

        [Fact]
        public void The_sdk_auto_update_runs_no_setup_from_outside_the_ui_package_folder()
        {
            // A setup file in a plain folder; the server copies what it runs to "%Temp%\PELRAVEL Center SDK.exe".
            string folder = Path.Combine(DataCenter.PlatformInfo.Path_Log, "Update"), temp = Path.Combine(folder, "Temp");
            Directory.CreateDirectory(temp);
            File.WriteAllText(Path.Combine(folder, "setup.exe"), "setup");
            string oldTemp = Environment.GetEnvironmentVariable("Temp");
            Environment.SetEnvironmentVariable("Temp", temp);
            DataCenter.IsHasRunAutoUpdateSDK = false;
            try
            {
                byte[] command = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0xFF, 0xFF, 0xFC };
                byte[] reply = Send(9999, command.Concat(Encoding.UTF8.GetBytes(Path.Combine(folder, "setup.exe") + ",/VERYSILENT")).ToArray());
                Assert.NotEqual(new byte[] { 0x01 }, reply);
                Assert.False(File.Exists(Path.Combine(temp, "PELRAVEL Center SDK.exe")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("Temp", oldTemp);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void Counting_an_action_keeps_the_earlier_days_stored_in_the_file()
        {
            // ActionData.dat as CollectAction writes it, encrypted, holding yesterday's count.
            DateTime yesterday = DateTime.Today.AddDays(-1);
            DataCenter.PlatformInfo.Path_Data = DataCenter.PlatformInfo.Path_Log;
            Directory.CreateDirectory(DataCenter.PlatformInfo.Path_Data);
            File.WriteAllText(DataCenter.PlatformInfo.Path_Data + "ActionData.dat", C_Encrypt.EncryptBase64("{\"ActionDatas\":[" +
                "{\"Date\":\"" + yesterday.ToString("yyyyMMdd") + "\",\"Ticks\":" + yesterday.Ticks + ",\"Actions\":[\"A\"],\"Datas\":[2]}]}", DataCenter.CryptoKey));

            EX_DataEngine.CollectAction("B");

            string kept = C_Encrypt.DecryptBase64(File.ReadAllText(DataCenter.PlatformInfo.Path_Data + "ActionData.dat"), DataCenter.CryptoKey);
            var days = EX_JSON.JSONDeSerializer<EX_DataEngine.Azure_ActionData>(kept).ActionDatas;
            Assert.Equal(new[] { yesterday.ToString("yyyyMMdd"), DateTime.Now.ToString("yyyyMMdd") }, days.Select(x => x.Date));
            Assert.Equal(new[] { 2 }, days[0].Datas);
        }
    }
}
