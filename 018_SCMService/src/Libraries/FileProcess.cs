/*
 * File-system helpers for the service's data folders: creating and deleting folders, copying a
 * tree, cleaning file names, joining paths, and creating the ProgramData company and application
 * folders with an explicit access list. The deletion routines first ask
 * SecureFileOperations.IsSymbolicLinkOrReparsePoint about each path and refuse or skip reparse
 * points. The public DeleteFolder goes through the private recursive overload, then waits briefly
 * on a FileSystemWatcher for the deletion to show. Caught errors go to Helpers.ShowDebug with its
 * flag false, which outputs nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using SCM_Service.Libraries;

namespace SCM_Service.Libraries
{
    class FileProcess
    {
        #region -----   1031 Log with file type [MSFT]

        /// <summary>
        /// Empties a folder by deleting it when present and recreating it. Returns false if the
        /// delete fails (the folder is left as it was) or if the create fails.
        /// </summary>
        public static Boolean CreateTempFolder(string FolderPath)
        {
            Boolean OK = true;

            if (Directory.Exists(FolderPath))
                OK = DeleteDirectory(FolderPath);

            if (OK == false)
                return OK;

            OK = CreateFolder(FolderPath);
            return OK;
        }

        /// <summary>
        /// Returns true also when the folder already exists; any exception becomes false.
        /// </summary>
        public static Boolean CreateFolder(string FolderPath)
        {
            try
            {
                if (Directory.Exists(FolderPath) == false)
                    Directory.CreateDirectory(FolderPath);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false when the path or any folder above it is a reparse point; otherwise it
        /// removes the whole tree with Directory.Delete. A missing folder makes Directory.Delete
        /// throw, so that case also returns false.
        /// </summary>
        public static Boolean DeleteDirectory(string FolderPath)
        {
            try
            {
                // SECURITY: Check if the directory is a symbolic link or reparse point
                // to prevent deleting directories outside allowed boundaries via junction attacks.
                if (SecureFileOperations.IsSymbolicLinkOrReparsePoint(FolderPath))
                {
                    Helpers.ShowDebug($"SECURITY WARNING: Attempted to delete a symbolic link directory: {FolderPath}", false);
                    return false;
                }

                Directory.Delete(FolderPath, true);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Walks the tree itself: subfolders first, then files, then the folder. Reparse-point
        /// subfolders and files are passed over, and each call re-checks the whole ancestor chain
        /// of its path.
        /// </summary>
        private static void DeleteDirectory(string path, bool recursive)
        {
            try
            {
                // SECURITY: Never traverse or delete reparse points during recursion!
                if (SecureFileOperations.IsSymbolicLinkOrReparsePoint(path))
                {
                    Helpers.ShowDebug($"SECURITY WARNING: Attempted to delete a symbolic link directory: {path}", false);
                    return;
                }

                if (recursive)
                {
                    string[] subfolders = Directory.GetDirectories(path);
                    foreach (string subfolder in subfolders) // the recursive part for deleting subfolders
                        DeleteDirectory(subfolder, recursive);
                }

                string[] files = Directory.GetFiles(path);
                foreach (string file in files)
                {
                    // SECURITY: Never overwrite/delete reparse point files!
                    if (SecureFileOperations.IsSymbolicLinkOrReparsePoint(file))
                    {
                        Helpers.ShowDebug($"SECURITY WARNING: Skipped deletion of symbolic link file: {file}", false);
                        continue;
                    }

                    FileAttributes attributes = File.GetAttributes(file);

                    // The read-only bit is cleared first because File.Delete throws on a read-only
                    // file; XOR can only clear here, since the bit is known to be set.
                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        File.SetAttributes(file, attributes ^ FileAttributes.ReadOnly);

                    File.Delete(file);
                }

                try
                {
                    Directory.Delete(path, recursive);
                }
                catch(Exception e)
                {
                    Helpers.ShowDebug(e.Message, false);
                }
            }
            catch(Exception e)
            {
                Helpers.ShowDebug(e.Message, false);
            }
        }

        /// <summary>
        /// The watcher on the parent, filtered to the folder's name, exists before the delete
        /// starts, so a removal that completes just after the call is still seen. If the folder
        /// still exists, it waits up to 5 seconds for a Deleted notice; WaitForChanged returns on
        /// timeout without throwing, so the folder may remain.
        /// </summary>
        private static void DeleteFolder(string RootPathForFileSystemWatcher, string FilterForFileSystemWatcher, string fullPathToBeDeleted)
        {
            try
            {
                using (System.IO.FileSystemWatcher FileSystemWatcher = new System.IO.FileSystemWatcher(RootPathForFileSystemWatcher, FilterForFileSystemWatcher))
                {
                    try
                    {
                        FileProcess.DeleteDirectory(fullPathToBeDeleted, true);

                        if (Directory.Exists(fullPathToBeDeleted) == true)
                        {
                            try
                            {
                                FileSystemWatcher.WaitForChanged(System.IO.WatcherChangeTypes.Deleted, 5000); 
                            }
                            catch(Exception e)
                            {
                                Helpers.ShowDebug(e.Message, false);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Helpers.ShowDebug(e.Message, false);
                    }
                }
            }
            catch(Exception e)
            {
                Helpers.ShowDebug(e.Message, false);
            }
        }

        public static void DeleteFolder(string fullPathTofolderToBeDeleted)
        {
            try
            {
                // Splits, for example, C:\Data\Old into the watch root C:\Data and the filter Old.
                string fullPathToTheFolderContainingTheFolderToBeDeleted = Path.GetDirectoryName(fullPathTofolderToBeDeleted);
                string folderNameOfFolderToBeDeleted = Path.GetFileName(fullPathTofolderToBeDeleted);

                DeleteFolder(fullPathToTheFolderContainingTheFolderToBeDeleted, folderNameOfFolderToBeDeleted, fullPathTofolderToBeDeleted);
            }
            catch(Exception e)
            {
                Helpers.ShowDebug(e.Message, false);
            }
        }

        /// <summary>
        /// Copies the files of the source folder into the destination, creating it if needed; with
        /// copySubDirs true it recurses into each subfolder.
        /// </summary>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                Helpers.ShowDebug("Source directory does not exist or could not be found: "
                    + sourceDirName, false);
                return;
            }

            // If the destination directory doesn't exist, create it. 
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = FileProcess.CombinePath(destDirName, file.Name);
                // CopyTo with true overwrites an existing destination file instead of throwing.
                file.CopyTo(temppath, true);
            }

            // If copying subdirectories, copy them and their contents to new location. 
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = FileProcess.CombinePath(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }

        /// <summary>
        /// Replaces each character from Path.GetInvalidFileNameChars with an underscore, e.g.
        /// "a:b?.txt" becomes "a_b_.txt". Slashes are among those characters, so the result has no
        /// folder parts.
        /// </summary>
        public static string ConvertToValidFilename(string filename)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
                filename = filename.Replace(c, '_');

            return filename;
        }
        #endregion


        #region ----- 統一透過 Path.Combine() 來組合兩個以上的目錄名稱或是目錄與檔名
        /// <summary>
        /// 把路徑組合在一起。
        /// </summary>
        /// <param name="paths"></param>
        /// <returns></returns>
        public static string CombinePath(params string[] paths)
        {
            // Every overload passes straight to Path.Combine: a rooted later part discards earlier
            // ones, e.g. "C:\A" and "D:\B" give D:\B, and a null part throws.
            return System.IO.Path.Combine(paths);
        }
        public static string CombinePath(string path1)
        {
            return System.IO.Path.Combine(new string[] { path1 });
        }
        public static string CombinePath(string path1, string path2)
        {
            return System.IO.Path.Combine(path1, path2);
        }
        public static string CombinePath(string path1, string path2, string path3)
        {
            return System.IO.Path.Combine(path1, path2, path3);
        }
        public static string CombinePath(string path1, string path2, string path3, string path4)
        {
            return System.IO.Path.Combine(path1, path2, path3, path4);
        }
        #endregion //-----   1060 Combine path with files..


        #region ----- 1070 Check AppData file existence

        /// <summary>
        /// Creates the file empty when it is absent, first creating the application folders if the
        /// settings folder is missing; an existing file is left untouched. Close releases the
        /// stream File.Create returns, so the file is not held open.
        /// </summary>
        internal static void AppDataFileExistence(string filename)
        {
            if (File.Exists(filename))
                return;

            //AppData dosn't exsit, create application folder.
            if (!Directory.Exists(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__))
                CreateAppDataFolders(true); //arg: true for all users

            //Create appdata file.
            File.Create(filename).Close();
        }

        #endregion
    
        /// <summary>
        /// Recomputed on each get from Constants; ApplicationFolderPath yields the same path as
        /// Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__.
        /// </summary>
        internal static string CompanyFolderPath
        {
            get
            {
                return Path.Combine(Constants.__FOLDER_PATH_CommonApplicationData__, Constants.__FOLDER_NAME_COMPANY__);
            }
        }
        internal static string ApplicationFolderPath
        {
            get
            {
                return Path.Combine(CompanyFolderPath, Constants.__FOLDER_NAME_APPLICATION__);
            }
        }

        /// <summary>
        /// Creates the company folder, then the application folder inside it, each with its own
        /// access list. A folder that already exists keeps whatever access it has.
        /// </summary>
        internal static void CreateAppDataFolders(bool allUsers)
        {
            try
            {
                //Get the SecurityIdentifier for System  (for all accounts)
                SecurityIdentifier SystemSid = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
                SecurityIdentifier AdministratorSid = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
                // This is the SID of the built-in Users group.
                SecurityIdentifier AuthenticatedUsersSid = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);


                //for all users
                string[] folders = new string[] { CompanyFolderPath, ApplicationFolderPath };
                foreach (string folderPath in folders)
                {
                    if (!Directory.Exists(folderPath))
                    {
                        DirectorySecurity folderSecurity = new DirectorySecurity();
                        // Blocks inheritance from the parent and keeps none of the inherited
                        // rules, so the folder ends up with only the three rules added below.
                        folderSecurity.SetAccessRuleProtection(true, false);

                        //Add the FileSystemAccessRule to the security settings for System and Administrators
                        folderSecurity.AddAccessRule(new FileSystemAccessRule(SystemSid,
                                                                      FileSystemRights.FullControl,
                                                                      InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                                                                      PropagationFlags.None,
                                                                      AccessControlType.Allow));
                        folderSecurity.AddAccessRule(new FileSystemAccessRule(AdministratorSid,
                                                                      FileSystemRights.FullControl,
                                                                      InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                                                                      PropagationFlags.None,
                                                                      AccessControlType.Allow));

                        //Add the FileSystemAccessRule to the security settings for Authenticated_Users
                        folderSecurity.AddAccessRule(new FileSystemAccessRule(AuthenticatedUsersSid,
                                                                      FileSystemRights.ReadAndExecute,
                                                                      InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                                                                      PropagationFlags.None,
                                                                      AccessControlType.Allow));
                        
                        //Create folder with sercurity settings.
                        Directory.CreateDirectory(folderPath, folderSecurity);
                    }
                }
            }
            catch (Exception e)
            {
                Helpers.ShowDebug(e.Message, false);
            }
        }
    }
}
