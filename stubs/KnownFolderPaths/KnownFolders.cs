// Stand-in for the KnownFolderPaths library's KnownFolders class: the path of a Windows known folder,
// read from the shell (SHGetKnownFolderPath) by its folder ID.
using System;
using System.Runtime.InteropServices;

namespace KnownFolderPaths
{
    public static class KnownFolders
    {
        [DllImport("shell32.dll")]
        private static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid rfid, uint dwFlags, IntPtr hToken, out IntPtr ppszPath);

        /// <summary>
        /// The folder IDs (FOLDERID_*) of the shell's known folders.
        /// </summary>
        private static Guid FolderId(KnownFolder knownFolder)
        {
            switch (knownFolder)
            {
                case KnownFolder.Downloads:
                    return new Guid("374DE290-123F-4565-9164-39C4925E467B");
                case KnownFolder.ProgramFilesX86:
                    return new Guid("7C5A40EF-A0FB-4BFC-874A-C0F2E0B9FA8E");
                case KnownFolder.PublicDownloads:
                    return new Guid("3D644C9B-1FB8-4F30-9B45-F670235F79C0");
                default:
                    throw new ArgumentOutOfRangeException(nameof(knownFolder));
            }
        }

        /// <summary>
        /// The current path of the folder; throws when the shell cannot give it.
        /// </summary>
        public static string GetPath(KnownFolder knownFolder)
        {
            IntPtr pszPath;
            int hr = SHGetKnownFolderPath(FolderId(knownFolder), 0, IntPtr.Zero, out pszPath);
            if (hr < 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }
            try
            {
                return Marshal.PtrToStringUni(pszPath);
            }
            finally
            {
                Marshal.FreeCoTaskMem(pszPath);
            }
        }
    }
}
