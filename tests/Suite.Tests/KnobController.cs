extern alias KnobController;

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using CS_CommonAPI;
using KnobController::KnobController;
using Microsoft.Win32;
using Xunit;
using DataCenter = KnobController::KnobController.DataCenter;
using Class_Log = KnobController::Class_API.Class_Log;

namespace Suite.Tests
{
    // The app's start, its settings window and the knob's screen and buttons (vendor DLL) are WPF
    // or Windows-only: read through. Its registry is HKLM as the program uses it (paths under
    // WOW6432Node on a 64-bit OS), cleaned up after each test.
    public class KnobController_Tests
    {
        public KnobController_Tests()
        {
            // As the program's start does before anything logs.
            Class_Log.Class_Log_Init(DataCenter.Path_Log);
        }

        private static void Invoke(Type type, string Method)
        {
            type.GetMethod(Method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        [Fact]
        public void Engine_readings_reach_the_hardware_monitor_and_memory_release_reports_the_freed_MB()
        {
            Environment.SetEnvironmentVariable("CS_COMMONAPI_PORT", "47681");
            C_Server.Start(request =>
            {
                if (request.DestID != 9999) return null;
                if (request.Data[4] == 1)
                    return Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(new Struct_CC_Engine { MBSupport = 3, CPUusage = new float[] { 37 }, CurFreqency = 4700, CurFanSpeed = new float[] { 1200, 2400 }, TemperatureValue = new int[] { 55 }, DRAMFrequency = 3200 }));
                if (request.Data[4] == 2)
                    return Encoding.UTF8.GetBytes("[{\"Usage\":80,\"Temp_C\":66,\"Clock_Cur\":1900,\"FanCounts\":1,\"FanRPMs\":[1500],\"FanDutys\":[45]}]");
                return Encoding.UTF8.GetBytes("512.5");
            });
            try
            {
                Invoke(typeof(HWMonitor), "GetHWMonitor_CPU");
                Invoke(typeof(HWMonitor), "GetHWMonitor_VGA");
                Assert.Equal(55, HWMonitor.CPU_Temp);
                Assert.Equal(4700.0, HWMonitor.CPU_Freq);
                Assert.Equal(2400f, HWMonitor.PUMP_Fan);
                Assert.Equal(3200f, HWMonitor.Memory_Freq);
                Assert.Equal(80, HWMonitor.GPU_Usage);
                Assert.Equal(1500, HWMonitor.GPU_Fan);
                Assert.Equal(512.5f, FreeUpMemory.FreeMemory());
            }
            finally
            {
                C_Server.Stop();
            }
        }

        [Fact]
        public void Installed_Steam_and_Uplay_games_are_listed_with_their_launch_links()
        {
            const string Steam = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\Steam App 570";
            const string Uplay = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Uplay Install 635";
            try
            {
                foreach (string key in new[] { Steam, Uplay })
                {
                    CRegistry.SetKeyValue(key, "DisplayName", key.EndsWith("570") ? "Dota 2" : "Anno", RegistryValueKind.String);
                    CRegistry.SetKeyValue(key, "DisplayIcon", @"C:\Games\game.ico", RegistryValueKind.String);
                    CRegistry.SetKeyValue(key, "InstallLocation", @"C:\Games", RegistryValueKind.String);
                }

                Assert.Equal(1001, new GameDatas().Parse_GameData());

                // Mono hands key names back in lower case ("steam app 570"), so only the link's
                // scheme and the game's number are checked.
                string steam = CRegistry.GetKeyValue(DataCenter.Path_Reg_KC013, "SteamData");
                Assert.Contains("\"Execution\":\"steam://rungameid/", steam);
                Assert.Contains("570\"", steam);
                Assert.Contains("\"InstallLocation\":\"C:\\\\Games\\\\\"", steam);
                // The icon file can't be read, so the store's own image stands in.
                Assert.Contains("Steam.jpg", steam);
                Assert.Contains("uplay://launch/", CRegistry.GetKeyValue(DataCenter.Path_Reg_KC013, "UPlayData"));
                Assert.Contains("635/0", CRegistry.GetKeyValue(DataCenter.Path_Reg_KC013, "UPlayData"));
                Assert.Equal(2, CRegistry.GetKeyIntValue(DataCenter.Path_Reg_KC013, "RescanGameData"));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(Steam, false);
                Registry.LocalMachine.DeleteSubKeyTree(Uplay, false);
                Registry.LocalMachine.DeleteSubKeyTree(DataCenter.Path_Reg_KnobController, false);
            }
        }

        [Fact]
        public void Settings_saved_to_the_profile_are_restored_with_the_uploads_marked_done()
        {
            try
            {
                Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "S3Animation", 1, RegistryValueKind.DWord);
                Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "MacroKeyPath2", "{\"DisplayName\":\"Notepad\"}", RegistryValueKind.String);
                Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Animation_UploadAnimationUser", 0, RegistryValueKind.DWord);
                Assert.True(Class_Profile.SaveProfile());

                Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "S3Animation", 0, RegistryValueKind.DWord);
                Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "MacroKeyPath2", "", RegistryValueKind.String);
                Assert.True(Class_Profile.LoadProfile());

                Assert.Equal(1, Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "S3Animation"));
                Assert.Equal("{\"DisplayName\":\"Notepad\"}", Common_API.GetRegKey_String(DataCenter.Path_Reg_KC013, "MacroKeyPath2"));
                Assert.Equal(2, Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "Animation_UploadAnimationUser"));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(DataCenter.Path_Reg_KnobController, false);
                File.Delete(DataCenter.Path_Profille);
            }
        }

        [Fact]
        public void Countdown_runs_down_holds_while_paused_and_then_rings()
        {
            var timer = new Class_KC013_Control().countDownTimer;
            timer.Start(0, 0, 1);
            Assert.False(timer.isAlarm);
            timer.Pause();
            TimeSpan left = timer.CountingTime;
            Thread.Sleep(300);
            Assert.Equal(left, timer.CountingTime);
            timer.Continue();
            Thread.Sleep(1100);
            Assert.True(timer.isAlarm);
            Assert.Equal(TimeSpan.Zero, timer.CountingTime);
            timer.Stop();
            Assert.False(timer.isAlarm);
        }

        [Fact]
        public void The_weather_reply_gives_the_screen_its_sky_and_temperatures_in_Celsius()
        {
            Assert.True(Class_Weather.SetWeather("{\"weather\":[{\"id\":\"500\",\"icon\":\"10d\"}],\"main\":{\"temp\":295.15,\"temp_min\":290.15,\"temp_max\":300.15}}"));
            Assert.Equal("Rain", Class_Weather.Weather_Current.iconDescription);
            Assert.Equal(22, Class_Weather.Temputer_Current.temp, 3);
            Assert.Equal(27, Class_Weather.Temputer_Current.temp_max, 3);
            // A reply without the readings (e.g. an error) leaves the last weather.
            Assert.False(Class_Weather.SetWeather("{\"cod\":401}"));
            Assert.Equal("Rain", Class_Weather.Weather_Current.iconDescription);
        }

        [Fact]
        public void The_users_pictures_become_baseline_frames_of_the_screens_size()
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(CorpImageLogic.CorpImage).Assembly.Location), "animation", "animation_User");
            Directory.CreateDirectory(folder);
            using (var image = new Bitmap(60, 30))
            {
                image.Save(Path.Combine(folder, "0001.jpg"), ImageFormat.Jpeg);
            }
            new CorpImageLogic.CorpImage().JpegFormatToBaseline().Wait();

            using (var image = Image.FromFile(Path.Combine(folder, "0001.jpg")))
            {
                Assert.Equal(new Size(240, 240), image.Size);
                Assert.Equal(ImageFormat.Jpeg.Guid, image.RawFormat.Guid);
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void The_monitor_rows_of_the_online_data_stop_before_the_next_section()
        {
            string folder = Path.Combine(Path.GetTempPath(), "KnobOnlineData") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Path.Combine(folder, "Data"));
            try
            {
                Common_API.SetRegKey(DataCenter.Path_Reg_SDK, "WorkDir", folder, RegistryValueKind.String);
                // The program skips the file's first 7 characters and decrypts the rest.
                File.WriteAllText(Path.Combine(folder, "Data", "OSDControl Online Data.dat"), "Version" + C_Encrypt.EncryptBase64(
                    "[Ti5]\r\n0x30|Optix MPG27C|F|0|02030405061118191A|000102|T|F|1|F|F|F|T|F\r\n[Other]\r\n0x40|Other|F|0|02|00|T|F|1|F|F|F|T|F", 232345599.ToString("X")));

                new Class_KC013.MainMenu().GetOnlineData();

                Assert.Equal(new[] { "0x30|Optix MPG27C|F|0|02030405061118191A|000102|T|F|1|F|F|F|T|F" }, Class_KC013.List_OSDControl_OnlineData);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(DataCenter.Path_Reg_SDK, false);
                Directory.Delete(folder, true);
            }
        }
    }
}
