/*
 * Collects per-connection traffic counters and today's transfer figures per program, per protocol
 * and in total. The constructor finds a logs folder from a registry value and then fills both sets
 * of data. refresh passes a query to the base-class cfos_webserver, and CheckResponse parses the
 * resulting sResponseData into dTransData_Modify, summing lines that share a key.
 * refresh_transmission_all_data reads the current month's .ini file and copies the sections dated
 * today into the three public dictionaries. Each refresh clears its dictionaries first, so
 * references handed out earlier see the new contents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace cfos_obj
{
    public class cfos_transmission_data : cfos
    {
        /// <summary>
        /// Keyed by the fourth whitespace-separated field of each response line. It is rebuilt by
        /// refresh and returned by reference from get_transmission_data.
        /// </summary>
        protected Dictionary<string, t_data> dTransData_Modify = new Dictionary<string,t_data>();

        public Dictionary<string, t_data> dTransProgramData = new Dictionary<string, t_data>();
        public Dictionary<string, t_data> dTransProtocolData = new Dictionary<string, t_data>();
        public Dictionary<string, t_data> dTransTotalData = new Dictionary<string, t_data>();

        /// <summary>
        /// Only a default, because the constructor overwrites it on both branches. Each assigned
        /// value ends in a backslash, since file names are appended to it directly.
        /// </summary>
        private string scfos_LogPath = "C:\\ProgramData\\cFos\\cFosSpeed\\logs\\";
        public cfos_transmission_data()
        {
            string ProgramDataDir = "";
            string RegeditPath = @"SOFTWARE\cFos\cFosSpeed";
            // The default registry view is tried first. If the key is missing there, the 64-bit
            // view is opened instead.
            RegistryKey v4Reg = Registry.LocalMachine.OpenSubKey(RegeditPath);
            if (v4Reg != null)
            {
                ProgramDataDir = (string)v4Reg.GetValue("program_data_dir");
            }
            else
            {
                v4Reg = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(RegeditPath);
                if (v4Reg != null)
                {
                    ProgramDataDir = (string)v4Reg.GetValue("program_data_dir");
                }
            }
            // program_data_dir is expected to end in a separator, because "logs\\" is appended to
            // it directly. With no value, a logs folder under the current working directory is
            // used.
            if (ProgramDataDir != "" && ProgramDataDir != null)
            {
                scfos_LogPath = string.Format("{0}logs\\", ProgramDataDir);
            }
            else
            {
                scfos_LogPath = string.Format("{0}\\logs\\", Directory.GetCurrentDirectory());
            }

            refresh();
            refresh_transmission_all_data();
        }

        protected void refresh()
        {
            dTransData_Modify.Clear();
            cfos_webserver("spd?@connections -raw -cps -vol -class");
            CheckResponse();
        }

        /// <summary>
        /// The returned dictionary is the same instance that later refresh calls clear and refill.
        /// </summary>
        public Dictionary<string, t_data> get_transmission_data()
        {
            refresh();
            return dTransData_Modify;
        }

        public bool refresh_transmission_all_data()
        {
            bool bIsProgram = false;
            bool bIsProtocol = false;
            bool bIsTotal = false;
            dTransProgramData.Clear();
            dTransProtocolData.Clear();
            dTransTotalData.Clear();
            // The month file is named with the yyyy-MM pattern plus .ini. Only sections whose
            // header ends with today's yyyy-MM-dd are read.
            string sLogName = string.Format("{0}.ini", DateTime.Now.ToString("yyyy-MM"));
            string sDateNow = string.Format("{0}", DateTime.Now.ToString("yyyy-MM-dd"));
            if (File.Exists(scfos_LogPath + sLogName))
            {
                string[] slines = File.ReadAllLines(scfos_LogPath + sLogName);
                for (int i = 0; i < slines.Length; i++)
                {
                    // A header is a line that starts with [ and ends with ]. Any header other than
                    // today's programs, protocols or totals turns all three flags off, so its
                    // entries are skipped until the next matching header.
                    if ((slines[i].IndexOf("[", StringComparison.InvariantCultureIgnoreCase) == 0) &&
                        (slines[i].IndexOf("]", StringComparison.InvariantCultureIgnoreCase) == (slines[i].Length - 1)))
                    {
                        string sTag = slines[i].Replace("[", "").Replace("]", "");
                        if (string.Compare(sTag, "programs " + sDateNow, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            bIsProgram = true;
                            bIsProtocol = false;
                            bIsTotal = false;
                        }
                        else if (string.Compare(sTag, "protocols " + sDateNow, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            bIsProgram = false;
                            bIsProtocol = true;
                            bIsTotal = false;
                        }
                        else if (string.Compare(sTag, "totals " + sDateNow, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            bIsProgram = false;
                            bIsProtocol = false;
                            bIsTotal = true;
                        }
                        else
                        {
                            bIsProgram = false;
                            bIsProtocol = false;
                            bIsTotal = false;
                        }
                    }
                    // A non-numeric value, or a key that is already present (Add throws), makes
                    // the line be skipped silently, so the first entry for a key wins.
                    try
                    {
                        // An entry line needs an = after at least one character. The text before
                        // the first = is the key, and the first two whitespace-separated values
                        // after it become tx and rx; for example "x=10 20" gives tx 10 and rx 20.
                        if (bIsProgram && slines[i].IndexOf("=", StringComparison.InvariantCultureIgnoreCase) > 0)
                        {
                            string[] sData = slines[i].Substring(slines[i].IndexOf("=", StringComparison.InvariantCultureIgnoreCase) + 1).
                                Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                            if (sData.Length >= 2)
                            {
                                t_data t = new t_data("programs", Convert.ToInt64(sData[0]), Convert.ToInt64(sData[1]));
                                dTransProgramData.Add(slines[i].Substring(0, slines[i].IndexOf("=", StringComparison.InvariantCultureIgnoreCase)), t);
                            }
                        }
                        else if (bIsProtocol && slines[i].IndexOf("=", StringComparison.InvariantCultureIgnoreCase) > 0)
                        {
                            string[] sData = slines[i].Substring(slines[i].IndexOf("=", StringComparison.InvariantCultureIgnoreCase) + 1).
                                Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                            if (sData.Length >= 2)
                            {
                                t_data t = new t_data("protocols", Convert.ToInt64(sData[0]), Convert.ToInt64(sData[1]));
                                dTransProtocolData.Add(slines[i].Substring(0, slines[i].IndexOf("=", StringComparison.InvariantCultureIgnoreCase)), t);
                            }
                        }
                        else if (bIsTotal && slines[i].IndexOf("=", StringComparison.InvariantCultureIgnoreCase) > 0)
                        {
                            string[] sData = slines[i].Substring(slines[i].IndexOf("=", StringComparison.InvariantCultureIgnoreCase) + 1).
                                Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                            if (sData.Length >= 2)
                            {
                                t_data t = new t_data("totals", Convert.ToInt64(sData[0]), Convert.ToInt64(sData[1]));
                                dTransTotalData.Add(slines[i].Substring(0, slines[i].IndexOf("=", StringComparison.InvariantCultureIgnoreCase)), t);
                            }
                        }
                    }
                    catch { }
                }
                // True means only that the file was found, even if it held no section for today.
                return true;
            }
            else
            {
                dTransProgramData.Clear();
                dTransProtocolData.Clear();
                dTransTotalData.Clear();
                return false;
            }
        }

        protected void CheckResponse()
        {
            // Empty lines, such as the one after a trailing newline, are skipped by the check
            // below.
            string[] sArrayResponse = sResponseData.Split('\n');
            foreach (string s in sArrayResponse)
            {
                if (s != "")
                {
                    string[] sArray = s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    // Lines with fewer than 11 whitespace-separated fields are ignored. Field 3 is
                    // the key, field 4 the type, and fields 7 and 8 the counts.
                    if (sArray.Length >= 11)
                    {
                        try
                        {
                            // K and M suffixes become zeros, so "12K" turns into 12000. A value
                            // that still is not an integer afterwards throws, and the empty catch
                            // drops the line.
                            sArray[7] = sArray[7].Replace("K", "000").Replace("M", "000000");
                            sArray[8] = sArray[8].Replace("K", "000").Replace("M", "000000");
                            if (!dTransData_Modify.ContainsKey(sArray[3]))
                            {
                                t_data t = new t_data(sArray[4], Convert.ToInt64(sArray[7]), Convert.ToInt64(sArray[8]));
                                dTransData_Modify.Add(sArray[3], t);
                            }
                            else
                            {
                                // A repeated key adds its counts to the existing entry and keeps
                                // the type from the first line. This works in place because t_data
                                // is a class.
                                dTransData_Modify[sArray[3]].tx = dTransData_Modify[sArray[3]].tx + Convert.ToInt64(sArray[7]);
                                dTransData_Modify[sArray[3]].rx = dTransData_Modify[sArray[3]].rx + Convert.ToInt64(sArray[8]);
                            }
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// A mutable pair of transfer counters with a category label. The fields are public so
        /// callers can change them in place.
        /// </summary>
        public class t_data
        {
            public string type = "Unknown";
            public Int64 tx = 0;
            public Int64 rx = 0;
            public t_data(string _type, Int64 _tx, Int64 _rx)
            {
                type = _type;
                tx = _tx;
                rx = _rx;
            }
        }
    }
}
