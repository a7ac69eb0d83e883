using System;
using System.IO;
using System.Linq;
using System.Threading;
using CS_CommonAPI;
using Microsoft.Win32;

namespace API_Smart_Image_Finder
{
    /// <summary>
    /// The folder analysis: records each image of a folder (and of its subfolders), or one image,
    /// in the page's store, reporting its progress where the page watches it.
    /// </summary>
    internal static class C_Analyzer
    {
        /// <summary>The image types the page takes.</summary>
        private static readonly string[] Extensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff" };
        private static Thread Worker;
        private static volatile bool Cancelled;

        internal static void Set(string Name, object Value)
        {
            C_Registry.SetKeyValue(DataCenter.RegPath_Data, Name, Convert.ToString(Value), RegistryValueKind.String);
        }

        /// <summary>Starts analysing a folder or a file, after the one running has stopped.</summary>
        internal static void Start(string Target)
        {
            Stop();
            Cancelled = false;
            Worker = new Thread(() => Run(Target)) { IsBackground = true };
            Worker.Start();
        }

        internal static void Stop()
        {
            Cancelled = true;
            Worker?.Join();
        }

        private static void Run(string Target)
        {
            bool single = File.Exists(Target);
            try
            {
                Set("CurrentFolder", Target);
                Set("CurrentFile", "Loading Image");
                string[] files = single ? new[] { Target } : Directory.EnumerateFiles(Target, "*", SearchOption.AllDirectories)
                    .Where(f => Extensions.Contains(Path.GetExtension(f).ToLowerInvariant())).ToArray();
                Set("CurrentFileTotal", files.Length);
                Set("AnalyzeFileCount", 0);
                DataAccess.DataAccess.InitializeDatabase(DataCenter.DBPath);
                for (int i = 0; i < files.Length; i++)
                {
                    if (Cancelled)
                    {
                        Set("CurrentFile", "NULL");
                        return;
                    }
                    Set("CurrentFile", files[i]);
                    DataAccess.DataAccess.StorgeImageTable(DataCenter.DBPath, Path.GetFileName(files[i]), Path.GetDirectoryName(files[i]));
                    Set("AnalyzeFileCount", i + 1);
                }
                Set("CurrentFile", "Saving Data");
                Set("CurrentFolder", single ? "SINGLEDONE" : "DONE");
            }
            catch (Exception e)
            {
                C_Log.Print("Smart Image Finder: analysis of " + Target + ": " + e.Message);
                Set("CurrentFile", "Analyze Fail");
                Set("CurrentFolder", "LoadFail");
            }
        }
    }
}
