using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace API_Live_Update
{
    /// <summary>
    /// P/Invoke bridge to Google's GCAPI (gcapi_dll.dll), loaded dynamically from
    /// the directory of the running exe. Its export GoogleChromeCompatibilityCheck
    /// is used to find out whether Chrome is installed; registry and filesystem
    /// checks are used as a fallback.
    /// </summary>
    internal static class ChromeGcapi
    {
        private const string DllName = "gcapi_dll.dll";

        // Shell mode passed to GoogleChromeCompatibilityCheck
        private const int GCAPI_INVOKED_UAC_ELEVATION = 1;

        // ── Win32 dynamic-loading P/Invoke ────────────────────────────────────

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string lpFileName);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Export names are ANSI strings, so GetProcAddress must never take the Auto/Unicode form.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        /// <summary>
        /// Resolves the absolute path to gcapi_dll.dll next to the running exe.
        /// </summary>
        private static string GetDllFullPath()
        {
            // The location of the executing assembly is used, not the current directory, so the
            // result does not depend on where the process was started from.
            string exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            return Path.Combine(exeDir, DllName);
        }

        // ── Main detection method ─────────────────────────────────────────────

        /// <summary>
        /// Calls GoogleChromeCompatibilityCheck via dynamic P/Invoke (no static DLL
        /// linkage, so the exe starts fine even if the DLL is absent).
        ///
        /// Returns true  → Chrome is installed (reported by GCAPI, registry or filesystem).
        /// Returns false → Chrome is not installed.
        /// When GCAPI is unavailable or inconclusive, the registry and filesystem are checked.
        /// </summary>
        public static bool CheckIfChromeInstalled()
        {
            string dllPath = GetDllFullPath();
            // LoadLibrary is given a full path, so only the DLL beside the exe is loaded, not one
            // found through the search path.
            IntPtr hModule = LoadLibrary(dllPath);

            if (hModule == IntPtr.Zero)
            {
                // This must be read immediately after LoadLibrary. SetLastError=true only keeps
                // the value until the next marshalled call that sets it.
                int win32Err = Marshal.GetLastWin32Error();
                Helpers.Log($"[GoogleChrome] {DllName} LoadLibrary failed " +
                            $"(error={win32Err}, path={dllPath}). " +
                            $"Falling back to registry.");
            }
            else
            {
                try
                {
                    IntPtr funcPtr = GetProcAddress(hModule, "GoogleChromeCompatibilityCheck");
                    if (funcPtr == IntPtr.Zero)
                    {
                        Helpers.Log("[GoogleChrome] GoogleChromeCompatibilityCheck not found in DLL. " +
                                    "Falling back to registry.");
                    }
                    else
                    {
                        // The delegate is only valid while hModule stays loaded; it is used once
                        // and never stored.
                        var fn = (GoogleChromeCompatibilityCheck_T)
                                 Marshal.GetDelegateForFunctionPointer(funcPtr,
                                     typeof(GoogleChromeCompatibilityCheck_T));

                        // setFlag=false  → read-only call
                        bool canOffer = fn(setFlag: false,
                                           shellMode: GCAPI_INVOKED_UAC_ELEVATION,
                                           out uint reasons);

                        Helpers.Log($"[GoogleChrome] GCAPI canOffer={canOffer} reasons=0x{reasons:X2}");

                        if (!canOffer)
                        {
                            // Bit 0x01 or 0x02 set on a refusal is read as "Chrome is present", so
                            // the method returns true without consulting the registry or
                            // filesystem.
                            bool alreadyInstalled = (reasons & 0x01) != 0;
                            bool accountRestricted = (reasons & 0x02) != 0;

                            if (alreadyInstalled || accountRestricted)
                            {
                                Helpers.Log("[GoogleChrome] GCAPI: Chrome installed (reasons 0x01/0x02).");
                                return true;
                            }
                            // Any other reason: fall through to registry check.
                            Helpers.Log("[GoogleChrome] GCAPI: access denied (0x04). " +
                                        "Falling back to registry.");
                        }
                        else
                        {
                            // canOffer=true means Chrome is NOT installed.
                            Helpers.Log("[GoogleChrome] GCAPI: Chrome not installed (canOffer=true).");
                            // A positive GCAPI answer is final: the registry and filesystem checks
                            // are skipped, even if they would have found Chrome.
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Helpers.Log($"[GoogleChrome] GCAPI exception: {ex.Message}. " +
                                $"Falling back to registry.");
                }
                finally
                {
                    // Runs on every path out of the try, including the early returns, so the
                    // module is released before the method exits. The delegate built from funcPtr
                    // must not be called after this point.
                    FreeLibrary(hModule);
                }
            }

            // Registry: Chrome BLBeacon\version
            try
            {
                // The native and Wow6432Node views are both probed, so this works whether the
                // process runs as 32-bit or 64-bit.
                string[] blBeaconPaths = {
                    @"SOFTWARE\Google\Chrome\BLBeacon",
                    @"SOFTWARE\Wow6432Node\Google\Chrome\BLBeacon"
                };
                // HKLM is checked before HKCU to cover both machine-wide and per-user installs.
                // The first key that has a "version" value wins.
                foreach (RegistryKey baseKey in new[] { Registry.LocalMachine, Registry.CurrentUser })
                {
                    foreach (string path in blBeaconPaths)
                    {
                        using (RegistryKey key = baseKey.OpenSubKey(path))
                        {
                            // A missing key returns null rather than throwing. Only a "version"
                            // value counts as an installation, not the key alone.
                            if (key?.GetValue("version") != null)
                            {
                                Helpers.Log($"[GoogleChrome] Registry: found at {baseKey.Name}\\{path}");
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helpers.Log($"[GoogleChrome] Registry check error: {ex.Message}");
            }

            // Filesystem: common install locations
            try
            {
                // The LocalApplicationData path covers per-user installs. On 32-bit Windows the
                // first two entries can resolve to the same folder, which does no harm.
                string[] candidates = {
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                                 "Google", "Chrome", "Application", "chrome.exe"),
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
                                 "Google", "Chrome", "Application", "chrome.exe"),
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                 "Google", "Chrome", "Application", "chrome.exe"),
                };
                foreach (string p in candidates)
                {
                    if (File.Exists(p))
                    {
                        Helpers.Log($"[GoogleChrome] Filesystem: found at {p}");
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Helpers.Log($"[GoogleChrome] Filesystem check error: {ex.Message}");
            }

            Helpers.Log("[GoogleChrome] Chrome not detected by any method.");
            return false;
        }

        // ── Delegate: matches GCAPI_C signature (stdcall) ─────────────────────

        // Signature: bool Fn(bool setFlag, int shellMode, out UInt32 reasons)
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool GoogleChromeCompatibilityCheck_T(bool setFlag,
                                                               int shellMode,
                                                               out uint reasons);
    }
}
