/*
 * Holds the version numbers of three installed UI packages and compares dotted version strings.
 * GetVer scans the WindowsApps folder on the system drive once for package folders that match a
 * fixed prefix and x64 suffix. For each of the three kinds, it records the text after the first
 * underscore into a static field that later calls keep. CompareVer is a helper that compares two
 * such strings part by part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.IO;

namespace PELRAVEL.CentralServer
{
    static class EX_UIEngine
    {
        /// <summary>
        /// Static and empty until GetVer fills them; once set, a field is never overwritten by
        /// later scans.
        /// </summary>
        static internal string Ver_DC = "";
        static internal string Ver_CC = "";
        static internal string Ver_BC = "";
        static internal int CompareVer(string SourceVer, string CompareVer)
        {
            if( !string.IsNullOrEmpty(SourceVer) && !string.IsNullOrEmpty(CompareVer) )
            {
                try
                {
                    if ( !string.IsNullOrWhiteSpace(SourceVer) && !string.IsNullOrWhiteSpace(CompareVer) )
                    {
                        string[] s = SourceVer.Split('.');
                        string[] d = CompareVer.Split('.');
                        // Strings with different part counts are never compared, so "1.2" against
                        // "1.2.0" falls through to -9999.
                        if( s.Length == d.Length )
                        {
                            // Fixed at four slots, so five or more parts throw
                            // IndexOutOfRangeException, which the empty catch turns into -9999.
                            int[] a = new int[4] { 0,0,0,0 };
                            int[] b = new int[4] { 0,0,0,0 };
                            for (int i = 0; i < s.Length; i++)
                            {
                                a[i] = System.Convert.ToInt32(s[i]);
                                b[i] = System.Convert.ToInt32(d[i]);
                                if (a[i] < b[i])
                                    return -1 - i;
                                else if (a[i] > b[i])
                                    return  1 + i;
                            }

                            return 0;
                        }
                    }
                }
                catch
                {

                }
            }
            return -9999;
        }

        static internal void GetVer()
        {
            try
            {
                // Builds a path such as C:\Program Files\WindowsApps from the root of the system
                // directory.
                string FolderPath = Path.Combine(Path.GetPathRoot(Environment.SystemDirectory) , "Program Files" , "WindowsApps" );

                if (Directory.Exists(FolderPath))
                {
                    string[] subdir = Directory.GetDirectories(FolderPath);
                    foreach( string s in subdir)
                    {
                        int temp = s.IndexOf("9426MICRO");

                        if (temp > -1 )
                        {                           
                            // Drops everything before the prefix, including the parent path.
                            string subs = s.Remove(0, temp);

                            // End with _x64__kzh8wxbdkxb8p
                            temp = subs.IndexOf("_x64__kzh8wxbdkxb8p");
                            if (temp > -1)
                            {
                                subs = subs.Remove(temp);

                                if (subs.Contains("DragonCenter"))
                                {
                                    if (string.IsNullOrWhiteSpace(Ver_DC))
                                    {
                                        temp = subs.IndexOf("_");
                                        if (temp > -1)
                                        {
                                            Ver_DC = subs.Remove(0, temp + 1);
                                            // Logs the whole trimmed folder name, not only the
                                            // extracted version.
                                            CS_CommonAPI.C_Log.Print(string.Format("Found UI - Dragon Center Ver : {0}", subs));
                                        }
                                    }
                                }
                                else if (subs.Contains("CreatorCenter"))
                                {
                                    if (string.IsNullOrWhiteSpace(Ver_CC))
                                    {
                                        temp = subs.IndexOf("_");
                                        if (temp > -1)
                                        {
                                            Ver_CC = subs.Remove(0, temp + 1);
                                            CS_CommonAPI.C_Log.Print(string.Format("Found UI - Creator Center Ver : {0}", subs));
                                        }
                                    }
                                }
                                else if (subs.Contains("BusinessCenter"))
                                {
                                    if (string.IsNullOrWhiteSpace(Ver_BC))
                                    {
                                        temp = subs.IndexOf("_");
                                        if (temp > -1)
                                        {
                                            Ver_BC = subs.Remove(0, temp + 1);
                                            CS_CommonAPI.C_Log.Print(string.Format("Found UI - Business Center Ver : {0}", subs));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                // Any exception stops the scan; fields set before it keep their values.
                CS_CommonAPI.C_Log.Print(string.Format("Get UI ver error : {0}", ex.Message));
            }
        }
    }
}
