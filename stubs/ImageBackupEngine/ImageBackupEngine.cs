// Stand-in for the third-party drive-image backup engine that the desktop System Diagnosis back end
// (API_SystemDiagnosis, compiled into it) starts to back a drive up to a password-protected image and to
// restore it; the engine, its program and its command line are not in the repo. It finds no engine:
// each job writes the engine's failure code (a negative number) into its progress log, where the page
// watches for the percentages and codes, and gives no process.
using System.IO;

namespace API_System_Diagnosis
{
    internal static class ImageBackupEngine
    {
        /// <summary>The code the engine logs when it cannot run.</summary>
        internal const int NoEngine = -1;

        /// <summary>Backs the disk up; the engine's process ID, or NoEngine.</summary>
        internal static int Backup(string ProgressFolder, string Sector, string Folder, string FileName, string Speed, string Compression, string Password)
        {
            return Fail(ProgressFolder, "Backup.txt");
        }

        /// <summary>Restores the image onto the disk; the engine's process ID, or NoEngine.</summary>
        internal static int Restore(string ProgressFolder, string ImageFile, string Sector, string Password)
        {
            return Fail(ProgressFolder, "Restore.txt");
        }

        private static int Fail(string ProgressFolder, string Log)
        {
            Directory.CreateDirectory(ProgressFolder);
            File.WriteAllText(Path.Combine(ProgressFolder, Log), NoEngine.ToString() + "\r\n");
            return NoEngine;
        }
    }
}
