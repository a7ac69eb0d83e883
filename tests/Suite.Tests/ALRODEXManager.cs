extern alias ALRODEX_Manager;

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;
using Cfos = ALRODEX_Manager::cfos_obj;

namespace Suite.Tests
{
    // 035_ALRODEXManager, the LAN manager UI plug-in (ALRODEX Manager.dll). Its pages and plug-in class
    // are WPF and are read through, and so is what the page does with the throughput service's WebSocket
    // messages (UC_EntryInterface.Ws_OnMessage: its class is a WPF control, which does not load under Mono).
    // What runs here is the data beneath them: the older traffic-shaping service's global switches,
    // connection table, daily totals and program settings (the transport to its web server is a stand-in
    // that answers nothing, so its replies are put in the response field as the base class would, or
    // handed in through the stand-in's Reply).
    public class ALRODEXManager_Tests
    {
        private static void Respond(object cfosObject, string response)
        {
            typeof(Cfos.cfos).GetField("sResponseData", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(cfosObject, response);
            cfosObject.GetType().GetMethod("CheckResponse", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cfosObject, null);
        }

        [Fact]
        public void Global_switches_are_read_from_name_value_lines_by_their_whole_name()
        {
            var gset = new Cfos.cfos_gset();
            Respond(gset, "SHAPE = 1\navoid_loss = 1\nlatency = 2\nexpand_rwin=1\nfg_detect_x = 1\nstore_dns_names = 0");
            Assert.True(gset.shape);
            Assert.True(gset.avoid_loss);
            // Only "1" is on: latency 2 reads as off.
            Assert.False(gset.latency);
            // "expand_rwin=1" has no space after the name, so it is not the option's line.
            Assert.False(gset.expand_rwin);
            Assert.False(gset.fg_detect);
            Assert.False(gset.store_dns_names);
        }

        [Fact]
        public void User1_follows_the_shape_of_the_same_reply_when_the_user1_line_comes_first()
        {
            var sent = new List<string>();
            Cfos.cfos.Reply = sCommand => { sent.Add(sCommand); return sCommand.Contains("user1 1") ? "user1 = 1\nshape = 1" : "user1 = 0\nshape = 1"; };
            try
            {
                var gset = new Cfos.cfos_gset();
                Assert.True(gset.user1);
                Assert.Equal("spd?gset user1 1 -save", sent[sent.Count - 1]);
            }
            finally
            {
                Cfos.cfos.Reply = null;
            }
        }

        [Fact]
        public void Connection_table_sums_bytes_per_program_and_skips_short_or_unreadable_lines()
        {
            var transmission = new Cfos.cfos_transmission_data();
            Respond(transmission,
                "id proto dir program class a b tx rx c d\n" +
                "1 tcp out game.exe Games x y 12K 3M z w\n" +
                "2 udp out game.exe Other x y 500 1000 z w\n" +
                "3 tcp out web.exe Web x y 1.5K 10 z w\n" +
                "4 tcp out short.exe Web x y 1 2\n");
            var table = (Dictionary<string, Cfos.cfos_transmission_data.t_data>)typeof(Cfos.cfos_transmission_data)
                .GetField("dTransData_Modify", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(transmission);
            Assert.Equal(new[] { "game.exe" }, table.Keys);
            Assert.Equal("Games", table["game.exe"].type);
            Assert.Equal(12500L, table["game.exe"].tx);
            Assert.Equal(3001000L, table["game.exe"].rx);
        }

        [Fact]
        public void Program_settings_send_each_change_and_take_the_table_the_service_answers()
        {
            var sent = new List<string>();
            string table = "prio game.exe = Games 3 My Game\nuser_prio web.exe = Other 4 web.exe\r\n" +
                           "limit tx prog web.exe = 50000\nlimit rx prog web.exe = 20000\n" +
                           "block prog bad app.exe = 1\nblock prog ok.exe = 0\nprio broken.exe = Games x\n";
            Cfos.cfos.Reply = sCommand => { sent.Add(sCommand); return table; };
            try
            {
                var setting = new Cfos.cfos_setting();
                Assert.Equal(new[] { "spd?setting" }, sent);
                Assert.Equal(3, setting.c_get_priority_info("game.exe").iLevel);
                Assert.Equal("My Game", setting.c_get_priority_info("game.exe").sDesc);
                Assert.Equal(4, setting.dUserPriority["web.exe"].iLevel);
                Assert.Null(setting.c_get_priority_info("broken.exe"));
                // Limits are shown in thousands of bytes per second.
                Assert.Equal(50, setting.c_get_class_filter_info("web.exe").iTx);
                Assert.Equal(20, setting.c_get_class_filter_info("web.exe").iRx);
                Assert.Null(setting.c_get_class_filter_info("game.exe"));
                Assert.True(setting.c_get_block_filter_limit(Cfos.cfos.cType_PROG, "bad app.exe"));
                Assert.False(setting.c_get_block_filter_limit(Cfos.cfos.cType_PROG, "ok.exe"));

                setting.c_add_class_filter_limit(Cfos.cfos.cRX, Cfos.cfos.cType_PROG, "game.exe", 64000);
                setting.c_add_priority("Games", 1, "game.exe", "My Game");
                setting.c_remove_block_filter_limit(Cfos.cfos.cType_PROG, "bad app.exe");
                Assert.Equal(new[] { "spd?setting add_limit rx prog \"game.exe\" 64000 -save",
                                     "spd?setting add_prio Games 1 \"game.exe\" \"My Game\" -save",
                                     "spd?setting del_block prog \"bad app.exe\" -save" }, sent.GetRange(1, 3));

                // Nothing answers: the tables keep what the service last reported.
                Cfos.cfos.Reply = null;
                setting.c_remove_priority("game.exe");
                Assert.Equal(3, setting.c_get_priority_info("game.exe").iLevel);
            }
            finally
            {
                Cfos.cfos.Reply = null;
            }
        }

        [Fact]
        public void Daily_totals_come_from_todays_sections_of_the_monthly_log_in_the_working_folder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ALRODEXManager_Tests_" + Guid.NewGuid().ToString("N"));
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            Directory.CreateDirectory(Path.Combine(folder, "logs"));
            File.WriteAllLines(Path.Combine(folder, "logs", DateTime.Now.ToString("yyyy-MM") + ".ini"), new[]
            {
                "[programs 1999-01-01]", "old.exe=1 2",
                "[programs " + today + "]", "game.exe=100 200", "game.exe=7 7", "bad.exe=x 1", "=5 5",
                "[protocols " + today + "]", "tcp=3 4",
                "[totals " + today + "]", "all=103 204"
            });
            string working = Directory.GetCurrentDirectory();
            try
            {
                // No service key in the registry: the log is looked for in the working folder.
                Directory.SetCurrentDirectory(folder);
                var transmission = new Cfos.cfos_transmission_data();
                Assert.Equal(new[] { "game.exe" }, transmission.dTransProgramData.Keys);
                Assert.Equal(100L, transmission.dTransProgramData["game.exe"].tx);
                Assert.Equal(200L, transmission.dTransProgramData["game.exe"].rx);
                Assert.Equal(4L, transmission.dTransProtocolData["tcp"].rx);
                Assert.Equal("totals", transmission.dTransTotalData["all"].type);

                Directory.Delete(Path.Combine(folder, "logs"), true);
                Assert.False(transmission.refresh_transmission_all_data());
                Assert.Empty(transmission.dTransProgramData);
            }
            finally
            {
                Directory.SetCurrentDirectory(working);
                Directory.Delete(folder, true);
            }
        }
    }
}
