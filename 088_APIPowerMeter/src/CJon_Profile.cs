/*
 * Keeps a yearly power record in a Dictionary<string, long> (_Profile) and stores it in
 * Profile.cfg, with a Profile.cfg.bak copy, as a JSON array of per-year records, each holding a
 * list of per-day entries. RecordRead first makes sure the dictionary holds the current year's
 * totals and today's three "MM-dd" keys. It then loads the matching year record and today's entry
 * from the file into the dictionary and finishes by calling RecordWriter. RecordWriter merges the
 * dictionary back into Array_StructData_Power, the deserialized array both methods share, copies
 * the old file to the backup and writes the new JSON. DeleteRecord removes both files and the
 * in-memory state, so the next RecordRead starts again from defaults.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace API_Power_Meter
{
    class CJon_Profile
    {
        /// <summary>
        /// Holds five fixed keys (Time_Year, Wattage_Total, Time_Daily, Time_Total,
        /// Pre_Wattage_Total) and three keys for today only: "MM-dd" with the Ticks of the moment
        /// the day was added, "MM-dd_Seconds" and "MM-dd_Power". RecordRead returns this same
        /// instance, so a caller that changes the returned dictionary changes what RecordWriter
        /// later saves.
        /// </summary>
        private Dictionary<string, long> _Profile = new Dictionary<string, long>();
        private static object Recordlocker = new object();

        /// <summary>
        /// Deserialized content of Profile.cfg, one entry per year, and null until a load or a
        /// write fills it. RecordWriter updates only the entry for _Profile's year and serializes
        /// the whole array, so entries for other years are carried through unchanged.
        /// </summary>
        internal StructData_Power[] Array_StructData_Power;
        /// <summary>
        /// Every day key is derived from this value; RecordRead and RecordWriter both refresh it
        /// before they use it.
        /// </summary>
        private DateTime dt = DateTime.Now;
        // Set by a failed RecordRead, so that RecordWriter does not write the defaults over the
        // saved records.
        private bool bLoadFailed = false;
        CultureInfo enCulture = new CultureInfo("en-US");


        /// <summary>
        /// The folder lies under the root of the drive that holds the Windows directory.
        /// ProfilePath_bak is the same file name with ".bak" appended, and DailyReportPath is the
        /// folder itself, used both to create the directory and as the folder that RecordWriter
        /// writes Profile.cfg into.
        /// </summary>
        private static string ProfilePath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Meter\Profile\Profile.cfg", Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows)));
        private static string ProfilePath_bak = string.Format(@"{0}\MSI\PELRAVEL Center\Power Meter\Profile\Profile.cfg.bak", Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows)));
        private static string DailyReportPath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Meter\Profile\", Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows)));

        /// <summary>
        /// Returns _Profile after bringing it up to the current year and day and overlaying the
        /// stored values for that year and day; on the first run or after an exception it still
        /// returns the dictionary rather than null.
        /// </summary>
        internal Dictionary<string, long> RecordRead()
        {
            // 在開始時強制更新時區數據緩存
            TimeZoneInfo.ClearCachedData();
            // 取得精確時間，在每次調用時更新
            dt = DateTime.Now;
            // Cleared on every call, so one failed load blocks RecordWriter only until RecordRead
            // is called again.
            bLoadFailed = false;

            // 異動成年度各項紀錄
            if (_Profile.Count == 0)
            {
                // On the first call on this object, the code seeds the year, zeroed totals and
                // today's three keys. For example, month 3 and day 15 give the keys "03-15",
                // "03-15_Seconds" and "03-15_Power", and the invariant culture keeps "MM-dd" the
                // same on every locale.
                DataCenter.Print("Init profile data");
                _Profile.Add("Time_Year", dt.Year);
                _Profile.Add("Wattage_Total", 0);
                _Profile.Add("Time_Daily", 0);
                _Profile.Add("Time_Total", 0);
                _Profile.Add("Pre_Wattage_Total", 0);
                _Profile.Add(dt.ToString("MM-dd", CultureInfo.InvariantCulture), dt.Ticks);
                _Profile.Add(dt.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Seconds", 0);
                _Profile.Add(dt.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Power", 0);
            }
            else
            {
                // A change of year since the last call discards everything, so the totals restart
                // at zero. The previous year's values remain only in that year's record in the
                // file, which RecordWriter keeps while it appends the new year.
                if (_Profile["Time_Year"] != dt.Year)
                {
                    DataCenter.Print("new year's profile data");
                    _Profile.Clear();
                    _Profile.Add("Time_Year", dt.Year);
                    _Profile.Add("Wattage_Total", 0);
                    _Profile.Add("Time_Daily", 0);
                    _Profile.Add("Time_Total", 0);
                    _Profile.Add("Pre_Wattage_Total", 0);
                    _Profile.Add(dt.ToString("MM-dd", CultureInfo.InvariantCulture), dt.Ticks);
                    _Profile.Add(dt.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Seconds", 0);
                    _Profile.Add(dt.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Power", 0);
                }
                else //Check new day value
                {
                    // On a new day within the same year, the previous calendar day's three keys
                    // are replaced by today's while the yearly totals are kept. For example, on
                    // month 3 day 15, "03-14", "03-14_Seconds" and "03-14_Power" are removed
                    // (Remove on an absent key does nothing), and the "03-15" keys are added with
                    // Ticks and zeros.
                    if (!_Profile.ContainsKey(dt.ToString("MM-dd", CultureInfo.InvariantCulture)))
                    {
                        _Profile.Remove(dt.AddDays(-1).ToString("MM-dd", CultureInfo.InvariantCulture));
                        _Profile.Remove(dt.AddDays(-1).ToString("MM-dd", CultureInfo.InvariantCulture) + "_Seconds");
                        _Profile.Remove(dt.AddDays(-1).ToString("MM-dd", CultureInfo.InvariantCulture) + "_Power");
                        _Profile.Add(dt.ToString("MM-dd", CultureInfo.InvariantCulture), dt.Ticks);
                        _Profile.Add(dt.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Seconds", 0);
                        _Profile.Add(dt.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Power", 0);
                        DataCenter.Print("Add today's date. " + dt.ToString("MM-dd", CultureInfo.InvariantCulture));
                    }
                }
            }

            if (!File.Exists(ProfilePath))//Profile does not exist
            {
                System.IO.Directory.CreateDirectory($@"{Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows))}\MSI\PELRAVEL Center\Power Meter\Profile\");
                using (File.Create(ProfilePath))
                { }
                // The file now exists, so RecordWriter takes its write path. With
                // Array_StructData_Power null or empty, it saves a one-element array built from
                // the current dictionary.
                RecordWriter(_Profile);
                DataCenter.Print("Not found profile. Create new one.");
                return _Profile;
            }
            else
            {
                try
                {
                    //Clean memory
                    if (Array_StructData_Power != null)
                    {
                        // The old array is cleared and dropped. If the file holds nothing usable,
                        // RecordWriter then sees a null array and writes a fresh single record
                        // instead of stale data.
                        Array.Clear(Array_StructData_Power, 0, Array_StructData_Power.Length);
                    }
                    Array_StructData_Power = null;

                    //read cfg
                    string ProfileStr = CS_CommonAPI.C_File.GetFileContent(ProfilePath);
                    // An empty or whitespace-only Profile.cfg falls back to the content of the
                    // backup, when a backup exists.
                    if (string.IsNullOrWhiteSpace(ProfileStr))
                    {
                        DataCenter.Print("Profile.cfg : File Not Found.");
                        if (File.Exists(ProfilePath_bak))
                        {
                            ProfileStr = CS_CommonAPI.C_File.GetFileContent(ProfilePath_bak);
                            DataCenter.Print("using Profile_bak.cfg");
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(ProfileStr))
                    {
                        // With some content in hand, the backup is replaced by a copy of the
                        // current Profile.cfg before parsing. File.Copy does not overwrite an
                        // existing file, so the old backup is deleted first.
                        if (File.Exists(ProfilePath_bak))
                        {
                            File.Delete(ProfilePath_bak);
                        }
                        File.Copy(ProfilePath, ProfilePath_bak);

                        // If this call or any of the file calls above throws, control goes to the
                        // catch below, which sets bLoadFailed.
                        Array_StructData_Power = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_Power[]>(ProfileStr);

                        if (Array_StructData_Power != null)
                        {
                            if (Array_StructData_Power.Length != 0)
                            {
                                for (int i = 0; i < Array_StructData_Power.Length; i++)
                                {
                                    // Only the first record whose year equals the current year is
                                    // copied into the dictionary; the break at the end of this
                                    // block stops the search there.
                                    if (Array_StructData_Power[i]._Time_Year == dt.Year)
                                    {
                                        _Profile["Time_Year"] = Array_StructData_Power[i]._Time_Year;
                                        _Profile["Wattage_Total"] = Array_StructData_Power[i]._Wattage_Total;
                                        _Profile["Time_Total"] = Array_StructData_Power[i]._Time_Total;
                                        _Profile["Time_Daily"] = Array_StructData_Power[i]._Time_Daily;
                                        _Profile["Pre_Wattage_Total"] = Array_StructData_Power[i]._Pre_Wattage_Total;

                                        //取每日詳細
                                        bool _isFound = false;
                                        if (Array_StructData_Power[i]._DateChart != null)
                                        {
                                            for (int j = 0; j < Array_StructData_Power[i]._DateChart.Count; j++)
                                            {
                                                // Today's per-day entry is matched by its "MM-dd"
                                                // text. When it is found, its seconds and power
                                                // replace the zeros seeded above.
                                                if (Array_StructData_Power[i]._DateChart[j]._DateTime.Equals(dt.ToString("MM-dd", CultureInfo.InvariantCulture)))
                                                {
                                                    _isFound = true;
                                                    _Profile[dt.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Seconds"] = Array_StructData_Power[i]._DateChart[j]._Seconds;
                                                    _Profile[dt.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Power"] = Array_StructData_Power[i]._DateChart[j]._Power;
                                                    break;
                                                }
                                            }
                                        }
                                        //找不到日期
                                        if (!_isFound)
                                        {
                                            // With no entry for today, the file is starting a new
                                            // day. An entry carrying today's Ticks is appended,
                                            // and RecordWriter later fills in its seconds and
                                            // power. Pre_Wattage_Total takes the current
                                            // Wattage_Total as the day's starting point, so a
                                            // stored Wattage_Total of 5000 gives a
                                            // Pre_Wattage_Total of 5000, and Time_Daily restarts
                                            // at 0.
                                            StructData_Power.StructData_YearPower nextday = new StructData_Power.StructData_YearPower();
                                            nextday._DateTime = dt.ToString("MM-dd", CultureInfo.InvariantCulture);
                                            nextday._Tick = _Profile[dt.ToString("MM-dd", CultureInfo.InvariantCulture)];
                                            if (Array_StructData_Power[i]._DateChart == null) { Array_StructData_Power[i]._DateChart = new List<StructData_Power.StructData_YearPower>(); }
                                            Array_StructData_Power[i]._DateChart.Add(nextday);

                                            DataCenter.Print("Rest daily value.");
                                            _Profile["Pre_Wattage_Total"] = _Profile["Wattage_Total"];
                                            _Profile["Time_Daily"] = 0;
                                        }
                                        break;
                                    }
                                }


                            }
                        }
                    }
                    // Writing back also happens when nothing was loaded, so the dictionary is
                    // stored after any read that raised no exception.
                    RecordWriter(_Profile);
                }
                catch (Exception e)
                {
                    // The caller still receives the dictionary, holding whatever values were set
                    // before the exception.
                    DataCenter.Print("Profile add error : " + e.Message);
                    bLoadFailed = true;
                    return _Profile;
                }
            }

            return _Profile;
        }

        /// <summary>
        /// The parameter is not read; the values always come from the _Profile field. If the file
        /// does not exist, only an empty file is created and nothing is written. After a failed
        /// RecordRead nothing is written at all.
        /// </summary>
        internal void RecordWriter(Dictionary<string, long> profile)
        {
            if (bLoadFailed) { return; }
            if (!File.Exists(ProfilePath))//Profile does not exist
            {
                System.IO.Directory.CreateDirectory(DailyReportPath);
                using (File.Create(ProfilePath))
                { }
            }
            else//Profile is exist
            {
                // Reading the file to its end only checks that it can be opened and read. If that
                // throws, the file is deleted and restored from the backup when the backup reads
                // without error; if the backup read also fails, an empty Profile.cfg is left.
                if (new FileInfo(ProfilePath).Exists)
                {
                    try { using (StreamReader _StreamReader = new StreamReader(ProfilePath)) { while (_StreamReader.ReadLine() != null) ; } }
                    catch
                    {
                        File.Delete(ProfilePath);

                        if (new FileInfo(ProfilePath_bak).Exists)
                        {
                            try
                            {
                                using (StreamReader _StreamReader = new StreamReader(ProfilePath_bak)) { while (_StreamReader.ReadLine() != null) ; }
                                File.Copy(ProfilePath_bak, ProfilePath);
                            }
                            catch { using (File.Create(ProfilePath)) { } }
                        }
                    }
                }



                // 在開始時強制更新時區數據緩存
                TimeZoneInfo.ClearCachedData();
                // 取得精確時間，在每次調用時更新
                dt = DateTime.Now;

                //Write cfg
                //list not empty
                if (Array_StructData_Power != null && Array_StructData_Power.Length != 0)
                {
                    string ProfileStr = null;
                    //list search
                    if (Array_StructData_Power.Length != 0)
                    {
                        bool _isFound = false;

                        // The dictionary is merged into the record whose year matches Time_Year.
                        // The yearly totals are overwritten, today's entry is updated if present
                        // or appended otherwise, and the loop stops there; records for other years
                        // are left as they are.
                        for (int i = 0; i < Array_StructData_Power.Length; i++)
                        {
                            if (Array_StructData_Power[i] != null)
                            {
                                if (Array_StructData_Power[i]._Time_Year != _Profile["Time_Year"]) { continue; }
                                _isFound = true;
                                Array_StructData_Power[i]._Wattage_Total = _Profile["Wattage_Total"];
                                Array_StructData_Power[i]._Time_Total = _Profile["Time_Total"];
                                Array_StructData_Power[i]._Time_Daily = _Profile["Time_Daily"];
                                Array_StructData_Power[i]._Pre_Wattage_Total = _Profile["Pre_Wattage_Total"];

                                //取每日詳細
                                bool _isFound2 = false;
                                if (Array_StructData_Power[i]._DateChart != null)
                                {
                                    for (int j = 0; j < Array_StructData_Power[i]._DateChart.Count; j++)
                                    {
                                        if (Array_StructData_Power[i]._DateChart[j]._DateTime.Equals(dt.ToString("MM-dd", CultureInfo.InvariantCulture)))
                                        {
                                            _isFound2 = true;
                                            Array_StructData_Power[i]._DateChart[j]._Seconds = _Profile[dt.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Seconds"];
                                            Array_StructData_Power[i]._DateChart[j]._Power = _Profile[dt.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Power"];
                                            break;
                                        }
                                    }
                                }
                                //找不到日期
                                if (!_isFound2)
                                {
                                    // Unlike the entry appended in RecordRead, this one also
                                    // carries today's seconds and power from the dictionary.
                                    StructData_Power.StructData_YearPower nextday = new StructData_Power.StructData_YearPower();
                                    nextday._DateTime = dt.ToString("MM-dd", CultureInfo.InvariantCulture);
                                    nextday._Tick = _Profile[dt.ToString("MM-dd", CultureInfo.InvariantCulture)];
                                    nextday._Seconds = _Profile[dt.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Seconds"];
                                    nextday._Power = _Profile[dt.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Power"];
                                    if (Array_StructData_Power[i]._DateChart == null) { Array_StructData_Power[i]._DateChart = new List<StructData_Power.StructData_YearPower>(); }
                                    Array_StructData_Power[i]._DateChart.Add(nextday);
                                }

                                break;
                            }
                            else
                            {
                                // A null slot met before the matching year is filled with a new
                                // record built from the dictionary, with today's entry as its only
                                // day.
                                StructData_Power T = new StructData_Power();
                                T._Time_Year = _Profile["Time_Year"];
                                T._Wattage_Total = _Profile["Wattage_Total"];
                                T._Time_Total = _Profile["Time_Total"];
                                T._Time_Daily = _Profile["Time_Daily"];
                                T._Pre_Wattage_Total = _Profile["Pre_Wattage_Total"];

                                {
                                    StructData_Power.StructData_YearPower N = new StructData_Power.StructData_YearPower();
                                    N._DateTime = dt.ToString("MM-dd", CultureInfo.InvariantCulture);
                                    N._Tick = _Profile[dt.ToString("MM-dd", CultureInfo.InvariantCulture)];
                                    N._Seconds = _Profile[dt.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Seconds"];
                                    N._Power = _Profile[dt.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Power"];
                                    T._DateChart = new List<StructData_Power.StructData_YearPower>();
                                    T._DateChart.Add(N);
                                }

                                Array_StructData_Power[i] = T;
                            }
                        }

                        // When no record has the current year, for example on the first write of a
                        // new year, a new record is added at the end. An array of length 1 is
                        // resized to 2, and the record goes in index 1, keeping the older years'
                        // records.
                        if (!_isFound)
                        {
                            StructData_Power T = new StructData_Power();
                            T._Time_Year = _Profile["Time_Year"];
                            T._Wattage_Total = _Profile["Wattage_Total"];
                            T._Time_Total = _Profile["Time_Total"];
                            T._Time_Daily = _Profile["Time_Daily"];
                            T._Pre_Wattage_Total = _Profile["Pre_Wattage_Total"];

                            {
                                StructData_Power.StructData_YearPower N = new StructData_Power.StructData_YearPower();
                                N._DateTime = dt.ToString("MM-dd", CultureInfo.InvariantCulture);
                                N._Tick = _Profile[dt.ToString("MM-dd", CultureInfo.InvariantCulture)];
                                N._Seconds = _Profile[dt.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Seconds"];
                                N._Power = _Profile[dt.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Power"];
                                T._DateChart = new List<StructData_Power.StructData_YearPower>();
                                T._DateChart.Add(N);
                            }

                            int newIndex = Array_StructData_Power.Length;
                            Array.Resize(ref Array_StructData_Power, Array_StructData_Power.Length + 1);
                            Array_StructData_Power[newIndex] = T;
                        }
                    }

                    // Serializes the whole array as indented JSON and leaves out null members.
                    ProfileStr = JSONSerializer(Array_StructData_Power);

                    // The file as it was before this write becomes the new backup, again deleting
                    // the old backup first because File.Copy does not overwrite. The new JSON then
                    // replaces Profile.cfg in DailyReportPath.
                    if (File.Exists(ProfilePath_bak))
                    {
                        File.Delete(ProfilePath_bak);
                    }

                    File.Copy(ProfilePath, ProfilePath_bak);

                    CS_CommonAPI.C_File.WriteStrToFile(DailyReportPath, @"Profile.cfg", ProfileStr);
                }
                //list is empty
                else
                {
                    // A null or empty array, as on a first run or after a file that held nothing
                    // usable, is replaced by a one-element array. That array holds the
                    // dictionary's year totals and today's entry and is saved the same way, with a
                    // backup first.
                    StructData_Power T = new StructData_Power();
                    T._Time_Year = _Profile["Time_Year"];
                    T._Wattage_Total = _Profile["Wattage_Total"];
                    T._Time_Total = _Profile["Time_Total"];
                    T._Time_Daily = _Profile["Time_Daily"];
                    T._Pre_Wattage_Total = _Profile["Pre_Wattage_Total"];
                    //取每日詳細
                    {
                        StructData_Power.StructData_YearPower N = new StructData_Power.StructData_YearPower();
                        N._DateTime = dt.ToString("MM-dd", CultureInfo.InvariantCulture);
                        N._Tick = _Profile[dt.ToString("MM-dd", CultureInfo.InvariantCulture)];
                        N._Seconds = _Profile[dt.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Seconds"];
                        N._Power = _Profile[dt.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Power"];
                        T._DateChart = new List<StructData_Power.StructData_YearPower>();
                        T._DateChart.Add(N);
                        Array_StructData_Power = new StructData_Power[] { T };

                        string ProfileStr = JSONSerializer(Array_StructData_Power);



                        if (File.Exists(ProfilePath_bak))
                        {
                            File.Delete(ProfilePath_bak);
                        }

                        File.Copy(ProfilePath, ProfilePath_bak);

                        CS_CommonAPI.C_File.WriteStrToFile(DailyReportPath, @"Profile.cfg", ProfileStr);
                    }
                }
            }
        }


        /// <summary>
        /// Deletes Profile.cfg and its backup and drops both in-memory copies, so the next
        /// RecordRead seeds defaults and creates a new file.
        /// </summary>
        internal void DeleteRecord()
        {
            // 刪除檔案
            if (File.Exists(ProfilePath))
            {
                File.Delete(ProfilePath);
            }

            if (File.Exists(ProfilePath_bak))
            {
                File.Delete(ProfilePath_bak);
            }

            // dictionary清空
            if (_Profile.Count > 0)
            {
                _Profile.Clear();
                // A new instance replaces the cleared one. A dictionary returned earlier by
                // RecordRead is left cleared and is no longer the one this class saves.
                _Profile = new Dictionary<string, long>();
            }

            if (Array_StructData_Power != null)
            {
                Array_StructData_Power = null;
            }
        }

        /// <summary>
        /// Returns indented JSON of t with null members left out. If serialization throws, the
        /// message is printed and an empty string is returned.
        /// </summary>
        internal string JSONSerializer<T>(T t)
        {
            try
            {
                return JsonConvert.SerializeObject(t, Formatting.Indented, new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore });

            }
            catch (Exception e)
            {
                DataCenter.Print("JSON serializer : " + e.Message);
            }
            return "";
        }


    }
}
