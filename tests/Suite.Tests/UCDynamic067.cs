using System;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    // 067_UCDynamic, the "Smart Image Finder" UI plug-in (CalteLor Image Finder.dll, namespace QuavaZa). Its
    // plug-in class, DataCenter, pages and result items hold WPF types, so under Mono they are read through;
    // its image store is 064's DataAccess (tested in DataAccess.cs, with the cache read of the single-image
    // reload). What runs here is the part's own registry reader, on which MainEntry's "installed" check rests.
    public class UCDynamic067_Tests
    {
        [Fact]
        public void Only_a_string_Version_value_counts_when_the_plug_in_checks_it_is_installed()
        {
            string root = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N") + @"\";
            string saved = QuavaZa.C_Registry.PELRAVEL_Reg_Root;
            RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            QuavaZa.C_Registry.PELRAVEL_Reg_Root = root;
            try
            {
                Assert.Equal("", QuavaZa.C_Registry.GetKeyValue(@"Component\Smart Image Finder", "Version"));
                using (RegistryKey key = hklm.CreateSubKey(root + @"Component\Smart Image Finder"))
                {
                    key.SetValue("Version", 1, RegistryValueKind.DWord);
                }
                Assert.Equal("", QuavaZa.C_Registry.GetKeyValue(@"Component\Smart Image Finder", "Version"));
                using (RegistryKey key = hklm.CreateSubKey(root + @"Component\Smart Image Finder"))
                {
                    key.SetValue("Version", "1.0.0.5", RegistryValueKind.String);
                }
                Assert.Equal("1.0.0.5", QuavaZa.C_Registry.GetKeyValue(@"Component\Smart Image Finder", "Version"));
            }
            finally
            {
                QuavaZa.C_Registry.PELRAVEL_Reg_Root = saved;
                hklm.DeleteSubKeyTree(root.TrimEnd('\\'), false);
            }
        }
    }
}
