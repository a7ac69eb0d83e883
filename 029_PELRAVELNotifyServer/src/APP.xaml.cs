/*
 * Runs as a one-shot command-line helper: Application_Startup takes the first argument as a
 * command name, carries out that one command and then ends the process. Check_UI_Status records in
 * the registry whether a particular package folder exists under the user's local Packages
 * directory. ShowUI starts whatever the second argument names. SetProcessAffinityMask applies one
 * binary-string mask to one process ID, while SetAllProcessAffinityMask reads a file beside the
 * executable that holds two masks and a list of process IDs, each tagged with the mask to use. The
 * registry and affinity steps sit inside empty catch blocks, so their failures pass silently.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;

namespace PELRAVEL.NotifyServer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            var LocalAppData = "";

            string[] Package_List = null;

            // Set once the package folder is found; while it stays false, the registry value is
            // toggled instead of being set to 0.
            bool CheckPackgaeStatus = false;
            // Nothing in this method sets this to true, so every path through it ends in
            // Environment.Exit.
            bool IsHost = false;

            // With no arguments the process exits here, so the switch only ever runs with at least
            // one argument.
            if (e.Args == null || e.Args.Length == 0)
            {
                if (!IsHost)
                {
                    Environment.Exit(0);
                }
            }
            // An unrecognised command reaches default and simply falls through to the exit below.
            switch (e.Args[0])
            {
                case "Check_UI_Status":
                    {
                        try
                        {
                            // GetDirectories throws if this folder is missing; the empty catch at
                            // the end of this case absorbs that and leaves the registry untouched.
                            LocalAppData = Environment.GetEnvironmentVariable("LocalAppData") + "\\Packages";
                            Package_List = System.IO.Directory.GetDirectories(LocalAppData);
                            if (Package_List != null)
                            {
                                for (int i = 0; i < Package_List.Length; i++)
                                {
                                    // Matching is by substring of the full path, so any folder
                                    // whose path contains this identifier counts as installed.
                                    if (Package_List[i].Contains("9426MICRO-STARINTERNATION.PELRAVELCenter"))
                                    {
                                        CheckPackgaeStatus = true;
                                        // 0 records that the package folder was found.
                                        C_Registry.SetKeyValue("Component\\SDK", "UI Status", 0, RegistryValueKind.DWord);
                                        break;
                                    };
                                }
                            }
                            if (!CheckPackgaeStatus)
                            {
                                // When the folder is missing, the value alternates between 1 and
                                // 2. A first run sets it to 1, the next sees 1 and writes 2, and
                                // the one after sees 2 and writes 1 again.
                                if (C_Registry.GetKeyIntValue("Component\\SDK", "UI Status") == 1)
                                {
                                    C_Registry.SetKeyValue("Component\\SDK", "UI Status", 2, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue("Component\\SDK", "UI Status", 1, RegistryValueKind.DWord);
                                }
                            }
                        }
                        catch { }
                    }
                    break;
                case "ShowUI":
                    {
                        // Without a second argument nothing is started, and the process exits
                        // straight away.
                        if (e.Args.Length > 1)
                        {

                            Process.Start(e.Args[1]);

                            // The condition is never true, so this just blocks for about one
                            // second before the exit below.
                            System.Threading.SpinWait.SpinUntil(() => false, 1000);
                        }
                    }
                    break;
                case "SetProcessAffinityMask":
                    {
                        // Needs a mask and a process ID after the command. The 64-character cap
                        // matches the most binary digits a UInt64 can hold.
                        bool CheckParm = e.Args.Length > 2 && e.Args[1].Length <= 64;
                        if (CheckParm)
                        {
                            try
                            {
                                // The mask is read as base 2, so "0011" gives 3, meaning logical
                                // processors 0 and 1. Any character other than 0 or 1 throws, and
                                // the catch skips the command.
                                UIntPtr dwProcessAffinityMask = new UIntPtr(Convert.ToUInt64(e.Args[1], 2));

                                if (int.TryParse(e.Args[2], out int ProcessID))
                                {
                                    // Throws when no process has this ID, and reading Handle
                                    // throws if the process cannot be opened; both cases end in
                                    // the catch below.
                                    Process PrcoessInfo = Process.GetProcessById(ProcessID);
                                    if (PrcoessInfo != null)
                                    {
                                        Define_Dll.SetProcessAffinityMask(PrcoessInfo.Handle, dwProcessAffinityMask);
                                        PrcoessInfo.Dispose();
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                    break;
                case "SetAllProcessAffinityMask":
                    {
                        if (e.Args.Length > 1)
                        {
                            // The argument is appended to the executable's base directory as it
                            // stands, with no separator added.
                            var ClassConfig = C_File.GetFileContent_List(Path_SDK_Root + e.Args[1]);

                            // Needs the mask line plus at least one process line.
                            if (ClassConfig.Count > 1)
                            {
                                try
                                {
                                    // The first line holds two binary masks separated by a comma,
                                    // the first used for mode 0 and the second for mode 1.
                                    string[] Mask_InfoArray = ClassConfig[0].Split(',');
                                    // Removed so that the loop below sees only the process lines.
                                    ClassConfig.RemoveAt(0);
                                    if (Mask_InfoArray.Length == 2)
                                    {
                                        // Both masks must have the same length, between 3 and 64
                                        // digits; otherwise no process line is applied.
                                        if (Mask_InfoArray[0].Length == Mask_InfoArray[1].Length && Mask_InfoArray[0].Length > 2&&Mask_InfoArray[0].Length <= 64)
                                        {
                                            UIntPtr dwPerfAffinityMask = new UIntPtr(Convert.ToUInt64(Mask_InfoArray[0], 2));
                                            UIntPtr dwBatMask = new UIntPtr(Convert.ToUInt64(Mask_InfoArray[1], 2));
                                            string[] ProcessName_MaskInfo = null;
                                            foreach (var mProcessName_MaskInfo in ClassConfig)
                                            {
                                                // Each line is "processID,mode". For example,
                                                // "1234,1" gives process 1234 the second mask.
                                                ProcessName_MaskInfo = mProcessName_MaskInfo.Split(',');
                                                if (ProcessName_MaskInfo.Length == 2)
                                                {
                                                    if (int.TryParse(ProcessName_MaskInfo[0], out int ProcessID))
                                                    {
                                                        // This condition guards the whole try below, so IDs
                                                        // of 4 and below are never touched.
                                                        if(ProcessID>4)
                                                        try
                                                        {
                                                            Process PrcoessInfo = Process.GetProcessById(ProcessID);
                                                            if (PrcoessInfo != null)
                                                            {
                                                                // A mode other than "0" or "1" leaves the process's
                                                                // affinity unchanged.
                                                                switch (ProcessName_MaskInfo[1])
                                                                {
                                                                    case "0":
                                                                        Define_Dll.SetProcessAffinityMask(PrcoessInfo.Handle, dwPerfAffinityMask);
                                                                        break;
                                                                    case "1":
                                                                        Define_Dll.SetProcessAffinityMask(PrcoessInfo.Handle, dwBatMask);
                                                                        break;
                                                                }
                                                                PrcoessInfo.Dispose();
                                                            }
                                                        }
                                                        catch { }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                    break;
                default:

                    break;
            }
            if (!IsHost)
            {
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Used as the folder for the file named in SetAllProcessAffinityMask.
        /// </summary>
        string Path_SDK_Root
        {
            get
            {
                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        /// <summary>
        /// Waits about 15 seconds after a browser page finishes loading, then ends the process.
        /// </summary>
        private void _WebBrowser_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            System.Threading.SpinWait.SpinUntil(() => false, 15000);
            Environment.Exit(0);
        }
    }
}
