using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using API_My_Device;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;
using Router = API_My_Device.GalreLio;

namespace Suite.Tests
{
    // 048_APIMyDevice, the "My Device" SDK plug-in (API_My Device.dll). MainEntry is not run here, nor the
    // router scan (ScanSSDP) that it starts: the scan sends to the SSDP multicast address.
    public class APIMyDevice_Tests : IDisposable
    {
        private const string Key = @"Component\My Device";

        public APIMyDevice_Tests()
        {
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(C_Registry.RootPath, false);
        }

        // As 030's loader creates it: no API_Dynamic.PluginClass, then API_<Name with underscores>.PluginClass.
        private static IPlugin_SDK NewPlugin()
        {
            Assembly plugin = typeof(PluginClass).Assembly;
            Assert.Equal("API_My Device", plugin.GetName().Name);
            Assert.Null(plugin.CreateInstance("API_Dynamic.PluginClass"));
            return (IPlugin_SDK)plugin.CreateInstance("API_" + "My Device".Replace(" ", "_") + ".PluginClass");
        }

        private static byte[] Send(IPlugin_SDK plugin, byte code, string text = "")
        {
            return plugin.Transfer_Command(new byte[] { 0x00, code }.Concat(Encoding.UTF8.GetBytes(text)).ToArray());
        }

        private static string Decrypt(string text, string key)
        {
            Type crypt = typeof(PluginClass).Assembly.GetType("ALRODEX_Manager.StringEncryptDecrypt");
            return (string)crypt.GetMethod("Decrypt").Invoke(null, new object[] { text, key });
        }

        [Fact]
        public void Stores_the_account_and_user_settings_the_page_sends()
        {
            var plugin = NewPlugin();
            Assert.Equal(new byte[1], Send(plugin, 0x08, "token-1"));
            string token = C_Registry.GetKeyValue(Key, "token");
            Assert.NotEqual("token-1", token);
            // 037 reads it back with its Class_Login.Encyp (PelravelMemberCenterApi.Edit_Subscribe); Mono can't
            // load that class, so its key is written here.
            Assert.Equal("token-1", Decrypt(token, "MSIMFswDQYJKoZIhvcNAQEBBQADSgAwRwJAfeQ9mVCT548WSCVfwsMTcD+G4/s+ARR96otM8DGvxRfKpnxlIXTR0+8UNCRQDlOEXOmTTi11GkujTEewpI0/0QIDAQAB"));
            Send(plugin, 0x09);
            Assert.Equal("", C_Registry.GetKeyValue(Key, "token"));

            Send(plugin, 0x0A, "1");
            Assert.Equal(1, C_Registry.GetKeyIntValue(Key, "subscribe"));
            Send(plugin, 0x0A, "yes");
            Assert.Equal(0, C_Registry.GetKeyIntValue(Key, "subscribe"));
            Send(plugin, 0x0B);
            Assert.Equal(-1, C_Registry.GetKeyIntValue(Key, "subscribe"));

            Send(plugin, 0x1B, "2000/01/31");
            Assert.Equal("2000/01/31", C_Registry.GetKeyValue(Key, "Birthday"));
            Send(plugin, 0x1C);
            Assert.Equal("", C_Registry.GetKeyValue(Key, "Birthday"));

            Send(plugin, 0x1A, "90");
            Send(plugin, 0x1A, "ninety");
            Assert.Equal(90, C_Registry.GetKeyIntValue(Key, "Degree"));

            Send(plugin, 0x07, "RouterA,RouterB");
            Assert.Equal("RouterA,RouterB", C_Registry.GetKeyValue(@"Component\SDK", "IsSupport_Router"));
            Send(plugin, 0x21);
            Assert.Equal(1, C_Registry.GetKeyIntValue(Key, "UrlChange"));
        }

        [Fact]
        public void Five_errors_within_the_window_lock_the_page_until_cleared()
        {
            var plugin = NewPlugin();
            Send(plugin, 0x27);
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(new byte[] { 0 }, Send(plugin, 0x24));
            }
            Assert.Equal(new byte[] { 0 }, Send(plugin, 0x26));
            Assert.Equal(new byte[] { 1 }, Send(plugin, 0x24));
            Assert.Equal(new byte[] { 1 }, Send(plugin, 0x26));
            Assert.Equal(new byte[] { 1 }, Send(plugin, 0x24));
            // Minutes left of the lock: the timer counts the first one down as it starts.
            Assert.InRange(BitConverter.ToInt32(Send(plugin, 0x25), 0), 5, 6);

            Send(plugin, 0x27);
            Assert.Equal(new byte[] { 0 }, Send(plugin, 0x26));
            // The lock's six-minute timer thread is not stopped by clearing; end it here.
            ((Thread)typeof(PluginClass).Assembly.GetType("API_My_Device.C_Feedback")
                .GetField("Timer_Release", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Abort();
        }

        [Fact]
        public void A_new_error_window_counts_its_errors_from_zero()
        {
            var plugin = NewPlugin();
            Type feedback = typeof(PluginClass).Assembly.GetType("API_My_Device.C_Feedback");
            Send(plugin, 0x27);
            for (int i = 0; i < 4; i++)
            {
                Send(plugin, 0x24);
            }
            // The ten minutes run out: the window's timer thread is ended here and its last pass run at once.
            ((Thread)feedback.GetField("TenMin_CountDown", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Abort();
            feedback.GetField("iFirstTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 1);
            feedback.GetMethod("TenMinCountDown", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

            Assert.Equal(new byte[] { 0 }, Send(plugin, 0x24));
            Assert.Equal(new byte[] { 0 }, Send(plugin, 0x24));
            Assert.Equal(new byte[] { 0 }, Send(plugin, 0x26));
            Send(plugin, 0x27);
        }

        [Fact]
        public void Release_with_no_router_list_leaves_no_list_to_restore()
        {
            NewPlugin().Release();
            Assert.NotEqual(1, C_Registry.GetKeyIntValue(Key, "PowerOff"));
        }

        [Fact]
        public void Router_list_from_the_page_is_read_back_into_the_device_list()
        {
            Type crypt = typeof(PluginClass).Assembly.GetType("ALRODEX_Manager.StringEncryptDecrypt");
            string key = (string)typeof(Router).GetField("s_DeviceList_Key", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            string list = (string)crypt.GetMethod("Encrypt").Invoke(null, new object[]
            {
                "{\"SN1\":{\"available\":true,\"model\":\"R1\",\"ip\":\"10.0.0.2\",\"u\":\"admin\"}}", key
            });

            try
            {
                Send(NewPlugin(), 0x06, list);
                Router.UpdateFromMyDevicePlace();
                Assert.Equal("R1", Router.device_list["SN1"].model);
                Assert.Equal("admin", Router.device_list["SN1"].u);
            }
            finally
            {
                using (RegistryKey store = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\My Device", true))
                {
                    store?.DeleteValue("device_list", false);
                }
            }
        }

        [Fact]
        public void Takes_only_the_vendor_routers_with_a_valid_address_from_SSDP_replies()
        {
            var find = (EventHandler)Delegate.CreateDelegate(typeof(EventHandler),
                typeof(Router).GetMethod("FindDevice", BindingFlags.NonPublic | BindingFlags.Static));
            Router.device_list.Clear();
            find(SsdpResponse.Parse("HTTP/1.1 200 OK\r\nVendor: PELRAVEL\r\nSerialNumber: SN7\r\nModel: R7\r\nIP: 10.0.0.7\r\n\r\n"), null);
            find(SsdpResponse.Parse("HTTP/1.1 200 OK\r\nVendor: PELRAVEL\r\nSerialNumber: SN8\r\nIP: 10.0.0.256\r\n\r\n"), null);
            find(SsdpResponse.Parse("HTTP/1.1 200 OK\r\nVendor: Other\r\nSerialNumber: SN9\r\nIP: 10.0.0.9\r\n\r\n"), null);

            Assert.Equal(new[] { "SN7" }, Router.device_list.Keys.ToArray());
            Assert.True(Router.device_list["SN7"].available);
            Assert.Equal("R7", Router.device_list["SN7"].model);
            Assert.Null(SsdpResponse.Parse("garbage"));
        }
    }
}
