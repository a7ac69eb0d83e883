/*
 * Works out the company and application folders under the machine-wide data folder and creates
 * them with Modify rights for the built-in Users group. It also makes sure a given file exists,
 * creating the folders first if the settings folder is missing. Smaller helpers clean up file
 * names, wrap Path.Combine and start a file on its own thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using System.Threading;
using Dragon_Center.Libraries;


namespace Dragon_Center.Libraries
{
    class FileProcess
    {
        internal static string CompanyFolderPath  {
            get {
                return Path.Combine(Constants.__FOLDER_PATH_CommonApplicationData__, Constants.__FOLDER_NAME_COMPANY__);
            }
        }

        internal static string ApplicationFolderPath {
            get {
                return Path.Combine(CompanyFolderPath,Constants.__FOLDER_NAME_APPLICATION__);
            }
        }
        /// <summary>
        /// Access rules are added only to folders this call creates; folders that already exist
        /// keep their permissions. Any exception is discarded, so the caller gets no signal and a
        /// partly built tree stays as it is.
        /// </summary>
        internal static void CreateAppDataFolders(bool allUsers)
        {
            try
            {
                                           bool CMD_configChanged;  CMD_configChanged = false;
                              SecurityIdentifier loccalUG = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);

                if (!Directory.Exists(CompanyFolderPath))
                {
                    DirectoryInfo folderInfo = Directory.CreateDirectory(CompanyFolderPath);
                    System.Security.AccessControl.DirectorySecurity fsec = folderInfo.GetAccessControl();
                    // This rule has no inheritance flags, so it covers the company folder itself
                    // and not its contents.
                    System.Security.AccessControl.AccessRule access_rule = new System.Security.AccessControl.FileSystemAccessRule(loccalUG, System.Security.AccessControl.FileSystemRights.Modify, System.Security.AccessControl.AccessControlType.Allow);
                    fsec.ModifyAccessRule(System.Security.AccessControl.AccessControlModification.Add, access_rule, out CMD_configChanged);
                    folderInfo.SetAccessControl(fsec);
                }

                if (!Directory.Exists(ApplicationFolderPath))
                {
                    DirectoryInfo folderInfo = Directory.CreateDirectory(ApplicationFolderPath);
                    if (allUsers)
                    {
                        System.Security.AccessControl.DirectorySecurity fsec = folderInfo.GetAccessControl();
                        // InheritOnly with object and container inheritance applies Modify to the
                        // files and subfolders created later, not to the application folder
                        // itself.
                        System.Security.AccessControl.AccessRule access_rule = new System.Security.AccessControl.FileSystemAccessRule(loccalUG, System.Security.AccessControl.FileSystemRights.Modify, System.Security.AccessControl.InheritanceFlags.ObjectInherit | System.Security.AccessControl.InheritanceFlags.ContainerInherit, System.Security.AccessControl.PropagationFlags.InheritOnly, System.Security.AccessControl.AccessControlType.Allow);
                        fsec.ModifyAccessRule(System.Security.AccessControl.AccessControlModification.Add, access_rule, out CMD_configChanged);
                        folderInfo.SetAccessControl(fsec);
                    }
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each character that is invalid in a file name becomes an underscore, so "a:b?.txt"
        /// becomes "a_b_.txt". A null input throws when Replace is called.
        /// </summary>
        internal static string ConvertToValidFilename(string filename)
        {
            foreach(char invalid in System.IO.Path.GetInvalidFileNameChars())
            {
                filename=filename.Replace(invalid, '_');
            }
            return filename;
        }

        /// <summary>
        /// Path.Combine drops earlier parts when a later part is rooted, so ("C:\a", "D:\b") gives
        /// "D:\b".
        /// </summary>
        internal static string CombinePath(params string[] paths)
        {
            return Path.Combine(paths);
        }
        internal static string CombinePath(string path1)
        {
            return Path.Combine(new string[] { path1});
        }
        internal static string CombinePath(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }
        internal static string CombinePath(string path1, string path2, string path3)
        {
            return Path.Combine(path1, path2, path3);
        }
        internal static string CombinePath(string path1, string path2, string path3, string path4)
        {
            return Path.Combine(path1, path2, path3, path4);
        }

        /// <summary>
        /// This returns at once, and the new thread is a foreground thread. Setting the current
        /// directory changes it for the whole process. For a bare file name, GetDirectoryName
        /// returns an empty string, so SetCurrentDirectory throws, and that error, like a failed
        /// start, is only written to debug output. Close releases the process handle without
        /// waiting for the process or ending it.
        /// </summary>
        internal static void StartExecutionThread(string filepath)
        {
            Thread thread = new Thread(new ThreadStart(() => {
                try {
                    Directory.SetCurrentDirectory(Path.GetDirectoryName(filepath));
                    Process process = new Process()
                    {
                        StartInfo = { FileName = filepath, UseShellExecute = true, RedirectStandardOutput = false },
                        EnableRaisingEvents = true,
                    };
                    process.Start();
                    process.Close();
                } catch (Exception eeeeeex) { System.Diagnostics.Debug.WriteLine("可能目錄和檔案搬移問題,而使啟動exe時, 找不到相關檔案. => " + eeeeeex.Message); }
            }));
            thread.Start();
              }

        /// <summary>
        /// The folders are created only when the settings folder is missing. If the file is in some
        /// other folder that does not exist, File.Create throws, because nothing here catches it.
        /// Close releases the new stream so the file can be opened later.
        /// </summary>
        internal static void FileExistence(string filename)
        {
            if (!File.Exists(filename))
            {
                if (!Directory.Exists(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__))
                {
                    CreateAppDataFolders(true);
                }
                File.Create(filename).Close();
            }
        }
    }
}
