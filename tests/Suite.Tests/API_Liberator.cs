using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using API_Liberator;
using CS_CommonAPI;
using Newtonsoft.Json;
using PelravelHid;
using UC_Liberator;
using Xunit;
using ServerData = PELRAVEL.CentralServer.DataCenter;

namespace Suite.Tests
{
    /// <summary>
    /// The Liberator back end (API_Liberator.dll), loaded by the central server and sent 050's
    /// commands through its router; the page's folder files in a temporary ProgramData.
    /// </summary>
    public class API_Liberator_Tests : SdkBackendTests
    {
        private const string Data = @"Component\Liberator\Data";
        private const string Sync = @"Component\Liberator\Data_Sync";
        private const string Game = @"C:\Games\Game.exe";
        private static readonly Guid GameFolder = Guid.NewGuid(), GameProfile = Guid.NewGuid(), SecondProfile = Guid.NewGuid();
        private readonly string ProgramData = Path.Combine(Path.GetTempPath(), "SuiteTests_Liberator_" + Guid.NewGuid().ToString("N"));
        private readonly string Folders;

        public API_Liberator_Tests() : base("Liberator", false)
        {
            ServerData.PlatformInfo.Path_ProgramData = ProgramData + Path.DirectorySeparatorChar;
            ServerData.PlatformInfo.CurUserSID = "S-1-5-21-tester";
            Folders = Path.Combine(ProgramData, "PELRAVEL Center", "Liberator", "S-1-5-21-tester", "Folder");
            Directory.CreateDirectory(Folders);
        }

        public override void Dispose()
        {
            Directory.Delete(ProgramData, true);
            // No folder left: the program monitor stops.
            Send(new byte[] { 0x02, 0x01 });
            base.Dispose();
        }

        /// <summary>
        /// A folder file, linked to a program or not, written as the page's FolderFileData.SaveAllFolder
        /// writes each folder. Its DataCenter holds WPF types, which Mono cannot load: SaveAllFolder's
        /// lines are called here, and the profiles skip their initializers (the default icons, looked
        /// up there).
        /// </summary>
        private void SaveFolder(Guid Folder, string Link, params Guid[] Profiles)
        {
            var folder = new Liberator_Folder { FolderID = Folder, FolderName = "F", FolderLink = Link, ProfileList = Profiles.Select(id =>
            {
                var profile = (Liberator_Profile)FormatterServices.GetUninitializedObject(typeof(Liberator_Profile));
                profile.ProfileID = id;
                return profile;
            }).ToList() };
            File.WriteAllText(Path.Combine(Folders, folder.FolderID.ToString() + ".json"), JsonConvert.SerializeObject(folder, Formatting.Indented));
        }

        [Fact]
        public void The_watched_values_exist_and_each_keypads_profile_in_use_is_kept()
        {
            Assert.Equal(1, Initialized);
            // The page starts its watchers only on values that exist.
            Assert.Equal("", C_Registry.GetKeyValue(Data, "TargetProfileID"));
            Assert.True(C_Registry.IsKeyNameExist(Sync, "ProfileDateChange"));

            Assert.Equal(new byte[] { 0x01 }, Send(Command(new byte[] { 0x02, 0x04 }, "D1_" + GameFolder + "_" + GameProfile)));
            Assert.Equal(new byte[] { 0x01 }, Send(Command(new byte[] { 0x02, 0x04 }, "D3_" + GameFolder + "_" + SecondProfile)));
            Assert.Equal(GameFolder.ToString(), C_Registry.GetKeyValue(Sync, "CurrentFolderID"));
            Assert.Equal(GameProfile.ToString(), C_Registry.GetKeyValue(Sync, "CurrentProfileID"));
            Assert.Equal(SecondProfile.ToString(), C_Registry.GetKeyValue(Sync, "CurrentProfileID_3"));
            Assert.Equal(new byte[] { 0x00 }, Send(Command(new byte[] { 0x02, 0x04 }, "D5_" + GameFolder + "_" + GameProfile)));

            // The page reports each request taken: it no longer stands.
            C_Registry.SetKeyValue(Data, "TargetProfileID", GameProfile.ToString());
            C_Registry.SetKeyValue(Sync, "ProfileGameBarChange", "True");
            Assert.Equal(new byte[] { 0x01 }, Send(new byte[] { 0x02, 0x03 }));
            Assert.Equal(new byte[] { 0x01 }, Send(new byte[] { 0x02, 0x05 }));
            Assert.Equal("", C_Registry.GetKeyValue(Data, "TargetProfileID"));
            Assert.Equal("False", C_Registry.GetKeyValue(Sync, "ProfileGameBarChange"));
        }

        [Fact]
        public void The_pages_save_gives_the_monitor_each_linked_folders_first_profile_and_no_link_stops_it()
        {
            SaveFolder(GameFolder, Game, GameProfile, SecondProfile);
            SaveFolder(Guid.NewGuid(), null, Guid.NewGuid());
            Assert.Equal(new byte[] { 0x01 }, Send(new byte[] { 0x02, 0x01 }));

            // What the monitor's tick matches the foreground program against (that program is Windows').
            var link = Assert.Single((List<C_ProgramMonitor.Link>)Monitor("Links"));
            Assert.Equal(new object[] { Game, GameFolder, GameProfile }, new object[] { link.Program, link.FolderID, link.ProfileID });
            Assert.NotNull(Monitor("MonitorTimer"));

            File.Delete(Path.Combine(Folders, GameFolder + ".json"));
            Send(new byte[] { 0x02, 0x01 });
            Assert.Null(Monitor("MonitorTimer"));
        }

        private static object Monitor(string Field)
        {
            return typeof(C_ProgramMonitor).GetField(Field, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        }
    }
}
