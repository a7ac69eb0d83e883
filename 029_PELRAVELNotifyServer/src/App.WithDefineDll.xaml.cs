/*
 * Runs as a one-shot command handler: Application_Startup reads the first command-line argument,
 * performs one action for it, and then ends the process. "Check_UI_Status" looks for a matching
 * package folder under the local app data Packages directory and writes a status number to a
 * registry value through C_Registry. "ShowUI" starts a given path. The two affinity commands parse
 * base-2 mask strings and apply them to processes by ID through the kernel32 import in Define_Dll.
 * Most branches catch and ignore exceptions, so those failures still reach the exit at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Diagnostics;
using System.Windows.Forms;
using CS_CommonAPI;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.IO;

namespace PELRAVEL.NotifyServer
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// With no arguments or an unknown command, no case runs and control falls straight to the
        /// exit check. Clost_APP stays false throughout this method, so every path that returns
        /// normally calls Environment.Exit(0).
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            string[] Path_UI = null;
            string CMD;
            bool UI_Check = false;
            bool Clost_APP = false;

            if (e.Args != null && e.Args.Length != 0)
            {
                CMD = e.Args[0];
                switch (CMD)
                {
                    case "Check_UI_Status":
                        try
                        {
                            //檢查安裝方式
                            Path_UI = Directory.GetDirectories(Environment.GetEnvironmentVariable("LocalAppData") + @"\Packages");

                            // Directory.GetDirectories throws rather than returning null when the
                            // Packages folder is missing, and the empty catch then skips every
                            // registry write.
                            if (Path_UI != null)
                            {
                                for (int i = 0; i < Path_UI.Length; i++)
                                {
                                    // The match is a substring test on the full folder path. The
                                    // first hit records status 0 and stops the loop.
                                    if (Path_UI[i].Contains(@"9426MICRO-STARINTERNATION.PELRAVELCenter"))
                                    {
                                        UI_Check = true;

                                        C_Registry.SetKeyValue(@"Component\SDK", "UI Status", 0, RegistryValueKind.DWord);
                                        break;
                                    }
                                }
                            }

                            //檢查反安裝狀態
                            if (!UI_Check)
                            {
                                // Without the package, the stored value alternates: a stored 1
                                // becomes 2, and any other value becomes 1. Starting from 0,
                                // repeated checks therefore give 1, 2, 1, 2.
                                if (C_Registry.GetKeyIntValue(@"Component\SDK", "UI Status") == 1)
                                {
                                    C_Registry.SetKeyValue(@"Component\SDK", "UI Status", 2, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue(@"Component\SDK", "UI Status", 1, RegistryValueKind.DWord);
                                }
                            }
                        }
                        catch 
                        {
                        }
                        break;
                    case "ShowUI":
                        if (e.Args.Length > 1)
                        {
                            Process.Start(e.Args[1]);
                            // The condition is always false, so this blocks for the full 1000 ms
                            // timeout before reaching the exit.
                            SpinWait.SpinUntil(() => (false), 1000);
                        }
                        break;
                    case "SetProcessAffinityMask":
                        // Args[1] is a base-2 string, limited to 64 digits so that it fits in a
                        // UInt64. For example, "0101" converts to 5, which selects logical
                        // processors 0 and 2. Args[2] is the target process ID.
                        if(e.Args.Length > 2 && e.Args[1].Length <=64)
                        {
                            try
                            {
                                nuint Mask = new UIntPtr(Convert.ToUInt64(e.Args[1], 2));
                                int ID;
                                if(int.TryParse(e.Args[2], out ID))
                                {
                                    // GetProcessById throws for an ID with no running process
                                    // rather than returning null, so that case ends in the catch
                                    // below.
                                    Process Proc = Process.GetProcessById(ID);
                                    if (Proc != null)
                                    {
                                        Define_Dll.SetProcessAffinityMask(Proc.Handle, Mask);
                                        Proc.Dispose();
                                    }
                                }
                            }
                            catch
                            { 
                            }
                        }
                        break;
                    case "SetAllProcessAffinityMask":
                        if (e.Args.Length > 1)
                        {
                            // The file name is appended directly to the executable's base
                            // directory. The first line must hold two comma-separated base-2
                            // masks. Each later line has the form "processId,group", where group
                            // "0" or "1" chooses the mask. Count > 1 requires the mask line plus
                            // at least one process line.
                            List<string> Content = C_File.GetFileContent_List(Path_SDK_Root + e.Args[1]);
                            if (Content.Count > 1)
                            {
                                try
                                {
                                    string[] Masks = Content[0].Split(',');
                                    Content.RemoveAt(0);
                                    // Both masks must have the same length, from 3 to 64 digits.
                                    // For example, "1100,0011" gives Mask0 = 12 and Mask1 = 3.
                                    if (Masks.Length == 2 && Masks[0].Length == Masks[1].Length && Masks[0].Length > 2 && Masks[0].Length <= 64)
                                    {
                                        nuint Mask0 = new UIntPtr(Convert.ToUInt64(Masks[0], 2));
                                        nuint Mask1 = new UIntPtr(Convert.ToUInt64(Masks[1], 2));

                                        string[] ProcSz = null;
                                        foreach (string Name in Content)
                                        {
                                            ProcSz = Name.Split(',');
                                            // Lines without exactly two fields, with a non-numeric
                                            // ID, or with an ID of 4 or less are skipped. Each
                                            // process has its own try, so one failure does not
                                            // stop the remaining lines. A group other than "0" or
                                            // "1" leaves the process unchanged.
                                            if (ProcSz.Length == 2 && int.TryParse(ProcSz[0], out int ID) && ID > 4)
                                            {
                                                try
                                                {
                                                    Process Proc = Process.GetProcessById(ID);
                                                    if (Proc != null)
                                                    {
                                                        switch (ProcSz[1])
                                                        {
                                                            case "0":
                                                                Define_Dll.SetProcessAffinityMask(Proc.Handle, Mask0);
                                                                break;
                                                            case "1":
                                                                Define_Dll.SetProcessAffinityMask(Proc.Handle, Mask1);
                                                                break;
                                                        }
                                                        Proc.Dispose();
                                                    }
                                                }
                                                catch 
                                                {
                                                }
                                            }
                                        }
                                    }
                                }
                                catch 
                                {
                                }
                            }
                        }
                        break;
                }
            }

            if (!Clost_APP)
            {
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// SDK 根路徑
        /// </summary>
        private string Path_SDK_Root
        {
            // Used as a prefix for file names given on the command line.
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// 網頁載入完畢
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            //暫停 15 秒
            SpinWait.SpinUntil(() => (false), 15000);
            //關閉程式
            Environment.Exit(0);
        }
    }

    /// <summary>
    /// The mask is declared as nuint to match the pointer-sized affinity mask of the Windows call.
    /// Callers ignore the returned bool.
    /// </summary>
    internal static class Define_Dll
    {
        [DllImport("kernel32.dll")]
        public static extern bool SetProcessAffinityMask(IntPtr hProcess, nuint dwProcessAffinityMask);
    }
}
