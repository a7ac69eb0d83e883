/*
 * Writes timestamped lines to a per-day log file whose directory and name prefix Init fixes; until
 * Init runs, Print and DebugPrint write nothing. Print rebuilds the file name from the current
 * date on every call, so output moves to a new file after midnight. A file over 5 MiB is deleted
 * before appending.
 */
using System;
using System.Text;
using System.IO;

using Microsoft.Win32;

using CS_CommonAPI;

namespace API_Coreliquid
{
    class EX_Log
    {
        static private string Log_FilePath = "";
        static private int Log_MaxSize = 5242880;   //Byte
        static private string Log_FilePath_Base = "";

        static object Log_Lock = new object();

        /// <summary>
        /// Path_Root and Path_Extend are joined with no separator, so Path_Root must end in one.
        /// Root "R\", extend "E" and name "N" give the prefix "R\E\N_" and files named
        /// "R\E\N_yyyy_MM_dd.txt".
        /// </summary>
        public static void Init(string Path_Root, string Path_Extend, string FileName)
        {
            Log_FilePath_Base = string.Format("{0}{1}\\{2}_", Path_Root, Path_Extend, FileName);

            if (!Directory.Exists(String.Format("{0}{1}", Path_Root, Path_Extend)))
            {
                Directory.CreateDirectory(String.Format("{0}{1}", Path_Root, Path_Extend));
            }
        }

        public static void DebugPrint(string In_LogContent)
        {
            // Writes only when the IsDebug value under MB reads as 1.
            if (C_Registry .GetKeyIntValue("MB", "IsDebug") == 1) Print(In_LogContent);
        }

        public static void Print(string In_LogContent)
        {
            lock (Log_Lock)
            {
                // A blank prefix means Init has not run; empty content is dropped, and IO errors
                // below are swallowed.
                if (!string.IsNullOrWhiteSpace(Log_FilePath_Base) && !String.IsNullOrEmpty(In_LogContent))
                {
                    try
                    {
                        Log_FilePath = string.Format("{0}{1}.txt", Log_FilePath_Base, DateTime.Now.ToString("yyyy_MM_dd"));
                        FileInfo _info = new FileInfo(Log_FilePath);
                        if (_info.Exists && _info.Length > Log_MaxSize) _info.Delete();
                        using (StreamWriter FS = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                        {
                            FS.WriteLine(String.Format("{0}      {1}",
                                                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                                        In_LogContent
                                        ));
                            FS.Flush();
                        }
                    }
                    catch { }
                }
            }
        }
    }
}
