using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Overwolf_PELRAVEL_companion;
using Xunit;

namespace Suite.Tests
{
    // 073_UCGameHighlights, the "Game Highlights" UI plug-in (UC_Game Highlights.dll). Its pages, plug-in
    // class and DataCenter hold WPF types (and the page starts a WMI registry watcher), so under Mono
    // they are read through. What runs here is the companion's data the page lists:
    // OverwolfObj (library Overwolf_PELRAVEL_companion), on a registry root of its own under HKLM.
    public class UCGameHighlights_Tests
    {
        [Fact]
        public void The_match_list_named_in_the_registry_is_read_in_order_with_local_times_and_a_missing_one_reads_empty()
        {
            string root = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
            string file = Path.Combine(Path.GetTempPath(), "SuiteTests_" + Guid.NewGuid().ToString("N") + ".json");
            var start = new DateTime(2024, 5, 1, 9, 15, 0, DateTimeKind.Utc);
            long startMs = (long)(start - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            File.WriteAllText(file,
                "{\"21216\":{\"m1\":{\"match_id\":\"m1\",\"match_start_time\":\"\\/Date(" + startMs + ")\\/\",\"match_end_time\":\"\\/Date(" + (startMs + 600000) + ")\\/\"," +
                "\"match_video_infos\":[{\"path\":\"C:\\\\v\\\\1.mp4\",\"thumbnailPath\":\"C:\\\\v\\\\1.jpg\",\"time\":" + (startMs + 1000) + ",\"duration\":20000,\"videoType\":\"HIGHLIGHT\"," +
                "\"events\":[\"kill\"],\"rawEvents\":[{\"type\":\"kill\",\"time\":5000}]}]}," +
                "\"other\":{\"match_id\":\"other\",\"match_start_time\":\"\\/Date(" + startMs + ")\\/\",\"match_end_time\":\"\\/Date(" + startMs + ")\\/\",\"match_video_infos\":[]}}," +
                "\"5426\":{}}");
            try
            {
                var companion = new OverwolfObj(root);
                Assert.Empty(companion.dOverwolfGameMatchList);

                using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).CreateSubKey(root + @"\Component\Game Highlights\Service"))
                    key.SetValue("MatchList", file);
                companion.updateOverwolfGameMatchList();

                Assert.Equal(new[] { "21216", "5426" }, companion.dOverwolfGameMatchList.Keys.ToArray());
                Dictionary<string, OverwolfGameMatch> matches = companion.dOverwolfGameMatchList["21216"];
                Assert.Equal(new[] { "m1", "other" }, matches.Keys.ToArray());
                Assert.Equal(start.ToLocalTime(), matches["m1"].match_start_time);
                Assert.Equal(start.AddMinutes(10).ToLocalTime(), matches["m1"].match_end_time);
                OverwolfGameVideo video = Assert.Single(matches["m1"].match_video_infos);
                Assert.Equal(@"C:\v\1.mp4", video.path);
                Assert.Equal(startMs + 1000, video.time);
                Assert.Equal("HIGHLIGHT", video.videoType);
                Assert.Equal(5000, Assert.Single(video.rawEvents).time);

                File.Delete(file);
                companion.updateOverwolfGameMatchList();
                Assert.Empty(companion.dOverwolfGameMatchList);
            }
            finally
            {
                File.Delete(file);
                Registry.LocalMachine.DeleteSubKeyTree(root, false);
            }
        }
    }
}
