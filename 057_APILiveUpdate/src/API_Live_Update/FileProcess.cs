/*
 * Handles the file work for driver update packages. CreateTempFolder gives each driver a fresh
 * folder under a temp root, named after the driver with its spaces removed. Unzip later reads that
 * same folder to extract the downloaded archive, and it moves the driver's CurrentStatus forward
 * on success or to UnzipFailed otherwise. The folder create and delete helpers hold a
 * FileSystemWatcher so they can wait briefly for the change to show up. Most methods catch
 * exceptions and pass only the message to Helpers.ShowDebug. The rest of the class covers CRC32
 * checks, file name cleanup, Path.Combine wrappers and the creation of the application data
 * folders with their access rules.
 */
using Ionic.Zip;
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using CRC32 = IXTERIO.CRC32;

namespace API_Live_Update
{
    public static class FileProcess
    {
        /// <summary>
        /// Returns the driver's folder, which starts empty because any existing one is deleted
        /// first. For example, root "C:\tmp" and a driver named "Audio Driver" give
        /// "C:\tmp\AudioDriver". It returns String.Empty only when an exception reaches this catch,
        /// for example one from CreateFolder.
        /// </summary>
        public static String CreateTempFolder(Driver drv, String fullPathOfTempFolder_Root)
        {
            String fullPathOftempFolder_CurrentDrv = FileProcess.CombinePath(fullPathOfTempFolder_Root, drv.Name.Replace(" ", ""));
            try
            {          
                if (Directory.Exists(fullPathOftempFolder_CurrentDrv))
                {                  
                    DeleteFolder(drv, fullPathOfTempFolder_Root, fullPathOftempFolder_CurrentDrv);                    
                }                

                CreateFolder(drv, fullPathOfTempFolder_Root, fullPathOftempFolder_CurrentDrv);
            }
            catch(Exception ex)
            {
                Helpers.ShowDebug(ex.Message);
                return String.Empty;
            }
            
            return fullPathOftempFolder_CurrentDrv;
        }
       
		public static void CreateFolder(Driver drv, String fullPathOfTempFolder_Root, string fullPathOftempFolder_CurrentDrv)
        {
            // The watcher is set up before the directory is created so that a Created event raised
            // during the call can still be seen. The FileSystemWatcher constructor throws if the
            // root folder does not exist, and that exception reaches the caller.
            using(var watcher = new FileSystemWatcher(fullPathOfTempFolder_Root, drv.Name))
            {
                Directory.CreateDirectory(fullPathOftempFolder_CurrentDrv);
                // The watcher wait happens only if the folder is not visible right after
                // CreateDirectory, and it lasts at most one second.
                if(!Directory.Exists(fullPathOftempFolder_CurrentDrv))
                {
                    try
                    {
                        watcher.WaitForChanged(WatcherChangeTypes.Created, 1000);//It's tested that this function is needed. Currently wait 1 second (1000 milliseconds)
                    }
                    catch(Exception ex_)
                    {
                        Helpers.ShowDebug(ex_.Message);
                    }
                }
            }
        }
		
		/// <summary>
		/// Works bottom-up: subfolders first, then the files, then the folder itself. Any exception
		/// stops the work on that level and is swallowed, so a partly deleted tree can be left
		/// behind.
		/// </summary>
		private static void DeleteDirectory(string path, bool recursive)
        {
            try
            {
                //This need to be called first
                if (recursive)
                {
                    var subDirectories = Directory.GetDirectories(path);
                    foreach (string subDirectory in subDirectories)
                        DeleteDirectory(subDirectory, recursive);
                }

                var files = Directory.GetFiles(path);
                foreach (string filename in files)
                {
                    var fileAttributes = File.GetAttributes(filename);

                    // XOR clears the ReadOnly bit here only because the check just confirmed it is
                    // set. File.Delete fails on read-only files.
                    if ((fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        File.SetAttributes(filename, fileAttributes ^ FileAttributes.ReadOnly);

                    File.Delete(filename);
                }

                try
                {
                    Directory.Delete(path, recursive);
                }
                catch (Exception ex)
                {
                    Helpers.ShowDebug(ex.Message);
                }
            }
            catch (Exception ex)
            {
                Helpers.ShowDebug(ex.Message);
            }
            
        }
		
        /// <summary>
        /// The watcher is placed on the parent folder with the folder name as its filter. If the
        /// folder still exists after DeleteDirectory, the method waits up to five seconds for a
        /// Deleted event and then returns either way.
        /// </summary>
        private static void DeleteFolder(String RootPathForFileSystemWatcher, String FilterForFileSystemWatcher, string fullPathToBeDeleted)
        {
            try
            {
                using(var watcher = new FileSystemWatcher(RootPathForFileSystemWatcher, FilterForFileSystemWatcher))
                {
                    try
                    {
                        DeleteDirectory(fullPathToBeDeleted, true);
        
                        if(Directory.Exists(fullPathToBeDeleted))
                        {
                            try
                            {
                                watcher.WaitForChanged(WatcherChangeTypes.Deleted, 5000);
                            }
                            catch(Exception ex_)
                            {
                                Helpers.ShowDebug(ex_.Message);
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        Helpers.ShowDebug(ex.Message);
                    }
                }
            }                        
            catch(Exception ex)
            {
                Helpers.ShowDebug(ex.Message);
            }                        
        }
		
		public static void DeleteFolder(Driver drv, String fullPathOfTempFolder_Root, string fullPathOftempFolder_CurrentDrv)
        {
            DeleteFolder(fullPathOfTempFolder_Root, drv.Name, fullPathOftempFolder_CurrentDrv);            
            Helpers.Log("Delete temp folder of \"" + drv.Name + "\"");
        }		
		
		/// <summary>
		/// Splits the path into its parent folder and its last segment, and uses them as the
		/// watcher root and filter. For "C:\tmp\AudioDriver" these are "C:\tmp" and "AudioDriver".
		/// </summary>
		public static void DeleteFolder(String fullPathTofolderToBeDeleted)
        {
            try
            {
                String RootPathForFileSystemWatcher = Path.GetDirectoryName(fullPathTofolderToBeDeleted);
                String FilterForFileSystemWatcher = Path.GetFileName(fullPathTofolderToBeDeleted);
                DeleteFolder(RootPathForFileSystemWatcher, FilterForFileSystemWatcher, fullPathTofolderToBeDeleted);
            }
            catch(Exception ex)
            {
				Helpers.ShowDebug(ex.Message);
            }
        }		
		
        /// <summary>
        /// Copies into destDirName and overwrites files that already exist there. It recurses into
        /// subfolders only when copySubDirs is true. A missing source is reported and then skipped;
        /// it does not throw.
        /// </summary>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists)
            {
                Helpers.ShowDebug("Source directory does not exist or could not be found: " + sourceDirName);
                return;
            }

            // The subfolder list is taken before the destination is created or filled.
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            foreach (FileInfo file in dir.GetFiles())
            {
                string targetFilePath = FileProcess.CombinePath(destDirName, file.Name);
                file.CopyTo(targetFilePath, true);
            }

            if (copySubDirs)
            {
                foreach (DirectoryInfo subDir in dirs)
                {
                    string newDestinationDir = FileProcess.CombinePath(destDirName, subDir.Name);
                    DirectoryCopy(subDir.FullName, newDestinationDir, copySubDirs);
                }
            }
        }	
		
		/// <summary>
		/// Runs only when the status is DownloadCompleted. Every path that does not reach the early
		/// return, including a wrong starting status, ends in UnzipFailed.
		/// </summary>
		public static void Unzip(Driver driver, String fullPathOfTempFolder_Root)
		{
			try
			{
				if(driver.CurrentStatus == Driver.ProcessStatus.DownloadCompleted)
				{
                    driver.CurrentStatus = Driver.ProcessStatus.Unzipping;
					String fullPathOftempFolder_CurrentDrv = FileProcess.CombinePath(fullPathOfTempFolder_Root, driver.Name.Replace(" ", ""));
					if(Directory.Exists(fullPathOftempFolder_CurrentDrv))
					{
						// The archive name is the part of Link after its last '/'. For example,
						// ".../files/pkg.zip" gives "pkg.zip", which is looked for in the driver's
						// folder.
						String filename = driver.Link.Remove(0, driver.Link.LastIndexOf('/') + 1);
						String filefullpath = FileProcess.CombinePath(fullPathOftempFolder_CurrentDrv, filename);
						if(File.Exists(filefullpath))
						{		
							String extractDir = fullPathOftempFolder_CurrentDrv;
							try
                            {   
                                using (ZipFile zip = ZipFile.Read(filefullpath))
                                {
                                    // Every entry is checked before anything is written, so an
                                    // archive with even one entry that resolves outside extractDir
                                    // extracts nothing at all.
                                    foreach (ZipEntry e in zip)
                                    {
                                        if (!IsInsideFolder(extractDir, e.FileName))
                                            throw new InvalidDataException("Archive entry points outside the extraction folder: " + e.FileName);
                                    }

                                    foreach (ZipEntry e in zip)
                                    {
                                        e.Extract(extractDir, ExtractExistingFileAction.OverwriteSilently);
                                    }
                                }

                                driver.CurrentStatus = Driver.ProcessStatus.Unzipped;	
                                return;
							}
							catch(Exception ex)
							{
                                Helpers.ShowDebug(ex.Message);
							}
						}
					}								
				}
			}
			catch(Exception ex)
			{
                Helpers.ShowDebug(ex.Message);
            }
			driver.CurrentStatus = Driver.ProcessStatus.UnzipFailed;	
		}

        /// <summary>
        /// Appends a separator to the root so that a sibling such as "C:\tmp\drvX" does not pass as
        /// inside "C:\tmp\drv". The entry "..\x.txt" resolves to "C:\tmp\x.txt" and returns false.
        /// A rooted entry name replaces the root in Path.Combine, and the prefix test then rejects
        /// it.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string entryName)
        {
            string root = Path.GetFullPath(baseFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string target = Path.GetFullPath(Path.Combine(root, entryName));
            return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }		
		
		/// <summary>
		/// Builds a lowercase hex string from the hash bytes in the order they are returned. It
		/// strips "0x" from the expected value and compares the two with IgnoreCaseEquals. For
		/// example, "0xAB12CD34" is compared as "AB12CD34". An unreadable file gives false.
		/// </summary>
		public static bool IsCrc32Match(String filefullpath, String crc)
		{					
			CRC32 hasher = new CRC32();
			String result_crc32 = string.Empty;
            try
            {
				using (FileStream stream = File.Open(filefullpath, FileMode.Open, FileAccess.Read))
				{		
    					foreach (byte b in hasher.ComputeHash(stream))
    						result_crc32 += b.ToString("x2").ToLower();	
				}
                if (result_crc32.IgnoreCaseEquals(crc.Replace("0x", "")))                
                    return true;                		
			}
            catch(Exception ex)
            {
                Helpers.ShowDebug(ex.Message);
            }
			return false;		
		}

        /// <summary>
        /// Replaces each character that Path.GetInvalidFileNameChars reports with '_'. For example,
        /// on Windows "a:b?.zip" becomes "a_b_.zip".
        /// </summary>
        public static string ConvertToValidFilename(string filename)
        {
            var invalids = System.IO.Path.GetInvalidFileNameChars();
            foreach(var invalidChar in invalids)
            {
                filename = filename.Replace(invalidChar, '_');
            }
            return filename;
        }
        
        /// <summary>
        /// These overloads pass their arguments straight to System.IO.Path.Combine.
        /// </summary>
        public static String CombinePath(params String[] paths)
        {
            return System.IO.Path.Combine(paths);
        }
        
        public static String CombinePath(String path1)
        {
            return System.IO.Path.Combine(path1);
        }

        public static String CombinePath(String path1, String path2)
        {
            return System.IO.Path.Combine(path1, path2);
        }

        public static String CombinePath(String path1, String path2, String path3)
        {
            return System.IO.Path.Combine(path1, path2, path3);
        }

        public static String CombinePath(String path1, String path2, String path3, String path4)
        {
            return System.IO.Path.Combine(path1, path2, path3, path4);
        }

        /// <summary>
        /// Creates an empty file only when none exists. Close releases the handle right away so
        /// that later File.AppendText calls can open the file.
        /// </summary>
        internal static void AppDataFileExistence(String filename)
        {
            if (!File.Exists(filename))
            {
                if (!Directory.Exists(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_ProgramFilesX86__))
                {
                    CreateAppDataFolders(true);
                }

                File.Create(filename).Close();
            }
        }
        internal static string CompanyFolderPath
        {
            get
            {
                // Combining with an empty second part returns the first path unchanged.
                return FileProcess.CombinePath(Constants.__FOLDER_PATH_ProgramFilesX86__, "");
            }
        }
        internal static string ApplicationFolderPath
        {
            get
            {
                return FileProcess.CombinePath(CompanyFolderPath, Constants.__FOLDER_NAME_APPLICATION__);
            }
        }      
        /// <summary>
        /// The Builtin Users group gets Modify on the company folder itself. On the application
        /// folder, when allUsers is true, the rule is InheritOnly, so it applies to the files and
        /// subfolders created inside it and not to the folder's own entry. Rules are added only to
        /// folders this call creates.
        /// </summary>
        internal static void CreateAppDataFolders(bool allUsers)
        {
            try
            {
                var allUsersSid = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                if (!Directory.Exists(CompanyFolderPath))
                {
                    DirectoryInfo dirInfo = Directory.CreateDirectory(CompanyFolderPath);
                    DirectorySecurity dirSecurity = dirInfo.GetAccessControl();
                    var ac1 = new FileSystemAccessRule(allUsersSid, FileSystemRights.Modify, AccessControlType.Allow);
                    bool changed;
                    dirSecurity.ModifyAccessRule(AccessControlModification.Add, ac1, out changed);
                    dirInfo.SetAccessControl(dirSecurity);
                }

                if (!Directory.Exists(ApplicationFolderPath))
                {
                    DirectoryInfo dirInfo = Directory.CreateDirectory(ApplicationFolderPath);
                    if (allUsers)
                    {
                        DirectorySecurity dirSecurity = dirInfo.GetAccessControl();
                        FileSystemAccessRule ac1 = new FileSystemAccessRule(allUsersSid, FileSystemRights.Modify, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.InheritOnly, AccessControlType.Allow);
                        bool changed;
                        dirSecurity.ModifyAccessRule(AccessControlModification.Add, ac1, out changed);
                        dirInfo.SetAccessControl(dirSecurity);
                    }
                }
            }
            catch (Exception ex) { Helpers.ShowDebug(ex.Message); }
        }
    }
}
