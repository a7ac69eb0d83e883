/*
 * Appends timestamped lines to two daily text logs under the machine-wide application data folder:
 * a general log and a cooling-wizard log. Each writer first makes sure its primary file exists,
 * then appends while holding one shared lock. If the append fails for any reason, it appends to a
 * matching "_nor" file instead. The helpers create the log folder and file, and when the process
 * runs as an administrator, they also widen the file's access rules so that other accounts can
 * read and write it.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Security.AccessControl;


namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// All members are static, so every caller in the process shares the same paths and lock.
    /// </summary>
    class Log
    {
        //设备能量启用相關Log位置
        private static object Recordlocker = new object();
        /// <summary>
        /// The date part of each file name is fixed once, when the static fields are first
        /// initialized, so a process that runs past midnight keeps writing to the file named after
        /// its first day.
        /// </summary>
        private static string RecordLogPath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Log\Log_{1}.log",
                                                             Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                             DateTime.Now.ToString("MM_dd_yyyy"));
        /// <summary>
        /// Fallback file that receives the general log's lines whenever appending to the primary
        /// file throws.
        /// </summary>
        private static string RecordLogPath_nor = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Log\Log_nor_{1}.log",
                                                                 Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                                 DateTime.Now.ToString("MM_dd_yyyy"));
        private static string RecordCWLogPath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Log\Log_CoolingWizard_{1}.log",
                                                                 Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                                 DateTime.Now.ToString("MM_dd_yyyy"));

        private static string RecordCWLogPath_nor = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Log\Log_CoolingWizard_nor_{1}.log",
                                                       Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                       DateTime.Now.ToString("MM_dd_yyyy"));
        /// <summary>
        /// 5 * 1024 * 1024 = 5,242,880 bytes.
        /// </summary>
        private static int Log_MaxSize = 5 * 1024 * 1024;


        /// <summary>
        /// Writes one line shaped like "MM-dd-yyyy HH:mm:ss.fff | message", or "MM-dd-yyyy
        /// HH:mm:ss.fff | [ERROR] message" when bFailed is true, to the general log.
        /// </summary>
        public static void RecordLogWriter(string sMessage, bool bFailed = false)
        {
            // The existence check and file creation run before the lock is taken, and any
            // exception thrown by JudgeAccessRights reaches the caller because it is outside the
            // try below.
            if (false == File.Exists(RecordLogPath))
            {
                JudgeAccessRights(RecordLogPath);
            }
            // The same lock object guards the cooling-wizard writer, so lines written to the two
            // logs are serialized against each other as well.
            lock (Recordlocker)
            {
                try
                {
                    // A new writer is opened for each message and closed at the end of it, so no
                    // file handle stays open between calls.
                    TextWriter tw = TextWriter.Synchronized(File.AppendText(RecordLogPath));
                    if (true == bFailed)
                    {
                        tw.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    }
                    else
                    {
                        tw.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    }
                    // Flushing before closing ensures the line reaches the file before the handle
                    // is released.
                    tw.Flush();
                    tw.Dispose();
                    tw.Close();
                }
                catch
                {
                    // Any failure on the primary path, such as being denied access or the folder
                    // being missing, ends up here, and the same line is retried against the
                    // fallback file.
                    try
                    {
                        // The folder is created first because File.Create cannot create missing
                        // parent directories.
                        if (false == File.Exists(RecordLogPath_nor))
                        {
                            Directory.CreateDirectory(string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Log\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                            // The stream returned by File.Create is disposed right away so that
                            // AppendText can open the file afterwards.
                            using (File.Create(RecordLogPath_nor))
                            { }
                        }
                        // If the fallback write also fails, the empty catch drops the message and
                        // the caller is never told.
                        TextWriter tw = TextWriter.Synchronized(File.AppendText(RecordLogPath_nor));
                        if (true == bFailed)
                        {
                            tw.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                        }
                        else
                        {
                            tw.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                        }
                        tw.Flush();
                        tw.Dispose();
                        tw.Close();
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Same steps as RecordLogWriter, but it uses the cooling-wizard primary and fallback
        /// paths.
        /// </summary>
        public static void RecordCWLogWriter(string sMessage, bool bFailed = false)
        {
            if (false == File.Exists(RecordCWLogPath))
            {
                JudgeAccessRights(RecordCWLogPath);
            }
            lock (Recordlocker)
            {
                try
                {
                    TextWriter tw = TextWriter.Synchronized(File.AppendText(RecordCWLogPath));
                    if (true == bFailed)
                    {
                        tw.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    }
                    else
                    {
                        tw.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    }
                    tw.Flush();
                    tw.Dispose();
                    tw.Close();
                }
                catch
                {
                    // Fallback for the cooling-wizard log; it creates the folder and the "_nor"
                    // file as needed.
                    try
                    {
                        if (false == File.Exists(RecordCWLogPath_nor))
                        {
                            Directory.CreateDirectory(string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Log\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                            using (File.Create(RecordCWLogPath_nor))
                            { }
                        }
                        TextWriter tw = TextWriter.Synchronized(File.AppendText(RecordCWLogPath_nor));
                        if (true == bFailed)
                        {
                            tw.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                        }
                        else
                        {
                            tw.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                        }
                        tw.Flush();
                        tw.Dispose();
                        tw.Close();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the directory is missing, because no rule is applied in that case, and
        /// returns false only when reading or writing its access control throws.
        /// </summary>
        private static bool SetDirEveryoneAccess(string dirName)
        {
            try
            {
                if (Directory.Exists(dirName))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(dirName);
                    DirectorySecurity dirSecurity = dirInfo.GetAccessControl();
                    // Grants the Everyone SID full control. Because of NoPropagateInherit, the
                    // rule is inherited by the directory's direct files and subfolders but not by
                    // anything below them.
                    dirSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
                    dirInfo.SetAccessControl(dirSecurity);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Exceptions from reading or writing the ACL are not caught here and pass up to the
        /// caller.
        /// </summary>
        public static void SetAccessRights(string fileName)
        {
            // The two true arguments include both explicit and inherited rules, and each identity
            // is resolved to an account name.
            AuthorizationRuleCollection rules = File.GetAccessControl(fileName).GetAccessRules(true, true, typeof(NTAccount));//获得指定文件的ACL规则集合
            foreach (FileSystemAccessRule rule in rules)//遍历规则集合，
            {
                string UserName = rule.IdentityReference.Value;

                FileSystemRights Rights = rule.FileSystemRights;
                // Only an exact FullControl value is skipped, so a rule holding any other set of
                // rights, even a broad one, gets an extra rule.
                if (Rights != FileSystemRights.FullControl)
                {
                    // The ACL is read again on every pass, so each added rule builds on the one
                    // saved by the previous pass.
                    FileSecurity fileSecurity = File.GetAccessControl(fileName);
                    // Adds an allow rule for Read and Write for that same identity, whatever
                    // rights it held before.
                    FileSystemAccessRule everyoneFileSystemAccessRule = new FileSystemAccessRule(UserName, FileSystemRights.Read | FileSystemRights.Write, AccessControlType.Allow);
                    fileSecurity.AddAccessRule(everyoneFileSystemAccessRule);
                    File.SetAccessControl(fileName, fileSecurity);
                }
            }
        }
        /// <summary>
        /// Creates the log folder and an empty file at dbpath. File.Create truncates a file that
        /// already exists.
        /// </summary>
        public static void JudgeAccessRights(string dbpath)
        {
            if (!Directory.Exists(dbpath))
            {
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(identity);
                // Only an administrator goes on to change the new file's access rules, and
                // failures in this branch are not caught.
                if (principal.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    Directory.CreateDirectory(string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Log\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));

                    //使⽤using語句確保⽂件被正常關閉
                    using (FileStream fs = File.Create(dbpath))
                    {
                    }
                    // Must run after the file is created, because SetAccessRights reads the ACL of
                    // an existing file.
                    SetAccessRights(dbpath);
                }
                else
                {
                    // A standard user gets no ACL change, and a failure to create the folder or
                    // file is swallowed, which leaves the writer to fall back to its "_nor" file.
                    try
                    {
                        Directory.CreateDirectory(string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Log\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                        //使⽤using語句確保⽂件被正常關閉
                        using (FileStream fs = File.Create(dbpath))
                        {
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
