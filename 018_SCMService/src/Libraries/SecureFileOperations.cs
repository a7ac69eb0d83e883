/*
 * Win32-backed path checks that the file helpers call before deleting.
 * IsSymbolicLinkOrReparsePoint reports whether a path or any folder above it carries the
 * reparse-point attribute. GetCanonicalPath opens a path and asks Windows for its final,
 * link-resolved name. SafeDeleteFile and SafeDeleteDirectory combine both, deleting only when no
 * reparse point is found and the resolved path lies inside the application settings folder; a
 * missing target counts as success, and failures come back as false rather than exceptions.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using SCM_Service.Libraries;

namespace SCM_Service.Libraries
{
    internal static class SecureFileOperations
    {
        private const uint GENERIC_READ = 0x80000000;
        private const uint FILE_SHARE_READ = 0x00000001;
        private const uint FILE_SHARE_WRITE = 0x00000002;
        private const uint FILE_SHARE_DELETE = 0x00000004;
        private const uint OPEN_EXISTING = 3;
        private const uint FILE_FLAG_BACKUP_SEMANTICS = 0x02000000;
        private const uint FILE_FLAG_OPEN_REPARSE_POINT = 0x00200000;
        private const uint FILE_ATTRIBUTE_REPARSE_POINT = 0x00000400;
        private const uint VOLUME_NAME_DOS = 0x0;
        private const uint FILE_NAME_NORMALIZED = 0x0;

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern SafeFileHandle CreateFile(
            string lpFileName,
            uint dwDesiredAccess,
            uint dwShareMode,
            IntPtr lpSecurityAttributes,
            uint dwCreationDisposition,
            uint dwFlagsAndAttributes,
            IntPtr hTemplateFile);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint GetFinalPathNameByHandle(
            SafeFileHandle hFile,
            [Out] StringBuilder lpszFilePath,
            uint cchFilePath,
            uint dwFlags);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint GetFileAttributes(string lpFileName);

        /// <summary>
        /// Resolves the absolute path of an existing folder handle, 
        /// stripping out long path prefixes (\\?\ or \\?\UNC\) for standard path comparison processing.
        /// </summary>
        public static string GetCanonicalPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;

            // Access 0 requests no read or write rights, only a handle to query.
            // FILE_FLAG_BACKUP_SEMANTICS lets CreateFile open a directory, and without
            // FILE_FLAG_OPEN_REPARSE_POINT a link is followed, so the returned name is the
            // target's.
            using (SafeFileHandle directoryHandle = CreateFile(
                path,
                0,
                FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE,
                IntPtr.Zero,
                OPEN_EXISTING,
                FILE_FLAG_BACKUP_SEMANTICS,
                IntPtr.Zero))
            {
                if (directoryHandle.IsInvalid) return null;

                StringBuilder sb = new StringBuilder(1024);
                // Returns the path length in characters, or 0 on failure, which maps to null here.
                uint length = GetFinalPathNameByHandle(directoryHandle, sb, (uint)sb.Capacity, FILE_NAME_NORMALIZED | VOLUME_NAME_DOS);
                if (length == 0) return null;

                string normalized = sb.ToString();

                // Strip prefixing \\?\UNC\ or \\?\
                if (normalized.StartsWith(@"\\?\UNC\", StringComparison.OrdinalIgnoreCase))
                {
                    return @"\\" + normalized.Substring(8);
                }
                else if (normalized.StartsWith(@"\\?\", StringComparison.OrdinalIgnoreCase) ||
                         normalized.StartsWith(@"\??\", StringComparison.OrdinalIgnoreCase))
                {
                    return normalized.Substring(4);
                }

                return normalized;
            }
        }

        /// <summary>
        /// Scans the full directory chain from the absolute target path up to the drive root 
        /// to verify that NO segment is a reparse point / symbolic link / directory junction.
        /// </summary>
        public static bool IsSymbolicLinkOrReparsePoint(string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path))
                    return false;

                // GetFullPath resolves relative parts against the current directory; it does not
                // resolve links.
                string directPath = Path.GetFullPath(path);

                // Check the path and all its ancestor directories up to root
                string currentScanPath = directPath;
                // Walks upward: C:\A\B\f.txt checks f.txt, then C:\A\B, C:\A and C:\. The parent
                // of a root is null, which ends the loop.
                while (!string.IsNullOrEmpty(currentScanPath))
                {
                    uint attrs = GetFileAttributes(currentScanPath);
                    // 0xFFFFFFFF is INVALID_FILE_ATTRIBUTES, returned for a path whose attributes
                    // cannot be read, such as one that does not exist; such a segment is passed
                    // over, not treated as a link.
                    if (attrs != 0xFFFFFFFF && (attrs & FILE_ATTRIBUTE_REPARSE_POINT) != 0)
                    {
                        return true; // Reparse point / symlink / junction found
                    }

                    DirectoryInfo parent = Directory.GetParent(currentScanPath);
                    currentScanPath = parent?.FullName;
                }

                return false;
            }
            catch
            {
                return true; // Fail securely
            }
        }

        /// <summary>
        /// Case-insensitive containment test in which the base itself counts as inside. The
        /// separator is appended so that C:\Data2 is not taken as inside C:\Data.
        /// </summary>
        private static bool IsWithinBase(string absPath, string baseFolder)
        {
            if (absPath.Equals(baseFolder, StringComparison.OrdinalIgnoreCase)) return true;
            string prefix = baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseFolder : baseFolder + Path.DirectorySeparatorChar;
            return absPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Safely deletes a file, verifying it is not a symbolic link or outside the allowed directory boundary.
        /// </summary>
        public static bool SafeDeleteFile(string filePath)
        {
            try
            {
                if (!File.Exists(filePath))
                    return true;

                // Block symlinks
                if (IsSymbolicLinkOrReparsePoint(filePath))
                {
                    Helpers.ShowDebug($"[SECURITY ALERT] Reparse point detected during delete attempt: {filePath}", false);
                    return false;
                }

                // Both sides are resolved, so final paths are compared. A settings folder that
                // does not exist yields null and blocks every delete.
                string absPath = GetCanonicalPath(filePath);
                string baseFolder = GetCanonicalPath(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__);

                if (absPath == null || baseFolder == null || !IsWithinBase(absPath, baseFolder))
                {
                    Helpers.ShowDebug($"[SECURITY ALERT] Path traversal / junction redirection detected: {filePath} -> {absPath}", false);
                    return false;
                }

                File.Delete(filePath);
                return true;
            }
            catch (Exception exc)
            {
                Helpers.ShowDebug("SafeDeleteFile Error: " + exc.Message, false);
                return false;
            }
        }

        /// <summary>
        /// Safely deletes a directory, verifying it is not a symbolic link and is inside the allowed folder boundary.
        /// </summary>
        public static bool SafeDeleteDirectory(string directoryPath)
        {
            try
            {
                // A missing directory counts as already deleted and returns true.
                if (!Directory.Exists(directoryPath))
                    return true;

                // Block symlinks
                if (IsSymbolicLinkOrReparsePoint(directoryPath))
                {
                    Helpers.ShowDebug($"[SECURITY ALERT] Reparse point directory detected: {directoryPath}", false);
                    return false;
                }

                string absPath = GetCanonicalPath(directoryPath);
                string baseFolder = GetCanonicalPath(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__);

                if (absPath == null || baseFolder == null || !IsWithinBase(absPath, baseFolder))
                {
                    Helpers.ShowDebug($"[SECURITY ALERT] Directory outside allowed boundary: {directoryPath}", false);
                    return false;
                }

                Directory.Delete(directoryPath, true);
                return true;
            }
            catch (Exception exc)
            {
                Helpers.ShowDebug("SafeDeleteDirectory Error: " + exc.Message, false);
                return false;
            }
        }
    }
}
