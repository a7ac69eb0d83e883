/*
 * Hides its console, limits each Windows user to one running copy through a global named mutex
 * keyed by the user's SID, and stops unless the process runs as an administrator. Main then adds
 * Allow FullControl entries to a fixed set of data files under the common application data folder
 * through SetAccessRights, first copying one of them into a folder named after the user's SID.
 * Each file step runs in its own try block that swallows exceptions, so a missing file or a
 * refused ACL change skips only that step. Print appends timestamped lines to a daily log,
 * choosing the admin or normal file by role.
 */
using System;
using System.Text;
using System.IO;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using System.Threading;
using System.Security.Principal;
using System.Security.AccessControl;

namespace CMD_Tool
{
    class Program
    {
        //In order to set Hide/Show CONSOLE
        const int SW_HIDE = 0;
        const int SW_SHOW = 5;

        [DllImport("kernel32.dll")]
        static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// The SID suffix makes the mutex per user, and the Global prefix makes it visible across
        /// all sessions on the machine.
        /// </summary>
        static string PELRAVELCenterCMD_AppGuid = @"Global\MC_CMD_AccessRight" + get_current_User_SID();
        static Mutex _Mutex = null;

        /// <summary>
        /// The date in the name starts a new log file each day, inside a folder named after the
        /// user's SID.
        /// </summary>
        static string Log_FilePath = string.Format("{0}{1}\\{2}_{3}.txt", Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\DCv2\\" + get_current_User_SID(), "CMD_Tool", DateTime.Now.ToString("yyyy_MM_dd"));
        static string Admin_Log_FilePath = string.Format("{0}{1}\\{2}_{3}.txt", Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\DCv2\\" + get_current_User_SID(), "Admin_CMD_Tool", DateTime.Now.ToString("yyyy_MM_dd"));

        static private string get_current_User_SID()
        {
            return WindowsIdentity.GetCurrent().User.Value;
        }

        static int Main(string[] args)
        {
            ShowWindow(GetConsoleWindow(), SW_HIDE);

            // With initiallyOwned true, the creating process already owns the mutex, so WaitOne(0)
            // returns true at once. If another process holds it, WaitOne(0) returns false and this
            // copy exits.
            _Mutex = new Mutex(true, PELRAVELCenterCMD_AppGuid);
            if (!_Mutex.WaitOne(0, false))
            {
                _Mutex.Close();
                _Mutex.Dispose();
                Environment.Exit(0);
            }

            // A non-administrator returns 0, the same code as a completed run.
            if (!Check_Administrator())
            {
                return 0;
            }

            try
            {
                string DisableCloseMinimize_Path = string.Format("{0}{1}", Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\DCv2\\Disable_CloseMinimize.dat");
                if (File.Exists(DisableCloseMinimize_Path))
                {
                    SetAccessRights(DisableCloseMinimize_Path);
                }
            }
            catch (Exception)
            {

            }

            try
            {
                string DisableStartup_Path = string.Format("{0}{1}", Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\DCv2\\DisableStartup_PELRAVEL_Center.dat");
                if (File.Exists(DisableStartup_Path))
                {
                    SetAccessRights(DisableStartup_Path);
                }
            }
            catch (Exception)
            {

            }

            try
            {
                string inno_install_Path = string.Format("{0}{1}", Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\DCv2\\inno_install.dat");
                if (File.Exists(inno_install_Path))
                {
                    SetAccessRights(inno_install_Path);

                    // The copy is made only when the per-user file is absent, so an existing
                    // per-user copy is kept.
                    string user_inno_install_Path = string.Format("{0}{1}", Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\DCv2\\" + get_current_User_SID() + "\\\\inno_install.dat");
                    if (!File.Exists(user_inno_install_Path))
                    {
                        File.Copy(inno_install_Path, user_inno_install_Path);
                    }
                    SetAccessRights(user_inno_install_Path);

                    // The shared original is deleted only after the copy and both ACL changes
                    // succeed, because any exception jumps past this line.
                    File.Delete(inno_install_Path);
                }
            }
            catch (Exception)
            {

            }

            try
            {
                // This search uses a different root folder under common application data than the
                // .dat files above.
                var Path = @Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData).ToString() + @"\MSI\PELRAVEL Center\DCv2";
                var filename = "user.config";

                // The search covers every subfolder. A missing root folder throws here and is
                // swallowed by the catch below.
                foreach (var file in Directory.GetFiles(Path, filename, System.IO.SearchOption.AllDirectories))
                {
                    if (file.Length > 0 && File.Exists(file))
                    {
                        // Passing true grants FullControl to the current user's SID rather than to
                        // each identity already on the file.
                        SetAccessRights(file, true);
                    }
                }
            }
            catch
            {

            }


            return 0;
        }

        public static bool Check_Administrator()
        {
            bool flag = false;
            using (WindowsIdentity current = WindowsIdentity.GetCurrent())
            {
                flag = new WindowsPrincipal(current).IsInRole(WindowsBuiltInRole.Administrator);
            }
            return flag;
        }

        public static void Print(string In_LogContent)
        {
            if (!Directory.Exists(Program.Log_FilePath))
            {
                Directory.CreateDirectory(string.Format("{0}{1}", Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\DCv2\\" + get_current_User_SID()));
            }
            if (!string.IsNullOrEmpty(In_LogContent))
            {
                try
                {                    
                    if (Check_Administrator())
                    {
                        FileInfo fileInfo = new FileInfo(Admin_Log_FilePath);
                        // 5242880 bytes is 5 × 1024 × 1024, i.e. 5 MiB. Past that size the file is
                        // deleted, and the appending StreamWriter below creates it again empty.
                        if (fileInfo.Exists && fileInfo.Length > 5242880L)
                        {
                            fileInfo.Delete();
                        }
                        using (StreamWriter streamWriter = new StreamWriter(Admin_Log_FilePath, true, Encoding.UTF8))
                        {
                            streamWriter.WriteLine(String.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                            streamWriter.Flush();
                        }

                        // Returning here means an administrator's line goes only to the admin log,
                        // never to both files.
                        return;
                    }

                    FileInfo file_fileInfo = new FileInfo(Log_FilePath);
                    if (file_fileInfo.Exists && file_fileInfo.Length > 5242880L)
                    {
                        file_fileInfo.Delete();
                    }
                    using (StreamWriter file_streamWriter = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        file_streamWriter.WriteLine(String.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                        file_streamWriter.Flush();
                    }
                }
                catch
                {
                }
            }
        }

        public static void SetAccessRights(string fileName, bool currentUserOnly = false)
        {
            // The two true arguments include explicit and inherited rules, with identities
            // translated to account names.
            foreach (FileSystemAccessRule rule in File.GetAccessControl(fileName).GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount)))
            {
                string IdentityReference_Vaule = rule.IdentityReference.Value;

                // The comparison is exact, so any rule that is not exactly FullControl qualifies,
                // including Deny rules. For example, a Read rule for Users gives Users an Allow
                // FullControl entry.
                if (rule.FileSystemRights != FileSystemRights.FullControl)
                {
                    // The descriptor is read again for each rule, so entries written in earlier
                    // iterations are kept.
                    FileSecurity fSecurity2 = File.GetAccessControl(fileName);
                    // With currentUserOnly, every qualifying rule adds the same entry for the
                    // current user's SID. Without it, the entry goes to that rule's own identity.
                    FileSystemAccessRule fSystemRule = currentUserOnly
                        ? new FileSystemAccessRule(new SecurityIdentifier(get_current_User_SID()), FileSystemRights.FullControl, AccessControlType.Allow)
                        : new FileSystemAccessRule(IdentityReference_Vaule, FileSystemRights.FullControl, AccessControlType.Allow);
                    fSecurity2.AddAccessRule(fSystemRule);
                    File.SetAccessControl(fileName, fSecurity2);
                }
            }
        }
    }
}
