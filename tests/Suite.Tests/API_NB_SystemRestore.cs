using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using CS_CommonAPI;
using Microsoft.Win32;
using PelravelHid;
using PELRAVEL.CentralServer;
using Xunit;
using DataCenter = PELRAVEL.CentralServer.DataCenter;
using Define_BaseData = API_Support.Define_BaseData;
using Enum_DefineTypeID = API_Support.Enum_DefineTypeID;

namespace Suite.Tests
{
    /// <summary>
    /// Puts one built SDK plug-in where the central server's loader (C_DynLoad_SDK) looks for it,
    /// "&lt;SDK root&gt;&lt;Name&gt;\API_&lt;Name&gt;.dll" (or API_NB_ with the registry Type 1), loads it
    /// through ParseComponent and sends it the page's commands through the server's router
    /// (C_Features.DataResponse), as a UI plug-in's C_Client.SendData reaches it.
    /// </summary>
    public abstract class SdkBackendTests : CentralServerTests
    {
        internal const int ComponentID = 1100;
        /// <summary>The HID path list as SetupAPI gives it; a test that hands HID_Basic its own paths gets it back on Dispose.</summary>
        private static readonly Func<IEnumerable<string>> SetupApiPaths = HID_Basic.ListDevicePaths;

        protected SdkBackendTests(string Name, bool Notebook) : base(Name.Replace(" ", ""))
        {
            Install(Name, (Notebook ? "API_NB_" : "API_") + Name + ".dll");
            if (Notebook)
            {
                C_Registry.SetKeyValue(@"Component\" + Name, "Type", 1, RegistryValueKind.DWord);
            }
            Load(Define(Name, ComponentID, 1, Enum_DefineTypeID.Active, Enum_DefineTypeID.Active));
        }

        public override void Dispose()
        {
            HID_Basic.ListDevicePaths = SetupApiPaths;
            base.Dispose();
        }

        /// <summary>What MainEntry answered, as the loader keeps it; 0 when nothing was loaded.</summary>
        internal int Initialized => DataCenter.DynamicLoading.List_IPlugin_SDK.Single().Initialized;

        internal static byte[] Send(byte[] Data)
        {
            return C_Features.DataResponse(new Struct_RequestData { SourceID = 1, DestID = ComponentID, Data = Data }) ?? new byte[0];
        }

        internal static string Send(string Text)
        {
            return Encoding.UTF8.GetString(Send(Encoding.UTF8.GetBytes(Text)));
        }

        internal static byte[] Command(byte[] Header, string Text)
        {
            return Header.Concat(Encoding.UTF8.GetBytes(Text)).ToArray();
        }

        /// <summary>Polls until the condition holds, at most five seconds.</summary>
        internal static bool Wait(Func<bool> Condition)
        {
            for (int i = 0; i < 100 && !Condition(); i++)
            {
                Thread.Sleep(50);
            }
            return Condition();
        }
    }

    public class API_NB_SystemRestore_Tests : SdkBackendTests
    {
        public API_NB_SystemRestore_Tests() : base("System Restore", true)
        {
        }

        [Fact]
        public void Loads_as_the_notebook_plugin_and_answers_the_version_command()
        {
            Assert.Equal(1, Initialized);
            Assert.Equal("1", Encoding.ASCII.GetString(Send(new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 })));
            Assert.Empty(Send("Unknown;scan;-1; "));
        }

        [Fact]
        public void Protection_state_is_read_from_the_registry_value_the_page_names()
        {
            string key = @"HKEY_CURRENT_USER\" + C_Registry.RootPath + @"\SystemRestore";
            Registry.SetValue(key, "RPSessionInterval", 1, RegistryValueKind.DWord);

            Assert.Equal("1", Send("SystemRestoreRwRegistry;" + key + ";RPSessionInterval; ;R"));
            Assert.Equal("", Send("SystemRestoreRwRegistry;" + key + ";Missing; ;R"));
        }

        [Fact]
        public void A_create_reports_its_result_to_the_polling_page_and_reset_clears_it()
        {
            Assert.Equal("", Send("SystemRestoreResult;reset; ; "));
            Assert.Equal("true", Send("SystemRestore;create;0;before JR661212 update"));
            // The page polls until "true" or "false"; without WMI the create fails.
            Assert.True(Wait(() => Send("SystemRestoreResult; ; ; ") == "false"));
            Assert.Equal("", Send("SystemRestoreResult;reset; ; "));
        }
    }
}
