/*
 * Appends timestamped text lines to a daily log file under a Case\Log folder in the common
 * application data directory, creating the folder and file on first use. Writes are serialized by
 * one lock. If the main file cannot be opened or written, the same line goes to a second file
 * whose name adds "nor", and a failure there is silently dropped. When an administrator creates
 * the main file, its existing access rules are widened with read and write rights.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows;

namespace UC_Dynamic
{
    class Log
    {
        /// <summary>
        /// Shared by every call, so lines from concurrent threads are written one at a time.
        /// </summary>
        static Object Recordlocker = new Object();

        /// <summary>
        /// Both paths embed the date taken when the static fields are initialized, so a
        /// long-running process keeps writing to the same pair of files after the day changes.
        /// </summary>
        static string RecordLogPath = string.Format(@"{0}\MSI\PELRAVEL Center\Case\Log\Log_{1}.log", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DateTime.Now.ToString("MM_dd_yyyy"));
        static string RecordLogPath_nor = string.Format(@"{0}\MSI\PELRAVEL Center\Case\Log\Log_nor_{1}.log", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DateTime.Now.ToString("MM_dd_yyyy"));
        static int Log_MaxSize = 5242880;
        /// <summary>
        /// Each line is "MM-dd-yyyy hh:mm:ss.fff | message" with a 12-hour clock; bFailed inserts
        /// "[ERROR] " before the message.
        /// </summary>
        public static void RecordLogWriter(string sMessage, bool bFailed = false)
        {
            if (!File.Exists(RecordLogPath))
            {
                JudgeAccessRights(RecordLogPath);
            }
            lock (Recordlocker)
            {
                try
                {
                    // AppendText opens or creates the file on each call, and the writer is
                    // released before returning, so no handle stays open between calls.
                    TextWriter textWriter = TextWriter.Synchronized(File.AppendText(RecordLogPath));
                    if (bFailed)
                        textWriter.WriteLine($"{DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff")} | [ERROR] {sMessage}");
                    else
                        textWriter.WriteLine($"{DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff")} | {sMessage}");
                    textWriter.Flush();
                    textWriter.Dispose();
                    textWriter.Close();
                    return;
                }
                catch
                {
                    // Any exception from the main file lands here; the fallback folder and file
                    // are created without changing access rights.
                    try
                    {
                        if (!File.Exists(RecordLogPath_nor))
                        {
                            Directory.CreateDirectory($@"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}\MSI\PELRAVEL Center\Case\Log\");
                            using (File.Create(RecordLogPath_nor))
                            {
                                
                            }
                        }
                        TextWriter textWriter = TextWriter.Synchronized(File.AppendText(RecordLogPath_nor));
                        if (bFailed)
                            textWriter.WriteLine($"{DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff")} | [ERROR] {sMessage}");
                        else
                            textWriter.WriteLine($"{DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff")} | {sMessage}");
                        textWriter.Flush();
                        textWriter.Dispose();
                        textWriter.Close();
                    }
                    catch
                    {
                    }
                    // Neither branch lets an exception reach the caller.
                    return;
                }
            }
        }


        /// <summary>
        /// @brief Set the directory specified to everyone modify rights
        /// @input dirName - directory to set the rights (modify to everyone)
        /// @return bool - true if function succeeds
        /// </summary>
        private static bool SetDirEveryoneAccess(string dirName)
        {
            try
            {
                if (Directory.Exists(dirName))
                {
                    DirectoryInfo dInfo = new DirectoryInfo(dirName);
                    DirectorySecurity dSecurity = dInfo.GetAccessControl();
                    // The rule grants Modify to the world SID and inherits to files and
                    // subfolders, while NoPropagateInherit limits inheritance to the directory's
                    // immediate children.
                    dSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(
                        WellKnownSidType.WorldSid, null),
                        FileSystemRights.Modify,
                        InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                        PropagationFlags.NoPropagateInherit,
                        AccessControlType.Allow));
                    dInfo.SetAccessControl(dSecurity);
                }
                // A directory that does not exist is not treated as an error: nothing changes and
                // true is returned.
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
        }

        public static void SetAccessRights(string fileName)
        {
            // Each rule that is not full control gets a read and write allow rule for the same account;
            // the security descriptor is reread for every rule so earlier changes are kept.
            foreach (FileSystemAccessRule item in File.GetAccessControl(fileName).GetAccessRules(true, true, typeof(NTAccount)))
            {
                // Rules are read as NTAccount names, so the same account name is reused in the new
                // rule.
                var user = item.IdentityReference.Value;

                if (item.FileSystemRights != FileSystemRights.FullControl)
                {
                    FileSecurity fs = File.GetAccessControl(fileName);
                    FileSystemAccessRule fsar = new FileSystemAccessRule(user, FileSystemRights.Read | FileSystemRights.Write, AccessControlType.Allow);
                    fs.AddAccessRule(fsar);
                    // Errors from reading or writing the security descriptor are not caught here
                    // and reach the caller.
                    File.SetAccessControl(fileName, fs);
                }
            }
        }
        /// <summary>
        /// Creates an empty file at dbpath when no directory exists at that path. The folder it
        /// creates is always the fixed log folder, whatever dbpath is.
        /// </summary>
        public static void JudgeAccessRights(string dbpath)
        {
            if (!Directory.Exists(dbpath))
            {
                //判断现有账户是否是管理员
                WindowsPrincipal wp = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                // Only the administrator branch widens access rules, and errors from
                // SetAccessRights there are not caught; the other branch ignores any creation
                // error.
                if (wp.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    Directory.CreateDirectory($@"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}\MSI\PELRAVEL Center\Case\Log\");
                    // The empty using block only closes the newly created file, so later appends
                    // can open it.
                    using (FileStream fs = File.Create(dbpath))
                    {

                    }
                    SetAccessRights(dbpath);
                }
                else
                {
                    try
                    {
                        Directory.CreateDirectory($@"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}\MSI\PELRAVEL Center\Case\Log\");
                        using (FileStream fs = File.Create(dbpath))
                        {

                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
