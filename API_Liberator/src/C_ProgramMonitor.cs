using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using CS_CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace API_Liberator
{
    /// <summary>
    /// Switches the first keypad's profile by the program in the foreground: a folder of the page
    /// linked to a program (its FolderLink) is taken when that program comes to the foreground, by
    /// writing the folder's first profile to TargetProfileID, which the page's watcher applies. The
    /// list of linked folders is read from the page's folder files when the page saves them.
    /// </summary>
    internal static class C_ProgramMonitor
    {
        /// <summary>A linked program, and the folder and profile it switches to.</summary>
        internal class Link
        {
            internal string Program;
            internal Guid FolderID;
            internal Guid ProfileID;
        }

        /// <summary>
        /// The fields of the page's folder file (Liberator_Folder) that the links take, named as the
        /// page's Json.NET save writes them (it ignores their DataMember names: the class is no DataContract).
        /// </summary>
        private class FolderFile
        {
            public Guid FolderID { get; set; }
            public string FolderLink { get; set; }
            public List<ProfileFile> ProfileList { get; set; }
        }

        private class ProfileFile
        {
            public Guid ProfileID { get; set; }
        }

        private const int Period = 1000;
        private static readonly object Gate = new object();
        private static List<Link> Links = new List<Link>();
        private static Timer MonitorTimer;
        private static string LastProgram;
        private static bool ForegroundFailLogged;

        /// <summary>Reads the links again and watches the foreground while there is any.</summary>
        internal static int Update()
        {
            List<Link> links = Load(DataCenter.FolderPath);
            lock (Gate)
            {
                Links = links;
                LastProgram = null;
                if (links.Count > 0 && MonitorTimer == null)
                    MonitorTimer = new Timer(Tick, null, Period, Period);
                else if (links.Count == 0)
                    Stop();
            }
            return links.Count;
        }

        internal static void Stop()
        {
            lock (Gate)
            {
                MonitorTimer?.Dispose();
                MonitorTimer = null;
            }
        }

        /// <summary>The linked folders among the page's folder files, each with its first profile.</summary>
        internal static List<Link> Load(string Folder)
        {
            var links = new List<Link>();
            if (!Directory.Exists(Folder))
                return links;
            foreach (string file in Directory.GetFiles(Folder, "*.json", SearchOption.AllDirectories))
            {
                try
                {
                    FolderFile folder = JsonConvert.DeserializeObject<FolderFile>(File.ReadAllText(file));
                    if (folder != null && !string.IsNullOrWhiteSpace(folder.FolderLink) && folder.ProfileList?.Count > 0)
                        links.Add(new Link { Program = folder.FolderLink, FolderID = folder.FolderID, ProfileID = folder.ProfileList[0].ProfileID });
                }
                catch (Exception ex)
                {
                    C_Log.Print("Liberator: folder file " + file + ": " + ex.Message);
                }
            }
            return links;
        }

        /// <summary>
        /// The profile to switch to when Program comes to the foreground: that of the first folder
        /// linked to it, unless that folder is already in use; Guid.Empty for none.
        /// </summary>
        internal static Guid Target(IEnumerable<Link> Links, string Program, string CurrentFolderID)
        {
            Link link = Links.FirstOrDefault(l => string.Equals(l.Program, Program, StringComparison.OrdinalIgnoreCase));
            if (link == null || string.Equals(link.FolderID.ToString(), CurrentFolderID, StringComparison.OrdinalIgnoreCase))
                return Guid.Empty;
            return link.ProfileID;
        }

        private static void Tick(object State)
        {
            string program = ForegroundProgram();
            List<Link> links;
            lock (Gate)
            {
                if (program == null || program == LastProgram)
                    return;
                LastProgram = program;
                links = Links;
            }
            Guid target = Target(links, program, C_Registry.GetKeyValue(DataCenter.RegPath_Sync, DataCenter.CurrentFolderID));
            if (target != Guid.Empty)
            {
                C_Log.Print("Liberator: " + program + " in the foreground, profile " + target + ".");
                C_Registry.SetKeyValue(DataCenter.RegPath_Data, DataCenter.TargetProfileID, target.ToString(), RegistryValueKind.String);
            }
        }

        /// <summary>The full path of the foreground window's program; null when there is none or Windows cannot tell.</summary>
        private static string ForegroundProgram()
        {
            try
            {
                IntPtr window = GetForegroundWindow();
                if (window == IntPtr.Zero || GetWindowThreadProcessId(window, out uint processId) == 0)
                    return null;
                IntPtr process = OpenProcess(PROCESS_QUERY_LIMITED_INFORMATION, false, processId);
                if (process == IntPtr.Zero)
                    return null;
                try
                {
                    var name = new StringBuilder(1024);
                    uint size = (uint)name.Capacity;
                    return QueryFullProcessImageName(process, 0, name, ref size) ? name.ToString() : null;
                }
                finally
                {
                    CloseHandle(process);
                }
            }
            catch (Exception ex)
            {
                // No user32/kernel32 (not Windows): the monitor finds no program, logged once.
                if (!ForegroundFailLogged)
                {
                    ForegroundFailLogged = true;
                    C_Log.Print("Liberator: no foreground program: " + ex.Message);
                }
                return null;
            }
        }

        private const uint PROCESS_QUERY_LIMITED_INFORMATION = 0x1000;

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr OpenProcess(uint dwDesiredAccess, bool bInheritHandle, uint dwProcessId);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool QueryFullProcessImageName(IntPtr hProcess, uint dwFlags, StringBuilder lpExeName, ref uint lpdwSize);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr hObject);
    }
}
