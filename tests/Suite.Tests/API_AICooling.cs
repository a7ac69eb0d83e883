using System.Collections.Generic;
using System.Linq;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;
using ServerData = PELRAVEL.CentralServer.DataCenter;

namespace Suite.Tests
{
    /// <summary>
    /// The AI Cooling back end (API_AI Cooling.dll), loaded by the central server and sent 015's
    /// six-byte commands through its router.
    /// </summary>
    public class API_AICooling_Tests : SdkBackendTests
    {
        private const string Setting = @"Setting\GPU Sync Fan";

        public API_AICooling_Tests() : base("AI Cooling", false)
        {
            ServerData.PlatformInfo.CurUser = "tester";
        }

        public override void Dispose()
        {
            Send(Page(0));
            base.Dispose();
        }

        private static byte[] Page(byte Code, string Text = "")
        {
            return Command(new byte[] { 0x05, 0x03, 0x02, 0x00, 0x00, Code }, Text);
        }

        [Fact]
        public void The_pages_settings_land_under_its_key_and_delete_removes_them()
        {
            Assert.Equal(1, Initialized);
            Assert.Equal(new byte[] { 0x01 }, Send(Page(1, "Mode,Manual")));
            Assert.Equal("Manual", C_Registry.GetKeyValue(Setting, "Mode"));
            // The plug-in class sends its default mode with two zero bytes before the text.
            Send(Page(1, "\0\0Mode,Silent"));
            Assert.Equal("Silent", C_Registry.GetKeyValue(Setting, "Mode"));

            Send(Page(5, "Block2,1"));
            Send(Page(2, "2,FanGroupTitle,Front"));
            Send(Page(2, "2,FanGroup,0;3;"));
            Send(Page(3, "2,Level_1_T,60"));
            Send(Page(4, "2,Level_1_D,45"));
            Assert.Equal(1, C_Registry.GetKeyIntValue(Setting, "Block2"));
            Assert.Equal("Front", C_Registry.GetKeyValue(Setting + @"\Block2", "FanGroupTitle"));
            Assert.Equal("0;3;", C_Registry.GetKeyValue(Setting + @"\Block2", "FanGroup"));
            Assert.Equal(60, C_Registry.GetKeyIntValue(Setting + @"\Block2\CPU", "Level_1_T"));
            Assert.Equal(45, C_Registry.GetKeyIntValue(Setting + @"\Block2\GPU", "Level_1_D"));
            Assert.Equal(new byte[] { 0x00 }, Send(Page(3, "2,Level_1_T,hot")));

            // With the sync on, the delete hands the fans back to the engine, as switching it off does.
            var sent = new List<byte[]>();
            API_AI_Cooling.DataCenter.Transfer_ToAPI = (Name, Data) => { lock (sent) { sent.Add(Data); } return new byte[0]; };
            Send(Page(5, "Control,1"));
            Assert.Equal(new byte[] { 0x01 }, Send(Page(0)));
            Assert.False(C_Registry.IsKeyExist(Setting));
            lock (sent)
            {
                Assert.Contains(sent, x => x.SequenceEqual(API_AI_Cooling.DataCenter.CMD_CoolingWizardUpdate));
            }
        }

        [Fact]
        public void Saved_profiles_are_kept_per_user_and_the_current_one_sets_switch_and_mode()
        {
            string json = "{\"Profile\":1,\"Content\":[" +
                "{\"Mode\":0,\"Enabled\":1,\"SYSFan\":[1,0,0,0,0,0,0,0,0,0],\"CPU_Level_T\":[85,95,100],\"CPU_Level_D\":[25,35,50],\"GPU_Level_T\":[60,70,75],\"GPU_Level_D\":[30,50,65]}," +
                "{\"Mode\":2,\"Enabled\":0,\"SYSFan\":[0,1,0,0,0,0,0,0,0,0],\"CPU_Level_T\":[85,95,100],\"CPU_Level_D\":[25,35,50],\"GPU_Level_T\":[60,70,75],\"GPU_Level_D\":[30,50,65]}]}";
            Assert.Equal(new byte[] { 0x00 }, Send(Page(8)));

            Send(Page(6, json));
            Assert.Equal(json, C_Registry.GetKeyValue(@"Component\AI Cooling\Data", "tester"));

            Assert.Equal(new byte[] { 0x01 }, Send(Page(8)));
            Assert.Equal("Manual", C_Registry.GetKeyValue(Setting, "Mode"));
            Assert.Equal(0, C_Registry.GetKeyIntValue(Setting, "Control"));
        }

        [Fact]
        public void With_the_sync_on_each_fan_of_the_applied_group_gets_the_higher_of_its_two_curves()
        {
            // The engine (016) answers the board's temperature and fan IDs (index 1 has none) and
            // the graphics card's temperature; the duties it is sent are kept.
            var sent = new List<string>();
            API_AI_Cooling.DataCenter.Transfer_ToAPI = (Name, Data) =>
            {
                if (Data.SequenceEqual(API_AI_Cooling.DataCenter.CMD_CC_Engine_Data_Cur))
                    return Encoding.UTF8.GetBytes("{\"TemperatureValue\":[90],\"CurFanID\":[1,0,4,5]}");
                if (Data.SequenceEqual(API_AI_Cooling.DataCenter.CMD_VGA_Engine_GetCurDataV2))
                    return Encoding.UTF8.GetBytes("[{\"Temp_C\":72}]");
                lock (sent)
                {
                    sent.Add(Encoding.UTF8.GetString(Data, 8, Data.Length - 8));
                }
                return new byte[0];
            };
            Send(Page(1, "Mode,Manual"));
            Assert.Equal(new byte[] { 0x01 }, Send(Page(7, "FanGroup;0;1;2;CPU;85,25,95,35,100,50,GPU;60,30,70,50,75,65,")));
            Send(Page(5, "Control,1"));

            // CPU 90 between 85 and 95 gives 30, GPU 72 between 70 and 75 gives 56: fans 1 and 4 take 56.
            Assert.True(Wait(() => { lock (sent) { return sent.Count == 2; } }));
            lock (sent)
            {
                Assert.Equal(new[] { "SetManualFAN;1;56;", "SetManualFAN;4;56;" }, sent);
            }
        }
    }
}
