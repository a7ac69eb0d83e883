/*
 * Appends timestamped lines to a per-user, per-day text log under the common application data
 * folder. It swallows every failure, so Print never throws to its callers. Before each write it
 * creates the folder and deletes a file that has grown past 5 MB. After the write it widens the
 * current user's rule on the file to FullControl.
 */
using System;
using System.IO;
using System.Security;
using System.Text;
using System.Security.Principal;

namespace RenteRix
{
    public class C_Log
    {
        // 24h session id to separate daily log
        private static string s_Path = get_current_User_SID();

        /// <summary>
        /// Computed once, when the class initializes. The folder is the user's SID under a fixed
        /// subfolder of CommonApplicationData, and the file is Toast_ followed by the date in
        /// yyyy_MM_dd form, so a process running past midnight keeps writing its first day's file.
        /// </summary>
        private static string Log_FilePath = string.Format(@"{0}{1}\{2}_{3}.txt", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"\MSI\PELRAVEL Center\DCv2\"+ s_Path, "Toast", System.DateTime.Now.ToString("yyyy_MM_dd"));

        private static string get_current_User_SID()
        {
            return WindowsIdentity.GetCurrent().User.Value;
        }

        /// <summary>
        /// A current-user rule lacking FullControl is widened to FullControl for that user. Failures
        /// are ignored, so logging never throws from here.
        /// </summary>
        private static void SetAccessRights(string fileName)
        {
            foreach (var ac in File.GetAccessControl(fileName).GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount)))
            {
                string accessRuleValue = ((System.Security.Principal.NTAccount)((System.Security.AccessControl.FileSystemAccessRule)ac).IdentityReference).Value;
                if (((System.Security.AccessControl.FileSystemAccessRule)ac).FileSystemRights != System.Security.AccessControl.FileSystemRights.FullControl
                    && string.Equals(accessRuleValue, WindowsIdentity.GetCurrent().Name, StringComparison.OrdinalIgnoreCase))
                {
                    System.Security.AccessControl.FileSecurity accessControl = File.GetAccessControl(fileName);
                    System.Security.AccessControl.FileSystemAccessRule rule = new System.Security.AccessControl.FileSystemAccessRule(accessRuleValue, System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow);
                    try
                    {
                        accessControl.AddAccessRule(rule);
                        File.SetAccessControl(fileName, accessControl);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public static void Print(string In_LogContent)
        {
            try
            {

                // Creates the per-user folder that holds the log file; CreateDirectory does
                // nothing when the folder already exists.
                if (!Directory.Exists(Log_FilePath))
                {
                    System.IO.Directory.CreateDirectory(
                      string.Format("{0}{1}",
                      Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"\MSI\PELRAVEL Center\DCv2\" + s_Path));
                }
            }
            catch
            {
            }
            if (!string.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    FileInfo fi = new FileInfo(Log_FilePath);
                    // The limit is 1024 * 1024 * 5 = 5,242,880 bytes. A larger file is deleted,
                    // and the write below starts a new one.
                    if (fi.Exists && fi.Length > 1024 * 1024 * 5)
                    {
                        fi.Delete();
                    }

                    // The file is opened in append mode and closed on every call, so each line is
                    // on disk before Print returns.
                    using (StreamWriter str = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        str.WriteLine(string.Format("{0}      {1}", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                        str.Flush();
                    }

                    SetAccessRights(Log_FilePath);
                }
                catch
                {
                }
            }
        }
    }
}
