using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    // 083_APIDynamic, the "Gaming Gear" SDK plug-in (API_Gaming Gear.dll), on a machine with none of its
    // models or devices. Its MainEntry and command router (C_Feedback) need the Windows system folder
    // (C_Feedback.MacroPath), which Mono does not have; under Mono they are read through. Types are
    // reached by name: other plug-ins hold API_Dynamic classes of the same names.
    public class APIGamingGear_Tests
    {
        private static Type PartType(string name)
        {
            return Type.GetType("API_Dynamic." + name + ", API_Gaming Gear", true);
        }

        [Fact]
        public void Update_commands_collect_in_LiveUpdate_and_Resume_clears_it()
        {
            // The plug-in writes LiveUpdate by its full HKLM path and reads it under the SDK's root,
            // as the host's registry root stands.
            RegistryKey rootKey = C_Registry.RootKey;
            string rootPath = C_Registry.RootPath;
            C_Registry.RootKey = Registry.LocalMachine;
            C_Registry.RootPath = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center";
            var plugin = (IPlugin_SDK)Activator.CreateInstance(PartType("PluginClass"));
            // The router step after the registry work needs the Windows system folder (C_Feedback.MacroPath),
            // which Mono leaves empty: under Mono that step, and only that one, throws.
            Action<string> send = text => Assert.Throws<TypeInitializationException>(() => plugin.Transfer_Command(Encoding.UTF8.GetBytes(text)));
            try
            {
                send("Resume");
                Assert.Equal("", C_Registry.GetKeyValue(@"Component\Gaming Gear", "LiveUpdate"));
                send("Update,GM41,1.0.0.3");
                send("Update,GK50,2.0.1.0");
                Assert.Equal("Update,GM41,1.0.0.3|Update,GK50,2.0.1.0", C_Registry.GetKeyValue(@"Component\Gaming Gear", "LiveUpdate"));
                send("Resume");
                Assert.Equal("", C_Registry.GetKeyValue(@"Component\Gaming Gear", "LiveUpdate"));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(C_Registry.RootPath + @"\Component\Gaming Gear", false);
                C_Registry.RootKey = rootKey;
                C_Registry.RootPath = rootPath;
            }
        }

        [Fact]
        public void Front_panel_images_are_fetched_only_for_this_model_and_only_when_missing_or_changed()
        {
            string root = Path.Combine(Path.GetTempPath(), "SuiteTests_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Path.Combine(root, "Gaming Gear", "HMI"));
            File.WriteAllText(Path.Combine(root, "Gaming Gear", "HMI", "a.png"), "image");
            string sha;
            using (var hash = SHA256.Create())
            {
                sha = BitConverter.ToString(hash.ComputeHash(File.ReadAllBytes(Path.Combine(root, "Gaming Gear", "HMI", "a.png")))).Replace("-", "").ToLower();
            }
            File.WriteAllText(Path.Combine(root, "Trident_HMI.dat"),
                "{\"List_Defines\":[" +
                "{\"MKT\":[\"MEG Trident X2 14th\"],\"List_Files\":[{\"Name\":\"HMI/a.png\",\"SHA256\":\"" + sha + "\"}]}," +
                "{\"MKT\":[\"Other Model\"],\"List_Files\":[{\"Name\":\"HMI/b.png\",\"SHA256\":\"00\"}]}]}");
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
            try
            {
                var plugin = (IPlugin_SDK)Activator.CreateInstance(PartType("PluginClass"));
                Action download = () =>
                {
                    object defineImage = Activator.CreateInstance(PartType("EX_DefineImage"), true);
                    defineImage.GetType().GetMethod("Download_HMI_ImageFile", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(defineImage, null);
                };
                plugin.Transfer_StructData(new Struct_PlatformInfo { Path_Root = root, Path_Data = root, MKT = "MAG Codex" });
                download();
                Assert.Equal(-1, C_Registry.GetKeyIntValue(@"Component\Gaming Gear\Image", "Status"));

                plugin.Transfer_StructData(new Struct_PlatformInfo { Path_Root = root, Path_Data = root, MKT = "MEG Trident X2" });
                download();
                Assert.Equal(1, C_Registry.GetKeyIntValue(@"Component\Gaming Gear\Image", "Status"));
                Assert.Equal("image", File.ReadAllText(Path.Combine(root, "Gaming Gear", "HMI", "a.png")));
                Assert.False(File.Exists(Path.Combine(root, "Gaming Gear", "HMI", "b.png")));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
