using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Xunit;
using API_NB_System_Info;
using CS_CommonAPI;

namespace Suite.Tests
{
    // 046_APIDynamic, the notebook "System Info" SDK plug-in (API_NB_System Info.dll). Created by name,
    // as the host's loader does (other plug-ins hold an API_Dynamic.PluginClass too).
    public class APISystemInfo_Tests
    {
        private static IPlugin_SDK NewPlugin()
        {
            return (IPlugin_SDK)Activator.CreateInstance(Type.GetType("API_Dynamic.PluginClass, API_NB_System Info", true));
        }

        private static byte[] Send(IPlugin_SDK plugin, string command)
        {
            return plugin.Transfer_Command(Encoding.UTF8.GetBytes(command));
        }

        [Fact]
        public void GetInfo_answers_the_model_and_firmware_the_start_read_and_the_suites_version()
        {
            const string bios = @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS";
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
            C_Registry.SetKeyValue(@"Component\SDK", "Version", "2.0.1.3", RegistryValueKind.String);
            Registry.SetValue(bios, "SystemProductName", "Book 15 A1M");
            Registry.SetValue(bios, "BIOSVersion", "E15A1IMS.10A");
            Registry.SetValue(bios, "ECFirmwareMajorRelease", 1, RegistryValueKind.DWord);
            Registry.SetValue(bios, "ECFirmwareMinorRelease", 7, RegistryValueKind.DWord);
            try
            {
                var plugin = NewPlugin();
                Assert.Equal(1005, plugin.MainEntry());

                JObject info = JObject.Parse(Encoding.UTF8.GetString(Send(plugin, "GetInfo")));
                Assert.Equal(new[] { "Book 15 A1M", "E15A1IMS.10A", "1.7", "2.0.1.3" },
                    new[] { "MarketingName", "BiosVersion", "EcVersion", "Common_SDK" }.Select(name => (string)info[name]));
                Assert.Equal(new byte[1], Send(plugin, "Unknown@1"));
                Assert.Equal(new byte[1], plugin.Transfer_Command(new byte[] { 5, 3, 1, 8, 7, 0, 0, 6 }.Concat(Encoding.UTF8.GetBytes("1.0.34.0")).ToArray()));
            }
            finally
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\BIOS", true))
                {
                    foreach (string name in new[] { "SystemProductName", "BIOSVersion", "ECFirmwareMajorRelease", "ECFirmwareMinorRelease" })
                        key.DeleteValue(name, false);
                }
                Registry.CurrentUser.DeleteSubKeyTree(C_Registry.RootPath, false);
            }
        }

        [Fact]
        public void Exports_the_report_and_zips_the_minidumps_when_asked_to()
        {
            string folder = Path.Combine(Path.GetTempPath(), "SuiteTests_" + Guid.NewGuid().ToString("N"));
            string dumps = Path.Combine(folder, "Minidump");
            Directory.CreateDirectory(dumps);
            File.WriteAllText(Path.Combine(dumps, "a.dmp"), "a");
            File.WriteAllText(Path.Combine(dumps, "b.dmp"), "b");
            object oldDir = Registry.GetValue(Cfunction.reg_path_CrashControl, Cfunction.reg_value_MinidumpDir, null);
            try
            {
                var plugin = NewPlugin();
                plugin.MainEntry();
                Assert.Equal("True", Encoding.UTF8.GetString(Send(plugin, "SetMinidumpFile@True")));
                Assert.Equal(3, Registry.GetValue(Cfunction.reg_path_CrashControl, Cfunction.reg_value_CrashDumpEnabled, 0));
                Registry.SetValue(Cfunction.reg_path_CrashControl, Cfunction.reg_value_MinidumpDir, dumps);

                string report = Path.Combine(folder, "report.txt");
                Assert.Equal("true", Encoding.UTF8.GetString(Send(plugin, "ExportInfo@" + report)));
                Assert.Contains("BIOS Version:", File.ReadAllText(report));
                Assert.Equal("2", Registry.GetValue(Cfunction.reg_path_FoundationService, "ExportInfoState", null));
                // 054 then hands on the store-app and panel sections, appended to the same file.
                Assert.Equal("true", Encoding.UTF8.GetString(Send(plugin, "ExportUWPInfo@" + report + "@UWP section")));
                Assert.EndsWith("UWP section", File.ReadAllText(report));
                using (var zip = Ionic.Zip.ZipFile.Read(Path.Combine(folder, "report.zip")))
                {
                    Assert.Equal(2, zip.Count);
                }

                Assert.Equal("False", Encoding.UTF8.GetString(Send(plugin, "SetMinidumpFile@False")));
                File.Delete(Path.Combine(folder, "report.zip"));
                Send(plugin, "ExportInfo@" + report);
                Assert.False(File.Exists(Path.Combine(folder, "report.zip")));
            }
            finally
            {
                Registry.SetValue(Cfunction.reg_path_CrashControl, Cfunction.reg_value_MinidumpDir, oldDir ?? "");
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void A_single_minidump_is_zipped_too()
        {
            string folder = Path.Combine(Path.GetTempPath(), "SuiteTests_" + Guid.NewGuid().ToString("N"));
            string dumps = Path.Combine(folder, "Minidump");
            Directory.CreateDirectory(dumps);
            File.WriteAllText(Path.Combine(dumps, "a.dmp"), "a");
            object oldDir = Registry.GetValue(Cfunction.reg_path_CrashControl, Cfunction.reg_value_MinidumpDir, null);
            var plugin = NewPlugin();
            plugin.MainEntry();
            try
            {
                Send(plugin, "SetMinidumpFile@True");
                Registry.SetValue(Cfunction.reg_path_CrashControl, Cfunction.reg_value_MinidumpDir, dumps);
                Assert.Equal("true", Encoding.UTF8.GetString(Send(plugin, "ExportInfo@" + Path.Combine(folder, "report.txt"))));
                using (var zip = Ionic.Zip.ZipFile.Read(Path.Combine(folder, "report.zip")))
                {
                    Assert.Equal(1, zip.Count);
                }
            }
            finally
            {
                Send(plugin, "SetMinidumpFile@False");
                Registry.SetValue(Cfunction.reg_path_CrashControl, Cfunction.reg_value_MinidumpDir, oldDir ?? "");
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void Call_centre_request_holds_the_report_as_valid_JSON_and_a_token_goes_once()
        {
            var ds = new DataSet { MarketingName = "Model \"X\" \\ 15" };
            string request = "{\"token\":\"t\",\"otherInfo\":\"" + Cfunction.exportInfo(false, ds) + "\"}";
            Assert.Contains("Model Name: Model \"X\" \\ 15", (string)JObject.Parse(request)["otherInfo"]);

            Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "SystemInfo_OldCRCValue", "sent-token");
            var plugin = NewPlugin();
            plugin.MainEntry();
            Assert.Equal("false", Encoding.UTF8.GetString(Send(plugin, "SendInfoToCallCenter@sent-token")));
        }

        [Fact]
        public void Call_centre_report_is_posted_and_its_token_kept_only_when_the_service_takes_it()
        {
            const string key = "HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB";
            Registry.SetValue(key, "SystemInfo_OldCRCValue", "old");
            var listener = new System.Net.HttpListener();
            int port = 47900 + new Random().Next(90);
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            try
            {
                var plugin = NewPlugin();
                plugin.Transfer_StructData(new Struct_PlatformInfo { WebSiteBaseUrl = $"http://127.0.0.1:{port}" });
                plugin.MainEntry();
                foreach (string answer in new[] { "ok", "busy" })
                {
                    var served = System.Threading.Tasks.Task.Run(() =>
                    {
                        var context = listener.GetContext();
                        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        byte[] reply = Encoding.UTF8.GetBytes(answer);
                        context.Response.OutputStream.Write(reply, 0, reply.Length);
                        context.Response.Close();
                        return context.Request.Url.AbsolutePath + " " + body;
                    });
                    string result = Encoding.UTF8.GetString(Send(plugin, "SendInfoToCallCenter@token-" + answer));
                    string[] request = served.Result.Split(' ');
                    Assert.Equal("/CallCenter", request[0]);
                    using (var gzip = new System.IO.Compression.GZipStream(new MemoryStream(Convert.FromBase64String(request[1])), System.IO.Compression.CompressionMode.Decompress))
                        Assert.Equal("token-" + answer, (string)JObject.Parse(new StreamReader(gzip).ReadToEnd())["token"]);
                    // 054 reads the reply as a boolean.
                    Assert.Equal(answer == "ok", Convert.ToBoolean(result));
                }
                Assert.Equal("token-ok", Registry.GetValue(key, "SystemInfo_OldCRCValue", null));
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
