/*
 * Static helpers that create, empty or remove folders, reporting failure as false instead of
 * throwing. CreateTempFolder chains DeleteFolder and CreateFolder to produce a fresh folder. The
 * two members taking exceptionFileName remove a tree but spare files with that name.
 */
using System.IO;

namespace OmApSvcBroker.CS
{
    public class FileProcess
    {
        /// <summary>
        /// Produces an empty folder. An existing one is first removed with all its contents, and
        /// creation is skipped when that removal fails, so false means either step failed.
        /// </summary>
        public static bool CreateTempFolder(string FolderPath)
        {
            bool _result = true;
            if (Directory.Exists(FolderPath))
            {
                _result = DeleteFolder(FolderPath);
            }

            if (!_result) return _result;

            _result = CreateFolder(FolderPath);
            return _result;
        }

        public static bool CreateFolder(string FolderPath)
        {
            try
            {
                // CreateDirectory also creates any missing parent folders, and an existing folder
                // is left as it is and counts as success.
                if (!Directory.Exists(FolderPath))
                {
                    Directory.CreateDirectory(FolderPath);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool DeleteFolder(string FolderPath)
        {
            try
            {
                // The recursive flag removes subfolders too. A missing folder throws and so
                // returns false, which is why CreateTempFolder only calls this after checking that
                // the folder exists.
                Directory.Delete(FolderPath, true);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Only top-level files named exceptionFileName are kept. Subfolders are deleted whole even
        /// if they hold a file of that name, and a missing folder counts as success.
        /// </summary>
        public static bool DeleteFolder(string FolderPath, string exceptionFileName)
        {
            try
            {
                if (Directory.Exists(FolderPath))
                {

                    string[] FileList = Directory.GetFiles(FolderPath);
                    string FileName = "";
                    foreach (string file in FileList)
                    {
                        FileName = Path.GetFileName(file);
                        if (FileName != exceptionFileName)
                        {
                            File.Delete(file);
                        }
                    }

                    string[] DirList = Directory.GetDirectories(FolderPath);
                    foreach (string subFolderPath in DirList)
                    {
                        Directory.Delete(subFolderPath, true);
                    }

                    Directory.Delete(FolderPath);
                }
                return true;

            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Each level clears attributes so read-only entries can be removed, deletes its files
        /// except those named exceptionFileName, recurses into subfolders, then deletes itself. A
        /// failed file delete is skipped, and any other failure abandons that directory without
        /// reporting it.
        /// </summary>
        public static void DeleteDirectoryRecursive(DirectoryInfo directoryInfo,string exceptionFileName)
        {
            try
            {
                directoryInfo.Attributes = FileAttributes.Normal;

                foreach (FileInfo file in directoryInfo.GetFiles())
                {
                    if (file.Name != exceptionFileName)
                    {
                        try
                        {
                            file.Attributes = FileAttributes.Normal;
                            file.Delete();
                        }
                        catch { }
                    }
                }

                foreach (DirectoryInfo subDirectory in directoryInfo.GetDirectories())
                {
                    DeleteDirectoryRecursive(subDirectory, exceptionFileName);
                }

                directoryInfo.Delete();
            }
            catch { }
        }
    }
}
