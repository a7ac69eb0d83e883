using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;
using NamedPipeClientLib;
using PELRAVEL.CentralServer;
using Xunit;
using CentralServer = PELRAVEL.CentralServer.DataCenter;

namespace Suite.Tests
{
    public class APIAIEngine_Tests
    {
        private readonly API_AI_Engine.PluginClass plugin = new API_AI_Engine.PluginClass();

        public APIAIEngine_Tests()
        {
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
            plugin.Transfer_StructData(new Struct_PlatformInfo { Path_Root = @"C:\Suite\" });
        }

        // The handlers the WMI registry watchers and the one-shot timer call; Mono has neither
        // WMI events nor the firmware, so they are called here as the watchers would.
        private void Raise(string handler)
        {
            typeof(API_AI_Engine.PluginClass).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plugin, new object[] { null, null });
        }

        [Fact]
        public void First_start_seeds_the_defaults_and_later_starts_keep_the_users_choices()
        {
            C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "Intelligent", 1, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\Mystic Light\LED", "SSimulationData", "USB\\VID_0DB0&PID_1602", RegistryValueKind.String);

            // Mono has no HARDWARE\DESCRIPTION\System\BIOS key, so MainEntry stops at the
            // keyboard-backlight check that reads it, after the defaults.
            Assert.Throws<NullReferenceException>(() => plugin.MainEntry());
            foreach (string name in new[] { "Engine", "Performance", "Lighting", "Audio", "Visual" })
            {
                Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\AI Engine", name));
            }
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "SmartAuoOSD"));

            C_Registry.SetKeyValue(@"Component\AI Engine", "Audio", 0, RegistryValueKind.DWord);
            Assert.Throws<NullReferenceException>(() => plugin.MainEntry());
            Assert.Equal(0, C_Registry.GetKeyIntValue(@"Component\AI Engine", "Audio"));
        }

        [Fact]
        public void Scenario_change_tells_the_base_module_and_sets_the_display_mode()
        {
            var sent = new List<byte[]>();
            plugin.Transfer_ToAPI((component, data) => { Assert.Equal("Base Module", component); sent.Add(data); return null; });
            C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "SmartAuoOSD", 1, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\AI Engine", "Performance", 1, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\AI Engine", "Visual", 1, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\True Color\Data", "GamingMode_DisplayMode", "sRGB", RegistryValueKind.String);

            C_Registry.SetKeyValue(@"Component\AI Engine", "AIMode", 2, RegistryValueKind.DWord);
            Raise("WatcherWolf_EventArrived");
            Assert.Equal(new byte[] { 0x02, 0x00, 0x02, 0x03, 0x08, 0x17, 0x00, 0x02 }, sent.Single());
            Assert.Equal("0", C_Registry.GetKeyValue(@"Component\True Color\Data", "NGM_Command"));

            // With Performance off, None sends nothing and Special still goes.
            sent.Clear();
            C_Registry.SetKeyValue(@"Component\AI Engine", "Performance", 0, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\AI Engine", "AIMode", 5, RegistryValueKind.DWord);
            Raise("WatcherWolf_EventArrived");
            Assert.Empty(sent);
            C_Registry.SetKeyValue(@"Component\AI Engine", "AIMode", 6, RegistryValueKind.DWord);
            Raise("WatcherWolf_EventArrived");
            Assert.Equal(0x06, sent.Single()[7]);
        }

        [Fact]
        public void Engine_is_started_through_the_service_only_while_it_is_switched_on()
        {
            Func<byte[], byte[]> transact = NativeNamedPipeClient.Transact;
            int requests = 0;
            NativeNamedPipeClient.Transact = message => { requests++; return new byte[0]; };
            API_AI_Engine.PluginClass.AI_Timer = new System.Timers.Timer();
            try
            {
                C_Registry.SetKeyValue(@"Component\AI Engine", "Engine", 0, RegistryValueKind.DWord);
                Raise("AI_Timer_Elapsed");
                Assert.Equal(0, requests);

                C_Registry.SetKeyValue(@"Component\AI Engine", "Engine", 1, RegistryValueKind.DWord);
                Raise("AI_Timer_Elapsed");
                Assert.Equal(1, requests);
            }
            finally
            {
                NativeNamedPipeClient.Transact = transact;
            }
        }

        [Fact]
        public void Desktop_page_keeps_its_switches_for_the_engine_and_gets_four_support_flags()
        {
            // Through the central server's router as the desktop page (041) sends them; MainEntry
            // cannot run under Mono (above), so the plug-in stands in the loader's list as after it.
            C_Features.IsRelease = false;
            CentralServer.DynamicLoading = new C_DynLoad_SDK();
            CentralServer.DynamicLoading.List_IPlugin_SDK.Add(new Struct_IPlugin_SDK { ComponentName = "AI Engine", ID = 1050, _IPlugin = plugin, Initialized = 1003 });
            Func<byte[], byte[]> send = data => C_Features.DataResponse(new Struct_RequestData { SourceID = 1, DestID = 1050, Data = data });

            // Light, audio, visual, performance: only True Color is installed.
            C_Registry.SetKeyValue(@"Component\True Color", "Version", "1.0.0.0", RegistryValueKind.String);
            Assert.Equal(new byte[] { 2, 2, 1, 2 }, send(new byte[] { 0x01, 0x00, 0x02, 0x01 }));

            int refresh = C_Registry.GetKeyIntValue(@"Component\AI Engine", "Refresh");
            send(new byte[] { 0x01, 0x01, 0x01, 0x01 });
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\AI Engine", "Switch_Master"));
            Assert.NotEqual(refresh, C_Registry.GetKeyIntValue(@"Component\AI Engine", "Refresh"));
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\AI Engine", "Engine"));
            send(new byte[] { 0x01, 0x01, 0x02, 0x02 });
            Assert.Equal(0, C_Registry.GetKeyIntValue(@"Component\AI Engine", "Switch_Light"));
            Assert.Equal(0, C_Registry.GetKeyIntValue(@"Component\AI Engine", "Lighting"));
            send(new byte[] { 0x01, 0x00, 0x03, 0x02 });
            Assert.Equal(0, C_Registry.GetKeyIntValue(@"Component\AI Engine", "Switch_ShowOSD"));
            Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "SmartAuoOSD"));

            // The programs per scenario come back as the page saved them.
            Assert.Empty(send(new byte[] { 0x01, 0x00, 0x01, 0x01 }));
            string profile = "{\"Data\":[{\"Name\":\"Gaming\",\"TargetIndex\":1,\"App\":[\"game.exe\"]}]}";
            Assert.Equal("1", Encoding.ASCII.GetString(send(new byte[] { 0x01, 0x00, 0x01, 0x02 }.Concat(Encoding.UTF8.GetBytes(profile)).ToArray())));
            var saved = EX_JSON.JSONDeSerializer<PriveNo.AI_ProfileData_V1>(send(new byte[] { 0x01, 0x00, 0x01, 0x01 }));
            Assert.Equal("game.exe", saved.ArrCategoryData.Single().ArrApp.Single());
            Assert.Equal(profile, C_Registry.GetKeyValue(@"Component\AI Engine", "ProfileData"));
        }

        [Fact]
        public void Answers_every_command_but_an_empty_one()
        {
            byte[] version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
            Assert.Equal("1", Encoding.ASCII.GetString(plugin.Transfer_Command(version.Concat(Encoding.UTF8.GetBytes("2.0.1")).ToArray())));
            Assert.Equal("1", Encoding.ASCII.GetString(plugin.Transfer_Command(version.Concat(Encoding.UTF8.GetBytes("abc")).ToArray())));
            Assert.Equal("1", Encoding.ASCII.GetString(plugin.Transfer_Command(new byte[] { 0x02, 0x00, 0x02, 0x00, 0x00, 0x08, 0x17, 0x01 })));
            Assert.Null(plugin.Transfer_Command(new byte[0]));
        }
    }
}
