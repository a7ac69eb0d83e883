using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using CS_CommonAPI;
using GalreLio;
using Microsoft.Win32;
using Xunit;
using Router = GalreLio.GalreLio;
using SSDP_Device = API_My_Device.GalreLio.SSDP_Device;

namespace Suite.Tests
{
    // 070_NorraNor, the router page plug-in (FENRAVIK Router.dll). Its dispatcher
    // (NorraNor_MainWindow.API_Query_Loading) and pages are WPF and are read through; these tests
    // run what the dispatcher hands its router library (GalreLio.GalreLio), against a router that
    // answers on a free loopback port, reached through 048's device list as the pages reach it.
    public class NorraNor_Tests : IDisposable
    {
        private readonly HttpListener router = new HttpListener();
        private readonly Queue<string> replies = new Queue<string>();
        private readonly List<string> requests = new List<string>();
        private readonly string address;
        private readonly RSACryptoServiceProvider routerKey = new RSACryptoServiceProvider(1024);

        public NorraNor_Tests()
        {
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            address = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            router.Prefixes.Add("http://" + address + "/");
            router.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            router.Close();
            Router.device_list.Remove("SN1");
            Registry.CurrentUser.DeleteSubKeyTree(C_Registry.RootPath, false);
        }

        // POSTs are commands: each is recorded and gets the next queued reply (a failure when none
        // is left). A GET asks for the router's public key (PEM, PKCS#1).
        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = router.GetContext(); } catch { return; }
                string reply = PublicKeyPem();
                if (context.Request.HttpMethod == "POST")
                {
                    lock (requests)
                    {
                        requests.Add(new StreamReader(context.Request.InputStream).ReadToEnd());
                        reply = replies.Count > 0 ? replies.Dequeue() : "{\"result\":255}";
                    }
                }
                byte[] data = Encoding.UTF8.GetBytes(reply);
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
        }

        private string PublicKeyPem()
        {
            RSAParameters key = routerKey.ExportParameters(false);
            byte[] der = Der(0x30, Der(0x02, Unsigned(key.Modulus)).Concat(Der(0x02, Unsigned(key.Exponent))).ToArray());
            return "-----BEGIN PUBLIC KEY-----\n" + Convert.ToBase64String(der) + "\n-----END PUBLIC KEY-----\n";
        }

        private static byte[] Unsigned(byte[] value)
        {
            return value[0] >= 0x80 ? new byte[] { 0 }.Concat(value).ToArray() : value;
        }

        private static byte[] Der(byte tag, byte[] content)
        {
            byte[] length = content.Length < 0x80 ? new[] { (byte)content.Length }
                : content.Length < 0x100 ? new byte[] { 0x81, (byte)content.Length }
                : new byte[] { 0x82, (byte)(content.Length >> 8), (byte)content.Length };
            return new[] { tag }.Concat(length).Concat(content).ToArray();
        }

        private Router Connect(bool autoLogin, params string[] reply)
        {
            foreach (string r in reply)
            {
                replies.Enqueue(r);
            }
            Router.device_list["SN1"] = new SSDP_Device { sn = "SN1", ip = address, available = true, u = "admin", p = "c2VjcmV0" };
            return new Router("SN1", autoLogin);
        }

        // The login page's sign-in, then the port forwarding page: its rules as its filler reads
        // them, and a new row (flag 1) sent as the page's save sends it.
        [Fact]
        public void Sign_in_reads_the_port_forwarding_page_and_adds_a_rule()
        {
            Router api = Connect(false,
                "{\"result\":0,\"token\":\"T1\"}",
                "{\"result\":0,\"enable\":true,\"rule\":[{\"id\":3,\"enable\":true,\"name\":\"web\",\"ip\":\"10.0.0.20\",\"protocol\":1,\"external_port\":8080,\"internal_port\":80,\"target\":\"ACCEPT\"}]}",
                "{\"result\":0,\"countdown\":3}");
            var form = new Dictionary<string, string> { { "username", "admin" }, { "password", "pw" }, { "timeout", "5" }, { "port", "80" }, { "useHttps", "0" }, { "leaseloginenable", "1" }, { "lang_idx", "0" } };

            Assert.Equal(Router.return_code.NO_ERROR, api.iapi_login(form).result);
            Assert.True(api.isLogin);
            Assert.StartsWith("{\"cmd\":\"login\",\"username\":\"admin\",\"password\":\"", requests[0]);
            Assert.Contains("\"lang_idx\":\"0\"", requests[0]);
            string sent = requests[0].Split(new[] { "\"password\":\"" }, StringSplitOptions.None)[1].Split('"')[0];
            Assert.Equal("pw", Encoding.UTF8.GetString(routerKey.Decrypt(Convert.FromBase64String(sent), false)));

            get_port_forwarding_obj page = api.iapi_get_portforwarding_rule();
            Assert.Equal("{\"cmd\":\"get_portforwarding\",\"token\":\"T1\"}", requests[1]);
            Assert.Equal(Router.return_code.NO_ERROR, page.result);
            port_forwarding_item_obj rule = Assert.Single(page.rule);
            Assert.Equal(new object[] { 3, true, "web", "10.0.0.20", 1, 8080, 80, "ACCEPT" },
                         new object[] { rule.id, rule.enable, rule.name, rule.ip, rule.protocol, rule.external_port, rule.internal_port, rule.target });

            default_result_obj added = api.iapi_set_portforwarding_rule_add(new port_forwarding_item_obj { enable = true, name = "game", ip = "10.0.0.30", protocol = 2 + 1, external_port = 3074, internal_port = 3075, target = "DROP" });
            Assert.Equal(3, added.countdown);
            Assert.StartsWith("{\"cmd\":\"add_portforwarding\",\"token\":\"T1\",", requests[2]);
            Assert.DoesNotContain("\"result\"", requests[2]);
            foreach (string field in new[] { "\"name\":\"game\"", "\"ip\":\"10.0.0.30\"", "\"protocol\":3", "\"external_port\":3074", "\"internal_port\":3075", "\"target\":\"DROP\"", "\"enable\":true" })
            {
                Assert.Contains(field, requests[2]);
            }
        }

        [Fact]
        public void Auto_login_takes_the_token_that_later_commands_carry()
        {
            Router api = Connect(true, "{\"result\":0,\"token\":\"T1\"}", "{\"result\":0,\"token\":\"T2\",\"mode\":2,\"wizard\":true,\"cpu\":[10,20]}");
            Assert.True(api.isLogin);

            status_result_obj status = api.cmd_get_status();
            Assert.Equal(Router.return_code.NO_ERROR, status.result);
            Assert.Equal(2, status.mode);
            Assert.True(status.wizard);
            Assert.Equal(new[] { 10, 20 }, status.cpu);
            Assert.Equal("{\"cmd\":\"login\",\"username\":\"admin\",\"password\":\"c2VjcmV0\"}", requests[0]);
            Assert.Equal("{\"cmd\":\"get_status\",\"token\":\"T1\"}", requests[1]);
        }

        [Fact]
        public void Refused_unreadable_or_missing_replies_fail_without_ending_the_session()
        {
            Router api = Connect(true, "{\"result\":0,\"token\":\"T1\"}", "{\"result\":2,\"token\":\"X\"}", "not json");
            Assert.Equal(Router.return_code.TOKEN_INVALID, api.iapi_get_wan_info().result);
            Assert.Equal(Router.return_code.API_ERROR, api.cmd_get_opmode().result);
            api.iapi_get_syslog_setting();
            Assert.Contains("\"token\":\"T1\"", requests[3]);

            router.Stop();
            Assert.Equal(Router.return_code.API_ERROR, api.cmd_get_devicestatus().result);
            Assert.True(api.isLogin);
        }

        // A command sent from a thread in another culture leaves that thread's culture as it was.
        [Fact]
        public void A_command_keeps_the_callers_culture()
        {
            Router api = Connect(true, "{\"result\":0,\"token\":\"T1\"}", "{\"result\":0}");
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                api.cmd_get_status();
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentCulture.Name);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void System_management_settings_go_as_their_own_fields()
        {
            Router api = Connect(true, "{\"result\":0,\"token\":\"T1\"}", "{\"result\":0}");
            api.iapi_set_system_management_setting("acc=root$$pass=p=w$$name=Home");
            Assert.Equal("{\"cmd\":\"set_system_management\",\"token\":\"T1\",\"acc\":\"root\",\"pass\":\"p=w\",\"name\":\"Home\"}", requests[1]);
        }

        [Fact]
        public void A_refused_login_with_a_countdown_locks_it_until_a_login_succeeds()
        {
            Router api = Connect(false, "{\"result\":2,\"countdown\":90}", "{\"result\":1}", "{\"result\":0,\"token\":\"T9\"}");
            var form = new Dictionary<string, string> { { "username", "admin" }, { "password", "pw" }, { "timeout", "5" } };

            api.iapi_login(form);
            Assert.InRange((api.getLoginLockDataReg().Value - DateTime.Now).TotalSeconds, 85, 90);
            Assert.Contains("\"timeout\":\"5\"", requests[0]);
            api.iapi_login(form);
            Assert.NotNull(api.getLoginLockDataReg());

            api.iapi_login(form);
            Assert.True(api.isLogin);
            Assert.Null(api.getLoginLockDataReg());
            Assert.Equal("SN1", C_Registry.GetKeyValue(@"Component\PELRAVEL Router", "LastestLogin"));
        }

        [Fact]
        public void A_login_changed_elsewhere_is_reported_once()
        {
            Router api = Connect(false);
            Assert.False(api.updateGalreLio("SN1"));
            Router.device_list["SN1"].p = "bmV3";
            Assert.True(api.updateGalreLio("SN1"));
            Assert.False(api.updateGalreLio("SN1"));
            Assert.False(api.updateGalreLio("SN2"));
        }

        [Fact]
        public void Network_tools_read_the_trace_state_and_the_ping_text()
        {
            Router api = Connect(true, "{\"result\":0,\"token\":\"T1\"}", "{\"result\":0,\"hop\":3}", "{\"result\":0,\"ping\":[]}");
            int result, hop;
            api.iapi_set_networktools_trace_route_action("router.test", true, out result, out hop);
            Assert.Equal(0, result);
            Assert.Equal(3, hop);
            Assert.Equal("{\"result\":0,\"ping\":[]}", api.iapi_set_networktools_ping(new set_ping_obj { ip = "router.test", count = 4 }));
            Assert.Contains("\"count\":4", requests[2]);
        }

        [Fact]
        public void Feature_flags_come_from_the_data_file_and_bad_text_keeps_them()
        {
            Router.UpdateFeatureFlagList("{\"GRAXE66\":[{\"fw\":105,\"phase2\":true,\"imda_count\":[\"SG\"]}]}");
            Router.UpdateFeatureFlagList("not json");
            Router.FeaturesFlagSwitch flags = Router.Features_Flag_List["GRAXE66"][0];
            Assert.Equal(105, flags.fw);
            Assert.True(flags.phase2);
            Assert.Equal(new[] { "SG" }, flags.imda_count);
            Router.Features_Flag_List = null;
        }
    }
}
