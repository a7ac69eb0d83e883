using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;

namespace API_QuickAssist
{
    /// <summary>
    /// What the Contact Us (059) and Service (081) pages send alike, built into both back ends:
    /// Windows' Quick Assist app (Windows 10 or later; installed as its Store package or the older
    /// system program; installed through winget from the Store) and the click records, counted
    /// under Component\&lt;name&gt;\Record; their upload goes to the vendor's statistics service
    /// (stubs/RecordUpload), and the counts are kept.
    /// </summary>
    internal static class C_QuickAssist
    {
        private const string PackageFamily = "MicrosoftCorporationII.QuickAssist_8wekyb3d8bbwe";
        private const string StoreProductID = "9P7BP5VNWKX5";

        /// <summary>The reply to a shared command; null for any other command.</summary>
        internal static byte[] Response(string Component, byte[] Data)
        {
            if (Data == null || Data.Length < 2)
            {
                return null;
            }
            string text = Encoding.UTF8.GetString(Data, 2, Data.Length - 2);
            switch ((Data[0] << 8) | Data[1])
            {
                case 0x0001: return Reply(IsSupported());
                case 0x0002: return Reply(IsInstalled());
                case 0x0004: return Reply(Install());
                case 0x0007: return Record(Component, "QuickAssist", "Click");
                case 0x0103: return Record(Component, "Link", text);
                case 0x0105: return Record(Component, "Search", text);
                case 0x0008:
                case 0x0104:
                case 0x0106: return Upload(Component);
            }
            return null;
        }

        private static byte[] Reply(bool Result) => Encoding.UTF8.GetBytes(Result ? "True" : "False");

        /// <summary>Quick Assist is Windows' own from Windows 10 on.</summary>
        private static bool IsSupported()
        {
            return C_Registry.GetExternKeyIntValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentMajorVersionNumber") >= 10;
        }

        /// <summary>The Store package for any user, or the older program in the system folder.</summary>
        private static bool IsInstalled()
        {
            try
            {
                if (HasPackage())
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Quick Assist: package query failed: " + ex.Message);
            }
            string system = Environment.GetFolderPath(Environment.SpecialFolder.System);
            return system.Length > 0 && File.Exists(Path.Combine(system, "quickassist.exe"));
        }

        // Apart, so that where Windows' runtime is missing the failure to load it is caught above.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool HasPackage() => new Windows.Management.Deployment.PackageManager().FindPackages(PackageFamily).Any();

        /// <summary>Installs the Store package through winget and waits for it: True once it is there.</summary>
        private static bool Install()
        {
            if (!IsSupported())
            {
                C_Log.Print("Quick Assist: not available before Windows 10.");
                return false;
            }
            try
            {
                using (Process winget = Process.Start(new ProcessStartInfo("winget", "install --id " + StoreProductID + " --source msstore --silent --accept-package-agreements --accept-source-agreements") { UseShellExecute = false, CreateNoWindow = true }))
                {
                    winget.WaitForExit(10 * 60 * 1000);
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Quick Assist: install failed: " + ex.Message);
                return false;
            }
            return IsInstalled();
        }

        /// <summary>One more count of a click, link or search, by its text.</summary>
        private static byte[] Record(string Component, string Kind, string Name)
        {
            string path = @"Component\" + Component + @"\Record\" + Kind;
            int count = Math.Max(C_Registry.GetKeyIntValue(path, Name), 0);
            return Reply(C_Registry.SetKeyValue(path, Name, count + 1, RegistryValueKind.DWord));
        }

        private static byte[] Upload(string Component) => Reply(C_RecordUpload.Send(Component));
    }
}
